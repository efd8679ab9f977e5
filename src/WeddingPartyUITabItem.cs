/*
 * Manages one tab built from a prefab instance. Init finds its normal and selected label and
 * object pairs, writes the same name into both labels, routes clicks on clickObj to the owner's
 * callback and starts deselected. The owner decides which tab is highlighted through SetSelected
 * and reads the tab's party type back with GetTabType.
 */
using System;
using UnityEngine;
using AldaRix.UIEngine;

public class WeddingPartyUITabItem 
{
    protected const string n_normalTabName = "normalTabName";
    protected const string n_selectedTabName = "selectedTabName";
    protected const string n_normalObj = "normalObj";
    protected const string n_selectedObj = "selectedObj";
    protected const string n_clickObj = "clickObj";

    protected UILabel m_normalTabName;
    protected UILabel m_selectedTabName;
    protected GameObject m_normalObj;
    protected GameObject m_selectedObj;
    protected GameObject m_clickObj;

    private WeddingPartyType m_tabType;
    private Action<WeddingPartyUITabItem> m_clickTabCallBack;

    /// <summary>
    /// With isFrist true, the tab calls the owner's callback right away as if clicked. The owner's
    /// selection and refresh therefore run during construction.
    /// </summary>
    public void Init(GameObject parentObj, WeddingPartyType tabType, string tabName, Action<WeddingPartyUITabItem> clickTabCallBack, bool isFrist)
    {
        m_tabType = tabType;

        m_clickTabCallBack = clickTabCallBack;

        m_normalTabName = AldaRix.GameEngine.Logic.Global.GetLabel(parentObj, n_normalTabName);
        m_selectedTabName = AldaRix.GameEngine.Logic.Global.GetLabel(parentObj, n_selectedTabName);
        m_normalObj = AldaRix.GameEngine.Logic.Global.GetGameObject(parentObj, n_normalObj);
        m_selectedObj = AldaRix.GameEngine.Logic.Global.GetGameObject(parentObj, n_selectedObj);
        m_clickObj = AldaRix.GameEngine.Logic.Global.GetGameObject(parentObj, n_clickObj);

        m_normalTabName.text = tabName;
        m_selectedTabName.text = tabName;

        // Assigns the onClick delegate rather than adding to it, so each tab object keeps a single
        // handler.
        UIEventListener.Get(m_clickObj).onClick = this.OnTabClick;

        SetSelected(false);

        if(isFrist == true)
        {
            OnTabClick(null);
        }
    }

    private void OnTabClick(GameObject go)
    {
        m_clickTabCallBack(this);
    }

    /// <summary>
    /// Shows exactly one of the two visuals, the selected or the normal one.
    /// </summary>
    public void SetSelected(bool isSelected)
    {
        NGUITools.SetActive(m_normalObj, !isSelected);
        NGUITools.SetActive(m_selectedObj, isSelected);
    }

    public WeddingPartyType GetTabType()
    {
        return m_tabType;
    }
}
