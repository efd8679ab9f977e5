/*
 * Shows a confirmation window for deleting a role: a warning that names the role, a random
 * four-character code and an input field. The buttons do not check the input themselves. OK and
 * Cancel only raise ItemEventHandler with ID 0 or 1, so comparing mInput with mYanZhengMa is left
 * to the handler. InitWarningTip may be called before or after loading: the name is kept in
 * m_RoleName and applied again when OnUILoadFinish runs.
 */
using AldaRix.GameEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using UnityEngine;

/// <summary>
/// Confirms a role deletion: the player types the code shown in mYanZhengMa into mInput. OK
/// raises ItemEventHandler with ID 0, Cancel with ID 1.
/// </summary>
public class DeleteRoleUIPartLogic : SelroRel
{
    private const string n_Input = "Input";
    private const string n_YanZhengMa = "YanZhengMa";
    private const string n_WarningTip = "WarningTip";
    private const string n_BtnOK = "BtnOK";
    private const string n_BtnCancel = "BtnCancel";
    private const string CodeChars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

    public RoleInfo m_RoleInfo;
    public DPSelectedItemEventHandler ItemEventHandler;
    public UIInput mInput;
    public UILabel mYanZhengMa;

    private UILabel m_WarningTip;
    private string m_WarningFormat;
    private string m_RoleName = string.Empty;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_DeleteRoleUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        m_bIsFullScreenUI = false;
        base.Open();
        LoadUIByPath(UIConst.UI_DELETEROLE_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        mInput = GetUIInput(n_Input);
        mYanZhengMa = GetLabel(n_YanZhengMa);
        m_WarningTip = GetLabel(n_WarningTip);
        // The label's text as loaded is used as the format, with any {0} replaced by the role
        // name. It is read once, so later calls format the loaded text and not the previous
        // result.
        m_WarningFormat = m_WarningTip != null ? m_WarningTip.text : null;
        // GetTMButton results are used without null checks, so both buttons must exist in the
        // loaded layout.
        GetTMButton(n_BtnOK).MouseLeftButtonUp = s => RaiseItemEvent(0);
        GetTMButton(n_BtnCancel).MouseLeftButtonUp = s => RaiseItemEvent(1);
        // Applies a name given before the layout loaded; if none was given, m_RoleName is still
        // empty.
        InitWarningTip(m_RoleName);
    }

    /// <summary>
    /// Names the role in the warning and shows a new code to type.
    /// </summary>
    public void InitWarningTip(string roleName)
    {
        m_RoleName = roleName;
        // Before loading the labels are null, so only the name is stored.
        if (m_WarningTip != null && m_WarningFormat != null)
        {
            m_WarningTip.text = string.Format(m_WarningFormat, roleName);
        }
        if (mYanZhengMa != null)
        {
            char[] code = new char[4];
            for (int i = 0; i < code.Length; i++)
            {
                // Random.Range with int arguments excludes the maximum, so indexes run from 0 to
                // 31. Four picks give 32^4 = 1,048,576 possible codes.
                code[i] = CodeChars[Random.Range(0, CodeChars.Length)];
            }
            mYanZhengMa.text = new string(code);
        }
        if (mInput != null)
        {
            // Clears any earlier entry, so the new code has to be typed again.
            mInput.value = string.Empty;
        }
    }

    private void RaiseItemEvent(int id)
    {
        // With no handler attached, both buttons do nothing.
        if (ItemEventHandler != null)
        {
            ItemEventHandler(this, new DPSelectedItemEventArgs() { ID = id });
        }
    }
}
