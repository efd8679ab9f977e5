/*
 * A full-screen distortion effect: OnRenderImage blits the rendered frame through a material that
 * uses the Hidden/Distort shader. Each property setter stores its value and passes it to the
 * material at once. Start passes all serialized values, since inspector edits do not go through
 * the setters. On a low GPU level or low render quality the component removes itself in Start, and
 * frames then render undistorted.
 */
using UnityEngine;

using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;

public class Distort : MonoBehaviour
{
    [SerializeField]
	Material m_mat;

	private Material mat
	{
        get
        {
            // Built from the shader only when no material was assigned in the inspector.
            if (null == m_mat)
            {
                Shader shader = Shader.Find("Hidden/Distort");
                m_mat = new Material(shader);
            }

			return m_mat;
		}
		set
		{
			m_mat = value;
		}
	}


	
	[SerializeField]
	Texture mnoise;

	public Texture noise
	{
		get {return mnoise;} 
		set
		{
			mnoise = value;
			mat.SetTexture("_NoiseTex", noise);
		}
	}
	
    [SerializeField]
	float mLevel = 0.1f;

    public float Level
    {
        get { return mLevel; }
        set
        {
            mLevel = value;
            // The shader receives a tenth of Level, so 0.1 becomes 0.01; Start applies the same
            // scaling.
            mat.SetFloat("_HeatForce", Level / 10);
        }
    }

    [SerializeField]
    float mSpeed = 0.1f;

    public float Speed
    {
        get { return mSpeed; }
        set
        {
            mSpeed = value;
            mat.SetFloat("_HeatTime", Speed);
        }
    }

    [SerializeField]
    float mRange;

    public float Range
    {
        get { return mRange; }
        set
        {
            mRange = value;
            mat.SetFloat("_Range", mRange);
        }
    }

    [SerializeField]
    float mScale = 1f;

    public float Scale
    {
        get { return mScale; }
        set
        {
            mScale = value;
            mat.SetFloat("_Scale", mScale);
        }
    }

    [SerializeField]
    Color mcolor;

    public Color color
    {
        get { return mcolor; }
        set
        {
            mcolor = value;
            mat.SetColor("_Color", mcolor);
        }
    }
	// Use this for initialization
	void Start ()
	{
		mat.SetTexture ("_NoiseTex", noise);
		mat.SetFloat ("_HeatForce", Level/10);
		mat.SetFloat ("_HeatTime", Speed);
		mat.SetFloat ("_Range", Range);
        mat.SetFloat("_Scale", Scale);
        mat.SetColor("_Color", color);

        //配置低或者设置抗锯齿低擦除该组件影响UI显示

        if (LGQualityManager.GPULevel == TMDeviceLevel.Low || LGQualityManager.CurrentQuality == TMRenderQuality.Low)
        {
            // Once the component is destroyed, OnRenderImage no longer runs, so no blit through
            // the material takes place.
            Destroy(this);
        }
    }
	
	void OnRenderImage(RenderTexture Src,RenderTexture Dst)
	{
		Graphics.Blit (Src, Dst, mat);
	}
}
