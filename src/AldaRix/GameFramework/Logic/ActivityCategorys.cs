/*
 * Activity categories, numbered explicitly and contiguously from 0 to 8, so a new category would
 * take 9.
 */
namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// 活动分类  --------这个是新增的活动类型保存的值与前端的下标一一对应。协议里面有个活动类型的值 已定义的活动类型的值 具有唯一性  
    /// </summary>
    public enum ActivityCategorys
    {
        JuQingFuBen = 0,
        ZuDuiFuBen = 1,
        RiChangFuBen = 2,
        RiChangHuoDong = 3,
        ShiJieBoss = 4,
        VIPHuoDong = 5,
        GuZhanChang = 6,
        ShouFeiBoss = 7,
        ShuiJingHuanJing=8,

    }
}
