/*
 * Shows a window where the player picks one of two options for a goods item passed in through
 * SetParam. InitIconData collects the ArchangelBoxVO config rows whose GoodsID equals that item's
 * ID and keys them by Type. ShowIcon then draws one icon for the DANSHOU row and one for the
 * FUSHOU row. Toggle clicks record the chosen type, and Confirm sends the matching row's ID, the
 * type and the goods ID through CMD_SPR_ARCHANGEL_BOX_OPEN before closing. SetParam must run
 * before OnUILoadFinish, because rows are filtered by goodId. A blurred background texture is
 * taken during init and released in Close.
 */
using System;
using UnityEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.GameFramework;
using AldaRix.UIEngine;
using Server;
using AldaRix.Common;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;

public class ArchangelBoxUILogic : SelroRel {

    protected const string n_BackTexture = "BackTexture";
    protected const string n_Close = "Close";

    protected const string n_IconLeft = "IconLeft";
    protected const string n_IconRight = "IconRight";

    protected const string n_GouXuanLeft = "GouXuanLeft";
    protected const string n_GouXuanRight = "GouXuanRight";

    protected const string n_ButtonCancel = "ButtonCancel";
    protected const string n_ButtonConfirm = "ButtonConfirm";

    protected const string n_IconLeftName = "IconLeftName";
    protected const string n_IconRightName = "IconRightName";

    protected UITexture m_BackTexture;
    protected TMButton m_Close;

    protected TMButton m_ButtonCancel;
    protected TMButton m_ButtonConfirm;

    protected GameObject m_IconLeft;
    protected GameObject m_IconRight;

    protected UIToggle m_GouXuanLeft;
    protected UIToggle m_GouXuanRight;

    protected UILabel m_IconLeftName;
    protected UILabel m_IconRightName;

	/// <summary>
	/// Binds the named controls and labels the two toggles. The role's Occupation value picks the
	/// caption keys: 4 gets one pair of keys and every other value gets the other pair. It then
	/// attaches the blurred background.
	/// </summary>
	protected override void InitializeComponent (bool bSuccess)
	{
		base.InitializeComponent (bSuccess);

        m_Close = GetTMButton(n_Close);
		m_BackTexture = GetUITexture(n_BackTexture);

		m_IconLeft = GetGameObject(n_IconLeft);
		m_IconRight = GetGameObject(n_IconRight);

        m_GouXuanLeft = GetToggle(n_GouXuanLeft);
        m_GouXuanRight = GetToggle(n_GouXuanRight);

		m_ButtonCancel = GetTMButton(n_ButtonCancel);
		m_ButtonConfirm = GetTMButton(n_ButtonConfirm);

		m_IconLeftName = GetLabel(n_IconLeftName);
		m_IconRightName = GetLabel(n_IconRightName);

		// A toggle without a child UILabel keeps whatever text its prefab already has.
		UILabel leftLabel = m_GouXuanLeft.GetComponentInChildren<UILabel>();
		if(leftLabel != null)
		{
			if(AldaRix.GameEngine.Logic.Global.Data.roleData.Occupation == 4)
			{
				leftLabel.text = Localization.Get("STR_LIMOJIANSHI72");
			}
			else
			{
				leftLabel.text = Localization.Get("STR_DANSHOU1298");
			}
		}

		UILabel rightLabel = m_GouXuanRight.GetComponentInChildren<UILabel>();
		if(rightLabel != null)
		{
			if(AldaRix.GameEngine.Logic.Global.Data.roleData.Occupation == 4)
			{
				rightLabel.text = Localization.Get("STR_FAMOJIANSHI73");
			}
			else
			{
				rightLabel.text = Localization.Get("STR_FUSHOU89");
			}
		}


        AddBak();
	}

	/// <summary>
	/// InitIconData has to run before the two ShowIcon calls, because ShowIcon reads
	/// ArchangelBoxDic by type.
	/// </summary>
	protected override void OnUILoadFinish(bool bSuccess)
	{
        m_Close.MouseLeftButtonUp = (GameObject g) => 
        {
            Close();
        };
		m_ButtonCancel.MouseLeftButtonUp = OnButtonCancelClick;
		m_ButtonConfirm.MouseLeftButtonUp = OnButtonConfirmClick;

        UIEventListener.Get(m_GouXuanLeft.gameObject).onClick = TogleLeftClick;
        UIEventListener.Get(m_GouXuanRight.gameObject).onClick = TogleRightClick;


		InitIconData();

		ShowIcon((int)ArchangelBoxType.DANSHOU,m_IconLeft.transform,m_IconLeftName);
		ShowIcon((int)ArchangelBoxType.FUSHOU,m_IconRight.transform,m_IconRightName);
	}

	/// <summary>
	/// Set only by SetParam from a GoodVO. Any other parameter leaves the previous value in place.
	/// </summary>
	private int goodId;
	/// <summary>
	/// Keyed by ArchangelBoxVO.Type. If two matching config rows share a Type, the second Add
	/// throws.
	/// </summary>
	private DictionaryView<int,ArchangelBoxVO> ArchangelBoxDic = new DictionaryView<int, ArchangelBoxVO>();

	/// <summary>
	/// Each value doubles as a key into ArchangelBoxDic and as the weapon type sent to the server.
	/// NONE means nothing has been picked yet.
	/// </summary>
	private enum ArchangelBoxType
	{
		NONE = 0,

		DANSHOU = 1,

		FUSHOU = 2,
	}

	private void InitIconData()
	{
		DictionaryView<int,ArchangelBoxVO> dic =  ConfigVO<ArchangelBoxVO>.Instance.GetData();
		
		foreach(var temp in dic)
		{
			if(temp.Value.GoodsID == goodId)
			{
				
				ArchangelBoxDic.Add(temp.Value.Type,temp.Value);
			}
		}
	}

	/// <summary>
	/// Parses the row's All field into goods entries and keeps the first entry whose
	/// GoodVO.ToOccupation equals the role's occupation. If no entry matches, the icon gets null
	/// data and the name label is cleared. The matched Categoriy is captured so the click handler
	/// can use it later.
	/// </summary>
	private void ShowIcon(int type,Transform iconParent,UILabel iconName)
	{
		ArchangelBoxVO vo = ArchangelBoxDic[type];

		int Categoriy = 0;
		GoodsData data = null; 
	

		DictionaryView<int,GoodsData> goodDic = GoodsManager.ParseArray(vo.All,false);

		if(goodDic != null)
		{
			foreach(var temp in goodDic)
			{
				GoodVO good = ConfigVO<GoodVO>.Instance.GetData(temp.Key);
				
				if(good != null && (int)good.ToOccupation == AldaRix.GameEngine.Logic.Global.Data.roleData.Occupation)
				{
					Categoriy = good.Categoriy;
					data = temp.Value;
					break;
				}
			}
		}


		GoodsIcon mIcon = GetGoodsIcon(null);
		mIcon.SetPartent(iconParent);
		mIcon.goodsData = data;

		mIcon.OnMouseButtonUp = (GameObject s) =>
		{
			// Items of category 500 show no tip when tapped.
			if(Categoriy == 500)
			{
				return;
			}

			TMTools.ShowTip(mIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, mIcon.goodsData);
		};

		if(data != null)
		{
			string name = GoodsManager.GetGoodsNameByID(data.GoodsID);

			iconName.text = name;
		}
		else
		{
			iconName.text = string.Empty;
		}


	}

	/// <summary>
	/// Stays NONE until a toggle is clicked, so Confirm only shows a hint until a choice is made.
	/// </summary>
	private ArchangelBoxType selectType;


	private void TogleLeftClick(GameObject go)
	{
		selectType = ArchangelBoxType.DANSHOU;
	}

	private void TogleRightClick(GameObject go)
	{
		selectType = ArchangelBoxType.FUSHOU;
	}


	private void OnButtonCancelClick(GameObject go)
	{
		Close();
	}

	private void OnButtonConfirmClick(GameObject go)
	{
		if(selectType == ArchangelBoxType.NONE)
		{
			//请选择武器类型
			Super.HintMainText(Localization.Get("STR_QINGXUANZEWUQILEI309"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
			return;
		}

		AngelBoxInfo info = new AngelBoxInfo();

		// Example: clicking the right toggle gives value 2. Confirm then sends the ID of the row
		// keyed 2, with AngelWeaponType 2.
		int value = (int)selectType;

		info.ID = ArchangelBoxDic[value].ID;
		info.AngelWeaponType = value;
		info.goodsid = goodId;

		GameInstance.Game.CMD_SPR_ARCHANGEL_BOX_OPEN(info);

		Close();
	}
	
	public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType ()
	{
		return E_UIWindows_Type.E_UIWindow_ArchangelBox;
	}

	public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel ()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
	}


	public override void Open ()
	{
		// The window is not full-screen. If it is already open, it is closed first, so it loads
		// and initializes again.
		m_bIsFullScreenUI = false;
        if (isOpen())
		{
			Close();
		}


		base.Open ();
		
		LoadUIByPath (UIConst.UI_ArchangelBox);
		
		OpenForm ();
	}
	
	/// <summary>
	/// Only a GoodVO parameter changes goodId.
	/// </summary>
	public override void SetParam (object param)
	{
		GoodVO vo = param as GoodVO;
		
		if (vo != null)
		{
			goodId = vo.ID;
		}
	}

    public void AddBak()
    {
        m_BackTexture.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
    }


    /// <summary>
    /// 单例背景图用，界面关闭的时候收回背景
    /// </summary>
    public void CloseBak()
    {
        // Gives the blurred texture back to UIManage and clears the reference, so a second
        // CloseBak finds no texture and releases nothing.
        if (m_BackTexture)
        {
            if (m_BackTexture.mainTexture)
            {
                UIManage.GetInstance().ReleaseBlurSceneBackground(m_BackTexture.mainTexture as RenderTexture, true);
                m_BackTexture.mainTexture = null;
            }
        }
    }

    

    /// <summary>
    /// The background is released before the base close runs.
    /// </summary>
    public override void Close()
    {
        CloseBak();

        base.Close();
    }
}
