/*
 * Shows the card for a daily bounty task, with progress read from TaskManager.SYSJTaskData against
 * the DayMaxNum config value. Clicking the card or its join button first checks that the feature
 * is enabled and task data exists, showing the same hint if not. Otherwise it runs the base click
 * handling and, if the task window is open, switches it to the bounty tab.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using UnityEngine;

public class ActivityItemSYSJ : ActivityItemBase
{
    #region 初始化
    public ActivityItemSYSJ(GameObject go)
        : base(go)
    {
        itemGo.itemBase = this;
    }

    public override void OnDataChanged()
    {
        base.OnDataChanged();

        if (isOpen)
        {
            JoinBtn.Text = Localization.Get("STR_Tips_ChaKan");
            ContentLb.gameObject.SetActive(true);
            // Marks the item as having attempts left while it is open.
            reminTime = 1;
            RefreshUI();
        }
        // Set whether or not the activity is open.
        timeOpen = false;
        isToday = true;
    }




    /// <summary>
    /// Empty and never calls the base, so nothing is registered here or removed in UnRegHongDian.
    /// </summary>
    public override void RegHongDian()
    {
    }


    public override void UnRegHongDian()
    {
    }
    #endregion


    #region 功能

    public override void RefreshUI(string param = "")
    {
        base.RefreshUI(param);

        if (TaskManager.SYSJTaskData == null)
        {
            // With no task data, progress shows 0 against the daily maximum.
            ContentLb.text = string.Format(Localization.Get("STR_JINDU5358"), 0, KFTaskConfigsVO.GetParamsByName("DayMaxNum"));
        }
        else
        {
            ContentLb.text = string.Format(Localization.Get("STR_JINDU5358"), TaskManager.SYSJTaskData.FinishTimes, KFTaskConfigsVO.GetParamsByName("DayMaxNum"));
        }
    }

    public override void OnItemClick()
    {
        if (Global.IsForbidFun((int)SystemSettingManager.SystemOpenRealEnum.KFTask))
        {
            Super.HintMainText(Localization.Get("STR_SHANGJINRENWUWEIKAI293"));
            return;
        }
        if (TaskManager.SYSJTaskData == null)
        {
            Super.HintMainText(Localization.Get("STR_SHANGJINRENWUWEIKAI293"));
            return;
        }
        base.OnItemClick();
        TaskUILogic taskUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskUI) as TaskUILogic;
        if (taskUI != null && taskUI.isOpen())
        {
            taskUI.ClickShenYuanShangJinBtn(null);
        }
    }


    public override void OnJoinBtnClick()
    {
        if (Global.IsForbidFun((int)SystemSettingManager.SystemOpenRealEnum.KFTask))
        {
            Super.HintMainText(Localization.Get("STR_SHANGJINRENWUWEIKAI293"));
            return;
        }
        if (TaskManager.SYSJTaskData == null)
        {
            Super.HintMainText(Localization.Get("STR_SHANGJINRENWUWEIKAI293"));
            return;
        }
        base.OnJoinBtnClick();
        // Calls the base click directly rather than this class's OnItemClick, so the guards above
        // are not run twice.
        base.OnItemClick();
        TaskUILogic taskUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskUI) as TaskUILogic;
        if (taskUI != null && taskUI.isOpen())
        {
            taskUI.ClickShenYuanShangJinBtn(null);
        }
    }
    #endregion

}
