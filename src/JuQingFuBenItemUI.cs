/*
 * A clickable list entry for one story copy, holding its normal and hard copy data, level
 * requirements and sweep figures. Start hooks the click handler, and InitItemData stores the
 * callback that receives this entry. ShowCopyLevel compares the rebirth and level requirements
 * with Global.Data.roleData and sets IsOpen, which swaps the frame sprite. Clicks only mark the
 * entry selected and call back while it is open, so ShowCopyLevel or IsOpen must run first, or
 * clicks are ignored.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using UnityEngine;

/// <summary>
/// 剧情副本条目
/// </summary>
public class JuQingFuBenItemUI : MonoBehaviour
{
    public UILabel CopyName;
    public UILabel CopyLevel;
    public UISprite ChooseState;
    public UISprite PassCopy;
    public UISprite CopySpr;
    /// <summary>
    /// 普通副本数据
    /// </summary>
    public JuQingFuBenInfo PuTongCopyData;
    /// <summary>
    /// 炼狱副本数据
    /// </summary>
    public JuQingFuBenInfo LianYuCopyData;
    /// <summary>
    /// Set only through InitItemData; while it is null, ClickObj still shows the selection marker
    /// but calls nothing.
    /// </summary>
    ClickJuQingItem CallBack = null;
    /// <summary>
    /// 是否通关了当前副本
    /// </summary>
    [HideInInspector]
    public bool isPass = false;
    /// <summary>
    /// 最小转生级别
    /// </summary>
    [HideInInspector]
    public int MinZhuanShengLevel = 0;
    /// <summary>
    /// 最低级别
    /// </summary>
    [HideInInspector]
    public int MinLevel = 0;
    [HideInInspector]
    public int mapCode = 0;
    /// <summary>
    /// 最快扫荡速度
    /// </summary>
    [HideInInspector]
    public int ZuiKuaiSpeed = 0;
    [HideInInspector]
    public string ZuiKuaiName = string.Empty;
    /// <summary>
    /// 自己当前的扫荡速度值
    /// </summary>
    [HideInInspector]
    public int MySpeedValue = 0;
    [HideInInspector]
    public string MySpeed = string.Empty;
    /// <summary>
    /// 普通副本是否通过
    /// </summary>
    [HideInInspector]
    public bool PuTongPass = false;
    [HideInInspector]
    public int PuTongCount = 0;
    [HideInInspector]
    public int LianYuCount = 0;
    /// <summary>
    /// 扫荡要求
    /// </summary>
    [HideInInspector]
    public int SaoDangYaoQiu = 0;
    public int TabID = 0;
    /// <summary>
    /// 奖励字符串
    /// </summary>
    string rewardStr = string.Empty;
    /// <summary>
    /// Backing field for IsOpen; it starts false, so the entry ignores clicks until something opens
    /// it.
    /// </summary>
    bool isOpen=false;

    /// <summary>
    /// 是否开放，若开则显示底图，未开则置灰
    /// </summary>
    public bool IsOpen
    {
        get
        {
            return isOpen;
        }
        set
        {
            isOpen = value;
            // CopySpr must be assigned in the scene, or this setter fails whichever value is
            // given.
            if (value)
            {
                CopySpr.spriteName = "ChaTuKuang_normal";
            }
            else
            {
                CopySpr.spriteName = "ChaTuKuang_zhihui";
            }
        }
    }

    /// <summary>
    /// 奖励信息字符串
    /// </summary>
    public string RewardStr
    {
        get
        {
            return rewardStr;
        }
        set
        {
            rewardStr = value;
        }
    }

    #region 属性
    string _copyName = string.Empty;
    /// <summary>
    /// 副本名
    /// </summary>
    public string copyName
    {
        get
        {
            return _copyName;
        }
        set
        {
            // The label is written before the field, so CopyName must be assigned before this
            // setter runs.
            CopyName.text = value;
            _copyName = value;
        }
    }
    #endregion

    #region 函数
    // Use this for initialization
    void Start()
    {
        // Assignment replaces any onClick already on this object's listener instead of adding to
        // it.
        UIEventListener.Get(gameObject).onClick = ClickObj;
    }

    public void InitItemData(ClickJuQingItem back)
    {
        this.CallBack = back;
    }
    #endregion

    #region 事件

    /// <summary>
    /// 点击条目
    /// </summary>
    /// <param name="obj"></param>
    void ClickObj(GameObject obj)
    { 
        if (isOpen)
        {
            // Only this entry's marker is shown; other entries' markers stay until
            // SetChooseState(false) is called on them.
            SetChooseState(true);
            if (CallBack != null)
            {
                CallBack(this);
            }
        }
    }
    #endregion

    /// <summary>
    /// 显示条目等级要求及其颜色
    /// </summary>
    public void ShowCopyLevel()
    {
        // The localized format receives the rebirth requirement as argument 0 and the level
        // requirement as argument 1.
        CopyLevel.text = string.Format(TMUITool.GetStringByLocalization("STR_UISKILL_NEEDZHUANSHENG"), MinZhuanShengLevel, MinLevel);
        // Rebirth count decides first, and level only counts when the counts are equal: needing
        // rebirth 1 and level 50, a role at rebirth 2 and level 10 is open, but a role at rebirth
        // 1 and level 40 is closed.
        if (MinZhuanShengLevel > Global.Data.roleData.ChangeLifeCount)
        {
            CopyLevel.color = TMUITool.HexToColorEx(0x9E2D1E);
            IsOpen = false;
        }
        else
            if (MinZhuanShengLevel == Global.Data.roleData.ChangeLifeCount
            && MinLevel > Global.Data.roleData.Level
            )
            {
                CopyLevel.color = TMUITool.HexToColorEx(0x9E2D1E);
                IsOpen = false;
            }
            else
            {
                CopyLevel.color = TMUITool.HexToColorEx(0x677880);
                IsOpen = true;
            }
    }

    /// <summary>
    /// Only the marker GameObject's active state changes; the entry's own open state is untouched.
    /// </summary>
    public void SetChooseState(bool show)
    {
        if (show)
        {
            ChooseState.gameObject.SetActive(true);
        }
        else
        {
            ChooseState.gameObject.SetActive(false);
        }
    }
}
