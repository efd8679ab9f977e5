/*
 * Drives renderer material properties and visibility from animation curves over time, without
 * playing an animation clip. PropertyCurve writes one float or one Vector4 shader property from
 * its curves into a MaterialPropertyBlock. MaterialAnimationClip gathers the curves for one
 * renderer, reads that renderer's property block, applies every curve and writes the block back.
 * MaterialAnimationState advances a shared clock, loops or clamps it, and samples every clip.
 * FxMaterialAnimation runs Init from Awake, restarts the state on enable and stops it on disable,
 * optionally driving a legacy Animation alongside.
 */
using UnityEngine;

[System.Serializable]
public struct PropertyCurve
{
    public string propertyName;
    public AnimationCurve[] curves;

    private int mPropertyID;
    private Vector4 mVector;

    public void Init()
    {
        mVector = default(Vector4);
        // The shader property ID is cached here, so Init must run before Sample.
        mPropertyID = Shader.PropertyToID(propertyName);
    }

    public void Sample(MaterialPropertyBlock mat, float t)
    {
        // One curve writes a float property; any other count is read as exactly four curves mapped
        // to x, y, z and w of a Vector4.
        if (curves.Length == 1)
        {
            mat.SetFloat(mPropertyID, curves[0].Evaluate(t));
        }
        else
        {
            mVector.x = curves[0].Evaluate(t);
            mVector.y = curves[1].Evaluate(t);
            mVector.z = curves[2].Evaluate(t);
            mVector.w = curves[3].Evaluate(t);
            mat.SetVector(mPropertyID, mVector);
        }
    }
}

// 表示一段材质动画，包含了一个renderer实例的所有属性变化曲线
[System.Serializable]
public struct MaterialAnimationClip
{
    public Renderer renderer;
    public PropertyCurve[] curves;
    public AnimationCurve enableCurve;

    /// <summary>
    /// Created only when the renderer exists; Sample checks for it before touching the renderer.
    /// </summary>
    private MaterialPropertyBlock mPropertyBlock;
    private bool mHasEnableCurve;

    public void Init()
    {
        if (!renderer)
        {
            Debug.LogError("Renderer Not Found");
        }
        else
        {
            mPropertyBlock = new MaterialPropertyBlock();
        }

        if (curves != null)
        {
            for (int i = 0; i < curves.Length; ++i)
            {
                curves[i].Init();
            }
        }
        // An enable curve with no keys is ignored, so the renderer's enabled flag is left alone.
        mHasEnableCurve = enableCurve != null && enableCurve.keys.Length > 0;
    }

    public void Sample(float time)
    {
        if (mPropertyBlock == null || !renderer)
        {
            Debug.LogError("Renderer not found");
            return;
        }

        if (mHasEnableCurve)
        {
            // A curve value above zero shows the renderer; zero or below hides it.
            bool enables = enableCurve.Evaluate(time) > 0;
            if (enables != this.renderer.enabled)
            {
                renderer.enabled = enables;
            }
        }
        // A hidden renderer skips property sampling, so its block keeps the last values written.
        if (!this.renderer.enabled)
        {
            return;
        }

        // Reading the existing block first keeps properties set elsewhere on this renderer, and
        // only the animated ones are overwritten.
        renderer.GetPropertyBlock(mPropertyBlock);
        if (curves != null)
        {
            for (int i = 0; i < curves.Length; ++i)
            {
                curves[i].Sample(mPropertyBlock, time);
            }   
        }
        renderer.SetPropertyBlock(mPropertyBlock);
    }
}

[System.Serializable]
public class MaterialAnimationState
{
    public MaterialAnimationClip[] clips;
    public float length;
    public bool looping;

    public bool Enabled
    {
        get
        {
            return mEnabled;
        }
        set
        {
            if (mEnabled == value) return;

            mEnabled = value;
        }
    }

    public float Time
    {
        get
        {
            return mTime;
        }
        set
        {
            mTime = value;
        }
    }

    private bool mEnabled;      // 是否激活
    private float mTime;

    public void Init()
    {
        for (int i = 0; i < clips.Length; ++i)
        {
            clips[i].Init();
        }
    }

    public void Update()
    {
        if (!mEnabled) return;

        // Time advances by the frame delta only while enabled, so Time holds its value while
        // stopped.
        mTime += UnityEngine.Time.deltaTime;

        // With length 2 and mTime reaching 2.1, a looping state wraps to 0.1, while a non-looping
        // one clamps to 2 and stops after sampling that last frame.
        if (mTime > length)
        {
            if (!looping)
            {
                mTime = length;
                Enabled = false;
            }
            else
            {
                mTime -= length;
            }
        }

        // Clips are still sampled on the frame the state stops, so the final pose at length is
        // applied.
        for (int i = 0; i < clips.Length; ++i)
        {
            clips[i].Sample(mTime);
        }
    }

}

/// <summary>
///  只用于根据动画曲线进行材质动画。不使用具体的animation clip
/// </summary>
public class FxMaterialAnimation : ManualUpdateBehaviour
{
    public MaterialAnimationState state;
    public Animation otherAnim;

    private void Awake()
    {
        state.Init();
    }

    public override void ManualUpdate()
    {
        state.Update();
    }

    public void Play()
    {
        // Play always restarts from zero.
        state.Time = 0;
        state.Enabled = true;
        if (otherAnim)
        {
            otherAnim.Play();
        }
    }

    public void Stop()
    {
        state.Enabled = false;
        if (otherAnim)
        {
            otherAnim.Stop();
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (otherAnim)
        {
            otherAnim.enabled = true;
        }
        // Enabling the component restarts the material animation; Awake has already run Init.
        Play();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (otherAnim)
        {
            otherAnim.enabled = false;
        }
        // Disabling stops both animations, leaving the materials at their last sampled values.
        Stop();
    }

    private void OnDestroy()
    {
        Stop();
    }

}
