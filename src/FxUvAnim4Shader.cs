/*
 * Sends tiling, scroll speed and offset values to this object's renderer through a property block,
 * once at Start; later changes to the fields are not applied.
 */
using UnityEngine;

public class FxUvAnim4Shader : MonoBehaviour
{
    public float tilingX = 1.0f;
    public float tilingY = 1.0f;
    public float scrollSpeedX = 0.0f;
    public float scrollSpeedY = 0.0f;
    public float offsetX = 0.0f;
    public float offsetY = 0.0f;

    MaterialPropertyBlock mPropertyBlock;

    void Start()
    {
        mPropertyBlock = new MaterialPropertyBlock();
        // _Scrolls packs scroll speed into x and y and offset into z and w; _Tiling uses only x
        // and y.
        mPropertyBlock.AddVector("_Scrolls", new Vector4( scrollSpeedX, scrollSpeedY, offsetX, offsetY));
        mPropertyBlock.AddVector("_Tiling", new Vector4( tilingX, tilingY, 0f, 0f ));
        GetComponent<Renderer>().SetPropertyBlock( mPropertyBlock );
    }
}
