/*
 * Drives a full-screen feast panel: the player picks one of three banquet tiers, hosts one, or
 * joins one inside a daily time window read from the feast award config. InitializeComponent binds
 * controls and fills the static tier labels through ShowClientDataInfo, then asks the server for
 * feast info. ShowPanelInfoByServerData turns a server snapshot into the selection highlight,
 * masks, click blockers and the meaning of the main button, kept in GetAwardBtnState.
 * OnCastleWarEatBtnGetClick reads that state with currChooseType to apply, join or path toward the
 * feast. Update runs a one-second countdown and re-requests feast info every 300 seconds while
 * IsOpening is set.
 */
using System;

using AldaRix.UIEngine;
using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Utilities;

public class CastleWarEatUILogic : SelroRel
{
    protected const string n_CastleWarEatClose = "CastleWarEatClose";//关闭按钮
    protected const string n_CastleWarEatBtnOpen = "CastleWarEatBtnOpen";//开启按钮
    protected const string n_CastleWarEatBtnGet = "CastleWarEatBtnGet";//领取按钮
    protected const string n_CastleWarEatValue = "CastleWarEatValue";//消耗货币
    protected const string n_HuoBi = "HuoBi";//元宝
    protected const string n_CastleWarEatTime = "CastleWarEatTime";//聚餐时间
    protected const string n_Value_Label = "Value_Label";//花了多少元宝
    protected const string n_HuoBi_Label = "HuoBi_Label";//获得绑定元宝
    protected const string n_CastleWarEatGetTime = "CastleWarEatGetTime";//领取时间
    protected const string n_CastleWarTipItem1 = "CastleWarTipItem1";
    protected const string n_CastleWarEatFin = "CastleWarEatFin";//最前面的特效
    protected const string n_CastleWarTipItem2 = "CastleWarTipItem2";
    protected const string n_CastleWarTipItem3 = "CastleWarTipItem3";
    protected const string n_CastleWarEatGrid = "CastleWarEatGrid";//聚餐
    protected const string n_Background = "Background";//背景
    protected const string n_PanelTip = "PanelTip";//PanelTip
    protected const string n_TipBg = "TipBg";//大背景
    protected const string n_TipClose = "TipClose";//右上角关闭按钮
    protected const string n_TipName = "TipName";//系统说明
    protected const string n_CastleWarEatQuestion = "CastleWarEatQuestion";//问号按钮
    protected const string n_tween = "tween";//tween
    protected const string n_CastleWarTipSelect = "CastleWarTipSelect";//选中
    protected const string n_CastleWarTipTitleLabel = "CastleWarTipTitleLabel";
    protected const string n_CastleWarTipLevel = "CastleWarTipLevel";
    protected const string n_LeftHuoBi_Label = "LeftHuoBi_Label";
    protected const string n_RightHuoBi_Label = "RightHuoBi_Label";
    protected const string n_CastleWarTipBlackLeft = "CastleWarTipBlackLeft";//黑色遮罩
    protected const string n_CastleWarTipGrid = "CastleWarTipGrid";//Grid
    protected const string n_CastleWarTipIcon = "CastleWarTipIcon";//Icon

    protected TMButton m_CastleWarEatClose;//关闭按钮
    protected TMButton m_CastleWarEatBtnOpen;//开启按钮
    protected TMButton m_CastleWarEatBtnGet;//领取按钮
    protected UISprite m_CastleWarEatValue;//消耗货币
    protected UILabel m_CastleWarEatTime;//聚餐时间
    protected UILabel m_Value_Label;//花了多少元宝
    protected UILabel m_HuoBi_Label;//获得绑定元宝
    protected UILabel m_CastleWarEatGetTime;//领取时间
    protected GameObject m_CastleWarTipItem1;
    protected GameObject m_CastleWarEatFin;//最前面的特效
    protected GameObject m_HuoBi;//元宝
    protected GameObject m_CastleWarTipItem2;
    protected GameObject m_CastleWarTipItem3;
    protected UIGrid m_CastleWarEatGrid;//聚餐
    protected UITexture m_Background;//背景
    protected GameObject m_PanelTip;//PanelTip
    protected UISprite m_TipBg;//大背景
    protected TMButton m_TipClose;//右上角关闭按钮
    protected UILabel m_TipName;//系统说明
    protected TMButton m_CastleWarEatQuestion;//问号按钮

    //倒计时
    bool IsOpening = false;
    /// <summary>
    /// Whole seconds left until the feast window ends; Update lowers it by one per elapsed second
    /// and shows it through Time_Label.
    /// </summary>
    int lastTime = 0;
    /// <summary>
    /// Selected tier, 1 to 3; 0 or below means none. Set by the item clicks and overwritten by the
    /// server type in ShowPanelInfoByServerData.
    /// </summary>
    int currChooseType = -1;
    /// <summary>
    /// Set from the server's bHID argument; the countdown decision compares the bHID argument
    /// directly, not this field.
    /// </summary>
    int CurrBHID = 0;
    int GetAwardBtnState = -1;//领取按钮状态 0.已领取 1.立即聚餐 2.参与

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_CastleWarEatUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        // Set before base.Open so the base class sees the window as full screen while opening.
        m_bIsFullScreenUI = true;
        // An open instance is closed first, so its blurred background is released before a new one
        // is loaded.
        if (isOpen())
        {
            Close();
        }

        base.Open();
        // Loading the layout leads to InitializeComponent, which receives whether the load
        // succeeded.
        LoadUIByPath(UIConst.UI_CastleWarEatUI_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }

    public override void Close()
    {
        //设置模糊背景
        if (m_Background != null)
        {
            // The blur texture is released and the reference cleared before base.Close, so the
            // next InitializeComponent sees a null mainTexture and fetches a new one.
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_Background.mainTexture as RenderTexture, false);
            m_Background.mainTexture = null;
        }
        base.Close();
    }

    /// <summary>
    /// On a failed load it closes and returns before any lookup. Controls must be looked up before
    /// events are wired and before ShowClientDataInfo, which reads labels under the three tip
    /// items. Each tier's click handler sits on the first child of its item. Both the tip close
    /// button and the tip background hide the tip panel. After the static labels are filled, feast
    /// info is requested from the server. The blurred backdrop is assigned only when the texture is
    /// empty, so a texture already present is not replaced.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        //1.初始化
        m_CastleWarEatClose = GetTMButton(n_CastleWarEatClose);//关闭按钮
        m_CastleWarEatBtnOpen = GetTMButton(n_CastleWarEatBtnOpen);//开启按钮
        m_CastleWarEatBtnGet = GetTMButton(n_CastleWarEatBtnGet);//领取按钮
        m_CastleWarEatValue = GetSprite(n_CastleWarEatValue);//消耗货币
        m_CastleWarEatTime = GetLabel(n_CastleWarEatTime);//聚餐时间
        m_Value_Label = GetLabel(n_Value_Label);//花了多少元宝
        m_HuoBi_Label = GetLabel(n_HuoBi_Label);//获得绑定元宝
        m_CastleWarEatGetTime = GetLabel(n_CastleWarEatGetTime);//领取时间
        m_CastleWarTipItem1 = GetGameObject(n_CastleWarTipItem1);
        m_CastleWarEatFin = GetGameObject(n_CastleWarEatFin);//最前面的特效
        m_HuoBi = GetGameObject(n_HuoBi);//元宝
        m_CastleWarTipItem2 = GetGameObject(n_CastleWarTipItem2);
        m_CastleWarTipItem3 = GetGameObject(n_CastleWarTipItem3);
        m_CastleWarEatGrid = GetGrid(n_CastleWarEatGrid);//聚餐
        m_Background = GetUITexture(n_Background);//背景
        m_PanelTip = GetGameObject(n_PanelTip);//PanelTip
        m_TipBg = GetSprite(n_TipBg);//大背景
        m_TipClose = GetTMButton(n_TipClose);//右上角关闭按钮
        m_TipName = GetLabel(n_TipName);//系统说明
        m_CastleWarEatQuestion = GetTMButton(n_CastleWarEatQuestion);//问号按钮

        //2.事件赋值
        m_CastleWarEatClose.MouseLeftButtonUp = OnCastleWarEatCloseClick;
        m_CastleWarEatBtnOpen.MouseLeftButtonUp = OnCastleWarEatBtnOpenClick;
        m_CastleWarEatBtnGet.MouseLeftButtonUp = OnCastleWarEatBtnGetClick;
        m_CastleWarEatQuestion.MouseLeftButtonUp = OnCastleWarEatQuestionClick;

        UIEventListener.Get(m_CastleWarTipItem1.transform.GetChild(0).gameObject).onClick = ChooseItem1;
        UIEventListener.Get(m_CastleWarTipItem2.transform.GetChild(0).gameObject).onClick = ChooseItem2;
        UIEventListener.Get(m_CastleWarTipItem3.transform.GetChild(0).gameObject).onClick = ChooseItem3;
        //提示界面的两个关闭按钮
        m_TipClose.MouseLeftButtonUp = delegate (GameObject s)
        {
            m_PanelTip.SetActive(false);
        };
        UIEventListener.Get(m_TipBg.gameObject).onClick = delegate (GameObject s) { m_PanelTip.SetActive(false); };

        //3.基础数据赋值
        ShowClientDataInfo();
        GameInstance.Game.GetYanHuiInfo(LuoLanActivityTypes.AcType_Yanhui);

        //设置模糊背景
        if (m_Background != null && m_Background.mainTexture == null)
        {
            m_Background.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
        }
    }

    private void OnCastleWarEatCloseClick(GameObject go)
    {
        Close();
    }

    private void OnCastleWarEatBtnOpenClick(GameObject go)
    {
    }

    /// <summary>
    /// Acts on the chosen tier according to GetAwardBtnState; with no tier chosen it shows a hint
    /// and stops, whatever the state.
    /// </summary>
    private void OnCastleWarEatBtnGetClick(GameObject go)
    {
        if (currChooseType <= 0)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_QINGXIANXUANZHONGYIGE5015"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }

        // State 0 only shows a hint and leaves the window open.
        if (GetAwardBtnState == 0)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_YANHUIYIJUBAN5016"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
        else if (GetAwardBtnState == 1)
        {
            // State 1 sends a host request for the chosen tier; the window stays open.
            GameInstance.Game.ApplyYanHui(currChooseType, 0, LuoLanActivityTypes.AcType_Yanhui);
        }
        else if (GetAwardBtnState == 2)
        {
            // State 2 reads the chosen tier's map, position and NPC from the config, indexed by
            // tier number, so tiers 1 to 3 must exist as keys.
            DictionaryView<int, GleeFeastAwardVO> awardList = ConfigVO<GleeFeastAwardVO>.Instance.GetData();
            if (awardList != null && awardList.Count > 0)
            {
                //先判断是否在聚餐地图，再判断是否在活动范围内
                if (Global.Data.roleData.MapCode != awardList[currChooseType].MapCode
                || !MovingUtils.InCircle(Global.Data.GameScene.Leader.Coordinate, new AldaRix.Drawing.Point(awardList[currChooseType].X, awardList[currChooseType].Y), 400d))
                {
                    // Reached when the player is on another map or more than 400 units from the
                    // tier's point; auto-pathing starts toward that point with an NPC-dialog
                    // action on arrival.
                    AldaRix.Drawing.Point point = new AldaRix.Drawing.Point(awardList[currChooseType].X, awardList[currChooseType].Y);
                    Global.Data.TargetNpcID = awardList[currChooseType].NPCID;
                    // For NPC id 60900 the argument passed below becomes 2 + 30 = 32; for any
                    // other NPC it is 2.
                    int xxxxx = awardList[currChooseType].NPCID == 60900 ? 30 : 0;
                    Global.Data.GameScene.AutoFindRoad(awardList[currChooseType].MapCode, point, 2 + xxxxx, ExtActionTypes.EXTACTION_NPCDLG, -1, true);
                }
                else
                {
                    // Already on the right map and within the 400-unit circle, so the join request
                    // is sent directly.
                    GameInstance.Game.JoinYanHui(LuoLanActivityTypes.AcType_Yanhui);
                }
            }
            // The window closes after either the path-finding or the join request in state 2.
            Close();
        }
    }

    /// <summary>
    /// Only shows the tip panel; both ways of hiding it are wired in InitializeComponent.
    /// </summary>
    private void OnCastleWarEatQuestionClick(GameObject go)
    {
        m_PanelTip.SetActive(true);
    }

    /// <summary>
    /// Tier clicks store the choice first, then update the highlight and button text.
    /// </summary>
    private void ChooseItem1(GameObject obj)
    {
        currChooseType = 1;
        SetChooseState(1);
    }

    private void ChooseItem2(GameObject obj)
    {
        currChooseType = 2;
        SetChooseState(2);
    }

    private void ChooseItem3(GameObject obj)
    {
        currChooseType = 3;
        SetChooseState(3);
    }

    /// <summary>
    /// Shows the select marker only on the tier matching state; any value other than 1, 2 or 3
    /// leaves the markers as they were but still reaches the config lookup below.
    /// </summary>
    public void SetChooseState(int state)
    {
        UISprite selectSprite1 = GetSprite(n_CastleWarTipSelect, m_CastleWarTipItem1);
        UISprite selectSprite2 = GetSprite(n_CastleWarTipSelect, m_CastleWarTipItem2);
        UISprite selectSprite3 = GetSprite(n_CastleWarTipSelect, m_CastleWarTipItem3);
        if (state == 1)
        {
            selectSprite1.gameObject.SetActive(true);
            selectSprite2.gameObject.SetActive(false);
            selectSprite3.gameObject.SetActive(false);
        }
        else if (state == 2)
        {
            selectSprite1.gameObject.SetActive(false);
            selectSprite2.gameObject.SetActive(true);
            selectSprite3.gameObject.SetActive(false);
        }
        else if (state == 3)
        {
            selectSprite1.gameObject.SetActive(false);
            selectSprite2.gameObject.SetActive(false);
            selectSprite3.gameObject.SetActive(true);
        }

        // The button shows the tier's ConductBindJinBi cost before the localized suffix, e.g. a
        // cost of 500 gives "500" followed by that text.
        DictionaryView<int, GleeFeastAwardVO> awardList = ConfigVO<GleeFeastAwardVO>.Instance.GetData();
        if (awardList != null && awardList.Count > 0)
        {
            m_CastleWarEatBtnGet.Text = awardList[state].ConductBindJinBi.ToString() + Localization.Get("STR_JUBAN194");
            // The button's icon child is shown here, while every server-driven path hides it
            // again.
            m_CastleWarEatBtnGet.transform.Find("CastleWarEatIcon").gameObject.SetActive(true);
            // The label is moved 14 units right while the icon is shown; the other paths reset it
            // to zero.
            m_CastleWarEatBtnGet.Label.transform.localPosition = new Vector3(14, 0, 0);
        }
    }

    /// <summary>
    /// Applies a server snapshot: type is the hosted tier (1 to 3, else none), getzuanshi the
    /// amount shown in m_Value_Label, bHID the host faction, canCanYu whether joining is allowed.
    /// Order matters: tier visuals first, then the time-window branch sets the button, then the
    /// final block may start the countdown.
    /// </summary>
    public void ShowPanelInfoByServerData(int type, int getzuanshi, int bHID, int lastCount, int canCanYu)
    {
        // Overwrites any tier picked locally, so a server type of 0 clears the choice and the
        // click handler then refuses to act.
        currChooseType = type;
        CurrBHID = bHID;

        TMButton tween1 = GetTMButton(n_tween, m_CastleWarTipItem1);
        TMButton tween2 = GetTMButton(n_tween, m_CastleWarTipItem2);
        TMButton tween3 = GetTMButton(n_tween, m_CastleWarTipItem3);

        UISprite tween1Sprite = GetSprite(n_CastleWarTipSelect, m_CastleWarTipItem1);
        UISprite tween2Sprite = GetSprite(n_CastleWarTipSelect, m_CastleWarTipItem2);
        UISprite tween3Sprite = GetSprite(n_CastleWarTipSelect, m_CastleWarTipItem3);

        
        GameObject black1 = GetGameObject(n_CastleWarTipBlackLeft, m_CastleWarTipItem1);
        GameObject black2 = GetGameObject(n_CastleWarTipBlackLeft, m_CastleWarTipItem2);
        GameObject black3 = GetGameObject(n_CastleWarTipBlackLeft, m_CastleWarTipItem3);

        //默认都不能点击，后续修改
        tween1.GetComponent<BoxCollider>().enabled = false;
        // All three tier colliders start disabled; only the no-tier branch below turns them back
        // on, so a hosted tier cannot be changed.
        tween2.GetComponent<BoxCollider>().enabled = false;
        tween3.GetComponent<BoxCollider>().enabled = false;

        // A hosted tier is highlighted and the other two are masked, e.g. type 2 leaves item 2
        // bright and masks items 1 and 3.
        if (type == 1)
        {
            tween1Sprite.gameObject.SetActive(true);
            tween2Sprite.gameObject.SetActive(false);
            tween3Sprite.gameObject.SetActive(false);

            black1.SetActive(false);
            black2.SetActive(true);
            black3.SetActive(true);

            m_Value_Label.text = getzuanshi.ToString();
        }
        else if (type == 2)
        {
            tween1Sprite.gameObject.SetActive(false);
            tween2Sprite.gameObject.SetActive(true);
            tween3Sprite.gameObject.SetActive(false);

            black1.SetActive(true);
            black2.SetActive(false);
            black3.SetActive(true);

            m_Value_Label.text = getzuanshi.ToString();
        }
        else if (type == 3)
        {
            tween1Sprite.gameObject.SetActive(false);
            tween2Sprite.gameObject.SetActive(false);
            tween3Sprite.gameObject.SetActive(true);

            black1.SetActive(true);
            black2.SetActive(true);
            black3.SetActive(false);

            m_Value_Label.text = getzuanshi.ToString();
        }
        else
        {
            // No tier hosted: colliders re-enabled, no highlight or mask, value shown as 0.
            tween1.GetComponent<BoxCollider>().enabled = true;
            tween2.GetComponent<BoxCollider>().enabled = true;
            tween3.GetComponent<BoxCollider>().enabled = true;

            tween1Sprite.gameObject.SetActive(false);
            tween2Sprite.gameObject.SetActive(false);
            tween3Sprite.gameObject.SetActive(false);

            black1.SetActive(false);
            black2.SetActive(false);
            black3.SetActive(false);

            // getzuanshi is ignored in this case.
            m_Value_Label.text = "0";
        }

        //活动时间   不仅要显示按钮，还要设置时间倒计时
        DictionaryView<int, GleeFeastAwardVO> awardList = ConfigVO<GleeFeastAwardVO>.Instance.GetData();
        // Today's date string plus the config's BeginTime and OverTime text from tier 1 form the
        // window; all tiers share tier 1's times.
        DateTime currentTime = Global.GetCorrectDateTime();
        string currentDateTimeStr = currentTime.ToShortDateString();
        DateTime beginTime = default(DateTime);
        if (awardList != null)
        {
            // For example, with BeginTime "20:00" at 19:30 local time, secondsToBegin is 1800 and
            // the not-started branch runs.
            beginTime =  Convert.ToDateTime(currentDateTimeStr + " " + awardList[1].BeginTime);
        }
        // Negative once the begin time has passed; the same sign rule holds for secondsToEnd.
        int secondsToBegin = (int)(beginTime - currentTime).TotalSeconds;//多少秒开始
        DateTime endTime = default(DateTime);
        if (awardList != null)
        {
            endTime =  Convert.ToDateTime(currentDateTimeStr+ " " + awardList[1].OverTime);
        }
        int secondsToEnd = (int)(endTime - currentTime).TotalSeconds;//多少秒结束
        //时间<0代表现在已经过了开始时间，时间>0说明还没有到达开始时间
        if (secondsToBegin > 0)
        {
            #region 聚餐事件还没有开始
            // Before the window the button reads as host (state 1) if nothing is hosted, otherwise
            // as already hosted (state 0).
            m_CastleWarEatBtnGet.gameObject.SetActive(true);
            if (type <= 0)
            {
                GetAwardBtnState = 1;
                m_CastleWarEatBtnGet.Text = Localization.Get("STR_JUBAN194");
            }
            else
            {
                GetAwardBtnState = 0;
                m_CastleWarEatBtnGet.Text = Localization.Get("STR_YIJUBAN5017");
            }
            m_CastleWarEatBtnGet.transform.Find("CastleWarEatIcon").gameObject.SetActive(false);
            m_CastleWarEatBtnGet.Label.transform.localPosition = new Vector3(0, 0, 0);
            #endregion
        }
        else if (secondsToBegin <= 0 && secondsToEnd > 0)
        {
            #region 聚餐活动已经开始但是没有结束
            m_CastleWarEatBtnGet.gameObject.SetActive(true);
            // Inside the window, a hosted tier that can be joined either starts the countdown or
            // offers joining.
            if (currChooseType > 0 && canCanYu != 0)
            {
                // A player in the host faction with BHZhiWu 1 gets the countdown label and timer;
                // GetAwardBtnState and the button text are left as they were.
                if (bHID == Global.Data.roleData.Faction && Global.Data.roleData.BHZhiWu == 1)
                {
                    //圣导官
                    m_CastleWarEatGetTime.gameObject.SetActive(true);
                    IsOpening = true;
                    lastTime = secondsToEnd;
                }
                else
                {
                    // Any other player may join: state 2, which sends the click to the
                    // path-or-join logic.
                    GetAwardBtnState = 2;
                    m_CastleWarEatBtnGet.Text = Localization.Get("STR_CANYU1458");
                    m_CastleWarEatBtnGet.transform.Find("CastleWarEatIcon").gameObject.SetActive(false);
                    m_CastleWarEatGetTime.gameObject.SetActive(false);
                    m_CastleWarEatBtnGet.Label.transform.localPosition = new Vector3(0, 0, 0);
                }
            }
            else if (currChooseType > 0)
            {
                // A hosted tier with canCanYu of 0 shows as already hosted.
                GetAwardBtnState = 0;
                m_CastleWarEatBtnGet.Text = Localization.Get("STR_YIJUBAN5017");
                m_CastleWarEatBtnGet.transform.Find("CastleWarEatIcon").gameObject.SetActive(false);
                m_CastleWarEatBtnGet.Label.transform.localPosition = new Vector3(0, 0, 0);
            }
            else
            {
                // Nothing hosted inside the window, so hosting is still offered.
                GetAwardBtnState = 1;
                m_CastleWarEatBtnGet.Text = Localization.Get("STR_JUBAN194");
                m_CastleWarEatBtnGet.transform.Find("CastleWarEatIcon").gameObject.SetActive(false);
                m_CastleWarEatBtnGet.Label.transform.localPosition = new Vector3(0, 0, 0);
            }
            #endregion
        }
        else if(secondsToBegin < 0 && secondsToEnd < 0)
        {
            #region 聚餐活動已經結束了
            // After the window the button is shown as hosted or hostable; if secondsToEnd is
            // exactly 0, none of the three branches run and the button keeps its previous look.
            m_CastleWarEatBtnGet.gameObject.SetActive(true);
            if (type > 0)
            {
                GetAwardBtnState = 0;
                m_CastleWarEatBtnGet.Text = Localization.Get("STR_YIJUBAN5017");
            }
            else
            {
                GetAwardBtnState = 1;
                m_CastleWarEatBtnGet.Text = Localization.Get("STR_JUBAN194");
            }
            m_CastleWarEatBtnGet.transform.Find("CastleWarEatIcon").gameObject.SetActive(false);
            m_CastleWarEatBtnGet.Label.transform.localPosition = new Vector3(0, 0, 0);
            #endregion
        }

        #region 聚餐中修改界面
        // A hosted tier that cannot be joined locks all three tiers again and runs the countdown
        // only inside the window; otherwise the countdown label is hidden.
        if (currChooseType > 0 && canCanYu == 0)
        {
            tween1.GetComponent<BoxCollider>().enabled = false;
            tween2.GetComponent<BoxCollider>().enabled = false;
            tween3.GetComponent<BoxCollider>().enabled = false;
            if (awardList != null && awardList.Count > 0)
            {
                // Sets IsOpening for Update; nothing in this class sets it back to false.
                if (secondsToBegin <= 0 && secondsToEnd > 0)
                {
                    IsOpening = true;
                    lastTime = secondsToEnd;
                }
                else
                {
                    m_CastleWarEatGetTime.gameObject.SetActive(false);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Only a result of 0 re-renders the panel, using the player's own faction as host, 0 for the
    /// value label and the new tier.
    /// </summary>
    public void JuBanSuccess(int isSuccess, int type, int canCanyu)
    {
        if (isSuccess == 0)
        {
            // Because bHID equals the player's faction, a host with BHZhiWu 1 and canCanyu
            // non-zero inside the window gets the countdown.
            ShowPanelInfoByServerData(type, 0, Global.Data.roleData.Faction, 0, canCanyu);
        }
    }

    //显示静态数据的东西
    public void ShowClientDataInfo()
    {
        // Each tier item holds its own level, left and right currency labels and icon, found by
        // the same child names under items 1 to 3.
        UILabel sumNumLabel1 = GetLabel(n_CastleWarTipLevel, m_CastleWarTipItem1);
        UILabel sumNumLabel2 = GetLabel(n_CastleWarTipLevel, m_CastleWarTipItem2);
        UILabel sumNumLabel3 = GetLabel(n_CastleWarTipLevel, m_CastleWarTipItem3);
        UILabel expLabel1 = GetLabel(n_LeftHuoBi_Label, m_CastleWarTipItem1);
        UILabel expLabel2 = GetLabel(n_LeftHuoBi_Label, m_CastleWarTipItem2);
        UILabel expLabel3 = GetLabel(n_LeftHuoBi_Label, m_CastleWarTipItem3);
        UILabel zhanGongLabel1 = GetLabel(n_RightHuoBi_Label, m_CastleWarTipItem1);
        UILabel zhanGongLabel2 = GetLabel(n_RightHuoBi_Label, m_CastleWarTipItem2);
        UILabel zhanGongLabel3 = GetLabel(n_RightHuoBi_Label, m_CastleWarTipItem3);
        ShowNetImage pictureImage1 = GetNetImage(n_CastleWarTipIcon, m_CastleWarTipItem1);
        ShowNetImage pictureImage2 = GetNetImage(n_CastleWarTipIcon, m_CastleWarTipItem2);
        ShowNetImage pictureImage3 = GetNetImage(n_CastleWarTipIcon, m_CastleWarTipItem3);

        // Also writes the shared time range from tier 1, so the whole block expects key 1 in the
        // award config.
        m_TipName.text = TMUITool.GetStringByLocalization("STR_LUOLANSHENGYAN_SHUOMING");
        DictionaryView<int, GleeFeastAwardVO> awardList = ConfigVO<GleeFeastAwardVO>.Instance.GetData();
        if (awardList != null && awardList.Count > 0)
        {
            //时间
            m_CastleWarEatTime.text = awardList[1].BeginTime + "-" + awardList[1].OverTime;
            // Keys are walked from 1 to Count, assuming they run consecutively; keys above 3
            // change nothing.
            for (int i = 1; i <= awardList.Count; i++)
            {
                if (i == 1)
                {
                    // Takes the first exp entry of this tier whose minlvl to maxlvl range holds
                    // the player's level, e.g. level 120 matches a 100 to 149 row. If none match,
                    // the label keeps its prior text.
                    foreach (var item in ConfigVO<GleeFeastExpAwardVO>.Instance.GetData())
                    {
                        if (item.Value.type == 1) //一共三个-->item.Value代表的是out GleeFeastExpAwardVO value，无奈;
                        {
                            if (Global.Data.roleData.Level >= item.Value.minlvl)
                            {
                                if (Global.Data.roleData.Level <= item.Value.maxlvl)
                                {
                                    expLabel1.text = item.Value.exp.ToString();
                                    break;
                                }
                            }
                        }
                    }
                    // Both remaining labels come from the award row; the count label adds a
                    // localized suffix.
                    zhanGongLabel1.text = awardList[i].ZhanGongAward.ToString();
                    sumNumLabel1.text = awardList[i].SumNum.ToString() + Localization.Get("STR_RENCI5018");
                    if (pictureImage1 != null)
                    {
                        // The icon is loaded by a fixed resource folder plus the row's Picture
                        // name, only when the image component exists.
                        pictureImage1.URL = "NetImages/GameRes/MU2ImagesNew/CastleWarUI/" + awardList[i].Picture;
                    }
                }
                else if (i == 2)
                {
                    foreach (var item in ConfigVO<GleeFeastExpAwardVO>.Instance.GetData())
                    {
                        if (item.Value.type == 2) //一共三个-->item.Value代表的是out GleeFeastExpAwardVO value，无奈;
                        {
                            if (Global.Data.roleData.Level >= item.Value.minlvl)
                            {
                                if (Global.Data.roleData.Level <= item.Value.maxlvl)
                                {
                                    expLabel2.text = item.Value.exp.ToString();
                                    break;
                                }
                            }
                        }
                    }
                    zhanGongLabel2.text = awardList[i].ZhanGongAward.ToString();
                    sumNumLabel2.text = awardList[i].SumNum.ToString() + Localization.Get("STR_RENCI5018");
                    if (pictureImage2 != null)
                    {
                        pictureImage2.URL = "NetImages/GameRes/MU2ImagesNew/CastleWarUI/" + awardList[i].Picture;
                    }
                }
                else if (i == 3)
                {
                    foreach (var item in ConfigVO<GleeFeastExpAwardVO>.Instance.GetData())
                    {
                        if (item.Value.type == 3) //一共三个-->item.Value代表的是out GleeFeastExpAwardVO value，无奈;
                        {
                            if (Global.Data.roleData.Level >= item.Value.minlvl)
                            {
                                if (Global.Data.roleData.Level <= item.Value.maxlvl)
                                {
                                    expLabel3.text = item.Value.exp.ToString();
                                    break;
                                }
                            }
                        }
                    }
                    zhanGongLabel3.text = awardList[i].ZhanGongAward.ToString();
                    sumNumLabel3.text = awardList[i].SumNum.ToString() + Localization.Get("STR_RENCI5018");
                    if (pictureImage3 != null)
                    {
                        pictureImage3.URL = "NetImages/GameRes/MU2ImagesNew/CastleWarUI/" + awardList[i].Picture;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fractional-second accumulator for the countdown; the leftover carries to the next frame.
    /// </summary>
    float num = 0;
    /// <summary>
    /// Write-only: prefixes the formatted time with a color tag and appends a localized suffix.
    /// </summary>
    string Time_Label
    {
        set
        {
            m_CastleWarEatGetTime.text = "[7AE47A]" + value + Localization.Get("STR_YIHOUKEYILINGQU5019");
        }
    }
    float timeTmp = 0;//距离请求是否进入活动的时间累计变量
    /// <summary>
    /// Does nothing until IsOpening is set, so neither the countdown nor the periodic refresh runs
    /// before the window starts.
    /// </summary>
    public override void Update(float deltaTime)
    {
        if (IsOpening)
        {
            // Ticks once per accumulated second; for frames of 0.4 s the totals 0.4, 0.8, 1.2 give
            // one tick and leave 0.2.
            num += deltaTime;
            if (num >= 1f)
            {
                num -= 1f;
                // While time remains, one second is taken off and the label shows the new value.
                if (lastTime > 0)
                {
                    lastTime--;
                    Time_Label = UIHelper.FormatSecs1(lastTime, "-");
                }
                else
                {
                    // At zero the button is hidden and reset to the host state; with IsOpening
                    // still set, this repeats every second.
                    m_CastleWarEatBtnGet.gameObject.SetActive(false);
                    m_CastleWarEatBtnGet.Text = Localization.Get("STR_JUBAN194");
                    m_CastleWarEatBtnGet.transform.Find("CastleWarEatIcon").gameObject.SetActive(false);
                    m_CastleWarEatBtnGet.Label.transform.localPosition = new Vector3(0, 0, 0);
                    GetAwardBtnState = 1;
                }
            }
            //每5分钟状态刷新一次
            timeTmp += deltaTime;
            // Every 300 accumulated seconds feast info is requested again; the excess carries over
            // so the interval does not drift.
            if (timeTmp >= 300f)
            {
                timeTmp -= 300f;
                GameInstance.Game.GetYanHuiInfo(LuoLanActivityTypes.AcType_Yanhui);
            }
        }
    }
}
