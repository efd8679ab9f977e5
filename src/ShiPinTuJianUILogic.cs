/*
 * Builds a full-screen catalogue window that lists food items grouped by quality. Open closes any
 * open instance, loads the prefab by path and opens the form. When loading finishes, each group
 * gets a row cloned from a template, and each row is filled with item icons that open a guide
 * window when clicked.
 */
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework;
using AldaRix.Common;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;
using AldaRix.UIEngine;

// 功能：食品图鉴UI逻辑
public class ShiPinTuJianUILogic : SelroRel
{
    protected const string n_PropertyStatic = "PropertyStatic";
    protected const string n_Bg = "Bg";
    protected const string n_GridBigItem = "GridBigItem";

    protected const string n_TuJianItem = "TuJianItem";
    protected const string n_Panel = "Panel";
    protected const string n_Grid = "Grid";

    protected GameObject m_TuJianItem;
    protected UIScrollView m_Panel;
    protected UITable m_Grid;




    public ShiPinTuJianUILogic()
    {

    }

    public override void Open()
    {
        m_bIsFullScreenUI = true;
        // Closing first makes base.Open and the load below start from a fresh window rather than
        // stacking on a live one.
        if (isOpen())
        {
            Close();
        }
        base.Open();

        //载入UI
        LoadUIByPath(UIConst.UI_SHIPIN_TUJIAN_PATH);

        //打开表单
        OpenForm();
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ShiPin_TuJian;
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        m_TuJianItem = GetGameObject(n_TuJianItem);
        m_Panel = GetUIScrollView(n_Panel);
        m_Grid = GetTable(n_Grid);
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Each dictionary entry becomes one row, and its key is cast to a quality value for the
        // row's label.
        foreach (var item in ShiPinTuJianVO.GetShiPinDictList())
        {
            ListView<ShiPinTuJianVO> shipintuijians = item.Value;
            GameObject tuJianItem = NGUITools.AddChild(m_Grid.gameObject, m_TuJianItem);
            tuJianItem.SetActive(true);
            UILabel label = GetLabel(n_PropertyStatic, tuJianItem);
            UITexture background = GetUITexture(n_Bg, tuJianItem);
            UIGrid grid = GetGrid(n_GridBigItem, tuJianItem);
            label.text = GoodsManager.GetEnchanceText((GoodsQuality)item.Key) + Localization.Get("STR_PINZHI328");
            for (int i = 0; i < shipintuijians.Count; i++)
            {
                GoodVO good = ConfigVO<GoodVO>.Instance.GetData(shipintuijians[i].ShiPinID);
                GoodsIcon gi = GetGoodsIcon(null);
                GoodsData gd = new GoodsData();
                gd.GoodsID = good.ID;
                gi.goodsData = gd;
                gi.SetPartent(grid.transform);
                // gi is declared inside the loop, so each closure keeps its own icon and opens the
                // guide for that item's ID.
                gi.OnMouseButtonUp = delegate(GameObject go)
                {
                    Super.ShowGuideWindow(gi.goodsData.GoodsID, null, string.Empty, string.Empty);
                };
            }

            grid.Reposition();
            // The background grows only past one line, using integer division: with maxPerLine 5
            // and 12 items, 12/5 = 2, so the height is 2*100+135 = 335.
            if (shipintuijians.Count > grid.maxPerLine)
            {
                background.height = shipintuijians.Count / grid.maxPerLine * 100 + 135;
            }
        }
        // The scroll view is reset only once every row has been built.
        m_Panel.ResetPosition();
    }
    
}
