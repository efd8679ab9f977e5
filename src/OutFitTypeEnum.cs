/// <summary>
/// 要更换的部位的类型
/// </summary>
public enum OutFitTypeEnum
{
    /// <summary>
    /// None is 0. The members that follow number 1 to 7 in declaration order, so reordering them
    /// changes their values.
    /// </summary>
    None = 0,
    //衣服
    Cloth,
    //武器
    Weapon,
    //魂器
    HunQi,
    //翅膀
    Wing,
    //坐骑
    Mount,
    //强化装备
    QiangHua,
    //回收页面
    Recycle
};
