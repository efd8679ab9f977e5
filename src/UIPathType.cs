using AldaRix.UIEngine;

/// <summary>
/// The windows that the scene scripts look up by number: the same numbers as E_UIWindows_Type.
/// </summary>
public enum UIPathType
{
    CopyJieSuan = (int)E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic,
    ShareReward = (int)E_UIWindows_Type.E_UIWindow_SharePanel,
    BossTexie = (int)E_UIWindows_Type.E_UIWindows_BossTexie,
    FightTeamArenaResult = (int)E_UIWindows_Type.E_UIWindows_FightTeamArenaResultUI,
    FightTeamPKResult = (int)E_UIWindows_Type.E_UIWindows_FightTeamPKResultUI,
    ShenYuanZhengba = (int)E_UIWindows_Type.E_UIWindows_ShenYuanZhengBa_ResultUI,
    TieXueJieSuan = (int)E_UIWindows_Type.E_UIWindows_TieXueJieSuanUI,
}
