using System;
using System.Collections;
using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using UnityEngine;

/// <summary>
/// The component that the first scene carries: it makes GameAppRoot with itself and ticks it every frame.
/// </summary>
public class MainGame : TTMonoBehaviour
{
    public enum GameStatus
    {
        ERuning,
        EPause,
    }

    public static MainGame _current;

    /// <summary>
    /// Cloud (GCloud) update in place of the game's own update, and whether updating is on at all.
    /// </summary>
    public static bool IsGloudUpdate = false;

    public static bool IsUpdateEnabled = true;

    private static readonly List<Action> m_MainThreadQueue = new List<Action>();

    public ClientState m_clintState = ClientState.BeforeLogin;

    public GameStatus CurrAppStatus = GameStatus.ERuning;

    /// <summary>
    /// The stages the windows stand on and the world camera are the first scene's objects, wired here in the scene.
    /// </summary>
    public StageSL Stage;

    public StageSL NewStage;

    public StageSL SpecialStage;

    public Camera MainCamera;

    public int buglyTime;

    private int m_BuglyBeforeTime;

    private int m_BuglyAfterTime;

    private GameAppRoot m_AppRoot;

    public bool HasUITouch
    {
        get { return UICamera.currentTouch != null && UICamera.currentTouch.pressed != null; }
    }

    /// <summary>
    /// Runs the action on the main thread at the start of the next frame; network threads hand their results on this way.
    /// </summary>
    public static void QueueOnMainThread(Action action)
    {
        lock (m_MainThreadQueue)
        {
            m_MainThreadQueue.Add(action);
        }
    }

    public static void OnScreenOrientationChange()
    {
        Debug.Log("Screen orientation: " + Screen.orientation);
    }

    private void Awake()
    {
        _current = this;
        // The game's own object outlives the scenes it loads (the login scene, then the maps).
        DontDestroyOnLoad(gameObject);
        buglyTime = PlayerPrefs.GetInt("buglychecktime", 0);
        Global.MainCamera = MainCamera;

        m_AppRoot = new GameAppRoot(this);
        m_AppRoot.Create();
        Global.UICamera = UIManage.GetInstance().UICamera;
    }

    /// <summary>
    /// The first screen: the update window loads the configs, then opens the login window.
    /// </summary>
    private void Start()
    {
        GameUIFrameLogic.GetInstance().m_iUpdateUILogic.Open();
    }

    private void Update()
    {
        Action[] actions;
        lock (m_MainThreadQueue)
        {
            actions = m_MainThreadQueue.ToArray();
            m_MainThreadQueue.Clear();
        }
        for (int i = 0; i < actions.Length; i++)
        {
            actions[i]();
        }
        m_AppRoot.Tick(Time.deltaTime);
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        CurrAppStatus = pauseStatus ? GameStatus.EPause : GameStatus.ERuning;
        m_AppRoot.OnApplicationPause(pauseStatus);
    }

    private void OnApplicationQuit()
    {
        m_AppRoot.OnApplicationQuit();
    }

    private void OnLevelWasLoaded(int level)
    {
        m_AppRoot.OnLevelWasLoaded(level);
    }

    private void OnDestroy()
    {
        m_AppRoot.OnDestroy();
        _current = null;
    }

    /// <summary>
    /// The crash reporter's delays around a report; no crash reporter runs here, so they are only kept.
    /// </summary>
    public void SetBuglyDelayTime(int beforeTime, int afterTime)
    {
        m_BuglyBeforeTime = beforeTime;
        m_BuglyAfterTime = afterTime;
    }

    public Shader FindShader(string shaderName)
    {
        return Shader.Find(shaderName);
    }

    /// <summary>
    /// The bundles that skills and effects share are engine assets that the project does not hold: nothing is preloaded.
    /// </summary>
    public IEnumerator LoadShareBundle()
    {
        yield break;
    }

    public IEnumerator LoadEffectShareBundle()
    {
        yield break;
    }
}
