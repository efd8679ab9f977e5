/*
 * Tracks one timed daily activity, picked by team type, and decides when to prompt the player
 * about it. The constructor loads the activity's config rows, its activity maps, its open weekdays
 * and its start-time list, and sets the hint flag to message box only. CheckAndShowHint is the
 * polled entry point: it runs at most once per clock second and asks CanHint whether the activity
 * is open today, running and joinable from the current map. It then switches the red-point tip
 * and, once per activity window, shows a message box whose button opens the activity window.
 * m_HintDone and m_HintTime carry that once-per-window state between polls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using AldaRix.UIEngine;
using AldaRix.Common;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

namespace AldaRix.GameEngine.Logic
{
    public class RiChangXianShiActivityItemData
    {
        private string m_HintStr = string.Empty;
        private ActivityTeamType m_TeamType;
        private ActivityAllVO m_VO;
        public List<KeyValuePair<int, int>> beginTimeList;
        /// <summary>
        /// True once the message box has been handled for the current activity window;
        /// CheckIsTodayAndHintDone clears it when the window moves on.
        /// </summary>
        private bool m_HintDone = false;
        private E_UIWindows_Type m_WinType;
        /// <summary>
        /// Bit set built by GetHintFlag, where bit n is set for the HintType with value n.
        /// </summary>
        private int m_HintFlag;
        public ActivityTipTypes tipTypes;
        /// <summary>
        /// Seconds since midnight at the moment m_HintDone was set, compared against the current
        /// activity window.
        /// </summary>
        private int m_HintTime = 0;
        /// <summary>
        /// Second-of-minute of the last full check, used only to throttle CheckAndShowHint.
        /// </summary>
        private int m_LastCheckTime = 0;
        public GongNengIDs gongNengIDs = GongNengIDs.None;
        /// <summary>
        /// HuoDongMap of every config row for this team type; being on one of these maps suppresses
        /// the message box.
        /// </summary>
        private List<int> huoDongMaps = new List<int>(); 
        private List<int> sceneUIClass = new List<int>();
        /// <summary>
        /// Open weekdays from ActivityDate, with Monday as 1 and Sunday as 7; empty when
        /// ActivityDate is empty, so the activity is never today.
        /// </summary>
        private int[] m_OpenData;
        public RiChangXianShiActivityItemData(ActivityTeamType teamType, string localizeName, E_UIWindows_Type winType)
        {
            m_TeamType = teamType;
            m_VO = ActivityAllVO.GetDataByTeamType((int)teamType);
            // On a missing config row the object stays half built: beginTimeList and m_OpenData
            // stay null and m_HintFlag stays 0. CanHint returns false early on a null m_VO, so the
            // day and time checks are not reached.
            if (m_VO == null)
            {
                return;
            }
            ListView<ActivityAllVO> allLists = ActivityAllVO.GetAllDataByTeamType((int)teamType);

            huoDongMaps.Clear();
            sceneUIClass.Clear();
            
            for (int i = 0; i < allLists.Count; i++)
            {
                huoDongMaps.Add(allLists[i].HuoDongMap);
            }
            // Scene classes passed to the message box as showInThisScene; 0 is always included.
            sceneUIClass.Add(0);

            if (teamType == ActivityTeamType.HuanYingSiYuan)
            {
                // For HuanYingSiYuan, adds the ten scene classes 1004 through 1013.
                for (int i = 1004; i < 1014; i++)
                {
                    sceneUIClass.Add(i);
                }
            }

            m_HintStr = Localization.Get(localizeName);
            m_WinType = winType;
            if (m_VO != null)
            {
                if (teamType == ActivityTeamType.LuoLanChengZhan)
                {
                    // For LuoLanChengZhan, OpenTime holds comma-separated parts, and only the
                    // second part, index 1, is parsed as the start-time list.
                    string[] timeStr = m_VO.OpenTime.Split(new char[] { ',' });
                    beginTimeList = UIHelper.ParserTimeListString(timeStr[1]);
                }
                else
                {
                    beginTimeList = UIHelper.ParserTimeListString(m_VO.OpenTime);
                }
            }

            var week = m_VO.ActivityDate;
            if (string.IsNullOrEmpty(week))
            {
                m_OpenData = new int[0];
            }
            else
            {
                m_OpenData = week.String2IntArray(',');
            }
            // Defaults to message box hints only; callers can replace this through HintFlag.
            m_HintFlag = GetHintFlag(HintType.MsgBox);
        }

        public string HintStr
        {
            get { return m_HintStr; }
        }

        public E_UIWindows_Type WinType
        {
            get { return m_WinType; }
        }

        public int HintFlag
        {
            get { return m_HintFlag; }
            set { m_HintFlag = value; }
        }

        public bool NeedHint(HintType hintType)
        {
            // Shift binds tighter than &, so this tests bit (int)hintType. MsgBox (1) tests bit 1
            // and RedPoint (2) tests bit 2, which matches GetHintFlag.
            return (m_HintFlag >> (int)hintType & 1) == 1;
        }

        public static int GetHintFlag(params HintType[] hintType)
        {
            int ret = 0;
            for (int i = 0; i < hintType.Length; ++i)
            {
                // Sets bit (value & 31) so the shift stays within an int. For example
                // GetHintFlag(MsgBox, RedPoint) = 2 | 4 = 6.
                ret |= 1 << ((int)hintType[i] & 0x1F);
            }
            return ret;
        }
        private bool IsToday
        {
            get
            {
                DateTime dt = Global.GetCorrectDateTime();
                int date = 0;
                // DayOfWeek counts Sunday as 0, so it is remapped to 7 to match the
                // Monday-to-Sunday numbers in m_OpenData.
                if (dt.DayOfWeek == DayOfWeek.Sunday)
                {
                    date = 7;
                }
                else
                {
                    date = (int)dt.DayOfWeek;
                }
                bool isToday = false;
                for (int i = 0; i < m_OpenData.Length; i++)
                {
                    if (m_OpenData[i] == date)
                    {
                        isToday = true;
                        break;
                    }
                }
                return isToday;
            }
        }
        /// <summary>
        /// Returns true when the message box should be suppressed: either today is not an open day,
        /// or a hint was already given inside the current activity window. At 14:30:05 curSecond is
        /// 52205. If the stored m_HintTime falls outside the [min, max] window that
        /// GetActivityTimes returns for that time, the hint is reset and false is returned, so the
        /// next window prompts again.
        /// </summary>
        private bool CheckIsTodayAndHintDone()
        {
            if (!IsToday)
            {
                return true;
            }
            
            int min, max;
            bool bTip = false;
            DateTime dt = Global.GetCorrectDateTime();
            int curSecond = dt.Hour * 3600 + dt.Minute * 60 + dt.Second;
            ActivityTipManager.GetActivityTimes(beginTimeList, curSecond, out min, out max, out bTip);
            if (m_HintDone)
            {
                if (m_HintTime >= min && m_HintTime <= max)
                {
                    return m_HintDone;
                }
                ResetHint();
            }

            return m_HintDone;
        }

        /// <summary>
        /// Only LostCity and DragonBattle have their own tip items; other team types rely on
        /// tipTypes in CheckAndShowHint.
        /// </summary>
        private void SetActivityTip()
        {
            if (m_TeamType == ActivityTeamType.LostCity)
            {
                ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.LostCity, true);
            }
            else if (m_TeamType == ActivityTeamType.DragonBattle)
            {
                ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.DragonBattle, true);
            }
        }

        private void ResetActivityTip()
        {
            if (m_TeamType == ActivityTeamType.LostCity)
            {
                // The tip is switched off only when it exists and is active.
                ActivityTipItem item = ActivityTipManager.GetActivityTipItem(ActivityTipTypes.LostCity);
                if (item != null && item.IsActive)
                {
                    ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.LostCity, false);
                }
            }
            else if (m_TeamType == ActivityTeamType.DragonBattle)
            {
                ActivityTipItem item = ActivityTipManager.GetActivityTipItem(ActivityTipTypes.DragonBattle);
                if (item != null && item.IsActive)
                {
                    ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.DragonBattle, false);
                }
            }
        }

        public bool isOpen()
        {
            if (m_VO != null)
            {
                bool isOpen = ActivityModuleManager.IsActivityOpen(m_VO);
                return isOpen;
            }

            return false;
        }

        public void ResetHint()
        {
            m_HintDone = false;
            ResetActivityTip();
        }

        /// <summary>
        /// Returns the id out value filled by GetActivityTimesInfo, or 0 without config; CanHint
        /// treats a value of 0 or less as nothing left to join.
        /// </summary>
        public int RemineJoinTimes()
        {
            if (m_VO != null)
            {
                int id = 0;
                int times = 0;
                ActivityTipManager.GetActivityTimesInfo(m_VO, out id, out times);
                return id;
            }
            return 0;
        }

        private int PrepareTime
        {
            get
            {
                if (m_VO != null)
                {
                    return m_VO.ReadyTime;
                }

                return 0;
            }
        }

        /// <summary>
        /// Checks run from cheapest to most specific: map location, open state, day and hint-done
        /// rules, join count, then the time stage. stage and val come from GetActivityStage, which
        /// uses the activity's ReadyTime as the preparation lead.
        /// </summary>
        private bool CanHint(out Enum_Activity_Stage stage, out int val)
        {
            stage = Enum_Activity_Stage.None;
            val = 0;

            SceneUIClasses sceneUIClass = Global.GetMapSceneUIClass(-1);
            bool isKuaFUMap = Global.isKuaFuMap(-1);
            // Hints only appear in the main city or on a cross-server map.
            if (m_VO == null || (!isKuaFUMap && sceneUIClass != SceneUIClasses.MainCity))
            {
                return false;
            }
            if (!isOpen())
            {
                return false;
            }
            // 不是当天并且CD时间还没到的话不再显示
            if (NeedHint(HintType.MsgBox))
            {
                if (CheckIsTodayAndHintDone())
                {
                    return false;
                }
            }
            else if (NeedHint(HintType.RedPoint))
            {
                if (!IsToday)
                {
                    return false;
                }
            }
            // ZhanMengKaoHuo and ZhanMengDaTi skip the remaining-join check.
            if (m_TeamType != ActivityTeamType.ZhanMengKaoHuo && m_TeamType != ActivityTeamType.ZhanMengDaTi && RemineJoinTimes() <= 0)
            {
                return false;
            }
            bool hasActivity = false;
            ActivityTipManager.GetActivityStage(beginTimeList, PrepareTime, out stage, out val, out hasActivity);

            if (!hasActivity)
            {
                return false;
            }
            
            return true;
        }
        public void CheckAndShowHint()
        {
            if (Global.Data == null || !Global.Data.PlayGame)
            {
                return;
            }
            if (Global.Data.roleData == null)
            {
                return;
            }
            // GongNengIDs.None skips the function-forbid check.
            if (gongNengIDs != GongNengIDs.None && Global.IsForbidFun((int)gongNengIDs))
            {
                return;
            }
            DateTime dt;
            DateTime now = DateTime.Now;
            // Compares second-of-minute values, so the body runs whenever the clock's seconds
            // field has changed since the last check; going from 59 to 0 gives a difference of 59
            // and still passes.
            if (Mathf.Abs(now.Second - m_LastCheckTime) >= 1)
            {
                m_LastCheckTime = DateTime.Now.Second;
                Enum_Activity_Stage stage = Enum_Activity_Stage.None;
                int val = 0;
                if (!CanHint(out stage, out val))
                {
                    if (NeedHint(HintType.RedPoint))
                    {
                        // When hints are not possible, the red point is cleared, but only if the
                        // flag includes RedPoint.
                        ActivityTipManager.SetActivityTipItemActive(tipTypes, false);
                    }
                    return;
                }
                if (NeedHint(HintType.RedPoint))
                {
                    ActivityTipManager.SetActivityTipItemActive(tipTypes, true);
                }
                #region 开放活动，如果有tip就加tip提示
                if (!m_HintDone)
                {
                    if (NeedHint(HintType.MsgBox))
                    {
                        dt = Global.GetCorrectDateTime();
                        int curSecond = dt.Hour * 3600 + dt.Minute * 60 + dt.Second;
                        // The hint is marked done even when the player is already on an activity
                        // map, so no box appears for the rest of this window.
                        if (huoDongMaps.Contains(Global.Data.roleData.MapCode))
                        {
                            //如果玩家是在活动地图中，就不给他提示加入活动的消息盒
                            m_HintTime = curSecond;
                            m_HintDone = true;                            
                            return;
                        }
                        m_HintTime = curSecond;
                        m_HintDone = true;
                        //如果在城镇中，也给时间表设成提示状态                
                        SetActivityTip();
                        // LostCity gets only the timetable tip, with no message box.
                        if (m_TeamType != ActivityTeamType.LostCity)
                        {
                            MsgBoxUILogic.MsgBoxStyle style = new MsgBoxUILogic.MsgBoxStyle();
                            style.showInThisScene = sceneUIClass;
                            TMUITool.MessageBox(HintStr,
                                                (UnityEngine.GameObject obj) => {
                                                    // The button may be pressed later, so the activity
                                                    // stage and the player's map are checked again at
                                                    // click time.
                                                    bool hasActivity = false;
                                                    ActivityTipManager.GetActivityStage(beginTimeList, PrepareTime, out stage, out val, out hasActivity);
                                                    if (!hasActivity)
                                                    {
                                                        Super.HintMainText(Localization.Get("STR_HUODONGYIJINGJIESHU1787"), 0, MainHintLogic.HintIconType.Goods);
                                                        return;
                                                    }
                                                    if (huoDongMaps.Contains(Global.Data.roleData.MapCode))
                                                    {
                                                        //如果玩家是在活动地图中，点进去会提示已在地图内
                                                        Super.HintMainText(Localization.Get("STR_NINYIJINGZAIDANGQIAN1788"), 0, MainHintLogic.HintIconType.Goods);
                                                        return;
                                                    }
                                                    SelroRel temp = GameUIFrameLogic.GetInstance().GetUIInstanceByType(WinType);
                                                    // The activity window is not opened again if it is
                                                    // already open.
                                                    if (temp != null && temp.isOpen())
                                                    {
                                                        //已打开该活动界面，直接返回
                                                        return;
                                                    }
                                                    TMUITool.UI(WinType);
                                                },
                                                null, style, Localization.Get("STR_Tips_ChaKan"));
                        }
                        
                    }
                }
                #endregion

            }
        }

        /// <summary>
        /// The values are bit positions for GetHintFlag and NeedHint, not masks.
        /// </summary>
        public enum HintType
        {
            MsgBox = 0x1,
            RedPoint = 0x2,
        }
    }
}
