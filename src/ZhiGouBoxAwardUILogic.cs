/*
 * Shows one purchasable box item: its price, description, quality-coloured title, icon and frame,
 * plus a grid of the goods it contains, and sends a buy request for it. Open loads the UI prefab,
 * OnUILoadFinish binds the controls and applies a blurred backdrop, and SetDataList then stores
 * the activity record and fills everything through RefreshUI and RefreshGoods. The box contents
 * come from one of two tables. If the item's ExecMagic holds an id, the contents come from a
 * monster goods list chosen by the player's occupation. Otherwise they come from a goods pack
 * keyed by the item's own ID. Close returns the backdrop texture before the base window closes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Server.Data;
using AldaRix.UIEngine;
using AldaRix.Common;

/// <summary>
/// UI组件奖励界面
/// </summary>
public class ZhiGouBoxAwardUILogic : SelroRel
{
    #region 控件定义
    //关闭按钮
    protected const string n_CloseBtn = "CloseBtn";
    /// <summary>
    /// Child object names passed to the lookups in OnUILoadFinish; each must match a node name in
    /// the loaded prefab.
    /// </summary>
    protected const string n_BtnBuy = "BtnBuy";
    protected const string n_bg = "bg";
    protected const string n_frame = "frame";
    protected const string n_GoLeft = "GoLeft";
    protected const string n_GoRight = "GoRight";
    protected const string n_zuanshisprite = "zuanshisprite";
    protected const string n_curIcon = "curIcon";
    protected const string n_PingZhiColorPic = "PingZhiColorPic";
    protected const string n_title = "title";
    protected const string n_tips = "tips";
    protected const string n_zuanshiLAb = "zuanshiLAb";
    protected const string n_BtnLab = "BtnLab";
    protected const string n_oldValue = "oldValue";
    protected const string n_CloseBak = "CloseBak";
    protected const string n_NoItem = "NoItem";
    protected const string n_ScrollView = "ScrollView";
    protected const string n_AwardGrid = "AwardGrid";
    protected const string n_GoodImg = "GoodImg";
    protected const string n_LabelDes = "labelDescription";

    /// <summary>
    /// Bound in OnUILoadFinish and null before it, so RefreshUI and SetDataList only work once the
    /// prefab has loaded.
    /// </summary>
    protected TMButton m_CloseBtn;
    protected TMButton m_BtnBuy;
    protected UISprite m_bg;
    protected UISprite m_frame;
    protected UISprite m_GoLeft;
    protected UISprite m_GoRight;
    protected UISprite m_zuanshisprite;
    protected UISprite m_curIcon;
    protected UISprite m_PingZhiColorPic;
    protected UILabel m_title;
    protected UILabel m_tips;
    protected UILabel m_zuanshiLAb;
    protected UILabel m_BtnLab;
    protected UILabel m_oldValue;
    protected UILabel m_LabelDes;
    protected GameObject m_CloseBak;
    protected GameObject m_NoItem;
    protected UIScrollView m_ScrollView;
    protected UIGrid m_AwardGrid;
    protected ShowNetImage m_GoodImg;

    /// <summary>
    /// The UITexture on the CloseBak object that shows the blurred backdrop; AddBak fills it and
    /// CloseBak hands the texture back and clears it.
    /// </summary>
    protected UITexture mBak;
    #endregion

    private enum TYPE_BOXAWARD
    {
        GAMESTORE
    }


    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ZhiGouBoxAwardUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Close()
    {
        // The backdrop is released first, while mBak is still usable, so every close returns the
        // blurred texture.
        CloseBak();
        base.Close();
    }

    public override void Open()
    {
        // Reopening an already open window closes it first, which also releases its backdrop
        // before a new one is taken.
        if (isOpen())
        {
            Close();
        }
        m_bIsFullScreenUI = false;
        base.Open();
        LoadUIByPath(UIConst.UI_ZhiGouBOXAWARDUI_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_CloseBtn = GetTMButton(n_CloseBtn);
        m_BtnBuy = GetTMButton(n_BtnBuy);
        m_bg = GetSprite(n_bg);
        m_frame = GetSprite(n_frame);
        m_GoLeft = GetSprite(n_GoLeft);
        m_GoRight = GetSprite(n_GoRight);
        m_zuanshisprite = GetSprite(n_zuanshisprite);
        m_curIcon = GetSprite(n_curIcon);
        m_PingZhiColorPic = GetSprite(n_PingZhiColorPic);
        m_title = GetLabel(n_title);
        m_tips = GetLabel(n_tips);
        m_zuanshiLAb = GetLabel(n_zuanshiLAb);
        m_BtnLab = GetLabel(n_BtnLab);
        m_oldValue = GetLabel(n_oldValue);
        m_CloseBak = GetGameObject(n_CloseBak);
        m_NoItem = GetGameObject(n_NoItem);
        m_ScrollView = GetUIScrollView(n_ScrollView);
        m_AwardGrid = GetGrid(n_AwardGrid);
        m_GoodImg = GetNetImage(n_GoodImg);
        m_LabelDes = GetLabel(n_LabelDes);

        // The close button and a click on the backdrop both go through the same Close path.
        m_CloseBtn.MouseLeftButtonUp = OnCloseBtnClick;
        m_BtnBuy.MouseLeftButtonUp = OnBtnBuyClick;
        
        UIEventListener.Get(m_CloseBak).onClick = OnCloseBtnClick;
        // Both arrows stay hidden because this window shows a single item with no paging.
        m_GoLeft.gameObject.SetActive(false);
        m_GoRight.gameObject.SetActive(false);

        mBak = m_CloseBak.GetComponent<UITexture>();
        // Called with the default argument, so the backdrop uses the blurred UI background rather
        // than the scene background.
        AddBak();
    }

    private void OnCloseBtnClick(GameObject go)
    {
        Close();
    }

    private void OnBtnBuyClick(GameObject go)
    {
        // With no activity data set, a click does nothing; on a map where Global.isKuaFuMap() is
        // true, a localized hint is shown and no request is sent.
        if (null != CurZhiGouHuoDongVO)
        {
            if (AldaRix.GameEngine.Logic.Global.isKuaFuMap())
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            GameStore.instance.RequestCanBuyZhiGouItem(CurZhiGouHuoDongVO.id);
        }
    }

    /// <summary>
    /// Set by SetDataList and read by RefreshUI and the buy handler.
    /// </summary>
    ZhiGouHuoDongData CurZhiGouHuoDongVO;

    /// <summary>
    /// Set in RefreshGoods: true whenever ExecMagic is non-empty, even if no id could be parsed
    /// from it.
    /// </summary>
    bool isRandom = false;
    public void SetDataList(ZhiGouHuoDongData zhiGouHuoDongData)
    {
        CurZhiGouHuoDongVO = zhiGouHuoDongData;

        RefreshUI();
    }

    void RefreshUI()
    {
        if (null != CurZhiGouHuoDongVO)
        {
            m_tips.text = string.Empty;
            // Price and currency are joined by one space, so jiage 30 with huobi "X" shows as "30
            // X".
            m_zuanshiLAb.text = CurZhiGouHuoDongVO.jiage + " " + CurZhiGouHuoDongVO.huobi ;
            m_BtnLab.text = Localization.Get("STR_Tips_Buy");
            m_LabelDes.text = CurZhiGouHuoDongVO.miaoshu;
            RefreshGoods(CurZhiGouHuoDongVO.wupinID);
        }
    }

    /// <summary>
    /// Fills the title, icon, frame and award grid from the goods config entry for goodsID; an
    /// unknown id leaves the view unchanged.
    /// </summary>
    private void RefreshGoods(int goodsID)
    {
        StringBuilder strBuilder = new StringBuilder();
        GoodVO goodInfo = ConfigVO<GoodVO>.Instance.GetData(goodsID);
        if (goodInfo != null)
        {
            string str = GoodsManager.GetGoodsQualityColor(goodInfo.GoodsQuality);
            // When the quality has a colour, the title is wrapped in NGUI colour markup, so a
            // colour string c and title T give "[c]T[-]".
            if (!str.Equals(string.Empty))
            {
                strBuilder.Append("[");
                strBuilder.Append(str);
                strBuilder.Append("]");
                strBuilder.Append(goodInfo.Title);
                strBuilder.Append("[-]");
            }
            else
                strBuilder.Append(goodInfo.Title);

            m_title.text = strBuilder.ToString();
            // The builder is emptied so the same instance can build the icon URL next.
            strBuilder.Remove(0, strBuilder.Length);
            // The icon URL comes from IconCode, so IconCode 1001 gives
            // "NetImages/GameRes/MU2Images/Goods/1001.png".
            strBuilder.AppendFormat("NetImages/GameRes/MU2Images/Goods/{0}.png", goodInfo.IconCode);
            m_GoodImg.URL = strBuilder.ToString();
            strBuilder.Remove(0, strBuilder.Length);

            m_PingZhiColorPic.spriteName = GetPingZhiKuangObjName(goodInfo.GoodsQuality);

            int jobIndex = 0;
            int procIdx = 0;
            int itemId = 0;
            #region 溯源信息技能ID解析
            // ExecMagic holds a bracketed, comma-separated list of ids indexed by occupation. With
            // "(5,7,9)" and Occupation 1, info is "5,7,9" and itemId becomes 7. A single value
            // such as "(12)" gives 12 for every occupation.
            if (null != goodInfo.ExecMagic && !string.IsNullOrEmpty(goodInfo.ExecMagic))
            {
                jobIndex = goodInfo.ExecMagic.IndexOf('(');
                procIdx = goodInfo.ExecMagic.IndexOf(')');
                isRandom = true;
                // Both brackets must be present with ')' after '('; otherwise itemId stays 0.
                if (jobIndex >= 0 && procIdx >= 0 && procIdx > jobIndex)
                {
                    string info = goodInfo.ExecMagic.Substring(jobIndex + 1, procIdx - jobIndex - 1);
                    if (null != info && !string.IsNullOrEmpty(info))
                    {
                        if (info.Contains(","))
                        {
                            string[] infoList = info.Split(',');
                            for (int idx = 0; idx < infoList.Length; idx++)
                            {
                                // If Occupation is not a valid index into the list, no entry
                                // matches and itemId stays 0.
                                if (idx == AldaRix.GameEngine.Logic.Global.Data.roleData.Occupation)
                                {
                                    // A non-numeric entry makes TryParse set itemId to 0.
                                    int.TryParse(infoList[idx], out itemId);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            int.TryParse(info, out itemId);
                        }
                    }
                }
            }
            else
            {
                isRandom = false;
            }
            #endregion

            // Counted before any icons are created, so it covers only children that already exist
            // and can be reused.
            int childCount = m_AwardGrid.transform.childCount;
            DictionaryView<int, GoodsData> goodsList = null;
            // An ExecMagic id of 0, whether from a failed parse or a missing entry, falls through
            // to the goods pack lookup by the item's ID.
            if (isRandom && itemId > 0)
            {
                MonsterGoodsListVO monsterGoodsInfo = ConfigVO<MonsterGoodsListVO>.Instance.GetData(itemId);
                if (null != monsterGoodsInfo)
                {
                    goodsList = GoodsManager.ParseArray2(monsterGoodsInfo.GoodsID);
                }
            }
            else
            {
                GoodsPackVO goodsPackInfo = ConfigVO<GoodsPackVO>.Instance.GetData(goodInfo.ID);
                if (null != goodsPackInfo)
                {
                    goodsList = GoodsManager.ParseArray(goodsPackInfo.Item);
                }
            }

            if (null == goodsList)
            {
                // With no contents found, the grid keeps whatever icons it showed before.
                return;
            }
            
            if (goodsList.Count < childCount)
            {
                // Existing children beyond the new list length are hidden rather than destroyed,
                // so later refreshes can reuse them.
                for (int index = goodsList.Count; index < childCount; index++)
                {
                    m_AwardGrid.transform.GetChild(index).gameObject.SetActive(false);
                }
            }
            
            int i = 0;
            
            using (DictionaryView<int, GoodsData>.Enumerator iter = goodsList.GetEnumerator())
            {
                while (iter.MoveNext())
                {
                    var goodData = iter.Current.Value;
                    if (null == goodData)
                        continue;

                    GoodsIcon icon = null;
                    // The i-th existing child is reused when it carries a GoodsIcon; otherwise a
                    // new icon is created and parented to the grid.
                    if (childCount > i)
                    {
                        Transform child = m_AwardGrid.transform.GetChild(i);
                        if (child != null && child.GetComponent<GoodsIcon>() != null)
                        {
                            icon = child.GetComponent<GoodsIcon>();
                        }
                    }
                    
                    if (icon == null)
                    {
                        icon = GetGoodsIcon();
                        icon.SetIconParent(m_AwardGrid.transform);
                    }

                    icon.gameObject.SetActive(true);
                    icon.goodsData = goodData;
                    // goodData is declared inside the loop, so each icon's click handler captures
                    // its own entry and opens a gift-owned goods tooltip for it.
                    icon.OnMouseButtonUp = s => { TMTools.ShowTip(icon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, goodData); };
                    i++;
                }
            }

            if (m_AwardGrid.GetComponent<UIGrid>() != null)
            {
                // Requests a grid re-layout so reused and newly added icons are positioned.
                m_AwardGrid.GetComponent<UIGrid>().repositionNow = true;
            }
        }
    }


    /// <summary>
    /// 获取品质框对应的图片
    /// </summary>
    /// <param name="pingZhi"></param>
    /// <returns></returns>
    protected string GetPingZhiKuangObjName(int pingZhi)
    {
        // Quality 0 maps to an empty sprite name, qualities 1 to 5 each map to their own coloured
        // shop frame, and any other value maps to the default icon frame.
        switch (pingZhi)
        {
            case 0:

                return string.Empty;

            case 1:

                return "ShangChengLv";

            case 2:

                return "ShangChengLan";

            case 3:

                return "ShangChengZi";

            case 4:

                return "ShangChengCheng";

            case 5:

                return "ShangChengHong";

            default:

                return "ShangChengTuBiaoKuang";
        }
    }

    public void AddBak(bool uiBackground = true)
    {
        // A texture is taken only when none is set, so repeated calls while open do not take a
        // second blurred texture.
        if (mBak && mBak.mainTexture == null)
        {
            if(uiBackground)
            {
                mBak.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
            }
            else
            {
                mBak.mainTexture = UIManage.GetInstance().GetBlurSceneBackground();
            }
        }
    }

    public void CloseBak()
    {
        // Whichever getter supplied the texture, it is returned through ReleaseBlurSceneBackground
        // (cast as RenderTexture, so null for another texture type). It is then cleared so the
        // next AddBak takes a fresh one.
        if (mBak && mBak.mainTexture)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(mBak.mainTexture as RenderTexture);

            mBak.mainTexture = null;
        }
    }
}
