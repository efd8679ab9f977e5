/*
 * Numbered kinds with explicit gaps.
 */
namespace AldaRix.GameFramework.Logic
{
    public enum JieriDuobeiTypes
    {
        None = 0,
        AngelTemple,
        Battle,
        PKKing,
        GuZhanChang,
        ZuDuiFuBen,
        ZhuanHuanTimes,
        /// <summary>
        /// The values jump: ZhuanHuanTimes is 6, so 7 and 8 are unused; later, HeCheng follows
        /// MobaiTimes as 13.
        /// </summary>
        ZhuanHuanReward = 9,
        MobaiTimes = 12,
        HeCheng,        //合成
    }
}
