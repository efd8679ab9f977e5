/*
 * QiZhiLoaderData describes which flag model to instantiate and where it should hang.
 * QiZhiResLoader takes that data, asks MuAssetManager to instantiate the bundle from the Monster
 * group, and hands either the instance or null back through the completion callback. Start must be
 * called to begin the load, and Stop cancels it only while the inherited active flag is still set.
 */
using System;
using UnityEngine;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameEngine.Logic;


public class QiZhiLoaderData
{
    public GameObject parent;
    public string resName;
    public string hangPointName;
    public float scale = 1.0f;
    public CacheType cacheType = CacheType.CacheAutoRelease;

    /// <summary>
    /// 默认创建指向黄城的标志
    /// </summary>
    public QiZhiLoaderData(int MapID = -1)
    {
        hangPointName = "wing"; //默认挂点
        // The map's ZhengBa record supplies the flag resource; when GetDataByMapID returns null,
        // the fixed NPC bundle is used instead.
        ZhengBaInfoVO datavo = ZhengBaInfoVO.GetDataByMapID(MapID);
        if (datavo != null)
            resName = datavo.Flag_id;
        else
            resName = "NPC_435.unity3d";
    }
}

public class QiZhiResLoader : BaseResLoader
{
    private Action<QiZhiLoaderData, GameObject> OnComplete;
    private QiZhiLoaderData mData;
    private string URL;

    public QiZhiResLoader(QiZhiLoaderData data, Action<QiZhiLoaderData, GameObject> completeCallback)
    {
        mData = data;
        OnComplete = completeCallback;
    }

    public void Start()
    {
        // Without a parent no load starts, so the completion callback is never invoked.
        if (mData.parent)
        {
            URL = MuAssetManager.GetBundleID("Monster", mData.resName);
            MuAssetManager.Instance.BeginInstantiate(URL, LoadComplete, mData.cacheType, CacheType.CacheAutoRelease, CacheType.NotCache);
        }
    }

    private void LoadComplete(GameObject obj)
    {
        mActive = false;

        // If loading failed, or the parent was destroyed while the load was pending, the instance
        // goes back to ManagedObject and the callback receives null, so callers must handle a null
        // GameObject.
        if (!obj || !mData.parent)
        {
            ManagedObject.RemoveObject(obj);
            if (OnComplete != null)
            {
                OnComplete(mData, null);
            }
            return;
        }

        if (OnComplete != null)
            OnComplete(mData, obj);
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
