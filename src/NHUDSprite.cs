/*
 * Draws one atlas sprite as a textured quad centred on its transform. Quad meshes come from a
 * static pool: OnEnable takes one and OnDisable returns it. Setters raise mChanged, and atlas or
 * name changes also raise mUpdateSprite. ManualUpdate finds the parent NHUDPanel, takes the atlas
 * material from it, and on a change looks up the sprite data and rewrites the four vertices and
 * UVs. The renderer starts disabled and is enabled only once the atlas, sprite and texture are all
 * present.
 */
using UnityEngine;

using System.Collections.Generic;


public class NHUDSprite : ManualUpdateBehaviour
{
    [HideInInspector, SerializeField]
    private UIAtlas mAtlas;

    [HideInInspector, SerializeField]
    private string mSpriteName;

    [HideInInspector, SerializeField]
    private int mWidth;

    [HideInInspector, SerializeField]
    private int mHeight;

    private Transform mCachedTransform;
    private MeshRenderer mMeshRenderer;

    private MeshFilter mMeshFilter;
    
    private Mesh mMesh;

    private UISpriteData mSpriteData;
    private NHUDPanel mPanel;

    private bool mChanged;
    private bool mUpdateSprite;

    /// <summary>
    /// Reused buffers that are assigned to the mesh on each change.
    /// </summary>
    private Vector3[] mVerts = new Vector3[4];
    private Vector2[] mUVs = new Vector2[4];

    /// <summary>
    /// Two triangles over vertices ordered bottom-left, bottom-right, top-left, top-right, matching
    /// the layout written in ManualUpdate.
    /// </summary>
    static int[] quadIndices = new int[] {
         0, 2, 1,
         1, 2, 3,
    };
    /// <summary>
    /// Pool of released quad meshes, reused last-in first-out.
    /// </summary>
    static List<Mesh> cachedQuadMesh = new List<Mesh>();

    /// <summary>
    /// A pooled mesh still holds the previous sprite's geometry; OnEnable raises mChanged so
    /// ManualUpdate overwrites it. A new mesh starts as a 2x2 placeholder quad.
    /// </summary>
    static Mesh GetQuadMesh()
    {
        Mesh ret;
        if (cachedQuadMesh.Count > 0)
        {
            ret = cachedQuadMesh[cachedQuadMesh.Count - 1];
            cachedQuadMesh.RemoveAt(cachedQuadMesh.Count - 1);

            return ret;
        }

        ret = new Mesh();
        ret.name = "HUDSpriteMesh";

        Vector3[] verts = new Vector3[] {
            new Vector3(-1,1,0),
            new Vector3(1,1,0),
            new Vector3(-1,-1,0),
            new Vector3(1,-1,0),
        };

        Vector2[] uvs = new Vector2[] {
            new Vector2(0,0),
            new Vector2(1,0),
            new Vector2(0,1),
            new Vector2(1,1),
        };
        ret.vertices = verts;
        ret.uv = uvs;
        ret.SetIndices(quadIndices, MeshTopology.Triangles, 0);
        return ret;
    }
    /// <summary>
    /// The mesh is kept for reuse rather than destroyed.
    /// </summary>
    static void ReleaseMesh(Mesh m)
    {
        cachedQuadMesh.Add(m);
    }
    public UIAtlas atlas
    {
        get
        {
            return mAtlas;
        }
        set
        {
            if (value == mAtlas)
                return;

            mAtlas = value;
            mChanged = true;
            mUpdateSprite = true;

            if (mPanel)
            {
                // If a panel is known, the material is swapped at once; otherwise ManualUpdate
                // assigns it when it finds the panel.
                mMeshRenderer.sharedMaterial = mPanel.GetSpriteMaterial(mAtlas);
            }
        }
    }

    public string spriteName
    {
        get
        {
            return mSpriteName;
        }
        set
        {
            if (value == mSpriteName)
                return;

            this.mSpriteName = value;
            this.mChanged = true; 
            this.mUpdateSprite = true;
        }
    }

    /// <summary>
    /// Quad size in local units; ManualUpdate halves it with a shift.
    /// </summary>
    public int width
    {
        get
        {
            return mWidth;
        }
        set
        {
            if (mWidth == value)
                return;

            mWidth = value;
            mChanged = true;
        }
    }

    public int height
    {
        get
        {
            return mHeight;
        }
        set
        {
            if (mHeight == value)
                return;

            mHeight = value;
            mChanged = true;
        }
    }

    public Texture mainTexture
    {
        get
        {
            // Null when the atlas or its material is missing.
            return (mAtlas && mAtlas.spriteMaterial) ? mAtlas.spriteMaterial.mainTexture : null;
        }
    }

    public UISpriteData spriteData
    {
        get
        {
            return this.mSpriteData;
        }
    }
    public Transform cachedTransform
    {
        get
        {
            return this.mCachedTransform;
        }
    }

    private void Awake()
    {
        mCachedTransform = base.transform;
        mMeshRenderer = U3DExt.SafeGetComponent<MeshRenderer>(this.gameObject);
        mMeshFilter = U3DExt.SafeGetComponent<MeshFilter>(this.gameObject);

        // Stays hidden until ManualUpdate has validated the atlas, sprite and texture.
        this.mMeshRenderer.enabled = false;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // mMesh is null after OnDisable, so re-enabling takes a mesh from the pool again.
        if (!mMesh)
        {
            mMesh = GetQuadMesh();
            mMeshFilter.sharedMesh = mMesh;
        }

        if (this.mPanel)
        {
            this.mMeshRenderer.sharedMaterial = mPanel.GetSpriteMaterial(mAtlas);
        }

        // Forces a new lookup and rewrite, because the pooled mesh may hold another sprite's data.
        this.mUpdateSprite = true;
        this.mChanged = true;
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

        // The lookup repeats on every call until a panel is found.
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

            // mChanged is cleared first, so a missing atlas, sprite or texture keeps the quad
            // hidden until some property changes again.
            if (!mAtlas)
            {
                mMeshRenderer.enabled = false;

                return;
            }

            // The lookup runs only after an atlas or name change; size changes reuse mSpriteData.
            if (this.mUpdateSprite)
            {
                mSpriteData = mAtlas.GetSprite(mSpriteName);
                this.mUpdateSprite = false;
            }

            if (null == mSpriteData || !mAtlas.texture)
            {
                mMeshRenderer.enabled = false;

                return;
            }

            mMeshRenderer.enabled = true;
            
            // Unary minus binds before the shift, giving (-w)>>1, which rounds down. For example,
            // width 4 spans -2..2, while width 5 spans -3..2.
            mVerts[0] = new Vector3(-mWidth >> 1, -mHeight >> 1, 0);
            mVerts[1] = new Vector3(mWidth >> 1, -mHeight >> 1, 0);
            mVerts[2] = new Vector3(-mWidth >> 1, mHeight >> 1, 0);
            mVerts[3] = new Vector3(mWidth >> 1, mHeight >> 1, 0);

            // Converts the sprite's pixel rectangle in the atlas into texture coordinates using
            // the atlas texture size.
            Rect rect = new Rect((float)mSpriteData.x, (float)mSpriteData.y, (float)mSpriteData.width, (float)mSpriteData.height);
            rect = NGUIMath.ConvertToTexCoords(rect, mAtlas.texture.width, mAtlas.texture.height);

            // UV order follows the vertex order above, so each corner samples the matching corner
            // of the rectangle.
            mUVs[0] = new Vector2(rect.xMin, rect.yMin);
            mUVs[1] = new Vector2(rect.xMax, rect.yMin);
            mUVs[2] = new Vector2(rect.xMin, rect.yMax);
            mUVs[3] = new Vector2(rect.xMax, rect.yMax);

            mMesh.vertices = mVerts;
            mMesh.uv = mUVs;
        }
    }

    /// <summary>
    /// Goes through the setters, so mChanged is raised only for a size that differs.
    /// </summary>
    public void SetDimensions(int x, int y)
    {
        width = x;
        height = y;
    }

    /// <summary>
    /// Uses the cached mSpriteData, which stays null until ManualUpdate has looked it up. Odd sizes
    /// are rounded up to even, so 13x20 becomes 14x20 and the halving in ManualUpdate is exact.
    /// </summary>
    public void MakePixelPerfect()
    {
        if (null == mSpriteData)
            return;

        int x = this.mSpriteData.width;
        int y = this.mSpriteData.height;

        if ((x & 1) == 1) ++x;
        if ((y & 1) == 1) ++y;

        width = x;
        height = y;
    }

    /// <summary>
    /// With a null parent the object stays at the root on the default layer; Awake has already run,
    /// so cachedTransform is set.
    /// </summary>
    public static NHUDSprite AddChild(Transform parent)
    {
        var go = new GameObject("NHUDSprite");

        if (parent)
        {
            go.layer = parent.gameObject.layer;
        }

        var sprite = go.AddComponent<NHUDSprite>();

        sprite.cachedTransform.parent = parent;
        sprite.cachedTransform.localScale = Vector3.one;

        return sprite;
    }
}
