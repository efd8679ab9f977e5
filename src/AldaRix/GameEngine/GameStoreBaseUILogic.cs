/*
 * Runs the full-screen shop window. After the layout loads, the window subscribes to shop-info
 * changes and asks for every shop's data. It then builds a column of shop buttons from the shops
 * that have OpenVal > 0 and are inside their time window. Choosing a shop sends a goods request.
 * The server reply comes back through a socket observer, is stored in
 * GameStore.instance.storeData, and rebuilds the goods grid, the optional sub-tab row, the refresh
 * widgets and the NPC art. Shop buttons, goods cells and sub-tabs come from three pools that
 * switch objects on and off rather than destroying them. Update counts down to a timed refresh and
 * re-requests the current shop once it ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using AldaRix.Common;
using AldaRix.Drawing;
using AldaRix.UIEngine;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Logic;
using Server.Data;
using RalroTia;

namespace AldaRix.GameEngine
{
  /// <summary>
  /// Window logic for the base shop screen. Subclasses can override InitStoreType and reuse the
  /// protected pools, widgets and refresh-timer fields declared here.
  /// </summary>
  public class GameStoreBaseUILogic : SelroRel
  {
    #region 模块名

    /// <summary>
    /// These constants are names of child objects in the loaded layout. InitializeComponent looks
    /// each one up by this exact name, so a constant and the layout must change together.
    /// </summary>
    private const string RefreshBtn = "RefreshBtn";

    private const string RefreshCostType = "RefreshCostType";

    private const string NextRefreshTime = "NextRefreshTime";

    private const string NextRefreshLabel = "NextRefreshLabel";

    private const string RefreshPointLable = "RefreshPointLable";

    private const string RefreshCostType_Label = "RefreshCostType_Label";

    private const string StoreItem = "StoreItem";

    private const string FenYeButton = "FenYeButton";

    private const string RefreshObj = "RefreshObj";

    private const string Table = "Table";

    private const string StoreScrollView = "StoreScrollView";

    private const string FenYeGrid = "FenYeGrid";

    private const string RefreshLabelObj = "RefreshLabelObj";

    protected const string PingZhiColorPic = "PingZhiColorPic";

    /// <summary>
    /// The NPC portrait is looked up under this layout name, which differs from the constant's own
    /// name.
    /// </summary>
    private const string NPCTexture = "LaoRen";

    private const string ButtonObj = "ButtonObj";

    private const string Button_Label = "Button_Label";

    /// <summary>
    /// Names the grid that holds the shop buttons; GameStoreTypeItemPool adds new buttons under it.
    /// </summary>
    private const string Grid = "BottomGrid";

    private const string GoLeft = "GoLeft";

    private const string GoRight = "GoRight";

    private const string NPCEffect = "NPCEffect";

    private const string ChongZhiBtn = "ChongZhiBtn";

    private const string VipZiDong = "VipZiDong";
    private const string FenYe = "FenYe";
    #endregion

    /// <summary>
    /// Pool of goods cells under m_Table; a cell counts as free while it is inactive. Cells are
    /// named PlacesID_index, and both click handlers and SetGoodsBuyNums parse that name back.
    /// </summary>
    protected List<GameObject> storeObjList = new List<GameObject>();

    /// <summary>
    /// Pool of sub-tab buttons under m_FenYeGrid. Each button is renamed to its FenYeID when it is
    /// handed out.
    /// </summary>
    private List<GameObject> storeTypeList = new List<GameObject>();

    /// <summary>
    /// Every shop button ever created, named by shop id. SetStore searches this list by name, so
    /// greyed buttons can be found here too.
    /// </summary>
    private List<GameObject> storeList = new List<GameObject>();

    /// <summary>
    /// Shop buttons in display order that take part in left/right navigation. A greyed guild shop
    /// gets a button but is left out of this list, so the arrows skip it.
    /// </summary>
    private List<GameObject> ActivatyStoreList = new List<GameObject>();

    /// <summary>
    /// Timestamp from Global.GetCorrectLocalTime taken when the countdown ended. Update waits until
    /// 1000 more units have passed before it re-requests the shop.
    /// </summary>
    private long addSelf;

    /// <summary>
    /// ShopDataID taken from the BraveFirst system parameter. Goods with this id get special
    /// tagging in InitStoreRefresh, and in SetGoodsBuyNums they always update the first pooled
    /// cell.
    /// </summary>
    private int specialTaskGoods;

    private TMButton m_RefreshBtn;

    private TMButton m_ChongZhiBtn;

    protected UISprite m_RefreshCostType;

    private UISprite m_JiBan;

    private UILabel m_NextRefreshTime;

    private UILabel m_NextRefreshLabel;

    protected UILabel m_RefreshCostType_Label;

    private UILabel m_Button_Label;

    protected UILabel m_RefreshPointLable;

    private GameObject m_StoreItem;

    private GameObject m_FenYeButton;

    protected GameObject m_RefreshObj;

    protected GameObject m_StoreType;

    protected GameObject m_RefreshLabelObj;

    private GameObject m_ButtonObj;

    private GameObject m_JingLing;

    private GameObject m_NPCEffect;

    private GameObject m_FenYe;

    protected UIGrid m_Table;

    private UIGrid m_FenYeGrid;

    protected UIGrid m_Grid;

    protected ShowNetImage m_NPCTexture;

    protected UIScrollView m_StoreScrollView;

    /// <summary>
    /// First sub-tab of the current shop, set by InitStoreType(int). It is not changed when another
    /// sub-tab is clicked; InitStoreListData and ClickStoreType only check it against null.
    /// </summary>
    private GameObject currtype;

    private TMButton m_GoLeft;

    private TMButton m_GoRight;

    /// <summary>
    /// Previous navigable shop button, or null at the start of ActivatyStoreList; the GoLeft arrow
    /// is hidden while this is null.
    /// </summary>
    private GameObject m_BtnLast;

    /// <summary>
    /// Next navigable shop button, or null at the end of the list; GoRight is hidden while this is
    /// null.
    /// </summary>
    private GameObject m_BtnNext;

    /// <summary>
    /// 当前店铺按钮
    /// </summary>
    public GameObject currStoreType;

    /// <summary>
    /// The shop reply currently shown. Sub-tab switching filters it, and SetGoodsBuyNums writes new
    /// buy counts into it.
    /// </summary>
    private RespondFreshShopItemsData StoreData = new RespondFreshShopItemsData();

    private UIToggle m_VipZiDong;

    /// <summary>
    /// Working copy of the auto-fight settings. It is created only when the VIP gift shop panel is
    /// built; VipZiDong_Click edits it and SaveSettings publishes it.
    /// </summary>
    private LocalAutoFightData CopyAutoFightData;

    /// <summary>
    /// Refresh interval in milliseconds (RefreshTime seconds × 1000). Zero means the shop has no
    /// timed refresh, and Update then shows no countdown.
    /// </summary>
    protected long JianGeTime;

    /// <summary>
    /// Start of the current week in milliseconds (DateTime ticks / 10000). Refresh cycles are
    /// counted from this origin.
    /// </summary>
    protected long ZhouYiTime;

    /// <summary>
    /// Time left in the current refresh cycle, computed when the panel is built.
    /// </summary>
    protected long lastTime;

    /// <summary>
    /// Set once the countdown reaches zero, so the zero branch in Update runs only once per cycle.
    /// </summary>
    protected bool isRefresh;

    public bool isNeedPlayAudio;

    private ShopInfoData m_CurShopInfo;

    /// <summary>
    /// Taken from the StoreIsEnableOldUpdateTime system parameter. It selects which JianGeTime
    /// values Update treats as having a countdown.
    /// </summary>
    private bool isEnableStoreOldUpdateTime;

    /// <summary>
    /// Whatever SetParam received. Only whether it is null is used: it decides isNeedPlayAudio in
    /// InitStoreType.
    /// </summary>
    private object _param;

    /// <summary>
    /// Pending re-request flag. It is set when the countdown ends and cleared after ClickStorType
    /// re-requests the current shop.
    /// </summary>
    private bool isAdd;

    /// <summary>
    /// Shop to select once shop info arrives. None means the first entry of ShopInfoList.
    /// </summary>
    private GameStore.StoreType _openStore = GameStore.StoreType.None;

    /// <summary>
    /// While true, Update writes the countdown text. It is cleared when the countdown ends, and set
    /// again by a manual refresh or when a timed shop panel is built.
    /// </summary>
    protected bool upDate = true;

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
      return E_UIWindows_Type.E_UIWindow_BaseStore;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
      return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// If the window is already open, Close runs first. That removes the shop-info listener before
    /// SetUIData adds it again, so the listener is never registered twice.
    /// </summary>
    public override void Open()
    {
      m_bIsFullScreenUI = true;
      if (isOpen()) Close();
      base.Open();
      m_nWindowAllColse = true;
      LoadUIByPath(UIConst.GameStore_PATH);
      OpenForm();
      RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenShop", 1, 0, false);
      // A positive parameter value selects the old countdown test in Update.
      isEnableStoreOldUpdateTime = ConfigSystemParam.GetSystemParamIntNumByName("StoreIsEnableOldUpdateTime") > 0;
    }

    /// <summary>
    /// Removes the listener added in SetUIData, so a closed window stops reacting to shop info. It
    /// also closes the box award window that weekly shops may have opened.
    /// </summary>
    public override void Close()
    {
      GameStore.instance.RemoveShopInfoChangeListener(OnShopInfoDataChange);
      TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_BoxAwardUI, false);
      base.Close();
    }

    /// <summary>
    /// Runs after the layout loads. BraveFirst is parsed as '|'-separated groups of ','-separated
    /// fields, and the second field of the first group is taken; for example 'x,7|y,8' gives 7.
    /// This happens before the success check. The method then binds widgets, wires the buttons and
    /// starts loading data through SetUIData.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
      specialTaskGoods = Convert.ToInt32(ConfigSystemParam.GetSystemParamByName("BraveFirst").Split('|')[0].Split(',')[1]);
      if (!bSuccess)
      {
        this.Close();
        return;
      }
      this.m_RefreshBtn = this.GetTMButton(RefreshBtn);
      this.m_ChongZhiBtn = GetTMButton(ChongZhiBtn);
      this.m_RefreshCostType = this.GetSprite(RefreshCostType);
      this.m_NextRefreshTime = this.GetLabel(NextRefreshTime);
      this.m_NextRefreshLabel = this.GetLabel(NextRefreshLabel);
      this.m_RefreshCostType_Label = this.GetLabel(RefreshCostType_Label);
      this.m_RefreshPointLable = this.GetLabel(RefreshPointLable);
      this.m_StoreItem = this.GetGameObject(StoreItem);
      this.m_FenYeButton = this.GetGameObject(FenYeButton);
      this.m_RefreshObj = this.GetGameObject(RefreshObj);
      this.m_Table = this.GetGrid(Table);
      this.m_StoreScrollView = GetUIScrollView(StoreScrollView);
      this.m_FenYeGrid = this.GetGrid(FenYeGrid);
      this.m_RefreshLabelObj = this.GetGameObject(RefreshLabelObj);
      this.m_NPCEffect = this.GetGameObject(NPCEffect);
      this.m_FenYe = this.GetGameObject(FenYe);
      this.m_ButtonObj = this.GetGameObject(ButtonObj);
      this.m_Button_Label = this.GetLabel(Button_Label);
      this.m_Grid = this.GetGrid(Grid);
      this.m_NPCTexture = this.GetNetImage(NPCTexture);
      m_VipZiDong = GetToggle(VipZiDong);
      UIEventListener.Get(this.m_VipZiDong.gameObject).onClick = VipZiDong_Click;
      this.m_RefreshBtn.MouseLeftButtonUp = ((GameObject s) =>
      {
        RefreStore();
      });
      m_GoLeft = GetTMButton(GoLeft);
      m_GoLeft.MouseLeftButtonUp = ((GameObject s) =>
      {
        if (m_BtnLast != null)
        {
          ClickStorType(m_BtnLast);
        }
      });

      this.m_ChongZhiBtn.MouseLeftButtonUp = (s) =>
      {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChongZhi, true);
      };

      m_GoRight = GetTMButton(GoRight);
      m_GoRight.MouseLeftButtonUp = ((GameObject s) =>
      {
        if (m_BtnNext != null)
        {
          ClickStorType(m_BtnNext);
        }
      });
      SetUIData();
    }

    /// <summary>
    /// 外部调用接口 
    /// </summary>
    public void SetUIData(GameStore.StoreType storeType = GameStore.StoreType.None)
    {
      // Remembers the shop to open, subscribes to shop-info changes and requests all shop data.
      // Everything else happens in OnShopInfoDataChange when that data arrives.
      _openStore = storeType;
      GameStore.instance.AddShopInfoChangeListener(OnShopInfoDataChange);
      GameStore.RequestAllShopData();
    }


    /// <summary>
    /// Called whenever shop info changes. It closes the window when no shop is open; otherwise it
    /// rebuilds the shop buttons and selects either the requested shop or the first entry of
    /// ShopInfoList.
    /// </summary>
    private void OnShopInfoDataChange()
    {
      if (true != GameStore.instance.HasStoreOpen)
      {
        Close();
        return;
      }
      // The buttons must exist before SetStore runs, because SetStore clicks a button found in
      // storeList by name.
      InitStoreType();

      //外部打开商城, 没有指定窗口
      if (_openStore == GameStore.StoreType.None)
      {
        SetStore(GameStore.instance.AllShopInfo.ShopInfoList[0].Id);
      }
      else
      {
        SetStore((int)_openStore);
      }
    }

    /// <summary>
    /// 显示左侧店铺类型
    /// </summary>
    protected virtual void InitStoreType()
    {
      // Hides every pooled button so the pool can hand them out again in order. ActivatyStoreList
      // is rebuilt from scratch on each call.
      for (int i = 0; i < storeList.Count; i++)
      {
          storeList[i].SetActive(false);
      }
      ActivatyStoreList.Clear();

      List<ShopInfoData> listShopInfo = GameStore.instance.AllShopInfo.ShopInfoList;

      for (int x = 0; x < listShopInfo.Count; x++)
      {
        // The sprite temp store never gets a button here.
        if (listShopInfo[x].Id == (int)GameStore.StoreType.Store_SpriteTempStore)
          continue;

        // A shop is listed only if OpenVal > 0 and GameStore.IsStoreInTime accepts it.
        if (listShopInfo[x].OpenVal > 0
            && GameStore.IsStoreInTime(listShopInfo[x]))
        {
          GameObject store = null;
            // This flag is passed to SetStoreTypeItem as isStoreOpen for every shop type. False
            // greys the button and makes a click show a hint instead of opening the shop.
            bool IsInZhanMeng = true;
          if (listShopInfo[x].Id == (int)GameStore.StoreType.Store_ZhanMengStore)
          {
            // The guild shop always takes a pooled button. It joins navigation only when the guild
            // feature is open and the role has a faction (Faction != 0); otherwise it stays
            // greyed.
            store = GameStoreTypeItemPool();
              if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.BangHuiSystem, false) && Global.Data.roleData.Faction != 0)//功能已开启并且已加入帮会
              {
                  ActivatyStoreList.Add(store);
              }
              else
              {
                  IsInZhanMeng = false;
              }
          }
          else if (listShopInfo[x].Id == (int)GameStore.StoreType.Store_LuckyStore)
          {
              // The lucky shop takes a button only while the role has the buff named by the
              // LuckyBuff parameter. Without that buff, store stays null and SetStoreTypeItem
              // returns early, so no button shows.
              IsInZhanMeng = false;
              if (Global.Data.roleData.BuffDataList != null)
              {
                  for (int i = 0; i < Global.Data.roleData.BuffDataList.Count; i++)
                  {
                      if (Global.Data.roleData.BuffDataList[i].BuffID == Convert.ToInt32(ConfigSystemParam.GetSystemParamByName("LuckyBuff")))
                      {
                          store = GameStoreTypeItemPool();
                          ActivatyStoreList.Add(store);
                          IsInZhanMeng = true;
                      }
                  }
              }

          }
          else
          {
            store = GameStoreTypeItemPool();
            ActivatyStoreList.Add(store);
          }
          SetStoreTypeItem(store, listShopInfo[x], IsInZhanMeng);
        }
      }

      // When this method is called from OnShopInfoDataChange, SetStore sets isNeedPlayAudio to
      // true right afterwards.
      isNeedPlayAudio = (_param == null) ? false : true;

      (m_aTMPanel.GetComponent<UIPlayAnimation>()).Play(true, false);
      // Lays the grid out again after buttons were shown or hidden.
      m_Grid.Reposition();
    }

    /// <summary>
    /// 设置商店标签
    /// </summary>
    private void SetStoreTypeItem(GameObject obj, ShopInfoData shopInfoData, bool isStoreOpen)
    {
      // obj is null for a lucky shop without the buff, so that shop simply gets no button.
      if (obj == null)
        return;

      // The button's name is the shop id. ClickStorType parses it, and InitStorePanel and SetStore
      // match against it, to find shops.
      obj.name = shopInfoData.Id.ToString();

      obj.SetActive(true);

      obj.transform.GetChild(0).GetComponent<UILabel>().text = shopInfoData.Name;

      if (!isStoreOpen)
      {
        // Greys the label and button of a shop that cannot be entered.
        obj.transform.GetChild(0).GetComponent<UILabel>().color = NGUIText.ParseColor24("ADBAC8", 0);
        obj.GetComponent<TMButton>().target.color = NGUIText.ParseColor32("838990B9", 0);
      }

      // Child 1 is the selection marker. InitStorePanel turns it on only for the current shop.
      obj.transform.GetChild(1).gameObject.SetActive(false);

      // The handler captures shopInfoData and isStoreOpen as they were when the button was built.
      // Assigning with = replaces any handler a pooled button had before.
      obj.GetComponent<TMButton>().MouseLeftButtonUp = ((GameObject s) =>
        {
            // Only the guild and lucky shop ids have a hint here; any other greyed id falls
            // through and opens normally.
            if (!isStoreOpen)
            {
                switch (shopInfoData.Id)
                {
                    case (int)GameStore.StoreType.Store_ZhanMengStore:
                        {
                            GameFramework.Logic.Super.HintMainText(Localization.Get("STR_ZHANMENGGONGNENGZANWEI6066"), 0, MainHintLogic.HintIconType.Goods);
                            return;
                        }

                    case (int)GameStore.StoreType.Store_LuckyStore:
                        {
                            GameFramework.Logic.Super.HintMainText(Localization.Get("STR_NINMEIYOUXINGYUNXING6067"), 0, MainHintLogic.HintIconType.Goods);
                            return;
                        }
                }
            }


            // Clicking the current shop again does nothing.
            if (this.currStoreType != s)
          {
              ClickStorType(s);
          }
        });
    }


    /// <summary>
    /// Parses the shop id from the button's name and asks the server for that shop's goods. The
    /// reply later arrives as CMD_SPR_GETSHOPITEMS and goes to InitStorePanel. If the top bar is
    /// open, its currency is also switched to the shop's cost type.
    /// </summary>
    private void ClickStorType(GameObject go)
    {
      ShopInfoData shopInfoData = GameStore.instance.GetShopInfoData(int.Parse(go.name));

      if (shopInfoData != null)
      {
        GameStore.instance.RequestStoreDataList((GameStore.StoreType)shopInfoData.Id);//发送请求消息
        m_StoreScrollView.ResetPosition();
          PublicTopUILogic m_Publictoply = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
          if (m_Publictoply != null && m_Publictoply.isOpen())
          {
              // Cost values 1, 40 and 50 clear the top bar's currency; any other value is cast
              // straight to CostType.
              if (shopInfoData.Cost == 1 || shopInfoData.Cost == 40 || shopInfoData.Cost == 50)
              {
                  m_Publictoply.CostType = CostType.None;
              }
              else
              {
                  m_Publictoply.CostType = (CostType)shopInfoData.Cost;
              }
              // Lays out the currency table again after its type changed.
              m_Publictoply.m_HuoBiTable.Reposition();
          }
      }
    }

    /// <summary>
    /// Builds the goods view from a server reply. It first gives the old shop button its normal
    /// look back, then finds the reply's shop in ActivatyStoreList to set the current button and
    /// its neighbours, then highlights it. If the shop is not in that list, currStoreType and both
    /// neighbours keep their earlier values.
    /// </summary>
    public void InitStorePanel(RespondFreshShopItemsData data)
    {
      if (this.currStoreType != null)
      {
        this.currStoreType.GetComponent<UISprite>().spriteName = "ShangChengButton";
        this.currStoreType.transform.GetChild(0).GetComponent<UILabel>().applyGradient = true;
        this.currStoreType.transform.GetChild(0).GetComponent<UILabel>().effectStyle = UILabel.Effect.Shadow;
        this.currStoreType.transform.GetChild(1).gameObject.SetActive(false);
      }
      for (int i = 0; i < ActivatyStoreList.Count; i++)
      {
        if (ActivatyStoreList[i].name == data.nShopType.ToString())
        {
          // Example with three navigable shops and a reply for the middle one (i = 1): m_BtnLast
          // is entry 0 and m_BtnNext is entry 2. For i = 0 only m_BtnNext is set.
          m_BtnLast = i == 0 ? null : ActivatyStoreList[i - 1];
          m_BtnNext = i == ActivatyStoreList.Count - 1 ? null : ActivatyStoreList[i + 1];
          currStoreType = ActivatyStoreList[i];
        }
      }
      m_GoRight.gameObject.SetActive(m_BtnNext != null);
      m_GoLeft.gameObject.SetActive(m_BtnLast != null);

      RalroTiaManager.Instance.PlaySound("INTERFACE_Button_Clickcommon", 1, 0, false);
      if (this.currStoreType != null)
      {
        this.currStoreType.GetComponent<UISprite>().spriteName = "ShangChengButton_Light";
        this.currStoreType.transform.GetChild(0).GetComponent<UILabel>().applyGradient = false;
        this.currStoreType.transform.GetChild(0).GetComponent<UILabel>().effectStyle = UILabel.Effect.None;
        this.currStoreType.transform.GetChild(1).gameObject.SetActive(true);
      }

      // All refresh widgets and the VIP toggle are hidden first; the branches below switch on only
      // what this shop needs.
      m_StoreScrollView.ResetPosition();
      m_RefreshPointLable.gameObject.SetActive(false);
      m_VipZiDong.gameObject.SetActive(false);
      this.m_RefreshObj.SetActive(false);
      this.m_RefreshLabelObj.SetActive(false);

      // When called from the socket observer, StoreData and GameStore.instance.storeData are the
      // same object. Buy counts written by SetGoodsBuyNums therefore show up in both.
      StoreData = data;//把商城数据赋给StoreData
      m_CurShopInfo = GameStore.instance.GetShopInfoData(data.nShopType);

      if (m_CurShopInfo != null)
      {
        m_NPCTexture.URL = m_CurShopInfo.Picture;
          SetNpcEffect(m_CurShopInfo.Id);
        if (isNeedPlayAudio)
        {
          PlaySound(m_CurShopInfo.Id);
        }
        // RefreshTime is in seconds; for example 3600 gives 3,600,000 ms.
        JianGeTime = m_CurShopInfo.RefreshTime * 1000L;
        // DateTime ticks are 100 ns each, so dividing by 10000 gives milliseconds.
        ZhouYiTime = Global.MakeWeekStartTime(Global.GetCorrectDateTime()).Ticks / 10000;
        // Time left = interval − (now − week start) mod interval. Example: a 3,600,000 ms interval
        // and 5,400,000 ms since week start gives 3,600,000 − 1,800,000 = 1,800,000. A zero
        // interval gives 0 and skips the modulo by zero.
        lastTime = JianGeTime != 0 ? m_CurShopInfo.RefreshTime * 1000L - (Global.GetCorrectLocalTime() - Global.MakeWeekStartTime(Global.GetCorrectDateTime()).Ticks / 10000) % (m_CurShopInfo.RefreshTime * 1000L) : 0;
        this.m_NextRefreshLabel.text = Localization.Get("STR_XIACIKESHUAXINSHI1283");
        // Style > 0 means the shop has sub-tabs. InitStoreType(int) builds the tabs and also fills
        // the goods through ClickStoreType. Without sub-tabs, the row is hidden and the scroll
        // view gets the taller layout.
        if (m_CurShopInfo.Style > 0)
        {
          m_FenYe.gameObject.SetActive(true);
          InitStoreType(data.nShopType);
        }
        else
        {
          m_FenYe.gameObject.SetActive(false);
          // Taller layout: clip height 633 and table at y 172. ClickStoreType sets 565 and 139
          // when the sub-tab row is shown.
          m_StoreScrollView.transform.localPosition = new Vector2(m_StoreScrollView.transform.localPosition.x, 10);
          m_StoreScrollView.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, 968, 633);
          m_StoreScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
          m_Table.transform.localPosition = new Vector2(m_Table.transform.localPosition.x, 172);
        }

        // These branches are checked in order: lucky shop, timed refresh, paid daily refresh, free
        // daily refresh, weekly refresh, VIP gift shop, OpenBeginTime shops, then everything else.
        // Only the first match applies.
        if (m_CurShopInfo.Id == (int)GameStore.StoreType.Store_LuckyStore)
        {
          this.m_RefreshObj.SetActive(false);
          this.m_RefreshLabelObj.SetActive(false);
          m_RefreshPointLable.gameObject.SetActive(true);
          m_RefreshPointLable.text = string.Format(Localization.Get("STR_XINGYUNBIJIANGZAIXING6068"));
        }
        else if (m_CurShopInfo.RefreshTime > 0)
        {
          // Timed shop: re-enables the countdown text that Update writes, and shows the manual
          // refresh button with its currency icon and price.
          upDate = true;
          m_RefreshObj.SetActive(true);
          m_RefreshLabelObj.SetActive(true);
          m_RefreshCostType.spriteName = GetMoneyTypeSpriteName(m_CurShopInfo.Cost);
          m_RefreshCostType_Label.text = m_CurShopInfo.RefreshCost.ToString();
        }
        else if (m_CurShopInfo.RefreshCost > 0 && !string.IsNullOrEmpty(m_CurShopInfo.RefreshTimePointStr))
        {
          // Paid refresh at fixed daily times: shows those times together with the manual refresh
          // button and its cost.
          m_NextRefreshTime.text = string.Format(Localization.Get("STR_MEIRI6069"), m_CurShopInfo.RefreshTimePointStr);
          m_NextRefreshLabel.text = Localization.Get("STR_SHUAXINYICI6070");
          m_RefreshObj.SetActive(true);
          m_RefreshLabelObj.SetActive(true);
          m_RefreshCostType.spriteName = GetMoneyTypeSpriteName(m_CurShopInfo.Cost);
          m_RefreshCostType_Label.text = m_CurShopInfo.RefreshCost.ToString();
        }
        else if (!string.IsNullOrEmpty(m_CurShopInfo.RefreshTimePointStr) && string.IsNullOrEmpty(m_CurShopInfo.RefreshWeekPointStr))
        {
          // Free refresh at fixed daily times: shows the times and fills the cost widgets, while
          // m_RefreshObj stays hidden from the reset above.
          m_NextRefreshTime.text = string.Format(Localization.Get("STR_MEIRI6069"), m_CurShopInfo.RefreshTimePointStr);
          m_NextRefreshLabel.text = Localization.Get("STR_SHUAXINYICI6070");
          m_RefreshLabelObj.SetActive(true);
          m_RefreshCostType.spriteName = GetMoneyTypeSpriteName(m_CurShopInfo.Cost);
          m_RefreshCostType_Label.text = m_CurShopInfo.RefreshCost.ToString();
        }
        else if (!string.IsNullOrEmpty(m_CurShopInfo.RefreshWeekPointStr))
        {
          // Weekly refresh: GetWeek turns the day string into a localized day name, which is shown
          // together with the time string.
          m_RefreshObj.SetActive(false);
          m_RefreshLabelObj.SetActive(true);
          m_NextRefreshTime.text = string.Format(Localization.Get("STR_MEIZHOU6071"), GetWeek(m_CurShopInfo.RefreshWeekPointStr), m_CurShopInfo.RefreshTimePointStr);
          m_NextRefreshLabel.text = Localization.Get("STR_SHUAXINYICI6070");
        }
        else if (m_CurShopInfo.Id == (int)GameStore.StoreType.Store_VipGiftStore)//VIP礼包VIP自动使用
        {
          // VIP gift shop: the global auto-fight settings are copied, so the toggle edits only the
          // copy until SaveSettings. The toggle starts from the magic-side flag.
          m_VipZiDong.gameObject.SetActive(true);
          CopyAutoFightData = Global.CopyAutoFight(Global.Data.AutoFightData);
          m_VipZiDong.value = CopyAutoFightData.MagicLessThanXDoByVIP;
        }
        else if (m_CurShopInfo.OpenBeginTime > 0)//只用来区分幸运商店
        {
          // Shops with OpenBeginTime > 0 keep the refresh widgets hidden, as the reset above left
          // them.
          ;
        }
        else
        {
          m_RefreshObj.SetActive(false);
          m_RefreshLabelObj.SetActive(false);
        }
        // Any refresh schedule, timed or fixed-time, sends the goods through the refresh path.
        bool refresh = m_CurShopInfo.RefreshTime > 0 || !string.IsNullOrEmpty(m_CurShopInfo.RefreshTimePointStr);
        InitStoreListData(data, refresh, m_CurShopInfo.Style);
      }
    }

    /// <summary>
    /// With refresh and Style 0 it fills the goods directly. With refresh and sub-tabs it does
    /// nothing here, because InitStoreType(int) already filled them. Without refresh, sub-tab shops
    /// are filtered by currtype's FenYeID and all other shops show every item.
    /// </summary>
    private void InitStoreListData(RespondFreshShopItemsData data, bool refresh, int Style)
    {
      if (refresh)
      {
        if (Style == 0)
        {
          InitStoreRefresh(data.shopItemDatas);
        }
      }
      else
      {
        // The shop type is read from GameStore.instance.storeData, not from data; from the socket
        // observer both are the same object.
        ShopInfoData shopInfoData = GameStore.instance.GetShopInfoData(GameStore.instance.storeData.nShopType);
        List<ShopItemData> fenYeItemDataList = new List<ShopItemData>();
        //判断商店数据是否有分页
        if (shopInfoData != null && shopInfoData.Style > 0 && currtype != null)
        {
          fenYeItemDataList = data.GetFenYeItemDataList(int.Parse(currtype.name));
        }
        else
        {
          fenYeItemDataList = data.shopItemDatas;
        }
        InitStoreNORefresh(fenYeItemDataList);
      }
    }

    public override void SetParam(object param)
    {
      _param = param;
    }

    /// <summary>
    /// Two server messages drive this view. The goods-list reply is deserialized into
    /// GameStore.instance.storeData and rendered. A buy reply updates the remaining count of the
    /// bought item.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
      base.RegisterSocketEvent();
      RegisterObserver((int)Network.TCPGameServerCmds.CMD_SPR_GETSHOPITEMS, e =>
      {
        GameStore.instance.storeData = DataHelperEx.BytesToObject<RespondFreshShopItemsData>(e.bytesData, 0, e.bytesData.Length);
        InitStorePanel(GameStore.instance.storeData);
      });
      RegisterObserver((int)Network.TCPGameServerCmds.CMD_SPR_BUYSHOPITEM, e => SetGoodsBuyNums(DataHelperEx.BytesToObject<ShopItemData>(e.bytesData, 0, e.bytesData.Length)));
    }

    /// <summary>
    /// Selects a shop by id. For the guild shop, a missing guild feature or a role without a
    /// faction shows a hint and closes the whole window. Before any buttons exist it only records
    /// the id for OnShopInfoDataChange; afterwards it clicks the button with that name, and does
    /// nothing if no name matches.
    /// </summary>
    public void SetStore(int value)
    {
      isNeedPlayAudio = true;
      if (value == (int)GameStore.StoreType.Store_ZhanMengStore)
      {
        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.BangHuiSystem, false) || Global.Data.roleData.Faction == 0)//判断功能开启或者是未加入帮会
        {
            GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WEIJIARUZHANMENGWU6072"), 0, MainHintLogic.HintIconType.Goods);
            this.Close();
            return;
        }
      }

      if (storeList.Count <= 0)
      {
        _openStore = (GameStore.StoreType)value;
      }
      else
      {
        for (int i = 0; i < storeList.Count; i++)
        {
          if (storeList[i].name.Equals(value.ToString()))
          {
            ClickStorType(storeList[i]);
            break;
          }
        }
      }
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }

    /// <summary>
    /// Counts down each frame to the shop's next timed refresh, then issues a delayed re-request of
    /// the current shop.
    /// </summary>
    public override void Update(float deltaTime)
    {
      bool bIsNeedRefresh = false;
      // The old mode treats any interval except 0 and −1000 (RefreshTime −1) as timed; the new
      // mode accepts only positive intervals.
      if (isEnableStoreOldUpdateTime)
      {
        bIsNeedRefresh = (JianGeTime != 0 && JianGeTime != -1000L);
      }
      else
      {
        bIsNeedRefresh = JianGeTime > 0;
      }
      if (bIsNeedRefresh)
      {
        // Seconds left in the cycle, using the same formula as lastTime. Example: a 600,000 ms
        // interval and 1,450,000 ms since week start gives (600,000 − 250,000) / 1000 = 350 s.
        long Cnt = ((JianGeTime - (Global.GetCorrectLocalTime() - this.ZhouYiTime) % JianGeTime)) / 1000;
        if (Cnt > 0 && upDate)
        {
          isRefresh = false;
          // Under an hour is shown as minutes and seconds; an hour or more uses the longer hours
          // format.
          if (Cnt < 3600)
          {
            this.m_NextRefreshTime.text = UIHelper.FormatSecsMS(Cnt, "00:00");
          }
          else
          {
            this.m_NextRefreshTime.text = UIHelper.FormatSecs2(Cnt, "01:00:00");
          }
        }
        else if (!isRefresh)
        {
          // Runs once when the count reaches zero, or once while upDate is off. It stops the text
          // updates, stamps the time and arms the delayed re-request.
          isRefresh = true;
          upDate = false;
          this.m_NextRefreshTime.text = "00:00";
          this.addSelf = Global.GetCorrectLocalTime();
          isAdd = true;
        }
      }
      // Once at least 1000 GetCorrectLocalTime units have passed since the stamp, the current shop
      // is requested again. Its reply rebuilds the panel, and for timed shops InitStorePanel sets
      // upDate back to true.
      if (isAdd && Global.GetCorrectLocalTime() - this.addSelf >= 1000)
      {
        ClickStorType(this.currStoreType);
        isAdd = false;
      }
    }

    /// <summary>
    /// 初始化商店
    /// </summary>
    /// <param name="shopItemDatas"></param>
    public void InitStoreRefresh(List<ShopItemData> shopItemDatas)
    {
      // Fills the grid for shops with a refresh schedule. Every pooled cell is hidden first, so
      // StoreItemPool hands them back in list order and entry i lands in storeObjList[i].
      for (int i = 0; i < this.storeObjList.Count; i++)
      {
        this.storeObjList[i].SetActive(false);
      }
      for (int i = 0; i < shopItemDatas.Count; i++)
      {
        GameObject storeItem = StoreItemPool();
        ShopItemData shopItemData = shopItemDatas[i];
        if (shopItemData != null)
        {
          // A cell with PlacesID 12 at index 3 is named '12_3'. The click handler reads the index
          // back to find this entry's BuyTimes, and SetGoodsBuyNums matches on the PlacesID part.
          storeItem.name = shopItemData.PlacesID.ToString() + "_" + i.ToString();
        }
        ShopGoodsInfo shangPinVo = shopItemDatas[i].goodsInfo;
        if (shangPinVo != null)
        {
          UILabel Name = GetLabel("NameLabel", storeItem);
          GoodVO goodInfo = ConfigGoods.GetGoodsXmlNodeByID(shangPinVo.GoodsID);
          setJingLingXiangGuan(storeItem, shangPinVo.GoodsID);
          UISprite PingZhiColorPic = this.GetSprite(GameStoreBaseUILogic.PingZhiColorPic, storeItem);
          if (goodInfo != null)
          {
            PingZhiColorPic.spriteName = GetPingZhiKuangObjName(goodInfo.GoodsQuality);
            Name.text = goodInfo.Title;
            Name.color = GetColorFromQuality(goodInfo.GoodsQuality);
          }
          GameObject Tiaojian = GetGameObject("TiaoJian", storeItem);//显示条件物体
          UISprite CostType = GetSprite("CostType", storeItem);
          UILabel CanBuyNumValue = GetLabel("CanBuyNumValue", storeItem);
          GameObject ShouQing = GetGameObject("ShouQing", storeItem);//售罄
          GameObject YiJiHuo = GetGameObject("YiJiHuo", storeItem);//已激活
          bool actgoods = false;
          // The activated mark shows when the item's skill is already active, or when the item
          // maps to a skill and the player still holds at least one.
          if (SkillActVO.GetSkillIDByGoods(shangPinVo.GoodsID) != 0 && GoodsManager.GetTotalGoodsCountByID(shangPinVo.GoodsID) > 0)
          {//有技能并且有物品                                                                                                  
            actgoods = true;
          }
          YiJiHuo.SetActive(SkillActVO.IsActiveSkill(shangPinVo.GoodsID) ? true : actgoods);//技能已激活或者物品时剩余
          GameObject DaZhe = GetGameObject("DaZhe", storeItem);
          if (shangPinVo.Discount > 0)
          {
            DaZhe.SetActive(true);
            DaZhe.GetComponentInChildren<UILabel>().text = shangPinVo.Discount.ToString();
          }
          else
          {
            DaZhe.SetActive(false);
          }
          int canBuyNum = 0;
          bool zhanMengXianZhi = false;
          // A GouMaiNum of −1 hides both the count and the sold-out mark. Otherwise remaining =
          // limit − bought; for example 5 − 5 = 0 shows the sold-out mark.
          if (shangPinVo.GouMaiNum == -1)
          {
            CanBuyNumValue.gameObject.SetActive(false);
            ShouQing.SetActive(false);
          }
          else
          {
            CanBuyNumValue.gameObject.SetActive(true);
            CanBuyNumValue.text = (shangPinVo.GouMaiNum - shopItemDatas[i].BuyTimes).ToString();
            canBuyNum = shangPinVo.GouMaiNum - shopItemDatas[i].BuyTimes;
            if (canBuyNum == 0)
            {
              ShouQing.SetActive(true);
            }
            else
            {
              ShouQing.SetActive(false);
            }
          }

          // ZhanMengLv −1 skips the guild check and only compares the item's required level with
          // the role's level. Otherwise, a role with no faction or with a guild level below
          // ZhanMengLv sees the guild requirement and is blocked on click.
          if (shangPinVo.ZhanMengLv == -1)
          {
            if (goodInfo != null && goodInfo.ToLevel > Global.Data.roleData.Level)
            {
              Tiaojian.SetActive(true);
              Tiaojian.GetComponentInChildren<UILabel>().text = string.Format(Localization.Get("STR_XUYAOCAIKESHIYONG361"), Global.SetLevel(goodInfo.ToLevel, true, true));
              CostType.gameObject.SetActive(false);
            }
            else
            {
              Tiaojian.SetActive(false);
              CostType.gameObject.SetActive(true);
              CostType.spriteName = GetMoneyTypeSpriteName(shangPinVo.MoneyType);
              // The price colour depends on comparing GetMoneyCount for the item's currency with
              // its price.
              if (GetMoneyCount(shangPinVo.MoneyType) < shangPinVo.Price)
              {
                CostType.GetComponentInChildren<UILabel>().color = new Color(255, 0, 0);
                CostType.GetComponentInChildren<UILabel>().applyGradient = false;
              }
              else
              {
                CostType.GetComponentInChildren<UILabel>().color = new Color(255, 255, 255);
                CostType.GetComponentInChildren<UILabel>().applyGradient = true;
              }
              CostType.GetComponentInChildren<UILabel>().text = shangPinVo.Price.ToString();
            }

          }
          else if (Global.Data.roleData.Faction == 0 ||//未加入帮会 或 等级不足
              Global.Data.roleData.Faction != 0 && Global.Data.roleData.ZhanMengLevel < shangPinVo.ZhanMengLv)
          {
            zhanMengXianZhi = true;
            Tiaojian.SetActive(true);
            Tiaojian.GetComponentInChildren<UILabel>().text = string.Format(Localization.Get("STR_XUYAOZHANMENGJI6074"), shangPinVo.ZhanMengLv);
            CostType.gameObject.SetActive(false);
          }
          else if (goodInfo != null && goodInfo.ToLevel > Global.Data.roleData.Level)
          {
            Tiaojian.SetActive(true);
            Tiaojian.GetComponentInChildren<UILabel>().text = string.Format(Localization.Get("STR_XUYAOCAIKESHIYONG361"), Global.SetLevel(goodInfo.ToLevel, true, true));
            CostType.gameObject.SetActive(false);
          }
          else
          {
            Tiaojian.SetActive(false);
            CostType.gameObject.SetActive(true);
            CostType.spriteName = GetMoneyTypeSpriteName(shangPinVo.MoneyType);
            if (GetMoneyCount(shangPinVo.MoneyType) < shangPinVo.Price)
            {
              CostType.GetComponentInChildren<UILabel>().color = new Color(255, 0, 0);
            }
            else
            {
              CostType.GetComponentInChildren<UILabel>().color = new Color(255, 255, 255);
            }
            CostType.GetComponentInChildren<UILabel>().text = shangPinVo.Price.ToString();
          }

          GoodsIcon item = storeItem.GetComponentInChildren<GoodsIcon>();

          if (item != null)
          {
              item.GoodImg.ReleaseImage(false);
              GoodsData gd = new GoodsData();
              gd.GoodsID = shangPinVo.GoodsID;
              gd.nIdentified = 1;
              item.goodsData = gd;
              // Icons in the QiYu shop are drawn at 128×128, in all other shops at 82×82.
              if (m_CurShopInfo.Id == (int)GameStore.StoreType.Store_QiYuStore)
              {
                  item.GoodImg.Width = 128;
                  item.GoodImg.Height = 128;
              }
              else
              {
                  item.GoodImg.Width = 82;
                  item.GoodImg.Height = 82;
              }
              // Tag carries the ShopDataID that BuyGoodsFun sends. The block just below sets it
              // again whenever shopItemData is not null.
              if (shopItemDatas[i].ShopDataID == specialTaskGoods)
              {
                  item.Tag = specialTaskGoods;
              }
              else if (shopItemData != null)
              {
                  item.Tag = shopItemData.ShopDataID;
              }

              if (shopItemData != null)
              {
                  item.Tag = shopItemData.ShopDataID;
                  item.name = shopItemData.PlacesID.ToString() + "_" + i.ToString() + "_GoodsIcon";
              }

              // The SalesID is captured per cell and sent with the purchase.
              int goodsID = shopItemDatas[i].SalesID;
              item.DPSelectedItem = (object s, DPSelectedItemEventArgs ev) =>
              {
                  // A purchase is sent only for events with IDType 8 and a positive ID; ev.ID is
                  // passed as the amount.
                  if (ev.IDType == 8 && ev.ID > 0)
                  {
                      BuyGoodsFun(int.Parse(item.Tag.ToString()), ev.ID, goodsID);
                  }
              };


              item.OnMouseButtonUp = (s) =>
              {
                  GoodsPriceUnitTypes gptt = GoodsPriceUnitTypes.None;
                  gptt = GetGoodsPriceUnitTypes(shangPinVo.MoneyType);
                  // The lucky shop checks for the LuckyBuff buff at click time, not at build time.
                  if (m_CurShopInfo != null && m_CurShopInfo.Id == (int)GameStore.StoreType.Store_LuckyStore)
                  {
                      bool IsHave = false;
                      for (int j = 0; j < Global.Data.roleData.BuffDataList.Count; j++)
                      {
                          if (Global.Data.roleData.BuffDataList[j].BuffID == Convert.ToInt32(ConfigSystemParam.GetSystemParamByName("LuckyBuff")))
                          {
                              IsHave = true;
                          }
                      }
                      if (!IsHave)
                      {
                          GameFramework.Logic.Super.HintMainText(Localization.Get("STR_NINBINGFEIXINGYUNXING6075"), 0, MainHintLogic.HintIconType.Goods);
                          return;
                      }
                  }

                  // zhanMengXianZhi comes from build time. ShouQing's active state is read at
                  // click time, so a sold-out mark set later by SetGoodsBuyNums also blocks the
                  // click.
                  if (zhanMengXianZhi)
                  {
                      GameFramework.Logic.Super.HintMainText(Localization.Get("STR_ZHANMENGDENGJIBUZU6076"), 0, MainHintLogic.HintIconType.Goods);
                      return;
                  }
                  if (ShouQing.activeSelf)
                  {
                      GameFramework.Logic.Super.HintMainText(Localization.Get("STR_GAIWUPINYISHOUWAN6077"), 0, MainHintLogic.HintIconType.Goods);
                      return;
                  }

                  if (shopItemDatas != null)
                  {
                      if (shangPinVo.GouMaiNum == -1)
                      {
                          canBuyNum = 0;
                      }
                      else
                      {
                          // Recomputes the remaining count from the index in the parent's name,
                          // with the icon's parent taken as the cell, and clamps it at zero. For
                          // example, a limit of 3 with 4 buys gives 0.
                          int NawShouci = shopItemDatas[Convert.ToInt32(s.transform.parent.name.Split('_')[1])].BuyTimes;
                          if (NawShouci <= shangPinVo.GouMaiNum)
                          {
                              canBuyNum = shangPinVo.GouMaiNum - NawShouci;
                          }
                          else
                          {
                              canBuyNum = 0;
                          }
                      }
                  }
                  int td = shangPinVo.BangDing;
                  // Shops with a weekly refresh open the box award window with the whole list and
                  // this item's SalesID instead of the usual tooltip.
                  if (!string.IsNullOrEmpty(m_CurShopInfo.RefreshWeekPointStr))
                  {
                      TMUITool.UI(E_UIWindows_Type.E_UIWindows_BoxAwardUI, true);
                      BoxAwardUILogic uILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BoxAwardUI) as BoxAwardUILogic;
                      if (uILogic != null && uILogic.isOpen())
                      {
                          uILogic.SetDataList(shopItemDatas, shopItemData.SalesID);
                      }
                  }
                  else
                  {
                      // All other shops show the goods tooltip with the price unit, price,
                      // remaining count, and BangDing == 1 passed as the last flag.
                      TMTools.ShowTip(item, TipTypes.GoodsText, GoodsOwnerTypes.mallSale, gptt, shangPinVo.Price, gd, canBuyNum, true, td == 1 ? true : false);
                  }
              };
          }
        }

      }
      // The grid is laid out once, after every cell has been filled.
      m_Table.Reposition();
    }

    /// <summary>
    /// Fills the grid for shops without a refresh schedule. Cells are handed out in list order as
    /// in InitStoreRefresh. An entry whose goods config is missing leaves its cell shown but not
    /// filled in.
    /// </summary>
    public void InitStoreNORefresh(List<ShopItemData> mallList)
    {
      for (int i = 0; i < this.storeObjList.Count; i++)
      {
        this.storeObjList[i].SetActive(false);
      }

      for (int i = 0; i < mallList.Count; i++)
      {
        GameObject item = StoreItemPool();
        item.name = mallList[i].PlacesID.ToString() + "_" + i.ToString();

        string[] goodsarr = new string[0];
        int shangPinId = 0; //商品ID
        // Picks the column for the role's base occupation and parses its first comma-separated
        // field; other occupations keep 0.
        if (Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation) == Occupation.FirstPriest)
        {
          goodsarr = mallList[i].JSMall.Split(',');
          shangPinId = int.Parse(goodsarr[0]);
        }
        else if (Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation) == Occupation.Archer)
        {
          goodsarr = mallList[i].GSMall.Split(',');
          shangPinId = int.Parse(goodsarr[0]);
        }
        else if (Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation) == Occupation.Magician)
        {
          goodsarr = mallList[i].FSMall.Split(',');
          shangPinId = int.Parse(goodsarr[0]);
        }
        else if (Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation) == Occupation.Wizzard)
        {
          goodsarr = mallList[i].SDMall.Split(',');
          shangPinId = int.Parse(goodsarr[0]);
        }
        else if (Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation) == Occupation.SpellSword)
        {
          goodsarr = mallList[i].MJSMall.Split(',');
          shangPinId = int.Parse(goodsarr[0]);
        }

        ShopGoodsInfo shopGoodsInfo = mallList[i].goodsInfo;
        GoodVO goodInfo = null;
        if (shopGoodsInfo != null)
        {
          goodInfo = ConfigGoods.GetGoodsXmlNodeByID(shopGoodsInfo.GoodsID);
        }

        if (goodInfo != null)
        {
          UILabel Name = GetLabel("NameLabel", item);
          setJingLingXiangGuan(item, shopGoodsInfo.GoodsID);
          UISprite PingZhiColorPic = this.GetSprite(GameStoreBaseUILogic.PingZhiColorPic, item);
          if (PingZhiColorPic)
          {
            PingZhiColorPic.spriteName = GetPingZhiKuangObjName(goodInfo.GoodsQuality);
          }
          Name.text = goodInfo.Title;
          Name.color = GetColorFromQuality(goodInfo.GoodsQuality);

          GameObject Tiaojian = GetGameObject("TiaoJian", item);//显示条件物体
          UISprite CostType = GetSprite("CostType", item);
          UILabel CanBuyNumValue = GetLabel("CanBuyNumValue", item);
          GameObject ShouQing = GetGameObject("ShouQing", item);//售罄
          GameObject YiJiHuo = GetGameObject("YiJiHuo", item);//已激活
          YiJiHuo.SetActive(false);//技能激活图只用于技能表中
          ShouQing.SetActive(false);

          // Looks up the current shop again from GameStore.instance.storeData for every cell.
          m_CurShopInfo = GameStore.instance.GetShopInfoData(GameStore.instance.storeData.nShopType);
          if (m_CurShopInfo != null)
          {
            // Time-limited shops show the remaining stock, limit minus bought, and show the
            // sold-out mark at zero or below. All other shops hide the count.
            if (m_CurShopInfo.OpenBeginTime > 0 || m_CurShopInfo.OpenEndTime > 0) //and 幸运商店
            {
              CanBuyNumValue.gameObject.SetActive(true);
              // The stock count is read from the row's own entry in mallList.
              int canBuyNum = shopGoodsInfo.GouMaiNum - mallList[i].BuyTimes;
              CanBuyNumValue.text = canBuyNum.ToString();
              if (canBuyNum <= 0)
              {
                ShouQing.SetActive(true);
              }
              else
              {
                ShouQing.SetActive(false);
              }
            }
            else
            {
              CanBuyNumValue.gameObject.SetActive(false);
            }
          }
          else
          {
            CanBuyNumValue.gameObject.SetActive(false);            
          }
          bool zhanMengXianZhi = false;
          GameObject DaZhe = GetGameObject("DaZhe", item);
          // shopGoodsInfo cannot be null here, because goodInfo is only set when shopGoodsInfo
          // exists.
          if (shopGoodsInfo.Discount > 0)
          {
            DaZhe.SetActive(true);
            DaZhe.GetComponentInChildren<UILabel>().text = shopGoodsInfo.Discount.ToString();
          }
          else
          {
            DaZhe.SetActive(false);
          }
          // The requirement and price rules are the same as in InitStoreRefresh: guild level
          // first, then item level, then price against balance.
          if (shopGoodsInfo.ZhanMengLv == -1)
          {
            if (goodInfo.ToLevel > Global.Data.roleData.Level)
            {
              Tiaojian.SetActive(true);
              Tiaojian.GetComponentInChildren<UILabel>().text = string.Format(Localization.Get("STR_XUYAOCAIKESHIYONG361"), Global.SetLevel(goodInfo.ToLevel, true, true));
              CostType.gameObject.SetActive(false);
            }
            else
            {
              Tiaojian.SetActive(false);
              CostType.gameObject.SetActive(true);
              CostType.spriteName = GetMoneyTypeSpriteName(shopGoodsInfo.MoneyType);
              if (GetMoneyCount(shopGoodsInfo.MoneyType) < shopGoodsInfo.Price)
              {
                CostType.GetComponentInChildren<UILabel>().color = new Color(255, 0, 0);
              }
              else
              {
                CostType.GetComponentInChildren<UILabel>().color = new Color(255, 255, 255);
              }
              CostType.GetComponentInChildren<UILabel>().text = shopGoodsInfo.Price.ToString();
            }

          }
          else if (Global.Data.roleData.Faction == 0 ||//未加入帮会 或 等级不足
              Global.Data.roleData.Faction != 0 && Global.Data.roleData.ZhanMengLevel < shopGoodsInfo.ZhanMengLv)
          {
            zhanMengXianZhi = true;
            Tiaojian.SetActive(true);
            Tiaojian.GetComponentInChildren<UILabel>().text = string.Format(Localization.Get("STR_XUYAOZHANMENGJI6074"), shopGoodsInfo.ZhanMengLv);
            CostType.gameObject.SetActive(false);
          }
          else if (goodInfo.ToLevel > Global.Data.roleData.Level)
          {
            Tiaojian.SetActive(true);
            Tiaojian.GetComponentInChildren<UILabel>().text = string.Format(Localization.Get("STR_XUYAOCAIKESHIYONG361"), Global.SetLevel(goodInfo.ToLevel, true, true));
            CostType.gameObject.SetActive(false);
          }
          else
          {
            Tiaojian.SetActive(false);
            CostType.gameObject.SetActive(true);
            CostType.spriteName = GetMoneyTypeSpriteName(shopGoodsInfo.MoneyType);
            if (GetMoneyCount(shopGoodsInfo.MoneyType) < shopGoodsInfo.Price)
            {
              CostType.GetComponentInChildren<UILabel>().color = new Color(255, 0, 0);
            }
            else
            {
              CostType.GetComponentInChildren<UILabel>().color = new Color(255, 255, 255);
            }
            CostType.GetComponentInChildren<UILabel>().text = shopGoodsInfo.Price.ToString();
          }

          GoodsIcon goodsIcon = item.GetComponentInChildren<GoodsIcon>();
          if (goodsIcon != null)
          {
            goodsIcon.GoodImg.GetComponent<UITexture>().enabled = true;
            goodsIcon.GoodImg.ReleaseImage(false);
            GoodsData gd = new GoodsData();
            gd.GoodsID = shopGoodsInfo.GoodsID;
            gd.nIdentified = 1;
            goodsIcon.goodsData = gd;
            // Tag is the ShopDataID that BuyGoodsFun sends.
            goodsIcon.Tag = mallList[i].ShopDataID;

            if (m_CurShopInfo != null && m_CurShopInfo.Id == (int)GameStore.StoreType.Store_QiYuStore)
            {
              goodsIcon.GoodImg.Width = 128;
              goodsIcon.GoodImg.Height = 128;
            }
            else
            {
              goodsIcon.GoodImg.Width = 82;
              goodsIcon.GoodImg.Height = 82;
            }

            goodsIcon.name = mallList[i].PlacesID.ToString() + "_" + i.ToString() + "_GoodsIcon";
            int goodsID = mallList[i].SalesID;
            goodsIcon.DPSelectedItem = (object s, DPSelectedItemEventArgs ev) =>
            {
              if (ev.IDType == 8 && ev.ID > 0)
              {
                BuyGoodsFun(int.Parse(goodsIcon.Tag.ToString()), ev.ID, goodsID);
              }
            };
            goodsIcon.OnMouseButtonUp = (s) =>
            {
              GoodsPriceUnitTypes gptt = GoodsPriceUnitTypes.None;
              gptt = GetGoodsPriceUnitTypes(shopGoodsInfo.MoneyType);
              if (m_CurShopInfo != null && m_CurShopInfo.Id == (int)GameStore.StoreType.Store_LuckyStore)
              {
                bool IsHave = false;
                for (int j = 0; j < Global.Data.roleData.BuffDataList.Count; j++)
                {
                  if (Global.Data.roleData.BuffDataList[j].BuffID == Convert.ToInt32(ConfigSystemParam.GetSystemParamByName("LuckyBuff")))
                  {
                    IsHave = true;
                  }
                }
                if (!IsHave)
                {
                  GameFramework.Logic.Super.HintMainText(Localization.Get("STR_NINBINGFEIXINGYUNXING6075"), 0, MainHintLogic.HintIconType.Goods);
                  return;
                }
              }

              if (zhanMengXianZhi)
              {
                GameFramework.Logic.Super.HintMainText(Localization.Get("STR_ZHANMENGDENGJIBUZU6076"), 0, MainHintLogic.HintIconType.Goods);
                return;
              }
              if (ShouQing.activeSelf)
              {
                  GameFramework.Logic.Super.HintMainText(Localization.Get("STR_GAIWUPINYISHOUWAN6077"), 0, MainHintLogic.HintIconType.Goods);
                  return;
              }

              int td = shopGoodsInfo.BangDing;
                      // In this path the tooltip always gets 0 as the buyable count.
                      TMTools.ShowTip(goodsIcon, TipTypes.GoodsText, GoodsOwnerTypes.mallSale, gptt, shopGoodsInfo.Price, gd, 0, true, td == 1 ? true : false);
            };
          }
        }

      }
      m_Table.Reposition();
    }

    //当场购买
    public void BuyGoodsFun(int newmallId, int num, int salesId)
    {
        // Sends the purchase. The server answers with CMD_SPR_BUYSHOPITEM, which reaches
        // SetGoodsBuyNums.
        Network.GameInstance.Game.BuyStoreGoods(newmallId, num, salesId, 0);
    }

    /// <summary>
    /// 初始化分类
    /// </summary>
    /// <param name="tabId"></param>
    public void InitStoreType(int tabId)
    {
      // Rebuilds the sub-tab row for one shop. Pooled tabs are hidden first; one tab is taken for
      // each FenYe record whose TabID equals the shop id, named by its FenYeID, and the first
      // becomes currtype. That tab's goods are then shown. If no record matches, currtype keeps
      // its earlier value.
      for (int i = 0; i < this.storeTypeList.Count; i++)
      {
        this.storeTypeList[i].SetActive(false);
      }
      bool jihuo = false;
      ListView<ShangChengFenYeVO> fenyeVO = ShangChengFenYeVO.GetAllFenYeData();
      for (int i = 0; i < fenyeVO.Count; i++)
      {
        if (tabId == fenyeVO[i].TabID)
        {
          GameObject go = ShoreTypePool();
          if (go != null)
          {
            go.name = fenyeVO[i].FenYeID.ToString();
            // onClick is assigned rather than added, so a reused tab carries only one handler.
            UIEventListener.Get(go).onClick = ClickStoreType;
            go.GetComponentInChildren<UILabel>().text = fenyeVO[i].Name;
            if (!jihuo)
            {
              currtype = go;
              jihuo = true;
            }
          }

        }
      }
      m_FenYeGrid.Reposition();
      ClickStoreType(currtype);
    }

    /// <summary>
    /// 切换物品类型
    /// </summary>
    private void ClickStoreType(GameObject obj)
    {
      // Shorter layout that leaves room for the sub-tab row: clip height 565 and table at y 139.
      m_StoreScrollView.ResetPosition();
      m_StoreScrollView.transform.localPosition = new Vector2(m_StoreScrollView.transform.localPosition.x, -17);
      m_StoreScrollView.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, 968, 565);
      m_StoreScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
      m_Table.transform.localPosition = new Vector2(m_Table.transform.localPosition.x, 139);
      // Only the clicked tab shows its JiHuo child; every other child of the row, hidden ones
      // included, has it switched off.
      for (int i = 0; i < m_FenYeGrid.transform.childCount; i++)
      {
        if (m_FenYeGrid.transform.GetChild(i).gameObject == obj)
        {
          m_FenYeGrid.transform.GetChild(i).FindChild("JiHuo").gameObject.SetActive(true);
        }
        else
        {
          m_FenYeGrid.transform.GetChild(i).FindChild("JiHuo").gameObject.SetActive(false);
        }
      }
      List<ShopItemData> fenYeItemDataList;
      // Refresh-type shops filter StoreData by the tab's FenYeID, parsed from its name. Other
      // shops filter only when they have sub-tabs and show the whole list otherwise.
      if (m_CurShopInfo.RefreshTime > 0 || !string.IsNullOrEmpty(m_CurShopInfo.RefreshTimePointStr))
      {
        fenYeItemDataList = StoreData.GetFenYeItemDataList(int.Parse(obj.name));
        InitStoreRefresh(fenYeItemDataList);
      }
      else
      {
        ShopInfoData shopInfoData = GameStore.instance.GetShopInfoData(GameStore.instance.storeData.nShopType);
        fenYeItemDataList = new List<ShopItemData>();
        if (shopInfoData != null && shopInfoData.Style > 0 && currtype != null)
        {
          fenYeItemDataList = StoreData.GetFenYeItemDataList(int.Parse(obj.name));
        }
        else
        {
          fenYeItemDataList = StoreData.shopItemDatas;
        }
        InitStoreNORefresh(fenYeItemDataList);
      }
    }

    /// <summary>
    /// 初始化立即刷新
    /// </summary>
    /// <param name="tabvo"></param>
    public void InitStoreRefreshState(ShopInfoData tabvo)
    {
      // Manual paid refresh. The role's balance in the shop's Cost currency is compared with
      // RefreshCost: enough sends the refresh request, too little opens the matching guide window.
      // A Cost of zero or below, or a currency not listed, does nothing.
      if (tabvo.Cost > 0)
      {
        MoneyTypes moneytypes = (MoneyTypes)tabvo.Cost;
        switch (moneytypes)
        {
          case MoneyTypes.YuanBao:
            {
              if (Global.Data.roleData.UserMoney >= tabvo.RefreshCost)
              {
                Network.GameInstance.Game.GameStoreRefreshData(tabvo.Id);
              }
              else
              {
                GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null, string.Empty, string.Empty);//"需要点券"
              }
            }
            break;
          case MoneyTypes.BindYuanBao:
            {
              if (Global.Data.roleData.Gold >= tabvo.RefreshCost)
              {
                Network.GameInstance.Game.GameStoreRefreshData(tabvo.Id);
              }
              else
              {
                GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null, string.Empty, string.Empty);//"需要点券"
              }
            }
            break;
          case MoneyTypes.TongQian:
            {
              if (Global.Data.roleData.Money1 >= tabvo.RefreshCost)
              {
                Network.GameInstance.Game.GameStoreRefreshData(tabvo.Id);
              }
              else
              {
                  GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi, null, string.Empty, string.Empty);
              }
            }
            break;
          case MoneyTypes.ChengJiu:
            {
              // Balances for this case and the ShengWang and JunGongZhi cases come from role
              // common-use params 0, 18 and 11.
              if (Global.GetRoleCommonUseParamsValue(0) >= tabvo.RefreshCost)
              {
                Network.GameInstance.Game.GameStoreRefreshData(tabvo.Id);
              }
              else
              {
                GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedChengJiu, null, string.Empty, string.Empty);//"需要成就"
              }
            }
            break;
          case MoneyTypes.ShengWang:
            {
              if (Global.GetRoleCommonUseParamsValue(18) >= tabvo.RefreshCost)
              {
                Network.GameInstance.Game.GameStoreRefreshData(tabvo.Id);
              }
              else
              {
                GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedShengWang, null, string.Empty, string.Empty);//"需要声望"
              }
            }
            break;
          case MoneyTypes.ZhanHunMoney:
            {
              if (Global.Data.roleData.ZhanHunMoney >= tabvo.RefreshCost)
              {
                Network.GameInstance.Game.GameStoreRefreshData(tabvo.Id);
              }
              else
              {
                GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedZhanHunBi, null, string.Empty, string.Empty);//"需要战魂币"                
              }
            }
            break;
          case MoneyTypes.SpriteMoney:
            {
              if (Global.Data.roleData.SpriteMoney >= tabvo.RefreshCost)
              {
                Network.GameInstance.Game.GameStoreRefreshData(tabvo.Id);
              }
              else
              {
                GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJingLingBi, null, string.Empty, string.Empty);//"需要精灵币"
              }
            }
            break;
          case MoneyTypes.BaraveMoney:
            {
              if (Global.Data.roleData.BraveMoney >= tabvo.RefreshCost)
              {
                Network.GameInstance.Game.GameStoreRefreshData(tabvo.Id);
              }
              else
              {
                GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYongZheJiFen, null, string.Empty, string.Empty);//"需要勇者积分"
              }
            }
            break;
          case MoneyTypes.HunJing:
            {
              if (Global.Data.roleData.HunJingMoney >= tabvo.RefreshCost)
              {
                Network.GameInstance.Game.GameStoreRefreshData(tabvo.Id);
              }
              else
              {
                GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedHunJing, null, string.Empty, string.Empty);
              }
            }
            break;
          case MoneyTypes.JunGongZhi:
            {
              if (Global.GetRoleCommonUseParamsValue(11) >= tabvo.RefreshCost)
              {
                Network.GameInstance.Game.GameStoreRefreshData(tabvo.Id);
              }
              else
              {
                GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJunGong, null, string.Empty, string.Empty);//"需要军贡"
              }
            }
            break;
          case MoneyTypes.ZhanGong:
            {
              if (Global.Data.roleData.BangGong >= tabvo.RefreshCost)
              {
                Network.GameInstance.Game.GameStoreRefreshData(tabvo.Id);
              }
              else
              {
                GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedZhanGong, null, string.Empty, string.Empty);//"需要战功"
              }
            }
            break;
          case MoneyTypes.EquipPower:
            {
              if (Global.Data.roleData.EquipPower >= tabvo.RefreshCost)
              {
                Network.GameInstance.Game.GameStoreRefreshData(tabvo.Id);
              }
              else
              {
                GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedEquipPower, null, string.Empty, string.Empty);
              }
              break;
            }
          // For the two galaxy currencies, a balance that is too low does nothing.
          case MoneyTypes.GalaxyMoney:
            {
              if (Global.Data.roleData.GalaxyMoney >= tabvo.RefreshCost)
              {
                Network.GameInstance.Game.GameStoreRefreshData(tabvo.Id);
              }
              break;
            }
          case MoneyTypes.GalaxyCallMoney:
            {
              if (Global.Data.roleData.GalaxyCallMoney >= tabvo.RefreshCost)
              {
                Network.GameInstance.Game.GameStoreRefreshData(tabvo.Id);
              }
              break;
            }
          case MoneyTypes.ElementGuardMoney:
              {
                  if (Global.Data.roleData.ElementGuardMoney >= tabvo.RefreshCost)
                  {
                      Network.GameInstance.Game.GameStoreRefreshData(tabvo.Id);
                  }
                  else
                  {
                      GameFramework.Logic.Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedElementGuardMoney, null, string.Empty, string.Empty);
                  }
                  break;
              }
        }
      }
    }

    /// <summary>
    /// Refresh button handler: turns the countdown text back on and starts the paid refresh for the
    /// shop in GameStore.instance.storeData.
    /// </summary>
    private void RefreStore()
    {
      upDate = true;
      ShopInfoData shopInfoData = GameStore.instance.GetShopInfoData(GameStore.instance.storeData.nShopType);
      if (shopInfoData != null)
      {
        InitStoreRefreshState(shopInfoData);
      }
    }

    /// <summary>
    /// 得到商店物品
    /// </summary>
    /// <returns></returns>
    private GameObject GameStoreTypeItemPool()
    {
      // Returns the first inactive pooled shop button, switched on. A new copy of m_ButtonObj is
      // added under m_Grid only when every pooled button is in use.
      GameObject newButton = null;
      for (int i = 0; i < this.storeList.Count; i++)
      {
        if (!this.storeList[i].activeSelf)
        {
          this.storeList[i].SetActive(true);
          return this.storeList[i];
        }
      }
      //添加
      newButton = NGUITools.AddChild(m_Grid.gameObject, m_ButtonObj);
      newButton.SetActive(true);
      this.storeList.Add(newButton);
      return newButton;
    }

    /// <summary>
    /// 得到商店物品
    /// </summary>
    /// <returns></returns>
    protected GameObject StoreItemPool()
    {
      // Returns the first inactive pooled goods cell, switched on; a new copy of m_StoreItem is
      // added under m_Table when none is free. Callers hide every cell first, so cells come back
      // in list order.
      GameObject newStoreItem = null;
      for (int i = 0; i < this.storeObjList.Count; i++)
      {
        if (!this.storeObjList[i].activeSelf)
        {
          this.storeObjList[i].SetActive(true);
          return this.storeObjList[i];
        }
      }
      //添加
      newStoreItem = NGUITools.AddChild(m_Table.gameObject, m_StoreItem);
      newStoreItem.SetActive(true);
      this.storeObjList.Add(newStoreItem);
      return newStoreItem;
    }
    /// <summary>
    /// 得到商店物品分类
    /// </summary>
    /// <returns></returns>
    private GameObject ShoreTypePool()
    {
      // Returns the first inactive pooled sub-tab, switched on, or adds a new copy of
      // m_FenYeButton under m_FenYeGrid.
      GameObject newTypeButton = null;
      for (int i = 0; i < this.storeTypeList.Count; i++)
      {
        if (!this.storeTypeList[i].activeSelf)
        {
          this.storeTypeList[i].SetActive(true);
          return this.storeTypeList[i];
        }
      }
      //添加
      newTypeButton = NGUITools.AddChild(m_FenYeGrid.gameObject, m_FenYeButton);
      newTypeButton.SetActive(true);
      this.storeTypeList.Add(newTypeButton);
      return newTypeButton;
    }

    /// <summary>
    /// Applies a purchase reply without rebuilding the grid. The new BuyTimes is stored on the
    /// entry with the same SalesID in StoreData, then that item's cell count and sold-out mark are
    /// updated.
    /// </summary>
    public void SetGoodsBuyNums(ShopItemData goodsData)
    {
      if (StoreData != null && StoreData.shopItemDatas != null)
      {
        for (int i = 0; i < StoreData.shopItemDatas.Count; i++)
        {
          if (StoreData.shopItemDatas[i].SalesID == goodsData.SalesID)
          {
            StoreData.shopItemDatas[i].BuyTimes = goodsData.BuyTimes;
            break;
          }
        }
      }
      ShopItemData shopItemData = goodsData;
      ShopGoodsInfo shopGoodsInfo = goodsData.goodsInfo;
      // Goods with the special ShopDataID always update the first pooled cell.
      if (goodsData.ShopDataID == specialTaskGoods)
      {
        UILabel CanBuyNumValue = GetLabel("CanBuyNumValue", storeObjList[0]);
        if (shopGoodsInfo != null)
        {
          CanBuyNumValue.text = (shopGoodsInfo.GouMaiNum - goodsData.BuyTimes).ToString();
        }
        // Sold-out is decided by parsing the label's text back to a number; the mark is only ever
        // switched on here.
        if (int.Parse(CanBuyNumValue.text) == 0)
        {
          GameObject shouQing = GetGameObject("ShouQing", storeObjList[0]);
          shouQing.SetActive(true);
        }
      }
      else
      {

        for (int i = 0; i < storeObjList.Count; i++)
        {
            if (shopItemData != null)
            {
                // Finds the cell whose name starts with the reply's PlacesID and stops at the
                // first match; for example '12_3' matches PlacesID 12.
                if (int.Parse(storeObjList[i].transform.name.Split('_')[0]) == shopItemData.PlacesID)
                {
                    UILabel CanBuyNumValue = GetLabel("CanBuyNumValue", storeObjList[i]);
                    if (shopGoodsInfo != null)
                    {
                        CanBuyNumValue.text = (shopGoodsInfo.GouMaiNum - goodsData.BuyTimes).ToString();
                    }
                    if (int.Parse(CanBuyNumValue.text) == 0)
                    {
                        GameObject shouQing = GetGameObject("ShouQing", storeObjList[i]);
                        shouQing.SetActive(true);
                    }
                    break;
                }
            }
        }
      }
    }

    /// <summary>
    /// Maps quality 1–5 to a frame sprite. Quality 0 gives no sprite, and any other value gives the
    /// default frame.
    /// </summary>
    public static string GetPingZhiKuangObjName(int pingZhi)
    {
      int quality = pingZhi;
      switch (quality)
      {
        case 0:
          {
            return string.Empty;
          }
        case 1:
          {
            return "ShangChengLv";
          }
        case 2:
          {
            return "ShangChengLan";
          }
        case 3:
          {
            return "ShangChengZi";
          }
        case 4:
          {
            return "ShangChengCheng";
          }
        case 5:
          {
            return "ShangChengHong";
          }
        default:
          {
            return "ShangChengTuBiaoKuang";
          }
      }
    }

    /// <summary>
    /// Maps a currency to its icon sprite. JunGongZhi and any unlisted currency give an empty name;
    /// EquipPower and ElementGuardMoney share one sprite.
    /// </summary>
    public static string GetMoneyTypeSpriteName(int moneyType)
    {
      MoneyTypes MoneyType = (MoneyTypes)moneyType;
      switch (MoneyType)
      {
        case MoneyTypes.ChengJiu:
          return "Chengjiuyinji";
        case MoneyTypes.ShengWang:
          return "JingJiChangBI";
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
        case MoneyTypes.LuckMoney:
          return "XingYunXing";
        case MoneyTypes.DigMoney:
            return "JuLongYB";
        case MoneyTypes.EquipPower:
            return "Yuanli";
        case MoneyTypes.ElementGuardMoney:
            return "Yuanli";
      }
      switch (MoneyType)
      {
        case MoneyTypes.BindYuanBao:
          return "Bangzuan";
        case MoneyTypes.YuanBao:
          return "Zuanshi";
        case MoneyTypes.TongQian:
          return "Gold";
        case MoneyTypes.JunGongZhi:
          return string.Empty;
        case MoneyTypes.ZhanGong:
          return "Zhangong";
        default:
          return string.Empty;
      }
    }
    /// <summary>
    /// Maps a currency to the tooltip price unit. Any currency not listed falls back to
    /// BindZhuanshi.
    /// </summary>
    public static GoodsPriceUnitTypes GetGoodsPriceUnitTypes(int MoneyType)
    {
      MoneyTypes MoneyTypes = (MoneyTypes)MoneyType;
      switch (MoneyTypes)
      {
        case MoneyTypes.ChengJiu:
          return GoodsPriceUnitTypes.ChengJiuZhi;
        case MoneyTypes.ShengWang:
          return GoodsPriceUnitTypes.ShengWang;
        case MoneyTypes.ZhanHunMoney:
          return GoodsPriceUnitTypes.ZhanHunBi;
        case MoneyTypes.SpriteMoney:
          return GoodsPriceUnitTypes.JingLingBi;
        case MoneyTypes.BaraveMoney:
          return GoodsPriceUnitTypes.YongZheJiFen;
        case MoneyTypes.ZhanChangMoney:
          return GoodsPriceUnitTypes.ZhanChangBi;
        case MoneyTypes.HunJing:
          return GoodsPriceUnitTypes.HunJing;
        case MoneyTypes.LuckMoney:
          return GoodsPriceUnitTypes.LuckMoney;
        case MoneyTypes.GodTreasureKey:
          return GoodsPriceUnitTypes.GodTreasureKey;
        case MoneyTypes.GodTreasureElite:
          return GoodsPriceUnitTypes.GodTreasureElite;
        case MoneyTypes.EquipPower:
            return GoodsPriceUnitTypes.EquipPower;
        case MoneyTypes.ElementGuardMoney:
            return GoodsPriceUnitTypes.ElementGuardMoney;
      }
      switch (MoneyTypes)
      {
        case MoneyTypes.BindYuanBao:
          return GoodsPriceUnitTypes.BindZhuanshi;
        case MoneyTypes.YuanBao:
          return GoodsPriceUnitTypes.Zhuanshi;
        case MoneyTypes.TongQian:
          return GoodsPriceUnitTypes.BindJinBi;
        case MoneyTypes.JunGongZhi:
          return GoodsPriceUnitTypes.JunGong;
        case MoneyTypes.ZhanGong:
          return GoodsPriceUnitTypes.ZhanGong;
        default:
          return GoodsPriceUnitTypes.BindZhuanshi;
      }
    }
    //根据品质ID获取文字颜色
    public static Color GetColorFromQuality(int i)
    {
      // Unity colours use 0–1 float channels. Qualities 0–5 each have their own name colour, and
      // any other value is white.
      switch (i)
      {
        case 0:
          return new Color(0.8235294f, 0.85490197f, 0.94509804f, 1);
        case 1:
          return new Color(0.53333336f, 0.9490196f, 0.6509804f, 1);
        case 2:
          return new Color(0.5372549f, 0.75686276f, 0.9607843f, 1);
        case 3:
          return new Color(0.7882353f, 0.50980395f, 0.972549f, 1);
        case 4:
          return new Color(1, 0.7607843f, 0.34901962f, 1);
        case 5:
          return new Color(1, 0.46666667f, 0.6745098f, 1);
        default:
          return new Color(1, 1, 1, 1);
      }
    }
    /// <summary>
    /// 设置精灵相关标识
    /// </summary>
    /// <param name="obj">物体对象</param>
    /// <param name="goodsId">商品ID</param>
    protected void setJingLingXiangGuan(GameObject obj, int goodsId)
    {
      // Resets the four pet markers on a cell. For category 33 goods, the goods id is turned into
      // a pet id; if that pet is not yet activated, owned/needed fragments are shown, for example
      // '3/10'. The status checks below then use the pet id for those goods and the raw goods id
      // for everything else.
      GoodVO goodsVo = ConfigVO<GoodVO>.Instance.GetData(goodsId);

      m_JingLing = this.GetGameObject("JingLing", obj);//精灵相关标识物体
      m_JingLing.transform.FindChild("ShangZhen").gameObject.SetActive(false);
      m_JingLing.transform.FindChild("YongYou").gameObject.SetActive(false);
      m_JingLing.transform.FindChild("JiBan").gameObject.SetActive(false);
      m_JingLing.transform.FindChild("HasSuiPian").gameObject.SetActive(false);

      if (goodsVo.Categoriy == 33)//精灵卡
      {
        goodsId = PetStarVO.GetPetIDByGoodID(goodsId);
        if (!PetDataController.IsAvivate(Global.Data.allPet, goodsId))//精灵未激活
        {
          //已拥有碎片显示
          (m_JingLing.transform.FindChild("HasSuiPian")).gameObject.SetActive(true);
          int suipiannum = 0;//碎片数量
          int jihuoneed = 0;//激活所需数量
          int usetype = 0;//显示类型
          PetDataController.GetPetSuiPian(goodsId, out suipiannum, out usetype, out jihuoneed);
          (m_JingLing.transform.FindChild("HasSuiPian")).GetComponent<UILabel>().text =
            suipiannum + "/" + jihuoneed;
        }
      }
      // At most one status marker shows, in this priority order: ShangZhen, then JiBan, then
      // YongYou.
      if (PetDataController.IsEquipPet(goodsId) != null)
      {
        //上阵显示
        (m_JingLing.transform.FindChild("ShangZhen")).gameObject.SetActive(true);
      }
      else if (PetDataController.IsExistsJiBan(goodsId))
      {
        //助战显示
        (m_JingLing.transform.FindChild("JiBan")).gameObject.SetActive(true);
      }
      else if (PetDataController.IsAvivate(Global.Data.allPet, goodsId))//精灵已激活
      {
        //已拥有显示
        (m_JingLing.transform.FindChild("YongYou")).gameObject.SetActive(true);
      }
    }

    /// <summary>
    /// Returns the role's balance in the given currency. Any currency not listed falls back to
    /// Gold, the same value as BindYuanBao.
    /// </summary>
    protected long GetMoneyCount(long moneyType)
    {
      MoneyTypes MoneyType = (MoneyTypes)(int)moneyType;
      switch (MoneyType)
      {
        case MoneyTypes.ZhanChangMoney:
          return Global.Data.roleData.BattleMoney;
        case MoneyTypes.BaraveMoney:
          return Global.Data.roleData.BraveMoney;
        case MoneyTypes.HunJing:
          return Global.Data.roleData.HunJingMoney;
        case MoneyTypes.EquipPower:
          return Global.Data.roleData.EquipPower;
        case MoneyTypes.GalaxyMoney:
          return Global.Data.roleData.GalaxyMoney;
        case MoneyTypes.GalaxyCallMoney:
          return Global.Data.roleData.GalaxyCallMoney;
        case MoneyTypes.ElementGuardMoney:
          return Global.Data.roleData.ElementGuardMoney;
      }
      switch (MoneyType)
      {
        case MoneyTypes.TongQian:
          return Global.Data.roleData.Money1;
        case MoneyTypes.YuanBao:
          return Global.Data.roleData.UserMoney;
        case MoneyTypes.BindYuanBao:
          return Global.Data.roleData.Gold;
        case MoneyTypes.ZhanGong:
          return Global.Data.roleData.BangGong;
        default:
          return Global.Data.roleData.Gold;
      }
    }

    /// <summary>
    /// Hides every child of m_NPCEffect, then shows one effect chosen by shop id. The warrior and
    /// HunJing shops instead switch on an effect under the refresh button, which the reset loop
    /// here does not touch.
    /// </summary>
    protected void SetNpcEffect(int ShangChengID)
    {
      for (int i = 0; i < m_NPCEffect.transform.childCount; i++)
      {
        m_NPCEffect.transform.GetChild(i).gameObject.SetActive(false);
      }
      switch (ShangChengID)
      {
        case (int)GameStore.StoreType.Store_SpriteStore:
          {
            m_NPCEffect.transform.FindChild("JinBiShangCheng_effect").gameObject.SetActive(true);
          }
          break;
        case (int)GameStore.StoreType.Store_BindZuanShiStore:
          {
            m_NPCEffect.transform.FindChild("ZuanShiShangCheng_effect").gameObject.SetActive(true);
          }
          break;
        case (int)GameStore.StoreType.Store_ZuanShiStore:
          {
            m_NPCEffect.transform.FindChild("ZuanShiShangCheng_effect").gameObject.SetActive(true);
          }
          break;
        case (int)GameStore.StoreType.Store_WarriorStore:
          {
            m_RefreshBtn.target.transform.FindChild("YongZheShangCheng_effect").gameObject.SetActive(true);
          }
          break;
        case (int)GameStore.StoreType.Store_ZhanMengStore:
          {
            m_NPCEffect.transform.FindChild("ZhanMengShangCheng_effect").gameObject.SetActive(true);
          }
          break;
        case (int)GameStore.StoreType.Store_HunJingStore:
          {
            m_RefreshBtn.target.transform.FindChild("HunJingShangCheng_effect").gameObject.SetActive(true);
          }
          break;
        default:
          {
            m_NPCEffect.transform.FindChild("JinBiShangCheng_effect").gameObject.SetActive(true);
          }
          break;
      }
    }

    /// <summary>
    /// Turns the day strings '1' to '6' into localized names; any other string gets the default
    /// name.
    /// </summary>
    public static string GetWeek(string x)
    {
      switch (x)
      {
        case "1":
          return Localization.Get("STR_YI1988");
        case "2":
          return Localization.Get("STR_ER1989");
        case "3":
          return Localization.Get("STR_SAN1990");
        case "4":
          return Localization.Get("STR_SI1991");
        case "5":
          return Localization.Get("STR_WU1992");
        case "6":
          return Localization.Get("STR_LIU1993");
        default:
          return Localization.Get("STR_RI1966");

      }
    }

    /// <summary>
    /// Plays the shop's NPC voice line; shops not listed stay silent. The QiYu shop reuses the
    /// ZuanShi shop's clip.
    /// </summary>
    public static void PlaySound(int x)
    {
      switch (x)
      {
        case (int)GameStore.StoreType.Store_BindZuanShiStore:
          RalroTiaManager.Instance.PlayNPCTalkSound("014_001_1", string.Empty);
          break;
        case (int)GameStore.StoreType.Store_ZuanShiStore:
          RalroTiaManager.Instance.PlayNPCTalkSound("014_001_2", string.Empty);
          break;
        case (int)GameStore.StoreType.Store_SpriteStore:
          RalroTiaManager.Instance.PlayNPCTalkSound("014_002_1", string.Empty);
          break;
        case (int)GameStore.StoreType.Store_ZhanMengStore:
          RalroTiaManager.Instance.PlayNPCTalkSound("014_003_1", string.Empty);
          break;
        case (int)GameStore.StoreType.Store_WarriorStore:
          RalroTiaManager.Instance.PlayNPCTalkSound("014_004_1", string.Empty);
          break;
        case (int)GameStore.StoreType.Store_HunJingStore:
          RalroTiaManager.Instance.PlayNPCTalkSound("014_005_1", string.Empty);
          break;
        case (int)GameStore.StoreType.Store_QiYuStore:
          RalroTiaManager.Instance.PlayNPCTalkSound("014_001_2", string.Empty);
          break;
        default:
          break;
      }
    }
    /// <summary>
    /// 开关VIP自动使用
    /// </summary>
    /// <param name="go"></param>
    private void VipZiDong_Click(GameObject go)
    {
      // Turning the toggle on needs VIPZiDongMaiYao to give at least two levels. The first gates
      // the life flag, the second the magic flag, and the lower of the two is the minimum for
      // either. Example: levels 3,5 with VIP 4 turns on life only. Below the minimum, the toggle
      // snaps off and the top-up window opens.
      if (m_VipZiDong.value)//开启VIP自动吃药功能
      {
        int[] VipLVS = ConfigSystemParam.GetSystemParamIntArrayByName("VIPZiDongMaiYao", ',');//VIP达到多少级可进行自动购买与自动使用
        int minLV = 0;
        if (VipLVS.Length > 1)
        {
          minLV = VipLVS[0];//VIP最低等级
          if (VipLVS[1] < minLV)
          {
            minLV = VipLVS[1];
          }
        }
        if (VipLVS.Length > 1 && Global.Data.roleData.VIPLevel >= minLV)
        {
          if (Global.Data.roleData.VIPLevel >= VipLVS[0])
          {
            CopyAutoFightData.LifeLessThanXDoByVIP = m_VipZiDong.value;//生命值低于X时自动使用：VIP开启自动使用
          }
          else
          {
            CopyAutoFightData.LifeLessThanXDoByVIP = false;//生命值低于X时自动使用：VIP关闭自动使用
          }
          if (Global.Data.roleData.VIPLevel >= VipLVS[1])
          {
            CopyAutoFightData.MagicLessThanXDoByVIP = m_VipZiDong.value;//魔法值低于X时自动使用：VIP开启自动使用
          }
          else
          {
            CopyAutoFightData.MagicLessThanXDoByVIP = false;//魔法值低于X时自动使用：VIP关闭自动使用
          }
        }
        else
        {
          m_VipZiDong.value = false;
          CopyAutoFightData.LifeLessThanXDoByVIP = m_VipZiDong.value;//生命值低于X时自动使用：VIP关闭自动使用
          CopyAutoFightData.MagicLessThanXDoByVIP = m_VipZiDong.value;//魔法值低于X时自动使用：VIP关闭自动使用
          TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ChongZhi, true, true);
        }
      }
      else
      {
        CopyAutoFightData.LifeLessThanXDoByVIP = m_VipZiDong.value;//生命值低于X时自动使用：VIP关闭自动使用
        CopyAutoFightData.MagicLessThanXDoByVIP = m_VipZiDong.value;//魔法值低于X时自动使用：VIP关闭自动使用
      }
      // Settings are saved on every click, whether the toggle is turned on or off.
      SaveSettings();
    }

    public void SaveSettings()
    {
      // CopyAutoFightData exists only after the VIP gift shop panel was built; without it, this
      // method logs an error and saves nothing.
      if (CopyAutoFightData == null)
      {
        Global.GameDebugError(Localization.Get("STR_WEILIAOJIEJUETEJIA6078"));
        return;
      }
      if (Global.Data.AutoFightData.FightRadius > CopyAutoFightData.FightRadius && Global.IsAutoFighting())
      {
        Global.Data.AutoFightData.FightPoint = new Point(Global.Data.GameScene.Leader.Coordinate.X, Global.Data.GameScene.Leader.Coordinate.Y);
      }
      // The copy object itself becomes the global settings, so later edits to CopyAutoFightData
      // change the live settings directly.
      Global.Data.AutoFightData = CopyAutoFightData;
      Global.GameDebugError("为了解决JIRA 特加日志跟踪  http://203.0.113.46:8080/browse/MUII-3137  SystemSettingUIlogic Global.Data.AutoFightData = CopyAutoFightData;  内部变量CopyAutoFightData赋值给全局变量");
      Global.SaveAutoFightSettings();
      Global.SaveSystemSettings();

      // Sends the life and magic thresholds from the new settings to the server.
      Network.GameInstance.Game.SpriteModAutoDrink(CopyAutoFightData.LifeLessThanX, CopyAutoFightData.MagicLessThanX);
    }
  }
}
