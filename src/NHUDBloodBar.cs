/*
 * Draws a health bar as one 8-vertex mesh of two quads from an NGUI atlas. A foreground quad
 * covers the left fillAmount share of the foreground sprite's width, and a background quad covers
 * the rest. The setters only raise mChanged and mUpdateSprite. ManualUpdate finds the parent
 * NHUDPanel lazily, looks up the sprite data after a name or atlas change, and rewrites vertices
 * and UVs. Meshes come from a static pool, taken in OnEnable and returned in OnDisable.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class NHUDBloodBar : ManualUpdateBehaviour
{
    [HideInInspector][SerializeField] UIAtlas mAtlas;

    [HideInInspector][SerializeField] string mForegroundSprite;

    [HideInInspector][SerializeField] string mBackgroundSprite;

    Transform mCachedTransform;

    MeshRenderer mMeshRenderer;

    MeshFilter mMeshFilter;

    Mesh mMesh;

    UISpriteData mForegroundSpriteData;

    UISpriteData mBackgroundSpriteData;

    NHUDPanel mPanel;

    bool mChanged;

    bool mUpdateSprite;

    [HideInInspector][SerializeField] float mFillAmount = 1.0f;


    /// <summary>
    /// Reused on every rebuild. Entries 0-3 form the background quad and 4-7 the foreground quad.
    /// </summary>
    Vector3[] mVerts = new Vector3[8];

    Vector2[] mUVs = new Vector2[8];

    /// <summary>
    /// Two triangles per quad: 0,2,1 and 1,2,3, and the same pattern offset by 4.
    /// </summary>
    static int[] MeshIndices = new int[] { 0, 2, 1, 1, 2, 3, 4, 6, 5, 5, 6, 7 };

    /// <summary>
    /// One pool for all bars. GetBarMesh takes from the end and creates a new mesh, with indices
    /// set, only when the pool is empty.
    /// </summary>
    static List<Mesh> CachedBarMesh = new List<Mesh>();

    static Mesh GetBarMesh()
    {
        if (CachedBarMesh.Count > 0)
        {
            Mesh m = CachedBarMesh[CachedBarMesh.Count - 1];
            CachedBarMesh.RemoveAt(CachedBarMesh.Count - 1);
            return m;
        }

        Mesh result=new Mesh();
        result.name = "HUDBloodBarMesh";
        result.vertices = new Vector3[8];
        result.uv = new Vector2[8];
        result.SetIndices(MeshIndices, MeshTopology.Triangles, 0);

        return result;
    }

    static void ReleaseMesh(Mesh m)
    {
        // A pooled mesh keeps the last vertices it was given. OnEnable raises mChanged so its next
        // user overwrites them.
        CachedBarMesh.Add(m);
    }

    public static NHUDBloodBar AddChild(Transform parent)
    {
        GameObject go = new GameObject("NHUDBloodBar");
        if (parent) go.layer = parent.gameObject.layer;
        NHUDBloodBar widget = go.AddComponent<NHUDBloodBar>();
        // cachedTransform is already set here because Unity runs Awake inside AddComponent on an
        // active object.
        widget.cachedTransform.parent = parent;
        widget.cachedTransform.localScale = Vector3.one;
        return widget;
    }

    public UIAtlas atlas
    {
        get
        {
            return mAtlas;
        }
        set
        {
            // Assigning the same atlas does nothing. Otherwise the material is updated now if a
            // panel is known, or else in ManualUpdate once the panel is found.
            if (value == mAtlas) return;

            mAtlas = value;
            mChanged = true;
            mUpdateSprite = true;

            if (mPanel)
            {
                mMeshRenderer.sharedMaterial = mPanel.GetSpriteMaterial(mAtlas);
            }
        }
    }

    public string foregroundSpriteName
    {
        get
        {
            return mForegroundSprite;
        }
        set
        {
            if (value == mForegroundSprite) return;
            
            mForegroundSprite = value;
            mChanged = true;
            mUpdateSprite = true;
        }
    }

    public string backgroundSpriteName
    {
        get
        {
            return mBackgroundSprite;
        }
        set
        {
            if (value == mBackgroundSprite) return;
            
            mBackgroundSprite = value;
            mChanged = true;
            mUpdateSprite = true;
        }
    }

    public float fillAmount
    {
        get
        {
            return mFillAmount;
        }
        set
        {
            // For example, 1.3 is stored as 1 and -0.2 as 0. A value equal to the stored one after
            // clamping marks no change.
            float clampedValue = Mathf.Clamp01(value);
            if (mFillAmount == clampedValue) return;
            mFillAmount = clampedValue;
            mChanged = true;
        }
    }

    public Texture mainTexture
    {
        get
        {
            return (mAtlas != null && mAtlas.spriteMaterial != null) ? mAtlas.spriteMaterial.mainTexture : null;
        }
    }

    public Transform cachedTransform
    {
        get
        {
            return mCachedTransform;
        }
    }

    void Awake()
    {
        mCachedTransform = transform;
        mMeshRenderer = gameObject.SafeGetComponent<MeshRenderer>();
        mMeshFilter = gameObject.SafeGetComponent<MeshFilter>();
        
        // Stays hidden until a panel, atlas and both sprites are all resolved in
        // ManualUpdate.
        mMeshRenderer.enabled = false;
        
        // Overrides any serialized fill with full. OnEnable, which runs after Awake, raises the
        // change flags anyway.
        fillAmount = 1.0f;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        
        // A mesh is taken only when none is held. OnDisable returns it, so meshes circulate
        // through the pool across enable cycles.
        if(!mMesh)
        {
            mMesh = GetBarMesh();
            mMeshFilter.sharedMesh = mMesh;
        }

        if (mPanel)
        {
            mMeshRenderer.sharedMaterial = mPanel.GetSpriteMaterial(mAtlas);
        }

        // Forcing both flags makes ManualUpdate look up the sprites again and rewrite the pooled
        // mesh.
        mUpdateSprite = true;
        mChanged = true;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (mMesh)
        {
            ReleaseMesh(mMesh);
            mMesh = null;
        }
    }

    public override void ManualUpdate()
    {
        if (!mMeshRenderer) 
            return;

        // The panel is searched for on each call until found. Until then the bar is left
        // unchanged.
        if (!mPanel)
        {
            mPanel = NGUITools.FindInParents<NHUDPanel>(mCachedTransform);
            if (!mPanel) 
                return;

            mMeshRenderer.sharedMaterial = mPanel.GetSpriteMaterial(atlas);
        }

        if (mChanged)
        {
            mChanged = false;
            
            // mChanged was already cleared, so with no atlas the bar stays hidden until a setter
            // or Invaliad raises it again.
            if (!mAtlas) 
            {
                mMeshRenderer.enabled = false;
                return;
            }
            
            if(mUpdateSprite)
            {
                mForegroundSpriteData = mAtlas.GetSprite(mForegroundSprite);
                // The background sprite is checked with the foreground below; the bar stays hidden
                // unless both names resolve.
                mBackgroundSpriteData = mAtlas.GetSprite(mBackgroundSprite);
                mUpdateSprite = false;
            }

            // The atlas texture is needed too, because its size converts the pixel rects to UVs.
            if(mForegroundSpriteData==null ||
               mBackgroundSpriteData==null ||
               !mAtlas.texture)
            {
                mMeshRenderer.enabled = false;
                return;
            }

            mMeshRenderer.enabled = true;

            // Example: a 100x10 foreground at fill 0.3 gives xFactor 50, yFactor 5 and clip 30.
            // The foreground spans x -50..-20, the background -20..50, and both span y -5..5. An
            // odd width of 101 gives -50..51.
            int xFactor = mForegroundSpriteData.width >> 1;
            int yFactor = mForegroundSpriteData.height >> 1;

            // The cast truncates, so fill 0.305 of width 100 gives 30.
            int foregroundClipSize = (int)(mForegroundSpriteData.width * mFillAmount);

            mVerts[0] = new Vector3(foregroundClipSize - xFactor, -yFactor, 0.0f);
            mVerts[1] = new Vector3(mForegroundSpriteData.width - xFactor, -yFactor, 0.0f);
            mVerts[2] = new Vector3(foregroundClipSize - xFactor, mForegroundSpriteData.height - yFactor, 0.0f);
            mVerts[3] = new Vector3(mForegroundSpriteData.width - xFactor, mForegroundSpriteData.height - yFactor, 0.0f);

            mVerts[4] = new Vector3(-xFactor, -yFactor, 0.0f);
            mVerts[5] = new Vector3(foregroundClipSize - xFactor, -yFactor, 0.0f);
            mVerts[6] = new Vector3(-xFactor, mForegroundSpriteData.height - yFactor, 0.0f);
            mVerts[7] = new Vector3(foregroundClipSize - xFactor, mForegroundSpriteData.height - yFactor, 0.0f);

            // The foreground UVs cover only the first clip pixels of its sprite, so the visible
            // part is cropped, not squashed. The background UVs below map the whole background
            // sprite onto the remaining width.
            Rect uv = new Rect(mForegroundSpriteData.x, mForegroundSpriteData.y, foregroundClipSize, mForegroundSpriteData.height);
            uv = NGUIMath.ConvertToTexCoords(uv, mAtlas.texture.width, mAtlas.texture.height);

            mUVs[4] = new Vector2(uv.xMin, uv.yMin);
            mUVs[5] = new Vector2(uv.xMax, uv.yMin);
            mUVs[6] = new Vector2(uv.xMin, uv.yMax);
            mUVs[7] = new Vector2(uv.xMax, uv.yMax);

            uv = new Rect(mBackgroundSpriteData.x, mBackgroundSpriteData.y, mBackgroundSpriteData.width, mBackgroundSpriteData.height);
            uv = NGUIMath.ConvertToTexCoords(uv, mAtlas.texture.width, mAtlas.texture.height);

            mUVs[0] = new Vector2(uv.xMin, uv.yMin);
            mUVs[1] = new Vector2(uv.xMax, uv.yMin);
            mUVs[2] = new Vector2(uv.xMin, uv.yMax);
            mUVs[3] = new Vector2(uv.xMax, uv.yMax);

            mMesh.vertices = mVerts;
            mMesh.uv = mUVs;
        }
    }

    /// <summary>
    /// Lets a caller force the sprite lookup and mesh rebuild on the next ManualUpdate without
    /// changing any property.
    /// </summary>
    public void Invaliad()
    {
        mChanged = true;
        mUpdateSprite = true;
    }
}
