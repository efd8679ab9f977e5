/*
 * AdmireHeroType numbers five kinds 0 to 4; Hero is 0, the default.
 */
namespace Server.Data
{
    public enum AdmireHeroType
    {
        Hero = 0,
        HighFightPointRole = 1,
        KF_JingJiChangHero = 2,
        KF_LuoLanChengZhu = 3,
        MOBAI_Yure = 4,
    }
}
