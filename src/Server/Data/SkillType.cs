namespace Server.Data
{
    /// <summary>
    /// MagicInfoVO.SkillType kinds; 11 is the combo group that shares one cooldown.
    /// </summary>
    public enum SkillType
    {
        Combo = 11,
    }
}
