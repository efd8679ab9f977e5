using Server.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using UnityEngine;

/// <summary>
/// The screen shown while a map loads. Once it is up it loads the map's bundle (its scene, mask
/// and obstruction data, CurrentMapLoader) and the map's settings bundle (CurrentMapSettingsLoader);
/// on a map change it then loads the new map into the scene at the role's position. Then it
/// raises WorkFinished (the caller's map work), closes, and runs the callbacks queued with
/// SetFinishCallBack.
/// </summary>
public class LoadingMapUILogic : SelroRel
{
    private static readonly string[] SpecialMapEffects = { "XiaYu", "XiaXue", "HuoXing" };
    private static AntiAddictionData s_AntiAddiction;

    public int MapCode;

    /// <summary>
    /// What the load is for, as the caller names it (2: entering the game from the role list).
    /// </summary>
    public int LoadType;

    public EventHandler WorkFinished;

    private List<Action> m_FinishCallBacks = new List<Action>();
    private UISlider m_Progress;
    private float m_ProgressValue;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_LoadingMapUI;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_Loading;
    }

    public override void Open()
    {
        if (isOpen())
        {
            return;
        }
        m_bIsFullScreenUI = true;
        m_ProgressValue = 0f;
        base.Open();
        LoadUIByPath(UIConst.UI_LOADINGMAP_PATH);
        OpenForm();
        StartCoroutine(LoadMap(), "LoadMap", true);
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_Progress = bSuccess ? GetSlider("Progress") : null;
        SetProgress(m_ProgressValue);
        UILabel tip = bSuccess ? GetLabel("AntiAddiction") : null;
        if (tip != null)
        {
            tip.gameObject.SetActive(s_AntiAddiction != null);
        }
    }

    private void SetProgress(float value)
    {
        m_ProgressValue = value;
        if (m_Progress != null)
        {
            m_Progress.value = value;
        }
    }

    /// <summary>
    /// The portals of every map of Config/Settings.Xml, once: each map's teleports.xml, its Teleport entries read as
    /// GScene.InitTeleports reads the current map's, into Global.Data.MapTeleportsDict, where the walk to another map
    /// (Global.FindAutoRoadItems, FindAutoRoadToMapItems) finds its way.
    /// </summary>
    private static void LoadMapTeleports()
    {
        if (Global.Data.MapTeleportsDict.Count > 0)
        {
            return;
        }
        AldaRix.Common.DictionaryView<int, SettingMapVO>.Enumerator maps = ConfigVO<SettingMapVO>.Instance.GetData().GetEnumerator();
        while (maps.MoveNext())
        {
            List<Mellalia.Xml.XElement> teleportList = XmlManager.GetXElementList(ConfigMap.GetGameMapSettingsXml(maps.Current.Key, "teleports.xml"), "Teleport");
            if (teleportList == null)
            {
                continue;
            }
            MapTeleports mapTeleports = new MapTeleports { MapID = maps.Current.Key, TeleportsList = new List<TeleportItem>() };
            for (int i = 0; i < teleportList.Count; i++)
            {
                Mellalia.Xml.XElement itemXml = teleportList[i];
                mapTeleports.TeleportsList.Add(new TeleportItem
                {
                    TeleportKey = XmlManager.GetXElementAttributeInt(itemXml, "Key"),
                    TeleportPos = new AldaRix.Drawing.Point(XmlManager.GetXElementAttributeInt(itemXml, "X"), XmlManager.GetXElementAttributeInt(itemXml, "Y")),
                    ToMapID = XmlManager.GetXElementAttributeInt(itemXml, "To"),
                    ToMapPos = new AldaRix.Drawing.Point(XmlManager.GetXElementAttributeInt(itemXml, "ToX"), XmlManager.GetXElementAttributeInt(itemXml, "ToY")),
                });
            }
            Global.Data.MapTeleportsDict[maps.Current.Key] = mapTeleports;
        }
    }

    /// <summary>
    /// The map work, a frame after the screen is up so it shows first.
    /// </summary>
    private IEnumerator LoadMap()
    {
        yield return null;
        if (CameraShake.Instance != null)
        {
            CameraShake.Instance.StopShake();
        }
        ClearSpeicalMapEffect();
        if (null != Global.CurrentMapLoader)
        {
            Global.CurrentMapLoader.Unload(false);
            Global.CurrentMapLoader = null;
        }
        if (null != Global.CurrentMapSettingsLoader)
        {
            Global.CurrentMapSettingsLoader.Unload(false);
            Global.CurrentMapSettingsLoader = null;
        }

        string levelName = SettingMapVOLogic.GetMapPicCodeByCode(MapCode).ToString();
        CubeApmAgent.MarkLoadlevel(levelName + ".unity3d", 0);
        AssetBundle[] loaded = new AssetBundle[1];
        yield return LoadBundle(string.Format("Map/{0}.unity3d", levelName), loaded);
        Global.CurrentMapLoader = loaded[0];
        SetProgress(0.4f);

        loaded[0] = null;
        yield return LoadBundle(string.Format("MapSettings/{0}.unity3d", MapCode), loaded);
        Global.CurrentMapSettingsLoader = loaded[0];
        LoadMapTeleports();
        SetProgress(0.6f);

        // The scene is loaded by name only once its bundle is in memory.
        if (null != Global.CurrentMapLoader)
        {
            AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(levelName);
            yield return async;
        }
        CubeApmAgent.MarkLoadlevelCompleted();
        SetProgress(0.8f);

        // A map change (any load but the entry from the role list, which the game manager's
        // start loads): the scene is there, so the new map is loaded into it.
        if (LoadType != 2 && Global.Data.GameScene != null)
        {
            PlayZone.GetInstance().LoadGameMap();
            GameInstance.Game.StartPlayGame();
            PlayZone.ShowMapPanel(true);
        }
        SetProgress(1f);

        EventHandler work = WorkFinished;
        WorkFinished = null;
        if (work != null)
        {
            work(this, EventArgs.Empty);
        }
        List<Action> callBacks = new List<Action>(m_FinishCallBacks);
        m_FinishCallBacks.Clear();
        Close();
        for (int i = 0; i < callBacks.Count; i++)
        {
            callBacks[i]();
        }
    }

    /// <summary>
    /// Loads a bundle under the web root into loaded[0]: as it is, or, when it is not a plain
    /// bundle, through the scene data decryption. A bundle that is not there leaves it null.
    /// </summary>
    private IEnumerator LoadBundle(string path, AssetBundle[] loaded)
    {
        WWW www = new WWW(PathUtils.WebPath(path));
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogWarning("Load Scene Error:" + www.error);
        }
        else if (www.assetBundle != null)
        {
            loaded[0] = www.assetBundle;
        }
        else
        {
            byte[] decryptData = Program.DecryptSceneData(www.bytes);
            AssetBundleCreateRequest request = AssetBundle.LoadFromMemoryAsync(decryptData);
            yield return request;
            loaded[0] = request.assetBundle;
        }
        www.Dispose();
    }

    public override void Close()
    {
        LoadType = 0;
        WorkFinished = null;
        m_FinishCallBacks.Clear();
        base.Close();
    }

    public void SetFinishCallBack(Action callBack)
    {
        if (callBack != null)
        {
            m_FinishCallBacks.Add(callBack);
        }
    }

    /// <summary>
    /// The anti-addiction notice the screen shows; null shows none.
    /// </summary>
    public static void SetAntiAddiction(AntiAddictionData data)
    {
        s_AntiAddiction = data;
    }

    /// <summary>
    /// Destroys the weather the last map hung on the main camera (rain, snow, sparks), before
    /// another scene loads.
    /// </summary>
    public static void ClearSpeicalMapEffect()
    {
        Camera camera = UIManage.GetInstance().MainCamera;
        if (camera == null)
        {
            return;
        }
        Transform root = camera.transform;
        for (int i = root.childCount - 1; i >= 0; i--)
        {
            GameObject child = root.GetChild(i).gameObject;
            for (int j = 0; j < SpecialMapEffects.Length; j++)
            {
                if (child.name.StartsWith(SpecialMapEffects[j]))
                {
                    UnityEngine.Object.Destroy(child);
                    break;
                }
            }
        }
    }
}
