using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;

/// <summary>
/// The titles of the role: the two worn (roleData.TitleID1, TitleID2) and those whose attribute is
/// active (roleData.TitleDatas, IsUse not 0), by ChengHaoVO ID.
/// </summary>
public static class ChengHaoDataManager
{
    public enum TitleActiveOperate
    {
        None = 0,
        Active = 1,
        DisActive = 2,
    }

    public static bool IsMaxActive
    {
        get
        {
            return GetCurActiveCount() >= GetMaxActiveTitleCout();
        }
    }

    public static bool _IsPeiDai(int id)
    {
        return Global.Data.roleData.TitleID1 == id || Global.Data.roleData.TitleID2 == id;
    }

    public static bool IsAttributeActive(int id)
    {
        List<TitleData> datas = Global.Data.roleData.TitleDatas;
        if (datas == null)
        {
            return false;
        }
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i] != null && datas[i].ID == id)
            {
                return datas[i].IsUse != 0;
            }
        }
        return false;
    }

    public static bool IsAttributeActive(GoodsData data)
    {
        if (data == null)
        {
            return false;
        }
        ChengHaoVO vo = ChengHaoVO.GetChengHaoVOByTitle(data.GoodsID);
        return vo != null && IsAttributeActive(vo.ID);
    }

    public static int GetCurActiveCount()
    {
        int count = 0;
        List<TitleData> datas = Global.Data.roleData.TitleDatas;
        if (datas != null)
        {
            for (int i = 0; i < datas.Count; i++)
            {
                if (datas[i] != null && datas[i].IsUse != 0)
                {
                    count++;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// The activation group of the active titles, NONE when none is active.
    /// </summary>
    public static int GetCurActiveTitleGroup()
    {
        List<TitleData> datas = Global.Data.roleData.TitleDatas;
        if (datas != null)
        {
            for (int i = 0; i < datas.Count; i++)
            {
                if (datas[i] == null || datas[i].IsUse == 0)
                {
                    continue;
                }
                ChengHaoVO vo = ConfigVO<ChengHaoVO>.Instance.GetData(datas[i].ID);
                if (vo != null)
                {
                    return vo.ActivateGroup;
                }
            }
        }
        return (int)ChengHaoConstVO.ACTIVE_GROUP.NONE;
    }

    /// <summary>
    /// How many titles may have their attribute active at once (system parameter "TitleActiveMaxNum").
    /// </summary>
    public static int GetMaxActiveTitleCout()
    {
        return ConfigSystemParam.GetSystemParamIntNumByName("TitleActiveMaxNum");
    }

    /// <summary>
    /// Asks the server to turn a title's attribute on or off: roleID:titleID:operate.
    /// </summary>
    public static void RequestActiveTitle(int roleID, int titleID, TitleActiveOperate ope)
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        string param = TMTools.GetStringWithSplitStr(":", roleID, titleID, (int)ope);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_ACTIVE_TITLE, param);
    }
}
