/*
 * Draws fading afterimages of a skinned mesh. At each snap, the mesh's silhouette is rendered with
 * a replacement material into one of a ring of 128x128 render textures. That render uses a hidden
 * orthographic camera aimed from the main camera, and the texture is then shown on a quad sized to
 * the mesh bounds. Init must run first, because it fills the texture, material and quad pools that
 * Update and LateUpdate index up to mCount, and it records the draw calls. Setting Enabled
 * restarts snapping at slot 0; LateUpdate writes each new snapshot at alpha 1 and Update lowers
 * every visible quad's alpha until it hides. Release hides the quads but keeps the pools for
 * reuse, while Destroy frees them.
 */
using System.Collections.Generic;
using UnityEngine; 
using UnityEngine.Rendering;

public class FadeSilhouetteRenderer
{
    /// <summary>
    /// True while snapping is on or any quad is still fading, so afterimages count as active after
    /// Enabled is turned off.
    /// </summary>
    public bool IsActive
    {
        get
        {
            if (mEnabled)
            {
                return true;
            }
            for (int i = 0; i < mQuads.Count; ++i)
            {
                if (mQuads[i].enabled)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public bool Enabled
    {
        set
        {
            mEnabled = value;
            if (mEnabled)
            {
                // Keeps skinning and bounds updated when no camera sees the mesh, since snapshots
                // come from a camera that is itself disabled. This needs Init to have set the
                // renderer.
                mSilhRenderer.updateWhenOffscreen = true;
                // Restarts the ring, so the first new snapshot overwrites slot 0.
                mNextQuadIndex = 0;
            }
        }
    }

    public FadeSilhouetteRenderer()
    {
        mAlphaID = Shader.PropertyToID("_Alpha");
        GameObject camera = new GameObject("Silhouette Camera");
        camera.layer = LayerMask.NameToLayer("Lights");
        Object.DontDestroyOnLoad(camera);
        mCameraTrans = camera.transform;
        mSilhouetteCamera = camera.AddComponent<Camera>();
        mSilhouetteCamera.orthographic = true;
        // A near plane of -2 and a far plane of 2 give a depth range of 2 units on both sides of
        // the camera, which sits at the mesh's bounds centre.
        mSilhouetteCamera.farClipPlane = 2;
        mSilhouetteCamera.nearClipPlane = -2;
        mSilhouetteCamera.clearFlags = CameraClearFlags.SolidColor;
        mSilhouetteCamera.backgroundColor = Color.clear;
        // The camera never renders on its own; LateUpdate only borrows its projection and view
        // matrices.
        mSilhouetteCamera.enabled = false;
        mRenderCommand = new CommandBuffer();
    }

    public void Init(SkinnedMeshRenderer renderer, Color color, int count, float interval = 0)
    {
        mSilhRenderer = renderer;
        mColor = color;
        mCount = count;
        mInterval = interval;
        // Fade step per tick: with count 5 and interval 0, 0.2 per frame, so a quad fades out in 5
        // frames; with interval 0.1, 1/(5*0.1) = 2 per second, so a quad fades out in 0.5 s, just
        // as the ring wraps.
        mAlphaFade = interval <= 0 ? 1f / mCount : 1f / (mCount * interval);
        // The material is created once, so the colour is applied only on the first Init.
        if (!mReplaceMaterial)
        {
            mReplaceMaterial = new Material(Shader.Find("Hidden/OrthoSilhouette"));
            mReplaceMaterial.color = color;
        }
        // Pools only grow; textures and materials beyond count stay allocated and are rebound to
        // their slot.
        for (int i = 0; i < mCount; ++i)
        {
            if (i >= mSilhouetteTextures.Count)
            {
                mSilhouetteTextures.Add(RenderTexture.GetTemporary(128, 128, 0));
            }
            if (i >= mQuadMaterials.Count)
            {
                mQuadMaterials.Add(new Material(Shader.Find("Hidden/SilhouetteQuad")));
            }
            mQuadMaterials[i].mainTexture = mSilhouetteTextures[i];
        }
        // Missing quads are created without colliders, kept across scene loads and hidden until a
        // snapshot fills them.
        for (int i = mQuads.Count; i < mCount; ++i)
        {
            GameObject quad = GameObject.CreatePrimitive(PrimitiveType.Quad);
            quad.layer = LayerMask.NameToLayer("Lights");
            Object.DontDestroyOnLoad(quad);
            Object.Destroy(quad.GetComponent<Collider>());
            Renderer quadRenderer = quad.GetComponent<Renderer>();
            mQuads.Add(quadRenderer);
            quadRenderer.sharedMaterial = mQuadMaterials[i];
            quadRenderer.enabled = false;
        }
        // Re-records the buffer: clear colour and depth to transparent, then draw each submesh of
        // the mesh with the replacement material.
        mRenderCommand.Clear();
        mRenderCommand.ClearRenderTarget(true, true, Color.clear);
        for (int i = 0; i < mSilhRenderer.sharedMaterials.Length; ++i)
        {
            mRenderCommand.DrawRenderer(mSilhRenderer, mReplaceMaterial, i);
        }
    }

    public void Release()
    {
        if (mSilhRenderer)
        {
            // Undoes the offscreen updating that Enabled turned on.
            mSilhRenderer.updateWhenOffscreen = false;
        }
        mSilhRenderer = null;
        mRenderCommand.Clear();
        for (int i = 0; i < mQuads.Count; ++i)
        {
            mQuads[i].enabled = false;
        }
    }

    public void Destroy()
    {
        if (mSilhouetteCamera)
        {
            Object.Destroy(mSilhouetteCamera.gameObject);
        }
        for (int i = 0; i < mQuadMaterials.Count; ++i)
        {
            Object.Destroy(mQuadMaterials[i]);
        }
        for (int i = 0; i < mQuads.Count; ++i)
        {
            if (mQuads[i])
            {
                Object.Destroy(mQuads[i].gameObject);
            }
        }
        for (int i = 0; i < mSilhouetteTextures.Count; ++i)
        {
            RenderTexture.ReleaseTemporary(mSilhouetteTextures[i]);
        }
        Object.Destroy(mReplaceMaterial);
    }

    /// <summary>
    /// The alpha is read back from each quad's material, so the material holds the fade state. With
    /// interval 0, a quad at 1.0 reads 0.8 after one frame at step 0.2.
    /// </summary>
    public void Update()
    {
        for (int i = 0; i < mCount; ++i)
        {
            if (!mQuads[i].enabled)
            {
                continue;
            }
            float alpha = mQuadMaterials[i].GetFloat(mAlphaID);
            // Interval zero or below fades per frame; otherwise the per-second step is scaled by
            // frame time.
            alpha -= mInterval <= 0 ? mAlphaFade : mAlphaFade * Time.deltaTime;
            if (alpha > 0)
            {
                mQuadMaterials[i].SetFloat(mAlphaID, alpha);
            }
            else
            {
                // The quad is hidden once alpha reaches zero; the material keeps the last positive
                // value until the slot is reused.
                mQuads[i].enabled = false;
            }
        }
    }

    public void LateUpdate()
    {
        // A destroyed or missing renderer stops snapping.
        if (!mSilhRenderer)
        {
            mEnabled = false;
        }
        // snap frame
        if (!mEnabled)
        {
            return;
        }
        // Throttles snaps to one per interval; with interval 0, a snap happens every frame.
        if (Time.time < mNextSnapTime)
        {
            return;
        }
        mNextSnapTime = Time.time + mInterval;
        // 刷新残影
        if (mSilhRenderer != null)
        {
            Bounds bound = mSilhRenderer.localBounds;
            // Centres the camera on the mesh's bounds in world space.
            mCameraTrans.position = mSilhRenderer.transform.TransformPoint(bound.center);
            // Points the camera along the line from the main camera to the mesh, so the silhouette
            // matches the player's view.
            if (UIManage.GetInstance().MainCamera != null)
                mCameraTrans.rotation = Quaternion.LookRotation(mCameraTrans.position - UIManage.GetInstance().MainCamera.transform.position);

            // These are the half extents in camera space along two box diagonals. The larger
            // absolute component of each becomes the half width and half height.
            Vector3 right = mCameraTrans.InverseTransformDirection(bound.extents);
            Vector3 right2 = mCameraTrans.InverseTransformDirection(new Vector3(bound.extents.x, bound.extents.y, -bound.extents.z));
            float sizeX = Mathf.Max(Mathf.Abs(right.x), Mathf.Abs(right2.x));
            float sizeY = Mathf.Max(Mathf.Abs(right.y), Mathf.Abs(right2.y));
            // orthographicSize is the half height, and the aspect is width over height; half
            // extents of 0.5 by 1 give size 1 and aspect 0.5.
            mSilhouetteCamera.orthographicSize = sizeY;
            mSilhouetteCamera.aspect = sizeX / sizeY;
            // Renders into this slot's texture with the camera's matrices loaded through GL, then
            // restores the default target.
            Graphics.SetRenderTarget(mSilhouetteTextures[mNextQuadIndex]);
            GL.LoadProjectionMatrix(mSilhouetteCamera.projectionMatrix);
            GL.modelview = mSilhouetteCamera.worldToCameraMatrix;
            Graphics.ExecuteCommandBuffer(mRenderCommand);
            Graphics.SetRenderTarget(null);
            // A quad primitive is 1 unit square, so scaling it by twice the half extents matches
            // the area the camera captured, placed and oriented just as the camera was.
            mQuads[mNextQuadIndex].transform.rotation = mCameraTrans.rotation;
            mQuads[mNextQuadIndex].transform.localScale = new Vector3(sizeX * 2, sizeY * 2, 1);
            mQuads[mNextQuadIndex].transform.position = mSilhouetteCamera.transform.position;
            mQuads[mNextQuadIndex].enabled = true;
            // Every new snapshot starts fully opaque.
            mQuadMaterials[mNextQuadIndex].SetFloat(mAlphaID, 1f);
            // Wraps at count, so the oldest afterimage is overwritten next.
            mNextQuadIndex++;
            if (mNextQuadIndex >= mCount)
            {
                mNextQuadIndex = 0;
            }
        }
    }

    /// <summary>
    /// Replaced by Init's count; it sets the pool size and the fade rate.
    /// </summary>
    int mCount = 5;

    SkinnedMeshRenderer mSilhRenderer;

    Color mColor;

    /// <summary>
    /// Seconds between snaps; zero or below also switches fading to per-frame steps.
    /// </summary>
    float mInterval;

    Material mReplaceMaterial;
    
    Camera mSilhouetteCamera;
    Transform mCameraTrans;

    CommandBuffer mRenderCommand;

    List<Renderer> mQuads = new List<Renderer>();
    List<Material> mQuadMaterials = new List<Material>();
    List<RenderTexture> mSilhouetteTextures = new List<RenderTexture>();

    /// <summary>
    /// The alpha removed per frame, or per second when the interval is positive.
    /// </summary>
    float mAlphaFade;
    float mNextSnapTime;
    /// <summary>
    /// The ring slot that the next snapshot writes.
    /// </summary>
    int mNextQuadIndex;
    int mAlphaID;

    bool mEnabled;
}
