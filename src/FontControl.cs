/*
 * Fills the glyph textures of three fonts with fixed digit sets and one localized string at set
 * sizes, and removes a cached label once the first frame has rendered.
 */
using UnityEngine;
using System.Collections;

public class FontControl : TTMonoBehaviour
{
    public Font droidFont;
    public Font simheiFont;
    public Font tmFont;
    public UILabel cacheLabel;

    private IEnumerator Start()
    {
        // The label is destroyed only after the first frame has finished rendering.
        yield return new WaitForEndOfFrame();
        Object.Destroy(cacheLabel.gameObject);
    }

    public void CacheFont()
    {
        droidFont.RequestCharactersInTexture("1234567890:", 17, FontStyle.Normal);
        simheiFont.RequestCharactersInTexture("-+1234567890", 36, FontStyle.Normal);
        tmFont.RequestCharactersInTexture(Localization.Get("STR_JINGYANJINBI1774"), 16, FontStyle.Normal);
    }
}
