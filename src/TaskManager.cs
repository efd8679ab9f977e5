/*
 * Keeps the client's view of a role's quests in one static class. It provides lookups over the
 * role's in-progress task list and chapter completion records, and tracks daily repeatable rounds.
 * It also caches lists for side quests, SYSJ tasks and XuanShang tasks. GetMaxDailyTaskNum adds a
 * same-day extra count to a per-class base, and the round-check methods combine that cap with the
 * class's DailyTaskData record to get the next round number and whether another round is allowed.
 * Cached lists are static state, replaced through property setters or patched in place, and
 * changes refresh the mini task panel or task window only while that UI is open.
 */
using System;
using ProtoBuf;
using Server.Data;
using System.Collections.Generic;
using Server.Tools;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using AldaRix.GameEngine;


public class TaskManager
{
    public TaskManager()
    {
    }
    /// <summary>
    /// These base caps are what GetMaxDailyTaskNum starts from before adding the day's extra count.
    /// </summary>
    const int MaxLieShaDailyNum = 10;//猎杀任务的展示日常次数。每天最多显示10次开启开启
    const int MaxLieShaDailyNumForVIP = 15;//VIP猎杀任务的展示日常次数。每天最多显示15次开启开启
    const int MaxWuXueDailyNum = 10;//武学的展示日常次数。每天最多显示10次开启
    const int MaxJunGongDailyNum = 6;//军功的展示日常次数。每天最多显示6次开启
    const int MaxMoZuShiLiDailyNum = 1;//魔族势力的展示日常次数。每天最多1次开启开启
    const int MaxBangHuiDailyNum = 10;//帮会的展示日常次数。每天最多显示10次开启
    public const int MaxMURiChangDailyNum = 10;//m幕日常的展示日常次数，进入幕界的次数增加日常完成次数
    public const int MaxMUTaoFaDailyNum = 5;//幕讨伐开启的日常次数;

    //时空试炼试练任务缓存的任务数据
    private static List<BangHuiDailyTaskShareData> _zhanMengTaskList = new List<BangHuiDailyTaskShareData>();



    public static TaskClasses CurrDoTask = TaskClasses.TASK_CLASS_STORY;

    /// <summary>
    /// Only story-class tasks move CompletedMainTaskID, which GetChapterState compares against a
    /// chapter's EndTaskID. Tasks of other classes are ignored.
    /// </summary>
    static public void UpdateCompleteTaskID(int taskID)
    {
        if (TaskVOLogic.GetTaskClassByID(taskID) == (int)TaskClasses.TASK_CLASS_STORY)
            Global.Data.roleData.CompletedMainTaskID = taskID;
    }

    /// <summary>
    /// Parses a "name|forge|quality" string, e.g. "Sword|5|3" gives goodsName "Sword", forge_level
    /// 5 and quality 3. Empty input or fewer than three fields leaves the whole string as the name
    /// with both numbers 0. Fields after the third are ignored.
    /// </summary>
    static public void ParsePropNameInfo(string propName, out string goodsName,
        out int forge_level, out int quality)
    {
        goodsName = propName;
        forge_level = 0;
        quality = 0;

        if (string.IsNullOrEmpty(propName))
            return;

        string[] fields = propName.Split('|');
        if (null == fields || fields.Length < 3)
            return;

        goodsName = fields[0];
        forge_level = Global.SafeConvertToInt32(fields[1]);
        quality = Global.SafeConvertToInt32(fields[2]);
    }

    /// <summary>
    /// Returns the first in-progress entry whose DoingTaskID matches, or null when the list is
    /// missing or has no match.
    /// </summary>
    static public TaskData GetTaskDataByID(int id)
    {
        if (null == Global.Data.roleData.TaskDataList)
            return null;

        for (int n = 0; n < Global.Data.roleData.TaskDataList.Count; n++)
        {
            if (id == Global.Data.roleData.TaskDataList[n].DoingTaskID)
                return Global.Data.roleData.TaskDataList[n];
        }

        return null;
    }

    /// <summary>
    /// Resolves each in-progress task through the TaskVO config and returns the first one whose
    /// configured TaskClass equals taskType. Tasks with no config entry are skipped.
    /// </summary>
    static public TaskData GetTaskDataByTaskType(int taskType)
    {
        if (null == Global.Data.roleData.TaskDataList)
            return null;

        for (int n = 0; n < Global.Data.roleData.TaskDataList.Count; n++)
        {
            TaskVO m_taskVO = ConfigVO<TaskVO>.Instance.GetData(Global.Data.roleData.TaskDataList[n].DoingTaskID);
            if (m_taskVO != null && m_taskVO.TaskClass == taskType)
                return Global.Data.roleData.TaskDataList[n];
        }

        return null;
    }

    /// <summary>
    /// Appends without checking for an existing record of the same chapter, so a chapter finished
    /// twice has two entries. GetChapterState then returns the later one.
    /// </summary>
    static public void ProcessFinishChaper(int chapterID, long timeStamp)
    {
        FinishChapterData finishChapterData = new FinishChapterData();
        finishChapterData.ChapterID = chapterID;
        finishChapterData.Timestamp = timeStamp;

        if (null == Global.Data.roleData.FinishChapterDatas)
            Global.Data.roleData.FinishChapterDatas = new List<FinishChapterData>();

        Global.Data.roleData.FinishChapterDatas.Add(finishChapterData);
    }

    /// <summary>
    /// True only when the star value is in the received-reward list. A missing list counts as
    /// nothing received.
    /// </summary>
    static public bool HasGetStarAward(int star)
    {
        if (Global.Data.roleData.HasGotDailTaskRewardList == null)
            return false;
        if (Global.Data.roleData.HasGotDailTaskRewardList.Contains(star))
            return true;

        return false;
    }

    /// <summary>
    /// showLeft and showRight are only ever set to true here, apart from showRight being cleared
    /// for the last chapter, so callers must pass them in as false. Returns the matching finish
    /// record (the last one if duplicated), or null when none exists. It also returns null when the
    /// record list is null, and in that case both flags stay as passed.
    /// </summary>
    static public FinishChapterData GetChapterState(int chaperID, ref bool showLeft, ref bool showRight)
    {
        List<FinishChapterData> list = Global.Data.roleData.FinishChapterDatas;

        if (null == list)
            return null;

        FinishChapterData res = null;

        // One pass checks each record against the previous chapter, this chapter and the next
        // chapter at the same time.
        for (int n = 0; n < list.Count; n++)
        {
            if (chaperID - 1 == list[n].ChapterID)
            {
                showLeft = true;
            }

            if (chaperID == list[n].ChapterID)
            {
                res = list[n];
            }

            if (chaperID + 1 == list[n].ChapterID)
            {
                showRight = true;

            }
        }

        // The last chapter never offers a right arrow, even if a later record exists.
        if (chaperID == TaskVOLogic.MaxZhangJieID)
        {
            showRight = false;
        }
        else
        {
            TaskZhangJieVO taskZhangJie = ConfigVO<TaskZhangJieVO>.Instance.GetData(chaperID);
            // The next chapter is also reachable once the main story has passed this chapter's end
            // task. For example, with EndTaskID 120 and CompletedMainTaskID 130, showRight becomes
            // true even with no record for the next chapter.
            if (taskZhangJie.EndTaskID <= Global.Data.roleData.CompletedMainTaskID)
            {
                showRight = true;
            }
        }

        return res;
    }


    /// <summary>
    /// 时空试炼试练任务缓存的任务数据;
    /// </summary>
    public static List<BangHuiDailyTaskShareData> ZhanMengTaskList {
        get {
            return TaskManager._zhanMengTaskList;
        }
        set {
            TaskManager._zhanMengTaskList = value;
        }
    }

    /// <summary>
    /// 所有日常任务;
    /// </summary>
    /// <param name="taskClass"></param>
    /// <returns></returns>
    public static DailyTaskData FindDailyTaskDataByTaskClass(int taskClass) {
        if (null == Global.Data.roleData.MyDailyTaskDataList)
            return null;

        for (int n = 0; n < Global.Data.roleData.MyDailyTaskDataList.Count; n++) {
            if (Global.Data.roleData.MyDailyTaskDataList[n].TaskClass == taskClass)
                return Global.Data.roleData.MyDailyTaskDataList[n];
        }

        return null;
    }

    public static int GetPaoHuanID(TaskVO taskVO) {
        return 1;
    }

    /// <summary>
    /// Extra rounds count only when ExtDayID equals today's DayOfYear from the local clock, and a
    /// negative ExtNum counts as 0. For example, a BOSS-class record with ExtNum 3 on the same day
    /// gives 10 + 3 = 13, or 15 + 3 = 18 for a VIP. Classes not listed return 0.
    /// </summary>
    public static int GetMaxDailyTaskNum(int taskClass, DailyTaskData dailyTaskData) {
        int maxNum = 0;
        int curDayId = DateTime.Now.DayOfYear;
        int extNum = 0;

        if (dailyTaskData != null) {
            if(curDayId == dailyTaskData.ExtDayID) {
                extNum = Math.Max(0, dailyTaskData.ExtNum);
            }
        }

        switch(taskClass) {
            // The VIP branch returns directly and the non-VIP branch falls through to the shared
            // return; both add the same extNum.
            case (int)TaskClasses.TASK_CLASS_BOSS: {
                    if (VipManager.IsVip()) {
                        return MaxLieShaDailyNumForVIP + extNum;
                    } else {
                        maxNum = MaxLieShaDailyNum + extNum;
                    }
                }
                break;
            case (int)TaskClasses.TASK_CLASS_ENDLESS: {
                    maxNum = MaxWuXueDailyNum + extNum;
                }
                break;
            case (int)TaskClasses.TASK_CLASS_EXPLOIT: {
                     maxNum = MaxJunGongDailyNum + extNum;
                }
                break;
            case (int)TaskClasses.TASK_CLASS_POWERBOSS: {
                    maxNum = MaxMoZuShiLiDailyNum + extNum;
                }
                break;
            case (int)TaskClasses.TASK_CLASS_ZHANMENG: {
                    maxNum = MaxBangHuiDailyNum + extNum;
                }
                break;
            case (int)TaskClasses.TASK_CLASS_SYSJ: {
                    // The SYSJ-class cap is read from the "DailyTasksMaxNum" system parameter
                    // instead of a constant.
                    string numStr = ConfigSystemParam.GetSystemParamByName("DailyTasksMaxNum", true);
                    maxNum = Global.SafeConvertToInt32(numStr) + extNum;
                }
                break;
            case (int)TaskClasses.TASK_CLASS_MUZHENG: {
                    maxNum = 5 + extNum;
                }
                break;
            default:
                break;
        }

        return maxNum;
    }

    /// <summary>
    /// Gives the 1-based round now being shown: RecNum + 1, or 1 when there is no daily record.
    /// RecTime is not compared with today here.
    /// </summary>
    public static int GetPaoHuanNum(TaskVO taskVO) {
        if (null == Global.Data.roleData.MyDailyTaskDataList)
            return 1;

        int taskClass = taskVO.TaskClass;
        DailyTaskData dailyTaskData = FindDailyTaskDataByTaskClass(taskClass);
        if (dailyTaskData == null) {
            return 1;
        }

        return dailyTaskData.RecNum + 1;
    }

    public static string GetPaoHuanTaskTitle(TaskVO taskVO, string title) {
        // Fills the localized pattern with the title, the current round from GetPaoHuanNum and the
        // class cap. For example, RecNum 2 with a cap of 10 shows round 3 of 10.
        return StringUtil.substitute(Global.GetLang("{0}（{1}/{2}）"), title, GetPaoHuanNum(taskVO), GetMaxDailyTaskNumByTaskXmlMode(taskVO));
    }

    /// <summary>
    /// True when any in-progress task's configured class equals taskClass. Tasks with no TaskVO
    /// entry are skipped.
    /// </summary>
    public static bool FindPaoHuanTask(int taskClass) {
        if (null == Global.Data.roleData.TaskDataList)
            return false;

        bool find = false;
        for (int n = 0; n < Global.Data.roleData.TaskDataList.Count; n++) {
            TaskVO taskVO = ConfigVO<TaskVO>.Instance.GetData(Global.Data.roleData.TaskDataList[n].DoingTaskID);
            if (taskVO == null) {
                continue;
            }

            if (taskClass == taskVO.TaskClass) {
                find = true;
                break;
            }
        }
        return find;
    }

    /// <summary>
    /// Unless ignoreCanTake is set, an in-progress task of this class blocks taking another,
    /// returning false with recNum -1 and a cap of 0. The cap is clamped to at least 0 before it is
    /// compared with RecNum.
    /// </summary>
    public static bool CanTaskPaoHuanTask(int taskClass, out int recNum, out int dailyTaskMaxNum, bool ignoreCanTake = false) {
        recNum = -1;
        dailyTaskMaxNum = 0;
        if (!ignoreCanTake && FindPaoHuanTask(taskClass)) {
            return false;
        }

        var dailyTaskData = FindDailyTaskDataByTaskClass(taskClass);
        dailyTaskMaxNum = GetMaxDailyTaskNum(taskClass, dailyTaskData);
        dailyTaskMaxNum = Math.Max(0, dailyTaskMaxNum);

        if (dailyTaskData == null) {
            recNum = 1;
            return true;
        }

        // RecTime is compared as a "yyyy-MM-dd" string built from Global.GetCorrectDateTime. It is
        // not the local clock that GetMaxDailyTaskNum uses for ExtDayID.
        string curDate = Global.GetCorrectDateTime().ToString("yyyy-MM-dd");
        if (dailyTaskData.RecTime == curDate) {
            recNum = dailyTaskData.RecNum + 1;
            // Same day: recNum is still RecNum + 1 when refusing. For example, a cap of 10 and
            // RecNum 10 gives recNum 11 and false.
            if (dailyTaskData.RecNum >= dailyTaskMaxNum) {
                return false;
            }

            return true;
        }
        else //并不是今天，需要彻底清零
        {
            // Another day: RecNum on the shared record is reset to 0 only if it had reached the
            // cap, and the result is always true. For example, RecNum 4 from yesterday with a cap
            // of 10 gives recNum 5, while RecNum 10 becomes 0 and gives recNum 1.
            if(dailyTaskData.RecNum >= dailyTaskMaxNum) {
                dailyTaskData.RecNum = 0;
            }

            recNum = dailyTaskData.RecNum + 1;
            return true;
        }
    }

    /// <summary>
    /// Computes the same round number as CanTaskPaoHuanTask without the in-progress check or a
    /// yes/no result. The other-day branch likewise writes the reset RecNum back into the stored
    /// record.
    /// </summary>
    public static void GetCurPaoHuanInfo(int taskClass, out int recNum, out int dailyTaskMaxNum) {
        recNum = -1;
        dailyTaskMaxNum = 0;

        var dailyTaskData = FindDailyTaskDataByTaskClass(taskClass);
        dailyTaskMaxNum = GetMaxDailyTaskNum(taskClass, dailyTaskData);
        dailyTaskMaxNum = Math.Max(0, dailyTaskMaxNum);

        if (dailyTaskData == null) {
            recNum = 1;
            return;
        }

        string curDate = Global.GetCorrectDateTime().ToString("yyyy-MM-dd");
        if (dailyTaskData.RecTime == curDate) {
            recNum = dailyTaskData.RecNum + 1;
            if (dailyTaskData.RecNum >= dailyTaskMaxNum) {
                return;
            }

            return;
        }
        else //并不是今天，需要彻底清零
        {
            if (dailyTaskData.RecNum >= dailyTaskMaxNum) {
                dailyTaskData.RecNum = 0;
            }

            recNum = dailyTaskData.RecNum + 1;
        }
    }

    /// <summary>
    /// Convenience overload that discards the round number and cap.
    /// </summary>
    public static bool CanDoPaoHuanTask(int taskClass) {
        int recNum;
        int dailyTaskMaxNum;
        return CanDoPaoHuanTask(taskClass, out recNum, out dailyTaskMaxNum);
    }

    /// <summary>
    /// Cap for a task's own class, not clamped at 0, used for the round counter in
    /// GetPaoHuanTaskTitle.
    /// </summary>
    private static int GetMaxDailyTaskNumByTaskXmlMode(TaskVO taskVO) {
        int taskClass = taskVO.TaskClass;
        var dailyTaskData = FindDailyTaskDataByTaskClass(taskClass);

        return GetMaxDailyTaskNum(taskClass, dailyTaskData);
    }

    /// <summary>
    /// Cap for the SYSJ class, including any same-day extra rounds.
    /// </summary>
    public static int GetMaxDailyTaskNum() {
        int taskClass = (int)TaskClasses.TASK_CLASS_SYSJ;
        var dailyTaskData = FindDailyTaskDataByTaskClass(taskClass);

        return GetMaxDailyTaskNum(taskClass, dailyTaskData);
    }

    /// <summary>
    /// Unlike CanTaskPaoHuanTask, this overload neither checks for an in-progress task nor changes
    /// the stored RecNum. recNum is capped at dailyTaskMaxNum: with a cap of 10 and RecNum 10 today
    /// it reports recNum 10 and false.
    /// </summary>
    public static bool CanDoPaoHuanTask(int taskClass, out int recNum, out int dailyTaskMaxNum) {
        recNum = 0;
        dailyTaskMaxNum = 0;

        var dailyTaskData = FindDailyTaskDataByTaskClass(taskClass);

        dailyTaskMaxNum = GetMaxDailyTaskNum(taskClass, dailyTaskData);
        dailyTaskMaxNum = Math.Max(0, dailyTaskMaxNum);
        if(dailyTaskData == null) {
            recNum = 1;
            return true;
        }

        string curDate = Global.GetCorrectDateTime().ToString("yyyy-MM-dd");
        if (dailyTaskData.RecTime == curDate) {
            recNum = dailyTaskData.RecNum + 1;
            recNum = Math.Min(recNum, dailyTaskMaxNum);//在返回给客户端的数据里面  不能超过份数限制
            if(dailyTaskData.RecNum >= dailyTaskMaxNum) {
                return false;
            }

            return true;
        }
        else //并不是今天，需要彻底清零
        {
            // Another day always allows a round, and the reported number still comes from
            // yesterday's RecNum. For example, RecNum 3 with a cap of 10 reports 4.
            recNum = dailyTaskData.RecNum + 1;
            recNum = Math.Min(recNum, dailyTaskMaxNum);//在返回给客户端的数据里面  不能超过份数限制
            return true;
        }
    }

    /// <summary>
    /// Builds one string of remaining-round hints for four classes: BOSS, ENDLESS, EXPLOIT and
    /// ZHANMENG. Remaining is the class cap minus RecNum as stored, without comparing RecTime to
    /// today. A class with 0 or fewer rounds left adds nothing, so the result can be empty.
    /// </summary>
    public static string GetDailyTasksInfoStr()
    {
        string result = string.Empty;

        int maxNum = 0;
        int haveDone = 0;

        DailyTaskData data = null;
        data = FindDailyTaskDataByTaskClass((int)TaskClasses.TASK_CLASS_BOSS);
        haveDone = 0;
        if(null != data) haveDone = data.RecNum;
        maxNum = TaskManager.GetMaxDailyTaskNum((int)TaskClasses.TASK_CLASS_BOSS, data);
        // For example, a BOSS-class cap of 10 with RecNum 7 leaves 3, which goes into the
        // localized hint.
        maxNum -= haveDone;
        if (maxNum > 0)
        {
            result += StringUtil.substitute(Localization.Get("STR_LIESHARICHANGSHENGYU248"), maxNum);
        }

        data = FindDailyTaskDataByTaskClass((int)TaskClasses.TASK_CLASS_ENDLESS);
        haveDone = 0;
        if (null != data) haveDone = data.RecNum;
        maxNum = TaskManager.GetMaxDailyTaskNum((int)TaskClasses.TASK_CLASS_ENDLESS, data);
        maxNum -= haveDone;
        if (maxNum > 0)
        {
            // Each later class appends, so every class with rounds left appears in the result in
            // order.
            result += StringUtil.substitute(Localization.Get("STR_WUXUERICHANGSHENGYU249"), maxNum);
        }

        data = FindDailyTaskDataByTaskClass((int)TaskClasses.TASK_CLASS_EXPLOIT);
        haveDone = 0;
        if (null != data) haveDone = data.RecNum;
        maxNum = TaskManager.GetMaxDailyTaskNum((int)TaskClasses.TASK_CLASS_EXPLOIT, data);
        maxNum -= haveDone;
        if (maxNum > 0)
        {
            result += StringUtil.substitute(Localization.Get("STR_JUNGONGRICHANGSHENGYU250"), maxNum);
        }

        data = FindDailyTaskDataByTaskClass((int)TaskClasses.TASK_CLASS_ZHANMENG);
        haveDone = 0;
        if (null != data) haveDone = data.RecNum;
        maxNum = TaskManager.GetMaxDailyTaskNum((int)TaskClasses.TASK_CLASS_ZHANMENG, data);
        maxNum -= haveDone;
        if (maxNum > 0)
        {
            result += StringUtil.substitute(Localization.Get("STR_ZHANMENGRICHANGSHENGYU251"), maxNum);
        }

        return result;
    }

    /// <summary>
    /// Resetting the cached ID makes the next GetFirstMainTaskID call read the system parameter
    /// again.
    /// </summary>
    static public void ClearData()
    {
        FirstMainTaskID = 0;
    }

    /// <summary>
    /// 出生引导主线任务ID;
    /// </summary>
    public static int FirstMainTaskID = 0;

    /// <summary>
    /// Reads "FirstMainTaskID" once and caches it. A configured value of 0 or less is not cached,
    /// so it is read again on every call.
    /// </summary>
    public static int GetFirstMainTaskID()
    {
        if (FirstMainTaskID <= 0)
        {
            FirstMainTaskID = (int)ConfigSystemParam.GetSystemParamIntByName("FirstMainTaskID");
        }

        return FirstMainTaskID;
    }

    //////充值2档礼包
    static public bool HavingChongZhiSecondTask(int taskID)
    {
        if (null == Global.Data.roleData.TaskDataList)
            return false;

        for (int n = 0; n < Global.Data.roleData.TaskDataList.Count; n++)
        {
            if (Global.Data.roleData.TaskDataList[n].DoingTaskID == taskID)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Records taskID as CZTaskID only when it equals the configured second top-up task ID. Any
    /// other ID, or one already recorded, leaves the field unchanged.
    /// </summary>
    static public void JugeCompleteChongZhiSecondTask(int taskID)
    {
        if (ConfigSystemParam.GetChongZhiSecondTaskID() != taskID)
            return;   

        if (Global.Data.roleData.CZTaskID == taskID)
            return;

		Global.Data.roleData.CZTaskID = taskID;    
    }

    public static int isShowTips = 0; //0:未显示过； 1:显示过；

    #region 支线任务

    //支线任务状态
    public enum ZhiXianTaskState
    {
        Finished = 1,//已完成
       /// <summary>
       /// Finishing takes the value 2 because it follows Finished = 1, even though it is declared
       /// between two explicitly numbered members.
       /// </summary>
       Finishing,//进行中
        NoFinish = 0//未完成
    }

    /// <summary>
    /// Static list shared by all side-quest methods. Several of them index it directly, so code
    /// that assigns the property should not leave it null.
    /// </summary>
    static List<ZhiXianTaskData> zhiXianTaskDataList = new List<ZhiXianTaskData>();

    public static List<ZhiXianTaskData> ZhiXianTaskDataList
    { 
        get { return TaskManager.zhiXianTaskDataList; }
        // The new list is stored first. The mini panel is rebuilt only for a non-null value while
        // it is open and the side-quest feature is unlocked.
        set 
        {
            TaskManager.zhiXianTaskDataList = value;
            if (value != null && GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic != null && GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.isOpen())
            {
                if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.zhiXianTask, false))
                {
                    return;
                }
                else
                {
                    GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.InitZhiXianTask();
                }
            }           
        }
    }

    /// <summary>
    /// 刷新任务;
    /// </summary>
    /// <param name="data"></param>
    public static void SetZhiXianTaskInfo(ZhiXianTaskData data)
    {
        ZhiXianVO zhiXianVO = ZhiXianVO.GetData(data.TaskId);
        if (zhiXianTaskDataList == null)
        {
            zhiXianTaskDataList = new List<ZhiXianTaskData>();
        }

        // Data whose TaskId has no ZhiXianVO config is not stored, but the panel refresh below
        // still runs.
        if (zhiXianVO != null)
        {
            if (zhiXianTaskDataList != null)
            {
                if (zhiXianTaskDataList.Count > 0)
                {
                    for (int i = 0; i < zhiXianTaskDataList.Count; i++)
                    {
                        ZhiXianVO xhiXianData = ZhiXianVO.GetData(zhiXianTaskDataList[i].TaskId);
                        if (xhiXianData == null)
                        {
                            continue;
                        }

                        if (xhiXianData.TaskType == zhiXianVO.TaskType)
                        {
                            zhiXianTaskDataList[i] = data;
                            break;
                        }
                        else
                        {
                            if (i == zhiXianTaskDataList.Count - 1)
                            {
                                zhiXianTaskDataList.Add(data);
                            }
                        }
                    }

                }
                else
                {
                    zhiXianTaskDataList.Add(data);
                }
            }
        }

        if (GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic != null && GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.isOpen())
        {
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.zhiXianTask, false))
            {
                return;
            }
            else
            {
                GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.InitZhiXianTask();
            }
        }
    }

    /// <summary>
    /// 删除已完成任务;
    /// </summary>
    /// <param name="taskId"></param>
    public static void DeleteZhiXianTask(int taskId)
    {
        ZhiXianVO taskData = ZhiXianVO.GetData(taskId);
        if (taskData != null)
        {
            if (zhiXianTaskDataList != null && zhiXianTaskDataList.Count > 0)
            {
                for (int i = 0; i < zhiXianTaskDataList.Count; i++)
                {
                    if (taskData.ID == zhiXianTaskDataList[i].TaskId)
                    {
                        zhiXianTaskDataList.Remove(zhiXianTaskDataList[i]);
                        if (GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic != null && GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.isOpen())
                        {
                            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.zhiXianTask, false))
                            {
                                return;
                            }
                            else
                            {
                                // The finish effect plays before the list is rebuilt, so it
                                // targets the task's item while that item is still shown.
                                GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.ShowZhiXianTaskFinishTeXiao(taskId);
                                GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.InitZhiXianTask();
                            }
                        }
                        break;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Progress of the first side quest whose DeTailType matches, truncated to int, or 0 when none
    /// matches.
    /// </summary>
    public static int GetTaskOverValue(int taskType)
    {
        int result = 0;
        if (ZhiXianTaskDataList != null)
        {
            for (int i = 0; i < ZhiXianTaskDataList.Count; i++)
            {
                if (ZhiXianTaskDataList[i].DeTailType == taskType)
                {
                    result = (int)ZhiXianTaskDataList[i].Progress;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Matches on the configured TaskType of each cached side quest. Entries without config are
    /// skipped.
    /// </summary>
    public static bool HaveTaskTypeData(int type)
    {
        for (int i = 0; i < zhiXianTaskDataList.Count; i++)
        {
            ZhiXianVO taskVo = ZhiXianVO.GetData(zhiXianTaskDataList[i].TaskId);
            if (taskVo != null)
            {
                if (taskVo.TaskType == type)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 是否达到领奖要求
    /// </summary>
    /// <param name="taskID">任务ID</param>
    /// <returns>true达到领奖条件</returns>
    public static bool CanGetAward(int taskID)
    {
        ZhiXianTaskData taskData = null;
        int i;
        for (i = 0; i < zhiXianTaskDataList.Count; i++)
        {
            if (zhiXianTaskDataList[i].TaskId == taskID)
            {
                taskData = zhiXianTaskDataList[i];
                break;
            }
        }
        ZhiXianVO taskVo = ZhiXianVO.GetData(taskID);
        if (taskData != null)
        {
            if (taskVo != null)
            {
                if (taskVo.ID == taskID)
                {
                    if (taskVo.NeedValue <= taskData.Progress)
                    {
                        if (taskData.Status == (int)ZhiXianTaskState.NoFinish)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// True only when a cached entry with this TaskId has status Finished (1).
    /// </summary>
    public static bool YiJingGetAward(int taskID)
    {
        for (int i = 0; i < zhiXianTaskDataList.Count; i++)
        {
            if (zhiXianTaskDataList[i].TaskId == taskID)
            {
                if (zhiXianTaskDataList[i].Status == (int)ZhiXianTaskState.Finished)
                {
                    return true;
                }
            }
        }
        return false;
    }

    #endregion


    #region 生死副本任务

    /// <summary>
    /// Holds the SYSJ task info, including its task list and the day's FinishTimes.
    /// </summary>
    static KF_Info _SYSJTaskData = null;
    public static KF_Info SYSJTaskData
    {
        get { return TaskManager._SYSJTaskData; }
        // Any non-null value refreshes the mini panel while it is open. Unlike the side-quest
        // setter, no feature check applies.
        set { 
            TaskManager._SYSJTaskData = value;
            if (value != null && GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic != null && GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.isOpen())
                GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.RefreshTasks();
        }
    }

    /// <summary>
    /// Replaces the bounty entry with the same DBID, or appends a new one; either way the panels
    /// are refreshed.
    /// </summary>
    public static void UpdateSYSJTaskDate(KF_TaskData _taskData)
    {
        if (_taskData != null)
        {
            if (SYSJTaskData != null && SYSJTaskData.TaskDataList != null)
            {
                for (var i = 0; i < SYSJTaskData.TaskDataList.Count; i++)
                {
                    if (SYSJTaskData.TaskDataList[i].DBID == _taskData.DBID)
                    {
                        SYSJTaskData.TaskDataList[i] = _taskData;
                        break;
                    }
                }
                // Contains succeeds for the entry just replaced, so only an unmatched DBID is
                // appended. A null task list skips this step, but the panels are still refreshed.
                if (!SYSJTaskData.TaskDataList.Contains(_taskData))
                {
                    SYSJTaskData.TaskDataList.Add(_taskData);
                }
            }
            if (GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic != null && GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.isOpen())
                GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.RefreshTasks();

            TaskUILogic descTask = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskUI) as TaskUILogic;
            if (descTask != null && descTask.isOpen())
            {
                descTask.ShowShenYuanShangJinTaskInfo();
            }
        }
    }

    /// <summary>
    /// Marks the entry with this DBID as State 0 and refreshes only the task window; the mini panel
    /// is left unchanged.
    /// </summary>
    public static void GiveUpTaskDate(long dbId)
    {
        if (SYSJTaskData != null)
        {
            for (var i = 0; i < SYSJTaskData.TaskDataList.Count; i++)
            {
                if (SYSJTaskData.TaskDataList[i].DBID == dbId)
                {
                    SYSJTaskData.TaskDataList[i].State = 0;
                    break;
                }
            }
            TaskUILogic descTask = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskUI) as TaskUILogic;
            if (descTask != null && descTask.isOpen())
            {
                descTask.ShowShenYuanShangJinTaskInfo();
            }
        }
    }

    /// <summary>
    /// Marks the entry with this DBID as State 1, then refreshes both the task window and the mini
    /// panel when open.
    /// </summary>
    public static void GetTaskData(long dbId)
    {
        if (SYSJTaskData != null)
        {
            for (var i = 0; i < SYSJTaskData.TaskDataList.Count; i++)
            {
                if (SYSJTaskData.TaskDataList[i].DBID == dbId)
                {
                    SYSJTaskData.TaskDataList[i].State = 1;
                    break;
                }
            }
            TaskUILogic descTask = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskUI) as TaskUILogic;
            if (descTask != null && descTask.isOpen())
            {
                descTask.ShowShenYuanShangJinTaskInfo();
            }
            if (GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic != null && GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.isOpen())
                GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.RefreshTasks();
        }
    }

    /// <summary>
    /// Stores the day's finish count first. When it reaches the "DayMaxNum" config value, a hint is
    /// shown. int.Parse throws if that value is not a valid integer.
    /// </summary>
    public static void DeleteSYSJTask(long dbId, int finishNum)
    {
        if (SYSJTaskData != null)
        {
            SYSJTaskData.FinishTimes = finishNum;
            if (SYSJTaskData.FinishTimes >= int.Parse(KFTaskConfigsVO.GetParamsByName("DayMaxNum")))
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_BENRISUOYOUSHENYUAN129"));
            }

            for (var i = 0; i < SYSJTaskData.TaskDataList.Count; i++)
            {
                if (SYSJTaskData.TaskDataList[i].DBID == dbId)
                {
                    // Only the first entry with this DBID is removed. An unknown DBID leaves the
                    // list unchanged, but the state refresh still runs.
                    SYSJTaskData.TaskDataList.Remove(SYSJTaskData.TaskDataList[i]);
                    break;
                }
            }
            GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.RefreshKuaFuState(); 
        }
    

    }
    #endregion


    #region 悬赏任务

    /// <summary>
    /// Holds the XuanShang task data; the update methods below patch its RewardTaskDataList in
    /// place.
    /// </summary>
    static RewardTaskMainData xuanShangTaskData = null;
    public static RewardTaskMainData XuanShangTaskData
    {
        get { return TaskManager.xuanShangTaskData; }
        set
        {
            // Stored first. The mini panel is rebuilt only for a non-null value while it is open
            // and the XuanShang feature is unlocked.
            TaskManager.xuanShangTaskData = value;
            if (value != null && GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic != null && GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.isOpen())
            {
                if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.XuanShangTask, false))
                {
                    return;
                }
                GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.InitXuanShangTask();
            }
        }
    }

    /// <summary>
    /// Sets IsAccess to 1 on the first entry with this TaskId. The panel rebuild after it has no
    /// feature check.
    /// </summary>
    public static void SetXuanShangTaskState(int taskId)
    {
        if (xuanShangTaskData != null && xuanShangTaskData.RewardTaskDataList != null)
        {
            for (var i = 0; i < xuanShangTaskData.RewardTaskDataList.Count; i++)
            {
                if (taskId == xuanShangTaskData.RewardTaskDataList[i].TaskId)
                {
                    xuanShangTaskData.RewardTaskDataList[i].IsAccess = 1;//已接取
                    break;
                }
            }
            if (GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic != null && GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.isOpen())
            {
                GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.InitXuanShangTask();
            }
        }
    }

    /// <summary>
    /// Removes only the first entry with this TaskId. Nothing happens, and no refresh is made, when
    /// the data or its list is null.
    /// </summary>
    public static void RemoveXuanShangTaskData(int taskId)
    {
        if (xuanShangTaskData != null && xuanShangTaskData.RewardTaskDataList != null)
        {
            for (var i = 0; i < xuanShangTaskData.RewardTaskDataList.Count; i++)
            {
                if (taskId == xuanShangTaskData.RewardTaskDataList[i].TaskId)
                {
                    xuanShangTaskData.RewardTaskDataList.Remove(xuanShangTaskData.RewardTaskDataList[i]);
                    break;
                }
            }
            if (GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic != null && GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.isOpen())
            {
                GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.InitXuanShangTask();
            }
        }
    }

    /// <summary>
    /// Overwrites the role and both progress values of the first matching entry. An unknown taskId
    /// changes nothing but still rebuilds the open panel.
    /// </summary>
    public static void UpdateXuanShangTaskData(int roleId, int taskId, int taskValue1, int taskValue2)
    {
        if (xuanShangTaskData != null && xuanShangTaskData.RewardTaskDataList != null)
        {
            for (var i = 0; i < xuanShangTaskData.RewardTaskDataList.Count; i++)
            {
                if (taskId == xuanShangTaskData.RewardTaskDataList[i].TaskId)
                {
                    xuanShangTaskData.RewardTaskDataList[i].RoleId = roleId;
                    xuanShangTaskData.RewardTaskDataList[i].DoingTaskVal1 = taskValue1;
                    xuanShangTaskData.RewardTaskDataList[i].DoingTaskVal2 = taskValue2;
                    break;
                }
            }
            if (GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic != null && GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.isOpen())
            {
                GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.InitXuanShangTask();
            }
        }
    }

    /// <summary>
    /// Appends without checking for duplicates. It is ignored when the data is null or when no
    /// XuanShang data has been set yet.
    /// </summary>
    public static void AddXuanShangTaskData(RewardTaskData data)
    {
        if (data != null && xuanShangTaskData != null && xuanShangTaskData.RewardTaskDataList != null)
        {
            xuanShangTaskData.RewardTaskDataList.Add(data);
            if (GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic != null && GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.isOpen())
            {
                GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.InitXuanShangTask();
            }
        }
    }
    #endregion


}
