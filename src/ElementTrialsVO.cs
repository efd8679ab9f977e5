/*
 * Loads one trial-scene row from XML. After reading the raw strings, it parses the target-score,
 * boss-id and boss-coordinate columns into lists. BossIdList and BossPointList are parallel:
 * GetMonsterPointById finds a boss's index in the first list and returns the point at the same
 * index in the second. Static helpers fetch a row by key or hand out an enumerator over the whole
 * table.
 */
using System;
using System.Collections.Generic;
using Mellalia.Xml;
using Server.Data;
using AldaRix.Common;
using AldaRix.Drawing;

/// <summary>
/// 功能：元素试炼信息
/// </summary>
public class ElementTrialsVO : TableVO
{
    /// <summary>
    /// 最大人数
    /// </summary>
    public  int    MaxPeople;
    /// <summary>
    /// 出生点
    /// </summary>
    public  string BorningCoord;
    /// <summary>
    /// BossID
    /// </summary>
    public  string BossID;
    /// <summary>
    /// Boss刷新权重
    /// </summary>
    public  string BossRefreshWeight;
    /// <summary>
    /// Boss刷新坐标点
    /// </summary>
    public  string BossRefreshCoord;
    /// <summary>
    /// Boss刷新时间间隔
    /// </summary>
    public  int    BossRefreshSpace;
    /// <summary>
    /// BUFF ID
    /// </summary>
    public  string BuffID;
    /// <summary>
    /// BUFF权重
    /// </summary>
    public  string BuffRefreshWeight;
    /// <summary>
    /// 刷新BUFF需要团灭的怪
    /// </summary>
    public  int    BuffMonsterID;
    /// <summary>
    /// BUFF刷新坐标点
    /// </summary>
    public  string BuffRefreshCoord;
    /// <summary>
    /// Buff图标刷新时间间隔
    /// </summary>
    public  int    BuffRefreshSpace;
    /// <summary>
    /// Boss积分
    /// </summary>
    public  int    BossIntegral;
    /// <summary>
    /// 小怪积分
    /// </summary>
    public  int    MonsterIntegral;
    /// <summary>
    /// 目标积分
    /// </summary>
    public  string IntegralTarget;
    /// <summary>
    /// 奖励积分
    /// </summary>
    public  string IntegralReward;

    /// <summary>
    /// 目标积分列表
    /// </summary>
    public List<int>               IntegralTargetList  = new List<int>();
    /// <summary>
    /// Boss ids from BossID, in column order. Index i pairs with BossPointList[i].
    /// </summary>
    public List<int>               BossIdList          = new List<int>();
    /// <summary>
    /// Spawn points from BossRefreshCoord. Entries without exactly two comma fields are dropped, so
    /// the points after them move up one index.
    /// </summary>
    public List<Point>             BossPointList       = new List<Point>();

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        
        xml.ParseInt("MaxPeople", ref MaxPeople);
        xml.ParseStr("BorningCoord", ref BorningCoord);
        xml.ParseStr("BossID", ref BossID);
        xml.ParseStr("BossRefreshWeight", ref BossRefreshWeight);
        xml.ParseStr("BossRefreshCoord", ref BossRefreshCoord);
        xml.ParseInt("BossRefreshSpace", ref BossRefreshSpace);
        xml.ParseStr("BuffID", ref BuffID);
        xml.ParseStr("BuffRefreshWeight", ref BuffRefreshWeight);
        xml.ParseInt("BuffMonsterID", ref BuffMonsterID);
        xml.ParseStr("BuffRefreshCoord", ref BuffRefreshCoord);
        xml.ParseInt("BuffRefreshSpace", ref BuffRefreshSpace);
        xml.ParseInt("BossIntegral", ref BossIntegral);
        xml.ParseInt("MonsterIntegral", ref MonsterIntegral);
        xml.ParseStr("IntegralTarget", ref IntegralTarget);
        xml.ParseStr("IntegralReward", ref IntegralReward);

        // Empty segments are removed, so "100||300" yields [100, 300].
        string[] itList = IntegralTarget.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        if (itList != null && itList.Length > 0)
        {
            for (int i = 0; i < itList.Length; i++)
            {
                // A segment that is not an integer is still added, as 0, so the later targets keep
                // their positions.
                int it = 0; int.TryParse(itList[i], out it);
                IntegralTargetList.Add(it);
            }
        }

        string[] bossList = BossID.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        if (bossList != null && bossList.Length > 0)
        {
            for (int i = 0; i < bossList.Length; i++)
            {
                int bossId = 0; int.TryParse(bossList[i], out bossId);
                BossIdList.Add(bossId);
            }
        }

        // Each '|' entry is an "x,y" pair; "10,20|30,40" gives points (10,20) and (30,40).
        string[] bossPointList = BossRefreshCoord.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        if (bossPointList != null && bossPointList.Length > 0)
        {
            for (int i = 0; i < bossPointList.Length; i++)
            {
                string[] point = bossPointList[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (point != null && point.Length == 2)
                {
                    int x = 0;
                    int y = 0;

                    int.TryParse(point[0], out x);
                    int.TryParse(point[1], out y);

                    BossPointList.Add(new Point(x, y));
                }
            }
        }
    }

    /// <summary>
    /// 根据ID获取数据
    /// </summary>
    public static ElementTrialsVO GetDataByID(int id)
    {
        // Direct keyed lookup through ConfigVO, without a linear scan.
        return ConfigVO<ElementTrialsVO>.Instance.GetData(id);
    }

    /// <summary>
    /// 获取所有数据枚举器
    /// </summary>
    public static DictionaryView<int, ElementTrialsVO>.Enumerator GetEnumrator()
    {
        // Callers drive MoveNext themselves over ConfigVO's loaded table.
        return ConfigVO<ElementTrialsVO>.Instance.GetData().GetEnumerator();
    }

    /// <summary>
    /// 根据boss怪id获得该boss刷新坐标点
    /// </summary>
    public Point GetMonsterPointById(int nMonsterId)
    {
        // The first index whose id matches is used. With ids [5,7] and points [(1,2),(3,4)], id 7
        // gives (3,4).
        for (int i = 0; i < BossIdList.Count; i++)
        {
            if (BossIdList[i] == nMonsterId)
            {
                // Guards against having fewer points than ids. If the point is missing, the loop
                // goes on looking for a later match of the same id.
                if (BossPointList.Count > i)
                {
                    return BossPointList[i];
                }
            }
        }
        // (0,0) means the id was not found or had no point. It cannot be told apart from a real
        // point at the origin.
        return new Point(0, 0);
    }
}
