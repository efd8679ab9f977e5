/*
 * Shows the angel-temple activity entry as a "view" entry. Its red dot follows the AngelTemple tip
 * state through an anonymous callback registered in RegHongDian.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

public class ActivityItemTSSD : ActivityItemBase
{
    public ActivityItemTSSD(GameObject go)
        :base(go)
    {
        itemGo.itemBase = this;
    }

    public override void OnDataChanged()
    {
        base.OnDataChanged();
        if (isOpen)
        {
            JoinBtn.Text = Localization.Get("STR_Tips_ChaKan");
            ContentLb.gameObject.SetActive(false);
            // A nonzero reminTime keeps the entry counted as still available.
            reminTime = 1;
        }
    }

    public override void OnJoinBtnClick()
    {
        base.OnJoinBtnClick();
        OnItemClick();
    }

    public override void RegHongDian()
    {
        // The anonymous delegate copies the tip's IsActive flag straight onto the red dot each
        // time the tip changes.
        AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(AldaRix.GameFramework.Logic.ActivityTipTypes.AngelTemple,
            delegate(int s, ActivityTipItem e)
            {
                HongDian.SetActive(e.IsActive);
            });
    }

    public override void UnRegHongDian()
    {
    }
}
