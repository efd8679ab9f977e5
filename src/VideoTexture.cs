/*
 * Creates a screen-sized RGB565 texture, puts it on the object's shared material and hands its
 * native texture id and size to QGameKit so video frames can be drawn into it. Start issues plugin
 * event 1 once and Update issues event 2 every frame. InitVideoPlayer and UpdateTexture send those
 * same events only when rendering is multithreaded; otherwise they call QGameKit directly.
 */
using UnityEngine;


/// <summary>
/// 视频贴图
/// </summary>
public class VideoTexture : MonoBehaviour
{
    /// <summary>
    /// 材质球渲染
    /// </summary>
    MeshRenderer mRenderer;
    /// <summary>
    /// 材质球
    /// </summary>
    Material thisMaterial;
    /// <summary>
    /// 视频贴图2D纹理
    /// </summary>
    public Texture2D videoTexture;
    /// <summary>
    /// 视频宽度
    /// </summary>
    public int videoWidth;
    /// <summary>
    /// 视频高度
    /// </summary>
    public int videoHeight;
    
    /// <summary>
    /// Because sharedMaterial is modified, every renderer using that material shows the video
    /// texture. On a 1920x1080 screen the texture is 1920x1080 at 16 bits per pixel.
    /// </summary>
    void Start()
    {
        ///获取视频贴图组件
        mRenderer = GetComponent<MeshRenderer>();
        ///获取材质球
        thisMaterial = mRenderer.sharedMaterial;
        ///获取屏幕的宽度
        videoWidth =Screen.width;
        ///获取屏幕的高度
        videoHeight = Screen.height;
        //初始化视频贴图2D纹理, （mipmapped = false, 如果mipmap为真，必须确保UpdateExternalTexture()调用之前调用了GL.IssuePluginEvent。）
        videoTexture = new Texture2D(videoWidth, videoHeight, TextureFormat.RGB565, false);
        //把视频贴图添加给材质球
        thisMaterial.mainTexture = videoTexture;

        int tex = 0;
        //静态设置视频贴图
        tex = videoTexture.GetNativeTextureID();

        //调用native层，初始化视频贴图和宽度，高度
        QGameKit.SetVideoTexture(tex, videoWidth, videoHeight);

        Debug.Log("UNITY_5");
        // Sent whatever the value of SystemInfo.graphicsMultiThreaded, unlike InitVideoPlayer,
        // which uses this event only in the multithreaded case.
        GL.IssuePluginEvent(1);

    }

    void Update()
    {
        GL.IssuePluginEvent(2);
    }

    void InitVideoPlayer()
    {
        if (SystemInfo.graphicsMultiThreaded)
        {
            Debug.Log("graphicsMultiThreaded");
            Debug.Log("UNITY_5");
            GL.IssuePluginEvent(1);
        }
        else
        {
            Debug.Log("singleThreaded");
            QGameKit.InitVideoPlayer();
        }

    }

    /// <summary>
    /// Mirrors InitVideoPlayer: event 2 when graphics are multithreaded, a direct
    /// QGameKit.UpdateTexture call otherwise.
    /// </summary>
    void UpdateTexture()
    {
        if (SystemInfo.graphicsMultiThreaded)
        {
            GL.IssuePluginEvent(2);
        }
        else
        {
            QGameKit.UpdateTexture();
        }
        
    }



}
