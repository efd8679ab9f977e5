/*
 * Runs the bounty-task window. Server replies registered in RegisterSocketEvent go to InitData,
 * RefreshTaskBack, RefreshTaskJieQuState and SetZhuZhanInfo, which update the cached
 * RewardTaskMainData and then rebuild the task cards through InitUI. Cards and invite-list entries
 * come from two pools of child objects that are hidden rather than destroyed. Each card's name
 * holds a letter and the task id, such as "B|30", and the click handlers parse that id back to
 * find their task. Update counts down to the next take from lastTime and ticks every card's item
 * script. The invite panel keeps the chosen card in CurrTaskItem so the list replies and invite
 * buttons know which task they serve.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.Drawing;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using Server.Data;
using Server.Tools;

namespace AldaRix.GameEngine
{
    /// <summary>
    /// The network handlers write into widget fields that InitializeComponent binds, and read
    /// taskData, which stays null until the first reply arrives.
    /// </summary>
    public class XuanShangTaskUILogic : SelroRel
    {
        /// <summary>
        /// 注册网络通信处理函数: the role's bounty tasks (and again after an award), a take (the task's id), a refresh (the
        /// new tasks), a helper come (1:buddyID:taskID:buddyName, an invitation accepted), the helpers to invite and the
        /// guild's members reach the window while it is open.
        /// </summary>
        protected override void RegisterSocketEvent()
        {
            base.RegisterSocketEvent();
            // The info reply and the award reply both carry a full RewardTaskMainData, so both go
            // through InitData and replace every local change made since the last snapshot.
            RegisterObserver((int)TCPGameServerCmd.CMD_XUANSHANG_INFO_REQUEST, e => InitData(DataHelperEx.BytesToObject<RewardTaskMainData>(e.bytesData, 0, e.bytesData.Length)));
            RegisterObserver((int)TCPGameServerCmd.CMD_XUANSHANG_REWARD_REQUEST, e => InitData(DataHelperEx.BytesToObject<RewardTaskMainData>(e.bytesData, 0, e.bytesData.Length)));
            RegisterObserver((int)TCPGameServerCmd.CMD_XUANSHANG_JIEQU_REQUEST, e =>
            {
                // Order matters: RefreshTaskJieQuState marks the task accepted, spends a take and
                // rebuilds the cards, so the card carrying this id exists when GetNewTaskItem
                // looks for it. If no card exists yet, GetNewTaskItem stores the id and the end of
                // InitUI replays it.
                RefreshTaskJieQuState(Global.SafeConvertToInt32(e.fields[0]));
                GetNewTaskItem(Global.SafeConvertToInt32(e.fields[0]));
            });
            RegisterObserver((int)TCPGameServerCmd.CMD_XUANSHANG_REFRESH_REQUEST, e => RefreshTaskBack(DataHelperEx.BytesToObject<List<RewardTaskData>>(e.bytesData, 0, e.bytesData.Length)));
            RegisterObserver((int)TCPGameServerCmd.CMD_XUANSHANG_INVITATION, e =>
            {
                if (e.fields[0] == "1")
                {
                    SetZhuZhanInfo(Global.SafeConvertToInt32(e.fields[1]), Global.SafeConvertToInt32(e.fields[2]), e.fields[3]);
                }
            });
            // Both list replies draw into the same invite grid and read CurrTaskItem's name for
            // the task id, so they depend on YaoQingZhuZhan having set it.
            RegisterObserver((int)TCPGameServerCmd.CMD_XUANSHANG_YAOQINGLIST_REQUEST, e => ShowTuiJianList(DataHelperEx.BytesToObject<List<HuZhuPlayerInfo>>(e.bytesData, 0, e.bytesData.Length)));
            RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GETBHMEMBERDATALIST, e => ShowMengYouList(DataHelperEx.BytesToObject<List<BangHuiMemberData>>(e.bytesData, 0, e.bytesData.Length)));
        }

        //控件
        private const String RefreshBtn = "RefreshBtn";//刷新任务按钮
        private const String XSTimeLabel = "XSTimeLabel";//刷新时间倒计时
        private const String XSNumLabel = "XSNumLabel";//免费刷新次数文本
        private const String XSCountLabel = "XSCountLabel";//免费次数
        private const String XSTaskItem = "XSTaskItem";//任务item
        private const String XuanShangTask = "XuanShangTask";//悬赏任务
        private const String XSTaskGrid = "XSTaskGrid";//任务Grid
        private const String CostSpr = "CostSpr"; //消耗物品图标
        private const String XSCostCountLabel = "XSCostCountLabel";//消耗物品数量
        private const String XSCostNumLabel = "XSCostNumLabel";//消耗物品文字
        private const String XSChallengeNumLabel = "XSChallengeNumLabel";//挑战次数
        private const String YaoQingPanel = "YaoQingPanel";//邀请主战界面
        private const String MengYouBtn = "MengYouBtn";//盟友按钮
        private const String HaoYouItem = "HaoYouItem";//盟友item
        private const String HaoYouListPanel = "HaoYouListPanel";//盟友scrollview
        private const String HaoYouGrid = "HaoYouGrid";//盟友Grid
        private const String HaoYouBtn = "HaoYouBtn";//好友按钮
        private const String TuiJianBtn = "TuiJianBtn";//推荐按钮
        private const String CloseBtn = "CloseBtn";//关闭邀请主战界面按钮
        private const String NoHaoYouLabel = "NoHaoYouLabel";//没有盟友文字
        private const String XSTaskZZSpr = "XSTaskZZSpr";//悬赏主战头像按钮
        private const String XSTaskTarget = "XSTaskTarget";//悬赏任务目标
        private const String XSMySelf = "XSMySelf";//自身主战头像背景
        private const String XSItemBtn = "XSItemBtn";//悬赏任务前往按钮
        private const String TypeSpr = "TypeSpr";//任务item质量颜色
        private const String XSTaskZZLabel = "XSTaskZZLabel";//有主战按钮
        private const String ZhuZhanLabel = "ZhuZhanLabel";//主站文字
        private const String XSTaskYaoQing = "XSTaskYaoQing";//悬赏邀请盟友主战按钮
        private const String XSTaskYaoQingZhong = "XSTaskYaoQingZhong";//悬赏邀请中按钮
        private const String XSType = "XSType";//悬赏标志颜色
        private const String XSOverSpr = "XSOverSpr";//悬赏任务完成标志
        private const String XSOverSpr1 = "XSOverSpr1";//悬赏任务失败标志
        private const String ZhuTargetLabel = "ZhuTargetLabel";//主战目标
        private const String MyTargetLabel = "MyTargetLabel";//自身目标
        private const String OnlyMeTargetLabel = "OnlyMeTargetLabel";//自身目标
        private const String XSTypeLabel = "XSTypeLabel";//悬赏任务类型文字
        private const String XSAwardGrid = "XSAwardGrid";//悬赏奖励Grid
        private const String XSLingQuBtn = "XSLingQuBtn";//悬赏任务领取
        private const String xuanshang_shuaxin = "xuanshang_shuaxin";
        private const String xuanshang_wancheng = "xuanshang_wancheng";
        private const String YaoQingBtn = "YaoQingBtn";//邀请好友为主战按钮
        private const String NameLabel = "NameLabel";//name
        private const String LVLabel = "LVLabel ";//等级
        private const String HuZhuLabel = "HuZhuLabel";//盟友护主职业Sprite
        private const String ZhanLiLabelValue = "ZhanLiLabelValue";//战力
        private const String HeadTexture = "HeadTexture";//头像
        private const String XiaoGuoPanel = "XiaoGuoPanel";

        private TMButton m_RefreshBtn;
        private UILabel m_XSTimeLabel;
        private UILabel m_XSNumLabel;
        private UILabel m_XSCountLabel;
        private GameObject m_XSTaskItem;
        private UIScrollView m_XuanShangTask;
        private UIGrid m_XSTaskGrid;
        private UISprite m_CostSpr;
        private UILabel m_XSCostCountLabel;
        private UILabel m_XSCostNumLabel;
        private UILabel m_XSChallengeNumLabel;
        private GameObject m_XiaoGuoPanel;

        private GameObject m_YaoQingPanel;
        private UISprite m_MengYouBtn;
        private UISprite m_HaoYouBtn;
        private UISprite m_TuiJianBtn;
        private UIGrid m_HaoYouGrid;
        private UIScrollView m_HaoYouListPanel;
        private GameObject m_HaoYouItem;
        private TMButton m_CloseBtn;
        private UILabel m_NoHaoYouLabel;



        /// <summary>
        /// Tab handlers return early when this already matches, so repeated clicks send no request;
        /// YaoQingZhuZhan and the close button both set it back to 1.
        /// </summary>
        private int CurrState = 1;//筛选邀请主战列表：1.推荐2.好友3.盟友
        /// <summary>
        /// Pool of invite-list entries under m_HaoYouGrid. Entries are hidden when a tab changes or
        /// the panel closes, and YaoQingPool reuses the first hidden one.
        /// </summary>
        private List<GameObject> yaoQingList = new List<GameObject>();
        /// <summary>
        /// Pool of task cards under m_XSTaskGrid. InitUI hides them all and reactivates one per
        /// task, so a card's place in this list does not tell which task it shows; its name does.
        /// </summary>
        private List<GameObject> taskObjList = new List<GameObject>();//任务Grid下对象
        /// <summary>
        /// Rebuilt by InitUI together with the active cards; Update calls each script's Update
        /// every frame.
        /// </summary>
        List<XuanShangTaskItem> itemDataList = new List<XuanShangTaskItem>();//任务item脚本
        /// <summary>
        /// Card whose invite button opened the invite panel; its name supplies the task id for
        /// every invitation and every map-level lookup. The close button clears it.
        /// </summary>
        GameObject CurrTaskItem;//当前选择的任务item
        /// <summary>
        /// Changed in place by the handlers (take count, free refreshes, helper, accepted flag)
        /// between full replies; every rebuild reads from it.
        /// </summary>
        private RewardTaskMainData taskData;//玩家悬赏任务数据
        /// <summary>
        /// Non-zero only when GetNewTaskItem ran before any card existed; InitUI replays it after
        /// building the cards.
        /// </summary>
        private int newTaskId;//新接取的悬赏任务id
        /// <summary>
        /// Absolute time in milliseconds when the next take is due, compared with
        /// Global.GetCorrectLocalTime in Update; 0 means no countdown runs.
        /// </summary>
        private long lastTime; //利用服务器下发的时间戳计算

        public XuanShangTaskUILogic()
        { }

        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_XuanShangTask;
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }

        public override void Open()
        {
            // An already-open window is closed first, so opening again reloads the prefab and
            // InitializeComponent requests fresh panel data.
            if (isOpen())
            {
                Close();
            }
            base.Open();
            m_nWindowAllColse = true;
            LoadUIByPath(UIConst.UI_XuanShangTask_Path);
            OpenForm();
        }

        public override void Close()
        {
            base.Close();//父类方法，必须调用
        }

        #region UI

        /// <summary>
        /// Binds every widget by name, then wires the refresh, close and tab handlers before asking
        /// the server for panel data, so the reply that reaches InitData finds the widgets in
        /// place. A failed load closes the window at once. The close button only hides the invite
        /// panel and its pooled entries and resets the tab state to 1; the task cards stay as they
        /// are.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }

            m_RefreshBtn = GetTMButton(RefreshBtn);
            m_XSTimeLabel = GetLabel(XSTimeLabel);
            m_XSNumLabel = GetLabel(XSNumLabel);
            m_XSCountLabel = GetLabel(XSCountLabel);
            m_XSTaskItem = GetGameObject(XSTaskItem);
            m_XuanShangTask = GetUIScrollView(XuanShangTask);
            m_XSTaskGrid = GetGrid(XSTaskGrid);
            m_CostSpr = GetSprite(CostSpr);
            m_XSCostCountLabel = GetLabel(XSCostCountLabel);
            m_XSCostNumLabel = GetLabel(XSCostNumLabel);
            m_XSChallengeNumLabel = GetLabel(XSChallengeNumLabel);
            m_YaoQingPanel = GetGameObject(YaoQingPanel);
            m_MengYouBtn = GetSprite(MengYouBtn);
            m_HaoYouBtn = GetSprite(HaoYouBtn);
            m_TuiJianBtn = GetSprite(TuiJianBtn);
            m_HaoYouGrid = GetGrid(HaoYouGrid);
            m_HaoYouListPanel = GetUIScrollView(HaoYouListPanel);
            m_HaoYouItem = GetGameObject(HaoYouItem);
            m_CloseBtn = GetTMButton(CloseBtn);
            m_NoHaoYouLabel = GetLabel(NoHaoYouLabel);
            m_XiaoGuoPanel = GetGameObject(XiaoGuoPanel);

            m_RefreshBtn.MouseLeftButtonUp = (GameObject s) =>
            {
                RefreshFun();
            };
            m_CloseBtn.MouseLeftButtonUp = (GameObject s) =>
            {
                this.m_YaoQingPanel.SetActive(false);
                CurrTaskItem = null;
                CurrState = 1;

                for (int i = 0; i < yaoQingList.Count; i++)
                {
                    GameObject item = yaoQingList[i];
                    item.SetActive(false);
                }
            };
            UIEventListener.Get(m_MengYouBtn.gameObject).onClick = ClickMengYou;
            UIEventListener.Get(m_HaoYouBtn.gameObject).onClick = ClickHaoYou;
            UIEventListener.Get(m_TuiJianBtn.gameObject).onClick = ClickTuiJian;
            GameInstance.Game.XuanShangTaskPanelInfo();
        }

        /// <summary>
        /// When the task window is open, this window is placed 100 depth units above it so it draws
        /// on top; otherwise the depth is left unchanged.
        /// </summary>
        protected override void OnUILoadFinish(bool bSuccess)
        {
            TaskUILogic task = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskUI) as TaskUILogic;
            if ((task != null) && task.isOpen())
            {
                WindowDepth = task.WindowDepth + 100;
            }
        }

        /// <summary>
        /// Free refresh while FreeCount is above zero, otherwise the paid path. Before a free
        /// refresh, the first task that a refresh would drop raises a confirmation: one where
        /// another role has joined as helper and the owner has not claimed, or one of this role's
        /// own tasks with progress and no claim. Confirming still sends the refresh. The loop
        /// returns at that first task, so at most one box shows.
        /// </summary>
        private void RefreshFun()//刷新按钮点击
        {
            if (taskData != null && taskData.FreeCount > 0)
            {
                if (taskData != null && taskData.RewardTaskDataList != null)
                {
                    for (int i = 0; i < taskData.RewardTaskDataList.Count; i++)
                    {
                        if (taskData.RewardTaskDataList[i].BuddyId != 0 && taskData.RewardTaskDataList[i].BuddyId != Global.Data.RoleID && taskData.RewardTaskDataList[i].OwenerGetReward != 1)
                        {
                            TMUITool.MessageBox(Localization.Get("STR_NIQUEDINGYAOFANGQI6789"), (GameObject s) =>
                            {
                                GameInstance.Game.RefreshXuanShangTask();
                            });
                            return;
                        }
                        // Progress on either side counts here, but only this role's own unclaimed
                        // tasks raise this box.
                        if(taskData.RewardTaskDataList[i].DoingTaskVal1>0|| taskData.RewardTaskDataList[i].DoingTaskVal2 > 0)
                        {
                            if (taskData.RewardTaskDataList[i].RoleId == Global.Data.RoleID && taskData.RewardTaskDataList[i].OwenerGetReward != 1)
                            {
                                TMUITool.MessageBox(Localization.Get("STR_YIJINGYOUXUANSHANGREN6790"), (GameObject s) =>
                                {
                                    GameInstance.Game.RefreshXuanShangTask();
                                });
                                return;
                            }
                        }
                    }
                }
                GameInstance.Game.RefreshXuanShangTask();
            }else
            {
                // The spend prompt shows only while TaskManager.isShowTips is 0 and then sets it
                // to 1, so later paid refreshes go straight to HuaFeiRefresh. The prompt gets
                // HuaFeiRefresh as its callback and a price of 5 YuanBao, the same 5 checked in
                // HuaFeiRefresh and shown in the cost label.
                if (TaskManager.isShowTips == 0)
                {
                    TMUITool.ShowSpendTipsUI(HuaFeiRefresh, null, Localization.Get("STR_QUEDINGYAOHUAZUANSHI6791"), 5, MoneyTypes.YuanBao);
                    TaskManager.isShowTips = 1;
                }
                else
                {
                    HuaFeiRefresh();
                }
            }
        }

        /// <summary>
        /// Paid refresh. With at least 5 YuanBao it runs the same two confirmations as RefreshFun,
        /// checking only BuddyId and progress, then sends the refresh; with less it opens
        /// ShowGuideWindow with NeedYuanBao and sends nothing.
        /// </summary>
        private void HuaFeiRefresh()//花费刷新
        {
            if(Global.Data.roleData.UserMoney >= 5)
            {
                if (taskData != null && taskData.RewardTaskDataList != null)
                {
                    for (int i = 0; i < taskData.RewardTaskDataList.Count; i++)
                    {
                        if (taskData.RewardTaskDataList[i].BuddyId != 0 && taskData.RewardTaskDataList[i].BuddyId != Global.Data.RoleID)
                        {
                            TMUITool.MessageBox(Localization.Get("STR_NIQUEDINGYAOFANGQI6789"), (GameObject s) =>
                            {
                                GameInstance.Game.RefreshXuanShangTask();
                            });
                            return;
                        }
                        if (taskData.RewardTaskDataList[i].DoingTaskVal1 > 0 || taskData.RewardTaskDataList[i].DoingTaskVal2 > 0)
                        {
                            if (taskData.RewardTaskDataList[i].RoleId == Global.Data.RoleID)
                            {
                                TMUITool.MessageBox(Localization.Get("STR_YIJINGYOUXUANSHANGREN6790"), (GameObject s) =>
                                {
                                    GameInstance.Game.RefreshXuanShangTask();
                                });//提示
                                return;
                            }
                        }
                    }
                }
                GameInstance.Game.RefreshXuanShangTask();
            }
            else
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
            }
        }

        /// <summary>
        /// Switches the invite list to guild members. The selected tab gets sprite yeqian_02 and
        /// one label color, the other two yeqian_01 and the other color; the same styling appears
        /// in each tab handler and in YaoQingZhuZhan.
        /// </summary>
        private void ClickMengYou(GameObject obj)//盟友点击
        {
            if(CurrState == 3)
            {
                return;
            }
            CurrState = 3;

            m_TuiJianBtn.spriteName = "yeqian_01";
            m_TuiJianBtn.GetComponentInChildren<UILabel>().color = TMUITool.HexToColorEx(6781056u);
            m_MengYouBtn.spriteName = "yeqian_02";
            m_MengYouBtn.GetComponentInChildren<UILabel>().color = TMUITool.HexToColorEx(14800041u);
            m_HaoYouBtn.spriteName = "yeqian_01";
            m_HaoYouBtn.GetComponentInChildren<UILabel>().color = TMUITool.HexToColorEx(6781056u);

            // Entries are hidden rather than removed, so YaoQingPool can reuse them when the reply
            // arrives.
            for (int i = 0; i < yaoQingList.Count; i++)
            {
                GameObject item = yaoQingList[i];
                item.SetActive(false);
            }

            // Faction 0 means no guild: the message shows and no request goes out, so
            // ShowMengYouList does not run for this click.
            if (Global.Data.roleData.Faction != 0)
            {
                GameInstance.Game.SpriteGetBangHuiMemberDataList(Global.Data.roleData.Faction, SerchType.Serch_NULL);
            }else
            {
                m_NoHaoYouLabel.gameObject.SetActive(true);
                //暂未加入战盟
                m_NoHaoYouLabel.text = Localization.Get("STR_QINGXIANJIARUZHANMENG5234");
            }
        }

        /// <summary>
        /// Same styling and hiding as ClickMengYou, for the friends tab.
        /// </summary>
        private void ClickHaoYou(GameObject obj)//好友点击
        {
            if (CurrState == 2)
            {
                return;
            }
            CurrState = 2;

            m_TuiJianBtn.spriteName = "yeqian_01";
            m_TuiJianBtn.GetComponentInChildren<UILabel>().color = TMUITool.HexToColorEx(6781056u);
            m_MengYouBtn.spriteName = "yeqian_01";
            m_MengYouBtn.GetComponentInChildren<UILabel>().color = TMUITool.HexToColorEx(6781056u);
            m_HaoYouBtn.spriteName = "yeqian_02";
            m_HaoYouBtn.GetComponentInChildren<UILabel>().color = TMUITool.HexToColorEx(14800041u);

            for (int i = 0; i < yaoQingList.Count; i++)
            {
                GameObject item = yaoQingList[i];
                item.SetActive(false);
            }

            GameInstance.Game.SpriteGetFriends(SerchType.Serch_NULL);
        }

        /// <summary>
        /// The reply to GetXuanShangTuiJianList arrives as CMD_XUANSHANG_YAOQINGLIST_REQUEST and is
        /// drawn by ShowTuiJianList.
        /// </summary>
        private void ClickTuiJian(GameObject obj)//推荐
        {
            if (CurrState == 1)
            {
                return;
            }
            CurrState = 1;

            m_TuiJianBtn.spriteName = "yeqian_02";
            m_TuiJianBtn.GetComponentInChildren<UILabel>().color = TMUITool.HexToColorEx(14800041u);
            m_MengYouBtn.spriteName = "yeqian_01";
            m_MengYouBtn.GetComponentInChildren<UILabel>().color = TMUITool.HexToColorEx(6781056u);
            m_HaoYouBtn.spriteName = "yeqian_01";
            m_HaoYouBtn.GetComponentInChildren<UILabel>().color = TMUITool.HexToColorEx(6781056u);

            for (int i = 0; i < yaoQingList.Count; i++)
            {
                GameObject item = yaoQingList[i];
                item.SetActive(false);
            }
            GameInstance.Game.GetXuanShangTuiJianList();
        }

        /// <summary>
        /// Takes a full server snapshot: it replaces taskData, restarts the countdown, rebuilds
        /// every card and sets the refresh-cost and take-count labels.
        /// </summary>
        public void InitData(RewardTaskMainData data)
        {
            taskData = data;
            // taskData is already replaced at this point, but with no task list the cards, labels
            // and lastTime keep their previous values.
            if (data.RewardTaskDataList == null)
            {
                return;
            }
            long val = 0;
            // Below the cap of 4 takes another one is due, one configured interval after the
            // server's last refresh; at 4 the countdown stops.
            if (taskData.ReceiveCount < 4)
            {
                val = data.LastRrefreshTime;
                string[] times = ConfigSystemParam.GetSystemParamByName("XuanShangTaskTime", true).Split(',');
                // times[1] of the XuanShangTaskTime parameter is read as hours. Example: a last
                // refresh at T ms and a value of 2 give T + 2 × 3,600,000 = T + 7,200,000. A last
                // refresh of 0 gives 0, which Update treats as no countdown, and a negative sum is
                // clamped to 0.
                lastTime = val == 0 ? 0 : val + long.Parse(times[1]) * 60 * 60 * 1000;
                lastTime = lastTime < 0 ? 0 : lastTime;
            }else
            {
                lastTime = 0;
            }
            #region 任务Item填充数据

            InitUI(data.RewardTaskDataList);
            #endregion

            #region 刷新按钮

            // No free refreshes left: show the cost sprite with a price of 5 and hide the
            // free-count labels; otherwise show the free count and hide the cost widgets.
            // RefreshTaskBack repeats the first branch when the count drops to 0.
            if (taskData.FreeCount <= 0)
            {
                m_CostSpr.gameObject.SetActive(true);
                m_XSCostNumLabel.gameObject.SetActive(true);
                m_XSCostCountLabel.gameObject.SetActive(true);
                m_XSCostCountLabel.text = "5";
                m_XSNumLabel.gameObject.SetActive(false);
                m_XSCountLabel.gameObject.SetActive(false);
            }
            else
            {
                m_XSCountLabel.text = data.FreeCount.ToString();
                m_XSNumLabel.gameObject.SetActive(true);
                m_XSCountLabel.gameObject.SetActive(true);
                m_CostSpr.gameObject.SetActive(false);
                m_XSCostNumLabel.gameObject.SetActive(false);
                m_XSCostCountLabel.gameObject.SetActive(false);
            }
            #endregion
            // Example: ReceiveCount 2 shows "2/4".
            m_XSChallengeNumLabel.text = taskData.ReceiveCount.ToString() + "/4";
        }

        /// <summary>
        /// Each frame: tick every card's item script, then advance the countdown. Before any data
        /// lastTime is 0, so the difference is negative and, with taskData null, nothing is
        /// touched.
        /// </summary>
        public override void Update(float deltaTime)
        {
            for (int i = 0; i < itemDataList.Count; i++)
            {
                itemDataList[i].Update();
            }
            // Seconds remaining, truncated by integer division.
            long _timeDis = (lastTime - Global.GetCorrectLocalTime()) / 1000;
            if (_timeDis > 0)
            {
                // Under an hour shows minutes and seconds, otherwise hours as well. Example: 4,000
                // s is over 3,600 and uses FormatSecs2; 125 s uses FormatSecsMS. Once time runs
                // out, the label keeps its last text.
                if (_timeDis < 60 * 60)//一小时内
                {
                    m_XSTimeLabel.text = UIHelper.FormatSecsMS(_timeDis, "00:00");
                }
                else//大于一小时
                {
                    m_XSTimeLabel.text = UIHelper.FormatSecs2(_timeDis, "01:00:00");
                }
            }
            else//刷新新悬赏单
            {
                // Deadline passed: grant one take locally, capped at 4, and while still below 4
                // start the next interval from now. At 4, lastTime stays in the past, so every
                // later frame comes back here and changes nothing until RefreshTaskJieQuState or a
                // new snapshot sets a new time.
                if (taskData != null && lastTime != 0)
                {
                    if(taskData.ReceiveCount < 4)
                    {
                        taskData.ReceiveCount ++;
                        m_XSChallengeNumLabel.text = taskData.ReceiveCount.ToString() + "/4";
                    }

                    if (taskData.ReceiveCount == 4)
                    {
                        _timeDis = 0;
                        //不刷新，挑战次数为4
                    }else
                    {
                        string[] times = ConfigSystemParam.GetSystemParamByName("XuanShangTaskTime", true).Split(',');
                        lastTime = long.Parse(times[1]) * 60 * 60 * 1000 + Global.GetCorrectLocalTime();
                    }                  
                }                
            }
            
        }

        /// <summary>
        /// Reply to a refresh, carrying only the new tasks. Tasks owned by this role are dropped
        /// and the new ones appended, while tasks of other roles that this role helps are kept. The
        /// free count drops by one, never below 0, and the cost widgets switch on once it reaches
        /// 0.
        /// </summary>
        public void RefreshTaskBack(List<RewardTaskData> data)//刷新悬赏任务返回
        {
            if (taskData != null && data != null)
            {
                // A snapshot without a list leaves it null, so one is created before appending.
                if (taskData.RewardTaskDataList == null)
                {
                    taskData.RewardTaskDataList = new List<RewardTaskData>();
                }
                // Walks backwards so removing an entry does not shift the ones still to be
                // checked.
                for (int i = taskData.RewardTaskDataList.Count - 1; i >= 0; i--)
                {
                    if (taskData.RewardTaskDataList[i].RoleId == Global.Data.RoleID)
                    {
                        taskData.RewardTaskDataList.Remove(taskData.RewardTaskDataList[i]);
                    }
                }
                for (int i = 0; i < data.Count; i++)
                {
                    taskData.RewardTaskDataList.Add(data[i]);
                }
                if (taskData.FreeCount > 0)
                {
                    taskData.FreeCount --;
                }else
                {
                    taskData.FreeCount = 0;
                }
                m_XSCountLabel.text = taskData.FreeCount.ToString();
                if (taskData.FreeCount <= 0)
                {
                    m_CostSpr.gameObject.SetActive(true);
                    m_XSCostNumLabel.gameObject.SetActive(true);
                    m_XSCostCountLabel.gameObject.SetActive(true);
                    m_XSCostCountLabel.text = "5";
                    m_XSNumLabel.gameObject.SetActive(false);
                    m_XSCountLabel.gameObject.SetActive(false);
                }
                InitUI(taskData.RewardTaskDataList);
                // After the rebuild, the refresh effect restarts on each active card except those
                // whose helper label holds the STR_ZHUZHANZHONG6792 text, which InitUI sets only
                // on other roles' tasks this role helps.
                for (int i = 0; i < taskObjList.Count; i++)
                {
                    GameObject taskObj = taskObjList[i];
                    if (taskObj.activeSelf)
                    {
                        GameObject XSTaskShuaXin = GetGameObject("xuanshang_shuaxin", taskObj);
                        UILabel ZhuzhanLabel = GetLabel(ZhuZhanLabel, taskObj);
                        if (XSTaskShuaXin != null)
                        {
                            XSTaskShuaXin.SetActive(false);
                            if(!ZhuzhanLabel.text.Equals(Localization.Get("STR_ZHUZHANZHONG6792")))
                            {
                                XSTaskShuaXin.SetActive(true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first hidden card without activating it, or clones m_XSTaskItem under the
        /// task grid and adds it to the pool. Clones are not removed, so the pool grows to the
        /// largest number of tasks shown at once.
        /// </summary>
        private GameObject TaskObjPool()
        {
            GameObject getObj = null;
            for (int i = 0; i < taskObjList.Count; i++)
            {
                GameObject item = taskObjList[i];
                if (!item.activeSelf)
                {
                    return item;
                }
            }
            getObj = NGUITools.AddChild(m_XSTaskGrid.gameObject, m_XSTaskItem);
            getObj.SetActive(true);
            taskObjList.Add(getObj);
            return getObj;
        }

        /// <summary>
        /// Full rebuild of the task cards from a list, run after every change to taskData. It hides
        /// every pooled card with its refresh and completion effects, fills one card per task,
        /// renames one go button to YinDao_XSItemBtn, places the grid, and finally replays a
        /// pending take animation. A task with no config entry gets only its name, button label and
        /// handlers.
        /// </summary>
        public void InitUI(List<RewardTaskData> dataList)
        {
            for (int i = 0; i < taskObjList.Count; i++)
            {
                GameObject taskObj = taskObjList[i];
                GameObject XSTaskShuaXin = GetGameObject("xuanshang_shuaxin", taskObj);
                GameObject XSTaskWanCheng = GetGameObject("xuanshang_wancheng", taskObj);
                if (XSTaskShuaXin != null)
                {
                    XSTaskShuaXin.SetActive(false);
                }
                if (XSTaskWanCheng != null)
                {
                    XSTaskWanCheng.SetActive(false);
                }
                taskObj.SetActive(false);
            }

            // Scripts are recreated for the new cards, so Update never ticks the script of a
            // hidden card.
            itemDataList.Clear();

            for (int i = 0; i < dataList.Count; i++)
            {
                //获取item填充数据
                GameObject taskObj = TaskObjPool();
                // TaskObjPool leaves a reused card hidden, so it is activated here.
                taskObj.SetActive(true);
                // "C|" is the default; cards of two-person tasks are renamed below to "B|" when
                // this role owns the task or "A|" when another role does. Every click handler
                // parses the id after "|", and the letter sets the sort order used at the end of
                // this method.
                taskObj.name = "C|" + dataList[i].TaskId.ToString();
                // Keeps the card's effect panel 10 depth units above the scroll view's panel so
                // its effects draw over the card.
                GetGameObject("TeXiaoPanel", taskObj).GetComponent<UIPanel>().depth = this.m_XuanShangTask.GetComponent<UIPanel>().depth + 10;
                // One item script per card, given the task data and the card object.
                XuanShangTaskItem item = new XuanShangTaskItem();
                item.InitItemData(dataList[i], taskObj);
                itemDataList.Add(item);

                GameObject MySelf = GetGameObject(XSMySelf, taskObj);//自身
                GameObject TaskZZ = GetGameObject(XSTaskZZSpr, taskObj);
                GameObject mySelfZZ = GetGameObject(XSMySelf, taskObj);
                UISprite m_TypeSpr = GetSprite(TypeSpr, taskObj);//品质颜色
                UISprite m_TaskZZLabel = GetSprite(XSTaskZZLabel, taskObj);
                UISprite m_XSTaskYaoQing = GetSprite(XSTaskYaoQing, taskObj);//邀请好友按钮
                UISprite m_XSTaskYaoQingZhong = GetSprite(XSTaskYaoQingZhong, taskObj);
                UISprite m_XSType = GetSprite(XSType, taskObj);//类型颜色
                UISprite m_XSOverSpr = GetSprite(XSOverSpr, taskObj);//完成按钮
                UISprite m_XSOverSpr1 = GetSprite(XSOverSpr1, taskObj);//失败按钮
                UILabel m_ZhuZhanLabel = GetLabel(ZhuZhanLabel, taskObj);//主战名字
                UILabel m_ZhuTarget = GetLabel(ZhuTargetLabel, taskObj);//队友目标
                UILabel m_MyTarget = GetLabel(MyTargetLabel, taskObj);//自身目标
                UILabel m_OnlyMeTarget = GetLabel(OnlyMeTargetLabel, taskObj);//独自承受目标
                UILabel m_Type = GetLabel(XSTypeLabel, taskObj);//类型文字
                UIGrid m_Award = GetGrid(XSAwardGrid, taskObj);//奖励
                TMButton m_ItemBtn = GetTMButton(XSItemBtn, taskObj);//前往按钮
                // The go button may carry either name, because the pass at the end of this method
                // renames it; both are tried.
                if(m_ItemBtn == null)
                {
                    m_ItemBtn = GetTMButton("YinDao_XSItemBtn", taskObj);
                }
                TMButton m_Receive = GetTMButton(XSLingQuBtn, taskObj);//领取按钮

                // May be null for an id missing from the config; everything inside the block below
                // depends on it.
                XuanShangTaskVO xuanShangTaskVO = XuanShangTaskVO.GetXSTaskVO(dataList[i].TaskId);

                // Handlers are assigned, not added, on every rebuild, so a reused card does not
                // keep the handler of its previous task.
                m_ItemBtn.MouseLeftButtonUp = (GameObject s) =>
                {
                    GoDoTask(s);
                };
                m_Receive.MouseLeftButtonUp = (GameObject s) =>
                {
                    LingQuAwarde(s);
                };
                UIEventListener.Get(m_XSTaskYaoQing.gameObject).onClick = YaoQingZhuZhan;
                // The button reads "accept" only for a task that is neither accepted nor has a
                // helper; otherwise it reads "go". A pooled item's button may still be hidden from
                // the task it showed before (a task to claim), so its label is found hidden too.
                if (dataList[i].IsAccess != 1 && dataList[i].BuddyId == 0)
                {
                    m_ItemBtn.GetComponentInChildren<UILabel>(true).text = Localization.Get("STR_JIEQU6793");
                }else
                {
                    m_ItemBtn.GetComponentInChildren<UILabel>(true).text = Localization.Get("STR_TASK_MAINTASK_GOTASK");
                }
                if (xuanShangTaskVO != null)
                {
                    string[] SelfTar = xuanShangTaskVO.SelfTarget.Split(',');
                    string[] HelpTar = xuanShangTaskVO.HelpTarget.Split(',');
                    string[] AwardStr = xuanShangTaskVO.Taskaward.Split('|');
                    // XuanShangType 0 is a solo task with only this role's avatar and one target
                    // line; any other type has an owner and a helper, each with a target line.
                    if (xuanShangTaskVO.XuanShangType == 0)
                    {
                        mySelfZZ.SetActive(true);
                        TaskZZ.SetActive(false);
                        m_ZhuTarget.gameObject.SetActive(false);
                        m_MyTarget.gameObject.SetActive(false);
                        m_OnlyMeTarget.gameObject.SetActive(true);
                        // Progress is capped at the required count, the second field of
                        // SelfTarget. Example: SelfTarget "1001,10" with DoingTaskVal1 12 shows
                        // 10; with 7 it shows 7. The result fills {0} of TargetTest.
                        m_OnlyMeTarget.text = string.Format(xuanShangTaskVO.TargetTest, dataList[i].DoingTaskVal1 <= int.Parse(xuanShangTaskVO.SelfTarget.Split(',')[1]) ? dataList[i].DoingTaskVal1
                            : int.Parse(xuanShangTaskVO.SelfTarget.Split(',')[1]));
                    }else
                    {
                        mySelfZZ.SetActive(false);
                        TaskZZ.SetActive(true);
                        m_ZhuTarget.gameObject.SetActive(true);
                        m_MyTarget.gameObject.SetActive(true);
                        m_OnlyMeTarget.gameObject.SetActive(false);
                        // For two-person tasks TargetTest holds two formats split on '|': the
                        // first for the helper's part, filled from DoingTaskVal2 and HelpTarget,
                        // the second for the owner's part, from DoingTaskVal1 and SelfTarget.
                        string[] tarstr = xuanShangTaskVO.TargetTest.Split('|');
                        // This role owns the task: its own line uses the owner's format and
                        // DoingTaskVal1, the partner line the helper's format and DoingTaskVal2.
                        if (dataList[i].RoleId == Global.Data.RoleID)
                        {
                            taskObj.name = "B|" + dataList[i].TaskId.ToString();
                            m_MyTarget.text = string.Format(tarstr[1], dataList[i].DoingTaskVal1 <= int.Parse(xuanShangTaskVO.SelfTarget.Split(',')[1]) ? dataList[i].DoingTaskVal1
                            : int.Parse(xuanShangTaskVO.SelfTarget.Split(',')[1]));
                            m_ZhuTarget.text = string.Format(tarstr[0], dataList[i].DoingTaskVal2 <= int.Parse(xuanShangTaskVO.HelpTarget.Split(',')[1]) ? dataList[i].DoingTaskVal2
                            : int.Parse(xuanShangTaskVO.HelpTarget.Split(',')[1]));

                            // With a helper the card shows the helper's name and hides the invite
                            // button; without one it shows the invite text and the invite button.
                            if (dataList[i].BuddyId != 0)
                            {
                                m_TaskZZLabel.gameObject.SetActive(true);
                                //主战界面-队友名字+Shell:Str_ZHUZHANZHONG
                                m_ZhuZhanLabel.text = dataList[i].BuddyName + Localization.Get("STR_ZHUZHANZHONG6794");
                                m_XSTaskYaoQing.gameObject.SetActive(false);
                            }else
                            {
                                m_TaskZZLabel.gameObject.SetActive(false);
                                m_ZhuZhanLabel.text = Localization.Get("STR_YAOQINGHAOYOU881");
                                m_XSTaskYaoQing.gameObject.SetActive(true);
                            }

                            //邀请为主战未达到条件时按钮灰色
                            if (dataList[i].IsAccess != 1)
                            {
                                // The invite button stays gray and unclickable, with its collider
                                // off, until the task is accepted (IsAccess 1).
                                m_XSTaskYaoQing.GrayScale = true;
                                m_XSTaskYaoQing.GetComponent<UnityEngine.BoxCollider>().enabled = false;
                            }
                            else
                            {
                                m_XSTaskYaoQing.GrayScale = false;
                                m_XSTaskYaoQing.GetComponent<UnityEngine.BoxCollider>().enabled = true;
                            }
                        }else
                        {
                            // Another role owns the task, so the two lines swap: this role's line
                            // is the helper's part from DoingTaskVal2, the partner line the
                            // owner's part.
                            taskObj.name = "A|" + dataList[i].TaskId.ToString();

                            m_MyTarget.text = string.Format(tarstr[0], dataList[i].DoingTaskVal2 <= int.Parse(xuanShangTaskVO.HelpTarget.Split(',')[1]) ? dataList[i].DoingTaskVal2
                            : int.Parse(xuanShangTaskVO.HelpTarget.Split(',')[1]));
                            m_ZhuTarget.text = string.Format(tarstr[1], dataList[i].DoingTaskVal1 <= int.Parse(xuanShangTaskVO.SelfTarget.Split(',')[1]) ? dataList[i].DoingTaskVal1
                            : int.Parse(xuanShangTaskVO.SelfTarget.Split(',')[1]));
                            // Only when this role is the task's helper does the card show the
                            // STR_ZHUZHANZHONG6792 text that RefreshTaskBack looks for.
                            if (dataList[i].BuddyId == Global.Data.RoleID)
                            {
                                m_TaskZZLabel.gameObject.SetActive(true);
                                m_ZhuZhanLabel.text = Localization.Get("STR_ZHUZHANZHONG6792");
                                m_XSTaskYaoQing.gameObject.SetActive(false);
                            }
                        }
                    }
                    //完成显示，其他返回初始状态
                    if ((dataList[i].RoleId == Global.Data.RoleID && dataList[i].OwenerGetReward == 1) ||
                        (dataList[i].BuddyId == Global.Data.RoleID && dataList[i].BuddyGetReward == 1))
                    {
                        // The current role has claimed its share, as owner or as helper: show the
                        // done mark and hide rewards and both buttons.
                        m_XSOverSpr.gameObject.SetActive(true);
                        if (m_Award != null)
                        {
                            m_Award.gameObject.SetActive(false);
                        }
                        m_ItemBtn.gameObject.SetActive(false);
                        m_Receive.gameObject.SetActive(false);
                    }
                    else
                    {
                        m_XSOverSpr.gameObject.SetActive(false);
                        if (m_Award != null)
                        {
                            m_Award.gameObject.SetActive(true);
                        }
                        //悬赏状态：1.可领取；2.挑战中
                        if (dataList[i].TaskStatus == 1)
                        {
                            // TaskStatus 1 shows the claim button instead of the go button; any
                            // other status shows the go button.
                            m_ItemBtn.gameObject.SetActive(false);
                            m_Receive.gameObject.SetActive(true);
                        }else
                        {
                            m_Receive.gameObject.SetActive(false);
                            m_ItemBtn.gameObject.SetActive(true);
                        }
                    }

                    // Qualities 1 to 4 set the frame, corner sprite and type text; any other value
                    // leaves whatever the reused card showed before.
                    if (xuanShangTaskVO.TaskQuality == 1)//pinzhi：1.白色;2.蓝色;3.绿色;4.紫色
                    {
                        m_TypeSpr.spriteName = "PinZhiKuang_Bai";
                        m_XSType.spriteName = "JiaoBiao_Bai";
                        m_Type.text = Localization.Get("STR_MAP_DESC_NORMAL");
                    }
                    else if (xuanShangTaskVO.TaskQuality == 2)
                    {
                        m_TypeSpr.spriteName = "PinZhiKuang_Lan";
                        m_XSType.spriteName = "JiaoBiao_Lan";
                        m_Type.text = Localization.Get("STR_JINGLIANG6795");
                    }
                    else if (xuanShangTaskVO.TaskQuality == 3)
                    {
                        m_TypeSpr.spriteName = "PinZhiKuang_Lv";
                        m_XSType.spriteName = "JiaoBiao_Lv";
                        m_Type.text = Localization.Get("STR_XIYOU6796");
                    }
                    else if (xuanShangTaskVO.TaskQuality == 4)
                    {
                        m_TypeSpr.spriteName = "PinZhiKuang_zi";
                        m_XSType.spriteName = "JiaoBiao_Zi";
                        m_Type.text = Localization.Get("STR_CHUANSHUO6797");
                    }

                    // DestroyImmediate empties the award grid at once, so the icons added next are
                    // its only children when it repositions.
                    if (m_Award != null && m_Award.transform.childCount > 0)
                    {
                        for (int k = m_Award.transform.childCount - 1; k >= 0; k--)
                        {
                            GameObject.DestroyImmediate(m_Award.transform.GetChild(k).gameObject);
                        }
                    }

                    // Taskaward is "goodsId,count" pairs joined by '|'. Example: "1001,2|1002,5"
                    // adds two icons, 2 of goods 1001 and 5 of goods 1002.
                    string[] awardArr = xuanShangTaskVO.Taskaward.Split('|');
                    for (int m = 0; m < awardArr.Length; m++)
                    {
                        if (m_Award != null)
                        {
                            AddGoodsObj(int.Parse(awardArr[m].Split(',')[0]), int.Parse(awardArr[m].Split(',')[1]), m_Award.gameObject);
                        }
                    }
                }
            }
            // Lays out the active cards before their names are collected below.
            m_XSTaskGrid.Reposition();
            // Active card names are sorted as strings, so "A|" cards come first, then "B|", then
            // "C|", and within a letter ids compare as text ("B|100" before "B|30"). The card
            // whose id matches the second name gets its go button renamed YinDao_XSItemBtn, and
            // every other card's button gets back XSItemBtn. Example: "C|12", "A|7", "B|30" sort
            // to "A|7", "B|30", "C|12", so task 30 is marked. With fewer than two active cards no
            // button is marked.
            List<string> miniTime = new List<string>();
            for (int i = 0; i < taskObjList.Count; i++)
            {
                GameObject taskObj = taskObjList[i];
                if (taskObj.activeSelf)
                {
                    miniTime.Add(taskObj.name);
                }
            }
            miniTime.Sort();
            for (int i = 0; i < taskObjList.Count; i++)
            {
                GameObject taskObj = taskObjList[i];
                if(miniTime.Count > 1 && int.Parse(taskObj.name.Split('|')[1])==int.Parse(miniTime[1].Split('|')[1]))
                {
                    TMButton m_ItemBtn = GetTMButton(XSItemBtn, taskObj);
                    if (m_ItemBtn == null)
                    {
                        m_ItemBtn = GetTMButton("YinDao_XSItemBtn", taskObj);
                    }
                    m_ItemBtn.gameObject.name = "YinDao_XSItemBtn";
                }else
                {
                    TMButton m_ItemBtn = GetTMButton(XSItemBtn, taskObj);
                    if (m_ItemBtn == null)
                    {
                        m_ItemBtn = GetTMButton("YinDao_XSItemBtn", taskObj);
                    }
                    m_ItemBtn.gameObject.name = XSItemBtn;
                }
            }
            // More than three tasks: the grid starts further left and the scroll view resets its
            // position; with three or fewer the grid sits at -205 and the scroll view is left
            // alone.
            if (dataList.Count>3)
            {
                m_XSTaskGrid.transform.localPosition = new Vector3(-247, -4, 0);
                this.m_XuanShangTask.ResetPosition();
            }else
            {
                m_XSTaskGrid.transform.localPosition = new Vector3(-205, -4, 0);
            }
            // A take that arrived before any card existed is animated now that the cards are
            // built.
            if (newTaskId != 0)
            {
                GetNewTaskItem(newTaskId);
            }
        }

        /// <summary>
        /// Creates one reward icon for the goods id and count under the given grid; clicking it
        /// shows the goods tooltip. The grid is repositioned after each icon, so n rewards
        /// reposition it n times.
        /// </summary>
        public void AddGoodsObj(int goodId, int num, GameObject grid)
        {
            GoodIcon item = U3DUtils.NEW<GoodIcon>(GoodIcon.Path);
            item.SetIconParent(grid.transform);
            GoodsData gd = new GoodsData();
            gd.GoodsID = goodId;
            gd.GCount = num;
            item.goodsData = gd;
            item.OnMouseButtonUp = (GameObject s) =>
            {
                TMTools.ShowTip(item, TipTypes.GoodsText, GoodsOwnerTypes.OtherRole, gd);
            };
            grid.GetComponent<UIGrid>().Reposition();
        }

        /// <summary>
        /// Starts doing a bounty task; true tells GoDoTask to close this window. roleID is the task
        /// owner's id: when it equals the current role the owner's map and target (MapCode1,
        /// SelfTarget) are used, otherwise the helper's (MapCode2, HelpTarget). Class 1 walks to a
        /// monster, classes 8 and 9 open a guild window, and an unknown task id returns false.
        /// </summary>
        public static bool DOTask(int taskId, int roleID)//任务实现方法
        {
            XuanShangTaskVO xuanShangTaskVO = XuanShangTaskVO.GetXSTaskVO(taskId);
            if (xuanShangTaskVO == null)
            {
                return false;
            }
            if (xuanShangTaskVO.TaskClass == 1)//击杀怪物
            {
                Point point;
                int mapTarId = 0;
                if (roleID == Global.Data.RoleID)
                {
                    // The first field of SelfTarget is the monster id looked up on the map; the
                    // second is the count InitUI shows.
                    point = ConfigMap.GetMonsterPointByID(xuanShangTaskVO.MapCode1, int.Parse(xuanShangTaskVO.SelfTarget.Split(',')[0]));
                    mapTarId = xuanShangTaskVO.MapCode1;
                }else
                {
                    point = ConfigMap.GetMonsterPointByID(xuanShangTaskVO.MapCode2, int.Parse(xuanShangTaskVO.HelpTarget.Split(',')[0]));
                    mapTarId = xuanShangTaskVO.MapCode2;
                }
                // A coordinate of -1 means no monster point was found: an error message shows and
                // the method falls through to return false.
                if (point.X == -1 || point.Y == -1)
                {
                    GGameInfocs.AddGameInfoMessage(
                    GameInfoTypeIndexes.Error,
                    ShowGameInfoTypes.ErrAndBox,
                    StringUtil.substitute(Localization.Get("STR_LUJINGXINXIGESHI2884")),
                    0);
                }
                else
                {
                    TaskUILogic task = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskUI) as TaskUILogic;
                    if (task != null && task.isOpen())
                    {
                        task.Close();
                    }
                    if (GameUIFrameLogic.GetInstance().m_iPublicUILogic != null && GameUIFrameLogic.GetInstance().m_iPublicUILogic.isOpen())
                    {
                        GameUIFrameLogic.GetInstance().m_iPublicUILogic.Close();
                    }
                    // Auto-pathing runs only in a common scene; elsewhere a hint shows. Both cases
                    // return true, so this window closes either way.
                    if (Global.GetMapSceneUIClass() == SceneUIClasses.Common)
                    {
                        Global.Data.GameScene.AutoFindRoad(mapTarId, point, 0, ExtActionTypes.EXTACTION_KILLMONSTER, -1, true);
                    }else
                    {
                        Super.HintMainText(Localization.Get("STR_DANGQIANDITUBUNENG6798"));
                    }
                    return true;
                }
            }else if(xuanShangTaskVO.TaskClass == 8)//捐赠风云币
            {
                // No guild (Faction 0): the create window opens and true is returned. With a guild
                // the donate window opens and the method ends with false, so this window stays
                // open.
                if (Global.Data.roleData.Faction == 0)
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamCreate);
                    return true;
                }
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamDonate);
                FightTeamDonateLogic donateUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FightTeamDonate) as FightTeamDonateLogic;
                if (donateUI != null && donateUI.isOpen())
                {

                }
            }else if(xuanShangTaskVO.TaskClass == 9)//捐赠绑银
            {
                if (Global.Data.roleData.Faction == 0)
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamCreate);
                    return true;
                }
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamDonate);
                FightTeamDonateLogic donateUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FightTeamDonate) as FightTeamDonateLogic;
                if(donateUI!=null && donateUI.isOpen())
                {

                }
            }
            // Reached by class 1 with no monster point, by classes 8 and 9 with a guild, and by
            // every other class.
            return false;
        }

        /// <summary>
        /// Handler for a card's main button. The button's parent name gives the task id, and the
        /// owner id found in taskData decides which side DOTask takes. If the button shows the
        /// accept label, the take is sent only while ReceiveCount is above 0; otherwise the task
        /// starts and this window closes when DOTask returns true.
        /// </summary>
        public void GoDoTask(GameObject obj)
        {
            if (obj == null || obj.transform.parent == null)
            {
                return;
            }
            XuanShangTaskVO xuanShangTaskVO = XuanShangTaskVO.GetXSTaskVO(int.Parse(obj.transform.parent.name.Split('|')[1]));
            if (xuanShangTaskVO == null)
            {
                return;
            }
            // Stays 0 if the id is not found in taskData.
            int roleId = 0;
            if(taskData != null && obj!=null&&obj.transform.parent!=null)
            {
                for(int i = 0; i < taskData.RewardTaskDataList.Count; i++)
                {
                    if(int.Parse(obj.transform.parent.name.Split('|')[1]) == taskData.RewardTaskDataList[i].TaskId)
                    {
                        roleId = taskData.RewardTaskDataList[i].RoleId;
                        break;
                    }
                }
            }
            // The choice rests on the label text, so it must match the localized string InitUI
            // writes; changing one without the other sends the wrong request.
            if (obj.GetComponentInChildren<UILabel>().text.Equals(Localization.Get("STR_JIEQU6793")))
            {
                if (taskData != null && taskData.ReceiveCount > 0)
                {
                    GameInstance.Game.JieQuXuanShangTask(int.Parse(obj.transform.parent.name.Split('|')[1]));
                }else
                {
                    Super.HintMainText(Localization.Get("STR_KEJIEQUCISHUBU4485"));
                }
            }else
            {
                if (DOTask(int.Parse(obj.transform.parent.name.Split('|')[1]), roleId))
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// Claim handler: finds the task by the id in the parent card's name and requests its
        /// reward. If GetXuanShangTaskReward returns true, the completion effect restarts by
        /// turning it off and on. The full reply comes back through CMD_XUANSHANG_REWARD_REQUEST
        /// and rebuilds the cards in InitData.
        /// </summary>
        public void LingQuAwarde(GameObject obj)
        {
            int roleID = 0;
            int taskid = 0;
            for(int i = 0; i < taskData.RewardTaskDataList.Count; i++)
            {
                if(int.Parse(obj.transform.parent.name.Split('|')[1]) == taskData.RewardTaskDataList[i].TaskId)
                {
                    roleID = taskData.RewardTaskDataList[i].RoleId;
                    taskid = taskData.RewardTaskDataList[i].TaskId;
                    break;
                }
            }
            // Both ids stay 0 when the task is not found, and then nothing is sent.
            if(roleID != 0 && taskid != 0 && GameInstance.Game.GetXuanShangTaskReward(roleID, taskid))
            {
                GameObject XSTaskWanCheng = GetGameObject("xuanshang_wancheng", obj.transform.parent.gameObject);
                if (XSTaskWanCheng != null)
                {
                    XSTaskWanCheng.SetActive(false);
                    XSTaskWanCheng.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Opens the invite panel for the clicked card, found two levels above the invite button,
        /// and asks for the recommended list. CurrState is set to 1 directly and the tabs are
        /// restyled to match, since ClickTuiJian returns early at state 1.
        /// </summary>
        public void YaoQingZhuZhan(GameObject obj)
        {
            CurrState = 1;
            CurrTaskItem = obj.transform.parent.parent.gameObject;
            m_YaoQingPanel.SetActive(true);
            GameInstance.Game.GetXuanShangTuiJianList();

            m_TuiJianBtn.spriteName = "yeqian_02";
            m_TuiJianBtn.GetComponentInChildren<UILabel>().color = TMUITool.HexToColorEx(14800041u);
            m_MengYouBtn.spriteName = "yeqian_01";
            m_MengYouBtn.GetComponentInChildren<UILabel>().color = TMUITool.HexToColorEx(6781056u);
            m_HaoYouBtn.spriteName = "yeqian_01";
            m_HaoYouBtn.GetComponentInChildren<UILabel>().color = TMUITool.HexToColorEx(6781056u);
        }

        /// <summary>
        /// Draws the recommended players for CurrTaskItem's task. Only players whose level reaches
        /// the minimum level of the map this role must go to are listed: MapCode1 when this role
        /// owns the task, MapCode2 when it helps. Only the level output takes part in the filter.
        /// Each entry is named with the player's id, which its invite button parses.
        /// </summary>
        public void ShowTuiJianList(List<HuZhuPlayerInfo> result)
        {
            // Empty or null reply: the message shows and existing entries are left as they are.
            if (result == null || result.Count == 0)
            {
                m_NoHaoYouLabel.gameObject.SetActive(true);
                //暂无可推荐列表
                m_NoHaoYouLabel.text = Localization.Get("STR_ZANWUKETUIJIANLIE6799");
            }else
            {
                int level = 0;
                int zhuansheng = 0;
                XuanShangTaskVO xuanShangTask = XuanShangTaskVO.GetXSTaskVO(int.Parse(CurrTaskItem.name.Split('|')[1]));
                if (xuanShangTask != null)
                {
                    int mapId = 0;
                    for (int i = 0; i < taskData.RewardTaskDataList.Count; i++)
                    {
                        if (taskData.RewardTaskDataList[i].TaskId == int.Parse(CurrTaskItem.name.Split('|')[1]))
                        {
                            if (taskData.RewardTaskDataList[i].RoleId == Global.Data.RoleID)
                            {
                                mapId = xuanShangTask.MapCode1;
                            }else
                            {
                                mapId = xuanShangTask.MapCode2;
                            }
                            break;
                        }
                    }
                    // If the task config is missing, level stays 0 and every candidate passes.
                    ConfigMap.GetMapMinLevelAndZhuanSheng(mapId, out level, out zhuansheng);
                }
                int findnum = 0;
                m_NoHaoYouLabel.gameObject.SetActive(false);
                for (int i = 0; i < result.Count; i++)
                {
                    // A player exactly at the map's minimum level passes.
                    if (level <= result[i].Level)//等级够
                    {
                        findnum++;
                        GameObject getHaoYouItem = YaoQingPool();
                        getHaoYouItem.name = result[i].Id.ToString();
                        UILabel nameLabel = GetLabel(NameLabel, getHaoYouItem);
                        UILabel lvLabel = GetLabel(LVLabel, getHaoYouItem);
                        UILabel huZhuLabel = GetLabel(HuZhuLabel, getHaoYouItem);
                        UILabel zhanLiLabel = GetLabel(ZhanLiLabelValue, getHaoYouItem);
                        ShowNetImage headTexture = GetNetImage(HeadTexture, getHaoYouItem);
                        TMButton yaoQingBtn = GetTMButton(YaoQingBtn, getHaoYouItem);
                            
                        nameLabel.text = result[i].Name;
                        lvLabel.text = "Lv" + result[i].Level.ToString();
                        zhanLiLabel.text = result[i].Power.ToString();
                        if (headTexture != null)
                        {
                            headTexture.URL = PathUtils.GetOccupationHeadIcon((int)Global.CalcOriginalOccupationID(result[i].Occupation));//头像                                       
                        }
                        // Sends XuanShangTaskYaoQingXiangGuan with 0, the task id from
                        // CurrTaskItem's name and the invitee id from this entry's name. Both ids
                        // are read at click time, so a later change to CurrTaskItem changes which
                        // task the invitation is for.
                        yaoQingBtn.MouseLeftButtonUp = (GameObject s) =>
                        {
                            GameInstance.Game.XuanShangTaskYaoQingXiangGuan(0, int.Parse(CurrTaskItem.name.Split('|')[1]), int.Parse(s.transform.parent.name));
                        };
                    }
                }
                // findnum counts listed players; when none pass the level rule the no-match
                // message shows.
                if (findnum > 0)
                {
                    m_NoHaoYouLabel.gameObject.SetActive(false);
                }else
                {
                    m_NoHaoYouLabel.gameObject.SetActive(true);
                    //暂无符合条件
                    m_NoHaoYouLabel.text = Localization.Get("STR_ZANWUFUHETIAOJIAN6800");
                }
                m_HaoYouGrid.Reposition();
            }
        }

        /// <summary>
        /// Friend version of the list: reads Global.Data.FriendDataList and keeps friends with
        /// FriendType 0 who are online (OnlineState 1) and meet the same map-level rule as
        /// ShowTuiJianList. IsFind starts true and turns false at the first listed friend, so it
        /// ends true only when none qualify.
        /// </summary>
        public void ShowhaoYouList()
        {
            if (Global.Data.FriendDataList != null)
            {
                int level = 0;
                int zhuansheng = 0;
                XuanShangTaskVO xuanShangTask = XuanShangTaskVO.GetXSTaskVO(int.Parse(CurrTaskItem.name.Split('|')[1]));
                if (xuanShangTask != null)
                {
                    int mapId = 0;
                    for (int i = 0; i < taskData.RewardTaskDataList.Count; i++)
                    {
                        if (taskData.RewardTaskDataList[i].TaskId == int.Parse(CurrTaskItem.name.Split('|')[1]))
                        {
                            if (taskData.RewardTaskDataList[i].RoleId == Global.Data.RoleID)
                            {
                                mapId = xuanShangTask.MapCode1;
                            }else
                            {
                                mapId = xuanShangTask.MapCode2;
                            }
                            break;
                        }
                    }
                    ConfigMap.GetMapMinLevelAndZhuanSheng(mapId, out level, out zhuansheng);
                }          
                bool IsFind = true;
                for (int i = 0; i < Global.Data.FriendDataList.Count; i++)
                {
                    if (Global.Data.FriendDataList[i].FriendType == 0 && Global.Data.FriendDataList[i].OnlineState == 1 && level <= Global.Data.FriendDataList[i].OtherLevel)
                    {
                        IsFind = false;
                        GameObject getHaoYouItem = YaoQingPool();
                        getHaoYouItem.name = Global.Data.FriendDataList[i].OtherRoleID.ToString();
                        UILabel nameLabel = GetLabel(NameLabel, getHaoYouItem);
                        UILabel lvLabel = GetLabel(LVLabel, getHaoYouItem);
                        UILabel huZhuLabel = GetLabel(HuZhuLabel, getHaoYouItem);
                        UILabel zhanLiLabel = GetLabel(ZhanLiLabelValue, getHaoYouItem);
                        ShowNetImage headTexture = GetNetImage(HeadTexture, getHaoYouItem);
                        TMButton yaoQingBtn = GetTMButton(YaoQingBtn, getHaoYouItem);
                        
                        nameLabel.text = Global.Data.FriendDataList[i].OtherRoleName;
                        lvLabel.text = "Lv" + Global.Data.FriendDataList[i].OtherLevel.ToString();
                        zhanLiLabel.text = Global.Data.FriendDataList[i].FriendCombatForce.ToString();
                        if (headTexture != null)
                        {
                            headTexture.URL = PathUtils.GetOccupationHeadIcon((int)Global.CalcOriginalOccupationID(Global.Data.FriendDataList[i].Occupation));//头像                                       
                        }
                        yaoQingBtn.MouseLeftButtonUp = (GameObject s) =>
                        {
                            GameInstance.Game.XuanShangTaskYaoQingXiangGuan(0, int.Parse(CurrTaskItem.name.Split('|')[1]), int.Parse(s.transform.parent.name));
                        };
                    }
                }
                if (IsFind)
                {
                    m_NoHaoYouLabel.gameObject.SetActive(true);
                    m_NoHaoYouLabel.text = Localization.Get("STR_ZANWUFUHETIAOJIAN6801");
                }else
                {
                    m_NoHaoYouLabel.gameObject.SetActive(false);
                }
                m_HaoYouGrid.Reposition();
            }else
            {
                m_NoHaoYouLabel.gameObject.SetActive(true);
                m_NoHaoYouLabel.text = Localization.Get("STR_ZANWUFUHETIAOJIAN6801");
            }
        }

        /// <summary>
        /// Guild version of the list: keeps online members other than the current role who meet the
        /// map-level rule. A null list changes nothing. With no guild (Faction 0) the join-a-guild
        /// text shows even if members were listed; otherwise an empty result shows the no-match
        /// text.
        /// </summary>
        public void ShowMengYouList(List<BangHuiMemberData> bangHuiMemberDataList)
        {
            if (bangHuiMemberDataList != null)
            {
                int level = 0;
                int zhuansheng = 0;
                XuanShangTaskVO xuanShangTask = XuanShangTaskVO.GetXSTaskVO(int.Parse(CurrTaskItem.name.Split('|')[1]));
                if (xuanShangTask != null)
                {
                    int mapId = 0;
                    for (int i = 0; i < taskData.RewardTaskDataList.Count; i++)
                    {
                        if (taskData.RewardTaskDataList[i].TaskId == int.Parse(CurrTaskItem.name.Split('|')[1]))
                        {
                            if (taskData.RewardTaskDataList[i].RoleId == Global.Data.RoleID)
                            {
                                mapId = xuanShangTask.MapCode1;
                            }else
                            {
                                mapId = xuanShangTask.MapCode2;
                            }
                            break;
                        }
                    }
                    ConfigMap.GetMapMinLevelAndZhuanSheng(mapId, out level, out zhuansheng);
                }
                bool IsFind = true;
                if (bangHuiMemberDataList != null)
                {
                    for (int i = 0; i < bangHuiMemberDataList.Count; i++)
                    {
                        // Null members are skipped, and the current role never invites itself.
                        if (bangHuiMemberDataList[i] != null && bangHuiMemberDataList[i].OnlineState == 1 && bangHuiMemberDataList[i].RoleID != Global.Data.RoleID && level <= bangHuiMemberDataList[i].Level)
                        {
                            IsFind = false;
                            GameObject getHaoYouItem = YaoQingPool();
                            getHaoYouItem.name = bangHuiMemberDataList[i].RoleID.ToString();                            
                            UILabel nameLabel = GetLabel(NameLabel, getHaoYouItem);
                            UILabel lvLabel = GetLabel(LVLabel, getHaoYouItem);
                            UILabel huZhuLabel = GetLabel(HuZhuLabel, getHaoYouItem);
                            UILabel zhanLiLabel = GetLabel(ZhanLiLabelValue, getHaoYouItem);
                            ShowNetImage headTexture = GetNetImage(HeadTexture, getHaoYouItem);
                            TMButton yaoQingBtn = GetTMButton(YaoQingBtn, getHaoYouItem);
                            if (bangHuiMemberDataList[i] != null)
                            {
                                nameLabel.text = bangHuiMemberDataList[i].RoleName;
                                lvLabel.text = "Lv" + bangHuiMemberDataList[i].Level.ToString();
                                zhanLiLabel.text = bangHuiMemberDataList[i].BangHuiMemberCombatForce.ToString();
                                if (headTexture != null)
                                {
                                    headTexture.URL = PathUtils.GetOccupationHeadIcon((int)Global.CalcOriginalOccupationID(bangHuiMemberDataList[i].Occupation));//头像                                       
                                }
                            }
                            yaoQingBtn.MouseLeftButtonUp = (GameObject s) =>
                            {
                                GameInstance.Game.XuanShangTaskYaoQingXiangGuan(0, int.Parse(CurrTaskItem.name.Split('|')[1]), int.Parse(s.transform.parent.name));
                            };
                        }
                    }
                }
                if (IsFind || Global.Data.roleData.Faction == 0)
                {
                    m_NoHaoYouLabel.gameObject.SetActive(true);
                    if (Global.Data.roleData.Faction == 0)
                    {
                        m_NoHaoYouLabel.text = Localization.Get("STR_QINGXIANJIARUZHANMENG5234");
                    }else
                    {
                        m_NoHaoYouLabel.text = Localization.Get("STR_ZANWUFUHETIAOJIAN6802");
                    }
                }else
                {
                    m_NoHaoYouLabel.gameObject.SetActive(false);
                }
                m_HaoYouGrid.Reposition();
            }
        }

        /// <summary>
        /// Applies an accepted invitation locally: every task with this id gets the helper's id and
        /// name, then the cards rebuild so the owner's card shows the helper and hides the invite
        /// button.
        /// </summary>
        public void SetZhuZhanInfo(int roleID, int taskID, string roleName)//刷新
        {
            if(taskData!= null)
            {
                for (int i = 0; i < taskData.RewardTaskDataList.Count; i++)
                {
                    if (taskData.RewardTaskDataList[i].TaskId == taskID)
                    {
                        taskData.RewardTaskDataList[i].BuddyId = roleID;
                        taskData.RewardTaskDataList[i].BuddyName = roleName;
                    }
                }
                InitUI(taskData.RewardTaskDataList);
            }
        }

        public void CreateYaoQingItem()
        {

        }

        /// <summary>
        /// Unlike TaskObjPool, this pool activates a reused entry itself. New entries are cloned
        /// from m_HaoYouItem under m_HaoYouGrid and stay in the pool.
        /// </summary>
        private GameObject YaoQingPool()
        {
            GameObject getObj = null;
            for (int i = 0; i < yaoQingList.Count; i++)
            {
                GameObject item = yaoQingList[i];
                if (!item.activeSelf)
                {
                    item.SetActive(true);
                    return item;
                }
            }
            getObj = NGUITools.AddChild(m_HaoYouGrid.gameObject, m_HaoYouItem);
            getObj.SetActive(true);
            yaoQingList.Add(getObj);
            return getObj;
        }

        /// <summary>
        /// Reply to a take: marks the first task with this id as accepted, spends one take and
        /// rebuilds the cards.
        /// </summary>
        public void RefreshTaskJieQuState(int taskiD)
        {
            if (taskData != null && taskData.RewardTaskDataList != null)
            {
                for (int i = 0; i < taskData.RewardTaskDataList.Count; i++)
                {
                    if (taskData.RewardTaskDataList[i].TaskId == taskiD)
                    {
                        taskData.RewardTaskDataList[i].IsAccess = 1;
                        break;
                    }
                }
                taskData.ReceiveCount--;
                m_XSChallengeNumLabel.text = taskData.ReceiveCount.ToString() + "/4";
                // Falling from 4 to 3 restarts the countdown, which stops at 4, so the next take
                // is due one configured interval from now. Example: an interval of 2 hours sets
                // lastTime to now + 7,200,000 ms.
                if (taskData.ReceiveCount == 3)
                {
                    string[] times = ConfigSystemParam.GetSystemParamByName("XuanShangTaskTime", true).Split(',');
                    lastTime = long.Parse(times[1]) * 60 * 60 * 1000 + Global.GetCorrectLocalTime();
                }
                InitUI(taskData.RewardTaskDataList);
            }
        }

        /// <summary>
        /// Removes the first task with this id and rebuilds the cards; only the task id decides
        /// which entry goes.
        /// </summary>
        public void OtherPlayerRefresh(int roleid, int taskid, string name)
        {
            if(taskData != null && taskData.RewardTaskDataList != null)
            {
                for(int i = 0; i < taskData.RewardTaskDataList.Count; i++)
                {
                    if(taskData.RewardTaskDataList[i].TaskId == taskid)
                    {
                        taskData.RewardTaskDataList.Remove(taskData.RewardTaskDataList[i]);
                        break;
                    }
                }
                InitUI(taskData.RewardTaskDataList);
            }
        }

        /// <summary>
        /// Plays the take animation for taskId. With no cards yet, the id is kept in newTaskId for
        /// InitUI to replay; otherwise a success hint shows and the pending id is cleared.
        /// </summary>
        public void GetNewTaskItem(int taskId)
        {
            if(taskObjList.Count == 0)
            {
                newTaskId = taskId;
                return;
            }
            Super.HintMainText(Localization.Get("STR_JIEQUCHENGGONG6803"));
            newTaskId = 0;
            for(int i = 0; i < taskObjList.Count; i++)
            {
                if(taskObjList[i].activeSelf)
                {
                    // Only active cards are checked, matched by the id after "|" in the name.
                    if (int.Parse(taskObjList[i].name.Split('|')[1]) == taskId)
                    {
                        // The active card is cloned onto the effect panel and the clone, not the
                        // grid card, scales up; the grid card stays in place.
                        GameObject adjustObj = NGUITools.AddChild(m_XiaoGuoPanel, taskObjList[i]);
                        UIGrid m_Award = GetGrid(XSAwardGrid, adjustObj);
                        // The clone's copied reward icons are destroyed and rebuilt through
                        // AddGoodsObj, which gives each new icon its own goods data and tooltip
                        // handler. A missing config yields an empty award list.
                        if (m_Award != null && m_Award.gameObject.transform.childCount > 0)
                        {
                            for (int k = m_Award.gameObject.transform.childCount - 1; k >= 0; k--)
                            {
                                GameObject.DestroyImmediate(m_Award.transform.GetChild(k).gameObject);
                            }
                        }
                        XuanShangTaskVO newXuanShangTaskVO = XuanShangTaskVO.GetXSTaskVO(taskId);
                        string[] newAwardArr = newXuanShangTaskVO == null ? new string[0] :newXuanShangTaskVO.Taskaward.Split('|');
                        for (int j = 0; j < newAwardArr.Length; j++)
                        {
                            if (m_Award != null)
                            {
                                AddGoodsObj(int.Parse(newAwardArr[j].Split(',')[0]), int.Parse(newAwardArr[j].Split(',')[1]), m_Award.gameObject);
                            }
                        }
                        // The tween is enabled and played forward; the one-shot delegate runs
                        // XiaoGuoFinish once when it ends and is then removed.
                        adjustObj.GetComponent<TweenScale>().enabled = true;
                        adjustObj.GetComponent<TweenScale>().PlayForward();
                        EventDelegate myEvent = new EventDelegate(XiaoGuoFinish);
                        myEvent.oneShot = true;
                        EventDelegate.Add(adjustObj.GetComponent<TweenScale>().onFinished, myEvent);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The first child of the effect panel is the finished clone. It is hidden and destroyed, and the refresh
        /// effect plays on its source item in the grid.
        /// </summary>
        void XiaoGuoFinish()
        {
            string str = string.Empty;
            // With no clone left on the panel, str stays empty and no card in the grid matches.
            if (m_XiaoGuoPanel.transform.childCount > 0)
            {
                str = m_XiaoGuoPanel.transform.GetChild(0).name;
                m_XiaoGuoPanel.transform.GetChild(0).gameObject.SetActive(false);
                // Gone as well, so a later take's clone is the first child when its tween ends.
                GameObject.Destroy(m_XiaoGuoPanel.transform.GetChild(0).gameObject);
            }
            if(m_XSTaskGrid.transform.childCount > 0)
            {
                for (int i = 0; i < m_XSTaskGrid.transform.childCount; i++)
                {
                    // The clone's name is the source card's name followed by a suffix starting
                    // with '(', so cutting at '(' finds the source. Example: "B|30(Clone)" gives
                    // "B|30".
                    if (m_XSTaskGrid.transform.GetChild(i).gameObject.name.Equals(str.Split('(')[0]))
                    {
                        GameObject XSTaskWanCheng = GetGameObject("xuanshang_shuaxin", m_XSTaskGrid.transform.GetChild(i).gameObject);
                        if (XSTaskWanCheng != null)
                        {
                            // Turning the effect off and on restarts it; the loop ends only once a
                            // matching card with the effect is found.
                            XSTaskWanCheng.SetActive(false);
                            XSTaskWanCheng.SetActive(true);
                            break;
                        }
                    }
                }
            }            
        }
    }
    #endregion
}
