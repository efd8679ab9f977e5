/*
 * Works out the bonus attributes, the level and leftover experience, and the combat power that a
 * wing gets from a staged table of NewZhuLingVO entries. It walks the stages in the order the
 * table enumerates them, spending a cumulative experience pool on each stage's MaxValue, while the
 * wing rank limits how many stages can be passed. An instance caches the table, the summed
 * experience of every stage and the current wing record, and Dispose resets these caches.
 * GetLevelAndExp also writes zhuLingLevel and zhuLingExp as a side effect. The static
 * GetZhuLingZhanLi reads the role's pool and wing from Global.Data and hands them to its overload.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;

/// <summary>
/// 祝灵 -- 仅用于 侧面属性的计算
/// 不是祝灵界面的数据用此类
/// </summary>
public class ZhuLingData : IDisposable
{
    #region Member

    /// <summary>
    /// 祝灵
    /// </summary>
    private DictionaryView<int, NewZhuLingVO> zhulingDic;

    /// <summary>
    /// 翅膀
    /// </summary>
    private WingVO wingVO;

    /// <summary>
    /// 祝灵等级
    /// </summary>
    public int zhuLingLevel;

    /// <summary>
    /// 祝灵经验
    /// </summary>
    public int zhuLingExp;

    /// <summary>
    /// 祝灵满经验应有经验
    /// </summary>
    private int zhulingMax;

    /// <summary>
    /// 祝灵开启等级
    /// </summary>
    public int zhuLingOpenLevel;

    /// <summary>
    /// 祝灵阶数解锁等级
    /// </summary>
    public int zhuLingLockLevel;

    /// <summary>
    /// 祝灵开放出来栏位
    /// </summary>
    public bool zhulingKey;

    #endregion

    #region Function Method


    /// <summary>
    /// 祝灵
    /// </summary>
    public ZhuLingData()
    {
        // The table is loaded once here, and the other members check it for null before use.
        // GetZhuLingVOByID is the exception: it indexes the table directly.
        this.zhulingDic = ConfigVO<NewZhuLingVO>.Instance.GetData();

        if (null == this.zhulingDic && MUDebug.IsOpenDebug)
        {
            MUDebug.LogError("ZhuLing.XML Error! 策划配错啦!");
        }
    }

    /// <summary>
    /// 遍历迭代
    /// </summary>
    /// <returns></returns>
    public DictionaryView<int, NewZhuLingVO>.Enumerator GetEnumerator()
    {
        // Reloads the table when construction got null or when Dispose has cleared it.
        if (null == this.zhulingDic)
        {
            this.zhulingDic = ConfigVO<NewZhuLingVO>.Instance.GetData();
        }

        return this.zhulingDic.GetEnumerator();
    }

    /// <summary>
    /// 释放
    /// </summary>
    public void Dispose()
    {
        // Resetting zhulingMax to 0 makes ZhulingMax sum the table again on its next read.
        this.zhulingKey = false;
        this.zhuLingLevel = 0;
        this.zhuLingExp = 0;
        this.zhulingMax = 0;

        this.zhulingDic = null;
        this.wingVO = null;
    }

    /// <summary>
    /// 根据ID获取祝灵数据
    /// </summary>
    /// <param name="zhuLingLevel"></param>
    /// <returns></returns>
    public NewZhuLingVO GetZhuLingVOByID(int zhuLingLevel)
    {
        // Looks up by key, so the level passed in has to match an entry's key.
        NewZhuLingVO zhulingVo = this.zhulingDic[zhuLingLevel];
        
        return zhulingVo;
    }

    /// <summary>
    /// 祝灵满经验
    /// </summary>
    public int ZhulingMax
    {
        get
        {
            // The cache counts only when it is positive, so a table whose MaxValues sum to 0 is
            // summed again on every read.
            if (this.zhulingMax > 0)
            {
                return this.zhulingMax;
            }

            this.zhulingMax = 0;

            if (null == this.zhulingDic)
            {
                if (MUDebug.IsOpenDebug)
                {
                    MUDebug.LogError("ZhuLing.XML Error! 策划配错啦!");
                }
                return 0;
            }

            var enumerator = this.zhulingDic.GetEnumerator();

            while (enumerator.MoveNext())
            {
                // For example, stages with MaxValue 100, 200 and 300 give 600.
                this.zhulingMax += enumerator.Current.Value.MaxValue;
            }

            enumerator.Dispose();

            return this.zhulingMax;
        }
    }

    /// <summary>
    /// 获取祝灵总属性值
    /// </summary>
    /// <param name="allExp"></param>
    /// <param name="wingRank"></param>
    /// <returns></returns>
    public Dictionary<int, float> GetAttribute(int allExp, int wingRank)
    {

        var zhuling = new Dictionary<int, float>();

        if (null == this.zhulingDic)
        {
            if (MUDebug.IsOpenDebug)
            {
                MUDebug.LogError("ZhuLing.XML Error! 策划配错啦!");
            }

            return zhuling;
        }
        
        var enumerator = this.zhulingDic.GetEnumerator();
        
        while (enumerator.MoveNext())
        {
            NewZhuLingVO vo = enumerator.Current.Value;
            int exp = vo.MaxValue;
            
            // Compares the whole remaining pool with this stage's MaxValue alone, not with a
            // running total.
            bool stageFull = allExp >= exp;//true:满经验 false:不满经验
            // A stage whose ID is above the wing rank adds nothing and ends the walk.
            if (wingRank >= vo.ID)
            {
                // A full stage adds Value times MaxValue plus the Reach bonus for each of its six
                // slots. A partial stage adds only Value times the leftover pool and then stops.
                // For example, with MaxValues 100 and 200, IDs 1 and 2, allExp 150 and rank 2,
                // each key gets Sx1Value·100 + Sx1Reach from stage 1 and then Sx1Value·50 from
                // stage 2.
                if (stageFull)
                {
                    //满经验
                    //add value
                    #region Value
                    this.AddAttribute(zhuling, vo.Sx1, vo.Sx1Value, vo.Sx1Reach, exp);
                    this.AddAttribute(zhuling, vo.Sx2, vo.Sx2Value, vo.Sx2Reach, exp);
                    this.AddAttribute(zhuling, vo.Sx3, vo.Sx3Value, vo.Sx3Reach, exp);
                    this.AddAttribute(zhuling, vo.Sx4, vo.Sx4Value, vo.Sx4Reach, exp);
                    this.AddAttribute(zhuling, vo.Sx5, vo.Sx5Value, vo.Sx5Reach, exp);
                    this.AddAttribute(zhuling, vo.Sx6, vo.Sx6Value, vo.Sx6Reach, exp);
                    #endregion
                    // The pool is spent only when the rank lies past this stage. When the rank
                    // equals the ID, the next stage fails the rank check.
                    if (wingRank >= vo.ID + 1)
                    {
                        allExp -= exp;
                    }
                }
                else
                {
                    //不满经验
                    //add value
                    #region Value
                    this.AddAttribute(zhuling, vo.Sx1, vo.Sx1Value, 0.0f, allExp);
                    this.AddAttribute(zhuling, vo.Sx2, vo.Sx2Value, 0.0f, allExp);
                    this.AddAttribute(zhuling, vo.Sx3, vo.Sx3Value, 0.0f, allExp);
                    this.AddAttribute(zhuling, vo.Sx4, vo.Sx4Value, 0.0f, allExp);
                    this.AddAttribute(zhuling, vo.Sx5, vo.Sx5Value, 0.0f, allExp);
                    this.AddAttribute(zhuling, vo.Sx6, vo.Sx6Value, 0.0f, allExp);
                    #endregion
                    // The partial stage is the last one counted.
                    break; //经验不满
                }
            }
            else
            {
                break; //突破阶数小
            }
        }

        return zhuling;
    }

    /// <summary>
    /// 配置等级和经验
    /// </summary>
    public void GetLevelAndExp(int allExp, int wingRank, out int lv, out int exp)
    {
        // zhuLingExp is set before the null check, so it holds allExp even when the table is
        // missing.
        lv = 1;
        exp = allExp;

        this.zhuLingExp = exp;

        if (null == this.zhulingDic)
        {
            if (MUDebug.IsOpenDebug)
            {
                MUDebug.LogError("ZhuLing.XML Error! 策划配错啦!");
            }

            return;
        }

        // When the pool equals the summed MaxValue of every stage, the level is the stage count
        // and the exp is that last stage's MaxValue. zhuLingLevel is not updated on this path.
        if (allExp == this.ZhulingMax)
        {
            //10阶满级
            lv = this.zhulingDic.Count;
            // Reads the entry keyed by Count.
            exp = this.zhulingDic[this.zhulingDic.Count].MaxValue;
            return;
        }

        var enumerator = this.zhulingDic.GetEnumerator();
        
        while (enumerator.MoveNext())
        {
            NewZhuLingVO vo = enumerator.Current.Value;
            int maxExp = vo.MaxValue;

            // If the rank is below the first stage's ID, lv stays 1 and zhuLingLevel keeps its old
            // value.
            if (wingRank >= vo.ID)
            {
                bool stageFull = exp >= maxExp;                
                if (stageFull)
                {
                    //满经验
                    if (wingRank >= vo.ID + 1)
                    {
                        //突破10阶
                        exp = exp - maxExp;
                        // For example, with MaxValues 100 and 200, allExp 150 and rank 2, stage 1
                        // leaves 50 and stage 2 returns lv 2 with exp 50. With rank 1, stage 1
                        // returns lv 1 with exp 150.
                        this.zhuLingExp = exp;
                    }
                    else
                    {
                        //最大级
                        lv = vo.ID;
                        // There is no break here. The next stage's ID is checked against the rank,
                        // which ends the loop.
                        this.zhuLingLevel = lv;
                    }
                }
                else
                {
                    //不满经验
                    lv = vo.ID;
                    this.zhuLingLevel = lv;
                    break;
                }
            }
            else
            {
                break;
            }
        }

        enumerator.Dispose();
    }

    /// <summary>
    /// 计算属性并且转换
    /// </summary>
    /// <param name="zhuling"></param>
    /// <param name="key"></param>
    /// <param name="step"></param>
    /// <param name="full"></param>
    /// <param name="exp"></param>
    public void AddAttribute(Dictionary<int, float> zhuling, int key, float step, float full, int exp)
    {
        if (null == zhuling)
        {
            return;
        }

        // A non-positive key marks a slot that is not used.
        if (0 >= key)
        {
            return;
        }

        // A non-positive step becomes 0. Only when step is positive is a non-positive full clamped
        // to 0.
        if (0.0f >= step)
        {
            step = 0.0f;
        }
        else if (0.0f >= full)
        {
            //满阶数经验为0
            full = 0.0f;
        }

        if (zhuling.ContainsKey(key))
        {
            // Accumulates step times exp plus full per key. For example, step 2.5, exp 100 and
            // full 10 add 260.
            zhuling[key] += step * exp + full;
        }
        else
        {
            zhuling.Add(key, step * exp + full);
        }
    }

    /// <summary>
    /// 获取翅膀数据
    /// </summary>
    /// <returns></returns>
    public WingVO GetWingVO()
    {
        var sb = new StringBuilder();
        // The wing table's name depends on the role's occupation.
        sb.AppendFormat("wing_{0}", Global.Data.roleData.Occupation);
        var config = ConfigVO<WingVO>.GetInstance(sb.ToString());
        sb.Remove(0, sb.Length);

        if (null == config)
        {
            if (MUDebug.IsOpenDebug)
            {
                string temp = sb.ToString();
                sb.AppendFormat(Localization.Get("STR_CEHUAPEICUOLA519"), temp);
                MUDebug.LogError(sb.ToString());//error
                sb.Remove(0, sb.Length);
            }
            return null;
        }

        // The cached record is reused while its ID matches the current WingID. The table itself is
        // still looked up on every call.
        if (null != this.wingVO && this.wingVO.ID == Global.Data.roleData.MyWingData.WingID)
        {
            return this.wingVO;
        }

        // Replaces the cache after the role's wing changes.
        this.wingVO = config.GetData(Global.Data.roleData.MyWingData.WingID);

        if (null == this.wingVO)
        {
            if (MUDebug.IsOpenDebug)
            {
                sb.AppendFormat(Localization.Get("STR_CHIBANGSHUJUBUJIAN520"), Global.Data.roleData.MyWingData.WingID);
                MUDebug.LogError(sb.ToString());//error
                sb.Remove(0, sb.Length);
            }
            return null;
        }

        return this.wingVO;
    }

    /// <summary>
    /// 获取当前角色祝灵战力
    /// </summary>
    /// <returns></returns>
    public static int GetZhuLingZhanLi()
    {
        // The role's stored value is the cumulative pool that gets spent across stages.
        int allExp = Global.Data.roleData.WingZhuLingValue;

        var sb = new StringBuilder();

        sb.AppendFormat("wing_{0}", Global.Data.roleData.Occupation);
        var config = ConfigVO<WingVO>.GetInstance(sb.ToString());
        sb.Remove(0, sb.Length);

        if (null == config)
        {
            return 0;
        }

        WingVO winVO = config.GetData(Global.Data.roleData.MyWingData.WingID);

        if (null == winVO)
        {
            return 0;
        }

        // The wing record's ID serves as the wing rank.
        int value = ZhuLingData.GetZhuLingZhanLi(allExp, winVO.ID);
        return value;
    }

    /// <summary>
    /// 获取祝灵战力
    /// </summary>
    /// <param name="allExp"></param>
    /// <param name="wingRank"></param>
    /// <returns></returns>
    public static int GetZhuLingZhanLi(int allExp, int wingRank)
    {
        int sum = 0;

        int lastExp = allExp;

        DictionaryView<int, NewZhuLingVO> dts = ConfigVO<NewZhuLingVO>.Instance.GetData();

        if (null == dts)
        {
            if (MUDebug.IsOpenDebug)
            {
                MUDebug.LogError("ZhuLing.XML Error! 策划配错啦!");
            }
            return 0;
        }

        DictionaryView<int, NewZhuLingVO>.Enumerator enumerator = dts.GetEnumerator();

        while (enumerator.MoveNext())
        {
            int id = enumerator.Current.Key;
            NewZhuLingVO vo = enumerator.Current.Value;

            // Unlike GetAttribute, the rank is checked only after a stage is scored, so the first
            // stage counts even when the rank is below its ID.
            bool rankAboveStage = wingRank >= vo.ID + 1;//true:突破 false:不突破

            // A full stage gives MaxValue·ValueZhanLi + ReachZhanLi, and a partial one gives
            // lastExp·ValueZhanLi. For example, with MaxValues 100 and 200, ValueZhanLi 2 and 3,
            // ReachZhanLi 50, allExp 150 and rank 2, the total is 250 + 150 = 400.
            if (lastExp >= vo.MaxValue)
            {
                //满经验
                sum += vo.MaxValue * vo.ValueZhanLi + vo.ReachZhanLi;
            }
            else
            {
                //不满经验
                sum += lastExp * vo.ValueZhanLi;
                break;
            }

            // The pool moves on to the next stage only when the rank lies past this one.
            if (rankAboveStage)
            {
                lastExp -= vo.MaxValue;
            }
            else
            {
                break;
            }
        }
        return sum;
    }

    #endregion
}
