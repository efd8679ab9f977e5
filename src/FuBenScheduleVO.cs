/*
 * Describes one schedule entry of a copy. CopyFrom stores raw attribute strings, and properties
 * parse them on demand: PosID becomes a position and radius, MonstersTotal a total count and a
 * per-monster map. Parse failures are logged with the row ID and yield zero or a partly filled
 * result. Static helpers scan the whole ConfigVO table to find an entry by ID or by copy and
 * target, or to count a copy's entries.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using Mellalia.Xml;
using UnityEngine;

public class FuBenScheduleVO : TableVO
{

    public int fubenId;
    public int targetId;

    /// <summary>
    /// Expected as "x,y,r" in hundredths of a unit. For example, "1250,-300,200" gives Pos (12.5,
    /// 0, -3) and Radio 2.
    /// </summary>
    private string posId;
    /// <summary>
    /// Expected as "monsterId,count" pairs joined by '|'.
    /// </summary>
    private string monsterTotal;
    private Dictionary<int, int> m_MonsterDeathCounter;

    /// <summary>
    /// Parsed again on every read with nothing cached; Y is always 0.
    /// </summary>
    public Vector3 Pos 
    {
        get 
        {
            if (string.IsNullOrEmpty(posId))
            {
                return Vector3.zero;
            }
            string[] pos;
            try
            {
                pos = posId.Split(',');
                int tX = Convert.ToInt32(pos[0]);
                int tY = Convert.ToInt32(pos[1]);
                // Dividing by 100f keeps the fraction, so 1250 becomes 12.5 rather than 12.
                return new Vector3(tX / 100f, 0, tY / 100f);
            }
            catch (Exception)
            {
                MUDebug.LogError("FuBenSchedule.xml PosID数据有误 ID=" + ID);
                return Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Reads the third part of the same string, so a two-part PosID still yields a valid Pos but
    /// logs an error here and returns 0.
    /// </summary>
    public float Radio 
    {
        get 
        {
            if (string.IsNullOrEmpty(posId))
            {
                return 0f;
            }
            string[] tR;
            try
            {
                tR = posId.Split(',');
                int r = Convert.ToInt32(tR[2]);
                return r / 100f;
            }
            catch (Exception)
            {
                MUDebug.LogError("FuBenSchedule.xml PosID数据有误 ID=" + ID);
                return 0f;
            }
        }
    }

    /// <summary>
    /// 获取怪物总数量
    /// </summary>
    /// <returns></returns>
    public int MonsterTotalNum 
    {
        get 
        {
            if (string.IsNullOrEmpty(monsterTotal))
            {
                return 0;
            }
            string[] tMonsters;
            string[] tMonster;
            int count;
            int tResult;
            try
            {
                tMonsters = monsterTotal.Split('|');
                count = 0;
                for (int i = 0; i < tMonsters.Length; i++)
			    {
			        tMonster = tMonsters[i].Split(',');
                    count += Convert.ToInt32(tMonster[1]);
			    }
                tResult = count;
            }
            catch (Exception)
            {
                MUDebug.LogError("FuBenSchedule.xml MonstersTotal数据有误 ID=" + ID);
                return 0;
            }
            return tResult;
        }
    }
    
    /// <summary>
    /// Built once and cached in m_MonsterDeathCounter. The field is assigned before parsing, so a
    /// failed parse caches whatever was added so far and later reads return it without logging
    /// again. A null MonstersTotal or a duplicate monster ID also ends parsing through the catch.
    /// Callers share this one mutable dictionary, so any change they make is seen on later reads.
    /// </summary>
    public Dictionary<int,int> MonsterDeathCounter 
    {
        get 
        {
            if (m_MonsterDeathCounter == null)
            {
                m_MonsterDeathCounter = new Dictionary<int, int>();
                string[] tMonsters;
                string[] tMonster;
                int tMonsterId;
                int count;

                try
                {
                    tMonsters = monsterTotal.Split('|');
                    for (int i = 0; i < tMonsters.Length; i++)
                    {
                        tMonster = tMonsters[i].Split(',');
                        tMonsterId = Convert.ToInt32(tMonster[0]);
                        count = Convert.ToInt32(tMonster[1]);
                        m_MonsterDeathCounter.Add(tMonsterId, count);
                    }
                }
                catch (Exception)
                {
                    MUDebug.LogError("FuBenSchedule.xml MonstersTotal数据有误 ID=" + ID);
                    return m_MonsterDeathCounter;
                }
            }
            return m_MonsterDeathCounter;
        }
    }

    public override void CopyFrom(XElement xml)
    {
        // -1 is passed as the fallback for each integer attribute.
        this.ID = xml.GetAttributeInt("ID", -1);
        fubenId = xml.GetAttributeInt("FuBenID", -1);
        targetId = xml.GetAttributeInt("TargetID", -1);
        posId = xml.GetAttributeStr("PosID");
        monsterTotal = xml.GetAttributeStr("MonstersTotal");
    }

    /// <summary>
    /// 根据id获取FuBenScheduleVO
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static FuBenScheduleVO GetFuBenScheduleVOByID(int id) 
    {
        DictionaryView<int, FuBenScheduleVO> dic = ConfigVO<FuBenScheduleVO>.Instance.GetData();
       
        FuBenScheduleVO vo = null;
        DictionaryView<int, FuBenScheduleVO>.Enumerator enumertor = dic.GetEnumerator();
        while (enumertor.MoveNext())
        {
            KeyValuePair<int, FuBenScheduleVO> kp = enumertor.Current;
            FuBenScheduleVO value = kp.Value;
            if (value.ID == id)
            {
                vo = value;
            }
        }
        return vo;
    }
    /// <summary>
    /// 根据副本ID和副本文件内部的TargetId获取FuBenScheduleVO
    /// 用于服务器发波次时候用到
    /// </summary>
    /// <param name="fubenId"></param>
    /// <param name="targetId"></param>
    /// <returns></returns>
    public static FuBenScheduleVO GetFuBenScheduleVOByFuBenID(int fubenId, int targetId)
    {
        DictionaryView<int, FuBenScheduleVO> dic = ConfigVO<FuBenScheduleVO>.Instance.GetData();

        FuBenScheduleVO vo = null;
        DictionaryView<int, FuBenScheduleVO>.Enumerator enumertor = dic.GetEnumerator();
        while (enumertor.MoveNext())
        {
            KeyValuePair<int, FuBenScheduleVO> kp = enumertor.Current;
            FuBenScheduleVO value = kp.Value;
            if (value.fubenId == fubenId && value.targetId == targetId)
            {
                vo = value;
            }
        }
        return vo;
    }

    /// <summary>
    /// 获取某个副本的最大波数
    /// </summary>
    /// <param name="fubenId"></param>
    /// <returns></returns>
    public static int GetMaxWaveNumByID(int fubenId)
    {
        int maxWave = 0;
        DictionaryView<int, FuBenScheduleVO> dic = ConfigVO<FuBenScheduleVO>.Instance.GetData();
        var enumerator = dic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value.fubenId == fubenId)
            {
                maxWave++;
            }
        }
        return maxWave;
    }
}
