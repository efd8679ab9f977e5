namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// 日常活动
    /// </summary>
    public enum RiChangHuoDongTypes
    {
        /// <summary>
        /// ActivityHintTypes reuses the values of BloodCastle, Demon and ShuiJingHuanJing, so keep
        /// these three stable.
        /// </summary>
        BloodCastle = 1,            ///<血色城堡
        Demon = 2,                  ///<恶魔广场
        HuangJin = 3,               ///<黄金圣殿
        Battle = 4,					///<决斗场
        PKKing = 5,					///<PK王者
        AngelTemple = 6,			///<天使神殿
        GuZhanChang = 7,			///<古战场
        ShuiJingHuanJing=8,         ///<水晶幻境
        /// <summary>
        /// VIP activity 1 maps to 10001 (BossZhiJia) and 2 maps to 10002 (HuangJinShengDian).
        /// </summary>
        VIPHuoDongBaseIndex = 10000, ///<VIP活动基础索引， 当前活动索引=VIPHuoDongBaseIndex+实际活动索引
        BossZhiJia = 10001,			///<BOSS之家
        HuangJinShengDian = 10002,  //皇金圣殿
    }
}
