/// <summary>
/// 功能列表方位序号
/// </summary>
public enum GongNengOrderID
{
    /// <summary>
    /// Sentinel meaning no slot in the function list.
    /// </summary>
    None = -1,
    /// <summary>
    /// 头像
    /// </summary>
    TouXiang = 1,
    /// <summary>
    /// 宝藏
    /// </summary>
    BaoZang = 2,
    /// <summary>
    /// 福利
    /// </summary>
    Fuli = 3,
    /// <summary>
    /// Vip
    /// </summary>
    ChongZhiFuli = 4,
    /// <summary>
    /// 邮件
    /// </summary>
    Mail = 5,
    /// <summary>
    /// 副本
    /// </summary>
    FuBen = 6,
    /// <summary>
    /// 活动
    /// </summary>
    HuoDong = 7,
    /// <summary>
    /// 主技能
    /// </summary>
    MainSkill = 8,
    /// <summary>
    /// 宝箱
    /// </summary>
    BaoGuo = 9,
    /// <summary>
    /// VIP
    /// </summary>
    VIP = 10,
    /// <summary>
    /// 挂机
    /// </summary>
    GuaJi = 11,
    /// <summary>
    /// 技能1
    /// </summary>
    Skill1 = 12,
    /// <summary>
    /// 技能2
    /// </summary>
    Skill2 = 13,
    /// <summary>
    /// 技能3
    /// </summary>
    Skill3 = 14,
    /// <summary>
    /// 技能4
    /// </summary>
    Skill4 = 15,
    /// <summary>
    /// 竞技场
    /// </summary>
    JingJiChang = 16,
    /// <summary>
    /// 排行榜
    /// </summary>
    PaiHangBang = 17,
    /// <summary>
    /// 新服狂欢
    /// </summary>
    XinFuKuangHuan = 18,
    /// <summary>
    /// 问答
    /// </summary>
    WenDa = 19,
    /// <summary>
    /// 变强
    /// </summary>
    BianQiang = 20,
    /// <summary>
    /// 首充
    /// </summary>
    ShouChong = 21,
    /// <summary>
    /// 心悦
    /// </summary>
    XinYue = 22,
    /// <summary>
    /// This member has no description, unlike its neighbours. Its value 23 is still reserved.
    /// </summary>
    VeldaVia = 23,
    /// <summary>
    /// 登陆奖励
    /// </summary>
    DengLuJiangLi = 24,
    /// <summary>
    /// 技能5
    /// </summary>
    Skill5 = 25,
    /// <summary>
    /// 技能6
    /// </summary>
    Skill6 = 26,
    /// <summary>
    /// 技能7
    /// </summary>
    Skill7 = 27,
    /// <summary>
    /// 技能8组
    /// </summary>
    Skill8 = 28,

    /// <summary>
    /// 交易行
    /// </summary>
    JiaoYiHang=29,
    /// <summary>
    /// 开服活动
    /// </summary>
    KaiFuHuoDong = 30,
    /// <summary>
    /// 功能预告
    /// </summary>
    GongNengYuGao = 31,
    /// <summary>
    /// 跨服奖励
    /// </summary>
    KuaFuAward = 32,
    /// <summary>
    /// 运营h5界面入口
    /// </summary>
    YunYingActivityH5 = 33,
    /// <summary>
    /// 潘多拉 幸运礼物
    /// </summary>
    PanDuoLaXingYunLiWu = 34,
    /// <summary>
    /// 神帝道风
    /// </summary>
    Thearchy = 41,
    /// <summary>
    /// Values 35–40 are unused here. Only 41–43 follow 34.
    /// </summary>
    PanDuoLaYongZheChongSheng = 42,
    YSDivination = 43,
}
