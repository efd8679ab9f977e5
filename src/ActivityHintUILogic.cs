/*
 * Shows a countdown hint for a timed activity and, when its background is clicked, opens the
 * screen picked by the activity ID. UpdateActivityInfo stores the ID, title and time window and
 * chooses a prompt text. Open loads the layout and starts Timer_Tick, which every quarter second
 * writes the seconds left until the window's right edge into the label. Once that time has passed,
 * Timer_Tick clears the label and closes the hint. The countdown only runs after
 * UpdateActivityInfo has set both an activity time and a prompt text.
 */
using UnityEngine;
using System.Collections;
using AldaRix.UIEngine;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

public class ActivityHintUILogic : SelroRel
{
    private const string Bak = "Bak";
    public const string TextBlock = "TextBlock";
    public DPSelectedItemEventHandler DPSelectedItem;

    private int ID;
    private string Title;
    private AldaRix.GameEngine.Logic.ActivityTime _ActivityTime = null;
    private int type;

    private string PartenString = string.Empty;
    public UILabel m_TextBlock;
    private GameObject m_Bak;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ActivityHintUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUI;
    }

    public override void Open()
    {
        // An already-open hint is closed before base.Open, so the layout is loaded again.
        if (isOpen())
        {
            Close();
        }
        base.Open();

        LoadUIByPath(UIConst.UI_ACTIVITYHINT_PATH);
        OpenForm();


        aTmUIPanel.StartCoroutine<bool>(Timer_Tick());
    }
    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// The click handler branches on ID. IDs 9 and 10 show a hint text instead of a screen, and any
    /// ID not listed does nothing.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_TextBlock = GetLabel(TextBlock);
        m_Bak = GetGameObject(Bak);
        
        UIEventListener.Get(m_Bak).onClick = s =>
        {
          if (ID == 9)
            {
               Super.HintMainText(Localization.Get("STR_ZANWUCIHUODONG6412"),0, MainHintLogic.HintIconType.Goods, -1,  -1);
            }
            else if (ID == 11)
            {
                //魔能要塞

                PlayZone.GetInstance().ShowUI(ChuanQiUI.MoNengYaoSai, 0);
            }
            else if (ID == 10)
            {
                Super.HintMainText(Localization.Get("STR_ZANWUCIHUODONG6412"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            }
            else if (ID == 3)
            {
                //兵火战歌

                PlayZone.GetInstance().ShowUI(ChuanQiUI.BingHuoZhanGe, 0);
            }
            else if (ID == 4)
            {
                //血红要塞

                PlayZone.GetInstance().ShowUI(ChuanQiUI.ChiSeYaoSai, 0);
            }
            else if (ID == 1)
            {
                //勇者之路

                PlayZone.GetInstance().ShowUI(ChuanQiUI.YongZheZhiLu, 0);
            }
            else if (ID == 2)
            {
                //恶魔广场

                PlayZone.GetInstance().ShowUI(ChuanQiUI.EMoGuangChang, 0);
            }
            else if (ID == 15)
            {
                PlayZone.GetInstance().ShowUI(ChuanQiUI.ShiLianZhiDi, 0);
            }
        };
        

    }

    protected IEnumerator Timer_Tick()
    {
        while (true)
        {
            if (_ActivityTime != null)
            {
                // The countdown is skipped until UpdateActivityInfo has filled PartenString.
                if (!string.IsNullOrEmpty(PartenString))
                {
                    var ts = _ActivityTime.DateTimeRight - Global.GetCorrectDateTime();
                    if (ts.TotalSeconds >= 0)
                    {
                        // Adding 1 rounds the truncated seconds up. For example, 2.6 seconds left
                        // shows 3 and 0.1 seconds shows 1, so the label never shows 0 before the
                        // close.
                        m_TextBlock.text = UIHelper.FormatSecs1((long)ts.TotalSeconds + 1, string.Empty);
                    }
                    else
                    {
                        m_TextBlock.text = string.Empty;
                        Close();
                    }
                }
            }
            yield return new WaitForSeconds(0.25f);
        }
    }

    public void UpdateActivityInfo(int id, string title, AldaRix.GameEngine.Logic.ActivityTime activityTime)
    {
        ID = id;
        Title = title;
        _ActivityTime = activityTime;
        //获取活动时间
        var ts = _ActivityTime.DateTimeRight - _ActivityTime.DateTimeLeft;

        // ID 8 always uses the double-reward text. Every other ID picks the entry text or the
        // leave text from the event span's length in whole minutes.
        if (id != 8)
        {
            // The cast truncates, so a span of 5 minutes 59 seconds counts as 5 and picks the
            // first text.
            if ((int)ts.TotalMinutes <= 5)
            {
                PartenString = string.Format(Localization.Get("STR_RUCHANGSHIJIAN405"), title);
            }
            else
            {
                PartenString = string.Format(Localization.Get("STR_LIKAISHIJIAN406"), title);
            }
        }
        else
        {
            //双倍奖励

            PartenString = string.Format(Localization.Get("STR_SHUANGBEIJIANGLISHIJIAN407"), title);

        }
        

    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
       
    }
}
