/*
 * Shows one gift entry's state in a list item. State 0 shows the get button, the colored sprite
 * and a per-second countdown to one day after mTime; any other state shows the look button, the
 * grey sprite and fixed text. The countdown runs by InvokeRepeating calling TickOut, which counts
 * CurrentTme down and switches to the expired text at zero.
 */
using System;
using AldaRix.UIEngine;
using UnityEngine;

public class FightTeamGiftItem : MonoBehaviour
{
    public UILabel Lbl_MemberName;
    public UILabel Lbl_GiftState;
    public UISprite Spr_Gift;
    public UISprite Spr_GiftGrey;
    public TMButton Btn_Get;
    public TMButton Btn_Look;
    public long HongBaoId;
    /// <summary>
    /// These public fields are not read by this class.
    /// </summary>
    public int MaxHongBaoCount;
    public bool isGuoQi;
    public string PlayerName = string.Empty;
    public int HongbaoSate;
    private long CurrentTme;
    public void SetHongBaoState(int state,long mTime)
    {
        HongbaoSate = state;
        // Cancelling first stops a countdown left from an earlier call, so repeated calls never
        // stack timers.
        CancelInvoke("TickOut");
        Btn_Get.gameObject.SetActive(state == 0);
        Btn_Look.gameObject.SetActive(state != 0);
        Spr_Gift.gameObject.SetActive(state == 0);
        Spr_GiftGrey.gameObject.SetActive(state != 0);

        if (state == 0)
        {
            // Multiplying by 10000 turns mTime, read as milliseconds, into DateTime's
            // 100-nanosecond ticks; the result is compared with local DateTime.Now.
            DateTime timeNew = new DateTime(mTime*10000);
            timeNew = timeNew.AddDays(1);
            DateTime currentTime = System.DateTime.Now;
            TimeSpan Ts = timeNew - currentTime;
            if (Ts.TotalSeconds > 0)
            {
                // The remaining time is truncated to whole seconds; the first tick runs
                // immediately, so the label shows one second less at once.
                CurrentTme = (long)Ts.TotalSeconds;
                InvokeRepeating("TickOut", 0, 1.0f);
            }
            else
            {
                Lbl_GiftState.text = (UIConst.Color_Str_Normal +
                               Localization.Get("STR_JULIGUOQI5821") + UIConst.Color_Str_Red + Localization.Get("STR_YIGUOQI630"));
            }
        }
        else if (state == 1)
        {
            Lbl_GiftState.text = (UIConst.Color_Str_Normal +
                          Localization.Get("STR_HONGBAOZHUANGTAI5822") + UIConst.Color_Str_Red + Localization.Get("STR_TASK_DAILYTASK_ALREAD_GET")); 
        }
        else
        {
            Lbl_GiftState.text = (UIConst.Color_Str_Normal +
                          Localization.Get("STR_HONGBAOZHUANGTAI5822") + UIConst.Color_Str_Red + Localization.Get("STR_YIQIANGWAN5823"));
        }
    }


    void TickOut()
    {
        CurrentTme--;
        if (CurrentTme<=0)
        {
            // Clamps to zero and stops the repeat, so the expired text is written only once.
            CurrentTme = 0;
            CancelInvoke("TickOut");
            Lbl_GiftState.text =  UIConst.Color_Str_Normal + Localization.Get("STR_JULIGUOQI5821") + UIConst.Color_Str_Red + Localization.Get("STR_YIGUOQI630");
        }
        else
        {
            Lbl_GiftState.text = UIConst.Color_Str_Normal + Localization.Get("STR_JULIGUOQI5821") + UIHelper.FormatSecs2(CurrentTme, "-");
        }


    }
}
