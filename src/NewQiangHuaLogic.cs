/*
 * Runs the full-screen equipment strengthening window for character or mount gear. Opening loads
 * the layout, and GetComponenet binds the widgets and click handlers. OnUILoadFinish picks the
 * mode from the static curData and calls RefreshState, which leads to RefreshStaticInfo. That
 * method fills curGoodsDir for slots 0-9 on the rotating right-hand wheel and selects one slot,
 * and RefreshSelectedIcon then redraws the centre panel: stars, bonus change, success rate, luck,
 * coin cost and material icons. The strengthen button checks materials and money, then sends a
 * request and sets canQiangHua false. The server answer arrives through the socket observer in
 * NotifyForgetResult, which updates the cached item, sets canQiangHua true again, redraws and
 * plays effects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AldaRix.UIEngine;
using Server.Data;
using Server;
using AldaRix.Common;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine;

/// <summary>
/// Other windows interact through the two static members: curData preselects an item before the
/// window opens, and UpdateQiangHuaType switches an open instance between character and mount mode.
/// </summary>
public class NewQiangHuaLogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the answer to strengthening (866: result:dbId:level:luck:binding) ends the wait the request
    /// put up and reaches NotifyForgetResult while the window is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The handler parses the five fields in the order given above. NotifyForgetResult treats
        // result 0 as success and 1 or 2 as failure, and for 2 it also passes the level difference
        // on so lost stars can be drawn.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_FORGE, e =>
        {
            // The request path does not show the waiting indicator itself, but any earlier one is
            // hidden before the result is applied.
            Super.HideNetWaiting();
            NotifyForgetResult(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt64(e.fields[1]), Global.SafeConvertToInt32(e.fields[2]),
                Global.SafeConvertToInt32(e.fields[3]), Global.SafeConvertToInt32(e.fields[4]));
        });
    }

    /// <summary>
    /// Background images for the mode-switch button. RefreshState shows the mount image in
    /// character mode and the character image in mount mode, so the button shows the mode it
    /// switches to.
    /// </summary>
    const string MOUNTBEIBAO = "NetImages/GameRes/MU2ImagesNew/NewMount/ZuoQiBeiBao.png";
    const string RENWUBEIBAO = "NetImages/GameRes/MU2ImagesNew/NewMount/RenWuZhuangBei.png";

    /// <summary>
    /// Names of child objects in the loaded layout. GetComponenet looks each one up, most of them
    /// under the Right or Center root.
    /// </summary>
    const string Right = "Right";
    const string Center = "Center";
    const string Equip_0 = "Equip_0";
    const string Equip_1 = "Equip_1";
    const string Equip_2 = "Equip_2";
    const string Equip_3 = "Equip_3";
    const string Equip_4 = "Equip_4";
    const string Equip_5 = "Equip_5";
    const string Equip_6 = "Equip_6";
    const string Equip_7 = "Equip_7";
    const string Equip_8 = "Equip_8";
    const string Equip_9 = "Equip_9";
    const string QiangHuaBtn = "QiangHuaBtn";
    const string successRateValue = "successRateValue";
    const string XingYunValue = "XingYunValue";
    const string CoinValue = "CoinValue";
    const string Stars = "Stars";
    const string Stars1 = "Stars1";
    const string upEquipContainer = "upEquipContainer";
    const string downEquipContainer1 = "downEquipContainer1";
    const string downEquipContainer2 = "downEquipContainer2";
    const string downEquipContainer3 = "downEquipContainer3";
    const string downEquipContainer4 = "downEquipContainer4";
    const string Changes = "Changes";
    const string PropertyItem = "PropertyItem";
    const string StarList = "StarList";
    const string DownEquips = "DownEquips";
    const string HasSelected = "HasSelected";
    const string NoSelected = "NoSelected";
    const string XingYunSlider = "XingYunSlider";
    const string Role3DModal = "Role3DModal";
    const string Equips = "Equips";
    const string AboutTip = "AboutTip";
    const string NextlevelTip = "NextlevelTip";
    const string equipName = "equipName";
    const string equipName1 = "equipName1";
    const string PropertyChangeValue = "PropertyChangeValue";
    const string MaxLevelPanel = "MaxLevelPanel";
    const string StarList1 = "StarList1";
    const string upEquipContainer1 = "upEquipContainer1";
    const string StarListBak = "StarListBak";
    const string StarListBak1 = "StarListBak1";
    const string xingYunObj = "xingYunObj";
    const string successObj = "successObj";
    const string rightup1 = "rightup1";
    const string rightup2 = "rightup2";
    const string rightdown1 = "rightdown1";
    const string rightdown2 = "rightdown2";
    const string centerAnim = "centerAnim";

    const string back = "back";
    const string backcenter = "backcenter";
    const string backs = "backs";
    const string failureStarEffect = "failureStarEffect";
    const string successStarEffect = "successStarEffect";
    const string SuccessEffect = "SuccessEffect";
    const string FailureEffect = "FailureEffect";
    const string qiangHuaChoose = "qiangHuaChoose";
    const string SprBackTmp = "SprBackTmp";
    const string SprStarTmp = "SprStarTmp";
    const string UseStoneToggle = "UseStoneToggle";
    const string EquipBtn = "EquipBtn";
    const string BtnRedPoint = "BtnRedPoint";
    /// <summary>
    /// These two names, and the fields they fill, are protected so that derived windows can reach
    /// the guaranteed-success toggle and its label.
    /// </summary>
    protected const string n_UseProbabilityStoneToggle = "UseProbabilityStoneToggle";
    protected const string n_ProbabilityLabel = "ProbabilityLabel";

    GameObject m_BtnRedPoint;
    TMButton m_EquipBtn;

    UIToggle m_UseStoneToggle;
    protected UIToggle m_UseProbabilityStoneToggle;
    GameObject m_SprBackTmp;
    GameObject m_SprStarTmp;
    GameObject m_failureStarEffect;
    GameObject m_successStarEffect;
    GameObject m_SuccessEffect;
    GameObject m_FailureEffect;

    GameObject m_Right;
    GameObject m_Center;
    GameObject m_qiangHuaChoose;

    GameObject m_Equip_0;
    GameObject m_Equip_1;
    GameObject m_Equip_2;
    GameObject m_Equip_3;
    GameObject m_Equip_4;
    GameObject m_Equip_5;
    GameObject m_Equip_6;
    GameObject m_Equip_7;
    GameObject m_Equip_8;
    GameObject m_Equip_9;

    TMButton m_QiangHuaBtn;
    UILabel m_successRateValue;
    UILabel m_XingYunValue;
    UILabel m_CoinValue;
    GameObject m_Stars;
    GameObject m_Stars1;
    GameObject m_upEquipContainer;
    GameObject m_downEquipContainer1;
    GameObject m_downEquipContainer2;
    GameObject m_downEquipContainer3;
    GameObject m_downEquipContainer4;
    UIGrid m_Changes;
    UITable m_DownEquips;
    GameObject m_PropertyItem;
    /// <summary>
    /// The ten wheel slots, in slot order. Each object's name ends in "_&lt;slot&gt;", and the slot
    /// click handler in RefreshStaticInfo parses that suffix back to the index.
    /// </summary>
    GameObject[] EquipItems;
    GameObject m_StarList;
    /// <summary>
    /// Four material containers. Index 0 holds the protect stone or the guaranteed-success material
    /// (curStoneIcon), and indexes 1 to 3 hold Prop_0 to Prop_2 of the next level's config. Reset
    /// sets the array to null and GetComponenet builds it again.
    /// </summary>
    public Transform[] m_NeedIcon;
    GameObject m_HasSelected;
    GameObject m_NoSelected;
    UISlider m_XingYunSlider;

    GameObject m_Role3DModal;
    Modal3DShow RoleModal;

    VerticleDragPanel dragPanel;

    TMButton m_AboutTip;
    UILabel m_NextlevelTip;
    UILabel m_equipName;
    UILabel m_equipName1;
    UILabel m_PropertyChangeValue;
    GameObject m_MaxLevelPanel;
    GameObject m_StarList1;
    GameObject m_upEquipContainer1;
    GameObject m_StarListBak;
    GameObject m_StarListBak1;
    GameObject m_xingYunObj;
    GameObject m_successObj;
    GameObject m_rightup1;
    GameObject m_rightup2;
    GameObject m_rightdown1;
    GameObject m_rightdown2;
    GameObject m_centerAnim;

    GameObject m_back;
    GameObject m_backcenter;
    GameObject m_equips;
    GameObject m_backs;
    /// <summary>
    /// Frame time gathered in mount mode. It is set back to zero each time it reaches
    /// newMountManager.BackTime and the mount action advances.
    /// </summary>
    private float deltaAnimTimer = 0;

    protected UILabel m_ProbabilityLabel;      //几率


    #region 状态数据
    /// <summary>
    /// Loads and animates the mount model in mount mode. Reset disposes it and sets the field to
    /// null.
    /// </summary>
    NewMountManager newMountManager = new NewMountManager();

    /// <summary>
    /// An item picked before the window opens. OnUILoadFinish uses it to choose the mode and
    /// RefreshStaticInfo uses it to choose the slot. It is cleared by RefreshState(true) and by
    /// Reset, and during the guide GetComponenet sets it to the item in slot 6.
    /// </summary>
    public static Server.Data.GoodsData curData;

    /// <summary>
    /// Maps slot index (0-9) to the equipped item for the current mode, with null for an empty
    /// slot. RefreshStaticInfo rebuilds it, and NotifyForgetResult updates the matching entry in
    /// place.
    /// </summary>
    Dictionary<int, Server.Data.GoodsData> curGoodsDir = new Dictionary<int, Server.Data.GoodsData>();
    GameObject curEquipItem;
    /// <summary>
    /// -1 means no slot is selected. The selection lives in both curSelectPos and curSelectData,
    /// and every selection path sets the two together.
    /// </summary>
    int curSelectPos = -1;
    Server.Data.GoodsData curSelectData;

    List<Transform> propertyList = new List<Transform>();
    /// <summary>
    /// Maps each slot to the wheel's z rotation in degrees, in 25-degree steps from 225 for slot 0
    /// down to 0 for slot 9. It serves both directions: rotating to a clicked slot, and finding the
    /// slot under the pointer after a drag.
    /// </summary>
    Dictionary<int, int> posAngel = new Dictionary<int, int>();
    /// <summary>
    /// Maps an item's database Id to its icon on the wheel, so a strengthen result can push the
    /// updated data into the right icon.
    /// </summary>
    Dictionary<long, GoodsIcon> rightEquipDir = new Dictionary<long, GoodsIcon>();
    GameObject curShowObj;
    /// <summary>
    /// The icon in material container 0 (protect stone or guaranteed material). It is null when the
    /// next level has no protect stone, and the toggle handlers then do nothing.
    /// </summary>
    GoodsIcon curStoneIcon;

    /// <summary>
    /// 是否可以使用强化保底材料
    /// </summary>
    bool CanQiangHuaBiChengXiaoHao = false;

    /// <summary>
    /// Coin cost of the next level after Global.RecalcNeedYinLiang. The strengthen button only
    /// checks money while this is above zero, so -1 skips the check until a cost has been shown.
    /// </summary>
    long needMoney = -1;
    QiangHuaType qiangHuaType = QiangHuaType.CharacterEquip;


    /// <summary>
    /// Slot background sprite names, indexed by wheel slot in character mode.
    /// </summary>
    string[] CharacterSpBack = new string[10] 
    { 
        "QiangHua_WuQi01",
        "QiangHua_DunPai01",
        "QiangHua_XiangLian01",
        "QiangHua_LiftJieZhi01",
        "QiangHua_RightJieZhi01",
        "QiangHua_TouKui01",
        "QiangHua_KuiJia01",
        "QiangHua_HuWan02",
        "QiangHua_KuiZi02",
        "QiangHua_XieZi01",
    };

    /// <summary>
    /// Only six mount backgrounds exist because mount mode uses slots 0-5 only (see RefreshRight).
    /// </summary>
    string[] MountSpBack = new string[6]
    {
    "ZuoQi_XiangQuan" , 
    "ZuoQi_PiBian" , 
    "ZuoQi_MaAn" , 
    "ZuoQi_JiangSheng" , 
    "ZuoQi_MaZhang" , 
    "ZuoQi_JiaoDeng"
    };
    /// <summary>
    /// Time at which Update should call PlayAnim. ClearData sets it to 0.15 s ahead, and -1 means
    /// nothing is pending.
    /// </summary>
    float beginAnimTime = -1;
    bool plaAnim = false;
    List<GameObject> failureStar = new List<GameObject>();
    /// <summary>
    /// False from the moment a request is sent until NotifyForgetResult or ClearData runs. While it
    /// is false, the strengthen button ignores clicks on a selected item.
    /// </summary>
    bool canQiangHua = true;
    /// <summary>
    /// Per-slot red-dot objects, filled from each slot's "RedPoint" child. showRedpoints holds the
    /// matching flags, computed in ShowRedPoint.
    /// </summary>
    GameObject[] allRedpoint = new GameObject[10];
    bool[] showRedpoints = new bool[10];

    //特效变化
    int preTexiaoVal = 0;

    #endregion

    public override void Open()
    {
        // Set before base.Open so the window opens as full screen.
        m_bIsFullScreenUI = true;
        // If the window is already open, it is closed first, which runs Reset before the layout is
        // loaded again.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        canQiangHua = true;
        // Loads the layout. InitializeComponent and OnUILoadFinish run as the load completes, and
        // OpenForm then starts the window.
        LoadUIByPath(UIConst.UI_LIANLUQIANGHUANEW_PATH);   //加载界面
        OpenForm();          //初始化数据

        RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Mainmenu_OpenStrengthen", 1.0f, 0f, false);
    }

    public override void Close()
    {
        // Reset runs first so the static curData, the effect pool and the mount model are released
        // before the base class closes the panel.
        Reset();
        base.Close();
    }

    #region 数据初始化

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        GetComponenet();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Both equipped-item lists are requested before the mode and the slots are computed from
        // them.
        GoodsManager.GetUsingGoodsDataList();
        GoodsManager.GetMountUsingGoodsDataList();

        if (curData != null)
        {
            // Mount mode is chosen only when the preselected item is mount gear and the mount
            // equipment feature is open. Any other case, including no preselection, falls back to
            // character mode.
            if (EquipManager.IsMountEquip(curData) && GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.MountEquip, false, false))
            {
                qiangHuaType = QiangHuaType.MountEquip;
            }
            else
            {
                qiangHuaType = QiangHuaType.CharacterEquip;
            }
        }
        else
        {
            qiangHuaType = QiangHuaType.CharacterEquip;
        }
        // false keeps curData, so the preselected item stays selected when the slots are built.
        RefreshState(false);
        ResetAnim();
        // The mode-switch button only appears when the mount equipment feature is open.
        m_EquipBtn.gameObject.SetActive(GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.MountEquip, false, false));
    }

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_LianLuQiangHua;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    void ResetAnim()
    {
    }

    /// <summary>
    /// Update calls this once the delay set by ClearData has passed. It allows dragging and
    /// reparents all ten slots under the Equips container, the same object that carries dragPanel.
    /// </summary>
    void PlayAnim()
    {
        dragPanel.canDrag = true;
        for (int i = 0; i < 10; i++)
        {
            EquipItems[i].transform.parent = m_equips.transform;
        }
    }

    /// <summary>
    /// Called from InitializeComponent. It binds every widget, builds the slot and container arrays
    /// and the angle table, and installs all button handlers. All of this must happen before
    /// OnUILoadFinish calls RefreshState, which uses these fields.
    /// </summary>
    void GetComponenet()
    {
        m_BtnRedPoint = GetGameObject(BtnRedPoint);

        m_EquipBtn = GetTMButton(EquipBtn);

        m_UseStoneToggle = GetToggle(UseStoneToggle);

        m_UseProbabilityStoneToggle = GetToggle(n_UseProbabilityStoneToggle);
        m_SprBackTmp = GetGameObject(SprBackTmp);
        m_SprStarTmp = GetGameObject(SprStarTmp);

        m_Right = GetGameObject(Right);
        m_Center = GetGameObject(Center);
        m_Equip_0 = GetGameObject(Equip_0, m_Right);
        m_Equip_1 = GetGameObject(Equip_1, m_Right);
        m_Equip_2 = GetGameObject(Equip_2, m_Right);
        m_Equip_3 = GetGameObject(Equip_3, m_Right);
        m_Equip_4 = GetGameObject(Equip_4, m_Right);
        m_Equip_5 = GetGameObject(Equip_5, m_Right);
        m_Equip_6 = GetGameObject(Equip_6, m_Right);
        m_Equip_7 = GetGameObject(Equip_7, m_Right);
        m_Equip_8 = GetGameObject(Equip_8, m_Right);
        m_Equip_9 = GetGameObject(Equip_9, m_Right);
        // The wheel's drag controller is on the Equips object under Right; m_equips holds the same
        // object.
        dragPanel = GetGameObject(Equips, m_Right).GetComponent<VerticleDragPanel>();
        m_StarListBak = GetGameObject(StarListBak, m_Center);
        m_StarListBak1 = GetGameObject(StarListBak1, m_Center);
        EquipItems = new GameObject[10];
        EquipItems[0] = m_Equip_0;
        EquipItems[1] = m_Equip_1;
        EquipItems[2] = m_Equip_2;
        EquipItems[3] = m_Equip_3;
        EquipItems[4] = m_Equip_4;
        EquipItems[5] = m_Equip_5;
        EquipItems[6] = m_Equip_6;
        EquipItems[7] = m_Equip_7;
        EquipItems[8] = m_Equip_8;
        EquipItems[9] = m_Equip_9;

        // Each step is 25 degrees. With CharacterEquip the wheel turns between 0 (slot 9) and 225
        // (slot 0), and mount mode raises the lower limit to 100, which is slot 5's angle.
        posAngel.Add(0, 225);
        posAngel.Add(1, 200);
        posAngel.Add(2, 175);
        posAngel.Add(3, 150);
        posAngel.Add(4, 125);
        posAngel.Add(5, 100);
        posAngel.Add(6, 75);
        posAngel.Add(7, 50);
        posAngel.Add(8, 25);
        posAngel.Add(9, 0);

        m_NeedIcon = new Transform[4];
        m_StarList = GetGameObject(StarList, m_Center);
        m_QiangHuaBtn = GetTMButton(QiangHuaBtn, m_Center);
        m_successRateValue = GetLabel(successRateValue, m_Center);
        m_XingYunValue = GetLabel(XingYunValue, m_Center);
        m_CoinValue = GetLabel(CoinValue, m_Center);
        m_Stars = GetGameObject(Stars, m_Center);
        m_Stars1 = GetGameObject(Stars1, m_Center);
        m_upEquipContainer = GetGameObject(upEquipContainer, m_Center);
        m_downEquipContainer1 = GetGameObject(downEquipContainer1, m_Center);
        m_downEquipContainer2 = GetGameObject(downEquipContainer2, m_Center);
        m_downEquipContainer3 = GetGameObject(downEquipContainer3, m_Center);
        m_downEquipContainer4 = GetGameObject(downEquipContainer4, m_Center);
        m_HasSelected = GetGameObject(HasSelected, m_Center);
        m_NoSelected = GetGameObject(NoSelected, m_Center);
        m_NeedIcon[0] = m_downEquipContainer1.transform;
        m_NeedIcon[1] = m_downEquipContainer2.transform;
        m_NeedIcon[2] = m_downEquipContainer3.transform;
        m_NeedIcon[3] = m_downEquipContainer4.transform;
        m_Changes = GetGrid(Changes, m_Center);
        m_PropertyItem = GetGameObject(PropertyItem, m_Center);
        m_DownEquips = GetTable(DownEquips, m_Center);
        m_XingYunSlider = GetSlider(XingYunSlider, m_Center);
        m_Role3DModal = GetGameObject(Role3DModal, m_Center);
        RoleModal = m_Role3DModal.GetComponent<Modal3DShow>();
        m_upEquipContainer1 = GetGameObject(upEquipContainer1, m_Center);
        m_AboutTip = GetTMButton(AboutTip, m_Center);
        m_NextlevelTip = GetLabel(NextlevelTip, m_Center);
        m_equipName = GetLabel(equipName, m_Center);
        m_equipName1 = GetLabel(equipName1, m_Center);
        m_PropertyChangeValue = GetLabel(PropertyChangeValue, m_Center);
        m_MaxLevelPanel = GetGameObject(MaxLevelPanel, m_Center);
        m_StarList1 = GetGameObject(StarList1, m_Center);
        m_xingYunObj = GetGameObject(xingYunObj, m_Center);
        m_successObj = GetGameObject(successObj, m_Center);

        m_qiangHuaChoose = GetGameObject(qiangHuaChoose);


        m_rightup1 = GetGameObject(rightup1, m_Right);
        m_rightup2 = GetGameObject(rightup2, m_Right);
        m_rightdown1 = GetGameObject(rightdown1, m_Right);
        m_rightdown2 = GetGameObject(rightdown2, m_Right);
        m_centerAnim = GetGameObject(centerAnim);

        m_back = GetGameObject(back, m_Right);
        m_backcenter = GetGameObject(backcenter, m_Right);
        m_equips = GetGameObject(Equips, m_Right);
        m_backs = GetGameObject(backs, m_Center);

        m_failureStarEffect = GetGameObject(failureStarEffect);
        m_successStarEffect = GetGameObject(successStarEffect);

        m_SuccessEffect = GetGameObject(SuccessEffect);
        m_FailureEffect = GetGameObject(FailureEffect);

        m_ProbabilityLabel = GetLabel(n_ProbabilityLabel);

        // During the guided tutorial the slot-6 item is preselected, so the first view shows that
        // slot.
        if (UserHelpManager.Instance.IsInGuideHelp())
        {
            GoodsData data = GetGoodsDataFormRoleData(6);
            if (data != null)
            {
                NewQiangHuaLogic.curData = data;
            }
        }

        #region 按钮事件

        // 是否使用衡定星运
        UIEventListener.Get(m_UseStoneToggle.gameObject).onClick = (go) =>
        {
            // Protect stone toggle click. The toggle has already changed its value when this runs.
            // Nothing happens if the next level has no protect stone icon.
            if (curStoneIcon == null)
            {
                return;
            }

            // The config for the next level (current level + 1) supplies both the display text and
            // the protect stone.
            CQQiangHuaVO qiangHuaVo = ConfigVO<CQQiangHuaVO>.Instance.GetData((curSelectData.Forge_level + 1));
            if (qiangHuaVo != null)
            {
                // Resets the success text to the configured value, which also drops the 100% shown
                // by the guaranteed toggle.
                m_successRateValue.text = Localization.Get("STR_CHENGGONGLV6357") + qiangHuaVo.Show_text + "[-]";
            }

            // Both toggles off means the user just unticked the protect stone, so a confirmation
            // is shown. The first callback keeps it off and greys the stone icon. The second turns
            // the toggle back on and runs this handler again, which then takes the else branch.
            if (!m_UseStoneToggle.value && !m_UseProbabilityStoneToggle.value)
            {
                TMUITool.MessageBox(Localization.Get("STR_BUSHIYONGSHENYOUBAO6354"), (s) =>
                {
                    // If the guaranteed toggle was turned on meanwhile, the first container now
                    // shows that material, so it is left untouched.
                    if (m_UseProbabilityStoneToggle.value)
                    {
                        return;
                    }
                    m_UseStoneToggle.activeSprite.alpha = 0;
                    // The unselected look is a "SelcectBack" sprite over the icon. An existing one
                    // is reused; otherwise one is created and configured below.
                    Transform selectBack = curStoneIcon.transform.FindChild("SelcectBack");
                    if (null != selectBack)
                    {
                        selectBack.gameObject.SetActive(true);
                    }
                    else
                    {

                        UISprite schoose = null;
                        selectBack = curStoneIcon.transform.FindChild("SelcectBack");
                        if (null != selectBack)
                        {
                            schoose = selectBack.GetComponent<UISprite>();
                            if (null == schoose)
                            {
                                GameObject.Destroy(selectBack);
                            }
                        }

                        if (null == selectBack)
                        {

                            // The sprite takes its atlas from the star template. It is drawn 14
                            // depth units above the icon's SelectSprite and renamed so later
                            // FindChild calls find it.
                            schoose = NGUITools.AddSprite(curStoneIcon.gameObject, m_SprStarTmp.GetComponent<UISprite>().atlas, "SelcectDuiHao");
                        }

                        schoose.depth = curStoneIcon.SelectSprite.depth + 14;
                        schoose.name = "SelcectBack";
                        schoose.spriteName = "WuPinKuang_Di01";
                        schoose.gameObject.SetActive(true);
                        schoose.MakePixelPerfect();
                    }




                }, (s) =>
                {
                    m_UseStoneToggle.value = true;
                    UIEventListener.Get(m_UseStoneToggle.gameObject).onClick(null);
                });
            }
            else
            {
                // Ticked on: the protect stone goes back into container 0 with its required count,
                // and the grey overlay is hidden.
                curStoneIcon = AddCaiLiaoGoodIcon(qiangHuaVo.Protect_stone_ID, 1, qiangHuaVo.Protect_stone_Count);
                Transform selectBack = curStoneIcon.transform.FindChild("SelcectBack");
                if (null != selectBack)
                {
                    selectBack.gameObject.SetActive(false);
                }
            }
        };

        // Guaranteed-success toggle click, with the same confirm-on-untick pattern as the protect
        // stone toggle. It only acts while a stone icon exists, meaning the next level has a
        // protect stone.
        UIEventListener.Get(m_UseProbabilityStoneToggle.gameObject).onClick = (go) =>
        {
            if (curStoneIcon != null)
            {

                if (m_UseProbabilityStoneToggle.value == true)
                {
                    //默认读取第一个材料
                    int stoneId = 0;
                    int stoneNums = 0;
                    // Returns the first guaranteed material and its count for the next level, or
                    // null. The id and count then stay 0.
                    int[] qiangHuaBiChengVo = GetQiangHuaBiChengFirstInfo(curSelectData.Forge_level);
                    if (qiangHuaBiChengVo != null)
                    {
                        stoneId = qiangHuaBiChengVo[0];
                        stoneNums = qiangHuaBiChengVo[1];
                    }
                    // Container 0 switches to the guaranteed material, and the rate reads 100%
                    // while this toggle is on.
                    curStoneIcon = AddCaiLiaoGoodIcon(stoneId, 1, stoneNums);
                    m_successRateValue.text = Localization.Get("STR_CHENGGONGLV6357") + "100%[-]";
                    m_ProbabilityLabel.text = string.Format(Localization.Get("STR_QIANGHUABICHENG"), ConfigVO<GoodVO>.Instance.GetData(stoneId).Title);
                    Transform selectBack = curStoneIcon.transform.FindChild("SelcectBack");
                    if (null != selectBack)
                    {
                        selectBack.gameObject.SetActive(false);
                    }
                }
                else
                {
                    CQQiangHuaVO qiangHuaVo = ConfigVO<CQQiangHuaVO>.Instance.GetData((curSelectData.Forge_level + 1));
                    // Unticking asks for confirmation only when the next level lists a guaranteed
                    // material. The prompt names the first one twice.
                    if (qiangHuaVo == null || qiangHuaVo.QiangHuaBiChengXiaoHaoIdList.Count == 0)
                    {
                        return;
                    }
                    string goodsName = GoodsManager.GetGoodsNameByID(qiangHuaVo.QiangHuaBiChengXiaoHaoIdList[0]);
                    TMUITool.MessageBox(string.Format(Localization.Get("STR_QUXIAOBICHENG_TISHI"), goodsName, goodsName), (s) =>
                    {
                        m_successRateValue.text = Localization.Get("STR_CHENGGONGLV6357") + qiangHuaVo.Show_text + "[-]";
                        UISprite schoose = null;
                        Transform selectBack = curStoneIcon.transform.FindChild("SelcectBack");
                        if (null != selectBack)
                        {
                            schoose = selectBack.GetComponent<UISprite>();
                            if (null == schoose)
                            {
                                GameObject.Destroy(selectBack);
                            }
                        }

                        if (null == selectBack)
                        {

                            schoose = NGUITools.AddSprite(curStoneIcon.gameObject, m_SprStarTmp.GetComponent<UISprite>().atlas, "SelcectDuiHao");
                        }

                        schoose.depth = curStoneIcon.SelectSprite.depth + 14;
                        schoose.name = "SelcectBack";
                        schoose.spriteName = "WuPinKuang_Di01";
                        schoose.gameObject.SetActive(true);
                        schoose.MakePixelPerfect();

                    }, (s) =>
                    {
                        // The cancel path turns the toggle back on and reruns this handler, which
                        // restores the guaranteed material in container 0.
                        m_UseProbabilityStoneToggle.value = true;
                        UIEventListener.Get(m_UseProbabilityStoneToggle.gameObject).onClick(null);
                    });

                }
            }
            // Container 0 is shown after every click, including one that did nothing because no
            // stone icon exists.
            m_NeedIcon[0].gameObject.SetActive(true);
        };
        // 跳转关于强化
        m_AboutTip.MouseLeftButtonUp = (s) =>
        {
            // Opens the tips window and fills it with strengthening tips for the current mode, but
            // only if it actually opened.
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_EffectTipsUI, true, false, true, true, null);
            EffectTipsLogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_EffectTipsUI) as EffectTipsLogic;
            if (logic != null && logic.isOpen())
            {
                logic.QiangHuaTips(false, qiangHuaType);
            }
        };

        // 强化按钮
        m_QiangHuaBtn.MouseLeftButtonUp = (s) =>
        {
            // Checks every visible material icon. Container 0 is skipped while the protect stone
            // toggle is off, because the guaranteed material there is checked separately below
            // through GetQiangHuaBiChengEnough.
            for (int i = 0; i < m_NeedIcon.Length; i++)
            {
                if (!m_UseStoneToggle.value && i == 0)
                    continue;

                GoodsIcon needIcon = m_NeedIcon[i].GetComponentInChildren<GoodsIcon>();//需求物品
                // The first visible icon without enough stock opens that item's guide window, and
                // no request is sent.
                if (needIcon != null && needIcon.gameObject.activeInHierarchy && !needIcon.IsNeedEnough)
                {
                    Super.ShowGuideWindow(needIcon.GoodsId);
                    return;
                }
            }

            // Coins and silver are combined, matching the check in RefreshSelectedIcon that
            // colours the cost red.
            if (needMoney > 0 && needMoney > (Global.Data.roleData.Money1 + Global.Data.roleData.YinLiang))
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
                return;            
            }

            GoodsData gData = curSelectData;

            int type = 0;
            if (gData != null)
            {
                // A request is already waiting for its result, so this click is ignored.
                if (canQiangHua == false)   // 强化动画未播放完，不执行后续逻辑
                {
                    return;
                }

                // The guaranteed path applies only while that toggle is shown and ticked.
                // Otherwise the request is sent directly further down.
                if (m_UseProbabilityStoneToggle.gameObject.activeSelf && m_UseProbabilityStoneToggle.value)
                {
                    CQQiangHuaVO vo = ConfigVO<CQQiangHuaVO>.Instance.GetData((curSelectData.Forge_level + 1));

                    // Sets CanQiangHuaBiChengXiaoHao from the current stock of all listed
                    // guaranteed materials.
                    GetQiangHuaBiChengEnough(curSelectData.Forge_level);


                    if (this.CanQiangHuaBiChengXiaoHao && Global.Data.QiangHuaBiCheng == true)
                    {
                        // Works out which substitutes would cover the first material's count. Only
                        // substitutes (index ≥ 1) are recorded, as id, count pairs. Example: 5
                        // needed, 2 of the first and 10 of the second: after i=0 the total is 2;
                        // at i=1 it is 12, so the pair (second id, 10-(12-5)=3) is added. With 6
                        // of the first, i=0 already covers it and the list stays empty.
                        int realCosumeGoods = 0;
                        int realCosumeNums = 0;
                        int totalCount = 0;
                        bool isEnough = false;
                        List<int> countsTmpList = new List<int>();
                        for (int i = 0; i < vo.QiangHuaBiChengXiaoHaoIdList.Count; i++)
                        {
                            if (i == 0)
                            {
                                realCosumeGoods = vo.QiangHuaBiChengXiaoHaoIdList[i];
                                realCosumeNums = vo.QiangHuaBiChengXiaoHaoCountList[i];
                            }
                            int curCount = GoodsManager.GetTotalGoodsCountByID(vo.QiangHuaBiChengXiaoHaoIdList[i]);
                            if (curCount > 0)
                            {
                                totalCount += curCount;
                                if (i != 0)
                                {
                                    countsTmpList.Add(vo.QiangHuaBiChengXiaoHaoIdList[i]);
                                }
                                if (totalCount >= realCosumeNums)
                                {
                                    if (i != 0)
                                    {
                                        countsTmpList.Add(curCount - (totalCount - realCosumeNums));
                                    }
                                    isEnough = true;
                                    break;
                                }
                                else
                                {
                                    if (i != 0)
                                    {
                                        countsTmpList.Add(curCount);
                                    }
                                }
                            }
                        }

                        // The confirmation that names the substitutes appears only when some are
                        // involved. With enough of the first material alone, control falls through
                        // to the direct request below.
                        if (isEnough && countsTmpList.Count > 0)
                        {
                            string useGoods = string.Empty;
                            int _i;
                            // Reads pairs two at a time and puts a comma between them, e.g. "NameA
                            // x3,NameB x2".
                            for (_i = 0; _i < countsTmpList.Count; _i += 2)
                            {
                                string tmpName = GoodsManager.GetGoodsNameByID(countsTmpList[_i]);
                                useGoods += tmpName + "x" + countsTmpList[_i + 1];
                                if (_i < countsTmpList.Count - 2)
                                {
                                    useGoods += ",";
                                }

                            }
                            string goodsName = GoodsManager.GetGoodsNameByID(realCosumeGoods);
                            MsgBoxUILogic.MsgBoxStyle msgBoxStyle = new MsgBoxUILogic.MsgBoxStyle();
                            msgBoxStyle.BtnType = MsgBoxUILogic.MsgBoxBtnType.QiangHuaBiCheng;
                            TMUITool.MessageBox(string.Format(Localization.Get("STR_QIANGHUABICHENG_SHUOMING"), goodsName, useGoods), (s1) =>
                            {
                                // The type is worked out again when the dialog confirms, because
                                // the toggles may change while it is open. A ticked protect stone
                                // (1) takes precedence over the guaranteed toggle (2).
                                if (m_UseStoneToggle.gameObject.activeSelf && m_UseStoneToggle.value)
                                {
                                    type = 1;
                                }
                                else if (m_UseProbabilityStoneToggle.gameObject.activeSelf && m_UseProbabilityStoneToggle.value)
                                {
                                    type = 2;
                                }
                                RequestQiangHuaGoods(gData.Id, type);
                                canQiangHua = false;

                            }, (s2) =>
                            {


                            }, msgBoxStyle);

                            // Returns here so that only the dialog's confirm callback sends the
                            // request.
                            return;
                        }
                    }
                    else if (this.CanQiangHuaBiChengXiaoHao == false)
                    {
                        if (vo.QiangHuaBiChengXiaoHaoIdList.Count > 0)
                        {
                            Super.ShowGuideWindow(vo.QiangHuaBiChengXiaoHaoIdList[0]);
                        }
                        return;
                    }
                }
                // The type sent to the server is 0 for none, 1 for the protect stone and 2 for the
                // guaranteed material, with the protect stone winning when both toggles are on.
                if (m_UseStoneToggle.gameObject.activeSelf && m_UseStoneToggle.value)
                {
                    type = 1;
                }
                else if (m_UseProbabilityStoneToggle.gameObject.activeSelf && m_UseProbabilityStoneToggle.value)
                {
                    type = 2;
                }
                RequestQiangHuaGoods(gData.Id, type);
                // Further clicks are blocked until NotifyForgetResult sets this back to true.
                canQiangHua = false;
            }
            else
            {
                Super.HintMainText(Localization.Get("STR_WEIXUANZHONGZHUANGBEI6355"));
            }
        };

        // 装备按钮
        m_EquipBtn.MouseLeftButtonUp = (s) =>
        {
            // Switching is refused while the wheel is still moving. Otherwise the wheel's drag
            // items are cleared before the slots are rebuilt.
            if ((dragPanel != null))
            {
                if (dragPanel.panelState != VerticleDragPanel.PanelState.None)
                {
                    return;
                }
                dragPanel.Clear();
            }
            // Flips between the two modes. RefreshState then clears curData, so selection starts
            // again from the first filled slot.
            qiangHuaType = qiangHuaType == QiangHuaType.CharacterEquip ? QiangHuaType.MountEquip : QiangHuaType.CharacterEquip;
            RefreshState();
            // The drag panel is set up again after 0.5 s, giving the rebuilt slots time to settle.
            UIHelper.DelayInvoke(0.5f, (s1, e) =>
            {
                if (dragPanel != null)
                {
                    dragPanel.Init();
                }
            });

        };

        #endregion
        // Stores each slot's "RedPoint" child by slot index. ShowRedPoint calls SetActive on every
        // entry, so every slot is expected to have one.
        if (EquipItems != null && EquipItems.Length > 0)
        {
            for (int i = 0; i < EquipItems.Length; ++i)
            {
                Transform point = EquipItems[i].transform.FindChild("RedPoint");
                if (point != null)
                {
                    allRedpoint[i] = point.gameObject;
                }
            }
        }
    }

    /// <summary>
    /// 界面初始化或者强化类型切换时，需要刷新的各显示及状态的重置
    /// </summary>
    /// <param name="isClearData">是否需要清空curData数据</param>
    void RefreshState(bool isClearData = true)
    {
        // Callers that switch modes clear the preselected item. OnUILoadFinish passes false to
        // keep it.
        if (isClearData)
        {
            curData = null;
        }

        if (qiangHuaType == QiangHuaType.CharacterEquip)
        {
            m_EquipBtn.Label.text = Localization.Get("STR_RENWUZHUANGBEI166");
        }
        else if (qiangHuaType == QiangHuaType.MountEquip)
        {
            m_EquipBtn.Label.text = Localization.Get("STR_ZUOQIZHUANGBEI5430");
        }
        //根据当前选择的强化类型刷新切换按钮上的背景图片
        if (m_EquipBtn.target != null)
        {
            ShowNetImage nbackground = m_EquipBtn.transform.FindChild("Background").GetComponent<ShowNetImage>();
            if (nbackground != null)
            {
                nbackground.URL = qiangHuaType == QiangHuaType.CharacterEquip ? MOUNTBEIBAO : RENWUBEIBAO;
            }
        }
        // Updates the switch button's dot, then rebuilds the slots and the selection.
        ShowBtnRedPoint();
        //界面数据初始化
        RefreshStaticInfo();
    }

    void RefreshRight()
    {
        // The wheel's lower limit is 0 in character mode, so all ten slots are reachable. In mount
        // mode it is 100, slot 5's angle, so slots 6-9 (75 to 0 degrees) cannot be reached.
        if (qiangHuaType == QiangHuaType.CharacterEquip)
        {
            dragPanel.MinAngle = 0;
        }
        else if (qiangHuaType == QiangHuaType.MountEquip)
        {
            dragPanel.MinAngle = 100;
        }
        //界面右侧的动态转盘上装备插槽位置和背景的调整
        for (int i = 0; i < 10; i++)
        {
            if (qiangHuaType == QiangHuaType.CharacterEquip)
            {
                EquipItems[i].SetActive(true);
            }
            else if (qiangHuaType == QiangHuaType.MountEquip)
            {
                // Mount mode shows slots 0-5 only. The hidden slots also skip the background
                // update, since MountSpBack has six entries.
                EquipItems[i].SetActive(i <= 5);
                if (i > 5)
                    continue;
            }
            Transform t = EquipItems[i].transform.FindChild("Sprite");
            if (t != null)
            {
                UISprite spite = t.GetComponent<UISprite>();
                if (spite != null)
                {
                    if (qiangHuaType == QiangHuaType.CharacterEquip)
                    {
                        spite.spriteName = CharacterSpBack[i];
                    }
                    else if (qiangHuaType == QiangHuaType.MountEquip)
                    {
                        spite.spriteName = MountSpBack[i];
                    }
                    spite.MakePixelPerfect();
                }
            }
        }
    }

    void ClearData()
    {
        // Schedules PlayAnim 0.15 s later. Clears the busy flag and the selection so the slot
        // rebuild can choose a new one.
        beginAnimTime = Time.time + 0.15f;
        plaAnim = false;
        canQiangHua = true;
        curSelectPos = -1;
    }

    /// <summary>
    /// Rebuilds the whole wheel for the current mode: the model, the slot-to-item map, click
    /// handlers, icons, the drag-end callback and the initial selection. It finishes by redrawing
    /// the centre panel.
    /// </summary>
    void RefreshStaticInfo()
    {
        ClearData();
        if ((dragPanel != null) && (dragPanel.circlRota != null))
        {
            dragPanel.circlRota.enabled = false;
        }
        // The old model is cleared before loading the one for the mode. In character mode the
        // mount model is disposed.
        RoleModal.ClearAllChildren();
        if (qiangHuaType == QiangHuaType.CharacterEquip)
        {
            if (newMountManager != null)
            {
                newMountManager.Dispose();
            }
            UIHelper.ProcessLoadUIRoleModel(RoleModal, Vector3.zero, Vector3.zero);
        }
        else if (qiangHuaType == QiangHuaType.MountEquip)
        {
            newMountManager.LoadModel(RoleModal.gameObject);
        }

        if (curGoodsDir.Count > 0)
        {
            curGoodsDir.Clear();
        }

        if (rightEquipDir != null)
        {
            rightEquipDir.Clear();
        }


        for (int i = 0; i < 10; i++)
        {
            GoodsData curGoods = null;
            if (qiangHuaType == QiangHuaType.CharacterEquip)
            {
                // Character slots come from GetGoodsDataFormRoleData's category rules, and mount
                // slots from EquipManager. Both may return null for an empty slot.
                curGoods = GetGoodsDataFormRoleData(i);
            }
            else if (qiangHuaType == QiangHuaType.MountEquip)
            {
                curGoods = EquipManager.GetGoodsDataFromMountData(i);
            }

            // Every slot 0-9 gets an entry, even a null one, so lookups by slot index always find
            // a key.
            curGoodsDir.Add(i, curGoods);

            UIEventListener.Get(EquipItems[i]).onClick = (s) =>
            {
                // Clicks are ignored while the wheel is still rotating or dragging.
                if ((dragPanel != null) && (dragPanel.panelState != VerticleDragPanel.PanelState.None))
                {
                    return;
                }
                TMTools.PlaySoundAudio(42);
                int _i = -1;
                // Takes the slot index from the object name, e.g. "Equip_7" gives 7. That index
                // selects the slot and turns the wheel to its angle from posAngel.
                string[] index = s.name.Split('_');
                if (index.Length > 1)
                {
                    _i = int.Parse(index[1]);
                }
                curSelectPos = _i;
                curSelectData = curGoodsDir[_i];
                RefreshSelectedIcon();
                if ((dragPanel != null) && (posAngel.ContainsKey(_i)))
                {
                    dragPanel.MoveToTarget(new Vector3(0, 0, posAngel[_i]));
                }
            };

            if (curGoods != null)
            {
                GoodsIcon icon = EquipItems[i].GetComponentInChildren<GoodsIcon>();
                // With no preselected item, the first non-empty slot in index order becomes the
                // selection.
                if (curSelectPos < 0 && curData == null)
                {
                    curSelectPos = i;
                    curSelectData = curGoodsDir[i];
                    curEquipItem = EquipItems[i];
                }

                // A slot without an icon gets a new one. Its DragItem is registered with the panel
                // so the icon turns with the wheel. Existing icons are reused and refilled.
                if (icon == null)
                {
                    icon = GetGoodsIcon();
                    icon.SetIconParent(EquipItems[i].transform);
                    icon.name = icon.transform.parent.name + "_GoodIcon";
                    DragItem di = icon.gameObject.AddComponent<DragItem>();
                    if (di != null)
                    {
                        di.autoFit = true;
                        dragPanel.AddItem(di);
                    }
                }
                if (rightEquipDir != null)
                {
                    // Only the first icon seen for an item Id is recorded.
                    if (!rightEquipDir.ContainsKey(curGoods.Id))
                    {
                        rightEquipDir.Add(curGoods.Id, icon);
                    }
                }


                icon.ClearGoodsIcon();
                icon.goodsData = curGoods;
                // Selection follows the icon's current data, so after a result updates the data,
                // GetPosByID still finds the slot from the item Id.
                icon.OnMouseButtonUp = (ev) =>
                {
                    if ((dragPanel != null) && (dragPanel.panelState != VerticleDragPanel.PanelState.None))
                    {
                        return;
                    }
                    if (icon.goodsData == null)
                    {
                        curSelectData = null;
                        curSelectPos = -1;
                        RefreshSelectedIcon();
                        return;
                    }
                    curSelectData = icon.goodsData;
                    curSelectPos = GetPosByID(icon.goodsData.Id);
                    RefreshSelectedIcon();

                    if ((dragPanel != null) && (posAngel.ContainsKey(curSelectPos)))
                    {
                        dragPanel.MoveToTarget(new Vector3(0, 0, posAngel[curSelectPos]));
                    }
                };

            }
            else
            {
                // An empty slot loses its third child if it has one. The first two children are
                // kept.
                if (EquipItems[i].transform.childCount > 2)
                {
                    GameObject.DestroyImmediate(EquipItems[i].transform.GetChild(2).gameObject);
                }
            }
        }
        RefreshRight();
        if (dragPanel != null)
        {
            // After a drag, the rounded z angle is matched against posAngel. For example, 149.6
            // rounds to 150 and selects slot 3. An angle missing from the table leaves the
            // selection unchanged.
            dragPanel.dragEndBack = (s) =>
            {
                int a = Mathf.RoundToInt(s.z);
                var enumerator = posAngel.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    if (enumerator.Current.Value == a)
                    {
                        int _i = enumerator.Current.Key;
                        curSelectPos = _i;
                        curSelectData = curGoodsDir[_i];
                        RefreshSelectedIcon();
                    }
                }
            };
        }

        // If no slot was chosen, the preselected item's slot is used, or -1 if it is not on the
        // wheel. Without a preselection slot 0 is used even when empty, and the panel then shows
        // its "nothing selected" view.
        if (curSelectPos < 0)
        {
            if (curData != null)
            {
                curSelectData = curData;
                curSelectPos = GetPosByID(curData.Id);
            }
            else
            {
                curSelectPos = 0;
                curSelectData = curGoodsDir[curSelectPos];
                curEquipItem = EquipItems[0];
            }
        }

        // Sets the wheel straight to the chosen slot's angle. A slot of -1 has no entry, so the
        // wheel stays where it is.
        if ((dragPanel != null) && posAngel.ContainsKey(curSelectPos))
        {
            dragPanel.SetTarget(new Vector3(0, 0, posAngel[curSelectPos]));
        }

        RefreshSelectedIcon();
    }

    /// <summary>
    /// A linear search of curGoodsDir that skips empty slots. It returns the slot holding the item
    /// with this database Id, or -1 when none does.
    /// </summary>
    int GetPosByID(long dbId)
    {
        if (curGoodsDir.Count <= 0)
            return -1;

        var enumerator = curGoodsDir.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var data = enumerator.Current.Value;
            if (data == null)
            { 
                continue; }
            if (data.Id == dbId)
            {
                return enumerator.Current.Key;
            }
        }
        return -1;
    }

    /// <summary>
    /// Finds the equipped character item for a wheel slot by matching category, hand type and bag
    /// index. The first match in the list's enumeration order is returned, or null when none
    /// matches.
    /// </summary>
    GoodsData GetGoodsDataFormRoleData(int pos)
    {
        if (Super.GData.RoleUsingGoodsDataList == null)
        {
            return null;
        }
        var rolerator = Super.GData.RoleUsingGoodsDataList.GetEnumerator();
        while (rolerator.MoveNext())
        {
            GoodsData data = rolerator.Current.Value;
            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
            if (vo == null || data == null)
                continue;
            int categoryID = vo.Categoriy;
            int handType = vo.HandType;
            int bagIndex = data.BagIndex;
            // The existing note covers this: for occupation 4, a category-17 item with action type
            // 1 and hand type 1 is treated as hand type 2, so it follows the bag-index rules
            // below.
            if ((Global.Data.roleData.Occupation == 4 && categoryID == 17 &&
                vo.ActionType == 1 && handType == 1))   // 修罗-双星节 武器1 显示在右手
            {
                handType = 2;
            }

            switch (pos)
            {
                case 0:
                    {
                        // Slot 0 takes a category 11-25 item with hand type 1, or a non-fashion
                        // hand-type-2 item with a non-zero bag index. Slot 1 takes the matching
                        // hand type 0 or bag index 0 cases.
                        if (categoryID >= 11 && categoryID <= 25 && handType == 1)
                        {
                            return data;
                        }
                        else if (handType == 2 && bagIndex != 0 && !GoodsManager.IsFashion(data))
                        {
                            return data;
                        }
                        break;
                    }
                case 1:
                    {
                        if (categoryID >= 11 && categoryID <= 25 && handType == 0)
                        {
                            return data;
                        }
                        else if (handType == 2 && bagIndex == 0 && !GoodsManager.IsFashion(data))
                        {
                            return data;
                        }
                        break;
                    }
                case 5:
                    {
                        if (categoryID == 0)
                        {
                            return data;
                        }
                        break;
                    }
                case 6:
                    {
                        if (categoryID == 1)
                        {
                            return data;
                        }
                        break;
                    }
                case 2:
                    {
                        if (categoryID == 5)
                        {
                            return data;
                        }
                        break;
                    }
                case 7:
                    {
                        if (categoryID == 2)
                        {
                            return data;
                        }
                        break;
                    }
                case 3:
                    {
                        // Category 6 items share two slots by bag index: bag index 0 goes to slot
                        // 3 and any other value to slot 4.
                        if (categoryID == 6 && data.BagIndex == 0)
                        {
                            return data;
                        }
                        break;
                    }
                case 4:
                    {
                        if (categoryID == 6 && data.BagIndex != 0)
                        {
                            return data;
                        }
                        break;
                    }
                case 8:
                    {
                        if (categoryID == 3)
                        {
                            return data;
                        }
                        break;
                    }
                case 9:
                    {
                        if (categoryID == 4)
                        {
                            return data;
                        }
                        break;
                    }
            }
        }
        return null;

    }

    /// <summary>
    /// 刷新强化界面（左侧面板）
    /// </summary>
    /// <param name="isNotify"></param>
    void RefreshSelectedIcon(int isNotify = 0)
    {
        // Clears the guaranteed-stock flag. Only GetQiangHuaBiChengEnough sets it, when the
        // strengthen button is pressed.
        this.CanQiangHuaBiChengXiaoHao = false;
        #region 属性
        // The two change rows (level and attribute bonus) are created once and reused.
        // LoadPropertyChange fills them by index.
        if (propertyList.Count <= 0)
        {
            for (int i = 0; i < 2; i++)
            {
                GameObject child = NGUITools.AddChild(m_Changes.gameObject, m_PropertyItem);
                child.SetActive(false);
                propertyList.Add(child.transform);
            }
        }
        #endregion

        #region 清理界面
        // Removes the previously shown item icon from the upper container before a new one is
        // added.
        if (m_upEquipContainer.transform.childCount > 0)
        {
            GameObject.DestroyImmediate(m_upEquipContainer.transform.GetChild(0).gameObject);
        }

        m_HasSelected.SetActive(curSelectData != null);
        m_NoSelected.SetActive(curSelectData == null);

        // With nothing selected, both toggles are hidden, so the strengthen button cannot use
        // either path.
        if (curSelectData == null)
        {
            curShowObj = m_NoSelected;
            m_UseStoneToggle.gameObject.SetActive(false);
            m_UseProbabilityStoneToggle.gameObject.SetActive(false);
        }
        else
        {
            curShowObj = m_HasSelected;
        }
        m_MaxLevelPanel.SetActive(false);
        #endregion

        QiangHuaBuff();

        #region 详细内容

        if (curSelectData != null)
        {
            // This config is for the current level and gives the bonus already reached. The next
            // level's config (+1) gives the costs and chances further down.
            CQQiangHuaVO vo = ConfigVO<CQQiangHuaVO>.Instance.GetData((curSelectData.Forge_level));
            int quality = 0;
            GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData((curSelectData.GoodsID));
            float reParam = 0;

            // Quality is read only when a config exists for the current level, so an item with no
            // such config uses quality 0 for its maximum level.
            if (vo != null)
            {
                quality = goodVo.GoodsQuality;
                reParam = vo.MinAttackV;
            }
            int maxLevel = GoodsManager.GetMaxQiangHuaLevel(quality);

            for (int i = 0; i < m_upEquipContainer1.transform.GetChildCount(); i++)
            {
                GameObject.DestroyImmediate(m_upEquipContainer1.transform.GetChild(i).gameObject);
            }

            // At or above the quality's maximum level, the max-level panel replaces the normal
            // view. It shows the level and current bonus, hides both toggles and draws the stars
            // in type 2.
            if (curSelectData.Forge_level >= maxLevel)
            {

                m_UseStoneToggle.gameObject.SetActive(false);
                m_UseProbabilityStoneToggle.gameObject.SetActive(false);
                GoodsIcon icon = GetGoodsIcon();
                icon.SetIconParent(m_upEquipContainer1.transform);
                icon.goodsData = curSelectData;
                icon.OnMouseButtonUp = (s) =>
                {
                    TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.None, icon.goodsData);
                };

                SetEquipLevel(curSelectData.Forge_level, 2, quality, isNotify);
                SetEquipName(curSelectData, 2);
                string left = "";
                string sAttrName = string.Empty;
                left += Localization.Get("STR_QIANGHUADENGJI6337") + curSelectData.Forge_level;

                sAttrName = GetAttrName(goodVo);
                left += "\n";
                // The bonus is stored as a fraction, e.g. MinAttackV 0.15 is shown as "+15%".
                left += sAttrName + "+" + Mathf.RoundToInt(reParam * 100) + "%";
                m_PropertyChangeValue.text = left;

                m_MaxLevelPanel.SetActive(true);
                curShowObj = m_MaxLevelPanel;
                m_HasSelected.SetActive(false);


                AddCaiLiaoInfo(curSelectData.Forge_level);
            }
            else
            {
                if (vo != null)
                {
                    // The luck area shows while the current level's base chance is below 1. The
                    // next level's XingYun value below can override this.
                    m_xingYunObj.SetActive(vo.Chance_0 < 1);
                }

                GoodsIcon icon = GetGoodsIcon();
                icon.SetIconParent(m_upEquipContainer.transform);
                icon.goodsData = curSelectData;
                icon.OnMouseButtonUp = (s) =>
                {
                    TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SelfBagNoMenu, icon.goodsData);
                };
                m_successRateValue.gameObject.SetActive(true);
                m_successRateValue.text = string.Empty;
                SetEquipLevel(curSelectData.Forge_level, 1, quality, isNotify);
                SetEquipName(curSelectData);

                string sLeft = string.Empty;
                string sRight = string.Empty;
                string sAttrName = string.Empty;
                sLeft = Localization.Get("STR_QIANGHUADENGJI6337") + curSelectData.Forge_level;
                sRight = string.Empty + (curSelectData.Forge_level + 1);

                LoadPropertyChange(sLeft, sRight, 0);


                sAttrName = GetAttrName(goodVo);

                if (vo != null)
                {
                    reParam = vo.MinAttackV;
                }

                sLeft = sAttrName + "+" + Mathf.RoundToInt(reParam * 100) + "%";
                // The right-hand value is the next level's bonus, read directly from the config
                // for level + 1.
                sRight = string.Empty + Mathf.RoundToInt( ConfigVO<CQQiangHuaVO>.Instance.GetData((curSelectData.Forge_level + 1)).MinAttackV*100) + "%";

                LoadPropertyChange(sLeft, sRight, 1);


                int luckyValue = curSelectData.nForeLuckyValue;

                CQQiangHuaVO luckyVo = ConfigVO<CQQiangHuaVO>.Instance.GetData((curSelectData.Forge_level + 1));

                if (luckyVo != null)
                {

                    // The protect stone toggle is offered only when the next level names a protect
                    // stone.
                    m_UseStoneToggle.gameObject.SetActive(luckyVo.Protect_stone_ID > 0);
                    m_XingYunValue.text = Localization.Get("STR_XINGYUNZHI6356") + luckyValue + "/" + luckyVo.XingYunUp + "[-][-]";
                    // The slider shows luck as a fraction of the cap, e.g. 30 of 100 gives 0.3.
                    m_XingYunSlider.value = (luckyValue * 1.0f) / (luckyVo.XingYunUp);
                    // When the next level uses no luck, the luck area is hidden and the
                    // success-rate block moves left to take its place.
                    if (luckyVo.XingYun <= 0)
                    {
                        m_xingYunObj.SetActive(false);
                        m_successObj.transform.localPosition = new Vector3(-107, -56, 0);
                    }
                    else
                    {
                        m_xingYunObj.SetActive(true);
                        m_successObj.transform.localPosition = new Vector3(-6, -56, 0);
                    }
                    m_successRateValue.text = Localization.Get("STR_CHENGGONGLV6357") + luckyVo.Show_text + "[-]";
                    long _caiLiaoVal = luckyVo.Money;

                    // The configured cost goes through Global.RecalcNeedYinLiang before it is
                    // shown. That value is the one the strengthen button checks, through
                    // needMoney.
                    _caiLiaoVal = Global.RecalcNeedYinLiang(_caiLiaoVal);

                    needMoney = _caiLiaoVal;
                    if (_caiLiaoVal > (Global.Data.roleData.Money1 + Global.Data.roleData.YinLiang))
                    {
                        // The cost is shown in red when coins plus silver fall short.
                        m_CoinValue.text = "[f94f4f]" + _caiLiaoVal + "[-]";
                    }
                    else
                    {
                        m_CoinValue.text = _caiLiaoVal.ToString();
                    }
                    // The guaranteed toggle is offered only when the next level lists guaranteed
                    // materials. While it stays ticked, the rate reads 100%.
                    m_UseProbabilityStoneToggle.gameObject.SetActive(luckyVo.QiangHuaBiChengXiaoHaoIdList.Count > 0);
                    if (m_UseProbabilityStoneToggle.gameObject.activeSelf)
                    {
                        m_ProbabilityLabel.text = string.Format(Localization.Get("STR_QIANGHUABICHENG"), ConfigVO<GoodVO>.Instance.GetData(luckyVo.QiangHuaBiChengXiaoHaoIdList[0]).Title);
                        if (m_UseProbabilityStoneToggle.value)
                        {
                            m_successRateValue.text = Localization.Get("STR_CHENGGONGLV6357") +"100%[-]";
                        }
                    }
                }

                AddCaiLiaoInfo(curSelectData.Forge_level);
            }
        }

        // Slot red dots and the button's red dot are both based on EnoughCaiLiao.
        ShowRedPoint();

        Transform t = m_QiangHuaBtn.transform.FindChild("RedPoint");
        if (t != null)
        {
            t.gameObject.SetActive(EnoughCaiLiao(curSelectData));
        }
        #endregion
    }

    /// <summary>
    /// Picks the bonus label for the selected slot. In character mode, slots 0, 2, 3 and 4 get the
    /// attack label, and so does slot 1 unless its category is 18, 22 or 24; the rest get the
    /// defence label. In mount mode, collar, saddle and horse pedal get defence and everything else
    /// gets attack.
    /// </summary>
    string GetAttrName(GoodVO goodsVO)
    {
        string sAttrName = string.Empty;

        if (!EquipManager.IsMountEquip(goodsVO))
        {
            if ((curSelectPos == 1 && !(goodsVO.Categoriy == 18 || goodsVO.Categoriy == 24 || goodsVO.Categoriy == 22)) || (curSelectPos == 0 || curSelectPos == 4 || curSelectPos == 2 || curSelectPos == 3))
            {
                sAttrName = Localization.Get("STR_GONGJIJIACHENG6335");
            }
            else
            {
                sAttrName = Localization.Get("STR_FANGYUJIACHENG6336");
            }
        }
        else
        {
            ItemCategories categObj = (ItemCategories)goodsVO.Categoriy;
            if (categObj == ItemCategories.Collar || categObj == ItemCategories.Saddle || categObj == ItemCategories.HorsePedal)
            {
                sAttrName = Localization.Get("STR_FANGYUJIACHENG6336");
            }
            else
            {
                sAttrName = Localization.Get("STR_GONGJIJIACHENG6335");
            }
        }
        return sAttrName;
    }

    /// <summary>
    /// Static check used for red dots. True only when the next level's config exists, each listed
    /// Prop_0 to Prop_2 is in stock in the required count, and coins plus silver cover the
    /// configured Money as it stands. A null item, or a level with no next config, gives false. The
    /// protect stone is not considered.
    /// </summary>
    public static bool EnoughCaiLiao(GoodsData data)
    {
        if (data == null)
            return false;

        int _forgeLevel = data.Forge_level + 1;
        CQQiangHuaVO vo = ConfigVO<CQQiangHuaVO>.Instance.GetData(_forgeLevel);
        if (vo != null)
        {
            if (vo.Prop_0_Id != 0 && GoodsManager.GetTotalGoodsCountByID(vo.Prop_0_Id) < vo.Prop_0_Count)
            {
                return false;
            }
            if (vo.Prop_1_Id != 0 && GoodsManager.GetTotalGoodsCountByID(vo.Prop_1_Id) < vo.Prop_1_Count)
            {
                return false;
            }
            if (vo.Prop_2_Id != 0 && GoodsManager.GetTotalGoodsCountByID(vo.Prop_2_Id) < vo.Prop_2_Count)
            {
                return false;
            }

            if (Global.Data.roleData.Money1 + Global.Data.roleData.YinLiang < vo.Money)
            {
                return false;
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Fills the four material containers from the next level's config. Container 1 gets the
    /// protect stone or guaranteed material, and containers 2-4 get Prop_0 to Prop_2. nIndex moves
    /// forward in every branch, so each config field always maps to the same container and unused
    /// ones are hidden.
    /// </summary>
    void AddCaiLiaoInfo(int forgeLevel)
    {
        int _forgeLevel = forgeLevel + 1;

        int nIndex = 1;
        CQQiangHuaVO vo = ConfigVO<CQQiangHuaVO>.Instance.GetData(_forgeLevel);
        if (vo != null)
        {
            if (vo.Protect_stone_ID > 0 && vo.Protect_stone_Count > 0)
            {
                if (m_UseStoneToggle.value)
                {
                    curStoneIcon = AddCaiLiaoGoodIcon(vo.Protect_stone_ID, nIndex, vo.Protect_stone_Count);
                }
                //如果是强化必成且有强化必成材料
                if (m_UseProbabilityStoneToggle.gameObject.activeSelf && m_UseProbabilityStoneToggle.value && vo.QiangHuaBiChengXiaoHaoIdList.Count > 0)
                {
                    curStoneIcon = AddCaiLiaoGoodIcon(vo.QiangHuaBiChengXiaoHaoIdList[0], nIndex, vo.QiangHuaBiChengXiaoHaoCountList[0]);

                }
                else
                {
                    curStoneIcon = AddCaiLiaoGoodIcon(vo.Protect_stone_ID, nIndex, vo.Protect_stone_Count);
                }
                if (curStoneIcon != null)
                {
                    // With either toggle ticked the stone counts as in use, so the grey overlay is
                    // hidden. Otherwise the overlay is shown or created to mark the stone as
                    // unused.
                    if (m_UseStoneToggle.value || m_UseProbabilityStoneToggle.value)
                    {
                        Transform selectBack = curStoneIcon.transform.FindChild("SelcectBack");
                        if (null != selectBack)
                        {
                            selectBack.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        UISprite schoose = null;
                        Transform selectBack = curStoneIcon.transform.FindChild("SelcectBack");
                        if (null != selectBack)
                        {
                            schoose = selectBack.GetComponent<UISprite>();
                            if (null == schoose)
                            {
                                GameObject.Destroy(selectBack);
                            }
                        }

                        if (null == selectBack)
                        {

                            schoose = NGUITools.AddSprite(curStoneIcon.gameObject, m_SprStarTmp.GetComponent<UISprite>().atlas, "SelcectDuiHao");
                        }

                        schoose.depth = curStoneIcon.SelectSprite.depth + 14;
                        schoose.name = "SelcectBack";
                        schoose.spriteName = "WuPinKuang_Di01";
                        schoose.gameObject.SetActive(true);
                        schoose.MakePixelPerfect();
                    }
                }

                m_NeedIcon[nIndex - 1].gameObject.SetActive(true);
                nIndex++;
            }
            else
            {
                // No protect stone at this level: curStoneIcon is cleared, which makes both toggle
                // handlers do nothing, and container 1 is hidden.
                curStoneIcon = null;
                m_NeedIcon[nIndex - 1].gameObject.SetActive(false);
                nIndex++;
            }

            if (vo.Prop_0_Id != 0 && vo.Prop_0_Count > 0)
            {
                AddCaiLiaoGoodIcon(vo.Prop_0_Id, nIndex, vo.Prop_0_Count);
                m_NeedIcon[nIndex - 1].gameObject.SetActive(true);
                nIndex++;
            }
            else
            {
                m_NeedIcon[nIndex - 1].gameObject.SetActive(false);
                nIndex++;
            }

            if (vo.Prop_1_Id != 0 && vo.Prop_1_Count > 0)
            {
                AddCaiLiaoGoodIcon(vo.Prop_1_Id, nIndex, vo.Prop_1_Count);
                m_NeedIcon[nIndex - 1].gameObject.SetActive(true);
                nIndex++;
            }
            else
            {
                m_NeedIcon[nIndex - 1].gameObject.SetActive(false);
                nIndex++;
            }
            if (vo.Prop_2_Id != 0 && vo.Prop_2_Count > 0)
            {
                AddCaiLiaoGoodIcon(vo.Prop_2_Id, nIndex, vo.Prop_2_Count);
                m_NeedIcon[nIndex - 1].gameObject.SetActive(true);
                nIndex++;
            }
            else
            {
                m_NeedIcon[nIndex - 1].gameObject.SetActive(false);
                nIndex++;
            }

            // Lays out the material row again after containers were shown or hidden.
            m_DownEquips.Reposition();
        }

    }

    /// <summary>
    /// index is 1-based into m_NeedIcon and out-of-range values return null. An icon already
    /// showing the same goods id is kept; otherwise the container is emptied and a new icon added.
    /// The required count is updated either way, so IsNeedEnough reflects the new level.
    /// </summary>
    GoodsIcon AddCaiLiaoGoodIcon(int goodsID, int index, int iNeedNub)
    {
        if (index - 1 < 0 || index - 1 >= m_NeedIcon.Length)
        {
            return null;
        }

        Transform parent = m_NeedIcon[index - 1];
        if (parent == null)
        {
            return null;
        }

        GoodsIcon icon = parent.GetComponentInChildren<GoodsIcon>();
        if (icon == null || icon.GoodsId != goodsID)
        {
            RemoveIconFormParent(index);
            icon = GetGoodsIcon();
            icon.GoodsId = goodsID;
            AddIconToParent(icon, index);

            icon.OnMouseButtonUp = (s) =>
            {
                Super.ShowGuideWindow(icon.goodsData.GoodsID);
            };
        }

        icon.NeedGoodsCount = iNeedNub;
        return icon;
    }

    /// <summary>
    /// Index 0 and index 1 both map to the first container.
    /// </summary>
    void AddIconToParent(GoodsIcon child, int index)
    {
        if (index == 0)
        {
            child.SetPartent(m_downEquipContainer1.transform);
        }
        else
        {
            child.SetPartent(m_NeedIcon[index - 1].transform);
        }
    }

    /// <summary>
    /// Empties the container that AddIconToParent would use for the same index, destroying its
    /// children straight away so the next lookup does not find them.
    /// </summary>
    void RemoveIconFormParent(int index)
    {
        Transform p = null;
        if (index == 0)
        {
            p = m_downEquipContainer1.transform;
        }
        else
        {
            p = m_NeedIcon[index - 1];
        }
        for (int i = 0; i < p.childCount; i++)
        {
            GameObject.DestroyImmediate(p.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Shows one change row. Its first two children are the left and right labels, e.g. "level 5"
    /// and "6".
    /// </summary>
    void LoadPropertyChange(string left, string right, int index)
    {
        Transform item = propertyList[index];
        item.gameObject.SetActive(true);
        Transform item1 = item.GetChild(0);
        item1.GetComponent<UILabel>().text = left;
        Transform item2 = item.GetChild(1);
        item2.GetComponent<UILabel>().text = right;

        m_Changes.Reposition();
    }

    /// <summary>
    /// 设置强化等级
    /// </summary>
    /// <param name="level"></param>     
    /// <param name="type">表示影响哪个强化界面</param>
    void SetEquipLevel(int level, int type = 1, int quality = 0, int isNotify = 0)
    {
        // type 1 draws the main panel's stars and type 2 the max-level panel's; any other value
        // changes nothing. Both star rows are rebuilt from templates each call. isNotify then
        // picks the effect: 1 highlights the newest star, 0 hides effects, and a negative value
        // draws failure stars.
        int max = GoodsManager.GetMaxQiangHuaLevel(quality);

        GameObject stars = null;
        GameObject starsBack = null;

        if (type == 1)
        {
            m_successStarEffect.transform.parent = m_Center.transform;
            // Both effects are moved under the centre panel and placed 1000 units away on every
            // axis, so they are out of view until used.
            m_successStarEffect.transform.position = Vector3.one * 1000;

            m_failureStarEffect.transform.parent = m_Center.transform;
            m_failureStarEffect.transform.position = Vector3.one * 1000;

            m_StarList.GetComponent<UIGrid>().Clear();
            m_StarListBak.GetComponent<UIGrid>().Clear();

            stars = m_StarList;
            starsBack = m_StarListBak;

            // The main panel gets max+1 star objects (0 to max inclusive) but only max
            // backgrounds. The max-level panel gets max of each.
            for (int i = 0; i <= max; i++)
            {
                NGUITools.AddChild(stars, m_SprStarTmp);
            }
            
            for (int i = 0; i < max; i++)
            {
                NGUITools.AddChild(starsBack, m_SprBackTmp);
            }
        }
        else if (type == 2)
        {
            m_successStarEffect.transform.parent = m_Center.transform;
            m_successStarEffect.transform.position = Vector3.one * 1000;

            m_failureStarEffect.transform.parent = m_Center.transform;
            m_failureStarEffect.transform.position = Vector3.one * 1000;

            stars = m_StarList1;
            starsBack = m_StarListBak1;
            m_StarList1.GetComponent<UIGrid>().Clear();
            m_StarListBak1.GetComponent<UIGrid>().Clear();

            for (int i = 0; i < max; i++)
            {
                NGUITools.AddChild(stars, m_SprStarTmp);
            }
            
            for (int i = 0; i < max; i++)
            {
                NGUITools.AddChild(starsBack, m_SprBackTmp);
            }
        }
        else
        {
            return;
        }

        for (int i = 0; i < starsBack.transform.childCount; i++)
        {
            starsBack.transform.GetChild(i).gameObject.SetActive(i < max);
        }
        for (int i = 0; i < stars.transform.childCount; i++)
        {
            stars.transform.GetChild(i).gameObject.SetActive(false);
        }

        // The first `level` stars are lit. For example, level 3 lights stars 0, 1 and 2.
        for (int i = 0; i < level; i++)
        {
            stars.transform.GetChild(i).gameObject.SetActive(true);
        }

        if (isNotify == 1)
        {
            // The success effect is attached to the last lit star, at index level-1, so this case
            // needs a level of at least 1. Turning it off and on again restarts it.
            m_successStarEffect.transform.parent = stars.transform.GetChild(level - 1);
            m_successStarEffect.transform.localPosition = Vector3.zero;

            m_successStarEffect.SetActive(false);
            m_successStarEffect.SetActive(true);
        }
        else if (isNotify == 0)
        {
            m_successStarEffect.SetActive(false);
            m_failureStarEffect.SetActive(false);
        }
        else if (isNotify < 0)
        {
            // Failure stars are placed in a row at 30-unit steps: x = -378 + 30·i for i from
            // level+1 to level+count+1, giving count+1 effects. Example: falling from 5 to 3 gives
            // isNotify -2, so i is 4, 5 and 6 at x -258, -228 and -198.
            int count = Mathf.Abs(isNotify);

            for (int i = level + 1; i <= level + count + 1; i++)
            {
                GameObject effect = GetFailureStarEffect();
                if (effect != null)
                {
                    effect.transform.parent = m_Stars.transform;
                    effect.transform.localPosition = new Vector3(-378 + i * 30, -11, 0);
                    effect.transform.localScale = Vector3.one;
                    effect.SetActive(false);
                    effect.SetActive(true);
                }
            }
        }

        if (type == 1)
        {
            m_StarList.GetComponent<UIGrid>().Reposition();
            m_StarListBak.GetComponent<UIGrid>().Reposition();
        }
        else if (type == 2)
        {
            m_StarList1.GetComponent<UIGrid>().Reposition();
            m_StarListBak1.GetComponent<UIGrid>().Reposition();
        }
    }

    /// <summary>
    /// A small pool. The first inactive effect is reused; if all are in use, or the pool is empty,
    /// a new copy of the template is made and added.
    /// </summary>
    GameObject GetFailureStarEffect()
    {
        GameObject _failureStarEffect = null;
        if (failureStar.Count <= 0)
        {
            _failureStarEffect = GameObject.Instantiate(m_failureStarEffect, Vector3.zero, Quaternion.identity) as GameObject;
            failureStar.Add(_failureStarEffect);
            return _failureStarEffect;
        }

        var enumerator = failureStar.GetEnumerator();
        while (enumerator.MoveNext())
        {
            GameObject cur = enumerator.Current;
            if (!cur.activeSelf)
            {
                return cur;
            }
        }

        _failureStarEffect = GameObject.Instantiate(m_failureStarEffect, Vector3.zero, Quaternion.identity) as GameObject;
        failureStar.Add(_failureStarEffect);
        return _failureStarEffect;
    }

    /// <summary>
    /// 设置装备名字
    /// </summary>
    /// <param name="goodsData"></param>
    void SetEquipName(GoodsData goodsData, int type = 1)
    {
        UILabel name = null;

        if (type == 1)
        {
            name = m_equipName;
        }
        else if (type == 2)
        {
            name = m_equipName1;
        }
        else
        {
            return;
        }

        string _goodsName = string.Empty;
        string preStr = string.Empty;
        string _goodsData = string.Empty;

        int quality = 0;
        GoodVO vo = ConfigVO<GoodVO>.Instance.GetData((goodsData.GoodsID));
        if (vo != null)
        {
            quality = vo.GoodsQuality;
        }

        switch (quality)
        {
            case 0:
                _goodsData = "[d2daf1]";
                break;
            case 1:
                _goodsData = "[88f2a6]";
                break;
            case 2:
                _goodsData = "[89c1f5]";
                break;
            case 3:
                _goodsData = "[c982f8]";
                break;
            case 4:
                _goodsData = "[ffc259]";
                break;
            case 5:
                _goodsData = "[ff77ac]";
                break;
        }
        List<string> zhouOyue = GoodsManager.GetZhuoYueAttribute(goodsData);
        GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        if (zhouOyue != null && zhouOyue.Count > 0)
        {
            _goodsName = Localization.Get("STR_ZHUOYUEDE1775") + goodVo.Title;
        }
        else
        {
            _goodsName = goodVo.Title;
        }

        if (goodsData.Forge_level > 0)
        {
            preStr = " +" + goodsData.Forge_level;
        }
        else
        {
            preStr = string.Empty;
        }
        if (string.IsNullOrEmpty(_goodsData))
        {
            name.text = string.Format("{0}  [7AE47AFF]{1}[-]", _goodsName, preStr);
        }
        else
        {
            name.text = string.Format(_goodsData + "{0}  [7AE47AFF]{1}[-][-]", _goodsName, preStr);
        }
    }

    /// <summary>
    /// Called from Close. It clears the static preselection, the failure-star pool list, the busy
    /// flag and the container array, stops the panel's coroutines (including the effect-hiding
    /// ones) and disposes the mount model.
    /// </summary>
    void Reset()
    {
        curData = null;
        failureStar.Clear();
        canQiangHua = true;
        m_NeedIcon = null;
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        if (newMountManager != null)
        {
            newMountManager.Dispose();
            newMountManager = null;
        }
    }
    /// <summary>
    /// 强化后附带属性bonus
    /// </summary>
    private void QiangHuaBuff()
    {
        // Takes the buff tiers for the current mode and treats their IDs as consecutive from the
        // first entry's ID: with 4 entries starting at 11, IDs 11 to 14 are checked. The first
        // tier not yet met is shown as the next goal. If every tier is met, or there are none, the
        // tip stays empty.
        int maxCount = 0;
        int curCount = 1;
        ListView<CQQiangHuaBuffVO> dic = CQQiangHuaBuffVO.GetCountByType((int)qiangHuaType);
        if (dic != null)
        {
            if (dic.Count > 0)
            {
                curCount = dic[0].ID;
            }
            maxCount = dic.Count + curCount - 1;
        }
        else
        {
            maxCount = 0;
        }
        List<int> perPos = EveryPosForgeLv();

        m_NextlevelTip.text = string.Empty;
        for (int i = curCount; i <= maxCount; i++)
        {
            CQQiangHuaBuffVO vo = ConfigVO<CQQiangHuaBuffVO>.Instance.GetData(i);
            if (vo != null)
            {
                if (vo.Type != (int)qiangHuaType)
                {
                    continue;
                }
                int c = 0;
                if (!isFitCondition(perPos, vo.Value_1, vo.Value_2, out c))
                {
                    // For a tier needing 6 pieces at level 5 with 4 pieces there, c is 4 and the
                    // text is formatted with (5, 4, 6).
                    m_NextlevelTip.text = string.Format(Localization.Get("STR_BENJIEQIANGHUAXIAOGUO6358"), vo.Value_2, c, vo.Value_1);
                    break;
                }
            }
        }

    }

    /// <summary>
    /// Counts the entries at or above level into c. True when that count reaches the required
    /// number of pieces.
    /// </summary>
    bool isFitCondition(List<int> ForgeLv, int count, int level, out int c)
    {
        c = 0;
        for (int i = 0; i < ForgeLv.Count; i++)
        {
            if (ForgeLv[i] >= level)
            {
                c = c + 1;
            }
        }
        if (c >= count)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Collects the strengthening level of every equipped item for the current mode, from the role
    /// list or the mount list. Empty or missing lists give an empty list, which meets no tier.
    /// </summary>
    List<int> EveryPosForgeLv(bool isZhuiJia = false)
    {
        List<int> EveryPos = new List<int>();
        Dictionary<long, GoodsData> dic = null;
        if (qiangHuaType == QiangHuaType.CharacterEquip)
        {       
             dic = Super.GData.RoleUsingGoodsDataList;
        }
        else if (qiangHuaType == QiangHuaType.MountEquip)
        {
            dic = Super.GData.MountUsingGoodsDataList;
        }

        if (dic != null && dic.Count > 0)
        {
            var enumerator = dic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                EveryPos.Add(enumerator.Current.Value.Forge_level);
            }

        }
        return EveryPos;
    }
    /// <summary>
    /// 请求强化物品
    /// </summary>
    /// <param name="dbID">装备的DBID</param>
    /// <param name="isUseStone">是否使用保护石</param>
    private void RequestQiangHuaGoods(long dbID, int isUseStone = 0)
    {
        // The answer comes back as CMD_SPR_FORGE and reaches NotifyForgetResult through the
        // observer in RegisterSocketEvent.
        GameInstance.Game.SpriteForgeGoods(dbID, isUseStone);

    }

    /// <summary>
    /// 响应强化返回结果
    /// </summary>
    /// <param name="result">强化结果</param>
    /// <param name="dbId">强化装备dbId</param>
    /// <param name="forLevel">强化等级</param>
    /// <param name="xingValue">幸运值</param>
    /// <param name="bind">绑定状态</param>
    public void NotifyForgetResult(int result, long dbId, int forLevel, int xingValue, int bind)
    {
        // Clicks are allowed again as soon as any result arrives.
        canQiangHua = true;

        int forChange = 0;
        int xingChange = 0;

        var enumerator = curGoodsDir.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value == null)
            {
                continue;
            }
            if (enumerator.Current.Value.Id == dbId)
            {
                // The luck and level differences are taken from the cached values before they are
                // replaced. A negative level difference is what RefreshSelectedIcon uses, for
                // result 2, to draw failure stars.
                xingChange = xingValue - curGoodsDir[enumerator.Current.Key].nForeLuckyValue;
                forChange = forLevel - curGoodsDir[enumerator.Current.Key].Forge_level;

                curGoodsDir[enumerator.Current.Key].Forge_level = forLevel; //强化等级
                curGoodsDir[enumerator.Current.Key].nForeLuckyValue = xingValue; //幸运值
                curGoodsDir[enumerator.Current.Key].Binding = bind;//绑定状态
                if (rightEquipDir != null)
                {
                    if (rightEquipDir.ContainsKey(dbId))
                    {
                        GoodsIcon icon = rightEquipDir[dbId];
                        // The wheel icon for this item gets the updated data, so its own click
                        // handler sees the new level.
                        icon.goodsData = curGoodsDir[enumerator.Current.Key];
                    }
                }
            }
        }

        #region 做一个强化失败消除失败星星动画
        // On success, any failure stars left from earlier attempts are hidden before the newest
        // star is highlighted. For other results, no star effect is drawn unless result 2 brings a
        // level difference.
        if (result == 0)
        {
            if (failureStar.Count > 0)
            {
                var failuerEnumerator = failureStar.GetEnumerator();
                while (failuerEnumerator.MoveNext())
                {
                    failuerEnumerator.Current.SetActive(false);
                }
            }
            RefreshSelectedIcon(1);
        }
        else if (result == 2)
        {
            RefreshSelectedIcon(forChange);
        }
        else
        {
            RefreshSelectedIcon();
        }

        #endregion

        // Only luck gains are announced.
        if (xingChange > 0)
        {
            Super.HintMainText(Localization.Get("STR_XINGYUNZHI6359") + xingChange);
        }

        if (curSelectData != null)
        {
            int _forgeLevel = curSelectData.Forge_level;

            GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(curSelectData.GoodsID);

            // The selected item's shader id for its new level is compared with the last one used.
            // If it changed, the model is reloaded so the look matches. In character mode the
            // current rotation is kept and the scene leader's body is reloaded as well.
            if (goodVo.ShaderIDArray != null && goodVo.ShaderIDArray.Length > _forgeLevel)
            {
                if (preTexiaoVal != goodVo.ShaderIDArray[_forgeLevel])
                {
                    if (this.qiangHuaType == QiangHuaType.CharacterEquip)
                    {
                        if (RoleModal._Target != null)
                        {
                            UIHelper.ProcessLoadUIRoleModel(RoleModal, Vector3.zero, RoleModal._Target.transform.localEulerAngles);
                        }

                        Global.Data.GameScene.Leader.LoadRoleBody();
                    }
                    else if (this.qiangHuaType == QiangHuaType.MountEquip)
                    {
                        if (newMountManager != null)
                        {
                            newMountManager.Dispose();
                            newMountManager.LoadModel(RoleModal.gameObject);
                        }
                    }

                    preTexiaoVal = goodVo.ShaderIDArray[_forgeLevel];
                }
            }
        }

        // Result 0 plays the success effect, results 1 and 2 the failure effect, and any other
        // value plays neither.
        if (result == 0)
        {
            ShowResultEffect(1);
        }
        else if (result == 1 || result == 2)
        {
            ShowResultEffect(0);
        }
    }

    public void RefreshGoodsIcon()
    {
    }
    #endregion
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        // Runs PlayAnim once after the delay set in ClearData, then sets beginAnimTime back to -1
        // so it does not run again.
        if (Time.time >= beginAnimTime && beginAnimTime > 0 && plaAnim == false)
        {
            PlayAnim();
            beginAnimTime = -1;
            plaAnim = false;
        }

        // Only mount mode has per-frame work: its model action moves on once every BackTime
        // seconds while its animation is running.
        if (this.qiangHuaType == QiangHuaType.CharacterEquip)
        {
            return;
        }

        if (newMountManager.IsStartAnim)
        {
            deltaAnimTimer += deltaTime;
            if (deltaAnimTimer >= newMountManager.BackTime)
            {
                newMountManager.UpdateMountAction();
                deltaAnimTimer = 0;
            }
        }
    }
    #region 显示效果

    /// <summary>
    /// tag 0 plays the failure sound and effect, and 1 plays the success sound and effect. Turning
    /// an effect off and on again restarts it. The hide timer (0.5 s for success, 1.5 s for
    /// failure) is started only when the panel exists.
    /// </summary>
    void ShowResultEffect(int tag = 0)
    {
        switch (tag)
        {
            case 0:
                {
                    TMTools.PlaySoundAudio(46);
                    m_SuccessEffect.SetActive(false);
                    m_FailureEffect.SetActive(false);
                    m_FailureEffect.SetActive(true);
                    if (aTmUIPanel != null)
                    {
                        StartCoroutine(DelayHideFailureEffect(), "NewQiangHuaLogic.DelayHideFailureEffect");
                    }
                }
                break;
            case 1:
                {
                    TMTools.PlaySoundAudio(45);
                    m_SuccessEffect.SetActive(false);
                    m_SuccessEffect.SetActive(true);
                    m_FailureEffect.SetActive(false);
                    if (aTmUIPanel != null)
                    {
                        StartCoroutine(DelayHideSuccessEffect(), "NewQiangHuaLogic.DelayHideSuccessEffect");
                    }
                }
                break;
            default: break;
        }
    }



    IEnumerator DelayHideSuccessEffect()
    {
        yield return new WaitForSeconds(0.5f);
        m_SuccessEffect.SetActive(false);
    }

    IEnumerator DelayHideFailureEffect()
    {
        yield return new WaitForSeconds(1.5f);
        m_FailureEffect.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Sets each slot's red dot from EnoughCaiLiao for its item, so empty slots get false. Slot
    /// keys 0-9 index straight into the ten-element arrays.
    /// </summary>
    void ShowRedPoint()
    {
        if (curGoodsDir != null && curGoodsDir.Count > 0)
        {
            var enumerator = curGoodsDir.GetEnumerator();
            while (enumerator.MoveNext())
            {
                showRedpoints[enumerator.Current.Key] = EnoughCaiLiao(enumerator.Current.Value);
            }
        }
        if (allRedpoint.Length > 0)
        {
            for (int i = 0; i < allRedpoint.Length; i++)
            {
                allRedpoint[i].SetActive(showRedpoints[i]);
            }
        }

    }

    /// <summary>
    /// 读取强化保底第一个材料信息
    /// </summary>
    /// <returns></returns>
    private int[] GetQiangHuaBiChengFirstInfo(int Forge_level)
    {
        // Gives the first guaranteed material for the next level as { id, count }, or null when
        // the level has none listed.
        CQQiangHuaVO qiangHuaVo = ConfigVO<CQQiangHuaVO>.Instance.GetData((Forge_level + 1));
        if (qiangHuaVo != null && qiangHuaVo.QiangHuaBiChengXiaoHaoIdList.Count > 0)
        {
            int stoneId = 0;
            int stoneNums = 0;
            stoneId = qiangHuaVo.QiangHuaBiChengXiaoHaoIdList[0];
            stoneNums = qiangHuaVo.QiangHuaBiChengXiaoHaoCountList[0];

            return new int[] { stoneId, stoneNums };
        }

        return null;
    }
    /// <summary>
    /// 获取当前强化需要消耗的保底材料是否足够
    /// </summary>
    /// <param name="Forge_level"></param>
    private void GetQiangHuaBiChengEnough(int Forge_level)
    {
        // Sets CanQiangHuaBiChengXiaoHao when stock covers the first material's required count.
        // That happens either when a single material has more than the count, or when the running
        // total across the listed materials reaches it. Example: 5 needed and stocks of 3 and 2:
        // neither is above 5, but the total reaches 5, so the flag is set.
        CQQiangHuaVO qiangHuaVo = ConfigVO<CQQiangHuaVO>.Instance.GetData((Forge_level + 1));
        int realCosume = 0;
        if (qiangHuaVo.QiangHuaBiChengXiaoHaoCountList.Count > 0)
        {
            realCosume = qiangHuaVo.QiangHuaBiChengXiaoHaoCountList[0];
        }

        int totalCount = 0;
        this.CanQiangHuaBiChengXiaoHao = false;
        for (int i = 0; i < qiangHuaVo.QiangHuaBiChengXiaoHaoIdList.Count; i++)
        {
            int curCount = GoodsManager.GetTotalGoodsCountByID(qiangHuaVo.QiangHuaBiChengXiaoHaoIdList[i]);
            if (curCount > realCosume)
            {
                this.CanQiangHuaBiChengXiaoHao = true;
                break;								
            }
            totalCount += curCount;
            if (totalCount >= realCosume)
            {
                this.CanQiangHuaBiChengXiaoHao = true;
            }
        }
    }

    /// <summary>
    /// The dot on the switch button shows the other mode's tip, matching the mode the button
    /// switches to.
    /// </summary>
    private void ShowBtnRedPoint()
    {
        if (qiangHuaType == QiangHuaType.CharacterEquip)
        {
            m_BtnRedPoint.SetActive(ActivityTipManager.MountEquipTip());
        }
        else if (qiangHuaType == QiangHuaType.MountEquip)
        {
            m_BtnRedPoint.SetActive(ActivityTipManager.CharacterEquipTip());
        }

    }

    /// <summary>
    /// Lets other code switch an open window's mode. A request for mount mode is ignored while that
    /// feature is closed. Nothing happens if the window is closed or already in that mode, and
    /// RefreshState clears the preselected item.
    /// </summary>
    public static void UpdateQiangHuaType(QiangHuaType curType)
    {
        if (curType == QiangHuaType.MountEquip && !GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.MountEquip, false, false))
        {
            return;
        }
        NewQiangHuaLogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LianLuQiangHua) as NewQiangHuaLogic;
        if (logic != null && logic.isOpen() && logic.qiangHuaType != curType)
        {
            logic.qiangHuaType = curType;
            logic.RefreshState();
        }
    }
}
