using AldaRix.UIEngine;
using UnityEngine;

/// <summary>
/// The damage ranking of a team copy; g_ParUI is the personal ranking part.
/// </summary>
public class ZuduiFubenDamageBox : SelroRel
{
    public GameObject g_ParUI;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_ZuDuiDamageBox;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }

    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        m_bIsFullScreenUI = false;
        base.Open();
        LoadUIByPath(UIConst.UI_ZUDUIDAMAGEBOX_PATH);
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
        g_ParUI = GetGameObject("ParUI");
    }
}
