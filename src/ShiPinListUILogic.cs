/*
 * Draws the goods passed to InitData as a sorted icon grid and keeps the picks in a dictionary
 * keyed by goods Id. Open loads the window and OnUILoadFinish binds the grid, label and buttons.
 * The list is drawn only when InitData or SetSortType runs after the grid exists, and every redraw
 * rebuilds all icons. Close drops the list, the picks and all three callbacks, so they must be set
 * again after each Open.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

/// <summary>
/// The ornament bag list. Up to the given number of ornaments can be picked: with multiSelect a
/// click adds or removes one, otherwise a click picks that one alone. onItemSelectChange hears
/// every change, OnOkBtnClick gets the picks when OK closes the list.
/// </summary>
public class ShiPinListUILogic : SelroRel
{
    public enum ShiPinSortType
    {
        Quality,
        Level,
    }

    private const string n_ItemGrid = "ItemGrid";
    private const string n_BtnSortQuality = "BtnSortQuality";
    private const string n_BtnSortLevel = "BtnSortLevel";
    private const string n_BtnOK = "BtnOK";
    private const string n_BtnClose = "BtnClose";
    private const string n_SelectNum = "SelectNum";

    public Action<ShiPinSortType> onSortTypeChange;
    public Action<DictionaryView<long, GoodsData>> onItemSelectChange;
    public Action<DictionaryView<long, GoodsData>> OnOkBtnClick;

    private UIGrid m_ItemGrid;
    private UILabel m_SelectNum;
    private ListView<GoodsData> m_GoodsList = new ListView<GoodsData>();
    /// <summary>
    /// Icons read this to draw their tick. InitData and Close replace it with a new dictionary
    /// rather than clearing it, so a dictionary already handed to a listener keeps its entries.
    /// </summary>
    private DictionaryView<long, GoodsData> m_SelectDic = new DictionaryView<long, GoodsData>();
    private List<GoodsIcon> m_Icons = new List<GoodsIcon>();
    /// <summary>
    /// int.MaxValue means no limit until InitData sets one, and RefreshSelectNum then shows only
    /// the count.
    /// </summary>
    private int m_MaxSelect = int.MaxValue;
    private bool m_MultiSelect;
    private ShiPinSortType m_SortType = ShiPinSortType.Quality;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ShiPin_List;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        // Reopening while open closes first, which also drops the callbacks, the goods and the
        // picks.
        if (isOpen())
        {
            Close();
        }
        m_bIsFullScreenUI = false;
        base.Open();
        LoadUIByPath(UIConst.UI_SHIPIN_LIST_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        m_ItemGrid = GetGrid(n_ItemGrid);
        m_SelectNum = GetLabel(n_SelectNum);
        // Sorting by either button rebuilds the grid and notifies onSortTypeChange, through
        // SetSortType.
        GetTMButton(n_BtnSortQuality).MouseLeftButtonUp = s => SetSortType(ShiPinSortType.Quality);
        GetTMButton(n_BtnSortLevel).MouseLeftButtonUp = s => SetSortType(ShiPinSortType.Level);
        GetTMButton(n_BtnClose).MouseLeftButtonUp = s => Close();
        GetTMButton(n_BtnOK).MouseLeftButtonUp = s =>
        {
            // The callback and the picks are captured before Close, because Close nulls
            // OnOkBtnClick and swaps in a new dictionary. The captured dictionary still holds the
            // picks when okAct runs.
            Action<DictionaryView<long, GoodsData>> okAct = OnOkBtnClick;
            DictionaryView<long, GoodsData> picked = m_SelectDic;
            Close();
            if (okAct != null)
            {
                okAct(picked);
            }
        };
    }

    public override void Close()
    {
        m_Icons.Clear();
        m_GoodsList = new ListView<GoodsData>();
        m_SelectDic = new DictionaryView<long, GoodsData>();
        onSortTypeChange = null;
        onItemSelectChange = null;
        OnOkBtnClick = null;
        base.Close();
    }

    /// <summary>
    /// May run before the UI has loaded. Without a grid, the cell width and RefreshList are
    /// skipped, and nothing is drawn until the next InitData or SetSortType. A null goodsList
    /// becomes an empty list, and a maxSelect of 0 allows no picks.
    /// </summary>
    public void InitData(ListView<GoodsData> goodsList, int maxSelect, bool multiSelect, int cellWidth)
    {
        m_GoodsList = goodsList ?? new ListView<GoodsData>();
        m_MaxSelect = maxSelect;
        m_MultiSelect = multiSelect;
        // Earlier picks are dropped whenever new data arrives.
        m_SelectDic = new DictionaryView<long, GoodsData>();
        if (m_ItemGrid != null)
        {
            m_ItemGrid.cellWidth = cellWidth;
        }
        RefreshList();
    }

    /// <summary>
    /// Picks survive a re-sort because they are keyed by Id, not by position in the grid.
    /// </summary>
    public void SetSortType(ShiPinSortType sortType)
    {
        m_SortType = sortType;
        RefreshList();
        if (onSortTypeChange != null)
        {
            onSortTypeChange(sortType);
        }
    }

    /// <summary>
    /// Higher Quality or Forge_level comes first, and ties go to the lower GoodsID. Example by
    /// Quality: A(5, id 20), B(5, id 10) and C(3) sort as B, A, C.
    /// </summary>
    private int CompareGoods(GoodsData a, GoodsData b)
    {
        int result = m_SortType == ShiPinSortType.Quality ? b.Quality.CompareTo(a.Quality) : b.Forge_level.CompareTo(a.Forge_level);
        return result != 0 ? result : a.GoodsID.CompareTo(b.GoodsID);
    }

    private void RefreshList()
    {
        if (m_ItemGrid == null)
        {
            return;
        }
        // Old icons are released before new ones are made, so each rebuild starts from an empty
        // grid.
        ReleaseGoodIcons();
        m_Icons.Clear();
        // Sorting a copy leaves the caller's list in the order it was given.
        List<GoodsData> sorted = new List<GoodsData>(m_GoodsList);
        sorted.Sort(CompareGoods);
        for (int i = 0; i < sorted.Count; i++)
        {
            GoodsData gd = sorted[i];
            GoodsIcon icon = GetGoodsIcon(gd);
            icon.SetIconParent(m_ItemGrid.transform);
            icon.SetSelectSprite(m_SelectDic.ContainsKey(gd.Id), GoodsIcon.GoodsIconSelectType.DuiGou);
            // gd and icon are declared inside the loop, so each click handler captures its own
            // item and icon.
            icon.OnMouseButtonUp = go => OnItemClick(icon, gd);
            m_Icons.Add(icon);
        }
        // Lays out the icons only after all of them have been added to the grid.
        m_ItemGrid.Reposition();
        RefreshSelectNum();
    }

    private void OnItemClick(GoodsIcon icon, GoodsData gd)
    {
        // Clicking an item that is already picked unpicks it, in either mode.
        if (m_SelectDic.ContainsKey(gd.Id))
        {
            m_SelectDic.Remove(gd.Id);
        }
        else
        {
            if (!m_MultiSelect)
            {
                // In single mode the picks are emptied before the add, so a click swaps the pick.
                m_SelectDic.Clear();
            }
            // At the limit the new pick is refused, and the method returns before any redraw or
            // callback. Example: max 3 with 3 picked means a fourth item's click does nothing.
            if (m_SelectDic.Count >= m_MaxSelect)
            {
                return;
            }
            m_SelectDic.Add(gd.Id, gd);
        }
        // Every tick is redrawn from the dictionary, because a single-mode click can unpick a
        // different icon.
        for (int i = 0; i < m_Icons.Count; i++)
        {
            GoodsData data = m_Icons[i].goodsData;
            m_Icons[i].SetSelectSprite(data != null && m_SelectDic.ContainsKey(data.Id), GoodsIcon.GoodsIconSelectType.DuiGou);
        }
        RefreshSelectNum();
        if (onItemSelectChange != null)
        {
            // The live dictionary is passed, so the listener sees later clicks through the same
            // object until InitData or Close replaces it.
            onItemSelectChange(m_SelectDic);
        }
    }

    private void RefreshSelectNum()
    {
        if (m_SelectNum != null)
        {
            // Example: 2 picks with a limit of 5 show "2/5". With no limit the label shows just
            // "2".
            m_SelectNum.text = m_MaxSelect == int.MaxValue ? m_SelectDic.Count.ToString() : string.Format("{0}/{1}", m_SelectDic.Count, m_MaxSelect);
        }
    }
}
