/*
 * Shows another player's role in a full-screen window: name, level bar, combat value, base stats
 * compared against the current player, a 3D model and the equipped items in their slots. Open
 * loads the layout, then LoadStaticInfo rebuilds Super.GData.RoleUsingGoodsDataList from the items
 * that have Using > 0, and then calls OpenForm. InitializeComponent runs GetComponenet, which
 * binds widget fields and click handlers. OnUILoadFinish runs RefreshStaticInfo, which reads those
 * fields, the static equipPropsData set by InitData, and Super.GData.OtherRoleData.
 * RefreshStaticInfo fills basicProsDir through LoadRoleProperty, turns it into rows tracked in
 * basicDir, and places item icons in the slots. So InitData, LoadStaticInfo and GetComponenet must
 * all have run before the refresh.
 */
using Server.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

public class OtherRoleUILogic : SelroRel
{
    /// <summary>
    /// Keyed by stat id: 238–241 for the four basic stats, plus 13, 95 or 96, 98 and 99. Each list
    /// is [display text, comparison flag "0"/"-1"/"1"]. LoadRoleProperty fills it and
    /// RefreshStaticInfo turns it into rows.
    /// </summary>
    private Dictionary<int, List<string>> basicProsDir = new Dictionary<int, List<string>>();
    /// <summary>
    /// Maps a stat id to its spawned row object. RefreshStaticInfo clears it before rebuilding
    /// rows, because ShowBasicPropertyItem inserts with Add and would throw on an id that is
    /// already present.
    /// </summary>
    private Dictionary<int, GameObject> basicDir = new Dictionary<int, GameObject>();

    /// <summary>
    /// GetComponenet passes literal strings with the same text instead of these constants, so
    /// editing a constant alone changes no lookup.
    /// </summary>
    private const string combatvalue = "combatvalue";

    private const string PeiOuValue = "PeiOuValue";

    private const string PKValue = "PKValue";

    private const string BasicPropertyPanel = "BasicPropertyPanel";

    private const string DetailPropertyPanel = "DetailPropertyPanel";

    private const string Down = "Down";

    private const string Items = "Items";

    private const string LevelValue = "LevelValue";

    private const string LevelBar = "LevelBar";

    private const string basicPropertyItem = "basicPropertyItem";

    private const string DetailedPropertyItem = "DetailedPropertyItem";

    private const string Role3DModal = "Role3DModal";

    private const string Name_Label = "Name_Label";

    private const string Item1 = "Item1";

    private const string Item2 = "Item2";

    private const string Item3 = "Item3";

    private const string effect = "effect";

    private const string YSGuard_Icon = "YSGuard_Icon";

    private const string anim = "anim";

    private const string Up = "Up";

    private const string Group1 = "Group1";

    private const string EquipSpr_2 = "EquipSpr_2";

    private const string EquipSpr_1 = "EquipSpr_1";

    private const string EquipSpr_4 = "EquipSpr_4";

    private const string EquipSpr_3 = "EquipSpr_3";

    private const string EquipSpr_5 = "EquipSpr_5";

    private const string EquipSpr_6 = "EquipSpr_6";

    private const string EquipSpr_7 = "EquipSpr_7";

    private const string EquipSpr_8 = "EquipSpr_8";

    private const string EquipSpr_9 = "EquipSpr_9";

    private const string EquipSpr_10 = "EquipSpr_10";

    private const string EquipSpr_11 = "EquipSpr_11";

    private const string EquipSpr_12 = "EquipSpr_12";

    private const string Group2 = "Group2";

    private const string Group3 = "Group3";

    private const string Group4 = "Group4";

    private const string Group5 = "Group5";

    private const string Group6 = "Group6";

    private const string UID = "UID";

    private const string MeiLiZhi = "MeiLiZhi";

    /// <summary>
    /// The Modal3DShow component found on the Role3DModal child; its children are cleared and the
    /// model is reloaded on every refresh.
    /// </summary>
    private Modal3DShow RoleModal;

    private UILabel m_UID;

    private UILabel m_combatvalue;

    private UILabel m_PeiOuValue;

    private UILabel m_PKValue;

    private GameObject m_BasicPropertyPanel;

    private GameObject m_DetailPropertyPanel;

    private UIGrid m_Down;

    private UIGrid m_Items;

    private UIGrid m_Up;

    private UILabel m_LevelValue;

    /// <summary>
    /// Set from 0 to 1 by RefreshStaticInfo, and held at 1 when the level is past the end of the
    /// experience table.
    /// </summary>
    private UISlider m_LevelBar;

    private GameObject m_Item1;

    private GameObject m_Item2;

    private GameObject m_Item3;

    private GameObject m_effect;

    private UILabel m_Name_Label;

    private GameObject m_basicPropertyItem;

    private UISprite m_YSGuard_Icon;

    private TweenPosition m_anim;

    private UILabel m_MeiLiZhi;

    private GameObject m_Group1;

    private GameObject m_EquipSpr_2;

    private GameObject m_EquipSpr_1;

    private GameObject m_EquipSpr_4;

    private GameObject m_EquipSpr_3;

    private GameObject m_EquipSpr_5;

    private GameObject m_EquipSpr_6;

    private GameObject m_EquipSpr_7;

    private GameObject m_EquipSpr_8;

    private GameObject m_EquipSpr_9;

    private GameObject m_EquipSpr_10;

    private GameObject m_EquipSpr_11;

    private GameObject m_EquipSpr_12;

    private GameObject m_Group2;

    private GameObject m_Group3;

    private GameObject m_Group4;

    private GameObject m_Group5;

    private GameObject m_Group6;

    /// <summary>
    /// Static, so one value is shared by every instance, and the last InitData call wins.
    /// RefreshStaticInfo reads CombatForce from it, so InitData must run before the layout finishes
    /// loading or that read dereferences null.
    /// </summary>
    public static EquipPropsData equipPropsData;

    /// <summary>
    /// Allocated with 12 entries by LoadStaticInfo and filled from EquipSpr_1..EquipSpr_12 by
    /// RefreshStaticInfo; only indices 0–9 are given item icons.
    /// </summary>
    private GameObject[] EquipItems;
    /// <summary>
    /// Child names for the network image and table, which are bound in GetComponenet and refreshed
    /// together in RefreshStaticInfo.
    /// </summary>
    protected const string n_ZhuanZhiImg = "ZhuanZhiImg";

    protected const string n_ZhuanZhiTable = "ZhuanZhiTable";

    protected ShowNetImage m_ZhuanZhiImg;

    protected UITable m_ZhuanZhiTable;


    private void Reset()
    {

    }

    /// <summary>
    /// Binds every widget field by child name, installs click handlers on Item1–Item3, and fills
    /// the charm label. RefreshStaticInfo dereferences these fields without null checks, so this
    /// must run first. A missing Role3DModal or anim child throws here, because GetComponent is
    /// called on the lookup result.
    /// </summary>
    private void GetComponenet()
    {
        this.m_UID = this.GetLabel("UID");
        this.m_combatvalue = this.GetLabel("combatvalue");
        this.m_PeiOuValue = this.GetLabel("PeiOuValue");
        this.m_PKValue = this.GetLabel("PKValue");
        this.m_BasicPropertyPanel = this.GetGameObject("BasicPropertyPanel");
        this.m_DetailPropertyPanel = this.GetGameObject("DetailPropertyPanel");
        this.m_LevelBar = this.GetSlider("LevelBar");
        this.m_Down = this.GetGrid("Down");
        this.m_Up = this.GetGrid("Up");
        this.m_Items = this.GetGrid("Items");
        this.m_LevelValue = this.GetLabel("LevelValue");
        this.m_basicPropertyItem = this.GetGameObject("basicPropertyItem");
        this.RoleModal = GetGameObject("Role3DModal").GetComponent<Modal3DShow>();
        this.m_Name_Label = this.GetLabel("Name_Label");
        this.m_Item1 = this.GetGameObject("Item1");
        this.m_Item2 = this.GetGameObject("Item2");
        this.m_Item3 = this.GetGameObject("Item3");
        this.m_effect = this.GetGameObject("effect");
        this.m_anim = this.GetGameObject("anim").GetComponent<TweenPosition>();
        this.m_MeiLiZhi = this.GetLabel("MeiLiZhi");
        this.m_YSGuard_Icon = this.GetSprite("YSGuard_Icon");

        this.m_ZhuanZhiImg = this.GetNetImage(n_ZhuanZhiImg);
        this.m_ZhuanZhiTable = this.GetTable(n_ZhuanZhiTable);

        // Assigning onClick with '=' replaces any earlier handler, so calling this method again
        // does not stack duplicate handlers.
        UIEventListener item1Listener = UIEventListener.Get(this.m_Item1);
        item1Listener.onClick = new UIEventListener.VoidDelegate(delegate(GameObject s)
        {
            // The sound plays before the feature check, so a click on a locked feature still makes
            // the sound and then shows the hint.
            TMTools.PlaySoundAudio(42);
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Qianghua, false, true))
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI6481"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            }
            else 
            {
                // The tips window is opened only when it is not already open. A click while it is
                // open does nothing. The next line relies on EffectTipsLogic.Instance existing
                // once TMUITool.UI has opened the window.
                if (EffectTipsLogic.Instance == null || !EffectTipsLogic.Instance.isOpen())
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_EffectTipsUI, true, false, true, true, null);
                    EffectTipsLogic.Instance.QiangHuaTips(true, QiangHuaType.CharacterEquip);
                    return;
                }
                return;
            }
        });
        UIEventListener item2Listener = UIEventListener.Get(this.m_Item2);
        item2Listener.onClick = new UIEventListener.VoidDelegate(delegate(GameObject s)
        {
            // Unlike Item1, the forbid check comes before the sound, so a forbidden click plays no
            // sound and only shows the hint.
            if (Global.IsForbidFun(359, false))
            {
                Super.HintMainText(Localization.Get("STR_BAOSHIDIANSHUGONGNENG459"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            }
            else
            {
                TMTools.PlaySoundAudio(42);
                // When the feature is closed, the handler returns without showing a hint of its
                // own.
                if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.BaoShiEquip, true, true))
                {
                    return;
                }
                GemStoneEffectTipsLogic.ShowGemStoneEffectTips(false, true);
            }
        });

        UIEventListener item3Listener = UIEventListener.Get(this.m_Item3);
        item3Listener.onClick = new UIEventListener.VoidDelegate(delegate(GameObject s)
        {
            TMTools.PlaySoundAudio(42);
            // Item3 is gated on the global MainUILogic.CloseGongNeng flag, not on a feature id;
            // otherwise it follows the same open-once pattern as Item1.
            if (MainUILogic.CloseGongNeng)
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI6481"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            }
            else 
            {
                if (EffectTipsLogic.Instance == null || !EffectTipsLogic.Instance.isOpen())
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_EffectTipsUI, true, false, true, true, null);
                    EffectTipsLogic.Instance.VipTips();
                    return;
                }
                return;
            }
        });
        this.m_Group1 = this.GetGameObject("Group1");
        this.m_EquipSpr_2 = this.GetGameObject("EquipSpr_2");
        this.m_EquipSpr_1 = this.GetGameObject("EquipSpr_1");
        this.m_EquipSpr_4 = this.GetGameObject("EquipSpr_4");
        this.m_EquipSpr_3 = this.GetGameObject("EquipSpr_3");
        this.m_EquipSpr_5 = this.GetGameObject("EquipSpr_5");
        this.m_EquipSpr_6 = this.GetGameObject("EquipSpr_6");
        this.m_EquipSpr_7 = this.GetGameObject("EquipSpr_7");
        this.m_EquipSpr_8 = this.GetGameObject("EquipSpr_8");
        this.m_EquipSpr_9 = this.GetGameObject("EquipSpr_9");
        this.m_EquipSpr_10 = this.GetGameObject("EquipSpr_10");
        this.m_EquipSpr_11 = this.GetGameObject("EquipSpr_11");
        this.m_EquipSpr_12 = this.GetGameObject("EquipSpr_12");
        this.m_Group2 = this.GetGameObject("Group2");
        this.m_Group3 = this.GetGameObject("Group3");
        this.m_Group4 = this.GetGameObject("Group4");
        this.m_Group5 = this.GetGameObject("Group5");
        this.m_Group6 = this.GetGameObject("Group6");
        // The charm label is shown only when the Flower feature is open. The value comes from
        // RoleCommonUseIntPamams key 56, and falls back to MeiLiValue when that key is missing or
        // 0, since TryGetValue leaves 0 when the key is absent. Example: key 56 maps to 0 and
        // MeiLiValue is 120, so the label shows the localized prefix followed by 120. If GData or
        // OtherRoleData is null, it shows 0.
        if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Flower, false, false))
        {
            int charmValue = 0;
            if (Super.GData != null && Super.GData.OtherRoleData != null)
            {
                Super.GData.OtherRoleData.RoleCommonUseIntPamams.TryGetValue(56, out charmValue);
                if (charmValue == 0)
                {
                    charmValue = Super.GData.OtherRoleData.MeiLiValue;
                }
            }
            this.m_MeiLiZhi.text = Localization.Get("STR_MEILIZHI460") + charmValue;
        }
        else
        {
            this.m_MeiLiZhi.text = string.Empty;
        }
    }

    /// <summary>
    /// Looks the role up in Global.Data.OtherRoles rather than in Super.GData. It shows the
    /// element-guard icon only when ElementGuardGoodsId &gt; 0 and places it just right of the name
    /// label. If the role is not found, the icon's visibility is left as it was.
    /// </summary>
    public void RefreshRoleNameLabel(int roleID)
    {
        RoleData roleData = null;
        if (Global.Data.OtherRoles != null)
        {
            Global.Data.OtherRoles.TryGetValue(roleID, out roleData);
        }
        if (roleData != null)
        {
            bool hasElementGuard = roleData.ElementGuardGoodsId > 0;
            // Hides the icon first when there is no guard, so a role refreshed after one that had
            // a guard does not keep the old icon.
            ShowHideTool.SetObjEnable(this.m_YSGuard_Icon.gameObject, hasElementGuard, true);
            if (hasElementGuard)
            {
                GuardAndSoulStoneVO data = ConfigVO<GuardAndSoulStoneVO>.Instance.GetData(roleData.ElementGuardGoodsId);
                if (data != null)
                {
                    this.m_YSGuard_Icon.spriteName = RoleTipVO.GetElementPropLargerIconName((ElementPorpType)data.ElementType);
                    // x = name label x + label width, which puts the icon right after the name
                    // text. Example: label x -100 and width 150 give an icon x of 50 before
                    // MathUtils.SnapValue; y and z keep the icon's current values.
                    this.m_YSGuard_Icon.transform.localPosition = MathUtils.SnapValue(new Vector3(this.m_Name_Label.transform.localPosition.x + (float)this.m_Name_Label.width, this.m_YSGuard_Icon.transform.localPosition.y, this.m_YSGuard_Icon.transform.localPosition.z));
                    this.m_YSGuard_Icon.MakePixelPerfect();
                    this.m_YSGuard_Icon.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Sets the gray state of the three buttons from feature availability. Item1 is gray when
    /// Qianghua is closed; Item2 is gray when function 359 is forbidden or BaoShiEquip is closed.
    /// </summary>
    private void RefreshItemState()
    {
        CQQiangHuaBuffVO data = ConfigVO<CQQiangHuaBuffVO>.Instance.GetData(1);
        if (data != null)
        {
            List<int> lst = this.EveryPosForgeLv(false);
            Color clr = (!this.isFitCondition(lst, data.Value_1, data.Value_2)) ? new Color(0f, 0f, 0f, 1f) : new Color(1f, 1f, 1f, 1f);
        }
        this.m_Item1.GetComponent<UISprite>().GrayScale = !GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Qianghua, false, true);
        this.m_Item2.GetComponent<UISprite>().GrayScale = (Global.IsForbidFun(359, false) || !GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.BaoShiEquip, false, true));
        int vipLevel = 0;
        if (Global.Data.roleData != null)
        {
            vipLevel = Global.Data.roleData.VIPLevel;
        }
        Color clr2 = (vipLevel <= 0) ? new Color(0f, 0f, 0f, 1f) : new Color(1f, 1f, 1f, 1f);
        this.m_Item3.GetComponent<UISprite>().GrayScale = true;
    }

    /// <summary>
    /// Counts the entries at or above level and compares the count with count. Example: [5, 8, 10]
    /// with count 2 and level 8 gives 2 matches, so the result is true. An empty list is true only
    /// when count &lt;= 0.
    /// </summary>
    private bool isFitCondition(List<int> ForgeLv, int count, int level)
    {
        int matchCount = 0;
        for (int i = 0; i < ForgeLv.Count; i++)
        {
            if (ForgeLv[i] >= level)
            {
                matchCount++;
            }
        }
        return matchCount >= count;
    }

    /// <summary>
    /// Walks slots 0–9 of OtherRoleData.RoleEquipPartDataDic and collects byForge_lv, or
    /// byZhuling_lv when isZhuiJia is true. Missing slots are skipped, so the list can be shorter
    /// than 10 and its indices need not match slot numbers.
    /// </summary>
    private List<int> EveryPosForgeLv(bool isZhuiJia = false)
    {
        List<int> list = new List<int>();
        for (int i = 0; i < 10; i++)
        {
            if (Super.GData.OtherRoleData != null && Super.GData.OtherRoleData.RoleEquipPartDataDic != null && Super.GData.OtherRoleData.RoleEquipPartDataDic.ContainsKey(i))
            {
                if (!isZhuiJia)
                {
                    list.Add((int)Super.GData.OtherRoleData.RoleEquipPartDataDic[i].byForge_lv);
                }
                else
                {
                    list.Add((int)Super.GData.OtherRoleData.RoleEquipPartDataDic[i].byZhuling_lv);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Populates the whole window in order: button states, slot objects, model, header labels,
    /// level bar, stat rows, then equipment icons. It requires EquipItems (from LoadStaticInfo),
    /// the bound widgets (from GetComponenet) and equipPropsData (from InitData).
    /// </summary>
    private void RefreshStaticInfo()
    {
        this.RefreshItemState();
        for (int i = 0; i < 12; i++)
        {
            // i + 1 maps EquipItems[0] to EquipSpr_1 and EquipItems[11] to EquipSpr_12.
            this.EquipItems[i] = this.GetGameObject("EquipSpr_" + (i + 1));
        }
        // Clears the previous model first so repeated refreshes do not leave several models under
        // RoleModal.
        this.RoleModal.ClearAllChildren();
        Vector3 modelPosition = default(Vector3);
        Vector3 modelRotation = default(Vector3);
        if (modelPosition == default(Vector3))
        {
            modelPosition = new Vector3(-2f, 5.1f, -17.6f);
        }
        if (modelRotation == default(Vector3))
        {
            modelRotation = new Vector3(0f, 180f, 0f);
        }
        int wingID = (!Super.GData.OtherRoleData.RoleCommonUseIntPamams.ContainsKey(26)) ? 0 : Super.GData.OtherRoleData.RoleCommonUseIntPamams[26];
        UIHelper.ProcessLoadOtherUIRoleModel(this.RoleModal, default(Vector3), default(Vector3));
        // The formatted role name, five spaces, then the level text on the same label.
        this.m_Name_Label.text = Global.FormatRoleName(Super.GData.OtherRoleData) + "     " + Global.SetLevel(Super.GData.OtherRoleData.Level, true, true);

        this.m_ZhuanZhiImg.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName(Super.GData.OtherRoleData.Occupation, Super.GData.OtherRoleData.ZhuanZhiLv));
        // Asks the table to lay out again after the title image has changed.
        this.m_ZhuanZhiTable.repositionNow = true;
            // Throws if InitData has not supplied equipPropsData.
            this.m_combatvalue.text = equipPropsData.CombatForce.ToString();
            // Shows the other role's BHName, or the localized none string when it is null or
            // empty.
            this.m_PeiOuValue.text = (!string.IsNullOrEmpty(Super.GData.OtherRoleData.BHName)) ? Super.GData.OtherRoleData.BHName : Localization.Get("STR_Common_None");
            double needExperience = 0.0;
            float levelProgress = 0f;
            // Progress is computed only when the level is a valid index into
            // LevelUpExperienceList; past the last index the bar is shown full. The requirement is
            // scaled by the LevelUpExpProportionList entry for
            // Global.Data.roleData.ChangeLifeCount when that entry exists. Example: level 10,
            // list[10] = 1000 and multiplier 1.5 give a requirement of 1500, so 750 experience
            // yields 0.5.
            if (Super.GData.OtherRoleData.Level <= Global.Data.LevelUpExperienceList.Length - 1)
            {
                needExperience = Global.Data.LevelUpExperienceList[Math.Min(Super.GData.OtherRoleData.Level, Global.Data.LevelUpExperienceList.Length - 1)];
                double expMultiplier = 0.0;
                if (Global.Data.LevelUpExpProportionList.TryGetValue(Global.Data.roleData.ChangeLifeCount, out expMultiplier))
                {
                    needExperience *= expMultiplier;
                }
                if (needExperience > 0.0)
                {
                    // Guarded by needExperience > 0, so a zero requirement shows an empty bar instead of
                    // dividing by zero.
                    levelProgress = (float)(Super.GData.OtherRoleData.Experience / needExperience);
                }
                else
                {
                    levelProgress = 0f;
                }
            }
            else
            {
                levelProgress = 1f;
            }
            this.m_LevelValue.text = Global.SetLevel(Super.GData.OtherRoleData.Level, true, true);
            // Uses NGUI color markup: [FFFFFF] for a PK point of 0 or less and [FF0000] for a
            // positive one, each closed by [-].
            if (Super.GData.OtherRoleData.PKPoint <= 0)
            {
                this.m_PKValue.text = "[FFFFFF]" + Super.GData.OtherRoleData.PKPoint + "[-]";
            }
            else
            {
                this.m_PKValue.text = "[FF0000]" + Super.GData.OtherRoleData.PKPoint + "[-]";
            }
            this.m_LevelBar.value = levelProgress;
            // Shows the role id after a fixed "UID " prefix.
            this.m_UID.text = string.Format("UID {0}", Super.GData.OtherRoleData.RoleID);
            this.RefreshRoleNameLabel(Super.GData.OtherRoleData.RoleID);
            // Must run before the loop below, because it is what fills basicProsDir.
            this.LoadRoleProperty();
            // Both grids and basicDir are emptied so the rows are rebuilt from scratch, which
            // keeps ShowBasicPropertyItem's Add from meeting an id twice.
            this.m_Down.ClearListBox();
            this.m_Up.ClearListBox();
            if (this.basicDir != null)
            {
                this.basicDir.Clear();
            }
            if (this.basicProsDir != null && this.basicProsDir.Count > 0)
            {
                // Rows come out in dictionary enumeration order. Value[0] is the display text and
                // Value[1] the comparison flag passed on as index.
                Dictionary<int, List<string>>.Enumerator enumerator = this.basicProsDir.GetEnumerator();
                int rowIndex = 0;
                while (enumerator.MoveNext())
                {
                    ExtProp extProp = (ExtProp)enumerator.Current.Key;
                    string value = enumerator.Current.Value[0];
                    switch (enumerator.Current.Key)
                    {
                    // Ids 238–241 go to the Up grid with an icon and no background, each labelled
                    // with its own localized name.
                    case 238:
                        this.ShowBasicPropertyItem((int)extProp, Localization.Get("STR_JIADIAN_LILIANG"), value, false, true, enumerator.Current.Value[1]);
                        break;
                    case 239:
                        this.ShowBasicPropertyItem((int)extProp, Localization.Get("STR_JIADIAN_ZHILI"), value, false, true, enumerator.Current.Value[1]);
                        break;
                    case 240:
                        this.ShowBasicPropertyItem((int)extProp, Localization.Get("STR_JIADIAN_MINJIE"), value, false, true, enumerator.Current.Value[1]);
                        break;
                    case 241:
                        this.ShowBasicPropertyItem((int)extProp, Localization.Get("STR_JIADIAN_TILI"), value, false, true, enumerator.Current.Value[1]);
                        break;
                    default:
                        {
                            // Other ids are labelled by the RoleTipVO found under the ExtProp enum
                            // name. When none is found, no row is created, but rowIndex still
                            // advances.
                            RoleTipVO voByZiDuan = RoleTipVO.GetVoByZiDuan(extProp.ToString());
                            if (voByZiDuan != null)
                            {
                                // Background alternation uses rowIndex, which counts every entry
                                // including the four Up rows. Example: if 13 is the fifth entry,
                                // its rowIndex is 4, so it gets a background.
                                this.ShowBasicPropertyItem((int)extProp, voByZiDuan.Name, value, rowIndex % 2 == 0, false, enumerator.Current.Value[1]);
                            }
                            break;
                        }
                    }
                    rowIndex++;
                }
            }
            // Only slots 0–9 are filled, matching the cases in GetGoodsDataFormRoleData;
            // EquipSpr_11 and EquipSpr_12 are fetched but not given icons here.
            for (int i = 0; i < 10; i++)
            {
                GoodsData goodsDataFormRoleData = this.GetGoodsDataFormRoleData(i);
                if (goodsDataFormRoleData != null)
                {
                    // Reuses an icon already under the slot; otherwise takes one from
                    // GoodIconManager and parents it to the slot.
                    GoodsIcon goodsIcon = this.EquipItems[i].GetComponentInChildren<GoodsIcon>();
                    if (goodsIcon == null)
                    {
                        goodsIcon = GoodIconManager.GetGoodsIcon();
                        goodsIcon.SetPartent(this.EquipItems[i].transform);
                    }
                    goodsIcon.goodsData = goodsDataFormRoleData;
                    // The handler reads goodsIcon.goodsData when clicked, so the tip shows
                    // whatever item the icon holds at that moment, with the owner type OtherRole.
                    goodsIcon.OnMouseButtonUp = delegate(GameObject ev)
                    {
                        TMTools.ShowTip(goodsIcon, TipTypes.GoodsText, GoodsOwnerTypes.OtherRole, goodsIcon.goodsData, false, null, false, true);
                    };
                    // Every filled slot gets a 0.9 scale and an 80x80 image, whether the icon was
                    // reused or newly taken.
                    goodsIcon.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                    goodsIcon.GoodImg.Width = 80;
                    goodsIcon.GoodImg.Height = 80;
                }
                else if (this.EquipItems[i].transform.childCount > 0)
                {
                    // An empty slot removes its first child at once with DestroyImmediate, so no
                    // old icon stays visible; only child 0 is removed.
                    UnityEngine.Object.DestroyImmediate(this.EquipItems[i].transform.GetChild(0).gameObject);
                }
            }
    }

    /// <summary>
    /// Clones the basicPropertyItem template under the Up or Down grid, names it after the stat id,
    /// fills its labels and sprites, and records it in basicDir. For index, "0" hides the change
    /// arrow, "-1" shows Down_01, and any other value shows Up_01. In LoadRoleProperty, "-1" means
    /// the other role's value is higher.
    /// </summary>
    private void ShowBasicPropertyItem(int id, string name, string value, bool showBg = false, bool isUp = false, string index = "")
    {
        GameObject gameObject = null;
        if (isUp)
        {
            gameObject = NGUITools.AddChild(this.m_Up.gameObject, this.m_basicPropertyItem);
        }
        else
        {
            gameObject = NGUITools.AddChild(this.m_Down.gameObject, this.m_basicPropertyItem);
        }
        gameObject.SetActive(true);
        gameObject.name = id.ToString();
        UILabel nameLabel = this.GetLabel("ShuXingStatic", gameObject);
        UILabel valueLabel = this.GetLabel("ShuXingValue", gameObject);
        UISprite iconSprite = this.GetSprite("ShuxingIcon", gameObject);
        UISprite bgSprite = this.GetSprite("bg", gameObject);
        UISprite changeSprite = this.GetSprite("change", gameObject);
        if (changeSprite != null)
        {
            changeSprite.gameObject.SetActive(!(index == "0"));
            changeSprite.spriteName = ((!(index == "-1")) ? "Up_01" : "Down_01");
        }
        // The text and sprites are filled only when the value label, name label and bg sprite are
        // all found; otherwise the row stays as the template was.
        if (valueLabel != null && nameLabel != null && bgSprite != null)
        {
            nameLabel.text = name;
            valueLabel.text = value;
            iconSprite.spriteName = this.GetSpriteName(id) + string.Empty;
            iconSprite.MakePixelPerfect();
            // Only Up rows show the stat icon. Down rows shift the name label to (-201, -4) to
            // take the space the icon would use.
            iconSprite.gameObject.SetActive(isUp);
            bgSprite.gameObject.SetActive(showBg);
            if (!isUp)
            {
                nameLabel.transform.localPosition = new Vector3(-201f, -4f, 0f);
            }
        }
        // Add throws on a repeated id, so basicDir must be cleared before rows are rebuilt.
        this.basicDir.Add(id, gameObject);
    }

    /// <summary>
    /// Maps the four basic stat ids 238–241 to the sprite names "118"–"121". Any other id gets an
    /// empty string.
    /// </summary>
    private string GetSpriteName(int id)
    {
        string result = string.Empty;
        switch (id)
        {
        case 238:
            result = "118";
            break;
        case 239:
            result = "119";
            break;
        case 240:
            result = "120";
            break;
        case 241:
            result = "121";
            break;
        }
        return result;
    }

    /// <summary>
    /// Returns the first item in RoleUsingGoodsDataList that fits slot pos, judged by its config
    /// category, HandType and BagIndex. If several items fit, dictionary enumeration order decides
    /// which one wins. Returns null when the list is null, nothing matches, or pos is outside 0–9.
    /// </summary>
    protected GoodsData GetGoodsDataFormRoleData(int pos)
    {
        if (Super.GData.RoleUsingGoodsDataList == null)
        {
            return null;
        }
        Dictionary<long, GoodsData>.Enumerator enumerator = Super.GData.RoleUsingGoodsDataList.GetEnumerator();
        while (enumerator.MoveNext())
        {
            GoodsData value = enumerator.Current.Value;
            // Every item's GoodsID is expected to have a GoodVO config entry, because data is
            // dereferenced on the next line.
            GoodVO data = ConfigVO<GoodVO>.Instance.GetData(value.GoodsID);
            int categoriy = data.Categoriy;
            int handType = data.HandType;
            int bagIndex = value.BagIndex;
            switch (pos)
            {
            // Slots 0 and 1 split categories 11–25 by HandType 1 or 0. Non-fashion items with
            // HandType 2 are split by BagIndex, nonzero for slot 0 and zero for slot 1.
            case 0:
                if (categoriy >= 11 && categoriy <= 25 && handType == 1)
                {
                    return value;
                }
                if (handType == 2 && bagIndex != 0 && !GoodsManager.IsFashion(value))
                {
                    return value;
                }
                break;
            case 1:
                if (categoriy >= 11 && categoriy <= 25 && handType == 0)
                {
                    return value;
                }
                if (handType == 2 && bagIndex == 0 && !GoodsManager.IsFashion(value))
                {
                    return value;
                }
                break;
            case 2:
                if (categoriy == 0)
                {
                    return value;
                }
                break;
            case 3:
                if (categoriy == 1)
                {
                    return value;
                }
                break;
            case 4:
                if (categoriy == 5)
                {
                    return value;
                }
                break;
            case 5:
                if (categoriy == 2)
                {
                    return value;
                }
                break;
            // Slots 6 and 7 both take category 6 and are told apart by BagIndex, zero for slot 6
            // and nonzero for slot 7.
            case 6:
                if (categoriy == 6 && value.BagIndex == 0)
                {
                    return value;
                }
                break;
            case 7:
                if (categoriy == 6 && value.BagIndex != 0)
                {
                    return value;
                }
                break;
            case 8:
                if (categoriy == 3)
                {
                    return value;
                }
                break;
            case 9:
                if (categoriy == 4)
                {
                    return value;
                }
                break;
            }
        }
        return null;
    }

    /// <summary>
    /// Adds one row per stat to basicProsDir: [value text, flag]. The flag is "0" when the other
    /// role equals the current player, "-1" when the other role is higher and "1" when it is lower,
    /// after casting both to int. Example: other strength 150 against current 120 gives ["150",
    /// "-1"].
    /// </summary>
    private void LoadRoleProperty()
    {
        if (this.basicProsDir == null)
        {
            this.basicProsDir = new Dictionary<int, List<string>>();
        }
        List<string> strengthRow = new List<string>();
        strengthRow.Add((int)Global.GetOtherRoleProp(1, 0) + string.Empty);
        if ((int)Global.GetOtherRoleProp(1, 0) == (int)Global.GetCurrentRoleProp(1, 0))
        {
            strengthRow.Add("0");
        }
        else if ((int)Global.GetOtherRoleProp(1, 0) > (int)Global.GetCurrentRoleProp(1, 0))
        {
            strengthRow.Add("-1");
        }
        else if ((int)Global.GetOtherRoleProp(1, 0) < (int)Global.GetCurrentRoleProp(1, 0))
        {
            strengthRow.Add("1");
        }
        this.basicProsDir.Add(238, strengthRow);
        List<string> intelligenceRow = new List<string>();
        intelligenceRow.Add((int)Global.GetOtherRoleProp(1, 1) + string.Empty);
        if ((int)Global.GetOtherRoleProp(1, 1) == (int)Global.GetCurrentRoleProp(1, 1))
        {
            intelligenceRow.Add("0");
        }
        else if ((int)Global.GetOtherRoleProp(1, 1) > (int)Global.GetCurrentRoleProp(1, 1))
        {
            intelligenceRow.Add("-1");
        }
        else if ((int)Global.GetOtherRoleProp(1, 1) < (int)Global.GetCurrentRoleProp(1, 1))
        {
            intelligenceRow.Add("1");
        }
        this.basicProsDir.Add(239, intelligenceRow);
        List<string> dexterityRow = new List<string>();
        dexterityRow.Add((int)Global.GetOtherRoleProp(1, 2) + string.Empty);
        if ((int)Global.GetOtherRoleProp(1, 2) == (int)Global.GetCurrentRoleProp(1, 2))
        {
            dexterityRow.Add("0");
        }
        else if ((int)Global.GetOtherRoleProp(1, 2) > (int)Global.GetCurrentRoleProp(1, 2))
        {
            dexterityRow.Add("-1");
        }
        else if ((int)Global.GetOtherRoleProp(1, 2) < (int)Global.GetCurrentRoleProp(1, 2))
        {
            dexterityRow.Add("1");
        }
        this.basicProsDir.Add(240, dexterityRow);
        List<string> constitutionRow = new List<string>();
        constitutionRow.Add((int)Global.GetOtherRoleProp(1, 3) + string.Empty);
        if ((int)Global.GetOtherRoleProp(1, 3) == (int)Global.GetCurrentRoleProp(1, 3))
        {
            constitutionRow.Add("0");
        }
        else if ((int)Global.GetOtherRoleProp(1, 3) > (int)Global.GetCurrentRoleProp(1, 3))
        {
            constitutionRow.Add("-1");
        }
        else if ((int)Global.GetOtherRoleProp(1, 3) < (int)Global.GetCurrentRoleProp(1, 3))
        {
            constitutionRow.Add("1");
        }
        this.basicProsDir.Add(241, constitutionRow);
        List<string> maxLifeRow = new List<string>();
        // The max-life text repeats the same value on both sides of a slash, taken as long. The
        // comparison uses the int cast against Global.Data.roleData.NewMaxLifeV rather than
        // GetCurrentRoleProp.
        maxLifeRow.Add((long)Global.GetOtherRoleProp(2, 13) + "/" + (long)Global.GetOtherRoleProp(2, 13) + string.Empty);
        if ((int)Global.GetOtherRoleProp(2, 13) == Global.Data.roleData.NewMaxLifeV)
        {
            maxLifeRow.Add("0");
        }
        else if ((int)Global.GetOtherRoleProp(2, 13) > Global.Data.roleData.NewMaxLifeV)
        {
            maxLifeRow.Add("-1");
        }
        else if ((int)Global.GetOtherRoleProp(2, 13) < Global.Data.roleData.NewMaxLifeV)
        {
            maxLifeRow.Add("1");
        }
        this.basicProsDir.Add(13, maxLifeRow);
        // magicValue is computed but not used afterwards in this method.
        int magicValue = 0;
        if (Super.GData.OtherRoleData.MagicV > 0)
        {
            magicValue = Super.GData.OtherRoleData.MagicV;
        }
        // The occupation picks either the physical attack row (95) or the magic attack row (96);
        // occupation 4 decides by MjsOccupat. An occupation matching neither branch gets no attack
        // row.
        if (Super.GData.OtherRoleData.Occupation == 0 || Super.GData.OtherRoleData.Occupation == 2 || (Super.GData.OtherRoleData.Occupation == 4 && Super.GData.OtherRoleData.MjsOccupat == 0))
        {
            List<string> attackRow = new List<string>();
            // The text is a min-max range from props 7 and 8, but the flag compares only prop 7.
            // Example: 100-150 against a current minimum of 120 gives ["100-150", "1"].
            attackRow.Add((int)Global.GetOtherRoleProp(2, 7) + "-" + (int)Global.GetOtherRoleProp(2, 8));
            if ((int)Global.GetOtherRoleProp(2, 7) == (int)Global.GetCurrentRoleProp(2, 7))
            {
                attackRow.Add("0");
            }
            else if ((int)Global.GetOtherRoleProp(2, 7) > (int)Global.GetCurrentRoleProp(2, 7))
            {
                attackRow.Add("-1");
            }
            else if ((int)Global.GetOtherRoleProp(2, 7) < (int)Global.GetCurrentRoleProp(2, 7))
            {
                attackRow.Add("1");
            }
            this.basicProsDir.Add(95, attackRow);
        }
        else if (Super.GData.OtherRoleData.Occupation == 1 || Super.GData.OtherRoleData.Occupation == 3 || (Super.GData.OtherRoleData.Occupation == 4 && Super.GData.OtherRoleData.MjsOccupat == 1))
        {
            List<string> magicAttackRow = new List<string>();
            magicAttackRow.Add((int)Global.GetOtherRoleProp(2, 9) + "-" + (int)Global.GetOtherRoleProp(2, 10));
            if ((int)Global.GetOtherRoleProp(2, 9) == (int)Global.GetCurrentRoleProp(2, 9))
            {
                magicAttackRow.Add("0");
            }
            else if ((int)Global.GetOtherRoleProp(2, 9) > (int)Global.GetCurrentRoleProp(2, 9))
            {
                magicAttackRow.Add("-1");
            }
            else if ((int)Global.GetOtherRoleProp(2, 9) < (int)Global.GetCurrentRoleProp(2, 9))
            {
                magicAttackRow.Add("1");
            }
            this.basicProsDir.Add(96, magicAttackRow);
        }
        // The defense (98) and magic defense (99) rows are added for every occupation, using the
        // same range format with the flag taken from the lower bound.
        List<string> defenseRow = new List<string>();
        defenseRow.Add((int)Global.GetOtherRoleProp(2, 3) + "-" + (int)Global.GetOtherRoleProp(2, 4));
        if ((int)Global.GetOtherRoleProp(2, 3) == (int)Global.GetCurrentRoleProp(2, 3))
        {
            defenseRow.Add("0");
        }
        else if ((int)Global.GetOtherRoleProp(2, 3) > (int)Global.GetCurrentRoleProp(2, 3))
        {
            defenseRow.Add("-1");
        }
        else if ((int)Global.GetOtherRoleProp(2, 3) < (int)Global.GetCurrentRoleProp(2, 3))
        {
            defenseRow.Add("1");
        }
        this.basicProsDir.Add(98, defenseRow);
        List<string> magicDefenseRow = new List<string>();
        magicDefenseRow.Add((int)Global.GetOtherRoleProp(2, 5) + "-" + (int)Global.GetOtherRoleProp(2, 6));
        if ((int)Global.GetOtherRoleProp(2, 5) == (int)Global.GetCurrentRoleProp(2, 5))
        {
            magicDefenseRow.Add("0");
        }
        else if ((int)Global.GetOtherRoleProp(2, 5) > (int)Global.GetCurrentRoleProp(2, 5))
        {
            magicDefenseRow.Add("-1");
        }
        else if ((int)Global.GetOtherRoleProp(2, 5) < (int)Global.GetCurrentRoleProp(2, 5))
        {
            magicDefenseRow.Add("1");
        }
        this.basicProsDir.Add(99, magicDefenseRow);
    }

    /// <summary>
    /// Allocates EquipItems, then rebuilds RoleUsingGoodsDataList from OtherRoleData.GoodsDataList,
    /// keeping only items with Using &gt; 0, keyed by Id. The indexer means a repeated Id keeps the
    /// later item. A null GoodsDataList sets the list to null, so every slot lookup returns null.
    /// </summary>
    private void LoadStaticInfo()
    {
        this.EquipItems = new GameObject[12];
        if (Super.GData.OtherRoleData.GoodsDataList == null)
        {
            Super.GData.RoleUsingGoodsDataList = null;
            return;
        }
        if (Super.GData.RoleUsingGoodsDataList == null)
        {
            Super.GData.RoleUsingGoodsDataList = new Dictionary<long, GoodsData>();
        }
        Super.GData.RoleUsingGoodsDataList.Clear();
        for (int i = 0; i < Super.GData.OtherRoleData.GoodsDataList.Count; i++)
        {
            if (Super.GData.OtherRoleData.GoodsDataList[i].Using > 0)
            {
                Super.GData.RoleUsingGoodsDataList[Super.GData.OtherRoleData.GoodsDataList[i].Id] = Super.GData.OtherRoleData.GoodsDataList[i];
            }
        }
    }

    /// <summary>
    /// If the window is already open, it is closed first so reopening starts fresh. LoadStaticInfo
    /// runs before OpenForm so that EquipItems and the equipped-item list exist before the refresh
    /// reads them.
    /// </summary>
    public override void Open()
    {
        this.m_bIsFullScreenUI = true;
        if (this.isOpen())
        {
            this.Close();
        }
        base.Open();
        this.LoadUIByPath(UIConst.UI_ACTIVITY_OTHERROLE_PATH);
        this.LoadStaticInfo();
        this.OpenForm();
    }

    /// <summary>
    /// Runs Reset before the base close.
    /// </summary>
    public override void Close()
    {
        this.Reset();
        base.Close();
    }


    /// <summary>
    /// Calls the base first, then binds this window's widgets and handlers.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        this.GetComponenet();
    }

    /// <summary>
    /// Refreshes without checking bSuccess.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        this.RefreshStaticInfo();
    }

    /// <summary>
    /// Identifies this window as the other-role window to the UI system.
    /// </summary>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_OtherRole;
    }

    /// <summary>
    /// Registers the window at the normal full-screen level, matching the flag set in Open.
    /// </summary>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// Stores the data in the static field read by RefreshStaticInfo, so it must be called before
    /// the layout finishes loading.
    /// </summary>
    public void InitData(EquipPropsData equipProps)
    {
        OtherRoleUILogic.equipPropsData = equipProps;
    }
}
