/*
 * Runs the daily experience copy panel with the same flow as the gold panel. Opening asks the
 * server for copy info, and after the UI loads RefreshStaticInfo picks the first JingYanFuBen row
 * whose level range holds the role. That row in m_CurVO is shared by the sweep and enter handlers
 * and by UpdateFubenTabTimes, which return early while it is null. Entering checks the EFH_EXP
 * forbid flag, cross-server state, a main-task gate under key 100 of FuBenNeed, the level and the
 * daily count plus a VIP-level extra. Accepted enter requests are throttled to one per 2000 ticks.
 */
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using System.Collections.Generic;
using UnityEngine;
//菜单-日常-副本-经验副本
public class JingYanFuBenLogic : ActivityShowUIBaseLogic
{
    private List<Server.Data.FuBenData> datas;
    /// <summary>
    /// Set only by RefreshStaticInfo and never cleared here, so it survives a close and reopen.
    /// </summary>
    private ActivityAllVO m_CurVO = null;
    /// <summary>
    /// Time of the last accepted enter request; its initial 0 lets the first request through.
    /// </summary>
    private long LastEnterCopyMapCmdTicks = 0;

    public JingYanFuBenLogic()
    {
    }

    /// <summary>
    /// 注册网络通信处理函数: the copies' counts (the world keeps them in the role data) redraw the entries line
    /// while the window is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        RegisterObserver((int)TCPGameServerCmds.CMD_GETFUBENTIMES, e => UpdateFubenTabTimes());
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_JingYanFuBen;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        // An already open window is closed, and so Reset, before opening again.
        if (isOpen())
        {
            Close();
        }

        LoadStaticInfo();

        GameInstance.Game.SpriteQueryFubenInfo();

        base.Open();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // The level-matched row and labels are filled only after the prefab has loaded.
        RefreshStaticInfo();
    }

    /// <summary>
    /// A failed load closes the window and skips the base set-up and the sweep button activation.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        base.InitializeComponent(bSuccess);

        GetComponent();
        m_Sweep.gameObject.SetActive(true);
    }

    protected override void OnSweepClick(GameObject go)
    {
        if (Global.IsForbidFun((int)ENUM_FORBIDOPE.EFH_EXP, true))
        {
            return;
        }

        // As on the gold panel, m_CurVO is tested for null before this use.
        if (m_CurVO == null)
        {
            return;
        }
        FuBenVO vo = FuBenVO.GetFuBenVOById(m_CurVO.HuoDongMap);
        // Remaining entries are EnterNumber minus today's EnterNum, ignoring VIP extras; e.g. 3
        // allowed and 1 used leaves 2. A missing FuBenVO gives 0.
        int fubenTimes = vo != null ? vo.EnterNumber - JingYanFuBenLogic.GetEnterTime(vo.ID) : 0;

        // Slot 28 of RoleCommonUseIntPamams above zero permits the direct sweep; otherwise the
        // player is offered the benefits page.
        if (Global.Data.roleData.RoleCommonUseIntPamams[28] > 0 && vo != null)
        {
            if (fubenTimes > 0)
            {
                // Passing fubenTimes as the count sweeps every remaining entry in one request.
                GameInstance.Game.SpriteSaoDangFuBen(vo.MapCode, m_CurVO.HuoDongMap, 0, fubenTimes);
            }
            else
            {
                Super.HintMainText(Localization.Get("STR_JINRICISHUYIYONG5443"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            }
        }
        else
        {
            TMUITool.MessageBoxCanSelect(Localization.Get("STR_SHIYONGZUNGUIFULI315"),
                              (GameObject g) =>
                              {
                                  // The page opens only when the tab row is missing or switched on
                                  // and the new VIP page is not forbidden.
                                  FuLiTabVO vip_vo = ConfigVO<FuLiTabVO>.Instance.GetData((int)ENUM_FUlITAB.ENUM_FUlITAB_DIRECTVIPPAGE);
                                  if (vip_vo != null && vip_vo.Switch <= 0)
                                  {
                                      Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                                      return;
                                  }
                                  if (Global.IsForbidFun((int)ENUM_FORBIDOPE.EFH_New_VipPage, false))
                                  {	// 禁用
                                      Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                                      return;
                                  }
                                  TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiPartYueKa, true, true, true, true);
                              },
                              (GameObject g) =>
                              {

                              }, MsgBoxUILogic.MsgBoxBtnType.All, -1, -1, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Entry count for a copy id, 0 when no FuBenData exists for it.
    /// </summary>
    public static int GetEnterTime(int fubenID)
    {
        FuBenData fubenData = Global.GetFuBenData(fubenID);
        if (fubenData == null)
        {
            return 0;
        }
        return fubenData.EnterNum;
    }
    protected override void OnBtnEnterClick(GameObject go)
    {
        if (Global.IsForbidFun((int)ENUM_FORBIDOPE.EFH_EXP, true))
        {
            return;
        }
        if (Global.isKuaFuMap(-1))
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
            return;
        }

        if (m_CurVO == null)
        {
            return;
        }

        SystemHelpMgr.OnAction(UIObjIDs.RiChangFuBenDetailpartEnter, HelpStateEvents.Clicked, -1);
        ///////////跨服检查/////////////////////////
        if (PlayZone.OnPreChangeMap(-1, 0))
        {
            return;
        }

        // The gate task is the second element under key 100 of FuBenNeed; without that key tastid
        // stays -1 and the gate passes for any CompletedMainTaskID of -1 or more.
        int tastid = -1;
        var tasklist = ConfigSystemParam.GetSystemParamIntDict1ByName("FuBenNeed");
        int[] taskids;
        if (tasklist.TryGetValue(100, out taskids))
        {
            tastid = System.Convert.ToInt32(taskids[1]);
        }
        if (Global.Data.roleData.CompletedMainTaskID < tastid)
        {
            // A missing task row lets entry continue without a hint.
            TaskVO taskdata = ConfigVO<TaskVO>.Instance.GetData(tastid);
            if (taskdata != null)
            {
                Super.HintMainText(string.Format(Localization.Get("STR_GONGNENGSHANGWEIKAIQI2710"), taskdata.Title));
                return;
            }
        }
        int fubenTimes = 0;
        FuBenData fubenData = Global.GetFuBenData(m_CurVO.HuoDongMap);
        if (fubenData != null)
        {
            fubenTimes = fubenData.EnterNum;
        }
        FuBenVO vo = FuBenVO.GetFuBenVOById(m_CurVO.HuoDongMap);
        if (Global.Data.roleData.Level < m_CurVO.MinLevel)
        {
            Super.HintMainText(Localization.Get("STR_WEIDADAOFUBENJIN3240"));
            return;
        }
        // The limit applies only with a FuBenVO and a non-negative EnterNumber. Past it, the
        // VIP-level extra must exceed the overrun: EnterNumber 2, 3 used and extra 2 gives 2 <= 1
        // false and enters; with 4 used, 2 <= 2 blocks.
        if (vo != null && vo.EnterNumber >= 0 && fubenTimes >= vo.EnterNumber)
        {
            int extrnNum = 0;
            //获取该vip等级的额外副本挑战次数
            extrnNum = VipManager.GetJingYanFuBenExternNumByVip(Global.Data.roleData.VIPLevel);

            if (extrnNum <= fubenTimes - vo.EnterNumber)
            {
                Super.HintMainText(Localization.Get("STR_JINRICISHUYIMAN5301"));
                return;
            }
            EnterCopyMapCmd(m_CurVO.HuoDongMap);
        }
        else
        {
            EnterCopyMapCmd(m_CurVO.HuoDongMap);
        }
    }

	public override string GetPrefabPath()
    {
        return UIConst.UI_ACTIVITY_JINGYANINFO_PATH;
    }

    public override void Close()
    {
        Reset();
        base.Close();
    }

    protected override void OnBtnCloseClick(GameObject go)
    {
        base.OnBtnCloseClick(go);
        Close();
    }

    private void EnterCopyMapCmd(int FUBENID)
    {
        // A repeat within 2000 ticks of the last accepted request returns before the wait
        // indicator or any send.
        long CurTicks = Global.GetCorrectLocalTime();
        if (CurTicks - LastEnterCopyMapCmdTicks < 2000)
        {
            return;
        }

        // The stamp is set before sending, so rapid clicks are throttled whether or not a reply
        // arrives.
        LastEnterCopyMapCmdTicks = CurTicks;

        Super.ShowNetWaiting();
        // Only this copy id also reports an event with a localized text before entering.
        if (FUBENID == 5009)
        {
            Global.SendEvent("2800",
                             Localization.Get("STR_JINGYANFUBENTIAOZHAN5310"));
        }
        GameInstance.Game.SpriteEnterFuBen(FUBENID);
    }

    private void LoadStaticInfo()
    {
    }

    private void Reset()
    {
    }

    #region Refresh
    //刷新界面-只和等级相关的数据，服务器不会下发动态数据
    public void RefreshStaticInfo()
    {
        // The first row in list order whose inclusive MinLevel..MaxLevel range holds the role's
        // level wins; e.g. level 30 with rows 1-29 and 30-50 picks the second.
        ListView<ActivityAllVO> voDataList = GetVoData(ActivityTeamType.JingYanFuBen);
        for (int i = 0; i < voDataList.Count; i++)
        {
            if (Global.Data.roleData.Level >= voDataList[i].MinLevel &&
                Global.Data.roleData.Level <= voDataList[i].MaxLevel)
            {
                m_CurVO = voDataList[i];
                break;
            }
        }

        // On a first load with no match m_CurVO is still null; the error is logged and the labels
        // stay as loaded.
        if (m_CurVO == null)
        {
            UnityEngine.Debug.LogError("ActivityAll中没有对应" + Global.Data.roleData.Level + "等级的金币副本");
            return;
        }

        SetRewardGoods(m_CurVO.AwardGoods);
        m_DescLb.text = m_CurVO.HuoDongDes;
        m_TitleLb.text = m_CurVO.ActivityName;
        m_NameLb.text = m_CurVO.HuoDongName;

        SetBaseInfo(m_CurVO);
    }

    //刷新动态数据
    private void RefreshDynamicInfo()
    {
    }

    #endregion
    #region Button
    private void GetComponent()
    {

    }

    #endregion

    /// <summary>
    /// Rebuilds the info lines from m_CurVO and today's counts whenever a counts message arrives or
    /// it is called directly.
    /// </summary>
    public void UpdateFubenTabTimes()
    {
        if (m_CurVO == null)
        {
            return;
        }

        string tasktitle = Localization.Get("STR_KAIQITIAOJIAN5303");
        var tasklist = ConfigSystemParam.GetSystemParamIntDict1ByName("FuBenNeed");
        if(tasklist==null)
        {
            return;
        }
        int[] taskids;
        if (tasklist != null)
        {
            int tastid = -1;
            if (tasklist.TryGetValue(100, out taskids))
            {
                tastid = System.Convert.ToInt32(taskids[1]);
            }
            TaskVO taskdata = ConfigVO<TaskVO>.Instance.GetData(tastid);
            if (taskdata != null)
            {
                tasktitle += Localization.Get("STR_WANCHENGRENWU5304") + taskdata.Title + Localization.Get("STR_HOUKAIQI5305");
            }
        }

        List<string> dataList = new List<string>();
        dataList.Add(string.Format(Localization.Get("STR_JINRUDENGJI292"), Global.SetLevel(m_CurVO.MinLevel), Global.SetLevel(m_CurVO.MaxLevel)));
        dataList.Add(string.Format(Localization.Get("STR_HUODONGSHIJIAN5307"), m_CurVO.HuoDongTime));
        dataList.Add(string.Format(Localization.Get("STR_HUODONGRENSHU5308"), m_CurVO.HuoDongNum));

        int fubenTimes = 0;
        FuBenData fubenData = Global.GetFuBenData(m_CurVO.HuoDongMap);
        if (fubenData != null)
        {
            fubenTimes = fubenData.EnterNum;
        }
        FuBenVO vo = FuBenVO.GetFuBenVOById(m_CurVO.HuoDongMap);

        int addTimes = 0;
        // Both the limit shown here and the enter check use this same VIP-level extra; e.g.
        // EnterNumber 2 and extra 1 show the used count against 3.
        addTimes = VipManager.GetJingYanFuBenExternNumByVip(Global.Data.roleData.VIPLevel);

        if (vo != null)
        {
            // Mathf.Max keeps the used count shown at 0 or more.
            dataList.Add(string.Format(Localization.Get("STR_JINRUCISHU5309"), Mathf.Max(0, fubenTimes), vo.EnterNumber + addTimes));
        }

        SetInfoData(dataList);
    }
}
