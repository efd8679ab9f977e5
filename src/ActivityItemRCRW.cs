/*
 * Drives one activity-list entry for the repeating daily task chain, counting progress in blocks
 * of ten steps. RefreshUI reads two sources: TaskManager.CanDoPaoHuanTask gives the
 * completed-block summary, and the daily task record gives the step within the current block. The
 * join button either auto-paths to the task in progress or leads the player to NPC 119.
 * OnDataChanged calls RefreshUI only while the entry is open.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;

public class ActivityItemRCRW : ActivityItemBase
{
    public ActivityItemRCRW(GameObject go)
        : base(go)
    {
        // Links the item object back to this entry so the shared item code can reach these
        // overrides.
        itemGo.itemBase = this;
    }

    public override void OnDataChanged()
    {
        base.OnDataChanged();
        if (isOpen)
        {
            ContentLb.gameObject.SetActive(true);
            ContentLb1.gameObject.SetActive(true);

            RefreshUI(string.Empty);
        }
    }

    public override void RefreshUI(string param = "")
    {
        base.RefreshUI(param);

        int curNum;
        int totalNum;

        // curNum and totalNum from this call are only used for the block summary. Both are
        // overwritten further down.
        bool canDoING = TaskManager.CanDoPaoHuanTask(ShowTaskType.RiChangRenWu, out curNum, out totalNum);
        // If a task is in progress, its step has not been finished yet, so it is subtracted before
        // the integer division. For example, curNum 23 with a task in progress gives (23-1)/10 = 2
        // blocks done.
        int finishedNum = (curNum - (canDoING ? 1 : 0)) / 10;
        int totalNumnum = totalNum / 10;


        ContentLb.text = string.Format(Localization.Get("STR_HUANSHU5357"), finishedNum, totalNumnum);

        DailyTaskData dailyTaskData = TaskManager.FindDailyTaskDataByTaskClass((int)ShowTaskType.RiChangRenWu);

        if (dailyTaskData != null)
        {
            // RecNum counts recorded steps, so adding one gives the step now being worked on. The
            // result is capped at the daily maximum from GetMaxDailyTaskNum.
            int cur = dailyTaskData.RecNum + 1;
            totalNum = TaskManager.GetMaxDailyTaskNum(ShowTaskType.RiChangRenWu, dailyTaskData);
            curNum = Mathf.Min(cur, totalNum);
        }
        else
        {
            // With no daily record the step is treated as the first one, so the label below reads
            // 0 of 10.
            curNum = 1;
        }

        if (canDoING)
        {
            SetDoneState(false);

            JoinBtn.gameObject.SetActive(true);
            JoinBtn.Text = Localization.Get("STR_QIANWANG78");
            // Shows the position inside the current block of ten. For example, step 15 gives
            // (15-1)%10 = 4.
            ContentLb1.text = string.Format(Localization.Get("STR_JINDU5358"), (curNum - 1) % 10, 10);
        }
        else
        {
            JoinBtn.gameObject.SetActive(false);
            SetDoneState(true);

            // Setting reminTime to zero marks nothing left to do, which matches the done state set
            // above.
            reminTime = 0;
            ContentLb1.text = string.Format(Localization.Get("STR_JINDU5358"), 10, 10);
        }
    }

    public override void OnJoinBtnClick()
    {
        base.OnJoinBtnClick();
        NPCInfoVO n = null;

        TaskData data = null;
        Super.FindHavingMainTask(ShowTaskType.RiChangRenWu, out data);

        // A daily task already held goes straight to auto-pathing for its current task id.
        if (data != null)
        {
            Super.ProccessAutoTaskFindRoad(data.DoingTaskID);
        }
        else
        {
            DailyTaskData dailyTaskData = TaskManager.FindDailyTaskDataByTaskClass((int)ShowTaskType.RiChangRenWu);

            // With no record, or at the very first step (HuanID 1 and RecNum 0), the player walks
            // to NPC 119 and opens its dialog. In every other case the NPC click is simulated
            // directly.
            if (dailyTaskData == null || (dailyTaskData != null && dailyTaskData.HuanID == 1 && dailyTaskData.RecNum == 0))
            {
                int zhuxianMapCode = -1;
                n = ConfigVO<NPCInfoVO>.Instance.GetData(119);

                if (n != null)
                {
                    AldaRix.Drawing.Point p1 = ConfigMap.GetNPCPointByID(n.MapCode, 119);
                    Global.Data.TargetNpcID = 119;
                    int offset = zhuxianMapCode == 60900 ? 30 : 0;

                    Global.Data.GameScene.AutoFindRoad(n.MapCode, p1, 2 + offset, ExtActionTypes.EXTACTION_NPCDLG);
                }
            }
            else if ((n = ConfigVO<NPCInfoVO>.Instance.GetData(119)) != null)
            {

                GameInstance.Game.SpriteClickOnNPC(n.MapCode, 2130706551, 119);
            }
        }

        // Runs after whichever branch was taken, passing the base activity window type with both
        // flags false.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic, false, false);
    }
}
