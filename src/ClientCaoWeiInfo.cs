using UnityEngine;
/// <summary>
///  客户端曹卫星座信息
/// </summary>
public class ClientCaoWeiInfo
{
    /// <summary>
    /// 下方星座属性面板
    /// </summary>
    public XinZuoManager.StarPanInfoMation xingZuoInfor;
    /// <summary>
    /// 星座道具
    /// </summary>
    public Server.Data.GoodsData goodsData;
}
