/*
 * Instantiates a shield model from the "UIModel" bundles, loops its animation, and reports the
 * object through a callback, or null when loading fails or the parent is gone.
 */
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameEngine.Logic;

public delegate void OnShieldLoadComplete(ShieldLoaderData data, GameObject prefab);

public class ShieldResLoader : BaseResLoader
{
    private OnShieldLoadComplete mOnComplete;
    private ShieldLoaderData mData;
    private string URL;

    public ShieldResLoader(ShieldLoaderData data, OnShieldLoadComplete completeCallback)
    {
        mData = data;
        mOnComplete = completeCallback;

        // Without a parent, no load starts and the callback is never invoked.
        if (mData.parent)
        {
            URL = MuAssetManager.GetBundleID("UIModel", mData.resName);
            MuAssetManager.Instance.BeginInstantiate(URL, LoadComplete, data.cacheType, CacheType.CacheAutoRelease, CacheType.NotCache);
        }
    }

    private void LoadComplete(GameObject obj)
    {
        mActive = false;
        // A failed load, or a parent destroyed while loading, releases the object and still
        // invokes the callback with null.
        if (null == obj || !mData.parent)
        {
            ManagedObject.RemoveObject(obj);
            if (mOnComplete != null)//关闭界面但是也会回调
            {
                mOnComplete(mData, null);
            }
            return;
        }

        Animation ani = obj.GetComponent<Animation>();
        ani.wrapMode = WrapMode.Loop;
        ani.Play();
        
        if (mOnComplete != null)
        {
            mOnComplete(mData, obj);
        }
    }

    public override void Stop()
    {
        if (mActive)
        {
            mActive = false;
            // Cancelling uses the same URL and callback that were passed to BeginInstantiate.
            MuAssetManager.Instance.StopInstantiate(URL, LoadComplete);
        }
    }
}
