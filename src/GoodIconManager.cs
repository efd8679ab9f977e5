/*
 * Pools GoodsIcon instances, holding at most MaxCacheNum of them. GetGoodsIcon drops stale entries
 * and then reuses the last one or clones a template. ReleaseGoodsIcon strips callbacks and certain
 * named children, parks the icon under the UI camera, and then either resets and pools it or
 * destroys it when the pool is full. A pooled entry stays usable only while it remains under the
 * UI camera with null goodsData.
 */
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using Server.Data;
using UnityEngine;

public class GoodIconManager
{
    private static GoodsIcon CacheIcon;
    /// <summary>
    /// The first call loads a template from BackPack/GoodsIcon and parks it under the UI camera
    /// 2000 units down; each call returns a new clone, and the template itself is never handed out.
    /// </summary>
    private static GoodsIcon NewGoodsIcon()
    {
        GoodsIcon gicon = null;
        if (null == CacheIcon)
        {
            CacheIcon = U3DUtils.NEW<GoodsIcon>("BackPack/GoodsIcon");
            CacheIcon.transform.parent = Global.UICamera.transform;
            CacheIcon.transform.position = new Vector3(0f, -2000f, 0f);
        }
        gicon = (GoodsIcon)Object.Instantiate(CacheIcon);
        return gicon;
    }


    /// <summary>
    /// Clears data and the click callback, moves the icon out of view, and restores an 82 by 82
    /// default background and an 80 by 80 non-gray image. It also removes the selection children
    /// and life-time text and re-enables the collider. The null goodsData is what GetGoodsIcon
    /// checks to accept the entry later.
    /// </summary>
    private static void ResetGoodsIcon(GoodsIcon gicon)
    {
        #region // 数据
        gicon.goodsData = null;
        #endregion

        #region // 坐标,缩放和其它
        gicon.transform.localPosition = new Vector3(0f, -2000f, -2000f);
        gicon.transform.localScale = Vector3.one;
        gicon.OnMouseButtonUp = null;
        #endregion

        #region // 其它
        gicon.BackgroundSprite.width = 82;
        gicon.BackgroundSprite.height = 82;
        gicon.BackgroundSprite.spriteName = "WuPinKuang_Di";
        gicon.CanNotUseSprite.gameObject.SetActive(false);
        gicon.flagType = GoodsIcon.GoodsFlagType.None;
        gicon.G_ZhuJiaTxt.gameObject.SetActive(false);
        gicon.SetBackgroundSprite(true);
        gicon.GoodImg.ToGrayBitmap = false;
        gicon.BackgroundSprite.GrayScale = false;


        if (gicon.GoodsLifeTimeShow)
        {
            gicon.GoodsLifeTimeShow = false;
            if (gicon.m_GoodsLifeTimeText != null)
            {
                GameObject.DestroyImmediate(gicon.m_GoodsLifeTimeText);
            }
        }

        if (gicon.jianDing != null)
        {
            gicon.jianDing.gameObject.SetActive(false);
        }

        // Destroy is deferred to the end of the frame, so these children still exist until then.
        Transform trans = gicon.transform.FindChild("SelcectDuiHao");
        if (trans != null)
        {
            GameObject.Destroy(trans.gameObject);
        }
        Transform bgTrans = gicon.transform.FindChild("SelcectBack");
        if (bgTrans != null)
        {
            GameObject.Destroy(bgTrans.gameObject);
        }
        UITexture utex = gicon.GoodImg.GetComponent<UITexture>();
        if (null != utex)
        {
            utex.height = 80;
            utex.width = 80;
            utex.GrayScale = false;
        }
        #endregion
        gicon.Collider.enabled = true;
    }

    private static int MaxCacheNum = 100;

    static List<GoodsIcon> CachePool = new List<GoodsIcon>();
    /// <summary>
    /// Entries that were destroyed, moved away from the UI camera, or given data since release are
    /// discarded; the last remaining one is reused, or else a new clone is made. Icons are returned
    /// active and without life-time text, but left where the pool put them.
    /// </summary>
    public static GoodsIcon GetGoodsIcon()
    {
        GoodsIcon gicon = null;
        for (int i = CachePool.Count - 1; i >= 0; i--)
        {
            if (null == CachePool[i] || CachePool[i].transform.parent != Global.UICamera.transform || CachePool[i].goodsData != null)
            {
                CachePool.RemoveAt(i);
            }
        }
        if (CachePool.Count > 0)
        {
            gicon = CachePool[CachePool.Count - 1];
            CachePool.RemoveAt(CachePool.Count - 1);
        }
        else
        {
            gicon = NewGoodsIcon();
        }
        if (!gicon.gameObject.activeSelf)
        {
            MUDebug.LogWarning("为啥为false,请程序同学检查");
            gicon.gameObject.SetActive(true);
        }
        if (gicon != null && gicon.GoodsLifeTimeShow)
        {
            gicon.GoodsLifeTimeShow = false;
            if (gicon.m_GoodsLifeTimeText != null)
            {
                GameObject.DestroyImmediate(gicon.m_GoodsLifeTimeText);
            }
        }
        return gicon;
    }

    /// <summary>
    /// Clears the click, press and long-press handlers, removes yindao_jiantou(Clone) and ItemName,
    /// and hides HasGetAward. ItemName is renamed before its deferred Destroy so a Find for
    /// ItemName later in the same frame no longer returns it. Once the pool holds MaxCacheNum
    /// icons, further ones are destroyed instead of pooled.
    /// </summary>
    public static void ReleaseGoodsIcon(GoodsIcon gicon)
    {
        gicon.OnMouseButtonUp = null;
        gicon.OnLongPress = null;
        UIEventListener eventLst = gicon.GetComponent<UIEventListener>();
        if (eventLst != null)
        {
            eventLst.onPress = null;
            eventLst.onClick = null;
        }
        Transform trans = gicon.transform.Find("yindao_jiantou(Clone)");
        if (trans != null)
        {
            GameObject.Destroy(trans.gameObject);
        }
        trans = gicon.transform.Find("HasGetAward");
        if (trans != null)
        {
            trans.gameObject.SetActive(false);
        }
        trans = gicon.transform.Find("ItemName");
        if (trans != null)
        {
            trans.gameObject.name = "DelItemName";
            trans.gameObject.SetActive(false);
            GameObject.Destroy(trans.gameObject);
        }
        gicon.SetPartent(Global.UICamera.transform);
        if (CachePool.Count < MaxCacheNum)
        {
            ResetGoodsIcon(gicon);
            CachePool.Add(gicon);
        }
        else
        {
            GameObject.Destroy(gicon.gameObject);
        }
    }


}
