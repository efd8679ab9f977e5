/*
 * Two explicit dungeon IDs, 500 and 501.
 */
namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// 日常副本
    /// </summary>
    public enum RiChangFuBenTypes
    {
        JingYanFuBen = 500,
        JinBiFuBen = 501,
    }
}
