/*
 * Holds one random fuling attribute row and formats its values. CopyFrom resolves the Property
 * field name through RoleTipVO into an attribute ID, a display key and an integer-or-percent flag.
 * If Property is empty or not found, these stay at 0, null and false. GetPropertyValue depends on
 * that flag, so an unresolved row formats its values as percentages.
 */
using AldaRix.Common;
using Mellalia.Xml;
/// <summary>
/// 附灵随机表
/// </summary>
public class FuLingSuiJiVO : TableVO
{
    /// <summary>
    /// 属性字典
    /// </summary>
    public string Property;
    /// <summary>
    /// 战力
    ///附灵属性为0
    /// </summary>
    public float Zhanli;
    /// <summary>
    /// 属性id
    /// </summary>
    private int PropertyId;

    /// <summary>
    /// 属性Key
    /// </summary>
    private string PropertyKey;

    /// <summary>
    /// 是否为整数 否则为百分比取值
    /// </summary>
    private bool isInt;

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);

        xml.ParseStr("Property", ref Property);
        xml.ParseFloat("Zhanli", ref Zhanli);
        //获取属性Key
        if (!string.IsNullOrEmpty(Property))
        {
            var tipVo = RoleTipVO.GetVoByZiDuan(Property);
            if (tipVo != null)
            {
                PropertyId = tipVo.ID;
                PropertyKey = RoleTipVO.GetNameByID(PropertyId, true);
                isInt = RoleTipVO.IsInt(tipVo);
            }
        }
    }

    public string GetPropertyValue(double pValue)
    {
        if (isInt)
        {
            // Integer attributes print the double as it is, with no rounding.
            return string.Format("{0}", pValue);
        }
        else
        {//百分比
            // The percent path multiplies by 100, keeps two decimals and trims trailing zeros. For
            // example, 0.1 gives "10.00" and then "10%", 0.125 gives "12.50" and then "12.5%", and
            // 0.1234 gives "12.34%".
            string valueStr = (pValue * 100).ToString("f2");
            if (valueStr.EndsWith(".00"))
                valueStr = valueStr.Substring(0, valueStr.Length - 3);
            else if (valueStr.LastIndexOf('.') > 0 && valueStr.EndsWith("0"))
                valueStr = valueStr.Substring(0, valueStr.Length - 1);
            valueStr = string.Format("{0}%", valueStr);
            return valueStr;
        }
    }

    public int GetPropertyId()
    {
        return PropertyId;
    }

    public string GetPropertyKey()
    {
        return PropertyKey;
    }

    public static FuLingSuiJiVO GetDataByID(int id)
    {
        return ConfigVO<FuLingSuiJiVO>.Instance.GetData(id);
    }

    public static DictionaryView<int, FuLingSuiJiVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<FuLingSuiJiVO>.Instance.GetData().GetEnumerator();
    }
}
