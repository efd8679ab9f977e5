/*
 * Shows the activity card for one level-banded activity, picking the config row that matches the
 * player's level. OnDataChanged picks that row into m_CurVO, refreshes the count text and relabels
 * the join button. RefreshUI turns a remaining-count string and the row's total into the count
 * label, the join button and the done state. UpdateTime writes a staged countdown from the base
 * schedule fields into the time label.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;
using AldaRix.GameEngine;
using System.Collections.Generic;
using AldaRix.GameFramework.Logic;

public class ActivityItemSJHJ : ActivityItemBase
{
    #region 固定字符串
    /// <summary>
    /// Config row chosen by OnDataChanged; RefreshUI reads its ActivityTime as the total count.
    /// </summary>
    private ActivityAllVO m_CurVO;
    /// <summary>
    /// Reused by GetActivityTimeStr, which clears it before each build.
    /// </summary>
    private System.Text.StringBuilder m_StringBuilder = new System.Text.StringBuilder();
    #endregion
    public ActivityItemSJHJ(GameObject go)
        : base(go)
    {
        itemGo.itemBase = this;
    }


    public override void OnDataChanged()
    {
        base.OnDataChanged();

        ListView<ActivityAllVO> voArr = ActivityShowUIBaseLogic.GetVoData(ActivityTeamType.ShuiJingHuanJing);
        if (voArr == null)
        {
            return;
        }
        for (int i = 0; i < voArr.Count; i++)
        {
            // Both level bounds are inclusive: at level 35 with rows 1–30 and 31–60, the second
            // row is chosen.
            if (Global.Data.roleData.Level >= voArr[i].MinLevel && Global.Data.roleData.Level <= voArr[i].MaxLevel)
            {
                m_CurVO = voArr[i];
                break;
            }
        }

        // With no matching band, the first row is used, so an empty list is the only case that
        // logs and stops.
        if (m_CurVO == null && voArr.Count > 0)
        {
            m_CurVO = voArr[0];
        }
        if (m_CurVO == null)
        {
            MUDebug.LogError("没有找到对应等级的水晶幻境");
            return;
        }

        // No param is passed here, so the remaining count is 0 and a non-negative total shows the
        // full-used state until a later call passes the count.
        RefreshUI();
        JoinBtn.Text = Localization.Get("STR_Tips_ChaKan");
    }

    public override void RefreshUI(string param = "")
    {
        base.RefreshUI(param);
        if (isOpen)
        {
            int remainCount = 0;
            int totalNum = 0;
            if (m_CurVO != null)
            {
                totalNum = m_CurVO.ActivityTime;
            }
            if (!string.IsNullOrEmpty(param))
            {
                // Throws on text that is not an integer.
                remainCount = int.Parse(param);
            }

            string countCaption = Localization.Get("STR_CISHU5341");
            // A negative total means no limit; reminTime is set to 1 so the item counts as having
            // attempts left.
            if (totalNum < 0)
            {
                ContentLb.text = string.Format(Localization.Get("STR_BUXIAN5342"), countCaption);
                reminTime = 1;
            }
            else
            {
                reminTime = remainCount;
                if (reminTime <= 0)
                {
                    // Nothing left: the count reads total/total, e.g. 3/3, the join button is
                    // hidden and the item is marked done.
                    ContentLb.text = string.Format("[8DACC8]{0}[-]{1}/{2}", countCaption, totalNum, totalNum);
                    ContentLb.gameObject.SetActive(true);
                    JoinBtn.gameObject.SetActive(false);
                    SetDoneState(true);
                }
                else
                {
                    // Remaining 2 of 3 renders as the caption followed by 2/3.
                    ContentLb.text = string.Format("[8DACC8]{0}[-]{1}/{2}", countCaption, remainCount, totalNum);
                    ContentLb.gameObject.SetActive(true);
                    JoinBtn.gameObject.SetActive(isOpen);
                    SetDoneState(false);
                }
            }


        }
    }

    public override void UpdateTime()
    {
        if (TimeLb == null)
        {
            return;
        }
        // Also fills the inherited isTimeToBegin, timeToOpen and crossDay fields through out
        // parameters.
        string str = GetActivityTimeStr(beginTimeList, PrepareTime, out isTimeToBegin, out timeToOpen, out crossDay);
        TimeLb.text = str;
    }

    private string GetActivityTimeStr(List<KeyValuePair<int, int>> beginTimeList, int PrepareTime, out bool isTimeToBegin, out int val, out bool crossDay)
    {
        isTimeToBegin = false;
        Enum_Activity_Stage stage = Enum_Activity_Stage.None;
        // The stage and the seconds value come from ActivityTipManager; crossDay is its return
        // value.
        crossDay = ActivityTipManager.GetActivityStage(beginTimeList, PrepareTime, out stage, out val, out isTimeToBegin);
        m_StringBuilder.Remove(0, m_StringBuilder.Length);

        switch (stage)
        {
            case Enum_Activity_Stage.Remind:
                {
                    // Each countdown stage gets its own caption and color tag around the formatted
                    // seconds; None or any other stage gives an empty label.
                    return m_StringBuilder.Append("[8dacc8]").Append(Localization.Get("STR_SHUANGBEISHENGYU291")).Append("[-][7ae47a]").Append(UIHelper.FormatSecs(val, "-")).Append("[-]").ToString();
                }

            case Enum_Activity_Stage.Ready2Open:
                {
                    return m_StringBuilder.Append("[8dacc8]").Append(Localization.Get("STR_SHUANGBEIKAIQI292")).Append("[-][f94f4f]").Append(UIHelper.FormatSecs(val, "-")).Append("[-]").ToString();
                }

            case Enum_Activity_Stage.None:
            default:
                {
                    return "";
                }
        }
    }

    public override void OnJoinBtnClick()
    {
        base.OnJoinBtnClick();

        OnItemClick();
    }
}
