/*
 * Runs a full-screen window with two panels, and ShowPanelState picks which one is shown. Panel 0
 * shows ten slots whose locked, open or filled state comes from the server's
 * ElementHeartQueryInfoRes, a two-column list of the summed properties of the goods in filled
 * slots, and a grid of backpack cells that are pooled and reused. Panel 1 shows five summon stages
 * and the direct-summon price. Server replies arrive through the observers registered in
 * RegisterSocketEvent, and assigning PanelState redraws through InitPanel. InitializeComponent
 * must bind every widget field before any drawing method runs, and PlayZhaoHuanEffect is a
 * coroutine that steps the stage display through a batch of summon results.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server;
using Server.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 元素之心
/// </summary>
public partial class HeartOfElementsUILogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the slots' state (ten, open or locked), a slot opened (result:pos, 0 opened) and a summon's
    /// hearts reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The whole message body is deserialized, and the PanelState setter ignores a null result,
        // so the window keeps its last slot state and is redrawn only when a non-null object
        // arrives.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_ELEMENT_HEART_QUERY_INFO, e => PanelState = DataHelperEx.BytesToObject<ElementHeartQueryInfoRes>(e.bytesData, 0, e.bytesData.Length));
        // fields[0] is the result code and fields[1] the slot position. Any non-zero result is
        // dropped without a hint, and only the data manager is told about the opened slot. Nothing
        // is redrawn from this handler.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_ELEMENT_HEART_POS_OPEN, e => { if (Global.SafeConvertToInt32(e.fields[0]) == 0) HeartOfElementsDataManager.SetHartOfElementsGeZi(Global.SafeConvertToInt32(e.fields[1])); });
        // The summon result goes only to the data manager; this handler neither redraws the window
        // nor starts PlayZhaoHuanEffect.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_ELEMENT_HEART_REFINE, e => HeartOfElementsDataManager.SetHeartOfPetZhaoHuanNum(DataHelperEx.BytesToObject<ElementHeartRefine>(e.bytesData, 0, e.bytesData.Length)));
    }

    protected TMButton m_ZhaoHuanOneBtn;               // 一次召唤
    /// <summary>
    /// Each n_ constant is the object name that InitializeComponent passes to a Get* lookup, so
    /// renaming an object in the UI prefab requires changing the matching constant.
    /// </summary>
    protected const string n_ZhaoHuanOneBtn = "ZhaoHuanOneBtn";

    protected TMButton m_ZhaoHuanTenBtn;               // 十次召唤
    protected const string n_ZhaoHuanTenBtn = "ZhaoHuanTenBtn";

    protected TMButton m_ZhiJieZhaoHuanBtn;            // 直接召唤
    protected const string n_ZhiJieZhaoHuanBtn = "ZhiJieZhaoHuanBtn";

    private TMButton m_probabilityBtn;                 // 几率查询
    protected const string n_probabilityBtn = "probabilityBtn";

    protected UnityEngine.GameObject m_Elements1;                         // 元素槽位1
    protected const string n_Elements1 = "Elements_1";

    protected UnityEngine.GameObject m_Elements2;                         // 元素槽位2
    protected const string n_Elements2 = "Elements_2";

    protected UnityEngine.GameObject m_Elements3;                         // 元素槽位3
    protected const string n_Elements3 = "Elements_3";

    protected UnityEngine.GameObject m_Elements4;                         // 元素槽位4
    protected const string n_Elements4 = "Elements_4";

    protected UnityEngine.GameObject m_Elements5;                         // 元素槽位5
    protected const string n_Elements5 = "Elements_5";

    protected UnityEngine.GameObject m_Elements6;                        // 元素槽位6
    protected const string n_Elements6 = "Elements_6";

    protected UnityEngine.GameObject m_Elements7;                        // 元素槽位7
    protected const string n_Elements7 = "Elements_7";

    protected UnityEngine.GameObject m_Elements8;                        // 元素槽位8
    protected const string n_Elements8 = "Elements_8";

    protected UnityEngine.GameObject m_Elements9;                        // 元素槽位9
    protected const string n_Elements9 = "Elements_9";

    protected UnityEngine.GameObject m_Elements10;                        // 元素槽位10
    protected const string n_Elements10 = "Elements_10";

    /// <summary>
    /// Index i holds the object named Elements_(i+1). It pairs with PanelState.ElementHeartPos[i]
    /// and with config row i+1. The number after '_' in the object's name is parsed back as the
    /// slot number, for example "Elements_4" gives 4.
    /// </summary>
    protected UnityEngine.GameObject[] m_Elements = new UnityEngine.GameObject[10];

    protected UnityEngine.GameObject m_PropertyItem;                     // 属性条
    protected const string n_PropertyItem = "PropertyItem";

    protected UnityEngine.GameObject m_XiangQian;                        // 镶嵌
    protected const string n_XiangQian = "XiangQian";

    public UIToggle m_XiangQianBtn;                  // 镶嵌
    protected const string n_XiangQianBtn = "XiangQianBtn";

    protected UIToggle m_ZhaoHuanBtn;                   // 召唤
    protected const string n_ZhaoHuanBtn = "ZhaoHuanBtn";

    protected UnityEngine.GameObject m_ZhengLiBtn;                          // 整理按钮
    protected const string n_ZhengLiBtn = "ZhengLiBtn";

    protected UnityEngine.GameObject m_BackItem;                            // 背包道具
    protected const string n_BackItem = "BackItem";

    protected UnityEngine.GameObject m_ZhaoHuan;                            // 召唤
    protected const string n_ZhaoHuan = "ZhaoHuan";

    protected UnityEngine.GameObject m_ZhaoHuanItem5;                        // 单项【召唤】控制父类5
    protected const string n_ZhaoHuanItem5 = "ZhaoHuanItem5";

    protected UnityEngine.GameObject m_ZhaoHuanItem4;                        // 单项【召唤】控制父类4
    protected const string n_ZhaoHuanItem4 = "ZhaoHuanItem4";

    protected UnityEngine.GameObject m_ZhaoHuanItem3;                        // 单项【召唤】控制父类3
    protected const string n_ZhaoHuanItem3 = "ZhaoHuanItem3";

    protected UnityEngine.GameObject m_ZhaoHuanItem2;                        // 单项【召唤】控制父类2
    protected const string n_ZhaoHuanItem2 = "ZhaoHuanItem2";

    protected UnityEngine.GameObject m_ZhaoHuanItem1;                        // 单项【召唤】控制父类1
    protected const string n_ZhaoHuanItem1 = "ZhaoHuanItem1";

    /// <summary>
    /// Entry i is summon stage i+1 and is compared against
    /// HeartOfElementsDataManager.CurrZhaoHuanNumState; it is filled from ZhaoHuanItem1..5 in that
    /// order.
    /// </summary>
    protected UnityEngine.GameObject[] zhaoHuanItemArr = new UnityEngine.GameObject[5];

    protected UIGrid m_CenterBottonGrid;                // 中间属性
    protected const string n_CenterBottonGrid = "CenterBottonGrid";

    protected UITable m_BackPackGrid;                   // 背包
    protected const string n_BackPackGrid = "BackPackGrid";

    private List<UnityEngine.GameObject> backpackList = new List<UnityEngine.GameObject>();

    /// <summary>
    /// Replaced by a fresh list from the data manager on every CreateRightBackpack call.
    /// </summary>
    private List<Server.Data.GoodsData> backDataList = new List<Server.Data.GoodsData>();

    /// <summary>
    /// Pool of property rows parented under m_CenterBottonGrid. PropertyItemObjPool reactivates an
    /// inactive row or clones a new one, and the class never removes rows from this list.
    /// </summary>
    private List<UnityEngine.GameObject> _propertyItemList = new List<UnityEngine.GameObject>();

    protected UISprite m_ZhiJieZHSprite;                 // 直接召唤价格图标小图片

    protected const string n_ZhiJieZHSprite = "ZhiJieZHSprite";

    protected UILabel m_ZhiJieZHLabel;                  // 直接召唤价格

    protected const string n_ZhiJieZHLabel = "ZhiJieZHLabel";

    protected UILabel m_probabilityBtnLabel;            // 几率查询的label

    protected const string n_probabilityBtnLabel = "probabilityBtnLabel";

    protected UnityEngine.GameObject m_HelpPanel;                           // 帮助图
    protected const string n_HelpPanel = "HelpPanel";

    protected TMButton m_BtnHint;                      // 帮助按钮
    protected const string n_BtnHint = "BtnHint";

    protected TMButton m_Collider;                     // 帮助按钮关闭按钮
    protected const string n_Collider = "Collider";

    /// <summary>
    /// InitPanel draws only for 0 or 1; any other value leaves both panels as they are.
    /// </summary>
    public int ShowPanelState = 0;            // 界面显示状态：0是镶嵌界面，1是召唤界面

    /// <summary>
    /// Keyed by backpack index. Entries are added by CreateGoodIcon and never removed, so
    /// CreateBackSprite blanks a cell in place when its goods are gone.
    /// </summary>
    private Dictionary<int, UnityEngine.GameObject> showGoodsDict = new Dictionary<int, UnityEngine.GameObject>();// 当前显示的格子列表

    /// <summary>
    /// Holds null for an index that CreateBackSprite has turned back into an empty cell.
    /// </summary>
    protected Dictionary<int, Server.Data.GoodsData> showGoodsData = new Dictionary<int, Server.Data.GoodsData>();// 当前显示的格子数据列表

    /// <summary>
    /// One placeholder object per backpack index, created from m_BackItem. CreateGoodIcon hides the
    /// placeholder whenever an icon occupies the same index.
    /// </summary>
    protected Dictionary<int, UnityEngine.GameObject> backSpriteDict = new Dictionary<int, UnityEngine.GameObject>();// 空的格子列表

    public Server.Data.ElementHeartQueryInfoRes PanelState
    {
        get
        {
            return panelState;
        }
        set
        {
            // Null is ignored, so a failed or empty reply cannot clear the slot data. Every
            // non-null assignment redraws the current panel at once.
            if (value != null)
            {
                panelState = value;
                InitPanel();
            }
        }
    }
    private Server.Data.ElementHeartQueryInfoRes panelState;

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_HeartOfElementsUI;
    }

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        // The flag is set before base.Open so the base class sees the window as full-screen.
        m_bIsFullScreenUI = true;
        // An already-open window is closed first, which also drops its red-point registration, so
        // reopening starts from a fresh load.
        if (isOpen())
            Close();

        base.Open();
        LoadUIByPath(UIConst.UI_HeartOfElements_Path);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }

    public override void Close()
    {
        base.Close();
        // Passing null replaces the callback registered by SetRedPiont. That callback refers to
        // this window's slot objects and would otherwise still run after the window closes.
        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ElementHeartEquipTip, null);// 关闭界面注销小红点
    }

    /// <summary>
    /// On a failed load the window closes before any field is bound. Otherwise every widget is
    /// looked up by name, and the button and toggle handlers are attached. The probability button
    /// is shown only when its feature is open. The method then requests backpack data, builds the
    /// backpack from what the data manager already holds, and requests slot data, whose reply sets
    /// PanelState through the observer. The overseas branch swaps in two network images, and for
    /// one region it copies a label into the ZhaoHuan panel at a fixed position.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (bSuccess == false)
        {
            Close();
            return;
        }

        m_ZhaoHuanOneBtn = GetTMButton(n_ZhaoHuanOneBtn);
        m_ZhaoHuanTenBtn = GetTMButton(n_ZhaoHuanTenBtn);
        m_ZhiJieZhaoHuanBtn = GetTMButton(n_ZhiJieZhaoHuanBtn);
        m_probabilityBtn = GetTMButton(n_probabilityBtn);

        m_Elements1 = GetGameObject(n_Elements1);
        m_Elements2 = GetGameObject(n_Elements2);
        m_Elements3 = GetGameObject(n_Elements3);
        m_Elements4 = GetGameObject(n_Elements4);

        m_Elements5 = GetGameObject(n_Elements5);
        m_Elements6 = GetGameObject(n_Elements6);
        m_Elements7 = GetGameObject(n_Elements7);
        m_Elements8 = GetGameObject(n_Elements8);

        m_Elements9 = GetGameObject(n_Elements9);
        m_Elements10 = GetGameObject(n_Elements10);

        m_Elements[0] = m_Elements1;
        m_Elements[1] = m_Elements2;
        m_Elements[2] = m_Elements3;
        m_Elements[3] = m_Elements4;

        m_Elements[4] = m_Elements5;
        m_Elements[5] = m_Elements6;
        m_Elements[6] = m_Elements7;
        m_Elements[7] = m_Elements8;

        m_Elements[8] = m_Elements9;
        m_Elements[9] = m_Elements10;

        m_PropertyItem = GetGameObject(n_PropertyItem);

        m_XiangQianBtn = GetToggle(n_XiangQianBtn);
        m_ZhaoHuanBtn = GetToggle(n_ZhaoHuanBtn);

        m_ZhengLiBtn = GetGameObject(n_ZhengLiBtn);
        m_BackItem = GetGameObject(n_BackItem);
        m_XiangQian = GetGameObject(n_XiangQian);
        m_ZhaoHuan = GetGameObject(n_ZhaoHuan);

        zhaoHuanItemArr[0] = GetGameObject(n_ZhaoHuanItem1);
        zhaoHuanItemArr[1] = GetGameObject(n_ZhaoHuanItem2);
        zhaoHuanItemArr[2] = GetGameObject(n_ZhaoHuanItem3);
        zhaoHuanItemArr[3] = GetGameObject(n_ZhaoHuanItem4);
        zhaoHuanItemArr[4] = GetGameObject(n_ZhaoHuanItem5);


        m_CenterBottonGrid = GetGrid(n_CenterBottonGrid);
        m_BackPackGrid = GetTable(n_BackPackGrid);

        m_ZhiJieZHSprite = GetSprite(n_ZhiJieZHSprite);
        m_ZhiJieZHLabel = GetLabel(n_ZhiJieZHLabel);
        m_probabilityBtnLabel = GetLabel(n_probabilityBtnLabel);

        m_BtnHint = GetTMButton(n_BtnHint);
        m_HelpPanel = GetGameObject(n_HelpPanel);
        m_Collider = GetTMButton(n_Collider);

        m_ZhaoHuanOneBtn.MouseLeftButtonUp = OnZhaoHuanOneBtnClick;
        m_ZhaoHuanTenBtn.MouseLeftButtonUp = OnZhaoHuanTenBtnClick;
        m_ZhiJieZhaoHuanBtn.MouseLeftButtonUp = OnZhiJieZhaoHuanBtnClick;
        m_probabilityBtn.MouseLeftButtonUp=OnprobabilityBtnClick;

        m_ZhengLiBtn.GetComponent<TMButton>().MouseLeftButtonUp = OnZhengLiBtnClick;

        m_BtnHint.MouseLeftButtonUp = (GameObject s) => { m_HelpPanel.SetActive(true); };
        m_Collider.MouseLeftButtonUp = (GameObject s) => { m_HelpPanel.SetActive(false); };

        EventDelegate.Add(m_XiangQianBtn.onChange, OnChooseXiangQian);
        EventDelegate.Add(m_ZhaoHuanBtn.onChange, OnChooseZhaoHuan);
        

        bool isVisibleResult = GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Probablity, false);
        if (isVisibleResult == true)
        {
            ShowHideTool.SetObjEnable(m_probabilityBtn.gameObject, true);
            m_probabilityBtnLabel.text = TMUITool.GetStringByLocalization("STR_PROBABILITY");

        }    
        else
        {
            ShowHideTool.SetObjEnable(m_probabilityBtn.gameObject, false);
       
        }
            


        // 拿到显示数据并显示界面
        GameInstance.Game.UpdateHeartOfElementsBackpack();// 显示背包前先要拿数据
        CreateRightBackpack(false);
        GameInstance.Game.HeartOfElementsData();
        if(Context.IsHaiwai)
        {
            UnityEngine.Transform halfRing1 = m_XiangQian.transform.FindChild("BG").transform.FindChild("Texture").GetChild(2);
            UnityEngine.Transform halfRing2 = m_XiangQian.transform.FindChild("BG").transform.FindChild("Texture").GetChild(3);
            if (null != halfRing1)
            {
                ShowNetImage ksi = halfRing1.gameObject.AddComponent<ShowNetImage>();
                if (null != ksi)
                {
                    ksi.URL = "NetImages/GameRes/ResourcesImages/YuanSu_BanYuan02.png";
                    ksi.MakePixelPerfect = true;
                }
             }
            if (null != halfRing2)
            {
                ShowNetImage ksi = halfRing2.gameObject.AddComponent<ShowNetImage>();
                if (null != ksi)
                {
                    ksi.URL = "NetImages/GameRes/ResourcesImages/YuanSu_BanYuan02.png";
                    ksi.MakePixelPerfect = true;
                }
             }
            if (Context.IsTaiWan)
            {
                UnityEngine.Transform tuliao = m_XiangQian.transform.FindChild("BG").transform.FindChild("Label");
                if (null != tuliao)
                {
                    UnityEngine.GameObject obj_ = NGUITools.AddChild(m_ZhaoHuan, tuliao.gameObject);
                    if (null != obj_)
                    {
                        obj_.gameObject.transform.localPosition = new UnityEngine.Vector3(10f, 227f, 0f);
                        UILabel llb_ = obj_.gameObject.GetComponent<UILabel>();
                        if (null != llb_)
                        {
                            if (llb_.GetComponent<UILocalize>())
                            {
                                llb_.GetComponent<UILocalize>().enabled = false;
                            }
                            llb_.text = Localization.Get("STR_Falv1");
                            llb_.fontSize = 18;
                            llb_.applyGradient = false;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Registers a fresh callback on every InitPanel call. The callback reads the role's worn and
    /// owned lists and PanelState, so it works with the latest slot data rather than a copy.
    /// </summary>
    public void SetRedPiont()
    {
        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.ElementHeartEquipTip, (tipType, tipItem) =>
        {
            // When the tip is active, the callback first decides whether any owned heart differs
            // in category from the worn ones. Only then does it set each slot's point.
            if (tipItem.IsActive)//有激活的小红点，那么看看哪个槽可以穿戴青铜的，有的话显示小红点，没有的话不显示
            {
                bool existHasBetterGoods = false;    //是否有更上行品质没有穿戴的元素之心
                if (Global.Data.roleData.UsingElementHeartList != null)
                {
                    if (Global.Data.roleData.ElementHeartList != null)
                    {
                        //当身上的元素之心类型和已穿戴的类型不一致时跳出for循环，继续执行红点逻辑
                        for (int a = 0; a < Global.Data.roleData.ElementHeartList.Count; a++)
                        {
                            // Owned hearts are scanned against worn hearts until some pair has a
                            // different Categoriy. For example, worn [A] and owned [A, B]: a=0
                            // compares A with A and finds no match, then a=1 compares B with A,
                            // which differs, so the flag is set.
                            if (Global.Data.roleData.UsingElementHeartList.Count > 0)
                            {
                                for (int i = 0; i < Global.Data.roleData.UsingElementHeartList.Count; i++)
                                {
                                    GoodVO usingVo = ConfigVO<GoodVO>.Instance.GetData(Global.Data.roleData.UsingElementHeartList[i].GoodsID);
                                    GoodVO heartVo = ConfigVO<GoodVO>.Instance.GetData(Global.Data.roleData.ElementHeartList[a].GoodsID);
                                    // A pair is skipped when either goods ID has no GoodVO config
                                    // row, so unknown goods never set the flag.
                                    if (usingVo != null && heartVo != null)
                                    {
                                        if (usingVo.Categoriy != heartVo.Categoriy)
                                        {
                                            existHasBetterGoods = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // With nothing worn, any single owned heart is enough to turn the
                                // flag on.
                                existHasBetterGoods = true;
                            }
                            if (existHasBetterGoods)
                            {
                                break;
                            }
                        }
                    }
                    // Returning here leaves every slot's RedPiont in whatever state it had before.
                    // This also happens when ElementHeartList is null, because the flag then stays
                    // false.
                    if (existHasBetterGoods == false)
                    {
                        return;
                    }

                    // A slot counts as worn when some worn heart's BagIndex equals the number in
                    // the slot's name, for example "Elements_7" matches BagIndex 7. A worn slot
                    // has its point hidden.
                    for (int i = 0; i < m_Elements.Length; i++)//小红点逻辑
                    {
                        int isRedPointTag = 0;
                        for (int j = 0; j < Global.Data.roleData.UsingElementHeartList.Count; j++)
                        {
                            if (Global.Data.roleData.UsingElementHeartList[j].BagIndex == Global.SafeConvertToInt32(m_Elements[i].name.Split('_')[1]))
                            {
                                m_Elements[i].transform.FindChild("RedPiont").gameObject.SetActive(false);
                                isRedPointTag = 1;
                                break;
                            }
                        }
                        //已解锁未穿戴
                       
                        if (isRedPointTag == 0 && PanelState != null)
                        {
                            // A value of 1 in ElementHeartPos marks an unlocked slot, and an
                            // unlocked slot that nothing is worn in gets the point.
                            if (PanelState.ElementHeartPos[i] == 1)//未穿戴与已解锁，那么这个格子需要小红点提示
                            {
                                m_Elements[i].transform.FindChild("RedPiont").gameObject.SetActive(true);
                            }
                        }
                        //未解锁
                        if (PanelState != null)
                        {
                            // This check runs last, so a locked slot (0) ends up with no point
                            // whatever the earlier steps set.
                            if (PanelState.ElementHeartPos[i] == 0)
                            {
                                m_Elements[i].transform.FindChild("RedPiont").gameObject.SetActive(false);
                            }
                        }
                       
                    }
                }
 
            }
            else
            {
                // An inactive tip hides the point on all ten slots.
                for (int i = 0; i < m_Elements.Length; i++)
                {
                    m_Elements[i].transform.FindChild("RedPiont").gameObject.SetActive(false);
                }
            }
        });
    }

    /// <summary>
    /// 选择相前toggle界面
    /// </summary>
    public void OnChooseXiangQian()
    {
        // onChange fires on both check and uncheck, so only the toggle turning on does anything.
        // The hint is shown only when the view actually switches from the other panel.
        if (m_XiangQianBtn.value)
        {
            if (ShowPanelState != 0)
            {
                Super.HintMainText(Localization.Get("STR_XIANGQIANJIEMIANYIDA366"));
            }
            ShowPanelState = 0;
            InitPanel();
        }
    }

    /// <summary>
    /// 选择召唤toggle界面
    /// </summary>
    private void OnChooseZhaoHuan()
    {
        // Backpack data is re-requested on each switch to this view. The three summon buttons are
        // re-enabled here because PlayZhaoHuanEffect turns them off while it runs.
        if (m_ZhaoHuanBtn.value)
        {
            //请求拿一下道具数据
            GameInstance.Game.UpdateHeartOfElementsBackpack();
            if (ShowPanelState != 1)
            {
                Super.HintMainText(Localization.Get("STR_ZHAOHUANJIEMIANYIDA367"));
            }
            ShowPanelState = 1;
            m_ZhiJieZhaoHuanBtn.isEnabled = true;
            m_ZhaoHuanOneBtn.isEnabled = true;
            m_ZhaoHuanTenBtn.isEnabled = true;
            InitPanel();
        }
    }

    // 召唤1次按钮单击事件
    private void OnZhaoHuanOneBtnClick(UnityEngine.GameObject go)
    {

        // The price of the next single summon is the RefineTypeVO row whose ID equals the current
        // stage. If no row matches, the click does nothing. The request sends 0 from this button,
        // 1 from the N-times button and 2 from direct summon.
        RefineTypeVO vo = RefineTypeVO.GetDataVoById(HeartOfElementsDataManager.CurrZhaoHuanNumState);
        if (vo != null)
        {
            // The request is sent only when ElementPowderMoney covers RefineCost; otherwise only a
            // hint is shown.
            if (Global.Data.roleData.ElementPowderMoney >= vo.RefineCost)
            {
                GameInstance.Game.ZhaoHuanHeartOfElements(0);
            }
            else
            {
                Super.HintMainText(Localization.Get("STR_LINGXINFENMOBUZU368"));
                //元素粉末不是钱，不需要提示元素粉末不足时打开充值面板
            }
             
        }
    }

    // 召唤N次按钮单击事件
    private void OnZhaoHuanTenBtnClick(UnityEngine.GameObject go)
    {
        // Sends request type 1 straight away, with no local balance check.
        GameInstance.Game.ZhaoHuanHeartOfElements(1);
    }

    // 直接召唤按钮单击事件
    private void OnZhiJieZhaoHuanBtnClick(GameObject go)
    {
        // Row 6 supplies ZuanShiCost for the direct summon. If that row is missing, the click does
        // nothing.
        RefineTypeVO vo = RefineTypeVO.GetDataVoById(6);
        if (vo != null)
        {
            string zuanshiStr = Localization.Get("STR_GUAJI_ZuanShi");
            ISymbolParamParser zuanshiParser = null;
            if (SymbolPaserManager.Inst.TryGetSymbolParser(SymbolFlag.Currency, out zuanshiParser))//钻石图片
            {
                zuanshiStr = zuanshiParser.Encode(40, 1);
            }
            // The preference key is built from the role ID, so each role keeps its own value. When
            // it holds 1, the confirmation box is skipped and the diamond check runs immediately.
            if (PlayerPrefs.GetInt(Global.Data.RoleID + "HeartOfElementsZJZH") == 1)
            {
                // A balance below ZuanShiCost opens the guide window for the needed currency
                // instead of sending the request.
                if (Global.Data.roleData.UserMoney < vo.ZuanShiCost)
                {
                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                }
                else
                {
                    GameInstance.Game.ZhaoHuanHeartOfElements(2);
                }
            }
            else
            {
                // The confirm callback repeats the same UserMoney check because the balance is
                // read when the player presses confirm, not when the box opens.
                TMUITool.MessageBoxCanSelect(Localization.Get("STR_ZHIJIEGOUMAIJIANGSUI369")
                        , (GameObject g) =>
                        {
                            if (Global.Data.roleData.UserMoney < vo.ZuanShiCost)
                            {
                                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                            }
                            else
                            {
                                GameInstance.Game.ZhaoHuanHeartOfElements(2);
                            }
                        },
                         null,
                         MsgBoxUILogic.MsgBoxBtnType.HeartOfElementsZJZH,
                        40, vo.ZuanShiCost, string.Empty, string.Empty);

            }
        }
    }

    // 几率查询单击事件
    private void OnprobabilityBtnClick(GameObject go)
    {
        RefineTypeVO vo = ConfigVO<RefineTypeVO>.Instance.GetData(6);
        // The probability window receives config row 6, the same row direct summon uses for its
        // price.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_PROBABILITY, true, false, true, true, vo);
    }

    // 整理按钮单击事件
    private void OnZhengLiBtnClick(GameObject go)
    {
        // Only re-requests the backpack data; nothing is redrawn in this handler itself.
        GameInstance.Game.UpdateHeartOfElementsBackpack();
    }

    /// <summary>
    /// 根据状态初始化需要显示的内容
    /// </summary>
 
    public void InitPanel()
    {
        // The red-point callback is registered again before drawing so that it runs against the
        // newest PanelState.
        SetRedPiont();
        if (ShowPanelState == 0)
        {
            m_XiangQian.SetActive(true);
            m_ZhaoHuan.SetActive(false);
            // When leaving the summon view, the summon effect on all five stage items is turned
            // off so an old effect is not still showing when the view returns.
            m_ZhaoHuan.GetComponent<TweenPosition>().enabled = true;
            for (int i = 0; i < zhaoHuanItemArr.Length; i++)
            {
                zhaoHuanItemArr[i].transform.FindChild("BgSprite").FindChild("YuanSuZhiXin_zhaohuan_01_effect").gameObject.SetActive(false);
            }
            // Draws the slots, the property list and their click handlers from PanelState.
            ShowXiangQianState();

        }
        else if (ShowPanelState == 1)
        {
            m_XiangQian.SetActive(false);
            m_ZhaoHuan.SetActive(true);
            // Draws the five stages and the direct-summon price from the RefineTypeVO table.
            m_XiangQian.GetComponent<TweenPosition>().enabled = true;
            ShowZhaoHuanInfo();
        }
    }

    /// <summary>
    /// 显示镶嵌界面
    /// </summary>
    public void ShowXiangQianState()
    {
        // Nothing is drawn until the first slot reply has set PanelState.
        if (PanelState != null)
        {
            // Collects the total value of each property ID over all filled slots; it is rebuilt on
            // every call.
            Dictionary<int, float> idProDict = new Dictionary<int, float>();
            for (int i = 0; i < 10; i++)
            {
                UnityEngine.GameObject openObj = null;
                UnityEngine.GameObject closeObj = null;
                UnityEngine.GameObject cZuanShiObj = null;
                // The collider starts off for every slot and is turned on only for a slot that can
                // be bought or one that is open but empty.
                m_Elements[i].GetComponent<UnityEngine.BoxCollider>().enabled = false;


                // closeObj holds the child named "opened", which shows the worn icon. openObj
                // holds "LevelOpen", which shows the level requirement. cZuanShiObj shows the
                // unlock price.
                closeObj = m_Elements[i].transform.FindChild("opened").gameObject;
                openObj = m_Elements[i].transform.FindChild("LevelOpen").gameObject;
                cZuanShiObj = m_Elements[i].transform.FindChild("ZuanShiOpen").gameObject;

                // A value of 0 in ElementHeartPos marks a locked slot. Its config row ID is the
                // slot number i+1.
                if (PanelState.ElementHeartPos[i] == 0)
                {

                    closeObj.SetActive(false);
                    ElementHeartPosCostVO phVO = ElementHeartPosCostVO.GetDataByID(i + 1);
                    if (phVO != null)
                    {
                        // Below the required level, only the level label shows and the collider
                        // stays off, so the slot cannot be clicked.
                        if (Global.Data.roleData.Level < phVO.NeesLevel)
                        {
                            cZuanShiObj.SetActive(false);
                            openObj.SetActive(true);//未开放

                            UILabel levelLabel = openObj.transform.FindChild("LevelLabel").GetComponent<UILabel>();
                            if (levelLabel)
                            {
                                if (phVO.NeesLevel >= 400)//落日之后的渐变会比较难看
                                {
                                    levelLabel.applyGradient = false;
                                }
                                levelLabel.text = Global.SetLevel(phVO.NeesLevel,true);
                            }
                        }
                        else// 玩家等级满足镶嵌条件，显示镶嵌界面（收到这个消息说明之前的槽位已满足条件）
                        {
                            cZuanShiObj.SetActive(true);
                            openObj.SetActive(false);


                            // Cost has the form "type,amount", for example "2,100": currency type
                            // 2 picks the sprite and 100 fills CostNum. A row with an empty Cost
                            // leaves the collider off, so that slot stays unclickable.
                            if (!String.IsNullOrEmpty(phVO.Cost))
                            {
                                string ccSprName = UIHelper.GetCurrencyAtlasSpriteName((AldaRix.GameEngine.CostType)Global.SafeConvertToInt32(phVO.Cost.Split(',')[0]));
                                cZuanShiObj.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = ccSprName;
                                cZuanShiObj.transform.FindChild("CostNum").GetComponent<UILabel>().text = phVO.Cost.Split(',')[1];
                                m_Elements[i].GetComponent<UnityEngine.BoxCollider>().enabled = true;
                                string strZS = Localization.Get("STR_GUAJI_ZuanShi");
                                ISymbolParamParser parser = null;
                                if (SymbolPaserManager.Inst.TryGetSymbolParser(SymbolFlag.Currency, out parser))//钻石图片
                                {
                                    strZS = parser.Encode(Global.SafeConvertToInt32(phVO.Cost.Split(',')[0]), 1);
                                }
                                // Type "1" reads Money1, type "2" reads UserMoney, and any other
                                // type falls back to Money1. The balance is captured when the
                                // panel is drawn, not when the slot is clicked.
                                long yb_zs = Global.Data.roleData.Money1;
                                if (phVO.Cost.Split(',')[0] == "1")
                                {
                                    yb_zs = Global.Data.roleData.Money1;
                                }
                                else if (phVO.Cost.Split(',')[0] == "2")
                                {
                                    yb_zs = Global.Data.roleData.UserMoney;
                                }
                                // Assigning onClick replaces the previous handler, so each redraw
                                // leaves exactly one handler per slot. phVO and yb_zs are declared
                                // inside the loop, so each lambda keeps its own slot's values.
                                UIEventListener.Get(m_Elements[i]).onClick = (s) =>
                                {
                                    // - 开启这个镶嵌槽是否花费xx钻石、绑定钻石或者金币，开启后不影响已镶嵌的元素之心装备？（是/否）
                                    TMUITool.MessageBoxCanSelect(Localization.Get("STR_SHIFOUHUAFEI5011") + phVO.Cost.Split(',')[1] + strZS + Localization.Get("STR_KAIQIXINCAOWEI370")
                                    , (GameObject g) =>
                                    {
                                        // Example with Cost "2,100": a captured balance of 80
                                        // opens guide window type 2, while a balance of 120 sends
                                        // OpenNewCaoWei with the slot number parsed from the
                                        // clicked object's name, for example 4 from "Elements_4".
                                        if (yb_zs < Global.SafeConvertToInt32(phVO.Cost.Split(',')[1]))
                                        {
                                            // The currency type number is cast directly to
                                            // BaodianUILogic.GuideType.
                                            Super.ShowGuideWindow((BaodianUILogic.GuideType)Global.SafeConvertToInt32(phVO.Cost.Split(',')[0]));
                                        }
                                        else
                                        {
                                            GameInstance.Game.OpenNewCaoWei(Global.SafeConvertToInt32(s.name.Split('_')[1]));
                                        }
                                    },
                                     null, MsgBoxUILogic.MsgBoxBtnType.IsGetDouble, Global.SafeConvertToInt32(phVO.Cost.Split(',')[0]), int.Parse(phVO.Cost.Split(',')[1]), string.Empty, string.Empty);


                                };

                            }

                        }

                    }

                }
                else//常规显示代码
                {
                    // Any non-zero ElementHeartPos value is treated as unlocked. The slot shows
                    // its "opened" child, or a hint if nothing is worn in it.
                    closeObj.SetActive(true);
                    openObj.SetActive(false);
                    cZuanShiObj.SetActive(false);

                    GoodsIcon tmpIcon = closeObj.transform.FindChild("GoodsIcon").GetComponent<GoodsIcon>();
                    // The worn goods are looked up by slot number i+1, matching the numbering in
                    // the slot names.
                    Server.Data.GoodsData gd = HeartOfElementsDataManager.GetGoosDataByIndexInInlay(i + 1);
                    if (gd != null && tmpIcon != null)
                    {
                        // For a filled slot the slot collider is turned off, so clicks reach the
                        // icon, which opens the worn-goods tip.
                        m_Elements[i].GetComponent<UnityEngine.BoxCollider>().enabled = false;
                        tmpIcon.gameObject.SetActive(true);
                        tmpIcon.goodsData = gd;
                        tmpIcon.OnMouseButtonUp = (s) =>
                        {
                            TMTools.ShowTip(tmpIcon, TipTypes.YuansuBagTip, GoodsOwnerTypes.YuanSuBody, tmpIcon.goodsData);
                        };

                        GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
                        if (vo != null)
                        {
                            // The quality background is hidden first. Quality 0, or any value
                            // outside 1 to 4, leaves it hidden.
                            tmpIcon.BackgroundSprite.gameObject.SetActive(false);
                            switch(vo.GoodsQuality)
                            {
                                case 0:
                                     tmpIcon.BackgroundSprite.gameObject.SetActive(false);
                                     break;
                                case 1:
                                      tmpIcon.BackgroundSprite.gameObject.SetActive(true);
                                     tmpIcon.BackgroundSprite.spriteName = "pinzhilv";
                                     break;
                                 case 2:
                                     tmpIcon.BackgroundSprite.gameObject.SetActive(true);
                                     tmpIcon.BackgroundSprite.spriteName = "pinzhilan";
                                     break;
                                 case 3:
                                     tmpIcon.BackgroundSprite.gameObject.SetActive(true);
                                     tmpIcon.BackgroundSprite.spriteName = "pijzhizi";
                                     break;
                                 case 4:
                                     tmpIcon.BackgroundSprite.gameObject.SetActive(true);
                                     tmpIcon.BackgroundSprite.spriteName = "pinzhicheng";
                                     break;
                            }
                        }

                        // Properties come from the row for this goods ID and forge level.
                        // PropertyID and Property are parallel '|' lists: "3|7" with "100|0.05"
                        // adds 100 to ID 3 if ID 3 is an integer type, and 0.05 to ID 7.
                        ElementsHeartPropertyVO pp = ElementsHeartPropertyVO.GetDataByID(gd.GoodsID, gd.Forge_level);
                        if (pp != null)
                        {
                            string[] strProArr = pp.PropertyID.Split('|');
                            string[] strValueArr = pp.Property.Split('|');
                            for (int j = 0; j < strProArr.Length; j++)
                            {
                                int id = Global.SafeConvertToInt32(strProArr[j]);
                                bool isInt = RoleTipVO.IsInt(id);
                                float value_ = 0;
                                if (isInt)
                                {
                                    value_ = Global.SafeConvertToInt32(strValueArr[j]);
                                }
                                else
                                {
                                    value_ = Global.SafeConvertToFloat(strValueArr[j]);
                                }
                                // The same property ID from several slots adds up; for example,
                                // two hearts with 100 each give 200.
                                if (idProDict.ContainsKey(id))
                                {
                                    idProDict[id] += value_;
                                }
                                else
                                {
                                    idProDict.Add(id, value_);
                                }
                            }
                        }


                    }
                    else
                    {
                        // An unlocked slot with no goods gets a clickable collider that only shows
                        // a hint.
                        if (tmpIcon != null)
                        {
                            tmpIcon.gameObject.SetActive(false);
                        }
                        m_Elements[i].GetComponent<UnityEngine.BoxCollider>().enabled = true;
                        UIEventListener.Get(m_Elements[i]).onClick = (s) =>
                        {
                            Super.HintMainText(Localization.Get("STR_CICAOWEIDANGQIANWEI371"));
                        };
                    }


                }



            }
            if (idProDict != null)
            {
                int colInt = 0;
                int rowInt = 0;
                UnityEngine.GameObject itemTemp = null;
                // Every pooled row is emptied and hidden before refilling, so rows from an earlier
                // draw with more properties do not remain visible.
                _propertyItemList.ForEach(item => 
                {
                    item.transform.FindChild("propertyNameRight").GetComponent<UILabel>().text = string.Empty;
                    item.transform.FindChild("propertyNameRight").FindChild("propertyValueRight").GetComponent<UILabel>().text = string.Empty;
                    item.SetActive(false);
                });
                // Properties fill rows two at a time. colInt 0 takes a new row for the left half,
                // and colInt 1 fills the right half of that same row. Five properties give three
                // rows, and the third row's right half stays blank from the clearing step.
                var e =idProDict.GetEnumerator();
                while (e.MoveNext())
                {
                    string str = RoleTipVO.GetNameByID(e.Current.Key);
                    if (colInt == 0)
                    {
                        UnityEngine.GameObject tempitem = PropertyItemObjPool();
                        itemTemp = tempitem;
                        tempitem.transform.FindChild("propertyNameLeft").GetComponent<UILabel>().text = str;
                        bool isInt = RoleTipVO.IsInt(e.Current.Key);
                        if (isInt)
                        {
                            tempitem.transform.FindChild("propertyNameLeft").FindChild("propertyValueLeft").GetComponent<UILabel>().text = e.Current.Value.ToString();
                        }
                        else
                        {
                            // A non-integer value is shown as a percentage, for example 0.05
                            // becomes "5%".
                            tempitem.transform.FindChild("propertyNameLeft").FindChild("propertyValueLeft").GetComponent<UILabel>().text = string.Format("{0}%", e.Current.Value * 100);
                        }
                        // rowInt alternates the row background: the first row has none, the second
                        // has it, the third has none, and so on.
                        if (rowInt == 0)
                        {
                            rowInt = 1;
                            tempitem.transform.FindChild("ItemBgSprite").gameObject.SetActive(false);//在写条目数据时候，第一行保持与父类背景一样，不启用，第二行启用
                        }
                        else
                        {
                            rowInt = 0;
                            tempitem.transform.FindChild("ItemBgSprite").gameObject.SetActive(true);
                        }
                        colInt++;
                    }
                    else if (colInt == 1)
                    {
                        colInt = 0;
                        itemTemp.transform.FindChild("propertyNameRight").GetComponent<UILabel>().text = str;
                        bool isInt = RoleTipVO.IsInt(e.Current.Key);
                        if (isInt)
                        {
                            itemTemp.transform.FindChild("propertyNameRight").FindChild("propertyValueRight").GetComponent<UILabel>().text = e.Current.Value.ToString();
                        }
                        else
                        {
                            itemTemp.transform.FindChild("propertyNameRight").FindChild("propertyValueRight").GetComponent<UILabel>().text = string.Format("{0}%", e.Current.Value * 100);
                        }
                    }

                }
                // The grid is repositioned after rows change their active state so that active
                // rows are laid out again.
                m_CenterBottonGrid.Reposition();
            }
        }

    }

    /// <summary>
    /// Returns the first inactive pooled row after reactivating it. Otherwise it clones
    /// m_PropertyItem under the grid and adds the clone to the pool, so the pool only grows.
    /// </summary>
    private UnityEngine.GameObject PropertyItemObjPool()
    {
        UnityEngine.GameObject itemObj = null;
        for (int i = 0; i < _propertyItemList.Count; i++)
        {
            if (_propertyItemList[i].activeSelf == false)
            {
                _propertyItemList[i].SetActive(true);
                return _propertyItemList[i];
            }

        }
        itemObj = NGUITools.AddChild(m_CenterBottonGrid.gameObject, m_PropertyItem);
        itemObj.SetActive(true);
        _propertyItemList.Add(itemObj);
        return itemObj;
    }
    
    /// <summary>
    /// List positions 0 to 4 of GetAllData drive the five stage items and position 5 drives direct
    /// summon. Rows past position 5 are ignored.
    /// </summary>
    private void ShowZhaoHuanInfo()
    {
        var refineType = RefineTypeVO.GetAllData();
        for (int i = 0; i < refineType.Count; i++)
        {
            if (i < zhaoHuanItemArr.Length)//显示的item
            {
                // The cost label changes only when RefineCost is above 0; otherwise it keeps its
                // previous text.
                if (refineType[i].RefineCost > 0)
                {
                    zhaoHuanItemArr[i].transform.FindChild("CostSprite").GetComponent<UISprite>().spriteName = "YuanSuZhiXin";
                    zhaoHuanItemArr[i].transform.FindChild("CostNum").GetComponent<UILabel>().text = refineType[i].RefineCost.ToString();
                }
                // A stage whose number i+1 is above the current stage is drawn grey.
                if (HeartOfElementsDataManager.CurrZhaoHuanNumState < i + 1)
                {
                    zhaoHuanItemArr[i].transform.FindChild("StateSprite").GetComponent<UISprite>().spriteName = "YuanSu2_Hui";
                }
                else
                {
                    // The single-summon cost is taken from list position CurrZhaoHuanNumState-1,
                    // for example stage 3 reads refineType[2]. At stage 0 no stage is reached, so
                    // the label keeps its old text.
                    m_ZhaoHuanOneBtn.transform.FindChild("CostNum").GetComponent<UILabel>().text = refineType[HeartOfElementsDataManager.CurrZhaoHuanNumState - 1].RefineCost.ToString();
                    // Each reached stage gets a sprite chosen by its position in the row.
                    switch (i)
                    {
                        case 0:
                            zhaoHuanItemArr[i].transform.FindChild("StateSprite").GetComponent<UISprite>().spriteName = "YuanSu2_Lv";
                            break;
                        case 1:
                            zhaoHuanItemArr[i].transform.FindChild("StateSprite").GetComponent<UISprite>().spriteName = "YuanSu2_Lan";
                            break;
                        case 2:
                            zhaoHuanItemArr[i].transform.FindChild("StateSprite").GetComponent<UISprite>().spriteName = "YuanSu2_Zi";
                            break;
                        case 3:
                            zhaoHuanItemArr[i].transform.FindChild("StateSprite").GetComponent<UISprite>().spriteName = "YuanSu2_Cheng1";
                            break;
                        case 4:
                            zhaoHuanItemArr[i].transform.FindChild("StateSprite").GetComponent<UISprite>().spriteName = "YuanSu2_Cheng";
                            break;

                    }
                }
            }
            else if (i == zhaoHuanItemArr.Length)//直接召唤的显示设置
            {
                // A ZuanShiCost of 0 or less hides the direct-summon button.
                if (refineType[i].ZuanShiCost > 0)
                {
                    m_ZhiJieZhaoHuanBtn.gameObject.SetActive(true);
                    m_ZhiJieZHSprite.spriteName = "Zuanshi";
                    m_ZhiJieZHLabel.text = refineType[i].ZuanShiCost.ToString();
                }
                else
                {
                    m_ZhiJieZhaoHuanBtn.gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// 设置背包滚动条的位置
    /// </summary>
    /// <param name="index"></param>
    public void SetBackpackPos(int index)
    {
        // The grid is treated as four cells per row, and the first six rows keep the view at the
        // top. Index 10: 10/4 + 1 - 6 = -3, which clamps to row 0, giving pos 35. Index 30: 7 + 1
        // - 6 = 2, giving pos 2*85 + 35 = 205.
        int row = (index / 4) + 1 - 6 <= 0 ? 0 : (index / 4) + 1 - 6; // 根据index值，算出所在行值
        int pos = row * 85 + 35;      // 根据所在行值算出位置

        // The SpringPanel on the grid's parent moves to the new target once it is enabled. Without
        // that component the call does nothing.
        SpringPanel panel = m_BackPackGrid.transform.parent.GetComponent<SpringPanel>();
        if (panel != null)
        {
            panel.target = new UnityEngine.Vector3(0f, pos, 0f);
            panel.enabled = true;
        }
    }

    /// <summary>
    /// 播放召唤动画（剧变处理）
    /// </summary>
    public IEnumerator PlayZhaoHuanEffect(List<Server.Data.ElementHeartRefineGoods> EhGoods)
    {
        // A null list ends the coroutine before the buttons are disabled, so they stay usable.
        if (EhGoods == null)
        {
            yield break;
        }

        // All three summon buttons are off while results play, which keeps new summon requests
        // from starting mid-animation.
        m_ZhiJieZhaoHuanBtn.isEnabled = false;
        m_ZhaoHuanOneBtn.isEnabled = false;
        m_ZhaoHuanTenBtn.isEnabled = false;

        for (int j = 0; j < EhGoods.Count; j++)
        {
            // Each result's CurrPos is written to the data manager before the wait, so the stored
            // stage moves ahead even if the coroutine is stopped part way.
            HeartOfElementsDataManager.CurrZhaoHuanNumState = EhGoods[j].CurrPos;

            // Each result takes 0.3 seconds, so ten results play for about three seconds.
            yield return new WaitForSeconds(0.3f);
            for (int i = 0; i < zhaoHuanItemArr.Length; i++)
            {
                if (HeartOfElementsDataManager.CurrZhaoHuanNumState < i + 1)
                {
                    zhaoHuanItemArr[i].transform.FindChild("StateSprite").GetComponent<UISprite>().spriteName = "YuanSu2_Hui";
                }
                else
                {
                    // Here the cost row is looked up by stage ID, whereas ShowZhaoHuanInfo reads
                    // it by list position.
                    var vo = RefineTypeVO.GetDataVoById(HeartOfElementsDataManager.CurrZhaoHuanNumState);
                    if (vo != null)
                    {
                        m_ZhaoHuanOneBtn.transform.FindChild("CostNum").GetComponent<UILabel>().text = vo.RefineCost.ToString();
                    }
                    switch (i)
                    {
                        case 0:
                            zhaoHuanItemArr[i].transform.FindChild("StateSprite").GetComponent<UISprite>().spriteName = "YuanSu2_Lv";
                            break;
                        case 1:
                            zhaoHuanItemArr[i].transform.FindChild("StateSprite").GetComponent<UISprite>().spriteName = "YuanSu2_Lan";
                            break;
                        case 2:
                            zhaoHuanItemArr[i].transform.FindChild("StateSprite").GetComponent<UISprite>().spriteName = "YuanSu2_Zi";
                            break;
                        case 3:
                            zhaoHuanItemArr[i].transform.FindChild("StateSprite").GetComponent<UISprite>().spriteName = "YuanSu2_Cheng1";
                            break;
                        case 4:
                            zhaoHuanItemArr[i].transform.FindChild("StateSprite").GetComponent<UISprite>().spriteName = "YuanSu2_Cheng";
                            break;
                    }
                    // Only the stage equal to the current state plays the effect; lower reached
                    // stages just keep their colour.
                    if (HeartOfElementsDataManager.CurrZhaoHuanNumState == i + 1)
                    {
                        //为防止特效粘连情况，先关
                        zhaoHuanItemArr[i].transform.FindChild("BgSprite").FindChild("YuanSuZhiXin_zhaohuan_01_effect").gameObject.SetActive(false);

                        // Every renderer in the effect gets a TMUIRendererWidget set to
                        // InFrontOfWidget, so the particles draw above the NGUI widgets instead of
                        // behind them.
                        UnityEngine.Renderer[] renders = zhaoHuanItemArr[i].transform.FindChild("BgSprite").FindChild("YuanSuZhiXin_zhaohuan_01_effect").gameObject.GetComponentsInChildren<UnityEngine.Renderer>();
                        for (int k = 0; k < renders.Length; ++k)
                        {
                            TMUIRendererWidget widget = renders[k].gameObject.GetComponent<TMUIRendererWidget>();
                            if (null == widget)
                            {
                                widget = renders[k].gameObject.AddMissingComponent<TMUIRendererWidget>();
                            }
                            widget.queue = TMUIRendererQueue.InFrontOfWidget;
                        }

                        zhaoHuanItemArr[i].transform.FindChild("BgSprite").FindChild("YuanSuZhiXin_zhaohuan_01_effect").gameObject.SetActive(true);
                    }


                }

            }
        }
 
        // The buttons are re-enabled only after every result has played.
        m_ZhiJieZhaoHuanBtn.isEnabled = true;
        m_ZhaoHuanOneBtn.isEnabled = true;
        m_ZhaoHuanTenBtn.isEnabled = true;
    }

    /// <summary>
    /// 生成当前道具数据列表
    /// </summary>
    /// <param name="resetScrollView"></param>
    public void CreateRightBackpack(bool resetScrollView = false)
    {
        // Rebuilt from the data manager, so the backpack shows whatever data it held at the moment
        // of the call.
        backDataList = HeartOfElementsDataManager.GetHeartOfElementsDataList();
        // The cell count comes from the ElementBagNum system parameter, for example 40 gives
        // positions 0 to 39. Goods are placed by matching BagIndex, and the first match wins.
        for (int pos = 0; pos < Global.SafeConvertToInt32(ConfigSystemParam.GetSystemParamByName("ElementBagNum", true)); pos++)
        {
            int isTag = 0;
            if (backDataList != null)
            {
                for (int dataPos = 0; dataPos < backDataList.Count; dataPos++)
                {
                    if (pos == backDataList[dataPos].BagIndex)
                    {
                        isTag = 1;
                        GoodsIcon icon = CreateGoodIcon(pos, backDataList[dataPos]);
                        break;
                    }
                }
            }

            // A position with no matching goods becomes an empty cell.
            if (isTag == 0)
            {
                CreateBackSprite(pos);
            }

        }
        // Repositioning runs after all cells change, so reused and new cells are laid out
        // together.
        m_BackPackGrid.Reposition();
        if (resetScrollView == true)
        {
            // Scrolling back to the top happens only on request; InitializeComponent passes false.
            UIScrollView sv = NGUITools.FindInParents<UIScrollView>(m_BackPackGrid.gameObject);
            sv.ResetPosition();
        }
    }

    /// <summary>
    ///  无数据的单背景格(对象池处理)
    /// </summary>
    /// <param name="index"></param>
    private void CreateBackSprite(int index)
    {
        // If a goods icon already sits at this index, it is blanked in place: data and click
        // handler are cleared and the default background is shown. The separate placeholder is
        // then left as it is. Otherwise a placeholder is reshown or created from m_BackItem.
        UnityEngine.GameObject showObj = null;
        showGoodsDict.TryGetValue(index, out showObj);
        if (null != showObj)
        {
            // Names are three-digit zero-padded, for example index 7 becomes "007".
            showObj.name = string.Format("{0:000}", index);
            GoodsIcon icon = showObj.GetComponent<GoodsIcon>();
            icon.goodsData = null;
            icon.OnMouseButtonUp = null;
            icon.Tag = index;
            // Keeps showGoodsData in step with the blanked icon, so the index reads as empty.
            showGoodsData[index] = null;
            UIDragScrollView drag = icon.GetComponent<UIDragScrollView>();
            if (null == drag)
            {
                icon.gameObject.AddComponent<UIDragScrollView>();
            }
            icon.BackgroundSprite.spriteName = "WuPinKuang_Di";
            icon.BackgroundSprite.gameObject.SetActive(true);
        }
        else
        {
            backSpriteDict.TryGetValue(index, out showObj);
            if (null == showObj)
            {
                UnityEngine.GameObject go = NGUITools.AddChild(m_BackPackGrid.gameObject, m_BackItem);
                go.SetActive(true);
                // A new placeholder is stored by index so later refreshes reuse it instead of
                // cloning again.
                backSpriteDict[index] = go;
                go.name = string.Format("{0:000}", index);
            }
            else
            {
                showObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 生成道具图标(对象池处理)
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="gd"></param>
    private GoodsIcon CreateGoodIcon(int pos, Server.Data.GoodsData gd)
    {
        UnityEngine.GameObject showObj = null;
        GoodsIcon icon;

        // The icon at this position is reused when one exists; otherwise a new one comes from
        // GoodIconManager.
        showGoodsDict.TryGetValue(pos, out showObj);
        if (null == showObj)
        {
            icon = GoodIconManager.GetGoodsIcon();
            icon.gameObject.name = string.Format("{0:000}", pos);
            icon.SetPartent(m_BackPackGrid.transform);
            // The sibling index is set to the backpack position so the new icon sits in bag order
            // among the grid's children.
            icon.transform.SetSiblingIndex(pos);
            // The collider is set to 90 by 90 so the whole cell is clickable.
            icon.SetColliderSize(new UnityEngine.Vector3(90f, 90f, 0f));
        }
        else
        {
            icon = showObj.GetComponent<GoodsIcon>();
            icon.gameObject.name = string.Format("{0:000}", pos);
        }

        // 存到显示字典空道具格子里
        showGoodsDict[pos] = icon.gameObject;

        if (null != icon)
        {
            icon.goodsData = gd;
            // The click handler reads icon.goodsData when clicked, so it shows the tip for
            // whatever goods the cell holds at that moment.
            icon.OnMouseButtonUp = (s) =>
            {
                // 装备背包道具
                TMTools.ShowTip(icon, TipTypes.YuansuBagTip, GoodsOwnerTypes.YuansuBag, icon.goodsData);
            };

            UIDragScrollView drag = icon.gameObject.GetComponent<UIDragScrollView>();
            if (null == drag)
            {
                drag = icon.gameObject.AddComponent<UIDragScrollView>();
            }
            // Dragging over an icon scrolls the backpack view that is the grid's parent.
            drag.scrollView = m_BackPackGrid.transform.parent.GetComponent<UIScrollView>();
        }

        // 空格子 设置 关闭	
        UnityEngine.GameObject backSpriteObj = null;
        backSpriteDict.TryGetValue(pos, out backSpriteObj);
        // The placeholder at the same index is hidden so it does not show alongside the icon.
        if (null != backSpriteObj)
        {
            backSpriteObj.name = string.Format("{0:000}", pos);
            backSpriteObj.SetActive(false);
        }

        // 保存已经显示的道具
        showGoodsData[pos] = gd;

        return icon;
    }

    protected void MouseLeftButtonUp(UnityEngine.GameObject evt)
    {
    }
}
