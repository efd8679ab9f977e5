/*
 * HunQiLoaderData turns a suit value into a model resource name. When a surface form is active,
 * that name can be replaced by the resource of the surface item. HunQiResLoader instantiates the
 * model from the UIModel bundle group. It then loops the model's "anim" clip if one exists. When
 * both the goods ID and the forge star are positive, it also swaps materials to the shaders for
 * that item and star level before invoking OnHunQiLoadComplete. Nothing is requested without a
 * parent, and null is reported when loading fails or the parent is gone.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.AssetManagement;
using Server.Data;

/// <summary>
/// 魂器加载数据
/// </summary>
public class HunQiLoaderData
{
    public HunQiVO data;
    public UnityEngine.GameObject parent;
    public string hangPointName;
    public float scale = 1f;
    public CacheType cacheType;
    string _modelResName;

    public int GoodsID;
    public int Forge_Star;


    public HunQiLoaderData()
    {
    }
    /// <summary>
    /// 初始化热点加载数据
    /// </summary>
    public bool InitLoaderData(int Suit,SurfaceData surfaceData = null)
    {
        // Zero or negative suit values fail without changing any field.
        if (0 >= Suit)
            return false;
        // The default model comes from the row looked up with Suit and 0.
        data = HunQiVO.GetHunQiVoByLevelAndJieShu(Suit, 0);
        _modelResName = data.Model;

        if (surfaceData != null)
        {
            if (surfaceData.state > 0)//幻形
            {
                // -1 means no item was found. A goodId takes precedence over a goods_dbid, which
                // is resolved through GoodsManager. Forge_Star is set either way.
                GoodsID = -1;
                Forge_Star = surfaceData.forgeStar;

                if (surfaceData.goodId != 0)
                {
                    GoodsID = surfaceData.goodId;
                }
                else
                {
                    if (surfaceData.goods_dbid != 0)
                        GoodsID = GoodsManager.GetGoodsIdByDbID(surfaceData.goods_dbid);
                }

                if (GoodsID != -1)
                {
                    GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(GoodsID);
                    // When the item row is missing, the default model name from the suit row is
                    // kept.
                    if (goodVO != null)
                        _modelResName = goodVO.ResName;
                }
            }
        }
  
        // The hang point is fixed, whether or not a surface form applied.
        hangPointName = "hunqi";

        return true;
    }

    public string ModelResName
    {
        get
        {
            return _modelResName;
        }
    }   
}


public class HunQiResLoader : BaseResLoader
{
    OnHunQiLoadComplete onComplete;
    HunQiLoaderData data;
    string URL;
    public HunQiResLoader(HunQiLoaderData data, OnHunQiLoadComplete completeCallback)
    {
        this.data = data;
        this.onComplete = completeCallback;
        if (data.parent)
        {
            URL = MuAssetManager.GetBundleID("UIModel", data.ModelResName);
            MuAssetManager.Instance.BeginInstantiate(URL, LoadComplete, CacheType.CacheAutoRelease, CacheType.CacheAutoRelease, CacheType.NotCache);
        }
    }

    void LoadComplete(UnityEngine.GameObject obj)
    {
        mActive = false;
        if (obj == null || data.parent == null)
        {
            ManagedObject.RemoveObject(obj);
            if (onComplete != null)
            {
                onComplete(data, null);
            }
            return;
        }

        UnityEngine.Animation anim = obj.GetComponent<UnityEngine.Animation>();
        // Animation is optional: a missing component or clip just leaves the model static.
        if (anim)
        {
            anim.wrapMode = UnityEngine.WrapMode.Loop;
            if(anim.GetClip("anim"))
                anim.Play("anim");
        }

        // Both values must be positive. For example, GoodsID 1001 with Forge_Star 0 keeps the
        // model's own materials.
        if (data.GoodsID > 0 && data.Forge_Star > 0)
        {
            U3DUtils.ReplaceMaterials(obj, GoodVOLogic.GetGoodsShaderIDsByID(data.GoodsID, data.Forge_Star), false);
        }

        if (onComplete != null)
        {
            onComplete(data, obj);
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
