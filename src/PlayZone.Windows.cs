using System;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Decoration;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;

/// <summary>
/// The skip of a scene animation, the task plots, the second password windows, the mall and the
/// GM test parts the play zone hands on to.
/// </summary>
public partial class PlayZone
{
    /// <summary>
    /// The scene animation the skip is for, and what a skip runs.
    /// </summary>
    private GDecoration m_SkipDecoration;

    private EventHandler m_SkipCallBack;

    /// <summary>
    /// The task plot playing and what runs when it ends.
    /// </summary>
    private int m_TaskPlotID = -1;

    private EventHandler m_TaskPlotCallBack;

    private SelroRel m_SetSecondPasswordWindow;

    private SelroRel m_ChangeSecondPasswordWindow;

    private GameCtrlBar m_GameCtrlBar;

    /// <summary>
    /// The skill bar the GM tools add temporary skills to.
    /// </summary>
    public GameCtrlBar GameCtrlBar
    {
        get
        {
            if (m_GameCtrlBar == null)
            {
                m_GameCtrlBar = new GameCtrlBar();
            }
            return m_GameCtrlBar;
        }
    }

    #region 场景动画

    /// <summary>
    /// While a scene animation plays the main interface is hidden; the animation's end shows it
    /// again and closes the skip.
    /// </summary>
    public void ShowSkipWindow(GDecoration deco, EventHandler skipCallBack)
    {
        m_SkipDecoration = deco;
        m_SkipCallBack = skipCallBack;
        MainUILogic main = GameUIFrameLogic.GetInstance().m_MainUILogic;
        if (main != null)
        {
            main.bSetVisible = false;
        }
    }

    public void ClosSkipWindow()
    {
        m_SkipDecoration = null;
        m_SkipCallBack = null;
    }

    #endregion

    #region 任务剧情

    /// <summary>
    /// A plot of the task plot table: the server runs its start script.
    /// </summary>
    public void TriggerTaskPlot(int plotID, EventHandler callBack)
    {
        if (ConfigVO<TaskPlotVO>.Instance.GetData(plotID) == null)
        {
            return;
        }
        m_TaskPlotID = plotID;
        m_TaskPlotCallBack = callBack;
        GameInstance.Game.SpriteRunTaskPlotLua(plotID, 0);
    }

    public void TriggerTaskPlotByID(int plotID)
    {
        TriggerTaskPlot(plotID, null);
    }

    #endregion

    #region 二级密码

    public void CloseSetSecondPasswordWindow()
    {
        if (m_SetSecondPasswordWindow != null)
        {
            m_SetSecondPasswordWindow.Close();
            m_SetSecondPasswordWindow = null;
        }
    }

    public void CloseChangeSecondPasswordWindow()
    {
        if (m_ChangeSecondPasswordWindow != null)
        {
            m_ChangeSecondPasswordWindow.Close();
            m_ChangeSecondPasswordWindow = null;
        }
    }

    #endregion

    #region 商城

    /// <summary>
    /// The store window on a store of the mall: store ids are the tab times 100, as the potion
    /// store 300; the store opens on its first page.
    /// </summary>
    public void ShowMallWindow(bool isCloseOther, int storeTab, int fenYe)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindow_BaseStore, true, isCloseOther, true);
        GameStoreBaseUILogic uiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_BaseStore) as GameStoreBaseUILogic;
        if (uiLogic != null && uiLogic.isOpen())
        {
            uiLogic.SetStore(storeTab * 100);
        }
    }

    #endregion

    #region GM

    /// <summary>
    /// The copy result window: the three scores add up to the total score, star lights that many
    /// of the three stars, goods are "id,count,binding,forge,append,lucky,excellence|...".
    /// </summary>
    public void ShowBattleEndPart(bool isWin, int usedSecs, int exp, int jinBi, int killScore, int timeScore, int dieScore, int star, string goods)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic, true, false, true, true);
        CopyJieSuanUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic) as CopyJieSuanUILogic;
        if (logic == null || !logic.isOpen())
        {
            return;
        }
        JieSuanData data = new JieSuanData();
        data.IsWin = isWin;
        data.PassTime = usedSecs * 1000;
        data.JingYanRewardNum = exp;
        data.JinBiRewardNum = jinBi;
        data.OverDeFen = killScore + timeScore + dieScore;
        data.PingXing = new int[3];
        for (int i = 0; i < data.PingXing.Length; i++)
        {
            data.PingXing[i] = i < star ? 1 : 0;
        }
        System.Collections.Generic.List<Server.Data.GoodsData> list = GoodsManager.GetDummyGoodsDataList(goods);
        if (list != null)
        {
            data.ItemRewardList = list;
        }
        data.CenterBtnName = Localization.Get("STR_Close");
        logic.ShowJieSuanPanelType6(data);
    }

    /// <summary>
    /// The copy pass window of a copy's pass data; callBack runs on its button.
    /// </summary>
    public void ShowFuBenPassWindow(Server.Data.FuBenTongGuanData fuBenTongGuanData, JieSuanCallBack callBack)
    {
        if (fuBenTongGuanData == null)
        {
            return;
        }
        TMUITool.UI(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic, true, false, true, true);
        CopyJieSuanUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic) as CopyJieSuanUILogic;
        if (logic == null || !logic.isOpen())
        {
            return;
        }
        JieSuanData data = new JieSuanData();
        data.CopyId = fuBenTongGuanData.FuBenID;
        data.IsWin = fuBenTongGuanData.ResultMark == 0;
        data.PassTime = fuBenTongGuanData.UsedSecs * 1000;
        data.JingYanRewardNum = fuBenTongGuanData.AwardExp;
        data.JinBiRewardNum = fuBenTongGuanData.AwardJinBi;
        data.ZhanGongRewardNum = fuBenTongGuanData.AwardZhanGong;
        data.OverDeFen = fuBenTongGuanData.TotalScore;
        if (fuBenTongGuanData.nState != null)
        {
            data.PingXing = fuBenTongGuanData.nState.ToArray();
        }
        if (fuBenTongGuanData.GoodsIDList != null)
        {
            for (int i = 0; i < fuBenTongGuanData.GoodsIDList.Count; i++)
            {
                Server.Data.GoodsData gd = GoodsManager.GetDummyGoodsData(fuBenTongGuanData.GoodsIDList[i]);
                if (gd != null)
                {
                    data.ItemRewardList.Add(gd);
                }
            }
        }
        data.CenterBtnName = Localization.Get("STR_Close");
        data.OneBtnCallBack = callBack;
        logic.ShowJieSuanPanelType6(data);
    }

    /// <summary>
    /// The task window, on the tab of this task class.
    /// </summary>
    public void ShowTaskPart(int taskClass, int npcID, int taskID, int extensionID, bool fromNpc, int param)
    {
        ShowTaskWindow((TaskClasses)taskClass);
    }

    /// <summary>
    /// Asks the server to complete this task at once; nSetToTaskID is where the GM jump ends.
    /// </summary>
    public void SetTaskToComplete(int taskID)
    {
        GameInstance.Game.SpriteQuickCompleteTaskByID(Global.Data.roleData.RoleID, taskID);
    }

    /// <summary>
    /// Completes the whole main task line at once: the GM command puts the main task on the last
    /// one of the task table.
    /// </summary>
    public void ClearDupMainTask()
    {
        nSetToTaskID = 0;
        int lastTaskID = 0;
        foreach (var kvp in ConfigVO<TaskVO>.Instance.GetData())
        {
            if (kvp.Value.TaskClass == (int)TaskClasses.Main && kvp.Value.ID > lastTaskID)
            {
                lastTaskID = kvp.Value.ID;
            }
        }
        string command = string.Format("-setmaintask {0} {1}", Global.FormatZoneRoleName(Global.Data.roleData), lastTaskID);
        GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, command, ChatType.TextOrSymbol);
    }

    #endregion
}
