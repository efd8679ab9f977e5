namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// 自动添加脚本
    /// </summary>
    public enum NPCScriptIDs
    {
        /// <summary>
        /// Codes 10 to 30 are general actions. Activity scripts step by 100 from 100 to 800, with a
        /// separate block at 2000.
        /// </summary>
        LeaveFuBen = 10,                    ///<离开副本
        GotoNextMap = 11,                   ///<进入下一个地图
        GetAwards = 12,                     ///<领取奖励
        LeaveFuBenTimeOut = 13,             ///<离开副本倒计时
        GoToYongZheDaLu = 20,               ///<前往勇者大陆
        GoToXueSeChengBao = 30,             ///<前往雪色城堡
        //血色城堡
        GOTO_BLOODCASTLE = 100,
        GET_AWARD_BLOODCASTLECOPYSCENE = 200,

        //恶魔广场 
        GOTO_DAIMONSQUARE = 300,

        //决斗场
        GOTO_ARENABATTLEMAP = 400,

        //天使神殿
        GOTO_ANGLETEMPLEMAP = 500,

        // boss之家
        GOTO_BOOSZHIJIA = 600,

        //皇金圣殿领奖
        GOTO_HUANGJINSHENGDIAN = 700,

        //谷目活动
        GOTO_GUMUMAP = 800,

        GOTO_SHUIJINGHUANJING = 2000,       //进入水晶幻境
    }
}
