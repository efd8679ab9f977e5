/*
 * Binds the inherited MoBaiLogic behaviour to the E_UIWindows_MobaiLuoLanChengZhu window type and
 * overrides nothing else.
 */
using UnityEngine;
using Server.Data;
using AldaRix.UIEngine;


public class MoBaiLuoLanChengZhuLogic : MoBaiLogic
{
    public MoBaiLuoLanChengZhuLogic():base(){}

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_MobaiLuoLanChengZhu;
    }
}
