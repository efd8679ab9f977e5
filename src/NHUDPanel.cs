/*
 * Shared rendering state for HUD labels and sprites beneath this panel. It caches one material
 * copy per font and one per atlas, so every child using the same font or atlas shares a material.
 * ManualUpdate places all sprite materials, then all font materials, in the render queue relative
 * to the NGUI UIPanels by depth. It also keeps a list of registered labels so it can forward font
 * texture rebuild events to them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class NHUDPanel : ManualUpdateBehaviour
{
    /// <summary>
    /// Compared against each UIPanel.depth in ManualUpdate to choose the render queue.
    /// </summary>
    public int depth = 0;

    private bool mFontCallbackRegistered = false;

    private Dictionary<Font, Material> mFontMaterials = new Dictionary<Font, Material>();
    private Dictionary<UIAtlas, Material> mSpriteMaterials = new Dictionary<UIAtlas, Material>();

    private List<NHUDLabel> mLabels = new List<NHUDLabel>();
    private List<NHUDSprite> mSprites = new List<NHUDSprite>();

    public Material GetFontMaterial(UnityEngine.Font font)
    {
        if (null == font) 
            return null;

        // Subscribes once, on the first font request; OnDestroy checks the same flag before
        // unsubscribing.
        if (!mFontCallbackRegistered)
        {
            mFontCallbackRegistered = true;
            Font.textureRebuilt += OnFontTextureRebuilt;
        }

        Material mat;
        if (mFontMaterials.TryGetValue(font, out mat))
            return mat;

        // Works on a copy with the "Unlit/Text" shader, so the renderQueue changes in ManualUpdate
        // never touch the font's own material.
        mat = new Material(font.material);
        mat.shader = Shader.Find("Unlit/Text");

        mFontMaterials[font] = mat;
        return mat;
    }
    public Material GetSpriteMaterial(UIAtlas atlas)
    {
        if (null == atlas) 
            return null;

        Material mat;

        if (mSpriteMaterials.TryGetValue(atlas, out mat))
            return mat;

        // Copied for the same reason: the queue set in ManualUpdate then does not change the atlas
        // material.
        mat = new Material(atlas.spriteMaterial);

        mSpriteMaterials[atlas] = mat;
        return mat;
    }
    public void AddLabel(NHUDLabel label)
    {
        if (label && !mLabels.Contains(label))
        {
            mLabels.Add(label);
        }
    }
    public void RemoveLabel(NHUDLabel label)
    {
        mLabels.Remove(label);
    }
    public override void ManualUpdate()
    {
        // Kept at 3000 when no UIPanel has a depth at or below this panel's depth.
        int queue = 3000;
        UIPanel uiPanel;
        // Walks from the end of UIPanel.list and stops at the first match, so the result comes
        // from the highest index that matches. Below the last panel the queue is its starting queue
        // plus its draw calls plus 3. Otherwise it is the next panel's starting queue minus 2. For
        // example, a next panel starting at 3010 gives sprites 3008 and text 3009.
        for (int i = UIPanel.list.Count - 1; i >= 0; i--)
        {
            uiPanel = UIPanel.list[i];
            if (uiPanel.depth <= this.depth)
            {
                if (i == UIPanel.list.Count - 1)
                {
                    queue = uiPanel.startingRenderQueue + uiPanel.drawCalls.Count + 3;
                }
                else
                {
                    queue = UIPanel.list[i + 1].startingRenderQueue - 2;
                }
                break;
            }
        }

        var itor = mSpriteMaterials.GetEnumerator();
        while(itor.MoveNext())
        {
            itor.Current.Value.renderQueue = queue;
        }
        // Text gets one queue above sprites, so labels draw after the sprites under the same
        // panel.
        queue++;

        var itorfont = mFontMaterials.GetEnumerator();
        while (itorfont.MoveNext())
        {
            itorfont.Current.Value.renderQueue = queue;
        }
    }

    /// <summary>
    /// Font.textureRebuilt is a static event that fires for every font, so only labels using the
    /// given font are told to rebuild.
    /// </summary>
    private void OnFontTextureRebuilt(Font font)
    {
        for (int i = 0; i < mLabels.Count; ++i)
        {
            if (mLabels[i].dynamicFont == font)
            {
                mLabels[i].OnFontTextureRebuilt();
            }
        }
    }

    /// <summary>
    /// The static event holds a delegate to this panel, so it must be removed when the panel is
    /// destroyed.
    /// </summary>
    private void OnDestroy()
    {
        if (mFontCallbackRegistered)
            Font.textureRebuilt -= OnFontTextureRebuilt;
    }
}
