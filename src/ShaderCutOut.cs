/*
 * Maps HP and MP fractions onto the shader float "_Height". It writes to the draw call's replaced
 * material when there is one, and otherwise to the renderer's shared material.
 */
using UnityEngine;

public class ShaderCutOut : MonoBehaviour {

    private float _hpValue;                    // 血量值（0――1）
    private float _mpValue;                    // 蓝量值（0――1）

    public TMUIRendererWidget hp;           
    public TMUIRendererWidget mp;                
    //用于设置显示范围
    public Vector2 rangeAdjust;              

    //控制材质的显示方式
    public float hpValue 
    {
        get { return _hpValue; }
        set { 
            if(hp.drawcall == null)
            {
                // Height is value * rangeAdjust.x + rangeAdjust.y; for example, x=0.8 and y=0.1
                // map 0.5 to 0.5. The shared material is changed for every object that uses it.
                hp.GetComponent<Renderer>().sharedMaterial.SetFloat("_Height", value * rangeAdjust.x + rangeAdjust.y);
            }
            else
            {
                hp.drawcall.replacedMaterial.SetFloat("_Height", value * rangeAdjust.x + rangeAdjust.y);
            }
            _hpValue = value;
        }
    }

    public float mpValue 
    {
        get { return _mpValue; }
        set {
            if (mp.drawcall == null)
            {
                mp.GetComponent<Renderer>().sharedMaterial.SetFloat("_Height", value * rangeAdjust.x + rangeAdjust.y);
            }
            else
            {
                // Uses the same mapping and the same rangeAdjust as hpValue.
                mp.drawcall.replacedMaterial.SetFloat("_Height", value * rangeAdjust.x + rangeAdjust.y);
            }
            _mpValue = value;
        }
    }
}
