/*
 * Drives a recovery screen: a grid of slots on the left holds goods queued for recycling, and a
 * separate guard box window holds the rest. On load it opens or fetches the box window, binds
 * widgets and fills the grid with a coroutine that builds cells over several frames. Goods enter
 * the queue through AddGoodsData and leave it when their cell is clicked (ShowTips). Each move
 * updates a running currency total and a count of orange-or-better goods. The recycle button sends
 * the queued ids to the server, and SuccessRespond empties the slots whose ids come back. A
 * position in recoveryList is used as the index into itemListAll, and 0 marks an empty slot.
 */
using Server.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using UnityEngine;

public class YSRecoveryUILogic : SelroRel
{
    /////////////////////////////////////// Base窗体 ///////////////////////////////////////
    protected const string n_LeftBagItem = "LeftBagItem";
    protected const string n_QuanBuHuiShouBtn = "QuanBuHuiShouBtn";
    protected const string n_RedPoint = "RedPoint";
    protected const string n_SellMoney = "SellMoney";
    protected const string n_PropertyAdd = "PropertyAdd";
    protected const string n_RongLianLabel = "RongLianLabel";
    protected const string n_PropertyAddStatic = "PropertyAddStatic";
    protected const string n_CostValue = "CostValue";
    protected const string n_TiShiLb = "TiShiLb";
    protected const string n_LeftBagGrid = "LeftBagGrid";
    protected const string n_LeftContentPanel = "LeftContentPanel"; 

    protected GameObject m_LeftBagItem;
    protected TMButton m_QuanBuHuiShouBtn;
    protected UISprite m_RedPoint;
    protected UISprite m_SellMoney;
    protected UILabel m_PropertyAdd;
    protected UILabel m_RongLianLabel;
    protected UILabel m_PropertyAddStatic;
    protected UILabel m_CostValue;
    protected UILabel m_TiShiLb;
    protected UIGrid m_LeftBagGrid;
    protected UIScrollView m_LeftContentPanel;

    /// <summary>
    /// Added to in AddGoodsData and subtracted in ShowTips and SuccessRespond; the result is
    /// written to m_CostValue after each change.
    /// </summary>
    int canhunBiCount = 0; // 附加的魂晶币数量
    /// <summary>
    /// A count rather than a flag: it goes up once per queued good of orange quality or above. Any
    /// positive value makes the recycle button ask for confirmation.
    /// </summary>
    int goodsQualityOrange = 0; // 是否包含优越装备 
    private List<GoodsData> gdList;
    private YSGuardData dataView;
    private YSGuardBoxUILogic boxUILogic;

    #region 事件

    public YSRecoveryUILogic()
    {
    }

    #region 全部回收按钮
    /// <summary>
    /// Does nothing when the queue is missing or empty. With orange goods queued, the request is
    /// sent only from the message box callback.
    /// </summary>
    void OnQuanBuHuiShouBtnClick(GameObject go)
    {
        if (dataView != null && dataView.ysGuardBoxData != null && dataView.ysGuardBoxData.recoveryList != null
            && dataView.ysGuardBoxData.recoveryList.Count > 0)
        { 
            if (goodsQualityOrange > 0)
            {
                TMUITool.MessageBox(Localization.Get("STR_GUARD_RECOVER_SPECIAL"), (g) => {
                    SendHuiShouRequest();
                }); 
            }
            else
            {
                SendHuiShouRequest();
            } 
        } 
    }

    /// <summary>
    /// Zero entries are emptied slots and are skipped, so recoveryList [12, 0, 7] sends [12, 7]. If
    /// every slot is zero, no request goes out.
    /// </summary>
    private void SendHuiShouRequest()
    {
        List<long> idList = new List<long>();
        for (int i = 0; i < dataView.ysGuardBoxData.recoveryList.Count; i++)
        {
            long id = dataView.ysGuardBoxData.recoveryList[i];
            if (id != 0)
            {
                idList.Add(id);
            } 
        }

        if (idList.Count > 0)
        {
            GameInstance.Game.CMD_ELEMENT_STONE_RECYCLE(idList);
        }
    }
    #endregion

    #endregion

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_YSRECOVERY;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// The grid coroutine is stopped first so it does not keep building cells after dataView is
    /// disposed below. The paired box window is closed along with this one.
    /// </summary>
    public override void Close()
    {
        if(leftItr != null)
        {
            MainGame._current.StopCoroutine(leftItr);
        }

        if(boxUILogic != null)
        {
            boxUILogic.Close();
            boxUILogic = null;
        }
         
        if (dataView != null)
        {
            dataView.Dispose();
            dataView = null;
        }

        if(itemListAll != null)
        {
            itemListAll.Clear();
            itemListAll = null;
        }
        base.Close();
    }

    /// <summary>
    /// Reopening an open window closes it first, which disposes dataView and itemListAll, so both
    /// are recreated here before the prefab loads. Widgets are bound later, in OnUILoadFinish.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;

        if (isOpen())
        {
            Close();
        }

        if(dataView == null)
        {
            dataView = new YSGuardData();
        }
        if(itemListAll == null)
        {
            itemListAll = new ListView<GameObject>();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_YSRECOVERY_PATH);
        OpenForm();
    }

    #region 数据刷新

    /// <summary>
    /// The box window is opened only when no reference is held. It is then fetched by type, which
    /// relies on OpenUI having registered the instance.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        if(boxUILogic == null)
        {
            GameUIFrameLogic.GetInstance().OpenUI((int)E_UIWindows_Type.E_UIWindows_YSGUARDBOX, true, false, true, true);
        }
        boxUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSGUARDBOX) as YSGuardBoxUILogic;
        boxUILogic.ShowBtnRecovery();

        m_LeftBagItem = GetGameObject(n_LeftBagItem);
        m_QuanBuHuiShouBtn = GetTMButton(n_QuanBuHuiShouBtn);
        m_RedPoint = GetSprite(n_RedPoint);
        m_SellMoney = GetSprite(n_SellMoney);
        m_PropertyAdd = GetLabel(n_PropertyAdd);
        m_RongLianLabel = GetLabel(n_RongLianLabel);
        m_PropertyAddStatic = GetLabel(n_PropertyAddStatic);
        m_CostValue = GetLabel(n_CostValue);
        m_TiShiLb = GetLabel(n_TiShiLb);
        m_LeftBagGrid = GetGrid(n_LeftBagGrid);
        m_LeftContentPanel = GetUIScrollView(n_LeftContentPanel);

        m_QuanBuHuiShouBtn.MouseLeftButtonUp = OnQuanBuHuiShouBtnClick;

        m_CostValue.text = "0";

        m_TiShiLb.text = Localization.Get("STR_GUARD_RECOVERY_DESC");

        RefreshLeftBagGrid();
    }

    IEnumerator leftItr = null;// 迭代器 左侧列表格子
    /// <summary>
    /// Any previous run is stopped so two coroutines never fill the same grid at once.
    /// </summary>
    public void RefreshLeftBagGrid()
    { 
        if(leftItr != null)
        {
            MainGame._current.StopCoroutine(leftItr);
        }

        leftItr = ShowLeftBagGridItem();
        MainGame._current.StartCoroutine(leftItr);
    }

    ListView<GameObject> itemListAll = new ListView<GameObject>();

    /// <summary>
    /// Builds a grid of GetBagGridMax cells, or more if more goods are queued. Existing children
    /// are reused, and only newly created cells are added to itemListAll. Cells past the last good
    /// are initialised as empty.
    /// </summary>
    IEnumerator ShowLeftBagGridItem()
    { 
        if (dataView == null || dataView.ysGuardBoxData == null)
        {
            yield break;
        }

        gdList = dataView.ysGuardBoxData.GetRecoveryData();  
        int count = dataView.ysGuardBoxData.GetBagGridMax();

        int childCount = m_LeftBagGrid.transform.childCount;
        int maxCount = gdList.Count <= count ? count : gdList.Count;
        for (int i = 0; i < maxCount; i++)
        {
            GoodsData _goodsData = null;
            if (i < gdList.Count)
            {
                _goodsData = gdList[i];
            }
            GameObject item = null;
            if (i < childCount)
            {
                Transform transformChild = m_LeftBagGrid.transform.GetChild(i);
                if (transformChild == null)
                    continue;
                item = transformChild.gameObject;
            }
            else
            {
                item = NGUITools.AddChild(m_LeftBagGrid.gameObject, m_LeftBagItem);
                itemListAll.Add(item);
            }
            if (item != null)
            {
                InitLeftBagItem(item, _goodsData);
                // Row-major placement. With RECOVERY_GRID_EVERYLINE = 5, i = 7 gives column 2 and
                // row 1, which is (2 * cellWidth, -cellHeight).
                item.transform.localPosition = new Vector3(m_LeftBagGrid.cellWidth * (i % dataView.RECOVERY_GRID_EVERYLINE),
                        -m_LeftBagGrid.cellHeight * (i / dataView.RECOVERY_GRID_EVERYLINE), 0);
            }

            // Yields after cells 1, 11, 21 and so on, which spreads cell creation across frames.
            if (i % 10 == 1)
            {
                yield return null;
            }
        }

        // The grid is repositioned and the scroll view reset only after every cell exists.
        if (m_LeftContentPanel != null)
        {
            m_LeftBagGrid.repositionNow = true;
            m_LeftContentPanel.ResetPosition();
        } 
    }

    /// <summary>
    /// A null gd releases any existing icon and shows the empty background. A non-null gd reuses
    /// the cell's icon or takes a new one and parents it. The icon's data is replaced only when the
    /// id differs.
    /// </summary>
    public void InitLeftBagItem(GameObject obj, GoodsData gd)
    {
        UISprite bg = GetSprite("Background", obj);
        var iconParent = GetGameObject("GoodsIconPoint", obj);
        GoodsIcon iconItem = null;

        if (iconParent.transform.childCount > 0)
        {
            Transform trans = iconParent.transform.transform.GetChild(0);
            if (trans != null)
                iconItem = trans.GetComponent<GoodsIcon>();
            if (gd == null)
            {
                this.ReleaseGoodIcons(iconItem);
            }
        }
        else if (gd != null)
        {
            iconItem = GetGoodsIcon(null);
            iconItem.SetPartent(iconParent.transform);
        }

        if (gd != null && iconItem != null)
        {
            ShowHideTool.SetObjEnable(bg.gameObject, false);
            if (iconItem.goodsData == null || (iconItem.goodsData != null && iconItem.goodsData.Id != gd.Id))
            {
                iconItem.goodsData = gd;
            }
            // UIDragScrollView lets a drag that starts on the icon scroll the panel. A click
            // returns the good through ShowTips.
            NGUITools.AddMissingComponent<UIDragScrollView>(iconItem.gameObject);
            iconItem.LongPressDefaultIsRunClickAction = false;
            iconItem.OnMouseButtonUp = ShowTips;
        }
        else
        {
            ShowHideTool.SetObjEnable(bg.gameObject, true);
        }
    }

    /// <summary>
    /// Clicking a queued icon sends the good back to the box window. The slot is set to 0 instead
    /// of being removed, so later positions still match their cells in itemListAll. A good not
    /// found in the queue is ignored.
    /// </summary>
    private void ShowTips(GameObject obj)
    {
        GoodsData gd = obj.GetComponent<GoodsIcon>().goodsData;

        long goodId = gd.Id; 
        int result = dataView.ysGuardBoxData.recoveryList.IndexOf(goodId);
        if (result != -1)
        {
            dataView.ysGuardBoxData.recoveryList[result] = 0;
            InitLeftBagItem(itemListAll[result], null);
            boxUILogic.AddGood(gd);
            gdList.Remove(gd);
            boxUILogic.dataView.recoveryList.Remove(gd.Id);

            // Reverses what AddGoodsData added: the currency is subtracted and the orange count is
            // decremented.
            int gold = GetRecoverCurrencyByGoodsData(gd); 
            canhunBiCount -= gold;
            m_CostValue.text = canhunBiCount.ToString();

            var good = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
            if (good.GoodsQuality >= (int)PackConstant.GoodsQuality.Orange)
            {
                goodsQualityOrange--;
            }  
        }
    } 
     
    /// <summary>
    /// Removes the good from the box data and puts it in the first empty slot. recoveryList [5, 0,
    /// 9] gives index 1, so slot 1 is overwritten. [5, 9] gives index 2, which equals Count, so the
    /// id is appended.
    /// </summary>
    public void AddGoodsData(GoodsData goodsData)
    { 
        dataView.ysGuardBoxData.RemoveGood(goodsData);

        List<long> myList = dataView.ysGuardBoxData.recoveryList;
        int count = myList.Count;
        int index = 0;
        for (int i = 0; i < count; i++)
        {
            if (myList[i] == 0)
            {
                break;
            } 
            index = i + 1;
        }

        if (myList.Count == index)
        {
            dataView.ysGuardBoxData.recoveryList.Add(goodsData.Id);
        }
        else
        {
            dataView.ysGuardBoxData.recoveryList[index] = goodsData.Id;
        }


        // The good is shown in the cell at the same position as its slot.
        InitLeftBagItem(itemListAll[index], goodsData);

        var good = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        if(good.GoodsQuality >= (int)PackConstant.GoodsQuality.Orange)
        {
            goodsQualityOrange++;
        } 
        gdList.Add(goodsData);

        int gold = GetRecoverCurrencyByGoodsData(goodsData);
        canhunBiCount += gold;
        m_CostValue.text = canhunBiCount.ToString(); 
    }

    /// <summary>
    /// RecoverCurrency is comma separated, and the second field is the base amount.
    /// </summary>
    private int GetRecoverCurrencyByGoodsData(GoodsData goodsData)
    {
        GuardAndSoulStoneVO gs = GuardAndSoulStoneVO.GetDataByID(goodsData.GoodsID);

        int gold = int.Parse(gs.RecoverCurrency.Split(',')[1]);
        var good = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);

        // 如果是装备 则要加上 强化后回收的魂晶币
        if (good.Categoriy == (int)PackConstant.Categories.Armor ||
            good.Categoriy == (int)PackConstant.Categories.Ornaments)
        {
            int strengthLv = goodsData.Forge_level;
            // For Armor and Ornaments, SoulCurrencyExpend is added for each level from Forge_level
            // down to 2. Forge_level 3 adds levels 3 and 2, while level 1 or below adds nothing.
            if (strengthLv > 1)
            {
                for (int i = strengthLv; i > 1; i--)
                {
                    var databyId = SoulStoneLevelUpVO.GetSoulStoneLevelUp(good.GoodsQuality, i);
                    gold += databyId.SoulCurrencyExpend;
                }
            }
        }
        return gold;
    }

    /// <summary>
    /// Handles the server's list of recycled ids. Ids not in the queue are skipped. Each matched
    /// slot is zeroed and its cell emptied. The matching gdList entry then supplies the currency
    /// and quality to subtract.
    /// </summary>
    public void SuccessRespond(List<long> recyleGoodsList)
    {
        if (recyleGoodsList == null)
        {
            return;
        }
        for (int i = 0; i < recyleGoodsList.Count; i++)
        {
            long id = recyleGoodsList[i];
            var index = dataView.ysGuardBoxData.recoveryList.IndexOf(id);
            if(index != -1)
            {
                dataView.ysGuardBoxData.recoveryList[index] = 0;
                InitLeftBagItem(itemListAll[index], null);
                if(gdList != null)
                {
                    for(int j = 0; j < gdList.Count; j++)
                    {
                        GoodsData gd = gdList[j];
                        if (gd != null && gd.Id == id)
                        {
                            canhunBiCount -= GetRecoverCurrencyByGoodsData(gd);
                            // Checking for a positive count first stops the counter from going
                            // below zero.
                            if (goodsQualityOrange > 0)
                            {
                                var good = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
                                if (good.GoodsQuality >= (int)PackConstant.GoodsQuality.Orange)
                                {
                                    goodsQualityOrange--;
                                } 
                            }

                            gdList.Remove(gd);

                            break;
                        }
                    } 
                } 
            } 
        }
        // The label is updated once, after all returned ids are processed.
        m_CostValue.text = canhunBiCount.ToString();
    }

    #endregion
}
