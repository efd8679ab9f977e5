/// <summary>
/// Why YuanFenSkillData.PlantBreakCmd breaks the couple planting; 1 is a move.
/// </summary>
public enum RestrictSkillBreakCmdType
{
    ShenGeJueXing = 2,
}
