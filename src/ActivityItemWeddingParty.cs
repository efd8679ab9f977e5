/*
 * Controls the wedding-party activity entry, where joining also needs a party to be running.
 * OnItemClick refuses closed entries and, inside the time window, refuses when
 * WeddingPartyManager.mIsOpen is false. UpdateTime replaces the time label with the no-party text
 * in that same case.
 */
using UnityEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

public class ActivityItemWeddingParty : ActivityItemBase
{
    public ActivityItemWeddingParty(GameObject go)
        :base(go)
    {
        itemGo.itemBase = this;
    }

    public override void OnJoinBtnClick()
    {
        base.OnJoinBtnClick();
        OnItemClick();
    }

    public override void OnItemClick()
    {
        // A null Data skips this check and falls through to the time-window test.
        if (Data != null)
        {
            if (!isOpen)
            {
                Super.HintMainText(notOpenStr, 0, MainHintLogic.HintIconType.Goods);
                return;
            }
        }

        if (timeOpen)
        {
            if (!WeddingPartyManager.mIsOpen)
            {
                Super.HintMainText(Localization.Get("STR_ZANWUKECANJIAHUN308"), 0, MainHintLogic.HintIconType.Goods);
            }
            else
            {
                base.OnItemClick();
            }

            // Returns here so that, inside the time window, the base click runs at most once, and
            // only when a party is running.
            return;
        }

        base.OnItemClick();
    }

    public override void UpdateTime()
    {
        if (!isOpen)
        {
            return;
        }
        // Both early returns also skip base.UpdateTime, so closed or non-time-limited entries keep
        // their current time label.
        if (CurActivityType != ActityBaseUILogic.UIActivityType.TimeLimit)
        {
            return;
        }

        base.UpdateTime();

        if (timeOpen)
        {
            if (!WeddingPartyManager.mIsOpen)
            {
                if (TimeLb != null)
                {
                    // Runs after the base has written the time, so this text replaces it.
                    TimeLb.text = Localization.Get("STR_ZANWUKECANJIAHUN308");
                }
            }
        }
    }
}
