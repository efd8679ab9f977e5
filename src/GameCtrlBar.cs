using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using Server.Data;

/// <summary>
/// The skill bar of the play zone as the GM tools use it: temporary skills put on the bar and
/// taken off again.
/// </summary>
public class GameCtrlBar
{
    private List<SkillData> m_TempSkills = new List<SkillData>();

    /// <summary>
    /// The occupation's skill at this index, learned at this level until the bar is reset.
    /// Temporary skills have negative database ids.
    /// </summary>
    public void AddTempSkill(int index, int skillLevel)
    {
        List<int> skillIds = SkillManager.GetOccupationSkillIds();
        if (skillIds == null || index < 0 || index >= skillIds.Count || SkillManager.GetSkillDataByID(skillIds[index]) != null)
        {
            return;
        }
        m_TempSkills.Add(SkillManager.AddSkillData(-1 - m_TempSkills.Count, skillIds[index], skillLevel));
    }

    /// <summary>
    /// Takes the temporary skills off and rebuilds the bar from the skills learned.
    /// </summary>
    public void ResetSkillBar()
    {
        List<SkillData> list = Global.Data.roleData.SkillDataList;
        if (list != null)
        {
            for (int i = 0; i < m_TempSkills.Count; i++)
            {
                list.Remove(m_TempSkills[i]);
            }
        }
        m_TempSkills.Clear();
        SkillManager.ResetSkillData();
    }
}
