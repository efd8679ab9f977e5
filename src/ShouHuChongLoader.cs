/*
 * Loads the 3D model of a guardian item as an asset bundle instance and returns it through
 * Complete. Start runs StartDownload as a coroutine with CoroutineException as its error handler.
 * That handler reports null and destroys the component. An item not in use or without a 3D
 * resource name reports null at once. Otherwise the bundle instance callback applies the layer,
 * reports the object and destroys this component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameEngine.Logic;
using Server.Data;

//宠物缓存池预制体（测试用）
public class ShouHuChongLoader : TTMonoBehaviour
{
    /// <summary>
    /// 决定是否启用缓存池
    /// </summary>
    const bool OpenOrCloseCache = false;

    public GoodsData ShouHuChongGoodsData;
    public ItemCategories Categoriy = ItemCategories.ChongWu;
    public string EmptyName;
    public int Occupation;
    public int ToLayer = -1;
    public Action<GameObject> Complete;
    public AssetbundleLoaderComplete SpecialGameObjectsComplete;
    public bool ReplaceChildLayer;
    /// <summary>
    /// 是否删除加载出的粒子特效
    /// </summary>
    public bool HideGameEffect;
    public float Scale = 1;
    public bool isCache;


    public ItemCategories ItemCategories = ItemCategories.ShouHuChong;

    /// <summary>
    /// Error path of the coroutine: the caller gets null, then the component removes itself.
    /// </summary>
    void CoroutineException()
    {
        if (Complete != null)
            Complete(null);
        UnityEngine.Object.Destroy(this);
    }

    /// <summary>
    /// 获取加载URL
    /// </summary>
    public string LoaderURL
    {
        // Empty unless the item is in use and its config has a ResName; otherwise a web path under
        // "Equip/" plus that name.
        get
        {
            string url = string.Empty;
            if (ShouHuChongGoodsData == null ||
                ShouHuChongGoodsData.Using <= 0)
            {
                return url;
            }
            string str = string.Empty;
            GoodVO itemData = ConfigGoods.GetGoodsXmlNodeByID(ShouHuChongGoodsData.GoodsID);
            if (itemData != null)
                str = itemData.ResName;
            if (!string.IsNullOrEmpty(str))
            {
                url = PathUtils.WebPath(string.Format("Equip/{0}", str));
            }
            return url;
        }
    }
    void Start()
    {
        StartCoroutine<bool>(StartDownload(), CoroutineException);
    }

    IEnumerator StartDownload()
    {
        isCache = false;
        GameObject go = null;
        // Using of 0 or below counts as not in use, and the caller receives null.
        if (ShouHuChongGoodsData == null ||
            ShouHuChongGoodsData.Using <= 0)
        {
            if (Complete != null)
                Complete(go);
            yield break;
        }
        string resName = GoodVOLogic.GetGoods3DResNameByID(ShouHuChongGoodsData.GoodsID);
        if (string.IsNullOrEmpty(resName))
        {
            if (Complete != null)
                Complete(go);
            yield break;
        }

        // The bundle ID comes from the "Equip" category and the item's 3D resource name.
        string assetID = MuAssetManager.GetBundleID("Equip", resName);
        // BeginInstantiate hands the loaded object to the callback, which applies the layer and
        // then passes it to Complete.
        MuAssetManager.Instance.BeginInstantiate(assetID, (obj) =>
        {
            go = obj;
            if (go != null)
            {
                // Layer replacement runs only when ReplaceChildLayer is set; ToLayer defaults to
                // -1.
                if (ReplaceChildLayer) U3DUtils.ReplaceLayerInChildren(go, ToLayer);
            }

            if (Complete != null)
                Complete(go);
            // Destroy(this) removes only this loader component, not the loaded object handed to
            // Complete.
            Destroy(this);
        },
            CacheType.NotCache, CacheType.CacheAutoRelease, CacheType.NotCache);
    }
}
