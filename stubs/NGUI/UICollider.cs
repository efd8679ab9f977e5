// Stands in for the UI widget library: a collider sized to the widgets under it (the game only holds the type).
using UnityEngine;

public class UICollider : MonoBehaviour
{
}
