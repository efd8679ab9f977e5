/*
 * Runs the full-screen area map window. When its UI finishes loading, it looks up widgets by name
 * and draws markers for teleports, NPCs and monsters onto a scaled mini-map image, using the
 * current map's XML settings and config tables. It also fills three collapsible tabs (NPC,
 * monster, teleport) with list entries. A map position is turned into a marker position by
 * dividing it by 100, multiplying by the image-to-map scale and subtracting half the image size; a
 * tap on the image goes the reverse way and becomes a path-finding request. Each Update moves the
 * player arrow, removes route points the player has reached, drops far-away dynamic markers and
 * redraws teammate markers. Open fills a per-scene table of monster-list handlers and Close clears
 * it, along with the load flags and cached scales, so the next Open rebuilds everything.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRix.GameFramework;
using Server.Data;
using Server.Tools;
using AldaRix.Common;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using System;
using AldaRix.GameEngine;
using AldaRix.GameEngine.GameCore;
using System.Collections;
using System.Xml;
using Mellalia.Xml;
using Mellalia.Contract;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;

public class AreaNavigationUILogic : SelroRel
{
    /// <summary>
    /// These strings are child object names looked up in InitializeComponent. The prefab's child
    /// names must match them exactly, or the Get* lookups find nothing and the later field accesses
    /// fail.
    /// </summary>
    const string closeBtn = "closeBtn";
    const string question = "question";
    const string chkNpc = "chkNpc";
    const string chkMonster = "chkMonster";
    const string chkTel = "chkTel";
    const string regionTitle = "regionTitle";
    const string worldTitle = "worldTitle";
    const string left = "left";
    const string right = "right";
    const string modal_bak = "modal_bak";
    const string regionBtn = "regionBtn";
    const string worldBtn = "worldBtn";
    const string safeText = "safeText";
    const string normalText = "normalText";
    const string fightText = "fightText";
    const string pkText = "pkText";
    const string regionname = "regionname";
    const string region = "region";
    const string world = "world";
    const string MapPoint1 = "MapPoint";
    const string playerArrow = "playerArrow";
    const string linePoint = "linePoint";
    const string lineContainer = "lineContainer";
    const string MapListItem = "MapListItem";
    const string PosTip = "PosTip";
    const string Kanlute = "Kanlute";
    const string Bingfenggu = "Bingfenggu";
    const string Tiankongzhicheng = "Tiankongzhicheng";
    const string Yongzhedalu = "Yongzhedalu";
    const string Diniute = "Diniute";
    const string Siwangzhaoze = "Siwangzhaoze";
    const string Xianzonglin = "Xianzonglin";
    const string Yetelandisi = "Yetelandisi";
    const string Miseniya = "Miseniya";
    const string MapMode = "MapMode";
    const string Youansenlin = "Youansenlin";
    const string GoodsListbox = "ItemGrid";
    const string mapimage = "mapimage";
    const string back = "back";
    const string Tap = "Tap";
    const string area = "area";
    const string n_BtnAward = "BtnAward";
    const string n_BlackBg = "blackBg";
    const string n_PanelAward = "PanelAward";

    /// <summary>
    /// Name of the sprite whose spriteName RefreshHuiBiao swaps according to the player's current
    /// map code.
    /// </summary>
    const string DiTuHuiBiao = "DiTuHuiBiao";

    UISprite m_DiTuHuiBiao;
    TMButton m_closeBtn;
    TMButton m_question;
    TMButton m_BtnAward;
    TMButton m_BlackBg;

    UISprite m_chkNpc;
    UISprite m_chkMonster;
    UISprite m_chkTel;
    UISprite m_regionTitle;
    UISprite m_worldTitle;
    UISprite m_left;
    UISprite m_right;

    UITexture m_modal_bak;
    UILabel m_safeText;
    UILabel m_normalText;
    UILabel m_fightText;
    UILabel m_pkText;
    UILabel m_regionname;

    //roundMap
    GameObject m_region;

    //static tips
    GameObject m_MapPoint;
    GameObject m_playerArrow;
    GameObject m_linePoint;
    GameObject m_lineContainer;
    GameObject m_MapListItem;
    GameObject m_PosTip;
    GameObject m_PanelAward;
    GameObject m_MapMode;
    GameObject m_area;

    UIGrid m_GoodsListbox;
    
    ShowNetImage m_mapimage;
    UITexture m_back;
    UIPanel m_Tap;

    /// <summary>
    /// Largest distance, on either axis, in map-image local units, that a dynamic monster marker
    /// may be from the player arrow before RemoveSpritesForLongDistance returns it to the pool. The
    /// check takes the larger of the x and y gaps, not the straight-line distance.
    /// </summary>
    public static readonly float SpriteDistanceTreshold = 40f;

    private List<MapPoint> radarMapPointList = new List<MapPoint>();
    private GameObject preMapPoint;
    private const float TIME_TOTAL = 0.3f;
    /// <summary>
    /// Ratio of image pixels to map units divided by 100, computed lazily on first read and cached
    /// until Close resets it to 0. For example, an image 512 wide on a map 25600 wide gives 512 /
    /// 256 = 2. Because ShowMiniMap runs first in InitRegion, the cached value reflects the image
    /// width after the map's size multiplier has been applied.
    /// </summary>
    public float ScalingX
    {
        get
        {
            if (_ScalingX <= 0)
            {
               _ScalingX = m_mapimage.Width/ (Global.Data.GameScene.CurrentMapData.MapWidth/100f);
            }
            return _ScalingX;
        }
        set
        {
            _ScalingX = value;
        }
    }
    /// <summary>
    /// Same lazy cache as ScalingX, for the image height against the map height; Close also resets
    /// this one to 0.
    /// </summary>
    public float ScalingY
    {
        get
        {
            if (_scalingY <= 0)
            {
                _scalingY = m_mapimage.Height / (Global.Data.GameScene.CurrentMapData.MapHeight /100f);
            }
            return _scalingY;
        }
        set
        {
            _scalingY = value;
        }
    }
    /// <summary>
    /// Ratio of the real screen width to 1334, used by OnMapClick to convert touch pixels into the
    /// 1334-wide layout space. For example, a 2668-pixel-wide screen gives 2. Unlike the map
    /// scales, Close does not reset this one.
    /// </summary>
    public float ScreenScaleX
    {
        get
        {
            if (_ScreenScaleX <= 0)
            {
                _ScreenScaleX = Screen.width / 1334f;
            }
            return _ScreenScaleX;
        }
        set 
        {
            _ScreenScaleX = value;
        }
    }
    public float ScreenScaleY
    {
        get
        {
            if (_ScreenScaleY <= 0)
            {
                _ScreenScaleY = Screen.height / 750f;
            }
            return _ScreenScaleY;
        }
        set
        {
            _ScreenScaleY = value;
        }
    }
    /// <summary>
    /// Last player x and z for which far-marker pruning ran, so Update prunes only after the player
    /// moves more than 0.01 on either axis.
    /// </summary>
    Vector2 lastWorldPos = Vector2.zero;
    Vector2 npcPanelOrigion = new Vector2(0, -249);
    Vector2 monsterPanelOrigion = new Vector2(0, -245);
    Vector2 telPanelOrigion = new Vector2(0, -245);
    Vector2 npcPanelTarget = new Vector2(0, 197);
    Vector2 monsterPanelTarget = new Vector2(0, 203);
    Vector2 telPanelTarget = new Vector2(0, 203);

    UIPanel AreaNPCPanel;
    UIPanel AreaMonsterPanel;
    UIPanel AreaTelPanel;
    GameObject m_ChkNpcArrow;
    GameObject m_ChkTelArrow;
    GameObject m_ChkMonsterArrow;
    GameObject NPCObj;
    GameObject TeleObj;
    GameObject MosterObj;

    Vector3 BeginNpc = new Vector3();
    Vector3 BeginMoster = new Vector3();
    Vector3 BeginTele = new Vector3();

    /// <summary>
    /// Marker lists per category. ProccessClickTab toggles the titles in the NPC and monster lists,
    /// and Close clears all three.
    /// </summary>
    private List<MapPoint> npcMapPointList = new List<MapPoint>();
    private List<MapPoint> telMapPointList = new List<MapPoint>();
    private List<MapPoint> monsterMapPointList = new List<MapPoint>();
    /// <summary>
    /// Flag markers keyed by the flag data's Id, so RefreshMonstersOnMapByShenYuanZhengBa can move
    /// and recolour an existing marker instead of creating a new one.
    /// </summary>
    private DictionaryView<int, MapPoint> monsterUpdateMapPointList = new DictionaryView<int, MapPoint>();
    /// <summary>
    /// Dynamic monster markers keyed by id, filled through AddSprite, looked up by FindSprite and
    /// pruned by RemoveSpritesForLongDistance and RemoveSprite.
    /// </summary>
    private DictionaryView<int, MapPoint> monsterDynamicMapPointList = new DictionaryView<int, MapPoint>();
    
    /*********自己队伍需要显示在地表上的玩家点集合**********/
    private List<MapPoint> teamMemberMapPoint = new List<MapPoint>();

    private float timeTmp;
    private bool isShow;
    private float timeDis;
    private float _ScalingX;
    private float _scalingY;
    private float _ScreenScaleX;
    private float _ScreenScaleY;
    /// <summary>
    /// Marker component on the player arrow, which Update positions and rotates every frame.
    /// </summary>
    private MapPoint playerPoint;
    /// <summary>
    /// Fetched lazily from the leader's 3D object in Update and kept until it becomes null, so the
    /// lookup is repeated only while it is missing.
    /// </summary>
    private Transform playerTransform;
    /// <summary>
    /// Route line markers, in path order. InstantiateMapLinePoint appends to this list and Update
    /// removes the markers from the front as the player reaches them.
    /// </summary>
    private List<MapPoint> radarMapLinePointList = new List<MapPoint>();
    /// <summary>
    /// Hidden, inactive line markers kept for reuse, held under the preMapPoint holder object;
    /// RecycleMapLinePoint caps the pool at MaxCachePonitNum.
    /// </summary>
    private Queue<MapPoint> cacheLinePointList = new Queue<MapPoint>();

    private int MaxCachePonitNum = 50;

    /// <summary>
    /// Guard so InitRegion builds markers and lists only once per Open; Close resets it to false.
    /// </summary>
    private bool isLoadRegionFinish = false;
    private bool isLoadWorldFinish = false;

    /// <summary>
    /// Map from the int value of the scene class to the handler that fills the monster list for
    /// that scene. RegisterScene fills it and UnRegisterScene sets it to null.
    /// </summary>
    private Dictionary<int, Action> sceneAction;

    /// <summary>
    /// Scratch map from role id to teammate data, cleared and refilled every Update before the
    /// teammate markers are placed.
    /// </summary>
    DictionaryView<int, Server.Data.CopyTeamMemberData> showTeamMemberData = new DictionaryView<int, Server.Data.CopyTeamMemberData>();

    /// <summary>
    /// Shared delegate that hides a marker. It is created once and then reused by every instance's
    /// per-frame ForEach, so no new delegate is made each frame.
    /// </summary>
    static Action<MapPoint> kfs;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_AreaNavigation;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// Runs once the UI has loaded. It sets the map emblem and shows the region map. If the side
    /// bar is open, its depth is raised 50 above this window so it still draws on top; if the top
    /// UI is open, it is switched into its special top display. Then the open sound plays.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        RefreshHuiBiao();
        m_region.SetActive(true);
        var sideBar = GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic;
        if (sideBar != null && sideBar.isOpen())
        {
            sideBar.WindowDepth = WindowDepth + 50;
        }
        var minimap = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
        if (minimap != null && minimap.isOpen())
        {
            minimap.ShowSpecialTop(true);
        }
        RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenMap", 1, 0, false);
    }

    /// <summary>
    /// Only waits 0.6 seconds and then ends.
    /// </summary>
    IEnumerator DelayChangePanel()
    {
        yield return new WaitForSeconds(0.6f);
    }

    /// <summary>
    /// Closing first when the window is already open resets every list, flag and cache, so the
    /// window is rebuilt from a clean state. RegisterScene runs before the UI loads so that the
    /// handler table exists by the time InitRegion reaches ShowMonsterList. The two Request calls
    /// then ask for live monster data for dynamic-monster and cross-server maps.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        m_bIsFullScreenUI = true;
        base.Open();
        RegisterScene();
        LoadUIByPath(UIConst.UI_AREANAVIGATION_PATH);
        OpenForm();

        RequestDynamicMonsters();
        RequestKuaFuMonsters();
    }

    public override void Tick(float deltaTime)
    {
        base.Tick(deltaTime);
    }

    /// <summary>
    /// On a failed load the window closes immediately. Otherwise it looks up each widget by name.
    /// Each tab sprite has a "jiantou" child arrow, whose spriteName the Click handlers read as the
    /// open/closed state, and a panel/grid child that holds its list entries. The tab's starting
    /// localPosition is stored in Begin* so collapsing can restore it. After the lookups come event
    /// wiring, then InitRegion (markers and lists), then the reward goods panel.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        m_DiTuHuiBiao = GetSprite(DiTuHuiBiao);
        m_Tap = GetGameObject(Tap).GetComponent<UIPanel>();
        m_back = GetUITexture(back);
        m_closeBtn = GetTMButton(closeBtn);
        m_question = GetTMButton(question);

        m_BlackBg = GetTMButton(n_BlackBg);
        m_BtnAward = GetTMButton(n_BtnAward);

        m_chkNpc = GetSprite(chkNpc);
        m_chkMonster = GetSprite(chkMonster);
        m_chkTel = GetSprite(chkTel);
        m_regionTitle = GetSprite(regionTitle);
        m_worldTitle = GetSprite(worldTitle);
        m_left = GetSprite(left);
        m_right = GetSprite(right);

        m_modal_bak = GetUITexture(modal_bak);
        m_safeText = GetLabel(safeText);
        m_normalText = GetLabel(normalText);
        m_fightText = GetLabel(fightText);
        m_pkText = GetLabel(pkText);
        m_regionname = GetLabel(regionname);

        m_region = GetGameObject(region);
        m_MapPoint = GetGameObject(MapPoint1);
        m_playerArrow = GetGameObject(playerArrow);
        m_linePoint = GetGameObject(linePoint);
        m_PanelAward = GetGameObject(n_PanelAward);
        m_lineContainer = GetGameObject(lineContainer);
        m_MapListItem = GetGameObject(MapListItem);
        m_PosTip = GetGameObject(PosTip);
        m_MapMode = GetGameObject(MapMode);
        m_area = GetGameObject(area);

        m_GoodsListbox = GetGrid(GoodsListbox);
        m_mapimage = GetNetImage(mapimage);

        m_chkNpc = GetSprite(chkNpc);
        m_ChkNpcArrow = m_chkNpc.transform.Find("jiantou").gameObject;
        BeginNpc = m_chkNpc.transform.localPosition;
        NPCObj = m_chkNpc.transform.Find("panel").Find("grid").gameObject;

        m_chkTel = GetSprite(chkTel);
        m_ChkTelArrow = m_chkTel.transform.Find("jiantou").gameObject;
        BeginTele = m_chkTel.transform.localPosition;
        TeleObj = m_chkTel.transform.Find("panel").Find("grid").gameObject;

        m_chkMonster = GetSprite(chkMonster);
        m_ChkMonsterArrow = m_chkMonster.transform.Find("jiantou").gameObject;
        BeginMoster = m_chkMonster.transform.localPosition;
        MosterObj = m_chkMonster.transform.Find("panel").Find("grid").gameObject;

        m_playerArrow = GetGameObject(playerArrow);
        m_lineContainer = GetGameObject(lineContainer);
        m_linePoint = GetGameObject(linePoint);
        playerPoint = m_playerArrow.GetComponent<MapPoint>();

        InitUIEvent();

        InitRegion();

        InitGoodsData();
    }

    /// <summary>
    /// Picks the emblem sprite name by matching the player's map code; some codes share a sprite.
    /// </summary>
    void RefreshHuiBiao()
    {
        int mapCode = Global.Data.roleData.MapCode;
        switch (mapCode)
        {
            case 100:
                this.m_DiTuHuiBiao.spriteName = "DiTu_KanTeLu";
                break;
            case 30:
                this.m_DiTuHuiBiao.spriteName = "DiTu_BingFengGu";
                break;
            case 90:
                this.m_DiTuHuiBiao.spriteName = "DiTu_TianKongZhiCheng";
                break;
            case 10:
                this.m_DiTuHuiBiao.spriteName = "DiTu_YongZheDaLu";
                break;
            case 40:
                this.m_DiTuHuiBiao.spriteName = "DiTu_DiNiuTe";
                break;
            case 80:
                this.m_DiTuHuiBiao.spriteName = "DiTu_SiWangZhaoZe";
                break;
            case 110:
                this.m_DiTuHuiBiao.spriteName = "DiTu_YongZheDaLu";
                break;
            case 20:
                this.m_DiTuHuiBiao.spriteName = "DiTu_XianZongLin";
                break;
            case 50:
                this.m_DiTuHuiBiao.spriteName = "DiTu_YaTeLanDiSi";
                break;
            case 60:
                this.m_DiTuHuiBiao.spriteName = "DiTu_MiSeNiYa";
                break;
            case 70:
                this.m_DiTuHuiBiao.spriteName = "DiTu_YouAnSenLin";
                break;
            case 15000:
                this.m_DiTuHuiBiao.spriteName = "DiTu_HuanShuYuan";
                break;
            case 150:
                this.m_DiTuHuiBiao.spriteName = "DiTu_QiuJinZhiDao";
                break;
            case 140:
                this.m_DiTuHuiBiao.spriteName = "DiTu_BingZhiPingYuan";
                break;
            case 180:
                this.m_DiTuHuiBiao.spriteName = "DiTu_ChuanShuoPingYuan";
                break;
            case 170:
                this.m_DiTuHuiBiao.spriteName = "DiTu_YueZhiHai";
                break;
            case 190:
                this.m_DiTuHuiBiao.spriteName = "DiTu_JuShuiHe";
                break;
            case 200:
                this.m_DiTuHuiBiao.spriteName = "DiTu_DeBanTaiEr";
                break;
            case 210:
                this.m_DiTuHuiBiao.spriteName = "DiTu_DiWaShiDi";
                break;
            case 220:
                this.m_DiTuHuiBiao.spriteName = "DiTu_NaErSi";
                break;
            case 230:
                this.m_DiTuHuiBiao.spriteName = "DiTu_DuoCaiYan";
                break;
            case 130:
                this.m_DiTuHuiBiao.spriteName = "DiTu_AnNingChi";
                break;
            case 160:
                this.m_DiTuHuiBiao.spriteName = "DiTu_KaLunTe1";
                break;
            case 120:
                this.m_DiTuHuiBiao.spriteName = "DiTu_bingfenzhicheng";
                break;
            case 250:
                this.m_DiTuHuiBiao.spriteName = "DiTu_NvShenHaiJiao";
                break;
            case 270:
                this.m_DiTuHuiBiao.spriteName = "DiTu_NvShenHaiJiao";
                break;
            // Any map code not listed above falls back to the same sprite as code 100.
            default:
                this.m_DiTuHuiBiao.spriteName = "DiTu_KanTeLu"; 
                break;
        }
    }

    void InitWorldMap()
    {
    }

    /// <summary>
    /// Writes the map's required level into the button's MapLevel label.
    /// </summary>
    private void SetMapBtnEnable(GameObject btn, int mapCode)
    {
        UILabel LvLabel = btn.transform.Find("MapLevel").GetComponent<UILabel>();
        int mapLv = ConfigVO<SettingMapVO>.Instance.GetData(mapCode).Level;
        LvLabel.text = string.Format(Localization.Get("STR_JI5764"), mapLv);
        // Below the required level the name and level labels are greyed out and no click handler
        // is attached, so the button does nothing. Otherwise a click calls TransToMap for this
        // mapCode.
        if(Global.Data.roleData.Level<mapLv)
        {
            btn.transform.Find("mapName").GetComponent<UILabel>().color = TMUITool.HexToColorEx(8882055);
            LvLabel.color = TMUITool.HexToColorEx(8882055);
        }
        else
        {
            UIEventListener.Get(btn.gameObject).onClick = (GameObject obj) =>
            {
                TransToMap(mapCode);
            };
        }
    }

    /// <summary>
    /// The arrow sprite doubles as the tab state: z of 0 gives the "Light" (open) arrow and any
    /// other value gives the "Normal" (closed) arrow. ClickMonster, ClickNpc and ClickTel compare
    /// against "GouMaiJianTouNormal" to decide whether to open or close.
    /// </summary>
    private void ReverseArrow(GameObject arrow, int z)
    {
        if (z == 0)
        {
            arrow.GetComponent<UISprite>().spriteName = "GouMaiJianTouLight";
        }
        else
        {
            arrow.GetComponent<UISprite>().spriteName = "GouMaiJianTouNormal";
        }
    }
    /// <summary>
    /// Loads a fixed model id from the UIModel folder into the PosTip helper.
    /// </summary>
    private void ShowPosTipModel()
    {
        AdendaModalHelper medalTip = m_PosTip.GetComponent<AdendaModalHelper>();
        medalTip.FolderName = "UIModel";
        medalTip.ShowMedalModalByID(3000008, 270, false, true, false);
    }

    /// <summary>
    /// Build order matters. ShowMiniMap sets the image size before any marker reads ScalingX, which
    /// caches the scale. Teleports are drawn next, then monsters, chosen by scene class: battle
    /// scenes use live server data, the flag scene draws a single flag marker, and every other
    /// scene reads Monsters.xml.
    /// </summary>
    void InitRegion()
    {
        if (isLoadRegionFinish)
        {
            return;
        }
        ShowMiniMap();
        ShowTeleportOnMap();

        SceneUIClasses sceneUIClasses = Global.GetMapSceneUIClass(-1);
        if (sceneUIClasses == SceneUIClasses.ZhanMengZhanChang || sceneUIClasses == SceneUIClasses.HuanYingSiYuan)
        {
            this.ShowMonstersOnMapByZhanMengZhanChang();
        }
        else if (Global.IsShenYuanZhengBaScene(sceneUIClasses))
        {
            this.ShowMonstersOnMapByShenYuanZhengBa();
        }
        else
        {
            this.ShowMonstersOnMap();
        }
        // NPC markers are drawn after the monster markers, and then the three tab lists are
        // filled.
        ShowNPCSOnMap();
        ShowNPCList();
        ShowMonsterList();
        ShowTeleportList();

        // A null argument marks this as a call made by code, not by a click, so ClickMonster sets
        // tab positions directly instead of animating through AreaMoveItem. It leaves the monster
        // tab in a known state before the load flag is set.
        ClickMonster(null);
        isLoadRegionFinish = true;
    }

    /// <summary>
    /// Hooks up the buttons. Tapping the map image sends a move request. The three tabs toggle
    /// between open and closed. The award button shows the goods panel. The help button shows the
    /// mode panel over a blurred background, which is released when the modal backdrop is tapped.
    /// </summary>
    void InitUIEvent()
    {
        UIEventListener.Get(m_closeBtn.gameObject).onClick = delegate(GameObject obj)
        {
            Close();
        };

        UIEventListener.Get(m_mapimage.gameObject).onClick = OnMapClick;

        UIEventListener.Get(m_chkNpc.gameObject).onClick = ClickNpc;
        UIEventListener.Get(m_chkTel.gameObject).onClick = ClickTel;
        UIEventListener.Get(m_chkMonster.gameObject).onClick = ClickMonster;

        m_BtnAward.MouseLeftButtonUp = delegate(GameObject e)
        {
            m_PanelAward.gameObject.SetActive(true);
            // Before the award panel is shown, the SpringPanel under the goods grid is disabled so
            // it stops easing. Its clip offset is zeroed and it is placed at (0, -20), so the list
            // always opens scrolled to the top.
            SpringPanel m_SpringPanel = m_GoodsListbox.transform.parent.GetComponent<SpringPanel>();
            if (m_SpringPanel != null)
            {
                m_SpringPanel.enabled = false;
                m_SpringPanel.GetComponent<UIPanel>().clipOffset = Vector2.zero;
                m_SpringPanel.transform.localPosition = new Vector3(0, -20, 0); ;
            }
        };

        m_BlackBg.MouseLeftButtonUp = delegate(GameObject s)
        {
            m_PanelAward.gameObject.SetActive(false);
        };

        m_question.MouseLeftButtonUp = delegate(GameObject s)
        {
            m_MapMode.SetActive(true);
            // AddHelpBak fetches the blur texture only when none is set, and CloseHelpBak releases
            // it, so repeated help opens do not stack textures.
            AddHelpBak();
        };

        UIEventListener.Get(m_modal_bak.gameObject).onClick = delegate (GameObject s)
        {
            m_MapMode.SetActive(false);
            CloseHelpBak();
        };
    }

    /// <summary>
    /// Map travel is allowed only in Normal scenes. When CloseLianZhanGuWu is set, only codes 10,
    /// 11, 20 and 21 may be chosen, and any other code shows a hint and stops.
    /// </summary>
    void TransToMap(int mapCode)
    {
        SceneUIClasses scene = Global.GetMapSceneUIClass(-1);
        if (scene != SceneUIClasses.Normal)
        {
            return;
        }
        if (Global.CloseLianZhanGuWu)
        {
            if (mapCode != 10 && mapCode != 11 && mapCode != 20 && mapCode != 21)
            {
                Super.HintMainText(Localization.Get("STR_DITUSHANGWEIKAIFANG2250"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return;
            }
        }
        // The gold cost is taken from the map config, with 2000 used when the config is absent. A
        // VIP level at or above the VIPChuanSong system parameter skips the gold check entirely.
        // For example, with the parameter at 3, VIP 3 travels even with 0 gold, while VIP 2 needs
        // gold of at least the cost.
        SettingMapVO mapSetting = ConfigVO<SettingMapVO>.Instance.GetData(mapCode);
        int tellyGold = 2000;
        if (mapSetting != null)
        {
            tellyGold = mapSetting.ShiJieChuanSong;
        }
        string vip_chuansong = ConfigSystemParam.GetSystemParamByName("VIPChuanSong");
        bool isVipCanUse = VipManager.GetVIPLeve() >= Convert.ToInt32(vip_chuansong) ? true : false;
        if (!isVipCanUse && tellyGold > Global.Data.roleData.Money1)
        {
            Super.HintMainText(Localization.Get("STR_JINBIBUZUWUFA2249"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        // A true result from OnPreChangeMap stops the travel here, before the same-map check and
        // before the window closes.
        if (PlayZone.OnPreChangeMap(mapCode))
            return;
        if (Global.Data.roleData.MapCode == mapCode)
        {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_MA_SAME_MAP"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        // The help system is told about the travel before the leader is sent to the map, and the
        // window then closes.
        SystemHelpMgr.OnAction(UIObjIDs.WorldMapTrans, HelpStateEvents.Clicked, mapCode);
        GameInstance.Game.SpriteGotToMap(mapCode);
        Close();
    }

    /// <summary>
    /// If the arrow is in the closed state, the tab is opened, the monster titles are shown and the
    /// tab is animated with -1. Otherwise the tab is closed, still with monster titles shown. It is
    /// animated with 1 on a click, while a call from code (go is null) just puts the teleport tab
    /// back at its start position.
    /// </summary>
    void ClickMonster(GameObject go)
    {
        if (m_ChkMonsterArrow.GetComponent<UISprite>().spriteName.Equals("GouMaiJianTouNormal"))
        {
            SetBtnState(m_ChkMonsterArrow, true);
            ProccessClickTab(1);
            m_chkMonster.GetComponent<AreaMoveItem>().OnClickItem(-1);
        }
        else
        {
            SetBtnState(m_ChkMonsterArrow, false);
            ProccessClickTab(1);

            if (go != null)
            {
                m_chkMonster.GetComponent<AreaMoveItem>().OnClickItem(1);
            }
            else
            {
                m_chkTel.gameObject.transform.localPosition = BeginTele;
            }
        }
    }

    /// <summary>
    /// If the arrow is closed, the tab is opened and NPC titles replace monster titles. On a click
    /// it is animated with -1; from code, the monster and teleport tabs are moved to fixed
    /// positions below it. Closing restores the other two tabs from code, or animates with 1 on a
    /// click, and switches back to monster titles.
    /// </summary>
    void ClickNpc(GameObject go)
    {
        if (m_ChkNpcArrow.GetComponent<UISprite>().spriteName.Equals("GouMaiJianTouNormal"))
        {
            if (go != null)
            {
                m_chkNpc.GetComponent<AreaMoveItem>().OnClickItem(-1);
            }
            else
            {
                m_chkMonster.gameObject.transform.localPosition = new Vector3(55, -256);
                m_chkTel.gameObject.transform.localPosition = new Vector3(55, -319);
            }
            SetBtnState(m_ChkNpcArrow, true);
            ProccessClickTab(0);
        }
        else
        {
            if (go != null)
            {
                m_chkNpc.GetComponent<AreaMoveItem>().OnClickItem(1);
            }
            else
            {
                m_chkMonster.gameObject.transform.localPosition = BeginMoster;
                m_chkTel.gameObject.transform.localPosition = BeginTele;
            }

            SetBtnState(m_ChkNpcArrow, false);
            ProccessClickTab(1);
        }
    }

    /// <summary>
    /// Works like ClickNpc for the teleport tab. Opening it hides both the NPC and monster titles,
    /// because ProccessClickTab(2) turns off both lists. A call from code while closed puts all
    /// three tabs back at their start positions.
    /// </summary>
    void ClickTel(GameObject go)
    {
        if (m_ChkTelArrow.GetComponent<UISprite>().spriteName.Equals("GouMaiJianTouNormal"))
        {
            if (go != null)
            {
                m_chkTel.GetComponent<AreaMoveItem>().OnClickItem(-1);
            }
            else
            {
                m_chkMonster.gameObject.transform.localPosition = BeginMoster;
                m_chkNpc.gameObject.transform.localPosition = BeginNpc;
                m_chkTel.gameObject.transform.localPosition = BeginTele;
            }
            SetBtnState(m_ChkTelArrow, true);
            ProccessClickTab(2);
        }
        else
        {
            if (go != null)
            {
                m_chkTel.GetComponent<AreaMoveItem>().OnClickItem(1);
            }
            else
            {
                m_chkMonster.gameObject.transform.localPosition = BeginMoster;
                m_chkTel.gameObject.transform.localPosition = BeginTele;
            }

            SetBtnState(m_ChkTelArrow, false);
            ProccessClickTab(1);
        }
    }

    /// <summary>
    /// Titles are shown only for the list that matches the tab: 0 shows NPC titles and 1 shows
    /// monster titles. The teleport marker titles are never changed here.
    /// </summary>
    void ProccessClickTab(int tab)
    {
        bool isNPC = tab == 0;
        bool isMonster = tab == 1;
        bool isTel = tab == 2;

        SetMapPointState(monsterMapPointList, isMonster);
        SetMapPointState(npcMapPointList, isNPC);
    }

    /// <summary>
    /// Switches only each marker's title object, so the icons stay visible whichever tab is active.
    /// </summary>
    void SetMapPointState(List<MapPoint> list, bool state)
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].title.gameObject.SetActive(state);
        }
    }

    void SetTabFontColor(UISprite tab, bool flag)
    {
        if (!flag)
        {
            tab.gameObject.transform.Find("Label").GetComponent<UILabel>().color = TMUITool.HexToColorEx(7963290);
        }
        else
        {
            tab.gameObject.transform.Find("Label").GetComponent<UILabel>().color = TMUITool.HexToColorEx(16777215);
        }
    }

    /// <summary>
    /// The tab that owns the given arrow gets the Light background, the "_01" icon, the highlighted
    /// label colour and the open arrow when flag is true; the other two tabs are always reset to
    /// the normal look. Only one tab can therefore look active at a time.
    /// </summary>
    void SetBtnState(GameObject arrow, bool flag)
    {
        if (arrow == m_ChkMonsterArrow)
        {
            m_chkTel.gameObject.GetComponent<UISprite>().spriteName = "AnNiu03_YouNormal";
            m_chkNpc.gameObject.GetComponent<UISprite>().spriteName = "AnNiu03_YouNormal";
            m_chkMonster.gameObject.GetComponent<UISprite>().spriteName = flag ? "AnNiu03_YouLight" : "AnNiu03_YouNormal";

            // Child index 3 of each tab is taken to be its icon sprite, so reordering the tab's
            // children in the prefab changes which object is updated.
            m_chkMonster.transform.GetChild(3).GetComponent<UISprite>().spriteName = flag ? "Icon_GuaiWu_01" : "Icon_GuaiWu_02";
            m_chkNpc.transform.GetChild(3).GetComponent<UISprite>().spriteName = "Icon_Npc_02";
            m_chkTel.transform.GetChild(3).GetComponent<UISprite>().spriteName = "Icon_ChuanSongMen_02";
            SetTabFontColor(m_chkTel, false);
            SetTabFontColor(m_chkNpc, false);
            SetTabFontColor(m_chkMonster, flag);
            ReverseArrow(m_ChkTelArrow, 180);
            ReverseArrow(m_ChkNpcArrow, 180);
            ReverseArrow(m_ChkMonsterArrow, flag ? 0 : 180);
        }
        else if (arrow == m_ChkNpcArrow)
        {
            m_chkMonster.transform.GetChild(3).GetComponent<UISprite>().spriteName = "Icon_GuaiWu_02";
            m_chkNpc.transform.GetChild(3).GetComponent<UISprite>().spriteName =  flag ? "Icon_Npc_01" : "Icon_Npc_02";
            m_chkTel.transform.GetChild(3).GetComponent<UISprite>().spriteName = "Icon_ChuanSongMen_02";

            m_chkTel.gameObject.GetComponent<UISprite>().spriteName = "AnNiu03_YouNormal";
            m_chkNpc.gameObject.GetComponent<UISprite>().spriteName = flag ? "AnNiu03_YouLight" : "AnNiu03_YouNormal";
            m_chkMonster.gameObject.GetComponent<UISprite>().spriteName = "AnNiu03_YouNormal";
            SetTabFontColor(m_chkTel, false);
            SetTabFontColor(m_chkNpc, flag);
            SetTabFontColor(m_chkMonster, false);
            ReverseArrow(m_ChkTelArrow, 180);
            ReverseArrow(m_ChkNpcArrow, flag ? 0 : 180);
            ReverseArrow(m_ChkMonsterArrow, 180);
        }
        else if (arrow == m_ChkTelArrow)
        {
            m_chkMonster.transform.GetChild(3).GetComponent<UISprite>().spriteName = "Icon_GuaiWu_02";
            m_chkNpc.transform.GetChild(3).GetComponent<UISprite>().spriteName = "Icon_Npc_02";
            m_chkTel.transform.GetChild(3).GetComponent<UISprite>().spriteName = flag ? "Icon_ChuanSongMen_01" : "Icon_ChuanSongMen_02";

            m_chkTel.gameObject.GetComponent<UISprite>().spriteName = flag ? "AnNiu03_YouLight" : "AnNiu03_YouNormal";
            m_chkNpc.gameObject.GetComponent<UISprite>().spriteName = "AnNiu03_YouNormal";
            m_chkMonster.gameObject.GetComponent<UISprite>().spriteName = "AnNiu03_YouNormal";
            SetTabFontColor(m_chkTel, flag);
            SetTabFontColor(m_chkNpc, false);
            SetTabFontColor(m_chkMonster, false);
            ReverseArrow(m_ChkTelArrow, flag ? 0 : 180);
            ReverseArrow(m_ChkNpcArrow, 180);
            ReverseArrow(m_ChkMonsterArrow, 180);
        }
        // MakePixelPerfect resizes every tab and arrow sprite to its new sprite's native size,
        // since the Light and Normal sprites can differ in size.
        m_chkTel.gameObject.GetComponent<UISprite>().MakePixelPerfect();
        m_chkNpc.gameObject.GetComponent<UISprite>().MakePixelPerfect();
        m_chkMonster.gameObject.GetComponent<UISprite>().MakePixelPerfect();

        m_ChkTelArrow.GetComponent<UISprite>().MakePixelPerfect();
        m_ChkNpcArrow.GetComponent<UISprite>().MakePixelPerfect();
        m_ChkMonsterArrow.GetComponent<UISprite>().MakePixelPerfect();
    }

    /// <summary>
    /// Stops coroutines on the panel before base.Close. It then resets the load flags and the
    /// handler table, and drops the tab lookups and starting positions. The cached map scales are
    /// zeroed so the next map's image size is measured again. Finally the marker lists are cleared
    /// and the pooled map points and route markers are destroyed.
    /// </summary>
    public override void Close()
    {
        if(aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        base.Close();
        isLoadRegionFinish = false;
        isLoadWorldFinish = false;
        UnRegisterScene();

        m_ChkNpcArrow = null;
        m_ChkTelArrow = null;
        m_ChkMonsterArrow = null;
        BeginNpc = Vector3.zero;
        BeginMoster = Vector3.zero;
        BeginTele = Vector3.zero;
        NPCObj = null;
        TeleObj = null;
        MosterObj = null;

        radarMapLinePointList.Clear();

        // Zeroing the cached scales makes the next read of ScalingX and ScalingY recompute them
        // from the current map's size.
        _ScalingX = 0f;
        _scalingY = 0f;
        monsterMapPointList.Clear();
        telMapPointList.Clear();
        npcMapPointList.Clear();
        if (monsterUpdateMapPointList != null)
        {
            monsterUpdateMapPointList.Clear();
        }
        MapPoint.ClearAllCachingMapPoint();
        ClearMapLinePoint();
    }

    /// <summary>
    /// Converts a tap on the map image into a map position and asks the scene to walk there.
    /// Nothing happens when auto-road is disabled or the image is not active in the hierarchy.
    /// </summary>
    public void OnMapClick(GameObject obj)
    {
        if (Global.Data.DisableAutoRoad)
        {
            return;
        }
        if (m_mapimage.transform.gameObject.activeInHierarchy)
        {
            // Centre of the map image in the 1334×750 layout space: 667 and 375 are half of 1334
            // and 750, plus the local offsets of the region, area and image parents. This assumes
            // those parents add no scale of their own.
            float RegionMapX = 667 + m_region.transform.localPosition.x + m_area.transform.localPosition.x + m_mapimage.transform.localPosition.x;
            float RegionMapY = 375 + m_region.transform.localPosition.y + m_area.transform.localPosition.y + m_mapimage.transform.localPosition.y;

            // Divides the touch position by the screen-to-layout ratio to bring it into the same
            // 1334×750 space, and keeps raw pixels if the ratio is not positive.
            float offsetX = ScreenScaleX > 0 ? UICamera.lastTouchPosition.x / ScreenScaleX : UICamera.lastTouchPosition.x;
            float offsetY = ScreenScaleY > 0 ? UICamera.lastTouchPosition.y / ScreenScaleY : UICamera.lastTouchPosition.y;

            Vector3 tempPt = new Vector3(offsetX, offsetY, 0.0f);
            // Moves the tap so it is measured from the image centre, then rotates it by -45
            // degrees, which undoes a 45-degree turn and gives the tap along the image's own axes.
            tempPt = RotatePoint(RegionMapX, RegionMapY, -45f, tempPt);

            // Adding half the image size moves the origin to the image corner, and the next step
            // scales image pixels into map units. For example, a tap on the centre of a 512-wide
            // image on a 25600-wide map gives 0 + 256 = 256, and 256 × 25600 / 512 = 12800, the
            // middle of the map.
            float tempX = tempPt.x + (float)m_mapimage.Width / 2;
            float tempY = tempPt.y + (float)m_mapimage.Height / 2;

            tempX *= Global.Data.GameScene.CurrentMapData.MapWidth / (float)m_mapimage.Width;
            tempY *= Global.Data.GameScene.CurrentMapData.MapHeight / (float)m_mapimage.Height;

            AldaRix.Drawing.Point pos = new AldaRix.Drawing.Point((int)tempX, (int)tempY);
            // Any locked target is cancelled first so the walk request is not overridden by the
            // lock, and the point is then pathed on the player's current map.
            PlayZone.GetInstance().scene.CancelLockObject(false);
            PlayZone.GetInstance().scene.AutoFindRoad(Global.Data.roleData.MapCode, pos);
        }
    }

    /// <summary>
    /// Returns the point measured from (x, y) and rotated by angle degrees about it. Writing to
    /// point's fields only changes the copy passed in, not the caller's value.
    /// </summary>
    private Vector3 RotatePoint(float x, float y, float angle, Vector3 point)
    {
        Vector3 aPoint = new Vector3(point.x = point.x - x, point.y = point.y - y, point.z);
        // A 2D rotation: x' = cos·x - sin·y and y' = sin·x + cos·y. For example, (10, 0) turned by
        // -45 degrees becomes about (7.07, -7.07).
        float tempX = Mathf.Cos(angle * Mathf.Deg2Rad) * point.x - Mathf.Sin(angle * Mathf.Deg2Rad) * point.y;
        float tempY = Mathf.Sin(angle * Mathf.Deg2Rad) * point.x + Mathf.Cos(angle * Mathf.Deg2Rad) * point.y;
        aPoint.x = tempX;
        aPoint.y = tempY;
        return aPoint;
    }

    public bool IsHaveLinePoint()
    {
        return radarMapLinePointList.Count > 0;
    }

    /// <summary>
    /// Empties the route list and destroys every child of the line container. Because the list
    /// entries were those children, nothing stale is kept.
    /// </summary>
    public void ClearMapLinePoint()
    {
        radarMapLinePointList.Clear();
        NGUITools.DestroyGameObjectChild(m_lineContainer);
    }

    /// <summary>
    /// Fills the reuse pool with MaxCachePonitNum inactive copies of the line template, parented
    /// under a new holder object. RecycleMapLinePoint relies on this holder existing.
    /// </summary>
    private void PreLoadMapLinePoint()
    {
        preMapPoint = new GameObject();
        preMapPoint.transform.parent = m_linePoint.transform.parent;
        for (int i = 0; i < MaxCachePonitNum; i++)
        {
            GameObject clonedPoint = UnityEngine.Object.Instantiate(m_linePoint) as GameObject;
            MapPoint point = clonedPoint.GetComponent<MapPoint>();
            clonedPoint.SetActive(false);
            point.name = "line_Point";
            point.sprite.MakePixelPerfect();
            clonedPoint.transform.parent = preMapPoint.transform;
            cacheLinePointList.Enqueue(point);
        }
    }

    /// <summary>
    /// Takes a marker from the pool if one is left, otherwise clones the template, and activates it
    /// in either case. The caller must parent and place it.
    /// </summary>
    private MapPoint GenerateMapLinePoint()
    {
        MapPoint mapPoint;
        if (cacheLinePointList.Count > 0)
        {
            mapPoint = cacheLinePointList.Dequeue();
        }
        else
        {
            GameObject clonedPoint = UnityEngine.Object.Instantiate(m_linePoint) as GameObject;
            mapPoint = clonedPoint.GetComponent<MapPoint>();
            mapPoint.name = "line_Point";
            mapPoint.sprite.MakePixelPerfect();
        }
        mapPoint.gameObject.SetActive(true);
        return mapPoint;
    }

    /// <summary>
    /// Returns a marker to the pool while the pool holds fewer than MaxCachePonitNum; beyond that
    /// it destroys the object, so the pool never grows past the cap.
    /// </summary>
    private void RecycleMapLinePoint(MapPoint point)
    {
        if (cacheLinePointList.Count < MaxCachePonitNum)
        {
            point.transform.parent = preMapPoint.transform;
            point.gameObject.SetActive(false);
            cacheLinePointList.Enqueue(point);
        }
        else
        {
            point.transform.parent = null;
            UnityEngine.Object.Destroy(point.gameObject);
            point = null;
        }
    }

    /// <summary>
    /// Draws one route point at map cell (px, py), clones the template when point is null, and
    /// appends it to the route list.
    /// </summary>
    public MapPoint InstantiateMapLinePoint(MapPoint point, int px, int py)
    {
        if (null == point)
        {
            GameObject clonedPoint = UnityEngine.Object.Instantiate(m_linePoint) as GameObject;
            point = clonedPoint.GetComponent<MapPoint>();
            clonedPoint.SetActive(true);
            point.name = "line_Point";
            point.sprite.MakePixelPerfect();
        }
        AddPointForLine(point.gameObject);
        float tx = px * ScalingX;
        float ty = py * ScalingY;
        // The name records the coordinates times 100, for example "line_12800_6400" for (128, 64).
        // Update rebuilds the same string from the player's rounded position to find the point the
        // player has reached.
        point.name = "line_" + px*100 + "_" + py*100;
        radarMapLinePointList.Add(point);
        // Subtracting half the image size places the point relative to the image centre, in the
        // same way as the other markers. The small negative z puts it just in front of the image.
        float newTX = tx - (float)m_mapimage.Width / 2;
        float newTY = ty - (float)m_mapimage.Height / 2;
        point.transform.localPosition = new Vector3(newTX, newTY, -0.01f);
        return point;
    }

    /// <summary>
    /// Parents the object to the line container and resets its position, world rotation and scale,
    /// so the localPosition set afterwards is in container space.
    /// </summary>
    private void AddPointForLine(GameObject obj)
    {
        obj.transform.parent = m_lineContainer.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.rotation = Quaternion.identity;
        obj.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Builds the NPC tab from the map's npcs.xml. Only NPCs whose config has MapShow above 0 get
    /// an entry, and nothing is built when the file is absent for this map.
    /// </summary>
    private void ShowNPCList()
    {
        string fileName = StringUtil.substitute("npcs.xml");
        XElement settingsXML = ConfigMap.GetGameMapSettingsXml(Global.Data.roleData.MapCode, fileName);

        if (settingsXML == null)
        {
            return;
        }

        ConfigNPCs.PreCacheNPCVOs();

        // Raises an exception if the NPC config table is still empty after pre-caching.
        Global.AssertException(ConfigVO<NPCInfoVO>.Instance.GetData().Count > 0, StringUtil.substitute(AldaRix.GameEngine.Logic.Global.GetLang("加载xml失败: {0}"), "Config/npcs.Xml"));

        List<XElement> npcNodes = XmlManager.GetXElementList(XmlManager.GetXElement(settingsXML, "NPCs"), "*");
        string tempStr = string.Empty;
        if (null != npcNodes)
        {
            for (int j = 0; j < npcNodes.Count; j++)
            {
                XElement npcNode = npcNodes[j];
                int npcCode = XmlManager.GetXElementAttributeInt(npcNode, "Code");
                NPCInfoVO npcInfo = ConfigVO<NPCInfoVO>.Instance.GetData(npcCode);
                if (npcInfo == null || npcInfo.MapShow <= 0)
                {
                    continue;
                }
                MapListItem listItem = GameObject.Instantiate(m_MapListItem).GetComponent<MapListItem>();
                listItem.gameObject.SetActive(true);
                NPCObj.GetComponent<UIGrid>().AddChild(listItem.transform);
                tempStr = npcInfo.Function;
                // If the NPC has a Function text, the entry reads "Function·Name"; otherwise it
                // shows just the name.
                if (tempStr != string.Empty)
                {
                    listItem.NameText = StringUtil.substitute(Global.GetLang("{0}·{1}"), npcInfo.Function, npcInfo.SName);
                }
                else
                {
                    listItem.NameText = npcInfo.SName;
                }
                listItem.NpcID = npcInfo.ID;
                // The Tag packs "id,x,y,sprite type,map code" as one comma-separated string in the
                // same layout as the monster and teleport entries. The x and y come from the XML
                // node, not from the config.
                listItem.Tag = StringUtil.substitute("{0},{1},{2},{3},{4}",
                        npcInfo.ID,
                        XmlManager.GetXElementAttributeInt(npcNode, "X"),
                        XmlManager.GetXElementAttributeInt(npcNode, "Y"),
                        GSpriteTypes.NPC,
                        npcInfo.MapCode);
                // The UIPanel on the cloned entry is removed, so the entry is drawn and clipped by
                // the tab's panel instead of its own.
                UIPanel panel= listItem.GetComponent<UIPanel>();
                if (panel != null)
                {
                    GameObject.Destroy(panel);
                }
            }
        }
    }

    /// <summary>
    /// Scenes that have an entry in sceneAction use that handler. Any other scene, and also the
    /// case where the table is null, uses the Monsters.xml list.
    /// </summary>
    private void ShowMonsterList()
    {
        SceneUIClasses sceneUIClasses = Global.GetMapSceneUIClass(-1);
        // Scenes registered in RegisterScene use their handler from the per-scene table. Every
        // other scene falls through to the normal monster list.
        if (this.sceneAction != null)
        {
            if (this.sceneAction.ContainsKey((int)sceneUIClasses))
            {
                this.sceneAction[(int)sceneUIClasses]();
                return;
            }
            this.RefreshNormalMonster();
        }
        else
        {
            this.RefreshNormalMonster();
        }
    }

    /// <summary>
    /// Adds one monster entry under the monster tab, with Tag in the "id,x,y,type,map code" layout.
    /// Boss monsters show the boss icon. Elite and normal monsters get a sprite name set, but their
    /// icon object stays hidden.
    /// </summary>
    private void AddMonster2List(MonsterVO monsterVO, string Tag)
    {
        if (monsterVO == null)
        {
            return;
        }
        MapListItem listItem = GameObject.Instantiate(m_MapListItem).GetComponent<MapListItem>();
        listItem.gameObject.SetActive(true);
        MosterObj.GetComponent<UIGrid>().AddChild(listItem.transform);
        listItem.NameText = monsterVO.SName;
        listItem.NpcID = monsterVO.ID;
        listItem.Icon.gameObject.SetActive(false);
        if (monsterVO.Function.Contains("BOSS"))
        {
            listItem.IconSpriteName = "radarMonster_Boss";
            listItem.Icon.gameObject.SetActive(true);
        }
        else if (monsterVO.Function.Contains(Localization.Get("STR_JINGYING4067")))
        {
            listItem.IconSpriteName = "xiaobiao_jingying";
        }
        else
        {
            listItem.IconSpriteName = "xiaobiao_xiaoguai";
        }
        listItem.Icon.MakePixelPerfect();
        listItem.Tag = Tag;
        listItem.monsterType = monsterVO.MonsterType;  
    }

    /// <summary>
    /// Same as AddMonster2List, except that monster types 1802, 2000, 1303 and 1304 are given
    /// localized names depending on whether their camp equals the leader's credit-type ID. The
    /// monsterData argument is not read.
    /// </summary>
    private void AddMonster2ListZhanMengZhanChang(MonsterVO monsterVO, string Tag, KingOfBattleActiveMonster monsterData)
    {
        if (monsterVO == null)
        {
            return;
        }
        MapListItem listItem = GameObject.Instantiate(m_MapListItem).GetComponent<MapListItem>();
        listItem.gameObject.SetActive(true);
        MosterObj.GetComponent<UIGrid>().AddChild(listItem.transform);

        string NameText = monsterVO.SName;
        if (monsterVO.MonsterType == 1802)
        {
            if (monsterVO.Camp != Global.Data.GameScene.Leader.TargetCharacter.MyCreditType.ID)
            {
                NameText = Localization.Get("STR_DIFANGZHANQI1776");
            }
            else
            {
                NameText = Localization.Get("STR_WOFANGZHANQI1777");
            }
        }
        else if (monsterVO.MonsterType == 2000)
        {
            if (monsterVO.Camp != Global.Data.GameScene.Leader.TargetCharacter.MyCreditType.ID)
            {
                NameText = Localization.Get("STR_DIFANGSHUIJING371");
            }
            else
            {
                NameText = Localization.Get("STR_WOFANGSHUIJING369");
            }
        }
        else if (monsterVO.MonsterType == 1303 || monsterVO.MonsterType == 1304)
        {
            if (monsterVO.Camp != Global.Data.GameScene.Leader.TargetCharacter.MyCreditType.ID)
            {
                NameText = Localization.Get("STR_DIFANGJIANTA1778");
            }
            else
            {
                NameText = Localization.Get("STR_WOFANGJIANTA1779");
            }
        }

        listItem.NameText = NameText;
        listItem.NpcID = monsterVO.ID;
        listItem.Icon.gameObject.SetActive(false);
        if (monsterVO.Function.Contains("BOSS"))
        {
            listItem.IconSpriteName = "radarMonster_Boss";
            listItem.Icon.gameObject.SetActive(true);
        }
        else if (monsterVO.Function.Contains(Localization.Get("STR_JINGYING4067")))
        {
            listItem.IconSpriteName = "xiaobiao_jingying";
        }
        else
        {
            listItem.IconSpriteName = "xiaobiao_xiaoguai";
        }
        listItem.Icon.MakePixelPerfect();
        listItem.Tag = Tag;

    }

    /// <summary>
    /// Builds the teleport tab from teleports.xml and skips nodes whose Type is 2. The last Tag
    /// field is the node's To attribute, where the other lists put the map code there.
    /// </summary>
    private void ShowTeleportList()
    {
        XElement settingsXML = ConfigMap.GetGameMapSettingsXml(Global.Data.roleData.MapCode, StringUtil.substitute("teleports.xml"));
        if (settingsXML == null)
        {
            return;
        }
        List<XElement> monsterNodes = XmlManager.GetXElementList(XmlManager.GetXElement(settingsXML, "Teleports"), "*");
        if (null != monsterNodes)
        {
            for (int j = 0; j < monsterNodes.Count; j++)
            {
                XElement monsterNode = monsterNodes[j];
                int type = XmlManager.GetXElementAttributeInt(monsterNode, "Type");
                if (type == 2)
                {
                    continue;
                }
                MapListItem listItem = GameObject.Instantiate(m_MapListItem).GetComponent<MapListItem>();
                listItem.gameObject.SetActive(true);
                TeleObj.GetComponent<UIGrid>().AddChild(listItem.transform);
                listItem.IconSpriteName = "xiaobiao_chuansongmen";
                listItem.Icon.MakePixelPerfect();
                listItem.NameText = XmlManager.GetXElementAttributeStr(monsterNode, "Tip");
                listItem.Tag = StringUtil.substitute("{0},{1},{2},{3},{4}",
                    XmlManager.GetXElementAttributeInt(monsterNode, "Code"),
                    XmlManager.GetXElementAttributeInt(monsterNode, "X"),
                    XmlManager.GetXElementAttributeInt(monsterNode, "Y"),
                    GSpriteTypes.None,
                    XmlManager.GetXElementAttributeInt(monsterNode, "To")
                    );
            }
        }
    }

    /// <summary>
    /// Fills the award panel from the map config's Goods string. The button is hidden when the
    /// string is empty or when MapType is 41, and nothing is built when the map has no config.
    /// </summary>
    private void InitGoodsData()
    {
        SettingMapVO tempInfo = ConfigVO<SettingMapVO>.Instance.GetData(Global.Data.roleData.MapCode);
        if (tempInfo != null)
        {
            string goodStr = tempInfo.Goods;
            if (tempInfo.MapType == 41)
            {
                goodStr = string.Empty;
            }
            if (goodStr.Equals(string.Empty))
            {
                m_BtnAward.gameObject.SetActive(false);
                return;
            }
            else
            {
                m_BtnAward.gameObject.SetActive(true);
            }
            var goodsList = goodStr.Split('|');
            List<GoodsData> list = UIHelper.ParseRewardGoodsList(goodStr, 0, int.MaxValue);
            // Sorts goods by quality, highest first.
            list.Sort(SortGoodsData);
            for (int i = 0; i < list.Count; i++)
            {
                GoodsData goodsData = list[i];
                GoodsIcon goodsIcon = GetGoodsIcon(goodsData);
                // goodsData is declared inside the loop, so each icon's handler captures its own
                // item and shows that item's tip.
                goodsIcon.OnMouseButtonUp = delegate(GameObject ev)
                {
                    TMTools.ShowTip(null, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, goodsData, true);
                };
                m_GoodsListbox.AddChild(goodsIcon.gameObject.transform);
            }
            // The grid is laid out again only after all icons are added, and the scroll view is
            // then reset to its start.
            m_GoodsListbox.Reposition();
            m_GoodsListbox.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        }
    }

    /// <summary>
    /// Descending quality comparer: for qualities 3 and 5 it returns 5.CompareTo(3) &gt; 0, which
    /// puts the quality-5 item first. If either item has no config it returns 0, so that pair is
    /// treated as equal.
    /// </summary>
    private int SortGoodsData(GoodsData data1, GoodsData data2)
    {
        GoodVO tempInfo = ConfigVO<GoodVO>.Instance.GetData(data1.GoodsID);
        GoodVO tempInfo2 = ConfigVO<GoodVO>.Instance.GetData(data2.GoodsID);
        if (tempInfo == null || tempInfo2 == null)
        {
            return 0;
        }
        else
        {
            return tempInfo2.GoodsQuality.CompareTo(tempInfo.GoodsQuality);
        }
    }

    /// <summary>
    /// Shows the area name and loads the mini-map image, then multiplies the image size by the
    /// map's size multiplier.
    /// </summary>
    private void ShowMiniMap()
    {
        SetMapType();
        // Returns early when the label already shows this map's name, so the multiplier is not
        // applied a second time. Without this check, a 512-wide image with multiplier 1.5 would
        // become 768 on the first call and 1152 on the next.
        if (SettingMapVOLogic.GetMapNameByCode(Global.Data.roleData.MapCode).Equals(m_regionname.text))
        {
            return;
        }
        m_regionname.text = SettingMapVOLogic.GetMapNameByCode(Global.Data.roleData.MapCode);

        m_mapimage.URL = StringUtil.substitute("NetImages/MiniMap/{0}.png", SettingMapVOLogic.GetMapPicCodeByCode(Global.Data.roleData.MapCode));

        float beiShu = SettingMapVOLogic.GetMapBeiShuByCode(Global.Data.roleData.MapCode);
        m_mapimage.Width = (int)(m_mapimage.Width * beiShu);
        m_mapimage.Height = (int)(m_mapimage.Height * beiShu);
    }

    /// <summary>
    /// Shows one area-type label from the PKMode and NotLostEquip settings in MapConfig.xml: (0,0)
    /// gives normal, (1,0) gives pk, (1,1) and (3,0) give fight, (2,1) gives the safe label, and
    /// PKMode 7 gives fight whatever the other value. Every other pair, and a missing file or
    /// Settings node, gives normal.
    /// </summary>
    private void SetMapType()
    {
        string fileName = StringUtil.substitute("MapConfig.xml");
        XElement settingsXML = XmlManager.GetGameMapSettingsXml(Global.Data.roleData.MapCode, fileName);
        m_safeText.gameObject.SetActive(false);
        XmlNodeData mapNode = XmlManager.ParseXML(settingsXML);
        if (mapNode == null)
        {
            m_normalText.gameObject.SetActive(true);
            return;
        }
        XmlNodeData Settings = mapNode.GetChildNode("Settings");
        if (Settings == null)
        {
            m_normalText.gameObject.SetActive(true);
            return;
        }

        int pkMode = Settings.GetInt("PKMode");
        int noLost = Settings.GetInt("NotLostEquip");
        if (pkMode == 0 && noLost == 0)
        {
            m_normalText.gameObject.SetActive(true);
            return;
        }
        if (pkMode == 1 && noLost == 0)
        {
            m_pkText.gameObject.SetActive(true);
            return;
        }
        if (pkMode == 1 && noLost == 1)
        {
            m_fightText.gameObject.SetActive(true);
            return;
        }
        if (pkMode == 2 && noLost == 1)
        {
            m_safeText.gameObject.SetActive(true);
            return;
        }
        if (pkMode == 3 && noLost == 0)
        {
            m_fightText.gameObject.SetActive(true);
            return;
        }
        if (pkMode == 7)
        {
            m_fightText.gameObject.SetActive(true);
            return;
        }
        m_normalText.gameObject.SetActive(true);
    }

    /// <summary>
    /// 显示地图传送信息
    /// </summary>
    void ShowTeleportOnMap()
    {
        // Draws a teleport marker for every node in teleports.xml, including Type 2 nodes that the
        // tab list leaves out. Each marker is named "teleport" plus its Key.
        XElement settingsXML = ConfigMap.GetGameMapSettingsXml(Global.Data.roleData.MapCode, StringUtil.substitute("teleports.xml"));
        if (settingsXML == null)
            return;

        List<XElement> teleportsNodes = XmlManager.GetXElementList(XmlManager.GetXElement(settingsXML, "Teleports"), "*");

        if (null != teleportsNodes)
        {
            for (int i = 0; i < teleportsNodes.Count; i++)
            {
                XElement teleportsNode = teleportsNodes[i];

                GameObject clonedPoint = UnityEngine.Object.Instantiate(m_MapPoint) as GameObject;
                clonedPoint.SetActive(true);
                MapPoint point = clonedPoint.GetComponent<MapPoint>();
                point.Name = StringUtil.substitute("teleport{0}", XmlManager.GetXElementAttributeInt(teleportsNode, "Key"));
                point.Img = "xiaobiao_chuansongmen";
                point.Title = XmlManager.GetXElementAttributeStr(teleportsNode, "Tip");
                point.sprite.width = 21;
                point.sprite.height = 21;
                point.sprite.MakePixelPerfect();


                // Here the multiply happens before the divide by 100, which gives the same value
                // as the other markers' divide-then-multiply. For example, X = 12800 with scale 2
                // gives 256.
                float x1 = (float)(XmlManager.GetXElementAttributeInt(teleportsNode, "X") * ScalingX) / 100;
                float y1 = (float)(XmlManager.GetXElementAttributeInt(teleportsNode, "Y") * ScalingY) / 100;

                AddPoint(clonedPoint);

                // The position is taken from the image centre using the image's unscaled width and
                // height, as for NPC, dynamic and cross-server markers. Monsters from XML and
                // battle markers also multiply by the image's localScale.
                float newX = x1 - (float)m_mapimage.Width / 2;
                float newY = y1 - (float)m_mapimage.Height / 2;
                point.transform.localPosition = new Vector3(newX, newY,-0.01f);
                telMapPointList.Add(point);
            }
        }
    }

    /// <summary>
    /// Draws NPC markers from npcs.xml for NPCs that have a config entry with Display above 0.
    /// </summary>
    void ShowNPCSOnMap()
    {
        XElement settingsXML = ConfigMap.GetGameMapSettingsXml(Global.Data.roleData.MapCode, StringUtil.substitute("npcs.xml"));
        if (settingsXML == null)
            return;

        List<XElement> npcNodes = XmlManager.GetXElementList(XmlManager.GetXElement(settingsXML, "NPCs"), "*");

        if (null != npcNodes)
        {
            for (int i = 0; i < npcNodes.Count; i++)
            {
                XElement npcNode = npcNodes[i];

                if (npcNode == null)
                {
                    continue;
                }
                NPCInfoVO npcInfo = ConfigVO<NPCInfoVO>.Instance.GetData(XmlManager.GetXElementAttributeInt(npcNode, "Code"));
                if (npcInfo == null)
                {
                    continue;
                }
                if (!IsShowNPC(XmlManager.GetXElementAttributeStr(npcNode, "Code")))
                {
                    continue;
                }
                string NPCName = npcInfo.SName;

                MapPoint point = GameObject.Instantiate(m_MapPoint).GetComponent<MapPoint>();
                point.gameObject.SetActive(true);
                point.Img = "xiaobiao_NPC";
                point.name = NPCName;
                // The title label is filled only when MapShow is exactly 1; other NPCs keep an
                // icon with no title.
                if (npcInfo.MapShow == 1)
                {
                    point.Title = NPCName;
                }
                point.sprite.MakePixelPerfect();

                float x1 = (float)(XmlManager.GetXElementAttributeInt(npcNode, "X") / 100f * ScalingX);
                float y1 = (float)(XmlManager.GetXElementAttributeInt(npcNode, "Y") / 100f * ScalingY);

                AddPoint(point.gameObject);

                float newX = x1 - (float)m_mapimage.Width / 2;
                float newY = y1 - (float)m_mapimage.Height / 2;
                point.transform.localPosition = new Vector3(newX, newY, 0);
                npcMapPointList.Add(point);
            }
        }
    }

    /// <summary>
    /// Draws monster markers from Monsters.xml, merging nodes per monster code before drawing them.
    /// </summary>
    void ShowMonstersOnMap()
    {
        XElement settingsXML = ConfigMap.GetGameMapSettingsXml(Global.Data.roleData.MapCode, StringUtil.substitute("Monsters.xml"));
        if (settingsXML == null)
            return;
        Dictionary<int, List<XElement>> tempDic = new Dictionary<int, List<XElement>>();

        List<XElement> monsterNodes = XmlManager.GetXElementList(XmlManager.GetXElement(settingsXML, "Monsters"), "*");

        if (null != monsterNodes)
        {
            for (int i = 0; i < monsterNodes.Count; i++)
            {
                XElement monsterNode = monsterNodes[i];
                int monsterCode = XmlManager.GetXElementAttributeInt(monsterNode, "Code");
                if (!IsShowMonster(XmlManager.GetXElementAttributeStr(monsterNode, "Code")))
                    continue;
                if (!tempDic.ContainsKey(monsterCode))
                {
                    tempDic.Add(monsterCode, new List<XElement>());
                }
                // Repeat -1 keeps only the first node for that code, and Repeat 1 keeps every
                // node; any other value is dropped. For example, nodes with Repeat -1, -1, 1 for
                // the same code keep the first and the third, which gives two markers.
                int repeat = XmlManager.GetXElementAttributeInt(monsterNode, "Repeat");
                if (repeat == -1 && tempDic[monsterCode].Count == 0)
                {
                    tempDic[monsterCode].Add(monsterNode);
                }

                if (repeat == 1)
                {
                    tempDic[monsterCode].Add(monsterNode);
                }

            }
        }
        foreach (var kv in tempDic)
        {
            int key = kv.Key;
            if (tempDic[key].Count <= 0)
            {
                continue;
            }
            List<XElement> monsterNodeList = tempDic[key];
            MonsterVO monsterVO = ConfigVO<MonsterVO>.Instance.GetData(key);
            if (monsterVO == null)
            {
                continue;
            }
            for (int i = 0; i < monsterNodeList.Count; i++)
            {
                XElement monsterNode = monsterNodeList[i];
                if (monsterNode == null)
                {
                    continue;
                }

                // Monster types 501 and 601 never get a marker.
                if(monsterVO.MonsterType == 501 || monsterVO.MonsterType == 601)
                {
                    continue;
                }

                MapPoint point = GameObject.Instantiate(m_MapPoint).GetComponent<MapPoint>();
                point.gameObject.SetActive(true);

                // Marker size follows rank: boss 21, elite 15 and any other monster 8, before
                // MakePixelPerfect is applied.
                if (monsterVO.Function.Contains("BOSS"))
                {
                    point.Img = "xiaobiao_boss";
                    point.sprite.width = 21;
                    point.sprite.height = 21;
                }
                else if (monsterVO.Function.Contains(Localization.Get("STR_JINGYING4067")))
                {
                    point.Img = "xiaobiao_jingying";
                    point.sprite.width = 15;
                    point.sprite.height = 15;
                }
                else
                {
                    point.Img = "xiaobiao_xiaoguai";
                    point.sprite.width = 8;
                    point.sprite.height = 8;
                }
                point.sprite.MakePixelPerfect();
                point.Title = monsterVO.SName;
                point.name = point.Title;

                float x1 = (float)(XmlManager.GetXElementAttributeInt(monsterNode, "X") / 100f * ScalingX);
                float y1 = (float)(XmlManager.GetXElementAttributeInt(monsterNode, "Y") / 100f * ScalingY);

                AddPoint(point.gameObject);

                // The centre offset here uses the image size times its localScale. On an image
                // with scale other than 1, these markers line up differently from the NPC and
                // teleport markers.
                float newX = x1 - (float)m_mapimage.Width * m_mapimage.transform.localScale.x / 2;
                float newY = y1 - (float)m_mapimage.Height * m_mapimage.transform.localScale.y / 2;
                point.transform.localPosition = new Vector3(newX, newY, -0.01f);
                monsterMapPointList.Add(point);
            }
        }
    }

    /// <summary>
    /// Draws markers for the live battle monsters held by FightTeamPKInfoLogic, and returns when
    /// that data or its list is null.
    /// </summary>
    void ShowMonstersOnMapByZhanMengZhanChang()
    {
        if (FightTeamPKInfoLogic.allActiveMonsterData == null)
        {
            return;
        }
        List<KingOfBattleActiveMonster> info = FightTeamPKInfoLogic.allActiveMonsterData.listMonster;
        if (info == null)
        {
            return;
        }
        for (int i = 0, max = info.Count; i < max; i++)
        {
            // The config lookup is used without a null check, so every MonsterID in the live list
            // must have a config entry.
            MonsterVO monsterVO = ConfigVO<MonsterVO>.Instance.GetData(info[i].MonsterID);
            if(monsterVO.MonsterType == 501 || monsterVO.MonsterType == 601)
            {
                continue;
            }
            MapPoint point = UnityEngine.Object.Instantiate<GameObject>(this.m_MapPoint).GetComponent<MapPoint>();
            point.gameObject.SetActive(true);
            if (monsterVO.Function.Contains("BOSS"))
            {
                point.Img = "xiaobiao_boss";
                point.sprite.width = 21;
                point.sprite.height = 21;
            }
            else if(monsterVO.Function.Contains(Localization.Get("STR_JINGYING4067")))
            {
                point.Img = "xiaobiao_jingying";
                point.sprite.width = 15;
                point.sprite.height = 15;
            }
            else
            {
                point.Img = "xiaobiao_xiaoguai";
                point.sprite.width = 8;
                point.sprite.height = 8;
            }
            point.sprite.MakePixelPerfect();
            
            string monsterName = monsterVO.SName;
            // Banner, crystal and tower types are titled as ours or the enemy's by comparing their
            // Camp with the leader's credit-type ID; other types keep their config name.
            if (monsterVO.MonsterType == 1802)
            {
                if (monsterVO.Camp != Global.Data.GameScene.Leader.TargetCharacter.MyCreditType.ID)
                {
                    monsterName = Localization.Get("STR_DIFANGZHANQI1776");
                }
                else
                {
                    monsterName = Localization.Get("STR_WOFANGZHANQI1777");
                }
            }
            else if(monsterVO.MonsterType == 2000)
            {
                if (monsterVO.Camp != Global.Data.GameScene.Leader.TargetCharacter.MyCreditType.ID)
                {
                    monsterName = Localization.Get("STR_DIFANGSHUIJING371");
                }
                else
                {
                    monsterName = Localization.Get("STR_WOFANGSHUIJING369");
                }
            }
            else if (monsterVO.MonsterType == 1303 || monsterVO.MonsterType == 1304)
            {
                if(monsterVO.Camp != Global.Data.GameScene.Leader.TargetCharacter.MyCreditType.ID)
                {
                    monsterName = Localization.Get("STR_DIFANGJIANTA1778");
                }
                else
                {
                    monsterName = Localization.Get("STR_WOFANGJIANTA1779");
                }
            }

            point.Title = monsterName;
            point.name = point.Title;
            float x = (info[i].X / 100f * this.ScalingX);
            float y = (info[i].Y / 100f * this.ScalingY);
            this.AddPoint(point.gameObject);
            float newX = x - (float)this.m_mapimage.Width * this.m_mapimage.transform.localScale.x / 2f;
            float newY = y - (float)this.m_mapimage.Height * this.m_mapimage.transform.localScale.y / 2f;
            point.transform.localPosition = new Vector3(newX, newY, -0.01f);
            this.monsterMapPointList.Add(point);
        }
    }

    /// <summary>
    /// Draws the single flag marker from the flag position data. Green means Type 1 with a winning
    /// faction equal to the player's faction; otherwise the marker is red.
    /// </summary>
    void ShowMonstersOnMapByShenYuanZhengBa()
    {
        KFLDQiZhiPos info = ShenYuanZhengBaInfoLogic.qizhiPosData;
        if (info == null)
        {
            return;
        }
        MapPoint point = UnityEngine.Object.Instantiate<GameObject>(this.m_MapPoint).GetComponent<MapPoint>();
        point.gameObject.SetActive(true);
        string sprite = "QiZi_red";
        if(info.Type == 1 && info.WinBangHuiID == Global.Data.roleData.Faction)
        {
            sprite = "QiZi_green";
        }
        point.Img = sprite;
        point.sprite.width = 24;
        point.sprite.height = 28;
        point.sprite.MakePixelPerfect();
        string monsterName = Localization.Get("STR_QIZHI471");
        point.Title = monsterName;
        point.name = point.Title;
        float x = (info.X / 100f * this.ScalingX);
        float y = (info.Y / 100f * this.ScalingY);
        this.AddPoint(point.gameObject);
        float newX = x - (float)this.m_mapimage.Width * this.m_mapimage.transform.localScale.x / 2f;
        float newY = y - (float)this.m_mapimage.Height * this.m_mapimage.transform.localScale.y / 2f;
        point.transform.localPosition = new Vector3(newX, newY, -0.01f);
        this.monsterMapPointList.Add(point);
        // Registering the marker under the flag's Id lets RefreshMonstersOnMapByShenYuanZhengBa
        // move it later without making another one.
        this.monsterUpdateMapPointList.Add(info.Id, point);
    }

    /// <summary>
    /// Moves the flag marker registered under the data's Id and recolours it with the same
    /// green/red rule. Unknown ids and null markers are ignored.
    /// </summary>
    public void RefreshMonstersOnMapByShenYuanZhengBa(KFLDQiZhiPos qizhiPosData)
    {
        if (qizhiPosData == null)
        {
            return;
        }
        MapPoint point;
        if (this.monsterUpdateMapPointList.TryGetValue(qizhiPosData.Id, out point))
        {
            if (point != null)
            {
                float x = (qizhiPosData.X / 100f * this.ScalingX);
                float y = (qizhiPosData.Y / 100f * this.ScalingY);
                float newX = x - (float)this.m_mapimage.Width * this.m_mapimage.transform.localScale.x / 2f;
                float newY = y - (float)this.m_mapimage.Height * this.m_mapimage.transform.localScale.y / 2f;
                point.transform.localPosition = new Vector3(newX, newY, -0.01f);

                string sprite = "QiZi_red";
                if (qizhiPosData.Type == 1 && qizhiPosData.WinBangHuiID == Global.Data.roleData.Faction)
                {
                    sprite = "QiZi_green";
                }
                // The sprite is reset, and the marker resized, only when the colour has actually
                // changed.
                if (point.Img != sprite)
                {
                    point.Img = sprite;
                    point.sprite.width = 24;
                    point.sprite.height = 28;
                    point.sprite.MakePixelPerfect();
                }
            }
        }
    }

    /// <summary>
    /// An NPC is shown only when its id parses, has a config entry and that entry's Display is
    /// above 0.
    /// </summary>
    private bool IsShowNPC(string npcID)
    {
        NPCInfoVO npcVO = ConfigVO<NPCInfoVO>.Instance.GetData(Global.SafeConvertToInt32(npcID));
        if (npcVO == null)
            return false;

        int display = npcVO.Display;
        if (display <= 0)
            return false;

        return true;
    }

    /// <summary>
    /// Parents a marker to the map image and resets it so its localPosition is in image space.
    /// Setting the world rotation to identity keeps the icon upright on screen even when the image
    /// itself is rotated.
    /// </summary>
    public void AddPoint(GameObject obj)
    {
        obj.transform.parent = m_mapimage.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.rotation = Quaternion.identity;
        obj.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// A monster is listed only when its id parses, has a config entry and that entry's Display is
    /// above 0.
    /// </summary>
    private bool IsShowMonster(string monsterID)
    {
        MonsterVO monsterVO = ConfigVO<MonsterVO>.Instance.GetData(Global.SafeConvertToInt32(monsterID));
        if (monsterVO == null)
            return false;

        int display = monsterVO.Display;
        if (display <= 0)
            return false;

        return true;
    }

    /// <summary>
    /// Runs every frame. It places the player arrow, removes route points once the player stands on
    /// one, and redraws teammate markers.
    /// </summary>
    public override void Update(float deltaTime)
    {
        Vector3 pos = Vector3.zero;
        if (playerTransform == null)
        {
            var gameObject = PlayZone.GetInstance().scene.Leader.The3DGameObject;
            playerTransform = gameObject != null ? gameObject.transform : null;
        }
        if (null != playerPoint && null != playerTransform)
        {
            // The player's local x and z are read as map units divided by 100, so they are scaled
            // and centred like the other markers. The world z axis becomes the image's y.
            pos.x = playerTransform.localPosition.x * ScalingX;
            pos.x -= (float)m_mapimage.Width / 2;
            pos.y = playerTransform.localPosition.z * ScalingY;
            pos.y -= (float)m_mapimage.Height / 2;

            playerPoint.transform.localPosition = pos;
            // Turns the arrow by the negative of the player's yaw, because clockwise turns in the
            // world show as clockwise turns on the map.
            playerPoint.transform.localRotation = Quaternion.Euler(0f, 0f, -playerTransform.rotation.eulerAngles.y);
            // Pruning far markers only after movement beyond 0.01 avoids going through the dynamic
            // marker table while the player stands still.
            if (Mathf.Abs(playerTransform.localPosition.x - lastWorldPos.x) > 0.01f || Mathf.Abs(playerTransform.localPosition.z - lastWorldPos.y) > 0.01f)
            {
                lastWorldPos.x = playerTransform.localPosition.x;
                lastWorldPos.y = playerTransform.localPosition.z;

                RemoveSpritesForLongDistance();
            }
        }
        int pointCount = radarMapLinePointList.Count;
        if (pointCount > 0 && null != playerTransform)
        {
            // The position is rounded first and then multiplied by 100 to match the route point
            // names. For example, x = 127.6 rounds to 128, which gives 12800 and matches
            // "line_12800_…".
            int localx = Mathf.RoundToInt(playerTransform.localPosition.x) * 100;
            int localz = Mathf.RoundToInt(playerTransform.localPosition.z) * 100;

            for (int i = 0; i < pointCount; i++)
            {
                MapPoint point = radarMapLinePointList[i];
                if (null == point)
                {
                    continue;
                }
                if (point.name == ("line_" + localx + "_" + localz))
                {
                    if (i > 0)
                    {
                        // Reaching the i-th route point also removes every earlier point. The loop
                        // runs from i down to 0, so removing one entry never shifts an index still
                        // to be visited. For example, a match at index 2 of 5 removes 2, 1 and 0
                        // and leaves two points.
                        for (int j = i; j >= 0; j--)
                        {
                            point = radarMapLinePointList[j];
                            radarMapLinePointList.RemoveAt(j);
                            point.transform.parent = null;
                            UnityEngine.Object.Destroy(point.gameObject);
                            point = null;
                        }
                    }
                    else
                    {
                        radarMapLinePointList.RemoveAt(i);
                        point.transform.parent = null;
                        UnityEngine.Object.Destroy(point.gameObject);
                        point = null;
                    }
                    // The loop stops after the first match, because the list has just shrunk and
                    // pointCount is now stale.
                    break;
                }
            }
        }

        UpdateAreaTeamMemberRadarmap();
    }

    /// <summary>
    /// Rebuilds the teammate markers every frame from the current team data.
    /// </summary>
    private void UpdateAreaTeamMemberRadarmap()
    {
        showTeamMemberData.Clear();
        if (TeamUIManager.HasTeam)
        {
            for (int i = 0; i < Global.Data.CurrentCopyTeamData.TeamRoles.Count; i++)
            {
                CopyTeamMemberData member = Global.Data.CurrentCopyTeamData.TeamRoles[i];
                if (member == null)
                {
                    continue;
                }
                // Skips the player, any member whose OnlineState is not 1, and anyone on another
                // map or map instance, so only teammates in the same instance are drawn.
                if (Global.Data.RoleID == member.RoleID || member.OnlineState != 1 || Global.Data.roleData.MapCode != member.MapCode || Global.Data.roleData.MapInstID != member.MapInstanceID)
                {
                    continue;
                }

                showTeamMemberData.Add(member.RoleID, member);
            }
        }

        // Adds markers only when there are more teammates than markers, so the pool grows to the
        // largest team seen. Their UIPanel is removed so the image's panel draws them.
        int missingMarkerCount = showTeamMemberData.Count - teamMemberMapPoint.Count;
        if (missingMarkerCount > 0)
        {
            for (int i = 0; i < missingMarkerCount; i++)
            {
                var point = UnityEngine.Object.Instantiate<GameObject>(this.m_MapPoint).GetComponent<MapPoint>();
                Transform pointTran = point.transform;
                pointTran.parent = this.m_mapimage.transform;
                pointTran.localPosition = Vector3.zero;
                pointTran.rotation = Quaternion.identity;
                pointTran.localScale = new Vector3(1f, 1f, 1f);

                UIPanel panel = point.GetComponent<UIPanel>();
                if (panel != null)
                {
                    UnityEngine.Object.Destroy(panel);
                }
                teamMemberMapPoint.Add(pointTran.GetComponent<MapPoint>());
            }
        }

        if (kfs == null)
        {
            kfs = delegate(MapPoint ui)
            {
                ui.gameObject.SetActive(false);
            };
        }
        // All markers are hidden first; the loop below then shows one per teammate, which leaves
        // any extra pooled markers hidden.
        teamMemberMapPoint.ForEach(kfs);

        var itr = showTeamMemberData.GetEnumerator();
        int j = 0;
        while (itr.MoveNext())
        {
            if (itr.Current.Value == null)
            {
                continue;
            }
            teamMemberMapPoint[j].Img = "radarTeam";
            
            var name = new System.Text.StringBuilder("Obj");
            name.Append(itr.Current.Value.RoleName);
            teamMemberMapPoint[j].name = name.ToString();
            teamMemberMapPoint[j].sprite.width = 12;
            teamMemberMapPoint[j].sprite.height = 12;

            // Teammate positions are full map units, so they are divided by 100, scaled, and moved
            // by half the image size, the same rule as the static markers.
            var reomotePos = new Vector3(itr.Current.Value.PosX / 100f * this.ScalingX - GetMapNetImageSize().x / 2, itr.Current.Value.PosY / 100f * this.ScalingY - GetMapNetImageSize().y / 2, 0f);
            teamMemberMapPoint[j].transform.localPosition = reomotePos;
            teamMemberMapPoint[j].gameObject.SetActive(true);
            ++j;
        }
    }

    #region 野外世界怪物跟踪
    /// <summary>
    /// 查找野外某个怪物
    /// </summary>
    public MapPoint FindSprite(int id)
    {
        // Returns null when no marker is registered under id.
        MapPoint value = null;
        monsterDynamicMapPointList.TryGetValue(id, out value);
        return value;
    }

    /// <summary>
    /// 添加图标
    /// </summary>
    public void AddSprite(int id, GameObject pointObj)
    {
        // A second registration with the same id is ignored, so the first marker stays in use.
        if (monsterDynamicMapPointList.ContainsKey(id))
        {
            return;
        }

        Transform pointTran = pointObj.transform;
        pointTran.parent = m_mapimage.transform;
        pointTran.localPosition = Vector3.zero;
        pointTran.rotation = Quaternion.identity;
        pointTran.localScale = new Vector3(1f, 1f, 1f);
        // The UIPanel is removed so the marker is drawn by the map image's panel.
        UIPanel panel = pointObj.GetComponent<UIPanel>();
        if (panel != null)
        {
            UnityEngine.Object.Destroy(panel);
        }
        monsterDynamicMapPointList.Add(id, pointTran.GetComponent<MapPoint>());
    }

    /// <summary>
    /// 获取地图大小
    /// </summary>
    public Vector2 GetMapNetImageSize()
    {
        return new Vector2(m_mapimage.Width, m_mapimage.Height);
    }
    /// <summary>
    /// 移除在当前场景视野之外的图标
    /// </summary>
    public void RemoveSpritesForLongDistance()
    {
        // Does nothing until the player transform is known. Keys are gathered into a list while
        // iterating and removed afterwards, since removing entries during enumeration would break
        // the enumerator.
        if (!this.playerTransform)
        {
            return;
        }
        var itor = this.monsterDynamicMapPointList.GetEnumerator();
        List<int> removeList = null;

        Vector3 playerPos = playerPoint.transform.localPosition;
        Vector3 mapPos = this.m_mapimage.transform.localPosition;
        while (itor.MoveNext())
        {
            var kv = itor.Current;
            var mapPoint = kv.Value;

            // Markers already destroyed by Unity count as null here and are dropped from the
            // table.
            if (!mapPoint)
            {
                if (removeList == null)
                {
                    removeList = new List<int>();
                }
                removeList.Add(itor.Current.Key);
                continue;
            }
            // The marker is moved into the image's parent space by adding the image's own local
            // position, then compared with the arrow on the larger of the x and y gaps. For
            // example, gaps of 30 and 50 give 50, which is above 40, so the marker is removed.
            float dis = Mathf.Max(Mathf.Abs(playerPos.x - (mapPoint.transform.localPosition.x + mapPos.x)), Mathf.Abs(playerPos.y - (mapPoint.transform.localPosition.y + mapPos.y)));

            if (dis <= SpriteDistanceTreshold)
                continue;

            if (removeList == null)
            {
                removeList = new List<int>();
            }
            removeList.Add(itor.Current.Key);
        }

        if (null != removeList)
        {
            for (int i = 0; i < removeList.Count; ++i)
            {
                this.RemoveSprite(removeList[i]);
            }
        }
    }

    /// <summary>
    /// 移除图标
    /// </summary>
    public void RemoveSprite(int id)
    {
        // A marker that still exists goes back to the MapPoint pool; the id is removed from the
        // table either way.
        MapPoint point;
        if (this.monsterDynamicMapPointList.TryGetValue(id, out point))
        {
            if (point != null)
            {
                MapPoint.PushGRadarMapPoint(point.gameObject);
            }
            this.monsterDynamicMapPointList.Remove(id);
        }
    }

    /// <summary>
    /// Acts on the world navigation window, not on this one, and only while that window is open.
    /// </summary>
    public static void RemoveDynamicMonster(int monsterId)
    {
        WorldNavigationUILogic world = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_WorldNavigation) as WorldNavigationUILogic;
        if (world == null || !world.isOpen())
        {
            return;
        }
        world.RemoveSprite(monsterId);
    }
    #endregion


    #region 普通场景怪物
    /// <summary>
    /// Builds the monster list from Monsters.xml by grouping nodes per monster code and picking one
    /// node at random from each group.
    /// </summary>
    private void RefreshNormalMonster()
    {
        XElement settingsXML = ConfigMap.GetGameMapSettingsXml(Global.Data.roleData.MapCode, StringUtil.substitute("Monsters.xml"));
        if (settingsXML == null)
            return;
        Dictionary<int, List<XElement>> xml = new Dictionary<int, List<XElement>>();
        List<XElement> monsterNodes = XmlManager.GetXElementList(XmlManager.GetXElement(settingsXML, "Monsters"), "*");
        if (null != monsterNodes)
        {
            for (int i = 0; i < monsterNodes.Count; i++)
            {
                XElement monsterNode = monsterNodes[i];
                int monsterCode = XmlManager.GetXElementAttributeInt(monsterNode, "Code");
                if (!xml.ContainsKey(monsterCode))
                {
                    xml.Add(monsterCode, new List<XElement>());
                }
                xml[monsterCode].Add(monsterNode);
            }
        }
        System.Random random = new System.Random();
        foreach (var kv in xml)
        {
            int key = kv.Key;
            List<XElement> xlist = xml[key];
            if (xlist.Count <= 0)
            {
                continue;
            }
            MonsterVO monsterVO = ConfigVO<MonsterVO>.Instance.GetData(key);
            if (monsterVO == null)
            {
                continue;
            }

            // If the randomly chosen node has Repeat -1, which is also the default when the
            // attribute is absent, the code gets a single entry at that node's position. Otherwise
            // it gets one entry per node in the group whose Repeat is 1. For example, nodes with
            // Repeat 1, 1, 0 produce two entries whenever the pick is not a -1 node.
            XElement monsterNode = xlist[random.Next(0, xlist.Count)];

            if (monsterNode == null)
            {
                continue;
            }
            int repeat = monsterNode.GetAttributeInt("Repeat", -1);
            if (repeat == -1)
            {
                // Types 501 and 601, and monsters whose RobotID is not -1, are left out of the
                // list.
                if (monsterVO.MonsterType == 501 || monsterVO.MonsterType == 601)
                {
                    continue;
                }

                //专属BOSS是否隐藏在地图
                if (monsterVO.RobotID != -1)
                {
                    continue;
                }

                string tag = StringUtil.substitute("{0},{1},{2},{3},{4}",
                    XmlManager.GetXElementAttributeInt(monsterNode, "Code"),
                    XmlManager.GetXElementAttributeInt(monsterNode, "X"),
                    XmlManager.GetXElementAttributeInt(monsterNode, "Y"),
                    GSpriteTypes.Monster,
                    monsterVO.MapCode
                );
                AddMonster2List(monsterVO, tag);
            }
            else
            {
                for (int i = 0; i < xlist.Count; i++)
                {
                    if (xlist[i] != null)
                    {
                        int repeat1 = xlist[i].GetAttributeInt("Repeat", -1);
                        var monsterNode1 = xlist[i];

                        if (repeat1 == 1)
                        {
                            if (monsterVO.MonsterType == 501 || monsterVO.MonsterType == 601)
                            {
                                continue;
                            }
                            //专属BOSS是否隐藏在地图
                            if (monsterVO.RobotID != -1)
                            {
                                continue;
                            }
                            string tag = StringUtil.substitute("{0},{1},{2},{3},{4}",
                            XmlManager.GetXElementAttributeInt(monsterNode1, "Code"),
                            XmlManager.GetXElementAttributeInt(monsterNode1, "X"),
                            XmlManager.GetXElementAttributeInt(monsterNode1, "Y"),
                            GSpriteTypes.Monster,
                            monsterVO.MapCode);
                            AddMonster2List(monsterVO, tag);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pairs each comma-separated id group in the first config row's monsterIds with the "x,y"
    /// string at the same index in monsterPoss. A monster name already listed is skipped, so only
    /// its first position is used.
    /// </summary>
    private void RefreshJngYanMonster()
    {
        List<MonsterVO> list = new List<MonsterVO>();

        JinYanFuBenVO vo = ConfigVO<JinYanFuBenVO>.Instance.GetDataList()[0];

        string[] arr = vo.monsterIds;
        List<string> monsterNameList = new List<string>();
        for (int i = 0; i < arr.Length; i++)
        {
            string[] ids = arr[i].Split(',');
            foreach (string s in ids)
            {
                int id = int.Parse(s);
                
                MonsterVO monsterVO = ConfigVO<MonsterVO>.Instance.GetData(id);
                string[] poss = vo.monsterPoss[i].Split(',');
                string tag = StringUtil.substitute("{0},{1},{2},{3},{4}", monsterVO.ID, int.Parse(poss[0]), int.Parse(poss[1]), GSpriteTypes.Monster, monsterVO.MapCode);

                if(!monsterNameList.Contains(monsterVO.SName))
                {
                    monsterNameList.Add(monsterVO.SName);
                    AddMonster2List(monsterVO, tag);
                }
            }
        }
    }
    /// <summary>
    /// Adds one entry per boss config, positioned from the first two values of PosI, and skips a
    /// MonsterVO that is already in the local list.
    /// </summary>
    private void RefreshBattleMonster()
    {
        ListView<MonsterVO> list = new ListView<MonsterVO>(); 

        ListView<BingHuoZLBossVO> configs = ConfigVO<BingHuoZLBossVO>.Instance.GetDataList();

        ListView<BingHuoZLBossVO>.Enumerator itr = configs.GetEnumerator();
        
        while (itr.MoveNext())
        {
            BingHuoZLBossVO config = itr.Current;
            MonsterVO monsterVO = ConfigVO<MonsterVO>.Instance.GetData(config.Code);
            string bpos = config.PosI;

            string[] poss = bpos.Split(',');
            string tag = StringUtil.substitute("{0},{1},{2},{3},{4}", monsterVO.ID, int.Parse(poss[0]), int.Parse(poss[1]), GSpriteTypes.Monster, monsterVO.MapCode);

            if (!list.Contains(monsterVO))
            {
                list.Add(monsterVO);
                AddMonster2List(monsterVO, tag);
            }
        }
    }

    /// <summary>
    /// Uses combined level = level + rebirth count × 100; for example, level 80 with 2 rebirths
    /// gives 280. It picks the first config whose range contains that value. A player below the
    /// first config's minimum takes the first config that the loop reaches.
    /// </summary>
    private void RefreshDemonMonster()
    {
        ListView<DemonVO> configs = ConfigVO<DemonVO>.Instance.GetDataList();
        int minLimit = configs[0].MinChangeLife * 100 + configs[0].MinLevel;
        int combinedLevel = Global.Data.roleData.Level + Global.Data.roleData.ChangeLifeCount * 100;
        ListView<DemonVO>.Enumerator itr = configs.GetEnumerator();
        DemonVO config = null;
        while (itr.MoveNext())
        {
            DemonVO data = itr.Current;

            int minLv = data.MinLevel;
            int maxLv = data.MaxLevel;

            int minChangeLife = data.MinChangeLife;
            int maxChangeLife = data.MaxChangeLife;

            int minNum = minLv + minChangeLife * 100;
            int maxNum = maxLv + maxChangeLife * 100;

            if ((combinedLevel >= minNum && combinedLevel <= maxNum) || combinedLevel < minLimit)
            {
                config = data;
                break;
            }
        }
        if (config != null)
        {
            string bIDs = config.MonsterID;
            string bpos = config.MonsterPos;

            Dictionary<int, List<string>> vo = new Dictionary<int, List<string>>();
            // MonsterPos groups, split on '|', line up with the MonsterID groups. Inside a group
            // each monster takes three numbers, and the first two are its x and y. For example,
            // ids "101,102" with "10,20,0,30,40,0" give 101 at "10,20" and 102 at "30,40".
            string[] pos = bpos.Split('|');
            string[] monsterIds = bIDs.Split('|');

            for (int i = 0; i < monsterIds.Length; i++)
            {

                string[] singleIds = monsterIds[i].Split(',');
                if (i > pos.Length - 1)
                {
                    continue;
                }

                string[] p = pos[i].Split(',');

                for (int j = 0; j < singleIds.Length; j++)
                {
                    string t = singleIds[j];
                    if (string.IsNullOrEmpty(t)) continue;
                    int id = int.Parse(t);
                    string offset = p[j * 3];
                    offset += "," + p[j * 3 + 1];

                    List<string> vv;
                    if (vo.TryGetValue(id, out vv))
                    {
                        vv.Add(offset);
                    }
                    else
                    {
                        vv = new List<string>();
                        vv.Add(offset);

                        if (!vo.ContainsKey(id))
                        {
                            vo.Add(id, vv);
                        }
                        else
                        {
                            vo[id] = vv;
                        }

                    }
                }
            }

            var itr1 = vo.GetEnumerator();
            while (itr1.MoveNext())
            {
                var p = itr1.Current;
                int key = p.Key;
                var list = vo[key];
                if (list.Count <= 0) continue;

                MonsterVO monsterVO = ConfigVO<MonsterVO>.Instance.GetData(key);

                // When a monster has several positions, one is picked at random for its single
                // list entry.
                string b = list[UnityEngine.Random.Range(0, list.Count)];
                if (string.IsNullOrEmpty(b)) continue;

                string[] ps = b.Split(',');

                string tag = StringUtil.substitute("{0},{1},{2},{3},{4}", monsterVO.ID, int.Parse(ps[0]), int.Parse(ps[1]), GSpriteTypes.Monster, monsterVO.MapCode);
                AddMonster2List(monsterVO, tag);
            }
        }
    }

    /// <summary>
    /// Reads the LangHunYaoSaiMonsters system parameter as "id,x,y" and adds that one monster. An
    /// empty parameter adds nothing.
    /// </summary>
    private void RefreshlangHunMonster()
    {
        List<MonsterVO> list = new List<MonsterVO>();
        string sysParam = ConfigSystemParam.GetSystemParamByName("LangHunYaoSaiMonsters");
        if (string.IsNullOrEmpty(sysParam)) return;
        string[] arr = sysParam.Split(',');

        MonsterVO monsterVO = ConfigVO<MonsterVO>.Instance.GetData(int.Parse(arr[0]));
        string tag = StringUtil.substitute("{0},{1},{2},{3},{4}", monsterVO.ID, int.Parse(arr[1]), int.Parse(arr[2]), GSpriteTypes.Monster, monsterVO.MapCode);

        AddMonster2List(monsterVO, tag);
    }

    /// <summary>
    /// Adds the boss named by the first config row at its configured position, tagged with the BOSS
    /// sprite type.
    /// </summary>
    private void RefreshAngelMonster()
    {
        List<MonsterVO> list = new List<MonsterVO>();

        AngelTempleVO vo = ConfigVO<AngelTempleVO>.Instance.GetDataList()[0];

        MonsterVO monsterVO = ConfigVO<MonsterVO>.Instance.GetData(vo.BossID);
        string tag = StringUtil.substitute("{0},{1},{2},{3},{4}", monsterVO.ID, vo.BossPosX, vo.BossPosY, GSpriteTypes.BOSS, monsterVO.MapCode);

        if (!list.Contains(monsterVO))
        {
            list.Add(monsterVO);
            AddMonster2List(monsterVO, tag);
        }
    }

    /// <summary>
    /// Lists the live battle monsters with camp-aware names, tagged with the BOSS sprite type.
    /// </summary>
    private void RefreshZhanMengZhanChangMonster()
    {
        if (FightTeamPKInfoLogic.allActiveMonsterData == null)
        {
            return;
        }

        List<KingOfBattleActiveMonster> info = FightTeamPKInfoLogic.allActiveMonsterData.listMonster;
        if (info == null)
        {
            return;
        }

        for (int i = 0, max = info.Count; i < max; i++)
        {
            MonsterVO monsterVO = ConfigVO<MonsterVO>.Instance.GetData(info[i].MonsterID);
            string tag = StringUtil.substitute("{0},{1},{2},{3},{4}", monsterVO.ID, info[i].X, info[i].Y, GSpriteTypes.BOSS, monsterVO.MapCode);

            AddMonster2ListZhanMengZhanChang(monsterVO, tag, info[i]);
        }
    }

    /// <summary>
    /// Lists the map's normal monsters first and then adds the boss for the player's level band.
    /// The band is chosen with the same combined-level rule as RefreshDemonMonster.
    /// </summary>
    private void RefreshBloodCastleMonster()
    {
        RefreshNormalMonster();
        ListView<BloodCastleInfoVO> list = ConfigVO<BloodCastleInfoVO>.Instance.GetDataList();

        ListView<BloodCastleInfoVO>.Enumerator itr = list.GetEnumerator();
        int level = Global.Data.roleData.Level + Global.Data.roleData.ChangeLifeCount * 100;
        BloodCastleInfoVO curInfo = null;

        int minLimit = list[0].MinChangeLife * 100 + list[0].MinLevel;

        while (itr.MoveNext())
        {
            BloodCastleInfoVO vo = itr.Current;
            int minLevel = vo.MinLevel;
            int maxLevel = vo.MaxLevel;

            int minChange = vo.MinChangeLife;
            int maxChange = vo.MaxChangeLife;

            int minVal = minLevel + minChange * 100;
            int maxVal = maxLevel + maxChange * 100;

            if ((level >= minVal && level <= maxVal) || level < minLimit)
            {
                curInfo = vo;
                break;
            }
        }
        if (curInfo != null)
        {
            MonsterVO monsterVO = ConfigVO<MonsterVO>.Instance.GetData(curInfo.BossID);
            if (monsterVO == null)
                return;

            string[] p = curInfo.BossPos.Split(',');

            string tag = StringUtil.substitute("{0},{1},{2},{3},{4}", monsterVO.ID, int.Parse(p[0]), int.Parse(p[1]), GSpriteTypes.BOSS, monsterVO.MapCode);
            AddMonster2List(monsterVO, tag);
        }
    }

    /// <summary>
    /// The keys are int values of the scene class, and ShowMonsterList compares them against the
    /// current map's scene class. Clearing first stops Add from meeting a key left from the
    /// previous Open.
    /// </summary>
    private void RegisterScene()
    {
        if (this.sceneAction == null)
        {
            this.sceneAction = new Dictionary<int, Action>();
        }
        this.sceneAction.Clear();
        this.sceneAction.Add(9, new Action(this.RefreshJngYanMonster));
        this.sceneAction.Add(7, new Action(this.RefreshBattleMonster));
        this.sceneAction.Add(6, new Action(this.RefreshDemonMonster));
        this.sceneAction.Add(34, new Action(this.RefreshlangHunMonster));
        this.sceneAction.Add(13, new Action(this.RefreshAngelMonster));
        this.sceneAction.Add(5, new Action(this.RefreshBloodCastleMonster));
        this.sceneAction.Add(44, new Action(this.RefreshZhanMengZhanChangMonster));
    }
    /// <summary>
    /// Sets the table to null, so ShowMonsterList uses the normal monster list until RegisterScene
    /// runs again.
    /// </summary>
    private void UnRegisterScene()
    {
        if (this.sceneAction != null)
        {
            this.sceneAction.Clear();
        }
        this.sceneAction = null;
    }
    #endregion

    /// <summary>
    /// Releases the blurred background from the back texture and clears it, so a repeated call does
    /// not release it twice.
    /// </summary>
    public void CloseBak()
    {
        if (m_back && m_back.mainTexture)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_back.mainTexture as RenderTexture);
            m_back.mainTexture = null;
        }
    }

    /// <summary>
    /// Fetches a blurred UI background only when the backdrop has none, then refreshes the cameras.
    /// </summary>
    public void AddHelpBak()
    {
        if (m_modal_bak != null && m_modal_bak.mainTexture == null)
        {
            m_modal_bak.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
            UIManage.GetInstance().RefreshCameras(false);
        }
    }

    /// <summary>
    /// Releases the help backdrop's blur texture and clears it, which lets the next AddHelpBak
    /// fetch a new one.
    /// </summary>
    public void CloseHelpBak()
    {
        if (m_modal_bak && m_modal_bak.mainTexture)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_modal_bak.mainTexture as RenderTexture);
            m_modal_bak.mainTexture = null;
        }
    }

    #region 宠物岛、黄金罚龙、黄金部队活动怪物跟踪
    /// <summary>
    /// 请求动态怪物位置信息
    /// </summary>
    void RequestDynamicMonsters()
    {
        // Only dynamic-monster maps send the request, and the role id goes out joined with the ":"
        // separator.
        bool isOpen = Global.isDynamicMonsterMap();
        
        if (!isOpen)
            return;
        
        string str = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_NOTIFY_COPY_MONSTER_POS, str);
    }
    /// <summary>
    /// Draws markers for the returned monster positions and adds a list entry for each monster that
    /// has a config. The given mapCode is put into each Tag.
    /// </summary>
    public void RefreshDynamicMonsterInfo(List<CopyMonsterPos> result, int mapCode)
    {
        if (result != null && result != null && result.Count > 0)
        {
            ShowDynamicMonstersOnMap(result);
            for (int i = 0; i < result.Count; i++)
            {
                MonsterVO monsterVO = ConfigVO<MonsterVO>.Instance.GetData(result[i].MonsterID);
                if (monsterVO == null)
                    continue;

                string tag = StringUtil.substitute("{0},{1},{2},{3},{4}", result[i].MonsterID, result[i].PosX, result[i].PosY, GSpriteTypes.Monster, mapCode);
                AddMonster2List(monsterVO, tag);
            }
        }
    }
    /// <summary>
    /// Draws live monster markers with the same rank sizes as the XML markers. Type 2000 uses the
    /// NPC icon and keeps its default size.
    /// </summary>
    void ShowDynamicMonstersOnMap(List<CopyMonsterPos> result)
    {
        if (result == null || result.Count <= 0)
            return;

        LeaderSprite player = Global.Data.GameScene.Leader;
        List<CopyMonsterPos>.Enumerator itr = result.GetEnumerator();

        MonsterVO monsterVO;
        while (itr.MoveNext())
        {
            monsterVO = ConfigVO<MonsterVO>.Instance.GetData(itr.Current.MonsterID);
            if (monsterVO == null)
                continue;

            int monsterType = monsterVO.MonsterType;
            if (monsterType == 501 || monsterType == 601)
            {
                continue;
            }

            MapPoint point = UnityEngine.Object.Instantiate<GameObject>(this.m_MapPoint).GetComponent<MapPoint>();
            point.gameObject.SetActive(true);
            if (monsterVO.MonsterType == 2000)
            {
                point.Img = "xiaobiao_NPC";
            }
            else if (monsterVO.Function.Contains("BOSS"))
            {
                point.Img = "xiaobiao_boss";
                point.sprite.width = 21;
                point.sprite.height = 21;
            }
            else if (monsterVO.Function.Contains(Localization.Get("STR_JINGYING4067")))
            {
                point.Img = "xiaobiao_jingying";
                point.sprite.width = 15;
                point.sprite.height = 15;
            }
            else
            {
                point.Img = "xiaobiao_xiaoguai";
                point.sprite.width = 8;
                point.sprite.height = 8;
            }
            point.sprite.MakePixelPerfect();
            point.Title = monsterVO.SName;
            point.name = point.Title;
            float x = (itr.Current.PosX  / 100f * this.ScalingX);
            float y = (itr.Current.PosY  / 100f * this.ScalingY);
            this.AddPoint(point.gameObject);
            float newX = x - (float)this.m_mapimage.Width / 2f;
            float newY = y - (float)this.m_mapimage.Height / 2f;
            point.transform.localPosition = new Vector3(newX, newY, -0.01f);
            this.monsterMapPointList.Add(point);
        }
    }
    #endregion

    #region 跨服玩法怪物跟踪
    /// <summary>
    /// 请求动态怪物位置信息
    /// </summary>
    void RequestKuaFuMonsters()
    {
        // Only cross-server maps send a request: a KFMap scene asks both activities for their live
        // monsters, and any other cross-server scene asks only one.
        bool isOpen = Global.isKuaFuMap();

        if (!isOpen)
            return;

        SceneUIClasses sceneClass = Global.GetMapSceneUIClass(-1);
        if (sceneClass == SceneUIClasses.KFMap)
        {
            HunDunActivityUILogic.RequestAliveMonsterList();
            HuanJinBuDuiActivityUILogic.RequestAliveMonsterList();
        }
        else
        {
            HuanJinBuDuiActivityUILogic.RequestAliveMonsterList();
        }
    }

    /// <summary>
    /// 检测幻金部队开没开活动
    /// </summary>
    /// <returns></returns>
    private bool IsHuanJinBuDuiOpen()
    {
        return IsHuanJinOpen(ActivityTeamType.HuangJinBuDui);
    }
    /// <summary>
    /// 检测暂时是否是环数园
    /// </summary>
    /// <returns></returns>
    private bool IsHuanShuYuanOpen()
    {
        return IsActivityOpen(ActivityTeamType.HunDunMoWang);
    }

    /// <summary>
    /// Takes the activity config whose HuoDongMap equals the current map, or the first config when
    /// none matches. Its OpenTime list and ReadyTime then decide isOpenTeam, and the result is
    /// false when there are no configs.
    /// </summary>
    bool IsHuanJinOpen(ActivityTeamType teamType)
    {
        List<KeyValuePair<int, int>> list = new List<KeyValuePair<int, int>>();
        ActivityAllVO result = null;
        ListView<ActivityAllVO> target = ActivityShowUIBaseLogic.GetVoData(teamType);
        if (target != null && target.Count > 0)
        {
            ListView<ActivityAllVO>.Enumerator itr = target.GetEnumerator();
            while (itr.MoveNext())
            {
                if (itr.Current.HuoDongMap == Global.Data.roleData.MapCode)
                {
                    result = itr.Current;
                    break;
                }
            }
            if (result == null)
            {
                result = target[0];
            }
            if (result != null)
            {
                list = UIHelper.ParserTimeListString(result.OpenTime);
            }
        }

        bool isOpenTeam = false;
        bool isOpenTimeLimit = false;
        if (result != null)
        {
            ActivityTipManager.GetActivityTimeStr(list, result.ReadyTime, out isOpenTeam, out isOpenTimeLimit);
        }
        return isOpenTeam;
    }
    /// <summary>
    /// Same as IsHuanJinOpen, but the config is chosen by the player's level range instead of the
    /// map.
    /// </summary>
    bool IsActivityOpen(ActivityTeamType teamType)
    {
        List<KeyValuePair<int, int>> list = new List<KeyValuePair<int, int>>();
        ActivityAllVO result = null;
        ListView<ActivityAllVO> target = ActivityShowUIBaseLogic.GetVoData(teamType);
        if (target != null && target.Count > 0)
        {
            ListView<ActivityAllVO>.Enumerator itr = target.GetEnumerator();
            while (itr.MoveNext())
            {
                int minLevel = itr.Current.MinLevel;
                int maxLevel = itr.Current.MaxLevel;
                int myLevel = Global.Data.roleData.Level;
                if (myLevel >= minLevel && myLevel <= maxLevel)
                {
                    result = itr.Current;
                    break;
                }
            }
            if (result == null)
            {
                result = target[0];
            }
            if (result != null)
            {
                list = UIHelper.ParserTimeListString(result.OpenTime);
            }
        }

        bool isOpenTeam = false;
        bool isOpenTimeLimit = false;
        if (result != null)
        {
            ActivityTipManager.GetActivityTimeStr(list, result.ReadyTime, out isOpenTeam, out isOpenTimeLimit);
        }
        return isOpenTeam;
    }

    /// <summary>
    /// Draws markers first and then lists only monsters on the current map whose state is 1. A
    /// state other than 0 or 1 therefore gets a marker but no list entry.
    /// </summary>
    public void RefreshKFMonsterInfo(KuaFuMonsterStateList result)
    {
        if (result != null && result.data != null && result.data.Count > 0)
        {
            ShowKFMonstersOnMap(result);
            for (int i = 0; i < result.data.Count; i++)
            {
                if (result.data[i].MapCode != Global.Data.roleData.MapCode)
                    continue;

                if (result.data[i].MonsterState == 1)
                {
                    MonsterVO monsterVO = ConfigVO<MonsterVO>.Instance.GetData(result.data[i].MonsterID);
                    if (monsterVO == null)
                        continue;

                    string tag = StringUtil.substitute("{0},{1},{2},{3},{4}", result.data[i].MonsterID, result.data[i].MonsterX, result.data[i].MonsterY, GSpriteTypes.Monster, result.data[i].MapCode);
                    AddMonster2List(monsterVO, tag);
                }
            }
        }
    }

    /// <summary>
    /// Skips entries whose state is 0, entries on other maps, monsters without a config, and types
    /// 501 and 601. Each remaining monster gets a rank-sized marker centred on the unscaled image
    /// size.
    /// </summary>
    void ShowKFMonstersOnMap(KuaFuMonsterStateList result)
    {
        if (result == null || result.data == null || result.data.Count <= 0)
            return;

        List<KuaFuMonsterState>.Enumerator itr = result.data.GetEnumerator();
        while (itr.MoveNext())
        {
            if (itr.Current.MonsterState == 0)
                continue;

            if (itr.Current.MapCode != Global.Data.roleData.MapCode)
                continue;

            MonsterVO monsterVO = ConfigVO<MonsterVO>.Instance.GetData(itr.Current.MonsterID);
            if (monsterVO == null)
                continue;

            int monsterType = monsterVO.MonsterType;
            if (monsterType == 501 || monsterType == 601)
            {
                continue;
            }

            MapPoint point = UnityEngine.Object.Instantiate<GameObject>(this.m_MapPoint).GetComponent<MapPoint>();
            point.gameObject.SetActive(true);

            if (monsterVO.Function.Contains("BOSS"))
            {
                point.Img = "xiaobiao_boss";
                point.sprite.width = 21;
                point.sprite.height = 21;
            }
            else if (monsterVO.Function.Contains(Localization.Get("STR_JINGYING4067")))
            {
                point.Img = "xiaobiao_jingying";
                point.sprite.width = 15;
                point.sprite.height = 15;
            }
            else
            {
                point.Img = "xiaobiao_xiaoguai";
                point.sprite.width = 8;
                point.sprite.height = 8;
            }
            point.sprite.MakePixelPerfect();
            point.Title = monsterVO.SName;
            point.name = point.Title;
            float x = (itr.Current.MonsterX / 100f * this.ScalingX);
            float y = (itr.Current.MonsterY / 100f * this.ScalingY);
            this.AddPoint(point.gameObject);
            float newX = x - (float)this.m_mapimage.Width / 2f;
            float newY = y - (float)this.m_mapimage.Height / 2f;
            point.transform.localPosition = new Vector3(newX, newY, -0.01f);
            this.monsterMapPointList.Add(point);
        }
    }
    #endregion
}
