/*
 * Loads the 3D model for a goods item and passes it, with the request data, to a completion
 * callback. The constructor looks up the model's resource name from the goods ID. If there is
 * none, it finishes at once with a null object; otherwise it starts an asynchronous instantiate
 * with LoadComplete as the handler. LoadComplete adds effects and star materials before calling
 * back, and Stop cancels a request still pending while mActive is set.
 */
using AldaRix.GameEngine;
using UnityEngine;
using AldaRix.GameEngine.Logic;

namespace AldaRix.GameEngine.AssetManagement
{
    public class WingsResLoader : BaseResLoader
    {
        private OnWingsLoadComplete mOnComplete;
        private WingsLoadData mData;
        private string URL;
        public WingsResLoader(WingsLoadData data, OnWingsLoadComplete completeCallback)
        {
            mData = data;
            mOnComplete = completeCallback;
            // When parent is null no load starts and the callback is never invoked.
            if (null != mData.parent )
            {
                string resname = GoodVOLogic.GetGoods3DResNameByID(data.data.GoodsID);
                if (string.IsNullOrEmpty(resname))
                {
                    // Clearing mActive here keeps Stop from cancelling a request that was never
                    // issued.
                    mActive = false;
                    if (mOnComplete != null) mOnComplete(mData, null);
                }
                else
                {
                    URL = MuAssetManager.GetBundleID("Equip", resname);
                    MuAssetManager.Instance.BeginInstantiate(URL, LoadComplete, CacheType.CacheAutoRelease, CacheType.CacheAutoRelease, CacheType.NotCache);
                }
            }
        }


        private void LoadComplete(GameObject go)
        {
            mActive = false;
            // If the object failed or the parent was destroyed during loading, the object goes to
            // RemoveObject and the callback still receives it.
            if (!go || !mData.parent)
            {
                ManagedObject.RemoveObject(go);
                if (mOnComplete != null) mOnComplete(mData, go);
                return;
            }
            // add a game effect
            if (!mData.HideGameEffect)// show the effect
            {
                AldaRix.GameEngine.Logic.U3DUtils.AddSpecialGameObjects4Goods(go, mData.data.GoodsID, mData.parent.layer, mData.scale);
            }
            // Materials are swapped only for a forge star level above zero, using shader IDs
            // chosen by goods ID and star level.
            if (null != mData.data && mData.data.Forge_Star > 0)// show the star
            {
                U3DUtils.ReplaceMaterials(go, GoodVOLogic.GetGoodsShaderIDsByID(mData.data.GoodsID, mData.data.Forge_Star));
            }
            if (mOnComplete != null) mOnComplete(mData, go);

            if (mData.lookAtUICamera)
                UIHelper.UpdateFxLookAtCamera(go, mData.lookAtUICamera);
        }

        public override void Stop()
        {
            if (mActive)
            {
                mActive = false;
                MuAssetManager.Instance.StopInstantiate(URL, LoadComplete);
            }
        }
    }
}
