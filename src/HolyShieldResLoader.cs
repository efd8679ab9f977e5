/*
 * Describes and loads a holy-shield model. HolyShieldLoaderData turns a shield ID into a model
 * resource name and a hang point. HolyShieldResLoader instantiates that model from the UIModel
 * bundle group and reports it through OnHolyShieldLoadComplete, together with the same data
 * object. Loading starts in the constructor, and only when the data has a parent object.
 */
using System;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.AssetManagement;

public class HolyShieldLoaderData : IDisposable
{
    public UnityEngine.GameObject parent;
    public string resName;
    public string hangPointName;
    public float scale = 1f;
    public CacheType cacheType = CacheType.CacheAutoRelease;
    

    public HolyShieldLoaderData()
    {
    }
    /// <summary>
    /// 初始化热点加载数据
    /// </summary>
    public bool InitLoaderData(int shieldID)
    {
        // Zero and negative IDs are rejected without a config lookup.
        if(shieldID <= 0)
        {
            return false;
        }
        HolyShieldVO ShieldData = ConfigVO<HolyShieldVO>.Instance.GetData(shieldID);
        if (ShieldData != null)
        {
            // The hang point is fixed; only the model name comes from the config row.
            hangPointName = "HuDun";
            resName = ShieldData.Model3D;
            return true;
        }
        return false;
    }

    public bool InitLoaderData(HolyShieldVO shieldData)
    {
        if (shieldData == null)
        {
            return false;
        }
        // Delegates to the ID overload, so the row is looked up again by ID rather than read from
        // shieldData.
        return InitLoaderData(shieldData.ID  );
    }

    public void Dispose()
    {
        parent = null;
        resName = string.Empty;
        hangPointName = string.Empty;
    }
}

public class HolyShieldResLoader : BaseResLoader
{
    OnHolyShieldLoadComplete mOnComplete;
    HolyShieldLoaderData mData;
    string URL;
    public HolyShieldResLoader(HolyShieldLoaderData data, OnHolyShieldLoadComplete completeCallback)
    {
        mData = data;
        mOnComplete = completeCallback;

        // Without a parent nothing is requested, and the callback is never invoked.
        if (mData.parent)
        {
            URL = MuAssetManager.GetBundleID("UIModel", mData.resName);
            MuAssetManager.Instance.BeginInstantiate(URL, LoadComplete, data.cacheType, CacheType.CacheAutoRelease, CacheType.NotCache);
        }
    }

    void LoadComplete(UnityEngine.GameObject obj)
    {
        // Clearing mActive first stops a later Stop call from cancelling a request that has
        // already finished.
        mActive = false;
        // If the parent was destroyed during the load, the new instance is handed to
        // ManagedObject.RemoveObject and the caller receives null.
        if (obj == null || mData.parent == null)
        {
            ManagedObject.RemoveObject(obj);
            if (mOnComplete != null)
            {
                mOnComplete(mData, null);
            }
            return;
        }

        UnityEngine.Animation anim = obj.GetComponent<UnityEngine.Animation>();
        anim.wrapMode = UnityEngine.WrapMode.Loop;
        anim.Play();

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
            MuAssetManager.Instance.StopInstantiate(URL, LoadComplete);
        }
    }
}
