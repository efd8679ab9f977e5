/*
 * Drives a set of tab buttons as a single-selection group, and holds inspector-assigned references
 * to the panel's widgets, child panels and a background widget. Awake builds per-tab sprite info
 * and click handlers once. SelectTab, ForceActiveTab and the open/close helpers then move the
 * selection by calling DisActiveTab on the old tab and ActiveTab on the new one, both working from
 * curSelectedTab and the infos array. An optional delegate can veto a switch, and Callback is told
 * whenever the component is enabled or disabled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("TMUI/TMUIModulePanel")]
public class TMUIModulePanel :  TTMonoBehaviour {
	
	
	/// <summary>
	/// Inspector-assigned references for code that drives this panel; Reset sets every one of these
	/// arrays back to null.
	/// </summary>
	public GameObject[]	m_allGameObject;			
		
		
	public UIImageButton[]		m_allUIImageBtn;
	public TMButton[]			m_allTMButton;
	
	public UISprite[]	m_allUISprite;			
	public UILabel[]		m_allUILabel;
	public UIScrollBar[] m_allUIScrollBar;
	public UITexture[] m_allUITexture;
	public UIToggle[] m_allUIToggle;
	public UITable[] m_allUITable;
	public UIGrid[] m_allUIGrid;
	public UISlider[] m_allUISlider;
	public TMSlider[] m_allTMSlider;
	public UIInput[] m_allUIInput;
	public UIScrollView[] m_allUIScrollView;

	public UIProgressBar[] m_allUIProgressBar;

	public UITweener[] m_allUITweener;
	public UIButton[] m_allUIButton;
	public ShowNetImage[] m_allNetImage;

    /// <summary>
    /// Nested module panels; emptied on Awake and on Reset.
    /// </summary>
    public System.Collections.Generic.List<TMUIModulePanel> childModulePanels = new System.Collections.Generic.List<TMUIModulePanel>(); 

    [System.Serializable]
	public class UIPanelaItem
	{
		public UIPanel	m_aUIPanel = null;
		public int RelativeDepth =1;
	}

    public UIPanelaItem[] m_allChildUIPanel;

    public UIWidget WidgetBG = null;

	/// <summary>
	/// Makes the tab setup in Awake run only once, until Reset clears it.
	/// </summary>
	private bool isInitialTabStateControl = false;

    /// <summary>
    /// Invoked, when assigned, with true from OnEnable and false from OnDisable.
    /// </summary>
    public DisableBack Callback;

    #region UI TAB选项卡切换和选项状态控制 ======================================================

    /// <summary>
    /// TabButton Setting Data
    /// </summary>
    [System.Serializable]
	public class TabButton
	{
		/// <summary>
		/// InitialTabStateControl sets this to the array index; InItTabStateControlForOpenUI reads
		/// it back to know which tab each click selects.
		/// </summary>
		[HideInInspector]
		public int tabNum = 0;
		public TMButton imageBtn;
		public UILabel label;
		public GameObject RelativeObj;//激活该tab后，需要变化的附加组件
	}
	
	public TabButton[] tabs;

	/// <summary>
	/// ToggleButton Setting Data
	/// </summary>
	private class ImageButtonInfo
	{
		/// <summary>
		/// Captured at setup: activeImage comes from the button's disabledSprite and disActiveImage
		/// from its normalSprite, so the disabled sprite doubles as the selected look.
		/// </summary>
		public string			activeImage;
		public string			disActiveImage;
	}

	/// <summary>
	/// Label color.
	/// </summary>
	[Serializable]
	public class LabelColor
	{
		/// <summary>
		/// When false, ActiveTab and DisActiveTab leave label colors alone, but setup still paints
		/// every label with disActiveColor.
		/// </summary>
		public bool enableColor = true;
		public Color disActiveColor = Color.black;
		public Color activeColor = Color.white;
	}
	
	public LabelColor labelColor = new LabelColor();

	/// <summary>
	/// When true, switching tabs turns pixelSnap off and resizes the button's target sprite to the
	/// sizes below; when false, pixelSnap is turned on.
	/// </summary>
	public bool isScratchableLatexTabBg = false;

	/// <summary>
	/// Tabs background size.ScratchableLatexTool
	/// </summary>
	[System.Serializable]
	public class ScratchableLatexTabBgSize{
		public Vector2 ActiveSize;
		public Vector2 disActiveSize;
	}

	public ScratchableLatexTabBgSize myScratchableLatexTabBgSize = new ScratchableLatexTabBgSize();

    /// <summary>
    /// Called with the tab index on a switch; in SelectTab a false return vetoes the change.
    /// </summary>
    public Func<int, bool> selectedTabDelegate = null;

	/// <summary>
	/// One entry per tab, parallel to tabs; null until InitialTabStateControl runs, and ActiveTab
	/// does nothing while it is missing.
	/// </summary>
	private ImageButtonInfo[] infos;
	/// <summary>
	/// -1 means no tab is recorded as selected, which also keeps the next SelectTab call, for any
	/// index, from being skipped as a repeat.
	/// </summary>
	private int curSelectedTab = -1;

	#endregion

	public void Awake()
	{
		if (tabs != null && !isInitialTabStateControl)
		{
			if (tabs.Length > 0)
			{
				InitialTabStateControl(0);
			}
		}
		childModulePanels.Clear();
	}
	
	#region Snipet

	public void Start()
	{
		SetUIModulePanelScale() ;
	}
	
	/// <summary>
	/// Unity also calls Reset in the editor when the component is added or reset; here it drops
	/// every reference and re-arms the one-time tab setup.
	/// </summary>
	public void Reset()
	{
		m_allGameObject = null;
		m_allUIImageBtn = null;
		m_allTMButton = null;
		m_allUISprite = null;
		m_allUILabel = null;
		m_allUIScrollBar = null;
		m_allUITexture = null;
		m_allUIToggle = null;
		m_allUITable = null;
		m_allUIGrid = null;
		m_allUISlider = null;
		m_allTMSlider = null;
		m_allUIInput = null;
		m_allUIScrollView = null;
		m_allUIProgressBar = null;
		m_allUITweener = null;
		m_allUIButton = null;
		m_allNetImage = null;
		m_allChildUIPanel = null;

        childModulePanels.Clear();

		WidgetBG = null;
		isInitialTabStateControl = false;
        Callback = null;
	}

    private void OnEnable()
    {
        if (Callback != null)
            Callback(true);
    }

    private void OnDisable()
    {
        if (Callback != null)
            Callback(false);
    }

    #region 当UI界面的Modul需要根据屏幕的分辨率进行等比缩放的时候调用

    /// <summary>
    /// 设置UIModulePanel的缩放比例.
    /// </summary>
    public void  SetUIModulePanelScale()
	{
		if(null != WidgetBG)
		{
	
		}
	}

    #endregion

    #endregion

    #region UI界面Tab选项切换与选项状态控制

    /// <summary>
    /// Initial Tab State Control
    /// </summary>
    /// <param name="_tab">_tab.</param>
    private void InitialTabStateControl(int _tab)
	{
		infos = new ImageButtonInfo[tabs.Length];
		for (int i=0; i<tabs.Length; i++)
		{
			TMButton btn = tabs[i].imageBtn;
			tabs[i].tabNum = i;
            infos[i] = new ImageButtonInfo();
			if(null != btn)
			{
				//假定Tab按钮的显示状态与Normal状态相同
				infos[i].disActiveImage = btn.normalSprite;
			}
			if(null != btn)
			{
				infos[i].activeImage = btn.disabledSprite;
			}
			if(null != tabs[i].RelativeObj)
			{
				tabs[i].RelativeObj.SetActive(false);
			}
			if (null != tabs[i].label)
			{
				tabs[i].label.color = labelColor.disActiveColor;
			}

			// Copies the loop index so each click handler keeps its own tab number; a for-loop
			// variable is shared by all closures made inside it.
			int curtab = i;
			if(null != btn)
			{
				btn.MouseLeftButtonUp = delegate(GameObject obj) {
					SelectTab(curtab);
				};
			}
		}
		
		// Highlights _tab but then resets curSelectedTab to -1, so the next SelectTab call is not
		// skipped as a repeat, even for _tab.
		ActiveTab(_tab);
		curSelectedTab = -1;

		isInitialTabStateControl = true;
	}
	

	/// <summary>
	/// 初始化Tab的状态，仅当该UI界面被打开时调用
	/// </summary>
	/// <param name="_SelectedTabDelegate">Selected tab delegate.</param>
	/// <param name="_tab">_tab.</param>
	public void InItTabStateControlForOpenUI(System.Func<int, bool> _SelectedTabDelegate, int _tab)
	{
		if(tabs ==null)return;
		if(tabs.Length <= 0)return;

		for (int i=0; i<tabs.Length; i++)
		{
			if(null == tabs[i])continue;
			int curtab = tabs[i].tabNum;
			// Replaces the handlers from setup with ones that also play the tab-click sound before
			// selecting.
			tabs[i].imageBtn.MouseLeftButtonUp = delegate(GameObject obj) {

				RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Button_ClickTab");
				
				SelectTab(curtab);
			};
		}
		
		// Selecting 0 before the delegate is stored keeps the delegate from hearing about that
		// step; the second call then reports _tab to it, and InItSelectTab ignores the delegate's
		// return value.
		InItSelectTab(0);
		selectedTabDelegate = _SelectedTabDelegate;
		InItSelectTab(_tab);
	}
	
	/// <summary>
	/// Switches without the repeat check or veto of SelectTab, so with tab 0 already current,
	/// InItSelectTab(0) deactivates and reactivates tab 0 and still calls the delegate.
	/// </summary>
	private void InItSelectTab(int tab)
	{
		if (tabs.Length <= tab)//断言模拟
		{
			return;
		}
		if (curSelectedTab != -1)
		{
			DisActiveTab(curSelectedTab);
		}
		curSelectedTab = tab;
		ActiveTab(tab);
		if(null != selectedTabDelegate)
			selectedTabDelegate(tab);
	}

	public void ClearForTabStateControlCloseUI(int _tab)
	{
		if(tabs ==null)return;
		if(tabs.Length <= 0)return;

		// Dropping the delegate first means the final switch is neither vetoed nor reported;
		// resetting curSelectedTab afterwards leaves nothing recorded for the next opening.
		selectedTabDelegate = null;

		SelectTab(_tab);
		curSelectedTab = -1;
	}

	/// <summary>
	/// Gets the tab btn by identifier.
	/// </summary>
	/// <returns>The tab btn by identifier.</returns>
	public TabButton getTabBtnById(int id) {
        if (tabs.Length <= id)
            return null;
        return tabs[id];
	}

	/// <summary>
	/// Gets the tab selected.
	/// </summary>
	/// <returns>The selected tab.</returns>
	public int GetSelectedTab()
	{
		return curSelectedTab;
	}
	
	public void ActiveTabState(int tab)
	{
		if (tab >= tabs.Length)//断言模拟
		{
			return;
		}
		
		SelectTab(tab);
	}
	
	public void SelectTab(int tab)
	{
		// Indexes at or past the end are ignored, as is the tab that is already current.
		if(tabs.Length <= tab)return;

		if (tab == curSelectedTab)
		{
			return;
		}
		
		// Example: with tab 1 current, SelectTab(2) asks the delegate first; if it returns false,
		// tab 1 stays highlighted and recorded, otherwise tab 1 is deactivated and tab 2
		// activated.
		bool dotweener = true;
		if(null != selectedTabDelegate)
			dotweener = selectedTabDelegate(tab);
		if(dotweener)
		{
			if (curSelectedTab != -1)
			{
				DisActiveTab(curSelectedTab);
			}
			curSelectedTab = tab;
			ActiveTab(tab);
		}
	}

	// ignore callback
	public void ForceActiveTab(int tab)
	{
		// Neither the bounds nor a repeat are checked here: forcing the current tab deactivates
		// and then reactivates it.
		if (curSelectedTab != -1)
		{
			DisActiveTab(curSelectedTab);
		}
		
		curSelectedTab = tab;
		ActiveTab(tab);
	}

	public void SetTabDelegate(System.Func<int, bool> _SelectedTabDelegate)
	{
		selectedTabDelegate = _SelectedTabDelegate;
	}
	
	private void ActiveTab(int tab)
	{
		// Returns without changes for a null entry or before infos covers this index.
		TMUIModulePanel.TabButton pair = tabs[tab];
		if(null == pair)
		{
			return;
		}
		TMButton toggleBtn = pair.imageBtn;
		if(infos == null || infos.Length <= tab)
		{
			return ;
		}
		ImageButtonInfo info = infos[tab];
		GameObject relativeObj = pair.RelativeObj; 
		
		
		if(null != toggleBtn)
		{
			if (info != null)
			{
				toggleBtn.normalSprite = info.activeImage;
			}
            // Hover and pressed copy the normal sprite so the selected tab keeps one look under
            // the pointer.
            toggleBtn.hoverSprite = toggleBtn.normalSprite;
            toggleBtn.pressedSprite = toggleBtn.normalSprite;
			if(null != pair.imageBtn)
			{
				if (info != null && null != pair.imageBtn.target)
				{
					pair.imageBtn.target.spriteName = info.activeImage;
				}
                if (isScratchableLatexTabBg)
                {
                    toggleBtn.pixelSnap = false;
                    if (myScratchableLatexTabBgSize != null && null != pair.imageBtn.target)
                    {
                        // The cast truncates, e.g. an ActiveSize of (120.7, 40) gives a 120 by 40
                        // sprite.
                        pair.imageBtn.target.width = (int)myScratchableLatexTabBgSize.ActiveSize.x;
                        pair.imageBtn.target.height = (int)myScratchableLatexTabBgSize.ActiveSize.y;
                    }
                }
                else {
					toggleBtn.pixelSnap = true;
				}

			}
		}
		
		if (labelColor.enableColor && pair.label != null)
		{
			pair.label.color = labelColor.activeColor;
		}
		
		if(null != relativeObj)
		{
			relativeObj.SetActive(true);
		}
	}
	
	private void DisActiveTab(int tab)
	{
        // Mirrors ActiveTab with the inactive sprite, size and color, and hides RelativeObj; it
        // indexes infos directly, so infos must already be built.
        TMUIModulePanel.TabButton pair = tabs[tab];
        if (null == pair)
        {
            return;
        }
        TMButton toggleBtn = pair.imageBtn;
		ImageButtonInfo info = infos[tab];
		GameObject relativeObj = pair.RelativeObj; 

        if (null != toggleBtn )
		{
			if (info != null)
			{
				toggleBtn.normalSprite = info.disActiveImage;
			}
            toggleBtn.hoverSprite = toggleBtn.normalSprite;
            toggleBtn.pressedSprite = toggleBtn.normalSprite;
			if(null != pair.imageBtn)
			{
				if (info != null && null != pair.imageBtn.target)
				{
					pair.imageBtn.target.spriteName = info.disActiveImage;
				}
				if(isScratchableLatexTabBg)
				{
					if(null != toggleBtn)
					{
					toggleBtn.pixelSnap = false;
					}
					if (myScratchableLatexTabBgSize != null && null != pair.imageBtn.target)
                    {
                        pair.imageBtn.target.width = (int)myScratchableLatexTabBgSize.disActiveSize.x;
                        pair.imageBtn.target.height = (int)myScratchableLatexTabBgSize.disActiveSize.y;
                    }
				}
				else
				{
					if(null != toggleBtn)
					{
						toggleBtn.pixelSnap = true;
					}
				}
			}
			
		}
		
		if (labelColor.enableColor && pair.label != null)
		{
			pair.label.color = labelColor.disActiveColor;
		}
		
		if(null != relativeObj)
			relativeObj.SetActive(false);
	}
	#endregion
}
