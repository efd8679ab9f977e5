/*
 * Window for the YongZheShiLian activity. It asks the server for progress before opening and, once
 * the prefab loads, shows the first matching ActivityAllVO row. RefreshUI then draws info lines,
 * reset counts and rewards from YongZheShiLianManager. Extra buttons reset progress, open ranking
 * and store windows, and the store and rank windows are set to reopen this one when they close.
 */
using UnityEngine;
using System.Collections.Generic;
using Server.Data;
using Server;
using AldaRix.GameFramework.Logic;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;

public class ActivityWarriorTestUILogic : ActivityShowUIBaseLogic
{
    protected const string n_BtnReset = "BtnReset";
    protected const string n_BtnRank = "BtnRank";
    protected const string n_BtnShop = "BtnShop";
    protected const string n_BtnStore = "BtnStore";

    protected TMButton m_BtnReset;
    protected TMButton m_BtnRank;
    protected TMButton m_BtnShop;
    protected TMButton m_BtnStore;

    /// <summary>
    /// Rows for this team type, loaded in OnUILoadFinish and cleared in Close; RefreshUI does
    /// nothing while this is null or empty.
    /// </summary>
    ListView<ActivityAllVO> m_VoDatas;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_YongZheShiLian;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        // The server info request is sent before the window opens.
        YongZheShiLianManager.RequestServerInfo();
        base.Open();
    }

    public override void Close()
    {
        m_VoDatas = null;
        base.Close();
    }

    public override string GetPrefabPath()
    {
        return UIConst.UI_ACTIVITY_WARRIORTESTUI_PATH;
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        m_BtnReset = GetTMButton(n_BtnReset, m_ActivityPanel);
        m_BtnRank = GetTMButton(n_BtnRank, m_ActivityPanel);
        m_BtnShop = GetTMButton(n_BtnShop, m_ActivityPanel);
        m_BtnStore = GetTMButton(n_BtnStore);

        m_BtnReset.MouseLeftButtonUp = OnBtnResetClick;
        m_BtnRank.MouseLeftButtonUp = OnBtnRankClick;
        m_BtnShop.MouseLeftButtonUp = OnBtnShopClick;
        m_BtnStore.MouseLeftButtonUp = OnBtnStoreClick;
    }

    /// <summary>
    /// Opens the base store, closes this window, selects store 800 if the store is already open,
    /// and registers a close callback that reopens this window.
    /// </summary>
    void OnBtnStoreClick(GameObject sender)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindow_BaseStore, true, true, true, true);

        Close();

        GameStoreBaseUILogic storeUILogic = (GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_BaseStore) as GameStoreBaseUILogic);
        if (storeUILogic != null && storeUILogic.isOpen())
        {
            storeUILogic.SetStore(800);
        }
        TMUITool.SetUICloseCallBack(E_UIWindows_Type.E_UIWindow_BaseStore,
            delegate()
           {
               TMUITool.UI(E_UIWindows_Type.E_UIWindows_YongZheShiLian, true, true, true, true);
           });
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.OnUILoadFinish(bSuccess);

        m_VoDatas = GetVoData(ActivityTeamType.YongZheShiLian);

        SetDescWidth(600);

        ActivityAllVO curVo = null;
        // Only the first row supplies the title, description and base rewards.
        if (m_VoDatas != null && m_VoDatas.Count > 0)
        {
            curVo = m_VoDatas[0];
        }
        if (curVo != null)
        {
            SetBaseInfo(curVo);
        }
        RefreshUI();
    }

    protected override void OnBtnEnterClick(GameObject go)
    {
        // Entry is refused with a hint when Global.isKuaFuMap() is true.
        if (Global.isKuaFuMap())
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
            return;
        }
        YongZheShiLianManager.RequestEnterFuBen();
    }

    protected override void OnBtnCloseClick(GameObject go)
    {
        base.OnBtnCloseClick(go);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_YongZheShiLian, false, false, true, true);
    }

    /// <summary>
    /// Remaining resets are the total allowed for the VIP level minus those already used. With 3
    /// allowed and 1 used, 2 remain and a reset is requested. If the player is alive (IsDead 0) and
    /// Round is below 30, a confirmation box comes first. With nothing left, only a hint is shown.
    /// Nothing happens until server data is present.
    /// </summary>
    public static void OnBtnResetClick(GameObject go)
    {
        if (YongZheShiLianManager.Inst.Data != null)
        {
            int availableTimes = YongZheShiLianManager.GetTotalResetTimesByVipLv(Global.Data.roleData.VIPLevel) - YongZheShiLianManager.Inst.ResetTimes;
            if (availableTimes > 0)
            {
                if (YongZheShiLianManager.Inst.Data.IsDead == 0 && YongZheShiLianManager.Inst.Data.Round < 30)
                {
                    TMUITool.MessageBox(Localization.Get("STR_ChongZhi_MUBIAO"),
                    delegate(GameObject e2)
                    {
                        YongZheShiLianManager.RequestReset();
                    }, null, string.Empty, string.Empty);
                }
                else
                {
                    YongZheShiLianManager.RequestReset();
                }
            }
            else
            {
                Super.HintMainText(Localization.Get("STR_ZHONGZHICISHUYIYONG5180"));
            }
        }
    }

    private void OnBtnRankClick(GameObject go)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_Rank_ShiLian, true, true, true, true);

        RankShiLianUILogic rankUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Rank_ShiLian) as RankShiLianUILogic;
        // The reopen callback is only set when the rank window actually opened. It brings this
        // window back only if the public top UI is not open.
        if (rankUI != null && rankUI.isOpen())
        {
            rankUI.OnClosed = delegate()
           {
               PublicTopUILogic publicUI = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
               if (publicUI == null || !publicUI.isOpen())
               {
                   TMUITool.UI(E_UIWindows_Type.E_UIWindows_YongZheShiLian, true, false, true, true);
               }
           };
        }
    }

    void OnBtnShopClick(GameObject go)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindow_BaseStore, true, false, true, true);
    }

    public void RefreshUI()
    {
        if (m_VoDatas == null || m_VoDatas.Count <= 0)
            return;

        List<string> infoStrList = new List<string>();

        // Info lines come from the row for team type 1008, not from m_VoDatas.
        ActivityAllVO curVo = ActivityAllVO.GetDataByTeamType(1008);

        infoStrList.Add(string.Format(Localization.Get("STR_JINRUDENGJI5290") + Global.SetLevel(curVo.MinLevel, true, true) + Localization.Get("STR_YISHANG291"), new object[0]));
        infoStrList.Add(string.Format(Localization.Get("STR_HUODONGSHIJIAN5260") + curVo.HuoDongTime));
        infoStrList.Add(string.Format(Localization.Get("STR_HUODONGRENSHU5261") + curVo.HuoDongNum));

        if (YongZheShiLianManager.Inst.CurLevel <= 0)
        {
            infoStrList.Add(Localization.Get("STR_DANGQIANTONGGUANZANWU5291"));
        }
        else
        {
            infoStrList.Add(string.Format(Localization.Get("STR_DANGQIANTONGGUANDIGUAN5292"), YongZheShiLianManager.Inst.CurLevel));
        }

        int totalAvailableResetTimes = YongZheShiLianManager.GetTotalResetTimesByVipLv(Global.Data.roleData.VIPLevel);
        int restResetTimes = totalAvailableResetTimes - YongZheShiLianManager.Inst.ResetTimes;
        // The remaining count turns red at zero or below; the same count enables or disables the
        // reset button.
        string resetTimesColor = restResetTimes <= 0 ? "[ff0000]" : "[ffffff]";
        infoStrList.Add(string.Format(Localization.Get("STR_ZHONGZHICISHU5293"), resetTimesColor, restResetTimes, totalAvailableResetTimes));

        SetInfoData(infoStrList);

        m_BtnReset.isEnabled = restResetTimes > 0;

        bool isPass = YongZheShiLianManager.Inst.IsPass;
        if (isPass)
        {
            m_BtnEnter.Text = Localization.Get("STR_YITONGGUAN5182");
            m_BtnEnter.isEnabled = false;
            // A passed run disables entry and clears the reward grid through the empty string.
            SetRewardGoods(string.Empty);
        }
        else
        {
            m_BtnEnter.Text = Localization.Get("STR_ACTIVITY_ENTER");
            m_BtnEnter.isEnabled = true;
            // Shows rewards from the row at index CurLevel. If CurLevel is at or past the row
            // count, the grid keeps whatever SetBaseInfo put there.
            for (int j = 0; j < m_VoDatas.Count; j++)
            {
                if (j == YongZheShiLianManager.Inst.CurLevel)
                {
                    SetRewardGoods(m_VoDatas[j].AwardGoods);
                    break;
                }
            }
        }
    }
}
