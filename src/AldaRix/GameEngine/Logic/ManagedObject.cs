using UnityEngine;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Marks an object that MuAssetManager made from a bundle; releasing it goes back through the
    /// manager instead of a plain Destroy.
    /// </summary>
    public class ManagedObject : MonoBehaviour
    {
        /// <summary>
        /// The bundle the object was made from.
        /// </summary>
        public string resURL;
        public bool isCacheObject;
        public bool isSkillManage;
        /// <summary>
        /// The scale the object is shown at, kept apart from the transform's.
        /// </summary>
        public Vector3 scale = Vector3.one;

        /// <summary>
        /// Releases a loaded object: a managed one through its manager, any other destroyed.
        /// </summary>
        public static void RemoveObject(GameObject go)
        {
            if (!go)
            {
                return;
            }
            ManagedObject managed = go.GetComponent<ManagedObject>();
            if (managed)
            {
                managed.ManualRelease();
            }
            else
            {
                Object.Destroy(go);
            }
        }

        /// <summary>
        /// The effect timer on the object, if it has one.
        /// </summary>
        public FxPlayController fxCtl
        {
            get { return GetComponent<FxPlayController>(); }
        }

        /// <summary>
        /// Shows a cached object again.
        /// </summary>
        public void ManualEnable()
        {
            gameObject.SetActive(true);
        }

        public void ManualRelease()
        {
            AssetManagement.MuAssetManager.Instance.ReleaseObject(this);
        }

        public void HidePetEffect()
        {
            HideEffects();
        }

        public void HideHunQiEffect()
        {
            HideEffects();
        }

        public void HideWingsEffect()
        {
            HideEffects();
        }

        public void HideWeaponEffect()
        {
            HideEffects();
        }

        public void HideShieldEffect()
        {
            HideEffects();
        }

        public void HideHorseEffect()
        {
            HideEffects();
        }

        public void HideGuardEffect()
        {
            HideEffects();
        }

        private void HideEffects()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
            {
                ps.gameObject.SetActive(false);
            }
        }
    }
}
