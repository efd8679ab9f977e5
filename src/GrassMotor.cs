/*
 * Makes grass sway when a collider enters or leaves this object's trigger. A coroutine writes an
 * _Offset vector into a per-renderer property block each frame for length seconds: x is a phase
 * growing with time, y an amplitude easing from amplitude + 0.1 down to 0.1. A trigger event
 * during a running sway rewinds it by resetting animTime instead of starting a second coroutine.
 */
using UnityEngine;
using System.Collections;

public class GrassMotor : MonoBehaviour
{
    MeshRenderer mGrassRenderer;
    public float amplitude = 1f;
    public float frequency = 1f;
    public float length = 3f;

    MaterialPropertyBlock mProperties;
    Vector4 mOffset;
    int offsetAttrID;
    float animTime;
    void Awake()
    {
        mProperties = new MaterialPropertyBlock();
        offsetAttrID = Shader.PropertyToID("_Offset");
        mGrassRenderer = GetComponent<MeshRenderer>();
    }

    void OnTriggerEnter(Collider other)
    {
        // animTime is zero only when no sway is running, so this either starts one or restarts the
        // running one from the beginning.
        if (animTime == 0)
        {
            StartCoroutine(GrassMotion());
        }
        else
        {
            animTime = 0;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (!mGrassRenderer)
        {
            mGrassRenderer = GetComponent<MeshRenderer>();
        }
        if (animTime == 0)
        {
            StartCoroutine(GrassMotion());
        }
        else
        {
            animTime = 0;
        }
    }

    IEnumerator GrassMotion()
    {
        while (animTime < length)
        {
            mOffset.x = animTime * frequency * 3.14f;
            float t = (animTime) / length;
            // 1 + 2t³ − 3t² falls smoothly from 1 at t = 0 to 0 at t = 1; with amplitude 1, t =
            // 0.5 gives 0.1 + 0.5 = 0.6.
            mOffset.y = 0.1f + amplitude * (1 + 2 * t * t * t - 3 * t * t);
            mProperties.SetVector(offsetAttrID, mOffset);
            mGrassRenderer.SetPropertyBlock(mProperties);
            animTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        animTime = 0;
        // Clearing the block returns the renderer to its material's own values.
        mGrassRenderer.SetPropertyBlock(null);
    }
}
