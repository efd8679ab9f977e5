/*
 * Fills one reward row: Init finds the desLabel child under the given row object and writes the
 * supplied text.
 */
using UnityEngine;
using AldaRix.UIEngine;

public class WeddingPartyUIHaoHuaRewardItem
{
    protected const string n_desLabel = "desLabel";

    protected UILabel m_desLabel;

    public void Init(GameObject parentObj,string desStr)
    {
        m_desLabel = AldaRix.GameEngine.Logic.Global.GetLabel(parentObj, n_desLabel);

        m_desLabel.text = desStr;
    }
}
