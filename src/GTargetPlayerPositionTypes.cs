/// <summary>
/// Where a magic is aimed (MagicInfoVO.TargetPos): 1 the caster, 2 the target, then the area kinds.
/// </summary>
public static class GTargetPlayerPositionTypes
{
    public const int GTPPT_MYSELF = 1;
    public const int GTPPT_ENEMY = 2;
    public const int GTPPT_FRIENDANDENEMY = 3;
    public const int GTPPT_ENEMY_TEAM = 4;
}
