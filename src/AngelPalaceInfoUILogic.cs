/*
 * Shows a side panel during a battle with a stage countdown, the player's own rank and damage
 * share, and a ranking list whose rows are pooled. Open loads the layout by path, and
 * InitializeComponent then looks up every widget by name, so ShowPanelDataInfo and Update depend
 * on it having run first. ShowPanelDataInfo stores the latest data and resets the countdown in
 * whole seconds. Update then lowers that count once per accumulated second. The leave button
 * checks the stored data's stage before it offers to leave.
 */
using UnityEngine;
using System;
using AldaRix;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using Server.Data;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;
using AldaRix.GameEngine;

public class AngelPalaceInfoUILogic : SelroRel
{
    /// <summary>
    /// This property can only be set, and the text goes straight into the timer label, so
    /// m_LblTimeTic must be bound before any set.
    /// </summary>
    public string _TimeValue { set { m_LblTimeTic.text = value; } }

    #region  名字

    /// <summary>
    /// Child names searched in the loaded layout; each must match an object there, or the Get call
    /// yields no widget.
    /// </summary>
    protected const string n_Btn_Leave = "Btn_Leave";
    protected const string n_CloseButton = "CloseButton";
    protected const string n_LblTimeTic = "LblTimeTic";
    protected const string n_LblState = "LblState";
    protected const string n_TittleLabel = "TittleLabel";
    protected const string n_DeFenValueLabel = "DeFenValueLabel";
    protected const string n_HurtValueLabel = "HurtValueLabel";
    protected const string n_TimePanel = "TimePanel";
    protected const string n_InfoPanel = "InfoPanel";
    protected const string n_RankItem = "RankItem";
    protected const string n_RankScrollView = "RankScrollView";
    protected const string n_RankGrid = "RankGrid";
    protected const string n_RankLabel = "RankLabel";
    protected const string n_NameLabel = "NameLabel";
    protected const string n_JiFenLabel = "JiFenLabel";
    protected const string n_occSpr = "occSpr";
    protected const string n_RankSpr = "RankSpr";

    #endregion

    #region 组件

    protected TMButton m_Btn_Leave;
    protected UISprite m_CloseButton;
    protected UILabel m_LblTimeTic;
    protected UILabel m_LblState;
    protected UILabel m_TittleLabel;
    protected UILabel m_DeFenValueLabel;
    protected UILabel m_HurtValueLabel;
    protected GameObject m_TimePanel;
    protected GameObject m_InfoPanel;
    protected GameObject m_RankItem;
    protected UIScrollView m_RankScrollView;
    protected UIGrid m_RankGrid;

    #endregion

    /// <summary>
    /// Remaining seconds of the current stage, taken from the server's millisecond value and
    /// counted down in Update; zero or less shows "00:00".
    /// </summary>
    private long lastTime = 0;
    /// <summary>
    /// True while the info panel sits in its shown position; the collapse button flips it on each
    /// click.
    /// </summary>
    private bool isShowInfo = true;
    /// <summary>
    /// Every row created so far, active or hidden; rows are only hidden, never destroyed, so
    /// ItemObjPool can reuse them.
    /// </summary>
    private List<GameObject> itemObjList = new List<GameObject>();
    /// <summary>
    /// Last data passed to ShowPanelDataInfo; while it is null the leave button does nothing.
    /// </summary>
    private AngelTempleBattleRankData currData;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_AngelPalaceInfoUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }

    #region Open
    public override void Open()
    {
        m_bIsFullScreenUI = false;
        // Closing first makes a repeated Open rebuild the window rather than open over the old
        // one.
        if (isOpen())
        {
            Close();
        }
        base.Open();

        LoadUIByPath(UIConst.UI_AngelPalaceInfo_PATH);

        OpenForm();
    }
    #endregion

    #region  InitializeComponent
    /// <summary>
    /// On a failed load the window closes. Otherwise widgets are bound and two handlers are
    /// attached. The collapse handler slides the info panel to x = -271, mirrors the button by a
    /// 180 degree Y rotation and moves it to x = 178. The next click restores x = 0, no rotation
    /// and x = 170.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        m_Btn_Leave = GetTMButton(n_Btn_Leave);
        m_CloseButton = GetSprite(n_CloseButton);
        m_LblTimeTic = GetLabel(n_LblTimeTic);
        m_LblState = GetLabel(n_LblState);
        m_TittleLabel = GetLabel(n_TittleLabel);
        m_DeFenValueLabel = GetLabel(n_DeFenValueLabel);
        m_HurtValueLabel = GetLabel(n_HurtValueLabel);
        m_TimePanel = GetGameObject(n_TimePanel);
        m_InfoPanel = GetGameObject(n_InfoPanel);
        m_RankItem = GetGameObject(n_RankItem);
        m_RankScrollView = GetUIScrollView(n_RankScrollView);
        m_RankGrid = GetGrid(n_RankGrid); 


        m_Btn_Leave.MouseLeftButtonUp = OnBtn_LeaveClick;
        UIEventListener.Get(m_CloseButton.gameObject).onClick = p =>
        {
            if (isShowInfo)
            {
                m_InfoPanel.transform.localPosition = new Vector3(-271, 0);
                m_CloseButton.gameObject.transform.localRotation = Quaternion.Euler(0, 180, 0);
                m_CloseButton.gameObject.transform.localPosition = new Vector3(178, 168, 0);
                isShowInfo = !isShowInfo;
            }
            else
            {
                m_InfoPanel.transform.localPosition = new Vector3(0, 0);
                m_CloseButton.gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                m_CloseButton.gameObject.transform.localPosition = new Vector3(170f, 168, 0);
                isShowInfo = !isShowInfo;
            }

        };
    }
    #endregion
    
    #region  OnUILoadFinish
    protected override void OnUILoadFinish(bool bSuccess)
    {
         
         
    }

    #endregion

    #region

    /// <summary>
    /// Fraction of a second built up from deltaTime; Update takes a whole second off it each time
    /// it counts down.
    /// </summary>
    private float tmptime = 0;

    private static EventHandler timeOutEvent;

    /// <summary>
    /// Leaving is offered only when data exists and the stage is not 3; in any other case the click
    /// does nothing. On confirm, the callback runs the NPC script with fixed arguments and then
    /// closes this panel.
    /// </summary>
    private void OnBtn_LeaveClick(GameObject go)
    {
        if (currData != null && currData.m_BattleStage != 3)
        {
            TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_OUT_COPYBATTLE"), p =>
            {
                GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                Close();
            }, null, string.Empty, string.Empty, true, -1, null, null, true);
        }
    }

	/// <summary>
	/// 展示面板上的数据信息;
	/// </summary>
	/// <param name="data"></param>
    public void ShowPanelDataInfo(AngelTempleBattleRankData data)
    {
        // Null data leaves the panel unchanged, including the countdown already running.
        if (data != null)
        {
            currData = data;
            // Milliseconds are divided as float and truncated, so 90500 ms gives 90 seconds.
            // tmptime is not reset here, so the first tick after new data can come in under a
            // second.
            lastTime = (long)(data.m_BattleMillTime / 1000f);
            // Stages 1, 2 and 3 each pick a state caption; any other stage keeps the caption
            // already shown.
            if (data.m_BattleStage == 1)
                m_LblState.text = Localization.Get("STR_RUCHANGDAOJISHI3558");
            else if (data.m_BattleStage == 2)
                m_LblState.text = Localization.Get("STR_JIESHUDAOJISHI4984");
            else if (data.m_BattleStage == 3)
                 m_LblState.text = Localization.Get("STR_QINGCHANGDAOJISHI4985");
            if (data.m_SelfRank != null)
            {
                // A rank of zero or less shows the unranked text instead of a number; the damage
                // share is shown in both cases.
                if (data.m_SelfRank.m_Rank > 0)
                {
                    m_DeFenValueLabel.text = data.m_SelfRank.m_Rank.ToString();
                    // The ratio is rounded to four decimals before scaling, so the percent keeps
                    // at most two decimals: 25000 of 100000 gives 0.25 and shows "25%".
                    m_HurtValueLabel.text = (Math.Round((double)(data.m_SelfRank.m_DamageValue * 1.0 / data.m_SelfRank.m_BossMaxHP), 4) * 100).ToString() + "%";
                }
                else
                {
                    m_DeFenValueLabel.text = Localization.Get("STR_RANK_WEISHANGBANG");
                    m_HurtValueLabel.text = (Math.Round((double)(data.m_SelfRank.m_DamageValue * 1.0 / data.m_SelfRank.m_BossMaxHP), 4) * 100).ToString() + "%";
                }

            }
            if (data.m_RankList != null)
            {
                // Hiding every pooled row first keeps rows from a longer earlier list out of view
                // when the new list is shorter.
                for (int i = 0; i < itemObjList.Count; i++)
                {
                    itemObjList[i].SetActive(false);
                }
                for (int i = 0; i < data.m_RankList.Count; i++)
                {
                    // Null entries are skipped without taking a row.
                    if (data.m_RankList[i] != null)
                    {
                        var item = ItemObjPool();
                        // Zero-padding makes the string order of names follow rank order; for
                        // example, rank 7 becomes "007", which sorts before "012".
                        item.name = string.Format("{0:000}", data.m_RankList[i].m_Rank);


                        #region 设置参数

                        var rankSptr = GetSprite(n_RankSpr, item);
                        var rankLabel = GetLabel(n_RankLabel, item);
                        // Ranks 1 to 3 show a medal sprite and an empty number, and other ranks
                        // clear the sprite and show the number. Rows are reused, so each branch
                        // sets both widgets.
                        if (data.m_RankList[i].m_Rank == 1)
                        {
                            rankSptr.spriteName = "PaiMing_01";
                            rankLabel.text = string.Empty;
                        }
                        else if (data.m_RankList[i].m_Rank == 2)
                        {
                            rankSptr.spriteName = "PaiMing_02";
                            rankLabel.text = string.Empty;
                        }
                        else if (data.m_RankList[i].m_Rank == 3)
                        {
                            rankSptr.spriteName = "PaiMing_03";
                            rankLabel.text = string.Empty;
                        }
                        else
                        {
                            rankLabel.text = data.m_RankList[i].m_Rank.ToString();
                            rankSptr.spriteName = string.Empty;
                        }

                        var roleIcon = GetNetImage(n_occSpr, item);
                        if (roleIcon != null)
                        {
                            // The icon texture name comes from the entry's occupation and
                            // change-life count.
                            roleIcon.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName(data.m_RankList[i].m_Occupation, data.m_RankList[i].m_ChangeLifeCount));
                        }

                        var roleName = GetLabel(n_NameLabel, item);
                        if(roleName!=null)
                        {
                            roleName.text = data.m_RankList[i].m_RoleName;
                        }

                        var damageValue = GetLabel(n_JiFenLabel, item);
                        if(damageValue!=null)
                        {
                            damageValue.text = (Math.Round((double)(data.m_RankList[i].m_DamageValue * 1.0 / data.m_RankList[i].m_BossMaxHP), 4) * 100).ToString() + "%";
                        }
                        // The player's own row gets one text color and every other row gets
                        // another. Both branches set all three labels, so a reused row never keeps
                        // the color from its earlier use.
                        if (data.m_RankList[i].m_RoleId ==
                            Global.Data.RoleID)
                        {
                            if(damageValue!=null)
                                damageValue.color = TMUITool.HexToColorEx(0x7AE47A);
                            if(roleName!=null)
                                roleName.color = TMUITool.HexToColorEx(0x7AE47A);
                            rankLabel.color = TMUITool.HexToColorEx(0x7AE47A);
                        }
                        else
                        {
                            if (damageValue != null)
                                damageValue.color = TMUITool.HexToColorEx(0x8DACC8);
                            if (roleName != null)
                                roleName.color = TMUITool.HexToColorEx(0x8DACC8);
                            rankLabel.color = TMUITool.HexToColorEx(0x8DACC8);
                        }
                        #endregion
                    }
                }
                // Layout runs once, after all rows for this call are active.
                m_RankGrid.Reposition();
            }
        }

    }

    /// <summary>
    /// Returns the first hidden row after turning it back on. If none is hidden, it creates a row
    /// from the m_RankItem template under the grid and records it in itemObjList. Callers must hide
    /// rows they no longer need, as ShowPanelDataInfo does before filling.
    /// </summary>
    private GameObject ItemObjPool()
    {
        GameObject target = null;

        for (int i = 0; i < itemObjList.Count; i++)
        {
            if (!itemObjList[i].activeSelf)
            {
                itemObjList[i].SetActive(true);
                return itemObjList[i];
            }
        }

        target = NGUITools.AddChild(m_RankGrid.gameObject, m_RankItem);
        target.SetActive(true);
        itemObjList.Add(target);
        return target;

    }

    /// <summary>
    /// The count drops by at most one second per call, even if more time has built up. tmptime is
    /// added after the check, so a frame's time only counts on the next call. With frames of 0.4 s,
    /// the fourth call sees 1.2, drops one second and keeps 0.2.
    /// </summary>
    public override void Update(float deltaTime)
    {
        if (tmptime >= 1)
        {
            tmptime -= 1f;
            lastTime--;
        }

        if (lastTime > 0)
        {
            _TimeValue = UIHelper.FormatSecs1(lastTime, "-");

            // During stage 1, the countdown effect is called on each Update while 1 to 3 seconds
            // remain.
            if (currData!=null&& currData.m_BattleStage == 1 && lastTime <=3)
            {
                SystemHelpPart.Countdown(3, (s, e) => { }, true);
            }
        }
        else
            _TimeValue = "00:00";

        tmptime += deltaTime;
    }
    #endregion
}
