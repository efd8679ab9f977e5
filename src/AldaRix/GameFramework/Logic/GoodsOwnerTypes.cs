namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// 物品位置来源
    /// </summary>
    public enum GoodsOwnerTypes : int
    {
        /// <summary>
        /// Values are explicit and run without gaps from -1 to 45. Keep existing numbers when
        /// adding, and give new owners 46 onward.
        /// </summary>
        None = -1,                  ///<没有，可以用来隐藏物品
        SelfBag = 0,                ///<自己背包
        SelfInBackpack = SelfBag,
        OtherRole = 1,              ///<别人。。。
        FallGoods = 2,              ///<掉落的物品
        Exchange = 3,               ///<交易行
        SelfStall = 4,              ///<自己摆摊
        OtherStall = 5,             ///<别人摆摊
        SelfPet = 6,                ///<自己宠物
        GoodsPack = 7,              ///<打开的包裹
        SelfOnSale = 8,             ///<自己寄售在寄售所
        OtherOnSale = 9,            ///<别人寄售在寄售所
        AllOthersOnSale = 10,       ///<需要查找所有正在当前寄售所出售的物品
        WaBaoGoods = 11,            ///<挖宝掉落的物品
        SysGifts = 12,              ///<系统礼包
        UpgradeEquip = 13,
        OtherRole2 = 14,
        ViewTaskInfo = 15,          //任务界面
        YangGongBK = 16,
        QuickEnchance = 17,
        QuickForge = 18,
        ChatGoods = 19,
        EmailFujian = 20,
        NPCSale = 21,// 在NPC出售窗口中用来显示NPC要出售的物品
        BaoKuJiangLi = 22,
        mallSale = 23, //在商城中显示
        /// <summary>
        /// A separate owner code from SelfBag at 0, so the two are told apart by value.
        /// </summary>
        SelfBagNoMenu = 24,		//非出售的背包
        Lianlu = 25,//炼炉     
        Guide=26,   // 引导
        JiaoYiShuo = 27,//交易所的来源【暂定用来表示交易所界面的物品，可织改变最好与界面统】
        YuansuBag = 28,//元素背包
        P2PTrade = 29,// P2P交易系统的来源
        /// <summary>
        /// Each Left/Right pair uses two distinct codes.
        /// </summary>
        MingWenRight = 30,             //明文
        MingWenLeft = 31,             //明文
        MingWenHuiShouLeft = 32,    //明文回收
        MingWenHuiShouRight = 33,   //明文回收
        MingWenQiangHuaRight = 34,		//明文强化
        YuanSuBody = 35,

        XingHenRight = 36,          //刻印
        XingHenLeft = 37,   //刻印
        ZhanMengZhiHuan = 38,   //战盟装唤的仓库物品来源
        LianLuChuanChen = 39,   //熔炉传承
        DaTianShi = 40, // 翅膀大天使
        HunQi = 41, //魂器 
        WaiGuanHuiShouRight = 42, //明文回收
        WiaGuanHuiShouLeft = 43, //明文回收
        SelfFashionSystemEquip = 44,  //装备的时装
        SelfFashionSystemNoEquip = 45,  //没装备的时装【这个大于0的值不要改，商城会赋值时装对大于0的判断】
    }
}
