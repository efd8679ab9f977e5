using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using Server.Data;

/// <summary>
/// The leaderboard requests shared by every rank screen: which list to ask for, the lists already
/// received, the roles admired today and the wing model of a ranked role.
/// </summary>
public class ITopListUI
{
    public enum RankType
    {
        DengJi = 0,
        ZhanLi = 1,
        JingJiChang = 2,
        ChiBang = 3,
        ZhanShenTa = 4,
        Kill = 5,
        ShiLian = 6,
        ShengShiYingJie = 7,
        ShengShiJiaRen = 8,
        ShenGe = 9,
        ShengWang = 10,
        KuaFu = 20,
        HolyShield = 25,
        MountsV2 = 26,
        FairyCultivate = 27,
        KuaFuJingJiChangRank = 28,
        Max = 29,
    }

    /// <summary>
    /// A list asked for less than this many milliseconds ago is shown again from what was received.
    /// </summary>
    private const long RANK_DATA_INTERVAL = 60000;

    private static ITopListUI m_Instance;

    /// <summary>
    /// Time each list was last asked for, by rank type; 0 makes the next request go to the server.
    /// </summary>
    public static long[] _lastRankDataTime = new long[(int)RankType.Max];

    /// <summary>
    /// The lists received, by rank type.
    /// </summary>
    private Dictionary<int, PaiHangData> m_RankDatas = new Dictionary<int, PaiHangData>();

    private List<int> m_AdmiredRoleIDs = new List<int>();

    public static ITopListUI instance
    {
        get
        {
            if (null == m_Instance)
            {
                m_Instance = new ITopListUI();
            }
            return m_Instance;
        }
    }

    public void GetRankListByType(RankType type)
    {
        int index = (int)type;
        long now = Global.GetCorrectLocalTime();
        PaiHangData data = null;
        if (now - _lastRankDataTime[index] < RANK_DATA_INTERVAL && m_RankDatas.TryGetValue(index, out data))
        {
            if (null != RankUILogic.Inst)
            {
                RankUILogic.Inst.RefreshRankInfo(data);
            }
            return;
        }
        _lastRankDataTime[index] = now;
        GameInstance.Game.SpriteGetPaiHang(index);
    }

    /// <summary>
    /// The server's rank list of a type: kept, and shown by the open rank window.
    /// </summary>
    public void SetRankData(PaiHangData data)
    {
        if (null == data)
        {
            return;
        }
        m_RankDatas[data.PaiHangType] = data;
        if (null != RankUILogic.Inst && RankUILogic.Inst.isOpen())
        {
            RankUILogic.Inst.RefreshRankInfo(data);
        }
    }

    /// <summary>
    /// The leader's 1-based place in the list of this type, or 0 when not on it.
    /// </summary>
    public int GetSelfRankNum(RankType type)
    {
        PaiHangData data = null;
        if (!m_RankDatas.TryGetValue((int)type, out data) || null == data.PaiHangList)
        {
            return 0;
        }
        for (int i = 0; i < data.PaiHangList.Count; i++)
        {
            if (data.PaiHangList[i].RoleID == Global.Data.RoleID)
            {
                return i + 1;
            }
        }
        return 0;
    }

    public void RequestLookOther(int roleID)
    {
        if (roleID <= 0)
        {
            return;
        }
        GameInstance.Game.SpriteGetOtherAttrib2(roleID);
    }

    public void ReqestChongBai(int roleID)
    {
        if (roleID <= 0 || Global.Data.roleData.AdorationCount >= RankUILogic.MAX_CHONGBAI)
        {
            return;
        }
        if (!m_AdmiredRoleIDs.Contains(roleID))
        {
            m_AdmiredRoleIDs.Add(roleID);
        }
        GameInstance.Game.SpriteAdmiredOperation(roleID);
    }

    public bool CheckIsHaveAdmired(int roleID)
    {
        return m_AdmiredRoleIDs.Contains(roleID);
    }

    /// <summary>
    /// Asks this server for the role's look, shown beside the list.
    /// </summary>
    public void GetRoleData(int roleID)
    {
        GameInstance.Game.SpriteOtherInfo(roleID, Global.Data.roleData.ZoneID, AskRoleSelect.TopList);
    }

    /// <summary>
    /// The goods whose model shows this wing stage for the occupation.
    /// </summary>
    public int GetChiBangGLGoods(int wingID, int occupation)
    {
        WingVO wingVO = WingVO.GetWing((int)Global.CalcOriginalOccupationID(occupation)).GetData(wingID);
        return null == wingVO ? 0 : wingVO.GLGoods;
    }
}
