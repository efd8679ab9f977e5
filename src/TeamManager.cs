using AldaRix.GameEngine.Logic;
using UnityEngine;

/// <summary>
/// The copy team questions the activity windows ask; the team itself is TeamUIManager's.
/// </summary>
public static class TeamManager
{
    public static bool IsInTeam(int roleID)
    {
        if (!TeamUIManager.HasTeam)
        {
            return false;
        }
        return Global.Data.CurrentCopyTeamData.TeamRoles.Find(a => a.RoleID == roleID) != null;
    }

    public static string GetFubenLevelStr(int fubenlv)
    {
        return TeamUIManager.GetFubenLevelStr(fubenlv);
    }

    /// <summary>
    /// The server refused because the role is in a team: offer to leave it.
    /// </summary>
    public static void ShowInCopyTeamMsgBox(bool needHint)
    {
        TMUITool.MessageBox(Localization.Get("STR_TUICHUDUIWUQIANWANG6966"), delegate(GameObject go)
        {
            TeamUIManager.RequestLeaveTeam(needHint);
        }, null);
    }

    public static void ClearData()
    {
        TeamUIManager.CloseTeamUI();
    }
}
