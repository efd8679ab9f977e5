/*
 * Ties an effect's lifetime to an FxResLoader. Start makes the holder and starts the load,
 * OnEffectLoaded keeps or discards the result, and Destroy undoes whichever of those steps have
 * happened. mDestroyed makes Destroy run only once and makes a load that finishes afterwards throw
 * its object away. Coordinate is in hundredths: (250, 400) is passed to GetGroundPosition as 2.5,
 * 4.0.
 */
using System;
using AldaRix.Drawing;
using AldaRix.GameEngine.Interface;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameEngine.Logic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AldaRix.GameEngine.Decoration
{
    /// <summary>
    /// An effect shown in the scene: Start makes its holder object at once (on the ground at
    /// Coordinate, or under Parent) and loads the effect into it. An effect that can't be loaded
    /// is removed again, which tells DecorationDestroyNotify.
    /// </summary>
    public class GDecoration : IObject
    {
        private readonly string mResName;
        /// <summary>
        /// The holder object; null before Start and after Destroy.
        /// </summary>
        private GameObject mRoot;
        private Transform mParent;
        /// <summary>
        /// Set while a load is running and cleared when it completes or on Destroy, so Destroy only
        /// stops a running load.
        /// </summary>
        private FxResLoader mLoader;
        private GameObject mEffect;
        /// <summary>
        /// Set once by Destroy; Start and late load results both check it.
        /// </summary>
        private bool mDestroyed;

        public object Tag;
        public int HangPos;
        public DecorationDestroyNotifyHandler DecorationDestroyNotify;
        public EventHandler DecorationLoadCompleteNotify;

        public GDecoration(string resName)
        {
            mResName = resName;
            // Start uses Name for the holder's object name, so change Name before Start to rename
            // it.
            Name = resName;
        }

        public string Name { get; set; }

        public Point Coordinate { get; set; }

        public GameObject The3DGameObject
        {
            get { return mRoot; }
        }

        /// <summary>
        /// The loaded effect, null until it is there.
        /// </summary>
        protected GameObject EffectObject
        {
            get { return mEffect; }
        }

        public string BundleID
        {
            // For example, "Fire.unity3d" gives "Decoration/fire".
            get { return MuAssetManager.GetBundleID("Decoration", mResName); }
        }

        public Transform Parent
        {
            get { return mParent; }
            set
            {
                mParent = value;
                // Before Start, only the field is stored and Start applies it later. Once the
                // holder exists, it moves to the parent's origin and takes the parent's layer.
                if (mRoot && value)
                {
                    Transform t = mRoot.transform;
                    t.parent = value;
                    t.localPosition = Vector3.zero;
                    t.localRotation = Quaternion.identity;
                    mRoot.layer = value.gameObject.layer;
                }
            }
        }

        public virtual void Start()
        {
            // Start runs at most once and never after Destroy.
            if (mRoot || mDestroyed)
            {
                return;
            }
            mRoot = new GameObject(Name);
            // A parent takes precedence over Coordinate; the ground position is used only when
            // there is no parent.
            if (mParent)
            {
                Parent = mParent;
            }
            else
            {
                mRoot.transform.localPosition = U3DUtils.GetGroundPosition(Coordinate.X / 100f, Coordinate.Y / 100f);
            }
            FxResLoaderData data = new FxResLoaderData();
            data.assetName = mResName;
            // The effect loads under the holder, so hiding the holder also hides the effect.
            data.parent = mRoot.transform;
            mLoader = new FxResLoader(data, OnEffectLoaded);
        }

        private void OnEffectLoaded(FxResLoaderData data, GameObject go)
        {
            // The load is over, so Destroy must not try to stop it.
            mLoader = null;
            if (mDestroyed)
            {
                // Destroyed while loading: the object that arrived is released rather than kept.
                ManagedObject.RemoveObject(go);
                return;
            }
            if (!go)
            {
                // Goes through the virtual hook, so a subclass can handle a failed load its own
                // way.
                OnEffectMissing();
                return;
            }
            mEffect = go;
            // The completion event fires only for a real effect that was not destroyed first.
            if (DecorationLoadCompleteNotify != null)
            {
                DecorationLoadCompleteNotify(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// An effect that can't be shown ends at once.
        /// </summary>
        protected virtual void OnEffectMissing()
        {
            SpriteBodyManager.RemoveObject(this);
        }

        public void SetActive(bool active)
        {
            // Before Start or after Destroy there is no holder, so this does nothing.
            if (mRoot)
            {
                mRoot.SetActive(active);
            }
        }

        public void ShowObject()
        {
            SetActive(true);
        }

        public void HideObject()
        {
            SetActive(false);
        }

        public void OnFrameRender()
        {
        }

        public void Destroy()
        {
            if (mDestroyed)
            {
                return;
            }
            // Flagged first, so a load result that still arrives is discarded by OnEffectLoaded.
            mDestroyed = true;
            if (mLoader != null)
            {
                mLoader.Stop();
                mLoader = null;
            }
            // The effect is released through ManagedObject before its holder is destroyed.
            ManagedObject.RemoveObject(mEffect);
            mEffect = null;
            if (mRoot)
            {
                Object.Destroy(mRoot);
                mRoot = null;
            }
            if (DecorationDestroyNotify != null)
            {
                // Fires once, after teardown, since later calls return early.
                DecorationDestroyNotify(this, EventArgs.Empty);
            }
        }
    }
}
