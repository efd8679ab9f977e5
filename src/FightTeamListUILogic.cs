/*
 * Shows the list of other guilds (the code calls them BangHui or ZhanMeng) and lets the guild
 * leader declare war on, propose a league with, or dissolve a league with the selected one.
 * Opening loads the prefab; InitializeComponent asks the server for a page of guilds, binds the
 * widgets and sets up a blurred backdrop, and OnUILoadFinish wires the mask, the level-sort toggle
 * and the wrap content's row callback. The server reply reaches DisplayZhanMengList through the
 * observer registered in RegisterSocketEvent. It sorts the list and hands it to the wrap content,
 * which calls back InitItem for each row shown. Clicking a row makes it curItem and sets which
 * action buttons show, and Update recounts the selected relation's remaining time once a second.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;
using System;
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;

using Server.Data;
using AldaRix.GameFramework.Logic;

public class FightTeamListUILogic : SelroRel
{
    #region Define CONST Level
	protected const string n_btnClose = "btnClose";
    protected const string n_Btn_Chat = "Btn_Chat";
    protected const string n_SearchBtn = "SearchBtn";
    protected const string n_ClearBtn = "ClearBtn";
    protected const string n_StartWarBtn = "StartWarBtn";

    protected const string n_LevelOrder = "LevelOrder";
    protected const string n_lbl_Announce = "lbl_Announce";
    protected const string n_MengZhuName = "MengZhuName";
    protected const string n_StartWarLeftTime = "StartWarLeftTime";

    protected const string n_FightTeamLvBtn = "FightTeamLvBtn";

    protected const string n_NoTeamList = "NoTeamList";
    protected const string n_HaveTeamList = "HaveTeamList";
    protected const string n_FightTeamItem = "FightTeamItem";
    protected const string n_TeamListUIMask = "TeamListUIMask";
    protected const string n_AnounceUI = "AnounceUI";

    protected const string n_SerchInput = "SerchInput";

    protected const string n_List_ScrollBar = "List_ScrollBar";
    protected const string n_FightTeamGrid = "FightTeamGrid";

    private const string n_BeLeague = "BeLeague";
    private const string n_BeLeagueing = "BeLeagueing";
    private const string n_CancelLeague = "CancelLeague";
	#endregion

    /// <summary>
    /// Set when the UI finishes loading and cleared in Close, so outside code sees null while the
    /// window is closed.
    /// </summary>
    public static FightTeamListUILogic Instance;

    protected TMButton m_btnClose;
    protected TMButton m_Btn_Chat;
    protected TMButton m_SearchBtn;
    protected TMButton m_ClearBtn;
    protected TMButton m_StartWarBtn;

    protected UISprite m_LevelOrder;
    protected UILabel m_lbl_Announce;
    protected UILabel m_MengZhuName;
    protected UILabel m_StartWarLeftTime;

    protected UIToggle m_FightTeamLvBtn;

    protected GameObject m_NoTeamList;
    protected GameObject m_HaveTeamList;
    protected GameObject m_FightTeamItem;
    protected GameObject m_TeamListUIMask;
    protected GameObject m_AnounceUI;

    protected UIInput m_SerchInput;

    protected UIScrollBar m_List_ScrollBar;
    protected UIGrid m_FightTeamGrid;

    private XWrapContent m_wrapContent;
    private TMButton m_BeLeague;
    private GameObject m_BeLeagueing;
    private TMButton m_CancelLeague;
    
    /// <summary>
    /// This player's own guild row, found by Faction in the last list received; the level checks
    /// read its QiLevel and the league branch of OnFightTeamItemClick reads its leader. If a later
    /// list lacks the guild, the earlier row stays.
    /// </summary>
    private BangHuiItemData mMyBangHuiItemData;

    /// <summary>
    /// The selected row. Every action handler reads its itemData, and OnFightTeamItemClick swaps
    /// the highlight from the old row to the new one.
    /// </summary>
    private FightTeamCreateItem curItem;
    private UIScrollView m_TeamListScrollView;

    private UILabel mRelationLabelDesc;
    private UITexture m_TeamListBlurTex;
    
    /// <summary>
    /// Page size for GetListData: page 0 asks for indices 0 to 100, page 1 for 100 to 200.
    /// </summary>
    private const int NumOfPage = 100;
    private int CurrentSelectedPage = 0;
    /// <summary>
    /// BHID of the row to select. InitItem clicks the row whose BHID matches when that row is
    /// drawn, so the selection survives scrolling and re-sorting.
    /// </summary>
    private int m_curSelectedZhanMengId = 0;
    /// <summary>
    /// True from Close until InitItem handles a row at index 6 or later. While true,
    /// DisplayZhanMengList sorts by war weight and InitItem plays the scale tween on each row it
    /// handles.
    /// </summary>
    private bool m_isFrist = true;

    /// <summary>
    /// Read from the system parameters on every access, so the confirmation dialogs and the money
    /// check in OnStartWarBtnClick use the current value.
    /// </summary>
    public static int CostDiamond
    {
        get
        {
            return ConfigSystemParam.GetSystemParamIntNumByName("ZMXZXiaoHao");
        }
    }

    #region Events connect
    private void OnbtnCloseClick(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// Ends a league with the selected guild. The relation must be BHGX_JIEMENG, and the dissolve
    /// request is sent only after the player confirms.
    /// </summary>
    private void OnCancelLeagueClick(GameObject go)
    {
        if (null == curItem || null == curItem.itemData)
        {
            Super.HintMainText(Localization.Get("STR_SHUJUYICHANGQINGZHONG337"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        var data = Global.Data.GetBangHuiRelationShip(curItem.itemData.BHID, curItem.itemData.ZoneID);
        if (data != BangHuiRelationShip.BHGX_JIEMENG)
        {
            Super.HintMainText(Localization.Get("STR_BUSHIJIEMENGGUANXI267"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        TMUITool.MessageBox(string.Format(Localization.Get("STR_QUEDINGYAOYUJIECHU268"),curItem.itemData.BHName), 
            (o) =>
        {
            // The payload is "BHID:ZoneID". The same format is used for the league and war
            // requests.
            SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_DISMISS_LEAGUE, curItem.itemData.BHID + ":" + curItem.itemData.ZoneID);
        }, null,Localization.Get("STR_JIECHU5838"),Localization.Get("STR_Common_Cancel"));
    }

    /// <summary>
    /// The checks run in order, and the first failure shows its hint and stops: a row is selected,
    /// this guild may league, both guilds reach the open level of tier 10, and the two guilds have
    /// no relation yet. Only then does the paid confirmation ask for CostDiamond.
    /// </summary>
    private void OnBeLeagueClick(GameObject go)
    {
        if (null == curItem || null == curItem.itemData)
        {
            Super.HintMainText(Localization.Get("STR_SHUJUYICHANGQINGZHONG337"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        if (!Global.Data.CanBeLeague())
        {
            Super.HintMainText(Localization.Get("STR_YIJINGHEQITAZHAN269"),0,MainHintLogic.HintIconType.Goods);
            return;
        }

        var level = ZhanMengJiBieVO.GetOpenLevel(10);
        // The members' window (FightTeamManagerLogic.Instance) is closed while the house opens this
        // list, so its level threw; the own guild's row of the list gives it.
        if (level > (null != mMyBangHuiItemData ? mMyBangHuiItemData.QiLevel : 0))
        {
            Super.HintMainText(string.Format(Localization.Get("STR_ZHANMENGWEIDADAOJI13"),level),0,MainHintLogic.HintIconType.Goods);
            return;
        }
        // The target guild needs the same open level as the player's own guild.
        if(level > curItem.itemData.QiLevel)
        {
            Super.HintMainText(string.Format(Localization.Get("STR_DUIFANGZHANMENGWEIDA26"),level),0,MainHintLogic.HintIconType.Goods);
            return;
        }


        var data = Global.Data.GetBangHuiRelationShip(curItem.itemData.BHID, curItem.itemData.ZoneID);
        if (data == BangHuiRelationShip.BHGX_JIEMENG)
        {
            Super.HintMainText(Localization.Get("STR_YIJINGJIEMENGBUNENG270"),0,MainHintLogic.HintIconType.Goods);
            return;
        }
        // Any other relation, such as a war, also blocks a league. BHGX_JIEMENG is tested first
        // only so it can show its own hint.
        if (data != BangHuiRelationShip.BHGX_NONE)
        {
            Super.HintMainText(Localization.Get("STR_YIDIDUIZHANMENGGUAN271"),0,MainHintLogic.HintIconType.Goods);
            return;
        }

        TMUITool.MessageBoxCanSelect(string.Format(Localization.Get("STR_SHIFOUDUIFAQIJIE272"), curItem.itemData.BHName), 
            (g) =>
        {
            SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_REQUST_LEAGUE, curItem.itemData.BHID + ":" + curItem.itemData.ZoneID);
        },
            null,
            MsgBoxUILogic.MsgBoxBtnType.IsBuyGood, 40, CostDiamond);
    }

    /// <summary>
    /// Checks run in order: a row is selected, the player is guild leader, both guilds reach the
    /// open level of tier 9, a declaration is allowed now, there is no war relation yet, and the
    /// player has enough money. Then the confirmation shows the cost and the ZMXZGuanXiTime value
    /// before sending the declaration.
    /// </summary>
    private void OnStartWarBtnClick(GameObject go)
    {
        if (null == curItem || null == curItem.itemData)
        {
            Super.HintMainText(Localization.Get("STR_SHUJUYICHANGQINGZHONG337"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        if (Global.Data.roleData.BHZhiWu != (int)enFactionJob.FactionJob_Leader)
        {
            Super.HintMainText(Localization.Get("STR_BUSHIBANGZHUWUFA273"),0,MainHintLogic.HintIconType.Goods);
            return;
        }

        var level = ZhanMengJiBieVO.GetOpenLevel(9);
        // The members' window (FightTeamManagerLogic.Instance) is closed while the house opens this
        // list, so its level threw; the own guild's row of the list gives it.
        if (level > (null != mMyBangHuiItemData ? mMyBangHuiItemData.QiLevel : 0))
        {
            Super.HintMainText(string.Format(Localization.Get("STR_ZHANMENGWEIDADAOJI274"),level), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        if (level > curItem.itemData.QiLevel)
        {
            Super.HintMainText(string.Format(Localization.Get("STR_DUIFANGZHANMENGWEIDA275"),level),0,MainHintLogic.HintIconType.Goods);
            return;
        }

        if (!Global.Data.CanDeclareBangHui())
        {
            Super.HintMainText(Localization.Get("STR_YIDUIZHANMENGZHUDONG276"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        var data = Global.Data.GetBangHuiRelationShip(curItem.itemData.BHID, curItem.itemData.ZoneID);
        // These three relations all count as an existing war. Any other relation, including a
        // league, does not block a declaration here.
        if (data == BangHuiRelationShip.DECLARE_WAR || data == BangHuiRelationShip.OTHER_ANSWER
            || data == BangHuiRelationShip.BHGX_BEDEC_DISABLE)
        {
            Super.HintMainText(Localization.Get("STR_YIJINGSHIDIDUIZHAN277"),0,MainHintLogic.HintIconType.Goods);
            return;
        }

        // Checked here as well as in the paid dialog, so a short balance shows the hint and opens
        // the guide for getting more currency.
        if(Global.Data.roleData.UserMoney < CostDiamond)
        {
            Super.HintMainText(string.Format(Localization.Get("STR_ZUANSHIBUZUWUFA27"),CostDiamond),0,MainHintLogic.HintIconType.Goods);
            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
            return;
        }

        TMUITool.MessageBoxCanSelect(string.Format(Localization.Get("STR_SHIFOUDUIKAIQIXUAN278"), curItem.itemData.BHName,ConfigSystemParam.GetSystemParamIntNumByName("ZMXZGuanXiTime")), (g) =>
        {
            SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_DECLARE_WAR, curItem.itemData.BHID+":"+curItem.itemData.ZoneID);
        },null,MsgBoxUILogic.MsgBoxBtnType.IsBuyGood,40,CostDiamond);
    }

    /// <summary>
    /// Both branches reset to page 0. Input that is empty after trimming reloads the normal list,
    /// and any other input is sent as "RoleID:text" to the search command.
    /// </summary>
    private void OnSearchBtnClick(GameObject go)
    {
        CurrentSelectedPage = 0;

        var str = m_SerchInput.value.Trim();
        if (str.Length == 0)
        {
            this.GetListData();
        }
        else
        {
            string parm = Global.Data.roleData.RoleID + ":" + str;
            SendMessage(TCPGameServerCmds.CMD_SPR_SEARCH_BANGHUI_LIST, parm);
        }
    }

    /// <summary>
    /// Reloads page 0 first and then empties the input box, so the next search starts from blank
    /// text.
    /// </summary>
    private void OnClearBtnClick(GameObject go)
    {
        CurrentSelectedPage = 0;
        this.GetListData();
        m_SerchInput.value = string.Empty;
    }

    #endregion

    #region ExtraUIBind
	/// <summary>
	/// Closing an open window first resets Instance and m_isFrist through Close, so a reopen
	/// behaves like a first open.
	/// </summary>
	override public void Open()
    {
        if (isOpen())
        {
            Close();
        }
        base.Open();
        this.LoadUIByPath("MU2Prefabs/NewUI/NewFightTeam/FightTeamListUI");
        this.OpenForm();
    }

    override public E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_FightTeamListUI;
    }

    override public E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }
    #endregion

    #region 逻辑
    /// <summary>
    /// GetListData runs before the widgets are looked up. The reply is handled by
    /// DisplayZhanMengList through the observer, not here.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        
        this.GetListData();

        this.m_btnClose = this.GetTMButton(n_btnClose);
        this.m_Btn_Chat = this.GetTMButton(n_Btn_Chat);
        this.m_SearchBtn = this.GetTMButton(n_SearchBtn);
        this.m_ClearBtn = this.GetTMButton(n_ClearBtn);
        this.m_StartWarBtn = this.GetTMButton(n_StartWarBtn);

        this.m_LevelOrder = this.GetSprite(n_LevelOrder);
        this.m_lbl_Announce = this.GetLabel(n_lbl_Announce);
        this.m_MengZhuName = this.GetLabel(n_MengZhuName);
        this.m_StartWarLeftTime = this.GetLabel(n_StartWarLeftTime);

        this.m_FightTeamLvBtn = this.GetToggle(n_FightTeamLvBtn);

        this.m_NoTeamList = this.GetGameObject(n_NoTeamList);
        this.m_HaveTeamList = this.GetGameObject(n_HaveTeamList);
        this.m_FightTeamItem = this.GetGameObject(n_FightTeamItem);
        this.m_TeamListUIMask = this.GetGameObject(n_TeamListUIMask);
        this.m_AnounceUI = this.GetGameObject(n_AnounceUI);

        this.m_SerchInput = this.GetUIInput(n_SerchInput);

        this.m_List_ScrollBar = this.GetScrollBar(n_List_ScrollBar);
        this.m_FightTeamGrid = this.GetGrid(n_FightTeamGrid);

        this.m_BeLeague = this.GetTMButton(n_BeLeague);
        this.m_BeLeagueing = this.GetGameObject(n_BeLeagueing);
        this.m_CancelLeague = this.GetTMButton(n_CancelLeague);

        m_wrapContent = m_FightTeamGrid.GetComponent<XWrapContent>();

        this.m_btnClose.MouseLeftButtonUp = OnbtnCloseClick;
        this.m_Btn_Chat.MouseLeftButtonUp = OnBtn_ChatClick;
        this.m_SearchBtn.MouseLeftButtonUp = OnSearchBtnClick;
        this.m_ClearBtn.MouseLeftButtonUp = OnClearBtnClick;
        this.m_StartWarBtn.MouseLeftButtonUp = OnStartWarBtnClick;
        this.m_BeLeague.MouseLeftButtonUp = OnBeLeagueClick;
        this.m_CancelLeague.MouseLeftButtonUp = OnCancelLeagueClick;

        mRelationLabelDesc = m_StartWarLeftTime.transform.GetChild(0).GetComponent<UILabel>();
        m_TeamListScrollView = NGUITools.FindInParents<UIScrollView>(m_FightTeamGrid.gameObject);

        this.m_LevelOrder.spriteName = "Down_02";//default

        if (!m_TeamListBlurTex)
        {
            GameObject newGo = new GameObject("blur");
            Transform t = newGo.transform;
            t.SetParent(aTmUIPanel.transform);
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;
            
            m_TeamListBlurTex = newGo.AddComponent<UITexture>();
            newGo.AddMissingComponent<TMUIAdaption>();
        }
        if (m_TeamListBlurTex != null && m_TeamListBlurTex.mainTexture == null)
        {
            m_TeamListBlurTex.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
            m_TeamListBlurTex.height = UIRoot.list[0].manualHeight;
            m_TeamListBlurTex.width = UIRoot.list[0].manualWidth;
        }
    }

    /// <summary>
    /// Instance becomes non-null only here, after the prefab has loaded.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        Instance = this;

        UIEventListener.Get(m_TeamListUIMask).onClick = (e) =>
        {
            if (m_TeamListBlurTex)
            {
                UIManage.GetInstance().ReleaseBlurSceneBackground(m_TeamListBlurTex.mainTexture as RenderTexture);
                m_TeamListBlurTex.mainTexture = null;
            }
            this.Close();
        };
        // Sorting is skipped when no list is held. Each click flips the sprite and the order
        // together, then selects the new first row and refreshes the rows in place, without
        // re-running the war sort.
        UIEventListener.Get(m_FightTeamLvBtn.gameObject).onClick = obj =>
            {
                if (null != mBangHuiListData && null != mBangHuiListData.BangHuiItemDataList && mBangHuiListData.BangHuiItemDataList.Count > 0)
                {
                    if (this.m_LevelOrder.spriteName == "Down_02")
                    {
                        this.m_LevelOrder.spriteName = "Up_02";
                        mBangHuiListData.BangHuiItemDataList.Sort(FightTeamCreateLogic.NewSortUp);
                    }
                    else
                    {
                        this.m_LevelOrder.spriteName = "Down_02";
                        mBangHuiListData.BangHuiItemDataList.Sort(FightTeamCreateLogic.NewSortDown);
                    }

                    m_curSelectedZhanMengId = mBangHuiListData.BangHuiItemDataList[0].BHID;
                    RefreshWrapContentItemData(mBangHuiListData.BangHuiItemDataList);
                }
            };
        // Kept hidden until a row is clicked; OnFightTeamItemClick decides whether it shows.
        this.m_StartWarBtn.gameObject.SetActive(false);

        m_wrapContent.RefreshDataDel = OnRefreshDataDel;
    }
    
    /// <summary>
    /// Orders higher weight first, where weight is QiLevel plus ProcessWarWeight, and breaks ties
    /// by more members first. A guild at war with 100 seconds left has weight 1073741823 + 100 +
    /// QiLevel, so it comes before any guild with no relation.
    /// </summary>
    public static int SortByWar(Transform a, Transform b)
    {
        FightTeamCreateItem aItem = a.GetComponent<FightTeamCreateItem>();
        FightTeamCreateItem bItem = b.GetComponent<FightTeamCreateItem>();

        int aValue = aItem.itemData.QiLevel;
        int bValue = bItem.itemData.QiLevel;
        aValue += ProcessWarWeight(aItem.itemData.BHID, aItem.itemData.ZoneID);
        bValue += ProcessWarWeight(bItem.itemData.BHID, bItem.itemData.ZoneID);

        if (aValue == bValue)
        {
            return bItem.itemData.TotalNum - aItem.itemData.TotalNum;
        }
        return bValue - aValue;
    }

    /// <summary>
    /// Uses the same ordering as SortByWar, but on the row data instead of on row transforms. It is
    /// used for the first display after opening.
    /// </summary>
    private int NewSortByWar(BangHuiItemData aItem, BangHuiItemData bItem)
    {
        int aValue = aItem.QiLevel;
        int bValue = bItem.QiLevel;
        aValue += ProcessWarWeight(aItem.BHID,aItem.ZoneID);
        bValue += ProcessWarWeight(bItem.BHID,bItem.ZoneID);

        if(aValue == bValue)
        {
            return bItem.TotalNum - aItem.TotalNum;
        }
        return bValue - aValue;
    }

    /// <summary>
    /// A guild with no relation weighs 0. A declared war adds 2^30 - 1 = 1073741823 and any other
    /// relation adds 2^29 - 1 = 536870911, so wars come before other relations and those come
    /// before level alone. The remaining seconds are then added, which puts relations with more
    /// time left first.
    /// </summary>
    private static int ProcessWarWeight(int bangID, int zoneID)
    {
        int value = 0;
        var data = Global.Data.GetBangHuiEnemyData(bangID, zoneID);
        if (data != null && data.RelationShip != BangHuiRelationShip.BHGX_NONE)
        {
            if (data.RelationShip == BangHuiRelationShip.DECLARE_WAR)
            {
                value = (1 << 30) - 1;
            }
            else
            {
                value = (1 << 29) - 1;
            }

            DateTime  warTime = DateTime.Parse(data.strWarTime);
            DateTime  currentTime = Global.GetCorrectDateTime();
            TimeSpan  warTimeSpan = currentTime - warTime;
            long totalSeconds = Convert.ToInt64(warTimeSpan.TotalSeconds);
            // StartWarTotalTime is used for every relation here, leagues included. CalacLeftTime
            // uses ZMJMGuanXiTime for leagues instead.
            totalSeconds = StartWarTotalTime - totalSeconds;
            value += (int) (totalSeconds);
        }

        return value;
    }
    #endregion
    #region 战盟列表对应逻辑处理
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GETBANGHUILIST, e => DisplayZhanMengList(DataHelperEx.BytesToObject<BangHuiListData>(e.bytesData, 0, e.bytesData.Length)));
    }

    /// <summary>
    /// CurrentSelectedPage times NumOfPage gives the range, so page 0 asks for 0 to 100. The -1 is
    /// passed through as it stands.
    /// </summary>
    private void GetListData()
    {
        int startIndex = CurrentSelectedPage * NumOfPage;
        int endIndex = startIndex + NumOfPage;
        AldaRix.GameEngine.Network.GameInstance.Game.SpriteGetBangHuiListData(-1, startIndex, endIndex); 
    }

    /// <summary>
    /// Resetting m_isFrist makes the next display run the war sort and the row tweens again.
    /// </summary>
    public override void Close()
    {
        m_isFrist = true;
        Instance = null;
        base.Close();
    }

    /// <summary>
    /// Does nothing with no selection, and refuses when the selected guild's leader is this player.
    /// Otherwise it closes this list, opens the guild house and manager windows, and then opens a
    /// private chat with that leader.
    /// </summary>
    private void OnBtn_ChatClick(GameObject go)
    {
        if(null != curItem)
        {
            BangHuiItemData bangInfo = curItem.itemData;
            if (bangInfo.BZRoleID == Global.Data.RoleID)
            {
                Super.HintMainText(Localization.Get("STR_SILIAODUIXIANGBUNENG5917"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            this.Close();
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamHouse);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamManager);
            PlayZone.GetInstance().ShowPrivateChat(bangInfo.BZRoleID, bangInfo.BZRoleName, Global.Data.roleData.ZoneID, bangInfo.BZLevel, bangInfo.BZOccupation, 0, bangInfo.openid,bangInfo.headIconURL);
        }
    }

    private BangHuiListData mBangHuiListData;

    /// <summary>
    /// The data is stored before the null check, so the level toggle sees null or empty data and
    /// does nothing. An empty reply clears the rows. Otherwise rows are sorted by TotalCombatForce,
    /// highest first, and on the first display after opening they are sorted again by war weight.
    /// </summary>
    public void DisplayZhanMengList(BangHuiListData data)
    {
        mBangHuiListData = data; 

        if (null == data || null == data.BangHuiItemDataList || data.BangHuiItemDataList.Count == 0)
        {
            RefreshWrapContentItemData(new List<BangHuiItemData>());
            return;
        }
        if (data.BangHuiItemDataList.Count>1)
        {
            // If b's force is not above a's and not equal, a comes first (-1). If b's is higher, b
            // comes first (1). Equal forces give 0.
            data.BangHuiItemDataList.Sort((a, b) => { return b.TotalCombatForce <= a.TotalCombatForce ? (b.TotalCombatForce >= a.TotalCombatForce ? 0 : -1) : 1; });
        }
        List<BangHuiItemData> list = data.BangHuiItemDataList;
  
        if (null == list ||list.Count == 0)
        {
            return;
        }

        this.m_NoTeamList.SetActive(false);
        this.m_HaveTeamList.SetActive(true);

        // Restarts the row counter that InitItem uses to limit the opening tween to the first six
        // rows.
        m_wrapContentIndex = 0;

        if (m_isFrist)
        {
            list.Sort(NewSortByWar);
        }

        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].BHID == Global.Data.roleData.Faction)
            {
                mMyBangHuiItemData = list[i];
                break;
            }
        }

        // Preselects the first row. InitItem clicks it when the wrap content draws it.
        this.m_curSelectedZhanMengId = list[0].BHID;

        m_wrapContent.InitItemData(list);
    }

    /// <summary>
    /// Called by the wrap content for each row it fills. The counter counts calls since the last
    /// DisplayZhanMengList, not list positions.
    /// </summary>
    private void OnRefreshDataDel(GameObject item, object itemData)
    {
        InitItem(item, itemData as BangHuiItemData,m_wrapContentIndex);
        m_wrapContentIndex++;
    }

    private void RefreshWrapContentItemData(List<BangHuiItemData> dataList)
    {
        m_wrapContent.RefreshItemData(dataList);
    }

    int m_wrapContentIndex;
    /// <summary>
    /// Fills a pooled row object from the guild data. The member cap comes from the ZhanMengJiBieVO
    /// entry for the guild's QiLevel, so "12/30" means 12 members out of a cap of 30. Re-binding
    /// onClick each time keeps reused rows working.
    /// </summary>
    private void InitItem(GameObject itemObj, BangHuiItemData itemData,int index)
    {
        itemObj.SetActive(true);

        // Rows 0 to 5 tween in while m_isFrist is set. The first row handled at index 6 or later
        // turns the flag off for the rest of the session.
        if (m_isFrist && index < 6)
        {
            var tween = itemObj.GetComponentInChildren<TweenScale>();
            tween.ResetToBeginning();
            tween.PlayForward();
        }
        else
        {
            m_isFrist = false;
        }

        FightTeamCreateItem itemScript = itemObj.GetComponent<FightTeamCreateItem>();
        itemScript.Item_Lbl_ID.text = itemData.ZoneSeqID.ToString();
        itemScript.Lbl_TeamName.text = itemData.BHName;
        itemScript.Lbl_TeamLevel.text = itemData.QiLevel.ToString();
        ZhanMengJiBieVO data = ConfigVO<ZhanMengJiBieVO>.Instance.GetData(itemData.QiLevel);
        itemScript.Lbl_MemberCount.text = itemData.TotalNum + "/" + data.RenShuShangXian;
        itemScript.ZhanMengId = itemData.BHID;
        itemScript.itemData = itemData;
        itemScript.selectGo.SetActive(false);
        itemScript.SetStartWarState();
        UIEventListener.Get(itemObj).onClick = OnFightTeamItemClick;

        // Re-clicking here keeps the selected guild's details and highlight on whichever pooled
        // object now shows it.
        if (m_curSelectedZhanMengId == itemData.BHID)
        {
            OnFightTeamItemClick(itemObj);
        }
    }

    /// <summary>
    /// Shows the selected guild's bulletin and leader, moves the highlight, then sets the buttons.
    /// With no relation, a leader sees declare-war and league buttons for other guilds, unless a
    /// league with this guild's leader is pending (state 1), which shows the pending marker
    /// instead. With a relation, the countdown shows, and so does the dissolve button for a league
    /// when this player leads their own guild.
    /// </summary>
    private void OnFightTeamItemClick(GameObject go)
    {
        this.m_AnounceUI.SetActive(true);
        FightTeamCreateItem item = go.GetComponent<FightTeamCreateItem>();


        this.m_lbl_Announce.text = item.itemData.Bulletin;
        this.m_MengZhuName.text = item.itemData.BZRoleName;
        this.m_curSelectedZhanMengId = item.itemData.BHID;
        if (curItem != null)
        {
            curItem.selectGo.SetActive(false);
        }
        curItem = item;
        curItem.selectGo.SetActive(true);

        var data = Global.Data.GetBangHuiEnemyData(item.itemData.BHID,item.itemData.ZoneID);
        
        if(null == data || data.RelationShip == BangHuiRelationShip.BHGX_NONE)
        {
            this.m_CancelLeague.gameObject.SetActive(false);

            bool isBeLeagueing = false;
            
            if (Global.Data.mBangHuiLeagueData != null
                && Global.Data.mBangHuiLeagueData.lResposeRoleID == curItem.itemData.BZRoleID
                && Global.Data.mBangHuiLeagueData.nLeagueState == 1)
            {
                isBeLeagueing = true;
            }

            if (!isBeLeagueing)
            {
                this.m_StartWarLeftTime.gameObject.SetActive(false);
                this.m_StartWarBtn.gameObject.SetActive(Global.Data.roleData.BHZhiWu == (int) enFactionJob.FactionJob_Leader && curItem.itemData.BHID != Global.Data.roleData.Faction);
                this.m_BeLeague.gameObject.SetActive(Global.Data.roleData.BHZhiWu == (int) enFactionJob.FactionJob_Leader && curItem.itemData.BHID != Global.Data.roleData.Faction);
                this.m_BeLeagueing.gameObject.SetActive(false);
            }
            else
            {
                this.m_StartWarLeftTime.gameObject.SetActive(false);
                this.m_StartWarBtn.gameObject.SetActive(false);
                this.m_BeLeague.gameObject.SetActive(false);
                this.m_BeLeagueing.SetActive(true);
            }

        }
        else
        {
            this.m_BeLeagueing.SetActive(false);
            this.m_BeLeague.gameObject.SetActive(false);
            this.m_StartWarBtn.gameObject.SetActive(false);
            
            if (data.RelationShip == BangHuiRelationShip.BHGX_JIEMENG)
            {
                // The own guild's row tells its leader, as the members' window is closed here.
                if (null != mMyBangHuiItemData && mMyBangHuiItemData.BZRoleID == Global.Data.roleData.RoleID)
                {
                    this.m_CancelLeague.gameObject.SetActive(true);
                }
                this.mRelationLabelDesc.text = Localization.Get("STR_JIEMENGJIESHUDAOJI279");
            }
            else
            {
                this.m_CancelLeague.gameObject.SetActive(false);
                this.mRelationLabelDesc.text = Localization.Get("STR_XUANZHANJIESHUDAOJI784");
            }

            this.m_StartWarLeftTime.gameObject.SetActive(true);
            this.CalacLeftTime();
        }
        
        // A final pass hides any visible control whose feature is turned off, whichever branch
        // above showed it.
        if(this.m_StartWarBtn.gameObject.activeSelf)
        {
            m_StartWarBtn.gameObject.SetActive(CanDeclareWar);
        }
        if(this.m_BeLeague.gameObject.activeSelf)
        {
            m_BeLeague.gameObject.SetActive(CanBeLeague);
        }
        if(this.m_BeLeagueing.activeSelf)
        {
            m_BeLeagueing.SetActive(CanBeLeague);
        }
        if(this.m_CancelLeague.gameObject.activeSelf)
        {
            m_CancelLeague.gameObject.SetActive(CanBeLeague);
        }
    }

    public static bool CanDeclareWar
    {
        get { return !Global.IsForbidFun((int)GongNengIDs.ZhanMengXuanZhan); }
    }

    public static bool CanBeLeague
    {
        get { return !Global.IsForbidFun((int)GongNengIDs.ZhanMengJieMeng); }
    }

    /// <summary>
    /// Re-runs the row click when the league change involves the selected guild's leader as
    /// requester or responder, so the buttons follow the new state.
    /// </summary>
    public void OnLeagueStateChange()
    {
        if (Global.Data.mBangHuiLeagueData != null
            && curItem != null && curItem.itemData != null)
        {
            if (curItem.itemData.BZRoleID == Global.Data.mBangHuiLeagueData.lRequestRoleID
                || curItem.itemData.BZRoleID == Global.Data.mBangHuiLeagueData.lResposeRoleID)
            {
                OnFightTeamItemClick(curItem.gameObject);
            }
        }
    }

    /// <summary>
    /// The ZMXZGuanXiTime parameter is in hours, so a value of 24 gives 86400 seconds.
    /// </summary>
    public static long StartWarTotalTime
    {
        get
        {
            return ConfigSystemParam.GetSystemParamIntNumByName("ZMXZGuanXiTime")*3600;
        }
    }

    /// <summary>
    /// The ZMJMGuanXiTime parameter is in hours and is converted to seconds the same way;
    /// CalacLeftTime uses it for leagues.
    /// </summary>
    public static int ZMJMGuanXiTime
    {
        get
        {
            return ConfigSystemParam.GetSystemParamIntNumByName("ZMJMGuanXiTime") * 3600;
        }
    }

    /// <summary>
    /// For each changed enemy entry, finds the matching row among the grid's children by BHID and
    /// refreshes its war state. It re-clicks the row if it is the selection, then repositions the
    /// grid once at the end.
    /// </summary>
    public void OnChangeBangHuiEnemy(BangHuiEnemyListData data)
    {
        //假如关系改变了。
        if (null != data && null != data.listBangHuiEnemyData && data.listBangHuiEnemyData.Count > 0)
        {
            List<Transform> childList = this.m_FightTeamGrid.GetChildList();
            List<FightTeamCreateItem> itemList = new List<FightTeamCreateItem>();
            for (int i = 0; i < childList.Count; ++i)
            {
                itemList.Add(childList[i].GetComponent<FightTeamCreateItem>());
            }

            for (int i = 0; i < data.listBangHuiEnemyData.Count; ++i)
            {
                var item = itemList.Find((e) =>
                    {
                        if (null != e.itemData && e.itemData.BHID == data.listBangHuiEnemyData[i].nEnemyBHID)
                        {
                            return true;
                        }
                        return false;
                    });
                if (null != item)
                {
                    item.SetStartWarState();
                    if (null != curItem && curItem == item)
                    {
                        OnFightTeamItemClick(item.gameObject);
                    }
                }
            }
            this.m_FightTeamGrid.Reposition();
        }
    }
    
    private float delta;
    /// <summary>
    /// Nothing runs until a row is selected. Subtracting 1 keeps the extra time: steps of 0.4, 0.4
    /// and 0.4 reach 1.2, which calls CalacLeftTime and leaves 0.2.
    /// </summary>
    public override void Update(float deltaTime)
    {
        if (null == curItem || null == curItem.itemData)
        {
            return;
        }

        delta += deltaTime;
        if (delta > 1f)
        {
            CalacLeftTime();
            delta --;
        }
    }

    /// <summary>
    /// The remaining time is the relation's full length minus the seconds since strWarTime. For a
    /// war of 24 hours that started 3661 seconds ago, 86400 - 3661 = 82739 gives 22 h 58 min 59 s.
    /// </summary>
    private void CalacLeftTime()
    {
        if(null == curItem)
        {
            return;
        }

        BangHuiEnemyData data = Global.Data.GetBangHuiEnemyData(curItem.itemData.BHID, curItem.itemData.ZoneID);
        if(null == data || data.RelationShip == BangHuiRelationShip.BHGX_NONE)
        {
            return;
        }
        
        DateTime  warTime = DateTime.Parse(data.strWarTime);
        DateTime  currentTime = Global.GetCorrectDateTime();
        TimeSpan  warTimeSpan = currentTime - warTime;
        long totalSeconds = Convert.ToInt64(warTimeSpan.TotalSeconds);

        if (data.RelationShip == BangHuiRelationShip.BHGX_JIEMENG)
        {
            totalSeconds = ZMJMGuanXiTime - totalSeconds;

            this.m_StartWarLeftTime.gameObject.SetActive(CanBeLeague);
        }
        else
        {
            this.m_StartWarLeftTime.gameObject.SetActive(CanDeclareWar);

            totalSeconds = StartWarTotalTime - totalSeconds;
        }
        // When the time has run out, the relation number in the cached enemy data is set to 0, the
        // row's state is refreshed, and the countdown is hidden. The next call then returns early
        // if that cached entry now reads as BHGX_NONE.
        if (totalSeconds <= 0)
        {
            data.nRelationShip = 0;
            this.curItem.SetStartWarState();

            this.m_StartWarLeftTime.gameObject.SetActive(false);
            return ;
        }
        
        // Integer division gives the hours, and the remainder after hours gives the minutes and
        // then the seconds.
        m_StartWarLeftTime.text = string.Format(Localization.Get("STR_MIAO5918"),(totalSeconds) / 3600,
            (totalSeconds % 3600) / 60,
            (totalSeconds % 3600) % 60);
        
    }

    #endregion
}
