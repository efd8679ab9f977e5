/*
 * Runs the daily charge rebate window. Open looks up the activity row, asks the server for
 * activity info and loads the form. The registered observer decodes each reply and passes it
 * through ResponseActivityData into SetData, which fills the labels, award slots and progress
 * slider and chooses between the claim and recharge buttons. Update polls RefreshIntervalTime so
 * the data is requested again after the calendar day changes. ActivityTabVo, set in Open, is used
 * by Close, SetData and the claim request, and SetData writes into awardObjList, which
 * OnUILoadFinish fills.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 每日返利界面逻辑
/// </summary>
public class DailyChargeRebateUILogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the activity's data reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // Every reply to the activity info command is decoded from its whole byte payload and goes
        // through ResponseActivityData, which checks it before SetData.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_ACTIVITY_GET_INFO, e => ResponseActivityData(DataHelperEx.BytesToObject<Server.Data.MsgMActivityRsp>(e.bytesData, 0, e.bytesData.Length)));
    }



    /// <summary>
    /// Child object names looked up in the loaded prefab; they must match the prefab's node names.
    /// </summary>
    protected const string n_BtnGet = "BtnGet";
    protected const string n_BtnClose = "BtnClose";
    protected const string n_totalChargeLb = "totalChargeLb";
    protected const string n_huoDongTimeLb = "huoDongTimeLb";
    protected const string n_chargeNumLb = "chargeNumLb";
    protected const string n_Charging_Btn = "Charging_Btn";
    protected const string n_AwardList = "AwardList";
    protected const string n_TMSlider = "TMSlider";
    protected const string n_boxSp = "boxSp";
    protected const string n_dayLb = "dayLb";
    protected const string n_selectSp = "selectSp";
    protected const string n_canGetEff = "canGetEff";//领取按钮的特效

    protected TMButton m_BtnGet;//领取按钮
    protected TMButton m_BtnClose; //关闭按钮
    protected UILabel m_totalChargeLb;//累计充值数目
    protected UILabel m_huoDongTimeLb;//活动发布时间
    protected UILabel m_chargeNumLb;//今日已充值数
    protected GameObject m_Charging_Btn;//充值按钮
    protected GameObject m_AwardList;//奖励按钮List父节点
    protected TMSlider m_TMSlider; //进度条

    /// <summary>
    /// 按钮百分比坐标点
    /// </summary>
    private float[] percentPoint = new float[] { 0f, 0.25f, 0.5f, 0.75f, 1f };

    /// <summary>
    /// 每日返利活动数据
    /// </summary>
    private MActivityTabItem ActivityTabVo;
    /// <summary>
    /// 每日返利活动数据
    /// </summary>
    private MsgMActivityRsp ActivityData;

    /// <summary>
    /// Set on every request; RefreshIntervalTime compares its calendar date with today's to detect
    /// a day change.
    /// </summary>
    private DateTime lastRequestTime = new DateTime();

    /// <summary>
    /// Ids of today's achievements in the can-get state, cleared and rebuilt on every SetData and
    /// sent together by the claim button.
    /// </summary>
    private List<int> canGetAwardIds = new List<int>();

    /// <summary>
    /// Award slot objects in child order; the i-th matching daily entry in SetData is drawn into
    /// slot i.
    /// </summary>
    private List<GameObject> awardObjList;//记录奖励List


    public DailyChargeRebateUILogic()
    {

    }
    //领取每日返利奖励
    private void OnBtnGetClick(GameObject go)
    {
        // No claim request is sent unless the player is in the game.
        if (Global.Data.PlayGame == false)
        {
            return;
        }
        MsgMActivityAwardsReq req = new MsgMActivityAwardsReq();
        req.m_Id = ActivityTabVo.ActID;
        // Carries every id SetData found claimable, so all open rewards are claimed in one
        // request.
        req.m_achiementIds = canGetAwardIds;//全部领取
        byte[] data = DataHelperEx.ObjectToBytes<MsgMActivityAwardsReq>(req);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_ACTIVITY_AWARDS, data);
    }

    //关闭
    private void OnBtnCloseClick(GameObject go)
    {
        this.Close();
    }

    /// <summary>
    /// UI类型ID
    /// </summary>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_DailyChargeRebate;
    }

    /// <summary>
    /// UI层次
    /// </summary>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// 打开
    /// </summary>
    public override void Open()
    {
        // Reopening an open window closes it first, which also unregisters the red-point handler
        // before OnUILoadFinish registers it again.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        // ActivityTabVo must be set here before the request and before Close, SetData or a claim
        // read it.
        ActivityTabVo = ActivityTabData.GetDataByUIID(730);
        RequestActivityData(ActivityTabVo);
        lastRequestTime = Global.GetCorrectDateTime();
        LoadUIByPath(UIConst.UI_DailyChargeReset_Path);
        OpenForm();
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public override void Close()
    {
        // Coroutines are stopped only when the panel exists.
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        // Undoes the registration made in OnUILoadFinish; both use the same red-point key from
        // ActivityTabVo.
        ActivityTipManager.UnRegActivityTipItem(ActivityTabVo.RedPoint, DailyChargeRebateTipHandler);
        base.Close();
    }

    /// <summary>
    /// UI初始化
    /// </summary>
    /// <param name="bSuccess"></param>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (bSuccess == false)
        {
            Close();
            return;
        }
        this.m_BtnGet = this.GetTMButton(n_BtnGet);
        this.m_BtnClose = this.GetTMButton(n_BtnClose);
        this.m_totalChargeLb = this.GetLabel(n_totalChargeLb);
        this.m_huoDongTimeLb = this.GetLabel(n_huoDongTimeLb);
        this.m_chargeNumLb = this.GetLabel(n_chargeNumLb);
        this.m_Charging_Btn = this.GetGameObject(n_Charging_Btn);
        this.m_AwardList = this.GetGameObject(n_AwardList);
        this.m_TMSlider = this.GetTMSlider(n_TMSlider);

        this.m_BtnGet.MouseLeftButtonUp = OnBtnGetClick;
        this.m_BtnClose.MouseLeftButtonUp = OnBtnCloseClick;
        UIEventListener.Get(m_Charging_Btn).onClick = (e =>
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChongZhi);
        });
    }

    /// <summary>
    /// UI加载完成
    /// </summary>
    /// <param name="bSuccess"></param>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Slots are collected in child order, which fixes which slot each tier of the day is drawn
        // into.
        awardObjList = new List<GameObject>();
        //获取全部奖励物品
        for (int i = 0, imax = m_AwardList.transform.childCount; i < imax; i++)
        {
            Transform item = m_AwardList.transform.GetChild(i);
            awardObjList.Add(item.gameObject);
        }
        // Registered only after the UI has loaded, because the handler reaches into m_BtnGet.
        ActivityTipManager.RegActivityTipItem(ActivityTabVo.RedPoint, DailyChargeRebateTipHandler);
    }

    /// <summary>
    ///  刷新每帧
    /// </summary>
    /// <param name="deltaTime"></param>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        // Runs the daily re-request check on every frame.
        RefreshIntervalTime();
    }

    /// <summary>
    /// 间隔几秒请求数据
    /// </summary>
    private void RefreshIntervalTime()
    {
        // Nothing is polled until the first valid reply has arrived.
        if (ActivityData == null)
            return;
        DateTime activieEndDate = ActivityData.m_activity.m_endDate;
        DateTime nowDate = Global.GetCorrectDateTime();
        // Polling stops once the activity end date has passed.
        if (activieEndDate > nowDate)
        {
            // The check runs only on every 100th frame.
            if (Time.frameCount % 100 == 0)
            {
                // intervalSec holds whole calendar days between the dates, not seconds: a request
                // at 23:59 on day 3 and a check at 00:01 on day 4 give 1.
                int intervalSec = (nowDate.Date - lastRequestTime.Date).Days;
                // Requests again only when the seconds of the minute are past 5; the request
                // resets lastRequestTime, so the day difference drops to 0 and no more requests go
                // out that day.
                if (intervalSec > 0 && nowDate.Second > 5)
                {
                    RequestActivityData(ActivityTabVo);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the whole view from a reply: today's tiers, claimable ids, slider and buttons. It
    /// needs ActivityTabVo and awardObjList to be set.
    /// </summary>
    public void SetData(MsgMActivityRsp vActivityData)
    {
        ActivityData = vActivityData;
        //重置奖励数组
        canGetAwardIds.Clear();
        //系统时间
        DateTime nowDate = Global.GetCorrectDateTime();
        DateTime zeroServerDate = ActivityData.m_activity.m_beginDate;
        // Begin date is cut to midnight; the next line then takes the ceiling of days since then.
        // For a begin of Jan 1 10:00 and now Jan 3 08:00, that is 2.33 days, so curOpenDay is 3,
        // while exactly Jan 3 00:00 gives day 2.
        zeroServerDate = new DateTime(zeroServerDate.Year, zeroServerDate.Month, zeroServerDate.Day);
        //当前是开服第几天
        int curOpenDay = Mathf.CeilToInt((float)(nowDate - zeroServerDate).TotalDays);
        DateTime actEndDate = ActivityData.m_activity.m_endDate;
        int totalCharge = 0;
        // Counts how many of today's thresholds the charge strictly exceeds; it picks the slider
        // segment.
        int flagIds = 0;

        // The date range is shown unless the first field of Param, split on '|', equals "True"
        // ignoring case; an empty Param also shows it.
        bool isMax = true;
        if (!string.IsNullOrEmpty(ActivityTabVo.Param))
        {
            string[] paramAry = ActivityTabVo.Param.Split('|');
            if (paramAry.Length > 0 && paramAry[0].Equals("True", StringComparison.CurrentCultureIgnoreCase))
            {
                isMax = false;
            }
        }

        if (isMax)
        {
            // Shows the begin date (date part only) and the end date.
            m_huoDongTimeLb.text = string.Format(Localization.Get("STR_HUODONGSHIJIAN341"), zeroServerDate.ToString("yyyy.MM.dd"), actEndDate.ToString("yyyy.MM.dd"));
        }
        else
        {
            m_huoDongTimeLb.text = string.Empty;
        }
        //今天充值数
        int todayCharging = 0;
        // Today's charged amount is stored under the open-day number; a missing entry counts as 0.
        MRoleActivityValues activityVal = GetRoleValues(ActivityData.m_roleActivity, curOpenDay);
        todayCharging = (activityVal != null) ? activityVal.m_value : 0;
        m_chargeNumLb.text = todayCharging.ToString();

        // i counts today's matched entries and indexes both awardObjList and conditions.
        int i = 0;
        // conditions[0] stays 0 as the lower bound of the first slider segment; thresholds fill
        // from index 1 in the order the dictionary yields them.
        int[] conditions = new int[percentPoint.Length];
        if (ActivityData.m_dailyCharges != null)
        {
            foreach (KeyValuePair<int, MsgDataDailyCharge> item in ActivityData.m_dailyCharges)
            {
                // Only entries whose condition1 equals today's open-day number are shown.
                if (item.Value == null || item.Value.condition1 != curOpenDay)
                {
                    continue;
                }
                var awardData = UpdateAwardItem(awardObjList[i], item.Value);
                //将自己可领取的奖励，预存本地
                if (awardData != null && awardData.m_awardState == (int)MActivityAwardState.EnumState_CanGetAward)
                {
                    canGetAwardIds.Add(awardData.m_id);
                }

                // totalCharge ends as the largest threshold of the day.
                totalCharge = totalCharge <= item.Value.condition2 ? item.Value.condition2 : totalCharge;
                conditions[i + 1] = item.Value.condition2;
                // A charge exactly equal to a threshold does not count as passing it.
                if (todayCharging > item.Value.condition2)
                {
                    flagIds++;
                }
                i++;
            }
        }

        m_totalChargeLb.text = totalCharge.ToString();
        // This also covers the case with no entries for today, where flagIds and i are both 0 and
        // the slider shows full.
        if (flagIds >= i)
        {
            m_TMSlider.value = 1f;
        }
        else
        {
            // With thresholds 100, 300, 600 and 1000 and a charge of 400, flagIds is 2, so the
            // value is lerp(0.5, 0.75, 100/300), about 0.583. A charge of exactly 300 gives
            // flagIds 1 and lerp(0.25, 0.5, 1), which is 0.5.
            m_TMSlider.value = Mathf.Lerp(percentPoint[flagIds], percentPoint[flagIds + 1], (float)(todayCharging - conditions[flagIds]) / (conditions[flagIds + 1] - conditions[flagIds]));
        }

        // The claim button replaces the recharge button only while some reward can be claimed.
        if (canGetAwardIds.Count > 0)
        {
            m_BtnGet.gameObject.SetActive(true);
            m_BtnGet.isEnabled = true;
            m_BtnGet.Text = Localization.Get("STR_LINGQUFANLI342");
            m_Charging_Btn.gameObject.SetActive(false);
        }
        else
        {
            m_BtnGet.gameObject.SetActive(false);
            m_Charging_Btn.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 更新阶段返利奖励选项
    /// </summary>
    /// <param name="chargeData"></param>
    private MActivityRoleAchievement UpdateAwardItem(GameObject go, MsgDataDailyCharge chargeData)
    {
        /// 需要用的控件
        UISprite boxSp = this.GetSprite(n_boxSp, go);
        // Draws one tier slot: an icon for the first goods of the player's occupation, the
        // threshold label and the marks for the claim state. It returns the role's achievement
        // record, or null, so SetData can collect claimable ids.
        UILabel dayLb = this.GetLabel(n_dayLb, go);
        GameObject selectSp = this.GetGameObject(n_selectSp, go);

        List<GoodsData> awardList = null;
        GoodsIcon goodsIcon = null;
        // If the occupation has no entry, the slot gets no icon and nothing is logged; only a
        // present but empty list is logged.
        if (chargeData.m_awards.TryGetValue(Global.Data.roleData.Occupation, out awardList))
        {
            if (awardList == null || awardList.Count <= 0)
            {
                MUDebug.LogError("缺少对应职业的每日返利奖励：职业ID=" + Global.Data.roleData.Occupation);
            }
            else
            {
                // An icon already under the box is reused, so repeated SetData calls do not stack
                // icons.
                goodsIcon = boxSp.GetComponentInChildren<GoodsIcon>();
                if (goodsIcon == null)
                {
                    goodsIcon = GetGoodsIcon();
                }
                goodsIcon.goodsData = awardList[0];
                goodsIcon.SetPartent(boxSp.transform);
                goodsIcon.OnMouseButtonUp = (go1) =>
                {
                    // The tip shows whatever goodsData the icon holds at click time.
                    TMTools.ShowTip(goodsIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, goodsIcon.goodsData);
                };
            }
        }

        dayLb.text = chargeData.condition2.ToString();
        MActivityRoleAchievement vAward = GetRoleAchievement(ActivityData.m_roleActivity, chargeData.ID);
        // A tier with no achievement record is treated as not yet claimable.
        MActivityAwardState state = MActivityAwardState.EnumState_CantGetAward;
        if (vAward != null)
        {
            state = (MActivityAwardState)vAward.m_awardState;
        }
        switch (state)
        {
            case MActivityAwardState.EnumState_CantGetAward:
                // Only the can-get state turns on the select highlight; a received tier shows a
                // check mark.
                if (goodsIcon) goodsIcon.SetSelectSprite(false, GoodsIcon.GoodsIconSelectType.Kuang);
                selectSp.SetActive(false);
                break;
            case MActivityAwardState.EnumState_Received:
                if (goodsIcon) goodsIcon.SetSelectSprite(true, GoodsIcon.GoodsIconSelectType.DuiGou);
                selectSp.SetActive(false);
                break;
            case MActivityAwardState.EnumState_CanGetAward:
                if (goodsIcon) goodsIcon.SetSelectSprite(false, GoodsIcon.GoodsIconSelectType.Kuang);
                selectSp.SetActive(true);
                break;
        }
        return vAward;
    }

    //获取成就完成情况
    private static MActivityRoleAchievement GetRoleAchievement(MRoleActivity vActivityData, int id)
    {
        // Returns null when the role has no record for this achievement id.
        MActivityRoleAchievement res = null;
        vActivityData.m_achievements.TryGetValue(id, out res);
        return res;
    }
    //角色活动天数当天数据
    private static MRoleActivityValues GetRoleValues(MRoleActivity vActivityData, int day)
    {
        // Returns null when the role has no value for this day.
        MRoleActivityValues res = null;
        vActivityData.m_values.TryGetValue(day, out res);
        return res;
    }


    /// <summary>
    /// The reply arrives later through the observer registered in RegisterSocketEvent.
    /// </summary>
    private void RequestActivityData(MActivityTabItem activityTabVO)
    {
        //请求某活动数据
        GameInstance.Game.CMD_SPR_ACTIVITY_GET_INFO(activityTabVO.ActID);
        //记录请求时间
        lastRequestTime = Global.GetCorrectDateTime();
    }


    public void ResponseActivityData(Server.Data.MsgMActivityRsp vActivityData)
    {
        // Replies without role data are rejected, because SetData and its helpers read
        // m_roleActivity.
        if (vActivityData == null || vActivityData.m_roleActivity == null)
        {
            MUDebug.LogError("服务器传输数据错误");
            return;
        }

        this.SetData(vActivityData);
    }

    /// <summary>
    /// 红点
    /// </summary>
    void DailyChargeRebateTipHandler(int type, ActivityTipItem e)
    {
        // Shows or hides the HuoDongTipIcon child under the claim button to match the red-point
        // state.
        m_BtnGet.transform.FindChild("HuoDongTipIcon").gameObject.SetActive(e.IsActive);
    }
}
