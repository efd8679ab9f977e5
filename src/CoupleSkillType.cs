/// <summary>
/// Two couple skill kinds: CoupleSkill_Exp is 1 and CoupleSkill_JinBi is 2.
/// </summary>
public enum CoupleSkillType
{
    CoupleSkill_Exp = 1,
    CoupleSkill_JinBi = 2,
}
