/*
 * Shows the New Year cumulative recharge window, with one row per configured tier holding its
 * reward icons, the required amount and one of three controls. Which control shows depends on the
 * player's total and the server's claim flags. InitializeComponent binds the controls, shows the
 * activity period and requests the tier data. SetUIByCommd later passes the response and config to
 * MainLogic, which rebuilds the rows. A claim button sends its tier ID through RequestGetNYInfo,
 * and HandleServerInfo applies the reply, marking the matching row done on success or showing a
 * localized hint otherwise.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;
using AldaRix.GameEngine.Logic;

public class XinChunLeiJiChongZhiLogic : AldaRix.UIEngine.SelroRel
{
    protected const string n_BtnGet = "BtnGet";
    protected const string n_BtnChongZhi = "BtnChongZhi";
    protected const string n_Num = "Num";
    protected const string n_GetTimes = "GetTimes";
    protected const string n_yiwancheng = "yiwancheng";
    protected const string n_HongDian = "HongDian";
    protected const string n_goods = "goods";
    protected const string n_time = "time";

    /// <summary>
    /// Row template that MainLogic clones once per tier.
    /// </summary>
    protected const string n_KaiFuPartBossKeXingItem = "KaiFuPartBossKeXingItem";
    protected const string n_panel = "panel";
    protected const string n_Award = "Award";

    protected UILabel m_time;
    protected GameObject m_KaiFuPartBossKeXingItem;
    protected UIScrollView m_panel;
    protected UIGrid m_Award;

    int chongZhiNum;
    /// <summary>
    /// Starts empty and is not filled in this class.
    /// </summary>
    Dictionary<int, string> AwardState = new Dictionary<int, string>();

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_XinChunLeiJi;
    }

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// When bSuccess is false the window closes. Otherwise the period label is filled here from the
    /// stored open time, and DateTime.Parse throws on a date string it cannot read.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (bSuccess == false)
        {
            Close();
            return;
        }

        m_time = GetLabel(n_time);
        m_KaiFuPartBossKeXingItem = GetGameObject(n_KaiFuPartBossKeXingItem);
        m_panel = GetUIScrollView(n_panel);
        m_Award = GetGrid(n_Award);
        GameInstance.Game.RequestNYInfo((Int32)NY_ActivityType.NYAType_TotalChargeNY);
        NewYearOpenTime nyOpen = Global.Data.GetOpenTime((Int32)NY_ActivityType.NYAType_TotalChargeNY);
        if (nyOpen != null && !string.IsNullOrEmpty(nyOpen.fromDate) && !string.IsNullOrEmpty(nyOpen.toDate))
        {
            DateTime fromTime = DateTime.Parse(nyOpen.fromDate);
            DateTime toTime = DateTime.Parse(nyOpen.toDate);
            m_time.text = fromTime.ToString(Localization.Get("STR_NIANYUERISHI385")) + "-" + toTime.ToString(Localization.Get("STR_NIANYUERISHI385"));
        }

    }

    /// <summary>
    /// Clears the grid and builds one row per entry of newYearTotalChargeDic; with a null config or
    /// dictionary the grid stays empty. Rows are named by tier ID, which HandleServerInfo matches
    /// against and ShoeItemTweenAnim sorts by.
    /// </summary>
    private void MainLogic(ResNYActivityTotalChargeData ServerData, NewYearTotalChargeActivityCfg m_data)
    {

        m_Award.ClearListBox();

        // The overseas build adds a copy of the period label, placed as its child at a fixed
        // offset. The copy shows the player's total through the STR_LEIJICHONGZHI format.
        if (Context.IsHaiwai)
        {
            //添加提示信息字段
            var labelPre = NGUITools.AddChild(m_time.gameObject, m_time.gameObject);
            if (labelPre != null)
            {
                var labelCtl = labelPre.GetComponent<UILabel>();
                if (labelCtl != null)
                {
                    labelCtl.gameObject.transform.localPosition = new Vector3(643, 4, 0);
                    labelCtl.text = string.Format(Localization.Get("STR_LEIJICHONGZHI"), ServerData.nTotalConsume);
                }
            }
        }

        // Claim flags keyed by tier ID; a tier missing from it counts as unclaimed.
        Dictionary<int, int> serverStateDic = ServerData.nAwardTakeFlags;
        if (m_data != null && m_data.newYearTotalChargeDic != null)
        {
            var sdic = m_data.newYearTotalChargeDic.GetEnumerator();
            while (sdic.MoveNext())
            {
                GameObject itemPre = NGUITools.AddChild(m_Award.gameObject, m_KaiFuPartBossKeXingItem);
                itemPre.SetActive(true);
                UIGrid Grid = GetGrid(n_goods, itemPre);
                var ele = sdic.Current.Value;
                itemPre.name = ele.ID.ToString();
                List<GoodsData> goodsList = UIHelper.ParseRewardGoodsList(ele.Goods);
                if (goodsList != null && goodsList.Count > 0)
                {
                    for (int i = 0; i < goodsList.Count; i++)
                    {
                        GoodsIcon gi = GetGoodsIcon(null);
                        gi.goodsData = goodsList[i];
                        // Added so that drags starting on an icon scroll m_panel.
                        UIDragScrollView dragScrollView = NGUITools.AddMissingComponent<UIDragScrollView>(gi.gameObject);
                        if (null != dragScrollView)
                        {
                            dragScrollView.scrollView = m_panel;
                        }
                        if (Grid)
                            gi.SetPartent(Grid.transform);
                        gi.OnMouseButtonUp = delegate (GameObject obj)
                        {
                            TMTools.ShowTip(gi, TipTypes.GoodsText,
                                GoodsOwnerTypes.SysGifts, gi.goodsData, true);
                        };
                    }
                }

                UILabel Num = GetLabel(n_Num, itemPre);
                Num.text = ele.MinZuanShi.ToString();

                TMButton get = GetTMButton(n_BtnGet, itemPre);
                TMButton chongzhi = GetTMButton(n_BtnChongZhi, itemPre);
                GameObject wancheng = GetGameObject(n_yiwancheng, itemPre);

                // When the tier is not reached, only the recharge button shows and the flag lookup
                // is skipped. With a total of 80, a tier of 100 lands here, while a tier of 50
                // goes on to the flag check.
                if (ele.MinZuanShi > ServerData.nTotalConsume)
                {
                    wancheng.SetActive(false);
                    get.gameObject.SetActive(false);
                    chongzhi.gameObject.SetActive(true);
                    chongzhi.MouseLeftButtonUp = delegate (GameObject obj)
                    {
                        TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ChongZhi, true);
                    };
                    continue;
                }

                int r = 0;
                if (serverStateDic != null)
                {
                    serverStateDic.TryGetValue(ele.ID, out r);
                }

                // A flag above 0 means claimed and shows the done marker. A flag of 0 or a missing
                // entry shows the claim button, with the tier ID kept in BtnTag for the click
                // handler to parse.
                if (r > 0)
                {
                    get.gameObject.SetActive(false);
                    chongzhi.gameObject.SetActive(false);
                    wancheng.SetActive(true);
                }
                else
                {
                    wancheng.SetActive(false);
                    chongzhi.gameObject.SetActive(false);
                    get.gameObject.SetActive(true);
                    get.BtnTag = ele.ID.ToString();
                    get.MouseLeftButtonUp = delegate (GameObject go)
                    {
                        TMButton getButton = go.GetComponent<TMButton>();
                        GameInstance.Game.RequestGetNYInfo((Int32)NY_ActivityType.NYAType_TotalChargeNY, Convert.ToInt32(getButton.BtnTag));
                    };
                }
            }
        }

        m_Award.Reposition();
        StartCoroutine(ShoeItemTweenAnim(), "XinChunLeiJiChongZhiLogic.ShoeItemTweenAnim");
    }

    /// <summary>
    /// The same staggered scale-in as the ranking window: active rows collapse to zero height, and
    /// each TweenScale plays 0.2 seconds after the previous one, in string order of the row names.
    /// </summary>
    IEnumerator ShoeItemTweenAnim(bool frist = false)
    {
        List<string> strs = new List<string>();
        for (int i = 0; i < m_Award.transform.childCount; i++)
        {
            if (m_Award.transform.GetChild(i).gameObject.activeSelf)
            {
                strs.Add(m_Award.transform.GetChild(i).name);
                m_Award.transform.GetChild(i).localScale = new Vector3(1.0f, 0.0f, 1.0f);
            }
        }
        strs.Sort();

        for (int i = 0; i < strs.Count; i++)
        {
            if (m_Award.transform.FindChild(strs[i]).gameObject.activeSelf)
            {
                yield return new WaitForSeconds(0.2f);
                m_Award.transform.FindChild(strs[i]).GetComponent<TweenScale>().PlayForward();
            }
        }
    }

    /// <summary>
    /// Closes any open instance, then loads the UI_XinChunMeiRi prefab and shows the form, setting
    /// the window flags around base.Open in the same order as the ranking window.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        m_bIsFullScreenUI = true;
        base.Open();
        m_nWindowAllColse = true;
        LoadUIByPath(UIConst.UI_XinChunMeiRi);
        OpenForm();
    }

    public override void Close()
    {

        base.Close();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {

    }

    /// <summary>
    /// Null ServerData leaves the current rows in place; otherwise the grid is rebuilt from
    /// scratch.
    /// </summary>
    public void SetUIByCommd(ResNYActivityTotalChargeData ServerData, NewYearTotalChargeActivityCfg m_data)
    {
        if (ServerData != null)
        {
            MainLogic(ServerData, m_data);
        }
    }

    /// <summary>
    /// Reparents obj under par and resets its local scale to 1.
    /// </summary>
    void SetParent(GameObject par, GameObject obj)
    {
        obj.transform.parent = par.transform;
        obj.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// resCode 1 means success: the row whose name equals value, the claimed tier ID, switches to
    /// the done marker and hides both buttons. Every other code only shows a hint, and codes not
    /// listed get a general failure message.
    /// </summary>
    public void HandleServerInfo(ResNYActivityAwardData activityData)
    {
        int res = activityData.resCode;
        switch (res)
        {
            case 1:
                List<Transform> childs = m_Award.GetChildList();
                for (int i = 0; i < childs.Count; i++)
                {
                    if (childs[i].name == activityData.value.ToString())
                    {
                        var wan = GetGameObject(n_yiwancheng, childs[i].gameObject);
                        wan.SetActive(true);

                        var btnGet = GetTMButton(n_BtnGet, childs[i].gameObject);
                        btnGet.gameObject.SetActive(false);

                        var btnChong = GetTMButton(n_BtnChongZhi, childs[i].gameObject);
                        btnChong.gameObject.SetActive(false);
                    }
                }
                break;
            case (int)Result.SysBagIsFull:
                //-3:背包已满
                Super.HintMainText(Localization.Get("STR_BEIBAOYIMAN4175"));
                break;
            case (int)Result.FunNotOpen:
                //-4:功能未开启       
                Super.HintMainText(Localization.Get("STR_GONGNENGWEIKAIQI2611"));
                break;
            case (int)Result.HasReceived:
                // -5:改奖励已领取                 
                Super.HintMainText(Localization.Get("STR_GAIJIANGLIYILINGQU283"));
                break;
            case (int)Result.NotInNYTime:
                Super.HintMainText(Localization.Get("STR_BUZAIHUODONGSHIJIAN284"));
                break;
            case (int)Result.AllTimesSoldOut:
                Super.HintMainText(Localization.Get("STR_HUODONGQIJIANLEIJI336"));
                break;
            default:
                Super.HintMainText(Localization.Get("STR_LINGQUSHIBAI3448"));
                break;
        }
    }
}
