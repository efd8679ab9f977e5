/*
 * Shows a small top-level info window with the server open level, the player max level and the
 * world experience bonus taken from Global.Data. InitializeComponent binds the widgets and wires
 * both the close button and the background object to Close. OnUILoadFinish then fills the static
 * texts, calls RefreshUI and sends SpriteBoomCmd. The go button opens
 * E_UIWindows_BaseActivityUIlogic, but it is hidden, and the click refuses with a hint, when
 * Global.isKuaFuMap() is true. Close clears the four background textures before the base close.
 */
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using UnityEngine.Events;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;

public class BoomUILogic : SelroRel
{
	protected const string n_GoButton = "GoButton";
	protected const string n_CloseBtn = "CloseBtn";

	protected const string n_TitleLabel = "TitleLabel";
	protected const string n_OpenLevelLabel = "OpenLevelLabel";
	protected const string n_MaxLevelLabel = "MaxLevelLabel";
	protected const string n_TipsLabel = "TipsLabel";

	protected const string n_OpenLevelText = "OpenLevelText";
	protected const string n_MaxLevelText = "MaxLevelText";
	protected const string n_AddExpText = "AddExpText";
	protected const string n_ButtonLabel = "ButtonLabel";
	protected const string n_AddExpLabel = "AddExpLabel";
	protected const string n_AddExpTextExt = "AddExpTextExt";

	protected const string n_BackGroundRight = "BackGroundRight";
	protected const string n_BackGroundLeft = "BackGroundLeft";
	protected const string n_BackGroundEffect = "BackGroundEffect";
	protected const string n_BackGroundHead = "BackGroundHead";
	protected const string n_Bg = "Bg";
	private void OnGoButtonClick(GameObject go)
	{
		// RefreshUI already hides the button in this case; the click keeps its own check and shows
		// a hint instead of opening the window.
		if (Global.isKuaFuMap())
		{
			Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_ISKUAFU"), 0, MainHintLogic.HintIconType.Goods);
			return;
		}

		TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic, true, true, true, true);
	}

	private void OnCloseBtnClick(GameObject go)
	{
		Close();
	}

	protected TMButton m_GoButton;
	protected TMButton m_CloseBtn;

	protected UILabel m_TitleLabel;
	protected UILabel m_OpenLevelLabel;
	protected UILabel m_MaxLevelLabel;
	protected UILabel m_TipsLabel;

	protected UILabel m_OpenLevelText;
	protected UILabel m_MaxLevelText;
	protected UILabel m_AddExpText;
	protected UILabel m_ButtonLabel;
	protected UILabel m_AddExpLabel;
	protected UILabel m_AddExpTextExt;
	protected UITexture m_BackGroundRight;
	protected UITexture m_BackGroundLeft;
	protected UITexture m_BackGroundEffect;
	protected UITexture m_BackGroundHead;

	protected GameObject m_Bg;


	

	public BoomUILogic()
	{
	}

	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_BoomUI;
	}

	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalTop;

	}

	protected override void OnUILoadFinish(bool bSuccess)
	{
		InitStaticText();
		RefreshUI();
        // The command is sent only after the texts and values have been written.
        GameInstance.Game.SpriteBoomCmd();
	}

	public override void Close()
	{
		if (m_BackGroundRight != null)
		{
			// Each background texture reference is dropped before the base close, and each is
			// checked so a window that never bound its widgets still closes.
			m_BackGroundRight.mainTexture = null;
		}
		if (m_BackGroundLeft != null)
		{
			m_BackGroundLeft.mainTexture = null;
		}
		if (m_BackGroundEffect != null)
		{
			m_BackGroundEffect.mainTexture = null;
		}
		if (m_BackGroundHead != null)
		{
			m_BackGroundHead.mainTexture = null;
		}
		base.Close();
	}

	protected override void InitializeComponent(bool bSuccess)
	{
		base.InitializeComponent(bSuccess);

		m_GoButton = GetTMButton(n_GoButton);

		m_CloseBtn = GetTMButton(n_CloseBtn);

		m_TitleLabel = GetLabel(n_TitleLabel);
		m_OpenLevelLabel = GetLabel(n_OpenLevelLabel);
		m_MaxLevelLabel = GetLabel(n_MaxLevelLabel);
		m_TipsLabel = GetLabel(n_TipsLabel);

		m_OpenLevelText = GetLabel(n_OpenLevelText);
		m_MaxLevelText = GetLabel(n_MaxLevelText);
		m_AddExpText = GetLabel(n_AddExpText);
		m_ButtonLabel = GetLabel(n_ButtonLabel);
		m_AddExpLabel = GetLabel(n_AddExpLabel);
		m_AddExpTextExt = GetLabel(n_AddExpTextExt);
		m_BackGroundRight = GetUITexture(n_BackGroundRight);
		m_BackGroundLeft = GetUITexture(n_BackGroundLeft);
		m_BackGroundEffect = GetUITexture(n_BackGroundEffect);
		m_BackGroundHead = GetUITexture(n_BackGroundHead);
		m_Bg = GetGameObject(n_Bg);

		UIEventListener.Get(m_Bg).onClick = OnCloseBtnClick;

		m_CloseBtn.MouseLeftButtonUp = OnCloseBtnClick;
		m_GoButton.MouseLeftButtonUp = OnGoButtonClick;
	}

	public override void Open()
	{
		// The flag is cleared before base.Open runs, so the base sees this window as not full
		// screen.
		m_bIsFullScreenUI = false;
		if (isOpen())
		{
			Close();
		}

		base.Open();
		LoadUIByPath(UIConst.UI_BOOMUI_PATH);
		OpenForm();
	}

	private void InitStaticText()
	{
		m_TitleLabel.text = TMUITool.GetStringByLocalization("STR_BOOM_TITLE");
		m_OpenLevelLabel.text = TMUITool.GetStringByLocalization("STR_BOOM_OPENLEVEL"); ;
		m_MaxLevelLabel.text = TMUITool.GetStringByLocalization("STR_BOOM_MAXLEVEL");
		m_TipsLabel.text = TMUITool.GetStringByLocalization("STR_BOOM_TIPS");
		m_AddExpLabel.text = TMUITool.GetStringByLocalization("STR_BOOM_ADDEXP");
		m_ButtonLabel.text = TMUITool.GetStringByLocalization("STR_BOOM_BUTTONLABEL");
	}

	

	public void RefreshUI()
	{
		//根据等级更新起服等级，封顶等级，经验加成;
		
		if (Global.Data != null)
		{
			m_OpenLevelText.text = Global.SetLevel(Global.Data.ServerMaxLevel, true, true);
			m_MaxLevelText.text = Global.SetLevel(Global.Data.PlayerMaxLevel, true, true);
			// A bonus of 100 or less shows the STR_BOOM_ADDNONE text with an empty suffix; e.g.
			// 150 shows "150" followed by "%".
			if (Global.Data.WorldExpAdd <= 100)
			{
				m_AddExpText.text =TMUITool.GetStringByLocalization("STR_BOOM_ADDNONE");
				m_AddExpTextExt.text = string.Empty;
			}
			else
			{
				m_AddExpText.text = Global.Data.WorldExpAdd.ToString();
				m_AddExpTextExt.text = "%";
			}
		}


		// The go button is only visible off that map, matching the check in OnGoButtonClick.
		bool isKF = Global.isKuaFuMap();
		m_GoButton.gameObject.SetActive(!isKF);
	}


	static public int GetWorldExpBuffID()
	{
		// Falls back to 10001 unless the system parameter WorldExpBuffID is positive; zero or a
		// negative value keeps the fallback.
		int id = 10001;
		int systemId = ConfigSystemParam.GetSystemParamIntNumByName("WorldExpBuffID");
		if(systemId > 0)
		{
			id = systemId;
		}

		return id;
	}
}
