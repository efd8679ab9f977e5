using Server.Data;
using System;
using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.UIEngine;
using UnityEngine;

/// <summary>
/// The screen shown while a map loads. Once it is shown, it raises WorkFinished (the caller's
/// map work), then runs the callbacks queued with SetFinishCallBack, and closes.
/// </summary>
public class LoadingMapUILogic : SelroRel
{
    private static readonly string[] SpecialMapEffects = { "XiaYu", "XiaXue", "HuoXing" };
    private static AntiAddictionData s_AntiAddiction;

    public int MapCode;

    /// <summary>
    /// What the load is for, as the caller names it (2: entering the game from the role list).
    /// </summary>
    public int LoadType;

    public EventHandler WorkFinished;

    private List<Action> m_FinishCallBacks = new List<Action>();
    private UISlider m_Progress;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_LoadingMapUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_Loading;
    }

    public override void Open()
    {
        if (isOpen())
        {
            return;
        }
        m_bIsFullScreenUI = true;
        base.Open();
        LoadUIByPath(UIConst.UI_LOADINGMAP_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_Progress = bSuccess ? GetSlider("Progress") : null;
        if (m_Progress != null)
        {
            m_Progress.value = 0f;
        }
        UILabel tip = bSuccess ? GetLabel("AntiAddiction") : null;
        if (tip != null)
        {
            tip.gameObject.SetActive(s_AntiAddiction != null);
        }
    }

    /// <summary>
    /// Finishes on the first frame after the screen is up, so it shows before the map work.
    /// </summary>
    public override void Update(float deltaTime)
    {
        if (!isUILoadFinish)
        {
            return;
        }
        if (m_Progress != null)
        {
            m_Progress.value = 1f;
        }
        EventHandler work = WorkFinished;
        WorkFinished = null;
        if (work != null)
        {
            work(this, EventArgs.Empty);
        }
        List<Action> callBacks = new List<Action>(m_FinishCallBacks);
        m_FinishCallBacks.Clear();
        for (int i = 0; i < callBacks.Count; i++)
        {
            callBacks[i]();
        }
        Close();
    }

    public override void Close()
    {
        WorkFinished = null;
        m_FinishCallBacks.Clear();
        base.Close();
    }

    public void SetFinishCallBack(Action callBack)
    {
        if (callBack != null)
        {
            m_FinishCallBacks.Add(callBack);
        }
    }

    /// <summary>
    /// The anti-addiction notice the screen shows; null shows none.
    /// </summary>
    public static void SetAntiAddiction(AntiAddictionData data)
    {
        s_AntiAddiction = data;
    }

    /// <summary>
    /// Destroys the weather the last map hung on the main camera (rain, snow, sparks), before
    /// another scene loads.
    /// </summary>
    public static void ClearSpeicalMapEffect()
    {
        Camera camera = UIManage.GetInstance().MainCamera;
        if (camera == null)
        {
            return;
        }
        Transform root = camera.transform;
        for (int i = root.childCount - 1; i >= 0; i--)
        {
            GameObject child = root.GetChild(i).gameObject;
            for (int j = 0; j < SpecialMapEffects.Length; j++)
            {
                if (child.name.StartsWith(SpecialMapEffects[j]))
                {
                    UnityEngine.Object.Destroy(child);
                    break;
                }
            }
        }
    }
}
