/// <summary>
/// Key names for details passed to the platform's login and payment services. The fields are static
/// but not readonly, so assigning one anywhere changes that key for every later use.
/// </summary>
public class GameInfoField{
    public static string GAME_USER_ROLEID = "roleId";//角色id
    public static string GAME_USER_ROLE_NAME = "roleName";//角色名称
    public static string GAME_USER_LV = "lv";//角色等级
    public static string GAME_USER_SERVER_NAME="serverName"; //服务器名称
    public static string GAME_USER_SERVER_ID="serverId"; //服务器id
    public static string GAME_USER_BALANCE= "balance"; //帐户余额
    public static string GAME_USER_GAMER_VIP="vip";  //角色的VIP等级
    public static string GAME_USER_PARTY_NAME="partyName";  //公会名
    public static string GAME_TOKEN="token";          //账户ID
    /// <summary>
    /// Keys must match their exact strings, so case matters: this one and "CallbackUrl" start with
    /// a capital letter, unlike the others.
    /// </summary>
    public static string GAME_EXCHANGE_RATE="ExchangeRate";
    public static string GAME_PAY_MONEY="paymoney";           //支付金额
    public static string GAME_PLAT_UID="platuid";             //平台ID
    public static string GAME_GOOD_NAME="goodName";           //商品名称
    public static string GAME_GOOD_ID="goodId";               //商品id
    public static string GAME_PAY_ORDER="orderId";            //订单号
    public static string GAME_PAY_UERINFO="userInfo";          //用户信息
    public static string GAME_PRODUCT_ID = "productId";           //产品ID
    public static string GAME_PAY_CALLBACK = "CallbackUrl";           //充值回调地址
    public static string GAME_UID= "userId";          //为用户的ID，每个帐号唯一
    public static string GAME_PLAT_TOKEN = "platToken";//平台token
    public static string GAME_CURRENCY = "currency";//货币类型（人民币：CNY ，美金：USD ，新台币：TWD）
    public static string GAME_OFFERID = "offerId";//应用在平台的唯一标识。该参数添加在每条 HTTP 请求的颅域（Host）中，也添加在每个在平台上签名的 sig 中
    public static string GAME_OPENID = "openId";//游戏玩家在平台的唯一标识。该参数出现在 QQ 空间页面或平台回调游戏服务器的 URL 中
    public static string GAME_OPENKEY = "openKey";//游戏玩家在平台的验证信息。该参数产生在QZone与平台的 OpenAPI交互过程中，出现在 QZone页面和平台回调游戏服务器的 URL中
    public static string GAME_PF = "pf";//平台分配给联运游戏的Appid来源
    public static string GAME_PFKEY = "pfKey";//Qzone和平台签发的有时效性的key，有效时间为5分钟

    public static string GAME_SESSIONID = "sessionId";
    public static string GAME_SESSIONTYPE = "sessionType";
    public static string GAME_ITEM_ID = "itemId";     //道具id
}
