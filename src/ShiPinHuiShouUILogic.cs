/*
 * Runs a recycle screen with five slots. The player fills the slots with goods in one of two ways:
 * an auto-select filtered by three quality toggles, or a separate list window. The recover button
 * then plays per-slot effects and sends the Ids of the slotted goods to
 * ShiPinManager.RequestHuiShou. Each slot is a ShiPinIconItem cloned from a template, and its
 * EQUIPED or NOTEQUIP state is the screen's only record of what is chosen. OnUILoadFinish must run
 * before any handler, because it binds the controls, builds the slots and effect list, and loads
 * the toggles. isRecoving is set when the effect coroutine starts and cleared by OnHuiShouOver,
 * which also empties the slots on success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using UnityEngine;
using Server.Data;
using AldaRix.GameFramework;
using Mellalia.Contract.Data;

public class ShiPinHuiShouUILogic : SelroRel
{
    #region 控件

    /// <summary>
    /// Lookup keys for the GetTMButton, GetToggle, GetGameObject and GetGrid calls in
    /// OnUILoadFinish; each must match an object name in the UI loaded from UI_SHIPIN_HUISHOU_PATH.
    /// </summary>
    protected const string n_AutoSelectBtn = "AutoSelectBtn";
    protected const string n_RecoverBtn = "RecoverBtn";
    protected const string n_PetShopBtn = "PetShopBtn";
    protected const string n_SettingBtn = "SettingBtn";
    protected const string n_CloseBtn = "CloseBtn";
    protected const string n_ConfirmBtnSet = "ConfirmBtnSet";
    protected const string n_toggleBlue = "toggleBlue";
    protected const string n_toggleZi = "toggleZi";
    protected const string n_toggleCheng = "toggleCheng";
    /// <summary>
    /// Parents for the five slots; OnUILoadFinish adds them in Item1 to Item5 order, so slot Index
    /// 1..5 follows that order, not the order declared here.
    /// </summary>
    protected const string n_Item2 = "Item2";
    protected const string n_Item1 = "Item1";
    protected const string n_Item3 = "Item3";
    protected const string n_Item5 = "Item5";
    protected const string n_Item4 = "Item4";
    protected const string n_Effect1 = "Effect1";
    /// <summary>
    /// Per-slot effect objects; they go into m_EffectList in ItemEffect1 to ItemEffect5 order,
    /// matching the slot order.
    /// </summary>
    protected const string n_ItemEffect4 = "ItemEffect4";
    protected const string n_ItemEffect5 = "ItemEffect5";
    protected const string n_ItemEffect3 = "ItemEffect3";
    protected const string n_ItemEffect1 = "ItemEffect1";
    protected const string n_ItemEffect2 = "ItemEffect2";
    protected const string n_SettingPanel = "SettingPanel";
    /// <summary>
    /// Template that AddIconItem clones once under each Item parent.
    /// </summary>
    protected const string n_ShiPinIconItem = "ShiPinIconItem";

    /// <summary>
    /// Grids filled by RefreshGetItem: the first config part goes to RecoverNeedPoint, the second
    /// to RecoverRandomPoint.
    /// </summary>
    protected const string n_RecoverRandomPoint = "RecoverRandomPoint";
    protected const string n_RecoverNeedPoint = "RecoverNeedPoint";

    protected TMButton m_AutoSelectBtn;
    protected TMButton m_RecoverBtn;
    protected TMButton m_PetShopBtn;
    protected TMButton m_SettingBtn;
    protected TMButton m_CloseBtn;
    protected TMButton m_ConfirmBtnSet;
    protected UIToggle m_toggleBlue;
    protected UIToggle m_toggleZi;
    protected UIToggle m_toggleCheng;
    protected GameObject m_Item2;
    protected GameObject m_Item1;
    protected GameObject m_Item3;
    protected GameObject m_Item5;
    protected GameObject m_Item4;
    protected GameObject m_Effect1;
    protected GameObject m_ItemEffect4;
    protected GameObject m_ItemEffect5;
    protected GameObject m_ItemEffect3;
    protected GameObject m_ItemEffect1;
    protected GameObject m_ItemEffect2;
    protected GameObject m_SettingPanel;
    protected GameObject m_ShiPinIconItem;

    protected UIGrid m_RecoverRandomPoint;
    protected UIGrid m_RecoverNeedPoint;
    #endregion

    /// <summary>
    /// The five slots in Item1..Item5 order; each slot's Index equals its position plus one.
    /// </summary>
    private ListView<ShiPinIconItem> m_ShiPinIconList = new ListView<ShiPinIconItem>();

    /// <summary>
    /// Kept parallel to m_ShiPinIconList by position; PlayRecoveryEffect and OnHuiShouOver index
    /// 0..4 into both lists, so each must hold five entries.
    /// </summary>
    private ListView<GameObject> m_EffectList = new ListView<GameObject>();

    /// <summary>
    /// Last sort type reported by the list window; it is reapplied the next time the window opens,
    /// and holds the enum default until the first change.
    /// </summary>
    private ShiPinListUILogic.ShiPinSortType m_CacheSortType;

    /// <summary>
    /// True from the start of PlayRecoveryEffect until OnHuiShouOver; while set, OnRecoverBtnClick
    /// does nothing.
    /// </summary>
    public bool isRecoving;
    void  OnAutoSelectBtnClick(GameObject go)
    {
        // All five slots are occupied, so nothing can be added.
        if(GetContainerGoodsNum() == 5)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_DANGQIANWUKEFANGRU6242"),0);
            return;
        }

        ListView<GoodsData> finalSelect = new ListView<GoodsData>();

        ListView<GoodsData> allShiPins = ShiPinManager.GetAllShiPin();
        for (int i = 0; i < allShiPins.Count;i++)
        {
           GoodVO gvo = ConfigVO<GoodVO>.Instance.GetData(allShiPins[i].GoodsID);
           // m_toggleBlue takes quality 2 and below, m_toggleZi exactly 3, and m_toggleCheng
           // exactly 4; goods of any higher quality are never auto-selected.
           if ((m_toggleBlue.value && gvo.GoodsQuality <= 2) || (m_toggleZi.value && gvo.GoodsQuality == 3) || (m_toggleCheng.value && gvo.GoodsQuality == 4))
           {
               // Skip goods that are already in a slot, so they are not placed twice.
               if (!IsInContainer(allShiPins[i]))
               {
                   finalSelect.Add(allShiPins[i]);
               }
           }
        }

        if (finalSelect.Count == 0)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_WUFUHESHAIXUANTIAO466"), 0);
            return;
        }

        // Orders goods by Binding descending first, then by CalcuatePetZhanLi ascending, then by
        // GoodsID ascending. If either config entry is missing, the pair counts as equal.
        // AddContainerData fills free slots from the head of this list and drops the rest. For
        // example, with 2 free slots and 4 matches, only the first two after sorting are placed.
        finalSelect.Sort((x,y)=>
        {
            GoodVO gva = ConfigVO<GoodVO>.Instance.GetData(x.GoodsID);
            GoodVO gvb = ConfigVO<GoodVO>.Instance.GetData(y.GoodsID);
            if (x.Binding == y.Binding)
            {
                if (gva != null && gvb != null)
                {
                    int zhanliA = PetDataController.CalcuatePetZhanLi(x);
                    int zhanliB = PetDataController.CalcuatePetZhanLi(y);
                    if (zhanliA == zhanliB)
                    {
                        return x.GoodsID.CompareTo(y.GoodsID);
                    }
                    return zhanliA.CompareTo(zhanliB);
                }

                return 0;
            }
            return y.Binding.CompareTo(x.Binding);
        });

        AddContainerData(finalSelect);
    }

    void OnRecoverBtnClick(GameObject go)
    {
        // Nothing is in the slots, so there is nothing to recover.
        if(GetContainerGoodsNum() <= 0)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_MEIYOUFANGRUSHIPIN467"), 0);
            return;
        }
        //检测是否有橙色
        bool tag = false;
        // Looks for any occupied slot holding quality 4 goods; finding one routes the recovery
        // through a confirmation box.
        for(int i = 0;i < m_ShiPinIconList.Count;i++)
        {
            if(m_ShiPinIconList[i].shiPinIconData.state == ShiPinIconItem.ShiPinIconState.EQUIPED)
            {
                GoodVO gvo = ConfigVO<GoodVO>.Instance.GetData(m_ShiPinIconList[i].goodsData.GoodsID);
                if(gvo != null && gvo.GoodsQuality==4)
                {
                    tag = true;            
                }
            }
        }
        // A request is already in flight; the check sits after the scan but before any sound or
        // effect starts.
        if(isRecoving) return;

        // Without the panel, nothing starts. Close stops coroutines on aTmUIPanel, which cancels a
        // pending PlayRecoveryEffect.
        if(aTmUIPanel != null)
        {
            if(tag)
            {
                 // With quality 4 goods present, the sound and effect start only from the
                 // MessageBox callback, not right away.
                 TMUITool.MessageBox(Localization.Get("STR_DANGQIANXUANZHONGCHENGSE468"), (GameObject e)=>
                {
                    RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Treasure_SingleTakeback");
                    StartCoroutine(PlayRecoveryEffect(), "ShiPinHuiShouUI.PlayRecoveryEffect", false);
                    return;
                });
            }
            else
            {
                RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Treasure_SingleTakeback");
                StartCoroutine(PlayRecoveryEffect(), "ShiPinHuiShouUI.PlayRecoveryEffect", false);
            }
        }
    }

    void OnPetShopBtnClick(GameObject go)
    {
    }

    /// <summary>
    /// Reloads the saved toggles on open, so changes left by closing with CloseBtn (which does not
    /// save) are thrown away.
    /// </summary>
    void OnSettingBtnClick(GameObject go)
    {
        m_SettingPanel.SetActive(true);
        LoadSetting();
    }

    void OnCloseBtnClick(GameObject go)
    {
        m_SettingPanel.SetActive(false);
    }

    /// <summary>
    /// Stores the toggles as a bit mask before hiding the panel.
    /// </summary>
    void OnConfirmBtnSetClick(GameObject go)
    {
        SaveSetting();
        m_SettingPanel.SetActive(false);
    }
    #region 界面操作及重写


    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ShiPin_HuiShou;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// Reopening closes first, which stops running coroutines, then loads the UI from its path and
    /// opens the form.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;

        if (isOpen())
        {
            Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_SHIPIN_HUISHOU_PATH);

        OpenForm();
    }

    /// <summary>
    /// Stopping coroutines here cancels a recovery still inside its 0.7 second wait, so no request
    /// goes out after the window closes.
    /// </summary>
    public override void Close()
    {
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }

        base.Close();
    }

    /// <summary>
    /// A failed initialization closes the window at once.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (bSuccess == false)
        {
            Close();
            return;
        }
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Binds every control by name; the handler wiring and slot creation below depend on these
        // being found.
        m_AutoSelectBtn = GetTMButton(n_AutoSelectBtn);
        m_RecoverBtn = GetTMButton(n_RecoverBtn);
        m_PetShopBtn = GetTMButton(n_PetShopBtn);
        m_SettingBtn = GetTMButton(n_SettingBtn);
        m_CloseBtn = GetTMButton(n_CloseBtn);
        m_ConfirmBtnSet = GetTMButton(n_ConfirmBtnSet);
        m_toggleBlue = GetToggle(n_toggleBlue);
        m_toggleZi = GetToggle(n_toggleZi);
        m_toggleCheng = GetToggle(n_toggleCheng);
        m_Item2 = GetGameObject(n_Item2);
        m_Item1 = GetGameObject(n_Item1);
        m_Item3 = GetGameObject(n_Item3);
        m_Item5 = GetGameObject(n_Item5);
        m_Item4 = GetGameObject(n_Item4);
        m_Effect1 = GetGameObject(n_Effect1);
        m_ItemEffect4 = GetGameObject(n_ItemEffect4);
        m_ItemEffect5 = GetGameObject(n_ItemEffect5);
        m_ItemEffect3 = GetGameObject(n_ItemEffect3);
        m_ItemEffect1 = GetGameObject(n_ItemEffect1);
        m_ItemEffect2 = GetGameObject(n_ItemEffect2);
        m_SettingPanel = GetGameObject(n_SettingPanel);
        m_ShiPinIconItem = GetGameObject(n_ShiPinIconItem);
        m_RecoverRandomPoint = GetGrid(n_RecoverRandomPoint);
        m_RecoverNeedPoint = GetGrid(n_RecoverNeedPoint);

        m_AutoSelectBtn.MouseLeftButtonUp = OnAutoSelectBtnClick;
        m_RecoverBtn.MouseLeftButtonUp = OnRecoverBtnClick;
        m_PetShopBtn.MouseLeftButtonUp = OnPetShopBtnClick;
        m_SettingBtn.MouseLeftButtonUp = OnSettingBtnClick;
        m_CloseBtn.MouseLeftButtonUp = OnCloseBtnClick;
        m_ConfirmBtnSet.MouseLeftButtonUp = OnConfirmBtnSetClick;

        // Creation order sets slot Index: Item1 gets 1 and Item5 gets 5.
        AddIconItem(m_Item1);
        AddIconItem(m_Item2);
        AddIconItem(m_Item3);
        AddIconItem(m_Item4);
        AddIconItem(m_Item5);

        m_EffectList.Add(m_ItemEffect1);
        m_EffectList.Add(m_ItemEffect2);
        m_EffectList.Add(m_ItemEffect3);
        m_EffectList.Add(m_ItemEffect4);
        m_EffectList.Add(m_ItemEffect5);
        // Applies the stored toggles now, so auto-select uses them without the settings panel ever
        // being opened.
        LoadSetting();

        RefreshGetItem();
        //网图
        if (AldaRix.GameEngine.Logic.Context.IsHaiwai)
        {
            // The path assumes bgParent sits under the settings panel's grandparent. Back, Back1
            // and Back3 each get a ShowNetImage only when found.
            Transform backtrans = m_SettingPanel.transform.parent.parent.transform.Find("bgParent").transform.Find("Back");
            ShowNetImage backNetimg;
            if (backtrans != null)
            {
                backNetimg = (backtrans).gameObject.AddComponent<ShowNetImage>();
                if (backNetimg != null)
                {
                    backNetimg.URL = "NetImages/GameRes/ResourcesImages/HuiShou_bg.png";
                    backNetimg.MakePixelPerfect = true;
                }
            }
            Transform backtrans1 = m_SettingPanel.transform.parent.parent.transform.Find("bgParent").transform.Find("Back1");
            ShowNetImage backNetimg1;
            if (backtrans1 != null)
            {
                backNetimg1 = (backtrans1).gameObject.AddComponent<ShowNetImage>();
                if (backNetimg1 != null)
                {
                    backNetimg1.URL = "NetImages/GameRes/ResourcesImages/HuiShou_bg.png";
                    backNetimg1.MakePixelPerfect = true;
                }
            }
            Transform backtrans3 = m_SettingPanel.transform.parent.parent.transform.Find("bgParent").transform.Find("Back3");
            if (backtrans3 != null)
            {
                ShowNetImage backNetimg3 = (backtrans3).gameObject.AddComponent<ShowNetImage>();
                if (backNetimg3 != null)
                {
                    backNetimg3.URL = "NetImages/GameRes/ResourcesImages/HuiShou_texiao.png";
                    backNetimg3.MakePixelPerfect = true;
                }
            }
        }
       }

    IEnumerator PlayRecoveryEffect()
    {
        isRecoving = true;
        // Shows the effect only for slots that hold goods.
        for(int i=0;i< 5;i++)
        {
            m_EffectList[i].SetActive(m_ShiPinIconList[i].goodsData != null);
        }

        // Gives the effect time to play before the request is sent.
        yield return new WaitForSeconds(0.7f);

        // Collects the database Ids of the goods in every occupied slot.
        List<long> dbIdList = new List<long>();
        for (int i = 0; i < m_ShiPinIconList.Count; i++)
        {
            if (m_ShiPinIconList[i].goodsData != null)
            {
                dbIdList.Add(m_ShiPinIconList[i].goodsData.Id);
            }
        }
        // isRecoving stays true after this until OnHuiShouOver is called.
        ShiPinManager.RequestHuiShou(Global.Data.RoleID, dbIdList, ShiPinManager.HuiShouType.BeiBao);
        yield break;
    }

    void AddIconItem(GameObject parent)
    {
        // Clones the template under the parent and starts it empty. The Index is taken before the
        // Add, so the first slot gets 1.
        GameObject item = NGUITools.AddChild(parent, m_ShiPinIconItem);
        ShiPinIconItem iShiPinIconItem = item.GetComponent<ShiPinIconItem>();
        ResetShiPinIconItem(iShiPinIconItem);
        iShiPinIconItem.Index = m_ShiPinIconList.Count + 1;
        m_ShiPinIconList.Add(iShiPinIconItem);
    }

    /// <summary>
    /// Opens the list window with every good not already in a slot. The capacity passed is 5 minus
    /// the occupied slots, so with 2 occupied the window allows 3. The callbacks are reassigned on
    /// every open and replace the previous ones.
    /// </summary>
    void OpenShiPinListPanel(ShiPinListUILogic.ShiPinSortType sortType)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShiPin_List, true, false, true, true);


        List<long> filterIdList = new List<long>();
        if (m_ShiPinIconList != null)
        {
            for (int i = 0; i < m_ShiPinIconList.Count;i++)
            {
                ShiPinIconItem item = m_ShiPinIconList[i];
                if (item != null && item.goodsData != null)
                {
                    filterIdList.Add(item.goodsData.Id);
                }
            }
        }
        ListView<GoodsData> shiPinGoodDataList = ShiPinManager.GetAllShiPin(filterIdList);

        ShiPinListUILogic shiPinListLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ShiPin_List) as ShiPinListUILogic;
        if (shiPinListLogic != null && shiPinListLogic.isOpen())
        {
            shiPinListLogic.InitData(shiPinGoodDataList, (5 - GetContainerGoodsNum()), true,125);
            shiPinListLogic.onSortTypeChange = (ShiPinListUILogic.ShiPinSortType CurSortType) =>
            {
                // Remembers the window's sort choice for the next open.
                m_CacheSortType = CurSortType;
            };
            shiPinListLogic.onItemSelectChange = null;
            // Copies the chosen dictionary values in enumeration order, then places them into free
            // slots.
            shiPinListLogic.OnOkBtnClick = delegate(DictionaryView<long, GoodsData> selectDataDic)
            {
                if (selectDataDic == null) return;

                ListView<GoodsData> goodsDataList = new ListView<GoodsData>();
                DictionaryView<long, GoodsData>.Enumerator iterator = selectDataDic.GetEnumerator();
                while (iterator.MoveNext())
                {
                    goodsDataList.Add((iterator.Current.Value));
                }

                AddContainerData(goodsDataList);
            };
            shiPinListLogic.SetSortType(m_CacheSortType);
        }
    }

    /// <summary>
    /// Walks the slots in order and skips occupied ones. Each free slot takes the head of
    /// goodsDataList, which is then removed, and the walk stops once the list is empty. The
    /// caller's list is consumed. For example, with slots [full, empty, full, empty, empty] and two
    /// goods, the goods land in slots 2 and 4.
    /// </summary>
    void AddContainerData(ListView<GoodsData> goodsDataList)
    {
        for (int i = 0; i < m_ShiPinIconList.Count; i++)
        {
            ShiPinIconItem.ShiPinIconData iconData = new ShiPinIconItem.ShiPinIconData();
            if (m_ShiPinIconList[i].shiPinIconData.state == ShiPinIconItem.ShiPinIconState.EQUIPED)
            {
                continue;
            }
            if (goodsDataList.Count <= 0)
            {
                break;
            }
            iconData.state = ShiPinIconItem.ShiPinIconState.EQUIPED;
            iconData.goodData = goodsDataList[0];
            // Clicking a filled slot shows the tooltip for its goods.
            iconData.OnIconItemClick = delegate(GameObject e)
            {
                ShiPinIconItem temp = e.GetComponent<ShiPinIconItem>();
                TMTools.ShowTip(temp.icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, temp.goodsData, true, null, true, true);
            };
            // Finds the slot from the clicked button's parents and empties it by its Index.
            iconData.OnRemoveBtnClick = delegate(GameObject e)
            {
                ShiPinIconItem temp = NGUITools.FindInParents<ShiPinIconItem>(e);
                RemoveContainerDataByIdx(temp.Index);
            };
            
                m_ShiPinIconList[i].SetData(iconData);
            

            
            
            goodsDataList.RemoveAt(0);
        }
    }

    void ClearContainerData()
    {
        for (int i = 0; i < m_ShiPinIconList.Count; i++)
        {
            ResetShiPinIconItem(m_ShiPinIconList[i]);
        }
    }

    /// <summary>
    /// Empties the first slot whose Index (1..5) matches.
    /// </summary>
    void RemoveContainerDataByIdx(int index)
    {
        for (int i = 0; i < m_ShiPinIconList.Count; i++)
        {
            if (m_ShiPinIconList[i].Index == index)
            {
                ResetShiPinIconItem(m_ShiPinIconList[i]);
                break;
            }
        }
    }

    /// <summary>
    /// Resets a slot to NOTEQUIP with no goods and no remove callback. Clicking the empty slot
    /// opens the list window with the cached sort type, and SetData releases any pooled icon.
    /// </summary>
    void ResetShiPinIconItem(ShiPinIconItem item)
    {
        if (item != null)
        {
            item.SetData(new ShiPinIconItem.ShiPinIconData()
            {
                state = ShiPinIconItem.ShiPinIconState.NOTEQUIP,
                goodData = null,
                OnIconItemClick = delegate(GameObject e)
                {
                    OpenShiPinListPanel(m_CacheSortType);
                }
            });
        }
    }

    /// <summary>
    /// Empties the first slot holding goods with this database Id; if none match, nothing changes.
    /// </summary>
    void RemoveContainerData(long goodid)
    {
        for (int i = 0; i < m_ShiPinIconList.Count; i++)
        {
            if (m_ShiPinIconList[i].goodsData != null && m_ShiPinIconList[i].goodsData.Id == goodid)
            {
                ResetShiPinIconItem(m_ShiPinIconList[i]);
                break;
            }
        }
    }
    /// <summary>
    /// Compares database Ids against occupied slots only, since empty slots carry null goods.
    /// </summary>
    bool IsInContainer(GoodsData gd)
    {
        for (int i = 0; i < m_ShiPinIconList.Count; i++)
        {
            ShiPinIconItem.ShiPinIconData data = m_ShiPinIconList[i].shiPinIconData;
            if (data.state == ShiPinIconItem.ShiPinIconState.EQUIPED)
            {
                if (m_ShiPinIconList[i].shiPinIconData.goodData.Id == gd.Id)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Counts occupied slots and skips null entries; the result ranges from 0 to 5.
    /// </summary>
    int GetContainerGoodsNum()
    {
        int equippedCount = 0;
        for (int i = 0; i < m_ShiPinIconList.Count; i++)
        {
            if (m_ShiPinIconList[i] != null)
            {
                if (m_ShiPinIconList[i].shiPinIconData.state == ShiPinIconItem.ShiPinIconState.EQUIPED)
                {
                    equippedCount++;
                }
            }
        }
        return equippedCount;
    }
    //刷新奖池
    void RefreshGetItem()
    {
        //读配置表
        string str = ConfigSystemParam.GetSystemParamByName("ShiPinRecycle", true);
        // No configured string means no icons are shown in either grid.
        if (string.IsNullOrEmpty(str))
            return;

        // Expects exactly two '|' parts of comma-separated goods Ids. For "A,B|C", A and B go to
        // RecoverNeedPoint and C to RecoverRandomPoint. Any other part count shows nothing.
        string[] strs = str.Split('|');
        if (strs != null && strs.Length == 2)
        {
            SpawnItem(strs[0], m_RecoverNeedPoint);
            SpawnItem(strs[1], m_RecoverRandomPoint);
        }
    }
    void SpawnItem(string str,UIGrid tmp)
    {
        if (string.IsNullOrEmpty(str))
            return;

        string[] strs = str.Split(',');
        if (strs != null && strs.Length > 0)
        {
            // Each entry is parsed with int.Parse, so a non-numeric entry throws FormatException
            // and ends the loop.
            for (int i = 0; i < strs.Length; i++)
            {
                 GoodsIcon iconTmp = GetGoodsIcon();
                 iconTmp.GoodsId = int.Parse(strs[i]);
                 tmp.AddChild(iconTmp.transform);
                 // Repositions after each child so the grid layout stays current while filling.
                 tmp.Reposition();
                 // iconTmp is declared inside the loop, so each handler shows the tooltip for its
                 // own icon.
                 iconTmp.OnMouseButtonUp = delegate(GameObject s)
                 {
                     TMTools.ShowTip(iconTmp, TipTypes.GoodsText, GoodsOwnerTypes.None, iconTmp.goodsData, true, null, false, true);
                 };

                 iconTmp.gameObject.SetActive(false);
                 iconTmp.gameObject.SetActive(true);
            }
        }
    }
#endregion
    #region 设置存储及读取
    void SaveSetting()
    {
        // Bits 1, 2 and 3 record the three toggles. All off stores a plain 0, which stays distinct
        // from the -1 meaning nothing has been saved.
        int value = 0;

        if (m_toggleBlue.value)
        {
            value = Global.SetBitValue(1, value);
           
        }

        if (m_toggleZi.value)
        {
            value = Global.SetBitValue(2, value);
        }
        if (m_toggleCheng.value)
        {
            value = Global.SetBitValue(3, value);
        }
      
        // The key includes RoleID, so each role keeps its own setting.
        PlayerPrefs.SetInt("ShiPinRecoverSetting_" + Global.Data.RoleID, value);
    }

    void LoadSetting()
    {
        int value = PlayerPrefs.GetInt("ShiPinRecoverSetting_" + Global.Data.RoleID,-1);
        // With nothing saved, the default selects m_toggleBlue only.
        if (value == -1)
        {
            m_toggleBlue.value = true;
            m_toggleZi.value = false;
            m_toggleCheng.value = false;
        }
        else
        {
            // Each toggle is on when its bit mask overlaps the stored value.
            m_toggleBlue.value = (value & Global.GetBitValue(1)) > 0;
            m_toggleZi.value = (value & Global.GetBitValue(2)) > 0;
            m_toggleCheng.value = (value & Global.GetBitValue(3)) > 0;
        }
    }
    #endregion
    public void OnHuiShouOver(ErrCode_OrnamentSys retCode)
    {
        // Clears the flag and hides all five effects whatever the result. Only success empties the
        // slots, so after a failure the selection stays for a retry.
        isRecoving = false;
        for(int i=0;i<5;i++)
        {
            m_EffectList[i].SetActive(false);
        }
        if (retCode != ErrCode_OrnamentSys.ErrCode_OrnamentSys_True)
            return;

        ClearContainerData();
    }
}
