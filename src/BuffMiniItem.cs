/*
 * Shows one buff in a small UI entry: its name, its effect text, its stack count and its remaining
 * time. SetBuffData stores the buff and fills the labels from the buff table row. Some buffs get a
 * percentage put into the {0} slot of the tooltip text. When the buff has a positive duration,
 * Update refreshes the remaining time about every half second.
 */
using AldaRix.GameEngine.Logic;

using Server.Data;

using UnityEngine;


public class BuffMiniItem : MonoBehaviour
{
    public UILabel Title;       // 标题
    public UILabel LeftTime;    // 剩余时间
    public UILabel EffectLabel;     // buff效果
    public UILabel layNum;  // 层数
    public GameObject BuffObj;      // bufficon

    public UILabel[] Effects; //可输出一个buff的多个属性

    // BUFF数据
    private BuffData m_BufferData = null;
    private GStillIcon m_StillIcon;

    public void SetBuffIcon(GStillIcon buffIcon)
    {
        m_StillIcon = buffIcon;
    }

    public GStillIcon GetBuffIcon()
    {
        return m_StillIcon;
    }


    /// <summary>
    /// Call this to show a buff. It also decides whether the countdown in Update runs.
    /// </summary>
    public void SetBuffData(BuffData buffData)
    {
        m_BufferData = buffData;
        SetText();
    }

    public BuffData GetBuffData()
    {
        return m_BufferData;
    }

    private void SetText()
    {
        if (null == m_BufferData)
        {
            return;
        }

        BuffData tempData = m_BufferData;

        int worldExpBuffId = BoomUILogic.GetWorldExpBuffID();

        BuffInfoVO buffInfoVO = BuffInfoVO.GetBuffInfoVO(tempData);

        // With no table row, an error is logged and the labels keep their previous text.
        if (null == buffInfoVO)
        {
            MUDebug.LogError("Table No Find :" + tempData.BuffID + ":" + tempData.BuffLevel);
            return;
        }

        //具体效果展示 
        string buffEffDesc = buffInfoVO.BuffTooltips;


        if (tempData.BuffID == worldExpBuffId)
        {
            // Values at or below 100 are shown as 100. For example, WorldExpAdd 150 gives "150%"
            // and 80 gives "100%".
            buffEffDesc = string.Format(buffEffDesc, string.Format("{0}%", Global.Data.WorldExpAdd <= 100 ? "100" : Global.Data.WorldExpAdd.ToString()));
        }


        CoupleSkillVO ExpBuff = YuanFenSkillData.GetExpBuff();
        if (ExpBuff != null && tempData.BuffID == ExpBuff.BuffId)//多人组队专属
        {
            // The value is a fraction, and negative values are shown as zero. For example, 0.25
            // gives "25%".
            float addvalue = YuanFenSkillData.GetAddValue(ExpBuff.SkillID,2);
            if (addvalue <= 0)
                addvalue = 0;

            buffEffDesc = string.Format(buffEffDesc, string.Format("{0}%", addvalue * 100));
        }

        CoupleSkillVO JinBiBuff = YuanFenSkillData.GetJinBiBuff();
        if (JinBiBuff != null && tempData.BuffID == JinBiBuff.BuffId)//多人组队专属
        {
            float addvalue = YuanFenSkillData.GetAddValue(JinBiBuff.SkillID,1);
            if (addvalue <= 0) 
            {
                Debug.LogError(JinBiBuff.SkillID);
            }

            // A non-positive value logs the skill id and is shown as 0%.
            buffEffDesc = string.Format(buffEffDesc, string.Format("{0}%", addvalue > 0 ? addvalue * 100 : 0f));
        }

        EffectLabel.text = buffEffDesc;
        Title.text = buffInfoVO.BuffName;

        if (layNum != null)
        {
            layNum.text = string.Empty;
            // The stack count is shown only for two or more stacks. A single stack leaves the
            // label empty.
            if (tempData.LayerCnt > 1)
            {
                layNum.text = tempData.LayerCnt + string.Empty;
            }
        }

        // The world experience buff never gets a remaining-time label.
        if (tempData.BuffID != worldExpBuffId)
        {
            this.SetLeftTime();
        }
    }

    bool IsUpdateTime = false;
    float deltaTime = 0f;
    /// <summary>
    /// Refreshes the label at most once per half second instead of every frame.
    /// </summary>
    public void Update()
    {
        if (IsUpdateTime)
        {
            this.deltaTime += Time.deltaTime;
            if (this.deltaTime > 0.5f)
            {
                this.deltaTime = 0f;
                this.SetLeftTime();
            }
        }
    }
    private void SetLeftTime()
    {
        LeftTime.text = string.Empty;

        // 如果是常驻状态，LeftTime为空
        if (m_BufferData.DurationTime <= 0f)
        {
            // Stops the Update refresh for buffs that do not expire.
            IsUpdateTime = false;
            return;
        }
        IsUpdateTime = true;
        // EndRealTime is divided by 1000 and compared with Time.time in seconds. For example,
        // 125000 at Time.time 100 gives 25 seconds. The cast drops any fraction.
        double leftTime = (m_BufferData.EndRealTime / 1000d) - Time.time;
        LeftTime.text = UIHelper.FormatSecs1((long)(leftTime), "-");
    }
}
