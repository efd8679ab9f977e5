/*
 * Holds rows of a stamina conversion table, each tying a suit id and equipment type to a base
 * ratio and a list of quality coefficients. GetGodPower finds the row for an item's suit and a
 * given type. It then multiplies that row's base ratio by the coefficient for the item's quality.
 */
using System;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using Server.Data;

/// <summary>
/// 装备体力换字段表
/// </summary>
public class EquipTiLianVO : TableVO
{

    /// <summary>
    /// 装备的套装id
    /// </summary>
    public int EquipSuitID;
    /// <summary>
    /// 装备类型
    /// </summary>
    public int EquipType;
    /// <summary>
    /// 体力的基础换算比例
    /// </summary>
    public float TiLianBasics;
    /// <summary>
    /// 该装备不同品阶所对应的的系数
    /// </summary>
    public string TLParam;

    public EquipTiLianVO() { }

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // The base class reads its own fields before this row's columns.
        base.CopyFrom(xml);
        xml.ParseInt("EquipSuitID", ref EquipSuitID);
        xml.ParseInt("EquipType", ref EquipType);
        xml.ParseFloat("TiLianBasics", ref TiLianBasics);
        xml.ParseStr("TLParam", ref TLParam);
    }

    public static EquipTiLianVO GetDataByID(int id)
    {
        return ConfigVO<EquipTiLianVO>.Instance.GetData(id);
    }

    public static DictionaryView<int, EquipTiLianVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<EquipTiLianVO>.Instance.GetData().GetEnumerator();
    }

    public static int TotalCount
    {
        get
        {
            return ConfigVO<EquipTiLianVO>.Instance.GetData().Count;
        }
    }

    public static float GetGodPower(GoodsData gdData, int type)
    {
        // The result stays 0 when the table or gdData is null, when the item has no GoodVO row, or
        // when no row matches both suit and type.
        float result = 0.0f;

        DictionaryView<int, EquipTiLianVO> vo = ConfigVO<EquipTiLianVO>.Instance.GetData();
        if (vo != null && gdData != null)
        {
            int goodID = gdData.GoodsID;
            GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(goodID);
            if (goodVo != null)
            {
                DictionaryView<int, EquipTiLianVO>.Enumerator it = vo.GetEnumerator();
                while (it.MoveNext())
                {
                    EquipTiLianVO itemVo = it.Current.Value;
                    // Only the first row matching both SuitID and type is used, because the loop
                    // breaks after adding it.
                    if (itemVo.EquipSuitID == goodVo.SuitID && itemVo.EquipType == type)
                    {
                        // The coefficient defaults to 1 when TLParam is empty or has no entry at
                        // the item's quality index. With TLParam "1,1.2,1.5" and TiLianBasics 10,
                        // GoodsQuality 2 gives 10 * 1.5 = 15. GoodsQuality 3 on the same list
                        // gives 10.
                        float xs = 1;
                        if (!string.IsNullOrEmpty(itemVo.TLParam))
                        {
                            string[] arr = itemVo.TLParam.Split(',');
                            if (arr != null && arr.Length > goodVo.GoodsQuality)
                            {
                                xs = Global.SafeConvertToFloat(arr[goodVo.GoodsQuality]);
                            }
                        }
                        // A negative coefficient is clamped to 0, which makes this row contribute
                        // 0.
                        if (xs < 0) xs = 0;
                        result += itemVo.TiLianBasics * xs;
                        break;
                    }
                }
                it.Dispose();
            }
        }

        return result;
    }
}
