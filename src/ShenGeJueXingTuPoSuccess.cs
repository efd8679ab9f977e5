/*
 * Success window shown after a tier breakthrough, reading manager state with CurJieShu as the new
 * tier and CurJieShu - 1 as the old one. OnUILoadFinish binds the widgets, adds the success
 * effect, hides the two template objects, builds one row per base attribute, adds one entry per
 * fight attribute whose level rose, and wires the close area. Rows and entries are clones of the
 * templates, and clicking an entry opens ShenGeJueXingSkillTipUI with that attribute's RoleTipVO.
 */
using System;
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using ProtoBuf;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework;
using AldaRix.GameEngine;

public class ShenGeJueXingTuPoSuccess : SelroRel
{
	protected const string n_CurLevelLabel = "CurLevelLabel";
	protected const string n_NextLevelLabel = "NextLevelLabel";
	protected const string n_CloseArena = "CloseArena";
	protected const string n_skillItemParent = "skillItemParent";
	protected const string n_shuXingItem = "shuXingItem";
	protected const string n_shuXingScrollGrid = "shuXingScrollGrid";
	protected const string n_skillScrollGrid = "skillScrollGrid";
	protected const string n_tuPoChengGongEffectParent = "tuPoChengGongEffectParent";

	protected UILabel m_CurLevelLabel;
	protected UILabel m_NextLevelLabel;

	protected GameObject m_CloseArena;
	protected GameObject m_skillItemParent;
	protected GameObject m_shuXingItem;
	protected UIGrid m_shuXingScrollGrid;
	protected UIGrid m_skillScrollGrid;
	protected GameObject m_tuPoChengGongEffectParent;

	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_ShenGeJueXingTuPoSuccess;
	}
	
	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
	}
	
	public override void Open()
	{
		if (isOpen()) {
			Close ();
		}
		
		base.Open();
		
		LoadUIByPath(UIConst.UI_ShenGeJueXingTuPoSuccess_PATH);
		
		OpenForm();
	}
	
	public override void Close()	
	{
		if (aTmUIPanel != null) {
			aTmUIPanel.StopAllCoroutines();
		}
		base.Close();
	}
	
	protected override void InitializeComponent (bool bSuccess)
	{
		// Nothing is bound here; every widget lookup happens in OnUILoadFinish.
		if (!bSuccess) {
			Close ();
			return;
		}
	}
    	
	protected override void OnUILoadFinish (bool bSuccess)
	{
		m_CurLevelLabel = GetLabel(n_CurLevelLabel);
		m_NextLevelLabel = GetLabel(n_NextLevelLabel);
		m_CloseArena = GetGameObject(n_CloseArena);
		m_skillItemParent = GetGameObject(n_skillItemParent);
		m_shuXingItem = GetGameObject(n_shuXingItem);
		m_shuXingScrollGrid = GetGrid(n_shuXingScrollGrid);
		m_skillScrollGrid = GetGrid(n_skillScrollGrid);
		m_tuPoChengGongEffectParent = GetGameObject(n_tuPoChengGongEffectParent);

		// The effect prefab is loaded from Resources, instantiated under its parent and drawn in
		// the overlay queue.
		GameObject effectGo = Resources.Load("UITeXiao/Prefabs_new/ShengJieChengGong/TuPoChengGong_effect") as GameObject;
		effectGo = NGUITools.AddChild(m_tuPoChengGongEffectParent, effectGo);
		Global.AddTMUIRenderWidgets(effectGo, TMUIRendererQueue.Overlay);

		// Templates stay hidden; each row is an AddChild clone that is then activated.
		NGUITools.SetActive(m_skillItemParent, false);
		NGUITools.SetActive(m_shuXingItem, false);
		InitJiChuShuXing();
		InitFightShuXing();
		UIEventListener.Get(m_CloseArena).onClick = OnClickCloseArena;
	}
	
	/// <summary>
	/// 初始化激活的基础属性
	/// </summary>
	private void InitJiChuShuXing()
	{
		// With CurJieShu 4 the labels read tier 3 and tier 4. isMaxJieShu tests the old tier, so
		// it is true only when CurJieShu - 1 is at least the max.
		int curJieShu = ShenGeJueXingManager.CurJieShu - 1;
		int curLevel = ShenGeJueXingManager.CurLevel;
		int nextJieShu = ShenGeJueXingManager.CurJieShu;
		bool isMaxJieShu = curJieShu >= ShenGeJueXingManager.GetMaxJieShu();

		m_CurLevelLabel.text = string.Format(Localization.Get("STR_RANK"), curJieShu);
		m_NextLevelLabel.text = string.Format(Localization.Get("STR_RANK"), nextJieShu);

		List<ShenGeJueXingShuXing> curShuXings = ShenGeJueXingManager.GetJiChuAllShuXing(curJieShu, curLevel, ShenGeJueXingTab.TuPoPart);
		List<ShenGeJueXingShuXing> nextShuXings = null;
		// At the top tier no next list is fetched and each row shows its current value only.
		if(!isMaxJieShu)
		{
			nextShuXings = ShenGeJueXingManager.GetJiChuAllShuXing(nextJieShu, curLevel, ShenGeJueXingTab.TuPoPart);
		}

		GameObject attrObj = null;
		ShenGeJueXingShuXing curShuXing = null;
		ShenGeJueXingShuXing nextShuXing = null;
		// One item is reused: each pass rebinds it to the template's labels, fills the template
		// and then clones it, so every clone keeps the text the template held at that moment.
		ShenGeJueXingTuPoPartItem item = new ShenGeJueXingTuPoPartItem();

		for(int i = 0; i < curShuXings.Count; ++i)
		{
			curShuXing = curShuXings[i];
			// A missing next entry at index i becomes null.
			nextShuXing = nextShuXings == null || (i >= nextShuXings.Count) ? null :nextShuXings[i];

			item.m_CurShuXingName = GetLabel(ShenGeJueXingTuPoPartItem.n_CurShuXingName, m_shuXingItem);
			item.m_CurShuXingValue = GetLabel(ShenGeJueXingTuPoPartItem.n_CurShuXingValue, m_shuXingItem);
			item.m_NextShuXingValue = GetLabel(ShenGeJueXingTuPoPartItem.n_NextShuXingValue, m_shuXingItem);
			item.m_jianTouSprite = GetGameObject(ShenGeJueXingTuPoPartItem.n_jianTouSprite, m_shuXingItem);

			item.RefreshTuPoPartItem(isMaxJieShu, curShuXing, nextShuXing);

			attrObj = NGUITools.AddChild(m_shuXingScrollGrid.gameObject, m_shuXingItem);
			NGUITools.SetActive(attrObj, true);
		}

		// Repositions the grid so the new rows are laid out.
		m_shuXingScrollGrid.repositionNow = true;
	}

	/// <summary>
	/// 初始化激活的战斗属性
	/// </summary>
	private void InitFightShuXing()
	{
		StringBuilder sb = new StringBuilder();
		// Old and new tier entries are walked in parallel by index, looping over the new list, so
		// the old list must have at least as many entries.
		string[] oldStrs = ShenGeJueXingManager.GetFightShuXingStrs(ShenGeJueXingManager.CurJieShu - 1);
		string[] newStrs = ShenGeJueXingManager.GetFightShuXingStrs(ShenGeJueXingManager.CurJieShu);
		for (int i = 0; i < newStrs.Length; ++i) 
		{
			// Entries empty on either side are skipped.
			if(!string.IsNullOrEmpty(oldStrs[i]) && !string.IsNullOrEmpty(newStrs[i]))
			{
				// In an entry, index 0 is the RoleTipVO id and index 2 is compared as the level;
				// "5,a,3" against old "5,a,2" is shown with level 3, while an equal or lower level
				// is skipped.
				string[] newSkillStrs = newStrs[i].Split(new char[] { ',' });

				string[] oldSkillStrs = oldStrs[i].Split(new char[] { ',' });

				if(int.Parse(newSkillStrs[2]) <= int.Parse(oldSkillStrs[2]))
				{
					continue;
				}

				RoleTipVO tipVo = ConfigVO<RoleTipVO>.Instance.GetData(int.Parse(newSkillStrs[0]));

				// Attributes with no config entry are skipped.
				if(tipVo != null)
				{
					ShenGeJueXingFightAttributeItem item = new ShenGeJueXingFightAttributeItem();
					item.m_skillName = GetLabel("skillName", m_skillItemParent);
					item.m_skillLevel = GetLabel("skillLevel", m_skillItemParent);
					item.m_skillIcon = GetGameObject("skillIcon", m_skillItemParent);
					item.m_upTip = GetGameObject("upTip", m_skillItemParent);

					// The icon URL here is FightAttribute_IconUrl followed by the ID.
					sb.Append(ShenGeJueXingManager.FightAttribute_IconUrl);
					sb.Append(tipVo.ID);
					item.m_skillName.text = tipVo.Name;
					item.m_skillLevel.text =  string.Format(Localization.Get("STR_ShenGeJueXing_JueXingLevel"), newSkillStrs[2]);
					item.m_skillIcon.GetComponent<ShowNetImage>().URL = sb.ToString();
					NGUITools.SetActive(item.m_upTip, false);
					GameObject go = NGUITools.AddChild(m_skillScrollGrid.gameObject, m_skillItemParent);

					NGUITools.SetActive(go, true);

					// Empties the builder before the next entry.
					sb.Remove(0, sb.Length);

					// tipVo is declared inside the loop, so each clone's handler opens the tip for
					// its own attribute.
					UIEventListener.Get(go).onClick = (s) =>
					{
						TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShenGeJueXingSkillTipUI, true, false, true, true, tipVo);
					};
				}
			}
		}

		// Repositions the skill grid after all entries are added.
		m_skillScrollGrid.repositionNow = true;
	}
	
	private void OnClickCloseArena(GameObject go)
	{
		Close ();
	}
}
