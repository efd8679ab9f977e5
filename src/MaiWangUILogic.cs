/*
 * Drives a full-screen UI window for the MaiWang event, which the server reports as either a
 * ranking stage or a result stage. Open is routed through the FuLi window, and OnUILoadFinish then
 * binds widgets, requests UI info from MaiWangDataManager and loads config row 1. Server replies
 * come back through Refresh, SetPageInfo, SetAllJoinItemInfos, SupportTheItem and SetMyJoinInfo.
 * In the ranking stage these fill a paged grid of role items with support buttons, and Update
 * counts the remaining time down once per second. In the result stage a head image is loaded
 * asynchronously, along with a 3D role model that is seated on a mount when a second reward is
 * configured.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameFramework.Logic;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine;

/// <summary>
/// Widget names below must match child object names in the prefab at UIConst.UI_MaiWang_PATH,
/// because OnUILoadFinish looks every field up by these strings.
/// </summary>
public class MaiWangUILogic : SelroRel
{
    #region 组件声明
    protected const string n_BtnJoin = "BtnJoin";
    protected const string n_SearchBtn = "SearchBtn";
    protected const string n_ClearSearchBtn = "ClearSearchBtn";
    protected const string n_PagePrevBtn = "PagePrevBtn";
    protected const string n_PageNextBtn = "PageNextBtn";
    protected const string n_BtnCopyID = "BtnCopyID";
    protected const string n_TimeLb = "TimeLb";
    protected const string n_HintLb = "HintLb";
    protected const string n_PageLb = "PageLb";
    protected const string n_nameLb = "nameLb";
    protected const string n_IDLb = "IDLb";
    protected const string n_ShowLabel = "ShowLabel";
    protected const string n_CountLb = "CountLb";
    protected const string n_SeasonLb2 = "SeasonLb2";
    protected const string n_SeasonLb1 = "SeasonLb1";
    protected const string n_IDInfoLb = "IDInfoLb";
    protected const string n_SearchNoRsultHintObj = "SearchNoRsultHintObj";
    protected const string n_Item = "Item";
    protected const string n_AwardGrid = "AwardGrid";
    protected const string n_RankingPanel = "RankingPanel";
    protected const string n_ResultPanel = "ResultPanel";
    protected const string n_Content1 = "Content1";
    protected const string n_Content2 = "Content2";
    protected const string n_Content3 = "Content3";
    protected const string n_ModalShow = "ModalShow";
    protected const string n_ResultInfo = "ResultInfo";
    protected const string n_NoResultInfo1 = "NoResultInfo1";
    protected const string n_NoResultInfo2 = "NoResultInfo2";
    protected const string n_SearchInput = "SearchInput";
    protected const string n_headIconImg = "headIconImg";
    protected const string n_titleImg = "titleImg";

    protected TMButton m_BtnJoin;
    protected TMButton m_SearchBtn;
    protected TMButton m_ClearSearchBtn;
    protected TMButton m_PagePrevBtn;
    protected TMButton m_PageNextBtn;
    protected TMButton m_BtnCopyID;
    protected UILabel m_TimeLb;
    protected UILabel m_HintLb;
    protected UILabel m_PageLb;
    protected UILabel m_nameLb;
    protected UILabel m_IDLb;
    protected UILabel m_ShowLabel;
    protected UILabel m_CountLb;
    protected UILabel m_SeasonLb2;
    protected UILabel m_SeasonLb1;
    protected UILabel m_IDInfoLb;
    protected GameObject m_SearchNoRsultHintObj;
    protected GameObject m_Item;
    protected GameObject m_AwardGrid;
    protected GameObject m_RankingPanel;
    protected GameObject m_ResultPanel;
    protected GameObject m_Content1;
    protected GameObject m_Content2;
    protected GameObject m_Content3;
    protected GameObject m_ModalShow;
    protected GameObject m_ResultInfo;
    protected GameObject m_NoResultInfo1;
    protected GameObject m_NoResultInfo2;
    protected UIInput m_SearchInput;
    protected UITexture m_headIconImg;
    protected ShowNetImage m_titleImg;
    #endregion

    /// <summary>
    /// Number of entries per page, passed to RoundSize to derive the page count from JoinNum. The
    /// visible slots are the AwardGrid children, whose count this value does not control.
    /// </summary>
    public static readonly  int COUNT_PERPAGE = 4;
    /// <summary>
    /// One-based current page. It is changed before the server answers, and SetPageInfo compares
    /// replies against it.
    /// </summary>
    private int _curPageNum = 1;

    public int CurPageNum { get { return _curPageNum; } }

    /// <summary>
    /// Zero when nobody has joined. SetPageNum then hides both paging buttons and shows the
    /// no-result hint.
    /// </summary>
    private int _maxPageNum;
    private MaiWangVO _maiWangConfigVO;
    private MaiWangUIInfoData _maiWangInfoData;

    //麦王结果相关
    private RoleResLoader _roleResLoader;
    private RoleData _roleData;
    private GoodsData _horseGoodData;
    /// <summary>
    /// Wraps the loaded role model so that TMAnimation can drive its Animator outside the normal
    /// scene sprite path.
    /// </summary>
    private OtherRoleSprite _fakeSprite;
    /// <summary>
    /// Kept so that StopResLoader can stop a mount load that is still in flight when the window
    /// refreshes or closes.
    /// </summary>
    private HorseResLoader _horseLoader;

    /// <summary>
    /// Filled once in OnUILoadFinish from the AwardGrid children and reused for every page and
    /// every search result.
    /// </summary>
    private List<MaiWangRoleItem> _items = new List<MaiWangRoleItem>();
    /// <summary>
    /// Last non-search list shown. OnClearSearchBtnClick redraws it after a search has replaced the
    /// grid contents.
    /// </summary>
    private List<MaiWangJoinRoleData> _pageRoleDatasTmp;
    /// <summary>
    /// Cast from -1 so that no stage matches before the first Refresh, which keeps UpdateOneSec
    /// idle until then.
    /// </summary>
    private MaiWangStage _curStage = (MaiWangStage)(-1);

    /// <summary>
    /// Remaining votes, computed as the configured TouPiaoNum minus the entries already in
    /// SupportRoleIDs. For example, TouPiaoNum 3 with two IDs recorded gives 1, so unsupported
    /// items still show their button. It returns 0 when either the data or the config is missing.
    /// </summary>
    private int RemindSupportTimes
    {
        get
        {
            if (_maiWangInfoData == null || _maiWangConfigVO == null)
                return 0;

            var usedTimes = _maiWangInfoData.SupportRoleIDs != null ? _maiWangInfoData.SupportRoleIDs.Count : 0;
            return _maiWangConfigVO.TouPiaoNum - usedTimes;
        }
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_MaiWangUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// Opens only inside the FuLi window. If that window is not open, this records its own type in
    /// FuLiBaseLogic.DefaultEnum, opens FuLi and returns without loading anything.
    /// </summary>
    public override void Open()
    {
        FuLiPartLogic fuliLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_FuLiLogic) as FuLiPartLogic;

        if (fuliLogic == null || !fuliLogic.isOpen())
        {
            FuLiBaseLogic.DefaultEnum = (int)this.UIWinowsType();
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic);
            return;
        }
        
        // Reopening an already open instance closes it first, so that loaders and coroutines from
        // the previous session are stopped before the prefab loads again.
        if(isOpen())
            Close();

        base.Open();
        LoadUIByPath(UIConst.UI_MaiWang_PATH);
        OpenForm();
    }

    /// <summary>
    /// Stops the mount loader and every coroutine on the panel, including GIF playback started by
    /// SetGifTexture, before the base close runs.
    /// </summary>
    public override void Close()
    {
        StopResLoader();

        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        base.Close();
    }

    /// <summary>
    /// A failed component load closes the window right away. Binding happens later, in
    /// OnUILoadFinish.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
    }

    /// <summary>
    /// Runs after the prefab loads. The order is: bind widgets, attach click handlers, collect grid
    /// items, request server UI info, then read the config. Refresh reads _maiWangConfigVO, which
    /// InitData sets.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        #region 成员初始化  
        m_BtnJoin = GetTMButton(n_BtnJoin);
        m_SearchBtn = GetTMButton(n_SearchBtn);
        m_ClearSearchBtn = GetTMButton(n_ClearSearchBtn);
        m_PagePrevBtn = GetTMButton(n_PagePrevBtn);
        m_PageNextBtn = GetTMButton(n_PageNextBtn);
        m_BtnCopyID = GetTMButton(n_BtnCopyID);
        m_TimeLb = GetLabel(n_TimeLb);
        m_HintLb = GetLabel(n_HintLb);
        m_PageLb = GetLabel(n_PageLb);
        m_nameLb = GetLabel(n_nameLb);
        m_IDLb = GetLabel(n_IDLb);
        m_ShowLabel = GetLabel(n_ShowLabel);
        m_CountLb = GetLabel(n_CountLb);
        m_SeasonLb2 = GetLabel(n_SeasonLb2);
        m_SeasonLb1 = GetLabel(n_SeasonLb1);
        m_IDInfoLb = GetLabel(n_IDInfoLb);
        m_SearchNoRsultHintObj = GetGameObject(n_SearchNoRsultHintObj);
        m_Item = GetGameObject(n_Item);
        m_AwardGrid = GetGameObject(n_AwardGrid);
        m_RankingPanel = GetGameObject(n_RankingPanel);
        m_ResultPanel = GetGameObject(n_ResultPanel);
        m_Content1 = GetGameObject(n_Content1);
        m_Content2 = GetGameObject(n_Content2);
        m_Content3 = GetGameObject(n_Content3);
        m_ModalShow = GetGameObject(n_ModalShow);
        m_ResultInfo = GetGameObject(n_ResultInfo);
        m_NoResultInfo1 = GetGameObject(n_NoResultInfo1);
        m_NoResultInfo2 = GetGameObject(n_NoResultInfo2);
        m_SearchInput = GetUIInput(n_SearchInput);
        m_headIconImg = GetUITexture(n_headIconImg);
        m_titleImg = GetNetImage(n_titleImg);
        #endregion

        #region 赋值事件
        m_BtnJoin.MouseLeftButtonUp    = OnBtnJoinClick;
        m_SearchBtn.MouseLeftButtonUp = OnSearchBtnClick;
        m_ClearSearchBtn.MouseLeftButtonUp = OnClearSearchBtnClick;
        m_PagePrevBtn.MouseLeftButtonUp = OnPagePrevBtnClick;
        m_PageNextBtn.MouseLeftButtonUp = OnPageNextBtnClick;
        m_BtnCopyID.MouseLeftButtonUp = OnBtnCopyIDClick;
        #endregion

        // Every AwardGrid child is expected to carry a MaiWangRoleItem. One that lacks it adds
        // null to _items.
        for (int i = 0, count = m_AwardGrid.transform.childCount; i < count; i++)
        {
            _items.Add(m_AwardGrid.transform.GetChild(i).GetComponent<MaiWangRoleItem>());
        }

        // The reply reaches Refresh, which chooses the panel and starts the page or result
        // loading.
        MaiWangDataManager.RequestUIInfo();

        // 加载全部配置
        InitData();
    }

    /// <summary>
    /// Accumulates frame time so that UpdateOneSec fires roughly once per second.
    /// </summary>
    protected float m_TimeDelta;

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        m_TimeDelta += deltaTime;
        // Subtracting 1 keeps the remainder instead of resetting to zero. For example, frames of
        // 0.6 s reach 1.2, fire one tick and leave 0.2. A single frame fires at most one tick,
        // however long it is.
        if (m_TimeDelta > 1)
        {
            UpdateOneSec();
            m_TimeDelta = m_TimeDelta - 1;
        }
    }

    /// <summary>
    /// Only the ranking stage shows a countdown. It formats the locally held LastTime and then
    /// decrements it, so the timer runs on the client between server refreshes.
    /// </summary>
    void UpdateOneSec()
    {
        if (_curStage == MaiWangStage.RankingStage)
        {
            m_TimeLb.text = string.Format(Localization.Get("STR_TOUPIAOJIESHUSHENGYU6528"), _maiWangInfoData.LastTime.FormatSecs("-"));
            _maiWangInfoData.LastTime--;
        }
    }

    /// <summary>
    /// Joining requires the player level to reach the configured CanSaiLv. Below that level a hint
    /// is shown and the join window is not opened.
    /// </summary>
    private void OnBtnJoinClick(UnityEngine.GameObject go)
    {
        if (Global.Data.roleData.Level < _maiWangConfigVO.CanSaiLv)
        {
            Super.HintMainText(string.Format(Localization.Get("STR_BAOHANYISHANGCAIKE414"), Global.SetLevel(_maiWangConfigVO.CanSaiLv)));

            return;
        }

        TMUITool.UI(E_UIWindows_Type.E_UIWindows_MaiWangJoinUI, true, false);
    }

    /// <summary>
    /// Sends the raw input text to the server. Results come back through SetAllJoinItemInfos with
    /// isSearchResult set.
    /// </summary>
    private void OnSearchBtnClick(UnityEngine.GameObject go)
    {
        MaiWangDataManager.RequestSearch(m_SearchInput.value);

    }

    /// <summary>
    /// Empties the input and redraws the last cached page list locally, without asking the server
    /// again.
    /// </summary>
    private void OnClearSearchBtnClick(UnityEngine.GameObject go)
    {
        m_SearchInput.value = string.Empty;

        SetAllJoinItemInfos(_pageRoleDatasTmp);
    }

    /// <summary>
    /// Lowers the page number and updates the paging controls before the reply arrives. SetPageInfo
    /// then discards any reply for a different page.
    /// </summary>
    private void OnPagePrevBtnClick(UnityEngine.GameObject go)
    {
        if (_curPageNum <= 1) return;

        _curPageNum--;

        MaiWangDataManager.RequestPageInfo(_curPageNum);

        SetPageNum(_curPageNum, _maxPageNum);
    }

    /// <summary>
    /// Mirrors the previous-page handler and stops at _maxPageNum.
    /// </summary>
    private void OnPageNextBtnClick(UnityEngine.GameObject go)
    {
        if (_curPageNum >= _maxPageNum) return;

        _curPageNum++;

        MaiWangDataManager.RequestPageInfo(_curPageNum);

        SetPageNum(_curPageNum, _maxPageNum);
    }

    /// <summary>
    /// Hands the configured LaPiaoTips text and this player's TickID to
    /// MaiWangDataManager.CopyLaPiaoStr.
    /// </summary>
    private void OnBtnCopyIDClick(UnityEngine.GameObject go)
    {
        MaiWangDataManager.CopyLaPiaoStr(_maiWangConfigVO.LaPiaoTips, _maiWangInfoData.TickID);
    }

    #region 私有
    /// <summary>
    /// Reads config row 1 and fills the static texts: the sign-up hint, the show date range
    /// formatted as yyyy-MM-dd, and two result tip lines.
    /// </summary>
    private void InitData()
    {
        _maiWangConfigVO = MaiWangVO.GetDataByID(1);

        if (_maiWangConfigVO != null)
        {
            m_HintLb.text = _maiWangConfigVO.MaiWangBaoMingTips;

            UILabel content1Lb = m_Content1.GetComponentInChildren<UILabel>();
            DateTime beginTime;
            DateTime endTime;
            MaiWangDataManager.GetShowTime(out beginTime, out endTime);
            content1Lb.text = string.Format(Localization.Get("STR_ZHIBOSHIJIANLINGDIAN6527"), beginTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd"));


            if (!string.IsNullOrEmpty(_maiWangConfigVO.MaiWangJieGuoTips))
            {
                try
                {
                    // Splits on either a literal backslash-n sequence or a real newline, so both
                    // forms in the config produce separate lines. With fewer than two parts,
                    // arrayContent[1] throws, and the catch below logs the config error.
                    var arrayContent = _maiWangConfigVO.MaiWangJieGuoTips.Split(new string[] { "\\n", "\n" }, StringSplitOptions.None);
                    UILabel content2Lb = m_Content2.GetComponentInChildren<UILabel>();
                    content2Lb.text = arrayContent[0];

                    UILabel content3Lb = m_Content3.GetComponentInChildren<UILabel>();
                    content3Lb.text = arrayContent[1];
                }
                catch (Exception)
                {
                    UnityEngine.Debug.LogError("MaiWang.xml MaiWangJieGuoTips配置错误");
                }
            }
        }
    }

    /// <summary>
    /// Stops and releases any pending role or mount loads, so that late callbacks do not attach
    /// models to a view that has been refreshed or closed.
    /// </summary>
    private void StopResLoader()
    {
        if (_roleResLoader != null)
        {
            _roleResLoader.Stop();
            _roleResLoader = null;
        }

        if (_horseLoader != null)
        {
            _horseLoader.Stop();
            _horseLoader = null;
        }
    }
    #endregion

    #region 回调逻辑
    /// <summary>
    /// Main server reply handler. It stops pending loads, stores the data, shows the panel for the
    /// current stage and fills it. If the stage is neither ranking nor result, both panels stay
    /// hidden.
    /// </summary>
    public void Refresh(MaiWangUIInfoData data)
    {
        StopResLoader();

        if (data == null)
        {
            MUDebug.LogError("麦王： 服务器返回数据MaiWangUIInfoData错误");
            return;
        }

        _maiWangInfoData = data;

        _curStage = (MaiWangStage)data.Stage;

        m_RankingPanel.SetActive(_curStage == MaiWangStage.RankingStage);
        m_ResultPanel.SetActive(_curStage == MaiWangStage.ResultStage);

        if (_curStage == MaiWangStage.RankingStage)
        {
            m_SeasonLb1.text = string.Format(Localization.Get("STR_DIJI6529"), data.SeasonNum);

            WrapWidgetWidthWithLable rankingSeasonWrap = m_SeasonLb1.GetComponentInParent<WrapWidgetWidthWithLable>();
            if (rankingSeasonWrap) rankingSeasonWrap.UpdateWidth();

            // Each refresh starts the ranking list again from page 1. The page count is derived
            // from JoinNum when there are entries and is 0 otherwise.
            _curPageNum = 1;
            _maxPageNum = 0;

            if (data.JoinNum > 0)
            {
                MaiWangDataManager.RequestPageInfo(_curPageNum);
                _maxPageNum = data.JoinNum.RoundSize(COUNT_PERPAGE);
            }
            else
            {
                m_PagePrevBtn.gameObject.SetActive(false);
                m_PageNextBtn.gameObject.SetActive(false);
                m_NoResultInfo1.gameObject.SetActive(true);
                SetAllJoinItemInfos(null);
            }

            SetPageNum(_curPageNum, _maxPageNum);
            UpdateJoinState(data);
        }
        else if (_curStage == MaiWangStage.ResultStage)
        {
            m_SeasonLb2.text = string.Format(Localization.Get("STR_DIJIMAIWANGGONGBU6530"), data.SeasonNum);

            WrapWidgetWidthWithLable resultSeasonWrap = m_SeasonLb2.GetComponentInParent<WrapWidgetWidthWithLable>();
            if (resultSeasonWrap) resultSeasonWrap.UpdateWidth();

            // With no KingData, the result panel shows its no-result object in place of the winner
            // details.
            if (data.KingData == null)
            {
                m_ResultInfo.SetActive(false);
                m_NoResultInfo2.SetActive(true);
            }
            else
            {
                m_ResultInfo.SetActive(true);
                m_NoResultInfo2.SetActive(false);

                // The head image loads asynchronously, keyed by OpenID, and OnHeadImgLoadCallBack
                // applies it.
                CacheImgManager.Instance.LoadImgItem(data.KingData.OpenID, data.KingData.RoleHeadIconStr, OnHeadImgLoadCallBack);

                m_nameLb.text = data.KingData.RoleNameStr;
                m_IDLb.text = string.Format("[8dacc8]ID:[-]{0}", data.KingData.TickID);
                m_CountLb.text = string.Format("{0}", data.KingData.TickNum);
                m_ShowLabel.text = data.KingData.AnnounceStr;

                // Reward list entries are used by position. Entry 0 supplies the title image, and
                // entry 1 is the mount goods that decides whether the model rides.
                var datas = UIHelper.ParseRewardGoodsList(_maiWangConfigVO.GoodsId);
                if (datas != null && datas.Count >= 2)
                {
                    if (datas[0] != null)
                    {
                        m_titleImg.ShowImage(ChengHaoVO.GetTitleImgURLByItem(datas[0].GoodsID));
                    }

                    _horseGoodData = datas[1];
                }

                if (data.KingRoleData == null)
                {
                    UnityEngine.Debug.LogError("麦王RoleData 为null");
                    return;
                }

                // A display-only RoleData is built for the model. Life is set to long.MaxValue,
                // and the direction faces down toward the camera.
                _roleData = new RoleData();
                _roleData.RoleID = data.KingRoleData.RoleID;
                _roleData.RoleSex = data.KingRoleData.RoleSex;
                _roleData.Occupation = data.KingRoleData.Occupation;
                _roleData.RoleDirection = (int)MapDirections.Down;
                _roleData.NewLifeV = long.MaxValue;
                _roleData.NewMaxLifeV = long.MaxValue;
                _roleData.GoodsDataList = data.KingRoleData.GoodsDataList;

                // The mount is set up only when the mount goods maps to a DuiHuanMountsVO entry.
                // Its ID becomes the skin in use, with riding turned on.
                if (_horseGoodData != null)
                {
                    var mountVo = DuiHuanMountsVO.GetDataByNeedGoodsID(_horseGoodData.GoodsID);

                    if (_roleData != null && mountVo != null)
                    {
                        _roleData.mountsDataV2 = new MountsDataV2();
                        _roleData.mountsDataV2.UsingSkinID = mountVo.ID;
                        _roleData.mountsDataV2.IsUse = true;
                        _roleData.mountsDataV2.IsRiding = true;
                    }
                }

                // Loads the winner model into the ModalShow view at scale 1.2. OnRoleLoadCallBack
                // continues with the animation and the mount.
                UIHelper.LoadRoleRes(m_ModalShow.GetComponent<Modal3DShow>(), data.KingRoleData.Occupation, data.KingRoleData.RoleSex,
                                      data.KingRoleData.RoleName, data.KingRoleData.GoodsDataList, null, data.KingRoleData.MyWingData,
                                      data.KingRoleData.RoleID, data.KingRoleData.MyShieldData, data.KingRoleData.RoleEquipDataDic, 1.2f,
                                      0, null, data.KingRoleData.HunQiSuit, OnRoleLoadCallBack, 
                                      data.KingRoleData.surfaceList, null);
            }
        }
    }

    /// <summary>
    /// Called after this player has joined. It stores the new TickID and switches the join button
    /// over to the ID display.
    /// </summary>
    public void SetMyJoinInfo(int myTickID)
    {
        if (_maiWangInfoData != null)
        {
            _maiWangInfoData.TickID = myTickID;
            UpdateJoinState(_maiWangInfoData);
        }
    }

    /// <summary>
    /// A TickID greater than 0 means this player has joined. The join button is then hidden, and
    /// the formatted ID with its copy button is shown.
    /// </summary>
    private void UpdateJoinState(MaiWangUIInfoData uiInfo)
    {
        if (uiInfo != null && uiInfo.TickID > 0)
        {
            this.m_BtnJoin.gameObject.SetActive(false);
            m_IDInfoLb.text = string.Format(Localization.Get("STR_LAPIAO6531"), uiInfo.TickID);
            m_BtnCopyID.gameObject.SetActive(true);
        }
        else
        {
            m_IDInfoLb.text = string.Empty;
            this.m_BtnJoin.gameObject.SetActive(true);
            m_BtnCopyID.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Does anything only when mount goods were configured. It sets the rider pose on the loaded
    /// model and then loads the mount.
    /// </summary>
    private void OnRoleLoadCallBack(RoleLoaderData data, GameObject go)
    {
        if (_horseGoodData != null)
        {
            // The second constructor argument is passed as true. The sprite wraps the loaded
            // object so that TMAnimation can drive its Animator.
            _fakeSprite = new OtherRoleSprite(_roleData, true);
            _fakeSprite.animator = go.GetComponent<Animator>();
            _fakeSprite.BodyObject = go;

            //销毁PlayRoleActions, 否则会每帧更新逻辑
            PlayRoleActions other = go.GetComponent<PlayRoleActions>();
            if (null != other)
                GameObject.Destroy(other);

            MountsDataV2 mountsData = _roleData.mountsDataV2;

            TMAnimation ani = new TMAnimation(_fakeSprite);
            ActionName act = new ActionName();
            if (mountsData != null)
            {
                DuiHuanMountsVO rightMountVO = ConfigVO<DuiHuanMountsVO>.Instance.GetData(mountsData.MountID);
                if (rightMountVO != null)
                {
                    // Rider animation names are built as "Ride_", plus the leader's WeaponState,
                    // plus the mount's upper idle name. When the mount config is missing, both
                    // branches fall back to a Stand pose with "Ride_X" for the lower body.
                    act.upperAnimName = "Ride_" + PlayZone.GetInstance().scene.Leader.WeaponState + rightMountVO.OnHorseIdleUper;
                    act.lowerAnimName = rightMountVO.OnHorseIdleUnder;
                }
                else
                {
                    act.upperAnimName = "Ride_" + PlayZone.GetInstance().scene.Leader.WeaponState + "Stand";
                    act.lowerAnimName = "Ride_X";
                }
            }
            else
            {
                act.upperAnimName = "Ride_" + PlayZone.GetInstance().scene.Leader.WeaponState + "Stand";
                act.lowerAnimName = "Ride_X";
            }

            ani.PlayAnimation(act.upperAnimName, act.lowerAnimName);

            //播放马上的动作
            if (mountsData != null)
            {
                HorseLoadData hdata = new HorseLoadData();

                hdata.SetData(mountsData);
                hdata.leader = go;
                // The loader is kept in _horseLoader so that StopResLoader can cancel it.
                _horseLoader = new HorseResLoader(hdata, OnHorseLoadCompleted);
            }
        }
    }

    /// <summary>
    /// Seats the rider on the loaded mount. If the mount has no object named by hangPointName, the
    /// mount is destroyed and the rider is left as it is.
    /// </summary>
    private void OnHorseLoadCompleted(HorseLoadData data, GameObject go)
    {
        GameObject p = U3DUtils.FindGameObjectByName(go, data.hangPointName);

        if (null == p)
        {
            NGUITools.Destroy(go);
            return;
        }

        // Copies the rider's layer onto the whole mount, so that the camera rendering the rider
        // also renders the mount.
        U3DUtils.ReplaceLayerInChildren(go, data.leader.layer);
        U3DUtils.AddChild(this.m_ModalShow, go);
        // The mount becomes a child of ModalShow, and the rider becomes a child of the mount's
        // hang point, so the rider follows the mount's transform.
        U3DUtils.AddChild(p, data.leader);

        go.transform.localPosition = Vector3.zero;
        // The mount is turned -130 degrees around Y and scaled by 80 inside the UI view. The
        // rider's local rotation is then reset, and its scale set to 1.5, relative to the hang
        // point.
        go.transform.localRotation = Quaternion.Euler(0f, -130f, 0f);
        go.transform.localScale = Vector3.one * 80;
        data.leader.transform.localRotation = Quaternion.Euler(Vector3.zero);

        data.leader.transform.localScale = 1.5f * Vector3.one;

        Animator horseAnim = go.GetComponent<Animator>();

        // Forces the mount's Animator into its standing state, with the Run, Walk and Ride_Skill
        // flags off.
        if (horseAnim != null)
        {
            horseAnim.SetBool("Run", false);
            horseAnim.SetBool("Walk", false);
            horseAnim.SetBool("Stand", true);
            horseAnim.SetBool("Ride_Skill", false);
        }

        // Applies the ModalShow render queue to the mount so that it draws in the same order as
        // the rider.
        UIHelper.SetRenderQueue(go, m_ModalShow.GetComponent<Modal3DShow>(), true);
    }

    /// <summary>
    /// Applies the winner's head image. PNG and JPG become a texture at the widget's existing size,
    /// and GIF bytes play through a UniGifTexture that is added when missing. Errors are logged,
    /// not thrown.
    /// </summary>
    private void OnHeadImgLoadCallBack(CacheImgManager.CacheImgItem imgItem)
    {
        try
        {
            switch (imgItem.imgType)
            {
                case CacheImgManager.CacheImgItem.ImgType.PNG:
                case CacheImgManager.CacheImgItem.ImgType.JPG:
                    SetTexture(m_headIconImg, imgItem.texture, false);
                    break;
                case CacheImgManager.CacheImgItem.ImgType.GIF:
                    UniGifTexture uniGif = m_headIconImg.gameObject.AddMissingComponent<UniGifTexture>();
                    uniGif.rawImage = m_headIconImg;
                    SetGifTexture(uniGif, imgItem.bytes);
                    break;
            }
        }
        catch (Exception e)
        {
            e.LogException();
        }
    }

    /// <summary>
    /// Does nothing when the widget or the texture is null. With autoSize set, the widget is forced
    /// to 80 by 80, and the callers here pass false to keep the prefab size.
    /// </summary>
    private void SetTexture(UITexture uiTex, Texture2D tex, bool autoSize = true)
    {
        if (uiTex == null || tex == null) return;

        uiTex.mainTexture = tex;

        if (autoSize)
        {
            uiTex.height = 80;
            uiTex.width = 80;
        }
    }

    /// <summary>
    /// GIF decoding runs as a coroutine on aTmUIPanel. Without a panel nothing plays, and Close
    /// ends playback by stopping all coroutines on that panel.
    /// </summary>
    private void SetGifTexture(UniGifTexture uiTex, byte[] bytes)
    {
        if (uiTex == null || bytes == null) return;

        if (aTmUIPanel)
        {
            aTmUIPanel.StartCoroutine(uiTex.SetGifFromBytesCoroutine(bytes, true));
        }
    }


    /// <summary>
    /// 设置分页信息
    /// </summary>
    public void SetPageInfo(MaiWangPageData data)
    {
        // A null reply is logged and ignored, leaving the current page as it is.
        if (data == null)
        {
            MUDebug.LogError("麦王： 服务器返回数据MaiWangPageData错误");
            return;
        }

        // Replies for any page other than the current one are dropped as stale. For example,
        // clicking next twice from page 1 requests pages 2 and 3, and the page 2 reply arrives
        // while _curPageNum is 3, so it is discarded.
        if (_curPageNum != data.CurPage)
        {
            UnityEngine.Debug.LogError("脏数据");
            return;
        }

        _maxPageNum = data.JoinNum.RoundSize(MaiWangUILogic.COUNT_PERPAGE);

        SetPageNum(data.CurPage, _maxPageNum);

        SetAllJoinItemInfos(data.RoleDatas);
    }

    /// <summary>
    /// Handles a successful support. The role ID is added to SupportRoleIDs, which also lowers
    /// RemindSupportTimes. The matching slot is then redrawn by OpenID with the new data. This
    /// expects Refresh to have set _maiWangInfoData.
    /// </summary>
    public void SupportTheItem(MaiWangJoinRoleData data)
    {
        if (data == null) return;

        if (_maiWangInfoData.SupportRoleIDs == null)
        {
            _maiWangInfoData.SupportRoleIDs = new List<int>();
        }

        _maiWangInfoData.SupportRoleIDs.Add(data.RoleID);
        var item = _items.Find(e => { return string.Equals(e.OpenID, data.OpenID); });

        if (item != null)
        {
            SetJoinItemInfo(item, data);
        }

        // Every slot is re-checked because the remaining vote count may have reached 0. That hides
        // the support button on all unsupported items, not only on the one just supported.
        _items.ForEach(gameObj =>
        {
            RefreshIsDone(gameObj, gameObj.RoleID);
        });
    }

    /// <summary>
    /// 设置分页当前页数
    /// </summary>
    /// <param name="curPage"></param>
    /// <param name="maxPage"></param>
    private void SetPageNum(int curPage, int maxPage)
    {
        // With at least one page, the next button shows only below the last page and the previous
        // button only above page 1. For example, page 1 of 3 hides previous and shows next. The
        // label renders as a bold current page and a colored total.
        if (maxPage > 0)
        {
            m_NoResultInfo1.gameObject.SetActive(false);

            if (curPage >= maxPage)
            {
                m_PageNextBtn.gameObject.SetActive(false);
            }
            else
            {
                m_PageNextBtn.gameObject.SetActive(true);
            }

            if (curPage <= 1)
            {
                m_PagePrevBtn.gameObject.SetActive(false);
            }
            else
            {
                m_PagePrevBtn.gameObject.SetActive(true);
            }
            m_PageLb.text = string.Format("[b]{0}[/b]/[8DACC8]{1}[-]", curPage, maxPage);
        }
        else
        {
            m_PagePrevBtn.gameObject.SetActive(false);
            m_PageNextBtn.gameObject.SetActive(false);
            m_NoResultInfo1.gameObject.SetActive(true);
            m_PageLb.text = string.Empty;
        }
    }

    /// <summary>
    /// 设置所有报名信息
    /// </summary>
    /// <param name="datas"></param>
    public void SetAllJoinItemInfos(List<MaiWangJoinRoleData> datas, bool isSearchResult = false)
    {
        // Only page lists are cached for later restoring by OnClearSearchBtnClick. An empty or
        // null search result shows a hint, and the grid is still cleared by hiding every slot.
        m_SearchNoRsultHintObj.SetActive(false);

        if (!isSearchResult)
        {
            _pageRoleDatasTmp = datas;
        }
        else if (datas == null || datas.Count <= 0)
        {
            Super.HintMainText(Localization.Get("STR_BUHAOYISIMEIYOU716"));
        }

        // Slots are filled in order, and slots beyond the list length are hidden. For example, 4
        // slots with 2 entries show slots 0 and 1 and hide 2 and 3.
        for (int i = 0; i < _items.Count; i++)
        {
            MaiWangJoinRoleData data = null;

            if (datas != null && datas.Count > i)
            {
                data = datas[i];
            }

            SetJoinItemInfo(_items[i], data);
        }

        m_AwardGrid.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// 设置报名的角色信息
    /// </summary>
    /// <param name="gameObj"></param>
    /// <param name="data"></param>
    private void SetJoinItemInfo(MaiWangRoleItem gameObj, MaiWangJoinRoleData data, bool resetPosition = false)
    {
        // A null entry hides the slot. Repositioning the grid is optional here because
        // SetAllJoinItemInfos repositions once after filling every slot.
        if (data == null)
        {
            gameObj.gameObject.SetActive(false);
            if (resetPosition) m_AwardGrid.GetComponent<UIGrid>().Reposition();
            return;
        }

        gameObj.gameObject.SetActive(true);

        gameObj.OpenID = data.OpenID;
        gameObj.RoleID = data.RoleID;
        // The handler is reassigned on every redraw, so a reused slot votes for its current
        // entry's TickID. Voting requires the player level to reach TouPiaoLv.
        gameObj.supportBtn.MouseLeftButtonUp = e =>
        {
            if(Global.Data.roleData.Level < _maiWangConfigVO.TouPiaoLv)
            {
                Super.HintMainText(string.Format(Localization.Get("STR_BAOHANYISHANGCAIKE415"), Global.SetLevel(_maiWangConfigVO.TouPiaoLv)));
                return;
            }
            MaiWangDataManager.RequestSupport(data.TickID);

        };


        gameObj.nameLb.text = data.RoleNameStr;
        gameObj.ShowLabel.text = data.AnnounceStr;
        gameObj.idLb.text = string.Format("ID:{0}", data.TickID);
        gameObj.CountLb.text = string.Format("{0}", data.TickNum);

        // Clears any running GIF and the old texture before the async load, so that a reused slot
        // does not keep showing the previous role's head.
        UniGifTexture existGif = gameObj.headIconImg.GetComponent<UniGifTexture>();
        if (existGif)
        {
            existGif.Stop();
        }

        gameObj.headIconImg.mainTexture = null;

        // Head loads are keyed by OpenID. OnRoleHeadImgLoadCallBack matches on that key, so
        // entries without an OpenID or an icon string stay blank.
        if (!string.IsNullOrEmpty(data.OpenID) && !string.IsNullOrEmpty(data.RoleHeadIconStr))
        {
            CacheImgManager.Instance.LoadImgItem(data.OpenID, data.RoleHeadIconStr, OnRoleHeadImgLoadCallBack);
        }

        RefreshIsDone(gameObj, data.RoleID);

        if (resetPosition) m_AwardGrid.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// An already supported role shows its done marker and no button. Otherwise the button shows
    /// only while RemindSupportTimes is above 0.
    /// </summary>
    private void RefreshIsDone(MaiWangRoleItem gameObj, int roleID)
    {
        bool isDone = false;

        if (this._maiWangInfoData.SupportRoleIDs != null)
        {
            isDone = this._maiWangInfoData.SupportRoleIDs.Contains(roleID);
        }

        if (isDone)
        {
            gameObj.DoneObj.SetActive(true);
            gameObj.supportBtn.gameObject.SetActive(false);
        }
        else
        {
            gameObj.DoneObj.SetActive(false);
            gameObj.supportBtn.gameObject.SetActive(RemindSupportTimes > 0);
        }
    }

    /// <summary>
    /// Applies a loaded head to every slot whose current OpenID matches the image ID. An image that
    /// arrives after its slot has moved to another role finds no match and is ignored.
    /// </summary>
    private void OnRoleHeadImgLoadCallBack(CacheImgManager.CacheImgItem imgItem)
    {
        for (int i = 0; i < _items.Count; i++)
        {
            if (string.Equals(_items[i].OpenID, imgItem.id))
            {
                var texture = _items[i].headIconImg;
                try
                {
                    switch (imgItem.imgType)
                    {
                        case CacheImgManager.CacheImgItem.ImgType.PNG:
                        case CacheImgManager.CacheImgItem.ImgType.JPG:
                            // A running GIF is stopped before a static image is set, so the
                            // animation cannot overwrite the new texture.
                            UniGifTexture existGif = texture.GetComponent<UniGifTexture>();
                            if (existGif)
                            {
                                existGif.Stop();
                            }
                            SetTexture(texture, imgItem.texture, false);
                            break;
                        case CacheImgManager.CacheImgItem.ImgType.GIF:
                            UniGifTexture uniGif =  texture.gameObject.AddMissingComponent<UniGifTexture>();
                            uniGif.rawImage = texture;
                            SetGifTexture(uniGif, imgItem.bytes);
                            break;
                    }
                }
                catch (Exception e)
                {
                    e.LogException();
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Holds the upper-body and lower-body animation names passed to TMAnimation.PlayAnimation.
    /// </summary>
    private class ActionName
    {
        public string upperAnimName;
        public string lowerAnimName;
    }
}

/// <summary>
/// Protobuf message with a result code and role data. The member numbers 1 and 2 are the wire tags,
/// so changing them breaks compatibility with data already encoded.
/// </summary>
[ProtoBuf.ProtoContract]
public class QiangMaiResultData
{
    [ProtoBuf.ProtoMember(1)]
    public int result;

    [ProtoBuf.ProtoMember(2)]
    public QiangMaiRoleData roleData;
}
