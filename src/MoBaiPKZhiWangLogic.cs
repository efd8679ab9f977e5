using UnityEngine;
using Server.CmdPacket;
using Server.Data;
using Utage;
using Assets.Scripts.Common.DataManager;
using GameConfig;
using TelneTro.Data.PKZhiWang;


/// <summary>
/// Variant of MoBaiLogic that differs only in the window type it reports.
/// </summary>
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
