using UnityEngine;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameEngine.Logic;

/// <summary>
/// Loads a decoration (a shadow, a flag effect) and hangs it under the given parent at the given
/// position, scale and layer (-1: the parent's), then calls back. If the parent is gone the
/// object is still handed over, for the callback to release.
/// </summary>
public class ChildResLoader : BaseResLoader
{
    private ChildResLoaderData mData;
    private OnLoadChildResComplete mOnComplete;

    public ChildResLoader(ChildResLoaderData data, OnLoadChildResComplete completeCallback)
    {
        mData = data;
        mOnComplete = completeCallback;
        MuAssetManager.Instance.BeginInstantiate(mData.bundleID, LoadComplete, CacheType.CacheAutoRelease, CacheType.CacheAutoRelease, CacheType.NotCache);
    }

    private void LoadComplete(GameObject go)
    {
        mActive = false;
        if (go && mData.parent)
        {
            U3DUtils.AddChild(mData.parent, go);
            go.transform.localPosition = mData.localPosition;
            go.transform.localScale = Vector3.one * mData.scale;
            U3DUtils.ReplaceLayerInChildren(go, mData.layer >= 0 ? mData.layer : mData.parent.layer);
        }
        if (mOnComplete != null)
        {
            mOnComplete(mData, go);
        }
    }

    public override void Stop()
    {
        if (mActive)
        {
            mActive = false;
            MuAssetManager.Instance.StopInstantiate(mData.bundleID, LoadComplete);
        }
    }
}
