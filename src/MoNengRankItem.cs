/*
 * Fills one ranking row. Init stores the entry and its rank, then writes the rank, the name and
 * DamagePoint as a percentage, using one colour for ranks 3 and below and another for the rest.
 * Reset destroys the row's object.
 */
using UnityEngine;

public class MoNengRankItem : MonoBehaviour
{
    public UILabel m_id;

    public UILabel m_roleName;

    public UILabel m_attack;

    public UILabel m_attackRate;

    private AngelTempleRankMini data;

    private int id;

    private void RefreshUI()
    {
        if (id <= 3)
        {
            m_id.text = "[E1D4A9FF]" + id.ToString() + "[-]";
            m_roleName.text = "[E1D4A9FF]" + data.RoleName + "[-]";
            // DamagePoint is scaled by 100 for display, so 0.25 shows as 25%.
            m_attackRate.text = "[E1D4A9FF]" + data.DamagePoint * 100 + "%[-]";
        }
        else
        {
            m_id.text = "[677880FF]" + id.ToString() + "[-]";
            m_roleName.text = "[677880FF]" + data.RoleName + "[-]";
            m_attackRate.text = "[677880FF]" + data.DamagePoint * 100 + "%[-]";
        }
    }

    public void Init(AngelTempleRankMini itemData, int level)
    {
        data = itemData;
        id = level;
        this.RefreshUI();
    }

    public void Reset()
    {
        data = null;
        Destroy(this.gameObject);
    }
}
