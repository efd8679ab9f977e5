/*
 * Shows one element spirit's level-up and grade-up screen and drives automatic levelling.
 * SetCurShow is the central path: it reads the element's grade and total level, picks either the
 * full-grade view, a level-up preview or a grade-up preview, fills the stat rows, cost icons and
 * level labels, and loads the 3D model. Button handlers call YSSpiritManager to request upgrades,
 * and OnElementDataChange redraws the screen when the shown element's data changes. Stat rows are
 * pooled in mPropItemList and reused on each redraw. Automatic levelling is a repeating timer
 * advanced from Update that sends a level-up request on each tick until CanLevelUp fails.
 */
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using Mellalia.Contract.Data;
using Server.Data;

public class YSSpiritUpGradeUILogic : SelroRel
{
    /// <summary>
    /// Child names looked up in the layout loaded from UI_YSSPIRIT_UPGRADE_PATH; each must match an
    /// object in that layout, or the matching field below stays unresolved.
    /// </summary>
    protected const string n_CloseBtn = "CloseBtn";
    protected const string n_PrevBtn = "PrevBtn";
    protected const string n_NextBtn = "NextBtn";
    protected const string n_UpGradeBtn = "UpGradeBtn";
    protected const string n_LevelUpBtn = "LevelUpBtn";
    protected const string n_AutoLevelUpBtn = "AutoLevelUpBtn";
    protected const string n_titleLb = "titleLb";
    protected const string n_nameLb = "nameLb";
    protected const string n_levelLeft = "levelLeft";
    protected const string n_levelRight = "levelRight";
    protected const string n_costGoldValue = "costGoldValue";
    protected const string n_combatForceLb = "combatForceLb";
    protected const string n_maxlevelLb = "maxlevelLb";
    protected const string n_Role3DModal = "Role3DModal";
    protected const string n_LevelUpObj = "LevelUpObj";
    protected const string n_UpGradeObj = "UpGradeObj";
    protected const string n_FullUpGradeObj = "FullUpGradeObj";
    protected const string n_CurToNextObj = "CurToNextObj";
    protected const string n_ShengJiPropertyItem = "ShengJiPropertyItem";
    protected const string n_NotFullUpGradeObj = "NotFullUpGradeObj";
    protected const string n_CostObj = "CostObj";
    protected const string n_CostGoodsGrid = "CostGoodsGrid";
    protected const string n_PropGrid = "PropGrid";
    protected const string n_NetImage = "NetImage";

    /// <summary>
    /// Widget references filled by InitializeComponent from the names above.
    /// </summary>
    protected TMButton m_CloseBtn;
    protected TMButton m_PrevBtn;
    protected TMButton m_NextBtn;
    protected TMButton m_UpGradeBtn;
    protected TMButton m_LevelUpBtn;
    protected TMButton m_AutoLevelUpBtn;
    protected UILabel m_titleLb;
    protected UILabel m_nameLb;
    protected UILabel m_levelLeft;
    protected UILabel m_levelRight;
    protected UILabel m_costGoldValue;
    protected UILabel m_combatForceLb;
    protected UILabel m_maxlevelLb;
    protected GameObject m_Role3DModal;
    protected GameObject m_LevelUpObj;
    protected GameObject m_UpGradeObj;
    protected GameObject m_FullUpGradeObj;
    protected GameObject m_CurToNextObj;
    protected GameObject m_ShengJiPropertyItem;
    protected GameObject m_CostObj;
    protected GameObject m_NotFullUpGradeObj;
    protected UIGrid m_CostGoodsGrid;
    protected UIGrid m_PropGrid;
    protected ShowNetImage m_NetImage;

    /// <summary>
    /// Element currently shown; -1 until SetCurShow runs, and read by the button handlers, the
    /// auto-level timer and the model-load callback.
    /// </summary>
    private int m_CurElementID = -1;
    /// <summary>
    /// Pool of stat rows cloned from m_ShengJiPropertyItem; SetCurShow hides them all, and
    /// GetOrCreatePropItem reactivates them in order.
    /// </summary>
    private List<GameObject> mPropItemList = new List<GameObject>();

    //红点
    private GameObject lvUpBtnRedPoint;
    /// <summary>
    /// The red-point children are found in OnUILoadFinish and toggled in SetCurShow, so SetCurShow
    /// must not run before the layout has finished loading.
    /// </summary>
    private GameObject autoLvUpBtnRedPoint;
    private GameObject upGradeBtnRedPoint;

    //自动升级
    private bool m_AutoShengJi = false;
    /// <summary>
    /// Created on the first start of auto-levelling and reused afterwards; Update_ShengJi advances
    /// it each frame.
    /// </summary>
    private TimerCounter m_AutoShengJiTimer;

    /// <summary>
    /// Property IDs already drawn as part of a min–max pair during one ShowAllPropItems pass;
    /// ShowPropItem adds to it and ShowAllPropItems skips those IDs.
    /// </summary>
    private  readonly List<int> _listShowElementMaxMin = new List<int>();

    private  Modal3DShow YSBossModal;
    /// <summary>
    /// Non-null while a model is loaded or loading; LoadModal compares its bundle ID to skip
    /// reloading the same model.
    /// </summary>
    private  UIModelLoader modelLoader;

    /// <summary>
    /// Steps back in the ring 1..MaxID; with MaxID 5, 2 gives 1 and 1 gives 0 % 5 = 0, which wraps
    /// to 5.
    /// </summary>
    private int MovePrev(int curElementID)
    {
        int id = curElementID - 1;
        id = id % YuanSuZhiLingWeiZhiVO.MaxID;
        return id == 0 ? YuanSuZhiLingWeiZhiVO.MaxID : id;
    }

    /// <summary>
    /// Steps forward in the same ring; with MaxID 5, 4 gives 5 % 5 = 0, which maps to 5, and 5
    /// gives 6 % 5 = 1.
    /// </summary>
    private int MoveNext(int curElementID)
    {
        int id = curElementID + 1; id = id % YuanSuZhiLingWeiZhiVO.MaxID;
        return id == 0 ? YuanSuZhiLingWeiZhiVO.MaxID : id;
    }

    private void OnCloseBtnClick(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// Stops auto-levelling first so the timer keeps sending requests only for the element it
    /// started on, then walks backward past locked elements.
    /// </summary>
    private void OnPrevBtnClick(GameObject go)
    {
        StopAutoLvUp();
        int id = m_CurElementID;
        bool isLocked = false;
        // Keeps stepping until an unlocked element is found, so locked elements are never shown.
        do
        {
            id = MovePrev(id);
            isLocked = YSSpiritManager.IsElementLocked(YSSpiritManager.ElementIDToSpiritType(id));
        } while (isLocked);
        if (!isLocked)
        {
            SetCurShow(id);
        }
    }

    /// <summary>
    /// Mirror of OnPrevBtnClick, walking forward through the ring past locked elements.
    /// </summary>
    private void OnNextBtnClick(GameObject go)
    {
        StopAutoLvUp();
        int id = m_CurElementID;
        bool isLocked = false;
        do
        {
            id = MoveNext(id);
            isLocked = YSSpiritManager.IsElementLocked(YSSpiritManager.ElementIDToSpiritType(id));
        } while (isLocked);
        if (!isLocked)
        {
            SetCurShow(id);
        }
    }

    /// <summary>
    /// The request goes out only when CanGradeUp agrees; the display is redrawn later through
    /// OnElementDataChange.
    /// </summary>
    private void OnUpGradeBtnClick(GameObject go)
    {
        //请求升阶
        if (YSSpiritManager.CanGradeUp(m_CurElementID))
        {
            YSSpiritManager.RequestElementSpriteUpgrade(m_CurElementID, YSSpiritManager.UpgradType.GradeUp);
        }
    }

    private void OnLevelUpBtnClick(GameObject go)
    {
        // Manual level-up is refused with a hint while auto-levelling runs; RefreshShengJiUIBtn
        // also disables this button in that state.
        if (m_AutoShengJi)
        {
            Super.HintMainText(Localization.Get("STR_ZIDONGSHENGJIZHONGJIN503"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        if (YSSpiritManager.CanLevelUp(m_CurElementID))
        {
            YSSpiritManager.RequestElementSpriteUpgrade(m_CurElementID, YSSpiritManager.UpgradType.LevelUp);
        }
    }

    /// <summary>
    /// Toggles auto-levelling; the button label is switched by RefreshShengJiUIBtn in both
    /// branches.
    /// </summary>
    private void OnAutoLevelUpBtnClick(GameObject go)
    {
        if (m_AutoShengJi)
        {
            StopAutoLvUp();
        }
        else
        {
            StartAutoShengJi();
        }
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_YSSpiritUpGrade;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        // An already open window is closed first, which also stops auto-levelling, before the
        // layout is loaded again.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_YSSPIRIT_UPGRADE_PATH);
        OpenForm();
    }

    public override void Close()
    {
        // The timer must be stopped here, because Update no longer runs after close and a
        // restarted timer would resume with stale state.
        StopAutoLvUp();
        if (aTmUIPanel!=null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        base.Close();
    }

    /// <summary>
    /// If loading failed the window closes at once; otherwise every widget is resolved by name, the
    /// 3D holder's Modal3DShow is cached for LoadModal, and the six buttons get their click
    /// handlers.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        this.m_CloseBtn = this.GetTMButton(n_CloseBtn);
        this.m_PrevBtn = this.GetTMButton(n_PrevBtn);
        this.m_NextBtn = this.GetTMButton(n_NextBtn);
        this.m_UpGradeBtn = this.GetTMButton(n_UpGradeBtn);
        this.m_LevelUpBtn = this.GetTMButton(n_LevelUpBtn);
        this.m_AutoLevelUpBtn = this.GetTMButton(n_AutoLevelUpBtn);
        this.m_titleLb = this.GetLabel(n_titleLb);
        this.m_nameLb = this.GetLabel(n_nameLb);
        this.m_levelLeft = this.GetLabel(n_levelLeft);
        this.m_levelRight = this.GetLabel(n_levelRight);
        this.m_costGoldValue = this.GetLabel(n_costGoldValue);
        this.m_combatForceLb = this.GetLabel(n_combatForceLb);
        this.m_maxlevelLb = this.GetLabel(n_maxlevelLb);
        this.m_Role3DModal = this.GetGameObject(n_Role3DModal);
        this.m_LevelUpObj = this.GetGameObject(n_LevelUpObj);
        this.m_UpGradeObj = this.GetGameObject(n_UpGradeObj);
        this.m_FullUpGradeObj = this.GetGameObject(n_FullUpGradeObj);
        this.m_CurToNextObj = this.GetGameObject(n_CurToNextObj);
        this.m_ShengJiPropertyItem = this.GetGameObject(n_ShengJiPropertyItem);
        this.m_NotFullUpGradeObj = this.GetGameObject(n_NotFullUpGradeObj);
        this.m_CostObj = this.GetGameObject(n_CostObj);
        this.m_CostGoodsGrid = this.GetGrid(n_CostGoodsGrid);
        this.m_PropGrid = this.GetGrid(n_PropGrid);
        this.m_NetImage = this.GetNetImage(n_NetImage);
        
        YSBossModal = m_Role3DModal.GetComponent<Modal3DShow>();
        
        m_CloseBtn.MouseLeftButtonUp = OnCloseBtnClick;
        m_PrevBtn.MouseLeftButtonUp = OnPrevBtnClick;
        m_NextBtn.MouseLeftButtonUp = OnNextBtnClick;
        m_UpGradeBtn.MouseLeftButtonUp = OnUpGradeBtnClick;
        m_LevelUpBtn.MouseLeftButtonUp = OnLevelUpBtnClick;
        m_AutoLevelUpBtn.MouseLeftButtonUp = OnAutoLevelUpBtnClick;

    }

    /// <summary>
    /// Red points are located as a child named "RedPoint" under each of the three buttons.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        lvUpBtnRedPoint = m_LevelUpBtn.transform.FindChild("RedPoint").gameObject;
        autoLvUpBtnRedPoint = m_AutoLevelUpBtn.transform.FindChild("RedPoint").gameObject;
        upGradeBtnRedPoint = m_UpGradeBtn.transform.FindChild("RedPoint").gameObject;
    }
    
    /// <summary>
    /// The auto-level timer has no driver of its own, so it is advanced from the window's per-frame
    /// update.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        Update_ShengJi(deltaTime);
    }

    /// <summary>
    /// Data changes for elements other than the one on screen are ignored.
    /// </summary>
    private void RefreshShow(int elementID)
    {
        if (elementID != m_CurElementID)
        {
            return;
        }
        SetCurShow(elementID);
    }

    /// <summary>
    /// Reuses the first inactive pooled row, or clones a new one if all rows are in use; rows stay
    /// in the pool after SetCurShow hides them.
    /// </summary>
    private GameObject GetOrCreatePropItem()
    {
        for (int i = 0; i < mPropItemList.Count; i++)
        {
            if (!mPropItemList[i].activeSelf)
            {
                mPropItemList[i].SetActive(true);
                return mPropItemList[i];
            }
        }

        GameObject go = CreatePropItem();
        go.SetActive(true);
        mPropItemList.Add(go);
        return go;
    }

    /// <summary>
    /// With a non-empty next string the rows are taken from the next stats, so stats that appear
    /// only after the upgrade also get a row, with a current value of 0. With an empty next string
    /// only the current stats are listed and nextVal is passed as -1 to mean "no preview".
    /// </summary>
    private void ShowAllPropItems(string curPropStr, string nextPropStr)
    {
        bool isUpGrading = false;
        Dictionary<int, float> curPropDic = YSSpiritManager.ParsePropStr(curPropStr);
        Dictionary<int, float> nextPropDic = null;
        List<int> propIDList = null;
        if (!string.IsNullOrEmpty(nextPropStr))
        {
            nextPropDic = YSSpiritManager.ParsePropStr(nextPropStr);
            propIDList = new List<int>(nextPropDic.Keys);
            isUpGrading = true;
        }
        else
        {
            propIDList = new List<int>(curPropDic.Keys);
            isUpGrading = false;
        }
        // Rows are ordered by RoleTipVO.PropComparison, so the row order is independent of the
        // order in the property string.
        propIDList.Sort(RoleTipVO.PropComparison);
        // Starts at -1 so the first pre-incremented value is 0: rows 0, 2, 4 show the background
        // and rows 1, 3 do not, giving alternating stripes.
        int i = -1; //列表计数
        _listShowElementMaxMin.Clear();
        int propID = -1;
        for (int j = 0; j < propIDList.Count; j++)
        {
            propID = propIDList[j];
            // Skips the second half of a min–max pair that was already drawn as one combined row
            // by ShowPropItem.
            if (_listShowElementMaxMin.Contains(propID))
            {
                continue;
            }
            GameObject propItem = GetOrCreatePropItem();

            // A stat missing from the current values counts as 0, for example a stat first granted
            // by the next grade.
            float propVal = 0;
            if (curPropDic != null && curPropDic.TryGetValue(propID, out propVal))
            {
            }
            else
            {
                propVal = 0;
            }
            if(isUpGrading)
            {
                ShowPropItem(propItem, propID, propVal, nextPropDic[propID], (++i) % 2 == 0, curPropDic, nextPropDic);
            }
            else
            {
                // Keys came from curPropDic in this branch, so the direct index always finds the
                // value.
                ShowPropItem(propItem, propID, curPropDic[propID], -1, (++i) % 2 == 0, curPropDic, nextPropDic);
            }
        }
    }

    /// <summary>
    /// 上面为前一个，下面为当前
    /// </summary>
    /// <param name="go"></param>
    /// <param name="propID"></param>
    /// <param name="propVal"></param>
    private void ShowPropItem(GameObject go, int propID, float propVal, float nextVal, bool showBg, Dictionary<int,float> curPropDic,Dictionary<int,float> nextPropDic)
    {
        // The row template must keep this child order: name, current value, next value, up-arrow,
        // background, plus a child named "icon".
        Transform parent = go.transform;
        UILabel nameLb = parent.GetChild(0).GetComponent<UILabel>();
        UILabel curLb = parent.GetChild(1).GetComponent<UILabel>();
        UILabel nextLb = parent.GetChild(2).GetComponent<UILabel>();
        GameObject upSpriteLb = parent.GetChild(3).gameObject;
        GameObject bgObj = parent.GetChild(4).gameObject;
        UISprite iconSprite = parent.FindChild("icon").GetComponent<UISprite>();
        string _resElementSpriteName;
        // The element icon is shown only for properties RoleTipVO maps to a sprite;
        // MakePixelPerfect sizes the sprite to its native size.
        if (RoleTipVO.IsShowElementIcon(propID, out _resElementSpriteName))
        {
            iconSprite.gameObject.SetActive(true);
            iconSprite.spriteName = _resElementSpriteName;
            iconSprite.MakePixelPerfect();
        }
        else
        {
            iconSprite.gameObject.SetActive(false);
        }
        bgObj.SetActive(showBg);
        string color; //数值的显示颜色
    
        string isBuffColor;
        RoleTipVO.GetPropStrColor(propID, out color, out isBuffColor);
        // Text uses the NGUI colour markup "[colour]text[-]".
        nameLb.text = string.Format("[{0}]{1}[-]", color, RoleTipVO.GetNameByID(propID));
        bool isNormalProp = true;
        ElementPorpType elementProperty = RoleTipVO.GetElementProperty(propID);
        // Element stats listed in LIST_ELEMENT_MAX_MIN_ID are adjacent IDs forming a minimum and
        // maximum, and both are drawn together as a single "min-max" row.
        if(elementProperty != ElementPorpType.EPT_NONE && RoleTipVO.LIST_ELEMENT_MAX_MIN_ID.Contains(propID))
        {
            // The partner is found by ID adjacency: if 10 and 11 are both listed, propID 11 finds
            // 10 below it (min 10, max 11), and propID 10 finds 11 above it, giving the same pair.
            int prevID = propID - 1;
            int nextID = propID + 1;
            int minID = propID;
            int maxID = propID;
            if(RoleTipVO.LIST_ELEMENT_MAX_MIN_ID.Contains(prevID))
            {
                minID = prevID;
                maxID = propID;
            }
            else if(RoleTipVO.LIST_ELEMENT_MAX_MIN_ID.Contains(nextID))
            {
                minID = propID;
                maxID = nextID;
            }

            if(RoleTipVO.IsInt(propID))
            {
                // Without a preview only the single current value is shown, on the right label,
                // with no arrow.
                if (nextVal < 0)
                {
                    curLb.text = string.Empty;
                    nextLb.text = string.Format("[{0}]{1}[-]", UIConst.NewUI_White, (int)propVal);
                    upSpriteLb.SetActive(false);
                }
                else
                {
                    // The range comes from both dictionaries by the pair IDs rather than from
                    // propVal and nextVal, because those hold only one end of the pair.
                    curLb.text = string.Format("[{0}]{1}-{2}[-]", UIConst.NewUI_White,(int)TryGetDictionaryValue(curPropDic,minID),(int)TryGetDictionaryValue(curPropDic,maxID));
                    nextLb.text = string.Format("[{0}]{1}-{2}[-]", UIConst.NewUI_C,(int)TryGetDictionaryValue(nextPropDic,minID),(int)TryGetDictionaryValue(nextPropDic,maxID));
                    upSpriteLb.SetActive(true);
                }
            }
            else
            {
                if (nextVal < 0)
                {
                    curLb.text = string.Empty;
                    nextLb.text = string.Format("[{0}]{1}-{2}[-]", UIConst.NewUI_White, (propVal * 100).ToString("f2") + "%",100);
                    upSpriteLb.SetActive(false);
                }
                else
                {
                    curLb.text = string.Format("[{0}]{1}-{2}[-]", UIConst.NewUI_White,(TryGetDictionaryValue(curPropDic,minID) * 100).ToString("f2") +"%" ,(TryGetDictionaryValue(curPropDic,maxID) * 100).ToString("f2") +"%");
                    nextLb.text = string.Format("[{0}]{1}-{2}[-]", UIConst.NewUI_C,(TryGetDictionaryValue(nextPropDic,minID) * 100).ToString("f2") +"%", (TryGetDictionaryValue(nextPropDic,maxID) * 100).ToString("f2") +"%");
                    upSpriteLb.SetActive(true);
                }
            }
            // Both pair IDs are recorded so ShowAllPropItems skips the partner when it reaches it.
            if (!_listShowElementMaxMin.Contains(minID))
            {
                _listShowElementMaxMin.Add(minID);
            }
            if (!_listShowElementMaxMin.Contains(maxID))
            {
                _listShowElementMaxMin.Add(maxID);
            }
            isNormalProp = false;
        }
        // Ordinary stats are drawn as single values, as integers or as percentages, depending on
        // RoleTipVO.IsInt.
        if (isNormalProp)
        {
            if (RoleTipVO.IsInt(propID))
            {
                if (nextVal < 0)
                {
                    curLb.text = string.Empty;
                    nextLb.text = string.Format("[{0}]{1}[-]", UIConst.NewUI_White, (int)propVal);
                    upSpriteLb.SetActive(false);
                }
                else
                {
                    curLb.text = string.Format("[{0}]{1}[-]", UIConst.NewUI_White, (int)propVal);
                    // An unchanged stat shows only its current value, with no arrow.
                    if (nextVal == propVal)
                    {
                        nextLb.text = string.Empty;
                        upSpriteLb.SetActive(false);
                    }
                    else
                    {
                        nextLb.text = string.Format("[{0}]{1}[-]", UIConst.NewUI_C, (int)nextVal);
                        upSpriteLb.SetActive(true);
                    }
                }
            }
            else
            {
                // Fractional stats are shown as percentages with two decimals, for example 0.0525
                // becomes "5.25%".
                if (nextVal < 0)
                {
                    curLb.text = string.Empty;
                    nextLb.text = string.Format("[{0}]{1}[-]", UIConst.NewUI_White, (propVal * 100).ToString("f2") + "%");
                    upSpriteLb.SetActive(false);
                }
                else
                {
                    curLb.text = string.Format("[{0}]{1}[-]", UIConst.NewUI_White, (propVal * 100).ToString("f2") + "%");
                    if (nextVal == propVal)
                    {
                        nextLb.text = string.Empty;
                        upSpriteLb.SetActive(false);
                    }
                    else
                    {
                        nextLb.text = string.Format("[{0}]{1}[-]", UIConst.NewUI_C, (nextVal * 100).ToString("f2") + "%");
                        upSpriteLb.SetActive(true);
                    }
                }
            }
        }

    }

    /// <summary>
    /// Returns 0 both for a null dictionary and for a missing key, so a pair half that is absent
    /// from one side shows as 0.
    /// </summary>
    private float TryGetDictionaryValue(Dictionary<int,float> dictData,int key)
    {
        if (dictData == null)
        {
            return 0;
        }
        float value = 0;
        dictData.TryGetValue(key, out value);
        return value;
    }

    /// <summary>
    /// Clones the row template under the property grid and asks the grid to lay out its children
    /// again on its next update.
    /// </summary>
    private GameObject CreatePropItem()
    {
        GameObject go = NGUITools.AddChild(m_PropGrid.gameObject, m_ShengJiPropertyItem);
        m_PropGrid.repositionNow = true;
        return go;
    }

    /// <summary>
    /// Stops any pending load before clearing, so an old model cannot be attached after the holder
    /// was emptied.
    /// </summary>
    private void DestroyOldModal()
    {
        if (modelLoader != null)
        {
            modelLoader.Stop();
            modelLoader = null;
        }
        YSBossModal.ClearAllChildren();
    }
    #region code from YSSpiritUILogic
    
    /// <summary>
    /// Rebuilds the whole screen for elementID: names, model, combat power, stat rows, costs and
    /// red points. It needs the widgets and red points resolved beforehand.
    /// </summary>
    public void SetCurShow(int elementID)
    {
        m_CurElementID = elementID;
        // Cost icons are rebuilt from scratch on each call, while stat rows are pooled and only
        // hidden.
        m_CostGoodsGrid.Clear();

        ElementSpriteData elementSpriteData = YSSpiritManager.GetElementData(elementID);
        YuanSuZhiLingWeiZhiVO info = YuanSuZhiLingWeiZhiVO.GetDataByID(elementID);
        m_nameLb.text = info.Name;
        m_titleLb.text = info.ChengHao;
        
        for (int i = 0; i < mPropItemList.Count; i++)
        {
            mPropItemList[i].SetActive(false);
        }
        YSSpiritManager.YSSpiritType spiritType = YSSpiritManager.ElementIDToSpiritType(elementID);
        m_NetImage.gameObject.SetActive(false);
        // At full grade, no further upgrade is previewed, so the view shows the combined totals
        // only.
        bool isFullGrade = YSSpiritManager.IsFullGrade(spiritType, elementSpriteData.jieshu);
        string propStr = string.Empty;
        if (spiritType == YSSpiritManager.YSSpiritType.Boss)
        {
            ShengLingShengJieVO shengJieVO = ShengLingShengJieVO.GetDataByID(elementSpriteData.jieshu);
            string strModelID = shengJieVO.ModelID;
            LoadModal(strModelID, (info.Scale * 100), elementSpriteData.jieshu);
            //展示战力
            ShengLingLevelUpVO levelData = ShengLingLevelUpVO.GetDataByID(elementSpriteData.totalLevel);
            // Combat power is the grade record's value plus the level record's value, where a
            // missing level record adds 0.
            int combatForce = shengJieVO.ZhanLi + (levelData == null ? 0 : levelData.ZhanLi);
            m_combatForceLb.text = string.Format(Localization.Get("STR_ZHANLI516"), combatForce);
            // Grade stats and level stats are joined with "|" into one string, which
            // ShowAllPropItems parses as a single set.
            if (isFullGrade)
            {
                propStr = shengJieVO.ShengLingShuXing;
                if (levelData!=null)
                {
                    propStr += "|" + levelData.ShengLingShuXing;
                }
            }
        }
        else
        {
            JiChuLingShengJieVO shengJieVO = JiChuLingShengJieVO.GetDataByID(elementSpriteData.jieshu);
            string strModelID = shengJieVO.GetModelIDBySpriteType(spiritType);
            LoadModal(strModelID, (info.Scale * 100), elementSpriteData.jieshu);
            JiChuLingLevelUpVO levelData = JiChuLingLevelUpVO.GetDataByID(elementSpriteData.totalLevel);
            int combatForce = shengJieVO.ZhanLi + (levelData == null ? 0 : levelData.ZhanLi);
            m_combatForceLb.text = string.Format(Localization.Get("STR_ZHANLI516"), combatForce);
            if (isFullGrade)
            {
                propStr = shengJieVO.GetPropStrBySpriteType(spiritType);
                if (levelData != null)
                {
                    propStr += "|" + levelData.GetPropStrBySpriteType(spiritType);
                }
            }
        }
        // Full grade hides costs, the upgrade button, the current-to-next panel and all red
        // points, and labels the maximum grade.
        if (isFullGrade)
        {
            //满阶处理一下
            m_UpGradeObj.SetActive(true);
            m_LevelUpObj.SetActive(false);
            m_FullUpGradeObj.SetActive(true);
            m_NotFullUpGradeObj.SetActive(false);
            m_UpGradeBtn.gameObject.SetActive(false);
            m_CostObj.SetActive(false);
            m_CurToNextObj.SetActive(false);
            ShowAllPropItems(propStr, string.Empty);
            m_maxlevelLb.text = string.Concat(elementSpriteData.jieshu, Localization.Get("STR_JIE5086"));

            lvUpBtnRedPoint.SetActive(false);
            autoLvUpBtnRedPoint.SetActive(false);
            upGradeBtnRedPoint.SetActive(false);
        }
        else
        {
            m_FullUpGradeObj.SetActive(false);
            m_NotFullUpGradeObj.SetActive(true);
            m_UpGradeBtn.gameObject.SetActive(true);
            m_CostObj.SetActive(true);
            m_CurToNextObj.SetActive(true);
            
            bool isMaxLevel = false; //是否等级满
            List<GoodsData> costList = null;
            int goldCost = 0;
            // The level cap for the current grade decides the preview: at the cap the next step is
            // a grade-up, otherwise a level-up.
            if (spiritType == YSSpiritManager.YSSpiritType.Boss)
            {
                int maxLv = ShengLingLevelUpVO.GetMaxLvByGrade(elementSpriteData.jieshu);
                isMaxLevel = elementSpriteData.totalLevel == maxLv;
                string currentPropStr = YSSpiritManager.GetPropStr(spiritType, elementSpriteData.jieshu,
                    elementSpriteData.totalLevel);
                if (isMaxLevel)
                {
                    // The grade-up preview keeps the same total level but reads the stats for
                    // grade jieshu+1, and takes its costs from the record of that next grade.
                    string nextPropsStr = YSSpiritManager.GetPropStr(spiritType, elementSpriteData.jieshu+1,
                        elementSpriteData.totalLevel);
                    ShengLingShengJieVO shengJieData = ShengLingShengJieVO.GetDataByID(elementSpriteData.jieshu+1);
                    costList = UIHelper.ParseRewardGoodsListBeautifu(shengJieData.CaiLiaoCost, true);
                    goldCost = shengJieData.JinBiCost;
                    ShowAllPropItems(currentPropStr, nextPropsStr);
                }
                else
                {
                    // The level-up preview and its cost both come from the record for totalLevel +
                    // 1, the level being bought.
                    ShengLingLevelUpVO curLevelData = ShengLingLevelUpVO.GetDataByID(elementSpriteData.totalLevel + 1);
                    costList = UIHelper.ParseRewardGoodsListBeautifu(curLevelData.CaiLiaoCost, true);
                    goldCost = curLevelData.JinBiCost;
                    string nextPropsStr = YSSpiritManager.GetPropStr(spiritType, elementSpriteData.jieshu,
                        elementSpriteData.totalLevel + 1);
                    ShowAllPropItems(currentPropStr, nextPropsStr);
                }
            }
            else
            {
                int maxLv = JiChuLingLevelUpVO.GetMaxLvByGrade(elementSpriteData.jieshu);
                isMaxLevel = elementSpriteData.totalLevel == maxLv;
                string currentPropStr = YSSpiritManager.GetPropStr(spiritType, elementSpriteData.jieshu,
                    elementSpriteData.totalLevel);
                if (isMaxLevel)
                {
                    JiChuLingShengJieVO shengJieData = JiChuLingShengJieVO.GetDataByID(elementSpriteData.jieshu + 1);
                    costList = UIHelper.ParseRewardGoodsListBeautifu(shengJieData.CaiLiaoCost, true);
                    goldCost = shengJieData.JinBiCost;
                    string nextPropsStr = YSSpiritManager.GetPropStr(spiritType, elementSpriteData.jieshu + 1,
                        elementSpriteData.totalLevel);
                    ShowAllPropItems(currentPropStr, nextPropsStr);
                }
                else
                {
                    JiChuLingLevelUpVO curLevelData = JiChuLingLevelUpVO.GetDataByID(elementSpriteData.totalLevel + 1);
                    costList = UIHelper.ParseRewardGoodsListBeautifu(curLevelData.CaiLiaoCost, true);
                    goldCost = curLevelData.JinBiCost;
                    string nextPropsStr = YSSpiritManager.GetPropStr(spiritType, elementSpriteData.jieshu,
                        elementSpriteData.totalLevel + 1);
                    ShowAllPropItems(currentPropStr, nextPropsStr);
                }
            }
            //Bool值表示是否升阶，true是升阶，false是升级

            if (isMaxLevel)
            {
                m_levelLeft.text = string.Concat(elementSpriteData.jieshu, Localization.Get("STR_JIE5086"));
                m_levelRight.text = string.Concat(elementSpriteData.jieshu + 1, Localization.Get("STR_JIE5086"));
                //展示升阶按钮
                var upGradeEnabled = YSSpiritManager.CanGradeUp(m_CurElementID, false);
                upGradeBtnRedPoint.SetActive(upGradeEnabled);
            }
            else
            {
                // The displayed level comes from the next record's Level field and not from
                // totalLevel, so the left label shows that value minus 1 as the current level.
                int nextLevel = 0;
                if (spiritType == YSSpiritManager.YSSpiritType.Boss)
                {
                    nextLevel =
                        ShengLingLevelUpVO.GetDataByID(elementSpriteData.totalLevel + 1).Level;
                }
                else
                {
                    nextLevel =
                        JiChuLingLevelUpVO.GetDataByID(elementSpriteData.totalLevel + 1).Level;
                }

                m_levelLeft.text = string.Format(Localization.Get("STR_JIEJI515"), elementSpriteData.jieshu, nextLevel - 1);
                m_levelRight.text = string.Format(Localization.Get("STR_JIEJI515"), elementSpriteData.jieshu, nextLevel);
                var lvUpEnabled = YSSpiritManager.CanLevelUp(m_CurElementID, false);
                lvUpBtnRedPoint.SetActive(lvUpEnabled);
                autoLvUpBtnRedPoint.SetActive(lvUpEnabled);
                
            }
            // costList is non-null here because each of the four preview branches above assigns
            // it.
            for (int i = 0; i < costList.Count; i++)
            {
                GoodsIcon goodIcon = GetGoodsIcon(costList[i]);
                goodIcon.SetPartent(m_CostGoodsGrid.transform);
                goodIcon.NeedGoodsCount = costList[i].GCount;
                // The lambda captures the goodIcon local of this pass, so each icon opens a tip
                // for its own goods.
                goodIcon.OnMouseButtonUp = (e) =>
                {
                    TMTools.ShowTip(goodIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, goodIcon.goodsData,
                    true, null, true, true);
                };
            }
            m_CostGoodsGrid.repositionNow = true;
            // The amount is shown with the red prefix only when the owned quantity of cost type 8
            // is below the required amount.
            long usrGold = Global.GetRoleOwnNumByCostType(8);
            m_costGoldValue.text = string.Format("{0}{1}", usrGold >= goldCost ? string.Empty : UIConst.NewUI_Str_Red,
                goldCost);
            
            // Only one of the grade-up and level-up panels is visible, matching the preview chosen
            // above.
            m_UpGradeObj.SetActive(isMaxLevel);
            m_LevelUpObj.SetActive(!isMaxLevel);
        }

    }
    
    /// <summary>
    /// Callback for upgrade results; grade and level are ignored, and the screen is rebuilt from
    /// YSSpiritManager data.
    /// </summary>
    public void OnElementDataChange(int elementID, int grade, int level)
    {
//  详情界面支持升级丶升阶丶加点功能，需支持协议返回元素精灵详细数据后刷新

        RefreshShow(elementID);
    }
    
    /// <summary>
    /// If the same bundle is already loaded, only the grade-specific look is reapplied to the
    /// current target; a different bundle replaces the old model with a fresh load.
    /// </summary>
    private void LoadModal(string ResName, float scale,int jieShu)
    {
        if (modelLoader != null)
        {
            if (string.Equals(modelLoader.Data.bundleID, ResName))
            {
                if (YSBossModal._Target)
                {
                    YSSpiritUILogic.SetModelByGrade(YSBossModal._Target, jieShu);
                }
                return;
            }
            else
            {
                DestroyOldModal();
            }
        }
        // modelLoader is null here either from the start or after DestroyOldModal, so exactly one
        // load is started.
        if (null == modelLoader)
        {
            modelLoader = UIHelper.LoadModelResource1(YSBossModal, ResName, scale, null,
                OnModelLoadCompleted);
        }
    }

    /// <summary>
    /// Puts the loaded model into a standing pose, turns it 150 degrees around Y, places it at the
    /// element's configured position and applies the grade look.
    /// </summary>
    private void OnModelLoadCompleted(UIModelLoaderData data, GameObject go)
    {
        go.name = data.bundleID.ToString();
        Animator animator = go.GetComponent<Animator>();
        if (null != animator)
        {
            animator.SetBool("Relax", false);
            animator.SetBool("Run", false);
            animator.SetBool("Walk", false);
            animator.SetBool("Stand", true);
        }
        go.transform.localRotation = Quaternion.Euler(0, 150, 0);
        // Reads the element current when the load finishes, which may differ from the one that
        // requested the load if the user switched in between.
        YuanSuZhiLingWeiZhiVO info = YuanSuZhiLingWeiZhiVO.GetDataByID(m_CurElementID);
        go.transform.localPosition = info.VecLocation;
        ElementSpriteData elementSpriteData = YSSpiritManager.GetElementData(m_CurElementID);
        YSSpiritUILogic.SetModelByGrade(YSBossModal._Target, elementSpriteData.jieshu);
        UIHelper.UpdateFxLookAtCamera(go, Global.UICamera.transform, true);
    }
    
    #endregion

    #region 自动升级

    /// <summary>
    /// Sets the flag before refreshing the buttons, so the auto button reads as cancel and manual
    /// level-up is disabled.
    /// </summary>
    private void StartAutoShengJi()
    {
        m_AutoShengJi = true;
        // Every 0.5 s of real time the tick requests one level-up while CanLevelUp allows it; the
        // first refusal stops auto-levelling.
        if (m_AutoShengJiTimer == null)
        {
            m_AutoShengJiTimer = new TimerCounter();
            m_AutoShengJiTimer.Interval = 0.5f;
            m_AutoShengJiTimer.IsRealTime = true;
            m_AutoShengJiTimer.IsCycle = true;
            m_AutoShengJiTimer.ticker = (e) =>
            {
                if (YSSpiritManager.CanLevelUp(m_CurElementID))
                {
                    YSSpiritManager.RequestElementSpriteUpgrade(m_CurElementID, YSSpiritManager.UpgradType.LevelUp);
                }
                else
                {
                    StopAutoLvUp();
                }
            };
        }
        // Reset restarts the interval, so the first request comes one interval after starting.
        m_AutoShengJiTimer.Reset();
        m_AutoShengJiTimer.Start();
        RefreshShengJiUIBtn();
    }

    private void Update_ShengJi(float deltaTime)
    {
        if (m_AutoShengJiTimer != null)
        {
            m_AutoShengJiTimer.Update();
        }
    }
    /// <summary>
    /// 停止自动升级
    /// </summary>
    public void StopAutoLvUp()
    {
        // Safe to call when auto-levelling never started: the null check skips the timer and the
        // buttons are still reset.
        m_AutoShengJi = false;
        if (m_AutoShengJiTimer != null)
            m_AutoShengJiTimer.Stop();
        RefreshShengJiUIBtn();
    }

    /// <summary>
    /// Button state mirrors m_AutoShengJi, so it must be called after each change of that flag.
    /// </summary>
    private void RefreshShengJiUIBtn()
    {
        if (m_AutoShengJi)
        {
            m_AutoLevelUpBtn.Label.text = Localization.Get("STR_QUXIAOSHENGJI517");
            m_LevelUpBtn.isEnabled = false;
        }
        else
        {
            m_AutoLevelUpBtn.Label.text = Localization.Get("STR_ZIDONGSHENGJI108");
            m_LevelUpBtn.isEnabled = true;
        }
    }

    #endregion
}
