/*
 * Renders a target object into a RenderTexture shown on the attached UITexture, through an
 * orthographic camera created on demand. SetTargetObject sizes the texture from the UITexture and
 * changes material shaders for portrait lighting. It also gathers the material instances in mat
 * and frames the camera from the combined renderer bounds. OnDisable and OnDestroy release the
 * texture and destroy the camera; ClearMateraials destroys the gathered materials.
 */
using AldaRix.Common;
using UnityEngine;
using UnityEngine.Rendering;

[RequireComponent(typeof(UITexture))]
public class CharacterRenderTexture : MonoBehaviour
{
    /// <summary>
    /// Applied on top of the target's own rotation to orient the camera.
    /// </summary>
    public Vector3 viewEulerAngle = new Vector3(0, 200, 0);
    /// <summary>
    /// These scale the combined bounds' half extents in SetTargetObject: viewPortScale sets the
    /// view height, and the two offsets shift the camera from the bounds center.
    /// </summary>
    public float viewPortScale = 0.6f;
    public float centerOffsetScale = 0.55f;
    public float centerOffsetX = 0.0f;
    public float lightAtten = 1.0f;

    private GameObject portrait;
    private RenderTexture rt;
    private CommandBuffer cb;
    private UITexture texComp;
    private Shader replacedShader;
    private int mainTexID;

    private Camera m_camera;
    ListView<Drawcall> drawcallList = new ListView<Drawcall>();
    public ListView<Material> mat = new ListView<Material>();

    class Drawcall
    {
        public Renderer r;
        public Material m;
        public int submeshIndex;
    }

    /// <summary>
    /// Built once and kept across scene loads; the near plane of -5 lets the orthographic view
    /// include geometry up to 5 units behind the camera position.
    /// </summary>
    Camera PortraitCamera
    {
        get
        {
            if (m_camera)
                return m_camera;
            GameObject cameraObj = new GameObject("PortraitCamera");
            DontDestroyOnLoad(cameraObj);
            cameraObj.layer = LayerMask.NameToLayer("MUUI");
            m_camera = cameraObj.AddComponent<Camera>();
            m_camera.orthographic = true;
            m_camera.orthographicSize = 3;
            m_camera.aspect = 0.75f;
            m_camera.nearClipPlane = -5.0f;
            m_camera.farClipPlane = 5.0f;
            m_camera.enabled = true;
            return m_camera;
        }
    }

    private void Awake()
    {
        texComp = GetComponent<UITexture>();
        mainTexID = Shader.PropertyToID("_MainTex");
        cb = new CommandBuffer();
        replacedShader = Shader.Find("Hidden/Portrait Diffuse");
    }

    /// <summary>
    /// Tears down the camera and texture, so the next SetTargetObject allocates a new RenderTexture
    /// and the getter builds a new camera.
    /// </summary>
    private void OnDisable()
    {
        cb.Clear();
        drawcallList.Clear();
        portrait = null;
        if (null != m_camera)
            Destroy(m_camera.gameObject);
        if (null != rt)
            rt.Release();
        if (null != rt)
            Destroy(rt);
        rt = null;
    }

    void OnDestroy()
    {
        drawcallList.Clear();
        portrait = null;
        if (null != m_camera)
            Destroy(m_camera.gameObject);
        if (null != rt)
            rt.Release();
        if (null != rt)
            Destroy(rt);
        rt = null;
    }

    /// <summary>
    /// A null target just disables the component. rt is created only when absent, so its size is
    /// fixed by the UITexture at that moment.
    /// </summary>
    public void SetTargetObject(GameObject go)
    {
        portrait = go;
        if (!portrait)
        {
            enabled = false;
            return;
        }
        if (null == rt)
        {
            rt = new RenderTexture(texComp.width, texComp.height, 24, RenderTextureFormat.ARGB32);
            texComp.mainTexture = rt;
        }
        Renderer[] r = go.GetComponentsInChildren<Renderer>();
        Bounds b = new Bounds();
        for (int i = 0; i < r.Length; i++)
        {
            for (int j = 0; j < r[i].materials.Length; j++)
            {
                // Every material goes into mat, including particle and transparent ones, whose
                // shaders are left as they are.
                mat.Add(r[i].materials[j]);
                if (r[i].materials[j].shader.name.Contains("Particle") || r[i].materials[j].shader.name.Contains("Transparent"))
                    continue;
                // PlayerCharacter shaders are kept with the fake-light keyword on; every other
                // opaque material gets the replacement shader and lightAtten.
                if (r[i].materials[j].shader.name.Contains("PlayerCharacter"))
                {
                    r[i].materials[j].shader = Shader.Find(r[i].materials[j].shader.name);
                    r[i].materials[j].EnableKeyword("_FAKE_LIGHT");
                    r[i].materials[j].DisableKeyword("_NO_LIGHT");
                }
                else
                {
                    r[i].materials[j].shader = replacedShader;
                    r[i].materials[j].SetFloat("_LightAtten", lightAtten);
                }
            }
            // The default Bounds has zero size, so the first renderer's bounds replace it and
            // later ones are merged in.
            if (b.size == Vector3.zero)
            {
                b = r[i].bounds;
            }
            else
            {
                b.Encapsulate(r[i].bounds);
            }
        }
        Transform portraitCameraTrans = PortraitCamera.transform;
        portraitCameraTrans.rotation = portrait.transform.rotation * Quaternion.Euler(viewEulerAngle);
        // Example: center (0,1,0) and extents (0.5,1,0.3) with the defaults give camera position
        // (0,1.55,0) and orthographicSize 0.6.
        portraitCameraTrans.position = b.center + new Vector3(centerOffsetX * b.extents.x, centerOffsetScale * b.extents.y, 0);
        PortraitCamera.orthographicSize = b.extents.y * viewPortScale;
        PortraitCamera.targetTexture = rt;
        PortraitCamera.backgroundColor = new Color(0, 0, 0, 0.1f);
        enabled = true;
    }

    /// <summary>
    /// Walks backwards so each removal leaves the unvisited items in place, destroying each
    /// material instance as it goes.
    /// </summary>
    public void ClearMateraials()
    {
        for (int i = mat.Count - 1; i >= 0; i--)
        {
            Material material = mat[i];
            mat.Remove(mat[i]);
            Destroy(material);
        }
    }

    public void ActiveCamera()
    {
        if (null != m_camera)
            m_camera.gameObject.SetActive(true);
    }
    /// <summary>
    /// Unlike OnDisable this keeps rt; the next PortraitCamera access builds a new camera once this
    /// one is gone.
    /// </summary>
    public void ClearCamera()
    {
        if (null != m_camera)
            Destroy(m_camera.gameObject);
    }
}
