/*
 * Holds one row of the activity configuration table and provides static lookups over the whole
 * table. The loader is expected to call CopyFrom once per XML row. CopyFrom copies each column
 * from a same-named attribute, then derives param1 and param2 from NeedLevel. Every lookup reads
 * the shared table held by ConfigVO<ActivityAllVO>.Instance through GetEnumrator and skips null
 * rows. The single-result lookups return the first match in enumeration order, or null when
 * nothing matches.
 */
using System;
using System.Collections.Generic;
using Mellalia.Xml;
using AldaRix.Common;

public class ActivityAllVO : TableVO
{
    /// <summary>
    /// Values that the int ActivityTab column can hold. GetPartDataByTab compares ActivityTab to a
    /// plain int, so these values must stay in step with the table data.
    /// </summary>
    public enum ActivityTabEnum
    {
        NotOpen = -1,
        ActivityUI = 1,
        ActivityVIPUI = 2,
        ActivityKuaFuUI = 3,
    }

    public string ActivityName;	//活动名	
    public string ActivityPic;	//活动图片资源	
    public int ActivityType;	//活动类型	
    public int ActivityTeam;	//活动玩法类型	
    public int ActivityTime;	//开启时间（秒）	
    public string ActivityLogo;	//icon	
    public int MeiJu;	//活动次数上限	-1，0表示无限;非0减1
    public string HuoDongTime;	//开启时间（天,小时:分）	-1表示根据策划表配置时间
    public string HuoDongName;	//活动名	
    public int BossId;	//怪物ID	-1，0表示不用设置
    public string HuoDongDes;	//活动描述	
    public int NeedVip;	//需要vip	
    public int MinLevel;	//开启等级	
    public int MaxLevel;	//结束等级	
    public int HuoDongLevel;	//活动等级ID	
    public int HuoDongMap;	//活跃地图	
    public int EnterType;	//进入类型	
    public int OpenType;	//开启方式	
    public string OpenCanShu;	//开启参数	
    public string NeedGoods; //花费（元宝，绑定元宝，银币，龙币，物品id：数量）	
    public int ComZhanLi;	//比较战力	
    public string AwardGoods;	//奖励物品（id，数量）	绑元
    public string ModelId;	//模型id	
    public string PicId;	//图片id	
    public string ActivityTips;	//活动玩法描述	
    public string OpenTime;	//开启时间点	
    public int ReadyTime;	//准备时间(开打前的倒计时,单位秒)	活动倒计时
    public int BattleTime;	//战斗时间(活动的持续时间,单位秒)	活动倒计时
    public int ClearTime;	//清楚时间(活动结束后,玩家离开前的倒计时,单位秒)	活动倒计时
    public int ReleaveMode;	//遗忘模式(只对副本类型玩法有意义, 1离开地图, 2停留在地图,属性恢复())	
    public int ReleaveTime;	//副本遗忘时间(疲劳增减)	
    public string GuanKa;	//	关卡id
    public string StartTips;	//	开始提示
    public int TipsLastTime;	//	提示持续时间
    public string HuoDongNum;	//参与活动数量	策划用
    public int ActivityTab;	//活动标签页	
    public string ActivityIcon;	//活动图标	
    public string ActivityDate;	//活动日期	
    public int ActivityOrder;	//活动排序	
    public string Explain;	//活动说明	
    public int NeedZhuanZhi;	//转职	
    public int NeedTask;	//需要主线任务	
    public string NeedLevel;	//__声望等级	
    public int NeedZhanMengLevel;	//战盟等级	
    public int NeedShenGeLevel;	//神格等级

    /// <summary>
    /// Not read from XML. CopyFrom derives both values from NeedLevel, and they stay 0 when
    /// NeedLevel is empty.
    /// </summary>
    public int param1;
    public int param2;

    public int DurationTime
    {
        // Total length of the ready, battle and clear phases. For example, ReadyTime 60,
        // BattleTime 600 and ClearTime 30 give 690.
        get { return ReadyTime + BattleTime + ClearTime; }
    }

    public override void CopyFrom(XElement xml)
    {
        // base.CopyFrom is not called here, so ID is filled only from the ActivityId attribute.
        xml.ParseInt("ActivityId", ref ID);
        xml.ParseStr("ActivityName", ref ActivityName);
        xml.ParseStr("ActivityPic", ref ActivityPic);
        xml.ParseInt("ActivityType", ref ActivityType);
        xml.ParseInt("ActivityTeam", ref ActivityTeam);
        xml.ParseInt("ActivityTime", ref ActivityTime);
        xml.ParseStr("ActivityLogo", ref ActivityLogo);
        xml.ParseInt("MeiJu", ref MeiJu);
        xml.ParseStr("HuoDongTime", ref HuoDongTime);
        xml.ParseStr("HuoDongName", ref HuoDongName);
        xml.ParseInt("BossId", ref BossId);
        xml.ParseStr("HuoDongDes", ref HuoDongDes);
        xml.ParseInt("NeedVip", ref NeedVip);
        xml.ParseInt("MinLevel", ref MinLevel);
        xml.ParseInt("MaxLevel", ref MaxLevel);
        xml.ParseInt("HuoDongLevel", ref HuoDongLevel);
        xml.ParseInt("HuoDongMap", ref HuoDongMap);
        xml.ParseInt("EnterType", ref EnterType);
        xml.ParseInt("OpenType", ref OpenType);
        xml.ParseStr("OpenCanShu", ref OpenCanShu);
        xml.ParseStr("NeedGoods", ref NeedGoods);
        xml.ParseInt("ComZhanLi", ref ComZhanLi);
        xml.ParseStr("AwardGoods", ref AwardGoods);
        xml.ParseStr("ModelId", ref ModelId);
        xml.ParseStr("PicId", ref PicId);
        xml.ParseStr("ActivityTips", ref ActivityTips);
        xml.ParseStr("OpenTime", ref OpenTime);
        xml.ParseInt("ReadyTime", ref ReadyTime);
        xml.ParseInt("BattleTime", ref BattleTime);
        xml.ParseInt("ClearTime", ref ClearTime);
        xml.ParseInt("ReleaveMode", ref ReleaveMode);
        xml.ParseInt("ReleaveTime", ref ReleaveTime);
        xml.ParseStr("GuanKa", ref GuanKa);
        xml.ParseStr("StartTips", ref StartTips);
        // The XML attribute is named TipsLast, not TipsLastTime, so renaming either side breaks
        // this mapping.
        xml.ParseInt("TipsLast", ref TipsLastTime);
        xml.ParseStr("HuoDongNum", ref HuoDongNum);
        xml.ParseInt("ActivityTab", ref ActivityTab);
        xml.ParseStr("ActivityIcon", ref ActivityIcon);
        xml.ParseStr("ActivityDate", ref ActivityDate);
        xml.ParseInt("ActivityOrder", ref ActivityOrder);
        xml.ParseStr("Explain", ref Explain);
        xml.ParseInt("NeedZhuanZhi", ref NeedZhuanZhi);
        xml.ParseInt("NeedTask", ref NeedTask);
        xml.ParseStr("NeedLevel", ref NeedLevel);
        xml.ParseInt("NeedZhanMengLevel", ref NeedZhanMengLevel);
        xml.ParseInt("NeedShenGeLevel", ref NeedShenGeLevel);
        // "a,b" puts a into param1 and b into param2, so "3,5" gives 3 and 5. A value without a
        // comma sets only param2, so "5" gives param2 5 and leaves param1 as it was. Parts after
        // the second comma are ignored.
        if (!String.IsNullOrEmpty(NeedLevel))
        {
            try
            {
                if (NeedLevel.Contains(","))
                {
                    param1 = AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(NeedLevel.Split(',')[0]);
                    param2 = AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(NeedLevel.Split(',')[1]);
                }
                else
                {
                    param2 = AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(NeedLevel);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the split or the conversion zeroes both params and is logged,
                // so one bad cell does not stop the row from loading.
                param1 = 0;
                param2 = 0;
                MUDebug.LogError(ex);
            }
        }
    }

    /// <summary>
    /// 根据ID获取活动信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static ActivityAllVO GetDataByID(int id)
    {
        // Keyed lookup by ActivityId, delegated to the shared table.
        return ConfigVO<ActivityAllVO>.Instance.GetData(id);
    }

    /// <summary>
    /// 根据地图ID获取活动信息
    /// </summary>
    /// <param name="huodongMap"></param>
    /// <returns></returns>
    public static ActivityAllVO GetDataByHuoDongMap(int huodongMap)
    {
        // Linear scan over all rows. When several rows share a map, the row that comes first in
        // the dictionary's enumeration order wins.
        var itr = GetEnumrator();
        while (itr.MoveNext())
        {
            if (itr.Current.Value == null) continue;
            if (itr.Current.Value.HuoDongMap == huodongMap)
            {
                return itr.Current.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// 活动玩法类型获取活动信息
    /// </summary>
    /// <param name="teamType"></param>
    /// <returns></returns>
    public static ActivityAllVO GetDataByTeamType(int teamType)
    {
        var itr = GetEnumrator();
        while (itr.MoveNext())
        {
            if (itr.Current.Value == null) continue;
            if (itr.Current.Value.ActivityTeam == teamType)
            {
                return itr.Current.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// 根据Tab获取活动信息
    /// </summary>
    public static List<int> GetPartDataByTab(int tab)
    {
        // Returns IDs, not rows, keeping only the first row met for each ActivityTeam within the
        // tab. For example, rows (ID 1, team 5), (ID 2, team 5) and (ID 3, team 7) met in that
        // order give [1, 3]. teams is searched linearly, so the cost grows with the number of
        // distinct teams.
        List<int> datas = new List<int>();
        List<int> teams = new List<int>();
        var itr = GetEnumrator();
        while (itr.MoveNext())
        {
            if (itr.Current.Value == null) continue;
            ActivityAllVO data = itr.Current.Value;
            if (data.ActivityTab == tab)
            {
                int id = data.ID;
                int team = data.ActivityTeam;
                if (!teams.Contains(team))
                {
                    datas.Add(id);
                    teams.Add(team);
                }
            }
        }
        // Releases the enumerator once the scan has finished.
        itr.Dispose();
        return datas;
    }

    /// <summary>
    /// 根据TeamType获取活动信息
    /// </summary>
    public static ListView<ActivityAllVO> GetAllDataByTeamType(int teamType)
    {
        // Unlike GetDataByTeamType, collects every row with the given team, in enumeration order,
        // and returns an empty list when none match.
        ListView<ActivityAllVO> ret = new ListView<ActivityAllVO>();
        var itr = GetEnumrator();
        while (itr.MoveNext())
        {
            if (itr.Current.Value == null) continue;
            if (itr.Current.Value.ActivityTeam == teamType)
            {
                ret.Add(itr.Current.Value);
            }
        }
        return ret;
    }

    

    /// <summary>
    /// Gives callers a fresh enumerator over the whole shared table, keyed by ID. Values may be
    /// null, which is why each caller here checks for null.
    /// </summary>
    public static DictionaryView<int, ActivityAllVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<ActivityAllVO>.Instance.GetData().GetEnumerator();
    }

    public static int TotalCount
    {
        // Counts entries in the shared table, including any with null values.
        get { return ConfigVO<ActivityAllVO>.Instance.GetData().Count; }
    }
}
