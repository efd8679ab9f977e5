/*
 * Shows the role's current personal fortune tier in a dialog and lets the player redraw it. Static
 * properties lazily read the daily redraw limit, the open level and the ticket settings from
 * system parameters; the VIP bonus table is parsed only once. On load and after each refresh,
 * CalcYunShiJiaGe sets the button caption and the price, and SetYunShi paints the tier's sprite,
 * name and colour. Pressing apply sends a refresh command to the server, sometimes after a
 * confirmation box. mCostNum is written by CalcYunShiJiaGe and read by OnBtnApplyClick, so the
 * price must be calculated before any click.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

public class FightTeamJinRiYunShiLogic : SelroRel
{
	protected const string n_btnClose = "btnClose";
	protected const string n_BtnApply = "BtnApply";
	protected const string n_ZhanMengYunShi = "ZhanMengYunShi";
	protected const string n_zuanshiSprite = "zuanshiSprite";
	protected const string n_NoRequestHint = "NoRequestHint";
	protected const string n_zuanshicount = "zuanshicount";
	protected const string n_name = "name";
	protected const string n_Mask = "Mask";
	protected const string n_NoRequest = "NoRequest";
	protected const string n_GengGaiYunShi_effect = "GengGaiYunShi_effect";
	protected const string n_Ticket = "Ticket";
	
	/// <summary>
	/// Built on the first read of YunShiCiShu and never rebuilt; the key is a VIP level and the
	/// value is the number of extra daily redraws.
	/// </summary>
	private static Dictionary<int,int> VIPChangeFateTimesDict;//VIP刷新次数字典

	
	protected TMButton m_btnClose;
	protected TMButton m_BtnApply;
	protected UISprite m_ZhanMengYunShi;
	protected UISprite m_zuanshiSprite;
	protected UILabel m_NoRequestHint;
	protected UILabel m_zuanshicount;
	protected UILabel m_name;
	protected UITexture m_Mask;
	protected GameObject m_NoRequest;
	protected GameObject m_GengGaiYunShi_effect;
	protected ShowNetImage m_Ticket;

    /// <summary>
    /// Tickets needed for the next redraw, taken from the price table in CalcYunShiJiaGe.
    /// </summary>
    private int mCostNum;

	#region 配置表常量

	//玩家每天允许刷新个人军团运势的次数。
	private static int _yunShiciShu = -1;
	
	//个人军团运势开启等级
	private static int _YunShiOpenLevel = -1;
	
	//刷新个人军团运势消耗物品ID
	private static int _ShuaXinQuanID = -1;
	
	//每张刷新券折算的钻石数
	private static int _ShuaXinJuanZuanShi = -1;

	#endregion 配置表常量

	public FightTeamJinRiYunShiLogic(){

	}
	#region 静态方法

	public static int YunShiCiShu
	{
		get
		{
            if (VIPChangeFateTimesDict == null)
            {
                VIPChangeFateTimesDict = new Dictionary<int, int>();

                // Entries are split on '|' and each is a "level,extra" pair, so "3,2" gives VIP 3
                // two extra redraws; a malformed entry makes int.Parse or the index throw.
                string[] vipEntries = ConfigSystemParam.GetStringArray("VIPChangeFateTimes", '|');
                for (int i = 0; i < vipEntries.Length; ++i)
                {
                    string[] vipPair = vipEntries[i].Split(',');
                    VIPChangeFateTimesDict[int.Parse(vipPair[0])] = int.Parse(vipPair[1]);
                }
            }

			// -1 marks the value as not yet loaded, so a configured value of -1 would be read
			// again on every call.
			if (_yunShiciShu == -1)
			{
				_yunShiciShu = ConfigSystemParam.GetSystemParamIntNumByName("YunShiCiShu");
			}
            if (VIPChangeFateTimesDict.ContainsKey(Global.Data.roleData.VIPLevel))
            {
                // Example: a base of 3 plus a bonus of 2 for the role's VIP level gives 5 redraws
                // a day; a level with no entry gets the base only.
                return _yunShiciShu + VIPChangeFateTimesDict[Global.Data.roleData.VIPLevel];
            }
            else
            {
                return _yunShiciShu;
            }
		}
	}

	public static int YunShiOpenLevel
	{
		get
		{
			if (_YunShiOpenLevel == -1)
			{
				_YunShiOpenLevel = ConfigSystemParam.GetSystemParamIntNumByName("YunShiOpenLevel");
			}
			return _YunShiOpenLevel;
		}
	}
	
	public static int ShuaXinQuanID
	{
		get
		{
			if (_ShuaXinQuanID == -1)
			{
				_ShuaXinQuanID = ConfigSystemParam.GetSystemParamIntNumByName("ShuaXinJuanID");
			}
			return _ShuaXinQuanID;
		}
	}
	
	public static int ShuaXinJuanZuanShi
	{
		get
		{
			if (_ShuaXinJuanZuanShi == -1)
			{
				_ShuaXinJuanZuanShi = ConfigSystemParam.GetSystemParamIntNumByName("ShuaXinJuanZuanShi");
			}
			return _ShuaXinJuanZuanShi;
		}
	}
	
	//判断玩家是否可以更新个人军团运势
	public static bool CanChangeYunShi()
	{
		
		// 判断玩家当前剩余从新刷新次数
		int index = 47; // 常用变量
		// Slot 47 counts the redraws already used, compared against the limit including the VIP
		// bonus.
		int existCount = Global.Data.roleData.RoleCommonUseIntPamams[index];
		if ( existCount< YunShiCiShu )
		{
			return true;
		}
		return false;
	}
	#endregion 静态方法
	#region 初始化控件相关



	protected override void InitializeComponent(bool bSuccess)
	{
		base.InitializeComponent(bSuccess);

		m_btnClose = GetTMButton(n_btnClose);
		m_BtnApply = GetTMButton(n_BtnApply);
		m_ZhanMengYunShi = GetSprite(n_ZhanMengYunShi);
		m_zuanshiSprite = GetSprite(n_zuanshiSprite);
		m_NoRequestHint = GetLabel(n_NoRequestHint);
		m_zuanshicount = GetLabel( n_zuanshicount );
		m_name = GetLabel( n_name );
		m_Mask = GetUITexture( n_Mask );
		m_NoRequest = GetGameObject( n_NoRequest );
		m_GengGaiYunShi_effect = GetGameObject( n_GengGaiYunShi_effect );
		m_Ticket = GetNetImage(n_Ticket );


		m_btnClose.MouseLeftButtonUp = new ButtonUpEventHandler(OnbtnCloseClick);
		m_BtnApply.MouseLeftButtonUp = new ButtonUpEventHandler(OnBtnApplyClick);
	}

	public override void Open()
	{
		// An already open window is closed first, so the form is loaded and filled again.
		if(isOpen())
		{
			Close();
		}
		base.Open();
		LoadUIByPath( UIConst.UI_FightChangeYunShi_PATH);
		OpenForm();
	}

	public override E_UIWindow_Level UIWindowLevel()
	{
		return  E_UIWindow_Level.E_UIWindow_Level_MsgBox;
	}
	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindow_FightTeamChangeYunShi;
	}



	private void CalcYunShiJiaGe()
	{
        // Slot 51 decides the button layout: at zero the caption comes from a different key, the
        // price label is hidden and the caption is centred; otherwise the caption shifts right to
        // leave room for the price.
        int FreeTimes = Global.GetRoleCommonUseParamsValue(51);
        if (FreeTimes == 0)
        {
            m_BtnApply.Label.text = Localization.Get("STR_TIYANYICI5912");
            m_zuanshicount.gameObject.SetActive(false);
            m_BtnApply.Label.transform.localPosition = Vector3.zero;
        }
        else
        {
            m_zuanshicount.gameObject.SetActive(true);
            m_BtnApply.Label.transform.localPosition = new Vector3(38, 0, 0);
            m_BtnApply.Label.text = Localization.Get("STR_GENGGAIYUNSHI775");
        }
        int[] redrawPrices = ConfigSystemParam.GetSystemParamIntArrayByName("YunShiCiShuShuaXinJuan", ',');

        int cur = Global.Data.roleData.RoleCommonUseIntPamams[47];
        if (redrawPrices != null)
        {
            // The used count indexes the price table and is clamped to its last entry: with prices
            // [1,2,3] and 5 used, index 2 gives a cost of 3. If the table is null, mCostNum keeps
            // its previous value.
            cur = cur >= redrawPrices.Length ? redrawPrices.Length - 1 : cur;
            mCostNum = redrawPrices[cur];
            int HaveNum = GoodsManager.GetTotalGoodsCountByIDIngnoreTime(ShuaXinQuanID);
            // Holding any ticket shows the cost in tickets; holding none shows diamonds, for
            // example 2 tickets at a rate of 20 each shows 40.
            if (HaveNum > 0 )
            {
                m_Ticket.gameObject.SetActive(true);
                m_zuanshiSprite.gameObject.SetActive(false);
                m_zuanshicount.text = mCostNum.ToString();
            }
            else
            {
                m_Ticket.gameObject.SetActive(false);
                m_zuanshiSprite.gameObject.SetActive(true);
                m_zuanshicount.text = (mCostNum * ShuaXinJuanZuanShi).ToString();
            }
        }
	}
	
	//对话框打开后调用
	protected override void OnUILoadFinish( bool bSuccess )
	{
        CalcYunShiJiaGe();
		SetYunShi(m_ZhanMengYunShi,m_name);
		// The button is enabled only while redraws remain and the tier is not 4.
		if(CanChangeYunShi() && Global.GetRoleCommonUseParamsValue(45) != 4){
			m_BtnApply.isEnabled = true;
		}else{
			m_BtnApply.isEnabled = false;
		}

        // The blurred background is built only when no texture is set yet; the close handler
        // releases it and clears the texture so the next load builds a new one.
        if (m_Mask != null && m_Mask.mainTexture == null)
        {
            m_Mask.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
            m_Mask.height = UIRoot.list[0].manualHeight;
            m_Mask.width = UIRoot.list[0].manualWidth;

            NGUITools.AddMissingComponent<TMUIAdaption>(m_Mask.gameObject);
        }
	}


	public void RefreshYunShi(){
        CalcYunShiJiaGe();
		// The effect stays visible until the next apply request hides it.
		m_GengGaiYunShi_effect.SetActive(true);
		SetYunShi(m_ZhanMengYunShi,m_name);
		if(CanChangeYunShi() && Global.GetRoleCommonUseParamsValue(45) != 4){
			m_BtnApply.isEnabled = true;
		}else{
			m_BtnApply.isEnabled = false;
		}
	}
	
	public static void SetYunShi(UISprite sprite,UILabel label){

        
		// Slot 45 holds the tier; each value from 0 to 4 picks its own sprite, config name and
		// colour, and any other value leaves the sprite and label unchanged.
		switch (Global.GetRoleCommonUseParamsValue(45))
		{
		case 0:
			sprite.spriteName = "ZhanMeng_YunShi1";
			label.text = ConfigVO<GeRenYunShiVO>.Instance.GetData(0).Name;
			label.color = TMUITool.HexToColorEx(0xffffff);
			break;
		case 1:
			sprite.spriteName = "ZhanMeng_YunShi2";
			label.text = ConfigVO<GeRenYunShiVO>.Instance.GetData(1).Name;
			label.color = TMUITool.HexToColorEx(0x7bf883);
			break;
		case 2:
			sprite.spriteName = "ZhanMeng_YunShi3";
			label.text = ConfigVO<GeRenYunShiVO>.Instance.GetData(2).Name;
			label.color = TMUITool.HexToColorEx(0x40c7ff);
			break;
		case 3:
			sprite.spriteName = "ZhanMeng_YunShi4";
			label.text = ConfigVO<GeRenYunShiVO>.Instance.GetData(3).Name;
			label.color = TMUITool.HexToColorEx(0xd479ff);
			break;
		case 4:
			sprite.spriteName = "ZhanMeng_YunShi5";
			label.text = ConfigVO<GeRenYunShiVO>.Instance.GetData(4).Name;
			label.color = TMUITool.HexToColorEx(0xffa04c);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Uses the same tier colours as SetYunShi but sets only the label colour.
	/// </summary>
	public static void SetYunShiLableColor(UILabel label)
	{
		switch (Global.GetRoleCommonUseParamsValue(45))
		{
		case 0:
			label.color = TMUITool.HexToColorEx(0xffffff);
			break;
		case 1:
			label.color = TMUITool.HexToColorEx(0x7bf883);
			break;
		case 2:
			label.color = TMUITool.HexToColorEx(0x40c7ff);
			break;
		case 3:
			label.color = TMUITool.HexToColorEx(0xd479ff);
			break;
		case 4:
			label.color = TMUITool.HexToColorEx(0xffa04c);
			break;
		}
	}
	#endregion

	private void OnbtnCloseClick(GameObject go)
	{
        // The render texture goes back to UIManage before closing, so it is not held while the
        // window is closed.
        if (m_Mask && m_Mask.mainTexture)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_Mask.mainTexture as UnityEngine.RenderTexture, false);
            m_Mask.mainTexture = null;
        }

		Close();
	}
	
	private void OnBtnApplyClick(GameObject go)
	{
        int HaveNum = GoodsManager.GetTotalGoodsCountByIDIngnoreTime(ShuaXinQuanID);
        int FreeTimes = Global.GetRoleCommonUseParamsValue(51);//玩家免费刷新次数
        // A confirmation box appears only when the held tickets are fewer than the cost and slot
        // 51 is above zero; it is passed the diamond price of the missing tickets, for example
        // cost 3, holding 1, rate 20 gives 40. In every other case the request is sent at once.
        if (mCostNum > HaveNum && FreeTimes > 0 )
        {
            string str = Global.GetLang(string.Format(Localization.Get("STR_NINDANGQIANBUZUSHI5446"), 
                ConfigVO<GoodVO>.Instance.GetData(ShuaXinQuanID).Title));
            TMUITool.MessageBoxCanSelect(str, 
                delegate(GameObject g) 
                {
                    SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_RefreshYunShi, Global.Data.RoleID.ToString());
                    m_GengGaiYunShi_effect.SetActive(false);
                }
                , null, MsgBoxUILogic.MsgBoxBtnType.IsSweep, 40, (mCostNum - HaveNum) * ShuaXinJuanZuanShi);
        }
        else
        {
            SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_RefreshYunShi, Global.Data.RoleID.ToString());
            m_GengGaiYunShi_effect.SetActive(false);
        }
	}
	
	public static void OpenChangeYunShiUI(GameObject go)
	{
		// Opens the window only while redraws remain today, otherwise shows a hint text instead.
		if(CanChangeYunShi()){
			TMUITool.UI(E_UIWindows_Type.E_UIWindow_FightTeamChangeYunShi,true,false,true,true);
			return;
		}else{
			Super.HintMainText(Localization.Get("STR_JINRIGENGGAIYUNSHI5913"));
		}
	}
	/// <summary>
	/// Turns a server result code into a localized message; codes outside the listed cases give an
	/// empty string.
	/// </summary>
	public static string GetErrStr(int code)
	{
		switch((_ManualRefreshYunShiResult)code)
		{
		case _ManualRefreshYunShiResult.Success :
			return Localization.Get("STR_CHENGGONGQIYUQUANWEI5914");
		case _ManualRefreshYunShiResult.NoBangHui :
		return Localization.Get("STR_MEIYOUZHANMENG5915");
		case _ManualRefreshYunShiResult.NoTimes :
			return Localization.Get("STR_CISHUBUZU4461");
		case _ManualRefreshYunShiResult.CfgError :
			return Localization.Get("STR_PEIZHICUOWU4388");
		case _ManualRefreshYunShiResult.NoZuanShi :
			return Localization.Get("STR_ZUANSHIBUZU2988");
		}
		return string.Empty;
	}
}
