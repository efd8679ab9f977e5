/*
 * Drives the soul-equipment window. It lists the role's owned souls that are not placed in the
 * currently viewed scheme, draws the placed ones onto that scheme's cell grid, and shows the
 * scheme's summed attributes, combo bonuses and element-gated skills. Data comes from
 * Global.Data.roleData and from config rows keyed by ZhanHunID * 100 + StarLvl. Open loads the UI,
 * and OnUILoadFinish builds zhanHunDict before it sets up the viewed scheme, the owned list and
 * the equipped skills, in that order. curScheme, curZhunSchemeData and the static
 * CellContainer.Container are shared state that InitMiddleInfo, ClickLeft and ClickRight keep in
 * step. Placement edits and level upgrades go to the server as colon-separated messages, and
 * LoadZhanHun, UnLoadZhanHun and UpdateZhanHunLevel refresh the view from the scheme data handed
 * to them.
 */
using Server.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;
public class EquipZhanHunUILogic : SelroRel {
    /// <summary>
    /// Set only after OnUILoadFinish finds scheme data, and cleared in Close, so outside code can
    /// test it for null to know whether the window is live.
    /// </summary>
    public static EquipZhanHunUILogic Instance;

    #region 曲线状态改变数值
    /// <summary>
    /// Each constant is the name of a child object, passed to the GetX lookups in
    /// InitializeComponent or in the per-item setup; renaming a prefab node means changing the
    /// matching string here.
    /// </summary>
    private const string StateChangeObject = "StateChangeObject";
    private const string StateChanegTable = "StateChanegTable";
    private const string AttrLabel = "AttrLabel";
    private const string AttrValue = "AttrValue";
    private const string addValue = "addValue";
    private const string SkillEffect = "SkillEffect";
    private const string ZhanHun1 = "ZhanHun1";
    private const string ZhanHun2 = "ZhanHun2";
    #endregion
    #region 战魂升级对话框
    private const string ElememtSprite = "ElememtSprite";
    private const string Texture = "Texture";
    private const string StarLevel = "StarLevel";
    private const string CloseBtn = "CloseBtn";
    private const string UpgradeBtn = "UpgradeBtn";
    private const string Now = "Now";
    private const string Future = "Future";
    private const string CloseBg = "CloseBg";
    private const string NowValue = "NowValue";
    private const string AddValue = "AddValue";
    private const string CostJinBi = "CostJinBi";
    private const string IconTrans = "IconTrans";
    private const string LightEffect = "LightEffect";
    #endregion
    #region 技能信息
    private const string need1 = "need1";
    private const string LockSkill = "LockSkill";
    private const string AlreadEquip = "AlreadEquip";
    private const string need2 = "need2";
    private const string skillName1 = "skillName1";
    private const string skillName2 = "skillName2";
    private const string LockLevel = "LockLevel";
    private const string needNum1 = "needNum1";
    private const string needNum2 = "needNum2";
    private const string SkillTexture = "SkillTexture";
    private const string SkillTexture2 = "SkillTexture2";
    private const string SkillTexture1 = "SkillTexture1";
    private const string n_GraySp1 = "GraySp1";
    private const string n_GraySp2 = "GraySp2";
    #endregion
    #region 战魂装备界面
    private const string ChangeZhanHun = "ChangeZhanHun";
    private const string SaveConfig = "SaveConfig";
    private const string Upgrade = "Upgrade";
    private const string Right = "Right";
    private const string Left = "Left";
    private const string ZhanHunSchemeNo = "ZhanHunSchemeNo";
    private const string GridCover = "GridCover";
    private const string EarthNum = "EarthNum";
    private const string FireNum = "FireNum";
    private const string WaterNum = "WaterNum";
    private const string Scheme1 = "Scheme1";
    private const string Scheme2 = "Scheme2";
    private const string Scheme3 = "Scheme3";
    private const string Scheme4 = "Scheme4";
    private const string CellGrid = "CellGrid";
    private const string n_ZhanHunLevel = "ZhanHunLevel";
    private const string n_CloseDescBtn = "CloseDescBtn";
    private const string n_Grid = "Grid";
    private const string Shape = "Shape";
    private const string Attr = "Attr";
    private const string SkillUse = "SkillUse";
    private const string AllAttrTab = "AllAttrTab";
    private const string FightNum = "FightNum";
    private const string ZhanHun = "ZhanHun";
    private const string SkillAndAttr = "SkillAndAttr";
    private const string ZhanhunItem = "ZhanhunItem";
    private const string SkillItem = "SkillItem";
    private const string ActiveAttrLabel = "ActiveAttrLabel";
    private const string BaseAttrLabel = "BaseAttrLabel";
    private const string UpgradeDlg = "UpgradeDlg";
    private const string AllAttrDesc = "AllAttrDesc";
    private const string Middle = "Middle";
    private const string ZuHeItem = "ZuHeItem";
    private const string ZhanHunAttrTable = "ZhanHunAttrTable";
    private const string BaseAttrTable = "BaseAttrTable";
    private const string ActiveAttrTable = "ActiveAttrTable";
    private const string ZhanHunGrid = "ZhanHunGrid";
    private const string SkillTable = "SkillTable";
    private const string SkillScrollView = "SkillScrollView";
    private const string ZhanHunScrollView = "ZhanHunScrollView";
    private const string AttrScrollView = "AttrScrollView";
    private const string StateChangePanel = "StateChangePanel";
    private const string Scheme_Name_Str = "Scheme{0}";
    #endregion

    /// <summary>
    /// Template row that ShowStateChange clones into m_StateChanegTable, one row per attribute.
    /// </summary>
    private UnityEngine.GameObject m_StateChangeObject;//飘字remd表头
    private UITable m_StateChanegTable;//飘字列表

    //种类-攻/血/命/闪/暴/破/急攻魔免真免   图片
    private static string Shadpe_Str = "Shape_{0}";
    /// <summary>
    /// Filled with a soul config's Picture or PictureXianShi field to give the image path loaded by
    /// ShowNetImage.
    /// </summary>
    public const string ZhanHunURL = "NetImages/GameRes/MU2Images/ZhanHun/{0}";
    /// <summary>
    /// Filled with a skill's MagicIcon by InitSkillList; UpdateEquipSkills builds its icon paths
    /// through PathUtils instead.
    /// </summary>
    public const string SkillIcon_Str = "NetImages/GameRes/Images/Skill/{0}.png";
    private TMButton m_CloseBtn;
    private TMButton m_UpgradeBtn;
    private UISprite m_Now;//等级框
    private UISprite m_Future;//等级框
    private UISprite m_CloseBg;//背景框
    private UILabel m_NowValue;//现有加成
    private UILabel m_AddValue;//增加
    private UILabel m_CostJinBi;//消耗金币
    private UnityEngine.GameObject m_IconTrans;//图标部分
    private TMButton m_ChangeZhanHun;
    private TMButton m_SaveConfig;
    private TMButton m_Upgrade;
    private UISprite m_Right;
    private UISprite m_Left;
    private UISprite m_ZhanHunSchemeNo;//第几套战魂方案
    private UISprite m_GridCover;
    private UILabel m_EarthNum;//持有土元素
    private UILabel m_FireNum;//持有火元素
    private UILabel m_WaterNum;//持有水元素
    /// <summary>
    /// 开启的方案
    /// </summary>
    private UIToggle m_Scheme1;
    private UIToggle m_Scheme2;
    private UIToggle m_Scheme3;
    private UIToggle m_Scheme4;
    /// <summary>
    /// 可以镶嵌的方格
    /// </summary>
    private UnityEngine.GameObject m_CellGrid;
    private UILabel m_ZhanHunLevel;//战魂方案等级
    private TMButton m_CloseDescBtn;//关闭技能属性窗口
    private UnityEngine.GameObject m_Grid;//技能列表

    private UISprite m_Shape;//类型
    private UISprite m_Attr;//属性
    private UISprite m_SkillUse;//技能
    private UISprite m_AllAttrTab;//属性
    private UILabel m_FightNum;//整体战力值
    private UnityEngine.GameObject m_ZhanHun;//全部战魂列表
    private UnityEngine.GameObject m_SkillAndAttr;//技能和属性
    private UnityEngine.GameObject m_ZhanhunItem;//战魂列表元素
    private UnityEngine.GameObject m_SkillItem;//技能元素
    private UnityEngine.GameObject m_ActiveAttrLabel;//激活属性
    private UnityEngine.GameObject m_BaseAttrLabel;//基础属性
    private UnityEngine.GameObject m_UpgradeDlg;//升级对话框
    private UnityEngine.GameObject m_AllAttrDesc;//属性说明
    private UnityEngine.GameObject m_Middle;//战魂装备
    private UnityEngine.GameObject m_ZuHeItem;//组合特性
    private UnityEngine.GameObject m_StateChangePanel;//曲线状态

    private UITable m_ZhanHunAttrTable;//属性列表
    private UITable m_BaseAttrTable;//基础属性列表
    private UITable m_ActiveAttrTable;//激活属性列表（也只是组合属性）
    private UITable m_ZhanHunGrid;//已经开启战魂列表
    private UITable m_SkillTable;//技能列表
    private UIScrollView m_SkillScrollView;
    private UIScrollView m_ZhanHunScrollView;
    private UIScrollView m_AttrScrollView;

    private UIPopupList mAttrPopupList;
    private UIPopupList mShapePopupList;
    /// <summary>
    /// 星星光效
    /// </summary>
    private TweenAlpha lightEffectTween;
    /// <summary>
    /// 当前显示的魂石方案
    /// </summary>
    private Server.Data.ZhanHunSchemeData curZhunSchemeData;
    /// <summary>
    /// 技能需要列表
    /// </summary>
    private List<int> skillIDList = new List<int>();
    /// <summary>
    /// 方案toggle列表
    /// </summary>
    private List<UIToggle> toggleList;
    /// <summary>
    /// 当前查看的方案
    /// </summary>
    public int curScheme = 1;
    /// <summary>
    /// x position of the cell grid when scheme 1 is shown, captured in InitializeComponent before
    /// any scheme shift; scheme n sits at cellGridBaseX - (n - 1) * 282.
    /// </summary>
    private float cellGridBaseX;
    /// <summary>
    /// 属性的类型Dictionary
    /// </summary>
    private Dictionary<int, string> ZhanHunTypeStrDict = new Dictionary<int, string>();
    /// <summary>
    /// 形状的类型Dictionary
    /// </summary>
    private Dictionary<int, string> ShapeStrDict = new Dictionary<int, string>();
    /// <summary>
    /// 战魂数据
    /// </summary>
    private DictionaryView<int, Server.Data.ZhanHunData> zhanHunDict;
    /// <summary>
    /// 页签列表
    /// </summary>
    private UISprite[] TabArr = new UISprite[2];

    /// <summary>
    /// Fills both filter dictionaries with localized labels; the popup lists' values must equal
    /// these strings, because the filters match on text rather than on an index.
    /// </summary>
    public EquipZhanHunUILogic() {
        ZhanHunTypeStrDict.Add(0, Localization.Get("STR_Common_All"));
        ZhanHunTypeStrDict.Add(1, Localization.Get("STR_DI6989"));
        ZhanHunTypeStrDict.Add(2, Localization.Get("STR_SHUI6990"));
        ZhanHunTypeStrDict.Add(3, Localization.Get("STR_HUO6991"));

        ShapeStrDict.Add(0, Localization.Get("STR_Common_All"));
        ShapeStrDict.Add(1, Localization.Get("STR_YIGE6995"));
        ShapeStrDict.Add(2, Localization.Get("STR_ERGE6996"));
        ShapeStrDict.Add(3, Localization.Get("STR_SANGE6997"));
        ShapeStrDict.Add(4, Localization.Get("STR_SIGE6998"));
        ShapeStrDict.Add(5, Localization.Get("STR_WUGE6999"));
        ShapeStrDict.Add(6, Localization.Get("STR_LIUGE7000"));
        ShapeStrDict.Add(7, Localization.Get("STR_QIGE7001"));
    }

    /// <summary>
    /// 获取本窗口  UIWinowsType信息
    /// </summary>
    public override E_UIWindows_Type UIWinowsType() {
        return E_UIWindows_Type.E_UIWindows_EquipZhanHun;
    }

    /// <summary>
    /// Fetches widgets by name, wires every button and popup handler, and parses the occupation
    /// skill list. Parents such as m_Middle, m_StateChangePanel and m_UpgradeDlg are fetched before
    /// the lookups scoped to them. It is called before OnUILoadFinish, which relies on these
    /// fields.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess) {
        base.InitializeComponent(bSuccess);

        m_CloseDescBtn = GetTMButton(n_CloseDescBtn);
        m_Grid = GetGameObject(n_Grid);
        m_Shape = GetSprite(Shape);
        m_Attr = GetSprite(Attr);
        m_SkillUse = GetSprite(SkillUse);
        m_AllAttrTab = GetSprite(AllAttrTab);
        m_FightNum = GetLabel(FightNum);
        m_ZhanHun = GetGameObject(ZhanHun);
        m_SkillAndAttr = GetGameObject(SkillAndAttr);
        m_ZhanhunItem = GetGameObject(ZhanhunItem);
        m_SkillItem = GetGameObject(SkillItem);
        m_ActiveAttrLabel = GetGameObject(ActiveAttrLabel);
        m_BaseAttrLabel = GetGameObject(BaseAttrLabel);
        m_UpgradeDlg = GetGameObject(UpgradeDlg);
        m_AllAttrDesc = GetGameObject(AllAttrDesc);
        m_Middle = GetGameObject(Middle);
        m_ZuHeItem = GetGameObject(ZuHeItem);
        m_ZhanHunAttrTable = GetTable(ZhanHunAttrTable);
        m_BaseAttrTable = GetTable(BaseAttrTable);
        m_ActiveAttrTable = GetTable(ActiveAttrTable);
        m_ZhanHunGrid = GetTable(ZhanHunGrid);
        m_SkillTable = GetTable(SkillTable);
        m_SkillScrollView = GetUIScrollView(SkillScrollView);
        m_ZhanHunScrollView = GetUIScrollView(ZhanHunScrollView);
        m_AttrScrollView = GetUIScrollView(AttrScrollView);
        m_StateChangePanel = GetGameObject(StateChangePanel);

        m_ChangeZhanHun = GetTMButton(ChangeZhanHun, m_Middle);
        m_SaveConfig = GetTMButton(SaveConfig, m_Middle);
        m_Upgrade = GetTMButton(Upgrade, m_Middle);
        m_Right = GetSprite(Right, m_Middle);
        m_Left = GetSprite(Left, m_Middle);
        m_ZhanHunSchemeNo = GetSprite(ZhanHunSchemeNo, m_Middle);
        m_EarthNum = GetLabel(EarthNum, m_Middle);
        m_FireNum = GetLabel(FireNum, m_Middle);
        m_WaterNum = GetLabel(WaterNum, m_Middle);

        m_Scheme1 = GetToggle(Scheme1, m_Middle);
        m_Scheme2 = GetToggle(Scheme2, m_Middle);
        m_Scheme3 = GetToggle(Scheme3, m_Middle);
        m_Scheme4 = GetToggle(Scheme4, m_Middle);

        m_CellGrid = GetGameObject(CellGrid, m_Middle);
        cellGridBaseX = m_CellGrid.transform.localPosition.x;
        m_GridCover = GetSprite(GridCover, m_Middle);
        m_ZhanHunLevel = GetLabel(n_ZhanHunLevel, m_Middle);

        m_StateChangeObject = GetGameObject(StateChangeObject, m_StateChangePanel);
        m_StateChanegTable = GetTable(StateChanegTable, m_StateChangePanel);
        //战魂升级part
        m_CloseBtn = GetTMButton(CloseBtn, m_UpgradeDlg);
        m_UpgradeBtn = GetTMButton(UpgradeBtn, m_UpgradeDlg);
        m_Now = GetSprite(Now, m_UpgradeDlg);
        m_Future = GetSprite(Future, m_UpgradeDlg);
        m_CloseBg = GetSprite(CloseBg, m_UpgradeDlg);
        m_NowValue = GetLabel(NowValue, m_UpgradeDlg);
        m_AddValue = GetLabel(AddValue, m_UpgradeDlg);
        m_CostJinBi = GetLabel(CostJinBi, m_UpgradeDlg);
        m_IconTrans = GetGameObject(IconTrans, m_UpgradeDlg);
        lightEffectTween = GetGameObject(LightEffect).GetComponent<TweenAlpha>();
        lightEffectTween.AddOnFinished(() => {
            lightEffectTween.GetComponent<UIWidget>().alpha = 0;
        });
        mAttrPopupList = m_Attr.GetComponent<UIPopupList>();
        EventDelegate.Add(mAttrPopupList.onChange, OnAttrFilterChange);

        mShapePopupList = m_Shape.GetComponent<UIPopupList>();
        EventDelegate.Add(mShapePopupList.onChange, OnShapeFilterChange);
        m_Upgrade.MouseLeftButtonUp = (go) => {
            ShowZhanHunSchemeInfo();
        };
        m_CloseBtn.MouseLeftButtonUp = (go) => {
            m_UpgradeDlg.SetActive(false);
        };
        UIEventListener.Get(m_CloseBg.gameObject).onClick = (obj) => {
            m_UpgradeDlg.SetActive(false);
        };
        m_UpgradeBtn.MouseLeftButtonUp = (go) => {
            SendUpgradeZhanHunSchemeMsg();
        };
        m_ChangeZhanHun.MouseLeftButtonUp = (go) => {
            m_SkillAndAttr.SetActive(true);
            ClickAllAttrTab(m_AllAttrTab.gameObject);
        };

        m_SaveConfig.MouseLeftButtonUp = (go) => {
            m_ZhanHun.gameObject.SetActive(false);
            m_SkillAndAttr.gameObject.SetActive(true);
            m_SaveConfig.gameObject.SetActive(false);
            m_ChangeZhanHun.gameObject.SetActive(true);
            m_Upgrade.gameObject.SetActive(true);
            m_GridCover.gameObject.SetActive(true);
            ClickSkillTab(m_SkillUse.gameObject);
        };

        UIEventListener.Get(m_Left.gameObject).onClick = ClickLeft;
        UIEventListener.Get(m_Right.gameObject).onClick = ClickRight;
        m_CellGrid.GetComponent<TweenPosition>().AddOnFinished(ShowZhanHunShape);
        //加载技能List
        string skillIDListStr = ConfigSystemParam.GetSystemParamByName("OccupationSkill");
        string[] skillIDArr = skillIDListStr.Split('|');
        skillIDListStr = skillIDArr[Global.Data.roleData.Occupation];
        skillIDArr = skillIDListStr.Split(',');
        for (int i = 0; i < skillIDArr.Length; i++) {
            skillIDList.Add(Int32.Parse(skillIDArr[i]));
        }
        m_CloseDescBtn.MouseLeftButtonUp = (o) => {
            m_SkillAndAttr.SetActive(false);
        };

        UISprite closeSprite = GetSprite("CloseSprite", m_StateChangePanel);
        if (null != closeSprite) {
            UIEventListener.Get(closeSprite.gameObject).onClick = (obj) => {
                m_StateChangePanel.SetActive(false);
            };
        }
    }

    /// <summary>
    /// Closes an already open instance first, so the UI is reloaded and OnUILoadFinish runs again
    /// on fresh role data.
    /// </summary>
    public override void Open() {
        if (isOpen()) {
            Close();
        }
        base.Open();
        m_bIsFullScreenUI = true;
        LoadUIByPath(UIConst.UI_EquipZhanHun_Path);
        OpenForm();
    }

    /// <summary>
    /// Runs after the UI loads. When the role has no schemes it returns after the tab setup, so
    /// Instance stays null and the middle panel, list and skills are left unset.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess) {
        toggleList = new List<UIToggle>(m_Middle.GetComponent<TMUIModulePanel>().m_allUIToggle);
        zhanHunDict = new DictionaryView<int, Server.Data.ZhanHunData>();
        if (Global.Data.roleData.ZhanHunDataList != null) {
            for (int i = 0; i < Global.Data.roleData.ZhanHunDataList.Count; i++) {
                // A later entry with the same ZhanHunID overwrites an earlier one.
                zhanHunDict[Global.Data.roleData.ZhanHunDataList[i].ZhanHunID] = Global.Data.roleData.ZhanHunDataList[i];
            }
        }
        Super.ParseMainQuickKeys(Global.Data.roleData.MainQuickBarKeys, false);
        ProcessTab();
        //处理装备战魂界面
        if (Global.Data.roleData.ZhanHunSchemes == null) {
            return;
        }
        // Must run before InitZhanHunList, because it sets curZhunSchemeData, which that list uses
        // to skip souls already placed.
        InitMiddleInfo(Global.Data.roleData.ZhanHunSchemeID);
        Instance = this;
        m_GridCover.gameObject.SetActive(false);
        InitZhanHunList();

        UpdateEquipSkills();
    }

    /// <summary>
    /// Also closes the skill tips and soul tips windows this window may have opened, so they do not
    /// stay on screen alone.
    /// </summary>
    public override void Close() {
        base.Close();
        Instance = null;
        SkillTipsUILogic skillTip = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_SkillTips) as SkillTipsUILogic;
        if (skillTip != null) {
            if (skillTip.isOpen()) {
                skillTip.Close();
            }
        }
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_ZhanHunTips, false, false, true, true);
    }
    /// <summary>
    /// 进行列表初始化
    /// </summary>
    public void InitZhanHunList() {
        // Rebuilds the owned-soul list from scratch; without role souls or a current scheme it is
        // left empty.
        m_ZhanHunGrid.Clear();
        List<Server.Data.ZhanHunData> roleZhanHun = Global.Data.roleData.ZhanHunDataList;
        // 已开启战魂如果为空，返回
        if ((null == roleZhanHun) || (null == curZhunSchemeData)) {
            return;
        }
        for (int i = 0; i < roleZhanHun.Count; i++) {
            // Souls already placed in the viewed scheme are left out, since Items is checked by
            // ZhanHunID.
            if (curZhunSchemeData.Items.ContainsKey(roleZhanHun[i].ZhanHunID)) {
                continue;
            }
            AddZhanHunItem(roleZhanHun[i]);
        }
        m_ZhanHunGrid.Reposition();
        m_ZhanHunScrollView.ResetPosition();
    }
    /// <summary>
    /// 基础属性过滤
    /// </summary>
    /// <param name="isAll"></param>
    private void ProcessAttrFilter(bool isAll = true) {
        List<Transform> itemList = new List<Transform>();
        for (int i = 0; i < m_ZhanHunGrid.transform.childCount; i++) {
            itemList.Add(m_ZhanHunGrid.transform.GetChild(i));
        }
        if (mAttrPopupList.value == ZhanHunTypeStrDict[0]) {
            //全部  
            mAttrPopupList.transform.GetChild(0).GetComponent<UILabel>().text = Localization.Get("STR_Attribute");
            for (int i = 0; i < itemList.Count; i++) {
                if (itemList[i].gameObject.activeSelf || isAll) {
                    itemList[i].gameObject.SetActive(true);
                }
            }
        } else if (mAttrPopupList.value == ZhanHunTypeStrDict[1]) {
            //土
            mAttrPopupList.transform.GetChild(0).GetComponent<UILabel>().text = mAttrPopupList.value;
            for (int i = 0; i < itemList.Count; i++) {
                if (itemList[i].gameObject.activeSelf || isAll) {
                    int zhanHunID = Int32.Parse(itemList[i].gameObject.name);

                    SetZhanHunItemState(itemList[i], zhanHunDict[zhanHunID], ZhanHunType.Land);
                }
            }
        } else if (mAttrPopupList.value == ZhanHunTypeStrDict[3]) {
            //火 
            mAttrPopupList.transform.GetChild(0).GetComponent<UILabel>().text = mAttrPopupList.value;
            for (int i = 0; i < itemList.Count; i++) {
                if (itemList[i].gameObject.activeSelf || isAll) {
                    int zhanHunID = Int32.Parse(itemList[i].gameObject.name);

                    SetZhanHunItemState(itemList[i], zhanHunDict[zhanHunID], ZhanHunType.Fire);
                }
            }
        } else if (mAttrPopupList.value == ZhanHunTypeStrDict[2]) {
            mAttrPopupList.transform.GetChild(0).GetComponent<UILabel>().text = mAttrPopupList.value;
            //水
            for (int i = 0; i < itemList.Count; i++) {
                if (itemList[i].gameObject.activeSelf || isAll) {
                    int zhanHunID = Int32.Parse(itemList[i].gameObject.name);

                    SetZhanHunItemState(itemList[i], zhanHunDict[zhanHunID], ZhanHunType.Water);
                }
            }
        }
    }

    /// <summary>
    /// 形状属性过滤，在基础属性过滤后进行
    /// </summary>
    /// <param name="isAll"></param>
    private void ProcessShapeFilter(bool isAll = true) {
        if (mShapePopupList.value == ShapeStrDict[0]) { 
            //全部
            mShapePopupList.transform.GetChild(0).GetComponent<UILabel>().text = Localization.Get("STR_XINGZHUANG7002");
            for (int i = 0; i < m_ZhanHunGrid.transform.childCount; i++) {
                GameObject item = m_ZhanHunGrid.transform.GetChild(i).gameObject;
                if (item.activeSelf || isAll) {
                    item.gameObject.SetActive(true);
                }
            }            
        } else {
            mShapePopupList.transform.GetChild(0).GetComponent<UILabel>().text = mShapePopupList.value;
            //1格，2格。。。
            var enumerator = ShapeStrDict.GetEnumerator();
            int key = -1;
            while (enumerator.MoveNext()) {
                if (enumerator.Current.Value == mShapePopupList.value) {
                    key = enumerator.Current.Key;
                    break;
                }
            }
            if (key != -1) {
                for (int i = 0; i < m_ZhanHunGrid.transform.childCount; i++) {
                    int zhanHunID = Int32.Parse(m_ZhanHunGrid.transform.GetChild(i).gameObject.name);

                    // Turns the item id into a config row id; for example soul 12 at star level 3
                    // gives 1203.
                    zhanHunID = zhanHunDict[zhanHunID].ZhanHunID * 100 + zhanHunDict[zhanHunID].StarLvl;

                    ZhanHunVO zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(zhanHunID);
                    ZhanHunShapeVO shapeVO = ConfigVO<ZhanHunShapeVO>.Instance.GetData(zhanHunVO.Shape);
                    // Items whose shape row is missing keep their current visibility.
                    if (shapeVO == null) {
                        continue;
                    }
                    if (m_ZhanHunGrid.transform.GetChild(i).gameObject.activeSelf || isAll) {
                        if (shapeVO.PosArr.Length == key) {
                            m_ZhanHunGrid.transform.GetChild(i).gameObject.SetActive(true);
                        } else {
                            m_ZhanHunGrid.transform.GetChild(i).gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 形状过滤
    /// </summary>
    private void OnShapeFilterChange() {
        if (mShapePopupList != null) {
            ProcessAttrFilter(true);
            ProcessShapeFilter(false);
            m_ZhanHunGrid.Reposition();
            m_ZhanHunScrollView.ResetPosition();
        }
    }
    /// <summary>
    /// 添加战魂Item
    /// </summary>
    /// <param name="data"></param>
    private void AddZhanHunItem(Server.Data.ZhanHunData data) {
        ZhanHunVO zhanHunVO = null;
        ZhanHunShapeVO shapeVO = null;
        GameObject zhanHunItem = NGUITools.AddChild(m_ZhanHunGrid.gameObject, m_ZhanhunItem);
        UIEventListener.Get(zhanHunItem).onClick = ClickZhanHun;
        zhanHunItem.name = data.ZhanHunID.ToString();
        zhanHunItem.SetActive(true);
        zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(data.ZhanHunID * 100 + data.StarLvl);

        shapeVO = ConfigVO<ZhanHunShapeVO>.Instance.GetData(zhanHunVO.Shape);

        zhanHunItem.GetComponent<CellDrag>().ZhanHunID = data.ZhanHunID;
        //logo
        GetUITexture(Texture, zhanHunItem).GetComponent<ShowNetImage>().URL = string.Format(ZhanHunURL, zhanHunVO.Picture);
        //星级
        UISlider starLevelSlider = GetSlider(StarLevel, zhanHunItem);
        // Stars come in groups of five, shown as background and foreground sprites plus a fill
        // fraction. Star level 7 gives group 1, background sprite 1, foreground sprite 2 and a
        // fill of 0.4. Level 15 or above forces a full slider.
        int starGroup = data.StarLvl / 5;

        if (starLevelSlider != null) { 
            //设置背景星星
            starLevelSlider.backgroundWidget.GetComponent<UISprite>().spriteName = ZhanHunBookUILogoc.StarSpriteName[Mathf.Max(0, starGroup)];
            //设置前景星星
            starLevelSlider.foregroundWidget.GetComponent<UISprite>().spriteName = ZhanHunBookUILogoc.StarSpriteName[Mathf.Min(ZhanHunBookUILogoc.StarSpriteName.Length - 1, starGroup + 1)];

            if (data.StarLvl >= 15) {
                starLevelSlider.value = 1;
            } else {
                starLevelSlider.value = (data.StarLvl % 5) / 5f;
            }
        }
        //屬性圖像
        GetSprite(ElememtSprite, zhanHunItem).spriteName = GetYuanSuImg(zhanHunVO.Partial);
        //行狀圖像
        GetSprite("SelectShapeTag", zhanHunItem).spriteName = shapeVO.ShapeTag;
    }
    /// <summary>
    /// 点击战魂
    /// </summary>
    private void ClickZhanHun(GameObject go) {
        // The item name is the ZhanHunID set in AddZhanHunItem.
        int zhanHunID = Int32.Parse(go.name);
        Server.Data.ZhanHunData data = zhanHunDict[zhanHunID];
        // Opens the tips window first when needed, because ShowSkillTips is called on its static
        // Instance straight after.
        if (ZhanHunTipsUILogic.Instance == null || !ZhanHunTipsUILogic.Instance.isOpen()) {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ZhanHunTips, true, false, true, true);
        }
        ZhanHunVO zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(data.ZhanHunID * 100 + data.StarLvl);
        ZhanHunTipsUILogic.Instance.ShowSkillTips(zhanHunVO, data);
    }

    /// <summary>
    /// Takes the updated scheme after a soul has been placed. It removes that soul's list entry,
    /// shows the summed attributes and the gain panel, re-applies the filters, then refreshes the
    /// element counts. Counts are indexed by casting ZhanHunType, so PartialNums must be long
    /// enough for every type.
    /// </summary>
    public void LoadZhanHun(int zhanHunID, Server.Data.ZhanHunSchemeData data) {
        curZhunSchemeData = data;

        //删除战魂列表
        Transform destroyObj = null;
        for (int i = 0; i < m_ZhanHunGrid.transform.childCount; i++) {
            destroyObj = m_ZhanHunGrid.transform.GetChild(i);
            if (Int32.Parse(destroyObj.name) == zhanHunID) {
                break;
            }
        }
        if (destroyObj != null) {
            DestroyObject(destroyObj.gameObject);
            // The list is laid out again one step later through ResortZhanHun, so the destroyed
            // entry, which Unity removes only at the end of the frame, is no longer counted.
            StartCoroutine(ResortZhanHun(), "EquipZhanHunUILogic.ResortZhanHun", false);
            ShowAttribute();
            ShowStateChange(zhanHunID, true);
        }

        ProcessAttrFilter(true);
        ProcessShapeFilter(false);
        m_WaterNum.text = "X " + this.curZhunSchemeData.PartialNums[(int)ZhanHunType.Water];
        m_FireNum.text = "X " + this.curZhunSchemeData.PartialNums[(int)ZhanHunType.Fire];
        m_EarthNum.text = "X " + this.curZhunSchemeData.PartialNums[(int)ZhanHunType.Land];
    }

    /// <summary>
    /// Yields once before laying out, so destroyed children are gone when Reposition and
    /// ResetPosition run.
    /// </summary>
    private IEnumerator ResortZhanHun() {
        yield return 1;
        m_ZhanHunGrid.Reposition();
        m_ZhanHunScrollView.ResetPosition();
    }

    /// <summary>
    /// Fills the floating panel with each attribute of the soul at its current star level, using
    /// the up arrow sprite for additions and the other one for removals. It returns without showing
    /// anything when the soul is not owned.
    /// </summary>
    private void ShowStateChange(int zhanHunId, bool isAdd) {
        Server.Data.ZhanHunData curZhanHun;
        if (!zhanHunDict.TryGetValue(zhanHunId, out curZhanHun)) {
            return;
        }
        this.m_StateChangePanel.SetActive(true);
        this.m_StateChanegTable.Clear();

        ZhanHunVO zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(zhanHunId * 100 + curZhanHun.StarLvl);
        ParseAttribute parseAttr = new ParseAttribute(zhanHunVO.Property);    
        var enumerator = parseAttr.GetAttrList().GetEnumerator();
        while (enumerator.MoveNext()) {
            GameObject item = NGUITools.AddChild(this.m_StateChanegTable.gameObject, this.m_StateChangeObject);
            item.SetActive(true);
            item.GetComponent<UILabel>().text = UIConst.ATTRDICT[enumerator.Current.Key];
            GetLabel(AttrValue, item).text = enumerator.Current.Value;
            GetSprite("SpriteState", item).spriteName = isAdd ? "TiShengJianTou_01" : "TiShengJianTou_02";
        }
        this.m_StateChanegTable.Reposition();
    }

    /// <summary>
    /// Shows the dialog for upgrading the scheme level. Without a config row for level + 1 it
    /// treats the level as the maximum, shows a hint and hides the dialog. PropertyUp is shown
    /// times 100, so a current 0.05 reads "5%" and the gap to the next row is shown the same way.
    /// The goods icon and gold cost come from the current level's row.
    /// </summary>
    private void ShowZhanHunSchemeInfo() {
        ZhanHunSchemeVO nowInfo = ConfigVO<ZhanHunSchemeVO>.Instance.GetData(Global.Data.roleData.ZhanHunSchemeLvl + 1);
        if (nowInfo == null) {
            Super.HintMainText(Localization.Get("STR_YIDADAOZUIDADENG2496"));
            m_UpgradeDlg.gameObject.SetActive(false);
            return;
        }
        ZhanHunSchemeVO beginInfo = ConfigVO<ZhanHunSchemeVO>.Instance.GetData((int)Global.Data.roleData.ZhanHunSchemeLvl);
        m_UpgradeDlg.gameObject.SetActive(true);


        m_NowValue.text = (beginInfo.PropertyUp * 100) + "%";
        m_AddValue.text = ((nowInfo.PropertyUp - beginInfo.PropertyUp) * 100) + "%";

        // The previous goods icon is destroyed before a new one is parented, so repeated opens do
        // not stack icons.
        NGUITools.DestroyGameObjectChild(m_IconTrans);
        var goodsData = new Server.Data.GoodsData();
        goodsData.GoodsID = beginInfo.GoodsID;

        GoodIcon gi = TMUITool.NEW<GoodIcon>(string.Empty);
        gi.goodsData = goodsData;
        gi.NeedGoodsCount = beginInfo.GoodsNum;
        gi.SetIconParent(this.m_IconTrans.transform);
        gi.OnMouseButtonUp = ev => {
            TMTools.ShowTip(null, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, gi.goodsData, true, null, true, true);
        };
        m_CostJinBi.text = beginInfo.CostGold.ToString();
    }

    /// <summary>
    /// Called after a level upgrade. It refreshes the open dialog and level label, replays the star
    /// flash, and opens the grade-up window with the old and new level; at level 5 the window shows
    /// Lv4 and Lv5.
    /// </summary>
    public void UpdateZhanHunLevel() {
        ShowZhanHunSchemeInfo();
        this.m_ZhanHunLevel.text = string.Format("Lv{0}", Global.Data.roleData.ZhanHunSchemeLvl);
        //播放升级星星光效
        this.lightEffectTween.ResetToBeginning();
        this.lightEffectTween.PlayForward();
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_GrapeUpSuccess, true, false, false, true);
        GradeUpSuccessLogic logoc = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GrapeUpSuccess) as GradeUpSuccessLogic;
        if (logoc != null) {
            int attrLevel = Global.Data.roleData.ZhanHunSchemeLvl;
            logoc.ShowData(string.Empty, new DictionaryView<int, GradeUpData>()
                               {
                                   {1, new GradeUpData(1,"等级：Lv"+(attrLevel-1),"Lv"+attrLevel,string.Empty)}
                               });
        }
    }

    /// <summary>
    /// Takes the updated scheme after a soul has been removed. It re-adds that soul's list entry
    /// and runs both filters over all items, so the new entry obeys the current filter choices,
    /// then shows the loss panel and refreshes the element counts.
    /// </summary>
    public void UnLoadZhanHun(int zhanHunID, Server.Data.ZhanHunSchemeData schemeData) {
        this.curZhunSchemeData = schemeData;
        Server.Data.ZhanHunData data = zhanHunDict[zhanHunID];
        AddZhanHunItem(data);
        ProcessAttrFilter(true);
        ProcessShapeFilter(false);
        m_ZhanHunGrid.Reposition();
        m_ZhanHunScrollView.ResetPosition();
        ShowStateChange(zhanHunID, false);
        m_WaterNum.text = "X " + this.curZhunSchemeData.PartialNums[(int)ZhanHunType.Water];
        m_FireNum.text = "X " + this.curZhunSchemeData.PartialNums[(int)ZhanHunType.Fire];
        m_EarthNum.text = "X " + this.curZhunSchemeData.PartialNums[(int)ZhanHunType.Land];
    }

    /// <summary>
    /// Waits one step, then re-applies both filters and lays out the list again.
    /// </summary>
    private IEnumerator ReSort() {
        yield return 1;
        ProcessAttrFilter(true);
        ProcessShapeFilter(false);
        m_ZhanHunGrid.Reposition();
        m_ZhanHunScrollView.ResetPosition();
    }

    private void InitZhanHunTab() {
    }

    /// <summary>
    /// Adds combo rows to the active attribute table for every combo whose Partner list contains
    /// zhanHunID. Partners fill rows two at a time, so [a, b, c] gives rows (a, b) and (c).
    /// Pictures use each partner's star-1 row (id * 100 + 1), and the second picture is set only
    /// when the first texture exists.
    /// </summary>
    private void AddZhanHunZuHe(int zhanHunID) {
        var enumerator = ConfigVO<ZhanHunZeHeVO>.Instance.GetData().GetEnumerator();
        ListView<ZhanHunZeHeVO> zuHeList = new ListView<ZhanHunZeHeVO>();
        while (enumerator.MoveNext()) {
            for (int i = 0; i < enumerator.Current.Value.Partner.Count; i++) {
                if (enumerator.Current.Value.Partner[i] == zhanHunID) {
                    zuHeList.Add(enumerator.Current.Value);
                    break;
                }
            }
        }
        for (int i = 0; i < zuHeList.Count; i++) {
            for (int k = 0; k < zuHeList[i].Partner.Count; k++) {
                GameObject zuHeItem = NGUITools.AddChild(this.m_ActiveAttrTable.gameObject, this.m_ZuHeItem.gameObject);
                zuHeItem.SetActive(true);
                zuHeItem.name = zuHeList[i].ID.ToString();

                ZhanHunVO zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(zuHeList[i].Partner[k] * 100 + 1);
                ZhanHunShapeVO shapeVO = ConfigVO<ZhanHunShapeVO>.Instance.GetData(zhanHunVO.Shape);

                UITexture uiTex = GetUITexture(ZhanHun1, zuHeItem);
                if (uiTex != null) {
                    uiTex.GetComponent<ShowNetImage>().URL = string.Format(ZhanHunURL, zhanHunVO.Picture);
                }
                GetLabel(SkillEffect, zuHeItem).text = zuHeList[i].Skill;
                if (zuHeList[i].Partner.Count > k + 1) {
                    // Advancing k here consumes the paired partner, so the outer loop's own k++
                    // moves to the next pair.
                    k++;
                    zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(zuHeList[i].Partner[k] * 100 + 1);
                    shapeVO = ConfigVO<ZhanHunShapeVO>.Instance.GetData(zhanHunVO.Shape);
                    if (uiTex != null) {
                        uiTex = GetUITexture(ZhanHun2, zuHeItem);
                        if (uiTex != null) {
                            uiTex.GetComponent<ShowNetImage>().URL = string.Format(ZhanHunURL, zhanHunVO.Picture);
                        }
                    }
                }
            }
        }
        if (zuHeList.Count > 0) {
            m_ActiveAttrTable.Reposition();
        }
    }

    /// <summary>
    /// The reverse of OnShapeFilterChange: shape over all items first, then attribute on the
    /// survivors, again giving the intersection.
    /// </summary>
    private void OnAttrFilterChange() {
        if (mAttrPopupList != null) {
            ProcessShapeFilter(true);
            ProcessAttrFilter(false);
            m_ZhanHunGrid.Reposition();
            m_ZhanHunScrollView.ResetPosition();
        }
    }

    /// <summary>
    /// Shows the item only when the element in its current star-level config equals type.
    /// </summary>
    private void SetZhanHunItemState(Transform trans, Server.Data.ZhanHunData data, ZhanHunType type) {
        ZhanHunVO zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(data.ZhanHunID * 100 + data.StarLvl);

        if (zhanHunVO.Partial == type) {
            trans.gameObject.SetActive(true);
        } else {
            trans.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 初始化装配战魂的Panel
    /// </summary>
    /// <param name="schemeID"></param>
    private void InitMiddleInfo(int schemeID) {
        m_ZhanHunLevel.text = string.Format("Lv{0}", Global.Data.roleData.ZhanHunSchemeLvl);
        //设置可以装配战魂的方格
        CellContainer.Container = m_CellGrid.transform.GetChild(schemeID - 1).GetComponent<CellContainer>();
        curScheme = schemeID;
        m_ZhanHunSchemeNo.spriteName = string.Format("ZhanHunShuZi{0}", curScheme);

        curZhunSchemeData = Global.Data.roleData.ZhanHunSchemes[schemeID];
        // The left arrow is only hidden here; MoveZhanHunCell is what shows it again.
        if (curScheme <= 1) {
            m_Left.gameObject.SetActive(false);
        }
        m_Right.gameObject.SetActive(Global.Data.roleData.ZhanHunSchemes.Count > 1);

        m_WaterNum.text = "X " + this.curZhunSchemeData.PartialNums[(int)ZhanHunType.Water];
        m_FireNum.text = "X " + this.curZhunSchemeData.PartialNums[(int)ZhanHunType.Fire];
        m_EarthNum.text = "X " + this.curZhunSchemeData.PartialNums[(int)ZhanHunType.Land];
        toggleList[schemeID - 1].value = true;
        ShowZhanHunShape();
        // Snaps the grid so the chosen scheme is in view; scheme 3 sits at cellGridBaseX - 564.
        // Setting from and to to that spot keeps a replay of the tween from moving it.
        m_CellGrid.transform.localPosition = new Vector3(cellGridBaseX - (curScheme - 1) * 282, m_CellGrid.transform.localPosition.y, m_CellGrid.transform.localPosition.z);
        TweenPosition tweenP = m_CellGrid.GetComponent<TweenPosition>();
        tweenP.from = m_CellGrid.transform.localPosition;
        tweenP.to = m_CellGrid.transform.localPosition;
        
        //显示战魂技能
        ClickSkillTab(m_SkillUse.gameObject);
    }

    /// <summary>
    /// 选择左边的方案
    /// </summary>
    private void ClickLeft(GameObject go) {
        curScheme--;
        if (!Global.Data.roleData.ZhanHunSchemes.ContainsKey(curScheme)) {
            curScheme++;
            return;
        }
        MoveZhanHunCell();
        TweenPosition tween = m_CellGrid.GetComponent<TweenPosition>();
        // MoveZhanHunCell has already snapped the grid to the target. The tween then starts 282 to
        // the left of it, where the grid stood for the next higher scheme, and slides back,
        // calling ShowZhanHunShape when done. Going from scheme 2 to 1 slides from cellGridBaseX -
        // 282 to cellGridBaseX.
        tween.transform.localPosition = tween.to;
        tween.from = new Vector3(m_CellGrid.transform.localPosition.x - 282, m_CellGrid.transform.localPosition.y, m_CellGrid.transform.localPosition.z);
        tween.to = m_CellGrid.transform.localPosition;

        tween.ResetToBeginning();
        tween.PlayForward();
    }

    /// <summary>
    /// 选择右边方案
    /// </summary>
    private void ClickRight(GameObject go) {
        curScheme++;
        if (!Global.Data.roleData.ZhanHunSchemes.ContainsKey(curScheme)) {
            curScheme--;
            return;
        }
        MoveZhanHunCell();
        TweenPosition tween = m_CellGrid.GetComponent<TweenPosition>();
        tween.transform.localPosition = tween.to;
        tween.from = new Vector3(m_CellGrid.transform.localPosition.x + 282, m_CellGrid.transform.localPosition.y, m_CellGrid.transform.localPosition.z);
        tween.to = m_CellGrid.transform.localPosition;

        tween.ResetToBeginning();
        tween.PlayForward();
    }

    /// <summary>
    /// Switches all state to curScheme: arrows, sprite, scheme data and container, whose old
    /// contents are cleared first. It then runs InitMiddleInfo, the owned list and the equipped
    /// skills. The right arrow assumes scheme keys run from 1 to Count.
    /// </summary>
    private void MoveZhanHunCell() {
        m_ZhanHunSchemeNo.spriteName = string.Format("ZhanHunShuZi{0}", curScheme);
        m_Left.gameObject.SetActive(curScheme > 1 && Global.Data.roleData.ZhanHunSchemes.Count > 1);
        m_Right.gameObject.SetActive(curScheme < Global.Data.roleData.ZhanHunSchemes.Count && Global.Data.roleData.ZhanHunSchemes.Count > 1);
        curZhunSchemeData = Global.Data.roleData.ZhanHunSchemes[curScheme];
        CellContainer.Container.Clear();
        CellContainer.Container = m_CellGrid.transform.GetChild(curScheme - 1).GetComponent<CellContainer>();
        toggleList[curScheme - 1].value = true;
        InitMiddleInfo(curScheme);
        InitZhanHunList();
        UpdateEquipSkills();
    }

    /// <summary>
    /// Clears the current container and places one shape prefab per scheme item at cell (X, Y),
    /// loaded from Resources by the shape config's Prefab name. Every placed soul must be in
    /// zhanHunDict, and each X, Y must index cellTable.
    /// </summary>
    private void ShowZhanHunShape() {
        CellContainer.Container.Clear();
        var enumerator = curZhunSchemeData.Items.GetEnumerator();
        Server.Data.ZhanHunSchemeItem item = null;
        Cell cell = null;
        ZhanHunVO zhanHunVO = null;
        while (enumerator.MoveNext()) {
            item = enumerator.Current.Value;
            cell = CellContainer.Container.cellTable[(int)item.X, (int)item.Y];
            zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(item.ZhanHunID * 100 + zhanHunDict[item.ZhanHunID].StarLvl);
            ZhanHunShapeVO shapeVO = ConfigVO<ZhanHunShapeVO>.Instance.GetData(zhanHunVO.Shape);
            GameObject child = NGUITools.AddChild(CellContainer.Container.gameObject, UnityEngine.Resources.Load<GameObject>(string.Format("MU2Prefabs/UI/ZhanHunSkill/{0}", shapeVO.Prefab)));
            child.SetActive(true);
            child.transform.localPosition = cell.transform.localPosition;
            CellDragDrop shapeDrag = child.GetComponent<CellDragDrop>();
            shapeDrag.sprite.GetComponent<ShowNetImage>().URL = string.Format(ZhanHunURL, zhanHunVO.PictureXianShi);
            shapeDrag.SetZhanHunID(item.ZhanHunID);
            // Registers the shape with the container as occupying that cell; the false flag is
            // passed on to ProcessDropCell.
            CellContainer.Container.ProcessDropCell(shapeDrag, cell, false);
        }
    }

    /// <summary>
    /// Sums the attributes of every placed soul with ParseAttribute's + operator, shows the combat
    /// power of the total and lists each summed attribute. It also rebuilds the combo rows through
    /// AddZhanHunZuHe. With no scheme or no placed souls, the power label is blank.
    /// </summary>
    public void ShowAttribute() {
        if (curZhunSchemeData == null) {
            m_FightNum.text = string.Empty;
            return;
        }
        m_BaseAttrTable.Clear();
        m_ActiveAttrTable.Clear();

        var enumerator = curZhunSchemeData.Items.GetEnumerator();
        Server.Data.ZhanHunSchemeItem item = null;
        ZhanHunVO zhanHunVO = null;
        List<ParseAttribute> list = new List<ParseAttribute>();
        ParseAttribute allAttribute = null;
        ZhanHunShapeVO shapeVO = null;

        while (enumerator.MoveNext()) {
            item = enumerator.Current.Value;
            zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(item.ZhanHunID * 100 + zhanHunDict[item.ZhanHunID].StarLvl);
            ParseAttribute parseAttr = new ParseAttribute(zhanHunVO.Property);
            allAttribute = (allAttribute != null ? allAttribute + parseAttr : parseAttr);

            shapeVO = ConfigVO<ZhanHunShapeVO>.Instance.GetData(zhanHunVO.Shape);

            AddZhanHunZuHe(item.ZhanHunID);
        }
        if (allAttribute != null) {
            m_FightNum.text = allAttribute.CalacZhanLi().ToString();
            var attrEnumerator = allAttribute.GetAttrList().GetEnumerator();
            while (attrEnumerator.MoveNext()) {
                GameObject attr = NGUITools.AddChild(m_BaseAttrTable.gameObject, m_BaseAttrLabel);
                attr.SetActive(true);
                string outValue;
                if (UIConst.ATTRDICT.TryGetValue(attrEnumerator.Current.Key, out outValue)) {
                    // A key missing from ATTRDICT is logged and the row keeps the template's label
                    // text.
                    attr.GetComponent<UILabel>().text = UIConst.ATTRDICT[attrEnumerator.Current.Key];
                } else {
                    UnityEngine.Debug.LogError("can't find key " + attrEnumerator.Current.Key);
                }
                GetLabel(AttrValue, attr).text = attrEnumerator.Current.Value;
                GetLabel(addValue, attr).gameObject.SetActive(false);
            }
        } else {
            m_FightNum.text = string.Empty;
        }
        m_BaseAttrTable.Reposition();
        m_ActiveAttrTable.Reposition();
        m_ZhanHunAttrTable.Reposition();
        m_AttrScrollView.ResetPosition();
    }
    /// <summary>
    /// 技能是否已经开启
    /// </summary>
    /// <param name="skillID"></param>
    private bool SkillActive(int skillID) {
        if (Global.Data.roleData.SkillDataList == null) {
            return false;
        }
        for (int i = 0; i < Global.Data.roleData.SkillDataList.Count; i++) {
            if (skillID == Global.Data.roleData.SkillDataList[i].SkillID) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 初始化技能列表
    /// </summary>
    private void InitSkillList() {
        m_SkillTable.Clear();
        if ((curZhunSchemeData == null) || (curZhunSchemeData.SkillIDs == null)) {
            Super.HintMainText(Localization.Get("STR_ZHANHUNSHUJUCUOWU6992"));
            Close();
            return;
        }
        for (int i = 0; i < skillIDList.Count; i++) {
            SkillRelateVO skillRelate = null;
            MagicInfoVO viceSkillVO = null;
            Server.Data.SkillData viceSkillData = null;
            MagicInfoVO firstSkillInfo = null;
            MagicInfoVO secSkillInfo = null;
            int skillId = skillIDList[i];
              
            // Non-positive ids and ids without both config rows are skipped, so they get no row.
            if (skillId <= 0) {
                continue;
            }
            viceSkillVO = ConfigVO<MagicInfoVO>.Instance.GetData(skillId);
            skillRelate = ConfigVO<SkillRelateVO>.Instance.GetData(skillId);
            if (viceSkillVO == null || skillRelate == null) {
                continue;
            }
            viceSkillData = SkillManager.GetSkillDataByID(skillId);
            GameObject skillItem = NGUITools.AddChild(m_SkillTable.gameObject, m_SkillItem);
            skillItem.SetActive(true);
            skillItem.name = skillId.ToString();
            //技能图像
            GetUITexture(SkillTexture, skillItem).GetComponent<ShowNetImage>().URL = string.Format(SkillIcon_Str, viceSkillVO.MagicIcon);
            //已经装备技能
            GetSprite(AlreadEquip, skillItem).gameObject.SetActive(curZhunSchemeData.ContainSkill(skillId));
            //装备
           bool ret= SkillActive(skillId);
           if (ret)
           {
               GetSprite(LockSkill, skillItem).gameObject.SetActive(false);
               GetLabel(LockLevel,skillItem).gameObject.SetActive(false);  
           }
           else
           {
               GetSprite(LockSkill, skillItem).gameObject.SetActive(true);
               // A locked skill with a learning task shows that task's title; without one, the
               // lock label keeps the template text.
               if (!string.IsNullOrEmpty(viceSkillVO.LearnTask))
               {
                   TaskVO taskInfo = ConfigVO<TaskVO>.Instance.GetData(Global.SafeConvertToInt32(viceSkillVO.LearnTask));
                   GetLabel(LockLevel, skillItem).text = Global.GetLang(string.Format(Localization.Get("STR_WANCHENGRENWUKAIQI6993"), taskInfo.Title));
    
               }
               
           }
        
            //装备所需条件
            List<KeyValuePair<int, int>> needList = skillRelate.skillNeed;
            int skillNum = curZhunSchemeData.PartialNums[(int)skillRelate.Partial];
            GetSprite(need1, skillItem).spriteName = GetYuanSuImg(skillRelate.Partial);
            GetSprite(need2, skillItem).spriteName = GetYuanSuImg(skillRelate.Partial);

            // skillNeed is read at indexes 0 and 1, so each row's config must list at least two
            // requirements.
            var item = needList[0];
            GetLabel(needNum1, skillItem).text = "X "+item.Value;
            firstSkillInfo = ConfigVO<MagicInfoVO>.Instance.GetData(item.Key);           
           GetUITexture(SkillTexture1, skillItem).GetComponent<ShowNetImage>().URL = string.Format(SkillIcon_Str, firstSkillInfo.MagicIcon);
            UILabel skillLable = GetLabel(skillName1, skillItem);
            skillLable.text = firstSkillInfo.Name;
            if (skillNum >= item.Value) {
                skillLable.applyGradient = true;
                skillLable.color = TMUITool.HexToColorEx(0xFFFFFF);
                skillLable.gradientTop = TMUITool.HexToColorEx(0xEDD79B);
                skillLable.gradientBottom = TMUITool.HexToColorEx(0xBC8C51);
            } else {
                skillLable.applyGradient = false;
                skillLable.color = TMUITool.HexToColorEx(0x677880);
            }
            item = needList[1];
            GetLabel(needNum2, skillItem).text = "X " + item.Value;
            secSkillInfo = ConfigVO<MagicInfoVO>.Instance.GetData(item.Key);
            GetUITexture(SkillTexture2, skillItem).GetComponent<ShowNetImage>().URL = string.Format(SkillIcon_Str, secSkillInfo.MagicIcon);
            skillLable = GetLabel(skillName2, skillItem);
            skillLable.text = secSkillInfo.Name;
            if (skillNum >= item.Value) {
                skillLable.applyGradient = true;
                skillLable.color = TMUITool.HexToColorEx(0xFFFFFF);
                skillLable.gradientTop = TMUITool.HexToColorEx(0xEDD79B);
                skillLable.gradientBottom = TMUITool.HexToColorEx(0xBC8C51);
            } else {
                skillLable.applyGradient = false;
                skillLable.color = TMUITool.HexToColorEx(0x677880);
            }
        }
        m_SkillTable.Reposition();
        m_SkillScrollView.ResetPosition();
    }
    /// <summary>
    /// 发送升級战魂方案请求
    /// </summary>
    public void SendUpgradeZhanHunSchemeMsg() {
        ZhanHunSchemeVO nowInfo = ConfigVO<ZhanHunSchemeVO>.Instance.GetData(Global.Data.roleData.ZhanHunSchemeLvl + 1);
        if (nowInfo != null) {
            // The cost is the current level's row, as the dialog shows it.
            ZhanHunSchemeVO beginInfo = ConfigVO<ZhanHunSchemeVO>.Instance.GetData(Global.Data.roleData.ZhanHunSchemeLvl);
            if (GoodsManager.GetTotalGoodsCountByID(beginInfo.GoodsID) < beginInfo.GoodsNum) {
                Super.HintMainText(Localization.Get("STR_WUPINBUZU4802"));
                return;
            }
            if (beginInfo.CostGold > Global.Data.roleData.Money1) {
                Super.HintMainText(Localization.Get("STR_JINBIBUZU4110"));
                return;
            }
            string msgString = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID, 0);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_ZHANHUN_SCHEME_UPGRADE, msgString);
        }
    }
    /// <summary>
    /// Maps an element to its icon sprite; any type other than Water or Fire, Land included, gets
    /// the Land sprite.
    /// </summary>
    public static string GetYuanSuImg(ZhanHunType type) {
        string name = null;
        if (type == ZhanHunType.Land) {
            name = "YuanSu_Di";
        } else if (type == ZhanHunType.Water) {
            name = "YuanSu_Shui";
        } else if (type == ZhanHunType.Fire) {
            name = "YuanSu_Huo";
        } else {
            name = "YuanSu_Di";
        }
        return name;
    }
    /// <summary>
    /// Move, Delete and Add differ only in the operation code sent; the screen is updated when the
    /// result comes back through LoadZhanHun or UnLoadZhanHun.
    /// </summary>
    public void MoveZhanHun(int schemeID, int zhanHunID, int gridX, int gridY) {
        SendModifyZhanHunSchemeMsg(ZhanHun_Operation.Move, schemeID, zhanHunID, gridX, gridY);
    }
    public void DeleteZhanHun(int schemeID, int zhanHunID, int gridX, int gridY) {
        SendModifyZhanHunSchemeMsg(ZhanHun_Operation.Delete, schemeID, zhanHunID, gridX, gridY);
    }
    public void AddZhanHun(int schemeID, int zhanHunID, int gridX, int gridY) {
        SendModifyZhanHunSchemeMsg(ZhanHun_Operation.Add, schemeID, zhanHunID, gridX, gridY);
    }
    /// <summary>
    /// Sends role id, operation code, scheme, soul id and grid X and Y, built with ':' as the
    /// separator.
    /// </summary>
    private void SendModifyZhanHunSchemeMsg(ZhanHun_Operation operation, int schemeID, int zhanHunID, int gridX, int gridY) {
        string msgString = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID, (int)operation,
                                                          schemeID, zhanHunID, gridX, gridY);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_ZHANHUN_SCHEME_MODIFY, msgString);
    }


    #region Skill And Attribute
    /// <summary>
    /// tab切换
    /// </summary>
    private void ProcessTab() {
        TabArr[0] = m_AllAttrTab;
        TabArr[1] = m_SkillUse;
        UIEventListener.Get(m_AllAttrTab.gameObject).onClick = ClickAllAttrTab;
        UIEventListener.Get(m_SkillUse.gameObject).onClick = ClickSkillTab;
    }

    /// <summary>
    /// 点击战魂技能
    /// </summary>
    private void ClickSkillTab(GameObject go) {
        SetActiveState(m_SkillUse);
        m_AllAttrDesc.gameObject.SetActive(false);
        m_SkillScrollView.gameObject.SetActive(true);
        InitSkillList();
    }
    /// <summary>
    /// 点击综合属性
    /// </summary>
    /// <param name="go"></param>
    private void ClickAllAttrTab(GameObject go) {
        SetActiveState(m_AllAttrTab);
        m_AllAttrDesc.gameObject.SetActive(true);
        m_SkillScrollView.gameObject.SetActive(false);
        ShowAttribute();
    }

    /// <summary>
    /// Gives the chosen tab the selected sprite and light label colour, and every other tab the
    /// plain sprite and dim colour; each tab's label must be its first child.
    /// </summary>
    private void SetActiveState(UISprite sprite) {
        for (int i = 0; i < TabArr.Length; i++) {
            if (sprite == TabArr[i]) {
                TabArr[i].spriteName = "yeqian_03";
                TabArr[i].transform.GetChild(0).GetComponent<UILabel>().color = TMUITool.HexToColorEx(0xE1D4A9);
            } else {
                TabArr[i].spriteName = "yeqian_04";
                TabArr[i].transform.GetChild(0).GetComponent<UILabel>().color = TMUITool.HexToColorEx(0x677880);
            }
        }
    }
    #endregion

    /// <summary>
    /// Fills each slot under m_Grid with the scheme's skill id at that index, or -1 when there is
    /// none. The slot name holds the id so the click handler can read it back. Empty slots show the
    /// lock and both grey covers. Filled slots show the skill icon and grey out each requirement
    /// the current element count does not meet.
    /// </summary>
    public void UpdateEquipSkills() {
        Server.Data.ZhanHunSchemeData roleZhanHun = Global.Data.roleData.ZhanHunSchemes[curScheme];
        for (int i = 0, len = m_Grid.transform.childCount; i < len; i++) {
            GameObject oneGrid = m_Grid.transform.GetChild(i).gameObject;
            int id = -1;
            if (roleZhanHun != null && i < roleZhanHun.SkillIDs.Length) {
                id = roleZhanHun.SkillIDs[i];
            }
            oneGrid.name = id.ToString();
            // The handler reads the name at click time, so a later refresh that renames the slot
            // changes which tip opens.
            UIEventListener.Get(oneGrid).onClick = (e) => {
                ShowSkillTip(Int32.Parse(e.name));
            };
            if (id <= 0) {
                //没配置技能时，显示默认图标
                GetUITexture(SkillTexture, oneGrid).GetComponent<ShowNetImage>().ReleaseImage(false);
                GetSprite(LockSkill, oneGrid).gameObject.SetActive(true);
                GetUITexture(SkillTexture1, oneGrid).GetComponent<ShowNetImage>().ReleaseImage(false); ;
                GetSprite(n_GraySp1, oneGrid).gameObject.SetActive(true);
                GetUITexture(SkillTexture2, oneGrid).GetComponent<ShowNetImage>().ReleaseImage(false); ;
                GetSprite(n_GraySp2, oneGrid).gameObject.SetActive(true);
            } else {
                //设置技能
                GetUITexture(SkillTexture, oneGrid).GetComponent<ShowNetImage>().ReleaseImage(false);
                GetSprite(LockSkill, oneGrid).gameObject.SetActive(false);
                SkillRelateVO skillRelate = null;
                MagicInfoVO viceSkillVO = null;
                Server.Data.SkillData viceSkillData = null;
                MagicInfoVO firstSkillInfo = null;
                MagicInfoVO secSkillInfo = null;

                viceSkillVO = ConfigVO<MagicInfoVO>.Instance.GetData(id);
                skillRelate = ConfigVO<SkillRelateVO>.Instance.GetData(id);
                if (viceSkillVO == null || skillRelate == null) {
                    continue;
                }
                viceSkillData = SkillManager.GetSkillDataByID(id);
                oneGrid.name = id.ToString();
                GetUITexture(SkillTexture, oneGrid).GetComponent<ShowNetImage>().URL = PathUtils.GetSkillIconString(viceSkillVO);
                //装备所需条件
                List<KeyValuePair<int, int>> needList = skillRelate.skillNeed;
                int skillNum = curZhunSchemeData.PartialNums[(int)skillRelate.Partial];
                // An empty requirement list ends the whole method, so later slots are not
                // refreshed.
                if (needList == null || needList.Count <= 0) {
                    return;
                }
                var item = needList[0];
                UILabel needLabel = GetLabel(needNum1, oneGrid);
                needLabel.text = TMTools.GetString("X ", item.Value);
                firstSkillInfo = ConfigVO<MagicInfoVO>.Instance.GetData(item.Key);
                GetUITexture(SkillTexture1, oneGrid).GetComponent<ShowNetImage>().URL = PathUtils.GetSkillIconStringLX(firstSkillInfo);

                if (skillNum >= item.Value) {
                    GetSprite(n_GraySp1, oneGrid).gameObject.SetActive(false);
                } else {
                    GetSprite(n_GraySp1, oneGrid).gameObject.SetActive(true);
                }
                item = needList[1];
                UILabel secNeedLabel = GetLabel(needNum2, oneGrid);
                secNeedLabel.text = TMTools.GetString("X ", item.Value);
                secSkillInfo = ConfigVO<MagicInfoVO>.Instance.GetData(item.Key);
                UITexture secSkillTexure = GetUITexture(SkillTexture2, oneGrid);
                if (secSkillTexure != null) {
                    secSkillTexure.GetComponent<ShowNetImage>().URL = PathUtils.GetSkillIconStringLX(secSkillInfo);
                }
                if (skillNum >= item.Value) {
                    GetSprite(n_GraySp2, oneGrid).gameObject.SetActive(false);
                } else {
                    GetSprite(n_GraySp2, oneGrid).gameObject.SetActive(true);
                }
            }
        }
    }
    /// <summary>
    /// 展示战继技能tip
    /// </summary>
    private void ShowSkillTip(int skillID) {
        // Empty slots carry id -1 and open nothing.
        if (skillID <= 0) {
            return;
        }
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_SkillTips, true, false, true, true);
        if (SkillTipsUILogic.Instance != null) {
            // The tip is given the current scheme so it can judge the skill against that scheme.
            SkillTipsUILogic.Instance.ShowSkillTips(curZhunSchemeData, skillID, false);
            SkillTipsUILogic.Instance.SetCloseSpriteWidth(new Vector3(10000, 10000, 0));
        }
    }
}
