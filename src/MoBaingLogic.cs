/*
 * Shows a progress window driven by the static MoBaiLogic.MoBaiTime counter. After the UI loads,
 * TickProc advances that counter once per second up to 600, but only while MoBaiLogic.admireType
 * is not Type_Unknown. Each tick writes the counter to the time label as mm:ss and to ExpBar as a
 * fraction of 600. The Award button calls StopMoBai on the game instance. Close runs Reset first,
 * which stops the tick coroutine before the base close.
 */
using UnityEngine;
using System.Collections.Generic;
using Server.Data;

public class MoBaingLogic : AldaRix.UIEngine.SelroRel
{
    private const string Award = "Award";
    private const string time = "time";
    private const string ExpBar = "ExpBar";

    private TMButton m_Award;
    private UILabel m_time;
    private UISlider m_ExpBar;

    public MoBaingLogic()
        :base()
    {
    }

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_Mobaing;
    }

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }


    public override void Open()
    {
        m_bIsFullScreenUI = false;
        // If the window is already open it is closed first, so its old tick coroutine is stopped
        // before a new load starts another.
        if (isOpen())
        {
            Close();
        }

        base.Open();
        LoadUIByPath(UIConst.UI_MOBAING_PATH);
        OpenForm();
      
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        GetComponent();
    }


    protected override void OnUILoadFinish(bool bSuccess)
    {
        if (aTmUIPanel != null)
        {
            // The tick runs on the panel, so Reset can end it through
            // aTmUIPanel.StopAllCoroutines.
            StartCoroutine(TickProc(), "MoBaingLogic.TickProc");
        }

        // The stop button is visible only if the counter was below the 600 limit when loading
        // finished.
        m_Award.gameObject.SetActive(MoBaiLogic.MoBaiTime < 600);
    }


    public override void Close()
    {
        Reset();
        base.Close();
    }

    void GetComponent()
    {
        m_Award = GetTMButton(Award);
        m_time = GetLabel(time);
        m_ExpBar = GetSlider(ExpBar);
       

        m_Award.MouseLeftButtonUp = OnClickStopMoBai;
    }

    void Reset()
    {
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
    }

    void OnClickStopMoBai(GameObject go)
    {
        AldaRix.GameEngine.Network.GameInstance.Game.StopMoBai();
    }
    System.Collections.IEnumerator TickProc()
    {
        while (true)
        {
            if (MoBaiLogic.MoBaiTime < 600 && MoBaiLogic.admireType != EDiaoXiangAdmireType.Type_Unknown)
            {
                MoBaiLogic.MoBaiTime++;
            }
            long minTime = MoBaiLogic.MoBaiTime / 60;
            long secTime = MoBaiLogic.MoBaiTime % 60;
            // Values below 10 get a leading zero: 125 seconds gives minTime 2 and secTime 5, which
            // shows as 02:05.
            string minStr = (minTime / 10 > 0) ? "" + minTime : "0" + minTime;
            string secStr = (secTime / 10 > 0) ? "" + secTime : "0" + secTime;
            m_time.text = minStr + ":" + secStr;
            // The fill is the counter's share of 600, so 300 seconds gives 0.5.
            m_ExpBar.value = MoBaiLogic.MoBaiTime*1.0f /600.0f;
            // The coroutine ends once the counter reaches 600 or is negative; otherwise it waits
            // one second before the next tick.
            if (MoBaiLogic.MoBaiTime >= 0 && MoBaiLogic.MoBaiTime < 600)
            {
                yield return new WaitForSeconds(1);
            }
            else
            {
                yield break;
            }
        }
    }

}
