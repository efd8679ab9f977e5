/*
 * Drives the weapon page of the fashion screen on top of FashionBaseUILogic. Once the UI loads, it
 * labels four filter tabs, wires each one to set mFashionClothType and rebuild the list with
 * InitData, and marks Weapon as the current outfit in FashionContext. Load, unload and setting
 * responses redraw the slots through ShowPosData and then reload the 3D model. Expiry reloads the
 * model only when asked to.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using UnityEngine;

public class FashionWeaponUILogic : FashionBaseUILogic
{
    protected const string n_Tab4 = "Tab4";

    protected const string n_Tab3 = "Tab3";

    protected const string n_Tab2 = "Tab2";

    protected const string n_Tab1 = "Tab1";

    private const string n_Role3DModal = "Role3DModal";

    protected UILabel m_Tab4;

    protected UILabel m_Tab3;

    protected UILabel m_Tab2;

    protected UILabel m_Tab1;

    /// <summary>
    /// Looks up the four tab labels and the Modal3DShow on the Role3DModal object. OnUILoadFinish
    /// dereferences these labels without null checks, so each named child must exist in the prefab.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        m_Tab4 = GetLabel(n_Tab4);
        m_Tab3 = GetLabel(n_Tab3);
        m_Tab2 = GetLabel(n_Tab2);
        m_Tab1 = GetLabel(n_Tab1);
        mModel3DShow = GetGameObject(n_Role3DModal).GetComponent<Modal3DShow>();
    }

    protected override void AddBtnEvent()
    {
    }

    /// <summary>
    /// Refreshing the attribute text here is simply a full slot redraw through ShowPosData.
    /// </summary>
    protected override void OnUpdateAttrText()
    {
        ShowPosData();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.OnUILoadFinish(bSuccess);
        m_Tab1.text = Localization.Get("STR_FUSHOU89");
        m_Tab2.text = Localization.Get("STR_DANSHOU1298");
        m_Tab3.text = Localization.Get("STR_SHUANGSHOU91");
        m_Tab4.text = Localization.Get("STR_Common_All");
        UIEventListener.Get(m_Tab1.gameObject).onClick = ClickFuShou;
        UIEventListener.Get(m_Tab2.gameObject).onClick = ClickZhuShou;
        UIEventListener.Get(m_Tab3.gameObject).onClick = ClickShuangShou;
        UIEventListener.Get(m_Tab4.gameObject).onClick = ClickQuanBu;
        // Tab4 starts selected, and its handler ClickQuanBu sets FashionClothType.None, so the
        // starting toggle and the starting filter agree.
        m_Tab4.GetComponent<UIToggle>().value = true;
        ShowPosData();
        // The outfit type is recorded after the first ShowPosData call, so that first draw runs
        // before FashionContext is switched to Weapon.
        FashionContext.curSelectOutFit = OutFitTypeEnum.Weapon;
    }

    private void ClickFuShou(GameObject go)
    {
        // Each tab handler only swaps the filter in mFashionClothType and rebuilds through
        // InitData. The highlight itself is left to each tab's UIToggle.
        mFashionClothType = FashionClothType.FuShou;
        InitData();
    }

    private void ClickZhuShou(GameObject go)
    {
        mFashionClothType = FashionClothType.ZhuShou;
        InitData();
    }

    private void ClickShuangShou(GameObject go)
    {
        mFashionClothType = FashionClothType.ShuangShou;
        InitData();
    }

    private void ClickQuanBu(GameObject go)
    {
        mFashionClothType = FashionClothType.None;
        InitData();
    }

    protected override OutFitTypeEnum GetOutFitType()
    {
        return OutFitTypeEnum.Weapon;
    }

    protected override string GetPrefabPath()
    {
        return UIConst.UI_FashionCloth_Path;
    }

    /// <summary>
    /// Any equip response, whatever its category or dbID, redraws the slots first and then reloads
    /// the model.
    /// </summary>
    protected override void LoadRespond(int roleID, long dbID, ItemCategories itemCategoriy, bool show)
    {
        ShowPosData();
        LoadModel();
    }

    protected override void UnLoadRespond(int roleID, long dbID, ItemCategories itemCategoriy)
    {
        ShowPosData();
        LoadModel();
    }

    protected override void SettingRespond(int roleID, long dbID, ItemCategories itemCategoriy, bool show)
    {
        ShowPosData();
        LoadModel();
    }

    /// <summary>
    /// Expiry always redraws the slots but rebuilds the model only when isNeedReloadModel is true.
    /// </summary>
    protected override void OverTimeRespond(long dbID, bool isNeedReloadModel)
    {
        ShowPosData();
        if (isNeedReloadModel)
        {
            LoadModel();
        }
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_Fashion_Weapon;
    }

    protected override void SetPosTexture()
    {
        m_FirstPos.GetComponent<UISprite>().spriteName = "WaiGuan_ZhuShou";
        m_SecondPos.GetComponent<UISprite>().spriteName = "WaiGuan_FuShou";
    }

    /// <summary>
    /// Hides or shows the model's target object. It does nothing when no Modal3DShow was found or
    /// the component has no target yet.
    /// </summary>
    protected override void SetModelState(bool flag)
    {
        if (null != mModel3DShow
                && mModel3DShow._Target != null)
        {
            mModel3DShow._Target.SetActive(flag);
        }
    }
}
