using UnityEngine;

/// <summary>
/// A part of a window that is shown or hidden as a whole.
/// </summary>
public class GChildWindow : MonoBehaviour
{
    public bool Visibility
    {
        get
        {
            return gameObject.activeSelf;
        }
        set
        {
            gameObject.SetActive(value);
        }
    }
}
