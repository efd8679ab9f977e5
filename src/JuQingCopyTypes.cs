using AldaRix.GameEngine.Logic;

/// <summary>
/// Copy ids the task box opens for the story copies, by their activity numbers.
/// </summary>
public enum JuQingCopyTypes
{
    EMoGuangChang = ActivityTeamType.EMoGuangChang,
    YongZheShiLian = ActivityTeamType.YongZheShiLian,
    GuZhanChang = 1018,
    ZhanMengJingjiChang = 1019,
}
