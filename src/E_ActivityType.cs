/// <summary>
/// Activity IDs with explicit values from 200301 to 200304.
/// </summary>
public enum E_ActivityType
{
    ChiBangZhuLing = 200301,
    E_ActivityType_SkillStudy = 200302,
    ShenGeJueXing = 200303,
    ShenGeJueXing2 = 200304,
}
