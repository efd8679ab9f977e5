/*
 * Runs a scene countdown panel. InitState sets the phase and the seconds, the CurrentState setter
 * writes the phase text, and the TickTic coroutine started in InitializeComponent lowers the count
 * once a second and reformats it. The leave button exits through an NPC script call; in the lower
 * states a confirmation box comes first. Close resets the phase and count and stops the panel's
 * coroutines before base.Close.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using UnityEngine;
using System.Collections;

public class TongYongTimeStateLogic : SelroRel
{
    #region 属性

    // Root/Window/Control/Btn_Leave1
    private const string Btn_Leave = "Btn_Leave";
    // Root/Window/Control/LblTimeTic
    private const string LblTimeTic = "LblTimeTic";
    //Root/Window/Control/LblShow
    private const string LblState = "LblState";

    //btn
    private TMButton m_Btn_Leave;
    //time
    private UILabel m_LblTimeTic;
    //lbl
    private UILabel m_LblState;

    /// <summary>
    /// Changed only through CurrentState, so the label keeps up with it.
    /// </summary>
    private SceneStates m_CurrentState = SceneStates.None;
    private int CurrentTimes = 0;
    #endregion
    #region 重载函数
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_TongYongTimeState;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }

    public override void Open()
    {
        if (isOpen()) Close();
        base.Open();
        LoadUIByPath(UIConst.UI_TONGYONGSTATE_PATH);
        OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {

    }

    public override void Close()
    {
        //这里面删除所有静态信息
        CurrentState = SceneStates.None;
        CurrentTimes = 0;
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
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

        m_Btn_Leave = GetTMButton(Btn_Leave);
        m_LblTimeTic = GetLabel(LblTimeTic);
        m_LblState = GetLabel(LblState);

        m_Btn_Leave.MouseLeftButtonUp = delegate(GameObject s)
        {
            LeaveScene();
        };

        CurrentState = SceneStates.None;
        CurrentTimes = 0;
        StartCoroutine(TickTic(), "TongYongTimeStateLogic.TickTic", false);
    }

    #endregion

    #region 逻辑接口
    private SceneStates CurrentState
    {
        get
        {
            return m_CurrentState;
        }
        set
        {
            m_CurrentState = value;
            // Labels are written only once InitializeComponent has bound them. None clears both
            // labels, and Task and Clear share one text.
            if (m_LblState != null)
            {
                switch (value)
                {
                    case SceneStates.None:
                        m_LblTimeTic.text = string.Empty;
                        m_LblState.text = string.Empty;
                        break;
                    case SceneStates.Enter:
                        m_LblState.text = Localization.Get("STR_RUCHANGSHIJIAN4997");
                        break;
                    case SceneStates.Task:
                        m_LblState.text = Localization.Get("STR_LIKAISHIJIAN4998");
                        break;
                    case SceneStates.Clear:
                        m_LblState.text = Localization.Get("STR_LIKAISHIJIAN4998");
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Writes the time label directly, so InitializeComponent must have run first. The seconds are
    /// formatted by UIHelper.FormatSecs1 with ':' as the separator.
    /// </summary>
    public void InitState(SceneStates state, int time)
    {
        CurrentState = state;
        CurrentTimes = time;
        m_LblTimeTic.text = UIHelper.FormatSecs1(CurrentTimes, ":");
    }

    public void LeaveScene()
    {
        // States whose numeric value is below 200 ask for confirmation first; the exit script and
        // Close then run only on confirm.
        if ((int)CurrentState < 200)
        {
            TMUITool.MessageBox(
                TMUITool.GetStringByLocalization("STR_OUT_COPYBATTLE"),
                delegate(GameObject sv)
                {
                    GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                    this.Close();
                },
                null, string.Empty, string.Empty, true, -1, null, null, true);
        }
        else
        {
            GameInstance.Game.SpriteRunNPCScript(1000000, 10);
            this.Close();
        }
    }
    public IEnumerator TickTic()
    {
        while (true)
        {
            // Counting stops at 0, but the loop keeps waiting a second at a time until the
            // coroutines are stopped.
            if (CurrentTimes > 0)
            {
                CurrentTimes--;
                m_LblTimeTic.text = UIHelper.FormatSecs1(CurrentTimes, ":");
            }
            yield return new WaitForSeconds(1f);
        }
    }
    #endregion
}
