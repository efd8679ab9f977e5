/*
 * Runs a full-screen activity window where the player draws rewards from a prize pool and invites
 * platform friends, then claims a reward for each friend. Open checks whether the tab's activity
 * is live. If it is, Open hooks the friend-list callback and sends the activity requests;
 * OnUILoadFinish then binds the widgets and fills the friend pages. Data arrive by two routes: the
 * socket observer passes reward goods to ResponseActivityData, and the public SetData (also called
 * after each draw) updates counters, the prize pool and the friend rows. Friends show three to a
 * page, cycled by the refresh button, with row objects reused from a pool, and Close tears down
 * the icons, the wheel and the cached data.
 */
using System;
using System.Collections.Generic;
using Server.Data;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Msdk;
using AldaRix.Common;
using UnityEngine;

// 召回线：新回归玩家 界面
public class CallBackNewPlayerUILogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the activity's data reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // Each activity-info message is deserialized from offset 0 over its whole byte array, so
        // every reply replaces mActivityRspData rather than merging into it.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_ACTIVITY_GET_INFO, e => ResponseActivityData(DataHelperEx.BytesToObject<MsgMActivityRsp>(e.bytesData, 0, e.bytesData.Length)));
    }

    #region inset UI
	/// <summary>
	/// Each name must match an object name in the loaded UI; the names from n_inviteBtn down are
	/// looked up inside each cloned player row, not in the window itself.
	/// </summary>
	protected const string n_BtnGet = "BtnGet";
    protected const string n_refreshBtn = "refreshBtn";

	protected const string n_inviteNumLb = "inviteNumLb";
	protected const string n_reminTimesLb = "reminTimesLb";
    protected const string n_openTimeLb = "openTimeLb";

    protected const string n_HavePlayerObj = "HavePlayerObj";
    protected const string n_NoPlayerStateObj = "NoPlayerStateObj";
    protected const string n_PlayerItem = "PlayerItem";

    protected const string n_AwardGrid = "AwardGrid";

    protected const string n_PlayerGrid = "PlayerGrid";


    protected const string n_ActivityOpenObj = "ActivityOpenObj";
    protected const string n_ActivityCloseObj = "ActivityCloseObj";

    protected const string n_inviteBtn = "inviteBtn";
    protected const string n_getAwardBtn = "getAwardBtn";
    protected const string n_playerNameLabel = "playerNameLabel";
    protected const string n_playerLevelLabel = "playerLevelLabel";
    protected const string n_QinPengItemIcon = "QinPengItemIcon";
    protected const string n_inviteStateObj = "inviteStateObj";
    protected const string n_NotAwardObj = "NotAwardObj";
    protected const string n_CanAwardObj = "CanAwardObj";
    protected const string n_playerItemGrid = "playerItemGrid";

    protected TMButton m_BtnGet;
    protected TMButton m_refreshBtn;
    protected UILabel m_inviteNumLb;
    protected UILabel m_reminTimesLb;
    protected UILabel m_openTimeLb;

    protected GameObject m_HavePlayerObj;
    protected GameObject m_NoPlayerStateObj;
    protected GameObject m_PlayerItem;
    protected UIGrid m_AwardGrid;
    protected UIGrid m_PlayerGrid;
    protected GameObject m_ActivityOpenObj;
    protected GameObject m_ActivityCloseObj;

    #endregion

    /// <summary>
    /// Created lazily by DrawResult on the first draw that has more than one candidate, ticked by
    /// Update, and destroyed and nulled by Close.
    /// </summary>
    private LuckyWheel mLuckyWheel;
    /// <summary>
    /// A failed load closes the window at once; widget binding on success happens in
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

    public override void SetParam(object param)
    {
        base.SetParam(param);
        // SetParam must run before Open, because Open, OnUILoadFinish and the InviteAwardID
        // property all read mActivityTab.
        mActivityTab = param as MActivityTabItem;
    }




    /// <summary>
    /// 奖品数据池
    /// </summary>
    private ListView<LuckyWheelItem> mAwardItems = new ListView<LuckyWheelItem>();

    /// <summary>
    /// 玩家数据集显示列表
    /// </summary>
    private List<GameObject> mPlayerItemList = new List<GameObject>();

    /// <summary>
    /// 玩家数据池
    /// </summary>
    private List<PersonInfo> mPlayerDataPool = new List<PersonInfo>();

    /// <summary>
    /// 每页显示3个玩家数据
    /// </summary>
    private readonly int PLAYER_SHOWNUM_PERPAGE = 3;
    /// <summary>
    /// -1 means no page is shown yet, so the first NextPage computes (-1 + 1) % mMaxPage = 0 and
    /// shows the first page.
    /// </summary>
    private int mCurPage = -1;
    /// <summary>
    /// 最大页
    /// </summary>
    private int mMaxPage = 0;

    /// <summary>
    /// 召回活动数据
    /// </summary>
    private QWActivityUnit mActivityData;

    /// <summary>
    /// 当前活动页的tab数据
    /// </summary>
    private MActivityTabItem mActivityTab;

    /// <summary>
    /// 全部召回活动数据
    /// </summary>
    private MsgMActivityRsp mActivityRspData;

    /// <summary>
    /// Parsed lazily from the first comma-separated field of the tab's Param, so "5,3" gives 5. A
    /// failed TryParse writes 0, which is not below zero, so parsing is not retried.
    /// </summary>
    private int _inviteAwardID = -1; //-1表示没有初始化成功
    public int InviteAwardID
    {
        get
        {
            if (_inviteAwardID < 0)
            {
                if (!int.TryParse(mActivityTab.Param.Split(',')[0], out _inviteAwardID))
                {
                    MUDebug.LogError("解析 ActivityData 失败");
                }
            }
            return _inviteAwardID;
        }
    }

    /// <summary>
    /// Reads the second comma-separated field, so "5,3" gives 3; a Param with no comma makes index
    /// 1 throw.
    /// </summary>
    public int _inviteAwardMaxCount = -1;
    public int InviteAwardMaxCount
    {
        get
        {
            if (_inviteAwardMaxCount < 0)
            {
                if (!int.TryParse(mActivityTab.Param.Split(',')[1], out _inviteAwardMaxCount))
                {
                    MUDebug.LogError("解析 ActivityData 失败");
                }
            }
            return _inviteAwardMaxCount;
        }
    }

    public int _inviteDeadLineDay = -1;
    public int InviteDeadLineDay
    {
        get
        {
            if (_inviteDeadLineDay < 0)
            {
                if (!int.TryParse(mActivityTab.Param.Split(',')[1], out _inviteDeadLineDay))
                {
                    MUDebug.LogError("解析 ActivityData 失败");
                }
            }
            return _inviteDeadLineDay;
        }
    }


    /// <summary>
    /// Returns null when the reply or its goods map is missing, and also for an unknown award id,
    /// because TryGetValue leaves listData null; that last case is logged.
    /// </summary>
    public List<GoodsData> InviteGoodsDataList(MsgMActivityRsp rsp, int inviteAwardID)
    {
        if (rsp == null || rsp.m_awardsGoods == null)
        {
            return null;
        }
        List<GoodsData> listData = null;
        if (!rsp.m_awardsGoods.TryGetValue(inviteAwardID, out listData))
        {
            MUDebug.LogError("MsgMActivityRsp不存在的奖励数据：inviteAwardID = " + inviteAwardID);
        }
        return listData;
    }

    private void OnBtnGetClick(GameObject go)
    {
        // The draw result returns through DrawResult, which disables this button until
        // onDrawFinish runs.
        CallBackActivityDataManager.RequestNewDraw();
    }

    private void OnrefreshBtnClick(GameObject go)
    {
        // Cycles to the next page of friends and wraps to the first page after the last.
        NextPage();
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_CallBackNewPlayerUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    private bool isActivityOpen = true;
    public override void Open()
    {
        if (isOpen())
            Close();

        base.Open();
        // The open state is read before the UI loads; when the activity is closed, no requests are
        // sent and OnUILoadFinish shows only the closed panel.
        isActivityOpen = ActivityTabData.IsOpen(mActivityTab);
        if (isActivityOpen)
        {
            // The friend query, the activity-info request (answered through the observer) and the
            // data request all go out before the UI loads. The friend callback therefore routes to
            // RefreshPlatformPlayerData, which OnUILoadFinish also calls to show whatever
            // ShareManager already holds.
            ShareManager.OnPlatServerDataCallBack = RefreshPlatformPlayerData;
            WGPlatformUnity.MsdkGetFriendsInfo();
            GameInstance.Game.CMD_SPR_ACTIVITY_GET_INFO(mActivityTab.ActID);
            CallBackActivityDataManager.RequestActivityData();
        }
        LoadUIByPath(UIConst.UI_CallBackNewPlayerUI);
        OpenForm();
    }

    public override void Close()
    {
        // Running coroutines are stopped before the items they may touch are destroyed.
        if (aTmUIPanel != null)
            aTmUIPanel.StopAllCoroutines();

        // Each award item is destroyed, its slot nulled and the list cleared, so the next
        // SetAwardDataPool builds fresh icons.
        for (int i = 0; i < mAwardItems.Count; ++i)
        {
            mAwardItems[i].Destroy();
            mAwardItems[i] = null;
        }
        mAwardItems.Clear();

        if (mLuckyWheel != null)
        {
            mLuckyWheel.Destroy();
            mLuckyWheel = null;
        }

        // The pool reference is dropped and SetPlayerDataPool assigns a new one before use; row
        // objects are only removed from mPlayerItemList here, not destroyed.
        if (mPlayerDataPool != null)
        {
            mPlayerDataPool.Clear();
            mPlayerDataPool = null;
        }

        if (mPlayerItemList != null)
        {
            mPlayerItemList.Clear();
        }

        mActivityData = null;
        mActivityTab = null;
        mActivityRspData = null;
        base.Close();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_BtnGet = GetTMButton(n_BtnGet);
        m_refreshBtn = GetTMButton(n_refreshBtn);
        m_inviteNumLb = GetLabel(n_inviteNumLb);
        m_reminTimesLb = GetLabel(n_reminTimesLb);
        m_openTimeLb = GetLabel(n_openTimeLb);

        m_HavePlayerObj = GetGameObject(n_HavePlayerObj);
        m_NoPlayerStateObj = GetGameObject(n_NoPlayerStateObj);
        m_PlayerItem = GetGameObject(n_PlayerItem);
        m_AwardGrid = GetGrid(n_AwardGrid);
        m_PlayerGrid = GetGrid(n_PlayerGrid);
        m_ActivityOpenObj = GetGameObject(n_ActivityOpenObj);
        m_ActivityCloseObj = GetGameObject(n_ActivityCloseObj);

        // Handlers are assigned with =, so loading again replaces them instead of stacking them.
        m_BtnGet.MouseLeftButtonUp = OnBtnGetClick;
        m_refreshBtn.MouseLeftButtonUp = OnrefreshBtnClick;

        //标签页的时间不起作用，现在用动态文本（如果是活动的话）
        m_openTimeLb.text = string.Format(Localization.Get("STR_HUODONGSHIJIAN324"), mActivityTab.FromDate.ToString(Localization.Get("STR_NIANYUERI6780")), mActivityTab.ToDate.ToString(Localization.Get("STR_NIANYUERI6780")));
        // Friend rows are filled only for a live activity, and SetActivityIsOpen then picks the
        // open or the closed panel.
        if (isActivityOpen)
        {
            RefreshPlatformPlayerData();
        }
        SetActivityIsOpen(isActivityOpen);
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        // The wheel animation advances only through this window's update ticks and stops once
        // Close nulls it.
        if (mLuckyWheel != null)
        {
            mLuckyWheel.Update(deltaTime);
        }
    }


    public void SetActivityIsOpen(bool isOpen)
    {
        m_ActivityOpenObj.SetActive(isOpen);
        m_ActivityCloseObj.SetActive(!isOpen);
    }

    public void RefreshPlatformPlayerData()
    {
        // Ignores friend-list callbacks that arrive after the window closed.
        if (!isOpen()) return;
        List<PersonInfo> platList = null;
        // With no relation data, platList stays null; GetUserList filters for new players and
        // SetPlayerDataPool shows the empty state for a null or empty result.
        if (ShareManager.MyRelation != null)
        {
            platList = ShareManager.MyRelation.persons;
        }
        List<PersonInfo> goodList = CallBackActivityDataManager.GetUserList(platList,CallBackActivityDataManager.PlayerType.New);
        SetPlayerDataPool(goodList);
    }

    /// <summary>
    /// 更新奖品数据池
    /// </summary>
    /// <param name="awardGoodsList"></param>
    void SetAwardDataPool(List<ReturnAwardItem> awardGoodsList)
    {

        // Every existing item is hidden first, so items beyond a shorter new pool stay hidden.
        for (int i = 0; i < mAwardItems.Count; ++i)
        {
            mAwardItems[i].SetActive(false);
        }

        for (int i = 0; i < awardGoodsList.Count; ++i)
        {
            LuckyWheelItem item = null;
            // Items are reused by index; a new icon is parented to the i-th child of AwardGrid, so
            // the grid needs at least as many children as pool entries.
            if (mAwardItems.Count > i)
            {
                item = mAwardItems[i];
            }
            else
            {
                var gi = GoodIconManager.GetGoodsIcon();
                gi.SetPartent(m_AwardGrid.GetChild(i));
                gi.OnMouseButtonUp = delegate (GameObject s)
                {
                    TMTools.ShowTip(gi, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, gi.goodsData);
                };
                item = new LuckyWheelItem(gi);
                mAwardItems.Add(item);
            }
            item.SetActive(true);
            item.SetAward(awardGoodsList[i].AwardGoods);

            // Claimed entries are marked done and all others reset, which clears marks left on
            // reused items from an earlier refresh.
            if (awardGoodsList[i].State == (int)ReturnAwardState.AWARD_STATE_GOT)
            {
                item.SetRewardDone();
            }
            else
            {
                item.Reset();
            }
        }
    }

    //抽奖的动画随机（动画停留时间随机）
    public void DrawResult(int rewardIdx)
    {
        // Disabled until onDrawFinish, so no second draw can start while the wheel spins.
        m_BtnGet.isEnabled = false;
        ListView<IDrawRewardItem> rewardItems = new ListView<IDrawRewardItem>();

        // gotIndex collects the positions of pool entries already claimed; these are left off the
        // wheel.
        List<int> gotIndex = new List<int>();

            for (int i = 0; i < mActivityData.NewInviteData.AwardPool.Count; i++)
            {
                if (mActivityData.NewInviteData.AwardPool[i].State == (int)ReturnAwardState.AWARD_STATE_GOT)
                {
                    gotIndex.Add(i);
                }
            }


        int selected = -1;
        int selectedIdx =rewardIdx;

        // The wheel receives only unclaimed items, and selectedIdx drops by one for each claimed
        // item before rewardIdx so it indexes the compact list. For example, with a pool of 6,
        // claimed {1,3} and rewardIdx 4, the candidates are 0,2,4,5 and selectedIdx is 2, which is
        // item 4.
        for (int i = 0; i < mAwardItems.Count; i++)
        {
            if(!gotIndex.Contains(i))
            {
                if (selected < 0)
                {
                    selected = i;
                }
                rewardItems.Add(mAwardItems[i]);
            }
            else
            {
                if(i<rewardIdx)
                {
                    selectedIdx--;
                }
            }
        }
        
        // With one or no candidate there is nothing to animate, so the result finishes at once
        // using rewardIdx into the full list.
        if (rewardItems.Count > 1)
        {
            if (mLuckyWheel == null)
            {
                mLuckyWheel = new LuckyWheel();
            }
            
            mLuckyWheel.InitData(rewardItems);
            mLuckyWheel.Draw(0f, 100f, 1f, 1f, 0, selectedIdx, 0.5f);
            // The finish callback is set before Start so it is in place when the wheel stops.
            mLuckyWheel.OnFinished = (item) => { onDrawFinish(item); };
            mLuckyWheel.Start();
        }
        else
        {
            onDrawFinish(mAwardItems[rewardIdx]);
        }
    }

    private void onDrawFinish(IDrawRewardItem rewardItem)
    {
        // Re-enables drawing and marks the won item with the check sprite.
        m_BtnGet.isEnabled = true;
        GoodsIcon gi = rewardItem.GetGoodsIcon();
        gi.SetSelectSprite(true, GoodsIcon.GoodsIconSelectType.DuiGou);
        rewardItem.SetSelectState(true, true);
        

        // Won goods are queued to the shared award tips and the tips window opened; afterwards
        // SetData rebuilds the pool states from the manager's activity data but leaves the friend
        // rows alone.
        List<GoodsData> dataList = rewardItem.GetRewardList();
        if (dataList != null && dataList.Count > 0)
        {
            NotifyMsgWithGoodsData data = new NotifyMsgWithGoodsData();
            data.goodsDataList = dataList;
            PlayZone.GetInstance().AwardTipsDatas.Add(data);
            PlayZone.GetInstance().OpenAwardTipsWindow();
        }
        else
        {
            MUDebug.LogError("抽奖结果失败，没有对应的奖励数据");
        }

        // 重刷新前清理抽奖转盘自身的显示效果
        SetData(CallBackActivityDataManager.ActivityData, true, false);
    }

    /// <summary>
    /// 更新玩家数据池
    /// </summary>
    /// <param name="playerDataPool"></param>
    public void SetPlayerDataPool(List<PersonInfo> playerDataPool)
    {
        // The list is kept by reference, so the RemoveAll below changes the caller's list.
        mPlayerDataPool = playerDataPool;

        if (mPlayerDataPool == null || mPlayerDataPool.Count <= 0)
        {
            m_NoPlayerStateObj.SetActive(true);
            m_HavePlayerObj.SetActive(false);
        }
        else
        {
            // Null entries and the current user's own openId are removed before paging.
            mPlayerDataPool.RemoveAll(
                p => p == null || string.Equals(p.openId, Global.Data.UserID)
            );

            // Paging restarts at the first page on every new pool. Max page is a ceiling division:
            // 7 friends give 7 / 3 + 1 = 3 pages, and 6 give 2.
            m_NoPlayerStateObj.SetActive(false);
            m_HavePlayerObj.SetActive(true);

            // 每次进来重头开始轮询
            ResetPage();

            // 计算最大页数
            if (mPlayerDataPool.Count % PLAYER_SHOWNUM_PERPAGE == 0)
            {
                mMaxPage = mPlayerDataPool.Count / PLAYER_SHOWNUM_PERPAGE;
            }
            else
            {
                mMaxPage = mPlayerDataPool.Count / PLAYER_SHOWNUM_PERPAGE + 1;
            }

            NextPage();
        }
    }

    /// <summary>
    /// 显示玩家
    /// </summary>
    public void RefreshShowPlayerItems()
    {
        // Only visible rows are re-rendered, each from the PersonInfo that SetPlayerItemData
        // stored on it.
        for (int i = 0; i < mPlayerItemList.Count; i++)
        {
            if (mPlayerItemList[i].activeSelf)
            {
                var pInfo = Global.GetParamOb<PersonInfo>( mPlayerItemList[i]   );
                SetPlayerItemData(mPlayerItemList[i], pInfo);
            }
        }
    }

    /// <summary>
    /// 刷新所有玩家
    /// </summary>
    void RefreshItemAward()
    {
        // After a new activity-info reply, only the reward part of each visible row is refreshed.
        for (int i = 0; i < mPlayerItemList.Count; i++)
        {
            if (mPlayerItemList[i].activeSelf)
            {
                var pInfo = Global.GetParamOb<PersonInfo>(mPlayerItemList[i]);
                RefreshInviteAwardState(mPlayerItemList[i]);
            }
        }
    }

    /// <summary>
    /// 重置轮询显示状态
    /// </summary>
    void ResetPage()
    {
        mCurPage = -1;
    }


    /// <summary>
    /// 下一页
    /// </summary>
    void NextPage()
    {
        // With no pages, nothing is shown or changed.
        if (mMaxPage <= 0)
        {
            return;
        }
        // With a single page, (0 + 1) % 1 = 0 equals the current page, so the refresh button does
        // nothing after the first show.
        int nextPage = (mCurPage + 1) % mMaxPage;
        if (nextPage == mCurPage)
        {
            return; //没有有多余的数据可显示
        }
        mCurPage = nextPage;
        int showNum = 0; // 当数据逐步删除的时候，需要每页显示的数量为最大3，和当前数据池中最多的剩余数了（两者之间影错变化）
        // The last page may be partial. With 7 friends, page 2 gets 7 % 3 = 1 entry, taken by
        // GetRange(6, 1); a remainder of 0 means a full page of 3.
        if (mCurPage == mMaxPage - 1)
        {
            // 最后一页显示可能小于
            int remainNum = mPlayerDataPool.Count % PLAYER_SHOWNUM_PERPAGE;
            showNum = remainNum != 0 ? remainNum : PLAYER_SHOWNUM_PERPAGE;
        }
        else
        {
            showNum = PLAYER_SHOWNUM_PERPAGE;
        }
        List<PersonInfo> roleList = mPlayerDataPool.GetRange(mCurPage * PLAYER_SHOWNUM_PERPAGE, showNum);
        ShowPlayerList(roleList);
    }

    /// <summary>
    /// 显示玩家列表
    /// </summary>
    /// <param name="roleList"></param>
    void ShowPlayerList(List<PersonInfo> roleList)
    {
        // All rows are hidden first; GetOrCreatePlayerItem then reactivates the first inactive
        // ones in order, so rows are reused before new ones are cloned.
        for (int i = 0; i < mPlayerItemList.Count; i++)
        {
            // player list 每次从官方拿好友好好全部好友
            mPlayerItemList[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < roleList.Count; i++)
        {
            // 如果活动结束服务器会返回该活动数据验证为false，界面会关闭，这里不需要判断。
            GameObject playerItemGo = GetOrCreatePlayerItem();
            SetPlayerItemData(playerItemGo, roleList[i]);
        }
    }

    /// <summary>
    /// 获取玩家展示子项，没有则创建
    /// </summary>
    /// <returns></returns>
    GameObject GetOrCreatePlayerItem()
    {
        GameObject PlayerItemGo = null;
        for (int i = 0; i < mPlayerItemList.Count; i++)
        {
            if (!mPlayerItemList[i].activeSelf)
            {
                PlayerItemGo = mPlayerItemList[i];
                break;
            }
        }

        // Unity's GameObject bool test treats a null reference as false, so a new row is cloned
        // only when no hidden row is free.
        if (!PlayerItemGo)
        {
            PlayerItemGo = CreateItem();
            mPlayerItemList.Add(PlayerItemGo);
        }

        PlayerItemGo.SetActive(true);
        // The grid is told to lay out again on its next update after a row becomes visible.
        m_PlayerGrid.repositionNow = true;
        return PlayerItemGo;
    }

    /// <summary>
    /// 创建子项
    /// </summary>
    /// <returns></returns>
    GameObject CreateItem()
    {
        // Each row is a clone of the m_PlayerItem template, added under the player grid.
        GameObject itemGo = NGUITools.AddChild(m_PlayerGrid.gameObject, m_PlayerItem);
        m_PlayerGrid.repositionNow = true;
        return itemGo;
    }

    void SetPlayerItemData(GameObject itemGo, PersonInfo personInfo)
    {
        // The person is stored on the row first, because RefreshInviteAwardState and
        // RefreshInviteSate read its openId back from it.
        Global.SetParamOb<PersonInfo>(itemGo, personInfo);
        UILabel playerNameLabel = null, playerLevelLabel = null;
        UITexture playerHeadIconTexture = null;
        UIGrid inviteAwardGrid = null;
        TMButton inviteBtn = null, getAwardBtn = null;
        GameObject inviteStateObj = null, notAwardObj = null, canAwardObj = null;

        playerNameLabel = GetLabel(n_playerNameLabel, itemGo);
        playerLevelLabel = GetLabel(n_playerLevelLabel, itemGo);
        playerHeadIconTexture = GetUITexture(n_QinPengItemIcon, itemGo);
        inviteAwardGrid = GetGrid(n_playerItemGrid, itemGo);
        inviteBtn = GetTMButton(n_inviteBtn, itemGo);
        getAwardBtn = GetTMButton(n_getAwardBtn, itemGo);
        inviteStateObj = GetGameObject(n_inviteStateObj, itemGo);
        notAwardObj = GetGameObject(n_NotAwardObj, itemGo);
        canAwardObj = GetGameObject(n_CanAwardObj, itemGo);

        var type = ShareManager.GetPlatformType();
        var os = ShareManager.GetOSType();
        playerNameLabel.text = personInfo.nickName;
        playerLevelLabel.text = string.Empty;

        // Handlers are replaced on every fill, and the friend's openId is stored on each button so
        // the click handlers know which friend was pressed.
        inviteBtn.MouseLeftButtonUp = OnInviteBtnClick;
        getAwardBtn.MouseLeftButtonUp = OnGetAwardBtnClick;
        Global.SetParamOb<string>(inviteBtn.gameObject, personInfo.openId);
        Global.SetParamOb<string>(getAwardBtn.gameObject, personInfo.openId);

        // 显示头像数据
        SetHeadIconTex(playerHeadIconTexture.gameObject, Occupation.Archer, personInfo.openId, personInfo.pictureLarge);

        //奖励显示部分
        RefreshInviteAwardState(itemGo);

        //邀请成功
        RefreshInviteSate(itemGo);
    }

    /// <summary>
    /// 设置玩家领奖状态
    /// </summary>
    /// <param name="itemGo"></param>
    void RefreshInviteAwardState(GameObject itemGo)
    {
        UIGrid inviteAwardGrid = null;
        inviteAwardGrid = GetGrid(n_playerItemGrid, itemGo);

        // Goods come from the latest activity-info reply; before that reply arrives the list is
        // null and the row's reward grid is cleared.
        List<GoodsData> goodsList = InviteGoodsDataList(mActivityRspData,InviteAwardID);

        if (goodsList == null || goodsList.Count < 0)
        {
            inviteAwardGrid.Clear();
            return;
        }

        string openid = Global.GetParamOb<PersonInfo>(itemGo).openId;
        // The claim state is looked up by openId in the manager's activity data for a new-player
        // invite.
        ReturnAwardState state = CallBackActivityDataManager.GetAwardItemState(CallBackActivityDataManager.ActivityData,openid,ReturnInvitePlayerType.INVITE_PLAYER_NEW);

        for (int i = 0; i < goodsList.Count; i++)
        {
            GoodsIcon gi= null;
            // Existing GoodsIcon children are reused by index, and an icon is created only where
            // none exists.
            if (i < inviteAwardGrid.transform.childCount)
            {
                gi = inviteAwardGrid.transform.GetChild(i).GetComponent<GoodsIcon>();
            }

            if (!gi)
            {
                gi = GetGoodsIcon(goodsList[i]);
                gi.SetPartent(inviteAwardGrid.transform);
                gi.OnMouseButtonUp = delegate (GameObject s)
                {
                    TMTools.ShowTip(gi, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, gi.goodsData);
                };
            }

            // Claimed rewards show the check sprite; every other state shows the plain frame.
            if (state == ReturnAwardState.AWARD_STATE_GOT)
            {
                gi.SetSelectSprite(true, GoodsIcon.GoodsIconSelectType.DuiGou);
            }
            else
            {
                gi.SetSelectSprite(false, GoodsIcon.GoodsIconSelectType.Kuang);
            }
        }

        //更新领取领取按钮是否可点击
        GameObject notAwardObj = null, canAwardObj = null;
        notAwardObj = GetGameObject(n_NotAwardObj, itemGo);
        canAwardObj = GetGameObject(n_CanAwardObj, itemGo);

        // The claimable overlay shows only in the can-get state, and the not-claimable overlay
        // shows in every other state.
        bool isCanGetAward = (state == ReturnAwardState.AWARD_STATE_CANGET);

        notAwardObj.SetActive(!isCanGetAward);
        canAwardObj.SetActive(isCanGetAward);


        inviteAwardGrid.repositionNow = true;
    }

    /// <summary>
    /// 设置玩家邀请状态
    /// </summary>
    /// <param name="itemGo"></param>
    void RefreshInviteSate(GameObject itemGo)
    {
        GameObject inviteStateObj = null;
        TMButton inviteBtn = null, getAwardBtn = null;
        inviteBtn = GetTMButton(n_inviteBtn, itemGo);
        getAwardBtn = GetTMButton(n_getAwardBtn, itemGo);
        inviteStateObj = GetGameObject(n_inviteStateObj, itemGo);
        string openid = Global.GetParamOb<PersonInfo>(itemGo).openId;
        ReturnInviteState state = CallBackActivityDataManager.GetInviteState(CallBackActivityDataManager.ActivityData,openid, ReturnInvitePlayerType.INVITE_PLAYER_NEW);

        // The not-invited case leaves the label unchanged because the state object is hidden below
        // in that case.
        switch (state)
        {
            case ReturnInviteState.INVITE_STATE_NOT_INVITED: /* 未邀请不作处理 */
                break;
            case ReturnInviteState.INVITE_STATE_INVITING:
                var inviteingLabel = inviteStateObj.GetComponentInChildren<UILabel>();
                inviteingLabel.text = Localization.Get("STR_YAOQINGZHONG13");
                break;
            case ReturnInviteState.INVITE_STATE_FINISH:
                var inviteFinishLabel = inviteStateObj.GetComponentInChildren<UILabel>();
                inviteFinishLabel.text = Localization.Get("STR_YAOQINGCHENGGONG325");
                break;
        }

        // The invite button shows only for friends not yet invited; the state label shows while an
        // invite is pending or finished.
        inviteBtn.gameObject.SetActive(state == ReturnInviteState.INVITE_STATE_NOT_INVITED? true:false);
        inviteStateObj.SetActive((state == ReturnInviteState.INVITE_STATE_INVITING || state == ReturnInviteState.INVITE_STATE_FINISH));
    }


    /// <summary>
    /// 玩家邀请按钮
    /// </summary>
    /// <param name="go"></param>
    void OnInviteBtnClick(GameObject go)
    {
        // The openId was stored on this button by SetPlayerItemData.
        string openid = Global.GetParamOb<string>(go);
        CallBackActivityDataManager.RequestNewInvite(openid);
    }

    /// <summary>
    /// 玩家领取邀请奖励按钮
    /// </summary>
    /// <param name="go"></param>
    void OnGetAwardBtnClick(GameObject go)
    {
        string openid = Global.GetParamOb<string>(go);
        CallBackActivityDataManager.RequestNewGetAward(openid);
    }


    public void SetData(QWActivityUnit data,bool forceRefresh = true,bool refreshPlayer = true)
    {
        // Shows the open panel unconditionally, whatever the tab's open state was.
        SetActivityIsOpen(true);

        mActivityData = data;
        int friendCount = 0;
        // Only friends in the finished state are counted; entries in states finish, inviting and
        // finish give 2.
        if (data.NewInviteData.FriendList != null)
        {
            for (int i = 0; i < data.NewInviteData.FriendList.Count; i++)
            {
                if (data.NewInviteData.FriendList[i].State == (int)ReturnInviteState.INVITE_STATE_FINISH)
                {
                    friendCount++;
                }
            }
        }
        m_inviteNumLb.text = string.Format(Localization.Get("STR_WOYICHENGGONGYAOQING326"), friendCount);
        m_reminTimesLb.text = string.Format(Localization.Get("STR_SHENGYUCHOUJIANGCISHU327"), data.NewInviteData.LeftDrawAwardCount);

        //奖池数据
        if (forceRefresh)
        {
            // With forceRefresh false the pool icons are left untouched, as happens right after a
            // draw.
            SetAwardDataPool(data.NewInviteData.AwardPool);
        }//被抽奖中不会更新
        //玩家数据
        if (refreshPlayer)
        {
            // Visible friend rows are re-rendered against the new activity data.
            RefreshShowPlayerItems();
        }
    }


    public void ResponseActivityData(MsgMActivityRsp vActivityData)
    {

        // An empty or incomplete reply is logged and ignored, so the previous reward data stay in
        // use.
        if (vActivityData == null || vActivityData.m_awardsGoods == null)
        {
            MUDebug.LogError("服务器传输数据错误");
            return;
        }

        mActivityRspData = vActivityData;
        // Only the reward grids and claim buttons of visible rows depend on this reply, so only
        // those are refreshed.
        RefreshItemAward();
    }
}
