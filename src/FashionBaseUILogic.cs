using System;
using System.Collections.Generic;
using System.Text;
using Server.Data;
using UnityEngine;
using AldaRix.GameFramework.Logic;
using Server;
using AldaRix.Common;
using AldaRix.GameEngine.Network;
using static AldaRix.GameEngine.Network.GameInstance;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;
using ProtoBuf;

/// <summary>
/// Every branch keys off GetOutFitType: Recycle skips most widgets, and QiangHua replaces the
/// category with the current tab of the WaiGuanQiangHuaUILogic window and hides unload buttons and
/// toggles.
/// </summary>
public abstract class FashionBaseUILogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the looks put on, taken off, shown and timed out (roleID:dbID:category[:show]),
    /// and the chests reach the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // SafeConvertToInt32 parses the role, category and flag fields, while the dbID field goes
        // through Convert.ToInt64, so a malformed dbID throws inside the handler instead of
        // becoming a default value.
        RegisterObserver((int)TCPGameServerCmds.CMD_SURFACE_LOAD, e => SURFACE_LOAD_Respond(Global.SafeConvertToInt32(e.fields[0]), Convert.ToInt64(e.fields[1]), (ItemCategories)Global.SafeConvertToInt32(e.fields[2]), Global.SafeConvertToInt32(e.fields[3]) == 1));
        RegisterObserver((int)TCPGameServerCmds.CMD_SURFACE_UNLOAD, e => SURFACE_UNLOAD_Respond(Global.SafeConvertToInt32(e.fields[0]), Convert.ToInt64(e.fields[1]), (ItemCategories)Global.SafeConvertToInt32(e.fields[2])));
        RegisterObserver((int)TCPGameServerCmds.CMD_SURFACE_SETTING, e => SURFACE_SETTING_Respond(Global.SafeConvertToInt32(e.fields[0]), Convert.ToInt64(e.fields[1]), (ItemCategories)Global.SafeConvertToInt32(e.fields[2]), Global.SafeConvertToInt32(e.fields[3]) == 1));
        // The expiry reply has no role or category: field 0 is the dbID and field 1 equal to 1
        // asks OverTimeRespond to reload the model.
        RegisterObserver((int)TCPGameServerCmds.CMD_SURFACE_OVERTIME, e => SURFACE_OVERTIME_Respond(Convert.ToInt64(e.fields[0]), Global.SafeConvertToInt32(e.fields[1]) == 1));
        // Closet list, position-open and closet-unload replies come as protobuf bytes,
        // deserialized over the whole bytesData buffer, rather than as colon-separated text
        // fields.
        RegisterObserver((int)TCPGameServerCmds.CMD_SURFACE_CHEST_LIST, e => ChestListResponse(DataHelperEx.BytesToObject<SurfaceChestListProto>(e.bytesData, 0, e.bytesData.Length)));
        // Field 1 is the zero-based closet position that now holds the item, the same index
        // InitCloset writes into each slot object's name.
        RegisterObserver((int)TCPGameServerCmds.CMD_SURFACE_CHEST_LOAD, e => ChestLoadRespond(Convert.ToInt64(e.fields[0]), Global.SafeConvertToInt32(e.fields[1])));
        RegisterObserver((int)TCPGameServerCmds.CMD_SURFACE_CHEST_OPEN_POSITION, e => OpenPositionRespond(DataHelperEx.BytesToObject<SurfaceChestDataOpenProto>(e.bytesData, 0, e.bytesData.Length)));
        RegisterObserver((int)TCPGameServerCmds.CMD_SURFACE_CHEST_UNLOAD, e => UnLoadChestPostionResponse(DataHelperEx.BytesToObject<UnLoadDataProto>(e.bytesData, 0, e.bytesData.Length)));
        // Closet expiry carries only the dbID; ChestOverTimeResond finds the position itself.
        RegisterObserver((int)TCPGameServerCmds.CMD_SURFACE_CHEST_OVERTIME, e => ChestOverTimeResond(Convert.ToInt64(e.fields[0])));
    }

    /// <summary>
    /// Assigned in OnUILoadFinish and cleared in Close, so it points at the most recently loaded
    /// window and is null when none is open; a later window overwrites an earlier one.
    /// </summary>
    public static FashionBaseUILogic FashionBaseInstance;

    /// <summary>
    /// Owned looks for the bag table, replaced by InitData; it stays null for categories InitData
    /// does not handle.
    /// </summary>
    protected List<GoodsData> mFashionGoodList = new List<GoodsData>();
    /// <summary>
    /// Filter on the look's OutFitVO.Type: None means no filtering, otherwise load, unload and
    /// closet-unload replies only touch the bag for items whose type matches.
    /// </summary>
    protected FashionClothType mFashionClothType = FashionClothType.None;
    /// <summary>
    /// Child object names looked up by the Get helpers; the closet ones (Pos, AttrLabel, Title,
    /// AttrTable, ClosetTable, AttrScrollView, UnLoadAll, alreadyLoad) are searched under
    /// mClosetContainer, not the window root.
    /// </summary>
    protected const string n_Pos = "Pos";
    protected const string n_AttrLabel = "AttrLabel";
    protected const string n_Title = "Title";
    protected const string n_AttrTable = "AttrTable";
    protected const string n_ClosetTable = "ClosetTable";
    protected const string n_AttrScrollView = "AttrScrollView";
    private const string n_UnLoadAll = "UnLoadAll";
    private const string n_alreadyLoad = "alreadyLoad";
    protected const string n_TakeOff = "TakeOff";
    protected const string n_StateLabel = "StateLabel";
    protected const string n_Hide = "Hide";
    protected const string n_TuJian = "TuJian";
    protected const string n_BtnGetPath = "BtnGetPath";

    protected const string n_AttrTag = "AttrTag";
    protected const string n_AttrTag1 = "AttrTag1";
    protected const string n_AttrValue = "AttrValue";
    protected const string n_AttrValue1 = "AttrValue1";
    protected const string n_FightNum = "FightNum";
    protected const string n_FirstPos = "FirstPos";
    protected const string n_SecondPos = "SecondPos";
    protected const string n_BagTable = "BagGrid";
    protected const string n_BagScrollView = "BagScrollView";
    private const string n_NoFashText = "NoFashText";
    private const string n_QJBG = "QJBG";
    private const string n_Item = "Item";
    private const string n_Closet = "Closet";
    private const string n_FashionCloset = "FashionCloset";

    protected const string n_UnLoadBtn = "UnLoadBtn";
    protected const string n_CostSprite = "CostSprite";
    protected const string n_LevelLabel = "LevelLabel";
    
    //pos
    protected GameObject m_Pos;
    //属性label
    protected UILabel m_AttrLabel;
    /// <summary>
    /// Both closet count labels stay null until InitCloset builds the container, so SetShowState
    /// writes them only after calling InitCloset; the title label is the parent of the count label.
    /// </summary>
    private UILabel m_alreadyLoad;
    private UILabel mAlreadyLoadTitle;
    protected UILabel m_LevelLabel;
    //衣橱标题
    protected UILabel m_Title;
    //属性table
    protected UITable m_AttrTable;

    /// <summary>
    /// Child at position i is the slot created from config row i and is named with its zero-based
    /// order, which ClickPos, ClickUnLoadBtn and the forced refresh parse back with int.Parse.
    /// </summary>
    protected GameObject m_ClosetTable;
    //属性scroll
    protected UIScrollView m_AttrScrollView;
    private TMButton m_UnLoadAll;
    
    protected TMButton m_TuJian;
    protected TMButton m_BtnGetPath;

    protected UILabel m_AttrTag;      //属性文本
    protected UILabel m_AttrTag1;     //属性文本
    protected UILabel m_AttrValue;    //属性值
    protected UILabel m_AttrValue1;   //属性值
    protected UILabel m_FightNum;     //战力数值

    protected GameObject m_FirstPos;
    protected GameObject m_SecondPos;
    protected UITable m_BagTable;   //背包中的时装
    protected GameObject m_NoFashText;
    protected GameObject m_QJBG;
    protected UIScrollView m_BagScrollView;
    protected GameObject m_Item;
    private TMButton m_Closet;
    private GameObject m_FashionCloset;
    /// <summary>
    /// Static, so the equip/closet choice is shared by all subclasses and survives closing and
    /// reopening; ChangeShowType is the only method here that flips it.
    /// </summary>
    public static FashionShowType mFashionShowType = FashionShowType.FashionEquip;
    //衣橱背景
    private GameObject mClosetContainer;
    /// <summary>
    /// Parent of the first equip slot, taken in OnUILoadFinish and hidden while the closet view is
    /// shown.
    /// </summary>
    private GameObject mLeft;


    /// <summary>
    /// Latest closet list for the window's category, null until the first ChestListResponse; its
    /// positons list is indexed by zero-based slot order and mutated in place by the closet
    /// replies.
    /// </summary>
    public SurfaceChestListProto mChestList;
    /// <summary>
    /// Filled by SetPosData in QiangHua mode only, so ChangeShowType can re-select an equipped item
    /// in the enhancement window when returning from the closet view.
    /// </summary>
    public GoodsIcon firstIcon;
    public GoodsData firstData;
    public GoodsData secondData;
    public GoodsIcon secondIcon;

    /// <summary>
    /// Handle from UIHelper.ProcessLoadUIRoleModel; null means no model load has been started, and
    /// LoadModel stops any existing handle before starting another.
    /// </summary>
    protected RoleResLoader mRoleResLoader;
    protected Modal3DShow mModel3DShow;

    /// <summary>
    /// Attribute keys that ContainCombineKey reports as halves of min/max pairs; they are never
    /// listed on their own and appear only through the range text built by CombineValue.
    /// </summary>
    public int[] keys = new int[] { 3, 4, 5, 6, 7, 8, 9, 10 };
    

    protected FashionBaseUILogic()
    {
    }

    static FashionBaseUILogic()
    {

    }

    /// <summary>
    /// Caches the widgets that live directly in the window prefab; closet widgets are fetched later
    /// in InitCloset because they belong to a cloned container.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);


        m_TuJian = GetTMButton(n_TuJian);
        m_BtnGetPath = GetTMButton(n_BtnGetPath);

        m_AttrTag = GetLabel(n_AttrTag);
        m_AttrTag1 = GetLabel(n_AttrTag1);
        m_AttrValue = GetLabel(n_AttrValue);
        m_AttrValue1 = GetLabel(n_AttrValue1);
        m_FightNum = GetLabel(n_FightNum);

        m_FirstPos = GetGameObject(n_FirstPos);
        m_SecondPos = GetGameObject(n_SecondPos);
        m_BagTable = GetTable(n_BagTable);
        m_BagScrollView = GetUIScrollView(n_BagScrollView);
        m_NoFashText = GetGameObject(n_NoFashText);
        m_QJBG = GetGameObject(n_QJBG);

        m_Closet = GetTMButton(n_Closet);
        m_Item = GetGameObject(n_Item);
        m_BtnGetPath = GetTMButton(n_BtnGetPath);
        m_FashionCloset = GetGameObject(n_FashionCloset);
    }

    /// <summary>
    /// Closing an open instance first lets the prefab load and OpenForm run again from a clean
    /// state instead of stacking on the old one.
    /// </summary>
    public override void Open()
    {
        // Set before base.Open so the full-screen flag is already in place when the base opening
        // runs.
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(GetPrefabPath());
        OpenForm();

        // When a LiXianShouYi window instance exists, TMUITool.UI is called for that window type
        // with the shown flags.
        if (null != LiXianShouYiUILogic.Instance)
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_LiXianShouYi, false, false, true, true);
        }
    }

    /// <summary>
    /// Wired only for categories other than Recycle and QiangHua; passes the window's own category
    /// to the TuJian window.
    /// </summary>
    protected virtual void OnTuJianClick(GameObject go)
    {
        FashionTuJianUILogic.OpenUI(GetOutFitType());
    }

    /// <summary>
    /// Empty hook for subclasses; bound to the get-path button in OnUILoadFinish.
    /// </summary>
    protected virtual void OnBtnGetPathClick(GameObject go)
    {
    }

    /// <summary>
    /// Empty hook run when a FuLing reply arrives after the player opened a tip from an equip slot,
    /// so subclasses can redraw their attribute text.
    /// </summary>
    protected virtual void OnUpdateAttrText()
    {
    }

    /// <summary>
    /// Order matters here: mLeft must be taken before SetShowState, which toggles it, and
    /// FashionBaseInstance is set before InitData; the closet request is asynchronous, so the
    /// closet is filled later when ChestListResponse calls SetShowState(true).
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {

        SetPosTexture();

        OutFitTypeEnum type = GetOutFitType();
        if (type != OutFitTypeEnum.Recycle)
        {
            if (type != OutFitTypeEnum.QiangHua)
            {
                // QiangHua gets no TuJian or get-path handlers but keeps the closet toggle below.
                m_TuJian.MouseLeftButtonUp = OnTuJianClick;
                m_BtnGetPath.MouseLeftButtonUp = OnBtnGetPathClick;
            }
            m_Closet.MouseLeftButtonUp = ChangeShowType;

        }


        AddBtnEvent();

        if (type != OutFitTypeEnum.Recycle)
        {
            // Bag children are ordered by SortList each time the table repositions.
            m_BagTable.onCustomSort = SortList;
            m_BagTable.sorting = UITable.Sorting.Custom;
            mLeft = m_FirstPos.transform.parent.gameObject;
        }

        // The closet works only when the feature is opened and function 355 is not forbidden;
        // otherwise mChestList stays null and closet counts show zero loaded.
        bool isOpened = GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.FashionCloset, false) && !Global.IsForbidFun(355, false);
        
        if (isOpened)
        {
            RequsetChestList();
            if (type != OutFitTypeEnum.Recycle)
            {
                m_Closet.gameObject.SetActive(true);
            }
        }
        else
        {
            if (type != OutFitTypeEnum.Recycle)
            {
                m_Closet.gameObject.SetActive(false);
            }
        }

        // Published before the bag and view are built so outside code can reach the window during
        // that work.
        FashionBaseInstance = this;
        InitData();
        SetShowState();
        // Wing and HunQi use the first slot only, so the second one is hidden when the prefab has
        // it; Recycle leaves both slots untouched.
        if (type == OutFitTypeEnum.Wing || type == OutFitTypeEnum.HunQi)
        {
            m_FirstPos.SetActive(true);
            if (null != m_SecondPos)
            {
                m_SecondPos.SetActive(false);
            }
        }
        else if (type != OutFitTypeEnum.Recycle)
        {
            m_FirstPos.SetActive(true);
            m_SecondPos.SetActive(true);
        }

        // When the shared top bar is open, its currency switches to SurfaceMoney and its currency
        // table is laid out again.
        PublicTopUILogic topUILogic = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
        if (null != topUILogic && topUILogic.isOpen())
        {
            topUILogic.CostType = CostType.SurfaceMoney;
            topUILogic.m_HuoBiTable.Reposition();
        }

        // Runs last so the MingXiang award bar is closed after the window has finished building.
        ForbidentMinXiang();
    }

    /// <summary>
    /// Looks up the MingXiang award bar instance and closes it only when it exists and is open.
    /// </summary>
    private void ForbidentMinXiang()
    {
        MingXiangAwardBarUILogic minXiangUi = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_MingXiangAwardBar) as MingXiangAwardBarUILogic;
        if (null != minXiangUi && minXiangUi.isOpen())
        {
            minXiangUi.Close();
        }
    }

    /// <summary>
    /// Flips the view, pushes the new view to every FashionClothItem in the bag (other children are
    /// skipped), asks the enhancement window to refresh its red points and then redraws; in
    /// QiangHua, entering the closet requests a fresh list because the tab may have changed, and
    /// leaving it re-selects the first slot item, else the second.
    /// </summary>
    public void ChangeShowType(GameObject obj = null)
    {
        // Closet becomes Equip; any other value, including the initial FashionEquip, becomes
        // Closet.
        FashionShowType type = mFashionShowType == FashionShowType.FashionCloset ? FashionShowType.FashionEquip : FashionShowType.FashionCloset;

        for (int i = 0; i < m_BagTable.transform.childCount; i++)
        {
            Transform child = m_BagTable.transform.GetChild(i);
            FashionClothItem item = child.GetComponent<FashionClothItem>();
            if (null == item)
            {
                continue;
            }
            item.SetFashionType(type);
        }

        // Stored after the loop, so items receive the new view before the static field changes.
        mFashionShowType = type;
        
        WaiGuanQiangHuaUILogic ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua) as WaiGuanQiangHuaUILogic;
        if (null != ui)
        {
            ui.SetWaiGuanOrClosetRed();
        }
        
        if (GetOutFitType() != OutFitTypeEnum.QiangHua)
        {
            SetShowState();
        }
        else
        {
            if (mFashionShowType == FashionShowType.FashionCloset)
            {
                RequsetChestList();
            }
            else
            {
                SetShowState();
                
                WaiGuanQiangHuaUILogic m_WaiGuanLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua) as WaiGuanQiangHuaUILogic;
                if (null == m_WaiGuanLogic)
                {
                    // If the enhancement window is not loaded there is nothing to re-select, so
                    // the method stops after redrawing.
                    return;
                }
                m_WaiGuanLogic.UpdatePosUI();
                if (null != firstData && null != firstIcon)
                {
                    m_WaiGuanLogic.OnClickItemEvent(firstIcon, firstData);
                }
                else if (null != secondData && null != secondIcon)
                {
                    m_WaiGuanLogic.OnClickItemEvent(secondIcon, secondData);
                }
            }
        }
    }

    /// <summary>
    /// forcerRefresh is passed to InitCloset to re-draw every slot from mChestList;
    /// ChestListResponse passes true, ChangeShowType and OnUILoadFinish use the default.
    /// </summary>
    public void SetShowState(bool forcerRefresh = false)
    {
        // Starts a model load only in the equip view when a display exists with no target and no
        // loader; in the closet view a loader whose target has not arrived yet is stopped instead.
        if (mFashionShowType == FashionShowType.FashionEquip && null != mModel3DShow && mRoleResLoader == null
            && null == mModel3DShow._Target)
        {
            LoadModel();
        }
        else if (null != mModel3DShow && null == mModel3DShow._Target && mRoleResLoader != null && mFashionShowType == FashionShowType.FashionCloset)
        {
            mRoleResLoader.Stop();
        }

        SetModelState(mFashionShowType == FashionShowType.FashionEquip);

        string title = string.Empty;
        string closetBtnName = string.Empty;
        OutFitTypeEnum outFitType = GetOutFitType();
        // Each category picks a localized title and closet button sprite; categories not listed
        // here return early, after the model handling above.
        if (outFitType == OutFitTypeEnum.Cloth)
        {
            title = Localization.Get("STR_SHIZHUANG269");
            closetBtnName = "yichu_2";
        }
        else if (outFitType == OutFitTypeEnum.Weapon)
        {
            title = Localization.Get("STR_WUQI270");
            closetBtnName = "yichu_3";
        }
        else if (outFitType == OutFitTypeEnum.HunQi)
        {
            title = Localization.Get("STR_HUNQI4935");
            closetBtnName = "yichu_5";
        }
        else if (outFitType == OutFitTypeEnum.Wing)
        {
            title = Localization.Get("STR_Wings");
            closetBtnName = "yichu_4";
        }
        else if(outFitType == OutFitTypeEnum.QiangHua)
        {
            // In QiangHua the button names the other view: the closet view shows the tab name with
            // the ShiZhuangWaiGuan sprite, the equip view shows the closet text with
            // ShiZhuangYiChu.
            if (mFashionShowType == FashionShowType.FashionCloset)
            {
                title = GetNameStr();
                closetBtnName = "ShiZhuangWaiGuan";
            }
            else
            {
                title = Localization.Get("STR_YICHU39");
                closetBtnName = "ShiZhuangYiChu";
            }
            
            WaiGuanQiangHuaUILogic m_WaiGuanLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua) as WaiGuanQiangHuaUILogic;
            // From here on outFitType is the enhancement window's tab, so closet capacity is
            // looked up for that tab.
            outFitType = (OutFitTypeEnum) m_WaiGuanLogic.GetShowType();
        }
        else
        {
            return;
        }

        // The number of config rows is the closet capacity used as the denominator, e.g. 3 loaded
        // positions with 8 rows gives "3/8".
        ListView<ClosetCostVO> posDataList = ClosetCostVO.GetClosetCostListByType(outFitType);
        if (GetOutFitType() != OutFitTypeEnum.Recycle)
        {
            mLeft.SetActive((mFashionShowType == FashionShowType.FashionEquip));
        }
        if (mFashionShowType == FashionShowType.FashionCloset)
        {
            if (GetOutFitType() == OutFitTypeEnum.QiangHua)
            {
                m_Closet.Label.text = Localization.Get("STR_WAIGUAN1");
            }
            else
            {
                m_Closet.Label.text = title;
            }

            // InitCloset runs before the count labels are written because it creates them on the
            // first call.
            InitCloset(title, forcerRefresh);
            m_Closet.SetButtonBackgroundSprite(closetBtnName, string.Empty, string.Empty, string.Empty);
            if (null != mChestList)
            {
                m_alreadyLoad.text = mChestList.GetLoadNum() + "/" + posDataList.Count;
            }
            else
            {
                m_alreadyLoad.text = 0 + "/" + posDataList.Count;
            }
            mAlreadyLoadTitle.text = string.Format(Localization.Get("STR_YIZHUANGPEI353"), title);
        }
        else
        {
            if (GetOutFitType() == OutFitTypeEnum.QiangHua)
            {
                if (mFashionShowType == FashionShowType.FashionCloset)
                {
                    m_Closet.Label.text = Localization.Get("STR_WAIGUAN1");
                }
                else
                {
                    m_Closet.Label.text = Localization.Get("STR_YICHU39");
                }
            }
            else
            {
                if (null == mChestList)
                {
                    // Equip view: the button reads title plus the closet text, with
                    // "\n(loaded/total)" added once a closet list has arrived.
                    m_Closet.Label.text = title + Localization.Get("STR_YICHU39");
                }
                else
                {
                    m_Closet.Label.text = title + Localization.Get("STR_YICHU39") + "\n(" + mChestList.GetLoadNum() +
                                          "/" + posDataList.Count + ")";
                }
            }
            // The closet container only exists after the first closet view, so it is hidden only
            // when present.
            if (null != mClosetContainer)
            {
                mClosetContainer.SetActive(false);
            }
            
            m_Closet.SetButtonBackgroundSprite(closetBtnName, string.Empty, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Maps the enhancement window's tab number to the same localized keys SetShowState uses: 1
    /// cloth, 2 weapon, 3 HunQi, 4 wing; other numbers give an empty string.
    /// </summary>
    private string GetNameStr()
    {
        WaiGuanQiangHuaUILogic m_WaiGuanLogic =
            GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua) as WaiGuanQiangHuaUILogic;
        int type = (int)m_WaiGuanLogic.GetShowType();
        string name = string.Empty;
        if (type == 1)
        {
            name = Localization.Get("STR_SHIZHUANG269");
        }
        else if (type == 4)
        {
            name = Localization.Get("STR_Wings");
        }
        else if (type == 2)
        {
            name = Localization.Get("STR_WUQI270");
        }
        else if (type == 3)
        {
            name = Localization.Get("STR_HUNQI4935");
        }
        return name;
    }

    /// <summary>
    /// Fills the title and highlighted sprite name for an enhancement tab; an unmatched tab leaves
    /// both ref values as the caller passed them.
    /// </summary>
    private void GetTitleAndSprite(ref string title, ref string closetBtnName, ShowQiangHuaTab typeEnum)
    {
        if (typeEnum == ShowQiangHuaTab.Fashion)
        {
            title = Localization.Get("STR_SHIZHUANG269");
            closetBtnName = "ShiZhuang_light";
        }
        else if(typeEnum == ShowQiangHuaTab.Weapon)
        {
            title = Localization.Get("STR_WUQI270");
            closetBtnName = "WuQi_light";
        }
        else if (typeEnum == ShowQiangHuaTab.Horcrux)
        {
            title = Localization.Get("STR_HUNQI4935");
            closetBtnName = "HunQi_light";
        }
        else if (typeEnum == ShowQiangHuaTab.Wings)
        {
            title = Localization.Get("STR_Wings");
            closetBtnName = "ChiBang_light";
        }
    }

    /// <summary>
    /// Sends "roleID:type" for the category, or for the enhancement tab in QiangHua; Recycle sends
    /// nothing, and the reply arrives in ChestListResponse.
    /// </summary>
    public void RequsetChestList()
    {
        int type = (int)GetOutFitType();
        if (type == (int) OutFitTypeEnum.Recycle)
        {
            return;
        }
        if (type == (int) OutFitTypeEnum.QiangHua)
        {
            WaiGuanQiangHuaUILogic m_WaiGuanLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua) as WaiGuanQiangHuaUILogic;
            type = (int)m_WaiGuanLogic.GetShowType();
        }
        SendMessage(TCPGameServerCmds.CMD_SURFACE_CHEST_LIST, Global.Data.RoleID + ":" + type);
    }
    /// <summary>
    /// Outside QiangHua a list for another category is ignored, since any open appearance window
    /// can receive it; QiangHua accepts any list because its category follows the tab.
    /// </summary>
    public void ChestListResponse(SurfaceChestListProto chestList)
    {
        if (GetOutFitType() != OutFitTypeEnum.QiangHua)
        {
            if ((int)GetOutFitType() != chestList.type)
            {
                return;
            }
        }
        mChestList = chestList;
        // Forced refresh so every existing slot is redrawn from the new list instead of just being
        // re-shown.
        SetShowState(true);
    }

    /// <summary>
    /// Records the item in the global per-type cache, stores the dbid in the slot, redraws that
    /// slot, removes the item from the bag and refreshes the attributes and the unload-all button;
    /// an unknown dbid stops after an error hint, before the bag and slot change.
    /// </summary>
    public void ChestLoadRespond(long dbid, int index)
    {
        // The cache lookup uses the dictionary indexer, so mChestList.type must already be a key
        // of m_SurfaceChestList.
        if (null != mChestList && null != Global.Data.m_SurfaceChestList &&
            null != Global.Data.m_SurfaceChestList[mChestList.type])
        {
            SurfaceChestPositionProto item = new SurfaceChestPositionProto();
            item.dbid = dbid;
            item.isopen = 1;
            Global.Data.m_SurfaceChestList[mChestList.type].Add(item);
        }

        if (null != mChestList)
        {
            Super.HintMainText(Localization.Get("STR_RUCHUCHENGGONG354"), 0, MainHintLogic.HintIconType.Goods);
            // The loop only touches the entry whose index equals index, so an index outside the
            // list changes nothing here.
            for (int i = 0; i < mChestList.positons.Count; i++)
            {
                if (i == index)
                {
                    SurfaceChestPositionProto data = mChestList.positons[i];
                    data.dbid = dbid;
                }
            }
        }

        GoodsData gd = GoodsManager.GetGoodsDataByDbID(dbid);
        if (null == gd)
        {
            Super.HintMainText(Localization.Get("STR_SHUJUYICHANG328"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        // Relies on the closet table child at position index being the slot with that zero-based
        // order.
        Transform trans = m_ClosetTable.transform.GetChild(index);
        if (null != trans)
        {
            // No cost row is passed because a slot that just received an item is open, and the
            // open branch of InitPosData never reads it.
            InitPosData(trans.gameObject, index, null);
            RemoveItem(dbid);
            // The bag's empty background is shown once the last bag child has been removed.
            if (m_BagTable.transform.childCount == 0)
            {
                m_QJBG.SetActive(true);
            }
        }
        else
        {
            Super.HintMainText(Localization.Get("STR_YICHUSHUJUYICHANG355"), 0, MainHintLogic.HintIconType.Goods);
        }
        ShowClosetPosAttr();
        SetUnLoadAllBtnState();
    }

    /// <summary>
    /// Three paths: an existing container without force is only re-shown with its tweens replayed;
    /// a missing container is cloned and one slot is built per config row; force with an existing
    /// container redraws each slot from its name; the last two then set the title, the unload-all
    /// button and the attribute list.
    /// </summary>
    private void InitCloset(string title, bool force = false)
    {
        if (null != mClosetContainer && !force)
        {
            mClosetContainer.SetActive(true);
            AutomaticResetTweenToBeginning tweenToBeginning = mClosetContainer.GetComponent<AutomaticResetTweenToBeginning>();
            if (null != tweenToBeginning)
            {
                tweenToBeginning.SetAllTweenPlayForward();
            }
            return;
        }
        OutFitTypeEnum outFitType = GetOutFitType();
        if (outFitType == OutFitTypeEnum.QiangHua)
        {
            WaiGuanQiangHuaUILogic m_WaiGuanLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua) as WaiGuanQiangHuaUILogic;
            outFitType = (OutFitTypeEnum) m_WaiGuanLogic.GetShowType();
        }

        ListView<ClosetCostVO> posDataList = ClosetCostVO.GetClosetCostListByType(outFitType);
        if (null == mClosetContainer)
        {
            mClosetContainer = NGUITools.AddChild(aTmUIPanel.gameObject, m_FashionCloset);
            // Closet widgets are searched inside the cloned container, so these fields refer to
            // the clone and not to the template.
            m_Pos = GetGameObject(n_Pos, mClosetContainer);
            m_AttrLabel = GetLabel(n_AttrLabel, mClosetContainer);
            m_Title = GetLabel(n_Title, mClosetContainer);
            m_AttrTable = GetTable(n_AttrTable, mClosetContainer);
            m_ClosetTable = GetGameObject(n_ClosetTable, mClosetContainer);
            m_AttrScrollView = GetUIScrollView(n_AttrScrollView, mClosetContainer);
            m_UnLoadAll = GetTMButton(n_UnLoadAll, mClosetContainer);
            m_alreadyLoad = GetLabel(n_alreadyLoad, mClosetContainer);
            mAlreadyLoadTitle = m_alreadyLoad.transform.parent.GetComponent<UILabel>();

            m_UnLoadAll.MouseLeftButtonUp = UnLoadAllFashion;
            // Slots are laid out in two columns of 87 height: i=0 at (47.5, -43.5), i=1 at (142.5,
            // -43.5), i=2 at (47.5, -130.5), i=3 at (142.5, -130.5).
            const float beginDeltaXLeft = 47.5f;
            const float beginDeltaXRight = 142.5f;
            const float beginDeltaY = -43.5f;
            const float deltaHeight = 87f;

            for (int i = 0; i < posDataList.Count; i++)
            {
                // Config Order is one-based; the zero-based value names the slot and indexes
                // mChestList through GetPosData.
                int order = posDataList[i].Order - 1;
                
                GameObject go = NGUITools.AddChild(m_ClosetTable.gameObject, m_Pos);
                go.SetActive(true);
                go.name = order.ToString();
                go.transform.localPosition = new Vector3(i % 2 == 0 ? beginDeltaXLeft : beginDeltaXRight, beginDeltaY - (i / 2) * deltaHeight, 0);
                InitPosData(go, order, posDataList[i]);
            }
            
        }
        else if (force)
        {
            // Each child is matched back to its config row by parsed name; children with no
            // matching row are skipped and keep their old drawing.
            for (int i = 0; i < m_ClosetTable.transform.childCount; i ++)
            {
                Transform child = m_ClosetTable.transform.GetChild(i);
                int order = int.Parse(child.name);
                ClosetCostVO vo = null;
                for (int j = 0; j < posDataList.Count; j ++)
                {
                    if (posDataList[j].Order - 1 == order)
                    {
                        vo = posDataList[j];
                        break;
                    }
                }

                if (vo == null)
                {
                    continue;
                }
                InitPosData(child.gameObject, order, vo);
                // The container is made visible only once at least one child matched a row.
                mClosetContainer.SetActive(true);

            }
        }

        m_Title.text = string.Format(Localization.Get("STR_YICHUSHUXING356"), title);
        // Unload-all is hidden in QiangHua and shown otherwise; its enabled state is set by
        // SetUnLoadAllBtnState below.
        if (GetOutFitType() == OutFitTypeEnum.QiangHua)
        {
            m_UnLoadAll.gameObject.SetActive(false);
        }
        else
        {
            m_UnLoadAll.gameObject.SetActive(true);
        }
        
        ShowClosetPosAttr();
        SetUnLoadAllBtnState();
    }

    /// <summary>
    /// Enabled outside QiangHua only when a closet list exists and its HaveFashion check passes.
    /// </summary>
    private void SetUnLoadAllBtnState()
    {
        if (GetOutFitType() == OutFitTypeEnum.QiangHua)
        {
            m_UnLoadAll.isEnabled = false;
        }
        else
        {
            m_UnLoadAll.isEnabled = null != mChestList && mChestList.HaveFashion();
        }
    }

    /// <summary>
    /// Draws one closet slot from mChestList.GetPosData(idx); with no list or no data for idx the
    /// slot is left unchanged, including its click handler.
    /// </summary>
    private void InitPosData(GameObject obj, int idx, ClosetCostVO costVO)
    {
        SurfaceChestPositionProto data = null;
        if (null != mChestList)
        {
            data = mChestList.GetPosData(idx);
        }

        if (null != data)
        {
            UILabel levelLabel = GetLabel(n_LevelLabel, obj);
            UISprite bg = obj.GetComponent<UISprite>();

            // Open slot: plain frame and hidden level label; it shows the stored item if
            // GoodsManager knows the dbid, otherwise an empty or placeholder icon.
            if (data.Open)
            {
                //展示和卸载
                TMButton btn = GetTMButton(n_UnLoadBtn, obj);
                btn.target.depth = 500;
                bg.spriteName = "WuPinKuang_Di";

                GoodsData gd = GoodsManager.GetGoodsDataByDbID(data.dbid);
                levelLabel.gameObject.SetActive(false);
                GoodsIcon gi = obj.GetComponentInChildren<GoodsIcon>();
                if (null != gd)
                {
                    if (null == gi)
                    {
                        // A slot without an icon takes one from GetGoodsIcon and releases its old
                        // image before the new data is set.
                        gi = GetGoodsIcon();
                        gi.GoodImg.ReleaseImage(false);
                    }
                    else
                    {
                        gi.SetSelectSprite(false, GoodsIcon.GoodsIconSelectType.Kuang);
                    }
                    gi.SetPartent(obj.transform);
                    gi.goodsData = gd;
                    gi.SetBackgroundSprite();
                    if (GetOutFitType() != OutFitTypeEnum.QiangHua)
                    {
                        gi.OnMouseButtonUp = ev =>
                        {
                            // FulingRespondAction is a single static delegate replaced at click
                            // time, so the last tip opened decides what refreshes: closet
                            // attributes here, OnUpdateAttrText for equip slots in SetPosData.
                            FashionFuLingManager.FulingRespondAction = new Action<GoodsData>(serverGoodsData =>
                            {
                                ShowClosetPosAttr();
                            });
                            TMTools.ShowTip(gi, TipTypes.GoodsText, GoodsOwnerTypes.SelfFashionSystemEquip, gi.goodsData,
                                true, null, true, true);
                        };
                    }
                    else
                    {
                        WaiGuanQiangHuaUILogic m_WaiGuanLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua) as WaiGuanQiangHuaUILogic;
                        gi.OnMouseButtonUp = delegate(GameObject ev)
                        {
                            m_WaiGuanLogic.OnClickItemEvent(gi, gi.goodsData);
                        };
                        // Slot 0 is auto-selected only when the enhancement window's last tab
                        // differs from its current one, so switching tabs selects the first closet
                        // item without repeating on every redraw.
                        if (m_WaiGuanLogic.lastQiangHuaTab != m_WaiGuanLogic.GetShowType())
                        {
                            if (idx == 0)
                            {
                                m_WaiGuanLogic.OnClickItemEvent(gi, gi.goodsData);
                            }
                        }

                        if (null != gi.GoodData)
                        {
                            bool bo = m_WaiGuanLogic.judgeRedPoint(gi.GoodData.GoodsID, gi.goodsData.Forge_Star,
                                gi.goodsData.Forge_level);

                            // The red point is suppressed for items whose GoodVO Time is positive,
                            // even when judgeRedPoint returns true.
                            bool jugeSuiZhang = false;
                            GoodVO good_cfg = ConfigVO<GoodVO>.Instance.GetData(gi.GoodData.GoodsID);
                            if (null != good_cfg)
                            {
                                jugeSuiZhang = good_cfg.Time > 0;
                            }
                            gi.ShowRedPoint = bo && !jugeSuiZhang;
                        }
                    }


                    // The per-slot unload button works only outside QiangHua; in QiangHua it is
                    // hidden and its handler cleared.
                    if (GetOutFitType() != OutFitTypeEnum.QiangHua)
                    {
                        btn.gameObject.SetActive(true);
                        btn.MouseLeftButtonUp = ClickUnLoadBtn;
                    }
                    else
                    {
                        btn.gameObject.SetActive(false);
                        btn.MouseLeftButtonUp = null;
                    }
                }
                else
                {
                    WaiGuanQiangHuaUILogic m_WaiGuanLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua) as WaiGuanQiangHuaUILogic;

                    // An open slot whose item is gone clears its icon; in QiangHua the icon keeps
                    // its object but loses its data, and slot 0 reports the empty selection to the
                    // enhancement window.
                    if (null != gi)
                    {
                        if (GetOutFitType() != OutFitTypeEnum.QiangHua)
                        {
                            gi.ClearGoodsIcon();
                        }
                        else
                        {
                            if (null != m_WaiGuanLogic)
                            {
                                gi.goodsData = null;
                                if (idx == 0)
                                {
                                    m_WaiGuanLogic.OnClickItemEvent(gi, gi.goodsData);
                                }
                            }
                        }
                    }

                    // In QiangHua an empty open slot without an icon gets an empty 0.9-scaled icon
                    // so clicks still reach the enhancement window.
                    if (null == gi && GetOutFitType() == OutFitTypeEnum.QiangHua)
                    {
                        gi = GetGoodsIcon();
                        gi.GoodImg.ReleaseImage(false);
                        gi.SetBackgroundSprite(false);
                        gi.SetPartent(obj.transform);
                        gi.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                        if (null != m_WaiGuanLogic)
                        {
                            gi.OnMouseButtonUp = delegate(GameObject ev)
                            {
                                m_WaiGuanLogic.OnClickItemEvent(gi, gi.goodsData);
                            };
                        }
                        if (idx == 0 && null != m_WaiGuanLogic)
                        {
                            m_WaiGuanLogic.OnClickItemEvent(gi, gi.goodsData);
                        }
                    }
                    btn.MouseLeftButtonUp = null;
                    btn.gameObject.SetActive(false);
                }
            }
            else
            {
                //不展示，关闭按钮状态
                GoodsIcon gi = obj.GetComponentInChildren<GoodsIcon>();
                if (null != gi)
                {
                    gi.ClearGoodsIcon();
                    ReleaseGoodIcons(gi);
                }
                bg.spriteName = "bagGridLock_bak";
                UISprite costSp = GetSprite(n_CostSprite, obj);
                levelLabel.gameObject.SetActive(true);
                // costVO must be non-null here; the callers that pass null only redraw slots that
                // held an item and are therefore open.
                if (Global.Data.roleData.Level < costVO.OpenLimit)
                {
                    levelLabel.text = "[f94f4f]" + costVO.OpenLimit + Localization.Get("STR_JI357");//开放等级不够
                    costSp.gameObject.SetActive(false);
                }
                else
                {
                    if (costVO.OpenCost > 0)
                    {
                        GetSprite(n_CostSprite, obj).spriteName =
                            UIHelper.GetCurrencyAtlasSpriteName(costVO.CostType);
                        long owned = Global.GetRoleOwnNumByCostType(costVO.CostType);
                        // Red when owned is at most the cost: owning 100 against a cost of 100
                        // shows red, owning 101 shows white.
                        levelLabel.text = (owned <= costVO.OpenCost ? "[f94f4f]" : "[ffffff]") + costVO.OpenCost + "[-]";
                        costSp.gameObject.SetActive(true);
                    }
                    else
                    {
                        costSp.gameObject.SetActive(false);
                        levelLabel.text = string.Empty;
                    }
                }
            }
            // Set for open and locked slots alike; ClickPos acts only on locked ones.
            UIEventListener.Get(obj).onClick = ClickPos;
        }
    }

    /// <summary>
    /// Clicking a locked slot prices every consecutive locked slot from it back to the nearest open
    /// one, e.g. slots 3 to 5 locked with costs 10, 20, 30 and slot 2 open gives cost 60 for 3
    /// slots; a level shortfall on any of them aborts with a hint.
    /// </summary>
    private void ClickPos(GameObject obj)
    {
        int idx = int.Parse(obj.name);
        SurfaceChestPositionProto data = mChestList.GetPosData(idx);
        if (null != data)
        {
            OutFitTypeEnum typeEnum = GetOutFitType();
            if (typeEnum == OutFitTypeEnum.QiangHua)
            {
                WaiGuanQiangHuaUILogic m_WaiGuanLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua) as WaiGuanQiangHuaUILogic;
                typeEnum = (OutFitTypeEnum)m_WaiGuanLogic.GetShowType();
            }
            ListView<ClosetCostVO> posDataList = ClosetCostVO.GetClosetCostListByType(typeEnum);
            if (!data.Open)
            {
                int cost = 0;
                int openNum = 0;
                for (int i = idx; i >= 0; i--)
                {
                    SurfaceChestPositionProto itemData = mChestList.positons[i];
                    if (!itemData.Open)
                    {
                        // posDataList is read with the slot index, so config row i must describe
                        // slot i.
                        ClosetCostVO vo = posDataList[i];
                        if (Global.Data.roleData.Level < vo.OpenLimit)
                        {
                            Super.HintMainText(string.Format(Localization.Get("STR_DENGJIDADAOJICAI358"), vo.OpenLimit), 0, MainHintLogic.HintIconType.Goods);
                            return;
                        }
                        cost += vo.OpenCost;
                        openNum += 1;
                    }
                    else
                    {
                        break;
                    }
                }
                // The owned amount is read for the clicked slot's currency and captured when the
                // box opens; confirming later compares against this captured value.
                long hasNum = Global.GetRoleOwnNumByCostType(posDataList[idx].CostType);
                MsgBoxUILogic logic = TMUITool.MessageBoxCanSelect(string.Format(Localization.Get("STR_SHIFOUHUAFEIZUANSHI359"), cost, openNum),
                    delegate (GameObject gameObject)
                {
                    // Too little currency opens the guide window instead of sending; otherwise
                    // "roleID:type:idx" is sent and the server opens the run ending at idx.
                    if (cost > hasNum)
                    {
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null); 
                    }
                    else
                    {
                        Super.ShowNetWaiting();
                        SendMessage(TCPGameServerCmds.CMD_SURFACE_CHEST_OPEN_POSITION, Global.Data.RoleID + ":" + (int)typeEnum + ":" + idx);
                        Super.ShowNetWaiting();
                    }
                }, null, MsgBoxUILogic.MsgBoxBtnType.IsBuyGood, 40, cost);
                if (null != logic)
                {
                    // Colours the shown currency amount against the player's holding.
                    logic.SetHuoBiNumColor(cost, (int)hasNum);
                }

            }
        }
    }

    /// <summary>
    /// A reply for another category is ignored; each returned index is marked open and its slot
    /// redrawn with its config row, and the success hint is shown only when a closet list is
    /// loaded.
    /// </summary>
    public void OpenPositionRespond(SurfaceChestDataOpenProto openData)
    {
        OutFitTypeEnum typeEnum = GetOutFitType();
        if (typeEnum == OutFitTypeEnum.QiangHua)
        {
            WaiGuanQiangHuaUILogic m_WaiGuanLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua) as WaiGuanQiangHuaUILogic;
            typeEnum = (OutFitTypeEnum)m_WaiGuanLogic.GetShowType();
        }
        if ((int)typeEnum != openData.type)
        {
            return;
        }
        if (null != mChestList)
        {
            if (null != openData.equipIndexs)
            {
                ListView<ClosetCostVO> posDataList = ClosetCostVO.GetClosetCostListByType(typeEnum);
                for (int i = 0; i < openData.equipIndexs.Count; i ++)
                {
                    int index = openData.equipIndexs[i];
                    // Indexes positons and the closet table with the same index, relying on slot
                    // order matching list order.
                    SurfaceChestPositionProto data = mChestList.positons[index];
                    data.isopen = 1;
                    Transform trans = m_ClosetTable.transform.GetChild(index);
                    if (null != trans)
                    {
                        InitPosData(trans.gameObject, index, posDataList[index]);
                    }
                }
            }
            Super.HintMainText(Localization.Get("STR_CAOWEIKAIQICHENGGONG360"), 0, MainHintLogic.HintIconType.Goods);
        }
    }

    /// <summary>
    /// The button's parent is the slot object, whose name is the zero-based slot index.
    /// </summary>
    private void ClickUnLoadBtn(GameObject obj)
    {
        int idx = int.Parse(obj.transform.parent.name);
        if (null != mChestList)
        {
            OutFitTypeEnum typeEnum = GetOutFitType();
            SurfaceChestPositionProto data = mChestList.GetPosData(idx);
            if (null != data)
            {
                // Single unload sends 1 as the second field with the slot's dbid; UnLoadAllFashion
                // sends 2 with dbid 0.
                SendMessage(TCPGameServerCmds.CMD_SURFACE_CHEST_UNLOAD, 
                    Global.Data.RoleID + ":" + 1 + ":" + (int)typeEnum + ":" + data.dbid);
            }
        }
    }

    /// <summary>
    /// Creates the global cache with empty lists for keys 1 to 4 if missing, clears each returned
    /// dbid there for any category, then, for this window's category, empties matching slots,
    /// redraws them and returns items to the bag subject to the mFashionClothType filter.
    /// </summary>
    public void UnLoadChestPostionResponse(UnLoadDataProto unLoadData)
    {

        if (null == Global.Data.m_SurfaceChestList)
        {
            Global.Data.m_SurfaceChestList = new Dictionary<int, List<SurfaceChestPositionProto>>();
            for (int i = 1; i <= 4; i++)
            {
                if (!Global.Data.m_SurfaceChestList.ContainsKey(i))
                {
                    Global.Data.m_SurfaceChestList.Add(i, new List<SurfaceChestPositionProto>());
                }
            }
        }

        // The null check comes after the cache setup, so even an empty reply leaves the cache
        // initialized.
        if (null == unLoadData) return;

        // Uses the dictionary indexer, so unLoadData.type must be a key; only keys 1 to 4 are
        // created here.
        if (null != Global.Data.m_SurfaceChestList[unLoadData.type])
        {
            for (int i = 0; i < Global.Data.m_SurfaceChestList[unLoadData.type].Count; i++)
            {
                for (int j = 0; j < unLoadData.dbids.Count; j++)
                {
                    if (Global.Data.m_SurfaceChestList[unLoadData.type][i].dbid == unLoadData.dbids[j])
                    {
                        Global.Data.m_SurfaceChestList[unLoadData.type][i].dbid = 0;
                    }
                }
            }
        }


        OutFitTypeEnum typeEnum = GetOutFitType();
        // Compared with GetOutFitType itself, not with the enhancement tab that the other closet
        // handlers substitute in QiangHua.
        if (unLoadData.type != (int)typeEnum)
        {
            return;
        }
        if (null != unLoadData && null != unLoadData.dbids && null != mChestList)
        {
            for (int i = 0; i < unLoadData.dbids.Count; i ++)
            {
                for (int j = 0; j < mChestList.positons.Count; j ++)
                {
                    if (mChestList.positons[j].dbid == unLoadData.dbids[i])
                    {
                        mChestList.positons[j].dbid = 0;
                        Transform trans = m_ClosetTable.transform.GetChild(j);
                        if (null != trans)
                        {
                            InitPosData(trans.gameObject, j, null);
                        }
                        GoodsData gd = GoodsManager.GetGoodsDataByDbID(unLoadData.dbids[i]);
                        if (null != gd)
                        {
                            if (mFashionClothType == FashionClothType.None)
                            {
                                AddSingleItem(gd);
                            }
                            else
                            {
                                OutFitVO vo = OutFitVO.GetOutFitVOByGoodID(gd.GoodsID);
                                if (null != vo && vo.Type == mFashionClothType)
                                {
                                    AddSingleItem(gd);
                                }
                            }
                        }
                        // Each dbid clears at most one position: the search stops at the first
                        // match.
                        break;
                    }
                }
            
            }
            // Summary refresh, bag layout and hiding the empty background run only when at least
            // one dbid came back.
            if (unLoadData.dbids.Count > 0)
            {
                Super.HintMainText(Localization.Get("STR_XIEXIACHENGGONG362"), 0, MainHintLogic.HintIconType.Goods);
                ShowClosetPosAttr();
                SetUnLoadAllBtnState();
                m_BagTable.Reposition();
                m_BagScrollView.ResetPosition();
                m_QJBG.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Asks the server to empty every closet position of this category; the reply lists all removed
    /// dbids and is handled by UnLoadChestPostionResponse.
    /// </summary>
    private void UnLoadAllFashion(GameObject go)
    {
        OutFitTypeEnum typeEnum = GetOutFitType();
        SendMessage(TCPGameServerCmds.CMD_SURFACE_CHEST_UNLOAD,
            Global.Data.RoleID + ":" + 2 + ":" + (int)typeEnum + ":0");
    }

    //衣橱过期
    public void ChestOverTimeResond(long dbid)
    {
        // Finds the position holding the expired dbid, clears it and redraws that slot, the
        // attribute list and the unload-all button; nothing happens without a list or a match.
        if (null != mChestList)
        {
            int index = -1;
            SurfaceChestPositionProto data = mChestList.GetDataByDBID(dbid, ref index);
            if (null != data && data.dbid == dbid)
            {
                data.dbid = 0;
                Transform trans = m_ClosetTable.transform.GetChild(index);
                InitPosData(trans.gameObject, index, null);
                ShowClosetPosAttr();
                SetUnLoadAllBtnState();
            }
        }
    }

    /// <summary>
    /// Does nothing until the closet is built; otherwise it rebuilds the attribute rows from
    /// GetAttrDic, listing single attributes first and merged range attributes after, with a
    /// placeholder row when nothing is stored, then updates the loaded count and lays out the
    /// table.
    /// </summary>
    public void ShowClosetPosAttr()
    {
        if (null == m_AttrTable) return;
        m_AttrTable.Clear();
        
        if (null != mChestList)
        {
            Dictionary<int, float> attrDic = new Dictionary<int, float>();
            attrDic.Clear();
            // The empty dictionary created above is replaced by the one GetAttrDic returns.
            attrDic = GetAttrDic();

            Dictionary<int, string> combineAttrDic = CombineValue(attrDic);

            if (attrDic.Count > 0)
            {
                Dictionary<int, float>.Enumerator enumerator = attrDic.GetEnumerator();
                int index = 0;
                while (enumerator.MoveNext())
                {
                    float temp = 0;
                    // Pair halves are skipped and so is each pair's bonus key, because
                    // CombineValue stores its range under that bonus key and already adds the
                    // bonus into it.
                    if(ContainCombineKey(enumerator.Current.Key))
                    {
                        continue;
                    }
                    if (combineAttrDic.ContainsKey(enumerator.Current.Key))
                    {
                        continue;
                    }
                    temp = enumerator.Current.Value;
                    RoleTipVO roleTipVO = ConfigVO<RoleTipVO>.Instance.GetData(enumerator.Current.Key);
                    StringBuilder attr = new StringBuilder();
                    attr.Append("[8dacc8]");
                    attr.Append(roleTipVO.Name);
                    attr.Append(":[-]");
                    attr.Append("+");
                    if (roleTipVO.Type == 1)
                    {
                        // Type 1 values are rounded up to whole numbers: 12.3 shows 13, 12 stays
                        // 12.
                        float t = temp - (int) temp > 0 ? (int)temp + 1 : temp;
                        attr.Append(t);
                    }
                    else
                    {
                        // Other types are fractions rounded to four places and shown as percent:
                        // 0.12345 becomes 0.1235 and shows as 12.35%.
                        temp = (float)Math.Round(temp, 4);
                        attr.Append(temp * 100).Append("%");
                    }

                    GameObject go = NGUITools.AddChild(m_AttrTable.gameObject, m_AttrLabel.gameObject);
                    go.SetActive(true);
                    go.GetComponent<UILabel>().text = attr.ToString();
                    index++;
                    // The first child of the label template carries the stripe sprite.
                    UISprite sprite = go.transform.GetChild(0).gameObject.GetComponent<UISprite>();
                    sprite.gameObject.SetActive(true);
                    // Striping by running count: rows 1, 3, 5 get a near-invisible stripe (alpha
                    // 0.001) and rows 2, 4 a visible one; index continues into the range rows so
                    // stripes keep alternating.
                    if (index % 2 != 0)
                    {
                        sprite.alpha = 0.001f;
                    }
                    else
                    {
                        sprite.alpha = 1f;
                    }
                }

                if (null != combineAttrDic && combineAttrDic.Count > 0)
                {
                    Dictionary<int, string>.Enumerator attrEnumerator = combineAttrDic.GetEnumerator();
                    while (attrEnumerator.MoveNext())
                    {
                        string str = string.Empty;
                        RoleTipVO roleTipVO = ConfigVO<RoleTipVO>.Instance.GetData(attrEnumerator.Current.Key);
                        StringBuilder attr = new StringBuilder();
                        attr.Append("[8dacc8]");
                        attr.Append(roleTipVO.Name);
                        attr.Append(":[-]");
                        attr.Append("+");
                        str = attrEnumerator.Current.Value;
                        attr.Append(str);
                        GameObject go = NGUITools.AddChild(m_AttrTable.gameObject, m_AttrLabel.gameObject);
                        go.SetActive(true);
                        go.GetComponent<UILabel>().text = attr.ToString();
                        index++;
                        UISprite sprite = go.transform.GetChild(0).gameObject.GetComponent<UISprite>();
                        sprite.gameObject.SetActive(true);
                        if (index % 2 != 0)
                        {
                            sprite.alpha = 0.001f;
                        }
                        else
                        {
                            sprite.alpha = 1f;
                        }
                    }
                }
            }
            else
            {
                // With no attributes a single placeholder row with the empty-closet text at font
                // size 20 is added.
                GameObject go = NGUITools.AddChild(m_AttrTable.gameObject, m_AttrLabel.gameObject);
                go.SetActive(true);
                UISprite sprite = go.transform.GetChild(0).gameObject.GetComponent<UISprite>();
                sprite.alpha = 0.001f;
                sprite.gameObject.SetActive(true);
                UILabel attrLabel = go.GetComponent<UILabel>();
                attrLabel.text = Localization.Get("STR_YICHUNEIZANWUWAI361");
                attrLabel.fontSize = 20;
            }

            OutFitTypeEnum typeEnum = GetOutFitType();
            if (typeEnum == OutFitTypeEnum.QiangHua)
            {
                WaiGuanQiangHuaUILogic m_WaiGuanLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua) as WaiGuanQiangHuaUILogic;
                typeEnum = (OutFitTypeEnum)m_WaiGuanLogic.GetShowType();
            }
            ListView<ClosetCostVO> posDataList = ClosetCostVO.GetClosetCostListByType(typeEnum);
            m_alreadyLoad.text = mChestList.GetLoadNum() + "/" + posDataList.Count;
        }
        m_AttrTable.Reposition();
        // Keeps the attribute scroll panel one depth above the window panel so it draws on top.
        m_AttrScrollView.panel.depth = aTmUIPanel.GetComponent<UIPanel>().depth + 1;
        m_AttrScrollView.ResetPosition();
    }

    /// <summary>
    /// Linear search of keys; true for 3 to 10 as the array is initialized.
    /// </summary>
    public bool ContainCombineKey(int key)
    {
        for (int i = 0; i < keys.Length; i++)
        {
            if (keys[i] == key)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Merges min/max pairs into range strings: keys 3 and 4 under 98, 5 and 6 under 99, 7 and 8
    /// under 95, 9 and 10 under 96; the value stored under the target key, if any, is added to both
    /// ends, and both ends are rounded up. The input dictionary is not changed.
    /// </summary>
    public Dictionary<int, string> CombineValue(Dictionary<int, float> attr)
    {
        Dictionary<int, string> combineDic = new Dictionary<int, string>();

        Dictionary<int, float>.Enumerator enumerator = attr.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, float> item = enumerator.Current;

            switch (item.Key)
            {
                // Either key of a pair can trigger the merge, so the ContainsKey check on the
                // target prevents adding it twice. Example: 3 = 10.2, 4 = 20, 98 = 5 gives min
                // 15.2 rounded to 16 and max 25, stored as "16-25".
                case 3:
                    if (attr.ContainsKey(4))
                    {
                        if (attr.ContainsKey(3))
                        {
                            if (!combineDic.ContainsKey(98))
                            {
                                float maxValue = 0;
                                float miniValue = 0;
                                maxValue = attr[4];
                                miniValue = attr[3];
                                float tempValue = 0;
                                attr.TryGetValue(98, out tempValue);
                                maxValue += tempValue;
                                //----------------条数量显示整数-------------
                                maxValue = maxValue - (int) maxValue > 0 ? (int) maxValue + 1 : maxValue;
                                miniValue += tempValue;
                                miniValue = miniValue - (int) miniValue > 0 ? (int) miniValue + 1 : miniValue;
                                combineDic.Add(98, ((int) miniValue).ToString() + "-" + ((int) maxValue).ToString());
                            }
                        }
                    }
                    break;
                case 4:
                    if (attr.ContainsKey(3))
                    {
                        if (!combineDic.ContainsKey(98))
                        {
                            if (attr.ContainsKey(4))
                            {
                                float maxValue = 0;
                                float miniValue = 0;
                                float tempV = 0;
                                attr.TryGetValue(98, out tempV);
                                maxValue = attr[4] + tempV;
                                miniValue = attr[3] + tempV;
                                maxValue = maxValue - (int) maxValue > 0 ? (int) maxValue + 1 : maxValue;
                                miniValue = miniValue - (int) miniValue > 0 ? (int) miniValue + 1 : miniValue;
                                combineDic.Add(98, ((int) miniValue).ToString() + "-" + ((int) maxValue).ToString());
                            }
                        }
                    }
                    break;
                case 5:
                    if (attr.ContainsKey(6))
                    {
                        if (!combineDic.ContainsKey(99))
                        {
                            if (attr.ContainsKey(5))
                            {
                                float maxValue = 0;
                                float miniValue = 0;
                                float temp = 0;
                                attr.TryGetValue(99, out temp);
                                maxValue = attr[6] + temp;
                                miniValue = attr[5] + temp;
                                maxValue = maxValue - (int) maxValue > 0 ? (int) maxValue + 1 : maxValue;
                                miniValue = miniValue - (int) miniValue > 0 ? (int) miniValue + 1 : miniValue;
                                combineDic.Add(99, ((int) miniValue).ToString() + "-" + ((int) maxValue).ToString());
                            }
                        }
                    }
                    break;
                case 6:
                    if (attr.ContainsKey(5))
                    {
                        if (!combineDic.ContainsKey(99))
                        {
                            if (attr.ContainsKey(6))
                            {
                                float maxValue = 0;
                                float miniValue = 0;
                                float tempV = 0;
                                attr.TryGetValue(99, out tempV);
                                maxValue = attr[6] + tempV;
                                miniValue = attr[5] + tempV;
                                maxValue = maxValue - (int) maxValue > 0 ? (int) maxValue + 1 : maxValue;
                                miniValue = miniValue - (int) miniValue > 0 ? (int) miniValue + 1 : miniValue;
                                combineDic.Add(99, ((int) miniValue).ToString() + "-" + ((int) maxValue).ToString());
                            }
                        }
                    }
                    break;
                case 7:
                    if (attr.ContainsKey(8))
                    {
                        if (attr.ContainsKey(7))
                        {
                            if (!combineDic.ContainsKey(95))
                            {
                                float maxValue = 0;
                                float miniValue = 0;
                                float tempV = 0;
                                attr.TryGetValue(95, out tempV);
                                maxValue = attr[8] + tempV;
                                miniValue = attr[7] + tempV;
                                maxValue = maxValue - (int) maxValue > 0 ? (int) maxValue + 1 : maxValue;
                                miniValue = miniValue - (int) miniValue > 0 ? (int) miniValue + 1 : miniValue;
                                combineDic.Add(95, ((int) miniValue).ToString() + "-" + ((int) maxValue).ToString());
                            }
                        }
                    }
                    break;
                case 8:
                    if (attr.ContainsKey(7))
                    {
                        if (attr.ContainsKey(8))
                        {
                            if (!combineDic.ContainsKey(95))
                            {
                                float maxValue = 0;
                                float miniValue = 0;
                                float tempV = 0;
                                attr.TryGetValue(95, out tempV);
                                maxValue = attr[8] + tempV;
                                miniValue = attr[7] + tempV;
                                maxValue = maxValue - (int) maxValue > 0 ? (int) maxValue + 1 : maxValue;
                                miniValue = miniValue - (int) miniValue > 0 ? (int) miniValue + 1 : miniValue;
                                combineDic.Add(95, ((int) miniValue).ToString() + "-" + ((int) maxValue).ToString());
                            }
                        }
                    }
                    break;
                case 9:
                    if (attr.ContainsKey(9))
                    {
                        if (attr.ContainsKey(10))
                        {
                            if (!combineDic.ContainsKey(96))
                            {
                                float maxValue = 0;
                                float miniValue = 0;
                                float tempV = 0;
                                attr.TryGetValue(96, out tempV);
                                maxValue = attr[10] + tempV;
                                miniValue = attr[9] + tempV;
                                maxValue = maxValue - (int) maxValue > 0 ? (int) maxValue + 1 : maxValue;
                                miniValue = miniValue - (int) miniValue > 0 ? (int) miniValue + 1 : miniValue;
                                combineDic.Add(96, ((int) miniValue).ToString() + "-" + ((int) maxValue).ToString());
                            }
                        }
                    }
                    break;
                case 10:
                    if (attr.ContainsKey(9))
                    {
                        if (attr.ContainsKey(10))
                        {
                            if (!combineDic.ContainsKey(96))
                            {
                                float maxValue = 0;
                                float miniValue = 0;
                                float tempV = 0;
                                attr.TryGetValue(96, out tempV);
                                maxValue = attr[10] + tempV;
                                miniValue = attr[9] + tempV;
                                maxValue = maxValue - (int) maxValue > 0 ? (int) maxValue + 1 : maxValue;
                                miniValue = miniValue - (int) miniValue > 0 ? (int) miniValue + 1 : miniValue;
                                combineDic.Add(96, ((int) miniValue).ToString() + "-" + ((int) maxValue).ToString());
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        return combineDic;
    }

    /// <summary>
    /// Sums attributes over every closet position holding a known item: each item's star row
    /// matches Forge_Star (the last match wins), CalualteAttrBySplit gives base plus level growth,
    /// GetUpStarAddAttr gives cumulative star bonuses, and FuLing bonuses are added rounded to four
    /// places; an empty dictionary is returned when no list exists.
    /// </summary>
    public Dictionary<int, float> GetAttrDic()
    {
        Dictionary<int, float> dic = new Dictionary<int, float>();
        Dictionary<int, float> tempDic = new Dictionary<int, float>();
        Dictionary<int, float> upStarAttrDic = new Dictionary<int, float>();
        tempDic.Clear();
        if (null == mChestList)
        {
            return tempDic;
        }

        for (int i = 0; i < mChestList.positons.Count; i++)
        {
            if (mChestList.positons[i] == null)
            {
                continue;
            }

            // Positions whose dbid GoodsManager does not know, including empty ones, add nothing.
            GoodsData gd = GoodsManager.GetGoodsDataByDbID(mChestList.positons[i].dbid);
            if (null == gd)
            {
                continue;
            }

            OutFitVO vo = OutFitVO.GetOutFitVOByGoodID(gd.GoodsID);
            OutFitStarVO outfitStarVo = null;
            ListView<OutFitStarVO> OutfitStarLstVo = OutFitStarVO.GetDataListById(gd.GoodsID);
            for (int j = 0; j < OutfitStarLstVo.Count; j ++)
            {
                if (OutfitStarLstVo[j].StarLevel == gd.Forge_Star)
                {
                    outfitStarVo = OutfitStarLstVo[j];
                }
            }

            upStarAttrDic = GetUpStarAddAttr(outfitStarVo);
            dic = CalualteAttrBySplit(outfitStarVo, vo, gd.Forge_level);
            if (null != vo)
            {
                // The property string is "key,value|key,value"; only its keys are used here,
                // because dic already holds base plus growth for each key.
                string attr = vo.ProPerty;
                string[] arr = attr.Split('|');
                foreach (string item in arr)
                {
                    string[] data = item.Split(',');
                    int k = int.Parse(data[0]);
                    float value = 0;
                    tempDic.TryGetValue(k, out value);
                    float starValue = 0;
                    //升星的属性加上之前已有属性的加成
                    if (dic.TryGetValue(k, out starValue))
                    {
                        dic.Remove(k);
                        value += starValue;
                    }
                    float upValue = 0;
                    if (null != upStarAttrDic && upStarAttrDic.TryGetValue(k, out upValue))
                    {
                        upStarAttrDic.Remove(k);

                        value += upValue;
                    }
                    if (tempDic.ContainsKey(k))
                    {
                        tempDic[k] = value;
                    }
                    else
                    {
                        tempDic.Add(k, value);
                    }
                }
            }

            {
                // Keys left only in the growth or star results, with no base entry, are added or
                // summed into the total here.
                if (null != dic && dic.Count > 0)
                {
                    Dictionary<int, float>.Enumerator enumerator = dic.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        if (!tempDic.ContainsKey(enumerator.Current.Key))
                        {
                            tempDic.Add(enumerator.Current.Key, enumerator.Current.Value);
                        }
                        else
                        {
                            Dictionary<int, float> summedAttrs = tempDic;
                            KeyValuePair<int, float> attrEntry = enumerator.Current;
                            int j = attrEntry.Key;
                            summedAttrs[j] = summedAttrs[j] + enumerator.Current.Value;
                        }
                    }
                }

                if (null != upStarAttrDic && upStarAttrDic.Count > 0)
                {
                    Dictionary<int, float>.Enumerator enumerator = upStarAttrDic.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        if (!tempDic.ContainsKey(enumerator.Current.Key))
                        {
                            tempDic.Add(enumerator.Current.Key, enumerator.Current.Value);
                        }
                        else
                        {
                            Dictionary<int, float> summedAttrs = tempDic;
                            KeyValuePair<int, float> attrEntry = enumerator.Current;
                            int j = attrEntry.Key;
                            summedAttrs[j] = summedAttrs[j] + enumerator.Current.Value;
                        }
                    }
                }


                //计算附灵属性
                var fuLingAttr = FashionFuLingManager.GetFuLingProperty(gd);
                if (null != fuLingAttr && fuLingAttr.Count > 0)
                {
                    var enumerator = fuLingAttr.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        var item = enumerator.Current;
                        var key = item.Key;
                        float value = 0;
                        tempDic.TryGetValue(key, out value);
                        var fuLingValue = (float) Math.Round(enumerator.Current.Value, 4);
                        value += fuLingValue;
                        tempDic[key] = (float) Math.Round( value, 4);
                    }
                }
            }
        }
        return tempDic;
    }
    /// <summary>
    /// Single-item version of GetAttrDic without FuLing bonuses; gd must be non-null, and
    /// CalualteAttrBySplit is skipped when the look has no OutFitVO, leaving only star bonuses.
    /// </summary>
    public static Dictionary<int, float> GetFashionAttrDic(GoodsData gd)
    {
        Dictionary<int, float> dic = new Dictionary<int, float>();
        Dictionary<int, float> tempDic = new Dictionary<int, float>();
        Dictionary<int, float> upStarAttrDic = new Dictionary<int, float>();
        tempDic.Clear();

        OutFitVO vo = OutFitVO.GetOutFitVOByGoodID(gd.GoodsID);
        OutFitStarVO outfitStarVo = null;
        ListView<OutFitStarVO> OutfitStarLstVo = OutFitStarVO.GetDataListById(gd.GoodsID);
        for (int j = 0; j < OutfitStarLstVo.Count; j ++)
        {
            if (OutfitStarLstVo[j].StarLevel == gd.Forge_Star)
            {
                outfitStarVo = OutfitStarLstVo[j];
            }
        }

        upStarAttrDic = GetUpStarAddAttr(outfitStarVo);
        if (null != vo)
        {
            dic = CalualteAttrBySplit(outfitStarVo, vo, gd.Forge_level);
        }
        if (null != vo)
        {
            string attr = vo.ProPerty;
            string[] arr = attr.Split('|');
            foreach (string item in arr)
            {
                string[] data = item.Split(',');
                int k = int.Parse(data[0]);
                float value = 0;
                tempDic.TryGetValue(k, out value);
                float starValue = 0;
                //升星的属性加上之前已有属性的加成
                if (dic.TryGetValue(k, out starValue))
                {
                    dic.Remove(k);
                    value += starValue;
                }
                float upValue = 0;
                if (null != upStarAttrDic && upStarAttrDic.TryGetValue(k, out upValue))
                {
                    upStarAttrDic.Remove(k);

                    value += upValue;
                }
                if (tempDic.ContainsKey(k))
                {
                    tempDic[k] = value;
                }
                else
                {
                    tempDic.Add(k, value);
                }
            }
        }

        {
            if (null != dic && dic.Count > 0)
            {
                Dictionary<int, float>.Enumerator enumerator = dic.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    if (!tempDic.ContainsKey(enumerator.Current.Key))
                    {
                        tempDic.Add(enumerator.Current.Key, enumerator.Current.Value);
                    }
                    else
                    {
                        Dictionary<int, float> summedAttrs = tempDic;
                        KeyValuePair<int, float> attrEntry = enumerator.Current;
                        int j = attrEntry.Key;
                        summedAttrs[j] = summedAttrs[j] + enumerator.Current.Value;
                    }
                }
            }

            if (null != upStarAttrDic && upStarAttrDic.Count > 0)
            {
                Dictionary<int, float>.Enumerator enumerator = upStarAttrDic.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    if (!tempDic.ContainsKey(enumerator.Current.Key))
                    {
                        tempDic.Add(enumerator.Current.Key, enumerator.Current.Value);
                    }
                    else
                    {
                        Dictionary<int, float> summedAttrs = tempDic;
                        KeyValuePair<int, float> attrEntry = enumerator.Current;
                        int j = attrEntry.Key;
                        summedAttrs[j] = summedAttrs[j] + enumerator.Current.Value;
                    }
                }
            }
        }
        return tempDic;
    }

    /// <summary>
    /// For each growth key the value is base + lv * growth * StarParam, with Param 1 when there is
    /// no star row; base keys without growth are copied as they are. Example: base 100, growth 5,
    /// lv 3, Param 1.2 gives 118.
    /// </summary>
    public static Dictionary<int, float> CalualteAttrBySplit(OutFitStarVO SVO, OutFitVO VO, int lv)
    {
        Dictionary <int, float> result = new Dictionary<int, float>();
        string propertyStr = string.Empty;
        string propertyUpStr = string.Empty;
        if (null != VO)
        {
            propertyStr = VO.ProPerty;
            propertyUpStr = VO.PropertyUp;
        }
        float Param = 1;
        if (null != SVO)
        {
            Param = SVO.StarParam;
        }
        Dictionary<int, float> current = GetOutFitAttrBySplit(propertyStr);
        Dictionary<int, float> upAttrs = GetOutFitAttrBySplit(propertyUpStr);
        Dictionary<int, float>.Enumerator upEnumerator = upAttrs.GetEnumerator();
        while (upEnumerator.MoveNext())
        {
            KeyValuePair<int, float> item = upEnumerator.Current;
            float d = 0;
            int key = item.Key;
            float baseValue = 0;
            // With a star row, level 0 counts as level 1, so a starred item at level 0 still gets
            // one level of growth.
            if (lv == 0 && null != SVO)
            {
                lv = 1;
            }
            if (current.TryGetValue(key, out baseValue))
            {
                if (null != SVO)
                {
                    d = (baseValue + (lv * item.Value * Param));
                }
                else
                {
                    d = (baseValue + (lv * item.Value * 1));
                }
                // Values of zero or less are left out; since the base entry is removed either way,
                // such a key drops out of the result.
                if (d > 0)
                {
                    result.Add(key, d);
                }
                current.Remove(key);
            }
            else 
            {
                 if (null != SVO)
                {
                    d = lv * item.Value * Param;
                }
                else
                {
                    d = lv * item.Value;
                }
                if (d > 0)
                {
                    result.Add(key, d);
                }
            }
        }
        if (current.Count > 0)
        {
            Dictionary<int, float>.Enumerator leftoverEnumerator = current.GetEnumerator();
            while (leftoverEnumerator.MoveNext())
            {
                result.Add(leftoverEnumerator.Current.Key, leftoverEnumerator.Current.Value);
            }
        }
        return result;
    }

    //获取该装备升星属性表
    public static Dictionary<int, float> GetUpStarAddAttr(OutFitStarVO VO)
    {
        Dictionary<int, float> upStarAttrDic = new Dictionary<int, float>();
        if (null != VO)
        {
            int starID = VO.StarID;
            ListView<OutFitStarVO> lst = OutFitStarVO.GetDataListById(starID);
            OutFitStarVO upVo = null;
            for (int i = 0; i < lst.Count; i ++)
            {
                upVo = lst[i];
                if (upVo.StarLevel <= VO.StarLevel )
                {
                    string[] starData = upVo.StarProperty.Split(',');
                    int key = RoleTipVO.GetIdByZiDuan(starData[0]);
                    float value = Global.SafeConvertToFloat(starData[1]);
                    if (!upStarAttrDic.ContainsKey(key))
                    {
                        upStarAttrDic.Add(key, value);
                    }
                    else
                    {
                        float tempValue = upStarAttrDic[key];
                        upStarAttrDic[key] = value + tempValue;
                    }
                }
            }
            return upStarAttrDic;
        }
        else
        {
            return new Dictionary<int, float>();
        }
    }

    /// <summary>
    /// Segments with fewer than two comma fields are skipped, so an empty string gives an empty
    /// dictionary; a key repeated in the string makes Dictionary.Add throw.
    /// </summary>
    public static Dictionary<int, float> GetOutFitAttrBySplit(string str)
    {
        Dictionary<int, float> attrDic = new Dictionary<int, float>();
        string[] arr = str.Split('|');
        foreach (string item in arr)
        {
            string[] data = item.Split(',');
            if (data.Length < 2)
            {
                continue;
            }
            attrDic.Add(int.Parse(data[0]), float.Parse(data[1]));
        }
        return attrDic;
    }

    // 升星属性
    public Dictionary<int, float> GetOutFitStarAttrBySplit(string str)
    {
        Dictionary<int, float> dic = new Dictionary<int, float>();

        if (string.IsNullOrEmpty(str))
        {
            return dic;
        }

        string[] param = str.Split('|');
        foreach (string item in param)
        {
            string[] data = item.Split(',');
            int key = int.Parse(data[0]);
            float value = float.Parse(data[1]);
            dic.Add(key, value);
        }
        return dic;
    }

    // 升星属性
    public Dictionary<int, float> GetOutFitStarAddAttrBySplit(string str)
    {
        Dictionary<int, float> dic = new Dictionary<int, float>();
        string[] param = str.Split('|');
        for (int i = 0; i < param.Length; i++)
        {
            if (param[i].Split(',').Length >= 2)
            {
                int key = RoleTipVO.GetIdByZiDuan(param[i].Split(',')[0]);
                dic.Add(key, float.Parse(param[i].Split(',')[1]));
            }
        }
        return dic;
    }
 
    /// <summary>
    /// Stops and drops any running loader, then starts a new load into mModel3DShow through
    /// UIHelper with Vector3.zero for both vector arguments.
    /// </summary>
    protected void LoadModel()
    {
        OutFitTypeEnum outFitType = GetOutFitType();
        if (outFitType == OutFitTypeEnum.QiangHua)
        {
            WaiGuanQiangHuaUILogic m_WaiGuanLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua) as WaiGuanQiangHuaUILogic;
            outFitType = (OutFitTypeEnum)m_WaiGuanLogic.GetShowType();
        }
        if (null != mRoleResLoader)
        {
            mRoleResLoader.Stop();
            mRoleResLoader = null;
        }

        if (outFitType != OutFitTypeEnum.Wing)
        {
            if (null != mRoleResLoader)
            {
                mModel3DShow.DontPlayAttack = true;
            }
            
        }
        mRoleResLoader = UIHelper.ProcessLoadUIRoleModel(mModel3DShow, Vector3.zero, Vector3.zero, null);
    }


    /// <summary>
    /// Fills the equip slots from Global.Data surface entries for the window's category, sorted by
    /// category with negative goodId entries removed; the combat power sums vo.Zhanli, GetFightNum
    /// and the FuLing bonus per entry and is truncated to an int. With no entries both slots and
    /// the attribute text are cleared.
    /// </summary>
    public void ShowPosData()
    {
        OutFitTypeEnum outfitType = GetOutFitType();

        List<SurfaceData> posDatas = Global.Data.GetSurfaceData(outfitType);
        // Sorts the returned list in place by ascending category.
        posDatas.Sort((SurfaceData a, SurfaceData b) => { return a.categoriy - b.categoriy; });
        if (posDatas.Count == 0)
        {
            SetPosData(m_FirstPos, null);
            SetPosData(m_SecondPos, null);
            if (outfitType != OutFitTypeEnum.Recycle)
            {
                SetAttrText(null);
                m_FightNum.text = string.Empty;
            }
            return;
        }

        float Zhanli = 0.0f;
        for (int i = posDatas.Count - 1; i >= 0; i--)
        {
            if (posDatas[i].goodId < 0)
            {
                posDatas.RemoveAt(i);
            }
        }
        GoodsData[] goodsDatas = new GoodsData[posDatas.Count];
        // Wing and HunQi show only the first entry, in the first slot.
        if (outfitType == OutFitTypeEnum.HunQi || outfitType == OutFitTypeEnum.Wing)
        {
            if (posDatas.Count > 0)
            {
                SurfaceData data = posDatas[0];
                GoodsData gd = Global.Data.GetGoodsDataBySurfaceData(data);
                SetPosData(m_FirstPos, gd);
                goodsDatas[0] = gd;

                OutFitVO vo = OutFitVO.GetOutFitVOByGoodID(data.goodId);
                int fashionLevel = null != gd ? gd.Forge_level : 0;
                OutFitStarVO outfitSVO = OutFitStarVO.GetDataListByIdAndStar(data.goodId, data.forgeStar);
                if (null != vo)
                {
                    Zhanli += vo.Zhanli + GetFightNum(vo, outfitSVO, fashionLevel) + FashionFuLingManager.GetFuLingAddFight(gd);
                }
            }
        }
        else
        {
            // Slots still in this list after the loop get no item and are cleared below.
            List<GameObject> posList = new List<GameObject>() {m_SecondPos, m_FirstPos};


            for (int i = 0; i < posDatas.Count; i++)
            {
                SurfaceData data = posDatas[i];
                GoodsData itemEquipData = Global.Data.GetGoodsDataBySurfaceData(data);
                GameObject go = null;
                ItemCategories categoriy = (ItemCategories)data.categoriy;
                switch (categoriy)
                {
                    case ItemCategories.Fashion_Hat:
                    case ItemCategories.Fashion_Suite:
                    {
                        go = m_FirstPos;
                        break;
                    }
                    default:
                    {
                        // Two-handed (IsFashionWeaponShuangShou) goes to the first slot, as does
                        // any IsFashionWeaponZhuShou category other than Fashion_Warrior_Zhu, and
                        // Fashion_Warrior_Zhu whose item has BagIndex 1; everything else goes to
                        // the second slot.
                        if (!GoodsManager.IsFashionWeaponShuangShou(data.categoriy) &&
                            (categoriy == ItemCategories.Fashion_Warrior_Zhu ||
                             !GoodsManager.IsFashionWeaponZhuShou(data.categoriy)) &&
                            (categoriy != ItemCategories.Fashion_Warrior_Zhu || null == itemEquipData || itemEquipData.BagIndex != 1))
                        {
                            go = m_SecondPos;
                        }
                        else
                        {
                            go = m_FirstPos;
                        }
                        break;
                    }
                }
                OutFitVO vo = OutFitVO.GetOutFitVOByGoodID(data.goodId);
       
                GoodsData gd = GoodsManager.GetGoodsDataByDbID(data.goods_dbid);
                int fashionLevel = null != gd ? gd.Forge_level : 0;
                OutFitStarVO outfitSVO = OutFitStarVO.GetDataListByIdAndStar(data.goodId,data.forgeStar);
                if (null != vo)
                {
                    Zhanli += vo.Zhanli + GetFightNum(vo, outfitSVO, fashionLevel) + FashionFuLingManager.GetFuLingAddFight(itemEquipData);
                }
                // Removal marks the slot as used; if two entries map to one slot the later one
                // wins and the other slot is cleared.
                posList.Remove(go);
                SetPosData(go, itemEquipData);
                goodsDatas[i] = itemEquipData;
            }

            for (int i = 0; i < posList.Count; i++)
            {
                SetPosData(posList[i], null);
            }
        }
        if (outfitType != OutFitTypeEnum.Recycle)
        {
            SetAttrText(goodsDatas);
            int zhanli = (int)Zhanli;
            m_FightNum.text =  zhanli.ToString();
        }

    }

    /// <summary>
    /// The static instance is cleared before the base close so outside code stops reaching a
    /// closing window.
    /// </summary>
    public override void Close()
    {
        FashionBaseInstance = null;
        base.Close();
    }

    /// <summary>
    /// Draws one equip slot: the hide toggle, take-off button and state label appear only with an
    /// item outside QiangHua; clicks show the tip outside QiangHua or go to the enhancement window
    /// inside it, and callback, when given, receives the final icon and item.
    /// </summary>
    protected void SetPosData(GameObject go, GoodsData gd, bool isShow = true,
        Action<GoodsIcon, GoodsData> callback = null)
    {
        if (null == go) return;
        //隐藏按钮
        UIToggle shengToggle = GetToggle(n_Hide, go);
        //卸下按钮
        TMButton unloadBtn = GetTMButton(n_TakeOff, go);
        GoodsIcon icon = go.GetComponentInChildren<GoodsIcon>();
        UILabel stateLabel = GetLabel(n_StateLabel, go);
        if (go != null)
        {
            // The slot must have a child named "star"; Find would return null otherwise.
            Transform star = go.transform.Find("star");
            star.gameObject.SetActive(false);
        }
        if (GetOutFitType() == OutFitTypeEnum.QiangHua)
        {
            unloadBtn.gameObject.SetActive(false);
            shengToggle.gameObject.SetActive(false);
            stateLabel.gameObject.SetActive(false);
        }
        else
        {
            unloadBtn.gameObject.SetActive(null != gd);
            shengToggle.gameObject.SetActive(null != gd);
            stateLabel.gameObject.SetActive(null != gd);
        }

        if (GetOutFitType() == OutFitTypeEnum.QiangHua)
        {
            // In QiangHua each slot keeps an icon even when empty, so clicks still reach the
            // enhancement window.
            if (null == icon)
            {
                icon = GetGoodsIcon();
                icon.SetPartent(go.transform);
                icon.goodsData = null;
                icon.GoodImg.ReleaseImage(false);
            }
            else
            {
                icon.goodsData = null;
            }
        }
        else
        {      
            if (null != icon)
            {
                icon.goodsData = null;
                if (null != gd)
                {
                    icon.goodsData = gd;
                    icon.SetBackgroundSprite();
                }
            }
        }
        //显示与否
        go.gameObject.SetActive(isShow);

        if (gd == null)
        {
            if (GetOutFitType() != OutFitTypeEnum.QiangHua)
            {
                UIEventListener.Get(shengToggle.gameObject).onClick = null;
                unloadBtn.MouseLeftButtonUp = null;
                shengToggle.value = false;

                if (null != icon)
                {
                    icon.SetBackgroundSprite(false);
                }
            }
            else
            {
                WaiGuanQiangHuaUILogic m_WaiGuanLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua) as WaiGuanQiangHuaUILogic;
                icon.OnMouseButtonUp = delegate (GameObject ev)
                {
                    m_WaiGuanLogic.OnClickItemEvent(icon,icon.goodsData);
                };
                icon.SetBackgroundSprite(false);
            }
        }
        else
        {
            if (null != icon)
            {
                icon.goodsData = gd;
            }
            else
            {
                icon = GetGoodsIcon(gd);
                icon.SetPartent(go.transform);
            }
            icon.SetBackgroundSprite();
        }
        if (GetOutFitType() != OutFitTypeEnum.QiangHua)
        {
            if (null != icon)
            {
                icon.OnMouseButtonUp = ev =>
                {
                    FashionFuLingManager.FulingRespondAction = new Action<GoodsData>(serverGoodsData => { OnUpdateAttrText(); });
                    TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SelfFashionSystemEquip, icon.goodsData,
                        true, null, true, true);
                };
            }

        }
        else
        {
            if (null != icon)
            {
                WaiGuanQiangHuaUILogic m_WaiGuanLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua) as WaiGuanQiangHuaUILogic;
                icon.OnMouseButtonUp = delegate(GameObject ev)
                {
                    m_WaiGuanLogic.OnClickItemEvent(icon, icon.goodsData);
                };
                // A filled first slot immediately reports its item to the enhancement window so
                // the shown attributes and look follow it.
                if (null != go && go.name.Equals(n_FirstPos))
                {
                    if (null != icon.goodsData)
                    {
                        //第一件附加幻饰刷新ui上显示的属性和外观
                        m_WaiGuanLogic.OnClickItemEvent(icon, icon.goodsData);
                    }
                }
                if (null != go && go.name.Equals(n_FirstPos))
                {
                    // firstData is overwritten even with null, clearing a stale selection;
                    // secondData only changes when the second slot holds an item, so it keeps an
                    // older value when that slot is empty.
                    firstData = icon.goodsData;
                    firstIcon = icon;
                }
                if (null != go && go.name.Equals(n_SecondPos))
                {
                    if (null != icon.goodsData)
                    {
                        secondData = icon.goodsData;
                        secondIcon = icon;
                    }
                }
                // When the first slot is empty, the second slot's item is selected if known,
                // otherwise the empty first icon.
                if (null == firstData && null != go)
                {
                    if (null != secondData)
                    {
                        if (null != secondIcon)
                        {
                            m_WaiGuanLogic.OnClickItemEvent(secondIcon, secondIcon.goodsData);
                        }
                    }
                    else
                    {
                        if (null != firstIcon)
                        {
                            m_WaiGuanLogic.OnClickItemEvent(firstIcon, firstIcon.goodsData);
                        }
                    }
                }
            }
        }

        if (GetOutFitType() != OutFitTypeEnum.QiangHua)
        {
            if (null != gd)
            {
                // The toggle shows the entry's state as on when state is above 0; a click sends
                // the flipped value, 0 becoming 1 and anything else becoming 0.
                SurfaceData sd = Global.Data.GetSurfaceData(Global.Data.roleData.RoleID, gd.Id);
                shengToggle.startsActive = sd.state > 0;
                shengToggle.value = sd.state > 0;
                UIEventListener.Get(shengToggle.gameObject).onClick = delegate(GameObject obj)
                {
                    SendSettingMsg(sd.rid, sd.goods_dbid, sd.state == 0 ? 1 : 0);
                };

                unloadBtn.MouseLeftButtonUp = delegate(GameObject obj)
                {
                    SendUnLoadMsg(sd.rid, sd.goods_dbid);
                };
            }
        }

        if (null != icon)
        {
            // Equip slot icons are drawn at 0.9 scale.
            icon.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        }
        if (null != icon && null != callback)
        {
            callback(icon, gd);
        }


    }

    /// <summary>
    /// Recomputes only the combat-power label with the same sum as ShowPosData; Wing and HunQi
    /// count just the first sorted entry, and QiangHua uses the enhancement tab.
    /// </summary>
    protected void ShowFightNumUI()
    {
        OutFitTypeEnum outfitType = GetOutFitType();
        if (outfitType == OutFitTypeEnum.QiangHua)
        {
            WaiGuanQiangHuaUILogic m_WaiGuanLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua) as WaiGuanQiangHuaUILogic;
            outfitType = (OutFitTypeEnum)m_WaiGuanLogic.GetShowType();
        }
        List<SurfaceData> posDatas = Global.Data.GetSurfaceData(outfitType);
        //排序,以便于跟正确位置一一对应
        posDatas.Sort((SurfaceData a, SurfaceData b) => { return a.categoriy - b.categoriy; });
        if (posDatas.Count == 0)
        {
            m_FightNum.text = string.Empty;
            return;
        }

        int j = posDatas.Count;
        if (outfitType == OutFitTypeEnum.HunQi || outfitType == OutFitTypeEnum.Wing)
        {
            if (j > 0)
            {
                j = 1;
            }
        }

        float Zhanli = 0.0f;
        for (int i = 0; i < j; i++)
        {
            SurfaceData data = posDatas[i];
            GoodsData gd = GoodsManager.GetGoodsDataByDbID(data.goods_dbid);
            int fashionLevel = null != gd ? gd.Forge_level : 0;
            OutFitVO vo = OutFitVO.GetOutFitVOByGoodID(data.goodId);
            OutFitStarVO outfitSVO = OutFitStarVO.GetDataListByIdAndStar(data.goodId, data.forgeStar);
            if (null != vo)
            {
                Zhanli += vo.Zhanli + GetFightNum(vo, outfitSVO, fashionLevel) + FashionFuLingManager.GetFuLingAddFight(gd);
            }
        }

        int zhanli = (int)Zhanli;
        m_FightNum.text = zhanli.ToString();
    }

    // 在这算战力
    private float GetFightNum(OutFitVO vo, OutFitStarVO fso, int level)
    {
        string[] str = vo.PropertyUp.Split('|');
        float AttrValue = 0;
        float param = 1;
        float addF = 0;
        if (null != fso)
        {
            param *= fso.SzhanliParam;
        }
        if (null != fso)
        {
            ListView<OutFitStarVO> lst = OutFitStarVO.GetDataListById(fso.StarID);//获取当前星级当前ID的所有信息
            for (int i = 0; i < lst.Count; i ++)
            {
                if (lst[i].StarLevel <= fso.StarLevel)
                {
                    addF += lst[i].ZhanLiUp;
                }
            }
            
        }
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i].Length >= 3)
            {
                AttrValue += float.Parse(str[i].Split(',')[2]);
            }
        }
        if (null == fso)
        {
            return AttrValue *= level;
        }
        else
        {
            if (level == 0)
            {
                level = 1;
            }
            AttrValue *= level * param;
            AttrValue += addF;
            return AttrValue;
        }
    }


    #region Overrided Methods

    /// <summary>
    /// Places the window at the normal full-screen level.
    /// </summary>
    override public E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    #endregion
    //装载ui 初始化
    protected void InitData()
    {
        OutFitTypeEnum typeEnum = GetOutFitType();
        if (typeEnum == OutFitTypeEnum.Cloth)
        {
            mFashionGoodList = GoodsManager.GetFashionClothList(mFashionClothType);
            if (mFashionClothType == FashionClothType.YiFu)
            {
                mFashionGoodList.AddRange(GoodsManager.GetFashionClothList(FashionClothType.LianTiFu));
            }
        }
        else if (typeEnum == OutFitTypeEnum.Weapon)
        {
            mFashionGoodList = GoodsManager.GetFashionWeaponList4Me(mFashionClothType);
        }
        else if (typeEnum == OutFitTypeEnum.Wing) //翅膀
        {
            mFashionGoodList = GoodsManager.GetFashionWing();
        }
        else if (typeEnum == OutFitTypeEnum.HunQi) //魂器
        {
            mFashionGoodList = GoodsManager.GetFashionHunQi();
        }
        else
        {
            mFashionGoodList = null;
        }

        if (null != mFashionGoodList)
        {
            InitItemList(mFashionGoodList);
        }
    }

    /// <summary>
    /// Builds two text columns for the equipped items: entries alternate left (even index) and
    /// right (odd index), so five attributes fill positions 0, 2, 4 on the left and 1, 3 on the
    /// right, with merged ranges appended after the singles; a null array or any null item clears
    /// the labels and shows the no-fashion text.
    /// </summary>
    protected void SetAttrText( params GoodsData[] data)
    {

        
        string tag = string.Empty;   //属性文本
        string value = string.Empty; //属性值
        string tag1 = string.Empty;
        string value1 = string.Empty;
        if (null == data)
        {
            m_AttrTag.text = tag;   //属性文本
            m_AttrValue.text = value; //属性值
            m_AttrTag1.text = tag1;
            m_AttrValue1.text = tag1;
            m_NoFashText.gameObject.SetActive(true);
            return;
        }

        Dictionary<int, float> attrDic = new Dictionary<int, float>();
        Dictionary<int, float> tempDic = new Dictionary<int, float>();
        Dictionary<int, float> upStarAttrDic = new Dictionary<int, float>();

        for (int i = 0; i < data.Length; i++)
        {
            if (null == data[i])
            {
                m_AttrTag.text = tag;   //属性文本
                m_AttrValue.text = value; //属性值
                m_AttrTag1.text = tag1;
                m_AttrValue1.text = tag1;
                m_NoFashText.gameObject.SetActive(true);
                return;
            }


            OutFitVO vo = OutFitVO.GetOutFitVOByGoodID(data[i].GoodsID);

            OutFitStarVO outfitStarVo = null;
            ListView<OutFitStarVO> OutfitStarLstVo = OutFitStarVO.GetDataListById(data[i].GoodsID);
            for (int j = 0; j < OutfitStarLstVo.Count; j ++)
            {
                if (OutfitStarLstVo[j].StarLevel == data[i].Forge_Star)
                {
                    outfitStarVo = OutfitStarLstVo[j];
                }
            }

            upStarAttrDic = GetUpStarAddAttr(outfitStarVo);
            attrDic = CalualteAttrBySplit(outfitStarVo, vo, data[i].Forge_level);
            if (null != vo)
            {
                // For each base key the combined base-plus-growth value is removed from attrDic
                // and added with its star bonus into the running total, so the merge below adds
                // only keys without a base entry.
                string attr;
                attr = vo.ProPerty;
                string[] arr = attr.Split('|');
                foreach (string item in arr)
                {
                    string[] attrPair = item.Split(',');
                    int k = int.Parse(attrPair[0]);
                    float tempV = 0;
                    if (attrDic.TryGetValue(k, out tempV))
                    {
                        attrDic.Remove(k);
                    }
                    float upV = 0;
                    if (null != upStarAttrDic && upStarAttrDic.TryGetValue(k, out upV))
                    {
                        upStarAttrDic.Remove(k);

                        tempV += upV;
                    }
                    if (tempDic.ContainsKey(k))
                    {
                        tempDic[k] = tempV + tempDic[k];
                    }
                    else
                    {
                       tempDic.Add(k, tempV);
                    }
                }
            }
            {
                if (null != attrDic && attrDic.Count > 0)
                {
                    Dictionary<int, float>.Enumerator enumerator = attrDic.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        if (!tempDic.ContainsKey(enumerator.Current.Key))
                        {
                            tempDic.Add(enumerator.Current.Key, enumerator.Current.Value);
                        }
                        else
                        {
                            Dictionary<int, float> summedAttrs = tempDic;
                            KeyValuePair<int, float> attrEntry = enumerator.Current;
                            int j = attrEntry.Key;
                            summedAttrs[j] = summedAttrs[j] + enumerator.Current.Value;
                        }
                    }
                    attrDic.Clear();
                }

                if (null != upStarAttrDic && upStarAttrDic.Count > 0)
                {
                    Dictionary<int, float>.Enumerator enumerator = upStarAttrDic.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        if (!tempDic.ContainsKey(enumerator.Current.Key))
                        {
                            tempDic.Add(enumerator.Current.Key, enumerator.Current.Value);
                        }
                        else
                        {
                            Dictionary<int, float> summedAttrs = tempDic;
                            KeyValuePair<int, float> attrEntry = enumerator.Current;
                            int j = attrEntry.Key;
                            summedAttrs[j] = summedAttrs[j] + enumerator.Current.Value;
                        }
                    }
                }

                //计算附灵属性
                {
                    var fuLingAttr = FashionFuLingManager.GetFuLingProperty(data[i]);
                    if (null != fuLingAttr && fuLingAttr.Count > 0)
                    {
                        var enumerator = fuLingAttr.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            var item = enumerator.Current;
                            var key = item.Key;
                            float temp = 0;
                            tempDic.TryGetValue(key, out temp);
                            temp += (float) Math.Round(item.Value, 4);
                            tempDic[key] = (float) Math.Round(temp, 4);
                        }
                    }
                }
            }
        }
        // The no-fashion text is shown when the items yield no attributes.
        if (tempDic.Count == 0)
        {
            m_NoFashText.gameObject.SetActive(true);
        }
        else
        {
            m_NoFashText.gameObject.SetActive(false);
        }
        Dictionary<int,float>.Enumerator attrEnumerator =  tempDic.GetEnumerator();
        int index = 0;
        Dictionary<int, string> combineDic = CombineValue(tempDic);
        {

            while (attrEnumerator.MoveNext())
            {
                string nameText = string.Empty;
                string valueText = string.Empty;
                if (ContainCombineKey(attrEnumerator.Current.Key))
                {
                    continue;
                }
                if (combineDic.ContainsKey(attrEnumerator.Current.Key))
                {
                    continue;
                }
                RoleTipVO roleTipVO = ConfigVO<RoleTipVO>.Instance.GetData(attrEnumerator.Current.Key);
                nameText += roleTipVO.Name + ":\n";
                // Type 1 values round up to whole numbers; other types are multiplied by 100 and
                // shown with %, without the four-place rounding the closet list applies.
                if (roleTipVO.Type == 1)
                {
                    float t = attrEnumerator.Current.Value - (int) attrEnumerator.Current.Value > 0
                        ? (int) attrEnumerator.Current.Value + 1
                        : attrEnumerator.Current.Value;
                    valueText += "+" + t + "\n";
                }
                else
                {
                    valueText += "+" + attrEnumerator.Current.Value * 100 + "%\n";
                }

                if (index % 2 == 0)
                {
                    tag += nameText;
                    value += valueText;
                }
                else
                {
                    tag1 += nameText;
                    value1 += valueText;
                }
                index++;
            }
            attrEnumerator.Dispose();
        }
        {
            Dictionary<int, string>.Enumerator enumerator = combineDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                string tagT = string.Empty;
                string valueT = string.Empty;
                string tag1T = string.Empty;
                string value1T = string.Empty;
                string str = string.Empty;
                RoleTipVO roleTipVO = ConfigVO<RoleTipVO>.Instance.GetData(enumerator.Current.Key);
                valueT = enumerator.Current.Value;
                tagT += roleTipVO.Name + ":\n";
                if (index % 2 == 0)
                {
                    tag += tagT;
                    value += "+" + valueT + "\n";
                }
                else
                {
                    tag1 += tagT;
                    value1 += "+" + valueT + "\n";
                }
                index++;
            }
            enumerator.Dispose();

            m_AttrTag.text = tag;   //属性文本
            m_AttrValue.text = value; //属性值
            m_AttrTag1.text = tag1;
            m_AttrValue1.text = value1;
        }
    }

    /// <summary>
    /// Sorts descending by quality * 100000000 + GoodsID + ZhanLi, e.g. quality 3, id 1001, power
    /// 50 gives 300001051, so higher quality comes first and ties fall to the larger id plus power.
    /// </summary>
    private int SortList(Transform a, Transform b)
    {
        FashionClothItem aItem = a.GetComponent<FashionClothItem>();
        FashionClothItem bItem = b.GetComponent<FashionClothItem>();
        GoodVO vo1 = ConfigVO<GoodVO>.Instance.GetData(aItem.goodData.GoodsID);
        GoodVO vo2 = ConfigVO<GoodVO>.Instance.GetData(bItem.goodData.GoodsID);

        int aPriority = vo1.GoodsQuality * 100000000;
        int bPriority = vo2.GoodsQuality * 100000000;

        aPriority += aItem.goodData.GoodsID;
        bPriority += bItem.goodData.GoodsID;

        aPriority += vo1.ZhanLi;
        bPriority += vo2.ZhanLi;

        return bPriority - aPriority;
    }

    //初始化包裹
    protected void InitItemList(List<GoodsData> goodsList)
    {
        m_BagTable.Clear();
        if (null == goodsList || goodsList.Count == 0)
        {
            m_QJBG.SetActive(true);
            return;
        }

        m_QJBG.SetActive(false);
        for (int i = 0; i < goodsList.Count; i++)
        {
            GoodsData gd = goodsList[i];
            AddSingleItem(gd);
        }
        m_BagTable.Reposition();
        m_BagScrollView.ResetPosition();
    }

    /// <summary>
    /// Clones the item template into the bag, gives it the current view mode before Init, shows the
    /// icon's stars and refreshes the empty background.
    /// </summary>
    private void AddSingleItem(GoodsData gd) //添加单个item
    {
        GameObject go = NGUITools.AddChild(m_BagTable.gameObject, m_Item);
        go.SetActive(true);
        FashionClothItem Item = go.GetComponent<FashionClothItem>();
        Item.mShowType = mFashionShowType;
        Item.goodData = gd;
        Item.Init();
        GoodsIcon icon = Item.GetIcon();
        if (null != icon)
        {
            icon.ShowStar();
        }
        RefreshNoItem();
    }

    //发送卸下装备消息
    protected void SendUnLoadMsg(int roleID, long goodDbid)
    {
        SendMessage(TCPGameServerCmds.CMD_SURFACE_UNLOAD, roleID + ":" + goodDbid);
    }
    /// <summary>
    /// Static and sent through Game.SendMessage, so it works without a window instance; show is 1
    /// to show and 0 to hide.
    /// </summary>
    public static void SendSettingMsg(int roleID, long dbid, int show)
    {
        Game.SendMessage(TCPGameServerCmds.CMD_SURFACE_SETTING, roleID + ":" + dbid+":"+show);
    }

    /// <summary>
    /// Ignores unknown goods; otherwise the subclass updates its slots first, a success hint names
    /// the item, and the item leaves the bag unless the mFashionClothType filter excludes its type.
    /// </summary>
    public void SURFACE_LOAD_Respond(int roleID, long dbID, ItemCategories itemCategoriy, bool show)
    {
       
        GoodsData gd = GoodsManager.GetGoodsDataByDbID(dbID); 
        if (null == gd)
        {
            return;
        }

        LoadRespond(roleID, dbID, itemCategoriy, show);

        GoodVO _GoodVO = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
        if (null != _GoodVO)
        {
            Super.HintMainText(string.Format(Localization.Get("STR_PEIDAICHENGGONG323"), _GoodVO.Title), 0, MainHintLogic.HintIconType.Goods);
        }
        if (mFashionClothType != FashionClothType.None)
        {
            OutFitVO vo = OutFitVO.GetOutFitVOByGoodID(gd.GoodsID);
            if (vo.Type != mFashionClothType)
            {
                return;
            }
        }
        RemoveItem(dbID);
    }

    /// <summary>
    /// Finds the first bag child whose item Id equals dbid; detaching it before Destroy matters
    /// because Unity destroys at the end of the frame, and RefreshNoItem counts children right
    /// away.
    /// </summary>
    private void RemoveItem(long dbid)
    {
        var gridTrans = m_BagTable.transform;
        for (int i = 0; i < gridTrans.childCount; ++i)
        {
            var child = gridTrans.GetChild(i);
            var fashionItem = child.GetComponent<FashionClothItem>();
            if (null != fashionItem)
            {
                if (fashionItem.goodData.Id == dbid)
                {
                    fashionItem.ReleaseGoodsIcon();
                    
                    child.parent = null;
                    child.gameObject.SetActive(false);
                    GameObject.Destroy(child.gameObject);
                    
                    m_BagTable.Reposition();
                    break;
                }
            }
        }
        m_BagScrollView.ResetPosition();
        RefreshNoItem();
    }

    /// <summary>
    /// Ignores unknown goods; after the subclass handler the item returns to the bag only if it
    /// passes the mFashionClothType filter.
    /// </summary>
    public void SURFACE_UNLOAD_Respond(int roleID, long dbID, ItemCategories itemCategoriy)
    {
        GoodsData gd = GoodsManager.GetGoodsDataByDbID(dbID);
        if (null == gd)
        {
            return;
        }
        UnLoadRespond(roleID, dbID, itemCategoriy);

        if (mFashionClothType != FashionClothType.None)
        {
            OutFitVO vo = OutFitVO.GetOutFitVOByGoodID(gd.GoodsID);
            if (vo.Type != mFashionClothType)
            {
                return;
            }
        }
        AddSingleItem(gd);
        m_BagTable.Reposition();

    }

    public void SURFACE_SETTING_Respond(int roleID, long dbID, ItemCategories itemCategoriy, bool show)
    {
        SettingRespond(roleID, dbID, itemCategoriy, show);
    }

    /// <summary>
    /// After the subclass handles the expiry, the item leaves the bag and both equip slots are
    /// redrawn.
    /// </summary>
    public void SURFACE_OVERTIME_Respond(long dbID, bool isNeedReloadModel)
    {
        OverTimeRespond( dbID, isNeedReloadModel);
        RemoveItem(dbID);
        ShowPosData();
    }

    /// <summary>
    /// The empty-bag background is shown exactly when the bag table has no children.
    /// </summary>
    private void RefreshNoItem()
    {
        m_QJBG.SetActive(m_BagTable.transform.childCount == 0); 
    }

    /// <summary>
    /// The category this window shows; every mode check in this class reads it.
    /// </summary>
    protected abstract OutFitTypeEnum GetOutFitType();
    protected abstract string GetPrefabPath();
    protected abstract void AddBtnEvent();
    protected abstract void SetPosTexture();
    /// <summary>
    /// Receives true for the equip view and false for the closet view.
    /// </summary>
    protected abstract void SetModelState(bool flag);
    /// <summary>
    /// Run by the matching SURFACE_*_Respond method; the load and unload hooks only after the dbID
    /// resolves to known goods, and before the bag changes.
    /// </summary>
    protected abstract void LoadRespond(int roleID, long dbID, ItemCategories itemCategoriy, bool show);
    protected abstract void UnLoadRespond(int roleID, long dbID, ItemCategories itemCategoriy);
    protected abstract void SettingRespond(int roleID, long dbID, ItemCategories itemCategoriy, bool show);
    protected abstract void OverTimeRespond(long dbID, bool isNeedReloadModel);
}
