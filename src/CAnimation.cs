using UnityEngine;

/// <summary>
/// An effect animation a goods icon holds (GoodIcon.TeXiao), drawn on the UISprite of its object.
/// </summary>
public class CAnimation : MonoBehaviour
{
    /// <summary>
    /// The sprite the animation is drawn on, or null while the object has none.
    /// </summary>
    public UISprite _Sprite
    {
        get { return GetComponent<UISprite>(); }
    }
}
