/*
 * Drives the full-screen window for setting gems into the role's worn equipment, in a ten-slot
 * character mode or a six-slot mount mode. After load, RefreshState and RefreshStaticInfo fill the
 * slots around a rotating drag panel and pick a selected item. RefreshSelectedIcon then draws that
 * item's six grooves from its '|'-separated Jewellist, where a value above 10 is a set gem's db id
 * and a value up to 10 is an empty groove's color. Clicking an empty groove opens the picker.
 * Picks wait in SelectedGemDatas until the insert button sends one request each, and the server
 * reply updates Jewellist and redraws.
 */
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

/// <summary>
/// Slot positions are 0–9 (mount mode uses 0–5) and index EquipItems, posAngel, curGoodsDir and
/// curGoodsBaoShiItems alike. Groove numbers are 1–6 and index the Icon/BaoShiIcon/TanHao objects,
/// EquipedGemData, CanEquipGemColorData and SelectedGemDatas. The click handlers and the network
/// reply share curSelectData and curSelectGemIndex. Each shown path that changes the selected slot
/// then calls RefreshRightItem and RefreshSelectedIcon.
/// </summary>
public class BaoShiEquipUILogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the answer to setting a gem (1535: result:equipDbId:groove:gemDbId:gemGoodsID, 0 done)
    /// puts the gem in the equipment's groove and among the role's gems in use, and the window shows it set.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GEMINSERTTOEQUIP, e =>
        {
            // The reply fields are read by index. The equipment is looked up among loaded goods by
            // its db id, so a reply for an item not found locally is handled like a failure.
            GoodsData equip = GoodsManager.GetGoodsDataByDbID(Global.SafeConvertToInt64(e.fields[1]));
            int groove = Global.SafeConvertToInt32(e.fields[2]);
            // A non-zero result or an unknown item still calls RefreshSelectedIcon, but without
            // the success flag. That redraws the grooves from the unchanged Jewellist and empties
            // SelectedGemDatas, so pending picks are dropped and the insert button and cost are
            // hidden.
            if (Global.SafeConvertToInt32(e.fields[0]) != 0 || equip == null)
            {
                RefreshSelectedIcon();
                return;
            }
            // Groove numbers are 1-based, so groove g replaces array entry g-1. Example: Jewellist
            // "1|3|2", groove 2 and gem db id 5001 give "1|5001|2". The empty color value 3 is
            // replaced by the id, which later code treats as set because it is above 10.
            string[] grooves = equip.Jewellist.Split('|');
            grooves[groove - 1] = e.fields[3];
            equip.Jewellist = string.Join("|", grooves);
            // The new gem goes into UsingGemGoodsList with count 1, marked in use.
            // RefreshSelectedIcon and RefreshBaoShiItem resolve a groove's db id only through this
            // list, so without this entry the groove would show neither the gem icon nor its
            // color.
            Global.Data.roleData.UsingGemGoodsList.Add(new GoodsData { Id = Global.SafeConvertToInt64(e.fields[3]), GoodsID = Global.SafeConvertToInt32(e.fields[4]), GCount = 1, Using = 1 });
            // Passing true and the groove restarts that groove's effect object. When ShowGradOk is
            // still true, it also shows the success hint once.
            RefreshSelectedIcon(true, groove);
        });
    }

    /// <summary>
    /// Background images for the mode button. RefreshState shows MOUNTBEIBAO while in character
    /// mode and RENWUBEIBAO while in mount mode, that is, the image of the mode the button switches
    /// to.
    /// </summary>
    private const string MOUNTBEIBAO = "NetImages/GameRes/MU2ImagesNew/NewMount/ZuoQiBeiBao.png";
    private const string RENWUBEIBAO = "NetImages/GameRes/MU2ImagesNew/NewMount/RenWuZhuangBei.png";
    /// <summary>
    /// "Icon" plus a groove number 1–6 names the same sprites that Icon1..Icon6 hold.
    /// RefreshSelectedIcon and OnSelectGem build the name from this prefix at run time.
    /// </summary>
    protected const string IconName = "Icon";
    protected const string Icon1 = "Icon1";
    protected const string Icon2 = "Icon2";
    protected const string Icon3 = "Icon3";
    protected const string Icon4 = "Icon4";
    protected const string Icon5 = "Icon5";
    protected const string Icon6 = "Icon6";
    protected const string ReduceCopperVal = "ReduceCopperVal";
    protected const string Right = "Right";
    protected const string BaoShiItem = "BaoShiItem";
    private const string Center = "Center";
    private const string Equip_0 = "Equip_0";
    private const string Equip_1 = "Equip_1";
    private const string Equip_2 = "Equip_2";
    private const string Equip_3 = "Equip_3";
    private const string Equip_4 = "Equip_4";
    private const string Equip_5 = "Equip_5";
    private const string Equip_6 = "Equip_6";
    private const string Equip_7 = "Equip_7";
    private const string Equip_8 = "Equip_8";
    private const string Equip_9 = "Equip_9";
    /// <summary>
    /// BaoShiIcon plus a groove number names the image shown over a groove for a set or previewed
    /// gem. Without a suffix, it names the icon inside each attribute row.
    /// </summary>
    private const string BaoShiIcon = "BaoShiIcon";
    private const string Equips = "Equips";
    private const string EquipBtn = "EquipBtn";
    private const string JiaChengBtn = "JiaChengBtn";
    private const string QiangHuaBtn = "QiangHuaBtn";
    private const string BtnRedPoint = "BtnRedPoint";
    private const string SelectGemUI = "SelectGemUI";
    protected const string EquipIcon = "EquipIcon";
    protected const string EquipIcon1 = "EquipIcon1";
    protected const string EquipIcon2 = "EquipIcon2";
    protected const string EquipIcon3 = "EquipIcon3";
    protected const string EquipIcon4 = "EquipIcon4";
    protected const string EquipIcon5 = "EquipIcon5";
    protected const string EquipIcon6 = "EquipIcon6";
    protected const string EquipName = "EquipName";
    protected const string PointVal = "PointVal";
    protected const string PointAddVal = "PointAddVal";
    protected const string ZhanLiTab = "ZhanLiTab";
    protected const string CancelBtn = "CancelBtn";
    protected const string XieZaiBtn = "XieZaiBtn";
    protected const string Title = "Title";
    protected const string XieXiaInfo = "XieXiaInfo";
    protected const string XieZaiReduceCopperVal = "XieZaiReduceCopperVal";
    protected const string XieZaiReduceIcon = "XieZaiReduceIcon";
    /// <summary>
    /// Background sprite names for the character slots, indexed by slot position in RefreshRight.
    /// The array needs ten entries to match EquipItems.
    /// </summary>
    private readonly string[] CharacterSpBack = new[]
    {
        "QiangHua_WuQi01", "QiangHua_DunPai01", "QiangHua_XiangLian01" 
        , "QiangHua_LiftJieZhi01", "QiangHua_RightJieZhi01", "QiangHua_TouKui01", "QiangHua_KuiJia01"
        , "QiangHua_HuWan02", "QiangHua_KuiZi02", "QiangHua_XieZi01"
    };

    /// <summary>
    /// Background sprite names for the mount slots. RefreshRight reads it only for positions 0–5,
    /// so it needs six entries.
    /// </summary>
    private readonly string[] MountSpBack = new[]
    {
        "ZuoQi_XiangQuan", "ZuoQi_PiBian"
        , "ZuoQi_MaAn", "ZuoQi_JiangSheng", "ZuoQi_MaZhang", "ZuoQi_JiaoDeng"
    };

    protected UISprite m_Icon1;
    protected UISprite m_Icon2;
    protected UISprite m_Icon3;
    protected UISprite m_Icon4;
    protected UISprite m_Icon5;
    protected UISprite m_Icon6;
    protected UILabel m_ReduceCopperVal;
    protected UILabel m_PointVal;
    protected UILabel m_PointAddVal;
    protected GameObject m_ShowZhanLiAndPointValue;
    private GameObject m_Center;
    private GameObject m_Equip_0;
    private GameObject m_Equip_1;
    private GameObject m_Equip_2;
    private GameObject m_Equip_3;
    private GameObject m_Equip_4;
    private GameObject m_Equip_5;
    private GameObject m_Equip_6;
    private GameObject m_Equip_7;
    private GameObject m_Equip_8;
    private GameObject m_Equip_9;
    protected GameObject m_BaoShiItem;
    private GameObject m_Right;

    /// <summary>
    /// The current mode, toggled by the equip button and set by SetParam. It decides which slot
    /// lookup, backgrounds, slot count and drag minimum angle are used.
    /// </summary>
    private BaoShiEquipType baoShiEquipType = BaoShiEquipType.CharacterEquip;
    /// <summary>
    /// Maps slot position to the equipped item in the current mode, with null where the slot is
    /// empty. RefreshStaticInfo clears it and adds all ten positions on every rebuild.
    /// </summary>
    private AldaRix.Common.DictionaryView<int, GoodsData> curGoodsDir = new DictionaryView<int, GoodsData>();
    /// <summary>
    /// Maps slot position to an instantiated copy of m_BaoShiItem under that slot. Each copy is
    /// created the first time its slot holds an item, then reused across refreshes and mode
    /// changes.
    /// </summary>
    private AldaRix.Common.DictionaryView<int, GameObject> curGoodsBaoShiItems = new DictionaryView<int, GameObject>();
    /// <summary>
    /// The selected slot position, -1 while none. ClearData resets it, and RefreshStaticInfo always
    /// ends with it at 0 or higher.
    /// </summary>
    private int curSelectPos = -1;
    private GameObject m_Equips;
    private TMButton m_QiangHuaBtn;

    private System.Collections.Generic.List<Transform> propertyList = new System.Collections.Generic.List<Transform>();
    /// <summary>
    /// Maps slot position to the drag panel's z rotation that brings that slot into focus.
    /// InitializeComponent fills it with 225 − 25 × position.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<int, int> posAngel = new System.Collections.Generic.Dictionary<int, int>();
 

    /// <summary>
    /// Maps equipment db id to the GoodsIcon created for it. This class only adds entries and never
    /// removes them.
    /// </summary>
    private AldaRix.Common.DictionaryView<long, GoodsIcon> rightEquipDir = new DictionaryView<long, GoodsIcon>();
    /// <summary>
    /// The slot requested through SetParam. RefreshStaticInfo consumes it once, then resets it to
    /// -1.
    /// </summary>
    private int _setDefaultPos = -1;
    /// <summary>
    /// The Time.time at which the post-load delay ends, or -1 when no delay is pending.
    /// </summary>
    private float beginAnimTime = -1;

    private GameObject m_SelectGemUI;
    protected UISprite m_EquipIcon1;
    protected UISprite m_EquipIcon2;
    protected UISprite m_EquipIcon3;
    protected UISprite m_EquipIcon4;
    protected UISprite m_EquipIcon5;
    protected UISprite m_EquipIcon6;
    protected UILabel m_EquipName;
    private TMButton m_EquipBtn;
    private TMButton m_JiaChengBtn;

    /// <summary>
    /// Slot objects indexed by position 0–9, filled in InitializeComponent in Equip_0..Equip_9
    /// order.
    /// </summary>
    private GameObject[] EquipItems;

    private VerticleDragPanel dragPanel;

    /// <summary>
    /// Maps groove number to the gem already set in the selected item. RefreshSelectedIcon rebuilds
    /// it from Jewellist and UsingGemGoodsList, and ShowAttribTxt lists these gems as current
    /// attributes.
    /// </summary>
    private AldaRix.Common.DictionaryView<int, GoodsData> EquipedGemData = new DictionaryView<int, GoodsData>();
    /// <summary>
    /// Maps groove number to the color value of an empty groove on the selected item. A click on a
    /// groove listed here opens the picker instead of removing a gem.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, int> CanEquipGemColorData =
        new System.Collections.Generic.Dictionary<int, int>();
    /// <summary>
    /// Maps groove number to a gem that has been picked but not yet sent. RefreshSelectedIcon
    /// empties it, so picks last only until the next redraw.
    /// </summary>
    private AldaRix.Common.DictionaryView<int, GoodsData> SelectedGemDatas = new DictionaryView<int, GoodsData>();
    /// <summary>
    /// Bag copies sorted for the picker, rebuilt each time the picker opens.
    /// </summary>
    private System.Collections.Generic.List<GoodsData> canSelectGems = new System.Collections.Generic.List<GoodsData>();
    /// <summary>
    /// Set by OnSelectGem from the picks' total gold. The insert button checks it before sending
    /// any request.
    /// </summary>
    private bool IsEnoughMoney = true;
    private GameObject m_BtnRedPoint;
    /// <summary>
    /// The item whose grooves are shown. It is null when the selected slot is empty.
    /// </summary>
    private GoodsData curSelectData;
    /// <summary>
    /// The points of the gem whose removal was last requested by clicking its icon.
    /// ShowRemoveGemPointHintMainTet shows this value and resets it.
    /// </summary>
    private int removeGemPoint = 0;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_EquipBaoShi;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// Marks the window full-screen. If it is already open, it is closed first so the layout below
    /// is loaded into a fresh window.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_BAOSHIEQUIP_PATH);              
        OpenForm();
    }

    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// Once Time.time passes beginAnimTime, which is set 0.15 s after a load or refresh, the timer
    /// is reset to -1. The condition also requires plaAnim to be false.
    /// </summary>
    public override void Update(float deltaTime)
    {
        if (Time.time >= beginAnimTime && beginAnimTime > 0f && !plaAnim)
        {
            beginAnimTime = -1;
            plaAnim = false;
        }
    }

    /// <summary>
    /// Runs with the layout load result and closes the window on failure. Otherwise it caches the
    /// widgets and hides JiaChengBtn and PointVal under IsForbidFun(359). It hides the mode button
    /// unless the mount equipment function is open and fills posAngel with 225 − 25 × position
    /// (slot 3 ↦ 150, slot 9 ↦ 0). The groove sprites call OnClickIcon with 1–6. The mode and tips
    /// buttons ignore clicks while the drag panel is not Ready. The insert button sends one
    /// CMDSPRGEMINSERTTOEQUIP per pick when IsEnoughMoney is true, otherwise it opens the gold
    /// guide.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            this.Close();
            return;
        }
        m_Right = GetGameObject(Right);
        m_Center = GetGameObject(Center);
        m_Equips = GetGameObject(Equips);
        m_Equip_0 = GetGameObject(Equip_0);
        m_Equip_1 = GetGameObject(Equip_1);
        m_Equip_2 = GetGameObject(Equip_2);
        m_Equip_3 = GetGameObject(Equip_3);
        m_Equip_4 = GetGameObject(Equip_4);
        m_Equip_5 = GetGameObject(Equip_5);
        m_Equip_6 = GetGameObject(Equip_6);
        m_Equip_7 = GetGameObject(Equip_7);
        m_Equip_8 = GetGameObject(Equip_8);
        m_Equip_9 = GetGameObject(Equip_9);
        dragPanel = m_Equips.GetComponent<VerticleDragPanel>();
        m_EquipBtn = GetTMButton(EquipBtn);
        m_JiaChengBtn = GetTMButton(JiaChengBtn);
        m_JiaChengBtn.gameObject.SetActive(!Global.IsForbidFun(359));
        m_BtnRedPoint = m_EquipBtn.transform.FindChild(BtnRedPoint).gameObject;
        m_BtnRedPoint.SetActive(false);

        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.MountEquip))
            m_EquipBtn.gameObject.SetActive(false);
        m_SelectGemUI = GetGameObject(SelectGemUI);
        m_SelectGemUI.SetActive(false);
        EquipItems = new GameObject[10];
        EquipItems[0] = m_Equip_0;
        EquipItems[1] = m_Equip_1;
        EquipItems[2] = m_Equip_2;
        EquipItems[3] = m_Equip_3;
        EquipItems[4] = m_Equip_4;
        EquipItems[5] = m_Equip_5;
        EquipItems[6] = m_Equip_6;
        EquipItems[7] = m_Equip_7;
        EquipItems[8] = m_Equip_8;
        EquipItems[9] = m_Equip_9;

        posAngel.Add(0, 225);
        posAngel.Add(1, 200);
        posAngel.Add(2, 175);
        posAngel.Add(3, 150);
        posAngel.Add(4, 125);
        posAngel.Add(5, 100);
        posAngel.Add(6, 75);
        posAngel.Add(7, 50);
        posAngel.Add(8, 25);
        posAngel.Add(9, 0);
        m_QiangHuaBtn = GetTMButton(QiangHuaBtn);
        m_ReduceCopperVal = GetLabel(ReduceCopperVal);
        m_PointVal = GetLabel(PointVal);
        m_PointAddVal = GetLabel(PointAddVal);
        m_ShowZhanLiAndPointValue = GetGameObject(ZhanLiTab);
        m_PointVal.gameObject.SetActive(!Global.IsForbidFun(359));
        m_Icon1 = GetSprite(Icon1);
        m_Icon2 = GetSprite(Icon2);
        m_Icon3 = GetSprite(Icon3);
        m_Icon4 = GetSprite(Icon4);
        m_Icon5 = GetSprite(Icon5);
        m_Icon6 = GetSprite(Icon6);
        m_Right = GetGameObject(Right);
        m_BaoShiItem = GetGameObject(BaoShiItem);

        UIEventListener.Get(m_Icon1.gameObject).onClick = go =>
        {
            TMTools.PlaySoundAudio(42);
            int index = 1;
            OnClickIcon(index);
        };
        UIEventListener.Get(m_Icon2.gameObject).onClick = go =>
        {
            TMTools.PlaySoundAudio(42);
            int index = 2;
            OnClickIcon(index);
        };
        UIEventListener.Get(m_Icon3.gameObject).onClick = go =>
        {
            TMTools.PlaySoundAudio(42);
            int index = 3;
            OnClickIcon(index);
        };
        UIEventListener.Get(m_Icon4.gameObject).onClick = go =>
        {
            TMTools.PlaySoundAudio(42);
            int index = 4;
            OnClickIcon(index);
        };
        UIEventListener.Get(m_Icon5.gameObject).onClick = go =>
        {
            TMTools.PlaySoundAudio(42);
            int index = 5;
            OnClickIcon(index);
        };
        UIEventListener.Get(m_Icon6.gameObject).onClick = go =>
        {
            TMTools.PlaySoundAudio(42);
            int index = 6;
            OnClickIcon(index);
        };

        m_EquipBtn.MouseLeftButtonUp = (sender) =>
        {
            if (dragPanel.panelState != VerticleDragPanel.PanelState.Ready)
                return;
            baoShiEquipType = baoShiEquipType == BaoShiEquipType.CharacterEquip ? BaoShiEquipType.MountEquip
                : BaoShiEquipType.CharacterEquip;
            RefreshState();
        };

        m_JiaChengBtn.MouseLeftButtonUp = (sender) =>
        {
            if (dragPanel.panelState != VerticleDragPanel.PanelState.Ready)
                return;

            GemStoneEffectTipsLogic.ShowGemStoneEffectTips(true, false);
        };

        m_QiangHuaBtn.MouseLeftButtonUp = (sender) =>
        {
            if (IsEnoughMoney) //判断金币够不够
            {
                ShowGradOk = true;
                foreach (var item in SelectedGemDatas)
                {
                    GameInstance.Game.CMDSPRGEMINSERTTOEQUIP(curSelectData.Id, item.Key, item.Value.Id);
                }
            }
            else
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
            }
        };
        m_EquipIcon1 = GetSprite(EquipIcon1, m_BaoShiItem);
        m_EquipIcon2 = GetSprite(EquipIcon2, m_BaoShiItem);
        m_EquipIcon3 = GetSprite(EquipIcon3, m_BaoShiItem);
        m_EquipIcon4 = GetSprite(EquipIcon4, m_BaoShiItem);
        m_EquipIcon5 = GetSprite(EquipIcon5, m_BaoShiItem);
        m_EquipIcon6 = GetSprite(EquipIcon6, m_BaoShiItem);
        m_EquipName = GetLabel(EquipName, m_BaoShiItem);
        m_GemItemTitle = GetLabel(GemItemTitle, m_SelectGemUI);
        m_IconItem = GetGameObject(IconItem, m_SelectGemUI);
        m_SelectScrollView = GetUIScrollView(SelectScrollView, m_SelectGemUI);
        m_Grid = GetGrid(Grid, m_SelectGemUI);

        GameObject go1 = GetGameObject("kuang", m_SelectGemUI);
        UIEventListener.Get(go1).onClick = (go) =>
        {
            ShowSelectGemUI(false);
        };
        m_QiangHuaBtn.gameObject.SetActive(false);
        m_ReduceCopperVal.transform.parent.gameObject.SetActive(false);
        InitXieZaiUI();
    }

    protected GameObject m_XieZaiUIPanel;
    protected TMButton m_CancelBtn;
    protected TMButton m_XieZaiBtn;
    protected UILabel m_Title;
    protected UILabel m_XieXiaInfo;
    protected UILabel m_XieZaiReduceCopperVal;
    protected GameObject m_XieZaiReduceIcon;
    protected GameObject m_XieZaiReduceItemIcon;
    /// <summary>
    /// Binds the removal panel and starts it hidden. The confirm handler inspects the first child
    /// of the cost-item holder. When that icon reports IsNeedEnough, the request is sent only if
    /// Money1 covers RemoveGemNeedGold. Otherwise, if the item's ZuanShiPrice is within UserMoney,
    /// a message box showing that price asks before sending. In every other case the item's guide
    /// window opens.
    /// </summary>
    private void InitXieZaiUI()
    {
        m_XieZaiUIPanel = GetGameObject("XieZaiUIPanel");
        m_CancelBtn = GetTMButton(CancelBtn, m_XieZaiUIPanel);
        m_XieZaiBtn = GetTMButton(XieZaiBtn, m_XieZaiUIPanel);
        m_Title = GetLabel(Title, m_XieZaiUIPanel);
        m_XieXiaInfo = GetLabel(XieXiaInfo, m_XieZaiUIPanel);
        m_XieZaiReduceCopperVal = GetLabel(XieZaiReduceCopperVal, m_XieZaiUIPanel);
        m_XieZaiReduceIcon = GetGameObject(XieZaiReduceIcon, m_XieZaiUIPanel);
        m_XieZaiReduceItemIcon = GetGameObject("XieZaiReduceItemIcon", m_XieZaiUIPanel);

        m_CancelBtn.MouseLeftButtonUp = (sender) =>
        {
            ShowXieZaiUI(null, false);
        };

        m_XieZaiBtn.MouseLeftButtonUp = (sender) =>
        {
            // With no cost icon under the holder nothing is sent, but the panel still closes
            // afterwards.
            if (m_XieZaiReduceItemIcon.transform.childCount > 0 && m_XieZaiReduceItemIcon.transform.GetChild(0).GetComponent<GoodsIcon>() != null)
            {
                if (m_XieZaiReduceItemIcon.transform.GetChild(0).GetComponent<GoodsIcon>().IsNeedEnough)
                {
                    if (Global.Data.roleData.Money1 >= this.RemoveGemNeedGold)
                    {
                        GameInstance.Game.CMDSPRGEMREMOVEFROMEQUIP(curSelectData.Id, curSelectGemIndex);
                    }
                    else
                    {
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
                    }
                }
                else
                {
                    GoodVO goodVo =
                        ConfigVO<GoodVO>.Instance.GetData(
                            m_XieZaiReduceItemIcon.transform.GetChild(0).GetComponent<GoodsIcon>().goodsData.GoodsID);
                    if (goodVo != null)
                    {
                        if (goodVo.ZuanShiPrice <= Global.Data.roleData.UserMoney)
                        {
                            TMUITool.MessageBox(
                                string.Format(Localization.Get("STR_XIAOHAODAOJUBUZU5429"), goodVo.ZuanShiPrice),
                                (go) =>
                                {
                                    GameInstance.Game.CMDSPRGEMREMOVEFROMEQUIP(curSelectData.Id, curSelectGemIndex);
                                });
                        }
                        else
                        {
                            Super.ShowGuideWindow(m_XieZaiReduceItemIcon.transform.GetChild(0).GetComponent<GoodsIcon>().GoodsId);
                        }
                    }
                    else
                    {
                        Super.ShowGuideWindow(m_XieZaiReduceItemIcon.transform.GetChild(0).GetComponent<GoodsIcon>().GoodsId);
                    }
                }
            }
            // Hiding the panel through ShowXieZaiUI also destroys the cost icon, so the next
            // opening starts with an empty holder.
            ShowXieZaiUI(null, false);
        };

        ShowXieZaiUI(null, false);
    }

    /// <summary>
    /// For a groove in CanEquipGemColorData (an empty groove), its color is stored to filter the
    /// picker and the picker opens. For a groove in EquipedGemData (a set gem), a removal request
    /// goes out at once. A groove in neither map only has its index stored.
    /// </summary>
    private void OnClickIcon(int index)
    {
        curSelectGemIndex = index;
        if (CanEquipGemColorData.ContainsKey(index))
        {
            curSelectGemColor = CanEquipGemColorData[index];
            ShowSelectGemUI();
        }
        else
        {
            if (EquipedGemData.ContainsKey(index))
            {
                GameInstance.Game.CMDSPRGEMREMOVEFROMEQUIP(curSelectData.Id, curSelectGemIndex);
            }
        }
    }

    /// <summary>
    /// Calls the role and mount in-use list getters before the first refresh, then starts the 0.15
    /// s timer.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        GoodsManager.GetUsingGoodsDataList();
        GoodsManager.GetMountUsingGoodsDataList();
        RefreshState();
        beginAnimTime = Time.time + 0.15f;
    }

    /// <summary>
    /// Accepts a "mode,slot" string. A first value of "0" selects character mode and anything else
    /// selects mount mode; the second value becomes _setDefaultPos. Example: "1,2" opens mount mode
    /// on slot 2. A non-string, or a string without a comma, changes nothing.
    /// </summary>
    public override void SetParam(object param)
    {
        if (param == null)
            return;
        var paramStr = param as string;
        if (paramStr != null && paramStr.Split(',').Length > 1)
        {
            var valueList = paramStr.Split(',');
            if (valueList[0] == "0")
                this.baoShiEquipType = BaoShiEquipType.CharacterEquip;
            else
                baoShiEquipType = BaoShiEquipType.MountEquip;
            _setDefaultPos = Global.SafeConvertToInt32(valueList[1]);
        }
    }

    /// <summary>
    /// Sets the mode button's caption and red dot. The dot lights when CanEquipBaoShi finds an
    /// insertable groove in the mode the button would switch to. Everything is then rebuilt through
    /// RefreshStaticInfo.
    /// </summary>
    void RefreshState()
    {
        if (baoShiEquipType == BaoShiEquipType.CharacterEquip)
        {
            m_EquipBtn.Label.text = Localization.Get("STR_RENWUZHUANGBEI166");
            m_BtnRedPoint.SetActive(CanEquipBaoShi(BaoShiEquipType.MountEquip));
        }
        else if (baoShiEquipType == BaoShiEquipType.MountEquip)
        {
            m_EquipBtn.Label.text = Localization.Get("STR_ZUOQIZHUANGBEI5430");
            m_BtnRedPoint.SetActive(CanEquipBaoShi(BaoShiEquipType.CharacterEquip));
        }
        if (m_EquipBtn.target != null)
        {
            var showNetImage = m_EquipBtn.transform.FindChild("Background").GetComponent<ShowNetImage>();
            if (showNetImage != null)
                showNetImage.URL = baoShiEquipType == BaoShiEquipType.CharacterEquip ? MOUNTBEIBAO : RENWUBEIBAO;
        }
        RefreshStaticInfo();
    }

    /// <summary>
    /// Character mode shows all ten slots and lets the panel rotate down to 0°. Mount mode shows
    /// slots 0–5 only and stops at 100°, which is posAngel of slot 5, so the hidden slots 6–9 never
    /// rotate into focus.
    /// </summary>
    void RefreshRight()
    {
        if (baoShiEquipType == BaoShiEquipType.CharacterEquip)
            dragPanel.MinAngle = 0;
        else if (baoShiEquipType == BaoShiEquipType.MountEquip)
            dragPanel.MinAngle = 100;
        for (var i = 0; i < 10; i++)
        {
            if (baoShiEquipType == BaoShiEquipType.CharacterEquip)
            {
                EquipItems[i].SetActive(true);
            }
            else if (baoShiEquipType == BaoShiEquipType.MountEquip)
            {
                EquipItems[i].SetActive(i <= 5);
                if (i > 5)
                    continue;
            }
            var t = EquipItems[i].transform.FindChild("Sprite");
            if (t != null)
            {
                var sp = t.GetComponent<UISprite>();
                if (sp != null)
                {
                    if (baoShiEquipType == BaoShiEquipType.CharacterEquip)
                        sp.spriteName = CharacterSpBack[i];
                    else if (baoShiEquipType == BaoShiEquipType.MountEquip)
                        sp.spriteName = MountSpBack[i];
                }
            }
        }
    }


    /// <summary>
    /// Restarts the 0.15 s timer and clears the selected slot so RefreshStaticInfo can choose one
    /// again.
    /// </summary>
    private void ClearData()
    {
        beginAnimTime = Time.time + 0.15f;
        plaAnim = false;
        curSelectPos = -1;
    }


    /// <summary>
    /// Rebuilds the slot ring for the current mode. ClearData drops the old selection before
    /// _setDefaultPos is applied, and curGoodsDir is emptied before being refilled with positions
    /// 0–9. A filled slot gets a GoodsIcon (new or reused) and an info panel. A slot that lost its
    /// item has its icon destroyed and its panel hidden.
    /// </summary>
    void RefreshStaticInfo()
    {
        ClearData();
        if (dragPanel != null && dragPanel.circlRota != null)
            dragPanel.circlRota.enabled = false;

        if (_setDefaultPos >= 0)
        {
            curSelectPos = _setDefaultPos;
            _setDefaultPos = -1;
        }
        if (curGoodsDir.Count > 0)
            curGoodsDir.Clear();
        //刷新右侧
        RefreshRight();
        // When a drag ends, the panel's z rotation is rounded and matched against posAngel, and
        // only an exact match selects a slot. Example: a rest at 149.6° rounds to 150 and selects
        // slot 3, while 140° matches nothing and leaves the selection unchanged.
        if (dragPanel != null)
            dragPanel.dragEndBack = s =>
            {
                var dd = Mathf.RoundToInt(s.z);
                foreach (var item in posAngel)
                {
                    if (item.Value == dd)
                    {
                        var p = item.Key;
                        curSelectPos = p;
                        curSelectData = curGoodsDir[p];

                        RefreshRightItem();
                        RefreshSelectedIcon();
                    }
                }
            };

        for (var i = 0; i < 10; i++)
        {
            GoodsData goods = null;
            if (baoShiEquipType == BaoShiEquipType.CharacterEquip)
                goods = GetGoodsDataFormRoleData(i);
            else if (baoShiEquipType == BaoShiEquipType.MountEquip)
                goods = GetGoodsDataFromMountData(i);
            curGoodsDir.Add(i, goods);

            var pos = i;
            // The slot position comes from the clicked object's name rather than the captured pos:
            // "Equip_3" splits to give 3. The panel then turns to posAngel[3], which is 150, over
            // 0.2 s.
            UIEventListener.Get(EquipItems[i]).onClick = s =>
            {
                if (dragPanel != null && dragPanel.panelState != VerticleDragPanel.PanelState.Ready)
                    return;
                TMTools.PlaySoundAudio(42);
                var mPos = -1;
                var name = s.name.Split('_');
                if (name.Length > 1)
                    mPos = int.Parse(name[1]);
                curSelectPos = mPos;
                curSelectData = curGoodsDir[mPos];
                RefreshRightItem();

                RefreshSelectedIcon();

                if (dragPanel != null && posAngel.ContainsKey(mPos))
                    dragPanel.MoveToTarget(new Vector3(0, 0, posAngel[mPos]), 0.2f);
            };

            // The first filled slot, in position order, is selected only while no slot is selected
            // yet, that is, when ClearData left -1 and SetParam gave no slot.
            if (goods != null)
            {
                if (curSelectPos < 0)
                {
                    curSelectPos = pos;
                    curSelectData = curGoodsDir[pos];
                }
                // An icon already under the slot is reused. A new icon gets a per-slot name and is
                // added to the drag panel only at creation, so repeated refreshes never register
                // it twice.
                var icon = EquipItems[i].GetComponentInChildren<GoodsIcon>();
                if (icon == null)
                {
                    icon = GetGoodsIcon();
                    icon.SetIconParent(EquipItems[i].transform);
                    icon.name = "Equip_Icon_" + i;
					DragItem dragItem = icon.gameObject.AddComponent<DragItem>();
					if (dragItem != null) {
						dragItem.autoFit = true;
						dragPanel.AddItem (dragItem);
					}
                }
                if (!rightEquipDir.ContainsKey(goods.Id))
                    rightEquipDir.Add(goods.Id, icon);
                icon.SetGoodsIcon(goods);
                // A click on an icon selects by the item's db id through GetPosByID. A click on an
                // icon without data clears the selection and shows empty grooves.
                icon.OnMouseButtonUp = ev =>
                 {
                     if (dragPanel != null && dragPanel.panelState != VerticleDragPanel.PanelState.Ready)
                         return;
                     if (icon.goodsData == null)
                     {
                         curSelectData = null;
                         curSelectPos = -1;
                         RefreshRightItem();

                         RefreshSelectedIcon(false);
                     }
                     else
                     {
                         curSelectData = icon.goodsData;
                         curSelectPos = GetPosByID(icon.goodsData.Id);
                         RefreshRightItem();

                         RefreshSelectedIcon(false);
                         if (dragPanel != null && posAngel.ContainsKey(curSelectPos))
                             dragPanel.MoveToTarget(new Vector3(0, 0, posAngel[curSelectPos]), 0.2f);
                     }
                 };

                // The slot's info panel is created from m_BaoShiItem the first time the slot holds
                // an item, then kept in curGoodsBaoShiItems.
                GameObject element = null;
                if (!curGoodsBaoShiItems.ContainsKey(pos))
                {
                    element = NGUITools.AddChild(EquipItems[pos], m_BaoShiItem);
                    curGoodsBaoShiItems.Add(pos, element);
                }
                else
                    element = curGoodsBaoShiItems[pos];
                RefreshBaoShiItem(element, icon.goodsData);

            }
            else if (EquipItems[i].transform.GetComponentInChildren<GoodsIcon>() != null)
            {
                // DestroyImmediate removes the icon within this pass, so later lookups in the same
                // refresh no longer find it.
                UnityEngine.Object.DestroyImmediate(EquipItems[i].transform.GetComponentInChildren<GoodsIcon>().gameObject);

                GameObject element = null;
                if (!curGoodsBaoShiItems.ContainsKey(pos))
                    element = null;
                else
                    element = curGoodsBaoShiItems[pos];
                RefreshBaoShiItem(element, null);
            }
        }
        // With no filled slot, slot 0 is selected with its null data, which sends
        // RefreshSelectedIcon down its empty-item branch.
        if (curSelectPos < 0)
        {
            curSelectPos = 0;
            curSelectData = curGoodsDir[curSelectPos];
        }
        else if (curSelectData == null && curSelectPos < curGoodsDir.Count)
            curSelectData = curGoodsDir[curSelectPos];
        if (dragPanel != null && posAngel.ContainsKey(curSelectPos))
            dragPanel.MoveToTarget(new Vector3(0, 0, posAngel[curSelectPos]), 0.2f);
        RefreshRightItem();
        RefreshSelectedIcon();
    }

    /// <summary>
    /// Reports whether any item in the current mode has a Jewellist entry of 10 or less; entries
    /// above 10 count as set. Unlike CanEquipBaoShiIcon, it checks no bag gem, level or gold.
    /// </summary>
    public bool CanEquipGem()
    {
        var CanEquip = false;
        for (var i = 0; i < 10; i++)
        {
            GoodsData goods = null;
            if (baoShiEquipType == BaoShiEquipType.CharacterEquip)
                goods = GetGoodsDataFormRoleData(i);
            else if (baoShiEquipType == BaoShiEquipType.MountEquip)
                goods = GetGoodsDataFromMountData(i);

            if (goods != null)
            {
                var baoShiVals = goods.Jewellist.Split('|');
                for (var j = 1; j <= baoShiVals.Length; j++)
                {
                    if (baoShiVals.Length >= j)
                    {
                        var baoShiVal = baoShiVals[j - 1];

                        if (Global.SafeConvertToInt64(baoShiVal) > 10)
                        {
                            continue;
                        }

                        CanEquip = true;
                        break;
                    }
                }
            }
        }
        return CanEquip;
    }

    /// <summary>
    /// Redraws only the selected slot's info panel. Nothing happens while that slot has no panel
    /// yet.
    /// </summary>
    public void RefreshRightItem()
    {
        if (curGoodsBaoShiItems.ContainsKey(curSelectPos))
            RefreshBaoShiItem(curGoodsBaoShiItems[curSelectPos], curSelectData);
    }

    /// <summary>
    /// Static check behind the red dot. It returns false unless the gem function is open. Otherwise
    /// it returns true as soon as any slot 0–9 of the given mode holds an item with an insertable
    /// groove; None checks both modes. Mount lookups for slots 6–9 always return null.
    /// </summary>
    public static bool CanEquipBaoShi(BaoShiEquipType equipType = BaoShiEquipType.None)
    {
        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.BaoShiEquip))
            return false;
        for (int i = 0; i < 10; i++)
        {
            GoodsData goods = null;
            if (equipType == BaoShiEquipType.None || equipType == BaoShiEquipType.CharacterEquip)
            {
                goods = GetGoodsDataFormRoleData(i);
                if (goods != null && CanEquipBaoShiIcon(goods))
                    return true; 
            }
            if (equipType == BaoShiEquipType.None || equipType == BaoShiEquipType.MountEquip)
            {
                goods = GetGoodsDataFromMountData(i);                  //获取一个格子类别物品
                if (goods != null && CanEquipBaoShiIcon(goods))
                    return true;
            }
        }
        return false;
    }

    //判断当个装备上能不能镶嵌宝石
    private static bool CanEquipBaoShiIcon(GoodsData gd)
    {
        if (gd == null)
            return false;
        var baoShiVals = gd.Jewellist.Split('|');
        for (var j = 1; j <= 6; j++)
        {
            if (baoShiVals.Length >= j)
            {
                var baoShiVal = baoShiVals[j - 1];
                if (ShowInsertBaoShi(baoShiVal, gd))
                    return true;
            }
        }
        return false;
    }

    //判断颜色
    private static bool ShowInsertBaoShi(string baoShiVal, GoodsData equipData)
    {
        if (Global.SafeConvertToInt64(baoShiVal) > 10 || equipData == null)
        {
            return false;
        }
        var usableGemCount = 0;
        for (var k = 0; k < Global.Data.roleData.GoodsDataList.Count; k++)
        {
            var goodsData = Global.Data.roleData.GoodsDataList[k];
            if (goodsData != null && goodsData.Using != 1)
            {
                var baoShiVO = ConfigVO<BaoShiVO>.Instance.GetData(goodsData.GoodsID);
                if (baoShiVO != null && goodsData.GCount >= 1)
                {
                    usableGemCount++;
                    var goodVO = ConfigGoods.GetGoodsXmlNodeByID(equipData.GoodsID);
                    if (baoShiVO.GemToGroove == Global.SafeConvertToInt64(baoShiVal))
                    {
                        //装备强化等级不够
                        if ((goodVO != null) && (goodVO.SuitID < baoShiVO.InsertLv))
                            continue;
                        //金币不够
                        if (baoShiVO.InsertGold > Global.Data.roleData.Money1)
                            continue;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Fills one slot's info panel with the name from GetEquipName and six small groove sprites. A
    /// set gem is looked up in UsingGemGoodsList for its icon, and its id is swapped for the gem's
    /// GemToGroove so the switch below picks that color. When no entry matches, the id stays and
    /// the generic sprite is used. A null item hides the panel.
    /// </summary>
    private void RefreshBaoShiItem(GameObject BaoShiItem, GoodsData goodsData)
    {
        if (BaoShiItem != null && goodsData != null)
        {
            //名称
            var name = GetLabel(EquipName, BaoShiItem);
            name.text = GetEquipName(goodsData);    //设置名称
            BaoShiItem.SetActive(true);
            var baoShiVals = goodsData.Jewellist.Split('|');
            for (var ik = 1; ik <= 6; ik++)
            {
                // 激活宝石图片
                var sprite = GetSprite(EquipIcon + ik, BaoShiItem);
                var baoshiIcon = GetGameObject("EquipBaoShiIcon" + ik, BaoShiItem);
                if (sprite != null && baoshiIcon != null)
                {
                    // 激活宝石图片
                    string defaultsprite = "BaoShiCaoWei_TongYong_Xiao";

                    var baoShiVal = "0";
                    if (baoShiVals.Length >= ik)
                    {
                        baoShiVal = baoShiVals[ik - 1];
                        if (Global.SafeConvertToInt64(baoShiVal) > 10)
                        {
                            baoshiIcon.SetActive(true);
                            Server.Data.GoodsData goodData = null;
                            // 激活宝石图片
                            for (int i = 0;
                                i < Global.Data.roleData.UsingGemGoodsList.Count;
                                i++)
                            {
                                if (Global.Data.roleData.UsingGemGoodsList[i].Id !=
                                    Global.SafeConvertToInt64(baoShiVal))
                                    continue;
                                goodData = Global.Data.roleData.UsingGemGoodsList[i];
                                GoodVO goodData_v0 = null;
                                if (goodData != null)
                                    goodData_v0 = ConfigVO<GoodVO>.Instance.GetData(goodData.GoodsID);
                                GetGameObject(BaoShiIcon + ik).SetActive(true);
                                if (goodData_v0 != null)
                                {
                                    baoshiIcon.GetComponent<ShowNetImage>().URL = string.Format(
                                        "NetImages/GameRes/MU2Images/Goods/{0}.png",
                                        goodData_v0.IconCode);
                                }
                                break;
                            }
                            if (goodData != null)
                            {
                                var baoShiVO = ConfigVO<BaoShiVO>.Instance.GetData(goodData.GoodsID);
                                baoShiVal = baoShiVO.GemToGroove + "";
                            }
                        }
                        else
                        {
                            baoshiIcon.SetActive(false);
                        }
                        sprite.gameObject.SetActive(true);

                        // Only values 1–4 have their own sprite. Zero, other small values and
                        // unresolved ids keep the generic sprite.
                        switch (baoShiVal)
                        {
                            case "1": //红
                                defaultsprite = "BaoShiCaoWei_Hong_Lv";
                                break;
                            case "2": //绿
                                defaultsprite = "BaoShiCaoWei_Lv_Xiao";
                                break;
                            case "3": //蓝
                                defaultsprite = "BaoShiCaoWei_Lan_Xiao";
                                break;
                            case "4": //黄
                                defaultsprite = "BaoShiCaoWei_Huang_Xiao";
                                break;
                        }
                    }
                    else
                    {
                        baoshiIcon.SetActive(false);
                    }
                    sprite.spriteName = defaultsprite;
                    sprite.MakePixelPerfect();
                }
            }
        }
        else if (goodsData == null && BaoShiItem != null)
        {
            BaoShiItem.gameObject.SetActive(false);
        }
    }

    //获取一个格子类别物品
    private static GoodsData GetGoodsDataFromMountData(int pos)
    {
        if (Super.GData.MountUsingGoodsDataList == null)
            return null;

        foreach (var item in Super.GData.MountUsingGoodsDataList)
        {
            GoodsData goods = item.Value;         //goods == item.Value
            GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(goods.GoodsID);   //InstanceConfigVO 物品属性
            int categoriy = goodVo.Categoriy;
            switch (pos)
            {
                case 0:
                    if (categoriy == 40)
                        return goods;
                    break;
                case 1:
                    if (categoriy == 43)
                        return goods;
                    break;
                case 2:
                    if (categoriy == 41)
                        return goods;
                    break;
                case 3:
                    if (categoriy == 44)
                        return goods;
                    break;
                case 4:
                    if (categoriy == 42)
                        return goods;
                    break;
                case 5:
                    if (categoriy == 45)
                        return goods;
                    break;
            }
        }
        return null;
    }
    //获取一个格子类别物品
    private static GoodsData GetGoodsDataFormRoleData(int pos)
    {
        if (Super.GData.RoleUsingGoodsDataList == null)
            return null;

        System.Collections.Generic.Dictionary<long, GoodsData> RoleUsingGoodsDataList = Super.GData.RoleUsingGoodsDataList;
        foreach (var item in RoleUsingGoodsDataList)
        {
            GoodsData goods = item.Value;         //goods == item.Value
            GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(goods.GoodsID);   //InstanceConfigVO 物品属性
            if (goodVo == null)
                continue;
            int categoriy = goodVo.Categoriy;       //获取类别
            int handType = goodVo.HandType;         //获取左右手
            int bagIndex = goods.BagIndex;
            // For occupation 4, a category 17 item with ActionType 1 and hand type 1 is treated as
            // hand type 2, so its BagIndex decides between slots 0 and 1.
            if (Global.Data.roleData.Occupation == 4 && categoriy == 17 && goodVo.ActionType == 1 && handType == 1)
                handType = 2;
            switch (pos)
            {
                case 0:
                    if (categoriy >= 11 &&
                        categoriy <= 25 && handType == 1)
                        return goods;
                    if (handType == 2 && bagIndex != 0 && !GoodsManager.IsFashion(goods))
                        return goods;
                    break;
                case 1:
                    if (categoriy >= 11 &&
                        categoriy <= 25 && handType == 0)
                        return goods;
                    if (handType == 2 && bagIndex == 0 && !GoodsManager.IsFashion(goods))
                        return goods;
                    break;
                case 5:
                    if (categoriy == 0)
                        return goods;
                    break;
                case 6:
                    if (categoriy == 1)
                        return goods;
                    break;
                case 2:
                    if (categoriy == 5)
                        return goods;
                    break;
                case 7:
                    if (categoriy == 2)
                        return goods;
                    break;
                case 3:
                    if (categoriy == 6 && goods.BagIndex == 0)
                        return goods;
                    break;
                case 4:
                    if (categoriy == 6 && goods.BagIndex != 0)
                        return goods;
                    break;
                case 8:
                    if (categoriy == 3)
                        return goods;
                    break;
                case 9:
                    if (categoriy == 4)
                        return goods;
                    break;
            }
        }
        return null;
    }

    /// <summary>
    /// Maps a single item back to its slot position, mirroring the two slot lookups. Zero is
    /// returned for slot 0 and also for a null item, missing config or no matching rule. The
    /// category rules are tried before the hand-type rules, and IsFashion is not checked here.
    /// </summary>
    public static int GetBaoShiEquipPosFromGoodsData(bool isMountEquip, GoodsData goods)
    {
        if (goods == null)
            return 0;
        var goodVo = ConfigVO<GoodVO>.Instance.GetData(goods.GoodsID);
        if (goodVo == null)
            return 0;
        int categoriy = goodVo.Categoriy;       //获取类别
        int bagIndex = goods.BagIndex;
        if (isMountEquip)
        {
            if (categoriy == 40)
                return 0;
            if (categoriy == 42)
                return 4;
            if (categoriy == 43)
                return 1;
            if (categoriy == 44)
                return 3;
            if (categoriy == 41)
                return 2;
            if (categoriy == 45)
                return 5;
        }
        else
        {
            if (categoriy == 5)
                return 2;  //甲
            if (categoriy == 6 && bagIndex == 0)
                return 3;
            if (categoriy == 6 && bagIndex != 0)
                return 4;
            if (categoriy == 0)
                return 5;
            if (categoriy == 1)
                return 6;
            if (categoriy == 2)
                return 7;
            if (categoriy == 3)
                return 8;
            if (categoriy == 4)
                return 9;
            var handType = goodVo.HandType;         //获取左右手
            if (Global.Data.roleData.Occupation == 4 && categoriy == 17 && goodVo.ActionType == 1 && handType == 1)
                handType = 2;
            if (categoriy >= 11 &&
                categoriy <= 25 && handType == 1)
                return 0;
            if (handType == 2 && bagIndex != 0)
                return 0;
            if (categoriy >= 11 &&
                categoriy <= 25 && handType == 0)
                return 1;
            if (handType == 2 && bagIndex == 0)
                return 1;
        }
        return 0;
    }
    /// <summary>
    /// Redraws the six grooves of curSelectData and everything derived from them. It first totals
    /// the points of the pending picks, then empties SelectedGemDatas, EquipedGemData and
    /// CanEquipGemColorData and rebuilds the last two from Jewellist. Afterwards it hides the
    /// insert button and cost, slides the info panels, updates the red dot and rebuilds the
    /// attribute table.
    /// </summary>
    public void RefreshSelectedIcon(bool isNetOk = false, int indexOK = -1)
    {

        int removeBaoShiStonePoint = 0;
        // The total is taken before Clear because these picks are what was just sent. It feeds the
        // points hint shown after a successful insert.
        if (SelectedGemDatas != null)
        {
            foreach (var item in SelectedGemDatas)
            {
                removeBaoShiStonePoint += GoodsManager.GetBaoShiStonePoint(item.Value.GoodsID);
            }
            SelectedGemDatas.Clear();
        }
        EquipedGemData.Clear();
        CanEquipGemColorData.Clear();
        if (curSelectData != null)
        {
            //特效
            if (isNetOk)
            {
                if (indexOK != -1)
                {
                    // Deactivating and then reactivating restarts the effect object even if it is
                    // still active from an earlier insert.
                    GetGameObject("BaoShiXiangQian" + indexOK).SetActive(false);
                    GetGameObject("BaoShiXiangQian" + indexOK).SetActive(true);
                    if (GetGameObject("BaoShiXiangQian" + indexOK).GetComponent<FxDelayActiveObj>() != null)
                        GetGameObject("BaoShiXiangQian" + indexOK).GetComponent<FxDelayActiveObj>().enabled = true;
                }
                // The insert button sets ShowGradOk and this block clears it. When several picks
                // were sent, only the first successful reply plays the sound and shows the hints.
                if (ShowGradOk)
                {
                    TMTools.PlaySoundAudio(101);
                    ShowGradOk = false;
                    Super.HintMainText(Localization.Get("STR_BAOSHIXIANGQIANCHENGGONG5431"));
                    if (!Global.IsForbidFun(359))
                    {
                        if (removeBaoShiStonePoint > 0)
                        {
                            // The points hint shows only if the gear counts. In mount mode the
                            // mount must be in use. For categories 0–32, the role's values from
                            // GetCurrentRoleProp(6, 0..3) must meet the item's Strength,
                            // Intelligence, Dexterity and Constitution. An awakened item also
                            // needs GodHeadLevel to be at least its EquipJueXingVO ShenGeLimit.
                            bool isUpdateFightData = true;
                            if (baoShiEquipType == BaoShiEquipType.MountEquip)
                            {   //坐骑 ： 检查坐骑是否携带

                                Server.Data.RoleData roleData = Global.Data.roleData;
                                if (roleData != null
                                    && roleData.mountsDataV2 != null
                                    && roleData.mountsDataV2.IsUse == true)
                                    isUpdateFightData = true;
                                else
                                    isUpdateFightData = false;

                            }

                            if (isUpdateFightData && curSelectData != null)
                            {   //新增属性判断
                                GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(curSelectData.GoodsID);
                                if ((goodVO.Categoriy >= 0)
                                    && (goodVO.Categoriy < 33))
                                {//属性判断
                                    if (((int)Global.GetCurrentRoleProp(6, 0) < goodVO.Strength)
                                        || ((int)Global.GetCurrentRoleProp(6, 1) < goodVO.Intelligence)
                                        || ((int)Global.GetCurrentRoleProp(6, 2) < goodVO.Dexterity)
                                        || ((int)Global.GetCurrentRoleProp(6, 3) < goodVO.Constitution))
                                    {
                                        //一个条件不满足
                                        isUpdateFightData = false;
                                    }
                                    else if (curSelectData.EquipAwakeLevel > 0)
                                    {//不满足觉醒等级
                                        var equipJueXingVO = EquipJueXingVO.GetDataByID(curSelectData.EquipAwakeLevel);
                                        if (equipJueXingVO != null
                                            && Global.Data.roleData.GodHeadLevel < equipJueXingVO.ShenGeLimit)
                                        {
                                            isUpdateFightData = false;
                                        }
                                    }
                                }
                            }

                            if (isUpdateFightData)
                                Super.HintMainText(string.Format(Localization.Get("STR_BAOSHIDIANSHU138"), removeBaoShiStonePoint));
                        }
                    }
                }
            }
            ClearCacheAttribUp();

            var strs = curSelectData.Jewellist.Split('|');
            // Splitting an empty Jewellist gives one empty entry, so that case counts as no
            // grooves and hides the groove effect.
            if (strs == null || (strs.Length == 1 && string.IsNullOrEmpty(strs[0])))
                GetGameObject("BaoShiYanEffect").SetActive(false);
            else
                GetGameObject("BaoShiYanEffect").SetActive(true);
            for (var i = 1; i <= 6; i++)
            {
                var sprite = GetSprite(IconName + i);
                sprite.gameObject.SetActive(true);
                if (sprite != null)
                {
                    GetGameObject(BaoShiIcon + i).SetActive(false);
                    GetGameObject("TanHao" + i).SetActive(false);

                    var baoShiOkSpriteName = "BaoShiCaoWei_TongYong";
                    if (strs != null && strs.Length >= i)
                    {
                        var baoShiVal = strs[i - 1];
                        if (!string.IsNullOrEmpty(baoShiVal))
                        {
                            // A set gem that is found in UsingGemGoodsList is recorded in
                            // EquipedGemData and its icon is shown over the hidden groove sprite.
                            // If it is not found, the groove shows only the generic sprite.
                            if (Global.SafeConvertToInt64(baoShiVal) > 10)
                            {//已经镶嵌上的宝石
                                if (Global.Data.roleData.UsingGemGoodsList != null)
                                    for (int ii = 0; ii < Global.Data.roleData.UsingGemGoodsList.Count; ii++)
                                    {
                                        if (Global.Data.roleData.UsingGemGoodsList[ii].Id !=
                                            Global.SafeConvertToInt64(baoShiVal))
                                            continue;
                                        EquipedGemData.Add(i, Global.Data.roleData.UsingGemGoodsList[ii]);
                                        GoodsData goodData = Global.Data.roleData.UsingGemGoodsList[ii];
                                        GoodVO goodData_v0 = null;
                                        goodData_v0 = ConfigVO<GoodVO>.Instance.GetData(goodData.GoodsID);
                                        GetGameObject(BaoShiIcon + i).SetActive(true);
                                        if (goodData_v0 != null)
                                        {
                                            GetGameObject(BaoShiIcon + i).GetComponent<ShowNetImage>().URL = string.Format(
                                              "NetImages/GameRes/MU2Images/Goods/{0}.png",
                                              goodData_v0.IconCode);
                                        }

                                        // OnSelectGem leaves a pulsing TweenAlpha on a previewed
                                        // gem. Removing it and forcing alpha to 1 keeps a gem that
                                        // is now set steady.
                                        if (null != GetGameObject(BaoShiIcon + i).GetComponent<TweenAlpha>())
                                        {
                                            GameObject.Destroy(GetGameObject(BaoShiIcon + i).GetComponent<TweenAlpha>());
                                            GetGameObject(BaoShiIcon + i).GetComponent<UIWidget>().alpha = 1;
                                        }
                                        sprite.gameObject.SetActive(false);
                                        int index = i;
                                        // A click on a set gem records its points for the removal
                                        // hint and sends the removal request for that groove at
                                        // once, without the removal panel.
                                        UIEventListener.Get(GetGameObject("BaoShiIcon" + i)).onClick = s =>
                                        {
                                            removeGemPoint = 0;
                                            if (goodData != null)
                                                removeGemPoint = GoodsManager.GetBaoShiStonePoint(goodData.GoodsID);
                                            curSelectGemIndex = index;
                                            GameInstance.Game.CMDSPRGEMREMOVEFROMEQUIP(curSelectData.Id, curSelectGemIndex);
                                        };
                                        break;
                                    }
                            }
                            else
                            {//还没有镶嵌
                                // Values 1–4 pick a colored groove sprite. The value is stored as
                                // the groove's color, and the TanHao marker shows when
                                // ShowInsertBaoShi finds a matching gem the role can use now.
                                switch (baoShiVal)
                                {
                                    case "1": //红
                                        baoShiOkSpriteName = "BaoShiCaoWei_Hong";
                                        break;
                                    case "2": //绿
                                        baoShiOkSpriteName = "BaoShiCaoWei_Lv";
                                        break;
                                    case "3": //蓝
                                        baoShiOkSpriteName = "BaoShiCaoWei_Lan";
                                        break;
                                    case "4": //黄
                                        baoShiOkSpriteName = "BaoShiCaoWei_Huang";
                                        break;
                                }
                                CanEquipGemColorData.Add(i, Global.SafeConvertToInt32(baoShiVal));
                                GetGameObject("TanHao" + i).SetActive(ShowInsertBaoShi(baoShiVal, curSelectData));
                            }
                        }
                    }
                    sprite.spriteName = baoShiOkSpriteName;
                    sprite.MakePixelPerfect();
                }
            }
        }
        else
        {
            // With no selected item, all six grooves show the generic sprite with gem icons,
            // markers and the effect hidden. Any GoodsIcon under a groove sprite is released.
            GetGameObject("BaoShiYanEffect").SetActive(false);
            for (var i = 1; i <= 6; i++)
            {
                var sprite = GetSprite(IconName + i);
                GetGameObject(BaoShiIcon + i).SetActive(false);
                GetGameObject("TanHao" + i).SetActive(false);
                if (sprite != null)
                {
                    var icon = sprite.GetComponentInChildren<GoodsIcon>();
                    if (icon != null)
                        ReleaseGoodIcons(icon);
                    sprite.gameObject.SetActive(true);
                    var baoShiOkSpriteName = "BaoShiCaoWei_TongYong";
                    sprite.spriteName = baoShiOkSpriteName;
                    sprite.MakePixelPerfect();
                }
            }
        }

        GameObject txt = null;
        m_ReduceCopperVal.transform.parent.gameObject.SetActive(false);
        m_QiangHuaBtn.gameObject.SetActive(false);
        // Each slot's info panel tweens from its current position. Panels within two positions of
        // the selection slide to x 0 at once, and the rest slide to x 390 after 0.3 s. Example:
        // curSelectPos 4 brings slots 2–6 in. Texture_i marks slots whose item has an insertable
        // groove.
        for (int i = 0; i < 10; i++)
        {
            var needPlayAttribAnim = false;
            if (i >= curSelectPos - 2 && i <= curSelectPos + 2)
                needPlayAttribAnim = true;
            GoodsData goods = null;
            if (baoShiEquipType == BaoShiEquipType.CharacterEquip)
                goods = GetGoodsDataFormRoleData(i);
            else if (baoShiEquipType == BaoShiEquipType.MountEquip)
                goods = GetGoodsDataFromMountData(i);
            GetGameObject("Texture_" + i).SetActive(CanEquipBaoShiIcon(goods));
            if (curGoodsBaoShiItems.TryGetValue(i, out txt))
            {
                var container = GetGameObject("Container", txt);
                var bp = container.GetComponent<TweenPosition>();
                if (bp != null)
                {
                    bp.from = bp.transform.localPosition;
                    if (needPlayAttribAnim)
                    {
                        bp.delay = 0f;
                        bp.to = new Vector3(0, 0, 0);
                    }
                    else
                    {
                        bp.to = new Vector3(390, 0, 0);
                        bp.delay = 0.3f;
                    }
                    bp.PlayForward();
                }
                container.transform.parent.GetComponent<UIPanel>().ManualUpdate();
            }
        }

        // Same red-dot rule as RefreshState: the dot reflects the mode the button switches to.
        if (m_BtnRedPoint != null)
        {
            if (baoShiEquipType == BaoShiEquipType.CharacterEquip)
                m_BtnRedPoint.SetActive(CanEquipBaoShi(BaoShiEquipType.MountEquip));
            else if (baoShiEquipType == BaoShiEquipType.MountEquip)
                m_BtnRedPoint.SetActive(CanEquipBaoShi(BaoShiEquipType.CharacterEquip));
        }
        ShowAttribTxt();
    }

    /// <summary>
    /// Shows the points hint for a requested removal under the same conditions as the insert hint,
    /// then resets removeGemPoint so the hint shows once. Nothing happens under IsForbidFun(359) or
    /// when no points were recorded.
    /// </summary>
    public void ShowRemoveGemPointHintMainTet()
    {
        if (Global.IsForbidFun(359))
            return;
        if (removeGemPoint != 0)
        {

            bool isUpdateFightData = true;
            if (baoShiEquipType == BaoShiEquipType.MountEquip)
            {   //坐骑 ： 检查坐骑是否携带

                Server.Data.RoleData roleData = Global.Data.roleData;
                if (roleData != null
                    && roleData.mountsDataV2 != null
                    && roleData.mountsDataV2.IsUse == true)
                    isUpdateFightData = true;
                else
                    isUpdateFightData = false;

            }

            if (isUpdateFightData && curSelectData != null)
            {   //新增属性判断
                GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(curSelectData.GoodsID);
                if ((goodVO.Categoriy >= 0)
                    && (goodVO.Categoriy < 33))
                {//属性判断
                    if (((int)Global.GetCurrentRoleProp(6, 0) < goodVO.Strength)
                        || ((int)Global.GetCurrentRoleProp(6, 1) < goodVO.Intelligence)
                        || ((int)Global.GetCurrentRoleProp(6, 2) < goodVO.Dexterity)
                        || ((int)Global.GetCurrentRoleProp(6, 3) < goodVO.Constitution))
                    {
                        //一个条件不满足
                        isUpdateFightData = false;
                    }
                    else if (curSelectData.EquipAwakeLevel > 0)
                    {//不满足觉醒等级
                        var equipJueXingVO = EquipJueXingVO.GetDataByID(curSelectData.EquipAwakeLevel);
                        if (equipJueXingVO != null
                            && Global.Data.roleData.GodHeadLevel < equipJueXingVO.ShenGeLimit)
                        {
                            isUpdateFightData = false;
                        }
                    }
                }
            }

            if (isUpdateFightData)
                Super.HintMainText(string.Format(Localization.Get("STR_BAOSHIDIANSHU168"), removeGemPoint));
            removeGemPoint = 0;

        }

    }

    /// <summary>
    /// With show true, fills and shows the removal panel for gem goodData, which must be non-null
    /// and have a BaoShiVO. The name gets a color tag by quality 0–5, with none for other values.
    /// BaoShiVO supplies the cost item, its count and RemoveGold. RemoveGold is kept in
    /// RemoveGemNeedGold for the confirm handler and wrapped in a color tag when Money1 is short.
    /// With show false, the cost icon is destroyed and the panel hidden.
    /// </summary>
    private void ShowXieZaiUI(GoodsData goodData, bool show = true)
    {
        if (show)
        {
            var goodVO = ConfigGoods.GetGoodsXmlNodeByID(goodData.GoodsID);
            var colorIndex = 0;
            var itemColor = string.Empty;
            if (goodVO != null)
                colorIndex = (int)goodVO.GoodsQuality;
            switch (colorIndex)
            {
                case 0:
                    itemColor = "[d2daf1]";
                    break;
                case 1:
                    itemColor = "[88f2a6]";
                    break;
                case 2:
                    itemColor = "[89c1f5]";
                    break;
                case 3:
                    itemColor = "[c982f8]";
                    break;
                case 4:
                    itemColor = "[ffc259]";
                    break;
                case 5:
                    itemColor = "[ff77ac]";
                    break;
                default:
                    break;
            }
            if (goodVO != null)
                m_XieXiaInfo.text = Localization.Get("STR_XIEXIA5432") + itemColor + goodVO.Title + Localization.Get("STR_XUYAOXIAOHAO5433");
            BaoShiVO baoShiVO = ConfigVO<BaoShiVO>.Instance.GetData(goodData.GoodsID);
            GoodsData xiaoHa = GoodsManager.GetDummyGoodsDataMu(baoShiVO.RemoveItem);
            // 显示卸下需要消耗的物品
            GoodsIcon goodsIcon = GetGoodsIcon();
            goodsIcon.SetIconParent(m_XieZaiReduceItemIcon.transform);
            goodsIcon.goodsData = xiaoHa;
            goodsIcon.NeedGoodsCount = baoShiVO.RemoveItemCount;
            goodsIcon.OnMouseButtonUp = (s) =>
            {  //设置TIP
                TMTools.ShowTip(goodsIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, goodsIcon.goodsData);
            };
            RemoveGemNeedGold = baoShiVO.RemoveGold;
            if (Global.Data.roleData.Money1 >= RemoveGemNeedGold)
            {
                m_XieZaiReduceCopperVal.text = baoShiVO.RemoveGold.ToString();
            }
            else
            {
                m_XieZaiReduceCopperVal.text = "[ff0000]" +
                    baoShiVO.RemoveGold.ToString() + "[-]";
            }

            m_XieZaiUIPanel.gameObject.SetActive(true);
        }
        else
        {
            if (m_XieZaiReduceItemIcon.transform.childCount > 0)
                GameObject.Destroy(m_XieZaiReduceItemIcon.transform.GetChild(0).gameObject);
            m_XieZaiUIPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The removal gold cost last shown in the panel, read by the panel's confirm handler.
    /// </summary>
    int RemoveGemNeedGold = 0;
    /// <summary>
    /// Read by Update and reset to false by ClearData.
    /// </summary>
    bool plaAnim;
    /// <summary>
    /// Set true when inserts are sent; the first successful reply clears it after showing the
    /// success hint.
    /// </summary>
    bool ShowGradOk;

    protected UILabel m_GemItemTitle;
    protected GameObject m_IconItem;
    protected UIScrollView m_SelectScrollView;
    protected UIGrid m_Grid;
    /// <summary>
    /// Groove number 1–6, shared by the picker, OnSelectGem and removal requests.
    /// </summary>
    int curSelectGemIndex;   //选择宝石的位置
    int curSelectGemColor;   //选择宝石的颜色

    protected const string IconItem = "IconItem";
    protected const string SelectScrollView = "SelectScrollView";
    protected const string Grid = "Grid";
    protected const string GemItemTitle = "GemItemTitle";

    /// <summary>
    /// Rebuilds the picker grid for curSelectGemIndex and curSelectGemColor from the clones made by
    /// InitCanSelectGem. Gems of the right color whose InsertLv exceeds the item's SuitID set
    /// isHasGoods and are left out. Gems of any other color set isHasYanse. Passing false only
    /// clears the grid and hides the picker.
    /// </summary>
    private void ShowSelectGemUI(bool Show = true)
    {
        GoodsData goodsData = null;
        m_Grid.Clear();
        if (Show)
        {
            InitCanSelectGem();
            int iCount = 0;
            //装备强化度不够
            var isHasGoods = false;
            //颜色不匹配
            var isHasYanse = false;
            var hasGoodsIndex = 0; //首个未镶嵌宝石
            for (var j = 0; j < canSelectGems.Count; j++)
            {
                var data = canSelectGems[j];
                goodsData = data;
                if (goodsData != null && goodsData.Using != 1)
                {
                    var baoShiVO = ConfigVO<BaoShiVO>.Instance.GetData(goodsData.GoodsID);
                    if (baoShiVO != null)
                    {
                        //判断该宝石是否已经选择，是的话就跳到下一次循环
                        if (SelectedGemDatas.ContainsKey(curSelectGemIndex) && SelectedGemDatas[curSelectGemIndex].Id == goodsData.Id)
                        {
                        }
                        else
                        {
                            // A candidate's GCount is lowered once for every other groove already
                            // holding it as a pick. Example: a stack of 2 picked for one other
                            // groove shows with 1 left, while a stack of 1 drops out at the count
                            // check. The current groove's own pick is not subtracted, so it stays
                            // listed.
                            foreach (GoodsData otherGem in SelectedGemDatas.Values)
                            {
                                if (otherGem != null && otherGem.Id == goodsData.Id)
                                {
                                    goodsData.GCount--;
                                }
                            }
                        }

                        if (goodsData.GCount < 1)
                            continue;
                        // iCount counts every gem that passes the count check, whatever its color,
                        // so listed item names can skip numbers.
                        iCount++;
                        var goodVO = ConfigGoods.GetGoodsXmlNodeByID(this.curSelectData.GoodsID);
                        if (baoShiVO.GemToGroove == curSelectGemColor)
                        {
                            if (goodVO != null && goodVO.SuitID < baoShiVO.InsertLv)
                            {
                                isHasGoods = true;
                                continue;
                            }
                            var curGoodsIndex = iCount;
                            GameObject newIconItem = null;
                            UILabel newIconItemName = null;
                            GoodsIcon icon;
                            newIconItem = NGUITools.AddChild(m_Grid.gameObject, m_IconItem);
                            newIconItemName = GetLabel("GemItemName", newIconItem);
                            newIconItem.name = "newIconItem" + curGoodsIndex;
                            icon = GetGoodsIcon();
                            // hasGoodsIndex ensures only the first listed icon is named
                            // "icon_baoshi_WT".
                            if (hasGoodsIndex == 0)
                            {
                                icon.gameObject.name = "icon_baoshi_WT";
                                hasGoodsIndex++;
                            }
                            icon.SetIconParent(newIconItem.transform);
                            icon.goodsData = goodsData;
                            // Clicking the gem already picked for this groove unpicks it, and any
                            // other gem replaces the pick. The picker closes either way, and
                            // OnSelectGem updates the preview and the cost.
                            icon.OnMouseButtonUp = delegate (GameObject s)
                            {
                                m_SelectGemUI.SetActive(false);
                                if (SelectedGemDatas.ContainsKey(curSelectGemIndex) && SelectedGemDatas[curSelectGemIndex].Id == icon.GoodData.Id)
                                {
                                    SelectedGemDatas.Remove(curSelectGemIndex);
                                    OnSelectGem(null);
                                }
                                else
                                {
                                    SelectedGemDatas[curSelectGemIndex] = icon.GoodData;
                                    OnSelectGem(icon.GoodData);
                                }
                            };

                            // Highlights the entry that is this groove's current pick.
                            if (SelectedGemDatas.ContainsKey(curSelectGemIndex) && SelectedGemDatas[curSelectGemIndex].Id == goodsData.Id)
                            {
                                var gemItemBg = GetSprite("GemItemBg", newIconItem);
                                var gemItemSelect = GetSprite("GemItemSelect", newIconItem);
                                gemItemBg.spriteName = "WuPinKuang_Xuanzhong";
                                gemItemBg.MakePixelPerfect();
                                gemItemSelect.gameObject.SetActive(true);
                            }
                            newIconItem.SetActive(true);
                            if (newIconItemName != null)
                            {
                                var goodV0 = ConfigGoods.GetGoodsXmlNodeByID(goodsData.GoodsID);
                                var colorIndex = 0;
                                var itemColor = string.Empty;
                                if (goodV0 != null)
                                    colorIndex = (int)goodV0.GoodsQuality;
                                switch (colorIndex)
                                {
                                    case 0:
                                        itemColor = "[d2daf1]";
                                        break;
                                    case 1:
                                        itemColor = "[88f2a6]";
                                        break;
                                    case 2:
                                        itemColor = "[89c1f5]";
                                        break;
                                    case 3:
                                        itemColor = "[c982f8]";
                                        break;
                                    case 4:
                                        itemColor = "[ffc259]";
                                        break;
                                    case 5:
                                        itemColor = "[ff77ac]";
                                        break;
                                    default:
                                        break;
                                }
                                if (goodV0 != null)
                                    newIconItemName.text = itemColor + goodV0.Title + "[-]";
                            }
                        }
                        else
                        {
                            isHasYanse = true;
                        }
                    }
                }
            }
            m_Grid.Reposition();
            m_SelectGemUI.SetActive(true);
            // When nothing was listed, the picker closes and a hint explains why, testing the
            // level flag before the color flag.
            if (m_Grid.GetChildList().Count <= 0)
            {
                ShowSelectGemUI(false);
                if (isHasGoods)
                {
                    Super.HintMainText(Localization.Get("STR_MEIYOUMANZUDENGJI5434"));
                }
                else if (isHasYanse)
                {
                    Super.HintMainText(Localization.Get("STR_MEIYOUSHIHEYANSE5435"));
                }
                else
                {
                    Super.HintMainText(Localization.Get("STR_MEIYOUKEXUANZEDE5436"));
                }
                var goodVO = ConfigGoods.GetGoodsXmlNodeByID(this.curSelectData.GoodsID);
                var baoShiVOList = ConfigVO<BaoShiVO>.Instance.GetDataList();
                BaoShiVO baoShiVO = null;
                BaoShiVO guideBaoShiVO = null;
                // BaoShiVO entries of the groove's color are walked in list order. The loop keeps
                // the last entry whose InsertLv is within the item's SuitID and stops at the first
                // that exceeds it, then opens a guide window for that entry's ID. Example:
                // same-color entries with InsertLv 1, 3 and 5 and SuitID 4 pick the InsertLv 3
                // entry.
                for (int i = 0; i < baoShiVOList.Count; i++)
                {
                    baoShiVO = baoShiVOList[i];
                    if (goodVO != null && baoShiVO.GemToGroove == curSelectGemColor)
                    {
                        if (goodVO.SuitID >= baoShiVO.InsertLv)
                        {
                            guideBaoShiVO = baoShiVO;       //宝石显示

                        }
                        else
                            break;
                    }
                }
                if (guideBaoShiVO != null)
                {
                    Super.ShowGuideWindow(guideBaoShiVO.ID);
                    return;
                }
            }
        }
        else
        {
            m_SelectGemUI.SetActive(false);
        }
    }

    /// <summary>
    /// Clones every bag item and copies the InsertLv of each gem clone into its Forge_level. The
    /// list is sorted by that level descending, then by Id descending. Example: levels 5 and 3 put
    /// the 5 first, and two level-3 gems with Ids 20 and 10 order as 20 then 10. Non-gem clones
    /// keep their own Forge_level and are filtered out later by the BaoShiVO check.
    /// </summary>
    private void InitCanSelectGem()
    {
        canSelectGems.Clear();
        for (var i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
        {
            var goodsData = Global.Data.roleData.GoodsDataList[i].Clone();
            BaoShiVO baoShiVO = ConfigVO<BaoShiVO>.Instance.GetData(goodsData.GoodsID);
            if (baoShiVO != null)
                goodsData.Forge_level = baoShiVO.InsertLv;
            canSelectGems.Add(goodsData);
        }
        canSelectGems.Sort((d1, d2) =>
        {
            if (d1.Forge_level > d2.Forge_level)
            {
                return -1;
            }
            else if (d1.Forge_level < d2.Forge_level)
            {
                return 1;
            }
            else
            {
                if (d1.Id - d2.Id <= 0)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
        });
    }

    /// <summary>
    /// Previews a pick on the current groove: the groove sprite hides and the gem icon pulses
    /// between alpha 1 and 0 over 0.8 s. A null pick restores the groove sprite. It then sums
    /// InsertGold over all picks. Example: 500 + 800 = 1300 against Money1 1000 shows 1300 in a
    /// color tag and sets IsEnoughMoney false. A total of 0 hides the insert button and cost.
    /// </summary>
    public void OnSelectGem(GoodsData selectData)
    {
        var gemUISprite = GetSprite(IconName + curSelectGemIndex);
        if (selectData != null)
        {
            if (gemUISprite != null)
            {
                gemUISprite.gameObject.SetActive(false);

                var goodsData = selectData;
                GoodVO goodData_v0 = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
                GetGameObject(BaoShiIcon + curSelectGemIndex).SetActive(true);
                if (goodData_v0 != null)
                {
                    GetGameObject(BaoShiIcon + curSelectGemIndex).GetComponent<ShowNetImage>().URL = string.Format(
                      "NetImages/GameRes/MU2Images/Goods/{0}.png",
                      goodData_v0.IconCode);
                }
                var tween = TweenAlpha.Begin(GetGameObject(BaoShiIcon + curSelectGemIndex), 0.8f, 0);
                tween.from = 1f;
                tween.style = UITweener.Style.PingPong;

                int index = curSelectGemIndex;
                // The captured index keeps this icon tied to its own groove after
                // curSelectGemIndex moves elsewhere. A click reopens the picker for that groove.
                UIEventListener.Get(GetGameObject(BaoShiIcon + curSelectGemIndex)).onClick = s =>
                {
                    TMTools.PlaySoundAudio(42);
                    curSelectGemIndex = index;
                    curSelectGemColor = CanEquipGemColorData[curSelectGemIndex];
                    int color;
                    CanEquipGemColorData.TryGetValue(curSelectGemIndex, out color);
                    curSelectGemColor = color;
                    ShowSelectGemUI();
                };
            }
        }
        else
        {
            gemUISprite.gameObject.SetActive(true);
            GetGameObject(BaoShiIcon + curSelectGemIndex).SetActive(false);
        }

        var needReduceCopperVal = 0;
        foreach (var goodsData in SelectedGemDatas.Values)
        {
            BaoShiVO baosShiVO = ConfigVO<BaoShiVO>.Instance.GetData(goodsData.GoodsID);
            if (baosShiVO != null)
            {
                needReduceCopperVal += baosShiVO.InsertGold;
            }
        }

        if (needReduceCopperVal > 0)
        {
            if (needReduceCopperVal > Global.Data.roleData.Money1)
            {
                IsEnoughMoney = false;
                m_ReduceCopperVal.text = "[ff0000]" + needReduceCopperVal.ToString() + "[-]";
            }
            else
            {
                IsEnoughMoney = true;
                m_ReduceCopperVal.text = needReduceCopperVal.ToString();
            }
            m_QiangHuaBtn.gameObject.SetActive(true);
            m_ReduceCopperVal.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            m_QiangHuaBtn.gameObject.SetActive(false);
            m_ReduceCopperVal.transform.parent.gameObject.SetActive(false);
        }
        ShowAttribTxt();
    }
    private System.Collections.Generic.List<GameObject> AttribUps = new System.Collections.Generic.List<GameObject>();

    /// <summary>
    /// Tracks created objects so that ClearCacheAttribUp, called from RefreshSelectedIcon, can
    /// destroy and forget them.
    /// </summary>
    void AddCacheAttribUp(GameObject addObject)
    {
        AttribUps.Add(addObject);
    }

    void ClearCacheAttribUp()
    {
        for (int i = 0; i < AttribUps.Count; i++)
        {
            UnityEngine.Object.Destroy(AttribUps[i]);
        }
        AttribUps.Clear();
    }
    /// <summary>
    /// Builds the item's display name. Quality 0–5 selects an outer color tag, and a non-empty
    /// GetZhuoYueAttribute result adds a prefix. A positive Forge_level appends " +N" in its own
    /// tag; for example, Forge_level 7 appends " +7". With quality outside 0–5 there is no outer
    /// tag.
    /// </summary>
    private string GetEquipName(GoodsData goodsData)
    {
        var EquipName = string.Empty;
        var Equipevel = string.Empty;
        var itemColor = string.Empty;
        var colorIndex = 0;
        var goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        if (goodVO != null)
            colorIndex = (int)goodVO.GoodsQuality;
        switch (colorIndex)
        {
            case 0:
                itemColor = "[d2daf1]";
                break;
            case 1:
                itemColor = "[88f2a6]";
                break;
            case 2:
                itemColor = "[89c1f5]";
                break;
            case 3:
                itemColor = "[c982f8]";
                break;
            case 4:
                itemColor = "[ffc259]";
                break;
            case 5:
                itemColor = "[ff77ac]";
                break;
            default:
                break;
        }
        var strs = GoodsManager.GetZhuoYueAttribute(goodsData);
        var goodV0 = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        if (goodV0 != null)
        {
            if (strs != null && strs.Count > 0)
            {//存在卓越属性
                EquipName = Localization.Get("STR_ZHUOYUEDE1775") + goodV0.Title;
            }
            else
            {
                EquipName = goodV0.Title;
            }
        }
        if (goodsData.Forge_level > 0)
            Equipevel = string.Format(" +{0}", goodsData.Forge_level);
        else
            Equipevel = string.Empty;
        var tempStr = string.Empty;
        if (string.IsNullOrEmpty(itemColor))
            tempStr = string.Format("{0}  [7AE47AFF]{1}[-]", EquipName, Equipevel);
        else
            tempStr = itemColor + string.Format("{0}  [7AE47AFF]{1}[-]", EquipName, Equipevel) + "[-]";
        return tempStr;
    }

    //获得位置
    private int GetPosByID(long dbId)
    {
        if (curGoodsDir.Count <= 0)
            return -1;
        foreach (var item in curGoodsDir)
        {
            GoodsData goodsData;
            var data = item.Value;
            goodsData = data;
            if (goodsData == null)
                continue;
            if (goodsData.Id == dbId)
                return item.Key;
        }
        return -1;
    }

    /// <summary>
    /// Rebuilds the attribute table. Each set gem gets one or two rows, two when GetOneAttribVal
    /// yields a second attribute, and adds to the combat-power and points totals. Each pending pick
    /// then adds rows showing "：0" and a "+value" built from the maximum only, plus "+" totals. The
    /// totals block stays hidden when there is no set gem and no positive pick total.
    /// </summary>
    private void ShowAttribTxt()
    {
        GetLabel("ZhanDouLiVal").text = Localization.Get("STR_ZHANDOULI5437");
        m_PointVal.text = Localization.Get("STR_BAOSHIDIANSHU316");
        m_ShowZhanLiAndPointValue.SetActive(false);
        var satribObj = GetGameObject("AttribObject");
        var table = GetTable("AttibleTable");
        table.Clear();
        string defaultsprite = "BaoShiCaoWei_TongYong_Xiao";
        if (EquipedGemData.Count > 0)
        {
            var ie = EquipedGemData.GetEnumerator();
            double needSumCombat = 0f;
            int needSumPoint = 0;
            while (ie.MoveNext())
            {
                var baoShiVO = ConfigVO<BaoShiVO>.Instance.GetData(ie.Current.Value.GoodsID);
                needSumCombat += CombatforceCtr.GetBaoShiCombatForce(ie.Current.Value);
                needSumPoint += GoodsManager.GetBaoShiStonePoint(ie.Current.Value.GoodsID);
                var attirbVs = string.Empty;
                var AttriName = string.Empty;
                var AttriVal = string.Empty;
                var attirbVals = string.Empty;
                var AttriName_2 = string.Empty;
                var AttriVal_2 = string.Empty;
                var att1 = GetOneAttribVal(ie.Current.Value.GoodsID, out AttriName, out AttriVal,
                    out AttriName_2, out AttriVal_2);
                if (!string.IsNullOrEmpty(att1))
                {
                    int loopIndex = 1;
                    if (!string.IsNullOrEmpty(AttriName_2))
                    {
                        loopIndex = 2;
                    }
                    for (int index = 0; index < loopIndex; index++)
                    {
                        var txtCell = NGUITools.AddChild(table.gameObject, satribObj);
                        if (index == 0)
                        {
                            GetLabel("AttribNames", txtCell).text = " " + att1;
                        }
                        else
                        {
                            GetLabel("AttribNames", txtCell).text = " " + AttriName_2 + "：" + AttriVal_2;
                        }
                        var goods = ConfigVO<GoodVO>.Instance.GetData(ie.Current.Value.GoodsID);
                        GetLabel("BaoShiName", txtCell).text = goods.Title;
                        GetLabel("AttribAddVals", txtCell).text = string.Empty;
                        if (baoShiVO != null)
                        {
                            var value = baoShiVO.GemToGroove + string.Empty;
                            switch (value)
                            {
                                case "1": //红
                                    defaultsprite = "BaoShiCaoWei_Hong_Lv";
                                    break;
                                case "2": //绿
                                    defaultsprite = "BaoShiCaoWei_Lv_Xiao";
                                    break;
                                case "3": //蓝
                                    defaultsprite = "BaoShiCaoWei_Lan_Xiao";
                                    break;
                                case "4": //黄
                                    defaultsprite = "BaoShiCaoWei_Huang_Xiao";
                                    break;
                            }
                        }
                        GetSprite("BaoShiIconBg", txtCell).spriteName = defaultsprite;

                        var goodData = ConfigVO<GoodVO>.Instance.GetData(ie.Current.Value.GoodsID);
                        if (goodData != null)
                        {
                            GetNetImage(BaoShiIcon, txtCell).URL =
                                string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", goodData.IconCode);
                        }

                        txtCell.SetActive(true);
                    }
                }
            }
            table.repositionNow = true;
            GetLabel("ZhanDouLiVal").text = Localization.Get("STR_ZHANDOULI5438") + (int)needSumCombat;
            m_PointVal.text = string.Format(Localization.Get("STR_BAOSHIDIANSHU317"), (int)needSumPoint);
            m_ShowZhanLiAndPointValue.SetActive(true);
        }
        GetLabel("ZhanDouLiAddVal").text = string.Empty;
        m_PointAddVal.text = string.Empty;
        double addNeedSumCombat = 0f;
        var addNeedSumPoint = 0;
        var ie2 = SelectedGemDatas.GetEnumerator();
        while (ie2.MoveNext())
        {
            var baoShiVO = ConfigVO<BaoShiVO>.Instance.GetData(ie2.Current.Value.GoodsID);
            addNeedSumCombat += CombatforceCtr.GetBaoShiCombatForce(ie2.Current.Value);
            addNeedSumPoint += GoodsManager.GetBaoShiStonePoint(ie2.Current.Value.GoodsID);

            var attirbVs = string.Empty;
            var AttriName = string.Empty;
            var AttriVal = string.Empty;
            var attirbAddVals = string.Empty;
            var AttriName_2 = string.Empty;
            var AttriVal_2 = string.Empty;
            var att1 = GetOneAttribVal(ie2.Current.Value.GoodsID, out AttriName, out AttriVal,
                out AttriName_2, out AttriVal_2, "[ffffff]", string.Empty, true);

            if (!string.IsNullOrEmpty(att1))
            {
                int loopIndex = 1;
                if (!string.IsNullOrEmpty(AttriName_2))
                {
                    loopIndex = 2;
                }
                for (int index = 0; index < loopIndex; index++)
                {
                    var txtCell = NGUITools.AddChild(table.gameObject, satribObj);
                    if (index == 0)
                    {
                        GetLabel("AttribNames", txtCell).text = " " + AttriName + "：0";
                        GetLabel("AttribAddVals", txtCell).text = "+" + AttriVal;
                    }
                    else
                    {
                        GetLabel("AttribNames", txtCell).text = " " + AttriName_2 + "：0";
                        GetLabel("AttribAddVals", txtCell).text = "+" + AttriVal_2;
                    }
                    var goods = ConfigVO<GoodVO>.Instance.GetData(ie2.Current.Value.GoodsID);
                    GetLabel("BaoShiName", txtCell).text = goods.Title;
                    var goodData = ConfigVO<GoodVO>.Instance.GetData(ie2.Current.Value.GoodsID);
                    if (goodData != null)
                    {
                        GetNetImage(BaoShiIcon, txtCell).URL =
                            string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", goodData.IconCode);
                    }

                    if (baoShiVO != null)
                    {
                        var value = baoShiVO.GemToGroove + string.Empty;
                        switch (value)
                        {
                            case "1": //红
                                defaultsprite = "BaoShiCaoWei_Hong_Lv";
                                break;
                            case "2": //绿
                                defaultsprite = "BaoShiCaoWei_Lv_Xiao";
                                break;
                            case "3": //蓝
                                defaultsprite = "BaoShiCaoWei_Lan_Xiao";
                                break;
                            case "4": //黄
                                defaultsprite = "BaoShiCaoWei_Huang_Xiao";
                                break;
                        }
                    }
                    GetSprite("BaoShiIconBg", txtCell).spriteName = defaultsprite;
                    txtCell.SetActive(true);
                }
            }
        }
        table.repositionNow = true;
        if (addNeedSumCombat > 0 || addNeedSumPoint > 0)
        {
            if (addNeedSumCombat > 0)
                GetLabel("ZhanDouLiAddVal").text = "+" + (int)addNeedSumCombat;
            if (addNeedSumPoint > 0)
                m_PointAddVal.text = string.Format("+{0}", addNeedSumPoint);
            m_ShowZhanLiAndPointValue.SetActive(true);
        }
    }



    /// <summary>
    /// Returns one attribute of a gem from its BaoShiVO: the first positive of Intelligence,
    /// Physical, Strength and Agility, in that order. The result is the colored name with separator
    /// plus the value. It is empty when no value is positive or no config exists.
    /// </summary>
    public static string GetOneAttribValExt(int goodID, out string AttriName, out string AttriVal, string attribColor = "[8dacc8]", string maoHao = "：")
    {
        var resultStr = string.Empty;
        AttriName = string.Empty;
        AttriVal = string.Empty;
        BaoShiVO baoShiVo = ConfigVO<BaoShiVO>.Instance.GetData(goodID);
        if (baoShiVo != null)
        {
            if (baoShiVo.Intelligence > 0)
            {
                AttriName = attribColor + Localization.Get("STR_JIADIAN_ZHILI") + maoHao + "[-]";
                AttriVal = baoShiVo.Intelligence + string.Empty;
            }
            else if (baoShiVo.Physical > 0)
            {
                AttriName = attribColor + Localization.Get("STR_JIADIAN_TILI") + maoHao + "[-]";
                AttriVal = baoShiVo.Physical + string.Empty;
            }
            else if (baoShiVo.Strength > 0)
            {
                AttriName = attribColor + Localization.Get("STR_JIADIAN_LILIANG") + maoHao + "[-]";
                AttriVal = baoShiVo.Strength + string.Empty;
            }
            else if (baoShiVo.Agility > 0)
            {
                AttriName = attribColor + Localization.Get("STR_JIADIAN_MINJIE") + maoHao + "[-]";
                AttriVal = baoShiVo.Agility + string.Empty;
            }
            else
            {
                AttriName = string.Empty;
                AttriVal = string.Empty;
            }
            resultStr = AttriName + AttriVal;
        }
        return resultStr;
    }


    /// <summary>
    /// Formats a goods item's EquipProps. Index 1 is a single percentage, indices 3/4, 5/6, 7/8 and
    /// 9/10 are min/max pairs, and 11–236 except 47 and 48 are single values. The first non-zero
    /// attribute fills AttriName/AttriVal, and each later one overwrites AttriName2/AttriVal2. The
    /// returned text holds at most the first attribute found in indices 1–10 but appends every one
    /// from 11 on.
    /// </summary>
    public static string GetOneAttribVal(int goodID, out string AttriName, out string AttriVal, out string AttriName2, out string AttriVal2, string attribColor = "[7AE47AFF]", string maoHao = "：", bool isAddAtrib = false)
    {
        string resultStr = string.Empty;
        AttriName = string.Empty;
        AttriVal = string.Empty;
        AttriName2 = string.Empty;
        AttriVal2 = string.Empty;
        string AttriName_temp = string.Empty;
        int i = 0;
        int iIndex;
        int iIndexNext;
        var goods = ConfigVO<GoodVO>.Instance.GetData(goodID);
        var EquipProps = goods.EquipProps;

        bool isFirstHas = true;
        // 攻击力格上下限
        for (i = 1; i <= 10; i += 2)
        {
            AttriName_temp = Global.GetLang(ExtPropIndexes.ExtPropIndexChineseNames[i]);
            if (i == 1)
            {
                // Percent values are multiplied by 100 and truncated, so 0.055 shows as 5%.
                if (EquipProps[i] != 0)
                {
                    if (string.IsNullOrEmpty(resultStr))
                    {
                        resultStr = string.Format(attribColor + "{0}+" + maoHao + "[-] {1}%",
                            AttriName_temp, (int)(EquipProps[i] * 100));
                    }

                    if (isFirstHas)
                    {
                        isFirstHas = false;
                        AttriName = attribColor + AttriName_temp + "[-]";
                        AttriVal = (int)(EquipProps[i] * 100) + "%";
                    }
                    else
                    {
                        AttriName2 = attribColor + AttriName_temp + "[-]";
                        AttriVal2 = (int)(EquipProps[i] * 100) + "%";
                    }
                }
            }
            else
            {
                iIndex = i;
                iIndexNext = (i + 1);
                // A pair shows if either bound is non-zero. Example: EquipProps[3] = 10 and [4] =
                // 20 give AttriVal "10 - 20", or just "20" when isAddAtrib. As the second
                // attribute, the same pair gives "10-20".
                if (EquipProps[iIndex] != 0 || EquipProps[iIndexNext] != 0)
                {
                    var attribValStr = EquipProps[iIndex];
                    var attribValMaxStr = EquipProps[iIndexNext];
                    if (isFirstHas)
                    {
                        isFirstHas = false;
                        if (isAddAtrib)
                        {//如果是属性增加，只显示最大属性
                            if (string.IsNullOrEmpty(resultStr))
                            {
                                resultStr += string.Format(attribColor + "{0}" + maoHao + "[-]{1}"
                                    , AttriName_temp, (int)attribValMaxStr);
                            }
                            AttriVal = string.Format("{0}", (int)attribValMaxStr);
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(resultStr))
                            {
                                resultStr += string.Format(attribColor + "{0}" + maoHao + "[-]{1}-{2}"
                                    , AttriName_temp, (int)attribValStr, (int)attribValMaxStr);
                            }
                            AttriVal = string.Format("{0} - {1}", (int)attribValStr, (int)attribValMaxStr);
                        }

                        AttriName = attribColor + AttriName_temp + "[-]";
                    }
                    else
                    {
                        if (isAddAtrib)
                        {//如果是属性增加，只显示最大属性
                            if (string.IsNullOrEmpty(resultStr))
                            {
                                resultStr += string.Format(attribColor + "{0}" + maoHao + "[-]{1}"
                                    , AttriName_temp, (int)attribValMaxStr);
                            }
                            AttriVal2 = string.Format("{0}", (int)attribValMaxStr);
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(resultStr))
                            {
                                resultStr += string.Format(attribColor + "{0}" + maoHao + "[-]{1}-{2}"
                                    , AttriName_temp, (int)attribValStr, (int)attribValMaxStr);
                            }
                            AttriVal2 = string.Format("{0}-{1}", (int)attribValStr, (int)attribValMaxStr);
                        }
                        AttriName2 = attribColor + AttriName_temp + "[-]";
                    }
                }
            }
        }

        for (i = 11; i < 237; i++)
        {
            if (i == 47
               || i == 48)
                continue;
            if (EquipProps[i] != 0)
            {
                AttriName_temp = Global.GetLang(ExtPropIndexes.ExtPropIndexChineseNames[i]);
                var attribValStr = EquipProps[i];
                // An ExtPropIndexPercents value of 1 formats as a percentage and 0 as a plain
                // number. Any other value adds nothing for that index.
                if (ExtPropIndexes.ExtPropIndexPercents[i] == 1)
                {
                    if (goods.Categoriy == 8 && i == 24)//项链，不显示血池
                    {
                        continue;
                    }
                    else
                    {
                        resultStr += string.Format(attribColor + "{0}" + maoHao + "[-] {1}%",
                        AttriName_temp, (int)(attribValStr * 100));

                        if (isFirstHas)
                        {
                            isFirstHas = false;
                            AttriName = attribColor + AttriName_temp + "[-]";
                            AttriVal = (int)(attribValStr * 100) + "%";
                        }
                        else
                        {
                            AttriName2 = attribColor + AttriName_temp + "[-]";
                            AttriVal2 = (int)(attribValStr * 100) + "%";
                        }
                    }
                }
                else if (ExtPropIndexes.ExtPropIndexPercents[i] == 0)
                {
                    resultStr += string.Format(attribColor + "{0}" + maoHao + "[-]{1}",
                        AttriName_temp, (int)(attribValStr));
                    if (isFirstHas)
                    {
                        isFirstHas = false;
                        AttriName = attribColor + AttriName_temp + "[-]";
                        AttriVal = (int)(attribValStr) + string.Empty;
                    }
                    else
                    {
                        AttriName2 = attribColor + AttriName_temp + "[-]";
                        AttriVal2 = (int)(attribValStr) + string.Empty;
                    }
                }
            }
        }
        return resultStr;
    }
}
