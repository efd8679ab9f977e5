/*
 * Drives a full-screen world map window that sends the player to another map. Open loads the
 * layout. InitializeComponent resolves named child objects, wires each region button to its map
 * code and shows the player's head icon. OnUILoadFinish adjusts the shared side panels and calls
 * RolePlace, which puts the position marker under the button of the map the player is on. A button
 * click runs scene, level and team checks, then TransToMap runs cost, same-map and PK checks
 * before it asks the game to travel and closes the window. The class also keeps dynamic monster
 * map points keyed by id. It adds them, prunes the ones far from the player and returns removed
 * ones to the MapPoint pool, and Close resets the window state and clears the shared MapPoint
 * cache.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using Server.Data;
using System;
using System.Collections.Generic;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.Common;

public class WorldNavigationUILogic : SelroRel
{
    /// <summary>
    /// Child object names used to look up widgets in the loaded layout; each name must match a node
    /// in that layout, or the lookup finds nothing.
    /// </summary>
    private const string closeBtn = "closeBtn";
    private const string question = "question";
    private const string chkNpc = "chkNpc";
    private const string chkMonster = "chkMonster";
    private const string chkTel = "chkTel";
    private const string n_MineIcon = "MineIcon";
    private const string regionTitle = "regionTitle";
    private const string worldTitle = "worldTitle";
    private const string left = "left";
    private const string right = "right";
    private const string modal_bak = "modal_bak";
    private const string regionBtn = "regionBtn";
    private const string worldBtn = "worldBtn";
    private const string safeText = "safeText";
    private const string normalText = "normalText";
    private const string fightText = "fightText";
    private const string pkText = "pkText";
    private const string regionname = "regionname";
    private const string region = "region";
    private const string world = "world";
    private const string MapPoint1 = "MapPoint";
    private const string playerArrow = "playerArrow";
    private const string linePoint = "linePoint";
    private const string lineContainer = "lineContainer";
    private const string MapListItem = "MapListItem";
    private const string PosTip = "PosTip";
    private const string Kanlute = "Kanlute";
    private const string NaErsi = "NaErsi";
    private const string Bingfenggu = "Bingfenggu";
    private const string Tiankongzhicheng = "Tiankongzhicheng";
    private const string Yongzhedalu = "Yongzhedalu";
    private const string Diniute = "Diniute";
    private const string Siwangzhaoze = "Siwangzhaoze";
    private const string Xianzonglin = "Xianzonglin";
    private const string Yetelandisi = "Yetelandisi";
    private const string Miseniya = "Miseniya";
    private const string Debantairi = "Debantairi";
    private const string MapMode = "MapMode";
    private const string Youansenlin = "Youansenlin";
    private const string GoodsListbox = "GoodsListbox";
    private const string mapimage = "mapimage";
    private const string bingshuanzhicheng = "bingshuanzhicheng";
    private const string KaLunTe = "KaLunTe";
    private const string AnNingChi = "AnNingChi";
    private TMButton m_closeBtn;
    private TMButton m_question;
    private UISprite m_chkNpc;
    private UISprite m_chkMonster;
    private UISprite m_chkTel;
    private UISprite m_MineIcon;
    private UISprite m_regionTitle;
    private UISprite m_worldTitle;
    private UISprite m_left;
    private UISprite m_right;
    private UISprite m_modal_bak;
    private UISprite m_regionBtn;
    private UISprite m_worldBtn;
    private UILabel m_safeText;
    private UILabel m_normalText;
    private UILabel m_fightText;
    private UILabel m_pkText;
    private UILabel m_regionname;
    private GameObject m_world;
    private GameObject m_MapPoint;
    private GameObject m_playerArrow;
    private GameObject m_linePoint;
    private GameObject m_lineContainer;
    private GameObject m_MapListItem;
    private GameObject m_PosTip;
    /// <summary>
    /// Region button objects; InitializeComponent resolves them, InitUIEvent gives each one its map
    /// code, and RolePlace uses them as parents for the position marker.
    /// </summary>
    private GameObject m_Kanlute;
    private GameObject m_NaErsi;
    private GameObject m_Bingfenggu;
    private GameObject m_Tiankongzhicheng;
    private GameObject m_Yongzhedalu;
    private GameObject m_Diniute;
    private GameObject m_Siwangzhaoze;
    private GameObject m_Xianzonglin;
    private GameObject m_Yetelandisi;
    private GameObject m_Miseniya;
    private GameObject m_Debantairi;
    private GameObject m_bingshuanzhicheng;
    private GameObject m_KaLunTe;
    private GameObject m_AnNingChi;
    private GameObject m_Youansenlin;
    /// <summary>
    /// This region object is looked up by a literal name, because no name constant above exists for
    /// it.
    /// </summary>
    private GameObject m_SiWangShaMo;
    private UIGrid m_GoodsListbox;
    private ShowNetImage m_mapimage;
    private GameObject preMapPoint;
    List<MapPoint> radarMapPointList = new List<MapPoint>();
    int MaxCachePonitNum = 50;
    Vector2 lastWorldPos = Vector2.zero;
    Vector3 BeginNpc = new Vector3();
    Vector3 BeginMoster = new Vector3();
    Vector3 BeginTele = new Vector3();
    List<MapPoint> npcMapPointList = new List<MapPoint>();
    List<MapPoint> telMapPointList = new List<MapPoint>();
    List<MapPoint> monsterMapPointList = new List<MapPoint>();
    /// <summary>
    /// Dynamic monster points keyed by monster id. AddSprite adds to it, RemoveSprite and
    /// RemoveSpritesForLongDistance take from it, and removed non-null points are returned to the
    /// MapPoint pool.
    /// </summary>
    DictionaryView<int, MapPoint> monsterDynamicMapPointList = new DictionaryView<int, MapPoint>();
    MapPoint playerPoint;
    Transform playerTransform;
    bool isLoadRegionFinish = false;
    bool isLoadWorldFinish = false;
    /// <summary>
    /// Largest allowed distance, in map-local units, between the player point and a dynamic point
    /// before RemoveSpritesForLongDistance removes the point.
    /// </summary>
    public static readonly float SpriteDistanceTreshold = 40F;
    
    private float _ScalingX;
    
    private float _scalingY;
    
    private float _ScreenScaleX;
    
    private float _ScreenScaleY;
    
    /// <summary>
    /// Worked out on first read as screen width divided by 960 and then cached; for example, 1920
    /// pixels gives 2. A stored value of zero or below is worked out again, and the setter can
    /// override it.
    /// </summary>
    public float ScreenScaleX
    {
        get
        {
            if ((_ScreenScaleX <= 0f))
            {
                _ScreenScaleX = (((float)(Screen.width)) 
                            / 960f);
            }
            return _ScreenScaleX;
        }
        set
        {
            _ScreenScaleX = value;
        }
    }
    
    /// <summary>
    /// Same lazy rule for height against 540; for example, 1080 pixels gives 2.
    /// </summary>
    public float ScreenScaleY
    {
        get
        {
            if ((_ScreenScaleY <= 0f))
            {
                _ScreenScaleY = (((float)(Screen.height)) 
                            / 540f);
            }
            return _ScreenScaleY;
        }
        set
        {
            _ScreenScaleY = value;
        }
    }
    
    private GameObject m_ChkNpcArrow;
    
    private GameObject m_ChkTelArrow;
    
    private GameObject m_ChkMonsterArrow;
    
    private GameObject NPCObj;
    
    private GameObject TeleObj;
    
    private GameObject MosterObj;
    
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_WorldNavigation;
    }
    
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }
    
    /// <summary>
    /// Puts the left panel 50 above this window's depth and switches the top panel into its special
    /// top mode, but only when each panel exists and is open. It then places the position marker,
    /// which needs m_PosTip and the region objects resolved in InitializeComponent.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        PublicNewLeftUILogic _PublicNewLeftUILogic = GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic;
        if (((_PublicNewLeftUILogic != null) 
                    && _PublicNewLeftUILogic.isOpen()))
        {
            _PublicNewLeftUILogic.WindowDepth = (WindowDepth + 50);
        }
        PublicTopUILogic _PublicTopUILogic = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
        if (((_PublicTopUILogic != null) 
                    && _PublicTopUILogic.isOpen()))
        {
            _PublicTopUILogic.ShowSpecialTop(true);
        }
        this.InitWorldMap();
    }
    
    /// <summary>
    /// Shows the player's head icon on the MineIcon sprite, using the original occupation derived
    /// from the current one together with the role's account and icon URL.
    /// </summary>
    private void ShowPosTipModel()
    {
        this.SetHeadIconTex(this.m_MineIcon.gameObject, Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation), Global.Data.roleData.openid, Global.Data.roleData.headIconURL, 80, 80, 5, true, true, true);
    }
    
    public override void Open()
    {
        // Closing first means repeated Open calls start from a clean window.
        if (isOpen())
        {
            Close();
        }
        m_bIsFullScreenUI = true;
        base.Open();
        LoadUIByPath(UIConst.UI_WORLDNAVIGATION_PATH);
        OpenForm();
    }
    
    /// <summary>
    /// On a failed load the window closes without resolving any widget. On success it activates the
    /// world object before wiring the button events and showing the head icon.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        m_regionTitle = GetSprite(regionTitle);
        m_worldTitle = GetSprite(worldTitle);
        m_modal_bak = GetSprite(modal_bak);
        m_MineIcon = GetSprite(n_MineIcon);
        m_world = GetGameObject(world);
        m_MapPoint = GetGameObject(MapPoint1);
        m_linePoint = GetGameObject(linePoint);
        m_MapListItem = GetGameObject(MapListItem);
        m_PosTip = GetGameObject(PosTip);
        m_Kanlute = GetGameObject(Kanlute);
        m_NaErsi = GetGameObject(NaErsi);
        m_Bingfenggu = GetGameObject(Bingfenggu);
        m_Tiankongzhicheng = GetGameObject(Tiankongzhicheng);
        m_Yongzhedalu = GetGameObject(Yongzhedalu);
        m_Diniute = GetGameObject(Diniute);
        m_Siwangzhaoze = GetGameObject(Siwangzhaoze);
        m_Xianzonglin = GetGameObject(Xianzonglin);
        m_Yetelandisi = GetGameObject(Yetelandisi);
        m_Miseniya = GetGameObject(Miseniya);
        m_Debantairi = GetGameObject(Debantairi);
        m_Youansenlin = GetGameObject(Youansenlin);
        m_SiWangShaMo = GetGameObject("SiWangShaMo");
        m_bingshuanzhicheng = GetGameObject(bingshuanzhicheng);
        m_KaLunTe = GetGameObject(KaLunTe);
        m_AnNingChi = GetGameObject(AnNingChi);
        this.m_world.SetActive(true);
        this.InitUIEvent();
        ShowPosTipModel();
    }
    
    private void InitWorldMap()
    {
        this.RolePlace();
    }
    
    /// <summary>
    /// Sets up one region button for the given map code. The button must have children named
    /// MapLevel, mapName and Sprite, and the map code needs a SettingMapVO entry, because its Level
    /// is read directly. Missing buttons are skipped.
    /// </summary>
    private void SetMapBtnEnable(GameObject btn, int mapCode)
    {
        if ((btn == null))
        {
            return;
        }
        UILabel lblMapLevel = btn.transform.Find("MapLevel").
            GetComponent<UILabel>();
        int level = ConfigVO<SettingMapVO>.Instance.GetData(mapCode).Level;
        
        lblMapLevel.text = string.Format("[{0}]", Global.SetLevel(level, true, true));
        // 如果地图等级 > 当前等级 , 设置传送按钮为不可用状态
        if ((Global.Data.roleData.Level < level))
        {
            btn.transform.Find("mapName").GetComponent<UILabel>().color = TMUITool.HexToColorEx(0xffffff);
            lblMapLevel.color = TMUITool.HexToColorEx(0xf94f4f);
            UISprite mapPoint = btn.transform.Find("Sprite").GetComponent<UISprite>();
            if ((mapPoint != null))
            {
                mapPoint.color = Color.red;
            }
        }
        else
        {
            lblMapLevel.color = TMUITool.HexToColorEx(0xf5f0e2);
            UISprite mapPoint = btn.transform.Find("Sprite").GetComponent<UISprite>();
            if ((mapPoint != null))
            {
                mapPoint.color = Color.white;
            }
        }
        // Assigning onClick replaces any earlier handler on the button. A click is refused unless
        // the current map is a KuaFu map or its scene class is NULL or ZhanMengLingDi. Next the
        // role level must reach the map level. In a KuaFuServerTeam team, travel waits for
        // confirmation in a message box.
        UIEventListener.Get(btn.gameObject).onClick = delegate(GameObject obj)
        {
            SceneUIClasses mapClass = Global.GetMapSceneUIClass(-1);
            if (!Global.isKuaFuMap(-1,false) 
                        && ((mapClass != SceneUIClasses.NULL) 
                        && (mapClass != SceneUIClasses.ZhanMengLingDi)))
            {
                Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGWUFA6965"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            }
            else
            {
                if ((Global.Data.roleData.Level < level))
                {
                    Super.HintMainText(Localization.Get("STR_JIAOSEJIBIEBUGOU4284"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                else
                {
                    if ((TeamUIManager.teamServerType == TeamUIManager.TeamServerType.KuaFuServerTeam))
                    {
                        TMUITool.MessageBox(Localization.Get("STR_TUICHUDUIWUFANHUI6968"), delegate(GameObject e)
                        {
                            this.TransToMap(mapCode);
                        }, null, string.Empty, string.Empty, true);
                    }
                    else
                    {
                        this.TransToMap(mapCode);
                    }
                }
            }
        };
    }
    
    /// <summary>
    /// Sets an absolute rotation of z degrees around the Z axis, replacing the arrow's current
    /// rotation instead of adding to it.
    /// </summary>
    private void ReverseArrow(GameObject arrow, int z)
    {
        arrow.transform.localRotation = Quaternion.Euler(0f, 0f, z);
    }
    
    /// <summary>
    /// Puts the position marker under the region button that matches the role's current map code. A
    /// code with no matching button hides the marker and leaves it under its current parent.
    /// </summary>
    public void RolePlace()
    {
        //当前角色的地图ID
        
        string[] mapPosArray = ConfigSystemParam.GetSystemParamByName("3DMap", true).
            Split(new char[]{'|'});
        int mapCode = -1;
        mapCode = Global.Data.roleData.MapCode;
        AdendaModalHelper amh = m_PosTip.GetComponent<AdendaModalHelper>();
        bool isRuledMap = true;
        switch (mapCode)
        {
            case 100:
                amh.transform.parent = m_Kanlute.transform;
                break;
            case 30:
                amh.transform.parent = m_Bingfenggu.transform;
                break;
            case 90:
                amh.transform.parent = m_Tiankongzhicheng.transform;
                break;
            case 10:
                amh.transform.parent = m_Yongzhedalu.transform;
                break;
            case 40:
                amh.transform.parent = m_Diniute.transform;
                break;
            case 80:
                amh.transform.parent = m_Siwangzhaoze.transform;
                break;
            case 110:
                amh.transform.parent = m_SiWangShaMo.transform;
                break;
            case 20:
                amh.transform.parent = m_Xianzonglin.transform;
                break;
            case 50:
                amh.transform.parent = m_Yetelandisi.transform;
                break;
            case 200:
                amh.transform.parent = m_Debantairi.transform;
                break;
            case 60:
                amh.transform.parent = m_Miseniya.transform;
                break;
            case 70:
                amh.transform.parent = m_Youansenlin.transform;
                break;
            case 120:
                amh.transform.parent = m_bingshuanzhicheng.transform;
                break;
            case 160:
                amh.transform.parent = m_KaLunTe.transform;
                break;
            case 130:
                amh.transform.parent = m_AnNingChi.transform;
                break;
            case 220:
                amh.transform.parent = m_NaErsi.transform;
                break;
            default:
                isRuledMap = false;
                amh.SetModelActive(false);
                amh.gameObject.SetActive(false);
                
                break;
        }
        // The offset is set after the parent changes, so it is measured from the new region
        // button.
        amh.transform.localPosition = new Vector3(15, 37, -500);
        // A map code of -1 hides the marker when it has a model. A matched map shows the marker
        // and its model and also activates the model's first child. An unmatched code was already
        // hidden in the switch.
        if (mapCode == -1)
        {
            if (amh.medalModal != null)
            {
                amh.SetModelActive(false);
                amh.gameObject.SetActive(false);
            }
            
        }
        else if(amh.medalModal != null)
        {
            if (isRuledMap == true)
            {
                if (amh.medalModal != null)
                {
                    amh.SetModelActive(true);
                    amh.gameObject.SetActive(true);
                    if(amh.medalModal.transform.childCount > 0)
                    {
                        Transform currentPlace = amh.medalModal.transform.GetChild(0);
                        if(null != currentPlace)
                        {
                            currentPlace.gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Each region button is paired with the map code it travels to; RolePlace uses the same codes
    /// to find the current map's button.
    /// </summary>
    private void InitUIEvent()
    {
        this.SetMapBtnEnable(this.m_Kanlute, 100);
        this.SetMapBtnEnable(this.m_Bingfenggu, 30);
        this.SetMapBtnEnable(this.m_Tiankongzhicheng, 90);
        this.SetMapBtnEnable(this.m_Yongzhedalu, 10);
        this.SetMapBtnEnable(this.m_Diniute, 40);
        this.SetMapBtnEnable(this.m_Siwangzhaoze, 80);
        this.SetMapBtnEnable(this.m_Yetelandisi, 50);
        this.SetMapBtnEnable(this.m_Xianzonglin, 20);
        this.SetMapBtnEnable(this.m_Miseniya, 60);
        this.SetMapBtnEnable(this.m_Debantairi, 200);
        this.SetMapBtnEnable(this.m_Youansenlin, 70);
        this.SetMapBtnEnable(this.m_SiWangShaMo, 110);
        this.SetMapBtnEnable(this.m_bingshuanzhicheng, 120);
        this.SetMapBtnEnable(this.m_KaLunTe, 160);
        this.SetMapBtnEnable(this.m_AnNingChi, 130);
        this.SetMapBtnEnable(this.m_NaErsi, 220);
    }
    
    /// <summary>
    /// Checks run in order, and the first failure shows a hint and stops. While CloseLianZhanGuWu
    /// is set, only map codes 10, 11, 20 and 21 are allowed. A leader doing the ChuanGong action is
    /// refused. The cost is the map's ShiJieChuanSong, or 2000 when the map has no config. For
    /// example, with no config, 1500 Money1 and a VIP level below the VIPChuanSong parameter, the
    /// player sees the not-enough-gold hint. Convert.ToInt32 throws if that parameter is not
    /// numeric.
    /// </summary>
    private void TransToMap(int mapCode)
    {
        if(Global.CloseLianZhanGuWu)
        {
            if(mapCode != 10
               &&(mapCode != 11)
               &&(mapCode != 20)
               &&(mapCode != 21))
            {
                Super.HintMainText(Localization.Get("STR_DITUSHANGWEIKAIFANG2250"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return;    
            }
        }
        
        if ((PlayZone.GetInstance().scene.Leader.Action == GActions.ChuanGong))
        {
            Super.HintMainText(Localization.Get("STR_ZHENGZAILINGHUNCHUANDAO2251"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        SettingMapVO smVO = ConfigVO<SettingMapVO>.Instance.GetData(mapCode);
        int jinbi = 2000;
        if ((smVO != null))
        {
            jinbi = smVO.ShiJieChuanSong;
        }
        string vipChuanSongLevel = ConfigSystemParam.GetSystemParamByName("VIPChuanSong", true);
        bool isVipLevel = (VipManager.GetVIPLeve() >= Convert.ToInt32(vipChuanSongLevel));
        if (!isVipLevel && (jinbi > Global.Data.roleData.Money1))
        {
            Super.HintMainText(Localization.Get("STR_JINBIBUZUWUFA2249"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
        else if (PlayZone.OnPreChangeMap(mapCode, 0))
        {
            return;
        }
        else if ((Global.Data.roleData.MapCode == mapCode))
        {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_MA_SAME_MAP"), 0, MainHintLogic.HintIconType.Goods,-1,-1);
        }
        else
        {
            // A name colour index of 2 or more counts as red-named, and then UIHelper.CanTransMap
            // must allow the target map.
            bool isRedPK = (Global.GetNameColorIndexByPKPoints(Global.Data.roleData.PKPoint) >= 2);
            if ((isRedPK && !UIHelper.CanTransMap(mapCode)))
            {
                Super.HintMainText(Localization.Get("STR_DANGQIANHONGMINGWUFA2252"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return;
            }
            else
            {
                // Travel is requested only after auto follow-fight stops and the help system
                // receives the click. This window then closes, and so does the top panel if it is
                // open.
                Global.Data.GameScene.StopAutoFollowFight();
                SystemHelpMgr.OnAction(UIObjIDs.WorldMapTrans, HelpStateEvents.Clicked, mapCode);
                GameInstance.Game.SpriteGotToMap(mapCode);
                Close();
                PublicTopUILogic _PublicTopUILogic = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
                if (((_PublicTopUILogic != null) 
                            && _PublicTopUILogic.isOpen()))
                {
                    _PublicTopUILogic.ClosePublic();
                }
                return;
            }
        }
    }
    
    /// <summary>
    /// Clears the cached arrows, start positions, scaling values and static point lists, and clears
    /// the shared MapPoint caching before the base close. Because the scale-back values are reset,
    /// a reopened window starts without them.
    /// </summary>
    public override void Close()
    {
        isLoadRegionFinish = false;
        isLoadWorldFinish = false;
        m_ChkNpcArrow = null;
        m_ChkTelArrow = null;
        m_ChkMonsterArrow = null;
        BeginNpc = Vector3.zero;
        BeginMoster = Vector3.zero;
        BeginTele = Vector3.zero;
        NPCObj = null;
        TeleObj = null;
        MosterObj = null;
        _ScalingX = 0f;
        _scalingY = 0f;
        monsterMapPointList.Clear();
        telMapPointList.Clear();
        npcMapPointList.Clear();
        MapPoint.ClearAllCachingMapPoint();
        base.Close();
    }
    
    public override void Update(float deltaTime)
    {
    }
    
    /// <summary>
    /// Returns null when no dynamic point is stored under the id.
    /// </summary>
    public MapPoint FindSprite(int id)
    {
        MapPoint ret = null;
        monsterDynamicMapPointList.TryGetValue(id, out ret);
        return ret;
    }
    
    /// <summary>
    /// A repeated id is ignored, so the first object added for an id stays. The object is
    /// reparented under the map image and given zero local position, identity rotation and unit
    /// scale. Any UIPanel on it is destroyed, and its MapPoint component is stored; if it has none,
    /// null is stored, and the pruning pass later removes that entry.
    /// </summary>
    public void AddSprite(int id, GameObject pointObj)
    {
        if (monsterDynamicMapPointList.ContainsKey(id))
        {
            return;
        }
        var trans = pointObj.transform;
        
        trans.parent = m_mapimage.transform;
        trans.localPosition = Vector3.zero;
        trans.rotation = Quaternion.identity;
        trans.localScale = new Vector3(1, 1, 1);
        var panel = pointObj.GetComponent<UIPanel>();
        if(panel != null)
        {
            GameObject.Destroy(panel);
        }
            
        monsterDynamicMapPointList.Add(id, trans.GetComponent<MapPoint>());
    }
    
    public Vector2 GetMapNetImageSize()
    {
        return new Vector2(m_mapimage.Width, m_mapimage.Height);
    }
    
    /// <summary>
    /// Does nothing until playerTransform is set. Removes entries whose MapPoint is gone, and
    /// entries whose Chebyshev distance from the player point is above the threshold. A point's
    /// position is its local position plus the map image offset. For example, a player at (100,50),
    /// a point at (60,20) and an image at (0,0) give max(40,30) = 40, so the point is kept; a
    /// player at (101,50) gives 41, so it is removed. Keys are collected first and removed after
    /// the loop, because changing the dictionary while enumerating it would break the enumerator.
    /// </summary>
    public void RemoveSpritesForLongDistance()
    {
        if (!playerTransform)
        {
            return ;
        }
        var itr = monsterDynamicMapPointList.GetEnumerator();
        List<int> removeList = null;
        Vector3 pPos = playerPoint.transform.localPosition;
        Vector3 mapNetImagePos = m_mapimage.transform.localPosition;
        while (itr.MoveNext())
        {
            var kv = itr.Current;
            MapPoint mapPoint = kv.Value;
            if (!mapPoint)
            {
                if (removeList == null)
                {
                    removeList = new List<int>();
                }
                removeList.Add(itr.Current.Key);
                continue;
            }

            float d = Mathf.Max(Mathf.Abs(pPos.x - (mapPoint.transform.localPosition.x + mapNetImagePos.x))
                , Mathf.Abs(pPos.y - (mapPoint.transform.localPosition.y + mapNetImagePos.y)));
            if (d <= SpriteDistanceTreshold)
            {
                continue;
            }

            if (removeList == null)
            {
                removeList = new List<int>();
            }
            removeList.Add(itr.Current.Key);
        }

        if (removeList != null)
        {
            for (int i = 0; i < removeList.Count; ++i)
            {
                var key = removeList[i];
                RemoveSprite(key);
            }
        }
    }
    
    /// <summary>
    /// An unknown id does nothing. A known id is removed even when its point is null, and a
    /// non-null point goes back to the MapPoint pool.
    /// </summary>
    public void RemoveSprite(int id)
    {
        MapPoint value;
        if (monsterDynamicMapPointList.TryGetValue(id, out value))
        {
            if (value != null)
            {
                MapPoint.PushGRadarMapPoint(value.gameObject);
            }
            
            monsterDynamicMapPointList.Remove(id);
        }
    }
    /// <summary>
    /// Static entry point that other code can call. It acts only when the world navigation window
    /// instance exists and is open.
    /// </summary>
    public static void RemoveDynamicMonster(int monsterId)
    {
        var ins = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_WorldNavigation) as WorldNavigationUILogic;
        if (ins == null || ins.isOpen() == false)
        {
            return;
        }
        ins.RemoveSprite(monsterId);
    }
}
