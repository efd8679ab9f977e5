/*
 * Fills one attribute row of the breakthrough view: the name from RoleTipVO config by attribute
 * id, the current value, the value after the tier-up and an arrow between them.
 */
using UnityEngine;
using ProtoBuf;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;

public class ShenGeJueXingTuPoPartItem
{
	public const string n_CurShuXingName = "CurShuXingName";
	public const string n_CurShuXingValue = "CurShuXingValue";
	public const string n_NextShuXingValue = "NextShuXingValue";
	public const string n_jianTouSprite = "jianTouSprite";
	public const string n_bg = "bg";

	public UILabel m_CurShuXingName;
	public UILabel m_CurShuXingValue;
	public UILabel m_NextShuXingValue;

	public GameObject m_jianTouSprite;
	public GameObject m_bg;
	/// <summary>
	/// 刷新当前页
	/// </summary>
	/// <param name="isMaxJieshu">是否为满级</param>
	/// <param name="curShuXing">当前属性</param>
	/// <param name="nextShuXing">突破后属性</param>
	public void RefreshTuPoPartItem(bool isMaxJieshu, ShenGeJueXingShuXing curShuXing, ShenGeJueXingShuXing nextShuXing)
	{
		// Both the name and the values are looked up by curShuXing's id.
		RoleTipVO vo = ConfigVO<RoleTipVO>.Instance.GetData(curShuXing.shuxing_Id);
		m_CurShuXingName.text = vo.Name;
		// At the top tier the current column is emptied and the next column shows the current
		// value in white with no arrow. Otherwise the next column shows nextShuXing in green (122,
		// 228, 122 over 255), so nextShuXing must be non-null unless isMaxJieshu.
		m_CurShuXingValue.text = isMaxJieshu ? string.Empty : UIHelper.GetAttributeValueString(curShuXing.shuxing_Id, curShuXing.shuxing_Value);
		m_NextShuXingValue.text = !isMaxJieshu ? UIHelper.GetAttributeValueString(nextShuXing.shuxing_Id, nextShuXing.shuxing_Value) : UIHelper.GetAttributeValueString(curShuXing.shuxing_Id, curShuXing.shuxing_Value);
		m_NextShuXingValue.color = !isMaxJieshu ? new Color(122f/ 255f, 228f / 255f, 122f / 255f) : Color.white;
		NGUITools.SetActive(m_jianTouSprite, !isMaxJieshu);
	}
}
