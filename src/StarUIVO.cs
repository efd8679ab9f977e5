using AldaRix.Common;

/// <summary>
///星辰界面表格
/// </summary>
public class StarUIVO : TableVO
{
    /// <summary>
    /// 星系
    /// <summary>
    public int XingXi;

    /// <summary>
    /// 星图图片
    /// <summary>
    public string Icon;


    /// <summary>
    /// 星座特效位置偏移
    /// <summary>
    public string Decoration;

    /// <summary>
    /// 星位特效位置偏移
    /// <summary>
    public string Star1;

    /// <summary>
    /// 星位特效颜色
    /// <summary>
    public string Color;

    /// <summary>
    /// 星座ID
    /// <summary>
    public int StarId;
    /// <summary>
    /// 模型图片
    /// <summary>

    public string Model;

    public string Name;

    /// <summary>
    /// Does not call the base. The ID column fills StarId, and the row key comes from the LiuShui
    /// column. That column name differs from the LiuShuiID column read by StarLightUpVO.
    /// </summary>
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("XingXi", ref XingXi);
        xml.ParseStr("Icon", ref Icon);
        xml.ParseStr("Decoration", ref Decoration);
        xml.ParseStr("Star1", ref Star1);
        xml.ParseStr("Color", ref Color);

        xml.ParseInt("ID", ref StarId);
        xml.ParseInt("LiuShui", ref ID);
        xml.ParseStr("Model", ref Model);
        xml.ParseStr("Name", ref Name);
    }

    /// <summary>
    /// 根据ID获取表数据
    /// </summary>
    /// <param name="id">ID</param>
    /// <returns></returns>
    public static StarUIVO GetDataByID(int id)
    {
        return ConfigVO<StarUIVO>.Instance.GetData(id);
    }

    /// <summary>
    ///获取所有表数据的枚举类
    /// </summary>
    /// <returns></returns>
    public static DictionaryView<int, StarUIVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<StarUIVO>.Instance.GetData().GetEnumerator();
    }

    /// <summary>
    /// 根据星系和星座信息获取StarUIVO
    /// </summary>
    /// <param name="XinXi"></param>
    /// <param name="XinZuo"></param>
    /// <returns></returns>
    public static StarUIVO GetDataByXinXiAndXiZuo(int XinXi, int XinZuo)
    {
        // Matches XingXi and StarId. GetDataByID cannot be used here because the key is LiuShui.
        // Returns the first match, or null.
        StarUIVO starUIvo = null;
        var en = GetEnumrator();
        while (en.MoveNext())
        {
            if (en.Current.Value.XingXi == XinXi && en.Current.Value.StarId == XinZuo)
            {
                starUIvo = en.Current.Value;
                break;
            }
        }
        en.Dispose();
        return starUIvo;
    }

}
