using ProtoBuf;
using AldaRix.Common;

/// <summary>
/// 星辰觉醒配置表格
/// </summary>
public class StarLightUpVO : TableVO
{
    /// <summary>
    /// 星辰ID
    /// </summary>
    public int StarTrack;

    public string Name;
    /// <summary>
    /// 星数
    /// </summary>
    public int Star;

    /// <summary>
    /// 需要的启星点
    /// </summary>
    public int NeedStar;

    /// <summary>
    /// 需要物品组合
    /// </summary>
    public string Goods;

    /// <summary>
    /// 需要的商店ID
    /// </summary>
    public int SalesID;

    /// <summary>
    /// 需要的铜钱
    /// </summary>
    public int JinBi;

    /// <summary>
    //增加的属性几率
    /// </summary>
    public float Rate;

    /// <summary>
    /// 星位属性值
    /// </summary>
    public string ShuXing;

    /// <summary>
    /// 战力
    /// </summary>
    public int Power;

    public int StarID;

    /// <summary>
    /// Does not call the base.
    /// </summary>
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("StarTrack", ref StarTrack);
        xml.ParseStr("Name", ref Name);
        xml.ParseInt("Star", ref Star);
        xml.ParseInt("NeedStar", ref NeedStar);
        xml.ParseStr("Goods", ref Goods);
        xml.ParseInt("SalesID", ref SalesID);
        xml.ParseInt("JinBi", ref JinBi);
        xml.ParseFloat("Rate", ref Rate);
        xml.ParseStr("ShuXing", ref ShuXing);
        xml.ParseInt("Power", ref Power);

        // The ID column fills StarID, and the row key comes from LiuShuiID. GetDataByID therefore
        // takes the LiuShuiID value, not the ID value.
        xml.ParseInt("ID", ref StarID);
        xml.ParseInt("LiuShuiID", ref ID);
    }

    /// <summary>
    /// 根据ID获取表数据
    /// </summary>
    /// <param name="id">ID</param>
    /// <returns></returns>
    public static StarLightUpVO GetDataByID(int id)
    {
        return ConfigVO<StarLightUpVO>.Instance.GetData(id);
    }

    /// <summary>
    ///获取所有表数据的枚举类
    /// </summary>
    /// <returns></returns>
    public static DictionaryView<int, StarLightUpVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<StarLightUpVO>.Instance.GetData().GetEnumerator();
    }

    /// <summary>
    /// 根据星系，星座，星数信息获取StarLightUpVO
    /// </summary>
    /// <param name="XinXiId"></param>
    /// <param name="XinZuoId"></param>
    /// <param name="Star"></param>
    /// <returns></returns>
    public static StarLightUpVO GetStarLightUpVO(int XinXiId, int XinZuoId, int Star)
    {
        // Matches StarTrack to XinXiId, StarID to XinZuoId and Star to Star. Returns the first
        // match, or null when there is none.
        StarLightUpVO starLightUpVO = null;
        var en = ConfigVO<StarLightUpVO>.Instance.GetData().GetEnumerator();
        while (en.MoveNext())
        {
            if (en.Current.Value.StarTrack == XinXiId && en.Current.Value.StarID == XinZuoId && en.Current.Value.Star == Star)
            {
                starLightUpVO = en.Current.Value;
                break;
            }
        }
        en.Dispose();
        return starLightUpVO;
    }
}
