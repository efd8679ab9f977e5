/// <summary>
/// Skill schemes of the magic sword; roleData.MjsSkill 2 picks MoShou.
/// </summary>
public enum MJSSchemeType
{
    JianHun = 1,
    MoShou = 2,
}
