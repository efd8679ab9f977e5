/*
 * Holds one online-time reward row: an ID, the minutes from the Timemins attribute and a raw goods
 * string.
 */
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.Common;
using Mellalia.Xml;

/*[福利领取][在线奖励]*/ //对应xml文件fulizaixian_config_v1.xml
public class FuLiOnlineVO :  TableVO
{
    public int timemins;
    public string goods;

    public FuLiOnlineVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("Timemins", ref timemins);
        xml.ParseStr("Goods", ref goods);
        
    }
}
