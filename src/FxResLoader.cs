using UnityEngine;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameEngine.Logic;

/// <summary>
/// Loads an effect from the Decoration bundles and places it: under data.parent at the local
/// position and rotation, or at them in the world when there is no parent; plays its sound and
/// calls back. A limited effect is not loaded while the player hides game effects; the callback
/// then gets null.
/// </summary>
public class FxResLoader : BaseResLoader
{
    private FxResLoaderData mData;
    private OnLoadFxResComplete mOnComplete;
    private string mBundleID;

    public FxResLoader(FxResLoaderData data, OnLoadFxResComplete completeCallback = null)
    {
        mData = data;
        mOnComplete = completeCallback;
        if (string.IsNullOrEmpty(data.assetName) || (data.isLimited && Global.Data.SysSetting.HideGameEffect))
        {
            mActive = false;
            if (mOnComplete != null)
            {
                mOnComplete(mData, null);
            }
            return;
        }
        mBundleID = MuAssetManager.GetBundleID("Decoration", data.assetName);
        MuAssetManager.Instance.BeginInstantiate(mBundleID, LoadComplete, CacheType.CacheAutoRelease, CacheType.CacheAutoRelease, CacheType.NotCache);
    }

    private void LoadComplete(GameObject go)
    {
        mActive = false;
        if (go)
        {
            Transform t = go.transform;
            if (mData.parent)
            {
                t.parent = mData.parent;
                t.localPosition = mData.localPosition;
                t.localRotation = mData.localRotation;
                U3DUtils.ReplaceLayerInChildren(go, mData.parent.gameObject.layer);
            }
            else
            {
                t.position = mData.localPosition;
                t.rotation = mData.localRotation;
            }
            if (mData.layer > 0)
            {
                U3DUtils.ReplaceLayerInChildren(go, mData.layer);
            }
            if (!string.IsNullOrEmpty(mData.soundName))
            {
                RalroTia.RalroTiaManager.Instance.PlaySound(mData.soundName, 1f, 0f, false);
            }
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
            MuAssetManager.Instance.StopInstantiate(mBundleID, LoadComplete);
        }
    }
}
