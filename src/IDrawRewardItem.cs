/// <summary>
/// 需要抽取奖励的物品接口，
/// 必须实现该接口才可以有资格抽奖
/// </summary>
public interface IDrawRewardItem
{
    /// <summary>
    /// 获取物品中的GoodsIcon
    /// </summary>
    /// <returns></returns>
    GoodsIcon GetGoodsIcon();

    /// <summary>
    /// 设置选择状态
    /// </summary>
    /// <param name="state">状态 true 选择</param>
    /// <param name="instance">是否及时</param>
    void SetSelectState(bool state, bool instance);

    /// <summary>
    /// 获取奖励
    /// </summary>
    System.Collections.Generic.List<Server.Data.GoodsData> GetRewardList();
}
