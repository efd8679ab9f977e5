/*
 * Drives the wedding-party window: Open loads the prefab, InitializeComponent caches its widgets
 * by child name, and OnUILoadFinish builds the tabs and wires the close and lower-right buttons.
 * Choosing a tab, or reopening while WeddingPartyManager.TakePartWeddingPartyType is set, runs
 * RefreshUI, which sends a server request for the chosen type and fills the description, reward
 * grids, time labels and top-right image. RefreshRightBottomArenaInfo and
 * RefreshTakePartWeddingPartyRemainNum are public so code outside the window can redraw the
 * lower-right area and the join count. Once m_isCheckRemainTime is set, Update ticks
 * UpdateRemainTimeDisplay about once a second. Close clears the countdown state and the manager's
 * static fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using AldaRix.UIEngine;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;


/// <summary>
/// Protobuf message pairing a MarryPartyData with a per-player join count. Members are written and
/// read by their field numbers 1 and 2, so renumbering them breaks compatibility with already
/// serialized data.
/// </summary>
[ProtoBuf.ProtoContract]
public class MarryPartyDataEX
{
    [ProtoBuf.ProtoMember(1)]
    public MarryPartyData partyData;
    [ProtoBuf.ProtoMember(2)]
    public int playerPerPartyJoinCount;
}

public class WeddingPartyUILogic : SelroRel
{
    /// <summary>
    /// Child object names looked up in InitializeComponent; each must match a node name inside the
    /// prefab loaded from UIConst.UI_WeddingParty_Path.
    /// </summary>
    protected const string n_closeBtn = "closeBtn";
    protected const string n_rightBottomBtn = "rightBottomBtn";
    protected const string n_costMoneyTypeSprite = "costMoneyTypeSprite";
    protected const string n_weddingPartyName = "weddingPartyName";
    protected const string n_canJoinNumValue = "canJoinNumValue";
    protected const string n_desLabel = "desLabel";
    protected const string n_leftBottomTimeDes1 = "leftBottomTimeDes1";
    protected const string n_leftBottomTimeDes2 = "leftBottomTimeDes2";
    protected const string n_leftBottomTimeValue1 = "leftBottomTimeValue1";
    protected const string n_leftBottomTimeValue2 = "leftBottomTimeValue2";
    protected const string n_costLabel = "costLabel";
    protected const string n_rightBottomBtnLabel = "rightBottomBtnLabel";
    protected const string n_weddingPartyOpenAndEndTime = "weddingPartyOpenAndEndTime";
    protected const string n_rightTexture = "rightTexture";

    protected const string n_desArena = "desArena";
    protected const string n_haoHuaRewardArena = "haoHuaRewardArena";
    protected const string n_rewardArena = "rewardArena";
    protected const string n_costMoneyObj = "costMoneyObj";
    protected const string n_noYuDingDes = "noYuDingDes";
    
    protected const string n_tabGrid = "tabGrid";
    protected const string n_rewardGrid = "rewardGrid";
    protected const string n_haoHuaRewardGrid = "haoHuaRewardGrid";

    protected const string n_desScrollView = "desScrollView";
    protected const string n_rewardScrollView = "rewardScrollView";

    protected TMButton m_closeBtn;
    protected TMButton m_rightBottomBtn;
    protected UISprite m_costMoneyTypeSprite;
    protected UILabel m_weddingPartyName;
    protected UILabel m_canJoinNumValue;
    protected UILabel m_desLabel;
    protected UILabel m_leftBottomTimeDes1;
    protected UILabel m_leftBottomTimeDes2;
    protected UILabel m_leftBottomTimeValue1;
    protected UILabel m_leftBottomTimeValue2;
    protected UILabel m_costLabel;
    protected UILabel m_rightBottomBtnLabel;
    protected UILabel m_weddingPartyOpenAndEndTime;
    protected UITexture m_rightTexture;

    protected GameObject m_desArena;
    protected GameObject m_haoHuaRewardArena;
    protected GameObject m_rewardArena;
    protected GameObject m_costMoneyObj;
    protected GameObject m_noYuDingDes;
    
    protected UIGrid m_tabGrid;
    protected UIGrid m_rewardGrid;
    protected UIGrid m_haoHuaRewardGrid;

    protected UIScrollView m_desScrollView;
    protected UIScrollView m_rewardScrollView;

    /// <summary>
    /// ShowNetImage component taken from m_rightTexture; RefreshUI swaps the top-right picture by
    /// assigning its URL.
    /// </summary>
    private ShowNetImage m_rightTextureNetImage;
    /// <summary>
    /// Tab currently highlighted; null until the first tab selects itself inside InitTab, and it
    /// stays null in take-part mode because no tabs are built then.
    /// </summary>
    private WeddingPartyUITabItem m_selectedTabItem;
    /// <summary>
    /// Party type on display; every server request, config lookup and cost check in this class
    /// reads it, and RefreshUI is the only place that sets it.
    /// </summary>
    private WeddingPartyType m_curWeddingPartyType;

    /// <summary>
    /// In the LUXURY layout the description area moves up 20 units and the reward area moves down
    /// 50, which leaves room for m_haoHuaRewardArena between them.
    /// </summary>
    private Vector3 m_normalDesArenaPos = new Vector3(-210, 138, 0);
    private Vector3 m_haoHuaDesArenaPos = new Vector3(-210, 158, 0);

    private Vector3 m_normalRewardArenaPos = new Vector3(0, 0, 0);
    private Vector3 m_haoHuaRewardArenaPos = new Vector3(0, -50, 0);

    /// <summary>
    /// Reused buffer for the countdown text; cleared before each format and again in Close.
    /// </summary>
    private StringBuilder m_remainTimeStringBuilder = new StringBuilder();

    /// <summary>
    /// Seconds left on the countdown; UpdateRemainTimeDisplay takes one off per tick and reloads it
    /// from the manager when it reaches 0 before the party has opened.
    /// </summary>
    private int m_weddingPartyRemainTime = 0;
    /// <summary>
    /// Whether the tracked party has already started; decides whether the countdown reaching zero
    /// closes the window or loads the next countdown.
    /// </summary>
    private bool m_weddingPartyIsOpen = false;

    /// <summary>
    /// deltaTime accumulated since the last countdown tick; Update fires a tick once it reaches 1
    /// second.
    /// </summary>
    private float m_remainTimeCheckTime = 0.0f;

    /// <summary>
    /// Gates the per-second countdown in Update; RefreshUI clears it and
    /// RefreshRightBottomArenaInfo sets it again.
    /// </summary>
    private bool m_isCheckRemainTime = false;

    /// <summary>
    /// m_isYuDingTime receives the negation of IsCanYuDingTime, and m_isOver the result of
    /// GetWeddingPartyIsOver. OnrightBottomBtnClick reads both to pick the hint it shows for a
    /// disabled button.
    /// </summary>
    private bool m_isYuDingTime = true;
    private bool m_isOver = false;

    /// <summary>
    /// Set to true by RefreshRightBottomArenaInfo when another type is already held; selects the
    /// second hint in OnrightBottomBtnClick.
    /// </summary>
    private bool isYuDing = false;

    /// <summary>
    /// When false, the lower-right button only shows hints. SetYuDingBtnAndCostDisplay writes it;
    /// the take-part path leaves it unchanged.
    /// </summary>
    private bool yudingBtnIsisEnabled = true;

    /// <summary>
    /// UI窗口类型
    /// </summary>
    /// <returns></returns>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_WeddingParty;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }
	

    /// <summary>
    /// 打开窗口
    /// </summary>
    public override void Open()
    {
        // Reopening runs Close first. That also resets
        // WeddingPartyManager.TakePartWeddingPartyType to None, so a reopened window shows the
        // normal tabs rather than take-part mode.
        if (isOpen()) // 打开之前先关闭
        {
            Close();
        }

        base.Open();
        LoadUIByPath(UIConst.UI_WeddingParty_Path);
        OpenForm();
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    public override void Close()
    {
        if (aTmUIPanel != null)
        {
            // Coroutines on the panel stop before the widgets are cleared, so none keep running
            // against a closed window.
            aTmUIPanel.StopAllCoroutines();
        }
        // Removes the tab objects; without this, InitTab on the next open would add a second set
        // of tabs to the grid.
        m_tabGrid.Clear();
        m_weddingPartyIsOpen = false;
        m_weddingPartyRemainTime = 0;
        m_remainTimeStringBuilder.Length = 0;
        m_remainTimeCheckTime = 0;


        // Resets the shared manager state. The role ids go back to 0, which
        // RefreshRightBottomArenaInfo reads as "none", and take-part mode is switched off for the
        // next open.
        WeddingPartyManager.YuDingManRoleId = 0;
        WeddingPartyManager.YuDingWoManRoleId = 0;
        WeddingPartyManager.TakePartWeddingPartyType = WeddingPartyType.None;
        base.Close();
    }

	/// <summary>
	/// On a failed load the window closes immediately. Otherwise every widget is cached once by
	/// name. The later methods use these fields without null checks, so a renamed prefab node
	/// surfaces there.
	/// </summary>
	protected override void InitializeComponent(bool bSuccess)
    {
        if (bSuccess == false)
        {
            Close();
            return;
        }
        //按钮
        m_closeBtn = GetTMButton(n_closeBtn);
        m_rightBottomBtn = GetTMButton(n_rightBottomBtn);

        m_costMoneyTypeSprite = GetSprite(n_costMoneyTypeSprite);
        m_weddingPartyName = GetLabel(n_weddingPartyName);
        m_canJoinNumValue = GetLabel(n_canJoinNumValue);
        m_desLabel = GetLabel(n_desLabel);
        m_leftBottomTimeDes1 = GetLabel(n_leftBottomTimeDes1);
        m_leftBottomTimeDes2 = GetLabel(n_leftBottomTimeDes2);
        m_leftBottomTimeValue1 = GetLabel(n_leftBottomTimeValue1);
        m_leftBottomTimeValue2 = GetLabel(n_leftBottomTimeValue2);
        m_costLabel = GetLabel(n_costLabel);
        m_rightBottomBtnLabel = GetLabel(n_rightBottomBtnLabel);
        m_weddingPartyOpenAndEndTime = GetLabel(n_weddingPartyOpenAndEndTime);

        m_rightTexture = GetUITexture(n_rightTexture);
        m_rightTextureNetImage = m_rightTexture.GetComponent<ShowNetImage>();

        m_desArena = GetGameObject(n_desArena);
        m_haoHuaRewardArena = GetGameObject(n_haoHuaRewardArena);
        m_rewardArena = GetGameObject(n_rewardArena);
        m_costMoneyObj = GetGameObject(n_costMoneyObj);
        m_noYuDingDes = GetGameObject(n_noYuDingDes);

        m_tabGrid = GetGrid(n_tabGrid);
        m_rewardGrid = GetGrid(n_rewardGrid);
        m_haoHuaRewardGrid = GetGrid(n_haoHuaRewardGrid);

        m_desScrollView = GetUIScrollView(n_desScrollView);
        m_rewardScrollView = GetUIScrollView(n_rewardScrollView);
	}
	
	protected override void OnUILoadFinish(bool bSuccess)
    {
        // Building the tabs selects the first one immediately, so RefreshUI runs before the button
        // handlers are assigned just below.
        InitTab();
        
        m_closeBtn.MouseLeftButtonUp = this.OncloseBtnClick;
        m_rightBottomBtn.MouseLeftButtonUp = this.OnrightBottomBtnClick;
	}

    /// <summary>
    /// Builds one tab for each party type, or skips tabs entirely and shows the take-part view when
    /// the manager already records a joined type.
    /// </summary>
    private void InitTab()
    {
        //从战斗中传送出副本，继续弹出仙缘界面，直接显示相同的婚宴类型
        if (WeddingPartyManager.TakePartWeddingPartyType != WeddingPartyType.None)
        {
            // In this mode no tabs exist and m_selectedTabItem stays null, so the view remains
            // fixed on the recorded type.
            RefreshUI(WeddingPartyManager.TakePartWeddingPartyType, true);
            return;
        }

        GameObject tabItemObj = null;
        // The prefab is loaded from Resources once and instantiated once for each tab.
        GameObject tabItemPrefab = (Resources.Load("MU2Prefabs/NewUI/WeddingPartyUI/WeddingPartyUITabItem") as GameObject);
        // tabTypeArray and tabNameArray are parallel arrays. Index 0, LUXURY, is passed isFrist =
        // true, so its Init fires OnClickTabCallBack straight away and the luxury tab is the one
        // shown first.
        WeddingPartyType[] tabTypeArray = new WeddingPartyType[]{ WeddingPartyType.LUXURY, WeddingPartyType.RICH, WeddingPartyType.NORMAL };
        string[] tabNameArray = new string[] { 
                                                Localization.Get("STR_WeddingParty_HaoHuaWeddingPartyTabName"), 
                                                Localization.Get("STR_WeddingParty_FengShengWeddingPartyTabName"), 
                                                Localization.Get("STR_WeddingParty_PuTongWeddingPartyTabName")
                                              };

        for (int i = 0; i < tabTypeArray.Length; i++)
        {
            tabItemObj = NGUITools.AddChild(m_tabGrid.gameObject, tabItemPrefab);
            WeddingPartyUITabItem tabItem = new WeddingPartyUITabItem();
            tabItem.Init(tabItemObj, tabTypeArray[i], tabNameArray[i], this.OnClickTabCallBack, i==0);
        }

        // Asks the grid to lay out the newly added children.
        m_tabGrid.repositionNow = true;
    }

    /// <summary>
    /// Makes the clicked tab the only highlighted one and redraws for its type. A repeat click on
    /// the selected tab returns early and sends no new server request.
    /// </summary>
    private void OnClickTabCallBack(WeddingPartyUITabItem obj)
    { 
        if(m_selectedTabItem != null)
        {
            if(m_selectedTabItem == obj)
            {
                return;
            }
            
            m_selectedTabItem.SetSelected(false);
        }

        m_selectedTabItem = obj;
        m_selectedTabItem.SetSelected(true);

        RefreshUI(m_selectedTabItem.GetTabType());
    }

    /// <summary>
    /// Redraws the window for one party type. isTakePartWeddingParty switches to the joined-party
    /// texts and rewards, hides the luxury-only area and requests the join count. The lower-right
    /// area and the countdown are reset here and reappear only when RefreshRightBottomArenaInfo
    /// runs.
    /// </summary>
    private void RefreshUI(WeddingPartyType selectedType,bool isTakePartWeddingParty = false)
    {
        InitRightBottomArenaState();

        m_remainTimeCheckTime = 0;
        m_isCheckRemainTime = false;

        m_curWeddingPartyType = selectedType;

        // The request carries the type as its int value; the cast also matches the key
        // GetWeddingPartyVO uses below.
        WeddingPartyManager.SEND_CMD_SPR_MARRY_PARTY_CAN_CREATE_LUXURYPARTY((int)m_curWeddingPartyType);

        if(isTakePartWeddingParty == true)
        {
            // The join count is filled in later by RefreshTakePartWeddingPartyRemainNum; until
            // then the label is left empty at the take-part branch below.
            WeddingPartyManager.SEND_CMD_SPR_MARRY_PARTY_PLAYER_JOINNUM();
        }

        string desStr = string.Empty;
        string weddingPartyName = string.Empty;
        // Base folder of the net image. The switch appends the file name; a type outside the three
        // cases keeps the bare folder path, empty texts and the normal layout.
        string url = "NetImages/GameRes/MU2ImagesNew/WeddingPartyNetImages/";

        Vector3 desArenaPos = m_normalDesArenaPos;
        Vector3 rewardArenaPos = m_normalRewardArenaPos;

        // The luxury-only area appears only when browsing the LUXURY tab, never in take-part mode.
        NGUITools.SetActive(m_haoHuaRewardArena, !isTakePartWeddingParty && m_curWeddingPartyType == WeddingPartyType.LUXURY);

        switch (m_curWeddingPartyType)
        {
            case WeddingPartyType.NORMAL:
                url += "PuTong.png";
                desStr = Localization.Get("STR_WeddingParty_PuTongDes");
                weddingPartyName = Localization.Get("STR_WeddingParty_PuTongWeddingPartyName");

                break;

            case WeddingPartyType.RICH:
                url += "FengSheng.png";
                desStr = Localization.Get("STR_WeddingParty_FengShengDes");
                weddingPartyName = Localization.Get("STR_WeddingParty_FengShengWeddingPartyName");

                break;

            case WeddingPartyType.LUXURY:
                url += "HaoHua.png";
                desArenaPos = m_haoHuaDesArenaPos;
                rewardArenaPos = m_haoHuaRewardArenaPos;
                desStr = Localization.Get("STR_WeddingParty_HaoHuaDes");
                weddingPartyName = Localization.Get("STR_WeddingParty_HaoHuaWeddingPartyName");

                // Clears the old rows first, so switching back to LUXURY does not stack duplicate
                // rows.
                m_haoHuaRewardGrid.Clear();
                InitHaoHuaRewardArena();
                break;
        }

        WeddingReceptionVO weddingReceptionVO = WeddingPartyManager.GetWeddingPartyVO((int)m_curWeddingPartyType);

        // Take-part mode replaces the per-type name and description chosen in the switch with
        // fixed texts.
        if(isTakePartWeddingParty == true)
        {
            m_canJoinNumValue.text = string.Empty;
            weddingPartyName = Localization.Get("STR_WeddingParty_TakePartName");
            desStr = Localization.Get("STR_WeddingParty_JoinDes");
        }
        else
        {
            m_canJoinNumValue.text = weddingReceptionVO.TotalParticipation.ToString();
        }
        //上部分
        m_weddingPartyName.text = weddingPartyName;
        m_desLabel.text = desStr;

        // Uses UnityEngine.Object's bool conversion, which is false for a missing or destroyed
        // component.
        if(m_desScrollView)
        {
            m_desScrollView.ResetPosition();
        }
        
        // Positions are applied after the switch, so a LUXURY selection overrides the normal
        // defaults set above.
        m_desArena.transform.localPosition = desArenaPos;
        m_rewardArena.transform.localPosition = rewardArenaPos;

        //显示奖励
        string rewardStr = isTakePartWeddingParty == false ? weddingReceptionVO.GetWeddingpartyRewardString() 
                                                           : weddingReceptionVO.GetTakePartRewardString();
        // Browsing shows the rewards for holding the party; take-part mode shows the rewards for
        // attending.
        InitNormalReward(rewardStr);
        
        //显示左下方的时间
        InitLeftBottomTimeDes(weddingReceptionVO, isTakePartWeddingParty);

        //设置右上角的图片
        m_rightTextureNetImage.URL = url;
    }

    /// <summary>
    /// Adds one row to m_haoHuaRewardGrid for each '|'-separated segment of a localized string. For
    /// example, "A|B|C" yields three rows. An empty or missing string adds nothing and skips the
    /// reposition.
    /// </summary>
    private void InitHaoHuaRewardArena()
    {
        string haoHuaDesStr = Localization.Get("STR_WeddingParty_HaoHuaZhuanShuDes");

        if(string.IsNullOrEmpty(haoHuaDesStr) == false)
        {
            GameObject rewardItemObj = null;
            GameObject rewardItemPrefab = (Resources.Load("MU2Prefabs/NewUI/WeddingPartyUI/WeddingPartyUIHaoHuaRewardItem") as GameObject);

            string[] desInfoArray = haoHuaDesStr.Split('|');

            for (int i = 0; i < desInfoArray.Length; i++)
            {
                rewardItemObj = NGUITools.AddChild(m_haoHuaRewardGrid.gameObject, rewardItemPrefab);
                WeddingPartyUIHaoHuaRewardItem rewardItem = new WeddingPartyUIHaoHuaRewardItem();
                rewardItem.Init(rewardItemObj, desInfoArray[i]);
            }

            m_haoHuaRewardGrid.repositionNow = true;
        }
    }

    /// <summary>
    /// Parses rewardStr as '|'-separated goods entries via GoodsManager.Parse and adds an icon for
    /// each entry that has config and fits the hero's occupation. The grid is cleared and the
    /// scroll view reset even when rewardStr is empty, so an earlier tab's icons never linger.
    /// </summary>
    private void InitNormalReward(string rewardStr)
    {
        Occupation heroOccupation = (Occupation)Global.Data.roleData.Occupation;
        m_rewardGrid.Clear();
        if (string.IsNullOrEmpty(rewardStr) == false)
        {
            string[] rewardidstr = rewardStr.Split('|');

            GoodVO tempvo;
            for (int i = 0; i < rewardidstr.Length; ++i)
            {
                GoodsData tempdata = GoodsManager.Parse(rewardidstr[i]);

                tempvo = ConfigVO<GoodVO>.Instance.GetData(tempdata.GoodsID);
                if (tempvo == null)
                {
                    // Entries whose GoodsID has no GoodVO config are dropped silently.
                    continue;
                }

                // Items tied to None or MaxOccupation are shown to every player; any other
                // ToOccupation is shown only to a hero with that same occupation.
                if (tempvo.ToOccupation != Occupation.None && tempvo.ToOccupation != Occupation.MaxOccupation && heroOccupation != tempvo.ToOccupation)
                {
                    continue;
                }


                // The tip opened on click receives this same tempdata, so it also carries a GCount
                // of 0.
                tempdata.GCount = 0;
                GoodsIcon item = GetGoodsIcon(tempdata);
                //添加拖滚动列表
                UIDragScrollView icon = item.gameObject.GetComponent<UIDragScrollView>();
                // The icon gets an NGUI UIDragScrollView when it lacks one, so dragging on an icon
                // scrolls the reward list instead of being swallowed.
                if (icon == null)
                {
                    item.gameObject.AddComponent<UIDragScrollView>();
                }


                item.SetPartent(m_rewardGrid.transform);
                // tempdata and item are declared inside the loop body, so each lambda captures its
                // own pair and opens the tip for the icon that was clicked.
                item.OnMouseButtonUp = (GameObject s) =>
                {
                    TMTools.ShowTip(item, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, tempdata);
                };
  
            }

            m_rewardGrid.repositionNow = true;
        }

        m_rewardScrollView.ResetPosition();
    }

    /// <summary>
    /// Each config time is cut to its first two ':' fields. For example, "20:30:00" becomes
    /// "20:30". Every time string must therefore contain at least one ':'. In take-part mode only
    /// the Other window fills line one; otherwise line one shows the Registration window and line
    /// two the Other window.
    /// </summary>
    private void InitLeftBottomTimeDes(WeddingReceptionVO weddingReceptionVO, bool isTakePartWeddingParty = false)
    {
        StringBuilder tempTimerStrBuilder = new StringBuilder();

        string[] tempTimeStrArray = weddingReceptionVO.OtherStartTime.Split(':');
        tempTimerStrBuilder.Append(tempTimeStrArray[0]);
        tempTimerStrBuilder.Append(":");
        tempTimerStrBuilder.Append(tempTimeStrArray[1]);
        string otherStartTime = tempTimerStrBuilder.ToString();

        // Clears the builder so the next time string starts from empty instead of being appended
        // to the previous one.
        tempTimerStrBuilder.Length = 0;
        tempTimeStrArray = weddingReceptionVO.OtherEndTime.Split(':');
        tempTimerStrBuilder.Append(tempTimeStrArray[0]);
        tempTimerStrBuilder.Append(":");
        tempTimerStrBuilder.Append(tempTimeStrArray[1]);
        string otherEndTime = tempTimerStrBuilder.ToString();

        tempTimerStrBuilder.Length = 0;

        if(isTakePartWeddingParty == true)
        {
            // A VO whose ID is 3 picks a separate description key; all other IDs share one.
            m_leftBottomTimeDes1.text = weddingReceptionVO.ID == 3 ? Localization.Get("STR_WeddingParty_HaoHuaWeddingPartyDes1") : Localization.Get("STR_WeddingParty_OtherWeddingPartyDes1");
            m_leftBottomTimeValue1.text = string.Format(Localization.Get("STR_WeddingParty_BaoMingTimeValue"), otherStartTime, otherEndTime);
            m_leftBottomTimeDes2.text = string.Empty;
            m_leftBottomTimeValue2.text = string.Empty;
        }
        else
        {
            m_leftBottomTimeDes1.text = Localization.Get("STR_WeddingParty_BaoMingTimeDes");
            m_leftBottomTimeDes2.text = Localization.Get("STR_WeddingParty_JuBanTimeDes");
            m_leftBottomTimeValue2.text = string.Format(Localization.Get("STR_WeddingParty_JuBanTimeValue"), otherStartTime, otherEndTime);

            // The Registration times are trimmed the same way as the Other times, and only in this
            // branch.
            tempTimeStrArray = weddingReceptionVO.RegistrationStartTime.Split(':');
            tempTimerStrBuilder.Append(tempTimeStrArray[0]);
            tempTimerStrBuilder.Append(":");
            tempTimerStrBuilder.Append(tempTimeStrArray[1]);
            string registrationStartTime = tempTimerStrBuilder.ToString();

            tempTimerStrBuilder.Length = 0;
            tempTimeStrArray = weddingReceptionVO.RegistrationEndTime.Split(':');
            tempTimerStrBuilder.Append(tempTimeStrArray[0]);
            tempTimerStrBuilder.Append(":");
            tempTimerStrBuilder.Append(tempTimeStrArray[1]);
            string registrationEndTime = tempTimerStrBuilder.ToString();

            tempTimerStrBuilder.Length = 0;
            m_leftBottomTimeValue1.text = string.Format(Localization.Get("STR_WeddingParty_BaoMingTimeValue"), registrationStartTime, registrationEndTime);
        }
    }

    /// <summary>
    /// Hides the cost, the button and the hint and blanks the time text. Each refresh starts from
    /// this state and turns on only what applies.
    /// </summary>
    private void InitRightBottomArenaState()
    {
        NGUITools.SetActive(m_noYuDingDes, false);
        NGUITools.SetActive(m_costMoneyObj, false);
        NGUITools.SetActive(m_rightBottomBtn.gameObject, false);
        m_weddingPartyOpenAndEndTime.text = string.Empty;
    }

    /// <summary>
    /// Rebuilds the lower-right area. Take-part mode starts the countdown and shows a go-to button.
    /// Otherwise it shows one of three things: a disabled button when the period is closed or
    /// another type is held, the countdown when this type is the held one, or the hint object for
    /// LUXURY when both role ids are set. If none of these applies, it shows an enabled button with
    /// its cost.
    /// </summary>
    public void RefreshRightBottomArenaInfo(bool isYuDingMsgReturn = false)
    {
        InitRightBottomArenaState();

        bool isTakePartWeddingParty = WeddingPartyManager.TakePartWeddingPartyType != WeddingPartyType.None ? true : false;

        if (isTakePartWeddingParty == true)
        {
            // Starts ticking with whatever m_weddingPartyRemainTime already holds.
            // UpdateRemainTimeDisplay changes nothing while that value is 0.
            m_weddingPartyIsOpen = WeddingPartyManager.GetWeddingPartyIsStart(WeddingPartyManager.TakePartWeddingPartyType);
            m_isCheckRemainTime = true;

            UpdateRemainTimeDisplay();

            // In take-part mode the countdown label stays hidden; only the go-to button shows.
            NGUITools.SetActive(m_weddingPartyOpenAndEndTime.gameObject, false);
            NGUITools.SetActive(m_rightBottomBtn.gameObject, true);
            m_rightBottomBtnLabel.text = Localization.Get("STR_WeddingParty_QianWangBtnDes");
        }
        else
        {
            WeddingReceptionVO weddingReceptionVO = WeddingPartyManager.GetWeddingPartyVO((int)m_curWeddingPartyType);
            bool isYuDingTime = WeddingPartyManager.IsCanYuDingTime((int)m_curWeddingPartyType);
            bool isOver = WeddingPartyManager.GetWeddingPartyIsOver(m_curWeddingPartyType);
            m_isYuDingTime = !isYuDingTime;
            m_isOver = isOver;
            
            // Outside the allowed time and already over, the button is shown but disabled, so a
            // click only produces a hint.
            if (isYuDingTime == false && isOver == true)
            {
                SetYuDingBtnAndCostDisplay(false);
                return;
            }

            if (WeddingPartyManager.isYuDingWeddingParty() == true)
            {
                // The held type is compared with the tab on screen. Only a match starts this tab's
                // countdown.
                WeddingPartyType tempType = (WeddingPartyType)WeddingPartyManager.GetJuXingWeddingPartyType();
                if(tempType == m_curWeddingPartyType)
                {
                    m_weddingPartyIsOpen = WeddingPartyManager.GetWeddingPartyIsStart(tempType);
                    m_weddingPartyRemainTime = WeddingPartyManager.GetWeddingPartyRemainTime(tempType);
                    m_isCheckRemainTime = true;

                    UpdateRemainTimeDisplay();
                }
                else 
                {
                    //值=0表示玩家没有预订过
                    int tempManRoleId = WeddingPartyManager.YuDingManRoleId;
                    int tempWoManRoleId = WeddingPartyManager.YuDingWoManRoleId;
                    if (m_curWeddingPartyType == WeddingPartyType.LUXURY && tempManRoleId > 0 && tempWoManRoleId > 0)
                    {
                        NGUITools.SetActive(this.m_noYuDingDes, true);
                    }
                    else
                    {
                        // isYuDing is set before the call, so a click on the disabled button shows
                        // the second hint.
                        isYuDing = true;
                        SetYuDingBtnAndCostDisplay(false);
                    }
                }
            }
            else
            {
                //值=0表示玩家没有预订过
                int tempManRoleId = WeddingPartyManager.YuDingManRoleId;
                int tempWoManRoleId = WeddingPartyManager.YuDingWoManRoleId;

                if (tempManRoleId > 0 && tempWoManRoleId > 0 && m_curWeddingPartyType == WeddingPartyType.LUXURY)
                {
                    NGUITools.SetActive(this.m_noYuDingDes, true);
                }
                else
                {
                    // The only path that enables the button for creating a party.
                    SetYuDingBtnAndCostDisplay(true);
                }
            }
        }
    }


    /// <summary>
    /// Shows the currency sprite and amount from the current type's VO and the button with its
    /// creation label. The parameter shadows the field of the same name, so the assignment needs
    /// this.
    /// </summary>
    private void SetYuDingBtnAndCostDisplay(bool yudingBtnIsisEnabled)
    {
        NGUITools.SetActive(m_costMoneyObj, true);
        NGUITools.SetActive(m_rightBottomBtn.gameObject, true);


        this.yudingBtnIsisEnabled = yudingBtnIsisEnabled;
        WeddingReceptionVO weddingReceptionVO = WeddingPartyManager.GetWeddingPartyVO((int)m_curWeddingPartyType);
        m_costMoneyTypeSprite.spriteName = UIHelper.GetCurrencyAtlasSpriteName(weddingReceptionVO.CostType);
        m_costLabel.text = weddingReceptionVO.CostNum.ToString();

        m_rightBottomBtnLabel.text = Localization.Get("STR_WeddingParty_YuDingWeddingPartyBtnDes");
    }

    public void RefreshTakePartWeddingPartyRemainNum(int dayJoinNum)
    {
        // Remaining count equals the system parameter minus dayJoinNum. For example, a parameter
        // of 5 with 2 joins shows 3.
        int tempTotalNum = ConfigSystemParam.GetSystemParamIntNumByName("HunYanUseMaxNum");
        int tempRemainNum = tempTotalNum - dayJoinNum;
        m_canJoinNumValue.text = tempRemainNum.ToString();
    }

    void OncloseBtnClick(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// Checks run in this order: function-forbidden check, disabled-button hints, take-part
    /// navigation, time window, currency balance, then a confirmation box. Each failing check shows
    /// its hint and returns before the next.
    /// </summary>
    void OnrightBottomBtnClick(GameObject go)
    {
        //功能未开启时提示并返回
        if (Global.IsForbidFun(84, false) == true)
        {
            Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }


        // Both hints can appear on one click when both flags are true. The click always ends here
        // whether or not a hint was shown.
        if (!yudingBtnIsisEnabled)
        {
            if (m_isYuDingTime == true && m_isOver == true)
            {
                Super.HintMainText(Localization.Get("STR_BUZAIYUDINGSHIJIAN469"), 0, MainHintLogic.HintIconType.Goods);
            }
            if (isYuDing == true)
            {
                Super.HintMainText(Localization.Get("STR_YIJINGYUDINGGUOHUN470"), 0, MainHintLogic.HintIconType.Goods);
            }
            
            return;
        }

        // In take-part mode the button pathfinds to the NPC for the displayed type and closes the
        // window without spending anything.
        if (WeddingPartyManager.TakePartWeddingPartyType != WeddingPartyType.None)
        {
            if(m_curWeddingPartyType != WeddingPartyType.None)
            {
                WeddingPartyManager.AutoFindingNpcPoint(m_curWeddingPartyType);
            }

            Close();
        }
        else
        {
            // The time window is checked again at click time, because it may have closed since the
            // area was drawn.
            if (WeddingPartyManager.IsCanYuDingTime((int)m_curWeddingPartyType) == false)
            {
                Super.HintMainText(Localization.Get("STR_WeddingParty_NoYuDingTimeTip"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            else
            {
                WeddingReceptionVO weddingReceptionVO = WeddingPartyManager.GetWeddingPartyVO((int)m_curWeddingPartyType);
                // The player's balance in the VO's currency is compared with CostNum. When it
                // falls short, a tip shows and a purchase guide opens for the currency codes
                // handled below.
                long costMoneyValue = Global.GetRoleOwnNumByMoneyType(weddingReceptionVO.CostType);
                if (costMoneyValue < weddingReceptionVO.CostNum)
                {
                    UIHelper.MoneyNotEnoughTip(weddingReceptionVO.CostType);

                    BaodianUILogic.GuideType guideType = BaodianUILogic.GuideType.NeedJinbi;
                    // Codes 1 and 8 map to NeedJinbi, 50 to NeedBindZuanShi and 40 to NeedYuanBao.
                    // Any other code logs an error and returns without a guide window, after the
                    // tip has already shown.
                    if(weddingReceptionVO.CostType == 1 || weddingReceptionVO.CostType == 8)
                    {
                        guideType = BaodianUILogic.GuideType.NeedJinbi;
                    }
                    else if(weddingReceptionVO.CostType == 50)
                    {
                        guideType = BaodianUILogic.GuideType.NeedBindZuanShi;
                    }
                    else  if(weddingReceptionVO.CostType == 40)
                    {
                        guideType = BaodianUILogic.GuideType.NeedYuanBao;
                    }
                    else 
                    {
                        MUDebug.LogError("没有处理当前消费类型 = " + weddingReceptionVO.CostType);
                        return;
                    }
                    //根据货币种类不同，弹出不同购买界面
                    Super.ShowGuideWindow(guideType);

                    return;
                }

                // The create request is sent only from the confirmation callback, so dismissing
                // the box spends nothing.
                TMUITool.MessageBox(string.Format(Localization.Get("STR_WeddingParty_XiaoFeiZuanShiTiShi"), weddingReceptionVO.CostNum, UIHelper.GetMoneyName(weddingReceptionVO.CostType), WeddingPartyManager.GetWeddingPartyName(m_curWeddingPartyType)), (_) =>
                {
                    SEND_CMD_SPR_MARRY_PARTY_CREATE();
                });
            }
        }
    }

    void SEND_CMD_SPR_MARRY_PARTY_CREATE()
    {
        WeddingPartyManager.SEND_CMD_SPR_MARRY_PARTY_CREATE((int)m_curWeddingPartyType);
    }

    //刷新剩余时间的显示
    private void UpdateRemainTimeDisplay()
    {
        if (m_weddingPartyRemainTime > 0)
        {
            m_weddingPartyRemainTime--;

            int hour = (m_weddingPartyRemainTime % (3600 * 24)) / 3600;
            int minutes = (m_weddingPartyRemainTime % 3600) / 60;
            int seconds = m_weddingPartyRemainTime % 60;

            m_remainTimeStringBuilder.Remove(0, m_remainTimeStringBuilder.Length);

            if (hour > 0)
            {
                if (hour < 10)
                {
                    m_remainTimeStringBuilder.Append("0");
                }

                m_remainTimeStringBuilder.Append(hour);
                m_remainTimeStringBuilder.Append(":");
            }

            if (minutes > 0)
            {
                if (minutes < 10)
                {
                    m_remainTimeStringBuilder.Append("0");
                }

                m_remainTimeStringBuilder.Append(minutes);
                m_remainTimeStringBuilder.Append(":");
            }

            if (seconds < 10)
            {
                m_remainTimeStringBuilder.Append("0");
                m_remainTimeStringBuilder.Append(seconds);
            }
            else
            {
                m_remainTimeStringBuilder.Append(seconds);
            }

            // The text is written only while the party has not yet started.
            if (m_weddingPartyIsOpen == false)
            {
                m_weddingPartyOpenAndEndTime.text = string.Format(Localization.Get("STR_WeddingParty_WeddingPartyOpenTimeDes"), m_remainTimeStringBuilder.ToString());
            }

            // At zero an open party closes the window. A party not yet open reloads its state and
            // a fresh remaining time from the manager, so the countdown continues.
            if (m_weddingPartyRemainTime <= 0)
            {
                if (m_weddingPartyIsOpen == true)
                {
                    OncloseBtnClick(null);
                }
                else
                {
                    m_weddingPartyIsOpen = WeddingPartyManager.GetWeddingPartyIsStart(m_curWeddingPartyType);
                    m_weddingPartyRemainTime = WeddingPartyManager.GetWeddingPartyRemainTime(m_curWeddingPartyType);
                }
            }
        }
    }

    /// <summary>
    /// Accumulates frame time and fires one countdown tick once a full second has built up. For
    /// example, frames of 0.4 s fire on the third frame (1.2 s). The counter then resets to 0, so
    /// the extra 0.2 s is dropped.
    /// </summary>
    public override void Update(float deltaTime)
    {
        if (m_isCheckRemainTime == true)
        {
            m_remainTimeCheckTime += deltaTime;

            if (m_remainTimeCheckTime >= 1.0f)
            {
                m_remainTimeCheckTime = 0;

                UpdateRemainTimeDisplay();
            }
        }
    }
}
