/*
 * Drives the welfare investment window with two investment accounts, keyed 1 (level-based) and 2
 * (server-day-based). Each account holds return rows, and each row has a state: 0 claimed, 1
 * claimable, or 2 not yet reachable. On component load it builds the account records from the
 * FuLiTouZiVO and FuLiTouZiChildVO configs, instantiates a header and asks the server for the
 * player's investments. Replies come back through observers: OnQueryInfo marks bought accounts and
 * decodes claimed rows from a bit flag, OnBuyInfo marks a purchase, and OnGetAwardInfo marks one
 * row claimed and shows a reward tip. Each path recomputes row states with GetAwardState against
 * role level or server day, then redraws the header and rebuilds the row list of the current tab.
 */
using System;
using System.Collections.Generic;
using Server.Data;
using AldaRix.UIEngine;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.Common;


public class FuLiGiftTouZiLogic : SelroRel {
	/// <summary>
	/// 注册网络通信处理函数: the investment info, the answer to buying one and a return's claim (touType:awardId) reach
	/// the window while it is open.
	/// </summary>
	protected override void RegisterSocketEvent()
	{
		base.RegisterSocketEvent();
		// The whole payload is deserialized as one InvestInfo; the buy and claim replies instead
		// carry their numbers as text fields converted with SafeConvertToInt32.
		RegisterObserver((int)TCPGameServerCmds.CMD_SPR_QUERY_INVEST_FANLI, e => OnQueryInfo(DataHelperEx.BytesToObject<InvestInfo>(e.bytesData, 0, e.bytesData.Length)));
		RegisterObserver((int)TCPGameServerCmds.CMD_SPR_BUY_INVEST_FANLI, e => OnBuyInfo(Global.SafeConvertToInt32(e.fields[0])));
		// fields[0] is the account type and fields[1] the row ID, passed in that order to
		// OnGetAwardInfo.
		RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GET_INVEST_FANLI_AWARD, e => OnGetAwardInfo(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1])));
	}


	protected const string n_FuLiPartTouZiItem = "FuLiPartTouZiItem";
	protected const string n_FuLiPartTouZiPart = "FuLiPartTouZiPart";

	protected const string n_panel = "panel";
	protected const string n_Award = "Award";

	protected const string n_totalfanli = "totalfanli";
	protected const string n_TouZiBtnGet = "TouZiBtnGet";
	protected const string n_touziBg = "touziBg";
	protected const string n_fanli = "fanli";
	protected const string n_zuanshi = "zuanshi";
	protected const string n_day = "day";
	protected const string n_denglu = "denglu";
	protected const string n_tian = "tian";
	protected const string n_yiwanchengLabel = "yiwanchengLabel";
	protected const string n_fanlilabel = "fanlilabel";
	protected const string n_fanliNum = "fanliNum";
	protected const string n_fanliLab = "fanliLab";
	protected const string n_yiwancheng = "yiwancheng";
	protected const string n_item = "item";

	protected const string n_tx = "tx";
	protected const string n_BtnGet = "BtnGet";
	protected const string n_zuanshisprite = "zuanshisprite";
	protected const string n_zuanshiLAb = "zuanshiLAb";
	protected const string n_BtnLab = "BtnLab";
	protected const string n_dengjiNum = "dengjiNum";
	protected const string n_nobuy = "nobuy";
	protected const string n_yilingqufanliNum = "yilingqufanliNum";
	protected const string n_yilingqufanli = "yilingqufanli";
	protected const string n_dangqiandengji = "dangqiandengji";
	protected const string n_HuoDongTipIcon = "HuoDongTipIcon";

    private const string LEVEAL_URL = "NetImages/GameRes/Images/Fuli/DJFL_DengJiFanLi.png";
    private const string SERVER_URL = "NetImages/GameRes/Images/Fuli/DJFL_KaiFuFanLi.png";

	#region UI控件

	protected GameObject m_FuLiPartTouZiItem;
	protected GameObject m_FuLiPartTouZiPart;

	protected UILabel m_totalfanli;
	protected UIScrollView m_panel;
	protected UIGrid m_Award;

	protected TMButton getBtn;//领取按钮
	protected UISprite m_touziBg;//头背景
	protected UISprite m_fanli;//头返利
	protected UISprite m_zuanshi;//头钻石
	protected UILabel levelLab;//等级
	protected UILabel m_denglu; //等
	protected UILabel m_tian;//天
	protected UILabel m_yiwanchengLabel; //已完成
	protected UILabel m_fanlilabel; //返利
	protected UILabel wingLab;//当前返利基数
	protected UILabel m_fanliLab; //返利
	protected GameObject m_yiwancheng; //已完成
	protected GameObject m_item; 

	protected GameObject m_tx;
	protected TMButton m_BtnGet;
	protected UISprite m_zuanshisprite;
	protected UILabel m_zuanshiLAb;
	protected UILabel m_BtnLab;
	protected UILabel m_nobuy;
	protected UILabel m_dengjiNum;
	protected UILabel m_yilingqufanliNum;
	protected UILabel m_yilingqufanli;
	protected UILabel m_dangqiandengji;
	protected GameObject m_HuoDongTipIcon;

	#endregion

	#region logic Fields

	/// <summary>
	/// Account records keyed by investment type, 1 for the level account and 2 for the server-open
	/// account, filled by LoadFundSetXml and LoadFundXml.
	/// </summary>
	public DictionaryView<int, FuLiGiftTouZiData>  voDir;
	/// <summary>
	/// Header GameObject per account type, created in InitPart and reused by UpdateStaticInfo and
	/// RefreshUIState.
	/// </summary>
	private DictionaryView<int, GameObject> childDir = new DictionaryView<int, GameObject>();
	/// <summary>
	/// Row objects currently shown in the award grid; usedList runs in parallel and flags which of
	/// them are in use.
	/// </summary>
	private List<GameObject> touZiDetailItemList = new List<GameObject>();
	private List<bool> usedList = new List<bool>();
	/// <summary>
	/// Rows already claimed, grouped by account type, filled by AddToAwardPool.
	/// </summary>
	private DictionaryView<int, List<KeyValuePair<int, FuLiGiftTouZiItemData>>> cacheDir = new DictionaryView<int, List<KeyValuePair<int, FuLiGiftTouZiItemData>>>();
	/// <summary>
	/// The tab currently shown; 0 means none yet, so the first EnterTouziDetail always counts as a
	/// change and triggers a refresh.
	/// </summary>
	private int curFuLiTouZiType = 0;
	/// <summary>
	/// Composite keys touType*10+awardId of claims already added to rewardValue, so a repeated
	/// claim reply is not counted twice.
	/// </summary>
	private List<int> awardnum=new List<int>();
	public bool IsShowInfo;
	/// <summary>
	/// Sum of the percentages parsed from the return configs' tip text, shown in m_totalfanli.
	/// </summary>
	private int totalRate=0;

	#endregion
		

	public FuLiGiftTouZiLogic (){
	}

	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}

	public override  AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
	{
		return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_FuLiGiftTouZi;
	}

	override protected void  OnUILoadFinish(bool bSuccess)
	{
	    
	}

	public override void Close()
	{
		   base.Close ();
	}

	public override void Open()
	{
		// This window is shown inside the welfare parent window, which is looked up first.
		FuLiPartLogic test =AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_FuLiLogic) as FuLiPartLogic;
		// When the parent is missing or closed, the parent is opened instead, with DefaultEnum set
		// to this window's type.
		if (test == null || !test.isOpen()) {
			FuLiBaseLogic.DefaultEnum = (int)UIWinowsType();
			TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_FuLiLogic,true,true,true,true);
		}else {
			this.m_bIsFullScreenUI = true;
			// An already open instance is closed before base.Open, so the UI is loaded from
			// scratch each time.
			if (isOpen ()) {
				this.Close ();
			}
			base.Open ();
			LoadUIByPath (UIConst.UI_FULI_GIFT_TOUZI);
			OpenForm ();
		}
	}

	override protected void  InitializeComponent(bool bSuccess)
	{
		  base.InitializeComponent(bSuccess);

		  m_FuLiPartTouZiItem = GetGameObject(n_FuLiPartTouZiItem); 
		  m_FuLiPartTouZiPart = GetGameObject(n_FuLiPartTouZiPart);
			
		  m_totalfanli = GetLabel(n_totalfanli);
		  m_panel = GetUIScrollView(n_panel);
		  m_Award = GetGrid(n_Award);

		  if(voDir == null || (voDir != null && voDir.Count <= 0)){
		    LoadFundSetXml ();
			LoadFundXml ();
			InitPart();
		  }

		  GameInstance.Game.SendRequestTouzInfo ();
	}

	/// <summary>
	/// Raises the query info event.
	/// 额度：InvestInfo[投资信息] -> this.investState[第二个参数大于0是投资账户，等于0不是投资账户]
	/// 			-> InvestDic[投资账户的等级]>0 -> rewardValue[领取的额度]-> getRewardFlag[是否已领取额度奖励] -> rewardValue和getRewardFlag相对应
	/// </summary>
	public void OnQueryInfo(InvestInfo investInfo){
		// A null reply, with records present, treats every account as not bought and only redraws
		// the header.
		if (voDir != null && investInfo == null) {
			//默认是未投资状态
			foreach(KeyValuePair<int, FuLiGiftTouZiData> item in voDir){
				int key = item.Key;
				FuLiGiftTouZiData daata = item.Value;
				daata.buyState = 0;
			}
			RefreshUIState();
			return;
		}

		// A non-empty InvestDic lists the bought accounts; its keys are account types matching
		// voDir's keys.
		if (investInfo != null && investInfo.InvestDic != null && investInfo.InvestDic.Count > 0) {
			m_nobuy.text = string.Empty;
            m_dengjiNum.gameObject.SetActive(true);
			//查看投资信息更新数据
			int key = 0;
			investDate vo = null;
			foreach(KeyValuePair<int, investDate> item in investInfo.InvestDic){
				key = item.Key;
				vo = item.Value;

				
				if (voDir != null && voDir.ContainsKey(key))
				{
					voDir[key].buyState = 1;//已投资
                    if (item.Value != null)
                    {
                        voDir[key].rewardValue = vo.rewardValue;//已领取的额度的位数

                        int client_status = -1;

                        if (voDir[key].childList != null)
                        {
                            for (int i = 0; i < voDir[key].childList.Count; i++)
                            {
                                // The row ID is used as a bit position in getRewardFlag; a bit
                                // value of 1 means that row was already claimed.
                                client_status = FuLiGiftTouZiItemData.GetIntSomeBit(vo.getRewardFlag, voDir[key].childList[i].Key);
                                if (client_status == 1)
                                {//已领取
                                    voDir[key].childList[i].Value.awardState = 0;
                                    AddToAwardPool(key, voDir[key].childList[i]);
                                }
                                else
                                {//未领取，根据完成的进度算出领取状态
                                    // Unclaimed rows get 1 or 2 from GetAwardState, depending on
                                    // whether the role level or server day has reached the goal.
                                    FuLiTouZiChildVO staticData = voDir[key].childList[i].Value.GetStaticData(0);
                                    voDir[key].childList[i].Value.awardState = GetAwardState(key, staticData.goalNum.ToString());
                                }


                            }

                        }
                        Sort(key);
                    }
                    else
                    {
                        // A null entry still leaves the account marked bought but with zero
                        // returns recorded.
                        voDir[key].rewardValue = 0;
                    }
				}					
						
				key = 0;
				vo = null;
			}
		}else {
			// No bought accounts at all: both accounts 1 and 2 are reset to not bought, which
			// turns every unclaimed row grey.
			m_nobuy.text = Localization.Get("STR_NINHUANWEIGOUMAITOU6017");
            m_dengjiNum.gameObject.SetActive(false);
			if (voDir != null) {
				voDir[1].rewardValue = 0;
				voDir[1].buyState = 0;
				UpdateAwardState (1);
				
				voDir[2].rewardValue = 0;
				voDir[2].buyState = 0;
				UpdateAwardState (2);
			}

		}

		// The row list is rebuilt for the tab on screen and the header redrawn; RefreshUIState
		// with no argument redraws account 1.
		RefreshItemListState (curFuLiTouZiType);
        RefreshUIState();			
	}

	/// <summary>
	/// Records a claimed row under its account type, creating the list on first use and skipping a
	/// pair already present.
	/// </summary>
	private void AddToAwardPool(int touType, KeyValuePair<int, FuLiGiftTouZiItemData> vo){
		if (cacheDir == null) {
			cacheDir = new DictionaryView<int, List<KeyValuePair<int, FuLiGiftTouZiItemData>>>();
		}
		List<KeyValuePair<int, FuLiGiftTouZiItemData>> cacheList = null;
		List<KeyValuePair<int, FuLiGiftTouZiItemData>> curDirList = null;

		if (cacheDir.TryGetValue (touType, out curDirList)) {
			if (curDirList == null) {
				cacheList = new List<KeyValuePair<int, FuLiGiftTouZiItemData>> ();
				cacheList.Add (vo);
				cacheDir.Add(touType, cacheList);
			}else {
				if(!curDirList.Contains(vo)){
					curDirList.Add(vo);
				}
			}

		}else {
			cacheList = new List<KeyValuePair<int, FuLiGiftTouZiItemData>> ();
			cacheList.Add (vo);
			cacheDir.Add(touType, cacheList);
		}
			
	}

	/// <summary>
	/// 执行购买投资
	/// </summary>
	/// <param name="touType">Tou type.</param>
	public void OnBuyInfo(int touType){
	   // A successful buy clears the not-bought text and shows the level/day label on the current
	   // header.
	   m_nobuy.text = string.Empty;
       m_dengjiNum.gameObject.SetActive(true);
		// Assumes touType is a key of voDir; recomputing row states turns reachable rows claimable
		// now that the account is bought.
		voDir[touType].buyState = 1;	
		UpdateAwardState(touType);
		RefreshUIState(touType);
		// The row grid only shows the current tab, so it is rebuilt only when the bought account
		// is the one on screen.
		if(curFuLiTouZiType == touType)
		{
		  RefreshItemListState (touType);
		}
	}

	public void OnGetAwardInfo(int touType, int awardId)
	{
		// A local dictionary of money type to amount, for the reward tip; it hides the field of
		// the same name inside this method.
		Dictionary<int,int> cacheDir = new Dictionary<int, int>();
		List<KeyValuePair<int, FuLiGiftTouZiItemData>> childList = voDir[touType].childList;
		KeyValuePair<int, FuLiGiftTouZiItemData> item;
		int has=-1;
		for(int i = 0; i < childList.Count; i++)
		{
			item = childList[i];//childList是一个集合，包含物品类型，物品数量，领取状态
			// Rows are matched by ID; the loop stops at the first match, so at most one reward
			// entry is built.
			if(item.Key == awardId)
			{
				childList[i].Value.awardState = 0;
				AddToAwardPool(touType, new KeyValuePair<int, FuLiGiftTouZiItemData>(item.Key, item.Value));
				// Example: account 2, row 3 gives key 23; a second reply for the same row finds 23
				// in awardnum and adds nothing to rewardValue.
				has=touType*10+awardId;
				if(!awardnum.Contains(has)){
					awardnum.Add(has);
					FuLiTouZiChildVO childVO = (FuLiTouZiChildVO)item.Value.GetStaticData(0);//获取静态数据	
					voDir[touType].rewardValue += childVO.rewardCount;
					// Reward type 1 is shown as money type 50; every other type is passed through
					// unchanged.
					int t=(childVO.rewardType==1?50:childVO.rewardType);//领取到的货币类型应该是绑定钻石。协议中应该是传金币
                    cacheDir.Add(t, childVO.rewardCount);
				}					
				break;
			}
		}
		Sort(touType);

		if (cacheDir.Count > 0)
		{
			NotifyMsgWithGoodsData vo = new NotifyMsgWithGoodsData();
			vo.goodsDataList = new List<GoodsData>();
			foreach(KeyValuePair<int, int> kvp in cacheDir)
			{
				GoodsData data = new GoodsData();
				// Each money type is turned into a goods ID so the generic award tips window can
				// display it.
				data.GoodsID = UIHelper.GetGoodIDByCurrencyType((MoneyTypes)kvp.Key);
				data.GCount = kvp.Value;
				vo.goodsDataList.Add(data);
			}
			PlayZone.GetInstance ().AwardTipsDatas.Add (vo);
			PlayZone.GetInstance ().OpenAwardTipsWindow (false);
		    cacheDir.Clear();
		    cacheDir = null;
		}

		// Claims for a tab not on screen update the data only; the header and rows of that tab are
		// redrawn when it is entered.
		if(touType != curFuLiTouZiType)
		{	
			return;
		}

		RefreshUIState(touType);
		RefreshItemListState(touType);
	}

	/// <summary>
	/// Recomputes the state of every unclaimed row of one account; type 0 means no account and is
	/// ignored.
	/// </summary>
	private void UpdateAwardState(int touType)
	{
        if (touType == 0)
        {
            return;
        }
		if(voDir != null)
		{
			// 初始化当前返利的状态
		  List<KeyValuePair<int, FuLiGiftTouZiItemData>> childList = voDir[touType].childList;

          // 修改审核当前的页签的返利的状态信息
            if (childList != null && childList.Count > 0)
            {

                for (int i = 0; i < childList.Count; i++)
                {
                    KeyValuePair<int,FuLiGiftTouZiItemData> item = childList[i];
                    FuLiTouZiChildVO childVO = (FuLiTouZiChildVO)item.Value.GetStaticData(0);
                    if (touType == 1)               //等级账户：未投资时领取按钮是灰色的，否则按等级算出领取状态
                    {
                        // Claimed rows (state 0) keep their state; only rows with a two-part goal
                        // "life,level" are recomputed.
                        if (childList[i].Value.awardState != 0)
                        {
                            string[] txtlength = childVO.goalNum.Split(',');
                            if (txtlength.Length == 2)
                            {
                                if (voDir[touType].buyState == 1)
                                {
                                    // For a bought account, the state comes from comparing the
                                    // role against the goal. For an account not yet bought, the
                                    // row stays at 2.
                                    childList[i].Value.awardState = GetAwardState(touType, childVO.goalNum);
                                }
                                else
                                {
                                    childList[i].Value.awardState = 2;
                                }
                            }
                            continue;
                        }

                    }

                    if (touType == 2)
                    {
                        if (childList[i].Value.awardState != 0)
                        {
                            //开服天数未达到或未投资时领取按钮是灰色的，否则换成领取按钮
                            int goalNum = int.Parse(childVO.goalNum);
                            // Example: goal day 3 with server day 2 gives 2; on day 3 with the
                            // account bought it gives 1. The goalNum text must be a plain integer,
                            // or int.Parse throws.
                            childList[i].Value.awardState = (GetServerDay() < goalNum) || voDir[touType].buyState != 1 ? 2 : 1;
                        }
                    }

                }
            }
			
			voDir[touType].childList = childList;
			Sort(touType);
		}
	}

	/// <summary>
	/// Raises the level chang event.
	/// </summary>
	public void OnLevelChange(){
		// Level rows of account 1 are recomputed on every level change, but the header label and
		// row grid are redrawn only when that tab is on screen.
		UpdateAwardState (1);
		if (curFuLiTouZiType == 1) {
			UpdateStaticInfo ();
			RefreshItemListState (1);
		}
	}
#region 动态生成

	// 动态创建窗口初始UI；
	private void InitPart(){
		// The total-rate label is filled before any header is built.
		if (voDir != null && voDir.Count > 0) {	
					
			if(m_totalfanli) {
				m_totalfanli.text = totalRate + "%";
			}

			foreach (KeyValuePair<int, FuLiGiftTouZiData> item in voDir) {
				if(childDir != null){
					GameObject fundHeader = null;
					// A header already in childDir is reused, so repeated calls do not stack new
					// headers under the panel.
					if(childDir.ContainsKey(item.Key)){
						fundHeader = childDir[item.Key];
					}else {
						fundHeader = NGUITools.AddChild(aTmUIPanel.gameObject,m_FuLiPartTouZiPart);
						childDir.Add(item.Key, fundHeader);
					}

					//等级账户显示为默认状态
					InitItem(fundHeader, item.Key, item.Value.price, item.Value.tip);

				}
				//保证首次进入时默认展示0，根据流程是1，也即第一次进入为0 ，同时其下的当前返利的资讯也展示出来
				EnterTouziDetail (item.Key, item.Value.price, item.Value.tip);
				// This return leaves the loop after the first entry of voDir, so only that account
				// gets a header and becomes the current tab here.
				return;
			}
			
		}
	}


	/// <summary>
	/// 打开页签时执行
	/// </summary>
	public void UpdateStaticInfo(){
		GameObject fundHeader = null;
		if (curFuLiTouZiType == 1) {//等级账户
			fundHeader = childDir [1];
			// m_nobuy and m_dengjiNum are rebound to the header of the current tab, so later text
			// changes affect that tab only.
			m_nobuy = GetLabel (n_nobuy, fundHeader);
			m_dengjiNum = GetLabel (n_dengjiNum, fundHeader);
			// The label has a "神[n]" prefix for a changed life count other than 0, followed by the
			// displayed level.
			m_dengjiNum.text = ((Global.Data.roleData.ChangeLifeCount == 0) ? string.Empty : string.Format (Global.GetLang ("神[{0}]"), Global.Data.roleData.ChangeLifeCount)) + string.Format (Global.GetLang ("{0}"), Global.Data.roleData.UiLevel);
		} else if (curFuLiTouZiType == 2) {//开服账户
			fundHeader = childDir [2];
			m_nobuy = GetLabel (n_nobuy, fundHeader);
			m_dengjiNum = GetLabel (n_dengjiNum, fundHeader);
			// Shows the server-open day from GetServerDay, prefixed by the blue colour string.
			m_dengjiNum.text = UIConst.Color_Str_EquipBlue + string.Format (Localization.Get("STR_YIKAIFUTIAN6018"), GetServerDay ());
		}
	}

	/// <summary>
	/// 显示入口，第一次进入时所有数据初始化
	/// </summary>
	/// <param name="FuLiTouZiType">Fu li tou zi type.</param>
	/// <param name="price">Price.</param>
	/// <param name="tip">Tip.</param>
	private void EnterTouziDetail(int FuLiTouZiType, int price, string tip){
	
		// Switching to a different tab rebinds the header labels and rebuilds the row grid;
		// re-entering the same tab skips both.
		if (curFuLiTouZiType != FuLiTouZiType) {
			curFuLiTouZiType = FuLiTouZiType;
			UpdateStaticInfo ();
			RefreshItemListState (FuLiTouZiType);
		}

        // Passing the negation makes ShowInfoMsg flip IsShowInfo on each entry.
        ShowInfoMsg(!IsShowInfo);
	}

	private void LoadFundSetXml(){
		
		DictionaryView<int, FuLiTouZiVO> staticDataDir = ConfigVO<FuLiTouZiVO>.Instance.GetData();
		if (staticDataDir != null && staticDataDir.Count > 0) {
			// A local that hides the field; it keys each record by PageID 1 or 2, and configs with
			// other pages add nothing until one of those is seen.
			int curFuLiTouZiType = 0;
			int price = -1;
			string tip = null;
			foreach(KeyValuePair<int,FuLiTouZiVO> pair in staticDataDir) {
				
				if(pair.Value.PageID == 1) {
					curFuLiTouZiType = 1;
				}else if(pair.Value.PageID == 2) {
					curFuLiTouZiType = 2; 
				}
				if (curFuLiTouZiType > 0) {
					tip = pair.Value.Tips_1;
					price=pair.Value.Price;
					if(voDir == null){
						voDir = new DictionaryView<int, FuLiGiftTouZiData>();
					}
					// The record starts with no rows; LoadFundXml fills childList afterwards.
					voDir.Add(curFuLiTouZiType, new FuLiGiftTouZiData{touType = curFuLiTouZiType, price = price, tip = tip, rewardValue=0,childList=null});
				}
			}
		}
	}


	private void LoadFundXml(){
		
		DictionaryView<int, FuLiTouZiChildVO> staticPrivateDataDir = ConfigVO<FuLiTouZiChildVO>.Instance.GetData();
		
		if (staticPrivateDataDir != null && staticPrivateDataDir.Count > 0) {
			int id = -1;
			int touTiTouType = -1;
			totalRate = 0;
			foreach(KeyValuePair<int,FuLiTouZiChildVO> item in staticPrivateDataDir){
				FuLiTouZiChildVO childVo = item.Value;
				id = childVo.ID;
				// goalType selects the account a return belongs to and must already be a key in
				// voDir.
				touTiTouType = childVo.goalType;

                List<KeyValuePair<int, FuLiGiftTouZiItemData>> temp = voDir[touTiTouType].childList;
                if (temp == null)
                {
                    temp = new List<KeyValuePair<int, FuLiGiftTouZiItemData>>();
                }

                // Every row starts at state 2, not reachable, until server info or a level/day
                // check updates it.
                FuLiGiftTouZiItemData newItemData = new FuLiGiftTouZiItemData { ID = id, awardState = 2 };

                KeyValuePair<int, FuLiGiftTouZiItemData> containPair = new KeyValuePair<int, FuLiGiftTouZiItemData>(id, newItemData);
                if (!temp.Contains(containPair))
                {
                    temp.Add(containPair);
                }

                voDir[touTiTouType].childList = temp;

                // The tip is read as a percentage: "15%" adds 15 to totalRate, and text that does
                // not parse adds nothing.
                string rateText = childVo.tip.Replace("%", string.Empty);
                int rate = 0;
                if (int.TryParse(rateText, out rate))
                {
                    totalRate += rate;
                }
			}
		}
      
    }

	/// <summary>
	/// 第一个参数：投资的类型，列入等级账户，开服账户等
	/// </summary>
	/// <param name="touType">Tou type.</param>
	public void RefreshUIState(int touType = 0){

       //点击页签或者初始化页面后都会执行该操作
		if(touType != 0)
        {
            //点击页签后，只显示当前点击的页签的状态
            UpdateInfo(childDir[touType], voDir[touType].buyState, voDir[touType].rewardValue,touType);
        }
        else
        {
            //默认刷新等级账户
            UpdateInfo(childDir[1], voDir[1].buyState, voDir[1].rewardValue, 1);
        }

    }

	/// <summary>
	/// Refreshs the item list state.
	/// </summary>
	/// <param name="touType">Tou type.</param>
	public void RefreshItemListState(int touType){
		//先将当前的返利的UI界面做初始化
		ResetItemList ();
		// The grid was just cleared, so every row of the account is drawn afresh from childList.
		List<KeyValuePair<int, FuLiGiftTouZiItemData>> childList = voDir[touType].childList;//当前条目的返利列表

		if(childList != null && childList.Count > 0)
		{
		   List<KeyValuePair<int, FuLiGiftTouZiItemData>>.Enumerator e = childList.GetEnumerator();
		   int index = 0;

		   while(e.MoveNext())
		   {
			  // After ResetItemList the object list is empty, so the condition fails and each row
			  // gets a new instance from the template.
			  int useIndex = usedList.IndexOf(false);

		      //判断是否有未使用的界面
			   if(useIndex >= 0 && touZiDetailItemList.Count > index)
			   {
				   UpdateInfo(touZiDetailItemList[index], e.Current.Value);
				   usedList[useIndex] = true;
			   }else {
					//建立新的界面
					GameObject newItem = NGUITools.AddChild(m_Award.gameObject, m_FuLiPartTouZiItem);
					UpdateInfo (newItem, e.Current.Value);
					m_item = GetGameObject (n_item, newItem);
                   //缓动处理
					m_item.transform.localScale = Vector3.zero;
					TweenScale twenScale = m_item.GetComponent<TweenScale>();
					twenScale.delay = 0.3f + index * 0.1f;
					twenScale.PlayForward();

					UpdateInfo (newItem,e.Current.Value);
					touZiDetailItemList.Add(newItem);
					usedList.Add(true);
			   }
			   
			   index ++;
            }//while循环遍历集合中的键值

            // Asks the grid to lay its children out again after rows were added.
            m_Award.repositionNow = true;

        }
    }

    public void ShowInfoMsg(bool show)
    {
	    // Sets IsShowInfo to show; calling it with the current value changes nothing.
	    if (IsShowInfo != show) {
		    IsShowInfo = !IsShowInfo;
	    }
    }

    /// <summary>
    /// Returns 1 when the goal is met and 2 otherwise. Unknown account types and malformed level
    /// goals also return 2.
    /// </summary>
    private int GetAwardState(int touType, string goalNum)
    {
        int state = 2;
        if (touType == 1)//等级账户
        {
            string[] txtlength = goalNum.Split(',');
            if (txtlength.Length == 2)
            {
                // Life count and level are folded into one number. Example: goal "1,50" gives
                // 10050; a role with life 1 and level 60 gives 10060, which is at least 10050, so
                // the result is 1.
                if (Global.Data.roleData.ChangeLifeCount * 10000 + Global.Data.roleData.Level >= Global.SafeConvertToInt32(txtlength[0]) * 10000 + Global.SafeConvertToInt32(txtlength[1]))
                {
                    state = 1;
                }
                else
                {
                    state = 2;
                }
            }
        }
        else if(touType == 2)//开服账户
        {

            int goalDay = int.Parse(goalNum);
            state = GetServerDay() < goalDay ? 2 : 1;
        }
        else
        {
            state = 2;
        }


        return state;
    }

    private void ResetItemList()
    {
	    if (this.touZiDetailItemList != null && this.usedList != null) {
		    // Each row object is destroyed at once rather than at frame end, so the grid is empty
		    // before new rows are added in the same call.
		    for (int i=touZiDetailItemList.Count-1;i>=0;i--) {
			    this.usedList [i] = false;
			    GameObject item = touZiDetailItemList [i];
                UnityEngine.Object.DestroyImmediate(item);

            }
		    touZiDetailItemList.Clear();
	    }
    }
#endregion

    /// <summary>
    /// Releases the window's collections and resets the tab and info flag. With voDir null, the
    /// next InitializeComponent reloads the config.
    /// </summary>
    public void Clear()
    {
    	if(childDir != null) {
            childDir.Clear();
            childDir=null;
        }

    	if (this.touZiDetailItemList != null && touZiDetailItemList.Count > 0){
            for(int i =0; i < touZiDetailItemList.Count; i++){
			    UnityEngine.Object.Destroy(touZiDetailItemList[i]);
		    }
            touZiDetailItemList.Clear();
            touZiDetailItemList=null;
	    }

    	if (voDir != null) {
		    voDir.Clear ();
		    voDir = null;
	    }

        if(cacheDir!=null)
        {
            cacheDir.Clear();
            cacheDir=null;
        }

	    if (this.awardnum != null) {
		    awardnum.Clear ();
		    awardnum = null;
	    }

	    curFuLiTouZiType=0;
	    IsShowInfo=false;
    }

    #region 排序
    private void Sort(int touType)
    {
    }

    #endregion

    #region 时间处理逻辑

    /// <summary>
    /// 获取开服天数
    /// </summary>
    /// <returns></returns>
    private int GetServerDay()
    {
	    DateTime StartTime = Global.GetServerStartTime ();
	    DateTime curr = Global.GetCorrectDateTime ();
	    // The start day counts as day 1: on the start date the span is 0, so the result is 1.
	    return GetDaysSpanNum (curr, StartTime,true) + 1;
    }



    /// <summary>
    /// Returns whole days from right to left. With roundDay, both times are first cut to midnight,
    /// so only the calendar dates count.
    /// </summary>
    public int GetDaysSpanNum(DateTime left, DateTime right, bool roundDay = true)
    {
	    if (roundDay) {
		    DateTime leftDay = new DateTime (left.Year, left.Month, left.Day);
		    DateTime rightDay = new DateTime (right.Year, right.Month, right.Day);
		    // Ticks divided by 10,000,000 give seconds and 86400 seconds make a day; example: two
		    // days apart gives 172800 / 86400 = 2.
		    return (int)((leftDay.Ticks / 10000000 - rightDay.Ticks / 10000000) / 86400);
	    } else {
		    return (int)((left.Ticks / 10000000 - right.Ticks / 10000000) / 86400);
	    }
    }
    #endregion

    #region 外部UI处理
    /// <summary>
    /// Draws an account header: the buy button shows while the account is not bought, and the
    /// claimed-return percentage shows once it is.
    /// </summary>
    public void UpdateInfo(GameObject obj, int buyState, int reward, int touType = 0)
    {
		m_BtnGet = GetTMButton (n_BtnGet, obj);
		m_zuanshisprite = GetSprite (n_zuanshisprite, obj);

		m_zuanshiLAb = GetLabel (n_zuanshiLAb, obj);
		m_BtnLab = GetLabel (n_BtnLab, obj);		
		m_yilingqufanliNum = GetLabel (n_yilingqufanliNum, obj);
        if (buyState == 1)// 1 ：已购买投资账户
        {
            m_BtnGet.gameObject.SetActive(false);
            int price = voDir[touType].price;
            // Example: reward 500 and price 1000 give 50%; a price of 0 or less uses reward * 100
            // so the division is skipped.
            float per = (price <= 0) ? reward * 100f : reward * 100f / price;
            m_yilingqufanliNum.text = string.Format("{0:F0}%", per);
            m_yilingqufanliNum.gameObject.SetActive(true);

        }
        else if (buyState == 0)// 0 ：未购买投资账户
        {
            m_BtnGet.gameObject.SetActive(true);
            m_yilingqufanliNum.gameObject.SetActive(false);
        }

        // The claimed total is also stored on the record as hasGet each time the header is drawn.
        voDir[touType].hasGet = reward;
    }

    /// <summary>
    /// Copies the account's config values into its record and binds the header labels. The buy
    /// button sends a buy request whose answer comes back through OnBuyInfo.
    /// </summary>
    public void InitItem(GameObject obj, int touType, int price, string tip)
    {
	    voDir [touType].touType = touType;
	    voDir [touType].price = price;
	    voDir [touType].tip = tip;
	    m_BtnGet = GetTMButton (n_BtnGet, obj);
	    m_zuanshisprite = GetSprite (n_zuanshisprite, obj);

	    m_zuanshiLAb = GetLabel (n_zuanshiLAb, obj);
	    m_BtnLab = GetLabel (n_BtnLab, obj);
	    m_nobuy = GetLabel (n_nobuy, obj);
	    m_dengjiNum = GetLabel (n_dengjiNum, obj);
	    m_yilingqufanliNum = GetLabel (n_yilingqufanliNum, obj);
	    m_yilingqufanli = GetLabel (n_yilingqufanli, obj);
	    m_dangqiandengji = GetLabel (n_dangqiandengji, obj);
	    m_tx = GetGameObject (n_tx, obj);

	    m_BtnGet.MouseLeftButtonUp = (GameObject go) => {
		    GameInstance.Game.SendBuyFanLi (touType);
	    };


	    // The header shows the account's price as a number.
	    m_zuanshiLAb.text = price.ToString ();
    }

    /// <summary>
    /// Draws one return row from its config and state. The claim button sends the goal type and row
    /// ID, and the answer comes back through OnGetAwardInfo.
    /// </summary>
    public void UpdateInfo(GameObject obj, FuLiGiftTouZiItemData itemData)
    {
	    FuLiTouZiChildVO childVo = (FuLiTouZiChildVO)itemData.GetStaticData (0);
	    
	    getBtn = GetTMButton(n_TouZiBtnGet,obj);
	    m_touziBg = GetSprite(n_touziBg, obj);
	    m_fanli = GetSprite(n_fanli, obj);
	    m_zuanshi = GetSprite(n_zuanshi, obj);
	    levelLab = GetLabel(n_day, obj);
	    m_denglu = GetLabel(n_denglu, obj);
	    m_tian = GetLabel(n_tian, obj);
	    m_yiwanchengLabel = GetLabel(n_yiwanchengLabel, obj);
	    m_fanlilabel = GetLabel(n_fanlilabel, obj);
	    wingLab = GetLabel(n_fanliNum, obj);
	    m_fanliLab = GetLabel(n_fanliLab, obj);
	    m_yiwancheng = GetGameObject(n_yiwancheng, obj);
	    m_HuoDongTipIcon = GetGameObject(n_HuoDongTipIcon, obj);

	    getBtn.MouseLeftButtonUp = (GameObject e) => {
		    // The click handler checks childVo for null, but the label lines below use it without
		    // that check.
		    if (childVo != null) {
			    GameInstance.Game.SendGetFanliInfo (childVo.goalType, itemData.ID);
		    }
	    };
   
	    
        levelLab.text = childVo.GetLevelLimit();
        wingLab.text = childVo.rewardCount.ToString();
        m_fanliLab.text = childVo.beiShuTip;

        // State 0 hides the button and shows the completed label. State 1 shows an enabled button
        // with the tip icon. State 2 shows a disabled button. Any other value leaves the controls
        // as they were.
        if (itemData.awardState == 0)
        {
            getBtn.isEnabled = false;
            getBtn.gameObject.SetActive(false);
            m_yiwanchengLabel.gameObject.SetActive(true);
            m_HuoDongTipIcon.SetActive(false);

        }
        else if (itemData.awardState == 1)
        {
            getBtn.isEnabled = true;
            getBtn.gameObject.SetActive(true);
            m_yiwanchengLabel.gameObject.SetActive(false);
            m_HuoDongTipIcon.SetActive(true);

        }
        else if (itemData.awardState == 2)
        {
            getBtn.isEnabled = false;
            getBtn.gameObject.SetActive(true);
            m_yiwanchengLabel.gameObject.SetActive(false);
            m_HuoDongTipIcon.SetActive(false);

        }


    }

#endregion
}
