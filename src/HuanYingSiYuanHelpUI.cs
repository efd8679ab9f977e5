/*
 * Shows the activity's help as a separate window, loading its prefab on Open and laying a
 * full-screen blurred backdrop texture under it.
 */
using AldaRix.UIEngine;
using UnityEngine;

public class HuanYingSiYuanHelpUI : SelroRel
{
    #region 变量
    protected const string n_BtnCloseHelp = "BtnCloseHelp";

    #endregion

    protected TMButton m_BtnCloseHelp;
    protected UITexture m_HelpBlurTex;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_ActivityHYSYHelpUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// Closes an already open instance first, so each Open starts from a fresh load.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_ACTIVITY_HUANYINGSIYUAN_HELP_PATH);
        OpenForm();
    }

    /// <summary>
    /// Stops panel coroutines, then hands the blur render texture back to UIManage and clears it
    /// before the base close.
    /// </summary>
    public override void Close()
    {
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        if (m_HelpBlurTex)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_HelpBlurTex.mainTexture as RenderTexture, true);
            m_HelpBlurTex.mainTexture = null;
        }
        base.Close();
    }
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }


        m_BtnCloseHelp = GetTMButton(n_BtnCloseHelp);

        m_BtnCloseHelp.MouseLeftButtonUp = (go) =>
        {
            Close();
        };

        if (!m_HelpBlurTex)
        {
            GameObject go = new GameObject("helpBlur");
            Transform trans = go.transform;
            trans.SetParent(aTmUIPanel.transform);
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;
            m_HelpBlurTex = go.AddComponent<UITexture>();
            NGUITools.AddMissingComponent<TMUIAdaption>(go);

            if (m_HelpBlurTex != null && m_HelpBlurTex.mainTexture == null)
            {
                m_HelpBlurTex.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
                m_HelpBlurTex.height = UIRoot.list[0].manualHeight;
                m_HelpBlurTex.width = UIRoot.list[0].manualWidth;
            }

        }
    }
    protected override void OnUILoadFinish(bool bSuccess)
    {

    }

}
