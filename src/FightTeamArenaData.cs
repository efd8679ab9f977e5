/*
 * Loads the league arena award settings from an XML config in the "GameRes" asset bundle into
 * static fields, so any code can read them without holding an instance. Only the first LeagueArena
 * element is read, and each attribute fills one icon, award or threshold field.
 * FightTeamArenaInfoLogic.SetTeamSource reads LeagueVictorCondition, so Init has to run before
 * that window shows scores.
 */
using System;
using System.Collections.Generic;
using Mellalia.Xml;

/// <summary>
/// 战队数据
/// </summary>
class FightTeamArenaData
{
    //—————— 胜利领奖相关——————
    //首胜
    public static int FirstVictory;
    public static string FirstVictoryAward;
    public static string FirstVictoryIcon;

    //多次
    public static int VictoryTimes;
    public static string VictoryTimesAward;
    public static string VictoryTimesIcon;

    //积分
    public static string AwardPointAward;
    public static int AwardPoint;
    public static string AwardPointIcon;
    
    //连胜
    public static string WinningStreakAward;
    public static int WinningStreak;
    public static string WinningStreakIcon;

    //胜利条件
    public static int LeagueVictorCondition;

    /// <summary>
    /// If the file or the LeagueArena element is missing, Init returns early and leaves every field
    /// at its earlier value, or at the C# defaults (0 or null) if Init has never loaded anything.
    /// </summary>
    public static void Init()
    {
        XElement element = TableUtil.LoadXElementFromAssetBundle("Config/LeagueArena/LeagueArenaAward.xml", "GameRes");
        if (element == null)
            return;
        List<XElement> arenaAwardList = element.ElementsList("LeagueArena");
        if (arenaAwardList.Count < 1)
            return;
        XElement arenaAwardXml = arenaAwardList[0];
        FightTeamArenaData.FirstVictoryIcon = arenaAwardXml.GetAttributeStr("FirstVictoryIcon");
        // FirstVictory is set to the constant 1 and is never read from the XML.
        FightTeamArenaData.FirstVictory = 1;
        FightTeamArenaData.FirstVictoryAward = arenaAwardXml.GetAttributeStr("FirstVictoryAward");

        FightTeamArenaData.VictoryTimesIcon = arenaAwardXml.GetAttributeStr("VictoryTimesIcon");
        FightTeamArenaData.VictoryTimesAward = arenaAwardXml.GetAttributeStr("VictoryTimesAward");
        // The integer thresholds pass -1 as the second argument to GetAttributeInt, in place of
        // the attribute's value.
        FightTeamArenaData.VictoryTimes = arenaAwardXml.GetAttributeInt("VictoryTimes", -1);

        FightTeamArenaData.AwardPointIcon = arenaAwardXml.GetAttributeStr("AwardPointIcon");
        FightTeamArenaData.AwardPointAward = arenaAwardXml.GetAttributeStr("AwardPointAward");
        FightTeamArenaData.AwardPoint = arenaAwardXml.GetAttributeInt("AwardPoint", -1);

        FightTeamArenaData.WinningStreakIcon = arenaAwardXml.GetAttributeStr("WinningStreakIcon");
        FightTeamArenaData.WinningStreakAward = arenaAwardXml.GetAttributeStr("WinningStreakAward");
        FightTeamArenaData.WinningStreak = arenaAwardXml.GetAttributeInt("WinningStreak", -1);

        FightTeamArenaData.LeagueVictorCondition = arenaAwardXml.GetAttributeInt("LeagueVictorCondition", -1);
    }
}
