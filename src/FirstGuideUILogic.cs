/*
 * Shows a first-time guide that closes on a background click, but only after the BotAttrib label's
 * TweenAlpha has finished and set IsFinish. Earlier clicks are ignored, and a failed load closes
 * the window at once.
 */
using UnityEngine;
using AldaRix.UIEngine;

public class FirstGuideUILogic : SelroRel
{
    private GameObject bakCollider;
    
    private bool IsFinish = false;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FirstGuideUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        
    }

    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        base.Open();

        LoadUIByPath(UIConst.UI_FIRSTGUIDE_PATH);
        OpenForm();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        bakCollider = GetGameObject("FirstGuideBg");

        UIEventListener.Get(bakCollider).onClick = (s) =>
            {
                if (IsFinish)
                {
                    Close();
                }
            };

        GetLabel("BotAttrib").transform.GetComponent<TweenAlpha>().AddOnFinished(delegate
        {
            IsFinish = true;
        });
    }

}
