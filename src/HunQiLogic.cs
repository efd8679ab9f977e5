/*
 * Runs a full-screen soul vessel upgrade window. It asks the server for the role's current suit,
 * star and experience, then shows the matching 3D model, stone effects, attribute lines and combat
 * power, and lists bag equipment that can be smelted into experience. Server replies land in
 * RefreshRoleHunQi and HunQiUpCallBack, which store the owned state in mSuit, mStar and mEXP and
 * rebuild the bag grid through coroutines on aTmUIPanel. Clicking or long-pressing icons toggles
 * their selection frame; SelectGoodsHasChange then sums the selected experience for a preview bar,
 * and updateRightPropValue simulates level-ups to preview attributes. The smelt button gathers the
 * selected item ids into a "roleId:id,id," message, runs confirmation dialogs and sends the
 * level-up command, while Update plays the stone animations in sequence and eases the experience
 * gauge toward its target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameFramework.Logic;
using Server.Data;
using AldaRix.Common;
using AldaRix.UIEngine;


public class HunQiLogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the answer to raising the soul vessel (ret:suit:star:exp) and to the opening ask
    /// (suit:star:exp) reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // Each reply field is converted to an int by fixed position. The level-up answer carries
        // result code, suit, star and experience, and the data answer carries suit, star and
        // experience, so both handlers expect at least that many fields.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_HUNQI_LVL_UP, e => HunQiUpCallBack(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1]), Global.SafeConvertToInt32(e.fields[2]), Global.SafeConvertToInt32(e.fields[3])));
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GET_HUNQI_DATA, e => RefreshRoleHunQi(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1]), Global.SafeConvertToInt32(e.fields[2])));
    }

    #region UI
    private const string LblOpeningGridsCount = "LblOpeningGridsCount";
    private const string LblOpeningGridsTime = "LblOpeningGridsTime";
    private const string LblOpeningGridsCost = "LblOpeningGridsCost";
    const string SpriteNoActive = "SpriteNoActive";
    const string SpriteIsFull = "SpriteIsFull";
    const string TitleTab = "TitleTab";
    const string ZhanLiSprite = "ZhanLiSprite";
    const string FightNum = "FightNum";
    const string Role3DModal = "Role3DModal";
    const string beibao_you = "beibao_you";
    const string GoodIconItem = "GoodIconItem";
    const string OpenGrid = "OpenGrid";
    const string BagTable = "BagTable";
    const string BagScrollView = "BagScrollView";
    const string GoodsPopupList = "GoodsPopupList";
    const string AttLabel = "AttLabel";
    const string Name = "Name";
    const string AttLabelNext = "AttLabelNext";
    const string Star = "Star";
    const string LBtn = "LBtn";
    const string RBtn = "RBtn";
    const string HQ = "HQ";
    const string JieShuBg = "JieShuBg";
    const string jieshu = "jieshu";
    protected const string n_jieshuLb = "jieshuLb";
    const string HQName = "HQName";
    const string RongLianBtn = "RongLianBtn";
    const string RongLianLabel = "RongLianLabel";
    const string Stone0 = "BaoShi";
    const string Stone1 = "BaoShi (1)";
    const string Stone2 = "BaoShi (2)";
    const string Stone3 = "BaoShi (3)";
    const string Stone4 = "BaoShi (4)";
    const string ZhanLiLabel = "ZhanLiLabel";
    const string GoodsMask = "GoodsMask";
    const string GoodsMaskLabel = "GoodsMaskLabel";
    const string GoodsMaskSprite = "GoodsMaskSprite";
    //—————————————————————特效——————————————————————
    const string HunQi_TunShi_XuanZhongZhuangBei_effect = "HunQi_TunShi_XuanZhongZhuangBei_effect";
    const string HunQi_RongLian_effect = "HunQi_RongLian_effect";
    const string Right = "Right";
    const string BackgroundSprite = "BackgroundSprite";
    const string n_GoToFashion = "GoToFashion";
    const string n_HideToggle = "HideToggle";
    const string n_FashionRoot = "FashionRoot";



    #endregion


    #region 成员变量
    /// <summary>
    /// Static handle to the live window. It is set at the end of UI loading and cleared in Close,
    /// so other code sees null while the window is closed.
    /// </summary>
    public static HunQiLogic Instance = null;
    UILabel m_LblOpeningGridsCount = null;
    UILabel m_LblOpeningGridsTime = null;
    UILabel m_LblOpeningGridsCost = null;
    UISprite m_TitleTab = null;
    UISprite m_ZhanLiSprite = null;
    UISprite m_SpriteNoActive = null;
    UISprite m_SpriteIsFull = null;
    UILabel m_FightNum = null;
    Modal3DShow m_Role3DModal = null;
    GameObject m_beibao_you = null;
    GameObject m_GoodIconItem = null;
    GameObject m_OpenGrid = null;
    UITable m_BagTable = null;
    UIScrollView m_BagScrollView = null;
    private BaoGuoMode _iBaoGuoMode = BaoGuoMode.BackPack;
    UIPopupList m_GoodsPopupList = null;
    UILabel m_NameLabel = null;
    UILabel m_AttLabel = null;
    UILabel m_NextLabel = null;
    UISprite m_SpUp = null;
    /// <summary>
    /// Pool of cloned arrow sprites placed beside attribute lines that increase. GetUpStarObj
    /// reuses any inactive entry before cloning m_SpUp again.
    /// </summary>
    List<GameObject> mUpStarObjList = new List<GameObject>();
    UIButton m_LBtn = null;
    UIButton m_RBtn = null;
    GameObject m_HQObj = null;
    UISprite m_JieShuBg = null;
    UISprite m_jieshu = null;
    protected UILabel m_jieshuLb = null;
    UILabel m_HQName = null;
    UIButton m_RongLianBtn = null;
    UILabel m_RongLianLabel = null;
    UILabel m_ZhanLiLabel = null;
    GameObject m_DiZuoJingYanCao = null;
    GameObject m_Stone0 = null;
    GameObject m_Stone1 = null;
    GameObject m_Stone2 = null;
    GameObject m_Stone3 = null;
    GameObject m_Stone4 = null;
    GameObject m_GoodsMask = null;

    /// <summary>
    /// The "RedPoint" child of the smelt button. The activity tip callback registered for id 21008
    /// shows or hides it, and Close unregisters that callback.
    /// </summary>
    Transform redPoint = null;
    GameObject m_FashionRoot = null;
    TMButton m_GoToFashion = null;

    UIToggle m_FashionVisibleSwitch = null;

    GameObject m_HunQi_RongLian_effect = null; //-----准备融练的装备-----
    GameObject m_HunQi_TunShi_XuanZhongZhuangBei_effect = null; //------需要吞噬的装备-------
    UILabel m_GoodsMaskLabel = null;
    UISprite m_GoodsMaskSprite = null;
    UISprite m_BackgroundSprite = null;
    GameObject m_Right = null;
    UIToggle m_VIPTeQuan = null;
    protected UIToggle m_toggleGreen = null;
    protected UIToggle m_toggleBlue = null;
    protected UIToggle m_togglePurple = null;
    protected UIToggle m_toggleOrange = null;
    protected UIToggle m_toggleRed = null;
    TMSlider m_PreJinDuTiao = null;
    protected UILabel m_JinDuLabel = null;
    protected UILabel m_PreJinDuLabel = null;
    GameObject mJingDuTiaoTeXiaoParent = null;
    #endregion

    #region 通用变量

    /// <summary>
    /// Becomes true once the right panel's TweenPosition finishes. Until then ShowBagGridItem does
    /// not update the selected-items effect, and the tween callback does it instead.
    /// </summary>
    bool m_RightTweenFinish = false;

    /// <summary>
    /// Popup entries that the string overload of ShowBagGridItem compares against the popup value
    /// by exact string. Entry 1 auto-selects items of quality 1 or lower and entry 2 items of
    /// quality 2 or lower; any other value, entry 0 included, selects nothing.
    /// </summary>
    string[] mSelectPoopuListContent = new string[]
    {
        Global.GetColorStringForNGUIText("decbb2", Localization.Get("STR_SHOUDONG5407")),
        Global.GetColorStringForNGUIText("88f2a6", Localization.Get("STR_LVSEYIXIA5408")),
        Global.GetColorStringForNGUIText("89c1f5", Localization.Get("STR_LANSEYIXIA963"))
    };
    /// <summary>
    /// Qualities auto-selected by the last rebuild. It is read from and saved to PlayerPrefs as a
    /// colon-joined string, and RefreshGoods compares new toggle states against it to skip rebuilds
    /// that would change nothing.
    /// </summary>
    List<int> curQualityList = new List<int>();
    /// <summary>
    /// GetBaseAttributeStr refills all four dictionaries together. NameDic maps an attribute key to
    /// its display name, AttDic maps it to its current value text, and NextLevelAttDic maps it to
    /// its next value or increase. NewLevelAttDic maps a display name to the value of an attribute
    /// that only appears at the next level.
    /// </summary>
    Dictionary<string, string> NameDic = new Dictionary<string, string>();
    Dictionary<string, string> AttDic = new Dictionary<string, string>();
    Dictionary<string, string> NextLevelAttDic = new Dictionary<string, string>();
    Dictionary<string, string> NewLevelAttDic = new Dictionary<string, string>();
    /// <summary>
    /// Counts the selected items found during the last smelt click; it is reset to zero at the
    /// start of each click.
    /// </summary>
    int zhuangBeiCount = 0;
    int EventPos = -1;//鼠标按下那一时刻的位置值
    /// <summary>
    /// Maps slot index to icon object and slot index to goods data for the fixed slot grid that
    /// AddStandPosIcon fills. ResetShowGoodData clears the data values but keeps every key.
    /// </summary>
    DictionaryView<int, GameObject> showDict = new DictionaryView<int, GameObject>();
    DictionaryView<int, GoodsData> showGoodsData = new DictionaryView<int, GoodsData>();
    /// <summary>
    /// Template icon. The first GetAGoodIcon call keeps the icon it gets here, and later calls
    /// clone this object.
    /// </summary>
    GoodsIcon goodIcon = null;
    /// <summary>
    /// Bag-table children that CacheBackSprite parks off-screen and AddNoneGoodIcon later reuses as
    /// empty-slot fillers. Close destroys whatever is still parked.
    /// </summary>
    List<GameObject> cacheBackSprite = new List<GameObject>();
    bool _isShowArrow = false;
    bool _isShowRightProperty = false;
    public BaoGuoMode iBaoGuoMode
    {
        get
        {
            return _iBaoGuoMode;
        }
        set
        {
            _iBaoGuoMode = value;
        }
    }

    #endregion

    #region 重载函数
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_HunQiSystem;
    }

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// If the window is already open, Close first stops its coroutines, destroys its pooled objects
    /// and removes the scene pedestal before base.Open runs again. The prefab is then loaded by
    /// path and OpenForm follows.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }
        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.HunQiSystem, true))
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_HUNQI_PATH);

        OpenForm();
    }

    /// <summary>
    /// Binds widgets by hierarchy name and gives both progress sliders half-second tweens. The VIP
    /// toggle's validator refuses to turn on below the VIP level read from "VIPZiDongHuiShouShip",
    /// clearing eatBai and showing a hint; a role's first accepted turn-on writes a per-role
    /// PlayerPrefs key and opens the help panel once. The fashion block runs only when the fashion
    /// feature is open and function 353 is not forbidden. Its switch starts from the first HunQi
    /// surface entry, and each click either records a deferred change or sends the setting, then
    /// reloads the fashion or regular model.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_TitleTab = GetSprite(TitleTab);
        m_ZhanLiSprite = GetSprite(ZhanLiSprite);
        m_beibao_you = GetGameObject(beibao_you);
        m_GoodIconItem = GetGameObject(GoodIconItem);
        m_OpenGrid = GetGameObject(OpenGrid);
        m_BagTable = GetTable(BagTable);
        m_BagScrollView = GetUIScrollView(BagScrollView);
        m_AttLabel = GetLabel(AttLabel);
        m_SpUp = GetSprite(Star);
        m_NextLabel = GetLabel(AttLabelNext);
        m_NameLabel = GetLabel(Name);
        m_LBtn = GetButton(LBtn);
        m_RBtn = GetButton(RBtn);
        m_HQObj = GetGameObject(HQ);
        m_JieShuBg = GetSprite(JieShuBg);
        m_jieshu = GetSprite(jieshu);
        m_jieshuLb = GetLabel(n_jieshuLb);
        m_HQName = GetLabel(HQName);
        m_RongLianBtn = GetButton(RongLianBtn);
        viplevel = ConfigSystemParam.GetSystemParamIntNumByName("VIPZiDongHuiShouShip");

        m_VIPTeQuan = GetToggle("VIPTeQuan");
        m_VIPTeQuan.startsActive = Global.Data.SysSetting.eatBai;
        m_VIPTeQuan.validator = delegate (bool choice)
        {
            if (choice)
            {
                if (Global.Data.roleData.VIPLevel >= viplevel)
                {
                    string keyStr = string.Format("{0}:HunQiAutoShowDes", Global.Data.roleData.RoleID);
                    string str = PlayerPrefs.GetString(keyStr, string.Empty);
                    if (string.IsNullOrEmpty(str))
                    {
                        PlayerPrefs.SetString(keyStr, "1");
                        PlayerPrefs.Save();
                        GetGameObject("HelpPanel").SetActive(true);
                    }
                    return true;
                }
                else
                {
                    Global.Data.SysSetting.eatBai = false;
                    Super.HintMainText(string.Format(Localization.Get("STR_XUYAOGUIZUDENGJI5409"), viplevel), 0, MainHintLogic.HintIconType.Goods);
                    return false;
                }
            }
            return true;
        };
        EventDelegate.Add(m_VIPTeQuan.onChange, delegate ()
        {
            if(Global.Data.roleData.VIPLevel >= viplevel)
            {
                Global.Data.SysSetting.eatBai = m_VIPTeQuan.value;
                Global.SaveSystemSettings();
            }
            
        });
       
        m_JinDuLabel = GetLabel("JinDuLabel");
        m_PreJinDuLabel = GetLabel("PreJinDuLabel");
        m_PreJinDuTiao = GetTMSlider("PreJinDuTiao");
        m_PreJinDuTiao.oneToZero = false;
        m_PreJinDuTiao.among01 = true;
        m_PreJinDuTiao.increasing = false;
        m_PreJinDuTiao.useTween = true;
        m_PreJinDuTiao.durtion = 0.5f;

        GetTMSlider("JinDuTiao").oneToZero = false;
        GetTMSlider("JinDuTiao").among01 = true;
        GetTMSlider("JinDuTiao").increasing = false;
        GetTMSlider("JinDuTiao").useTween = true;
        GetTMSlider("JinDuTiao").durtion = 0.5f;

        GetLabel("QuanXuan").text = string.Format(Localization.Get("STR_KAIQIZIDONGRONGLIAN5410"), viplevel);
        m_Stone0 = GetGameObject(Stone0);
        m_Stone1 = GetGameObject(Stone1);
        m_Stone2 = GetGameObject(Stone2);
        m_Stone3 = GetGameObject(Stone3);
        m_Stone4 = GetGameObject(Stone4);
        m_Right = GetGameObject(Right);
        m_BackgroundSprite = GetSprite(BackgroundSprite);
        m_SpriteNoActive = GetSprite(SpriteNoActive);
        m_SpriteIsFull = GetSprite(SpriteIsFull);
        TweenPosition tpos = m_Right.GetComponent<TweenPosition>();
        EventDelegate.Add(tpos.onFinished, delegate ()
       {
           m_RightTweenFinish = true;
           m_BagScrollView.panel.Refresh();
           CheckXuanZhongEffectt();
       }, true);
        

        m_HunQi_RongLian_effect = GetGameObject(HunQi_RongLian_effect);
        m_HunQi_RongLian_effect.SetActive(false);
        m_HunQi_TunShi_XuanZhongZhuangBei_effect = GetGameObject(HunQi_TunShi_XuanZhongZhuangBei_effect);
        m_HunQi_TunShi_XuanZhongZhuangBei_effect.SetActive(false);

        //时装
        bool open = GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Fashion, false) && !Global.IsForbidFun(353);
        m_FashionRoot = GetGameObject(n_FashionRoot);
        m_FashionRoot.SetActive(open);
        m_GoToFashion = GetTMButton(n_GoToFashion);
        m_FashionVisibleSwitch = GetToggle(n_HideToggle);
        if (open)
        {
            
            m_GoToFashion.MouseLeftButtonUp = delegate (GameObject sender)
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_Fashion_HunQi, true, true, true, true, null);

                var win = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Fashion_HunQi) as FashionHunQiUILogic;

                if (win != null && win.isOpen())
                {

                    var logic = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
                    if (logic != null && logic.isOpen())
                    {
                        logic.OnTopCloseOver = delegate ()
                        {
                            TMUITool.UI(E_UIWindows_Type.E_UIWindows_HunQiSystem, true, true, true, false, null);
                        };
                    }
                }

            };

            bool visible = false;
            List<SurfaceData> list = Global.Data.GetSurfaceData(OutFitTypeEnum.HunQi);
            if (list != null && list.Count > 0)
            {
                currentFasionSurfaceData = list[0];
                visible = list[0].state > 0;
            }
            m_FashionVisibleSwitch.value = visible;

            UIEventListener.Get(this.m_FashionVisibleSwitch.gameObject).onClick = delegate (GameObject obj)
            {
                if (currentFasionSurfaceData != null)
                {
                    if (setVisibleHideSwitchIsNB)
                    {
                        switchFashionCount = (switchFashionCount + 1) % 2; //防止玩家修改UI的value状态理论上这个数值只有0和1 为0的时候是不修改的
                    }
                    else
                    {
                        FashionBaseUILogic.SendSettingMsg(currentFasionSurfaceData.rid, currentFasionSurfaceData.goods_dbid, !m_FashionVisibleSwitch.value ? 0 : 1);
                    }

                    if (m_FashionVisibleSwitch.value)
                    {
                        LoadFashionHunQiModel();
                    }
                    else
                    {
                        if (mSuit == mSelectSuit)
                        {
                            LoadModel(HunQiVO.GetHunQiVoByLevelAndJieShu(mSuit, mStar));//加载当前阶的数据信息
                        }
                        else
                        {
                            LoadModel(HunQiVO.GetHunQiVoByLevelAndJieShu(mSelectSuit, 0));//实际等于获取某个阶
                        }

                    }
                }
                else
                {
                    m_FashionVisibleSwitch.value = false;
                    Super.HintMainText(Localization.Get("STR_DANGQIANWEIZHUANGBEIWAI297"), 0, MainHintLogic.HintIconType.Goods);
                }

            };
        }
        //fashion end

        m_ZhanLiLabel = GetLabel(ZhanLiLabel);
        m_GoodsMask = GetGameObject(GoodsMask);
        m_GoodsMaskLabel = GetLabel(GoodsMaskLabel);
        m_GoodsMaskSprite = GetSprite(GoodsMaskSprite);
        try
        {
            m_Role3DModal = GetGameObject(Role3DModal).GetComponent<Modal3DShow>();
            m_GoodsPopupList = GetGameObject(GoodsPopupList).GetComponent<UIPopupList>();
        }
        catch (Exception ex)
        {
            MUDebug.LogError(ex.Message);
        }

        UIEventListener.Get(GetGameObject("HelpCollider")).onClick = delegate (GameObject s)
        {
            GetGameObject("HelpPanel").SetActive(false);
        };

        UIEventListener.Get(GetGameObject("HelpBtn")).onClick = delegate (GameObject s)
        {
            GetGameObject("HelpPanel").SetActive(true);
        };

        m_LblOpeningGridsCount = GetLabel(LblOpeningGridsCount, m_OpenGrid);
        m_LblOpeningGridsTime = GetLabel(LblOpeningGridsTime, m_OpenGrid);
        m_LblOpeningGridsCost = GetLabel(LblOpeningGridsCost, m_OpenGrid);

        m_toggleGreen = GetToggle(n_toggleGreen);
        m_toggleBlue = GetToggle(n_toggleBlue);
        m_togglePurple = GetToggle(n_togglePurple);
        m_toggleOrange = GetToggle(n_toggleOrange);
        m_toggleRed = GetToggle(n_toggleRed);

        redPoint = m_RongLianBtn.transform.FindChild("RedPoint");
        ActivityTipManager.RegActivityTipItem(21008, delegate (int s, ActivityTipItem e)
        {
            if (redPoint != null)
            {
                redPoint.gameObject.SetActive(e.IsActive);
            }
        });
    }

    /// <summary>
    /// Runs when the right panel's position tween finishes. It snaps the panel to a fixed local
    /// position, resets the bag scroll view, marks its panel dirty and repositions the table, then
    /// removes itself from onFinished so each registration fires once. A separate one-shot handler
    /// added in InitializeComponent sets m_RightTweenFinish and refreshes the selected effect on
    /// the same event.
    /// </summary>
    void TweenFinishCallBack()
    {
        m_Right.transform.localPosition = new Vector3(408, 276, 0);

        m_BagScrollView.ResetPosition();

        if (m_BagScrollView.GetComponent<UIPanel>() != null)
        {
            m_BagScrollView.GetComponent<UIPanel>().SetDirty();
        }
        m_BagTable.Reposition();
        EventDelegate.Remove(m_Right.GetComponent<TweenPosition>().onFinished, TweenFinishCallBack);
    }

    /// <summary>
    /// Joins curQualityList with ':' under the key "{RoleID}_HuiQi". For example, [0, 1, 3] is
    /// stored as "0:1:3". An empty list stores an empty string, which InitCurQuality treats as
    /// nothing saved.
    /// </summary>
    void SaveCurQuality()
    {
        if (null != curQualityList)
        {
            StringBuilder builder = new StringBuilder();
            for (int index = 0; index < curQualityList.Count; ++index)
            {
                builder.Append(curQualityList[index]);
                if (index != curQualityList.Count - 1)
                {
                    builder.Append(":");
                }
            }
            PlayerPrefs.SetString(string.Format("{0}_HuiQi", Global.Data.RoleID), builder.ToString());
        }
    }

    /// <summary>
    /// Rebuilds curQualityList from PlayerPrefs and turns on the matching toggles; this runs before
    /// the toggle change handlers are attached later in OnUILoadFinish. int.Parse throws on any
    /// non-numeric piece, so the stored string must keep the colon-joined form that SaveCurQuality
    /// writes.
    /// </summary>
    void InitCurQuality()
    {
        curQualityList.Clear();
        string defaultQuality = PlayerPrefs.GetString(string.Format("{0}_HuiQi", Global.Data.RoleID), string.Empty);
        if (string.IsNullOrEmpty(defaultQuality))
        {
            return;
        }
        string[] strs = defaultQuality.Split(':');
        if (null != strs && 0 != strs.Length)
        {
            for (int index = 0; index < strs.Length; ++index)
            {
                curQualityList.Add(int.Parse(strs[index]));
            }

            // Green stands for both quality 0 and quality 1, mirroring RefreshGoods, which adds
            // both values when green is on. A saved list holding only one of them leaves green
            // off.
            if (curQualityList.Contains(0) && curQualityList.Contains(1))
            {
                m_toggleGreen.value = true;
            }

            if (curQualityList.Contains(2))
            {
                m_toggleBlue.value = true;
            }

            if (curQualityList.Contains(3))
            {
                m_togglePurple.value = true;
            }

            if (curQualityList.Contains(4))
            {
                m_toggleOrange.value = true;
            }

            if (curQualityList.Contains(5))
            {
                m_toggleRed.value = true;
            }
        }
    }

    public HunQiLogic()
    {

    }

    /// <summary>
    /// Runs after the prefab loads: it sets up sorting, restores the filter, prepares the gauge and
    /// wires the arrow, smelt, popup and toggle handlers. It also sends the data request through
    /// LoadRoleHunQI, whose reply is handled by RefreshRoleHunQi.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {

        // The custom sort keeps real goods icons ahead of filler slots and orders goods by
        // quality, combat power and config ID; see SortList.
        m_BagTable.sorting = UITable.Sorting.Custom;
        m_BagTable.onCustomSort = SortList;

        // Restores the saved quality filter before the forced rebuild in RefreshRoleHunQi reads
        // the toggles.
        InitCurQuality();

        // When this system parameter is non-zero, fashion visibility clicks are not sent at once.
        // Each click flips switchFashionCount between 0 and 1, and Close sends the final state
        // only when the count is 1, so an even number of clicks sends nothing.
        setVisibleHideSwitchIsNB = ConfigSystemParam.GetSystemParamIntNumByName("setVisibleHideIsNB") != 0;

        if (m_Right != null && m_Right.GetComponent<TweenPosition>() != null)
        {
            EventDelegate.Add(m_Right.GetComponent<TweenPosition>().onFinished, TweenFinishCallBack);
        }

        equipFields = ConfigSomething.GetCombatForceInfo(-1);

        Instance = this;
        m_SpUp.gameObject.SetActive(false);
        DeactivateStone();

        // The bag's parent fade tween is fetched, or added if absent. After its delay plus
        // duration, ResetToEnd is applied only if the window is still open, so a closed window's
        // tween is left alone.
        switchTweenAlpha = m_BagScrollView.transform.parent.GetComponent<TweenAlpha>();
        if (null == switchTweenAlpha)
        {
            switchTweenAlpha = m_BagScrollView.transform.parent.gameObject.AddComponent<TweenAlpha>();
        }

        switchTweenPanelStrech = m_BagScrollView.GetComponent<TweenPanelStretch>();
        if (null != switchTweenAlpha)
        {
            float delay = switchTweenAlpha.delay + switchTweenAlpha.duration;
            UIHelper.DelayInvoke(delay, delegate (object sender, EventArgs e)
            {
                if (null != switchTweenAlpha && isOpen())
                {
                    switchTweenAlpha.ResetToEnd();
                }
            });
        }

        // Asks the server for suit, star and experience; the reply arrives through the
        // CMD_SPR_GET_HUNQI_DATA observer and RefreshRoleHunQi.
        LoadRoleHunQI();
        // isAdaptForCurrent compares this tab value with each item's BeiBaoType, so only bag type
        // 1 items and category 55 items are listed.
        CurrentTab = 1;

        // The pedestal in the UI scene holds the "JinDuTiao" mesh. ExpChangeEX animates the
        // "_UCut" float of its material as the experience gauge.
        UISceneManager.Instance.ShowHunQiUIScene();
        GameObject hunqiTaiziGO = UISceneManager.Instance.HunQiTaiZiGameObj;
        Transform tran = hunqiTaiziGO.transform.FindChild("JinDuTiao");
        m_DiZuoJingYanCao = tran.gameObject;
        renderer = m_DiZuoJingYanCao.GetComponent<Renderer>();

        // The loading effect is parented under a new child of the gauge so that ExpChangeEX can
        // rotate that child to follow the gauge. Writing renderQueue through sharedMaterial
        // changes the material asset itself, which affects every renderer that shares it.
        UnityEngine.Object loadingEffectPrefab = Resources.Load("UITeXiao/Prefabs_new/Loading/Loading_JinDuTiao_effect");
        if (null != loadingEffectPrefab)
        {
            try
            {
                GameObject effect = GameObject.Instantiate(loadingEffectPrefab as GameObject);
                mJingDuTiaoTeXiaoParent = NGUITools.AddChild(tran.gameObject);
                effect.transform.SetParent(mJingDuTiaoTeXiaoParent.transform, false);
                effect.transform.localScale = Vector3.one * 0.02465664f;
                effect.transform.localPosition = new Vector3(3.63f, 0.08f, 2.3f);
                effect.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -90));

                Renderer[] rs = effect.GetComponentsInChildren<Renderer>();
                if (null != rs)
                {
                    for (int index = 0; index < rs.Length; ++index)
                    {
                        rs[index].sharedMaterial.renderQueue = 3002;
                    }
                }
            }
            catch (Exception e)
            {
                MUDebug.LogError(e.Message);
            }
        }

        // Right arrow: steps the browsed suit up while it is below the highest configured suit.
        // Reaching the owned suit restores its star count for the stone animation, plays the
        // stones without delay, and refreshes the owned attributes and preview; any other suit
        // shows star 0 with no stones. With the fashion switch on, only the name and stage label
        // change; otherwise the stage model loads. Combat power shows the owned value for the
        // owned suit, and otherwise the value computed for that suit at star 0.
        UIEventListener.Get(m_RBtn.gameObject).onClick = delegate (GameObject g)
        {
            TMTools.PlaySoundAudio(42);
            int curSuit = 0;
            int curStar = 0;
            HunQiVO.GetMaxSuitAndSatr(out curSuit, out curStar);
            if (curSuit > mSelectSuit)
            {
                mSelectSuit++;
                DeactivateStone();
                if (mSelectSuit == mSuit)
                {
                    mBPlayFirstAnimationClip = 1;
                    mStoneStartIndex = 0;
                    mInitStoneEndIndex = mStar;
                    int[] nextSuitAndLever = GetNextSuitAndLevel(mSelectSuit, mStar);
                    RefreshAttInf(mSuit, mStar);
                    updateRightPropValue();
                    freshButState(mSuit, curSuit, curStar);
                }
                else
                {
                    mStoneStartIndex = 0;
                    mInitStoneEndIndex = 0;
                    RefreshAttInf(mSelectSuit, 0, 1, 0);
                }
                if (currentFasionSurfaceData != null && m_FashionVisibleSwitch.value)
                {
                    UpdateJieAndNameUI(HunQiVO.GetHunQiVoByLevelAndJieShu(mSelectSuit, 0));//实际等于获取某个阶                    
                }
                else
                {
                    LoadModel(HunQiVO.GetHunQiVoByLevelAndJieShu(mSelectSuit, 0));//实际等于获取某个阶
                }
                RefreshBtns();

                if (mSelectSuit == mSuit)
                {
                    RefreshZhanDouLi();
                }
                else
                {
                    double combat = CombatforceCtr.GetHunQiCombatForce(mSelectSuit, 0);
                    m_ZhanLiLabel.text = combat.ToString("f0");
                }
            }
        };

        // Left arrow: steps the browsed suit down while it is above 1. At the owned suit it
        // restores the owned stars and attributes like the right arrow. Any other suit is shown
        // through RefreshAttInf's browse mode with the highest configured star, and that many
        // stones are queued. Combat power always shows the owned value here.
        UIEventListener.Get(m_LBtn.gameObject).onClick = delegate (GameObject g)
        {
            TMTools.PlaySoundAudio(42);
            int curSuit = 0;
            int curStar = 0;
            HunQiVO.GetMaxSuitAndSatr(out curSuit, out curStar);
            if (1 < mSelectSuit)
            {
                mSelectSuit--;
                DeactivateStone();

                mBPlayFirstAnimationClip = 1;
                if (mSelectSuit == mSuit)
                {
                    int[] nextSuitAndLever = GetNextSuitAndLevel(mSelectSuit, mStar);
                    RefreshAttInf(mSuit, mStar);
                    updateRightPropValue();

                    mStoneStartIndex = 0;
                    mInitStoneEndIndex = mStar;

                    freshButState(mSuit, curSuit, curStar);
                }
                else
                {
                    RefreshAttInf(mSelectSuit, curStar, 1, 0);
                    mStoneStartIndex = 0;
                    mInitStoneEndIndex = curStar;
                }
               

                if (currentFasionSurfaceData != null && m_FashionVisibleSwitch.value)
                {
                    UpdateJieAndNameUI(HunQiVO.GetHunQiVoByLevelAndJieShu(mSelectSuit, 0));//实际等于获取某个阶                    
                }
                else
                {
                    LoadModel(HunQiVO.GetHunQiVoByLevelAndJieShu(mSelectSuit, 0));//实际等于获取某个阶
                }
                RefreshBtns();
                RefreshZhanDouLi();
            }
        };

        // Smelt button: if another suit is being browsed, the view first snaps back to the owned
        // suit. It then walks the bag table, and each icon with an active selection frame adds
        // "id," to the message and feeds the checks. A forge level of 3 or more sets bClose,
        // quality above 3 and an awaken level above 0 each add to guiZhongCout, refining
        // properties add to tempEquipCout, and each of the first six '|'-separated jewel entries
        // above 10 counts as a gem. For role 1001 with items 5 and 9 selected, the message is
        // "1001:5,9,".
        UIEventListener.Get(m_RongLianBtn.gameObject).onClick = delegate (GameObject g)
        {
            TMTools.PlaySoundAudio(42);
            if (mSelectSuit != mSuit)
            {
                DeactivateStone();
                mStoneStartIndex = 0;
                mInitStoneEndIndex = mStar;
                mSelectSuit = mSuit;
                RefreshAttInf(mSuit, mStar);
               

                if (currentFasionSurfaceData != null && m_FashionVisibleSwitch.value)
                {
                    UpdateJieAndNameUI(HunQiVO.GetHunQiVoByLevelAndJieShu(mSelectSuit, 0));//实际等于获取某个阶                    
                }
                else
                {
                    LoadModel(HunQiVO.GetHunQiVoByLevelAndJieShu(mSuit, mStar));
                }
                RefreshBtns();
            }
            m_HunQi_RongLian_effect.SetActive(false);
            byte bClose = 0;
            string Cmdmsg = Global.Data.roleData.RoleID + ":";
            zhuangBeiCount = 0;
            int equipGemCout = 0;
            int guiZhongCout = 0;
            int tempEquipCout = 0;
            IEnumerator<Transform> itor = m_BagTable.GetChildList().GetEnumerator();
            List<GoodsData> HaveGemGoodDatas = new List<GoodsData>();
            while (itor.MoveNext())
            {
                if (null != itor.Current)
                {
                    GoodsIcon gIcon = itor.Current.GetComponent<GoodsIcon>();

                    if (null != gIcon && gIcon.GoodData != null && gIcon.SelectSprite.gameObject.activeSelf)
                    {
                        GoodVO goodsVo = ConfigVO<GoodVO>.Instance.GetData(gIcon.goodsData.GoodsID);
                        if (goodsVo != null)
                        {
                            if (gIcon.goodsData.Forge_level >= 3)
                            {
                                bClose = 1;
                            }
                            if (goodsVo.GoodsQuality > 3)
                            {
                                guiZhongCout += 1;
                            }
                            if (gIcon.goodsData.EquipAwakeLevel > 0)
                            {
                                guiZhongCout += 1;
                            }
                            if (gIcon.goodsData.Refining_Props.Count > 0)
                            {
                                tempEquipCout++;
                            }
                        }
                        Cmdmsg += gIcon.GoodData.Id;
                        Cmdmsg += ",";

                        zhuangBeiCount++;

                        string[] gemList = gIcon.goodsData.Jewellist.Split('|');
                        bool isEquipHaveGem = false;
                        for (int indexG = 1; indexG <= 6; indexG++)
                        {
                            if (gemList.Length >= indexG && Global.SafeConvertToInt64(gemList[indexG - 1]) > 10)
                            {
                                equipGemCout += 1;
                                isEquipHaveGem = true;
                            }
                        }
                        if (isEquipHaveGem) HaveGemGoodDatas.Add(gIcon.goodsData);


                    }

                }
            }

            // A message equal to the bare "RoleID:" prefix means nothing was selected, so only a
            // hint is shown.
            if (Cmdmsg == Global.Data.roleData.RoleID + ":")
            {
                Super.HintMainText(Localization.Get("STR_QINGXUANZEBEIRONGLIAN5411"), 0, MainHintLogic.HintIconType.Goods); return;
            }
            // Confirmations run in a chain: refining properties first, then quality or awakening,
            // then rongLianRunAction's gem or forge prompts. Each dialog's confirm runs the next
            // step, and the first two boxes are kept in guiZhongMsgBoxUILogic so Close can dismiss
            // an open one.
            Action rongLianAction = delegate ()
            {
                if (guiZhongCout > 0)
                {
                    guiZhongMsgBoxUILogic = TMUITool.MessageBox(Localization.Get("STR_CIWUPINBIJIAOGUI5412"), delegate (GameObject ggg)
                    {
                        rongLianRunAction(equipGemCout, bClose, HaveGemGoodDatas, Cmdmsg);
                    });
                }
                else
                {
                    rongLianRunAction(equipGemCout, bClose, HaveGemGoodDatas, Cmdmsg);
                }
            };
            if (tempEquipCout > 0)
            {
                guiZhongMsgBoxUILogic = TMUITool.MessageBox(Localization.Get("STR_BEIRONGLIANDEZHUANGBEI313"), delegate (GameObject ggg)
                {
                    rongLianAction();
                });
            }
            else
            {
                rongLianAction();
            }


        };

        // Popup changes rebuild the list through the string overload of RefreshGoods. Toggle
        // changes save their setting and rebuild through the quality-list overload.
        EventDelegate.Add(m_GoodsPopupList.onChange, this.OnGoodsPopupListChange);
        UIEventListener.Get(m_GoodsPopupList.gameObject).onClick = PopopListOnClick;

        EventDelegate.Add(m_toggleGreen.onChange, OnToggleGreenChange);
        EventDelegate.Add(m_toggleBlue.onChange, OnToggleBlueChange);
        EventDelegate.Add(m_togglePurple.onChange, OnTogglePurpleChange);
        EventDelegate.Add(m_toggleOrange.onChange, OnToggleOrangeChange);
        EventDelegate.Add(m_toggleRed.onChange, OnToggleRedChange);

        // HideNetWaiting in RefreshRoleHunQi and in HunQiUpCallBack hides the waiting indicator
        // opened here.
        Super.ShowNetWaiting(null, false);
    }

    /// <summary>
    /// Last stage before sending. If gems are present, a confirm dialog compares
    /// GoodsManager.LastBagCount with the gem count; when it is high enough, the dialog sends one
    /// gem-removal command per gem-holding item and then the level-up message. With three gems and
    /// a count of two, it only shows a hint and sends nothing. Without gems, the message goes out
    /// at once unless bClose is set, in which case a confirmation built from coloured localized
    /// pieces must be accepted first.
    /// </summary>
    private void rongLianRunAction(int equipGemCout, byte bClose, List<GoodsData> HaveGemGoodDatas, string Cmdmsg)
    {
        if (equipGemCout > 0)
        {
            string msg = Localization.Get("STR_DANGQIANYOUZHUANGBEISHANG2160");

            string[] btnStr = new string[2] { Localization.Get("STR_Common_Sure"), Localization.Get("STR_Common_Cancel") };
            TMUITool.MessageBox(msg, delegate (GameObject s1)
            {
                if (GoodsManager.LastBagCount() >= equipGemCout)
                {
                    for (int i = 0; i < HaveGemGoodDatas.Count; i++)
                    {
                        if (HaveGemGoodDatas[i] != null)
                        {
                            GameInstance.Game.CMDSPRGEMREMOVEFROMEQUIP(HaveGemGoodDatas[i].Id);
                        }
                    }
                    Super.ShowNetWaiting(null, false);
                    GameUIFrameLogic.GetInstance().SendMessage(AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_HUNQI_LVL_UP, Cmdmsg);
                }
                else
                {
                    Super.HintMainText(Localization.Get("STR_DANGQIANBEIBAOYIMAN2161"), 0, MainHintLogic.HintIconType.Goods);
                }
            }, delegate (GameObject s1)
            {
            }, btnStr[0], btnStr[1],true);
            return;
        }
        else
        {
            if (bClose == 0)
            {
                Super.ShowNetWaiting(null, false);
                GameUIFrameLogic.GetInstance().SendMessage(AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_HUNQI_LVL_UP, Cmdmsg);
            }
            else
            {
                string msg = string.Format("{0}{1}{2}{3}"
                    , Localization.Get("STR_BEIRONGLIANDEZHUANGBEI2614")
                    , Global.GetColorStringForNGUIText("7ae47a", Localization.Get("STR_YIQIANGHUA5413"))
                    , Localization.Get("STR_DEZHUANGBEISHIFOUJI2616")
                    , Global.GetColorStringForNGUIText("8dacc8", Localization.Get("STR_YIQIANGHUAZHUANGBEIRONG2617"))); 

                string[] btnStr = new string[2] { Localization.Get("STR_Common_Sure"), Localization.Get("STR_Common_Cancel") };
                TMUITool.MessageBox(msg, delegate (GameObject s)
                {
                    Super.ShowNetWaiting(null, false);
                    GameUIFrameLogic.GetInstance().SendMessage(AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_HUNQI_LVL_UP, Cmdmsg);
                }, delegate (GameObject s)
                {
                }, btnStr[0], btnStr[1], true);
            }
        }
    }

    /// <summary>
    /// Sets the smelt button and its sibling sprites for a browsed suit. The full-level test looks
    /// at the owned mSuit and mStar, not newSuit, and takes priority: it hides the button and shows
    /// the full sprite. Otherwise a lower suit hides both, the owned suit shows the button, and a
    /// higher suit shows the not-active sprite.
    /// </summary>
    private void freshButState(int newSuit, int maxSuit, int maxStar)
    {
        if (mSuit == maxSuit && mStar == maxStar)
        {
            m_RongLianBtn.gameObject.SetActive(false);
            m_SpriteNoActive.gameObject.SetActive(false);
            m_SpriteIsFull.gameObject.SetActive(true);
        }
        else if (newSuit < mSuit)
        {
            m_RongLianBtn.gameObject.SetActive(false);
            m_SpriteNoActive.gameObject.SetActive(false);
        }
        else if (newSuit == mSuit)
        {
            m_RongLianBtn.gameObject.SetActive(true);
            m_SpriteNoActive.gameObject.SetActive(false);
        }
        else
        {
            m_RongLianBtn.gameObject.SetActive(false);
            m_SpriteNoActive.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Each colour toggle handler copies its state into the matching SysSetting flag, then
    /// OnToggleChange saves the settings and may rebuild the list.
    /// </summary>
    void OnToggleGreenChange()
    {
        Global.Data.SysSetting.eatlv = m_toggleGreen.value;
        OnToggleChange();
    }

    void OnToggleBlueChange()
    {
        Global.Data.SysSetting.eatLan = m_toggleBlue.value;
        OnToggleChange();
    }

    void OnTogglePurpleChange()
    {
        Global.Data.SysSetting.eatZi = m_togglePurple.value;
        OnToggleChange();
    }

    void OnToggleOrangeChange()
    {
        Global.Data.SysSetting.eatCheng = m_toggleOrange.value;
        OnToggleChange();
    }

    void OnToggleRedChange()
    {
        Global.Data.SysSetting.eatHong = m_toggleRed.value;
        OnToggleChange();
    }

    /// <summary>
    /// flag turns true on the first server data or the first popup change. Toggle events fired
    /// before then save settings but do not rebuild the bag.
    /// </summary>
    void OnToggleChange()
    {
        Global.SaveSystemSettings();
        if (flag)
        {
            RefreshGoods(false);
        }
    }

    /// <summary>
    /// Rebuild driven by the colour toggles. At the top suit and star, the bag, popup, VIP toggle
    /// and smelt button are hidden, the mask shows a localized notice and the gauge is emptied.
    /// Otherwise the toggles map to qualities (green adds 0 and 1, blue 2, purple 3, orange 4, red
    /// 5), so green plus purple gives [0, 1, 3]. Unless forced, an unchanged set returns early.
    /// Both coroutine handles are stopped before a new rebuild starts, so two rebuilds do not
    /// interleave.
    /// </summary>
    void RefreshGoods(bool force = false)
    {
        int curSuit = 0;
        int curStar = 0;
        HunQiVO.GetMaxSuitAndSatr(out curSuit, out curStar);
        if (mSuit == curSuit && mStar == curStar)
        {
            m_GoodsPopupList.transform.parent.gameObject.SetActive(false);
            m_GoodsMask.SetActive(true);
            m_GoodsMaskLabel.text = Global.GetColorStringForNGUIText("8dacc8", Localization.Get("STR_GAIHUNQIYITISHENG5414"));
            m_BagScrollView.gameObject.SetActive(false);
            m_VIPTeQuan.gameObject.SetActive(false);
            m_VIPTeQuan.value = false;
            m_GoodsMaskSprite.alpha = 0.4f;
            m_RongLianBtn.gameObject.SetActive(false);
            m_SpriteIsFull.gameObject.SetActive(true);
            EXPValueChange(0f);
            mJingDuTiaoTeXiaoParent.gameObject.SetActive(false);
            if (m_PreJinDuTiao != null)
            {
                Transform gameObj = m_PreJinDuTiao.transform.parent;
                if (gameObj != null)
                {
                    gameObj.gameObject.SetActive(false);
                }
            }
            return;
        }
        m_GoodsPopupList.gameObject.SetActive(true);
        m_BagScrollView.gameObject.SetActive(true);
        m_GoodsMask.SetActive(false);

        List<int> localQualityArr = new List<int>();
        if (m_toggleGreen.value)
        {
            localQualityArr.Add(0);
            localQualityArr.Add(1);
        }

        if (m_toggleBlue.value)
        {
            localQualityArr.Add(2);
        }

        if (m_togglePurple.value)
        {
            localQualityArr.Add(3);
        }

        if (m_toggleOrange.value)
        {
            localQualityArr.Add(4);
        }

        if (m_toggleRed.value)
        {
            localQualityArr.Add(5);
        }

        if (!force && Global.IsListValueEqual(curQualityList, localQualityArr))
        {
            return;
        }

        if (null != ieShowBagGridItemStr)
        {
            aTmUIPanel.StopCoroutine(ieShowBagGridItemStr);
        }

        if (null != curShowBagGridItemItor)
        {
            aTmUIPanel.StopCoroutine(curShowBagGridItemItor);
        }
        curShowBagGridItemItor = ShowBagGridItem(localQualityArr);
        aTmUIPanel.StartCoroutine(curShowBagGridItemItor);

        // StartCoroutine runs the rebuild up to its first yield at once, and that part has already
        // assigned curQualityList, so the list saved here is the new one.
        SaveCurQuality();
    }

    /// <summary>
    /// One handle for each rebuild overload. Each RefreshGoods overload stops both before starting
    /// its own, so the list rebuild and the string rebuild cannot run together.
    /// </summary>
    IEnumerator curShowBagGridItemItor = null;
    IEnumerator ieShowBagGridItemStr = null;
    /// <summary>
    /// Quality-list rebuild spread over frames. It stores the list, releases pooled icons, parks
    /// the remaining children off-screen and clears the table, then waits a frame. Listed goods
    /// must have a non-zero count, not be in use, sit at site 0 and fit the tab; those whose
    /// quality is in the list and whose forge level is below 3 start selected. After the icons are
    /// added, filler slots pad the table up to BagNum, for example 70 fillers for 30 items in a bag
    /// of 100.
    /// </summary>
    IEnumerator ShowBagGridItem(List<int> qualityArr)
    {
        curQualityList = qualityArr;
        ReleaseGoodIcons();
        CacheBackSprite();
        m_BagTable.Clear();
        yield return null;
        byte BChose = 0;
        List<GoodsData> temp = new List<GoodsData>(); //所有符合标准的物品
        List<long> SelectGoodsID = new List<long>(); //默认选中的物品
        if (null != Global.Data.roleData.GoodsDataList && 0 < Global.Data.roleData.GoodsDataList.Count)
        {
            for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
            {
                if (Global.Data.roleData.GoodsDataList[i].GCount == 0 || 0 < Global.Data.roleData.GoodsDataList[i].Using || 0 != Global.Data.roleData.GoodsDataList[i].Site || !isAdaptForCurrent(Global.Data.roleData.GoodsDataList[i], CurrentTab))
                {
                    continue;
                }
                temp.Add(Global.Data.roleData.GoodsDataList[i]);
                GoodVO gVo = ConfigGoods.GetGoodsXmlNodeByID(Global.Data.roleData.GoodsDataList[i].GoodsID);
                if (gVo != null && qualityArr.Contains(gVo.GoodsQuality))
                {
                    if (Global.Data.roleData.GoodsDataList[i].Forge_level < 3)
                    {
                        //检查Forge_level不等于3的装备的强化等级，如果是3级的，不添加进来
                        SelectGoodsID.Add(Global.Data.roleData.GoodsDataList[i].Id);
                    }
                }
            }
            yield return null;
        }

        ResetShowGoodData();
        // A non-empty quality list turns on auto-selection; with an empty list every icon starts
        // unselected.
        if (qualityArr.Count > 0)
        {
            BChose = 1;
        }
        else
        {
            BChose = 0;
        }
        for (int i = 0; i < temp.Count; i++)
        {
            if (null == temp[i])
            {
                continue;
            }
            GoodsIcon icon = AddGoodIcon(i, temp[i], m_BagTable.transform);
            icon.goodsData = temp[i];
            icon.SetPartent(m_BagTable.transform);

            UIDragScrollView dragScrollView = icon.GetComponent<UIDragScrollView>();
            if (null == dragScrollView)
            {
                dragScrollView = icon.gameObject.AddComponent<UIDragScrollView>();
            }
            if (0 == BChose)
            {
                DisEnableSelectEffectForGoodsIcon(icon);
            }
            else
            {
                if (SelectGoodsID.Contains(temp[i].Id))
                {
                    AddSpriteForGoodsIcon(icon);
                }
                else
                {
                    DisEnableSelectEffectForGoodsIcon(icon);
                }
            }
        }

        // The selection count restarts from the auto-selected set, so clicks after a rebuild
        // adjust from this value.
        selectCount = SelectGoodsID.Count;
        if (m_RightTweenFinish)//判断右边数据是否更新完毕
        {
            CheckXuanZhongEffectt();
        }
        for (int i = temp.Count; i < Global.Data.roleData.BagNum; i++)
        {
            AddNoneGoodIcon();
        }

        if (!bagTableIsHaveSelect())
        {
            IsShowArrow = false;
            IsShowRightProperty = false;
        }
        else
        {
            IsShowArrow = true;
        }
        // Preview attributes are recalculated only when IsShowRightProperty is already true;
        // otherwise updateRightPropValue returns at once.
        updateRightPropValue();
        m_BagTable.Reposition();
        m_BagScrollView.ResetPosition();
    }
    int selectCount = 0;
    /// <summary>
    /// Setting this shows each arrow only where isPropertyUpgrade holds true at the same index, so
    /// attributes that do not increase keep their arrow hidden whatever the value. RefreshAttInf
    /// rebuilds both lists.
    /// </summary>
    bool IsShowArrow
    {
        get
        {
            return _isShowArrow;
        }
        set
        {
            _isShowArrow = value;
            if (null != starTransform)
            {
                for (int index = 0; index < starTransform.Count; ++index)
                {
                    if (null != starTransform[index])
                    {
                        starTransform[index].gameObject.SetActive(isPropertyUpgrade[index] == false ? false : value);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows or hides the label holding next-level increases. Callers set it true when the current
    /// or projected experience reaches the stage requirement.
    /// </summary>
    bool IsShowRightProperty
    {
        get
        {
            return _isShowRightProperty;
        }
        set
        {
            _isShowRightProperty = value;
            if (null != m_NextLabel)
            {
                m_NextLabel.gameObject.SetActive(value);
            }
        }
    }
    /// <summary>
    /// Shows the selected-equipment effect when at least one item is counted as selected.
    /// </summary>
    void CheckXuanZhongEffectt()
    {
        if (selectCount > 0)
        {
            m_HunQi_TunShi_XuanZhongZhuangBei_effect.SetActive(true);
        }
        else
        {
            m_HunQi_TunShi_XuanZhongZhuangBei_effect.SetActive(false);
        }
    }


    #endregion

    #region 按钮点击

    /// <summary>
    /// Table comparer. A goods icon scores 1000 and a filler 0. When either side lacks an icon, the
    /// result is indexB minus indexA, so an icon against a filler gives -1000 and the icon comes
    /// first, and two fillers compare equal. Two icons fall through to SortWithGoodsData.
    /// </summary>
    private int SortList(Transform a, Transform b)
    {
        GoodsIcon iconA = a.GetComponent<GoodsIcon>();
        GoodsIcon iconB = b.GetComponent<GoodsIcon>();
        int indexA = a.GetComponent<GoodsIcon>() != null ? 1000 : 0;
        int indexB = b.GetComponent<GoodsIcon>() != null ? 1000 : 0;
        return (iconA == null || iconB == null) ? (indexB - indexA) : this.SortWithGoodsData(iconA.goodsData, iconB.goodsData);
    }

    /// <summary>
    /// Orders by quality descending, then by equipment combat power from GoodsManager descending,
    /// then by config ID ascending. For example, quality 4 sorts before quality 3 whatever the
    /// power. Missing data or config makes the pair compare equal.
    /// </summary>
    private int SortWithGoodsData(GoodsData a, GoodsData b)
    {
        if (a == null || b == null)
        {
            return 0;
        }
        GoodVO aVo = ConfigVO<GoodVO>.Instance.GetData(a.GoodsID);
        GoodVO bVo = ConfigVO<GoodVO>.Instance.GetData(b.GoodsID);
        if (aVo == null || bVo == null)
        {
            return 0;
        }

        if (aVo.GoodsQuality != bVo.GoodsQuality)
        {
            return bVo.GoodsQuality.CompareTo(aVo.GoodsQuality);
        }

        double aZhanLi = GoodsManager.GetEquipZhanLi(a, true);
        double bZhanLi = GoodsManager.GetEquipZhanLi(b, true);
        if (aZhanLi != bZhanLi)
        {
            return bZhanLi.CompareTo(aZhanLi);
        }

        return aVo.ID.CompareTo(bVo.ID);
    }

    /// <summary>
    /// Opens the popup, then gives a black shadow to every label in the "Drop-down List" found by
    /// name under the popup's parent. If that object is absent, nothing is styled.
    /// </summary>
    private void PopopListOnClick(GameObject go)
    {
        TMTools.PlaySoundAudio(42);
        m_GoodsPopupList.Show();
        Transform trans = m_GoodsPopupList.transform.parent.FindChild("Drop-down List");
        if (null != trans)
        {
            UILabel[] labels = trans.GetComponentsInChildren<UILabel>();
            if (null != labels && 0 < labels.Length)
            {
                for (int index = 0; index < labels.Length; ++index)
                {
                    labels[index].effectStyle = UILabel.Effect.Shadow;
                    labels[index].effectColor = Color.black;
                }
            }
        }
    }

    /// <summary>
    /// Sets the look and clickability of the arrows from the browsed suit compared with the owned
    /// suit. At suit 1 or below the owned suit, left is disabled and right enabled. Above the owned
    /// suit or at the highest suit, right is disabled and left enabled. Otherwise both work. The
    /// first test takes priority, so with a single configured suit, left is disabled and right
    /// stays enabled.
    /// </summary>
    private void RefreshBtns()
    {
        int maxSuit = 0;
        int maxStar = 0;
        HunQiVO.GetMaxSuitAndSatr(out maxSuit, out maxStar);
        if (mSelectSuit < mSuit || 1 == mSelectSuit)
        {
            ChangeBtnState(m_LBtn, "JianTou_You", false, -180);
            ChangeBtnState(m_RBtn, "JianTou_Zuo", true, 0);
        }
        else if (mSelectSuit > mSuit || maxSuit == mSelectSuit)
        {
            ChangeBtnState(m_RBtn, "JianTou_You", false, -180);
            ChangeBtnState(m_LBtn, "JianTou_Zuo", true, 0);
        }
        else
        {
            ChangeBtnState(m_LBtn, "JianTou_Zuo", true, 0);
            ChangeBtnState(m_RBtn, "JianTou_Zuo", true, 0);
        }
    }

    /// <summary>
    /// All four state sprites get the same name, so the arrow keeps one look. Disabling the
    /// BoxCollider is what blocks clicks, and the Y rotation mirrors the sprite, with -180 used for
    /// disabled arrows here.
    /// </summary>
    private void ChangeBtnState(UIButton btn, string Name, bool enabled, float Y)
    {
        if (null != btn && !string.IsNullOrEmpty(Name))
        {
            btn.normalSprite = Name;
            btn.hoverSprite = Name;
            btn.pressedSprite = Name;
            btn.disabledSprite = Name;
            btn.GetComponent<BoxCollider>().enabled = enabled;
            btn.transform.localRotation = Quaternion.Euler(new Vector3(0, Y, 0));
        }
    }
    #endregion

    #region 客户端中转协议
    /// <summary>
    /// The request body is just the role ID as text.
    /// </summary>
    private void LoadRoleHunQI()
    {
        GameUIFrameLogic.GetInstance().SendMessage(AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_GET_HUNQI_DATA, Global.Data.roleData.RoleID.ToString());
    }

    /// <summary>
    /// Applies the server state. At the top suit and star, the stored experience is forced to 0.
    /// Setting flag before the forced RefreshGoods lets later toggle and popup changes rebuild the
    /// list. With bDeasAbleStone 0, all stones are hidden and the sequence restarts from stone 0;
    /// with 1, the start index chosen by the caller is kept and the Update loop restarts, so only
    /// newly earned stones replay. For experience 300 of 1000, the gauge target becomes 0.7, the
    /// bar 0.3 and the label "300/1000".
    /// </summary>
    public void RefreshRoleHunQi(int Suit, int Star, int Exp, byte bDeasAbleStone = 0)
    {
        Super.HideNetWaiting();
        mSuit = Suit;
        mStar = Star;

        int MaxSuit, MaxStar;
        HunQiVO.GetMaxSuitAndSatr(out MaxSuit, out MaxStar);
        if (mSuit == MaxSuit && mStar == MaxStar)
        {
            mEXP = 0;
        }
        else
        {
            mEXP = Exp;
        }
        RefreshZhanDouLi();
        RefreshAttInf(Suit, Star);
        if (!flag)
        {
            flag = true;
        }
        RefreshGoods(true);
        if (0 == bDeasAbleStone)
        {
            DeactivateStone();
        }
        else
        {
            UpDateIsOver = 0;
        }
        mInitStoneEndIndex = Star;
        mSelectSuit = mSuit;
        HunQiVO vo = HunQiVO.GetHunQiVoByLevelAndJieShu(Suit, Star);
        if (null != vo)
        {
            LoadCurrentModel();
            direction = 0;
            EXPValueChange(Mathf.Clamp01(1 - (float)Exp / vo.Exp));
            GetTMSlider("JinDuTiao").value = (float)Exp / (float)vo.Exp;
            m_JinDuLabel.text = string.Format("{0}/{1}", Exp, vo.Exp);
            IsShowRightProperty = Exp >= vo.Exp;
            m_PreJinDuTiao.value = 0f;
        }
        RefreshBtns();
        // Moves the vessel objects to the "MUUI" layer so the UI camera renders them.
        U3DUtils.ReplaceLayerInChildren(m_HQObj, LayerMask.NameToLayer("MUUI"));
    }

    /// <summary>
    /// Fills the attribute, name and increase labels for one stage. IsNextLevel 0 compares the
    /// given stage with the next one from GetNextSuitAndLevel and sets the button by suit.
    /// IsNextLevel 100 compares the owned stage with the given one and leaves the buttons alone;
    /// updateRightPropValue uses this mode for its preview. Any other value compares the given
    /// stage with itself, or with the owned stage when Suit equals mSuit. A missing next record
    /// leaves the labels empty after they are cleared.
    /// </summary>
    private void RefreshAttInf(int Suit, int Star, byte IsNextLevel = 0, byte bDeasAbleStone = 0)
    {
        HunQiVO curVo = null;
        HunQiVO nextVo = null;
        if (IsNextLevel == 0)
        {
            curVo = HunQiVO.GetHunQiVoByLevelAndJieShu(Suit, Star);
            int[] nextSuitAndStar = GetNextSuitAndLevel(Suit, Star);
            nextVo = HunQiVO.GetHunQiVoByLevelAndJieShu(nextSuitAndStar[0], nextSuitAndStar[1]);
            if (Suit < mSuit)
            {
                m_RongLianBtn.gameObject.SetActive(false);
                m_SpriteNoActive.gameObject.SetActive(false);
            }
            else if (Suit == mSuit)
            {
                m_RongLianBtn.gameObject.SetActive(true);
                m_SpriteNoActive.gameObject.SetActive(false);
            }
            else
            {
                m_RongLianBtn.gameObject.SetActive(false);
                m_SpriteNoActive.gameObject.SetActive(true);
            }
        }
        else if (IsNextLevel == 100)
        {
            curVo = HunQiVO.GetHunQiVoByLevelAndJieShu(mSuit, mStar);
            nextVo = HunQiVO.GetHunQiVoByLevelAndJieShu(Suit, Star);
        }
        else if (Suit < mSuit)
        {
            MUDebug.Log("已开启");
            curVo = HunQiVO.GetHunQiVoByLevelAndJieShu(Suit, Star);
            nextVo = HunQiVO.GetHunQiVoByLevelAndJieShu(Suit, Star);
            m_RongLianBtn.gameObject.SetActive(false);
            m_SpriteNoActive.gameObject.SetActive(false);
            m_SpriteIsFull.gameObject.SetActive(false);
        }
        else if (Suit == mSuit)
        {
            curVo = HunQiVO.GetHunQiVoByLevelAndJieShu(mSuit, mStar);
            nextVo = HunQiVO.GetHunQiVoByLevelAndJieShu(Suit, Star);
            m_RongLianBtn.gameObject.SetActive(true);
            m_SpriteNoActive.gameObject.SetActive(false);
        }
        else
        {
            curVo = HunQiVO.GetHunQiVoByLevelAndJieShu(Suit, Star);
            nextVo = HunQiVO.GetHunQiVoByLevelAndJieShu(Suit, Star);
            m_RongLianBtn.gameObject.SetActive(false);
            m_SpriteNoActive.gameObject.SetActive(true);
        }

        m_AttLabel.text = string.Empty;
        m_NextLabel.text = string.Empty;
        m_NameLabel.text = string.Empty;
        DeactivateAllStar();

        DictionaryView<string, List<double>> curAttData = null;
        if (curVo != null)
        {
            curAttData = GetHunQiAttData(curVo);
        }
        if (nextVo == null)
        {
            return;
        }

        DictionaryView<string, List<double>> nextAttData = GetHunQiAttData(nextVo);
        GetBaseAttributeStr(curAttData, nextAttData, true);
        bool hasNextValue = false;
        // The first arrow sits 10 units below the label's top, and each line moves it down by font
        // size plus spacing. With size 20 and spacing 4, arrows land at -10, -34 and -58 relative
        // to the label.
        float starY = m_AttLabel.transform.localPosition.y - 10f;
        isPropertyUpgrade = new List<bool>();
        starTransform = new List<Transform>();
        foreach (KeyValuePair<string, string> pair in AttDic)
        {
            if (!NameDic.ContainsKey(pair.Key) || !IsAttShownForOccupation(pair.Key))
            {
                continue;
            }

            m_NameLabel.text += Global.GetColorStringForNGUIText("8dacc8", NameDic[pair.Key]) + Environment.NewLine;
            m_AttLabel.text += Global.GetColorStringForNGUIText("ffffff", pair.Value) + Environment.NewLine;
            if (NextLevelAttDic.ContainsKey(pair.Key))
            {
                string addStr = NextLevelAttDic[pair.Key];
                string[] nextArr = addStr.Split('-');
                string[] curArr = pair.Value.Split('-');
                // GetBaseAttributeStr is called with the next values as absolutes, so the increase
                // is computed here: "100-200" against "120-260" shows "20-60", and "5%" against
                // "8%" shows "3%". A line with no increase gets an empty string and a hidden
                // arrow.
                if (nextArr.Length == 2 && curArr.Length == 2)
                {
                    double minAdd = double.Parse(nextArr[0]) - double.Parse(curArr[0]);
                    double maxAdd = double.Parse(nextArr[1]) - double.Parse(curArr[1]);
                    if (minAdd > 0 || maxAdd > 0)
                    {
                        addStr = string.Format("{0}-{1}", minAdd, maxAdd);
                        isPropertyUpgrade.Add(true);
                    }
                    else
                    {
                        addStr = string.Empty;
                        isPropertyUpgrade.Add(false);
                    }
                }
                else if (nextArr.Length == 1 && curArr.Length == 1)
                {
                    if (!nextArr[0].Contains("%"))
                    {
                        double add = double.Parse(nextArr[0]) - double.Parse(curArr[0]);
                        if (add > 0)
                        {
                            addStr = string.Format("{0}", add);
                            isPropertyUpgrade.Add(true);
                        }
                        else
                        {
                            addStr = string.Empty;
                            isPropertyUpgrade.Add(false);
                        }
                    }
                    else
                    {
                        string nextPercent = nextArr[0];
                        string curPercent = curArr[0];
                        double add = double.Parse(nextPercent.Substring(0, nextPercent.Length - 1)) - double.Parse(curPercent.Substring(0, curPercent.Length - 1));
                        if (add > 0)
                        {
                            addStr = string.Format("{0}%", add);
                            isPropertyUpgrade.Add(true);
                        }
                        else
                        {
                            addStr = string.Empty;
                            isPropertyUpgrade.Add(false);
                        }
                    }
                }
                m_NextLabel.text += Global.GetColorStringForNGUIText("7ae47a", addStr) + Environment.NewLine;
                starTransform.Add(AddStar(starY));
                hasNextValue = true;
            }
            else
            {
                m_NextLabel.text += Environment.NewLine;
            }
            // Every shown attribute advances the arrow position, even one without a next value, so
            // the arrows stay level with their text lines.
            starY -= m_AttLabel.fontSize + m_AttLabel.spacingY;
        }

        for (int index = 0; index < starTransform.Count; ++index)
        {
            starTransform[index].gameObject.SetActive(isPropertyUpgrade[index] && IsShowArrow);
        }

        // When any increase column exists, the current values are left-aligned at x -46; without
        // one they are right-aligned at x 240.
        m_AttLabel.pivot = hasNextValue ? UIWidget.Pivot.TopLeft : UIWidget.Pivot.TopRight;
        m_AttLabel.transform.localPosition = new Vector3(hasNextValue ? -46 : 240, m_AttLabel.transform.localPosition.y, m_AttLabel.transform.localPosition.z);
        // Only the first entry of NewLevelAttDic is appended, in grey, because the loop breaks
        // after one.
        if (0 < NewLevelAttDic.Count)
        {
            foreach (KeyValuePair<string, string> pair in NewLevelAttDic)
            {
                m_NameLabel.text += Global.GetColorStringForNGUIText("8e8e8f", pair.Key);
                m_AttLabel.text += Global.GetColorStringForNGUIText("8e8e8f", pair.Value);
                break;
            }
        }
    }

    //按职业判断属性是否显示
    private bool IsAttShownForOccupation(string key)
    {
        // Occupations 0 and 2 hide "Mattack" and occupations 1 and 3 hide "Attack". Occupation 4
        // hides one of the two by MjsOccupat: 1 hides "Attack" and 0 hides "Mattack". Every other
        // key shows for these occupations, and any other occupation value shows no attribute at
        // all.
        int occupation = Global.Data.roleData.Occupation;
        if ((occupation == 0 || occupation == 2) && key != "Mattack")
        {
            return true;
        }
        if ((occupation == 1 || occupation == 3) && key != "Attack")
        {
            return true;
        }
        if (occupation == 4)
        {
            if (Global.Data.roleData.MjsOccupat == 1 && key == "Attack")
            {
                return false;
            }
            if (Global.Data.roleData.MjsOccupat == 0 && key == "Mattack")
            {
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Handles the smelt reply. Result 0 continues; codes 1 to 7 each show their own localized hint
    /// and return, and unknown codes return silently. On success, a stage change queues stones from
    /// the old star to the new star. A suit change also opens the grade-up window and fully resets
    /// the stones, while a star change within the suit keeps the stone sequence running.
    /// Experience-only gains update the gauges and rebuild the bag. mSuit, mStar and mEXP are
    /// written again at the end, so the grade-up rows above still read the old values.
    /// </summary>
    public void HunQiUpCallBack(int ret, int Suit, int Star, int Exp)
    {
        Super.HideNetWaiting();
        switch (ret)
        {
            case 0:
                break;
            case 1:
                Super.HintMainText(Localization.Get("STR_CANSHUCUOWU4133"), 0, MainHintLogic.HintIconType.Goods);
                return;
            case 2:
                Super.HintMainText(Localization.Get("STR_DAOJUBUCUNZAI3494"), 0, MainHintLogic.HintIconType.Goods);
                return;
            case 3:
                Super.HintMainText(Localization.Get("STR_BEIRONGLIANDEZHUANGBEI5415"), 0, MainHintLogic.HintIconType.Goods);
                return;
            case 4:
                Super.HintMainText(Localization.Get("STR_ITEM_GOLD_NOTENOUGH"), 0, MainHintLogic.HintIconType.Goods);
                return;
            case 5:
                Super.HintMainText(Localization.Get("STR_JIESHUYIMAN5416"), 0, MainHintLogic.HintIconType.Goods);
                return;
            case 6:
                Super.HintMainText(Localization.Get("STR_PEIZHICUOWU4388"), 0, MainHintLogic.HintIconType.Goods);
                return;
            case 7:
                Super.HintMainText(Localization.Get("STR_HUNQIGONGNENGWEIKAI5417"), 0, MainHintLogic.HintIconType.Goods);
                return;
            default:
                return;
        }

        m_HunQi_RongLian_effect.SetActive(true);
        if (mStar != Star || mSuit != Suit)
        {
            Super.HintMainText(Localization.Get("STR_RONGLIANCHENGGONGHUNQI4170"), 0, MainHintLogic.HintIconType.Goods);
            mStoneStartIndex = mStar;
            mInitStoneEndIndex = Star;
            UpDateIsOver = 0;
            if (mSuit < Suit)
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_GrapeUpSuccess, true, false, false, true, null);
                GradeUpSuccessLogic win = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GrapeUpSuccess) as GradeUpSuccessLogic;
                if (win != null)
                {
                    DictionaryView<int, GradeUpData> gradeDatas = new DictionaryView<int, GradeUpData>();
                    gradeDatas.Add(1, new GradeUpData(1, string.Format(Localization.Get("STR_JIE2314"), mSuit), string.Format(Localization.Get("STR_JIE2314"), Suit), string.Empty));

                    DictionaryView<string, List<double>> curAttData = GetHunQiAttData(HunQiVO.GetHunQiVoByLevelAndJieShu(mSuit, mStar));
                    DictionaryView<string, List<double>> nextAttData = GetHunQiAttData(HunQiVO.GetHunQiVoByLevelAndJieShu(Suit, Star));
                    GetBaseAttributeStr(curAttData, nextAttData, true);

                    // Row 1 holds the stage change and attribute rows start at 3. An attribute
                    // hidden for the occupation still takes a blank row, so row numbering stays in
                    // step with AttDic.
                    int index = 2;
                    foreach (KeyValuePair<string, string> pair in AttDic)
                    {
                        index++;
                        GradeUpData data = new GradeUpData(index, string.Empty, string.Empty, string.Empty);
                        if (NameDic.ContainsKey(pair.Key) && IsAttShownForOccupation(pair.Key))
                        {
                            data.AttName = Global.GetColorStringForNGUIText("8dacc8", NameDic[pair.Key]);
                            data.BeforeVal = Global.GetColorStringForNGUIText("ffffff", pair.Value);
                            if (NextLevelAttDic.ContainsKey(pair.Key))
                            {
                                data.AffterVal = Global.GetColorStringForNGUIText("7ae47a", NextLevelAttDic[pair.Key]);
                            }
                        }
                        gradeDatas.Add(index, data);
                    }

                    if (0 < NewLevelAttDic.Count)
                    {
                        index++;
                        GradeUpData newData = new GradeUpData(index, string.Empty, string.Empty, string.Empty);
                        // Each pass overwrites newData, so with several new attributes the row
                        // shows the last one enumerated.
                        foreach (KeyValuePair<string, string> pair in NewLevelAttDic)
                        {
                            newData.BeforeVal = Global.GetColorStringForNGUIText("ffffff", pair.Key);
                            newData.AffterVal = Global.GetColorStringForNGUIText("ffffff", pair.Value);
                        }
                        gradeDatas.Add(index, newData);
                    }

                    win.ShowData(string.Empty, gradeDatas, 0);
                    Dictionary<int, bool> tips = null;
                    ActivityTabData.GetListTips(ref tips, 1, true);
                    ActivityTabData.RefreshTips(tips);
                }
                RefreshAttInf(Suit, Star);
                RefreshRoleHunQi(Suit, Star, Exp, 0);
                PlayZone.GetInstance().scene.ServerChangeCode(null);
            }
            else
            {
                RefreshAttInf(Suit, Star);
                RefreshRoleHunQi(Suit, Star, Exp, 1);
            }
        }
        else
        {
            HunQiVO vo = HunQiVO.GetHunQiVoByLevelAndJieShu(Suit, Star);
            if (null != vo)
            {
                direction = 0;
                EXPValueChange(Mathf.Clamp01(1 - (float)Exp / vo.Exp));
                GetTMSlider("JinDuTiao").value = (float)Exp / (float)vo.Exp;
                m_JinDuLabel.text = string.Format("{0}/{1}", Exp, vo.Exp);
                IsShowRightProperty = Exp >= vo.Exp;
                m_PreJinDuTiao.value = 0f;
            }
            // Uses the popup's current value, so an experience-only gain rebuilds the bag with
            // popup auto-selection rather than with the colour filters.
            RefreshGoods(m_GoodsPopupList.value, false);
        }
        TMTools.PlaySoundAudio(71);
        Super.HintMainText(Localization.Get("STR_RONGLIANCHENGGONGHUNQI4170"), 0, MainHintLogic.HintIconType.Goods);
        mSuit = Suit;
        mStar = Star;
        mEXP = Exp;
        RefreshZhanDouLi();
    }

    /// <summary>
    /// With fashion visible, the fashion model loads and only the stage name changes; otherwise the
    /// owned stage model is loaded.
    /// </summary>
    private void LoadCurrentModel()
    {
        if (currentFasionSurfaceData != null && m_FashionVisibleSwitch.value)
        {
            LoadFashionHunQiModel();
            UpdateJieAndNameUI(HunQiVO.GetHunQiVoByLevelAndJieShu(mSuit, 0));
        }
        else
        {
            LoadModel(HunQiVO.GetHunQiVoByLevelAndJieShu(mSuit, mStar));
        }
    }

    private void LoadFashionHunQiModel()
    {
        if (currentFasionSurfaceData != null)
        {
            LoadModel(GoodsManager.GetGoodsDataByDbID(currentFasionSurfaceData.goods_dbid));
        }
    }

    /// <summary>
    /// Loads a goods item's UI model. Its callback places the loaded object and its collider, then
    /// applies the outfit's UI position when it is non-zero and its scale when it is positive;
    /// otherwise fixed defaults are used.
    /// </summary>
    private void LoadModel(GoodsData goodsData)
    {
        if (goodsData == null)
        {
            return;
        }

        GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        if (vo == null)
        {
            return;
        }

        m_Role3DModal.LoadCompleteCallBack = delegate (object e, DPSelectedItemEventArgs s)
        {
            GameObject go = e as GameObject;
            if (null != go)
            {
                go.transform.localPosition = new Vector3(0, 88, 0);
                go.transform.localRotation = Quaternion.Euler(0, -180, 0);
                Vector3 v3C = m_Role3DModal.GetComponent<BoxCollider>().center;
                v3C.y = 108;
                m_Role3DModal.GetComponent<BoxCollider>().center = v3C;
            }
            Vector3 pos = new Vector3(-190, -79.09f, -875);
            float scal = 1.25f;
            OutFitVO outFitVO = OutFitVO.GetOutFitVOByGoodID(goodsData.GoodsID);
            if (null != outFitVO)
            {
                if (outFitVO.vtUIPos != Vector3.zero)
                {
                    pos = outFitVO.vtUIPos;
                }
                if (0 < outFitVO.ShowScale)
                {
                    scal = outFitVO.ShowScale;
                }
            }
            m_Role3DModal.transform.localPosition = pos;
            m_Role3DModal.transform.localScale = new Vector3(scal, scal, scal);
        };
        string localStr = MuAssetManager.GetBundleID("UIModel", vo.ResName);
        UIHelper.LoadModelResource1(m_Role3DModal, localStr, 330f, vo.ResName, LoadModelComplete);

    }

    /// <summary>
    /// Updates the stage label and the name, then loads the stage model with fixed placement. The
    /// label offset uses integer math: font size 25 and a three-character name give 25 * 3 / 2 =
    /// 37.
    /// </summary>
    private void LoadModel(HunQiVO vo)
    {
        if (vo == null)
        {
            return;
        }

        m_jieshuLb.text = vo.JieShu.ToString();
        m_HQName.text = vo.Name;
        float pos = m_HQName.fontSize * m_HQName.text.Length / 2;
        m_JieShuBg.transform.localPosition = new Vector3(pos, m_JieShuBg.transform.localPosition.y, m_JieShuBg.transform.localPosition.z);

        m_Role3DModal.LoadCompleteCallBack = delegate (object e, DPSelectedItemEventArgs s)
        {
            GameObject go = e as GameObject;
            if (null != go)
            {
                go.transform.localPosition = new Vector3(0, 88, 0);
                go.transform.localRotation = Quaternion.Euler(0, -180, 0);
                Vector3 v3C = m_Role3DModal.GetComponent<BoxCollider>().center;
                v3C.y = 108;
                m_Role3DModal.GetComponent<BoxCollider>().center = v3C;
            }
            m_Role3DModal.transform.localPosition = new Vector3(-190, -79.09f, -875);
            float scal = 1.25f;
            m_Role3DModal.transform.localScale = new Vector3(scal, scal, scal);
        };
        string localStr = MuAssetManager.GetBundleID("UIModel", vo.Model);
        UIHelper.LoadModelResource1(m_Role3DModal, localStr, 330f,  vo.Model, LoadModelComplete);

    }

    /// <summary>
    /// Updates the same labels without loading a model; this is used while a fashion model stays on
    /// screen.
    /// </summary>
    private void UpdateJieAndNameUI(HunQiVO vo)
    {
        if (vo == null)
        {
            return;
        }
        m_jieshuLb.text = vo.JieShu.ToString();
        m_HQName.text = vo.Name;
        float pos = m_HQName.fontSize * m_HQName.text.Length / 2;
        m_JieShuBg.transform.localPosition = new Vector3(pos, m_JieShuBg.transform.localPosition.y, m_JieShuBg.transform.localPosition.z);
    }

    /// <summary>
    /// Loops the "anim" clip when the model has one, then places and scales the model from the
    /// star-0 record of the browsed suit, so a fashion model gets the same placement.
    /// </summary>
    public void LoadModelComplete(UIModelLoaderData data, GameObject model)
    {
        if (model != null && model.GetComponentInChildren<Animation>() != null)
        {
            if (model.GetComponentInChildren<Animation>().GetClip("anim") != null)
            {
                model.GetComponentInChildren<Animation>().Play("anim");
                model.GetComponentInChildren<Animation>().wrapMode = WrapMode.Loop;
            }
            HunQiVO vo = HunQiVO.GetHunQiVoByLevelAndJieShu(mSelectSuit, 0);
            model.transform.localPosition = vo.Pos;
            model.transform.localScale = new Vector3((float)vo.Scale, (float)vo.Scale, (float)vo.Scale);
            UIHelper.UpdateFxLookAtCamera(model, UISceneManager.Instance.UISceneCamera.transform);
        }
    }

    /// <summary>
    /// Next stage after (Suit, Star), checked against the highest suit and star in the whole table.
    /// With a highest star of 4 and a highest suit of 10, (2, 3) gives (2, 4), (2, 4) gives (3, 0),
    /// and (10, 4) stays (10, 4). isNB only matters in that last case, where it clamps the result
    /// to the highest values.
    /// </summary>
    int[] GetNextSuitAndLevel(int Suit, int Star, bool isNB = false)
    {
        int[] nextSuitAndStar = new int[2];
        int maxSuit = 0;
        int maxStar = 0;
        HunQiVO.GetMaxSuitAndSatr(out maxSuit, out maxStar);
        if (maxStar > Star)
        {
            nextSuitAndStar[0] = Suit;
            nextSuitAndStar[1] = ++Star;
        }
        else if (maxSuit > Suit)
        {
            nextSuitAndStar[0] = ++Suit;
            nextSuitAndStar[1] = 0;
        }
        else
        {
            if (isNB)
            {
                nextSuitAndStar[0] = Mathf.Min(Suit, maxSuit);
                nextSuitAndStar[1] = Mathf.Min(Star, maxStar);
            }
            else
            {
                nextSuitAndStar[0] = Suit;
                nextSuitAndStar[1] = Star;
            }
        }
        return nextSuitAndStar;
    }
    #endregion

    #region 左右按钮的状态
    /// <summary>
    /// Becomes true on the first popup change or the first server data, and gates rebuilds from
    /// toggle and popup events.
    /// </summary>
    bool flag = false;
    /// <summary>
    /// The popup's first change event only sets flag; later changes rebuild through the string
    /// overload.
    /// </summary>
    void OnGoodsPopupListChange()
    {
        if (!flag)
        {
            flag = true; return;
        }
        RefreshGoods(m_GoodsPopupList.value);
    }
    #endregion

    #region 升星属性展示
    List<Transform> starTransform;//星星的GameObject
    List<bool> isPropertyUpgrade;//对应的属性是否发生改变
    /// <summary>
    /// Takes a pooled arrow, puts it beside m_SpUp at height Y, names it "up" and sizes it 15 by
    /// 15. Returns null when m_SpUp is missing.
    /// </summary>
    Transform AddStar(float Y)
    {
        if (null != m_SpUp)
        {
            GameObject star = GetUpStarObj();
            if (null != star)
            {
                star.transform.SetParent(m_SpUp.transform.parent, false);
                star.SetActive(true);

                star.transform.localPosition = new Vector3(star.transform.localPosition.x, Y, star.transform.localPosition.z);
                star.name = "up";
                UISprite sp = star.GetComponent<UISprite>();
                if (sp)
                {
                    sp.width = 15; sp.height = 15;
                }
                return star.transform;
            }
        }
        return null;
    }

    /// <summary>
    /// Reuses the first non-null inactive arrow; otherwise it clones m_SpUp and pools the clone.
    /// </summary>
    GameObject GetUpStarObj()
    {
        if (0 < mUpStarObjList.Count)
        {
            for (int i = 0, iMax = mUpStarObjList.Count; i < iMax; i++)
            {
                if (null != mUpStarObjList[i] && !mUpStarObjList[i].activeSelf)
                {
                    return mUpStarObjList[i];
                }
            }
        }
        GameObject star = GameObject.Instantiate(m_SpUp.gameObject);
        if (null != star)
        {
            mUpStarObjList.Add(star);
        }
        return star;
    }

    /// <summary>
    /// Walks the pool backward. The first six entries are hidden and kept, later ones are
    /// destroyed, and null entries are removed. A destroyed Unity object only compares equal to
    /// null once destruction completes, so its slot is dropped on a later pass.
    /// </summary>
    void DeactivateAllStar()
    {
        if (0 < mUpStarObjList.Count)
        {
            for (int i = mUpStarObjList.Count - 1; 0 <= i; i--)
            {
                if (6 > i)
                {
                    if (null != mUpStarObjList[i])
                    {
                        mUpStarObjList[i].SetActive(false);
                    }
                    else
                    {
                        mUpStarObjList.RemoveAt(i);
                    }
                }
                else
                {
                    if (null != mUpStarObjList[i])
                    {
                        GameObject.Destroy(mUpStarObjList[i]);
                    }
                    else
                    {
                        mUpStarObjList.RemoveAt(i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Refills the four dictionaries from the current and next attribute maps, skipping keys
    /// without a display name. Percent keys (not IsInt) with one value are shown times 100 without
    /// decimals, so 0.05 becomes "5%"; integer keys show "min-max" or a single value. With
    /// bContainDirr, the next entries hold the next absolute value, and percent and range entries
    /// only when their first number is positive. Without it they hold only the increase. Attributes
    /// present only in the next map go to NewLevelAttDic under their display name. Any exception is
    /// logged and leaves the dictionaries partly filled.
    /// </summary>
    private void GetBaseAttributeStr(DictionaryView<string, List<double>> dic, DictionaryView<string, List<double>> NexlevelDic, bool bContainDirr = false)
    {
        NameDic.Clear();
        AttDic.Clear();
        NextLevelAttDic.Clear();
        NewLevelAttDic.Clear();
        try
        {
            if (dic == null)
            {
                return;
            }
            if (NexlevelDic == null)
            {
                NexlevelDic = new DictionaryView<string, List<double>>();
            }

            foreach (var pair in dic)
            {
                string attName = RoleTipVO.GetVoByZiDuan(pair.Key).Name;
                if (string.IsNullOrEmpty(attName) || pair.Value == null)
                {
                    continue;
                }
                NameDic[pair.Key] = attName;
                if (!RoleTipVO.IsInt(pair.Key))
                {
                    if (pair.Value.Count == 1)
                    {
                        float curPercent = Global.SafeConvertToFloat(pair.Value[0].ToString()) * 100f;
                        if (NexlevelDic.ContainsKey(pair.Key))
                        {
                            if (bContainDirr)
                            {
                                if (0 < NexlevelDic[pair.Key][0])
                                {
                                    NextLevelAttDic[pair.Key] = string.Format("{0}%", float.Parse(NexlevelDic[pair.Key][0].ToString("f2")) * 100f);
                                }
                            }
                            else
                            {
                                float addPercent = Global.SafeConvertToFloat(NexlevelDic[pair.Key][0].ToString()) * 100f - curPercent;
                                if (0f < addPercent)
                                {
                                    NextLevelAttDic[pair.Key] = string.Format("{0}%", addPercent.ToString("f0"));
                                }
                            }
                        }
                        AttDic[pair.Key] = string.Format("{0}%", curPercent.ToString("f0"));
                    }
                }
                else if (pair.Value.Count == 2)
                {
                    if (NexlevelDic.ContainsKey(pair.Key))
                    {
                        if (bContainDirr)
                        {
                            if (0 < NexlevelDic[pair.Key][0])
                            {
                                NextLevelAttDic[pair.Key] = string.Format("{0}-{1}", NexlevelDic[pair.Key][0], NexlevelDic[pair.Key][1]);
                            }
                        }
                        else
                        {
                            // Without bContainDirr, a range's increase uses only the upper bound:
                            // "100-200" to "120-260" records "60".
                            int add = (int)(NexlevelDic[pair.Key][1] - pair.Value[1]);
                            if (0 < add)
                            {
                                NextLevelAttDic[pair.Key] = string.Format("{0}", add);
                            }
                        }
                    }
                    AttDic[pair.Key] = string.Format("{0}-{1}", pair.Value[0].ToString("f0"), pair.Value[1].ToString("f0"));
                }
                else if (pair.Value.Count == 1)
                {
                    if (NexlevelDic.ContainsKey(pair.Key))
                    {
                        if (bContainDirr)
                        {
                            NextLevelAttDic[pair.Key] = string.Format("{0}", NexlevelDic[pair.Key][0]);
                        }
                        else
                        {
                            int add = (int)(NexlevelDic[pair.Key][0] - pair.Value[0]);
                            if (0 < add)
                            {
                                NextLevelAttDic[pair.Key] = string.Format("{0}", add);
                            }
                        }
                    }
                    AttDic[pair.Key] = string.Format("{0}", pair.Value[0].ToString("f0"));
                }
            }

            //下一阶新增的属性
            foreach (var pair in NexlevelDic)
            {
                if (AttDic.ContainsKey(pair.Key))
                {
                    continue;
                }
                string attName = RoleTipVO.GetVoByZiDuan(pair.Key).Name;
                if (string.IsNullOrEmpty(attName) || pair.Value == null)
                {
                    continue;
                }
                if (!RoleTipVO.IsInt(pair.Key))
                {
                    if (0 < pair.Value.Count)
                    {
                        float percent = Global.SafeConvertToFloat(pair.Value[0].ToString()) * 100f;
                        NewLevelAttDic[attName] = string.Format("{0}%", percent.ToString("f2"));
                    }
                }
                else if (pair.Value.Count == 1)
                {
                    NewLevelAttDic[attName] = string.Format("{0}", pair.Value[0].ToString("0"));
                }
                else if (pair.Value.Count == 2)
                {
                    NewLevelAttDic[attName] = string.Format("{0}-{1}", pair.Value[0].ToString("0"), pair.Value[1].ToString("0"));
                }
            }
        }
        catch (Exception e)
        {
            MUDebug.Log("<color=red>" + e.Message + "</color>");
        }
    }
    #endregion

    #region 显示物品
    /// <summary>
    /// Prepares a pooled icon for one goods item: 82-unit collider and selection frame, a click
    /// handler that toggles selection and a long-press handler that opens the tip. The selection
    /// frame starts hidden.
    /// </summary>
    GoodsIcon AddGoodIcon(int pos, GoodsData gd, Transform parent)
    {
        GoodsIcon itemIcon = GetGoodsIcon(null);
        itemIcon.goodsData = gd;
        itemIcon.Collider.size = new Vector3(82, 82, 1);
        itemIcon.OnMouseButtonUp = MouseLeftButtonUp;
        itemIcon.OnLongPress = MouselongPress;
        itemIcon.LongPressDefaultIsRunClickAction = false;
        itemIcon.SetPartent(parent);
        itemIcon.SelectSprite.width = 82;
        itemIcon.SelectSprite.height = 82;
        itemIcon.SelectSprite.spriteName = "WuPinKuang_Xuanzhong";
        itemIcon.SelectSprite.alpha = 1f;
        itemIcon.SelectSprite.gameObject.SetActive(false);
        GoodsManager.SetEquipGoodsZhanLiStat(itemIcon, gd);
        return itemIcon;
    }

    /// <summary>
    /// Popup-driven rebuild. The top-stage branch matches the toggle overload. Otherwise it always
    /// rebuilds, with no comparison against the last popup value, and shows the smelt button again.
    /// </summary>
    public void RefreshGoods(string selectType, bool isForce = false)
    {
        int curSuit = 0;
        int curStar = 0;
        HunQiVO.GetMaxSuitAndSatr(out curSuit, out curStar);
        if (mSuit == curSuit && mStar == curStar)
        {
            m_GoodsPopupList.transform.parent.gameObject.SetActive(false);
            m_GoodsMask.SetActive(true);
            m_GoodsMaskLabel.text = Global.GetColorStringForNGUIText("8dacc8", Localization.Get("STR_GAIHUNQIYITISHENG5414"));
            m_VIPTeQuan.gameObject.SetActive(false);
            m_VIPTeQuan.value = false;
            m_BagScrollView.gameObject.SetActive(false);
            m_GoodsMaskSprite.alpha = 0.4f;
            m_RongLianBtn.gameObject.SetActive(false);
            m_SpriteIsFull.gameObject.SetActive(true);
            EXPValueChange(0f);
            mJingDuTiaoTeXiaoParent.gameObject.SetActive(false);
            if (m_PreJinDuTiao != null)
            {
                Transform gameObj = m_PreJinDuTiao.transform.parent;
                if (gameObj != null)
                {
                    gameObj.gameObject.SetActive(false);
                }
            }
            return;
        }
        m_GoodsPopupList.gameObject.SetActive(true);
        m_BagScrollView.gameObject.SetActive(true);
        m_GoodsMask.SetActive(false);

        if (ieShowBagGridItemStr != null)
        {
            aTmUIPanel.StopCoroutine(ieShowBagGridItemStr);
        }

        if (null != curShowBagGridItemItor)
        {
            aTmUIPanel.StopCoroutine(curShowBagGridItemItor);
        }

        ieShowBagGridItemStr = ShowBagGridItem(selectType);
        aTmUIPanel.StartCoroutine(ieShowBagGridItemStr);

        m_RongLianBtn.gameObject.SetActive(true);
        m_SpriteIsFull.gameObject.SetActive(false);
    }

    /// <summary>
    /// Popup-driven rebuild over frames, using the same listing filter as the quality-list version.
    /// Entry 1 selects qualities up to 1 and entry 2 qualities up to 2, with no forge-level
    /// exclusion here; other popup values select nothing. Unlike the other version, the table is
    /// cleared only after the first frame's wait, and the selected effect is set directly instead
    /// of waiting for the right panel tween.
    /// </summary>
    IEnumerator ShowBagGridItem(string ret)
    {
        ReleaseGoodIcons();
        CacheBackSprite();
        yield return null;
        m_BagTable.Clear();
        byte BChose = 0;
        List<GoodsData> temp = new List<GoodsData>();
        List<long> SelectGoodsID = new List<long>();
        if (null != Global.Data.roleData.GoodsDataList && 0 < Global.Data.roleData.GoodsDataList.Count)
        {
            for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
            {
                if (Global.Data.roleData.GoodsDataList[i].GCount == 0 || 0 < Global.Data.roleData.GoodsDataList[i].Using || 0 != Global.Data.roleData.GoodsDataList[i].Site || !isAdaptForCurrent(Global.Data.roleData.GoodsDataList[i], CurrentTab))
                {
                    continue;
                }
                temp.Add(Global.Data.roleData.GoodsDataList[i]);
                if (ret == mSelectPoopuListContent[1])
                {
                    GoodVO gVo = ConfigGoods.GetGoodsXmlNodeByID(Global.Data.roleData.GoodsDataList[i].GoodsID);
                    if (gVo != null && 1 >= gVo.GoodsQuality)
                    {
                        SelectGoodsID.Add(Global.Data.roleData.GoodsDataList[i].Id);
                    }
                    BChose = 1;
                }
                else if (ret == mSelectPoopuListContent[2])
                {
                    GoodVO gVo = ConfigGoods.GetGoodsXmlNodeByID(Global.Data.roleData.GoodsDataList[i].GoodsID);
                    if (gVo != null && 2 >= gVo.GoodsQuality)
                    {
                        SelectGoodsID.Add(Global.Data.roleData.GoodsDataList[i].Id);
                    }
                    BChose = 1;
                }
                else
                {
                    BChose = 0;
                }
            }
            yield return null;
        }

        ResetShowGoodData();
        for (int i = 0; i < temp.Count; i++)
        {
            if (null == temp[i])
            {
                continue;
            }
            GoodsIcon icon = AddGoodIcon(i, temp[i], m_BagTable.transform);
            icon.goodsData = temp[i];
            icon.SetPartent(m_BagTable.transform);

            UIDragScrollView dragScrollView = icon.GetComponent<UIDragScrollView>();
            if (null == dragScrollView)
            {
                dragScrollView = icon.gameObject.AddComponent<UIDragScrollView>();
            }
            if (0 == BChose)
            {
                DisEnableSelectEffectForGoodsIcon(icon);
            }
            else
            {
                if (SelectGoodsID.Contains(temp[i].Id))
                {
                    AddSpriteForGoodsIcon(icon);
                }
                else
                {
                    DisEnableSelectEffectForGoodsIcon(icon);
                }
            }

        }
        if (SelectGoodsID.Count > 0)
        {
            m_HunQi_TunShi_XuanZhongZhuangBei_effect.SetActive(true);
        }
        else
        {
            m_HunQi_TunShi_XuanZhongZhuangBei_effect.SetActive(false);
        }
        selectCount = SelectGoodsID.Count;
        for (int i = temp.Count; i < Global.Data.roleData.BagNum; i++)
        {
            AddNoneGoodIcon();
        }
        m_BagTable.Reposition();
        m_BagScrollView.ResetPosition();
    }



    /// <summary>
    /// Returns each managed icon's selection frame to its hidden default sprite and alpha before
    /// the base class releases the icons, then empties the managed list.
    /// </summary>
    protected override void ReleaseGoodIcons()
    {
        if (ManagerGoodsIcon)
        {
            for (int i = 0; i < ManagerIcons.Count; ++i)
            {
                if (ManagerIcons[i] != null)
                {
                    ManagerIcons[i].SelectSprite.gameObject.SetActive(false);
                    ManagerIcons[i].SelectSprite.spriteName = "WuPinKuang_Xuanzhong";
                    ManagerIcons[i].SelectSprite.alpha = 1f;
                }
            }

            base.ReleaseGoodIcons();
            ManagerIcons.Clear();
        }
    }

    /// <summary>
    /// Destroys every non-null object in the list; the entries themselves stay in the list.
    /// </summary>
    void DestroyChild(List<GameObject> list)
    {
        for (int i = 0; i < list.Count; ++i)
        {
            if (null != list[i])
            {
                GameObject.Destroy(list[i].gameObject);
            }
        }
    }

    /// <summary>
    /// Turns a prebuilt slot into a locked slot. It clears the icon and sets the locked background,
    /// or the opening variant when isKaiqizhong is true, and stores pos in EventPos. Returns null
    /// when no slot exists for pos.
    /// </summary>
    GoodsIcon AddUnuseGoodIcon(Transform parent, int pos, bool isKaiqizhong, bool isEvent = true)
    {
        if (!showDict.ContainsKey(pos) || showDict[pos] == null)
        {
            return null;
        }
        GoodsIcon itemIcon = showDict[pos].GetComponent<GoodsIcon>();
        showGoodsData[pos] = null;
        itemIcon.Collider.size = new Vector3(78, 78, 1);

        itemIcon.ClearGoodsIcon();
        itemIcon.BackgroundSprite.spriteName = "WuPinKuang_Di_suo";
        if (isKaiqizhong)
        {
            itemIcon.BackgroundSprite.spriteName = "WuPinKuang_Di_suo_kaiqi";
            itemIcon.BackgroundSprite.MakePixelPerfect();

        }
        itemIcon.BackgroundSprite.width = 82;
        itemIcon.BackgroundSprite.height = 82;
        itemIcon.Tag = pos;
        EventPos = pos;
        if (isEvent)
        {
            itemIcon.OnMouseButtonUp = delegate (GameObject ev)
            {
                OnClickDisableGrid(ev);
            };
        }
        itemIcon.SelectSprite.gameObject.SetActive(false);
        itemIcon.SelectSprite.width = 82;
        itemIcon.SelectSprite.height = 82;
        itemIcon.SelectSprite.spriteName = "WuPinKuang_Xuanzhong";

        UIDragScrollView dragScrollView = itemIcon.GetComponent<UIDragScrollView>();
        if (null == dragScrollView)
        {
            dragScrollView = itemIcon.gameObject.AddComponent<UIDragScrollView>();
        }
        return itemIcon;
    }


    /// <summary>
    /// 未开启事件
    /// </summary>
    private void OnClickDisableGrid(GameObject ev)
    {
    }

    //初始化物品列表
    void AddStandPosIcon()
    {
        // Builds 125 fixed slots, records each in showDict with empty goods data, then lays out
        // the table.
        for (int i = 0; i < 125; i++)
        {

            GoodsIcon itemIcon = null;

            itemIcon = GetAGoodIcon(true);
            itemIcon.SetIconParent(m_BagTable.transform);
            NGUITools.AddMissingComponent<UIDragScrollView>(itemIcon.gameObject);
            itemIcon.Collider.size = new Vector3(86, 86, 1);
            itemIcon.BackgroundSprite.spriteName = "WuPinKuang_Di";
            itemIcon.BackgroundSprite.width = 82;
            itemIcon.BackgroundSprite.height = 82;
            itemIcon.Tag = i;
            showDict[i] = itemIcon.gameObject;
            showGoodsData[i] = null;
            itemIcon.SelectSprite.gameObject.SetActive(false);
        }

        m_BagTable.Reposition();
        m_BagScrollView.ResetPosition();
    }

    /// <summary>
    /// 重置物品展示
    /// </summary>
    void ResetShowGoodData()
    {
        // Enumerates a copy of the keys so that each value can be overwritten during the loop.
        IEnumerator<int> itor = new HashSet<int>(showGoodsData.Keys).GetEnumerator();
        while (itor.MoveNext())
        {
            showGoodsData[itor.Current] = null;
        }
    }

    /// <summary>
    /// Moves every current table child under the UI camera at y -2000, out of view, and pools it in
    /// cacheBackSprite, which leaves the table empty for rebuilding.
    /// </summary>
    void CacheBackSprite()
    {
        List<Transform> localTranArr = m_BagTable.GetChildList();
        for (int index = 0; index < localTranArr.Count; ++index)
        {
            localTranArr[index].parent = Global.UICamera.transform;
            cacheBackSprite.Add(localTranArr[index].gameObject);
            localTranArr[index].localPosition = new Vector3(0, -2000, 0);
        }
    }

    /// <summary>
    /// Drops destroyed entries from the pool, then reuses the last parked object, or clones the
    /// background sprite under the table when the pool is empty.
    /// </summary>
    void AddNoneGoodIcon()
    {
        GameObject localObj = null;

        for (int index = cacheBackSprite.Count - 1; index >= 0; --index)
        {
            if (null == cacheBackSprite[index])
            {
                cacheBackSprite.RemoveAt(index);
            }
        }
        if (cacheBackSprite.Count > 0)
        {
            localObj = cacheBackSprite[cacheBackSprite.Count - 1];
            cacheBackSprite.RemoveAt(cacheBackSprite.Count - 1);
            localObj.transform.SetParent(m_BagTable.transform);
        }
        else
        {
            localObj = NGUITools.AddChild(m_BagTable.gameObject, m_BackgroundSprite.gameObject);
        }
        localObj.SetActive(true);
    }
    #endregion

    #region 熔炼点击

    /// <summary>
    /// Sums the experience of the selected icons. Each item yields ChangeJinYuan times its count,
    /// raised by the entry of the "RongLianStarJiaCheng" comma list that matches its forge level.
    /// With ChangeJinYuan 100, forge level 2, count 1 and a second entry of 0.2, it gives 120;
    /// forge level 0, or a level beyond the list, gets no bonus. The walk stops at the first child
    /// without a GoodsIcon, which relies on SortList placing fillers after goods.
    /// </summary>
    void SelectGoodsHasChange()
    {
        float zhuangbeiExp = 0.0f;

        string[] strs;
        try
        {
            strs = ConfigSystemParam.GetSystemParamByName("RongLianStarJiaCheng").Split(',');

            List<Transform> list = m_BagTable.GetChildList();
            if (null != list)
            {
                for (int index = 0; index < list.Count; ++index)
                {
                    if (null != list[index])
                    {
                        GoodsIcon icon = list[index].GetComponent<GoodsIcon>();
                        if (null != icon)
                        {
                            if (icon.SelectSprite.gameObject.activeSelf)
                            {
                                //选中状态
                                GoodsData data = icon.GoodData;
                                if (data != null)
                                {
                                    GoodVO gVo = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
                                    if (gVo != null)
                                    {
                                        if (gVo != null)
                                        {
                                            if (data.Forge_level - 1 >= 0 && data.Forge_level - 1 < strs.Length)
                                            {
                                                zhuangbeiExp += gVo.ChangeJinYuan * (1 + Global.SafeConvertToFloat(strs[data.Forge_level - 1])) * data.GCount;
                                            }
                                            else
                                            {
                                                zhuangbeiExp += gVo.ChangeJinYuan * data.GCount;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            MUDebug.LogError(e.Message);
        }

        // For a stored 300, a selected 500 and a stage requirement of 1000, the preview bar gets
        // 0.8, the label "800/1000" and the gauge target 0.2, while the main bar stays at 0.3. The
        // preview only tweens when it grows, so deselecting snaps it down. Without a stage record
        // both bars drop to 0.
        CurrentRongLianExp = 0;
        HunQiVO vo = HunQiVO.GetHunQiVoByLevelAndJieShu(mSuit, mStar);
        if (null != vo)
        {
            EXPValueChange(Mathf.Clamp01(1 - (zhuangbeiExp + mEXP) / vo.Exp));
            if (m_PreJinDuTiao != null)
            {
                float presb = (zhuangbeiExp + mEXP) / vo.Exp;
                if (presb > m_PreJinDuTiao.value)
                {
                    m_PreJinDuTiao.useTween = true;
                }
                else
                {
                    m_PreJinDuTiao.useTween = false;
                }

                m_PreJinDuTiao.value = presb;
                m_JinDuLabel.text = string.Format("{0}/{1}", (int)(zhuangbeiExp + mEXP), vo.Exp);
                IsShowRightProperty = zhuangbeiExp + mEXP >= vo.Exp;
                CurrentRongLianExp = zhuangbeiExp + mEXP;
            }
            TMSlider slider = GetTMSlider("JinDuTiao");
            if (slider != null)
            {
                slider.value = (float)mEXP / vo.Exp;
            }
        }
        else
        {
            if (m_PreJinDuTiao != null)
            {
                m_PreJinDuTiao.value = 0;
            }
            TMSlider slider = GetTMSlider("JinDuTiao");
            if (slider != null)
            {
                slider.value = 0;
            }
        }

    }

    /// <summary>
    /// Projects the stage the selected items would reach. Starting from the owned stage, while the
    /// projected experience is strictly above the current requirement, it subtracts that
    /// requirement and moves to the next stage, stopping at the top stage. For 2500 experience with
    /// requirements of 1000 then 1200, it ends two stages on with 300 left; exactly 1000 does not
    /// advance. The result is shown through RefreshAttInf's preview mode, and nothing happens while
    /// the next-level label is hidden.
    /// </summary>
    private void updateRightPropValue()
    {
        if (!IsShowRightProperty)
        {
            return;
        }
        float localZhuangbeiExp = CurrentRongLianExp;
        int localSuit = mSuit;
        int localStar = mStar;
        int maxSuit = 0;
        int maxStar = 0;
        HunQiVO.GetMaxSuitAndSatr(out maxSuit, out maxStar);

        HunQiVO vo = HunQiVO.GetHunQiVoByLevelAndJieShu(localSuit, localStar);
        if (null != vo)
        {
            while (localZhuangbeiExp > vo.Exp)
            {
                localZhuangbeiExp -= vo.Exp;
                int[] nextSuitLevel = GetNextSuitAndLevel(localSuit, localStar, true);
                localSuit = nextSuitLevel[0];
                localStar = nextSuitLevel[1];
                if (localSuit == maxSuit && localStar == maxStar)
                {
                    break;
                }
                vo = HunQiVO.GetHunQiVoByLevelAndJieShu(localSuit, localStar);
            }
        }
        RefreshAttInf(localSuit, localStar, 100);
    }

    //判断bagtable里存不存在被选中的物品
    bool bagTableIsHaveSelect()
    {
        // True when any goods icon in the table has its selection frame active; a missing table
        // counts as none selected.
        if (m_BagTable == null)
        {
            return false;
        }
        List<Transform> list = m_BagTable.GetChildList();
        if (null != list)
        {
            for (int index = 0; index < list.Count; ++index)
            {
                if (null != list[index])
                {
                    GoodsIcon icon = list[index].GetComponent<GoodsIcon>();
                    if (null != icon)
                    {
                        if (icon.SelectSprite.gameObject.activeSelf)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }
    #endregion

    #region 默认选择框
    /// <summary>
    /// ExpChangeEX reads this to decide on which side of the target the gauge motion snaps to its
    /// end.
    /// </summary>
    byte direction = 1; //0选中 1取消选中
    /// <summary>
    /// 物品icon被按下
    /// </summary>
    /// <param name="evt"></param>
    private void MouselongPress(GameObject evt)
    {
        // A long press opens the goods tip and hooks its selection callback. ID type 21 marks the
        // icon selected and 22 clears it; each adjusts selectCount and recomputes the experience
        // preview.
        GoodsIcon gIcon = evt.GetComponent<GoodsIcon>();
        if (null != gIcon)
        {
            GoodsData data = gIcon.goodsData;
            TMTools.ShowTip(gIcon, TipTypes.GoodsText, GoodsOwnerTypes.HunQi, data, true);           
            GoodIconTip win = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GoodIconTip) as GoodIconTip;
            if (win != null && win.isOpen() && win.EquipTipPart != null)
            {
                win.EquipTipPart.DPSelectedItem = delegate (object s, DPSelectedItemEventArgs e)
                    {
                        if (e.IDType == 21)
                        {
                            selectCount++;
                            direction = 0;
                            AddSpriteForGoodsIcon(gIcon);
                            RefreshSelectInfo();
                        }
                        else if (e.IDType == 22)
                        {
                            direction = 1;
                            selectCount--;
                            DisEnableSelectEffectForGoodsIcon(gIcon);
                            RefreshSelectInfo();
                        }
                    };
            }
        }
    }

    /// <summary>
    /// Toggles the selected effect from selectCount, then recomputes the experience preview.
    /// </summary>
    void RefreshSelectInfo()
    {
        if (selectCount > 0)
        {
            m_HunQi_TunShi_XuanZhongZhuangBei_effect.SetActive(true);
        }
        else
        {
            m_HunQi_TunShi_XuanZhongZhuangBei_effect.SetActive(false);
        }
        this.SelectGoodsHasChange();
    }

    /// <summary>
    /// 选中&取消选中
    /// </summary>
    /// <param name="evt"></param>
    private void MouseLeftButtonUp(GameObject evt)
    {
        // A click toggles selection from the icon's frame state and adjusts selectCount by one. It
        // then recomputes experience and the attribute preview, and sets the arrows from whether
        // anything is still selected. An icon without goods data is ignored.
        GoodsIcon gIcon = evt.GetComponent<GoodsIcon>();
        if (null != gIcon)
        {
            GoodsData data = gIcon.goodsData;
            if (data == null)
            {
                return;
            }
            if (this.GetGoodsIconHaveSelected(gIcon))
            {
                direction = 1;
                selectCount--;
                this.DisEnableSelectEffectForGoodsIcon(gIcon);
            }
            else
            {
                selectCount++;
                direction = 0;
                this.AddSpriteForGoodsIcon(gIcon);
            }
            if (selectCount > 0)
            {
                m_HunQi_TunShi_XuanZhongZhuangBei_effect.SetActive(true);
            }
            else
            {
                m_HunQi_TunShi_XuanZhongZhuangBei_effect.SetActive(false);
            }
            SelectGoodsHasChange();//更新选中物品的计算
            updateRightPropValue();//更新右边属性的显示
            if (!bagTableIsHaveSelect())
            {
                IsShowArrow = false;
                IsShowRightProperty = false;
            }
            else
            {
                IsShowArrow = true;
            }
        }
    }

    /// <summary>
    /// An item fits when its bag type equals the tab or its category is 55. An item missing from
    /// config is logged and excluded.
    /// </summary>
    private bool isAdaptForCurrent(GoodsData goodsData, int CurTab)
    {
        if (goodsData == null)
        {
            return false;
        }

        GoodVO goodsVo = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        if (goodsVo == null)
        {
            MUDebug.LogError("HunQiLogic --> GoodsVO 这不应该为空，如有出现，请联系程序同学 " + goodsData.GoodsID);
            return false;
        }

        int BeiBaoType = goodsVo.BeiBaoType;
        bool isEqual = CurTab == BeiBaoType;
        if (!isEqual)
        {
            isEqual = goodsVo.Categoriy == 55;
        }
        return isEqual;
    }

    /// <summary>
    /// The first call fetches a fresh icon and keeps it as the template. Later calls clone the
    /// template and remove the clone's UIDragScrollView at once, which AddStandPosIcon adds back.
    /// Every returned icon is reset to scale 1, with its background and image enabled, and made
    /// active.
    /// </summary>
    private GoodsIcon GetAGoodIcon(bool showCollider = true)
    {
        GoodsIcon localIcon = null;

        if (null == goodIcon)
        {
            goodIcon = GetGoodsIcon(null);
            localIcon = goodIcon;
        }
        else
        {
            localIcon = UnityEngine.Object.Instantiate(goodIcon.gameObject).GetComponent<GoodsIcon>();
            UIDragScrollView dragScrollerView = localIcon.GetComponent<UIDragScrollView>();
            if (dragScrollerView != null)
            {
                GameObject.DestroyImmediate(dragScrollerView);
            }
        }

        localIcon.transform.localScale = Vector3.one;
        localIcon.BackgroundSprite.gameObject.SetActive(true);
        localIcon.GoodImg.enabled = true;
        localIcon.GoodImg.GetComponent<UITexture>().enabled = true;
        localIcon.BackgroundSprite.enabled = true;
        localIcon.gameObject.SetActive(true);
        return localIcon;
    }

    /// <summary>
    /// 对Icon进行选中效果处理
    /// </summary>
    /// <param name="icon"></param>
    void AddSpriteForGoodsIcon(GoodsIcon icon)
    {
        // Shows the tick-style selection frame, then recomputes experience. When a rebuild adds
        // many selected icons, the sum is therefore recalculated once per icon.
        if (null != icon)
        {
            icon.SelectSprite.gameObject.SetActive(true);
            icon.SelectSprite.alpha = 1;
            icon.SelectSprite.spriteName = "XuanZhongDuiGou";
        }
        SelectGoodsHasChange();
    }

    /// <summary>
    /// 对Icon取消选中效果处理
    /// </summary>
    /// <param name="icon"></param>
    void DisEnableSelectEffectForGoodsIcon(GoodsIcon icon)
    {
        // Hides the selection frame and recomputes experience; a null icon still triggers the
        // recompute.
        if (null != icon)
        {
            if (null != icon)
            {
                icon.SelectSprite.gameObject.SetActive(false);
            }
        }
        SelectGoodsHasChange();
    }

    /// <summary>
    /// 通过GoodsIcon获取选中状态
    /// </summary>
    /// <param name="icon"></param>
    /// <returns></returns>
    bool GetGoodsIconHaveSelected(GoodsIcon icon)
    {
        // Selection is stored only as the active state of the frame, and this reads it.
        return null == icon ? false : icon.SelectSprite.gameObject.activeSelf;
    }
    #endregion

    /// <summary>
    /// A deferred fashion change is written locally and sent only when the click count ends at 1.
    /// The activity tip is unregistered, coroutines stop, pooled arrows and parked fillers are
    /// destroyed and Instance is cleared before the base close. After that, an open confirmation
    /// box is closed and the pedestal scene is removed.
    /// </summary>
    public override void Close()
    {
        if (currentFasionSurfaceData != null)
        {
            if (setVisibleHideSwitchIsNB == true && switchFashionCount == 1)//如果是逆变系统
            {
                Global.Data.UpdateSurfaceData(currentFasionSurfaceData.rid, currentFasionSurfaceData.goods_dbid, currentFasionSurfaceData.categoriy,
                    m_FashionVisibleSwitch.value, -1, true, -1, 0);
                FashionBaseUILogic.SendSettingMsg(currentFasionSurfaceData.rid, currentFasionSurfaceData.goods_dbid, !m_FashionVisibleSwitch.value ? 0 : 1);
            }
            currentFasionSurfaceData = null;
            
        }

        ActivityTipManager.RegActivityTipItem(21008, null);
        aTmUIPanel.StopAllCoroutines();
        DestroyChild(mUpStarObjList);
        for (int index = 0; index < cacheBackSprite.Count; ++index)
        {
            GameObject.Destroy(cacheBackSprite[index]);
        }
        Instance = null;
        base.Close();

        if (null != guiZhongMsgBoxUILogic)
        {
            guiZhongMsgBoxUILogic.Close();
            guiZhongMsgBoxUILogic = null;
        }
        UISceneManager.Instance.DistroyHunQiTaiZi();
        Super.HideNetWaiting();

    }

    /// <summary>
    /// Parses the "key,value|key,value" property string, where a value "a-b" becomes two numbers
    /// and "a" becomes one. "Attack,100-200|PhDefense,50" yields Attack [100, 200] and PhDefense
    /// [50]. Non-positive parts are dropped, so "0-50" becomes [50]. Pieces without exactly one
    /// comma are skipped, and a repeated key keeps its last value. With calcZhanli, the attack and
    /// defence ranges are split into Min and Max keys instead.
    /// </summary>
    private DictionaryView<string, List<double>> GetHunQiAttData(HunQiVO vo, bool calcZhanli = false)
    {
        DictionaryView<string, List<double>> dic = new DictionaryView<string, List<double>>();
        if (vo != null && !string.IsNullOrEmpty(vo.Property))
        {
            string[] tempArr = vo.Property.Split('|');
            if (null != tempArr && 0 < tempArr.Length)
            {
                for (int index = 0, max = tempArr.Length; index < max; ++index)
                {
                    if (!string.IsNullOrEmpty(tempArr[index]))
                    {
                        string[] localArr = tempArr[index].Split(',');
                        if (localArr != null && localArr.Length == 2)
                        {
                            if (calcZhanli && localArr[0] == "Attack")//计算战力，如果是战士，攻击，法师则是魔法
                            {
                                string[] numArr = localArr[1].Split('-');
                                float fTemp = Global.SafeConvertToFloat(numArr[0]);
                                dic["MinAttack"] = new List<double>() { fTemp };
                                fTemp = Global.SafeConvertToFloat(numArr[1]);
                                dic["MaxAttack"] = new List<double>() { fTemp };
                            }
                            else if (calcZhanli && localArr[0] == "Mattack")
                            {
                                string[] numArr = localArr[1].Split('-');
                                float fTemp = Global.SafeConvertToFloat(numArr[0]);
                                dic["MinMAttack"] = new List<double>() { fTemp };
                                fTemp = Global.SafeConvertToFloat(numArr[1]);
                                dic["MaxMAttack"] = new List<double>() { fTemp };
                            }
                            else if (calcZhanli && localArr[0] == "PhDefense")
                            {
                                string[] numArr = localArr[1].Split('-');
                                float fTemp = Global.SafeConvertToFloat(numArr[0]);
                                dic["MinDefense"] = new List<double>() { fTemp };
                                fTemp = Global.SafeConvertToFloat(numArr[1]);
                                dic["MaxDefense"] = new List<double>() { fTemp };
                            }
                            else if (calcZhanli && localArr[0] == "MaDefense")
                            {
                                string[] numArr = localArr[1].Split('-');
                                float fTemp = Global.SafeConvertToFloat(numArr[0]);
                                dic["MinMDefense"] = new List<double>() { fTemp };
                                fTemp = Global.SafeConvertToFloat(numArr[1]);
                                dic["MaxMDefense"] = new List<double>() { fTemp };
                            }
                            else
                            {
                                string[] rangeStr = localArr[1].Split('-'); //对属性值的进一步分离
                                if (rangeStr != null)
                                {
                                    List<double> propList = new List<double>();
                                    for (int Index = 0; Index < rangeStr.Length; Index++)
                                    {
                                        float tempfloat = Global.SafeConvertToFloat(rangeStr[Index]);
                                        if (tempfloat > 0)
                                        {
                                            propList.Add(tempfloat);
                                        }
                                    }

                                    dic[localArr[0]] = propList;
                                }
                            }
                        }
                    }
                }
            }
        }
        return dic;
    }

    /// <summary>
    /// Shows combat power for the owned suit and star; subclasses may override it. Errors are
    /// logged and leave the label unchanged.
    /// </summary>
    protected virtual void RefreshZhanDouLi()
    {
        try
        {
            double FightForce = 0;
            FightForce = CombatforceCtr.GetHunQiCombatForce(mSuit, mStar);

            m_ZhanLiLabel.text = FightForce.ToString("f0");
        }
        catch (Exception e)
        {
            MUDebug.LogError(e.Message);
        }
    }

    /// <summary>
    /// Sets the gauge target and resets the step multiplier, so each new target starts easing
    /// slowly.
    /// </summary>
    private void EXPValueChange(float Value)
    {
        mRangValue = Value;
        mTargetCount = 0.5f;
    }

    /// <summary>
    /// mRangValue is the "_UCut" target the gauge eases toward, and mTargetCount is the step
    /// multiplier that grows each frame.
    /// </summary>
    float mRangValue = 1.0f;
    float mTargetCount = 0.5f;
    /// <summary>
    /// While UpDateIsOver is 0 and stones are queued, the stones play one after another. Each gets
    /// the acquire clip, waits out its delay, then loops "BaoShiXunHuan" while the next one starts.
    /// With start 0 and end 3, stones 0, 1 and 2 play in turn, then UpDateIsOver becomes 1; an end
    /// of 0 stops at once. The gauge eases every frame regardless.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (UpDateIsOver == 0)
        {
            if (0 < mInitStoneEndIndex)
            {
                if (null == mStoneAnimationCtrl)
                {
                    mStoneAnimationCtrl = new StoneAnimationCtrl();
                    mStoneAnimationCtrl.SetData(GetStone(mStoneStartIndex++), mBPlayFirstAnimationClip);
                }

                //设置完一个游戏对象的动画之后开始对宝石循环播放
                if (!mStoneAnimationCtrl.Update(deltaTime))
                {
                    mStoneAnimationCtrl.PlayAnimation("BaoShiXunHuan", WrapMode.Loop);
                    if (mStoneStartIndex < mInitStoneEndIndex)
                    {
                        mStoneAnimationCtrl = null;
                        mStoneAnimationCtrl = new StoneAnimationCtrl();
                        mStoneAnimationCtrl.SetData(GetStone(mStoneStartIndex++), mBPlayFirstAnimationClip);
                    }
                    else
                    {
                        UpDateIsOver = 1;
                    }
                }
            }
            else
            {
                UpDateIsOver = 1;
            }
        }
        ExpChangeEX();
    }

    /// <summary>
    /// Each frame moves the gauge's "_UCut" toward mRangValue, down by 0.002 times the multiplier
    /// or up by 0.01 times it. The multiplier rises by 0.3 per frame, so the motion speeds up. With
    /// direction 0, any value at or below the target snaps to it, so rises jump straight there;
    /// direction 1 does the same for falls. The effect child is rotated by -345 times (1 - value)
    /// degrees, which is -276 at a value of 0.2.
    /// </summary>
    void ExpChangeEX()
    {
        if (null != renderer && null != renderer.sharedMaterial)
        {
            float value = renderer.sharedMaterial.GetFloat("_UCut");

            if (Mathf.Approximately(value, mRangValue))
            {
                return;
            }
            if (value > mRangValue)
            {
                value -= 0.002f * mTargetCount;
            }
            else
            {
                value += 0.01f * mTargetCount;
            }
            mTargetCount += 0.3f;
            value = Mathf.Clamp01(value);

            if (direction == 0)
            {
                if (value <= mRangValue)
                {
                    value = mRangValue;
                }
            }
            else
            {
                if (value >= mRangValue)
                {
                    value = mRangValue;
                }
            }

            renderer.sharedMaterial.SetFloat("_UCut", value);
            mJingDuTiaoTeXiaoParent.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -(360f * (1f - value) - 15f * (1f - value))));
        }
    }

    /// <summary>
    /// Gauge easing as a coroutine on the renderer's material instance. It forces the
    /// "Artist/UI/Additive UV Cutout" shader and steps "_UCut" like ExpChangeEX, with the
    /// multiplier growing by 0.25 per frame. It ends when the value hits 0 or 1, when it reaches
    /// the target, or when the renderer is missing.
    /// </summary>
    IEnumerator ExpChange()
    {
        float count = 0.5f;
        Renderer renderer = m_DiZuoJingYanCao.GetComponent<Renderer>();
        while (true)
        {
            yield return new WaitForEndOfFrame();

            if (null != renderer)
            {
                if (null != renderer.material)
                {
                    if (null != renderer.material.shader)
                    {
                        if ("Artist/UI/Additive UV Cutout" != renderer.material.shader.name)
                        {
                            renderer.material.shader = Shader.Find("Artist/UI/Additive UV Cutout");
                        }
                    }
                    else
                    {
                        renderer.material.shader = Shader.Find("Artist/UI/Additive UV Cutout");
                    }

                    float value = renderer.material.GetFloat("_UCut");

                    if (value > mRangValue)
                    {
                        value -= 0.002f * count;
                    }
                    else
                    {
                        value += 0.01f * count;
                    }
                    count += 0.25f;
                    value = Mathf.Clamp01(value);

                    renderer.material.SetFloat("_UCut", value);
                    if (value == 0.0f || value == 1.0f)
                    {
                        break;
                    }

                    if (direction == 0)
                    {
                        if (value <= mRangValue)
                        {
                            value = mRangValue;
                            renderer.material.SetFloat("_UCut", value);
                            break;
                        }
                    }
                    else
                    {
                        if (value >= mRangValue)
                        {
                            value = mRangValue;
                            renderer.material.SetFloat("_UCut", value);
                            break;
                        }
                    }
                    if (Mathf.Approximately(value, mRangValue))
                    {
                        break;
                    }
                }
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Drives one stone effect. SetData activates the stone, removes any Animator so that the
    /// legacy Animation component plays, and loads both clips from Resources with legacy set. It
    /// then plays the acquire clip once and stores the wait before the next stone may start: 0 when
    /// the first-clip flag is 1, otherwise 0.15 seconds.
    /// </summary>
    private class StoneAnimationCtrl
    {
        private GameObject mObj;
        private Animation mAnim;
        private float mWaiteTime;
        private byte mBPalyFirstAnimationClip;

        public StoneAnimationCtrl()
        {

        }

        public void SetData(GameObject obj, byte BPalyFirstAnimationClip = 0)
        {
            obj.SetActive(true);
            mObj = obj;
            mBPalyFirstAnimationClip = BPalyFirstAnimationClip;

            Animator animator = obj.GetComponent<Animator>();
            if (null != animator)
            {
                GameObject.Destroy(animator);
            }

            mAnim = obj.GetComponent<Animation>();
            if (null == mAnim)
            {
                mAnim = obj.AddComponent<Animation>();
            }

            mWaiteTime = SetStoneAnimationClip();
        }

        private float SetStoneAnimationClip()
        {
            AnimationState clipHuoDe = mAnim["BaoShiHuoDe"];
            if (null == clipHuoDe)
            {
                AnimationClip clip = Resources.Load("UIModel/HunQi/Animation/BaoShiHuoDe") as AnimationClip;
                if (null != clip)
                {
                    clip.legacy = true;
                    mAnim.AddClip(clip, "BaoShiHuoDe");
                    clipHuoDe = mAnim["BaoShiHuoDe"];
                }
            }

            AnimationState clipXunHuan = mAnim["BaoShiXunHuan"];
            if (null == clipXunHuan)
            {
                AnimationClip clip = Resources.Load("UIModel/HunQi/Animation/BaoShiXunHuan") as AnimationClip;
                if (null != clip)
                {
                    clip.legacy = true;
                    mAnim.AddClip(clip, "BaoShiXunHuan");
                }
            }

            PlayAnimation("BaoShiHuoDe", WrapMode.Once);

            if (1 == mBPalyFirstAnimationClip)
            {
                return 0;
            }
            return 0.15f;
        }

        /// <summary>
        /// Stops whatever is playing, then plays the named clip if it exists; the wrap mode is set
        /// on the component after Play.
        /// </summary>
        public void PlayAnimation(string AnimationName, WrapMode wrapMode)
        {
            if (null != mAnim)
            {
                mAnim.Stop();
                if (null != mAnim.GetClip(AnimationName))
                {
                    mAnim.Play(AnimationName);
                    mAnim.wrapMode = wrapMode;
                }
            }
        }

        /// <summary>
        /// Counts the wait down and returns true while time remains, false once it has run out.
        /// </summary>
        public bool Update(float deltatime)
        {
            if (0 < mWaiteTime)
            {
                mWaiteTime -= deltatime;
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// mSelectSuit is the suit being browsed with the arrows; mSuit, mStar and mEXP hold the owned
    /// state from the last server reply.
    /// </summary>
    int mSelectSuit = 0;
    int mSuit = 0;
    int mStar = 0;
    int mEXP = 0;

    /// <summary>
    /// Picks an inactive pooled stone effect, using the last one found, and drops null entries.
    /// When none is free, it instantiates a new one on the "MUUI" layer. Indexes 0 to 3 each get
    /// their own slot and every other value uses slot 4, so index 6 lands on the fifth stone.
    /// </summary>
    GameObject GetStone(int Index)
    {
        GameObject stoneEffect = null;
        for (int i = 0, iMax = mStoneList.Count; i < iMax; i++)
        {
            if (null != mStoneList[i])
            {
                if (!mStoneList[i].activeSelf)
                {
                    stoneEffect = mStoneList[i];
                }
            }
            else
            {
                mStoneList.RemoveAt(i);
            }
        }
        if (null == stoneEffect)
        {
            stoneEffect = GameObject.Instantiate(Resources.Load("UITeXiao/Prefabs_new/HunQi/HunQi_baoshi_effect") as GameObject);
            stoneEffect.SetActive(true);
            U3DUtils.ReplaceLayerInChildren(stoneEffect, LayerMask.NameToLayer("MUUI"));
            mStoneList.Add(stoneEffect);
        }
        if (0 == Index)
        {
            stoneEffect.transform.SetParent(m_Stone0.transform, false);
        }
        else if (1 == Index)
        {
            stoneEffect.transform.SetParent(m_Stone1.transform, false);
        }
        else if (2 == Index)
        {
            stoneEffect.transform.SetParent(m_Stone2.transform, false);
        }
        else if (3 == Index)
        {
            stoneEffect.transform.SetParent(m_Stone3.transform, false);
        }
        else
        {
            stoneEffect.transform.SetParent(m_Stone4.transform, false);
        }
        stoneEffect.transform.localPosition = Vector3.zero;
        stoneEffect.transform.localRotation = Quaternion.Euler(Vector3.zero);
        return stoneEffect;
    }

    /// <summary>
    /// Resets the stone sequence so that nothing is queued while the Update loop stays armed, then
    /// stops and hides every pooled stone and removes null entries.
    /// </summary>
    void DeactivateStone()
    {
        mStoneAnimationCtrl = null;
        mStoneStartIndex = 0;
        mInitStoneEndIndex = 0;
        UpDateIsOver = 0;
        mBPlayFirstAnimationClip = 0;
        for (int i = 0, iMax = mStoneList.Count; i < iMax; i++)
        {
            if (null != mStoneList[i])
            {
                Animation anim = mStoneList[i].GetComponent<Animation>();
                if (null != anim)
                {
                    anim.Stop();
                }
                mStoneList[i].SetActive(false);
            }
            else
            {
                mStoneList.RemoveAt(i);
            }
        }
    }

    List<GameObject> mStoneList = new List<GameObject>();
    /// <summary>
    /// Bag type compared by isAdaptForCurrent; it is set to 1 when the UI loads.
    /// </summary>
    public int CurrentTab;
    /// <summary>
    /// mStoneStartIndex is the next stone to animate and mInitStoneEndIndex the stone count to
    /// reach; Update advances the first toward the second.
    /// </summary>
    int mStoneStartIndex = 0;
    int mInitStoneEndIndex = 0;
    StoneAnimationCtrl mStoneAnimationCtrl = null;
    /// <summary>
    /// Update keeps advancing stones while this is 0 and stops once it is set to 1.
    /// </summary>
    byte UpDateIsOver = 0;//0更新完毕
    /// <summary>
    /// When 1, the stones start with no wait between them.
    /// </summary>
    byte mBPlayFirstAnimationClip = 0;
    private Renderer renderer = null;
    /// <summary>
    /// Last projected experience computed by SelectGoodsHasChange and read by updateRightPropValue.
    /// </summary>
    private float CurrentRongLianExp = 0f;

    /// <summary>
    /// Hierarchy names of the five colour filter toggles.
    /// </summary>
    [HideInInspector]
    protected const string n_toggleGreen = "toggleGreen";

    [HideInInspector]
    protected const string n_toggleBlue = "toggleBlue";

    [HideInInspector]
    protected const string n_togglePurple = "togglePurple";

    [HideInInspector]
    protected const string n_toggleOrange = "toggleOrange";

    [HideInInspector]
    protected const string n_toggleRed = "toggleRed";

    Dictionary<int, double> equipFields;

    TweenAlpha switchTweenAlpha = null;
    TweenPanelStretch switchTweenPanelStrech = null;

    SurfaceData currentFasionSurfaceData = null;

    /// <summary>
    /// Flips between 0 and 1 on each fashion switch click in deferred mode; Close sends the setting
    /// only when it is 1.
    /// </summary>
    int switchFashionCount = 0;
    bool setVisibleHideSwitchIsNB = false;
    /// <summary>
    /// Latest confirmation box; Close closes it if it is still open.
    /// </summary>
    MsgBoxUILogic guiZhongMsgBoxUILogic = null;
    /// <summary>
    /// Minimum VIP level for auto-smelt, read from system parameters when the widgets bind and
    /// shown in the "QuanXuan" label text.
    /// </summary>
    int viplevel = 0;
}
