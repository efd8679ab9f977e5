/*
 * Presents the material-gathering task entry as a single daily chance, driven by
 * Global.CanGetWuZiCaiJiTask. When the task can still be taken the count reads 0 of 1 and the join
 * button shows. Otherwise it reads 1 of 1 and the entry is marked done.
 */
using UnityEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

public class ActivityItemWZCJ : ActivityItemBase
{
    public ActivityItemWZCJ(GameObject go)
        :base(go)
    {
        itemGo.itemBase = this;
    }

    public override void OnDataChanged()
    {
        base.OnDataChanged();
        int maxNum = 1;
        if (isOpen)
        {
            // reminTime is 1 or 0, so the used count maxNum - reminTime is 0 or 1.
            reminTime = Global.CanGetWuZiCaiJiTask ? 1 : 0;
            ContentLb.text = string.Format(Localization.Get("STR_CISHU5363"), maxNum - reminTime, maxNum);
            if (Global.CanGetWuZiCaiJiTask)
            {
                JoinBtn.gameObject.SetActive(true);
                JoinBtn.Text = Localization.Get("STR_Tips_ChaKan");
                SetDoneState(false);
            }
            else
            {
                JoinBtn.gameObject.SetActive(false);
                SetDoneState(true);
            }
        }
    }

    public override void OnJoinBtnClick()
    {
        base.OnJoinBtnClick();
        OnItemClick();
    }
}
