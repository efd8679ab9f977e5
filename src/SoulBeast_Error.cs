/// <summary>
/// 契灵错误类型
/// </summary>
public enum SoulBeast_Error
{
    /// <summary>
    /// 成功
    /// </summary>
    Success = 0,
    /// <summary>
    /// 错误的精灵索引
    /// </summary>
    Params_Error = -1,
    /// <summary>
    /// 该功能关闭
    /// </summary>
    GongNengOpen_Error = -2,
    /// <summary>
    /// 缺少资源
    /// </summary>
    Lack_Res = -3,
    /// <summary>
    /// 缺少物品
    /// </summary>
    Lack_Goods = -4,
    /// <summary>
    /// token失效
    /// </summary>
    Token_Losed = -5, // token失效
    /// <summary>
    /// 数据库忙
    /// </summary>
    DB_Busy = -6,
    /// <summary>
    /// 配置错误
    /// </summary>
    Config_Error = -7,
    /// <summary>
    /// 数据错误
    /// </summary>
    Data_Error = -8,
    /// <summary>
    /// 包裹已满
    /// </summary>
    Full = -9,
    /// <summary>
    /// 选择素材
    /// </summary>
    Choice_Material = -10,
    /// <summary>
    /// 错误的素材选择
    /// </summary>
    Material_Error = -11,
    /// <summary>
    /// 错误的操作
    /// </summary>
    Operate_Error = -12,
    /// <summary>
    /// 坐骑等级不足
    /// </summary>
    Lack_Mounts_Level = -13,
    /// <summary>
    /// 坐骑阶数不足
    /// </summary>
    Lack_Mounts_JieShu = -14,
    /// <summary>
    /// 前置魂器阶数不足
    /// </summary>
    Lack_PreSoul_JieShu = -15, // 前置魂器阶数不足
    /// <summary>
    /// 前置魂器段数不足
    /// </summary>
    Lack_PreSoul_DuanShu = -16, // 前置魂器段数不足
    /// <summary>
    /// 所有前置魂器阶数不足
    /// </summary>
    Lack_PreAllSoul_JieShu = -17, // 所有前置魂器阶数不足
    /// <summary>
    /// 所有魂器套装段数不足
    /// </summary>
    Lack_PreAllSoul_DuanShu = -18, // 所有前置魂器段数不足
    /// <summary>
    /// 首领段数不足
    /// </summary>
    Lack_Duanshu = -19,// 段数不足
    /// <summary>
    /// 已经最大段
    /// </summary>
    Full_DuanShu = -20,// 已经最大段

}
