/*
 * Covers a dropped pack's lifecycle. The constructor builds a pickable holder, the Coordinate
 * setter places it, Start queues the model through MuAssetManager, and OnModelLoaded parents the
 * model into the holder on its layer. Destroy runs once: it withdraws a queued model request,
 * releases any model already attached and destroys the holder.
 */
using System.Collections.Generic;
using AldaRix.Drawing;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Interface;
using AldaRix.GameEngine.Logic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AldaRix.GameEngine.GoodsPack
{
    /// <summary>
    /// A dropped item on the ground. Its object is there from the start (at Coordinate on the
    /// ground, pickable on the Sprites layer); Start loads the item's drop model into it.
    /// </summary>
    public class GGoodsPack : IObject
    {
        /// <summary>
        /// Made in the constructor and never replaced; only Destroy destroys it.
        /// </summary>
        private readonly GameObject mRoot;
        private Point mCoordinate;
        /// <summary>
        /// Non-null once Start has queued a load; while mModel is still null, it marks a request
        /// still pending.
        /// </summary>
        private string mBundleID;
        private GameObject mModel;
        private bool mDestroyed;

        public int AutoID;
        public string OwnerText;
        public int OwnerRoleID;
        public long ProduceTicks;
        public int GoodsQualityType;
        public int GoodsID;
        public Dictionary<long, double> ExcellenceDic;
        public int ForgeLevel;
        public long DropTime;
        public int DropRandJinBi;

        public GGoodsPack()
        {
            mRoot = new GameObject("GoodsPack");
            mRoot.layer = LayerMask.NameToLayer("Sprites");
            // Stores this pack on the holder so that code holding the object can reach the pack.
            mRoot.AddComponent<OwnerTypeManager>().OwnerObject = this;
            // The box is 0.8 wide and deep and 0.5 high, with its centre at 0.25, so it rests on
            // the ground.
            U3DUtils.AddBoxCollider(mRoot, new Vector3(0f, 0.25f, 0f), new Vector3(0.8f, 0.5f, 0.8f), true);
        }

        public string Name
        {
            get { return mRoot.name; }
            set { mRoot.name = value; }
        }

        public GameObject The3DGameObject
        {
            get { return mRoot; }
        }

        public Point Coordinate
        {
            get { return mCoordinate; }
            set
            {
                mCoordinate = value;
                // Hundredths become ground units, so (150, 320) is placed at 1.5, 3.2.
                mRoot.transform.localPosition = U3DUtils.GetGroundPosition(value.X / 100f, value.Y / 100f);
            }
        }

        public void Start()
        {
            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(GoodsID);
            // A pack with no config entry or no drop model stays without a model; the last two
            // checks make repeated Start calls queue at most one load.
            if (vo == null || string.IsNullOrEmpty(vo.FallGoodsIcon) || mModel || mBundleID != null)
            {
                return;
            }
            mBundleID = MuAssetManager.GetBundleID("UIModel", vo.FallGoodsIcon);
            MuAssetManager.Instance.BeginInstantiate(mBundleID, OnModelLoaded, CacheType.CacheAutoRelease, CacheType.CacheAutoRelease, CacheType.NotCache);
        }

        private void OnModelLoaded(GameObject go)
        {
            // A model that arrives after Destroy, or a failed load, is released instead of
            // attached.
            if (mDestroyed || !go)
            {
                ManagedObject.RemoveObject(go);
                return;
            }
            mModel = go;
            U3DUtils.AddChild(mRoot, go);
            // Puts the model's children on the holder's layer too.
            U3DUtils.ReplaceLayerInChildren(go, mRoot.layer);
        }

        /// <summary>
        /// Drops the pack from one ground point to another, then shows its name.
        /// </summary>
        public void StartDropOut(Vector3 from, Vector3 to)
        {
            // The pack lands at the end point at once, before its info entry is added.
            mRoot.transform.localPosition = to;
            ItemInfoManager.Instance.AddItemInfo(this);
        }

        /// <summary>
        /// The pack is taken: it leaves the scene, its object going at the end of the frame.
        /// </summary>
        public void PickUpGoodsPackByAnimation(GSprite picker)
        {
            SpriteBodyManager.RemoveObject(this, true);
        }

        public void ShowObject()
        {
            mRoot.SetActive(true);
        }

        public void HideObject()
        {
            mRoot.SetActive(false);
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
            mDestroyed = true;
            // Withdraws only a load still in the queue; equal-delegate matching finds it even
            // though this line makes a new OnModelLoaded delegate.
            if (mBundleID != null && !mModel)
            {
                MuAssetManager.Instance.StopInstantiate(mBundleID, OnModelLoaded);
            }
            // The model is released through ManagedObject first; destroying the holder then
            // removes the rest.
            ManagedObject.RemoveObject(mModel);
            Object.Destroy(mRoot);
        }
    }
}
