/*
 * Keeps the client's copy of the server-merge activity start time and works out each activity's
 * open window from it and the MergeActivityTabVO config. The start time is fetched lazily. Reading
 * HeFuStartTime before a value arrives sends a throttled CMD_SPR_MERGESERVER_OPENTIME request.
 * RespondHeFuHuoDongOpenTime later parses the reply and assigns it through the private setter,
 * which marks the time as initialised and runs the registered listeners. End times fall on the
 * last configured day at 23:59:59, counting the start day as day one. All of this state lives on a
 * lazily created singleton that Clear throws away.
 */
using AldaRix.Common;
using Server.Data;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 合服活动开启和数据等管理类
/// </summary>
public class HeFuHuoDongDataManager
{
    /// <summary>
    /// Minimum gap between automatic start-time requests, compared against the difference of two
    /// GetCorrectLocalTime readings.
    /// </summary>
    private static readonly int ASYNC_INTERVAL_SEC = 5000;

    private static HeFuHuoDongDataManager m_Inst;

    public static HeFuHuoDongDataManager Instance
    {
        get
        {
            if (m_Inst == null)
            {
                m_Inst = new HeFuHuoDongDataManager();
            }
            return m_Inst;
        }
    }

    private bool m_InitHeFuStartTimeDone = false; //合服开始时间初始标志
    private long m_LastAsyncTimeTick = 0; //上次请求时间Tick
    /// <summary>
    /// Callbacks run in insertion order each time a start time is assigned;
    /// AddHeFuTimeChangeListener keeps duplicates out.
    /// </summary>
    private ListView<Action> heFuStartTimeChangeAction = new ListView<Action>(); //合服开始时间有效后需要更新的一系列委托
    
    private DateTime m_HeFuStartTime; 
    /// <summary>
    /// 合服活动开始时间（每转生角色在开始时间当天可以参与活动）
    /// </summary>
    public DateTime HeFuStartTime
    {
        get
        {
            // Until a reply has been stored, this re-requests whenever the last request is older
            // than ASYNC_INTERVAL_SEC. The reply arrives later, so this read still returns the old
            // value, which is default(DateTime) before the first reply.
            if (!m_InitHeFuStartTimeDone && AldaRix.GameEngine.Logic.Global.GetCorrectLocalTime() - m_LastAsyncTimeTick > ASYNC_INTERVAL_SEC)
            {
                RequestHeFuHuodongOpenTime(HeFuHuoDongType.HFHDT_DayRecharge); //合服活动开启时间为所有活动公用，随便哪个活动请求都行
            }
            return m_HeFuStartTime;
        }
        private set
        {
            m_InitHeFuStartTimeDone = true;
            m_HeFuStartTime = value;
            // Listeners run synchronously inside the setter, so they already see the new value;
            // null entries are skipped.
            for (int i = 0; i < heFuStartTimeChangeAction.Count; i++)
            {
                if (heFuStartTimeChangeAction[i] != null)
                {
                    heFuStartTimeChangeAction[i]();
                }
            }
        }
    }

    /// <summary>
    /// 活动最后开启日期
    /// </summary>
    public DateTime HeFuLastTime
    {
        get
        {
            // Uses the longest configured activity. A start on day D with 7 days gives day D+6 at
            // 23:59:59. With no config rows the day count is 0 and the result is the day before
            // the start.
            DateTime d = HeFuStartTime.AddDays(MaxHeFuActivityDays() - 1);
            return new DateTime(d.Year, d.Month, d.Day, 23, 59, 59);
        }
    }

    /// <summary>
    /// 添加合服开启时间修改监听
    /// </summary>
    public void AddHeFuTimeChangeListener(Action action)
    {
        if (!heFuStartTimeChangeAction.Contains(action))
        {
            heFuStartTimeChangeAction.Add(action);
        }
    }

    /// <summary>
    /// 移除合服开启时间修改监听
    /// </summary>
    public void RemoveHeFuTimeChangeListener(Action action)
    {
        if (heFuStartTimeChangeAction.Contains(action))
        {
            heFuStartTimeChangeAction.Remove(action);
        }
    }

    /// <summary>
    /// 活动开启，(比较用的时间都包含配置的开启时间当天+每个活动配置开启天数，精调同开服活动关闭精调)
    /// </summary>
    public bool IsHeFuActivityOpen(HeFuHuoDongType huoDongType)
    {
        // Both bounds are strict, so the exact start instant and the final 23:59:59 instant count
        // as closed.
        if (AldaRix.GameEngine.Logic.Global.GetCorrectDateTime() > HeFuStartTime && 
            AldaRix.GameEngine.Logic.Global.GetCorrectDateTime() < GetHeFuActivityEndTime(huoDongType))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取活动的关闭时间
    /// </summary>
    public DateTime GetHeFuActivityEndTime(HeFuHuoDongType huoDongType)
    {
        return GetHeFuActivityEndTime(MergeActivityTabVO.GetDataByID((int)huoDongType));
    }

    public DateTime GetHeFuActivityEndTime(MergeActivityTabVO vo)
    {
        // Same rule as HeFuLastTime but with this activity's own Days; Days 1 ends on the start
        // day itself.
        DateTime d = HeFuStartTime.AddDays(vo.Days - 1);
        return new DateTime(d.Year, d.Month, d.Day, 23, 59, 59);
    }

    /// <summary>
    /// 角色登出游戏，清空管理类缓存数据（还原成默认数据）
    /// </summary>
    public void Clear()
    {
        // Drops the singleton so the next Instance access builds a fresh one with no start time
        // and no listeners; references held elsewhere keep the old object.
        m_Inst = null;
    }
    
    /// <summary>
    /// 最后结束的活动配置
    /// </summary>
    public static MergeActivityTabVO GetLatestHeFuActivity()
    {
        // Returns the row with the largest Days, skipping null values; on ties the earliest
        // enumerated row wins, and an empty table yields null.
        var it = MergeActivityTabVO.GetEnumrator();
        MergeActivityTabVO last = null;
        while (it.MoveNext())
        {
            if (it.Current.Value == null)
            {
                continue;
            }
            if (last == null)
            {
                var item = it.Current;
                last = item.Value;
            }
            if (last.Days < it.Current.Value.Days)
            {
                last = it.Current.Value;
            }
        }
        it.Dispose();
        return last;
    }


    /// <summary>
    /// 配置的活动开启时间转换成天数(包括开启当天)
    /// </summary>
    /// <returns></returns>
    public static int MaxHeFuActivityDays()
    {
        MergeActivityTabVO vo = GetLatestHeFuActivity();
        if (vo == null)
        {
            return 0;
        }
        return vo.Days;
    }

    /// <summary>
    /// 请求合服活动的开启时间(SPR_MERGESERVER_OPENTIME)
    /// </summary>
    /// <param name="huoDongType">活动开始时间为全活动和公用的,随便哪个默认值都可以</param>
    public static void RequestHeFuHuodongOpenTime(HeFuHuoDongType huoDongType = HeFuHuoDongType.HFHDT_DayRecharge)
    {
        // Stamped before sending so the HeFuStartTime getter does not resend within
        // ASYNC_INTERVAL_SEC.
        Instance.m_LastAsyncTimeTick = AldaRix.GameEngine.Logic.Global.GetCorrectLocalTime();
        ReqHFActivityData reqData = new ReqHFActivityData() { type = (int)huoDongType };
        byte[] bytes = DataHelperEx.ObjectToBytes(reqData);
        AldaRix.GameEngine.GameUIFrameLogic.GetInstance().SendMessage(AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_MERGESERVER_OPENTIME, bytes);
    }

    /// <summary>
    /// 服务器返回合服活动的开启时间(SPR_MERGESERVER_OPENTIME)
    /// </summary>
    public static void RespondHeFuHuoDongOpenTime(AldaRix.GameEngine.Network.MUSocketConnectEventArgs e)
    {
        ResHFMergeServerActivityOpenTime data = DataHelperEx.BytesToObject<ResHFMergeServerActivityOpenTime>(e.bytesData, 0, e.bytesData.Length);
        DateTime hefuStartTime;
        // DateTime.TryParse uses the current culture; a missing or unparsable reply leaves the
        // stored time unchanged.
        if (data != null && DateTime.TryParse(data.starttime, out hefuStartTime))
        {
            Instance.HeFuStartTime = hefuStartTime;
        }
        // Logs only while no start time has ever been stored, so a bad reply after an earlier good
        // one produces no log.
        if (!Instance.m_InitHeFuStartTimeDone)
        {
            MUDebug.LogError("服务器返回合服活动开启时间错误" + data);
        }
    }

    /// <summary>
    /// 活动开始。结束时间格式（"yyyy.MM.dd-yyyy.MM.dd"）
    /// </summary>
    public string GetActivityStartAndEndTimeString(HeFuHuoDongType type)
    {
        string str = string.Empty;
        // Both dates come from HeFuStartTime, so this read may itself trigger a start-time
        // request.
        string startTime = HeFuStartTime.ToString("yyyy.MM.dd");
        string endTime = GetHeFuActivityEndTime(type).ToString("yyyy.MM.dd");
        StringBuilder strBuilder = new StringBuilder();
        strBuilder.Append(startTime);
        strBuilder.Append('-');
        strBuilder.Append(endTime);
        str = strBuilder.ToString();
        strBuilder.Remove(0, strBuilder.Length);
        return str;
    }
}
