/*
 * Drives the window where a player browses guilds sent by the server, applies to one or to any
 * guild at once, opens a private chat with a guild's leader, or creates a new guild. When the
 * layout loads, the widget fields are filled and the first page is requested. Each list reply
 * advances the page counter, is sorted, and is handed to an XWrapContent, which calls back for
 * each row so InitItem can fill, animate and auto-select it. The selected row, tracked by BHID,
 * feeds Apply and Chat, and the applied flags come from the list's AppliedBHList. Creating a guild
 * checks the name and requirements, runs a word filter, sends the request and arms a delayed
 * timeout that the server's reply or Close cancels.
 */
using UnityEngine;
using System.Collections.Generic;
using Server.Data;
using Server;
using AldaRix.Common;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Common;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;

public class FightTeamCreateLogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the guild list, the answer to applying and the creation's result (retCode:roleID:bhid,
    /// which ends the wait the request showed) reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The whole byte payload of the list reply is deserialized as BangHuiListData, and
        // GetDataFromServer drops a null result or a null list.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GETBANGHUILIST, e => GetDataFromServer(DataHelperEx.BytesToObject<BangHuiListData>(e.bytesData, 0, e.bytesData.Length)));
        // The apply reply carries the guild ID in fields[0] and a return code in fields[1]. Both
        // are parsed with SafeConvertToInt32 and passed on.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_APPLYTOBHMEMBER, e => NotifyApplyResult(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1])));
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_CREATEBANGHUI, e =>
        {
            // The net-waiting indicator is hidden before the result is handled, so it goes away on
            // every create reply, whether it succeeded or failed.
            Super.HideNetWaiting();
            NotifyCreateBangHuiResult(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1]), Global.SafeConvertToInt32(e.fields[2]));
        });
    }

    /// <summary>
    /// Names of child nodes in the loaded layout. InitializeComponent looks up each one to fill the
    /// matching m_ field.
    /// </summary>
    protected const string Btn_CheckBox = "Btn_CheckBox";
    protected const string Btn_OpenCreatePanel = "Btn_OpenCreatePanel";
    protected const string Btn_Create = "Btn_Create";
    protected const string Btn_Close = "Btn_Close";
    protected const string Btn_OneKey = "Btn_OneKey";
    protected const string Btn_Apply = "Btn_Apply";
    protected const string Btn_Chat = "Btn_Chat";
    protected const string SearchBtn = "SearchBtn";
    protected const string ClearBtn = "ClearBtn";
    protected const string Spr_CheckBox = "Spr_CheckBox";
    protected const string LevelOrder = "LevelOrder";
    protected const string Lbl_NeedJinBi = "Lbl_NeedJinBi";
    protected const string Lbl_NeedXinWu = "Lbl_NeedXinWu";
    protected const string Lbl_NeedLevel = "Lbl_NeedLevel";
    protected const string NoZhanMengTxt = "NoZhanMengTxt";
    protected const string MengZhuName = "MengZhuName";
    protected const string SwearText = "SwearText";
    protected const string LevelLabel = "LevelLabel";
    protected const string LeftNum = "LeftNum";
    protected const string CreatePanel = "CreatePanel";
    protected const string Input = "Input";
    protected const string Model3DShow = "Model3DShow";
    protected const string Item = "Item";
    protected const string CreateScrollBar = "CreateScrollBar";
    protected const string SerchInput = "SerchInput";
    protected const string ScrollView = "ScrollView";
    protected const string Grid = "Grid";
    /// <summary>
    /// Set when the layout finishes loading and cleared in Close, so it is non-null only while this
    /// window is loaded.
    /// </summary>
    public static FightTeamCreateLogic Instance = null;

    protected TMButton m_Btn_CheckBox;
    protected TMButton m_Btn_OpenCreatePanel;
    protected TMButton m_Btn_Create;
    protected TMButton m_Btn_Close;
    protected TMButton m_Btn_OneKey;
    protected TMButton m_Btn_Apply;
    protected TMButton m_Btn_Chat;
    protected TMButton m_SearchBtn;
    protected TMButton m_ClearBtn;
    protected UISprite m_Spr_CheckBox;
    protected UISprite m_LevelOrder;
    protected UILabel m_Lbl_NeedJinBi;
    protected UILabel m_Lbl_NeedXinWu;
    protected UILabel m_Lbl_NeedLevel;
    protected UILabel m_NoZhanMengTxt;
    protected UILabel m_MengZhuName;
    protected UILabel m_SwearText;
    protected UILabel m_LevelLabel;
    protected UILabel m_LeftNum;
    protected GameObject m_CreatePanel;
    protected GameObject m_Input;
    protected GameObject m_Model3DShow;
    protected GameObject m_Item;
    protected GameObject m_CreateScrollBar;
    protected UIInput m_SerchInput;
    protected UIScrollView m_ScrollView;
    protected UIGrid m_Grid;
	/// <summary>
	/// List control taken from the Grid node. It receives BangHuiItemData lists and calls
	/// OnRefreshDataDel for each row it fills.
	/// </summary>
	private XWrapContent m_wrapContent;
    /// <summary>
    /// Zero-based page for the next list request. It is reset to 0 whenever the list is reloaded
    /// from the start, and GetDataFromServer increments it each time a list arrives.
    /// </summary>
    private int CurrentSelectedPage = 0;
	/// <summary>
	/// Name field of the create panel, taken from the Input node. Its onChange handler keeps the
	/// LeftNum counter current.
	/// </summary>
	private UIInput mInput;
    private UIScrollBar m_Scrollbar = null;
    /// <summary>
    /// DisplayCreatePart recomputes these flags each time the create panel opens. The Create
    /// handler blocks on LevelOk, and treats MoneyOk being false as a prompt to cover the
    /// shortfall.
    /// </summary>
    private bool MoneyOk = true;
    private bool GoodsOk = true;
    private bool LevelOk = true;

	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_FightTeamCreate;
	}
	
	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}
    
    /// <summary>
    /// Entries per list request: GetListData sends a start of page*100 and an end of start+100.
    /// </summary>
    private const int NumOfPage = 100;

	public override void Open()
	{
		m_bIsFullScreenUI = true;
		// Closing first when the window is already open clears the timer, Instance and curItem
		// before the layout is loaded again.
		if(isOpen())
		{
			Close();
		} 

		base.Open();
		
		LoadUIByPath(UIConst.UI_FightTeamCreate_PATH);
		
		OpenForm();
	}

	/// <summary>
	/// Wires the chat, search and one-key buttons. It uses the button and input fields, so
	/// InitializeComponent must have filled them first.
	/// </summary>
	protected override void OnUILoadFinish (bool bSuccess) {
        Instance = this;

        m_Btn_Chat.MouseLeftButtonUp = new ButtonUpEventHandler(ClickBtn_Chat);

		m_SearchBtn.MouseLeftButtonUp = delegate (GameObject obj)
        {
            CurrentSelectedPage = 0;
            // A search that is blank after trimming falls back to the normal paged list instead of
            // sending an empty key.
            string str = m_SerchInput.value.Trim();
            if (0 == str.Length)
            {
                GetListData();
                return;
            }
            int roleId = Global.Data.roleData.RoleID;
            // The search request is the role ID and the trimmed text joined by a colon; for
            // example, role 1001 searching abc sends 1001:abc.
            string keys = roleId + ":" + str ;
            SendMessage(TCPGameServerCmds.CMD_SPR_SEARCH_BANGHUI_LIST, keys);
        };
        m_Btn_OneKey.MouseLeftButtonUp = delegate(GameObject obj)
        {
            // One-key applying needs at least one listed guild; otherwise the player is offered
            // the create panel.
            if (ProcessNoTeam())
            {
                return;
            }
            OnSubmit(true);
        };
	}

    /// <summary>
    /// Returns true and shows a message box when no guild list has arrived or the list is empty.
    /// Confirming the box runs the open-create-panel button's handler, so the player lands in the
    /// create panel. Callers stop when this returns true.
    /// </summary>
    private bool ProcessNoTeam()
    {
        if (null == mBangHuiListData || null == mBangHuiListData.BangHuiItemDataList || mBangHuiListData.BangHuiItemDataList.Count <= 0)
        {
            TMUITool.MessageBox(string.Format(Localization.Get("STR_DANGQIANHUANMEIYOUZHAN5762"), new object[0]),
                delegate(GameObject sv)
                {
                    m_Btn_OpenCreatePanel.MouseLeftButtonUp(m_Btn_OpenCreatePanel.gameObject);
                }, null);
            return true;
        }
        return false;
    }

    private void ClickBtn_Chat(GameObject go)
    {
        if (null != curItem)
        {
            List<BangHuiItemData> bangHuiItemDataList = mBangHuiListData.BangHuiItemDataList;
            BangHuiItemData itemData = null;
            // Finds the stored entry whose BHID matches the selected row's ZhanMengId. If several
            // match, the last one wins; if none match, the click does nothing.
            for (int i = 0; i < bangHuiItemDataList.Count; i++)
            {
                if (bangHuiItemDataList[i].BHID == curItem.ZhanMengId)
                {
                    itemData = bangHuiItemDataList[i];
                }
            }
            
            if (null == itemData)
            {
                return;
            }

            TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamCreate, false, false, true, true);
            // The leader's ID, name, zone, level and icon come from the stored entry, and the
            // leader's occupation is passed through CalcOriginalOccupationID before use.
            PlayZone.GetInstance().ShowPrivateChat(itemData.BZRoleID, itemData.BZRoleName, itemData.ZoneID, itemData.BZLevel, (int)Global.CalcOriginalOccupationID(itemData.BZOccupation), 0, itemData.openid, itemData.headIconURL);
        }
    }

    /// <summary>
    /// Compares row Transforms by reading back their labels: ascending by the level text, then by
    /// the member count before the slash, so 12/30 counts as 12. Both values are parsed with
    /// SafeConvertToInt32.
    /// </summary>
    public static int SortUp(Transform a, Transform b)
    {
        FightTeamCreateItem aTeam = a.GetComponent<FightTeamCreateItem>();
        FightTeamCreateItem bTeam = b.GetComponent<FightTeamCreateItem>();
        int labelA = aTeam.Lbl_TeamLevel.text.SafeConvertToInt32();
        int lableB = bTeam.Lbl_TeamLevel.text.SafeConvertToInt32();
        if (labelA == lableB)
        {
            int countA = aTeam.Lbl_MemberCount.text.Split('/')[0].SafeConvertToInt32();
            int countB = bTeam.Lbl_MemberCount.text.Split('/')[0].SafeConvertToInt32();
            return countA - countB;
        }
        else
        { 
            return labelA - lableB;
        }
    }

    /// <summary>
    /// Mirror of SortUp: descending by level, then descending by member count.
    /// </summary>
    public static int SortDown(Transform a, Transform b)
    {
        FightTeamCreateItem aTeam = a.GetComponent<FightTeamCreateItem>();
        FightTeamCreateItem bTeam = b.GetComponent<FightTeamCreateItem>();
        int labelA = aTeam.Lbl_TeamLevel.text.SafeConvertToInt32();
        int lableB = bTeam.Lbl_TeamLevel.text.SafeConvertToInt32();
        if (labelA == lableB)
        {
            int countA = aTeam.Lbl_MemberCount.text.Split('/')[0].SafeConvertToInt32();
            int countB = bTeam.Lbl_MemberCount.text.Split('/')[0].SafeConvertToInt32();
            return countB - countA;
        }
        else
        {
            return lableB - labelA;
        }
    }

    /// <summary>
    /// Same ordering as SortUp, but on the data itself: QiLevel, then TotalNum, both ascending.
    /// Levels 3 and 5 give -2, so the level-3 guild sorts first.
    /// </summary>
    public static int NewSortUp(BangHuiItemData a , BangHuiItemData b)
    {
        int labelA = a.QiLevel;
        int lableB = b.QiLevel;
        if (labelA == lableB)
        {
            int countA = a.TotalNum;
            int countB = b.TotalNum;
            return countA - countB;
        }
        else
        {
            return labelA - lableB;
        }
    }

    /// <summary>
    /// Descending counterpart and the default list order: higher QiLevel comes first, and among
    /// equal levels the larger TotalNum comes first. For equal levels with 20 and 25 members it
    /// returns 5, which puts the 25-member guild ahead.
    /// </summary>
    public static int NewSortDown(BangHuiItemData a, BangHuiItemData b)
    {
        int labelA = a.QiLevel;
        int lableB = b.QiLevel;
        if (labelA == lableB)
        {
            int countA = a.TotalNum;
            int countB = b.TotalNum;
            return countB - countA;
        }
        else
        {
            return lableB - labelA;
        }
    }

    /// <summary>
    /// Cancels a pending create timeout and hides the waiting indicator it belongs to. It then
    /// drops the static Instance and the selection, so a later open starts with no row selected.
    /// </summary>
    public override void Close()
    {
        if (null != mDispatcherTimer)
        {
            mDispatcherTimer.Dispose();
            mDispatcherTimer = null;
            Super.HideNetWaiting();
        }
        Instance = null;
        curItem = null;
        base.Close();
    }

    /// <summary>
    /// Timeout started by ShowNetWaiting after a create request; null while no request is waiting.
    /// </summary>
    DispatcherTimer mDispatcherTimer;

	/// <summary>
	/// Closes the window if the layout failed to load; otherwise it fetches each widget by its node
	/// name and wires the panel. The name input's onChange shows the typed length as n/6. Toggling
	/// the checkbox flips its sprite and reloads from page 0, which changes the filter argument
	/// that GetListData sends. When a list exists, clicking the level header flips the arrow sprite
	/// between Down_02 and Up_02, re-sorts the stored list, selects its first guild and refreshes
	/// the rows. Apply needs a selected row, and Clear reloads page 0 and empties the search box.
	/// </summary>
	protected override void InitializeComponent(bool bSuccess)
    {
		if(!bSuccess)
		{
			Close();
			return;
		}

		m_Btn_CheckBox= GetTMButton(Btn_CheckBox);
		m_Btn_OpenCreatePanel= GetTMButton(Btn_OpenCreatePanel);
		m_Btn_Create= GetTMButton(Btn_Create);
		m_Btn_Close= GetTMButton(Btn_Close);
        m_Btn_OneKey = GetTMButton(Btn_OneKey);
		m_Btn_Apply= GetTMButton(Btn_Apply);
		m_Btn_Chat= GetTMButton(Btn_Chat);
		m_SearchBtn= GetTMButton(SearchBtn);
		m_ClearBtn= GetTMButton(ClearBtn);
		m_Spr_CheckBox= GetSprite(Spr_CheckBox);
		m_LevelOrder= GetSprite(LevelOrder);
		m_Lbl_NeedJinBi= GetLabel(Lbl_NeedJinBi);
		m_Lbl_NeedXinWu= GetLabel(Lbl_NeedXinWu);
		m_Lbl_NeedLevel= GetLabel(Lbl_NeedLevel);
		m_NoZhanMengTxt= GetLabel(NoZhanMengTxt);
		m_MengZhuName= GetLabel(MengZhuName);
		m_SwearText= GetLabel(SwearText);
		m_LevelLabel= GetLabel(LevelLabel);
		m_LeftNum= GetLabel(LeftNum);
		m_CreatePanel= GetGameObject(CreatePanel);
		m_Input= GetGameObject(Input);
		m_Model3DShow= GetGameObject(Model3DShow);
		m_Item= GetGameObject(Item);
		m_CreateScrollBar= GetGameObject(CreateScrollBar);
		m_SerchInput= GetUIInput(SerchInput);
		m_ScrollView= GetUIScrollView(ScrollView);
		m_Grid= GetGrid(Grid);

		m_wrapContent = m_Grid.GetComponent<XWrapContent>();
        m_Scrollbar = m_CreateScrollBar.GetComponent<UIScrollBar>();
		mInput = m_Input.GetComponent<UIInput>();
		EventDelegate.Add(mInput.onChange, ()=>{
			m_LeftNum.text = string.Format("{0}/6",mInput.value.Length);
		});

		m_Spr_CheckBox.enabled = false;
        m_Btn_CheckBox.MouseLeftButtonUp = delegate(GameObject s)
        {
			m_Spr_CheckBox.enabled = !m_Spr_CheckBox.enabled;
            CurrentSelectedPage = 0;
            GetListData();
        };
		
        m_Btn_OpenCreatePanel.MouseLeftButtonUp = delegate(GameObject s)
        {
			DisplayCreatePart();
        };

        m_Btn_Close.MouseLeftButtonUp = delegate(GameObject s)
        {
			m_CreatePanel.SetActive(false);
        };
        
        GetListData();

		m_LevelOrder.spriteName = "Down_02";
		UIEventListener.Get(m_LevelLabel.gameObject).onClick = delegate(GameObject obj)
        {
            if (null != mBangHuiListData && null != mBangHuiListData.BangHuiItemDataList && mBangHuiListData.BangHuiItemDataList.Count > 0)
            {
                if (m_LevelOrder.spriteName == "Down_02")
                {
                    m_LevelOrder.spriteName = "Up_02";
                    mBangHuiListData.BangHuiItemDataList.Sort(NewSortUp);
                }
                else
                {
                    m_LevelOrder.spriteName = "Down_02";
                    mBangHuiListData.BangHuiItemDataList.Sort(NewSortDown);
                }

                m_curSelectedZhanMengId = mBangHuiListData.BangHuiItemDataList[0].BHID;
                m_wrapContent.RefreshItemData(mBangHuiListData.BangHuiItemDataList);
            }
        };

		m_Btn_Apply.MouseLeftButtonUp = delegate(GameObject obj)
        {
            if (ProcessNoTeam())
            {
                return;
            }
            if (null != curItem) 
            {
                OnSubmit();    
            }
        };

        m_ClearBtn.MouseLeftButtonUp = delegate(GameObject obj)
        {
            CurrentSelectedPage = 0;
            GetListData();
            m_SerchInput.value = string.Empty;
        };
        
        m_wrapContent.RefreshDataDel = OnRefreshDataDel;
	}

    /// <summary>
    /// Replaces the displayed model: the holder's first child is destroyed, then the flag model of
    /// the first BangHuiShenJiVO entry is loaded from UIModel/ with its .unity3d suffix removed, so
    /// flag.unity3d becomes UIModel/flag. It needs at least one BangHuiShenJiVO entry.
    /// </summary>
    void Show3dModel()
    {
        if (m_Model3DShow.transform.childCount > 0)
        {
            Destroy(m_Model3DShow.transform.GetChild(0).gameObject);
        }
        ListView<BangHuiShenJiVO> list = BangHuiShenJiVO.GetAllData();
        string path = list[0].FlagName.Replace(".unity3d", string.Empty);
        path = "UIModel/" + path;
        UIHelper.LoadModelResource(m_Model3DShow.GetComponent<Modal3DShow>(), path, 1f);
    }
    /// <summary>
    /// GetDataFromServer advances CurrentSelectedPage after each reply, so calling GetListData
    /// again asks for the following page.
    /// </summary>
    void ShowNextPage()
    {
        GetListData();
    }

	private void GetListData()
	{
		// For example, page 2 gives startId 200 and endId 300.
		int startId = CurrentSelectedPage*NumOfPage;
        int endId = startId + NumOfPage;
        // The first argument is 0 while the checkbox sprite is shown and -1 otherwise.
        GameInstance.Game.SpriteGetBangHuiListData(m_Spr_CheckBox.enabled ? 0 : -1, startId, endId);
	}

	private void DisplayCreatePart()
	{
        int itemID = Global.CreateBangHuiNeedDaoju;
        int totalNum;
        // With -1 the item check is skipped: the item label is left untouched and GoodsOk keeps
        // its earlier value.
        if (itemID != -1)
        {
            totalNum = GoodsManager.GetTotalGoodsCountByID(itemID);
            m_Lbl_NeedXinWu.text = string.Format(Localization.Get("STR_ZHANMENGLING5763"), totalNum);
            // Owning none of the item turns the count red and clears GoodsOk; any positive count
            // is shown in green.
            if (totalNum <= 0)
            {
                GoodsOk = false;
                m_Lbl_NeedXinWu.color = TMUITool.HexToColorEx(UIConst.Color_UInt_Red);
            }
            else
            {
                GoodsOk = true;
                m_Lbl_NeedXinWu.color = TMUITool.HexToColorEx(UIConst.Color_UInt_EquipGreen);
            }
        }
        string colorStr = UIConst.NewUI_Str_White;
        // Gold below the creation cost colours the cost red and clears MoneyOk. The label is the
        // colour prefix followed by the cost.
        if (Global.Data.roleData.Gold < Global.CreateBangHuiNeedTongQian) 
        {
            colorStr = UIConst.NewUI_Str_Red;
            MoneyOk = false;
		} else {
            MoneyOk = true;
        }
        m_Lbl_NeedJinBi.text = colorStr + Global.CreateBangHuiNeedTongQian + "";
        
        colorStr = UIConst.Color_Str_Normal;
        LevelOk = true;
        // ChangeLifeCount is compared first: a lower count fails, a higher count passes whatever
        // the level, and only an equal count also checks Level. With a requirement of 1 and level
        // 50, a player at 2 and level 10 passes, while one at 1 and level 40 fails.
        if (Global.Data.roleData.ChangeLifeCount < Global.CreateBangHuiZhuansheng) 
        {
            colorStr = UIConst.Color_Str_Red;
            LevelOk = false;
        }
        else if (Global.Data.roleData.ChangeLifeCount == Global.CreateBangHuiZhuansheng && Global.Data.roleData.Level < Global.CreateBangHuiNeedLevel)
        {
            colorStr = UIConst.Color_Str_Red;
            LevelOk = false;
        }
		m_Lbl_NeedLevel.text = colorStr + string.Format (Global.GetLang("【{0}】"), Global.SetLevel (Global.CreateBangHuiNeedLevel, true, true));
		
		mInput.defaultText = Localization.Get("STR_DIANJISHURU2415");
        m_CreatePanel.SetActive(true);
        
        // The Create handler is reassigned each time the panel opens, so it replaces the earlier
        // one and uses the flags just computed.
        m_Btn_Create.MouseLeftButtonUp = delegate(GameObject s)
        {
            if (!Global.IsHavingBangHui())
            {
                if (false == GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.BangHuiSystem, false, false))
                {
                    Super.HintMainText(Localization.Get("STR_RENWUWEIDACHENGWU5765"), 0, MainHintLogic.HintIconType.Goods);

                    return;
                }
                if (MUDebug.IsOpenDebug)
                {
                    MUDebug.Log("the input value is " + mInput.value);
                }
                // The name is trimmed and stripped of ', |, $ and both the half-width and
                // full-width colon. The request later joins the name and the platform name with $,
                // and stripping $ keeps that separator unambiguous.
                mInput.value = mInput.value.Trim();
                mInput.value = Global.StringReplaceAll(mInput.value, "'", string.Empty);
                mInput.value = Global.StringReplaceAll(mInput.value, "|", string.Empty);
                mInput.value = Global.StringReplaceAll(mInput.value, "$", string.Empty);
                mInput.value = Global.StringReplaceAll(mInput.value, ":", string.Empty);
                mInput.value = Global.StringReplaceAll(mInput.value, "：", string.Empty);

                // Names that hit the local filter list get a message box; WordsFilterMgr runs
                // later as a second check.
                if (Global.IncludeReplaceFilterFileds(mInput.value))
                {
                    TMUITool.MessageBox(Localization.Get("STR_ZHANMENGMINGCHENGDANGZHONG2417"));
                    return;
                }
                if (Global.IsHavingBangHui())
                {
                    Super.HintMainText(Localization.Get("STR_NIYIJINGZAIZHANMENG2418"), 0, MainHintLogic.HintIconType.Goods);

                    return;
                }
                // Submitting the placeholder text unchanged is rejected.
                if (mInput.value == Localization.Get("STR_ZHANMENGMINGCHENGLIUGE5766"))
                {
                    Super.HintMainText(Localization.Get("STR_QINGSHURUYAOCHUANGJIAN2420"), 0, MainHintLogic.HintIconType.Goods);

                    return;
                }
                // The accepted length after cleaning is 2 to 7 characters. A one-character name
                // fails this check, and an eight-character name fails the next one.
                if (mInput.value.Length < 2)
                {
                    Super.HintMainText(Localization.Get("STR_NINSHURUDEZHANMENG5767"), 0, MainHintLogic.HintIconType.Goods);

                    return;
                }
                if (mInput.value.Length > 7)
                {
                    Super.HintMainText(Localization.Get("STR_NINSHURUDEZHANMENG5768"), 0, MainHintLogic.HintIconType.Goods);

                    return;
                }
                if (Global.ContainsEmoji(mInput.value))
                {
                    Super.HintMainText(Localization.Get("STR_SHURUMINGZIBUNENG17"), 0, MainHintLogic.HintIconType.Goods);

                    return;
                }
                // The level requirement blocks creation outright, while a money shortfall only
                // adds a confirmation step.
                if (false == LevelOk)
                {
                    Super.HintMainText(string.Format(Localization.Get("STR_CHUANGJIANZHANMENGXUYAO2425"), Global.CreateBangHuiNeedLevel), 0, MainHintLogic.HintIconType.Goods);

                    return;
                }
                if (false == MoneyOk)
                {
                    string content3 = Global.GetLang(string.Format(Localization.Get("STR_NINDANGQIANBUZUSHI5446"), UIHelper.getBindYuanBaoName()));
                    // The choice box receives the shortfall, cost minus gold, as its last
                    // argument; for example, a cost of 500 with 320 gold passes 180. Only
                    // confirming the box runs the filter and sends the request.
                    TMUITool.MessageBoxCanSelect(content3, (GameObject g) =>
                    {
                        WordsFilterMgr.ExecWordsFilter(mInput.value, delegate(object content, ExecWordsFilterEventArgs result)
                        {
                            // A positive ret reports the filter's failure with its code and
                            // message, and a positive is_dirty rejects the name. The request is
                            // sent only when neither value is positive.
                            if (result.ret > 0)
                            {
                                Super.HintMainText(string.Format(Localization.Get("STR_YUGUOLVCIFUWU2426"), result.ret, result.msg),
                                    0, MainHintLogic.HintIconType.Goods);

                                return;
                            }
                            else if (result.is_dirty > 0)
                            {
                                Super.HintMainText(Localization.Get("STR_ZHANMENGMINGCHENGHEZHAN2427"), 0, MainHintLogic.HintIconType.Goods);

                                return;
                            }

                            // The request text is the cleaned name, a $, then the platform name,
                            // with an empty second argument. ShowNetWaiting then arms the timeout.
                            GameInstance.Game.SpriteCreateBangHui(string.Format("{0}${1}", Global.StringTrim(mInput.value), PlatSDKMgr.PlatName), string.Empty);
                            ShowNetWaiting();
                        });
                    }, null, MsgBoxUILogic.MsgBoxBtnType.IsSweep, 40, (int)(Global.CreateBangHuiNeedTongQian - Global.Data.roleData.Gold));

                    return;
                }

                // Same filter-then-send steps as the confirmed path, run directly when there is
                // enough money.
                WordsFilterMgr.ExecWordsFilter(mInput.value, delegate(object content, ExecWordsFilterEventArgs result)
                {
                    if (result.ret > 0)
                    {
                        Super.HintMainText(string.Format(Localization.Get("STR_YUGUOLVCIFUWU2426"), result.ret, result.msg), 0, MainHintLogic.HintIconType.Goods);

                        return;
                    }
                    else if (result.is_dirty > 0)
                    {
                        Super.HintMainText(Localization.Get("STR_ZHANMENGMINGCHENGHEZHAN2427"), 0, MainHintLogic.HintIconType.Goods);

                        return;
                    }

                    GameInstance.Game.SpriteCreateBangHui(string.Format("{0}${1}", Global.StringTrim(mInput.value), PlatSDKMgr.PlatName), string.Empty);
                    ShowNetWaiting();
                });
            }
            else
            {
                // A player who already belongs to a guild only gets a hint.
                Super.HintMainText(Localization.Get("STR_NINYIJINGJIARUZHAN2533"), 0, MainHintLogic.HintIconType.Goods);

            }
        };
	}

    /// <summary>
    /// Arms a delayed callback (5f). If no create reply arrives first, it hints at a poor network
    /// and hides the waiting indicator. NotifyCreateBangHuiResult and Close dispose it.
    /// </summary>
    public void ShowNetWaiting()
    {
        mDispatcherTimer = UIHelper.DelayInvoke(5f, (object s, System.EventArgs e) =>
        {
            Super.HintMainText(Localization.Get("STR_WANGLUOHUANJINGJIAOCHA5769"), 0, MainHintLogic.HintIconType.Goods);

            Super.HideNetWaiting();
        });
    }

    /// <summary>
    /// Latest list reply. Chat, the one-key and Apply checks, header sorting and row filling all
    /// read it, and its AppliedBHList decides which rows show as applied.
    /// </summary>
    private BangHuiListData mBangHuiListData;

	/// <summary>
	/// A null reply or null list is dropped without advancing the page. Otherwise the page
	/// advances, lists with two or more entries are first ordered by TotalCombatForce (highest
	/// first), and the list is stored and displayed. DisplayZhanMengList then re-sorts it by level
	/// and member count, which sets the order shown.
	/// </summary>
	public void GetDataFromServer(BangHuiListData data)
    {
        if (data == null || data.BangHuiItemDataList == null)
        {
            return;
        }
		CurrentSelectedPage++;
		if (data.BangHuiItemDataList.Count > 1)
        {
			List<BangHuiItemData> list = data.BangHuiItemDataList;
			list.Sort((BangHuiItemData a,BangHuiItemData b)=>(a.TotalCombatForce>b.TotalCombatForce)?-1:((a.TotalCombatForce< b.TotalCombatForce)?1:0));
	    }
        mBangHuiListData = data;
        DisplayZhanMengList(data);
        // The help system is told this window's type once data is shown.
        UserHelpManager.Instance.OnOpenUI(GetUIWindowType());
	}

	/// <summary>
	/// Index of the next row filled since the list was last set; InitItem uses it to stagger the
	/// entrance animation.
	/// </summary>
	private int m_wrapContentindex = 0;
    /// <summary>
    /// BHID of the guild to highlight. A row carrying this ID is selected when InitItem fills it,
    /// so the highlight follows the guild as rows are reused.
    /// </summary>
    private int m_curSelectedZhanMengId = 0;
	private void DisplayZhanMengList(BangHuiListData data)
	{
		List<BangHuiItemData> ZhanMengList = data.BangHuiItemDataList;
        if (null == ZhanMengList || ZhanMengList.Count == 0)
        {
            // An empty list clears the rows and shows the no-guild text.
            m_wrapContent.RefreshItemData(new List<BangHuiItemData>());
            m_NoZhanMengTxt.gameObject.SetActive(true);
            return;
        }
        m_NoZhanMengTxt.gameObject.SetActive(false);
		ZhanMengList.Sort (NewSortDown);

        // Resetting the row index and choosing the first guild before InitItemData lets the first
        // rows animate and selects the top guild as it is filled.
        m_wrapContentindex = 0;
        m_curSelectedZhanMengId = ZhanMengList[0].BHID;
		m_wrapContent.InitItemData(ZhanMengList);
	}
	/// <summary>
	/// Callback from XWrapContent for each row it fills. The counter rises on every call until
	/// DisplayZhanMengList resets it.
	/// </summary>
	private void OnRefreshDataDel(GameObject item, object itemData)
	{
		InitItem(item, itemData as BangHuiItemData, 0.2f, 0.1f, m_wrapContentindex);
		m_wrapContentindex++;
	}

    /// <summary>
    /// Stays true until a row with index 8 or more is filled, so only the first eight rows animate.
    /// If a list has eight or fewer rows it stays true, and the next list animates too.
    /// </summary>
    bool isFirstLoad = true;
	private void InitItem(GameObject itemObj, BangHuiItemData itemData, float delay, float interval, int index)
	{
		itemObj.SetActive(true);

		if (isFirstLoad && index < 8)
		{
			TweenScale tweenScale = itemObj.GetComponent<TweenScale>();
			tweenScale.ResetToBeginning();
			// Row index 3 starts after 0.2 + 3 * 0.1 = 0.5 s.
			tweenScale.delay = delay + index * interval;
			tweenScale.PlayForward();
		}else{
			isFirstLoad =false;
			itemObj.transform.localScale = Vector3.one;
		}

		FightTeamCreateItem item = itemObj.GetComponent<FightTeamCreateItem>();
		item.Lbl_TeamName.text = itemData.BHName;
        // The member cap comes from the ZhanMengJiBieVO entry for the guild's QiLevel, giving text
        // such as 12/30, which SortUp and SortDown split at the slash.
        ZhanMengJiBieVO vo = ConfigVO<ZhanMengJiBieVO>.Instance.GetData(itemData.QiLevel);
		item.Lbl_TeamLevel.text = itemData.QiLevel.ToString();
        item.Lbl_MemberCount.text = itemData.TotalNum + "/" + vo.RenShuShangXian;
		item.ZhanMengId = itemData.BHID;
		item.Item_Lbl_ID.text = itemData.ZoneSeqID.ToString();
		item.itemData = itemData;
		bool isApply = false;
		// The applied flag is rebuilt from the stored AppliedBHList each time a row is filled, not
		// carried over from the reused row.
		if (mBangHuiListData.AppliedBHList != null)
        {
            for (int i = 0; i < mBangHuiListData.AppliedBHList.Count; i++)
            {
                if (itemData.BHID == mBangHuiListData.AppliedBHList[i])
                {
                    isApply = true;
                    break;
                }
			}
		}
		item.ShenQing = isApply;
        UIEventListener.Get(item.gameObject).onClick = ClickCreateItem;

        // Every row starts deselected. Only the row matching m_curSelectedZhanMengId is selected,
        // through ClickCreateItem, which also updates the detail labels and the Apply button.
        item.IsSelected = false;
        if (m_curSelectedZhanMengId == itemData.BHID)
        {
            ClickCreateItem(itemObj);
        }
	}

	/// <summary>
	/// Selecting a row disables Apply if the player has already applied to that guild. It shows the
	/// guild's bulletin and leader name, moves the highlight from the previous row and remembers
	/// the guild's ID.
	/// </summary>
	private void ClickCreateItem(GameObject go)
	{
		FightTeamCreateItem clickItem = go.GetComponent<FightTeamCreateItem>();
		if (clickItem.ShenQing)
		{
			m_Btn_Apply.isEnabled = false;
		}
		else
		{
			m_Btn_Apply.isEnabled = true;
		}

        if (null != clickItem.itemData)
        {
            m_SwearText.text = clickItem.itemData.Bulletin;
            m_MengZhuName.text = clickItem.itemData.BZRoleName;
        }

		if (curItem != null) 
        {
			curItem.IsSelected = false;
		}

		curItem = clickItem;

		curItem.IsSelected = true;


        m_curSelectedZhanMengId = curItem.ZhanMengId;
	}

	/// <summary>
	/// The checks run in order: feature open, already applied (ignored for one-key), then the join
	/// level, which applies only while ChangeLifeCount is 0. It reads curItem even for one-key, so
	/// a row must be selected. One-key sends -1 with a null name, and a normal apply sends the
	/// selected guild's ID and shown name.
	/// </summary>
	private void OnSubmit(bool isOneKey = false)
    {
		if (false == GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.BangHuiSystem, false, false))
        {
            Super.HintMainText(Localization.Get("STR_RENWUWEIDACHENGWU5770"), 0, MainHintLogic.HintIconType.Goods);

			return;
		}

        if (curItem.ShenQing && !isOneKey)
        {
            Super.HintMainText(Localization.Get("STR_YISHENQINGJIARU5771"), 0, MainHintLogic.HintIconType.Goods);

            return;
        }

		if(Global.Data.roleData.Level < Global.JoinBangHuiNeedLevel && Global.Data.roleData.ChangeLifeCount == 0)
		{
		    Super.HintMainText(string.Format(Localization.Get("STR_JIAOSEDENGJIDADAO2520"), Global.SetLevel(Global.JoinBangHuiNeedLevel, true, true)),
                0, MainHintLogic.HintIconType.Goods);

			return;
		}

        if(!Global.IsHavingBangHui())
        {
            if (isOneKey)
            {
                GameInstance.Game.SpriteApplyToBHMember(-1, null);
            }
            else
            {
                GameInstance.Game.SpriteApplyToBHMember(curItem.ZhanMengId, curItem.Lbl_TeamName.text);
            }
        }
        else
        {
            Super.HintMainText(Localization.Get("STR_NIYIJINGZAIZHANMENG2523"), 0, MainHintLogic.HintIconType.Goods);

        }
    }

    /// <summary>
    /// Row component of the selected guild; ClickCreateItem sets it and Close clears it.
    /// </summary>
    private FightTeamCreateItem curItem = null;

    /// <summary>
    /// 通知申请结果
    /// </summary>
    public void NotifyApplyResult(List<int> applyInt)
    {
        mBangHuiListData.AppliedBHList = applyInt;
        if (null == mBangHuiListData.AppliedBHList)
        {
            mBangHuiListData.AppliedBHList = new List<int>();
        }
        mBangHuiListData.AppliedBHList = applyInt;
        FightTeamCreateItem item = null;
        // Re-marks every grid row: rows whose ZhanMengId is in the applied list show as applied,
        // and all others are cleared.
        List<Transform> childList = m_Grid.GetChildList();
        for (int i = 0; i < childList.Count; i++)
        {
            item = childList[i].GetComponent<FightTeamCreateItem>();
            if (mBangHuiListData.AppliedBHList.Contains(item.ZhanMengId))
            {
                item.ShenQing = true;
            }
            else
            {
                item.ShenQing = false;
            }
        }
    }
    
    /// <summary>
    /// Cancels the timeout first, so the poor-network hint cannot appear after the reply. Each
    /// listed negative code maps to its own hint, and -10 and -11 open a guide window whose
    /// callback closes this window and the public UI. A code of zero or above closes this window
    /// and opens the guild UI.
    /// </summary>
    public void NotifyCreateBangHuiResult(int retCode, int roleID, int bangHuiID)
    {
        if (null != mDispatcherTimer)
        {
            mDispatcherTimer.Dispose();
            mDispatcherTimer = null;
        }
        if (retCode < 0)
        {
            if (retCode == -2)
            {
                Super.HintMainText(Localization.Get("STR_CHUANGJIANZHANMENGSHIBAI2430"), 0, MainHintLogic.HintIconType.Goods);

            }
            else if (retCode == -3)
            {
                Super.HintMainText(Localization.Get("STR_CHUANGJIANZHANMENGSHIBAI2431"), 0, MainHintLogic.HintIconType.Goods);

            }
            else if (retCode == -4)
            {
                Super.HintMainText(Localization.Get("STR_CHUANGJIANZHANMENGSHIBAI2432"), 0, MainHintLogic.HintIconType.Goods);

            }
            else if (retCode == -1031)
            {
                Super.HintMainText(string.Format(Localization.Get("STR_YAOCHUANGJIANDEZHANMENG2433")), 0,
                    MainHintLogic.HintIconType.Goods);

            }
            else if (retCode == -1051)
            {
                Super.HintMainText(string.Format(Localization.Get("STR_DANGQIANCHUYUCHUANGJIAN5772")), 0,
                    MainHintLogic.HintIconType.Goods);

            }
            else if (retCode == -10)
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi, delegate
                {
                    Close();
                    CloseByPublicUI( null );
                });
            }
            else if (retCode == -11)
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, delegate
                {
                    Close();
                    CloseByPublicUI( null );
                });
            }
            else if (retCode == -1217)
            {
                Super.HintMainText(Localization.Get("STR_DENGLUSHIXIAOZUANSHI4092"), 0,
                    MainHintLogic.HintIconType.Goods);

            }
            else if (retCode == -1218)
            {
                Super.HintMainText(Localization.Get("STR_ZHANMENGGONGNENGWEIKAI5773"), 0,
                    MainHintLogic.HintIconType.Goods);
            }
            else
            {
                // Any negative code not listed above, such as -7, shows the generic text formatted
                // with that code.
                Super.HintMainText(string.Format(Localization.Get("STR_CHUANGJIANZHANMENGSHIFA2434"), retCode), 0,
                    MainHintLogic.HintIconType.Goods);

            }

        }
        else
        {
            Close();
            PlayZone.GetInstance().ShowUI(ChuanQiUI.BangHui);

        }
    }
    /// <summary>
    /// 通知申请结果
    /// </summary>
    public void NotifyApplyResult(int banghuiId, int retCode)
    {
        // Marks the first grid row whose ZhanMengId equals banghuiId as applied and stops
        // searching. The next ClickCreateItem on that row then disables Apply.
        FightTeamCreateItem item = null;
        List<Transform> childList = m_Grid.GetChildList();
        for (int i = 0; i < childList.Count; i ++)
        {
            item = childList[i].GetComponent<FightTeamCreateItem>();
            if (item.ZhanMengId == banghuiId)
            {
                item.ShenQing = true;
                break;
            }
        }
	}
}
