using UnityEngine;

/// <summary>
/// The dragged copy of a skill slot: the skill it carries.
/// </summary>
public class SkillCellDrag : MonoBehaviour
{
    public int SkillID;
}
