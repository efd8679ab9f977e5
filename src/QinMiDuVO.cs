/*
 * Defines one intimacy tier with a threshold value and a name. It offers static lookups by ID, by
 * intimacy value and for the final tier. LastVO caches the last row seen in the table.
 */
using AldaRix.Common;
using Mellalia.Contract;

/// <summary>
/// 亲密度配置VO
/// </summary>
public class QinMiDuVO : TableVO
{   
    /// <summary>
    /// 亲密度的数值
    /// </summary>
    public int Value;
    /// <summary>
    /// 亲密度的名称
    /// </summary>
    public string Name;

    private static QinMiDuVO m_LastVO;

    /// <summary>
    /// Walks the whole table once and keeps the last row visited, then caches it. If the table is
    /// empty, nothing is cached and the walk repeats on each access.
    /// </summary>
    public static QinMiDuVO LastVO
    {
        get
        {
            if (m_LastVO == null)
            {
                DictionaryView<int, QinMiDuVO>.Enumerator enumrator = ConfigVO<QinMiDuVO>.Instance.GetData().GetEnumerator();
                while (enumrator.MoveNext())
                {
                    m_LastVO = enumrator.Current.Value;
                }
            }
            return m_LastVO;
        }
    }

    /// <summary>
    /// 由节点初始化
    /// </summary>
    /// <param name="xml">节点信息</param>
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // Base fields are filled by TableVO.CopyFrom first, then this row's own attributes.
        base.CopyFrom(xml);

        xml.ParseInt("Value", ref Value);
        xml.ParseStr("Name", ref Name);
    }
    /// <summary>
    /// 根据Id找对应的亲密度配置
    /// </summary>
    /// <param name="id">亲密度配置表的Id</param>
    public static QinMiDuVO GetDataByID(int id)
    {
        return ConfigVO<QinMiDuVO>.Instance.GetData(id);
    }

    public static DictionaryView<int, QinMiDuVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<QinMiDuVO>.Instance.GetData().GetEnumerator();
    }

    /// <summary>
    /// Returns the first row, in enumeration order, whose Value is at least qinMiDuValue. If no row
    /// reaches it, the last row visited is returned, and null if the table is empty. Example rows
    /// 100, 300, 600: 250 gives the 300 row and 700 gives the 600 row.
    /// </summary>
    public static QinMiDuVO GetDataByQinMiDuValue(int qinMiDuValue)
    {
        DictionaryView<int, QinMiDuVO>.Enumerator enumrator = ConfigVO<QinMiDuVO>.Instance.GetData().GetEnumerator();
        QinMiDuVO vo = null;
        while(enumrator.MoveNext())
        {
            vo = enumrator.Current.Value;
            if (qinMiDuValue <= enumrator.Current.Value.Value)
            {
                return enumrator.Current.Value;
            }
        }
        enumrator.Dispose();
        return vo;
    }
}
