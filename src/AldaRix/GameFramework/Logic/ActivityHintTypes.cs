/*
 * Activity hint types; some members alias daily-activity values by cast, so conversion between the
 * two enums works for those.
 */
using System.Timers;


namespace AldaRix.GameFramework.Logic
{
    public enum ActivityHintTypes
    {
        /// <summary>
        /// BloodCastle becomes 1 through the cast, and it follows any change to
        /// RiChangHuoDongTypes.BloodCastle.
        /// </summary>
        BloodCastle = (int)RiChangHuoDongTypes.BloodCastle,                 ///<血色城堡
        Demon = (int)RiChangHuoDongTypes.Demon,                     ///<恶魔广场
        Battle = 3,
        PKKing = 4,
        AngelTemple = 5,
        ShuiJingHuanJing = (int)RiChangHuoDongTypes.ShuiJingHuanJing,

    }
}
