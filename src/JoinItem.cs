/*
 * Renders one row of the joining list from a JoinItemData. SetData chooses the labels, icon and
 * button text by the entry's type, and UpdateOneSec refreshes the elapsed sign-up timer for the
 * three queued activity types. The button click handler, wired in Start, either acts on a reward
 * task or opens the entry's window. SetData must run before a click or timer tick reads mData; for
 * RewardTask rows it also stores taskData and taskVO, which the click handler uses.
 */
using UnityEngine;
using AldaRix.UIEngine;
using Server.Data;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using System;
using AldaRix.Common;
using Server;

public class JoinItem : MonoBehaviour {
    public UILabel nameLb;
    public UILabel timeLb;
    public UILabel contentLb1;
    public UILabel contentLb2;
    public UILabel hintLb;
    public TMButton goToBtn;
    public ShowNetImage iconNetImg;

    /// <summary>
    /// Set only by SetData; while it is null, UpdateOneSec does nothing.
    /// </summary>
    private JoinItemData mData;
    /// <summary>
    /// For reward tasks this is AddTime plus the refresh interval, or 0 when AddTime is 0.
    /// </summary>
    private long lastTime;

    /// <summary>
    /// Filled only for RewardTask entries; other types leave whatever an earlier SetData stored.
    /// </summary>
    private XuanShangTaskVO taskVO;
    private RewardTaskData taskData;

    public JoinItemData Data
    {
        get
        {
            return mData;
        }
    }

    void Start()
    {
        // Assigned with =, so it replaces any handler already on the button; mData is read at
        // click time, so a later SetData changes what the click does.
        goToBtn.MouseLeftButtonUp = delegate(GameObject e)
        {
            if (mData.type == JoinItemType.RewardTask)
			{
                // Status 0 starts the task with the config ID and the local role id, then calls
                // TMUITool.UI for the joining window with false as its second argument, where the
                // other branches pass true.
                if (taskData.TaskStatus == 0)
				{
					AldaRix.GameEngine.XuanShangTaskUILogic.DOTask(taskVO.ID,Global.Data.RoleID);
					TMUITool.UI(E_UIWindows_Type.E_UIWindows_Joining, false, false, true, true);
                }
                else if (taskData.TaskStatus == 1)
                {
                    // Status 1 opens the entry's window and, if the task window is open after
                    // that, calls its ShowXuanShangTaskUI with null; any other status does nothing
                    // on click.
                    TMUITool.UI(mData.windowType, true, true, true, true);
                    TaskUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskUI) as TaskUILogic;
                    if (logic != null && logic.isOpen())
                    {
                        logic.ShowXuanShangTaskUI(null);
                    }
                }
            }
            else
            {
                // Non-task entries just open the window stored with the entry.
                TMUITool.UI(mData.windowType, true, true, true, true);
            }       
        };
    }
    void OnRewardGet()
    {
        AldaRix.GameEngine.Network.GameInstance.Game.GetXuanShangTaskReward(taskData.RoleId, taskData.TaskId);
    }

    public void SetData(JoinItemData data)
    {
        // Stored first so the UpdateOneSec calls inside the switch already see the new type.
        mData = data;
        switch (data.type)
        {
            case JoinItemType.RewardTask:
                taskData = data.data as RewardTaskData;
                // Example: AddTime 5,000 with a refresh interval of 7,200,000 gives 7,205,000.
                lastTime = taskData.AddTime == 0 ? 0 : taskData.AddTime + JoiningDataManager.RewardRefreshTime;
                nameLb.text = Localization.Get("STR_XUANSHANGRENWU1590");
                iconNetImg.ShowImage("NetImages/GameRes/MU2Images/JoinUI/Icon_BianNianShi.png");
                hintLb.text = string.Empty;
                timeLb.text = string.Empty;

                // Statuses other than 0 or 1 leave the button text from the prefab or an earlier
                // call.
                if (taskData.TaskStatus == 0)
                {
                    goToBtn.Label.text = Localization.Get("STR_TASK_MAINTASK_GOTASK");
                }
                else if (taskData.TaskStatus == 1)
                {
                    goToBtn.Label.text = Localization.Get("STR_QIANWANGLINGQU6265");
                }

                // The config is looked up by task id; a null result logs an error and leaves both
                // content labels unchanged.
                taskVO = XuanShangTaskVO.GetXSTaskVO(taskData.TaskId);
                if (taskVO != null)
                {
                    // Type 0 shows one line: TargetTest is the format string and the value is
                    // DoingTaskVal1 capped at the integer after the first comma of SelfTarget, so
                    // SelfTarget "x,10" shows 10 for progress 12 and 7 for progress 7; SelfTarget
                    // needs that comma and integer or Split/Parse throws.
                    if (taskVO.XuanShangType == 0)
                    {
                        contentLb1.text = string.Format(taskVO.TargetTest, taskData.DoingTaskVal1 <= int.Parse(taskVO.SelfTarget.Split(',')[1]) ? taskData.DoingTaskVal1 : int.Parse(taskVO.SelfTarget.Split(',')[1]));
                        contentLb2.text = string.Empty;
                    }
                    else 
                    {
                        // Other types split TargetTest on '|' into two templates: index 0 formats
                        // the HelpTarget progress (DoingTaskVal2), index 1 the SelfTarget progress
                        // (DoingTaskVal1), each capped the same way as above.
                        string[] targetTexts = taskVO.TargetTest.Split('|');
                        // When the local role owns the task its own progress goes on the first
                        // line; otherwise the help progress comes first and the owner's second.
                        if (taskData.RoleId == Global.Data.RoleID)
                        {
                            contentLb1.text = string.Format(targetTexts[1], taskData.DoingTaskVal1 <= int.Parse(taskVO.SelfTarget.Split(',')[1]) ? taskData.DoingTaskVal1 : int.Parse(taskVO.SelfTarget.Split(',')[1]));
                            contentLb2.text = string.Format(targetTexts[0], taskData.DoingTaskVal2 <= int.Parse(taskVO.HelpTarget.Split(',')[1]) ? taskData.DoingTaskVal2 : int.Parse(taskVO.HelpTarget.Split(',')[1]));
                        }
                        else
                        {
                            contentLb1.text = string.Format(targetTexts[0], taskData.DoingTaskVal2 <= int.Parse(taskVO.HelpTarget.Split(',')[1]) ? taskData.DoingTaskVal2 : int.Parse(taskVO.HelpTarget.Split(',')[1]));
                            contentLb2.text = string.Format(targetTexts[1], taskData.DoingTaskVal1 <= int.Parse(taskVO.SelfTarget.Split(',')[1]) ? taskData.DoingTaskVal1 : int.Parse(taskVO.SelfTarget.Split(',')[1]));
                        }
                    } 
                }
                else
                {
                    Debug.LogError("找不到悬赏任务ID=" + taskData.TaskId);
                }
                break;

            // The three queued activity types share one layout: cleared texts, a fixed name and
            // hint, the activity icon, and an immediate UpdateOneSec so the timer shows without
            // waiting a tick.
            case JoinItemType.BingHuo:
                timeLb.text = string.Empty;
                contentLb1.text = string.Empty;
                contentLb2.text = string.Empty;
                nameLb.text = Localization.Get("STR_BINGHUOZHANGE4979");
                hintLb.text = Localization.Get("STR_ZHENGZAIPIPEIZHONG702");
                iconNetImg.ShowImage("NetImages/GameRes/MU2Images/JoinUI/Icon_HuoDong.png");
                UpdateOneSec();
                break;
            case JoinItemType.TieXueLuJing:
                timeLb.text = string.Empty;
                contentLb1.text = string.Empty;
                contentLb2.text = string.Empty;
                nameLb.text = Localization.Get("STR_TIEXUELUJING542");
                hintLb.text = Localization.Get("STR_ZHENGZAIPIPEIZHONG702");
                iconNetImg.ShowImage("NetImages/GameRes/MU2Images/JoinUI/Icon_HuoDong.png");
                UpdateOneSec();
                break;

            case JoinItemType.DragonBattle:
                timeLb.text = string.Empty;
                contentLb1.text = string.Empty;
                contentLb2.text = string.Empty;
                nameLb.text = Localization.Get("STR_ZHENGZHANLONGBAO5129");
                hintLb.text = Localization.Get("STR_ZHENGZAIPIPEIZHONG702");
                iconNetImg.ShowImage("NetImages/GameRes/MU2Images/JoinUI/Icon_HuoDong.png");
                UpdateOneSec();
                break;

            // data.data must be a CopyTeamData here; the name comes from the FuBenVO config, and
            // if that lookup fails nameLb keeps its old text; no timer runs for this type.
            case JoinItemType.DuoRenFuBen:
                timeLb.text = string.Empty;
                CopyTeamData dungeonData = data.data as CopyTeamData;
                FuBenVO fuBenVo = FuBenVO.GetFuBenVOById(dungeonData.FuBenId);
                if (fuBenVo != null)
                {
                    nameLb.text = fuBenVo.CopyName;
                }
                else
                {
                    Debug.LogError("找不到副本ID=" + dungeonData.FuBenId);
                }
                hintLb.text = Localization.Get("STR_ZUDUIZHONG6266");
                contentLb1.text = string.Empty;
                contentLb2.text = string.Empty;
                iconNetImg.ShowImage("NetImages/GameRes/MU2Images/JoinUI/Icon_FuBen.png");
                break;
        }
    }

    /// <summary>
    /// Called once per second by JoiningUILogic for every row and once from SetData; shows seconds
    /// since the matching manager's SignUpTime, using the minutes form below 3600 s and the hours
    /// form from then on, e.g. 125,000 elapsed gives 125 s via FormatSecsMS and 3,700,000 gives
    /// 3700 s via FormatSecs2.
    /// </summary>
    public void UpdateOneSec()
    {
        if (mData != null)
        {
            switch (mData.type)
            {
                // RewardTask and DuoRenFuBen rows have no timer, so their time label stays as
                // SetData left it.
                case JoinItemType.RewardTask:
                    break;
                case JoinItemType.BingHuo:
                    // Dividing the difference by 1000 truncates to whole seconds.
                    long timeSec0 = (Global.GetCorrectLocalTime() - WangZheXiaGuManager.SignUpTime) / 1000;
                    if (timeSec0 < 60 * 60)
                    {
                        timeLb.text = UIHelper.FormatSecsMS(timeSec0, "00:00");
                    }
                    else
                    {
                        timeLb.text = UIHelper.FormatSecs2(timeSec0, "01:00:00");
                    }
                    timeLb.color = TMUITool.HexToColorEx(0x3eb431);
                    break;
                case JoinItemType.TieXueLuJing:
                    long timeSec1 = (Global.GetCorrectLocalTime() - TieXueLuJingManager.SignUpTime) / 1000;
                    if (timeSec1 < 60 * 60)
                    {
                        timeLb.text = UIHelper.FormatSecsMS(timeSec1, "00:00");
                    }
                    else
                    {
                        timeLb.text = UIHelper.FormatSecs2(timeSec1, "01:00:00");
                    }
                    timeLb.color = TMUITool.HexToColorEx(0x3eb431);
                    break;
                case JoinItemType.DragonBattle:
                    long timeSec2 = (Global.GetCorrectLocalTime() - DragonBattleManager.SignUpTime) / 1000;
                    if (timeSec2 < 60 * 60)
                    {
                        timeLb.text = UIHelper.FormatSecsMS(timeSec2, "00:00");
                    }
                    else
                    {
                        timeLb.text = UIHelper.FormatSecs2(timeSec2, "01:00:00");
                    }
                    timeLb.color = TMUITool.HexToColorEx(0x3eb431);
                    break;
                case JoinItemType.DuoRenFuBen:
                    break;
            }
        }
    }
}
