using System;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;

/// <summary>
/// Role creation: the player picks an occupation and a sex, types or draws a name, and sends
/// the creation to the game server. SetWindowType(0) comes from the role list and can go back
/// to it; 1 is the first role.
/// </summary>
public class CreateRoleUILogic : SelroRel
{
    private const int OccupationCount = 4;

    /// <summary>
    /// Whether names are checked by the name web service before creation; no such service is
    /// set up, so names go straight to the game server.
    /// </summary>
    public static bool IS_ENABLE_HTTP_SERVER = false;

    private UIInput m_NameInput;
    private TMButton m_BtnBack;
    private int m_Occupation;
    private int m_Sex;
    private int m_WindowType;
    private string m_PendingName;

    /// <summary>
    /// The address of the name web service. The project names none, so it is empty and
    /// ChangeNameUILogic sends a new name straight to the game server.
    /// </summary>
    public static string GetCreateRoleRequestURL()
    {
        return string.Empty;
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_CreateRoleUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_Parent;
    }

    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        m_bIsFullScreenUI = true;
        base.Open();
        LoadUIByPath(UIConst.UI_CREATEROLE_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        m_NameInput = GetUIInput("NameInput");
        m_BtnBack = GetTMButton("BtnBack");
        for (int i = 0; i < OccupationCount; i++)
        {
            int occupation = i;
            TMButton btn = GetTMButton("BtnOcc" + i);
            if (btn != null)
            {
                btn.MouseLeftButtonUp = s => m_Occupation = occupation;
            }
        }
        TMButton male = GetTMButton("BtnMale");
        if (male != null)
        {
            male.MouseLeftButtonUp = s => m_Sex = 0;
        }
        TMButton female = GetTMButton("BtnFemale");
        if (female != null)
        {
            female.MouseLeftButtonUp = s => m_Sex = 1;
        }
        TMButton random = GetTMButton("BtnRandom");
        if (random != null)
        {
            random.MouseLeftButtonUp = s => GameInstance.Game.GetRandomPreName(m_Sex);
        }
        TMButton create = GetTMButton("BtnCreate");
        if (create != null)
        {
            create.MouseLeftButtonUp = s => OnCreateClick();
        }
        if (m_BtnBack != null)
        {
            m_BtnBack.MouseLeftButtonUp = s => BackToRoleList();
        }
        SetWindowType(m_WindowType);
    }

    public void SetWindowType(int nType)
    {
        m_WindowType = nType;
        if (m_BtnBack != null)
        {
            m_BtnBack.gameObject.SetActive(nType == 0);
        }
    }

    public void SetRandomPreName(string name)
    {
        if (m_NameInput != null)
        {
            m_NameInput.value = name;
        }
    }

    private void OnCreateClick()
    {
        string name = m_NameInput != null ? Global.StringTrim(m_NameInput.value) : string.Empty;
        if (string.IsNullOrEmpty(name) || name.IndexOf(" ") != -1)
        {
            TMUITool.MessageBoxStyle1Copy(Localization.Get("STR_RoleManager_RoleNameError3"), null);
            return;
        }
        if (Global.IncludeReplaceFilterFileds(name))
        {
            TMUITool.MessageBoxStyle1Copy(Localization.Get("STR_RoleManager_RoleNameError4"), null);
            return;
        }
        m_PendingName = string.Format("{0}${1}", name, PlatSDKMgr.PlatName);
        runCreateRoleHander();
    }

    /// <summary>
    /// Sends the creation with the last checked name (again, when the server asks for it).
    /// </summary>
    public void runCreateRoleHander()
    {
        if (string.IsNullOrEmpty(m_PendingName))
        {
            return;
        }
        GameInstance.Game.CreateRole(m_Sex, m_Occupation, m_PendingName, Global.Data.GameServerID, string.Empty, m_Occupation);
    }

    /// <summary>
    /// Plays the scene that closes role creation, then calls onEnd.
    /// </summary>
    public void PlayEndCreateCG(EventHandler onEnd)
    {
        bSetVisible = false;
        if (onEnd != null)
        {
            onEnd(this, EventArgs.Empty);
        }
    }

    private void BackToRoleList()
    {
        SelectRoleUILogic roleSelector = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_SelectRoleUI) as SelectRoleUILogic;
        if (roleSelector != null)
        {
            roleSelector.bSetVisible = true;
        }
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_CreateRoleUI, false, false, true, true);
    }
}
