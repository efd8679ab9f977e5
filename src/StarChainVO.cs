/*
 * Holds one row of the star-chain table: a TotalPoint threshold, attribute text, display text and
 * a power value. CopyFrom reads ID through the base class, and GetDataByStar picks the row for a
 * star count by walking the loaded rows.
 */
using System;
using AldaRix.Common;

/// <summary>
/// 求星触发连锁表格
/// </summary>
public class StarChainVO : TableVO
{
    /// <summary>
    /// 星星星总数
    /// </summary>

    public int TotalPoint;
    /// <summary>
    /// 属性增加
    /// </summary>

    public string Attribute;

    /// <summary>
    /// 对应提示文本
    /// </summary>

    public string Text;

    public int ZhanLi;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);

        xml.ParseInt("TotalPoint", ref TotalPoint);
        xml.ParseStr("Attribute", ref Attribute);
        xml.ParseStr("Text", ref Text);
        xml.ParseInt("ZhanLi", ref ZhanLi);
    }

    /// <summary>
    /// 根据ID获取表数据
    /// </summary>
    /// <param name="id">ID</param>
    /// <returns></returns>
    public static StarChainVO GetDataByID(int id)
    {
        return ConfigVO<StarChainVO>.Instance.GetData(id);
    }

    /// <summary>
    ///获取所有表数据的枚举类
    /// </summary>
    /// <returns></returns>
    public static DictionaryView<int, StarChainVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<StarChainVO>.Instance.GetData().GetEnumerator();
    }

    public static StarChainVO GetDataByStar(int star)
    {
        // Keeps the last row whose TotalPoint is at or below star and stops at the first row above
        // it, so the result is the highest reached threshold only if the enumeration yields rows
        // in ascending TotalPoint. Example: thresholds 10, 20, 30 with star 25 give the row for
        // 20; star 5 gives null.
        StarChainVO starChainVO = null;
        var enumr = GetEnumrator();
        while (enumr.MoveNext())
        {
            if (enumr.Current.Value.TotalPoint <= star)
            {
                starChainVO = enumr.Current.Value;
            }
            else
            {
                break;
            }
        }
        enumr.Dispose();
        return starChainVO;
    }
}
