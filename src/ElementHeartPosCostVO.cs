/*
 * Loads one socket-cost row, holding a required level and a cost string, from XML and looks rows
 * up by their table key.
 */
using Mellalia.Xml;
using Server.Data;
using AldaRix.Common;

/// <summary>
/// 功能：元素之心孔位消耗信息
/// </summary>
public class ElementHeartPosCostVO : TableVO
{
    public int NeesLevel;
    public string Cost;


    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("NeesLevel", ref NeesLevel);
        xml.ParseStr("Cost", ref Cost);
    }

    /// <summary>
    /// 根据ID获取元素之心孔位消耗信息
    /// </summary>
    public static ElementHeartPosCostVO GetDataByID(int id)
    {
        DictionaryView<int, ElementHeartPosCostVO> all = ConfigVO<ElementHeartPosCostVO>.Instance.GetData();
        var enumerator = all.GetEnumerator();
        // Linear scan over the dictionary keys. The first matching key's row is returned, or null
        // when no key matches.
        while (enumerator.MoveNext())
        {
            if (id == enumerator.Current.Key)
            {
                return enumerator.Current.Value;
            }
        }
        return null;
    }
}
