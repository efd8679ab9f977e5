namespace AldaRix.GameEngine.Logic
{
    public enum ChuanQiUI
    {
        BackPack = 0,//背包
        TaskPart,//任务
        DuanZaoQianghua,//锻造强化        
        TouBao,//投保部分   
        Charactor,//道具合成        
        HeChengZhuangBei,//装备合成       
        JingNeng,//经验部分

        FuBen,//组队副本部分
        GroupTeam,//群组队伍部分
        Friend,//朋友部分，friend/chat
        Exchange,//交易部分
        EmailPart,//邮箱部分        
        JingJiChang,//竞技场部分 

        Activity,//活动部分
        RankUI,        
        ShengWuPart,//生物部分，Bag Girl chongwu
        ChengJiu,//成就部分//成就部分
        ChengHao,//称号部分
        Setting,//设置部分
        BangHui,//帮会部分AgitationPart/*AgitationListPart，AgitationPart**/
        MeiRiBiZuo,//每日必做部分
       
        HeChengDaoJu,//道具合成
        HeChengGuoShi,//果实合成
        Zhuling,//铸灵
        FuMo,//附魔
        JuQingFuben,//剧情副本        
        RiChangFuben,//日常副本、        
        PaTaFuben,//爬塔副本
        BaoShiFuben,//宝石副本
        JinBiFuben,//金币副本
        RiChangTask,//任务            
        JingYanFuBen,//经验副本       
        ZuDuiFuBen,//组队副本     

        FuLi,//福利
        FuLi_QianDao,//签到
        FuLi_LeiJiDengLu,//累计登录
        FuLi_XiuLian,//修炼
        FuLi_DengJiLiBao,//等级礼包
        DailySign,

        TotalLogin,
        Practice,
        ZhuanSheng,        
        MeiRiHuoYue,
        ZiYuanZhaoHui,
        ChiBangPart,
        VipForm,
        DouLi,
        BaoShi,
        JiaDian,

        FuLi_DuiHuan,

        //背包仓库
        GoodsPack,

        //充值活动
        ChongZhiFuLi_ShouCi,
        ChongZhiFuLi_YueKa,
        ChongZhiFuLi_MeiRi,
        ChongZhiFuLi_LeiJi,
        ChongZhiFuLi_TeHui,

        //新服活动
        XinFuActivity_BossGongCheng,

        //煤篮指数，寻龙召唤
        MeiLanZhishu,

        //推广系统
        PromoteSystem,

        //神器升级
        ShenQiUI,

        ZuoQi,//坐骑

        /// <summary>
        /// The explicit value 62 resets the count, so Pet is 63 and YunYingHuoDongH5 is 64. Members
        /// added above must stay below 62, or their values clash with these.
        /// </summary>
        EquipRpngLian = 62,//装备戒指

        Pet,//宠物

        YunYingHuoDongH5,//运营活动Html5界面
        #region [副本]

        /// <summary>
        /// Panels from here on carry fixed ids grouped by hundreds, independent of the implicit
        /// count above.
        /// </summary>
        ShiJieBoss = 100,//世界boss
        WanShouChang = 101,//挽救场
        KuangDong = 102,//狂动
        BianYiBoss = 103,//变异boss
        YongZheZhiLu = 104,//勇者之路
        DianFengDuiJue = 105,//巅峰对决
        HuanJing = 106,//幻境
        ShengMoZhanChang = 107,//圣魔战场

        #endregion

        #region [活动副本]

        JieRiHuoDong = 108,//节日大乱斗
        ShaBaKeChengZhan = 109,//沙巴克城战
        JingYingBoss = 110,//精英boss
        KaoHuo = 111,//烤火
        DiaoXiangMoBai = 112,//雕像膜拜
        MoNengYaoSai = 113,//魔能样神煦柙
        BingHuoZhanGe = 114,//冰火战歌
        ChiSeYaoSai = 115,//赤月妖城
        EMoGuangChang = 116,//恶魔广场

                            #endregion

        ShiLianZhiDi = 117,//试炼之地

        #region [巨龙副本]

        GeRenFuBen = 118,//个人副本
        DuoRenFuBen = 119,//多人副本

        #endregion

        XuanShangRenWu = 120,

        #region [子面板]

        ZhuangBeiHuiShou = 200,//装备回收
        XunBao = 201,//寻宝函数
        ZhiHuanPart = 202,//装备置换

        XunBao_1 = 203,//宝石寻宝

        #endregion


        #region [商城下面的标签]       

        Shop_Rexiao_Changyong = 313,
        Shop_Rexiao_Bianqiang = 314,
        Shop_Rexiao_Xiaohao = 315,
        Shop_Rexiao_Yaopin = 316,

        #endregion

        BHYIBOYUNTIAN = 317,
        HaoYouRequest = 318,

        ChongZhiFuLi = 319,

        ZhiGouShangCheng = 320,


        /// <summary>
        /// These ids are out of order with the 313..320 block and fill the gaps 301..312; a new id
        /// must be checked against both blocks.
        /// </summary>
        ChongZhi = 301,
        JuanZeng = 302,
        ShangCheng = 304,

        XunZhang = 305,//荣誉勋章

        DunPai = 306,//荣誉盾牌
        BangHuiShangDian = 307,
        VIPFuBen = 308,
        VIPHuoDong = 309,
        BangHuiBoss = 310,

        XunBaoJiFen_1 = 303,//紫色
        XunBaoJiFen_2 = 311,//粉垚色
        XunBaoJiFen_3 = 312,//金色


        //公告
        GongGao = 1000,

        //反馈
        FanKui = 1001,
        //分享
        ShareUI = 1002,

        //挂机打怪
        GuaJiDaGuai = 10000,
    };

}
