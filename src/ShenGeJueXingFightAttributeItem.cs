
/// <summary>
/// 战斗中神格觉醒时的技能显示Item
/// </summary>
public class ShenGeJueXingFightAttributeItem
{
	/// <summary>
	/// Name strings, one for each UI field below with the same suffix, such as n_skillIcon for
	/// m_skillIcon.
	/// </summary>
	public const string n_skillName = "skillName";
    public const string n_skillLevel = "skillLevel";
	public const string n_skillIcon = "skillIcon";
    public const string n_upTip = "upTip";
    public const string n_skillBg = "skillBg";

    /// <summary>
    /// 技能名字
    /// </summary>
    public UILabel m_skillName;

    /// <summary>
    /// Label matching the n_skillLevel name.
    /// </summary>
    public UILabel m_skillLevel;

    /// <summary>
	/// 技能图标
	/// </summary>
	public UnityEngine.GameObject m_skillIcon;

    /// <summary>
    /// Object matching n_upTip; nothing in this class shows or hides it.
    /// </summary>
    public UnityEngine.GameObject m_upTip;
    public UISprite m_skillBg;

    /// <summary>
    /// Role tip data carried with the item; unlike the UI fields, it has no name constant.
    /// </summary>
    public RoleTipVO roleTipVo;
}
