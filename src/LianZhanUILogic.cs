/*
 * Shows a counter, a countdown bar and a tiered reward panel for the value in count, which other
 * code sets along with IntervalSecond and isChange. Update refreshes the counter every frame, runs
 * the bar down over IntervalSecond seconds and closes the window when it runs out. It also picks
 * an exp figure by bands of 100. The description panel, toggled by a button, reads tier entries
 * from the "LianZhanBuff" system parameter. Open is empty, so loading the UI happens outside this
 * class.
 */
using System;
using UnityEngine;

using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Utilities;
using AldaRix.UIEngine;

public class LianZhanUILogic : SelroRel 
{
    const string Count = "Count";
    const string ExpLabel = "ExpLabel";
    const string CurrentTitle = "CurrentTitle";
    const string NextTitle = "NextTitle";
    const string CurrentDesc = "CurrentDesc";
    const string NextDesc = "NextDesc";
    const string Description = "Description";

    const string TimeBar = "TimeBar";

    const string DescBtn = "DescBtn";

    const string Exp = "Exp";

    private UILabel m_Count;
    private UILabel m_ExpLabel;

    /// <summary>
    /// Value being displayed. Its bands of 100 pick both the exp figure and the description tier.
    /// </summary>
    public int count = 0;

    private UILabel m_CurrentTitle;

    private UILabel m_NextTitle;

    private UILabel m_CurrentDesc;

    private UILabel m_NextDesc;

    private GameObject m_Description;

    private GameObject m_Exp;

    /// <summary>
    /// Set to true by outside code to refill the bar. Update clears it after one refill.
    /// </summary>
    public bool isChange = false;

    private UIProgressBar m_TimeBar;

    /// <summary>
    /// Seconds left on the countdown. While it is 0 the bar logic is skipped entirely, which also
    /// avoids dividing by zero.
    /// </summary>
    public float IntervalSecond;

    private TMButton m_DescBtn;

    /// <summary>
    /// First two comma-separated values of the "LianZhanTime" system parameter, filled by
    /// InitLianZhanTime.
    /// </summary>
    public int num1, num2;

	public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_LianZhanUILogic;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUI;
    }

    public override void Open()
    {

    }

    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// The bar refill wins over decay in any frame where count &gt; 0 and isChange are both set.
    /// The bar's decay also waits for the window to be initialized, since m_TimeBar is checked
    /// first.
    /// </summary>
    public override void Update(float deltaTime)
    {
        m_Count.text = count.ToString();

        if (m_TimeBar != null && IntervalSecond != 0)
        {
            if ((count > 0) && isChange)
            {
                isChange = false;
                m_TimeBar.value = 1;
            }
            else
            {
                // The bar drops at value/remaining-seconds per second, so it reaches empty at about
                // the same moment IntervalSecond reaches zero.
                m_TimeBar.value = m_TimeBar.value - (m_TimeBar.value / IntervalSecond) * Time.deltaTime;
                IntervalSecond -= 1f * Time.deltaTime;
                if (IntervalSecond <= 0)
                {
                    Close();

                }
            }
        }
        // Example: count 250 falls in the 200–299 band and shows "30". m_Exp is hidden below 100
        // and shown at 100–199. Higher bands leave it as it is.
        if (count < 100)
        {
            m_ExpLabel.text = "0";
            m_Exp.SetActive(false);
        }

        else if (count >= 100 && count < 200)
        {
            m_ExpLabel.text = "15";
            m_Exp.SetActive(true);
        }

        else if (count >= 200 && count < 300)
        {
            m_ExpLabel.text = "30";
        }

        else if (count >= 300 && count < 400)
        {
            m_ExpLabel.text = "50";
        }

        else if (count >= 400 && count < 500)
        {
            m_ExpLabel.text = "80";
        }

        else if (count >= 500 && count < 600)
        {
            m_ExpLabel.text = "100";
        }

        else if (count >= 600 && count < 700)
        {
            m_ExpLabel.text = "130";
        }

        else if (count >= 700 && count < 800)
        {
            m_ExpLabel.text = "140";
        }

        else if (count >= 800 && count < 900)
        {
            m_ExpLabel.text = "150";
        }

        else if (count >= 900 && count < 1000)
        {
            m_ExpLabel.text = "180";
        }
        else if (count >= 1000)
        {
            m_ExpLabel.text = "250";
        }
    }

    /// <summary>
    /// InitLianZhanTime runs here, so the "LianZhanTime" parameter must exist with at least two
    /// integer fields, or int.Parse throws during setup.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_Count = GetLabel(Count);
        m_ExpLabel = GetLabel(ExpLabel);

        m_CurrentTitle = GetLabel(CurrentTitle);
        m_NextTitle = GetLabel(NextTitle);
        m_CurrentDesc = GetLabel(CurrentDesc);
        m_NextDesc = GetLabel(NextDesc);

        m_Description = GetGameObject(Description);

        m_Exp = GetGameObject(Exp);

        m_TimeBar = GetUIProgressBar(TimeBar);

        m_DescBtn = GetTMButton(DescBtn);

        InitLianZhanTime();
        m_DescBtn.MouseLeftButtonUp = onDescBtnClick;
    }

    /// <summary>
    /// The text is rebuilt before every toggle, so an opened panel reflects count at the moment of
    /// the click.
    /// </summary>
    void onDescBtnClick(GameObject _obj)
    {
        InitDesc();
        m_Description.SetActive(!m_Description.activeSelf);
    }

    void InitLianZhanTime()
    {
        string[] counts = ConfigSystemParam.GetSystemParamByName("LianZhanTime", true).Split(',');
        num1 = int.Parse(counts[0]);
        num2 = int.Parse(counts[1]);
    }

    /// <summary>
    /// The parameter holds tiers split by '|', each split by ','. Field 0 and field 2 go into the
    /// text, and field 3 is divided by 60 in integer steps, so "300" shows 5 and "90" shows 1.
    /// Below 100 only tier 0 appears, as the next level. At 1000 and above, tier 9 is the current
    /// level, so at least ten tiers of four fields are expected.
    /// </summary>
    void InitDesc()
    {
        string[] goodsIDsArrs = ConfigSystemParam.GetSystemParamByName("LianZhanBuff", true).Split('|');

        if (count < 100)
        {
            string[] stringArrs = goodsIDsArrs[0].Split(',');
            int time = int.Parse(stringArrs[3]) / 60;
            m_CurrentTitle.text = string.Empty;

            m_NextTitle.text = Localization.Get("STR_XIAYIJIXIAOGUO2488");
            m_CurrentDesc.text = Localization.Get("STR_SHIJIANNEILIANXUJI455");
            m_NextDesc.text = stringArrs[0] + Localization.Get("STR_LIANZHANJIBAIGUAIWU456") + stringArrs[2]
                + Localization.Get("STR_JINGYANXIAOGUOCHIXU6443") + time + Localization.Get("STR_FENZHONG2943");
        }


        else if (count >= 100 && count < 200)
        {
            // Counts from 100 to 999 use tier count/100 - 1 as current and the one after it as
            // next. For example, count 350 shows tier 2 and tier 3.
            ReadLianZhanBuff(goodsIDsArrs, 0);
        }

        else if (count >= 200 && count < 300)
        {
            ReadLianZhanBuff(goodsIDsArrs, 1);
        }

        else if (count >= 300 && count < 400)
        {
            ReadLianZhanBuff(goodsIDsArrs, 2);
        }

        else if (count >= 400 && count < 500)
        {
            ReadLianZhanBuff(goodsIDsArrs, 3);
        }

        else if (count >= 500 && count < 600)
        {
            ReadLianZhanBuff(goodsIDsArrs, 4);
        }

        else if (count >= 600 && count < 700)
        {
            ReadLianZhanBuff(goodsIDsArrs, 5);
        }

        else if (count >= 700 && count < 800)
        {
            ReadLianZhanBuff(goodsIDsArrs, 6);
        }

        else if (count >= 800 && count < 900)
        {
            ReadLianZhanBuff(goodsIDsArrs, 7);
        }

        else if (count >= 900 && count < 1000)
        {
            ReadLianZhanBuff(goodsIDsArrs, 8);
        }
        else if (count >= 1000)
        {
            string[] stringArrs = goodsIDsArrs[9].Split(',');
            int time = int.Parse(stringArrs[3]) / 60;
            m_CurrentTitle.text = Localization.Get("STR_LianLu_CurrentResult");

            m_NextTitle.text = string.Empty;
            m_CurrentDesc.text = stringArrs[0] + Localization.Get("STR_LIANZHANJIBAIGUAIWU456") + stringArrs[2]
                + Localization.Get("STR_JINGYANXIAOGUOCHIXU6443") + time + Localization.Get("STR_FENZHONG2943");
            m_NextDesc.text = Localization.Get("STR_YIDADAOZUIGAOLIAN6444");
        }

    }

    /// <summary>
    /// Needs currentLevel + 1 to exist as a tier, so 8 is the highest level passed in and tier 9 is
    /// the last one read as next.
    /// </summary>
    void ReadLianZhanBuff(string[] goodsIDsArrs, int currentLevel)
    {
        string[] stringArrs = goodsIDsArrs[currentLevel].Split(',');
        string[] stringNextArrs = goodsIDsArrs[currentLevel + 1].Split(',');
        int time = int.Parse(stringArrs[3]) / 60;
        int nextTime = int.Parse(stringNextArrs[3]) / 60;
        m_CurrentTitle.text = Localization.Get("STR_LianLu_CurrentResult");
        m_CurrentDesc.text = stringArrs[0] + Localization.Get("STR_LIANZHANJIBAIGUAIWU456") + stringArrs[2]
            + Localization.Get("STR_JINGYANXIAOGUOCHIXU6443") + time + Localization.Get("STR_FENZHONG2943");

        m_NextTitle.text = Localization.Get("STR_XIAYIJIXIAOGUO2488");
        m_NextDesc.text = stringNextArrs[0] + Localization.Get("STR_LIANZHANJIBAIGUAIWU456") + stringNextArrs[2]
            + Localization.Get("STR_JINGYANXIAOGUOCHIXU6443") + nextTime + Localization.Get("STR_FENZHONG2943");
    }
    protected override void OnUILoadFinish(bool bSuccess)
    {

    }
}
