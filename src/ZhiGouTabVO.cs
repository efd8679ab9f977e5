/*
 * Holds one store tab row with a name, an open flag and an icon, read from XML after TableVO's own
 * parsing. It exposes the ConfigVO table as a lookup by ID, an enumerator, a row count and a list.
 */
using Mellalia.Xml;
using ProtoBuf;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;

/// <summary>
/// 发行版长期直购标签表
/// </summary>
public partial class ZhiGouTabVO : TableVO
{
    /// <summary>
    /// 标签名称
    /// </summary>
    public string Name;

    /// <summary>
    /// 开放标识
    /// </summary>
    public int Open;

    /// <summary>
    /// 图标
    /// </summary>
    public string Picture;


    /// <summary>
    /// 构建
    /// </summary>
    public ZhiGouTabVO()
    {
    }

    /// <summary>
    /// 拷贝构建
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);

        xml.ParseStr("Name", ref this.Name);
        xml.ParseInt("Open", ref this.Open);
        xml.ParseStr("Picture", ref this.Picture);

    }

    public static ZhiGouTabVO GetDataByID(int id)
    {
        return ConfigVO<ZhiGouTabVO>.Instance.GetData(id);
    }

    /// <summary>
    /// Each call starts a new enumeration over the shared table.
    /// </summary>
    public static DictionaryView<int, ZhiGouTabVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<ZhiGouTabVO>.Instance.GetData().GetEnumerator();
    }

    #region 1 需要这个方法获取商城类型的总数总数量
    /// <summary>
    /// 需要这个方法获取商城类型的总数总数量
    /// </summary>
    public static int TotalCount
    {
        get
        {
            // Counts every loaded row whatever its Open value, so rows with a closed flag are
            // included in the total.
            return ConfigVO<ZhiGouTabVO>.Instance.GetData().Count;
        }
    }
    #endregion

    #region 2 获取商城类型
    /// <summary>
    /// Builds a new list on each call from all rows in enumeration order, again without filtering
    /// on Open; a caller that needs only open tabs must filter the result itself.
    /// </summary>
    public static ListView<ZhiGouTabVO> GetAllStoreData()
    {
        ListView<ZhiGouTabVO> ret = new ListView<ZhiGouTabVO>();
        DictionaryView<int, ZhiGouTabVO> datas = ConfigVO<ZhiGouTabVO>.Instance.GetData();
        DictionaryView<int, ZhiGouTabVO>.Enumerator it = datas.GetEnumerator();
        while (it.MoveNext())
        {
            ret.Add(it.Current.Value);
        }
        return ret;
    }
    #endregion
};
