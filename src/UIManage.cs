/*
 * Acts as a singleton hub for UI. It finds and caches the UI root, UI camera and main camera,
 * tracks open form GameObjects by name, pulls names out of asset paths, loads the localization
 * table, and hands out a shared half-resolution blurred background texture. InitGUIManage should
 * run first, because it builds the blur material and is the only place the UI camera is set. The
 * blur texture is reference counted: each Get call adds one, each ReleaseBlurSceneBackground call
 * removes one, and the last release returns the texture to Unity's temporary pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;

using AldaRix.GameEngine.Logic;

public class UIManage
{
    //单例
    private static UIManage m_uiManage = null;
    private Material mBlurMaterial;
    public delegate void OnResourceReady(string path, Object res);

    private readonly string m_strAssetBundleEXT = ".unity3d";

    //游戏窗体存储
    private Dictionary<string, GameObject> myForm = new Dictionary<string, GameObject>();

    private GameObject m_aUIRoot = null;
    public GameObject GameUIRoot
    {
        get
        {
            // The root is looked up by its fixed name and cached; if it is not in the scene yet,
            // the field stays null and the next read searches again.
            if (null == m_aUIRoot)
            {
                m_aUIRoot = GameObject.Find(@"UI Root (2D)");
            }
            return m_aUIRoot;
        }
    }

    private Camera m_aMainCamera = null;
    public Camera MainCamera
    {
        get
        {
            if (null == m_aMainCamera)
            {
                GameObject _GO = GameObject.FindGameObjectWithTag("MainCamera");
                if (_GO != null)
                {
                    m_aMainCamera = _GO.GetComponent<Camera>();
                }
            }
            return m_aMainCamera;
        }
    }

    private Camera m_aUICamera = null;
    public Camera UICamera
    {
        get
        {
            return m_aUICamera;
        }
    }

    //获得唯一的ManaForm类
    public static UIManage GetInstance()
    {
        if (m_uiManage == null)
        {
            m_uiManage = new UIManage();            
        }
        return m_uiManage;
    }

    //释放 唯一类–
    public void Release()
    {
        // Drops every cached reference and the singleton itself, so the next GetInstance call
        // builds a fresh instance.
        if (myForm != null)
        {
            myForm.Clear();
            myForm = null;
        }
        if (m_aUICamera != null)
            m_aUICamera = null;
        if (m_aUIRoot != null)
            m_aUIRoot = null;
        if (m_aMainCamera != null)
            m_aMainCamera = null;
		if (m_uiManage != null)
			m_uiManage = null;
    }

    //获得包名
    public string GetPackageName(string assetPath)
    {
        // Example: "a/packageUI/b.png" yields "packageUI"; a path with no /package…/ segment
        // yields an empty string.
        return CaptureWord(assetPath, @"\/(package\w+)\/");
    }

    //获得场景名
    public string GetSceneName(string scenePath)
    {
        // The greedy .* runs to the last slash, so "Scenes/Town/Main.unity" yields "Main"; a name
        // with no slash yields an empty string.
        return CaptureWord(scenePath,@".*\/(\w+)\.\w+");
    }

    public string GetAssetnameInPackage(string assetPath)
    {
        // Returns everything after the package folder: "a/packageUI/icons/b.png" yields
        // "icons/b.png".
        return CaptureWord(assetPath, @"\/package\w+\/(.*)");
    }

    public string GetFileNameInPackage(string assetPath)
    {
        return Path.GetFileName(assetPath);
    }

    public string CaptureWord(string src, string reg)
    {
        var r = new Regex(reg);
        var m = r.Match(src);
        // Returns the first group of the first match, or an empty string when nothing matches; the
        // pattern is compiled anew on every call.
        if (m.Groups.Count > 1 && m.Groups[1].Captures.Count > 0)
        {
            return m.Groups[1].Captures[0].Value;
        }
        return string.Empty;
    }

    //初始化
    public bool InitGUIManage()
    {
        // init blur material
      mBlurMaterial = new Material(Shader.Find("Hidden/UI/GaussianBlur"));

      // The UI camera is looked up only inside this block, taking the first Camera under the root.
      // It is therefore set only when this call itself finds the root; a root already cached
      // through GameUIRoot skips the lookup.
      if (m_aUIRoot == null)
        {
            m_aUIRoot = GameObject.Find(@"UI Root (2D)");
            if (m_aUIRoot == null)
            {
                MUDebug.LogError("No Find UI Root 。");               
            }
            else
            {
                m_aUICamera = m_aUIRoot.GetComponentInChildren<Camera>();
                if (m_aUICamera == null)
                {
                    MUDebug.LogError("No Find UICamera 。"); 
                }
            }
        }
      
        if (m_aMainCamera == null)
        {
            GameObject _GO = GameObject.FindGameObjectWithTag("MainCamera");
            if (_GO != null)
            {
                m_aMainCamera = _GO.GetComponent<Camera>();
            }
        }

        // Returns true even when the root or the cameras are missing; those cases are only logged.
        return true;
    }

    public static void LoadLocalizationCSV()
    {
        AssetBundle _localCSVAB = AssetBundleManager.GetAssetBundle("GameRes");

        // Prefers the Localization asset in the GameRes bundle. If that bundle isn't loaded, it
        // falls back to the Resources path UIConst.LANGUAGE_TXT_PATH.
        if (_localCSVAB != null)
        {
            TextAsset localCSVFile = _localCSVAB.LoadAsset("Localization") as TextAsset;
            if (localCSVFile != null)
            {
                Localization.LoadCSV(localCSVFile);
                Localization.language = "TradChinese";
            }
            else
            {
                MUDebug.LogError("加载Localization文件失败");
            }
        }
        else 
        { 
            //资源没下好
            if (localizationReadyCallback == null)
            {
                localizationReadyCallback = (string path, Object res) => 
                {
                    if (null == res)
                    {
                        return;
                    }
                    TextAsset localCSVFile = res as TextAsset;
                    if (localCSVFile != null)
                    {
                        Localization.LoadCSV(localCSVFile);
                        Localization.language = "TradChinese";
                    }
                };
            }

            OnResourceReady cb = localizationReadyCallback;
            LoadResource2(UIConst.LANGUAGE_TXT_PATH, cb);
        }
    }

    private static OnResourceReady localizationReadyCallback = null; 

    //静态资源加载
    public static void LoadResource2(string path, OnResourceReady cb)
    {
        Object _res = null;
        // The load is synchronous, so the callback runs before this method returns, and it
        // receives null when nothing exists at the path.
        _res = Resources.Load(path);

        if (cb != null)
        {
            cb(path, _res);
        }
    }


    /// <summary>
    /// 窗体是否已经下载
    /// </summary>
    /// <param name="FormName"></param>
    public bool isHaveDownLoad(string FormName)
    {
        // Also prunes: an entry whose GameObject has been destroyed compares equal to null under
        // Unity rules, so it is removed and reported as not loaded.
        if (myForm.ContainsKey(FormName))
        {
            if (myForm[FormName] != null)
                return true;
            else
            {
                myForm[FormName] = null;
                myForm.Remove(FormName);
            }

        }
        return false;
    }

    /// <summary>
    /// 保存窗体到列表
    /// </summary>
    /// <param name="formName"></param>
    /// <param name="preForm"></param>
    public void SetFormToList(string formName, GameObject preForm)
    {
        // Adds only when no live entry exists, so a live form keeps its first object, while a
        // destroyed one gets replaced.
        if (!isHaveDownLoad(formName))
            myForm.Add(formName, preForm);
    }
    /// <summary>
    /// 从列表加载窗体
    /// </summary>
    public GameObject GetFormToList(string formName)
    {
        if (!isHaveDownLoad(formName))
            return null;

        GameObject _GO = null;
        myForm.TryGetValue(formName, out _GO);
        return _GO;
    }

    /// <summary>
    /// 从列表中删除窗口，窗口关闭时
    /// </summary>
    /// <param name="formName"></param>
    public void RemoveForm(string formName)
    {
        if (myForm == null)
            return;
        if (myForm.ContainsKey(formName))
        {
            myForm[formName] = null;
            myForm.Remove(formName);
        }
    }

    /// <summary>
    /// 刷新窗体到窗体列表
    /// </summary>
    /// <param name="formName"></param>
    /// <param name="egameObj"></param>
    public void RefreshObj(string formName, GameObject egameObj)
    {
        // Only replaces an existing entry and ignores null, so it never adds forms; unlike the
        // lookups above, it does not prune destroyed entries.
        if (!myForm.ContainsKey(formName) || egameObj == null)
            return;
        myForm[formName] = egameObj;
    }

    public void LoadResource(string path, OnResourceReady cb)
    {
        Object _res = null;
        _res = Resources.Load(path);
        if (cb != null)
        {
            cb(path, _res);
        }
    }

    /// <summary>
    /// These hold the shared blur texture and the number of callers holding it; both reset when the
    /// count falls back to zero on release.
    /// </summary>
    RenderTexture mGrabedTexture;
    int mGrabRefCount;

    public RenderTexture GetBlurSceneBackground()
    {
        // If a texture is already held, it is blurred again, gains one reference, and is regrabbed
        // through the main camera's FxGrabBlurBackground.
        if (mGrabedTexture != null)
        {
            ++mGrabRefCount;

            // Remembers whether the main camera was on, so the release can turn it back on after
            // OnBlurBackgroundGrabed has switched it off.
            enableCameraOnBlurClose = m_aMainCamera && m_aMainCamera.enabled;

            Graphics.Blit(null, mGrabedTexture, mBlurMaterial, 2);
            if (m_aMainCamera)
            {
                FxGrabBlurBackground fxGrabBlur = U3DExt.SafeGetComponent<FxGrabBlurBackground>(m_aMainCamera.gameObject);
                fxGrabBlur.Grab(mGrabedTexture, OnBlurBackgroundGrabed);
            }

            return mGrabedTexture;
        }
        else if (m_aMainCamera)
        {
            enableCameraOnBlurClose = m_aMainCamera.enabled;

            // The right shift halves each dimension: a 1920x1080 screen gives a 960x540 texture
            // with no depth buffer.
            mGrabedTexture = RenderTexture.GetTemporary(Screen.width >> 1, Screen.height >> 1, 0);
            Graphics.Blit(null, mGrabedTexture, mBlurMaterial, 2);
            FxGrabBlurBackground fxGrabBlur = U3DExt.SafeGetComponent<FxGrabBlurBackground>(m_aMainCamera.gameObject);
            fxGrabBlur.Grab(mGrabedTexture, OnBlurBackgroundGrabed);

            mGrabRefCount = 1;

            return mGrabedTexture;
        }

        // Returns null when no texture is held and there is no main camera; AddBlurBak then
        // assigns null.
        return null;
    }

    /// <summary>
    /// Used as the grab callback; it turns off Global.MainCamera when that camera exists.
    /// </summary>
    void OnBlurBackgroundGrabed()
    {
        if (Global.MainCamera != null)
        {
            Global.MainCamera.enabled = false;
        }
    }

    public RenderTexture GetBlurUIBackground()
    {
        if (mGrabedTexture != null)
        {
            ++mGrabRefCount;

            Graphics.Blit(null, mGrabedTexture, mBlurMaterial, 2);

            FxGrabBlurBackground _fxGrabBlur = null;
            // Unlike the scene variant, this only uses GetComponent, so the regrab happens only if
            // the UI camera already carries FxGrabBlurBackground.
            if (m_aUICamera != null)
            {
                _fxGrabBlur = m_aUICamera.gameObject.GetComponent<FxGrabBlurBackground>();
            }

            if (_fxGrabBlur != null)
            {
                enableCameraOnBlurClose = m_aMainCamera && m_aMainCamera.enabled;
                _fxGrabBlur.Grab(mGrabedTexture, OnBlurBackgroundGrabed);
            }

            return mGrabedTexture;
        }
        else if (m_aUICamera)
        {
            enableCameraOnBlurClose = m_aMainCamera && m_aMainCamera.enabled;

            mGrabedTexture = RenderTexture.GetTemporary(Screen.width >> 1, Screen.height >> 1, 0);
            Graphics.Blit(null, mGrabedTexture, mBlurMaterial, 2);
            FxGrabBlurBackground fxGrabBlur = m_aUICamera.gameObject.GetComponent<FxGrabBlurBackground>();
            fxGrabBlur.Grab(mGrabedTexture, OnBlurBackgroundGrabed);

            mGrabRefCount = 1;

            return mGrabedTexture;
        }

        return null;
    }

    /// <summary>
    /// Static and shared by both Get methods, so the most recent Get decides whether the next
    /// non-forced release re-enables the main camera; every release clears it.
    /// </summary>
    static bool enableCameraOnBlurClose = false;

    public void ReleaseBlurSceneBackground(RenderTexture rt, bool forceClose = false)
    {
        if (!rt)
        {
            return;
        }

        // A forced release re-enables a disabled main camera whatever the remembered flag says;
        // CloseBlurBak always forces.
        if (forceClose)
        {
            if (m_aMainCamera != null && !m_aMainCamera.enabled)
            {
                RefreshCameras(true);
            }
        }
        else
        {
            if (enableCameraOnBlurClose)
            {
                RefreshCameras(true);
            }
        }

        enableCameraOnBlurClose = false;

        rt = null;

        --mGrabRefCount;
        // Example: two Gets and then two releases take the count 2, 1, 0. The first release
        // reblurs and regrabs on the UI camera without a callback, and the second returns the
        // texture to the pool.
        if (mGrabRefCount == 0)
        {
            RenderTexture.ReleaseTemporary(mGrabedTexture);
            mGrabedTexture = null;
        }
        else
        {
            Graphics.Blit(null, mGrabedTexture, mBlurMaterial, 2);
            FxGrabBlurBackground fxGrabBlur = m_aUICamera.gameObject.GetComponent<FxGrabBlurBackground>();
            fxGrabBlur.Grab(mGrabedTexture, null);
        }
    }

    public void RefreshCameras(bool showMainCamera)
    {
        // Reads go through the properties, so the main camera is searched by tag if it isn't
        // cached, while the UI camera is only what InitGUIManage found.
        if (MainCamera != null && MainCamera.enabled != showMainCamera)
        {
            MainCamera.enabled = showMainCamera;
        }

        if (UICamera != null && MainCamera != null)
        {
            // While the main camera draws, the UI camera clears depth only so it draws over the
            // scene. Otherwise it clears to grey, unless UISceneManager reports an active scene
            // camera.
            if (MainCamera.enabled)
            {
                if (UICamera.clearFlags == CameraClearFlags.SolidColor)
                {
                    UICamera.clearFlags = CameraClearFlags.Depth;
                }
            }
            else
            {
                if (UICamera.clearFlags == CameraClearFlags.Depth && !UISceneManager.Instance.IsActivieScenenCamera())
                {
                    UICamera.clearFlags = CameraClearFlags.SolidColor;
                    UICamera.backgroundColor = Color.grey;
                }
            }
        }
    }

    public static void AddBlurBak(UITexture bakTex, bool uiBack = true)
    {
        if (bakTex == null)
        {
            return;
        }
        // Only fills an empty texture, so calling this again on the same UITexture adds no second
        // reference.
        if (bakTex.mainTexture == null)
        {
            if (uiBack)
            {
                bakTex.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
            }
            else
            {
                bakTex.mainTexture = UIManage.GetInstance().GetBlurSceneBackground();
            }
        }
    }

    public static void CloseBlurBak(UITexture bakTex)
    {
        // The texture is cast to RenderTexture; any other texture becomes null and the release
        // returns early, but the UITexture is emptied either way.
        if (bakTex && bakTex.mainTexture)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(bakTex.mainTexture as RenderTexture, true);
            bakTex.mainTexture = null;
        }
    }
}
