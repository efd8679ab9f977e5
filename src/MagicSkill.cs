/// <summary>
/// MagicInfoVO.SkillType of the skills that move the caster: 17 forward along its facing, 18
/// backward.
/// </summary>
public enum MagicSkill
{
    战士冲锋 = 17,
    战士突刺 = 18,
}
