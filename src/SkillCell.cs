using UnityEngine;

/// <summary>
/// One skill slot of a skill scheme: its index in the scheme and the skill it holds.
/// </summary>
public class SkillCell : MonoBehaviour
{
    public int idx;
    public int skillID;
}
