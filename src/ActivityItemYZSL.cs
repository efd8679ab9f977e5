/*
 * Controls the warrior-trial entry, where a single button switches between entering, resetting and
 * hidden. RefreshUI reads YongZheShiLianManager to decide _opType. OnJoinBtnClick then acts on the
 * _opType stored by the most recent RefreshUI. The reset limit depends on the player's VIP level.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;


public class ActivityItemYZSL : ActivityItemBase
{
    enum opType
    {
        Enter,
        Reset,
        None,
    }
    /// <summary>
    /// Starts as None, so a click before any refresh does nothing beyond the base handler.
    /// </summary>
    opType _opType = opType.None;
    public ActivityItemYZSL(GameObject go)
        :base(go)
    {
        itemGo.itemBase = this;
    }

    public override void OnDataChanged()
    {
        base.OnDataChanged();
        if (isOpen)
        {
            RefreshUI(string.Empty);
        }
    }

    public override void RequestServerInfo()
    {
        base.RequestServerInfo();
        YongZheShiLianManager.RequestServerInfo();
    }

    public override void RefreshUI(string param = "")
    {
        base.RefreshUI(param);
        int totalResetTimes = YongZheShiLianManager.GetTotalResetTimesByVipLv(Global.Data.roleData.VIPLevel);

        BraveData data = YongZheShiLianManager.Inst.Data;

        if (data != null)
        {

            // Resets remain while the VIP-based total exceeds the resets used. For example, a
            // total of 3 with 1 used allows a reset and leaves reminTime 2.
            bool canReset = totalResetTimes > YongZheShiLianManager.Inst.ResetTimes;
            // A finished run, whether passed or dead, can only be reset. Any other state allows
            // entry.
            if (YongZheShiLianManager.Inst.IsPass || YongZheShiLianManager.Inst.Data.IsDead == 1)
            {
                if (canReset)
                {
                    _opType = opType.Reset;
                }
                else
                {
                   _opType = opType.None;
                }
            }
            else
            {
                _opType = opType.Enter;
            }
            reminTime = totalResetTimes - YongZheShiLianManager.Inst.ResetTimes;
        }
        else
        {
            // Without trial data the button hides and reminTime keeps its previous value.
            _opType = opType.None;
        }

        // A CurLevel of zero or less counts as no record.
        if (YongZheShiLianManager.Inst.CurLevel <= 0)
        {
            ContentLb.text = Localization.Get("STR_ZANWUJILU5365");
        }
        else
        {
            ContentLb.text = string.Format(Localization.Get("STR_TONGGUANDIGUAN5366"), YongZheShiLianManager.Inst.CurLevel);
        }
        TimeLb.gameObject.SetActive(true);
        TimeLb.text = string.Format(Localization.Get("STR_ZHONGZHICISHU5367"), YongZheShiLianManager.Inst.ResetTimes, totalResetTimes);

        switch (_opType)
        {
            case opType.Enter:
                JoinBtn.Text = Localization.Get("STR_QIANWANG78");
                JoinBtn.gameObject.SetActive(true);
                break;
            case opType.Reset:
                JoinBtn.Text = Localization.Get("STR_ZHONGZHI5368");
                JoinBtn.gameObject.SetActive(true);
                break;
            case opType.None:
                JoinBtn.gameObject.SetActive(false);
                break;
        }
    }

    public override void OnJoinBtnClick()
    {
        base.OnJoinBtnClick();
        switch (_opType)
        {
            case opType.Enter:
                YongZheShiLianManager.RequestEnterFuBen();
                break;
            case opType.Reset:
                // Passes null, so the reset goes through the same handler as the trial window's
                // reset button.
                ActivityWarriorTestUILogic.OnBtnResetClick(null);
                break;
            case opType.None:
                break;
        }
    }
}
