// Stands in for the UI widget library: a widget showing a whole texture; keeps the texture and shader (by default the
// library's Unlit/Transparent Colored).
using UnityEngine;

public class UITexture : UIBasicSprite
{
    protected Texture mTexture;
    protected Shader mShader;
    protected Material mMaterial;

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

    public Shader shader
    {
        get
        {
            if (mShader == null) mShader = Shader.Find("Unlit/Transparent Colored");
            return mShader;
        }
        set { mShader = value; }
    }

    public Material GetDrawCallMaterial()
    {
        if (mMaterial == null && mShader != null) mMaterial = new Material(mShader);
        return mMaterial;
    }

    public override void MakePixelPerfect()
    {
        if (mTexture == null || (mType != Type.Simple && mType != Type.Filled)) return;
        width = mTexture.width;
        height = mTexture.height;
    }
}
