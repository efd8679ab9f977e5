/// <summary>
/// 礼包购买类型
/// </summary>
public enum TYPE_GIFT_BUY
{
    DragonMoney = 0,
    GodKey = 1,
    XingZhuiZhiChen = 2,
    Divine = 3,
    HighDivine = 4,
}

public enum TYPE_PET_ZUHE
{
    NORMAL = 0,
    AWAKEN = 1,
}

/// <summary>
/// 概率展示类型
/// </summary>
public enum TYPE_PROBABILITY
{
    NONE = 0,
    THEARCHY = 1,
    DRAGON = 2,
    SPRITEHEART = 3,
    YSDIVINATION = 4,
}

/// <summary>
/// 精灵觉醒状态
/// </summary>
public enum TYPE_SPRITEAWAKEN_STATE
{
    UNLOCK = 0,
    TOAWAKEN = 1,
    TOSEAL = 2,
    FINISH = 3,
    /// <summary>
    /// SEAL_COMSUME and SEAL_MAX are aliases equal to TOAWAKEN (1) and TOSEAL (2). Because each
    /// pair shares one value, a switch statement cannot list both names of a pair as separate
    /// cases.
    /// </summary>
    SEAL_COMSUME = TOAWAKEN,
    SEAL_MAX = TOSEAL,
}

/// <summary>
/// 升级礼包类型
/// </summary>
public enum TYPE_UPGRADEGIFT
{
    UPGRADE_HUNQI = 1,
    UPGRADE_SHENGHUI = 2,
    UPGRADE_CHIBANG = 3,
    UPGRADE_ZHULING = 4,
    UPGRADE_LINGYU = 5,
    LEVEL_JINGLING_SINLE = 6,
    LEVEL_JINGLING_TOTAL = 7,
    LEVEL_ZUOQI = 8,
    UPGRADE_ZUOQI = 9,
    LEVEL_BAOSHI_TOTAL = 10,
    LEVEL_BAOSHI_SINLE = 11,
    UPGRADE_SHIELD = 12,
    NUMBER_WAIGUAN = 13,
    LEVEL_WAIGUAN_SINLE = 14,
    LEVEL_WAIGUAN_TOTAL = 15,
    STAR_WAIGUAN_SINLE = 16,
    STAR_WAIGUAN_TOTAL = 17,
    LEVEL_QIANGHUA_TOTAL = 18,
    LEVEL_QIANGHUA_SINLE = 19,
    /// <summary>
    /// Numbering jumps from 19 to 22, leaving 20 and 21 undefined.
    /// </summary>
    GodHoodAwakenRank = 22,
    GodHoodLevel = 23,
    GodHoodAwakenLevel = 24,
}

public enum TYPE_YSGUARD_TAB
{
    NONE = 0,
    GUARD = 1,
    ATTACKSTONE = 2,
    DEFENCESTONE = 4,
    /// <summary>
    /// ALL is 7, the bitwise OR of GUARD 1, ATTACKSTONE 2 and DEFENCESTONE 4, so the tabs combine
    /// as bit flags; for example, 3 means GUARD plus ATTACKSTONE.
    /// </summary>
    ALL = 7,
}

/// <summary>
/// 直购类型
/// </summary>
public enum TYPE_ZHIGOU
{
    SECRETSTORE = 0,
    FULIGIFT = 1,
}
