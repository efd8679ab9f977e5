/*
 * Shows the end-of-run result window. Open reloads the prefab. OnUILoadFinish finds the click
 * collider and background image, then starts a three-second coroutine on the panel that hides the
 * window through TMUITool. ShowUI, called once the controls exist, chooses the victory or defeat
 * picture and attaches the caller's click handler.
 */
using AldaRix.UIEngine;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 最后通关界面,显示胜利与失败
/// </summary>
public class ResultUILogic : SelroRel
{
    private const string n_Collider = "Collider";

    private const string n_Bg = "Bg";

    private GameObject m_Collider;

    private ShowNetImage m_Bg;

    //true胜利
    private bool mResult = false;

    public ResultUILogic()
    { }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_Result;
    }

    /// <summary>
    /// 返回窗口层次
    /// </summary>
    /// <returns>窗口层次</returns>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }

    public override void Open()
    {
        // Reopening while open closes first, which stops any auto-hide timer left over from the
        // earlier showing.
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_RESULTUI_PATH);
        OpenForm();
    }

    public override void Close()
    {
        if (aTmUIPanel != null)
            aTmUIPanel.StopAllCoroutines();
        base.Close();
    }

    /// <summary>
    /// 初始化UI
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
    }

    /// <summary>
    /// UI加载完成
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_Collider = GetGameObject(n_Collider);
        m_Bg = GetNetImage(n_Bg);
        if (aTmUIPanel)
        {
            // The timer runs on the panel, so the StopAllCoroutines call in Close cancels it.
            aTmUIPanel.StartCoroutine(delayClose(3f));
        }
    }



    private System.Collections.IEnumerator delayClose(float delay)
    {
        yield return new WaitForSeconds(delay);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_Result, false, false, true, true);
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    /// <param name="result">true胜利</param>
    public void ShowUI(bool result, UIEventListener.VoidDelegate onClick)
    {
        mResult = result;
        // This assignment replaces any earlier handler, so only the latest caller's click delegate
        // fires.
        UIEventListener.Get(m_Collider).onClick = onClick;
        string imgName = !result ? "defeat.jpg" : "victory.jpg";
        m_Bg.ShowImage("NetImages/GameRes/MU2Images/ResultUI/" + imgName);
    }
}
