/// <summary>
/// Kinds of guild-level gates in the guild level table.
/// </summary>
public enum LvType
{
    GuildSkill = 1,
}
