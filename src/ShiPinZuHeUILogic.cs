/*
 * Opens a full-screen window that lists one entry per ShiPinZuHeVO configuration record. Open
 * closes any open instance, loads the prefab and opens the form. InitializeComponent finds the
 * item template, scroll view and grid by name. OnUILoadFinish clones the template into the grid
 * for each record and assigns its vo. Each item computes isActive in its own Start, so the grid is
 * re-sorted again through the last item's OnInitDone.
 */
using AldaRix.Common;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using UnityEngine;

public class ShiPinZuHeUILogic : SelroRel
{
    protected const string n_PrepertyInfo = "PrepertyInfo";
    protected const string n_PropertyStatic = "PropertyStatic";
    protected const string n_GridBigItem = "GridBigItem";

    protected const string n_ShowItemTmp = "ShowItemTmp";

    protected const string n_Panel = "Panel";
    protected const string n_Grid = "Grid";
    protected GameObject m_ShowItemTmp;
    protected UIScrollView m_Panel;
    protected UIGrid m_Grid;

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }

        base.Open();

        this.LoadUIByPath(UIConst.UI_SHIPIN_ZUHE_PATH);

        this.OpenForm();
    }

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ShiPin_ZuHe;
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        m_ShowItemTmp = GetGameObject(n_ShowItemTmp);
        m_Panel = GetUIScrollView(n_Panel);
        m_Grid = GetGrid(n_Grid);
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        DictionaryView<int, ShiPinZuHeVO>.Enumerator sl = ConfigVO<ShiPinZuHeVO>.Instance.GetData().GetEnumerator();
        ShiPinZuHeItem shiPinZuHeItemTmp = null;
        while (sl.MoveNext())
        {
            ShiPinZuHeVO vo = sl.Current.Value;
            GameObject shiPinZuHeItem = NGUITools.AddChild(m_Grid.transform.gameObject, m_ShowItemTmp);
            shiPinZuHeItem.SetActive(true);
            shiPinZuHeItemTmp = shiPinZuHeItem.GetComponent<ShiPinZuHeItem>();
            shiPinZuHeItemTmp.vo = vo;
        }

        if (shiPinZuHeItemTmp)
        {
            // Only the last created item gets the callback; it asks the grid to reposition, so
            // SortShiPin runs again once that item's isActive is set.
            shiPinZuHeItemTmp.OnInitDone = () =>
            {
                m_Grid.repositionNow = true;
                return;

            };
        }

        m_Grid.sorting = UIGrid.Sorting.Custom;
        m_Grid.onCustomSort = SortShiPin;
        m_Grid.Reposition();

        // The grid's parent is expected to hold the scroll view, which is scrolled back to its
        // start.
        m_Grid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    private int SortShiPin(Transform a, Transform b)
    {
        ShiPinZuHeItem z1 = a.GetComponent<ShiPinZuHeItem>();
        ShiPinZuHeItem z2 = b.GetComponent<ShiPinZuHeItem>();
        // Integer division makes smaller IDs rank higher: ID 4 gives 250 and ID 8 gives 125. Any
        // ID above 1000 gives 0 and ties. Active sets add 10,000,000 and, with the descending
        // result, always come first.
        int id1 = 1000 / z1.vo.ID + (z1.isActive ? 10000000 : 0);
        int id2 = 1000 / z2.vo.ID + (z2.isActive ? 10000000 : 0);

        return id2 - id1;
    }
}
