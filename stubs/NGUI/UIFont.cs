// Stands in for the UI widget library: a font for labels, bitmap or dynamic.
using UnityEngine;

public class UIFont : MonoBehaviour
{
    public Font dynamicFont;
}
