/*
 * Runs the end-of-match league arena result window: a win, loss or draw banner, the player's
 * kills/deaths and rank, experience and coin rewards, and one row for each ranked player.
 * OnUILoadFinish starts a 10-second timer. When it runs out, Update calls actLeave and closes, and
 * the leave button does the same. InitializeComponent puts in a blurred scene background and
 * disables the joystick. Close gives the background back under the same scene check, re-enables
 * the joystick, restores camera control and restarts auto-fight in copy scenes.
 */
using AldaRix.UIEngine;
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Data;
using System;

public class FightTeamArenaResultLogic : SelroRel
{
    #region 声明
    const string CommonReward = "CommonReward";
    const string RankItem = "RankItem";
    const string RankGrid = "RankGrid";
    const string CopyButton1 = "CopyButton1";

    const string MyJiFenLabelValue = "MyJiFenLabelValue";
    const string MyRankLabelValue = "MyRankLabelValue";
    const string expNum = "expNum";
    const string jinbiNum = "jinbiNum";

    const string shengli1 = "shengli1";
    const string shibai1 = "shibai1";
    const string JieShuCenter = "JieShuCenter";
    const string Background = "Background";
    const string TimeDownValue = "TimeDownValue";

    GameObject goRankItemPrefab;
    GameObject goRewardPrefab;

    GameObject goWin;
    GameObject goLost;
    GameObject GoPing;
    UIGrid gridRank;
    TMButton butLeave;

    UILabel labelRank;
    UILabel labelKillSize;
    UILabel labelExp;
    UILabel labelJinbi;
    UITexture m_Background;
    UILabel m_TimeDownValue;

    /// <summary>
    /// A callback set by the opener. Both the leave button and the timeout invoke it before Close,
    /// and Close clears it.
    /// </summary>
    public System.Action actLeave;

    private float EndTime;
    /// <summary>
    /// Stops Update from calling actLeave and Close again after the window has closed.
    /// </summary>
    private bool timeIsStop;
    #endregion

    #region 添加自己的代码
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_Parent;
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FightTeamArenaResultUI;
    }

    /// <summary>
    /// Binds widgets by name. The blurred background is only requested when the current scene class
    /// is not one of the excluded classes, and Close checks the same list before releasing it.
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
        gridRank = GetGrid(RankGrid);
        butLeave = GetTMButton(CopyButton1);
        butLeave.MouseLeftButtonUp = (GameObject s) =>
        {
            if (actLeave != null)
                actLeave();
            Close();
        };

        labelRank = GetLabel(MyRankLabelValue);
        labelKillSize = GetLabel(MyJiFenLabelValue);
        labelExp = GetLabel(expNum);
        labelJinbi = GetLabel(jinbiNum);

        AldaRix.GameFramework.Logic.SceneUIClasses sceneUIClasses = AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass(-1);
        if (m_Background && sceneUIClasses != AldaRix.GameFramework.Logic.SceneUIClasses.JingJiChang
               && sceneUIClasses != AldaRix.GameFramework.Logic.SceneUIClasses.Challenge_KF
               && sceneUIClasses != AldaRix.GameFramework.Logic.SceneUIClasses.Challenge
               && sceneUIClasses != AldaRix.GameFramework.Logic.SceneUIClasses.NormalCopy
               && sceneUIClasses != AldaRix.GameFramework.Logic.SceneUIClasses.PKKing
               && sceneUIClasses != AldaRix.GameFramework.Logic.SceneUIClasses.JinBiFuBen
               && sceneUIClasses != AldaRix.GameFramework.Logic.SceneUIClasses.JingYanFuBen
            )
        {
            m_Background.mainTexture = UIManage.GetInstance().GetBlurSceneBackground();
        }
        JoystickLogic.SetJoyStickState(false);
    }

    /// <summary>
    /// Finds the player's own entry by RoleID and shows "kills/deaths", so 7 kills and 3 deaths
    /// shows "7/3". The rank labels are cleared if the player is not in the list. Rows are appended
    /// to the grid on each call.
    /// </summary>
    public void SetData(LeagueArenaResult data)
    {
        if (data == null)
            return;
        LeagueArenaResultInfo info = getCurrentPlayerResultInfo(data);
        if (info != null)
        {
            this.labelKillSize.text = string.Format("{0}/{1}", info.KillNum, info.KilledNum);
            this.labelRank.text = System.Convert.ToString(info.Rank);
        }
        else
        {
            this.labelKillSize.text = string.Empty;
            this.labelRank.text = string.Empty;
        }

        this.labelExp.text = System.Convert.ToString(data.Exp);
        this.labelJinbi.text = System.Convert.ToString(data.TongQian);


        int count = data.rankList.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject goItem = NGUITools.AddChild(gridRank.gameObject, goRankItemPrefab);
            goItem.SetActive(true);
            this.updateRankItemInfor(goItem, data.rankList[i]);
        }

        //结果
        if(data.Result==1)
        {
            goWin.SetActive(true);
        }
        else if(data.Result==0)
        {
            goLost.SetActive(true);
        }
        else
        {
            GoPing.SetActive(true);
        }

        RalroTia.RalroTiaManager.Instance.PlaySound("MOTION_Interface_Battlewin", 1, 0, false);
    }

    
    /// <summary>
    /// A linear scan that returns the first entry whose RoleID matches the current player's, or
    /// null.
    /// </summary>
    LeagueArenaResultInfo getCurrentPlayerResultInfo(LeagueArenaResult data)
    {
        if (data == null)
            return null;
        int count = data.rankList.Count;
        for (int i = 0; i < count; ++i)
        {
            if(data.rankList[i].RoleID == AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID)
                return data.rankList[i];
        }
        return null;
    }

    /// <summary>
    /// The player's own row gets the BgSel highlight and NewUI_C text, and all other rows get white
    /// text.
    /// </summary>
    void updateRankItemInfor(GameObject goItem,LeagueArenaResultInfo data)
    {
        if (goItem==null || data==null)
            return;
        bool bIsMy = data.RoleID == AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID;
        GameObject bgSelObj = GetGameObject("BgSel", goItem);
        bgSelObj.SetActive(bIsMy);
        UILabel lblRank = GetLabel("MingCiLabel", goItem);
        lblRank.text = System.Convert.ToString(data.Rank);
        UILabel lblName = GetLabel("NameLabel", goItem);
        lblName.text = System.Convert.ToString(data.Name);
        UILabel lblZhanMeng = GetLabel("ZhanMengLabel", goItem);
        lblZhanMeng.text = data.FactionName;
        ShowNetImage uiZhiye = GetNetImage("Occ", goItem);
        if (uiZhiye != null)
        {
            uiZhiye.AutoResize = true;
            uiZhiye.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName(data.Occ, data.ZhuanShen));
        }
        UILabel lblKill = GetLabel("killsize", goItem);
        lblKill.text = System.Convert.ToString(data.KillNum);
        UILabel lblDieNum = GetLabel("die", goItem);
        lblDieNum.text = System.Convert.ToString(data.KilledNum);

        Color color = Color.white;
        if(bIsMy)
        {
            color = NGUIText.ParseColor(UIConst.NewUI_C);
        }        
        lblRank.color = color;
        lblName.color = color;
        lblZhanMeng.color = color;
        lblKill.color = color;
        lblDieNum.color = color;
    }

    /// <summary>
    /// The 10-second auto-close timer starts when the UI finishes loading, not when SetData is
    /// called.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        timeIsStop = false;
        EndTime = Time.realtimeSinceStartup + 10.0f;     
    }

    public override void Open()
    {
        m_bIsFullScreenUI = false;
        if (isOpen())
        {
            Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_FightTeamArenaResultUI_PATH);
        OpenForm();
    }

    /// <summary>
    /// When the time runs out, actLeave and Close each run once. After that, timeIsStop makes
    /// Update return early. The label shows whole seconds, so 9.6 displays as 9.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (timeIsStop)
            return;
        float time = EndTime - Time.realtimeSinceStartup;

        if(time<=0)
        {
            time = 0.0f;
            if (actLeave != null)
                actLeave();
            Close();
            timeIsStop = true;
        }

        if(m_TimeDownValue!=null)
        {
            m_TimeDownValue.text = TMTools.GetString("[98aec3]（[-]", "[f94f4f]", (int)time, "[-]", Localization.Get("STR_HOUZIDONGGUANBI5644"));
        }
    }

	/// <summary>
	/// The background is given back before base.Close, while m_Background is still set. This
	/// release uses the same scene-class exclusions as InitializeComponent and also requires a
	/// texture to be present.
	/// </summary>
	public override void Close ()
	{
        AldaRix.GameFramework.Logic.SceneUIClasses sceneUIClasses = AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass(-1);

        if (m_Background && m_Background.mainTexture && sceneUIClasses != AldaRix.GameFramework.Logic.SceneUIClasses.JingJiChang
               && sceneUIClasses != AldaRix.GameFramework.Logic.SceneUIClasses.Challenge
               && sceneUIClasses != AldaRix.GameFramework.Logic.SceneUIClasses.Challenge_KF
               && sceneUIClasses != AldaRix.GameFramework.Logic.SceneUIClasses.NormalCopy
               && sceneUIClasses != AldaRix.GameFramework.Logic.SceneUIClasses.PKKing
               && sceneUIClasses != AldaRix.GameFramework.Logic.SceneUIClasses.JinBiFuBen
               && sceneUIClasses != AldaRix.GameFramework.Logic.SceneUIClasses.JingYanFuBen
            )
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_Background.mainTexture as RenderTexture);
            m_Background.mainTexture = null;
        }
        JoystickLogic.SetJoyStickState(true);


        GodLikeUILogic instance = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GodLike) as GodLikeUILogic;
        if (instance != null && !instance.isOpen())
        {
            instance.Close();
        }

        //清除遮罩
        SystemHelpPart.HideMask();

        GameObject Obj = GameObject.Find("scene");

        // Control is only restored if an object named "scene" exists and has a PlayerCamera
        // component.
        if (Obj && null != Obj.GetComponent<PlayerCamera>())
        {
            Obj.GetComponent<PlayerCamera>().IsStopCameraCtrl = false;
        }

        //战斗的时候就再自动战斗下。
        if (AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass(-1) == AldaRix.GameFramework.Logic.SceneUIClasses.NormalCopy || AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass(-1) == AldaRix.GameFramework.Logic.SceneUIClasses.TaskCopy)
        {
            if (!AldaRix.GameEngine.Logic.Global.IsAutoFighting())
                AldaRix.GameEngine.Logic.Global.Data.GameScene.StartAutoFight(-1);
        }
		base.Close();
        goRankItemPrefab = null;
        goRewardPrefab = null;
        goWin = null;
        goLost = null;
        GoPing = null;
        gridRank = null;
        butLeave = null;
        labelRank = null;
        labelKillSize = null;
        labelExp = null;
        labelJinbi = null;

        m_Background = null;
        m_TimeDownValue = null;
        actLeave = null;

        // Keeps Update idle until OnUILoadFinish resets the timer on the next load.
        timeIsStop = true;
	}
    #endregion
}
