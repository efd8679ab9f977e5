/*
 * Holds one guild-flag upgrade row whose materials, fund costs, flag effect and stat bonuses are
 * all kept as raw strings. CopyFrom reads ID and then each string attribute. GetAllData returns
 * the ConfigVO list, and GetData searches the table by ID.
 */
using System;
using Mellalia.Xml;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;

public class BangHuiShenJiVO : TableVO
{
    /// <summary>
    /// 升级每级的材料列表
    /// </summary>
    public String ShengJiCaiLiao;
    /// <summary>
    /// 升级每级消耗的标准绑定魔晶列表
    /// </summary>
    public String ShengJiZiJin;
    /// <summary>
    /// 进阶后帮旗光效ID
    /// </summary>
    public String FlagName;
    /// <summary>
    /// 生命值
    /// </summary>
    public String LifeV;
    /// <summary>
    /// 攻击力
    /// </summary>
    public String AddAttack;
    /// <summary>
    /// 防御力
    /// </summary>
    public String AddDefense;
    /// <summary>
    /// 命中
    /// </summary>
    public String HitV;
    /// <summary>
    /// 躲避
    /// </summary>
    public String Dodge;

    public BangHuiShenJiVO()
    { }

    public override void CopyFrom(XElement xml)
    {

        xml.ParseInt("ID", ref ID);
        xml.ParseStr("ShengJiZiJin", ref ShengJiZiJin);
        xml.ParseStr("ShengJiCaiLiao", ref ShengJiCaiLiao);
        xml.ParseStr("FlagName", ref FlagName);
        xml.ParseStr("LifeV", ref LifeV);
        xml.ParseStr("AddAttack", ref AddAttack);
        xml.ParseStr("AddDefense", ref AddDefense);
        xml.ParseStr("HitV", ref HitV);
        xml.ParseStr("Dodge", ref Dodge);
    }

    /// <summary>
    /// Returns the list from GetDataList as is, instead of building a new one the way the other
    /// GetAllData helpers do.
    /// </summary>
    public static ListView<BangHuiShenJiVO> GetAllData()
    {

        return ConfigVO<BangHuiShenJiVO>.Instance.GetDataList();
       
    }

    /// <summary>
    /// Searches the table linearly by ID. Without a match the caller receives a new default
    /// BangHuiShenJiVO with null strings, not a null reference.
    /// </summary>
    public static BangHuiShenJiVO GetData(int Id)
    {
        BangHuiShenJiVO BangHuiShenJiT = new BangHuiShenJiVO();
        DictionaryView<int, BangHuiShenJiVO> temp = ConfigVO<BangHuiShenJiVO>.Instance.GetData();
        DictionaryView<int, BangHuiShenJiVO>.Enumerator enumrator = temp.GetEnumerator();
        while (enumrator.MoveNext())
        {
            var data = enumrator.Current;
            if (Id == data.Value.ID)
            {
                BangHuiShenJiT = data.Value;
                break;
            }

        }
        return BangHuiShenJiT;
    }
}
