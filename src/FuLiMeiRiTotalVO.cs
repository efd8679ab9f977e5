/*
 * Holds one cumulative sign-in reward row and parses its display goods string into goods data on
 * request.
 */
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.Common;
using Mellalia.Xml;

/*[福利领取][每日登陆][累计签到]*/ //对应xml文件fuliqiandao_config_v1.xml
public class FuLiMeiRiTotalVO : TableVO{

    public int totalSignInCount;//总签到数
    public int fallID;
    public string giftStr;//ShowGoods之下
    
    public FuLiMeiRiTotalVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        // The LoginTime attribute is what fills totalSignInCount.
        xml.ParseInt("LoginTime", ref totalSignInCount);
        xml.ParseInt("FallID", ref fallID);
        xml.ParseStr("ShowGoods", ref giftStr);
    }

    //根据字符串获取列表
    public DictionaryView<int, Server.Data.GoodsData> GetGiftGoodData() {
        // giftStr is parsed anew on every call; nothing parsed is kept in the row.
        DictionaryView<int, Server.Data.GoodsData> list = GoodsManager.ParseArray(this.giftStr);
        return list;
    }
}
