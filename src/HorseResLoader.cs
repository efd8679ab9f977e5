/*
 * HorseLoadData records which mount to show, reduced to a duiHuanMountID by one of several SetData
 * paths. HorseResLoader resolves that ID to a resource name, instantiates the model from the
 * Monster bundle group, and passes it to OnHorseLoadComplete. Loading starts in the constructor.
 * When the ID has no resource name, the callback fires synchronously with null before the
 * constructor returns. Stop cancels the instantiate request only while mActive is still set.
 */
using System;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.AssetManagement;
using Server.Data;
using AldaRix.Drawing;

public class HorseLoadData : IDisposable
{
    /// <summary>
    /// -1 means no mount has been chosen; the loader looks this value up in DuiHuanMountsVO.
    /// </summary>
    public int duiHuanMountID = -1;
    public int mountID = -1;
    public string hangPointName = "zuoqi";
    public float scale = 1f;
    public UnityEngine.GameObject leader;//坐骑
    public ExtActionTypes extActionTypes;
    public bool HideGameEffect;
    public Point pos;
    public int EquipDecoID = -1;//装备饰物ID
    public int mapCode = -1;
    public HorseLoadData() { }
    public HorseLoadData(int Rank)
    {
        SetDataByRank(Rank);
    }
    /// <summary>
    /// 通过坐骑皮肤ID来创建坐骑数据
    /// </summary>
    public void SetDataByID(int id)
    {
        duiHuanMountID = id;
    }

    public void SetDataByRank(int Rank)
    {
        // Rank is used as a mount type. When no row matches, the previous duiHuanMountID is left
        // unchanged.
        DuiHuanMountsVO duiHuanMountVO = DuiHuanMountsVO.GetDataByMountType(Rank);
        if (duiHuanMountVO == null)
            return;
        duiHuanMountID = duiHuanMountVO.ID;
    }
    /// <summary>
    /// 通过坐骑数据id来创建坐骑数据
    /// </summary>
    public void SetData(int mountDataId)
    {
        // mountID is stored even when the level-up row is missing; in that case duiHuanMountID
        // keeps its old value.
        mountID = mountDataId;
        MountLevelUpVO mountLevelUpVO = ConfigVO<MountLevelUpVO>.Instance.GetData(mountDataId);
        if (mountLevelUpVO == null)
            return;
        SetDataByRank(mountLevelUpVO.Rank);
    }
    public void SetData(MountsDataV2 mountData)
    {
        if (mountData == null)
            return;
        // An active skin takes priority: a positive UsingSkinID becomes duiHuanMountID directly,
        // otherwise the mount ID is mapped through its rank.
        if (mountData.UsingSkinID > 0)
        {
            SetDataByID(mountData.UsingSkinID);
        }
        else
        {
            SetData(mountData.MountID);
        }
    }
    public void Dispose()
    {
        // Only the leader reference is released; the ID fields keep their values.
        leader = null;
    }
}

public class HorseResLoader : BaseResLoader
{
    public HorseLoadData mData;
    OnHorseLoadComplete mOnComplete;
    string mBundleID;
    public HorseResLoader(HorseLoadData data, OnHorseLoadComplete completeCallback)
    {
        mData = data;
        mOnComplete = completeCallback;

        DuiHuanMountsVO tmp = DuiHuanMountsVO.GetData(mData.duiHuanMountID, 1);
        string resName = tmp == null ? null : tmp.MountsID;
        if (string.IsNullOrEmpty(resName))
        {//调试期直接返回 空指针异常会导致卡死现象
            if (mOnComplete != null)
                mOnComplete(mData, null);
            return;
        }
        // Stored so that Stop can cancel the same request it started.
        mBundleID = MuAssetManager.GetBundleID("Monster", resName);
        MuAssetManager.Instance.BeginInstantiate(mBundleID, LoadComplete, CacheType.CacheAutoRelease, CacheType.CacheAutoRelease, CacheType.NotCache);
    }

    void LoadComplete(UnityEngine.GameObject go)
    {
        // The request is finished, so a later Stop becomes a no-op.
        mActive = false;
        if (go == null)
        {
            if (mOnComplete != null)
                mOnComplete(mData, null);
            return;
        }
        if (mOnComplete!= null)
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
