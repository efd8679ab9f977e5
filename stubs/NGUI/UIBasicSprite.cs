// Stands in for the UI widget library: the shared state of sprites and textures (type, flip, fill, draw region).
using UnityEngine;

public class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

    public enum Flip { Nothing, Horizontally, Vertically, Both }

    protected Type mType = Type.Simple;
    protected Flip mFlip = Flip.Nothing;
    protected float mFillAmount = 1f;
    protected Vector4 mDrawRegion = new Vector4(0f, 0f, 1f, 1f);

    public Type type { get { return mType; } set { mType = value; } }

    public Flip flip { get { return mFlip; } set { mFlip = value; } }

    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

    public Vector4 drawRegion { get { return mDrawRegion; } set { mDrawRegion = value; } }

    public bool GrayScale { get; set; }
}
