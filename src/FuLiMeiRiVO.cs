/*
 * Holds one daily login reward row keyed by day, with two goods strings, either of which can be
 * parsed into one goods item.
 */
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.Common;
using Mellalia.Xml;

/*[福利领取][每日登陆]*/ //对应xml文件fuliqiandao_config_v1.xml
public class FuLiMeiRiVO : TableVO
{
    public int FanBei;
    public string giftStr;
    public string giftStr2;
    public FuLiMeiRiVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        // The Day attribute becomes ID, so rows are keyed by day number.
        xml.ParseInt("Day", ref ID);
        xml.ParseInt("FanBei", ref FanBei);
        xml.ParseStr("GoodsOne", ref giftStr);
        xml.ParseStr("GoodsTwo", ref giftStr2);
    }

	public GoodsData GetGiftGoodData(string str = null)
	{
		// Only null falls back to giftStr. Pass giftStr2 to read the second reward; an empty
		// string is passed on unchanged.
		if (str == null)
		{
			str = this.giftStr;
		}
		return GoodsManager.Parse(str, false);
	}
}
