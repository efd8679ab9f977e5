/*
 * Shows the end-of-battle result window. SetData sorts the player ranking, builds one row per
 * player from a template, fills the local player's summary and shows the win, loss or draw object.
 * A ten-second real-time countdown starts when the UI finishes loading. Either that countdown or
 * the leave button invokes actLeave and then closes the window. The share button opens the share
 * panel, and closing that panel sends the player back through the ReliveBack NPC script. Close
 * undoes setup: it releases the blurred background, re-enables the joystick and camera control,
 * and clears references.
 */
using UnityEngine;
using AldaRix.GameEngine;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using RalroTia;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using System;

public class FightTeamPKResultLogic : SelroRel
{
    const string CommonReward = "CommonReward";
    const string RankItem = "RankItem";
    const string RankGrid = "RankGrid";
    const string CopyButton1 = "CopyButton1";
    const string shengli1 = "shengli1";
    const string shibai1 = "shibai1";
    const string JieShuCenter = "JieShuCenter";
    const string Background = "Background";

    const string TimeDownValue = "TimeDownValue";

    protected const string n_MyRank = "MyRank";
    protected const string n_MyKill = "MyKill";
    protected const string n_MyGold = "MyGold";
    protected const string n_MyExp = "MyExp";
    protected const string n_MyBangGong = "MyBangGong";

    protected const string n_BtnShare = "BtnShare";

    GameObject goRankItemPrefab;
    GameObject goRewardPrefab;
    GameObject goWin;
    GameObject goLost;
    GameObject GoPing;
    UIGrid gridRank;
    TMButton butLeave;
    TMButton m_BtnShare;
    UITexture m_Background;
    UILabel m_TimeDownValue;

    protected UILabel m_MyRank;
    protected UILabel m_MyKill;
    protected UILabel m_MyGold;
    protected UILabel m_MyExp;
    protected UILabel m_MyBangGong;

    /// <summary>
    /// Invoked just before closing by either the leave button or the countdown. Close clears it so
    /// it cannot fire again.
    /// </summary>
    public Action actLeave;
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_Parent;
    }
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FightTeamPKResultUI;
    }
    /// <summary>
    /// Outside the listed scene classes, a blurred scene texture becomes the background. Close
    /// releases it under the same checks, so the two lists must stay in sync. The joystick is
    /// disabled here and re-enabled in Close.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_Background = GetUITexture(Background);

        goRankItemPrefab = GetGameObject(RankItem);
        goRewardPrefab = GetGameObject(RankItem);
        goWin = GetGameObject(shengli1);
        goLost = GetGameObject(shibai1);
        GoPing = GetGameObject(JieShuCenter);
        m_TimeDownValue = GetLabel(TimeDownValue);

        m_MyRank = GetLabel(n_MyRank);
        m_MyKill = GetLabel(n_MyKill);
        m_MyGold = GetLabel(n_MyGold);
        m_MyExp = GetLabel(n_MyExp);
        m_MyBangGong = GetLabel(n_MyBangGong);

        gridRank = GetGrid(RankGrid);

        m_BtnShare = GetTMButton(n_BtnShare);
        m_BtnShare.MouseLeftButtonUp = s =>
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindow_SharePanel, true, false);
                TMUITool.SetUICloseCallBack(E_UIWindows_Type.E_UIWindow_SharePanel, () =>
                {
                    UISceneManager.Instance.HideUIScene();
                    if (GameUIFrameLogic.GetInstance().m_MainUILogic != null)
                    {
                        GameUIFrameLogic.GetInstance().m_MainUILogic.SetVisibleState(true);
                    }
                    GameInstance.Game.SpriteRunNPCScript((int)eRoleAttr.eRA_lastNpcUid, (int)ContextIconType.Type_ReliveBack);
                });
                SharePanelUILogic script = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_SharePanel) as SharePanelUILogic;
                if (script != null && script.isOpen())
                {
                    script.InitData(ShareType.ShareType_MengZhan, 1);
                }
            };

        butLeave = GetTMButton(CopyButton1);
        butLeave.MouseLeftButtonUp = s =>
        {
            if (actLeave != null)
            {
                actLeave();
            }
            Close();
        };

        var uiClass = Global.GetMapSceneUIClass();
        if (m_Background
            && uiClass != SceneUIClasses.JingJiChang
            && uiClass != SceneUIClasses.NormalCopy
            && uiClass != SceneUIClasses.PKKing
            && uiClass != SceneUIClasses.JinBiFuBen
            && uiClass != SceneUIClasses.JingYanFuBen)
        {
            m_Background.mainTexture = UIManage.GetInstance().GetBlurSceneBackground();
        }

        JoystickLogic.SetJoyStickState(false);
    }
    /// <summary>
    /// Null data leaves the window untouched.
    /// </summary>
    public void SetData(LeaguePKResult data)
    {
        if (data == null)
        {
            return;
        }

        // Sorts the caller's list in place by total score descending, then kills descending, then
        // deaths ascending. For example, two players on 300 points with 5 kills each are ordered
        // by deaths, so the one with 2 deaths ranks above the one with 4.
        data.rankList.Sort((x, y) =>
        {
            if (x.TotalJiFen > y.TotalJiFen)
            {
                return -1;
            }
            else if (x.TotalJiFen < y.TotalJiFen)
            {
                return 1;
            }
            else if (x.KillNum > y.KillNum)
            {
                return -1;
            }
            else if (x.KillNum < y.KillNum)
            {
                return 1;
            }
            else if (x.KilledNum < y.KilledNum)
            {
                return -1;
            }
            else if (x.KilledNum > y.KilledNum)
            {
                return 1;
            }
            return 0;
        });

        var hasMe = false;
        for (var i = 0; i < data.rankList.Count; i++)
        {
            // Rank is overwritten from the sorted position starting at 1, so tied players still
            // get distinct ranks.
            data.rankList[i].Rank = i + 1;
            GameObject rankItem = NGUITools.AddChild(gridRank.gameObject, goRankItemPrefab);
            rankItem.SetActive(true);
            updateRankItemInfor(rankItem, data.rankList[i]);
            // Finding the local player fills the summary labels. If they are missing, the block
            // below shows fallback text.
            if (data.rankList[i].RoleID == Global.Data.RoleID)
            {
                hasMe = true;
                m_MyRank.text = data.rankList[i].Rank.ToString();
                m_MyKill.text = string.Format("{0}/{1}", data.rankList[i].KillNum, data.rankList[i].KilledNum);
            }
        }

        if (!hasMe)
        {
            m_MyRank.text = Localization.Get("STR_MINGYIWAI5960");
            m_MyKill.text = string.Empty;
        }

        m_MyGold.text = data.AddJinBi.ToString();
        m_MyExp.text = data.AddExp.ToString();
        m_MyBangGong.text = data.AddZhanGong.ToString();

        // 胜利为1，失败为0，平局为2
        if (data.Result == 1)
        {
            goWin.SetActive(true);
        }
        else if (data.Result == 0)
        {
            goLost.SetActive(true);
            m_BtnShare.gameObject.SetActive(false);
        }
        else
        {
            // Any result other than 1 or 0 shows the draw object.
            GoPing.SetActive(true);
        }
        // The sound plays for every result.
        RalroTia.RalroTiaManager.Instance.PlaySound("MOTION_Interface_Battlewin");
    }

    private void updateRankItemInfor(GameObject goItem, LeaguePKResultInfo data)
    {
        if (goItem == null || data == null)
        {
            return;
        }

        // The local player's row is marked by the BgSel object and by a highlight color on its
        // labels.
        bool isSelf = data.RoleID == Global.Data.roleData.RoleID;

        GameObject bg1 = GetGameObject("BgSel", goItem);
        bg1.SetActive(isSelf);

        //名次
        UILabel rankLabel = GetLabel("MingCiLabel", goItem);
        UISprite rankSprite = GetSprite("MingCiSprite", goItem);
        // The top three use a rank sprite, for example rank 2 gives "PaiMing_02". From rank 4 on,
        // plain text is shown.
        if (data.Rank <= 3)
        {
            rankSprite.gameObject.SetActive(true);
            rankSprite.spriteName = string.Format("PaiMing_0{0}", data.Rank);
            rankLabel.gameObject.SetActive(false);
        }
        else
        {
            rankSprite.gameObject.SetActive(false);
            rankLabel.gameObject.SetActive(true);
            rankLabel.text = data.Rank.ToString();
        }
        //姓名
        UILabel nameLabel = GetLabel("NameLabel", goItem);
        nameLabel.text = Convert.ToString(data.Name);

        //战盟
        UILabel zhanmengLabel = GetLabel("ZhanMengLabel", goItem);
        zhanmengLabel.text = data.FactionName;

        //职业
        ShowNetImage zhiye = GetNetImage("Occ", goItem);
        if (zhiye != null)
        {
            zhiye.AutoResize = true;
            zhiye.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName(data.Occ, data.ZhuanShen));
        }
        //击杀
        UILabel killsize = GetLabel("killsize", goItem);
        killsize.text = Convert.ToString(data.KillNum);
        //死亡
        UILabel die = GetLabel("die", goItem);
        die.text = Convert.ToString(data.KilledNum);
        //连杀
        UILabel maxkill = GetLabel("maxkill", goItem);
        maxkill.text = Convert.ToString(data.MaxKillNum);
        //积分
        UILabel jifen = GetLabel("jifen", goItem);
        jifen.text = Convert.ToString(data.TotalJiFen);

        UILabel xiexian = GetLabel("xiexian", goItem);
        // The local player's row uses UIConst.NewUI_C and all other rows white.
        Color color = isSelf ? NGUIText.ParseColor(UIConst.NewUI_C) : Color.white;

        rankLabel.color = color;
        nameLabel.color = color;
        zhanmengLabel.color = color;
        killsize.color = color;
        die.color = color;
        maxkill.color = color;
        jifen.color = color;
        xiexian.color = color;
    }

    bool timeIsStop = false;
    float EndTime = 0;
    /// <summary>
    /// Time.realtimeSinceStartup ignores time scale, so the ten seconds run even if the game is
    /// paused or slowed.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        timeIsStop = false;
        EndTime = Time.realtimeSinceStartup + 10;
    }
    public override void Open()
    {
        this.m_bIsFullScreenUI = false;
        if (this.isOpen() == true)
            this.Close();

        base.Open();
        LoadUIByPath(UIConst.UI_FightTeamPKResultUI_PATH);
        this.OpenForm();
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (timeIsStop)
        {
            return;
        }

        // On reaching zero, fires actLeave, closes, and stops further countdown handling. The
        // label shows truncated seconds, so 9.7 left displays 9.
        float lastTime = EndTime - Time.realtimeSinceStartup;
        if (lastTime <= 0)
        {
            lastTime = 0;
            if (actLeave != null)
            {
                actLeave();
            }
            Close();
            timeIsStop = true;
        }

        if (m_TimeDownValue != null)
        {
            //【98aec3】（【#f94f4f】{0}【-】秒后关闭）
            m_TimeDownValue.text = TMTools.GetString("[98aec3]（[-]", "[f94f4f]", (int)lastTime, "[-]", Localization.Get("STR_HOUZIDONGGUANBI5644"));
        }
    }
    public override void Close()
    {
        var roleCopyScript = Global.GetMapSceneUIClass();
        if (m_Background != null
            && m_Background.mainTexture != null
            && roleCopyScript != SceneUIClasses.JingJiChang
            && roleCopyScript != SceneUIClasses.NormalCopy
            && roleCopyScript != SceneUIClasses.PKKing
            && roleCopyScript != SceneUIClasses.JinBiFuBen
            && roleCopyScript != SceneUIClasses.JingYanFuBen)
        {
            // The texture is released only when one was set and the scene class matches the setup
            // condition.
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_Background.mainTexture as RenderTexture, false);
            m_Background.mainTexture = null;
        }
        JoystickLogic.SetJoyStickState(true);

        GodLikeUILogic script = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GodLike) as GodLikeUILogic;
        if (script != null && !script.isOpen())
        {
            script.Close();
        }
        SystemHelpPart.HideMask();

        // Gives camera control back to the scene's PlayerCamera, if one exists.
        var scene = GameObject.Find("scene");
        if (scene && null != scene.GetComponent<PlayerCamera>())
        {
            scene.GetComponent<PlayerCamera>().IsStopCameraCtrl = false;
        }

        // Back in a normal or task copy, auto fighting is restarted if it isn't already running.
        if (Global.GetMapSceneUIClass() == SceneUIClasses.NormalCopy
            || Global.GetMapSceneUIClass() == SceneUIClasses.TaskCopy)
        {
            if (!Global.IsAutoFighting())
            {
                Global.Data.GameScene.StartAutoFight();
            }
        }

        base.Close();

        this.goRankItemPrefab = null;

        this.goRewardPrefab = null;

        this.goWin = null;

        this.goLost = null;

        this.GoPing = null;

        this.gridRank = null;

        this.butLeave = null;
        this.m_Background = null;

        this.m_TimeDownValue = null;

        this.actLeave = null;

        // Set last so that Update does not run the countdown or call actLeave again.
        this.timeIsStop = true;
    }
}
