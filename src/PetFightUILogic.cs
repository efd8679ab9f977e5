using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

/// <summary>
/// The spirit (pet) main window: the shown pet, its model and combat power.
/// </summary>
public class PetFightUILogic : SelroRel
{
    public GoodsData curPetData;

    private GameObject m_Model;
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
        m_CombatForce = GetLabel("CombatForce");
        RefreshUI(true);
    }

    public void RefreshUI(bool resetShow)
    {
        if (resetShow || curPetData == null)
        {
            curPetData = Global.Data.equipPet != null && Global.Data.equipPet.Count > 0 ? Global.Data.equipPet[0] : null;
        }
        SetCurShow(curPetData);
    }

    public void SetCurShow(GoodsData petData)
    {
        curPetData = petData;
        RefreshCombatForce();
    }

    public void RefreshEquipPet()
    {
        RefreshUI(false);
    }

    public void RefreshCombatForce()
    {
        if (m_CombatForce != null)
        {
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
