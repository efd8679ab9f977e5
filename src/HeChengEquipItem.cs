/*
 * UI item showing an equipment name, icon and localized hint text, with a button that can be
 * hidden.
 */
using UnityEngine;

public class HeChengEquipItem : UserControl {
    public AldaRix.GameFramework.Logic.DPSelectedItemEventHandler DPSelectedItem;
    public Transform parenTrans;
    public UITexture Bak;
    public TextBlock TxtEquipName;
    public GoodsIcon EquipIcon;
    public TextBlock ConstTxtHint;
    public TMButton m_fangruBtn;
    public Transform IconArea;
    public Transform HongDian;

    public bool isShowBtn = true;

    /// <summary>
    /// The flag is updated even when no button is assigned.
    /// </summary>
    public void SetBtnState(bool show) {
        isShowBtn = show;

        if (m_fangruBtn != null) {
            m_fangruBtn.gameObject.SetActive(show);
        }
    }
    void InitTextInPrefabs() {
        if (ConstTxtHint != null) {
            ConstTxtHint.Text = Localization.Get("STR_DIANJIFANGRU2436");
        }
    }
    /// <summary>
    /// Sets the localized hint text during component setup; the hint is left unchanged if
    /// ConstTxtHint is unassigned.
    /// </summary>
    protected override void InitializeComponent() {
        InitTextInPrefabs();
    }
}
