using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 合服两项活动的添加项
/// </summary>
public class HeFuHuoDongDengLuAndLuoLanItem
{
    /// <summary>
    /// 父节点
    /// </summary>
    public GameObject itemParentObj;

    /// <summary>
    /// 物品格子列表
    /// </summary>
    public List<GoodsIcon> goodsIconList = new List<GoodsIcon>();

    /// <summary>
    /// 按钮--领取
    /// </summary>
    public TMButton btnGetReward;

    /// <summary>
    /// 已领取提交图片
    /// </summary>
    public GameObject haveGetRewardObj;

    /// <summary>
    /// 红点
    /// </summary>
    public GameObject redPointObj;

    /// <summary>
    /// Only one of these is filled, depending on which panel built the item.
    /// </summary>
    public MergeLoginVO loginVO;
    public MergeRolandVO rolandVO;
}
