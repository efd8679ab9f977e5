using UnityEngine;
using Server.Data;
using TelneTro.Data.GuildConfig;
using AldaRix.UIEngine;
using Server.CmdPacket;


/// <summary>
/// Variant of MoBaiLogic that differs only in the window type it reports.
/// </summary>
public class MoBaiKuaFuLuoLanChengZhuLogic : MoBaiLogic
{
    public MoBaiKuaFuLuoLanChengZhuLogic():base(){}

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_KuaFuLuoLanChengZhuMoBai;
    }
}
