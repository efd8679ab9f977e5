/*
 * Keeps the static list of activities and tasks the player is currently joined to, keyed by
 * JoinItemType cast to int, with a list of JoinItemData per key. Each Check method rebuilds the
 * list for one type from fresh state and then calls OnJoinDataChange, which pushes join-button
 * visibility and the current ranking type to the main UI and refreshes the joining window if it is
 * open. JoiningUILogic and JoinItem read JoinData and RewardRefreshTime. CanEnterFuBen and
 * IsFuBenJoining let a caller check whether another activity is already in progress before
 * entering a new one.
 */
using UnityEngine;
using System;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Server;
using Server.Data;
using System.Collections.Generic;


public class JoiningDataManager
{
    /// <summary>
    /// Lists are cleared rather than removed, so a key can remain with an empty list; readers
    /// therefore check Count, not just the key.
    /// </summary>
    private static DictionaryView<int, ListView<JoinItemData>> mDatas = new DictionaryView<int, ListView<JoinItemData>>();
    /// <summary>
    /// Order matters: CurRankingType returns the first type in this list that has a non-empty entry
    /// list.
    /// </summary>
    private static readonly List<JoinItemType> NeedShowRankList = new List<JoinItemType> { JoinItemType.BingHuo, JoinItemType.TieXueLuJing, JoinItemType.FightTeamArena, JoinItemType.DragonBattle, JoinItemType.HuanYingSiYuan };
    /// <summary>
    /// A value of -1 means not yet read from config; RewardRefreshTime fills it on first access and
    /// then keeps it.
    /// </summary>
    private static long mRewardRefreshTime = -1;
    /// <summary>
    /// The last data passed to CheckHasRewardTask, kept so RefreshRewardTaskStat can patch one task
    /// and rebuild from it.
    /// </summary>
    private static RewardTaskMainData _mRewardTaskData;
    public static DictionaryView<int, ListView<JoinItemData>> JoinData
    {
        get
        {
            return mDatas;
        }
        private set
        {
            mDatas = value;
            OnJoinDataChange();
        }
    }
    /// <summary>
    /// Button visibility and ranking type are sent first, then RefreshUI rebuilds the open joining
    /// window and applies the button state again.
    /// </summary>
    private static void OnJoinDataChange()
    {
        SetJoinBtnActive(NeedShowJoinBtn);
        SetCurRankingType(CurRankingType);
        RefreshUI();
    }
    /// <summary>
    /// True as soon as any type has at least one entry; an empty dictionary, or only empty lists,
    /// gives false.
    /// </summary>
    public static bool NeedShowJoinBtn
    {
        get
        {
            DictionaryView<int, ListView<JoinItemData>>.Enumerator enumerator = mDatas.GetEnumerator();
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, ListView<JoinItemData>> key = enumerator.Current;
                if (key.Value != null && key.Value.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
    /// <summary>
    /// Example: if BingHuo's list is empty, TieXueLuJing and FightTeamArena have no entries, and
    /// DragonBattle holds one, this returns DragonBattle; RewardTask and DuoRenFuBen are never
    /// returned because they are not in NeedShowRankList.
    /// </summary>
    public static JoinItemType CurRankingType
    {
        get
        {
            if (NeedShowRankList == null)
            {
                return JoinItemType.None;
            }
            if (mDatas == null || mDatas.Count <= 0)
            {
                return JoinItemType.None;
            }
            ListView<JoinItemData> _joinItemList = null;
            for (int i = 0; i < NeedShowRankList.Count; ++i)
            {
                if (mDatas.TryGetValue((int)NeedShowRankList[i], out _joinItemList) && _joinItemList != null && _joinItemList.Count > 0)
                {
                    return NeedShowRankList[i];
                }
            }

            return JoinItemType.None;
        }
    }
    /// <summary>
    /// Parses the first comma field of the XuanShangTaskTime system parameter once and multiplies
    /// it by 3,600,000 (milliseconds per hour), so a first field of 2 yields 7,200,000; later
    /// config changes are not picked up.
    /// </summary>
    public static long RewardRefreshTime
    {
        get
        {
            if (mRewardRefreshTime < 0)
            {
                string[] strs = ConfigSystemParam.GetSystemParamByName("XuanShangTaskTime").Split(',');
                mRewardRefreshTime = int.Parse(strs[0]) * 3600000;
            }
            return mRewardRefreshTime;
        }
    }

    /// <summary>
    /// Rebuilds the RewardTask list by clearing the old entries and adding one entry, which opens
    /// TaskUI, per task with IsAccess 1 that the local role has not collected yet; the argument is
    /// stored even when null, and a null argument or null task list leaves the list empty while
    /// OnJoinDataChange still runs.
    /// </summary>
    public static void CheckHasRewardTask(RewardTaskMainData mRewardTaskData)
    {
        _mRewardTaskData = mRewardTaskData;
        if (JoinData.ContainsKey((int)JoinItemType.RewardTask))
        {
            JoinData[(int)JoinItemType.RewardTask].Clear();
        }

        if (mRewardTaskData != null && mRewardTaskData.RewardTaskDataList != null)
        {
            for (int i = 0; i < mRewardTaskData.RewardTaskDataList.Count; ++i)
            {
                // The role has collected when it is the owner with OwenerGetReward 1 or the buddy
                // with BuddyGetReward 1, so an owner with OwenerGetReward 1 skips the task even if
                // the buddy flag is 0.
                var getReward = (mRewardTaskData.RewardTaskDataList[i].RoleId == Global.Data.RoleID && mRewardTaskData.RewardTaskDataList[i].OwenerGetReward == 1)
                    || (mRewardTaskData.RewardTaskDataList[i].BuddyId == Global.Data.RoleID && mRewardTaskData.RewardTaskDataList[i].BuddyGetReward == 1);
                if (mRewardTaskData.RewardTaskDataList[i].IsAccess == 1 && !getReward)
                {
                    if (!JoinData.ContainsKey((int)JoinItemType.RewardTask))
                    {
                        JoinData.Add((int)JoinItemType.RewardTask, new ListView<JoinItemData>());
                    }
                    JoinItemData joinItemData = new JoinItemData()
                    {
                        type = JoinItemType.RewardTask,
                        data = mRewardTaskData.RewardTaskDataList[i],
                        windowType = E_UIWindows_Type.E_UIWindows_TaskUI
                    };
                    JoinData[(int)JoinItemType.RewardTask].Add(joinItemData);
                }
            }
        }
        OnJoinDataChange();
    }

    /// <summary>
    /// 采纳了悬赏任务的状态刷新
    /// </summary>
    public static void RefreshRewardTaskStat(int taskId)
    {
        // Marks the first task with a matching id as accepted with TaskStatus 0 in the stored
        // data, then rebuilds through CheckHasRewardTask; with no stored data or no match, nothing
        // changes and the UI is not refreshed.
        if (_mRewardTaskData != null && _mRewardTaskData.RewardTaskDataList != null)
        {
            for (int i = 0; i < _mRewardTaskData.RewardTaskDataList.Count; ++i)
            {
                if (_mRewardTaskData.RewardTaskDataList[i].TaskId == taskId)
                {
                    _mRewardTaskData.RewardTaskDataList[i].IsAccess = 1;
                    _mRewardTaskData.RewardTaskDataList[i].TaskStatus = 0;
                    CheckHasRewardTask(_mRewardTaskData);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The five bool checks share one pattern: clear the type's list, add a single entry carrying
    /// the bool when isJoin is true, then notify; false leaves an empty list, which NeedShowJoinBtn
    /// and CurRankingType treat as absent, and repeated true calls still end with one entry.
    /// </summary>
    public static void CheckJoinBHZG(bool isJoin)
    {
        if (JoinData.ContainsKey((int)JoinItemType.BingHuo))
        {
            JoinData[(int)JoinItemType.BingHuo].Clear();
        }

        if (isJoin)
        {
            if (!JoinData.ContainsKey((int)JoinItemType.BingHuo))
            {
                JoinData.Add((int)JoinItemType.BingHuo, new ListView<JoinItemData>());
            }
            JoinItemData joinItemData = new JoinItemData()
            {
                type = JoinItemType.BingHuo,
                data = isJoin,
                windowType = E_UIWindows_Type.E_UIWindows_WangZheXiaGu
            };
            JoinData[(int)JoinItemType.BingHuo].Add(joinItemData);
        }

        OnJoinDataChange();
    }

    public static void CheckJoinTXLJ(bool isJoin)
    {
        if (JoinData.ContainsKey((int)JoinItemType.TieXueLuJing))
        {
            JoinData[(int)JoinItemType.TieXueLuJing].Clear();
        }

        if (isJoin)
        {
            if (!JoinData.ContainsKey((int)JoinItemType.TieXueLuJing))
            {
                JoinData.Add((int)JoinItemType.TieXueLuJing, new ListView<JoinItemData>());
            }
            JoinItemData joinItemData = new JoinItemData()
            {
                type = JoinItemType.TieXueLuJing,
                data = isJoin,
                windowType = E_UIWindows_Type.E_UIWindows_TieXueLuJing
            };
            JoinData[(int)JoinItemType.TieXueLuJing].Add(joinItemData);
        }

        OnJoinDataChange();
    }

    public static void CheckJoinDragonBattle(bool isJoin)
    {
        if (JoinData.ContainsKey((int)JoinItemType.DragonBattle))
        {
            JoinData[(int)JoinItemType.DragonBattle].Clear();
        }

        if (isJoin)
        {
            if (!JoinData.ContainsKey((int)JoinItemType.DragonBattle))
            {
                JoinData.Add((int)JoinItemType.DragonBattle, new ListView<JoinItemData>());
            }
            JoinItemData joinItemData = new JoinItemData()
            {
                type = JoinItemType.DragonBattle,
                data = isJoin,
                windowType = E_UIWindows_Type.E_UIWindows_DragonBattle
            };
            JoinData[(int)JoinItemType.DragonBattle].Add(joinItemData);
        }

        OnJoinDataChange();
    }

    /// <summary>
    /// This list is also what IsFuBenJoining reads to decide whether FightTeamArena is in progress.
    /// </summary>
    public static void CheckJionFightArena(bool isJoin)
    {
        if (JoinData.ContainsKey((int)JoinItemType.FightTeamArena))
        {
            JoinData[(int)JoinItemType.FightTeamArena].Clear();
        }

        if (isJoin)
        {
            if (!JoinData.ContainsKey((int)JoinItemType.FightTeamArena))
            {
                JoinData.Add((int)JoinItemType.FightTeamArena, new ListView<JoinItemData>());
            }
            JoinItemData joinItemData = new JoinItemData()
            {
                type = JoinItemType.FightTeamArena,
                data = isJoin,
                windowType = E_UIWindows_Type.E_UIWindows_FightTeamArenaUI
            };
            JoinData[(int)JoinItemType.FightTeamArena].Add(joinItemData);
        }

        OnJoinDataChange();
    }

    /// <summary>
    /// Clears the DuoRenFuBen list and notifies the UI.
    /// </summary>
    public static void CheckDuoRenFuBen(CopyTeamData copyTeamData)
    {
        if (JoinData.ContainsKey((int)JoinItemType.DuoRenFuBen))
        {
            JoinData[(int)JoinItemType.DuoRenFuBen].Clear();
        }

        if (copyTeamData != null)
        {
        }
        OnJoinDataChange();
    }

    /// <summary>
    /// As with FightTeamArena, IsFuBenJoining reads this list to decide whether HuanYingSiYuan is
    /// in progress.
    /// </summary>
    public static void CheckJoinHYSY(bool isJoin)
    {
        if (JoinData.ContainsKey((int)JoinItemType.HuanYingSiYuan))
        {
            JoinData[(int)JoinItemType.HuanYingSiYuan].Clear();
        }

        if (isJoin)
        {
            if (!JoinData.ContainsKey((int)JoinItemType.HuanYingSiYuan))
            {
                JoinData.Add((int)JoinItemType.HuanYingSiYuan, new ListView<JoinItemData>());
            }
            JoinItemData joinItemData = new JoinItemData()
            {
                type = JoinItemType.HuanYingSiYuan,
                data = isJoin,
                windowType = E_UIWindows_Type.E_UIWindow_ActivityHYSY
            };
            JoinData[(int)JoinItemType.HuanYingSiYuan].Add(joinItemData);
        }

        OnJoinDataChange();
    }

  

    /// <summary>
    /// The joining window is rebuilt only while it is open; the join button state is applied in
    /// either case.
    /// </summary>
    public static void RefreshUI()
    {

        JoiningUILogic mLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Joining) as JoiningUILogic;
        if (mLogic != null && mLogic.isOpen())
        {
            mLogic.Refresh();
        }
        SetJoinBtnActive(NeedShowJoinBtn);
    }


    /// <summary>
    /// Does nothing while the main UI is closed, so a change made then only shows after a later
    /// notification.
    /// </summary>
    public static void SetJoinBtnActive(bool active)
    {
        MainUILogic mLogic = GameUIFrameLogic.GetInstance().m_MainUILogic;

        if (mLogic != null && mLogic.isOpen())
        {
            mLogic.SetJoinBtnActive(active);
        }
    }
    public static void SetCurRankingType(JoinItemType type)
    {
        MainUILogic mLogic = GameUIFrameLogic.GetInstance().m_MainUILogic;
        if (mLogic != null && mLogic.isOpen())
        {
            mLogic.SetCurRankingType(type);
        }
    }
    /// <summary>
    /// Returns true when no other type reports IsFuBenJoining, skipping the requested type and
    /// None; on false, curJoiningType holds the blocking type and, if needHintMsg is set, a hint
    /// with its name is shown, while on true curJoiningType keeps the last type examined instead of
    /// None. Example: with WangZheXiaGuManager.IsSignUp true and no earlier type joining, entering
    /// TieXueLuJing returns false with curJoiningType BingHuo.
    /// </summary>
    public static bool CanEnterFuBen(JoinItemType joinType, out JoinItemType curJoiningType, bool needHintMsg = true)
    {
        curJoiningType = JoinItemType.None;

        if (joinType == JoinItemType.None)
        {
            return false;
        }

        // Names come back in the enum's value order, which sets which blocking type is reported
        // first; any member not handled in IsFuBenJoining logs an error on every call.
        string[] names = Enum.GetNames(typeof(JoinItemType));
        string fuBenName = string.Empty;
        for (int i = 0; i < names.Length; i++)
        {
            // Comparing names skips only the requested type.
            if (names[i].Equals(joinType.ToString()))
            {
                continue;
            }
            // Every name is parsed back into the enum, so each value is checked through
            // IsFuBenJoining.
            curJoiningType = (JoinItemType)Enum.Parse(typeof(JoinItemType), names[i]);
            if (curJoiningType == JoinItemType.None)
            {
                continue;
            }

            if (IsFuBenJoining(curJoiningType, out fuBenName))
            {
                if (needHintMsg)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(string.Format(Localization.Get("STR_ZHENGZAICANYU5462"), fuBenName),0, MainHintLogic.HintIconType.Goods);
                }             
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 是否正在参与活动
    /// </summary>
    public static bool IsFuBenJoining(JoinItemType joinType, out string hint)
    {
        // hint is the display name used in CanEnterFuBen's message; it stays empty for RewardTask,
        // for unknown types and for a team dungeon whose config is missing.
        hint = string.Empty;
        switch (joinType)
        {
            // Reward tasks never block entry.
            case JoinItemType.RewardTask:
                return false;
            case JoinItemType.BingHuo:
                hint = Localization.Get("STR_BINGHUOZHANGE4979");
                return WangZheXiaGuManager.IsSignUp;
            case JoinItemType.TieXueLuJing:
                hint = Localization.Get("STR_TIEXUELUJING542");
                return TieXueLuJingManager.IsSignUp;
            case JoinItemType.DragonBattle:
                hint = Localization.Get("STR_ZHENGZHANLONGBAO5129");
                return DragonBattleManager.IsSignUp;
            case JoinItemType.DuoRenFuBen:
                // A current team dungeon counts as joining even when its config lookup fails.
                if (Global.Data != null && Global.Data.CurrentCopyTeamData != null)
                {
                    FuBenVO fuBenVo = FuBenVO.GetFuBenVOById(Global.Data.CurrentCopyTeamData.FuBenId);
                    if (fuBenVo != null)
                    {
                        hint = fuBenVo.CopyName;
                    }
                    return true;
                }
                return false;
            // No sign-up manager is read for these two, so joining means a non-empty list in
            // mDatas, as set by CheckJionFightArena and CheckJoinHYSY.
            case JoinItemType.FightTeamArena:
            case JoinItemType.HuanYingSiYuan:
                hint = Localization.Get(joinType == JoinItemType.FightTeamArena ? "STR_ZHANMENGJINGJICHANG342" : "STR_HUANYINGSIYUANHUODONG255");
                ListView<JoinItemData> joinList;
                return mDatas.TryGetValue((int)joinType, out joinList) && joinList != null && joinList.Count > 0;
            default:
                Debug.LogError("未收录的活动类型：" + joinType);
                return false;
        }
    }
}
