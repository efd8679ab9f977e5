/*
 * Each frame copies the inspector values onto the draw-call material of the UITexture on this
 * object. This sets the dissolve texture, the clip threshold, the spread and the edge settings.
 */
using UnityEngine;

public class DissolveTexture : MonoBehaviour {
 
	[Range(0,1)]
	public float clipRange;

    [Range(1,10)]
    public float dissolveRange = 1;
 
	[Range(0,1)]
	public float edgeRange;
 
	public Color edgeColor;
 
	public Texture2D tex;
	
	    // Update is called once per frame
    void Update()
    {
        Material mat = gameObject.GetComponent<UITexture>().GetDrawCallMaterial();

        // Skipped while the UITexture has no draw-call material yet.
        if (null != mat)
        {
            mat.SetTexture("_DissTex", tex);

            mat.SetFloat("_Range", clipRange);
            
            mat.SetFloat("_DissRange", dissolveRange);

            mat.SetColor("_EdgeCol", edgeColor);
            
            mat.SetFloat("_RangeEdge", edgeRange);
        } 
    }
}
