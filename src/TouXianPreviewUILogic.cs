/*
 * Shows the ZhuanZhi preview window. Below the occupation's highest tier, the left panel shows the
 * current tier and the right panel shows the next tier with its level, money and item costs; at
 * the highest tier a single max panel replaces both. Open loads the window from
 * UIConst.UI_TOUXIANPREVIEW_PATH. InitializeComponent calls InitData to cache the top tier and the
 * player level cap. OnUILoadFinish binds widgets by name, wires three buttons and calls RefreshUI,
 * which needs both the cached values and the bound widgets.
 */
using System.Collections.Generic;
using System.Linq;
using Server.Data;
using UnityEngine;
using AldaRix.UIEngine;


    /// <summary>
    /// 头衔预览界面
    /// </summary>
public class TouXianPreviewUILogic : SelroRel
{
    public TouXianPreviewUILogic()
    {
    }

    /* 界面组件定义开始 */
    protected const string n_ZhuanZhiBtn = "ZhuanZhiBtn";
    protected const string n_TiShengBtn = "TiShengBtn";
    protected const string n_btnClose = "btnClose";
    protected const string n_CostSp = "CostSp";
    protected const string n_LvLbLeft = "LvLbLeft";
    protected const string n_TouXianNameLbLeft = "TouXianNameLbLeft";
    protected const string n_LvLbRight = "LvLbRight";
    protected const string n_TouXianNameLbRight = "TouXianNameLbRight";
    protected const string n_LvLbMax = "LvLbMax";
    protected const string n_TouXianNameLbMax = "TouXianNameLbMax";
    protected const string n_NeedLvLb = "NeedLvLb";
    protected const string n_GoodNameLb = "GoodNameLb";
    protected const string n_CountLb = "CountLb";
    protected const string n_CostLb = "CostLb";
    protected const string n_NotMaxLvLeft = "NotMaxLvLeft";
    protected const string n_NotMaxLvRight = "NotMaxLvRight";
    protected const string n_AttriGridLeft = "AttriGridLeft";
    protected const string n_NoAttriObjLeft = "NoAttriObjLeft";
    protected const string n_NotMaxObj = "NotMaxObj";
    protected const string n_AttriGridRight = "AttriGridRight";
    protected const string n_NoAttriObjRight = "NoAttriObjRight";
    protected const string n_MaxObj = "MaxObj";
    protected const string n_AttriGridMax = "AttriGridMax";
    protected const string n_NeedGoodObj = "NeedGoodObj";
    protected const string n_TMSlider = "TMSlider";
    protected const string n_LvSpLeft = "LvSpLeft";
    protected const string n_LvSpRight = "LvSpRight";
    protected const string n_LvSpMax = "LvSpMax";
    /// <summary>
    /// These two names are looked up inside each attribute-grid row, not on the window root.
    /// </summary>
    protected const string n_AttriNameLb = "AttriNameLb";
    protected const string n_AttriValLb = "AttriValLb";
    /// <summary>
    /// The bg object is searched for under the grandparent of m_NotMaxObj, not by a direct root
    /// lookup.
    /// </summary>
    protected const string n_bg = "bg";
    /// <summary>
    /// The widget fields below are bound in OnUILoadFinish from the matching n_ name constants.
    /// </summary>
    protected TMButton m_ZhuanZhiBtn;
    protected TMButton m_TiShengBtn;
    protected TMButton m_btnClose;
    protected UISprite m_CostSp;
    protected UILabel m_LvLbLeft;
    protected UILabel m_TouXianNameLbLeft;
    protected UILabel m_LvLbRight;
    protected UILabel m_TouXianNameLbRight;
    protected UILabel m_LvLbMax;
    protected UILabel m_TouXianNameLbMax;
    protected UILabel m_NeedLvLb;
    protected UILabel m_GoodNameLb;
    protected UILabel m_CountLb;
    protected UILabel m_CostLb;
    protected UILabel m_NotMaxLvLeft;
    protected UILabel m_NotMaxLvRight;
    protected GameObject m_AttriGridLeft;
    protected GameObject m_NoAttriObjLeft;
    protected GameObject m_NotMaxObj;
    protected GameObject m_AttriGridRight;
    protected GameObject m_NoAttriObjRight;
    protected GameObject m_MaxObj;
    protected GameObject m_AttriGridMax;
    protected GameObject m_NeedGoodObj;
    protected UISlider m_TMSlider;
    protected ShowNetImage m_LvSpLeft;
    protected ShowNetImage m_LvSpRight;
    protected ShowNetImage m_LvSpMax;
    /* 界面组件定义结束 */


    #region
    /// <summary>
    /// 转职
    /// </summary>
    /// <param name="go"></param>
    private void OnZhuanZhiBtnClick(GameObject go)
    {
        // This window closes before the TouXian window opens, so the two are not shown together.
        Close();
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_TouXian, true, false, true, true);
    }
    /// <summary>
    /// 提升
    /// </summary>
    /// <param name="go"></param>
    private void OnTiShengBtnClick(GameObject go)
    {
        // Promotion is only allowed while the current map's scene UI class is City; elsewhere a
        // localized hint is shown and the promote window stays closed.
        if (AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass() != AldaRix.GameFramework.Logic.SceneUIClasses.City)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGBUYUN6944"));
            return;
        }
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_Promote, true, false, true, true);
    }
    /// <summary>
    /// 关闭按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnbtnCloseClick(GameObject go)
    {
        Close();
    }
    #endregion


    /// <summary>
    /// UI类型
    /// </summary>
    /// <returns></returns>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_TouXianPreview;
    }

    /// <summary>
    /// UI显示等级类型
    /// </summary>
    /// <returns></returns>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// 打开界面时UI层初始化逻辑
    /// </summary>
    public override void Open()
    {
        // If the window is already open it is closed first, so the layout is reloaded and
        // refreshed from scratch.
        if (isOpen())
        {
            Close();
        }

        base.Open();
        LoadUIByPath(UIConst.UI_TOUXIANPREVIEW_PATH);
        OpenForm();
    }

    /// <summary>
    /// 关闭界面时UI层销毁逻辑处理
    /// </summary>
    public override void Close()
    {
        // aTmUIPanel can be null when loading failed; coroutines are stopped only when the panel
        // exists, and before the base close.
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        base.Close();
    }
    /// <summary>
    /// 初始化非UI资源（比如局部变量或数据的初始化等等）
    /// </summary>
    /// <param name="bSuccess">如果加载界面资源成功 = true ，加载资源失败 = false</param>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        InitData();
    }

    /// <summary>
    /// 初始化UI资源（界面及相关事件的初始化)
    /// </summary>
    /// <param name="bSuccess">true表示加载界面资源成功,false表示加载资源失败</param>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        //绑定界面组件
        m_ZhuanZhiBtn = GetTMButton(n_ZhuanZhiBtn);
        m_TiShengBtn = GetTMButton(n_TiShengBtn);
        m_btnClose = GetTMButton(n_btnClose);
        m_CostSp = GetSprite(n_CostSp);
        m_LvLbLeft = GetLabel(n_LvLbLeft);
        m_TouXianNameLbLeft = GetLabel(n_TouXianNameLbLeft);
        m_LvLbRight = GetLabel(n_LvLbRight);
        m_TouXianNameLbRight = GetLabel(n_TouXianNameLbRight);
        m_LvLbMax = GetLabel(n_LvLbMax);
        m_TouXianNameLbMax = GetLabel(n_TouXianNameLbMax);
        m_NeedLvLb = GetLabel(n_NeedLvLb);
        m_GoodNameLb = GetLabel(n_GoodNameLb);
        m_CountLb = GetLabel(n_CountLb);
        m_CostLb = GetLabel(n_CostLb);
        m_AttriGridLeft = GetGameObject(n_AttriGridLeft);
        m_NoAttriObjLeft = GetGameObject(n_NoAttriObjLeft);
        m_NotMaxObj = GetGameObject(n_NotMaxObj);
        m_AttriGridRight = GetGameObject(n_AttriGridRight);
        m_NoAttriObjRight = GetGameObject(n_NoAttriObjRight);
        m_MaxObj = GetGameObject(n_MaxObj);
        m_AttriGridMax = GetGameObject(n_AttriGridMax);
        m_NeedGoodObj = GetGameObject(n_NeedGoodObj);
        m_TMSlider = GetSlider(n_TMSlider);
        m_LvSpLeft = GetNetImage(n_LvSpLeft);
        m_LvSpRight = GetNetImage(n_LvSpRight);
        m_LvSpMax = GetNetImage(n_LvSpMax);
        // Binding order does not matter here; every widget only has to be bound before RefreshUI
        // runs below.
        m_NotMaxLvLeft = GetLabel(n_NotMaxLvLeft);
        m_NotMaxLvRight = GetLabel(n_NotMaxLvRight);

        /* 此代码块以下是界面初始化数据，可以根据需求做修改 */

        //设置界面按钮事件（此为按钮事件绑定例子，根据需求做修改）
        m_ZhuanZhiBtn.MouseLeftButtonUp = OnZhuanZhiBtnClick;
        m_TiShengBtn.MouseLeftButtonUp = OnTiShengBtnClick;
        m_btnClose.MouseLeftButtonUp = OnbtnCloseClick;

        // Buttons and widgets are bound above, so RefreshUI can write to them safely.
        RefreshUI();

        // When Context.IsHaiwai is set, three children of bg get a ShowNetImage component that
        // loads a background image from a fixed path at its natural pixel size.
        if (AldaRix.GameEngine.Logic.Context.IsHaiwai)
        {
            // Only the child lookup result is checked; the bg lookup itself has no null check.
            var bak = m_NotMaxObj.transform.parent.parent.FindChild(n_bg).FindChild("Bak");
            if (bak != null)
            {
                var comp = bak.gameObject.AddComponent<ShowNetImage>();
                if (comp != null)
                {
                    comp.URL = "NetImages/GameRes/ResourcesImages/ZhuanZhi.png";
                    comp.MakePixelPerfect = true;
                }
            }

            var bak1 = m_NotMaxObj.transform.parent.parent.FindChild(n_bg).FindChild("Bak_01");
            if (bak1 != null)
            {
                var comp = bak1.gameObject.AddComponent<ShowNetImage>();
                if (comp != null)
                {
                    comp.URL = "NetImages/GameRes/ResourcesImages/ZhuanZhi.png";
                    comp.MakePixelPerfect = true;
                }
            }

            // Bak_02 gets BiaoTi.png, while Bak and Bak_01 both get ZhuanZhi.png.
            var bak2 = m_NotMaxObj.transform.parent.parent.FindChild(n_bg).FindChild("Bak_02");
            if (bak2 != null)
            {
                var comp = bak2.gameObject.AddComponent<ShowNetImage>();
                if (comp != null)
                {
                    comp.URL = "NetImages/GameRes/ResourcesImages/BiaoTi.png";
                    comp.MakePixelPerfect = true;
                }
            }
        }
    }

    /// <summary>
    /// These fields are cached by InitData once per load.
    /// </summary>
    int m_MaxZhuanZhiLv;
    int m_PlayerMaxLv;
    /// <summary>
    /// The goods icon is created lazily in SetRewardGoods and reused on every later refresh.
    /// </summary>
    GoodsIcon m_GoodIcon;
    /// <summary>
    /// RefreshUI sets both tier records on each call; m_NextVo stays null at the top tier.
    /// </summary>
    ZhuanZhiVO m_CurVo;
    ZhuanZhiVO m_NextVo;
    /// <summary>
    /// 初始化字段
    /// </summary>
    private void InitData()
    {
        // The highest tier depends on the role's occupation, so it is read from that occupation's
        // ZhuanZhi config.
        m_MaxZhuanZhiLv = ZhuanZhiVO.GetMaxZhuanZhiLv(AldaRix.GameEngine.Logic.Global.Data.roleData.Occupation);
        // This level cap stands in for a tier's level limit when there is no following tier.
        m_PlayerMaxLv = ConfigSystemParam.GetSystemParamIntNumByName("PlayerMaxLv");
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public void RefreshUI()
    {
        #region 刷新
        int curZhuanZhi = AldaRix.GameEngine.Logic.Global.Data.roleData.ZhuanZhiLv;
        // m_CurVo can be null if the config has no entry for this tier; each branch below checks
        // it before reading its fields.
        m_CurVo = ZhuanZhiVO.GetZhuanZhiVO(AldaRix.GameEngine.Logic.Global.Data.roleData.Occupation, curZhuanZhi);
        m_NextVo = null;
        // A tier at or above the cached maximum counts as maxed, which hides every cost and
        // promotion widget and shows only the max panel.
        if (curZhuanZhi >= m_MaxZhuanZhiLv)//满级
        {
            m_NotMaxObj.SetActive(false);
            m_CostSp.gameObject.SetActive(false);
            m_ZhuanZhiBtn.gameObject.SetActive(false);
            m_NeedGoodObj.SetActive(false);
            m_MaxObj.SetActive(true);
            var dic = ZhuanZhiVO.GetExtProp(m_CurVo);
            if (dic != null)
            {
                int i = 0;
                // Attribute rows are filled by position: i advances only when a row is filled, and
                // rows are only switched on, never off, in this method.
                foreach (var item in dic)
                {
                    var dTran = m_AttriGridMax.transform.GetChild(i);
                    if (dTran == null)
                    {
                        continue;
                    }
                    var go = dTran.gameObject;
                    go.SetActive(true);
                    i++;
                    GetLabel(n_AttriNameLb, go).text = item.Key;
                    GetLabel(n_AttriValLb, go).text = item.Value;
                }
            }
            m_LvSpMax.URL = TouXianUILogic.GetZhiYeDiTuName(AldaRix.GameEngine.Logic.Global.Data.roleData.Occupation, m_MaxZhuanZhiLv);
            // The label is built as color prefix + tier number + localized suffix; for a top tier
            // of 5 it reads the color tag, then "5", then the suffix.
            m_LvLbMax.text = TouXianUILogic.GetZhuanZhiNameColor(AldaRix.GameEngine.Logic.Global.Data.roleData.Occupation, m_MaxZhuanZhiLv) + m_MaxZhuanZhiLv
                + Localization.Get("STR_ZHUAN2291");
            if (m_CurVo != null)
            {
                m_TouXianNameLbMax.text = m_CurVo.OccuName;
            }
            else
            {
                m_TouXianNameLbMax.text = string.Empty;
            }
            // At the top tier the progress slider is shown full.
            m_TMSlider.value = 1;
        }
        else
        {
            m_NotMaxObj.SetActive(true);
            m_CostSp.gameObject.SetActive(true);
            m_ZhuanZhiBtn.gameObject.SetActive(true);
            m_NeedGoodObj.SetActive(true);
            m_MaxObj.SetActive(false);
            var nextZhuanZhi = curZhuanZhi + 1;
            m_NextVo = ZhuanZhiVO.GetZhuanZhiVO(AldaRix.GameEngine.Logic.Global.Data.roleData.Occupation, nextZhuanZhi);
            if (m_CurVo != null)
            {
                // The current tier's level cap is the next tier's NeedLevel, or PlayerMaxLv when
                // no next tier exists; for example, tier 2 with a tier 3 needing 120 shows 120.
                int curUpLv = (m_NextVo != null) ? m_NextVo.NeedLevel : m_PlayerMaxLv;
                m_NotMaxLvLeft.text = string.Format(Localization.Get("STR_DENGJISHANGXIAN463"), AldaRix.GameEngine.Logic.Global.SetLevel(curUpLv, true, true));
                // An empty Property string shows the no-attribute placeholder instead of the grid.
                if (string.IsNullOrEmpty(m_CurVo.Property))
                {
                    m_NoAttriObjLeft.SetActive(true);
                }
                else
                {
                    m_NoAttriObjLeft.SetActive(false);
                    var dic = ZhuanZhiVO.GetExtProp(m_CurVo);
                    if (dic != null)
                    {
                        int i = 0;
                        foreach (var item in dic)
                        {
                            var dTran = m_AttriGridLeft.transform.GetChild(i);
                            if (dTran == null)
                            {
                                continue;
                            }
                            var go = dTran.gameObject;
                            go.SetActive(true);
                            i++;
                            GetLabel(n_AttriNameLb, go).text = item.Key;
                            GetLabel(n_AttriValLb, go).text = item.Value;
                        }
                    }
                }
                m_TouXianNameLbLeft.text = m_CurVo.OccuName;
            }
            // The left icon and tier label are set even when m_CurVo is null, because they only
            // need the occupation and tier number.
            m_LvSpLeft.URL = TouXianUILogic.GetZhiYeDiTuName(AldaRix.GameEngine.Logic.Global.Data.roleData.Occupation, curZhuanZhi);
            m_LvLbLeft.text = TouXianUILogic.GetZhuanZhiNameColor(AldaRix.GameEngine.Logic.Global.Data.roleData.Occupation, curZhuanZhi) + curZhuanZhi
                + Localization.Get("STR_ZHUAN2291");
            // The right-side placeholder is always hidden, even when the next tier has no
            // attributes.
            m_NoAttriObjRight.SetActive(false);
            var dicRight = ZhuanZhiVO.GetExtProp(m_NextVo);
            if (dicRight != null)
            {
                int i = 0;
                foreach (var item in dicRight)
                {
                    var dTran = m_AttriGridRight.transform.GetChild(i);
                    if (dTran == null)
                    {
                        continue;
                    }
                    var go = dTran.gameObject;
                    go.SetActive(true);
                    i++;
                    GetLabel(n_AttriNameLb, go).text = item.Key;
                    // Next-tier values get a color tag in front, which sets them apart from the
                    // current-tier values.
                    GetLabel(n_AttriValLb, go).text = "[7AE47A]" + item.Value;
                }
            }
            m_LvSpRight.URL = TouXianUILogic.GetZhiYeDiTuName(AldaRix.GameEngine.Logic.Global.Data.roleData.Occupation, nextZhuanZhi);
            m_LvLbRight.text = TouXianUILogic.GetZhuanZhiNameColor(AldaRix.GameEngine.Logic.Global.Data.roleData.Occupation, nextZhuanZhi) + nextZhuanZhi
                + Localization.Get("STR_ZHUAN2291");
            if (m_NextVo != null)
            {
                // The next tier's level cap comes from the tier after it; for next tier 3 this
                // looks up tier 4 and falls back to PlayerMaxLv if that tier is missing.
                var nextVo = ZhuanZhiVO.GetZhuanZhiVO(AldaRix.GameEngine.Logic.Global.Data.roleData.Occupation, nextZhuanZhi + 1);
                int nextUpLv = (nextVo != null) ? nextVo.NeedLevel : m_PlayerMaxLv;
                m_NotMaxLvRight.text = string.Format(Localization.Get("STR_DENGJISHANGXIAN463"), AldaRix.GameEngine.Logic.Global.SetLevel(nextUpLv, true, true));
                m_TouXianNameLbRight.text = m_NextVo.OccuName;
                // The level label shows UiLevel over the formatted NeedLevel, using the first
                // color when the role's Level meets NeedLevel and the second when it does not.
                var color = AldaRix.GameEngine.Logic.Global.Data.roleData.Level >= m_NextVo.NeedLevel ? "[FFFFFF]" : "[F94F4F]";
                m_NeedLvLb.text = string.Format("{0}{1}/{2}", color, AldaRix.GameEngine.Logic.Global.Data.roleData.UiLevel, AldaRix.GameEngine.Logic.Global.SetLevel(m_NextVo.NeedLevel, true, true));

                // The cost label uses the same two colors, based on whether Money1 covers
                // NeedMoney.
                var color2 = AldaRix.GameEngine.Logic.Global.Data.roleData.Money1 >= m_NextVo.NeedMoney ? "[FFFFFF]" : "[F94F4F]";
                m_CostLb.text = color2 + m_NextVo.NeedMoney.ToString();

                bool countEnough = SetRewardGoods(m_NextVo.NeedGoods);
                // The float cast avoids integer division; at level 90 with NeedLevel 120 the
                // slider is 0.75, and Mathf.Min caps it at 1 once the level is reached.
                m_TMSlider.value = Mathf.Min((float)AldaRix.GameEngine.Logic.Global.Data.roleData.Level / m_NextVo.NeedLevel, 1);
            }
        }
        #endregion
    }

    //物品展示
    private bool SetRewardGoods(string goodsStr)
    {
        // The icon is fetched from GoodIconManager only once and then kept in m_GoodIcon.
        if (m_GoodIcon == null)
        {
            GoodsIcon icon = GoodIconManager.GetGoodsIcon();
            m_GoodIcon = icon;
        }

        // The goods string is parsed into a list, but only its first entry is displayed.
        List<GoodsData> goodsList = UIHelper.ParseRewardGoodsList(goodsStr, 0, int.MaxValue);
        if (goodsList != null && goodsList.Count > 0)
        {
            m_GoodIcon.goodsData = goodsList[0];
            m_GoodIcon.SetPartent(m_NeedGoodObj.transform);
            m_GoodIcon.TipType = (int)GoodsIcon.GoodsTipType.Configure;
            // The click handler reads m_GoodIcon.goodsData when clicked, so it always shows the
            // item currently assigned.
            m_GoodIcon.OnMouseButtonUp = s => TMTools.ShowTip(m_GoodIcon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, m_GoodIcon.goodsData, true);

            GoodVO goodsVO = ConfigVO<GoodVO>.Instance.GetData(goodsList[0].GoodsID);
            m_GoodNameLb.text = goodsVO.Title;
            m_GoodIcon.NeedGoodsCount = goodsList[0].GCount;
            var countHave = GoodsManager.GetTotalGoodsCountByID(goodsList[0].GoodsID);
            // The item counts as enough when the total held of that GoodsID is at least the
            // required GCount.
            var countEnough = countHave >= goodsList[0].GCount;
            var goodsCountColor = countEnough ? "[00ff00]" : "[ff0000]";

            // With 3 held and 5 needed the label reads "[ff0000]3/5[-]"; the trailing [-] ends the
            // color tag.
            m_CountLb.text = goodsCountColor + countHave + "/" + goodsList[0].GCount + "[-]";

            return countEnough;
        }

        // When the string yields no goods the labels are left unchanged and false is returned.
        return false;
    }
}
