/*
 * Scales the alpha of every renderer under this object, inactive ones included, by one shared
 * factor. It uses per-renderer property blocks, so the material assets are left untouched. Awake
 * records each renderer's colour property and starting alpha, and LateUpdate reapplies base alpha
 * times the factor every frame.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class FxUIAlphaController : MonoBehaviour {

    List<Material> mMaterials = new List<Material>();
    Renderer[]      renderers;
    float[] mOriginAlphas;
    float[] mLastAlphas;
    MaterialPropertyBlock mMaterialProperty;
    List<int> mColorId=new List<int>();
    [Range(0,1)]
    public float alpha=1;
    float mLastAlpha=1;

	void Awake () {
        mMaterialProperty=new MaterialPropertyBlock();
        int childCount = this.transform.childCount;
        renderers       = gameObject.GetComponentsInChildren< Renderer >( true );
        mOriginAlphas = new float[renderers.Length];
        mLastAlphas = new float[renderers.Length];
        for(int i=0;i<renderers.Length;++i)
        {
            // Each branch adds exactly one id, which keeps mColorId aligned by index with
            // renderers; -1 marks a renderer with no usable colour property. A renderer without a
            // material keeps a starting alpha of 0.
            if(renderers[i].sharedMaterial==null)
            {
                mColorId.Add(-1);
                continue;
            }

            if(renderers[i].sharedMaterial.HasProperty("_TintColor"))
                mColorId.Add(Shader.PropertyToID("_TintColor"));
            else if(renderers[i].sharedMaterial.HasProperty("_Color"))
                mColorId.Add(Shader.PropertyToID("_Color"));
            else{
                Debug.Log(renderers[i].sharedMaterial.name+"No Find Color ProPerty");
                mColorId.Add(-1);
            }
            // The material's colour seeds the property block, so LateUpdate reads a real colour on
            // the first frame.
            Color c = renderers[i].sharedMaterial.GetColor(mColorId[i]);
            mMaterialProperty.SetColor(mColorId[i],c);
            renderers[i].SetPropertyBlock(mMaterialProperty);
            
            mOriginAlphas[i] = c.a;
            mLastAlphas[i] = c.a;
        }
	}

    void LateUpdate()
    {
        for(int i=0;i<renderers.Length;++i)
        {
            if(mMaterialProperty == null)
                mMaterialProperty=new MaterialPropertyBlock();
            mMaterialProperty.Clear();
            renderers[i].GetPropertyBlock(mMaterialProperty);

            Vector4 c=mMaterialProperty.GetVector(mColorId[i]);
            float setAlpha=mOriginAlphas[i];
            // If the block's alpha differs from the value written last time, it was changed
            // elsewhere and becomes this frame's base; otherwise the starting alpha is the base.
            // For example, a start of 0.8 with factor 0.5 writes 0.4; the next frame reads 0.4,
            // finds it matches, and writes 0.4 again instead of 0.2.
            if(c.w!=mLastAlphas[i])
                setAlpha = c.w;
            mLastAlphas[i] = setAlpha * alpha;
            mMaterialProperty.SetColor(mColorId[i],new Color(c.x,c.y,c.z,mLastAlphas[i]));
            renderers[i].SetPropertyBlock(mMaterialProperty);
        }
    }
}
