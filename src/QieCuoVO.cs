/*
 * Defines one sparring configuration row covering a player level range. It holds the map, spawn
 * point, invite cooldown and match time limit. GetVOByLevel finds the row for a level. GetCDTime
 * and GetMaxTime read one value from that row, falling back to 0 when there is none.
 */
using AldaRix.Common;
using Mellalia.Contract;

/// <summary>
/// 切磋配置VO
/// </summary>
public class QieCuoVO : TableVO
{

    /// <summary>
    /// 地图编号
    /// </summary>
    public int MapCode;
    /// <summary>
    /// 玩家最小等级
    /// </summary>
    public int MinLevel;
    /// <summary>
    /// 玩家最大等级
    /// </summary>
    public int MaxLevel;

    /// <summary>
    /// 出生点
    /// </summary>
    public string BirthPoint;


    /// <summary>
    /// 发起切磋后的N秒内不能再次发起切磋
    /// </summary>
    public int InviteCD;

    /// <summary>
    /// 只有比发起挑战或者被发起挑战的玩家等级高LevelGap级以内的玩家才能被切磋
    /// </summary>
    public int LevelGap;

    /// <summary>
    /// 比武最长时间（单位：秒）
    /// </summary>
    public int MaxTime;

    /// <summary>
    /// 由节点初始化
    /// </summary>
    /// <param name="xml">节点信息</param>
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("MapCode", ref MapCode);
        xml.ParseInt("MinLevel", ref MinLevel);
        xml.ParseInt("MaxLevel", ref MaxLevel);
        xml.ParseStr("BirthPoint", ref BirthPoint);
        xml.ParseInt("InviteCD", ref InviteCD);
        xml.ParseInt("LevelGap", ref LevelGap);
        xml.ParseInt("MaxTime", ref MaxTime);
    }
    

    /// <summary>
    /// 获取切磋配置数据
    /// </summary>
    /// <param name="level">玩家等级</param>
    public static QieCuoVO GetVOByLevel(int level)
    {
        // Returns the first row, in enumeration order, whose inclusive [MinLevel, MaxLevel]
        // contains level. If ranges overlap, the earlier row wins. It returns null when the table
        // is missing or no range matches.
        QieCuoVO vo = null;
        DictionaryView<int, QieCuoVO> configData = ConfigVO<QieCuoVO>.Instance.GetData();
        if (configData != null)
        {
            var it = configData.GetEnumerator();
            while (it.MoveNext())
            {
                var kv = it.Current;
                var vovo = kv.Value;
                if (vovo.MinLevel <= level && vovo.MaxLevel >= level)
                {
                    vo = vovo;
                    break;
                }
            }
        }

        return vo;
    }

    /// <summary>
    /// 获取发起切磋后的无法发起切磋的CD时间
    /// </summary>
    /// <param name="level">玩家等级</param>
    public static int GetCDTime(int level)
    {
        // 0 is returned when no row covers the level.
        int value = 0;
        var qievo = GetVOByLevel(level);
        if (qievo != null)
        {
            value = qievo.InviteCD;
        }
        return value;
    }

    /// <summary>
    /// 获取比武的最长时间
    /// </summary>
    /// <param name="level">玩家等级</param>
    public static int GetMaxTime(int level)
    {
        // As with GetCDTime, a level outside every range yields 0.
        int value = 0;
        var qievo = GetVOByLevel(level);
        if (qievo != null)
        {
            value = qievo.MaxTime;
        }
        return value;
    }
}
