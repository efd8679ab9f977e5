/*
 * Shows another player's holy shield in a full-screen rank window. SetParam stores a string array,
 * Open creates a fresh HolyShieldData and loads the UI, and InitializeComponent finds the widgets
 * and calls InitModel. InitModel reads the shield ID from the fourth array element and fetches its
 * record. It then fills the combat-power label, the star row, two attribute grids, the title and
 * the level text, and starts an asynchronous model load. The load callback parents the finished
 * model under the model widget and starts its animation. shieldsData must be set before
 * InitializeComponent runs, and Close disposes holyData so each opening starts from a new one.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankOtherHolyShieldUILogic : AldaRix.UIEngine.SelroRel
{

	protected const string n_jiantou = "jiantou";
	protected const string n_txtbak = "txtbak";
	protected const string n_AttributeName = "AttributeName";
	protected const string n_AttributeLabel = "AttributeLabel";
	protected const string n_AttributeAddLabel = "AttributeAddLabel";
	protected const string n_HolyShieldModel = "HolyShieldModel";
	protected const string n_TitleLabel = "TitleLabel";
	protected const string n_LevelValue_Label = "LevelValue_Label";
	protected const string n_StarsObj = "StarsObj";
	protected const string n_StarAttributeGrid = "StarAttributeGrid";
	protected const string n_LevelAttributeGrid = "LevelAttributeGrid";
	protected const string n_Attribute = "Attribute";
	protected const string n_Attribute1 = "Attribute1";
	protected const string n_Attribute2 = "Attribute2";
	protected const string n_ZhanDouLiValueLabel = "ZhanDouLiValueLabel";

	// Components	
	protected UnityEngine.GameObject m_HolyShieldModel;
	protected UILabel m_TitleLabel;
	protected UILabel m_LevelValue_Label;
	protected UIGrid m_StarsObj;
	protected UIGrid m_StarAttributeGrid;
	protected UIGrid m_LevelAttributeGrid;
	protected UnityEngine.GameObject m_Attribute;
	protected UILabel m_Attribute1;
	protected UILabel m_Attribute2;
	protected UILabel m_ZhanDouLiValueLabel;

	public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
	{
		return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_Rank_OtherHolyShield;
	}
	
	public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
	{
		return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}

	/// <summary>
	/// Each widget is found by name before InitModel reads it, and the model container is activated
	/// so the 3D view can show.
	/// </summary>
	protected override void InitializeComponent(bool bSuccess)
	{
		m_HolyShieldModel = GetGameObject(n_HolyShieldModel);
		m_HolyShieldModel.SetActive(true);
		m_LevelValue_Label = GetLabel(n_LevelValue_Label);
		m_TitleLabel = GetLabel(n_TitleLabel);
		m_StarsObj = GetGrid(n_StarsObj);
		m_StarAttributeGrid = GetGrid(n_StarAttributeGrid);
		m_LevelAttributeGrid = GetGrid(n_LevelAttributeGrid);
		m_Attribute = GetGameObject(n_Attribute);
		m_Attribute1 = GetLabel(n_Attribute1);
		m_Attribute2 = GetLabel(n_Attribute2);
		m_ZhanDouLiValueLabel = GetLabel(n_ZhanDouLiValueLabel);
		InitModel();
	}

	private void InitModel()
	{
		// The two header labels are set before the null checks, so they show localized text even
		// when no shield data is available.
		m_Attribute1.text = TMUITool.GetStringByLocalization("STR_HOLYSHIELD_BASEATTRIBUTE");
		m_Attribute2.text = TMUITool.GetStringByLocalization("STR_HOLYSHIELD_NEXTATTRIBUTE");
		if (holyData == null)
		{
			return;
		}
		if (shieldsData == null)
		{
			return;
		}
		// The ID comes from index 3 of the array passed to SetParam: a shorter array throws
		// IndexOutOfRangeException, and non-numeric text throws FormatException. The ID is kept in
		// a field for RefreshModel.
		holyShieldID = int.Parse(shieldsData[3]);
		
		// Both grid refreshes below pass the same level and star; RefreshAttributeList decides
		// which list each grid gets by comparing grid names.
		HolyShieldVO holyVo = holyData.GetHolyShieldVO(holyShieldID);
		if (holyVo == null)
		{
			return;
		}
		//战斗力
		m_ZhanDouLiValueLabel.text = holyData.GetZhanLi(holyVo);
		//星级
		RefreshStar(holyVo);
		//星级属性
		RefreshAttributeList(m_StarAttributeGrid, holyVo.Level, holyVo.Star);
		//等级属性
		RefreshAttributeList(m_LevelAttributeGrid, holyVo.Level, holyVo.Star);
		//名称
		m_TitleLabel.text = holyVo.Name;
		//等级模板3d显示层
		holyData._Modal3DShow = m_HolyShieldModel.GetComponent<Modal3DShow>();
		//等级
		holyData.StringClear();
		// The shared StringBuilder on holyData is cleared before formatting and again after its
		// text is copied out, so no leftover text mixes in; the localized format gets level as
		// argument 0 and star as argument 1.
		holyData.sbr.AppendFormat(TMUITool.GetStringByLocalization("STR_RANK_STAR"), holyVo.Level, holyVo.Star);
		m_LevelValue_Label.text = holyData.sbr.ToString();
		// RefreshModel must run after holyData._Modal3DShow is assigned above, because it parents
		// the loader data to that component's object.
		holyData.StringClear();
		//模型
		RefreshModel();
	}

	/// <summary>
	/// Fills a grid with one row per attribute. If the grid's name matches the star grid's name it
	/// gets the base list, otherwise the upgrade list. Existing children are reused in order,
	/// surplus ones are hidden, and missing ones are cloned from the m_Attribute template. For
	/// example, with 5 children and 3 entries, children 3 and 4 are hidden; with 2 children and 4
	/// entries, two rows are added.
	/// </summary>
	public void RefreshAttributeList(UIGrid grid, int level, int star)
	{
		List<BaseAttributeData> baseAttributeDatas = null;
		if (grid.name == m_StarAttributeGrid.name)
		{
			baseAttributeDatas = holyData.GetBaseAttributeList(level, star);
		}
		else
		{
			baseAttributeDatas = holyData.GetUpGradeAttribute(level, star);
		}
		int cnt = grid.transform.childCount;
		//隐藏多余的
		if (cnt > baseAttributeDatas.Count)
		{
			for (int i = baseAttributeDatas.Count; i < cnt; i++)
			{
				Transform temp = grid.transform.GetChild(i);
				if (temp != null)
				{
					ShowHideTool.SetObjEnable(temp.gameObject, false);
				}
			}
		}
		int index = 0;
		foreach (BaseAttributeData data in baseAttributeDatas)
		{
			GameObject targetGameObj = null;
			if (index < cnt)
			{
				targetGameObj = grid.transform.GetChild(index).gameObject;
			}
			else
			{
				targetGameObj = NGUITools.AddChild(grid.gameObject, m_Attribute);
			}
			ShowHideTool.SetObjEnable(targetGameObj, true);
			
			// A null entry still has its row enabled but keeps its earlier texts; even indices (0,
			// 2, 4) get the background strip.
			if (data != null)
			{
				RefreshAttribute(targetGameObj, data, index % 2 == 0);
			}
			index++;
		}
		baseAttributeDatas.Clear();
		baseAttributeDatas = null;
	}

	/// <summary>
	/// Only the name and current value are shown; the arrow sprite and added-value label are hidden
	/// here, and isShow toggles the txtbak background.
	/// </summary>
	private void RefreshAttribute(GameObject obj, BaseAttributeData data, bool isShow)
	{
		UISprite jiantou = GetSprite(n_jiantou, obj);
		UISprite txtbak = GetSprite(n_txtbak, obj);
		UILabel name = GetLabel(n_AttributeName, obj);
		UILabel oldAttr = GetLabel(n_AttributeLabel, obj);
		UILabel newAttr = GetLabel(n_AttributeAddLabel, obj);
		name.text = data.name;
		oldAttr.text = data.oldAttr;
		newAttr.text = string.Empty;
		ShowHideTool.SetObjEnable(jiantou.gameObject, false);
		ShowHideTool.SetObjEnable(newAttr.gameObject, false);
		ShowHideTool.SetObjEnable(txtbak.gameObject, isShow);
	}

	/// <summary>
	/// A load starts only for a positive ID and only when the loader data initialises; the loader
	/// is stored on holyData and reports back through OnHolyShieldLoadCompleteCurrent.
	/// </summary>
	private void RefreshModel()
	{
		if (holyShieldID > 0)
		{
			HolyShieldLoaderData holyModelLobj = new HolyShieldLoaderData();
			if (holyModelLobj.InitLoaderData(holyShieldID))
			{
				holyModelLobj.parent = holyData._Modal3DShow.gameObject;
				holyData.shieldResLoader = new HolyShieldResLoader(holyModelLobj,
				                                                              new OnHolyShieldLoadComplete(
						OnHolyShieldLoadCompleteCurrent));
			}
		}
	}

	/// <summary>
	/// Runs when the model finishes loading. If holyData is null, which happens once the window has
	/// closed, the object is left alone; if the loader data or display component is missing, the
	/// object is destroyed. Otherwise the object becomes the display's only child and target. It
	/// then loops its legacy Animation, or restarts the Animator's current state at time 0 on layer
	/// 0. Finally it moves to the default layer and gets a fixed local position, scale and a
	/// 180-degree turn about Y.
	/// </summary>
	private void OnHolyShieldLoadCompleteCurrent (HolyShieldLoaderData data,GameObject go)
	{
		if (holyData == null)
		{
			return;
		}
		if (!go)
		{
			return;
		}
		if (data != null && holyData._Modal3DShow)
		{
			holyData._Modal3DShow.ChildGameObjectList.Clear();
			holyData._Modal3DShow.ChildGameObjectList.Add(go);
			holyData._Modal3DShow._Target = go;
			go.transform.parent = m_HolyShieldModel.transform;
		}
		else
		{
			NGUITools.Destroy(go);
			return;
		}
		Animation anim = go.GetComponent<Animation>();
		if (anim != null)
		{
			anim.wrapMode = WrapMode.Loop;
			anim.playAutomatically = true;
			anim.Play();
		}
		else
		{
			Animator animator = go.GetComponent<Animator>();
			if (animator != null)
			{
				if (animator.runtimeAnimatorController != null &&
					animator.runtimeAnimatorController.animationClips != null)
				{
					int idleStateid = animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
					animator.Play(idleStateid, 0, 0);
				}
			}
		}
		AldaRix.GameEngine.Logic.U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer(holyData._DefaultLayerName));
		go.transform.localPosition = new Vector3(8, -15, 0);
		go.transform.localScale = new Vector3(220, 220, 220);
		go.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
	}

	/// <summary>
	/// Enables the selected sprite on the first vo.Star children and disables it on the rest; with
	/// 5 children and Star 3, children 0 to 2 light up. Stars beyond the child count are not shown.
	/// </summary>
	private void RefreshStar(HolyShieldVO vo)
	{
		int cnt = m_StarsObj.transform.childCount;
		for (int i = 0; i < cnt; i++)
		{
			bool show = i < vo.Star;
			Transform tempTran = m_StarsObj.transform.GetChild(i);
			if (tempTran != null)
			{
				UISprite normalSprite = GetSprite("StateSpriteNormal", tempTran.gameObject);
				UISprite selectSprite = GetSprite("StateSpriteSelect", tempTran.gameObject);
                if (selectSprite != null)
                {
                    ShowHideTool.SetObjEnable(selectSprite.gameObject, show);
                }
			}
		}
	}

	protected override void OnUILoadFinish(bool bSuccess)
	{
	}

	/// <summary>
	/// Reopening closes the window first, which disposes holyData, so a new HolyShieldData is
	/// created before the UI loads.
	/// </summary>
	public override void Open()
	{
		m_bIsFullScreenUI = true;
		if (isOpen())
		{
			Close();
		}
		if (holyData == null)
		{
			holyData = new HolyShieldData();
		}
		base.Open();
		LoadUIByPath(UIConst.UI_RANK_OTHER_HOLY_SHIELD);
		OpenForm();
		RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Mainmenu_OpenRank");
	}

	/// <summary>
	/// Anything other than a string array leaves shieldsData null, and InitModel then stops after
	/// the header labels.
	/// </summary>
	public override void SetParam(object param)
	{
		shieldsData = param as string[];
	}

	public override void Close()
	{
		// Nulling holyData here makes a model-load callback that arrives later return early.
		if (holyData != null)
		{
			holyData.Dispose();
			holyData = null;
		}
		base.Close();
	}

	private HolyShieldData holyData;
	private string[] shieldsData;
	private int holyShieldID;
}
