/*
 * Shows the arena ranking rewards: every reward tier from the JingJiVO config, the tier that
 * matches the player's own rank, and a claim button gated by a daily countdown. Opening loads the
 * window. InitializeComponent binds the widgets, sends a type 0 detail request and builds the tier
 * list, whose rows then scale in through ShowRewardEffect. When the detail arrives, DisplayCDTime
 * fills in the rank and the player's reward and uses a 22:00 boundary to decide whether the claim
 * is open. While a countdown runs, Update calls CountTime once a second until the claim opens or
 * the window closes, and a claim's reply sends a fresh detail request.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Server.Data;
using GameFramework = AldaRix.GameFramework;

public class JingJiChangAwardLogic : SelroRel
{
    protected const string Btn_Submint = "Btn_Submint";
    protected const string Item_Lbl_RankName = "Item_Lbl_RankName";
    protected const string Item_Lbl_Rank = "Item_Lbl_Rank";
    protected const string Lbl_JieSuanRank = "Lbl_JieSuanRank";
    protected const string Lbl_GetAwardCutDown = "Lbl_GetAwardCutDown";

    protected const string AwardItem = "AwardItem";
    protected const string ScrollView = "ScrollView";
    protected const string Grid_AwardList = "Grid_AwardList";
    protected const string Item_Grid = "Item_Grid";
    protected const string Grid_MyAward = "Grid_MyAward";
    protected const string NumSprite = "NumSprite";

    protected const string CloseBtn = "CloseBtn";
    protected const string LeftInfo = "LeftInfo";

    protected const string MyRank = "MyRank";
    protected const string NoAward = "NoAward";

	protected TMButton m_Btn_Submint;
    protected UILabel m_Item_Lbl_RankName;
    protected UILabel m_Item_Lbl_Rank;
    protected UILabel m_Lbl_JieSuanRank;
    protected UILabel m_Lbl_GetAwardCutDown;

    protected GameObject m_AwardItem;
    protected GameObject m_ScrollView;
    protected UIGrid m_Grid_AwardList;
    protected UIGrid m_Item_Grid;
    protected UIGrid m_Grid_MyAward;

    protected TMButton m_CloseBtn;
    protected GameObject m_LeftInfo;

    protected UILabel m_MyRank;
    protected GameObject m_NoAward;

    /// <summary>
    /// Set to true when the last countdown check was before 22:00; CountTime uses it to stop at
    /// 22:00 instead of rolling on to the next day's 22:00.
    /// </summary>
    protected bool isToday22_00 = false;
    /// <summary>
    /// Seconds gathered since the last countdown tick.
    /// </summary>
    protected float m_TimeOneSec = 0;
    /// <summary>
    /// True while a countdown runs; Update ticks CountTime only while it is set, and Close and
    /// CountTime clear it.
    /// </summary>
    protected bool isUpdata = false;

    /// <summary>
    /// Whether the claim is open, computed by DisplayCDTime; when true, CountTime finds no time
    /// left and enables the button.
    /// </summary>
    protected bool isCanGet = false;

    /// <summary>
    /// Countdown prefix text, loaded once in InitializeComponent.
    /// </summary>
    protected string StrCutDown = string.Empty;

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_JingJiChangAward;
    }
    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// 注册网络通信处理函数: the arena's detail (the award rank, the last claim) reaches the window while it is open;
    /// a claim's answer asks it again.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_JINGJI_DETAIL, e => DisplayCDTime(DataHelperEx.BytesToObject<JingJiDetailData>(e.bytesData, 0, e.bytesData.Length)));
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_JINGJI_RANKING_REWARD, e => SpriteJingJiDetailCmd(0));
    }

    public override void Open()
    {
        // An already open instance is closed first, then the layout is loaded again.
        m_bIsFullScreenUI = true;
        if (this.isOpen())
        {
            this.Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_JINGJICHANGAWARD_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }

    public override void Close()
    {
        // Stops the countdown so Update does nothing after closing.
        isUpdata = false;
        base.Close();
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (!isUpdata)
            return;

        // The counter is reset to zero rather than reduced by one, so each frame's overshoot is
        // dropped and every tick lands at or just after a full second.
        m_TimeOneSec += deltaTime;
        if (m_TimeOneSec >= 1)
        {
            m_TimeOneSec = 0;
            CountTime();
        }
    }

    /// <summary>
    /// On a failed load the window closes. Widgets are looked up before the handlers and the detail
    /// request are set up, because DisplayCDTime draws into m_MyRank, m_Grid_MyAward, m_NoAward and
    /// the submit button.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            this.Close();
            return;
        }

		m_Btn_Submint = GetTMButton(Btn_Submint);
		m_Item_Lbl_RankName = GetLabel(Item_Lbl_RankName);
		m_Item_Lbl_Rank = GetLabel(Item_Lbl_Rank);
        m_Lbl_JieSuanRank = GetLabel(Lbl_JieSuanRank);
        m_Lbl_GetAwardCutDown = GetLabel(Lbl_GetAwardCutDown);

        m_AwardItem = GetGameObject(AwardItem);
        m_ScrollView = GetGameObject(ScrollView);
        m_Grid_AwardList = GetGrid(Grid_AwardList);
        m_Item_Grid = GetGrid(Item_Grid);
        m_Grid_MyAward = GetGrid(Grid_MyAward);

        m_CloseBtn = GetTMButton(CloseBtn);
        m_LeftInfo = GetGameObject(LeftInfo);

        m_MyRank = GetLabel(MyRank);
        m_NoAward = GetGameObject(NoAward);

        m_Btn_Submint.MouseLeftButtonUp = delegate(GameObject s)
        {
            if (GoodsManager.IsBagFull())
            {
                GameFramework.Logic.Super.HintMainText(Localization.Get("STR_BEIBAOYIMANQINGQING4106"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            SpriteJingJiRankingRewardCmd();
        };

        m_CloseBtn.MouseLeftButtonUp = delegate(GameObject s)
        {
            this.Close();
        };

        StrCutDown = Localization.Get("STR_LINGJIANGDAOJISHI6146");
        SpriteJingJiDetailCmd(0);

        ShowAwardList();
    }

    /// <summary>
    /// 显示排名奖励列表
    /// </summary>
	public virtual void ShowAwardList()
	{
        // The template row stays hidden, and each tier gets an active copy under Grid_AwardList.
        m_AwardItem.SetActive(false);
        ListView<JingJiVO> AwardList = ConfigVO<JingJiVO>.Instance.GetDataList();
        for (int i = 0; i < AwardList.Count; i++)
        {
            GameObject go = NGUITools.AddChild(m_Grid_AwardList.gameObject, m_AwardItem);
            go.SetActive(true);
            // Rows start with zero width; ShowRewardEffect later enables their TweenScale one at a
            // time so they grow in.
            go.transform.localScale = new Vector3(0, 1, 1);
            int ID = Global.SafeConvertToInt32(AwardList[i].ID);
            int maxRank = Global.SafeConvertToInt32(AwardList[i].MaxRank);
            // Tier 1 shows only its MinRank. Other tiers show a MinRank-MaxRank range and the
            // sprite named after their ID, e.g. ID 3 uses PaiMing3.
            if (ID == 1)
            {
                GetLabel(Item_Lbl_Rank, go).text = Localization.Get("STR_DI628") + AwardList[i].MinRank + Localization.Get("STR_MING6147");
                GetSprite(NumSprite, go).spriteName = "PaiMing1";
            }
            else
            {
                GetLabel(Item_Lbl_Rank, go).text = Localization.Get("STR_DI628") + AwardList[i].MinRank + "-" + AwardList[i].MaxRank + Localization.Get("STR_MING6147");
                GetSprite(NumSprite, go).spriteName = string.Format("PaiMing{0}", ID);
            }

            GoodsData goodsData = new GoodsData();
            string[] awardGoods = AwardList[i].GoodsID.Split(',');
            goodsData.GoodsID = Global.SafeConvertToInt32(awardGoods[0]);
            goodsData.GCount = Global.SafeConvertToInt32(awardGoods[1]);
            goodsData.Binding = Global.SafeConvertToInt32(awardGoods[2]);
            UIGrid grid = GetGrid(Item_Grid, go);
            if(grid != null)
            {
                // Empties the row's item grid before its rewards are added, so only this tier's
                // icons remain.
                this.ClearAllChild(grid.transform);

                // Adds one icon per parsed reward, repositioning the grid after each one.
                List<GoodsData> gdData = UIHelper.ParseRewardGoodsList(AwardList[i].GoodsID);
                for (int k = 0; k < gdData.Count; k++)
                {
                    GoodsIcon icon = GetGoodsIcon();
                    icon.goodsData = gdData[k];

                    icon.OnMouseButtonUp = (GameObject g) =>
                    {
                        TMTools.ShowTip(icon, GameFramework.Logic.TipTypes.GoodsText, GameFramework.Logic.GoodsOwnerTypes.SysGifts, icon.goodsData);
                    };

                    icon.SetIconParent(grid.transform);
                    grid.Reposition();
                }
            }
        }
        this.StartCoroutine(ShowRewardEffect(), "JingJiChangAwardLogic.ShowRewardEffect");
    }

    /// <summary>
    /// 排名奖励动画
    /// </summary>
    /// <returns></returns>
    public IEnumerator ShowRewardEffect()
    {
        // Waits 0.2 s, then enables each active row 0.1 s apart. With all rows active, row 0
        // starts at 0.3 s and row 5 at 0.8 s, the left panel at 0.9 s and row 6 at 1.0 s.
        yield return new WaitForSeconds(0.2f);

        if (m_Grid_AwardList != null && m_Grid_AwardList.transform.childCount > 0)
        {
            for (var i = 0; i < m_Grid_AwardList.transform.childCount; i++)
            {
                if (m_Grid_AwardList.transform.GetChild(i).gameObject.activeSelf)
                {
                    yield return new WaitForSeconds(0.1f);
                    m_Grid_AwardList.transform.GetChild(i).GetComponent<TweenScale>().enabled = true;

                    // The left panel animates only if the grid child at index 5 exists and is
                    // active; with fewer children it keeps its starting scale.
                    if (i == 5)
                    {
                        yield return new WaitForSeconds(0.1f);
                        m_LeftInfo.GetComponent<TweenScale>().enabled = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds one icon to a grid. Without a GoodsData it builds one from goodsID. GCount always
    /// overwrites the count, even on a given gd, so a call without it sets the count to 0.
    /// </summary>
    protected void AddAwardGoods(UIGrid grid, GoodsData gd = null, int goodsID = 0, int GCount = 0)
    {
        GoodsIcon icon = GetGoodsIcon();
        if (gd == null)
        {
            MUDebug.Log("GoodsData == null");
            gd = new GoodsData();
            gd.GoodsID = goodsID;
        }
        gd.GCount = GCount;
        icon.goodsData = gd;
        icon.OnMouseButtonUp = delegate(GameObject go)
        {
            TMTools.ShowTip(icon, GameFramework.Logic.TipTypes.GoodsText, GameFramework.Logic.GoodsOwnerTypes.SysGifts, icon.goodsData);
        };
        icon.SetGoodIconValue(7018, GCount);
        icon.SetIconParent(grid.transform);
        grid.Reposition();
    }

    /// <summary>
    /// 清除所有子节点
    /// </summary>
    /// <param name="trf"></param>
    protected void ClearAllChild(Transform trf)
    {
        // Runs backwards because DestroyImmediate removes each child at once; counting up would
        // shift the later children down and skip every other one.
        for (int i = trf.transform.childCount - 1; i >= 0; i--)
        {
            GameObject.DestroyImmediate(trf.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 发送领取排名奖励消息
    /// </summary>
    public void SpriteJingJiRankingRewardCmd()
    {
        // Does nothing unless the game is running and a network link exists; the payload is only
        // the role ID as text.
        if (!Global.Data.PlayGame) return;

        if (GameUIFrameLogic.GetInstance().Net == null) return;//游戏未初始化

        var dataStr = GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString();
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_JINGJI_RANKING_REWARD, dataStr);
    }

    /// <summary>
    /// 发送排名情况消息
    /// </summary>
    /// <param name="type">0-发送当前领取情况，1-请求最新数据</param>
    public virtual void SpriteJingJiDetailCmd(int type)
    {
        // Has the same guards as the claim request; the payload is built from the role ID and the
        // type, with ':' as the separator.
        if (!Global.Data.PlayGame) return;

        if (GameUIFrameLogic.GetInstance().Net == null) return;//游戏未初始化

        var dataStr = TMTools.GetStringWithSplitStr(":", new object[] { GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString(), type });
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_JINGJI_DETAIL, dataStr);
    }

    /// <summary>
    /// 显示详细信息
    /// </summary>
    /// <param name="data"></param>
    public virtual void DisplayCDTime(JingJiDetailData data)
    {
        // A null detail leaves the window as it is.
        if (data == null) return;

        //设置自己对应的排名奖励
        if (data.AwardRank > 1000)
        {
            // Ranks above 1000 show a text label instead of a number.
            m_MyRank.text = Localization.Get("STR_MINGYIHOU6149");
        }
        else
        {
            m_MyRank.text = data.AwardRank.ToString();
        }

        // Set only when the loop ends without a matching tier; an empty config list leaves it
        // false, so the countdown still runs.
        bool notShowGifts = false;
        ListView<JingJiVO> AwardList = ConfigVO<JingJiVO>.Instance.GetDataList();
        for (int i = 0; i < AwardList.Count; i++)
        {
            int min = Global.SafeConvertToInt32(AwardList[i].MinRank);
            int max = Global.SafeConvertToInt32(AwardList[i].MaxRank);
            // The first tier whose MinRank..MaxRank range holds the award rank fills Grid_MyAward;
            // e.g. rank 15 with a tier 11-20 shows that tier.
            if (data.AwardRank >= min && data.AwardRank <= max)
            {
                ClearAllChild(m_Grid_MyAward.transform);
                List<GoodsData> gdData = UIHelper.ParseRewardGoodsList(AwardList[i].GoodsID);
                for (int k = 0; k < gdData.Count; k++)
                {
                    GoodsIcon icon = GetGoodsIcon();
                    icon.goodsData = gdData[k];

                    icon.OnMouseButtonUp = (GameObject g) =>
                    {
                        TMTools.ShowTip(icon,
                            GameFramework.Logic.TipTypes.GoodsText, 
                            GameFramework.Logic.GoodsOwnerTypes.SysGifts, 
                            icon.goodsData);
                    };

                    icon.SetIconParent(m_Grid_MyAward.transform);
                    m_Grid_MyAward.Reposition();
                }

                m_NoAward.SetActive(false);
                notShowGifts = false;
                break;
            }

            // Reached only when the last tier also fails to match, because a match breaks before
            // this check; the reward area is cleared and NoAward is shown.
            if (i == AwardList.Count - 1)
            {
                ClearAllChild(m_Grid_MyAward.transform);
                m_NoAward.SetActive(true);
                notShowGifts = true;
            }
        }

        if (notShowGifts)
        {
            // Without a reward, the countdown and the button are left untouched.
            return;
        }

        //设置倒计时信息
        var curTime = Global.GetCorrectDateTime();
        // Before 22:00 the day counts as the previous one, so the reward day turns over at 22:00.
        // On day 100 at 21:00 the count is 99, and a last claim on day 99 keeps the claim closed;
        // at 22:30 the count is 100 and the claim opens.
        int CurDayNum = Global.GetOffsetDay(curTime);
        if (curTime.Hour < 22)
        {
            CurDayNum--;
        }
        isCanGet = data.lastRewardTime < CurDayNum;
        long time = 0;
        if (!isCanGet)
        {
            // When the claim is closed, the wait is the seconds until 22:00 today, or until 22:00
            // tomorrow if that time has passed; e.g. 21:30 gives 1800.
            DateTime today22_00 = new DateTime(Global.GetCorrectDateTime().Year, Global.GetCorrectDateTime().Month, Global.GetCorrectDateTime().Day, 22, 0, 0);
            if (curTime.Hour < 22)
            {
                time = (long)(today22_00 - curTime).TotalSeconds;

                isToday22_00 = true;
            }
            else
            {
                time = (long)(today22_00.AddDays(1) - curTime).TotalSeconds;

                isToday22_00 = false;
            }
        }

        // A positive wait starts the per-second ticks and disables the button; otherwise the claim
        // is open now.
        if (time > 0)
        {
            isUpdata = true;
            m_Btn_Submint.isEnabled = false;
        }
        else
        {
            m_Lbl_GetAwardCutDown.text = UIConst.Color_Str_Normal + Global.GetLang();
            m_Btn_Submint.isEnabled = true;
        }

        // Draws the label immediately instead of waiting a second for Update.
        CountTime();
    }

    /// <summary>
    /// 倒计时
    /// </summary>
    protected void CountTime()
    {
        // Recomputes the wait from the clock on every tick instead of counting down a stored
        // value.
        var curTime = Global.GetCorrectDateTime();
        long time = 0;
        if (!isCanGet)
        {
            DateTime today22_00 = new DateTime(Global.GetCorrectDateTime().Year, Global.GetCorrectDateTime().Month, Global.GetCorrectDateTime().Day, 22, 0, 0);
            if (curTime.Hour < 22)
            {
                time = (long)(today22_00 - curTime).TotalSeconds; 

                isToday22_00 = true;
            }
            else
            {
                // If the previous tick was before 22:00 and the clock has now passed it, time is 0
                // and the claim opens instead of a new 24-hour wait starting. A wait begun after
                // 22:00 keeps counting to tomorrow's 22:00.
                time = isToday22_00 ? 0 : (long)(today22_00.AddDays(1) - curTime).TotalSeconds;

                isToday22_00 = false;
            }
        }

        if (time > 0)
        {
            // Prefix in the normal colour, remaining time in red.
            m_Lbl_GetAwardCutDown.text = UIConst.Color_Str_Normal + StrCutDown + UIConst.Color_Str_Red + UIHelper.FormatSecs(time);
        }
        else
        {
            // No time is left: show the ready text, enable the button and stop the ticks.
            m_Lbl_GetAwardCutDown.text = UIConst.Color_Str_Normal + Global.GetLang();
            m_Btn_Submint.isEnabled = true;
            isUpdata = false;
        }
    }
}
