/*
 * Shows a popup for a newly obtained mount, with its name, its 3D model and an option to share a
 * screenshot. Open skips showing the window during guide help or while the GFyingImage window is
 * visible; otherwise it loads the UI prefab. InitializeComponent then wires every widget through
 * GetComponent, and OnUILoadFinish publishes Instance and picks QQ or WeChat share buttons by
 * login platform. A caller fills curMountsVO and calls RefreshStaticUI, whose loader hands the
 * model to MountLoadComplete for placement. The share flow captures the panel into dataText and a
 * file, which the WeChat and QQ buttons send; Close clears Instance, raises OnClosed and makes the
 * GFyingImage window visible again.
 */
using UnityEngine;
using AldaRix.UIEngine;

using System;
using AldaRix.GameEngine.Logic;

using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;

/// <summary>
/// 获取伙伴（坐骑或者宠物）
/// </summary>
public class GetModelUILogic : SelroRel
{
    protected const string n_ConfirmBtn = "ConfirmBtn";
    protected const string n_PetName = "PetName";
    protected const string n_Role3DModal = "Role3DModal";
    const string ShareBtn = "ShareBtn";
    const string ShareWechatBtn = "ShareWechatBtn";
    const string ShareFrendBtn = "ShareFrendBtn";
    const string SharePanel = "SharePanel";
    const string ShareText = "ShareText";
    const string n_titleSprite = "titleSprite";

/// <summary>
/// Set once the UI finishes loading and cleared at the start of Close, so it is non-null only while
/// this window is loaded.
/// </summary>
static  public GetModelUILogic Instance;

    const string CloseBtn = "CloseBtn";
    const string Logo = "Logo";

    public System.Action OnClosed;

    TMButton m_CloseBtn;
    GameObject m_Logo;

    const string BtnShareQQ = "BtnShareQQ";
    const string BtnShareZone = "BtnShareZone";
    TMButton m_BtnShareQQ;
    TMButton m_BtnShareZone;

    const string WHITE = "JingLing_StarBig01";
    const string GREEN = "JingLing_StarBig01";
    const string BLUE = "JingLing_StarBig01";
    const string PURPLE = "JingLing_StarBig01";
    const string ORANGE = "JingLing_StarBig01";
    protected TMButton m_ConfirmBtn;
    protected UILabel m_PetName;
    protected Modal3DShow m_Role3DModal;
    TMButton m_ShareBtn;
    TMButton m_ShareWechatBtn;
    TMButton m_ShareFrendBtn;
    GameObject m_SharePanel;
    ShowNetImage m_ShareText;
    ShowNetImage m_titleSprite;
    /// <summary>
    /// Captured screenshot bytes; stays null until a capture completes, and the WeChat share
    /// buttons do nothing while it is null.
    /// </summary>
    float time;

    string imgName = "share.png";
    byte[] dataText;
    public GameObject  uiBody;

    public DuiHuanMountsVO curMountsVO;

    /// <summary>
    /// Absolute Time.time at which Update reveals the model; -1 means no pending reveal, and Update
    /// returns at once.
    /// </summary>
    float destTime = -1;

    bool canShowModal;
    GameObject modelObj;

    #region override method  //实现父类的一些虚方法

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_GetModel;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }

    public override void  Open()
    {

        // Reopening an already open window closes it first, so it is rebuilt from scratch.
        if (isOpen())
        {
            this.Close();
        }

        if (UserHelpManager.Instance.IsInGuideHelp())
        {
            Close();
            return;
        }
        
        // While the GFyingImage window is visible this popup is not shown at all; Close later sets
        // that window visible again.
        GFyingImageExUILogic ex = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GFyingImage) as GFyingImageExUILogic;
        if (ex != null && ex.isOpen() && !ex.isHide)
        {
            this.Close();
            return;
        }
        base.Open();
        m_bIsOpen = true;
        LoadUIByPath(UIConst.UI_GetModel_Path );
        this.OpenForm();
        RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Treasure_GetSpecial");
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        GetComponent();

    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        Instance = this;
        canShowModal = false;
        // Schedules the reveal for 300 seconds after load; Update then sets canShowModal and
        // activates modelObj once.
        destTime = Time.time + 300f;

        if (GameUIFrameLogic.GetInstance().m_MainUILogic != null)
        {
            GameUIFrameLogic.GetInstance().m_MainUILogic.UpdateMainMountState();
        }

        Msdk.ePlatform platform = PlatSDKMgr.MsdkPlatform;

        // QQ share buttons appear only for QQ logins and WeChat buttons only for WeChat logins;
        // this overrides the ShareOpen-based visibility set in GetComponent if it runs afterward.
        m_BtnShareQQ.gameObject.SetActive(platform == Msdk.ePlatform.ePlatform_QQ);
        m_BtnShareZone.gameObject.SetActive(platform == Msdk.ePlatform.ePlatform_QQ);

        //分享朋友圈
        m_ShareWechatBtn.gameObject.SetActive(platform == Msdk.ePlatform.ePlatform_Weixin);
        m_ShareFrendBtn.gameObject.SetActive(platform == Msdk.ePlatform.ePlatform_Weixin);
    }


    public override void Update(float deltaTime)
    {
        if (destTime <= 0) return;

        if (Time.time >= destTime)
        {
            canShowModal = true;
            if (modelObj != null)//加在UI面板上
            {
                modelObj.SetActive(true);
            }
            destTime = -1;
        }
    }

    public override void Close()
    {
        Instance = null;
        base.Close();

        // Reset invokes OnClosed, so subscribers run after base.Close has already closed the
        // window.
        Reset();
      
        if (m_Role3DModal)
        {
            m_Role3DModal.ClearAllChildren();
        }
       
        GFyingImageExUILogic ex = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GFyingImage) as GFyingImageExUILogic;
        if (ex != null && ex.isOpen() && !ex.isHide)
        {
            ex.bSetVisible = true;
        }
    }

    #endregion

    private void LoadStaticInfo()
    {
    }

    /// <summary> 获取组件的引用信息 </summary>
    private void GetComponent()
    {
        // Looks up each widget by its child name. Any missing widget leaves a null field, and
        // later handlers such as the share buttons would fail on it.
        m_Logo = GetGameObject( Logo );
        m_CloseBtn = GetTMButton( CloseBtn );
        m_BtnShareQQ = GetTMButton( BtnShareQQ );
        m_BtnShareZone = GetTMButton( BtnShareZone );
        m_ShareText = GetNetImage( ShareText );
        m_titleSprite = GetNetImage(n_titleSprite);
        m_SharePanel = GetGameObject( SharePanel );

        m_ConfirmBtn = GetTMButton(n_ConfirmBtn);
        m_ConfirmBtn.MouseLeftButtonUp = OnClickConfirm;
        m_PetName = GetLabel(n_PetName);
        m_Role3DModal = GetGameObject(n_Role3DModal).GetComponent<Modal3DShow>();
        // Tapping the 3D model works like the confirm button and closes the popup.
        UIEventListener.Get(m_Role3DModal.gameObject).onClick = OnClickConfirm;

        m_ShareBtn = GetTMButton(ShareBtn);
        m_ShareWechatBtn = GetTMButton(ShareWechatBtn);
        m_ShareFrendBtn = GetTMButton(ShareFrendBtn);

        m_ShareBtn.gameObject.SetActive(ShareManager.ShareOpen);
        m_ShareWechatBtn.gameObject.SetActive(ShareManager.ShareOpen);
        m_ShareFrendBtn.gameObject.SetActive(ShareManager.ShareOpen);

        //关闭本次获得的坐骑预览
        m_ShareBtn.gameObject.SetActive(false);

        // Leaves the share preview: hides the captured image, brings back the live 3D model and
        // restores the share button.
        m_CloseBtn.MouseLeftButtonUp = delegate(GameObject s)
        {
            m_SharePanel.SetActive( false );
            m_Role3DModal.gameObject.SetActive( true );

            m_Logo.SetActive( false );
            m_ShareBtn.gameObject.SetActive( true );
        };

        m_ShareBtn.MouseLeftButtonUp = delegate(GameObject s)
        {
            if( aTmUIPanel != null )
            {
                // The share button and logo are toggled before capture so the screenshot shows the
                // logo but not the button.
                m_ShareBtn.gameObject.SetActive( false );

                m_Logo.SetActive( true );

				// The capture gets imgName and ShareImgFilePath; the QQ buttons later rebuild the
				// same file path from these two values. The callback receives the texture and its
				// bytes, shows the texture in the share panel and hides the 3D model behind it.
				Global.CaptureScreenUI( aTmUIPanel , null, delegate(Texture e,byte[] f)
				{
					m_Logo.SetActive( false );
				    dataText = f;
					m_ShareText.GetComponent<UITexture>().mainTexture = e;
				    m_SharePanel.SetActive( true );
				    m_Role3DModal.gameObject.SetActive(false);
				} , imgName , ShareManager.ShareImgFilePath );
            }
        };

        //分享朋友
        m_ShareWechatBtn.MouseLeftButtonUp = delegate(GameObject s)
        {
            // WeChat sharing sends the in-memory bytes, so it needs a prior capture but no file
            // path.
            if (Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_Weixin))
            {

                if (dataText != null)
                {
                    Msdk.WGPlatformUnity.MsdkShareImageToFriend(dataText);
                }
            }
            else
            {
                Super.HintMainText(Localization.Get("STR_WEIANZHUANGWEIXIN5671"));
            }

        };
        //分享朋友圈
        m_ShareFrendBtn.MouseLeftButtonUp = delegate(GameObject s)
        {
            if (Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_Weixin))
            {
                if (dataText != null)
                {
                    Msdk.WGPlatformUnity.MsdkShareImage(dataText);
                }
            }
            else
            {
                Super.HintMainText(Localization.Get("STR_WEIANZHUANGWEIXIN5671"));
            }

        };


        m_BtnShareQQ.MouseLeftButtonUp = delegate(GameObject s)
        {
            if (Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_QQ))
            {
                // QQ sharing sends a file path instead of bytes, so an empty share directory shows
                // a failure hint and stops.
                if (string.IsNullOrEmpty(ShareManager.ShareImgFilePath))
                {
                    Super.HintMainText(Localization.Get("STR_FENXIANGSHIBAIQINGCHA5670"));
                    return;
                }
                // Adds a slash only when missing: "a/b" and "a/b/" both become "a/b/share.png".
                string bytes = ShareManager.ShareImgFilePath + (ShareManager.ShareImgFilePath.EndsWith("/") ? "" : "/") + imgName;
                Msdk.WGPlatformUnity.MsdkAndroidQQShareImage(Msdk.eQQScene.QQScene_Session, bytes);
            }
            else
            {
                Super.HintMainText(Localization.Get("STR_WEIANZHUANGSHOU5669"));
            }
        };

        m_BtnShareZone.MouseLeftButtonUp = delegate(GameObject s)
        {
            if (Msdk.WGPlatform.Instance.WGIsPlatformInstalled(Msdk.ePlatform.ePlatform_QQ))
            {
                if (string.IsNullOrEmpty(ShareManager.ShareImgFilePath))
                {
                    Super.HintMainText(Localization.Get("STR_FENXIANGSHIBAIQINGCHA5670"));
                    return;
                }
                string bytes = ShareManager.ShareImgFilePath + (ShareManager.ShareImgFilePath.EndsWith("/") ? "" : "/") + imgName;
                // Same as the QQ button except for the QZone scene.
                Msdk.WGPlatformUnity.MsdkAndroidQQShareImage(Msdk.eQQScene.QQScene_QZone, bytes);
            }
            else
            {
                Super.HintMainText(Localization.Get("STR_WEIANZHUANGSHOU5669"));
            }
        };
    }

    #region event handler

    private void OnClickConfirm(GameObject go)
    {
        // Plays the panel's close tween if present, but Close follows immediately without waiting
        // for it.
        AutomaticResetTweenToBeginning result =  aTmUIPanel.GetComponent<AutomaticResetTweenToBeginning>();
        if (result != null)
        {
            result.PlayCloseTween();
        }

        this.Close();
    }


    #endregion

    #region  自定义方法

    /// <summary>
    /// Clears the previous model and, when curMountsVO is set, shows its name and starts loading
    /// its horse model by ID; with no mount set the model area is only cleared. isSkin picks the
    /// title image for a skin instead of a new mount.
    /// </summary>
    public void RefreshStaticUI(bool isSkin = false)
    {
        m_Role3DModal.ClearAllChildren();
        if (curMountsVO != null)
        {
            m_PetName.text = curMountsVO.Name;
            HorseLoadData horData = new HorseLoadData();
            horData.SetDataByID(curMountsVO.ID);
            // The loader is not kept; MountLoadComplete is given as its callback and receives the
            // horse data and the loaded object.
            HorseResLoader loader = new HorseResLoader(horData, MountLoadComplete);
            
            if (m_titleSprite != null)
            {
                m_titleSprite.URL = isSkin ? "NetImages/GameRes/MU2ImagesNew/CommomTipsBg/ZuoJiPiFu_GetNewText.png" : "NetImages/GameRes/MU2ImagesNew/CommomTipsBg/ZuoJi_GetNewText.png";
            }
     
        }
    }

    private void MountLoadComplete(HorseLoadData data, GameObject go)
    {
        // A failed load delivers null, and the call is then ignored.
        if (null == go)
        {
            return;
        }

        if (null != m_Role3DModal)
        {
            // Removes any earlier model so repeated refreshes do not stack models.
            NGUITools.DestroyGameObjectChild(m_Role3DModal.gameObject);
        }

        // If the model container is gone, the loaded object is destroyed so it is not left in the
        // scene without a parent.
        if (m_Role3DModal == null)
        {
            UnityEngine.Object.Destroy(go);
            return;
        }


        modelObj = go;
        U3DUtils.AddChild(m_Role3DModal.gameObject, go);
        go.layer = m_Role3DModal.gameObject.layer;
        // Fixed x offset of -46 with the height from the mount data; scale is uniform, for example
        // a UIModelScale of 2 gives (2, 2, 2).
        go.transform.localPosition = new Vector3(-46f, (float)(curMountsVO.UIModelHeight), 0);

        go.transform.localScale = new Vector3(curMountsVO.UIModelScale, curMountsVO.UIModelScale, curMountsVO.UIModelScale);
        // A 90-degree turn about Y shows the mount side-on.
        go.transform.rotation = Quaternion.Euler(new Vector3(0, 90f, 0));
        // The whole hierarchy is moved to the container's layer so the camera rendering that layer
        // draws every child mesh.
        U3DUtils.ReplaceLayerInChildren(go, m_Role3DModal.gameObject.layer);
        go.SetActive(true);

        SkinnedMeshRenderer render = go.GetComponentInChildren<SkinnedMeshRenderer>();

        // Registering the model with Modal3DShow lets ClearAllChildren in Close and
        // RefreshStaticUI find it; it also becomes the target for render-queue sorting.
        m_Role3DModal.ChildGameObjectList.Add(go);
        m_Role3DModal._Target = go;
        UIHelper.SetRenderQueue(go, m_Role3DModal, false);

        //人物站立姿势.
        Animator animator = go.GetComponent<Animator>();
        if (null != animator)
        {
            animator.SetBool("Stand", true);
        }
    }
    #endregion

    /// <summary>
    /// Called from Close to invoke the OnClosed callback if one is assigned.
    /// </summary>
    void Reset()
    {
        if ( OnClosed != null )
            OnClosed();
    }
    
}
