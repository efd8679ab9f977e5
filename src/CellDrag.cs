using UnityEngine;

/// <summary>
/// The dragged copy of a war soul piece: the piece it carries.
/// </summary>
public class CellDrag : MonoBehaviour
{
    public int ZhanHunID;
}
