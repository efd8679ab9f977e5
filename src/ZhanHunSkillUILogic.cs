/*
 * Builds and refreshes a full-screen window for ZhanHun schemes: a row of scheme tabs, a grid of
 * placed ZhanHun shapes, a warehouse list of unplaced ZhanHun, a skill list, a summed attribute
 * panel and an upgrade dialog. After the layout loads, OnUILoadFinish wires the two page tabs,
 * builds the scheme tabs and selects the role's current scheme. Switching schemes rebuilds
 * zhanHunDict first, then the skill list, placed shapes and attributes, because those later steps
 * read star levels from zhanHunDict. Grid edits and upgrades only send command strings to the
 * server here. Other code pushes new scheme data back in through the static Instance and the
 * public Load, UnLoad, ShowAttribute and UpdateZhanHunLevel methods.
 */
using AldaRix.Common;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameEngine;

public class ZhanHunSkillUILogic : SelroRel
{
    /// <summary>
    /// Child object names looked up in the loaded layout; a rename in the prefab must be matched
    /// here, or the matching Get call finds nothing.
    /// </summary>
    const string AttrLabel = "AttrLabel";
    const string AttrValue = "AttrValue";
    const string addValue = "addValue";
    const string Texture = "Texture";
    const string StarLevel = "StarLevel";
    const string CloseBtn = "CloseBtn";
    const string UpgradeBtn = "UpgradeBtn";
    const string Now = "Now";
    const string Future = "Future";
    const string CloseBg = "CloseBg";
    const string NowValue = "NowValue";
    const string AddValue = "AddValue";
    const string CostJinBi = "CostJinBi";
    const string IconTrans = "IconTrans";
    const string Switch = "Switch";
    const string need1 = "need1";
    const string activeBackground1 = "activeBackground1";
    const string activeForeground1 = "activeForeground1";
    const string need2 = "need2";
    const string activeBackground2 = "activeBackground2";
    const string activeForeground2 = "activeForeground2";
    const string skillName1 = "skillName1";
    const string skillName2 = "skillName2";
    const string SkillTexture = "SkillTexture";
    const string SkillTexture2 = "SkillTexture2";
    const string SkillTexture1 = "SkillTexture1";
    const string activePt1 = "activePt1";
    const string activePt2 = "activePt2";
    const string LockSkill = "LockSkill";
    const string Upgrade = "Upgrade";
    const string Unload = "Unload";
    const string Cangku = "Cangku";
    const string SkillUse = "SkillUse";
    const string Shape = "Shape";
    const string Attr = "Attr";
    const string EarthNum = "EarthNum";
    const string FireNum = "FireNum";
    const string WaterNum = "WaterNum";
    const string Scheme1 = "Scheme1";
    const string Scheme2 = "Scheme2";
    const string Scheme3 = "Scheme3";
    const string Scheme4 = "Scheme4";
    const string BaseAttrBg = "BaseAttrBg";
    const string ActiveAttrBg = "ActiveAttrBg";
    const string ZhanHunLevel = "ZhanHunLevel";
    const string FightNum = "FightNum";
    const string CellConfig = "CellConfig";
    const string Content = "Content";
    const string ZhanhunItem = "ZhanhunItem";
    const string SkillItem = "SkillItem";
    const string BaseAttrLabel = "BaseAttrLabel";
    const string UpgradeDlg = "UpgradeDlg";
    const string SkillTable = "SkillTable";
    const string ZhanHunGrid = "ZhanHunGrid";
    const string ActiveAttrTable = "ActiveAttrTable";
    const string BaseAttrTable = "BaseAttrTable";
    const string ZhanHunAttrTable = "ZhanHunAttrTable";
    const string SkillScrollView = "SkillScrollView";
    const string ZhanHunScrollView = "ZhanHunScrollView";
    const string AttrScrollView = "AttrScrollView";

    /// <summary>
    /// Formatted with a 1-based index, so tab i of the scheme list is found under the name
    /// Scheme{i+1}.
    /// </summary>
    const string Scheme_Name_Str = "Scheme{0}";
    /// <summary>
    /// Public because the same icon path pattern is used for any skill ID; for example, skill 1203
    /// yields the path ending in Skill/1203.png.
    /// </summary>
    public const string SkillIcon_Str = "NetImages/GameRes/Images/Skill/{0}.png";

    /// <summary>
    /// Set only after scheme data is known to exist in OnUILoadFinish and cleared in Close, so
    /// callers elsewhere must null-check it before pushing updates.
    /// </summary>
    public static ZhanHunSkillUILogic Instance;

    private TMButton m_CloseBtn;
    private TMButton m_UpgradeBtn;
    private UISprite m_Now;
    private UISprite m_Future;
    private UISprite m_CloseBg;
    private UILabel m_NowValue;
    private UILabel m_AddValue;
    private UILabel m_CostJinBi;
    private GameObject m_IconTrans;
    private TMButton m_Upgrade;
    private TMButton m_Unload;
    private UISprite m_Cangku;
    private UISprite m_SkillUse;
    private UISprite m_Shape;
    private UISprite m_Attr;
    private UISprite m_EarthNum;
    private UISprite m_FireNum;
    private UISprite m_WaterNum;
    private UISprite m_Scheme1;
    private UISprite m_Scheme2;
    private UISprite m_Scheme3;
    private UISprite m_Scheme4;
    private UISprite m_BaseAttrBg;
    private UISprite m_ActiveAttrBg;
    private UILabel m_ZhanHunLevel;
    private UILabel m_FightNum;
    private GameObject m_CellConfig;
    private GameObject m_Content;
    private GameObject m_ZhanhunItem;
    private GameObject m_SkillItem;
    private GameObject m_BaseAttrLabel;
    private GameObject m_UpgradeDlg;

    private UITable m_SkillTable;
    private UITable m_ZhanHunGrid;
    private UITable m_ActiveAttrTable;
    private UITable m_BaseAttrTable;
    private UITable m_ZhanHunAttrTable;

    private UIScrollView m_SkillScrollView;
    private UIScrollView m_ZhanHunScrollView;
    private UIScrollView m_AttrScrollView;

    private UIPopupList mAttrPopupList;

    /// <summary>
    /// The scheme currently shown; SwicthZhanHunTab compares against it to skip rebuilding, and
    /// LoadZhanHun and UnLoadZhanHun overwrite it with the server's newer copy.
    /// </summary>
    private ZhanHunSchemeData curZhunSchemeData;

    /// <summary>
    /// Keys 0 to 3 are the filter choices; OnAttrFilterChange compares the popup's displayed text
    /// against these localized values, with 0 showing everything, 1 Land, 2 Water and 3 Fire.
    /// </summary>
    private Dictionary<int, string> ZhanHunTypeStrDict = new Dictionary<int, string>()
    {
        {0, Localization.Get("STR_Common_All")},
        {1, Localization.Get("STR_DI6989")},
        {2, Localization.Get("STR_SHUI6990")},
        {3, Localization.Get("STR_HUO6991")},
    };

    /// <summary>
    /// Rebuilt from ZhanHunDataList on every scheme switch and keyed by ZhanHunID; it is where star
    /// levels come from when computing config keys for placed and filtered items.
    /// </summary>
    private DictionaryView<int, ZhanHunData> zhanHunDict;

    public int curScheme = 1;

    /// <summary>
    /// Holds exactly the warehouse tab and the skill tab, filled in ProcessTab, so SetActiveState
    /// can highlight one and dim the other.
    /// </summary>
    private UISprite[] TabArr = new UISprite[2];

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ZhanHunSkill;
    }

    /// <summary>
    /// Upgrade dialog controls are looked up under m_UpgradeDlg, so that object must be fetched
    /// before them. The close button and the background click both only hide the dialog, while the
    /// upgrade button sends the request.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        m_Upgrade = GetTMButton(Upgrade);
        m_Unload = GetTMButton(Unload);
        m_Cangku = GetSprite(Cangku);
        m_SkillUse = GetSprite(SkillUse);
        m_Shape = GetSprite(Shape);
        m_Attr = GetSprite(Attr);
        m_EarthNum = GetSprite(EarthNum);
        m_FireNum = GetSprite(FireNum);
        m_WaterNum = GetSprite(WaterNum);
        m_Scheme1 = GetSprite(Scheme1);
        m_Scheme2 = GetSprite(Scheme2);
        m_Scheme3 = GetSprite(Scheme3);
        m_Scheme4 = GetSprite(Scheme4);
        m_BaseAttrBg = GetSprite(BaseAttrBg);
        m_ActiveAttrBg = GetSprite(ActiveAttrBg);
        m_ZhanHunLevel = GetLabel(ZhanHunLevel);
        m_FightNum = GetLabel(FightNum);
        m_CellConfig = GetGameObject(CellConfig);
        m_Content = GetGameObject(Content);
        m_ZhanhunItem = GetGameObject(ZhanhunItem);
        m_SkillItem = GetGameObject(SkillItem);
        m_BaseAttrLabel = GetGameObject(BaseAttrLabel);
        m_UpgradeDlg = GetGameObject(UpgradeDlg);

        m_SkillTable = GetTable(SkillTable);
        m_ZhanHunGrid = GetTable(ZhanHunGrid);
        m_ActiveAttrTable = GetTable(ActiveAttrTable);
        m_BaseAttrTable = GetTable(BaseAttrTable);
        m_ZhanHunAttrTable = GetTable(ZhanHunAttrTable);

        m_SkillScrollView = GetUIScrollView(SkillScrollView);
        m_ZhanHunScrollView = GetUIScrollView(ZhanHunScrollView);
        m_AttrScrollView = GetUIScrollView(AttrScrollView);

        m_CloseBtn = GetTMButton(CloseBtn, m_UpgradeDlg);
        m_UpgradeBtn = GetTMButton(UpgradeBtn, m_UpgradeDlg);
        m_Now = GetSprite(Now, m_UpgradeDlg);
        m_Future = GetSprite(Future, m_UpgradeDlg);
        m_CloseBg = GetSprite(CloseBg, m_UpgradeDlg);
        m_NowValue = GetLabel(NowValue, m_UpgradeDlg);
        m_AddValue = GetLabel(AddValue, m_UpgradeDlg);
        m_CostJinBi = GetLabel(CostJinBi, m_UpgradeDlg);
        m_IconTrans = GetGameObject(IconTrans, m_UpgradeDlg);

        mAttrPopupList = m_Attr.GetComponent<UIPopupList>();

        EventDelegate.Add(mAttrPopupList.onChange, OnAttrFilterChange);

        m_Upgrade.MouseLeftButtonUp = delegate
        {
            ShowZhanHunSchemeInfo();
        };

        m_CloseBtn.MouseLeftButtonUp = delegate
        {
            m_UpgradeDlg.SetActive(false);
        };

        UIEventListener.Get(m_CloseBg.gameObject).onClick = delegate
        {
            m_UpgradeDlg.SetActive(false);
        };

        m_UpgradeBtn.MouseLeftButtonUp = delegate
        {
            SendUpgradeZhanHunSchemeMsg();
        };
    }

    /// <summary>
    /// Closing first when already open resets the window before a fresh load of the layout path.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }

        base.Open();

        m_bIsFullScreenUI = true;

        LoadUIByPath(UIConst.UI_ZhanHunSkill_Path);

        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Quick bar keys are reparsed before building tabs so the skill data read later via
        // SkillManager reflects the role's current bar.
        AldaRix.GameFramework.Logic.Super.ParseMainQuickKeys(Global.Data.roleData.MainQuickBarKeys, false);
        // Tab handlers are wired before the scheme null check, so the page tabs respond even when
        // the window stops early for missing scheme data.
        ProcessTab();

        if (Global.Data.roleData.ZhanHunSchemes == null)
        {
            return;
        }

        InitZhanHunTab();

        // Instance is published only once schemes exist, just before the first scheme is selected.
        Instance = this;
        SwicthZhanHunTab(Global.Data.roleData.ZhanHunSchemeID);

        m_ZhanHunLevel.text = Global.Data.roleData.ZhanHunSchemeLvl.ToString();
    }

    /// <summary>
    /// Returns at once when the chosen scheme object is already shown, so clicking the active tab
    /// rebuilds nothing. A null scheme logs an error and leaves the previous views untouched.
    /// </summary>
    private void SwicthZhanHunTab(byte schemeID)
    {
        if (Global.Data.roleData.ZhanHunSchemes[schemeID] == curZhunSchemeData)
        {
            return;
        }
        curZhunSchemeData = Global.Data.roleData.ZhanHunSchemes[schemeID];

        if (curZhunSchemeData == null)
        {
            Debug.LogError("初始化错误");
            return;
        }
        
        zhanHunDict = new DictionaryView<int, ZhanHunData>();

        // Later assignments win on duplicate IDs, so each ZhanHunID maps to the last entry in the
        // list.
        if (Global.Data.roleData.ZhanHunDataList != null)
        {
            for (int i = 0; i < Global.Data.roleData.ZhanHunDataList.Count; i++)
            {
                zhanHunDict[Global.Data.roleData.ZhanHunDataList[i].ZhanHunID] = Global.Data.roleData.ZhanHunDataList[i];
            }
        }
        
        InitSkillList();
        ShowZhanHunShape();
        ShowAttribute();

        // Selecting the skill page makes the skill list the visible view after each switch, and
        // that call rebuilds the list again.
        ClickSkillTab(m_SkillUse.gameObject);
    }

    public override void Close()
    {
        base.Close();
        Instance = null;
    }
    /// <summary>
    /// 刷新战魂仓库中的战魂
    /// </summary>
    public void InitZhanHunList()
    {
        // Warehouse items are only those not placed in the current scheme; Items is keyed by
        // ZhanHunID, which is why ContainsKey on the ID filters placed ones out.
        m_ZhanHunGrid.Clear();
        List<ZhanHunData> dataList = Global.Data.roleData.ZhanHunDataList;
        if (dataList == null || curZhunSchemeData == null)
        {
            return;
        }
        for (int i = 0; i < dataList.Count; i++)
        {
            if (curZhunSchemeData.Items.ContainsKey(dataList[i].ZhanHunID))
            {
                continue;
            }
            AddZhanHunItem(dataList[i]);
        }
        m_ZhanHunGrid.Reposition();
        m_ZhanHunScrollView.ResetPosition();
    }

    /// <summary>
    /// Each entry's object name is its ZhanHunID as text, which LoadZhanHun and OnAttrFilterChange
    /// parse back to find or filter it.
    /// </summary>
    private void AddZhanHunItem(ZhanHunData data)
    {
        ZhanHunVO zhanHunVO = null;
        ZhanHunShapeVO zhanHunShape = null;

        GameObject go = NGUITools.AddChild(m_ZhanHunGrid.gameObject, m_ZhanhunItem);
        go.name = data.ZhanHunID.ToString();
        go.SetActive(true);

        // Config rows are keyed by ZhanHunID * 100 + star level, so ID 12 at 3 stars reads row
        // 1203.
        zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(data.ZhanHunID * 100 + data.StarLvl);
        zhanHunShape = ConfigVO<ZhanHunShapeVO>.Instance.GetData(zhanHunVO.Shape);

        go.GetComponent<CellDrag>().ZhanHunID = data.ZhanHunID;
        GetUITexture(Texture, go).GetComponent<ShowNetImage>().URL = string.Format("NetImages/GameRes/MU2Images/ZhanHun/{0}", zhanHunVO.Picture);

        // Star level is shown as a fraction of five, so 3 stars sets the slider to 0.6.
        GetSlider(StarLevel, go).value = data.StarLvl / 5f;
    }

    /// <summary>
    /// Called once a ZhanHun has been placed into the scheme: its warehouse entry is found by name,
    /// destroyed, the list re-laid out and attributes summed again from the new scheme data.
    /// </summary>
    public void LoadZhanHun(int zhanHunID, ZhanHunSchemeData data)
    {
        curZhunSchemeData = data;
        Transform trans = null;
        for (int i = 0; i < m_ZhanHunGrid.transform.childCount; i++)
        {
            trans = m_ZhanHunGrid.transform.GetChild(i);
            if (int.Parse(trans.name) == zhanHunID)
            {
                break;
            }
        }

        if (trans != null)
        {
            Destroy(trans.gameObject);
            m_ZhanHunGrid.Reposition();
            m_ZhanHunScrollView.ResetPosition();
            ShowAttribute();
        }
    }

    /// <summary>
    /// Reverse of LoadZhanHun: the removed ZhanHun gets a warehouse entry again from zhanHunDict,
    /// so its ID must be present there.
    /// </summary>
    public void UnLoadZhanHun(int zhanHunID, ZhanHunSchemeData schemeData)
    {
        curZhunSchemeData = schemeData;
        var data = zhanHunDict[zhanHunID];
        AddZhanHunItem(data);
        m_ZhanHunGrid.Reposition();
        m_ZhanHunScrollView.ResetPosition();
        ShowAttribute();
    }

    //初始化战魂方案标题
    private void InitZhanHunTab()
    {
        // The counter survives the loop so it ends equal to the scheme count and names the first
        // tab past the owned schemes.
        byte i = 0;
        for (; i < Global.Data.roleData.ZhanHunSchemes.Count; i++)
        {
            InitSchemeTab(GetSprite(string.Format(Scheme_Name_Str, i + 1)), true, i);
        }

        // With two schemes, Scheme1 and Scheme2 become clickable and Scheme3, if the layout has
        // it, is shown locked; any further tabs are left as in the layout.
        UISprite sprite = GetSprite(string.Format(Scheme_Name_Str, i + 1));

        if (sprite != null)
        {
            InitSchemeTab(sprite, false, i);
        }
    }

    /// <summary>
    /// Child 0 is expected to be the level label and child 1 the lock sprite; flag chooses which
    /// one shows and whether clicking switches schemes or shows a not-open hint.
    /// </summary>
    private void InitSchemeTab(UISprite sprite, bool flag, byte idx)
    {
        sprite.gameObject.SetActive(true);

        UILabel labelLevel = sprite.transform.GetChild(0).GetComponent<UILabel>();
        UISprite spriteLock = sprite.transform.GetChild(1).GetComponent<UISprite>();
        labelLevel.gameObject.SetActive(flag);
        spriteLock.gameObject.SetActive(!flag);

        if (flag)
        {
            // The click switches to scheme idx + 1, so tab 0 selects scheme 1. Because idx is this
            // call's own parameter, each tab's delegate keeps its own value.
            idx = (byte)(idx + 1);
            UIEventListener.Get(sprite.gameObject).onClick = delegate
            {
                SwicthZhanHunTab(idx);
            };
        }
        else
        {
            UIEventListener.Get(sprite.gameObject).onClick = delegate
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_ZANWEIKAIQI7011"));
            };
        }
    }

    #region 战魂相关
    /// <summary>
    /// 根据属性筛选战魂
    /// </summary>
    void OnAttrFilterChange()
    {
        // All warehouse entries are collected first, then shown or hidden by comparing each
        // ZhanHun's configured element type with the chosen filter.
        if (mAttrPopupList != null)
        {
            List<Transform> items = new List<Transform>();
            for (int i = 0; i < m_ZhanHunGrid.transform.childCount; i++)
            {
                items.Add(m_ZhanHunGrid.transform.GetChild(i));
            }

            List<ZhanHunData> dataList = Global.Data.roleData.ZhanHunDataList;
            if (dataList == null)
            {
                return;
            }
            if (mAttrPopupList.value == ZhanHunTypeStrDict[0])
            {
                for (int i = 0; i < items.Count; i++)
                {
                    items[i].gameObject.SetActive(true);
                }
            }
            else if (mAttrPopupList.value == ZhanHunTypeStrDict[1])
            {
                for (int i = 0; i < items.Count; i++)
                {
                    // Entry names are ZhanHunIDs, so this relies on every warehouse entry having
                    // been created by AddZhanHunItem.
                    int zhanHunID = int.Parse(items[i].gameObject.name);
                    SetZhanHunItemState(items[i], zhanHunDict[zhanHunID], ZhanHunType.Land);
                }
            }
            else if (mAttrPopupList.value == ZhanHunTypeStrDict[3])
            {
                for (int i = 0; i < items.Count; i++)
                {
                    int zhanHunID = int.Parse(items[i].gameObject.name);
                    SetZhanHunItemState(items[i], zhanHunDict[zhanHunID], ZhanHunType.Fire);
                }
            }
            else if (mAttrPopupList.value == ZhanHunTypeStrDict[2])
            {
                for (int i = 0; i < items.Count; i++)
                {
                    int zhanHunID = int.Parse(items[i].gameObject.name);
                    SetZhanHunItemState(items[i], zhanHunDict[zhanHunID], ZhanHunType.Water);
                }
            }

            // Re-laying out after visibility changes lets the grid and scroll view match the
            // filtered set.
            m_ZhanHunGrid.Reposition();
            m_ZhanHunScrollView.ResetPosition();
        }
    }

    /// <summary>
    /// Reads the ZhanHun's config row at its current star level and shows the entry only when its
    /// Partial type equals the filter type.
    /// </summary>
    private void SetZhanHunItemState(Transform trans, ZhanHunData data, ZhanHunType type)
    {
        ZhanHunVO zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(data.ZhanHunID * 100 + data.StarLvl);
        if (zhanHunVO.Partial == type)
        {
            trans.gameObject.SetActive(true);
        }
        else
        {
            trans.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// For each placed item, a shape prefab named by the config is loaded, put on the grid cell at
    /// the item's X and Y, tagged with its ID and dropped into that cell so the container records
    /// the placement.
    /// </summary>
    private void ShowZhanHunShape()
    {
        Dictionary<int, ZhanHunSchemeItem>.Enumerator e = curZhunSchemeData.Items.GetEnumerator();

        ZhanHunSchemeItem shemItem = null;
        Cell cell = null;
        ZhanHunVO zhanHunVO = null;

        while (e.MoveNext())
        {
            shemItem = e.Current.Value;
            cell = CellContainer.Container.cellTable[shemItem.X, shemItem.Y];

            zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(shemItem.ZhanHunID * 100 + zhanHunDict[shemItem.ZhanHunID].StarLvl);
            
            ZhanHunShapeVO zhanHunShape = ConfigVO<ZhanHunShapeVO>.Instance.GetData(zhanHunVO.Shape);

            GameObject go = NGUITools.AddChild(CellContainer.Container.gameObject,
                Resources.Load<GameObject>(string.Format("MU2Prefabs/UI/ZhanHunSkill/{0}", zhanHunShape.Prefab)));
            go.SetActive(true);

            go.transform.localPosition = cell.transform.localPosition;
            CellDragDrop cellDrag = go.GetComponent<CellDragDrop>();
            cellDrag.SetZhanHunID(shemItem.ZhanHunID);
            CellContainer.Container.ProcessDropCell(cellDrag, cell, false);
        }
    }
    #endregion

    #region 显示属性
    /// <summary>
    /// Sums the ParseAttribute of every placed ZhanHun at its current star level, shows the total's
    /// power value, then lists each summed attribute. With no placed items, the power text is
    /// cleared and no rows are added.
    /// </summary>
    public void ShowAttribute()
    {
        if (curZhunSchemeData == null)
        {
            m_FightNum.text = string.Empty;
            return;
        }
        m_BaseAttrTable.Clear();
        m_ActiveAttrTable.Clear();
        // Reset first so the background returns to its base height when nothing is listed.
        m_BaseAttrBg.height = 130;
        Dictionary<int, ZhanHunSchemeItem>.Enumerator e = curZhunSchemeData.Items.GetEnumerator();

        ZhanHunSchemeItem item = null;
        ZhanHunVO zhanHunVO = null;
        List<ParseAttribute> attrList = new List<ParseAttribute>();
        ParseAttribute baseAttribute = null;

        ZhanHunShapeVO zhanHunShape = null;

        while (e.MoveNext())
        {
            item = e.Current.Value;
            zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(item.ZhanHunID * 100 + zhanHunDict[item.ZhanHunID].StarLvl);
            ParseAttribute attr = new ParseAttribute(zhanHunVO.Property);
            baseAttribute = baseAttribute != null ? baseAttribute + attr : attr;

            zhanHunShape = ConfigVO<ZhanHunShapeVO>.Instance.GetData(zhanHunVO.Shape);
        }

        if (baseAttribute != null)
        {
            //设置战力
            m_FightNum.text = baseAttribute.CalacZhanLi().ToString();
            Dictionary<string, string> dict = baseAttribute.GetAttrList();
            Dictionary<string, string>.Enumerator itr = dict.GetEnumerator();

            GameObject go;
            string attrName;
            while (itr.MoveNext())
            {
                go = NGUITools.AddChild(m_BaseAttrTable.gameObject, m_BaseAttrLabel);
                go.SetActive(true);
                // An attribute key missing from ATTRDICT is logged, and its row keeps the prefab's
                // label text.
                if (UIConst.ATTRDICT.TryGetValue(itr.Current.Key, out attrName))
                {
                    go.GetComponent<UILabel>().text = UIConst.ATTRDICT[itr.Current.Key];
                }
                else
                {
                    Debug.LogError("can't find key " + itr.Current.Key);
                }

                GetLabel(AttrValue, go).text = itr.Current.Value;
                GetLabel(addValue, go).gameObject.SetActive(false);
            }
            // The background grows by 17 per attribute row, so four attributes give a height of
            // 130 + 68 = 198.
            m_BaseAttrBg.height = 130 + 17 * dict.Count;
        }
        else
        {
            m_FightNum.text = string.Empty;
        }

        // Each element bar is 14 units wide per point of that element in the scheme, so 3 Fire
        // points give a width of 42.
        m_EarthNum.width = 14 * curZhunSchemeData.PartialNums[(int)ZhanHunType.Land];
        m_FireNum.width = 14 * curZhunSchemeData.PartialNums[(int)ZhanHunType.Fire];
        m_WaterNum.width = 14 * curZhunSchemeData.PartialNums[(int)ZhanHunType.Water];

        m_BaseAttrTable.Reposition();
        m_ActiveAttrTable.Reposition();
        m_ZhanHunAttrTable.Reposition();
    }
    #endregion

    #region 初始化技能相关

    /// <summary>
    /// Missing scheme or skill data hints an error and closes the window. Otherwise one row is
    /// added per skill ID above zero that has both config entries, and the rest are skipped.
    /// </summary>
    private void InitSkillList()
    {
        m_SkillTable.Clear();
        if (curZhunSchemeData == null || curZhunSchemeData.SkillIDs == null)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_ZHANHUNSHUJUCUOWU6992"));
            Close();
            return;
        }
        for (int i = 0; i < curZhunSchemeData.SkillIDs.Length; i++)
        {
            SkillRelateVO skillRelateVo = null;
            MagicInfoVO magicVo = null;
            SkillData sd = null;
            MagicInfoVO magic_1 = null;
            MagicInfoVO magic_2 = null;

            int skillID = curZhunSchemeData.SkillIDs[i];

            if (skillID <= 0)
            {
                continue;
            }
            magicVo = ConfigVO<MagicInfoVO>.Instance.GetData(skillID);
            skillRelateVo = ConfigVO<SkillRelateVO>.Instance.GetData(skillID);

            if (magicVo == null || skillRelateVo == null)
            {
                continue;
            }
            sd = SkillManager.GetSkillDataByID(skillID);

            GameObject go = NGUITools.AddChild(m_SkillTable.gameObject, m_SkillItem);
            go.SetActive(true);

            go.name = skillID.ToString();

            TMButton btn_switch = GetTMButton(Switch, go);
            // A skill the role does not have yet is shown with a lock and no switch button.
            if (sd == null)
            {
                GetSprite(LockSkill, go).gameObject.SetActive(true);
                btn_switch.gameObject.SetActive(false);
            }
            else
            {
                GetSprite(LockSkill, go).gameObject.SetActive(false);
                btn_switch.gameObject.SetActive(true);
            }
            // The button tag carries the skill ID as text so ProcessSwitchSkill can recover it
            // from the clicked object.
            btn_switch.BtnTag = skillID.ToString();
            btn_switch.MouseLeftButtonUp = ProcessSwitchSkill;

            GetUITexture(SkillTexture, go).GetComponent<ShowNetImage>().URL = string.Format(SkillIcon_Str, skillID);

            // Only the first two skillNeed entries are read, each pairing a follow-up skill ID
            // with the element points it needs, so this relies on at least two entries in the
            // config.
            List<KeyValuePair<int, int>> list = skillRelateVo.skillNeed;
            // The points the scheme has of this skill's own element type, compared against both
            // needs below.
            int castValue = curZhunSchemeData.PartialNums[(int)skillRelateVo.Partial];

            GetSprite(need1, go).spriteName = GetYuanSuImg(skillRelateVo.Partial);
            GetSprite(need2, go).spriteName = GetYuanSuImg(skillRelateVo.Partial);

            UILabel label = null;
            KeyValuePair<int, int> pair = list[0];
            int width = pair.Value * 14;
            GetSprite(activeBackground1, go).width = width;
            GetSprite(activeForeground1, go).width = width;
            // Fill is points held over points needed, so 2 held against a need of 4 fills half;
            // the name turns gradient once held reaches needed and otherwise stays grey.
            GetSlider(activePt1, go).value = (float)castValue / pair.Value;
            GetUITexture(SkillTexture1, go).GetComponent<ShowNetImage>().URL = string.Format(SkillIcon_Str, pair.Key);

            magic_1 = ConfigVO<MagicInfoVO>.Instance.GetData(pair.Key);
            label = GetLabel(skillName1, go);
            label.text = magic_1.Name;
            if (castValue >= pair.Value)
            {
                label.applyGradient = true;
                label.color = TMUITool.HexToColorEx(0xFFFFFF);
                label.gradientTop = TMUITool.HexToColorEx(0xEDD79B);
                label.gradientBottom = TMUITool.HexToColorEx(0xBC8C51);
            }
            else
            {
                label.applyGradient = false;
                label.color = TMUITool.HexToColorEx(0x677880);
            }

            pair = list[1];
            width = pair.Value * 14;
            GetSprite(activeBackground2, go).width = width;
            GetSprite(activeForeground2, go).width = width;
            GetSlider(activePt2, go).value = (float)castValue / pair.Value;
            GetUITexture(SkillTexture2, go).GetComponent<ShowNetImage>().URL = string.Format(SkillIcon_Str, pair.Key);

            magic_2 = ConfigVO<MagicInfoVO>.Instance.GetData(pair.Key);
            label = GetLabel(skillName2, go);
            label.text = magic_2.Name;
            if (castValue >= pair.Value)
            {
                label.applyGradient = true;
                label.color = TMUITool.HexToColorEx(0xFFFFFF);
                label.gradientTop = TMUITool.HexToColorEx(0xEDD79B);
                label.gradientBottom = TMUITool.HexToColorEx(0xBC8C51);
            }
            else
            {
                label.applyGradient = false;
                label.color = TMUITool.HexToColorEx(0x677880);
            }
        }
        m_SkillTable.Reposition();
        m_SkillScrollView.ResetPosition();
    }


    #endregion

    #region 升阶
    /// <summary>
    /// Looks up the next level first; with no config row for level + 1, the max-level hint shows
    /// and the dialog stays hidden. Otherwise current and next frames, the current bonus, the gain
    /// to the next level and the current level's item and gold cost are shown.
    /// </summary>
    private void ShowZhanHunSchemeInfo()
    {
        //方案等级+1方案VO
        ZhanHunSchemeVO nextSchemeVO = ConfigVO<ZhanHunSchemeVO>.Instance.GetData(Global.Data.roleData.ZhanHunSchemeLvl + 1);
        if (nextSchemeVO == null)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_YIDADAOZUIDADENG2496"));
            m_UpgradeDlg.gameObject.SetActive(false);
            return;
        }
        //方案等级方案VO
        ZhanHunSchemeVO curSchemeVO = ConfigVO<ZhanHunSchemeVO>.Instance.GetData(Global.Data.roleData.ZhanHunSchemeLvl);

        m_UpgradeDlg.gameObject.SetActive(true);
        m_Now.spriteName = string.Format("DengJiKuang{0}", Global.Data.roleData.ZhanHunSchemeLvl);
        m_Future.spriteName = string.Format("DengJiKuang{0}", Global.Data.roleData.ZhanHunSchemeLvl + 1);
        // PropertyUp is a fraction shown as a percent, so 0.05 now and 0.08 next shows 5% with a
        // gain of 3%.
        m_NowValue.text = (curSchemeVO.PropertyUp * 100f).ToString() + "%";
        m_AddValue.text = ((nextSchemeVO.PropertyUp - curSchemeVO.PropertyUp) * 100f).ToString() + "%";
        // Old icons are destroyed first so reopening the dialog does not stack cost icons.
        NGUITools.DestroyGameObjectChild(m_IconTrans);

        GoodsData costGoods = new GoodsData();
        costGoods.GCount = curSchemeVO.GoodsNum;
        costGoods.GoodsID = curSchemeVO.GoodsID;
        GoodIcon icon = TMUITool.NEW<GoodIcon>(string.Empty);
        icon.goodsData = costGoods;
        icon.SetIconParent(m_IconTrans.transform);
        m_CostJinBi.text = curSchemeVO.CostGold.ToString();
    }


    /// <summary>
    /// Sends only when a next level exists; the payload is the role ID and 0, joined with ':'.
    /// </summary>
    public void SendUpgradeZhanHunSchemeMsg()
    {
        ZhanHunSchemeVO vo = ConfigVO<ZhanHunSchemeVO>.Instance.GetData(Global.Data.roleData.ZhanHunSchemeLvl + 1);
        if (vo != null)
        {
            string str = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID, 0);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_ZHANHUN_SCHEME_UPGRADE, str);
        }
    }

    /// <summary>
    /// Refreshes the level label and the dialog together, which reopens the dialog with the next
    /// level's numbers or the max-level hint.
    /// </summary>
    public void UpdateZhanHunLevel()
    {
        m_ZhanHunLevel.text = Global.Data.roleData.ZhanHunSchemeLvl.ToString();
        ShowZhanHunSchemeInfo();
    }
    #endregion

    #region 切换技能
    /// <summary>
    /// Opens the skill switch window and passes it the skill ID and current scheme, only when that
    /// window has published its Instance.
    /// </summary>
    private void ProcessSwitchSkill(GameObject go)
    {
        int skillID = int.Parse(go.GetComponent<TMButton>().BtnTag);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_SwitchSkill, true, true, true, true);

        if (SwitchSkillUILogic.Instance != null)
        {
            SwitchSkillUILogic.Instance.ShowSkillListState(skillID, curZhunSchemeData);
        }
    }
    #endregion

    /// <summary>
    /// Any type other than Water or Fire, Land included, gets the Land icon.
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

    #region 发送格子有关的操作指令
    /// <summary>
    /// The three grid actions differ only in the operation code they send; none of them changes
    /// local state, which waits for server data through LoadZhanHun and UnLoadZhanHun.
    /// </summary>
    public void MoveZhanHun(int schemeID, int zhanHunID, int gridX, int gridY)
    {
        SendModifyZhanHunSchemeMsg(ZhanHun_Operation.Move, schemeID, zhanHunID, gridX, gridY);
    }

    public void DeleteZhanHun(int schemeID, int zhanHunID, int gridX, int gridY)
    {
        SendModifyZhanHunSchemeMsg(ZhanHun_Operation.Delete, schemeID, zhanHunID, gridX, gridY);
    }

    public void AddZhanHun(int schemeID, int zhanHunID, int gridX, int gridY)
    {
        SendModifyZhanHunSchemeMsg(ZhanHun_Operation.Add, schemeID, zhanHunID, gridX, gridY);
    }

    //发送消息
    private void SendModifyZhanHunSchemeMsg(ZhanHun_Operation operation, int schemeID, int zhanHunID, int gridX, int gridY)
    {
        // Fields are role ID, operation code, scheme ID, ZhanHun ID and grid X and Y, in that
        // order, joined with ':'.
        string str = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID, (int)operation, schemeID, zhanHunID, gridX, gridY);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_ZHANHUN_SCHEME_MODIFY, str);
    }
    #endregion

    private void ProcessTab()
    {
        TabArr[0] = m_Cangku;
        TabArr[1] = m_SkillUse;
        UIEventListener.Get(m_Cangku.gameObject).onClick = ClickCangKuTab;
        UIEventListener.Get(m_SkillUse.gameObject).onClick = ClickSkillTab;
    }

    /// <summary>
    /// Hides the parent of the Shape control and the warehouse list, shows the skill list and
    /// rebuilds it from the current scheme.
    /// </summary>
    private void ClickSkillTab(GameObject go)
    {
        SetActiveState(m_SkillUse);
        m_Shape.transform.parent.gameObject.SetActive(false);
        m_ZhanHunScrollView.gameObject.SetActive(false);
        m_SkillScrollView.gameObject.SetActive(true);
        InitSkillList();
    }

    /// <summary>
    /// 点击战魂仓库标签
    /// </summary>
    private void ClickCangKuTab(GameObject go)
    {
        SetActiveState(m_Cangku);
        m_Shape.transform.parent.gameObject.SetActive(true);
        m_ZhanHunScrollView.gameObject.SetActive(true);
        m_SkillScrollView.gameObject.SetActive(false);
        InitZhanHunList();
    }

    /// <summary>
    /// Each tab's child 0 must be its label; the unselected grey is the same color used for unmet
    /// skill names.
    /// </summary>
    private void SetActiveState(UISprite sprite)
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
