/*
 * Computes combat power and display names for soul beasts from SoulBeastVO config data. It caches
 * the highest level and segment counts in static fields, which are loaded on first use. The total
 * for the role adds up the power of every soul in the role data. Dispose removes the children of
 * the held model object.
 */
using AldaRix.GameEngine.Logic;
using System;
using UnityEngine;

public sealed class SoulManager : IDisposable
{
    public SoulBeastData CurSoulData { get; set; }
    private int curSoulID;

    /// <summary>
    /// This reads CurSoulData directly, so CurSoulData must be set before it is used.
    /// </summary>
    public int CurSoulID
    {
        get
        {
            return CurSoulData.soulId;
        }
    }

    private GameObject m_ModelPart = null;
    private static int _maxLv;

    public static int maxLevel
    {
        get
        {
            // A cached value of zero or below counts as not loaded, so a config that returns 0 is
            // looked up again on every access.
            if (_maxLv <= 0)
            {
                _maxLv = SoulBeastVO.GetMaxLevel(1);
            }
            return _maxLv;
        }
    }

    private static int _maxSgm;
    private static int _toplvMaxSgm;

    public static int maxSegment
    {
        get
        {
            if (_maxSgm <= 0)
            {
                // The same call also fills _toplvMaxSgm through its out parameter, so maxSegment
                // and TopLevelMaxSegment always load together.
                _maxSgm = SoulBeastVO.GetMaxSegment(1, out _toplvMaxSgm);
            }
            return _maxSgm;
        }
    }

    public static int TopLevelMaxSegment
    {
        get
        {
            // This loads when maxSegment has not been loaded yet. After maxSegment has run, a stored
            // value of zero is returned as it is.
            if (_maxSgm <= 0)
            {
                _maxSgm = SoulBeastVO.GetMaxSegment(1, out _toplvMaxSgm);
            }
            return _toplvMaxSgm;
        }
    }

    public static int GetSoulZhanLi(SoulBeastData data)
    {
        int ret = 0;
        SoulBeastVO vo = null;
        // Tiers below the current one add up all segments from 0 to maxSegment, and the current
        // tier stops at duanshu. For example, with jieshu 3, duanshu 2 and maxSegment 10, tiers 1
        // and 2 each add 11 entries and tier 3 adds 3. A jieshu of 0 gives 0, and missing config
        // entries are skipped.
        for (int jieShu = 1; jieShu <= data.jieshu; jieShu++)
        {
            int duanshu = data.duanshu;
            if (jieShu < data.jieshu)
            {
                duanshu = SoulManager.maxSegment;
            }
            for (int j = 0; j <= duanshu; j++)
            {
                vo = SoulBeastVO.GetSoulBeastVO(data.soulId, jieShu, j);
                if (vo != null)
                {
                    ret += vo.ZhanLi;
                }
            }
        }

        return ret;
    }

    public static int GetSoulBeastTotalZhanLi()
    {
        int ret = 0;
        if (Global.Data.roleData.SoulData != null
            && Global.Data.roleData.SoulData.Count > 0)
        {
            for (int i = 0; i < Global.Data.roleData.SoulData.Count; i++)
            {
                SoulBeastData soul = Global.Data.roleData.SoulData[i];
                ret += GetSoulZhanLi(soul);
            }
        }

        return ret;
    }

    public string GetSoulName(SoulBeastData souldata)
    {
        string ret = string.Empty;
        if (souldata != null)
        {
            SoulBeastVO vo = SoulBeastVO.GetSoulBeastVO(souldata.soulId, souldata.jieshu, souldata.duanshu);
            if (vo != null)
            {
                ret = vo.EqualOrderName;
            }
        }
        return ret;
    }

    public void Dispose()
    {
        if (m_ModelPart != null)
        {
            // Only the children of m_ModelPart are destroyed here, and then the reference is
            // cleared.
            NGUITools.DestroyGameObjectChild(m_ModelPart);
            m_ModelPart = null;
        }
        curSoulID = 0;
    }
}
