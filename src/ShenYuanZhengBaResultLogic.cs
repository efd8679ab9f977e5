/*
 * Shows the end-of-battle result panel for the ShenYuanZhengBa activity. The panel holds a ranked
 * player list, the player's own rank and kills/deaths, a title naming the winning league and
 * territory, and win or loss art. SetData fills it from a KFLDJieSuanData, and testCode builds ten
 * sample entries and feeds them to an open instance. After the layout loads, Update counts ten
 * real-time seconds down, then calls actLeave and closes, just as the leave button does. Close
 * restores the joystick and camera control and, in some copy scenes, auto-fight, and releases the
 * blurred background under the same scene rule used when it was taken.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;


public class ShenYuanZhengBaResultLogic : SelroRel
{
    #region 界面控件命名
    /// <summary>
    /// Names of objects in the loaded layout. RankItem and MoneyItem are template objects cloned
    /// into the grids.
    /// </summary>
    private const string CommonReward = "CommonReward";
    private const string RankItem = "RankItem";
    private const string MoneyItem = "MoneyItem";

    private const string RankGrid = "RankGrid";
    private const string MoneyGrid = "MoneyGrid";
    private const string GoodGrid = "GoodGrid";
    private const string CopyButton1 = "CopyButton1";

    private const string shengli1 = "shengli1";
    private const string shibai1 = "shibai1";
    private const string JieShuCenter = "JieShuCenter";
    private const string Background = "Background";

    private const string TimeDownValue = "TimeDownValue";

    protected const string n_MyRank = "MyRank";
    protected const string n_MyKill = "MyKill";
    protected const string n_Title = "Title";
    protected const string n_BtnShare = "BtnShare";
    #endregion

    #region 界面UI变量
    GameObject goRankItemPrefab;
    GameObject goMoneyItemPrefab;
    GameObject goWin;
    GameObject goLost;
    GameObject GoPing;

    UIGrid gridRank;
    UIGrid gridMoney;
    UIGrid gridGood;

    TMButton butLeave;
    TMButton m_BtnShare;
    UITexture m_Background;

    private UILabel m_TimeDownValue;

    protected UILabel m_MyRank;
    protected UILabel m_MyKill;
    protected UILabel m_Title;
    #endregion


    //回调
    public System.Action actLeave;

    /// <summary>
    /// EndTime is the realtimeSinceStartup value at which the countdown reaches zero. timeIsStop
    /// becomes true once the countdown has finished or the window closes, and from then on Update
    /// does nothing.
    /// </summary>
    private float EndTime;
    private bool timeIsStop = false;



    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_Parent;
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ShenYuanZhengBa_ResultUI;
    }

    /// <summary>
    /// The share button opens the share panel and registers a close callback that hides the UI
    /// scene, shows the main UI again and runs an NPC script. The share panel is initialized only
    /// if it is open after the call. The leave button calls actLeave before Close because Close
    /// sets actLeave to null. The blurred background is taken only outside five excluded scene
    /// classes. The joystick stays disabled until Close.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_Background = GetUITexture(Background);

        goRankItemPrefab = GetGameObject(RankItem);
        goMoneyItemPrefab = GetGameObject(MoneyItem);
        goWin = GetGameObject(shengli1);
        goLost = GetGameObject(shibai1);
        GoPing = GetGameObject(JieShuCenter);

        m_TimeDownValue = GetLabel(TimeDownValue);
        m_MyRank = GetLabel(n_MyRank);
        m_MyKill = GetLabel(n_MyKill);
        m_Title = GetLabel(n_Title);

        gridRank = GetGrid(RankGrid);
        gridMoney = GetGrid(MoneyGrid);
        gridGood = GetGrid(GoodGrid);

        m_BtnShare = GetTMButton(n_BtnShare);
        m_BtnShare.MouseLeftButtonUp = (GameObject s) =>
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_SharePanel);
            TMUITool.SetUICloseCallBack(E_UIWindows_Type.E_UIWindow_SharePanel, () =>
            {
                UISceneManager.Instance.HideUIScene();
                if (GameUIFrameLogic.GetInstance().m_MainUILogic != null)
                {
                    GameUIFrameLogic.GetInstance().m_MainUILogic.SetVisibleState(true);
                }
                GameInstance.Game.SpriteRunNPCScript(1000000, 10);
            });
            SharePanelUILogic logc = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_SharePanel) as SharePanelUILogic;
            if (logc != null && logc.isOpen())
            {
                logc.InitData(ShareType.ShareType_MengZhan, 1);
            }
        };
        butLeave = GetTMButton(CopyButton1);
        butLeave.MouseLeftButtonUp = (GameObject s) =>
        {
            if (actLeave != null)
            {
                actLeave();
            }
            Close();
        };

        SceneUIClasses curSceneClass = Global.GetMapSceneUIClass();
        if (m_Background && curSceneClass != SceneUIClasses.JingJiChang && curSceneClass != SceneUIClasses.NormalCopy && curSceneClass != SceneUIClasses.PKKing
            && curSceneClass != SceneUIClasses.JinBiFuBen && curSceneClass != SceneUIClasses.JingYanFuBen)
        {
            m_Background.mainTexture = UIManage.GetInstance().GetBlurSceneBackground();
        }
        JoystickLogic.SetJoyStickState(false);
    }


    /// <summary>
    /// Builds ten sample ranks and marks index 5 with the local role ID. The window is opened if
    /// needed, and SetData is called only if it is open afterwards.
    /// </summary>
    public static void testCode()
    {
        E_UIWindows_Type uiType = E_UIWindows_Type.E_UIWindows_ShenYuanZhengBa_ResultUI;
        //测试
        ShenYuanZhengBaResultLogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(uiType) as ShenYuanZhengBaResultLogic;
        if (logic != null)
        {
            if (!logic.isOpen())
            {
                TMUITool.UI(uiType, true, true);
            }

            if (logic.isOpen())
            {
                KFLDJieSuanData data = new KFLDJieSuanData();


                List<KFLDJieSuanRankItem> JieSuanRank = new List<KFLDJieSuanRankItem>();
                for (int i = 0; i < 10; i++)
                {
                    KFLDJieSuanRankItem item = new KFLDJieSuanRankItem();
                    item.Rank = i + 1;
                    item.RoleName = "xx" + i;
                    item.BHName = Localization.Get("STR_ZHANMENG172") + i;
                    item.KillNum = i;
                    item.KilledNum = i;
                    item.ServerID = Global.Data.ServerData.LastServer.nServerID;
                    //假定自己的名字是xx5
                    if (i == 5)
                    {
                        item.RoleID = Global.Data.RoleID;
                    }
                    JieSuanRank.Add(item);
                }
                data.JieSuanRank = JieSuanRank;
                data.Win = 1;
                data.ServerID = Global.Data.ServerData.LastServer.nServerID;
                data.WinBangHuiName = Localization.Get("STR_XIAOAGEMENG548");
                data.Rank = 2;
                data.KillNum = 10;
                data.KilledNum = 5;
                data.AddBangGong = 55;
                data.AddBindZuan = 66;
                data.AddGoods = UIHelper.ParseRewardGoodsList("7005,10|4169,20");
                data.LingDiId = 1;


                logic.SetData(data);
            }
        }
    }

    /// <summary>
    /// Null data is ignored. Ranks are renumbered by list position, overriding any values in the
    /// data, so index 0 becomes rank 1. Rows are added to the grid as new children; rows from an
    /// earlier call stay, since nothing here removes them.
    /// </summary>
    public void SetData(KFLDJieSuanData data)
    {
        if (data == null)
        {
            return;
        }

        for (int i = 0; i < data.JieSuanRank.Count; i++)
        {
            data.JieSuanRank[i].Rank = i + 1;
            GameObject goItem = NGUITools.AddChild(gridRank.gameObject, goRankItemPrefab);
            goItem.SetActive(true);
            updateRankItemInfor(goItem, data.JieSuanRank[i]);
        }

        m_MyRank.text = data.Rank.ToString();
        m_MyKill.text = string.Format("{0}/{1}", data.KillNum, data.KilledNum);
        if (m_Title != null)
        {
            string leagueName = string.Format("[{0}]{1}", Global.GetServerName(data.ServerID), data.WinBangHuiName);
            string jituanname = null;
            var zhengBaInfoData = ShenYuanZhengBaVO.GetDataByID(data.LingDiId);
            if (zhengBaInfoData != null)
            {
                jituanname = zhengBaInfoData.NameTextShow;
            }
            else
            {
                jituanname = string.Empty;
            }

            // The localized format receives the league as "[server]name" and the territory's
            // display name, which is empty when there is no config record.
            m_Title.text = string.Format(Localization.Get("STR_GONGXIZHANMENGCHENGGONG549"), leagueName, jituanname);
        }

        // Win 1 shows the win art. Win 0 shows the loss art and hides sharing. Any other value
        // shows neither. The sound plays whatever the outcome.
        if (data.Win == 1)
        {
            goWin.SetActive(true);
        }
        else if (data.Win == 0)
        {
            goLost.SetActive(true);
            m_BtnShare.gameObject.SetActive(false);
        }

        RalroTia.RalroTiaManager.Instance.PlaySound("MOTION_Interface_Battlewin", 1);
    }

    /// <summary>
    /// 更新item信息
    /// </summary>
    /// <param name="goItem"></param>
    /// <param name="data"></param>
    void updateRankItemInfor(GameObject goItem, KFLDJieSuanRankItem data)
    {
        if (goItem == null || data == null)
            return;

        // isSelf drives both the BgSel highlight and the text colour of the row.
        bool isSelf = data.RoleID == Global.Data.roleData.RoleID;
        GameObject goBg = GetGameObject("BgSel", goItem);
        goBg.SetActive(isSelf);

        //名词显示图片 或文本
        UILabel mingCiLabel = GetLabel("MingCiLabel", goItem);
        UISprite mingCiSprite = GetSprite("MingCiSprite", goItem);
        // Ranks 1 to 3 use a sprite whose name is built from the rank, for example rank 2 gives
        // "PaiMing_02". Rank 4 and above use the text label.
        if (data.Rank <= 3)
        {
            mingCiSprite.gameObject.SetActive(true);
            mingCiSprite.spriteName = "PaiMing_0" + data.Rank;
            mingCiLabel.gameObject.SetActive(false);
        }
        else
        {
            mingCiSprite.gameObject.SetActive(false);
            mingCiLabel.gameObject.SetActive(true);
            mingCiLabel.text = data.Rank.ToString();
        }

        UILabel labName = GetLabel("NameLabel", goItem);
        labName.text = string.Format("[{0}]{1}", Global.GetServerName(data.ServerID), data.RoleName);

        UILabel labZhanMeng = GetLabel("ZhanMengLabel", goItem);
        labZhanMeng.text = string.Format("[{0}]{1}", Global.GetServerName(data.ServerID), data.BHName);

        UILabel killSizeLabel = GetLabel("killsize", goItem);
        killSizeLabel.text = Convert.ToString(data.KillNum);


        UILabel dieLabel = GetLabel("die", goItem);
        dieLabel.text = Convert.ToString(data.KilledNum);


        UILabel labXieXian = GetLabel("xiexian", goItem);

        GameObject goBgBlue = GetGameObject("BgBlue", goItem);
        GameObject goBgRed = GetGameObject("BgRed", goItem);
        Color normalColor;


        //设置字体颜色
        if (isSelf)
        {
            // The own row takes its colour from UIConst.NewUI_C, while every other row is white.
            normalColor = NGUIText.ParseColor(UIConst.NewUI_C, 0);
        }
        else
        {
            normalColor = Color.white;
        }
        mingCiLabel.color = normalColor;
        labName.color = normalColor;
        labZhanMeng.color = normalColor;
        killSizeLabel.color = normalColor;
        dieLabel.color = normalColor;
        labXieXian.color = normalColor;
    }

    /// <summary>
    /// The countdown is based on realtimeSinceStartup, so its ten seconds are measured from load
    /// finish regardless of the game's time scale.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        {
            timeIsStop = false;
            EndTime = Time.realtimeSinceStartup + 10;
        }
    }

    #region 界面加载
    /// <summary>
    /// The panel is marked as not full-screen before opening. An already open window is closed
    /// first.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = false;
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_ShenYuanZhengBaResultUI_PATH);
        OpenForm();
    }


    #endregion

    #region 界面更新
    /// <summary>
    /// Remaining seconds are truncated for display, so 3.7 shows 3. At zero the method calls
    /// actLeave, closes and stops. Close has already nulled m_TimeDownValue, so the label step is
    /// skipped on that frame.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (timeIsStop)
            return;
        //倒计时
        float lastTime = EndTime - Time.realtimeSinceStartup;
        if (lastTime <= 0)
        {
            lastTime = 0;
            if (actLeave != null)
            {
                actLeave();
            }

            Close();

            timeIsStop = true;
        }

        if (m_TimeDownValue != null)
        {
            m_TimeDownValue.text = "[98aec3]（[-]" + "[f94f4f]" + (int)lastTime + "[-]" + Localization.Get("STR_HOUZIDONGGUANBI5644");
        }
    }
    #endregion

    public override void Close()
    {
        SceneUIClasses curSceneClass = Global.GetMapSceneUIClass();
        // The blur is only released in scenes not excluded here; this exclusion list matches
        // the one in InitializeComponent.
        if (m_Background && m_Background.mainTexture && curSceneClass != SceneUIClasses.JingJiChang
            && curSceneClass != SceneUIClasses.NormalCopy && curSceneClass != SceneUIClasses.PKKing && curSceneClass != SceneUIClasses.JinBiFuBen && curSceneClass != SceneUIClasses.JingYanFuBen)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_Background.mainTexture as RenderTexture);
            m_Background.mainTexture = null;
        }
        // Re-enables the joystick that InitializeComponent disabled.
        JoystickLogic.SetJoyStickState(true);

        GodLikeUILogic godLikeUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GodLike) as GodLikeUILogic;
        if (godLikeUILogic != null && !godLikeUILogic.isOpen())
        {
            godLikeUILogic.Close();
        }
        SystemHelpPart.HideMask();
        GameObject scene = GameObject.Find("scene");
        // Gives camera control back to the PlayerCamera on the object named "scene", if one is
        // found.
        if (scene && scene.GetComponent<PlayerCamera>() != null)
        {
            scene.GetComponent<PlayerCamera>().IsStopCameraCtrl = false;
        }
        // In NormalCopy and TaskCopy scenes, auto-fight is started again unless it is already
        // running.
        if (Global.GetMapSceneUIClass() == SceneUIClasses.NormalCopy || Global.GetMapSceneUIClass() == SceneUIClasses.TaskCopy)
        {
            if (!Global.IsAutoFighting())
            {
                Global.Data.GameScene.StartAutoFight(-1);
            }
        }

        // References are cleared only after base.Close. Nulling actLeave means a leave click or
        // timeout invokes it once, and setting timeIsStop keeps Update idle afterwards.
        base.Close();

        goRankItemPrefab = null;
        goMoneyItemPrefab = null;
        goWin = null;
        goLost = null;
        GoPing = null;

        gridRank = null;

        butLeave = null;
        m_Background = null;
        m_TimeDownValue = null;
        gridGood = null;
        gridMoney = null;

        actLeave = null;

        timeIsStop = true;
    }
}
