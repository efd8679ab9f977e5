using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using Server.Data;

/// <summary>
/// The role's buffers (Global.Data.roleData.BufferDataList): which are on and which have run out.
/// A buffer of type E_BufferBuffType_DIRECT never runs out; a timed one runs out BufferSecs
/// seconds after its StartTime (milliseconds).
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
}
