/// <summary>
/// Functions the gathering task checks against the forbidden-function list or matches a team for,
/// by their feature ids.
/// </summary>
public enum GameFunctions
{
    YueKaTiYan = GongNengIDs.YueKa,
    HouTaiQuanBuRenWuKeYong = GongNengIDs.RenWu,
    XiaoTeam = GongNengIDs.Team,
}
