/*
 * Item slot showing an equipment icon, a name and a localized hint, which is filled on
 * initialization when present. SetBtnState records whether the button should show and applies this
 * when the button is assigned.
 */
using AldaRix.GameFramework;
using System.Windows;

using AldaRix.GameEngine;
using AldaRix.GameFramework.Logic;

public class DaTianShiItem : UserControl
{
    public DPSelectedItemEventHandler DPSelectedItem;
    public UnityEngine.Transform parenTrans;

    public UISprite Bak;
    public TextBlock TxtEquipName;
    public GoodsIcon EquipIcon;
    public TextBlock ConstTxtHint;
    public TMButton m_fangruBtn;

    /// <summary>
    /// Keeps the requested state even when m_fangruBtn is unassigned.
    /// </summary>
    public bool isShowBtn = true;
    public void SetBtnState(bool show)
    {
        this.isShowBtn = show;
        if (m_fangruBtn != null)
        {
            m_fangruBtn.gameObject.SetActive(show);
        }
    }

    #region propertyArea

    private void InitTextInPrefabs()
    {
        if (null != ConstTxtHint)
            ConstTxtHint.Text = Localization.Get("STR_DIANJIFANGRU2436");
    }

    #endregion

    protected override void InitializeComponent()
    {
        InitTextInPrefabs();
    }
}
