/*
 * Unity component that displays textures through the UITexture found on the same GameObject in
 * Awake. The bitmapData setter shows a BitmapData's texture and scales the transform to the
 * texture's pixel size. target assigns a texture directly, and Size reports the current texture's
 * dimensions.
 */
using UnityEngine;
using System;
using AldaRix.GameEngine.Utilities;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.Drawing;

public class Bitmap :MonoBehaviour,IAsyncLoad
{
    /// <summary>
    /// Hidden from the Inspector and filled in Awake from the same GameObject.
    /// </summary>
    [HideInInspector]
    public UITexture uiTexture;

    public AldaRix.GameEngine.BitmapData bitmapData
    {
        set
        {
            // A texture is applied only when both the value and uiTexture exist. A null value
            // clears the texture, and nothing happens without a uiTexture.
            if (value != null && uiTexture != null)
            {
                uiTexture.mainTexture = value.TextureData;
                if (uiTexture.mainTexture != null)
                {
                    // Scales the object to the texture's pixel size with z set to 0; a 256×128
                    // texture gives scale (256, 128, 0).
                    this.gameObject.transform.localScale = new Vector3(uiTexture.mainTexture.width, uiTexture.mainTexture.height, 0);
                }
            }else if (uiTexture != null)
            {
                uiTexture.mainTexture = null;
            }
        }
    }

    protected virtual void Awake()
    {
        uiTexture = this.gameObject.GetComponent<UITexture>();
    }
    public UnityEngine.Object target
    {
        set
        {
            // A value that is not a Texture becomes null. Unlike bitmapData, this setter does not
            // resize the transform.
            uiTexture.mainTexture = value as Texture;
        }
    }

    public Vector2 Size
    { 
        get 
        {
            // Returns Vector2.zero when there is no UITexture or no texture assigned.
            if (uiTexture != null && uiTexture.mainTexture != null)
            {
                return new Vector2(uiTexture.mainTexture.width, uiTexture.mainTexture.height);
            }
            return Vector2.zero;
        }
    }
}
