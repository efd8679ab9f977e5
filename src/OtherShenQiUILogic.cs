/*
 * Shows another player's ShenQi panel in read-only form and marks how the local player's ShenQi
 * compares with it. Open reads the viewed role's level, progress count and use flag from
 * Super.GData.OtherRoleData, registers the window for a depth, then starts loading the shared
 * ShenQi layout. When loading finishes, OnUILoadFinish hides the material panel, the info object
 * and the skill colliders, then sets the comparison arrows. Those arrows come from both roles'
 * stats, which GetShenQiData looks up in the level-up XML. Show renders the viewed role's stats
 * from CurShenQiData, and SetZhanDouLi folds them into one combat-power figure.
 */
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using Super = AldaRix.GameFramework.Logic.Super;
using Global = AldaRix.GameEngine.Logic.Global;
public  class OtherShenQiUILogic : ShenQiUILogic, OtherRoleBase
{
    /// <summary>
    /// Name of the child object that InitializeComponent looks up and HideObjs hides.
    /// </summary>
    private const string INFO = "info";
    private GameObject infoObj;

    /// <summary>
    /// Sprite names for the comparison arrows. Unity serializes public fields, so a prefab may
    /// override these defaults. upArrow marks a stat where the local role's value is higher than
    /// the viewed role's.
    /// </summary>
    public string upArrow = "ShangShengJianTou_02";
    public string downArrow = "XiaJiangJianTou_02";

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_OtherShenQiUI;
    }
    public override void Open()
    {
        // Per-open state is reset first, so values from an earlier viewing do not carry into this
        // one.
        OnceOver = false;
        goodSn01 = 0;
        goodSn02 = 0;
        m_bIsFullScreenUI = true;
        // An already open window is closed first and then registered again below for a fresh
        // depth.
        if (isOpen())
        {
            Close();
        }
        // Depth is the slot SelroRelManager returns plus the numeric window level. Message boxes
        // add 10 per open message dialog, so with two open they get 20 more.
        m_nWindowDepth = SelroRelManager.GetInstance().AddUI(this) + (int)UIWindowLevel();
        m_bIsOpen = true;
        AddListenerToGameEventComMangerPtr();
        if (UIWindowLevel() == E_UIWindow_Level.E_UIWindow_Level_Parent)
        {
            GameUIFrameLogic.GetInstance().HideOtherParentUI(UIWinowsType());
            SelroRel.SetNewStageHide();
        }
        if (UIWindowLevel() == E_UIWindow_Level.E_UIWindow_Level_MsgBox)
        {
            m_nWindowDepth += SelroRelManager.GetInstance().GetMsgBoxDlgCount() * 10;
        }

        // These zeros stand if a check below stops early or a key is absent. Each early return
        // leaves Open after the window is registered and listeners are added, but before the
        // layout is loaded.
        mShenQiLevel = 0;
        mShenQiUpNum = 0;
        if (null == Super.GData) return;
        if (null == Super.GData.OtherRoleData) return;
        mOccupation = Global
            .CalcOriginalOccupationID(Super.GData.OtherRoleData.Occupation);
        if (null == Super.GData.OtherRoleData.RoleCommonUseIntPamams) return;
        // Each key is optional in the viewed role's dictionary, and a missing key keeps the zero
        // set above.
        if (Super.GData.OtherRoleData.RoleCommonUseIntPamams.ContainsKey((int)RolePandInt.Roledata_Shenqi_Level))
        {
            mShenQiLevel = Super.GData.OtherRoleData.RoleCommonUseIntPamams[(int)RolePandInt.Roledata_Shenqi_Level];
        }
        if (Super.GData.OtherRoleData.RoleCommonUseIntPamams.ContainsKey((int)RolePandInt.Roledata_Shenqi_Up_Num))
        {
            mShenQiUpNum = Super.GData.OtherRoleData.RoleCommonUseIntPamams[(int)RolePandInt.Roledata_Shenqi_Up_Num];
        }
        if (null == Super.GData.OtherRoleData.RoleCommonUseIntPamams) return;
        if (Super.GData.OtherRoleData.RoleCommonUseIntPamams.ContainsKey((int)RolePandInt.Roledata_Shenqi_Use))
        {
            int value = Super.GData.OtherRoleData.RoleCommonUseIntPamams[(int)RolePandInt.Roledata_Shenqi_Use];
            // Any positive stored value counts as in use. An absent key leaves isUseShenQi as it
            // was, not false.
            isUseShenQi = value > 0;
        }
        // Loading starts only after every value Show reads has been set.
        LoadUIByPath(UIConst.UI_SHENQI_PATH);
        OpenForm();
    }
    /// <summary>
    /// The base setup runs first so the inherited controls exist before the info object is found by
    /// name.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        infoObj = GetGameObject(INFO);
    }
    /// <summary>
    /// Replaces the base handler without calling it. HideObjs relies on infoObj having been found
    /// by InitializeComponent.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        HideObjs();
        ShowDuiBi();
    }
    protected override void Show(bool b = false)
    {

        GetData(mShenQiLevel);
        // If GetData leaves CurShenQiData without a value, nothing on the panel is redrawn.
        if (!CurShenQiData.HasValue) return;
        // Num splits the level into quotient and remainder. With mShenQiLevel 23 and Num 10, 3
        // stars are set and the label below shows 2, a localized string, 3 and another localized
        // string. A Num of zero makes the integer % and / throw.
        int level = mShenQiLevel % CurShenQiData.Value.Num;
        mStars.Set(level);
        if (p_ZanDouLi_Label != null)
        {
            p_ZanDouLi_Label.text = SetZhanDouLi().ToString();
        }
        if (p_Name_Label != null)
        {
            p_Name_Label.text = CurShenQiData.Value.Name;
        }
        if (p_Level_Label != null)
        {
            p_Level_Label.text = CurShenQiData.Value.Level.ToString();
        }
        if (p_Level_Label != null)
        {
            // Overwrites the plain level text written just above.
            p_Level_Label.text = (mShenQiLevel / CurShenQiData.Value.Num) + Localization.Get("STR_JIE5086") + level + Localization.Get("STR_XING5640"); 
        }
        // Progress is mShenQiUpNum divided by Num in floating point. For example, 1 of 4 gives
        // 0.25 on the bar and "25%" in the label.
        float value = mShenQiUpNum * 1.0f / CurShenQiData.Value.Num;
        if (p_ProgressBar != null)
        {
            p_ProgressBar.value = value;
        }
        if (p_ProgressBarNum_Label != null)
        {
            p_ProgressBarNum_Label.text = (value * 100) + "%";
        }
        // Only the viewed role's data is checked, including MjsOccupat for the occupation-4
        // branch. When no branch matches, neither attack row is shown or
        // hidden here and keeps its previous state.
        if (Super.GData.OtherRoleData.Occupation == 0 || Super.GData.OtherRoleData.Occupation == 2 || Super.GData.OtherRoleData.Occupation == 4 && Super.GData.OtherRoleData.MjsOccupat == 0)
        {
            if (p_PhysxAttacK_Label != null)
            {
                p_PhysxAttacK_Label.transform.parent.gameObject.SetActive(true);
                p_PhysxAttacK_Label.text = CurShenQiData.Value.MinAttack + "-" + CurShenQiData.Value.MaxAttack;
            }
            if (p_MagicAttacK_Label != null)
            {
                p_MagicAttacK_Label.transform.parent.gameObject.SetActive(false);
            }
        }
        else if (Super.GData.OtherRoleData.Occupation == 1 || Super.GData.OtherRoleData.Occupation == 3 || Super.GData.OtherRoleData.Occupation == 4 && Super.GData.OtherRoleData.MjsOccupat == 1)
        {
            if (p_MagicAttacK_Label != null)
            {
                p_MagicAttacK_Label.transform.parent.gameObject.SetActive(true);
                p_MagicAttacK_Label.text = CurShenQiData.Value.MinMAttack + "-" + CurShenQiData.Value.MaxMAttack;
            }
            if (p_PhysxAttacK_Label != null)
            {
                p_PhysxAttacK_Label.transform.parent.gameObject.SetActive(false);
            }
        }
        // Defense, life, damage and hit rows are filled for every occupation, unlike the attack
        // rows.
        if (p_PhysxDefense_Label != null)
        {
            p_PhysxDefense_Label.text = CurShenQiData.Value.MinDefense + "-" + CurShenQiData.Value.MaxDefense;
        }
        if (p_MagicDefense_Label != null)
        {
            p_MagicDefense_Label.text = CurShenQiData.Value.MinMDefense + "-" + CurShenQiData.Value.MaxMDefense;
        }
        if (p_LifeCeiling_Label != null)
        {
            p_LifeCeiling_Label.text = CurShenQiData.Value.MaxLifeV.ToString();
        }
        if (p_FuJiaDamage_Label != null)
        {
            p_FuJiaDamage_Label.text = CurShenQiData.Value.AddAttackInjure.ToString();
        }
        if (p_DamageJiaCheng_Label != null)
        {
            // The percentage is stored as a fraction, so 0.15 is shown as 15%.
            p_DamageJiaCheng_Label.text = (CurShenQiData.Value.AddAttackInjurePercent * 100) + "%";
        }
        if (p_MingZhong_Label != null)
        {
            p_MingZhong_Label.text = CurShenQiData.Value.HitV.ToString();
        }
        SetSkill();
        ShowModal(false);
    }
    /// <summary>
    /// Reads CurShenQiData.Value without checking it, so it must only run after Show has confirmed
    /// a value. The attack term uses the same occupation test as Show, so the counted attack
    /// matches the row shown, and a role matching neither branch adds no attack. For example, take
    /// a physical role with MaxAttack 100, four defenses of 20 each, HitV 10, AddAttackInjure 8 and
    /// MaxLifeV 200. That gives 50 + 40 + 5 + 1 + 200 = 296.
    /// </summary>
    protected override int SetZhanDouLi()
    {
        double shanghai01 = 0;
        double shanghai02 = 0;
        double shanghai03 = 0;
        double shanghai04 = 0;
        int key;
        if (Super.GData.OtherRoleData.Occupation == 0 || Super.GData.OtherRoleData.Occupation == 2 || Super.GData.OtherRoleData.Occupation == 4 && Super.GData.OtherRoleData.MjsOccupat == 0)
        {
            shanghai01 = CurShenQiData.Value.MaxAttack * 0.25f;
            shanghai03 = CurShenQiData.Value.MaxAttack * 0.25f;
        }
        else if (Super.GData.OtherRoleData.Occupation == 1 || Super.GData.OtherRoleData.Occupation == 3 || Super.GData.OtherRoleData.Occupation == 4 && Super.GData.OtherRoleData.MjsOccupat == 1)
        {
            shanghai02 = CurShenQiData.Value.MaxMAttack * 0.25f;
            shanghai04 = CurShenQiData.Value.MaxMAttack * 0.25f;
        }
        // The total is truncated toward zero by the int cast, and AddAttackInjurePercent does not
        // count toward it.
        key = (int)(shanghai01 + shanghai02 + shanghai03 + shanghai04 + CurShenQiData.Value.MaxDefense * 0.5f + CurShenQiData.Value.MaxMDefense * 0.5f + CurShenQiData.Value.MinDefense * 0.5f + CurShenQiData.Value.MinMDefense * 0.5f + CurShenQiData.Value.HitV * 0.5f + CurShenQiData.Value.AddAttackInjure * 0.125f + CurShenQiData.Value.MaxLifeV);
        return key;
    }
    /// <summary>
    /// Disabling the BoxColliders stops raycasts from hitting the four skill slots, while they stay
    /// visible.
    /// </summary>
    public void HideObjs()
    {
        p_NeedItemPanel.gameObject.SetActive(false);
        infoObj.SetActive(false);
        p_SkillObj01.GetComponent<BoxCollider>().enabled = false;
        p_SkillObj02.GetComponent<BoxCollider>().enabled = false;
        p_SkillObj03.GetComponent<BoxCollider>().enabled = false;
        p_SkillObj04.GetComponent<BoxCollider>().enabled = false;
    }
    /// <summary>
    /// Compares the local role's ShenQi with the viewed role's, stat by stat. A missing level key
    /// counts as level 0 for either side. Unlike Open, it does not null-check the local or viewed
    /// role data.
    /// </summary>
    public void ShowDuiBi()
    {
        int myLevel = 0;
        int otherLevel = 0;
        if (Global.Data.roleData.RoleCommonUseIntPamams.ContainsKey((int)RolePandInt.Roledata_Shenqi_Level))
        {
            myLevel = Global.Data.roleData.RoleCommonUseIntPamams[(int)RolePandInt.Roledata_Shenqi_Level];
        }
        if (Super.GData.OtherRoleData.RoleCommonUseIntPamams.ContainsKey((int)RolePandInt.Roledata_Shenqi_Level))
        {
            otherLevel = Super.GData.OtherRoleData.RoleCommonUseIntPamams[(int)RolePandInt.Roledata_Shenqi_Level];
        }
        // Both sides use the normalized occupation, the same form that the XML Occupation column
        // is matched against.
        ShenQiData myShenQiData = GetShenQiData((int)Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation), myLevel);
        ShenQiData otherShenQiData = GetShenQiData((int)Global.CalcOriginalOccupationID(Super.GData.OtherRoleData.Occupation), otherLevel);
        // Indices 0 to 7 must match the cases in SetSprites. The fractional percentage at index 6
        // goes through the float overload.
        SetSprites(0, myShenQiData.MaxAttack, otherShenQiData.MaxAttack);
        SetSprites(1, myShenQiData.MaxMAttack, otherShenQiData.MaxMAttack);
        SetSprites(2, myShenQiData.MaxDefense, otherShenQiData.MaxDefense);
        SetSprites(3, myShenQiData.MaxMDefense, otherShenQiData.MaxMDefense);
        SetSprites(4, myShenQiData.MaxLifeV, otherShenQiData.MaxLifeV);
        SetSprites(5, myShenQiData.AddAttackInjure, otherShenQiData.AddAttackInjure);
        SetSprites(6, myShenQiData.AddAttackInjurePercent, otherShenQiData.AddAttackInjurePercent);
        SetSprites(7, myShenQiData.HitV, otherShenQiData.HitV);
    }
    /// <summary>
    /// Maps index to one of eight add-labels. Any other index leaves trans null and throws on the
    /// next line. The label text is cleared so only the arrow child remains. For example, an own
    /// value of 120 against a viewed value of 100 shows upArrow, while equal values hide the row,
    /// though its sprite name is still set.
    /// </summary>
    private void SetSprites(int index, float value1, float value2)
    {
        Transform trans = null;
        UISprite image = null;
        switch (index)
        {
            case 0:
                trans = p_PhysxAttacKAdd_Label.transform;
                break;
            case 1:
                trans = p_MagicAttacKAdd_Label.transform;
                break;
            case 2:
                trans = p_PhysxDefenseAdd_Label.transform;
                break;
            case 3:
                trans = p_MagicDefenseAdd_Label.transform;
                break;
            case 4:
                trans = p_LifeCeilingAdd_Label.transform;
                break;
            case 5:
                trans = p_FuJiaDamageAdd_Label.transform;
                break;
            case 6:
                trans = p_DamageJiaChengAdd_Label.transform;
                break;
            case 7:
                trans = p_MingZhongAdd_Label.transform;
                break;
        }
        trans.GetComponent<UILabel>().text = string.Empty;
        image = trans.GetChild(0).GetComponent<UISprite>();
        trans.gameObject.SetActive(value1 != value2);
        image.spriteName = value1 > value2 ? upArrow : downArrow;
    }
    /// <summary>
    /// Same mapping and rules as the float overload, for whole-number stats.
    /// </summary>
    private void SetSprites(int index, int value1, int value2)
    {
        Transform trans = null;
        UISprite image = null;
        switch (index)
        {
            case 0:
                trans = p_PhysxAttacKAdd_Label.transform;
                break;
            case 1:
                trans = p_MagicAttacKAdd_Label.transform;
                break;
            case 2:
                trans = p_PhysxDefenseAdd_Label.transform;
                break;
            case 3:
                trans = p_MagicDefenseAdd_Label.transform;
                break;
            case 4:
                trans = p_LifeCeilingAdd_Label.transform;
                break;
            case 5:
                trans = p_FuJiaDamageAdd_Label.transform;
                break;
            case 6:
                trans = p_DamageJiaChengAdd_Label.transform;
                break;
            case 7:
                trans = p_MingZhongAdd_Label.transform;
                break;
        }
        trans.GetComponent<UILabel>().text = string.Empty;
        image = trans.GetChild(0).GetComponent<UISprite>();
        trans.gameObject.SetActive(value1 != value2);
        image.spriteName = value1 > value2 ? upArrow : downArrow;
    }
    /// <summary>
    /// Scans every row of the level-up XML for an exact occupation and level match. Because the
    /// loop does not break, the last matching row wins. A missing file, an empty list or no match
    /// returns a default ShenQiData, so both sides compare as zeros.
    /// </summary>
    private ShenQiData GetShenQiData(int occupation, int level)
    {
        ShenQiData data;
        data = new ShenQiData();
        XmlNodeData xml = XmlDataManager.GetXmlData("Config/ShenQi/DaTianShiLevelUp.xml");
        if (xml == null) return data;
        if (xml.NodeList == null) return data;
        XmlNodeData node = null;
        for (int i = 0; i < xml.NodeList.Count; i++)
        {
            int Occupation = xml.NodeList[i].GetInt("Occupation");
            int Level = xml.NodeList[i].GetInt("Level");
            if (occupation == Occupation && level == Level)
            {
                node = xml.NodeList[i];
            }
        }
        // Only a matched row copies fields. Otherwise every field keeps its default value.
        if (node != null)
        {
            data.AddAttackInjure = node.GetInt("AddAttackInjure");
            data.AddAttackInjurePercent = node.GetFloat("AddAttackInjurePercent", -1);
            data.CostBandJiBi = node.GetInt("CostBandJiBi");
            data.CostTianShiZhiLei = node.GetStr("CostAngelTears");
            data.GoodsOne = node.GetInt("GoodsOne");
            data.GoodsTwo = node.GetInt("GoodsTwo");
            data.HitV = node.GetInt("HitV");
            data.ID = node.GetInt("ID");
            data.Level = node.GetInt("Level");
            data.MaxAttack = node.GetInt("MaxAttack");
            data.MaxDefense = node.GetInt("MaxDefense");
            data.MaxLifeV = node.GetInt("MaxLifeV");
            data.MaxMAttack = node.GetInt("MaxMAttack");
            data.MaxMDefense = node.GetInt("MaxMDefense");
            data.MinAttack = node.GetInt("MinAttack");
            data.MinDefense = node.GetInt("MinDefense");
            data.MinMAttack = node.GetInt("MinMAttack");
            data.MinMDefense = node.GetInt("MinMDefense");
            data.Name = node.GetStr("Name");
            data.Num = node.GetInt("Num");
            data.Occupation = node.GetInt("Occupation");
            data.Skill = node.GetInt("Skill");
        }
        return data;
    }
}
