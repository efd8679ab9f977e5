using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Common;
using AldaRix.GameEngine.Logic;

/// <summary>
/// The system parameters of Config/SystemParams.xml: Param rows with a Name and a Value. The
/// typed readers that ConfigGuardOtherParam shares read this file too.
/// </summary>
public class ConfigSystemParam
{
    public const string GAME_CONFIG_SYSTEMPARAMS_FILE = "Config/SystemParams.xml";
    /// <summary>
    /// The parameter holding the decoration of the goddess transfer effect.
    /// </summary>
    public const string Param_NvShenTransfer = "NvShenTransfer";

    static XmlNodeData s_xnd = null;
    static Dictionary<string, string> _CacheStr = new Dictionary<string, string>();

    public static void SetDataDirty()
    {
        s_xnd = null;
        _CacheStr.Clear();
    }

    /// <summary>
    /// The Value of the parameter, or an empty string when it is missing or the file does not
    /// load. With isCache false the value is read from the file again and not kept.
    /// </summary>
    public static string GetSystemParamByName(string name, bool isCache = true)
    {
        string str;
        if (_CacheStr.TryGetValue(name, out str))
        {
            return str;
        }
        try
        {
            if (s_xnd == null)
            {
                s_xnd = XmlDataManager.GetXmlData(GAME_CONFIG_SYSTEMPARAMS_FILE);
            }
            if (s_xnd == null)
            {
                return string.Empty;
            }
            str = s_xnd.GetSystemParamStr(name);
            if (isCache)
            {
                _CacheStr[name] = str;
            }
            return str;
        }
        catch (Exception ex)
        {
            MUDebug.LogError(ex.Message);
        }
        return string.Empty;
    }

    public static string[] GetStringArray(string name, params char[] splits)
    {
        return ConfigGuardOtherParam.GetStringArray(name, splits);
    }

    /// <summary>
    /// -1 when the parameter is missing or not a number.
    /// </summary>
    public static long GetSystemParamIntByName(string name)
    {
        return ConfigGuardOtherParam.GetSystemParamIntByName(name);
    }

    public static int GetSystemParamIntNumByName(string name)
    {
        return ConfigGuardOtherParam.GetSystemParamIntNumByName(name);
    }

    public static double GetSystemParamDoubleByName(string name)
    {
        return ConfigGuardOtherParam.GetSystemParamDoubleByName(name);
    }

    public static float GetSystemParamFloatByName(string name)
    {
        return ConfigGuardOtherParam.GetSystemParamFloatByName(name);
    }

    public static HashSet<int> GetSystemParamIntSetByName(string name, char splitChar = ',')
    {
        return ConfigGuardOtherParam.GetSystemParamIntSetByName(name, splitChar);
    }

    public static double[] GetSystemParamDoubleArrayByName(string name)
    {
        return ConfigGuardOtherParam.GetSystemParamDoubleArrayByName(name);
    }

    /// <summary>
    /// The numbers of the parameter; null when it is missing or empty.
    /// </summary>
    public static int[] GetSystemParamIntArrayByName(string name, char splitChar = ',')
    {
        string str = GetSystemParamByName(name);
        if (string.IsNullOrEmpty(str))
        {
            return null;
        }
        return ToIntArray(str.Trim(), splitChar);
    }

    private static int[] ToIntArray(string str, char splitChar)
    {
        string[] parts = str.Split(splitChar);
        int[] result = new int[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            result[i] = Global.SafeConvertToInt32(parts[i]);
        }
        return result;
    }

    /// <summary>
    /// "a,b|c,d,e": each group's numbers keyed by the group's place, 0 for the first. Empty, not
    /// null, when the parameter is missing.
    /// </summary>
    public static Dictionary<int, int[]> GetSystemParamIntDictByName(string name, char splitChar1 = '|', char splitChar2 = ',')
    {
        Dictionary<int, int[]> dict = new Dictionary<int, int[]>();
        string[] groups = GetStringArray(name, splitChar1);
        for (int i = 0; i < groups.Length; i++)
        {
            dict[i] = ToIntArray(groups[i].Trim(), splitChar2);
        }
        return dict;
    }

    /// <summary>
    /// "a,b|c,d,e": each group's numbers, the first one included, keyed by the group's first
    /// number; a later group with the same key wins.
    /// </summary>
    public static Dictionary<int, int[]> GetSystemParamIntDict1ByName(string name, char splitChar1 = '|', char splitChar2 = ',')
    {
        Dictionary<int, int[]> dict = new Dictionary<int, int[]>();
        string[] groups = GetStringArray(name, splitChar1);
        for (int i = 0; i < groups.Length; i++)
        {
            if (groups[i].Trim().Length == 0)
            {
                continue;
            }
            int[] numbers = ToIntArray(groups[i].Trim(), splitChar2);
            dict[numbers[0]] = numbers;
        }
        return dict;
    }

    /// <summary>
    /// "id,value|id,value": the value of each id; a group without a value gives 0.
    /// </summary>
    public static Dictionary<int, double> GetSystemParamIntDoubleDictByName(string name, char splitChar1 = '|', char splitChar2 = ',')
    {
        Dictionary<int, double> dict = new Dictionary<int, double>();
        string[] groups = GetStringArray(name, splitChar1);
        for (int i = 0; i < groups.Length; i++)
        {
            string[] pair = groups[i].Trim().Split(splitChar2);
            if (pair[0].Length == 0)
            {
                continue;
            }
            dict[Global.SafeConvertToInt32(pair[0])] = pair.Length > 1 ? pair[1].SafeConvertToDouble() : 0;
        }
        return dict;
    }

    /// <summary>
    /// The parts of the parameter split by the separator; null when it is missing or empty.
    /// </summary>
    private static string[] GetParamParts(string name, char splitChar)
    {
        string str = GetSystemParamByName(name);
        return string.IsNullOrEmpty(str) ? null : str.Trim().Split(splitChar);
    }

    /// <summary>
    /// The value of a per-VIP-level list ("level 0 value,level 1 value,...") at the role's VIP
    /// level; 0 past its end or when it is missing.
    /// </summary>
    public static int GetSystemParamVipLeveValue(string name)
    {
        int[] values = GetSystemParamIntArrayByName(name);
        int vipLevel = Global.Data.roleData.VIPLevel;
        return values != null && vipLevel >= 0 && vipLevel < values.Length ? values[vipLevel] : 0;
    }

    /// <summary>
    /// True for goods whose use always checks the occupation (JugeOccupationGoodsID, a list of
    /// goods IDs).
    /// </summary>
    public static bool JugeOccupationGoodsID(int goodsID)
    {
        return GetSystemParamIntSetByName("JugeOccupationGoodsID").Contains(goodsID);
    }

    /// <summary>
    /// The first and last dungeon of the tower (PataIndexRange, "first,last").
    /// </summary>
    public static int[] GetPataIndexRange()
    {
        int[] range = GetSystemParamIntArrayByName("PataIndexRange");
        return range != null && range.Length >= 2 ? range : new int[] { 0, 0 };
    }

    /// <summary>
    /// The tower difficulty group: "group,first dungeon,last dungeon" out of PataDifficulty
    /// ("group,first,last|..."); null for an unknown group.
    /// </summary>
    public static string[] GetPataIndexRange(int group)
    {
        string[] groups = GetParamParts("PataDifficulty", '|');
        if (groups == null)
        {
            return null;
        }
        for (int i = 0; i < groups.Length; i++)
        {
            string[] parts = groups[i].Split(',');
            if (parts.Length >= 3 && Global.SafeConvertToInt32(parts[0]) == group)
            {
                return parts;
            }
        }
        return null;
    }

    public static int GetMaxShaodangNum()
    {
        return GetSystemParamIntNumByName("MaxSaoDangNum");
    }

    /// <summary>
    /// The diamonds a reset of the added points costs.
    /// </summary>
    public static int GetClearPointCost()
    {
        return GetSystemParamIntNumByName("XiDianCost");
    }

    /// <summary>
    /// The pet property rate at the index of PetPropertyRate ("rate,rate"); 0 when missing.
    /// </summary>
    public static float PetProtertyRate(int index)
    {
        double[] rates = GetSystemParamDoubleArrayByName("PetPropertyRate");
        return rates != null && index >= 0 && index < rates.Length ? (float)rates[index] : 0;
    }

    public static int OccupationChangeNpcID
    {
        get { return GetSystemParamIntNumByName("OccupationChangeNPCID"); }
    }

    public static int GetOccupatinChangeLevel()
    {
        return GetSystemParamIntNumByName("OccupationChangeLevel");
    }

    /// <summary>
    /// The goods an occupation change costs: "goods ID,count".
    /// </summary>
    public static string[] GetOccupatinChangeExpend()
    {
        return GetParamParts("OccupationChangeExpend", ',');
    }

    /// <summary>
    /// Minutes between two occupation changes.
    /// </summary>
    public static int ChangeOccupationLimitTime()
    {
        return GetSystemParamIntNumByName("ChangeOccupationLimitTime");
    }

    /// <summary>
    /// The NPC of the worship activity: "map code,NPC ID,X,Y".
    /// </summary>
    public static string[] GetMoBaiYuReNPCInfo()
    {
        return GetParamParts("MoBaiYuReNPC", ',');
    }

    public static int GetMoBaiYuReNPCID()
    {
        string[] info = GetMoBaiYuReNPCInfo();
        return info != null && info.Length > 1 ? Global.SafeConvertToInt32(info[1]) : -1;
    }

    public static bool IsMoBaiYuReOpen()
    {
        return GetSystemParamIntNumByName("MoBaiYuReOpen") > 0;
    }

    /// <summary>
    /// The merchant NPC of the server-merge event: "map code,NPC ID,X,Y".
    /// </summary>
    public static string[] GetHeFuBusinessmanNPCInfo()
    {
        return GetParamParts("HeFuBusinessmanNPC", ',');
    }

    /// <summary>
    /// The crystal illusion NPC: ShuiJingNPC, "map code,NPC ID,X,Y".
    /// </summary>
    private static int GetShuiJingNPCPart(int index)
    {
        string[] info = GetParamParts("ShuiJingNPC", ',');
        return info != null && info.Length > index ? Global.SafeConvertToInt32(info[index]) : -1;
    }

    public static int GetShuiJingMapCode()
    {
        return GetShuiJingNPCPart(0);
    }

    public static int GetShuiJingNPCID()
    {
        return GetShuiJingNPCPart(1);
    }

    public static AldaRix.Drawing.Point GetShuiJingMapPoint()
    {
        return new AldaRix.Drawing.Point(GetShuiJingNPCPart(2), GetShuiJingNPCPart(3));
    }

    /// <summary>
    /// The goods IDs of the privilege titles.
    /// </summary>
    public static List<int> GetPrivilegeLeveList()
    {
        int[] ids = GetSystemParamIntArrayByName("PrivilegeLevelGoodsIDs");
        return ids != null ? new List<int>(ids) : new List<int>();
    }

    /// <summary>
    /// The servers on which no new role may be made.
    /// </summary>
    public static List<string> GetDisCharServerList()
    {
        string[] servers = GetParamParts("DisCharServerList", ',');
        return servers != null ? new List<string>(servers) : new List<string>();
    }

    public static int GetChongZhiSecondTaskID()
    {
        return GetSystemParamIntNumByName("ChongZhiSecondTaskID");
    }

    /// <summary>
    /// The diamonds an inherit of the item costs: the sum of the parts the inherit type takes,
    /// each costed as the inherit window shows it (strengthening by forge level, addition by
    /// ZhuiJia level, refining by suit, awakening by awake level). Gems cost nothing.
    /// </summary>
    public static int GetInheritCost(Server.Data.GoodsData gd, Inherit_Type type)
    {
        if (gd == null || type == Inherit_Type.None || type == Inherit_Type.Gem)
        {
            return 0;
        }
        // 0 to 2 are Strength, ZhuiJia and both; from 4 on the value sums Strength 1, ZhuiJia 2,
        // Refining 4 and Awake 8.
        int bits = (int)type;
        if (bits < 3)
        {
            bits = bits + 1;
        }
        int cost = 0;
        if ((bits & 1) != 0)
        {
            cost += Global.GetChuanchengMoney(gd.Forge_level, 1);
        }
        if ((bits & 2) != 0 && gd.AppendPropLev > 0)
        {
            EquipZhuiJiaVO zhuiJia = EquipZhuiJiaVO.GetEquipZhuiJiaVO(gd.AppendPropLev);
            if (zhuiJia != null)
            {
                cost += Convert.ToInt32(zhuiJia.InheritanceCost.Split(',')[1]);
            }
        }
        if ((bits & 4) != 0)
        {
            GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
            if (goodVO != null)
            {
                cost += ChuanChenLogic.GetJingLianChuanchengCost(goodVO.SuitID);
            }
        }
        if ((bits & 8) != 0)
        {
            string awakeCost = EquipAwakenData.GetChuanChengCost(gd);
            int awakeDiamonds;
            if (awakeCost != null && int.TryParse(awakeCost.Contains(",") ? awakeCost.Split(',')[1] : awakeCost, out awakeDiamonds))
            {
                cost += awakeDiamonds;
            }
        }
        return cost;
    }
}
