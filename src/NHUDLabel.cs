/*
 * A text label that draws a string as a mesh on its own MeshFilter and MeshRenderer. Property
 * setters only store values and raise dirty flags: one for a full rebuild and two for colour-only
 * updates. On its first ManualUpdate that finds an NHUDPanel among the parents, the label
 * registers with that panel and takes the panel's material for its font. After that, ManualUpdate
 * either rebuilds the mesh through NHUDTextMesh or only recolours it. Disabling the label hands
 * its text mesh back through ReleaseTextMesh, and enabling it forces a fresh build.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NHUDLabel : ManualUpdateBehaviour
{
    /// <summary>
    /// Passed to NHUDTextMesh on rebuild; while it is Normal, changing effectColor raises no flag.
    /// </summary>
    public enum EffectStyle
    {
        Normal,
        Shadow,
        Outline4
    }

    [HideInInspector, SerializeField]
    private UnityEngine.Font mDynamicFont;

    [HideInInspector, SerializeField]
    private string mText;

    [HideInInspector, SerializeField]
    private int mFontSize = 16;

    [HideInInspector, SerializeField]
    private Color32 mFontColor = new Color32(255, 255, 255, 255);

    [HideInInspector, SerializeField]
    private Color32 mEffectColor = Color.black;

    [HideInInspector, SerializeField]
    private Color32 mGradientTop = Color.white;

    [HideInInspector, SerializeField]
    private Color32 mGradientBottom = new Color32(180, 180, 180, 255);

    [HideInInspector, SerializeField]
    private NHUDLabel.EffectStyle mEffectStyle;

    [HideInInspector, SerializeField]
    private Vector2 mEffectDistance = new Vector2(1f, 1f);

    [HideInInspector, SerializeField]
    private UIWidget.Pivot mPivot = UIWidget.Pivot.Center;

    [HideInInspector, SerializeField]
    private bool mApplyGradient;


    /// <summary>
    /// Found lazily in ManualUpdate and stays null until an NHUDPanel exists among the parents.
    /// </summary>
    private NHUDPanel mPanel;
    /// <summary>
    /// Obtained from NHUDTextMesh.GetInstance and handed back with ReleaseTextMesh when the label
    /// is disabled or destroyed, or its text or font is empty.
    /// </summary>
    private NHUDTextMesh mTextMesh;
    private MeshRenderer mRenderer;
    
    private MeshFilter mMeshFilter;
    private Transform mCachedTransform;

    /// <summary>
    /// A rebuild copies every colour into NHUDTextMesh, so ManualUpdate clears both colour flags
    /// whenever mRebuildMesh is handled.
    /// </summary>
    private bool mColorChanged;
    private bool mEffectColorChanged;
    private bool mRebuildMesh;

    /// <summary>
    /// Returns 0 while the renderer is off, which ManualUpdate causes for a null font or empty
    /// text.
    /// </summary>
    public int width
    {
        get
        {
            return (this.mRenderer.enabled && this.mTextMesh != null) ? this.mTextMesh.width : 0;
        }
    }

    /// <summary>
    /// Reports the font size rather than a measured mesh height.
    /// </summary>
    public int height
    {
        get
        {
            return (!this.mRenderer.enabled || this.mTextMesh == null) ? 0 : this.mFontSize;
        }
    }

    public Transform cachedTransform
    {
        get
        {
            return this.mCachedTransform;
        }
    }

    public UnityEngine.Font dynamicFont
    {
        get
        {
            return this.mDynamicFont;
        }
        // If a panel is already known, the material is swapped at once; otherwise ManualUpdate
        // assigns it when it finds the panel.
        set
        {
            if (value == this.dynamicFont)
                return;

            this.mDynamicFont = value;
            this.mRebuildMesh = true;

            if (this.mPanel)
            {
                this.mRenderer.sharedMaterial = mPanel.GetFontMaterial(this.mDynamicFont);
            }
        }
    }

    public string text
    {
        get
        {
            return this.mText;
        }
        set
        {
            if (value == this.mText)
            {
                return;
            }
            this.mText = value;
            this.mRebuildMesh = true;
        }
    }

    public int fontSize
    {
        get
        {
            return this.mFontSize;
        }
        set
        {
            // Values outside 1..255 are ignored, so setting 0 or 300 keeps the previous size and
            // schedules nothing.
            if (value == this.mFontSize || value < 1 || value > 255)
                return;

            this.mFontSize = value;
            this.mRebuildMesh = true;
        }
    }

    public UIWidget.Pivot pivot
    {
        get
        {
            return this.mPivot;
        }
        set
        {
            if (value == mPivot)
                return;

            this.mPivot = value;
            this.mRebuildMesh = true;
        }
    }

    public Color32 color
    {
        get
        {
            return this.mFontColor;
        }
        set
        {
            // Compares channel by channel, so assigning an equal colour leaves the dirty flags
            // untouched.
            if (this.mFontColor.r == value.r
                && this.mFontColor.g == value.g
                && this.mFontColor.b == value.b
                && this.mFontColor.a == value.a)
            {
                return;
            }

            this.mFontColor = value;
            this.mColorChanged = true;
        }
    }

    public Color32 gradientTop
    {
        get
        {
            return this.mGradientTop;
        }
        set
        {
            if (this.mGradientTop.r == value.r
                && this.mGradientTop.g == value.g
                && this.mGradientTop.b == value.b
                && this.mGradientTop.a == value.a)
            {
                return;
            }

            this.mGradientTop = value;
            // While the gradient is off, the new colour is only stored; a later rebuild or
            // recolour copies it anyway.
            if (this.mApplyGradient)
            {
                this.mColorChanged = true;
            }
        }
    }

    public Color32 gradientBottom
    {
        get
        {
            return this.mGradientBottom;
        }
        set
        {
            if (this.mGradientBottom.r == value.r
                && this.mGradientBottom.g == value.g
                && this.mGradientBottom.b == value.b
                && this.mGradientBottom.a == value.a)
            {
                return;
            }

            this.mGradientBottom = value;
            if (this.mApplyGradient)
            {
                this.mColorChanged = true;
            }
        }
    }

    public Color32 effectColor
    {
        get
        {
            return this.mEffectColor;
        }
        set
        {
            if (this.mEffectColor.r == value.r
                && this.mEffectColor.g == value.g
                && this.mEffectColor.b == value.b
                && this.mEffectColor.a == value.a)
            {
                return;
            }

            this.mEffectColor = value;

            // With the Normal style the value is stored but not flagged; it reaches NHUDTextMesh
            // on the next rebuild or recolour pass.
            if (this.mEffectStyle != NHUDLabel.EffectStyle.Normal)
            {
                this.mEffectColorChanged = true;
            }
        }
    }

    public NHUDLabel.EffectStyle effectStyle
    {
        get
        {
            return this.mEffectStyle;
        }
        set
        {
            if (this.mEffectStyle == value)
                return;

            this.mEffectStyle = value;
            this.mRebuildMesh = true;
        }
    }

    public Vector2 effectDistance
    {
        get
        {
            return this.mEffectDistance;
        }
        set
        {
            if (value == this.mEffectDistance)
                return;

            this.mEffectDistance = value;
            this.mRebuildMesh = true;
        }
    }

    public bool applyGradient
    {
        get
        {
            return this.mApplyGradient;
        }
        set
        {
            if (value == this.mApplyGradient)
                return;

            this.mApplyGradient = value;
            // Toggling the gradient only needs a recolour, not new geometry.
            this.mColorChanged = true;
        }
    }

    /// <summary>
    /// Reuses existing mesh components or adds them; the rest of the class dereferences mRenderer
    /// and mMeshFilter without checks, except for ManualUpdate.
    /// </summary>
    private void Awake()
    {
        mCachedTransform = base.transform;
        mMeshFilter = gameObject.GetComponent<MeshFilter>();
        if (!mMeshFilter)
        {
            this.mMeshFilter = gameObject.AddComponent<MeshFilter>();
        }

        mRenderer = gameObject.GetComponent<MeshRenderer>();
        if (!mRenderer)
        {
            this.mRenderer = gameObject.AddComponent<MeshRenderer>();
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        // With mTextMesh set to null, the next rebuild after OnEnable takes a new instance from
        // GetInstance instead of regenerating a released one.
        mRenderer.enabled = false;
        mMeshFilter.sharedMesh = null;

        NHUDTextMesh.ReleaseTextMesh(mTextMesh);
        mTextMesh = null;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // The mesh was released on disable, so it must be built again.
        mRebuildMesh = true;
    }

    private void OnDestroy()
    {
        // Unregisters so the panel no longer forwards font rebuild events to a destroyed label.
        if (mPanel)
        {
            mPanel.RemoveLabel(this);
        }

        if (mRenderer)
        {
            mRenderer.sharedMaterial = null;
        }

        if (mMeshFilter)
        {
            mMeshFilter.sharedMesh = null;
        }

        if (mTextMesh != null)
        {
            NHUDTextMesh.ReleaseTextMesh(mTextMesh);
        }
    }

    public override void ManualUpdate()
    {
        if (!mRenderer)
            return;

        // The lookup repeats on every call until a panel is found; until then nothing is built and
        // the dirty flags stay set.
        if (!mPanel)
        {
            mPanel = NGUITools.FindInParents<NHUDPanel>(mCachedTransform);
            if (!mPanel)
                return;

            mPanel.AddLabel(this);
            mRenderer.sharedMaterial = mPanel.GetFontMaterial(dynamicFont);
        }

        if (this.mRebuildMesh)
        {
            this.mRebuildMesh = false;
            this.mColorChanged = false;
            this.mEffectColorChanged = false;

            // A null font or empty text releases the mesh and hides the label, which makes width
            // and height report 0.
            if (null == dynamicFont || string.IsNullOrEmpty(mText))
            {
                NHUDTextMesh.ReleaseTextMesh(mTextMesh);
                mTextMesh = null;

                mRenderer.enabled = false;
                mMeshFilter.sharedMesh = null;
                return;
            }

            // These NHUDTextMesh settings are static and shared by every label, so each rebuild
            // must set all of them just before GetInstance or GenTextMesh reads them.
            NHUDTextMesh.dynamicFont = dynamicFont;
            NHUDTextMesh.fontSize = this.mFontSize;
            NHUDTextMesh.effectStyle = mEffectStyle;
            NHUDTextMesh.fontColor = this.mFontColor;
            NHUDTextMesh.effectColor = this.mEffectColor;
            NHUDTextMesh.gradientBottom = this.mGradientBottom;
            NHUDTextMesh.gradientTop = this.mGradientTop;
            NHUDTextMesh.applyGradient = this.mApplyGradient;
            NHUDTextMesh.effectDistance = this.mEffectDistance;
            NHUDTextMesh.pivot = mPivot;

            // The first build binds the new instance's mesh to the filter; later rebuilds
            // regenerate into that same instance, so the filter stays bound.
            if (mTextMesh == null)
            {
                mTextMesh = NHUDTextMesh.GetInstance(mText);
                mMeshFilter.sharedMesh = mTextMesh.mesh;
            }
            else
            {
                mTextMesh.GenTextMesh(mText);
            }

            if (!this.mRenderer.enabled)
            {
                this.mRenderer.enabled = true;
            }
        }
        else if (this.mColorChanged || this.mEffectColorChanged)
        {
            // The recolour path sets only the colour statics and tells UpdateColor which group
            // changed, keeping the existing geometry.
            NHUDTextMesh.fontColor = this.mFontColor;
            NHUDTextMesh.effectColor = this.mEffectColor;
            NHUDTextMesh.gradientBottom = this.mGradientBottom;
            NHUDTextMesh.gradientTop = this.mGradientTop;
            NHUDTextMesh.applyGradient = this.mApplyGradient;

            // With no mesh, the flags are still cleared; the stored colours are applied at the
            // next rebuild, which copies them all.
            if (mTextMesh != null)
            {
                this.mTextMesh.UpdateColor(this.mColorChanged, this.mEffectColorChanged);
            }

            this.mColorChanged = false;
            this.mEffectColorChanged = false;
        }
    }

    /// <summary>
    /// Called by NHUDPanel when this label's font texture was rebuilt, which leaves existing
    /// character coordinates stale, so the mesh is rebuilt.
    /// </summary>
    public void OnFontTextureRebuilt()
    {
        mRebuildMesh = true;
    }
    /// <summary>
    /// Forces a rebuild without changing any property.
    /// </summary>
    public void ShouldUpdateText()
    {
        mRebuildMesh = true;
    }
    /// <summary>
    /// Awake runs during AddComponent, so cachedTransform is ready when it is used here; with a
    /// null parent the object stays at the root on the default layer.
    /// </summary>
    public static NHUDLabel AddChild(Transform parent)
    {
        var go = new GameObject("HUDLabel");
        if (parent)
        {
            go.layer = parent.gameObject.layer;
        }

        var label = go.AddComponent<NHUDLabel>();

        label.cachedTransform.parent = parent;
        label.cachedTransform.localScale = Vector3.one;

        return label;
    }
    
}
