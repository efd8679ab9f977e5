/// <summary>
/// Skill awakening state: Lock is 0, which is also the default, and Open is 1.
/// </summary>
public enum ESkillAwake
{
    Lock = 0,
    Open = 1,
}
