/*
 * Shows the pet ranking board. It requests FairyCultivate rankings, and selecting an entry splits
 * the entry's pipe-separated ShieldData into combat, level, goods ID, count and an optional awake
 * level. It then starts an asynchronous load of that pet's 3D model into the Pet3DModal view and
 * fills the side labels. The RoleData4Selector overload stores the role's FairyData.
 * RequestLookOther needs both that and the parsed fields before it opens the other-pet window with
 * a RankPetData bundle.
 */
using Server.Data;
using System;
using UnityEngine;
using AldaRix.GameEngine.Logic;

public class RankPetUILogic : RankUILogic
{
    protected const string n_Pet3DModal = "Pet3DModal";
    protected const string n_PetTop = "PetTop";
    protected const string n_PetZiZhi = "PetZiZhi";
    protected const string n_PetName = "PetName";
    protected const string n_PetLevel = "PetLevel";
    protected const string n_combatforceValue = "combatforceValue";
    /// <summary>
    /// Widgets looked up by the matching n_ names in InitializeComponent, before base
    /// initialisation runs.
    /// </summary>
    protected GameObject m_Pet3DModal;
    protected GameObject m_PetTop;
    protected UISprite m_PetZiZhi;
    protected UILabel m_PetName;
    protected UILabel m_PetLevel;
    protected UILabel m_combatforceValue;

    protected Modal3DShow petModalShow;
    private PetAnimController shouHuChongController;
    /// <summary>
    /// Pipe-split ShieldData of the selected entry; it stays null when the entry had none, and then
    /// RequestLookOther does nothing.
    /// </summary>
    private string[] shieldsData;
    private string petCombat;
    private int petGoodsID;
    private int petLevel;
    /// <summary>
    /// Set only by the RoleData4Selector overload of RefreshShowModel and never cleared here, so it
    /// keeps the last selected role's value.
    /// </summary>
    private GoodsData petData;
    private int excellCount;
    private GameObject currentGo;
    // 已觉醒等级
    private int mEquipAwakeLevel = -1;

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_Rank_Pet;
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        m_Pet3DModal = GetGameObject(n_Pet3DModal);
        m_PetTop = GetGameObject(n_PetTop);
        m_PetZiZhi = GetSprite(n_PetZiZhi);
        m_PetName = GetLabel(n_PetName);
        m_PetLevel = GetLabel(n_PetLevel);
        m_combatforceValue = GetLabel(n_combatforceValue);
        petModalShow = m_Pet3DModal.GetComponent<Modal3DShow>();
        base.InitializeComponent(bSuccess);
    }

    protected override string GetRefreshRuleStr()
    {
        return Localization.Get("STR_JINGLINGPAIXINGBANGMEI424"); //精灵排行榜每天
    }

    protected override string GetItemContentTitle(Server.Data.PaiHangItemData data)
    {
        return Localization.Get("STR_JINGLINGZHANDOULI425"); //精灵战斗力
    }

    protected override string GetItemContent(Server.Data.PaiHangItemData data)
    {
        // Val1 is shown unchanged; adding string.Empty only turns it into text.
        return data.Val1 + string.Empty;
    }

    protected override void SortListItem(PaiHangData data)
    {
    }

    public override void RequestLookOther(GameObject obj)
    {
        // Selecting your own entry only shows a hint.
        if (AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID == _currentSelecetedRoleID)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_BUNENGCHAKANZIJI2218"), 0, MainHintLogic.HintIconType.Goods); //不能查看自己
            return;
        }
        // Both halves must be present: shieldsData comes from the ranking item and petData from
        // the role selector. With only shieldsData a hint is shown, and with neither nothing
        // happens.
        if (null != shieldsData && null != petData)
        {
            RankPetData data = new RankPetData();
            data.petCombat = petCombat;
            data.petGoodsID = petGoodsID;
            data.petLevel = petLevel;
            data.petData = petData;
            TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_OtherPet, true, true, true, true, data);

            // If the public top bar is open, closing it shows this rank window again and scrolls
            // the left panel to its end.
            AldaRix.GameEngine.PublicTopUILogic publicPopUILogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
            if (null != publicPopUILogic && publicPopUILogic.isOpen())
            {
                publicPopUILogic.OnTopCloseOver = delegate ()
                {
                    TMUITool.UI(this.UIWinowsType(), true, true, true, true, null);
                    AldaRix.GameEngine.PublicNewLeftUILogic.ScrollViewMoveToEnd();
                };
            }
        }
        else if (null != shieldsData)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WANJIAZHENGZAIQIANGHUA426"), 0, MainHintLogic.HintIconType.Goods); //玩家正在强化
        }
    }

    protected override void RequestRankData()
    {
        ITopListUI.instance.GetRankListByType(ITopListUI.RankType.FairyCultivate);
    }

    private void RefreshLeftInfo()
    {
        // Levels below 400 get a fixed muted tint; 400 and above are white.
        if (petLevel < 400)
            m_PetLevel.color = new Color(0.5529412f, 0.6745098f, 0.78431374f, 1f);
        else
            m_PetLevel.color = Color.white;

        // An awake level above zero replaces the level text with a quality-coloured awake label
        // built through GetLaDingNum. The -1 set during parsing means the entry had no awake
        // field.
        if (mEquipAwakeLevel > 0)
        {            
            m_PetLevel.text = AldaRix.GameEngine.Logic.Global.GetColorNameByQuality(AldaRix.GameFramework.Logic.Super.GetGoodsQuality(petGoodsID)) + Localization.Get("STR_ShenGeJueXing_JueXing") + AldaRix.GameEngine.Logic.Global.GetLaDingNum(mEquipAwakeLevel) + "[-]";
        }
        else
            m_PetLevel.text = string.Format(Localization.Get("STR_JI6235"), AldaRix.GameEngine.Logic.Global.SetLevel(petLevel, true)); //级

        m_combatforceValue.text = petCombat;
        m_PetZiZhi.spriteName = PetDataController.GetPetZiZhiByCount(excellCount);

        // The name is set only when the goods config has this ID; otherwise the previous name
        // stays.
        GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(petGoodsID);
        if (null != vo)
            m_PetName.text = AldaRix.GameEngine.Logic.Global.GetColorNameByQuality(vo.GoodsQuality) + vo.Title + "[-]";
    }

    protected override void RefreshShowModel(PaiHangItemData _data)
    {
        // The top panel and current model are cleared first, so an entry without usable data
        // leaves an empty view rather than the previous pet.
        m_PetTop.gameObject.SetActive(false);

        Modal3DShow show = m_Pet3DModal.GetComponent<Modal3DShow>();
        show.ChildGameObjectList.Clear();
        show._Target = null;

        shieldsData = null;
        if (null != _data.ShieldData && _data.ShieldData != string.Empty)
            shieldsData = _data.ShieldData.Split('|');
      
        // At least seven fields are needed, and only indexes 0, 2, 4, 6 and the optional 7 are
        // read. For example, 9800|a|120|b|3001|c|2 gives combat 9800, level 120, goods 3001, count
        // 2 and awake -1. int.Parse throws on a non-numeric field.
        if (null == shieldsData || shieldsData.Length < 7) return;

        m_PetTop.gameObject.SetActive(true);
        petCombat = shieldsData[0];
        petLevel = int.Parse(shieldsData[2]);
        petGoodsID = int.Parse(shieldsData[4]);
        excellCount = int.Parse(shieldsData[6]);
        if (shieldsData.Length >= 8)
            mEquipAwakeLevel = int.Parse(shieldsData[7]);
        else
            mEquipAwakeLevel = -1;

        // The model load is only started here; the model appears later in
        // OnShouHuChongLoadCompleted, after the labels are filled.
        LoadPetModal();
        RefreshLeftInfo();
    }

    protected override void RefreshShowModel(RoleData4Selector _data)
    {
        petData = _data.FairyData;
    }

    public void LoadPetModal()
    {
        ShouHuChongLoadData loaderData = new ShouHuChongLoadData()
        {
            data = new GoodsData() { GoodsID = petGoodsID }
        };
        // Only a positive scale overrides the loader's default petScale, which is later applied to
        // ManagedObject.scale.
        float petScale = PetVO.GetScaleByType(petGoodsID, 1);//选中时的放大系数默认为1
        if (petScale > 0)
            loaderData.petScale = petScale;

        loaderData.HideGameEffect = AldaRix.GameEngine.Logic.Global.Data.SysSetting.HideGameEffect;
        loaderData.parent = m_Pet3DModal;
        // The view stays hidden until the load callback places the model and reactivates it.
        m_Pet3DModal.SetActive(false);
        new ShouHuChongResLoader(loaderData, OnShouHuChongLoadCompleted);
    }

    private void OnShouHuChongLoadCompleted(ShouHuChongLoadData data, GameObject go)
    {
        // A failed load gives null and leaves the view hidden.
        if (null == go)
            return;
        // If data is null or the modal object has been destroyed, the loaded object is destroyed
        // instead of being attached.
        if (null != data && m_Pet3DModal)
        {
            Modal3DShow petModal = m_Pet3DModal.GetComponent<Modal3DShow>();
            // Keeps only this model as the view's child, whatever was added before.
            petModal.ChildGameObjectList.Clear();
            AldaRix.GameEngine.Logic.U3DUtils.AddChild(UISceneManager.Instance.SceneRoot, go, true);
            petModal.ChildGameObjectList.Add(go);
            petModal._Target = go;
        }
        else
        {
            NGUITools.Destroy(go);
            return;
        }

        // The root's own layer is passed, so every child takes the root's layer.
        AldaRix.GameEngine.Logic.U3DUtils.ReplaceLayerInChildren(go, go.layer, null);

        PetVO petVO = PetVO.GetVOByID(data.data.GoodsID);
        if (null != petVO)
        {
            // PetPos is read as x,y,z and needs three parts; x and y are shifted by -0.15 and
            // -0.05, so 1,2,3 gives (0.85, 1.95, 3).
            string[] posAry = petVO.PetPos.Split(',');
            go.transform.localPosition = new Vector3(AldaRix.GameEngine.Common.ConvertExt.SafeConvertToFloat(posAry[0]) - 0.15f,
                                                    AldaRix.GameEngine.Common.ConvertExt.SafeConvertToFloat(posAry[1]) - 0.05f, 
                                                    AldaRix.GameEngine.Common.ConvertExt.SafeConvertToFloat(posAry[2]));
        }
        else
            go.transform.localPosition = new Vector3(-2f, 6f, -17.6f);

        // Transform scale is reset to one; the per-pet scale goes through ManagedObject below when
        // that component exists.
        go.transform.localScale = Vector3.one;
        m_Pet3DModal.gameObject.SetActive(true);

        go.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        // A new controller is added on each load, and the field keeps only the latest one.
        shouHuChongController = go.AddComponent<PetAnimController>();
        shouHuChongController.InitController(go, null);
        ManagedObject managedObj = go.GetComponent<ManagedObject>();
        if (managedObj != null)
            managedObj.scale = Vector3.one * data.petScale;
        UIHelper.UpdateFxLookAtCamera(go, UISceneManager.Instance.UISceneCamera.transform, true);
    }
}

/// <summary>
/// Values handed to the other-pet window by RequestLookOther.
/// </summary>
public class RankPetData
{
    public string petCombat;
    public int petGoodsID;
    public int petLevel;
    public GoodsData petData;
}
