/*
 * Drives the cross-server arena window: it loads the window, asks the server for arena details,
 * and shows the player's rank, combat power, remaining challenge counts and one five-slot page of
 * challengers, each with a 3D model slot. Static Request methods send colon-joined command
 * strings. Matching Respond methods deserialize the replies and forward them to this window, or to
 * related arena windows, only while those windows are open. A detail reply flows through
 * SetInfoData, SetChallengerData and SetCurPageType into ShowChallengerList and SetItemUIInfo, all
 * reading the shared JingJiData. Row buttons carry an index into JingJiData.beChallengerData in
 * their tag, and the challenge and sweep handlers use it to pick their target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Server.Data;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Data;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using RalroTia;
using AldaRix.GameEngine.Network;

public class KuaFuJingJiChangLogic : SelroRel
{
    /// <summary>
    /// Child object names in the loaded prefab. OnUILoadFinish looks up the window-level ones with
    /// literal strings of the same text. The last six (Once_Btn through IsMeState) are looked up
    /// inside each row by SetItemUIInfo.
    /// </summary>
    protected const string n_Btn_OK = "Btn_OK";

    protected const string n_Btn_Cancel = "Btn_Cancel";

    protected const string n_Btn_SingleTip = "Btn_SingleTip";

    protected const string n_Close_Button = "Close_Button";

    protected const string n_LeftBtn = "LeftBtn";

    protected const string n_RightBtn = "RightBtn";

    protected const string n_Award = "Award";

    protected const string n_ZhanBao = "ZhanBao";

    protected const string n_GameStore = "GameStore";

    protected const string n_BangShouBtn = "BangShouBtn";

    protected const string n_Spr_RankUp = "Spr_RankUp";

    protected const string n_Spr_RankDown = "Spr_RankDown";

    protected const string n_Spr_Tip = "Spr_Tip";

    protected const string n_MyRankLabel = "MyRankLabel";

    protected const string n_MyZhanLiLabel = "MyZhanLiLabel";

    protected const string n_MianFeiTiaoZhanCiShuLabel = "MianFeiTiaoZhanCiShuLabel";

    protected const string n_Lbl_BuyCountCost = "Lbl_BuyCountCost";

    protected const string n_YuanBao_Label = "YuanBao_Label";

    protected const string n_DisplayItems = "DisplayItems";

    protected const string n_SellTipsPanel = "SellTipsPanel";

    protected const string n_TaiZiCtrl = "TaiZiCtrl";

    protected const string n_KuaFuJingJiChangUIModalInUISceneCtrl = "KuaFuJingJiChangUIModalInUISceneCtrl";

    protected const string n_Once_Btn = "Once_Btn";

    protected const string n_Multi_Btn = "Multi_Btn";

    protected const string n_Item_Name = "Item_Name";

    protected const string n_Item_ZhanDouLi = "Item_ZhanDouLi";

    protected const string n_Item_rankNum = "Item_rankNum";

    protected const string n_IsMeState = "IsMeState";

    protected TMButton m_Btn_OK;

    protected TMButton m_Btn_Cancel;

    protected TMButton m_Btn_SingleTip;

    protected TMButton m_Close_Button;

    protected TMButton m_LeftBtn;

    protected TMButton m_RightBtn;

    protected TMButton m_Award;

    protected TMButton m_ZhanBao;

    protected TMButton m_GameStore;

    protected TMButton m_BangShouBtn;

    protected UISprite m_Spr_RankUp;

    protected UISprite m_Spr_RankDown;

    protected UISprite m_Spr_Tip;

    protected UILabel m_MyRankLabel;

    protected UILabel m_MyZhanLiLabel;

    protected UILabel m_MianFeiTiaoZhanCiShuLabel;

    protected UILabel m_Lbl_BuyCountCost;

    protected UILabel m_YuanBao_Label;

    protected GameObject m_DisplayItems;

    protected GameObject m_SellTipsPanel;

    protected GameObject m_TaiZiCtrl;

    protected GameObject m_KuaFuJingJiChangUIModalInUISceneCtrl;

    #region Data

    /// <summary>
    /// The last detail reply accepted by SetInfoData. Paging, row rendering and the challenge and
    /// sweep handlers all read it, and RefreshTimesData patches its count fields in place.
    /// </summary>
    JingJiDetailData JingJiData;

    /// <summary>
    /// Rows per page. ShowChallengerList always fills exactly this many row slots and model slots,
    /// so both lists built in OnUILoadFinish need at least five entries.
    /// </summary>
    private static readonly int MAX_SHOW_PER_PAGE = 5;

    /// <summary>
    /// Value of JingJiDetailData.state that RespondDetailInfo treats as the preparation phase: it
    /// shows a hint and closes the window instead of rendering.
    /// </summary>
    public static readonly int InFillTime = -1005;

    /// <summary>
    /// Value of JingJiDetailData.state that RespondDetailInfo treats as the settlement phase,
    /// handled the same way as InFillTime.
    /// </summary>
    public static readonly int InJieSuanTime = -1006;

    #endregion //Data

    #region Logic

    /// <summary>
    /// Which page is shown relative to the page that holds the player. The Left and Right buttons
    /// step this value with -- and ++, and HasLeft and HasRight compare it by the enum's numeric
    /// order.
    /// </summary>
    private PageType _pageType = PageType.Cur;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_KuaFuJingJiChang;
    }

    /// <summary>
    /// Marks the window full-screen and reopens it cleanly if it is already open. It then loads the
    /// prefab and requests details in Default mode. Nothing is drawn with data here; the reply
    /// arrives later through RespondDetailInfo, which forwards it only if the window is open by
    /// then.
    /// </summary>
    public override void Open()
    {
        this.m_bIsFullScreenUI = true;
        if (this.isOpen())
        {
            this.Close();
        }

        base.Open();
        this.LoadUIByPath(UIConst.UI_KuaFuJingJiChang_Path);
        this.OpenForm();
        OpenPrevUI = true;
        RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenArena", 1f, 0f, false);
        KuaFuJingJiChangLogic.RequestDetailInfo(Global.Data.RoleID, RankType.Default);
    }

    /// <summary>
    /// Whether the list shows challengers around the player (Default) or the front of the
    /// leaderboard (Front). It decides the branch in SetChallengerData and is toggled by
    /// OnBangShouBtnClick.
    /// </summary>
    private RankType _curRankType;

    /// <summary>
    /// _ShowModalCtrl is an instantiated copy parented under the UI scene manager rather than under
    /// this window, so it is destroyed explicitly before the base close.
    /// </summary>
    public override void Close()
    {
        Destroy(_ShowModalCtrl);
        base.Close();
    }

    /// <summary>
    /// Row slot objects, in the child order of DisplayItems. Slot i shows the i-th entry of the
    /// page passed to ShowChallengerList.
    /// </summary>
    List<GameObject> _itemUIList = new List<GameObject>();

    /// <summary>
    /// Runtime copy of the model scene control, created in OnUILoadFinish and destroyed in Close.
    /// </summary>
    GameObject _ShowModalCtrl;

    /// <summary>
    /// Model components, one per child of PointGroup in child order, paired by index with
    /// _itemUIList.
    /// </summary>
    ListView<KuaFuJingJiChangRoleModalItem> _modalListView = new ListView<KuaFuJingJiChangRoleModalItem>();

    /// <summary>
    /// Runs after the prefab loads. It caches widgets and wires the fixed buttons. m_Btn_OK is
    /// deliberately left unbound here, because the challenge and sweep handlers assign it a fresh
    /// closure each time the cost confirmation panel is shown.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        this.m_Btn_OK = base.GetTMButton("Btn_OK");
        this.m_Btn_Cancel = base.GetTMButton("Btn_Cancel");
        this.m_Btn_SingleTip = base.GetTMButton("Btn_SingleTip");
        this.m_Close_Button = base.GetTMButton("Close_Button");
        this.m_LeftBtn = base.GetTMButton("LeftBtn");
        this.m_RightBtn = base.GetTMButton("RightBtn");
        this.m_Award = base.GetTMButton("Award");
        this.m_ZhanBao = base.GetTMButton("ZhanBao");
        this.m_GameStore = base.GetTMButton("GameStore");
        this.m_BangShouBtn = base.GetTMButton("BangShouBtn");
        this.m_Spr_RankUp = base.GetSprite("Spr_RankUp");
        this.m_Spr_RankDown = base.GetSprite("Spr_RankDown");
        this.m_Spr_Tip = base.GetSprite("Spr_Tip");
        this.m_MyRankLabel = base.GetLabel("MyRankLabel");
        this.m_MyZhanLiLabel = base.GetLabel("MyZhanLiLabel");
        this.m_MianFeiTiaoZhanCiShuLabel = base.GetLabel("MianFeiTiaoZhanCiShuLabel");
        this.m_Lbl_BuyCountCost = base.GetLabel("Lbl_BuyCountCost");
        this.m_YuanBao_Label = base.GetLabel("YuanBao_Label");
        this.m_DisplayItems = base.GetGameObject("DisplayItems");
        this.m_SellTipsPanel = base.GetGameObject("SellTipsPanel");
        this.m_TaiZiCtrl = base.GetGameObject("TaiZiCtrl");
        this.m_KuaFuJingJiChangUIModalInUISceneCtrl = base.GetGameObject("KuaFuJingJiChangUIModalInUISceneCtrl");

        this.m_Btn_Cancel.MouseLeftButtonUp = OnBtn_CancelClick;
        this.m_Btn_SingleTip.MouseLeftButtonUp = OnBtn_SingleTipClick;
        this.m_Close_Button.MouseLeftButtonUp = OnClose_ButtonClick;
        this.m_LeftBtn.MouseLeftButtonUp = OnLeftBtnClick;
        this.m_RightBtn.MouseLeftButtonUp = OnRightBtnClick;
        this.m_Award.MouseLeftButtonUp = OnAwardClick;
        this.m_ZhanBao.MouseLeftButtonUp = OnZhanBaoClick;
        this.m_GameStore.MouseLeftButtonUp = OnGameStoreClick;
        this.m_BangShouBtn.MouseLeftButtonUp = OnBangShouBtnClick;

        // Row slots are taken in hierarchy order, so the order of DisplayItems' children fixes
        // which row shows which page position.
        for (int i = 0, iMax = this.m_DisplayItems.transform.childCount; i < iMax; i++)
        {
            _itemUIList.Add(this.m_DisplayItems.transform.GetChild(i).gameObject);
        }

        // The model control is cloned and moved under the UI scene so the role models render in
        // that scene. Each PointGroup child's first child must carry a
        // KuaFuJingJiChangRoleModalItem, or GetComponent returns null for that slot.
        _ShowModalCtrl = GameObject.Instantiate(m_KuaFuJingJiChangUIModalInUISceneCtrl);
        _ShowModalCtrl.transform.SetParent(UISceneManager.Instance.transform);
        Transform posGroup = _ShowModalCtrl.transform.FindChild("PointGroup");
        for (int i = 0, iMax = posGroup.childCount; i < iMax; i++)
        {
            _modalListView.Add(posGroup.GetChild(i).GetChild(0).GetComponent<KuaFuJingJiChangRoleModalItem>());
        }

        //元宝赋值
        m_YuanBao_Label.text = Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.ShengWang).ToString();
    }

    /// <summary>
    /// Accepts a detail reply and renders the header and challenger list. Any state other than 1
    /// shows a hint and closes the window without touching the widgets, so callers can pass phase
    /// replies safely.
    /// </summary>
    public void SetInfoData(JingJiDetailData detailData)
    {
        JingJiData = detailData;
        if (detailData.state != 1)
        {
            Super.HintMainText(Localization.Get("STR_FUWUQISHUJUYI375"), 0, MainHintLogic.HintIconType.Goods);
            this.Close();
            return;
        }

        // Ranks above 1000 show a localized text instead of the number. For example, ranking 1200
        // shows the text and ranking 37 shows "37".
        if (JingJiData.ranking > 1000)
        {
            this.m_MyRankLabel.text = Localization.Get("STR_YIHOU6151");
        }
        else
        {
            this.m_MyRankLabel.text = JingJiData.ranking.ToString();
        }

        if (Global.Data.roleData != null)
        {
            this.m_MyZhanLiLabel.text = Global.Data.roleData.CombatForce.ToString();
        }

        string content = string.Empty;
        // Once the free challenges are used up, the counter switches to used/total of the VIP
        // challenges and its parent label changes caption. For example, free 5/5 with VIP 2/10
        // shows "2/10" under the VIP caption, while free 3/5 shows "3/5" under the free caption.
        if (JingJiData.useFreeChallengeNum >= JingJiData.freeChallengeNum)
        {
            content = string.Format(Global.GetLang("{0}/{1}"), JingJiData.useChallengeNum, JingJiData.vipChallengeNum);
            this.m_MianFeiTiaoZhanCiShuLabel.transform.parent.GetComponent<UILabel>().text = Localization.Get("STR_GUIZUGOUMAICISHU6152");
        }
        else
        {
            content = string.Format(Global.GetLang("{0}/{1}"), JingJiData.useFreeChallengeNum, JingJiData.freeChallengeNum);
            this.m_MianFeiTiaoZhanCiShuLabel.transform.parent.GetComponent<UILabel>().text = Localization.Get("STR_MIANFEITIAOZHANCISHU1353");
        }

        this.m_MianFeiTiaoZhanCiShuLabel.text = content;

        // At ranking 5 or better the leaderboard toggle button is hidden. Nothing in this window
        // shows it again once hidden.
        if (JingJiData.ranking <= 5)
        {
            this.m_BangShouBtn.gameObject.SetActive(false);
        }
            
        SetChallengerData(JingJiData);
    }

    /// <summary>
    /// Chooses how the list is filled. Default mode pages around the player's own entry and needs
    /// that entry to be present in beChallengerData. Front mode shows the list as received, hides
    /// both paging buttons, and turns off the single-challenge button on every row.
    /// </summary>
    private void SetChallengerData(JingJiDetailData jingJiDetailData)
    {
        int rankIndex = GetRankIdx(jingJiDetailData, Global.Data.RoleID);
        if (_curRankType == RankType.Default)
        {
            if (rankIndex < 0)
            {
                MUDebug.LogError("排行榜数据中没有自己");
                return;
            }

            // Each Default render resets paging to the player's own page, so a counts refresh or a
            // new detail reply discards any Left or Right page the player had moved to.
            SetCurPageType(PageType.Cur);  
        }
        else if (_curRankType == RankType.Front)
        {
            //前10名称不允许翻页
            m_LeftBtn.gameObject.SetActive(false);
            m_RightBtn.gameObject.SetActive(false);
            ShowChallengerList(JingJiData.beChallengerData, false);
        }
    }

    /// <summary>
    /// Linear search for the entry whose roleId matches. It returns that entry's position in
    /// beChallengerData, which is its index and not its ranking field, or -1 when the role is
    /// absent.
    /// </summary>
    int GetRankIdx(JingJiDetailData jingJiDetailData, int RoleID)
    {
        for (int i = 0; i < jingJiDetailData.beChallengerData.Count; i++)
        {
            if (jingJiDetailData.beChallengerData[i].roleId == RoleID)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Builds one page of five entries from beChallengerData. The base page is myIdx / 5. Left
    /// moves to the next page of higher indices, and Right moves to the previous page. Positions
    /// past the end are padded with null, which hides those rows. Example: with 12 entries and
    /// myIdx 7, Cur shows indices 5–9, Left shows 10, 11 and three hidden rows, and Right shows
    /// 0–4.
    /// </summary>
    void SetCurPageType(PageType pt)
    {
        _pageType = pt;
        List<PlayerJingJiMiniData> _challengers = new List<PlayerJingJiMiniData>();
        int myIdx = GetRankIdx(JingJiData, Global.Data.RoleID);

        m_LeftBtn.gameObject.SetActive(true);
        m_RightBtn.gameObject.SetActive(true);

        // The buttons are enabled or disabled from the page state computed before curPage is
        // derived. This gating keeps paging within one page on either side of the player's page.
        m_LeftBtn.isEnabled = HasLeft(JingJiData.beChallengerData.Count, JingJiData.ranking, myIdx, _pageType);
        m_RightBtn.isEnabled = HasRight(JingJiData.beChallengerData.Count, JingJiData.ranking, myIdx, _pageType);

        int curPage = myIdx / MAX_SHOW_PER_PAGE;
        switch (_pageType)
        {
            case PageType.Left:
                curPage++;
                break;
            case PageType.Cur:
                break;
            case PageType.Right:
                curPage--;
                break;
            default:
                break;
        }

        for (int i = 0; i < MAX_SHOW_PER_PAGE; i++)
        {
            int curIdx = curPage * MAX_SHOW_PER_PAGE + i;
            if (JingJiData.beChallengerData.Count > curIdx)
            {
                _challengers.Add(JingJiData.beChallengerData[curIdx]);
            }
            else
            {
                _challengers.Add(null);
            }
        }

        ShowChallengerList(_challengers, true);
    }

    /// <summary>
    /// Decides whether a further Left step is allowed. With more than 10 entries, any page except
    /// Left allows it. With 10 or fewer on the Cur page, it is allowed only when the player is on
    /// the first page (myIdx &lt; 5) and a second page exists. From Right it is allowed, since that
    /// steps back to Cur. Example: 8 entries, myIdx 2, Cur gives true, and Left then shows indices
    /// 5–7.
    /// </summary>
    bool HasLeft(int challengerCount, int myRank, int myIdx, PageType curPageType)
    {
        //挑战者数量大于10时
        if (challengerCount > MAX_SHOW_PER_PAGE * 2)
        {
            if (curPageType <= PageType.Left)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else if (curPageType == PageType.Cur)
        {
            //挑战者数量在5至10之间时
            if (myIdx < 5 && challengerCount > MAX_SHOW_PER_PAGE)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            if (curPageType <= PageType.Left)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    /// <summary>
    /// Mirror of HasLeft for the Right step. With more than 10 entries it is refused on Right, and
    /// on Cur when myIdx &lt; 5, because Right from page 0 would compute page -1. With 10 or fewer
    /// on Cur, it is allowed only when the player is on the second page (myIdx &gt;= 5). From Left
    /// it is allowed, since that steps back to Cur.
    /// </summary>
    bool HasRight(int challengerCount, int myRank, int myIdx, PageType curPageType)
    {
        //挑战者数量大于10时
        if (challengerCount > MAX_SHOW_PER_PAGE * 2)
        {
            if (curPageType >= PageType.Right || (curPageType == PageType.Cur && myIdx < MAX_SHOW_PER_PAGE))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else if (curPageType == PageType.Cur)
        {
            //挑战者数量大于5时
            if (myIdx >= 5 && challengerCount > MAX_SHOW_PER_PAGE)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            if (curPageType >= PageType.Right)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    /// <summary>
    /// Fills the five row slots and model slots from playerData, which needs at least five
    /// elements. Null entries hide the row and destroy the slot's model. The index handed to
    /// SetItemUIInfo is the entry's position in the full JingJiData.beChallengerData and not its
    /// slot number, so the row buttons target the right entry on any page.
    /// </summary>
    private void ShowChallengerList(List<PlayerJingJiMiniData> playerData, bool showFight)
    {
        for (int i = 0; i < MAX_SHOW_PER_PAGE; i++)
        {
            PlayerJingJiMiniData singleData = playerData[i];
            if (singleData != null)
            {
                _modalListView[i].Init(singleData.roleId, singleData.serverID, false);

                int ranking = GetRankIdx(JingJiData, singleData.roleId);
                SetItemUIInfo(_itemUIList[i], singleData, ranking, showFight);
            }
            else
            {
                SetItemUIInfo(_itemUIList[i], null, 0, showFight);
                _modalListView[i].Destroy();
            }
        }
    }

    /// <summary>
    /// Delivers a role's appearance data to every model slot whose RoleID matches. Two slots
    /// showing the same role both load the model, and null input is ignored.
    /// </summary>
    public void ReceiveChellengerDetailInfo(RoleData4Selector info)
    {
        if(info == null)
        {
            return;
        }
        
        for (int i = 0; i < _modalListView.Count; i++)
        {
            if (_modalListView[i].RoleID == info.RoleID)
            {
                _modalListView[i].LoadModal(info);
            }
        }
    }

    /// <summary>
    /// Applies a challenge-count reply. It refreshes the currency label, copies the four counts
    /// into JingJiData (the VIP used count goes into useChallengeNum), and then re-runs
    /// SetInfoData, which redraws the whole window including the challenger page.
    /// </summary>
    public void RefreshTimesData(JingJiTimesData timesData)
    {
        //元宝赋值
        if (this.m_YuanBao_Label != null)
        {
            this.m_YuanBao_Label.text = Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.ShengWang).ToString();
        }

        if(timesData != null)
        {
            JingJiData.useChallengeNum = timesData.useVipChallengeNum;
            JingJiData.useFreeChallengeNum = timesData.useFreeChallengeNum;
            JingJiData.freeChallengeNum = timesData.freeChallengeNum;
            JingJiData.vipChallengeNum = timesData.vipChallengeNum;
        }

        this.SetInfoData(JingJiData);
    }

    #region Handler
    /// <summary>
    /// Hides the cost confirmation panel without running the pending OK closure.
    /// </summary>
    private void OnBtn_CancelClick(GameObject go)
    {
        this.m_SellTipsPanel.SetActive(false);
    }

    /// <summary>
    /// Toggles the sprite whose enabled flag the challenge and sweep handlers copy into
    /// Super.isKuaFuJingJiChangLoginTip. Once that flag is true, later paid challenges skip the
    /// confirmation panel.
    /// </summary>
    private void OnBtn_SingleTipClick(GameObject go)
    {
        this.m_Spr_Tip.enabled = !this.m_Spr_Tip.enabled;
    }

    private void OnClose_ButtonClick(GameObject go)
    {
        this.Close();
    }

    private void OnLeftBtnClick(GameObject go)
    {
        if(JingJiData == null)
        {
            return;
        }

        // The prefix decrement stores the new value in _pageType before SetCurPageType receives
        // it. The button's isEnabled state keeps the value within Left..Right.
        SetCurPageType(--_pageType);
    }

    private void OnRightBtnClick(GameObject go)
    {
        if (JingJiData == null)
        {
            return;
        }

        SetCurPageType(++_pageType);
    }

    private void OnAwardClick(GameObject go)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindow_KuaFuJingJiChangAward);
    }

    private void OnZhanBaoClick(GameObject go)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindow_KuaFuJingJiChangReport, true);
    }

    private void OnGameStoreClick(GameObject go)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindow_KuaFuJingJiChangRank, true, true, E_UIWindows_Type.E_UIWindow_KuaFuJingJiChang, 0, true, true);
    }

    /// <summary>
    /// Toggles between Default and Front mode and asks the server for the matching list. The list
    /// is only redrawn when the reply arrives through RespondDetailInfo.
    /// </summary>
    private void OnBangShouBtnClick(GameObject go)
    {
        switch (_curRankType)
        {
            case RankType.Default:
                _curRankType = RankType.Front;
                break;
            case RankType.Front:
                _curRankType = RankType.Default;
                break;
            default:
                break;
        }

        KuaFuJingJiChangLogic.RequestDetailInfo(Global.Data.RoleID, _curRankType);
    }

    /// <summary>
    /// Single challenge on the row whose tag holds the target's index in beChallengerData. Free
    /// challenges are used first. Paid ones cost the VIPGouMaiJingJi system parameter times one,
    /// and go through the confirmation panel unless the skip flag is set. The money check runs
    /// again when OK is pressed, because the panel stays open while the balance can change.
    /// </summary>
    private void OnOnce_BtnClick(GameObject go)
    {
        SelroRel ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_FuLiPartYueKa);
        if (ui != null && !ui.isOpen())
        {
            ui.Close();
        }
        // Returns with no hint when Global.IsForbidFun(376) reports true.
        if (Global.IsForbidFun(376))
            return;
        if (!Global.isKuaFuMap())
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANDITUWUFA370"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        int index = Global.SafeConvertToInt32(go.GetComponent<TMButton>().BtnTag);

        if (JingJiData.freeChallengeNum - JingJiData.useFreeChallengeNum > 0)
        {
            //免费次数
            PlayerJingJiMiniData ds = JingJiData.beChallengerData[index];

            KuaFuJingJiChangLogic.RequestChallengeSomeBody(Global.Data.RoleID, ds.roleId, ds.ranking, KuaFuJingJiChangLogic.ChallengeType.Free);
        }
        else if (JingJiData.vipChallengeNum - JingJiData.useChallengeNum > 0)
        {
            //任意次数
            int sweepCost = Global.SafeConvertToInt32(ConfigSystemParam.GetSystemParamByName("VIPGouMaiJingJi"));
            int sweepCount = 1;
            sweepCost = sweepCount * sweepCost;

            // Here the skip flag is taken from the tip sprite as it is when the panel opens, so
            // toggling the sprite while the panel is shown affects only the next challenge.
            if (!Super.isKuaFuJingJiChangLoginTip)
            {
                this.m_Lbl_BuyCountCost.text = sweepCost + string.Empty;
                m_Btn_OK.MouseLeftButtonUp = delegate(GameObject g)
                {
                    this.m_SellTipsPanel.SetActive(false);
                    if (sweepCost > Global.Data.roleData.UserMoney)
                    {
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                        return;
                    }

                    PlayerJingJiMiniData ds = JingJiData.beChallengerData[index];
                    KuaFuJingJiChangLogic.RequestChallengeSomeBody(Global.Data.RoleID, ds.roleId, ds.ranking, KuaFuJingJiChangLogic.ChallengeType.Vip);
                };
                Super.isKuaFuJingJiChangLoginTip = this.m_Spr_Tip.enabled;
                this.m_SellTipsPanel.SetActive(true);
            }
            else
            {
                if (sweepCost > Global.Data.roleData.UserMoney)
                {
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                    return;
                }

                PlayerJingJiMiniData ps = JingJiData.beChallengerData[index];
                KuaFuJingJiChangLogic.RequestChallengeSomeBody(Global.Data.RoleID, ps.roleId, ps.ranking, KuaFuJingJiChangLogic.ChallengeType.Vip);
            }
        }
        else if(JingJiData.vipChallengeNum > 0)
        {
            Super.HintMainText(Localization.Get("STR_GUIZUCISHUBUZU6155"), 0, MainHintLogic.HintIconType.Goods);
        }
        else
        {
            Super.HintMainText(Localization.Get("STR_MIANFEICISHUBUZU6156"), 0, MainHintLogic.HintIconType.Goods);
        }
    }

    /// <summary>
    /// Sweep on a row, gated by RoleCommonUseIntPamams[28] being positive. It follows the same
    /// free-first, then paid, order as the single challenge, but the paid cost covers up to five
    /// sweeps. Example: with a parameter value of 20 and 3 VIP challenges left, the cost is min(5,
    /// 3) × 20 = 60, and with 8 left it is 5 × 20 = 100.
    /// </summary>
    private void OnMulti_BtnClick(GameObject go)
    {
        if (Global.Data.roleData.RoleCommonUseIntPamams[28] > 0)
        {
            if (Global.IsForbidFun(376))
                return;

            if (!Global.isKuaFuMap())
            {
                Super.HintMainText(Localization.Get("STR_DANGQIANDITUWUFA371"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }

            int index = Global.SafeConvertToInt32(go.GetComponent<TMButton>().BtnTag);

            if (JingJiData.freeChallengeNum - JingJiData.useFreeChallengeNum > 0)
            {
                //免费次数
                PlayerJingJiMiniData ds = JingJiData.beChallengerData[index];
                KuaFuJingJiChangLogic.RequestSweep(Global.Data.RoleID, JingJiData.ranking, ds.roleId, ds.ranking, KuaFuJingJiChangLogic.ChallengeType.Free);
            }
            else if (JingJiData.vipChallengeNum - JingJiData.useChallengeNum > 0)
            {
                //任意次数
                int sweepCost = Global.SafeConvertToInt32(ConfigSystemParam.GetSystemParamByName("VIPGouMaiJingJi"));
                int sweepCount = Mathf.Min(5, JingJiData.vipChallengeNum - JingJiData.useChallengeNum);
                sweepCost = sweepCount * sweepCost;

                if (!Super.isKuaFuJingJiChangLoginTip)
                {
                    this.m_Lbl_BuyCountCost.text = sweepCost + string.Empty;

                    // Unlike the single challenge, the skip flag is written only when OK is
                    // pressed and the sweep request is sent, so cancelling or lacking money leaves
                    // it unchanged.
                    m_Btn_OK.MouseLeftButtonUp = delegate(GameObject g)
                    {
                        this.m_SellTipsPanel.SetActive(false);
                        if (sweepCost > Global.Data.roleData.UserMoney)
                        {

                            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                            return;
                        }

                        PlayerJingJiMiniData ds = JingJiData.beChallengerData[index];
                        KuaFuJingJiChangLogic.RequestSweep(Global.Data.RoleID, JingJiData.ranking, ds.roleId, ds.ranking, KuaFuJingJiChangLogic.ChallengeType.Vip);
                        Super.isKuaFuJingJiChangLoginTip = this.m_Spr_Tip.enabled;
                    };
                    this.m_SellTipsPanel.SetActive(true);
                }
                else
                {
                    if (sweepCost > Global.Data.roleData.UserMoney)
                    {
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                        return;
                    }

                    PlayerJingJiMiniData ps = JingJiData.beChallengerData[index];
                    KuaFuJingJiChangLogic.RequestSweep(Global.Data.RoleID, JingJiData.ranking, ps.roleId, ps.ranking, KuaFuJingJiChangLogic.ChallengeType.Vip);
                }
            }
            else if (JingJiData.vipChallengeNum > 0)
            {
                Super.HintMainText(Localization.Get("STR_GUIZUCISHUBUZU6155"), 0, MainHintLogic.HintIconType.Goods);
            }
            else
            {
                Super.HintMainText(Localization.Get("STR_MIANFEICISHUBUZU6156"), 0, MainHintLogic.HintIconType.Goods);
            }
        }
        else
        {
            Super.HintMainText(Localization.Get("STR_MofangJJC_Sadang"), 0, MainHintLogic.HintIconType.Goods);
        }
    }
    #endregion //Handler

    #region 相关方法

    /// <summary>
    /// Renders one row, or hides it when data is null. Handlers are assigned with = on every call,
    /// so re-rendering a slot replaces rather than stacks them. index becomes both buttons' tag and
    /// must be a valid index into JingJiData.beChallengerData.
    /// </summary>
    private void SetItemUIInfo(GameObject go, PlayerJingJiMiniData data , int index, bool showFight)
    {
        if (data == null)
        {
            go.SetActive(false);
            return;
        }

        go.SetActive(true);

        TMButton OnceButton = base.GetTMButton(n_Once_Btn, go);
        TMButton MultiButton = base.GetTMButton(n_Multi_Btn, go);
        UILabel NameLabel = base.GetLabel(n_Item_Name, go);
        UILabel ZhanDouLiLabel = base.GetLabel(n_Item_ZhanDouLi, go);
        UILabel RankLabel = base.GetLabel(n_Item_rankNum, go);
        GameObject IsMeState = base.GetGameObject(n_IsMeState, go);

        OnceButton.MouseLeftButtonUp = OnOnce_BtnClick;
        MultiButton.MouseLeftButtonUp = OnMulti_BtnClick;

        OnceButton.BtnTag = index.ToString();
        MultiButton.BtnTag = index.ToString();

        bool isMe = false;
        // The player's own row gets a distinct name color and the IsMeState marker, and the checks
        // below hide both of its action buttons.
        if(data.roleId == Global.Data.RoleID)
        {
            isMe = true;
            NameLabel.color = TMUITool.HexToColorEx(0x7AE47Au);
            IsMeState.SetActive(true);
        }
        else
        {
            NameLabel.color = TMUITool.HexToColorEx(0xFFFFFFu);
            IsMeState.SetActive(false);
        }
        NameLabel.text = data.roleName;
        ZhanDouLiLabel.text = data.combatForce.ToString();
        RankLabel.text = data.ranking.ToString();

        // Sweep is offered only against other players whose ranking number is larger than the
        // player's. The single challenge button follows showFight, which is false in Front mode.
        MultiButton.gameObject.SetActive(!isMe && data.ranking > JingJiData.ranking);
        OnceButton.gameObject.SetActive(isMe ? false : showFight);

        // The single challenge button is placed at x 54 beside a visible sweep button, and at x 90
        // when it stands alone. activeInHierarchy is read right after SetActive, so it also needs
        // the row to be active, which it is at this point.
        if (MultiButton.gameObject.activeInHierarchy)
        {
            OnceButton.transform.localPosition = new Vector3(54, OnceButton.transform.localPosition.y, 0);
        }
        else
        {
            OnceButton.transform.localPosition = new Vector3(90, OnceButton.transform.localPosition.y, 0);
        }
    }
    #endregion

    #endregion //Logic

    #region Network

    /// <summary>
    /// Sent as an int in the challenge and sweep commands.
    /// </summary>
    public enum ChallengeType
    {
        Free = 0,
        Vip = 1,
    }

    /// <summary>
    /// The numeric order Left &lt; Cur &lt; Right is relied on by the &lt;= and &gt;= checks in
    /// HasLeft and HasRight and by the ++ and -- in the paging handlers.
    /// </summary>
    public enum PageType
    {
        Left = 0,
        Cur = 1,
        Right = 2,
    }

    /// <summary>
    /// Sent as an int in the detail request, and decides the branch in SetChallengerData.
    /// </summary>
    public enum RankType
    {
        //普通
        Default = 0,

        //查看前10
        Front = 1,
    }

    public static void RequestTimesInfo(int roleID)
    {
        //请求竞技场剩余的挑战次数
        string strCmd = TMTools.GetStringWithSplitStr(":", roleID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_JINGJI_TIMES_KF, strCmd);
    }

    /// <summary>
    /// Updates the cross-server activity list item with the four counts in the order used free :
    /// free total : used VIP : VIP total, then refreshes this window, each only if that window is
    /// open. A null deserialization result is ignored.
    /// </summary>
    public static void RespondTimesInfo(MUSocketConnectEventArgs e)
    {
        //获取挑战次数数据
        JingJiTimesData reader = e.bytesData.BytesToObject<JingJiTimesData>(0, e.bytesData.Length);

        if (reader != null)
        {
            var activityLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_KuaFuActivity) as KuaFuActivityUILogic;
            if (activityLogic != null && activityLogic.isOpen())
            {
                string content = TMTools.GetStringWithSplitStr(":", reader.useFreeChallengeNum, reader.freeChallengeNum, reader.useVipChallengeNum, reader.vipChallengeNum);
                activityLogic.UpdateTheItem(ActivityTeamType.KuaFuJingJiChang, content);
            }

            var logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_KuaFuJingJiChang) as KuaFuJingJiChangLogic;
            if (logic != null && logic.isOpen())
            {
                logic.RefreshTimesData(reader);
            }
        }
    }

    public static void RequestDetailInfo(int roleID, RankType rankType)
    {
        //请求竞技场详细信息
        string strCmd = TMTools.GetStringWithSplitStr(":", roleID, (int)rankType);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_JINGJI_DETAIL_KF, strCmd);
    }

    /// <summary>
    /// The two phase states show their hint and close this window if it is open. Every other state
    /// is forwarded to this window, the award window and the report window, each only if open.
    /// SetInfoData then closes this window for any state other than 1.
    /// </summary>
    public static void RespondDetailInfo(MUSocketConnectEventArgs e)
    {
        //获取竞技场详细信息
        JingJiDetailData reader = e.bytesData.BytesToObject<JingJiDetailData>(0, e.bytesData.Length);
        if (reader == null)
            return;

        if (reader.state == InFillTime)
        {
            Super.HintMainText(Localization.Get("STR_MofangJJC_Zhunbei"), 0, MainHintLogic.HintIconType.Goods);
            var logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_KuaFuJingJiChang) as KuaFuJingJiChangLogic;
            if (logic != null && logic.isOpen())
            {
                logic.Close();
            }
        }
        else if (reader.state == InJieSuanTime)
        {
            Super.HintMainText(Localization.Get("STR_MofangJJC_Jiesuan"), 0, MainHintLogic.HintIconType.Goods);
            var logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_KuaFuJingJiChang) as KuaFuJingJiChangLogic;
            if (logic != null && logic.isOpen())
            {
                logic.Close();
            }
        }
        else
        {
            var logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_KuaFuJingJiChang) as KuaFuJingJiChangLogic;
            if (logic != null && logic.isOpen())
            {
                logic.SetInfoData(reader);
            }

            var awardLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_KuaFuJingJiChangAward) as KuaFuJingJiChangAwardLogic;
            if (awardLogic != null && awardLogic.isOpen())
            {
                awardLogic.DisplayCDTime(reader);
            }

            var reportLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_KuaFuJingJiChangReport) as KuaFuJingJiChangReportLogic;
            if (reportLogic != null && reportLogic.isOpen())
            {
                reportLogic.DisplayMyInfo(reader);
            }
        }
    }

    /// <summary>
    /// Sends the challenge command directly when Global.LeaveTeamEnter returns false. When it
    /// returns true, sending is left to the callback handed to it.
    /// </summary>
    public static void RequestChallengeSomeBody(int roleID, int challengeID, int challengRank, ChallengeType challengeType)
    {
        //请求挑战某个人
        string strCmd = TMTools.GetStringWithSplitStr(":", roleID, challengeID, challengRank, (int)challengeType);

        bool ret = Global.LeaveTeamEnter(-1, () => GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_JINGJI_REQUEST_CHALLENGE_KF, strCmd));

        if(!ret)
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_JINGJI_REQUEST_CHALLENGE_KF, strCmd);
    }

    /// <summary>
    /// A result of 1 opens the battle info window if needed, starts its Enter state, and hides the
    /// task box and top buttons. Known negative codes each show a localized hint, -1004 shows the
    /// team prompt, and any other value is ignored. The info window is only used when an instance
    /// already exists.
    /// </summary>
    public static void RespondChallengeSomeBody(MUSocketConnectEventArgs e)
    {
        int ret = e.bytesData.BytesToObject<int>(0, e.bytesData.Length);
        if (ret == 1)
        {
            var uiInstance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_JingJiChangInfo) as JingJiChangInfoLogic;
            //打开竞技场战斗界面		
            if (uiInstance != null)
            {
                if (!uiInstance.isOpen())
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_JingJiChangInfo, true);

                if (uiInstance.isOpen())
                    uiInstance.InitState(SceneStates.Enter, 5);
            }
            if (GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic != null)
            {
                GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic.bSetVisible = false;
            }
            if (GameUIFrameLogic.GetInstance().m_MainUILogic != null)
            {
                GameUIFrameLogic.GetInstance().m_MainUILogic.DisplayTopBtns(false);
            }
        }
        else if (ret == -1)
        {
            Super.HintMainText(Localization.Get("STR_ZHANDOUSHIWUFATIAO4618"), 0, MainHintLogic.HintIconType.Goods);
        }
        else if (ret == -2)
        {
            Super.HintMainText(Localization.Get("STR_ZHONGSHANGSHIWUFATIAO240"), 0, MainHintLogic.HintIconType.Goods);
        }
        else if (ret == -3)
        {
            Super.HintMainText(Localization.Get("STR_MIANFEICISHUBUZU4620"), 0, MainHintLogic.HintIconType.Goods);
        }
        else if (ret == -4)
        {
            Super.HintMainText(Localization.Get("STR_GUIZUTEQUANCISHU4621"), 0, MainHintLogic.HintIconType.Goods);
        }
        else if (ret == -6)
        {
            Super.HintMainText(Localization.Get("STR_ZUANSHIBUZUWUFA4622"), 0, MainHintLogic.HintIconType.Goods);
        }
        else if (ret == -9)
        {
            Super.HintMainText(Localization.Get("STR_LENGQUESHIJIANWEIDAO4623"), 0, MainHintLogic.HintIconType.Goods);
        }
        else if (ret == -10)
        {
            Super.HintMainText(Localization.Get("STR_BEITIAOZHANZHEBUCUN4624"), 0, MainHintLogic.HintIconType.Goods);
        }
        else if (ret == -11)
        {
            Super.HintMainText(Localization.Get("STR_BEITIAOZHANZHEPAIMING4625"), 0, MainHintLogic.HintIconType.Goods);
        }
        else if (ret == -12)
        {
            Super.HintMainText(Localization.Get("STR_BEITIAOZHANZHEZHENGZAI4626"), 0, MainHintLogic.HintIconType.Goods);
        }
        else if (ret == -14)
        {
            Super.HintMainText(Localization.Get("STR_MEIYOUJUNXIANWUFA4627"), 0, MainHintLogic.HintIconType.Goods);
        }
        else if (ret == -16)
        {
            Super.HintMainText(Localization.Get("STR_SHENGWANGZHIBUZUWU4628"), 0, MainHintLogic.HintIconType.Goods);
        }
        else if (ret == -17)
        {
            Super.HintMainText(Localization.Get("STR_BEIBAOYIMANWUFA4629"), 0, MainHintLogic.HintIconType.Goods);
        }
        else if (ret == -18)
        {
            Super.HintMainText(Localization.Get("STR_NINZHENGZAIBEITIAOZHAN4630"), 0, MainHintLogic.HintIconType.Goods);
        }
        else if(ret == -22)
        {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_TOKEN_LOSE"), 0, MainHintLogic.HintIconType.Goods);
        }
        else if (ret == -1004)
        {
            TeamManager.ShowInCopyTeamMsgBox(true);
        }
    }

    /// <summary>
    /// pageNum is sent as given; the reply goes to RespondChallengeInfo.
    /// </summary>
    public static void RequestChallengeInfo(int roleID, int pageNum)
    {
        //请求挑战信息
        string strCmd = TMTools.GetStringWithSplitStr(":", roleID, pageNum);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_JINGJI_CHALLENGEINFO_KF, strCmd);
    }

    /// <summary>
    /// Forwards the deserialized list to the report window only while that window is open.
    /// </summary>
    public static void RespondChallengeInfo(MUSocketConnectEventArgs e)
    {
        //获取挑战信息
        List<JingJiChallengeInfoData> reports = e.bytesData.BytesToObject<List<JingJiChallengeInfoData>>(0, e.bytesData.Length);

        var logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_KuaFuJingJiChangReport) as KuaFuJingJiChangReportLogic;
        if (logic != null && logic.isOpen())
        {
            logic.DisplayMyReport(reports);
        }
    }

    /// <summary>
    /// Sends the player's own ranking alongside the target, in the order role : my rank : target :
    /// target rank : challenge type.
    /// </summary>
    public static void RequestSweep(int roleID, int myRank, int challengeID, int challengeRank, ChallengeType challengeType)
    {
        //请求扫荡
        string strCmd = TMTools.GetStringWithSplitStr(":", roleID, myRank, challengeID, challengeRank, (int)challengeType);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_JINGJI_SWEEP_KF, strCmd);
    }

    public static void RespondSweep(MUSocketConnectEventArgs e)
    {
        //获取扫荡结果
        int result = Global.SafeConvertToInt32(e.fields[0]);
    }

    /// <summary>
    /// Sends only the role id; the reply is handled by RespondRankList.
    /// </summary>
    public static void RequestRankList(int roleID)
    {
        string strCmd = TMTools.GetStringWithSplitStr(":", roleID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_JINGJI_KF_GET_RANK, strCmd);
    }

    public static void RespondRankList(MUSocketConnectEventArgs e)
    {
        //排行榜
        List<PaiHangItemData> reports = e.bytesData.BytesToObject<List<PaiHangItemData>>(0, e.bytesData.Length);
    }
    #endregion  //Network
    
}
