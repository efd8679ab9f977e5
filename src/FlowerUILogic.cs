/*
 * Runs a window for sending the items listed by XianHuaVO to a chosen role and for browsing a
 * received/sent log. InitTargetData stores the target id and asks the server for that role's info.
 * The reply, routed by RegisterSocketEvent, fills the labels and builds one icon per XianHuaVO
 * entry for the target's occupation. Clicking an icon opens the choose panel, whose stall items
 * set the count and decide which of the send, get-way and buy buttons appear; a send request's
 * reply refreshes the MeiLi and QinMiDu labels. The history panel rebuilds pooled rows from
 * _HistoryData, and a row click stores ChooseRoleInfo for the pop-up menu handler.
 */
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.Common;
using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Network;
using Server.Data;
using AldaRix.GameEngine.Logic;
using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameFramework;
using AldaRix.JavaPlugins;
using AldaRix.GameFramework.Logic;

public class FlowerUILogic : SelroRel {
    /// <summary>
    /// 注册网络通信处理函数: the target's info and the answer to sending flowers (meiLi:qinMiDu:roleID) reach
    /// the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The whole payload, from offset 0 to its full length, is deserialized into one
        // FlowerRoleMinitInfo and handed to RequestTargetInfoBack.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GETFLOWERTARGETROLEINFO, e => RequestTargetInfoBack(DataHelperEx.BytesToObject<FlowerRoleMinitInfo>(e.bytesData, 0, e.bytesData.Length)));
        // The reply carries three text fields in the order MeiLi, QinMiDu, role id; each goes
        // through SafeConvertToInt32 before SendFlowerCallBack updates the labels.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_SENDFLOWER, e => SendFlowerCallBack(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1]), Global.SafeConvertToInt32(e.fields[2])));
    }

    #region Const
    //ui name const
    protected const string n_BtnClose = "BtnClose";
    /// <summary>
    /// Names declared before the n_SendBtn group are looked up across the whole window, because
    /// InitializeComponent passes no parent object for them.
    /// </summary>
    protected const string n_JiLuBtn = "JiLuBtn";
    protected const string n_rankBtn = "rankBtn";
    protected const string n_Sprite = "Sprite";
    protected const string n_RoleNameLabel = "RoleNameLabel";
    protected const string n_MeiLiZhiLabel = "MeiLiZhiLabel";
    protected const string n_QinMiDuLabel = "QinMiDuLabel";
    protected const string n_isNiMingToggle = "isNiMingToggle";
    protected const string n_ChooseNumPanel = "ChooseNumPanel";
    protected const string n_HistoryPanel = "HistoryPanel";
    protected const string n_RewardGrid = "RewardGrid";
    protected const string n_TargetRoleIcon = "TargetRoleIcon";
    const string Backgrund = "Backgrund";

    /// <summary>
    /// These names are looked up only under m_ChooseNumPanel, so the same name elsewhere in the
    /// prefab does not collide.
    /// </summary>
    protected const string n_SendBtn = "SendBtn";
    protected const string n_GetWayBtn = "GetWayBtn";
    protected const string n_ByZuanShiBtn = "ByZuanShiBtn";
    protected const string n_FlowerNameLabel = "FlowerNameLabel";
    protected const string n_DesLabel = "DesLabel";
    protected const string n_TTLabel = "TTLabel";
    protected const string n_CloseSpr = "CloseSpr";
    protected const string n_ChooseItem = "ChooseItem";
    protected const string n_ChooseScrollView = "ChooseScrollView";
    protected const string n_BtnGrid = "BtnGrid";
    protected const string n_ChooseGrid = "ChooseGrid";
    protected const string n_ChoosePanelTargetNameLabel = "ChoosePanelTargetNameLabel";

    /// <summary>
    /// These names are looked up only under m_HistoryPanel.
    /// </summary>
    protected const string n_HistoryBtnClose = "HistoryBtnClose";
    protected const string n_ShouLiBtn = "ShouLiBtn";
    protected const string n_SongLiBtn = "SongLiBtn";
    protected const string n_CloseSprite = "CloseSprite";
    protected const string n_JiLuLabelItem = "JiLuLabelItem";
    protected const string n_JiLiItemObj = "JiLiItemObj";
    protected const string n_JiLuScrollView = "JiLuScrollView";
    protected const string n_JiLuGrid = "JiLuGrid";
    #endregion

    #region UI field
    protected TMButton m_BtnClose;
    protected TMButton m_JiLuBtn;
    protected TMButton m_rankBtn;
    protected UISprite m_Sprite;
    protected UILabel m_RoleNameLabel;
    protected UILabel m_MeiLiZhiLabel;
    protected UILabel m_QinMiDuLabel;
    protected UIToggle m_isNiMingToggle;
    protected GameObject m_ChooseNumPanel;
    protected GameObject m_HistoryPanel;
    protected UIGrid m_RewardGrid;
    protected ShowNetImage m_TargetRoleIcon;
    UITexture m_Backgrund;

    protected TMButton m_SendBtn;
    protected TMButton m_GetWayBtn;
    protected TMButton m_ByZuanShiBtn;
    protected UILabel m_FlowerNameLabel;
    protected UILabel m_DesLabel;
    protected UILabel m_TTLabel;
    protected GameObject m_CloseSpr;
    protected GameObject m_ChooseItem;
    protected UIScrollView m_ChooseScrollView;
    protected UIGrid m_BtnGrid;
    protected UIGrid m_ChooseGrid;
    protected UILabel m_ChoosePanelTargetNameLabel;
    /// <summary>
    /// Pool of choose-panel items created by ChooseItemPool; an inactive item counts as free for
    /// reuse.
    /// </summary>
    ListView<GameObject> ChooseItemObjList = new ListView<GameObject>();
    /// <summary>
    /// Icon currently marked as selected in the choose panel; ShowChoosePanel sets it to null so
    /// the next ClickChooseItem call takes the first-selection path.
    /// </summary>
    GoodsIcon currChooseItem = new GoodsIcon();

    protected TMButton m_HistoryBtnClose;
    protected UISprite m_ShouLiBtn;
    protected UISprite m_SongLiBtn;
    protected GameObject m_CloseSprite;
    protected GameObject m_JiLuLabelItem;
    protected GameObject m_JiLiItemObj;
    protected UIScrollView m_JiLuScrollView;
    protected UITable m_JiLuGrid;
    /// <summary>
    /// Pool of history entry rows; free rows are the inactive ones.
    /// </summary>
    ListView<GameObject> _historyItemList = new ListView<GameObject>();
    /// <summary>
    /// Pool of day-header rows, kept apart from the entry rows so each kind is reused from its own
    /// template.
    /// </summary>
    ListView<GameObject> _historyTimeItemList = new ListView<GameObject>();

    #endregion

    #region Get UI Instance

    /// <summary>
    /// Enum values identifying this window to the UI framework, the same kind of value that
    /// TMUITool.UI and GetUIInstanceByType take elsewhere in this class.
    /// </summary>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FlowerUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }
    #endregion

    /// <summary>
    /// Last log reply accepted by GetHistoryDataBack; a null reply leaves the previous data in
    /// place.
    /// </summary>
    public FlowerLogRsp _HistoryData;
    /// <summary>
    /// Info about the current target, or null when the server returned nothing; the rank button,
    /// icon list and choose panel all read it.
    /// </summary>
    public FlowerRoleMinitInfo _otherRoleInfo;

    /// <summary>
    /// Role that send requests go to; OnMenuItemClick declares a local with the same name that
    /// shadows this field.
    /// </summary>
    public int targetRoleId;
    /// <summary>
    /// Item id picked in the reward grid; it stays 0 until ShowChoosePanel runs, which is why
    /// OnGetWayBtnClick checks for 0.
    /// </summary>
    int CurrXianHuaId;
    /// <summary>
    /// Cost shown on the buy button, set by ClickChooseItem only when the owned count is short and
    /// buying is enabled for the item.
    /// </summary>
    int needYuanBao;
    /// <summary>
    /// Count from the selected stall item, sent with both the send and the buy path.
    /// </summary>
    int _chooseNum;
    /// <summary>
    /// Selects which log is listed and whose id the menu uses: 0 means the received list, 1 the
    /// sent list.
    /// </summary>
    int currChooseHistoryType;
    int teamState;

    /// <summary>
    /// Re-opening while already open runs Close first so the blur texture is released before a new
    /// one is taken; then the prefab is loaded and OpenForm runs.
    /// </summary>
    public override void Open()
    {
        if (this.isOpen())
        {
            this.Close();
        }
        base.Open();
        this.LoadUIByPath(UIConst.UI_FLOWER_PATH);

        this.OpenForm();
    }

    public override void Close()
    {
        // The base close runs first; the blurred background is then released and the reference
        // cleared, so a second Close finds no texture and releases nothing again.
        base.Close();
        if (m_Backgrund && m_Backgrund.mainTexture)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_Backgrund.mainTexture as RenderTexture, false);
            m_Backgrund.mainTexture = null;
        }
    }
    /// <summary>
    /// Receives the load result; on failure the window closes at once. Widgets are bound in three
    /// groups: the main window, then children of m_ChooseNumPanel, then children of m_HistoryPanel.
    /// The sprite click opens the team invite window and switches it to FlowerChooseTarget mode if
    /// it opened. The two tab clicks set currChooseHistoryType to 0 or 1, swap the two sprite names
    /// between the tabs and rebuild the list. Both sub-panels start hidden.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            this.Close();
            return;
        }
        #region Get UI Component
        m_BtnClose = GetTMButton(n_BtnClose);
        m_JiLuBtn = GetTMButton(n_JiLuBtn);
        m_rankBtn = GetTMButton(n_rankBtn);
        m_Sprite = GetSprite(n_Sprite);
        m_RoleNameLabel = GetLabel(n_RoleNameLabel);
        m_MeiLiZhiLabel = GetLabel(n_MeiLiZhiLabel);
        m_QinMiDuLabel = GetLabel(n_QinMiDuLabel);
        m_isNiMingToggle = GetToggle(n_isNiMingToggle);
        m_ChooseNumPanel = GetGameObject(n_ChooseNumPanel);
        m_HistoryPanel = GetGameObject(n_HistoryPanel);
        m_RewardGrid = GetGrid(n_RewardGrid);
        m_TargetRoleIcon = GetNetImage(n_TargetRoleIcon);
        m_Backgrund = GetUITexture(Backgrund);
        if (m_Backgrund)
        {
            m_Backgrund.mainTexture = UIManage.GetInstance().GetBlurSceneBackground();
        }
        UIEventListener.Get(m_Sprite.gameObject).onClick = (s) => {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_TeamNewInvite, true);
            TeamInviteListUILogic form = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TeamNewInvite) as TeamInviteListUILogic;
            if (form != null && form.isOpen())
            {
                form.currType = TeamInviteUIPanelType.FlowerChooseTarget;
            }
        };

        m_BtnClose.MouseLeftButtonUp = OnBtnCloseClick;
        m_JiLuBtn.MouseLeftButtonUp = OnJiLuBtnClick;
        m_rankBtn.MouseLeftButtonUp = OnRankBtnClick;

        m_SendBtn = GetTMButton(n_SendBtn, m_ChooseNumPanel);
        m_GetWayBtn = GetTMButton(n_GetWayBtn, m_ChooseNumPanel);
        m_ByZuanShiBtn = GetTMButton(n_ByZuanShiBtn, m_ChooseNumPanel);
        m_FlowerNameLabel = GetLabel(n_FlowerNameLabel, m_ChooseNumPanel);
        m_DesLabel = GetLabel(n_DesLabel, m_ChooseNumPanel);
        m_TTLabel = GetLabel(n_TTLabel, m_ChooseNumPanel);
        m_CloseSpr = GetGameObject(n_CloseSpr, m_ChooseNumPanel);
        m_ChooseItem = GetGameObject(n_ChooseItem, m_ChooseNumPanel);
        m_ChooseScrollView = GetUIScrollView(n_ChooseScrollView, m_ChooseNumPanel);
        m_BtnGrid = GetGrid(n_BtnGrid, m_ChooseNumPanel);
        m_ChooseGrid = GetGrid(n_ChooseGrid, m_ChooseNumPanel);
        m_ChoosePanelTargetNameLabel = GetLabel(n_ChoosePanelTargetNameLabel, m_ChooseNumPanel);

        UIEventListener.Get(m_CloseSpr).onClick = OnCloseChoosePanel;
        m_SendBtn.MouseLeftButtonUp = OnSendBtnClick;
        m_GetWayBtn.MouseLeftButtonUp = OnGetWayBtnClick;
        m_ByZuanShiBtn.MouseLeftButtonUp = OnByZuanShiBtnClick;

        m_HistoryBtnClose = GetTMButton(n_HistoryBtnClose, m_HistoryPanel);
        m_ShouLiBtn = GetSprite(n_ShouLiBtn, m_HistoryPanel);
        m_SongLiBtn = GetSprite(n_SongLiBtn, m_HistoryPanel);
        m_CloseSprite = GetGameObject(n_CloseSprite, m_HistoryPanel);
        m_JiLuLabelItem = GetGameObject(n_JiLuLabelItem, m_HistoryPanel);
        m_JiLiItemObj = GetGameObject(n_JiLiItemObj, m_HistoryPanel);
        m_JiLuScrollView = GetUIScrollView(n_JiLuScrollView, m_HistoryPanel);
        m_JiLuGrid = GetTable(n_JiLuGrid, m_HistoryPanel);

        m_HistoryBtnClose.MouseLeftButtonUp = OnHistoryBtnCloseClick;
        UIEventListener.Get(m_ShouLiBtn.gameObject).onClick = (s) => {
            currChooseHistoryType = 0;
            m_ShouLiBtn.spriteName = "2JiYeQian_01";
            m_SongLiBtn.spriteName = "2JiYeQian_02";
            m_ShouLiBtn.GetComponentInChildren<UILabel>().renderStyle = UILabel.RenderStyle.Parsed;
            m_ShouLiBtn.GetComponentInChildren<UILabel>().applyGradient = true;
            m_ShouLiBtn.GetComponentInChildren<UILabel>().effectStyle = UILabel.Effect.Shadow;
            m_SongLiBtn.GetComponentInChildren<UILabel>().renderStyle = UILabel.RenderStyle.Parsed;
            m_SongLiBtn.GetComponentInChildren<UILabel>().applyGradient = true;
            m_SongLiBtn.GetComponentInChildren<UILabel>().effectStyle = UILabel.Effect.Shadow;
            ShowHistoryPanelInfo();
        };
        UIEventListener.Get(m_SongLiBtn.gameObject).onClick = (s) => {
            currChooseHistoryType = 1;
            m_SongLiBtn.spriteName = "2JiYeQian_01";
            m_ShouLiBtn.spriteName = "2JiYeQian_02";
            m_SongLiBtn.GetComponentInChildren<UILabel>().renderStyle = UILabel.RenderStyle.Parsed;
            m_SongLiBtn.GetComponentInChildren<UILabel>().applyGradient = true;
            m_SongLiBtn.GetComponentInChildren<UILabel>().effectStyle = UILabel.Effect.Shadow;
            m_ShouLiBtn.GetComponentInChildren<UILabel>().renderStyle = UILabel.RenderStyle.Parsed;
            m_ShouLiBtn.GetComponentInChildren<UILabel>().applyGradient = true;
            m_ShouLiBtn.GetComponentInChildren<UILabel>().effectStyle = UILabel.Effect.Shadow;
            ShowHistoryPanelInfo();
        };

        m_ChooseNumPanel.SetActive(false);
        m_HistoryPanel.SetActive(false);
        #endregion
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }

    void OnBtnCloseClick(GameObject go)
    {
        this.Close();
    }
    /// <summary>
    /// The panel is shown before the request goes out, so rows from the previous reply stay visible
    /// until GetHistoryDataBack rebuilds them.
    /// </summary>
    void OnJiLuBtnClick(GameObject go)
    {
        m_HistoryPanel.SetActive(true);
        GameInstance.Game.GetFlowerHistoryData();
    }
    void OnRankBtnClick(GameObject go)
    {
        // Nothing happens until the Rank feature is open for the player.
        if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Rank))
        {
            // With no target info, or when the target's base occupation maps to sex value 1, the
            // ShengShiJiaRen rank opens; any other sex value opens the ShengShiYingJie rank.
            if (_otherRoleInfo == null || RoleManagerUILogic.GetRoleSexByOccupation(Global.CalcOriginalOccupationID(_otherRoleInfo.occupation)) == 1)
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShengShiJiaRenRank);
                PublicNewLeftUILogic.ScrollViewMoveToEnd();
            }
            else
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShengShiYingJieRank);
                PublicNewLeftUILogic.ScrollViewMoveToEnd();
            }

        }
    }
    void OnCloseChoosePanel(GameObject go)
    {
        m_ChooseNumPanel.SetActive(false);
    }
    void OnSendBtnClick(GameObject go)
    {
        // The anonymity toggle is sent as 1 or 0. The panel is hidden right away; the updated
        // values arrive later through SendFlowerCallBack.
        GameInstance.Game.SendFlower(targetRoleId, CurrXianHuaId, _chooseNum, m_isNiMingToggle.value ? 1 : 0);
        m_ChooseNumPanel.SetActive(false);
    }

    void OnGetWayBtnClick(GameObject go)
    {
        if (CurrXianHuaId != 0)
            Super.ShowGuideWindow(CurrXianHuaId, null);
    }
    void OnByZuanShiBtnClick(GameObject go)
    {
        // The confirmation text is formatted with needYuanBao from the last ClickChooseItem; the
        // money check happens only after the player confirms, against the balance at that moment.
        TMUITool.MessageBoxCanSelect(string.Format(Localization.Get("STR_QUEDINGYAOHUAFEIZUAN370"), needYuanBao),
        (g) =>
        {
            if (Global.Data.roleData.UserMoney < needYuanBao)
            {
                // Not enough currency: the guide window opens and no request is sent, and the
                // choose panel stays open.
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null);
            }
            else
            {
                // Same request as the plain send button; the server is sent the full count,
                // including the part that has to be bought.
                GameInstance.Game.SendFlower(targetRoleId, CurrXianHuaId, _chooseNum, m_isNiMingToggle.value ? 1 : 0);
                m_ChooseNumPanel.SetActive(false);
            }
        }, null, MsgBoxUILogic.MsgBoxBtnType.All, 40, needYuanBao);
    }

    void OnHistoryBtnCloseClick(GameObject go)
    {
        m_HistoryPanel.SetActive(false);
    }

    /// <summary>
    /// Entry point for picking a target: the id is stored before the request so later send requests
    /// use it even while the reply is still pending.
    /// </summary>
    public void InitTargetData(int targetRoleId)
    {
        this.targetRoleId = targetRoleId;
        GameInstance.Game.GetFlowerTargetRoleInfo(targetRoleId);
    }

    /// <summary>
    /// Both branches end in InitXianHuaPanel; with null info it only empties the grid, leaving no
    /// icons to click.
    /// </summary>
    public void RequestTargetInfoBack(FlowerRoleMinitInfo info)
    {
        if (info != null)
        {
            _otherRoleInfo = info;
            m_RoleNameLabel.text = info.roleName;
            m_MeiLiZhiLabel.text = info.meili.ToString();
            // QinMiDu is shown as a number only when the target is a friend; see SetQinMiDuValue.
            SetQinMiDuValue(info.toRoleId, info.qinmi);
            SetHeadIconTex(m_TargetRoleIcon.gameObject, Global.CalcOriginalOccupationID(info.occupation),
                info.openId, info.headUrl, 80, 80,5, true, true, true);
            InitXianHuaPanel();
        }
        else
        {
            // Clearing the stored info makes the rank button fall back to the ShengShiJiaRen rank
            // and blanks the choose panel's target name.
            _otherRoleInfo = null;
            m_RoleNameLabel.text = string.Empty;
            m_MeiLiZhiLabel.text = "-";
            m_QinMiDuLabel.text = "-";
            InitXianHuaPanel();
        }
    }

    public void InitXianHuaPanel()
    {
        if (m_RewardGrid.transform.childCount > 0)
        {
            // Children are removed from the last index down, because DestroyImmediate takes each
            // child out of the transform at once and forward indices would skip entries.
            for (int j = m_RewardGrid.transform.childCount - 1; j >= 0; j--)
            {
                GameObject.DestroyImmediate(m_RewardGrid.transform.GetChild(j).gameObject);
            }
        }
        if (_otherRoleInfo != null)
        {
            // The icon list depends on the target's occupation, so a different target can get a
            // different set of items.
            ListView<XianHuaVO> list = XianHuaVO.GetXianHuaListData(_otherRoleInfo.occupation);
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    GoodsIcon goods = GetGoodsIcon();
                    goods.SetPartent(m_RewardGrid.transform);
                    GoodsData data = new GoodsData();
                    data.GoodsID = list[i].Goods;
                    goods.goodsData = data;
                    // The handler reads the id back from the clicked icon's own goodsData, not
                    // from the loop variable, so each icon opens the panel for its own item.
                    goods.OnMouseButtonUp = (s) =>
                    {
                        m_ChooseNumPanel.SetActive(true);
                        ShowChoosePanel(s.GetComponent<GoodsIcon>().goodsData.GoodsID);
                    };
                }
            }
        }
        // Reposition also runs when the grid was emptied, so the layout stays in step with the
        // children left.
        m_RewardGrid.Reposition();
    }
    /// <summary>
    /// Called with the server's values after a send; only the labels change, _otherRoleInfo keeps
    /// its old meili and qinmi.
    /// </summary>
    public void SendFlowerCallBack(int toClientMeiLi, int toClientQinMiDu,int toRoleId)
    {
        m_MeiLiZhiLabel.text = toClientMeiLi.ToString();
        SetQinMiDuValue(toRoleId, toClientQinMiDu);
    }
    void SetQinMiDuValue(int toRoleId, int qinmiDuValue)
    {
        if (m_QinMiDuLabel != null)
        {
            // The friend check uses the client's friend list at call time, so the same value can
            // read differently once friendship changes.
            if (FriendsManager.isFriend(toRoleId))
            {
                m_QinMiDuLabel.text = qinmiDuValue.ToString();
            }
            else
            {
                m_QinMiDuLabel.text = Localization.Get("STR_FEIHAOYOU371");
            }
        }
    }

    /// <summary>
    /// Every pooled item is hidden and unmarked first, then reused in order for the comma-separated
    /// Stalls of the item. Each entry is read as an integer: it becomes the item's name, its needed
    /// count, its label and its gift lookup key. With Stalls "1,9,99" three items named "1", "9"
    /// and "99" appear, and the first is selected.
    /// </summary>
    public void ShowChoosePanel(int xianHuaId)
    {
        currChooseItem = null;
        m_ChoosePanelTargetNameLabel.text = string.Empty;
        if (_otherRoleInfo != null)
        {
            m_ChoosePanelTargetNameLabel.text = _otherRoleInfo.roleName;
        }
        CurrXianHuaId = xianHuaId;
        // The select mark is cleared even on inactive items so a reused item never shows as
        // selected.
        for (int i = 0; i < ChooseItemObjList.Count; i++)
        {
            ChooseItemObjList[i].GetComponentInChildren<GoodsIcon>(true).SelectSprite.gameObject.SetActive(false);
            if (ChooseItemObjList[i].activeSelf)
                ChooseItemObjList[i].SetActive(false);
        }
        XianHuaVO data = XianHuaVO.GetXianHuaData(xianHuaId);
        if (data != null)
        {
            m_FlowerNameLabel.text = data.Name;
            string[] stall = data.Stalls.Split(',');
            for (int i = 0; i < stall.Length; i++)
            {
                GameObject item = ChooseItemPool();
                GoodsData goodsData = new GoodsData();
                goodsData.GoodsID = CurrXianHuaId;
                item.transform.GetComponentInChildren<GoodsIcon>().goodsData = goodsData;
                item.transform.GetComponentInChildren<GoodsIcon>().NeedGoodsCount = Global.SafeConvertToInt32(stall[i]);
                item.transform.GetComponentInChildren<GoodsIcon>().ZheZhao.gameObject.SetActive(false);
                // NumLabel and effectTag are child names expected inside the m_ChooseItem
                // template.
                item.transform.FindChild("NumLabel").GetComponent<UILabel>().text = stall[i] + Localization.Get("STR_DUO372");

                UISprite effectTag = item.transform.FindChild("effectTag").GetComponent<UISprite>();
                if (effectTag != null)
                {
                    XianHuaGiftVO xVO = XianHuaGiftVO.GetXianHuaData(xianHuaId, int.Parse(stall[i]));
                    bool show = false;
                    if (xVO != null) {
                        show = xVO.IsShowUIEffect();
                    }
                    effectTag.gameObject.SetActive(show);
                }

                // ClickChooseItem parses this name to get the count, because the icon it receives
                // is a child of this item.
                item.name = stall[i];
                if (i == 0)
                {
                    ClickChooseItem(item.transform.GetComponentInChildren<GoodsIcon>().gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first inactive pooled item, active again; otherwise clones m_ChooseItem under
    /// m_ChooseGrid and puts a new GoodsIcon inside it whose click goes to ClickChooseItem. The
    /// clone is added to ChooseItemObjList, so the pool only grows.
    /// </summary>
    GameObject ChooseItemPool()
    {
        GameObject newItem = null;
        for (int i = 0; i < ChooseItemObjList.Count; i++)
        {
            if (!ChooseItemObjList[i].activeSelf)
            {
                ChooseItemObjList[i].SetActive(true);
                return ChooseItemObjList[i];
            }
        }
        newItem = NGUITools.AddChild(m_ChooseGrid.gameObject, m_ChooseItem).gameObject;
        GoodsIcon g = GetGoodsIcon();
        g.OnMouseButtonUp = (s) =>
        {
            ClickChooseItem(s);
        };
        g.SetPartent(newItem.transform);
        ChooseItemObjList.Add(newItem);
        newItem.SetActive(true);
        return newItem;
    }

    /// <summary>
    /// Moves the select mark to the clicked icon, a repeated click on the same icon is ignored, and
    /// the count comes from the parent item's name. Owned count against chosen count picks the
    /// buttons. With 5 owned, 9 chosen, ZuanShiSwitch 1 and ZuanShi 20, send is hidden, get-way and
    /// buy show, and the cost is 20 × (9 − 5) = 80. With 9 or more owned, only send shows.
    /// </summary>
    void ClickChooseItem(GameObject o)
    {
        if (currChooseItem == null)
        {
            currChooseItem = o.GetComponent<GoodsIcon>();
        }
        else
        {
            if (o.GetComponent<GoodsIcon>() == currChooseItem)
                return; ;
            currChooseItem.GetComponent<GoodsIcon>().SelectSprite.gameObject.SetActive(false);
            currChooseItem = o.GetComponent<GoodsIcon>();
        }
        // Parent name is the stall text set in ShowChoosePanel; SafeConvertToInt32 turns it into
        // the count.
        int chooseCount = Global.SafeConvertToInt32(o.transform.parent.gameObject.name);
        _chooseNum = chooseCount;
        o.GetComponent<GoodsIcon>().SelectSprite.gameObject.SetActive(true);
        int currNum = GoodsManager.GetTotalGoodsCountByID(CurrXianHuaId);
        XianHuaVO data = XianHuaVO.GetXianHuaData(CurrXianHuaId);
        if (data != null)
        {
            if (currNum < chooseCount)
            {
                if (data.ZuanShiSwitch == 1)
                {
                    m_SendBtn.gameObject.SetActive(false);
                    m_GetWayBtn.gameObject.SetActive(true);
                    m_ByZuanShiBtn.gameObject.SetActive(true);
                    m_ByZuanShiBtn.transform.FindChild("CostNumLabel").GetComponent<UILabel>().text = (data.ZuanShi * (chooseCount - currNum)).ToString();
                    needYuanBao = data.ZuanShi * (chooseCount - currNum);
                }
                else
                {
                    m_SendBtn.gameObject.SetActive(false);
                    m_GetWayBtn.gameObject.SetActive(true);
                    m_ByZuanShiBtn.gameObject.SetActive(false);
                }
            }
            else
            {
                m_SendBtn.gameObject.SetActive(true);
                m_GetWayBtn.gameObject.SetActive(false);
                m_ByZuanShiBtn.gameObject.SetActive(false);
            }
            // The figure shown is count times Charm, for example 9 × 2 = 18.
            m_TTLabel.text = string.Format(Localization.Get("STR_ZENGSONGGEIZHIDINGWAN373"), (chooseCount * data.Charm).ToString());
            string desStr = Localization.Get("STR_Common_None");
            XianHuaGiftVO giftData = XianHuaGiftVO.GetXianHuaData(CurrXianHuaId, chooseCount);
            if (giftData != null)
            {
                // A gift word equal to the localized none text, or a missing gift entry, gets the
                // fixed colour; any other word takes the item's own colour string.
                if (giftData.Word == desStr)
                {
                    desStr = Global.GetColorStringForNGUIText("8DACC8", desStr);
                }
                else
                {
                    desStr = Global.GetColorStringForNGUIText(GoodVOLogic.GetGoodsColorString(CurrXianHuaId), giftData.Word);
                }
            }
            else
            {
                desStr = Global.GetColorStringForNGUIText("8DACC8", desStr);
            }
            m_DesLabel.text = string.Format(Localization.Get("STR_TESHUXIAOGUO374"), desStr);
            // The button grid is re-laid out because the branches above toggle which buttons are
            // active.
            m_BtnGrid.Reposition();
        }
    }

    /// <summary>
    /// A null reply is ignored, keeping the old data and rows.
    /// </summary>
    public void GetHistoryDataBack(FlowerLogRsp data)
    {
        if (data != null)
        {
            _HistoryData = data;
            ShowHistoryPanelInfo();
        }
    }
    public void ShowHistoryPanelInfo()
    {
        // Active rows are hidden and moved out of the table onto its parent; when a pool hands a
        // row back it re-parents it to the table, which puts it last among the children, so rows
        // keep the order in which this method asks for them.
        for (int i = 0; i < _historyItemList.Count; i++)
        {
            if (_historyItemList[i].activeSelf)
            {
                _historyItemList[i].SetActive(false);
                _historyItemList[i].transform.parent = m_JiLuGrid.transform.parent;
            }
        }
        for (int i = 0; i < _historyTimeItemList.Count; i++)
        {
            if (_historyTimeItemList[i].activeSelf)
            {
                _historyTimeItemList[i].SetActive(false);
                _historyTimeItemList[i].transform.parent = m_JiLuGrid.transform.parent;
            }
        }
        if (_HistoryData == null)
        {
        }
        else if (currChooseHistoryType == 0)
        {
            // The list is sorted newest first before the rows are named, so a row's name is its
            // index in the sorted list until the next rebuild.
            _HistoryData.receiveLogInfoList.Sort(DataList_Sort);
            string Day = string.Empty;
            for (int i = 0; i < _HistoryData.receiveLogInfoList.Count; i++)
            {
                // timeTick is used as DateTime ticks; a header row is added whenever the date text
                // differs from the previous entry's, so entries on day A, day A, then day B give
                // header, two rows, header, one row.
                DateTime time = new DateTime(_HistoryData.receiveLogInfoList[i].timeTick);
                if (!Day.Equals(time.ToString("yyyy-MM-dd")))
                {
                    MUDebug.LogError("   " + Day);
                    Day = time.ToString("yyyy-MM-dd");
                    GameObject dayItem = HistoryTimeItemObjPool();
                    dayItem.SetActive(true);
                    dayItem.GetComponent<UILabel>().text = "   " + Day;
                }
                GameObject a = HistoryItemObjPool();
                // The click handler reads this name back to find the log entry.
                a.name = i.ToString();
                XianHuaVO xianhuaData = XianHuaVO.GetXianHuaData(_HistoryData.receiveLogInfoList[i].flowerId);
                if (xianhuaData != null)
                {
                    if (_HistoryData.receiveLogInfoList[i].GetSendFlowerIsHideName())
                    {
                        a.GetComponentInChildren<UILabel>().text = string.Format(Localization.Get("STR_SHOUDAODUO375"),
                        _HistoryData.receiveLogInfoList[i].GetShowSendFlowerRolename(),
                        _HistoryData.receiveLogInfoList[i].flowerNum,
                        xianhuaData.Name);
                        // Clearing the handler matters because rows are reused and may still hold
                        // one from a previous list.
                        UIEventListener.Get(a).onClick = null;
                    }
                    else
                    {
                        a.GetComponentInChildren<UILabel>().text = string.Format(Localization.Get("STR_SHOUDAODUO376"),
                        _HistoryData.receiveLogInfoList[i].GetShowSendFlowerRolename(),
                        _HistoryData.receiveLogInfoList[i].flowerNum,
                        xianhuaData.Name);
                        UIEventListener.Get(a).onClick = (s) =>
                        {
                            // The entry is stored before the menu opens; OnMenuItemClick reads it
                            // when an option is picked.
                            ChooseRoleInfo = _HistoryData.receiveLogInfoList[Global.SafeConvertToInt32(s.name)];
                            ClickHistoryItem(s);
                        };
                    }

                }
            }
        }
        else if (currChooseHistoryType == 1)
        {
            // The sent list has no hidden-name branch; every row gets a click handler.
            _HistoryData.sendLogInfoList.Sort(DataList_Sort);
            string Day = string.Empty;
            for (int i = 0; i < _HistoryData.sendLogInfoList.Count; i++)
            {
                DateTime time = new DateTime(_HistoryData.sendLogInfoList[i].timeTick);
                if (!Day.Equals(time.ToString("yyyy-MM-dd")))
                {
                    MUDebug.LogError("   " + Day);
                    Day = time.ToString("yyyy-MM-dd");
                    GameObject dayItem = HistoryTimeItemObjPool();
                    dayItem.SetActive(true);
                    dayItem.GetComponent<UILabel>().text = "   " + Day;
                }
                GameObject a = HistoryItemObjPool();
                a.name = i.ToString();
                XianHuaVO xianhuaData = XianHuaVO.GetXianHuaData(_HistoryData.sendLogInfoList[i].flowerId);
                if (xianhuaData != null)
                {
                    a.GetComponentInChildren<UILabel>().text = string.Format(Localization.Get("STR_ZENGSONGGEIDUO377"),
                    _HistoryData.sendLogInfoList[i].toRoleName,
                    _HistoryData.sendLogInfoList[i].flowerNum,
                    xianhuaData.Name);
                    UIEventListener.Get(a).onClick = (s) =>
                    {
                        // For sent entries the menu later uses toRoleId and toRoleName instead of
                        // the sender fields.
                        ChooseRoleInfo = _HistoryData.sendLogInfoList[Global.SafeConvertToInt32(s.name)];
                        ClickHistoryItem(s);
                    };
                }
            }
        }
        // Table layout and scroll position are reset after every rebuild, so the view starts at
        // the top.
        m_JiLuGrid.Reposition();
        m_JiLuScrollView.ResetPosition();
    }
    /// <summary>
    /// Compares b to a, giving descending order: ticks 200 and 100 list 200 first.
    /// </summary>
    int DataList_Sort(FlowerLogInfo a, FlowerLogInfo b)
    {
        return b.timeTick.CompareTo(a.timeTick);
    }
    /// <summary>
    /// Reuses the first inactive entry row and puts it back under the table; otherwise clones
    /// m_JiLiItemObj into the table and adds it to the pool.
    /// </summary>
    GameObject HistoryItemObjPool()
    {
        GameObject newItem = null;
        for (int i = 0; i < _historyItemList.Count; i++)
        {
            if (!_historyItemList[i].activeSelf)
            {
                _historyItemList[i].SetActive(true);
                _historyItemList[i].transform.parent = m_JiLuGrid.transform;
                return _historyItemList[i];
            }
        }
        newItem = NGUITools.AddChild(m_JiLuGrid.gameObject, m_JiLiItemObj);
        newItem.SetActive(true);
        _historyItemList.Add(newItem);
        return newItem;
    }

    /// <summary>
    /// Same pooling as for entry rows, using m_JiLuLabelItem and a separate list.
    /// </summary>
    GameObject HistoryTimeItemObjPool()
    {
        GameObject newItem = null;
        for (int i = 0; i < _historyTimeItemList.Count; i++)
        {
            if (!_historyTimeItemList[i].activeSelf)
            {
                _historyTimeItemList[i].SetActive(true);
                _historyTimeItemList[i].transform.parent = m_JiLuGrid.transform;
                return _historyTimeItemList[i];
            }
        }
        newItem = NGUITools.AddChild(m_JiLuGrid.gameObject, m_JiLuLabelItem);
        newItem.SetActive(true);
        _historyTimeItemList.Add(newItem);
        return newItem;
    }

    /// <summary>
    /// Log entry of the last clicked history row; it stays set after the menu closes.
    /// </summary>
    FlowerLogInfo ChooseRoleInfo;
    /// <summary>
    /// Builds a menu of keys with localized labels; key 3 is not offered. The menu is anchored
    /// three levels above the clicked row and drawn 100 depth above this panel so it appears on top
    /// of the list.
    /// </summary>
    public void ClickHistoryItem(GameObject obj)
    {
        const int TYPE_VIEW_ATTR = 1;                       // 查看属性
        const int TYPE_CHAT = 2;                            //私聊
        const int TYPE_INVITE_JION_FACTION = 4;             //入社邀请
        const int TYPE_ADD_FRIEND = 5;                      //加为好友
        const int TYPE_COPY_NAME = 6;                       // 复制名字
        const int TYPE_ADD_FLOWER = 7;                          //增送鲜花
        Dictionary<int, string> dataDic = new Dictionary<int, string>()
        {
           { TYPE_VIEW_ATTR, Localization.Get("STR_CHAKANSHUXING6815")},
		   { TYPE_CHAT, Localization.Get("STR_SIRENLIAOTIAN1161")},
		    { TYPE_INVITE_JION_FACTION, Localization.Get("STR_YAOQINGZHANMENG1162")},
		    { TYPE_ADD_FRIEND, Localization.Get("STR_JIAWEIHAOYOU1164")},
            { TYPE_COPY_NAME, Localization.Get("STR_FUZHIMINGZI1165")},
            { TYPE_ADD_FLOWER, Localization.Get("STR_ZENGSONGXIANHUA46")},
        };
        TMUITool.ShowMenuWidget(dataDic, OnMenuItemClick, obj.transform.parent.parent.parent, (int)this.aUIPanel.depth + 100, true);
    }

    public void OnMenuItemClick(int key)
    {
        if (ChooseRoleInfo != null) {
            // In the received list the other party is the sender (roleId); in the sent list it is
            // the recipient (toRoleId). The same choice picks the name in later cases.
            int targetRoleId = (currChooseHistoryType == 0 ? ChooseRoleInfo.roleId : ChooseRoleInfo.toRoleId);
            const int TYPE_VIEW_ATTR = 1;                       // 查看属性
            const int TYPE_CHAT = 2;                            //私聊
            const int TYPE_INVITE_JION_TEAM = 3;                  //侠客邀请
            const int TYPE_INVITE_JION_FACTION = 4;             //入社邀请
            const int TYPE_ADD_FRIEND = 5;                      //加为好友
            const int TYPE_COPY_NAME = 6;                       // 复制名字
            const int TYPE_ADD_FLOWER = 7;                          //增送鲜花

            switch (key)
            {
                case TYPE_VIEW_ATTR:
                    GameInstance.Game.SpriteGetOtherAttrib(targetRoleId, false);
                    break;
				
				case TYPE_CHAT:
                    // Chat is refused in the HuanYingSiYuan scene; otherwise this window closes
                    // before the chat opens.
                    if (Global.GetMapSceneUIClass() == SceneUIClasses.HuanYingSiYuan)
                    {
                        Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"), 0, MainHintLogic.HintIconType.Goods);
                    }
                    else {
                        this.Close();
                        RoleData r = null;

                        Global.Data.OtherRoles.TryGetValue(targetRoleId, out r);

                        // When the role is not cached in OtherRoles, chat opens with zero level,
                        // occupation and sex and empty id and icon strings.
                        if (r == null)
                        {
                            PlayZone.GetInstance().ShowPrivateChat(targetRoleId, currChooseHistoryType == 0 ? ChooseRoleInfo.roleName : ChooseRoleInfo.toRoleName,
                            Global.Data.roleData.ZoneID, 0, 0, 0, string.Empty, string.Empty);
                        }
                        else
                        {
                            PlayZone.GetInstance().ShowPrivateChat(targetRoleId, currChooseHistoryType == 0 ? ChooseRoleInfo.roleName : ChooseRoleInfo.toRoleName,
                                  Global.Data.roleData.ZoneID, r.Level, r.Occupation, r.RoleSex, r.openid, r.headIconURL);
                        }
                    }
                        
                    break;
                // Key 3 does nothing, and the menu built by ClickHistoryItem never offers it.
                case TYPE_INVITE_JION_TEAM:
                    break;
                case TYPE_INVITE_JION_FACTION:
                    // Refused on a KuaFu map; outside it, nothing happens at all if the target is
                    // not in OtherRoles.
                    if (Global.isKuaFuMap())
                    {
                        Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"), 0, MainHintLogic.HintIconType.Goods);
                        break;
                    }
                    
                    RoleData targetRoleData = null;
                    if (Global.Data.OtherRoles != null && Global.Data.OtherRoles.ContainsKey(targetRoleId))
                    {
                        targetRoleData = Global.Data.OtherRoles[targetRoleId];
                    }
                    if (targetRoleData != null)
                    {
                        // An invite needs the player to have a faction id and a non-empty faction
                        // name, unless the scene is KFXuHuanFuBen; inviting oneself is skipped
                        // silently.
                        if ((Global.Data.roleData.Faction != 0 && Global.Data.roleData.BHName != string.Empty)
                            || Global.GetMapSceneUIClass() == SceneUIClasses.KFXuHuanFuBen)
                        {
                            if (targetRoleId != Global.Data.roleData.RoleID)
                            {
                                // Any ChangeLifeCount above 0 passes; at 0 the level must reach
                                // JoinBangHuiNeedLevel, so level 30 against a need of 40 shows the
                                // hint and stops.
                                if (targetRoleData.ChangeLifeCount > 0 || 
                                    (targetRoleData.ChangeLifeCount == 0 && targetRoleData.Level >= Global.JoinBangHuiNeedLevel))
                                {
                                    GameInstance.Game.SpriteAddBHMember(Global.Data.roleData.Faction, targetRoleId, currChooseHistoryType == 0 ? ChooseRoleInfo.roleName : ChooseRoleInfo.toRoleName, 1);
                                }
                                else
                                {
                                    Super.HintMainText(Localization.Get("STR_DENGJIBUZUWUFA3270"), 0, MainHintLogic.HintIconType.Goods);
                                    return;
                                }
                                
                            }
                        }
                        else
                        {
                            Super.HintMainText(Localization.Get("STR_NIDANGQIANMEIYOUZHAN5574"), 0, MainHintLogic.HintIconType.Goods);
                        }
                      
                    }

                    break;
                case TYPE_ADD_FRIEND:
                    // Adding a friend is refused in KFXuHuanFuBen; elsewhere the request goes out
                    // with the name from the log entry.
                    if (Global.GetMapSceneUIClass()== SceneUIClasses.KFXuHuanFuBen)
                    {
                        Super.HintMainText(Localization.Get("STR_DANGQIANBUNENGJINXING3268"), 0, MainHintLogic.HintIconType.Goods);
                        break;
                    }
                    GameInstance.Game.SpriteAddFriend(targetRoleId, currChooseHistoryType == 0 ? ChooseRoleInfo.roleName : ChooseRoleInfo.toRoleName, 0);
                    break;
                case TYPE_COPY_NAME:
                    // The hint is shown before the name is put on the clipboard.
                    Super.HintMainText(Localization.Get("STR_YICHENGGONGJIANGJIAOSE5948"), 0, MainHintLogic.HintIconType.Goods);
                    QMQJJava.SetClipBoardData(currChooseHistoryType == 0 ? ChooseRoleInfo.roleName : ChooseRoleInfo.toRoleName);
                    break;
                case TYPE_ADD_FLOWER:
                    // Only in the ZhanMengLingDi or NoWhere scene; elsewhere this option does
                    // nothing.
                    if (Global.GetMapSceneUIClass() == SceneUIClasses.ZhanMengLingDi
                        || Global.GetMapSceneUIClass() == SceneUIClasses.NoWhere)
                    {
                        m_HistoryPanel.SetActive(false);
                        // The history panel closes and the logged role becomes the new target,
                        // reloading its info and icons in this same window.
                        InitTargetData(targetRoleId);
                    }

                    break;
            }
        }
    }
}
