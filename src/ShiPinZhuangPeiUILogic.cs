/*
 * Drives a full-screen window that shows the role's ShiPin slots, sums their bonuses, and hosts
 * three tabbed sub-panels (ShuXing, ShengJi, JinJie) for the selected slot's item. Open loads the
 * layout and asks ShiPinManager for slot info, and RefreshEquipShiPin turns that info into each
 * slot's state, click handler and red point before restoring a selection. Selecting a slot or a
 * tab goes through the CurSelectIconItem and CurHandleUIType setters, which both end in
 * RefreshHandlerUI, so every panel is redrawn from the selected slot's GoodsData. Sub-panel
 * widgets are looked up lazily the first time each panel is drawn. Auto-levelling runs on a 0.5 s
 * timer ticked from Update and stops when the selected slot changes, another tab is chosen or the
 * window closes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Data;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Server.Data;
using Mellalia.Contract;
using Mellalia.Contract.Data;

public class ShiPinZhuangPeiUILogic : SelroRel 
{
	/// <summary>
	/// UI组件的名字 开始
	/// </summary>
	protected const string n_Btn_AllView = "Btn_AllView";
	/// <summary>
	/// Each n_ constant is the child object name passed to GetTMButton, GetGameObject, GetLabel,
	/// GetGrid or GetTable by InitUIComponent, InitHandlerUIComponent or one of the
	/// Init*PanelComponent methods, so renaming a node in the layout means changing the matching
	/// string here.
	/// </summary>
	protected const string n_Btn_Change = "Btn_Change";
	protected const string n_BtnHint = "BtnHint";
	protected const string n_Btn_GoTOGet = "Btn_GoTOGet";
	protected const string n_Btn_UnLoad = "Btn_UnLoad";
	protected const string n_closeBg = "closeBg";
	protected const string n_PropertyItem = "PropertyItem";
	protected const string n_PropsPanel = "PropsPanel";
	protected const string n_EmptyObj = "EmptyObj";
	protected const string n_HelpPanel = "HelpPanel";
	protected const string n_ShiPinIconGrid = "ShiPinIconGrid";
	protected const string n_CloseHelp = "CloseHelp";
	protected const string n_JiaChengGrid = "JiaChengGrid";
	protected const string n_JiBanGrid = "JiBanGrid";
	protected const string n_ShowItemTmp = "ShowItemTmp";
	protected const string n_ShiPinCommonUI = "ShiPinCommonUI";
	//handler
    protected const string n_ShuXingBtn = "ShuXingBtn";
    protected const string n_ShengJiBtn = "ShengJiBtn";
    protected const string n_ShengXingBtn = "ShengXingBtn";
    protected const string n_ShuXingPanel = "ShuXingPanel";
    protected const string n_LevelUpPanel = "LevelUpPanel";
    protected const string n_effect = "effect";
    protected const string n_ShengXingPanel = "ShengXingPanel";
    protected const string n_RightParent = "RightParent";
    protected const string n_RightAnchor = "RightAnchor";
    protected const string n_Others = "Others";
    //ShuXing
	protected const string n_combatvalue = "combatvalue";
	protected const string n_LevelValue = "LevelValue";
    protected const string n_ZiZhiDes = "ZiZhiDes";
	protected const string n_ShiPinNameLb = "ShiPinNameLb";
	protected const string n_ShiPinFightScoreLb = "ShiPinFightScoreLb";
	protected const string n_Stars = "Stars";
	protected const string n_BasicPropertyItem = "BasicPropertyItem";
	protected const string n_PetSkillItem = "PetSkillItem";
	protected const string n_PlayerPropertyItem = "PlayerPropertyItem";
	protected const string n_ShuXingOther = "ShuXingOther";
	protected const string n_PlayerProperty = "PlayerProperty";
	protected const string n_CombatSkill = "CombatSkill";
	protected const string n_ShouHuSkill = "ShouHuSkill";
	protected const string n_PetJiBan = "PetJiBan";
	protected const string n_IconParent = "IconParent";
	protected const string n_BaseProperty = "BaseProperty";
	protected const string n_ShuXingGrid = "ShuXingGrid";
	protected const string n_CombatGrid = "CombatGrid";
	protected const string n_ShouHuGrid = "ShouHuGrid";
	protected const string n_PlayerGrid = "PlayerGrid";
	protected const string n_ShuXingJiBanGrid = "ShuXingJiBanGrid";
	//ShengJi
	protected const string n_LevelUpBtn = "LevelUpBtn";
	protected const string n_AutoLevelUpBtn = "AutoLevelUpBtn";
	protected const string n_goldValue = "goldValue";
	protected const string n_PetLevelLeft = "PetLevelLeft";
	protected const string n_PetLevelRight = "PetLevelRight";
	protected const string n_lingJingValue = "lingJingValue";
	protected const string n_MaxLevel = "MaxLevel";
	protected const string n_ShengJiPropertyItem = "ShengJiPropertyItem";
	protected const string n_NotLevelAll = "NotLevelAll";
	protected const string n_LevelAll = "LevelAll";
	protected const string n_LevelUpOther = "LevelUpOther";
	protected const string n_LevelEffect = "LevelEffect";
	protected const string n_LevelUpCost = "LevelUpCost";
	protected const string n_LevelCostGrid = "LevelCostGrid";
	protected const string n_LevelItemGrid = "LevelItemGrid";
	//ShengXing
	protected const string n_StarUpBtn = "StarUpBtn";
	protected const string n_AboutTip = "AboutTip";
	protected const string n_StarLeftLab = "StarLeftLab";
	protected const string n_StarRightLab = "StarRightLab";
	protected const string n_shengXingGoldValue = "shengXingGoldValue";
	protected const string n_NotStarUpAll = "NotStarUpAll";
	protected const string n_StarUpAll = "StarUpAll";
	protected const string n_StarBasicItem = "StarBasicItem";
	protected const string n_StarBasicPropertyItem = "StarBasicPropertyItem";
	protected const string n_EffectGrid = "EffectGrid";
	protected const string n_ShiPinCostGoodsGrid = "ShiPinCostGoodsGrid";
	/// <summary>
	/// UI组件的名字 结束
	/// </summary>
	
	protected TMButton m_Btn_AllView;
	/// <summary>
	/// Widget fields are assigned only in InitUIComponent, which runs from OnUILoadFinish; the
	/// click handlers and refresh methods that use them assume that load has finished.
	/// </summary>
	protected TMButton m_Btn_Change;
	protected TMButton m_BtnHint;
	protected TMButton m_Btn_GoTOGet;
	protected TMButton m_Btn_UnLoad;
    protected TMButton m_CloseHelp;

	protected GameObject m_closeBg;
	protected GameObject m_PropertyItem;
	protected GameObject m_PropsPanel;
	protected GameObject m_EmptyObj;
	protected GameObject m_HelpPanel;
	protected GameObject m_ShiPinIconGrid;
	protected GameObject m_ShowItemTmp;
	protected GameObject m_ShiPinCommonUI;
	
	protected UIGrid m_JiaChengGrid;
	protected UIGrid m_JiBanGrid;
	
	/// <summary>
	/// Holds one entry per child of ShiPinIconGrid, in child order. InitUIComponent gives each
	/// entry an Index of its position plus one, so entry 0 is slot 1. RefreshEquipShiPin falls back
	/// to entry 0 when no selection survives, so the grid needs at least one child.
	/// </summary>
	private AldaRix.Common.ListView<ShiPinIconItem> m_ShiPinIconList = new ListView<ShiPinIconItem>();
	
	/// <summary>
	/// Backing field for the selected slot. The click handlers, refresh methods and auto-level
	/// ticker read it directly, while writes go through the CurSelectIconItem setter so its side
	/// effects run.
	/// </summary>
	private ShiPinIconItem m_CurSelectIconItem;
	public ShiPinIconItem CurSelectIconItem
	{
		// The new slot is compared with the old one by Index, not by reference. Re-assigning the
		// rebuilt entry with the same Index after a data refresh therefore keeps auto-levelling
		// running and only redraws. A different Index, or the first selection, stops
		// auto-levelling and moves the highlight. In both cases the Change/UnLoad buttons are
		// refreshed and the current tab's panel is redrawn.
		set
		{
			bool isSwitchIcon = false;
			if(m_CurSelectIconItem != null && m_CurSelectIconItem.Index == value.Index)
			{
				isSwitchIcon = false;
			}
			else
			{
				isSwitchIcon = true;
			}
			
			m_CurSelectIconItem = value;
			
			if(isSwitchIcon)
			{
				StopAutoShengJi();
				
				// Clears every highlight first, so exactly one selectGo is visible after the
				// switch.
				for(int i = 0; i < m_ShiPinIconList.Count; i ++)
				{
					m_ShiPinIconList[i].selectGo.SetActive(false);
				}
				m_CurSelectIconItem.selectGo.SetActive(true);
			}
			
			RefreshShiPinUIBtn(m_CurSelectIconItem, m_AutoShengJi);
			
			RefreshHandlerUI(m_CurHandleUIType);
		}
	}
	
	/// <summary>
	/// Tab identifiers used as keys of tabGoDic and panelDic. JinJie maps to the ShengXing button
	/// and panel.
	/// </summary>
	public enum ShiPinHandleUIType
	{
		ShuXing,
		ShengJi,
		JinJie,
	}
	
	private ShiPinHandleUIType m_CurHandleUIType;
	/// <summary>
	/// Setting the tab restyles the tab buttons, then SwitchPanel hides the other panels and
	/// redraws the chosen one. Leaving ShengJi stops auto-levelling, because a running timer keeps
	/// sending level-up requests and the buttons that control it live only on that panel.
	/// </summary>
	private ShiPinHandleUIType CurHandleUIType
	{
		set
		{
			m_CurHandleUIType = value;
			SwitchTabBtn(value);
			SwitchPanel(value);
			if(value != ShiPinHandleUIType.ShengJi)
			{
				StopAutoShengJi();
			}
		}
	}
	
	/// <summary>
	/// Holds the last sort order picked in the list window. It is updated through the window's
	/// onSortTypeChange callback and re-applied each time OpenShiPinListPanel opens the list. It
	/// starts at the enum's default value.
	/// </summary>
	private ShiPinListUILogic.ShiPinSortType m_CacheSortType;
	
	/// <summary>
	/// Builds the summed bonus table for every filled slot. Each item contributes in three passes:
	/// the properties from GetAllProperty, its random properties, and each active ZuHe it belongs
	/// to. Values are lists of one number or two (a low-high pair), and additions are applied
	/// element by element so a range stays a range. After the loop, AddAttack and AddDefense totals
	/// are folded into the physical and magic entries and then removed.
	/// </summary>
	void OnBtn_AllViewClick(GameObject go)
	{
		m_PropsPanel.SetActive(true);
		
		DictionaryView<string, List<float>> totalPropertyDic = new DictionaryView<string, List<float>>();
		List<int> zuheIDList = new List<int>();
		for(int i = 0; i < m_ShiPinIconList.Count; i ++)
		{
			if(m_ShiPinIconList[i].goodsData == null)
			{
				continue;
			}
			
			GoodsData goodsData = m_ShiPinIconList[i].goodsData;
			
			DictionaryView<string, List<float>> allPropertyDic = ShiPinManager.GetAllProperty(goodsData);
			if(allPropertyDic != null && allPropertyDic.Count > 0)
			{
				foreach(var item in allPropertyDic)
				{
					// A property already in the total is summed element by element. A new property
					// is inserted as the very list GetAllProperty returned, so later sums for that
					// key write into that list.
					if(totalPropertyDic.ContainsKey(item.Key))
					{
						for(int j = 0; j < totalPropertyDic[item.Key].Count; j ++)
						{
							totalPropertyDic[item.Key][j] += item.Value[j];
						}
					}
					else
					{
						totalPropertyDic.Add(item.Key, item.Value);
					}
				}
			}
			
			DictionaryView<int, ShiPinManager.ShiPinRandomeProperty> randomAttandedPropertyDic = ShiPinManager.GetRandomProperty(goodsData);
			if(randomAttandedPropertyDic != null && randomAttandedPropertyDic.Count > 0)
			{
				using (var enu = randomAttandedPropertyDic.GetEnumerator())
				{
					while (enu.MoveNext())
					{
						// Random entries are keyed by a SuiJiShuXingVO ID, and that row's Property
						// string is the key used in the total. An ID with no row adds nothing.
						var curProperty = SuiJiShuXingVO.GetDataByID(enu.Current.Key);
						if(curProperty == null)
						{
							
						}
						else
						{
							if(totalPropertyDic.ContainsKey(curProperty.Property))
							{
								for(int j = 0; j < totalPropertyDic[curProperty.Property].Count; j ++)
								{
									// A single random value is added to every element. For
									// example, Attack [100, 150] with a +10 roll becomes [110,
									// 160].
									totalPropertyDic[curProperty.Property][j] += enu.Current.Value.value;
								}
							}
							else
							{
								totalPropertyDic.Add(curProperty.Property, new List<float>(){enu.Current.Value.value});
							}
						}
					}
				}
			}
			
			// 组合属性列表
			ListView<ShiPinZuHeVO> curZuHeList = ShiPinZuHeVO.GetZuHeList(goodsData.GoodsID);
			// zuheIDList makes each ZuHe count once, even when several equipped items share it.
			for(int zuHe = 0; zuHe < curZuHeList.Count; zuHe ++)
			{
				if(zuheIDList.Contains(curZuHeList[zuHe].ID))
				{
					continue;
				}
				
				bool isZuHeActive = true;
				// A ZuHe counts only if every NeedShiPinID is found through
				// GetOrnamentFromBagListByGoodsID. The first missing one ends the check.
				for(int needShiPin = 0; needShiPin < curZuHeList[zuHe].NeedShiPinID.Length; needShiPin ++)
				{
					GoodsData shiPinGoodsData = ShiPinManager.GetOrnamentFromBagListByGoodsID(curZuHeList[zuHe].NeedShiPinID[needShiPin]);
					if(shiPinGoodsData == null)
					{
						isZuHeActive = false;
						break;
					}
				}
				
				if(isZuHeActive)
				{
					zuheIDList.Add( curZuHeList[zuHe].ID);
					
					// ZuHe bonuses give one float per property. They are added like random values,
					// to every element of an existing entry.
					Dictionary<string, float> zuHeProperty = ShiPinManager.ParseProperty(curZuHeList[zuHe].Property);
					if(zuHeProperty != null && zuHeProperty.Count > 0)
					{
						using (var enu = zuHeProperty.GetEnumerator())
						{
							while (enu.MoveNext())
							{
								if(totalPropertyDic.ContainsKey(enu.Current.Key))
								{
									for(int j = 0; j < totalPropertyDic[enu.Current.Key].Count; j ++)
									{
										totalPropertyDic[enu.Current.Key][j] += enu.Current.Value;
									}
								}
								else
								{
									totalPropertyDic.Add(enu.Current.Key, new List<float>(){ enu.Current.Value});
								}
							}
						}
					}
				}
			}
		}
		
		// 计算物攻，魔攻
		List<float> addAttackList = null;
		// The first AddAttack value is added to both ends of Attack and Mattack. For example,
		// AddAttack 20 on Attack [100, 150] gives [120, 170]. The AddAttack key is then removed
		// whether or not either target existed, so it never shows as its own row.
		if(totalPropertyDic.TryGetValue(ExtProp.AddAttack.ToString(), out addAttackList))
		{
			float atk = addAttackList[0];
			List<float> attactList = null;
			if(totalPropertyDic.TryGetValue(ExtProp.Attack.ToString(), out attactList))
			{
				attactList[0] += atk;
				attactList[1] += atk;
			}
			
			List<float> matkList = null;
			if(totalPropertyDic.TryGetValue(ExtProp.Mattack.ToString(), out matkList))
			{
				matkList[0] += atk;
				matkList[1] += atk;
			}
			totalPropertyDic.Remove(ExtProp.AddAttack.ToString());
		}
		
		// 计算物防，魔防
		List<float> addDefenceList = null;
		// AddDefense is folded the same way into PhDefense and MaDefense, then removed.
		if(totalPropertyDic.TryGetValue(ExtProp.AddDefense.ToString(), out addDefenceList))
		{
			float def = addDefenceList[0];
			List<float> defenceList = null;
			if(totalPropertyDic.TryGetValue(ExtProp.PhDefense.ToString(), out defenceList))
			{
				defenceList[0] += def;
				defenceList[1] += def;
			}
			
			List<float> mdefenceList = null;
			if(totalPropertyDic.TryGetValue(ExtProp.MaDefense.ToString(), out mdefenceList))
			{
				mdefenceList[0] += def;
				mdefenceList[1] += def;
			}
			totalPropertyDic.Remove(ExtProp.AddDefense.ToString());
		}
		
		// 加成属性Grid
		var itEnu = totalPropertyDic.GetEnumerator();
		// Rows are rebuilt from scratch each time the summary opens.
		m_JiaChengGrid.Clear();

		while(itEnu.MoveNext())
		{
			// Only properties with a RoleTipVO display row are shown; any others are summed but
			// skipped here.
			var roleTipVO = RoleTipVO.GetVoByZiDuan(itEnu.Current.Key);
			if(roleTipVO == null)
			{
				continue;
			}
			
			GameObject propertyItem = NGUITools.AddChild(m_JiaChengGrid.gameObject, m_PropertyItem);
			propertyItem.SetActive(true);
			
			UILabel propertyName = propertyItem.transform.Find("AttriName").GetComponent<UILabel>();
			UILabel propertyValue = propertyItem.transform.Find("AttriValue").GetComponent<UILabel>();
			
			propertyName.text = roleTipVO.Name;
			// IsInt picks the format. Integer stats are truncated and shown as a or a-b. Other
			// stats are fractions shown as percentages with two decimals, so 0.053 becomes 5.30%.
			if(RoleTipVO.IsInt(roleTipVO))
			{
				if(itEnu.Current.Value.Count == 1)
				{
					propertyValue.text = string.Format("{0}", (int)itEnu.Current.Value[0]);
				}
				else
				{
					propertyValue.text = string.Format("{0}-{1}", (int)itEnu.Current.Value[0], (int)itEnu.Current.Value[1]);
				}
			}
			else
			{
				if(itEnu.Current.Value.Count == 1)
				{
					propertyValue.text = string.Format("{0}%", (itEnu.Current.Value[0] * 100).ToString("f2"));
				}
				else
				{
					propertyValue.text = string.Format("{0}%-{1}%", (itEnu.Current.Value[0] * 100).ToString("f2"),
																	(itEnu.Current.Value[1] * 100).ToString("f2"));
				}
			}
		}
		
		m_JiaChengGrid.Reposition();
		
		// Resets the enclosing scroll view, when there is one, so the rebuilt list starts at its
		// first row.
		UIScrollView sc = NGUITools.FindInParents<UIScrollView>(m_JiaChengGrid.gameObject);
		if(sc)
		{
			sc.ResetPosition();
		}
	}
	
	void OnBtn_ChangeClick(GameObject go)
	{
		OpenShiPinListPanel(m_CacheSortType);
	}
	
	void OnBtnHintClick(GameObject go)
	{
		m_HelpPanel.SetActive(true);
	}
	
	void OnBtn_GoTOGetClick(GameObject go)
	{
		
	}
	
	void OnBtn_UnLoadClick(GameObject go)
	{
		// Sends the take-off request for the selected slot's Index. RefreshShiPinUIBtn enables
		// this button only while that slot is EQUIPED and auto-levelling is off.
		ShiPinManager.RequestOrnamentTakeOff(Global.Data.RoleID, m_CurSelectIconItem.Index);
	}

    void OnCloseHelpClick(GameObject go)
    {
         m_HelpPanel.SetActive(false);
    }
	
	#region 父类 SelroRel
	
	public override E_UIWindows_Type UIWinowsType()
	{
        return E_UIWindows_Type.E_UIWindows_ShiPin_ZhuangPei;
    }
	
	public override E_UIWindow_Level UIWindowLevel ()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}

	/// <summary>
	/// If the window is already open, it is closed first, which also stops auto-levelling and
	/// coroutines. It then loads the layout, opens the form and requests fresh slot info for the
	/// current role.
	/// </summary>
	public override void Open()
	{
		m_bIsFullScreenUI = true;
		
		if(isOpen())
		{
			Close();
		}

		base.Open();
		
		LoadUIByPath(UIConst.UI_SHIPIN_ZHUANGPEI_PATH);
		OpenForm();
		
		ShiPinManager.RequestOranmentInfo(Global.Data.RoleID);
	}

	/// <summary>
	/// Auto-levelling is stopped before base.Close so no further level-up ticks fire. Coroutines
	/// running on aTmUIPanel are stopped as well.
	/// </summary>
	public override void Close()
	{
		StopAutoShengJi();

		//小心协成
		if(aTmUIPanel!=null)
		{
			aTmUIPanel.StopAllCoroutines();
		}
		
		base.Close();
	}
	
	
	
	/// <summary>
	/// A failed component setup closes the window at once.
	/// </summary>
	protected override void InitializeComponent(bool bSuccess)
	{
		if(bSuccess != true)
		{
			Close();
			return;
		}
	}

	/// <summary>
	/// Order matters here. InitUIComponent fills m_ShiPinCommonUI and the slot list, which
	/// InitHandlerUIComponent and RefreshEquipShiPin both need. Refreshing with null puts every
	/// slot in the NONE state, with no click handler, and selects slot 1. Setting the ShuXing tab
	/// then draws the panel.
	/// </summary>
	protected override void OnUILoadFinish(bool bSuccess)
	{	
		InitUIComponent();
		InitHandlerUIComponent(m_ShiPinCommonUI);
		
		RefreshEquipShiPin(null);
		CurHandleUIType = ShiPinHandleUIType.ShuXing;
	}

    /// <summary>
    /// This is the only place the auto-level timer's Update is called, so it advances only while
    /// the window receives Update.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        Update_ShengJi(deltaTime);
    }
	
	/// <summary>
	/// Change and UnLoad are enabled only for an EQUIPED slot and never during auto-levelling. A
	/// null item disables both.
	/// </summary>
	void RefreshShiPinUIBtn(ShiPinIconItem iconItem, bool autoShengJi)
	{
		if(!autoShengJi && iconItem != null)
		{
			if(iconItem.shiPinIconData.state == ShiPinIconItem.ShiPinIconState.EQUIPED)
			{
				m_Btn_Change.isEnabled = true;
				m_Btn_UnLoad.isEnabled = true;
			}
			else
			{
				m_Btn_Change.isEnabled = false;
				m_Btn_UnLoad.isEnabled = false;
			}
		}
		else
		{
			m_Btn_Change.isEnabled = false;
			m_Btn_UnLoad.isEnabled = false;
		}
	}
	
	/// <summary>
	/// Rebuilds every slot's state from the hole info, keyed by the slot's 1-based Index. With
	/// info, a hole holding an item becomes EQUIPED with a GoodsData copied from the hole, and an
	/// unlocked empty hole becomes NOTEQUIP. A locked hole is LOCK_LEVEL while the role is below
	/// the ShiPinLanWeiVO OpenLv, and LOCK_COST otherwise. With null info, every slot is NONE. Each
	/// state then gets its own click handler, red points are recomputed, and the previous selection
	/// is restored by Index.
	/// </summary>
	public void RefreshEquipShiPin(SOrnamentSys_OranmentInfoPlayer oranmentInfo)
	{
		int ganImg = 0;
		for(int i = 0; i < m_ShiPinIconList.Count; i ++)
		{
			ganImg = m_ShiPinIconList[i].Index;
			ShiPinIconItem.ShiPinIconState state = ShiPinIconItem.ShiPinIconState.NONE;
			GoodsData curGoodsData = null;
			object[] stateParam = null;
			
			if(oranmentInfo != null)
			{
				// GetHoleInfoByIdx is called with the slot's 1-based Index.
				SOrnamentSys_HoleInfo curHoleInfo = oranmentInfo.GetHoleInfoByIdx(ganImg);
				if(curHoleInfo.ItemInfo != null)
				{
					state = ShiPinIconItem.ShiPinIconState.EQUIPED;
					// Forge_level receives the hole item's level and AppendPropLev its grade; the
					// ShengJi and JinJie panels read these two fields.
					curGoodsData = new GoodsData()
					{
						Id = curHoleInfo.ItemInfo.nDBID,
						GoodsID = (int)curHoleInfo.ItemInfo.nGoodsID,
						Binding = curHoleInfo.ItemInfo.nBind,
						Forge_level = curHoleInfo.ItemInfo.nLevel,
						AppendPropLev = curHoleInfo.ItemInfo.nGrade,
						Jewellist = curHoleInfo.ItemInfo.strRandomAttInfo
					};
					
				}else if(curHoleInfo.nIsUnLocked == 1)
				{
					state = ShiPinIconItem.ShiPinIconState.NOTEQUIP;
				}else
				{
					var lanWeiVO = ShiPinLanWeiVO.GetDataByID(ganImg);
					if(Global.Data.roleData.Level < lanWeiVO.OpenLv)
					{
						// LOCK_LEVEL passes the required level as its parameter. LOCK_COST passes
						// 1 and the slot's JinBinCost.
						state = ShiPinIconItem.ShiPinIconState.LOCK_LEVEL;
						stateParam = new object[] { lanWeiVO.OpenLv };
					}else
					{
						state = ShiPinIconItem.ShiPinIconState.LOCK_COST;
						stateParam = new object[] { 1, lanWeiVO.JinBinCost };
					}
				}
			}

			ShiPinIconItem.ShiPinIconData shiPinIconData = new ShiPinIconItem.ShiPinIconData()
			{
				state = state,
				goodData = curGoodsData,
				param = stateParam,
			};
			// NONE slots keep a null click handler, so clicking them does nothing until slot info
			// arrives.
			switch (state)
			{	
				case ShiPinIconItem.ShiPinIconState.NONE:
					break;
					
				case ShiPinIconItem.ShiPinIconState.LOCK_LEVEL:
					
					// A level-locked slot can still be selected, so the panels show their empty
					// view, and a hint text is shown.
					shiPinIconData.OnIconItemClick = (GameObject e)=>{
						CurSelectIconItem = e.GetComponent<ShiPinIconItem>();
						
						Super.HintMainText(Localization.Get("STR_DANGQIANCAOWEIWEIJIE6260"));
					};
					
					break;
					
				case ShiPinIconItem.ShiPinIconState.LOCK_COST:
					
					// A cost-locked slot is selected, then a confirm box offers to unlock it. The
					// cost type is fixed to BJinBi, so ownNum is Money1. It is read when the box
					// opens, not when the player confirms. Confirming with too little opens the
					// guide window for that cost type; otherwise RequestUnLockHole is sent for the
					// slot.
					shiPinIconData.OnIconItemClick = (GameObject e)=>{
						
						ShiPinIconItem iconItem = e.GetComponent<ShiPinIconItem>();
						CurSelectIconItem = iconItem;
						
						ISymbolParamParser paser = null;
						string costStr = string.Empty;
						CostType costType = CostType.BJinBi;
						
						ShiPinLanWeiVO lanWeiVO = ShiPinLanWeiVO.GetDataByID(iconItem.Index);
						// If no Currency parser is registered, costStr stays empty and the message
						// has no currency symbol.
						if(SymbolPaserManager.Inst.TryGetSymbolParser(SymbolFlag.Currency, out paser))
						{
							costStr = paser.Encode(new object[]{(int)costType, 1});
						}
						
						long ownNum = Global.Data.roleData.Money1;
						if(costType == CostType.BJinBi)
						{
							ownNum = Global.Data.roleData.Money1;
						}else if(costType == CostType.YuanBao)
						{
							ownNum = Global.Data.roleData.UserMoney;
						}
						TMUITool.MessageBoxCanSelect(Localization.Get("STR_SHIFOUHUAFEI5011") + lanWeiVO.JinBinCost + costStr + Localization.Get("STR_KAIQIXINCAOWEI370"),(GameObject g)=>{
							if(ownNum < lanWeiVO.JinBinCost)
							{
								Super.ShowGuideWindow((BaodianUILogic.GuideType)costType);
							}else
							{
								ShiPinManager.RequestUnLockHole(Global.Data.RoleID, iconItem.Index);
							}
						}, null, MsgBoxUILogic.MsgBoxBtnType.IsGetDouble, (int)costType, lanWeiVO.JinBinCost);
					};
					
					break;
					
				case ShiPinIconItem.ShiPinIconState.NOTEQUIP:
					
					// Clicking an unlocked empty slot selects it and opens the item list. A pick
					// from that list comes back through OnShiPinBagItemClick for this slot.
					shiPinIconData.OnIconItemClick = (GameObject e)=>{
						CurSelectIconItem = e.GetComponent<ShiPinIconItem>();
						
						OpenShiPinListPanel(m_CacheSortType);
					};
					break;
					
				case ShiPinIconItem.ShiPinIconState.EQUIPED:
					
					// For an equipped slot, clicking only changes the selection; the panels then
					// show the item.
					shiPinIconData.OnIconItemClick = (GameObject e)=>{
						CurSelectIconItem = e.GetComponent<ShiPinIconItem>();
					};
					
					break;
			}
			
			m_ShiPinIconList[i].SetData(shiPinIconData);
			
			//饰品有可强化升级的则出现红点
			if(ShiPinManager.CanLevelUp(shiPinIconData.goodData) == ShiPinManager.LevelUpCondition.CanLevelUp 
				|| ShiPinManager.CanGradeUp(shiPinIconData.goodData))
			{
				// The red point marks an item that can be levelled or graded right now.
				m_ShiPinIconList[i].redPoint.SetActive(true);
			}else
			{
				m_ShiPinIconList[i].redPoint.SetActive(false);
			}
		}
		
		//穿戴第一次闪烁需全亮
		bool isTrue = false;
		// For NOTEQUIP slots, the red point set above is replaced by the CanEquipShiPin result, so
		// all empty unlocked slots light up together.
		if(ShiPinManager.CanEquipShiPin())
		{
			isTrue = true;
		}
		for(int i = 0; i<m_ShiPinIconList.Count; i++)
		{
			var shiPinIconData = m_ShiPinIconList[i].shiPinIconData;
			if(shiPinIconData.state ==	ShiPinIconItem.ShiPinIconState.NOTEQUIP)
				m_ShiPinIconList[i].redPoint.SetActive(isTrue);
		}
		bool iconExit = false;
		// Re-selects by Index through the setter, which redraws the panels with the new data
		// without stopping auto-levelling. If nothing was selected or that Index is gone, the
		// first slot is selected instead.
		if(m_CurSelectIconItem != null)
		{
			for(int i = 0; i < m_ShiPinIconList.Count; i ++)
			{
				if(m_ShiPinIconList[i].Index == m_CurSelectIconItem.Index)
				{
					CurSelectIconItem = m_ShiPinIconList[i];
					iconExit = true;
					break;
				}
			}
		}
		
		if(!iconExit)
		{
			CurSelectIconItem = m_ShiPinIconList[0];
		}
	}

	#endregion
	
	#region 界面元素初始化与逻辑处理
	
	/// <summary>
	/// Binds the outer widgets and button handlers and collects the slot items. Called once per
	/// layout load from OnUILoadFinish.
	/// </summary>
	void InitUIComponent()
	{
		m_Btn_AllView = GetTMButton(n_Btn_AllView);
		m_Btn_Change = GetTMButton(n_Btn_Change);
		m_BtnHint = GetTMButton(n_BtnHint);
		m_Btn_GoTOGet = GetTMButton(n_Btn_GoTOGet);
		m_Btn_UnLoad = GetTMButton(n_Btn_UnLoad);
        m_CloseHelp=GetTMButton(n_CloseHelp);

		m_closeBg = GetGameObject(n_closeBg);
		m_PropertyItem = GetGameObject(n_PropertyItem);
		m_PropsPanel = GetGameObject(n_PropsPanel);
		m_EmptyObj = GetGameObject(n_EmptyObj);
		m_HelpPanel = GetGameObject(n_HelpPanel);
		m_ShowItemTmp = GetGameObject(n_ShowItemTmp);
		m_ShiPinIconGrid = GetGameObject(n_ShiPinIconGrid);
		m_ShiPinCommonUI = GetGameObject(n_ShiPinCommonUI);

		m_JiaChengGrid = GetGrid(n_JiaChengGrid);
		m_JiBanGrid = GetGrid(n_JiBanGrid);
		
		m_Btn_AllView.MouseLeftButtonUp = OnBtn_AllViewClick;
		m_Btn_Change.MouseLeftButtonUp = OnBtn_ChangeClick;
		m_BtnHint.MouseLeftButtonUp = OnBtnHintClick;
		m_Btn_GoTOGet.MouseLeftButtonUp = OnBtn_GoTOGetClick;
		m_Btn_UnLoad.MouseLeftButtonUp = OnBtn_UnLoadClick;
        m_CloseHelp.MouseLeftButtonUp = OnCloseHelpClick;
		
		// Clicking the background behind the summary hides the summary panel.
		UIEventListener.Get(m_closeBg).onClick = (GameObject e)=>{
			m_PropsPanel.SetActive(false);
		};
		
		// A slot's Index is its child position plus one, which matches the 1-based hole indices
		// and ShiPinLanWeiVO IDs used elsewhere. Every child must carry a ShiPinIconItem.
		for(int i = 0; i < m_ShiPinIconGrid.transform.childCount; i ++)
		{
			ShiPinIconItem readyOnItem = m_ShiPinIconGrid.transform.GetChild(i).GetComponent<ShiPinIconItem>();
			readyOnItem.Index = i + 1;
			
			m_ShiPinIconList.Add(readyOnItem);
		}
	}
	
	void CloseShiPinListPanel()
	{
		// Uses the same call as OpenShiPinListPanel, differing only in the second argument.
		TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShiPin_List, false, false, true, true);
	}
	
	/// <summary>
	/// Opens the list window, then fills it from ShiPinManager.GetAllShiPin, given the database Ids
	/// of the items already in slots. Setup happens only if the window instance exists and reports
	/// open right after the open call; otherwise the list is left unfilled.
	/// </summary>
	void OpenShiPinListPanel(ShiPinListUILogic.ShiPinSortType sortType)
	{
		TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShiPin_List, true, false, true, true);
		
		List<long> existGoodsIDList = new List<long>();
		if(m_ShiPinIconList != null)
		{
			for(int i = 0; i < m_ShiPinIconList.Count; i ++)
			{
				var iconItem = m_ShiPinIconList[i];
				if(iconItem != null && iconItem.goodsData != null)
				{
					existGoodsIDList.Add(iconItem.goodsData.Id);
				}
			}
		}
		
		ListView<GoodsData> allShiPinGoodsList = ShiPinManager.GetAllShiPin(existGoodsIDList, null);
		
		ShiPinListUILogic instance= GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ShiPin_List) as ShiPinListUILogic;
		if(instance != null && instance.isOpen())
		{
			instance.InitData(allShiPinGoodsList, int.MaxValue, false, 125);
			// Sort changes made in the list are stored in m_CacheSortType. SetSortType then
			// applies the stored order to this opening.
			instance.onSortTypeChange = (ShiPinListUILogic.ShiPinSortType CurSortType)=> {
				m_CacheSortType = CurSortType;
			};
			instance.onItemSelectChange = OnShiPinBagItemClick;
			
			instance.SetSortType(m_CacheSortType);
		}
	}
	
	/// <summary>
	/// Handles a pick from the list window. Only the first key of the selection is used, as the
	/// picked item's database Id. EQUIPED and NOTEQUIP slots send the same inlay request for the
	/// selected slot; other states send nothing. The list window is closed either way.
	/// </summary>
	void OnShiPinBagItemClick(DictionaryView<long, GoodsData> selectData)
	{
		if(m_CurSelectIconItem == null || selectData == null)
		{
			return;
		}
		
		ListView<long> selectGoodsIDList = new ListView<long>(selectData.Keys);
		ShiPinIconItem.ShiPinIconData curIconData = m_CurSelectIconItem.shiPinIconData;
		if(curIconData.state == ShiPinIconItem.ShiPinIconState.EQUIPED)
		{
			ShiPinManager.RequestOrnamentInlay(Global.Data.RoleID, m_CurSelectIconItem.Index, selectGoodsIDList[0]);
		}else if(m_CurSelectIconItem.shiPinIconData.state == ShiPinIconItem.ShiPinIconState.NOTEQUIP)
		{
			ShiPinManager.RequestOrnamentInlay(Global.Data.RoleID, m_CurSelectIconItem.Index, selectGoodsIDList[0]);
		}
		
		CloseShiPinListPanel();
	}

	#endregion
	
	#region 下方子界面Handler — 包括属性，升级，升星 3个子界面
	// 下方页签Btn对象
	protected GameObject m_ShuXingBtn;
	protected GameObject m_ShengJiBtn;
	protected GameObject m_ShengXingBtn;
	protected GameObject m_ShuXingPanel;
	protected GameObject m_LevelUpPanel;
	protected GameObject m_effect;
	protected GameObject m_ShengXingPanel;
	protected GameObject m_RightParent;
	protected GameObject m_RightAnchor;
	protected GameObject m_Others;
	
	/// <summary>
	/// Redraws only the chosen tab's panel from the selected slot, then updates the ShengJi and
	/// JinJie tab red points. A slot must be selected, because m_CurSelectIconItem is read without
	/// a null check.
	/// </summary>
	void RefreshHandlerUI(ShiPinHandleUIType uiType)
	{
		switch(uiType)
		{
		case ShiPinHandleUIType.ShuXing:
			
			RefreshShuXingUI(m_CurSelectIconItem);
			
			break;
		case ShiPinHandleUIType.ShengJi:
            
            RefreshShengJiUI(m_CurSelectIconItem);
			
			break;
		case ShiPinHandleUIType.JinJie:
			
			RefreshJinJieUI(m_CurSelectIconItem);
			
			break;
		}
		
		HandlerUIShengJiRedPoint(ShiPinManager.CanLevelUp(m_CurSelectIconItem.goodsData) == ShiPinManager.LevelUpCondition.CanLevelUp);
		
		HandlerUIShengXingRedPoint(ShiPinManager.CanGradeUp(m_CurSelectIconItem.goodsData));
	}
	
	/// <summary>
	/// 初始化功能界面的组件
	/// </summary>
	void InitHandlerUIComponent(GameObject parent)
	{
		
		// Looks up the tab buttons and panels under the ShiPinCommonUI node and registers them by
		// tab type. The dictionaries are only added to, so this runs once per layout load.
		m_ShuXingBtn = GetGameObject(n_ShuXingBtn, parent);
		m_ShengJiBtn = GetGameObject(n_ShengJiBtn, parent);
		m_ShengXingBtn = GetGameObject(n_ShengXingBtn, parent);
		m_ShuXingPanel = GetGameObject(n_ShuXingPanel, parent);
		m_LevelUpPanel = GetGameObject(n_LevelUpPanel, parent);
		m_effect = GetGameObject(n_effect, parent);
		m_ShengXingPanel = GetGameObject(n_ShengXingPanel, parent);
		m_RightParent = GetGameObject(n_RightParent, parent);
		m_RightAnchor = GetGameObject(n_RightAnchor, parent);
		m_Others = GetGameObject(n_Others, parent);

		tabGoDic.Add(ShiPinHandleUIType.ShuXing, m_ShuXingBtn);
		tabGoDic.Add(ShiPinHandleUIType.ShengJi, m_ShengJiBtn);
		tabGoDic.Add(ShiPinHandleUIType.JinJie, m_ShengXingBtn);
		
		panelDic.Add(ShiPinHandleUIType.ShuXing, m_ShuXingPanel);
		panelDic.Add(ShiPinHandleUIType.ShengJi, m_LevelUpPanel);
		panelDic.Add(ShiPinHandleUIType.JinJie, m_ShengXingPanel);

		// Tab clicks only set CurHandleUIType; its setter does the restyling, the panel switch and
		// the auto-level stop.
		UIEventListener.Get(m_ShuXingBtn).onClick = (GameObject e)=>{
			CurHandleUIType = ShiPinHandleUIType.ShuXing;
		};
		UIEventListener.Get(m_ShengJiBtn).onClick = (GameObject e)=>{
			CurHandleUIType = ShiPinHandleUIType.ShengJi;
		};
		UIEventListener.Get(m_ShengXingBtn).onClick = (GameObject e)=>{
			CurHandleUIType = ShiPinHandleUIType.JinJie;
		};
	}
	 
    /// <summary>
    /// Toggles the RedPoint child of the ShengJi tab button, so that button needs a child named
    /// RedPoint.
    /// </summary>
    public void HandlerUIShengJiRedPoint(bool IsActive)
    {
        m_ShengJiBtn.transform.Find("RedPoint").gameObject.SetActive(IsActive);
    }

    public void HandlerUIShengXingRedPoint(bool IsActive)
    {
        m_ShengXingBtn.transform.Find("RedPoint").gameObject.SetActive(IsActive);
    }
	
	/// <summary>
	/// Maps each tab type to its button and its panel. SwitchTabBtn and SwitchPanel walk these maps
	/// to style or hide every entry.
	/// </summary>
	DictionaryView<ShiPinHandleUIType, GameObject> tabGoDic = new DictionaryView<ShiPinHandleUIType, GameObject>();
	DictionaryView<ShiPinHandleUIType, GameObject> panelDic = new DictionaryView<ShiPinHandleUIType, GameObject>();
	
	/// <summary>
	/// 切换Tab按钮.
	/// </summary>
	/// <param name="uiType">UI类型.</param>
	void SwitchTabBtn(ShiPinHandleUIType uiType)
	{
		// The second child (index 1) of each tab button is its label. The selected tab is toggled
		// on, gets a plain white label, and has m_effect moved to the button position offset by
		// (24, 16, 0). Every other tab gets a shadowed label with a gradient from 0xFFFFFF to
		// 0xA8B5C5.
		var it = tabGoDic.GetEnumerator();
		while(it.MoveNext())
		{
			var tab = it.Current.Value.transform.GetChild(1).GetComponent<UILabel>();
			if(uiType == it.Current.Key)
			{
				m_effect.transform.localPosition = it.Current.Value.transform.localPosition + new Vector3(24, 16, 0);
				it.Current.Value.GetComponent<UIToggle>().value= true;
				tab.effectStyle = UILabel.Effect.None;
				tab.color = TMUITool.HexToColorEx(0xFFFFFF);
				tab.applyGradient = false;
			}else
			{
				tab.effectStyle = UILabel.Effect.Shadow;
				tab.applyGradient = true;
				tab.color = TMUITool.HexToColorEx(0xFFFFFF);
				tab.gradientTop = TMUITool.HexToColorEx(0xFFFFFF);
				tab.gradientBottom= TMUITool.HexToColorEx(0xA8B5C5);
			}
		}
	}
	
	/// <summary>
	/// 切换Panel按钮.
	/// </summary>
	/// <param name="uiType">UI类型.</param>
	void SwitchPanel(ShiPinHandleUIType uiType)
	{
		// Every panel except the chosen one is hidden. The chosen panel is not activated here; its
		// Refresh method shows it or the EmptyObj, depending on whether the slot is EQUIPED.
		var it = panelDic.GetEnumerator();
		while(it.MoveNext())
		{
			if(uiType == it.Current.Key)
			{
				RefreshHandlerUI(it.Current.Key);
			}else
			{
				it.Current.Value.SetActive(false);
			}
		}
	}
	#endregion
	
	#region 属性面板
	
	protected UILabel m_combatvalue;
	protected UILabel m_LevelValue;
	protected UILabel m_ZiZhiDes;
	protected UILabel m_ShiPinNameLb;
	protected UILabel m_ShiPinFightScoreLb;
	protected GameObject m_Stars;
	protected GameObject m_BasicPropertyItem;
	protected GameObject m_PetSkillItem;
	protected GameObject m_PlayerPropertyItem;
	protected GameObject m_ShuXingOther;
	protected GameObject m_PlayerProperty;
	protected GameObject m_CombatSkill;
	protected GameObject m_ShouHuSkill;
	protected GameObject m_PetJiBan;
	protected GameObject m_IconParent;
	protected GameObject m_BaseProperty;
	
	protected UIGrid m_ShuXingGrid;
	protected UIGrid m_CombatGrid;
	protected UIGrid m_ShouHuGrid;
	protected UIGrid m_PlayerGrid;
	protected UIGrid m_ShuXingJiBanGrid;
	
	/// <summary>
	/// Set on the first call of InitShuXingPanelComponent and used as its once-only guard; it is
	/// the same object as m_ShuXingPanel.
	/// </summary>
	GameObject m_ShuXingObjPanel;
	
	void InitShuXingPanelComponent(GameObject PanelObj)
	{
		// Unity's object truth test is false for null or destroyed objects, so the lookups run
		// again only after the panel object is replaced.
		if(m_ShuXingObjPanel)
		{
			return;
		}
		m_ShuXingObjPanel = PanelObj;
		
		m_combatvalue = GetLabel(n_combatvalue, PanelObj);
		m_LevelValue  = GetLabel(n_LevelValue, PanelObj);
        m_ZiZhiDes = GetLabel(n_ZiZhiDes, PanelObj);
		m_ShiPinNameLb = GetLabel(n_ShiPinNameLb, PanelObj);
		m_ShiPinFightScoreLb = GetLabel(n_ShiPinFightScoreLb, PanelObj);
		m_Stars = GetGameObject(n_Stars, PanelObj);
		m_BasicPropertyItem = GetGameObject(n_BasicPropertyItem, PanelObj);
		m_PetSkillItem = GetGameObject(n_PetSkillItem, PanelObj);
		m_PlayerPropertyItem = GetGameObject(n_PlayerPropertyItem, PanelObj);
		m_ShuXingOther = GetGameObject(n_ShuXingOther, PanelObj);
		m_PlayerProperty = GetGameObject(n_PlayerProperty, PanelObj);
		m_CombatSkill = GetGameObject(n_CombatSkill, PanelObj);
		m_ShouHuSkill = GetGameObject(n_ShouHuSkill, PanelObj);
		m_PetJiBan = GetGameObject(n_PetJiBan, PanelObj);
		m_IconParent = GetGameObject(n_IconParent, PanelObj);
		m_BaseProperty = GetGameObject(n_BaseProperty, PanelObj);
		
		m_ShuXingGrid = GetGrid(n_ShuXingGrid, PanelObj);
		m_CombatGrid = GetGrid(n_CombatGrid, PanelObj);
		m_ShouHuGrid = GetGrid(n_ShouHuGrid, PanelObj);
		m_PlayerGrid = GetGrid(n_PlayerGrid, PanelObj);
		m_ShuXingJiBanGrid = GetGrid(n_ShuXingJiBanGrid, PanelObj);
	}
	
	/// <summary>
	/// 刷新功能属性界面
	/// </summary>
	void RefreshShuXingUI(ShiPinIconItem iconItem)
	{
		// Any slot that is not EQUIPED shows EmptyObj instead of the panel. For an equipped item,
		// it fills in the name, combat force and a fresh icon. It then stacks three sections
		// vertically: base property rows, random property rows and the ZuHe list, each placed
		// below the previous one using row count times cell height.
		InitShuXingPanelComponent(m_ShuXingPanel);
		
		if(iconItem.shiPinIconData.state != ShiPinIconItem.ShiPinIconState.EQUIPED)
		{
			m_EmptyObj.SetActive(true);
			m_ShuXingObjPanel.SetActive(false);
		}
		else
		{
			m_EmptyObj.SetActive(false);
			m_ShuXingObjPanel.SetActive(true);
			
			var equipVO = ConfigVO<GoodVO>.Instance.GetData(iconItem.goodsData.GoodsID);
			m_ShiPinNameLb.text = equipVO.Title;
			m_ShiPinFightScoreLb.text = ShiPinManager.GetShiPinCombatForce(iconItem.goodsData).ToString();
			
			NGUITools.DestroyGameObjectChild(m_IconParent);
			GoodsIcon equipIcon = GetGoodsIcon();
			equipIcon.SetPartent(m_IconParent.transform);
			equipIcon.goodsData = iconItem.goodsData;
			
			// Missing table data logs an error and returns here, after the name, combat force and
			// icon have already been updated.
			ShiPinShuXingVO shuxingVO = ShiPinShuXingVO.GetDataByID(iconItem.goodsData.GoodsID);
			if(shuxingVO == null)
			{
				MUDebug.LogError(new string[]{"饰品属性表格数据错误" + iconItem.goodsData.GoodsID});
				return;
			}
			
			int showCount   = 0;
			
			m_ShuXingGrid.Clear();
			// GetVOAllProperty computes values for the item's Forge_level, AppendPropLev and
			// Jewellist. The ShengJi panel calls it again with Forge_level + 1 for the next-level
			// preview.
			DictionaryView<string, List<float>> basicPropertyDic = ShiPinManager.GetVOAllProperty(shuxingVO, 
												iconItem.goodsData.Forge_level, iconItem.goodsData.AppendPropLev, iconItem.goodsData.Jewellist);
			if(basicPropertyDic != null && basicPropertyDic.Count > 0)
			{
				var basicItEnu = basicPropertyDic.GetEnumerator();
				while(basicItEnu.MoveNext())
				{
					var roleTipVO = RoleTipVO.GetVoByZiDuan(basicItEnu.Current.Key);
					if(roleTipVO == null)
					{
						continue;
					}
					showCount ++;
					// Odd rows (1st, 3rd, ...) show the background child, which gives alternating
					// stripes.
					bool isShowBg = (showCount %2 == 1);
					
					if(basicItEnu.Current.Value.Count == 1)
					{
						if(RoleTipVO.IsInt(roleTipVO))
						{
							SpawnPropertyItem(m_ShuXingGrid, roleTipVO.Name, string.Format("{0}", (int)basicItEnu.Current.Value[0]), isShowBg);
						}else
						{
							SpawnPropertyItem(m_ShuXingGrid, roleTipVO.Name, string.Format("{0}%", (basicItEnu.Current.Value[0] * 100).ToString("f2")), isShowBg);
						}
					}else
					{
						if(RoleTipVO.IsInt(roleTipVO))
						{
							SpawnPropertyItem(m_ShuXingGrid, roleTipVO.Name, string.Format("{0}-{1}", (int)basicItEnu.Current.Value[0],
							                                                               			  (int)basicItEnu.Current.Value[1]), isShowBg);
						}else
						{
							SpawnPropertyItem(m_ShuXingGrid, roleTipVO.Name, string.Format("{0}%-{1}%", (basicItEnu.Current.Value[0] * 100).ToString("f2"),
							                                                             				  (basicItEnu.Current.Value[1] * 100).ToString("f2")), isShowBg);
						}
					}
					
					m_ShuXingGrid.Reposition();
				}
			}
			
			// The PlayerProperty section starts below the base rows. For example, with 4 rows,
			// cellHeight 30 and BaseProperty at y -60, its y is -(4*30 + 60 + 40) = -220.
			int height = (int)Mathf.Abs(m_BaseProperty.transform.localPosition.y) + 40;
			float cellHeight = m_ShuXingGrid.cellHeight;
			
			int curShowCount = 0;
			m_PlayerProperty.transform.localPosition = new Vector3(-10,  -(showCount * cellHeight + height), 0);
			m_PlayerGrid.Clear();
			// Random rows are tinted with GoodsManager's color string for their quality, which is
			// prefixed to both name and value. The value always carries a plus sign.
			DictionaryView<int, ShiPinManager.ShiPinRandomeProperty> randomAttandedPropertyDic = ShiPinManager.GetRandomProperty(equipIcon.goodsData);
			if(randomAttandedPropertyDic != null)
			{
				var randomItEnu = randomAttandedPropertyDic.GetEnumerator();
				while(randomItEnu.MoveNext())
				{
					var curProperty = SuiJiShuXingVO.GetDataByID(randomItEnu.Current.Key);
					if(curProperty == null)
					{
						continue;
					}
					var roleTipVO = RoleTipVO.GetVoByZiDuan(curProperty.Property);
					
					if(roleTipVO == null)
						continue;
					curShowCount ++;
					
					bool isShowBg = (curShowCount %2 == 1);
					
					string color = GoodsManager.GetColorByQuality(randomItEnu.Current.Value.quality);
					
					if(RoleTipVO.IsInt(roleTipVO))
					{
						SpawnPropertyItem(m_PlayerGrid, color + roleTipVO.Name, string.Format("{0}", color + "+" + (int)randomItEnu.Current.Value.value), isShowBg);
					}else
					{
						SpawnPropertyItem(m_PlayerGrid, color + roleTipVO.Name, string.Format("{0}%", color + "+" + (randomItEnu.Current.Value.value * 100).ToString("f2")), isShowBg);
					}
				}
				m_PlayerGrid.Reposition();
			}
			
			// 计算饰品组合列表
			height = (int)Mathf.Abs(m_PlayerProperty.transform.localPosition.y) + 80;
			// The ZuHe section is placed the same way below the random rows, with a gap of 80
			// instead of 40 and x set to 190.
			cellHeight = m_PlayerGrid.cellHeight;
			
			m_PetJiBan.transform.localPosition = new Vector3(190,  -(curShowCount * cellHeight + height), 0);
			m_ShuXingJiBanGrid.Clear();
			
			GoodsData curGoodsData = iconItem.goodsData;
			ListView<ShiPinZuHeVO> curZuHeList = ShiPinZuHeVO.GetZuHeList(curGoodsData.GoodsID);
			ShiPinZuHeItem zuHeItem = null;
			// Creates one ShowItemTmp copy per ZuHe entry of this item's GoodsID and gives each
			// its ShiPinZuHeVO.
			for(int i = 0; i < curZuHeList.Count; i ++)
			{
				GameObject tipItem = NGUITools.AddChild(m_ShuXingJiBanGrid.gameObject, m_ShowItemTmp);
				tipItem.SetActive(true);
				
				zuHeItem = tipItem.GetComponent<ShiPinZuHeItem>();
				zuHeItem.vo = curZuHeList[i];
			}
			
			// The grid is ordered with SortShiPin. Only the last created item gets OnInitDone;
			// when it fires, the grid is flagged to reposition again, so the sort runs once more
			// after that item finishes initialising.
			m_ShuXingJiBanGrid.sorting = UIGrid.Sorting.Custom;
			m_ShuXingJiBanGrid.onCustomSort = SortShiPin;
			m_ShuXingJiBanGrid.Reposition();
			
			if(zuHeItem)
			{
				zuHeItem.OnInitDone = delegate {
					m_ShuXingJiBanGrid.repositionNow = true;
				};
			}
			
			m_ShuXingPanel.GetComponent<UIScrollView>().ResetPosition();
		}
	}
	
	/// <summary>
	/// Comparer for the ZuHe grid. Each item's score is 1000 / ID (integer division), plus 10000000
	/// when isActive, and higher scores come first. Active sets therefore precede inactive ones,
	/// and within each group lower IDs come first: ID 4 scores 250 and ID 8 scores 125. All IDs
	/// above 1000 score 0 in the first term, so they compare equal within their group.
	/// </summary>
	int SortShiPin(Transform a, Transform b)
	{
		ShiPinZuHeItem item1 = a.GetComponent<ShiPinZuHeItem>();
		ShiPinZuHeItem item2 = b.GetComponent<ShiPinZuHeItem>();
		
		int v1 = (1000 / item1.vo.ID) + (item1.isActive ? 10000000 : 0);
		int v2 = (1000 / item2.vo.ID) + (item2.isActive ? 10000000 : 0);
		
		return v2 - v1;
	}
	
	/// <summary>
	/// Clones the m_BasicPropertyItem template. Child 0 is the name label, child 1 the value label
	/// and child 2 the stripe background. The clone is added to the grid before it is activated.
	/// </summary>
	void SpawnPropertyItem(UIGrid parentGrid, string name, string value, bool showBg)
	{
		var item = GameObject.Instantiate(m_BasicPropertyItem, Vector3.zero, Quaternion.identity) as GameObject;
		item.transform.GetChild(0).GetComponent<UILabel>().text = name;
		item.transform.GetChild(1).GetComponent<UILabel>().text = value;
		item.transform.GetChild(2).gameObject.SetActive(showBg);
		
		parentGrid.AddChild(item.transform);
		item.SetActive(true);
	}
	
	#endregion
	
	#region 升级画面
	
	/// <summary>
	/// Manual level-up is refused with a hint while auto-levelling runs. When CanLevelUp fails, it
	/// shows its own hint or guide window.
	/// </summary>
	void OnLevelUpBtnClick(GameObject go)
	{
		if(m_AutoShengJi)
		{
			Super.HintMainText(Localization.Get("STR_ZIDONGSHENGJIZHONGJIN503"));
			return;
		}
		
		if(CanLevelUp(m_CurSelectIconItem))
		{
			ShiPinManager.RequestShengJi(Global.Data.RoleID, m_CurSelectIconItem.Index);
		}
	}
	
	/// <summary>
	/// Toggles auto-levelling on or off.
	/// </summary>
	void OnAutoLevelUpBtnClick(GameObject go)
	{
		if(m_AutoShengJi)
		{
			StopAutoShengJi();
		}else
		{
			StartAutoShengJi();
		}
	}
	/// <summary>
	/// Once-only guard for InitShengJiPanelComponent; it is the same object as m_LevelUpPanel.
	/// </summary>
	GameObject m_ShengJiObjPanel;
	protected TMButton m_LevelUpBtn;
	protected TMButton m_AutoLevelUpBtn;
	protected UILabel m_goldValue;
	protected UILabel m_PetLevelLeft;
	protected UILabel m_PetLevelRight;
	protected UILabel m_lingJingValue;
	protected UILabel m_MaxLevel;
	protected GameObject m_ShengJiPropertyItem;
	protected GameObject m_NotLevelAll;
	protected GameObject m_LevelAll;
	protected GameObject m_LevelUpOther;
	protected GameObject m_LevelEffect;
	protected GameObject m_LevelUpCost;
	
	protected UIGrid m_LevelCostGrid;
	protected UIGrid m_LevelItemGrid;
	
	void InitShengJiPanelComponent(GameObject PanelObj)
	{
		if(m_ShengJiObjPanel)
		{
			return;
		}
		m_ShengJiObjPanel = PanelObj;
		
		m_LevelUpBtn = GetTMButton(n_LevelUpBtn, PanelObj);
		m_AutoLevelUpBtn = GetTMButton(n_AutoLevelUpBtn, PanelObj);
		m_goldValue = GetLabel(n_goldValue, PanelObj);
		m_PetLevelLeft = GetLabel(n_PetLevelLeft, PanelObj);
		m_PetLevelRight = GetLabel(n_PetLevelRight, PanelObj);
		m_lingJingValue = GetLabel(n_lingJingValue, PanelObj);
		m_MaxLevel = GetLabel(n_MaxLevel, PanelObj);
		m_ShengJiPropertyItem = GetGameObject(n_ShengJiPropertyItem, PanelObj);
		m_NotLevelAll = GetGameObject(n_NotLevelAll, PanelObj);
		m_LevelAll = GetGameObject(n_LevelAll, PanelObj);
		m_LevelUpOther = GetGameObject(n_LevelUpOther, PanelObj);
		m_LevelEffect = GetGameObject(n_LevelEffect, PanelObj);
		m_LevelUpCost = GetGameObject(n_LevelUpCost, PanelObj);
		m_LevelCostGrid = GetGrid(n_LevelCostGrid, PanelObj);
		m_LevelItemGrid = GetGrid(n_LevelItemGrid, PanelObj);
		
		m_LevelUpBtn.MouseLeftButtonUp = OnLevelUpBtnClick;
        m_AutoLevelUpBtn.MouseLeftButtonUp = OnAutoLevelUpBtnClick;
	}
	
    
	 
    /// <summary>
    /// Shows or hides the red point on both level-up buttons. RefreshShengJiUI calls it with the
    /// selected item's CanLevelUp result.
    /// </summary>
    public void ShengJiRedPoint(bool IsActive)
    {
        m_LevelUpBtn.transform.Find("RedPoint").gameObject.SetActive(IsActive);
        m_AutoLevelUpBtn.transform.Find("RedPoint").gameObject.SetActive(IsActive);
    }
    
	/// <summary>
	/// Turns ShiPinManager.LevelUpCondition into a yes/no and gives feedback as a side effect.
	/// MaxLevel fails silently, the role-level cap shows a hint, and missing JinBi or
	/// PowderOfOrnament opens the matching guide window. Any other condition returns false. The
	/// auto-level ticker calls this too, so the first failing tick shows the feedback and then
	/// stops the timer.
	/// </summary>
	bool CanLevelUp(ShiPinIconItem iconItem)
	{
		if(iconItem == null || iconItem.goodsData == null)
		{
			return false;
		}

		ShiPinManager.LevelUpCondition shiPinCondition = ShiPinManager.CanLevelUp(iconItem.goodsData);
		switch(shiPinCondition)
		{
			case ShiPinManager.LevelUpCondition.CanLevelUp:
				return true;
				
			case ShiPinManager.LevelUpCondition.MaxLevel:
				
				return false;
				
			case ShiPinManager.LevelUpCondition.CanNotMaxThanRoleLv:
				Super.HintMainText(Localization.Get("STR_RENWUDENGJIXIANZHI486"));
				return false;
				
			case ShiPinManager.LevelUpCondition.NeedJinBi:
				
				Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
				
				return false;
				
			case ShiPinManager.LevelUpCondition.NeedPowderOfOrnament:
				
				Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedShiPinFenMo);
				
				return false;
		}

		return false;
	}
	
	/// <summary>
	/// Compares Forge_level with ShiPinManager.GetMaxLevel; reaching or passing the maximum counts
	/// as max.
	/// </summary>
	bool CheckMaxLevel(ShiPinIconItem iconItem)
	{
		return iconItem.goodsData.Forge_level >= ShiPinManager.GetMaxLevel();
	}
	
	/// <summary>
	/// Does nothing until the ShengJi panel has been initialised, because StopAutoShengJi can run
	/// from Close or a slot switch before that panel was ever opened. While auto runs, the auto
	/// button shows the other of its two localized texts and the manual button is disabled.
	/// </summary>
	void RefreshShengJiUIBtn()
	{
		if(m_ShengJiObjPanel == null)
		{
			return;
		}
		
		if(m_AutoShengJi)
		{
			m_AutoLevelUpBtn.Label.text = Localization.Get("STR_QUXIAOTISHENG5626");
			m_LevelUpBtn.isEnabled = false;
		}else
		{
			m_AutoLevelUpBtn.Label.text = Localization.Get("STR_ZIDONGTISHENG232");
			m_LevelUpBtn.isEnabled = true;
		}
	}
	
	/// <summary>
	/// Shows the level step for the selected item: the current level, the next level with its
	/// costs, and one row per property with current and next-level values. At max level it stops
	/// auto-levelling, hides the Sprite under the level labels' parent, centres the single level
	/// label at x 155, and lists only current values.
	/// </summary>
	void RefreshShengJiUI(ShiPinIconItem iconItem)
	{
		InitShengJiPanelComponent(m_LevelUpPanel);
		RefreshShengJiUIBtn();
		ShengJiRedPoint(ShiPinManager.CanLevelUp(m_CurSelectIconItem.goodsData) == ShiPinManager.LevelUpCondition.CanLevelUp);
        if(iconItem.shiPinIconData.state != ShiPinIconItem.ShiPinIconState.EQUIPED)
		{
			m_EmptyObj.SetActive(true);
			m_ShengJiObjPanel.SetActive(false);
		}else
		{
			m_EmptyObj.SetActive(false);
			m_ShengJiObjPanel.SetActive(true);
			
			int curLevel = iconItem.goodsData.Forge_level;
			bool isMaxLevel = CheckMaxLevel(iconItem);
			
			m_PetLevelLeft.text = Global.SetLevel(curLevel, true, true);
			
			if(isMaxLevel)
			{
				StopAutoShengJi();
				
				m_LevelAll.SetActive(true);
				m_NotLevelAll.SetActive(false);
				
				m_PetLevelLeft.transform.parent.Find("Sprite").gameObject.SetActive(false);
				m_PetLevelRight.text = string.Empty;
				
				m_PetLevelLeft.pivot = UIWidget.Pivot.Center;

				m_PetLevelLeft.transform.localPosition = new Vector3(155 ,0, 0);
			}else
			{
				m_LevelAll.SetActive(false);
				m_NotLevelAll.SetActive(true);
				
				m_PetLevelLeft.transform.parent.Find("Sprite").gameObject.SetActive(true);
				// The next level is curLevel + 1, and its ShiPinLevelVO row supplies CostJinBi and
				// LingWenCost.
				m_PetLevelRight.text = Global.SetLevel(curLevel + 1, true, true);
				m_PetLevelLeft.pivot = UIWidget.Pivot.Left;
				
				m_PetLevelLeft.transform.localPosition = Vector3.zero;
				
				ShiPinLevelVO cueLevelVO = ShiPinLevelVO.GetDataByID(curLevel + 1);
				
				// A shortfall in either cost prefixes that cost with a color tag. Mathf.Max shows
				// a negative table cost as 0.
				long ownMoneyNum = Global.GetRoleOwnNumByCostType(8);
				if(ownMoneyNum < cueLevelVO.CostJinBi)
				{
					m_goldValue.text = "[F94F4F]" + Mathf.Max(0, cueLevelVO.CostJinBi) + "";
				}else
				{
					m_goldValue.text = Mathf.Max(0, cueLevelVO.CostJinBi) + "";
				}
				
				long ownFenMoNum = Global.GetRoleOwnNumByCostType(132);
				if(ownFenMoNum < cueLevelVO.LingWenCost)
				{
					m_lingJingValue.text = "[F94F4F]" + Mathf.Max(0,cueLevelVO.LingWenCost) + "";
				}else
				{
					m_lingJingValue.text = Mathf.Max(0,cueLevelVO.LingWenCost) + "";
				}
			}
			
			m_LevelItemGrid.Clear();
			ShiPinShuXingVO shuXingVO = ShiPinShuXingVO.GetDataByID(iconItem.goodsData.GoodsID);
			
			DictionaryView<string, List<float>> curPropertyDic = ShiPinManager.GetVOAllProperty(shuXingVO, 
			                                                                                    iconItem.goodsData.Forge_level, iconItem.goodsData.AppendPropLev, iconItem.goodsData.Jewellist);
			// Next-level values are looked up with the keys of the current dictionary, so every
			// current property must also exist at Forge_level + 1. At max level, the next
			// dictionary is built but never read.
			DictionaryView<string, List<float>> nextPropertyDic = ShiPinManager.GetVOAllProperty(shuXingVO, 
			                                                                                     iconItem.goodsData.Forge_level + 1, iconItem.goodsData.AppendPropLev, iconItem.goodsData.Jewellist);
			
			if(curPropertyDic != null && curPropertyDic.Count > 0)
			{
				var curPropertyIt = curPropertyDic.GetEnumerator();
				while(curPropertyIt.MoveNext())
				{
					var roleTipVO = RoleTipVO.GetVoByZiDuan(curPropertyIt.Current.Key);
					if(roleTipVO == null)
						continue;
					
					string showLeftValue = string.Empty;
					string showRightValue = string.Empty;
					
					// One value shows as a single number or percentage, two values as a range.
					// Below max, the left label holds the current value and the right label the
					// next value inside a color tag. At max, the left label stays empty, so
					// BuildShengJiPropertyItem hides the row's Sprite.
					if(curPropertyIt.Current.Value.Count == 1)
					{
						if(RoleTipVO.IsInt(roleTipVO))
						{
							if(!isMaxLevel)
							{
								showLeftValue = string.Format("{0}", (int)curPropertyIt.Current.Value[0]);
								showRightValue = string.Format("[7AE47A]{0}[-]", (int)nextPropertyDic[curPropertyIt.Current.Key][0]);
							}else
							{
								showRightValue = string.Format("{0}", (int)curPropertyIt.Current.Value[0]);
							}
						}else
						{
							if(!isMaxLevel)
							{
								showLeftValue = string.Format("{0}%", (curPropertyIt.Current.Value[0] * 100).ToString("f2"));
								showRightValue = string.Format("[7AE47A]{0}%", (nextPropertyDic[curPropertyIt.Current.Key][0] * 100).ToString("f2"));
							}else
							{
								showRightValue = string.Format("{0}%", (curPropertyIt.Current.Value[0] * 100).ToString("f2"));
							}
						}
						
					}else
					{
						if(RoleTipVO.IsInt(roleTipVO))
						{
							if(!isMaxLevel)
							{
								showLeftValue = string.Format("{0}-{1}", (int)curPropertyIt.Current.Value[0],
								                              	(int)curPropertyIt.Current.Value[1]);
								showRightValue = string.Format("[7AE47A]{0}-{1}", (int)nextPropertyDic[curPropertyIt.Current.Key][0],
								                               	(int)nextPropertyDic[curPropertyIt.Current.Key][1]);
							}else
							{
								showRightValue = string.Format("{0}-{1}", (int)curPropertyIt.Current.Value[0],
								                              	(int)curPropertyIt.Current.Value[1]);
							}
						}else
						{
							if(!isMaxLevel)
							{
								showLeftValue = string.Format("{0}%-{1}%", (curPropertyIt.Current.Value[0] * 100).ToString("f2"),
								                              	(curPropertyIt.Current.Value[1] * 100).ToString("f2"));
								showRightValue = string.Format("[7AE47A]{0}%-{1}%", (nextPropertyDic[curPropertyIt.Current.Key][0] * 100).ToString("f2"),
								                              	(nextPropertyDic[curPropertyIt.Current.Key][1] * 100).ToString("f2"));
							}else
							{
								showRightValue = string.Format("{0}%-{1}%", (curPropertyIt.Current.Value[0] * 100).ToString("f2"),
								                              	(curPropertyIt.Current.Value[1] * 100).ToString("f2"));
							}
						}
					}
					
					GameObject propertyObj = BuildShengJiPropertyItem(m_LevelItemGrid.gameObject, roleTipVO.Name, showLeftValue, showRightValue);
				}
				m_LevelItemGrid.Reposition();
			}
		}
	}
	
	/// <summary>
	/// Instantiates one ShengJi comparison row. The template needs children named ShuXingStatic,
	/// LeftShuXingValue, RightShuXingValue and Sprite.
	/// </summary>
	GameObject BuildShengJiPropertyItem(GameObject parent, string name, string leftVal, string rightVal)
	{
		var root = NGUITools.AddChild(parent, m_ShengJiPropertyItem);
		root.SetActive(true);
		UILabel nameLb = root.transform.Find("ShuXingStatic").GetComponent<UILabel>();
		UILabel leftLb = root.transform.Find("LeftShuXingValue").GetComponent<UILabel>();
		UILabel rightLb = root.transform.Find("RightShuXingValue").GetComponent<UILabel>();
		
		nameLb.text = name;
		leftLb.text = leftVal;
		if(string.IsNullOrEmpty(leftVal))
		{
			root.transform.Find("Sprite").gameObject.SetActive(false);
		}
		rightLb.text = rightVal;
		
		return root;
	}
	
	/// <summary>
	/// True while auto-levelling. RefreshShiPinUIBtn and RefreshShengJiUIBtn read it to disable
	/// buttons.
	/// </summary>
	bool m_AutoShengJi = false;
	/// <summary>
	/// Created by the first StartAutoShengJi and reused afterwards; StopAutoShengJi stops it but
	/// keeps the instance.
	/// </summary>
	TimerCounter m_AutoShengJiTimer;
	
	/// <summary>
	/// Every 0.5 s of real time, the ticker runs CanLevelUp on whichever slot is selected at that
	/// moment. It sends a level-up request on success and stops on the first failure. The timer
	/// advances only through Update_ShengJi. After starting, the slot buttons and the manual
	/// level-up button are disabled.
	/// </summary>
	void StartAutoShengJi()
	{
		m_AutoShengJi = true;
		
		if(m_AutoShengJiTimer == null)
		{
			m_AutoShengJiTimer = new TimerCounter();
			m_AutoShengJiTimer.Interval = 0.5f;
			m_AutoShengJiTimer.IsRealTime = true;
			m_AutoShengJiTimer.IsCycle = true;
			m_AutoShengJiTimer.ticker = (object e)=>{
				if(CanLevelUp(m_CurSelectIconItem))
				{
					ShiPinManager.RequestShengJi(Global.Data.RoleID, m_CurSelectIconItem.Index);
				}else
				{
					StopAutoShengJi();
				}
			};
		}
		m_AutoShengJiTimer.Reset();
		m_AutoShengJiTimer.Start();
		
		RefreshShiPinUIBtn(m_CurSelectIconItem, m_AutoShengJi);
		RefreshShengJiUIBtn();
	}
	
	void Update_ShengJi(float deltaTime)
	{
		if(m_AutoShengJiTimer != null)
		{
			m_AutoShengJiTimer.Update();
		}
	}
	
	/// <summary>
	/// Also works before any timer exists; it still clears the flag and re-enables the buttons.
	/// Called on a slot switch, a tab change, reaching max level, and Close.
	/// </summary>
	public void StopAutoShengJi()
	{
		m_AutoShengJi = false;

		if(m_AutoShengJiTimer != null)
		{
			m_AutoShengJiTimer.Stop();
		}
		
		RefreshShiPinUIBtn(m_CurSelectIconItem, m_AutoShengJi);
		RefreshShengJiUIBtn();
	}
	
	/// <summary>
	/// Places the level-up effect at (-420, -10, 0) and hides it again after 0.5 s. If the effect
	/// is already showing, it is deactivated first so that activation happens anew. Does nothing
	/// until the ShengJi panel has been initialised.
	/// </summary>
	public void PlayLevelUpSucessEffect()
	{
		if(m_LevelEffect!=null)
		{
			m_LevelEffect.transform.localPosition = new Vector3(-420,-10,0);
			if(m_LevelEffect.activeSelf)
			{
				m_LevelEffect.SetActive(false);
			}
			m_LevelEffect.SetActive(true);
			UIHelper.DelayInvoke(0.5f, (object s, EventArgs e)=>{
				m_LevelEffect.SetActive(false);
			});
		}
	}

	#endregion
	
	#region  升星界面
	
	/// <summary>
	/// Uses the same gate as level-up. CanGradeUp shows feedback on failure, and only success sends
	/// RequestShengXing for the selected slot's Index.
	/// </summary>
	void OnStarUpBtnClick(GameObject go)
	{
		if(CanGradeUp(m_CurSelectIconItem))
		{
			ShiPinManager.RequestShengXing(Global.Data.RoleID, m_CurSelectIconItem.Index);
		}
	}
	
	void OnAboutTipClick(GameObject go)
	{
		
	}
	
	protected TMButton m_StarUpBtn;
	protected TMButton m_AboutTip;
	protected UILabel m_StarLeftLab;
	protected UILabel m_StarRightLab;
	protected UILabel m_shengXingGoldValue;
	protected GameObject m_NotStarUpAll;
	protected GameObject m_StarUpAll;
	protected GameObject m_StarBasicItem;
	protected GameObject m_StarBasicPropertyItem;
	protected UITable m_EffectGrid;
	protected UIGrid m_ShiPinCostGoodsGrid;
	
	/// <summary>
	/// Once-only guard for InitJinJiePanelComponent; it is the same object as m_ShengXingPanel.
	/// </summary>
	GameObject m_JinJieObjPanel;
	
	void InitJinJiePanelComponent(GameObject PanelObj)
	{
		if(m_JinJieObjPanel)
		{
			return;
		}
		m_JinJieObjPanel = PanelObj;
		
		m_StarUpBtn = GetTMButton(n_StarUpBtn, PanelObj);
        m_AboutTip = GetTMButton(n_AboutTip, PanelObj);
        m_StarLeftLab = GetLabel(n_StarLeftLab, PanelObj);
        m_StarRightLab = GetLabel(n_StarRightLab, PanelObj);
        m_shengXingGoldValue = GetLabel(n_shengXingGoldValue, PanelObj);
		m_NotStarUpAll = GetGameObject(n_NotStarUpAll, PanelObj);
		m_StarUpAll = GetGameObject(n_StarUpAll, PanelObj);
		m_StarBasicItem = GetGameObject(n_StarBasicItem, PanelObj);
		m_StarBasicPropertyItem = GetGameObject(n_StarBasicPropertyItem, PanelObj);
        m_EffectGrid = GetTable(n_EffectGrid, PanelObj);
		m_ShiPinCostGoodsGrid = GetGrid(n_ShiPinCostGoodsGrid, PanelObj);
		
		m_StarUpBtn.MouseLeftButtonUp = OnStarUpBtnClick;
		m_AboutTip.MouseLeftButtonUp = OnAboutTipClick;
	}
	
    public void ShengXingRedPoint(bool IsActive)
    {
        m_StarUpBtn.transform.Find("RedPoint").gameObject.SetActive(IsActive);
    }
    
	/// <summary>
	/// Turns ShiPinManager.GradeUpCondition into a yes/no. MaxGrade fails silently, NeedJinBi opens
	/// the JinBi guide, and NeedGoods opens the guide for the sysTip value returned alongside the
	/// condition. Any other condition returns false.
	/// </summary>
	bool CanGradeUp(ShiPinIconItem iconItem)
	{
		if(iconItem == null || iconItem.goodsData == null)
		{
			return false;
		}
		
		int sysTip = 0;
		ShiPinManager.GradeUpCondition shiPinCondition = ShiPinManager.CanGradeUp(iconItem.goodsData, out sysTip);
		switch(shiPinCondition)
		{
			case ShiPinManager.GradeUpCondition.CanGradeUp:
				return true;
				
			case ShiPinManager.GradeUpCondition.MaxGrade:
				
				return false;
				
			case ShiPinManager.GradeUpCondition.NeedJinBi:
				
				Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
				
				return false;
				
			case ShiPinManager.GradeUpCondition.NeedGoods:
				
				Super.ShowGuideWindow(sysTip);
				
				return false;
		}

		return false;
	}
	
	bool CheckMaxJieShu(ShiPinIconItem iconItem)
	{
		return iconItem.goodsData.AppendPropLev >= ShiPinManager.GetMaxJieShu(iconItem.goodsData.GoodsID);
	}
	
	/// <summary>
	/// Shows the grade step of the selected item: the current Grow, the next Grow with its money
	/// and goods costs, and then every grade's bonuses, with unreached grades greyed. The grade
	/// list comes from the item's JinJie ID, and its last index is the top grade.
	/// </summary>
	void RefreshJinJieUI(ShiPinIconItem iconItem)
	{
		InitJinJiePanelComponent(m_ShengXingPanel);
		ShengXingRedPoint(ShiPinManager.CanGradeUp(m_CurSelectIconItem.goodsData));
		if(iconItem.shiPinIconData.state != ShiPinIconItem.ShiPinIconState.EQUIPED)
		{
			m_EmptyObj.SetActive(true);
			m_JinJieObjPanel.SetActive(false);
		}else
		{
			m_EmptyObj.SetActive(false);
			m_JinJieObjPanel.SetActive(true);
			
			int curJieShu = iconItem.goodsData.AppendPropLev;
			int jinJieID = ShiPinShuXingVO.GetJinJieID(iconItem.goodsData.GoodsID);
			ShiPinJinJieVO curStarVO = ShiPinJinJieVO.GetDataByID(jinJieID, curJieShu);
			
			// Grow is a fraction multiplied by 100 for display, so 0.15 is passed to the format as
			// 15.
			m_StarLeftLab.text = string.Format(Localization.Get("STR_CHENGCHANGLV504"), curStarVO.Grow * 100);
			
			ListView<ShiPinJinJieVO> dataList = ShiPinJinJieVO.GetDataListByJinJieID(jinJieID);
			// The item is at max grade when curJieShu reaches the last list index. With 6 entries,
			// grade 5 is the top, and the next-step side is hidden.
			if(curJieShu >= dataList.Count - 1)
			{
				
				m_StarUpAll.SetActive(true);
				m_NotStarUpAll.SetActive(false);
				
				m_StarLeftLab.transform.localPosition = Vector3.zero;
				m_StarLeftLab.transform.parent.Find("Sprite").gameObject.SetActive(false);
				
				m_StarRightLab.text = string.Empty;
			}else
			{
				m_StarUpAll.SetActive(false);
				m_NotStarUpAll.SetActive(true);
				ShiPinJinJieVO nextStarVO = ShiPinJinJieVO.GetDataByID(jinJieID, curJieShu + 1);

				m_StarLeftLab.transform.localPosition = new Vector3(-107, 0 ,0);
				m_StarLeftLab.transform.parent.Find("Sprite").gameObject.SetActive(true);
				m_StarRightLab.text = string.Format("{0}%", nextStarVO.Grow * 100);
				m_shengXingGoldValue.text = Mathf.Max(0, nextStarVO.MoneyCost).ToString();
				
				m_ShiPinCostGoodsGrid.Clear();
				// Creates one icon per CostGoods entry, keyed by goods ID with the needed count as
				// the value. Clicking an icon shows the item tip when the player has enough, and
				// otherwise opens the guide window for that goods ID.
				var costGoodsItEnu = nextStarVO.CostGoods.GetEnumerator();
				while(costGoodsItEnu.MoveNext())
				{
					GoodsData goodsData = new GoodsData();
					goodsData.GoodsID = costGoodsItEnu.Current.Key;
					goodsData.NeedCount = costGoodsItEnu.Current.Value;
					
					// gd and icon are declared inside the loop body, so each click handler keeps
					// its own goods and icon.
					GoodsData gd = goodsData;
					GoodsIcon icon = GetGoodsIcon(gd);
					icon.NeedGoodsCount = costGoodsItEnu.Current.Value;
					icon.SetPartent(m_ShiPinCostGoodsGrid.transform);
					icon.OnMouseButtonUp = (GameObject e)=>{
						if(icon.IsNeedEnough)
						{
							TMTools.ShowTip((IGoodTipSender)icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, gd, true, null, true, true);
						}else
						{
							Super.ShowGuideWindow(gd.GoodsID);
						}
					};
				}
				
				// repositionNow leaves the layout to the grid's next update instead of positioning
				// the icons immediately.
				m_ShiPinCostGoodsGrid.repositionNow = true;
			}
			
			m_EffectGrid.Clear();
			bool isGray = false;
			// Rows start at index 1, so entry 0 gets no row. Entries above the current grade are
			// grey: with curJieShu 2 and 6 entries, rows 1-2 are normal and rows 3-5 are grey.
			for(int i = 1; i < dataList.Count; i ++)
			{
				isGray = i > curJieShu;
				
				ShiPinJinJieVO jinJieVO = dataList[i];
				BuildJinJiePropertyItem(m_StarBasicItem, m_StarBasicPropertyItem, m_EffectGrid.gameObject, jinJieVO, isGray);
			}
			
			m_EffectGrid.Reposition();
			// After repositioning, a collider is fitted to the table's widgets and the enclosing
			// scroll view is reset to its start.
			NGUITools.AddWidgetCollider(m_EffectGrid.gameObject, false);
			NGUITools.FindInParents<UIScrollView>(m_EffectGrid.gameObject).ResetPosition();
		}
	}
	
	/// <summary>
	/// Builds one grade row from baseItem: a +JieShu title whose gradient and first child depend on
	/// isGray, and a Grid child filled with one basePropertyItem copy per JinJiePropertyDic entry.
	/// Values are single floats, shown as integers or two-decimal percentages and wrapped in color
	/// tags closed by [-].
	/// </summary>
	GameObject BuildJinJiePropertyItem(GameObject baseItem, GameObject basePropertyItem ,GameObject parent, ShiPinJinJieVO vo, bool isGray)
	{
		var root = NGUITools.AddChild(parent, baseItem);
		root.SetActive(true);
		UILabel itemTitleLb = root.transform.Find("TitleObj/TitleLb").GetComponent<UILabel>();
		
		string symbolColor = !isGray ? "[FFF9A3]" : "[8E8E8F]";
		string nameColor = !isGray ? "[8DACC8]" : "[8E8E8F]";
		string valueColor = !isGray ? "[FFFFFF]" : "[8E8E8F]";
		
		itemTitleLb.text = string.Format("+{0}", vo.JieShu);
		
		Transform symbolObj = null;
		if(itemTitleLb.transform.childCount > 0)
		{
			symbolObj = itemTitleLb.transform.GetChild(0);
		}
		
		if(isGray)
		{
			itemTitleLb.gradientTop = TMUITool.HexToColorEx(0x8E8E8F);
			itemTitleLb.gradientBottom = TMUITool.HexToColorEx(0x8E8E8F);
			
			if(symbolObj != null)
			{
				symbolObj.gameObject.SetActive(false);
			}
		}else
		{
			itemTitleLb.gradientTop = TMUITool.HexToColorEx(0xFFFFFF);
			itemTitleLb.gradientBottom = TMUITool.HexToColorEx(0xFFF9A3);
			
			if(symbolObj != null)
			{
				symbolObj.gameObject.SetActive(true);
			}
		}
		UIGrid propertyGrid = root.transform.Find("Grid").GetComponent<UIGrid>();
		
		propertyGrid.Clear();
		var propertyDic = vo.JinJiePropertyDic;
		if(propertyDic != null)
		{
			var enu = propertyDic.GetEnumerator();
			while (enu.MoveNext())
			{
				var roleTipVO = RoleTipVO.GetVoByZiDuan(enu.Current.Key);
				if(roleTipVO == null)
				{
					continue;
				}
				GameObject propertyItem = NGUITools.AddChild(propertyGrid.gameObject, basePropertyItem);
				propertyItem.SetActive(true);
				
				var nameLb = propertyItem.transform.Find("ShuXingStatic").GetComponent<UILabel>();
				nameLb.text = nameColor + roleTipVO.Name + "[-]";
				var valueLb = propertyItem.transform.Find("ShuXingValue").GetComponent<UILabel>();
				if(RoleTipVO.IsInt(roleTipVO))
				{
					valueLb.text = valueColor + (int)enu.Current.Value + "[-]";
				}else
				{
					valueLb.text = valueColor + (enu.Current.Value * 100).ToString("f2") + "%[-]";
				}
			}
		}
		
		propertyGrid.Reposition();
		
		return root;
	}
	
	/// <summary>
	/// Opens the grade-up result window only when the hole's item is the selected one (same
	/// database Id) and its property table exists. Entry 1 shows the change from grade nGrade-1 to
	/// nGrade. Entries from 2 onward compare each property at the old and new grade, both at the
	/// hole's nLevel and without random attributes. A property missing at the old grade shows as 0,
	/// for example 0-0 for a range.
	/// </summary>
	public void OnGradeUpSucessEffect(SOrnamentSys_HoleInfo holeInfo)
	{
		if(m_CurSelectIconItem == null || holeInfo == null)
		{
			return;
		}
		
		if(m_CurSelectIconItem.goodsData.Id != holeInfo.ItemInfo.nDBID)
		{
			return;
		}
		
		ShiPinShuXingVO shuxingVo = ShiPinShuXingVO.GetDataByID(m_CurSelectIconItem.goodsData.GoodsID);
		if(shuxingVo == null)
		{
			return;
		}
		
		TMUITool.UI(E_UIWindows_Type.E_UIWindows_GrapeUpSuccess, true, false, false, true);
		
		GradeUpSuccessLogic gus = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GrapeUpSuccess) as GradeUpSuccessLogic;
		if(gus != null)
		{
			DictionaryView<int, GradeUpData> grapeList = new DictionaryView<int, GradeUpData>();
			
			grapeList.Add(1, new GradeUpData(1, 
				(holeInfo.ItemInfo.nGrade - 1) +  Localization.Get("STR_JIE5086"), holeInfo.ItemInfo.nGrade + Localization.Get("STR_JIE5086"), string.Empty));
			
			int index = 2;
			DictionaryView<string, List<float>> curPropertyDic = ShiPinManager.GetVOAllProperty(shuxingVo, holeInfo.ItemInfo.nLevel, holeInfo.ItemInfo.nGrade - 1, string.Empty);
			DictionaryView<string, List<float>> nextPropertyDic = ShiPinManager.GetVOAllProperty(shuxingVo, holeInfo.ItemInfo.nLevel, holeInfo.ItemInfo.nGrade, string.Empty);
			if(nextPropertyDic != null && nextPropertyDic.Count > 0)
			{
				var it = nextPropertyDic.GetEnumerator();
				while(it.MoveNext())
				{
					var roleTipVO = RoleTipVO.GetVoByZiDuan(it.Current.Key);
					if(roleTipVO == null)
					{
						continue;
					}
					
					if(it.Current.Value == null)
					{
						continue;
					}
					
					string leftValue = string.Empty;
					string rightValue = string.Empty;
					
					// Two values make a range and one a single value; any other count leaves both
					// sides empty.
					if(it.Current.Value.Count == 2)
					{
						if(RoleTipVO.IsInt(roleTipVO))
						{
							if(curPropertyDic.ContainsKey(it.Current.Key))
							{
								leftValue = string.Format("{0}-{1}", (int)curPropertyDic[it.Current.Key][0], (int)curPropertyDic[it.Current.Key][1]);
							}else
							{
								leftValue = string.Format("{0}-{1}", 0, 0);
							}
							
							rightValue = string.Format("{0}-{1}", (int)it.Current.Value[0], (int)it.Current.Value[1]);
						}else
						{
							if(curPropertyDic.ContainsKey(it.Current.Key))
							{
								leftValue = string.Format("{0}%-{1}%", (curPropertyDic[it.Current.Key][0] * 100).ToString("f2"), (curPropertyDic[it.Current.Key][1] * 100).ToString("f2"));
							}else
							{
								leftValue = string.Format("{0}%-{1}%", 0, 0);
							}
							
							rightValue = string.Format("{0}%-{1}%", (it.Current.Value[0] * 100).ToString("f2"), (it.Current.Value[1] * 100).ToString("f2"));
						}
					}else if(it.Current.Value.Count == 1)
					{
						if(RoleTipVO.IsInt(roleTipVO))
						{
							if(curPropertyDic.ContainsKey(it.Current.Key))
							{
								leftValue = string.Format("{0}", (int)curPropertyDic[it.Current.Key][0]);
							}else
							{
								leftValue = string.Format("{0}", 0);
							}
							
							rightValue = string.Format("{0}", (int)it.Current.Value[0]);
						}else
						{
							if(curPropertyDic.ContainsKey(it.Current.Key))
							{
								leftValue = string.Format("{0}%", (curPropertyDic[it.Current.Key][0] * 100).ToString("f2"));
							}else
							{
								leftValue = string.Format("{0}%", 0);
							}
							
							rightValue = string.Format("{0}%", (it.Current.Value[0] * 100).ToString("f2"));
						}
					}
					
					// Keys count up from 2 in the order the new-grade properties are enumerated.
					// The new value and the property name each carry a color tag.
					grapeList.Add(index ++, new GradeUpData(2, leftValue, "[7AE47AFF]" + rightValue +"[-]", "[adbac8]" + roleTipVO.Name +"[-]"));
				}
			}
			
			gus.ShowData(string.Empty,grapeList,0);
		}
	}
	#endregion
}
