/*
 * A full-screen shop window for the fight team: opening it closes any open instance and loads the
 * layout, it resolves no widgets, and a failed load simply closes it.
 */
using UnityEngine;
using AldaRix.UIEngine;
using Server.Tools;

public class FightTeamShopLogic : SelroRel
{
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FightTeamShop;
    }
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
    
            Close();           
        }
        base.Open();
        LoadUIByPath(UIConst.UI_FightTeamShop_PATH);

        OpenForm();
    }
    protected override void OnUILoadFinish(bool bSuccess)
    { 
    
    
    }
   public override void Close()
   {
       base.Close();
   }
    protected override void InitializeComponent(bool bSuccess)
    { 
    if(!bSuccess)
        {
            Close();
            return;
        }
    
    }
}
