/*
 * Shows the battle settlement window for several scene classes. Open closes any existing instance
 * and any message box, restores normal time scale and loads the prefab. InitializeComponent binds
 * the widgets and hides the retry button in some situations. OnUILoadFinish then picks the recent
 * result data from the manager that matches the current scene class and passes it to
 * ShowJieSuanPanelType11. That method fills the outcome banner, both side scores, the rewards and
 * one row per player, with the local player's side in the left list. The exit and retry buttons
 * run script 1000000 before closing, and retry also records a static ReTryType. Close releases the
 * blurred background texture.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using UnityEngine;
using Share.Protocol;
using Server.Data;
using Object = UnityEngine.Object;

public class TieXueJieSuanUILogic : SelroRel
{
    protected const string n_jiangliJbLb = "jiangliJbLb";

    protected const string n_binJiFenLb = "binJiFenLb";

    protected const string n_huoJiFenLb = "huoJiFenLb";

    protected const string n_getJiangLiLb = "getJiangLiLb";

    protected const string n_DuiWuItem = "DuiWuItem";

    protected const string n_BingList = "BingList";

    protected const string n_HuoList = "HuoList";

    protected const string n_zhandoushibai = "zhandoushibai";

    protected const string n_zhandoushengli = "zhandoushengli";

    private const string n_CurrencyTable = "CurrencyTable";

    protected const string n_nameLb = "nameLb";

    protected const string n_zhanMengLb = "zhanMengLb";

    protected const string n_killdeathNum = "killdeathNum";

    protected const string n_jifenLb = "jifenLb";

    protected const string n_InfoObj = "InfoObj";

    protected const string n_zhiYeIcon = "zhiYeIcon";

    protected const string n_ExitBtn = "ExitBtn";

    protected const string n_ReTryBtn = "ReTryBtn";

    protected UILabel m_jiangliJbLb;

    protected UILabel m_binJiFenLb;

    protected UILabel m_huoJiFenLb;

    protected UILabel m_getJiangLiLb;

    protected GameObject m_DuiWuItem;

    protected GameObject m_BingList;

    protected GameObject m_HuoList;

    protected GameObject m_zhandoushibai;

    protected GameObject m_zhandoushengli;

    private UITable m_CurrencyTable;

    protected GameObject m_Bg;

    protected UILabel m_nameLb;

    protected UILabel m_zhanMengLb;

    protected UILabel m_killdeathNum;

    protected UILabel m_jifenLb;

    protected ShowNetImage m_InfoObj;

    protected ShowNetImage m_zhiYeIcon;

    protected UITexture m_Background;

    protected TMButton m_ExitBtn;

    protected TMButton m_ReTryBtn;

    /// <summary>
    /// Static, so the value is still readable after this window has closed; OnReTryBtnClick assigns
    /// it according to the scene class.
    /// </summary>
    public static ActivityReTryType ReTryType = ActivityReTryType.None;

    protected UITexture LeftImg;

    protected UITexture RightImg;

    protected UITexture LeftQuFuImg;

    protected UITexture RightQuFuImg;

    /// <summary>
    /// Captured from the visible left and right images on each show, so the two textures can be
    /// swapped when the local player is on the fire side.
    /// </summary>
    private Texture m_binTx;

    private Texture m_huoTx;

    /// <summary>
    /// These three title textures are read once from the template row's Title1 to Title3 images and
    /// are reassigned to each cloned row's title slots in order.
    /// </summary>
    private Texture m_MVPTx;

    private Texture m_FirstKill;

    private Texture m_LastKill;

    /// <summary>
    /// Appended to ShareManager.ShareImgFilePath to build the file path that the QQ share handlers
    /// send.
    /// </summary>
    private string ShareImgName = "sharetiexue.png";

    private UIScrollView m_AwardScroll;

    private UIGrid m_AwardGrid;

    private GameObject UIContainer;

    private GameObject SharePanel;

    private TMButton ShareWechatBtn;

    private TMButton ShareFrendBtn;

    private TMButton BtnShareQQ;

    private TMButton BtnShareZone;

    private TMButton CloseBtn;

    /// <summary>
    /// Image bytes passed to the WeChat share calls; when this is null those handlers skip the
    /// share call but still close the window.
    /// </summary>
    private byte[] dataText;

    private UITexture SharePic;

    private GameObject LogoImg;

    public enum ActivityReTryType
    {
        None,
        ReTrySingleTieXue,
        ReTryTeamTieXue,
        ReTrySingleDragon,
        ReTryTeamDragon,
        ReTryHuanYingSiYuan
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_TieXueJieSuanUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_Parent;
    }

    /// <summary>
    /// Closes an already open instance first, so a second Open starts from a fresh load instead of
    /// stacking on the old one. Time.timeScale is set back to 1 so time-driven UI runs at normal
    /// speed. Widget lookups happen in InitializeComponent, not here.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = false;
        if (isOpen())
        {
            Close();
        }
        base.Open();
        Time.timeScale = 1f;
        if (MsgBoxUILogic.Current != null)
        {
            MsgBoxUILogic.Current.Close();
        }
        LoadUIByPath(UIConst.UI_TieXueJieSuanUI_PATH);
        OpenForm();
    }

    /// <summary>
    /// On a failed load the window closes and no widgets are bound. The background uses the blurred
    /// scene texture, which Close releases later. Both outcome banners start hidden so that
    /// ShowJieSuanPanelType11 turns on exactly one. The m_nameLb group first points at the template
    /// row and is rebound for each cloned row later. Retry is hidden in DragonBattle or on map code
    /// 8000, and DragonBattle also renames the exit button. In other scenes, retry is hidden when
    /// the team target is 22 or 50 and the player is not the leader.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        m_jiangliJbLb = GetLabel("jiangliJbLb");
        m_binJiFenLb = GetLabel("binJiFenLb");
        m_huoJiFenLb = GetLabel("huoJiFenLb");
        m_getJiangLiLb = GetLabel("getJiangLiLb");
        m_DuiWuItem = GetGameObject("DuiWuItem");
        m_BingList = GetGameObject("BingList");
        m_HuoList = GetGameObject("HuoList");
        m_zhandoushibai = GetGameObject("zhandoushibai");
        m_zhandoushengli = GetGameObject("zhandoushengli");
        m_CurrencyTable = GetTable("CurrencyTable");
        m_Bg = GetGameObject("Bg");
        m_Background = GetUITexture("SceneBg");
        m_Background.mainTexture = UIManage.GetInstance().GetBlurSceneBackground();
        LeftImg = GetUITexture("LeftImg");
        RightImg = GetUITexture("RightImg");
        LeftQuFuImg = GetUITexture("LeftQuFuImg");
        RightQuFuImg = GetUITexture("RightQuFuImg");
        m_nameLb = GetLabel("nameLb", m_DuiWuItem);
        m_zhanMengLb = GetLabel("zhanMengLb", m_DuiWuItem);
        m_killdeathNum = GetLabel("killdeathNum", m_DuiWuItem);
        m_jifenLb = GetLabel("jifenLb", m_DuiWuItem);
        m_MVPTx = GetUITexture("Title1", m_DuiWuItem).mainTexture;
        m_FirstKill = GetUITexture("Title2", m_DuiWuItem).mainTexture;
        m_LastKill = GetUITexture("Title3", m_DuiWuItem).mainTexture;
        m_AwardScroll = GetUIScrollView("AwardScroll");
        m_AwardGrid = GetGrid("AwardGrid");
        UIContainer = GetGameObject("UIContainer");
        UIContainer.SetActive(true);
        SharePanel = GetGameObject("SharePanel");
        SharePanel.SetActive(false);
        ShareWechatBtn = GetTMButton("ShareWechatBtn");
        ShareFrendBtn = GetTMButton("ShareFrendBtn");
        BtnShareQQ = GetTMButton("BtnShareQQ");
        BtnShareZone = GetTMButton("BtnShareZone");
        CloseBtn = GetTMButton("CloseBtn");
        SharePic = GetUITexture("SharePic");
        LogoImg = GetGameObject("LogoImg");
        m_ExitBtn = GetTMButton("ExitBtn");
        m_ReTryBtn = GetTMButton("ReTryBtn");
        m_ExitBtn.MouseLeftButtonUp = OnExitBtnClick;
        m_ReTryBtn.MouseLeftButtonUp = OnReTryBtnClick;
        m_zhandoushengli.gameObject.SetActive(value: false);
        m_zhandoushibai.gameObject.SetActive(value: false);
        SceneUIClasses mapSceneUIClass = Global.GetMapSceneUIClass(-1);
        if (mapSceneUIClass == SceneUIClasses.DragonBattle || Global.Data.roleData.MapCode == 8000)
        {
            m_ReTryBtn.gameObject.SetActive(value: false);
            if (mapSceneUIClass == SceneUIClasses.DragonBattle)
            {
                m_ExitBtn.Text = Localization.Get("STR_GUANBIJIEMIAN5665");
            }
        }
        else if ((TeamUIManager.CurTeamTarget == 22 || TeamUIManager.CurTeamTarget == 50) && !TeamUIManager.IsMeLeader)
        {
            m_ReTryBtn.gameObject.SetActive(value: false);
        }
    }

    /// <summary>
    /// The go argument is ignored, which lets ShowJieSuanPanelType11 call this with null when
    /// result data is missing. DragonBattle closes without running the script.
    /// </summary>
    private void OnExitBtnClick(GameObject go)
    {
        SceneUIClasses mapSceneUIClass = Global.GetMapSceneUIClass(-1);
        if (mapSceneUIClass != SceneUIClasses.DragonBattle)
        {
            GameInstance.Game.SpriteRunNPCScript(1000000);
        }
        Close();
    }

    /// <summary>
    /// The script runs and the window closes before ReTryType is set. In a scene class other than
    /// the three checked here, ReTryType keeps whatever value it had before.
    /// </summary>
    private void OnReTryBtnClick(GameObject go)
    {
        GameInstance.Game.SpriteRunNPCScript(1000000);
        Close();
        SceneUIClasses mapSceneUIClass = Global.GetMapSceneUIClass(-1);
        if (mapSceneUIClass == SceneUIClasses.TieXueLuJing)
        {
            ReTryType = ActivityReTryType.ReTrySingleTieXue;
        }
        else if (mapSceneUIClass == SceneUIClasses.DragonBattle)
        {
            ReTryType = ActivityReTryType.ReTrySingleDragon;
        }
        else if (mapSceneUIClass == SceneUIClasses.HuanYingSiYuan)
        {
            ReTryType = ActivityReTryType.ReTryHuanYingSiYuan;
        }
    }

    /// <summary>
    /// The panel is filled only while the window is still open, because InitializeComponent may
    /// already have closed it on a failed load. For scene classes outside these four the panel is
    /// left unfilled. Auto fighting is cancelled in every case, whether the window is open or not.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        if (isOpen())
        {
            SceneUIClasses mapSceneUIClass = Global.GetMapSceneUIClass(-1);
            if (mapSceneUIClass == SceneUIClasses.WangZheXiaGu)
            {
                ShowJieSuanPanelType11(WangZheXiaGuManager.RecentResultData);
            }
            else if (mapSceneUIClass == SceneUIClasses.TieXueLuJing)
            {
                ShowJieSuanPanelType11(TieXueLuJingManager.RecentResultData);
            }
            else if (mapSceneUIClass == SceneUIClasses.DragonBattle)
            {
                ShowJieSuanPanelType11(DragonBattleManager.RecentResultData);
            }
            else if (mapSceneUIClass == SceneUIClasses.HuanYingSiYuan)
            {
                GoodsIcon.GoodsFlagType goodsFlag = GoodsIcon.GoodsFlagType.None;
                // In HuanYingSiYuan a BattleResultType of 1 marks every reward icon with the
                // ShouSheng flag, and the reward caption changes too.
                if (HuanYingSiYuanManager.RecentResultData != null && HuanYingSiYuanManager.RecentResultData.BattleResultType == 1)
                {
                    goodsFlag = GoodsIcon.GoodsFlagType.ShouSheng;
                }
                ShowJieSuanPanelType11(HuanYingSiYuanManager.RecentResultData, goodsFlag);
            }
        }
        if (Global.IsAutoFighting())
        {
            Global.Data.GameScene.CancelAutoFight();
        }
    }

    /// <summary>
    /// Fills the whole panel from one result: the banner, the orientation of the two sides, the
    /// reward icons and currency rows, and a row for each player. The goodsFlag argument is applied
    /// to every reward icon and also selects the reward caption.
    /// </summary>
    public void ShowJieSuanPanelType11(IronBloodResultData data, GoodsIcon.GoodsFlagType goodsFlag = GoodsIcon.GoodsFlagType.None)
    {
        // Without data the player gets a hint and leaves through the exit path: the script runs,
        // except in DragonBattle, and the window closes.
        if (data == null)
        {
            Super.HintMainText(Localization.Get("STR_JIESUANSHUJULIAOBU345"));
            OnExitBtnClick(null);
            return;
        }
        // DragonBattle shows a neutral settlement banner instead of the win or lose banner.
        if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.DragonBattle)
        {
            GetGameObject("zhandoujiesuan").SetActive(value: true);
        }
        else if (data.bSucceed == 1)
        {
            m_zhandoushengli.gameObject.SetActive(value: true);
        }
        else
        {
            m_zhandoushibai.gameObject.SetActive(value: true);
        }
        UITexture myTexture = null;
        UITexture otherTexture = null;
        // HuanYingSiYuan uses the QuFu image pair and the other scenes use the plain pair.
        // Whichever pair is active becomes myTexture and otherTexture, and its textures are
        // captured before any swap.
        if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.HuanYingSiYuan)
        {
            m_binTx = LeftQuFuImg.mainTexture;
            m_huoTx = RightQuFuImg.mainTexture;
            LeftQuFuImg.gameObject.SetActive(value: true);
            RightQuFuImg.gameObject.SetActive(value: true);
            myTexture = LeftQuFuImg;
            otherTexture = RightQuFuImg;
            LeftImg.gameObject.SetActive(value: false);
            RightImg.gameObject.SetActive(value: false);
        }
        else
        {
            m_binTx = LeftImg.mainTexture;
            m_huoTx = RightImg.mainTexture;
            LeftQuFuImg.gameObject.SetActive(value: false);
            RightQuFuImg.gameObject.SetActive(value: false);
            LeftImg.gameObject.SetActive(value: true);
            RightImg.gameObject.SetActive(value: true);
            myTexture = LeftImg;
            otherTexture = RightImg;
        }
        // A side value of 0 means the ice side. If the local player is missing from the results,
        // isIceSide stays false and the player is shown as being on the fire side.
        IronBloodResult battleResultByRoleID = data.GetBattleResultByRoleID(Global.Data.roleData.RoleID);
        bool isIceSide = false;
        if (battleResultByRoleID != null)
        {
            isIceSide = ((battleResultByRoleID.nPlayerSide == 0) ? true : false);
        }
        // m_binJiFenLb always shows the player's own score and m_huoJiFenLb the enemy's; only the
        // source fields and colours swap. For example, on side 1 with ice 300 and fire 450, the
        // own label reads 450 and the enemy label reads 300. The background is rotated 180 degrees
        // on Y and the images swapped, so the player's side stays on the left.
        if (isIceSide)
        {
            m_binJiFenLb.text = Localization.Get("STR_WOFANGJIFEN5667") + data.nIceSidePoint;
            m_huoJiFenLb.text = Localization.Get("STR_DIFANGJIFEN5668") + data.nFireSidePoint;
            m_binJiFenLb.color = NGUIText.ParseColor("76AEE8");
            m_huoJiFenLb.color = NGUIText.ParseColor("F88F76");
            m_Bg.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            myTexture.mainTexture = m_binTx;
            otherTexture.mainTexture = m_huoTx;
        }
        else
        {
            m_binJiFenLb.text = Localization.Get("STR_WOFANGJIFEN5667") + data.nFireSidePoint;
            m_huoJiFenLb.text = Localization.Get("STR_DIFANGJIFEN5668") + data.nIceSidePoint;
            m_huoJiFenLb.color = NGUIText.ParseColor("76AEE8");
            m_binJiFenLb.color = NGUIText.ParseColor("F88F76");
            m_Bg.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
            myTexture.mainTexture = m_huoTx;
            otherTexture.mainTexture = m_binTx;
        }
        // Each dicGoods entry becomes one icon, with the key as GoodsID and the value as the
        // count. The grid is laid out again and the scroll view reset only after all icons have
        // been added.
        if (data.dicGoods != null && data.dicGoods.Count > 0)
        {
            Dictionary<int, int>.Enumerator enumerator = data.dicGoods.GetEnumerator();
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, int> current = enumerator.Current;
                GoodsIcon goodsIcon = GetGoodsIcon(null);
                goodsIcon.goodsData = new GoodsData
                {
                    GoodsID = current.Key,
                    GCount = current.Value
                };
                goodsIcon.flagType = goodsFlag;
                goodsIcon.SetPartent(m_AwardGrid.transform);
            }
            m_AwardGrid.repositionNow = true;
            m_AwardScroll.ResetPosition();
        }
        m_getJiangLiLb.text = ((goodsFlag != GoodsIcon.GoodsFlagType.ShouSheng) ? Localization.Get("STR_HUODEJIANGLI1075") : Localization.Get("STR_HUODESHOUSHENGJIANGLI346"));
        m_jiangliJbLb.text = data.nBraveAward.ToString();
        // A Brave award of zero or less hides the whole currency table. The no-award label shows
        // then, except in DragonBattle, where it stays hidden.
        if (data.nBraveAward <= 0)
        {
            if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.DragonBattle)
            {
                GetLabel("OutNoAward").gameObject.SetActive(value: false);
            }
            else
            {
                GetLabel("OutNoAward").gameObject.SetActive(value: true);
            }
            m_CurrencyTable.gameObject.SetActive(value: false);
        }
        else
        {
            GetLabel("OutNoAward").gameObject.SetActive(value: false);
            m_CurrencyTable.gameObject.SetActive(value: true);
        }
        // The experience and gold rows appear only for positive amounts. The Reposition that
        // follows lays the table out again after these toggles.
        if (data.nExpAward > 0)
        {
            GetGameObject("expobj").SetActive(value: true);
            GetLabel("expLb").text = data.nExpAward.ToString();
        }
        else
        {
            GetGameObject("expobj").SetActive(value: false);
        }
        if (data.nMoneyAward > 0)
        {
            GetGameObject("goldobj").SetActive(value: true);
            GetLabel("goldLb").text = data.nMoneyAward.ToString();
        }
        else
        {
            GetGameObject("goldobj").SetActive(value: false);
        }
        m_CurrencyTable.Reposition();
        if (data.pIronBloodResultList != null && data.pIronBloodResultList.Count > 0)
        {
            int bingCount = 0;
            int huoCount = 0;
            GameObject itemObj = null;
            bool isFirstRank = false;
            UIGrid bingGrid = m_BingList.GetComponentInChildren<UIGrid>();
            UIGrid huoGrid = m_HuoList.GetComponentInChildren<UIGrid>();
            for (int i = 0; i < data.pIronBloodResultList.Count; i++)
            {
                IronBloodResult ironBloodResult = data.pIronBloodResultList[i];
                // The player's own side always goes into the BingList grid and the other side into
                // the HuoList grid. Any side value other than the player's own, including values
                // other than 0 and 1, goes to HuoList.
                if ((isIceSide && ironBloodResult.nPlayerSide == 0) || (!isIceSide && ironBloodResult.nPlayerSide == 1))
                {
                    itemObj = NGUITools.AddChild(bingGrid.gameObject, m_DuiWuItem);
                    bingCount++;
                }
                else
                {
                    itemObj = NGUITools.AddChild(huoGrid.gameObject, m_DuiWuItem);
                    huoCount++;
                }
                itemObj.SetActive(value: true);
                // Titles take slots in order, with no gaps. For example, a player with no MVP but
                // both first and last attack gets first kill in Title1 and last kill in Title2,
                // and Title3 is left as cloned from the template.
                int titleIndex = 1;
                if (ironBloodResult.bIsMVP)
                {
                    GetUITexture("Title" + titleIndex, itemObj).mainTexture = m_MVPTx;
                    GetUITexture("Title" + titleIndex, itemObj).MakePixelPerfect();
                    GetUITexture("Title" + titleIndex, itemObj).gameObject.SetActive(value: true);
                    titleIndex++;
                }
                if (ironBloodResult.bIsFirstAttacker)
                {
                    GetUITexture("Title" + titleIndex, itemObj).mainTexture = m_FirstKill;
                    GetUITexture("Title" + titleIndex, itemObj).MakePixelPerfect();
                    GetUITexture("Title" + titleIndex, itemObj).gameObject.SetActive(value: true);
                    titleIndex++;
                }
                if (ironBloodResult.bIsLastAttacker)
                {
                    GetUITexture("Title" + titleIndex, itemObj).mainTexture = m_LastKill;
                    GetUITexture("Title" + titleIndex, itemObj).MakePixelPerfect();
                    GetUITexture("Title" + titleIndex, itemObj).gameObject.SetActive(value: true);
                    titleIndex++;
                }
                // The row is named by its zero-padded three-digit rank, so rank 7 becomes "007".
                // Sorting by name then follows rank order for ranks up to 999.
                itemObj.name = $"{ironBloodResult.nPaiMing:000}";
                // These fields are rebound to the labels of the current row, so after the loop
                // they point at the last row created, not at the template.
                m_nameLb = GetLabel("nameLb", itemObj);
                m_zhanMengLb = GetLabel("zhanMengLb", itemObj);
                m_killdeathNum = GetLabel("killdeathNum", itemObj);
                m_jifenLb = GetLabel("jifenLb", itemObj);
                // The local player's row is coloured green across all four labels.
                if (ironBloodResult.nRoleID == Global.Data.roleData.RoleID)
                {
                    m_nameLb.color = NGUIText.ParseColor("4D9150");
                    m_zhanMengLb.color = NGUIText.ParseColor("4D9150");
                    m_killdeathNum.color = NGUIText.ParseColor("4D9150");
                    m_jifenLb.color = NGUIText.ParseColor("4D9150");
                    isFirstRank = ironBloodResult.nPaiMing == 1;
                }
                ShowNetImage netImage = GetNetImage("InfoObj", itemObj);
                if (netImage != null)
                {
                    // The head icon uses the occupation ID converted by CalcOriginalOccupationID,
                    // while the title icon below uses the raw occupation and level.
                    SetHeadIconTex(netImage.gameObject, Global.CalcOriginalOccupationID((int)ironBloodResult.Occupation), ironBloodResult.openid, ironBloodResult.headIconURL);
                }
                GetNetImage("zhiYeIcon", itemObj).URL = TouXianUILogic.GetZhiYeTitleTextureName((int)ironBloodResult.Occupation, (int)ironBloodResult.Level);
                m_nameLb.text = ironBloodResult.strRoleName;
                if (string.IsNullOrEmpty(ironBloodResult.strGuildName))
                {
                    m_zhanMengLb.text = Localization.Get("STR_Common_None");
                }
                else
                {
                    m_zhanMengLb.text = ironBloodResult.strGuildName;
                }
                // Shown as kills/deaths, for example "12/3".
                m_killdeathNum.text = ironBloodResult.nKilledMonsterCount + "/" + ironBloodResult.nDeadCount;
                m_jifenLb.text = ironBloodResult.nSelfPoint.ToString();
            }
            bingGrid.Reposition();
            huoGrid.Reposition();
            UIScrollView bingScroll = m_BingList.GetComponent<UIScrollView>();
            // Scrolling is enabled only when a list holds more than five rows, and it is reset to
            // the top then; shorter lists cannot be dragged.
            if (bingCount > 5)
            {
                bingScroll.enabled = true;
                bingScroll.ResetPosition();
            }
            else
            {
                bingScroll.enabled = false;
            }
            UIScrollView huoScroll = m_HuoList.GetComponent<UIScrollView>();
            if (huoCount > 5)
            {
                huoScroll.enabled = true;
                huoScroll.ResetPosition();
            }
            else
            {
                huoScroll.enabled = false;
            }
        }
        JieSuanData jieSuanData = new JieSuanData();
        jieSuanData.JinBiRewardNum = data.nMoneyAward;
        jieSuanData.JingYanRewardNum = data.nExpAward;
    }

    /// <summary>
    /// When flag is true, the QQ pair shows only on the QQ platform and the WeChat pair only on
    /// WeChat, and both also need ShareManager.ShareOpen. When flag is false, all four buttons are
    /// hidden.
    /// </summary>
    private void SetShareBtnActiveFlag(bool flag)
    {
        if (flag)
        {
            Msdk.ePlatform msdkPlatform = PlatSDKMgr.MsdkPlatform;
            BtnShareQQ.gameObject.SetActive(msdkPlatform == Msdk.ePlatform.ePlatform_QQ && ShareManager.ShareOpen);
            BtnShareZone.gameObject.SetActive(msdkPlatform == Msdk.ePlatform.ePlatform_QQ && ShareManager.ShareOpen);
            ShareWechatBtn.gameObject.SetActive(msdkPlatform == Msdk.ePlatform.ePlatform_Weixin && ShareManager.ShareOpen);
            ShareFrendBtn.gameObject.SetActive(msdkPlatform == Msdk.ePlatform.ePlatform_Weixin && ShareManager.ShareOpen);
        }
        else
        {
            BtnShareQQ.gameObject.SetActive(value: false);
            BtnShareZone.gameObject.SetActive(value: false);
            ShareWechatBtn.gameObject.SetActive(value: false);
            ShareFrendBtn.gameObject.SetActive(value: false);
        }
    }

    /// <summary>
    /// Besides closing, this hides the UI scene, shows the main UI again if there is one, and runs
    /// script 1000000, the same script that the exit and retry buttons run.
    /// </summary>
    private void CloseUIByShare()
    {
        Close();
        UISceneManager.Instance.HideUIScene();
        if (GameUIFrameLogic.GetInstance().m_MainUILogic != null)
        {
            GameUIFrameLogic.GetInstance().m_MainUILogic.SetVisibleState(bvisible: true);
        }
        GameInstance.Game.SpriteRunNPCScript(1000000);
    }

    /// <summary>
    /// The QQ buttons check that the app is installed and that a share path exists, then share to a
    /// chat (Session) or to QZone. The WeChat buttons check that the app is installed and then use
    /// the friend-share or general image-share call. Every successful path, and the close button,
    /// ends in CloseUIByShare.
    /// </summary>
    private void ShareBtnEventInit()
    {
        BtnShareQQ.MouseLeftButtonUp = delegate
        {
            if (!Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_QQ))
            {
                Super.HintMainText(Localization.Get("STR_WEIANZHUANGSHOU5669"));
            }
            else if (string.IsNullOrEmpty(ShareManager.ShareImgFilePath))
            {
                Super.HintMainText(Localization.Get("STR_FENXIANGSHIBAIQINGCHA5670"));
            }
            else
            {
                // A separator is added only when one is missing, so both "a/b" and "a/b/" produce
                // "a/b/sharetiexue.png".
                string filePath = ShareManager.ShareImgFilePath + ((!ShareManager.ShareImgFilePath.EndsWith("/")) ? "/" : string.Empty) + ShareImgName;
                Msdk.WGPlatformUnity.MsdkAndroidQQShareImage(Msdk.eQQScene.QQScene_Session, filePath);
                CloseUIByShare();
            }
        };
        BtnShareZone.MouseLeftButtonUp = delegate
        {
            if (!Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_QQ))
            {
                Super.HintMainText(Localization.Get("STR_WEIANZHUANGSHOU5669"));
            }
            else if (string.IsNullOrEmpty(ShareManager.ShareImgFilePath))
            {
                Super.HintMainText(Localization.Get("STR_FENXIANGSHIBAIQINGCHA5670"));
            }
            else
            {
                string filePath = ShareManager.ShareImgFilePath + ((!ShareManager.ShareImgFilePath.EndsWith("/")) ? "/" : string.Empty) + ShareImgName;
                Msdk.WGPlatformUnity.MsdkAndroidQQShareImage(Msdk.eQQScene.QQScene_QZone, filePath);
                CloseUIByShare();
            }
        };
        ShareWechatBtn.MouseLeftButtonUp = delegate
        {
            if (!Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_Weixin))
            {
                Super.HintMainText(Localization.Get("STR_WEIANZHUANGWEIXIN5671"));
            }
            else
            {
                // The window closes even when there are no image bytes to send.
                if (dataText != null)
                {
                    Msdk.WGPlatformUnity.MsdkShareImageToFriend(dataText, string.Empty);
                }
                CloseUIByShare();
            }
        };
        ShareFrendBtn.MouseLeftButtonUp = delegate
        {
            if (!Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_Weixin))
            {
                Super.HintMainText(Localization.Get("STR_WEIANZHUANGWEIXIN5671"));
            }
            else
            {
                if (dataText != null)
                {
                    Msdk.WGPlatformUnity.MsdkShareImage(dataText, string.Empty);
                }
                CloseUIByShare();
            }
        };
        CloseBtn.MouseLeftButtonUp = delegate
        {
            CloseUIByShare();
        };
    }

    /// <summary>
    /// The guide system is told the player is leaving the map. The blurred background texture is
    /// released and the reference set to null, so a later Close does not release the same texture
    /// twice.
    /// </summary>
    public override void Close()
    {
        if (UserHelpManager.Instance != null)
        {
            UserHelpManager.Instance.OnGuideLeaveMap();
        }
        if (m_Background != null && m_Background.mainTexture != null)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_Background.mainTexture as RenderTexture);
            m_Background.mainTexture = null;
        }
        base.Close();
    }
}
