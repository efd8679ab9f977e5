/*
 * Drives a reward window with a stage-reward page and a rank-reward page, chosen by two toggles.
 * Once the prefab loads, OnUILoadFinish binds the widgets and hooks the toggles. Choosing a page
 * sends an award request for it, fills a wrapped list from the matching reward config and sets the
 * page labels. The server reply reaches SetData through BaBieTaDataManager. SetData shows the
 * player's own layer or rank, the reward row it falls in, the m_WorldTiShi marker and the claim
 * button state. The claim button is shown only on the stage page and sends a GetAward request,
 * whose reply also comes back through SetData.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRix.UIEngine;
using Server.Data;
using Server.Tools;
using AldaRix.GameFramework;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;
using AldaRix.GameFramework.Logic;

public class BaBieTaAwardUILogic : SelroRel
{
    #region 组件
    /// <summary>
    /// Names of child objects that OnUILoadFinish finds in the loaded prefab. Renaming one here or
    /// in the prefab leaves the matching field unbound.
    /// </summary>
    protected const string n_BtnClose = "BtnClose";
    protected const string n_BtnGet = "BtnGet";

    protected const string n_ShowLabel = "ShowLabel";
    protected const string n_TitleLb = "TitleLb";
    protected const string n_NoneLabel = "NoneLabel";
    protected const string n_ContentLb = "ContentLb";
    protected const string n_RightTitleLb = "RightTitleLb";
    protected const string n_RankLb = "RankLb";


    protected const string n_BtnStage = "BtnStage";
    protected const string n_BtnRank = "BtnRank";
    protected const string n_PersonBtn = "PersonBtn";

    protected const string n_Collider = "Collider";
    protected const string n_Item = "Item";

    protected const string n_WorldTiShi = "WorldTiShi";
    protected const string n_FactionTiShi = "FactionTiShi";
    protected const string n_PersonTiShi = "PersonTiShi";
    protected const string n_NoAward = "NoAward";
    protected const string n_HaveAward = "HaveAward";

    protected const string n_BtnGrid = "BtnGrid";
    protected const string n_Grid = "Grid";
    protected const string n_AwardGrid = "AwardGrid";

    /// <summary>
    /// These five names are searched inside each list row by InitItem, not from the window root.
    /// </summary>
    protected const string n_rankSp = "rankSp";
    protected const string n_ItemLb = "ItemLb";
    protected const string n_titleSp = "titleSp";
    protected const string n_rankObj = "rankObj";
    protected const string n_ItemGrid = "ItemGrid";

    protected TMButton m_BtnClose;
    protected TMButton m_BtnGet;

    protected UILabel m_ShowLabel;
    protected UILabel m_TitleLb;
    protected UILabel m_NoneLabel;
    protected UILabel m_ContentLb;
    protected UILabel m_RightTitleLb;
    protected UILabel m_RankLb;

    protected UIToggle m_BtnStage;
    protected UIToggle m_BtnRank;
    protected UIToggle m_PersonBtn;

    protected GameObject m_Collider;
    protected GameObject m_Item;

    protected GameObject m_WorldTiShi;
    protected GameObject m_FactionTiShi;
    protected GameObject m_PersonTiShi;

    protected GameObject m_NoAward;
    protected GameObject m_HaveAward;

    protected UIGrid m_BtnGrid;
    protected UIGrid m_Grid;
    protected UIGrid m_AwardGrid;

    /// <summary>
    /// Starts at None, so the first switch to either page differs from it and sends a request.
    /// </summary>
    private ShowPageType m_CurPageType;
    /// <summary>
    /// Pool used by GetItem. Rows are hidden instead of destroyed, and inactive ones are reused.
    /// </summary>
    private List<GameObject> m_ItemList = new List<GameObject>();
    /// <summary>
    /// Rows of the page now shown, replaced by the CurPageType setter. SetData searches this list
    /// for the player's own reward row.
    /// </summary>
    private ListView<BabietaRewardVO> m_RewardListView = new ListView<BabietaRewardVO>();

    /// <summary>
    /// InitItem overwrites these for each row it fills, so they point at the most recently filled
    /// row, not at one fixed widget.
    /// </summary>
    protected UISprite m_rankSp;
    protected UILabel m_ItemLb;
    protected GameObject m_titleSp;
    protected GameObject m_rankObj;
    protected UIGrid m_ItemGrid;
    #endregion
    #region 注册组件事件

    private void OnBtnCloseClick(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// Only sends the request. The button's label and enabled state change when the reply comes
    /// back through SetData.
    /// </summary>
    private void OnBtnGetClick(GameObject go)
    {
        BaBieTaDataManager.RequestAwardData(Global.Data.RoleID, BaBieTaDataManager.BabelTowerAwardOperates.GetAward);
    }

    #endregion

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_BaBieTaReward;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// An instance that is already open is closed first, so each Open loads the prefab again.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_BABIETA_AWARD_PATH);
        this.OpenForm();
    }

    public override void Close()
    {
        // The null check lets Close run when no panel exists. Otherwise the panel's coroutines are
        // stopped before the base close.
        if (this.aTmUIPanel != null)
        {
            this.aTmUIPanel.StopAllCoroutines();
        }
        base.Close();
    }

    /// <summary>
    /// Only handles failure here; the widgets are bound later in OnUILoadFinish.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (false == bSuccess)
        {
            Close();
            return;
        }
    }

    /// <summary>
    /// Binds every widget by name, then wires the events. The claim button starts hidden until
    /// InfoPage is selected.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_BtnClose = GetTMButton(n_BtnClose);
        m_BtnGet = GetTMButton(n_BtnGet);

        m_ShowLabel = GetLabel(n_ShowLabel);
        m_TitleLb = GetLabel(n_TitleLb);
        m_NoneLabel = GetLabel(n_NoneLabel);
        m_ContentLb = GetLabel(n_ContentLb);
        m_RightTitleLb = GetLabel(n_RightTitleLb);
        m_RankLb = GetLabel(n_RankLb);

        m_BtnStage = GetToggle(n_BtnStage);
        m_BtnRank = GetToggle(n_BtnRank);
        m_PersonBtn = GetToggle(n_PersonBtn);

        m_Collider = GetGameObject(n_Collider);
        m_Item = GetGameObject(n_Item);

        m_WorldTiShi = GetGameObject(n_WorldTiShi);
        m_FactionTiShi = GetGameObject(n_FactionTiShi);
        m_PersonTiShi = GetGameObject(n_PersonTiShi);

        m_NoAward = GetGameObject(n_NoAward);
        m_HaveAward = GetGameObject(n_HaveAward);

        m_BtnGrid = GetGrid(n_BtnGrid);
        m_Grid = GetGrid(n_Grid);
        m_AwardGrid = GetGrid(n_AwardGrid);

        m_BtnClose.MouseLeftButtonUp = OnBtnCloseClick;
        m_BtnGet.MouseLeftButtonUp = OnBtnGetClick;

        m_BtnGet.gameObject.SetActive(false);

        // A toggle's onChange fires both when it turns on and when it turns off. Only the toggle
        // whose value became true sets the page, so one switch changes the page once.
        EventDelegate.Add(m_BtnStage.onChange, () =>
        {
            if (m_BtnStage.value)
                CurPageType = ShowPageType.InfoPage;
        });

        EventDelegate.Add(m_BtnRank.onChange, () =>
        {
            if (m_BtnRank.value)
                CurPageType = ShowPageType.RankPage;
        });
    }

    /// <summary>
    /// Setter only, and setting the current value does nothing. A new page sends its award request,
    /// replaces m_RewardListView with the config rows of its reward type, rebuilds the list and
    /// sets the two page labels. The claim button is shown only for InfoPage; None changes no data
    /// but still hides the button.
    /// </summary>
    private ShowPageType CurPageType
    {
        set
        {
            if (m_CurPageType == value)
                return;
            m_CurPageType = value;
            switch (m_CurPageType)
            {
                case ShowPageType.None:
                    break;
                case ShowPageType.InfoPage:
                    // The request goes out first, but its reply is handled later by SetData, which
                    // reads the m_RewardListView assigned on the next line.
                    BaBieTaDataManager.RequestAwardData(Global.Data.RoleID, BaBieTaDataManager.BabelTowerAwardOperates.LookUp);
                    m_RewardListView = BaBieTaDataManager.GetDataListByType(BaBieTaDataManager.BaBieTaAwardVOType.PassStageAward);
                    SetContent(m_RewardListView);

                    m_ContentLb.text = Localization.Get("STR_QUANMENGCHENGYUANDUKE335");
                    m_RightTitleLb.text = Localization.Get("STR_BENCITIAOZHANJILU336");
                    break;
                case ShowPageType.RankPage:
                    BaBieTaDataManager.RequestAwardData(Global.Data.RoleID, BaBieTaDataManager.BabelTowerAwardOperates.RankAward);
                    m_RewardListView = BaBieTaDataManager.GetDataListByType(BaBieTaDataManager.BaBieTaAwardVOType.RankAward);
                    SetContent(m_RewardListView);

                    m_ContentLb.text = Localization.Get("STR_ZHANMENGPATAQIANSHI337");
                    m_RightTitleLb.text = Localization.Get("STR_WOFANGZHANMENGPAIMING338");
                    break;
            }
            m_BtnGet.gameObject.SetActive(m_CurPageType == ShowPageType.InfoPage);
        }
    }

    private enum ShowPageType
    {
        None = 0,
        InfoPage = 1,
        RankPage = 2,
    }

    /// <summary>
    /// Returns the first inactive pooled row after reactivating it, or else clones m_Item under
    /// m_Grid and adds the clone to the pool. With three pooled rows all active, a fourth call
    /// makes a new clone.
    /// </summary>
    private GameObject GetItem()
    {
        GameObject go = null;
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (!m_ItemList[i].gameObject.activeSelf)
            {
                m_ItemList[i].gameObject.SetActive(true);
                return m_ItemList[i];
            }
        }
        go = NGUITools.AddChild(m_Grid.gameObject, m_Item);
        m_ItemList.Add(go);
        return go;
    }

    /// <summary>
    /// Fills one list row: it looks up the row's widgets, sets the title from the row's Type and
    /// param range, then rebuilds the reward icons. A negative param2, or param2 equal to param1,
    /// means a single value rather than a range.
    /// </summary>
    private void InitItem(GameObject go, BabietaRewardVO vo)
    {
        m_ItemLb = GetLabel(n_ItemLb, go);
        m_ItemGrid = GetGrid(n_ItemGrid, go);
        m_rankObj = GetGameObject(n_rankObj, go);
        m_titleSp = GetGameObject(n_titleSp, go);
        m_rankSp = GetSprite(n_rankSp, go);

        BaBieTaDataManager.BaBieTaAwardVOType type
            = (BaBieTaDataManager.BaBieTaAwardVOType)vo.Type;
        switch (type)
        {
            case BaBieTaDataManager.BaBieTaAwardVOType.RankAward:
                // A single rank from 1 to 3 shows a sprite named from the rank, so rank 2 gives
                // "PaiMing2". Higher single ranks show the rank as text, and a range such as 4 to
                // 10 uses a two-argument format.
                if (vo.param1 == vo.param2 || vo.param2 < 0)
                {
                    if (vo.param1 <= 3)//排名1～3
                    {
                        m_titleSp.SetActive(false);
                        m_rankObj.SetActive(true);
                        m_rankSp.spriteName = "PaiMing" + vo.param1;
                    }
                    else
                    {
                        m_rankObj.SetActive(false);
                        m_titleSp.SetActive(true);
                        m_ItemLb.text = string.Format(Localization.Get("STR_DIMING339"), vo.param1);
                    }
                }
                else
                {
                    m_rankObj.SetActive(false);
                    m_titleSp.SetActive(true);
                    m_ItemLb.text = string.Format(Localization.Get("STR_DIMING340"), vo.param1, vo.param2);
                }
                break;
            case BaBieTaDataManager.BaBieTaAwardVOType.PassStageAward:
                m_titleSp.SetActive(true);
                m_rankObj.SetActive(false);
                if (vo.param1 == vo.param2 || vo.param2 < 0)
                {
                    m_ItemLb.text = string.Format(Localization.Get("STR_DICENG5456"), vo.param1);
                }
                else
                {
                    m_ItemLb.text = string.Format(Localization.Get("STR_DICENG341"), vo.param1, vo.param2);
                }
                break;
            // No title widgets change for this type; only the reward icons below are set.
            case BaBieTaDataManager.BaBieTaAwardVOType.PerStageAward:
                break;
        }

        // Cleared first so icons from the row's previous fill are not kept.
        m_ItemGrid.Clear();
        List<GoodsData> rewardList = BaBieTaDataManager.GetBaBieTaRewardList(vo);
        if (rewardList != null)
        {
            for (int i = 0; i < rewardList.Count; i++)
            {
                GoodsIcon icon = GetGoodsIcon(rewardList[i]);
                icon.SetPartent(m_ItemGrid.transform);
                // icon is declared inside the loop, so each click handler shows the tip for its
                // own goods.
                icon.OnMouseButtonUp = delegate(GameObject s)
                {
                    TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true, null, true, true);
                };
            }

            m_ItemGrid.Reposition();
        }
    }

    /// <summary>
    /// Hands the data to the XWrapContent on m_Grid, which calls RefreshDataDel with a row object
    /// and its data item for each row it fills. Data of any other type reaches InitItem as null
    /// because of the as cast.
    /// </summary>
    private void SetContent(ListView<BabietaRewardVO> contentDataList)
    {
        XWrapContent wrap = m_Grid.GetComponent<XWrapContent>();
        wrap.RefreshDataDel = (go, data) =>
        {
            InitItem(go, data as BabietaRewardVO);
        };
        wrap.InitItemData(contentDataList);
    }

    /// <summary>
    /// Shows the player's own reward block, with m_AwardGrid cleared first in every case. A null
    /// row shows the no-award object; otherwise that row's reward icons are rebuilt.
    /// </summary>
    private void SetMyAwardInfo(BabietaRewardVO rewardVO)
    {
        m_AwardGrid.Clear();
        if (rewardVO == null)
        {
            m_NoAward.SetActive(true);
            m_HaveAward.SetActive(false);
            return;
        }
        m_NoAward.SetActive(false);
        m_HaveAward.SetActive(true);
        List<GoodsData> rewardList = BaBieTaDataManager.GetBaBieTaRewardList(rewardVO);

        if (rewardList != null)
        {
            for (int i = 0; i < rewardList.Count; i++)
            {
                GoodsIcon icon = GetGoodsIcon(rewardList[i]);
                icon.SetPartent(m_AwardGrid.transform);
                icon.OnMouseButtonUp = delegate(GameObject s)
                {
                    TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true, null, true, true);
                };
            }

            m_AwardGrid.Reposition();
        }
    }

    /// <summary>
    /// Handles one parsed award reply. The m_WorldTiShi marker follows the claimable state, but
    /// only for LookUp and GetAward replies. A reply meant for the other page is then ignored. The
    /// player's layer or rank is matched against m_RewardListView, the first covering row wins, and
    /// its rewards are shown. A value of 0 or less shows the none text and the no-award block.
    /// </summary>
    public void SetData(BaBieTaDataManager.BabelTowerAwardOperates operate, int layer, BaBieTaDataManager.BabelTowerAwardState state, int rank)
    {
        //红点的问题
        if (operate == BaBieTaDataManager.BabelTowerAwardOperates.LookUp || operate == BaBieTaDataManager.BabelTowerAwardOperates.GetAward)
        {
            m_WorldTiShi.SetActive(state == BaBieTaDataManager.BabelTowerAwardState.GetAward);
        }

        // With page None neither check returns, but no branch below sets myRewardVO, so the
        // no-award block is shown.
        if (m_CurPageType == ShowPageType.InfoPage && operate != BaBieTaDataManager.BabelTowerAwardOperates.LookUp && operate != BaBieTaDataManager.BabelTowerAwardOperates.GetAward)
            return;
        if (m_CurPageType == ShowPageType.RankPage && operate != BaBieTaDataManager.BabelTowerAwardOperates.RankAward)
            return;

        BabietaRewardVO myRewardVO = null;
        if (m_CurPageType == ShowPageType.InfoPage)
        {
            if (layer > 0)
            {
                // Example: with rows (1,10), (11,20) and (21,-1), layer 15 picks the second row
                // and layer 21 the third. Layer 25 matches none, which is logged and shows the
                // no-award block.
                for (int i = 0; i < m_RewardListView.Count; i++)
                {
                    // The matching range is inclusive on both ends; a negative param2 marks the
                    // single value param1.
                    if ((layer >= m_RewardListView[i].param1 && layer <= m_RewardListView[i].param2)
                        || (m_RewardListView[i].param2 < 0 && layer == m_RewardListView[i].param1))
                    {
                        myRewardVO = m_RewardListView[i];
                        break;
                    }
                }
                if (myRewardVO == null)
                    MUDebug.LogError("不存在对应层数的奖励信息，层数=" + layer);
                m_RankLb.text = string.Format(Localization.Get("STR_DICENG5456"), layer);
            }
            else
            {
                m_RankLb.text = Localization.Get("STR_Common_None");
            }
        }
        else if (m_CurPageType == ShowPageType.RankPage)
        {
            if (rank > 0)
            {
                for (int i = 0; i < m_RewardListView.Count; i++)
                {
                    if ((rank >= m_RewardListView[i].param1 && rank <= m_RewardListView[i].param2)
                        || (m_RewardListView[i].param2 < 0 && rank == m_RewardListView[i].param1))
                    {
                        myRewardVO = m_RewardListView[i];
                        break;
                    }
                }
                if (myRewardVO == null)
                    MUDebug.LogError("不存在对应排名的奖励信息，排名=" + rank);
                m_RankLb.text = string.Format(Localization.Get("STR_DIMING339"), rank);
            }
            else
            {
                m_RankLb.text = Localization.Get("STR_Common_None");
            }
        }

        SetMyAwardInfo(myRewardVO);

        // NotAward leaves the button's label and enabled state as they were.
        switch (state)
        {
            case BaBieTaDataManager.BabelTowerAwardState.NotAward:
                break;
            case BaBieTaDataManager.BabelTowerAwardState.GetAward:
                m_BtnGet.Label.text = Localization.Get("STR_ONEKEYLINGQU");
                m_BtnGet.isEnabled = true;
                break;
            case BaBieTaDataManager.BabelTowerAwardState.HasAward:
                m_BtnGet.Label.text = Localization.Get("STR_TASK_DAILYTASK_ALREAD_GET");
                m_BtnGet.isEnabled = false;
                break;
        }
    }
}
