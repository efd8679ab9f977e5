/*
 * Binds the inherited MoBaiLogic behaviour to the E_UIWindows_MobaiZuiQiangZhanLi window type,
 * with nothing else overridden.
 */
using UnityEngine;
using Server.Data;


public class MoBaiPKZhiWangLogic : MoBaiLogic
{
    public MoBaiPKZhiWangLogic()
        :base()
    {
    }

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_MobaiZuiQiangZhanLi;
    }
}
