/*
 * Resolves a guard model's resource name from config and loads it under a parent object, passing
 * the result to a callback. A GuardLoaderData is filled first, through either InitLoaderData
 * overload, and then handed to GuardResLoader, which starts loading in its constructor. A load can
 * be cancelled with Stop.
 */
using AldaRix.GameEngine.AssetManagement;
using UnityEngine;
using Object = UnityEngine.Object;
using AldaRix.GameEngine.Logic;

public delegate void OnGuardLoadComplete(GuardLoaderData pData, GameObject pObj);

public class GuardLoaderData
{
    public GameObject parent;
    public string resName;
    public float scale = 1f;
    public string hangPointName;
    public bool HideGameEffect;
    public CacheType cacheType = CacheType.CacheAutoRelease;
    public GameObject GameEffect;

    public bool InitLoaderData(int elementGuard)
    {
        if (elementGuard <= 0) return false;
        var elementGuardConfig = ConfigVO<GuardAndSoulStoneVO>.Instance.GetData(elementGuard);
        if (elementGuardConfig != null)
        {
            var elementType = elementGuardConfig.ElementType;
            var vo = GuardConfigVO.GetDataByID();
            // ExplicitNameList is indexed from one by element type. For example, element type 3
            // needs at least three names and picks index 2.
            if (vo == null || vo.ExplicitNameList.Count == 0 || vo.ExplicitNameList.Count < elementType) return false;
            hangPointName = "guard";
            resName = vo.ExplicitNameList[elementType - 1];
            return true;
        }
        return false;
    }

    public bool InitLoaderData(ShieldData shieldData)
    {
        if (shieldData == null) return false;
        if (!shieldData.IsEquip || !shieldData.IsOpen) return false;
        // The shield's Level is used as the guard config ID.
        return InitLoaderData(shieldData.Level);
    }
}

public class GuardResLoader : BaseResLoader
{
    private OnGuardLoadComplete mOnComplete;
    private GuardLoaderData mData;
    private string URL;

    public GuardResLoader(GuardLoaderData data, OnGuardLoadComplete completeCallback)
    {
        this.mData = data;
        this.mOnComplete = completeCallback;
        // Without a parent no load starts, so the callback is never called.
        if (mData.parent)
        {
            URL = MuAssetManager.GetBundleID("UIModel", mData.resName);
            MuAssetManager.Instance.BeginInstantiate(URL, LoadComplete, data.cacheType, CacheType.CacheAutoRelease, CacheType.NotCache);
        }
    }

    void LoadComplete(GameObject obj)
    {
        mActive = false;
        // The parent may be destroyed while loading. The loaded object is then removed and the
        // callback gets null.
        if (!obj || !mData.parent)
        {
            ManagedObject.RemoveObject(obj);
            if (mOnComplete != null)
            {
                mOnComplete(mData, null);
            }
            return;
        }

        if (mOnComplete != null)
        {
            mOnComplete(mData, obj);
        }
    }

    public override void Stop()
    {
        // StopInstantiate is called only while a load is still marked active.
        if (mActive == true)
        {
            mActive = false;
            MuAssetManager.Instance.StopInstantiate(URL, LoadComplete);
        }
    }
}
