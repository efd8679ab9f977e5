/*
 * Runs a photo mode with two panels: the first holds capture controls (visibility toggles for
 * monsters, the leader and other roles, plus a zoom slider tied to the scene's PlayerCamera), and
 * the second shows the captured picture with save and share actions. Open snapshots the scene's
 * three visibility flags before the UI loads, and Close puts them back through Reset. Taking a
 * photo hides both panels and the joystick, then captures the screen. The capture callback keeps
 * the image bytes, shows the second panel and lays a blurred scene texture behind it. OpenPanel(1)
 * later releases that texture.
 */
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameFramework.Logic;

public class TakePhotoUILogic : SelroRel
{
    /// <summary>
    /// Child object names used by GetComponent; each must match a node in the loaded prefab, or
    /// that lookup returns nothing.
    /// </summary>
    protected const string n_Panel1 = "Panel1";
    protected const string n_Panel2 = "Panel2";
    const string baTexture = "baTexture";
    protected const string n_CloseBtn = "CloseBtn";
    protected const string n_SettingBtn = "SettingBtn";
    protected const string n_TakePhotBtn = "TakePhotBtn";
    protected const string n_NpcSelect = "NpcSelect";
    protected const string n_SelfSelect = "SelfSelect";
    protected const string n_OtherSelect = "OtherSelect";
    protected const string n_DetailPanel = "DetailPanel";
    protected const string n_PicturePoint = "PicturePoint";
    protected const string n_cameraCamSlider = "cameraCamSlider";
    protected const string n_ReTakePhotoBtn = "ReTakePhotoBtn";
    protected const string n_SavePhotoBtn = "SavePhotoBtn";
    protected const string n_SharePhotoBtn = "SharePhotoBtn";
    protected const string n_WeChatFriendBtn = "WeChatFriendBtn";
    protected const string n_WeChatSystemBtn = "WeChatSystemBtn";
    protected const string n_QQFriendBtn = "QQFriendBtn";
    protected const string n_QZoneBtn = "QZoneBtn";
    protected const string n_RoleName = "RoleName";
    protected const string n_RoleRegion = "RoleRegion";
    protected const string n_SharePa = "SharePa";
    const string ShareText = "ShareText";
    const string LogoObj = "LogoObj";
    const string ErWeiMa = "ErWeiMa";
    const string CloseBtn2 = "CloseBtn2";
    private UITexture m_baTexture;
    protected GameObject m_Panel1;
    protected GameObject m_Panel2;
    private GameObject m_LogoObj;
    private GameObject m_ErWeiMa;
    protected TMButton m_CloseBtn;
    protected TMButton m_SettingBtn;
    protected TMButton m_TakePhotBtn;
    protected UIToggle m_NpcSelect;
    protected UIToggle m_SelfSelect;
    protected UIToggle m_OtherSelect;
    protected GameObject m_DetailPanel;
    protected GameObject m_PicturePoint;
    protected UISlider m_cameraCamSlider;
    protected TMButton m_ReTakePhotoBtn;
    protected TMButton m_SavePhotoBtn;
    protected TMButton m_SharePhotoBtn;
    protected TMButton m_WeChatFriendBtn;
    protected TMButton m_WeChatSystemBtn;
    protected TMButton m_QQFriendBtn;
    protected TMButton m_QZoneBtn;
    protected UILabel m_RoleName;
    protected UILabel m_RoleRegion;
    protected GameObject m_SharePa;
    private GameObject m_ShareText;
    private TMButton m_CloseBtn2;
    private PlayerCamera playerCamera;

    /// <summary>
    /// Encoded image bytes from the last capture callback; null until a capture completes, so save
    /// and the WeChat shares skip sending when it is null.
    /// </summary>
    private byte[] dataText;
    /// <summary>
    /// File name passed to the capture call; the QQ and Taiwan share handlers join it to
    /// ShareImgFilePath to locate the image.
    /// </summary>
    private string imgName = "share.png";

    /// <summary>
    /// Visibility flags snapshotted in LoadStaticInfo at Open and written back to the scene by
    /// Reset on Close.
    /// </summary>
    private bool showNpc;
    private bool showSelf;
    private bool showOther;    

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_TakePhoto; 
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_Parent;
    }

    /// <summary>
    /// Reopening an open window closes it first, so Reset restores the old snapshot before
    /// LoadStaticInfo takes a new one. The snapshot must come before the UI load, because
    /// RefreshStaticUI later forces all three flags on.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }

        base.Open();

        m_bIsOpen = true;
        LoadStaticInfo();
        LoadUIByPath(UIConst.UI_TAKEPHOTO_PATH);
        OpenForm();
    }

    /// <summary>
    /// Component lookup and event wiring run here, after base initialization, so every field is
    /// bound before OnUILoadFinish uses it.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        GetComponent();
    }

    /// <summary>
    /// The bSuccess argument is not checked. QQ buttons appear only on the QQ platform and WeChat
    /// buttons only on Weixin, both only when ShareOpen. The main share button is always shown on
    /// Taiwan; elsewhere it needs either platform and ShareOpen.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        RefreshStaticUI();
        var platform = PlatSDKMgr.MsdkPlatform;
        m_QQFriendBtn.gameObject.SetActive(platform == Msdk.ePlatform.ePlatform_QQ && ShareManager.ShareOpen);
        m_QZoneBtn.gameObject.SetActive(platform == Msdk.ePlatform.ePlatform_QQ && ShareManager.ShareOpen);
        m_WeChatFriendBtn.gameObject.SetActive(platform == Msdk.ePlatform.ePlatform_Weixin && ShareManager.ShareOpen);
        m_WeChatSystemBtn.gameObject.SetActive(platform == Msdk.ePlatform.ePlatform_Weixin && ShareManager.ShareOpen);


        if (AldaRix.GameEngine.Logic.Context.IsTaiWan)
        {
            m_SharePhotoBtn.gameObject.SetActive(true);
        }
        else
        {
            m_SharePhotoBtn.gameObject.SetActive((platform == Msdk.ePlatform.ePlatform_QQ || platform == Msdk.ePlatform.ePlatform_Weixin)&& ShareManager.ShareOpen);
        }
    }
    /// <summary>
    /// Reset runs after base.Close, so visibility, joystick placement and the blur texture are
    /// restored whenever the window closes, including through ForceClose.
    /// </summary>
    public override void Close()
    {
        base.Close();
        Reset();      
    }

    /// <summary>
    /// Keeps the slider in step with camera zoom each frame, using the inverse of InitPlayerCamera:
    /// mZoomLerp 0.25 shows as 0.75, and 0.75 maps back to 0.25, so the round trip leaves zoom
    /// unchanged.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (playerCamera != null && null!=m_cameraCamSlider) 
        {
            m_cameraCamSlider.value = 1.0f - playerCamera.mZoomLerp;
        }
    }

    /// <summary>
    /// The camera is taken only from an active object named "scene" that has a PlayerCamera; if
    /// none is found, the field keeps whatever it held before.
    /// </summary>
    private void LoadStaticInfo()
    {
        showNpc = AldaRix.GameEngine.Logic.Global.Data.GameScene.IsMonsterVisible;
        showSelf = AldaRix.GameEngine.Logic.Global.Data.GameScene.IsLeaderVisible;
        showOther = AldaRix.GameEngine.Logic.Global.Data.GameScene.IsOtherRoleVisible;

       
        GameObject sceneObj = GameObject.Find("scene");
        if (sceneObj && null!=sceneObj.GetComponent<PlayerCamera>())
        {
            playerCamera = sceneObj.GetComponent<PlayerCamera>();
        }        
    }   

    /// <summary>
    /// Panel 1 controls are found under m_Panel1 and panel 2 controls under m_Panel2, while the
    /// background, logo, ErWeiMa and ShareText objects are looked up without a parent.
    /// </summary>
    private void GetComponent()
    {
        m_baTexture = GetUITexture(baTexture);
        m_Panel1 = GetGameObject(n_Panel1);
        m_Panel2 = GetGameObject(n_Panel2);
        m_LogoObj = GetGameObject(LogoObj);
        m_ErWeiMa = GetGameObject(ErWeiMa);
        m_CloseBtn = GetTMButton(n_CloseBtn,m_Panel1);
        m_SettingBtn = GetTMButton(n_SettingBtn,m_Panel1);
        m_TakePhotBtn = GetTMButton(n_TakePhotBtn,m_Panel1);
        m_NpcSelect = GetToggle(n_NpcSelect,m_Panel1);
        m_SelfSelect = GetToggle(n_SelfSelect,m_Panel1);
        m_OtherSelect = GetToggle(n_OtherSelect,m_Panel1);        
        m_DetailPanel = GetGameObject(n_DetailPanel,m_Panel1);
        m_PicturePoint = GetGameObject(n_PicturePoint, m_Panel1);
        m_cameraCamSlider = GetSlider(n_cameraCamSlider, m_Panel1);

        // Each toggle writes its scene flag as soon as it changes, so the preview updates live
        // while framing the shot.
        if(null!=m_NpcSelect)
        {
            EventDelegate.Add(m_NpcSelect.onChange, () =>
            {
                AldaRix.GameEngine.Logic.Global.Data.GameScene.IsMonsterVisible = m_NpcSelect.value;            
            });
        }
        if(null!=m_SelfSelect)
        {
            EventDelegate.Add(m_SelfSelect.onChange, () =>
            {
                AldaRix.GameEngine.Logic.Global.Data.GameScene.IsLeaderVisible = m_SelfSelect.value;
            });
        }
        if(null!=m_OtherSelect)
        {
            EventDelegate.Add(m_OtherSelect.onChange, () =>
            {
                AldaRix.GameEngine.Logic.Global.Data.GameScene.IsOtherRoleVisible = m_OtherSelect.value;
                // Other roles get an explicit refresh only when switched on; switching off just
                // sets the flag.
                if (AldaRix.GameEngine.Logic.Global.Data.GameScene.IsOtherRoleVisible)
                {
                    AldaRix.GameEngine.Logic.Global.Data.GameScene.UpdateOtherRoleVisible();
                }      
            });
        }

        m_CloseBtn.MouseLeftButtonUp = OnCloseBtnClick;
        m_SettingBtn.MouseLeftButtonUp = OnSettingBtnClick;
        m_TakePhotBtn.MouseLeftButtonUp = OnTakePhotBtnClick;

        m_ReTakePhotoBtn = GetTMButton(n_ReTakePhotoBtn,m_Panel2);
        m_SavePhotoBtn = GetTMButton(n_SavePhotoBtn,m_Panel2);
        m_SharePhotoBtn = GetTMButton(n_SharePhotoBtn,m_Panel2);
        m_WeChatFriendBtn = GetTMButton(n_WeChatFriendBtn,m_Panel2);
        m_WeChatSystemBtn = GetTMButton(n_WeChatSystemBtn,m_Panel2);
        m_QQFriendBtn = GetTMButton(n_QQFriendBtn,m_Panel2);
        m_QZoneBtn = GetTMButton(n_QZoneBtn, m_Panel2);
        m_RoleName = GetLabel(n_RoleName,m_Panel2);
        m_RoleRegion = GetLabel(n_RoleRegion,m_Panel2);
        m_SharePa = GetGameObject(n_SharePa, m_Panel2);
        m_ShareText = GetGameObject(ShareText);      
        m_CloseBtn2 = GetTMButton(CloseBtn2, m_Panel2);

        m_ReTakePhotoBtn.MouseLeftButtonUp = OnReTakePhotoBtnClick;
        m_SavePhotoBtn.MouseLeftButtonUp = OnSavePhotoBtnClick;
        m_SharePhotoBtn.MouseLeftButtonUp = OnSharePhotoBtnClick;
        m_WeChatFriendBtn.MouseLeftButtonUp = OnWeChatFriendBtnClick;
        m_WeChatSystemBtn.MouseLeftButtonUp = OnWeChatSystemBtnClick;
        m_QQFriendBtn.MouseLeftButtonUp = OnQQFriendBtnClick;
        m_QZoneBtn.MouseLeftButtonUp = OnQZoneBtnClick;
        // The second close button reuses the retake handler, so it returns to panel 1 instead of
        // closing the window.
        m_CloseBtn2.MouseLeftButtonUp = OnReTakePhotoBtnClick;

        if(null!=m_cameraCamSlider)
        {
            EventDelegate.Add(m_cameraCamSlider.onChange, () =>
            {
                InitPlayerCamera();                
            });
        }

        // The background texture is sized to the screen in pixels, and an adaption component is
        // added only if one is missing.
        m_baTexture.width = Screen.width;
        m_baTexture.height = Screen.height;
        m_baTexture.gameObject.AddMissingComponent<TMUIAdaption>();
    }

    private void RefreshStaticUI()
    {
        // Logo and ErWeiMa stay hidden until a capture, which shows them only for the moment the
        // screen is grabbed.
        m_LogoObj.SetActive(false);
        m_ErWeiMa.SetActive(false);
        m_RoleName.text = AldaRix.GameEngine.Logic.Global.Data.RoleName;
        m_RoleRegion.text = AldaRix.GameEngine.Logic.Global.Data.roleData.ZoneID + Localization.Get("STR_QU6594");//区
        // Every open starts with all three toggles on; ShowAvatar then writes these values to the
        // scene, so all groups show whatever the snapshot held.
        m_OtherSelect.value = true;
        m_SelfSelect.value = true;
        m_NpcSelect.value = true;

        ShowAvatar();
        // playerCamera is only set when a "scene" object with a PlayerCamera exists; the slider
        // is synced only when it was found.
        if (playerCamera != null)
        {
            m_cameraCamSlider.value = (1.0f - playerCamera.mZoomLerp);
        }
        // While the window is open, the joystick panel is moved under SpecialStage; Reset moves it
        // back under Stage.
        var joystickLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_JoystickLogic;
        if (joystickLogic != null && joystickLogic.isOpen())
        {
            var stageSL = AldaRix.GameEngine.GameAppRoot.m_MainGame.SpecialStage;
            if (stageSL != null)
            {
                joystickLogic.aTmUIPanel.transform.parent = stageSL.transform;
            }
        }
    }
    /// <summary>
    /// Undoes what Open and RefreshStaticUI changed: it releases the blur texture, returns the
    /// joystick to Stage and enables it, and restores the snapshot flags. As in the toggle handler,
    /// other roles are refreshed only when they end up visible.
    /// </summary>
    private void Reset()
    {
        CloseBak();
        var joystickLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().m_JoystickLogic;
        if (joystickLogic != null && joystickLogic.isOpen())
        {
            var stageSL = AldaRix.GameEngine.GameAppRoot.m_MainGame.Stage;
            if (stageSL != null)
            {
                joystickLogic.aTmUIPanel.transform.parent = stageSL.transform;
                JoystickLogic.SetJoyStickState(true);
            }
        }
        AldaRix.GameEngine.Logic.Global.Data.GameScene.IsMonsterVisible = showNpc;
        AldaRix.GameEngine.Logic.Global.Data.GameScene.IsLeaderVisible = showSelf;
        AldaRix.GameEngine.Logic.Global.Data.GameScene.IsOtherRoleVisible = showOther;
        if (AldaRix.GameEngine.Logic.Global.Data.GameScene.IsOtherRoleVisible)
        {
            AldaRix.GameEngine.Logic.Global.Data.GameScene.UpdateOtherRoleVisible();
        } 
    }
    /// <summary>
    /// Copies the toggle states to the scene flags directly, without relying on the toggles' change
    /// events.
    /// </summary>
    private void ShowAvatar()
    {
        AldaRix.GameEngine.Logic.Global.Data.GameScene.IsMonsterVisible = m_NpcSelect.value;
        AldaRix.GameEngine.Logic.Global.Data.GameScene.IsLeaderVisible = m_SelfSelect.value;
        AldaRix.GameEngine.Logic.Global.Data.GameScene.IsOtherRoleVisible = m_OtherSelect.value;
  
    }
    /// <summary>
    /// Blurred scene texture fetched by AddBak and held only until the capture callback assigns it
    /// to m_baTexture.
    /// </summary>
    private Texture textTmp;
    private void AddBak()
    {
        textTmp = UIManage.GetInstance().GetBlurSceneBackground();
    }
    /// <summary>
    /// Hands the background's texture back as a RenderTexture and clears it. A second call finds
    /// mainTexture null and skips the release. Called from Reset and OpenPanel(1).
    /// </summary>
    public void CloseBak()
    {
        if (m_baTexture && m_baTexture.mainTexture)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_baTexture.mainTexture as RenderTexture, true);
            m_baTexture.mainTexture = null;
        }
        textTmp = null;
    }
    /// <summary>
    /// Slider and zoom run in opposite directions: a slider value of 0.75 sets mZoomLerp to 0.25.
    /// </summary>
    private void InitPlayerCamera()
    {
        if (playerCamera != null)
        {
            playerCamera.mZoomLerp = 1.0f - m_cameraCamSlider.value;
        }
    }

    #region 按钮点击
    /// <summary>
    /// Close runs only while open, so a repeated click does not run Reset a second time.
    /// </summary>
    void OnCloseBtnClick(GameObject go)
    {
       if(isOpen())
       {
           Close();
       }
    }
    void OnSettingBtnClick(GameObject go)
    {
        m_DetailPanel.SetActive(!m_DetailPanel.activeSelf);
    }
    /// <summary>
    /// Both panels and the joystick are hidden so they stay out of the capture, while the logo and
    /// ErWeiMa are shown so they appear in it. The callback's texture fills the preview, and its
    /// bytes go to dataText for saving and WeChat sharing.
    /// </summary>
    void OnTakePhotBtnClick(GameObject go)
    {
        m_Panel1.SetActive(false);
        m_Panel2.SetActive(false);
        m_LogoObj.SetActive(true);
        m_ErWeiMa.SetActive(true);
        JoystickLogic.SetJoyStickState(false);
        AldaRix.GameEngine.Logic.Global.CaptureScreenUI(aTmUIPanel, null, (e1, f) => {
            dataText = f;
            m_ShareText.GetComponent<UITexture>().mainTexture = e1;
            m_ShareText.SetActive(true);
            OpenPanel(2);
            m_LogoObj.SetActive(false);
            m_ErWeiMa.SetActive(false);
            // The blurred background is fetched only after the capture, so it is not part of the
            // captured image; a null result leaves the background empty.
            AddBak();
            if (textTmp != null)
            {
                m_baTexture.mainTexture = textTmp;                
            }                                   
        }, imgName, ShareManager.ShareImgFilePath);
    }
    void OnReTakePhotoBtnClick(GameObject go)
    {
        OpenPanel(1);
    }
    /// <summary>
    /// With no captured bytes nothing is saved, but the view still returns to panel 1 and releases
    /// the blur texture.
    /// </summary>
    void OnSavePhotoBtnClick(GameObject go)
    {       
        if (dataText != null)
        {
            PlatSDKMgr.SaveImageToGallery(dataText);
        }
        OpenPanel(1);
    }
    /// <summary>
    /// On Taiwan this shares the image file directly and needs a file path; elsewhere it only opens
    /// or closes the platform share panel.
    /// </summary>
    void OnSharePhotoBtnClick(GameObject go)
    {
        if (AldaRix.GameEngine.Logic.Context.IsTaiWan)
        {
            if (string.IsNullOrEmpty(ShareManager.ShareImgFilePath))
            {
                Super.HintMainText(Localization.Get("STR_FENXIANGSHIBAIQINGCHA5670"),0);
                return;
            }
            // Adds a separator only when missing: "/x" and "/x/" both become "/x/share.png".
            string filePath = ShareManager.ShareImgFilePath + (!ShareManager.ShareImgFilePath.EndsWith("/") ? "/" : string.Empty) + imgName;
            PlatSDKMgr.FBSharePhoto(filePath);
        }
        else
        {
            m_SharePa.SetActive(!m_SharePa.activeSelf);
        }
    }
    /// <summary>
    /// A missing WeChat install shows a hint and leaves the share panel open. With no bytes
    /// captured, the panel just closes without sending.
    /// </summary>
    void OnWeChatFriendBtnClick(GameObject go)
    {
        if (!Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_Weixin))
        {
            Super.HintMainText(Localization.Get("STR_WEIANZHUANGWEIXIN5671"), 0);
            return;
        }
        if (dataText != null)
        {            
            Msdk.WGPlatformUnity.MsdkShareImageToFriend(dataText, "");
        }
        m_SharePa.SetActive(false);
    }
    /// <summary>
    /// Same checks as the friend share, but sends through MsdkShareImage instead of the friend
    /// call.
    /// </summary>
    void OnWeChatSystemBtnClick(GameObject go)
    {
        if (!Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_Weixin))
        {
            Super.HintMainText(Localization.Get("STR_WEIANZHUANGWEIXIN5671"), 0);
            return;
        }
        if (dataText != null)
        {
            Msdk.WGPlatformUnity.MsdkShareImage(dataText, "");
        }
        m_SharePa.SetActive(false);
    }
    /// <summary>
    /// QQ shares read the image from a file, so an empty ShareImgFilePath stops here with a hint;
    /// the session scene sends it to a chat.
    /// </summary>
    void OnQQFriendBtnClick(GameObject go)
    {
        if (!Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_QQ))
        {
            Super.HintMainText(Localization.Get("STR_WEIANZHUANGSHOU5669"),0);
            return;
        }
        if (string.IsNullOrEmpty(ShareManager.ShareImgFilePath))
        {
            Super.HintMainText(Localization.Get("STR_FENXIANGSHIBAIQINGCHA5670"), 0);
            return;
        }
        string filePath = ShareManager.ShareImgFilePath + (!ShareManager.ShareImgFilePath.EndsWith("/") ? "/" : string.Empty) + imgName;

        Msdk.WGPlatformUnity.MsdkAndroidQQShareImage(Msdk.eQQScene.QQScene_Session, filePath);
        m_SharePa.SetActive(false);
    }
    /// <summary>
    /// Same as the QQ friend share but with the QZone scene.
    /// </summary>
    void OnQZoneBtnClick(GameObject go)
    {
        if (!Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_QQ))
        {
            Super.HintMainText(Localization.Get("STR_WEIANZHUANGSHOU5669"),0);
            return;
        }
        if (string.IsNullOrEmpty(ShareManager.ShareImgFilePath))
        {
            Super.HintMainText(Localization.Get("STR_FENXIANGSHIBAIQINGCHA5670"), 0);
            return;
        }
        string filePath = ShareManager.ShareImgFilePath + (!ShareManager.ShareImgFilePath.EndsWith("/") ? "/" : string.Empty) +  imgName;
        Msdk.WGPlatformUnity.MsdkAndroidQQShareImage(Msdk.eQQScene.QQScene_QZone, filePath);
        m_SharePa.SetActive(false);
    }
    /// <summary>
    /// Index 1 shows the capture panel, re-enables the joystick and frees the blur texture; index 2
    /// shows only the preview panel. Any other value hides both panels.
    /// </summary>
    private  void OpenPanel(int index=1)
    {
        m_Panel1.SetActive(index == 1);
        m_Panel2.SetActive(index==2);
        if (index == 1)
        { JoystickLogic.SetJoyStickState(true); }
        if(index==1)
        {CloseBak(); }
    }
    #endregion
    /// <summary>
    /// Static helper that hides the base member. It finds the registered photo window by type and
    /// closes it only if it is open, so Reset still runs.
    /// </summary>
    public static new void ForceClose()
    {
        TakePhotoUILogic ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_TakePhoto) as TakePhotoUILogic;
        if (ui != null && ui.isOpen())
        {
            ui.Close();
        }
    }
}
