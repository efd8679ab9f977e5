using AldaRix.GameFramework.Logic;
using Server.Data;

/// <summary>
/// 点击物品图标弹tip的物品需实现该接口，使tip界面发送物品消息
/// </summary>
public interface IGoodTipSender
{
    /// <summary>
    /// tip显示类型
    /// </summary>
    TipTypes GoodTipType { get; }

    /// <summary>
    /// 物品数据
    /// </summary>
    GoodsData GoodData { get; }

    /// <summary>
    /// 是否可售卖(仅tip显示按钮，实际动作需点击按钮才会执行)
    /// </summary>
    bool GoodCanSell { get; }

    /// <summary>
    /// 点击tip底部按钮处理（此处只是传递类型过去，实际处理可再往上抛事件，在上层处理）
    /// </summary>
    DPSelectedItemEventHandler TipOperationHandler { get; }
}
