/*
 * Full-screen host window for the HuiGuiZhuanShuActivity tab group of FuLiBaseLogic. It loads its
 * prefab, plays an opening sound, and supplies tab captions from the activity tab data.
 */
using UnityEngine;
using AldaRix.UIEngine;
using Server.Data;
using AldaRix.GameEngine;
using RalroTia;
using AldaRix.GameEngine.Logic;

public class HuiGuiZhuanShuActivityMainUILogic : FuLiBaseLogic
{

    public override  AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_HuiGuiZhuanShuActivityMain;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {

        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;

    }

    /// <summary>
    /// Open
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }

        base.Open();
        LoadUIByPath(UIConst.UI_HuiGuiZhuanShuActivityMainUI);

        OpenForm();


        // The sound plays after OpenForm, so it plays even when the window was closed and
        // reopened.
        RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenWelfare", 1, 0, false);
    }
    protected override void InitializeComponent(bool bSuccess)
    {

        base.InitializeComponent(bSuccess);

    }

    protected override void OnUILoadFinish(bool bSuccess)
    {

        base.OnUILoadFinish(bSuccess);

    }

 

 

    /// <summary>
    /// Close
    /// </summary>
    public override void Close()
    {
        base.Close();

    }

    public override FuLiTabVO.TYPE_FULITAB ActivityGroup()
    {
        return FuLiTabVO.TYPE_FULITAB.HuiGuiZhuanShuActivity;
    }

    public override string GetUINameByIndex(int actId)
    {
        string uiName = string.Empty;
        MActivityTabItem tabItem = ActivityTabData.GetDataByID(actId);
        if (tabItem != null)
        {
            // Escaped \n sequences in the stored name become real line breaks; an activity id with
            // no tab item yields an empty caption.
            uiName = tabItem.Name.Replace("\\n", "\n");
        }
        return uiName;
    }

    /// <summary>
    /// Left empty, so this window sets up no button types here.
    /// </summary>
    public override void InitBtnType()
    {
    }
    public override void InitBtnActivityType()
    {
        base.InitBtnActivityType();
    }
}
