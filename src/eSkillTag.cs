/// <summary>
/// Tags of a pet star's skill pairs ("tag,skillId"): E_TAG_ROLE_REJUE marks the skill given to the role.
/// </summary>
public enum eSkillTag
{
    E_TAG_ROLE_REJUE = 1,
}
