using UnityEngine;

/// <summary>
/// A picture named by URL ("NetImages/GameRes/...").
/// </summary>
public class ShowNetImage : URLNetImage
{
    /// <summary>
    /// While set, the image shows its own URL again each time it is enabled.
    /// </summary>
    public bool OverrideTexture;

    private string m_URL;

    public string URL
    {
        get
        {
            return m_URL;
        }
        set
        {
            m_URL = value;
            if (string.IsNullOrEmpty(value))
            {
                ReleaseImage(false);
                return;
            }
            ShowImage(value);
        }
    }

    /// <summary>
    /// The URL last given to this image.
    /// </summary>
    public string ImageURL
    {
        get
        {
            return m_URL;
        }
    }

    /// <summary>
    /// Download-failure handler: shows the unknown-goods picture in place of the missing one.
    /// </summary>
    public void ShowDownloadedErrImage(object obj)
    {
        ImageDownloadedErr = null;
        URL = "NetImages/GameRes/MU2Images/Goods/-1.png";
    }

    void OnEnable()
    {
        if (OverrideTexture && !string.IsNullOrEmpty(m_URL))
        {
            ForceShow();
        }
    }

    /// <summary>
    /// Loads the URL again even when it is the one already shown.
    /// </summary>
    public void ForceShow()
    {
        ReleaseImage(false);
        ShowImage(m_URL);
    }

    /// <summary>
    /// Takes the picture off the widget; forgetUrl also drops the URL.
    /// </summary>
    public void ReleaseImage(bool forgetUrl = true)
    {
        if (Texture != null)
        {
            Texture.mainTexture = null;
        }
        if (forgetUrl)
        {
            m_URL = null;
        }
    }

    /// <summary>
    /// Destroys the shown texture at once. The shared cache is dropped with it so that no
    /// image is handed the destroyed texture.
    /// </summary>
    public void DestroyImmediateTexture()
    {
        if (Texture == null || Texture.mainTexture == null)
        {
            return;
        }
        UnityEngine.Texture tex = Texture.mainTexture;
        Texture.mainTexture = null;
        m_URL = null;
        DestroyAllNetCacheTexture();
        DestroyImmediate(tex);
    }
}
