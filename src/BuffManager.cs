using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using Mellalia.Xml;
using Server.Data;

/// <summary>
/// The role's buffers (Global.Data.roleData.BufferDataList): which are on and which have run out.
/// A buffer of type E_BufferBuffType_DIRECT never runs out; a timed one runs out BufferSecs
/// seconds after its StartTime (milliseconds). A buffer's decoration is the one the "BuffMagic"
/// pairs give it, a skill buffer's the one of its row in the buff table.
/// </summary>
public static class BuffManager
{
    /// <summary>
    /// The "BuffMagic" table by occupation: pairs of decoration ID and buffer ID. Filled on first
    /// use by GScene.
    /// </summary>
    public static Dictionary<int, int[]> BuffMagicDict;

    public static BufferData GetBufferDataByID(int bufferID)
    {
        if (Global.Data == null || Global.Data.roleData == null || Global.Data.roleData.BufferDataList == null)
        {
            return null;
        }
        List<BufferData> list = Global.Data.roleData.BufferDataList;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].BufferID == bufferID)
            {
                return list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The running buffer that a goods gives, or null.
    /// </summary>
    public static BufferData GetBufferDataByGoodsID(int goodsID)
    {
        int bufferID = Global.GetGoodsBindBufferID(goodsID);
        if (bufferID < 0)
        {
            return null;
        }
        BufferData bufferData = GetBufferDataByID(bufferID);
        if (bufferData == null || IsBufferDataOver(bufferData))
        {
            return null;
        }
        return bufferData;
    }

    public static bool IsBufferDataOver(BufferData bufferData)
    {
        if (bufferData == null)
        {
            return true;
        }
        if (bufferData.BufferType == (int)E_BufferBuffType.E_BufferBuffType_DIRECT)
        {
            return false;
        }
        return Global.GetCorrectLocalTime() >= bufferData.StartTime + bufferData.BufferSecs * 1000L;
    }

    /// <summary>
    /// Whether the role has this buffer and it has not run out.
    /// </summary>
    public static bool IsBufferExist(int bufferID)
    {
        BufferData bufferData = GetBufferDataByID(bufferID);
        return bufferData != null && !IsBufferDataOver(bufferData);
    }

    /// <summary>
    /// The decoration the "BuffMagic" pairs give a buffer (in any occupation's list), or -1.
    /// </summary>
    public static int GetBufferDecID(int bufferID)
    {
        if (null == BuffMagicDict)
        {
            BuffMagicDict = ConfigSystemParam.GetSystemParamIntDictByName("BuffMagic", '|', ',');
        }
        if (null == BuffMagicDict)
        {
            return -1;
        }
        foreach (int[] effects in BuffMagicDict.Values)
        {
            if (effects == null)
            {
                continue;
            }
            for (int j = 0; j < effects.Length - 1; j += 2)
            {
                if (effects[j + 1] == bufferID)
                {
                    return effects[j];
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// The decoration of a buffer's row in the buff table, or -1.
    /// </summary>
    public static int GetBuffSkillId(BufferItemTypes bufferType)
    {
        BuffInfoVO vo = BuffInfoVO.GetBuffInfoVO((int)bufferType);
        if (vo == null || vo.DecorationID <= 0)
        {
            return -1;
        }
        return vo.DecorationID;
    }

    /// <summary>
    /// A buffer sent in the short form has no length: it takes its row's duration (milliseconds)
    /// in the buff table.
    /// </summary>
    public static void RestoreBufferDataBufferSecs(BufferData bufferData)
    {
        if (bufferData == null)
        {
            return;
        }
        BuffInfoVO vo = BuffInfoVO.GetBuffInfoVO(bufferData.BufferID);
        if (vo != null && vo.Duration > 0)
        {
            bufferData.BufferSecs = vo.Duration / 1000;
        }
    }
}
