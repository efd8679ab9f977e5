using UnityEngine;

/// <summary>
/// A skill scheme's slots, in slot order.
/// </summary>
public class SkillContainer : MonoBehaviour
{
    public SkillCell[] cellList = new SkillCell[0];

    void Awake()
    {
        if (cellList.Length == 0)
        {
            cellList = GetComponentsInChildren<SkillCell>(true);
            for (int i = 0; i < cellList.Length; i++)
            {
                cellList[i].idx = i;
            }
        }
    }
}
