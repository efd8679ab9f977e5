/*
 * Builds a textured quad with a half-width equal to the main camera's aspect and a half-height of
 * 1, then sets its local z to 1/tan(fov/2). At that distance, a half-height of 1 spans exactly
 * half the vertical field of view. Global.MainCamera is used when Camera.main is absent; with
 * neither, nothing is built. ManualUpdate moves the quad and updates the material's _Fov whenever
 * the camera's field of view changes.
 */
using AldaRix.GameEngine.Logic;
using UnityEngine;

public class SkyBox : ManualUpdateBehaviour
{
    public Texture2D SkyTex;

    /// <summary>
    /// Two triangles, 0-1-2 and 2-3-0, over the corners bottom-left, top-left, top-right and
    /// bottom-right.
    /// </summary>
    private int[] triangles = new int[6]
    {
        0,
        1,
        2,
        2,
        3,
        0
    };

    /// <summary>
    /// Maps each corner to the matching texture corner, so the whole texture covers the quad.
    /// </summary>
    private Vector2[] uv = new Vector2[4]
    {
        new Vector2(0.0f, 0.0f),
        new Vector2(0.0f, 1f),
        new Vector2(1f, 1f),
        new Vector2(1f, 0.0f)
    };

    private float aspect;
    private float fieldOfView;
    private MeshRenderer render;
    private Camera mMainCam;

    protected override void Start()
    {
        base.Start();
        mMainCam = Camera.main;
        if (!mMainCam)
        {
            mMainCam = Global.MainCamera;
        }

        // With no camera the mesh is never made, and ManualUpdate also returns at its first check.
        if (!mMainCam) return;

        aspect = mMainCam.aspect;
        fieldOfView = mMainCam.fieldOfView;

        Vector3[] vertices = new Vector3[4]
        {

            new Vector3(-aspect, -1f, 0.0f),
            new Vector3(-aspect, 1f, 0.0f),
            new Vector3(aspect, 1f, 0.0f),
            new Vector3(aspect, -1f, 0.0f)
        };

        MeshFilter meshFilter = this.gameObject.AddComponent<MeshFilter>();
        meshFilter.mesh.vertices = vertices;
        meshFilter.mesh.triangles = triangles;
        meshFilter.mesh.uv = uv;

        render = this.gameObject.AddComponent<MeshRenderer>();
        render.sharedMaterial = new Material(Shader.Find("Hidden/SkyBoxShader"));
        render.sharedMaterial.SetFloat("_Fov", fieldOfView);
        render.sharedMaterial.SetTexture("_MainTex", SkyTex);
        // Multiplying by 3.14/360 turns degrees into half-angle radians; a fov of 60 gives
        // tan(0.5233) ≈ 0.577 and z ≈ 1.733.
        float z = 1.0f / Mathf.Tan((fieldOfView * 3.14f) / 360f);
        transform.localPosition = new Vector3(0.0f, 0.0f, z);
    }

    public override void ManualUpdate()
    {
        // Exits while the field of view is unchanged; the width set from aspect in Start is not
        // refreshed here.
        if (!mMainCam || fieldOfView == mMainCam.fieldOfView) return;

        fieldOfView = mMainCam.fieldOfView;
        this.transform.localPosition = new Vector3(0.0f, 0.0f, 1.0f / Mathf.Tan((fieldOfView * 3.14f) / 360f));
        render.sharedMaterial.SetFloat("_Fov", fieldOfView);
    }
}
