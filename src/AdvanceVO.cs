/*
 * Holds one row of the advance table, read from XML attributes, together with static helpers used
 * to show and score a row's bonuses. GetPropertyDatas turns the Property string into entries and
 * filters them by the current role's occupation. GetFightNum and GetFightNumTotal then weight
 * those entries with coefficients from FightNumDic2, which the static constructor fills.
 * GetAdvanceVo and GetAdvanceVoListByOccupation read the shared table from
 * ConfigVO<AdvanceVO>.Instance.
 */
using Mellalia.Contract;
using Mellalia.Xml;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;
using System.Collections.Generic;
using System;

public class AdvanceVO : TableVO
{
    //职业ID
    public int Occupation;
    //名称
    public string AdvanceName;
    //职业图标
    public string OccupationIcon;
    //前置职业ID
    public int NeedAdvanceID;
    //转职对应等级
    public int NeedLevel;
    //激活条件1
    public string Conditions1;
    //激活条件2
    public string Conditions2;
    //激活条件3
    public string Conditions3;
    //激活条件4
    public string Conditions4;
    //属性
    public string Property;
    //属性点
    public int Point;
    //符文库
    public int[] Rune;

    #region 计算战力
    static Dictionary<int, float> FightNumDic1;
    /// <summary>
    /// Maps a RoleTipData id to the multiplier used when scoring an entry. Entries whose id is not
    /// a key score 0.
    /// </summary>
    static Dictionary<int, float> FightNumDic2;
    /// <summary>
    /// Runs once, before the first use of the class, so both tables are filled before any scoring.
    /// Dictionary.Add throws on a repeated key, so the keys in each table must stay distinct.
    /// </summary>
    static AdvanceVO()
    {
        FightNumDic1 = new Dictionary<int, float>();
        FightNumDic1.Add(13, 1f);
        FightNumDic1.Add(7, 0.25f);
        FightNumDic1.Add(8, 0.25f);
        FightNumDic1.Add(9, 0.25f);
        FightNumDic1.Add(10, 0.25f);
        FightNumDic1.Add(3, 0.5f);
        FightNumDic1.Add(4, 0.5f);
        FightNumDic1.Add(5, 0.5f);
        FightNumDic1.Add(6, 0.5f);
        FightNumDic1.Add(27, 0.125f);
        FightNumDic1.Add(38, 0.125f);
        FightNumDic1.Add(44, 0.1f);

        FightNumDic2 = new Dictionary<int, float>();
        FightNumDic2.Add(13, 1f);
        FightNumDic2.Add(1001, 0.25f);
        FightNumDic2.Add(1002, 0.25f);
        FightNumDic2.Add(1003, 0.5f);
        FightNumDic2.Add(1004, 0.5f);
        FightNumDic2.Add(27, 0.125f);
        FightNumDic2.Add(38, 0.125f);
        FightNumDic2.Add(44, 0.1f);

    }
    #endregion

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        Occupation = XmlManager.GetXElementAttributeInt(xml, "Occupation");
        AdvanceName = XmlManager.GetXElementAttributeStr(xml, "AdvanceName");
        OccupationIcon = XmlManager.GetXElementAttributeStr(xml, "OccupationIcon");
        NeedAdvanceID = XmlManager.GetXElementAttributeInt(xml, "NeedAdvanceID");
        NeedLevel = XmlManager.GetXElementAttributeInt(xml, "NeedLevel");
        Conditions1 = XmlManager.GetXElementAttributeStr(xml, "Conditions1");
        Conditions2 = XmlManager.GetXElementAttributeStr(xml, "Conditions2");
        Conditions3 = XmlManager.GetXElementAttributeStr(xml, "Conditions3");
        Conditions4 = XmlManager.GetXElementAttributeStr(xml, "Conditions4");
        Property = XmlManager.GetXElementAttributeStr(xml, "Property");
        Point = XmlManager.GetXElementAttributeInt(xml, "Point");
        // Parsed as an int array by XmlManager, unlike the other columns, which are single values.
        Rune = XmlManager.GetXElementAttributeIntArray(xml, "Rune");


    }

    /// <summary>
    /// 根据id获取表信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static AdvanceVO GetAdvanceVo(int id)
    {
        // Returns null both when the table is missing and when the id is absent, rather than
        // throwing.
        var dic = ConfigVO<AdvanceVO>.Instance.GetData();
        if (dic != null)
            if (dic.ContainsKey(id))
            {
                return dic[id];
            }
        return null;
    }

    /// <summary>
    /// 职业属性列表
    /// </summary>
    public class ZhuanZhiPropertyData
    {
        public RoleTipData data;                         //数据块             
        public string propertyVal;                          //数值字符串
    }

    /// <summary>
    /// 解析加成属性字符串
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static ListView<ZhuanZhiPropertyData> GetPropertyDatas(AdvanceVO data)
    {
        // Expects "key,value|key,value" and drops pieces that do not split into exactly two parts.
        // For example, "a,100|b|c,5-8" yields entries for a and c only. The value text is kept as
        // it is, and ranges such as "5-8" are left for GetFightNum.
        string[] sArray = data.Property.Split('|');
        ListView<ZhuanZhiPropertyData> ret = new ListView<ZhuanZhiPropertyData>();
        for (int i = 0; i < sArray.Length; i++)
        {
            string[] sarry = sArray[i].Split(',');
            if (sarry.Length != 2) continue;
            ZhuanZhiPropertyData pData = new ZhuanZhiPropertyData();

            RoleTipData rtData = RoleTipsManager.GetRoleTipByZiDuan(sarry[0], true);
            pData.data = rtData;
            pData.propertyVal = sarry[1];
            // The filter depends on Global.Data.roleData, so the same row can give different lists
            // for different roles. Warrior and Archer drop id 1002, and Magician and Wizzard drop
            // id 1001. SpellSword drops 1002 when MjsOccupat is 0 and 1001 otherwise. Any other
            // occupation gets an empty list.
            AldaRix.GameEngine.Logic.Occupation occupation = (AldaRix.GameEngine.Logic.Occupation)Global.Data.roleData.Occupation;
            switch (occupation)
            {
                case AldaRix.GameEngine.Logic.Occupation.Warrior:
                case AldaRix.GameEngine.Logic.Occupation.Archer:
                    if (rtData.id != 1002)
                    {
                        ret.Add(pData);
                    }
                    break;
                case AldaRix.GameEngine.Logic.Occupation.Magician:
                case AldaRix.GameEngine.Logic.Occupation.Wizzard:
                    if (rtData.id != 1001)
                    {
                        ret.Add(pData);
                    }
                    break;
                case AldaRix.GameEngine.Logic.Occupation.SpellSword:
                    if (Global.Data.roleData.MjsOccupat == 0)
                    {
                        if (rtData.id != 1002)
                        {
                            ret.Add(pData);
                        }
                    }
                    else
                    {
                        if (rtData.id != 1001)
                        {
                            ret.Add(pData);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        return ret;
    }

    /// <summary>
    /// 获取不同职业下的职业信息
    /// </summary>
    /// <param name="occ"></param>
    /// <returns></returns>
    public static DictionaryView<int, AdvanceVO> GetAdvanceVoListByOccupation(AldaRix.GameEngine.Logic.Occupation occ)
    {
        var dic = ConfigVO<AdvanceVO>.Instance.GetData();
        int occValue = (int)occ;
        DictionaryView<int, AdvanceVO> ret = new DictionaryView<int, AdvanceVO>();
        if (dic != null)
        {
            var itr = dic.GetEnumerator();
            while (itr.MoveNext())
            {
                // Keeps the original table keys, so callers can still look entries up by row ID.
                if (itr.Current.Value.Occupation == occValue)
                {
                    ret.Add(itr.Current.Key, itr.Current.Value);
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// 获取转职的当前等级根据表的id
    /// </summary>
    /// <returns></returns>
    public static int GetZhuanZhiLvByID(int id)
    {
        // Returns the last decimal digit of the row ID: 1023 gives 3, and 1030 gives 0.
        return id % 10;
    }

    public static int GetFightNum(ZhuanZhiPropertyData data)
    {
        int fightNum = 0;
        // A value containing "-" is read as "low-high", and both ends are weighted and summed
        // before truncating. "100-200" at 0.25 gives 25 + 50 = 75. A plain value is weighted once,
        // so "7" at 0.25 gives 1.75, truncated to 1. Convert.ToInt32 throws on non-numeric text.
        if (FightNumDic2.ContainsKey(data.data.id))
        {
            float idF = FightNumDic2[data.data.id];
            if (data.propertyVal.Contains("-"))
            {
                int ms = Convert.ToInt32(data.propertyVal.Split('-')[0]);
                int me = Convert.ToInt32(data.propertyVal.Split('-')[1]);
                fightNum = (int)(ms * idF + me * idF);

            }
            else
            {
                int fn = Convert.ToInt32(data.propertyVal);
                fightNum = (int)(fn * idF);
            }
        }
        return fightNum;
    }

    public static int GetFightNumTotal(ListView<ZhuanZhiPropertyData> datas)
    {
        int fightNum = 0;
        // Applies the GetFightNum formula to each entry and truncates each entry before adding.
        // Two entries of "7" at 0.25 therefore total 1 + 1 = 2, not 3.
        for (int i = 0; i < datas.Count; i++)
        {
            ZhuanZhiPropertyData data = datas[i];
            int fn = 0;
            if (FightNumDic2.ContainsKey(data.data.id))
            {
                float idF = FightNumDic2[data.data.id];
                if (data.propertyVal.Contains("-"))
                {
                    int ms = Convert.ToInt32(data.propertyVal.Split('-')[0]);
                    int me = Convert.ToInt32(data.propertyVal.Split('-')[1]);
                    fn = (int)(ms * idF + me * idF);

                }
                else
                {
                    int fn2 = Convert.ToInt32(data.propertyVal);
                    fn = (int)(fn2 * idF);
                }
            }
            fightNum += fn;
        }
        return fightNum;
    }
}
