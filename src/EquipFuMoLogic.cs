/*
 * Shows a window for one equipment item: its icon, a grid of FuMo items for the equipment's
 * category keyed by level, and the FuMo property text already on the equipment. The caller sets
 * the item with SetCurEquip before Open. Open then loads the data in LoadStaticInfo; once the UI
 * loads, InitializeComponent wires the controls and RefreshStaticUI builds one FuMoChildUI per
 * level. Selection (curSelect) starts at the level with the largest stack, and the FuMo button
 * sends a request for that item. HandleFumo refreshes counts and the selection in place, and Close
 * tears everything down through Reset.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

public class EquipFuMoLogic : SelroRel
{
    #region 界面资源
    const string CloseBtn = "CloseBtn";
    const string FuMoBtn = "FuMoBtn";
    const string ShuXingTmp = "ShuXingTmp";
    const string KuangTmp = "KuangTmp";
    const string Select = "Select";
    const string Left = "Left";
    const string Right = "Right";
    const string ShuXingGrid = "ShuXingGrid";
    const string Center = "Center";

    private TMButton m_CloseBtn;
    private TMButton m_FuMoBtn;
    private UILabel m_ShuXingTmp;
    private GameObject m_KuangTmp;
    private GameObject m_Select;
    private UIGrid m_Left;
    private UIGrid m_Right;
    private UIGrid m_ShuXingGrid;
    private GameObject m_Center;

    private GoodIcon m_Equip;
    #endregion

    //附魔列表（根据阶级缓存）
    Dictionary<int, GoodsData> fuMoDir = null;
    /// <summary>
    /// Set only through SetCurEquip. Reset clears it, so it must be set again before each Open.
    /// </summary>
    GoodsData curEquip = null;
    GoodVO curEquipVo = null;
    //当前选择
    private int curSelect = 0;

    
    /// <summary>
    /// Holds at most one entry, because LoadFuMo adds a single string or nothing.
    /// </summary>
    List<string> fuMoShuXing = null;
    /// <summary>
    /// Keyed by the same levels as fuMoDir, so fuMoDir keys can be used to look up cells.
    /// </summary>
    DictionaryView<int, FuMoChildUI> fuMoChildDir = null;
    
    /// <summary>
    /// Pool of property labels: inactive ones are free for reuse, and Reset destroys them all.
    /// </summary>
    List<UILabel> fuMoShuXingLab;

    /// <summary>
    /// Wraps one cloned KuangTmp cell for a single level and its GoodsData, which may be null when
    /// no item exists for that level.
    /// </summary>
    public class FuMoChildUI
    {
        public GameObject thisObj;
        //阶级
        UILabel m_JieShu;
        //数量
        UILabel m_itemCoun;

        public GoodIcon m_goodIcon;

        public int jieShu = 0;

        public int count = 0;

        public GoodsData data = null;
        public Action<int> callBack = null;
        
        /// <summary>
        /// The template's children must be, in order, the level label, the count label and the
        /// GoodIcon; a different layout breaks these lookups.
        /// </summary>
        public FuMoChildUI(int jieShu, int count, GoodsData data,GameObject obj)
        {
            this.jieShu = jieShu;
            this.count = count;
            this.data = data;
            thisObj = obj;
            m_JieShu = thisObj.transform.GetChild(0).GetComponent<UILabel>();
            m_itemCoun = thisObj.transform.GetChild(1).GetComponent<UILabel>();
            m_goodIcon = thisObj.transform.GetChild(2).GetComponent<GoodIcon>();
        }

        private void OnClickObj(GameObject go)
        {
        }

        /// <summary>
        /// Writes the level followed by a localized suffix. When data exists, it builds a new
        /// GoodIcon under the cell in place of the one found in the constructor, with the owned
        /// total as the bottom text.
        /// </summary>
        public void Init()
        {
            m_JieShu.text = jieShu + Localization.Get("STR_JIE5086");
             
            if (data != null)
            {
                m_goodIcon = TMUITool.NEW<GoodIcon>(string.Empty);
                m_goodIcon.SetIconParent(thisObj.transform);

                m_goodIcon.goodsData = data;

                int total = GoodsManager.GetTotalGoodsCountByID(data.GoodsID);
                m_goodIcon.BottomText = total + string.Empty;
                m_goodIcon.BottomTextColor = 0xFFF9E5;
            }
            UIEventListener.Get(thisObj).onClick = OnClickObj;
            thisObj.SetActive(true);
        }

        /// <summary>
        /// Hides the icon when data is null or its GCount is zero, and otherwise refreshes the
        /// owned total.
        /// </summary>
        public void RefreshUI()
        {
            m_goodIcon.gameObject.SetActive(data != null);
            if (data != null)
            {
                m_goodIcon.gameObject.SetActive(data.GCount > 0);
                int total = GoodsManager.GetTotalGoodsCountByID(data.GoodsID);
                m_goodIcon.BottomText = total + string.Empty;
            }
        }

        /// <summary>
        /// Destroys the cell object, which takes down the icon parented under it.
        /// </summary>
        public void Clear()
        {
            GameObject.Destroy(thisObj);
            jieShu = 0;
            count = 0;
            data = null;
        }
    }

    #region 重写的属性和方法

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FuMO;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }
    
    public override void Open()
    {
        m_bIsFullScreenUI = true; //注释这个就不用满屏遮罩了  
        // 如果打开就先关闭
        if (this.isOpen())
        {
            // Close runs Reset, which nulls curEquip, so the equipment is kept across the reopen.
            GoodsData equip = curEquip;
            Close();
            curEquip = equip;
        }
        
        base.Open();
        LoadUIByPath(UIConst.UI_FUMO_PATH);

        // Loads data before the UI finishes loading, so RefreshStaticUI in OnUILoadFinish finds
        // fuMoDir and curSelect already set.
        LoadStaticInfo();
        OpenForm();
    }
    
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        GetComponent();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        RefreshStaticUI();
    }

    /// <summary>
    /// Reset runs before base.Close so the cells and labels are destroyed while the window still
    /// exists.
    /// </summary>
    public override void Close()
    {
        Reset();
        base.Close();
    }

    #endregion
    #region 基本UI初始化
    void GetComponent()
    {
        m_Center = GetGameObject(Center);
        m_CloseBtn = GetTMButton(CloseBtn);
        m_FuMoBtn = GetTMButton(FuMoBtn);
        m_ShuXingTmp = GetLabel(ShuXingTmp);
        m_KuangTmp = GetGameObject(KuangTmp);
        m_Select = GetGameObject(Select);
        m_Left = GetGrid(Left);
        m_Right = GetGrid(Right);
        m_ShuXingGrid = GetGrid(ShuXingGrid);
        //关闭按钮
        m_CloseBtn.MouseLeftButtonUp = delegate(GameObject s)
        {
            Close();
        };
        //请求附魔按钮
        m_FuMoBtn.MouseLeftButtonUp = delegate (GameObject s)
        {
            // Sends the request only when a level is selected, an item exists for it and at least
            // one is owned. A selection of 0 or -1 shows the hint instead.
            if (curSelect > 0 && fuMoDir[curSelect] != null && GoodsManager.GetTotalGoodsCountByID(fuMoDir[curSelect].GoodsID) > 0)
            {
                GameInstance.Game.SendFuMoEquip(curEquip.Id, fuMoDir[curSelect].Id);
            }
            else
            {
                Super.HintMainText(Localization.Get("STR_DANGQIANWUFUMOFU5707"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            }
        }; 
    }

    /// <summary>
    /// Builds the dynamic parts once per open. The equipment icon is created only once and survives
    /// Close, while cells and labels are rebuilt from the data LoadStaticInfo prepared.
    /// </summary>
    void RefreshStaticUI()
    {
        if (m_Equip == null)
        {
            //装备图标
            m_Equip = TMUITool.NEW<GoodIcon>("BackPack/GoodIcon");
            m_Equip.transform.parent = m_Center.transform;
            m_Equip.transform.localPosition = new Vector3(40, 80, 0);
            m_Equip.transform.localScale = Vector3.one;
        }
        m_Equip.goodsData = curEquip;
        m_Equip.OnMouseButtonUp = (GameObject s) =>
        {
            TMTools.ShowTip(m_Equip, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, curEquip, true, null, true, true);
        };
        #region 更新附魔界面
        if (fuMoDir != null)
        {
            var ie = fuMoDir.GetEnumerator();
            FuMoChildUI tmpUI = null;
            while (ie.MoveNext())
            {
                GoodsData tmpData = ie.Current.Value;
                var item = Instantiate(m_KuangTmp, Vector3.zero, Quaternion.identity) as GameObject;
                // Levels 1 to 5 go to the left grid and all other keys to the right grid, so level
                // 6 goes right.
                if (ie.Current.Key >= 1 && ie.Current.Key <= 5)
                {
                    item.transform.parent = m_Left.transform;
                }
                else
                {
                    item.transform.parent = m_Right.transform;
                }
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                tmpUI = new FuMoChildUI(ie.Current.Key, tmpData != null ? tmpData.GCount : 0, tmpData, item);
                tmpUI.callBack = SetCurSelect;
                fuMoChildDir.Add(ie.Current.Key, tmpUI);
                tmpUI.Init();
            }
        }
        m_Left.Reposition();
        m_Right.Reposition();
        #endregion
        #region 更新附魔属性
        if (fuMoShuXing != null)
        {
            var ie = fuMoShuXing.GetEnumerator();
            UILabel lable = null;
            while (ie.MoveNext())
            {
                // Labels created here are made active at once, so GetPoolLab cannot hand the same
                // one out twice.
                lable = GetPoolLab();
                if (lable == null)
                {
                    lable = (Instantiate(m_ShuXingTmp.gameObject, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<UILabel>();
                    lable.gameObject.SetActive(true);
                    lable.transform.parent = m_ShuXingGrid.transform;
                    lable.transform.localPosition = Vector3.zero;
                    lable.transform.localScale = Vector3.one;
                    fuMoShuXingLab.Add(lable);
                }
                lable.text = ie.Current;
            }
        }
        #endregion
        // A -1 from GetTopLevel, meaning nothing is owned, also skips this branch, so the
        // highlight stays in its default state.
        if (curSelect > 0)
        {
            FuMoChildUI child = fuMoChildDir[curSelect];
            m_Select.transform.parent = child.thisObj.transform;
            m_Select.transform.localPosition = Vector3.zero;
            m_Select.SetActive(true);
        }
    }

    /// <summary>
    /// Acts only when there is already a valid selection and the clicked level has an owned item.
    /// Clicking the selected level again shows its tooltip; clicking another level moves the
    /// highlight and reloads the property labels.
    /// </summary>
    void SetCurSelect(int index)
    {
        if (curSelect > 0 && index > 0 && fuMoDir[index] != null)
        {
            if (GoodsManager.GetTotalGoodsCountByID(fuMoDir[index].GoodsID) <= 0)
            {
                return;
            }
            FuMoChildUI child = fuMoChildDir[curSelect];
            if (curSelect == index)
            {
                TMTools.ShowTip(child.m_goodIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, child.data, true, null, true, true);
            }
            else
            {
                curSelect = index;
                m_Select.transform.parent = fuMoChildDir[curSelect].thisObj.transform;
                m_Select.transform.localPosition = Vector3.zero;
                m_Select.SetActive(true);
                OnSelectBack();
            }
        }
    }

    /// <summary>
    /// Returns the key whose GCount is largest. It returns 0 when the map is null or empty and -1
    /// when no entry has a positive count. For example, {1: 3, 2: 5, 3: null} gives 2.
    /// </summary>
    int GetTopLevel()
    {
        if (fuMoDir == null || fuMoDir.Count <= 0)
        {
            return 0;
        }
        var ie = fuMoDir.GetEnumerator();
        GoodsData data = null;
        int result = -1;
        int maxCount = 0;
        while (ie.MoveNext())
        {
            data = ie.Current.Value;
            // The strict comparison keeps the first enumerated key on ties.
            if (data != null && data.GCount > maxCount)
            {
                result = ie.Current.Key;
                maxCount = data.GCount;
            }
        }
        return result;
    }
    #endregion

    //获得一个有效Lable
    UILabel GetPoolLab()
    {
        // Returns the first inactive label, or null when none is free, so the caller creates a new
        // one.
        if (fuMoShuXingLab == null || fuMoShuXingLab.Count <= 0)
        {
            return null;
        }
        else
        {
            for (int i = 0; i < fuMoShuXingLab.Count; i++)
            {
                if (!fuMoShuXingLab[i].gameObject.activeSelf)
                {
                    return fuMoShuXingLab[i];
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Reverses LoadStaticInfo and RefreshStaticUI: it drops data, destroys every cell and label,
    /// and sets curSelect back to 0.
    /// </summary>
    void Reset()
    {
        if (fuMoDir != null)
        {
            fuMoDir.Clear();
        }
        fuMoDir = null;
        curEquip = null;
        curSelect = 0;
        if (fuMoShuXing != null)
        { 
            fuMoShuXing.Clear(); 
        }
        fuMoShuXing = null;
        if (fuMoChildDir != null)
        {
            var ie = fuMoChildDir.GetEnumerator();
            while(ie.MoveNext()){
                ie.Current.Value.Clear(); 
            }
            fuMoChildDir.Clear();
        }
        if (fuMoShuXingLab != null)
        {
            for (int i = 0; i < fuMoShuXingLab.Count; i++)
            {
                Destroy(fuMoShuXingLab[i].gameObject);
            }
            fuMoShuXingLab.Clear();
            fuMoShuXingLab = null;
        }
    }

    /// <summary>
    /// With no equipment, fuMoDir stays null, so curSelect becomes 0 and no cells are built.
    /// </summary>
    void LoadStaticInfo()
    {
        if (curEquip != null)
        {
            curEquipVo = ConfigVO<GoodVO>.Instance.GetData()[curEquip.GoodsID];
            fuMoDir = GoodsManager.GetFuMoFuByCatery(curEquipVo.Categoriy);
        }
        // Selects the most-stocked level by default.
        curSelect = GetTopLevel();
        fuMoChildDir = new DictionaryView<int, FuMoChildUI>();
        fuMoShuXingLab = new List<UILabel>();
        LoadFuMo();
    }

    /// <summary>
    /// Rebuilds the property text from the FuMo state already stored on curEquip, not from the
    /// selected cell.
    /// </summary>
    void LoadFuMo()
    {
        if (fuMoShuXing == null)
        {
            fuMoShuXing = new List<string>();
        }
        fuMoShuXing.Clear();
        if (curEquip == null)
        {
            return;
        }
        string shuXing = string.Empty  ;
        // Type 1 gives a property string plus the SuitID of the FuMo goods and a localized suffix.
        // Type 2 uses the magic description, and any other type gives no text.
        if (curEquip.FuMoType == 1)
        {
            GoodVO good = ConfigVO<GoodVO>.Instance.GetData()[curEquip.FuMoGoodsID];

            shuXing = GoodsManager.GetFuMoZhuoYuePropStr(curEquip.FuMoTypeID, curEquip.FuMoTypeValue);
            if (good != null)
            {
                shuXing += "（" + good.SuitID + Localization.Get("STR_JIE5708");
            }
        }
        else if (curEquip.FuMoType == 2)
        {
            MagicInfoVO magic = ConfigVO<MagicInfoVO>.Instance.GetData(curEquip.FuMoTypeID);
            if (magic != null)
            {
                shuXing = magic.Description;
            }
        }
        // Empty results add nothing, so a plain item shows no property label.
        if (!string.IsNullOrEmpty(shuXing))
        {
            fuMoShuXing.Add(shuXing);
        }
    } 

    /// <summary>
    /// Re-reads each level's GoodsData from fuMoDir and, if the selected level is now missing or
    /// used up, moves the selection to the most-stocked level or hides the highlight.
    /// </summary>
    void RefreshDynamicUI()
    {
        var ie = fuMoChildDir.GetEnumerator();
        while (ie.MoveNext())
        {
            FuMoChildUI ui = ie.Current.Value;
            ui.data = fuMoDir[ie.Current.Key];
            ui.RefreshUI();
        } 
        GoodsData data = fuMoDir[curSelect];
        if (data == null || GoodsManager.GetTotalGoodsCountByID(data.GoodsID) <= 0)
        {
            int top = GetTopLevel();
            if (top > 0)
            {
                curSelect = top;
                m_Select.transform.parent = fuMoChildDir[top].thisObj.transform;
                m_Select.transform.localPosition = Vector3.zero;
                m_Select.SetActive(true);
            }
            else
            {
                m_Select.SetActive(false);
            }
        }
        OnSelectBack();
    }

    //选择变化更新附魔属性
    void OnSelectBack()
    {
        // Every label is hidden first, then one label per string is reactivated, reusing pooled
        // labels before creating new ones.
        LoadFuMo();
        for (int i = 0; i < fuMoShuXingLab.Count; i++)
        {
            fuMoShuXingLab[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < fuMoShuXing.Count; i++)
        {
            UILabel lable = GetPoolLab();
            if (lable == null)
            {
                lable = (Instantiate(m_ShuXingTmp.gameObject, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<UILabel>();
                lable.transform.parent = m_ShuXingGrid.transform;
                lable.transform.localScale = Vector3.one;
                fuMoShuXingLab.Add(lable);
            }
            lable.gameObject.SetActive(true);
            lable.text = fuMoShuXing[i];
        }
        m_ShuXingGrid.Reposition();
    }

    /// <summary>
    /// Public refresh entry that updates counts and selection without rebuilding the cells.
    /// </summary>
    public void HandleFumo()
    {
        RefreshDynamicUI();
    }

    /// <summary>
    /// Must be called before Open, because LoadStaticInfo reads this value.
    /// </summary>
    public void SetCurEquip(GoodsData data)
    {
        curEquip = data;
    }
}
