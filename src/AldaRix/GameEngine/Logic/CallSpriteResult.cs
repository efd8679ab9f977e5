/*
 * Numbers summon results with Success as 0 and each failure counting up implicitly, so inserting a
 * member shifts every later number.
 */
namespace AldaRix.GameEngine.Logic
{
    public enum CallSpriteResult
    {
        Success				,//成功                           0
        ErrorParams			,//参数错误                       1
        ErrorConfig			,//召唤精灵配置文件对应的ID未找到 2
        ErrorLevel			,//召唤精灵需要的等级不足         3
        ZuanShiNotEnough	,//钻石不足                       4
        BagIsFull			,//背包已满                       5
        SpriteBagIsFull		,//精灵背包已满                   6
        GoodsNotExist		,//物品不存在                     7
    }
}
