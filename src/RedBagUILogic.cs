/*
 * Shows a window listing red packets for one of three tabs (1 world, 2 faction, 3 personal),
 * filled from the server's QueryRedPacketList reply. Picking a tab goes through SetSelectBtn,
 * which checks the role's level and asks the server for that tab's list. The reply reaches
 * RefreshList, which caches it and starts the ShowRedBagItem coroutine to lay out one item per
 * frame. RefreshItem overloads redraw single items after a pick, and SetActivityTip raises or
 * clears the tab's tip dot (ids 301 to 303). A short lock, cleared in Update, stops repeated open
 * requests from fast clicks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;
public class RedBagUILogic : SelroRel
{
    /// <summary>
    /// The channel's red packets (QueryRedPacketList), asked as a tab opens and by the refresh, reach the open list.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_RED_PACKET_GET_LIST, e => RefreshList(DataHelperEx.BytesToObject<QueryRedPacketList>(e.bytesData, 0, e.bytesData.Length)));
    }

	/// <summary>
	/// Child object names in the loaded UI. OnUILoadFinish and the per-item RefreshItem pass the
	/// same strings as literals, so renaming a UI object means changing both places.
	/// </summary>
	protected const string n_BtnLabel = "BtnLabel";

    protected const string n_BtnName = "BtnName";

    protected const string n_BtnTip = "BtnTip";

    protected const string n_BtnState = "BtnState";

    protected const string n_BtnRob = "BtnRob";

    protected const string n_SpriteRob = "SpriteRob";

    protected const string n_BtnClose = "BtnClose";

    protected const string n_BtnSend = "BtnSend";

    protected const string n_BtnRefresh = "BtnRefresh";

    protected const string n_BtnHistory = "BtnHistory";

    protected const string n_ShowLabel = "ShowLabel";

    protected const string n_NoneLabel = "NoneLabel";

    protected const string n_TitleLb = "TitleLb";

    protected const string n_OnClickClose = "OnClickClose";

    protected const string n_WorldBtn = "WorldBtn";

    protected const string n_FightTeamBtn = "FightTeamBtn";

    protected const string n_PersonBtn = "PersonBtn";

    protected const string n_Collider = "Collider";

    protected const string n_RedBagItem = "RedBagItem";

    protected const string n_WorldTiShi = "WorldTiShi";

    protected const string n_FactionTiShi = "FactionTiShi";

    protected const string n_PersonTiShi = "PersonTiShi";

    protected const string n_RedBagBtnGrid = "RedBagBtnGrid";

    protected const string n_RedBagGrid = "RedBagGrid";

	/// <summary>
	/// The first six widgets belong to one list item, not the window. RefreshItem(GameObject, ...)
	/// reassigns them on each call, so they point at whichever item was drawn last.
	/// </summary>
	protected UILabel m_BtnLabel;

    protected UILabel m_BtnName;

    protected UILabel m_BtnTip;

    protected UILabel m_BtnState;

    protected GameObject m_BtnRob;

    protected GameObject m_SpriteRob;

    protected TMButton m_BtnClose;

    protected TMButton m_BtnSend;

    protected TMButton m_BtnRefresh;

    protected TMButton m_BtnHistory;

    protected UILabel m_ShowLabel;

    protected UILabel m_NoneLabel;

    protected UILabel m_TitleLb;

    protected UITexture m_OnClickClose;

    protected UIToggle m_WorldBtn;

    protected UIToggle m_FightTeamBtn;

    protected UIToggle m_PersonBtn;

    protected GameObject m_Collider;

    protected GameObject m_RedBagItem;

    protected GameObject m_WorldTiShi;

    protected GameObject m_FactionTiShi;

    protected GameObject m_PersonTiShi;

    protected UIGrid m_RedBagBtnGrid;

    protected UIGrid m_RedBagGrid;

    /// <summary>
    /// Current tab: 1 world, 2 faction, 3 personal. It starts at 0, so the first SetSelectBtn call
    /// always differs and triggers a server request. RefreshSelectBtn and SetActivityTip treat any
    /// value other than 1 or 2 as the personal tab.
    /// </summary>
    private int selectIndex;

    private RedBagVO redBagVO;

    /// <summary>
    /// Last list received. RefreshItem and the coroutine read it, and Close sets it to null.
    /// </summary>
    private QueryRedPacketList cache;

    /// <summary>
    /// Set when a rob button sends an open request. Update clears it once deltaTotal reaches 0.3,
    /// so clicks in that span are ignored.
    /// </summary>
    private bool isLock;

    private float deltaTotal;

    private static RedPacketInitList redPacketDic;

    /// <summary>
    /// Running layout coroutine. It is kept so RefreshList and Close can stop it before the grid
    /// changes.
    /// </summary>
    private IEnumerator showRedBagIEnumerator;

    private static Queue<long> queueRedBag;

    /// <summary>
    /// Static and created lazily on first read, so every instance shares one queue. Setting null
    /// only makes the next read create a fresh empty one.
    /// </summary>
    public static Queue<long> QueueRedBag
    {
        get
        {
            if (queueRedBag == null)
            {
                queueRedBag = new Queue<long>();
            }
            return queueRedBag;
        }
        set
        {
            queueRedBag = value;
        }
    }

    /// <summary>
    /// Shared store of packet ids per tab, created lazily like QueueRedBag. The list code drops
    /// expired ids from it and asks it whether a tab deserves a red point.
    /// </summary>
    public static RedPacketInitList RedPacketDic
    {
        get
        {
            if (redPacketDic == null)
            {
                redPacketDic = new RedPacketInitList();
            }
            return redPacketDic;
        }
        set
        {
            redPacketDic = value;
        }
    }

    /// <summary>
    /// Reopening an already open window closes it first, so the tip callbacks, blur background and
    /// cache are reset before the UI loads again.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        m_bIsFullScreenUI = false;
        base.Open();
        LoadUIByPath(UIConst.UI_REDBAGLIST_PATH);
        OpenForm();
    }

    /// <summary>
    /// Passing null for ids 301 to 303 removes the callbacks that OnUILoadFinish registered, which
    /// refer to this window's tip objects. The coroutine is stopped before base.Close so it can't
    /// keep touching the grid.
    /// </summary>
    public override void Close()
    {
        ActivityTipManager.RegActivityTipItem(301, null);
        ActivityTipManager.RegActivityTipItem(302, null);
        ActivityTipManager.RegActivityTipItem(303, null);
        CloseBak();
        if (showRedBagIEnumerator != null && MainGame._current != null)
        {
            MainGame._current.StopCoroutine(showRedBagIEnumerator);
        }
        cache = null;
        base.Close();
    }

    /// <summary>
    /// param must be a boxed int tab index. Null falls back to the world tab (1).
    /// </summary>
    public override void SetParam(object param)
    {
        if (param != null)
        {
            SetSelectBtn((int)param);
        }
        else
        {
            SetSelectBtn(1);
        }
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_RedBagUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.LEVEL_RedBagUI;
    }

    /// <summary>
    /// Counts deltaTime only while locked. For example, three calls of 0.1 add up to 0.3 and
    /// unlock, after which the total resets to 0 for the next lock.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (isLock)
        {
            deltaTotal += deltaTime;
            if (deltaTotal >= 0.3f)
            {
                isLock = false;
                deltaTotal = 0f;
            }
        }
    }

    /// <summary>
    /// Order matters here. Widgets are looked up before handlers are attached, and RefreshSelectBtn
    /// runs last so the toggles and title match selectIndex before InitList shows the empty state.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_BtnClose = GetTMButton("BtnClose");
        m_BtnSend = GetTMButton("BtnSend");
        m_BtnRefresh = GetTMButton("BtnRefresh");
        m_BtnHistory = GetTMButton("BtnHistory");
        m_ShowLabel = GetLabel("ShowLabel");
        m_NoneLabel = GetLabel("NoneLabel");
        m_TitleLb = GetLabel("TitleLb");
        m_OnClickClose = GetUITexture("OnClickClose");
        m_WorldBtn = GetToggle("WorldBtn");
        m_FightTeamBtn = GetToggle("FightTeamBtn");
        m_PersonBtn = GetToggle("PersonBtn");
        m_Collider = GetGameObject("Collider");
        m_RedBagItem = GetGameObject("RedBagItem");
        m_WorldTiShi = GetGameObject("WorldTiShi");
        m_FactionTiShi = GetGameObject("FactionTiShi");
        m_PersonTiShi = GetGameObject("PersonTiShi");
        m_RedBagBtnGrid = GetGrid("RedBagBtnGrid");
        m_RedBagGrid = GetGrid("RedBagGrid");
        m_BtnClose.MouseLeftButtonUp = OnBtnCloseClick;
        m_BtnSend.MouseLeftButtonUp = OnBtnSendClick;
        m_BtnRefresh.MouseLeftButtonUp = OnBtnRefeshClick;
        m_BtnHistory.MouseLeftButtonUp = OnBtnHistoryClick;
        UIEventListener.Get(m_WorldBtn.gameObject).onClick = delegate
        {
            SetSelectBtn(1);
        };
        // A role with no data or a Faction of 0 or less can't open the faction tab.
        // RefreshSelectBtn moves the toggle back to the current tab, because the click has already
        // switched it.
        UIEventListener.Get(m_FightTeamBtn.gameObject).onClick = delegate
        {
            if (Global.Data.roleData == null || Global.Data.roleData.Faction <= 0)
            {
                Super.HintMainText(Localization.Get("STR_SHANGWEIJIARUZHANMENG6980"), 0);
                RefreshSelectBtn();
            }
            else
            {
                SetSelectBtn(2);
            }
        };
        UIEventListener.Get(m_PersonBtn.gameObject).onClick = delegate
        {
            SetSelectBtn(3);
        };
        // Ids 301, 302 and 303 drive the world, faction and personal tip objects respectively.
        // SetActivityTip chooses among the same three ids.
        ActivityTipManager.RegActivityTipItem(301, delegate(int i, ActivityTipItem e)
        {
            m_WorldTiShi.SetActive(e.IsActive);
        });
        ActivityTipManager.RegActivityTipItem(302, delegate(int i, ActivityTipItem e)
        {
            m_FactionTiShi.SetActive(e.IsActive);
        });
        ActivityTipManager.RegActivityTipItem(303, delegate(int i, ActivityTipItem e)
        {
            m_PersonTiShi.SetActive(e.IsActive);
        });
        AddBak();
        RefreshSelectBtn();
        InitList();
    }

    /// <summary>
    /// Sets the blurred background only when none is present, so repeated calls keep the first
    /// texture and handler. Clicking the background closes the window.
    /// </summary>
    public void AddBak(bool uiBackground = true)
    {
        if ((bool)m_OnClickClose && m_OnClickClose.mainTexture == null)
        {
            if (uiBackground)
            {
                m_OnClickClose.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
            }
            else
            {
                m_OnClickClose.mainTexture = UIManage.GetInstance().GetBlurSceneBackground();
            }
            UIEventListener.Get(m_OnClickClose.gameObject).onClick = delegate
            {
                Close();
            };
        }
    }

    /// <summary>
    /// Hands the texture back to UIManage and clears it, so the next AddBak can fetch a new one.
    /// </summary>
    public void CloseBak()
    {
        if ((bool)m_OnClickClose && (bool)m_OnClickClose.mainTexture)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_OnClickClose.mainTexture as RenderTexture);
            m_OnClickClose.mainTexture = null;
        }
    }

    private void OnBtnCloseClick(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// The send window gets the tab as a string, while the history window below gets it as an int.
    /// </summary>
    private void OnBtnSendClick(GameObject go)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_RedBagSendUI, true, false, true, true, selectIndex.ToString());
    }

    private void OnBtnRefeshClick(GameObject go)
    {
        OnRefreshClick();
    }

    private void OnBtnHistoryClick(GameObject go)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_RedBagRecordUI, true, false, true, true, selectIndex);
    }

    /// <summary>
    /// Asks the server again for the current tab's list. The reply comes back through the observer
    /// in RegisterSocketEvent.
    /// </summary>
    public void OnRefreshClick()
    {
        GameInstance.Game.SpriteChaXunHongBaoListCmd(selectIndex);
    }

    /// <summary>
    /// Hides every existing item instead of destroying it, so ShowRedBagItem can reuse items by
    /// position.
    /// </summary>
    public void InitList()
    {
        int childCount = m_RedBagGrid.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            m_RedBagGrid.transform.GetChild(i).gameObject.SetActive(false);
        }
        m_NoneLabel.gameObject.SetActive(true);
    }

    /// <summary>
    /// A private pick is not added to HadPickedList, and a key already in the list is not added
    /// twice. Without a cached list nothing changes, since there is no item to redraw.
    /// </summary>
    public void RefreshItem(long key, bool isPrivate)
    {
        if (cache != null)
        {
            if (cache.HadPickedList == null)
            {
                cache.HadPickedList = new List<long>();
            }
            if (!isPrivate && !cache.HadPickedList.Contains(key))
            {
                cache.HadPickedList.Add(key);
            }
            RefreshItem(key);
        }
    }

    /// <summary>
    /// Storing data, null included, replaces the cache before the items are hidden. An empty or
    /// null list stops any running layout and shows the empty label.
    /// </summary>
    public void RefreshList(QueryRedPacketList data = null, bool isRefresh = true)
    {
        cache = data;
        int childCount = ((!(m_RedBagGrid != null)) ? 0 : m_RedBagGrid.transform.childCount);
        if (m_RedBagGrid != null)
        {
            for (int i = 0; i < childCount; i++)
            {
                m_RedBagGrid.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        if (data == null || data.RedPackets == null || data.RedPackets.Count <= 0)
        {
            if (showRedBagIEnumerator != null && MainGame._current != null)
            {
                MainGame._current.StopCoroutine(showRedBagIEnumerator);
            }
            m_NoneLabel.gameObject.SetActive(true);
            return;
        }
        m_NoneLabel.gameObject.SetActive(false);
        // The running coroutine is stopped before a new one starts, so two layouts never write
        // into the same grid children at once. Without MainGame._current no items are drawn.
        if (MainGame._current != null)
        {
            if (showRedBagIEnumerator != null)
            {
                MainGame._current.StopCoroutine(showRedBagIEnumerator);
            }
            showRedBagIEnumerator = ShowRedBagItem();
            MainGame._current.StartCoroutine(showRedBagIEnumerator);
        }
        // isRefresh makes the grid reposition and scrolls the view back to its start. Pass false
        // to keep the current scroll position.
        if (isRefresh && m_RedBagGrid != null)
        {
            m_RedBagGrid.repositionNow = true;
            if (m_RedBagGrid.transform.parent != null && m_RedBagGrid.transform.parent.GetComponent<UIScrollView>() != null)
            {
                m_RedBagGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
            }
        }
    }

    /// <summary>
    /// Builds one item per frame. Child i is reused while i is below the grid's starting child
    /// count, and new children are made from the m_RedBagItem template after that. The defaults
    /// 224, 294 and 4 apply only when there is no grid.
    /// </summary>
    private IEnumerator ShowRedBagItem()
    {
        int num = ((!(m_RedBagGrid != null)) ? 0 : m_RedBagGrid.transform.childCount);
        bool isRedbagPoint = false;
        bool hasRedBag = true;
        float width = 224f;
        float height = 294f;
        float limitNum = 4f;
        if (m_RedBagGrid != null)
        {
            width = m_RedBagGrid.cellWidth;
            height = m_RedBagGrid.cellHeight;
            limitNum = m_RedBagGrid.maxPerLine;
        }
        if (cache != null && cache.RedPackets != null && cache.RedPackets.Count > 0)
        {
            for (int i = 0; i < cache.RedPackets.Count; i++)
            {
                bool isOpen = false;
                bool hasPick = false;
                bool isFin = false;
                RedPacketData rpd = cache.RedPackets[i];
                // A packet counts as finished once HadPickedTimes reaches PacketCount, for example
                // 5 picks of a 5-share packet.
                isFin = rpd.HadPickedTimes >= rpd.RedPacket.PacketCount;
                // DateTime.Parse reads these strings using the current culture's rules. The window
                // check below includes both ends, so a packet is still open exactly at
                // EndPacketTime.
                DateTime endTime = DateTime.Parse(cache.RedPackets[i].EndRecordPacketTime);
                DateTime sendLineTime = DateTime.Parse(cache.RedPackets[i].SendPacketTime);
                DateTime endLineTime = DateTime.Parse(cache.RedPackets[i].EndPacketTime);
                DateTime nowTime = Global.GetCorrectDateTime();
                hasRedBag = false;
                if (nowTime.Ticks >= sendLineTime.Ticks && nowTime.Ticks <= endLineTime.Ticks)
                {
                    isOpen = true;
                }
                else
                {
                    // A packet outside its window is removed from RedPacketDic for this tab and
                    // skipped. Its item stays hidden, but its index is still used, so later items
                    // keep their slots.
                    RedPacketDic.RemovePassRedBagID(rpd.PacketId, selectIndex);
                    continue;
                }
                GameObject itemGo = null;
                if (m_RedBagGrid != null)
                {
                    if (i < num)
                    {
                        itemGo = m_RedBagGrid.transform.GetChild(i).gameObject;
                    }
                    else
                    {
                        itemGo = NGUITools.AddChild(m_RedBagGrid.gameObject, m_RedBagItem);
                    }
                }
                if ((bool)itemGo)
                {
                    itemGo.SetActive(true);
                    // Naming the item after its PacketId is what lets RefreshItem(long) find it
                    // later with FindChild.
                    itemGo.name = cache.RedPackets[i].PacketId.ToString();
                    // Items fill rows left to right. With 4 per line, 224 by 294 cells and i = 5,
                    // line is 1 and the column is 5 % 4 = 1, giving local position (224, -294).
                    int line = (int)((float)i / limitNum);
                    itemGo.transform.localPosition = new Vector3(width * (float)(i % limitNum), (0f - height) * (float)line, 0f);
                    if (cache.HadPickedList != null && cache.HadPickedList.Count > 0)
                    {
                        hasPick = cache.HadPickedList.Contains(cache.RedPackets[i].PacketId);
                    }
                    RefreshItem(itemGo, cache.RedPackets[i], hasPick, isOpen, isFin);
                    // The red point is needed if any drawn packet is open, not finished and not
                    // picked. On the personal tab the sender must also be a real role (RoleId > 0)
                    // other than the player.
                    if (!isFin && isOpen && !hasPick && (selectIndex != 3 || (selectIndex == 3 && cache.RedPackets[i].RoleData.RoleId > 0 && cache.RedPackets[i].RoleData.RoleId != Global.Data.roleData.RoleID)))
                    {
                        isRedbagPoint = true;
                    }
                }
                yield return new WaitForEndOfFrame();
            }
            if (m_NoneLabel != null)
            {
                m_NoneLabel.gameObject.SetActive(hasRedBag);
            }
        }
        else if (m_NoneLabel != null)
        {
            m_NoneLabel.gameObject.SetActive(true);
        }
        SetActivityTip(isRedbagPoint);
    }

    /// <summary>
    /// isRedbag only allows the dot. It is shown only when RedPacketDic also reports a red point
    /// for the tab, and never while Global.isKuaFuMap() is true.
    /// </summary>
    public void SetActivityTip(bool isRedbag)
    {
        int id = 0;
        bool bb = false;
        if (selectIndex == 1)
        {
            id = 301;
            bb = RedPacketDic.IsRedPointBtType(1);
        }
        else if (selectIndex == 2)
        {
            id = 302;
            bb = RedPacketDic.IsRedPointBtType(2);
        }
        else
        {
            id = 303;
            bb = RedPacketDic.IsRedPointBtType(3);
        }
        bool isKuaFu = Global.isKuaFuMap();
        if (isRedbag)
        {
            ActivityTipManager.SetActivityTipItemActive(id, isKuaFu ? false : bb);
        }
        else
        {
            ActivityTipManager.SetActivityTipItemActive(id, false);
        }
    }

    /// <summary>
    /// Redraws one existing item found by its PacketId name. Ids of 0 or less, or ids with no drawn
    /// item, are ignored.
    /// </summary>
    public void RefreshItem(long id)
    {
        if (id <= 0)
        {
            return;
        }
        Transform trans = m_RedBagGrid.transform.FindChild(id.ToString());
        if ((bool)trans)
        {
            bool isOpen = false;
            bool hasPick = false;
            bool isFin = false;
            RedPacketData rpd = null;
            if (cache != null)
            {
                for (int i = 0; i < cache.RedPackets.Count; i++)
                {
                    rpd = cache.RedPackets[i];
                    if (rpd.PacketId != id)
                    {
                        continue;
                    }
                    isFin = rpd.HadPickedTimes >= rpd.RedPacket.PacketCount;
                    DateTime endTime = DateTime.Parse(cache.RedPackets[i].EndRecordPacketTime);
                    DateTime sendLineTime = DateTime.Parse(cache.RedPackets[i].SendPacketTime);
                    DateTime endLineTime = DateTime.Parse(cache.RedPackets[i].EndPacketTime);
                    DateTime nowTime = Global.GetCorrectDateTime();
                    if (nowTime.Ticks >= sendLineTime.Ticks && nowTime.Ticks <= endLineTime.Ticks)
                    {
                        isOpen = true;
                    }
                    else
                    {
                        // An expired packet leaves the item as it was and is removed from
                        // RedPacketDic for the tab.
                        RedPacketDic.RemovePassRedBagID(rpd.PacketId, selectIndex);
                        continue;
                    }
                    if (cache.HadPickedList != null && cache.HadPickedList.Count > 0)
                    {
                        hasPick = cache.HadPickedList.Contains(cache.RedPackets[i].PacketId);
                    }
                    RefreshItem(trans.gameObject, rpd, hasPick, isOpen, isFin);
                    // This passes true without checking the other items, so the dot's final state
                    // rests on RedPacketDic.IsRedPointBtType for the tab.
                    SetActivityTip(true);
                }
            }
        }
    }

    /// <summary>
    /// Chooses the item's state in this order: expired, finished, the player's own personal packet,
    /// already picked, and otherwise robbable, with only the rob sprite shown. A null rpd draws a
    /// finished-looking item and hides its rob button.
    /// </summary>
    private void RefreshItem(GameObject item, RedPacketData rpd = null, bool hasPick = false, bool isOpen = false, bool isFin = false)
    {
        m_BtnLabel = GetLabel("BtnLabel", item);
        m_BtnName = GetLabel("BtnName", item);
        m_BtnTip = GetLabel("BtnTip", item);
        m_BtnState = GetLabel("BtnState", item);
        m_BtnRob = GetGameObject("BtnRob", item);
        m_SpriteRob = GetGameObject("SpriteRob", item);
        if (rpd != null)
        {
            m_BtnLabel.gameObject.SetActive(true);
            m_BtnState.gameObject.SetActive(true);
            // Lucky text longer than 20 characters is cut to its first 20 followed by "...". A
            // 25-character text shows 20 characters and the dots.
            m_BtnLabel.text = ((rpd.RedPacket.LuckyTxt.Length <= 20) ? rpd.RedPacket.LuckyTxt : string.Format("{0}...", rpd.RedPacket.LuckyTxt.Substring(0, 20)));
            m_BtnName.text = string.Format(Localization.Get("STR_DEHONGBAO302"), rpd.RoleData.RoleName);
            if (isOpen)
            {
                if (isFin)
                {
                    m_BtnState.text = Localization.Get("STR_YIQIANGGUANG316");
                    m_BtnTip.text = Localization.Get("STR_DIANJICHAKANJILU52");
                    m_SpriteRob.SetActive(false);
                }
                else if (selectIndex == 3 && rpd.RoleData.RoleId > 0 && rpd.RoleData.RoleId == Global.Data.roleData.RoleID)
                {
                    m_BtnState.text = Localization.Get("STR_CHAKAN317");
                    m_BtnTip.text = Localization.Get("STR_DIANJICHAKANJILU52");
                    m_SpriteRob.SetActive(false);
                }
                else if (hasPick)
                {
                    m_BtnState.text = Localization.Get("STR_YIQIANG318");
                    m_BtnTip.text = Localization.Get("STR_DIANJICHAKANJILU52");
                    m_SpriteRob.SetActive(false);
                }
                else
                {
                    m_BtnState.text = string.Empty;
                    m_BtnTip.text = string.Empty;
                    m_SpriteRob.SetActive(true);
                }
            }
            else
            {
                m_BtnState.text = Localization.Get("STR_YIGUOQI319");
                m_BtnTip.text = Localization.Get("STR_DIANJICHAKANJILU52");
                m_SpriteRob.SetActive(false);
                m_BtnName.text = string.Empty;
                m_BtnLabel.gameObject.SetActive(false);
            }
            // The handler captures this item's rpd, so each button opens its own packet. isLock
            // lets only the first click through until Update releases it.
            m_BtnRob.GetComponent<TMButton>().MouseLeftButtonUp = delegate
            {
                if (!isLock)
                {
                    isLock = true;
                    GameInstance.Game.SpriteOpenHongBaoCmd(rpd.PacketId, 1);
                }
            };
        }
        else
        {
            m_BtnLabel.gameObject.SetActive(false);
            m_BtnName.text = string.Empty;
            m_BtnState.text = Localization.Get("STR_YIQIANGGUANG316");
            m_BtnRob.SetActive(false);
        }
    }

    /// <summary>
    /// A level below the tab's NeedLv shows a hint and RefreshSelectBtn puts the toggles back on
    /// the current tab. Choosing the tab that is already selected sends no request, so use
    /// OnRefreshClick to reload it.
    /// </summary>
    private void SetSelectBtn(int index)
    {
        RedBagVO tmpCache = ConfigVO<RedBagVO>.Instance.GetData(index);
        if (tmpCache != null && tmpCache.NeedLv > 0 && Global.Data.roleData.Level < tmpCache.NeedLv)
        {
            string redType = ((index != 1) ? ((index != 2) ? Localization.Get("STR_GERENHONGBAO48") : Localization.Get("STR_ZHANMENGHONGBAO6426")) : Localization.Get("STR_SHIJIEHONGBAO47"));
            Super.HintMainText(string.Format(Localization.Get("STR_DENGJIDADAOKELING435"), Global.SetLevel(tmpCache.NeedLv), redType), 0);
            RefreshSelectBtn();
        }
        else if (selectIndex != index)
        {
            selectIndex = index;
            GameInstance.Game.SpriteChaXunHongBaoListCmd(selectIndex);
        }
    }

    /// <summary>
    /// Sets the three toggles to match selectIndex and copies the title from the first child label
    /// of the active toggle's sprite. Sending is disabled only on the personal tab.
    /// </summary>
    public void RefreshSelectBtn()
    {
        if (selectIndex == 1)
        {
            m_WorldBtn.value = true;
            m_FightTeamBtn.value = false;
            m_PersonBtn.value = false;
            m_BtnSend.isEnabled = true;
            m_TitleLb.text = m_WorldBtn.activeSprite.transform.GetChild(0).GetComponent<UILabel>().text;
        }
        else if (selectIndex == 2)
        {
            m_WorldBtn.value = false;
            m_FightTeamBtn.value = true;
            m_PersonBtn.value = false;
            m_BtnSend.isEnabled = true;
            m_TitleLb.text = m_FightTeamBtn.activeSprite.transform.GetChild(0).GetComponent<UILabel>().text;
        }
        else
        {
            m_WorldBtn.value = false;
            m_FightTeamBtn.value = false;
            m_PersonBtn.value = true;
            m_BtnSend.isEnabled = false;
            m_TitleLb.text = m_PersonBtn.activeSprite.transform.GetChild(0).GetComponent<UILabel>().text;
        }
        // When the current tab has a NeedLv above zero, the level requirement is always shown
        // under the list, even for roles that meet it.
        RedBagVO tmpCache = ConfigVO<RedBagVO>.Instance.GetData(selectIndex);
        if (tmpCache != null && tmpCache.NeedLv > 0)
        {
            m_ShowLabel.text = string.Format(Localization.Get("STR_DENGJIDADAOKELING435"), Global.SetLevel(tmpCache.NeedLv), m_TitleLb.text);
            m_ShowLabel.gameObject.SetActive(true);
        }
        else
        {
            m_ShowLabel.gameObject.SetActive(false);
        }
    }
}
