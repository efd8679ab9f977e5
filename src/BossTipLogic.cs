/*
 * Shows a short text tip that fades out and then closes itself. Open reloads the window, closing
 * an open copy first. InitializeComponent finds the label and the alpha tween and hooks the
 * tween's finish to Close. RefreshUI sets the text and schedules the fade after the given delay,
 * and Close clears the frame's m_BossTipLogic reference.
 */
using AldaRix.UIEngine;
using AldaRix.GameEngine;


/// <summary>
/// 世界BOSS状态显示
/// 开始时弹出，指定时间后渐隐消失
/// </summary>
public class BossTipLogic : SelroRel
{
    const string Label = "Label";
    const string Panel = "Panel";

    //**********************界面控件相关************************
    UILabel m_Label;
    TweenAlpha m_Panel;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_BossTip;
    }

    /// <summary>
    /// UI界面级别  
    /// </summary>
    /// <returns></returns>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUI;
    }

    public override void Open()
    {
        if (this.isOpen())
        {
            Close();
        }
        base.Open();

        LoadUIByPath(UIConst.UI_ACTIVITY_BossTip_PATH);
        OpenForm();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        GetComponent();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {

    }

    public override void Close()
    {
        base.Close();
        GameUIFrameLogic.GetInstance().m_BossTipLogic = null;
    }

    void GetComponent()
    {
        m_Label = GetLabel(Label);
        m_Panel = GetUITweener(Panel) as TweenAlpha;
        // Closing when the tween finishes ties the window's lifetime to the fade.
        m_Panel.onFinished.Add(new EventDelegate(() =>
        {
            Close();
        }));
    }

    void ToAlpha()
    {
        m_Panel.PlayForward();
    }

    public void RefreshUI(string text, float time)
    {
        m_Label.text = text;
        // ToAlpha is named here by a string, so renaming the method breaks the delayed fade.
        aTmUIPanel.Invoke("ToAlpha", time);
    }
}
