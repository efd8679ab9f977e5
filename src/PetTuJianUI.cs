/*
 * Shows the pet collection window. It asks the server for the goods ids of pets the role has had.
 * It lists those first in one shared grid, then every other configured pet allowed on the current
 * platform. For a chosen pet it opens a detail panel with a 3D model, fragment progress and awaken
 * skills. Open sends the request; HandlePetTujian stores the sorted reply and sets curState to
 * Loaded, and Update then builds the owned items at once and the rest two frames later. RefreshUI
 * runs the same build through the DelayInstante coroutine, while Reset, called from Close and
 * RefreshUI, destroys spawned items and sets the state to Close.
 */
using Server.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;

/// <summary>
/// Window registered as E_UIWIndow_JingLin_TuJian; the static Refresh and SetRole3DModalIsVisible
/// reach the live instance through GameUIFrameLogic by that type and act only while it is open.
/// </summary>
public class PetTuJianUI : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the pets the role has had (their goods ids) reach the catalogue while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The reply body is read as a List<int> over the whole byte array; HandlePetTujian only
        // stores it and flags the state, and the widgets are built on a later Update.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_FAIRY_GET_TUJIAN_PROP, e => HandlePetTujian(DataHelperEx.BytesToObject<List<int>>(e.bytesData, 0, e.bytesData.Length)));
    }

    private const string PetShowGetItemTmp = "PetShowGetItemTmp";

    private const string PetShowNotGetItemTmp = "PetShowNotGetItemTmp";

    private const string GridGet = "GridGet";

    private const string GridNotGet = "GridNotGet";

    private const string PanelGet = "PanelGet";

    private const string PanelNotGet = "PanelNotGet";

    private const string NotGet = "NotGet";

    private const string HasGet = "HasGet";

    private const string GetStatic = "GetStatic";

    private const string tmp = "tmp";

    private const string PetXiangQingObj = "PetXiangQingObj";

    private const string CloseBtn1 = "CloseBtn1";

    private const string ShuXingBtn = "ShuXingBtn";

    private const string ShengJiBtn = "ShengJiBtn";

    private const string ShengXingBtn = "ShengXingBtn";

    private const string ChuZhanBtn = "ChuZhanBtn";

    private const string PetName = "PetName";

    private const string ZiZhiLabel = "ZiZhiLabel";

    private const string Backgrund = "Backgrund";

    private const string Role3DModal = "Role3DModal";

    private const string BottomPetProgress = "BottomPetProgress";

    private const string BottomPetBar = "BottomPetBar";

    private const string AddPetSuiPian = "AddPetSuiPian";

    private const string BottomPetIcom = "BottomPetIcom";

    private const string RightPet = "RightPet";

    private const string ShengXinValue = "ShengXinValue";

    private const string XiangQingParent = "XiangQingParent";

    private const string CommonParent = "CommonParent";

    private const string BottomPetBarCommon = "BottomPetBarCommon";

    private const string TuJianBtn = "TuJianBtn";

    private const string EffectTips = "EffectTips";

    private const string BakClose = "BakClose";

    private const string ContentItem = "ContentItem";

    private const string LblCurrentTitle = "LblCurrentTitle";

    private const string LblCurrentTitle1 = "LblCurrentTitle1";

    private const string AwakenNowIcon = "AwakenNowIcon";

    private const string AwakenSkillGrid = "AwakenSkillGrid";

    private const string Grid = "Grid";

    private const string GetPathBtn = "GetPathBtn";

    /// <summary>
    /// Invoked at the very end of Close, after base.Close, and only when a listener has been
    /// assigned.
    /// </summary>
    public Action OnClosed;

    public GameObject uiBody;

    private GameObject m_PetShowGetItemTmp;

    private GameObject m_PetShowNotGetItemTmp;

    /// <summary>
    /// Holds both the owned items and the not-owned items, which RefreshNotGetUI appends after the
    /// owned ones; m_GridNotGet is looked up but items are not added to it here.
    /// </summary>
    private UIGrid m_GridGet;

    private UIGrid m_GridNotGet;

    private UIScrollView m_PanelGet;

    private UIScrollView m_PanelNotGet;

    private GameObject m_NotGet;

    private GameObject m_HasGet;

    private UILabel m_GetStatic;

    private GameObject m_tmp;

    private GameObject m_PetXiangQingObj;

    private TMButton m_CloseBtn1;

    private UISprite m_ShuXingBtn;

    private UISprite m_ShengJiBtn;

    private UISprite m_ShengXingBtn;

    private UISprite m_ChuZhanBtn;

    private UISprite m_AwakenNowIcon;

    private UIGrid m_AwakenSkillGrid;

    private UILabel m_PetName;

    private UILabel m_ZiZhiLabel;

    private UITexture m_Backgrund;

    private Modal3DShow m_Role3DModal;

    private GameObject m_BottomPetProgress;

    /// <summary>
    /// Shows normalSuiPianCount divided by needSuiPianCount in the detail panel, or 0 when nothing
    /// is needed.
    /// </summary>
    private UISlider m_BottomPetBar;

    private UISlider m_BottomPetBarCommon;

    private TMButton m_AddPetSuiPian;

    private ShowNetImage m_BottomPetIcom;

    private GameObject m_RightPet;

    private UILabel m_ShengXinValue;

    private GameObject m_XiangQingParent;

    private GameObject m_CommonParent;

    private TMButton m_TuJianBtn;

    private GameObject m_EffectTips;

    private GameObject m_BakClose;

    private GameObject m_ContentItem;

    private UIGrid m_Grid;

    private TMButton m_GetPathBtn;

    /// <summary>
    /// Drives the staged build in Update; HandlePetTujian sets Loaded, Update walks it through
    /// Refresh to None, and Reset sets Close.
    /// </summary>
    public PetTuJianUI.UIState curState;

    private Vector3 NOTGET_UP = new Vector3(0f, -38f, 0f);

    private Vector3 NOTGET_DOWN;

    /// <summary>
    /// Item controllers that Reset destroys with DestroyImmediate and then clears; the same applies
    /// to notShowItemList.
    /// </summary>
    private ListView<PetShowItemCtr> showItemList = new ListView<PetShowItemCtr>();

    private ListView<PetShowItemCtr> notShowItemList = new ListView<PetShowItemCtr>();

    /// <summary>
    /// Backing store of hasGetList; it is the very list received from the server, sorted in place
    /// by the property setter.
    /// </summary>
    private List<int> hasList;

    /// <summary>
    /// Ids of configured pets missing from hasGetList, replaced by a new list on each
    /// RefreshNotGetUI call and emptied by Reset.
    /// </summary>
    private List<int> notGetList;

    /// <summary>
    /// Keyed by goods id; UpdateCompare overwrites an existing entry or adds a new one, so each id
    /// appears once.
    /// </summary>
    private DictionaryView<int, ComparePetItem> itemDir = new DictionaryView<int, ComparePetItem>();

    /// <summary>
    /// Animation controller added to the most recently loaded model; OnClickModal plays a random
    /// action on it.
    /// </summary>
    private PetAnimController shouHuChongController;

    private GameObject notGet;

    /// <summary>
    /// Frames counted while in the Refresh state; it is reset to 0 when the Loaded state is
    /// handled.
    /// </summary>
    private int timeFrame;

    /// <summary>
    /// Stays -1 until the delayed setup in ShowPetXiangQingPanel runs; the GetPathBtn handler acts
    /// only on values above 0.
    /// </summary>
    private int curGoodsId = -1;

    private static DPSelectedItemEventHandler hez = null;

    private GoodsIcon curIcon;

    /// <summary>
    /// Rows of the bonus tips panel, rebuilt from configuration on each RefreshEffectTips call.
    /// </summary>
    private List<PetTuJianUI.EffectData> effectList = new List<PetTuJianUI.EffectData>();

    /// <summary>
    /// The setter sorts a non-null list with SortPet, so owned items are spawned highest quality
    /// first; a null value is stored without sorting.
    /// </summary>
    private List<int> hasGetList
    {
        get
        {
            return this.hasList;
        }
        set
        {
            this.hasList = value;
            if (this.hasList != null)
            {
                this.hasList.Sort(new Comparison<int>(this.SortPet));
            }
        }
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWIndow_JingLin_TuJian;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// Marks the window full screen, closes it first if it is already open, opens the base window,
    /// sends the data request, then loads the prefab and shows the form.
    /// </summary>
    public override void Open()
    {
        this.m_bIsFullScreenUI = true;

        // Reopening runs Close first, which runs Reset and fires OnClosed, so the new build starts
        // from an empty grid.
        if (base.isOpen())
        {
            this.Close();
        }
        base.Open();

        // The request goes out before the prefab load starts; whenever the reply comes, it is
        // applied through curState on the next Update.
        this.LoadStaticInfo();

        base.LoadUIByPath(UIConst.UI_JINGLING_PETTUJIAN_PATH);
        this.OpenForm();
    }

    /// <summary>
    /// Widget lookup and handler binding in GetComponent run after the base initialization has
    /// finished.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        this.GetComponent();
    }

    /// <summary>
    /// The override does not call the base handler, so no load-finish steps run here; building is
    /// driven by curState and RefreshStaticUI instead.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        // NOTHING.
    }

    /// <summary>
    /// Assigning through the property sorts tmp in place. Setting Loaded makes the next Update
    /// rebuild the owned part of the grid. A null list is stored as is, and RefreshHasGetUI then
    /// adds nothing.
    /// </summary>
    public void HandlePetTujian(List<int> tmp)
    {
        this.hasGetList = tmp;
        this.curState = PetTuJianUI.UIState.Loaded;
    }

    /// <summary>
    /// Trace after a reply: the first frame clears the grid, spawns the owned items, moves to
    /// Refresh and zeroes the counter. The next two frames raise the counter to 1 and then 2. On
    /// reaching 2, the not-owned items are appended, the grid is repositioned and pinned at (-381,
    /// 245), and the state returns to None.
    /// </summary>
    public override void Update(float deltaTime)
    {
        switch (this.curState)
        {
            case PetTuJianUI.UIState.None:
                break;
            case PetTuJianUI.UIState.Loaded:
                this.m_GridGet.Clear();
                this.RefreshHasGetUI();
                this.curState = PetTuJianUI.UIState.Refresh;
                this.timeFrame = 0;
                break;
            case PetTuJianUI.UIState.Refresh:
                this.timeFrame += 1;
                // Two frames pass before the not-owned part is built, the same spacing as the two
                // yields in DelayInstante.
                if (this.timeFrame >= 2)
                {
                    this.RefreshNotGetUI();
                    this.m_GridGet.Reposition();
                    this.m_GridGet.transform.localPosition = new Vector3(-381f, 245f, 0f);
                    this.curState = PetTuJianUI.UIState.None;
                }
                break;
            // Close is only set by Reset; here it falls back to None, and a pending Refresh stage
            // is dropped with it.
            case PetTuJianUI.UIState.Close:
                this.curState = PetTuJianUI.UIState.None;
                break;
        }
    }

    /// <summary>
    /// Order matters: the shared common window is closed, spawned items are destroyed, the
    /// coroutine stop is requested, the base window closes, and only then is OnClosed invoked.
    /// </summary>
    public override void Close()
    {
        // Calls OpenCommonUI with false, the counterpart of the true call in ShowPetXiangQingPanel
        // that placed the common window under m_CommonParent.
        PetCommonUI.OpenCommonUI(false, E_UIWindows_Type.NONE, null, null, 10, 0, true, false, true, Vector3.zero, Vector2.zero);
        this.Reset();
        if (this.aTmUIPanel != null)
        {
            this.aTmUIPanel.StopCoroutine(this.DelayInstante());
        }
        base.Close();
        if (this.OnClosed != null)
        {
            this.OnClosed();
        }
    }

    /// <summary>
    /// Sends the collection request, then sets the depth of each child panel relative to this
    /// window.
    /// </summary>
    private void LoadStaticInfo()
    {
        this.RequestPetTuJian();
        this.InitChildUIPanelDepth();
    }

    /// <summary>
    /// Binds each widget by its child object name, then attaches click handlers. The handler for
    /// m_ChuZhanBtn set here is replaced whenever ShowPetXiangQingPanel opens an owned pet.
    /// </summary>
    private void GetComponent()
    {
        this.m_GetPathBtn = base.GetTMButton("GetPathBtn");
        this.m_Grid = base.GetGrid("Grid");
        this.m_ContentItem = base.GetGameObject("ContentItem");
        this.m_EffectTips = base.GetGameObject("EffectTips");
        this.m_TuJianBtn = base.GetTMButton("TuJianBtn");
        this.m_PetShowGetItemTmp = base.GetGameObject("PetShowGetItemTmp");
        this.m_PetShowNotGetItemTmp = base.GetGameObject("PetShowNotGetItemTmp");
        this.m_GridGet = base.GetGrid("GridGet");
        this.m_GridNotGet = base.GetGrid("GridNotGet");
        this.m_PanelGet = base.GetUIScrollView("PanelGet");
        this.m_PanelNotGet = base.GetUIScrollView("PanelNotGet");
        this.m_NotGet = base.GetGameObject("NotGet");
        this.m_HasGet = base.GetGameObject("HasGet");
        this.m_CommonParent = base.GetGameObject("CommonParent");
        this.m_GetStatic = base.GetLabel("GetStatic");
        this.m_tmp = base.GetGameObject("tmp");
        this.m_PetXiangQingObj = base.GetGameObject("PetXiangQingObj");
        this.m_CloseBtn1 = base.GetTMButton("CloseBtn1");
        this.m_ShuXingBtn = base.GetSprite("ShuXingBtn");
        this.m_ShengJiBtn = base.GetSprite("ShengJiBtn");
        this.m_ShengXingBtn = base.GetSprite("ShengXingBtn");
        this.m_ChuZhanBtn = base.GetSprite("ChuZhanBtn");
        this.m_PetName = base.GetLabel("PetName");
        this.m_ZiZhiLabel = base.GetLabel("ZiZhiLabel");
        this.m_Backgrund = base.GetUITexture("Backgrund");
        this.m_Role3DModal = base.GetGameObject("Role3DModal").GetComponent<Modal3DShow>();
        this.m_BottomPetProgress = base.GetGameObject("BottomPetProgress");
        this.m_BottomPetBar = base.GetSlider("BottomPetBar");
        this.m_AddPetSuiPian = base.GetTMButton("AddPetSuiPian");
        this.m_BottomPetIcom = base.GetNetImage("BottomPetIcom");
        this.m_RightPet = base.GetGameObject("RightPet");
        this.m_ShengXinValue = base.GetLabel("ShengXinValue");
        this.m_BottomPetBarCommon = base.GetSlider("BottomPetBarCommon");
        this.m_XiangQingParent = base.GetGameObject("XiangQingParent");
        this.m_BakClose = base.GetGameObject("BakClose");
        this.m_AwakenNowIcon = base.GetSprite("AwakenNowIcon");
        this.m_AwakenSkillGrid = base.GetGrid("AwakenSkillGrid");
        UIEventListener.Get(this.m_Role3DModal.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickModal);
        UIEventListener.Get(this.m_BakClose).onClick = delegate(GameObject s)
        {
            this.m_EffectTips.SetActive(false);
        };
        // Releases the blurred background render texture and clears mainTexture, so the next
        // ShowPetXiangQingPanel call fetches a fresh one. It then hides the detail panel, clears
        // the model and closes the common pet window.
        this.m_CloseBtn1.MouseLeftButtonUp = new ButtonUpEventHandler(delegate(GameObject s)
        {
            if (this.m_Backgrund && this.m_Backgrund.mainTexture)
            {
                UIManage.GetInstance().ReleaseBlurSceneBackground(this.m_Backgrund.mainTexture as RenderTexture, false);
                this.m_Backgrund.mainTexture = null;
            }
            this.m_PetXiangQingObj.SetActive(false);
            this.m_Role3DModal.Clear();
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_PetCommon, false, false, true, true, null);
        });
        this.m_GetPathBtn.MouseLeftButtonUp = new ButtonUpEventHandler(delegate(GameObject s)
        {
            // curGoodsId is -1 until a detail panel has been set up, so this click does nothing
            // before then.
            if (this.curGoodsId > 0)
            {
                // The model is hidden while the guide window is up. The guide type is curGoodsId
                // cast to BaodianUILogic.GuideType, and the model is shown again only when the
                // callback reports ID -100.
                PetTuJianUI.SetRole3DModalIsVisible(false);
                Super.ShowGuideWindow((BaodianUILogic.GuideType)this.curGoodsId, delegate (object sender, DPSelectedItemEventArgs args)
                {
                    if (args.ID == -100)
                    {
                        PetTuJianUI.SetRole3DModalIsVisible(true);
                    }
                }, string.Empty, string.Empty);
            }
        });
        // Shows the tips panel and rebuilds its rows from configuration on every click; BakClose
        // only hides the panel.
        this.m_TuJianBtn.MouseLeftButtonUp = new ButtonUpEventHandler(delegate(GameObject s)
        {
            this.m_EffectTips.SetActive(true);
            this.RefreshEffectTips();
        });
        UIEventListener.Get(this.m_ShuXingBtn.gameObject).onClick = new UIEventListener.VoidDelegate(this.ClickShuXingBtn);
        UIEventListener.Get(this.m_ShengJiBtn.gameObject).onClick = new UIEventListener.VoidDelegate(this.ClickShengJiBtn);
        UIEventListener.Get(this.m_ShengXingBtn.gameObject).onClick = new UIEventListener.VoidDelegate(this.ClickShengXingBtn);
        UIEventListener.Get(this.m_ChuZhanBtn.gameObject).onClick = new UIEventListener.VoidDelegate(this.ClickChuZhanBtn);
    }

    /// <summary>
    /// Comparison for owned ids: higher GoodsQuality comes first, and equal quality falls back to
    /// ascending id. An id with no GoodVO counts as quality 0. Example: id 5 with quality 3 and id
    /// 2 with quality 1 returns 1.CompareTo(3) = -1, so 5 sorts first.
    /// </summary>
    private int SortPet(int goodsId1, int goodsId2)
    {
        GoodVO firstGoodVO = ConfigVO<GoodVO>.Instance.GetData(goodsId1);
        GoodVO secondGoodVO = ConfigVO<GoodVO>.Instance.GetData(goodsId2);
        int quality1 = 0;
        int quality2 = 0;
        if (firstGoodVO != null)
        {
            quality1 = firstGoodVO.GoodsQuality;
        }
        if (secondGoodVO != null)
        {
            quality2 = secondGoodVO.GoodsQuality;
        }
        if (quality1 == quality2)
        {
            return goodsId1.CompareTo(goodsId2);
        }
        return quality2.CompareTo(quality1);
    }

    /// <summary>
    /// Builds load data from a fake goods record for goodid with awake level forced to 0. It uses
    /// the PetVO scale only when positive, and starts an async load that reports to
    /// OnShouHuChongLoadCompleted.
    /// </summary>
    public void LoadPetModal(int goodid)
    {
        ShouHuChongLoadData shouHuChongLoadData = new ShouHuChongLoadData();
        shouHuChongLoadData.data = GoodsManager.GetFakeEquipGoodsData(goodid, 0, 0);
        shouHuChongLoadData.data.EquipAwakeLevel = 0;
        float scaleByType = PetVO.GetScaleByType(goodid, 1);
        if (scaleByType > 0f)
        {
            shouHuChongLoadData.petScale = scaleByType;
        }
        shouHuChongLoadData.HideGameEffect = Global.Data.SysSetting.HideGameEffect;
        shouHuChongLoadData.parent = this.m_Role3DModal.gameObject;
        // The holder stays hidden until the loaded model has been placed and scaled in
        // OnShouHuChongLoadCompleted.
        this.m_Role3DModal.gameObject.SetActive(false);
        new ShouHuChongResLoader(shouHuChongLoadData, new OnShouHuChongLoadComplete(this.OnShouHuChongLoadCompleted));
    }

    /// <summary>
    /// Attaches a loaded model under m_Role3DModal, positions, scales and rotates it, sets its
    /// render queue and adds an animation controller. A null object is ignored.
    /// </summary>
    private void OnShouHuChongLoadCompleted(ShouHuChongLoadData data, GameObject go)
    {
        if (null == go)
        {
            return;
        }
        // If the load data is missing or the holder has been destroyed, the new object is
        // destroyed instead of being attached.
        if (data != null && this.m_Role3DModal)
        {
            this.m_Role3DModal.ChildGameObjectList.Clear();
            U3DUtils.AddChild(this.m_Role3DModal.gameObject, go, true, false);
            this.m_Role3DModal.ChildGameObjectList.Add(go);
            this.m_Role3DModal._Target = go;
        }
        else
        {
            NGUITools.Destroy(go);
            return;
        }
        U3DUtils.ReplaceLayerInChildren(go, go.layer, null);
        PetVO loadedPetVO = ConfigVO<PetVO>.Instance.GetData(data.data.GoodsID);
        float[] uiPos = loadedPetVO.UiPos;
        // UiPos is used only when it has exactly two values, for x and y; otherwise the model sits
        // at (0, -98, 0).
        if (uiPos == null || uiPos.Length != 2)
        {
            go.transform.localPosition = new Vector3(0f, -98f, 0f);
        }
        else
        {
            go.transform.localPosition = new Vector3(uiPos[0], uiPos[1], 0f);
        }
        go.transform.localScale = Vector3.one * data.petScale;
        this.m_Role3DModal.gameObject.SetActive(true);
        // Turns the model 20 degrees about the Y axis.
        go.transform.localRotation = Quaternion.Euler(new Vector3(0f, 20f, 0f));
        UIHelper.SetRenderQueue(go, this.m_Role3DModal, true);
        // Each load adds a fresh controller and replaces the reference that OnClickModal uses.
        this.shouHuChongController = go.AddComponent<PetAnimController>();
        this.shouHuChongController.InitController(go, null);
        ManagedObject component = go.GetComponent<ManagedObject>();
        if (component != null)
        {
            component.scale = Vector3.one * data.petScale;
        }
        UIHelper.UpdateFxLookAtCamera(go, Global.UICamera.transform, true);
    }

    /// <summary>
    /// Lets other windows hide or show the model holder. It does nothing unless the collection
    /// window instance exists, is open and has its holder bound.
    /// </summary>
    public static void SetRole3DModalIsVisible(bool isVisible)
    {
        PetTuJianUI petTuJianUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWIndow_JingLin_TuJian) as PetTuJianUI;
        if (petTuJianUI != null && petTuJianUI.isOpen() && petTuJianUI.m_Role3DModal != null)
        {
            petTuJianUI.m_Role3DModal.gameObject.SetActive(isVisible);
        }
    }

    /// <summary>
    /// Random.Range with integer bounds excludes the upper bound, so the action is 0 or 1 cast to
    /// GPetActions.
    /// </summary>
    private void OnClickModal(GameObject ga)
    {
        if (this.shouHuChongController != null)
        {
            int action = UnityEngine.Random.Range(0, 2);
            this.shouHuChongController.Action = (GPetActions)action;
        }
    }

    /// <summary>
    /// Hides the deploy button when curGoodsId is the current ZhuZhan pet, then tears down and
    /// rebuilds the grid through RefreshStaticUI. The heChengSuccess flag is not read here.
    /// </summary>
    public void RefreshUI(bool heChengSuccess = false)
    {
        this.m_ChuZhanBtn.gameObject.SetActive(!PetDataController.IsZhuZhanPet(this.curGoodsId));
        this.Reset();
        this.RefreshStaticUI();
    }

    /// <summary>
    /// Opens the detail panel for goodID. When b is true, the tab buttons and the deploy action are
    /// shown. When b is false, the fragment progress is shown instead. The model, name, aptitude,
    /// common window and awaken skills are filled either way.
    /// </summary>
    public void ShowPetXiangQingPanel(bool b, int goodID)
    {
        // Selects the first tab right away, before the delayed setup runs.
        this.ClickShuXingBtn(this.m_ShuXingBtn.gameObject);
        // A blurred background is fetched only when none is set; the CloseBtn1 handler releases it
        // and clears the field.
        if (this.m_Backgrund != null && this.m_Backgrund.mainTexture == null)
        {
            this.m_Backgrund.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
        }
        // Everything below runs after a 0.1 second delay, including setting curGoodsId, so the
        // GetPathBtn guard sees the new id only after that delay.
        UIHelper.DelayInvoke(0.1f, delegate (object s1, EventArgs e)
        {
            this.curGoodsId = goodID;
            this.m_PetXiangQingObj.SetActive(true);
            PetVO shownPetVO = ConfigVO<PetVO>.Instance.GetData(goodID);
            GoodVO shownGoodVO = ConfigVO<GoodVO>.Instance.GetData(goodID);
            if (b)
            {
                this.m_ShuXingBtn.gameObject.SetActive(true);
                this.m_ShengJiBtn.gameObject.SetActive(true);
                this.m_ShengXingBtn.gameObject.SetActive(true);
                // The deploy button is shown only when IsEquipPet returns null for this id.
                this.m_ChuZhanBtn.gameObject.SetActive(PetDataController.IsEquipPet(goodID) == null);
                this.m_BottomPetProgress.SetActive(false);
                // Replaces the handler bound in GetComponent, and each call rebinds it with the
                // current goodID.
                UIEventListener.Get(this.m_ChuZhanBtn.gameObject).onClick = delegate(GameObject s)
                {
                    bool isZhuZhan = PetDataController.IsZhuZhanPet(goodID);
                    // A pet that is already ZhuZhan only shows a hint, and no request is sent.
                    if (isZhuZhan)
                    {
                        Super.HintMainText(Localization.Get("STR_GAIJINGLINGYICHUZHAN6228"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        return;
                    }
                    GoodsData equipZhanPet = PetDataController.GetEquipZhanPet();
                    // Any currently equipped pet is sent first, with mode 3 when its BagIndex is
                    // nonzero and 2 otherwise; the chosen pet is then sent with mode 1.
                    if (equipZhanPet != null)
                    {
                        GameInstance.Game.SpriteModGoods((equipZhanPet.BagIndex != 0) ? 3 : 2, equipZhanPet.Id, equipZhanPet.GoodsID, 0, 0, equipZhanPet.GCount, equipZhanPet.BagIndex, string.Empty);
                    }
                    GoodsData petToDeploy = PetDataController.GetPetDataByListAndID(Global.Data.allPet, goodID);
                    if (petToDeploy != null)
                    {
                        GameInstance.Game.SpriteModGoods(1, petToDeploy.Id, petToDeploy.GoodsID, 1, 5000, petToDeploy.GCount, 0, string.Empty);
                    }
                };
            }
            else
            {
                this.m_BottomPetProgress.SetActive(true);
                this.m_BottomPetBar.value = 0f;
                this.m_BottomPetIcom.gameObject.SetActive(false);
                // The tab buttons are hidden only when a PetVO exists for goodID; otherwise they
                // keep their previous state.
                if (shownPetVO != null)
                {
                    this.m_ShuXingBtn.gameObject.SetActive(false);
                    this.m_ShengJiBtn.gameObject.SetActive(false);
                    this.m_ShengXingBtn.gameObject.SetActive(false);
                    this.m_ChuZhanBtn.gameObject.SetActive(false);
                }
            }
            this.LoadPetModal(goodID);
            if (shownGoodVO != null)
            {
                // Wraps the title in the bracketed color tag for its quality and the closing [-]
                // tag used by NGUI labels.
                string qualityColor = "[" + GoodsManager.GetGoodsQualityColor(shownGoodVO.GoodsQuality) + "]";
                this.m_PetName.text = qualityColor + shownGoodVO.Title + "[-]";
            }
            GoodsData ownedPetData = PetDataController.GetPetDataByListAndID(Global.Data.allPet, goodID);
            float ziZhi = 0f;
            if (shownPetVO != null)
            {
                ziZhi += (float)shownPetVO.BasicAptitude;
            }
            // A template goods record carrying the id and, when configured, the base star and
            // level, passed to the common window.
            GoodsData goodsData = new GoodsData();
            goodsData.GoodsID = goodID;
            if (shownPetVO != null)
            {
                goodsData.AppendPropLev = shownPetVO.BasicStar;
                goodsData.Forge_level = shownPetVO.BasicLevel;
            }
            PetCommonUI.OpenCommonUI(true, this.UIWinowsType(), goodsData, this.m_CommonParent.transform, 7020, 0, false, false, true, Vector3.zero, Vector2.zero);
            this.m_ZiZhiLabel.text = Localization.Get("STR_ZIZHI384") + ziZhi.ToString();
            int suiPianCount = 0;
            int needSuiPianCount = 0;
            int normalSuiPianCount = 0;
            // Outputs are assigned in the order suiPianCount, normalSuiPianCount, needSuiPianCount. The label shows suiPianCount/needSuiPianCount while
            // the bar uses normalSuiPianCount/needSuiPianCount.
            PetDataController.GetPetSuiPian(goodID, out suiPianCount, out normalSuiPianCount, out needSuiPianCount);
            this.m_ShengXinValue.text = suiPianCount + "/" + needSuiPianCount;
            this.m_BottomPetBarCommon.value = 0f;
            // Example: normalSuiPianCount 3 and needSuiPianCount 12 give a bar value of 0.25. A
            // need of 0 leaves the bar empty instead of dividing by zero.
            if (needSuiPianCount > 0)
            {
                this.m_BottomPetBar.value = 1f * normalSuiPianCount / (float)needSuiPianCount;
            }
            else
            {
                this.m_BottomPetBar.value = 0f;
            }
            // The awaken icon is enabled and given an element sprite only for pets with AwarkType
            // above 0; otherwise it is left as it was.
            if (this.m_AwakenNowIcon != null)
            {
                PetVO awakenPetVO = ConfigVO<PetVO>.Instance.GetData(goodID);
                if (awakenPetVO != null && awakenPetVO.AwarkType > 0)
                {
                    ShowHideTool.SetObjEnable(this.m_AwakenNowIcon.gameObject, true, true);
                    this.m_AwakenNowIcon.spriteName = RoleTipVO.GetElementPropLargerIconName((ElementPorpType)awakenPetVO.AwarkType);
                }
            }
            this.SetJueXingSkill(goodID);
        });
    }

    /// <summary>
    /// Fills m_AwakenSkillGrid with one PetSkillItem per awaken skill that
    /// PetDataController.GetPetAwakenBaseAttribute returns for a goods record carrying only goodID.
    /// </summary>
    private void SetJueXingSkill(int goodID)
    {
        GoodsData goodsData = null;
        if (goodsData == null)
        {
            goodsData = new GoodsData();
            goodsData.GoodsID = goodID;
        }
        int childIndex = 0;
        DictionaryView<int, BaseAttributeData> awakenExtKeysDict = new DictionaryView<int, BaseAttributeData>();
        DictionaryView<int, PetMagicComplex> awakenSkillDict = new DictionaryView<int, PetMagicComplex>();
        PetDataController.GetPetAwakenBaseAttribute(goodsData, ref awakenExtKeysDict, ref awakenSkillDict);
        if (awakenSkillDict != null)
        {
            int childCount = this.m_AwakenSkillGrid.transform.childCount;
            childIndex = 0;
            DictionaryView<int, PetMagicComplex>.Enumerator enumerator = awakenSkillDict.GetEnumerator();
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, PetMagicComplex> current = enumerator.Current;
                int key = current.Key;
                PetMagicComplex value = enumerator.Current.Value;
                GameObject gameObject = null;
                // Existing grid children are reused by position. When there are more skills than
                // children, child 0 is cloned, so the grid needs at least one child; children past
                // the skill count are left as they are.
                if (childCount > childIndex)
                {
                    gameObject = this.m_AwakenSkillGrid.transform.GetChild(childIndex).gameObject;
                }
                else
                {
                    gameObject = (UnityEngine.Object.Instantiate(this.m_AwakenSkillGrid.transform.GetChild(0).gameObject, Vector3.zero, Quaternion.identity) as GameObject);
                    this.m_AwakenSkillGrid.AddChild(gameObject.transform);
                }
                if (gameObject != null)
                {
                    PetSkillItem component = gameObject.GetComponent<PetSkillItem>();
                    if (component != null)
                    {
                        gameObject.SetActive(true);
                        component.magicData = value;
                        component.tag = 7;
                        component.isAwaken = true;
                        // A skill is marked activated only when its magicInfo exists and has an
                        // ActionType above 0.
                        component.isActivate = (value.magicInfo != null && value.magicInfo.ActionType > 0);
                        PetAwarkVO data = ConfigVO<PetAwarkVO>.Instance.GetData(key);
                        // When both counters are 0 the tip is always shown. Otherwise it is shown
                        // when UnSealNum is a multiple of SkillLevelupSealNum; for example 6 and 3
                        // show it, and 7 and 3 do not.
                        if (goodsData.UnSealNum == 0 && goodsData.EquipAwakeLevel == 0)
                        {
                            component.showUpTip = true;
                        }
                        else
                        {
                            component.showUpTip = (data != null && goodsData.UnSealNum % data.SkillLevelupSealNum == 0);
                        }
                        component.RefreshUI();
                        UISprite uISprite = (component.skillBg == null) ? null : component.skillBg.GetComponent<UISprite>();
                        if (uISprite != null)
                        {
                            uISprite.MakePixelPerfect();
                        }
                    }
                    else
                    {
                        gameObject.SetActive(false);
                    }
                }
                childIndex++;
            }
        }
    }

    /// <summary>
    /// Shows the first tab's selected sprite, switches an open PetCommonUI to panel 0 and moves
    /// m_CommonParent to (-22, 0).
    /// </summary>
    private void ClickShuXingBtn(GameObject obj)
    {
        this.m_ShuXingBtn.GetComponent<UISprite>().spriteName = "2JiYeQian_01";
        this.m_ShengJiBtn.GetComponent<UISprite>().spriteName = "2JiYeQian_02";
        this.m_ShengXingBtn.GetComponent<UISprite>().spriteName = "2JiYeQian_02";
        PetCommonUI petCommonUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_PetCommon) as PetCommonUI;
        if (petCommonUI != null && petCommonUI.isOpen())
        {
            petCommonUI.ChangePanel(0);
        }
        this.m_CommonParent.transform.localPosition = new Vector3(-22f, 0f, 0f);
    }

    /// <summary>
    /// Second tab: selected sprite on ShengJi, PetCommonUI panel 1, and m_CommonParent moved to
    /// (-45, -36).
    /// </summary>
    private void ClickShengJiBtn(GameObject obj)
    {
        this.m_ShuXingBtn.GetComponent<UISprite>().spriteName = "2JiYeQian_02";
        this.m_ShengJiBtn.GetComponent<UISprite>().spriteName = "2JiYeQian_01";
        this.m_ShengXingBtn.GetComponent<UISprite>().spriteName = "2JiYeQian_02";
        PetCommonUI petCommonUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_PetCommon) as PetCommonUI;
        if (petCommonUI != null && petCommonUI.isOpen())
        {
            petCommonUI.ChangePanel(1);
        }
        this.m_CommonParent.transform.localPosition = new Vector3(-45f, -36f, 0f);
    }

    /// <summary>
    /// Third tab: selected sprite on ShengXing, PetCommonUI panel 2, and m_CommonParent moved to
    /// (-45, 0).
    /// </summary>
    private void ClickShengXingBtn(GameObject obj)
    {
        this.m_ShuXingBtn.GetComponent<UISprite>().spriteName = "2JiYeQian_02";
        this.m_ShengJiBtn.GetComponent<UISprite>().spriteName = "2JiYeQian_02";
        this.m_ShengXingBtn.GetComponent<UISprite>().spriteName = "2JiYeQian_01";
        PetCommonUI petCommonUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_PetCommon) as PetCommonUI;
        if (petCommonUI != null && petCommonUI.isOpen())
        {
            petCommonUI.ChangePanel(2);
        }
        this.m_CommonParent.transform.localPosition = new Vector3(-45f, 0f, 0f);
    }

    /// <summary>
    /// Bound as the deploy click in GetComponent; ShowPetXiangQingPanel replaces that binding with
    /// its own handler when b is true.
    /// </summary>
    private void ClickChuZhanBtn(GameObject obj)
    {
    }

    /// <summary>
    /// Rebuilds the grid through the DelayInstante coroutine, and does so only when the window's
    /// panel exists; the panel is activated before the coroutine starts.
    /// </summary>
    public void RefreshStaticUI()
    {
        this.m_GridGet.Clear();
        if (this.aTmUIPanel != null)
        {
            this.aTmUIPanel.gameObject.SetActive(true);
            this.StartCoroutine(this.DelayInstante(), "PetTuJianUI.DelayInstante", false);
        }
    }

    /// <summary>
    /// Coroutine form of the Update stages: owned items first, two frames of waiting, then the
    /// not-owned items and a reposition.
    /// </summary>
    private IEnumerator DelayInstante()
    {
        this.RefreshHasGetUI();
        yield return null;
        yield return null;
        this.RefreshNotGetUI();
        this.m_GridGet.Reposition();
        // Example: with 3 children the scroll view is disabled, and with 4 or more it is enabled.
        this.m_PanelGet.enabled = (this.m_GridGet.transform.GetChildCount() >= 4);
        yield break;
    }

    /// <summary>
    /// Destroys the tracked item objects and the notGet object, empties notGetList and clears the
    /// grid.
    /// </summary>
    public void Reset()
    {
        // Setting Close cancels a pending Refresh stage; the next Update resets the state to None.
        this.curState = PetTuJianUI.UIState.Close;
        if (this.showItemList != null && this.showItemList.Count > 0)
        {
            for (int i = 0; i < this.showItemList.Count; i++)
            {
                UnityEngine.Object.DestroyImmediate(this.showItemList[i].gameObject);
            }
            this.showItemList.Clear();
        }
        if (this.notShowItemList != null && this.notShowItemList.Count > 0)
        {
            for (int j = 0; j < this.notShowItemList.Count; j++)
            {
                UnityEngine.Object.DestroyImmediate(this.notShowItemList[j].gameObject);
            }
            this.notShowItemList.Clear();
        }
        if (this.notGetList != null)
        {
            this.notGetList.Clear();
        }
        if (this.notGet != null)
        {
            UnityEngine.Object.DestroyImmediate(this.notGet);
        }
        this.m_GridGet.Clear();
    }

    /// <summary>
    /// Spawns one PetShowItem per owned id in the sorted order of hasGetList and returns at once on
    /// a null or empty list. An item that fails to instantiate is skipped.
    /// </summary>
    private void RefreshHasGetUI()
    {
        if (this.hasGetList == null || this.hasGetList.Count <= 0)
        {
            return;
        }
        int countParity = this.hasGetList.Count % 2;
        for (int i = 0; i < this.hasGetList.Count; i++)
        {
            PetShowItem petShowItem = U3DUtils.NEW<PetShowItem>("PetUI/PetShowItem", true);
            if (petShowItem == null)
            {
                continue;
            }
            this.m_GridGet.AddChild(petShowItem.transform);
            petShowItem.petInfo = this.hasGetList[i];
            petShowItem.RefreshPetShow();
        }
    }

    /// <summary>
    /// Each child panel depth is WindowDepth plus its RelativeDepth; for example 100 and 3 give
    /// 103. Entries without a panel are skipped.
    /// </summary>
    private void InitChildUIPanelDepth()
    {
        if (this.aTmUIPanel != null && this.aTmUIPanel.m_allChildUIPanel != null)
        {
            for (int i = 0; i < this.aTmUIPanel.m_allChildUIPanel.Length; i++)
            {
                UIPanel aUIPanel = this.aTmUIPanel.m_allChildUIPanel[i].m_aUIPanel;
                if (null == aUIPanel)
                {
                    continue;
                }
                aUIPanel.depth = this.WindowDepth + (int)this.aTmUIPanel.m_allChildUIPanel[i].RelativeDepth;
            }
        }
    }

    /// <summary>
    /// Collects every configured pet that is not owned and passes the platform filter, sorts the
    /// ids by quality, and appends not-owned items to m_GridGet after the owned ones.
    /// </summary>
    private void RefreshNotGetUI()
    {
        this.notGetList = new List<int>();
        DictionaryView<int, PetVO>.Enumerator enumerator = ConfigVO<PetVO>.Instance.GetData().GetEnumerator();
        while (enumerator.MoveNext())
        {
            // Membership is checked with List.Contains, a linear scan of the owned ids for every
            // config row.
            if (this.hasGetList != null && this.hasGetList.Count > 0 && this.hasGetList.Contains(enumerator.Current.Key))
            {
                continue;
            }
            else
            {
                // Filter by PingTai. With sharing off, only 0 passes. With sharing on and
                // ePlatform_QQ, 0, 1 and 3 pass; with ePlatform_Weixin, 0, 2 and 3 pass; on any
                // other platform only 0 passes. Example: a PingTai 2 pet on ePlatform_QQ is left
                // out.
                if (!ShareManager.ShareOpen)
                {
                    if (enumerator.Current.Value.PingTai == 0)
                    {
                        this.notGetList.Add(enumerator.Current.Value.ID);
                    }
                }
                else if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_QQ)
                {
                    if (enumerator.Current.Value.PingTai == 1 || enumerator.Current.Value.PingTai == 3 || enumerator.Current.Value.PingTai == 0)
                    {
                        this.notGetList.Add(enumerator.Current.Value.ID);
                    }
                }
                else if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_Weixin)
                {
                    if (enumerator.Current.Value.PingTai == 2 || enumerator.Current.Value.PingTai == 3 || enumerator.Current.Value.PingTai == 0)
                    {
                        this.notGetList.Add(enumerator.Current.Value.ID);
                    }
                }
                else if (enumerator.Current.Value.PingTai == 0)
                {
                    this.notGetList.Add(enumerator.Current.Value.ID);
                }
            }
        }
        if (this.notGetList.Count > 0)
        {
            // Same ordering as SortPet: higher quality first, ascending id on ties.
            this.notGetList.Sort(new Comparison<int>(this.SortPetCompare));
            for (int i = 0; i < this.notGetList.Count; i++)
            {
                PetShowItem petShowItem = U3DUtils.NEW<PetShowItem>("PetUI/PetShowItem", true);
                petShowItem.petInfo = this.notGetList[i];
                petShowItem.isActive = true;
                petShowItem.RefreshNotGetShow();
                this.m_GridGet.AddChild(petShowItem.transform);
            }
        }
    }

    /// <summary>
    /// Overwrites the entry for item.goodsId when one exists and adds it otherwise, so itemDir
    /// holds at most one item per goods id.
    /// </summary>
    private void UpdateCompare(ComparePetItem item)
    {
        if (itemDir.ContainsKey(item.goodsId))
        {
            this.itemDir[item.goodsId] = item;
        }
        else
        {
            this.itemDir.Add(item.goodsId, item);
        }
    }

    /// <summary>
    /// Sorts higher GoodsQuality first and equal quality by ascending id; unlike SortPet, it reads
    /// GoodsQuality straight from both config entries.
    /// </summary>
    private int SortPetCompare(int obj1, int obj2)
    {
        GoodVO leftGoodVO = ConfigVO<GoodVO>.Instance.GetData(obj1);
        GoodVO rightGoodVO = ConfigVO<GoodVO>.Instance.GetData(obj2);
        if (leftGoodVO.GoodsQuality != rightGoodVO.GoodsQuality)
        {
            return rightGoodVO.GoodsQuality.CompareTo(leftGoodVO.GoodsQuality);
        }
        return obj1.CompareTo(obj2);
    }

    /// <summary>
    /// Linear scan of Global.Data.allPet. It returns true on the first entry whose GoodsID matches
    /// and false for an empty list.
    /// </summary>
    private bool InGetPet(int goodsId)
    {
        for (int i = 0; i < Global.Data.allPet.Count; i++)
        {
            GoodsData goodsData = Global.Data.allPet[i];
            if (goodsData.GoodsID == goodsId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Applies a fixed clip region to the not-owned panel and a fixed position to m_NotGet.
    /// </summary>
    private void RefreshHasPet()
    {
        this.m_PanelNotGet.GetComponent<UIPanel>().baseClipRegion = new Vector4(-0.5f, 134f, 753f, 102f);
        this.m_NotGet.transform.localPosition = new Vector3(0f, -262f, 0f);
    }

    /// <summary>
    /// Clears the tips grid, builds one EffectData per FairyNumAwardVO row, orders active rows
    /// first and spawns one grid row for each.
    /// </summary>
    private void RefreshEffectTips()
    {
        this.m_Grid.ClearListBox();
        if (this.effectList != null)
        {
            this.effectList.Clear();
            ListView<FairyNumAwardVO> dataList = ConfigVO<FairyNumAwardVO>.Instance.GetDataList();
            if (dataList != null && dataList.Count > 0)
            {
                for (int i = 0; i < dataList.Count; i++)
                {
                    // extKey must be the exact name of an ExtProp member; Enum.Parse throws
                    // ArgumentException otherwise, and the rebuild stops there.
                    PetTuJianUI.EffectData item = new PetTuJianUI.EffectData(dataList[i].ID, (ExtProp)Enum.Parse(typeof(ExtProp), dataList[i].extKey), dataList[i].extValue, this.hasGetList);
                    this.effectList.Add(item);
                }
            }
            // List.Sort is not stable, so rows with the same isActive value may not keep their
            // config order.
            this.effectList.Sort(new Comparison<PetTuJianUI.EffectData>(this.SortPetTuJianEffect));
        }
        if (this.effectList != null && this.effectList.Count > 0)
        {
            for (int j = 0; j < this.effectList.Count; j++)
            {
                this.SpawnItem(this.effectList[j]);
            }
        }
    }

    /// <summary>
    /// bool compares true above false, so comparing data2 against data1 puts active rows before
    /// inactive ones.
    /// </summary>
    private int SortPetTuJianEffect(PetTuJianUI.EffectData data1, PetTuJianUI.EffectData data2)
    {
        return data2.isActive.CompareTo(data1.isActive);
    }

    /// <summary>
    /// Clones the hidden m_ContentItem template into m_Grid. The template must have UILabel
    /// components on its first two children, which get the tip text and the bonus text.
    /// </summary>
    private GameObject SpawnItem(PetTuJianUI.EffectData data)
    {
        GameObject gameObject = UnityEngine.Object.Instantiate(this.m_ContentItem, Vector3.zero, Quaternion.identity) as GameObject;
        this.m_Grid.AddChild(gameObject.transform);
        gameObject.SetActive(true);
        gameObject.transform.GetChild(0).GetComponent<UILabel>().text = data.tipStr;
        gameObject.transform.GetChild(1).GetComponent<UILabel>().text = data.addPropertyStr;
        return gameObject;
    }

    /// <summary>
    /// Sends the role id as the request body of CMD_SPR_FAIRY_GET_TUJIAN_PROP, and sends nothing
    /// while not in a game or without a network object. The reply arrives through the observer
    /// registered in RegisterSocketEvent.
    /// </summary>
    private void RequestPetTuJian()
    {
        if (!Global.Data.PlayGame)
        {
            return;
        }
        if (GameUIFrameLogic.GetInstance().Net == null)
        {
            return;
        }
        string sendData = TMTools.GetStringWithSplitStr(":", new object[]
        {
            GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString()
        });
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_FAIRY_GET_TUJIAN_PROP, sendData);
    }

    /// <summary>
    /// Static entry point for other code to rebuild the window, and only when an instance exists
    /// and is open.
    /// </summary>
    public static void Refresh(bool heChengSuccess = false)
    {
        PetTuJianUI petTuJianUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWIndow_JingLin_TuJian) as PetTuJianUI;
        if (petTuJianUI != null && petTuJianUI.isOpen())
        {
            petTuJianUI.RefreshUI(heChengSuccess);
        }
    }

    /// <summary>
    /// None is idle. Loaded means the reply has arrived and is waiting for Update. Refresh means
    /// Update is counting frames before the not-owned part is built. Close is set by Reset and is
    /// turned back into None by the next Update.
    /// </summary>
    public enum UIState
    {

        None,

        Loaded,

        Refresh,

        Close
    }

    /// <summary>
    /// One row of the collection bonus panel. The constructor stores the award id, property and
    /// value, then builds the display strings and the active flag at once.
    /// </summary>
    private class EffectData
    {

        public string tipStr;

        public string addPropertyStr;

        public int id;

        public ExtProp ext;

        public float extValue;

        public List<int> hasGetPet;

        /// <summary>
        /// True only when the award id is listed by Global.GetPetTuJianJiaCheng; RefreshEffectTips
        /// sorts active rows first.
        /// </summary>
        public bool isActive;

        public EffectData(int id, ExtProp ext, float extValue, List<int> hasGetPet)
        {
            this.id = id;
            this.ext = ext;
            this.extValue = extValue;
            this.hasGetPet = hasGetPet;
            this.Refresh();
        }

        /// <summary>
        /// Works out how many pets count toward this award and the total needed. It then picks the
        /// tip text and formats the bonus text, greyed while incomplete.
        /// </summary>
        private void Refresh()
        {
            int gotCount = PetDataController.GetCurGetPetTuJian(this.id, PetDataController.GetPetTuJianIDs());
            string tuJianStrById = this.GetTuJianStrById();
            int totalPetTuJian = PetDataController.GetTotalPetTuJian(this.id);
            List<int> petTuJianJiaCheng = Global.GetPetTuJianJiaCheng();
            // A listed award counts as complete: gotCount is raised to the total, so the completed
            // texts below are chosen.
            if (petTuJianJiaCheng != null && petTuJianJiaCheng.Contains(this.id))
            {
                gotCount = totalPetTuJian;
                this.isActive = true;
            }
            else
            {
                this.isActive = false;
            }
            // Both localized templates receive total, collection name, got count and total in that
            // order, and only the key differs by completion.
            if (gotCount < totalPetTuJian)
            {
                this.tipStr = string.Format(Localization.Get("STR_HUODEGE6247"), new object[]
                {
                    totalPetTuJian,
                    tuJianStrById,
                    gotCount,
                    totalPetTuJian
                });
            }
            else
            {
                this.tipStr = string.Format(Localization.Get("STR_HUODEGE6248"), new object[]
                {
                    totalPetTuJian,
                    tuJianStrById,
                    gotCount,
                    totalPetTuJian
                });
            }
            // The bonus text is looked up by the ExtProp member name; when no RoleTipVO matches,
            // addPropertyStr keeps its previous value.
            RoleTipVO voByZiDuan = RoleTipVO.GetVoByZiDuan(this.ext.ToString());
            if (voByZiDuan != null)
            {
                if (voByZiDuan.Type == 1)
                {
                    if (gotCount >= totalPetTuJian)
                    {
                        this.addPropertyStr = string.Format("{0}+{1}", voByZiDuan.Name, this.extValue);
                    }
                    else
                    {
                        this.addPropertyStr = string.Format("[8e8e8f]{0}+{1}[-]", voByZiDuan.Name, this.extValue);
                    }
                }
                else if (gotCount >= totalPetTuJian)
                {
                    // Type 1 shows the raw value; other types show a percentage. Example: an
                    // extValue of 0.05 becomes 5 before Global.CalcuateFloat formats it with 2,
                    // giving "name+5%".
                    this.addPropertyStr = string.Format("{0}+{1}%", voByZiDuan.Name, Global.CalcuateFloat(this.extValue * 100f, 2, false));
                }
                else
                {
                    this.addPropertyStr = string.Format("[8e8e8f]{0}+{1}%[-]", voByZiDuan.Name, Global.CalcuateFloat(this.extValue * 100f, 2, false));
                }
            }
        }

        /// <summary>
        /// Maps the award's Quality 0 to 4 to a localized collection name. A missing config row
        /// gives -1 and a generic name, and any other quality gives an empty string.
        /// </summary>
        private string GetTuJianStrById()
        {
            string result = string.Empty;
            FairyNumAwardVO data = ConfigVO<FairyNumAwardVO>.Instance.GetData(this.id);
            int tuJianQuality = -1;
            if (data != null)
            {
                tuJianQuality = data.Quality;
            }
            switch (tuJianQuality)
            {
            case 0:
                result = Localization.Get("STR_BAISEJINGLINGTUJIAN6249");
                break;
            case 1:
                result = Localization.Get("STR_LVSEJINGLINGTUJIAN6250");
                break;
            case 2:
                result = Localization.Get("STR_LANSEJINGLINGTUJIAN6251");
                break;
            case 3:
                result = Localization.Get("STR_ZISEJINGLINGTUJIAN6252");
                break;
            case 4:
                result = Localization.Get("STR_CHENGSEJINGLINGTUJIAN6254");
                break;
            case -1:
                result = Localization.Get("STR_JINGLINGTUJIAN6253");
                break;
            }
            return result;
        }
    }
}
