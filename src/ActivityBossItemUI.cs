/*
 * Shows one boss entry in an activity list. Start looks up the boss's config row from data.BossId.
 * If the boss has a tip id and the role level meets the union requirement, Start subscribes
 * RefreshHongDian to the activity tip manager, then sets the tip marker's first visibility. Later
 * tip changes go through SetState, which grays the icon and toggles the die or lock markers.
 * OnDestroy unsubscribes under the same conditions.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

public class ActivityBossItemUI : MonoBehaviour
{
    public GameObject selectObj;
    public ShowNetImage icon;
    public UILabel bossName;
    public GameObject tip;
    public GameObject die;
    public GameObject lockGo;
    /// <summary>
    /// Must be assigned before Start runs, because Start reads data.BossId without a null check.
    /// </summary>
    public ActivityAllVO data = null;
    private BossInfoVO infoVO = null;

    void Start()
    {
        infoVO = ConfigVO<BossInfoVO>.Instance.GetData(data.BossId);

        if (infoVO != null && infoVO.HongDian > 0)
        {
            int unionreqLevel = ConfigSomething.GetBossUnionLevel(infoVO.ID, 0);
            if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.Level >= unionreqLevel)
            {
                ActivityTipManager.RegActivityTipItem(infoVO.HongDian, RefreshHongDian);
            }
        }

        bool isSelected = true;
        if (data != null && infoVO != null)
        {
            // HongDian serves as the tip id: the registration, the selection lookup and the
            // ActivityTipTypes cast all use it. The tip shows only when the boss is selected and
            // that tip type is active. With no config row, the tip keeps its scene default.
            isSelected = ConfigSomething.IsBossSelected(infoVO.HongDian);
            bool tipActive = ActivityTipManager.IsActive((ActivityTipTypes)infoVO.HongDian);
            tip.SetActive((isSelected && tipActive));
        }
    }

    /// <summary>
    /// Callback from the tip manager. An inactive tip marks the boss dead: IsActive false hides the
    /// tip, grays the icon and shows the die marker. An active tip restores the Normal look.
    /// </summary>
    private void RefreshHongDian(int type, ActivityTipItem e)
    {
        if (data != null && infoVO == null)
        {
            infoVO = ConfigVO<BossInfoVO>.Instance.GetData(data.BossId);
        }

        if (tip != null)
        {
            tip.SetActive(e.IsActive);
            if (!e.IsActive)
                SetState(BossState.Die);
            else
                SetState(BossState.Normal);
        }
    }

    private void OnDestroy()
    {
        if (infoVO == null && data != null)
        {
            infoVO = ConfigVO<BossInfoVO>.Instance.GetData(data.BossId);
        }

        // Repeats the checks from Start so the unregister matches the earlier registration. infoVO
        // is reloaded first in case Start never set it.
        if (infoVO != null && infoVO.HongDian > 0)
        {
            int unionreqLevel = ConfigSomething.GetBossUnionLevel(infoVO.ID, 0);
            if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.Level >= unionreqLevel)
                ActivityTipManager.UnRegActivityTipItem(infoVO.HongDian, RefreshHongDian);
        }
    }

    /// <summary>
    /// Die and Locked both gray the icon and differ only in which marker shows. Any other value
    /// changes nothing.
    /// </summary>
    public void SetState(BossState state)
    {
        switch (state)
        {
            case BossState.Normal:
                icon.ToGrayBitmap = false;
                die.SetActive(false);
                lockGo.SetActive(false);
                break;
            case BossState.Die:
                icon.ToGrayBitmap = true;
                die.SetActive(true);
                lockGo.SetActive(false);
                break;
            case BossState.Locked:
                icon.ToGrayBitmap = true;
                die.SetActive(false);
                lockGo.SetActive(true);
                break;
            default:
                break;
        }
    }

    public enum BossState
    {
        Normal,
        Die,
        Locked
    }

}
