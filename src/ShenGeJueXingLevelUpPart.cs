/*
 * Drives the awakening level-up tab that sits inside the forge window. It shows the current and
 * next level, the gold and LingLi costs, and a max-level view, and it reads all game state (level,
 * tier, LingLi, auto flag, current tab) from static members of ShenGeJueXingManager. Init wires
 * the buttons, and TabChange refreshes every display when the tab is shown. A click runs
 * isCanLevelUp and then sends a LevelUp request. ReturnLevelUp refreshes the view and, while
 * IsAutoLevelUp is set, calls OnAutoLevelUpBtnClick(null) to send the next request, so auto
 * upgrading runs reply by reply until the check fails or the player stops it.
 */
using UnityEngine;
using AldaRix;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;

/// <summary>
/// function: 神格觉醒升级界面
///  神格觉醒面板不一个单独的面板 是归属到锻造界面里面 按照框架上写的面板规范是在其锻造锁面板下面管理
/// </summary>
public class ShenGeJueXingLevelUpPart
{
    //控件名字声明
    #region
    public const string n_LevelUpBtn = "LevelUpBtn";
    public const string n_AutoLevelUpBtn = "AutoLevelUpBtn";
    public const string n_CurLevelLabel = "CurLevelLabel";
    public const string n_NextLevelLabel = "NextLevelLabel";
    public const string n_goldValue = "goldValue";
    public const string n_zuanShiValue = "zuanShiValue";
    public const string n_AutoLevelUpBtnLabel = "AutoLevelUpBtnLabel";
    public const string n_maxLevelValue = "maxLevelValue";
    public const string n_levelAll = "levelAll";
    public const string n_levelEffect = "levelEffect";
    public const string n_levelUpXiaoHaoObj = "levelUpXiaoHaoObj";
    public const string n_ShengJiPropertyItem = "ShengJiPropertyItem";
    public const string n_LevelUpBtnRedPoint = "LevelUpBtnRedPoint";
    public const string n_AutoLevelUpBtnRedPoint = "AutoLevelUpBtnRedPoint";
    public const string n_AutoLevelUpKuang = "AutoLevelUpKuang";
    public const string n_ShengJiPropertyGrid = "ShengJiPropertyGrid";
    public const string n_levelUpXiaoHaoArena = "levelUpXiaoHaoArena";
    public const string n_maxlevelDes = "maxlevelDes";
    public const string n_lingliSprite = "lingliSprite";
    #endregion
    //控件声明
    #region
    public TMButton m_LevelUpBtn;
    public TMButton m_AutoLevelUpBtn;
    public UILabel m_CurLevelLabel;
    public UILabel m_NextLevelLabel;
    public UILabel m_goldValue;
    public UILabel m_zuanShiValue;
    public UILabel m_AutoLevelUpBtnLabel;
    public UILabel m_maxLevelValue;
    public UILabel m_maxLevelDes;
    public GameObject m_levelAll;
    public GameObject m_levelEffect;
    public GameObject m_levelUpXiaoHaoObj;
    public GameObject m_ShengJiPropertyItem;
    public GameObject m_LevelUpBtnRedPoint;
    public GameObject m_AutoLevelUpBtnRedPoint;
    public GameObject m_AutoLevelUpKuang;
    public UIGrid m_ShengJiPropertyGrid;
    public GameObject m_levelUpXiaoHaoArena;
    /// <summary>
    /// Init looks up m_lingliSprite itself from parentGo; the caller must assign every other
    /// control field before Init runs, because Init and the display methods use them directly.
    /// </summary>
    public UISprite m_lingliSprite;
    #endregion
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="parentGo"></param>
    public void Init(GameObject parentGo)
    {
        // These start hidden; the auto-upgrade frame is shown only while auto upgrading continues
        // in ReturnLevelUp.
        NGUITools.SetActive(m_ShengJiPropertyItem, false);
        NGUITools.SetActive(m_LevelUpBtnRedPoint, false);
        NGUITools.SetActive(m_AutoLevelUpBtnRedPoint, false);
        NGUITools.SetActive(m_AutoLevelUpKuang, false);

        // Plain assignment replaces any handler set before, so calling Init again does not add a
        // second request per click.
        m_LevelUpBtn.MouseLeftButtonUp = OnLevelUpBtnClick;
        m_AutoLevelUpBtn.MouseLeftButtonUp = OnAutoLevelUpBtnClick;

        m_lingliSprite = AldaRix.GameEngine.Logic.Global.GetSprite(parentGo, n_lingliSprite);
        m_lingliSprite.spriteName = UIHelper.GetCurrencyAtlasSpriteName(CostType.GodHeadLingLi);
    }

    /// <summary>
    /// 设置当前截数最大等级显示
    /// </summary>
    private void SetCurJieShuMaxLevelDisplay()
    {
        // Tier-cap state: the cost object stays visible but its area and the level value are
        // hidden, and the message shows the next tier number, e.g. CurJieShu 2 gives 3.
        NGUITools.SetActive(m_levelAll, true);
        NGUITools.SetActive(m_levelUpXiaoHaoObj, true);
        NGUITools.SetActive(m_levelUpXiaoHaoArena, false);
        NGUITools.SetActive(m_maxLevelValue.gameObject, false);
        m_maxLevelDes.text = string.Format(Localization.Get("STR_ShenGeJueXing_MaxLevelDes"), ShenGeJueXingManager.CurJieShu + 1);
    }

    /// <summary>
    /// 设置整个神格的最大等级显示
    /// </summary>
    private void SetMaxJieShuMaxLevelDisplay()
    {
        // Overall-cap state: the whole cost object is hidden and the plain level value is shown
        // instead.
        NGUITools.SetActive(m_levelAll, true);
        NGUITools.SetActive(m_levelUpXiaoHaoObj, false);
        NGUITools.SetActive(m_maxLevelValue.gameObject, true);
        m_maxLevelDes.text = Localization.Get("STR_HOLYSHIELD_LEVELMAX");
    }

    /// <summary>
    /// 升级按钮点击
    /// </summary>
    /// <param name="go"></param>
    void OnLevelUpBtnClick(GameObject go)
    {
        // isCanLevelUp may itself show a hint or switch to a max-level display, so a failed click
        // still gives the player feedback.
        if (this.isCanLevelUp())
        {
            ShenGeJueXingManager.CMD_SPR_GODHOODOPT_SendMsg(ShenGeClientToServerType.LevelUp);
        }
    }
    /// <summary>
    /// 连续升级按钮点击
    /// </summary>
    /// <param name="go"></param>
    void OnAutoLevelUpBtnClick(GameObject go)
    {
        // A non-null go means a player click, and a click while auto is on stops it. ReturnLevelUp
        // passes null to skip this branch and keep the loop going. Starting auto sets no label or
        // frame here; ReturnLevelUp sets them when the first reply is handled.
        if (go != null && ShenGeJueXingManager.IsAutoLevelUp)
        {
            SetAutoBtnLabel(Localization.Get("STR_LingYu_AUTOMATICUPGRADE"));
            ShenGeJueXingManager.IsAutoLevelUp = false;
            NGUITools.SetActive(this.m_AutoLevelUpKuang, false); 
        }
        else
        {
            if (this.isCanLevelUp())
            {
                ShenGeJueXingManager.IsAutoLevelUp = true;
                ShenGeJueXingManager.CMD_SPR_GODHOODOPT_SendMsg(ShenGeClientToServerType.LevelUp);
            }
            else
            {
                // A failed check clears the flag and resets the label and frame, which ends the
                // auto loop.
                ShenGeJueXingManager.IsAutoLevelUp = false;
                SetAutoBtnLabel(Localization.Get("STR_LingYu_AUTOMATICUPGRADE"));
                NGUITools.SetActive(this.m_AutoLevelUpKuang, false);
            }
        }
    }
    /// <summary>
    /// 检查能否升级并进行错误提出详细
    /// </summary>
    /// <returns></returns>
    private bool isCanLevelUp()
    {
        // Nothing is sent unless the level-up tab is current, so a reply that arrives after a tab
        // switch ends the auto loop through the failure branch above.
        if (ShenGeJueXingManager.CurTab != ShenGeJueXingTab.LevelUpPart)
        {
            return false;
        }

        int curLevel = ShenGeJueXingManager.CurLevel;
        int curJieShu = ShenGeJueXingManager.CurJieShu;
        // The overall cap is checked before the tier cap, so its display wins when both hold;
        // CheckIsMaxLevel uses the same order.
        if (ShenGeJueXingManager.IsMaxJieShuMaxLevel(curLevel))
        {
            SetMaxJieShuMaxLevelDisplay();
            return false;
        }
        if (ShenGeJueXingManager.IsCurJieShuMaxLevel(curJieShu, curLevel))
        {
            SetCurJieShuMaxLevelDisplay();
            return false;
        }

        // The cost row is the one for the next level in the current tier, e.g. level 5 reads row
        // (6, tier). No clamping is needed here because both cap cases have already returned.
        JueXingLevelCostVO curCostVo = ShenGeJueXingManager.GetJueXingLevelCostVo(curLevel + 1, curJieShu);
        

        long haveGold = Global.Data.roleData.Money1;
        long needGold = curCostVo.JinBi;
        // Gold is checked before LingLi and each failure returns at once, so a click shows at most
        // one hint and one guide window.
        if (haveGold < needGold)
        {
            Super.HintMainText(Localization.Get("STR_ITEM_GOLD_NOTENOUGH"));
            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
            return false;
        }
        long haveLingLi = ShenGeJueXingManager.LingLi;
        long needLingLi = curCostVo.LingLi;
        if (haveLingLi < needLingLi)
        {
            Super.HintMainText(Localization.Get("STR_LINGLIBUZU463"));
            Super.ShowGuideWindow(UIHelper.GetGoodIDByCurrencyType(MoneyTypes.GodHeadLingLi));
            return false;
        }

        
        return true;
    }

    /// <summary>
    /// 设置自动按钮的文本
    /// </summary>
    /// <param name="str"></param>
    void SetAutoBtnLabel(string str)
    {
        m_AutoLevelUpBtnLabel.text = str;
    }

    
    /// <summary>
    /// 框架层界面切页
    /// </summary>
    public void TabChange()
    {
        // This resets the auto label and frame but leaves IsAutoLevelUp as it is.
        this.SetAutoBtnLabel(Localization.Get("STR_LingYu_AUTOMATICUPGRADE"));
        NGUITools.SetActive(this.m_AutoLevelUpKuang, false); 
        NGUITools.SetActive(this.m_levelEffect, false);
        AldaRix.GameEngine.Logic.Global.AddTMUIRenderWidgets(this.m_levelEffect,TMUIRendererQueue.InFrontOfWidget);
        this.SetLevelUpCost();

        this.SetCurLevelAndNextLevel();
        // Called last, so the visibility state it picks matches the level and cost just written.
        CheckIsMaxLevel();

    }

    /// <summary>
    /// 检查是否已达最大等级
    /// </summary>
    private void CheckIsMaxLevel()
    {
        // Three states: overall cap, tier cap, or normal, where the cap panel is hidden and the
        // cost object and its area are shown.
        bool bCurJieShuMaxLevel = ShenGeJueXingManager.IsCurJieShuMaxLevel(ShenGeJueXingManager.CurJieShu, ShenGeJueXingManager.CurLevel);
        bool bMaxJieShuMaxLevel = ShenGeJueXingManager.IsMaxJieShuMaxLevel(ShenGeJueXingManager.CurLevel);
        if (bCurJieShuMaxLevel || bMaxJieShuMaxLevel)
        {
            if (bMaxJieShuMaxLevel)
            {
                SetMaxJieShuMaxLevelDisplay();
            }
            else
            {
                SetCurJieShuMaxLevelDisplay();
            }
        }
        else
        {
            NGUITools.SetActive(m_levelAll, false);
            NGUITools.SetActive(m_levelUpXiaoHaoObj, true);
            NGUITools.SetActive(m_levelUpXiaoHaoArena, true);
        }
    }

    /// <summary>
    /// 当前等级和下一级等级显示
    /// </summary>
    private void SetCurLevelAndNextLevel()
    {
        int curLevel = ShenGeJueXingManager.CurLevel;
        // The next level is clamped to the top tier's maximum, not the current tier's; with a
        // maximum of 100 and level 100, next is 101 clamped to 100, and both labels read the same.
        int maxLevel = ShenGeJueXingManager.GetCurJieShuMaxLevel(ShenGeJueXingManager.GetMaxJieShu());
        int nextLevel = curLevel + 1;
        nextLevel = (nextLevel <= maxLevel) ? nextLevel : maxLevel;
          
        m_CurLevelLabel.text = string.Format(Localization.Get("STR_ShenGeJueXing_JueXingLevel"), curLevel);
        m_NextLevelLabel.text = string.Format(Localization.Get("STR_ShenGeJueXing_JueXingLevel"), nextLevel);

        // ReturnLevelUp writes a bare number to this label first, but this formatted text replaces
        // it.
        m_maxLevelValue.text = string.Format(Localization.Get("STR_LEVEL"), curLevel);
    }

    /// <summary>
    /// 打开设置所需费用显示
    /// </summary>
    private void SetLevelUpCost()
    {
        int curJieShu = ShenGeJueXingManager.CurJieShu;
        // This clamps to the current tier's maximum, unlike SetCurLevelAndNextLevel. With a tier
        // maximum of 30 at level 30, it looks up row (30, tier), so a cost row must exist for the
        // cap level too.
        int maxLevel = ShenGeJueXingManager.GetCurJieShuMaxLevel(curJieShu);
        int nextLevel = ShenGeJueXingManager.CurLevel + 1;
        nextLevel = (nextLevel <= maxLevel) ? nextLevel : maxLevel;

        JueXingLevelCostVO curCostVo = ShenGeJueXingManager.GetJueXingLevelCostVo(nextLevel, curJieShu);

        long haveGold = Global.Data.roleData.Money1;
        long needGold = curCostVo.JinBi;

        System.Text.StringBuilder szBuild = new System.Text.StringBuilder();
        // Each cost is written as a white prefix if affordable or a red one if not, then the
        // amount, then the closing tag. The builder is emptied with Remove before the LingLi line,
        // which reuses the gold variables.
        szBuild.Append((haveGold >= needGold) ? ShenGeJueXingManager.WhiteColorString : ShenGeJueXingManager.RedColorString);
        szBuild.Append(needGold);
        szBuild.Append(ShenGeJueXingManager.BBCode_EndString);
        m_goldValue.text = szBuild.ToString();
       
        szBuild.Remove(0, szBuild.Length);
        
        haveGold = ShenGeJueXingManager.LingLi;
        needGold = curCostVo.LingLi;

        szBuild.Append((haveGold >= needGold) ? ShenGeJueXingManager.WhiteColorString : ShenGeJueXingManager.RedColorString);
        szBuild.Append(needGold);
        szBuild.Append(ShenGeJueXingManager.BBCode_EndString);

        m_zuanShiValue.text = szBuild.ToString();
        szBuild.Remove(0, szBuild.Length);

    }

    /// <summary>
    /// 播放升级特效
    /// </summary>
    private void PlayLevelUpEffect()
    {
        // Turning the effect off and then on restarts it even when it is already active.
        NGUITools.SetActive(m_levelEffect, false);
        NGUITools.SetActive(m_levelEffect, true);
    }

    /// <summary>
    /// 发送升级消息返回
    /// </summary>
    public void ReturnLevelUp()
    {
        // SetCurLevelAndNextLevel below overwrites this text with the formatted level.
        m_maxLevelValue.text = ShenGeJueXingManager.CurLevel.ToString();

        PlayLevelUpEffect();
        SetLevelUpCost();
        SetCurLevelAndNextLevel();
        CheckIsMaxLevel();

        //升级
        if (ShenGeJueXingManager.IsAutoLevelUp)
        {
            // While auto is on, the frame and the stop label are shown, and passing null re-enters
            // the click handler past its stop branch to check and send the next request.
            NGUITools.SetActive(this.m_AutoLevelUpKuang, true); 
            SetAutoBtnLabel(Localization.Get("STR_LingYu_StopUpgrade"));
            this.OnAutoLevelUpBtnClick(null);
        }

    }

    /// <summary>
    /// 框架层预留的界面清除方法
    /// 一部分是只需要创建一次 即优先放在第一次打开时调用的方法 供后面反复打开调用
    /// </summary>
    public void Clear()
    {

    }
}
