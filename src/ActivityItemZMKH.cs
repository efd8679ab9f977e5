/*
 * Manages the faction bonfire or quiz entry, sharing one red-dot handler between two tip types.
 * The tip type is chosen from Data.ActivityTeam: ZMKH uses BangHuiKaoHuo and anything else uses
 * BangHuiDaTi. UnRegHongDian mirrors that choice so the same pair is removed. The join button
 * always requests the bonfire through FightTeamFireAndAnswer.
 */
using UnityEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

public class ActivityItemZMKH : ActivityItemBase
{
    public ActivityItemZMKH(GameObject go)
        : base(go)
    {
        itemGo.itemBase = this;
    }

    public override void OnDataChanged()
    {
        base.OnDataChanged();
        if (isOpen)
        {
            // The content label and RefreshUI apply only when the activity has a nonzero count.
            if (Data.ActivityTime > 0)
            {
                ContentLb.gameObject.SetActive(true);
                RefreshUI(string.Empty);
            }
            else
            {
                ContentLb.gameObject.SetActive(false);
            }
            JoinBtn.Text = Localization.Get("STR_QIANWANG78");
        }
    }
    public override void RegHongDian()
    {
        if (Data.ActivityTeam == (int)ActivityTeamType.ZMKH)
        {
            AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(AldaRix.GameFramework.Logic.ActivityTipTypes.BangHuiKaoHuo, HongDianHandler);
        }
        else
        {
            AldaRix.GameEngine.Logic.ActivityTipManager.RegActivityTipItem(AldaRix.GameFramework.Logic.ActivityTipTypes.BangHuiDaTi, HongDianHandler);
        }
    }
    /// <summary>
    /// A named method rather than a lambda, so the same delegate can be passed again in
    /// UnRegHongDian to remove it.
    /// </summary>
    private void HongDianHandler(int type, AldaRix.GameEngine.Logic.ActivityTipItem e) 
    { 
        HongDian.SetActive(e.IsActive);
    }
    public override void UnRegHongDian()
    {
        // Must choose the same tip type as RegHongDian. If ActivityTeam changes in between, the
        // wrong type is unregistered.
        if (Data.ActivityTeam == (int)ActivityTeamType.ZMKH)
        {
            AldaRix.GameEngine.Logic.ActivityTipManager.UnRegActivityTipItem(AldaRix.GameFramework.Logic.ActivityTipTypes.BangHuiKaoHuo, HongDianHandler);
        }
        else
        {
            AldaRix.GameEngine.Logic.ActivityTipManager.UnRegActivityTipItem(AldaRix.GameFramework.Logic.ActivityTipTypes.BangHuiDaTi, HongDianHandler);
        }
    }

    public override void OnJoinBtnClick()
    {
        base.OnJoinBtnClick();
        FightTeamFireAndAnswer.RequestToKaoHuo();
    }
}
