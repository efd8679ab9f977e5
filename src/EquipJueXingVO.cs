/*
 * Holds one row of the equipment awakening table, keyed by awakening level. Each row carries a
 * stat bonus ratio, material, money, stamina and inheritance costs, and a limit value. Static
 * helpers look rows up in ConfigVO<EquipJueXingVO>, and GetRateByLevel turns the ratio into a
 * multiplier for a level.
 */
using AldaRix.Common;
using UnityEngine;
using Server.Data;

/// <summary>
/// 装备觉醒
/// </summary>
public class EquipJueXingVO : TableVO
{
    /// <summary>
    /// 属性值加成比
    /// </summary>
    public double JueXingRate;
    /// <summary>
    /// 消耗材料
    /// </summary>
    public string Material;
    /// <summary>
    /// 角色银币消耗
    /// </summary>
    public string CostMoney;
    /// <summary>
    /// 体力值消耗值
    /// </summary>
    public int CostTiLianZhi;
    /// <summary>
    /// 强化继承消耗
    /// </summary>
    public string InheritCost;
    /// <summary>
    /// 造物限制
    /// </summary>
    public int ShenGeLimit;

    public EquipJueXingVO() { }
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // The row ID is read from "JueXingLevel", so GetDataByID and GetRateByLevel take an
        // awakening level as their key.
        xml.ParseInt("JueXingLevel", ref ID);
        xml.ParseDouble("JueXingRate", ref JueXingRate);
        xml.ParseStr("Material", ref Material);
        xml.ParseStr("CostMoney", ref CostMoney);
        xml.ParseInt("CostTiLianZhi", ref CostTiLianZhi);
        xml.ParseStr("InheritCost", ref InheritCost);
        xml.ParseInt("ShenGeLimit", ref ShenGeLimit);
    }
    /// <summary>
    /// 对外调用的接口
    /// </summary>
    public static EquipJueXingVO GetDataByID(int id)
    {
        return ConfigVO<EquipJueXingVO>.Instance.GetData(id);
    }

    public static double GetRateByLevel(int level)
    {
        // A level that has a row gives 1 plus its ratio, so JueXingRate 0.15 gives 1.15. A level
        // with no row gives 1.0, which leaves the stat unchanged.
        EquipJueXingVO vo = GetDataByID(level);
        if (vo != null)
        {
            return 1.0f + vo.JueXingRate;
        }
        return 1.0;
    }

    public static DictionaryView<int, EquipJueXingVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<EquipJueXingVO>.Instance.GetData().GetEnumerator();
    }

    public static int TotalCount
    {
        get
        {
            return ConfigVO<EquipJueXingVO>.Instance.GetData().Count;
        }
    }

    /// <summary>
    /// 是要消耗的材料
    /// </summary>
    public DictionaryView<int, GoodsData> GetGoodsList()
    {
        DictionaryView<int, GoodsData> curMoutingMaterial = GoodsManager.ParseArray(Material, true);
        return curMoutingMaterial;
    }

    public DictionaryView<int, GoodsData> GetGoodsCost()
    {
        DictionaryView<int, GoodsData> curMoutingCost = null;
        // GetGoodsList hands Material to ParseArray as it is. This method instead returns a new
        // empty dictionary for a null or empty Material, so such a value never reaches ParseArray.
        if (!string.IsNullOrEmpty(Material))
        {
            curMoutingCost = GoodsManager.ParseArray(Material, true);
        }
        else
        {
            curMoutingCost = new DictionaryView<int, GoodsData>();
        }
        return curMoutingCost;
    }



}
