using System;
using System.Timers;

using UnityEngine;

using Object = UnityEngine.Object;
using Global = AldaRix.GameEngine.Logic.Global;



using AldaRix.GameEngine.Network;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using SoMessageBox = AldaRix.UIEngine.SoMessageBox;

// ReSharper disable once CheckNamespace
public class GuaJiShengDianLogic : SelroRel
{
    protected const string n_SureBtn = "SureBtn";
    protected const string n_CancelBtn = "CancelBtn";
    protected const string n_UnLockUI = "UnLockUI";
    protected const string n_TiShiUI = "TiShiUI";
    protected const string n_BG = "BG";

    protected TMButton m_SureBtn;
    protected TMButton m_CancelBtn;
    protected GameObject m_UnLockUI;
    protected GameObject m_TiShiUI;
    protected GameObject m_BG;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_GuaJiShengDian;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_Loading;
    }

    public override void Open()
    {
        // Reopening an already open window closes it first, so the panel is loaded fresh each
        // time.
        if (isOpen())
        {
            Close();
        }

        base.Open();

        m_bIsFullScreenUI = false;


        LoadUIByPath(UIConst.UI_GuaJiShengDian_PATH);

        OpenForm();
    }


    public override void Close()
    {
        // Stops coroutines on the panel before the base close tears it down, so none keep running
        // against a closed window.
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        // Restores the skeleton model on the skill window if it is open while this window closes.
        if ((SkillUILogic.Instance != null) && (SkillUILogic.Instance.isOpen()))
        {
            SkillUILogic.Instance.ShowSkeletonModel();
        }

        base.Close();

        // Depth is recalculated after closing so other layers no longer stack relative to this
        // panel.
        FlowerEffectUILogic.RefreshDepth();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();

            return;
        }

        m_aTMPanel.GetComponent<UIPanel>().depth += (50000);
        m_SureBtn = GetTMButton(n_SureBtn);
        m_CancelBtn = GetTMButton(n_CancelBtn);
        m_UnLockUI = GetGameObject(n_UnLockUI);
        m_TiShiUI = GetGameObject(n_TiShiUI);
        m_BG = GetGameObject(n_BG);

        m_SureBtn.MouseLeftButtonUp = OnSureBtnClick;
        m_CancelBtn.MouseLeftButtonUp = OnCancelBtnClick;

        FlowerEffectUILogic.RefreshDepth();

    }

    private void OnCloseBtnClick(GameObject go)
    {
        Close();
    }

    private void OnSureBtnClick(GameObject go)
    {
        SetShengDian();
    }

    /// <summary>
    /// Only hides characters and shows the dimming background; nothing here sets the idle-state
    /// flag or enables the unlock slider.
    /// </summary>
    public void SetShengDian()
    {
        //隐藏非可战斗对象 可见怪物 可见人物 
        if (Global.Data.GameScene != null)
        {
            Global.Data.GameScene.IsMonsterVisible = false;
            Global.Data.GameScene.IsLeaderVisible = false;
            Global.Data.GameScene.IsOtherRoleVisible = false;
        }
        //低版本获取画面亮度调整失败 所以采用其他方式
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
                m_BG.SetActive(true);
                break;
            case RuntimePlatform.Android:
                m_BG.SetActive(true);
                break;
            case RuntimePlatform.IPhonePlayer:
                m_BG.SetActive(true);
                break;
            default:                
                break;
        }
        // Hiding the prompt leaves only the background and the unlock control visible.
        m_TiShiUI.SetActive(false);       
      

    }

    private void OnCancelBtnClick(GameObject go)
    {
        Close();
    }

    ///调整屏幕亮度
    private void SetApplicationBrightnessTo(float Brightness)
    {
        AndroidJavaObject Activity = null;
        Activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        Activity.Call("runOnUiThread", new AndroidJavaRunnable(
                                        delegate ()
                                       { //Insert the Java plugin coad that have to run on the UI thread.
                                        AndroidJavaObject Window = null;
                                           AndroidJavaObject LayoutParams = null;
                                           Window = Activity.Call<AndroidJavaObject>("getWindow");
                                           LayoutParams = Window.Call<AndroidJavaObject>("getAttributes");
                                           LayoutParams.Set<float>("screenBrightness", Brightness);
                                           Window.Call("setAttributes", LayoutParams);
                                       }
                                   ));

    }

    /// <summary>
    /// Returns 0 when the window does not exist or is closed, so callers can treat 0 as no idle
    /// overlay.
    /// </summary>
    public static int GetDepth()
    {
        int ret = 0;

        GuaJiShengDianLogic instance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_GuaJiShengDian) as GuaJiShengDianLogic;

        if (instance != null)
        {
            if (instance.isOpen())
            {
                ret = instance.m_aTMPanel.GetComponent<UIPanel>().depth;
            }
        }

        return ret;
    }
}
