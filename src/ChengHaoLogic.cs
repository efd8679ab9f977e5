/*
 * Runs the full-screen title window. It builds two lists of title rows from the ChengHaoVO config
 * table: entries whose sort is 1 go into one list and the rest into the other. It then asks the
 * server for the role's owned title goods. When that list arrives through the registered socket
 * handler, RefreshTitleList attaches each owned GoodsData to its row data and sorts both lists,
 * and UpdateItemDataByType redraws the current tab by reusing the row objects in itemList. A wear
 * or remove button records its row in selectIndex and the direction in type_peiDai before sending
 * a request; SetEquipedFashion reads both when the reply arrives and updates the two title slots
 * kept in the role data, while Update drives a once-per-second refresh of countdown labels.
 */
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 称号UI
/// </summary>
public class ChengHaoLogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the role's titles and the answer to wearing or taking one off reach the window while
    /// it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The whole payload is deserialized as a list of GoodsData and handed to SetDressList,
        // which rebuilds the row data from it.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GET_FASHION_SLIST, e => SetDressList(DataHelperEx.BytesToObject<List<GoodsData>>(e.bytesData, 0, e.bytesData.Length)));
        // Only the first field is read, as an int status code; SetEquipedFashion turns it into a
        // hint, or on success into the local wear or remove update.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_MODIFY_FASHION, e => SetEquipedFashion(Global.SafeConvertToInt32(e.fields[0])));
    }

    #region 枚举

    /// <summary>
    /// 称号类型
    /// </summary>
    public enum TYPE_CHENGHAO
    {
        //永久称号
        Forever,
        //限时
        Limit
    }
    #endregion
    #region Const

    /// <summary>
    /// Names of child objects looked up under the loaded window; the GetX lookups in
    /// InitializeComponent depend on these exact names.
    /// </summary>
    protected const string n_zuanshibutton = "zuanshibutton";
    protected const string n_jinbibutton = "jinbibutton";
    protected const string n_Di = "Di";
    protected const string n_ChengHaoItem = "ChengHaoItem";
    protected const string n_ChengHaoGrid = "ChengHaoGrid";
    protected const string n_ChengHaoAttributeLabel = "ChengHaoAttributeLabel";
    protected const string n_ChengHaoScrollPanel = "ChengHaoScrollPanel";
    protected const string n_ZuanShiPart = "ZuanShiPart";
    protected const string n_JinBiPart = "JinBiPart";
    protected const string n_ActiveCountLb = "ActiveCountLb";

    /// <summary>
    /// Names from here down are looked up inside each row object or tab part rather than the window
    /// root, so they are resolved again for every row.
    /// </summary>
    protected const string n_AttributeToggleBtn = "AttributeToggleBtn";  //属性开关
    protected const string n_ActivateBtn = "ActivateBtn";   //激活
    protected const string n_item = "item";
    protected const string n_EquipBtn = "EquipBtn";
    protected const string n_LoadBtn = "LoadBtn";
    protected const string n_SelectEquip = "SelectEquip";
    protected const string n_UpSprite = "UpSprite";
    protected const string n_BgSprite = "BgSprite";
    protected const string n_FristLabelValue = "FristLabelValue";
    protected const string n_TimeLimitLabel = "TimeLimitLabel";
    protected const string n_TimeLimitValue = "TimeLimitValue";
    protected const string n_ChengHaoLabel = "ChengHaoLabel";
    protected const string n_ChengHaoAttributeGrid = "ChengHaoAttributeGrid";
    protected const string n_GoodsIconPanel = "GoodsIconPanel";
    protected const string n_ChengHaoIcon = "ChengHaoIcon";
    protected const string n_ChengHaoAttributeLabelValue = "ChengHaoAttributeLabelValue";
    protected const string n_ChengHaoAttributeLabelKey = "ChengHaoAttributeLabelKey";
    protected const string n_icon = "icon";
    protected const string n_button = "btn";
    protected const string n_select = "select";
    protected const string n_labName = "labName";
    #endregion
    #region ui控件
    /// <summary>
    /// The two tab buttons: in SelectTab, m_jinbibutton switches to the Forever list and
    /// m_zuanshibutton to the Limit list.
    /// </summary>
    protected TMButton m_zuanshibutton;
    protected TMButton m_jinbibutton;
    protected GameObject m_Di;                                          //Di
    protected GameObject m_ChengHaoItem;                                //称号item预设
    protected GameObject m_ChengHaoGrid;                                //称号物件容器
    protected GameObject m_ZuanShiPart;                                 //钻石永久称号
    protected GameObject m_JinBiPart;                                   //金币限时称号
    protected GameObject m_ChengHaoAttributeLabel;                      //称号属性预设(150 -0)
    protected UIScrollView m_ChengHaoScrollPanel;                       //ScrollPanel
    protected UILabel m_ActiveCountLb;                                  //激活称号个数
    /// <summary>
    /// These four are overwritten on every SetSelectState call, so they only hold the widgets of
    /// the tab part looked up last.
    /// </summary>
    protected UISprite m_icon;
    protected UISprite m_button;
    protected UISprite m_select;
    protected UILabel m_labName;
    #endregion

    /// <summary>
    /// Tab being shown. Forever is the enum's first member and so the default, which makes the
    /// first draw use foreverData.
    /// </summary>
    TYPE_CHENGHAO currentState;
    /// <summary>
    /// Seconds accumulated since the last OneSecHandler run; see Update.
    /// </summary>
    float m_TimeOneSec = 0.0f; //计时1秒时用

    /// <summary>
    /// Owned title goods from the last server list. It is null until the first reply and set back
    /// to null by Close; OneSecHandler checks for null before iterating.
    /// </summary>
    List<GoodsData> list_title = null;

    /// <summary>
    /// 称号数据
    /// </summary>
    private List<ChengHaoItemData> nowData = null;

    /// <summary>
    /// ｛永久称号数据｝
    /// </summary>
    private List<ChengHaoItemData> foreverData = new List<ChengHaoItemData>();

    /// <summary>
    /// 限时称号数据
    /// </summary>
    private List<ChengHaoItemData> limitData = new List<ChengHaoItemData>();

    /// <summary>
    /// 装备和取消装备标志
    /// </summary>
    private bool type_peiDai = true;
    /// <summary>
    /// 默认坐标
    /// </summary>
    Vector3 normal = new Vector3(430, 0, 0);
    /// <summary>
    /// 限时称号剩余时间显示时的坐标
    /// </summary>
    Vector3 special = new Vector3(430, -15, 0);

    /// <summary>
    ///  显示称号时的具体数据
    /// </summary>
    private List<GameObject> itemList = new List<GameObject>();

    /// <summary>
    /// Row data of the last pressed wear or remove button; ChangeChengHao, and XieXiaChengHao when
    /// called without an argument, act on it when the server reply arrives.
    /// </summary>
    private ChengHaoItemData selectIndex;

    private GameObject selectItem;

    /// <summary>
    /// Local copies of the role's two worn-title slots. Slot 1 holds a title whose config sort is
    /// 1, slot 2 any other; they are reloaded from the role data at the end of every UpdateItemData
    /// and written back after each change.
    /// </summary>
    private int titleID1;
    private int titleID2;

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ChengHao;
    }

    //打开窗体
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        //防止重复打开
        if (isOpen())
        {
            // A second Open on an already open window closes it first, so its lists and row state
            // are torn down before the layout is loaded again.
            Close();
        }
        base.Open();

        // The row lists are not built here but in OnUILoadFinish.
        LoadUIByPath(UIConst.UI_CHENGHAO_PATH);
        OpenForm();
        RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Mainmenu_OpenTitle", 1.0f, 0.0f, false);
    }

    //初始化组件
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        if (bSuccess == false)
        {
            Close();
            return;
        }
        m_zuanshibutton = GetTMButton(n_zuanshibutton);
        m_jinbibutton = GetTMButton(n_jinbibutton);
        m_Di = GetGameObject(n_Di);
        m_ChengHaoItem = GetGameObject(n_ChengHaoItem);
        m_ChengHaoGrid = GetGameObject(n_ChengHaoGrid);
        m_ZuanShiPart = GetGameObject(n_ZuanShiPart);
        m_JinBiPart = GetGameObject(n_JinBiPart);
        m_ChengHaoAttributeLabel = GetGameObject(n_ChengHaoAttributeLabel);
        m_ChengHaoScrollPanel = GetUIScrollView(n_ChengHaoScrollPanel);
        m_ActiveCountLb = GetLabel(n_ActiveCountLb);
        m_zuanshibutton.MouseLeftButtonUp = OnZhuanShiPartClick;
        m_jinbibutton.MouseLeftButtonUp = OnJinBiPartClick;

    }
    #region 切换属性处理
    /// <summary>
    /// Both tab buttons share SelectTab, which tells them apart by the GameObject passed in.
    /// </summary>
    void OnZhuanShiPartClick(GameObject go)
    {
        SelectTab(go);
    }

    void OnJinBiPartClick(GameObject go)
    {
        SelectTab(go);
    }

    /// <summary>
    /// 页签
    /// </summary>
    /// <param name="go"></param>
    void SelectTab(GameObject go)
    {
        // The jinbi button selects the Forever list and highlights m_JinBiPart; the zuanshi button
        // selects Limit and highlights m_ZuanShiPart.
        if (go == m_jinbibutton.gameObject)
        {

            // Pressing the tab already shown returns early, so neither the redraw nor the scroll
            // reset happens.
            if (currentState == TYPE_CHENGHAO.Forever)
            {
                return;
            }
            currentState = TYPE_CHENGHAO.Forever;
            SetSelectState(m_JinBiPart, true);
            SetSelectState(m_ZuanShiPart, false);
        }
        else if (go == m_zuanshibutton.gameObject)
        {
            if (currentState == TYPE_CHENGHAO.Limit)
            {
                return;
            }
            currentState = TYPE_CHENGHAO.Limit;
            SetSelectState(m_JinBiPart, false);
            SetSelectState(m_ZuanShiPart, true);
        }
        // Redraws the rows for the new tab with the staggered scale animation, then puts the
        // scroll view back to its start, since the row count may differ between tabs.
        UpdateItemDataByType();

        if (m_ChengHaoScrollPanel != null)
        {
            m_ChengHaoScrollPanel.ResetPosition();
        }
    }

    /// <summary>
    /// 切换状态
    /// </summary>
    /// <param name="obj"></param> item的控件 
    /// <param name="isSelect"></param> item控件的select 标志
    void SetSelectState(GameObject obj, bool isSelect)
    {
        // Widgets are looked up under the part passed in and stored in shared fields, so each call
        // overwrites what the previous call found.
        m_icon = GetSprite(n_icon, obj);
        m_button = GetSprite(n_button, obj);
        m_select = GetSprite(n_select, obj);
        m_labName = GetLabel(n_labName, obj);
        //icon
        if (obj == m_JinBiPart)
        {
            // The icon is chosen per part, with a 01 suffix for selected and 02 for unselected.
            // Parts are matched by reference, so any other object keeps its current icon.
            m_icon.spriteName = isSelect ? "FuLi_ZuanShi01" : "FuLi_ZuanShi02";
        }
        else if (obj == m_ZuanShiPart)
        {
            m_icon.spriteName = isSelect ? "FuLi_Limit01" : "FuLi_Limit02";
        }
        //button
        m_button.gameObject.SetActive(!isSelect);
        // The plain button and the select highlight are toggled in opposite directions, so exactly
        // one of them is visible.
        m_select.gameObject.SetActive(isSelect);
        // An unselected tab gets a coloured label with a shadow; a selected one gets white text
        // without the effect.
        m_labName.color = !isSelect ? TMUITool.HexToColorEx(0x8DACC8u) : TMUITool.HexToColorEx(UIConst.NewUI_UInt_White);
        m_labName.effectStyle = !isSelect ? UILabel.Effect.Shadow : UILabel.Effect.None;
    }
    #endregion


    //加载非系统UI结册（用于组件）
    protected override void OnUILoadFinish(bool bSuccess)
    {
        // All title config entries are read on each load, and both lists are cleared first so a
        // reload does not append duplicates.
        DictionaryView<int, ChengHaoVO> dictionary = ConfigVO<ChengHaoVO>.Instance.GetData();
        foreverData.Clear();
        limitData.Clear();
        // tempIndex counts every kept entry, forever or limit, and it both names and picks the
        // reused row object. Entries skipped by the tab or platform checks do not advance it.
        int tempIndex = 0;

        foreach (KeyValuePair<int, ChengHaoVO> pair in dictionary)
        {
            // Entries whose tab is 5 never become rows.
            if (pair.Value.tab == 5)//过滤头像框
            {
                continue;
            }

            ChengHaoItemData itemdata = new ChengHaoItemData();
            itemdata.ID = pair.Key;
            // A sort value of 1 puts the entry in foreverData and any other value puts it in
            // limitData. Only the forever branch creates or fills a row object here.
            if (pair.Value.sort == 1)
            {//forever
                if (IsPlatformLimit(pair.Value.IsTencent))
                {
                    continue;
                }
                foreverData.Add(itemdata);

                GameObject itemObj = null;
                // Row objects are reused from earlier loads and only created when tempIndex runs
                // past itemList, so each new grid child is also added to itemList.
                if (tempIndex >= itemList.Count)
                {
                    itemObj = NGUITools.AddChild(m_ChengHaoGrid.gameObject, m_ChengHaoItem);
                    itemList.Add(itemObj);
                }
                else
                {
                    itemObj = itemList[tempIndex];
                }

                if (itemObj != null)
                {
                    // The object name is set to its index, as UpdateItemDataByType also does when
                    // it redraws.
                    itemObj.name = tempIndex.ToString();
                    itemObj.SetActive(true);
                    InitRoleDressData(itemObj, pair.Value);

                    GameObject panel = GetGameObject(n_item, itemObj);

                    // The tween is only touched when the row has one and its target scale differs
                    // from the object's current scale.
                    if (itemdata != null && (bool)panel.GetComponent<TweenScale>())
                    {
                        TweenScale panelTweenScale = panel.GetComponent<TweenScale>();
                        if (panelTweenScale != null && panelTweenScale.to != itemObj.transform.localScale)
                        {
                            // The first seven rows (tempIndex 0 to 6) animate in with a 0.1 s
                            // stagger, so row 3 starts after 0.3 s; later rows jump straight to
                            // the tween's target scale.
                            if (tempIndex <= 6)
                            {//新手引导中做特殊处理
                                panelTweenScale.delay = 0 + tempIndex * 0.1f;
                                panelTweenScale.ResetToBeginning();
                                panelTweenScale.PlayForward();
                            }
                            else
                            {
                                itemObj.transform.localScale = panelTweenScale.to;
                            }
                        }
                    }
                }
            }
            else
            {//limit
                if (IsPlatformLimit(pair.Value.IsTencent))
                {
                    continue;
                }
                limitData.Add(itemdata);
            }
            tempIndex++;
        }
        // Setting repositionNow makes the UIGrid lay out its children again on its next update,
        // after the rows above were activated.
        UIGrid grid = m_ChengHaoGrid.GetComponent<UIGrid>();
        if (grid != null)
        {
            grid.repositionNow = true;
        }

        // Requests the owned title list. The reply comes back through the observer registered in
        // RegisterSocketEvent and ends in RefreshTitleList, which draws the rows.
        GameInstance.Game.GetDressList();
    }

    //是否限制某些版本（受qq wx分平台行资源影响）
    private bool IsPlatformLimit(int isTencent)
    {
        // A flag of NONE means the entry is never filtered out.
        if (isTencent == (int)ChengHaoConstVO.LIMIT_FOR_TENCENT.NONE)
        {
            return false;
        }

        // With sharing closed, every flagged entry is hidden.
        if (!ShareManager.ShareOpen)
        {
            return true;
        }

        // On the QQ platform an entry is hidden exactly when its flag equals QQ, and on Weixin
        // when it equals WEIXIN; on any other platform every flagged entry is hidden.
        if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_QQ)
        {
            return isTencent == (int)ChengHaoConstVO.LIMIT_FOR_TENCENT.QQ;
        }
        if (PlatSDKMgr.MsdkPlatform == Msdk.ePlatform.ePlatform_Weixin)
        {
            return isTencent == (int)ChengHaoConstVO.LIMIT_FOR_TENCENT.WEIXIN;
        }
        return true;
    }

    public void UpdateTitleData(List<TitleData> datas, bool refreshUI = true)
    {
        
    }

    public override void Close()
    {
        // The row prefab reference and the lists are dropped before base.Close. Once foreverData
        // and limitData are null, UpdateItemDataByType returns before touching widgets.
        m_ChengHaoItem = null;

        foreverData.Clear();
        limitData.Clear();


        // With list_title null, OneSecHandler stops iterating.
        list_title = null;
        foreverData = null;
        limitData = null;
        base.Close();
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        // The timer is reset to zero rather than reduced by one second, so any overshoot is
        // dropped: 0.98 plus 0.05 gives 1.03, which fires once and restarts from 0.
        m_TimeOneSec += deltaTime;     //计时每1秒触发一次
        if (m_TimeOneSec >= 1.0f)
        {
            m_TimeOneSec = 0.0f;
            OneSecHandler();              //一秒时用到的代码
        }
    }

    private void OneSecHandler()
    {
        if (list_title != null)
        {
            // Walks every owned title good. Only time-limited goods that have a parseable future
            // end time, a config entry and a row in the shown list get a label update.
            List<GoodsData>.Enumerator emu = list_title.GetEnumerator();
            int index = 0;
            while (emu.MoveNext())
            {
                DateTime time;
                if (!GoodsManager.IsTimeLimitGoods(emu.Current))
                {
                    index++;
                    continue;
                }
                if (!DateTime.TryParse(emu.Current.Endtime, out time))
                {
                    index++;
                    continue;
                }
                DateTime beginTime = DateTime.Parse("2011-11-11");
                long currtTime = Global.GetCorrectLocalTime();
                // DateTime ticks are 100 ns, so dividing by 10000 gives milliseconds, the unit
                // this code compares against Global.GetCorrectLocalTime().
                long expireTime = time.Ticks / 10000;
                if (expireTime <= currtTime)
                {
                    index++;
                    continue;
                }
                // Whole seconds left, rounded down: 90500 ms gives 90, and anything under 1000 ms
                // gives 0.
                long Sec = (expireTime - currtTime) / 1000;
                ChengHaoVO data =
                    ChengHaoVO.GetChengHaoVOByTitle(emu.Current.GoodsID);
                if (data == null)
                {
                    index++;
                    continue;
                }

                bool isfond = false;
                // Only rows of the tab being shown are updated; titles of the other tab are
                // skipped.
                if (nowData != null)
                {
                    for (int i = 0; i < nowData.Count; i++)
                    {
                        if (nowData[i].ID == data.ID)
                        {
                            isfond = true; break;
                        }
                    }
                }
                if (!isfond)
                {
                    continue;
                }

                ChengHaoItemData itemdata = GetItemData(data.ID);
                // Sec is 0 only when less than a second is left. The row is then drawn again
                // through UpdateItemData, which handles the end of the title.
                if (Sec <= 0)
                {
                    if (itemdata != null)
                    {
                        int itemIndex = GetItemDataIndex(itemdata.ID);
                        UpdateItemData(itemList[itemIndex], itemdata);
                    }
                    index++;
                    continue;
                }
                if (itemdata != null)
                {
                    // GetItemDataIndex returns the position within foreverData or limitData, and
                    // that position is used directly as the row index in itemList.
                    int itemIndex = GetItemDataIndex(itemdata.ID);
                    UILabel m_TimeLimitValue = GetLabel(n_TimeLimitValue,
                        itemList[itemIndex]);

                    // For tab 23 or 24, a fixed localized text replaces the countdown.
                    if (data.tab == 23 || data.tab == 24)//时间远大于显示，显示时间永久
                    {
                        m_TimeLimitValue.text = Localization.Get("STR_CHIXUDAOXIACISHEN333");
                    }
                    else
                    {
                        // Other titles show the remaining seconds formatted by
                        // UIHelper.FormatSecs.
                        m_TimeLimitValue.text = UIHelper.FormatSecs(Sec, "-");
                    }
                }
                index++;

            }
        }
    }
    /// <summary>
    /// 初始化item(各组件)
    /// </summary>
    /// <param name="obj"></param>
    public void InitRoleDressData(GameObject obj, ChengHaoVO data)
    {
        //属性查看
        TMButton m_AttributeToggleBtn = GetTMButton(n_AttributeToggleBtn, obj);
        TMButton m_ActivateBtn = GetTMButton(n_ActivateBtn, obj);
        TMButton m_EquipBtn = GetTMButton(n_EquipBtn, obj);
        TMButton m_LoadBtn = GetTMButton(n_LoadBtn, obj);
        UISprite m_SelectEquip = GetSprite(n_SelectEquip, obj);
        UISprite m_UpSprite = GetSprite(n_UpSprite, obj);
        UISprite m_BgSprite = GetSprite(n_BgSprite, obj);
        UILabel m_FristLabelValue = GetLabel(n_FristLabelValue, obj);
        UILabel m_TimeLimitValue = GetLabel(n_TimeLimitValue, obj);
        UILabel m_ChengHaoLabel = GetLabel(n_ChengHaoLabel, obj);
        ShowNetImage m_ShowNetImage = GetNetImage(n_ChengHaoIcon, obj);

        // Runs both when rows are first built and on every redraw, so it first hides every
        // optional widget and then turns on only what this config entry needs.
        GameObject m_GoodsIconPanel = GetGameObject(n_GoodsIconPanel, obj);
        m_GoodsIconPanel.gameObject.SetActive(false);
        m_ActivateBtn.gameObject.SetActive(false);
        m_AttributeToggleBtn.gameObject.SetActive(false);
        m_FristLabelValue.gameObject.SetActive(false);
        m_TimeLimitValue.gameObject.SetActive(false);
        if (m_ShowNetImage != null)
        {
            m_ShowNetImage.gameObject.SetActive(false);
        }
        m_LoadBtn.gameObject.SetActive(false);
        m_EquipBtn.gameObject.SetActive(false);
        m_SelectEquip.gameObject.SetActive(false);

        // Tab 7 entries get their text wrapped in NGUI underline markup; a click handler is
        // attached further down for the same tab.
        if (data.tab == 7)
        {
            m_FristLabelValue.text = string.Format("[u]{0}[/u]", data.text);       //荣耀称号下划线
        }
        else
        {
            m_FristLabelValue.text = data.text;
        }
        m_FristLabelValue.gameObject.SetActive(true);

        GoodsIcon m_GoodsIcon = null;
        GoodsData d;
        // An itemInfo that is empty or 0 means no item icon. Otherwise the icon is reused from the
        // panel's first child, or taken from GoodIconManager and parented there.
        if (data.itemInfo != string.Empty
            && data.itemInfo != "0")
        {
            if (m_GoodsIconPanel.transform.childCount > 0)
            {
                m_GoodsIcon = m_GoodsIconPanel.transform.GetChild(0).GetComponent<GoodsIcon>();
            }
            else
            {
                m_GoodsIcon = GoodIconManager.GetGoodsIcon();
                m_GoodsIcon.SetPartent(m_GoodsIconPanel.transform);
            }
            if (m_GoodsIcon != null)
            {
                m_GoodsIconPanel.SetActive(true);
                // When GetGoodData returns goods, the real item is shown, and the activate button
                // replaces the text if IsEnough is true.
                d = data.GetGoodData();
                if (d != null)
                {
                    m_GoodsIcon.goodsData = d;
                    m_GoodsIcon.NeedGoodsCount = 1;
                    m_GoodsIcon.gameObject.SetActive(true);
                    if (data.IsEnough() == true)
                    {
                        m_ActivateBtn.gameObject.SetActive(true);
                        m_FristLabelValue.gameObject.SetActive(false);
                    }
                }
                else
                {
                    // Without such goods, a placeholder is built from itemInfo parsed as a goods
                    // ID with a count of 0; if parsing fails, int.TryParse leaves the ID at 0.
                    d = new GoodsData();
                    int.TryParse(data.itemInfo, out d.GoodsID);
                    d.GCount = 0;
                    m_GoodsIcon.goodsData = d;
                    m_GoodsIcon.NeedGoodsCount = 1;
                    m_GoodsIcon.gameObject.SetActive(true);
                }
                // Handlers here are assigned with =, not +=, so a reused row keeps only the
                // handler set for its latest data.
                m_GoodsIcon.OnMouseButtonUp = delegate(GameObject s)
                {
                    TMTools.ShowTip(m_GoodsIcon,
                               AldaRix.GameFramework.Logic.TipTypes.GoodsText,
                               AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts,
                               m_GoodsIcon.goodsData, true, null, true, true);
                };
            }
        }

        // Rows start greyed; UpdateItemData turns them white when the role owns the title.
        m_UpSprite.color = TMUITool.HexToColorEx(UIConst.NewUI_UInt_Grey);
        m_BgSprite.color = TMUITool.HexToColorEx(UIConst.NewUI_UInt_Grey);

        // Sort 1 shows the Title of the GoodVO matching data.title. Other entries release the
        // previous net image and show the one from GetTitleImgURL.
        if (data.sort == 1)
        {//forever  
            GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(data.title);

            if (goodVO != null)
            {
                m_ChengHaoLabel.text = goodVO.Title;
            }
            m_ChengHaoLabel.gameObject.SetActive(true);
        }
        else
        {//limit  
            if (m_ShowNetImage != null)
            {
                m_ShowNetImage.ReleaseImage(false);
                m_ShowNetImage.ShowImage(ChengHaoVO.GetTitleImgURL(data.ID));
                m_ShowNetImage.gameObject.SetActive(true);
            }

            m_ChengHaoLabel.gameObject.SetActive(false);
        }

        // Attribute rows are rebuilt from the entry's property map by InitItemAttribute.
        System.Collections.Generic.Dictionary<string, string> property = data.GetProperty();
        InitItemAttribute(obj, property);

        // The activate button uses the owned goods through SpriteUseGoods and hides the icon panel
        // at once, without waiting for the server.
        m_ActivateBtn.MouseLeftButtonUp = delegate(GameObject go)
        {
            GoodsData goods = data.GetGoodData();
            if (goods != null)
            {
                SpriteUseGoods(GoodsManager.GetGoodsID(goods.GoodsID), goods.GoodsID);
                m_GoodsIconPanel.gameObject.SetActive(false);
            }
        };

        if (data.tab == 7)
        {
            // 排名称号点击事件
            UIEventListener.Get(m_FristLabelValue.gameObject).onClick = delegate(GameObject s)
            {
                // Opens the achievement window whose ID matches the one looked up from data.type;
                // an ID outside the five cases leaves windowtype at NONE and nothing opens.
                if (data != null)
                {
                    E_UIWindows_Type windowtype = E_UIWindows_Type.NONE;
                    ChengJiuVO chengJiuVO = ChengJiuVO.GetChengJiuVOByChengJiuID(data.type);
                    switch (chengJiuVO.chengJiuID)
                    {
                        case (int)ChengJiuTypes.YOULI:
                            windowtype = E_UIWindows_Type.E_UIWindow_ChengJiuUiYouLi;
                            break;
                        case (int)ChengJiuTypes.QIANGZHE:
                            windowtype = E_UIWindows_Type.E_UIWindow_ChengJiuUiQiangZhe;
                            break;
                        case (int)ChengJiuTypes.XUEYU:
                            windowtype = E_UIWindows_Type.E_UIWindow_ChengJiuUiXueYu;
                            break;
                        case (int)ChengJiuTypes.LIANLU:
                            windowtype = E_UIWindows_Type.E_UIWindow_ChengJiuUiLianLu;
                            break;
                        case (int)ChengJiuTypes.SHENGMING:
                            windowtype = E_UIWindows_Type.E_UIWindow_ChengJiuUiShengMing;
                            break;
                        default:
                            break;
                    }
                    if (windowtype != E_UIWindows_Type.NONE)
                    {
                        TMUITool.UI(windowtype, true, true, true, true);
                    }
                }
            };
        }

    }
    private void InitItemAttribute(GameObject obj, Dictionary<string, string> property)
    {
        // Attribute rows are reused from the grid's existing children, and new ones are only
        // created from m_ChengHaoAttributeLabel when there are more properties than children.
        GameObject g = GetGameObject(n_ChengHaoAttributeGrid, obj);
        if (g != null && property != null)
        {
            // All existing children are hidden first, so an entry with fewer properties leaves no
            // stale rows: 4 children and 2 properties leave two shown.
            int count = g.transform.childCount;
            for (int i = 0; i < count; i++)
            {
                if (g.transform.GetChild(i) != null)
                {
                    g.transform.GetChild(i).gameObject.SetActive(false);
                }
            }

            int tempIndex = 0;
            Dictionary<string, string>.Enumerator emu = property.GetEnumerator();
            while (emu.MoveNext())
            {
                GameObject item = null;
                // count is the child count from before the loop, so children added in this call
                // are never reused in it; 2 children and 3 properties create one new label.
                if (count > tempIndex)
                {
                    item = g.transform.GetChild(tempIndex).gameObject;
                }
                else
                {
                    item = NGUITools.AddChild(g, m_ChengHaoAttributeLabel);
                }
                item.SetActive(true);

                UILabel Label2 = GetLabel(n_ChengHaoAttributeLabelKey, item);
                Label2.text = emu.Current.Key;
                UILabel Label = GetLabel(n_ChengHaoAttributeLabelValue, item);
                Label.text = emu.Current.Value;
                item.SetActive(true);
                tempIndex++;
            }

            UIGrid grid = g.GetComponent<UIGrid>();
            // Lays out the attribute grid again on its next update.
            grid.repositionNow = true;
        }
    }

    void RefreshChenHaoUI()
    {
    }

    //刷新称号数据
    void RefreshTitleList(List<GoodsData> list)
    {
        // A null list is replaced with an empty one, so list_title is not null after any reply.
        if (list == null)
        {
            list = new List<GoodsData>();
        }
        list_title = list;

        // Each owned good is matched to its config entry by goods ID and attached to the row data
        // with the same config ID. Goods that are null, have no config entry, are platform-limited
        // or have no row are skipped.
        for (int i = 0; i < list_title.Count; ++i)
        {
            if (list_title[i] == null)
            {
                continue;
            }
            ChengHaoVO chenghao = ChengHaoVO.GetChengHaoVOByTitle(list_title[i].GoodsID);
            if (chenghao == null)
            {
                continue;
            }
            if (itemList == null) continue;
            if (IsPlatformLimit(chenghao.IsTencent))
            {
                continue;
            }
            ChengHaoItemData itemdata = GetItemData(chenghao.ID);
            if (itemdata != null)
            {
                itemdata.data = list_title[i];
            }
        }
        //排序
        foreverData.Sort();
        // Both lists are re-sorted after the goods are attached, and the redraw below follows the
        // new order.
        limitData.Sort();

        UpdateItemDataByType();
        //重置位置
        if (m_ChengHaoScrollPanel != null)
        {
            m_ChengHaoScrollPanel.ResetPosition();
        }
    }

    /// <summary>
    /// 切换类型
    /// </summary>
    public void UpdateItemDataByType(bool animate = true)
    {
        // nowData refers to one of the two lists rather than a copy, so sorting those lists also
        // reorders nowData.
        if (currentState == TYPE_CHENGHAO.Forever)
        {
            nowData = foreverData;
        }
        else
        {
            nowData = limitData;
        }
        // foreverData and limitData are null after Close, which makes the method return here.
        if (nowData == null) return;

        int count = 0;
        if (m_ChengHaoGrid != null)
        {
            // Grid children beyond the row count of this tab are hidden: 30 children and 12 rows
            // hide children 12 to 29.
            count = m_ChengHaoGrid.transform.childCount;
            //先隐藏
            if (count > nowData.Count)
            {
                for (int i = nowData.Count; i < count; i++)
                {
                    if (m_ChengHaoGrid.transform.childCount > i)
                    {
                        if (m_ChengHaoGrid.transform.GetChild(i) != null)
                        {
                            m_ChengHaoGrid.transform.GetChild(i).gameObject.SetActive(false);
                        }
                    }
                }
            }

            for (int i = 0; i < nowData.Count; i++)
            {
                GameObject panel = null;
                // Rows below the grid's child count reuse itemList[i]. This relies on itemList and
                // the grid's children staying in step; each creation path in this window adds to
                // both.
                if (i < count)
                {
                    itemList[i].name = i.ToString();
                    panel = GetGameObject(n_item, itemList[i]);
                }
                else
                {
                    GameObject itemObj = NGUITools.AddChild(m_ChengHaoGrid.gameObject, m_ChengHaoItem);
                    itemList.Add(itemObj);
                    itemObj.name = i.ToString();
                    panel = GetGameObject(n_item, itemObj);
                }
                if (panel == null) continue;
                if (panel.transform.parent != null)
                {
                    // The row root, the parent of the item panel, is activated again, since the
                    // hiding step above may have switched it off.
                    panel.transform.parent.gameObject.SetActive(true);
                }
                if (currentState == TYPE_CHENGHAO.Forever)
                {
                    if (foreverData[i] != null)
                    {
                        // Each row is first reset from its config entry and only then given the
                        // owned state, so unowned rows keep the greyed look.
                        InitRoleDressData(itemList[i], foreverData[i].GetStaticData());
                        if (foreverData[i].data != null)
                        {
                            UpdateItemData(itemList[i], foreverData[i]);
                        }
                    }
                    if (animate && (bool)panel.GetComponent<TweenScale>())
                    {
                        TweenScale panelTweenScale = panel.GetComponent<TweenScale>();
                        if (panelTweenScale != null)
                        {
                            // Up to 21 rows (index 0 to 20) animate with a 0.1 s stagger, so row 5
                            // starts after 0.5 s; further rows snap to the target scale.
                            if (i <= 20)
                            {   //新手引导中做特殊处理
                                panelTweenScale.delay = 0 + i * 0.1f;
                                panelTweenScale.ResetToBeginning();
                                panelTweenScale.PlayForward();
                            }
                            else
                            {
                                panel.transform.localScale = panelTweenScale.to;
                            }
                        }
                    }
                }
                else if (currentState == TYPE_CHENGHAO.Limit)
                {
                    if (limitData[i] != null)
                    {
                        InitRoleDressData(itemList[i], limitData[i].GetStaticData());
                        if (limitData[i].data != null)
                        {
                            UpdateItemData(itemList[i], limitData[i]);
                        }
                    }
                    if (animate && (bool)panel.GetComponent<TweenScale>())
                    {
                        TweenScale panelTweenScale = panel.GetComponent<TweenScale>();
                        if (i <= 20)
                        {
                            // Limit rows start 0.3 s later than forever rows, so row 2 waits 0.5
                            // s.
                            panelTweenScale.delay = 0.3f + i * 0.1f;
                            panelTweenScale.ResetToBeginning();
                            panelTweenScale.PlayForward();
                        }
                        else
                        {
                            panel.transform.localScale = panelTweenScale.to;
                        }
                    }
                }
            }
            UIGrid grid = m_ChengHaoGrid.GetComponent<UIGrid>();
            if (grid != null)
            {
                grid.repositionNow = true;
            }
        }
        //label
        m_ActiveCountLb.text = string.Format(Localization.Get("STR_YIJIHUODECHENGHAO334"),
            ChengHaoDataManager.GetCurActiveCount(), ChengHaoDataManager.GetMaxActiveTitleCout());
    }

    /// <summary>
    /// 获取称号数据
    /// </summary>
    public ChengHaoItemData GetItemData(int id)
    {
        // Searches foreverData first, then limitData, and returns the first row whose ID matches;
        // returns null when neither list has it.
        for (int i = 0; i < foreverData.Count; ++i)
        {
            if (foreverData[i].ID == id)
            {
                return foreverData[i];
            }
        }
        for (int i = 0; i < limitData.Count; ++i)
        {
            if (limitData[i].ID == id)
            {
                return limitData[i];
            }
        }
        return null;
    }

    public int GetItemDataIndex(int id)
    {
        // Returns the position inside whichever list matched, not a combined index, or -1 when the
        // ID is in neither list. Callers use the result directly as an itemList index.
        for (int i = 0; i < foreverData.Count; ++i)
        {
            if (foreverData[i].ID == id)
            {
                return i;
            }
        }
        for (int i = 0; i < limitData.Count; ++i)
        {
            if (limitData[i].ID == id)
            {
                return i;
            }
        }
        return -1;
    }

    private string GetTimeLabel(double time)
    {
        // Keeps only minutes and seconds within the current hour and drops hours: 3725 s gives
        // minutes 2 and seconds 5, joined with a colon. The int cast cuts off any fraction.
        int tempTime = (int)time;
        int minute = tempTime % 3600 / 60;
        int second = tempTime % 60;
        return TMTools.GetStringWithSplitStr(":", minute, second);
    }

    //刷新item的内容
    public void UpdateItemData(GameObject obj, ChengHaoItemData itemdata)
    {
        // Layered on top of InitRoleDressData: it only changes the widgets that depend on the
        // owned goods, and it forces the row active.
        obj.SetActive(true);
        //属性查看
        TMButton m_AttributeToggleBtn = GetTMButton(n_AttributeToggleBtn, obj);
        TMButton m_ActivateBtn = GetTMButton(n_ActivateBtn, obj);
        TMButton m_EquipBtn = GetTMButton(n_EquipBtn, obj);
        TMButton m_LoadBtn = GetTMButton(n_LoadBtn, obj);
        GameObject m_ChengHaoAttributeGrid = GetGameObject(n_ChengHaoAttributeGrid, obj);
        UISprite m_SelectEquip = GetSprite(n_SelectEquip, obj);
        UISprite m_UpSprite = GetSprite(n_UpSprite, obj);
        UISprite m_BgSprite = GetSprite(n_BgSprite, obj);
        UILabel m_FristLabelValue = GetLabel(n_FristLabelValue, obj);
        UILabel m_TimeLimitValue = GetLabel(n_TimeLimitValue, obj);
        ShowNetImage m_ShowNetImage = GetNetImage(n_ChengHaoIcon, obj);
        UILabel m_ChengHaoLabel = GetLabel(n_ChengHaoLabel, obj);
        GameObject m_GoodsIconPanel = GetGameObject(n_GoodsIconPanel, obj);
        m_GoodsIconPanel.gameObject.SetActive(false);
        m_ActivateBtn.gameObject.SetActive(false);
        m_FristLabelValue.gameObject.SetActive(false);
        m_ChengHaoLabel.gradientTop = TMUITool.HexToColorEx(UIConst.NewUI_UInt_ChengHao_Top);
        m_ChengHaoLabel.gradientBottom = TMUITool.HexToColorEx(UIConst.NewUI_UInt_ChengHao_Down);


        //获取item数据
        if (itemdata.data != null)
        {
            // Owned titles are drawn in full colour. The wear and remove buttons swap depending on
            // whether one of the role's two title slots holds this title.
            m_UpSprite.color = UnityEngine.Color.white;
            m_BgSprite.color = UnityEngine.Color.white;

            //是否装备
            if (IsPeiDai(itemdata.data))
            {
                m_LoadBtn.gameObject.SetActive(false);
                m_EquipBtn.gameObject.SetActive(true);
                m_SelectEquip.gameObject.SetActive(true);
            }
            else
            {
                m_LoadBtn.gameObject.SetActive(true);
                m_EquipBtn.gameObject.SetActive(false);
                m_SelectEquip.gameObject.SetActive(false);
            }
            //属性按钮显示
            if (!Global.IsForbidFun((int)Global.FUNCTION_ID.CHENGHAO_ATTRIBUTE, true))
            {
                // The attribute toggle is only touched when the attribute function is not
                // forbidden.
                int currHavedGroup = ChengHaoDataManager.GetCurActiveTitleGroup(); //已拥有同类称号
                ChengHaoVO vo = ChengHaoVO.GetChengHaoVOByTitle(itemdata.data.GoodsID);
                bool showActReq = false;//是否展示属性面板
                // With no active group yet, activation is offered only while nothing is active. A
                // group below NONE allows any title until the maximum is reached; otherwise only
                // titles of the active group qualify, again below the maximum.
                if (currHavedGroup == (int)ChengHaoConstVO.ACTIVE_GROUP.NONE)
                {
                    showActReq = ChengHaoDataManager.GetCurActiveCount() < 1;
                }
                else if (currHavedGroup < (int)ChengHaoConstVO.ACTIVE_GROUP.NONE)
                {//不限制同种称号个数
                    showActReq = !ChengHaoDataManager.IsMaxActive;
                }
                else
                {
                    //该称号所在组为激活称号组
                    bool isSameTitle = currHavedGroup == vo.ActivateGroup;
                    //激活组为要激活称号所在组且称号并没有达到数量上限
                    showActReq = isSameTitle && !ChengHaoDataManager.IsMaxActive;
                }
                // An already active title always shows the cancel state, whatever showActReq says.
                if (ChengHaoDataManager.IsAttributeActive(itemdata.data))
                {
                    m_AttributeToggleBtn.gameObject.SetActive(true);
                    m_AttributeToggleBtn.Label.text = Localization.Get("STR_Common_Cancel");
                    m_AttributeToggleBtn.SetButtonBackgroundSprite("AnNiu02_2ZI", string.Empty, string.Empty, string.Empty);
                }
                else
                {
                    m_AttributeToggleBtn.gameObject.SetActive(showActReq);
                    m_AttributeToggleBtn.Label.text = Localization.Get("STR_JIHUO9");
                    m_AttributeToggleBtn.SetButtonBackgroundSprite("AnNiu01_2ZI", string.Empty, string.Empty, string.Empty);
                }
            }
            // The buttons go back to the default y of 0 first; a running countdown later moves
            // them down by 15.
            m_LoadBtn.transform.localPosition = normal;
            m_EquipBtn.transform.localPosition = normal;
            m_AttributeToggleBtn.transform.localPosition = new Vector3(m_AttributeToggleBtn.transform.localPosition.x, 0, 0);
            long Sec = 0;
            DateTime time;
            // Only goods flagged as time-limited with a parseable end time reach the countdown
            // logic. An end time already passed leaves Sec at 0, which hides the countdown.
            if (GoodsManager.IsTimeLimitGoods(itemdata.data) && DateTime.TryParse(itemdata.data.Endtime, out time))
            {
                DateTime beginTime = DateTime.Parse("2011-11-11");
                long currtTime = Global.GetCorrectLocalTime();
                long expireTime = time.Ticks / 10000;
                if (expireTime > currtTime)
                {
                    Sec = (expireTime - currtTime) / 1000;

                    ChengHaoVO chenghaovo =
                    ChengHaoVO.GetChengHaoVOByTitle(itemdata.data.GoodsID);

                    // Reached only with less than a second left, since Sec counts whole seconds. A
                    // worn title is taken off locally through XieXiaChengHao, which redraws this
                    // row again; by then neither slot holds it, so the nested call does not take
                    // it off a second time.
                    if (Sec <= 0)
                    {
                        if (IsPeiDai(itemdata.data))
                        {
                            XieXiaChengHao(itemdata);
                        }
                        m_LoadBtn.gameObject.SetActive(false);
                        m_EquipBtn.gameObject.SetActive(false);
                        m_SelectEquip.gameObject.SetActive(false);
                        m_FristLabelValue.gameObject.SetActive(true);
                        m_ChengHaoLabel.color = TMUITool.HexToColorEx(UIConst.Color_UInt_Grey);
                    }
                    else
                    {
                        m_TimeLimitValue.text = UIHelper.FormatSecs(Sec, "-");
                    }
                }
                // The countdown label shows only while at least one whole second is left.
                m_TimeLimitValue.gameObject.SetActive(Sec > 0);
                if (m_TimeLimitValue.gameObject.activeSelf)
                {
                    ChengHaoVO chenghaovo =
                    ChengHaoVO.GetChengHaoVOByTitle(itemdata.data.GoodsID);
                    // Tabs 23 and 24 hide the label's first child and show fixed text in place of
                    // the seconds; other titles make sure that child is visible.
                    if (chenghaovo.tab == 23 || chenghaovo.tab == 24)//时间远大于显示，显示时间永久
                    {//23(60秒后自动获得)  24(活动开始后自动获得)
                        Transform childTrans = m_TimeLimitValue.transform.GetChild(0);//隐藏显示时间控件
                        if (childTrans != null && childTrans.gameObject.activeSelf)
                        {
                            childTrans.gameObject.SetActive(false);
                        }
                        m_TimeLimitValue.text = Localization.Get("STR_CHIXUDAOXIACISHEN333");
                    }
                    else
                    {
                        Transform childTrans = m_TimeLimitValue.transform.GetChild(0);//打开显示时间控件
                        if (childTrans != null && !childTrans.gameObject.activeSelf)
                        {
                            childTrans.gameObject.SetActive(true);
                        }
                    }
                }
                if (Sec > 0)
                {
                    m_LoadBtn.transform.localPosition = special;
                    m_EquipBtn.transform.localPosition = special;
                    m_AttributeToggleBtn.transform.localPosition = new Vector3(m_AttributeToggleBtn.transform.localPosition.x, -15, 0);
                }
            }//IsTimeLimitGoods

            // LoadBtn, shown while the title is not worn, records the row, marks the reply as a
            // wear and sends the request with operation 1. The result is handled in
            // SetEquipedFashion.
            m_LoadBtn.MouseLeftButtonUp = delegate(GameObject go)
            {
                selectIndex = itemdata;
                type_peiDai = true;
                ChengHaoVO attrChengHaoInfo = ChengHaoVO.GetChengHaoVOByTitle(itemdata.data.GoodsID);
                if (attrChengHaoInfo != null)
                {
                    UploadLuoLanWing(2, attrChengHaoInfo.ID, 1);
                }
            };

            // EquipBtn, shown while the title is worn, sends operation 2 and marks the reply as a
            // removal.
            m_EquipBtn.MouseLeftButtonUp = delegate(GameObject go)
            {
                selectIndex = itemdata;
                type_peiDai = false;
                ChengHaoVO attrChengHaoInfo = ChengHaoVO.GetChengHaoVOByTitle(itemdata.data.GoodsID);
                if (attrChengHaoInfo != null)
                {
                    UploadLuoLanWing(2, attrChengHaoInfo.ID, 2);
                }
            };
            // Sends a deactivate request when the title's attribute is active and an activate
            // request otherwise; this handler changes no widgets itself.
            m_AttributeToggleBtn.MouseLeftButtonUp = delegate(GameObject g)
            {
                ChengHaoVO currTitleInfo = ChengHaoVO.GetChengHaoVOByTitle(itemdata.data.GoodsID);
                if (currTitleInfo == null)
                {
                    return;
                }
                ChengHaoDataManager.TitleActiveOperate ope = ChengHaoDataManager.TitleActiveOperate.None;
                if (ChengHaoDataManager.IsAttributeActive(itemdata.data))
                {
                    ope = ChengHaoDataManager.TitleActiveOperate.DisActive;
                }
                else
                {
                    ope = ChengHaoDataManager.TitleActiveOperate.Active;
                }
                ChengHaoDataManager.RequestActiveTitle(Global.Data.RoleID, currTitleInfo.ID, ope);
            };

        }
        else
        {
            m_UpSprite.color = TMUITool.HexToColorEx(UIConst.NewUI_UInt_Grey);
            m_BgSprite.color = TMUITool.HexToColorEx(UIConst.NewUI_UInt_Grey);
        }
        // The local slot copies are refreshed from the role data after every row draw.
        titleID1 = Global.Data.roleData.TitleID1;
        titleID2 = Global.Data.roleData.TitleID2;
    }

    /// <summary>
    /// 卸下称号
    /// </summary>
    public void XieXiaChengHao(ChengHaoItemData gdata = null)
    {
        // Without an argument, the row recorded by the last button press is used.
        if (gdata == null)
        {
            gdata = selectIndex;
        }

        // Any slot holding this title's config ID is cleared to 0, and both slots are checked.
        ChengHaoVO chenghaovo = ChengHaoVO.GetChengHaoVOByTitle(gdata.data.GoodsID);
        if (chenghaovo != null && titleID1 == chenghaovo.ID)
        {
            titleID1 = 0;
        }
        if (chenghaovo != null && titleID2 == chenghaovo.ID)
        {
            titleID2 = 0;
        }
        // IsPeiDai reads the role data, which still holds the title at this point, so Using is
        // cleared before the slots are written back below.
        if (IsPeiDai(gdata.data))
        {
            gdata.data.Using = 0;
        }
        Global.Data.roleData.TitleID1 = titleID1;
        Global.Data.roleData.TitleID2 = titleID2;
        // The row is redrawn at the index from GetItemDataIndex, now showing the title as not
        // worn.
        int index = GetItemDataIndex(gdata.ID);
        UpdateItemData(itemList[index], gdata);
    }

    /// <summary>
    /// 通过ChengHaoVO的id找到对应的道具
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    GoodsData GetGoodsDataByVoId(int index)
    {
        // Finds the config entry by ID and returns the first owned good whose GoodsID equals that
        // entry's title field, or null.
        ChengHaoVO chenghaovo = ConfigVO<ChengHaoVO>.Instance.GetData(index);
        for (int i = 0; i < list_title.Count; ++i)
        {
            if (list_title[i].GoodsID == chenghaovo.title)
            {
                return list_title[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 更换称号
    /// </summary>
    public void ChangeChengHao()
    {
        // Acts on selectIndex, the row recorded by the LoadBtn press.
        ChengHaoItemData gdata = selectIndex;
        if (gdata.data != null)
        {

            gdata.data.Using = 1;
            ChengHaoVO attrChengHaoInfo =
                    ChengHaoVO.GetChengHaoVOByTitle(gdata.data.GoodsID);
            if (attrChengHaoInfo != null)
            {
                // Sort 1 titles use slot 1 and all others use slot 2, so one title of each kind
                // can be worn at once. For example, with slot 1 holding 12, wearing forever title
                // 30 marks the goods of 12 as not in use, redraws its row and stores 30 in slot 1.
                if (attrChengHaoInfo.sort == 1)
                {//称号类型：永久
                    int currActiveId = titleID1;
                    if (currActiveId > 0)
                    {
                        GoodsData previousTitleGoods = GetGoodsDataByVoId(currActiveId);
                        if (previousTitleGoods != null)
                        {
                            ChengHaoItemData item = GetItemData(currActiveId);
                            if (item != null)
                            {
                                previousTitleGoods.Using = 0;
                                item.data = previousTitleGoods;
                                int index = GetItemDataIndex(currActiveId);
                                UpdateItemData(itemList[index], item);
                            }
                        }
                    }
                    titleID1 = attrChengHaoInfo.ID;
                }
                else
                {//称号类型：限时
                    int currActiveId = titleID2;
                    if (currActiveId > 0)
                    {
                        GoodsData previousTitleGoods = GetGoodsDataByVoId(currActiveId);
                        if (previousTitleGoods != null)
                        {
                            ChengHaoItemData item = GetItemData(currActiveId);
                            if (item != null)
                            {
                                previousTitleGoods.Using = 0;
                                item.data = previousTitleGoods;
                                int index = GetItemDataIndex(currActiveId);
                                UpdateItemData(itemList[index], item);
                            }
                        }
                    }
                    titleID2 = attrChengHaoInfo.ID;
                }
                // Both slots are written back so that IsPeiDai, which reads the role data, sees
                // the change before the rows are redrawn.
                Global.Data.roleData.TitleID1 = titleID1;
                Global.Data.roleData.TitleID2 = titleID2;
            }
            // The newly worn row is drawn last, so it shows the wear state.
            int currIndex = GetItemDataIndex(gdata.ID);
            UpdateItemData(itemList[currIndex], gdata);
        }
    }

    public static bool IsPeiDai(GoodsData data)
    {
        // A title counts as worn when its config ID is in either of the role's two slots; goods
        // without a config entry are never worn.
        ChengHaoVO chenghaovo = ChengHaoVO.GetChengHaoVOByTitle(data.GoodsID);
        if (chenghaovo != null && Global.Data.roleData.TitleID1 == chenghaovo.ID)
        {
            return true;
        }
        if (chenghaovo != null && Global.Data.roleData.TitleID2 == chenghaovo.ID)
        {
            return true;
        }

        return false;
    }

    public bool IsPeiDai(int id)
    {
        // Looks up the owned good by goods ID in list_title; an ID that is not owned counts as not
        // worn.
        for (int i = 0; i < list_title.Count; ++i)
        {
            if (list_title[i].GoodsID == id)
            {
                return IsPeiDai(list_title[i]);
            }
        }
        return false;
    }

    #region 协议消息处理
    /// <summary>
    /// 称号装备
    /// </summary>
    /// <param name="status"></param>
    public void SetEquipedFashion(int status)
    {
        // The waiting indicator shown when the request was sent is hidden for every status.
        Super.HideNetWaiting();

        string hintText = string.Empty;
        // Each listed failure status picks a localized hint. EXCEED_LIMIT and any unlisted status
        // leave the hint empty, yet the hint call below still runs for them.
        switch (status)
        {
            case (int)TCPResult.PLACE_INVALID:
                {//装备
                    hintText = Localization.Get("STR_BUFUHEPEIDAITIAO5618");
                }
                break;
            case (int)TCPResult.PARAMETER_ERROR:
                {
                    hintText = Localization.Get("STR_FUWUQISHUJUYI5619");
                }
                break;
            case (int)TCPResult.USER_UNKNOWN:
                {
                    hintText = Localization.Get("STR_ZHEBUSHIYIGEKE5620");
                }
                break;
            case (int)TCPResult.KEY_INVALID:
                {
                    hintText = Localization.Get("STR_GAICHENGHAOYIGUOSHI5621");
                }
                break;
            case (int)TCPResult.NOT_REACH:
                {
                    hintText = Localization.Get("STR_SHENFAZHUANGTAIXIABU312");
                }
                break;
            case (int)TCPResult.EXCEED_LIMIT:
                break;
            case (int)TCPResult.RELATION_ERROR:
                {
                    hintText = Localization.Get("STR_MEIYOUHUNYINGUANXI5623");
                }
                break;
            case (int)TCPResult.Ok://成功

                {
                    // type_peiDai was set by the button that sent the request: true wears the
                    // title of selectIndex, false takes it off.
                    if (type_peiDai)
                    {
                        ChangeChengHao();
                    }
                    else
                    {
                        XieXiaChengHao();
                    }
                    //排序
                    foreverData.Sort();
                    // The lists are re-sorted and redrawn without the scale animation, so the list
                    // does not replay its entrance after each change.
                    limitData.Sort();
                    UpdateItemDataByType(false);
                }
                break;
        }
        if (status != (int)TCPResult.Ok)
        {
            Super.HintMainText(hintText,
                0, MainHintLogic.HintIconType.Goods);
        }
    }
    /// <summary>
    /// 更新称号数据
    /// </summary>
    /// <param name="list_goods"></param>
    public void SetDressList(List<GoodsData> list_goods = null)
    {
        // A null argument is allowed; RefreshTitleList replaces it with an empty list.
        RefreshTitleList(list_goods);
    }

    /// <summary>
    /// 设置称号
    /// </summary>
    /// <param name="titleId"></param>
    private void TitleHandler(int titleId)
    {
        Super.ShowNetWaiting();
        if (!Global.Data.PlayGame) return;
        // The title ID alone forms the parameter string sent with CMD_SPR_SETTITLESTATUS.
        string param = TMTools.GetStringWithSplitStr(":", titleId);
        SendMessage(TCPGameServerCmds.CMD_SPR_SETTITLESTATUS, param);
    }

    /// <summary>
    /// 使用道具
    /// </summary>
    /// <param name="id"></param>
    public void SpriteUseGoods(long id, int goodsID, int usenum = 1)
    {
        Super.ShowNetWaiting();
        if (!Global.Data.PlayGame) return;
        // The request is serialized to bytes and sent through the shared GameUIFrameLogic
        // instance; the caller passes the goods' database ID and its goods ID.
        CS_SprUseGoods request = new CS_SprUseGoods();
        request.RoleId = Global.Data.roleData.RoleID;
        request.DbId = id;
        request.GoodsId = goodsID;
        request.UseNum = usenum;
        byte[] data = request.toBytes();
        AldaRix.GameEngine.GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_USEGOODS, data);
    }
    /// <summary>
    /// 上传称号数据给服务器
    /// </summary>
    /// <param name="id"></param>
    public void UploadLuoLanWing(int tabId, int wingId, int toUpload)
    {
        Super.ShowNetWaiting();
        if (!Global.Data.PlayGame) return;
        // The parameter string joins role ID, tab, title ID and the operation with colons. Callers
        // in this window pass tab 2, with operation 1 to wear and 2 to remove.
        string param = TMTools.GetStringWithSplitStr(":",
            Global.Data.roleData.RoleID, tabId, wingId, toUpload);
        AldaRix.GameEngine.GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MODIFY_FASHION, param);
    }


    //刷新激活状态
    public void RefreshItemActive(int titleID)
    {
        // The ID is only checked for existence. The rest of the method re-sorts and redraws the
        // whole current tab without animation, so every row's toggle state is recomputed.
        ChengHaoItemData itemData = GetItemData(titleID);
        if (itemData == null)
        {
            MUDebug.LogError("找不到 称号ID的数据" + titleID);
            return;
        }
        //排序
        foreverData.Sort();
        limitData.Sort();
        UpdateItemDataByType(false);
    }
    #endregion

}
