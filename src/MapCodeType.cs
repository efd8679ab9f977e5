/// <summary>
/// 地图编号
/// </summary>
public enum MapCodeType
{
    /// <summary>
    /// Map codes mostly step by 10 from 10 to 230, then jump to 250 and 270. Because 240 and 260
    /// are skipped, casting either of them yields an unnamed value.
    /// </summary>
    Yongzhedalu_mapcode = 10,
    Xianzonglin_mapcode = 20,
    Bingfenggu_mapcode = 30,
    Diniute_mapcode = 40,
    Yetelandisi_mapcode = 50,
    Miseniya_mapcode = 60,
    Youansenlin_mapcode = 70,
    Siwangzhaoze_mapcode = 80,
    Tiankongzhicheng_mapcode = 90,
    Kanlute_mapcode = 100,
    SiWangShaMo_mapcode = 110,
    BingShuangZhiCheng_mapcode = 120,
    AnNingChi_mapcode = 130,
    BinZhiPingYuan_mapcode = 140,
    QiuJinZhiDao_mapcode = 150,
    KaLunTe_mapcode = 160,
    YueZhiHai_mapcode = 170,
    ChuanShuoPingYuan_mapcode = 180,
    JuShuiHe_mapcode = 190,
    DeBanTaiEr_mapcode = 200,
    DiWaShiDi_mapcode = 210,
    NaErSi_mapcode = 220,
    DuoCaiYan_mapcode = 230,
    NvShenHaiJiao_mapcode = 250,
    TaMuShenMiao_mapcode = 270,
    /// <summary>
    /// HuanShuYuan breaks the sequence at 15000, far outside the 10 to 270 range of the other
    /// codes.
    /// </summary>
    HuanShuYuan_mapcode = 15000,
}
