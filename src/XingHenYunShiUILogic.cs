/*
 * Window that shows the current YunShi state and lets the player refresh it. Open loads the
 * layout, and InitializeComponent binds the widgets. OnUILoadFinish sets a blurred background,
 * then ResetUI reads XingHenDataManager.YunShiProps() and builds a raised row and a lowered row
 * that fill the header icons, the property list and the button. UpdateBtnUI stores the free flag
 * and the cost, and OnBtnApplyClick reads them. A refresh request sets a flag so that closing
 * notifies MingXingShenGongUILogic. HandlerRefreshYunShiUI lets other code redraw the window while
 * it is open.
 */
using UnityEngine;
using System.Collections.Generic;
using Server.Data;
using AldaRix.GameEngine;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;

public class XingHenYunShiUILogic : SelroRel
{
	#region UI
	/// <summary>
	/// Child object names looked up by InitializeComponent; they must match the layout loaded from
	/// UIConst.UI_XingHenYunShiPath.
	/// </summary>
	protected const string n_btnClose = "btnClose";
    protected const string n_BtnApply = "BtnApply";
    protected const string n_zuanshiSprite = "zuanshiSprite";
    protected const string n_zuanshicount = "zuanshicount";
    protected const string n_BtnText = "BtnText";

	protected const string n_basicPropertyItem = "basicPropertyItem";

	protected const string n_UpElement = "UpElement";
	protected const string n_DownElement = "DownElement";
	protected const string n_Items = "Items";

	protected const string n_name = "name";
	protected const string n_MiaoShu = "MiaoShu";
	protected const string n_propertyEffect = "propertyEffect";

	protected const string n_Mask = "Mask";

	protected const string n_GengGaiYunShi_effect = "GengGaiYunShi_effect";

    protected TMButton m_btnClose;
    protected TMButton m_BtnApply;
    protected UISprite m_zuanshiSprite;
    protected UILabel m_zuanshicount;
    protected UILabel m_BtnText;

	protected GameObject m_basicPropertyItem;

	/// <summary>
	/// Index 0 is UpElement and index 1 is DownElement. handlerAddPropertyIcon indexes this array
	/// by row position, so at most two rows can be passed to it.
	/// </summary>
	protected GameObject[] titleElementUI;
	protected UIGrid m_Items;

	protected UILabel m_name;
	protected UILabel m_MiaoShu;
	protected UILabel m_propertyEffect;

	protected UITexture m_Mask;
	protected GameObject m_GengGaiYunShi_effect;

	#endregion

	/// <summary>
	/// Set by UpdateBtnUI and read by OnBtnApplyClick to choose between sending the request
	/// directly and asking for confirmation first.
	/// </summary>
	private bool currentIsFree;
	private int yunShiCost;
	/// <summary>
	/// Set when a refresh is requested; the close button forwards one update and then clears it.
	/// </summary>
	private bool isClickRefreshYunShiBtn;

	public XingHenYunShiUILogic()
	{
		
	}

    /// <summary>
    /// The close and apply handlers are assigned without null checks, so the layout must contain
    /// both buttons.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

		m_btnClose = GetTMButton (n_btnClose);
        m_BtnApply = GetTMButton(n_BtnApply);
        m_zuanshiSprite = GetSprite(n_zuanshiSprite);
        m_zuanshicount = GetLabel(n_zuanshicount);
        m_BtnText = GetLabel(n_BtnText);

		m_name = GetLabel (n_name);
		m_MiaoShu = GetLabel (n_MiaoShu);
		if(m_MiaoShu != null)
		{
			m_MiaoShu.text = TMUITool.GetStringByLocalization("STR_XING_HEN_YUN_SHI_DES");
		}
		m_propertyEffect = GetLabel (n_propertyEffect);

		m_Mask = GetUITexture (n_Mask);
		m_basicPropertyItem = GetGameObject (n_basicPropertyItem);
		m_Items = GetGrid (n_Items);
		titleElementUI = new GameObject[]{ GetGameObject (n_UpElement), GetGameObject (n_DownElement) };

		m_GengGaiYunShi_effect = GetGameObject (n_GengGaiYunShi_effect);

		m_btnClose.MouseLeftButtonUp = OnbtnCloseClick;
        m_BtnApply.MouseLeftButtonUp = OnBtnApplyClick;
	}

	public override void Open()
	{
		// A window that is already open is closed first, which also releases its blurred texture,
		// before the layout is loaded again.
		if(this.isOpen())
		{
			this.Close();
		}
		base.Open();
		LoadUIByPath(UIConst.UI_XingHenYunShiPath);
		OpenForm();
	}

	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
	}

	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_XingHenYunShi;
	}

	protected override void OnUILoadFinish(bool bSuccess)
	{
		// A background is fetched only while the texture is empty. Close releases it and clears
		// it, so each opening gets a fresh one, sized to the first UIRoot's manual resolution.
		if(m_Mask != null && m_Mask.mainTexture == null)
		{
			m_Mask.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
			m_Mask.height = UIRoot.list[0].manualHeight;
			m_Mask.width = UIRoot.list[0].manualWidth;
			NGUITools.AddMissingComponent<TMUIAdaption>(m_Mask.gameObject);
		}

		initUI();
	}

	void initUI()
	{
		ResetUI ();
	}

	void ResetUI()
	{
		// Defaults used when there is no data: id 0 and refreshTime 0, which makes the button free
		// and the element types 0.
		int curYunShiID = 0;
		int refreshTime = 0;

		//数值加成
		List<ExtPropData> yunShiProps = null;

		//属性基础值
		List<ExtPropData> extProps = null;


		int addYuanSu = 0;
		int removeYuanSu = 0;

		GalaxyYunShiInitProto curYunShiData = XingHenDataManager.YunShiProps();
		if(curYunShiData != null)
		{
			yunShiProps = curYunShiData.yunShiProps;
			extProps = curYunShiData.extProps;

			curYunShiID = curYunShiData.yunshiID;
			refreshTime = curYunShiData.refreshTime;

			StarYunShiVO starYunShiVo = StarYunShiVO.GetYunShiVO(curYunShiID);
			if(starYunShiVo != null)
			{
				addYuanSu = starYunShiVo.AddYuanSu;
				removeYuanSu = starYunShiVo.RemoveYuanSu;
			}
		}

		// The cost is looked up from refreshTime. The same value decides the free case at the end
		// of ResetUI.
		int curCost = StarYunShiCostVO.GetYunShiCostValue(refreshTime);

		m_name.text = StarYunShiVO.GetYunShiName(curYunShiID);


		ListView<ClientXingZuoYunShiData> Linq_dataList = new ListView<ClientXingZuoYunShiData>();

		ClientXingZuoYunShiData addData = new ClientXingZuoYunShiData();

		// Both rows get property values only when there are at least two entries. extProps is read
		// at the same positions, so it needs at least two entries as well. With fewer, the rows
		// keep zero values but still get their direction and element type.
		if(yunShiProps != null && yunShiProps.Count >= 2)
		{
			// The PropID sent by the server is mapped through StarYunShiPropertyVO to the id that
			// the RoleTipVO lookups in ShowPropertyList expect.
			int addPropId = StarYunShiPropertyVO.GetStarYunShiPropertyPropID(yunShiProps[0].PropID);
			addData.propertyId = addPropId;
			addData.basicValue = extProps[0].PropValue;
			addData.addValue = yunShiProps[0].PropValue;
		}

		addData.isAdd = true;
		addData.elementType = addYuanSu;
		Linq_dataList.Add (addData);

		ClientXingZuoYunShiData miunsData = new ClientXingZuoYunShiData();

		if(yunShiProps != null && yunShiProps.Count >= 2)
		{
			int miunsId = StarYunShiPropertyVO.GetStarYunShiPropertyPropID(yunShiProps[1].PropID);
			miunsData.propertyId = miunsId;
			miunsData.basicValue = extProps[1].PropValue;
			miunsData.addValue = yunShiProps[1].PropValue;
		}
		miunsData.isAdd = false;
		miunsData.elementType = removeYuanSu;
		Linq_dataList.Add(miunsData);

		//设置运势描述文字
		string addFontColorStr;
		string addPropColorStr;
		// The colour and name of the raised element and then of the lowered element fill the four
		// placeholders of STR_KEZHI483 in that order.
		RoleTipVO.GetElementPropStrColor((ElementPorpType)addYuanSu,out addFontColorStr,out addPropColorStr);
		string addElementStr = RoleTipVO.GetElementPropName((ElementPorpType)addYuanSu);

		string minusFontColorStr;
		string minusPropColorStr;
		RoleTipVO.GetElementPropStrColor((ElementPorpType)removeYuanSu,out minusFontColorStr,out minusPropColorStr);
		string minusElementStr = RoleTipVO.GetElementPropName((ElementPorpType)removeYuanSu);

		m_propertyEffect.text = string.Format( Localization.Get( "STR_KEZHI483") , addFontColorStr,addElementStr, minusFontColorStr ,minusElementStr);
		handlerAddPropertyIcon(Linq_dataList);
		ShowPropertyList(Linq_dataList);

		// Free when refreshTime <= 0. For example, 0 gives the free button, while 3 gives a paid
		// button priced from the cost table.
		UpdateBtnUI(refreshTime <= 0 ,curCost);
	}

	/// <summary>
	/// Updates the button U.
	/// </summary>
	/// <param name="isFree">If set to <c>true</c> is free.</param>
	/// <param name="cost">Cost.</param>
	void UpdateBtnUI(bool isFree, int cost = 0)
	{
		currentIsFree = isFree;
		yunShiCost = cost;

		// Free: the cost label is hidden and the text is centred. Paid: the cost is shown, in red
		// when UserMoney is below it, and the text is offset 38 units to the right.
		if(isFree)
		{
			m_zuanshicount.gameObject.SetActive(false);

			// Resets the colour so that red from an earlier paid state does not carry over.
			m_zuanshicount.color = Color.white;

			m_BtnText.text = Localization.Get("STR_MIANFEITIYAN484");
			m_BtnText.transform.localPosition = new Vector3(0,0,0);
		}
		else
		{
			m_zuanshicount.gameObject.SetActive(true);
			m_zuanshicount.text = cost.ToString();

			m_zuanshicount.color = Global.Data.roleData.UserMoney >= yunShiCost ? Color.white : Color.red;

			m_BtnText.text = Localization.Get("STR_GENGGAIXINGYUN119");
			m_BtnText.transform.localPosition = new Vector3(38,0,0);
		}
	}

	void ShowPropertyList(ListView<ClientXingZuoYunShiData> listAddData)
	{
		// Old rows are removed before rebuilding, so repeated ResetUI calls do not stack rows.
		if(m_Items.transform.childCount > 0)
		{
			m_Items.Clear();
		}
		
		if(listAddData == null)
		{
			return;
		}
		
		int k = 0;
		for(int i = 0; i < listAddData.Count; i++)
		{
			ClientXingZuoYunShiData data = listAddData[i];
			
			int propertyId = data.propertyId;
			bool isAdd = data.isAdd;
			
			GameObject go = NGUITools.AddChild(m_Items.gameObject,m_basicPropertyItem);
			
			go.SetActive(true);
			
			// k starts at 0 and drops by cellHeight for each row. For example, with a cellHeight
			// of 40 the rows sit at y 0 and -40.
			go.transform.localPosition = new Vector3(0,k,0);
			
			k -= (int)m_Items.cellHeight;
			
			UISprite upDownSp = go.transform.FindChild("stateIcon").GetComponent<UISprite>();

			upDownSp.spriteName = (isAdd == false) ? "Down_01" : "Up_01" ;

			UISprite elementTypeSp = go.transform.Find("icon").GetComponent<UISprite>();

			string elementIconStr = string.Empty;
			// The element icon is shown only for properties that RoleTipVO maps to one; otherwise
			// it is hidden so that a reused template shows no icon.
			if(RoleTipVO.IsShowElementIcon(propertyId,out elementIconStr))
			{
				elementTypeSp.gameObject.SetActive(true);

				elementTypeSp.spriteName = elementIconStr;

				elementTypeSp.MakePixelPerfect();
			}
			else
			{
				elementTypeSp.gameObject.SetActive(false);
			}

			UILabel label = go.transform.FindChild("ShuXingStatic").GetComponent<UILabel>();
			
			label.text = RoleTipVO.GetNameByID(propertyId);
			
			Color fontColor;
			Color propColor;
			RoleTipVO.GetPropColor (propertyId,out fontColor,out propColor);
			label.color = fontColor;


			UILabel basicValue = go.transform.FindChild("BasicValue").GetComponent<UILabel>();
			UILabel addValue = go.transform.FindChild("AddValue").GetComponent<UILabel>();

			bool isInt = RoleTipVO.IsInt(propertyId);

			// Integer properties are shown truncated. Other properties are treated as fractions,
			// multiplied by 100, passed through Global.CalcuateDouble and shown with a percent
			// sign.
			if(isInt)
			{
				basicValue.text = string.Format( "{0}" ,(int)data.basicValue );
				addValue.text = string.Format( "{0}" , (int)data.addValue );
			}
			else
			{
				basicValue.text = string.Format("{0}%" , Global.CalcuateDouble(data.basicValue * 100) );
				addValue.text = string.Format("{0}%" , Global.CalcuateDouble(data.addValue * 100) );
			}
		}
		// Asks the grid to lay out again, and resets the parent scroll view, if there is one, so
		// the new list shows from its start.
		m_Items.repositionNow = true;
		UIScrollView scrollView = m_Items.transform.parent.GetComponent<UIScrollView>();
		if( scrollView != null)
			scrollView.ResetPosition();
	}

	private void handlerAddPropertyIcon(ListView<ClientXingZuoYunShiData> listAddData)
	{
		if(listAddData == null)
		{
			return;
		}

		for(int i = 0; i < listAddData.Count; i++)
		{
			ClientXingZuoYunShiData data = listAddData[i];
			
			int propertyId = data.propertyId;
			bool isAdd = data.isAdd;

			// Row i is paired with header element i, so the raised row uses UpElement and the
			// lowered row uses DownElement.
			GameObject go = titleElementUI[i];
			
			UISprite addPropIcon = go.GetComponent<UISprite>();

			string largerIconName = RoleTipVO.GetElementPropLargerIconName((ElementPorpType)data.elementType);
			// An empty icon name disables the sprite instead of leaving the previous icon in
			// place.
			if(string.IsNullOrEmpty(largerIconName))
			{
				addPropIcon.enabled = false;
			}
			else
			{
				addPropIcon.enabled = true;

				addPropIcon.spriteName = largerIconName;
			}

			UISprite upDownSp = go.transform.Find("arrow").GetComponent<UISprite>();
			
			upDownSp.spriteName = (isAdd == false) ? "Down_01" : "Up_01";
		}
	}

	public static void HandlerRefreshYunShiUI()
	{
		E_UIWindows_Type windowType = E_UIWindows_Type.E_UIWindows_XingHenYunShi;
		// Redraws only when an instance of this window exists and is open; otherwise the call has
		// no effect.
		XingHenYunShiUILogic exitInstance = GameUIFrameLogic.GetInstance().GetUIInstanceByType((int)windowType) as XingHenYunShiUILogic;
		if(exitInstance != null && exitInstance.isOpen())
		{
			exitInstance.ResetUI();
		}
	}
	
	public override void Close()
	{
		// Returns early when the window is not open, so base.Close and the background release run
		// once per opening.
		if(m_bIsOpen == false)
		{
			return;
		}		
		base.Close();
		///retrieve background
		if(m_Mask && m_Mask.mainTexture)
		{
			// Hands back the blurred texture obtained in OnUILoadFinish and clears it so the next
			// load fetches a new one.
			UIManage.GetInstance().ReleaseBlurSceneBackground((m_Mask.mainTexture as RenderTexture),false);
			m_Mask.mainTexture = null;
		}
	}

	void OnbtnCloseClick(GameObject go)
	{
		// MingXingShenGongUILogic is notified only if a refresh was requested while this window
		// was open.
		if(isClickRefreshYunShiBtn)
		{
			MingXingShenGongUILogic.HandlerYunShiUpdateEvent();
			isClickRefreshYunShiBtn = false;
		}

		Close ();
	}

	void OnBtnApplyClick(GameObject go)
	{
		// When free, the request is sent at once. When paid, a confirm box is shown, and money is
		// checked again on confirm. If money is short, the guide window opens and no request is
		// sent.
		if (currentIsFree == true) 
		{
			XingHenDataManager.RequestRefreshYunShi();
			isClickRefreshYunShiBtn = true;
		}	else 
		{
			TMUITool.MessageBoxCanSelect( Localization.Get( "STR_NINDANGQIANSHUAXINXING485") , 
			                             (GameObject e) => {
				if(Global.Data.roleData.UserMoney < yunShiCost)
				{
					//弹出Tips提示没有足够的钻石
					//弹出提示跳转
					Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null,string.Empty,string.Empty);
				return ;
				}

				XingHenDataManager.RequestRefreshYunShi();
				isClickRefreshYunShiBtn = true;
			}
				, null,MsgBoxUILogic.MsgBoxBtnType.IsXingPanYunShi,40,yunShiCost);
		}
	}
	
}

/// <summary>
/// Data for one property row: propertyId is a RoleTipVO id, basicValue is the base and addValue the
/// change, isAdd selects the up or down arrow, and elementType is cast to ElementPorpType for the
/// header icon.
/// </summary>
public class ClientXingZuoYunShiData
{
	public int propertyId;
	public double basicValue;
	public double addValue;
	public bool isAdd;
	public int elementType;

	public ClientXingZuoYunShiData()
	{
	}
}
