/*
 * Two-state chat lock switch. Clicking the background flips IsOpen, tweens the knob from its
 * current position to x = 28 when locking or x = -28 when unlocking, and swaps the sprites through
 * SetIsOpen. Only the switch to open raises DPSelectedItem, with ShowFlagUpdate set to true.
 * IsOpenInfo applies the same state from code without raising the event.
 */
using System.Linq;
using System.Windows;

using AldaRix.GameFramework;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

using UnityEngine;

public class ChatLock : UserControl
{
    public UISprite LockBtn;
    public UISprite LockBak;
    public UISprite LockClose;
    public UISprite LockOpen;
    public TweenPosition LockBtnPosition;
    public DPSelectedItemEventHandler DPSelectedItem;
    public bool IsOpen = true;

    protected override void InitializeComponent()
    {
        UIEventListener.Get(LockBak.gameObject).onClick = delegate(GameObject e)
        {
            if (IsOpen)
            {
                IsOpen = false;
                if (null != LockBtnPosition)
                {
                    LockBtnPosition.from = LockBtn.gameObject.transform.localPosition;
                    LockBtnPosition.to = new Vector3(28, LockBtn.gameObject.transform.localPosition.y, LockBtn.gameObject.transform.localPosition.z);
                    LockBtnPosition.ResetToBeginning();
                    LockBtnPosition.enabled = true;
                    LockBtnPosition.Play(true);
                }
                SetIsOpen("Talk_Button_SuoDingSlot1", "Talk_Button_Suo");
            }
            else
            {
                IsOpen = true;
                if (null != LockBtnPosition)
                {
                    LockBtnPosition.from = LockBtn.gameObject.transform.localPosition;
                    LockBtnPosition.to = new Vector3(-28, LockBtn.gameObject.transform.localPosition.y, LockBtn.gameObject.transform.localPosition.z);
                    LockBtnPosition.ResetToBeginning();
                    LockBtnPosition.enabled = true;
                    LockBtnPosition.Play(true);
                }
                DPSelectedItem(this, new DPSelectedItemEventArgs { ShowFlagUpdate = IsOpen });
                SetIsOpen("Talk_Button_SuoDingSlot2", "Talk_Button_KaiSuo");
            }
            Debug.LogError("IsOpen == " + IsOpen);
        };
    }

    /// <summary>
    /// Sets the lock state from code, with the same tween and sprites as a click but without
    /// notifying listeners.
    /// </summary>
    public void IsOpenInfo(bool open)
    {
            // Returning on an unchanged state keeps the tween from replaying on a knob that is
            // already in place.
            if (IsOpen == open)
                return;

            if (open)
            {
                IsOpen = true;
                if (null != LockBtnPosition)
                {
                    // The tween starts from the current position, so a slide that is still running
                    // continues from where the knob is.
                    LockBtnPosition.from = LockBtn.gameObject.transform.localPosition;
                    LockBtnPosition.to = new Vector3(-28, LockBtn.gameObject.transform.localPosition.y, LockBtn.gameObject.transform.localPosition.z);
                    LockBtnPosition.ResetToBeginning();
                    LockBtnPosition.enabled = true;
                    LockBtnPosition.Play(true);
                }
                SetIsOpen("Talk_Button_SuoDingSlot2", "Talk_Button_KaiSuo");
            }
            else
            {
                IsOpen = false;
                if (null != LockBtnPosition)
                {
                    LockBtnPosition.from = LockBtn.gameObject.transform.localPosition;
                    LockBtnPosition.to = new Vector3(28, LockBtn.gameObject.transform.localPosition.y, LockBtn.gameObject.transform.localPosition.z);
                    LockBtnPosition.ResetToBeginning();
                    LockBtnPosition.enabled = true;
                    LockBtnPosition.Play(true);
                }
                SetIsOpen("Talk_Button_SuoDingSlot1", "Talk_Button_Suo");
            }
    }
    void Start()
    {
    }

    /// <summary>
    /// bak goes to the background sprite and loc to the lock icon. MakePixelPerfect resizes each
    /// sprite to its new image.
    /// </summary>
    public void SetIsOpen(string bak,string loc)
    {
        LockBak.spriteName = bak;
        LockBak.MakePixelPerfect();
        LockClose.spriteName = loc;
        LockClose.MakePixelPerfect();
    }
}
