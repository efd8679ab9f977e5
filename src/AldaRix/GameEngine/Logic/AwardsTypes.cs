using Debug = UnityEngine.Debug;

namespace AldaRix.GameEngine.Logic
{
    /// 定义服务器下发的奖励类型
    public enum AwardsTypes
    {
        /// <summary>
        /// None is zero for an empty award.
        /// </summary>
        None 			= 0, // 空奖励
        Exp		 		= 1, // 经验
        JinBi		 	= 2, // 金币
        BindJinBi		= 3, // 绑定金币
        ZuanShi		 	= 4, // 钻石
        BindZuanShi		= 5, // 绑定钻石
        MoJing 			= 6, // 魔晶
        ShengWang		= 7, // 声望
        ZhanGong		= 8, // 战功
        ChengJiu		= 9, // 成就
        XingHun			= 10,// 星魂
        ZhenQi			= 11,// 真气
        JunGong			= 12,// 军功
        RongYao			= 13,// 荣耀
        FenMo           = 14,// 粉末
        /// <summary>
        /// Max is one past the last type, FenMo at 14, so it equals the count of values 0 to 14.
        /// </summary>
        Max    	 		= 15,
    }
}
