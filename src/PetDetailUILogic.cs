/*
 * Drives the detail window for a single pet chosen by curGoodsId. Open loads the UI;
 * InitializeComponent looks up widgets and binds handlers; OnUILoadFinish then fills the view. The
 * view is filled after a 0.1 second delay, depending on whether the pet is in Global.Data.allPet.
 * Three tab buttons switch the shared PetCommonUI panel, which is parented under m_CommonParent.
 * The 3D model loads asynchronously, and its animation controller is kept so clicks on the model
 * can trigger actions. Close restores the common UI when the main pet window is not showing and
 * removes the blur background added on load.
 */
using UnityEngine;
using AldaRix.GameEngine.Data;
using Server.Data;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;

public class PetDetailUILogic : SelroRel
{
    /// <summary>
    /// Names of child objects, resolved to widgets in GetComponent.
    /// </summary>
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
    private const string GetPathBtn = "GetPathBtn";

    private const string bak = "bak";

    TMButton m_CloseBtn1;
    UISprite m_ShuXingBtn;
    UISprite m_ShengJiBtn;
    UISprite m_ShengXingBtn;
    UISprite m_ChuZhanBtn;
    UILabel m_PetName;
    UILabel m_ZiZhiLabel;
    UITexture m_Backgrund;
    Modal3DShow m_Role3DModal;

    GameObject m_BottomPetProgress;
    UISlider m_BottomPetBar;
    UISlider m_BottomPetBarCommon;
    TMButton m_AddPetSuiPian;
    ShowNetImage m_BottomPetIcom;

    GameObject m_RightPet;
    UILabel m_ShengXinValue;


    GameObject m_XiangQingParent;
    GameObject m_CommonParent;

    TMButton m_GetPathBtn;

    UITexture m_bak;

    GoodsIcon curIcon;

    /// <summary>
    /// Defaults to -1 and is read when loading finishes, inside the delayed fill callback, and by
    /// the path and fight buttons, so it must be set before Open.
    /// </summary>
    public int curGoodsId = -1;
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWIndow_JingLin_Detail;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }


    /// <summary>
    /// An already open instance is closed first so it reloads with the current curGoodsId.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        base.Open();


        LoadStaticInfo();
        LoadUIByPath(UIConst.UI_JINGLING_PETDETAIL_PATH);
        OpenForm();        
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        GetComponent();
    }


    /// <summary>
    /// The pet counts as owned when GetPetDataByListAndID finds curGoodsId in the allPet list; that
    /// flag decides which controls are shown. WindowDepth grows by 6000 on each load finish.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        ShowPetXiangQingPanel(PetDataController.GetPetDataByListAndID(Global.Data.allPet, curGoodsId) != null);        
        WindowDepth += 6000;
    }

    /// <summary>
    /// When no main pet window instance exists, or it exists but is closed, the common UI is
    /// reopened with false as its first argument. The blur backdrop added in ShowPetXiangQingPanel
    /// is then removed before the base close.
    /// </summary>
    public override void Close()
    {
        PetFightUILogic sup = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_JingLin_Main) as PetFightUILogic;
        if (sup != null)
        {
            if (!sup.isOpen())
            {
                PetCommonUI.OpenCommonUI(false, E_UIWindows_Type.NONE, null, null, 10, 0, true, false, true, new Vector3());
            }
        }
        else
        {
            PetCommonUI.OpenCommonUI(false, E_UIWindows_Type.NONE, null, null, 10, 0, true, false, true, new Vector3());
        }


        UIManage.CloseBlurBak(m_bak);

        base.Close();
    }

    /// <summary>
    /// Selecting a tab gives its sprite the "_01" name and the other two "_02". If the common panel
    /// is open it switches to page 0, and the panel parent moves to y = -21.
    /// </summary>
    void ClickShuXingBtn(GameObject obj)
    {
        m_ShuXingBtn.GetComponent<UISprite>().spriteName = "2JiYeQian_01";
        m_ShengJiBtn.GetComponent<UISprite>().spriteName = "2JiYeQian_02";
        m_ShengXingBtn.GetComponent<UISprite>().spriteName = "2JiYeQian_02";


        PetCommonUI panel = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_PetCommon) as PetCommonUI;
        if (panel != null && panel.isOpen())
        {
            panel.ChangePanel(0);
        }
        m_CommonParent.transform.localPosition = new Vector3(-30, -21, 0);

    }

    /// <summary>
    /// Same pattern as the first tab, selecting page 1 with the parent at y = -36.
    /// </summary>
    void ClickShengJiBtn(GameObject obj)
    {
        m_ShuXingBtn.GetComponent<UISprite>().spriteName = "2JiYeQian_02";
        m_ShengJiBtn.GetComponent<UISprite>().spriteName = "2JiYeQian_01";
        m_ShengXingBtn.GetComponent<UISprite>().spriteName = "2JiYeQian_02";
        PetCommonUI panel = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_PetCommon) as PetCommonUI;
        if (panel != null && panel.isOpen())
        {
            panel.ChangePanel(1);
        }
        m_CommonParent.transform.localPosition = new Vector3(-30, -36, 0);

    }

    /// <summary>
    /// Same pattern again, selecting page 2 with the parent at y = 0.
    /// </summary>
    void ClickShengXingBtn(GameObject obj)
    {
        m_ShuXingBtn.GetComponent<UISprite>().spriteName = "2JiYeQian_02";
        m_ShengJiBtn.GetComponent<UISprite>().spriteName = "2JiYeQian_02";
        m_ShengXingBtn.GetComponent<UISprite>().spriteName = "2JiYeQian_01";
        PetCommonUI panel = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_PetCommon) as PetCommonUI;
        if (panel != null && panel.isOpen())
        {
            panel.ChangePanel(2);
        }
        m_CommonParent.transform.localPosition = new Vector3(-30, 0, 0);

    }

    /// <summary>
    /// Adds the blur backdrop, resets to the first tab and fills the background only when it has no
    /// texture yet. The rest runs after a 0.1 second delay, so curGoodsId is read when the delay
    /// ends, not when this method is called.
    /// </summary>
    private void ShowPetXiangQingPanel(bool b)
    {
        UIManage.AddBlurBak(m_bak, true);
        ClickShuXingBtn(m_ShuXingBtn.gameObject);

        if (m_Backgrund != null && m_Backgrund.mainTexture == null)
        {
            m_Backgrund.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
        }
       
        UIHelper.DelayInvoke(0.1f, delegate(object s1, System.EventArgs e)
        {
            PetVO the = ConfigVO<PetVO>.Instance.GetData(curGoodsId);
            GoodVO ge = ConfigVO<GoodVO>.Instance.GetData(curGoodsId);
            if (b)
            {
                m_ShuXingBtn.gameObject.SetActive(true);
                m_ShengJiBtn.gameObject.SetActive(true);
                m_ShengXingBtn.gameObject.SetActive(true);
                // The fight button appears only when IsEquipPet returns null for this pet.
                m_ChuZhanBtn.gameObject.SetActive(PetDataController.IsEquipPet(curGoodsId) == null);

                m_BottomPetProgress.SetActive(false);

               // This handler replaces ClickChuZhanBtn, which GetComponent bound to the same
               // button earlier.
               UIEventListener.Get(m_ChuZhanBtn.gameObject).onClick = delegate(GameObject s)
                {
                    // If the pet already passes IsZhuZhanPet, only a localized hint is shown.
                    bool ret = PetDataController.IsZhuZhanPet(curGoodsId);
                    if(ret)
                    {
                        AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_GAIJINGLINGYICHUZHAN6228"), 0, MainHintLogic.HintIconType.Goods, -1, -1);   
                        return;
                    }
                    GoodsData orgnData = PetDataController.GetEquipZhanPet();
                    
                    if (orgnData != null)
                    {
                        // The currently equipped pet is sent first: action 3 when its BagIndex is
                        // nonzero, otherwise 2. The chosen pet is sent after it with action 1.
                        GameInstance.Game.SpriteModGoods(orgnData.BagIndex != 0 ? 3 : 2, orgnData.Id, orgnData.GoodsID, 0, 4000, orgnData.GCount, orgnData.BagIndex, string.Empty);
                    }
                    
                    GoodsData orgn = PetDataController.GetPetDataByListAndID(Global.Data.allPet, curGoodsId);
                    if (orgn != null)
                    {
                        GameInstance.Game.SpriteModGoods(1, orgn.Id, orgn.GoodsID, 1, 5000, orgn.GCount, 0, string.Empty);
                    }

                };


            }
            else
            {
                // For a pet not in allPet, the fragment progress row is shown and every tab and
                // fight button is hidden.
                m_BottomPetProgress.SetActive(true);
                m_BottomPetBar.value = 0;
                m_BottomPetIcom.gameObject.SetActive(false);
                m_ShuXingBtn.gameObject.SetActive(false);
                m_ShengJiBtn.gameObject.SetActive(false);
                m_ShengXingBtn.gameObject.SetActive(false);
                m_ChuZhanBtn.gameObject.SetActive(false);
            }

            LoadPetModal(curGoodsId);

            string Color = string.Empty;

            if (ge != null)
            {

                // Qualities 0 to 5 each pick an NGUI color tag; any other quality leaves the name
                // uncolored. The "[-]" appended to the title closes the tag.
                if (ge.GoodsQuality == 0)
                {
                    Color = "[d2daf1]";
                }
                else if (ge.GoodsQuality == 1)
                {
                    Color = "[88f2a5]";
                }
                else if (ge.GoodsQuality == 2)
                {
                    Color = "[89c1f5]";
                }
                else if (ge.GoodsQuality == 3)
                {
                    Color = "[c982f6]";
                }
                else if (ge.GoodsQuality == 4)
                {
                    Color = "[ffc259]";
                }
                else if (ge.GoodsQuality == 5)
                {
                    Color = "[ff77ac]";
                }
            }

            if (ge != null)
            {
                m_PetName.text = Color + ge.Title + "[-]";
            }


            // The aptitude shown is the config BasicAptitude, or 0 when the pet has no PetVO
            // entry.
            float value = 0f;

            if (the != null)
            {
                value += the.BasicAptitude;
            }

            // Pets found in equipPet pass their real data to the common UI.
            GoodsData data = PetDataController.GetPetDataByListAndID(Global.Data.equipPet, curGoodsId);
            if (data != null)
            {

                PetStarVO psvo = PetStarVO.GetPetVOByLevelAndId(curGoodsId, data.AppendPropLev);

                if (psvo != null)
                {
                }

                PetCommonUI.OpenCommonUI(true, UIWinowsType(), data, m_CommonParent.transform, 7020, 0, false, false, true, new Vector3());


            }
            else
            {

                // Other pets get a GoodsData built from config: star from BasicStar and level from
                // BasicLevel. Those two fields keep their defaults when no PetVO exists.
                GoodsData fake = new GoodsData();
                fake.GoodsID = curGoodsId;
                if (the != null)
                {
                    fake.AppendPropLev = the.BasicStar;
                    fake.Forge_level = the.BasicLevel;
                }
               
                PetCommonUI.OpenCommonUI(true, UIWinowsType(), fake, m_CommonParent.transform, 7020, 0, false, false, true, new Vector3());

            }

            m_ZiZhiLabel.text = Localization.Get("STR_ZIZHI384") + value.ToString();


            int curCount = 0;
            int RetMin = 0;
            int RetMax = 0;
            // Fills the held fragment count and the min and max values used for the label and the
            // bar.
            PetDataController.GetPetSuiPian(curGoodsId, out curCount, out RetMin, out RetMax);

            m_ShengXinValue.text = curCount + "/" + RetMax;

            m_BottomPetBarCommon.value = 0;
            //碎片
            if (RetMax> 0)
            {
                // The 1f factor forces float division. For example, RetMin 3 and RetMax 10 give
                // 0.3, whereas integer division would give 0. A RetMax of 0 or less falls to the
                // else branch, so division by zero cannot occur.
                m_BottomPetBar.value = 1f * RetMin / RetMax;
            }
            else
            {
                m_BottomPetBar.value = 0;
            }
        });

	}

    /// <summary>
    /// The model is hidden until the asynchronous loader calls OnShouHuChongLoadCompleted.
    /// </summary>
    public void LoadPetModal(int goodid)
    {
        ShouHuChongLoadData ld = new ShouHuChongLoadData();
        ld.data = GoodsManager.GetFakeEquipGoodsData(goodid, 0, 0);
        ld.data.EquipAwakeLevel = 0;
        float petScale = PetVO.GetScaleByType(goodid, 1);
        // A non-positive scale from config leaves the loader data's own petScale unchanged.
        if (petScale > 0.0f)
        {
            ld.petScale = petScale;
        }
        ld.HideGameEffect = Global.Data.SysSetting.HideGameEffect;
        ld.parent = m_Role3DModal.gameObject;
        m_Role3DModal.gameObject.SetActive(false);

        new ShouHuChongResLoader(ld, this.OnShouHuChongLoadCompleted);
    }


    /// <summary>
    /// A null object is ignored. If the load data is missing or the holder has been destroyed
    /// (Unity's bool check), the loaded object is destroyed instead of shown.
    /// </summary>
    void OnShouHuChongLoadCompleted(ShouHuChongLoadData data, GameObject go)
    {
        if (null == go)
        {
            return;
        }
        if (null != data && m_Role3DModal)
        {
            // Clearing the list before adding means only the newest model is tracked as the
            // holder's child and target.
            m_Role3DModal.ChildGameObjectList.Clear();
            U3DUtils.AddChild(m_Role3DModal.gameObject, go);
            
            m_Role3DModal.ChildGameObjectList.Add(go);
            m_Role3DModal._Target = go;
        }
        else
        {
            NGUITools.Destroy(go);
            return;
        }

        U3DUtils.ReplaceLayerInChildren(go, go.layer);
		
        PetVO petVo = ConfigVO<PetVO>.Instance.GetData(data.data.GoodsID);
        float[] pos = petVo.UiPos;
        // UiPos is used only when it has exactly two entries, giving x and y. Otherwise the model
        // sits at (0, -98, 0).
        if (pos != null && pos.Length == 2)
        {
            go.transform.localPosition = new Vector3(pos[0], pos[1], 0);
        }
        else
        {
            go.transform.localPosition = new Vector3(0, -98, 0);
        }

        go.transform.localScale = Vector3.one * data.petScale;

        m_Role3DModal.gameObject.SetActive(true);

        // The model is turned 20 degrees about the vertical axis.
        go.transform.localRotation = Quaternion.Euler(new Vector3(0, 20, 0));

        UIHelper.SetRenderQueue(go, m_Role3DModal);
        // The controller is stored so OnClickModal can change its action.
        shouHuChongController = go.AddComponent<PetAnimController>();
        shouHuChongController.InitController(go);

        // When a ManagedObject is present, its scale is kept equal to the transform scale set
        // above.
        ManagedObject mo = go.GetComponent<ManagedObject>();
        if (mo != null)
        {
            mo.scale = Vector3.one * data.petScale;
        }

        UIHelper.UpdateFxLookAtCamera(go, Global.UICamera.transform, true);
    }

    private void LoadStaticInfo()
    {

    }

    PetAnimController shouHuChongController;
    /// <summary>
    /// Random.Range with integer arguments excludes the maximum, so action is 0 or 1 before the
    /// cast to GPetActions. Clicks before the model loads do nothing.
    /// </summary>
    void OnClickModal(GameObject ga)
    {
        if (shouHuChongController != null)
        {
            int action = UnityEngine.Random.Range(0, 2);
            shouHuChongController.Action = (GPetActions)action;
        }
    }

    /// <summary>
    /// Runs from InitializeComponent, so every widget field is null until the UI has loaded.
    /// </summary>
    private void GetComponent()
    {
        m_bak = GetUITexture(bak);

        m_GetPathBtn = GetTMButton(GetPathBtn);

        m_CommonParent = GetGameObject(CommonParent);
        m_CloseBtn1 = GetTMButton(CloseBtn1);
        m_ShuXingBtn = GetSprite(ShuXingBtn);
        m_ShengJiBtn = GetSprite(ShengJiBtn);
        m_ShengXingBtn = GetSprite(ShengXingBtn);
        m_ChuZhanBtn = GetSprite(ChuZhanBtn);
        m_PetName = GetLabel(PetName);
        m_ZiZhiLabel = GetLabel(ZiZhiLabel);
        m_Backgrund = GetUITexture(Backgrund);
        // Modal3DShow is read from the object itself, and its click opens OnClickModal.
        m_Role3DModal = GetGameObject(Role3DModal).GetComponent<Modal3DShow>();

        m_BottomPetProgress = GetGameObject(BottomPetProgress);
        m_BottomPetBar = GetSlider(BottomPetBar);
        m_AddPetSuiPian = GetTMButton(AddPetSuiPian);
        m_BottomPetIcom = GetNetImage(BottomPetIcom);

        m_RightPet = GetGameObject(RightPet);
        m_ShengXinValue = GetLabel(ShengXinValue);
        m_BottomPetBarCommon = GetSlider(BottomPetBarCommon);
        m_XiangQingParent = GetGameObject(XiangQingParent);

        UIEventListener.Get(m_Role3DModal.gameObject).onClick = OnClickModal;

        // The close button releases the blur render texture and clears the field, so a later load
        // fetches a new one. It then clears the model, stops the common panel's tween flag and
        // hides that panel. If the main pet window is open, it re-shows that window's current pet
        // before closing.
        m_CloseBtn1.MouseLeftButtonUp = delegate(GameObject s)
        {
            if (m_Backgrund && m_Backgrund.mainTexture)
            {
                UIManage.GetInstance().ReleaseBlurSceneBackground(m_Backgrund.mainTexture as RenderTexture);
                m_Backgrund.mainTexture = null;
            }
            m_Role3DModal.Clear();

            PetCommonUI petCommonUI = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_PetCommon) as PetCommonUI;
            if (petCommonUI != null)
            {
                petCommonUI.IsPlayTween = false;
            }
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_PetCommon, false);

            PetFightUILogic petFightUI = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_JingLin_Main) as PetFightUILogic;
            if (petFightUI != null && petFightUI.isOpen())
            {
                petFightUI.SetCurShow(petFightUI.curPetData);
            }
           Close();
        };

        UIEventListener.Get(m_ShuXingBtn.gameObject).onClick = ClickShuXingBtn;
        UIEventListener.Get(m_ShengJiBtn.gameObject).onClick = ClickShengJiBtn;
        UIEventListener.Get(m_ShengXingBtn.gameObject).onClick = ClickShengXingBtn;
        UIEventListener.Get(m_ChuZhanBtn.gameObject).onClick = ClickChuZhanBtn;

        // The guide opens only for positive ids; the pet id itself is cast to GuideType.
        m_GetPathBtn.MouseLeftButtonUp = delegate(GameObject s)
        {
            if (curGoodsId > 0)
            {
                AldaRix.GameFramework.Logic.Super.ShowGuideWindow((BaodianUILogic.GuideType)curGoodsId, null);
            }
        };
    }

    void ClickChuZhanBtn(GameObject obj)
    {
    }

    void Reset()
    {

    }

    /// <summary>
    /// The fight button is visible whenever IsZhuZhanPet is false, which is a different test from
    /// the IsEquipPet check used when the view is first filled.
    /// </summary>
    public void Refresh()
    {
        m_ChuZhanBtn.gameObject.SetActive(!PetDataController.IsZhuZhanPet(curGoodsId));
    }

    /// <summary>
    /// Static entry point that refreshes the registered detail window only when an instance exists
    /// and is open.
    /// </summary>
    public static void RefreshUI()
    {
        PetDetailUILogic logic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWIndow_JingLin_Detail) as PetDetailUILogic;
        if (logic != null)
        {
            if (logic.isOpen())
            {
                logic.Refresh();
            }
        }
    }
}
