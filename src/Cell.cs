using UnityEngine;

/// <summary>
/// One cell of a CellContainer grid; a placed shape is put at its local position.
/// </summary>
public class Cell : MonoBehaviour
{
}
