/*
 * Drives a full-screen window with one slot per element spirit. Once the layout loads, it wraps
 * each child of the item group in a YSSpiritItemUI, then binds slots to spirit types from the
 * YuanSuZhiLingWeiZhiVO table. The Boss type goes to slot 0, and the other types fill slots from 1
 * in table order. SetItemData sets each slot's level text, effect, red dot and 3D model from
 * YSSpiritManager data. It is called for every slot by RefreshAllItemData or for one changed
 * element by OnElementDataChange, and the summed fight score is recomputed after either. Click
 * handlers open a totals panel, a help panel or the upgrade window, and a small extension method
 * finds an element's record in a proto list by id.
 */
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using System;
using System.Collections.Generic;
using Mellalia.Contract;
using Mellalia.Contract.Data;
using UnityEngine;


public class YSSpiritUILogic : AldaRix.UIEngine.SelroRel
{
    #region 成员

    /// <summary>
    /// The n_ constants are the child names handed to GetTMButton, GetLabel, GetGameObject and
    /// GetGrid in InitializeComponent, so renaming a node in the layout means changing the matching
    /// constant.
    /// </summary>
    protected const string n_TotalAttriBtn = "TotalAttriBtn";
    protected const string n_HelpBtn = "HelpBtn";
    protected const string n_HelpLb = "HelpLb";
    protected const string n_FightScoreLb = "FightScoreLb";
    protected const string n_TotalAttributePanel = "TotalAttributePanel";
    protected const string n_ItemUIGroup = "ItemUIGroup";
    protected const string n_totalPropertyItem = "totalPropertyItem";
    protected const string n_NoAttributeObj = "NoAttributeObj";
    protected const string n_TotalAttributeClose = "TotalAttributeClose";
    protected const string n_HelpPanel = "HelpPanel";
    protected const string n_HelpPanelClose = "HelpPanelClose";
    protected const string n_ShengJiEffect = "ShengJiEffect";
    protected const string n_AttributeGrid = "AttributeGrid";

    protected TMButton m_TotalAttriBtn;
    protected TMButton m_HelpBtn;
    protected UILabel m_HelpLb;
    protected UILabel m_FightScoreLb;
    protected GameObject m_TotalAttributePanel;
    protected GameObject m_ItemUIGroup;
    protected GameObject m_totalPropertyItem;
    protected GameObject m_NoAttributeObj;
    protected GameObject m_TotalAttributeClose;
    protected GameObject m_HelpPanel;
    protected GameObject m_HelpPanelClose;
    protected GameObject m_ShengJiEffect;
    protected UIGrid m_AttributeGrid;

    /// <summary>
    /// Holds one wrapper per child of m_ItemUIGroup, in child order; index 0 is the Boss slot.
    /// Close destroys and empties it, so reopening builds it afresh.
    /// </summary>
    ListView<YSSpiritItemUI> itemUIList = new ListView<YSSpiritItemUI>();
    #endregion

    #region UI构架
    public YSSpiritUILogic()
    {
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_YSSpirit;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// Reopening while already open runs Close first, so the old wrappers and coroutines are torn
    /// down before the layout is loaded again.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }

        base.Open();
        LoadUIByPath(UIConst.UI_YSSPIRIT_PATH);
        OpenForm();
    }

    public override void Close()
    {
        // Each wrapper destroys its GameObject and stops its model loader. Clearing the list
        // afterwards keeps the next InitializeComponent from appending to dead entries.
        for (int i = 0; i < itemUIList.Count; i++)
        {
            itemUIList[i].Destroy();
        }
        itemUIList.Clear();

        if (aTmUIPanel != null)
        {
            // Coroutines on the panel are stopped before the base close, so none keep running
            // against the destroyed slot objects.
            aTmUIPanel.StopAllCoroutines();
        }
        base.Close();
    }

    /// <summary>
    /// A failed load closes the window at once. Otherwise it resolves the named widgets, hooks the
    /// clicks and wraps each child of the item group. The first wrapper starts locked and the
    /// others unlocked, and all of them route to OnItemUIClick. spiritType is not set here;
    /// OnUILoadFinish assigns it afterwards.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        m_TotalAttriBtn = GetTMButton(n_TotalAttriBtn);
        m_HelpBtn = GetTMButton(n_HelpBtn);
        m_HelpLb = GetLabel(n_HelpLb);
        m_FightScoreLb = GetLabel(n_FightScoreLb);
        m_TotalAttributePanel = GetGameObject(n_TotalAttributePanel);
        m_ItemUIGroup = GetGameObject(n_ItemUIGroup);
        m_totalPropertyItem = GetGameObject(n_totalPropertyItem);
        m_NoAttributeObj = GetGameObject(n_NoAttributeObj);
        m_TotalAttributeClose = GetGameObject(n_TotalAttributeClose);
        m_HelpPanel = GetGameObject(n_HelpPanel);
        m_HelpPanelClose = GetGameObject(n_HelpPanelClose);
        m_ShengJiEffect = GetGameObject(n_ShengJiEffect);
        m_AttributeGrid = GetGrid(n_AttributeGrid);

        m_TotalAttriBtn.MouseLeftButtonUp = OnTotalAttriBtnClick;
        m_HelpBtn.MouseLeftButtonUp = OnHelpBtnClick;

        UIEventListener.Get(m_TotalAttributeClose).onClick = OnTotalAttriBGClose;
        UIEventListener.Get(m_HelpPanelClose).onClick = OnHelpPanelBGClose;

        Transform itemParent = m_ItemUIGroup.transform;
        for (int i = 0, count = itemParent.childCount; i < count; i++)
        {
            GameObject go = itemParent.GetChild(i).gameObject;
            YSSpiritItemUI itemUI = new YSSpiritItemUI(go);
            if (i == 0)
            {
                itemUI.isLocked = true;
                itemUI.SetOnClick(OnItemUIClick);
            }
            else
            {
                itemUI.SetOnClick(OnItemUIClick);
                itemUI.isLocked = false;
            }
            itemUIList.Add(itemUI);
        }
    }

    /// <summary>
    /// Walks the position table in its enumeration order. A Boss entry lands in slot 0; every other
    /// entry takes the next slot from 1 upward and gets its name tinted with its element colour.
    /// For example, the order Huo, Boss, Shui puts Huo in slot 1, Boss in slot 0 and Shui in slot
    /// 2. RefreshAllItemData(true) then fills levels, effects and models.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        DictionaryView<int, YuanSuZhiLingWeiZhiVO>.Enumerator enumerator = YuanSuZhiLingWeiZhiVO.GetEnumrator();
        int index = 0;
        while (enumerator.MoveNext())
        {
            YSSpiritManager.YSSpiritType spiritType = YSSpiritManager.ElementIDToSpiritType(enumerator.Current.Key);

            YSSpiritItemUI itemUI = null;
            if (spiritType == YSSpiritManager.YSSpiritType.Boss)
            {
                itemUI = itemUIList[0];
            }
            else
            {
                itemUI = itemUIList[++index];
                Color color = YSColor(spiritType);
                itemUI.nameLb.color = color;
            }
            itemUI.spiritType = spiritType;

            // Each slot's name label shows the table entry's ChengHao text, whether or not the
            // slot is Boss.
            itemUI.nameLb.text = enumerator.Current.Value.ChengHao;
        }

        RefreshAllItemData(true);
    }

    #endregion

    #region 点击事件
    /// <summary>
    /// For every table element that has data, appends the text from YSSpiritManager.GetPropStr for
    /// its type, jieshu and totalLevel. RoleTipUIIHelper.GetPropValue then parses the combined text
    /// into prop id to display item. Grid rows are reused: all are hidden, clones of the template
    /// are added only for the shortfall, then sorted props fill rows by index. With 3 rows and 5
    /// props, 2 clones are added; with 5 rows and 3 props, rows 3 and 4 stay hidden.
    /// </summary>
    private void OnTotalAttriBtnClick(UnityEngine.GameObject go)
    {
        m_TotalAttributePanel.SetActive(true);
        var enumerator = YuanSuZhiLingWeiZhiVO.GetEnumrator();
        // StringBuilderTool.Instance is a shared buffer, so it is cleared before this loop appends
        // to it.
        StringBuilderTool.Instance.Clear();
        while (enumerator.MoveNext())
        {
            var kv = enumerator.Current;
            Mellalia.Contract.Data.ElementSpriteData data = YSSpiritManager.GetElementData(kv.Key);
            if (data == null)
            {
                continue;
            }

            YSSpiritManager.YSSpiritType spiritType = YSSpiritManager.ElementIDToSpiritType(enumerator.Current.Key);
            StringBuilderTool.Instance.Append(YSSpiritManager.GetPropStr(spiritType, data.jieshu, data.totalLevel));
        }

        Transform itemParent = m_AttributeGrid.transform;
        var dicPropValue = RoleTipUIIHelper.GetPropValue(StringBuilderTool.Instance.ParseString(), true, true);
        int dicCount = 0; if (dicPropValue != null) dicCount = dicPropValue.Count;
        int itemChildCount = itemParent.childCount;
        for (int i = 0; i < itemChildCount; i++)
        {
            itemParent.GetChild(i).gameObject.SetActive(false);
        }

        if (dicCount > 0)
        {
            m_NoAttributeObj.SetActive(false);
            // When the grid already has at least dicCount children, count is zero or negative and
            // no clones are added.
            for (int i = 0, count = dicCount - itemChildCount; i < count; i++)
            {
                GameObject itemGo = NGUITools.AddChild(m_AttributeGrid.gameObject, m_totalPropertyItem);
                itemGo.SetActive(false);
            }

            List<int> propIDList = new List<int>(dicPropValue.Keys);
            propIDList.Sort(RoleTipVO.PropComparison);

            int propID = -1;
            RoleTipUIItem attr = null;
            for (int i = 0; i < propIDList.Count; i++)
            {
                propID = propIDList[i];
                attr = dicPropValue[propID];
                // The clone loop above guarantees at least propIDList.Count children, so indexing
                // by i stays within the grid.
                GameObject itemGo = itemParent.GetChild(i).gameObject;
                itemGo.SetActive(true);

                UILabel label = itemGo.GetComponent<UILabel>();
                label.text = attr.ShowName;

                // Each row must carry "value" and "icon" child nodes, with the prop name on the
                // row's own UILabel.
                UILabel valueLabel = itemGo.transform.FindChild("value").GetComponent<UILabel>();
                valueLabel.text = attr.ShowValue;

                UISprite sprite = itemGo.transform.FindChild("icon").GetComponent<UISprite>();
                string iconName = attr.GetShowElementIconName();
                // A reused row may still show a previous icon, so the icon is explicitly hidden
                // when this prop has no element icon name.
                if (!string.IsNullOrEmpty(iconName))
                {
                    sprite.gameObject.SetActive(true);
                    sprite.spriteName = iconName;
                    sprite.MakePixelPerfect();
                }
                else
                {
                    sprite.gameObject.SetActive(false);
                }
            }
            m_AttributeGrid.Reposition();

            // The scroll view is reset after Reposition so the list shows from its start for the
            // new row set.
            var scrollView = NGUITools.FindInParents<UIScrollView>(m_AttributeGrid.gameObject);
            if (scrollView)
                scrollView.ResetPosition();
        }
        else
        {
            m_NoAttributeObj.SetActive(true);
        }
    }
    private void OnHelpBtnClick(UnityEngine.GameObject go)
    {
        // The localized help text stores line breaks as a literal backslash-n pair, which is
        // turned into real newlines here.
        m_HelpLb.text = Localization.Get("STR_ELEMENT_SPRITE_HELP").Replace(@"\n", "\n");
        m_HelpPanel.SetActive(true);
    }

    private void OnHelpPanelBGClose(GameObject go)
    {
        m_HelpPanel.SetActive(false);
    }

    /// <summary>
    /// Hides the panel and calls Clear on the grid; OnTotalAttriBtnClick rebuilds rows from
    /// whatever children the grid holds on the next open.
    /// </summary>
    private void OnTotalAttriBGClose(GameObject go)
    {
        m_TotalAttributePanel.SetActive(false);
        m_AttributeGrid.Clear();
    }

    /// <summary>
    /// A locked type only shows a hint that quotes JiChuLingXianZhi from ShengLingShengJieVO row 1.
    /// An unlocked type opens the upgrade window and points it at this type's element id.
    /// </summary>
    private void OnItemUIClick(YSSpiritManager.YSSpiritType spiritType)
    {
        bool isLocked = YSSpiritManager.IsElementLocked(spiritType);
        if (isLocked)
        {
            StringBuilderTool.Instance.Clear();
            ShengLingShengJieVO jieJiDataByID = ShengLingShengJieVO.GetDataByID(1);
            StringBuilderTool.Instance.AppendFormat(Localization.Get("STR_JICHUYUANSUZHILING514"), jieJiDataByID.JiChuLingXianZhi + "");
            Super.HintMainText(StringBuilderTool.Instance.ParseString(), 0, MainHintLogic.HintIconType.Goods);
        }
        else
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_YSSpiritUpGrade, true, false, true, true);
            // The instance is looked up after the open request and only told what to show if it is
            // actually open.
            YSSpiritUpGradeUILogic ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSSpiritUpGrade) as YSSpiritUpGradeUILogic;
            if (ui != null && ui.isOpen())
            {
                ui.SetCurShow(YSSpiritManager.SpiritTypeToElementID(spiritType));
            }
        }
    }

    #endregion

    #region 逻辑

    /// <summary>
    /// Only the five listed element types get a colour, the first one from
    /// RoleTipVO.GetElementPropColor; Boss and any other type get white. The cast keeps the numeric
    /// value, so each of the five types must share its value with the matching ElementPorpType
    /// member.
    /// </summary>
    private Color YSColor(YSSpiritManager.YSSpiritType spiritType)
    {
        switch (spiritType)
        {
            case YSSpiritManager.YSSpiritType.Huo:
            case YSSpiritManager.YSSpiritType.Shui:
            case YSSpiritManager.YSSpiritType.Feng:
            case YSSpiritManager.YSSpiritType.Tu:
            case YSSpiritManager.YSSpiritType.Lei:
                ElementPorpType propType = (ElementPorpType)spiritType;
                Color color, color2;
                RoleTipVO.GetElementPropColor(propType, out color, out color2);
                return color;
            default:
                return Color.white;
        }
    }

    public enum YSType
    {
        Special,
        Normal
    }

    /// <summary>
    /// Linear search that returns the first slot whose spiritType matches, or null when no slot has
    /// that type.
    /// </summary>
    private YSSpiritItemUI GetItemUI(YSSpiritManager.YSSpiritType spiritType)
    {
        if (itemUIList == null)
        {
            MUDebug.LogError("界面尚未初始化完成，接口调用出错");
            return null;
        }

        for (int i = 0; i < itemUIList.Count; i++)
        {
            if (itemUIList[i].spiritType == spiritType)
                return itemUIList[i];
        }

        return null;
    }

    /// <summary>
    /// Refreshes every slot from YSSpiritManager data. A slot with no data shows grade 1 and total
    /// level 0. Only the Boss slot consults the lock state; every other slot is passed as unlocked.
    /// The method ends by recomputing the fight score.
    /// </summary>
    public void RefreshAllItemData(bool isInit)
    {
        for (int i = 0; i < itemUIList.Count; i++)
        {
            YSSpiritManager.YSSpiritType spiritType = itemUIList[i].spiritType;
            Mellalia.Contract.Data.ElementSpriteData data = YSSpiritManager.GetElementData((int)spiritType);
            if (spiritType == YSSpiritManager.YSSpiritType.Boss)
            {
                bool isLocked = YSSpiritManager.IsElementLocked(itemUIList[i].spiritType);
                if (data == null)
                    SetItemData(itemUIList[i], 1, 0, isLocked, isInit);
                else
                    SetItemData(itemUIList[i], data.jieshu, data.totalLevel, isLocked, isInit);
            }
            else
            {
                if (data == null)
                    SetItemData(itemUIList[i], 1, 0, false, isInit);
                else
                    SetItemData(itemUIList[i], data.jieshu, data.totalLevel, false, isInit);

            }
        }

        RefreshTotalFightScore();
    }

    /// <summary>
    /// Sums the fight score over the position table, skipping locked elements and elements with no
    /// data. Each element adds its grade row's ZhanLi plus its level row's ZhanLi (0 if that row is
    /// missing), floored at 0. Boss reads the ShengLing tables and other types read the JiChuLing
    /// tables. For example, a grade row of 120 with no level row adds 120, and a total of -30 adds
    /// 0.
    /// </summary>
    private void RefreshTotalFightScore()
    {
        var enumerator = YuanSuZhiLingWeiZhiVO.GetEnumrator();
        int fightScore = 0;
        while (enumerator.MoveNext())
        {
            int elementID = enumerator.Current.Key;
            var spiritType = YSSpiritManager.ElementIDToSpiritType(elementID);
            if (YSSpiritManager.IsElementLocked(spiritType))
                continue;

            int score = 0;
            Mellalia.Contract.Data.ElementSpriteData data = YSSpiritManager.GetElementData(elementID);
            if (data == null)
                continue;
            if (spiritType == YSSpiritManager.YSSpiritType.Boss)
            {
                ShengLingShengJieVO jieJiData = ShengLingShengJieVO.GetDataByID(data.jieshu);
                ShengLingLevelUpVO levelUpData = ShengLingLevelUpVO.GetDataByID(data.totalLevel);
                score = jieJiData.ZhanLi + (levelUpData == null ? 0 : levelUpData.ZhanLi);
            }
            else
            {
                JiChuLingShengJieVO jieJiData = JiChuLingShengJieVO.GetDataByID(data.jieshu);
                JiChuLingLevelUpVO levelUpData = JiChuLingLevelUpVO.GetDataByID(data.totalLevel);
                score = jieJiData.ZhanLi + (levelUpData == null ? 0 : levelUpData.ZhanLi);
            }
            fightScore += Mathf.Max(0, score);
        }

        m_FightScoreLb.text = fightScore.ToString();
    }

    /// <summary>
    /// Switching the first child of the effect node off and then on restarts it, so it plays again
    /// from the start.
    /// </summary>
    public void PlayUpGradeEffect()
    {
        GameObject go = m_ShengJiEffect.transform.GetChild(0).gameObject;
        if (go)
        {
            go.SetActive(false);
            go.SetActive(true);
        }
    }

    /// <summary>
    /// Updates the slot for one element, then refreshes the red dots of all slots, not just the
    /// changed one. For a non-Boss change it rechecks whether Boss is locked. If Boss has just
    /// become unlocked, it shows the effect, calls TMUITool.UI for the upgrade window, plays the
    /// upgrade effect and force-reloads the Boss model. The fight score is recomputed last.
    /// </summary>
    public void OnElementDataChange(int elementID, int grade, int level, bool isLocked = false)
    {
        YSSpiritManager.YSSpiritType spiritType = YSSpiritManager.ElementIDToSpiritType(elementID);
        YSSpiritItemUI itemUI = GetItemUI(spiritType);
        SetItemData(itemUI, grade, level, isLocked, false);

        for (int i = 0; i < itemUIList.Count; i++)
        {
            itemUIList[i].RefreshRedPoint();
        }

        if (spiritType != YSSpiritManager.YSSpiritType.Boss)
        {
            bool isBossLocked = YSSpiritManager.IsElementLocked(YSSpiritManager.YSSpiritType.Boss);
            YSSpiritItemUI bossItemUI = GetItemUI(YSSpiritManager.YSSpiritType.Boss);
            // Acts only when the Boss lock state actually changes, so repeated element updates do
            // not replay the unlock sequence.
            if (bossItemUI.isLocked != isBossLocked)
            {
                bossItemUI.isLocked = isBossLocked;
                if (!isBossLocked)
                {
                    bossItemUI.SetEffectActive(true);

                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_YSSpiritUpGrade, false, false, true, true);
                    PlayUpGradeEffect();

                    ElementSpriteData data = YSSpiritManager.GetElementData(YSSpiritManager.SpiritTypeToElementID(YSSpiritManager.YSSpiritType.Boss));
                    // Missing Boss data falls back to grade 1, matching the default in
                    // RefreshAllItemData.
                    int bossGrade = data == null ? 1 : data.jieshu;
                    ShengLingShengJieVO jieJiDataByID = ShengLingShengJieVO.GetDataByID(bossGrade);
                    string bossModelId = jieJiDataByID.ModelID;
                    // isForce true destroys and reloads the model even for the same bundle.
                    // Without it, LoadModal would return early and keep the model that was greyed
                    // while locked.
                    bossItemUI.LoadModal(bossModelId, new OnLoadUIModelComplete(OnModelLoadCompleted), true, 100f, bossGrade);
                }
            }
        }

        RefreshTotalFightScore();
    }

    /// <summary>
    /// Sets the level text from STR_JIEJI515 with the grade and the level row's Level (0 when the
    /// row is missing). Boss shows its effect when unlocked and loads the ShengLingShengJieVO model
    /// at scale 100. Other types show the effect once grade reaches JiChuLingXianZhi from row 1 and
    /// load a per-type model at scale 60. With a threshold of 5, grade 4 hides the effect and grade
    /// 5 shows it.
    /// </summary>
    private void SetItemData(YSSpiritItemUI itemUI, int grade, int totalLevel, bool isLocked, bool isInit)
    {
        if (itemUI.spiritType == YSSpiritManager.YSSpiritType.Boss)
        {
            ShengLingLevelUpVO levelUpData = ShengLingLevelUpVO.GetDataByID(totalLevel);
            itemUI.levelLb.text = string.Format(Localization.Get("STR_JIEJI515"), grade, levelUpData == null ? 0 : levelUpData.Level);
            itemUI.SetEffectActive(!isLocked);
            // isLocked must be set before LoadModal, because the model load callback reads it to
            // decide whether to grey the model.
            itemUI.isLocked = isLocked;
            ShengLingShengJieVO shengJiVo = ShengLingShengJieVO.GetDataByID(grade);
            string resName = shengJiVo.ModelID;
            itemUI.LoadModal(resName, new OnLoadUIModelComplete(OnModelLoadCompleted), false, 100f, grade);
        }
        else
        {
            JiChuLingLevelUpVO levelUpData = JiChuLingLevelUpVO.GetDataByID(totalLevel);
            itemUI.levelLb.text = string.Format(Localization.Get("STR_JIEJI515"), grade, levelUpData == null ? 0 : levelUpData.Level);

            ShengLingShengJieVO shengjieData = ShengLingShengJieVO.GetDataByID(1);
            if (grade >= shengjieData.JiChuLingXianZhi)
                itemUI.SetEffectActive(true);
            else
                itemUI.SetEffectActive(false);

            JiChuLingShengJieVO vo = JiChuLingShengJieVO.GetDataByID(grade);
            itemUI.LoadModal(vo.GetModelIDBySpriteType(itemUI.spiritType), new OnLoadUIModelComplete(OnModelLoadCompleted), false, 60f, grade);
        }

        itemUI.RefreshRedPoint();
    }

    /// <summary>
    /// Each slot forwards its model completion here, and the panel is refreshed once the new model
    /// is in place.
    /// </summary>
    void OnModelLoadCompleted(UIModelLoaderData data, GameObject go)
    {
        aUIPanel.Refresh();
    }
    #endregion

    #region 装备等级显示


    /// <summary>
    /// Child 0 of go is the skin and is always active; child i from 1 upward is active when i is at
    /// most grade. For each active child, skin descendants named like that child's direct children
    /// are collected by TMTools.FindInChild and switched on. With grade 2 and four children,
    /// children 1 and 2 are on and child 3 is off. Skin parts are only ever switched on here.
    /// </summary>
    public static void SetModelByGrade(UnityEngine.GameObject go, int grade)
    {
        Transform matesTran = go.transform;
        int matesCount = matesTran.childCount;

        Transform skinTrans = matesTran.GetChild(0);
        skinTrans.gameObject.SetActive(true);

        for (int i = 1; i < matesCount; i++)
        {
            Transform aMatesTrans = matesTran.GetChild(i);
            GameObject aMatesGo = aMatesTrans.gameObject;

            // A grade of 0 or less leaves every child except the skin inactive.
            bool on = i <= grade;

            if (aMatesGo.activeSelf != on)
            {
                aMatesGo.SetActive(on);
            }

            if (!on) continue;

            //用于存储从element里查找到的修饰物体
            List<Transform> toListTs = new List<Transform>();
            HashSet<string> toNames = new HashSet<string>();

            for (int j = 0, jLen = aMatesTrans.childCount; j < jLen; j++)
            {
                toNames.Add(aMatesTrans.GetChild(j).name);
            }

            //开启皮肤中对应的装备
            TMTools.FindInChild(skinTrans, toNames, toListTs);

            for (int j = 0, jLen = toListTs.Count; j < jLen; j++)
            {
                toListTs[j].gameObject.SetActive(true);
            }
        }
    }


    #endregion

    /// <summary>
    /// Wraps one slot object, which must contain nameLb, levelLb, effectParent, NetImage, RedPoint
    /// and Role3DModal. It owns the slot's model loader and remembers the grade and callback for
    /// when a model finishes loading.
    /// </summary>
    public class YSSpiritItemUI
    {
        public UILabel nameLb;
        public UILabel levelLb;

        public GameObject effectParent;
        public ShowNetImage NetImage;
        public GameObject RedPoint;

        public Modal3DShow ModalShow;
        public UIModelLoader modelLoader;

        public YSSpiritManager.YSSpiritType spiritType;

        GameObject mGo;
        Transform mTrans;
        OnLoadUIModelComplete _onItemModelLoadCompleted;

        private int _grade;

        /// <summary>
        /// Read by OnModelLoadCompleted to decide whether the freshly loaded model is greyed.
        /// </summary>
        public bool isLocked = true;

        public YSSpiritItemUI(GameObject go)
        {
            mGo = go;
            mTrans = go.transform;

            nameLb = mTrans.FindChild("nameLb").GetComponent<UILabel>();
            levelLb = mTrans.FindChild("levelLb").GetComponent<UILabel>();

            effectParent = mTrans.FindChild("effectParent").gameObject;

            NetImage = mTrans.FindChild("NetImage").GetComponent<ShowNetImage>();

            RedPoint = mTrans.FindChild("RedPoint").gameObject;

            ModalShow = mTrans.FindChild("Role3DModal").GetComponent<Modal3DShow>();
            // The loader is still null here, so this only clears any children already under the
            // Role3DModal node.
            DestroyOldModal();
        }

        public void Destroy()
        {
            if (mGo)
            {
                GameObject.Destroy(mGo);
            }
            DestroyOldModal();
        }

        /// <summary>
        /// The root BoxCollider is disabled so clicks reach the model node's listener instead. The
        /// lambda reads spiritType at click time, so the type assigned later by OnUILoadFinish is
        /// the one reported.
        /// </summary>
        public void SetOnClick(Action<YSSpiritManager.YSSpiritType> callBack)
        {
            BoxCollider collider = mGo.GetComponent<BoxCollider>();
            if (collider)
            {
                collider.enabled = false;
            }

            UIEventListener.Get(ModalShow.gameObject).onClick = (UnityEngine.GameObject e) =>
                {
                    callBack(spiritType);
                };
        }

        public void RefreshRedPoint()
        {
            int elementID = YSSpiritManager.SpiritTypeToElementID(spiritType);
            RedPoint.SetActive(YSSpiritManager.CheckRedPoint(elementID));
        }

        public void SetEffectActive(bool active)
        {
            // effectParent must carry a DynamicRenderQueue, whose ShowEffect flag switches the
            // slot effect.
            DynamicRenderQueue ren = effectParent.GetComponent<DynamicRenderQueue>();
            ren.ShowEffect = active;
        }

        //--------------模型相关----------------

        /// <param name="isForce">true强制刷新，false重复调用时不刷新</param>
        public void LoadModal(string ResName, OnLoadUIModelComplete OnItemModelLoadCompleted, bool isForce, float scale, int grade)
        {
            // The callback and grade are stored first, so the completion handler uses the latest
            // values even when this call returns early. A non-forced call for the same bundle only
            // reapplies the grade to the current model. A different bundle destroys the old model
            // and starts a new load at the given scale.
            _onItemModelLoadCompleted = OnItemModelLoadCompleted;
            _grade = grade;

            if (isForce)
            {
                //强制刷新，不作任何判断
                DestroyOldModal();
            }
            else
            {
                if (modelLoader != null)
                {
                    if (string.Equals(modelLoader.Data.bundleID, ResName))
                    {
                        // While a load is still pending, _Target may not exist yet; the completion
                        // handler then applies _grade itself.
                        if (ModalShow._Target)
                        {
                            YSSpiritUILogic.SetModelByGrade(ModalShow._Target, grade);
                        }
                        return;
                    }
                    else
                    {
                        DestroyOldModal();
                    }
                }
            }

            if (modelLoader == null)
            {
                modelLoader = UIHelper.LoadModelResource1(ModalShow, ResName, scale, null, OnModelLoadCompleted);
            }
        }

        /// <summary>
        /// Names the model after its bundle id and forces the animator into the Stand state. It
        /// adds a render queue offset component, greys the model if locked and turns it 180 degrees
        /// about Y. It then applies the grade parts, points effects at the UI camera and finally
        /// forwards to the stored callback.
        /// </summary>
        void OnModelLoadCompleted(UIModelLoaderData data, GameObject go)
        {
            go.name = data.bundleID.ToString();

            Animator animator = go.GetComponent<Animator>();
            if ((null != animator))
            {
                animator.SetBool("Relax", false);
                animator.SetBool("Run", false);
                animator.SetBool("Walk", false);
                animator.SetBool("Stand", true);
            }

            TeXiaoReQueue queue = NGUITools.AddMissingComponent<TeXiaoReQueue>(ModalShow.gameObject);
            queue.renderQueueOffset = 10;
            // Disabling and re-enabling the component makes its enable logic run again with the
            // new offset.
            queue.enabled = false;
            queue.enabled = true;

            if (isLocked)
            {
                SetGameObjectGreyState(go);
            }
            go.transform.localRotation = Quaternion.Euler(0f, -180f, 0f);

            YSSpiritUILogic.SetModelByGrade(go, _grade);

            UIHelper.UpdateFxLookAtCamera(go, Global.UICamera.transform);

            if (_onItemModelLoadCompleted != null) _onItemModelLoadCompleted(data, go);
        }

        /// <summary>
        /// Stopping the loader and nulling it lets the next LoadModal start a fresh load; the shown
        /// model is removed as well.
        /// </summary>
        void DestroyOldModal()
        {
            if (modelLoader != null)
            {
                modelLoader.Stop();
                modelLoader = null;
            }
            ModalShow.ClearAllChildren();
        }

        /// <summary>
        /// 设置状态变灰
        /// </summary>
        void SetGameObjectGreyState(UnityEngine.GameObject go)
        {
            string _ShaderType = string.Empty;
            _ShaderType = "_GRAY1";

            if (!string.IsNullOrEmpty(_ShaderType))
            {
                // Renderer.materials gives this renderer its own material instances, so the grey
                // change stays on this model. NPCCharacter shaders get the keyword and zero
                // reflection, Tint Particle shaders get a clear tint, and other shaders are left
                // unchanged.
                Renderer[] allRenderers = go.GetComponentsInChildren<Renderer>();
                foreach (Renderer itemRenderer in allRenderers)
                {
                    Material[] materials = itemRenderer.materials;
                    for (int i = 0; i < materials.Length; i++)
                    {
                        if ((bool)materials[i])
                        {
                            if (materials[i].shader.name.Contains("NPCCharacter"))
                            {
                                materials[i].EnableKeyword(_ShaderType);
                                materials[i].SetFloat("_ReflectStrength", 0);
                            }
                            else if (materials[i].shader.name.Contains("Tint Particle"))
                            {
                                materials[i].SetColor("_TintColor", Color.clear);
                            }
                        }
                    }
                }

                UnityEngine.ParticleSystem[] particleSystems = go.GetComponentsInChildren<UnityEngine.ParticleSystem>();
                foreach (UnityEngine.ParticleSystem ps in particleSystems)
                {
                    ParticleSystem.ColorOverLifetimeModule col = ps.colorOverLifetime; //颜色渐变 
                    // Assigning a default MinMaxGradient replaces each particle system's
                    // colour-over-lifetime gradient; the module wraps the system, so the
                    // assignment takes effect directly.
                    col.color = new ParticleSystem.MinMaxGradient();
                }
            }
        }
    }
}

public static class YSSpiritDataLogic
{
    /// <summary>
    /// Extension lookup that returns the first entry whose elementId matches. It returns null when
    /// the proto or its list is null, or when no entry matches.
    /// </summary>
    public static ElementSpriteData GetElementSpriteData(this ElementSpriteDataListProto data, int elementID)
    {
        if (data == null || data.list == null)
            return null;

        for (int i = 0; i < data.list.Count; i++)
        {
            if (data.list[i].elementId == elementID)
                return data.list[i];
        }

        return null;
    }
}
