/*
 * Displays the tower-sweep activity entry: the sweep count and the highest floor cleared.
 * RequestServerInfo asks the server for tower info. RefreshUI reads the reply when it arrives as a
 * colon-separated param. OnSaoDangOver adds one sweep locally without waiting for another reply.
 */
using System;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;

public class ActivityItemWMT : ActivityItemBase
{
    private int sweepTimes;
    private int curCeng;
    /// <summary>
    /// Starts at 1, so the label has a nonzero total before any server data arrives.
    /// </summary>
    private int sweepTotalTimes = 1;
    public ActivityItemWMT(GameObject go)
        : base(go)
    {
        itemGo.itemBase = this;
    }

    public override void OnDataChanged()
    {
        base.OnDataChanged();
        if (isOpen)
        {
            JoinBtn.Text = Localization.Get("STR_Tips_ChaKan");
            ContentLb.gameObject.SetActive(true);
            TimeLb.gameObject.SetActive(true);

            RefreshUI(string.Empty);
        }
    }

    public override void RequestServerInfo()
    {
        base.RequestServerInfo();
        GameInstance.Game.SpriteQureyWanmotaInfo();
    }

    public override void RefreshUI(string param = "")
    {
            base.RefreshUI(param);
            // param is expected as "floor:sweeps:total". For example, "12:1:3" shows 1 of 3 sweeps
            // and floor 12. An empty param keeps the values already stored.
            if (!string.IsNullOrEmpty(param))
            {
                string[] tempStr=param.Split(':');
                curCeng = Global.SafeConvertToInt32(tempStr[0]);
                sweepTimes = Global.SafeConvertToInt32(tempStr[1]);
                sweepTotalTimes = Global.SafeConvertToInt32(tempStr[2]);
            }
            ContentLb.text = string.Format(Localization.Get("STR_SAODANGCISHU5361"), sweepTimes, sweepTotalTimes);
            ContentLb1.gameObject.SetActive(true);
            ContentLb1.text = string.Format(Localization.Get("STR_DANGQIANTONGGUANCENG5362"), curCeng);
            reminTime = 1;
    }

    public void OnSaoDangOver()
    {
        // Pre-increment, so the label shows the count after the sweep that just finished.
        ContentLb.text = string.Format(Localization.Get("STR_SAODANGCISHU5361"), ++sweepTimes, sweepTotalTimes);
    }

    public override void OnJoinBtnClick()
    {
        base.OnJoinBtnClick();
        OnItemClick();
    }
}
