/*
 * Lists side tasks from TaskManager.ZhiXianTaskDataList that are either claimable or not yet
 * awarded, shows the details of the selected task, and lets the player claim its award or travel
 * to it. ShowZhiXianTaskUI builds pooled rows named "A|NeedTask|TaskId" for claimable tasks and
 * "B|NeedTask|TaskId" for unfinished ones, then selects the first row in sorted name order through
 * ClickTaskItem. ClickTaskItem sets the go button's text, which the button handler later compares
 * to choose between claiming and travelling. InitRightPanel then fills the reward and description
 * panel. Rows and reward icons are pooled and reused by toggling their active state.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.Drawing;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Server;
using Server.Data;
using Server.Tools;
using UnityEngine;
using AldaRix.GameFramework.Logic;

namespace AldaRix.GameEngine
{
    public class ZhiXianTaskUILogic : SelroRel
    {
        /// <summary>
        /// 注册网络通信处理函数: the answer to taking the branch task's award reach the window while it is
        /// open.
        /// </summary>
        protected override void RegisterSocketEvent()
        {
            base.RegisterSocketEvent();
            RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GETZHIXIANTASKAWARD, e => GetRwardBack());
        }

        #region UI组件名

        /// <summary>
        /// Child object names passed to the Get* lookups in InitializeComponent.
        /// </summary>
        private const string GoButton = "GoButton";
        private const string TaskNameLabel = "TaskNameLabel";
        private const string TopLabelValue = "TopLabelValue";
        private const string BottemLabelValue = "BottemLabelValue";
        private const string GoodsNumLabel = "GoodsNumLabel";
        private const string EXPNumLabel = "EXPNumLabel";
        private const string ZhiXianTaskItem = "ZhiXianTaskItem";
        private const string Task = "Task";
        private const string TaskGrid = "TaskGrid";
        private const string ItemAwardGrid = "ItemAwardGrid";
        private const string HasOverSpr = "HasOverSpr";
        #endregion

        #region UI组件变量

        private TMButton m_GoButton;
        private UILabel m_TaskNameLabel;
        private UILabel m_TopLabelValue;
        private UILabel m_BottemLabelValue;
        private UILabel m_GoodsNumLabel;
        private UILabel m_EXPNumLabel;
        /// <summary>
        /// Row template that ZhiXianTaskItemPool clones under m_TaskGrid.
        /// </summary>
        private GameObject m_ZhiXianTaskItem;
        private UIScrollView m_Task;
        private UIGrid m_TaskGrid;
        private UIGrid m_ItemAwardGrid;
        private UISprite m_HasOverSpr;

        #endregion

        /// <summary>
        /// Reward icons are pooled here and are hidden, not destroyed, when another task is shown.
        /// </summary>
        private List<GoodsIcon> goodsIconList = new List<GoodsIcon>();//奖励物品图标列表
        /// <summary> 任务表物体名列表 </summary>
        private List<string> itemObjnameList = new List<string>();
        /// <summary>
        /// 当前选择的任务Item
        /// </summary>
        private GameObject currItem = null;

        /// <summary>
        /// 任务Item列表
        /// </summary>
        private List<GameObject> TaskList = new List<GameObject>();//任务表物体列表
        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_ZhiXianTaskUI;
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }

        public override void Open()
        {
            // Reopening closes the current instance first, so the layout reloads and the rows are
            // rebuilt.
            if (isOpen())
            {
                Close();
            }

            base.Open();
            m_nWindowAllColse = true;            

            LoadUIByPath(UIConst.UI_ZhiXianTask_Path);

            OpenForm();
        }

        public override void Close()
        {
            base.Close();
        }

        /// <summary>
        /// On failure the window closes without binding. The go button handler refuses while the
        /// leader is in the ChuanGong action state, then branches on the button's current text set
        /// by ClickTaskItem. The claim text sends GetZhiXianTaskAward with the task ID from the
        /// selected row's name. The go text marks ZhiXian as the current task. For ZhiXianType 1 it
        /// closes windows and opens TaskLink's window, or the team-create window for task types 70,
        /// 150 and 151 when Faction is 0 or less. For ZhiXianType 0 it paths to the first
        /// SelfTarget monster on MapCode1, waiting for map loading when leaving ZhanMengLingDi.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }
            m_GoButton = GetTMButton(GoButton);
            m_TaskNameLabel = GetLabel(TaskNameLabel);
            m_TopLabelValue = GetLabel(TopLabelValue);
            m_BottemLabelValue = GetLabel(BottemLabelValue);
            m_GoodsNumLabel = GetLabel(GoodsNumLabel);
            m_EXPNumLabel = GetLabel(EXPNumLabel);
            m_ZhiXianTaskItem = GetGameObject(ZhiXianTaskItem);
            m_Task = GetUIScrollView(Task);
            m_TaskGrid = GetGrid(TaskGrid);
            m_ItemAwardGrid = GetGrid(ItemAwardGrid);
            m_HasOverSpr = GetSprite(HasOverSpr);

            m_GoButton.MouseLeftButtonUp = (s) =>
            {
                //若玩家此时正在传功中，提示领取奖励时无法前任任务
                if (PlayZone.GetInstance().scene != null
                    && PlayZone.GetInstance().scene.Leader != null
                    && PlayZone.GetInstance().scene.Leader.RoleAction != null
                    && PlayZone.GetInstance().scene.Leader.RoleAction.GetCurrentState() == ActionState.ChuanGong)
                {

                    AldaRix.GameFramework.Logic.Super.HintMainText(
                      Localization.Get("STR_DANGQIANZHENGZAICHUANDAO2254"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return;
                }
                if (currItem != null)
                {
                    ZhiXianVO vo = ZhiXianVO.GetData(int.Parse(currItem.name.Split('|')[2]));
                    if (m_GoButton.gameObject.GetComponentInChildren<UILabel>().text == Localization.Get("STR_LINGQUJIANGLI2395"))
                    {
                        GameInstance.Game.GetZhiXianTaskAward((int.Parse(currItem.name.Split('|')[2])));
                    }
                    else if (m_GoButton.gameObject.GetComponentInChildren<UILabel>().text == Localization.Get("STR_TASK_MAINTASK_GOTASK"))
                    {
                        TaskManager.CurrDoTask = TaskClasses.ZhiXian;
                        if (vo.ZhiXianType == 1)
                        {
                            Close();
                            if (GameUIFrameLogic.GetInstance().m_iPublicTopUILogic != null
                                   && GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.isOpen())
                            {
                                GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.Close();
                            }

                            if (GameUIFrameLogic.GetInstance().m_iPublicUILogic != null
                                && GameUIFrameLogic.GetInstance().m_iPublicUILogic.isOpen())
                            {
                                GameUIFrameLogic.GetInstance().m_iPublicUILogic.Close();
                            }

                            if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.ZhanMengLingDi && vo.ID == 4100)
                            {
                                SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_LEAVEHOME, Global.Data.roleData.RoleID.ToString()); //离开领地
                            }
                            else
                            {
                                //战盟链接
                                if (vo.TaskType == 70 || vo.TaskType == 150 || vo.TaskType == 151)
                                {
                                    if (Global.Data.roleData.Faction <= 0)
                                    {
                                        //未加入战盟
                                        TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamCreate, true, true, true, true);
                                    }
                                    else
                                    {
                                        //已有战盟
                                        TMUITool.UI((E_UIWindows_Type)vo.TaskLink, true, true, true, true);
                                    }
                                }
                                else
                                {
                                    TMUITool.UI((E_UIWindows_Type)vo.TaskLink, true, true, true, true);
                                }
                            }
                        }
                        else if (vo.ZhiXianType == 0)
                        {//寻路后点击NPC
                            Global.TmpZhiXianTaskId = vo.ID;
                            //战盟领地 需要特殊处理
                            if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.ZhanMengLingDi)
                            {
                                SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_LEAVEHOME, Global.Data.roleData.RoleID.ToString()); //离开领地
                                //加载等待界面
                                SelroRel loadingInstance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoadingMapUI);
                                LoadingMapUILogic logic = loadingInstance as LoadingMapUILogic;
                                if (logic != null)
                                {
                                    logic.SetFinishCallBack(delegate
                                    {
                                        //加载完毕后更新目标信息
                                        ZhiXianVO zhixianVO = ZhiXianVO.GetData(vo.ID);
                                        Point pt;
                                        int nMapCode = 0;
                                        pt = ConfigMap.GetMonsterPointByID(zhixianVO.MapCode1, int.Parse(zhixianVO.SelfTarget.Split(',')[0]));
                                        nMapCode = zhixianVO.MapCode1;
                                        Global.Data.TargetNpcID = int.Parse(zhixianVO.SelfTarget.Split(',')[0]);
                                        if (pt.X == -1 || pt.Y == -1)
                                        {
                                            GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox,
                                                              Server.Tools.StringUtil.substitute(
                                                                  Localization.Get("STR_LUJINGXINXIGESHI2884")), 0);
                                        }
                                        else
                                        {
                                            if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.WorldMap)
                                            {
                                                Global.Data.GameScene.AutoFindRoad(nMapCode, pt, 0, ExtActionTypes.EXTACTION_KILLMONSTER);
                                            }
                                            else
                                            {
                                                //地图副本不能跳转
                                                AldaRix.GameFramework.Logic.Super.HintMainText(
                                                    Localization.Get("STR_DANGQIANDITUBUNENG6280"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                                            }
                                        }
                                    });
                                    return;
                                }
                            }
                            //否则 关闭界面，直接更新目标信息
                            int targetMapCode = 0;
                            Point ptfrist;
                            ptfrist = ConfigMap.GetMonsterPointByID(vo.MapCode1, int.Parse(vo.SelfTarget.Split(',')[0]));
                            targetMapCode = vo.MapCode1;
                            if (ptfrist.X == -1 || ptfrist.Y == -1)
                            {
                                GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox,
                                                  Server.Tools.StringUtil.substitute(
                                                      Localization.Get("STR_LUJINGXINXIGESHI2884")), 0);
                            }
                            else
                            {
                                Close();
                                if (GameUIFrameLogic.GetInstance().m_iPublicTopUILogic != null
                                  && GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.isOpen())
                                {
                                    GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.ClosePublic();
                                }

                                if (GameUIFrameLogic.GetInstance().m_iPublicUILogic != null
                                    && GameUIFrameLogic.GetInstance().m_iPublicUILogic.isOpen())
                                {
                                    GameUIFrameLogic.GetInstance().m_iPublicUILogic.ClosePublic();
                                }


                                if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.WorldMap)
                                {
                                    Global.Data.GameScene.AutoFindRoad(targetMapCode, ptfrist, 0, ExtActionTypes.EXTACTION_KILLMONSTER);
                                }
                                else
                                {
                                    //地图副本不能跳转
                                    AldaRix.GameFramework.Logic.Super.HintMainText(
                                        Localization.Get("STR_DANGQIANDITUBUNENG6280"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                                }
                            }
                        }
                    }
                }
            };
            ShowZhiXianTaskUI();
        }
        /// <summary>
        /// Runs after loading. When the task window is open, this window's depth is set 100 above
        /// it so it draws on top.
        /// </summary>
        protected override void OnUILoadFinish(bool bSuccess)
        {
            TaskUILogic uiTaskLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskUI) as TaskUILogic;
            //在任务UI之上显示
            if (uiTaskLogic != null && uiTaskLogic.isOpen())
            {
                WindowDepth = uiTaskLogic.WindowDepth + 100;
            }
        }
        /// <summary>
        /// 显示支线任务界面
        /// </summary>
        public void ShowZhiXianTaskUI()
        {
            // Resets both the name list and the rows, so each call rebuilds the list from current
            // task data.
            itemObjnameList.Clear();
            for (int i = 0; i < TaskList.Count; i++)
            {
                if (TaskList[i].activeSelf)
                {
                    TaskList[i].SetActive(false);
                }
            }
            GameObject tempObj = null;
            if (TaskManager.ZhiXianTaskDataList == null)
            {
                // With no data, the rows stay hidden and nothing is selected.
                return;
            }
            for (int i = 0; i < TaskManager.ZhiXianTaskDataList.Count; i++)
            {
                // Claimable tasks get an A prefix and unfinished ones a B prefix. Tasks already
                // awarded get no row.
                if (TaskManager.CanGetAward(TaskManager.ZhiXianTaskDataList[i].TaskId))
                {
                    
                    ZhiXianVO vo = ZhiXianVO.GetData(TaskManager.ZhiXianTaskDataList[i].TaskId);
                    if (vo == null)
                    {
                        continue;
                    }
                    GameObject taskItemTemp = ZhiXianTaskItemPool();
                    // The row is first named with B and renamed with A below, so only the A name
                    // remains.
                    taskItemTemp.name = "B|" + vo.NeedTask + "|" + TaskManager.ZhiXianTaskDataList[i].TaskId.ToString();
                    UILabel taskItemTempLabel = GetLabel("TaskLabel", taskItemTemp);
                    taskItemTempLabel.text = vo.TaskTitle;
                    UISprite tempSpr = GetSprite("OverSpr", taskItemTemp);
                    tempSpr.gameObject.SetActive(false);
                    GetSprite("ChooseSpr", taskItemTemp).gameObject.SetActive(false);
                    taskItemTemp.name = "A|" + vo.NeedTask + "|" + TaskManager.ZhiXianTaskDataList[i].TaskId.ToString();
                    // Every row uses ClickTaskItem, so a click derives the selection and the right
                    // panel from the row's name.
                    UIEventListener.Get(taskItemTemp).onClick = this.ClickTaskItem;
                }
                else if (!TaskManager.YiJingGetAward(TaskManager.ZhiXianTaskDataList[i].TaskId))
                {
                    ZhiXianVO vo = ZhiXianVO.GetData(TaskManager.ZhiXianTaskDataList[i].TaskId);
                    if (vo == null)
                    {
                        continue;
                    }
                    GameObject taskItemTemp = ZhiXianTaskItemPool();
                    taskItemTemp.name = "B|" + vo.NeedTask + "|" + TaskManager.ZhiXianTaskDataList[i].TaskId.ToString();
                    UILabel taskItemTempLabel = GetLabel("TaskLabel", taskItemTemp);
                    taskItemTempLabel.text = vo.TaskTitle;
                    UISprite tempSpr = GetSprite("OverSpr", taskItemTemp);
                    tempSpr.gameObject.SetActive(false);
                    GetSprite("ChooseSpr", taskItemTemp).gameObject.SetActive(false);
                    tempSpr.gameObject.SetActive(false);
                    UIEventListener.Get(taskItemTemp).onClick = this.ClickTaskItem;  
                }
                // Fallback: when the data list has entries but no row ends up active, the
                // previously selected row is passed to ClickTaskItem again.
                if (currItem != null)
                {
                    tempObj = currItem;
                }
                
            }

           

            if (m_TaskGrid != null)
            {
                m_TaskGrid.Reposition();
            }
            if (m_TaskGrid != null && m_TaskGrid.transform.childCount > 0)
            {
                if (m_TaskGrid != null && m_TaskGrid.transform.childCount > 0)
                {
                    for (int i = 0; i < m_TaskGrid.transform.childCount; i++)
                    {
                        if (m_TaskGrid.transform.GetChild(i).gameObject.activeSelf)
                        {
                            itemObjnameList.Add(m_TaskGrid.transform.GetChild(i).name);
                        }
                    }
                }
                // The default sort compares names as text. A rows therefore come before B rows,
                // and within a prefix NeedTask values compare character by character, so "B|12|7"
                // sorts before "B|3|2".
                itemObjnameList.Sort();
                if (itemObjnameList.Count > 0)
                {
                    for (int i = 0; i < itemObjnameList.Count; i++)
                    {
                        {
                            // Finds the grid child whose name matches the first sorted name and
                            // makes it the selection.
                            if (m_TaskGrid.transform.GetChild(i).name.Equals(itemObjnameList[0]))
                            {
                                tempObj = m_TaskGrid.transform.GetChild(i).gameObject;
                                break;
                            }
                        }
                    }
                }
            }
            // A null argument leaves the current selection and the right panel unchanged.
            ClickTaskItem(tempObj);
        }
        /// <summary>
        /// 支线任务列表池
        /// </summary>
        GameObject ZhiXianTaskItemPool()
        {
            // Reactivates the first hidden row. If there is none, it clones m_ZhiXianTaskItem
            // under m_TaskGrid and adds the clone to TaskList.
            GameObject item = null;
            for (int i = 0; i < TaskList.Count; i++)
            {
                if (!TaskList[i].activeSelf)
                {
                    TaskList[i].SetActive(true);
                    return TaskList[i];
                }
            }
            item = NGUITools.AddChild(m_TaskGrid.gameObject, m_ZhiXianTaskItem);
            item.SetActive(true);
            TaskList.Add(item);
            return item;
        }


        /// <summary>
        /// 点击某一个支线任务
        /// </summary>
        public void ClickTaskItem(GameObject obj)
        {
            if (obj != null)
            {
                // The third '|' field of the row name is the task ID; for example, "A|3|105" gives
                // 105.
                int taskID = int.Parse(obj.name.Split('|')[2]);
                ZhiXianVO vo = ZhiXianVO.GetData(taskID);
                // If the task's type has no data, the click only shows a hint and the previous
                // selection stays.
                if (!TaskManager.HaveTaskTypeData(vo.TaskType))
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(
                        Localization.Get("STR_RENWUWEIKAIQI6805"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return;
                }
                //把前面选择的任务Item的选中状态去掉
                if (currItem != null)
                {
                    // Clears the previous row's ChooseSpr so only one row shows it at a time.
                    GetSprite("ChooseSpr", currItem).gameObject.SetActive(false);
                }
                currItem = obj;
                GetSprite("ChooseSpr", currItem).gameObject.SetActive(true);
                //做任务按钮的显示
                if (TaskManager.CanGetAward(vo.ID))
                {
                    // The go button handler compares against these button texts, so changing one
                    // string here changes which action a click takes.
                    m_GoButton.Text = Localization.Get("STR_LINGQUJIANGLI2395");
                    m_GoButton.isEnabled = true;
                    m_HasOverSpr.gameObject.SetActive(false);
                }
                else if (TaskManager.YiJingGetAward(vo.ID))
                {
                    // For an already awarded task, the button is disabled and the finished sprite
                    // is shown.
                    m_GoButton.Text = Localization.Get("STR_TASK_DAILYTASK_ALREAD_GET");
                    m_GoButton.isEnabled = false;
                    m_HasOverSpr.gameObject.SetActive(true);
                }
                else
                {
                    m_GoButton.Text = Localization.Get("STR_TASK_MAINTASK_GOTASK");
                    m_GoButton.isEnabled = true;
                    m_HasOverSpr.gameObject.SetActive(false);
                }
                InitRightPanel(obj);
            }
        }

        public void InitRightPanel(GameObject obj)
        {
            if (obj != null)
            {
                int taskID = int.Parse(obj.name.Split('|')[2]);
                ZhiXianVO vo = ZhiXianVO.GetData(taskID);
                if (vo != null)
                {
                    // Hides all reward icons first; GoodIconPool then reactivates as many as this
                    // task's rewards need.
                    foreach (GoodsIcon item in goodsIconList)
                    {
                        if (item.gameObject.activeSelf)
                        {
                            item.gameObject.SetActive(false);
                        }
                    }
                    //1、物品id,数量|
                    if (!String.IsNullOrEmpty(vo.Reward))
                    {
                        // Reward is a list of "id,count" pairs separated by '|'. "1001,2|1002,5"
                        // adds two icons, and a piece without a comma is skipped.
                        string[] goodsStr = vo.Reward.Split('|');
                        for (int j = 0; j < goodsStr.Length; j++)
                        {
                            if (goodsStr[j].IndexOf(',') != -1)
                            {
                                AddGoodsObj(int.Parse(goodsStr[j].Split(',')[0]), int.Parse(goodsStr[j].Split(',')[1]));
                            }
                        }
                    }
                    //职业奖励物品
                    if (!String.IsNullOrEmpty(vo.OccReward))
                    {
                        string[] goodsStr = vo.OccReward.Split('|');
                        // OccReward holds one '|'-separated entry per occupation, indexed by the
                        // role's Occupation value; Occupation 2 uses the third entry.
                        List<GoodsData> datalist = GoodsManager.GetDummyGoodsDataList(goodsStr[Global.Data.roleData.Occupation]);
                        foreach (GoodsData data in datalist)
                        {
                            GoodsIcon item = GoodIconPool();
                            item.SetIconParent(m_ItemAwardGrid.transform);
                            item.goodsData = data;
                            int ownedCount = GoodsManager.GetTotalGoodsCountByID(data.GoodsID);
                            // The tip shows the goods as owned by another role, unlike
                            // AddGoodsObj, which uses SysGifts.
                            item.OnMouseButtonUp = delegate(GameObject s)
                                       {
                                           TMTools.ShowTip(item, TipTypes.GoodsText,
                                                    GoodsOwnerTypes.OtherRole, data,
                                                    true);
                                       };


                        }
                        m_ItemAwardGrid.Reposition();
                    }

                    m_TaskNameLabel.text = vo.TaskName;
                    // Progress is clamped to NeedValue before formatting. Progress 12 with
                    // NeedValue 10 shows 10; progress 4 shows 4.
                    m_TopLabelValue.text = string.Format(vo.TasDes, TaskManager.GetTaskOverValue(vo.ChengJiuType) <= vo.NeedValue ? TaskManager.GetTaskOverValue(vo.ChengJiuType) : vo.NeedValue);
                    // Default text, replaced below by the description of the first task whose
                    // PreFixId equals this task's ID.
                    m_BottemLabelValue.text = Localization.Get("STR_KONG6806");
                    ListView<ZhiXianVO> list = ZhiXianVO.GetAllData();
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i].PreFixId == vo.ID)
                        {
                            m_BottemLabelValue.text = string.Format(list[i].TasDes, TaskManager.GetTaskOverValue(list[i].ChengJiuType) <= list[i].NeedValue ? TaskManager.GetTaskOverValue(list[i].ChengJiuType) : list[i].NeedValue);
                            break;
                        }
                    }
                    m_GoodsNumLabel.text = vo.GoldAward.ToString();
                    m_EXPNumLabel.text = vo.ExpAward.ToString();
                    // A gold or exp amount of 0 or less hides that label's parent.
                    if (vo.GoldAward <= 0)
                    {
                        m_GoodsNumLabel.transform.parent.gameObject.SetActive(false);
                    }
                    else
                    {
                        m_GoodsNumLabel.transform.parent.gameObject.SetActive(true);
                    }

                    if (vo.ExpAward <= 0)
                    {
                        m_EXPNumLabel.transform.parent.gameObject.SetActive(false);
                    }
                    else
                    {
                        m_EXPNumLabel.transform.parent.gameObject.SetActive(true);
                    }
                    // Positions depend on the other amount. With both shown, gold sits at x -55
                    // and exp at x 96; a lone amount is placed at x 25.
                    if (vo.ExpAward > 0)
                    {
                        m_GoodsNumLabel.transform.parent.localPosition = new Vector3(-55, -54, 0);
                    }
                    else
                    {
                        m_GoodsNumLabel.transform.parent.localPosition = new Vector3(25, -54, 0);
                    }
                    if (vo.GoldAward > 0)
                    {
                        m_EXPNumLabel.transform.parent.localPosition = new Vector3(96, -54, 0);
                    }
                    else
                    {
                        m_EXPNumLabel.transform.parent.localPosition = new Vector3(25, -54, 0);
                    }
                }
            }

        }
        /// <summary>
        /// Builds a GoodsData with the given ID and count, Binding 1 and TipType 1, and adds it
        /// through the icon pool. The grid is repositioned after each icon.
        /// </summary>
        public void AddGoodsObj(int goodId, int num)
        {
            GoodsIcon item = GoodIconPool();
            item.SetIconParent(m_ItemAwardGrid.transform);
            GoodsData gd = new GoodsData();
            gd.GoodsID = goodId;
            gd.GCount = num;
            gd.Binding = 1;
            item.goodsData = gd;
            item.TipType = 1;
            item.OnMouseButtonUp = delegate(GameObject s)
            {
                TMTools.ShowTip(item, TipTypes.GoodsText,
                         GoodsOwnerTypes.SysGifts, gd,
                         true);
            };
            m_ItemAwardGrid.Reposition();
        }
        /// <summary>
        /// 显示物品图标池
        /// </summary>
        private GoodsIcon GoodIconPool()
        {
            // Reactivates the first hidden icon. If there is none, it creates one with
            // GetGoodsIcon(null) and adds it to the pool; callers set its parent afterwards.
            GoodsIcon item = null;
            for (int i = 0; i < goodsIconList.Count; i++)
            {
                GoodsIcon currItem = goodsIconList[i];
                if (!currItem.gameObject.activeSelf)
                {
                    currItem.gameObject.SetActive(true);
                    return currItem;
                }
            }
            item = GetGoodsIcon(null);
            goodsIconList.Add(item);
            return item;

        }

        public void GetRwardBack()
        { 
        
        }
    }
}
