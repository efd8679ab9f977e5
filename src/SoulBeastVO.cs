/*
 * Holds one row of the soul-beast table plus static lookups over all rows loaded into
 * ConfigVO<SoulBeastVO>. CopyFrom fills a row from its XML element. Every lookup then scans the
 * whole loaded table linearly, matching on EqualOrderID and, where needed, Level and Segment. The
 * dictionary key stays ID, so the EqualOrderID/Level/Segment triple is only found by scanning.
 * GetMaxLevel and GetMaxSegment report per-beast bounds, and GetNextSoulItemVOByLevelAndSegment
 * steps from one level/segment pair to the next.
 */
using ProtoBuf;
using AldaRix.Common;

/// <summary>
/// 英灵表格
/// </summary>
public class SoulBeastVO : TableVO
{
    //等级，品阶
    public int EqualOrderID; //英灵ID；

    public int Level; // 英灵等级；

    public int Segment; //英灵进阶；

    public string EqualOrderName; //英灵名称
    
    public string EqualOrderResource;//英灵图标

    public string Attributes;//英灵属性

    public int ZhanLi;
    
    public int Exp;//消耗经验

    public int CostMoney;

    public string CostGoods;

    public int MountLevel;

    public int MountGrade;

    public string BossId;

    public string SoulSpecialEffects;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // Does not call base.CopyFrom, so the ID attribute is parsed here directly; it stays the
        // dictionary key that ParseXMLToVO files the row under.
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("Level", ref Level);
        xml.ParseInt("Segment", ref Segment);
        xml.ParseInt("EqualOrderID", ref EqualOrderID);
        xml.ParseStr("EqualOrderName", ref EqualOrderName);
        xml.ParseStr("EqualOrderResource", ref EqualOrderResource);
        xml.ParseStr("Attributes", ref Attributes);
        xml.ParseInt("Exp", ref Exp);
        // BossId takes its value from the ConnectionEffects attribute, not from an attribute named
        // BossId.
        xml.ParseStr("ConnectionEffects", ref BossId);
        xml.ParseInt("ZhanLi", ref ZhanLi);
        xml.ParseInt("MountLevel", ref MountLevel);
        xml.ParseInt("MountGrade", ref MountGrade);
        xml.ParseInt("CostMoney", ref CostMoney);
        xml.ParseStr("CostGoods", ref CostGoods);
        xml.ParseStr("SoulSpecialEffects", ref SoulSpecialEffects);
    }

    /// <summary>
    /// Returns the EqualOrderResource of the first row the enumeration yields with a matching
    /// EqualOrderID, whatever its Level or Segment; an unknown id gives string.Empty.
    /// </summary>
    public static string GetImgURLById(int id)
    {
        string image = string.Empty;
        foreach (var item in ConfigVO<SoulBeastVO>.Instance.GetData())
        {
            if (id == item.Value.EqualOrderID)
            {
                image = item.Value.EqualOrderResource;
                return image;
            }
        }
        return image;
    }

    public static DictionaryView<int, SoulBeastVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<SoulBeastVO>.Instance.GetData().GetEnumerator();
    }

    /// <summary>
    /// 获取对应灵兽id，等级，阶数的SoulBeatVO
    /// </summary>
    /// <param name="soulID"></param>
    /// <param name="level"></param>
    /// <param name="segment"></param>
    /// <returns></returns>
    public static SoulBeastVO GetSoulBeastVO(int soulID, int level, int segment)
    {
        // Linear scan for the row matching all three keys; null when no row matches, so callers
        // must check before use.
        SoulBeastVO beastVo = null;
        var en = ConfigVO<SoulBeastVO>.Instance.GetData().GetEnumerator();
        while (en.MoveNext())
        {
            if (en.Current.Value.EqualOrderID == soulID && en.Current.Value.Level == level && en.Current.Value.Segment == segment)
            {
                beastVo = en.Current.Value;
                break;
            }
        }
        en.Dispose();
        return beastVo;
    }

    /// <summary>
    /// 根据当前阶段和级别来获取下一个阶段的信息
    /// </summary>
    /// <param name="level"></param>
    /// <param name="segment"></param>
    /// <param name="soulID"></param>
    /// <param name="maxSegment"></param>
    /// <returns></returns>
    public static SoulBeastVO GetNextSoulItemVOByLevelAndSegment(int level, int segment, int soulID, int maxSegment)
    {
        // Rolls over at the top segment: level 3, segment 5 with maxSegment 5 looks up level 4,
        // segment 0, while segment 2 looks up level 3, segment 3. Null comes back when no row has
        // the computed pair.
        int nextSegment = segment == maxSegment ? 0 : segment + 1;
        int nextLevel = segment == maxSegment ? level + 1 : level;
        var beastVOenmu = GetEnumrator();
        while (beastVOenmu.MoveNext())
        {
            var temp = beastVOenmu.Current.Value;
            if (temp.EqualOrderID == soulID && temp.Level == nextLevel && temp.Segment == nextSegment)
            {
                return temp;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取该灵兽id对应的最大等级
    /// </summary>
    /// <param name="soulId"></param>
    /// <returns></returns>
    public static int GetMaxLevel(int soulId)
    {
        // Starts at -1 so a soulId with no rows returns -1; otherwise the largest Level among its
        // rows.
        int max = -1;
        var beastVOenmu = GetEnumrator();
        while (beastVOenmu.MoveNext())
        {
            var temp = beastVOenmu.Current.Value;
            if (temp.EqualOrderID == soulId && max <= temp.Level)
            {
                max = temp.Level;
            }
        }
        return max;
    }

    /// <summary>
    /// 获取该灵兽id对应的最大等级下的最大阶数id
    /// </summary>
    /// <param name="soulId"></param>
    /// <param name="toplvmaxsgm">获取该最高级别的最大阶数</param>
    /// <returns></returns>
    public static int GetMaxSegment(int soulId, out int toplvmaxsgm)
    {
        // Returns the largest Segment over all levels of the soulId (-1 if it has no rows) and,
        // through toplvmaxsgm, the largest Segment among the rows at the highest Level.
        int max = -1;
        int maxLvl = 0;
        toplvmaxsgm = 0;
        var beastVOenmu = GetEnumrator();
        while (beastVOenmu.MoveNext())
        {
            var temp = beastVOenmu.Current.Value;
            if (temp.EqualOrderID == soulId)
            {
                if (max <= temp.Segment)
                {
                    max = temp.Segment;
                }

                // A higher level resets the top-level tally, which makes the result independent of
                // row order. Example rows (level,segment) (1,0),(1,3),(2,0),(2,1) return 3 with
                // toplvmaxsgm 1. Because maxLvl starts at 0, rows with a negative Level never
                // count toward toplvmaxsgm.
                if (temp.Level > maxLvl)
                {
                    maxLvl = temp.Level;
                    toplvmaxsgm = 0;
                }
                
                if (maxLvl == temp.Level && toplvmaxsgm <= temp.Segment)
                {
                    toplvmaxsgm = temp.Segment;
                }
            }
        }
        return max;
    }
}
