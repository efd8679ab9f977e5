using UnityEngine;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameEngine.Logic;

/// <summary>
/// Loads a monster or NPC model from the Monster bundles and hangs it under data.parent (or under
/// a new holder object named after the model when there is none) at the data's scale and layer,
/// then calls back; a model that can't be loaded gives null.
/// </summary>
public class MonsterNPCResLoader : BaseResLoader
{
    private MonsterNPCLoaderData mData;
    private OnLoadMonsterNPCComplete mOnComplete;
    private string mBundleID;

    public MonsterNPCResLoader(MonsterNPCLoaderData data, OnLoadMonsterNPCComplete completeCallback)
    {
        mData = data;
        mOnComplete = completeCallback;
        mBundleID = MuAssetManager.GetBundleID("Monster", data.resName);
        MuAssetManager.Instance.BeginInstantiate(mBundleID, LoadComplete, CacheType.CacheAutoRelease, CacheType.CacheAutoRelease, CacheType.NotCache);
    }

    private void LoadComplete(GameObject go)
    {
        mActive = false;
        if (go)
        {
            if (mData.monsterInstantiateCallback != null)
            {
                mData.monsterInstantiateCallback(go);
            }
            GameObject parent = mData.parent ? mData.parent : new GameObject(mData.resName);
            U3DUtils.AddChild(parent, go);
            go.transform.localScale = Vector3.one * mData.scale;
            U3DUtils.ReplaceLayerInChildren(go, mData.layer);
        }
        if (mOnComplete != null)
        {
            mOnComplete(mData, go);
        }
        if (mData.completeFinishCallback != null)
        {
            mData.completeFinishCallback(mData, go);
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
