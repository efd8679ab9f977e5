/*
 * Handles the cross-server alliance activity entry, which only allows players who belong to a
 * faction. UpdateTime sets isToday from whether explicit open dates exist, then shows the join
 * button only while the entry is open and inside its time window. OnJoinBtnClick skips the base
 * click handler and goes straight to OnItemClick, where the faction check runs. The red-dot hooks
 * are left empty.
 */
using UnityEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;

public class ActivityItemSYZHB : ActivityItemBase
{
    public ActivityItemSYZHB(GameObject go)
        : base(go)
    {
        itemGo.itemBase = this;
        // Records which window to return to after leaving this activity's screen.
        m_goBackWinType = E_UIWindows_Type.E_UIWindows_KuaFuActivity;
    }

    public override void RequestServerInfo()
    {
        base.RequestServerInfo();
    }

    public override void OnDataChanged()
    {
        base.OnDataChanged();
        if (isOpen)
        {
            // The content label is shown only when the activity has a count. With a count of zero
            // it stays hidden and RefreshUI is not called.
            if (Data.ActivityTime > 0)
            {
                ContentLb.gameObject.SetActive(true);
                RefreshUI(string.Empty);
            }
            else
            {
                ContentLb.gameObject.SetActive(false);
            }

            JoinBtn.Text = Localization.Get("STR_Tips_ChaKan");
        }
    }

    public override void UpdateTime()
    {
        // isToday must be set before base.UpdateTime runs, because the base time calculation reads
        // it. Entries with listed open dates are not treated as running every day.
        if (openDate != null && openDate.Length > 0)
        {
            isToday = false;
        }
        else
        {
            isToday = true;
        }

        base.UpdateTime();

        JoinBtn.gameObject.SetActive(isOpen&&timeOpen);
    }

    public override void OnJoinBtnClick()
    {
        OnItemClick();
    }

    public override void OnItemClick()
    {
        if (isOpen)
        {
            // A Faction of zero or less means the player has no faction, so the click stops with a
            // hint. A closed entry skips this check and goes to the base handling.
            if (Global.Data.roleData.Faction <= 0)
            {
                Super.HintMainText(Localization.Get("STR_NINMEIYOUZHANMENGWU319"), 0, MainHintLogic.HintIconType.Goods);

                return;
            }
        }

        base.OnItemClick();
    }

    public override void RefreshUI(string param = "")
    {
        base.RefreshUI(param);
    }

    public override void RegHongDian()
    {
    }

    public override void UnRegHongDian()
    {
    }
}
