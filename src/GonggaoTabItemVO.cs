/*
 * Holds one tab entry read from XML; GonggaoTabVO groups these entries. CopyFrom reads plain ids
 * and text, sets ShowGongGaoTab to true only for the value 1, and converts the OpenTime and
 * EndTime strings into DateTime ticks.
 */
using Mellalia.Xml;
using ProtoBuf;
using Server.Data;


/// <summary>
/// 公告活动Tab头VO
/// </summary>
public class GonggaoTabItemVO : TableVO
{
    /// <summary>
    /// 公告配置id
    /// </summary>
    public int GongGaoAddID;
    /// <summary>
    ///  0新服活动  1常规活动
    /// </summary>
    public int Type;
    /// <summary>
    /// tab页码
    /// </summary>
    public int TabID;
    /// <summary>
    /// tab名字
    /// </summary>
    public string Name;
    /// <summary>
    /// tab小图
    /// </summary>
    public string Pic;

    public int EffectId;

    /// <summary>
    /// 是否显示[0不显示，1显示]
    /// </summary>
    public bool ShowGongGaoTab;
    /// <summary>
    /// 活动开启时间
    /// </summary>
    public long StartTime;
    /// <summary>
    /// 活动结束时间
    /// </summary>
    public long EndTime;

    public GonggaoTabItemVO()
    {
    }

    //加载
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("GongGaoAddID", ref GongGaoAddID);
        xml.ParseInt("Type", ref Type);
        xml.ParseInt("TabID", ref TabID);
        xml.ParseStr("Name", ref Name);
        xml.ParseStr("Pic", ref Pic);
        xml.ParseInt("EffectId", ref EffectId);

        // Any value other than 1 gives false.
        int tempInt = 0;
        xml.ParseInt("ShowGongGaoTab", ref tempInt);
        ShowGongGaoTab =  tempInt == 1;
        // 活动时间
        string strStartTime = string.Empty;
        xml.ParseStr("OpenTime", ref strStartTime);
        string strEndTime = string.Empty;
        xml.ParseStr("EndTime", ref strEndTime);
        // Both dates are parsed in one try block. If OpenTime fails, neither tick field is set; if
        // only EndTime fails, StartTime keeps its new value. An empty string throws
        // FormatException, and the failure is logged with both strings instead of being thrown.
        // Convert.ToDateTime uses the current culture.
        try
        {
            StartTime = System.Convert.ToDateTime(strStartTime).Ticks;
            EndTime = System.Convert.ToDateTime(strEndTime).Ticks;
        }
        catch (System.Exception)
        {
            MUDebug.LogError("Start:" + strStartTime + ",End:" + strEndTime);
        }

    }
}
