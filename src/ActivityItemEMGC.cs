using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

/// <summary>
/// Devil square entry: attempts come from the level bracket config plus VIP bonus, and entering may
/// cost items or diamonds, as for the blood castle.
/// </summary>
public class ActivityItemEMGC : ActivityItemBase
{
    /// <summary>
    /// Attempts left, parsed from the server; 0 until the first reply, which keeps the join button
    /// hidden.
    /// </summary>
    int remindTimes = 0;
    int maxEnterNum = 0;
    int enterCount = 0;
    ActivityAllVO curVO;

    public ActivityItemEMGC(GameObject go)
        : base(go)
    {
        itemGo.itemBase = this;
    }

    public override void OnDataChanged()
    {
        base.OnDataChanged();
        if (isOpen)
        {
            LoadStaticInfo();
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

    public override void RequestServerInfo()
    {
        base.RequestServerInfo();
        ActivityDevilSquareUILogic.SpriteQureyDaimonSquareInfo();
    }

    public override void UpdateTime()
    {
        base.UpdateTime();
        JoinBtn.gameObject.SetActive(isTimeToBegin && isOpen && remindTimes > 0);
    }

    public override void OnJoinBtnClick()
    {
        if (Global.IsForbidFun(2901, true))
            return;

        if (!isTimeToBegin)
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANBUSHIHUODONG5077"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        if (maxEnterNum >= 0 && enterCount >= 0 && maxEnterNum - enterCount <= 0)
        {
            Super.HintMainText(Localization.Get("STR_BENRICISHUYIYONG5221"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        if (TeamUIManager.HasTeam)
        {
            TMUITool.MessageBox(
                Localization.Get("STR_SHIFOUKAIQIZUDUI5222"),
                delegate(GameObject g)
                {
                    TeamUIManager.judgmentGoodEnough(curVO, delegate()
                    {
                        TeamUIManager.TeamEnterHandler((int)ActivityTeamType.EMoGuangChang);
                    });
                }
                ,
                delegate(GameObject g)
                {
                    TeamUIManager.RequestLeaveTeam(false);
                    EnterFubenHandler(curVO);
                }
                , Localization.Get("STR_ZUDUIJINRU33"), Localization.Get("STR_DANRENJINRU32"))
                .SetParam(new int[] { -1, 0 });
            return;
        }

        EnterFubenHandler(curVO);
    }

    /// <summary>
    /// The server payload is colon-separated; the entry count is the second field.
    /// </summary>
    public override void RefreshUI(string param = "")
    {
        base.RefreshUI(param);
        remindTimes = 0;
        if (!string.IsNullOrEmpty(param))
        {
            string[] tempStr = param.Split(':');
            enterCount = Global.SafeConvertToInt32(tempStr[1]);
            remindTimes = maxEnterNum - enterCount;
        }
        ContentLb.text = string.Format(Localization.Get("STR_CISHU5343"), maxEnterNum - remindTimes, maxEnterNum);
        reminTime = remindTimes;
    }

    /// <summary>
    /// Enters the devil square map of the config row; the goods it needs are checked and a
    /// shortfall offered for diamonds the same way as for the blood castle.
    /// </summary>
    public static void EnterFubenHandler(ActivityAllVO activityAllVo)
    {
        ActivityItemXSCB.EnterFubenHandler(activityAllVo);
    }

    /// <summary>
    /// Picks the first config row whose level range holds the player's level, or the first row if
    /// the player is below the lowest minimum.
    /// </summary>
    void LoadStaticInfo()
    {
        AldaRix.Common.ListView<ActivityAllVO> vos = ActivityShowUIBaseLogic.GetVoData(ActivityTeamType.EMoGuangChang);
        if (vos.Count <= 0)
        {
            return;
        }
        int minLevel = vos[0].MinLevel;
        int lv = Global.Data.roleData.Level;
        for (int i = 0; i < vos.Count; i++)
        {
            if ((lv >= vos[i].MinLevel && lv <= vos[i].MaxLevel) || lv < minLevel)
            {
                curVO = vos[i];
                maxEnterNum = curVO.ActivityTime + VipManager.GetVIPEMoGuangChang();
                break;
            }
        }
    }
}
