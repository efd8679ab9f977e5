/*
 * Explicitly numbered codes 0 to 6 for actions aimed at another player, as the member comments
 * describe.
 */
namespace AldaRix.GameFramework.Logic
{
    public enum QueryNameCodes
    {
        ViewAttrib = 0,                 ///<查看人物
        TeamInvite = 1,                 ///<组队邀请
        TeamApply = 2,                  ///<申请入队
        RequestExchg = 3,               ///<请求交易
        ViewStallGoods = 4,             ///<查看摊位物品
        BanChat1Hour = 5,               ///<禁言1小时
        TakeOutLaoFang = 6,				///<牢房释放玩家
    }
}
