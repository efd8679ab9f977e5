/*
 * Tip window for one fight attribute, the RoleTipVO handed in through SetParam, showing its level
 * and value at the current tier (CurJieShu) and, unless a cap is reached, at the next tier. Open
 * closes any open instance, loads the prefab and opens the form. InitializeComponent binds widgets
 * and sets the grayscale state, and OnUILoadFinish fills every label. Both read m_roleTipVO
 * without a check, so SetParam must have supplied a RoleTipVO first. All numbers come from
 * ShenGeJueXingManager.GetFightShuXingIndexValue, with index 2 giving the level and index 1 giving
 * the attribute value.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using ProtoBuf;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework;
using LitJson;
using AldaRix.GameEngine;

public class ShenGeJueXingSkillTipUI : SelroRel
{
	protected const string n_CurrentLevelValue = "CurrentLevelValue";
	protected const string n_CurrentLevelContent = "CurrentLevelContent";
	protected const string n_nextLevelValue = "nextLevelValue";
	protected const string n_nextJieShuLabel = "nextJieShuLabel";
	protected const string n_nextLevelContent = "nextLevelContent";
	protected const string n_skillName = "skillName";
	protected const string n_Close = "Close";
	protected const string n_skillIcon = "skillIcon";
	protected const string n_CurrentLevelYiJiHuo = "CurrentLevelYiJiHuo";
	protected const string n_nextLevelInfoObj = "nextLevelInfoObj";
	protected const string n_skillBg = "skillBg";

	protected UILabel m_CurrentLevelValue;
	protected UILabel m_CurrentLevelContent;
	protected UILabel m_nextLevelValue;
	protected UILabel m_nextJieShuLabel;
	protected UILabel m_nextLevelContent;
	protected UILabel m_skillName;
	protected UILabel m_CurrentLevelYiJiHuo;

	protected GameObject m_Close;
	protected GameObject m_skillIcon;
	protected GameObject m_nextLevelInfoObj;
	protected UISprite m_skillBg;
	
	/// <summary>
	/// Setting its URL in OnUILoadFinish is what loads the icon picture.
	/// </summary>
	private ShowNetImage m_skillIconImage;
	/// <summary>
	/// The attribute being described; every label and both lookups in this window are keyed by its
	/// ID.
	/// </summary>
	private RoleTipVO m_roleTipVO;
	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_ShenGeJueXingSkillTipUI;
	}
	
	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
	}
	
	public override void SetParam (object param)
	{
		// A null param keeps the previous m_roleTipVO; a param of another type sets it to null
		// through the as cast.
		if(param != null)
		{
			 m_roleTipVO = param as RoleTipVO;
		}
	}
	
	public override void Open()
	{
		// Closing first means each Open rebuilds the window from scratch instead of stacking a
		// second load.
		if (isOpen()) {
			Close ();
		}
		
		base.Open();
		
		LoadUIByPath(UIConst.UI_ShenGeJueXingSkillTipUI_PATH);
		
		OpenForm();
	}
	
	public override void Close()	
	{
		// aTmUIPanel can be null when the prefab never loaded, hence the check before stopping
		// coroutines.
		if (aTmUIPanel != null) {
			aTmUIPanel.StopAllCoroutines();
		}
		base.Close();
	}
	
	protected override void InitializeComponent (bool bSuccess)
	{
		// On a failed load the window closes and no widgets are bound.
		if (!bSuccess) {
			Close ();
			return;
		}

		m_CurrentLevelValue = GetLabel(n_CurrentLevelValue);
		m_CurrentLevelContent = GetLabel(n_CurrentLevelContent);
		m_nextLevelValue = GetLabel(n_nextLevelValue);
		m_nextJieShuLabel = GetLabel(n_nextJieShuLabel);
		m_nextLevelContent = GetLabel(n_nextLevelContent);
		m_skillName = GetLabel(n_skillName);
		m_CurrentLevelYiJiHuo = GetLabel(n_CurrentLevelYiJiHuo);

		m_Close = GetGameObject(n_Close);
		m_skillIcon = GetGameObject(n_skillIcon);
		m_nextLevelInfoObj = GetGameObject(n_nextLevelInfoObj);
		m_skillBg = GetSprite(n_skillBg);

		// The icon object must carry a ShowNetImage component.
		m_skillIconImage = m_skillIcon.GetComponent<ShowNetImage>();

		UIEventListener.Get(m_Close).onClick = OnCloseClick;

		// GetIsHaveFightAtt is keyed by the ID as a string. When it returns true the background
		// goes gray and the icon keeps its color; when false the reverse. The texture is cleared
		// so a previous icon is not shown before the new URL loads.
		bool isHaveGongXun = ShenGeJueXingManager.GetIsHaveFightAtt(m_roleTipVO.ID.ToString());
		m_skillBg.GrayScale = isHaveGongXun;
		UITexture tx = m_skillIcon.GetComponent<UITexture>();
		tx.GrayScale = !isHaveGongXun;
		tx.mainTexture = null;
	}
    	
	protected override void OnUILoadFinish (bool bSuccess)
	{
		float curLevel = GetCurLevel();
		StringBuilder sb = new StringBuilder();
		// The icon URL is FightAttribute_IconUrl + ID + ".png", so ID 12 gives the prefix followed
		// by "12.png".
		sb.Append(ShenGeJueXingManager.FightAttribute_IconUrl);
		sb.Append(m_roleTipVO.ID);
		sb.Append(".png");

		m_skillName.text = m_roleTipVO.Name;
		m_skillIconImage.URL = sb.ToString();
		
		// The one builder is reused, and each Remove(0, Length) empties it before the next string
		// is built.
		sb.Remove(0, sb.Length);
		sb.Append(string.Format(Localization.Get("STR_ShenGeJueXing_LV"), curLevel));
		m_CurrentLevelValue.text = sb.ToString();

		sb.Remove(0, sb.Length);
		// The description key is this prefix plus the ID, and its localized text is a format
		// string whose {0} receives the formatted current value; an empty text is shown
		// unformatted.
		sb.Append("STR_ShenGeJueXingZhanDouShuXingDes_");
		sb.Append(m_roleTipVO.ID);
		string contentStr = Localization.Get(sb.ToString());
		if(!string.IsNullOrEmpty(contentStr))
		{
			contentStr = string.Format(contentStr, UIHelper.GetAttributeValueString(m_roleTipVO.ID, GetCurShuXingValue()));
		}

		m_CurrentLevelContent.text = contentStr;

		sb.Remove(0, sb.Length);

		int curJieShu = ShenGeJueXingManager.CurJieShu;
		int maxJieShu = ShenGeJueXingManager.GetMaxJieShu();
		
		// At the top tier the label shows the max-level text, the next-level block is hidden and
		// nothing further is filled.
		if(curJieShu >= maxJieShu)
		{
			m_CurrentLevelYiJiHuo.text = Localization.Get("STR_ShenGeJueXing_yidamanji");
			NGUITools.SetActive(m_nextLevelInfoObj, false);
			return;
		}

		// IsJueXing picks between the activated text and the not-activated text formatted with the
		// current tier.
		if(ShenGeJueXingManager.IsJueXing)
		{
			m_CurrentLevelYiJiHuo.text = Localization.Get("STR_ShenGeJueXing_UISkillYiJiHuo");
		}
		else
		{
			m_CurrentLevelYiJiHuo.text = string.Format(Localization.Get("STR_ShenGeJueXing_UISkillWeiJiHuo"), curJieShu);
		}
		
		// When this attribute's current level already reaches its own max level, the next-level
		// block is hidden even though the tier is not yet capped.
		if(curLevel >= ShenGeJueXingManager.GetCurFightShuXingMaxLevel(m_roleTipVO.ID))	//满级
		{
			if(ShenGeJueXingManager.IsJueXing)
			{
				m_CurrentLevelYiJiHuo.text = Localization.Get("STR_ShenGeJueXing_yidamanji");
			}
			else
			{
				m_CurrentLevelYiJiHuo.text = string.Format(Localization.Get("STR_ShenGeJueXing_UISkillWeiJiHuo"), curJieShu);
			}
			
			NGUITools.SetActive(m_nextLevelInfoObj, false);
			return;
		}

		NGUITools.SetActive(m_nextLevelInfoObj, true);

		// Here CurJieShu is below the max, so the clamp in GetNextLevel yields CurJieShu + 1.
		float nextLevel = GetNextLevel();
		sb.Append(string.Format(Localization.Get("STR_ShenGeJueXing_LV"), nextLevel));
		m_nextLevelValue.text = sb.ToString();
		sb.Remove(0, sb.Length);

		// The next-tier label reuses the not-activated format, filled with the clamped next tier
		// number.
		m_nextJieShuLabel.text = string.Format(Localization.Get("STR_ShenGeJueXing_UISkillWeiJiHuo"), GetNextJieShuValue());
		sb.Append("STR_ShenGeJueXingZhanDouShuXingDes_");
		sb.Append(m_roleTipVO.ID);
		contentStr = Localization.Get(sb.ToString());
		if(!string.IsNullOrEmpty(contentStr))
		{
			contentStr = string.Format(contentStr, UIHelper.GetAttributeValueString(m_roleTipVO.ID, GetNextShuXingValue()));
		}
		m_nextLevelContent.text = contentStr;
		sb.Remove(0, sb.Length);
	}

	/// <summary>
	/// Level of this attribute at the current tier, read from index 2 of its fight attribute entry.
	/// </summary>
	private float GetCurLevel()
	{
		int curJieShu = ShenGeJueXingManager.CurJieShu;

		float curLevel = ShenGeJueXingManager.GetFightShuXingIndexValue(m_roleTipVO.ID, curJieShu, 2);
		
		return curLevel;
	}

	/// <summary>
	/// Attribute value at the current tier, read from index 1 of the same entry.
	/// </summary>
	private float GetCurShuXingValue()
	{
		int curJieShu = ShenGeJueXingManager.CurJieShu;
		
		float curShuXingValue = ShenGeJueXingManager.GetFightShuXingIndexValue (m_roleTipVO.ID, curJieShu, 1);
		
		return curShuXingValue;
	}

	private float GetNextLevel()
	{
		int curJieShu = ShenGeJueXingManager.CurJieShu;

		int nextJieShu = curJieShu + 1;

		int maxJieShu = ShenGeJueXingManager.GetMaxJieShu();

		// Clamp to the top tier: with CurJieShu 5 and max 5, 6 becomes 5.
		nextJieShu = nextJieShu <= maxJieShu ? nextJieShu : maxJieShu;

		float nextLevel = ShenGeJueXingManager.GetFightShuXingIndexValue(m_roleTipVO.ID, nextJieShu, 2);
		
		return nextLevel;
	}

	private float GetNextShuXingValue()
	{
		int curJieShu = ShenGeJueXingManager.CurJieShu;
		
		int nextJieShu = curJieShu + 1;
		
		int maxJieShu = ShenGeJueXingManager.GetMaxJieShu();
		
		nextJieShu = nextJieShu <= maxJieShu ? nextJieShu : maxJieShu;
		
		// Same clamp as GetNextLevel, but reads index 1 for the value.
		float nextShuXingValue = ShenGeJueXingManager.GetFightShuXingIndexValue(m_roleTipVO.ID, nextJieShu, 1);
		
		return nextShuXingValue;
	}

	/// <summary>
	/// Returns the clamped next tier number used by the next-tier label.
	/// </summary>
	private int GetNextJieShuValue()
	{
		int curJieShu = ShenGeJueXingManager.CurJieShu;
		
		int nextJieShu = curJieShu + 1;
		
		int maxJieShu = ShenGeJueXingManager.GetMaxJieShu();
		
		nextJieShu = nextJieShu <= maxJieShu ? nextJieShu : maxJieShu;

		return nextJieShu;
	}

	private void OnCloseClick(GameObject go)
	{
		Close ();
	}
}
