/*
 * Drives the window for the collection task and the static routine that sends the player toward
 * it. Open loads the window's UI. InitializeComponent runs with the load result: on success it
 * binds widgets, wires click handlers, borrows a blurred background texture and fills the panel
 * through ShowWuZiCaiJiUI. OnUILoadFinish then sets the match and single-entry button texts. The
 * single-entry button and other callers use EnterWZCJHandler, which checks the player's state,
 * closes competing panels and starts pathing toward the task target or NPC 33. Close hands the
 * borrowed background texture back before the base close.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameFramework;
using Server.Data;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.Common;
using AldaRix.Drawing;

namespace AldaRix.GameEngine
{
    /// <summary>
    /// Window logic for the collection task, built on the shared window base; UIWinowsType,
    /// UIWindowLevel, Open, Close, InitializeComponent and OnUILoadFinish override its hooks.
    /// </summary>
    public class WuZiCaiJiTaskUILogic : SelroRel
    {
        /// <summary>
        /// Child object names passed to the Get* lookups in InitializeComponent.
        /// </summary>
        protected const string n_BtnClose = "BtnClose";
        protected const string n_BtnHint = "BtnHint";
        protected const string n_DanRenBtnEnter = "DanRenBtnEnter";
        protected const string n_Collider = "Collider";
        protected const string n_PiPeiBtnEnter = "PiPeiBtnEnter";
        protected const string n_ZuDuiBtnEnter = "ZuDuiBtnEnter";

        protected const string n_TitleLb = "TitleLb";
        protected const string n_NameLb = "NameLb";
        protected const string n_NameSubLb = "NameSubLb";
        protected const string n_DescLb = "DescLb";
        protected const string n_HelpLb = "HelpLb";
        protected const string n_ActivityLeftTimeLbValue = "ActivityLeftTimeLbValue";
        protected const string n_LuckLabelValue = "LuckLabelValue";
        protected const string n_LastNumValue = "LastNumValue";
        protected const string n_InfoGrid = "InfoGrid";
        protected const string n_HelpPanel = "HelpPanel";
        protected const string n_ActivityPanel = "ActivityPanel";
        protected const string n_RewardGrid = "RewardGrid";
        protected const string n_ActivityBgSpr = "ActivityBgSpr";//活动背景

        /// <summary>
        /// Widget references that InitializeComponent fills on a successful load; the click
        /// handlers and refresh methods use them without null checks, so they must not run before
        /// that.
        /// </summary>
        protected TMButton m_BtnClose;
        protected TMButton m_BtnHint;
        protected TMButton m_DanRenBtnEnter;
        protected TMButton m_Collider;
        protected TMButton m_PiPeiBtnEnter;
        protected TMButton m_ZuDuiBtnEnter;

        protected UILabel m_TitleLb;
        protected UILabel m_NameLb;
        protected UILabel m_NameSubLb;
        protected UILabel m_DescLb;
        protected UILabel m_HelpLb;
        protected UILabel m_ActivityLeftTimeLbValue;
        protected UILabel m_LuckLabelValue;
        protected UILabel m_LastNumValue;
        protected GameObject m_InfoGrid;
        protected GameObject m_HelpPanel;
        protected GameObject m_ActivityPanel;
        protected UIGrid m_RewardGrid;
        protected ShowNetImage m_ActivityBgSpr;

        private const string Background = "Background";

        /// <summary>
        /// Holds a render texture borrowed from UIManage for the blurred backdrop; Close releases
        /// it and clears the slot.
        /// </summary>
        private UITexture m_Background;

        private const string JiHuoBtn = "JiHuoBtn";
        private const string JHLab = "JHLabel";

        /// <summary>
        /// RefreshBtnState and OnDanRenBtnEnterClick always show or hide this button and m_JHLab
        /// together.
        /// </summary>
        private TMButton m_JiHuoBtn;
        private GameObject m_JHLab;

        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_WuZiCaiJi;
        }
        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
        }

        public override void Open()
        {
            // Reopening an open window first runs Close, which releases the borrowed background,
            // so the new load starts from a clean state.
            if (isOpen())
                Close();
            base.Open();
            m_nWindowAllColse = true;

            LoadUIByPath(UIConst.UI_WuZiCaiJi_Path);
            //初始化逻辑
            OpenForm();
        }
        public override void Close()
        {
            // The texture is released first and mainTexture is then nulled, so that
            // InitializeComponent's "mainTexture == null" check fetches a new blurred texture on
            // the next open instead of keeping a released one.
            if (m_Background)
            {
                UIManage.GetInstance().ReleaseBlurSceneBackground(m_Background.mainTexture as RenderTexture);
                m_Background.mainTexture = null;
            }
            base.Close();
        }

        /// <summary>
        /// On a failed load it closes and returns before any lookup. On success every widget is
        /// looked up before the handlers are assigned, because the assignments dereference them.
        /// ShowWuZiCaiJiUI runs last because it writes to the labels and grid.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }
            m_BtnClose = GetTMButton(n_BtnClose);
            m_BtnHint = GetTMButton(n_BtnHint);
            m_DanRenBtnEnter = GetTMButton(n_DanRenBtnEnter);
            m_Collider = GetTMButton(n_Collider);
            m_PiPeiBtnEnter = GetTMButton(n_PiPeiBtnEnter);

            m_TitleLb = GetLabel(n_TitleLb);
            m_NameLb = GetLabel(n_NameLb);
            m_NameSubLb = GetLabel(n_NameSubLb);
            m_DescLb = GetLabel(n_DescLb);
            m_HelpLb = GetLabel(n_HelpLb);
            m_ActivityLeftTimeLbValue = GetLabel(n_ActivityLeftTimeLbValue);
            m_LuckLabelValue = GetLabel(n_LuckLabelValue);
            m_LastNumValue = GetLabel(n_LastNumValue);
            m_InfoGrid = GetGameObject(n_InfoGrid);
            m_HelpPanel = GetGameObject(n_HelpPanel);
            m_ActivityPanel = GetGameObject(n_ActivityPanel);
            m_RewardGrid = GetGrid(n_RewardGrid);
            m_Background = GetUITexture(WuZiCaiJiTaskUILogic.Background);
            m_JiHuoBtn = GetTMButton(JiHuoBtn);
            m_ActivityBgSpr = GetNetImage(WuZiCaiJiTaskUILogic.n_ActivityBgSpr);
            m_JHLab = GetGameObject(WuZiCaiJiTaskUILogic.JHLab);

            m_BtnClose.MouseLeftButtonUp = OnBtnCloseClick;
            m_BtnHint.MouseLeftButtonUp = OnBtnHintClick;
            m_DanRenBtnEnter.MouseLeftButtonUp = OnDanRenBtnEnterClick;
            m_Collider.MouseLeftButtonUp = OnColliderClick;
            m_PiPeiBtnEnter.MouseLeftButtonUp = OnPiPeiBtnEnterClick;
            m_JiHuoBtn.MouseLeftButtonUp = JiHuoOnClick;
            if (m_Background != null && m_Background.mainTexture == null)
            {
                m_Background.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
            }
            ShowWuZiCaiJiUI();
        }

        /// <summary>
        /// Config row 415 blocks the click only when it exists and its Switch is 0 or less, so a
        /// missing row lets the click through. A forbidden YueKaTiYan function shows the same hint.
        /// Otherwise the month-card window opens.
        /// </summary>
        private void JiHuoOnClick(GameObject go)
        {
            FuLiTabVO data = ConfigVO<FuLiTabVO>.Instance.GetData(415);
            if (data != null && data.Switch <= 0)
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return;
            }
            if (Global.IsForbidFun((int)GameFunctions.YueKaTiYan, false))
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return;
            }
            TMUITool.UI(global::AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_FuLiPartYueKa, true, true, true, true, null);
        }

        /// <summary>
        /// Sets the match button and single-entry button texts after the UI has loaded; it does not
        /// look at bSuccess.
        /// </summary>
        protected override void OnUILoadFinish(bool bSuccess)
        {
            RefreshMatchState();
            RefreshBtnState();
        }
        private void OnBtnCloseClick(GameObject go)
        {
            IsOnClose = true;
            Close();
        }
        /// <summary>
        /// OnColliderClick hides this panel again.
        /// </summary>
        private void OnBtnHintClick(GameObject go)
        {
            m_HelpPanel.SetActive(true);
        }

        /// <summary>
        /// Returns false only when one of its three gates shows a hint. Otherwise it returns true
        /// even if no pathing started, for example when the task config or NPC row is missing.
        /// Callers such as OnDanRenBtnEnterClick close the window on true.
        /// </summary>
        public static bool EnterWZCJHandler()
        {
            // If the scene, leader or action is missing, the state check is skipped rather than
            // blocking entry.
            if (global::PlayZone.GetInstance().scene != null && global::PlayZone.GetInstance().scene.Leader != null && global::PlayZone.GetInstance().scene.Leader.RoleAction != null)
            {
                if (global::PlayZone.GetInstance().scene.Leader.RoleAction.GetCurrentState() == ActionState.ChuanGong)
                {
                    Super.HintMainText(Localization.Get("STR_DANGQIANZHENGZAICHUANDAO2254"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return false;
                }
            }
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.WuZiCaiJi, false, false))
            {
                Super.HintMainText(Localization.Get("STR_HUODONGWEIKAIQI6786"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return false;
            }
            // This gate means that every later branch runs only while the task can still be
            // obtained today.
            if (!Global.CanGetWuZiCaiJiTask)
            {
                Super.HintMainText(Localization.Get("STR_JINRICISHUYIYONG6787"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return false;
            }

            // The current task is set before other panels close and pathing starts.
            TaskManager.CurrDoTask = TaskClasses.WuZiCaiJi;

            //关闭其他UI    
            SelroRel uiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic);
            // Closes the activity window and both public panels only if they are open, so none of
            // them stays open over the pathing.
            ActityBaseUILogic uiActity = uiLogic as ActityBaseUILogic;
            if (uiActity != null && uiActity.isOpen())
            {
                uiActity.Close();
            }
            if (GameUIFrameLogic.GetInstance().m_iPublicTopUILogic != null)
            {
                if (GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.isOpen())
                    GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.ClosePublic();
            }
            if (GameUIFrameLogic.GetInstance().m_iPublicUILogic != null)
            {
                if (GameUIFrameLogic.GetInstance().m_iPublicUILogic.isOpen())
                    GameUIFrameLogic.GetInstance().m_iPublicUILogic.ClosePublic();
            }

            // 后续逻辑
            global::AldaRix.GameFramework.Logic.SceneUIClasses classID = Global.GetMapSceneUIClass(-1);

            // In the ZhanMengLingDi scene the player leaves the map first, and the pathing is
            // deferred to the loading window's finish callback. If no loading window instance is
            // found, no pathing is scheduled, but it still returns true.
            if (classID == global::AldaRix.GameFramework.Logic.SceneUIClasses.ZhanMengLingDi)
            {
                GameInstance.Game.OutZhanMengLingDi();
                SelroRel ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoadingMapUI);
                LoadingMapUILogic loadingMapUI = ui as LoadingMapUILogic;
                if (loadingMapUI != null)
                {
                    loadingMapUI.SetFinishCallBack(() =>
                    {
                        // The task is looked up again when the callback runs, not when it is
                        // registered. With no task it walks to NPC 33's point; otherwise it
                        // auto-paths to the current task.
                        TaskData taskData = TaskManager.GetTaskDataByTaskType((int)TaskClasses.WuZiCaiJi);
                        if (taskData == null)
                        {
                            int findNpcMapID = -1;
                            NPCInfoVO npcInfo = ConfigVO<NPCInfoVO>.Instance.GetData(33);
                            if (npcInfo != null)
                            {
                                Point point = ConfigMap.GetNPCPointByID(npcInfo.MapCode, 33);
                                Global.Data.TargetNpcID = 33;
                                int endPoint = (findNpcMapID == (int)global::AldaRix.GameEngine.Logic.MapID.WuMeng) ? 30 : 0; // 武盟特殊处理
                                Global.Data.GameScene.AutoFindRoad(npcInfo.MapCode, point, 2 + endPoint, ExtActionTypes.EXTACTION_NPCDLG, -1, true);
                            }
                        }
                        else
                        {
                            global::AldaRix.GameFramework.Logic.Super.ProccessAutoTaskFindRoad(taskData.DoingTaskID);
                        }
                    });
                }
                return true;
            }

            // Outside that scene it acts at once. If the task exists but its config row is
            // missing, it returns true without pathing.
            TaskData entrust = TaskManager.GetTaskDataByTaskType((int)TaskClasses.WuZiCaiJi);
            if (entrust != null)
            {
                TaskVO task = ConfigVO<TaskVO>.Instance.GetData(entrust.DoingTaskID);
                if (task == null)
                {
                    return true;
                }
                // Checks the first target of the current task against its DoingTaskVal1 progress.
                // A complete target sends the player to NPC 33; an unfinished one auto-paths to
                // the task's own target.
                bool complete = Super.JugeTaskTargetComplete(task, 1, entrust.DoingTaskVal1);
                if (complete)
                {
                    int findNpcMapID = -1;
                    NPCInfoVO npcInfo = ConfigVO<NPCInfoVO>.Instance.GetData(33);
                    if (npcInfo != null)
                    {
                        Point point = ConfigMap.GetNPCPointByID(npcInfo.MapCode, 33);
                        Global.Data.TargetNpcID = 33;
                        int endPoint = (findNpcMapID == (int)global::AldaRix.GameEngine.Logic.MapID.WuMeng) ? 30 : 0; // 武盟特殊处理
                        Global.Data.GameScene.AutoFindRoad(npcInfo.MapCode, point, 2 + endPoint, ExtActionTypes.EXTACTION_NPCDLG, -1, true);
                    }
                }
                else
                {
                    global::AldaRix.GameFramework.Logic.Super.ProccessAutoTaskFindRoad(entrust.DoingTaskID);
                }
            }
            else
            {
                // With no task held, it also walks to NPC 33.
                if (Global.CanGetWuZiCaiJiTask)
                {
                    int findNpcMapID = -1;
                    NPCInfoVO npcInfo = ConfigVO<NPCInfoVO>.Instance.GetData(33);
                    if (npcInfo != null)
                    {
                        Point point = ConfigMap.GetNPCPointByID(npcInfo.MapCode, 33);
                        Global.Data.TargetNpcID = 33;
                        int endPoint = (findNpcMapID == (int)global::AldaRix.GameEngine.Logic.MapID.WuMeng) ? 30 : 0; // 武盟特殊处理
                        Global.Data.GameScene.AutoFindRoad(npcInfo.MapCode, point, 2 + endPoint, ExtActionTypes.EXTACTION_NPCDLG, -1, true);
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// Branches on the counter at XuanShangOneBtnCompleteTimesToday. In the branch for values
        /// of 0 or less, the button and label are hidden, and the single-entry text set, only when
        /// VIPSweep is not opened and HouTaiQuanBuRenWuKeYong is forbidden. Otherwise both are
        /// shown and the text is left alone. For a positive counter both are hidden, and the text
        /// depends on whether task 30001 is held. Example: counter 3 with task 30001 held gives
        /// STR_YIJIANWANCHENG1599.
        /// </summary>
        private void RefreshBtnState()
        {
            if (Global.Data.roleData.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamIndex.XuanShangOneBtnCompleteTimesToday] <= 0)
            {///免费关
                if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.VIPSweep, false, false))
                {
                    if (Global.IsForbidFun((int)GameFunctions.HouTaiQuanBuRenWuKeYong, false))
                    {
                        m_JiHuoBtn.gameObject.SetActive(false);
                        m_JHLab.gameObject.SetActive(false);
                        m_DanRenBtnEnter.Text = Localization.Get("STR_QIANWANGZHIXING1614");
                        return;
                    }
                }
                m_JiHuoBtn.gameObject.SetActive(true);
                m_JHLab.gameObject.SetActive(true);
            }
            else
            {//收费关
                m_JiHuoBtn.gameObject.SetActive(false);
                m_JHLab.gameObject.SetActive(false);
                TaskData data = TaskManager.GetTaskDataByID(30001);
                if (data != null)
                {
                    m_DanRenBtnEnter.Text = Localization.Get("STR_YIJIANWANCHENG1599");//一键完成
                }
                else
                {
                    m_DanRenBtnEnter.Text = Localization.Get("STR_TASK_MAINTASK_GOTASK");
                }
            }
        }
        /// <summary>
        /// Uses the same counter split as RefreshBtnState. When the counter is 0 or less, the
        /// button and label are hidden only if VIPSweep is opened and the function is not
        /// forbidden, and the window closes only if EnterWZCJHandler returns true. For a positive
        /// counter, holding task 30001 sends the one-key complete command and leaves the window
        /// open; otherwise it paths through EnterWZCJHandler.
        /// </summary>
        private void OnDanRenBtnEnterClick(GameObject go)
        {
            if (Global.Data.roleData.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamIndex.XuanShangOneBtnCompleteTimesToday] <= 0)
            {///免费关
                if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.VIPSweep, false, false) && !Global.IsForbidFun((int)GameFunctions.HouTaiQuanBuRenWuKeYong, false))
                {
                    m_JiHuoBtn.gameObject.SetActive(false);
                    m_JHLab.gameObject.SetActive(false);
                }
                if (EnterWZCJHandler())
                {
                    Close();
                }
            }
            else
            {///收费关 
                m_JiHuoBtn.gameObject.SetActive(false);
                m_JHLab.gameObject.SetActive(false);
                TaskData data = TaskManager.GetTaskDataByID(30001);
                if (data != null)
                {//有任务可以直接完成
                    GameInstance.Game.CaiJiOneKeyCompleateCmd();
                }
                else
                {//没有任务直接逻辑到达npc
                    if (EnterWZCJHandler())
                    {
                        Close();
                    }
                }
            }
        }
        private void OnColliderClick(GameObject go)
        {
            m_HelpPanel.SetActive(false);
        }
        private void OnPiPeiBtnEnterClick(GameObject go)
        {
            // Repeats EnterWZCJHandler's three gates, but uses STR_HUODONGKAIQI6788 as the hint
            // for an unopened feature. It then starts or toggles auto-matching for the XiaoTeam
            // target and does not close the window.
            if (global::PlayZone.GetInstance().scene != null && global::PlayZone.GetInstance().scene.Leader != null && global::PlayZone.GetInstance().scene.Leader.RoleAction != null)
            {
                if (global::PlayZone.GetInstance().scene.Leader.RoleAction.GetCurrentState() == ActionState.ChuanGong)
                {
                    Super.HintMainText(Localization.Get("STR_DANGQIANZHENGZAICHUANDAO2254"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return;
                }
            }

            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.WuZiCaiJi, false, false))
            {
                Super.HintMainText(Localization.Get("STR_HUODONGKAIQI6788"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return;
            }
            if (!Global.CanGetWuZiCaiJiTask)
            {
                Super.HintMainText(Localization.Get("STR_JINRICISHUYIYONG6787"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return;
            }
            TeamUIManager.AutoMatchHandler((int)GameFunctions.XiaoTeam);
        }
        /// <summary>
        /// Shows the cancel text only while the team target is XiaoTeam and the state is Matching.
        /// Any other target shows the auto-match text. Under XiaoTeam, a state other than the two
        /// listed leaves the text unchanged.
        /// </summary>
        public void RefreshMatchState()
        {
            switch (TeamUIManager.CurTeamTarget)
            {
                case (int)GameFunctions.XiaoTeam:
                    {
                        switch (TeamUIManager.MatchState)
                        {
                            case TeamUIManager.NewTeamAutoMatchState.NotMatch:
                                m_PiPeiBtnEnter.Text = Localization.Get("STR_ZIDONGPIPEI34");
                                break;
                            case TeamUIManager.NewTeamAutoMatchState.Matching:
                                m_PiPeiBtnEnter.Text = Localization.Get("STR_QUXIAOPIPEI1006");
                                break;
                        }
                    }
                    break;
                default:
                    {
                        m_PiPeiBtnEnter.Text = Localization.Get("STR_ZIDONGPIPEI34");
                    }
                    break;
            }
        }
        public void ShowWuZiCaiJiUI()
        {
            ActivityAllVO data = null;
            // Takes the first non-null activity of the WuZiCaiJi team in enumerator order. If none
            // matches, the background image is not set.
            var enumor = ActivityAllVO.GetEnumrator();
            while (enumor.MoveNext())
            {
                var temp = enumor.Current.Value;
                if (temp == null)
                    continue;
                if (temp.ActivityTeam == (int)ActivityTeamType.WuZiCaiJi)
                {
                    data = temp;
                    break;
                }
            }
            if (data != null)
            {
                m_ActivityBgSpr.ShowImage("NetImages/GameRes/MU2ImagesNew/activity/" + data.PicId); ;
                ((ShowNetImage)m_ActivityBgSpr).GetComponent<UITexture>().MakePixelPerfect();
                m_ActivityBgSpr.MakePixelPerfect = true;
            }



            TaskVO conData = null;
            ListView<TaskVO> arrData = ConfigVO<TaskVO>.Instance.GetDataList();
            if (null != arrData)
            {
                // conData is the first task config of class WuZiCaiJi in list order; both award
                // lookups below use its ID.
                for (int i = 0; i < arrData.Count; ++i)
                {
                    if (arrData[i].TaskClass == (int)TaskClasses.WuZiCaiJi)
                    {
                        conData = arrData[i];
                        break;
                    }
                }
            }

            // The description and help always come from the level 1 row, so they do not change
            // with the role's level. The reward row below uses the role's current level.
            TeShuTaskAwardVO tsData = TeShuTaskAwardVO.GetDataByLv(1, conData.ID);
            if (tsData != null)
            {
                // Turns the literal backslash-n pairs in the config text into real line breaks for
                // the help label.
                string taskrule = tsData.TaskRule.Replace("\\n", "\n");
                m_DescLb.text = tsData.Des;
                m_HelpLb.text = taskrule;
            }

            TeShuTaskAwardVO awardItem = TeShuTaskAwardVO.GetDataByLv(global::AldaRix.GameEngine.Logic.Global.Data.roleData.Level, conData.ID);

            TaskData taskData = TaskManager.GetTaskDataByTaskType((int)TaskClasses.WuZiCaiJi);
            if (taskData != null)
            {
                string qualityTitle = string.Empty;
                // Quality 0 to 4 each wrap the title in an NGUI colour tag; any other quality
                // leaves the title empty.
                switch (taskData.Quality)
                {
                    case 0:
                        qualityTitle = "[ffffff]" + qualityTitle + "[-]";
                        break;
                    case 1:
                        qualityTitle = "[7bf883]" + qualityTitle + "[-]";
                        break;
                    case 2:
                        qualityTitle = "[40c7ff]" + qualityTitle + "[-]";
                        break;
                    case 3:
                        qualityTitle = "[d479ff]" + qualityTitle + "[-]";
                        break;
                    case 4:
                        qualityTitle = "[ffa04c]" + qualityTitle + "[-]";
                        break;
                };
                m_TitleLb.text = qualityTitle;

                int addExp = 0;
                int addZmGold = 0;
                if (awardItem != null)
                {
                    // Quality n reads tier n+1. For example, quality 2 takes ExpRank3 and ZMGold3.
                    // A missing award row or an out-of-range quality leaves both at 0.
                    switch (taskData.Quality)
                    {
                        case 0:
                            addExp = awardItem.ExpRank1;
                            addZmGold = awardItem.ZMGold1;
                            break;
                        case 1:
                            addExp = awardItem.ExpRank2;
                            addZmGold = awardItem.ZMGold2;
                            break;
                        case 2:
                            addExp = awardItem.ExpRank3;
                            addZmGold = awardItem.ZMGold3;
                            break;
                        case 3:
                            addExp = awardItem.ExpRank4;
                            addZmGold = awardItem.ZMGold4;
                            break;
                        case 4:
                            addExp = awardItem.ExpRank5;
                            addZmGold = awardItem.ZMGold5;
                            break;
                    }
                }
                // The reward is parsed from an "id,amount" string, and only the first parsed entry
                // becomes an icon. An amount of 0 falls back to 1, so the icon still shows. For
                // example, addZmGold 500 gives "7002,500".
                if (addZmGold != 0)
                {
                    List<GoodsData> list = UIHelper.ParseRewardGoodsList("7002," + addZmGold.ToString(), 0, 0x7fffffff);
                    if (list.Count > 0)
                        AddAwardGoods(m_RewardGrid, list[0]);
                }
                else
                {

                    List<GoodsData> list = UIHelper.ParseRewardGoodsList("7002,1", 0, 0x7fffffff);
                    if (list.Count > 0)
                        AddAwardGoods(m_RewardGrid, list[0]);
                }
                if (addExp != 0)
                {
                    List<GoodsData> list = UIHelper.ParseRewardGoodsList("7003," + addExp.ToString(), 0, 0x7fffffff);
                    if (list.Count > 0)
                        AddAwardGoods(m_RewardGrid, list[0]);
                }
                else
                {
                    List<GoodsData> list = UIHelper.ParseRewardGoodsList("7003,1", 0, 0x7fffffff);
                    if (list.Count > 0)
                        AddAwardGoods(m_RewardGrid, list[0]);
                }
            }
            else
            {
                // With no task held, both reward icons show with an amount of 1.
                List<GoodsData> list = UIHelper.ParseRewardGoodsList("7002,1", 0, 0x7fffffff);
                if (list.Count > 0)
                    AddAwardGoods(m_RewardGrid, list[0]);

                list = UIHelper.ParseRewardGoodsList("7003,1", 0, 0x7fffffff);
                if (list.Count > 0)
                    AddAwardGoods(m_RewardGrid, list[0]);
            }

            if (awardItem != null)
            {
                // Luck values 0 to 4 take the GeRenYunShiVO row with the same id and the same
                // colour set as quality. Any other value, or a missing award row, leaves the label
                // unchanged.
                switch (Global.GetRoleCommonUseParamsValue((int)RoleCommonUseIntParamIndex.WuZiCaiJiLuck))
                {
                    case 0:
                        m_LuckLabelValue.text = ConfigVO<GeRenYunShiVO>.Instance.GetData(0).Name;
                        m_LuckLabelValue.color = TMUITool.HexToColorEx(0xffffff);
                        break;
                    case 1:
                        m_LuckLabelValue.text = ConfigVO<GeRenYunShiVO>.Instance.GetData(1).Name;
                        m_LuckLabelValue.color = TMUITool.HexToColorEx(0x7bf883);
                        break;
                    case 2:
                        m_LuckLabelValue.text = ConfigVO<GeRenYunShiVO>.Instance.GetData(2).Name;
                        m_LuckLabelValue.color = TMUITool.HexToColorEx(0x40c7ff);
                        break;
                    case 3:
                        m_LuckLabelValue.text = ConfigVO<GeRenYunShiVO>.Instance.GetData(3).Name;
                        m_LuckLabelValue.color = TMUITool.HexToColorEx(0xd479ff);
                        break;
                    case 4:
                        m_LuckLabelValue.text = ConfigVO<GeRenYunShiVO>.Instance.GetData(4).Name;
                        m_LuckLabelValue.color = TMUITool.HexToColorEx(0xffa04c);
                        break;
                }
            }
            // An unopened feature always shows 0/1. Otherwise 0/1 means the task can still be
            // taken today and 1/1 means it cannot.
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.WuZiCaiJi, false, false))
            {
                m_LastNumValue.text = "0/1";
                return;
            }

            if (Global.CanGetWuZiCaiJiTask)
            {
                m_LastNumValue.text = "0/1";
            }
            else
            {
                m_LastNumValue.text = "1/1";
            }
        }

        /// <summary>
        /// Public hook that marks the daily entry as used and disables the single-entry button.
        /// </summary>
        public void RefreshNum()
        {
            m_LastNumValue.text = "1/1";
            m_DanRenBtnEnter.isEnabled = false;
        }

        private void AddAwardGoods(UIGrid grid, GoodsData gd = null)
        {
            // Each call takes an icon from GoodIconManager, parents it under m_RewardGrid and
            // calls Reposition, so the grid lays out again after every added icon.
            GoodsIcon icon = GoodIconManager.GetGoodsIcon();
            icon.goodsData = gd;
            icon.SetPartent(m_RewardGrid.transform);
            icon.TipType = 1;

            // The handler reads icon.goodsData when clicked, so the tip shows whatever goods the
            // icon holds at that moment.
            icon.OnMouseButtonUp = (s) =>
            {
                TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true, null);
            };
            m_RewardGrid.Reposition();
        }
    }
}
