// Stand-in for the game's first scene, as the engine's player loads it: the objects that the game's code
// finds there and that nothing in the code makes, carrying the game's own components with plain settings,
// and the object that carries MainGame with its fields wired to them. The game's prefabs are built from their
// views under src/Resources; the game's art is not here: a prefab with no view is a blank window
// placeholder, an empty panel, an animation clip a blank clip.
using System.IO;
using RalroTia;
using UnityEngine;

public static class FirstScene
{
    /// <summary>
    /// The folder of the views: src/Resources of the repository the program was built from.
    /// </summary>
    public static string ViewFolder()
    {
        for (DirectoryInfo dir = new DirectoryInfo(System.AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            if (File.Exists(Path.Combine(dir.FullName, "src", "Game.csproj")))
            {
                return Path.Combine(dir.FullName, "src", "Resources");
            }
        }
        return null;
    }

    /// <summary>
    /// Loads the scene: the UI root with its camera (which grabs the blurred background behind pop-ups)
    /// and the stages the windows stand on, the main camera, the sound manager, the UI scene's cameras and
    /// light, the data object (with the debug flags the debug panel switches), then MainGame, which wakes
    /// last and starts the game. They all outlive the scenes the game loads later (the login scene, the
    /// maps), as MainGame and the sound manager keep themselves.
    /// </summary>
    public static MainGame Load()
    {
        Resources.ViewFolder = ViewFolder();
        Resources.Placeholder = BlankPrefab;
        AldaRix.GameEngine.Logic.Global.RootParams["XapWebPath"] = GameData.WebRoot();

        GameObject uiRoot = new GameObject("UI Root (2D)");
        UIRoot root = uiRoot.AddComponent<UIRoot>();
        root.manualWidth = 960;
        root.manualHeight = 540;
        GameObject uiCamera = Child(uiRoot, "Camera");
        uiCamera.AddComponent<Camera>().orthographic = true;
        uiCamera.AddComponent<UICamera>();
        uiCamera.AddComponent<MyAnchorCamera>();
        uiCamera.AddComponent<FxGrabBlurBackground>();

        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.tag = "MainCamera";
        Camera camera = mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<CameraShake>();

        new GameObject("RalroTiaManager").AddComponent<RalroTiaManager>();
        GameObject data = new GameObject("DataObject");
        data.AddComponent<DataObject>();
        data.AddComponent<DebugInfo>();

        GameObject uiScene = new GameObject("UISceneManager");
        uiScene.SetActive(false);
        UISceneManager scene = uiScene.AddComponent<UISceneManager>();
        scene.UISceneCamera = Child(uiScene, "UISceneCamera").AddComponent<Camera>();
        scene.UIShadowCaster = Child(uiScene, "UIShadowCaster");
        scene.UIShadowCaster.AddComponent<UIShadowCaster>();
        scene.UISceneLight = Child(uiScene, "UISceneLight").AddComponent<Light>();
        scene.RoleSkillCamera = Child(uiScene, "RoleSkillCamera").AddComponent<SkillCamera>();
        scene.JingJiChangCamera = Child(uiScene, "JingJiChangCamera").AddComponent<Camera>();
        scene._jingJiChangCtrl = Child(uiScene, "JingJiChangCtrl");
        scene._jingJiChangCtrl.AddComponent<TweenRotation>();
        for (int i = 1; i <= 5; i++)
        {
            // The turntable's pedestals, which the arena window shows its challengers' models on.
            Child(scene._jingJiChangCtrl, "TaiZi" + i).AddComponent<Modal3DShow>();
        }
        scene.RoleModel = Child(uiScene, "RoleModel");
        uiScene.SetActive(true);

        // The heads-up displays over the map's sprites: the roles' names, life bars and hints, the monsters'
        // and the NPCs', each on a panel of the UI root, with the UI's font and atlas.
        GameObject hud = Child(uiRoot, "HUD");
        hud.SetActive(false);
        UIFont hudFont = Child(hud, "HUDFont").AddComponent<UIFont>();
        UIAtlas hudAtlas = Child(hud, "HUDAtlas").AddComponent<UIAtlas>();
        RoleInfoManager roleInfo = hud.AddComponent<RoleInfoManager>();
        roleInfo.roleNamePanel = Child(hud, "RoleNamePanel").AddComponent<UIPanel>();
        roleInfo.roleTitlePanel = Child(hud, "RoleTitlePanel").AddComponent<UIPanel>();
        roleInfo.leaderHeadHintPanel = Child(hud, "LeaderHeadHintPanel").AddComponent<UIPanel>();
        roleInfo.textFont = hudFont;
        roleInfo.roleAtlas = hudAtlas;
        // The marks over the leader's head while it fights, finds its way or follows on its own, hidden until then.
        roleInfo.LeaderAutoFight = HiddenSprite(hud, "LeaderAutoFight");
        roleInfo.LeaderAutoFindRoad = HiddenSprite(hud, "LeaderAutoFindRoad");
        roleInfo.LeaderAutoFollow = HiddenSprite(hud, "LeaderAutoFollow");
        MonsterInfoManager monsterInfo = hud.AddComponent<MonsterInfoManager>();
        monsterInfo.nameTextPanel = Child(hud, "MonsterNamePanel").AddComponent<UIPanel>();
        monsterInfo.lifeBarAtlas = hudAtlas;
        monsterInfo.textFont = new Font();
        NPCInfoManager npcInfo = hud.AddComponent<NPCInfoManager>();
        npcInfo.panel = Child(hud, "NPCNamePanel").AddComponent<UIPanel>();
        npcInfo.font = monsterInfo.textFont;
        // The hit and gain numbers that rise over the sprites, and the pool of HUD labels, images and life bars
        // (the dropped goods' names among them), made from the widgets under an inactive holder.
        DamageInfoManager damageInfo = hud.AddComponent<DamageInfoManager>();
        damageInfo.dmgInfoPanel = Child(hud, "DmgInfoPanel").AddComponent<UIPanel>();
        foreach (System.Reflection.FieldInfo font in typeof(DamageInfoManager).GetFields())
        {
            if (font.FieldType == typeof(UIFont))
            {
                font.SetValue(damageInfo, hudFont);
            }
        }
        GameObject widgets = Child(hud, "HUDWidgets");
        widgets.SetActive(false);
        GameObject textRoot = Child(hud, "HUDTextRoot");
        textRoot.SetActive(false);
        HUDTextRoot hudText = textRoot.AddComponent<HUDTextRoot>();
        hudText.labelPrefab = Child(widgets, "Label");
        hudText.labelPrefab.AddComponent<UILabel>().bitmapFont = hudFont;
        hudText.imgPrefab = Child(widgets, "Image");
        hudText.imgPrefab.AddComponent<UITexture>();
        hudText.HPPrefab = Child(widgets, "LifeBar");
        hudText.HPPrefab.AddComponent<UILifeBar>();
        textRoot.SetActive(true);
        hud.SetActive(true);

        GameObject main = new GameObject("MainGame");
        main.SetActive(false);
        MainGame game = main.AddComponent<MainGame>();
        game.Stage = Child(uiCamera, "Stage").AddComponent<StageSL>();
        game.NewStage = Child(uiCamera, "NewStage").AddComponent<StageSL>();
        game.SpecialStage = Child(uiCamera, "SpecialStage").AddComponent<StageSL>();
        game.MainCamera = camera;
        main.SetActive(true);
        foreach (GameObject go in new[] { uiRoot, mainCamera, uiScene, data })
        {
            Object.DontDestroyOnLoad(go);
        }
        return game;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    private static GameObject HiddenSprite(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<UISprite>();
        go.SetActive(false);
        return go;
    }

    private static Object BlankPrefab(string path, System.Type type)
    {
        if (type == typeof(AnimationClip))
        {
            // An animation the project does not hold (the rising hit numbers' Anim/*): a blank clip.
            return new AnimationClip();
        }
        if (type != typeof(Object) && type != typeof(GameObject))
        {
            return null;
        }
        GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        prefab.SetActive(false);
        prefab.AddComponent<UIPanel>();
        prefab.AddComponent<TMUIModulePanel>();
        return prefab;
    }
}
