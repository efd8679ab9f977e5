/*
 * Shows a popup that lists the ways to get a given currency or item and sends the player to the
 * screen each entry links to. Entries are read once from the BaoDianVO config and grouped by tab
 * type in tabType2Data. After the window opens, a caller passes a type to SetWindowType. That call
 * sets the title, may show an item tip, and fills the grid with the entries for that type that
 * pass IsShow. Clicking an entry runs the cross-server, requirement and feature checks, notifies
 * the caller's callback, closes this window and opens the linked window with its SubLink option.
 * SetWindowType uses widgets resolved in InitializeComponent, so it must run after the layout has
 * loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.Common;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using Server.Data;

/// <summary>
/// Holds the widget references resolved from the loaded layout, the tab-type lookup, the
/// cross-server link list and the callback supplied by SetWindowType.
/// </summary>
public class BaodianUILogic : SelroRel
{
    #region cs down list
    /// <summary>
    /// 引导类型
    /// </summary>
    public enum GuideType
    {
        /// <summary>
        /// 需要金币
        /// </summary>
        NeedJinbi = 1,
        /// <summary>
        /// 需要元宝
        /// </summary>
        NeedYuanBao = 2,
        /// <summary>
        /// 需要融炼
        /// </summary>
        NeedRongLian = 3,
        /// <summary>
        /// 需要成就
        /// </summary>
        NeedChengJiu = 4,
        /// <summary>
        /// 需要声望
        /// </summary>
        NeedShengWang = 5,
        /// <summary>
        /// 需要寻宝积分
        /// </summary>
        NeedXunBaoJiFen = 6,
        /// <summary>
        /// 需要帮会资金
        /// </summary>
        NeedBangHuiZiJin = 7,
        /// <summary>
        /// 需要钻石
        /// </summary>
        NeedBindZuanShi = 9,
        /// <summary>
        /// 需要军功
        /// </summary>
        NeedJunGong = 10,
        /// <summary>
        /// 需要战魂币
        /// </summary>
        NeedZhanHunBi = 11,
        /// <summary>
        /// 需要精灵币
        /// </summary>
        NeedJingLingBi = 12,
        /// <summary>
        /// 需要勇者积分
        /// </summary>
        NeedYongZheJiFen = 13,
        /// <summary>
        /// 需要装备
        /// </summary>
        NeedZhuangBei = 109,
        /// <summary>
        /// 需要占长币
        /// </summary>
        NeedZhanChangBi = 110,
        /// <summary>
        /// 需要经验
        /// </summary>
        NeedExp = 111,
        /// <summary>
        /// 需要战功
        /// </summary>
        NeedZhanGong = 112,
        /// <summary>
        /// 需要魂晶
        /// </summary>
        NeedHunJing = 113,
        /// <summary>
        /// 需要巨龙积分
        /// </summary>
        NeedDragonJifen = 114,
        /// <summary>
        /// 需要巨龙币
        /// </summary>
        NeedDragonMoneyRe = 115,
        /// <summary>
        /// 幸运币
        /// </summary>
        LuckMoney = 116,
        /// <summary>
        /// 灵晶
        /// </summary>
        LingJing = 117,
        /// <summary>
        /// 宠物积分
        /// </summary>
        NeedPetJifeng = 118,
        /// <summary>
        /// 饰品积分
        /// </summary>
        NeedShiPinJifeng = 119,
        /// <summary>
        /// 饰品分魔值
        /// </summary>
        NeedShiPinFenMo = 120,
        /// <summary>
        /// 锻炼积分
        /// </summary>
        JinDuan = 6010,
        /// <summary>
        /// 装备强化
        /// </summary>
        NeedEquipPower = 6011,
        NeedElementGuardMoney = 26004,
    }
    #endregion



    /// <summary>
    /// Each of these constants is the name of a child object that InitializeComponent looks up in
    /// the loaded layout.
    /// </summary>
    private const string closeBtn = "closeBtn";

    private const string jiantou = "jiantou";

    private const string bak = "bak";

    private const string itemName = "itemName";

    private const string item = "item";

    private const string Grid = "Grid";

    private const string Background = "Background";

    private const string Body = "Body";

    private const string GGoodTipsPart = "GGoodTipsPart";

    protected const string n_GEquipTipsPart = "GEquipTipsPart";

    private TMButton m_closeBtn;

    private UISprite m_jiantou;

    private UISprite m_bak;

    private UILabel m_itemName;

    private GameObject m_item;

    private UIGrid m_Grid;

    private UITexture m_Background;

    private GameObject m_Body;

    private GGoodTips m_GGoodTipsPart;

    protected GEquipTips m_GEquipTipsPart;

    /// <summary>
    /// Maps a tab type, the same number SetWindowType receives, to its entries. An entry whose
    /// TabType is "1,9" is listed under both 1 and 9. The map is filled only while empty, so it
    /// keeps its contents across repeated opens.
    /// </summary>
    DictionaryView<int, List<BaoDianVO>> tabType2Data = new DictionaryView<int, List<BaoDianVO>>(); 

    /// <summary>
    /// Holds Link values whose entries stay visible but refuse the click while on a cross-server
    /// map. KuaFuNotShow reads this list, while IsShow hides entries using their KuaFuIsHide flag
    /// instead.
    /// </summary>
    List<int> kuafuList = new List<int>() { 574, 252, 253, 21, 94, 113,116, 76, 86, 214, 118, 189, 83, 59, 350, 79, 384, 308, 394, 403, 70, 269, 267 };//跨服不能点 

    /// <summary>
    /// Set by SetWindowType. A successful click calls it with default event args and then calls
    /// Close, which calls it again with ID -100.
    /// </summary>
    DPSelectedItemEventHandler CallBack;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_BaodianGuide;
    }

    //当前界面的窗口等级
    public override E_UIWindow_Level UIWindowLevel()
    {
        // While the settlement window is open, this popup uses the parent level instead of the
        // message-box level.
        CopyJieSuanUILogic copyJieSuanUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic) as CopyJieSuanUILogic;
        if (copyJieSuanUILogic != null && copyJieSuanUILogic.isOpen())
        {
            return E_UIWindow_Level.E_UIWindow_Level_Parent;
        }
        return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }
    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Plays the error sound every time the layout finishes loading.
        RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Game_Error");

    }
    protected override void InitializeComponent(bool bSuccess)
    {
        m_GGoodTipsPart = GetGameObject(GGoodTipsPart).GetComponent<GGoodTips>();

        m_GEquipTipsPart = GetGameObject(n_GEquipTipsPart).GetComponent<GEquipTips>();

        m_Body = GetGameObject(Body);

        m_closeBtn = GetTMButton(closeBtn);

        m_jiantou = GetSprite(jiantou);

        m_bak = GetSprite(bak);

        m_itemName = GetLabel(itemName);

        m_item = GetGameObject(item);

        m_Grid = GetGrid(Grid);

        m_Background = GetUITexture(Background);

        UIEventListener.Get(m_bak.gameObject).onClick = (go) =>
        {
            CloseBak();
            Close();
        };
        if (m_Background)
        {
            UIEventListener.Get(m_Background.gameObject).onClick = (go) =>
                {
                    CloseBak();
                    Close();
                };
        }
        if (tabType2Data.Count == 0)
        {
            LoadBaoDianList();
        }

        m_closeBtn.MouseLeftButtonUp = (go) =>
        {
            CloseBak();
            Close();
        };

        if (m_Background != null && m_Background.mainTexture == null)
        {
            m_Background.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
        }
    }
    /// <summary>
    /// 模糊背景贴图bug临时解决方案
    /// </summary>
    public void CloseBak()
    {
        // The Unity object truth tests also catch destroyed objects. Clearing mainTexture after
        // the release makes any later call a no-op, which matters because the click handlers call
        // this and then Close calls it again.
        if (m_Background && m_Background.mainTexture)
        {
            UIManage.GetInstance().ReleaseBlurSceneBackground(
                m_Background.mainTexture as RenderTexture, false);
            m_Background.mainTexture = null;
        }
    }
    public override void Close()
    {
        CloseBak();
        // Closing this popup makes an open skill window show its skeleton model again.
        if (SkillUILogic.Instance != null && SkillUILogic.Instance.isOpen() == true)
        {
            SkillUILogic.Instance.ShowSkeletonModel();
        }
        if (CallBack != null)
        {
            var em = new DPSelectedItemEventArgs();
            // ID -100 lets the callback tell a close apart from the default-args call made by an
            // entry click.
            em.ID = -100;
            CallBack(this, em);
        }
        base.Close();
    }

    /// <summary>
    /// Closes the window at once when the config has no entries. Otherwise each entry is added
    /// under every non-blank comma-separated tab number.
    /// </summary>
    private void LoadBaoDianList()
    {
        ListView<BaoDianVO> list = BaoDianVO.GetAllData();
        if (list == null || list.Count == 0)
        {
            Close();
            return;
        }

        for (int i = 0; i < list.Count; i++)
        {
            BaoDianVO vo = list[i];
            string[] types = vo.TabType.Split(',');
            for (int j = 0; j < types.Length; j++)
            {
                List<BaoDianVO> vos = null;
                if (types[j].Trim().Length == 0)
                    continue;
                int type = -1;
                try
                {
                    // Convert.ToInt32 accepts surrounding spaces, so a TabType of "1, 9" still
                    // yields 9.
                    type = Convert.ToInt32(types[j]);
                }
                catch (Exception e)
                {
                    MUDebug.LogError(e.Message);
                }

                // The list for a tab is created before the Link filter runs, so a tab key can
                // exist with an empty list.
                if (!tabType2Data.TryGetValue(type, out vos))
                {
                    vos = new List<BaoDianVO>();
                    tabType2Data.Add(type, vos);
                }

                // An entry with Link 251 is left out of every tab while function 3130 is
                // forbidden. The check happens at load, so it reflects the state when the list was
                // first built.
                if (vo.Link == 251
                   && Global.IsForbidFun(3130))
                {
                    continue;
                }
                else
                {
                    vos.Add(vo);
                }
            }

        }

    }

    public override void Open()
    {
        // Reopening an already open popup runs Close first, so the callback gets its -100 call and
        // the blur texture is released before the layout loads again.
        if (isOpen() == true)
        {
            Close();
        }
        base.Open();

        LoadUIByPath(UIConst.UI_BAODIAN_GUIDE_PATH);
        OpenForm();
    }

    /// <summary>
    /// The known currency ids choose a localized title. For example, 9 gives STR_FENZUAN2333 and
    /// 26004 gives STR_HUNBI310. Any other number is treated as a goods ID.
    /// </summary>
    public void SetWindowType(int type, string customLinkIDs = "", string customTitle = "", DPSelectedItemEventHandler callback = null)
    {
        CallBack = callback;
        if (type == 1)//金币
        {
            m_itemName.text = Localization.Get("STR_Common_Gold");
        }
        else if (type == 2)//钻石
        {
            m_itemName.text = Localization.Get("STR_GUAJI_ZuanShi");
        }
        else if (type == 3)//融炼
        {
            m_itemName.text = Localization.Get("STR_MOTIE1899");
        }
        else if (type == 4)//成就
        {
            m_itemName.text = Localization.Get("STR_CHENGJIUDIAN1894");
        }
        else if (type == 5)//声望
        {
            m_itemName.text = Localization.Get("STR_SHENGWANGZHI1912");
        }
        else if (type == 6)//寻宝积分
        {
            m_itemName.text = Localization.Get("STR_QIFUJIFEN5419");
        }
        else if (type == 7)//帮会资金
        {
            m_itemName.text = Localization.Get("STR_ZHANMENGZIJIN5420");
        }
        else if (type == 112)//帮会贡献
        {
            m_itemName.text = Localization.Get("STR_ZHANMENGGONGXIAN2973");
        }
        else if (type == 109)//装备
        {
            m_itemName.text = Localization.Get("STR_Common_Equip");
        }
        else if (type == 9)//绑钻
        {
            m_itemName.text = Localization.Get("STR_FENZUAN2333");
        }
        else if (type == 114)//巨龙积分
        {
            m_itemName.text = Localization.Get("STR_JULONGJIFEN5421");
        }
        else if (type == 118)//精灵积分
        {
            m_itemName.text = Localization.Get("STR_JINGLINGJIFEN5422");
        }
        else if (type == 115)//巨龙币
        {
            m_itemName.text = Localization.Get("STR_JULONGBI5423");
        }
        else if (type == 12)//精灵币
        {
            m_itemName.text = Localization.Get("STR_JINGLINGBI5424");
        }
        else if (type == 120)//灵文秘术数量 noneedlocal
        {
            m_itemName.text = Localization.Get("STR_LINGWEN314");
        }
        else if (type == 117)//灵晶
        {
            m_itemName.text = Localization.Get("STR_LINGJING1919");
        }
        else if (type == 119)//饰品积分
        {
            m_itemName.text = Localization.Get("STR_SHIPINJIFEN315");
        }
        else if (type == 6011)//装备强化
        {
            m_itemName.text = TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_NAME");
        }
        else if (type == 26004)	//灵耗值
        {
            m_itemName.text = Localization.Get("STR_HUNBI310");
        }
        else
        {
            // For a goods ID, the title becomes the goods Title and the item tip is shown beside
            // the list. If no goods match, the label keeps whatever text it had before.
            GoodVO goods = ConfigVO<GoodVO>.Instance.GetData(type);
            if (goods != null)
            {
                m_itemName.text = goods.Title;
                //处理配要显示的礼包物品的ID
                GoodsData gd = new GoodsData();
                gd.GoodsID = goods.ID;
                this.ShowGoodsTip(gd);
            }
        }
        // The grid is filled for every type, including goods IDs, so tabType2Data must use the
        // same numbers.
        SetGrid(type);
    }

    /// <summary>
    /// Clones the hidden m_item template once for each shown entry. Each clone is named after its
    /// index in the source list, so a skipped entry leaves a gap, for example clones named 0 and 2.
    /// The grid is repositioned and the scroll view reset even when the type has no entries.
    /// </summary>
    private void SetGrid(int type)
    {
        List<BaoDianVO> list = null;
        if (tabType2Data.TryGetValue(type, out list))
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null && !IsShow(list[i]))
                {
                    continue;
                }
                GameObject goitem = UnityEngine.Object.Instantiate<GameObject>(m_item);
                goitem.name = i.ToString();
                m_Grid.AddChild(goitem.transform);
                // Keeps the clone's x and y but sets z to 0, so it sits on the grid's plane.
                goitem.transform.localPosition = new Vector3(goitem.transform.localPosition.x, goitem.transform.localPosition.y, 0);
                goitem.SetActive(true);
                if (list[i] != null)
                {
                    InitItem(list[i], goitem, type);
                }
            }
        }

        m_Grid.Reposition();
        // Requires the grid's parent to carry a UIScrollView. ResetPosition scrolls the refilled
        // list back to its start.
        m_Grid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }
    /// <summary>
    /// On a cross-server map, hides entries flagged KuaFuIsHide. It also hides store entries with
    /// SubLink 600 unless the guild system is open and the role's Faction is not 0.
    /// </summary>
    bool IsShow(BaoDianVO vo)
    {
        if (Global.isKuaFuMap(-1) && vo.KuaFuIsHide)
        {
            return false;
        }
        if (vo.Link == (int)E_UIWindows_Type.E_UIWindow_STOREUI
            && vo.SubLink == 600)
        {
            if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.BangHuiSystem) == false ||Global.Data.roleData.Faction==0 )
            {
                return false;
            }
        }
     
        return true;
    }
    /// <summary>
    /// Returns true on a cross-server map when the entry's Link is in kuafuList or the entry ID is
    /// 32. Such entries stay in the list, and the click handler shows a hint instead of acting.
    /// </summary>
    bool KuaFuNotShow(BaoDianVO vo)
    {
        if (vo == null)
        {
            return false;
        }
        if (kuafuList.Contains(vo.Link) && Global.isKuaFuMap(-1))
        {
            return true;
        }

        if (vo.ID == 32 && Global.isKuaFuMap(-1))	//跨服状态下屏蔽战纹引导
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Holds the "choosen" highlight currently shown, so SetSelectStatus can hide it when another
    /// entry is picked.
    /// </summary>
    UISprite tmpSprite;
    private void InitItem(BaoDianVO data, GameObject go, int type = 0)
    {
        ShowNetImage image = go.transform.Find("slot").Find("icon").GetComponent<ShowNetImage>();
        // An Image value of "gold" loads NetImages/GameRes/Images/BaoDian/gold.png.
        image.URL = "NetImages/GameRes/Images/BaoDian/" + data.Image + ".png";
        go.transform.Find("Label").GetComponent<UILabel>().text = data.Name;

        // On click, steps run in this order: cross-server refusal, highlight, requirement check,
        // time-limit check, callback, close, link-specific gates, opening the target and applying
        // SubLink. A failure at any step returns early.
        UIEventListener.Get(go).onClick = (obj) =>
        {
            if (KuaFuNotShow(data))
            {
                Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626")); //因跨服无法达成条件
                return;
            }

            // The highlight is set before the requirement check, so the entry appears selected
            // even when the click then fails.
            UISprite tmpSprite = go.transform.Find("choosen").GetComponent<UISprite>();
            if (tmpSprite != null)
            {
                SetSelectStatus(tmpSprite);
            }
            string desc = string.Empty;
            // A failed requirement shows its message and closes the popup. The time-limit refusal
            // below leaves the popup open.
            if (!ConditionCheck(data, out desc))
            {
                Super.HintMainText(desc);
                Close();
                return;
            }

            //限时引导：如果是新符魔幻境，活动开启才跳转到相应界面进行引导
            if (data.Link == (int)E_UIWindows_Type.E_UIWindows_TimeLimitActivityRoom)
            {
                if (!Global.Data.xinFuKuangHuanIsOpen)
                {
                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_WithoutTime"));
                    return;
                }
            }

            if (CallBack != null)
            {
                var em = new DPSelectedItemEventArgs();
                CallBack(this, em);
            }
            Close();

            if (data.Link == (int)E_UIWindows_Type.E_UIWindow_GOU)
            {
                // The buy window reads these statics, so they are set before that window opens
                // further down.
                BuyUILogic.selectIndex = type;
                BuyUILogic.selectGoodsName = m_itemName.text;
            }
            else if (data.Link == (int)E_UIWindows_Type.E_UIWindow_MINGWENUI)
            {
                // If the MingWen window is already open, SubLink 0, 1 or 2 switches its tab and
                // the handler returns without opening anything else.
                MingWenLogic uiInstance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_MingWenUI) as MingWenLogic;
                if (uiInstance != null && uiInstance.isOpen())
                {
                    if (data.SubLink == 0)
                    {
                        uiInstance.MingWen_Click(uiInstance.m_MingWen.gameObject);
                    }
                    else if (data.SubLink == 1)
                    {
                        uiInstance.XiLianBtn_Click(uiInstance.m_XiLian.gameObject);
                    }
                    else if (data.SubLink == 2)
                    {
                        uiInstance.HuiShou_Click(uiInstance.m_HuiShou.gameObject);
                    }
                    return;
                }
            }
            else if (data.Link == (int)E_UIWindows_Type.E_UIWindow_AtheismUILogic
                || data.Link == (int)E_UIWindows_Type.E_UIWindow_RonglianUILogic)
            {
                bool btnOpened = true;
                bool isForbid = Global.IsForbidFun(2915);
                bool hasMingwen = GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.GodTreasure);
                // These links are refused on cross-server maps. Otherwise they need the
                // GodTreasure feature to be open and function 2915 not to be forbidden.
                if (Global.isKuaFuMap(-1))
                {
                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_ISKUAFU"));
                    Close();
                    return;
                }
                if (btnOpened == false || hasMingwen == false || isForbid == true)
                {
                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_SYSTEMOPEN"));
                    Close();
                    return;
                }
            }
            else if (data.Link == (int)E_UIWindows_Type.E_UIWindow_ZhulingUI)
            {
                // The ZhuLing link needs its feature open and function 51 not forbidden.
                bool isOpen = GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ZhuLing);
                bool isForbid = Global.IsForbidFun(51);
                if (isOpen == false || isForbid == true)
                {
                    Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_SYSTEMOPEN"));
                    Close();
                    return;
                }
            }

            bool isOpenPublicUI = false;
            //如果打开的是公共界面且该界面已打开，那么不再重复打开
            SelroRel uIInstanceByType = GameUIFrameLogic.GetInstance().GetUIInstanceByType((E_UIWindows_Type)data.Link);
            // A public window that is already open is not opened a second time. The rest of the
            // handler still runs, so its SubLink is still applied.
            if (uIInstanceByType != null && uIInstanceByType.isOpen() && TMUITool.IsContainPublicUI((E_UIWindows_Type)data.Link))
            {
                isOpenPublicUI = true;
            }

            //底界面没打开时才打开底界面
            if (!GameAppRoot.m_MainGame.NewStage.gameObject.activeSelf)
            {
                //跳转时不再打开商城底界面
                if (!isOpenPublicUI)
                {
                    GameStoreBaseUILogic baseStoreUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_BaseStore) as GameStoreBaseUILogic;
                    // Clears the store's OnClose so a return action set by an earlier store jump
                    // cannot fire when this new jump replaces the screen.
                    if (baseStoreUI != null && baseStoreUI.isOpen() == true && baseStoreUI.OnClose != null)
                    {
                        baseStoreUI.OnClose = null;
                    }
                    TMUITool.UI((E_UIWindows_Type)data.Link);
                }

                var target = GameUIFrameLogic.GetInstance().GetUIInstanceByType((E_UIWindows_Type)data.Link);
                if (target != null && target.isOpen())
                {
                    U3DUtils.AddChild(GameAppRoot.m_MainGame.SpecialStage.gameObject, target.aTmUIPanel.gameObject);
                }
            }
            else if (data.Link > 0)
            {
                if (!isOpenPublicUI)
                {
                    GameStoreBaseUILogic baseStoreUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_BaseStore) as GameStoreBaseUILogic;
                    if (baseStoreUI != null && baseStoreUI.isOpen() == true && baseStoreUI.OnClose != null)
                    {
                        baseStoreUI.OnClose = null;
                    }
                    // When NewStage is active, only positive Link values are opened, using the
                    // four-flag overload. A Link of 0 or less opens nothing on this path.
                    TMUITool.UI((E_UIWindows_Type)data.Link, true, true, true, true);
                }
            }

            if (data.Link == (int)E_UIWindows_Type.E_UIWindow_STOREUI)
            {
                GameStoreBaseUILogic uiInstance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_BaseStore) as GameStoreBaseUILogic;
                if (uiInstance != null && uiInstance.isOpen() && data.SubLink >= 0)
                {
                    // Selects the store page given by SubLink. If a window at the store's level
                    // was closed before, closing the store later reopens that window through the
                    // captured lastCloseWinType.
                    uiInstance.SetStore(data.SubLink);
                    E_UIWindows_Type lastCloseWinType = GameUIFrameLogic.GetInstance().GetLastClosedWinType(uiInstance.UIWindowLevel());
                    if (lastCloseWinType != E_UIWindows_Type.E_UIWindows_Invalid)
                    uiInstance.OnClose = () =>
                            {
                                TMUITool.UI(lastCloseWinType);
                            };
                }
            }
            else if (data.Link == (int)E_UIWindows_Type.E_UIWindows_FuLiPartOpenByGift)
            {
                FuLiPartLogic uiInstance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_FuLiLogic) as FuLiPartLogic;
                if (uiInstance != null && uiInstance.isOpen() && data.SubLink >= 0)
                {
                    // SubLink is cast to a window type and passed on to the welfare window to
                    // choose its button.
                    uiInstance.ClickButtonByIndex((E_UIWindows_Type)data.SubLink);
                }
            }
            else if (data.Link == (int)E_UIWindows_Type.E_UIWindow_MINGWENUI)
            {
                MingWenLogic uiInstance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_MingWenUI) as MingWenLogic;
                if (uiInstance != null && uiInstance.isOpen())
                {
                    if (data.SubLink == 1)
                    {
                        uiInstance.XiLianBtn_Click(uiInstance.m_XiLian.gameObject);
                    }
                    else if (data.SubLink == 2)
                    {
                        uiInstance.HuiShou_Click(uiInstance.m_HuiShou.gameObject);
                    }
                }
            }
        };
    }

    /// <summary>
    /// Hides the previous highlight before showing the new one. Clicking the same entry twice hides
    /// and reshows the same sprite, so it stays visible.
    /// </summary>
    private void SetSelectStatus(UISprite sprite)
    {
        if (tmpSprite != null)
        {
            tmpSprite.gameObject.SetActive(false);
            tmpSprite = null;
        }
        tmpSprite = sprite;
        tmpSprite.gameObject.SetActive(true);
    }

    /// <summary>
    /// Static, so other code can test an entry's requirement. Null data returns false with an empty
    /// desc.
    /// </summary>
    public static bool ConditionCheck(BaoDianVO data, out string desc)
    {
        bool conditionMet = true;
        desc = string.Empty;
        if (data == null)
        {
            return false;
        }
        int type = data.Type;
        // A Type other than 1, 2 or 3 leaves conditionMet true, so that source has no requirement.
        switch (type)
        {
            case 1://判断人物等级
                {
                    int neiZhanzhao = data.NeedZhuanSheng; //需要转生
                    int neiJunjie = data.NeedLevel; //需要等级
                    // Combines rebirth count and level into one number so rebirth is compared
                    // first. Needing rebirth 2, level 50 gives 250. Rebirth 1, level 99 gives 199
                    // and fails. Rebirth 3, level 1 gives 301 and passes. This ordering holds for
                    // levels 0 to 99.
                    int role = Global.Data.roleData.ChangeLifeCount * 100 + Global.Data.roleData.Level;
                    int need = neiZhanzhao * 100 + neiJunjie;
                    conditionMet = role >= need;
                    if (!conditionMet)
                        desc = Localization.Get("STR_XUYAODENGJI5426") + Global.SetLevel(neiJunjie); //需要等级
                }
                break;
            case 2://判断所需任务是否完成
                {
                    int taskId = data.NeedTask;
                    // Compares task IDs numerically. Any completed main task ID at or above
                    // NeedTask passes, even if it is not that exact task.
                    conditionMet = Global.Data.roleData.CompletedMainTaskID >= taskId;
                    if (!conditionMet)
                    {
                        String taskName = TaskVOLogic.GetTaskTitleByID(taskId);
                        // A missing task title is replaced with an empty string and logged, so the
                        // message still shows its prefix.
                        if (taskName == null)
                        {
                            taskName = String.Empty;
                            MUDebug.LogError("所需任务未找到，ID：" + taskId);
                        }
                        desc = Localization.Get("STR_XUYAOWANCHENGRENWU5427") + taskName; //需要完成任务;
                    }
                }
                break;
            case 3://判断VIP等级是否达到要求
                {
                    int currentVip = Global.Data.roleData.VIPLevel;
                    int needVip = data.NeedVIPLevel;
                    conditionMet = currentVip >= needVip;
                    // The message is the localized prefix followed by the raw VIP number, for
                    // example prefix + "5".
                    if (!conditionMet)
                        desc = Localization.Get("STR_XUYAO5428") + needVip; //需要VIP
                }
                break;
        }
        return conditionMet;
    }
    /// <summary>
    /// 显示物品tip
    /// </summary>
    /// <param name="data">要显示的物品，为null时隐藏tip</param>
    private void ShowGoodsTip(GoodsData data)
    {
        // A null argument puts the body and background back at the origin and hides both tip
        // panels.
        if (null == data)
        {
            m_Body.transform.localPosition = Vector3.zero;
            if (m_Background)
            {
                m_Background.transform.localPosition = Vector3.zero;
            }
            m_GGoodTipsPart.gameObject.SetActive(false);
            m_GEquipTipsPart.gameObject.SetActive(false);
            return;
        }

        GoodVO good = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
        // When the goods config is missing, the error is logged and the layout and tips stay as
        // they were.
        if (good == null)
        {
            MUDebug.LogError("goodvo为null,goodID=" + data.GoodsID);
            return;
        }

        Vector3 tipPos = new Vector3(-220, 10, 0);
        // Equipment uses the equip tip at (-250, 10) and shifts the body 174 units right. The
        // background is not moved in this branch.
        if (good.Categoriy == (int)GoodsType.TYPE_EQUIP)
        {
            m_GEquipTipsPart.gameObject.SetActive(true);
            m_GEquipTipsPart.RenderTips(GoodsOwnerTypes.SysGifts, data);

            m_Body.transform.localPosition = new Vector3(174, 0, 0);
            m_GEquipTipsPart.transform.localPosition = new Vector3(-250, 10, 0);
        }
        else if (good.Categoriy != (int)GoodsCatagory.PET_EQUIP && good.Categoriy != (int)GoodsCatagory.ELEMENT_CARD)
        {
            m_GGoodTipsPart.gameObject.SetActive(true);
            m_GGoodTipsPart.RenderTips(GoodsOwnerTypes.SysGifts, data);

            m_Body.transform.localPosition = new Vector3(174, 0, 0);
            m_GGoodTipsPart.transform.localPosition = tipPos;
            if (m_Background)
            {
                m_Background.transform.localPosition = new Vector3(-174, 0, 0);
            }
        }
    }
}
