/*
 * Shows the points-exchange window for the treasure type held in the static BaoType. Each exchange
 * group from the BaoZangDuiHuanVO config becomes a tab on the left, and the selected group's goods
 * appear as priced rows on the right. Open builds duiHuanDir from config, InitializeComponent asks
 * the server for exchange counts and binds the widgets, and OnUILoadFinish fills in the score, the
 * tabs and the first group's rows. Each row is named "goodsID|index", and the exchange click, the
 * count refresh and the item refresh all parse that name back. Server replies update logDic, whose
 * values are subtracted from each row's configured limit; closing resets BaoType to EquipItem.
 */
using System;
using System.Collections.Generic;
using Server.Data;
using AldaRix.GameEngine;
using Server.Tools;
using AldaRix.GameEngine.Network;
using AldaRix.Common;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.GameFramework;
using RalroTia;

/// <summary>
/// 功能：宝藏系统
/// </summary>
public class BaoZangJiFenLogic:SelroRel {
    /// <summary>
    /// 注册网络通信处理函数: the exchange counts and the answer to an exchange (type:goodsID:left) reach the
    /// window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The times reply is a serialized Dictionary<int,int> that replaces the whole exchange log
        // and refreshes every row.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_DIG_DUIHUAN_TIMES, e => LoadDuiHuanDir(DataHelperEx.BytesToObject<Dictionary<int, int>>(e.bytesData, 0, e.bytesData.Length)));
        // The item reply carries the type, goods id and count in fields 0 to 2, and it only
        // touches the rows of that goods id.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_DIG_DUIHUAN_ITEM, e => LoadDuiHuanDir(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1]), Global.SafeConvertToInt32(e.fields[2])));
    }

    #region Construction
    public BaoZangJiFenLogic() {

    }
    #endregion
    #region const
    private const string FAIRYSCORE = "LingJingJF";//灵精积分
    private const string JULONGSCORE = "JuLongJF";//巨龙积分
    private const string ShiPinSCORE = "ShiPinJF";//饰品积分
    private const string CloseBtn = "CloseBtn";//关闭按钮
    private const string CoinCount = "CoinCount";//积分数量
    private const string BtnGrid = "BtnGrid";//按钮panel
    private const string ItemGrid = "ItemGrid";//道具panel
    private const string Item = "Item";//单个道具
    private const string TmpBtn = "TmpBtn";//梯子按钮
    private const string DuiHuanBtn = "DuiHuanBtn";//兑换按钮
    private const string Iconbg = "Iconbg";//边框图标
    private const string Title = "Title";//道具名称
    private const string hasLab = "hasLab";//拥有数量
    private const string tip = "tip";//积分提示
    private const string ShouQing = "ShouQing";//兑换完了
    private const string bak = "bak";//兑换完了
    private const string icon = "icon";//积分图标
    private const string icon1 = "icon1";//积分图标1
    private const string icon2 = "icon2";//积分图标2
    #endregion
    #region UI
    private UISprite m_icon1;//积分图标1
    private UISprite m_icon2;//积分图标2
    private UISprite m_icon;//积分图标
    private UILabel m_tip;//积分提示
    private GameObject m_TmpBtn;//按钮克隆
    private GameObject m_CloseBtn;//关闭按钮
    private UILabel m_CoinCount;//积分数量
    private UIGrid m_BtnGrid;//按钮panel
    private UIGrid m_ItemGrid;//物品panel
    private GameObject m_Item;//物品克隆
    private UITexture m_bak;//黑底
    #endregion

    #region field
    /// <summary>
    /// Maps a BaoZangDuiHuanVO config key to the goods offered under it; its keys become the left
    /// tabs, in enumeration order.
    /// </summary>
    private DictionaryView<int, List<GoodsData>> duiHuanDir;
    private List<GameObject> btnsList = new List<GameObject>();
    /// <summary>
    /// Holds two values from the "GetJiFen" system parameter, used in the tip text and to place the
    /// two score icons; they stay 0 when the parameter is missing or does not split into exactly
    /// two parts.
    /// </summary>
    private int[] jifenArray = new int[2];
    /// <summary>
    /// Holds the selected config key (a tab), not a BaoType value; prices and limits are looked up
    /// by it.
    /// </summary>
    private int curBaoType;
    /// <summary>
    /// Only the DigScore setter writes this field; the getter reads role data instead, so the field
    /// never feeds the score comparisons.
    /// </summary>
    private long digScore;
    /// <summary>
    /// Maps a goods id to the count the server reported; a goods id with no entry shows its full
    /// configured limit.
    /// </summary>
    private Dictionary<int, int> logDic;//兑换日志
    /// <summary>
    /// Static so the close handler is built once and shared; it finds the current window instance
    /// at click time instead of holding one.
    /// </summary>
    private static UIEventListener.VoidDelegate fdg;
    #endregion
    #region public static
    /// <summary>
    /// Chooses which score, icon, guide window and config rows are used; Reset sets it back to
    /// EquipItem when the window closes.
    /// </summary>
    public static NewDragonUILogic.BaoType BaoType = NewDragonUILogic.BaoType.EquipItem;
    #endregion
    #region property
    /// <summary>
    /// The getter reads the live role score for the current BaoType (DigScore, FairyScore or
    /// OrnamentScore) and returns 0 for any other type; the setter only caches the value and writes
    /// it to the score label.
    /// </summary>
    public long DigScore { 
        get {
            if (BaoType == NewDragonUILogic.BaoType.EquipItem)
            {
                return AldaRix.GameEngine.Logic.Global.Data.roleData.DigScore;
            }
            else if (BaoType == NewDragonUILogic.BaoType.Pet)
            {
                return AldaRix.GameEngine.Logic.Global.Data.roleData.FairyScore;
            }
            else if (BaoType == NewDragonUILogic.BaoType.ShiPin)
            {
                return AldaRix.GameEngine.Logic.Global.Data.roleData.OrnamentScore;
            }
            else
            { 
                return 0;
            }
        } 
        set
        {
            digScore = value;
            if (m_CoinCount != null)
            {
                m_CoinCount.text = digScore.ToString();
            }
        }
    }
    #endregion
    #region UIBase
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWIndows_BaoZangJiFen;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        // An already open window is closed first, so Reset and the base close run before the
        // window is rebuilt.
        if (isOpen())
        {
            this.Close();
        }
        m_bIsFullScreenUI = false;
        base.Open();

        LoadUIByPath(UIConst.UI_BAOZANGJIFEN_PATH);

        // Builds duiHuanDir before the load callbacks use it for tabs and rows.
        LoadStaticInfo();

        // When the top depth of this level is below 10000, the window is placed at 10010;
        // otherwise m_nWindowDepth is left unchanged.
        int lastUIDepth = GameUIFrameLogic.GetTopDepthByWindowLevel(this.UIWindowLevel());
        if (lastUIDepth<10000)
        {
            lastUIDepth = 10000;
            this.m_nWindowDepth = lastUIDepth + 10 ;
        }
        OpenForm();

        RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenTreasure", 1f, 0, false);
    }

    /// <summary>
    /// Sends the exchange-count request for the current BaoType, then binds the widgets that
    /// RefreshStaticUI and the row builders use.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        RequestDuiHuan((int)BaoType);
        GetComponent();
    }
    /// <summary>
    /// 请求兑换次数
    /// </summary>
    private void RequestDuiHuan(int type)
    {
        // No request is sent unless the game is in play.
        if (!AldaRix.GameEngine.Logic.Global.Data.PlayGame)
        {
            return;
        }
        string strInfo = string.Empty;
        // The request text is the role id and the treasure type, joined by
        // TMTools.GetStringWithSplitStr with ":".
        strInfo = TMTools.GetStringWithSplitStr(":", AldaRix.GameEngine.Logic.Global.Data.RoleID, type);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_DIG_DUIHUAN_TIMES, strInfo);
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Relies on the widgets bound in GetComponent and on the duiHuanDir built in
        // LoadStaticInfo.
        RefreshStaticUI();
    }


    public override void Close()
    {
        // Reset sets BaoType back to EquipItem and removes the blur before the base close runs.
        this.Reset();
        base.Close();
    }

    #endregion

    #region other
    private void LoadStaticInfo()
    {
        // A null or filled dictionary is replaced, while an empty one is reused, so groups from an
        // earlier BaoType are dropped.
        if (duiHuanDir == null || duiHuanDir.Count > 0)
        {
            duiHuanDir = new DictionaryView<int, List<GoodsData>>();
        }
        // The parameter is read as two comma-separated integers; for example, "100,20" gives
        // jifenArray {100, 20}.
        string paramStr = ConfigSystemParam.GetSystemParamByName("GetJiFen", true);
        if (!string.IsNullOrEmpty(paramStr))
        {
            string[] tmpArray = paramStr.Split(',');
            if (tmpArray != null&& tmpArray.Length==2)
            {
                jifenArray[0] = int.Parse(tmpArray[0]);
                jifenArray[1] = int.Parse(tmpArray[1]);
            }

        }
        DictionaryView<int, BaoZangDuiHuanVO> duiVoDir = ConfigVO<BaoZangDuiHuanVO>.Instance.GetData();
        if (duiVoDir!=null&&duiVoDir.Count>0)
        {
            DictionaryView<int, BaoZangDuiHuanVO>.Enumerator de = duiVoDir.GetEnumerator();
            string goodsStr = string.Empty;
            int key = -1;
            int type = -1;
            while (de.MoveNext())
            {
                // Only config rows whose BaoZangType equals the current BaoType are kept, and rows
                // with an empty DuiHuanItem produce no tab.
                type = de.Current.Value.BaoZangType;
                if (type!=(int)BaoType)
                {
                    continue;
                }
                key = de.Current.Key;
                goodsStr = de.Current.Value.DuiHuanItem;
                if (!string.IsNullOrEmpty(goodsStr))
                {
                    // Only the first goods list read for a key is kept.
                    if (!duiHuanDir.ContainsKey(key))
                    {
                        // GoodsManager.GetDummyGoodsDataList turns the DuiHuanItem text into the
                        // goods shown for this key; each goods' position in that list is the slot
                        // used for its price and limit.
                        duiHuanDir.Add(key,GoodsManager.GetDummyGoodsDataList(goodsStr));
                    }
                }
            }
        }
    }
    /// <summary>
    /// 选择一个宝藏而更新右侧道具列表
    /// </summary>
    private void RefreshCurSelectBaoZang(int type = -1)
    {
        // A negative type selects the first key of duiHuanDir; if the dictionary is empty,
        // curBaoType keeps its previous value.
        if (type < 0)
        {
            if (duiHuanDir != null && duiHuanDir.Count > 0)
            {
                int[] keys = new int[duiHuanDir.Keys.Count];
                duiHuanDir.Keys.CopyTo(keys, 0);
                if (keys != null&&keys.Length>0)
                {
                    curBaoType = keys[0];
                }
            }
            
        }
        else
        {
            curBaoType = type;
        }
        // Highlights the matching left tab before the right side is rebuilt.
        SelectTabBtn(curBaoType.ToString());//left

        // Old rows are cleared first, so switching tabs never mixes the goods of two groups.
        m_ItemGrid.Clear();//right
        if (duiHuanDir == null || duiHuanDir.Count <= 0) 
        {
            return;
        }
        BaoZangDuiHuanVO duiVo = ConfigVO<BaoZangDuiHuanVO>.Instance.GetData(curBaoType);
        if (duiVo == null)
        {
            return;
        }
        // Finds the goods list for the selected key by scanning the dictionary.
        DictionaryView<int, List<GoodsData>>.Enumerator de = duiHuanDir.GetEnumerator();
        List<GoodsData> list = null;
        while (de.MoveNext())
        {
            if (de.Current.Key == curBaoType)
            {
                list = de.Current.Value;
                break;
            }
        }
        if (list == null || list.Count <= 0)
        {
            return;
        }
        if (m_Item == null)
        {
            return;
        }
        UISprite iconBg = null;
        TMButton duiHuanBtn = null;
        UILabel titleLab = null, hasAmount, price;
        UISprite iconSprite;
        GoodsData goodsData = null;
        GameObject childItem;
        for (int i = 0; i < list.Count; i++)
        {
            goodsData = list[i];
            // Each row is a clone of the Item template, placed under the item grid.
            childItem = NGUITools.AddChild(m_ItemGrid.gameObject, m_Item);
            if (childItem == null)
            {
                continue;
            }
            childItem.SetActive(true);
            iconSprite = GetSprite(icon, childItem);
            iconBg = GetSprite(Iconbg, childItem);
            duiHuanBtn = GetTMButton(DuiHuanBtn, childItem);
            titleLab = GetLabel(Title, childItem);
            hasAmount = GetLabel(hasLab, childItem);
            price = GetLabel(CoinCount, childItem);
            // The "goodsID|index" name is how the click handler and the refresh methods recover
            // the goods id and its config slot; for example, "5001|2" is goods 5001 in slot 2.
            childItem.name = goodsData.GoodsID + "|" + i;
            GoodVO goodsVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
            // A goods id with no GoodVO entry ends the loop, so the later entries of the list are
            // not filled.
            if (goodsVO == null)
            {
                break;
            }
            GoodsIcon iconG = GetGoodsIcon(goodsData);
            if (iconG != null)
            {
                iconG.SetPartent(childItem.transform);
                // Every child of the goods icon except "GoodImg" is hidden, leaving only the
                // picture. The drag component lets the list scroll when the user drags over the
                // icon, and releasing the mouse on the icon opens the goods tip.
                iconG.transform.localPosition = new Vector3(58, 58, 0);
                for (int j = 0; j < iconG.transform.childCount; j++)
                {
                    var childTransform = iconG.transform.GetChild(j);
                    if (childTransform != null)
                    {
                        if (!childTransform.name.Equals("GoodImg"))
                        {
                            childTransform.gameObject.SetActive(false);
                        }
                    }
                }
                iconG.gameObject.AddComponent<UIDragScrollView>();
                iconG.OnMouseButtonUp = (GameObject s) =>
                {
                    TMTools.ShowTip(iconG, TipTypes.GoodsText, GoodsOwnerTypes.None, iconG.goodsData, true);
                };
            }
            // The title is wrapped in the colour for the goods' quality and closed with "[-]".
            titleLab.text = GoodsManager.GetColorByQuality(goodsVO.GoodsQuality) + goodsVO.Title + "[-]";
            iconBg.spriteName = GetSpriteNameByQuality(goodsVO.GoodsQuality);
            iconSprite.spriteName = GetSpriteName();
            // The owned count comes from the bag by goods id, and zero is shown in red.
            int hasCount = GoodsManager.GetTotalGoodsCountByID(goodsVO.ID);
            if (hasCount > 0)
            {
                hasAmount.text = hasCount.ToString();
            }
            else
            {
                hasAmount.text = "[f94f4f]0[-]";
            }
            // Gets the price for slot i and shows it in red when the current score is lower; for
            // example, a score of 80 against a price of 100 gives "[f94f4f]100[-]".
            int jifen = duiVo.GetJiFenByTag(i);
            if (DigScore < jifen)
            {
                if (price != null)
                {
                    price.text = "[f94f4f]" + jifen + "[-]";
                }
            }
            else
            {
                if (price != null)
                {
                    price.text = jifen.ToString();
                }
            }
            // The button must be a direct child of the row, because the handler reads the slot and
            // goods id from its parent's name.
            duiHuanBtn.MouseLeftButtonUp = (GameObject s)=>
                {
                    int goodsIndex = int.Parse(s.transform.parent.name.Split('|')[1]);
                    int jiFen = duiVo.GetJiFenByTag(goodsIndex);
                    // Too little score opens the guide window for the current BaoType, and a full
                    // bag shows a hint; the exchange request is sent only when neither applies.
                    if (DigScore < jiFen)
                    {
                        if (BaoType == NewDragonUILogic.BaoType.EquipItem)
                        {
                            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedDragonJifen);
                        }
                        else if (BaoType == NewDragonUILogic.BaoType.Pet)
                        {
                            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedPetJifeng);
                        }
                        else if (BaoType == NewDragonUILogic.BaoType.ShiPin)
                        {
                            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedShiPinJifeng);
                        }
                        return;
                    }
                    if (GoodsManager.IsBagFull())
                    {
                        Super.HintMainText(Localization.Get("STR_BEIBAOYIMANBUNENG5678"));
                        return;
                    }
                    RequestDuiHuan(int.Parse(s.transform.parent.name.Split('|')[0]), (int)BaoType);
                };
        }
        // After the rows are added, the grid is laid out again and the parent scroll view, if
        // present, is moved back to its start.
        m_ItemGrid.Reposition();
        //刷新scroll
        Transform moveBackPack = m_ItemGrid.transform.parent;
        if (moveBackPack != null)
        {
            UIScrollView sv = moveBackPack.GetComponent<UIScrollView>();
            if (sv != null)
            {
                sv.ResetPosition();
            }
        }
        // Remaining counts come from logDic, which may have arrived before the rows existed.
        RefreshDuiHuanCount();
    }
    /// <summary>
    /// Quality values 1 to 4 each pick a frame sprite; any other quality gives an empty name.
    /// </summary>
    private string GetSpriteNameByQuality(int quality)
    { 
        string name = string.Empty;
        switch (quality)
        { 
            case 1:
                name = "ShangChengLv";
                break;
            case 2:
                name = "ShangChengLan";
                break;
            case 3:
                name = "ShangChengZi";
                break;
            case 4:
                name = "ShangChengCheng";
                break;
        }
        return name;
    }
    /// <summary>
    /// 实例化静态组
    /// </summary>
    private void GetComponent()
    {
        m_icon1 = GetSprite(icon1);
        m_icon2 = GetSprite(icon2);
        m_icon = GetSprite(icon);
        m_bak = GetUITexture(bak);
        m_tip = GetLabel(tip);
        m_TmpBtn = GetGameObject(TmpBtn);
        m_Item = GetGameObject(Item);
        m_ItemGrid = GetGrid(ItemGrid);
        m_BtnGrid = GetGrid(BtnGrid);
        m_CloseBtn = GetGameObject(CloseBtn);
        m_CoinCount = GetLabel(CoinCount);
        // onClick is assigned, not added, so reopening the window does not stack handlers.
        UIEventListener m_easyButton = UIEventListener.Get(m_CloseBtn);
        if (fdg == null)
        {
            fdg = new UIEventListener.VoidDelegate((s) =>
            {
                // The handler closes whichever instance is registered for
                // E_UIWIndows_BaoZangJiFen, if that instance is open.
                BaoZangJiFenLogic instance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWIndows_BaoZangJiFen) as BaoZangJiFenLogic;
                if (instance != null && instance.isOpen())
                {
                    instance.Close();
                }
            });
        }
        m_easyButton.onClick = fdg; 
    }
    /// <summary>
    /// 重置
    /// </summary>
    private void Reset()
    {
        // Later opens use EquipItem unless BaoType is set again before Open.
        BaoType = NewDragonUILogic.BaoType.EquipItem;//重置默认道具仓库
        UIManage.CloseBlurBak(m_bak);
    }
    /// <summary>
    /// 更新积分
    /// </summary>
    public void RefreshMoney()
    {
        // Assigning DigScore here writes the role's score to the label; a BaoType outside the
        // three cases leaves the label unchanged.
        if (BaoType == NewDragonUILogic.BaoType.EquipItem)
        {
            DigScore = AldaRix.GameEngine.Logic.Global.Data.roleData.DigScore;
        }
        else if (BaoType == NewDragonUILogic.BaoType.Pet)
        {
            DigScore = AldaRix.GameEngine.Logic.Global.Data.roleData.FairyScore;
        }
        else if (BaoType == NewDragonUILogic.BaoType.ShiPin)
        {
            DigScore = AldaRix.GameEngine.Logic.Global.Data.roleData.OrnamentScore;
        }
    }
    /// <summary>
    /// 刷新静态ui
    /// </summary>
    private void RefreshStaticUI()
    {
        RefreshMoney();
        // The tip text is formatted with both jifenArray values.
        m_tip.text = string.Format(Localization.Get("STR_JULONGBIDANCHOUKE5679"), jifenArray[0], jifenArray[1]);
        RefreshLeftBtns();
        // Tabs are built before selection so that SelectTabBtn can find them; with no argument,
        // the first key is selected.
        RefreshCurSelectBaoZang();
        UIManage.AddBlurBak(m_bak, true);

        // All three score icons share the sprite for the current BaoType.
        string name1 = GetSpriteName();
        m_icon.spriteName = name1;
        m_icon1.spriteName = name1;
        m_icon2.spriteName = name1;
        // The icon x positions follow the digit counts of the tip values. With 100 and 20, px1 =
        // -141 + 6 + 140 = 5 and px2 = 5 + 200 + (2 + 6) * 2 = 221, both at y 213.
        int px1 = -141 + (jifenArray[0].ToString().Length * 2) + 140;
        int px2 = px1 + 200 + ((jifenArray[1].ToString().Length + 6) * 2);
        m_icon1.transform.localPosition = new Vector3(px1, 213, 0);
        m_icon2.transform.localPosition = new Vector3(px2, 213, 0);
    }
    /// <summary>
    /// 获取icon名称
    /// </summary>
    /// <returns></returns>
    private string GetSpriteName() 
    {
        string name = string.Empty;
        // Returns an empty name for a BaoType outside the three cases.
        if (BaoType == NewDragonUILogic.BaoType.EquipItem)
        {
            name = JULONGSCORE;
        }
        else if (BaoType == NewDragonUILogic.BaoType.Pet)
        {
            name = FAIRYSCORE;
        }
        else if (BaoType == NewDragonUILogic.BaoType.ShiPin)
        {
            name = ShiPinSCORE;
        }
        return name;
    }
    /// <summary>
    /// 请求兑换道具
    /// </summary>
    /// <param name="goodsId"></param>
    /// <param name="baoType"></param>
    private void RequestDuiHuan(int goodsId,int baoType)
    {
        if (!AldaRix.GameEngine.Logic.Global.Data.PlayGame)
        {
            return;
        }

        // No request is sent when there is no network object; the role id comes from the current
        // session.
        if (GameUIFrameLogic.GetInstance().Net == null)
        {
            return;
        }
        // The message is the role id, goods id and treasure type, separated by ":".
        string info = TMTools.GetStringWithSplitStr(":", GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID, goodsId, baoType);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_DIG_DUIHUAN_ITEM, info);
    }
    /// <summary>
    /// 根据宝藏类型刷新左侧btn
    /// </summary>
    private void RefreshLeftBtns()
    { 
        // The list and the grid are both cleared, so btnsList holds only the buttons made in this
        // pass.
        btnsList.Clear();
        m_BtnGrid.Clear();
        if (m_TmpBtn == null||duiHuanDir==null||duiHuanDir.Count<=0)
        {
            return;
        }
        int[] keys = new int[duiHuanDir.Keys.Count];
        duiHuanDir.Keys.CopyTo(keys, 0);
        if (keys!=null&&keys.Length>0)
        {
            for (int i = 0; i < keys.Length; i++)
            {
                GameObject childItem = NGUITools.AddChild(m_BtnGrid.gameObject, m_TmpBtn.gameObject);
                if (childItem != null)
                {
                    btnsList.Add(childItem);
                    // The first child of the cloned button holds the label, which is filled with
                    // the config TypeTitle for that key.
                    UILabel title = childItem.transform.GetChild(0).GetComponent<UILabel>();
                    if (title != null)
                    {
                        BaoZangDuiHuanVO vo = ConfigVO<BaoZangDuiHuanVO>.Instance.GetData(keys[i]);
                        if (vo != null)
                        {
                            title.text = vo.TypeTitle;
                        }
                    }
                    // The button is named with the config key, and the click handler parses that
                    // name back to select the group.
                    childItem.name = keys[i].ToString();
                    UIEventListener.Get(childItem).onClick = (GameObject s) =>
                        {
                            if (s == null)
                            {
                                return;
                            }
                            string idStr = s.name;
                            if (!string.IsNullOrEmpty(idStr))
                            {
                                RefreshCurSelectBaoZang(int.Parse(idStr));
                            }
                        };

                }
            }
        }
        m_BtnGrid.Reposition();
    }
    /// <summary>
    /// 根据选择种类刷新按钮状态
    /// </summary>
    /// <param name="name"></param>
    private void SelectTabBtn(string name)
    {
        if (btnsList == null || btnsList.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < btnsList.Count; i++)
        {
            // Tabs are matched by name, so the selected tab gets "2JiYeQian_01" and all others get
            // "2JiYeQian_02".
            if (btnsList[i].name.Equals(name))
            {
                btnsList[i].GetComponent<UISprite>().spriteName = "2JiYeQian_01";
            }
            else
            {
                btnsList[i].GetComponent<UISprite>().spriteName = "2JiYeQian_02";
            }
        }
    }
    /// <summary>
    /// 加载兑换记录
    /// </summary>
    /// <param name="logDic"></param>
    public void LoadDuiHuanDir(Dictionary<int, int> logDic)
    {
        // The whole log is replaced, and every row is refreshed.
        this.logDic = logDic;
        RefreshDuiHuanCount();
    }
    /// <summary>
    /// 刷新数量
    /// </summary>
    /// <param name="type"></param>
    /// <param name="goodsId"></param>
    /// <param name="lastCount"></param>
    public void LoadDuiHuanDir(int type,int goodsId,int lastCount)
    {
        // Replies for another treasure type are ignored.
        if ((int)BaoType != type)
        {
            return;
        }
        if (logDic == null)
        {
            logDic = new Dictionary<int,int>();
        }

        // The entry for the goods id is created or overwritten, and then only rows of that goods
        // id are refreshed.
        if (logDic.ContainsKey(goodsId))
        {
            logDic[goodsId] = lastCount;
        }
        else
        {
            logDic.Add(goodsId, lastCount);
        }
        RefreshDuiHuanCount(goodsId);
    }

    /// <summary>
    /// 刷新兑换数量显示
    /// </summary>
    public void RefreshDuiHuanCount(int goodsId=-1)
    {
        List<Transform> childList = m_ItemGrid.GetChildList();
        if (childList != null && childList.Count > 0)
        {
            List<Transform>.Enumerator e = childList.GetEnumerator();
            while (e.MoveNext())
            {
                // Each row's name gives the goods id (the log key) and the slot (the limit index).
                int dataId = int.Parse(e.Current.gameObject.name.Split('|')[0]);
                int goodIndex = int.Parse(e.Current.gameObject.name.Split('|')[1]);
                BaoZangDuiHuanVO duiVo = ConfigVO<BaoZangDuiHuanVO>.Instance.GetData(curBaoType);
                if (duiVo != null)
                {
                    // The remaining count is the configured limit minus the logged value; for
                    // example, a limit of 5 with a log of 2 leaves 3, and the button shows the
                    // "STR_DUIHUAN5680" text followed by "3)".
                    int duiHuanCount = duiVo.GetLimitTimeByTag(goodIndex);
                    if (logDic!=null&&logDic.ContainsKey(dataId))
                    {
                        duiHuanCount -= logDic[dataId];
                    }
                    // When a goods id is given, only the first row with that id is updated; with
                    // -1, every row is updated.
                    if(goodsId>=0)
                    {
                        if (goodsId == dataId)
                        {
                            TMButton dui = GetTMButton(DuiHuanBtn, e.Current.gameObject);
                            GameObject shouQing = GetGameObject(ShouQing, e.Current.gameObject);
                            if (dui != null)
                            {
                                if (duiHuanCount >= 1)
                                {
                                    dui.Text = Localization.Get("STR_DUIHUAN5680") + duiHuanCount + ")";
                                }
                                else
                                {
                                    dui.Text = Localization.Get("STR_DUIHUAN121");
                                }
                                // The button stays enabled for a positive count or exactly -1, and
                                // the sold-out mark shows for zero or below, except -1. A count of
                                // 0 shows the "STR_DUIHUAN121" text and disables the button.
                                dui.isEnabled = duiHuanCount > 0 || duiHuanCount == -1;
                            }
                            if (shouQing != null)
                            {
                                shouQing.SetActive(duiHuanCount <= 0 && duiHuanCount != -1);
                            }
                            break;
                        }
                    }
                    else
                    {
                        TMButton dui = GetTMButton(DuiHuanBtn, e.Current.gameObject);
                        GameObject shouQing = GetGameObject(ShouQing, e.Current.gameObject);
                        if (dui != null)
                        {
                            if (duiHuanCount >= 1)
                            {
                                dui.Text = Localization.Get("STR_DUIHUAN5680") + duiHuanCount + ")";
                            }
                            else
                            {
                                dui.Text = Localization.Get("STR_DUIHUAN121");
                            }
                            dui.isEnabled = duiHuanCount > 0 || duiHuanCount == -1;
                        }
                        if (shouQing != null)
                        {
                            shouQing.SetActive(duiHuanCount <= 0 && duiHuanCount != -1);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 刷新兑换物品数量
    /// </summary>
    /// <param name="type"></param>
    /// <param name="dbId"></param>
    public void RefreshItem(int type,long dbId)
    {
        // Updates for another treasure type are ignored.
        if ((int)BaoType != type)
        {
            return;
        }
        // The goods is looked up by its database id; an unknown id changes nothing.
        GoodsData goodsData = GoodsManager.GetGoodsDataByDbID(dbId);
        if (goodsData != null)
        {
            int goodsId = goodsData.GoodsID;

            List<Transform> childList = m_ItemGrid.GetChildList();
            if (childList != null && childList.Count > 0)
            {
                List<Transform>.Enumerator e = childList.GetEnumerator();
                while (e.MoveNext())
                {
                    int dataId = int.Parse(e.Current.gameObject.name.Split('|')[0]);
                    int goodIndex = int.Parse(e.Current.gameObject.name.Split('|')[1]);
                    UILabel price = GetLabel(CoinCount, e.Current.gameObject);
                    BaoZangDuiHuanVO duiVo = ConfigVO<BaoZangDuiHuanVO>.Instance.GetData(curBaoType);
                    if (duiVo != null)
                    {
                        // The price colour of every row is recomputed against the current score.
                        int jifen = duiVo.GetJiFenByTag(goodIndex);
                        if (DigScore < jifen)
                        {
                            if (price != null)
                            {
                                price.text = "[f94f4f]" + jifen + "[-]";
                            }
                        }
                        else
                        {
                            if (price != null)
                            {
                                price.text = jifen.ToString();
                            }
                        }
                    }
                    // Only rows of the affected goods get a new owned count, and only when the row
                    // also has a price label.
                    if (dataId == goodsId)
                    {
                        UILabel hasAmount = GetLabel(hasLab, e.Current.gameObject);
                        if (hasAmount != null && price != null)
                        {
                            int hasCount = GoodsManager.GetTotalGoodsCountByID(goodsId);
                            if (hasCount > 0)
                            {
                                hasAmount.text = hasCount.ToString();
                            }
                            else
                            {
                                hasAmount.text = "[f94f4f]0[-]";
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion

}
