/*
 * Keeps one shown pet, curPetData, drawn from Global.Data.equipPet, and refreshes the combat power
 * label and the pet panel from it. Open requests both pet lists once the layout load has started;
 * OnUILoadFinish binds the widgets and shows the first pet. RefreshEquipPet re-reads the list but
 * keeps the same pet on show, and Close shuts the pet panel before the window.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

/// <summary>
/// The spirit (pet) main window: the pets on battle (asked for as it opens, Global.Data.equipPet, with the pets' bag,
/// JingLingGoodsDataList), the shown one's model and combat power, and the common pet panel (PetCommonUI) of the shown
/// pet beside them, opened when it is not open.
/// </summary>
public class PetFightUILogic : SelroRel
{
    /// <summary>
    /// Null when no pet is on battle.
    /// </summary>
    public GoodsData curPetData;

    private GameObject m_Model;
    private GameObject m_CommonParent;
    private UILabel m_CombatForce;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_JingLin_Main;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        m_bIsFullScreenUI = true;
        base.Open();
        LoadUIByPath(UIConst.UI_PETFIGHT_PATH);
        OpenForm();
        GameInstance.Game.GetBeiZhanPetList();
        GameInstance.Game.SpriteGetJingLingGoodsDataList();
    }

    public override void Close()
    {
        // The pet panel is closed with the window, since it was opened into this window's
        // CommonParent.
        PetCommonUI.OpenCommonUI(false);
        base.Close();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        TMButton close = GetTMButton("BtnClose");
        if (close != null)
        {
            close.MouseLeftButtonUp = s => Close();
        }
        m_Model = GetGameObject("Model");
        m_CommonParent = GetGameObject("CommonParent");
        m_CombatForce = GetLabel("CombatForce");
        RefreshUI(true);
    }

    public void RefreshUI(bool resetShow)
    {
        if (resetShow || curPetData == null)
        {
            curPetData = Global.Data.equipPet != null && Global.Data.equipPet.Count > 0 ? Global.Data.equipPet[0] : null;
        }
        else if (Global.Data.equipPet != null)
        {
            // Finds the shown pet by Id in the new list to take its fresh data; with pet 7 shown
            // and a new list of 3 and 7, the new 7 is shown, and if 7 is gone the old data stays.
            long shown = curPetData.Id;
            curPetData = Global.Data.equipPet.Find(x => x.Id == shown) ?? curPetData;
        }
        SetCurShow(curPetData);
    }

    public void SetCurShow(GoodsData petData)
    {
        curPetData = petData;
        RefreshCombatForce();
        SelroRel common = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_PetCommon);
        // The panel opens only when it is not already open, so an open panel keeps the pet it has.
        if (petData != null && m_CommonParent != null && (common == null || !common.isOpen()))
        {
            PetCommonUI.OpenCommonUI(true, UIWinowsType(), petData, m_CommonParent.transform);
        }
    }

    public void RefreshEquipPet()
    {
        RefreshUI(false);
    }

    public void RefreshCombatForce()
    {
        if (m_CombatForce != null)
        {
            // Combat power is cut to a whole number, and reads "0" when no pet is shown.
            m_CombatForce.text = curPetData != null ? ((long)GoodsManager.GetEquipZhanLi(curPetData)).ToString() : "0";
        }
    }

    public void ShowHideModel(bool show)
    {
        if (m_Model != null)
        {
            m_Model.SetActive(show);
        }
    }

    /// <summary>
    /// Puts the window back on its common position.
    /// </summary>
    public void GetCommonPos()
    {
        if (aTmUIPanel != null)
        {
            aTmUIPanel.transform.localPosition = Vector3.zero;
        }
    }
}
