/*
 * Drives the clothing tab of the fashion window on top of FashionBaseUILogic. After load it labels
 * the tabs, hides the suite tab and preselects "All". The hat, cloth and All tabs set
 * mFashionClothType and rebuild the list through InitData. Server responses to load, unload and
 * setting changes refresh the slot display and reload the 3D model. An expiry response reloads the
 * model only when the expired item is worn.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Server.Data;


/// <summary>
/// Clothing page: it reports OutFitTypeEnum.Cloth and its own prefab path to the base window.
/// </summary>
public class FashionClothUILogic : FashionBaseUILogic
{
    protected const string n_Tab4 = "Tab4";
    protected const string n_Tab3 = "Tab3";
    protected const string n_Tab2 = "Tab2";
    protected const string n_Tab1 = "Tab1";
    private const string n_Role3DModal = "Role3DModal";

    protected UILabel m_Tab4;//套装
    protected UILabel m_Tab3;//全部
    protected UILabel m_Tab2;//帽子
    protected UILabel m_Tab1;//衣服

    public FashionClothUILogic()
    {

    }

    /// <summary>
    /// Resolves the tab labels and the 3D preview by child name. It must run before OnUILoadFinish,
    /// which writes to these labels.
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

    /// <summary>
    /// Sets FashionContext.curSelectOutFit after the first ShowPosData, marking clothing as the
    /// active outfit category.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.OnUILoadFinish(bSuccess);

        m_Tab1.text = Localization.Get("STR_YIFU88");
        m_Tab2.text = Localization.Get("STR_MAOZI4");
        m_Tab3.text = Localization.Get("STR_Common_All");//"全部";
        // The suite tab is emptied and hidden, so only three tabs can be chosen.
        m_Tab4.text = string.Empty;//"套装";
        m_Tab4.gameObject.SetActive(false);
        UIEventListener.Get(m_Tab1.gameObject).onClick = ClickYiFu;
        UIEventListener.Get(m_Tab2.gameObject).onClick = ClickMaoZi;
        UIEventListener.Get(m_Tab3.gameObject).onClick = ClickQuanBu;
        // Setting the toggle selects "All" as the initial filter.
        m_Tab3.GetComponent<UIToggle>().value = true;

        ShowPosData();

        FashionContext.curSelectOutFit = OutFitTypeEnum.Cloth;
    }

    protected override void OnUpdateAttrText()
    {
        ShowPosData();
    }

    protected override void SetPosTexture()
    {
        m_FirstPos.GetComponent<UISprite>().spriteName = "WaiGuan_MaoZi";
        m_SecondPos.GetComponent<UISprite>().spriteName = "WaiGuan_FuZhuang";
    }

    protected override void AddBtnEvent()
    {

    }

    /// <summary>
    /// Each tab handler changes only the filter and rebuilds. None means no category filter.
    /// </summary>
    void ClickYiFu(UnityEngine.GameObject go)
    {
        mFashionClothType = FashionClothType.YiFu;
        InitData();
    }

    void ClickMaoZi(UnityEngine.GameObject go)
    {
        mFashionClothType = FashionClothType.MaoZi;
        InitData();
    }

    void ClickQuanBu(UnityEngine.GameObject go)
    {
        mFashionClothType = FashionClothType.None;
        InitData();
    }

    protected override OutFitTypeEnum GetOutFitType()
    {
        return OutFitTypeEnum.Cloth;
    }

    protected override string GetPrefabPath()
    {
        return UIConst.UI_FashionCloth_Path;
    }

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
    /// Always refreshes the slots, but reloads the model only when an entry in surfaceList has a
    /// goodId equal to the expired database id. This avoids a reload when an unworn item expires.
    /// </summary>
    protected override void OverTimeRespond(long dbID, bool isNeedReloadModel)
    {
        ShowPosData();
        if (Global.Data.roleData.surfaceList != null)
        {
            for (int i = 0; i < Global.Data.roleData.surfaceList.Count; i++)
            {
                if (Global.Data.roleData.surfaceList[i].goodId == dbID)
                {
                    LoadModel();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Stops any in-flight role resource loading before the base close.
    /// </summary>
    public override void Close()
    {
		if(mRoleResLoader != null)
		{
			mRoleResLoader.Stop();
		}
        base.Close();
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_Fashion_Cloth;
    }

    /// <summary>
    /// Shows or hides only the preview's target object. It does nothing when the preview or its
    /// target is missing.
    /// </summary>
    protected override void SetModelState(bool flag)
    { 
        if(null != mModel3DShow && mModel3DShow._Target!= null)
        {
            mModel3DShow._Target.SetActive(flag);
        }
    }

}
