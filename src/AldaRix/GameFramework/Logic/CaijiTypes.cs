/*
 * Two enums, each reserving -1 for None.
 */
namespace AldaRix.GameFramework.Logic
{
    public enum CaijiTypes
    {
        None = -1,
        ByLife = 0,
        /// <summary>
        /// Implicit numbering gives ByTime 1, XunBao 2 and Plant 3.
        /// </summary>
        ByTime,
        XunBao,
        Plant,          //农场种植,物种的种子为无敌
    }
    public enum LianzhiTypes
    {
        None = -1,
        Gold = 0,               //游戏金币
        BindDiamond = 1,        //绑定金钻
        Diamond = 2,            //金钻
        BaoShiSuiPian = 3,      ///<宝石碎片
    }
}
