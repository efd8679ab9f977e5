namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// 防出错确认框提示类型的总类
    /// </summary>
    public enum MessBoxIsHintTypes
    {
        /// <summary>
        /// None is -1; hint codes run without gaps from 0 to 10, so the next free code is 11.
        /// </summary>
        None = -1,
        SkillUpNeedMoJing = 0,		//提升技能时，魄职业技能日期小于当天，每次使用技能确认框
        EquipHuishouNeedHint = 1,	//装备回收确认提示
        ImportantGoodsSaleNeedHint = 2,//重要物品出售确认提示
        YuansuQianghuaSelectNeedHint = 3,	//元素强化弹出Yesno提醒框
        ShowDiamondCostHint = 4,//钻石消耗提示框
        XueMengJuanXian=5,  //军团每日捐献
        EquipHuishouLimitHint = 6,	//回收装备达到价格上限提示
        ShouhuShopShuaxin = 7,		//神殿守护祭祀商店持有的金额不足刷新的提示
        ReceiveXuanShangTask = 8,//接受悬赏任务倒计时
        LianJinHint = 9,//上次消耗品的Id 用于连接战斗
        UseJinZuanHint = 10, //使用金钻提示
    }
}
