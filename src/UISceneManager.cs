/*
 * Runs one offscreen 3D scene that sits behind UI windows. It loads the scene bundle under this
 * object at x = -1000, keeps its own camera, a shadow caster and a light, and hides or restores
 * the HUD, main UI, joystick and chat panel as the scene is shown or hidden. Each window-specific
 * Show method (dragon, JingJiChang, mount, HunQi) instantiates a Resources prefab and moves the
 * camera, shadow caster or light to preset values. Its matching Destroy/Distroy method puts those
 * presets back, so the two should be called as a pair. The pieces share isShow, SceneRoot and the
 * camera pose, and ResetUIScene restores that pose.
 */
using System;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using UnityEngine;
using Object = UnityEngine.Object;
using GameEngine = AldaRix.GameEngine;

public class UISceneManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in Close. Other code reaches the manager through it, and
    /// ShowMountUIScene reads SceneRoot through it as well.
    /// </summary>
    public static UISceneManager Instance = null;

    public AldaRix.Common.ListView<GameObject> Model3DGameObjectList = new AldaRix.Common.ListView<GameObject>();

    /// <summary>
    /// Stays null until the asynchronous bundle load reaches LoadModelComplete, which is why the
    /// methods that touch SceneRoot check it for null first.
    /// </summary>
    public GameObject SceneRoot;
    public Camera UISceneCamera;
    public GameObject UIShadowCaster;

    public Camera RoleSkillCamera;

    public GameObject _jingJiChangCtrl;  //竞技场转盘
    public Camera JingJiChangCamera;    //竞技场相机

    public Light UISceneLight;

    public GameObject RoleModel;
    
    /// <summary>
    /// Default local camera pose that ResetUIScene writes back after the dragon view has moved the
    /// camera. It is paired with lastUISceneCameraRot on the next line.
    /// </summary>
    private Vector3 lastUISceneCameraPos = new Vector3(-1001.8f, 6.5f, -20f);
    private Quaternion lastUISceneCameraRot = Quaternion.Euler(new Vector3(6, 7.9f, 0));
    private float lastView = 60f;

    public bool IsShow
    {
        get { return isShow; }
    }
    /// <summary>
    /// Set true by ShowUIScene and ShowDragonUIScene, and false by HideUIScene and
    /// DestroyDragonUIScene. It can differ from IsUISceneShow, which reads the camera's active
    /// state instead.
    /// </summary>
    private bool isShow = false;

    private System.Action cb;

    private UIPanel[] namePanelArr;
    
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Starts the bundle load, so SceneRoot is filled later through the callback. The camera
        // stays inactive until a Show call, and its depth is one above the main camera's so it
        // draws after it. The light stays off until SetLighting or a window-specific setup turns
        // it on.
        LoadUISceneModel();
        UISceneCamera.gameObject.SetActive(false);
        UISceneCamera.depth = GameEngine.Logic.Global.MainCamera.depth + 1;
        UISceneLight.enabled = false;
    }
    
    /// <summary>
    /// With reShow true the camera tweens are not replayed. This lets a caller re-show the scene
    /// without playing the fly-in again.
    /// </summary>
    public void ShowUIScene(bool reShow = false)
    {
        isShow = true;
        // Hides the HUD text root, the main UI and the joystick while the 3D scene covers the
        // screen.
        SetHUDPanelState(false);
        GameEngine.GameUIFrameLogic.GetInstance().m_MainUILogic.bSetVisible = false;
        JoystickLogic.SetJoyStickState(false);
        UISceneCamera.gameObject.SetActive(true);
		// The chat panel is hidden only when it is open. HideUIScene likewise makes it visible
		// again only when it is open.
		ChatUILogic CharMainPanelCtrl=ChatUILogic.Instance;
		if (CharMainPanelCtrl != null && CharMainPanelCtrl.isOpen())
		{
			CharMainPanelCtrl.bSetVisible =false;
		}

        if (!reShow)
        {
            TweenPosition tp = UISceneCamera.GetComponent<TweenPosition>();
            if (null != tp)
            {
                tp.enabled = true;
                tp.PlayForward();
            }

            TweenRotation tr = UISceneCamera.GetComponent<TweenRotation>();
            if (null != tr)
            {
                tr.enabled = true;
                tr.PlayForward();
            }
        }

        UIShadowCaster.SetActive(true);

        // While the NewDragonUI window is open, the dragon prefab and its camera pose are left in
        // place. Otherwise ResetUIScene destroys the dragon and puts the default camera pose back.
        NewDragonUILogic dragonLogic = GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_NewDragonUI) as NewDragonUILogic;
        if (dragonLogic == null || dragonLogic.isOpen() == false)
        {
            ResetUIScene();
        }
    }

    /// <summary>
    /// 设置灯光
    /// </summary>
    /// <param name="winType"></param>
    public void SetLighting(E_UIWindows_Type winType)
    {
        // The window type's integer value is the key into the UILightVO config. A window with no
        // entry turns the light off; one with an entry gets that entry's intensity and color.
        int type = (int)winType;
        UILightVO vo = ConfigVO<UILightVO>.Instance.GetData(type);
        if (vo == null)
        {
            UISceneLight.enabled = false;
        }
        else
        {
            UISceneLight.enabled = true;
            UISceneLight.intensity = vo.Intensity;
            UISceneLight.color = vo.LightColor;
        }
    }

    /// <summary>
    /// 显示集合界面
    /// </summary>
    public void ShowUISceneSimple()
    {
        UISceneCamera.gameObject.SetActive(true);

        UIShadowCaster.SetActive(true);
    }
    /// <summary>
    /// 隐藏集合界面
    /// </summary>
    public void HidUISceneSimple()
    {
        UISceneCamera.gameObject.SetActive(false);

        UIShadowCaster.SetActive(false);
    }

    /// <summary>
    /// HUDTextRoot.go may not exist yet, so the toggle is skipped in that case.
    /// </summary>
    private void SetHUDPanelState(bool flag)
    {
        if (null != HUDTextRoot.go)
        {
            HUDTextRoot.go.SetActive(flag);
        }
    }

    /// <summary>
    /// Reverses ShowUIScene. Unlike ShowUIScene, each scene reference is null-checked here. The
    /// main UI comes back through ShowAllMainCloseUI rather than through bSetVisible.
    /// </summary>
    public void HideUIScene()
    {
        isShow = false;
        SetHUDPanelState(true);
        if (null != UISceneCamera)
        {
            UISceneCamera.gameObject.SetActive(false);
        }
        if (null != UIShadowCaster)
        {
            UIShadowCaster.SetActive(false);
        }
		ChatUILogic CharMainPanelCtrl=ChatUILogic.Instance;
		if (CharMainPanelCtrl != null && CharMainPanelCtrl.isOpen())
		{
			CharMainPanelCtrl.bSetVisible =true;
		}
        GameEngine.GameUIFrameLogic.GetInstance().ShowAllMainCloseUI();
        if (null != UISceneLight)
        {
            UISceneLight.enabled = false;
        }
    }

    public bool IsUISceneShow()
    {
        // True only when the camera exists and its own GameObject is active. activeSelf ignores
        // whether the parent objects are active.
        return UISceneCamera != null && UISceneCamera.gameObject.activeSelf == true;
    }

    /// <summary>
    /// Loading is asynchronous: UIModelLoader calls LoadModelComplete with the result, and this
    /// method returns before that happens.
    /// </summary>
    public void LoadUISceneModel()
    {
        UIModelLoaderData data = new UIModelLoaderData();

        data.bundleID = "UIModel/uiscene";
        data.parent = null;
        data.useOldTransform = true;
        data.name = "uiscene";

        UIModelLoader linkLoader = new UIModelLoader(data, new OnLoadUIModelComplete(LoadModelComplete));
    }

    private void LoadModelComplete(UIModelLoaderData data, GameObject obj)
    {
        // If the load fails, the method returns here and SceneRoot stays null, so the later null
        // checks on SceneRoot skip their work.
        if (null == obj)
        {
            return;
        }

        obj.transform.parent = this.transform;
        SceneRoot = obj;
        // Moves the scene 1000 units along -x, where the default camera (x -1001.8) and the dragon
        // (x -1002) also sit. It then puts every child on the UIScene layer.
        obj.transform.localPosition = new Vector3(-1000, 0, 0);
        U3DUtils.ReplaceLayerInChildren(obj, LayerMask.NameToLayer("UIScene"));
    }
    
    private void Close()
    {
        Instance = null;
    }

    /// <summary>
    /// Unity calls this after a level finishes loading, and it restores the main-UI windows.
    /// </summary>
    void OnLevelWasLoaded()
    {
        GameEngine.GameUIFrameLogic.GetInstance().ShowAllMainCloseUI();
    }

    private GameObject ModelPfb;
    /// <summary>
    /// Keeps at most one model: the previous ModelPfb is destroyed first. If the path doesn't load,
    /// the destroyed reference compares equal to null, so null is returned. The layer change covers
    /// the whole subtree of the parent go.
    /// </summary>
    public GameObject UIModelShow(string path, GameObject go, Vector3 pos, Vector3 scale)
    {
        if (ModelPfb != null)
        {
            DestroyImmediate(ModelPfb);
        }

        Object pfb = Resources.Load(path);
        if (pfb != null)
        {
            ModelPfb = Object.Instantiate(pfb) as GameObject;
        }

        if (ModelPfb != null)
        {
            ModelPfb.transform.SetParent(go.transform);
            ModelPfb.transform.localPosition = pos;
            ModelPfb.transform.localScale = scale;
            U3DUtils.ReplaceLayerInChildren(ModelPfb.transform.parent.gameObject, gameObject.layer);

            // Includes inactive children, so every renderer gets a TMUIRendererWidget queued in
            // front of the widget.
            Renderer[] renderers = ModelPfb.GetComponentsInChildren<Renderer>(true);
            for (int i = 0; i < renderers.Length; i++)
            {
                TMUIRendererWidget wj = renderers[i].gameObject.GetComponent<TMUIRendererWidget>();
                if (null == wj)
                {
                    wj = renderers[i].gameObject.AddComponent<TMUIRendererWidget>();
                }
                wj.queue = TMUIRendererQueue.InFrontOfWidget;
            }
        }

        return ModelPfb;
    }

    /// <summary>
    /// Cached length of the Attack01 clip. It is read from the clip only while it is &lt;= 0, so it
    /// is measured once and reused after that.
    /// </summary>
    public float dragonAttackAnim = 0f;
    private GameObject dragonPrefab;
    private TMUIModulePanel dragonModule;
    private GameObject sceneLight;

    /// <summary>
    /// Only one dragon exists at a time. The MainLight-tagged object is looked up once and cached
    /// in sceneLight.
    /// </summary>
    public void ShowDragonUIScene()
    {
        if (dragonPrefab != null)
        {
            DestroyImmediate(dragonPrefab.gameObject);
        }
        if (sceneLight == null)
        {
            sceneLight = GameObject.FindGameObjectWithTag("MainLight");
        }
        Object pfb = Resources.Load("UIModel/Dragon/LongXiaoGuo");
        if (pfb != null)
        {
            dragonPrefab = Object.Instantiate(pfb) as GameObject;
        }

        if (dragonPrefab != null)
        {
            dragonPrefab.transform.SetParent(this.transform);
            dragonPrefab.transform.localPosition = new Vector3(-1002, 6f, -20f);
            dragonPrefab.transform.localScale = Vector3.one;
        }

        // Places the camera 9 units in front of the dragon (z -29 against -20) at the same x and
        // y, with identity rotation and a 30 degree field of view.
        UISceneCamera.transform.localPosition = new Vector3(-1002, 6f, -29f);
        UISceneCamera.transform.localRotation = Quaternion.identity;
        UISceneCamera.fieldOfView = 30f;

        this.isShow = true;

        // The tweens are turned off so they don't override the fixed camera pose set above.
        TweenPosition tp = UISceneCamera.GetComponent<TweenPosition>();
        if (null != tp)
        {
            tp.enabled = false;
        }

        TweenRotation tr = UISceneCamera.GetComponent<TweenRotation>();
        if (null != tr)
        {
            tr.enabled = false;
        }

        SetHUDPanelState(false);
        GameEngine.GameUIFrameLogic.GetInstance().m_MainUILogic.bSetVisible = false;
        JoystickLogic.SetJoyStickState(false);
        UISceneCamera.gameObject.SetActive(true);
        // Hides the regular scene bundle and, further down, the main light, so that only the
        // dragon prefab is lit and drawn.
        if (null != SceneRoot)
        {
            SceneRoot.SetActive(false);
        }
		ChatUILogic CharMainPanelCtrl=ChatUILogic.Instance;
		if (CharMainPanelCtrl != null && CharMainPanelCtrl.isOpen())
		{
			CharMainPanelCtrl.bSetVisible =false;
		}
        UIShadowCaster.SetActive(true);
        if (sceneLight != null)
        {
            sceneLight.SetActive(false);
        }
        if (UIManage.GetInstance().MainCamera != null)
        {
            UIManage.GetInstance().RefreshCameras(false);
        }
    }

    /// <summary>
    /// Shows SceneRoot again and lets ResetUIScene destroy the dragon and restore the camera. It
    /// then turns the cached main light back on.
    /// </summary>
    public void DestroyDragonUIScene()
    {
        isShow = false;
        if (null != SceneRoot)
        {
            SceneRoot.SetActive(true);
        }
        ResetUIScene();
        if (sceneLight != null)
        {
            sceneLight.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The field of view of 60 written here matches the default lastView value.
    /// </summary>
    private void ResetUIScene()
    {
        if (dragonPrefab != null)
        {
            DestroyImmediate(dragonPrefab.gameObject);
        }
        if (UISceneCamera != null)
        {
            UISceneCamera.transform.localPosition = this.lastUISceneCameraPos;
            UISceneCamera.transform.localRotation = this.lastUISceneCameraRot;
            UISceneCamera.fieldOfView = 60;
        }
    }

    private Transform dragon;

    /// <summary>
    /// Returns how long the caller should wait, or 0 when no dragon exists. For example, with an
    /// Attack01 clip 2.5 s long, the first call caches 2.5, plays the attack and the fire, and
    /// returns 2.5. After 2.5 s the callback plays Stand and hides the fire.
    /// </summary>
    public float PlayDragonAttackAnim()
    {
        if (dragonPrefab == null)
        {
            return 0f;
        }
        dragon = dragonPrefab.transform.FindChild("jiemianlong_Stand");
        if (dragon != null)
        {
            var anim = dragon.GetComponent<Animation>();
            if (anim != null && dragonAttackAnim <= 0f)
            {
                dragonAttackAnim = anim["Attack01"].length;
            }
            PlayPenHuo();
            if (anim != null)
            {
                anim.Play("Attack01");
            }
        }
        // The callback reads dragon and fireTrans when it fires, not when it is scheduled. If the
        // dragon was destroyed in between, the Unity null check skips the body.
        UIHelper.DelayInvoke(dragonAttackAnim, (s, e) =>
        {
            if (dragon != null)
            {
                var anim = dragon.GetComponent<Animation>();
                if (anim != null)
                {
                    anim.Play("Stand");
                }
                if (fireTrans != null)
                {
                    fireTrans.gameObject.SetActive(false);
                }
            }
        });
        return dragonAttackAnim;
    }
    private Transform fireTrans;
    /// <summary>
    /// Only called after dragon was found. It walks the full bone path to the fire object and turns
    /// it on; the delayed callback in PlayDragonAttackAnim turns it off again.
    /// </summary>
    private void PlayPenHuo()
    {
        fireTrans = dragon.FindChild("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 Neck1/Bip001 Neck2/Bip001 Neck3/Bip001 Neck4/Bip001 Head/Long_penHuo");
        if (fireTrans != null)
        {
            fireTrans.gameObject.SetActive(true);
        }
    }

    public void ShowJingJiChangUIScene()
    {

        // Turns off only the Camera component, leaving its GameObject active, so JingJiChangCamera
        // does the rendering. DistroyJingJiChangTaiZi turns the component back on.
        UISceneCamera.enabled = false;

        _jingJiChangTaiZi = Instantiate(Resources.Load("UIModel/JingJiChang/jingjichang")) as GameObject;
        if (_jingJiChangTaiZi != null)
        {
            U3DUtils.ReplaceLayerInChildren(_jingJiChangTaiZi, LayerMask.NameToLayer("UIScene"));
            // Without _jingJiChangCtrl, the instance stays at the hierarchy root and the
            // JingJiChang camera is not activated.
            if (_jingJiChangCtrl != null)
            {
                JingJiChangCamera.gameObject.SetActive(true);
                _jingJiChangCtrl.gameObject.SetActive(true);
                _jingJiChangTaiZi.transform.parent = _jingJiChangCtrl.transform;
                _jingJiChangTaiZi.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                _jingJiChangTaiZi.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                _jingJiChangCtrl.GetComponent<TweenRotation>().enabled = false;
                _jingJiChangTaiZi.transform.localPosition = Vector3.zero;
            }

        }
        
        //阴影投射
        if (UIShadowCaster != null)
        {
            // Camera size 5 widens the shadow area. DistroyJingJiChangTaiZi and DistroyMountTaiZi
            // set it back to 1.
            UIShadowCaster.GetComponent<UIShadowCaster>().SetCameraSize(5);
            UIShadowCaster.transform.localPosition = new Vector3(-1001, 13.2f, -21.73f);
        }
        //灯光特效
        if (UISceneLight != null)
        {
            UISceneLight.intensity = 2.3f;
            UISceneLight.color = TMUITool.HexToColorEx(0xEAEAE8);
            UISceneLight.transform.localRotation = Quaternion.Euler(new Vector3(23f, 114f, -110f));
            UISceneLight.enabled = true;
        }
        
    }

    /// <summary>
    /// Resets the controller's rotation to -90 on x and hides it along with its camera, but only
    /// when an instance exists. The shadow caster and light go back to the same defaults as in
    /// DistroyMountTaiZi.
    /// </summary>
    public void DistroyJingJiChangTaiZi()
    {
        if (_jingJiChangTaiZi != null)
        {
            DestroyImmediate(_jingJiChangTaiZi);
            _jingJiChangCtrl.transform.localRotation = Quaternion.Euler(new Vector3(-90, 0, 0));
            _jingJiChangCtrl.GetComponent<TweenRotation>().enabled = false;
            _jingJiChangCtrl.gameObject.SetActive(false);
            JingJiChangCamera.gameObject.SetActive(false);
            this.UISceneCamera.enabled = true;
        }
        if (this.UIShadowCaster != null)
        {
            this.UIShadowCaster.GetComponent<UIShadowCaster>().SetCameraSize(1);
            this.UIShadowCaster.transform.localPosition = new Vector3(-1004, 8.7f, -19);
        }

        //灯光特效
        if (UISceneLight != null)
        {
            UISceneLight.intensity = 1f;
            UISceneLight.color = TMUITool.HexToColorEx(0xFFFFFF);
            UISceneLight.transform.localRotation = Quaternion.Euler(Vector3.zero);
            UISceneLight.enabled = false;
        }
    }

    /// <summary>
    /// Null until ShowMountUIScene runs, and set back to null by DistroyMountTaiZi.
    /// </summary>
    public GameObject MountTaiZiGameObj
    {
        get
        {
            return _mountTaiZi;
        }
    }

    /// <summary>
    /// Creates the empty holder even if the prefab fails to load. The holder is attached under
    /// SceneRoot, so the scene bundle must already be loaded.
    /// </summary>
    public void ShowMountUIScene()
    {
        _mountTaiZi = new GameObject();
        _mountTaiZi.name = "mountTaiZi";
        GameObject mountTaiZi = Instantiate(Resources.Load("UIModel/ZuoQi/zuojitaizi_001")) as GameObject;
        if (mountTaiZi != null)
        {
            mountTaiZi.transform.localScale = Vector3.one;
            mountTaiZi.transform.parent = _mountTaiZi.transform;
            U3DUtils.ReplaceLayerInChildren(_mountTaiZi, LayerMask.NameToLayer("UIScene"));
            if (_mountTaiZi != null)
            {
                U3DUtils.AddChild(Instance.SceneRoot, _mountTaiZi, false, false);
                // Puts the holder on SceneRoot's layer, replacing the UIScene layer that was set
                // just before.
                U3DUtils.ReplaceLayerInChildren(_mountTaiZi, Instance.SceneRoot.layer);
                _mountTaiZi.transform.localPosition = new Vector3(-2.27f, 3.2f, -11.46f);
                _mountTaiZi.transform.localEulerAngles = new Vector3(5.038505f, 71.9725f, 7.959893f);
                _mountTaiZi.transform.localScale = new Vector3(0.751568f, 0.751568f, 0.751568f);
            }
            // Hides the far background while the mount platform is shown.
            ProcessBeiJing_01(false);
        }
        if (UIShadowCaster != null)
        {
            // Shadow strength 0.44 and camera size 5 apply only to this view. DistroyMountTaiZi
            // sets them back to 0.25 and 1.
            UIShadowCaster.GetComponent<UIShadowCaster>().SetShadowStrength(0.44f);
            UIShadowCaster.GetComponent<UIShadowCaster>().SetCameraSize(5);
            UIShadowCaster.transform.localPosition = new Vector3(-1006, 9f, -12);
            UIShadowCaster.transform.localRotation = Quaternion.Euler(new Vector3(50, 85, -104));
        }
        //灯光特效
        if (UISceneLight != null)
        {
            UISceneLight.intensity = 2.3f;
            UISceneLight.color = TMUITool.HexToColorEx(0x475376);
            UISceneLight.transform.localRotation = Quaternion.Euler(new Vector3(23f, 114f, -110f));
            UISceneLight.enabled = true;
        }
    }

    //控制坐骑背景得显示     
    public void ProcessBeiJing_01(bool flag)
    {
        if (null != SceneRoot)
        {
            Transform beiJingFar = SceneRoot.transform.Find("beijing/beijing_1");
            if (null != beiJingFar)
            {
                beiJingFar.gameObject.SetActive(flag);
            }
        }
    }

    /// <summary>
    /// Hides the platform and shadow caster by moving them to -9999 rather than deactivating them.
    /// Showing them again restores the exact positions ShowMountUIScene used.
    /// </summary>
    public void HideMountTaiZi(bool isHide)
    {
        if (_mountTaiZi != null)
        {
            if (isHide)
                _mountTaiZi.transform.localPosition = new Vector3(-9999, -9999, -9999);
            else
                _mountTaiZi.transform.localPosition = new Vector3(-2.27f, 3.2f, -11.46f);
        }

        if (this.UIShadowCaster != null)
        {
            if (isHide)
            {
                this.UIShadowCaster.transform.localPosition = new Vector3(-9999, -9999, -9999);
            }
            else
            {
                this.UIShadowCaster.transform.localPosition = new Vector3(-1006, 9f, -12);
            }
        }

        // Runs for both values of isHide, so the background is turned back on whether hiding or
        // showing.
        ProcessBeiJing_01(true);
    }

    /// <summary>
    /// Restores the shadow caster's strength, size, position and rotation and turns off the light.
    /// It also brings back the background that ShowMountUIScene hid.
    /// </summary>
    public void DistroyMountTaiZi()
    {
        if (_mountTaiZi != null)
        {
            DestroyImmediate(_mountTaiZi);
            _mountTaiZi = null;
        }

        if (this.UIShadowCaster != null)
        {
            this.UIShadowCaster.GetComponent<UIShadowCaster>().SetShadowStrength(0.25f);
            this.UIShadowCaster.GetComponent<UIShadowCaster>().SetCameraSize(1);
            this.UIShadowCaster.transform.localPosition = new Vector3(-1004, 8.7f, -19);
            this.UIShadowCaster.transform.localRotation = Quaternion.Euler(new Vector3(45, 52, 0));
        }

        //灯光特效
        if (UISceneLight != null)
        {
            UISceneLight.intensity = 1f;
            UISceneLight.color = TMUITool.HexToColorEx(0xFFFFFF);
            UISceneLight.transform.localRotation = Quaternion.Euler(Vector3.zero);
            UISceneLight.enabled = false;
        }

        //坐骑临时背景 关掉之后需要重置大场景
        ProcessBeiJing_01(true);
    }

    private GameObject _jingJiChangTaiZi;  //竞技场台子
    private GameObject _mountTaiZi;  //坐骑台子
    private GameObject _hunQiTaiZi;  //魂器台子

    public void ShowHunQiUIScene()
    {
        // Parented directly to this object rather than to SceneRoot, so showing or hiding
        // SceneRoot does not affect it.
        _hunQiTaiZi = Instantiate(Resources.Load("UIModel/HunQi/HunQi")) as GameObject;
        if (_hunQiTaiZi != null)
        {
            U3DUtils.ReplaceLayerInChildren(_hunQiTaiZi, LayerMask.NameToLayer("UIScene"));
            _hunQiTaiZi.transform.parent = this.transform;
            _hunQiTaiZi.transform.localPosition = new Vector3(-1002.51f, 3.56f, -12.09f);
            _hunQiTaiZi.transform.localScale = new Vector3(0.5205477f, 0.5205477f, 0.5205477f);
            _hunQiTaiZi.transform.localRotation = Quaternion.Euler(new Vector3(-2.840515f, 177.3752f, 4.144275f));
        }

        //灯光特效
        if (UISceneLight != null)
        {
            UISceneLight.intensity = 0.67f;
            // Only this view and DistroyHunQiTaiZi set bounceIntensity; the teardown sets it back
            // to 1.
            UISceneLight.bounceIntensity = 0.83f;
            UISceneLight.color = TMUITool.HexToColorEx(0x475376FF);
            UISceneLight.transform.localRotation = Quaternion.Euler(new Vector3(34.80726f, -58.46051f, 111.1466f));
            UISceneLight.enabled = true;
        }
    }
    
    public GameObject HunQiTaiZiGameObj
    {
        get
        {
            return _hunQiTaiZi;
        }
    }

    public void DistroyHunQiTaiZi()
    {
        // The field is not cleared, but after destruction it compares equal to null under Unity's
        // equality, so a second call skips the destroy.
        if (_hunQiTaiZi != null)
        {
            DestroyImmediate(_hunQiTaiZi);
        }

        //灯光特效
        if (UISceneLight != null)
        {
            UISceneLight.intensity = 1f;
            UISceneLight.bounceIntensity = 1f;
            UISceneLight.color = TMUITool.HexToColorEx(0xFFFFFF);
            UISceneLight.transform.localRotation = Quaternion.Euler(Vector3.zero);
            UISceneLight.enabled = false;
        }
    }

    /// <summary>
    /// True when the camera's own GameObject is active, or when the camera is active in the
    /// hierarchy and enabled. False when the camera reference is missing.
    /// </summary>
    public bool IsActivieScenenCamera()
    {
         bool isUIScene = this.IsUISceneShow();
        if (isUIScene)
        {
            return true;
        }

        if (UISceneCamera != null && UISceneCamera.isActiveAndEnabled == true)
        {
            return true;
        }
        return false;
    }
}
