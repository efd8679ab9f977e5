/*
 * Shows one pet (a GoodsData held in petData) in a window with four tabs (properties, level-up,
 * star-up and awakening) and sends the level-up, star-up, awaken and unseal requests for it. Tabs
 * are indexed 0–3. LoadStaticInfo fills panelDir and four action tables under those keys.
 * ChangePanel cleans the other visible tabs and sets petUIState to LoadData, and Update then runs
 * the tab's load action on one call and its refresh action on the next. Config records for the pet
 * are cached behind lazy properties; UpdateData swaps the pet and reloads every cache, so it must
 * run before any refresh that should show the new pet. The static OpenCommonUI, UpdateCommonUI and
 * ShowUI find the window instance by type, and Close calls Reset, which empties the tables so the
 * next Open can fill them again; server answers to awakening and unsealing update petData in place
 * and, when they raise the pet, play the success animation on the seal circle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using RalroTia;
using UnityEngine;

/// <summary>
/// Window object looked up through GameUIFrameLogic under E_UIWindows_PetCommon. All per-pet state
/// lives in the instance fields below, so the static helpers near the end act on whichever instance
/// that lookup returns.
/// </summary>
public class PetCommonUI : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the answers to awakening a pet (AwakeResultProto, the awakening it has reached) and to
    /// undoing one of its seals (UnsealResultProto, the seals undone) reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        // Calling the base first keeps whatever the base type registers; the two observers below
        // are added on top of it.
        base.RegisterSocketEvent();
        RegisterObserver((int)TCPGameServerCmds.CMD_FAIRY_AWAKE, e =>
        {
            // The message body is deserialized from the whole byte array. A null result makes the
            // flag false, and UpdateData then leaves the pet fields alone but still refreshes the
            // icon and the red points.
            AwakeResultProto awake = DataHelperEx.BytesToObject<AwakeResultProto>(e.bytesData, 0, e.bytesData.Length);
            // The flag must be computed before UpdateData, because UpdateData writes awakeLevel
            // into petData.EquipAwakeLevel. An old level 1 and a message level 2 give true here;
            // comparing after the update would read 2 > 2 and give false. A message for another
            // pet, or one that repeats the level, gives false, so no animation plays.
            bool awakened = awake != null && petData != null && petData.Id == awake.fairyDBID && awake.awakeLevel > petData.EquipAwakeLevel;
            UpdateData(awake);
            if (awakened)
            {
                // true selects the awakening children (index 0 and 2) of the centre circle slot in
                // OnJueXIngSuccess.
                OnJueXIngSuccess(true);
            }
        });
        RegisterObserver((int)TCPGameServerCmds.CMD_FAIRY_UNSEAL, e =>
        {
            UnsealResultProto unseal = DataHelperEx.BytesToObject<UnsealResultProto>(e.bytesData, 0, e.bytesData.Length);
            // Same ordering reason as above: UpdateData copies unSealNum into petData.UnSealNum,
            // so the increase has to be measured against the old count first. Seals 3 → 4 gives
            // true; a repeated 4 gives false.
            bool unsealed = unseal != null && petData != null && petData.Id == unseal.fairyDBID && unseal.unSealNum > petData.UnSealNum;
            UpdateData(unseal);
            if (unsealed)
            {
                // false selects the seal children (index 1 and 3) of the centre circle slot.
                OnJueXIngSuccess(false);
            }
        });
    }

    #region 常量和枚举
    /// <summary>
    /// Node names looked up in the loaded window hierarchy by GetComponent. Each string has to
    /// match a node name in the prefab, or the lookup for that field finds nothing.
    /// </summary>
    protected const string ShuXingBtn = "ShuXingBtn";
    protected const string ShengJiBtn = "ShengJiBtn";
    protected const string ShengXingBtn = "ShengXingBtn";
    protected const string JueXingBtn = "JueXingBtn";
    protected const string ShuXingPanel = "ShuXingPanel";
    protected const string LevelUpPanel = "LevelUpPanel";
    protected const string JueXingPanel = "JueXingPanel";
    protected const string JueXingLeft = "JueXingLeft";
    protected const string LeftBgCircle = "LeftBgCircle";
    protected const string SelectSprite = "SelectSprite";

    private const string ShengXingPanel = "ShengXingPanel";
    private const string GradeUpSuccess = "GradeUpSuccess";

    private const string AwakenNowIcon = "AwakenNowIcon";

    private const string RightAnchor = "RightAnchor";
    private const string Others = "Others";
    private const string RightParent = "RightParent";
    private const string PropertyStaticSkill = "PropertyStaticSkill";

    //属性界面
    protected const string combatvalue = "combatvalue";
    protected const string LevelValue = "LevelValue";
    protected const string Stars = "Stars";

    protected const string BasicPropertyItem = "BasicPropertyItem";
    protected const string PetSkillItem = "PetSkillItem";
    private const string ShuXingGrid = "ShuXingGrid";
    private const string PlayerGrid = "PlayerGrid";
    private const string PlayerPropertyItem = "PlayerPropertyItem";
    private const string CombatGrid = "CombatGrid";
    private const string ShouHuGrid = "ShouHuGrid";

    private const string PlayerProperty = "PlayerProperty";
    private const string CombatSkill = "CombatSkill";
    private const string ShouHuSkill = "ShouHuSkill";

    private const string ZiZhiDes = "ZiZhiDes";

    private const string PetJiBan = "PetJiBan";
    private const string JiBanGrid = "JiBanGrid";
    private const string PetShowItemTmp = "PetShowItemTmp";
    //升级界面

    protected const string LevelUpBtn = "LevelUpBtn";
    protected const string goldValue = "goldValue";

    protected const string PropertyItem = "PropertyItem";
    protected const string LevelCostGrid = "LevelCostGrid";

    private const string LevelItemGrid = "LevelItemGrid";
    private const string LevelAll = "LevelAll";
    private const string NotLevelAll = "NotLevelAll";
    private const string ShuXingOther = "ShuXingOther";
    private const string LevelUpOther = "LevelUpOther";
    private const string NotLevelDowns = "NotLevelDowns";
    private const string LevelAllDowns = "LevelAllDowns";
    private const string LevelEffect = "LevelEffect";
    private const string LevelUpCost = "LevelUpCost";
    private const string PetLevelLeft = "PetLevelLeft";
    private const string PetLevelRight = "PetLevelRight";
    private const string lingJingValue = "lingJingValue";
    private const string PetLevelParent = "PetLevelParent";
    private const string MaxLevel = "MaxLevel";
    protected const string itemNum = "itemNum";

    //升星界面
    protected const string ShengXingStars = "ShengXingStars";
    protected const string StarBasicPropertyItem = "StarBasicPropertyItem";
    protected const string PetStarSkillItem = "PetStarSkillItem";
    protected const string AddStarBtn = "AddStarBtn";
    protected const string ItemSlider = "ItemSlider";
    protected const string StarBasicPropertyGrid = "StarBasicPropertyGrid";
    protected const string SkillGrid = "SkillGrid";

    private const string StarUpBtn = "StarUpBtn";
    private const string LeftParent = "LeftParent";
    private const string StarUpAll = "StarUpAll";
    private const string NotStarUpAll = "NotStarUpAll";
    private const string StarShouHuGrid = "StarShouHuGrid";
    private const string StarCombatGrid = "StarCombatGrid";
    private const string ShengXingOther = "ShengXingOther";
    private const string ItemGet = "ItemGet";
    private const string StarUpAllDown = "StarUpAllDown";

    private const string PlayerPropertyGrid = "PlayerPropertyGrid";
    private const string ItemSliderCommon = "ItemSliderCommon";
    private const string StarPlayerProperty = "StarPlayerProperty";
    private const string SkillUp = "SkillUp";
    private const string AddStarItem = "AddStarItem";
    private const string SkillGridAddItem = "SkillGridAddItem";
    private const string AboutTip = "AboutTip";
    private const string EffectTips = "EffectTips";
    private const string BakClose = "BakClose";
    private const string EffectItem = "EffectItem";
    private const string EffectGrid = "EffectGrid";
    private const string StarLeftLab = "StarLeftLab";
    private const string StarRightLab = "StarRightLab";
    private const string TopShengXing = "TopShengXing";
    //绝性界面
    protected const string n_AwakenBtn = "AwakenBtn";
    protected const string n_AwakenBtnLabel = "AwakenBtnLabel";
    protected const string n_AwakenSkill = "AwakenSkill";
    protected const string n_AwakenProperty = "AwakenProperty";
    protected const string n_AwakenCost = "AwakenCost";
    protected const string n_TipLabel = "TipLabel";
    protected const string n_AwakenNowTitle = "AwakenNowTitle";
    protected const string n_SkillTxPos = "SkillTxPos";
    protected const string n_MaxFinishLabel = "MaxFinishLabel";

    protected const string n_JueXingOther = "JueXingOther";
    protected const string n_PetAwakenSkillItem = "PetAwakenSkillItem";
    protected const string n_Attribute = "Attribute";
    protected const string n_AwakenNowAttribute = "AwakenNowAttribute";
    protected const string n_JueXingEffect = "JueXingEffect";

    protected const string n_AwakenCircle = "AwakenCircle";
    protected const string n_AwakenCircleItem = "AwakenCircleItem";
    protected const string n_SuccessEffect = "SuccessEffect";
    protected const string n_LeftIconPoint = "LeftIconPoint";

    protected const string n_AwakenAttributeGrid = "AwakenAttributeGrid";
    protected const string n_AwakenSkillGrid = "AwakenSkillGrid";
    protected const string n_CostGrid = "CostGrid";
    protected const string n_AwakenCurrencyGrid = "AwakenCurrencyGrid";
    protected const string n_AwakenNowGrid = "AwakenNowGrid";
    protected const string n_AwakenNowRate = "AwakenNowRate";

    /// <summary>
    /// All five colour constants hold the same sprite name, so RefreshPropertyUI shows the same
    /// star sprite whichever of them it picks.
    /// </summary>
    private const string WHITE = "JingLing_StarBig01";
    private const string GREEN = "JingLing_StarBig01";
    private const string BLUE = "JingLing_StarBig01";
    private const string PURPLE = "JingLing_StarBig01";
    private const string ORANGE = "JingLing_StarBig01";


    /// <summary>
    /// Steps of the per-tab pipeline run by Update. LoadData runs the tab's load action, RefreshUI
    /// runs its refresh action, and Over idles for one call. None stops the pipeline until
    /// ChangePanel or RefreshUI sets LoadData again.
    /// </summary>
    public enum PetUIState
    {
        None,
        LoadData,
        RefreshUI,
        Over
    }
    #endregion

    #region 属性界面
    private GameObject m_PlayerProperty;//玩家属性
    private GameObject m_CombatSkill;//战斗技能
    private GameObject m_ShouHuSkill;//守护技能
    private GameObject m_SelectSprite;


    /// <summary>
    /// Tab buttons. Child 1 of each carries the title label that ChangeTitleLab and SwicthTab
    /// style, and a child named RedPoint is switched by RefreshRedPoint.
    /// </summary>
    protected GameObject m_ShuXingBtn;
    protected GameObject m_ShengJiBtn;
    protected GameObject m_ShengXingBtn;
    protected GameObject m_JueXingBtn;

    protected GameObject m_JueXingPanel;
    /// <summary>
    /// Public, unlike the other panel fields. SetState, ShowPetJiBanInfo and the property tab
    /// button all move it or reset its scroll view and clip offset.
    /// </summary>
    public GameObject m_ShuXingPanel;
    protected GameObject m_LevelUpPanel;
    protected GameObject m_JueXingLeft;
    protected GameObject m_JueXingEffect;
	protected GameObject m_LeftBgCircle;
	protected UILabel m_AwakenNowRate;
	
    private GameObject m_ShengXingPanel;
    private GameObject m_GradeUpSuccess;

    private UISprite m_AwakenNowIcon;


    private GameObject m_Others;
    private GameObject m_RightAnchor;
    private GameObject m_RightParent;

    protected UILabel m_combatvalue;//战力值

    protected UILabel m_LevelValue;//等级值

    /// <summary>
    /// Holds the five star slots. RefreshPropertyUI reads child i and that child's first child for
    /// i from 0 to 4, so the prefab needs at least five children here.
    /// </summary>
    protected GameObject m_Stars;//星星 

    protected GameObject m_BasicPropertyItem;
    
    protected GameObject m_PetSkillItem;

    private UIGrid m_ShuXingGrid;
    private UIGrid m_PlayerGrid;

    private GameObject m_PlayerPropertyItem;

    private UIGrid m_CombatGrid;
    private UIGrid m_ShouHuGrid;
    private GameObject m_ShuXingOther;
    private UILabel m_ZiZhiDes;
    private GameObject m_PetJiBan;
    private UIGrid m_JiBanGrid;
    private GameObject m_PetShowItemTmp;
    #endregion

    #region 升级界面
    protected GameObject m_LevelEffect;

    /// <summary>
    /// Besides the click handler set in GetComponent, this button's RedPoint child shows whether
    /// PetDataController.CanLevelUp allows a level-up.
    /// </summary>
    protected TMButton m_LevelUpBtn;

    protected UILabel m_goldValue;//消耗金币

    protected UILabel m_lingJingValue;//消耗灵晶

    protected GameObject m_PropertyItem;
    protected UIGrid m_LevelCostGrid;

    private UIGrid m_LevelItemGrid;
    private GameObject m_LevelAll;
    private GameObject m_NotLevelAll;

    private GameObject m_LevelUpOther;
    private GameObject m_NotLevelDowns;
    private GameObject m_LevelAllDowns;
    private GameObject m_LevelUpCost;

    private UILabel m_PetLevelLeft;
    private UILabel m_PetLevelRight;
    private GameObject m_PetLevelParent;

    private UILabel m_MaxLevel;
    #endregion

    #region 升星页面
    protected UILabel m_itemNum;//剩余碎片数量

    //星星属性start
    protected GameObject m_ShengXingStars;//升星星级条

    protected GameObject m_StarBasicPropertyItem;//升星基础属性item

    protected GameObject m_PetStarSkillItem;//技能item

    protected GameObject m_AddStarBtn;//加载碎片按钮

    protected UISlider m_ItemSlider;//碎片进度
    
    protected UIGrid m_StarBasicPropertyGrid;
    //end
    
    protected UIGrid m_SkillGrid;//技能列表
    
    private TMButton m_StarUpBtn;
    private GameObject m_LeftParent;
    private GameObject m_StarUpAll;
    private GameObject m_NotStarUpAll;
    private UIGrid m_StarCombatGrid;
    private UIGrid m_StarShouHuGrid;
    private GameObject m_ShengXingOther;
    private GameObject m_ItemGet;
    private GameObject m_StarUpAllDown;

    private UIGrid m_PlayerPropertyGrid;
    private UISlider m_ItemSliderCommon;//物品进度
    private GameObject m_StarPlayerProperty;
    //小红标start
    private GameObject m_SkillUp;
    //小红标end

    private GameObject m_AddStarItem;//技能item
    private UIGrid m_SkillGridAddItem;//技能列表

    //小tips
    private TMButton m_AboutTip;
    private GameObject m_EffectTips;
    private GameObject m_BakClose;
    private UILabel m_PropertyStaticSkill;
    private GameObject m_EffectItem;
    private UIGrid m_EffectGrid;
    private UILabel m_StarLeftLab;
    private UILabel m_StarRightLab;
    private GameObject m_TopShengXing;
    #endregion

    #region 绝性页面
    /// <summary>
    /// RefreshPetCost writes the awaken button's own Label; its RedPoint child follows
    /// PetDataController.CanAwaken.
    /// </summary>
    protected TMButton m_AwakenBtn;
    protected UILabel m_AwakenBtnLabel;
    protected UILabel m_AwakenSkill;
    protected UILabel m_AwakenProperty;
    protected UILabel m_AwakenCost;
    protected UILabel m_MaxFinishLabel;
    protected UILabel m_TipLabel;
    

    protected GameObject m_JueXingOther;
    protected GameObject m_PetAwakenSkillItem;
    protected GameObject m_Attribute;
    protected GameObject m_AwakenNowAttribute;
	/// <summary>
	/// Parent of the circle slots. OnJueXIngSuccess treats its middle child (childCount / 2) as the
	/// current slot and its last child as the slot whose label it reveals.
	/// </summary>
	protected GameObject m_AwakenCircle;
    protected GameObject m_AwakenCircleItem;
    protected GameObject m_SuccessEffect;
	protected GameObject m_LeftIconPoint;
    protected GameObject m_AwakenNowTitle;
    protected GameObject m_SkillTxPos;

    protected UIGrid m_AwakenAttributeGrid;
    protected UIGrid m_AwakenSkillGrid;
    protected UIGrid m_CostGrid;
    protected UIGrid m_AwakenCurrencyGrid;
    protected UIGrid m_AwakenNowGrid;

    #endregion

    //-----------------------------------------------------
    public Vector3 panelLocalPos;
    /// <summary>
    /// Saved scroll position and clip offset for the property panel. OpenCommonUI sets them,
    /// ShowPetJiBanInfo applies them once and then zeroes them, and the property tab button zeroes
    /// them as well.
    /// </summary>
    public Vector2 panelAnchorPos;
    /// <summary>
    /// Current pipeline step. It is shared by all four tabs, so Update only ever loads the tab in
    /// curOpenPanel.
    /// </summary>
    private PetUIState petUIState = PetUIState.None;
    /// <summary>
    /// The pet being shown. The lazy properties below return null (or drop their cache) while this
    /// is null, and ChangePanel and RefreshUI hide the tab contents in that case.
    /// </summary>
    private GoodsData petData = null;
    /// <summary>
    /// Backing caches for the lazy properties that follow. They stay filled until UpdateData
    /// reassigns them.
    /// </summary>
    private PetVO petVo = null;

    private PetStarVO petStarVo = null;
    private PetStarVO nextpetStarVo = null;
    private PetTuPoVO petTuPoVo = null;
    private Dictionary<int, float> skillAddproperty = null;

    private PetLevelUpVO petLevelUpVo = null;
    private PetLevelUpVO nextPetLevelUpVo = null;

    private GoodVO goodVo = null;

    private float tianfuRate;
    /// <summary>
    /// Set by RequestShengJi when a level-up request goes out. While it is true, the level-up
    /// button click returns at once.
    /// </summary>
    public bool isLevelUp = false;
    private List<int> usingPetList;
    /// <summary>
    /// Handle of the running list-building coroutine. ShowPetJiBanInfo uses it to stop the previous
    /// build before starting a new one, so the grid is not filled twice.
    /// </summary>
    private IEnumerator DelayRefresh;
    /// <summary>
    /// Blocks a second awaken or unseal request while one is pending. It is released by the
    /// 2-second timer in DelayInvokeTime or at the end of the circle animation in OnJueXIngSuccess.
    /// </summary>
    private bool isAwakenLock;
    private bool notReset;
    /// <summary>
    /// Timer returned by UIHelper.DelayInvoke for the 2-second release. It is stopped and cleared
    /// when an answer arrives or when the awakening tab is cleaned.
    /// </summary>
    private DispatcherTimer dispatcherTimer;
    /// <summary>
    /// Controller for the rotating seal circle on the awakening tab. RefreshLeft builds it once,
    /// and ClearPetAwakenUI disposes it, so the next visit to the tab builds a new one.
    /// </summary>
    private CircleControlGroup group;
    /// <summary>
    /// Circle items in the order InitGroupItem created them. The queue is capped at the circle's
    /// child count by dropping the oldest item.
    /// </summary>
    private Queue<PetCircleItem> queueItem;
    /// <summary>
    /// Stays -1 until ChangePanel first runs; Update does nothing while it is negative.
    /// </summary>
    private int curOpenPanel = -1;//当前打开的tab页
    /// <summary>
    /// Maps tab index 0–3 to the panel root, and the four action tables below use the same keys.
    /// LoadStaticInfo adds the entries with Add, which throws on an existing key, so Reset has to
    /// clear them on every Close.
    /// </summary>
    private Dictionary<int, GameObject> panelDir = new Dictionary<int, GameObject>();
    private Dictionary<int, System.Action> initDir = new Dictionary<int, System.Action>();
    private Dictionary<int, System.Action> loadDir = new Dictionary<int, System.Action>();
    private Dictionary<int, System.Action> refreshDir = new Dictionary<int, System.Action>();
    private Dictionary<int, System.Action> cleanDir = new Dictionary<int, System.Action>();

    /// <summary>
    /// Maps a star level to the tip row spawned by RefreshEffectTips, so RefreshStarUpEffect can
    /// replay the effect on the row for the next star.
    /// </summary>
    private Dictionary<int, GameObject> effectTipsDir = new Dictionary<int, GameObject>();

    /// <summary>
    /// Tab buttons in tab-index order; SwicthTab walks this list to style the selected and
    /// unselected titles.
    /// </summary>
    private List<GameObject> tabList = new List<GameObject>();

    /// <summary>
    /// Reparents the window's panel. The assignment is ignored when the value or the panel is null.
    /// </summary>
    public Transform parentTrans
    {
        set
        {
            if (value != null && aTmUIPanel != null)
            {
                aTmUIPanel.transform.parent = value;
            }
        }
    }

    /// <summary>
    /// Pet config for petData.GoodsID, loaded on first read. Assigning null does not empty it; it
    /// reloads the config from the current petData, which is how UpdateData refreshes the cache for
    /// a new pet. Assigning a value stores that value as is. A null lookup is not kept, so the next
    /// read queries again.
    /// </summary>
    private PetVO petVO
    {
        get
        {
            if (petData == null)
                return null;
            if (petVo == null)
                petVo = PetVO.GetVOByID(petData.GoodsID);
            return petVo;
        }
        set
        {
            if (value == null)
            {
                if (petData == null)
                {
                    petVo = null;
                }
                else
                {
                    petVo = PetVO.GetVOByID(petData.GoodsID);
                }
            }
            else
            {
                petVo = value;
            }

        }
    }


    /// <summary>
    /// Star config for the pet's current star level (AppendPropLev). Unlike the other lazy getters,
    /// reading it while petData is null also drops the cached value.
    /// </summary>
    private PetStarVO petStarVO
    {
        get
        {
            if (petData == null)
                petStarVo = null;
            else
            {
                if (petStarVo == null)
                    petStarVo = PetStarVO.GetVOBylevelAndId(petData.GoodsID, petData.AppendPropLev);
            }
            return petStarVo;
        }
        set
        {
            if (value == null)
            {
                if (petData == null)
                {
                    petStarVo = null;
                }
                else
                {
                    petStarVo = PetStarVO.GetVOBylevelAndId(petData.GoodsID, petData.AppendPropLev);
                }
            }
            else
            {
                petStarVo = value;
            }
        }
    }


    /// <summary>
    /// Star config one level above the current star. A null lookup is not cached, so each read
    /// queries again. LoadPetStarInfo skips the next-star skills while this is null.
    /// </summary>
    private PetStarVO NextPetStarVO
    {
        get
        {
            if (petData == null)
                return null;
            if (nextpetStarVo == null)
            {
                nextpetStarVo = PetStarVO.GetVOBylevelAndId(petData.GoodsID, petData.AppendPropLev + 1);
            }

            return nextpetStarVo;
        }
        set
        {
            if (value == null)
            {
                if (petData == null)
                {
                    nextpetStarVo = null;
                }
                else
                {
                    nextpetStarVo = PetStarVO.GetVOBylevelAndId(petData.GoodsID, petData.AppendPropLev + 1);
                }
            }
            else
            {
                nextpetStarVo = value;
            }
        }
    }

    /// <summary>
    /// Break-through config chosen by petData.Lucky and the pet's goods quality. It is passed into
    /// every property calculation alongside the star config.
    /// </summary>
    private PetTuPoVO petTuPoVO
    {
        get
        {
            if (petData == null)
                return null;
            if (petTuPoVo == null)
                petTuPoVo = PetTuPoVO.GetVOByTuPoLevelAndPinzhi(petData.Lucky,
                                                                   Super.GetGoodsQuality(petData.GoodsID));
            return petTuPoVo;
        }
        set
        {
            if (value == null)
            {
                if (petData == null)
                {
                    petTuPoVo = null;
                }
                else
                {
                    petTuPoVo = PetTuPoVO.GetVOByTuPoLevelAndPinzhi(petData.Lucky, Super.GetGoodsQuality(petData.GoodsID));
                }
            }
            else
            {
                petTuPoVo = value;
            }

        }
    }

    /// <summary>
    /// Extra property values from the pet's skills at its current star. LoadPetLevelInfo and
    /// OpenShengXingSuccess read the backing field skillAddproperty directly; that works because
    /// the null assignment in UpdateData already fills it.
    /// </summary>
    private Dictionary<int, float> SkillAddProperty
    {
        get
        {
            if (petData == null)
                return null;
            if (skillAddproperty == null)
                skillAddproperty = PetDataController.GetPetSkillPropertyByPetID(petData.GoodsID, petData.AppendPropLev);
            return skillAddproperty;
        }
        set
        {
            if (value == null)
            {
                if (petData == null)
                {
                    skillAddproperty = null;
                }
                else
                {
                    skillAddproperty = PetDataController.GetPetSkillPropertyByPetID(petData.GoodsID, petData.AppendPropLev);
                }
            }
            else
            {
                skillAddproperty = value;
            }
        }
    }

    /// <summary>
    /// Level-up config for the current Forge_level. The type is written with global:: because this
    /// property has the same name as the type.
    /// </summary>
    private PetLevelUpVO PetLevelUpVO
    {
        get
        {
            if (petData == null)
                return null;
            if (petLevelUpVo == null)
                petLevelUpVo = global::PetLevelUpVO.GetLevelUpInfoByLevel(petData.Forge_level, petData.GoodsID);
            return petLevelUpVo;
        }
        set
        {
            if (value == null)
            {
                if (petData == null)
                {
                    petLevelUpVo = null;
                }
                else
                {
                    petLevelUpVo = global::PetLevelUpVO.GetLevelUpInfoByLevel(petData.Forge_level, petData.GoodsID);
                }
            }
            else
            {
                petLevelUpVo = value;
            }

        }
    }

    /// <summary>
    /// Level-up config for Forge_level + 1. It holds the costs the level-up button checks and the
    /// next values the level tab shows; LoadPetLevelInfo and RefreshPetLevelUI treat null as the
    /// top level.
    /// </summary>
    private PetLevelUpVO NextPetLevelUpVO
    {
        get
        {
            if (petData == null)
                return null;
            if (nextPetLevelUpVo == null)
                nextPetLevelUpVo = global::PetLevelUpVO.GetLevelUpInfoByLevel(petData.Forge_level + 1, petData.GoodsID);
            return nextPetLevelUpVo;
        }
        set
        {
            if (value == null)
            {
                if (petData == null)
                {
                    nextPetLevelUpVo = null;
                }
                else
                {
                    nextPetLevelUpVo = global::PetLevelUpVO.GetLevelUpInfoByLevel(
                        petData.Forge_level + 1, petData.GoodsID);
                }
            }
            else
            {
                nextPetLevelUpVo = value;
            }
        }
    }

    /// <summary>
    /// Goods config for the pet. RefreshPetStarUI takes goodsVO.ID from it to find the next star
    /// config.
    /// </summary>
    public GoodVO goodsVO
    {
        get
        {
            if (petData == null)
                return null;
            if (goodVo == null)
                goodVo = ConfigVO<GoodVO>.Instance.GetData(petData.GoodsID);
            return goodVo;
        }
        set
        {
            if (value == null)
            {
                if (petData == null)
                {
                    goodVo = null;
                }
                else
                {
                    goodVo = ConfigVO<GoodVO>.Instance.GetData(petData.GoodsID);
                }
            }
            else
            {
                goodVo = value;
            }
        }
    }

    private int curSelectTag = -1;

    public int CurSelectTag
    {
        get { return curSelectTag; }
        set { curSelectTag = value; }
    }

    /// <summary>
    /// Skill tags 1–4 not yet unlocked at the current star. LoadPetSkillInfo replaces the list and
    /// removes each tag the star activates, and SpawnSkillItem and SpawnShowHuSkillItem mark items
    /// for tags still in it as not activated.
    /// </summary>
    public List<int> needAddTag = new List<int>() { 1, 2, 3, 4 };

    /// <summary>
    /// Maps a skill tag to its skill for the property and star tabs. RefreshPropertyUI puts tags up
    /// to 2 in the combat grid and tags above 2 in the guardian grid.
    /// </summary>
    private DictionaryView<int, PetMagicComplex> skillDir = new DictionaryView<int, PetMagicComplex>();

    /// <summary>
    /// Maps a skill tag to the skill record looked up for the current star. It is filled alongside
    /// skillDir and cleared with it.
    /// </summary>
    private DictionaryView<int, MagicInfoVO> nextSkillDir = new DictionaryView<int, MagicInfoVO>();

    /// <summary>
    /// Level tab rows, stored as left text → right text. The left text is the key, so two rows with
    /// identical left text would make Dictionary.Add throw.
    /// </summary>
    private Dictionary<string, string> petLevelDir = new Dictionary<string, string>();

    /// <summary>
    /// Maps a property field name to its values for the property tab: one number, or two for a
    /// min–max range. LoadPetLevelInfo and OpenShengXingSuccess also use its keys to skip star
    /// properties already shown as base properties.
    /// </summary>
    private AldaRix.Common.DictionaryView<string, List<float>> basicPropDir = new AldaRix.Common.DictionaryView<string, List<float>>();
    /// <summary>
    /// Maps a field to [current value, increase at next star] for the pet's own properties;
    /// LoadPetStarInfo builds it.
    /// </summary>
    private AldaRix.Common.DictionaryView<string, List<float>> starBasicProperty = new AldaRix.Common.DictionaryView<string, List<float>>();

    /// <summary>
    /// Maps a field to [current value, increase at next star] for the bonuses the pet gives the
    /// player. The increase is 0 when there is no next-star data.
    /// </summary>
    private AldaRix.Common.DictionaryView<string, List<float>> playerAddProperty = new AldaRix.Common.DictionaryView<string, List<float>>();

    /// <summary>
    /// Skills (tag → record) that the next star adds under a tag the current star lacks. They are
    /// shown in the star tab and handed to the success window by OpenShengXingSuccess.
    /// </summary>
    private AldaRix.Common.DictionaryView<int, MagicInfoVO> changMagics = new DictionaryView<int, MagicInfoVO>();//改变的magic
    private AldaRix.Common.DictionaryView<int, MagicInfoVO> curMagics = new DictionaryView<int, MagicInfoVO>();//改变的magic
    private AldaRix.Common.DictionaryView<int, MagicInfoVO> nextMagics = new DictionaryView<int, MagicInfoVO>();//改变的magic

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_PetCommon;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// If the window is already open, it is first closed without its tween, so Reset empties the
    /// tab tables. LoadStaticInfo uses Add and would throw on keys left over from the previous
    /// opening.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            IsPlayTween = false;
            Close();
            IsPlayTween = true;
        }
        SelroRelManager.GetInstance().AddUI(this);
        m_bIsOpen = true;
        // This open skips SelroRel._Open, which is where a window registers its server messages;
        // Close drops them again.
        AddListenerToGameEventComMangerPtr();
        // Loading, showing and then filling the tab tables happen in this order. LoadStaticInfo
        // stores the panel fields that GetComponent assigns, so it relies on those lookups having
        // run.
        LoadUIByPath(UIConst.UI_JINGLING_COMMON_PATH);
        OpenForm();
        LoadStaticInfo();
    }

    /// <summary>
    /// After the base setup, every named node is looked up and the button handlers are attached.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        GetComponent();
    }

    /// <summary>
    /// The right anchor is adjusted 0.3 s later, and only while the window's panel is active and
    /// enabled.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        RefreshStaticUI();
		if (aTmUIPanel != null && aTmUIPanel.isActiveAndEnabled)
        {
			StartCoroutine(DelayRefreshRightPanel(), "PetCommonUI.DelayRefreshRightPanel", false);
        }
    }

    /// <summary>
    /// Reset runs before the base close, so the tab tables are already empty when the window is
    /// opened again.
    /// </summary>
    public override void Close()
    {
        Reset();
        base.Close();
    }

    //------------------------------------------
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        // Nothing to do until a tab has been chosen and a step requested.
        if (curOpenPanel < 0 || petUIState == PetUIState.None)
            return;

        switch (petUIState)
        {
            case PetUIState.LoadData:
                // With keys 0–3, this count check makes sure curOpenPanel has an entry. If the
                // tab's panel was hidden in the meantime, the pipeline stops instead of loading
                // into it.
                if (panelDir != null && panelDir.Count > curOpenPanel)
                {
                    GameObject go = panelDir[curOpenPanel];
                    if (go != null && go.activeSelf)
                    {
                        // Load and refresh run on separate Update calls. The refresh reads what
                        // the load stored (for example basicPropDir or petLevelDir), so the two
                        // must stay in this order.
                        loadDir[curOpenPanel]();
                        petUIState = PetUIState.RefreshUI;
                    }
                    else
                    {
                        petUIState = PetUIState.None;
                    }
                }
                break;
            case PetUIState.RefreshUI:
                if (panelDir != null && panelDir.Count > curOpenPanel)
                {
                    // Second step: the panel is checked again before its rows are built, since a
                    // tab change between the two calls can hide it.
                    GameObject go = panelDir[curOpenPanel];
                    if (go != null && go.activeSelf)
                    {
                        refreshDir[curOpenPanel]();
                        petUIState = PetUIState.Over;
                    }
                    else
                    {
                        petUIState = PetUIState.None;
                    }

                }
                break;
            // Over lasts one Update call before returning to None.
            case PetUIState.Over:
                petUIState = PetUIState.None;
                break;
        }
    }

    /// <summary>
    /// Waits 0.3 s, then switches to the normal layout if the main pet window is open, and in that
    /// case refreshes the right-hand panel and moves it to x = 421. It only ever sets isNormal to
    /// true.
    /// </summary>
    IEnumerator DelayRefreshRightPanel()
    {
		yield return new WaitForSeconds(0.3f);
		PetFightUILogic fiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_JingLin_Main) as PetFightUILogic;
		if (fiLogic != null && fiLogic.isOpen()) {
			isNormal = true;
		}

		if (m_RightAnchor.GetComponent<UIPanel>() != null && isNormal) {
			m_RightAnchor.GetComponent<UIPanel>().Refresh();
			m_RightAnchor.transform.localPosition = new Vector3(421, 0, 0);
		}
    }

    /// <summary>
    /// Resets the pipeline and fills the tab tables under keys 0–3: panel, init, load, refresh and
    /// clean actions. Keys that are already present make Add throw, which is why Open closes an
    /// open window first and Close clears the tables.
    /// </summary>
    private void LoadStaticInfo()
    {
        petUIState = PetUIState.None;
        curOpenPanel = -1;

        if (panelDir == null)
            panelDir = new Dictionary<int, GameObject>();
        // The key order 0 properties, 1 level-up, 2 star-up, 3 awakening is the tab index used
        // everywhere else in the class.
        panelDir.Add(0, m_ShuXingPanel);
        panelDir.Add(1, m_LevelUpPanel);
        panelDir.Add(2, m_ShengXingPanel);
        panelDir.Add(3, m_JueXingPanel);

        if (initDir == null)
            initDir = new Dictionary<int, System.Action>();
        initDir.Add(0, InitPropertyUI);
        initDir.Add(1, InitPetLevelUI);
        initDir.Add(2, InitPetStarUI);
        initDir.Add(3, InitPetAwakenUI);

        if (loadDir == null)
            loadDir = new Dictionary<int, System.Action>();
        loadDir.Add(0, LoadPropertyStaticInfo);
        loadDir.Add(1, LoadPetLevelInfo);
        loadDir.Add(2, LoadPetStarInfo);
        loadDir.Add(3, LoadPetAwakenInfo);

        if (refreshDir == null)
            refreshDir = new Dictionary<int, System.Action>();
        refreshDir.Add(0, RefreshPropertyUI);
        refreshDir.Add(1, RefreshPetLevelUI);
        refreshDir.Add(2, RefreshPetStarUI);
        refreshDir.Add(3, RefreshPetAwakenUI);

        if (cleanDir == null)
            cleanDir = new Dictionary<int, System.Action>();
        cleanDir.Add(0, ClearPropertyUI);
        cleanDir.Add(1, ClearPetLevelUI);
        cleanDir.Add(2, ClearPetStarUI);
        cleanDir.Add(3, ClearPetAwakenUI);
    }

    /// <summary>
    /// Restarts the stretch tween on the right side from its first frame with no delay, so every
    /// tab change animates the same way.
    /// </summary>
    private void PlayStrech()
    {
        TweenPanelStretch ts = m_RightParent.GetComponent<TweenPanelStretch>();
        if (ts != null)
        {
            ts.delay = 0;
            ts.ResetToBeginning();
            ts.PlayForward();
        }
    }

    /// <summary>
    /// Finds every named node, mostly under its own tab panel, and attaches the button handlers;
    /// InitializeComponent runs it once per load.
    /// </summary>
    private void GetComponent()
    {
        m_Others = GetGameObject(Others);
        m_RightAnchor = GetGameObject(RightAnchor);
        m_RightParent = GetGameObject(RightParent);
        m_ShuXingBtn = GetGameObject(ShuXingBtn);
        m_ShengJiBtn = GetGameObject(ShengJiBtn);
        m_ShengXingBtn = GetGameObject(ShengXingBtn);
        m_ShuXingPanel = GetGameObject(ShuXingPanel);

        m_JueXingBtn = GetGameObject(JueXingBtn);

        m_JueXingPanel = GetGameObject(JueXingPanel);
        m_LevelUpPanel = GetGameObject(LevelUpPanel);
        m_JueXingLeft = GetGameObject(JueXingLeft);
        m_LeftBgCircle = GetGameObject(LeftBgCircle);
        m_JueXingEffect = GetGameObject(n_JueXingEffect);
        m_SelectSprite = GetGameObject(SelectSprite);

        m_ShengXingPanel = GetGameObject(ShengXingPanel);
        m_GradeUpSuccess = GetGameObject(GradeUpSuccess);
        

        m_AwakenNowIcon = GetSprite(AwakenNowIcon);

        // Lookups from here on pass their tab panel as the search root, so the same node name can
        // exist in more than one tab.
        m_PetShowItemTmp = GetGameObject(PetShowItemTmp, m_ShuXingPanel);
        m_JiBanGrid = GetGrid(JiBanGrid, m_ShuXingPanel);
        m_PetJiBan = GetGameObject(PetJiBan, m_ShuXingPanel);
        m_combatvalue = GetLabel(combatvalue, m_ShuXingPanel);
        m_LevelValue = GetLabel(LevelValue, m_ShuXingPanel);
        m_Stars = GetGameObject(Stars, m_ShuXingPanel);
        m_BasicPropertyItem = GetGameObject(BasicPropertyItem, m_ShuXingPanel);
        m_PetSkillItem = GetGameObject(PetSkillItem, m_ShuXingPanel);
        m_ShuXingGrid = GetGrid(ShuXingGrid, m_ShuXingPanel);
        m_PlayerGrid = GetGrid(PlayerGrid, m_ShuXingPanel);
        m_PlayerPropertyItem = GetGameObject(PlayerPropertyItem, m_ShuXingPanel);
        m_CombatGrid = GetGrid(CombatGrid, m_ShuXingPanel);
        m_ShouHuGrid = GetGrid(ShouHuGrid, m_ShuXingPanel);
        m_ShuXingOther = GetGameObject(ShuXingOther, m_ShuXingPanel);

        m_PlayerProperty = GetGameObject(PlayerProperty, m_ShuXingPanel);
        m_ShouHuSkill = GetGameObject(ShouHuSkill, m_ShuXingPanel);
        m_CombatSkill = GetGameObject(CombatSkill, m_ShuXingPanel);
        m_ZiZhiDes = GetLabel(ZiZhiDes, m_ShuXingPanel);

        //升级界面
        m_LevelEffect = GetGameObject(LevelEffect, m_LevelUpPanel);
        m_LevelUpBtn = GetTMButton(LevelUpBtn, m_LevelUpPanel);
        m_goldValue = GetLabel(goldValue, m_LevelUpPanel);

        m_PropertyItem = GetGameObject(PropertyItem, m_LevelUpPanel);
        m_LevelCostGrid = GetGrid(LevelCostGrid, m_LevelUpPanel);

        m_LevelItemGrid = GetGrid(LevelItemGrid, m_LevelUpPanel);
        m_LevelAll = GetGameObject(LevelAll, m_LevelUpPanel);
        m_NotLevelAll = GetGameObject(NotLevelAll, m_LevelUpPanel);

        m_LevelUpOther = GetGameObject(LevelUpOther, m_LevelUpPanel);
        m_NotLevelDowns = GetGameObject(NotLevelDowns, m_LevelUpPanel);
        m_LevelAllDowns = GetGameObject(LevelAllDowns, m_LevelUpPanel);
        m_LevelUpCost = GetGameObject(LevelUpCost, m_LevelUpPanel);

        m_PetLevelLeft = GetLabel(PetLevelLeft, m_LevelUpPanel);
        m_PetLevelRight = GetLabel(PetLevelRight, m_LevelUpPanel);
        m_lingJingValue = GetLabel(lingJingValue, m_LevelUpPanel);
        m_PetLevelParent = GetGameObject(PetLevelParent, m_LevelUpPanel);
        m_MaxLevel = GetLabel(MaxLevel, m_LevelUpPanel);

		// Level-up click. It does nothing while a request is pending, then checks the next level's
		// item costs, then LevelLingJingCost, then CostJinBi, and sends the request only when all
		// are met. Each shortfall opens the matching guide window and stops there.
		m_LevelUpBtn.MouseLeftButtonUp = s => {
			if (isLevelUp) return;
			if (! string.IsNullOrEmpty(NextPetLevelUpVO.LevelUpCost)) {
				// LevelUpCost is parsed as id,count pairs separated by |. For "1001,5|1002,3" with
				// four of item 1001 owned, the first pair fails and the guide opens for 1001
				// without looking at 1002.
				Dictionary<int, int> goodsDic = UIHelper.GetSplitDic(NextPetLevelUpVO.LevelUpCost, '|', ',');
				if (goodsDic != null && goodsDic.Count > 0) {
					foreach (KeyValuePair<int, int> item in goodsDic) {
						int goodLevelId = item.Key;
						int needCount = item.Value;
						int totalCount = GoodsManager.GetTotalGoodsCountByID(goodLevelId);
						if (totalCount < needCount) {
							// The goods id is cast to a guide type, so the guide shown is the one
							// keyed by that item id.
							Super.ShowGuideWindow((BaodianUILogic.GuideType)goodLevelId, (w, e) => {
								CloseByOpenBaoDian();
								CloseByPublicUI();
							});
							return;
						}
					}
				}
			}
			// LevelLingJingCost is tested before CostJinBi, so when both are short only the
			// LevelLingJingCost hint and guide appear.
			if (NextPetLevelUpVO.LevelLingJingCost > Global.Data.roleData.FairyLingJingMoney) {
				Super.HintMainText(TMUITool.GetStringByLocalization("STR_PET_LEVELUP_LOSELINGJING"));
				Super.ShowGuideWindow(BaodianUILogic.GuideType.LingJing, (w, e) => {
					CloseByOpenBaoDian();
					CloseByPublicUI();
				});
			} else if (NextPetLevelUpVO.CostJinBi > Global.Data.roleData.Money1) {
				Super.HintMainText(TMUITool.GetStringByLocalization("STR_PET_LEVELUP_LOSEGOLD"));
				Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi, (w, e) => {
					CloseByOpenBaoDian();
					CloseByPublicUI();
				});
			} else {
				RequestShengJi();
			}
		};

        m_itemNum = GetLabel(itemNum, m_ShengXingPanel);
        m_ShengXingStars = GetGameObject(ShengXingStars, m_ShengXingPanel);
        m_StarBasicPropertyItem = GetGameObject(StarBasicPropertyItem, m_ShengXingPanel);
        m_PetStarSkillItem = GetGameObject(PetStarSkillItem, m_ShengXingPanel);
        m_AddStarBtn = GetGameObject(AddStarBtn, m_ShengXingPanel);
        m_ItemSlider = GetSlider(ItemSlider, m_ShengXingPanel);

        m_StarBasicPropertyGrid = GetGrid(StarBasicPropertyGrid, m_ShengXingPanel);

        m_SkillGrid = GetGrid(SkillGrid, m_ShengXingPanel);
        m_StarUpBtn = GetTMButton(StarUpBtn, m_ShengXingPanel);
        m_LeftParent = GetGameObject(LeftParent, m_ShengXingPanel);
        m_NotStarUpAll = GetGameObject(NotStarUpAll, m_ShengXingPanel);
        m_StarUpAll = GetGameObject(StarUpAll, m_ShengXingPanel);
        m_StarShouHuGrid = GetGrid(StarShouHuGrid, m_ShengXingPanel);
        m_StarCombatGrid = GetGrid(StarCombatGrid, m_ShengXingPanel);
        m_ShengXingOther = GetGameObject(ShengXingOther, m_ShengXingPanel);
        m_ItemGet = GetGameObject(ItemGet, m_ShengXingPanel);
        m_StarUpAllDown = GetGameObject(StarUpAllDown, m_ShengXingPanel);


        m_PlayerPropertyGrid = GetGrid(PlayerPropertyGrid, m_ShengXingPanel);
        m_ItemSliderCommon = GetSlider(ItemSliderCommon, m_ShengXingPanel);
        m_StarPlayerProperty = GetGameObject(StarPlayerProperty, m_ShengXingPanel);

        m_SkillUp = GetGameObject(SkillUp, m_ShengXingPanel);


        m_AddStarItem = GetGameObject(AddStarItem, m_ShengXingPanel);
        m_SkillGridAddItem = GetGrid(SkillGridAddItem, m_ShengXingPanel);

        //小提示
        m_AboutTip = GetTMButton(AboutTip, m_ShengXingPanel);
        m_EffectTips = GetGameObject(EffectTips, m_ShengXingPanel);
        m_BakClose = GetGameObject(BakClose, m_ShengXingPanel);
        m_PropertyStaticSkill = GetLabel(PropertyStaticSkill, m_ShengXingPanel);
        m_EffectItem = GetGameObject(EffectItem, m_ShengXingPanel);
        m_EffectGrid = GetGrid(EffectGrid, m_ShengXingPanel);
        m_StarLeftLab = GetLabel(StarLeftLab, m_ShengXingPanel);
        m_StarRightLab = GetLabel(StarRightLab, m_ShengXingPanel);
        m_TopShengXing = GetGameObject(TopShengXing, m_ShengXingPanel);


        // Tapping the backdrop hides the star effect tips that m_AboutTip opens.
        UIEventListener.Get(m_BakClose).onClick = (GameObject s) =>
        {
            m_EffectTips.SetActive(false);
        };


        // Star-up click. A missing material (a positive id from StarUpNeedGoodsId) opens that
        // item's guide and stops; a missing next-star config shows the top-star hint. Otherwise
        // the star effect plays, and the request is sent 0.7 s later so the effect is seen first.
        m_StarUpBtn.MouseLeftButtonUp = s =>
                                        {
                                            PetStarVO starVO = PetStarVO.GetVOBylevelAndId(petData.GoodsID,
                                                                                           petData.AppendPropLev + 1);
                                            int needGoodsId = PetDataController.StarUpNeedGoodsId(petData);
                                            if (needGoodsId > 0)
                                            {
                                                Super.HintMainText(TMUITool.GetStringByLocalization("STR_PET_LEVELUP_LOSEGOOD"));
                                                Super.ShowGuideWindow((BaodianUILogic.GuideType)needGoodsId);
                                                return;
                                            }

                                            if (starVO == null)
                                            {
                                                Super.HintMainText(TMUITool.GetStringByLocalization("STR_PET_LEVELUP_LEVELMAX"));
                                                return;
                                            }
                                            else
                                            {
                                                RefreshStarUpEffect();
                                                UIHelper.DelayInvoke(0.7f, (s1, e) =>
                                                {
                                                    // petData is read when the delay fires, so the
                                                    // request goes out for whichever pet is shown at
                                                    // that moment.
                                                    GameInstance.Game.SendRequestShengXing(-1, 0, petData.Id);
                                                });
                                            }
                                        };

        // Shows the tips and rebuilds their rows each time they are opened, so they match the
        // pet's current star.
        m_AboutTip.MouseLeftButtonUp = s =>
                                       {
                                           m_EffectTips.SetActive(true);
                                           RefreshEffectTips();
                                       };

        // The list order matches tab indices 0–3, the same indices ChangePanel uses.
        tabList.Add(m_ShuXingBtn);
        tabList.Add(m_ShengJiBtn);
        tabList.Add(m_ShengXingBtn);
        tabList.Add(m_JueXingBtn);

        // The scroll reset and the clearing of the saved positions happen before the same-tab
        // check, so clicking the already open property tab still scrolls it back to the top.
        UIEventListener.Get(m_ShuXingBtn).onClick = (s) =>
        {
			// The panel's scroll view goes back to its start before any tab switch.
			m_ShuXingPanel.GetComponent<UIScrollView>().ResetPosition();
			panelLocalPos = Vector3.zero;
			panelAnchorPos = Vector2.zero;
			ChangeTitleLab(0);
            if (curOpenPanel == 0)
                return;
            TMTools.PlaySoundAudio(42);
            ChangePanel(0);
            PlayStrech();
        };

        // Clicking the open tab again only restyles the titles; ChangePanel would return early
        // anyway for the same index.
        UIEventListener.Get(m_ShengJiBtn).onClick = (s) =>
        {
            ChangeTitleLab(1);
            if (curOpenPanel == 1)
                return;
            TMTools.PlaySoundAudio(42);
            ChangePanel(1);
            PlayStrech();
        };

        UIEventListener.Get(m_ShengXingBtn).onClick = (s) =>
        {
            ChangeTitleLab(2);
            if (curOpenPanel == 2)
                return;
            TMTools.PlaySoundAudio(42);
            ChangePanel(2);
            PlayStrech();
        };

        UIEventListener.Get(m_JueXingBtn).onClick = (s) =>
        {
            // If function 377 is forbidden, a system-closed hint is shown. Otherwise the tab opens
            // only when the awakening feature is unlocked; with a locked feature this handler does
            // nothing further.
            bool isOpen = GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.SpiritWake, true, false);
            bool isFor = Global.IsForbidFun(377);
            if (!isFor)
            {
                if (isOpen)
                {
                    ChangeTitleLab(3);
                    if (curOpenPanel == 3)
                        return;
                    TMTools.PlaySoundAudio(42);
                    ChangePanel(3);
                    PlayStrech();
                }
            }
            else
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_SYSTEMOPEN"));
            }
        };

        m_AwakenBtn = GetTMButton(n_AwakenBtn, m_JueXingPanel);
        m_AwakenBtnLabel = GetLabel(n_AwakenBtnLabel, m_JueXingPanel);

        m_AwakenSkill = GetLabel(n_AwakenSkill, m_JueXingPanel);
        m_AwakenProperty = GetLabel(n_AwakenProperty, m_JueXingPanel);
        m_AwakenCost = GetLabel(n_AwakenCost, m_JueXingPanel);
        m_MaxFinishLabel = GetLabel(n_MaxFinishLabel, m_JueXingPanel);

        m_TipLabel = GetLabel(n_TipLabel, m_JueXingPanel);

        m_JueXingOther = GetGameObject(n_JueXingOther, m_JueXingPanel);
        m_PetAwakenSkillItem = GetGameObject(n_PetAwakenSkillItem, m_JueXingPanel);
        m_Attribute = GetGameObject(n_Attribute, m_JueXingPanel);
        m_AwakenNowTitle = GetGameObject(n_AwakenNowTitle, m_JueXingPanel);
        m_SkillTxPos = GetGameObject(n_SkillTxPos,m_JueXingPanel);
        m_AwakenNowAttribute = GetGameObject(n_AwakenNowAttribute, m_JueXingPanel);
        m_AwakenCircle = GetGameObject(n_AwakenCircle, m_JueXingPanel);
        m_AwakenCircleItem = GetGameObject(n_AwakenCircleItem, m_JueXingPanel);
        m_SuccessEffect = GetGameObject(n_SuccessEffect, m_JueXingPanel);
        m_LeftIconPoint = GetGameObject(n_LeftIconPoint, m_JueXingPanel);

        m_AwakenAttributeGrid = GetGrid(n_AwakenAttributeGrid, m_JueXingPanel);
        m_AwakenSkillGrid = GetGrid(n_AwakenSkillGrid, m_JueXingPanel);
        m_CostGrid = GetGrid(n_CostGrid, m_JueXingPanel);
        m_AwakenCurrencyGrid = GetGrid(n_AwakenCurrencyGrid, m_JueXingPanel);
        m_AwakenNowGrid = GetGrid(n_AwakenNowGrid, m_JueXingPanel);
        m_AwakenNowRate = GetLabel(n_AwakenNowRate, m_JueXingPanel);

        // Awaken and unseal share one button. OnAwakenBtnClick decides which request to send from
        // the pet's awaken state.
        m_AwakenBtn.MouseLeftButtonUp = OnAwakenBtnClick;

    }

    /// <summary>
    /// Plays the skill-up effect on the index-th item of the awakening skill grid. The effect node
    /// moves under that item's name label with a reset transform, is shown and animated, and after
    /// 1 s is hidden and moved back under m_AwakenSkill. An index outside the grid only hides the
    /// effect, so -1 switches it off.
    /// </summary>
    private void SetSkillUpTx(int index)
    {
        if (index < 0 || index >= m_AwakenSkillGrid.transform.childCount)
        {
            if (m_SkillTxPos != null && m_SkillTxPos.activeSelf)
            {
                m_SkillTxPos.SetActive(false);
            }
            return;
        }
        // The child must carry a PetSkillItem with a name label, or nothing is shown.
        Transform child = m_AwakenSkillGrid.transform.GetChild(index);
        if (child != null && child.GetComponent<PetSkillItem>() != null)
        {
            UILabel nameLabel = child.GetComponent<PetSkillItem>().skillName;
            if (nameLabel != null)
            {
                m_SkillTxPos.transform.parent = nameLabel.transform;
                m_SkillTxPos.transform.localPosition = Vector3.zero;
                m_SkillTxPos.transform.localEulerAngles = Vector3.zero;
                m_SkillTxPos.transform.localScale = Vector3.one;

                if (m_SkillTxPos != null)
                {
                    if (m_SkillTxPos.gameObject.activeSelf)
                    {
                        m_SkillTxPos.gameObject.SetActive(false);
                    }
                    if (index >= 0)
                    {
                        // The effect's widgets are added to the overlay render queue before it is
                        // shown on top of the skill item.
                        Global.AddTMUIRenderWidgets(m_SkillTxPos.gameObject, TMUIRendererQueue.Overlay);
                        m_SkillTxPos.gameObject.SetActive(true);
                        ShowHideTool.SetObjEnable(m_SkillTxPos.gameObject, true, false);
                        Animation anim = m_SkillTxPos.GetComponentInChildren<Animation>();
                        if (anim != null)
                        {
                            anim.enabled = true;
                            anim.Play();
                        }
                        // Moving the node back under m_AwakenSkill afterwards means the next call
                        // starts from a known parent, whatever grid item it was attached to.
                        UIHelper.DelayInvoke(1, (e, s) =>
                        {
                            if (m_SkillTxPos != null)
                            {
                                m_SkillTxPos.gameObject.SetActive(false);
                                m_SkillTxPos.transform.parent = m_AwakenSkill.transform;
                                m_SkillTxPos.transform.localPosition = Vector3.zero;
                                m_SkillTxPos.transform.localEulerAngles = Vector3.zero;
                                m_SkillTxPos.transform.localScale = Vector3.one;
                            }
                        });
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the star effect tips: one row per entry of the pet's star list except level 0. Each
    /// row describes what that star adds compared with the entry before it, and is recorded under
    /// its star level for RefreshStarUpEffect.
    /// </summary>
    private void RefreshEffectTips()
    {
        effectTipsDir.Clear();
        m_EffectGrid.ClearListBox();
        ListView<PetStarVO> listStar = PetStarVO.GetPetStarListById(petVO.StarID);
        if (listStar != null && listStar.Count > 0)
        {
			for (int i = 0; i < listStar.Count; i++) {
				Dictionary<int, int> curDic = PetStarVO.GetAddPetSkill(listStar [i]);
				if (listStar [i].StarLevel == 0)
					continue;
				// The entry before i is taken as the previous star, so the list is expected to be
				// ordered by star level with level 0 first.
				Dictionary<int, int> lastDic = PetStarVO.GetAddPetSkill(listStar [i - 1]);

				// Only the first changed or new skill tag, in the dictionary's enumeration order,
				// is shown. With previous {1:500} and current {1:501, 2:600}, if tag 1 comes first
				// the row gets nowCode 501 and lastCode 500 (an upgrade). A tag absent before
				// gives lastCode -1 (an unlock).
				int nowCode = -1;
				int lastCode = -1;
				// 技能这里暂时只显示第一个，应该需求也只需要第一个成长技能
				foreach (KeyValuePair<int, int> pair in curDic) {
					if (lastDic.ContainsKey(pair.Key)) {
						if (lastDic [pair.Key] != pair.Value) {
							nowCode = pair.Value;
							lastCode = lastDic [pair.Key];
							break;
						}
					} else {
						nowCode = pair.Value;
						lastCode = -1;
						break;
					}
				}

				GameObject go = SpawnStarEffectTip(listStar [i], nowCode, lastCode);

				// For a repeated star level the table keeps its first row; the extra row still
				// stays in the grid.
				if (!effectTipsDir.ContainsKey(listStar [i].StarLevel))
					effectTipsDir.Add(listStar [i].StarLevel, go);
			}

			GameObject tGo = m_EffectGrid.transform.parent.gameObject;
            if (tGo != null)
                tGo.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
        }
    }

    /// <summary>
    /// Plays the activation sound and replays the Effect node on the tip row for the next star
    /// (AppendPropLev + 1). Switching the node off and on restarts it even when it is already
    /// visible. Nothing replays when the tips were never built, no pet is set, or the pet is at
    /// PetStarVO.MaxStarLevel.
    /// </summary>
    private void RefreshStarUpEffect()
    {
        RalroTiaManager.Instance.PlaySound("HUD_Skill_Activation");
        if (effectTipsDir == null || effectTipsDir.Count <= 0)
            return;

        if (petData == null)
            return;

        if (petData.AppendPropLev >= PetStarVO.MaxStarLevel)
        {
            return;
        }
        int level = petData.AppendPropLev + 1;
        if (effectTipsDir.ContainsKey(level))
        {
            GameObject tGo = effectTipsDir[level];
            GameObject effectGo = GetGameObject("Effect", tGo);
            if (effectGo != null)
            {
                effectGo.SetActive(false);
                effectGo.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Builds one tip row for a star level and returns it, or null for a null config. Reached
    /// levels (StarLevel ≤ AppendPropLev) get white text, the normal icon and a [8dacc8] colour
    /// wrap; unreached ones get grey text and the icon name with Black appended.
    /// </summary>
    private GameObject SpawnStarEffectTip(PetStarVO starVo, int magicCode = -1, int lastMagicCode = -1)
    {
        if (starVo == null)
            return null;
        // Rows are instantiated from the m_EffectItem template and added to m_EffectGrid before
        // their labels are filled.
        GameObject go = UnityEngine.Object.Instantiate(m_EffectItem, Vector3.zero, Quaternion.identity) as GameObject;
        go.SetActive(true);
        bool isNow = starVo.StarLevel <= petData.AppendPropLev;
        m_EffectGrid.AddChild(go.transform);

        UISprite Bg = GetSprite("skillicon", go);
        UILabel starLabel = GetLabel("LblCurrentContent", go);
        UILabel levelLabel = GetLabel("skillName", go);
        UISlider starSlider = GetSlider("Slider", go);

        starLabel.color = isNow ? Color.white : new Color(142.0f / 255.0f, 142.0f / 255.0f, 143.0f / 255.0f);

        Bg.enabled = !string.IsNullOrEmpty(starVo.Icon);

        Bg.spriteName = isNow ? starVo.Icon : starVo.Icon + "Black";
        levelLabel.text = string.Format("X{0}", starVo.StarLevel);

        if (starSlider != null)
        {
            // The slider shows the level as a fraction of the top star: star 3 with a MaxStarLevel
            // of 6 gives 0.5.
            starSlider.value = (starVo.StarLevel * 1.0f) / PetStarVO.MaxStarLevel;
            starSlider.transform.GetChild(1).GetComponent<UISprite>().spriteName = isNow ? "JingLing_StarLittle01" : "JingLing_StarLittle01Black";
        }

        string str = string.Empty;
        if (isNow)
            str += "[8dacc8]";

        // magicCode below 0 means no skill text. lastMagicCode above 0 writes the upgrade text
        // (old name, new name); otherwise the unlock text is written with the new name.
        if (magicCode >= 0)
        {
            MagicInfoVO magic = ConfigVO<MagicInfoVO>.Instance.GetData(magicCode);
            if (magic != null)
            {
                if (lastMagicCode > 0)
                {
                    //主动技能提升
                    MagicInfoVO lastMagic = ConfigVO<MagicInfoVO>.Instance.GetData(lastMagicCode);
                    if (lastMagic != null)
                    {
                        str += string.Format(TMUITool.GetStringByLocalization("STR_PET_SKILLUP_UPDATE"), lastMagic.Name, magic.Name);
                    }
                }
                else
                {
                    //装备技能栏位
                    str += string.Format(TMUITool.GetStringByLocalization("STR_PET_SKILLUP_UNLOCK"), magic.Name);
                }
            }
        }

        //属性提升
        PetStarVO lastStarVO = PetStarVO.GetLastStarVo(starVo);
        // Property part: zDuans holds the field names this star adds. Without a previous star
        // every field is listed; otherwise only fields the previous star did not have. Type 1
        // fields show the raw value and others value × 100 as a percent, so 0.05 becomes +5%.
        string[] zDuans = null;
        Dictionary<string, float> dic = PetStarVO.GetAddProperty(starVo);
        if (dic != null)
        {
            zDuans = new string[dic.Count];
            if (dic != null && dic.Count > 0)
            {
                dic.Keys.CopyTo(zDuans, 0);
            }
        }

        // When skill text is already present, a comma separates it from the property text.
        if (lastStarVO == null)
        {
            if (dic != null && dic.Count > 0)
            {
                if (!string.IsNullOrEmpty(str))
                    str += ",";
                if (zDuans != null && zDuans.Length > 0)
                {
                    for (int i = 0; i < zDuans.Length; i++)
                    {
                        if (i == 0)
                        {
                            if (string.IsNullOrEmpty(str))
                            {
                                str += TMUITool.GetStringByLocalization("STR_PET_SKILLUP_ADDATTR");
                            }
                            else
                            {
                                str += " ";
                                str += TMUITool.GetStringByLocalization("STR_PET_SKILLUP_ADDATTR");
                            }
                        }

                        if (i > 0) str += ",";
                        str += RoleTipVO.GetNameByZiDuan(zDuans[i]);
                        RoleTipVO voRole = RoleTipVO.GetVoByZiDuan(zDuans[i]);
                        if (voRole != null)
                        {
                            if (voRole.Type == 1)
                            {
                                str += " +" + dic[zDuans[i]];
                            }
                            else
                            {
                                str += " +" + dic[zDuans[i]] * 100 + "%";
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // hasShu counts the fields written so far, so the lead-in text appears once and later
            // fields are comma-separated. A field the previous star already had is left out even
            // if its value changed.
            int hasShu = 0;
            Dictionary<string, float> lastDic = PetStarVO.GetAddProperty(lastStarVO);
            if (lastDic != null)
            {
                string[] lastZiduan = new string[lastDic.Count];
                lastDic.Keys.CopyTo(lastZiduan, 0);
            }
            if (zDuans != null && zDuans.Length > 0)
            {
                for (int i = 0; i < zDuans.Length; i++)
                {
                    if (lastDic != null && !lastDic.ContainsKey(zDuans[i]))
                    {
                        if (hasShu == 0)
                        {
                            if (string.IsNullOrEmpty(str))
                            {
                                str += TMUITool.GetStringByLocalization("STR_PET_SKILLUP_ADDATTR");
                            }
                            else
                            {
                                str += string.Empty;
                                str += TMUITool.GetStringByLocalization("STR_PET_SKILLUP_ADDATTR");
                            }
                        }

                        if (hasShu > 0) str += ",";
                        str += RoleTipVO.GetNameByZiDuan(zDuans[i]);
                        RoleTipVO voRole2 = RoleTipVO.GetVoByZiDuan(zDuans[i]);
                        if (dic != null && voRole2 != null)
                        {
                            if (voRole2.Type == 1)
                            {
                                str += " +" + dic[zDuans[i]];
                            }
                            else
                            {
                                str += " +" + dic[zDuans[i]] * 100 + "%";
                            }
                        }
                        hasShu++;
                    }
                }
            }
        }

        // Closes the colour wrap opened for reached levels.
        if (isNow)
            str += "[-]";

        starLabel.text = str;
        return go;
    }

    /// <summary>
    /// Removes the shadow from the selected tab's title (child 1 of each button) and puts it on the
    /// other three.
    /// </summary>
    private void ChangeTitleLab(int index = 0)
    {
        switch (index)
        {
            case 0:
                // Only indices 0–3 are handled; any other value leaves the titles unchanged.
                m_ShuXingBtn.transform.GetChild(1).GetComponent<UILabel>().effectStyle = UILabel.Effect.None;
                m_ShengJiBtn.transform.GetChild(1).GetComponent<UILabel>().effectStyle = UILabel.Effect.Shadow;
                m_ShengXingBtn.transform.GetChild(1).GetComponent<UILabel>().effectStyle = UILabel.Effect.Shadow;
				m_JueXingBtn.transform.GetChild(1).GetComponent<UILabel>().effectStyle = UILabel.Effect.Shadow;
                break;
            case 1:
                m_ShengJiBtn.transform.GetChild(1).GetComponent<UILabel>().effectStyle = UILabel.Effect.None;
                m_ShuXingBtn.transform.GetChild(1).GetComponent<UILabel>().effectStyle = UILabel.Effect.Shadow;
                m_ShengXingBtn.transform.GetChild(1).GetComponent<UILabel>().effectStyle = UILabel.Effect.Shadow;
				m_JueXingBtn.transform.GetChild(1).GetComponent<UILabel>().effectStyle = UILabel.Effect.Shadow;
                break;
            case 2:
                m_ShengXingBtn.transform.GetChild(1).GetComponent<UILabel>().effectStyle = UILabel.Effect.None;
                m_ShengJiBtn.transform.GetChild(1).GetComponent<UILabel>().effectStyle = UILabel.Effect.Shadow;
                m_ShuXingBtn.transform.GetChild(1).GetComponent<UILabel>().effectStyle = UILabel.Effect.Shadow;
				m_JueXingBtn.transform.GetChild(1).GetComponent<UILabel>().effectStyle = UILabel.Effect.Shadow;
                break;
			case 3:
				m_ShengXingBtn.transform.GetChild(1).GetComponent<UILabel>().effectStyle = UILabel.Effect.Shadow;
				m_ShengJiBtn.transform.GetChild(1).GetComponent<UILabel>().effectStyle = UILabel.Effect.Shadow;
				m_ShuXingBtn.transform.GetChild(1).GetComponent<UILabel>().effectStyle = UILabel.Effect.Shadow;
				m_JueXingBtn.transform.GetChild(1).GetComponent<UILabel>().effectStyle = UILabel.Effect.None;
                break;

        }

    }

    private void CloseByOpenBaoDian()
    {
    }
    /// <summary>
    /// 切换选中
    /// </summary>
    /// <param name="curTab"></param>
    private void SwicthTab(GameObject curTab)
    {
        // Moves the selection sprite onto the tab and styles the titles: the selected one flat
        // white, the others a white-to-A8B5C5 gradient. Child 1 of each tab is expected to carry
        // the UILabel.
        m_SelectSprite.transform.localPosition = curTab.transform.localPosition;
        for (int i = 0; i < tabList.Count; i++)
        {
            UILabel fairyLabel = tabList[i].transform.GetChild(1).gameObject.GetComponent<UILabel>();
            if (tabList[i] == curTab)
            {
                fairyLabel.color = TMUITool.HexToColorEx(0xffffff);
                fairyLabel.applyGradient = false;
            }
            else
            {
                fairyLabel.applyGradient = true;
                fairyLabel.color = TMUITool.HexToColorEx(0xffffff);
                fairyLabel.gradientTop = TMUITool.HexToColorEx(0xffffff);
                fairyLabel.gradientBottom = TMUITool.HexToColorEx(0xA8B5C5);
            }
        }
    }
    //升级精灵
    private void RequestShengJi(int type = 0)
    {
        isLevelUp = true;
        GameInstance.Game.SendRequestShengJi(petData.Id, type);
    }
    //------------------
    private void RefreshStaticUI()
    {
    }

    /// <summary>
    /// Empties the tab tables so LoadStaticInfo can add them again on the next Open, and drops the
    /// coroutine handle.
    /// </summary>
    private void Reset()
    {

        panelDir.Clear();
        initDir.Clear();
        loadDir.Clear();
        refreshDir.Clear();
        cleanDir.Clear();

        DelayRefresh = null;
    }
    #region 战斗组合
    /// <summary>
    /// Builds the combination list for the property tab, only in the normal layout. usingPetList
    /// gets the equipped pets' goods ids in equipPet order, and isActivePetZuHe relies on that
    /// order to map an id back to its equipped entry.
    /// </summary>
    private void ShowPetJiBanInfo()
    {
        if (!isNormal)
            return;
        if (usingPetList != null)
        {
            // The list is reused and refilled on every call, so it always mirrors the current
            // equipment.
            usingPetList.Clear();
        }
        else
        {
            usingPetList = new List<int>();
        }
        // The saved scroll position is applied once and then cleared, so later refreshes start
        // from the top.
        m_ShuXingPanel.transform.localPosition = this.panelLocalPos;
        m_ShuXingPanel.GetComponent<UIPanel>().clipOffset = this.panelAnchorPos;
        this.panelLocalPos = Vector3.zero;
        this.panelAnchorPos = Vector2.zero;
        if (Global.Data.equipPet != null && Global.Data.equipPet.Count > 0)
        {
            foreach (GoodsData item in Global.Data.equipPet)
            {
                usingPetList.Add(item.GoodsID);
            }
        }
        if (MainGame._current != null)
        {
            // Stopping the previous build first keeps two coroutines from filling m_JiBanGrid at
            // the same time.
            if (DelayRefresh != null)
            {
                MainGame._current.StopCoroutine(DelayRefresh);
            }
            DelayRefresh = DelayShowZuHeList();
            MainGame._current.StartCoroutine(DelayRefresh);
        }
        // Places the list 213 units below the combat skill block (−227 + 14), which
        // RefreshPropertyUI has already positioned.
        m_PetJiBan.transform.localPosition = new Vector3(204, m_CombatSkill.transform.localPosition.y - 227 + 14, 0);
    }

    /// <summary>
    /// Collects the combination groups that include this pet, yields between them to spread the
    /// work, sorts the rows with SortJiBan and spawns one row each. The grid is cleared at the
    /// start, so a restarted build replaces the rows of a stopped one.
    /// </summary>
    IEnumerator DelayShowZuHeList()
    {
        int index = 0;
        m_JiBanGrid.ClearListBox();

        List<int> jibanIndex = new List<int>();
        ListView<PetZuHeItemData> jibanInfo = new ListView<PetZuHeItemData>();
        AldaRix.Common.ListView<PetGroupPropertyVO> zuHePetList = PetGroupPropertyVO.GetDataList();

        if (zuHePetList != null)
        {
            AldaRix.Common.ListView<PetGroupPropertyVO>.Enumerator iter = zuHePetList.GetEnumerator();
            
            while (iter.MoveNext())
            {
                PetZuHeItemData data = null;
                PetGroupPropertyVO vo = iter.Current;

                // Groups whose NeedPetIdList lacks this pet's goods id are skipped before any
                // wait.
                if (petData == null || (!iter.Current.NeedPetIdList.Contains(petData.GoodsID) || vo == null))
                {
                    continue;
                }

                // index counts the groups added so far. Before handling a matching group, the
                // coroutine waits one frame whenever that count is even, since yielding a plain
                // value waits one frame in Unity.
                if (index%2 == 0)
                {
                    yield return 1;
                }

                // jibanIndex keeps a group from being added twice.
                if (jibanIndex.Contains(iter.Current.ID))
                    continue;
                // A group can give two rows. Its normal form appears while the pet is not
                // awakened, or at any level when IsTogether > 0. Its awakened form appears when it
                // has an awakened name and the pet is awakened.
                if (!string.IsNullOrEmpty(vo.GroupName))
                {
                    //第一个判断进化前的名字
                    if (petData.EquipAwakeLevel <= 0 || (petData.EquipAwakeLevel > 0 && vo.IsTogether > 0))
                    {
                        data = new PetZuHeItemData();
                        data.id = iter.Current.ID;
                        data.isActive = isActivePetZuHe(vo.NeedPetID, 0);
                        data.isAwaken = false;
                        jibanInfo.Add(data);
                    }
                }
                if (!string.IsNullOrEmpty(vo.AwarkGroupName) && petData.EquipAwakeLevel > 0)
                {
                    data = new PetZuHeItemData();
                    data.id = iter.Current.ID;
                    data.isActive = isActivePetZuHe(vo.NeedPetID, 1);
                    data.isAwaken = true;
                    jibanInfo.Add(data);
                }

                if (!jibanIndex.Contains(iter.Current.ID))
                {
                    jibanIndex.Add(iter.Current.ID);
                }
                index++;
            }
        }

        // Sorting happens after all groups are collected, so the order does not depend on how the
        // waits split the work.
        jibanInfo.Sort(SortJiBan);
        for (int i = 0; i < jibanInfo.Count; i++)
        {
            PetZuHeItemData idata = jibanInfo[i];
            SpawnPetShowItem(idata);
        }

        m_JiBanGrid.Reposition();
    }

    /// <summary>
    /// Active rows come first, then normal before awakened, then ascending id. An inactive normal
    /// row 3 sorts after an active awakened row 9, and among two active normal rows id 2 comes
    /// before id 5.
    /// </summary>
    public int SortJiBan(PetZuHeItemData a, PetZuHeItemData b)
    {
        if (a.isActive && !b.isActive)
        {
            return -1;
        }
        if (!a.isActive && b.isActive)
        {
            return 1;
        }
        if (a.isAwaken && !b.isAwaken)
        {
            return 1;
        }

        if (!a.isAwaken && b.isAwaken)
        {
            return -1;
        }

        if (a.id != b.id)
        {
            // Returns 0 only for the same id, so the sort treats equal rows as ties.
            return a.id <= b.id ? -1 : 1;
        }
        return 0;
    }

    /// <summary>
    /// 获取激活个数
    /// </summary>
    /// <param name="goods"></param>
    /// <returns></returns>
    private int GetActiveCount(string goods)
    {
        string[] arr = goods.Split(',');
        int result = 0;
        for (int i = 0; i < arr.Length; i++)
        {
            if (usingPetList.Contains(int.Parse(arr[i])))
            {
                result++;
            }
        }
        return result;
    }

    /// <summary>
    /// 获取需求的个数
    /// </summary>
    /// <param name="goods"></param>
    /// <returns></returns>
    private int GetNeedCount(string goods)
    {
        string[] arr = goods.Split(',');
        if (arr == null || arr.Length <= 0) return 0;
        return arr.Length;
    }

    /// <summary>
    /// 排序组合的规则
    /// </summary>
    /// <param name="obj1"></param>
    /// <param name="obj2"></param>
    /// <returns></returns>
    private int SortPetCompare(PetGroupPropertyVO obj1, PetGroupPropertyVO obj2)
    {
        bool a = isActivePetZuHe(obj1.NeedPetID, 0);
        int activeCount1 = !a ? obj1.NeedPetID.Split(',').Length : GetActiveCount(obj1.NeedPetID);
        int totalCount1 = GetNeedCount(obj1.NeedPetID);

        bool b = isActivePetZuHe(obj2.NeedPetID, 0);
        int activeCount2 = !b ? obj2.NeedPetID.Split(',').Length : GetActiveCount(obj2.NeedPetID);
        int totalCount2 = GetNeedCount(obj2.NeedPetID);

        if (a && b)
        {
            return totalCount2.CompareTo(totalCount1);
        }

        if (a && !b)
        {
            return -1;
        }

        if (!a && b)
        {
            return 1;
        }

        if (activeCount1 != activeCount2)
        {
            //已激活越多 越排前面
            return activeCount2.CompareTo(activeCount1);
        }
        else
        {
            return obj1.ID.CompareTo(obj2.ID);
        }
    }


    /// <summary>
    /// Creates one combination row from the template under m_JiBanGrid. Nothing happens for a null
    /// entry or an unknown group id.
    /// </summary>
    private void SpawnPetShowItem(PetZuHeItemData idata)
    {
        if (idata == null)
            return;
        PetGroupPropertyVO voS = ConfigVO<PetGroupPropertyVO>.Instance.GetData(idata.id);

        if (voS != null)
        {
            Transform tran = UnityEngine.Object.Instantiate(m_PetShowItemTmp).transform;
            tran.transform.parent = m_JiBanGrid.transform;
            tran.transform.localScale = Vector3.one;
            tran.transform.localPosition = Vector3.zero;
            tran.gameObject.SetActive(true);
            tran.GetComponent<PetShowItem>().groupProperty = voS;
            tran.GetComponent<PetShowItem>().isActive = idata.isActive;
            tran.GetComponent<PetShowItem>().RefreshZhuZhanEffect(idata.isAwaken ? 1 : 0, voS.IsTogether > 0);
        }
    }

    /// <summary>
    /// 是否激活体式
    /// </summary>
    /// <returns></returns>
    private bool isActivePetZuHe(string goods, int type)
    {
        if (Global.Data.equipPet == null || Global.Data.equipPet.Count <= 0)
            return false;

        // Each id must parse as an int; a missing id ends the check at once.
        string[] arr = goods.Split(',');
        for (int i = 0; i < arr.Length; i++)
        {
            int id = int.Parse(arr[i]);
            if (!usingPetList.Contains(id))
                return false;

            int index = usingPetList.IndexOf(id);

            // When the position lies beyond equipPet, the awakening check for that id is skipped.
            if (Global.Data.equipPet.Count > index)
            {
                GoodsData curGoods = Global.Data.equipPet[index];
                if (type == 1)
                {
                    if (curGoods == null || curGoods.EquipAwakeLevel <= 0)
                        return false;
                }
            }
        }

        return true;
    }

    #endregion
    #region 对外方法






    //显示切换
    public void SetState(bool isNormal, bool playAnim = true)
    {
        this.isNormal = isNormal;
        // m_Others and child 0 of three tab panels show only in the normal layout.
        m_Others.SetActive(isNormal);
        m_ShuXingPanel.transform.GetChild(0).gameObject.SetActive(isNormal);
        m_LevelUpPanel.transform.GetChild(0).gameObject.SetActive(isNormal);
        m_ShengXingPanel.transform.GetChild(0).gameObject.SetActive(isNormal);
        if (isNormal)
        {
            m_RightAnchor.transform.localPosition = new Vector3(886, 0, 0);
            if (!playAnim)
            {
                // Without animation, the anchor jumps straight to where the position tween would
                // end.
                m_RightAnchor.transform.localPosition = m_RightAnchor.GetComponent<TweenPosition>().to;
            }
            m_RightAnchor.GetComponent<TweenPosition>().enabled = playAnim;
            m_RightParent.GetComponent<TweenPanelStretch>().enabled = playAnim;
            m_RightAnchor.transform.GetChild(0).GetComponent<TweenAlpha>().enabled = playAnim;
            m_CombatSkill.transform.localPosition = new Vector3(0, -101, 0);
            m_ShouHuSkill.transform.localPosition = new Vector3(0, -274, 0);
            m_NotLevelDowns.transform.localPosition = new Vector3(0, -94, 0);
            m_LevelAllDowns.transform.localPosition = new Vector3(0, -85, 0);
            m_ItemGet.transform.localPosition = new Vector3(0, -1, 0);
            m_StarUpAllDown.transform.localPosition = new Vector3(0, -28, 0);
            m_RightAnchor.transform.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            m_RightAnchor.GetComponent<TweenPosition>().enabled = false;
            m_RightParent.GetComponent<TweenPanelStretch>().enabled = false;
            m_RightAnchor.transform.GetChild(0).GetComponent<TweenAlpha>().enabled = false;
            m_RightAnchor.transform.GetChild(0).GetComponent<UIWidget>().alpha = 1;
            m_RightAnchor.transform.localPosition = new Vector3(295, 50, 0);
            m_CombatSkill.transform.localPosition = new Vector3(0, -85, 0);
            m_ShouHuSkill.transform.localPosition = new Vector3(0, -230, 0);
            m_NotLevelDowns.transform.localPosition = new Vector3(0, 0, 0);
            m_LevelAllDowns.transform.localPosition = new Vector3(0, 0, 0);
            m_ItemGet.transform.localPosition = new Vector3(0, 56, 0);
            m_StarUpAllDown.transform.localPosition = new Vector3(0, 0, 0);
            m_RightAnchor.transform.GetChild(2).gameObject.SetActive(false);

            // The anchor is hidden here and re-enabled a frame later by DelayShow; without a
            // window panel to run the coroutine, it is re-enabled at once.
            m_RightAnchor.gameObject.SetActive(false);

            if (aTmUIPanel != null)
            {
                StartCoroutine(DelayShow(), "PetCommonUI.DelayShow", false);
            }
            else
            {
                m_RightAnchor.gameObject.SetActive(true);
            }
            m_ShuXingPanel.GetComponent<UIScrollView>().ResetPosition();
            m_ShuXingPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0, 1);
            m_ShuXingPanel.transform.localPosition = new Vector3(0, -22, 0);
        }
    }

    IEnumerator DelayShow()
    {
        yield return 0;
        m_RightAnchor.gameObject.SetActive(true);
    }

    //切换到 其中一个panel
    public void ChangePanel(int index = 0)
    {
        if (curOpenPanel == index)
        {
            return;
        }

        // The main pet window is fetched first, because its model visibility depends on the new
        // tab.
        PetFightUILogic win = GameUIFrameLogic.GetInstance().GetUIInstanceByType(
            E_UIWindows_Type.E_UIWindows_JingLin_Main) as PetFightUILogic;
        curOpenPanel = index;
        // curOpenPanel is already updated, so with no pet the tab is remembered. The contents are
        // hidden, the skill effect switched off, and only the toggle and highlight move.
        if (petData == null)
        {
            m_ShuXingOther.SetActive(false);
            m_LevelUpOther.SetActive(false);
            m_ShengXingOther.SetActive(false);
            m_JueXingOther.SetActive(false);
            SetSkillUpTx(-1);

            if (curOpenPanel == 0)
            {
                UIToggle toggle = m_ShuXingBtn.GetComponent<UIToggle>();
                if (toggle != null)
                {
                    toggle.value = true;
                }
                m_SelectSprite.transform.localPosition = m_ShuXingBtn.transform.localPosition;
            }
            else if (curOpenPanel == 1)
            {
                UIToggle toggle = m_ShengJiBtn.GetComponent<UIToggle>();
                if (toggle != null)
                {
                    toggle.value = true;
                }
                m_SelectSprite.transform.localPosition = m_ShengJiBtn.transform.localPosition;
            }
            else if (curOpenPanel == 2)
            {
                UIToggle toggle = m_ShengXingBtn.GetComponent<UIToggle>();
                if (toggle != null)
                {
                    toggle.value = true;
                }
                m_SelectSprite.transform.localPosition = m_ShengXingBtn.transform.localPosition;
            }
            else if (curOpenPanel == 3)
            {
                UIToggle toggle = m_JueXingBtn.GetComponent<UIToggle>();
                if (toggle != null)
                {
                    toggle.value = true;
                }
                m_SelectSprite.transform.localPosition = m_JueXingBtn.transform.localPosition;
            }
            return;
        }
        // With a pet, the contents of all four tabs are enabled again; the panels themselves are
        // shown or cleaned below.
        m_ShuXingOther.SetActive(true);
        m_LevelUpOther.SetActive(true);
        m_ShengXingOther.SetActive(true);
        m_JueXingOther.SetActive(true);

        switch (curOpenPanel)
        {
            case 0:
                if (!m_ShuXingPanel.activeSelf)
                {
                    m_ShuXingPanel.SetActive(true);
                }
                petUIState = PetUIState.LoadData;
                // cleanDir.ContainsKey guards each clean call, since Reset may have emptied the
                // tables.
                if (m_LevelUpPanel.activeSelf && cleanDir.ContainsKey(1))
                {
                    cleanDir[1]();
                }
                if (m_ShengXingPanel.activeSelf && cleanDir.ContainsKey(2))
                {
                    cleanDir[2]();
                }
                if (m_JueXingPanel.activeSelf && cleanDir.Count > 3 && cleanDir.ContainsKey(3))
                {
                    cleanDir[3]();
                }

                SwicthTab(m_ShuXingBtn);
                // Setting the toggle keeps the button group in step when the tab is changed from
                // code rather than by a click.
                m_ShuXingBtn.GetComponent<UIToggle>().value = true;
                break;
            case 1:
                if (m_ShuXingPanel.activeSelf && cleanDir.ContainsKey(0))
                {
                    cleanDir[0]();
                }
                if (m_ShengXingPanel.activeSelf && cleanDir.ContainsKey(2))
                {
                    cleanDir[2]();
                }
                if (m_JueXingPanel.activeSelf && cleanDir.Count > 3 && cleanDir.ContainsKey(3))
                {
                    cleanDir[3]();
                }
                if (!m_LevelUpPanel.activeSelf)
                {
                    m_LevelUpPanel.SetActive(true);
                }
                petUIState = PetUIState.LoadData;

                SwicthTab(m_ShengJiBtn);
                m_ShengJiBtn.GetComponent<UIToggle>().value = true;
                break;
            case 2:
                if (m_ShuXingPanel.activeSelf && cleanDir.ContainsKey(0))
                {
                    cleanDir[0]();
                }
                if (m_LevelUpPanel.activeSelf && cleanDir.ContainsKey(1))
                {
                    cleanDir[1]();
                }
                if (m_JueXingPanel.activeSelf && cleanDir.Count > 3 && cleanDir.ContainsKey(3))
                {
                    cleanDir[3]();
                }

                if (!m_ShengXingPanel.activeSelf)
                {
                    m_ShengXingPanel.SetActive(true);
                }
                petUIState = PetUIState.LoadData;

                SwicthTab(m_ShengXingBtn);
                UIToggle shengxingToggle = m_ShengXingBtn.GetComponent<UIToggle>();
                if (shengxingToggle != null)
                {
                    shengxingToggle.value = true;
                }
                break;
            case 3:
                if (m_ShuXingPanel.activeSelf && cleanDir.ContainsKey(0))
                {
                    cleanDir[0]();
                }
                if (m_LevelUpPanel.activeSelf && cleanDir.ContainsKey(1))
                {
                    cleanDir[1]();
                }
                if (m_ShengXingPanel.activeSelf && cleanDir.ContainsKey(2))
                {
                    cleanDir[2]();
                }
                if (!m_JueXingPanel.activeSelf)
                {
                    m_JueXingPanel.SetActive(true);
                    m_JueXingLeft.SetActive(true);
                }
                petUIState = PetUIState.LoadData;

                SwicthTab(m_JueXingBtn);
                UIToggle jueToggle = m_JueXingBtn.GetComponent<UIToggle>();
                if (jueToggle != null)
                {
                    jueToggle.value = true;
                }
                break;
        }
        // With the main pet window open, its model is hidden on the awakening tab, and
        // m_JueXingEffect is shown only on that tab.
        if (win != null && win.isOpen())
        {
            win.ShowHideModel(curOpenPanel != 3);
            m_JueXingEffect.SetActive(curOpenPanel == 3);
        }
    }

    /// <summary>
    /// Shows the pet icon on the awakening tab. It reuses the first child of m_LeftIconPoint or
    /// creates one from FairyUI/PetIconBg, and passes a flag that is true when the pet can level,
    /// star or awaken. The icon's remove button and red dot are then hidden, and the awaken element
    /// icon is set when the pet config has an AwarkType above 0.
    /// </summary>
    public void RefreshModel()
    {
        FairyIconBg petItem = null;
        int childCount = m_LeftIconPoint.transform.childCount;
        if(childCount > 0)
        {
            Transform tTrans = m_LeftIconPoint.transform.GetChild(0);
            if(tTrans != null)
            {
                petItem = tTrans.GetComponent<FairyIconBg>();
            }
        }else
        {
            petItem = U3DUtils.NEW<FairyIconBg>("FairyUI/PetIconBg", true);
            petItem.transform.parent = m_LeftIconPoint.transform;
        }

        if(petItem != null)
        {
            int petState = -1;
            petItem.transform.localPosition = Vector3.zero;
            petItem.transform.localScale = Vector3.one;
            petItem.transform.localEulerAngles = Vector3.zero;
            // Both callbacks are empty, so the icon does not react to input here.
            petItem.RefreshUI(petData, (s) =>
            {
            }, petState, -1, false,
                PetDataController.CanLevelUp(petData)||
                PetDataController.CanStarUp(petData)||
                PetDataController.CanAwaken(petData),
                PetDataController.BagHasPet() ? 1 : 0,
                (t) =>
                { 
                });
            petItem.RemoveBtn.gameObject.SetActive(false);
            petItem.redPoint.gameObject.SetActive(false);
        }

        // The element icon is left as it was when the pet has no AwarkType.
        if (m_AwakenNowIcon != null)
        {
            PetVO tVO = ConfigVO<PetVO>.Instance.GetData(petData.GoodsID);

            if (tVO != null && tVO.AwarkType > 0)
            {
                m_AwakenNowIcon.spriteName = RoleTipVO.GetElementPropLargerIconName((AldaRix.GameEngine.Logic.ElementPorpType)tVO.AwarkType);
            }
        }
    }

    /// <summary>
    /// Requests a reload of a tab by setting LoadData; Update does the work. A negative index means
    /// the open tab. The flag is only set when that tab's panel is active in the hierarchy, and
    /// because the state is shared, Update always loads curOpenPanel.
    /// </summary>
    public void RefreshUI(int index = -1)
    {
        if (index < 0)
        {
            index = curOpenPanel;
        }

        // With no pet, the tab contents are hidden and only the toggle of the open tab is set.
        if (petData == null)
        {
            m_ShuXingOther.SetActive(false);
            m_LevelUpOther.SetActive(false);
            m_ShengXingOther.SetActive(false);
            m_JueXingOther.SetActive(false);
            if (curOpenPanel == 0)
            {
                m_ShuXingBtn.GetComponent<UIToggle>().value = true;
            }
            else if (curOpenPanel == 1)
            {
                m_ShengJiBtn.GetComponent<UIToggle>().value = true;
            }
            else if (curOpenPanel == 2)
            {
                m_ShengXingBtn.GetComponent<UIToggle>().value = true;
            }
            else if (curOpenPanel == 3)
            {
                m_JueXingBtn.GetComponent<UIToggle>().value = true;
            }

            return;
        }

        m_ShuXingOther.SetActive(true);
        m_LevelUpOther.SetActive(true);
        m_ShengXingOther.SetActive(true);
        m_JueXingOther.SetActive(true);

        switch (index)
        {
            case 0:
                if (m_ShuXingPanel != null && m_ShuXingPanel.activeInHierarchy)
                {
                    petUIState = PetUIState.LoadData;
                }
                break;
            case 1:
                if (m_LevelUpPanel != null && m_LevelUpPanel.activeInHierarchy)
                {
                    petUIState = PetUIState.LoadData;
                }
                break;
            case 2:
                if (m_ShengXingPanel != null && m_ShengXingPanel.activeInHierarchy)
                {
                    petUIState = PetUIState.LoadData;
                }
                break;
            case 3:
                if (m_JueXingPanel != null && m_JueXingPanel.activeInHierarchy)
                {
                    petUIState = PetUIState.LoadData;
                }
                break;
        }
    }

    /// <summary>
    /// Switches to another pet, or to null. Each null assignment reloads that cache from the new
    /// petData rather than emptying it, so later reads see the new pet. Panels are not redrawn
    /// here; UpdateCommonUI follows with RefreshUI.
    /// </summary>
    public void UpdateData(GoodsData data)
    {
        this.petData = data;
        petVO = null;
        petStarVO = null;
        NextPetStarVO = null;
        petTuPoVO = null;
        //--------  
        SkillAddProperty = null;

        PetLevelUpVO = null;
        this.NextPetLevelUpVO = null;
        goodsVO = null;
        RefreshRedPoint();
    }

    /// <summary>
    /// Opens, reopens or closes the window. isOpen false closes it without a tween. The depth is
    /// the parent window's depth plus relativeDepth (parent 200 + 10 gives 210), or relativeDepth
    /// alone when the parent is not open. ChangePanel only sets LoadData, so the isNormal value
    /// from SetState is in place when Update builds the tab.
    /// </summary>
    public static void OpenCommonUI(bool isOpen = true, E_UIWindows_Type parentWindowType = E_UIWindows_Type.NONE,
        GoodsData petData = null, Transform parentTrans = null, int relativeDepth = 10, int defaultOpen = 0,
        bool isNormal = true, bool isUseTween = false, bool playAnim = true, Vector3 panelPos = new Vector3(),
        Vector2 anchorPos = new Vector2())
    {
        // The window is looked up by type, so all callers share one instance.
        PetCommonUI ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(
            E_UIWindows_Type.E_UIWindows_PetCommon) as PetCommonUI;
        if (!isOpen)
        {
            if (ui != null && ui.isOpen())
            {
                ui.IsPlayTween = false;
                ui.Close();
            }

            return;
        }

        int depth = 0;
        // An unknown or closed parent leaves depth at 0.
        SelroRel parantUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(parentWindowType);
        if (parantUI != null && parantUI.isOpen())
        {
            depth = parantUI.WindowDepth;
        }
        // Nothing happens when the window instance cannot be found.
        if (ui != null)
        {
            if (!ui.isOpen())
            {
                if (isOpen)
                {
                    ui.petData = petData;
                    ui.Open();
                    ui.WindowDepth = depth + relativeDepth;
                    ui.panelAnchorPos = anchorPos;
                    ui.panelLocalPos = panelPos;
                    if (parentTrans != null)
                    {
                        ui.aTmUIPanel.transform.parent = parentTrans;
                    }
                    ui.aTmUIPanel.transform.localPosition = Vector3.zero;
                    ui.ChangePanel(defaultOpen);
                    ui.SetState(isNormal, playAnim);
                }
            }
            else
            {
                if (!isOpen)
                {
                    ui.Close();
                }
                else
                {
                    //解决重复打开宠物界面的时候相关问题
                    ui.IsPlayTween = false;
                    // An open window is closed and opened again, so Reset and LoadStaticInfo start
                    // from empty tables. This path keeps panelLocalPos and panelAnchorPos as they
                    // were and calls SetState with playAnim left at its default.
                    ui.Close();
                    ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(
                        E_UIWindows_Type.E_UIWindows_PetCommon) as PetCommonUI;
                    ui.petData = petData;
                    ui.Open();
                    ui.WindowDepth = depth + relativeDepth;
                    if (parentTrans != null)
                    {
                        ui.aTmUIPanel.transform.parent = parentTrans;
                    }
                    ui.aTmUIPanel.transform.localPosition = Vector3.zero;
                    ui.ChangePanel(defaultOpen);
                    ui.SetState(isNormal);
                }
            }
        }
    }

    /// <summary>
    /// true for the normal layout set by SetState (or by DelayRefreshRightPanel). RefreshPropertyUI
    /// and ShowPetJiBanInfo lay out rows differently when it is false.
    /// </summary>
    private bool isNormal;

    /// <summary>
    /// 显示隐藏界面
    /// </summary>
    /// <param name="show"></param>
    public static void ShowUI(bool show)
    {
        PetCommonUI ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(
            E_UIWindows_Type.E_UIWindows_PetCommon) as PetCommonUI;
        if (ui != null && ui.isOpen() && ui.aTmUIPanel != null)
        {
            ui.aTmUIPanel.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// Gives the open window a new pet and asks for a reload of the current tab. It does nothing
    /// when the window is closed.
    /// </summary>
    public static void UpdateCommonUI(GoodsData petData = null)
    {
        PetCommonUI ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(
            E_UIWindows_Type.E_UIWindows_PetCommon) as PetCommonUI;
        if (ui != null && ui.isOpen())
        {
            ui.UpdateData(petData);
            ui.RefreshUI();
        }
    }
    #endregion




    //------------------------------------------

    #region 属性展示界面
    /// <summary>
    /// 界面初始化
    /// </summary>
    private void InitPropertyUI()
    {
        m_ShuXingPanel.SetActive(true);
    }

    /// <summary>
    /// Draws the property tab from basicPropDir and skillDir, which LoadPropertyStaticInfo filled
    /// on the previous Update call, then builds the combination list.
    /// </summary>
    private void RefreshPropertyUI()
    {
        //刷新界面信息
        int starLevel = petData.AppendPropLev;
        // Five slots. Up to five stars show that many; above five all slots show, the first (stars
        // − 5) with GREEN and the rest with ORANGE. Seven stars give slots 0–1 GREEN and slots 2–4
        // ORANGE.
        for (int i = 0; i < 5; i++)
        {
            if (starLevel > 5)
            {
                int overFlow = starLevel - 5;
                if (i < overFlow)
                {
                    m_Stars.transform.GetChild(i).GetChild(0).GetComponent<UISprite>().spriteName = GREEN;
                }
                else
                {
                    m_Stars.transform.GetChild(i).GetChild(0).GetComponent<UISprite>().spriteName = ORANGE;
                }
                m_Stars.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                if (i < starLevel)
                {
                    m_Stars.transform.GetChild(i).GetChild(0).GetComponent<UISprite>().spriteName = GREEN;
                    m_Stars.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    m_Stars.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
                }
            }
        }

        // Combat value and level come straight from petData, not from the loaded tables.
        m_combatvalue.text = PetDataController.CalcuatePetZhanLi(petData) + string.Empty; //战力值       
        m_LevelValue.text = string.Format(TMUITool.GetStringByLocalization("STR_LEVEL"),petData.Forge_level); //宠物等级


        //属性信息start
        if (m_ShuXingGrid.GetChildList().Count > 0)
        {
            m_ShuXingGrid.ClearListBox();
        }

        // Rows for base properties. RoleTipVO ids 45 and 46 are skipped, and a skipped row does
        // not advance index, so the striped background still alternates.
        if (basicPropDir != null && basicPropDir.Count > 0)
        {
            AldaRix.Common.DictionaryView<string, List<float>>.Enumerator iter = basicPropDir.GetEnumerator();
            int index = 0;
            while (iter.MoveNext())
            {
                {
                    string key = iter.Current.Key;
                    List<float> itemList = iter.Current.Value;
                    string name = string.Empty;
                    bool isNormalType = true;
                    RoleTipVO tipVo = RoleTipVO.GetVoByZiDuan(key);
                    if (tipVo != null)
                    {
                        if (tipVo.ID == 45 || tipVo.ID == 46) continue;
                        name = tipVo.Name;
                        isNormalType = tipVo.Type == 1 ? true : false;
                    }
                    // One value becomes an integer for Type 1 or a percent otherwise; two values
                    // become a range. [120.7, 180.2] gives "120-180" because the casts truncate,
                    // and 0.153 gives 15.3 run through Global.CalcuateFloat plus %.
                    string value = string.Empty;
                    if (itemList != null)
                    {
                        if (itemList.Count == 1)
                        {
                            if (isNormalType)
                            {
                                value = (int)itemList[0] + string.Empty;
                            }
                            else
                            {
                                value = Global.CalcuateFloat(itemList[0] * 100) + "%";
                            }
                        }
                        else if (itemList.Count == 2)
                        {
                            if (isNormalType)
                            {
                                value = (int)itemList[0] + "-" + (int)itemList[1];
                            }
                            else
                            {
                                value = Global.CalcuateFloat(itemList[0] * 100) + "%-" + Global.CalcuateFloat(itemList[1] * 100) + "%";
                            }
                        }
                    }
                    // Odd rows get the striped background.
                    SpawnBasicProperty("[8DACC8]" + name + "[-]", value, index % 2 != 0);
                    index++;
                }
            }
            if (!isNormal)
            {
                // Alternate layout: the player block starts 30 units below for each base row, so
                // four rows give y −150.
                m_PlayerProperty.transform.localPosition = new Vector3(-20, -30 - 30 * basicPropDir.Count, 0);

            }
        }
        else if (!isNormal)
        {
            m_PlayerProperty.transform.localPosition = new Vector3(-20, -30, 0);
        }
        if (isNormal)
        {
            // The normal layout uses a fixed y of −209 whatever the row count.
            m_PlayerProperty.transform.localPosition = new Vector3(-20, -230 + 21, 0);
        }
        //属性信息end

        if (m_PlayerGrid.GetChildList().Count > 0)
        {
            m_PlayerGrid.ClearListBox();
        }
        if (isNormal)
        {
            // Player bonuses with colour; dicField maps a field to its colour. A field without an
            // entry keeps the colour of the previous row, starting with green 83f198.
            Dictionary<string, string> dicField = new Dictionary<string, string>();
            Dictionary<string, string> playerDic = PetDataController.CalcuatePlayerPropertyHasColor(petData, ref dicField, 2);
            if (playerDic != null && playerDic.Count > 0)
            {
                System.Collections.Generic.Dictionary<string, string>.Enumerator iter = playerDic.GetEnumerator();
                string color = "[83f198]";
                int index = 0;
                while (iter.MoveNext())
                {
                    RoleTipVO vo = RoleTipVO.GetVoByZiDuan(iter.Current.Key);
                    if (vo != null)
                    {
                        if (dicField.ContainsKey(iter.Current.Key))
                            color = dicField[iter.Current.Key];
                        SpawnPlayerProperty(color + vo.Name, iter.Current.Value, index % 2 != 0);
                        index++;
                    }
                }
                float localY = m_PlayerProperty.transform.localPosition.y;

                // Combat skills sit 26 units per player row plus 58 below the player block: y −209
                // with three rows gives −345.
                m_CombatSkill.transform.localPosition = new Vector3(-20, localY - 26 * playerDic.Count - 58, 0);
            }
        }
        if (!isNormal)
        {
            m_CombatSkill.transform.localPosition = new Vector3(-20, -344, 0);
        }

        // The aptitude description shows only in the alternate layout.
        m_ZiZhiDes.gameObject.SetActive(!isNormal);
        //技能 start
        if (m_CombatGrid.GetChildList().Count > 0)
        {
            m_CombatGrid.ClearListBox();
        }
        // Enumeration stops at the first tag above 2, so tags up to 2 must come before it in
        // skillDir. LoadPetSkillInfo adds activated tags first, in ActivateMagics order.
        if (skillDir != null && skillDir.Count > 0)
        {
            int index = 0;
            DictionaryView<int, PetMagicComplex>.Enumerator itera = skillDir.GetEnumerator();
            while (itera.MoveNext())
            {
                if (itera.Current.Key <= 2)
                {
                    // The item is refreshed again after its tag and star config are set, since
                    // SpawnSkillItem drew it without the star config.
                    PetSkillItem item = SpawnSkillItem(itera.Current.Value, itera.Current.Key);
                    if (item != null)
                    {
                        item.tag = itera.Current.Key;
                        item.starVo = PetStarVO.GetPetVOByLevelAndId(petData.GoodsID, petData.AppendPropLev);
                        item.RefreshUI();
                    }
                }
                else
                {
                    break;
                }
                index++;
            }
        }

        if (m_ShouHuGrid.GetChildList().Count > 0)
        {
            m_ShouHuGrid.ClearListBox();
        }
        if (skillDir != null && skillDir.Count > 0)
        {
            int index = 0;
            var iter = skillDir.GetEnumerator();
            while (iter.MoveNext())
            {
                if (iter.Current.Key > 2)
                {
                    PetSkillItem item = SpawnShowHuSkillItem(iter.Current.Value, iter.Current.Key);
                    if (item != null)
                    {
                        item.tag = iter.Current.Key;
                        item.starVo = PetStarVO.GetPetVOByLevelAndId(petData.GoodsID, petData.AppendPropLev);
                        item.RefreshUI() ;
                    }
                }
                index++;
            }
        }
        //技能 end

		ShowPetJiBanInfo();
    }

    /// <summary>
    /// Spawns a skill item. Tags still in needAddTag are marked not activated. With a parent grid
    /// (the star tab) the item goes there with the upgrade tip on; otherwise it goes into
    /// m_CombatGrid with the tip off. Callers set tag and starVo and call RefreshUI again.
    /// </summary>
    private PetSkillItem SpawnSkillItem(PetMagicComplex complex, int tag, UIGrid parent = null)
    {
        GameObject itemObj = UnityEngine.Object.Instantiate(m_PetSkillItem, Vector3.zero, Quaternion.identity) as GameObject;

        itemObj.SetActive(true);

        PetSkillItem item = itemObj.GetComponent<PetSkillItem>();

        item.tag = tag;
        item.magicData = complex;
        // An item counts as activated when its tag is no longer waiting in needAddTag.
        item.isActivate = needAddTag.Contains(tag) ? false : true;
        if (parent != null)
        {
            parent.AddChild(itemObj.transform);
            item.showUpTip = true;
        }
        else
        {
            m_CombatGrid.AddChild(itemObj.transform);
            item.showUpTip = false;
        }
        item.RefreshUI();
        return item;
    }

    /// <summary>
    /// 技能栏
    /// </summary>
    /// <param name="complex"></param>
    /// <param name="tag"></param>
    /// <returns></returns>
    private PetSkillItem SpawnShowHuSkillItem(PetMagicComplex complex, int tag, UIGrid parent = null)
    {
        GameObject itemObj = UnityEngine.Object.Instantiate(m_PetSkillItem, Vector3.zero, Quaternion.identity) as GameObject;

        itemObj.SetActive(true);
        PetSkillItem item = itemObj.GetComponent<PetSkillItem>();
        item.magicData = complex;
        item.isActivate = needAddTag.Contains(tag) ? false : true;
        item.RefreshUI();
        if (parent != null)
        {
            parent.AddChild(itemObj.transform);
            item.showUpTip = true;
        }
        else
        {
            m_ShouHuGrid.AddChild(itemObj.transform);
            item.showUpTip = false;
        }

        return item;
    }

    /// <summary>
    /// 玩家属性item
    /// </summary>
    /// <param name="value"></param>
    private void SpawnPlayerProperty(string value)
    {
        GameObject itemObj = UnityEngine.Object.Instantiate(m_PlayerPropertyItem, Vector3.zero, Quaternion.identity) as GameObject;
        itemObj.transform.GetChild(0).GetComponent<UILabel>().text = value;
        m_PlayerGrid.AddChild(itemObj.transform);
        itemObj.SetActive(true);

        m_PlayerGrid.Reposition();
    }

    /// <summary>
    /// Name/value row built from m_BasicPropertyItem but placed in m_PlayerGrid; child 2 is the
    /// striped background.
    /// </summary>
    private void SpawnPlayerProperty(string name, string value, bool showBg)
    {
        GameObject itemObj = UnityEngine.Object.Instantiate(m_BasicPropertyItem, Vector3.zero, Quaternion.identity) as GameObject;
        itemObj.transform.GetChild(0).GetComponent<UILabel>().text = name;
        itemObj.transform.GetChild(1).GetComponent<UILabel>().text = value;
        itemObj.transform.GetChild(2).gameObject.SetActive(showBg);

        m_PlayerGrid.AddChild(itemObj.transform);
        itemObj.SetActive(true);

        m_PlayerGrid.Reposition();
    }

    /// <summary>
    /// Same row layout for m_ShuXingGrid: child 0 holds the name, child 1 the value, child 2 the
    /// background. The grid is repositioned after each row.
    /// </summary>
    private void SpawnBasicProperty(string name, string value, bool showBg)
    {
        GameObject itemObj = UnityEngine.Object.Instantiate(m_BasicPropertyItem, Vector3.zero, Quaternion.identity) as GameObject;
        itemObj.transform.GetChild(0).GetComponent<UILabel>().text = name;
        itemObj.transform.GetChild(1).GetComponent<UILabel>().text = value;
        itemObj.transform.GetChild(2).gameObject.SetActive(showBg);

        m_ShuXingGrid.AddChild(itemObj.transform);
        itemObj.SetActive(true);

        m_ShuXingGrid.Reposition();
    }

    /// <summary>
    /// Load step for tab 0: fills basicPropDir and skillDir for RefreshPropertyUI.
    /// </summary>
    private void LoadPropertyStaticInfo()
    {
        LoadPropertyInfo();
        LoadTianFuInfo();
        LoadPetSkillInfo();
    }

    /// <summary>
    /// Fills basicPropDir from the pet config. Four stats get two calculated values shown as a
    /// range. Every other key is parsed as an ExtProp name and gets one value; Enum.Parse throws on
    /// an unknown name.
    /// </summary>
    private void LoadPropertyInfo()
    {
        basicPropDir.Clear();

        if (petVO != null)
        {
            if (petVO.BasecPropertyDir != null && petVO.BasecPropertyDir.Count > 0)
            {
                AldaRix.Common.DictionaryView<string, List<float>>.Enumerator iter = petVO.BasecPropertyDir.GetEnumerator();
                while (iter.MoveNext())
                {
                    List<float> basicPropList = new List<float>();
                    // 需要处理几个特殊的属性
                    if (iter.Current.Key.Equals(ExtProp.Attack.ToString()))
                    {
                        // The two calls differ only in their last arguments; their results become
                        // the first and second number of the range.
                        basicPropList.Add(PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, SkillAddProperty, 7, 95, true));
                        basicPropList.Add(PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, SkillAddProperty, 8, 95, false));
                    }
                    else if (iter.Current.Key.Equals(ExtProp.Mattack.ToString()))
                    {
                        basicPropList.Add(PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, SkillAddProperty, 9, 96, true));
                        basicPropList.Add(PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, SkillAddProperty, 10, 96, false));
                    }
                    else if (iter.Current.Key.Equals(ExtProp.PhDefense.ToString()))
                    {
                        basicPropList.Add(PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, SkillAddProperty, 3, 98, true));
                        basicPropList.Add(PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, SkillAddProperty, 4, 98, false));
                    }
                    else if (iter.Current.Key.Equals(ExtProp.MaDefense.ToString()))
                    {
                        basicPropList.Add(PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, SkillAddProperty, 5, 99, true));
                        basicPropList.Add(PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, SkillAddProperty, 6, 99, false));
                    }
                    else
                    {
                        // The key is converted to its ExtProp number, and that number selects the
                        // property in the calculation.
                        basicPropList.Add(PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, SkillAddProperty, (int)System.Enum.Parse(typeof(ExtProp), iter.Current.Key)));
                    }
                    basicPropDir.Add(iter.Current.Key, basicPropList);
                }
            }
        }
        // Star properties whose field is not in the table yet are added with their raw star value;
        // ids without a field name are skipped.
        if (petStarVO != null && petStarVO.starPropertyDir != null && petStarVO.starPropertyDir.Count > 0)
        {
            System.Collections.Generic.Dictionary<int, float>.Enumerator itera = petStarVO.starPropertyDir.GetEnumerator();
            while (itera.MoveNext())
            {
                string ziduan = RoleTipVO.GetZiDuanById(itera.Current.Key);
                if (string.IsNullOrEmpty(ziduan))
                    continue;
                if (!basicPropDir.ContainsKey(ziduan))
                {
                    List<float> list = new List<float>();
                    list.Add(itera.Current.Value);
                    basicPropDir.Add(ziduan, list);
                }
            }
        }
    }

    private void LoadTianFuInfo()
    {
    }


    /// <summary>
    /// Fills skillDir and nextSkillDir. ActivateMagics is read as tag,skillId pairs separated by |,
    /// where empty or -1 means none, and each listed tag leaves needAddTag. "1,500|3,700" leaves
    /// needAddTag {2, 4}. A repeated tag would make Add throw.
    /// </summary>
    private void LoadPetSkillInfo()
    {
        skillDir.Clear();
        nextSkillDir.Clear();
        needAddTag = new List<int>() { 1, 2, 3, 4 };

        if (petStarVO != null)
        {
            string skill = petStarVO.ActivateMagics;
            if (!string.IsNullOrEmpty(skill) && !skill.Equals("-1"))
            {
                string[] skillArr = skill.Split('|');
                if (skillArr.Length > 0)
                {
                    for (int i = 0; i < skillArr.Length; i++)
                    {
                        // Each pair needs both parts as integers, or int.Parse throws.
                        int tag = int.Parse(skillArr[i].Split(',')[0]);//1.2.3.4
                        int skillId = int.Parse(skillArr[i].Split(',')[1]);

                        PetMagicComplex complex = new PetMagicComplex();
                        PetSkillActivate activate = new PetSkillActivate();
                        activate.skillId = skillId;
                        activate.star = petStarVO.StarLevel;
                        activate.tag = tag;
                        complex.skillActive = activate;
                        complex.magicInfo = ConfigVO<MagicInfoVO>.Instance.GetData()[skillId];

                        skillDir.Add(tag, complex);
                        MagicInfoVO curSkillVO = PetStarVO.GetSkillVoByLevelAndIdAndTag(petData.AppendPropLev, skillId,
                                                                                        tag, petData.GoodsID);
                        nextSkillDir.Add(tag, curSkillVO);
                        if (needAddTag.Contains(tag))
                        {
                            needAddTag.Remove(tag);
                        }
                    }
                }
            }
        }
        // Tags not yet unlocked get the skill GetSkillIdByIdAndTag reports for them, and stay in
        // needAddTag so they are drawn as not activated. A tag with no such skill is left out.
        for(var iter = needAddTag.GetEnumerator(); iter.MoveNext();)
        {
            PetSkillActivate act = PetStarVO.GetSkillIdByIdAndTag(petData.GoodsID, iter.Current);
            if (act == null)
                continue;
            act.tag = iter.Current;
            PetMagicComplex pcp = new PetMagicComplex();
            pcp.skillActive = act;
            pcp.magicInfo = ConfigVO<MagicInfoVO>.Instance.GetData()[act.skillId];
            skillDir.Add(iter.Current, pcp);
            MagicInfoVO curSkillVO = PetStarVO.GetSkillVoByLevelAndIdAndTag(petData.AppendPropLev, act.skillId,
                                                                                        act.tag, petData.GoodsID);
            nextSkillDir.Add(iter.Current, curSkillVO);
        }
        

    }

    /// <summary>
    /// Clean step for tab 0: hides the panel and empties the skill tables and the selected tag.
    /// </summary>
    private void ClearPropertyUI()
    {
        m_ShuXingPanel.SetActive(false);
        if (skillDir != null)
            skillDir.Clear();
        curSelectTag = -1;
        if (nextSkillDir != null)
            nextSkillDir.Clear();
    }

    #endregion


    #region 精灵升级界面
    //界面初始化
    private void InitPetLevelUI()
    {
        m_LevelUpPanel.SetActive(true);
    }

    /// <summary>
    /// Draws the level tab from petLevelDir. At or above the config's top level, only the max view
    /// and rows without arrows are shown, and the method returns before the costs. Below it, the
    /// level labels, item costs and the gold and LevelLingJingCost labels (red when short) are
    /// filled from NextPetLevelUpVO.
    /// </summary>
    private void RefreshPetLevelUI()
    {
        //刷新升级界面
        int level = petData.Forge_level;
		// The top level comes from the level-up config for this goods id.
		int max = global::PetLevelUpVO.GetMaxLevel(petData.GoodsID);

		// NotLevelAll and LevelAll are exclusive views chosen by whether the pet is below the top
		// level.
		m_NotLevelAll.SetActive(level < max);
		m_LevelAll.SetActive(level >= max);
		m_MaxLevel.text = string.Format(TMUITool.GetStringByLocalization("STR_LEVEL"), AldaRix.GameEngine.Logic.Global.SetLevel(level, true, false));
		m_MaxLevel.gameObject.SetActive(level >= max);

        if (m_LevelItemGrid.GetChildList().Count > 0)
        {
            m_LevelItemGrid.ClearListBox();
        }

        // Rows are spawned in petLevelDir's enumeration order, which is the order LoadPetLevelInfo
        // added them.
        if (petLevelDir.Count > 0)
        {
          System.Collections.Generic.Dictionary<string, string>.Enumerator li = petLevelDir.GetEnumerator();
            while (li.MoveNext())
            {
				SpawnLevelItem(li.Current.Key, li.Current.Value, level < max);
            }
		}
		//箭头文本 和右边文本显示
		m_PetLevelParent.transform.GetChild(1).gameObject.SetActive(level < max);
		// Children 1 and 2 of the level header show only while a next level exists.
		m_PetLevelParent.transform.GetChild(2).gameObject.SetActive(level < max);

		if (level >= max) {
			return;
		}
		//成本列表
		if (m_LevelCostGrid.GetChildList().Count > 0) {
			m_LevelCostGrid.ClearListBox();
		}


        // Without a next-level config the labels and costs keep their previous content.
        if (NextPetLevelUpVO == null)
            return;


		m_PetLevelLeft.text = string.Format("{0}",  AldaRix.GameEngine.Logic.Global.SetLevel(level, true, true));
		m_PetLevelRight.text = string.Format("{0}", AldaRix.GameEngine.Logic.Global.SetLevel(level + 1, true, true));
        string levelUpCost = NextPetLevelUpVO.LevelUpCost;
        if (!string.IsNullOrEmpty(levelUpCost))
        {
            string[] arr = levelUpCost.Split('|');
            if (arr != null && arr.Length > 0)
            {
                // ParseRewardGoodsList reads the whole cost string; the split above only checks
                // that it has parts.
                List<GoodsData> tList = UIHelper.ParseRewardGoodsList(levelUpCost, 0, Int32.MaxValue);

                for (int i = 0; i < tList.Count; i++)
                {
                    GoodsIcon icon = GoodIconManager.GetGoodsIcon();
                    icon.goodsData = tList[i];
                    icon.NeedGoodsCount = tList[i].GCount;
                    icon.SetPartent(m_LevelCostGrid.transform);
                    icon.TipType = 1;
                    
                    icon.OnMouseButtonUp = (s) =>
                    {
                        TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true, null, true, true);
                    };
                    m_LevelCostGrid.AddChild(icon.transform);
                }
            }
        }

        // Each amount is wrapped in red [f94f4f] when the role holds less than the cost.
        if (Global.Data.roleData.Money1 >= NextPetLevelUpVO.CostJinBi)
        {
            m_goldValue.text = NextPetLevelUpVO.CostJinBi+"";
        }
        else
        {
            m_goldValue.text = "[f94f4f]" + NextPetLevelUpVO.CostJinBi + "[-]";
        }

        if (Global.Data.roleData.FairyLingJingMoney >= NextPetLevelUpVO.LevelLingJingCost)
        {
            m_lingJingValue.text = NextPetLevelUpVO.LevelLingJingCost + "";
        }
        else
        {
            m_lingJingValue.text = "[f94f4f]" + NextPetLevelUpVO.LevelLingJingCost + "[-]";
        }
    }

    /// <summary>
    /// Called after a successful level-up. It refreshes the main pet window's equipped pets and
    /// plays m_LevelEffect beside the rows, at y = 200 − 30 per row (6 rows give 20), for 0.5 s.
    /// Switching it off first restarts it if it is already showing.
    /// </summary>
    public void OpenShengJiSuccess()
    {
        PetFightUILogic logic =
                GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_JingLin_Main) as
                    PetFightUILogic;
        if (logic != null && logic.isOpen())
        {
            logic.RefreshEquipPet();
        }

        if (m_LevelEffect != null)
        {
            if (petLevelDir != null)
            {
                m_LevelEffect.transform.localPosition = new Vector3(-420, 200 - petLevelDir.Count * 30, 0);
            }
            if (m_LevelEffect.activeSelf)
            {
                m_LevelEffect.SetActive(false);
            }
            m_LevelEffect.SetActive(true);

            UIHelper.DelayInvoke(0.5f, (s, e) =>
            {
                m_LevelEffect.SetActive(false);
            });
        }
    }

    /// <summary>
    /// Load step for tab 1: builds the petLevelDir rows. nowshowArr holds the pet's current player
    /// bonuses as text, Type 0 as a percent and Type 1 as an integer. With a next level each row
    /// pairs the current value with the next one in green; at the top level rows show current
    /// values only.
    /// </summary>
    private void LoadPetLevelInfo()
    {
        if (petLevelDir != null)
        {
            petLevelDir.Clear();
        }
        int currentLevel = petData.Forge_level;
        Dictionary<string, string> nowshowArr = new Dictionary<string, string>();
        // Current player bonuses for this pet; only read when a current level-up config exists.
        Dictionary<string, float> playerPropertyWithColor = PetDataController.CalcuatePlayerPropertyNew(petData.Id, petData.GoodsID);
        if (this.PetLevelUpVO != null)
        {
            System.Collections.Generic.Dictionary<string, float>.Enumerator iter = playerPropertyWithColor.GetEnumerator();
            while (iter.MoveNext())
            {
                float data = iter.Current.Value;
                RoleTipVO vo = RoleTipVO.GetVoByZiDuan(iter.Current.Key);
                if(vo != null)
                {
                    if (vo.Type == 0)
                    {
                        nowshowArr.Add(iter.Current.Key, Global.CalcuateFloat(data * 100) + "%");
                    }
                    else if (vo.Type == 1)
                    {
                        nowshowArr.Add(iter.Current.Key, (int)data + string.Empty);
                    }
                }
            }
        }
        if (petLevelDir != null)
        {
            // A next-level config means the pet can still level, so rows show a before → after
            // pair.
            if (NextPetLevelUpVO != null)
            {
                    //伤害
                    float curVarMax = PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 8, 95, false);
                    float nextVarMax = PetDataController.CalcuateNextPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 8, 95, false, true);
                    float curVarMin = PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 7, 95, true);
                    float nextVarMin = PetDataController.CalcuateNextPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 7, 95, true, true);

                    // AttackType 1 or -1 adds the first attack row, and 2 or -1 adds the second; a
                    // row appears only when its next maximum is above 0. DefenseType is handled
                    // the same way for the two defence rows.
                    if (petVO.AttackType == 1 || petVO.AttackType == -1)
                    {
                        if(nextVarMax > 0)
                        {
                            petLevelDir.Add(Localization.Get("STR_WULIGONGJI6211") + (int)curVarMin + "-" + (int)curVarMax + "[-][-]",
                                             "[7AE47AFF]" + (int)nextVarMin + "-" + (int)nextVarMax + "[-]");
                        }
                    }

                    //伤害
                    curVarMax = PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 10, 96, false);
                    nextVarMax = PetDataController.CalcuateNextPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 10, 96, false, true);
                    curVarMin = PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 9, 96, true);
                    nextVarMin = PetDataController.CalcuateNextPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 9, 96, true, true);
                    if (petVO.AttackType == 2 || petVO.AttackType == -1)
                    {
                        if (nextVarMax > 0)
                        {
                            petLevelDir.Add(Localization.Get("STR_MOFAGONGJI6212") + (int)curVarMin + "-" + (int)curVarMax + "[-][-]",
                                             "[7AE47AFF]" + (int)nextVarMin + "-" + (int)nextVarMax + "[-]");
                        }
                    }

                    //防御
                    float pcurPhDef = 0;
                    float pnextPhDef = 0;
                    float mcurPhDef = 0;
                    float mnextPhDef = 0;

                    if (petVO.DefenseType == 1 || petVO.DefenseType == -1)
                    {
                        pcurPhDef = PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 4, 98, false);
                        pnextPhDef = PetDataController.CalcuateNextPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 4, 98, false, true);
                        mcurPhDef = PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 3, 98, true);
                        mnextPhDef = PetDataController.CalcuateNextPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 3, 98, true, true);

                        if (pnextPhDef > 0)
                        {
                            petLevelDir.Add(Localization.Get("STR_WULIFANGYU6213") + (int)mcurPhDef + "-" + (int)pcurPhDef + "[-][-]",
                                             "[7AE47AFF]" + (int)mnextPhDef + "-" + (int)pnextPhDef + "[-]");
                        }
                    }

                    if (petVO.DefenseType == 2 || petVO.DefenseType == -1)
                    {
                        pcurPhDef = PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 6, 99, false);
                        pnextPhDef = PetDataController.CalcuateNextPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 6, 99, false, true);
                        mcurPhDef = PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 5, 99, true);
                        mnextPhDef = PetDataController.CalcuateNextPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 5, 99, true, true);
                        if (pnextPhDef > 0)
                        {
                            petLevelDir.Add(Localization.Get("STR_MOFAFANGYU6214") + (int)mcurPhDef + "-" + (int)pcurPhDef + "[-][-]",
                                             "[7AE47AFF]" + (int)mnextPhDef + "-" + (int)pnextPhDef + "[-]");
                        }
                    }

                // Player bonus rows at the next level. A field missing from nowshowArr shows 0 or
                // 0% as its current value, and ids 45 and 46 are skipped.
                Dictionary<string, float> playerLevelDic = PetDataController.CalcuatePlayerNextLevelProperty(petData);
                if (playerLevelDic != null && playerLevelDic.Count > 0)
                {
                    System.Collections.Generic.Dictionary<string, float>.Enumerator iter = playerLevelDic.GetEnumerator();
                    while (iter.MoveNext())
                    {
                        string key = iter.Current.Key;
                        string name = RoleTipVO.GetNameByZiDuan(key);
                        float value = iter.Current.Value;
                        RoleTipVO vo = RoleTipVO.GetVoByZiDuan(key);
                        if (vo != null)
                        {
                            if (vo.ID == 45 || vo.ID == 46) continue;
                            if (vo.Type == 0)
                            {
                                if (nowshowArr.ContainsKey(iter.Current.Key))
                                {
                                    petLevelDir.Add(@"[8dacc8]" + name + @":  [ffffff]" + nowshowArr[iter.Current.Key] + @"[-][-]", @"[7AE47AFF]" + Global.CalcuateFloat(value * 100) + @"%[-]");
                                }
                                else
                                {
                                    petLevelDir.Add(@"[8dacc8]" + name + @":  [ffffff]0%[-][-]", @"[7AE47AFF]" + Global.CalcuateFloat(value * 100) + @"%[-]");
                                }
                            }
                            else if (vo.Type == 1)
                            {
                                if (nowshowArr.ContainsKey(iter.Current.Key))
                                {
                                    petLevelDir.Add(@"[8dacc8]" + name + @":  [ffffff]" + nowshowArr[iter.Current.Key] + @"[-][-]", @"[7AE47AFF]" + (int)value + @"[-]");
                                }
                                else
                                {
                                    petLevelDir.Add(@"[8dacc8]" + name + @":  [ffffff]0[-][-]", @"[7AE47AFF]" + (int)value + @"[-]");
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Top level: current values only, in white.
                if (petVO.AttackType == 1 || petVO.AttackType == -1)
                {
                    float curMinVar = PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO,skillAddproperty, 7, 95, true);
                    float curMaxVar = PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 8, 95, false);

                    petLevelDir.Add(Localization.Get("STR_WULIGONGJI6215"), "[ffffff]" + (int)curMinVar + "-" + (int)curMaxVar + @"[-]");
                }

                if (petVO.AttackType == 2 || petVO.AttackType == -1)
                {
                    // The variable names are swapped compared with the other rows. Printing
                    // curMaxVar first puts the value of the call with true first, as in the rows
                    // above.
                    float curMinVar = PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 10, 96, false);
                    float curMaxVar = PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 9, 96, true);

                    petLevelDir.Add(Localization.Get("STR_MOFAGONGJI6216"), "[ffffff]" + (int)curMaxVar + "-" + (int)curMinVar + @"[-]");
                }

                // Computed before the type checks; the second defence branch overwrites pcurPhDef
                // with its own value.
                float pcurPhDef = PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 4, 98, false);
                float pnextPhDef = PetDataController.CalcuateNextPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 4, 98, false, true);
                float mcurPhDef = 0;

                if (petVO.DefenseType == 1 || petVO.DefenseType == -1)
                {
                    mcurPhDef = PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 3, 98, true);
                    petLevelDir.Add(Localization.Get("STR_WULIFANGYU6217"), "[ffffff]" + (int)mcurPhDef + "-" + (int)pcurPhDef + "[-]");
                }
                if (petVO.DefenseType == 2 || petVO.DefenseType == -1)
                {
                    mcurPhDef = PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 5, 99, true);
                    pcurPhDef = PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 6, 99, false);
                    petLevelDir.Add(Localization.Get("STR_MOFAFANGYU6218"), "[ffffff]" + (int)mcurPhDef + "-" + (int)pcurPhDef + "[-]");
                }
                if (nowshowArr != null && nowshowArr.Count > 0)
                {
                    System.Collections.Generic.Dictionary<string, string>.Enumerator iter = nowshowArr.GetEnumerator();
                    while (iter.MoveNext())
                    {
                        RoleTipVO vo = RoleTipVO.GetVoByZiDuan(iter.Current.Key);
                        if (vo == null) continue;
                        if (vo.ID == 45 || vo.ID == 46) continue;
                        string name = vo.Name;
                        petLevelDir.Add(@"[8dacc8]" + name + @":", @"[ffffff]" + iter.Current.Value + @"[-]");
                    }
                }

                // Star properties not already in basicPropDir get their own rows. basicPropDir
                // holds whatever the property tab last loaded.
                if (petStarVO != null && petStarVO.starPropertyDir != null && petStarVO.starPropertyDir.Count > 0)
                {
                    System.Collections.Generic.Dictionary<int, float>.Enumerator iter = petStarVO.starPropertyDir.GetEnumerator();
                    while (iter.MoveNext())
                    {
                        RoleTipVO sVO = ConfigVO<RoleTipVO>.Instance.GetData(iter.Current.Key);
                        if (sVO == null)
                            continue;
                        if (sVO.ID == 45 || sVO.ID == 46) continue;

                        string ziduanV = sVO.ZiDuan;
                        string ziduanName = sVO.Name;

                        if (!basicPropDir.ContainsKey(ziduanV))
                        {
                            if (sVO.Type == 1)
                            {
                                petLevelDir.Add(@"[8dacc8]" + ziduanName + @":", @"[ffffff]" + iter.Current.Value + @"[-]");
                            }
                            else
                            {
                                petLevelDir.Add(@"[8dacc8]" + ziduanName + @":", @"[ffffff]" + iter.Current.Value * 100 + @"%[-]");
                            }
                        }
                    }
                }
            }
        }
    }

    private void ClearPetLevelUI()
    {
        m_LevelUpPanel.SetActive(false);
    }

    /// <summary>
    /// Child 0 holds the left text and child 2 the right text; child 3 shows only below the top
    /// level.
    /// </summary>
    private void SpawnLevelItem(string leftStr, string rightStr, bool isShow = true)
    {
        GameObject itemObj = UnityEngine.Object.Instantiate(m_PropertyItem, Vector3.zero, Quaternion.identity) as GameObject;
        m_LevelItemGrid.AddChild(itemObj.transform);
        itemObj.SetActive(true);
        itemObj.transform.GetChild(0).GetComponent<UILabel>().text = leftStr;
        itemObj.transform.GetChild(2).GetComponent<UILabel>().text = rightStr;
        itemObj.transform.GetChild(3).gameObject.SetActive(isShow);
        m_LevelItemGrid.Reposition();
    }

    #endregion


    #region 精灵升星界面
    //界面初始化
    private void InitPetStarUI()
    {
        m_ShengXingPanel.SetActive(false);
    }

    /// <summary>
    /// Builds the star-up success window. data is the pet after the upgrade, and the new values
    /// come from petData and the cached petStarVO, so they show the new star once UpdateData has
    /// received the upgraded pet.
    /// </summary>
    public void OpenShengXingSuccess(GoodsData data)
    {
        int goodid = data.GoodsID;
        int level = data.AppendPropLev;
        PetFightUILogic logic =
            GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_JingLin_Main) as
                PetFightUILogic;
        if (logic != null && logic.isOpen())
        {
            logic.RefreshEquipPet();
        }
        // level − 1 is the star before the upgrade; without that config (for example at level 0)
        // no window opens.
        PetStarVO oldVo = PetStarVO.GetVOBylevelAndId(goodid, level - 1);

        if (oldVo == null)
            return;
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_GrapeUpSuccess);
        GradeUpSuccessLogic gradeUpLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GrapeUpSuccess) as GradeUpSuccessLogic;
        if (gradeUpLogic != null)
        {
            DictionaryView<int, GradeUpData> proDir = new DictionaryView<int, GradeUpData>();
            // Row 1 is a header with empty texts, and count numbers the following rows from 2.
            // Each of those rows pairs the old value with the new one in green.
            proDir.Add(1, new GradeUpData(1, "", "", ""));
            int count = 2;
            if (petVO != null)
            {
                if (petVO.BasecPropertyDir != null && petVO.BasecPropertyDir.Count > 0)
                {
                    AldaRix.Common.DictionaryView<string, List<float>>.Enumerator iter = petVO.BasecPropertyDir.GetEnumerator();
                    while (iter.MoveNext())
                    {
                        List<float> basicPropList = new List<float>();
                        // 需要处理几个特殊的属性
                        if (iter.Current.Key.Equals(ExtProp.Attack.ToString()))
                        {
                            proDir.Add(count++, new GradeUpData(2,
                                    string.Concat((int)PetDataController.CalcuatePrePropertyNew(petData, oldVo, petVO, petTuPoVO, skillAddproperty, 7, 95, true), "-",
                                        (int)PetDataController.CalcuatePrePropertyNew(petData, oldVo, petVO, petTuPoVO, skillAddproperty, 8, 95, false)),
                                    string.Concat("[7AE47AFF]", (int)PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 7, 95, true), "-",
                                    (int)PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 8, 95, false), "[-]"),
                                    Localization.Get("STR_WULIGONGJI6219")));
                        }
                        else if (iter.Current.Key.Equals(ExtProp.Mattack.ToString()))
                        {
                            proDir.Add(count++, new GradeUpData(2,
                                    string.Concat((int)PetDataController.CalcuatePrePropertyNew(petData, oldVo, petVO, petTuPoVO, skillAddproperty, 9, 96, true), "-",
                                        (int)PetDataController.CalcuatePrePropertyNew(petData, oldVo, petVO, petTuPoVO, skillAddproperty, 10, 96, false)),
                                    string.Concat("[7AE47AFF]", (int)PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 9, 96, true), "-",
                                    (int)PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 10, 96, false), "[-]"),
                                    Localization.Get("STR_MOFAGONGJI6220")));
                        }
                        else if (iter.Current.Key.Equals(ExtProp.PhDefense.ToString()))
                        {
                            proDir.Add(count++, new GradeUpData(2,
                                    string.Concat((int)PetDataController.CalcuatePrePropertyNew(petData, oldVo, petVO, petTuPoVO, skillAddproperty, 3, 98, true), "-",
                                        (int)PetDataController.CalcuatePrePropertyNew(petData, oldVo, petVO, petTuPoVO, skillAddproperty, 4, 98, false)),
                                    string.Concat("[7AE47AFF]", (int)PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 3, 98, true), "-",
                                    (int)PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 4, 98, false), "[-]"),
                                    Localization.Get("STR_WULIFANGYU6221")));
                        }
                        else if (iter.Current.Key.Equals(ExtProp.MaDefense.ToString()))
                        {
                            proDir.Add(count++, new GradeUpData(2,
                                    string.Concat((int)PetDataController.CalcuatePrePropertyNew(petData, oldVo, petVO, petTuPoVO, skillAddproperty, 5, 99, true), "-",
                                        (int)PetDataController.CalcuatePrePropertyNew(petData, oldVo, petVO, petTuPoVO, skillAddproperty, 6, 99, false)),
                                    string.Concat("[7AE47AFF]", (int)PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 5, 99, true), "-",
                                    (int)PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, 6, 99, false), "[-]"),
                                    Localization.Get("STR_MOFAFANGYU6222")));
                        }
                        else
                        {
                            RoleTipVO vo = RoleTipVO.GetVoByZiDuan(iter.Current.Key);
                            if(vo == null)
                            {
                                continue;
                            }
                            if (vo.Type == 1)
                            {
                                proDir.Add(count++,
                                          new GradeUpData(2,
                                              (int)PetDataController.CalcuatePrePropertyNew(petData, oldVo, petVO, petTuPoVO, skillAddproperty, vo.ID) + "",
                                              "[7AE47AFF]" + (int)PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, vo.ID) + "[-]", String.Format("[adbac8]{0}：[-]", vo.Name)));
                            }
                            else
                            {
                                proDir.Add(count++,
                                          new GradeUpData(2,
                                              Global.CalcuateFloat(PetDataController.CalcuatePrePropertyNew(petData, oldVo, petVO, petTuPoVO, skillAddproperty, vo.ID) * 100) + "%",
                                              "[7AE47AFF]" + Global.CalcuateFloat(PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, vo.ID) * 100) + "%[-]", String.Format("[adbac8]{0}：[-]", vo.Name)));
                            }
                        }
                    }
                }
            }
            // Star-only properties that basicPropDir does not list as base properties get rows
            // too.
            if (petVO != null && petStarVO != null && petStarVO.starPropertyDir != null && petStarVO.starPropertyDir.Count > 0)
            {
                System.Collections.Generic.Dictionary<int, float>.Enumerator itera = petStarVO.starPropertyDir.GetEnumerator();
                while (itera.MoveNext())
                {
                    RoleTipVO vo = ConfigVO<RoleTipVO>.Instance.GetData(itera.Current.Key);
                    if (vo == null)
                        continue;
                    string ziduan = vo.ZiDuan;
                    if (!basicPropDir.ContainsKey(ziduan))
                    {

                        RoleTipVO curVO = RoleTipVO.GetVoByZiDuan(ziduan);
                        if(curVO == null)
                        {
                            continue;
                        }
                        if (curVO.Type == 1)
                        {
                            proDir.Add(count++,
                                      new GradeUpData(2,
                                          PetDataController.CalcuatePrePropertyNew(petData, oldVo, petVO, petTuPoVO, skillAddproperty, itera.Current.Key) + "",
                                          "[7AE47AFF]" + PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, itera.Current.Key) + "[-]", String.Format("[adbac8]{0}：[-]", vo.Name)));
                        }
                        else
                        {
                            proDir.Add(count++,
                                      new GradeUpData(2,
                                          Global.CalcuateFloat(PetDataController.CalcuatePrePropertyNew(petData, oldVo, petVO, petTuPoVO, skillAddproperty, itera.Current.Key) * 100) + "%",
                                          "[7AE47AFF]" + Global.CalcuateFloat(PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, skillAddproperty, itera.Current.Key) * 100) + "%[-]", String.Format("[adbac8]{0}：[-]", vo.Name)));
                        }
                    }
                }
            }
            // changMagics holds the skills LoadPetStarInfo last found as added by the next star.
            List<MagicInfoVO> skillList = new List<MagicInfoVO>();
            DictionaryView<int, MagicInfoVO>.Enumerator itera1 = changMagics.GetEnumerator();
            while (itera1.MoveNext())
            {
                skillList.Add(itera1.Current.Value);
            }
            gradeUpLogic.ShowData(string.Empty, proDir, 2);
            gradeUpLogic.ShowPetStarSuccess(data, skillList, false, string.Empty, false);
        }
    }

    /// <summary>
    /// Draws the star tab and returns early without a star config. Cost icons come from StarCost.
    /// At the top star both skill grids are filled; below it, the fragment counter, the cost icon
    /// and the next-star preview are drawn.
    /// </summary>
    private void RefreshPetStarUI()
    {

        //刷新升星界面
        int currentLevel = petData.AppendPropLev;

		int maxLevel = PetStarVO.GetMaxStars(petData.GoodsID);
		if(petStarVO == null)
			return;
        if (m_PlayerPropertyGrid.GetChildList().Count>0)
        {
            m_PlayerPropertyGrid.ClearListBox();
        }
        // Clicking a cost icon opens the guide for that goods id.
        List<GoodsData> gds = UIHelper.ParseRewardGoodsList(petStarVO.StarCost, 0, int.MaxValue);

        if (gds != null && gds.Count > 0)
        {
            for (int i = 0; i < gds.Count; i++)
            {
                GoodsIcon icon = GoodIconManager.GetGoodsIcon();
                icon.goodsData = gds[i];
                icon.NeedGoodsCount = gds[i].GCount;
                icon.SetPartent(m_PlayerPropertyGrid.transform);
        
                icon.TipType = 1;
                icon.OnMouseButtonUp = (s) =>
                {
                    Super.ShowGuideWindow(icon.goodsData.GoodsID);
                };
                m_PlayerPropertyGrid.AddChild(icon.transform);
            }
        }
        m_PlayerPropertyGrid.Reposition();


        // The two views and the player property block switch on whether a next star exists by
        // config.
        m_NotStarUpAll.SetActive(currentLevel < maxLevel);
        m_StarUpAll.SetActive(currentLevel >= maxLevel);
		m_StarPlayerProperty.SetActive(currentLevel < maxLevel);
        RefreshEffectTips();

        // Children 1 and 2 of the top bar show only below the top star.
        m_TopShengXing.transform.GetChild(1).gameObject.SetActive(currentLevel < maxLevel);
        m_TopShengXing.transform.GetChild(2).gameObject.SetActive(currentLevel < maxLevel);

        // StarParam is shown as a percent: 0.15 becomes 15.
        m_StarLeftLab.text = string.Format(TMUITool.GetStringByLocalization("STR_PET_GRADEUP_TITLE"), petStarVO.StarParam * 100);

        // Without a next-star config the right label keeps its old text until the top-star branch
        // clears it.
        PetStarVO nextVo = PetStarVO.GetVOBylevelAndId(goodsVO.ID, currentLevel + 1);
        if (nextVo != null)
            m_StarRightLab.text = nextVo.StarParam * 100 + "%";

        // At the top star, m_StarCombatGrid gets the first two skillDir entries by position and
        // m_StarShouHuGrid gets the entries with tag up to 2.
        if (currentLevel >= maxLevel)
        {
            m_StarRightLab.text = string.Empty;

            if (m_StarCombatGrid.GetChildList().Count > 0)
            {
                m_StarCombatGrid.ClearListBox();
            }
            // The skill headings inside the top-star view are hidden here and shown again below
            // the top star.
            m_StarUpAll.transform.FindChild(ShouHuSkill).gameObject.SetActive(false);
            m_StarUpAll.transform.FindChild(CombatSkill).gameObject.SetActive(false);
            if (skillDir != null && skillDir.Count > 0)
            {
                int index = 0;
                DictionaryView<int, PetMagicComplex>.Enumerator itera = skillDir.GetEnumerator();
                while (itera.MoveNext())
                {
                    if (index < 2)
                    {
                        PetSkillItem item = SpawnSkillItem(itera.Current.Value, itera.Current.Key, m_StarCombatGrid);
                        if (item != null)
                        {
                            item.tag = itera.Current.Key;
                            item.starVo = PetStarVO.GetPetVOByLevelAndId(petData.GoodsID, petData.AppendPropLev);
                            item.RefreshUI();
                        }
                    }
                    else
                    {
                        break;
                    }
                    index++;
                }
            }


            if (m_StarShouHuGrid.GetChildList().Count > 0)
            {
                m_StarShouHuGrid.ClearListBox();
            }
            if (skillDir != null && skillDir.Count > 0)
            {
                int index = 0;
                DictionaryView<int, PetMagicComplex>.Enumerator iter = skillDir.GetEnumerator();
                while (iter.MoveNext())
                {
                    if (iter.Current.Key <= 2)
                    {
                        PetSkillItem item = SpawnShowHuSkillItem(iter.Current.Value, iter.Current.Key, m_StarShouHuGrid);
                        if (item != null)
                        {
                            item.tag = iter.Current.Key;
                            item.starVo = PetStarVO.GetPetVOByLevelAndId(petData.GoodsID, petData.AppendPropLev);
                            item.RefreshUI();
                        }
                    }
                    index++;
                }
            }
        }
        else
        {
            m_StarUpAll.transform.FindChild(ShouHuSkill).gameObject.SetActive(true);
            m_StarUpAll.transform.FindChild(CombatSkill).gameObject.SetActive(true);

            string[] arr = null;
            if (petStarVO != null)
            {
                arr = petStarVO.StarCost.Split(',');
            }

            int itemCount = 0;
            int fragmentCount = 0;
            int maxCount = 0;
            // Counts for the pet's fragments, filled through out parameters.
            PetDataController.GetPetSuiPian(petData.GoodsID, out itemCount, out fragmentCount, out maxCount);

            

            // The text and m_ItemSliderCommon use itemCount, and m_ItemSlider uses fragmentCount;
            // itemCount 30 of 50 gives "30/50" and 0.6.
            m_itemNum.text = itemCount + "/" + maxCount;
            m_ItemSlider.value = fragmentCount * 1.0f / maxCount;
            m_ItemSliderCommon.value = itemCount * 1.0f / maxCount;

            // The left parent is emptied so a single cost icon can be placed in it.
            if (m_LeftParent.transform.GetChildCount() > 0)
            {
                for (int i = 0; i < m_LeftParent.transform.GetChildCount(); i++)
                {
                    UnityEngine.Object.DestroyImmediate(m_LeftParent.transform.GetChild(i).gameObject);
                }
            }

            if (m_LeftParent.transform.GetChildCount() <= 0)
            {
                GoodsIcon icon = GoodIconManager.GetGoodsIcon();
                if (icon != null)
                {
                    if (petStarVO != null)
                    {
                        // The icon shows the first id in StarCost, taken as the text before the
                        // first comma.
                        icon.GoodsId = int.Parse(petStarVO.StarCost.Split(',')[0]); 
                    }
                    icon.SetPartent(m_LeftParent.transform);
                    icon.TipType = 1;
                    icon.GoodImg.GetComponent<UITexture>().SetDimensions(60, 60);
                    icon.BackgroundSprite.SetDimensions(71, 71);
                    icon.OnMouseButtonUp = (s) =>
                    {
                        TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true, null, true, true);
                    };
                }
            }
            


            if (m_SkillGrid.GetChildList().Count > 0)
            {
                m_SkillGrid.ClearListBox();
            }
            // The added-property list is cleared on every refresh, even when the skill preview is
            // used instead.
            m_SkillGridAddItem.ClearListBox();

            m_PropertyStaticSkill.text = string.Format(TMUITool.GetStringByLocalization("STR_PET_GRADEUP_GAIN"),petStarVO.StarLevel + 1);
            // Preview: the skills the next star adds when there are any, otherwise rows from
            // StarProperty read as field,value pairs separated by |. A pair that is not exactly
            // two parts is skipped.
            DictionaryView<int, MagicInfoVO>.Enumerator itera = changMagics.GetEnumerator();
            if (changMagics != null && changMagics.Count > 0)
            {
                while (itera.MoveNext())
                {
                    SpawnStarSkillItem(itera.Current.Value, NextPetStarVO, itera.Current.Key);
                }
            }
            else
            {
                string property = petStarVO.StarProperty;
                if (!string.IsNullOrEmpty(property))
                {
                    string[] propertys = property.Split('|');
                    if (propertys != null && propertys.Length > 0)
                    {
                        for (int i = 0; i < propertys.Length; i++)
                        {
                            string row = propertys[i];
                            if (!string.IsNullOrEmpty(row))
                            {
                                string[] valueArr = row.Split(',');
                                if (valueArr != null && valueArr.Length == 2)
                                {
                                    SpawnSkillAddItem(valueArr[0], float.Parse(valueArr[1]));
                                }
                            }
                        }
                    }
                }
            }
        }
        m_StarPlayerProperty.transform.localPosition = new Vector3(-5, -406, 0);
    }

    /// <summary>
    /// Row for one added property: Type 1 shows +value and others +value × 100 %, so 0.05 becomes
    /// +5%. An unknown field leaves the template text.
    /// </summary>
    private GameObject SpawnSkillAddItem(string ext, float value)
    {
        GameObject itemObj = UnityEngine.Object.Instantiate(m_AddStarItem, Vector3.zero, Quaternion.identity) as GameObject;
        m_SkillGridAddItem.AddChild(itemObj.transform);
        itemObj.SetActive(true);
        RoleTipVO vo = RoleTipVO.GetVoByZiDuan(ext);
        if(vo != null)
            {
                if (vo.Type == 1)
                {
                    itemObj.GetComponent<UILabel>().text = vo.Name + "  [ffffff]+"+value + "[-]";
                }
                else
                {
                    itemObj.GetComponent<UILabel>().text = vo.Name + "  [ffffff]+" + value*100 + "%[-]";
                }
        }
        return itemObj;
    }

    /// <summary>
    /// Star-tab skill row for the next star; RefreshNormalUI(true) draws it.
    /// </summary>
    private PetSkillItem SpawnStarSkillItem(MagicInfoVO magics, PetStarVO starVo, int tag)
    {
        GameObject itemObj = UnityEngine.Object.Instantiate(m_PetStarSkillItem, Vector3.zero, Quaternion.identity) as GameObject;

        m_SkillGrid.AddChild(itemObj.transform);
        itemObj.SetActive(true);

        PetSkillItem item = itemObj.GetComponent<PetSkillItem>();
        item.magics = magics;
        item.starVo = starVo;
        item.tag = tag;
        item.RefreshNormalUI(true);

        return item;
    }

    /// <summary>
    /// Row with a name, a current value and an increase. Children 2 and 3 show only with showAdd,
    /// and child 4 is the background. The row goes to m_StarBasicPropertyGrid unless a grid is
    /// given.
    /// </summary>
    private void SpawnStarBasicItem(string leftStr1, string leftStr2, string addValue, UIGrid parent = null, bool showAdd = false, bool showbg = false)
    {
        GameObject itemObj = UnityEngine.Object.Instantiate(m_StarBasicPropertyItem, Vector3.zero, Quaternion.identity) as GameObject;
        itemObj.transform.GetChild(0).GetComponent<UILabel>().text = leftStr1;
        itemObj.transform.GetChild(1).GetComponent<UILabel>().text = leftStr2;
        itemObj.transform.GetChild(2).GetComponent<UILabel>().text = addValue;
        itemObj.transform.GetChild(1).gameObject.SetActive(true);
        itemObj.transform.GetChild(2).gameObject.SetActive(showAdd);
        itemObj.transform.GetChild(3).gameObject.SetActive(showAdd);
        itemObj.transform.GetChild(4).gameObject.SetActive(showbg);
        itemObj.SetActive(true);
        if (parent == null)
        {
            m_StarBasicPropertyGrid.AddChild(itemObj.transform);
            m_StarBasicPropertyGrid.Reposition();
        }
        else
        {
            parent.AddChild(itemObj.transform);
            parent.Reposition();
        }
    }

    /// <summary>
    /// Load step for tab 2. playerAddProperty and starBasicProperty get [current, increase] pairs.
    /// The player increase is 0 when no next-star data exists, and a field missing from a non-empty
    /// next set is left out.
    /// </summary>
    private void LoadPetStarInfo()
    {
        if (starBasicProperty.Count > 0)
        {
            starBasicProperty.Clear();
        }
        if (playerAddProperty.Count > 0)
        {
            playerAddProperty.Clear();
        }

        // Current player bonuses from the star; each field is matched against the next-star set
        // below.
        Dictionary<string, float> curStarPlayerProperty = PetDataController.PlayerPropertyCurAdd(petData.GoodsID);
        if (curStarPlayerProperty != null && curStarPlayerProperty.Count > 0)
        {
            System.Collections.Generic.Dictionary<string, float>.Enumerator iter = curStarPlayerProperty.GetEnumerator();
            while (iter.MoveNext())
            {
                Dictionary<string, float> nextStarPlayerProperty = PetDataController.PlayerPropertyNextAdd(petData.GoodsID);
                if (nextStarPlayerProperty.Count > 0)
                {
                    if (nextStarPlayerProperty.ContainsKey(iter.Current.Key))
                    {
                        List<float> addList = new List<float>();
                        addList.Add(iter.Current.Value);
                        addList.Add(nextStarPlayerProperty[iter.Current.Key] - iter.Current.Value);
                        playerAddProperty.Add(iter.Current.Key, addList);
                    }
                }
                else
                {
                    List<float> addList = new List<float>();
                    addList.Add(iter.Current.Value);
                    addList.Add(0);
                    playerAddProperty.Add(iter.Current.Key, addList);
                }
            }
        }

        // petVO must exist here, since its property table is read without a null check.
        if (petVO.BasecPropertyDir != null && petVO.BasecPropertyDir.Count > 0)
        {
            AldaRix.Common.DictionaryView<string, List<float>>.Enumerator iter = petVO.BasecPropertyDir.GetEnumerator();
            while (iter.MoveNext())
            {
                List<float> basicPropList = new List<float>();
                // Each key is converted to ExtProp the same way as in LoadPropertyInfo, so a
                // non-enum key throws.
                float curStarFairyProperty = PetDataController.PetPropertyCurAddNew(petVO.ID, (ExtProp)(int)System.Enum.Parse(typeof(ExtProp), iter.Current.Key));
                basicPropList.Add(curStarFairyProperty);
                basicPropList.Add(PetDataController.PetPropertyNextAddNew(petVO.ID, (ExtProp)(int)System.Enum.Parse(typeof(ExtProp), iter.Current.Key)) - curStarFairyProperty);
                starBasicProperty.Add(iter.Current.Key, basicPropList);
            }
        }

        if (curMagics != null)
        {
            curMagics.Clear();
        }
        if (nextMagics != null)
        {
            nextMagics.Clear();
        }

        // Current and next skill tables are rebuilt from ActivateMagics; without a next star,
        // nextMagics stays empty.
        if (petStarVO != null)
        {
            curMagics = GetMagicDirByStarVo(petStarVO);
        }

        if (NextPetStarVO != null)
        {
            nextMagics = GetMagicDirByStarVo(NextPetStarVO);
        }

        changMagics.Clear();
        // Only tags absent from the current star are added; a tag in both is left out whether or
        // not its skill id changed. Current {1:500} and next {1:501, 2:600} give {2:600}.
        if (nextMagics != null && nextMagics.Count > 0)
        {
            DictionaryView<int, MagicInfoVO>.Enumerator iter = nextMagics.GetEnumerator();
            while (iter.MoveNext())
            {
                int tag = iter.Current.Key;
                MagicInfoVO magicVo = iter.Current.Value;
                if (curMagics != null && curMagics.ContainsKey(tag))
                {
                    if (magicVo.ID != curMagics[tag].ID)
                    {
                        continue;
                    }
                }
                else
                {
                    changMagics.Add(tag, magicVo);
                }
            }
        }

        LoadPetSkillInfo();
    }

    /// <summary>
    /// Parses ActivateMagics into tag → skill record; empty or -1 gives an empty table, and a
    /// repeated tag would make Add throw.
    /// </summary>
    private DictionaryView<int, MagicInfoVO> GetMagicDirByStarVo(PetStarVO starVo)
    {
        DictionaryView<int, MagicInfoVO> list = new DictionaryView<int, MagicInfoVO>();
        string skill = starVo.ActivateMagics;
        if (!string.IsNullOrEmpty(skill) && !skill.Equals("-1"))
        {
            string[] skillArr = skill.Split('|');
            if (skillArr.Length > 0)
            {
                for (int i = 0; i < skillArr.Length; i++)
                {
                    int tag = int.Parse(skillArr[i].Split(',')[0]);//1.2.3.4
                    int skillId = int.Parse(skillArr[i].Split(',')[1]);
                    MagicInfoVO magicVO = ConfigVO<MagicInfoVO>.Instance.GetData()[skillId];
                    list.Add(tag, magicVO);
                }
            }
        }

        return list;
    }

    private void ClearPetStarUI()
    {
        m_ShengXingPanel.SetActive(false);
    }
    #endregion
    //------------------------------------------
    private void RefreshRedPoint()
    {
        Transform tran = m_LevelUpBtn.transform.FindChild("RedPoint");
        Transform tran1 = m_ShengJiBtn.transform.FindChild("RedPoint");

        bool canUpLv = PetDataController.CanLevelUp(petData);
        if (tran != null)
        {
            tran.gameObject.SetActive(canUpLv);
        }
        if (tran1 != null)
        {
            tran1.gameObject.SetActive(canUpLv);
        }

        Transform tranStar = m_StarUpBtn.transform.FindChild("RedPoint");
        Transform tranStar1 = m_ShengXingBtn.transform.FindChild("RedPoint");
        bool canStarUp = PetDataController.CanStarUp(petData);
        if (tranStar != null)
        {
            tranStar.gameObject.SetActive(canStarUp);
        }
        if (tranStar1 != null)
        {
            tranStar1.gameObject.SetActive(canStarUp);
        }

		Transform tranJue = m_JueXingBtn.transform.FindChild("RedPoint");
		Transform tranJue1 = m_AwakenBtn.transform.FindChild("RedPoint");
		bool canJue = PetDataController.CanAwaken(petData);
		if (tranJue != null) {
			tranJue.gameObject.SetActive (canJue);
		}

		if (tranJue1 != null) {
			tranJue1.gameObject.SetActive (canJue);
		}

    }

    #region 精灵绝性界面
    /// <summary>
    /// The awakening tab has no load step; RefreshPetAwakenUI gathers everything it shows.
    /// </summary>
    private void LoadPetAwakenInfo()
    {
    }

    /// <summary>
    /// Walks the seal configs in enumeration order, each covering max consecutive numbers, and
    /// returns the one whose block holds num. With max 10 and num 25 it returns the third entry
    /// (0–9, 10–19, 20–29); it returns null when num is past the last block.
    /// </summary>
    public PetSealVO GetVOByNumber(int max, int num)
    {
        DictionaryView<int, PetSealVO> sealDic = ConfigVO<PetSealVO>.Instance.GetData();
        if (sealDic != null)
        {
            int total = 0;
            DictionaryView<int, PetSealVO>.Enumerator iter = sealDic.GetEnumerator();
            while (iter.MoveNext())
            {
                PetSealVO sealVO = iter.Current.Value;
                // total is the first number of the current block.
                if (num < total + max)
                {
                    return sealVO;
                }
                total += max;
            }
            iter.Dispose();
        }
        return null;
    }

    private void InitPetAwakenUI()
    {
        m_JueXingPanel.SetActive(true);
        m_JueXingLeft.SetActive(true);
    }

    /// <summary>
    /// Fills one awakening attribute row: the name and old value, plus the arrow and next value
    /// only when a next value exists. The background shows when isShow is true, and an element icon
    /// shows for ids in RoleTipVO.LIST_ELEMENT_MAX_MIN_ID.
    /// </summary>
    private void RefreshAttribute(GameObject obj, BaseAttributeData data, bool isShow)
    {
        UISprite jiantou = GetSprite("jiantou", obj);
        UISprite bg = GetSprite("txtbak", obj);
        UISprite icon = GetSprite("AttriYsIcon", obj);

        UILabel nameLabel = GetLabel("AttributeName", obj);
        UILabel oldAttrLabel = GetLabel("AttributeLabel", obj);
        UILabel nextAttrLabel = GetLabel("AttributeAddLabel", obj);

        nameLabel.text = data.name;
        oldAttrLabel.text = data.oldAttr;
        if (data.nextAttr == null || data.nextAttr.Equals(string.Empty))
        {
            nextAttrLabel.text = string.Empty;
            ShowHideTool.SetObjEnable(jiantou.gameObject, false);
            ShowHideTool.SetObjEnable(nextAttrLabel.gameObject, false);
        }
        else
        {
            nextAttrLabel.text = data.nextAttr;
            ShowHideTool.SetObjEnable(jiantou.gameObject, true);
            ShowHideTool.SetObjEnable(nextAttrLabel.gameObject, true);
        }
        ShowHideTool.SetObjEnable(bg.gameObject, isShow);

        // Element icons are chosen from the element type that the attribute id maps to.
        bool isShowIcon = RoleTipVO.LIST_ELEMENT_MAX_MIN_ID.Contains(data.id);
        int propType = 0;
        if (icon != null)
        {
            ShowHideTool.SetObjEnable(icon.gameObject, isShowIcon);
            if (isShowIcon)
            {
                propType = (int)RoleTipVO.GetElementProperty(data.id);
                icon.spriteName = RoleTipVO.GetElementPropIconName((ElementPorpType)propType);
                icon.MakePixelPerfect();
            }
        }
    }

    /// <summary>
    /// 刷新属性
    /// </summary>
    private void RefreshAttribute()
    {
        int index = 0;
        int count = m_AwakenAttributeGrid.transform.childCount;
        DictionaryView<int, BaseAttributeData> dic = new DictionaryView<int, BaseAttributeData>();
        DictionaryView<int, PetMagicComplex> skillDir = new DictionaryView<int, PetMagicComplex>();
        // The local skillDir hides the field, so the property tab's skills are untouched.
        PetDataController.GetPetAwakenBaseAttribute(petData, ref dic, ref skillDir);
        if (dic != null)
        {
            DictionaryView<int, BaseAttributeData>.Enumerator dicItr = dic.GetEnumerator();
            while (dicItr.MoveNext())
            {
                GameObject attributeItem = null;
                // Existing children are reused by position; extra rows are added from the
                // m_Attribute template.
                if (index < count)
                {
                    attributeItem = m_AwakenAttributeGrid.transform.GetChild(index).gameObject;
                }
                else
                {
                    attributeItem = NGUITools.AddChild(m_AwakenAttributeGrid.gameObject, m_Attribute);
                }
                attributeItem.SetActive(true);
                BaseAttributeData baseTemp = dicItr.Current.Value;
                if (baseTemp != null)
                {
                    // Even rows get the background here, the opposite of the property tab's
                    // striping.
                    RefreshAttribute(attributeItem, baseTemp, index % 2 == 0);
                }
                index++;
            }
            m_AwakenAttributeGrid.Reposition();
        }

        if (skillDir != null)
        {
            count = m_AwakenSkillGrid.transform.childCount;
            index = 0;
            DictionaryView<int, PetMagicComplex>.Enumerator iter = skillDir.GetEnumerator();
            while (iter.MoveNext())
            {
                int tag = iter.Current.Key;
                PetMagicComplex complex = iter.Current.Value;
                GameObject skillItem = null;
                if (count > index)
                {
                    skillItem = m_AwakenSkillGrid.transform.GetChild(index).gameObject;
                }
                else
                {
                    skillItem = UnityEngine.Object.Instantiate(m_PetSkillItem, Vector3.zero, Quaternion.identity) as GameObject;
                }
                if (skillItem != null)
                {
                    PetSkillItem item = skillItem.GetComponent<PetSkillItem>();
                    if (item != null)
                    {
                        skillItem.SetActive(true);
                        item.magicData = complex;
                        // Awakening items use tag 7 and count as activated only when the skill's
                        // ActionType is above 0.
                        item.tag = 7;
                        item.isAwaken = true;
                        item.isActivate = (complex.magicInfo == null || complex.magicInfo.ActionType <= 0) ? false : true;

                        PetAwarkVO vo = ConfigVO<PetAwarkVO>.Instance.GetData(tag);
                        // The upgrade tip shows for a pet with no seals and no awakening, or when
                        // (UnSealNum − 1) is a multiple of SkillLevelupSealNum. With step 5,
                        // UnSealNum 6 gives 5 % 5 = 0 and shows the tip; UnSealNum 7 hides it.
                        if (petData.UnSealNum == 0 && petData.EquipAwakeLevel == 0)
                        {
                            item.showUpTip = true;
                        }
                        else
                        {
                            // The award config is looked up with the skill's tag; without it the
                            // tip stays hidden.
                            item.showUpTip = vo != null && ((petData.UnSealNum - 1) % vo.SkillLevelupSealNum) == 0;
                        }
                        item.RefreshUI();
                        UISprite skillBgSprite = item.skillBg == null ? null : item.skillBg.GetComponent<UISprite>();
                        if (skillBgSprite != null)
                        {
                            skillBgSprite.MakePixelPerfect();
                        }
                    }
                    else
                    {
                        skillItem.SetActive(false);
                    }
                }
                index++;
            }
        }
    }

    /// <summary>
    /// Refresh step for tab 3: attributes, then costs, then the left side with the icon, the
    /// next-stage list and the seal circle.
    /// </summary>
    private void RefreshPetAwakenUI()
    {
        RefreshAttribute();
        RefreshPetCost();
        RefreshLeft();
    }

    /// <summary>
    /// Left side of the awakening tab: the icon, the list from GetNextAttribute, and the seal
    /// circle.
    /// </summary>
    private void RefreshLeft()
    {
        RefreshModel();
        int childCount = m_AwakenNowGrid.transform.childCount;
        // An empty list hides the title and leaves every row hidden.
        Dictionary<string, int> dic = GetNextAttribute();
        bool isShow = dic.Count == 0;
        m_AwakenNowTitle.gameObject.SetActive(!isShow);

        // All old rows are hidden first, then reused or added in order, so a shorter list leaves
        // no stale rows.
        for (int i = 0; i < childCount; i++)
        {
            Transform tran = m_AwakenNowGrid.transform.GetChild(i);
            if (tran != null && tran.gameObject.activeSelf)
            {
                tran.gameObject.SetActive(false);
            }
        }

        if (!isShow)
        {
            if (dic != null)
            {
                int index = 0;
                System.Collections.Generic.Dictionary<string, int>.Enumerator iter = dic.GetEnumerator();
                while (iter.MoveNext())
                {
                    string key = iter.Current.Key;
                    int value = iter.Current.Value;
                    GameObject attributeItem = null;
                    if (childCount > index)
                    {
                        Transform tran = m_AwakenNowGrid.transform.GetChild(index);
                        if (tran != null)
                        {
                            attributeItem = tran.gameObject;
                        }
                    }
                    else {
                        attributeItem = NGUITools.AddChild(m_AwakenNowGrid.gameObject, m_AwakenNowAttribute);
                    }
                    if (attributeItem != null)
                    {
                        attributeItem.SetActive(true);
                        UILabel lable = attributeItem.GetComponent<UILabel>();
                        if (lable != null)
                        {
                            lable.text = key;
                        }
                        string icon = string.Empty;
                        bool isShowIcon = false;
                        // value is a RoleTipVO id; 0, used for skill lines, shows no element icon.
                        if (value > 0)
                        {
                            isShowIcon = RoleTipVO.IsShowElementIcon(value, out icon);
                        }
                        Transform tranIcon = attributeItem.transform.GetChild(0);
                        if (tranIcon != null)
                        {
                            ShowHideTool.SetObjEnable(tranIcon.gameObject, isShowIcon);
                            UISprite spr = tranIcon.GetComponent<UISprite>();
                            if (spr != null)
                            {
                                spr.spriteName = icon;
                                spr.MakePixelPerfect();
                            }
                        }
                    }
                    index++;
                }
            }

            Transform tranBg = m_AwakenNowTitle.transform.FindChild("AwakenNowBg");
        
            if (tranBg != null)
            {
                // The background widens by 32 per entry: three entries give 96.
                tranBg.GetComponent<UISprite>().width = 32 * dic.Count;
                tranBg.transform.GetChild(0).GetComponent<UISprite>().width = 32 * dic.Count;
            }
            m_AwakenNowGrid.Reposition();
        }
        // The queue is emptied before the circle redraws, so it only holds items of this pass.
        if(queueItem == null)
        {
            queueItem = new Queue<PetCircleItem>();
        }else
        {
            queueItem.Clear();
        }
        if (group == null)
        {
            group = new CircleControlGroup();
            group.parent = m_AwakenCircle;
            group.item = m_AwakenCircleItem;
            group.deltaAngle = 24.0f;
            group.minAngle = 18;
            group.maxAngle = 186;
            group.halfLine = 150 - 14;
            group.lastAngle = group.minAngle;
            group.circlRota = m_AwakenCircle.transform.parent.GetComponent<TweenRotation>();
            group.InitAction(InitGroupItem);
        }
        // Reset and InitControl redraw the circle for the current pet, calling InitGroupItem for
        // each slot.
        if (group != null)
        {
            group.Reset(true);
            group.InitControl(true);
        }
    }

    /// <summary>
    /// Fills one circle slot; index is the slot's offset from the pet's current seal.
    /// CreateCircleItem decides what the slot stands for. Awakening slots use success child 0 and
    /// seal slots child 1; locked slots show the gem icon and done slots the success mark.
    /// </summary>
    private void InitGroupItem(GameObject obj, float index)
    {
        UISprite icon = GetSprite("AwakenCircleItemIcon", obj);
        UILabel label = GetLabel("AwakenCircleItemLabel", obj);

        // The queue keeps at most as many items as the circle has children, dropping the oldest.
        if(m_AwakenCircle != null && queueItem.Count >= m_AwakenCircle.transform.childCount)
        {
            queueItem.Dequeue();
        }

        PetCircleItem item = CreateCircleItem(index);

        if (item != null)
        {
            GameObject tGo = GetGameObject("AwakenCircleItemSuccess", obj);
            if (tGo == null || icon == null || label == null)
                return;
            queueItem.Enqueue(item);
            tGo.transform.GetChild(0).gameObject.SetActive(false);
            tGo.transform.GetChild(1).gameObject.SetActive(false);
            // Empty slots are hidden entirely.
            obj.SetActive(!item.isNone);
            if (!item.isNone)
            {
                if (item.isAwaken)
                {
                    if (item.isLock)
                    {
                        icon.spriteName = "JingLingJueXing_BaoShi1_2";
                        ShowHideTool.SetObjEnable(icon.gameObject, true);
                        icon.MakePixelPerfect();
                        tGo.transform.GetChild(0).gameObject.SetActive(false);
                    }
                    else
                    {
                        ShowHideTool.SetObjEnable(icon.gameObject, false);
                        tGo.transform.GetChild(0).gameObject.SetActive(true);
                    }
                }
                else {
                    if (item.isLock)
                    {
                        icon.spriteName = "JingLingJueXing_BaoShi2_2";
                        ShowHideTool.SetObjEnable(icon.gameObject, true);
                        icon.MakePixelPerfect();
                        tGo.transform.GetChild(1).gameObject.SetActive(false);
                    }
                    else
                    {
                        ShowHideTool.SetObjEnable(icon.gameObject, false);
                        tGo.transform.GetChild(1).gameObject.SetActive(true);
                    }
                }
                // The offset can be negative for slots already passed, so its absolute value
                // measures the distance from the centre.
                int absIndex = (int)Mathf.Abs(index);
                label.text = item.name;
                // Labels show only within half the circle's item count of the centre: MaxNum 8
                // shows labels for |index| below 4.
                int maxNum = group.MaxNum / 2;
                bool showLabelNul = group != null && !(absIndex < maxNum);
                ShowHideTool.SetObjEnable(label.gameObject, !showLabelNul);
            }
        }
    }

    /// <summary>
    /// Maps a circle offset to a seal or awakening step. nowSeal = UnSealNum + offset; when it
    /// exceeds the stage's SumSealNum it rolls into the next stage (UnSealNum 3, Sum 5, offset 4
    /// gives the next stage, seal 2).
    /// </summary>
    private PetCircleItem CreateCircleItem(float index)
    {
        int circleIndex = (int)index;
        PetCircleItem item = new PetCircleItem();
        int realySeal = petVO.SealId;
        // A pet with no seals and no awakening counts as untouched.
        bool hasUnSeal = petData.UnSealNum == 0 && petData.EquipAwakeLevel == 0;
        int nowAwakeLevel = petData.EquipAwakeLevel;
        int nowSeal = petData.UnSealNum + circleIndex;
        bool otherNowSeal = petData.UnSealNum < circleIndex;

        PetSealVO sealVO = null;
        PetAwarkVO awakeVO = null;
        if (nowAwakeLevel == 0)
        {
            GetNowVO(realySeal, 1, ref sealVO, ref awakeVO);
        }
        else
        {
            GetNowVO(realySeal, nowAwakeLevel, ref sealVO, ref awakeVO);
        }
        // Forward roll: the surplus over SumSealNum becomes the seal count in the next stage,
        // whose configs are loaded.
        if (awakeVO != null && nowSeal > awakeVO.SumSealNum)
        {
            nowAwakeLevel += 1;
            nowSeal = nowSeal - awakeVO.SumSealNum;
            GetNowVO(realySeal, nowAwakeLevel, ref sealVO, ref awakeVO);
        }
        else if(nowSeal < 0)
        {
            // Negative counts roll back. Level 0 stays negative and becomes an empty slot, and
            // level 1 with −1 becomes the untouched state (level 0, seal 0). Otherwise the
            // previous stage's count is used: level 2, offset −2 from seal 0 with Sum 5 gives
            // level 1, seal 5 − 2 + 1 = 4.
            if (nowAwakeLevel == 0)
            {
            }
            else if (nowAwakeLevel == 1 && nowSeal >= -1)
            {
                nowAwakeLevel = 0;
                nowSeal = 0;
            }
            else {
                nowAwakeLevel -= 1;
                GetNowVO(realySeal, nowAwakeLevel, ref sealVO, ref awakeVO);
                if(awakeVO != null)
                {
                    nowSeal = awakeVO.SumSealNum + nowSeal + 1;
                }
            }
        }


        // Seal config of the stage after the one this slot falls in; its absence marks the final
        // stage.
        PetSealVO tSealVO = PetSealVO.GetDataByID(realySeal, nowAwakeLevel + 1);

        item.isNone = false;
        item.isAwaken = false;
        item.isLock = false;
        bool isCenterAdd = false;

        // True when the pet has finished every seal of its stage and no further seal config
        // exists. Then the centre slot becomes the final awakening marker and every slot's seal
        // number moves down by one.
        bool isReachAwakeSealMax = (awakeVO != null) && (petData.UnSealNum == awakeVO.SumSealNum) && (tSealVO == null);
        bool isNowReachSealMax = (awakeVO != null) && (nowSeal == awakeVO.SumSealNum);
        // A slot on a stage boundary (count equal to SumSealNum, or level 0 seal 0) stands for an
        // awakening; other slots stand for single seals.
        bool isEqualsReachSeal = isNowReachSealMax || ((nowAwakeLevel == 0) && (nowSeal == 0));

        if (isReachAwakeSealMax)
        {
            if (circleIndex == 0)
            {
                isCenterAdd = true;
            }
            nowSeal = nowSeal - 1;
        }
        // Before the first seal of an untouched pet there is nothing to show.
        if (nowAwakeLevel == 0 && nowSeal < 0)
        {
            item.isNone = true;
        }
        else if (!isEqualsReachSeal || (isReachAwakeSealMax && circleIndex == 0))
        {
            if (awakeVO != null)
            {
                // Seal names are taken by position. An untouched pet counts from one lower,
                // negatives clamp to 0, and a position past the name list gives an empty name.
                int index1 = !hasUnSeal ? nowSeal : nowSeal - 1;
                index1 = index1 >= 0 ? index1 : 0;
                string sealName = awakeVO == null || awakeVO.SealName == null || awakeVO.SealName.Length <= index1 ? string.Empty : awakeVO.SealName[index1];
                item.name = string.Format("[add9ff]{0}[-]", TMUITool.GetStringByLocalization(sealName));
                item.isAwaken = false;
            }
        }
        else {
            if (tSealVO != null)
            {
                PetAwarkVO awaVO = ConfigVO<PetAwarkVO>.Instance.GetData(tSealVO.AwarkId);
                if (awaVO != null)
                {
                    // Awakening slots are labelled with the level of the stage after
                    // nowAwakeLevel; with no such config the slot is empty.
                    item.name = string.Format(TMUITool.GetStringByLocalization("STR_PET_AWAKENUP_TITLE"),awaVO.AwarkLevel );
                }
                else
                {
                    item.isNone = true;
                }
            }
            else
            {
                item.isNone = true;
            }
            item.isAwaken = true;
        }

        // Without an award config for the slot's stage, the slot is empty whatever was set above.
        if (awakeVO == null)
        {
            item.isNone = true;
        }

        // Slots at or after the current position are locked (not yet done); the centre at the
        // final stage is not.
        if (circleIndex >= 0 && !isCenterAdd)
        {
            item.isLock = true;
        }
        return item;
    }

    /// <summary>
    /// Looks up the seal config for a level and its award config; both end up null when the seal
    /// config is missing.
    /// </summary>
    private void GetNowVO(int sealId, int level, ref PetSealVO nowSealVO, ref PetAwarkVO nowAwakeVO)
    {
        nowSealVO = PetSealVO.GetDataByID(sealId, level);
        nowAwakeVO = null;
        if (nowSealVO == null)
            return;
        nowAwakeVO = ConfigVO<PetAwarkVO>.Instance.GetData(nowSealVO.AwarkId);
    }

    /// <summary>
    /// 计算下一阶段的属性
    /// </summary>
    /// <returns>The next attribute.</returns>
    private Dictionary<string, int> GetNextAttribute()
    {
        Dictionary<string, int> list = new Dictionary<string, int>();
        bool isShow = true;
        // isShow is always true, so the second value of FairyAssistPercent is used; the parameter
        // needs at least two entries.
        double[] percenValue = ConfigSystemParam.GetSystemParamDoubleArrayByName("FairyAssistPercent");

        float attr = isShow ? (float)percenValue[1] : (float)percenValue[0];

        Dictionary<int, float> tmpList = new Dictionary<int, float>();

        PetSealVO tSealVo = null;
        // States up to 1 read the seal config of the stage after the current one (level 1 when
        // unawakened); state 2 reads the current one.
        int state = PetDataController.IsNowAwake(petData);
        if(state <= 1)
        {
            tSealVo = PetSealVO.GetDataByID(petVO.SealId,petData.EquipAwakeLevel <= 0 ? 1 : petData.EquipAwakeLevel + 1);
            if (tSealVo != null)
            {
                tSealVo.AddAttribute(tmpList, 1, false, attr);
            }
        }else if(state == 2)
        {
            tSealVo = PetSealVO.GetDataByID(petVO.SealId, petData.EquipAwakeLevel <= 0 ? 1 : petData.EquipAwakeLevel);
            if (tSealVo != null)
            {
                tSealVo.AddAttribute(tmpList, 1, false, attr);
            }
        }

        if (tmpList != null)
        {
            System.Collections.Generic.Dictionary<int, float>.Enumerator iter = tmpList.GetEnumerator();
            while (iter.MoveNext())
            {
                int key = iter.Current.Key;
                float value = iter.Current.Value;
                RoleTipVO roleV = ConfigVO<RoleTipVO>.Instance.GetData(key);
                if (value > 0 && roleV != null)
                {
                    // Only attributes with a positive value appear, shown as name +value.
                    list.Add(string.Format("[8DACC8]{0}[-] +{1}", roleV.Name, value.ToString()), roleV.ID);
                }
            }
        }

        bool showSkillLevelUp = false;
        bool showSkillUnlock = false;
        if (tSealVo != null)
        {
            PetAwarkVO awaVO = ConfigVO<PetAwarkVO>.Instance.GetData(tSealVo.AwarkId);
            if (awaVO != null)
            {
                // At most one skill line follows. Unlock applies when all seals of the stage are
                // done or the pet is untouched; otherwise level-up applies when UnSealNum + 1 is a
                // multiple of SkillLevelupSealNum (step 5 and UnSealNum 4 qualify).
                showSkillLevelUp = (petData.UnSealNum != 0 && ((petData.UnSealNum + 1) % awaVO.SkillLevelupSealNum == 0));
                showSkillUnlock = petData.UnSealNum == awaVO.SumSealNum || (petData.UnSealNum == 0 && petData.EquipAwakeLevel == 0);
            }
            if (showSkillUnlock)
            {
                PetSealVO tTSealVo = PetSealVO.GetDataByID(petVO.SealId, petData.EquipAwakeLevel + 1);
                if (tTSealVo != null)
                {
                    list.Add(string.Format(TMUITool.GetStringByLocalization("STR_PET_AWAKENUP_NEXTSKILLACTIVE"), tTSealVo.SealSkillName), 0);
                }
            }
            else if (showSkillLevelUp)
            {
                list.Add(string.Format(TMUITool.GetStringByLocalization("STR_PET_AWAKENUP_NEXTSKILLUPLEVEL"), tSealVo.SealSkillName), 0);
            }
        }
        return list;
    }

    /// <summary>
    /// 刷新消耗
    /// </summary>
    private void RefreshPetCost()
    {
        if (petVO == null || petData == null)
            return;
        int sealId = petVO.SealId;
        int unsealNum = petData.EquipAwakeLevel;
        int attri = petVO.AwarkType;

        // An unawakened pet reads the level 1 seal config.
        PetSealVO sealVO = PetSealVO.GetDataByID(sealId, unsealNum == 0 ? 1 : unsealNum);
        PetAwarkVO awaVO = null;
        PetAwarkVO tAwaVO = null;
        if (sealVO != null)
        {
            awaVO = PetAwarkVO.GetDataByID(sealVO.AwarkId);
        }
        // Seal config of the next stage; its award config carries the awakening costs.
        PetSealVO tSealVO = PetSealVO.GetDataByID(sealId, unsealNum + 1);
        if (tSealVO != null)
        {
            tAwaVO = PetAwarkVO.GetDataByID(tSealVO.AwarkId);
        }

        // The state chosen here decides both the costs shown and the texts on the button.
        TYPE_SPRITEAWAKEN_STATE state = PetDataController.IsNowAwake(petData, sealVO, awaVO);
        DictionaryView<int, Server.Data.GoodsData> goodsDic = null;
        m_TipLabel.gameObject.SetActive(false);
        // Enum states are compared by order, so everything up to SEAL_COMSUME counts as an
        // awakening step.
        if (state <= TYPE_SPRITEAWAKEN_STATE.SEAL_COMSUME)
        {
            if (tAwaVO != null)
            {
                if (!string.IsNullOrEmpty(tAwaVO.AwarkExpend))
                {
                    goodsDic = GoodsManager.ParseArray(tAwaVO.AwarkExpend, true);
                }
                m_TipLabel.text = tAwaVO.AwarkTip;
                m_TipLabel.gameObject.SetActive(true);
            }
        }
        else if (state == TYPE_SPRITEAWAKEN_STATE.TOSEAL)
        {
            if (sealVO != null)
            {
                if (!string.IsNullOrEmpty(sealVO.SealExpend))
                {
                    goodsDic = GoodsManager.ParseArray(sealVO.SealExpend, true);
                }
            }
            m_TipLabel.text = string.Empty;
            m_TipLabel.gameObject.SetActive(false);
        }

        if (m_AwakenNowRate != null)
        {
            // Progress text: stage level, seals done and seals in the stage.
            m_AwakenNowRate.text = string.Format(TMUITool.GetStringByLocalization("STR_PET_AWAKENUP_SEALTIPS"), sealVO.AwarkLevel, petData.UnSealNum.ToString(), awaVO.SumSealNum.ToString());
        }

        if (goodsDic != null && m_CostGrid != null)
        {
            int childCount = m_CostGrid.transform.childCount;
            // Every child is detached and released first, so childCount is 0 afterwards and each
            // cost icon comes fresh from GetGoodsIcon.
            for (int i = childCount - 1; i >= 0; i--)
            {
                Transform tran = m_CostGrid.transform.GetChild(i);
                if (tran != null)
                {
                    tran.parent = null;
                    ReleaseGoodIcons(tran.GetComponent<GoodsIcon>());
                }
            }
            childCount = m_CostGrid.transform.childCount;
            int index = 0;
            DictionaryView<int, Server.Data.GoodsData>.Enumerator iter = goodsDic.GetEnumerator();
            while (iter.MoveNext())
            {
                Server.Data.GoodsData data = iter.Current.Value;
                GoodsIcon icon = null;
                if (index < childCount)
                {
                    Transform tran = m_CostGrid.transform.GetChild(index);
                    if (tran != null)
                    {
                        icon = tran.GetComponent<GoodsIcon>();
                    }
                }
                else
                {

                    icon = GetGoodsIcon();
                    icon.SetPartent(m_CostGrid.transform);
                }
                if (icon != null)
                {
                    icon.goodsData = data;
                    icon.NeedGoodsCount = data.NeedCount;
                    NGUITools.AddMissingComponent<UIDragScrollView>(icon.gameObject);
                    icon.OnMouseButtonUp = (s) =>
                    {
                        TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true, null, true, true);
                    };
                }
                index++;
            }
        }
        // Money type 1 pays AwarkGold and SealGold; money type 125 pays SealCrystal. Amounts turn
        // red when the role has less.
        long curMoney = Global.GetRoleOwnNumByMoneyType(1);
        long curlingJing = Global.GetRoleOwnNumByMoneyType(125);
        int size = m_AwakenCurrencyGrid.transform.childCount;

        // In the finished state there is nothing left to pay, so every cost element is hidden.
        bool isFinish = state == TYPE_SPRITEAWAKEN_STATE.FINISH;
        if (m_CostGrid != null)
        {
            m_CostGrid.enabled = true;
            m_CostGrid.Reposition();
            // Each element is toggled only when its state differs, so an element already in the
            // right state is left alone.
            if (m_CostGrid.gameObject.activeSelf == isFinish)
            {
                m_CostGrid.gameObject.SetActive(!isFinish);
            }
        }
        if (m_AwakenCurrencyGrid.gameObject.activeSelf == isFinish)
        {
            m_AwakenCurrencyGrid.gameObject.SetActive(!isFinish);
        }
        if (m_AwakenBtn.gameObject.activeSelf == isFinish)
        {
            m_AwakenBtn.gameObject.SetActive(!isFinish);
        }
        if (m_AwakenCost.gameObject.activeSelf == isFinish)
        {
            m_AwakenCost.gameObject.SetActive(!isFinish);
        }
        m_MaxFinishLabel.text = !isFinish ? string.Empty : TMUITool.GetStringByLocalization("STR_PET_AWAKENUP_MAX");
        if (m_MaxFinishLabel.gameObject.activeSelf != isFinish)
        {
            m_MaxFinishLabel.gameObject.SetActive(isFinish);
        }

        // Awaken states show only the gold cost (child 0) and hide child 1; seal states up to
        // SEAL_MAX show both.
        if (state <= TYPE_SPRITEAWAKEN_STATE.SEAL_COMSUME)
        {
            if (tAwaVO != null)
            {
                if (size >= 2)
                {
                    Transform tran = m_AwakenCurrencyGrid.transform.GetChild(1);
                    if (tran != null)
                    {
                        tran.gameObject.SetActive(false);
                    }
                }
                Transform tranBase = m_AwakenCurrencyGrid.transform.GetChild(0);
                if (tranBase != null)
                {
                    Transform tnIcon = tranBase.GetChild(0);
                    if(tnIcon != null)
                    {
                        UISprite icon = tnIcon.GetComponent<UISprite>();
                        if(icon != null)
                        {
                            icon.spriteName = UIHelper.GetCurrencyAtlasSpriteName(1);
                        }
                    }
                    UILabel label = tranBase.GetComponent<UILabel>();
                    if (label != null && tAwaVO != null)
                    {
                        label.text = tAwaVO.AwarkGold.ToString();
                        label.color = curMoney < tAwaVO.AwarkGold ? TMUITool.HexToColorEx(UIConst.NewUI_UInt_Red) : Color.white;
                    }
                    tranBase.gameObject.SetActive(true);
                }
            }
            // The button and cost texts name an awakening here and a seal in the branch below.
            m_AwakenBtn.Label.text = TMUITool.GetStringByLocalization("STR_PET_AWAKENUP_AWARKNAME");
            m_AwakenCost.text = TMUITool.GetStringByLocalization("STR_PET_AWAKENUP_AWARKCOST");
        }
        else if (state <= TYPE_SPRITEAWAKEN_STATE.SEAL_MAX)
        {
            if (size >= 2)
            {
                Transform tran = m_AwakenCurrencyGrid.transform.GetChild(1);
                if (tran != null)
                {
                    Transform tnIcon = tran.GetChild(0);
                    if(tnIcon != null)
                    {
                        UISprite icon = tnIcon.GetComponent<UISprite>();
                        if(icon != null)
                        {
                            icon.spriteName = UIHelper.GetCurrencyAtlasSpriteName(125);
                        }
                    }
                    UILabel label = tran.GetComponent<UILabel>();
                    if (label != null && sealVO != null)
                    {
                        label.text = sealVO.SealCrystal.ToString();
                        label.color = curlingJing < sealVO.SealCrystal ? TMUITool.HexToColorEx(UIConst.NewUI_UInt_Red) : Color.white;
                    }
                    tran.gameObject.SetActive(true);
                }
            }
            Transform tranBase = m_AwakenCurrencyGrid.transform.GetChild(0);
            if (tranBase != null)
            {
                Transform tnIcon = tranBase.GetChild(0);
                if (tnIcon != null)
                {
                    UISprite icon = tnIcon.GetComponent<UISprite>();
                    if (icon != null)
                    {
                        icon.spriteName = UIHelper.GetCurrencyAtlasSpriteName(1);
                    }
                }
                UILabel label = tranBase.GetComponent<UILabel>();
                if (label != null && sealVO != null)
                {
                    label.text = sealVO.SealGold.ToString();
                    label.color = curMoney < sealVO.SealGold ? TMUITool.HexToColorEx(UIConst.NewUI_UInt_Red) : Color.white;
                }
                tranBase.gameObject.SetActive(true);
            }

            // Seal texts apply to all states after SEAL_COMSUME up to SEAL_MAX.
            m_AwakenBtn.Label.text = TMUITool.GetStringByLocalization("STR_PET_AWAKENUP_SEALNAME");
            m_AwakenCost.text = TMUITool.GetStringByLocalization("STR_PET_AWAKENUP_SEALCOST");
        }

        m_AwakenCurrencyGrid.Reposition();
    }

    /// <summary>
    /// Clean step for tab 3: hides the panel, disposes the circle so RefreshLeft rebuilds it, stops
    /// the request timer and releases the lock.
    /// </summary>
    private void ClearPetAwakenUI()
    {
        m_JueXingPanel.SetActive(false);
        m_JueXingLeft.SetActive(false);
        if (queueItem != null)
        {
            queueItem.Clear();
            queueItem = null;
        }
        if (group != null)
        {
            group.Dispose();
            group = null;
        }
        if(dispatcherTimer != null)
        {
            dispatcherTimer.Stop();
            dispatcherTimer = null;
        }
        isAwakenLock = false;
    }

    /// <summary>
    /// 等级判断
    /// </summary>
    /// <param name="go"></param>
    private void OnAwakenBtnClick(GameObject go)
    {
        if (petData == null)
        {
            return;
        }

        int realySeal = petVO.SealId;
        // An unawakened pet uses the level 1 seal config.
        int nowAwakeLevel = petData.EquipAwakeLevel <= 0 ? 1 : petData.EquipAwakeLevel;
        PetSealVO sealVO = PetSealVO.GetDataByID(realySeal, nowAwakeLevel);
        PetAwarkVO awaVO = ConfigVO<PetAwarkVO>.Instance.GetData(sealVO.AwarkId);
        long curMoney = Global.GetRoleOwnNumByMoneyType(1);
        long curlingJing = Global.GetRoleOwnNumByMoneyType(125);
        DictionaryView<int, Server.Data.GoodsData> goodsDic = null;
        TYPE_SPRITEAWAKEN_STATE state = PetDataController.IsNowAwake(petData, sealVO, awaVO);
        // The awakening checks run in the order level, star, gold, then items.
        if (state <= TYPE_SPRITEAWAKEN_STATE.SEAL_COMSUME)
        {
            if (petData.Forge_level < awaVO.LevelLimit)
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_PET_AWAKENUP_LEVELLIMIT"));
                return;
            }

            if (petData.AppendPropLev < awaVO.StarLimit)
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_PET_AWAKENUP_STARLIMIT"));
                return;
            }

            if (curMoney < awaVO.AwarkGold)
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
                return;
            }
            goodsDic = GoodsManager.ParseArray(awaVO.AwarkExpend, true);
            
        }
        else if (state == TYPE_SPRITEAWAKEN_STATE.TOSEAL)
        {
            if (curMoney < sealVO.SealGold)
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
                return;
            }
            if (curlingJing < sealVO.SealCrystal)
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.LingJing);
                return;
            }
            goodsDic = GoodsManager.ParseArray(sealVO.SealExpend, true);
        }

        if(goodsDic != null)
        {
            DictionaryView<int, Server.Data.GoodsData>.Enumerator iter = goodsDic.GetEnumerator();
            while (iter.MoveNext())
            {
                Server.Data.GoodsData data = iter.Current.Value;
                // The first item whose GCount is below its NeedCount opens the guide for that
                // goods id, and nothing is sent.
                if (data != null && data.GCount < data.NeedCount)
                {
                    Super.ShowGuideWindow(data.GoodsID);
                    return;
                }
            }
        }

        // The lock is taken before sending, so a click during the wait cannot send twice.
        if (!isAwakenLock)
        {
            isAwakenLock = true;
            // The 2-second timer releases the lock if no answer comes; OnJueXIngSuccess stops the
            // timer and releases the lock after the circle animation. In any other state no
            // request is sent, but the lock is still held until the timer fires.
            dispatcherTimer = UIHelper.DelayInvoke(2.0f, DelayInvokeTime);
            if (state <= TYPE_SPRITEAWAKEN_STATE.SEAL_COMSUME)
            {
                GameInstance.Game.CMD_FAIRY_AWAKE(petData.Id);
            }
            else if (state == TYPE_SPRITEAWAKEN_STATE.TOSEAL)
            {
                GameInstance.Game.CMD_FAIRY_UNSEAL(petData.Id);
            }
        }
        else {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_WORKBUSY"));
        }
    }


    /// <summary>
    /// Applies an awaken answer for the shown pet (the ids must match), then refreshes the icon,
    /// the red points and the main window's combat force. The tab itself is redrawn by
    /// OnJueXIngSuccess.
    /// </summary>
    public void UpdateData(AwakeResultProto data)
    {
        if (petData != null && data != null)
        {
            if (petData.Id == data.fairyDBID)
            {
                petData.EquipAwakeLevel = data.awakeLevel;
                petData.UnSealNum = data.unsealNum;
            }
        }
        RefreshModel();
        RefreshRedPoint();
        PetFightUILogic fiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_JingLin_Main) as PetFightUILogic;
        if (fiLogic != null && fiLogic.isOpen())
        {
            fiLogic.RefreshCombatForce();
        }
    }

    /// <summary>
    /// Same for an unseal answer, which only changes UnSealNum.
    /// </summary>
    public void UpdateData(UnsealResultProto data)
    {
        if (petData != null && data != null)
        {
            if (petData.Id == data.fairyDBID)
            {
                petData.UnSealNum = data.unSealNum;
            }
        }
        RefreshModel();
        RefreshRedPoint();
        PetFightUILogic fiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_JingLin_Main) as PetFightUILogic;
        if (fiLogic != null && fiLogic.isOpen())
        {
            fiLogic.RefreshCombatForce();
        }
    }

    /// <summary>
    /// Timer callback: releases the lock and forgets the timer.
    /// </summary>
    private void DelayInvokeTime(object sender, EventArgs e)
    {
        isAwakenLock = false;
        dispatcherTimer = null;
    }


    /// <summary>
    /// Plays the success feedback after an awaken or unseal answer that raised the pet.
    /// </summary>
    public void OnJueXIngSuccess(bool isAwaken)
    {
        notReset = true;
        if (dispatcherTimer != null)
        {
            dispatcherTimer.Stop();
            dispatcherTimer = null;
        }
        // index selects children 0 and 2 of the centre slot's success node for an awakening, and 1
        // and 3 for a seal.
        int index = !isAwaken ? 1 : 0;
        PetSealVO lastSeal = PetSealVO.GetDataByID(petVO.SealId, petData.EquipAwakeLevel);
        PetAwarkVO lastAwark = null;
        if (lastSeal != null)
        {
            lastAwark = ConfigVO<PetAwarkVO>.Instance.GetData(lastSeal.AwarkId);
        }
        PetSealVO nowSeal = PetSealVO.GetDataByID(petVO.SealId, petData.EquipAwakeLevel + 1);
        // Final stage: there is no further seal config and all seals are done. The effects are
        // switched off, the last skill plays its effect, and the tab reloads at once; otherwise
        // the effects replay, the circle turns one step, and the tab reloads when it stops.
        if (nowSeal == null && lastAwark != null && petData.UnSealNum == lastAwark.SumSealNum)
        {
            if (m_AwakenCircle != null)
            {
                // The middle child of the circle is the slot at the current position.
                int i = m_AwakenCircle.transform.childCount / 2;
                Transform tran = m_AwakenCircle.transform.GetChild(i);
                if (tran != null)
                {
                    UISprite icon = GetSprite("AwakenCircleItemIcon", tran.gameObject);

                    GameObject successuv = GetGameObject("AwakenCircleItemSuccess", tran.gameObject);
                    Transform chidTran1 = successuv.transform.GetChild(index);
                    Transform chidTran2 = successuv.transform.GetChild(index + 2);
                    if (chidTran1 != null && icon != null)
                    {
                        chidTran1.gameObject.SetActive(false);
                        chidTran2.gameObject.SetActive(false);
                    }
                }
            }
            // The last item of the skill grid gets the skill-up effect.
            SetSkillUpTx(m_AwakenSkillGrid.transform.childCount - 1);
            RefreshUI(3);
        }
        else
        {
            if (m_AwakenCircle != null)
            {
                int i = m_AwakenCircle.transform.childCount / 2;
                Transform tran = m_AwakenCircle.transform.GetChild(i);
                if (tran != null)
                {
                    UISprite icon = GetSprite("AwakenCircleItemIcon", tran.gameObject);

                    GameObject successuv = GetGameObject("AwakenCircleItemSuccess", tran.gameObject);
                    Transform chidTran1 = successuv.transform.GetChild(index);
                    Transform chidTran2 = successuv.transform.GetChild(index + 2);
                    if (chidTran1 != null && icon != null)
                    {
                        chidTran1.gameObject.SetActive(false);
                        chidTran1.gameObject.SetActive(true);
                        ShowHideTool.SetObjEnable(icon.gameObject, false);
                        chidTran2.gameObject.SetActive(false);
                        chidTran2.gameObject.SetActive(true);
                    }
                }

                // The label of the last slot is revealed as the circle turns.
                Transform tranLast = m_AwakenCircle.transform.GetChild(m_AwakenCircle.transform.childCount - 1);
                if (tranLast != null)
                {
                    UILabel lab2 = GetLabel("AwakenCircleItemLabel", tranLast.gameObject);
                    ShowHideTool.SetObjEnable(lab2.gameObject, true);
                }

                if (lastAwark != null)
                {
                    // The skill effect plays when UnSealNum is a multiple of SkillLevelupSealNum,
                    // or the pet has just awakened (UnSealNum 0, level above 0). It plays on skill
                    // index level − 1, so level 2 gives item 1.
                    if (petData.UnSealNum % lastAwark.SkillLevelupSealNum == 0 || (petData.UnSealNum == 0 && petData.EquipAwakeLevel > 0))
                    {
                        int skillIndex = petData.EquipAwakeLevel <= 0 ? 1 : petData.EquipAwakeLevel - 1;
                        SetSkillUpTx(skillIndex);
                    }
                }
            }

            // After 0.3 s the background turns by deltaAngle over 0.4 s while the circle moves one
            // step. A running rotation is first played with a near-zero duration, then re-aimed
            // from the current angle. The lock is released when the move ends.
            UIHelper.DelayInvoke(0.3f, (a, s) =>
                  {
                      if (group != null)
                      {
                          // The background rotation tween is optional; without it only the circle
                          // moves.
                          TweenRotation tweened = m_LeftBgCircle.transform.GetComponent<TweenRotation>();
                          if (tweened != null)
                          {
                              if (tweened.isActiveAndEnabled)
                              {
                                  tweened.duration = 0.001f;
                                  tweened.PlayForward();
                              }
                              tweened.from = m_LeftBgCircle.transform.localEulerAngles;
                              tweened.to = new Vector3(0, 0, tweened.from.z + group.deltaAngle);
                              tweened.duration = 0.4f;
                              tweened.PlayForward();
                          }
                          // The move has the same 0.4 s length as the background turn, so both end
                          // together.
                          group.MoveToTarget(0.4f, () =>
                          {
                              // The window is looked up again, because it may have closed during
                              // the animation.
                              PetCommonUI ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_PetCommon) as PetCommonUI;
                              if (ui != null && ui.isOpen())
                              {
                                  ui.RefreshUI(3);
                              }
                              isAwakenLock = false;
                          }, true);
                      }
                  });
        }
    }
    #endregion
}
