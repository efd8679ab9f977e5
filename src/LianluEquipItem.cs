using UnityEngine;

/// <summary>
/// One row of the inheritance (ChuanCheng) equipment list: the goods icon under parenTrans, the
/// name, the refined tag, the put-in button and the selection background.
/// </summary>
public class LianluEquipItem : MonoBehaviour
{
    public GoodsIcon EquipIcon;
    public Transform parenTrans;
    public TextBlock TxtEquipName;
    public GameObject mJingLianTag;
    public TMButton m_fangruBtn;
    public UISprite SelectBak;
}
