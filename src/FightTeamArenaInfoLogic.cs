/*
 * Runs the in-match league arena HUD: team names, team scores, the player's progress toward the
 * victory condition, a state countdown and a ranked list of players' points. Server-side handlers
 * push data in through SetTeamName, SetTeamSource, SetState, SetMuBiaoList and UpdateKillInfor.
 * Each frame, Update recounts the timer from the EndTime that SetState stored. SetMuBiaoList
 * clones one row per entry from a hidden template, sorts the entries by Point, assigns ranks and
 * binds each entry to its row. UpdateKillInfor then edits one entry and repeats the sort and bind.
 * The setters depend on the widgets that InitializeComponent binds, and Close sets those widget
 * fields back to null.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using Server.Data;
using AldaRix.GameEngine.Logic;
using System;

public class FightTeamArenaInfoLogic :SelroRel
{
    #region 声明
    const string BlueName = "BlueName";
    const string BlueScore = "BlueScore";
    const string RedName = "RedName";
    const string RedScore = "RedScore";
    const string LblState = "LblState";
    const string LblTimeTic = "LblTimeTic";
    const string Btn_Leave = "Btn_Leave";
    const string Item = "Item";
    const string TargetNum = "TargetNum";
    const string Collider = "Collider";
    const string Btn_Hide = "CloseButton";
    const string TweenPositon = "TweenPositon";
    const string InfoPanel = "InfoPanel";
    const byte STATE_READY = 0;
    const byte STATE_FIGHTING = 1;

    UILabel labelBuleName;
    UILabel labelBuleScore;
    UILabel labelRedName;
    UILabel labelRedScore;
    UILabel labelStateText;
    UILabel labelTimeTic;
    UILabel labelTargetNum;
    TMButton BtnLeave;
    GameObject killInfoItemGo;
    GameObject colliderGo;
    TMButton m_Btn_Hide;
    TweenPosition PanelTween;
    GameObject m_TweenPositon;
    public GameObject m_InfoPanel;

    /// <summary>
    /// Chooses whether LeaveScene asks for confirmation and whether Update may start the READY
    /// countdown effect.
    /// </summary>
    ELeagueArenaBattleState State;
    /// <summary>
    /// An absolute time on the realtimeSinceStartup clock, so the countdown keeps real time even
    /// when timeScale changes.
    /// </summary>
    float EndTime;
    public List<GameObject> listKillInfoItemGo;
    List<LeagueArenaMuBiaoItem> listKillInfoData;
    /// <summary>
    /// Set when READY begins with more than 3 seconds left. Update then starts the countdown effect
    /// when the remaining time drops to 3.
    /// </summary>
    bool isWaitShowTimeCG;
    #endregion

    #region 添加自己的代码
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FightTeamArenaInfoUI;
    }

    /// <summary>
    /// Binds widgets by their object names and hides the row template, which stays hidden while its
    /// clones become the visible rows. The hide button and the task box delegate both toggle the
    /// same position tween: if the panel's local x is above -10 the tween plays forward, otherwise
    /// it plays in reverse. The button also flips its sprite. The delegate is only attached if the
    /// task box window is already open at that moment.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        labelBuleName = GetLabel(BlueName);
        labelBuleScore = GetLabel(BlueScore);
        labelRedName = GetLabel(RedName);
        labelRedScore = GetLabel(RedScore);
        labelStateText = GetLabel(LblState);
        labelTimeTic = GetLabel(LblTimeTic);
        BtnLeave = GetTMButton(Btn_Leave);
        BtnLeave.MouseLeftButtonUp = (GameObject s) =>
        {
            LeaveScene();
        };
        labelTargetNum = GetLabel(TargetNum);

        killInfoItemGo = GetGameObject(Item);
        killInfoItemGo.SetActive(false);

        colliderGo = GetGameObject(Collider);
        m_InfoPanel = GetGameObject(InfoPanel);
        m_TweenPositon = GetGameObject(TweenPositon);
        PanelTween = m_TweenPositon.GetComponent<TweenPosition>();

        m_Btn_Hide = GetTMButton(Btn_Hide);
        m_Btn_Hide.MouseLeftButtonUp = (GameObject s) =>
        {
            if(PanelTween.transform.localPosition.x>-10)
            { 
                PanelTween.PlayForward();
                m_Btn_Hide.target.flip = UIBasicSprite.Flip.Horizontally;
            }
            else
            {
                PanelTween.PlayReverse();
                m_Btn_Hide.target.flip = UIBasicSprite.Flip.Nothing;
            }
        };
        TaskBoxMiniUILogic uiTaskbox = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskBox) as TaskBoxMiniUILogic;
        if (uiTaskbox != null && uiTaskbox.isOpen())
        {
            uiTaskbox.fuBenDelegate = () =>
            {
                if (PanelTween == null)
                    return;
                if (PanelTween.transform.localPosition.x > -10)
                {
                    PanelTween.PlayForward();
                }
                else
                {
                    PanelTween.PlayReverse();
                }
            };

        }

    }
    

    protected override void OnUILoadFinish(bool bSuccess)
    {
        
    }

    /// <summary>
    /// Closing an already open instance first makes a reopen load and initialise the UI again from
    /// scratch.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = false;
        if (isOpen())
        {
            Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_FightTeamArenaInfo_PATH);
        OpenForm();
    }

    /// <summary>
    /// A null sceneInfo clears both team names.
    /// </summary>
    public void SetTeamName(LeagueArenaSceneInfo sceneInfo)
    {
        if (sceneInfo != null)
        {
            this.labelBuleName.text = sceneInfo.BlueSideBHName;
            this.labelRedName.text = sceneInfo.RedSideBHName;
        }
        else
        {
            this.labelBuleName.text = string.Empty;
            this.labelRedName.text = string.Empty;
        }
    }

    /// <summary>
    /// A null list returns early and leaves the existing rows as they are. The rows are created
    /// before the update runs, because the update skips everything unless the row count equals the
    /// entry count.
    /// </summary>
    public void SetMuBiaoList(List<LeagueArenaMuBiaoItem> MubiaoList)
    {
        if (MubiaoList == null)
            return;
        _initLeftKillListInforUI(MubiaoList);
        _updateLeftKillListInfor(MubiaoList);
    }

    public void SetTeamSource(int buleSore, int redSore)
    {
        this.labelBuleScore.text = System.Convert.ToString(buleSore);
        this.labelRedScore.text = System.Convert.ToString(redSore);

        // BattleWhichSide 0 selects the red score and any other value selects blue. For example,
        // side 0 with blue 5, red 12 and condition 30 shows "12/30".
        int count = AldaRix.GameEngine.Logic.Global.Data.roleData.BattleWhichSide == 0 ? redSore : buleSore;
        this.labelTargetNum.text = string.Format("{0}/{1}", count, FightTeamArenaData.LeagueVictorCondition);
    }

    /// <summary>
    /// _overTime is in milliseconds. For example, 8000 gives time 8.0 and EndTime = now + 8.
    /// </summary>
    public void SetState(ELeagueArenaBattleState _state, int _overTime)
	{
        State = _state;
        float time = _overTime / 1000.0f;
        EndTime = Time.realtimeSinceStartup + time;
        switch (_state)
		{
            case ELeagueArenaBattleState.READY:
                labelStateText.text = Localization.Get("STR_ZHUNBEIDAOJISHI5020");
                this.colliderGo.SetActive(true);
                // With 3 seconds or less left, the countdown starts at once. The value is
                // truncated to whole seconds, so 2.7 becomes 2. The collider object is hidden when
                // the countdown finishes.
                if (time <= 3.0f)
                {
                    isWaitShowTimeCG = false;
                    SystemHelpPart.Countdown((int)time, (object s0, System.EventArgs e0) =>
                    {
                        colliderGo.SetActive(false);
                    });
                }
                else
                    isWaitShowTimeCG = true;
                break;
            case ELeagueArenaBattleState.FIGHTING:
                labelStateText.text = Localization.Get("STR_ZHANDOUDAOJISHI199");
                this.colliderGo.SetActive(false); 
                // Starts auto-fight only if it is not already running, so it is not started twice.
                if(!AldaRix.GameEngine.Logic.Global.IsAutoFighting())
                AldaRix.GameEngine.Logic.Global.Data.GameScene.StartAutoFight(-1);
                break;
            default:
                colliderGo.SetActive(false);
                break;
		}

        labelTimeTic.text = UIHelper.FormatSecs1(_overTime, "-");
    }

    /// <summary>
    /// Does nothing if no list has been set or the role is not in it. Otherwise it re-sorts the
    /// whole list and rebinds every row, so a points change can move players to other rows.
    /// </summary>
    public void UpdateKillInfor(int roleId, int Point)
    {
        if (listKillInfoData == null || listKillInfoData.Count <= 0)
            return;
        LeagueArenaMuBiaoItem item = getMuBiaoItemByRoleId(roleId);
        if (item == null)
            return;

        item.Point = Point;

        _updateLeftKillListInfor(listKillInfoData);
        
    }

    /// <summary>
    /// A linear scan that returns the first entry with a matching RoleId, or null. It expects
    /// listKillInfoData to be set, which UpdateKillInfor checks first.
    /// </summary>
    public LeagueArenaMuBiaoItem getMuBiaoItemByRoleId(int roleId)
    {
        int i = 0;
        int len = listKillInfoData.Count;
        while (i < len)
        {
            if (listKillInfoData[i].RoleId == roleId)
            {
                return listKillInfoData[i];
            }
            ++i;
        }
        return null;
    }

    /// <summary>
    /// Destroys the rows from an earlier list, then clones the template under the template's own
    /// parent, one active row per entry.
    /// </summary>
    void _initLeftKillListInforUI(List<LeagueArenaMuBiaoItem> MubiaoList)
    {
        int count = 0;

        if (listKillInfoItemGo != null)
        {
            count = listKillInfoItemGo.Count;
            int index = 0;
            while (index < count)
            {
                GameObject.Destroy(listKillInfoItemGo[index]);
                ++index;
            }
            listKillInfoItemGo.Clear();
        }

        listKillInfoItemGo = new List<GameObject>();
        GameObject goParent = killInfoItemGo.transform.parent.gameObject;
        count = MubiaoList.Count;
        for (int i = 0; i < count;++i )
        {
            GameObject goItem = NGUITools.AddChild(goParent, killInfoItemGo);
            goItem.SetActive(true);
            listKillInfoItemGo.Add(goItem);
        }
    }

    //按当前击杀进度大小排序并更新击杀进度信息。
    void _updateLeftKillListInfor(List<LeagueArenaMuBiaoItem> MubiaoList)
    {
        // Keeps a reference to the caller's list, so the sort below reorders that same list
        // object.
        listKillInfoData = MubiaoList;
        if (MubiaoList == null || listKillInfoData.Count != listKillInfoItemGo.Count)
            return;
        //按击杀数量排序
        listKillInfoData.Sort((LeagueArenaMuBiaoItem a, LeagueArenaMuBiaoItem b) =>
        {
            // Subtracting a from b sorts by Point, highest first. List.Sort is not stable, so
            // players with equal points may swap places.
            return b.Point - a.Point;
        });

        int count = listKillInfoItemGo.Count;
        for (int i = 0; i < count; ++i)
        {
            // Ranks are 1-based, so the highest score gets Rank 1.
            listKillInfoData[i].Rank = i + 1;
            AldaRix.GameEngine.Logic.Global.SetParamOb(listKillInfoItemGo[i], listKillInfoData[i]);
            _updateKillItemInfor(listKillInfoItemGo[i]);
        }
        
    }

    /// <summary>
    /// Reads the entry bound to the row, hides both rank widgets, then shows exactly one of them.
    /// Ranks 1 to 3 show a medal sprite and white text. Every other rank shows its number, and the
    /// rank, name and points labels take the NewUI_C colour.
    /// </summary>
    void _updateKillItemInfor(GameObject goItem)
    {
        if (goItem == null)
            return;
        LeagueArenaMuBiaoItem classData = AldaRix.GameEngine.Logic.Global.GetParamOb<LeagueArenaMuBiaoItem>(goItem);
        if (classData == null)
        {
            return;
        }

        UILabel mingLabel = GetLabel("RankLabel", goItem);
        mingLabel.gameObject.SetActive(false);
        UISprite gongSprite = GetSprite("Rank", goItem);
        gongSprite.gameObject.SetActive(false);
        ShowNetImage uiZhiye = GetNetImage("Occ", goItem);
        if (uiZhiye != null)
        {
            uiZhiye.AutoResize = true;
            uiZhiye.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName(classData.Occ, classData.ZhuanShen));
        }
        UILabel roleLabel = GetLabel("RoleName", goItem);
        roleLabel.text = classData.Name;
        UILabel killLabel = GetLabel("KillNum", goItem);
        killLabel.text = System.Convert.ToString(classData.Point);
        if(classData.Rank>0 && classData.Rank<=3)
        {
            // For example, Rank 2 gives the sprite name "PaiMing_02".
            gongSprite.spriteName = string.Format("PaiMing_0{0}", classData.Rank);
            gongSprite.gameObject.SetActive(true);
            roleLabel.color = Color.white;
            killLabel.color=Color.white;
        }
        else
        {
            mingLabel.text = System.Convert.ToString(classData.Rank);
            mingLabel.gameObject.SetActive(true);
            Color color = NGUIText.ParseColor(UIConst.NewUI_C);
            mingLabel.color = color;
            roleLabel.color = color;
            killLabel.color = color;
        }
    }

    public override void Update(float deltaTime)
    {
        float time = EndTime - Time.realtimeSinceStartup;
        // The remaining time is clamped at 0 so the label never shows a negative value.
        if(time<=0)
        {
            time = 0;
        }
        else if(State==ELeagueArenaBattleState.READY && isWaitShowTimeCG)
        {
            // Truncation to whole seconds means this branch matches on every frame during the
            // fourth second. isWaitShowTimeCG is cleared once the effect starts.
            int val = (int)time;
            if (val == 3)
            {
                isWaitShowTimeCG = false;
                SystemHelpPart.Countdown(val, (object s0, System.EventArgs e0) =>
                {
                    colliderGo.SetActive(false);
                });
            }
        }
        // The cast truncates, so 4.9 seconds left displays as 4.
        this.labelTimeTic.text = UIHelper.FormatSecs1((long)time, "-");
    }

    public void LeaveScene()
    {
        // Uses the enum's order: any state before VERIFY asks for confirmation before leaving, and
        // later states leave at once. Both paths run the same NPC script call and then close the
        // window.
        if (this.State < ELeagueArenaBattleState.VERIFY)
        {
            TMUITool.MessageBox(
                TMUITool.GetStringByLocalization("STR_OUT_COPYBATTLE"),
                (GameObject sv) =>
                {
                    GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                    Close();
                },
                null, string.Empty, string.Empty, true, -1, null, null, true
                );
        }
        else
        {
            GameInstance.Game.SpriteRunNPCScript(1000000, 10);
            Close();
        }

    }

    /// <summary>
    /// Calls base.Close first and then drops the widget references. State goes back to INIT.
    /// Clearing listKillInfoData also empties the list object that was passed to SetMuBiaoList,
    /// because both are the same reference.
    /// </summary>
    public override void Close()
    {
        base.Close();
        labelBuleName = null;
        labelBuleScore = null;
        labelRedName = null;
        labelRedScore = null;
        labelStateText = null;
        labelTimeTic = null;
        labelTargetNum = null;

        BtnLeave = null;
        killInfoItemGo = null;
        colliderGo = null;
        State = ELeagueArenaBattleState.INIT;

        if(listKillInfoItemGo!=null)
        {
            listKillInfoItemGo.Clear();
            listKillInfoItemGo = null;
        }
        if (listKillInfoData != null)
        {
            listKillInfoData.Clear();
            listKillInfoData = null;
        }
    }
    #endregion
}
