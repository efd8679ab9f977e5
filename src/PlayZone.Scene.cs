using System.Collections.Generic;
using Server.Data;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Scene;
using AldaRix.GameEngine.Data;
using AldaRix.GameFramework.Logic;

/// <summary>
/// The world the play zone shows: the scene made once the first map has loaded, the map and the
/// leader loaded where the role data puts them, the main screen, and the frame tick of the scene.
/// </summary>
public partial class PlayZone
{
    /// <summary>
    /// The info panels of the map classes the copies reach, each with its way off the map (Btn_Leave): those
    /// TaskBoxMiniUILogic's team tab hides and shows by the same classes, and the story and daily copies' trackers.
    /// </summary>
    private static readonly Dictionary<SceneUIClasses, E_UIWindows_Type> s_MapPanels = new Dictionary<SceneUIClasses, E_UIWindows_Type>
    {
        { SceneUIClasses.NormalCopy, E_UIWindows_Type.E_UIWindows_JuQingFuBenTaskLogic },
        { SceneUIClasses.JingYanFuBen, E_UIWindows_Type.E_UIWindows_JingYanTask },
        { SceneUIClasses.JinBiFuBen, E_UIWindows_Type.E_UIWindows_JinBiTask },
        { SceneUIClasses.LostTower, E_UIWindows_Type.E_UIWindows_LostTowerInfo },
        { SceneUIClasses.BossFamily, E_UIWindows_Type.E_UIWindows_BossJiTanInfo },
        { SceneUIClasses.TeamAltar, E_UIWindows_Type.E_UIWindows_BossJiTanInfo },
        { SceneUIClasses.Demon, E_UIWindows_Type.E_UIWindows_EMoGuangChangInfo },
        { SceneUIClasses.BloodCastle, E_UIWindows_Type.E_UIWindows_YongZheTask },
    };

    /// <summary>
    /// The game starts on the map the role data names: the scene is made, the map and the leader
    /// load, the main screen opens and the server is told the role has entered the map.
    /// </summary>
    public void InitGameScene()
    {
        if (Global.Data.GameScene == null)
        {
            RoleInfoManager.Instance.PreloadAssets();
            GScene gameScene = new GScene();
            gameScene.LeftButtonClickOnSprite = LeftButtonClickOnSprite;
            gameScene.MapConversion = OnMapConversion;
            gameScene.KillSpriteNotify = OnKillSprite;
            gameScene.SpriteDeadNotify = OnSpriteDead;
            gameScene.GoodsPackNotify = OnGoodsPack;
            gameScene.AutoFightDecoNotify = (s, e) => ShowLeaderHint(RoleInfoManager.Instance.LeaderAutoFight, e);
            gameScene.AutoFindRoadDecoNotify = (s, e) => ShowLeaderHint(RoleInfoManager.Instance.LeaderAutoFindRoad, e);
            gameScene.AutoFollowDecoNotify = (s, e) => ShowLeaderHint(RoleInfoManager.Instance.LeaderAutoFollow, e);
            Global.Data.GameScene = gameScene;
        }
        LoadGameMap();
        SkillManager.ResetSkillData();
        ShowMainUI();
        MUDebug.Log("the main screen opens");
        // The world starts here: the play zone takes the game server's commands before the server is
        // told of the role.
        InitPlayZone();
        GameInstance.Game.StartPlayGame();
        ShowMapPanel(true);
    }

    /// <summary>
    /// Loads the map of the role data into the scene, with the leader at the role's position and
    /// facing; a map already loaded is cleared first.
    /// </summary>
    public void LoadGameMap()
    {
        GScene gameScene = scene;
        RoleData roleData = Global.Data.roleData;
        if (gameScene.CurrentMapData != null)
        {
            gameScene.ClearScene();
        }
        gameScene.LoadScene(roleData.MapCode, roleData.PosX, roleData.PosY, roleData.RoleDirection, true);
        Global.Data.LastMapCode = roleData.MapCode;
        GMapData mapData = gameScene.CurrentMapData;
        AldaRix.Drawing.Point cell = mapData.CentiMeter2Grid(gameScene.Leader.Coordinate);
        MUDebug.Log(string.Format("map {0} loaded ({1} by {2} cm{3}), the leader {4} at ({5}, {6}), cell ({7}, {8})", roleData.MapCode,
            mapData.MapWidth, mapData.MapHeight, Global.CurrentMapLoader == null ? ", no map bundle" : string.Empty,
            roleData.RoleName, gameScene.Leader.Coordinate.X, gameScene.Leader.Coordinate.Y, cell.X, cell.Y));
    }

    /// <summary>
    /// The main screen, the hint queue on it and its stick.
    /// </summary>
    private void ShowMainUI()
    {
        GameUIFrameLogic frame = GameUIFrameLogic.GetInstance();
        if (frame.m_MainUILogic == null)
        {
            frame.m_MainUILogic = new MainUILogic();
        }
        frame.m_MainUILogic.Open();
        frame.m_HintQueueUILogic.Open();
        if (frame.m_JoystickLogic != null && !frame.m_JoystickLogic.isOpen())
        {
            frame.m_JoystickLogic.Open();
        }
    }

    /// <summary>
    /// The world left: the windows on the stack close (SystemSettingUILogic.LeaveGame has dropped their close
    /// callbacks), and the main screen with the hint queue on it and the task tracker it opened, so the next world
    /// opens them anew, with what this one had hidden shown.
    /// </summary>
    private void CloseWorldWindows()
    {
        GameUIFrameLogic frame = GameUIFrameLogic.GetInstance();
        frame.CloseAllUIInStack();
        if (frame.m_MainUILogic != null && frame.m_MainUILogic.isOpen())
        {
            frame.m_MainUILogic.Close();
        }
        if (frame.m_HintQueueUILogic.isOpen())
        {
            frame.m_HintQueueUILogic.Close();
        }
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_TaskBox, false);
        ShowMapPanel(false);
    }

    /// <summary>
    /// The info panel of the leader's map class opens as its map loads (onMap), the story copy's tracker entering the
    /// map's scene (InitPartData: it asks the copy's begin info and targets); another panel left open, of the map or
    /// the world left, closes.
    /// </summary>
    public static void ShowMapPanel(bool onMap)
    {
        E_UIWindows_Type panel;
        onMap = s_MapPanels.TryGetValue(Global.GetMapSceneUIClass(), out panel) && onMap;
        foreach (E_UIWindows_Type open in s_MapPanels.Values)
        {
            SelroRel ui = GameUIFrameLogic.GetInstance().GetUIInstanceByType(open);
            if (ui != null && ui.isOpen() && !(onMap && open == panel))
            {
                ui.Close();
            }
        }
        if (onMap)
        {
            TMUITool.UI(panel, true);
            JuQingFuBenTaskLogic tracker = GameUIFrameLogic.GetInstance().GetUIInstanceByType(panel) as JuQingFuBenTaskLogic;
            if (tracker != null)
            {
                tracker.InitPartData();
            }
        }
    }

    /// <summary>
    /// The leader stepped on a portal: the server is asked for the map behind it, unless the
    /// leader runs a stall.
    /// </summary>
    private void OnMapConversion(object sender, MapConversionByTeleportCodeEventArgs e)
    {
        if (OnPreChangeMap() || e.Teleport == null)
        {
            return;
        }
        scene.ToMapConversionByTeleportCode(e.Teleport.Key);
    }

    /// <summary>
    /// A sprite was killed: the head menu of a killed target goes (the leader's revive window opens on the death's
    /// notice, CMD_SPR_RELIFEINFO, with what it shows).
    /// </summary>
    private void OnKillSprite(object sender, SpriteNotifyEventArgs e)
    {
        if (e.RoleID == Global.LockedSpriteID)
        {
            HideAllFace();
        }
    }

    /// <summary>
    /// A sprite's body leaves the map (dead or gone): its head menu goes if it was the target.
    /// </summary>
    private void OnSpriteDead(object sender, SpriteNotifyEventArgs e)
    {
        if (e.RoleID == Global.LockedSpriteID)
        {
            HideAllFace();
        }
    }

    /// <summary>
    /// A goods pack touched on the ground: the leader picks up the goods lying round it.
    /// </summary>
    private void OnGoodsPack(object sender, GoodsPackNotifyEventArgs e)
    {
        GameInstance.Game.SpriteGetAroundDropGoods();
    }

    /// <summary>
    /// A mark over the leader's head: shown while what it marks runs (state 0), hidden when it ends (1).
    /// </summary>
    private static void ShowLeaderHint(UnityEngine.GameObject hint, StateNotifyEventArgs e)
    {
        if (hint != null)
        {
            hint.SetActive(e.state == 0);
        }
    }

    /// <summary>
    /// Runs the scene once a frame while it is there.
    /// </summary>
    public void Update(float deltaTime)
    {
        GScene gameScene = scene;
        if (gameScene != null && gameScene.CurrentMapData != null)
        {
            gameScene.Update();
        }
    }
}
