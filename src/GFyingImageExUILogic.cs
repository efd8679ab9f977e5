/*
 * Shows a newly unlocked feature described by a SystemOpenVO, then flies its panel to a target
 * component and notifies DPSelectItem. Callers set itemData with InitPart before Open.
 * OnUILoadFinish registers the static Instance and calls OnStartShow, which fills the texts and
 * image and starts a Delay_Time-second coroutine that submits on its own. OnSubmit acts once per
 * show, guarded by uiReady and start, which Reset clears on Close. The panel hides itself while
 * the pet-fusion result window is open, and shows again through the panel Callback when it is
 * re-enabled.
 */
using UnityEngine;
using System.Collections;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameFramework.Logic;
using System;

public class GFyingImageExUILogic : HideBaseLogic
{
    public const int Delay_Time = 5;
    private const string Submit = "Submit";
    private const string JiaoBiao = "JiaoBiao";
    private const string TextDesc = "TextDesc";
    private const string IconName = "IconName";
    private const string Title = "Title";

    private const string FlyPanel = "FlyPanel";
    private const string MainPanel = "MainPanel";

	private const string xingongnengkaiqi = "xingongnengkaiqi";
    private const string ImageOne = "ImageOne";
    private const string ImageTwo = "ImageTwo";
    private TMButton m_Submit;
    private UISprite m_JiaoBiao;
    private UILabel m_TextDesc;
    private UILabel m_IconName;
    private UILabel m_Title;

    private GameObject m_FlyPanel;
    private GameObject m_MainPanel;

	private GameObject m_xingongnengkaiqi;
    private ShowNetImage m_ImageOne;
    private ShowNetImage m_ImageTwo;

    [NonSerialized]
    public EventHandler DPSelectItem;
    /// <summary>
    /// Set by OnSubmit so that the button and the delayed coroutine start only one flight.
    /// </summary>
    private bool start = false;
    private bool uiReady = false;
    private UnityEngine.Component _Target;
    /// <summary>
    /// Set when the panel is disabled, so the next enable replays OnStartShow with the intro
    /// animation disabled.
    /// </summary>
    private bool ShowReset = false;

    public SystemOpenVO itemData;



    public static GFyingImageExUILogic Instance;

    public UnityEngine.Component Target
    {
        get { return _Target; }
        set { _Target = value; }
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_GFyingImage;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }

    public override void Open()
    {
        if (isOpen())
        {
            // An open window is shown again instead of being reloaded. Both paths reach OnUIReady,
            // which sets uiReady and plays the music.
            ShowControl();
        }
        else
        {
            base.Open();
            TMTools.PlaySoundAudio(41);
            LoadUIByPath(UIConst.UI_GFYINGIMAGEEX_PATH);
            OpenForm();
        }
        OnUIReady();
    }
    public override void Close()
    {
        Reset();
        base.Close();
        Instance = null;
        // Closing this window makes the pet-fusion window's panel visible again, undoing the hide
        // in OnStartShow.
        PetHeChengSuccessUI a = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_JingLin_HeCheng) as PetHeChengSuccessUI;
        if (a != null && a.isOpen())
        {
            a.aTmUIPanel.gameObject.SetActive(true);
        }
        AldaRix.GameEngine.Logic.Global.Data.WaitingForSystemHelp = false;
    }

    /// <summary>
    /// Disabling the panel only marks ShowReset; re-enabling it then calls OnStartShow.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_Submit = GetTMButton(Submit);
        m_JiaoBiao = GetSprite(JiaoBiao);
        m_TextDesc = GetLabel(TextDesc);
        m_IconName = GetLabel(IconName);
        m_Title = GetLabel(Title);

        m_FlyPanel = GetGameObject(FlyPanel);
        m_MainPanel = GetGameObject(MainPanel);

        m_xingongnengkaiqi = GetGameObject(xingongnengkaiqi);
        m_ImageOne = GetNetImage(ImageOne);
        

        m_Submit.MouseLeftButtonUp = s =>
        {
            OnSubmit();
        };
        aTmUIPanel.Callback = (isEnable) =>
        {
            if (isEnable)
            {
                if (ShowReset)
                {
                    OnStartShow();
                }
            }
            else
            {
                ShowReset = true;
            }
        };
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        Instance = this;
        OnStartShow();
    }

    private void OnStartShow()
    {
       
        // A replay after a disable turns the intro animation off. The first show turns it on and
        // activates its object.
        if (ShowReset)
        {
            Animation xingongnengkaiqiAni = m_xingongnengkaiqi.GetComponentInChildren<Animation>();
            if (xingongnengkaiqiAni != null)
            {
                xingongnengkaiqiAni.enabled = false;
            }
        }
        else
        {
            Animation xingongnengkaiqiAni = m_xingongnengkaiqi.GetComponentInChildren<Animation>();
            if (xingongnengkaiqiAni != null)
            {
                xingongnengkaiqiAni.enabled = true;
            }
            m_xingongnengkaiqi.SetActive(true);
        }
        ShowReset = false;
        RefreshStaticUI();

        // This window's panel stays hidden while the pet-fusion window is open and is shown
        // otherwise.
        PetHeChengSuccessUI a = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_JingLin_HeCheng) as PetHeChengSuccessUI;
        if (a != null)
        {
            if (a.isOpen())
            {
                if (aTmUIPanel != null)
                    aTmUIPanel.gameObject.SetActive(false);
            }
            else
            {
                if (aTmUIPanel != null)
                    aTmUIPanel.gameObject.SetActive(true);
            }
        }
    }

    private void RefreshStaticUI()
    {
        // Without itemData the window closes.
        if (itemData == null)
        {
            MUDebug.LogError("策划测试---------------------->itemData is Null");
            Close();
            return;
        }
        m_TextDesc.text = itemData.Description;
        m_IconName.text = itemData.Name;
        m_MainPanel.SetActive(true);
        // Orders 12 to 15 take the image from the Skill folder and all other orders from Hybrid.
        // For example, Order 13 uses the Skill path.
        if (itemData.Order >= 12 && itemData.Order <= 15)
        {
            m_ImageOne.URL = "NetImages/GameRes/Images/Skill/" + itemData.ImageOne;
        }
        else
        {
            m_ImageOne.URL = "NetImages/GameRes/Images/Hybrid/" + itemData.ImageOne;
        }
        // An ImageTwo value of "1" selects the other title text.
        if (itemData.ImageTwo.Equals("1"))
        {
            m_Title.text = Localization.Get("STR_LINGWUXINJINENG6417");
        }
        else
        {
            m_Title.text = Localization.Get("STR_XINGONGNENGKAIQI1427");
        }
        
        StartCoroutine(DelayOnSubmit(), "GFyingImageExUILogic.DelayOnSubmit", false);
    }

    /// <summary>
    /// 重置数据
    /// </summary>
    private void Reset()
    {
        start = false;
        uiReady = false;
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
    }

    private IEnumerator DelayOnSubmit()
    {
        yield return new WaitForSeconds(Delay_Time);
        OnSubmit();
    }

    private void OnSubmit()
    {
        // Both the Submit button and DelayOnSubmit arrive here; after the first arrival, start
        // blocks every later one until Reset.
        if (uiReady && !start)
        {
            start = true;
            m_MainPanel.SetActive(false);
            FlyToTarget();
            m_IconName.text = string.Empty;
            if (m_xingongnengkaiqi.activeSelf)
            {
                m_xingongnengkaiqi.SetActive(false);
            }
        }
    }

    public override void Update(float deltaTime)
    {
        
    }

    private void FlyToTarget()
    {
        if (itemData != null)
        {
            // The event carrying itemData.Order is dispatched whether or not a target exists.
            AldaRix.GameEngine.Logic.Global.GlobalEventDispatcher.dispatchEvent(new PlayGameContolEvent(PlayGameControlEvents.EventMenuIconBoxAddIcon, itemData.Order));
        }
        //飞行对象可能为null 则将飞行效果替换为停留DPSelectItem
        if (null != Target)
        {
            // The target's world position is converted into the panel's local space, and FlyPanel
            // moves there over 0.75 seconds.
            var position = TweenPosition.Begin(m_FlyPanel, 0.75f, aTmUIPanel.transform.InverseTransformPoint(_Target.transform.position));
            position.SetOnFinished(() =>
            {
                OnMoveFinished();
            });
        }
        else
        {
            // With no target, the handler is called and the window hidden at once. With no handler
            // either, the window stays as it is.
            if (DPSelectItem != null)
            {
                DPSelectItem(this, EventArgs.Empty);
                HideControl();
            }
        }
    }
    /// <summary>
    /// 设置动态战魂
    /// </summary>
    public void ActiveNewZhanHun(string url,string zhanHunName, string jiaoBiaoPic)
    {
        MUDebug.LogError("策划测试---------------------->ActiveNewZhanHun");
        m_TextDesc.text = string.Empty;
        m_IconName.text = string.Empty;
        m_MainPanel.SetActive(true);
        m_ImageOne.URL = url;
        // The image is forced to 80 by 80.
        m_ImageOne.Width = 80;
        m_ImageOne.Height = 80;
        m_TextDesc.text = zhanHunName;
        m_JiaoBiao.gameObject.SetActive(true);
        m_JiaoBiao.spriteName = jiaoBiaoPic;
        StartCoroutine(DelayOnSubmit(), "GFyingImageExUILogic.DelayOnSubmit", false);
    }

    /// <summary>
    /// The FlyPanel animation plays, and the wait for its end starts only when a handler is set.
    /// </summary>
    private void OnMoveFinished()
    {
        if (null != m_FlyPanel.GetComponent<Animation>())
        {
            m_FlyPanel.GetComponent<Animation>().Play();
            if (DPSelectItem!=null)
            aTmUIPanel.StartCoroutine<bool>(AnimationState());
        }
    }

    /// <summary>
    /// Polls every 0.1 seconds until the animation stops, then calls the handler and hides the
    /// window.
    /// </summary>
    private IEnumerator AnimationState()
    {
        while (true)
        {
            if (m_FlyPanel.GetComponent<Animation>().isPlaying)
            {
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                DPSelectItem(this, EventArgs.Empty);
                HideControl();
                break;
            }
        }
    }

    public void InitPart(SystemOpenVO itemData)
    {
        this.itemData = itemData;
    }

    public void OnUIReady()
    {
        uiReady = true;
        // Music plays only when itemData names a track, and NPC sounds are stopped first.
        if (itemData != null && !string.IsNullOrEmpty(itemData.Music))
        {
            AldaRix.GameEngine.Logic.Global.CloseNPCAllSound(0);
            AldaRix.GameFramework.Logic.Super.PlayYinDaoSound(itemData.Music, false, false);
        }
    }
}
