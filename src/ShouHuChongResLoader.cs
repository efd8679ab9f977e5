/*
 * Starts loading inside the constructor, so constructing one is all a caller does. The result
 * always arrives through mOnComplete: at once when there is no resource name, otherwise when the
 * asset manager finishes. Stop can cancel only while mActive is set, and both completion paths
 * clear it first.
 */
using UnityEngine;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameEngine.Logic;

/// <summary>
/// Loads a guardian pet's model (the goods' Equip bundle, its _Low version when useLowRes) and
/// hands it to the callback, its effects hidden when HideGameEffect; no model gives null.
/// </summary>
public class ShouHuChongResLoader : BaseResLoader
{
    private ShouHuChongLoadData mData;
    private OnShouHuChongLoadComplete mOnComplete;
    private string mBundleID;

    public ShouHuChongResLoader(ShouHuChongLoadData data, OnShouHuChongLoadComplete completeCallback)
    {
        mData = data;
        mOnComplete = completeCallback;
        // A null data.data gives no config row, and the load is then skipped below.
        GoodVO vo = data.data == null ? null : ConfigVO<GoodVO>.Instance.GetData(data.data.GoodsID);
        string resName = vo == null ? null : vo.ResName;
        // With no resource name the callback runs with null inside the constructor, before the
        // caller has the loader object.
        if (string.IsNullOrEmpty(resName))
        {
            mActive = false;
            if (mOnComplete != null)
            {
                mOnComplete(mData, null);
            }
            return;
        }
        // "_Low" goes before the last '.', so "pet.prefab" becomes "pet_Low.prefab". A name with
        // no '.', or with its only '.' at index 0, stays as it is.
        if (data.useLowRes && resName.LastIndexOf('.') > 0)
        {
            resName = resName.Insert(resName.LastIndexOf('.'), "_Low");
        }
        mBundleID = MuAssetManager.GetBundleID("Equip", resName);
        // LoadComplete is passed here and again to StopInstantiate, and with the same mBundleID,
        // so the two calls must keep naming the same handler and bundle.
        MuAssetManager.Instance.BeginInstantiate(mBundleID, LoadComplete, data.cacheType, CacheType.CacheAutoRelease, CacheType.NotCache);
    }

    private void LoadComplete(GameObject go)
    {
        // Cleared first so that a later Stop does not try to cancel a load that has already
        // finished.
        mActive = false;
        // go may be null, so effects are hidden only on a real object that has a ManagedObject.
        if (go && mData.HideGameEffect)
        {
            ManagedObject managed = go.GetComponent<ManagedObject>();
            if (managed)
            {
                managed.HidePetEffect();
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
