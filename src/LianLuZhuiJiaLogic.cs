/*
 * Runs the screen where the player picks a piece of gear, sees its current append level and
 * attribute, and pays materials and currency to raise that level by one. InitializeComponent wires
 * the widgets and opens the equipped tab. A tab click rebuilds the left list through SelectEquip
 * and SortFunction, then selects an entry. ItemPrefabClick stores nowID, nowName and nowCategoriy
 * and calls SetLeftData, which asks the server for next-level values. SeverData fills the right
 * panel from that reply. nowZhuiJiaType (0 equipment, 1 mount gear) decides which goods are
 * listed, and isReFresh with NowList decides whether a tab click rebuilds.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using AldaRix.GameEngine.Network;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.Common;
using AldaRix.UIEngine;

/// <summary>
/// Holds the widgets found by name after load, plus the selection state that the left list, the
/// right panel and both server handlers read and write.
/// </summary>
public class LianLuZhuiJiaLogic : SelroRel
{
    /// <summary>
    /// Each constant is the child name passed to a lookup, so the loaded UI must contain an object
    /// spelled exactly like the value. For example, the upgrade button is found under "QianHuaBtn".
    /// </summary>
    protected const string n_TopLabel = "TopLabel";
    protected const string n_ChengGongLv = "ChengGongLv";
    protected const string n_ZhuiLast = "ZhuiLast";
    protected const string n_ZhuiNext = "ZhuiNext";
    protected const string n_ShuXingName = "ShuXingName";
    protected const string n_ShuXingLastValue = "ShuXingLastValue";
    protected const string n_ShuXingNextValue = "ShuXingNextValue";
    protected const string n_toggle = "toggle";
    protected const string n_ChuanDaiBtn = "ChuanDaiBtn";
    protected const string n_BeiBaoBtn = "BeiBaoBtn";
    protected const string n_ItemPrefab = "ItemPrefab";
    protected const string n_CostType = "CostType";
    protected const string n_Slider = "Slider";
    protected const string n_ItemPrefabGrid = "ItemPrefabGrid";
    protected const string n_MainGoodsGrid = "MainGoodsGrid";
    protected const string n_CaiLiaoGrid = "CaiLiaoGrid";
    protected const string n_QiangHuaBtn = "QianHuaBtn";
    protected const string n_ZuiGaoZhui = "ZuiGaoZhui";
    protected const string n_SpriteLiangTiao = "SpriteLiangTiao";
    protected const string n_KeDuLine = "KeDuLine";
    protected const string n_BianKuang = "BianKuang";
    protected const string n_ZhuiJia_effect = "ZhuiJia_effect";
    protected const string n_FullLvSprite = "FullLvSprite";
    protected const string n_SpriteJianTou = "SpriteJianTou";
    protected const string n_AttributePanel = "AttributePanel";
    protected const string n_DetailShowBtn = "DetailShowBtn";
    protected const string n_QieHuan = "QieHuan";

    protected UILabel m_TopLabel;
    protected UILabel m_ChengGongLv;
    protected UILabel m_ZhuiLast;
    protected UILabel m_ZhuiNext;
    protected UILabel m_ShuXingName;
    protected UILabel m_ShuXingLastValue;
    protected UILabel m_ShuXingNextValue;
    protected UILabel m_ZuiGaoZhui;
    protected UIToggle m_toggle;
    protected UIToggle m_ChuanDaiBtn;
    protected UIToggle m_BeiBaoBtn;
    public TMButton m_QieHuan;

    protected GameObject m_ItemPrefab;
    protected GameObject m_CostType;
    protected UISlider m_Slider;
    public UIGrid m_ItemPrefabGrid;
    protected UIGrid m_MainGoodsGrid;
    protected UIGrid m_CaiLiaoGrid;
    protected TMButton m_QiangHuaBtn;

    protected UISprite m_SpriteLiangTiao;
    protected GameObject m_KeDuLine;
    public GameObject m_ZhuiJia_effect;
    public GameObject m_FullLvSprite;
    public GameObject m_SpriteJianTou;
    public GameObject m_AttributePanel;
    public TMButton m_DetailShowBtn;

    /// <summary>
    /// The piece that SeverData last put in the main slot. Tab clicks test whether it is mount
    /// gear, to decide whether it still fits the current mode.
    /// </summary>
    private GoodsData nowZhuiJiaGoods;
    /// <summary>
    /// Id of the list entry whose BianKuang highlight is on. While it is 0, ItemPrefabClick has no
    /// earlier highlight to switch off.
    /// </summary>
    private long LastItemID = 0;
    /// <summary>
    /// The tab object last opened. m_QieHuan_Click sets it to null so that the next equipped-tab
    /// click cannot hit its same-tab guard.
    /// </summary>
    public GameObject NowList;
    /// <summary>
    /// Set by the append reply so that a click on the already open tab still rebuilds. Each tab
    /// handler clears it at the end of a full rebuild.
    /// </summary>
    public bool isReFresh = false;
    /// <summary>
    /// Goods Id of the selected piece. While it is -1, the upgrade button only shows a hint and
    /// sends nothing.
    /// </summary>
    private long nowID = -1;
    /// <summary>
    /// Category sent with both the next-level request and the append request. It is read from the
    /// entry name and later overwritten from config in SeverData.
    /// </summary>
    private int nowCategoriy = -1;
    /// <summary>
    /// The selected Id as text, taken from the entry's first child name. SeverData,
    /// HasBangDingCaiLiao and IsEnoughFeiBangding find the piece by comparing goods Ids against it.
    /// </summary>
    public string nowName = string.Empty;
    /// <summary>
    /// When false, PlayAnimation skips the pop-in for one redraw and then sets this back to true.
    /// </summary>
    public bool g_PlayAnim = true;  // 是否播放动画效果
    /// <summary>
    /// Entries built for the tab that is open, each with its instantiated object, goods data and
    /// sort key. ItemPrefabClick searches it to switch off the previous highlight.
    /// </summary>
    private ListView<SortObj> SortObjList = new ListView<SortObj>();
    /// <summary>
    /// Only 0 and 1 occur, because m_QieHuan_Click flips it with 1 minus the value and
    /// InitializeComponent resets it to 0.
    /// </summary>
    private int nowZhuiJiaType = 0; //装备追加类型 0:玩家装备追加 1:坐骑追加


    public LianLuZhuiJiaLogic()
    {
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_LianLuZhuiJia;
    }

    /// <summary>
    /// 注册网络通信处理函数: the next append level's attributes (888, none past the highest) fill the panel; an append
    /// (867: the piece as it stands after it) ends the wait the request put up, gives the piece its level and
    /// attributes, and the list and the panel are drawn again.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_EQUIPAPPEND_NEXTPROPS, e =>
        {
            EquipZhuiJiaNextLvProps props = DataHelperEx.BytesToObject<EquipZhuiJiaNextLvProps>(e.bytesData, 0, e.bytesData.Length);
            // A missing reply or an empty dictionary becomes null. SeverData then shows the
            // max-level layout, with the next-level column and the cost hidden.
            SeverData(null != props && null != props.ZhuiJiaDic && props.ZhuiJiaDic.Count > 0 ? props : null);
        });
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_EQUIPAPPEND, e =>
        {
            // The wait indicator is hidden before parsing, so it also closes when the piece cannot
            // be found below.
            Super.HideNetWaiting();
            GoodsData piece = DataHelperEx.BytesToObject<GoodsData>(e.bytesData, 0, e.bytesData.Length);
            // The reply's level and attributes are copied onto the client's own record from
            // GoodsManager. The parsed object itself is not kept.
            GoodsData goodsData = null != piece ? GoodsManager.GetGoodsDataByDbID(piece.Id) : null;
            if (null == goodsData)
            {
                // No matching local piece means no redraw and no new request.
                return;
            }
            goodsData.AppendPropLev = piece.AppendPropLev;
            goodsData.ZhuiJiaDic = piece.ZhuiJiaDic;
            // Makes the tab handler below rebuild even though its tab is already open.
            isReFresh = true;
            // Stops the list from replaying its pop-in tween for this redraw only.
            g_PlayAnim = false;
            // Redraws the bag tab if it is the open one. Any other value of NowList, including
            // null, redraws the equipped tab.
            if (NowList == m_BeiBaoBtn.gameObject)
            {
                m_BeiBaoBtn_Click(NowList);
            }
            else
            {
                m_ChuanDaiBtn_Click(m_ChuanDaiBtn.gameObject);
            }
            // Asks again for the next level of nowID, and that reply redraws the right panel with
            // the new level.
            SetLeftData();
        });
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override void Open()
    {
        m_bIsFullScreenUI = true;
        // A window that is already open is closed first, so the UI load below starts from scratch.
        if (isOpen())
        {
            Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_LIANLUZHUIJIA_PATH);
		
		OpenForm();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }
    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// On a failed load the window closes. Otherwise every widget is looked up by name, and the
    /// switch button is hidden while the MountEquip feature is not open. Then the handlers are
    /// wired, the mode is reset to equipment, the switch red dot is refreshed, and the equipped tab
    /// opens, which selects its first entry and requests that piece's data.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        m_TopLabel = GetLabel(n_TopLabel);
        m_ChengGongLv = GetLabel(n_ChengGongLv);
        m_ZhuiLast = GetLabel(n_ZhuiLast);
        m_ZhuiNext = GetLabel(n_ZhuiNext);
        m_ShuXingName = GetLabel(n_ShuXingName);
        m_ShuXingLastValue = GetLabel(n_ShuXingLastValue);
        m_ShuXingNextValue = GetLabel(n_ShuXingNextValue);
        m_ZuiGaoZhui = GetLabel(n_ZuiGaoZhui);
        m_toggle = GetToggle(n_toggle);
        m_ChuanDaiBtn = GetToggle(n_ChuanDaiBtn);
        m_BeiBaoBtn = GetToggle(n_BeiBaoBtn);
        m_QieHuan = GetTMButton(n_QieHuan);

        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.MountEquip)) {
            m_QieHuan.gameObject.SetActive(false);
        }
        
        m_ItemPrefab = GetGameObject(n_ItemPrefab);
        m_CostType = GetGameObject(n_CostType);
        m_QiangHuaBtn = GetTMButton(n_QiangHuaBtn);
        m_QiangHuaBtn.AudioName = UIAudioName.SpecailAudio;
        m_QiangHuaBtn.MouseLeftButtonUp = m_QianHuaBtn_Click;
        m_Slider = GetSlider(n_Slider);
        m_ItemPrefabGrid = GetGrid(n_ItemPrefabGrid);
        m_MainGoodsGrid = GetGrid(n_MainGoodsGrid);
        m_CaiLiaoGrid = GetGrid(n_CaiLiaoGrid);
        m_SpriteLiangTiao = GetSprite(n_SpriteLiangTiao);
        m_KeDuLine = GetGameObject(n_KeDuLine);
        m_ZhuiJia_effect = GetGameObject(n_ZhuiJia_effect);
        m_FullLvSprite = GetGameObject(n_FullLvSprite);
        m_SpriteJianTou = GetGameObject(n_SpriteJianTou);
        m_AttributePanel = GetGameObject(n_AttributePanel);
        m_DetailShowBtn = GetTMButton(n_DetailShowBtn);
        m_DetailShowBtn.MouseLeftButtonUp = new ButtonUpEventHandler((btn) =>
        {
            ShowAttributePanel();
        });

        nowZhuiJiaType = 0;
        UIEventListener.Get(m_ChuanDaiBtn.gameObject).onClick = m_ChuanDaiBtn_Click;
        UIEventListener.Get(m_BeiBaoBtn.gameObject).onClick = m_BeiBaoBtn_Click;
        UIEventListener.Get(m_QieHuan.gameObject).onClick = m_QieHuan_Click;
        SetQieHuanHongDian();
        m_ChuanDaiBtn_Click(m_ChuanDaiBtn.gameObject);
    }
    #region 按钮响应事件
    /// <summary>
    /// Rebuilds the list of worn goods for the current mode. It then decides what the right panel
    /// shows: it selects the first entry when the slot is empty or holds a piece of the other mode,
    /// and it clears the panel when the list is empty.
    /// </summary>
    public void m_ChuanDaiBtn_Click(GameObject obj)
    {
        // NowList.name is compared with the tab's object name, so repeated clicks on the open tab
        // are ignored unless isReFresh is set.
        if (NowList != null && NowList.name == n_ChuanDaiBtn && !isReFresh)
        {
            return;
        }
        SetTabActive(obj);

        NowList = obj;
        // The scroll view is reset before the old entries are destroyed, and again after the new
        // ones are placed.
        m_ItemPrefabGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        ClearItemPrefabGrid();

        // Without a goods list only the right panel is cleared. isReFresh is not cleared on this
        // path.
        if (null == Global.Data.roleData.GoodsDataList)
            SeverBackData();
        else
        {
            SortObjList.Clear();
            // 1 picks goods with Using == 1, that is, worn pieces.
            SelectEquip(1);
            SortFunction(SortObjList);
            if (m_ItemPrefabGrid.transform.childCount > 0)
            {
                // An empty main slot means nothing is shown yet, so the first sorted entry is
                // selected.
                if (m_MainGoodsGrid.transform.childCount <= 0)
                {
                    ItemPrefabClick(m_ItemPrefabGrid.transform.GetChild(0).gameObject);
                }
                else if (nowZhuiJiaType == 1) //追加类型是坐骑追加
                {
                    if(!EquipManager.IsMountEquip(nowZhuiJiaGoods))
                    {
                        ItemPrefabClick(m_ItemPrefabGrid.transform.GetChild(0).gameObject);
                    }
                }
                else if (nowZhuiJiaType == 0) //追加类型是装备追加
                {
                    // In equipment mode the test is reversed: a mount-gear piece in the slot is
                    // replaced by the first entry.
                    if (EquipManager.IsMountEquip(nowZhuiJiaGoods))
                    {
                        ItemPrefabClick(m_ItemPrefabGrid.transform.GetChild(0).gameObject);
                    }
                }
            }
            else
            {
                // With no entries, the panel is kept only when the slot already holds a piece that
                // matches the mode. Otherwise SeverBackData empties it.
                if (m_MainGoodsGrid.transform.childCount > 0)
                {
                    if (nowZhuiJiaType == 1) //追加类型是坐骑追加
                    {
                        if (!EquipManager.IsMountEquip(nowZhuiJiaGoods))
                        {
                            SeverBackData();
                        }
                    }
                    else if (nowZhuiJiaType == 0) //追加类型是装备追加
                    {
                        if (EquipManager.IsMountEquip(nowZhuiJiaGoods))
                        {
                            SeverBackData();
                        }
                    }
                }
                else //m_MainGoodsGrid.transform.childCount = 0
                {
                    SeverBackData();
                }
            }

            // With fewer than 6 entries, each entry's UIDragScrollView is destroyed so that
            // dragging an entry no longer scrolls the list.
            if (m_ItemPrefabGrid.transform.childCount < 6)
            {
                for (int i = 0; i < m_ItemPrefabGrid.transform.childCount; i++)
                {
                    GameObject.Destroy(m_ItemPrefabGrid.transform.GetChild(i).gameObject.GetComponent<UIDragScrollView>());
                }
            }

            m_ItemPrefabGrid.Reposition();
            m_ItemPrefabGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
            PlayAnimation();

            // Cleared only after a full rebuild, so a later click on this same tab is ignored
            // again.
            isReFresh = false;
        }
    }

    /// <summary>
    /// Rebuilds the list of unworn goods. Unlike the equipped tab, it keeps whatever piece is in
    /// the main slot whatever its mode, and it only clears the panel when both the list and the
    /// slot are empty.
    /// </summary>
    public void m_BeiBaoBtn_Click(GameObject obj)
    {
        if (NowList != null && NowList.name == n_BeiBaoBtn && !isReFresh)
        {
            return;
        }
        SetTabActive(obj);
        NowList = obj;
        m_ItemPrefabGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        this.ClearItemPrefabGrid();

        // A null goods list returns without touching the right panel and leaves isReFresh as it
        // was.
        if (null == Global.Data.roleData.GoodsDataList)
            return;

        SortObjList.Clear();
        // 0 picks goods with Using == 0, that is, pieces in the bag.
        SelectEquip(0);
        SortFunction(SortObjList);
        if (this.m_ItemPrefabGrid.transform.childCount > 0)
        {
            if (this.m_MainGoodsGrid.transform.childCount <= 0)
            {
                this.ItemPrefabClick(this.m_ItemPrefabGrid.transform.GetChild(0).gameObject);
            }
        }
        else
        {
            if (m_MainGoodsGrid.transform.childCount <= 0)
            {
                SeverBackData();
            }
        }
        // Same rule as the equipped tab: fewer than 6 entries leaves them without drag-scroll
        // components.
        if (this.m_ItemPrefabGrid.transform.childCount < 6)
        {
            for (int i = 0; i < this.m_ItemPrefabGrid.transform.childCount; i++)
            {
                GameObject.Destroy(this.m_ItemPrefabGrid.transform.GetChild(i).gameObject.GetComponent<UIDragScrollView>());
            }
        }
        this.m_ItemPrefabGrid.Reposition();
        PlayAnimation();

        isReFresh = false;
    }

    public void m_QieHuan_Click(GameObject obj) 
    {
        // Flips the mode: 0 becomes 1 and 1 becomes 0.
        nowZhuiJiaType = 1 - nowZhuiJiaType;
        SetQieHuanHongDian();
        // Cleared so that the equipped-tab click at the end passes its same-tab guard and rebuilds
        // for the new mode.
        NowList = null;
        // The switch button must have children named Background and QiangHuaLabel, and each tab
        // must have a child named Label, or these lookups fail.
        ShowNetImage bgShowNetImage = m_QieHuan.transform.FindChild("Background").GetComponent<ShowNetImage>();
        UILabel qieHuanLabel = m_QieHuan.transform.FindChild("QiangHuaLabel").GetComponent<UILabel>();
        if (nowZhuiJiaType == 0) //当前追加类型为装备追加
        {
            //将按钮换为坐骑追加按钮
            bgShowNetImage.URL = "NetImages/GameRes/MU2ImagesNew/NewMount/ZuoQiBeiBao.png";
            qieHuanLabel.text = Localization.Get("STR_RENWUZHUANGBEI166");

            m_ChuanDaiBtn.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("STR_RENWUCHUANDAI283");
            m_BeiBaoBtn.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("STR_RENWUBEIBAO284");
        }
        else
        {
            //将按钮换为装备追加按钮
            bgShowNetImage.URL = "NetImages/GameRes/MU2ImagesNew/NewMount/RenWuZhuangBei.png";
            qieHuanLabel.text = Localization.Get("STR_ZUOQIZHUANGBEI5430");

            m_ChuanDaiBtn.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("STR_ZUOQICHUANDAI6347");
            m_BeiBaoBtn.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("STR_ZUOQIBEIBAO6295");
        }
        //切换追加类型成功后，默认选中已装备
        m_ChuanDaiBtn_Click(m_ChuanDaiBtn.gameObject);
    }
    #endregion

    #region 设置左列表数据
    //装备选择 传入：已装备 / 未装备 已装备：1 未装备：0
    private void SelectEquip(int isUse)
    {
        // Walks every goods record and makes one list entry for each that has the requested Using
        // value and fits the current mode.
        int categoriy = -1;
        for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
        {
            // The config record is fetched for every goods record, including those filtered out
            // below.
            GoodVO goodData = ConfigVO<GoodVO>.Instance.GetData(Global.Data.roleData.GoodsDataList[i].GoodsID);
            if (Global.Data.roleData.GoodsDataList[i].Using == isUse)
            {
                categoriy = goodData.Categoriy;
                if (nowZhuiJiaType == 0) //当前追加类型不是坐骑追加
                {
                    // Any category below 33 already covers the 11 to 24 range, so in effect this
                    // admits categories below 33 other than 9 and 10. For example, 18 is listed
                    // and 33 is not.
                    if ((categoriy < 33 || (categoriy >= 11 && categoriy < 25 && categoriy != 18)) && (categoriy != 9) && (categoriy != 10))
                    {
                        GameObject itemPrefabOne = GameObject.Instantiate(this.m_ItemPrefab.gameObject) as GameObject;
                        // The object name is "level_category", and ItemPrefabClick reads the
                        // category back from the part after the underscore. For example, "7_3"
                        // gives category 3.
                        itemPrefabOne.name = Global.Data.roleData.GoodsDataList[i].AppendPropLev.ToString() + "_" + categoriy;
                        // Sort key "level|suit|quality|Id". SortOrder compares the first three
                        // fields, and SortFunction matches the fourth against each entry's goods
                        // Id.
                        string start = Global.Data.roleData.GoodsDataList[i].AppendPropLev + "|" + goodData.SuitID + "|" + goodData.QualityID + "|" + Global.Data.roleData.GoodsDataList[i].Id;
                        SortObjList.Add(new SortObj(itemPrefabOne, Global.Data.roleData.GoodsDataList[i], start));
                    }
                }
                else if (nowZhuiJiaType == 1) //当前追加类型是坐骑追加 
                {
                    // Mount mode ignores category and lists only pieces that
                    // EquipManager.IsMountEquip accepts.
                    if (EquipManager.IsMountEquip(Global.Data.roleData.GoodsDataList[i]))
                    {
                        GameObject itemPrefabTwo = GameObject.Instantiate(this.m_ItemPrefab.gameObject) as GameObject;
                        itemPrefabTwo.name = Global.Data.roleData.GoodsDataList[i].AppendPropLev.ToString() + "_" + categoriy;
                        string start = Global.Data.roleData.GoodsDataList[i].AppendPropLev + "|" + goodData.SuitID + "|" + goodData.QualityID + "|" + Global.Data.roleData.GoodsDataList[i].Id;
                        SortObjList.Add(new SortObj(itemPrefabTwo, Global.Data.roleData.GoodsDataList[i], start));
                    }
                }
                
            }
        }
    }

    //排序
    private void SortFunction(ListView<SortObj> sortObjList)
    {
        // Sorts the keys, then for each key in order scans the whole list for the entry with that
        // Id and parents it under the grid. Grid children therefore follow the sorted order, at a
        // cost of list size squared comparisons.
        List<string> strList = new List<string>();
        for (int i = 0; i < sortObjList.Count; i++)
        {
            strList.Add(sortObjList[i].name);
        }
        strList.Sort(SortOrder);
        for (int i = 0; i < strList.Count; i++)
        {
            for (int j = 0; j < sortObjList.Count; j++)
            {
                // Field 3 of the key is the goods Id text, compared with the entry's Id turned to
                // a string.
                string[] str = strList[i].Split('|');
                if (sortObjList[j].ItemGoodsData.Id.ToString() == str[3])
                {
                    Vector3 scale = this.m_ItemPrefab.transform.localScale;
                    GameObject itemPrefab = sortObjList[j].ItemObj;
                    itemPrefab.transform.parent = this.m_ItemPrefabGrid.transform;
                    itemPrefab.transform.localScale = scale;
                    itemPrefab.SetActive(true);
                    itemPrefab.transform.localScale = new Vector3(1, 1, 1);
                    SetItemPrefab(itemPrefab, sortObjList[j].ItemGoodsData);

                    // The background child is renamed to the goods Id. ItemPrefabClick later reads
                    // the Id from the entry's first child name, so this child has to be first.
                    GameObject bgSprite = GetGameObject(sortObjList[j].ItemGoodsData.Id.ToString(), itemPrefab);//获取和商品ID相同的背景子物体
                    if (null == bgSprite)
                    {
                        bgSprite = GetGameObject("BG", itemPrefab);
                        bgSprite.name = sortObjList[j].ItemGoodsData.Id.ToString();
                    }
                    // After a rebuild, the highlight comes back on the piece that was already
                    // selected.
                    if (nowID == sortObjList[j].ItemGoodsData.Id)
                    {
                        itemPrefab.transform.FindChild(n_BianKuang).gameObject.SetActive(true);
                    }
                    UIEventListener.Get(itemPrefab).onClick = ItemPrefabClick;
                    GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(sortObjList[j].ItemGoodsData.GoodsID);
                    // ZhuiJiaQuality_LevelMax is a comma list of level caps indexed by quality.
                    // The goods quality must be a valid index into it.
                    string[] levelCaps = ConfigSystemParam.GetSystemParamByName("ZhuiJiaQuality_LevelMax").Split(',');
                    // Entries already at their cap are skipped, so their HongDian stays as the
                    // prefab set it.
                    if (sortObjList[j].ItemGoodsData.AppendPropLev < Global.SafeConvertToInt32(levelCaps[goodVO.GoodsQuality]))
                    {
                        // The red dot shows when the next level's currency amount is at most
                        // Money1 and the owned count of its material is at least the required
                        // count. For example, a piece at level 4 is checked against the level 5
                        // row.
                        if (GetZhuiJiaCost(sortObjList[j].ItemGoodsData.AppendPropLev + 1) <= Global.Data.roleData.Money1 &&
                            GetZhuiJiaMaterial(sortObjList[j].ItemGoodsData.AppendPropLev + 1, 1) <= GoodsManager.GetTotalGoodsCountByID(GetZhuiJiaMaterial(sortObjList[j].ItemGoodsData.AppendPropLev + 1, 0)))
                        {
                            sortObjList[j].ItemObj.transform.FindChild("HongDian").gameObject.SetActive(true);
                        }
                        else
                        {
                            sortObjList[j].ItemObj.transform.FindChild("HongDian").gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Orders keys by level, then suit, then quality, each highest first. For example, "5|2|3|…"
    /// against "7|1|1|…" returns 1, so the level 7 key sorts ahead. Keys with equal values return 0
    /// and may end up in any order.
    /// </summary>
    private int SortOrder(string str1, string str2)
    {
        if (string.IsNullOrEmpty(str1) || string.IsNullOrEmpty(str2))
        {
            return 0;
        }

        string[] leftFields = str1.Split('|');
        string[] rightFields = str2.Split('|');
        // Keys with fewer than 3 fields count as equal. Fields that are not numbers make int.Parse
        // throw.
        if (null != leftFields && leftFields.Length >= 3 && null != rightFields && rightFields.Length >= 3)
        {
            int leftLevel = int.Parse(leftFields[0]);
            int leftSuit = int.Parse(leftFields[1]);
            int leftQuality = int.Parse(leftFields[2]);
            int rightLevel = int.Parse(rightFields[0]);
            int rightSuit = int.Parse(rightFields[1]);
            int rightQuality = int.Parse(rightFields[2]);
            if (leftLevel != rightLevel)
            {
                return rightLevel.CompareTo(leftLevel);
            }
            if (leftSuit != rightSuit)
            {
                return rightSuit.CompareTo(leftSuit);
            }
            if (leftQuality != rightQuality)
            {
                return rightQuality.CompareTo(leftQuality);
            }
            return 0;
        }
        return 0;
    }

    // 界面弹出动画效果
    private void PlayAnimation()
    {
        if (g_PlayAnim)
        {
            // Each entry starts flattened to y scale 0 and grows through its TweenScale, with the
            // start delayed 0.1 s per position. The fourth entry (i = 3) starts after 0.3 s. Every
            // entry needs a TweenScale component.
            for (int i = 0; i < m_ItemPrefabGrid.transform.childCount; ++i)
            {
                m_ItemPrefabGrid.transform.GetChild(i).localScale = new Vector3(1, 0, 1);
                TweenScale tResult = m_ItemPrefabGrid.transform.GetChild(i).GetComponent<TweenScale>();
                tResult.delay = i * 0.1f;
                tResult.PlayForward();
            }
        }
        else
        {
            // A suppressed run only resets the flag, so the next rebuild animates again.
            g_PlayAnim = true;
        }
    }

    //排序设置ItemPrefab
    private void SetItemPrefab(GameObject obj, GoodsData goodsData)
    {
        // The icon's tip shows the goods as a system gift, and its appraisal mark is hidden in the
        // list.
        GoodsIcon icon = GetGoodsIcon(goodsData);
        icon.jianDing.gameObject.SetActive(false);
        icon.OnMouseButtonUp = (GameObject s) =>
        {
            TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData);
        };
        GetLabel("GoodsName", obj).text = UIHelper.FormatGoodsName(goodsData);
        icon.SetIconParent(GetGameObject("GoodsContainer", obj).transform);
    }

    //清空IT按钮组件
    private void ClearItemPrefabGrid()
    {
        // Clears the grid and destroys every child object it holds.
        this.m_ItemPrefabGrid.Clear();
        for (int i = 0; i < this.m_ItemPrefabGrid.transform.childCount; i++)
        {
            Transform gameObj = this.m_ItemPrefabGrid.transform.GetChild(i);
            if (gameObj != null)
            {
                GameObject.Destroy(gameObj.gameObject);
            }
        }
    }

    /// <summary>
    /// Switches the highlight from the previous entry to the clicked one. It reads the Id from the
    /// entry's first child name and the category from the text after '_' in the entry name. Then it
    /// requests the next-level data, which SeverData draws.
    /// </summary>
    public void ItemPrefabClick(GameObject obj)
    {
        if (LastItemID != 0)
        {
            for (int i = 0; i < SortObjList.Count; i++)
            {
                if (SortObjList[i].ItemGoodsData.Id == LastItemID)
                {
                    SortObjList[i].ItemObj.transform.FindChild(n_BianKuang).gameObject.SetActive(false);
                }
            }
        }
        obj.transform.FindChild(n_BianKuang).gameObject.SetActive(true);
        nowName = obj.transform.GetChild(0).name;//名字为unity_ID
        // The first child name must be a number, because long.Parse throws otherwise.
        nowID = long.Parse(nowName);
        LastItemID = nowID;
        nowCategoriy = Global.SafeConvertToInt32(obj.name.Split('_')[1]);
        SetLeftData();
    }
    #endregion

    #region 设置数据
    /// <summary>
    /// Draws the right panel for the piece whose Id equals nowName. The argument is the next-level
    /// data, or null when there is no next level. It shows the main icon, the level bar, the
    /// current and next attribute values, the material and currency cost, the success rate and the
    /// red dots.
    /// </summary>
    public void SeverData(EquipZhuiJiaNextLvProps equipZhuiJiaNextLvProps)
    {
        // The upgrade red dot and the activity count are reset first. They are turned back on only
        // when the equipped-piece check further down passes.
        m_QiangHuaBtn.transform.FindChild("HongDian").gameObject.SetActive(false);
        ActivityTipManager.OnChangeItemCountValue(20034, 0);
        // With no next level, the next-level column, cost, material and button are hidden, the
        // full-level mark is shown, and the current-value labels move to the narrower positions
        // that SeverBackData also uses.
        if (null == equipZhuiJiaNextLvProps)
        {
            m_toggle.gameObject.SetActive(false);
            m_CostType.gameObject.SetActive(false);
            m_QiangHuaBtn.gameObject.SetActive(false);
            m_ZhuiNext.gameObject.SetActive(false);
            m_ShuXingNextValue.gameObject.SetActive(false);
            m_SpriteJianTou.SetActive(false);
            m_CaiLiaoGrid.gameObject.SetActive(false);
            m_FullLvSprite.SetActive(true);
            m_ZhuiLast.transform.localPosition = new Vector2(-155f, m_ZhuiLast.transform.localPosition.y);
            m_ShuXingName.transform.localPosition = new Vector2(-188f, m_ShuXingName.transform.localPosition.y);
            m_ShuXingLastValue.transform.localPosition = new Vector2(-107f, m_ShuXingLastValue.transform.localPosition.y);
        }
        else
        {
            m_toggle.gameObject.SetActive(true);
            m_CostType.gameObject.SetActive(true);
            m_QiangHuaBtn.gameObject.SetActive(true);
            m_ZhuiNext.gameObject.SetActive(true);
            m_ShuXingNextValue.gameObject.SetActive(true);
            m_SpriteJianTou.SetActive(true);
            m_CaiLiaoGrid.gameObject.SetActive(true);
            m_FullLvSprite.SetActive(false);
            m_ZhuiLast.transform.localPosition = new Vector2(-224f, m_ZhuiLast.transform.localPosition.y);
            m_ShuXingName.transform.localPosition = new Vector2(-303f, m_ShuXingName.transform.localPosition.y);
            m_ShuXingLastValue.transform.localPosition = new Vector2(-222f, m_ShuXingLastValue.transform.localPosition.y);
            // Each value is rounded to 0 decimals and shown as an integer. Only the last
            // dictionary entry remains on the label.
            var enumerator = equipZhuiJiaNextLvProps.ZhuiJiaDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                KeyValuePair<int, double> iter = enumerator.Current;
                m_ShuXingNextValue.text = Global.SafeConvertToInt32(Global.CalcuateDouble(iter.Value, 0).ToString()).ToString();
            }
        }

        for (int index = 0; index < m_ItemPrefabGrid.transform.childCount; index++)
        {
            if (m_ItemPrefabGrid.transform.GetChild(index).GetChild(0).name == nowName)
            {
                LastItemID = nowID;
            }
        }
        // The main slot and material slot are emptied before the matching piece is drawn. If no
        // goods Id equals nowName, both stay empty.
        m_CaiLiaoGrid.Clear();
        m_MainGoodsGrid.Clear();
        GoodVO goodData = null;
        RoleTipVO roleTipData = null;
        int nowGoodsIndex;
        for (nowGoodsIndex = 0; nowGoodsIndex < Global.Data.roleData.GoodsDataList.Count; nowGoodsIndex++)
        {
            GoodsData goodsData = Global.Data.roleData.GoodsDataList[nowGoodsIndex];
            if (goodsData.Id.ToString() == nowName)
            {
                // Holds the level cap for each quality, indexed by GoodsQuality.
                string[] zhuiJiaQualityLevelMaxArr = ConfigSystemParam.GetSystemParamByName("ZhuiJiaQuality_LevelMax").Split(',');
                //0：白 1：绿 2：蓝 3：紫 4：橙 5：红
                nowID = goodsData.Id;
                goodData = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
                nowCategoriy = goodData.Categoriy;
                GoodsIcon mainGoodsIcon = GetGoodsIcon(goodsData);
                mainGoodsIcon.ZhanLiSprite.gameObject.SetActive(false);
                mainGoodsIcon.jianDing.gameObject.SetActive(false);
                mainGoodsIcon.EnhanceLevel.gameObject.SetActive(false);
                mainGoodsIcon.G_ZhuJiaTxt.gameObject.SetActive(false);

                mainGoodsIcon.SetIconParent(m_MainGoodsGrid.transform);
                // Remembered so that tab clicks can test whether the shown piece fits the mode.
                nowZhuiJiaGoods = goodsData;
                mainGoodsIcon.OnMouseButtonUp = (GameObject s) =>
                {
                    TMTools.ShowTip(mainGoodsIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, mainGoodsIcon.goodsData);
                };
                if (goodData.GoodsQuality != -1 && zhuiJiaQualityLevelMaxArr.Length > goodData.GoodsQuality)
                {
                    // The bar shows progress toward the cap. For example, level 12 with a cap of
                    // 40 gives 0.3.
                    m_Slider.value = goodsData.AppendPropLev / float.Parse(zhuiJiaQualityLevelMaxArr[goodData.GoodsQuality]);
                }
                m_TopLabel.text = Localization.Get("STR_ZHUI2644") + goodsData.AppendPropLev;
                m_ZhuiLast.text = Localization.Get("STR_ZHUI2644") + goodsData.AppendPropLev;
                if (goodData.GoodsQuality != -1)
                {
                    //装备品质框对格式，1、0白色 2、1绿色 3、2蓝色 4、3紫色 5、4橙色 6、5红色
                    m_SpriteLiangTiao.spriteName = GetPingZhiKuangObjName(goodData.GoodsQuality);
                    // Quality + 1 is at most the length only when the quality is a valid index
                    // into the cap list.
                    if (goodData.GoodsQuality + 1 <= zhuiJiaQualityLevelMaxArr.Length)
                    {
                        m_ZuiGaoZhui.text = Localization.Get("STR_ZUIGAOZHUI6348") + zhuiJiaQualityLevelMaxArr[goodData.GoodsQuality];
                    }
                    else
                    {
                        MUDebug.LogError("追加界面：检查配表，放入的装备品质在SystemParams.xml表的ZhuiJiaQuality_LevelMax参数中不存在！！");
                    }
                    SetZuGaoZhuiColor(goodData.GoodsQuality);
                    if ((zhuiJiaQualityLevelMaxArr.Length > goodData.GoodsQuality))
                    {
                        // Draws one tick per 10 levels, leaving out the end point. A cap of 40
                        // gives 40 / 10 - 1 = 3 ticks along the bar.
                        SetKeDuLine(m_KeDuLine, Global.SafeConvertToInt32(zhuiJiaQualityLevelMaxArr[goodData.GoodsQuality]) / 10 - 1, - 376f, 448f);
                    }
                }

                // With existing attribute data, the name and current value come from the last
                // dictionary entry, rounded to an integer.
                if (null != goodsData.ZhuiJiaDic)
                {
                    var enumerator = goodsData.ZhuiJiaDic.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        KeyValuePair<int, double> iter = enumerator.Current;
                        roleTipData = ConfigVO<RoleTipVO>.Instance.GetData(iter.Key);
                        m_ShuXingName.text = roleTipData.Name;
                        m_ShuXingLastValue.text = Global.SafeConvertToInt32(Global.CalcuateDouble(iter.Value, 0).ToString()).ToString();
                    }
                }
                else
                {
                    // 无追加数据转正在数据范围顺便也获取名称
                    if (null != equipZhuiJiaNextLvProps)
                    {
                        var enumerator = equipZhuiJiaNextLvProps.ZhuiJiaDic.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            KeyValuePair<int, double> iter = enumerator.Current;
                            roleTipData = ConfigVO<RoleTipVO>.Instance.GetData(iter.Key);
                            m_ShuXingNextValue.text = Global.SafeConvertToInt32(Global.CalcuateDouble(iter.Value, 0).ToString()).ToString();
                        }
                        m_ShuXingName.text = roleTipData.Name;
                    }
                    // A piece that has no append attribute yet shows 0 as its current value.
                    m_ShuXingLastValue.text = "0";
                }
                // Cost details are drawn only below the cap, using the row for the next level.
                if (zhuiJiaQualityLevelMaxArr.Length > goodData.GoodsQuality && goodsData.AppendPropLev < Global.SafeConvertToInt32(zhuiJiaQualityLevelMaxArr[goodData.GoodsQuality]))
                {
                    //追加等级是否大于最大等级
                    EquipZhuiJiaVO equipZhuiJiaVO = EquipZhuiJiaVO.GetEquipZhuiJiaVO(goodsData.AppendPropLev + 1);
                    if (null != equipZhuiJiaVO)
                    {
                        // MaterialCost is read as "materialId,count". At least two fields are
                        // needed before the material icon is drawn.
                        string[] ConsumingMaterialList = equipZhuiJiaVO.MaterialCost.Split(',');
                        if (null != ConsumingMaterialList && ConsumingMaterialList.Length > 1) 
                        {
                            //显示材料数量
                            List<GoodsData> list = UIHelper.ParseRewardGoodsList(ConsumingMaterialList[0] + ',' + ConsumingMaterialList[1] + ',' + "0" + "," + "0" + "," + "0" + "," + "0" + "," + "0");
                            if (null != list && list.Count > 0)
                            {
                                GoodsIcon CaiLiaoGoodsIcon = GetGoodsIcon(list[0]);
                                if (null != CaiLiaoGoodsIcon)
                                {
                                    CaiLiaoGoodsIcon.OnMouseButtonUp = (GameObject s) =>
                                    {
                                        Super.ShowGuideWindow(CaiLiaoGoodsIcon.goodsData.GoodsID, null);
                                    };
                                    //同上，获取material ID 判断材料个数
                                    CaiLiaoGoodsIcon.SetIconParent(m_CaiLiaoGrid.transform);
                                    // Shows "owned/required", for example "3/5". It turns red and
                                    // the icon is shaded when fewer are owned than required.
                                    CaiLiaoGoodsIcon.GoodsNum.text = GoodsManager.GetTotalGoodsCountByID(Global.SafeConvertToInt32(ConsumingMaterialList[0])).ToString() + "/" + ConsumingMaterialList[1];
                                    CaiLiaoGoodsIcon.GoodsNum.gameObject.SetActive(true);
                                    if (GoodsManager.GetTotalGoodsCountByID(Global.SafeConvertToInt32(ConsumingMaterialList[0])) < Global.SafeConvertToInt32(ConsumingMaterialList[1]))
                                    {
                                        CaiLiaoGoodsIcon.GoodsNum.color = new Color(1, 0, 0);
                                        CaiLiaoGoodsIcon.ZheZhao.gameObject.SetActive(true);
                                    }
                                    else
                                    {
                                        CaiLiaoGoodsIcon.GoodsNum.color = new Color(1, 1, 1);
                                        CaiLiaoGoodsIcon.ZheZhao.gameObject.SetActive(false);
                                    }


                                    //如果右列表的物品是已装备则在下一级有资源的状态下在左列表中亮起红点
                                    if(goodsData.Using == 1)
                                    {
                                        GoodVO itemGoodVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
                                        if (goodsData.AppendPropLev < Global.SafeConvertToInt32(zhuiJiaQualityLevelMaxArr[itemGoodVO.GoodsQuality]))
                                        {
                                            int appendLev = goodsData.AppendPropLev + 1;
                                            if (GetZhuiJiaCost(appendLev) <= Global.Data.roleData.Money1 &&
                                                GetZhuiJiaMaterial(appendLev, 1) <= GoodsManager.GetTotalGoodsCountByID(GetZhuiJiaMaterial(appendLev, 0)))
                                            {
                                                m_QiangHuaBtn.transform.FindChild("HongDian").gameObject.SetActive(true);
												ActivityTipManager.OnChangeItemCountValue(20034, 1);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // CurrencyCost is read as "moneyType,amount". The amount is compared with
                        // Money1 whatever the money type is.
                        string[] costGoodList = equipZhuiJiaVO.CurrencyCost.Split(',');
                        if (null != costGoodList && costGoodList.Length > 0)
                        {
                            m_CostType.GetComponent<UISprite>().spriteName = GetMoneyTypeSpriteName(Global.SafeConvertToInt32(costGoodList[0]));
                            m_CostType.transform.FindChild("CostValue").GetComponent<UILabel>().text = costGoodList[1];
                            if (long.Parse(costGoodList[1]) > Global.Data.roleData.Money1)
                            {
                                m_CostType.transform.FindChild("CostValue").GetComponent<UILabel>().color = new Color(1, 0, 0);
                            }
                            else
                            {
                                m_CostType.transform.FindChild("CostValue").GetComponent<UILabel>().color = new Color(1, 1, 1);
                            }
                        }
                        // The rate becomes a rounded percent, for example 0.35 gives 35, and
                        // getSucceedText picks its color.
                        m_ChengGongLv.text = getSucceedText(Global.SafeConvertToInt32(Global.CalcuateFloat(equipZhuiJiaVO.SuccessRate * 100f, 0).ToString()));
                    }
                    m_ZhuiNext.text = Localization.Get("STR_ZHUI2644") + (Global.Data.roleData.GoodsDataList[nowGoodsIndex].AppendPropLev + 1);
                    m_CostType.SetActive(true);
                }
                else
                {
                    // At the cap the next-level label shows the max text and the cost is hidden.
                    m_ZhuiNext.text = Localization.Get("STR_YIMANJI934");
                    m_CostType.SetActive(false);
                }
            }
        }
    }


    public void SetLeftData()
    {
        // Sends the selected category and Id. The reply comes back to the next-level handler
        // registered in RegisterSocketEvent, which calls SeverData.
        GameInstance.Game.ZhuangBeiZhuiJiaReQureNextCMD(nowCategoriy, nowID);
    }

    /// <summary>
    /// Sends the append request for nowID, with flag 1 when m_toggle is checked and 0 when it is
    /// not. It first asks for confirmation when bound material may be used on a piece that is not
    /// bound.
    /// </summary>
    private void m_QianHuaBtn_Click(GameObject obj)
    {
        if (nowID != -1)
        {
            if (m_toggle.value)//不使用非绑定材料
            {
                // Confirmation is needed only if the bag holds bound stacks of the next material
                // and the selected piece is not bound.
                if (HasBangDingCaiLiao() && !IsZhuangBeiBangDing(nowID))//有绑定材料且装备不为绑定的前提下
                {
                    TMUITool.MessageBox(Localization.Get("STR_ZHUIJIAHOUJIANGHUIBIAN6349"), (s) =>
                    {
                        GameInstance.Game.ZhuangBeiZhuiJiaCMD(nowCategoriy, nowID, m_toggle.value == false ? 0 : 1);
                    }, null, "", "", true, -1, null, null, true);
                }
                else
                {
                    GameInstance.Game.ZhuangBeiZhuiJiaCMD(nowCategoriy, nowID, m_toggle.value == false ? 0 : 1);
                }
            }
            else//使用非绑定材料
            {
                // In unbound mode the prompt appears only when unbound stacks fall short, bound
                // stacks exist, and the piece is not bound.
                if (!IsEnoughFeiBangding() && HasBangDingCaiLiao() && !IsZhuangBeiBangDing(nowID))//如果非绑定材料不足，使用绑定材料，并且目标装备为非绑定装备
                {
                    TMUITool.MessageBox(Localization.Get("STR_ZHUIJIAHOUJIANGHUIBIAN6349"), (s) =>
                    {
                        GameInstance.Game.ZhuangBeiZhuiJiaCMD(nowCategoriy, nowID, m_toggle.value == false ? 0 : 1);
                    }, null, "", "", true, -1, null, null, true);
                }
                else
                {
                    GameInstance.Game.ZhuangBeiZhuiJiaCMD(nowCategoriy, nowID, m_toggle.value == false ? 0 : 1);
                }
            }

        }
        else
        {
            Super.HintMainText(Localization.Get("STR_QINGXIANFANGRUZHUANGBEI4675"));
        }
    }

    /// <summary>
    /// Empties the right panel and hides the toggle, cost, upgrade button and full-level mark. The
    /// selection fields keep their values.
    /// </summary>
    public void SeverBackData()
    {
        m_MainGoodsGrid.Clear();
        m_CaiLiaoGrid.Clear();
        m_TopLabel.text = string.Empty;
        m_ChengGongLv.text = string.Empty;
        m_ZuiGaoZhui.text = string.Empty;
        m_ZhuiLast.text = string.Empty;
        m_ZhuiNext.text = string.Empty;
        m_ShuXingName.text = string.Empty;
        m_ShuXingLastValue.text = string.Empty;
        m_ShuXingNextValue.text = string.Empty;
        m_toggle.gameObject.SetActive(false);
        m_CostType.gameObject.SetActive(false);
        m_QiangHuaBtn.gameObject.SetActive(false);
        m_FullLvSprite.SetActive(false);
        m_ZhuiLast.transform.localPosition = new Vector2(-155f, m_ZhuiLast.transform.localPosition.y);
        m_ShuXingName.transform.localPosition = new Vector2(-188f, m_ShuXingName.transform.localPosition.y);
        m_ShuXingLastValue.transform.localPosition = new Vector2(-107f, m_ShuXingLastValue.transform.localPosition.y);
        m_Slider.value = 0;
    }
    #endregion

    #region 属性弹窗的展示和关闭
    /// <summary>
    /// Clears the grid, then adds four rows cloned from the AttributeLabel template. Each row sits
    /// below the last by its height plus 2. With 40-high rows the y positions are 0, -42, -84 and
    /// -126.
    /// </summary>
    private void ShowAttributePanel()
    {
        if (null == m_AttributePanel)
        {
            return;
        }
        m_AttributePanel.SetActive(true);
        UILabel Label1 = GetLabel("AttributeLabel", m_AttributePanel);
        UILabel Label2 = GetLabel("AttributeTop", m_AttributePanel);
        GameObject AttributeBg = GetGameObject("AttributeBg", m_AttributePanel);
        GameObject AttributeGrid = GetGameObject("AttributeGrid", m_AttributePanel);
        for (int i = 0; i < AttributeGrid.transform.childCount; i++)
        {
            GameObject.Destroy(AttributeGrid.transform.GetChild(i).gameObject);
        }
        int tmpy = 0;
        string[] str = new string[] { Localization.Get("STR_BUTONGPINZHIZHUANGBEI390"),
            Localization.Get("STR_BUTONGBUWEIZHUANGBEI6351"),
            Localization.Get("STR_ZHUANGBEIZHUIJIAYOUCHENG6352"),
            Localization.Get("STR_ZHUANGBEIZHUIJIADENGJI6353")};
        for (int i = 0; i < str.Length; i++)
        {
            GameObject label = NGUITools.AddChild(AttributeGrid, Label1.gameObject);
            label.SetActive(true);
            UILabel newlabel = label.GetComponent<UILabel>();
            StringBuilder sb = new StringBuilder();
            sb.Append(str[i]);
            newlabel.text = sb.ToString();
            label.transform.localPosition = new Vector3(0, tmpy, 0);
            tmpy -= newlabel.height + 2;
        }

        // The close handler is assigned again on every show, replacing the earlier one.
        AttributeBg.transform.FindChild("CloseBtn").gameObject.GetComponent<TMButton>().MouseLeftButtonUp = ((GameObject btn) =>
        {
            HideAttributePanel();
        });
    }

    private void HideAttributePanel()
    {
        if (null == m_AttributePanel)
        {
            return;
        }
        m_AttributePanel.SetActive(false);
    }
    #endregion

    #region 功能
    //判定是否有绑定材料
    bool HasBangDingCaiLiao()
    {
        // Finds the selected piece by nowName and reads the material for its next level. It
        // returns true if any goods record with that material's GoodsID is bound. A piece at its
        // cap, or one with no next-level row, gives false.
        GoodVO goodData = null;
        string[] ConsumingMaterialList = null;
        for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
        {
            if (Global.Data.roleData.GoodsDataList[i].Id.ToString() == nowName)
            {
                string zhuiJiaQualityLevelMax = ConfigSystemParam.GetSystemParamByName("ZhuiJiaQuality_LevelMax");
                goodData = ConfigVO<GoodVO>.Instance.GetData(Global.Data.roleData.GoodsDataList[i].GoodsID);
                // The quality must be a valid index into the cap list.
                if (Global.Data.roleData.GoodsDataList[i].AppendPropLev < Global.SafeConvertToInt32(zhuiJiaQualityLevelMax.Split(',')[goodData.GoodsQuality]))//追加等级是否大于最大等级
                {
                    EquipZhuiJiaVO equipZhuiJiaVO = EquipZhuiJiaVO.GetEquipZhuiJiaVO(Global.Data.roleData.GoodsDataList[i].AppendPropLev+1);
                    if (null != equipZhuiJiaVO)
                    {
                        ConsumingMaterialList = equipZhuiJiaVO.MaterialCost.Split(','); //获取材料ID 材料个数
                    }
                }
            }
        }
        if (null != ConsumingMaterialList)
        {
            for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
            {
                if (Global.Data.roleData.GoodsDataList[i].GoodsID.ToString() == ConsumingMaterialList[0])//目标装备是材料
                {
                    if (Global.Data.roleData.GoodsDataList[i].Binding == 1)//是绑定材料
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    //判定非绑定材料是否足够
    bool IsEnoughFeiBangding()
    {
        // Adds up GCount over the unbound stacks of the next level's material and compares the sum
        // with the required count. For example, 3 unbound and 2 bound with 5 required gives false.
        GoodVO goodData = null;
        string[] ConsumingMaterialList = null;
        for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
        {
            if (Global.Data.roleData.GoodsDataList[i].Id.ToString() == nowName)
            {
                string zhuiJiaQualityLevelMax = ConfigSystemParam.GetSystemParamByName("ZhuiJiaQuality_LevelMax");
                goodData = ConfigVO<GoodVO>.Instance.GetData(Global.Data.roleData.GoodsDataList[i].GoodsID);
                if (Global.Data.roleData.GoodsDataList[i].AppendPropLev < Global.SafeConvertToInt32(zhuiJiaQualityLevelMax.Split(',')[goodData.GoodsQuality]))//追加等级是否大于最大等级
                {
                    EquipZhuiJiaVO equipZhuiJiaVO = EquipZhuiJiaVO.GetEquipZhuiJiaVO(Global.Data.roleData.GoodsDataList[i].AppendPropLev + 1);
                    if (null != equipZhuiJiaVO)
                    {
                        ConsumingMaterialList = equipZhuiJiaVO.MaterialCost.Split(','); //获取材料ID 材料个数
                    }
                }
            }
        }
        int feiBangDingNum = 0;
        // Relies on the selected piece being below its cap with a row for the next level, because
        // that is when ConsumingMaterialList gets set above.
        List<GoodsData>  materialGoodsDataList = GoodsManager.GetGoodsDataListByID(Global.SafeConvertToInt32(ConsumingMaterialList[0]));
        if(null != materialGoodsDataList && materialGoodsDataList.Count > 0)
        {
            foreach(GoodsData materialGoodsData in materialGoodsDataList)
            {
                if(materialGoodsData.Binding == 0)//非绑定
                {
                    feiBangDingNum += materialGoodsData.GCount;
                }
            }
        }
        if (feiBangDingNum >= Global.SafeConvertToInt32(ConsumingMaterialList[1]))
        {
            return true;
        }
        return false;
    }

    bool IsZhuangBeiBangDing(long id)
    {
        // True only if the goods record with this Id is bound. An Id that is not found gives
        // false.
        for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
        {
            if (Global.Data.roleData.GoodsDataList[i].Id == id)
            {
                if (Global.Data.roleData.GoodsDataList[i].Binding == 1)
                {
                    return true;
                }
            }
        }
        return false;
    }

    protected string GetMoneyTypeSpriteName(int moneyType)
    {
        // Maps a money type to its icon sprite. JunGongZhi and any type not listed give an empty
        // name.
        MoneyTypes type = (MoneyTypes)moneyType;
        switch (type)
        {
            case MoneyTypes.ChengJiu:
                return "Chengjiuyinji";
            case MoneyTypes.ShengWang:
                return "JingJiChangBI";//声望
            case MoneyTypes.ZhanHunMoney:
                return "HuoBi_ZhanHunDaiBi";
            case MoneyTypes.SpriteMoney:
                return "HuoBi_JingLingDaiBi";
            case MoneyTypes.BaraveMoney:
                return "YongZheBi";
            case MoneyTypes.ZhanChangMoney:
                return "ZhangChangBi";
            case MoneyTypes.HunJing:
                return "HuoBi_HunJing";
            case MoneyTypes.BindYuanBao:
                return "Bangzuan";//钻
            case MoneyTypes.YuanBao:
                return "Zuanshi";
            // Both money types share the gold icon.
            case MoneyTypes.TongQian:
            case MoneyTypes.YinLiang:
                return "Gold";
            case MoneyTypes.JunGongZhi:
                return string.Empty;
            case MoneyTypes.ZhanGong:
                return "Zhangong";
            default:
                return string.Empty;
        }
    }

    //返回成功率字符串

    private string getSucceedText(int percent)
    {
        // Below 30 the rate is white, from 30 to 99 it uses NewUI_Str_C, and at 100 or more it is
        // orange. For example, 45 gets the NewUI_Str_C color. Each string ends with "[-]" to close
        // the color.
        if (percent < 10)
        {
            return Global.GetLang(UIConst.NewUI_Str_White + Localization.Get("STR_CHENGGONGLV1397") + percent + "%[-]");
        }
        else if (percent < 30)
        {
            return Global.GetLang(UIConst.NewUI_Str_White + Localization.Get("STR_CHENGGONGLV1397") + percent + "%[-]");
        }
        else if (percent < 60)
        {
            return Global.GetLang(UIConst.NewUI_Str_C + Localization.Get("STR_CHENGGONGLV1397") + percent + "%[-]");
        }
        else if (percent < 100)
        {
            return Global.GetLang(UIConst.NewUI_Str_C + Localization.Get("STR_CHENGGONGLV1397") + percent + "%[-]");
        }
        else if (percent >= 100)
        {
            return Global.GetLang(UIConst.NewUI_Str_EquipOrange + Localization.Get("STR_CHENGGONGLV1397") + percent + "%[-]");
        }
        return string.Empty;
    }

    protected string GetPingZhiKuangObjName(int pingZhi)
    {
        // Maps quality 0 to 5 to a bar sprite. Any other quality falls back to the white one.
        switch (pingZhi)
        {
            case 0:
                return "ZhuiJia_Bai";
            case 1:
                return "ZhuiJia_Lv";
            case 2:
                return "ZhuiJia_Lan";
            case 3:
                return "ZhuiJia_Zi";
            case 4:
                return "ZhuiJia_Cheng";
            case 5:
                return "ZhuiJia_Hong";
            default:
                return "ZhuiJia_Bai";
        }
    }
 
    //初始化刻度线，并摆放位置
    public static void SetKeDuLine(GameObject m_KeDuLine, int appLev, float firstValue, float allLong)
    {
        // Hides every tick, then shows the first appLev ticks spaced allLong / (appLev + 1) apart,
        // starting from firstValue. With -376, 448 and 3 ticks, the spacing is 112 and x is -264,
        // -152 and -40. Ticks beyond the child count are simply not drawn.
        for (int i = 0; i < m_KeDuLine.transform.childCount; i++)
        {
            m_KeDuLine.transform.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < m_KeDuLine.transform.childCount; i++)
        {
            if (appLev > i)
            {
                GameObject keDu = m_KeDuLine.transform.GetChild(i).gameObject;
                keDu.SetActive(true);
                keDu.transform.localPosition = new Vector2(firstValue + (allLong / (appLev + 1)) * (1 + i), keDu.transform.localPosition.y);
            }
        }
    }
    //换装备换坐骑，显示红点
    public void SetQieHuanHongDian()
    {
        // The dot on the switch button reflects the mode the button switches to. In mode 1 it
        // checks category-filtered equipment, and in mode 0 it checks mount gear. Only worn pieces
        // below their cap that the player can afford count.
        m_QieHuan.transform.FindChild("HongDian").gameObject.SetActive(false);

        List<GoodsData> goodList = null;
        // Each link is checked for null because this runs from InitializeComponent, possibly
        // before role data exists.
        if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.GoodsDataList != null) {
            goodList = Global.Data.roleData.GoodsDataList;
        }
        if (goodList != null) 
        {
            for (int i = 0; i < goodList.Count; i++)
            {
                if (goodList[i].Using == 0)
                {
                    continue;
                }
                GoodVO goodData = ConfigVO<GoodVO>.Instance.GetData(goodList[i].GoodsID);
                string[] zhuiJiaQualityLevelMax = ConfigSystemParam.GetSystemParamByName("ZhuiJiaQuality_LevelMax").Split(',');
                if (goodList[i].AppendPropLev >= Global.SafeConvertToInt32(zhuiJiaQualityLevelMax[goodData.GoodsQuality]))
                {
                    continue;
                }
                if (nowZhuiJiaType == 1)
                {
                    if ((goodData.Categoriy < 33 || (goodData.Categoriy >= 11 && goodData.Categoriy < 25 && goodData.Categoriy != 18)) && (goodData.Categoriy != 9) && (goodData.Categoriy != 10))
                    {
                        if (GetZhuiJiaCost(goodList[i].AppendPropLev + 1) <= Global.Data.roleData.Money1 &&
                            GetZhuiJiaMaterial(goodList[i].AppendPropLev + 1, 1) <= GoodsManager.GetTotalGoodsCountByID(GetZhuiJiaMaterial(goodList[i].AppendPropLev + 1, 0)))
                        {
                            m_QieHuan.transform.FindChild("HongDian").gameObject.SetActive(true);
                        }
                    }
                }
                else if(nowZhuiJiaType == 0)
                {
                    if (EquipManager.IsMountEquip(goodList[i]))
                    {
                        if (GetZhuiJiaCost(goodList[i].AppendPropLev + 1) <= Global.Data.roleData.Money1 &&
                            GetZhuiJiaMaterial(goodList[i].AppendPropLev + 1, 1) <= GoodsManager.GetTotalGoodsCountByID(GetZhuiJiaMaterial(goodList[i].AppendPropLev + 1, 0)))
                        {
                            m_QieHuan.transform.FindChild("HongDian").gameObject.SetActive(true);
                        }
                    }
                }
            }
        }  
    }
    //设置最高追加颜色变化
    private void SetZuGaoZhuiColor(int qulity)
    {
        // Sets the cap label's top and bottom gradient for qualities 0 to 5. Other qualities keep
        // the previous colors.
        switch (qulity)
        {
            case 0:
                m_ZuiGaoZhui.gradientTop = (new Color(244f / 255f, 250f / 255f, 1));
                m_ZuiGaoZhui.gradientBottom = (new Color(191 / 255f, 207 / 255f, 224 / 255f));
                break;
            case 1:
                m_ZuiGaoZhui.gradientTop = (new Color(227f / 255f, 1, 227f / 255f));
                m_ZuiGaoZhui.gradientBottom = (new Color(97 / 255f, 1, 190 / 255f));
                break;
            case 2:
                m_ZuiGaoZhui.gradientTop = (new Color(227f / 255f, 238f / 255f, 1));
                m_ZuiGaoZhui.gradientBottom = (new Color(97 / 255f, 164 / 255f, 1));
                break;
            case 3:
                m_ZuiGaoZhui.gradientTop = (new Color(251 / 255f, 227 / 255f, 1));
                m_ZuiGaoZhui.gradientBottom = (new Color(194f / 255f, 97 / 255f, 1));
                break;
            case 4:
                m_ZuiGaoZhui.gradientTop = (new Color(1, 240f / 255f, 227f / 255f));
                m_ZuiGaoZhui.gradientBottom = (new Color(1, 164 / 255f, 97 / 255f));
                break;
            case 5:
                m_ZuiGaoZhui.gradientTop = (new Color(1, 219f / 255f, 219f / 255f));
                m_ZuiGaoZhui.gradientBottom = (new Color(1, 119 / 255f, 172 / 255f));
                break;
            default:
                break;
        }
    }
    #endregion

    #region 从表格获取（装备、坐骑）追加的消耗金额
    /// <summary>
    /// 获取装备追加的消耗金额
    /// </summary>
    /// <param name="goodsData"></param>
    public static int GetZhuiJiaCost(GoodsData goodsData)
    {
        // Reads the second field of InheritanceCost from the row for the piece's own current
        // level. Level 0, or a level with no row, returns 0.
        EquipZhuiJiaVO zhuiJiaData = null;
        int zhuijiaMoney = 0;
        zhuiJiaData = EquipZhuiJiaVO.GetEquipZhuiJiaVO(goodsData.AppendPropLev);
        if (goodsData.AppendPropLev == 0)
        {
            return 0;
        }
        if (null != zhuiJiaData)
        {
            zhuijiaMoney = Global.SafeConvertToInt32(zhuiJiaData.InheritanceCost.Split(',')[1]);
        }
        return zhuijiaMoney;
    }
    /// <summary>
    /// 追加金额
    /// </summary>
    /// <param name="appendLev"></param>
    public static int GetZhuiJiaCost(int appendLev)
    {
        // Reads the amount, the second field of CurrencyCost, for the given level. Callers pass
        // AppendPropLev + 1 to get the next upgrade's price. Level 0, or no row, returns 0.
        int zhuijiaMoney = 0;
        EquipZhuiJiaVO zhuiJiaData = null;
        zhuiJiaData = EquipZhuiJiaVO.GetEquipZhuiJiaVO(appendLev);
        if (appendLev == 0)
        {
            return 0;
        }
        if (null != zhuiJiaData)
        {
            zhuijiaMoney = Global.SafeConvertToInt32(zhuiJiaData.CurrencyCost.Split(',')[1]);
        }
        return zhuijiaMoney;
    }
    /// <summary>
    /// 追加金钱类型
    /// </summary>
    /// <param name="appendLev"></param>
    public static int GetZhuiJiaCostType(int appendLev)
    {
        // Reads the money type, the first field of CurrencyCost. It returns -1 for level 0 or when
        // the level has no row.
        int zhuijiaType = -1;
        EquipZhuiJiaVO zhuiJiaData = null;
        zhuiJiaData = EquipZhuiJiaVO.GetEquipZhuiJiaVO(appendLev);
        if (appendLev == 0)
        {
            return -1;
        }
        if (null != zhuiJiaData)
        {
            zhuijiaType = Global.SafeConvertToInt32(zhuiJiaData.CurrencyCost.Split(',')[0]);
        }
        return zhuijiaType;
    }
    /// <summary>
    /// 追加所需道具 a=0:道具id a=1:道具个数
    /// </summary>
    /// <param name="appendLev"></param>
    public static int GetZhuiJiaMaterial(int appendLev, int a)
    {
        // Parameter a indexes the "materialId,count" fields of MaterialCost. For example, a = 1 on
        // the row for level 5 gives the count needed to reach level 5. Level 0, or no row, returns
        // -1.
        int zhuijiaMaterialValue = -1;
        EquipZhuiJiaVO zhuiJiaData = null;
        zhuiJiaData = EquipZhuiJiaVO.GetEquipZhuiJiaVO(appendLev);
        if (appendLev == 0)
        {
            return -1;
        }
        if (null != zhuiJiaData)
        {
            zhuijiaMaterialValue = Global.SafeConvertToInt32(zhuiJiaData.MaterialCost.Split(',')[a]);
        }
        return zhuijiaMaterialValue;
    }
    #endregion

    // 切换已装备和背包页签
    public void SetTabActive(GameObject obj)
    {
        // Turns on the toggle of the tab passed in and turns off the other one. An object that is
        // neither tab turns both off.
        List<GameObject> btnList = new List<GameObject>();
        btnList.Add(m_ChuanDaiBtn.gameObject);
        btnList.Add(m_BeiBaoBtn.gameObject);
        for (int i = 0; i < btnList.Count; i++)
        {
            if (btnList[i] == obj)
            {
                btnList[i].GetComponent<UIToggle>().value = true;

            }
            else
            {
                btnList[i].GetComponent<UIToggle>().value = false;
            }
        }
    }
}
