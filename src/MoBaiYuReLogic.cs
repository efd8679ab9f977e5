/*
 * Binds the shared MoBaiLogic behaviour to the E_UIWindows_MobaingYuRe window. A click reaches the
 * base handler only while ConfigSystemParam.IsMoBaiYuReOpen() is true; otherwise a localized hint
 * is shown.
 */
using UnityEngine;

public class MoBaiYuReLogic : MoBaiLogic
{
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_MobaingYuRe;
    }

    protected override void OnClickMoBai(GameObject go)
    {
        if (ConfigSystemParam.IsMoBaiYuReOpen())
        {
            base.OnClickMoBai(go);
        }
        else
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_HUODONGYIJIESHU521"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
    }
}
