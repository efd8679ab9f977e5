/*
 * Binds the inherited MoBaiLogic behaviour to the E_UIWindow_KuaFuLuoLanChengZhuMoBai window type
 * and overrides nothing else.
 */
using UnityEngine;
using Server.Data;
using AldaRix.UIEngine;


public class MoBaiKuaFuLuoLanChengZhuLogic : MoBaiLogic
{
    public MoBaiKuaFuLuoLanChengZhuLogic():base(){}

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_KuaFuLuoLanChengZhuMoBai;
    }
}
