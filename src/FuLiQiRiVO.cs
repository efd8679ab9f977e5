/*
 * Holds one seven-day sign-in row: the TimeOl attribute fills days, two goods strings are kept
 * raw, and a main-screen icon name is read last.
 */
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.Common;
using Mellalia.Xml;

/*[福利领取][七日签到]*/ //对应xml文件fuliqiriqiandao_config_v1.xml
public class FuLiQiRiVO : TableVO
{
    public int days;
    public string goodID1;
    public string goodID2;
    public string ZhuJieMianIocn = string.Empty;
    public FuLiQiRiVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("TimeOl", ref days);
        xml.ParseStr("GoodsID1", ref goodID1);
        xml.ParseStr("GoodsID2", ref goodID2);
        //增加主界面icon
        xml.ParseStr("ZhuJieMianIocn", ref ZhuJieMianIocn);
    }
}
