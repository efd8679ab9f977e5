/*
 * Runs the full-screen window for arranging ZhanHun schemes: it lists the occupation's skills,
 * shows which of them sit in the current scheme's key slots, and sums the attributes of the
 * ZhanHun in that scheme. Open loads the UI, then OnUILoadFinish indexes the role's ZhanHun by ID,
 * places the strip of scheme pages and calls InitMiddleInfo, which builds the skill list and fills
 * the slots. The arrows slide the strip one page and call InitMiddleInfo again when the tween
 * ends. DropSkill fills a slot locally and sends it to the server. The server's answer comes back
 * through RefreshSkill, and all of these read the shared curZhunSchemeData and curScheme.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Server.Data;

public class EquipSkillUILogic : AldaRix.UIEngine.SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the set answered after a skill is put in a key reaches the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The whole payload, from offset 0 to its full length, is read as one ZhanHunSchemeData.
        // RefreshSkill then drops it unless it is for the scheme on screen.
        RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_ZHANHUN_SCHEME_SKILL, e => RefreshSkill(DataHelperEx.BytesToObject<ZhanHunSchemeData>(e.bytesData, 0, e.bytesData.Length)));
    }

    /// <summary>
    /// Names of child widgets, passed to the Get* lookups, both on the loaded window and inside the
    /// items cloned from its templates.
    /// </summary>
    private const string AttrLabel = "AttrLabel";
    private const string AttrValue = "AttrValue";
    private const string addValue = "addValue";
    private const string SkillEffect = "SkillEffect";
    private const string ZhanHun1 = "ZhanHun1";
    private const string ZhanHun2 = "ZhanHun2";
    private const string need1 = "need1";
    private const string LockSkill = "LockSkill";
    private const string AlreadEquip = "AlreadEquip";
    private const string need2 = "need2";
    private const string GraySp1 = "GraySp1";
    private const string GraySp2 = "GraySp2";
    private const string skillName1 = "skillName1";
    private const string skillName2 = "skillName2";
    private const string LockLevel = "LockLevel";
    private const string needNum1 = "needNum1";
    private const string needNum2 = "needNum2";
    private const string SkillTexture = "SkillTexture";
    private const string SkillTexture2 = "SkillTexture2";
    private const string SkillTexture1 = "SkillTexture1";
    private const string Dragcell = "Dragcell";
    private const string MainTexture = "MainTexture";
    private const string Right = "Right";
    private const string Left = "Left";
    private const string ZhanHunSchemeNo = "ZhanHunSchemeNo";
    private const string SkillBg = "SkillBg";
    private const string SkilllConfigList = "SkilllConfigList";
    private const string SkillUse = "SkillUse";
    private const string AllAttrTab = "AllAttrTab";
    private const string FightNum = "FightNum";
    private const string SkillAndAttr = "SkillAndAttr";
    private const string SkillItem = "SkillItem";
    private const string ActiveAttrLabel = "ActiveAttrLabel";
    private const string BaseAttrLabel = "BaseAttrLabel";
    private const string ZuHeItem = "ZuHeItem";
    private const string AllAttrDesc = "AllAttrDesc";
    private const string Middle = "Middle";

    private const string ZhanHunAttrTable = "ZhanHunAttrTable";
    private const string BaseAttrTable = "BaseAttrTable";
    private const string ActiveAttrTable = "ActiveAttrTable";
    private const string SkillTable = "SkillTable";
    private const string SkillScrollView = "SkillScrollView";
    private const string AttrScrollView = "AttrScrollView";


    private const string Scheme_Name_Str = "Scheme{0}";
    /// <summary>
    /// Set in OnUILoadFinish only after the scheme map exists, and cleared in Close, so a non-null
    /// value means the window is open with data.
    /// </summary>
    public static EquipSkillUILogic Instance;

    /// <summary>
    /// Filled with ZhanHunVO.Picture in AddZhanHunZuHe.
    /// </summary>
    public const string ZhanHunURL = "NetImages/GameRes/MU2Images/ZhanHun/{0}";
    /// <summary>
    /// Filled with MagicInfoVO.MagicIcon; an icon value of 1001 gives the path ending in
    /// "Skill/1001.png".
    /// </summary>
    public const string SkillIcon_Str = "NetImages/GameRes/Images/Skill/{0}.png";


    UISprite m_Right;
    UISprite m_Left;
    UISprite m_ZhanHunSchemeNo;
    UITexture m_SkillBg;
    GameObject m_SkilllConfigList;
    UISprite m_SkillUse;
    UISprite m_AllAttrTab;
    UILabel m_FightNum;
    GameObject m_SkillAndAttr;
    GameObject m_SkillItem;
    GameObject m_ActiveAttrLabel;
    GameObject m_BaseAttrLabel;
    GameObject m_ZuHeItem;
    GameObject m_AllAttrDesc;
    GameObject m_Middle;

    UITable m_ZhanHunAttrTable;
    UITable m_BaseAttrTable;
    UITable m_ActiveAttrTable;
    UITable m_SkillTable;
    UIScrollView m_SkillScrollView;
    UIScrollView m_AttrScrollView;

    UIPopupList mAttrPopupList;
    UIPopupList mShapePopupList;

    private Dictionary<int, string> ZhanHunTypeStrDict = new Dictionary<int, string>() {
        { 0,Localization.Get("STR_Common_All")},
        { 1,Localization.Get("STR_DI6989")},
        { 2,Localization.Get("STR_SHUI6990")},
        { 3,Localization.Get("STR_HUO6991")},
    };

    private static string Shadpe_Str = "Shape_{0}";
    /// <summary>
    /// The scheme shown now. InitMiddleInfo, MoveZhanHunCell and RefreshSkill replace it, and
    /// almost every display method reads it.
    /// </summary>
    ZhanHunSchemeData curZhunSchemeData;

    /// <summary>
    /// Rebuilt on each load from roleData.ZhanHunDataList, keyed by ZhanHunID. ShowAttribute
    /// indexes it directly for each scheme item, so every item's ID needs an entry here.
    /// </summary>
    AldaRix.Common.DictionaryView<int, ZhanHunData> zhanHunDict;
    /// <summary>
    /// Skill IDs for the role's occupation, parsed once in InitializeComponent; InitSkillList
    /// builds one list item per usable ID.
    /// </summary>
    private List<int> skillIDList = new List<int>();

    /// <summary>
    /// Role level that opens each key slot, indexed by slot number; it needs at least as many
    /// entries as a scheme has SkillIDs.
    /// </summary>
    int[] openLevel;

    const int SKILL_COUNT = 4;

    /// <summary>
    /// One-based scheme number, changed by the arrows and sent with each slot change.
    /// </summary>
    public int curScheme = 1;

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_EquipSkill;
    }
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        m_SkillUse = GetSprite(SkillUse);
        m_AllAttrTab = GetSprite(AllAttrTab);
        m_FightNum = GetLabel(FightNum);
        m_SkillAndAttr = GetGameObject(SkillAndAttr);
        m_SkillItem = GetGameObject(SkillItem);
        m_ActiveAttrLabel = GetGameObject(ActiveAttrLabel);
        m_BaseAttrLabel = GetGameObject(BaseAttrLabel);
        m_ZuHeItem = GetGameObject(ZuHeItem);
        m_AllAttrDesc = GetGameObject(AllAttrDesc);
        m_Middle = GetGameObject(Middle);
        m_ZhanHunAttrTable = GetTable(ZhanHunAttrTable);
        m_BaseAttrTable = GetTable(BaseAttrTable);
        m_ActiveAttrTable = GetTable(ActiveAttrTable);
        m_SkillTable = GetTable(SkillTable);
        m_SkillScrollView = GetUIScrollView(SkillScrollView);
        m_AttrScrollView = GetUIScrollView(AttrScrollView);

        m_Right = GetSprite(Right, m_Middle);
        m_Left = GetSprite(Left, m_Middle);
        m_ZhanHunSchemeNo = GetSprite(ZhanHunSchemeNo, m_Middle);
        m_SkillBg = GetUITexture(SkillBg, m_Middle);
        m_SkilllConfigList = GetGameObject(SkilllConfigList, m_Middle);

        UIEventListener.Get(m_Left.gameObject).onClick = ClickLeft;
        UIEventListener.Get(m_Right.gameObject).onClick = ClickRight;

        string str = ConfigSystemParam.GetSystemParamByName("OccupationSkill", true);
        var arr = str.Split('|');
        str = arr[AldaRix.GameEngine.Logic.Global.Data.roleData.Occupation];
        arr = str.Split(',');
        for (int i = 0; i < arr.Length; i++)
        {
            skillIDList.Add(int.Parse(arr[i]));
        }

        openLevel = ConfigSystemParam.GetSystemParamIntArrayByName("EquipSkillOpenLevel", ',');


        m_SkillTable.onCustomSort = SortSkillTable;
    }

    public override void Open()
    {
        // Reopening an open window closes it first, so the new open starts from a fresh state.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        m_bIsFullScreenUI = true;
        
        // Only the UI path is loaded here; the scheme and skill content is built in
        // OnUILoadFinish.
        LoadUIByPath(UIConst.UI_EquipSkill_Path);
        OpenForm();
    }
    protected override void OnUILoadFinish(bool bSuccess)
    {
        // A new map is made on each load, so ZhanHun added since the last open are included.
        zhanHunDict = new AldaRix.Common.DictionaryView<int, ZhanHunData>();
        if (AldaRix.GameEngine.Logic.Global.Data.roleData.ZhanHunDataList != null)
        {
            for (int i = 0; i < AldaRix.GameEngine.Logic.Global.Data.roleData.ZhanHunDataList.Count; i++)
            {
                zhanHunDict[AldaRix.GameEngine.Logic.Global.Data.roleData.ZhanHunDataList[i].ZhanHunID] = AldaRix.GameEngine.Logic.Global.Data.roleData.ZhanHunDataList[i];
            }
        }
        AldaRix.GameFramework.Logic.Super.ParseMainQuickKeys(AldaRix.GameEngine.Logic.Global.Data.roleData.MainQuickBarKeys);

        // Tabs must be wired before InitMiddleInfo, because ClickSkillTab calls SetActiveState,
        // which walks TabArr.
        ProcessTab();
        
        // Scheme pages are 592 units apart on the strip, so scheme 1 sits at x 0 and scheme 3 at x
        // -1184.
        m_SkilllConfigList.transform.localPosition = new Vector3(-592 * (AldaRix.GameEngine.Logic.Global.Data.roleData.ZhanHunSchemeID - 1), 0);
        TweenPosition tween = m_SkilllConfigList.GetComponent<TweenPosition>();
        // from and to are both set to the resting spot, because MoveZhanHunCell first snaps the
        // strip to tween.to before starting a new slide.
        tween.from = m_SkilllConfigList.transform.localPosition;
        tween.to = m_SkilllConfigList.transform.localPosition;

        // With no schemes the method returns before Instance is set and before any skill list or
        // slot is drawn.
        if (AldaRix.GameEngine.Logic.Global.Data.roleData.ZhanHunSchemes == null)
            return;

        InitMiddleInfo(AldaRix.GameEngine.Logic.Global.Data.roleData.ZhanHunSchemeID);
        Instance = this;
        ClickSkillTab(m_SkillUse.gameObject);
    }

    public override void Close()
    {
        base.Close();
        Instance = null;
        var instance = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_SkillTips);
        SkillTipsUILogic skillTipLogic = instance as SkillTipsUILogic;
        if (skillTipLogic != null && skillTipLogic.isOpen())
        {
            skillTipLogic.Close();
        }
    }


    /// <summary>
    /// 初始化战魂套中间的数据
    /// </summary>
    void InitMiddleInfo(int schemeID)
    {
        // schemeID must be a key of ZhanHunSchemes, or the index below throws.
        curScheme = schemeID;
        curZhunSchemeData = AldaRix.GameEngine.Logic.Global.Data.roleData.ZhanHunSchemes[schemeID];

        // The arrows assume schemes numbered 1 to Count. With 3 schemes, scheme 2 shows both
        // arrows and scheme 3 shows only the left one.
        m_Left.gameObject.SetActive(curScheme > 1 && AldaRix.GameEngine.Logic.Global.Data.roleData.ZhanHunSchemes.Count > 1);
        m_Right.gameObject.SetActive(curScheme < AldaRix.GameEngine.Logic.Global.Data.roleData.ZhanHunSchemes.Count && AldaRix.GameEngine.Logic.Global.Data.roleData.ZhanHunSchemes.Count > 1);

        // The skill tab is rebuilt for the new scheme, so its equipped markers and sort order
        // follow the scheme shown.
        ClickSkillTab(m_SkillUse.gameObject);

        ShowEquipSkill();


    }

    void ClickLeft(GameObject go)
    {
        // curScheme steps before the key check, and the slide uses dir 1, which moves the strip
        // +592 toward the lower-numbered page.
        curScheme--;

        if (!AldaRix.GameEngine.Logic.Global.Data.roleData.ZhanHunSchemes.ContainsKey(curScheme))
        {
            return;
        }

        MoveZhanHunCell(1);
    }

    void ClickRight(GameObject go)
    {
        // Mirror of ClickLeft: the next scheme sits one page to the right, so the strip moves
        // -592.
        curScheme++;

        if (!AldaRix.GameEngine.Logic.Global.Data.roleData.ZhanHunSchemes.ContainsKey(curScheme))
        {
            return;
        }

        MoveZhanHunCell(-1);
    }

    void MoveZhanHunCell(int dir)
    {
        // Arrow visibility is set now, before the slide, so the user sees the target scheme's
        // arrows at once.
        m_Left.gameObject.SetActive(curScheme > 1 && AldaRix.GameEngine.Logic.Global.Data.roleData.ZhanHunSchemes.Count > 1);
        m_Right.gameObject.SetActive(curScheme < AldaRix.GameEngine.Logic.Global.Data.roleData.ZhanHunSchemes.Count && AldaRix.GameEngine.Logic.Global.Data.roleData.ZhanHunSchemes.Count > 1);

        // Current data switches at once so the onFinished callback can read the new SchemeID.
        curZhunSchemeData = AldaRix.GameEngine.Logic.Global.Data.roleData.ZhanHunSchemes[curScheme];
        TweenPosition tween = m_SkilllConfigList.GetComponent<TweenPosition>();
        // Snapping to the previous target ends any slide still running. Without it, the new from
        // and to would be taken mid-motion and the strip would drift off the page grid.
        tween.transform.localPosition = tween.to;
        tween.from = m_SkilllConfigList.transform.localPosition;
        // From scheme 2 at x -592, a right click (dir -1) slides to -1184.
        tween.to = new Vector3(m_SkilllConfigList.transform.localPosition.x + 592 * (dir), m_SkilllConfigList.transform.localPosition.y, m_SkilllConfigList.transform.localPosition.z);
        tween.ResetToBeginning();
        tween.PlayForward();
        // The last argument makes the callback one-shot, so each slide redraws the scheme once
        // instead of stacking handlers across clicks.
        EventDelegate.Add(tween.onFinished, () =>
        {
            InitMiddleInfo(curZhunSchemeData.SchemeID);
        }, true);
    }

    /// <summary>
    /// 显示属性
    /// </summary>
    public void ShowAttribute()
    {
        // With no scheme only the fight number is blanked; the attribute tables keep their old
        // rows.
        if (curZhunSchemeData == null)
        {
            m_FightNum.text = string.Empty;
            return;
        }
        m_BaseAttrTable.Clear();
        m_ActiveAttrTable.Clear();

        // Each item's attributes come from the ZhanHunVO row keyed by ZhanHunID * 100 + star
        // level; ID 12 at star 3 reads row 1203.
        IEnumerator<KeyValuePair<int, ZhanHunSchemeItem>> it = curZhunSchemeData.Items.GetEnumerator();
        ZhanHunSchemeItem zhanHunItem = null;
        ZhanHunVO zhanHun = null;
        List<ParseAttribute> listSkillAttr = new List<ParseAttribute>();

        ParseAttribute addAttr = null;

        ZhanHunShapeVO zhanHunShape = null;
        while (it.MoveNext())
        {
            zhanHunItem = it.Current.Value;

            zhanHun = ConfigVO<ZhanHunVO>.Instance.GetData(zhanHunItem.ZhanHunID * 100 + zhanHunDict[zhanHunItem.ZhanHunID].StarLvl);
            ParseAttribute zhanHunAttr = new ParseAttribute(zhanHun.Property);
            // The first item's attributes start the sum, and later items are added with the
            // ParseAttribute + operator.
            addAttr = addAttr == null ? zhanHunAttr : addAttr + zhanHunAttr;
            zhanHunShape = ConfigVO<ZhanHunShapeVO>.Instance.GetData(zhanHun.Shape);
            // Combo rows for this ZhanHun go into the active table that was cleared above.
            AddZhanHunZuHe(zhanHunItem.ZhanHunID);
        }

        if (addAttr != null)
        {
            m_FightNum.text = addAttr.CalacZhanLi().ToString();


            var addAttrList = addAttr.GetAttrList();
            IEnumerator<KeyValuePair<string, string>> itAttr = addAttrList.GetEnumerator();
            GameObject addAttrGo = null;
            string attrLan;
            while (itAttr.MoveNext())
            {
                addAttrGo = NGUITools.AddChild(m_BaseAttrTable.gameObject, m_BaseAttrLabel);
                addAttrGo.SetActive(true);
                //文本
                if (UIConst.ATTRDICT.TryGetValue(itAttr.Current.Key, out attrLan))
                {
                    addAttrGo.GetComponent<UILabel>().text = UIConst.ATTRDICT[itAttr.Current.Key];
                }
                else
                {
                    Debug.LogError("can't find key " + itAttr.Current.Key);
                }
                GetLabel(AttrValue, addAttrGo).text = itAttr.Current.Value;
                // The add-value label in the template is hidden for the summed list.
                GetLabel(addValue, addAttrGo).gameObject.SetActive(false);
            }
        }
        else
        {
            m_FightNum.text = string.Empty;
        }

        // Tables are laid out only after every clone is in place, so rows don't overlap.
        m_BaseAttrTable.Reposition();
        m_ActiveAttrTable.Reposition();
        m_ZhanHunAttrTable.Reposition();
    }
    /// <summary>
    /// Linear scan of the role's learned skills; a null list counts as not learned.
    /// </summary>
    bool SkillActive(int skillID)
    {
        if (AldaRix.GameEngine.Logic.Global.Data.roleData.SkillDataList == null)
            return false;
        for (int i = 0; i < AldaRix.GameEngine.Logic.Global.Data.roleData.SkillDataList.Count; i++)
        {
            if (skillID == AldaRix.GameEngine.Logic.Global.Data.roleData.SkillDataList[i].SkillID)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 初始化技能
    /// </summary>
    void InitSkillList()
    {
        // The table is emptied first, because each tab click calls this again.
        m_SkillTable.Clear();

        // Missing scheme data shows a hint and closes the whole window instead of drawing an empty
        // list.
        if (curZhunSchemeData == null || curZhunSchemeData.SkillIDs == null)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_ZHANHUNSHUJUCUOWU6992"), 0, MainHintLogic.HintIconType.Goods);
            Close();
            return;
        }

        for (int i = 0; i < skillIDList.Count; i++)
        {
            SkillRelateVO skillRelateVO = null;
            MagicInfoVO data = null;
            SkillData skillSvrData = null;
            MagicInfoVO data1 = null;
            MagicInfoVO data2 = null;
            int skillID = skillIDList[i];
            // IDs of zero or less, and IDs lacking either config row, get no item.
            if (skillID <= 0)
                continue;

            data = ConfigVO<MagicInfoVO>.Instance.GetData(skillID);
            skillRelateVO = ConfigVO<SkillRelateVO>.Instance.GetData(skillID);

            if (data == null || skillRelateVO == null)
                continue;

            skillSvrData = SkillManager.GetSkillDataByID(skillID);

            GameObject skillGo = NGUITools.AddChild(m_SkillTable.gameObject, m_SkillItem);
            aTmUIPanel.childModulePanels.Add(skillGo.GetComponent<TMUIModulePanel>());
            skillGo.SetActive(true);
            // The item's name holds its skill ID; ClickSkillListItem, RefreshSkill and
            // SortSkillTable all parse it back with int.Parse.
            skillGo.name = skillID.ToString();

            UITexture skillTexture = GetUITexture(SkillTexture, skillGo);
            UIEventListener.Get(skillGo).onClick = ClickSkillListItem;
            if (skillTexture != null)
            {
                var netImage = skillTexture.GetComponent<ShowNetImage>();
                if (netImage != null)
                    netImage.URL = string.Format(SkillIcon_Str, data.MagicIcon);
            }

            // The equipped marker shows when the current scheme already holds this skill.
            GetSprite(AlreadEquip, skillGo).gameObject.SetActive(curZhunSchemeData.ContainSkill(skillID));

            //判断技能解锁条件
            bool bactive = SkillActive(skillID);

            if (bactive)
            {
                GetSprite(LockSkill, skillGo).gameObject.SetActive(false);
                GetLabel(LockLevel, skillGo).gameObject.SetActive(false);
            }
            else
            {
                GetSprite(LockSkill, skillGo).gameObject.SetActive(true);
                GetLabel(LockLevel, skillGo).gameObject.SetActive(true);
                // With no LearnTask, or no matching task row, the lock label keeps the template
                // text.
                if (!string.IsNullOrEmpty(data.LearnTask))
                {
                    TaskVO taskData = ConfigVO<TaskVO>.Instance.GetData(AldaRix.GameEngine.Logic.Global.SafeConvertToInt32(data.LearnTask));
                    if (taskData != null)
                    {
                        GetLabel(LockLevel, skillGo).text = AldaRix.GameEngine.Logic.Global.GetLang(string.Format(Localization.Get("STR_WANCHENGRENWUKAIQI6993"), new string[] { taskData.Title }));
                    }
                }
            }


            // skillNeed must have at least two entries, because entries 0 and 1 are read below as
            // the two related skills shown on the item.
            List<KeyValuePair<int, int>> comondList = skillRelateVO.skillNeed;
            // Both element sprites come from the same Partial value, through GetYuanSuImg.
            GetSprite(need1, skillGo).spriteName = GetYuanSuImg(skillRelateVO.Partial);
            GetSprite(need2, skillGo).spriteName = GetYuanSuImg(skillRelateVO.Partial);
            KeyValuePair<int, int> pair = comondList[0];
            data1 = ConfigVO<MagicInfoVO>.Instance.GetData(pair.Key);
            UILabel label3 = GetLabel(needNum1, skillGo);
            var texNet1 = GetUITexture(SkillTexture1, skillGo).GetComponent<ShowNetImage>();
            texNet1.URL = AldaRix.GameEngine.Logic.PathUtils.GetSkillIconStringLX(data1);
            data1 = ConfigVO<MagicInfoVO>.Instance.GetData(pair.Key);
            UILabel label = GetLabel(skillName1, skillGo);
            label.text = data1.Name;
            var condition = 0;
            // LearnCondition is read as comma-separated with the level in the second field, so
            // "1,35" gives level 35. An empty value leaves 0, which any role level meets.
            if (data1.LearnCondition.Trim().Length != 0)
            {
                condition = int.Parse(data1.LearnCondition.Split(',')[1]);
            }
            UISprite bg1 = GetSprite(GraySp1, skillGo);
            // If the role meets the level, the name gets a colour gradient and the gray cover
            // hides. Otherwise the name is grayed and the hint shows the needed level through the
            // localized format.
            if (AldaRix.GameEngine.Logic.Global.Data.roleData.Level >= condition)
            {
                label.applyGradient = true;
                label.color = TMUITool.HexToColorEx(0xFFFFFF);
                label.gradientTop = TMUITool.HexToColorEx(0xEDD79B);
                label.gradientBottom = TMUITool.HexToColorEx(0xBC8C51);
                label3.color = TMUITool.HexToColorEx(0x3EB431);
                label3.text = string.Empty;
                bg1.gameObject.SetActive(false);
            }
            else
            {
                label.applyGradient = false;
                label.color = TMUITool.HexToColorEx(0x677880);
                label3.color = TMUITool.HexToColorEx(0xE24B35);
                label3.text = string.Format(Localization.Get("STR_JIKAIQI6237"), condition);
                bg1.gameObject.SetActive(true);
            }

            pair = comondList[1];
            data2 = ConfigVO<MagicInfoVO>.Instance.GetData(pair.Key);
            label3 = GetLabel(needNum2, skillGo);
            condition = 0;
            if (data2.LearnCondition.Trim().Length != 0)
            {
                condition = int.Parse(data2.LearnCondition.Split(',')[1]);
            }
            var texNet2 = GetUITexture(SkillTexture2, skillGo).GetComponent<ShowNetImage>();
            texNet2.URL = AldaRix.GameEngine.Logic.PathUtils.GetSkillIconStringLX(data2);
            data2 = ConfigVO<MagicInfoVO>.Instance.GetData(pair.Key);
            label = GetLabel(skillName2, skillGo);
            label.text = data2.Name;
            // The drag cell carries the skill ID and is named "Dragcell" plus the ID, such as
            // "Dragcell1001", so each item's cell has its own name.
            GetGameObject(Dragcell, skillGo).GetComponent<SkillCellDrag>().SkillID = skillID;
            GetGameObject(Dragcell, skillGo).gameObject.name = Dragcell + skillID;
            UISprite bg2 = GetSprite(GraySp2, skillGo);
            if (AldaRix.GameEngine.Logic.Global.Data.roleData.Level >= condition)
            {
                label.applyGradient = true;
                label.color = TMUITool.HexToColorEx(0xFFFFFF);
                label.gradientTop = TMUITool.HexToColorEx(0xEDD79B);
                label.gradientBottom = TMUITool.HexToColorEx(0xBC8C51);
                label3.color = TMUITool.HexToColorEx(0x3EB431);
                label3.text = string.Empty;
                bg2.gameObject.SetActive(false);
            }
            else
            {
                label.applyGradient = false;
                label.color = TMUITool.HexToColorEx(0x677880);
                label3.color = TMUITool.HexToColorEx(0xE24B35);
                label3.text = string.Format(Localization.Get("STR_JIKAIQI6237"), condition);
                bg2.gameObject.SetActive(true);
            }
        }
        // Reposition applies SortSkillTable, and ResetPosition moves the scroll view back to its
        // start after the rebuild.
        m_SkillTable.Reposition();
        m_SkillScrollView.ResetPosition();
    }

    void AddZhanHunZuHe(int zhanHunID)
    {
        // Every combo row is scanned. A row is kept when it lists this ZhanHun as a partner and
        // the scheme doesn't already hold all of its partners; break stops after the first match,
        // so one call adds a row at most once.
        IEnumerator<KeyValuePair<int, ZhanHunZeHeVO>> it = ConfigVO<ZhanHunZeHeVO>.Instance.GetData().GetEnumerator();
        AldaRix.Common.ListView<ZhanHunZeHeVO> zuhelist = new AldaRix.Common.ListView<ZhanHunZeHeVO>();
        while (it.MoveNext())
        {
            for (int i = 0; i < it.Current.Value.Partner.Count; i++)
            {
                var vo = it.Current;
                if (vo.Value.Partner[i] == zhanHunID)
                {
                    //组合中拥有了就不显示了
                    if (!AllPartnersInScheme(it.Current.Value))
                    {
                        zuhelist.Add(it.Current.Value);
                        break;
                    }
                }
            }
        }

        // Each row shows two partners, because j also advances inside the loop. Partners [5, 8, 9]
        // give one row with 5 and 8 and a second row with 9 alone.
        for (int i = 0; i < zuhelist.Count; i++)
        {
            for (int j = 0; j < zuhelist[i].Partner.Count; j++)
            {

                GameObject zuHeGo = NGUITools.AddChild(m_ActiveAttrTable.gameObject, m_ZuHeItem.gameObject);
                zuHeGo.SetActive(true);
                zuHeGo.name = zuhelist[i].ID.ToString();
                // Icons use the star-1 ZhanHunVO row, ID * 100 + 1, so partner 5 reads row 501
                // whatever its owned star level.
                ZhanHunVO zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(zuhelist[i].Partner[j] * 100 + 1);
                ZhanHunShapeVO zhanHunShape = ConfigVO<ZhanHunShapeVO>.Instance.GetData(zhanHunVO.Shape);
                UITexture zhanHunTex = GetUITexture(ZhanHun1, zuHeGo);
                if (zhanHunTex != null)
                {
                    var netImage = zhanHunTex.GetComponent<ShowNetImage>();
                    netImage.URL = string.Format(ZhanHunURL, zhanHunVO.Picture);
                }
                GetLabel(SkillEffect, zuHeGo).text = zuhelist[i].Skill;
                // On an odd partner count the last row keeps its template second icon.
                if (zuhelist[i].Partner.Count <= j + 1)
                    continue;
                j = j + 1;
                zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(zuhelist[i].Partner[j] * 100 + 1);
                zhanHunShape = ConfigVO<ZhanHunShapeVO>.Instance.GetData(zhanHunVO.Shape);
                var texture = GetUITexture(ZhanHun2, zuHeGo);
                if (texture != null)
                {
                    var netImage = texture.GetComponent<ShowNetImage>();
                    netImage.URL = string.Format(ZhanHunURL, zhanHunVO.Picture);
                }
            }
        }

        // Layout runs only when rows were added; ShowAttribute also repositions afterwards.
        if (zuhelist.Count > 0)
            m_ActiveAttrTable.Reposition();
    }

    /// <summary>
    /// Returns true only if every partner ID is a key of the current scheme's Items. An empty
    /// partner list gives true.
    /// </summary>
    private bool AllPartnersInScheme(ZhanHunZeHeVO vo)
    {
        for (int j = 0; j < vo.Partner.Count; j++)
        {
            if (!curZhunSchemeData.Items.ContainsKey(vo.Partner[j]))
                return false;
        }
        return true;
    }

    void ClickSkillListItem(GameObject go)
    {
        int skillID = int.Parse(go.name);
        // The tip marks the skill as equipped only when it is both learned and in the current
        // scheme.
        ShowSkillTip(skillID, SkillActive(skillID) && curZhunSchemeData.ContainSkill(skillID));
    }

    void ClickEquipSkillItem(GameObject go)
    {
        int skillID = go.GetComponent<SkillCell>().skillID;
        // Skills clicked in a slot always open the tip with the equipped flag false.
        ShowSkillTip(skillID, false);
    }

    private void ShowSkillTip(int skillID, bool isEquiped = false)
    {
        // The tips window is opened first, then filled through its static Instance; if that is
        // still null, no data is passed.
        TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_SkillTips,
                       true, false, true, true);
        if (SkillTipsUILogic.Instance != null)
        {
            SkillTipsUILogic.Instance.ShowSkillTips(curZhunSchemeData, skillID, isEquiped);
        }
    }

    void ShowEquipSkill()
    {
        if (curZhunSchemeData == null)
        {
            Debug.LogError("战魂套数据错误");
            return;
        }

        // Scheme N's page is strip child N-1, matching the 592-unit layout set in OnUILoadFinish.
        // Slot i there pairs with SkillIDs[i] and openLevel[i].
        SkillContainer skillContainer = m_SkilllConfigList.transform.GetChild(curZhunSchemeData.SchemeID-1).GetComponent<SkillContainer>();

        for (int i = 0; i < curZhunSchemeData.SkillIDs.Length; i++)
        {
            if (curZhunSchemeData.SkillIDs[i] != 0)
            {
                // A filled slot gets its skill and click handler, and its lock covers are cleared.
                ProcessDropCell(skillContainer.cellList[i].gameObject, curZhunSchemeData.SkillIDs[i]);
            }
            else
            {
                var level = openLevel[i];

                var bgGet = GetSprite(LockSkill, skillContainer.cellList[i].transform.parent.gameObject);
                var labelGet = GetLabel(LockLevel, skillContainer.cellList[i].transform.parent.gameObject);
                var texGet = GetUITexture(MainTexture, skillContainer.cellList[i].transform.parent.gameObject);

                // An empty slot above the role's level shows the lock and its opening level. An
                // empty open slot hides the lock, label and icon.
                if (level > AldaRix.GameEngine.Logic.Global.Data.roleData.Level)
                {
                    labelGet.gameObject.SetActive(true);
                    labelGet.text = AldaRix.GameEngine.Logic.Global.SetLevel(level, true, true) + Localization.Get("STR_KAIQI7");
                    bgGet.gameObject.SetActive(true);
                }
                else
                {
                    labelGet.gameObject.SetActive(false);
                    bgGet.gameObject.SetActive(false);
                    
                    if (texGet != null)
                    {
                        texGet.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    public void DropSkill(GameObject go, int skillID)
    {
        SkillCell cell = go.GetComponent<SkillCell>();

        // The slot's idx chooses its opening level; a slot still locked rejects the drop.
        int level = openLevel[cell.idx];
        if (level > AldaRix.GameEngine.Logic.Global.Data.roleData.Level)
        {
            //resume skill

            SkillContainer skillContainer = m_SkilllConfigList.transform.GetChild(curZhunSchemeData.SchemeID - 1).GetComponent<SkillContainer>();

            SkillCell dragCell = null;
            // The page's cell already holding this skill is reactivated, so it is visible again
            // after a rejected drop.
            for (int i = 0; i < skillContainer.cellList.Length; i++)
            {
                if (skillContainer.cellList[i].skillID == skillID)
                {
                    dragCell = skillContainer.cellList[i];
                    break;
                }
            }

            if (null != dragCell)
            {
                dragCell.gameObject.SetActive(true);
            }

            // A rejected drop shows a hint and sends nothing to the server.
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_JINENGWEIZHIWEIJIE6994"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        // The slot is updated before the server answers; RefreshSkill later redraws it from the
        // returned scheme.
        ProcessDropCell(go, skillID);

        // The message carries role ID, scheme number, slot index and skill ID, passed with ":" as
        // the separator argument.
        var sendMsg = TMTools.GetStringWithSplitStr(":",
            AldaRix.GameEngine.Logic.Global.Data.RoleID, curScheme, cell.idx, skillID);



        AldaRix.GameEngine.GameUIFrameLogic.GetInstance().SendMessage(
            AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_ZHANHUN_SCHEME_SKILL, sendMsg);

    }

    void ProcessDropCell(GameObject go, int skillID)
    {

        // Cell-level setup: the cell is shown, wired to ClickEquipSkillItem, and both its
        // SkillCell and SkillCellDrag take the skill ID.
        go.SetActive(true);
        UIEventListener.Get(go).onClick = ClickEquipSkillItem;
        go.GetComponent<SkillCell>().skillID = skillID;
        go.GetComponent<SkillCellDrag>().SkillID = skillID;

        // The lock covers and the icon live on the cell's parent slot frame, so go is switched to
        // it.
        go = go.transform.parent.gameObject;
        MagicInfoVO data = ConfigVO<MagicInfoVO>.Instance.GetData(skillID);
        SkillRelateVO skillNeedVO = ConfigVO<SkillRelateVO>.Instance.GetData(skillID);

        GetSprite(LockSkill, go).gameObject.SetActive(false);
        GetLabel(LockLevel, go).gameObject.SetActive(false);


        // Without a SkillRelateVO row the lock is cleared but the icon keeps its previous image.
        if (skillNeedVO == null)
            return;

        GetUITexture(MainTexture, go).GetComponent<ShowNetImage>().URL = string.Format(SkillIcon_Str, data.MagicIcon);
        GetUITexture(MainTexture, go).gameObject.SetActive(true);
    }

    public void RefreshSkill(ZhanHunSchemeData schemeData)
    {
        // Answers for another scheme, or empty ones, leave the screen as it is.
        if (schemeData == null || curZhunSchemeData.SchemeID != schemeData.SchemeID)
            return;

        curZhunSchemeData = schemeData;
        ShowEquipSkill();

        // Only the equipped markers are updated; the list items are not rebuilt.
        for (int i = 0; i < m_SkillTable.transform.childCount; i++)
        {
            GameObject skillGo = m_SkillTable.transform.GetChild(i).gameObject;
            //判断战魂套里是否存在该技能
            if (curZhunSchemeData.ContainSkill(int.Parse(skillGo.name)))
            {
                GetSprite(AlreadEquip, skillGo).gameObject.SetActive(true);

            }
            else
            {
                GetSprite(AlreadEquip, skillGo).gameObject.SetActive(false);
            }
        }

        // Counts filled slots among the first four; SkillIDs of [1001, 0, 1003, 0] give 2.
        int equipSkillCount = 0;
        if (curZhunSchemeData.SkillIDs.Length > 0 && curZhunSchemeData.SkillIDs[0] != 0)
            equipSkillCount++;
        if (curZhunSchemeData.SkillIDs.Length > 1 && curZhunSchemeData.SkillIDs[1] != 0)
            equipSkillCount++;
        if (curZhunSchemeData.SkillIDs.Length > 2 && curZhunSchemeData.SkillIDs[2] != 0)
            equipSkillCount++;
        if (curZhunSchemeData.SkillIDs.Length > 3 && curZhunSchemeData.SkillIDs[3] != 0)
            equipSkillCount++;

        UserHelpManager.Instance.OnDragGuideEnd(equipSkillCount);

        // Repositioning sorts the list again, since equipped status changes SortSkillTable's keys.
        m_SkillTable.Reposition();
    }

    /// <summary>
    /// Sort keys: a learned skill is divided by 1000 if in the scheme and by 100 if not, and an
    /// unlearned skill keeps its raw ID. For 1001 equipped, 1002 learned and 1003 unlearned, the
    /// keys are 1, 10 and 1003, so that order results.
    /// </summary>
    int SortSkillTable(Transform a, Transform b)
    {
        int skillIDA = int.Parse(a.name);
        int skillIDB = int.Parse(b.name);



        int skillSortIDA = skillIDA * 1000;
        int skillSortIDB = skillIDB * 1000;

        var skillDataA = SkillManager.GetSkillDataByID(skillIDA);

        if (skillDataA != null)
        {
            skillIDA = skillIDA / (curZhunSchemeData.ContainSkill(skillIDA) ? 1000 : 100);
        }
        var skillDataB = SkillManager.GetSkillDataByID(skillIDB);

        if (skillDataB != null)
        {
            skillIDB = skillIDB / (curZhunSchemeData.ContainSkill(skillIDB) ? 1000 : 100);
        }

        int result = skillIDA - skillIDB;

        return result;
    }


    protected override void AddListenerToGameEventComMangerPtr()
    {

        base.AddListenerToGameEventComMangerPtr();
    }

    /// <summary>
    /// Maps the element type to a sprite name; any value other than Water or Fire gets the Land
    /// sprite.
    /// </summary>
    public static string GetYuanSuImg(ZhanHunType type)
    {
        string str = null;
        if (type == ZhanHunType.Land)
        {
            str = "YuanSu_Di";
        }
        else if (type == ZhanHunType.Water)
        {
            str = "YuanSu_Shui";
        }
        else if (type == ZhanHunType.Fire)
        {
            str = "YuanSu_Huo";
        }
        else
        {
            str = "YuanSu_Di";
        }
        return str;
    }

    /// <summary>
    /// The two tab sprites, filled by ProcessTab; SetActiveState styles each of them.
    /// </summary>
    UISprite[] TabArr = new UISprite[2];

    private void ProcessTab()
    {
        TabArr[0] = m_AllAttrTab;
        TabArr[1] = m_SkillUse;
        
        UIEventListener.Get(m_AllAttrTab.gameObject).onClick = ClickAllAttrTab;
        UIEventListener.Get(m_SkillUse.gameObject).onClick = ClickSkillTab;

    }

    /// <summary>
    /// Shows the skill list, hides the attribute panel and rebuilds the list from current data on
    /// every click.
    /// </summary>
    void ClickSkillTab(GameObject go)
    {
        SetActiveState(m_SkillUse);
        m_AllAttrDesc.gameObject.SetActive(false);
        m_SkillScrollView.gameObject.SetActive(true);
        InitSkillList();

    }

    /// <summary>
    /// Shows the attribute panel, hides the skill list and recomputes the sums and combo rows.
    /// </summary>
    void ClickAllAttrTab(GameObject go)
    {
        SetActiveState(m_AllAttrTab);
        m_AllAttrDesc.gameObject.SetActive(true);
        m_SkillScrollView.gameObject.SetActive(false);
        ShowAttribute();

    }

    /// <summary>
    /// The tab passed in gets the selected sprite and label colour and the other tab the unselected
    /// pair. Each tab's label must be its first child.
    /// </summary>
    void SetActiveState(UISprite sprite)
    {

        for (int i = 0; i < TabArr.Length; i++)
        {
            if (sprite == TabArr[i])
            {
                TabArr[i].spriteName = "yeqian_03";
                TabArr[i].transform.GetChild(0).GetComponent<UILabel>().color = TMUITool.HexToColorEx(0xE1D4A9);
            }
            else
            {
                TabArr[i].spriteName = "yeqian_04";
                TabArr[i].transform.GetChild(0).GetComponent<UILabel>().color = TMUITool.HexToColorEx(0x677880);
           
            }
        }
    }
}
