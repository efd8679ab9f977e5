/*
 * Holds the control names and references for one attribute row of the level-up view: name, current
 * value, next value, an arrow and a background. It has no methods; whatever builds a row must look
 * up and assign these fields.
 */
using UnityEngine;
using AldaRix;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;

/// <summary>
/// function: 神格觉醒升级界面子对象
/// </summary>
public class ShenGeJueXingLevelUpPartItem
{
    //控件名字声明
    #region
    public const string n_CurShuXingName = "CurShuXingName";
    public const string n_CurShuXingValue = "CurShuXingValue";
    public const string n_NextShuXingValue = "NextShuXingValue";
    public const string n_jianTouSprite = "jianTouSprite";
    public const string n_bg = "bg";
    #endregion
    //控件声明
    #region
    public UILabel m_CurShuXingName;
    public UILabel m_CurShuXingValue;
    public UILabel m_NextShuXingValue;
    public GameObject m_jianTouSprite;
    public GameObject m_bg;
    #endregion
}
