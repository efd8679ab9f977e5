using UnityEngine;

/// <summary>
/// A tab header of the area map's lists: opening or closing it slides the tabs below it by the
/// height of its list.
/// </summary>
public class AreaMoveItem : MonoBehaviour
{
    /// <summary>
    /// The tab headers below this one, moved with it.
    /// </summary>
    public GameObject[] belowItems;

    public float moveDistance = 0f;

    public float duration = 0.2f;

    /// <summary>
    /// -1 opens the list and moves the tabs below down; 1 closes it and moves them back up.
    /// </summary>
    public void OnClickItem(int dir)
    {
        if (belowItems == null)
        {
            return;
        }
        for (int i = 0; i < belowItems.Length; i++)
        {
            GameObject item = belowItems[i];
            if (item == null)
            {
                continue;
            }
            Vector3 pos = item.transform.localPosition;
            TweenPosition.Begin(item, duration, new Vector3(pos.x, pos.y + dir * moveDistance, pos.z));
        }
    }
}
