/// <summary>
/// 强化类型
/// </summary>
public enum QiangHuaType
{
    ///// <summary>
    ///// 主角装备强化显示
    ///// </summary>
    CharacterEquip = 1,

    ///// <summary>
    ///// 坐骑装备
    ///// </summary>
    MountEquip = 2,
}
