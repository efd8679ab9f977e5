/*
 * Turns the world-boss entry in the activity list into a "view" entry whose red dot follows two
 * conditions together. The dot shows only when ConfigSomething.IsBossHongDian is true and the
 * ShiJieBoss activity tip is active. RegHongDian and UnRegHongDian attach and detach the same
 * two-argument RefreshHongDian method with ActivityTipManager. UpdateTime writes the next refresh
 * time for time-limited entries only.
 */
using UnityEngine;

public class ActivityItemSJBoss : ActivityItemBase
{
    public ActivityItemSJBoss(GameObject go)
        : base(go)
    {
        itemGo.itemBase = this;
        RefreshHongDian();
    }

    /// <summary>
    /// Has the signature that ActivityTipManager callbacks need. Because registration and removal
    /// both pass this same method, UnRegHongDian can find and remove it.
    /// </summary>
    void RefreshHongDian(int type, AldaRix.GameEngine.Logic.ActivityTipItem args)
    {
        RefreshHongDian();
    }

    void RefreshHongDian()
    {
        // The check lets the dot update run safely from the constructor or a callback before the
        // UI parts exist.
        if (itemGo == null || HongDian == null)
        {
            return;
        }

        bool bossHongDian = ConfigSomething.IsBossHongDian();

        bool isActive = AldaRix.GameEngine.Logic.ActivityTipManager.IsActive(AldaRix.GameFramework.Logic.ActivityTipTypes.ShiJieBoss);
        HongDian.SetActive(bossHongDian && isActive);
    }

    public override void OnDataChanged()
    {
        base.OnDataChanged();

        if (isOpen)
        {
            JoinBtn.Text = Localization.Get("STR_Tips_ChaKan");
            ContentLb.gameObject.SetActive(false);
            reminTime = 1;
        }
        // These flags are set after the base call whether or not the entry is open, so they
        // override anything the base computed.
        timeOpen = false;
        isToday = true;
    }

    public override void UpdateTime()
    {
        if (CurActivityType != ActityBaseUILogic.UIActivityType.TimeLimit)
        {
            return;
        }

        if (TimeLb)
        {
            // Does not call the base UpdateTime. It also fills timeToOpen through the out
            // parameter, using the literal prefix passed here.
            TimeLb.text = AldaRix.GameEngine.Logic.ActivityTipManager.GetActivityTimeStrNext(beginTimeList, out timeToOpen, "刷新:");
        }
    }

    public override void OnJoinBtnClick()
    {
        base.OnJoinBtnClick();
        OnItemClick();
    }

    public override void RegHongDian()
    {
        AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(AldaRix.GameFramework.Logic.ActivityTipTypes.ShiJieBoss, RefreshHongDian);
    }

    public override void UnRegHongDian()
    {
        AldaRix.GameEngine.Logic.ActivityTipManager.UnRegActivityTipItem(AldaRix.GameFramework.Logic.ActivityTipTypes.ShiJieBoss, RefreshHongDian);
    }
}
