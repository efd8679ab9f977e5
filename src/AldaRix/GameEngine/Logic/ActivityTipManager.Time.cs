using System;
using System.Collections.Generic;
using System.Text;
using AldaRix.Common;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Where the day stands against an activity's open windows, each a (begin, end) pair of seconds
    /// since midnight, and the countdown text the activity screens show for it.
    /// </summary>
    public static partial class ActivityTipManager
    {
        private const int SECONDS_OF_DAY = 86400;

        private static StringBuilder m_TimeBuilder = new StringBuilder();

        private static int GetCurSecond()
        {
            DateTime dt = Global.GetCorrectDateTime();
            return dt.Hour * 3600 + dt.Minute * 60 + dt.Second;
        }

        /// <summary>
        /// The window curSecond falls in, else the next one today, else the last one of the day;
        /// bTip is true while curSecond is inside [min, max].
        /// </summary>
        public static void GetActivityTimes(List<KeyValuePair<int, int>> beginTimeList, int curSecond, out int min, out int max, out bool bTip)
        {
            min = 0;
            max = 0;
            bTip = false;
            if (null == beginTimeList || beginTimeList.Count <= 0)
            {
                return;
            }
            for (int i = 0; i < beginTimeList.Count; i++)
            {
                min = beginTimeList[i].Key;
                max = beginTimeList[i].Value;
                if (curSecond <= max)
                {
                    bTip = curSecond >= min;
                    return;
                }
            }
        }

        /// <summary>
        /// Remind: open now, val the seconds to its end. Ready2Join: in the prepare time before the
        /// start, val the seconds to the start. Ready2Open: not yet open, val the seconds to the next
        /// start. hasActivity is true while open or preparing. Returns true when the next start is
        /// tomorrow's first window.
        /// </summary>
        public static bool GetActivityStage(List<KeyValuePair<int, int>> beginTimeList, int PrepareTime, out Enum_Activity_Stage stage, out int val, out bool hasActivity)
        {
            stage = Enum_Activity_Stage.None;
            val = 0;
            hasActivity = false;
            if (null == beginTimeList || beginTimeList.Count <= 0)
            {
                return false;
            }
            int curSecond = GetCurSecond();
            for (int i = 0; i < beginTimeList.Count; i++)
            {
                int begin = beginTimeList[i].Key;
                int end = beginTimeList[i].Value;
                if (curSecond >= begin && curSecond < end)
                {
                    stage = Enum_Activity_Stage.Remind;
                    val = end - curSecond;
                    hasActivity = true;
                    return false;
                }
                if (curSecond < begin)
                {
                    val = begin - curSecond;
                    if (PrepareTime > 0 && val <= PrepareTime)
                    {
                        stage = Enum_Activity_Stage.Ready2Join;
                        hasActivity = true;
                    }
                    else
                    {
                        stage = Enum_Activity_Stage.Ready2Open;
                    }
                    return false;
                }
            }
            stage = Enum_Activity_Stage.Ready2Open;
            val = beginTimeList[0].Key + SECONDS_OF_DAY - curSecond;
            return true;
        }

        public static string GetActivityTimeStr(List<KeyValuePair<int, int>> beginTimeList, int PrepareTime, out bool isTimeToBegin, out bool crossDay)
        {
            int timeToOpen;
            return GetActivityTimeStr(beginTimeList, PrepareTime, out isTimeToBegin, out timeToOpen, out crossDay);
        }

        /// <summary>
        /// The countdown of the stage GetActivityStage gives; timeToOpen is its val.
        /// </summary>
        public static string GetActivityTimeStr(List<KeyValuePair<int, int>> beginTimeList, int PrepareTime, out bool isTimeToBegin, out int timeToOpen, out bool crossDay)
        {
            Enum_Activity_Stage stage = Enum_Activity_Stage.None;
            crossDay = GetActivityStage(beginTimeList, PrepareTime, out stage, out timeToOpen, out isTimeToBegin);
            m_TimeBuilder.Remove(0, m_TimeBuilder.Length);
            switch (stage)
            {
                case Enum_Activity_Stage.Remind:
                    return m_TimeBuilder.Append("[8dacc8]").Append(Localization.Get("STR_SHENGYUSHIJIAN")).Append("[-][7ae47a]").Append(UIHelper.FormatSecs(timeToOpen, "-")).Append("[-]").ToString();
                case Enum_Activity_Stage.Ready2Join:
                    return m_TimeBuilder.Append("[8dacc8]").Append(Localization.Get("STR_RUCHANG_TIME")).Append("[-][7ae47a]").Append(UIHelper.FormatSecs(timeToOpen, "-")).Append("[-]").ToString();
                case Enum_Activity_Stage.Ready2Open:
                    return m_TimeBuilder.Append("[8dacc8]").Append(Localization.Get("STR_SHENGYUKAIQISHIJIAN2019")).Append("[-][f94f4f]").Append(UIHelper.FormatSecs(timeToOpen, "-")).Append("[-]").ToString();
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The seconds to the next start, tomorrow's first one once today's have passed, after the
        /// head text (the localized time-to-open when none is given).
        /// </summary>
        public static string GetActivityTimeStrNext(List<KeyValuePair<int, int>> beginTimeList, out int timeToOpen, string headStr = null)
        {
            timeToOpen = 0;
            if (null == beginTimeList || beginTimeList.Count <= 0)
            {
                return string.Empty;
            }
            int curSecond = GetCurSecond();
            timeToOpen = beginTimeList[0].Key + SECONDS_OF_DAY - curSecond;
            for (int i = 0; i < beginTimeList.Count; i++)
            {
                if (curSecond < beginTimeList[i].Key)
                {
                    timeToOpen = beginTimeList[i].Key - curSecond;
                    break;
                }
            }
            if (null == headStr)
            {
                headStr = Localization.Get("STR_SHENGYUKAIQISHIJIAN2019");
            }
            m_TimeBuilder.Remove(0, m_TimeBuilder.Length);
            return m_TimeBuilder.Append("[8dacc8]").Append(headStr).Append("[-][7ae47a]").Append(UIHelper.FormatSecs(timeToOpen, "-")).Append("[-]").ToString();
        }

        /// <summary>
        /// Seconds left of the open window of the activity of this team, 0 when none is open.
        /// </summary>
        public static int GetRemainTimeByActivity(ActivityTeamType teamType)
        {
            ListView<ActivityAllVO> vos = ActivityShowUIBaseLogic.GetVoData(teamType);
            for (int i = 0; i < vos.Count; i++)
            {
                Enum_Activity_Stage stage = Enum_Activity_Stage.None;
                int val = 0;
                bool hasActivity = false;
                GetActivityStage(UIHelper.ParserTimeListString(vos[i].OpenTime), vos[i].ReadyTime, out stage, out val, out hasActivity);
                if (stage == Enum_Activity_Stage.Remind)
                {
                    return val;
                }
            }
            return 0;
        }

        /// <summary>
        /// maxTimes: the daily entries of the activity's copy (its GuanKa); restTimes: those left
        /// today. Both 0 when the activity has no copy.
        /// </summary>
        public static void GetActivityTimesInfo(ActivityAllVO vo, out int restTimes, out int maxTimes)
        {
            restTimes = 0;
            maxTimes = 0;
            if (null == vo || string.IsNullOrEmpty(vo.GuanKa))
            {
                return;
            }
            FuBenVO fuBen = ConfigVO<FuBenVO>.Instance.GetData(Global.SafeConvertToInt32(vo.GuanKa.Split(',')[0]));
            if (null == fuBen)
            {
                return;
            }
            maxTimes = fuBen.EnterNumber;
            int entered = 0;
            List<Server.Data.FuBenData> datas = Global.Data.roleData.FuBenDatas;
            if (null != datas)
            {
                int today = Global.GetOffsetDay(Global.GetCorrectDateTime());
                for (int i = 0; i < datas.Count; i++)
                {
                    if (datas[i].TimesID == fuBen.ID)
                    {
                        if (datas[i].DayID == today)
                        {
                            entered = datas[i].EnterNum;
                        }
                        break;
                    }
                }
            }
            restTimes = Math.Max(0, maxTimes - entered);
        }
    }
}
