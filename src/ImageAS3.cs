/*
 * Wraps the UITexture on the same game object and forwards size and grayscale to it. The texture
 * is found on first use and cached, and Awake adds one if the object has none. Without a texture,
 * the getters return 0 or false and the setters do nothing.
 */
using UnityEngine;

/// <summary>
/// A picture shown through the UITexture on the same object.
/// </summary>
public class ImageAS3 : MonoBehaviour
{
    public FilterMode filter = FilterMode.Bilinear;

    public TextureWrapMode wrapMode = TextureWrapMode.Clamp;

    private UITexture m_Texture;

    public UITexture Texture
    {
        get
        {
            // A missing component is looked up again on each access until one exists, because only
            // a non-null result stays cached.
            if (m_Texture == null)
            {
                m_Texture = GetComponent<UITexture>();
            }
            return m_Texture;
        }
    }

    public int Width
    {
        get
        {
            return Texture != null ? Texture.width : 0;
        }
        set
        {
            if (Texture != null)
            {
                Texture.width = value;
            }
        }
    }

    public int Height
    {
        get
        {
            return Texture != null ? Texture.height : 0;
        }
        set
        {
            if (Texture != null)
            {
                Texture.height = value;
            }
        }
    }

    public bool ToGrayBitmap
    {
        get
        {
            return Texture != null && Texture.GrayScale;
        }
        set
        {
            if (Texture != null)
            {
                Texture.GrayScale = value;
            }
        }
    }

    protected virtual void Awake()
    {
        if (Texture == null)
        {
            // Writing the cache directly here means later reads skip GetComponent, and the
            // property getters never see a missing texture after Awake.
            m_Texture = gameObject.AddComponent<UITexture>();
        }
    }
}
