/*
 * Counts down in real time for a dialog. Start fixes the end moment and sets the OK button's
 * sprites. Each frame, Update shows the remaining whole seconds through the contentA format. At
 * zero it enables OK and shows contentB. When a title label exists, it also calls CloseFunc with
 * the cancel button. The static g_OverTime shares the last seconds shown and resets to zero on
 * destroy.
 */
using System;
using UnityEngine;
public class TimerUI : MonoBehaviour
{
    public TMButton bmOk;
    public TMButton bmCancel;
    public UILabel labelTitle;
    private bool isStartTimer;
    private float EndTime;
    public string contentA = string.Empty;
    public string contentB = string.Empty;
    public float totalTime;
    public Action<TimerUI, GameObject> CloseFunc;
    public static float g_OverTime;
    private void Start()
    {
        this.isStartTimer = true;
        // realtimeSinceStartup ignores Time.timeScale, so the countdown still runs while the game
        // is paused.
        this.EndTime = Time.realtimeSinceStartup + this.totalTime;
        this.bmOk.hoverSprite = "AnNiu01_2ZI";
        this.bmOk.disabledSprite = "AnNiu02_2ZI_Hui";
        this.bmOk.normalSprite = "AnNiu01_2ZI";
        this.bmOk.pressedSprite = "AnNiu01_2ZI";
    }
    private void Update()
    {
        if (!this.isStartTimer)
        {
            return;
        }
        // The cast truncates. With totalTime 5, after 0.3 s, 4.7 s remain and 4 is shown.
        int secondsLeft = (int)(this.EndTime - Time.realtimeSinceStartup);
        if (secondsLeft <= 0)
        {
            secondsLeft = 0;
            // Clearing the flag makes the zero branch run only once, so CloseFunc fires a single
            // time.
            this.isStartTimer = false;
            this.bmOk.isEnabled = true;
            this.bmOk.Refresh();
        }
        // Without a title label, CloseFunc is never called, even though the OK button is still
        // enabled.
        if (this.labelTitle != null)
        {
            if (secondsLeft <= 0)
            {
                this.labelTitle.text = this.contentB;
                if (this.CloseFunc != null)
                {
                    this.CloseFunc(this, this.bmCancel.gameObject);
                }
            }
            else
            {
                TimerUI.g_OverTime = (float)secondsLeft;
                this.labelTitle.text = string.Format(this.contentA, secondsLeft);
            }
        }
    }
    private void OnDestroy()
    {
        this.EndTime = 0f;
        this.CloseFunc = null;
        TimerUI.g_OverTime = 0f;
    }
}
