/*
 * Loads a "Monster" bundle asset by name through MuAssetManager, optionally moves the instantiated
 * object and its children to a requested layer, and hands the result to a callback. The
 * constructor starts the request, and LoadComplete or Stop ends it. The inherited mActive flag
 * decides whether Stop still has a request to cancel.
 */
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameEngine.Logic;
using UnityEngine;
using Object = UnityEngine.Object;

public class JunQiResLoader : BaseResLoader
{
    private OnLoadJunQiComplete mOnComplete;

    private JunQiLoaderData mData;

    private string URL;

    public JunQiResLoader(JunQiLoaderData data, OnLoadJunQiComplete completeCallback)
    {
        mData = data;
        mOnComplete = completeCallback;

        URL = MuAssetManager.GetBundleID("Monster", mData.name);

        MuAssetManager.Instance.BeginInstantiate(URL, LoadComplete, CacheType.NotCache,
                                                        CacheType.CacheAutoRelease, CacheType.NotCache);
    }

    private void LoadComplete(GameObject go)
    {
        mActive = false;

        // A failed load is still reported: the null object is passed to the callback.
        if (!go)
        {
            if (mOnComplete != null)
                mOnComplete(mData, go);

            return;
        }
        
        if (mData.ReplaceChildLayer)
        {
            U3DUtils.ReplaceLayerInChildren(go, mData.Layer, null);
        }

        if (mOnComplete != null)
            mOnComplete(mData, go);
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
