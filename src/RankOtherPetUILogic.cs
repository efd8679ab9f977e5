/*
 * Shows another player's pet in a full-screen window, reading everything from petData, which
 * SetParam must set before the form's components are bound. InitializeComponent binds the named
 * widgets, then starts an asynchronous 3D model load, fills the header (name, level, combat power,
 * aptitude, stars), builds the basic property and player property grids, and lists awakening
 * attributes. Lazily cached table lookups derived from petData (pet, star, breakthrough and skill
 * data) feed the property calculation, whose results sit in basicPropDir between LoadPropertyInfo
 * and RefreshPropertyUI. The model's completion callback drops any model that no longer matches
 * the current pet.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using UnityEngine;
using AldaRix.GameEngine.Common;
using AldaRix.Common;
using Server.Data;
using Object = UnityEngine.Object;
using AldaRix.UIEngine;

/// <summary>
/// Window logic for viewing a ranked pet; the base class supplies lookup helpers such as GetLabel
/// and GetGameObject and the open/close lifecycle.
/// </summary>
public class RankOtherPetUILogic : SelroRel
{
	/// <summary>
	/// Node names in the loaded UI prefab; InitializeComponent looks each one up by this exact
	/// string, so renaming a prefab node means changing the matching constant.
	/// </summary>
	protected const string n_PetZiZhi = "PetZiZhi";
	protected const string n_PetName = "PetName";
	protected const string n_PetLevel = "PetLevel";
	protected const string n_combatforceValue = "combatforceValue";
	protected const string n_AttriItem = "AttriItem";
	protected const string n_PetHandlerUIPos = "PetHandlerUIPos";
	protected const string n_PetAttriGroup = "PetAttriGroup";
	protected const string n_Pet3DModal = "Pet3DModal";
	protected const string n_Top = "Top";
	protected const string n_Star1 = "Star1";
	protected const string n_Star2 = "Star2";
	protected const string n_Star3 = "Star3";
	protected const string n_Star4 = "Star4";
	protected const string n_Star5 = "Star5";
    protected const string n_ShuXingPanel = "ShuXingPanel";
    protected const string n_ZiZhiDes = "ZiZhiDes";
    protected const string n_BasicPropertyItem = "BasicPropertyItem";
    protected const string n_ShuXingOther = "ShuXingOther";
    protected const string n_PlayerProperty = "PlayerProperty";
    protected const string n_ShuXingGrid = "ShuXingGrid";
    protected const string n_PlayerGrid = "PlayerGrid";
	protected const string n_Attribute = "Attribute";
    protected const string n_AwakenAttributeGrid = "AwakenAttributeGrid";
    protected const string n_AwakenProperty = "AwakenProperty";

	/// <summary>
	/// Widget references bound in InitializeComponent; the property-panel ones are searched under
	/// m_ShuXingPanel rather than the whole window.
	/// </summary>
	protected UISprite m_PetZiZhi;
	protected UILabel m_PetName;
	protected UILabel m_PetLevel;
	protected UILabel m_combatforceValue;
	protected GameObject m_AttriItem;
	protected GameObject m_PetHandlerUIPos;
	protected GameObject m_PetAttriGroup;
	protected GameObject m_Pet3DModal;
	protected GameObject m_Top;
	protected GameObject m_Star1;
	protected GameObject m_Star2;
	protected GameObject m_Star3;
	protected GameObject m_Star4;
	protected GameObject m_Star5;
    protected GameObject m_ShuXingPanel;
    protected UILabel m_ZiZhiDes;
    protected GameObject m_BasicPropertyItem;
    protected GameObject m_ShuXingOther;
    protected GameObject m_PlayerProperty;
    protected UIGrid m_AwakenAttributeGrid;
    protected GameObject m_AwakenProperty;
    protected UIGrid m_ShuXingGrid;
    protected GameObject m_Attribute;
    protected UIGrid m_PlayerGrid;

	/// <summary>
	/// Filled by name ("Star1".."Star5") in InitializeComponent and used by RefreshStars; child
	/// index 1 of each star is its lit marker.
	/// </summary>
	public GameObject[] Stars = new GameObject[5];

    /// <summary>
    /// Maps a property field name to one value, or to two values shown as a "low-high" range;
    /// rebuilt by LoadPropertyInfo and read by RefreshPropertyUI.
    /// </summary>
    private DictionaryView<string, List<float>> basicPropDir = new DictionaryView<string, List<float>>(); //基础属性 <string=属性名称...>

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_OtherPet;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// Order matters here: LoadPropertyInfo must fill basicPropDir before RefreshPropertyUI reads
    /// it, and RefreshPropertyUI positions m_AwakenProperty before RefreshAttribute may hide it.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
		m_PetZiZhi = GetSprite(n_PetZiZhi);
		m_PetName = GetLabel(n_PetName);
		m_PetLevel = GetLabel(n_PetLevel);
		m_combatforceValue = GetLabel(n_combatforceValue);
		m_AttriItem = GetGameObject(n_AttriItem);
		m_PetHandlerUIPos = GetGameObject(n_PetHandlerUIPos);
		m_PetAttriGroup = GetGameObject(n_PetAttriGroup);
		m_Pet3DModal = GetGameObject(n_Pet3DModal);
		m_Top = GetGameObject(n_Top);
		m_Star1 = GetGameObject(n_Star1);
		m_Star2 = GetGameObject(n_Star2);
		m_Star3 = GetGameObject(n_Star3);
		m_Star4 = GetGameObject(n_Star4);
		m_Star5 = GetGameObject(n_Star5);

        m_ShuXingPanel = GetGameObject(n_ShuXingPanel);

        m_ZiZhiDes = GetLabel(n_ZiZhiDes, m_ShuXingPanel);
        m_BasicPropertyItem = GetGameObject(n_BasicPropertyItem, m_ShuXingPanel);
        m_ShuXingOther = GetGameObject(n_ShuXingOther, m_ShuXingPanel);
        m_PlayerProperty = GetGameObject(n_PlayerProperty, m_ShuXingPanel);
        m_Attribute = GetGameObject(n_Attribute, m_ShuXingPanel);
        m_ShuXingGrid = GetGrid(n_ShuXingGrid, m_ShuXingPanel);
        m_AwakenAttributeGrid = GetGrid(n_AwakenAttributeGrid, m_ShuXingPanel);
        m_PlayerGrid = GetGrid(n_PlayerGrid, m_ShuXingPanel);
        m_AwakenProperty = GetGameObject(n_AwakenProperty, m_ShuXingPanel);

		for (int i = 0; i < Stars.Length; i++)
		{
			Stars[i] = GetGameObject("Star" + (i + 1));
		}


        LoadPetModal();

        LoadPropertyInfo();
        RefreshPropertyUI();

        RefreshAttribute();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }

    /// <summary>
    /// Closes first if already open, so the prefab is loaded again and InitializeComponent reruns
    /// with the parameters passed most recently.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_RANK_OTHER_PET);
        OpenForm();

        //打开排行面板音效
        RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Mainmenu_OpenRank", 1f, 0f, false);
    }

    /// <summary>
    /// Expects a RankPetData; only its four fields are copied, and petData is what every other
    /// method reads.
    /// </summary>
    public override void SetParam(object param)
    {
        string[] text = param as string[];
        RankPetData texts = param as RankPetData;

        petData = texts.petData;
        petCombat = texts.petCombat;
        petGoodsID = texts.petGoodsID;
        petLevel = texts.petLevel;
    }

    /// <summary>
    /// 装载模型
    /// </summary>
    public void LoadPetModal()
    {
        // Name gets a quality colour tag from GetColorNameByQuality, and "[-]" closes that NGUI
        // colour tag.
        if (null != petData)
        {
            GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(petData.GoodsID);
            if (goodVO != null)
                m_PetName.text = Global.GetColorNameByQuality(goodVO.GoodsQuality) + goodVO.Title + "[-]";
            RefreshLeftInfo();
        }
        // Without pet data there is nothing to load, so the model stays in whatever state it had.
        if (petData == null) return;

        ShouHuChongLoadData petLoadData = new ShouHuChongLoadData();
        petLoadData.data = petData;
        // A non-positive scale leaves the loader's default petScale in place.
        float scale = PetVO.GetScaleByType(petData.GoodsID, 1);//这里传1，未打书法
        if (scale > 0)
        {
            petLoadData.petScale = scale;
        }
        petLoadData.HideGameEffect = Global.Data.SysSetting.HideGameEffect;
        petLoadData.parent = m_Pet3DModal;
        // Hidden until OnShouHuChongLoadCompleted has placed the model, so a half-set-up model is
        // never shown.
        m_Pet3DModal.SetActive(false);//先隐藏，模型加载完成后再显示
        // The loader is only constructed; its result arrives through the callback, not a return
        // value.
        new ShouHuChongResLoader(petLoadData, OnShouHuChongLoadCompleted);
    }

    /// <summary>
    /// 刷新宠物信息
    /// </summary>
    public void RefreshLeftInfo()
    {
        // Guard kept because this is public and may be called on its own.
        if (null == petData)
        {
            return;
        }
        //宠物Lv
        if (petData.Forge_level < 400)
        {
            // Levels below 400 get a muted blue (141,172,200 out of 255); 399 is blue, 400 is
            // white.
            m_PetLevel.color = new Color(141.0f / 255.0f, 172.0f / 255.0f, 200.0f / 255.0f);
        }
        else
        {
            m_PetLevel.color = Color.white;
        }
        //如果是神格觉醒，显示觉醒N阶不再显示Level
        if (petData.EquipAwakeLevel > 0)
        {
            // An awakened pet shows its awakening stage, coloured by goods quality, in place of
            // the level text.
            m_PetLevel.text = Global.GetColorNameByQuality(AldaRix.GameFramework.Logic.Super.GetGoodsQuality(petData.GoodsID)) + Localization.Get("STR_ShenGeJueXing_JueXing") + Global.GetLaDingNum(petData.EquipAwakeLevel) + "[-]";
        }
        else
        {
            m_PetLevel.text = string.Format(Localization.Get("STR_JI6235"), Global.SetLevel(petData.Forge_level, true));//等级
        }

        // "f0" rounds to a whole number, so 1234.6 shows as "1235".
        m_combatforceValue.text = CombatforceCtr.GetPetCombatForce(petData).ToString("f0");//战斗力
        m_PetZiZhi.spriteName = PetDataController.GetPetZiZhi(petData);//资质
        RefreshStars(petData);
    }

    /// <summary>
    /// 刷新升星数据
    /// </summary>
    /// <param name="gd"></param>
    private void RefreshStars(GoodsData gd)
    {
        // All markers are cleared first so a pet with fewer stars than the last one shown does not
        // keep old marks.
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].transform.GetChild(1).gameObject.SetActive(false);
        }
        if (null == gd)
            return;
        // Lights one marker per AppendPropLev; a value of 7 lights all five and skips the rest.
        for (int i = 0; i < gd.AppendPropLev; i++)
        {
            if (i >= Stars.Length)
                continue;
            Stars[i].transform.GetChild(1).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 显示守护宠
    /// </summary>
    /// <param name="data"></param>
    /// <param name="go"></param>
    void OnShouHuChongLoadCompleted(ShouHuChongLoadData data, GameObject go)
    {

        // A failed load yields nothing to place or destroy.
        if (null == go)
        {
            return;
        }

        if (data != null && m_Pet3DModal)
        {
            if (petData != null)
            {
                // A model that finishes loading for a different pet than the current petData is
                // destroyed instead of shown.
                if (data.data.GoodsID != petData.GoodsID)
                {
                    NGUITools.Destroy(go);
                    return;
                }
            }

            Modal3DShow petModalShow = m_Pet3DModal.GetComponent<Modal3DShow>();

            // Cleared so the viewer tracks only this model, not one from an earlier load.
            petModalShow.ChildGameObjectList.Clear();

            U3DUtils.AddChild(UISceneManager.Instance.SceneRoot, go, true, false);

            petModalShow.ChildGameObjectList.Add(go);

            petModalShow._Target = go;
        }
        else
        {
            // Reached when the callback data is missing or the model holder has been destroyed
            // (Unity's bool check is false), so the loaded object is not leaked.
            NGUITools.Destroy(go);
            return;
        }

        U3DUtils.ReplaceLayerInChildren(go, go.layer, null);

        PetVO vo = PetVO.GetVOByID(data.data.GoodsID);
        if (vo != null)
        {
            // PetPos holds "x,y,z"; x is shifted by -0.15, so "1,2,3" becomes (0.85, 2, 3). At
            // least three parts are needed or indexing throws.
            string[] poss = vo.PetPos.Split(',');
            go.transform.localPosition = new Vector3(ConvertExt.SafeConvertToFloat(poss[0]) - 0.15f, ConvertExt.SafeConvertToFloat(poss[1]), ConvertExt.SafeConvertToFloat(poss[2]));
        }
        else
        {
            // Fixed fallback position when the pet has no table row.
            go.transform.localPosition = new Vector3(-2f, 6f, -17.6f);
        }
        // Local scale stays one; the pet's size is applied through ManagedObject.scale below.
        go.transform.localScale = Vector3.one;

        m_Pet3DModal.gameObject.SetActive(true);

        // Turns the model 180 degrees about the Y axis.
        go.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));

        // A new controller is added on each completed load, to the new model object.
        shouHuChongController = go.AddComponent<PetAnimController>();
        shouHuChongController.InitController(go, null);

        ManagedObject mo = go.GetComponent<ManagedObject>();

        if (mo != null)
        {
            // Example: petScale 1.5 gives ManagedObject.scale (1.5, 1.5, 1.5).
            mo.scale = Vector3.one * data.petScale;
        }

        // Aims the model's effects at the UI scene camera.
        UIHelper.UpdateFxLookAtCamera(go, UISceneManager.Instance.UISceneCamera.transform);

    }

    private PetAnimController shouHuChongController;//宠物动画控制器
    public GoodsData petData;

    /// <summary>
    /// Copied from the parameter in SetParam alongside petData.
    /// </summary>
    string petCombat;//战斗力
    int petGoodsID;
    int petLevel;

    /// <summary>
    /// 宠物表数据
    /// </summary>
    private PetVO petVo;
    /// <summary>
    /// Lazily loaded from petData.GoodsID and then cached; assigning null re-fetches from the
    /// current petData rather than leaving the cache empty.
    /// </summary>
    private PetVO petVO
    {
        get
        {
            if (petData == null)
            {
                return null;
            }
            if (petVo == null)
            {
                petVo = PetVO.GetVOByID(petData.GoodsID);
            }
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
    /// 宠物升星数据
    /// </summary>
    private PetStarVO petStarVo;
    /// <summary>
    /// Keyed by GoodsID and star level (AppendPropLev); unlike petVO, reading it while petData is
    /// null also clears the cache.
    /// </summary>
    private PetStarVO petStarVO
    {
        get
        {
            if (petData == null)
            {
                petStarVo = null;
            }
            else if (petStarVo == null)
            {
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
    /// 宠物突破数据
    /// </summary>
    private PetTuPoVO petTuPoVo;
    /// <summary>
    /// Keyed by petData.Lucky and the goods quality of GoodsID; cached after the first read.
    /// </summary>
    private PetTuPoVO petTuPoVO
    {
        get
        {
            if (petData == null)
            {
                return null;
            }
            if (petTuPoVo == null)
            {
                petTuPoVo = PetTuPoVO.GetVOByTuPoLevelAndPinzhi(petData.Lucky, AldaRix.GameFramework.Logic.Super.GetGoodsQuality(petData.GoodsID));
            }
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
                    petTuPoVo = PetTuPoVO.GetVOByTuPoLevelAndPinzhi(petData.Lucky, AldaRix.GameFramework.Logic.Super.GetGoodsQuality(petData.GoodsID));
                }
            }
            else
            {
                petTuPoVo = value;
            }
        }
    }
    /// <summary>
    /// 宠物技能属性
    /// </summary>
    private Dictionary<int, float> skillAddproperty;
    /// <summary>
    /// Skill-added properties keyed by GoodsID and star level; cached after the first read like the
    /// other lookups.
    /// </summary>
    private Dictionary<int, float> SkillAddProperty
    {
        get
        {
            if (petData == null)
            {
                return null;
            }
            if (skillAddproperty == null)
            {
                skillAddproperty = PetDataController.GetPetSkillPropertyByPetID(petData.GoodsID, petData.AppendPropLev);
            }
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
    /// Rebuilds basicPropDir from the pet table's base properties, then fills in star-only
    /// properties; each entry is computed from the pet, star, breakthrough and skill data together.
    /// </summary>
    private void LoadPropertyInfo()
    {
        basicPropDir.Clear();
        //读取基础属性，如果有数据则计算并更新基础属性
        if (petVO != null && petVO.BasecPropertyDir != null && petVO.BasecPropertyDir.Count > 0)
        {
            DictionaryView<string, List<float>>.Enumerator enumerator = petVO.BasecPropertyDir.GetEnumerator();
            while (enumerator.MoveNext())
            {
                List<float> basicProperty = new List<float>();


                // The four attack and defense properties each get two values, computed with the
                // flag true and then false, which RefreshPropertyUI joins as "first-second".
                if (enumerator.Current.Key.Equals(ExtProp.Attack.ToString()))
                {
                    //物理攻击
                    basicProperty.Add(PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, SkillAddProperty, 7, 95, true));
                    basicProperty.Add(PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, SkillAddProperty, 8, 95, false));
                }

                else if (enumerator.Current.Key.Equals(ExtProp.Mattack.ToString()))
                {
                    //法术攻击
                    basicProperty.Add(PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, SkillAddProperty, 9, 96, true));
                    basicProperty.Add(PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, SkillAddProperty, 10, 96, false));
                }
                else if (enumerator.Current.Key.Equals(ExtProp.PhDefense.ToString()))
                {
                    //物理防御力
                    basicProperty.Add(PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, SkillAddProperty, 3, 98, true));
                    basicProperty.Add(PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, SkillAddProperty, 4, 98, false));
                }
                else if (enumerator.Current.Key.Equals(ExtProp.MaDefense.ToString()))
                {
                    //法术防御力
                    basicProperty.Add(PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, SkillAddProperty, 5, 99, true));
                    basicProperty.Add(PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, SkillAddProperty, 6, 99, false));
                }
                else
                {
                    // Any other key must be an ExtProp name; Enum.Parse throws ArgumentException
                    // otherwise.
                    basicProperty.Add(PetDataController.CalcuateCurrentPropertyNew(petData, petStarVO, petVO, petTuPoVO, SkillAddProperty, (int)(ExtProp)(Enum.Parse(typeof(ExtProp), enumerator.Current.Key))));
                }

                basicPropDir.Add(enumerator.Current.Key, basicProperty);
            }
        }

        //如果升星属性有数据，则补充basicPropDir中没有的属性
        if (petStarVO != null && petStarVO.starPropertyDir != null && petStarVO.starPropertyDir.Count > 0)
        {
            // Star properties come keyed by numeric id and are turned into field names to match
            // basicPropDir keys.
            Dictionary<int, float>.Enumerator enumerator = petStarVO.starPropertyDir.GetEnumerator();

            while (enumerator.MoveNext())
            {
                var roleTipVo = enumerator.Current;
                string key = RoleTipVO.GetZiDuanById(roleTipVo.Key);
                // Ids with no field name cannot be matched or labelled, so they are skipped.
                if (string.IsNullOrEmpty(key))
                {
                    continue;
                }
                // Only missing properties are added, so a value already computed from the base
                // table wins over the raw star value.
                if (!basicPropDir.ContainsKey(key))
                {
                    var basicProperty = new List<float>();
                    basicProperty.Add(enumerator.Current.Value);
                    basicPropDir.Add(key, basicProperty);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds both grids from scratch, then positions the awakening section under the player
    /// property list.
    /// </summary>
    private void RefreshPropertyUI()
    {
        if (m_ShuXingGrid.GetChildList().Count > 0)
        {
            m_ShuXingGrid.ClearListBox();
        }
        if (basicPropDir != null && basicPropDir.Count > 0)
        {
            var enumerator = basicPropDir.GetEnumerator();
            int index = 0;
            while (enumerator.MoveNext())
            {
                string name = enumerator.Current.Key;
                var value = enumerator.Current.Value;
                string valueInString = string.Empty;
                bool isValueInteger = true;
                string nameInCH = string.Empty;

                var roleTipData = RoleTipVO.GetVoByZiDuan(name);
                if (roleTipData != null)
                {
                    // Rows whose tip id is 45 or 46 are left out of the grid entirely.
                    if (roleTipData.ID == 45 || roleTipData.ID == 46)
                    {
                        continue;
                    }
                    nameInCH = roleTipData.Name;
                    // Type 1 shows whole numbers: 152.7 is truncated to "152". Other types show
                    // percentages: 0.1234 becomes value*100 = 12.34 passed through CalcuateFloat
                    // with 2, then "%".
                    isValueInteger = roleTipData.Type == 1 ? true : false;//伤害类型
                }

                if (value != null)
                {
                    if (value.Count == 1)
                    {
                        // A list holding anything other than one or two values leaves
                        // valueInString empty, but the row is still added.
                        valueInString = isValueInteger ? ((int)value[0]).ToString() : (Global.CalcuateFloat(value[0] * 100, 2, false) + "%");
                    }
                    else if (value.Count == 2)
                    {
                        valueInString = isValueInteger ? (((int)value[0]).ToString() + '-' + ((int)value[1]).ToString()) : (Global.CalcuateFloat(value[0] * 100, 2, false) + "%-" + Global.CalcuateFloat(value[1] * 100, 2, false) + "%");
                    }
                }
                // Odd rows show the striped background, so rows 1, 3, 5 are shaded. A property
                // with no tip data still gets a row with an empty name.
                SpawnBasicProperty("[8DACC8]" + nameInCH + "[-]", valueInString, index % 2 != 0);
                ++index;
            }
        }

        // Fixed anchor for the player property list; the awakening section's position below is
        // computed from it.
        m_PlayerProperty.transform.localPosition = new Vector3(-20f, -218f, 0f); //显示角色属性的位置
        if (m_PlayerGrid.GetChildList().Count > 0)
        {
            m_PlayerGrid.ClearListBox();//增加角色属性之前，清空
        }
        Dictionary<string, string> temp = new Dictionary<string, string>();
        // temp receives a colour tag per property key alongside the returned name-to-value map.
        var dic = PetDataController.CalcuatePlayerPropertyHasColor(petData, ref temp, 2);
        if (dic != null && dic.Count > 0)
        {
            var enumerator = dic.GetEnumerator();
            // Default value colour; it is not reset per row, so a key missing from temp keeps the
            // colour of the last key that had one.
            string valueColor = "[83f198]";

            int index = 0;
            while (enumerator.MoveNext())
            {
                var name = enumerator.Current.Key;
                var value = enumerator.Current.Value;
                var roleTipData = RoleTipVO.GetVoByZiDuan(name);
                if (roleTipData != null)
                {
                    if (temp.ContainsKey(enumerator.Current.Key))
                    {
                        valueColor = temp[enumerator.Current.Key];
                    }
                    SpawnPlayerProperty(valueColor + roleTipData.Name, enumerator.Current.Value, index % 2 != 0);
                    ++index;
                }
            }
            var cy = m_PlayerProperty.transform.localPosition.y;
            // Each entry takes 26 units plus a 60 gap; with 5 entries y = -218 - 130 - 60 = -408.
            // dic.Count also counts rows skipped for lacking tip data.
            m_AwakenProperty.transform.localPosition = new Vector3(-20f, cy - 26 * dic.Count - 60, 0f); //显示神格觉醒属性的位置
        }
        else
        {
            // Fixed position when there are no player properties to list.
            m_AwakenProperty.transform.localPosition = new Vector3(-20f, -344f, 0f); //显示神格觉醒属性的位置
        }
    }

    /// <summary>
    /// Copies the property row template; child 0 is the name label, child 1 the value label, child
    /// 2 the background. The grid is repositioned after every added row.
    /// </summary>
    void SpawnBasicProperty(string name, string value, bool showBg)
    {
        GameObject instGo = Object.Instantiate(m_BasicPropertyItem, Vector3.zero, Quaternion.identity) as GameObject;
        instGo.transform.GetChild(0).GetComponent<UILabel>().text = name;
        instGo.transform.GetChild(1).GetComponent<UILabel>().text = value;
        instGo.transform.GetChild(2).gameObject.SetActive(showBg);
        m_ShuXingGrid.AddChild(instGo.transform);
        instGo.SetActive(true);
        m_ShuXingGrid.Reposition();
    }
    /// <summary>
    /// Same as SpawnBasicProperty, but places the row in the player property grid.
    /// </summary>
    void SpawnPlayerProperty(string name, string value, bool showBg)
    {
        GameObject instGo = Object.Instantiate(m_BasicPropertyItem, Vector3.zero, Quaternion.identity) as GameObject;
        instGo.transform.GetChild(0).GetComponent<UILabel>().text = name;
        instGo.transform.GetChild(1).GetComponent<UILabel>().text = value;
        instGo.transform.GetChild(2).gameObject.SetActive(showBg);
        m_PlayerGrid.AddChild(instGo.transform);
        instGo.SetActive(true);
        m_PlayerGrid.Reposition();
    }
    
    /// <summary>
    /// 刷新宠物神格觉醒属性
    /// </summary>
    void RefreshAttribute()
    {
        // Pets with no awakening level hide the whole awakening section.
        if (petData.EquipAwakeLevel <= 0)
        {
            m_AwakenProperty.SetActive(false);
            return;
        }
        // Existing grid children are reused in order; only entries beyond them are created from
        // the m_Attribute template.
        var childCount = m_AwakenAttributeGrid.transform.childCount;
        DictionaryView<int, BaseAttributeData> baseList = new DictionaryView<int, BaseAttributeData>();
        DictionaryView < int, PetMagicComplex> petSkill = new DictionaryView<int, PetMagicComplex>();
        GetNowBaseAttribute(baseList, ref petSkill);
        int index = 0;

        if (baseList != null)
        {
            var enumerator = baseList.GetEnumerator();
            while (enumerator.MoveNext())
            {
                GameObject go = null;
                if (index < childCount)
                {
                    go = m_AwakenAttributeGrid.transform.GetChild(index).gameObject;
                }
                else
                {
                    go = NGUITools.AddChild(m_AwakenAttributeGrid.gameObject, m_Attribute);
                }
                go.SetActive(true);

                var data = enumerator.Current.Value;
                if (data != null)
                {
                    // Here even rows show the background, the reverse of the property grids.
                    RefreshAttribute(go, data, index % 2 == 0);
                }

                index++;
            }
            m_AwakenAttributeGrid.Reposition();
        }
    }

    /// <summary>
    /// Collects awakening attribute values for the pet's seal, unseal count and awakening level;
    /// names come from RoleTipVO and values are stored as text.
    /// </summary>
    private void GetNowBaseAttribute(DictionaryView<int, BaseAttributeData> baseList, ref DictionaryView<int, PetMagicComplex> petSkill)
    {
        var data = PetSealVO.GetBaseValue(petVO.SealId, petData.UnSealNum, petData.EquipAwakeLevel, ref petSkill, true);
        BaseAttributeData attriData = null;
        if (data != null)
        {
            Dictionary<int, float>.Enumerator itor = data.GetEnumerator();
            while (itor.MoveNext())
            {
                var id = itor.Current.Key;
                var value = itor.Current.Value;
                // An id already in baseList has its name and value overwritten rather than added
                // twice.
                if (baseList.ContainsKey(id))
                {
                    attriData = baseList[id];
                    
                }
                else
                {
                    attriData = new BaseAttributeData();
                    baseList.Add(id, attriData);
                }
                if (attriData != null)
                {
                    attriData.name = ConfigVO<RoleTipVO>.Instance.GetData(id).Name;
                    attriData.oldAttr = value + "";
                }
            }
            // Releases the enumerator after the loop.
            itor.Dispose();

        }
    }

    /// <summary>
    /// Fills one awakening row; "txtbak" is looked up only to toggle it, and isShow controls
    /// whether the row's background shows.
    /// </summary>
    private void RefreshAttribute(GameObject obj, BaseAttributeData data, bool isShow)
    {
        UISprite bg = GetSprite("txtbak", obj);//只是为了控制是否隐藏，所以不判空
        UILabel attributeName = GetLabel("AttributeName", obj);
        UILabel attributeLabel = GetLabel("AttributeLabel", obj);
        attributeName.text = data.name;
        attributeLabel.text = data.oldAttr;
        ShowHideTool.SetObjEnable(bg.gameObject, isShow);
    }

    /// <summary>
    /// Adds nothing to the base close.
    /// </summary>
    public override void Close()
    {
        base.Close();
    }
}
