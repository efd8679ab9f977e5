/*
 * Drives a full-screen window where three bag items with the same JinJie value are placed into
 * three slots and combined through a server request. LoadStaticInfo builds the candidate list from
 * the role's unequipped bag items, and RefreshView turns it into list rows. Tapping a row calls
 * AddEquip, which fills slot 0 first and then slots 1 and 2 only with items whose JinJie matches
 * slot 0. Each change to the slots recomputes a preview item in RefreshJinJieEquip and the costs
 * in SetMoney; the submit button checks those cost fields before a chain of confirm dialogs ends
 * in OnSubmit. The server's answer to CMD_SPR_MUEQUIPUPGRADE returns through HandJinJie, which
 * empties the slots and rebuilds the list.
 */
using System.Collections.Generic;
using System;
using System.Text;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Server.Data;

/// <summary>
/// The shared state is the three slot sprites in equipIcon. fuData1, fuData2 and fuData3 read the
/// items in slots 0, 1 and 2 directly, so every check, cost and preview reads the current slot
/// contents.
/// </summary>
public class DaTianShiLogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the advance's answer (its result) reaches HandJinJie while the window is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The reply's first field is parsed as an int and passed on; HandJinJie treats any
        // negative value as a failure code.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_MUEQUIPUPGRADE, e => HandJinJie(Global.SafeConvertToInt32(e.fields[0])));
    }
    

    #region 静态变量
    /// <summary>
    /// Names of child objects looked up once in GetComponenet; they must match the names in the
    /// loaded window.
    /// </summary>
    private const string n_equipList = "ArchangelUIRightGrid";
    private const string equipPanel = "ArchangelUIRightScrollView";
    /// <summary>
    /// EquipGood3 is slot 0 and EquipGood1 and EquipGood2 are slots 1 and 2, as wired in
    /// GetComponenet; EquipGood0 shows the preview of the combined item.
    /// </summary>
    private const string n_zhuSprite = "ArchangelUIEquipGood3";
    private const string n_fuSprite1 = "ArchangelUIEquipGood1";
    private const string n_fuSprite2 = "ArchangelUIEquipGood2";
    private const string n_mainSprite = "ArchangelUIEquipGood0";
    /// <summary>
    /// The clear buttons run opposite to their names: Btn3 clears slot 0, Btn2 clears slot 1 and
    /// Btn1 clears slot 2.
    /// </summary>
    private const string n_clearicon1 = "ArchangelUIEquipBtn3";
    private const string n_clearIcon2 = "ArchangelUIEquipBtn2";
    private const string n_clearIcon3 = "ArchangelUIEquipBtn1";
    private const string n_SubmitBtn = "ArchangelUICompositeBtn";
    private const string n_xiaohaojinbiNum = "ArchangelUICompositeCost";
    private const string n_ArchangelUICompositeIcon= "ArchangelUICompositeIcon";
    private const string n_AboutTip = "AboutTip";
    private const string n_HelpPanel = "HelpPanel";
    private const string Collider = "Collider";
    private const string DaTianShi_IconBG01_effect = "DaTianShi_IconBG01_effect";//合成特效1
    private const string HeChengBoom_effect = "HeChengBoom_effect";//合成特效2
    private const string ArchangelUICompositeCostBind = "ArchangelUICompositeCostBind";//绑钻消耗
    
    #endregion

    #region 变量

    private UILabel m_ArchangelUICompositeCostBind;
    private GameObject m_HeChengBoom_effect;
    private GameObject m_DaTianShi_IconBG01_effect;
    private TMButton m_Collider;
    private GameObject m_HelpPanel;//帮助界面
    private TMButton m_AboutTip;//帮助按钮
    
    /// <summary>
    /// Scroll list of candidate items; its ItemsSource is kept as ItemCollection and rebuilt by
    /// RefreshView.
    /// </summary>
    private ListBox equipList;
    private UIPanel m_equipPanel;
    //进阶先判定：九天、金甲、祈天、虚无、神裁、通天前三个相同得橙色神兵才能进阶
    private SpriteSL[] equipIcon;
    private SpriteSL zhuSprite;
    private SpriteSL fuSprite1;
    private SpriteSL fuSprite2;
    /// <summary>
    /// Shows the preview built by AddNewDaTianShi; it is separate from the three input slots.
    /// </summary>
    private SpriteSL mainSprite;
    /// <summary>
    /// Clear buttons parallel to equipIcon: index i clears slot i. AddequipGoodsIcon shows a button
    /// when its slot is filled; ClearEquip and InitAllValue hide it.
    /// </summary>
    private TMButton []clearIcon;
    private TMButton clearIcon1;
    private TMButton clearIcon2;
    private TMButton clearIcon3;
    private UISprite m_ArchangelUICompositeIcon;
    private TMButton SubmitBtn;
    private UILabel m_xiaohaojinbiNum;

    /// <summary>
    /// Rebuilt as a fresh list on every LoadStaticInfo call; RefreshView makes one row per entry.
    /// </summary>
    private List<GoodsData> rightDataList;//背包里的物品列表
    /// <summary>
    /// List rows created by AddIcon, kept so RefreshView can destroy them before it builds new
    /// ones.
    /// </summary>
    private List<DaTianShiItem> ItemsList = new List<DaTianShiItem>();
    /// <summary>
    /// Preview item from AddNewDaTianShi, null while slot 0 is empty. Its Forge_level, ZhuiJia
    /// data, awaken data and refining props drive the bound-currency costs.
    /// </summary>
    private GoodsData mainData = null;

    private ObservableCollection _ItemCollection;
    /// <summary>
    /// JinJie of the first filled slot, or -1 when none. LoadStaticInfo uses it to filter
    /// candidates, and AddNewDaTianShi uses it as the GoodsID of the result item.
    /// </summary>
    private int jinJie = -1;//进阶值等级

    /// <summary>
    /// Set by SetMoney from the AnglesWeaponVO for the placed item; isOverMoney picks its guide
    /// window from moneyType.
    /// </summary>
    private int moneyType;//货币类型
    private int costMoney;//消耗钱的数量
    /// <summary>
    /// isOver says whether the role owns enough of moneyType, and isOverBind whether roleData.Gold
    /// covers costBindMoney. Both start false, and ResetMoney sets them false again.
    /// </summary>
    private bool isOver;//数量是否满足
    private bool isOverBind;//数量是否满足

    /// <summary>
    /// Parts of the bound-currency cost filled by RefreshMoney. SetMoney sums chuanCheng, zhuijia,
    /// jingLian and awaken into costBindMoney; equipGemMoney is not part of that sum.
    /// </summary>
    private int chuanChengMoney = 0;//传承消耗金币
    private int zhuijiaMoney = 0;//追加消耗金币
    private int jingLianMoney = 0;//精练传承消耗金币;
    private int awakenMoney = 0;//觉醒传承消耗绑钻
    private int equipGemMoney = 0;//宝石镶嵌金币
    private int costBindMoney = 0;//消耗绑钻
    /// <summary>
    /// Last list row whose add action ran; a second tap on the same row object is ignored until a
    /// different row is used.
    /// </summary>
    private DaTianShiItem temp = null;

    #endregion
    
    //右手武器
    private GoodsData fuData1
    {
        get
        {
            GoodsData data = null;
            // Null when slot 0 is empty; otherwise the data of the GoodsIcon that
            // AddequipGoodsIcon placed there.
            if (equipIcon != null && equipIcon.Length > 0 && equipIcon[0].Length() > 0)
            {
                data = equipIcon[0][0].AS<GoodsIcon>().goodsData;
            }
            return data;
        }
    }
    //左手武器
    private GoodsData fuData2
    {
        get
        {
            GoodsData data = null;
            // Same lookup as fuData1, for slot 1.
            if (equipIcon != null && equipIcon.Length > 1 && equipIcon[1].Length() > 0)
            {
                data = equipIcon[1][0].AS<GoodsIcon>().goodsData;
            }
            return data;
        }
    }
    //武器
    private GoodsData fuData3
    {
        get
        {
            GoodsData data = null;
            // Same lookup as fuData1, for slot 2.
            if (equipIcon != null && equipIcon.Length > 2 && equipIcon[2].Length() > 0)
            {
                data = equipIcon[2][0].AS<GoodsIcon>().goodsData;
            }
            return data;
        }
    }

    /// <summary>
    /// Wraps the list's ItemsSource, assigned in GetComponenet. RefreshView clears it, adds rows
    /// without updating, then calls DelayUpdate once.
    /// </summary>
    public ObservableCollection ItemCollection
    {
        get
        {
            return _ItemCollection;
        }
        set
        {
            _ItemCollection = value;
        }
    }

    public override void Open()
    {
        // Closing first when the window is already open makes a repeated Open reload the window
        // from its path.
        if (isOpen())
        {
            Close();
        }

        base.Open();

        WindowDepth = 3000;
        LoadUIByPath(UIConst.UI_DATIANSHI_PATH);
        OpenForm();
        RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Mainmenu_OpenAngel", 1f, 0f, false);
    }

    public override void Close()
    {
        // Reset runs before the base close. The slots are emptied again by InitAllValue when the
        // window's UI finishes loading.
        Reset();
        base.Close();
    }
    //override default component callback
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        GetComponenet();
    }
    /// <summary>
    /// Builds the candidate list with its entry animation, then empties the three slots and hides
    /// their clear buttons.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        //绑定右手列表数据
        RefreshRightUI();
          InitAllValue();

    }
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_DaTianShi;
    }
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }



    /// <summary>
    /// Rebuilds rightDataList as a new list on each call, so entries from an earlier call never
    /// carry over.
    /// </summary>
    private void LoadStaticInfo()
    {
        if (rightDataList != null && rightDataList.Count > 0)
        {
            rightDataList.Clear();
            rightDataList = null;
        }
        if (rightDataList == null)
        {
            rightDataList = new List<GoodsData>();
        }
        // jinJie comes from the first filled slot in the order 0, 1, 2. With all slots empty it
        // stays -1, and no JinJie filter applies.
        jinJie = -1;
        if (this.fuData1 != null)
        {
            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(this.fuData1.GoodsID);
            if (vo != null)
            {
                jinJie = vo.JinJie;
            }
        }
        else if (this.fuData2 != null)
        {
            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(this.fuData2.GoodsID);
            if (vo != null)
            {
                jinJie = vo.JinJie;
            }
        }
        else if (this.fuData3 != null)
        {
            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(this.fuData3.GoodsID);
            if (vo != null)
            {
                jinJie = vo.JinJie;
            }
        }

        #region 添加所有合成神兵需要的神兵
        //添加从背包中需要的可上阵合成神兵
        if (Global.Data.roleData.GoodsDataList != null && Global.Data.roleData.GoodsDataList.Count > 0)
        {
            GoodsData gd = null;
            int type = -1;
            // Skips nulls, equipped items (Using == 1) and items already in a slot, matched by
            // database Id.
            for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
            {
                gd = Global.Data.roleData.GoodsDataList[i];
                if (gd == null) continue;
                if (gd.Using == 1) continue;
                if (this.fuData1 != null && gd.Id == this.fuData1.Id) continue;
                if (this.fuData2 != null && gd.Id == this.fuData2.Id) continue;
                if (this.fuData3 != null && gd.Id == this.fuData3.Id) continue;
                GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
                if (vo == null) continue;
                type = vo.Categoriy;

                // Only categories 11 to 25 inclusive with a positive JinJie qualify. Once a slot
                // is filled, the item's JinJie must also equal jinJie; with slot 0 at JinJie 5, a
                // category 12 item of JinJie 7 is skipped.
                if (type >= 11 &&
                    type <= 25 &&
                    vo.JinJie > 0)
                {
                    if (jinJie > 0)
                    {
                        if (vo.JinJie != jinJie) continue;
                    }
                    rightDataList.Add(Global.Data.roleData.GoodsDataList[i]);
                }
            }
        }
        if (rightDataList != null && rightDataList.Count > 0)
        {
            // Sorted by SortData so items of the same config entry sit together.
            rightDataList.Sort(SortData);
        }
        #endregion
    }

    private int SortData(GoodsData data1, GoodsData data2)
    {
        // Orders by config ID ascending and, within one ID, by Forge_level descending. IDs 10 and
        // 12 put 10 first; two items of ID 10 at levels 3 and 7 put the level 7 item first.
        GoodVO vo1 = ConfigVO<GoodVO>.Instance.GetData(data1.GoodsID);
        GoodVO vo2 = ConfigVO<GoodVO>.Instance.GetData(data2.GoodsID);
        if (vo1.ID == vo2.ID)
        {
            return data2.Forge_level.CompareTo(data1.Forge_level);
        }
        return vo1.ID.CompareTo(vo2.ID);
    }

    private void Reset()
    {

    }

    //获取组件
    private void GetComponenet()
    {
            // Looks up every widget by name and wires all button handlers. Every other method
            // reads these fields, so they must be set before any list or slot work.
            m_ArchangelUICompositeCostBind = GetLabel(ArchangelUICompositeCostBind);
            m_HeChengBoom_effect = GetGameObject(HeChengBoom_effect);
            m_DaTianShi_IconBG01_effect = GetGameObject(DaTianShi_IconBG01_effect);
            m_Collider = GetTMButton(Collider);
            m_HelpPanel = GetGameObject(n_HelpPanel);
            m_AboutTip = GetTMButton(n_AboutTip);
        m_xiaohaojinbiNum = GetLabel(n_xiaohaojinbiNum);
        clearIcon1 = GetTMButton(n_clearicon1);
        clearIcon2 = GetTMButton(n_clearIcon2);
        clearIcon3 = GetTMButton(n_clearIcon3);
        SubmitBtn = GetTMButton(n_SubmitBtn);
        zhuSprite = GetGameObject(n_zhuSprite).GetComponent<SpriteSL>();
        fuSprite1 = GetGameObject(n_fuSprite1).GetComponent<SpriteSL>();
        fuSprite2 = GetGameObject(n_fuSprite2).GetComponent<SpriteSL>();
        mainSprite = GetGameObject(n_mainSprite).GetComponent<SpriteSL>();
        equipList = GetGameObject(n_equipList).GetComponent<ListBox>();
        m_equipPanel = GetGameObject(equipPanel).GetComponent<UIPanel>();
        m_ArchangelUICompositeIcon = GetSprite(n_ArchangelUICompositeIcon);

        // ItemCollection is the list's own ItemsSource, so clearing it or adding to it changes the
        // visible list.
        ItemCollection = equipList.ItemsSource;

        // The help button shows the help panel, and the collider hides it again.
        m_AboutTip.MouseLeftButtonUp = (GameObject s) =>
        {
            m_HelpPanel.SetActive(true);
        };
        m_Collider.MouseLeftButtonUp = (GameObject s) =>
        {
            m_HelpPanel.SetActive(false);
        };
        // Slot order is fixed here: index 0 is zhuSprite, 1 is fuSprite1 and 2 is fuSprite2.
        // fuData1..3 and clearIcon rely on this order.
        if (equipIcon == null)
        {
            equipIcon = new SpriteSL[3];
        }
        //主装备
        equipIcon[0] = (zhuSprite);
        //副装备
        equipIcon[1] = (fuSprite1);
        equipIcon[2] = (fuSprite2);
        if (clearIcon == null)
        {
            clearIcon = new TMButton[3];
            clearIcon[0] = clearIcon1;
            clearIcon[1] = clearIcon2;
            clearIcon[2] = clearIcon3;
        }
        //清除按钮
        clearIcon1.MouseLeftButtonUp = (GameObject s) =>
        {
            ClearEquip(0);
            RefreshView();
        };
        clearIcon2.MouseLeftButtonUp = (GameObject s) =>
        {
            ClearEquip(1);
            RefreshView();
        };
        clearIcon3.MouseLeftButtonUp = (GameObject s) =>
        {
            ClearEquip(2);
            RefreshView();
        };

        // Submit runs its checks in order: all three slots filled and still in the bag, costs
        // refreshed from slot 0, enough currency, then one to three confirm dialogs before
        // OnSubmit.
        SubmitBtn.MouseLeftButtonUp = (GameObject s) =>
        {
            if (!isAllOnCaoWei())
            {
                return;
            }

            if (this.fuData1 != null)
            {
                // SetMoney runs again here so the cost flags reflect the role's currency at the
                // click, not at the moment the item was placed.
                SetMoney(fuData1);//设置物品需要消耗的货币
            }
            //钱足够在进行合成
            if (!isOverMoney())
            {
                return;
            }
            // The refining cost is listed only when the preview has refining props and that cost
            // is positive; the two message formats differ by that one value.
            bool jingLian = (this.mainData != null && this.mainData.Refining_Props != null && this.mainData.Refining_Props.Count > 0);
            bool showJingLianCost = jingLian && jingLianMoney > 0;
            string str = null;

            if (showJingLianCost)
            {
                str = string.Format(Localization.Get("STR_JINJIEJIANGXIAOHAOQIANG361"), chuanChengMoney, zhuijiaMoney, UIHelper.getBindYuanBaoName(), jingLianMoney, awakenMoney);
            }
            else
            {
                str = string.Format(Localization.Get("STR_JINJIEJIANGXIAOHAOQIANG362"), chuanChengMoney, zhuijiaMoney, UIHelper.getBindYuanBaoName(), awakenMoney);
            }
            TMUITool.MessageBox(str, s1=> {
                // When roleData.Gold does not cover costBindMoney, the shortfall is shown and must
                // come from UserMoney. With costBindMoney 500 and Gold 200 the dialog shows 300;
                // UserMoney below 300 opens the guide window instead of submitting.
                if (!isOverBind)
                {
                    TMUITool.MessageBox(string.Format(Localization.Get("STR_XUYAOXIAOHAOZUANSHI5673"), costBindMoney - Global.Data.roleData.Gold), s2 =>
                    {
                        if (Global.Data.roleData.UserMoney < costBindMoney - Global.Data.roleData.Gold)
                        {
                            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                        }
                        else
                        {
                            TMUITool.MessageBox(Localization.Get("STR_FUCAOWEISHANGDEZHUANG5674"), s3 =>
                            {
                                OnSubmit();
                            });
                        }
                    });
                }
                else
                {
                    TMUITool.MessageBox(Localization.Get("STR_FUCAOWEISHANGDEZHUANG5674"), s4 =>
                    {
                        OnSubmit();
                    });
                }
            
            });          
        };
    }

    private void OnSubmit()
    {
        // Plays the upgrade sound and effect. After 1.2 seconds it hides the effect and unloads
        // gems from the items in slots 1 and 2; the request is sent only in the unload callback.
        RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Angel_Upgrade", 1f, 0f, false);
        List<Server.Data.GoodsData> dataList = new List<GoodsData>();
        // Only slots 1 and 2 have their gems unloaded. Slot 0 keeps its Jewellist, which
        // AddNewDaTianShi copies into the preview.
        if (this.fuData2 != null && this.fuData3 != null)
        {
            dataList.Add(this.fuData2);
            dataList.Add(this.fuData3);
        }
        if (m_HeChengBoom_effect != null)
            m_HeChengBoom_effect.SetActive(true);

        // The slots are read again inside the callbacks, so no request is sent if slot 1 or 2 was
        // empty at submit, or if any slot is empty when the unload callback runs.
        UIHelper.DelayInvoke(1.2f, (e1, e2) =>
        {
            if (m_HeChengBoom_effect != null)
                m_HeChengBoom_effect.SetActive(false);

            if (dataList != null && dataList.Count > 0)
            {
                GoodsManager.UnloadGem(dataList, () =>
                {
                    if (this.fuData1 != null && this.fuData2 != null && this.fuData3 != null)
                    {
                        // The slot-0 Id is sent twice, as the first and the last of the four Ids.
                        SendEquipJinJie(this.fuData1.Id, this.fuData2.Id, this.fuData3.Id, this.fuData1.Id);
                    }
                });
            }

        });
    }

    /// <summary>
    /// 物品进阶所需材料是否钱足够
    /// </summary>
    /// <returns></returns>
    private bool isOverMoney()
    {
        // Returns isOver, so a shortage of the main currency always fails. Before that, it opens
        // the guide window that matches moneyType; types not listed open none.
        if (!isOver)
        {
            switch (moneyType)
            {
                case (int)CostType.BJinBi:
                case (int)CostType.JinBi:
                    {
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
                    }
                    break;
                case (int)CostType.YuanBao:
                    {
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                    }
                    break;
                case (int)CostType.BYuanBao:
                    {
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi);
                    }
                    break;
                case (int)CostType.EquipPower:
                    {
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedEquipPower);
                    }
                    break;
            }
        }

        // A bound-currency shortage fails here only when Gold plus UserMoney is still below
        // costBindMoney. With cost 500, Gold 200 and UserMoney 250, the total 450 fails; with
        // UserMoney 300 it passes, and the submit dialogs handle the rest.
        if (!isOverBind)
        {
            //弹出绑钻不足
            if (Global.Data.roleData.Gold + Global.Data.roleData.UserMoney < costBindMoney)
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi);
                return false;
            }
        }
        return isOver;
    }
    /// <summary>
    /// 左边三个位置是否都为空
    /// </summary>
    /// <returns></returns>
    private bool isAllOnCaoWei()
    {
        // Fails with the same hint when any slot is empty, or when a slot item's Id no longer
        // finds an item through GoodsManager.GetGoodsDataByDbID.
        if (equipIcon[0].Length() <= 0 || equipIcon[1].Length() <= 0 || equipIcon[2].Length() <= 0)
        {
            //显示滚动播报
            Super.HintMainText(Localization.Get("STR_JINJIESUOXUZHUANGBEI5675"), 0, MainHintLogic.HintIconType.Goods);
            return false;
        }

        GoodsData gd1 = equipIcon[0][0].AS<GoodsIcon>().goodsData;
        gd1 = GoodsManager.GetGoodsDataByDbID(gd1.Id);
        if (gd1 == null)
        {
            //显示滚动播报
            Super.HintMainText(Localization.Get("STR_JINJIESUOXUZHUANGBEI5675"), 0, MainHintLogic.HintIconType.Goods);
            return false;
        }

        GoodsData gd2 = equipIcon[1][0].AS<GoodsIcon>().goodsData;
        gd2 = GoodsManager.GetGoodsDataByDbID(gd2.Id);
        if (gd2 == null)
        {
            //显示滚动播报
            Super.HintMainText(Localization.Get("STR_JINJIESUOXUZHUANGBEI5675"), 0, MainHintLogic.HintIconType.Goods);
            return false;
        }

        GoodsData gd3 = equipIcon[2][0].AS<GoodsIcon>().goodsData;
        gd3 = GoodsManager.GetGoodsDataByDbID(gd3.Id);
        if (gd3 == null)
        {
            //显示滚动播报
            Super.HintMainText(Localization.Get("STR_JINJIESUOXUZHUANGBEI5675"), 0, MainHintLogic.HintIconType.Goods);
            return false;
        }
        return true;
    }

    //刷新右部列表
    private void RefreshRightUI()
    {
        // Rebuilds with playAnim true so the rows scale in one after another.
        RefreshView(true);
    }

    private void InitAllValue()
    {
        // Empties all three slots and hides their clear buttons without touching mainData, the
        // preview or the costs; HandJinJie follows it with RefreshJinJieEquip and SetMoney(null)
        // for those.
        for (int i = 0; i < equipIcon.Length; i++)
        {
            this.equipIcon[i].Clear();
        }
        for (int i = 0; i < this.clearIcon.Length; i++)
        {
            NGUITools.SetActive(this.clearIcon[i].gameObject, false);
        }

    }
    //清除
    private void ClearEquip(int index)
    {
        // Indexes outside 0..2 do nothing. After clearing, the preview is recomputed; costs are
        // reset only when slot 0 became empty, because SetMoney is fed from the placed items.
        if (index >= 0 && index <= 2)
        {
            if (this.equipIcon[index].Length() > 0)
            {
                GoodsData gd = this.equipIcon[index][0].AS<GoodsIcon>().goodsData;
                this.rightDataList.Add(gd);
            }
            this.equipIcon[index].Clear();
            RefreshJinJieEquip();
            NGUITools.SetActive(this.clearIcon[index].gameObject, false);
            if (this.fuData1 == null)
            {
                SetMoney(null);//设置物品需要消耗的货币
            }
        }
    }

    //放入物品列表
    private void AddequipGoodsIcon(GoodsData gd, int index)
    {
        // Places one item into a slot, replacing what was there, then recomputes the preview and
        // the costs. The costs use this item's JinJie, which AddEquip has already matched to slot
        // 0 for slots 1 and 2.
        GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
        if (vo == null) return;
        string imgPath;
        // Slots 1 and 2 reject items with an awaken level above 0 and show a hint; only slot 0 may
        // hold such an item.
        if (index > 0 && gd.EquipAwakeLevel > 0)
        {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_UPGRADENOFU"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        equipIcon[index].Clear();
        this.clearIcon[index].gameObject.SetActive(true);
        imgPath = Super.GetGoodsImageURLFromIconCode(Super.GetIconCode(vo), "NetImages/GameRes/");
        GoodsIcon icon = GetGoodsIcon(gd);
        icon.SetPartent(equipIcon[index].transform);
        // Tapping the slot icon shows its tip. A selection event with IDType 6 clears this slot
        // and rebuilds the list.
        icon.OnMouseButtonUp = s =>
        {
            TMTools.ShowTip(icon,TipTypes.GoodsText,GoodsOwnerTypes.DaTianShi,icon.goodsData);
        };
        icon.DPSelectedItem = (s, e) =>
        {
            if (e.IDType == 6)
            {
                if (index == 0)
                {
                    ClearEquip(0);
                    RefreshView();
                }
                else if (index == 1)
                {
                    ClearEquip(1);
                    RefreshView();
                }
                else if (index == 2)
                {
                    ClearEquip(2);
                    RefreshView();
                }
            }
        };
        equipIcon[index].Add(icon);
        NGUITools.SetActive(this.clearIcon[index].gameObject, true);
        RefreshJinJieEquip();
        SetMoney(gd);//设置物品需要消耗的货币
    }
    /// <summary>
    /// Rebuilds the candidate rows: it reloads rightDataList, destroys the old row objects, then
    /// creates one row for each entry whose config exists.
    /// </summary>
    private void RefreshView(bool playAnim = false)
    {
        LoadStaticInfo();
        if (ItemsList != null && ItemsList.Count > 0)
        {
            for (int i = ItemsList.Count - 1; i >= 0; i--)
            {
                if (ItemsList[i].gameObject != null)
                {
                    GameObject.DestroyImmediate(ItemsList[i].gameObject);
                }
            }
            ItemsList.Clear();
        }
        ItemCollection.Clear();
        if (rightDataList != null && rightDataList.Count > 0)
        {
            GoodsData data = null;
            for (int i = 0; i < rightDataList.Count; i++)
            {
                data = rightDataList[i];
                if (data != null)
                {
                    GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
                    if (vo == null) continue;

                    DaTianShiItem item = AddIcon(data);
                    if (item != null)
                    {
                        if (playAnim)
                        {
                            TweenScale tween = item.transform.Find("Parent").gameObject.GetComponent<TweenScale>();
                            // Staggers the scale-in: row i waits 0.3 + (i + 1) * 0.1 seconds, so
                            // row 0 starts at 0.4 s and row 4 at 0.8 s.
                            tween.delay = 0.3f + (i + 1) * 0.1f;
                            tween.enabled = true;
                            tween.PlayForward();
                        }
                        else
                        {
                            // Without animation, the tween is turned off and the scale forced to
                            // one, so a row never stays mid-tween from an earlier build.
                            Transform parent = item.transform.Find("Parent");
                            if (parent != null)
                            {
                                TweenScale tween = parent.gameObject.GetComponent<TweenScale>();
                                tween.enabled = false;
                                parent.localScale = Vector3.one;
                            }
                        }
                        // Row buttons are enabled only while at least one slot is empty.
                        item.SetBtnState(this.fuData1 == null || this.fuData2 == null || this.fuData3 == null);
                    }
                }
            }
        }
        // Rows were added with AddNoUpdate, so one DelayUpdate refreshes the list after the loop.
        ItemCollection.DelayUpdate();
        // Stops any spring motion and returns the scroll panel to its fixed start position with
        // zero clip offset, so the list shows from its start after every rebuild.
        SpringPanel sp = m_equipPanel.gameObject.GetComponent<SpringPanel>();
        if (sp != null)
        {
            sp.enabled = false;
        }
        m_equipPanel.transform.localPosition = new Vector3(-43, -12, 0);
        m_equipPanel.clipOffset = Vector2.zero;
         
    }
    /// <summary>
    /// 设置物品所需元宝
    /// </summary>
    private void SetMoney(GoodsData gd)
    {
        // A null item zeroes both labels, hides the bound-cost row and resets every cost field.
        if (gd == null)
        {
            m_xiaohaojinbiNum.text = "0";
            m_ArchangelUICompositeCostBind.text = "0";
            Transform t = m_ArchangelUICompositeCostBind.transform.parent;
            if (t != null)
            {
                t.gameObject.SetActive(false);
            }
            ResetMoney();
            return;
        }
        GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
        // This local jinJie shadows the field and leaves the field unchanged.
        int jinJie = -1;
        if (vo != null)
        {
            jinJie = vo.JinJie;
        }
        if (jinJie > 0)
        {
            // The cost row is looked up by the item's JinJie. With no positive JinJie, or no row
            // for it, all costs are reset.
            AnglesWeaponVO jinJieVO = AnglesWeaponVO.GetVoByWeaponID(jinJie);
            if (jinJieVO != null)
            {
                // RefreshMoney runs first so the bound-cost parts match the current preview in
                // mainData.
                RefreshMoney();
                int moneyType = jinJieVO.MoneyType;//消耗原始类型
                int costMoney = jinJieVO.Cost;//消耗钱数量
                bool isFull = false;//是否满足情况
                string moneyStr = GetCostType(moneyType);//根据货币种类获得货币图片ICON
                if (!string.IsNullOrEmpty(moneyStr))
                {
                    m_ArchangelUICompositeIcon.spriteName = moneyStr;
                }
                //钱是否足够
                isFull = (Global.GetRoleOwnNumByCostType(moneyType) >= costMoney);

                // Red text, through the [f94f4f]...[-] color tag, marks a cost the role cannot
                // pay.
                string money = string.Empty;
                if (isFull)
                {
                    money = costMoney.ToString();
                }
                else
                {
                    money = "[f94f4f]" + costMoney + "[-]";//必须颜色有变动
                }
                isOver = isFull;
                m_xiaohaojinbiNum.text = money;
                // Example: chuanCheng 100, zhuijia 50, jingLian 0 and awaken 200 give 350; with
                // Gold 300, isOverBind is false and 350 shows in red.
                costBindMoney = chuanChengMoney + zhuijiaMoney + jingLianMoney + awakenMoney;
                isOverBind = Global.Data.roleData.Gold >= costBindMoney;
                if (isOverBind)
                {
                    money = costBindMoney.ToString();
                }
                else
                {
                    money = "[f94f4f]" + costBindMoney + "[-]";//必须颜色有变动
                }
                m_ArchangelUICompositeCostBind.text = money;
                Transform t = m_ArchangelUICompositeCostBind.transform.parent;
                if (t != null)
                {
                    bool jingLian = (this.mainData != null && this.mainData.Refining_Props != null && this.mainData.Refining_Props.Count > 0);
                    // The bound-cost row shows when any part is positive, but the refining part
                    // counts only when the preview has refining props.
                    t.gameObject.SetActive(chuanChengMoney + zhuijiaMoney > 0 || (jingLianMoney > 0 && jingLian) || awakenMoney > 0);
                }
                // The locals reach the fields only on this path; every other path goes through
                // ResetMoney.
                this.moneyType = moneyType;
                this.costMoney = costMoney;
            }
            else
            {
                ResetMoney();
            }
        }
        else
        {
            ResetMoney();
        }

    }
    private void RefreshMoney()
    {
        // Recomputes the four bound-cost parts. The three that read mainData keep their previous
        // value when mainData is null, while SetJingLian reads slot 0 directly.
        SetMoneyChuanCheng();//设置传承的钱
        SetZhuiJia();//设置追加的钱
        SetJingLian();//精练获取
        SetAwaken();//觉醒
    }
    private void SetAwaken()
    {
        // Parses the cost text: with a comma the second field is used, otherwise the whole text.
        // "2,300" gives 300, "150" gives 150, and text that does not parse gives 0, because
        // TryParse writes 0 on failure.
        if (this.mainData == null)
        {
            return;
        }
        int awakenMoney = 0;
        string awakenCost = EquipAwakenData.GetChuanChengCost(this.mainData);
        if (awakenCost != null)
        {
            if (awakenCost.Contains(","))
            {
                string[] costMessage = awakenCost.Split(new char[] { ',' });
                if (costMessage != null && costMessage.Length > 1)
                {
                    int.TryParse(costMessage[1], out awakenMoney);
                }
            }
            else
            {
                int.TryParse(awakenCost, out awakenMoney);
            }
        }
        this.awakenMoney = awakenMoney;
    }
    private void SetMoneyChuanCheng()
    {
        if (this.mainData == null) return;
        // Derived from the preview's Forge_level, which AddNewDaTianShi set to the highest level
        // among the three slots.
        chuanChengMoney = Global.GetChuanchengMoney(this.mainData.Forge_level, 1);
    }
    private void SetMoneyXiangQian(List<GoodsData> gemList)
    {
        // Sums InsertGold over the gems that have a BaoShiVO. A null or empty list leaves
        // equipGemMoney unchanged rather than setting it to 0.
        if (gemList != null && gemList.Count > 0)
        {
            this.equipGemMoney = 0;
            foreach (var gem in gemList)
            {
                BaoShiVO vo = ConfigVO<BaoShiVO>.Instance.GetData(gem.GoodsID);
                if (vo != null)
                {
                    this.equipGemMoney += vo.InsertGold;
                }
            }
        }
    }
    private void SetZhuiJia()
    {
        if (this.mainData == null) return;
        zhuijiaMoney = LianLuZhuiJiaLogic.GetZhuiJiaCost(this.mainData);
    }
    private void SetJingLian()
    {
        // The refining cost comes from the suit ID of the slot-0 item, not from mainData, and is 0
        // while slot 0 is empty.
        if (this.fuData1 != null)
        {
            jingLianMoney = ChuanChenLogic.GetJingLianChuanchengCost(GoodVOLogic.GetEquipGoodsSuitID(this.fuData1.GoodsID));
        }
        else
        {
            jingLianMoney = 0;
        }
    }
    //重置金钱
    private void ResetMoney()
    {
        // moneyType -1 matches no case in isOverMoney, and with both flags false, isOverMoney
        // fails until SetMoney runs again with a valid item.
        moneyType = -1;
        costMoney = 0;
        chuanChengMoney = 0;
        zhuijiaMoney = 0;
        jingLianMoney = 0;
        equipGemMoney = 0;
        costBindMoney = 0;
        awakenMoney = 0;
        isOver = false;
        isOverBind = false;
    }
    private string GetCostType(int moneyType)
    {
        // Maps a currency type to the sprite name of its icon. DragonMoney returns an empty
        // string, which SetMoney treats as keeping the current icon; types not listed fall back to
        // UIHelper.GetCurrencyAtlasSpriteName.
        string str = string.Empty;
        switch ((CostType)moneyType)
        {
            case CostType.ChengJiu:
                {
                    str = "Chengjiuyinji";
                }
                break;
            case CostType.ShengWang:
                {
                    str = "JingJiChangBI";
                }
                break;
            case CostType.ZhanHun:
                {
                    str = "HuoBi_ZhanHunDaiBi";
                }
                break;
            case CostType.JingLing:
                {
                    str = "HuoBi_JingLingDaiBi";
                }
                break;
            case CostType.PVE:
                {
                    str = "YongZheBi";
                }
                break;
            case CostType.ShiLian:
                {
                    str = "YongZheBi";
                }
                break;
            case CostType.ZhanChangBi:
                {
                    str = "ZhangChangBi";
                }
                break;
            case CostType.HunJing:
                {
                    str = "HuoBi_HunJing";
                }
                break;
            case CostType.RongLianZhi:
                {
                    str = "Motie";//魔界石
                }
                break;
            case CostType.JinBi:
            case CostType.BJinBi:
                {
                    str = "Gold";
                }
                break;
            case CostType.YuanBao:
                {
                    str = "Zuanshi";
                }
                break;
            case CostType.BYuanBao:
                {
                    str = "Bangzuan";
                }
                break;
            case CostType.ZhanGong:
                {
                    str = "Zhangong";
                }
                break;
            case CostType.XunBaoJiFen:
                {
                    str = "XunBaoJifen";
                }
                break;
            case CostType.DragonMoney:
                break;
            default:
                {
                    str = UIHelper.GetCurrencyAtlasSpriteName((CostType)moneyType);
                }
                break;
        }
        return str;
    }


    //添加装备
    private void AddEquip(GoodsData gd)
    {
        // Fills slots strictly in order: slot 0 takes any item, slot 1 only when slot 0 is filled,
        // and slot 2 only when slots 0 and 1 are filled. Slots 1 and 2 also need the item's JinJie
        // to be positive and equal to slot 0's, so with slot 0 at JinJie 5, an item of JinJie 6 is
        // dropped silently. With all three filled, only the click sound plays.
        if (gd == null)
        {
            return;
        }
        RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Button_ClickAngelequip", 1f, 0f, false);
        if (this.equipIcon[0].Length() > 0)
        {
            if (this.equipIcon[1].Length() > 0)
            {
                if (this.equipIcon[2].Length() <= 0 && this.fuData1 != null)
                {
                    GoodVO fuDataVO = ConfigVO<GoodVO>.Instance.GetData(this.fuData1.GoodsID);
                    if (fuDataVO != null)
                    {
                        GoodVO addedGoodsVO = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
                        if (addedGoodsVO != null)
                        {
                            if (addedGoodsVO.JinJie == fuDataVO.JinJie && fuDataVO.JinJie > 0)
                            {
                                AddequipGoodsIcon(gd, 2);
                            }
                        }
                    }
                }
            }
            else
            {
                if (this.fuData1 != null)
                {
                    GoodVO fuDataVO = ConfigVO<GoodVO>.Instance.GetData(this.fuData1.GoodsID);
                    if (fuDataVO != null)
                    {
                        GoodVO addedGoodsVO = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
                        if (addedGoodsVO != null)
                        {
                            if (addedGoodsVO.JinJie == fuDataVO.JinJie && fuDataVO.JinJie > 0)
                            {
                                AddequipGoodsIcon(gd, 1);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            AddequipGoodsIcon(gd, 0);
        }
    }

    private DaTianShiItem AddIcon(GoodsData goodsData)
    {
        // Creates one row from the DaTianShiItem prefab for categories 11 to 33; other categories,
        // a missing config or a null item create nothing and return null.
        if (goodsData == null) return null;
        DaTianShiItem equipItem = null;
        string imgPath = null;
        GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        int type;
        if (vo != null)
        {
            int categoriy = vo.Categoriy;
            if (categoriy >= 11 && categoriy <= 33)
            {
                imgPath = Super.GetGoodsImageURLFromIconCode(Super.GetIconCode(vo), "NetImages/GameRes/");
                type = vo.Categoriy;
                equipItem = U3DUtils.NEW<DaTianShiItem>("ArchangelUI/DaTianShiItem");
                if (ItemCollection != null)
                {
                    ItemCollection.AddNoUpdate(equipItem);
                }
                equipItem.EquipIcon = GetGoodsIcon(goodsData);
                equipItem.EquipIcon.SetPartent(equipItem.parenTrans);
                equipItem.EquipIcon.transform.localPosition = new Vector3(-105, 0, 0);
                equipItem.TxtEquipName.Text = UIHelper.FormatGoodsName(goodsData);
               
                // The tip opens with a different owner type depending on whether the row's button
                // is shown.
                equipItem.EquipIcon.OnMouseButtonUp = s =>
                {
                    if (equipItem.EquipIcon != null)
                    {
                        if (equipItem.isShowBtn)
                        {
                            TMTools.ShowTip(equipItem.EquipIcon, TipTypes.GoodsText, GoodsOwnerTypes.Lianlu, equipItem.EquipIcon.goodsData);
                        }
                        else
                        {
                            TMTools.ShowTip(equipItem.EquipIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, equipItem.EquipIcon.goodsData);
                        }
                    }
                };
                if (equipItem.EquipIcon != null)
                {
                    equipItem.EquipIcon.DPSelectedItem = (s, e) =>
                    {
                        // A selection with IDType 5 and the put-in button both add the row's item
                        // to the next slot and rebuild the list. temp blocks a repeat on the same
                        // row object; RefreshView replaces the rows, so a later tap reaches a new
                        // row object.
                        if (e.IDType == 5)
                        {
                            if (temp == equipItem) return;
                            temp = equipItem;
                            if (equipItem == null || equipItem.EquipIcon == null) return;
                            var icon = equipItem.EquipIcon;
                            if (null == icon) return;
                            if (icon.goodsData != null)
                            {
                                AddEquip(icon.goodsData);
                                RefreshView();
                            }
                        }
                    };
                }
                if (equipItem.m_fangruBtn != null)
                {
                    equipItem.m_fangruBtn.AudioName = UIAudioName.SpecailAudio;
                    equipItem.m_fangruBtn.MouseLeftButtonUp = (s) =>
                    {
                        if (temp == equipItem) return;
                        temp = equipItem;
                        if (equipItem == null || equipItem.EquipIcon == null) return;
                        var iconButton = equipItem.EquipIcon;
                        if (null == iconButton) return;
                        if (iconButton.goodsData != null)
                        {
                            AddEquip(iconButton.goodsData);
                            RefreshView();
                        }
                    };
                }
            }
        }
        // Rows are tracked so the next RefreshView can destroy them.
        if (equipItem != null)
        {
            ItemsList.Add(equipItem);
        }




        return equipItem;
    }
    //进阶格子上显示物品
    private void AddJinJieGoodsIcon(GoodsData gd)
    {
        // Shows the preview item in mainSprite, replacing the previous one; its tip uses the
        // SysGifts owner type.
        GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
        if (vo == null) return;
        string imgPath;
        mainSprite.Clear();
        imgPath = Super.GetGoodsImageURLFromIconCode(Super.GetIconCode(vo), "NetImages/GameRes/");
        GoodsIcon icon = GetGoodsIcon(gd);
        icon.SetPartent(mainSprite.transform);
        icon.ForceShowUseSprite();
        icon.OnMouseButtonUp = s =>
        {
            TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData);
        };
    }

    //刷新进阶装备
    private void RefreshJinJieEquip()
    {
        // The preview exists only while slot 0 is filled; the background effect plays only when
        // all three slots are filled.
        if (this.fuData1 != null || this.fuData2 != null || this.fuData3 != null)
        {
            if (this.fuData1 != null)
            {
                mainData = AddNewDaTianShi();
                if (mainData != null)
                {
                    AddJinJieGoodsIcon(mainData);
                }
            }
            else
            {
                mainData = null;
                mainSprite.Clear();
            }
            if (this.fuData1 != null && this.fuData2 != null && this.fuData3 != null)
            {
                if (m_DaTianShi_IconBG01_effect != null)
                    m_DaTianShi_IconBG01_effect.SetActive(true);
            }
            else
            {
                if (m_DaTianShi_IconBG01_effect != null)
                    m_DaTianShi_IconBG01_effect.SetActive(false);
            }
        }
        else
        {
            mainData = null;
            mainSprite.Clear();
            if (m_DaTianShi_IconBG01_effect != null)
                m_DaTianShi_IconBG01_effect.SetActive(false);
        }
    }
    private GoodsData AddNewDaTianShi() 
    {
        // Builds a client-side preview of the combined item. Its GoodsID is the slot-0 item's
        // JinJie. The highest Forge_level, Lucky, AppendPropLev and EquipAwakeLevel among the
        // slots carry over, refining props merge by the highest value per key, and ExcellenceDic,
        // Binding and gems come from slot 0. Returns null when slot 0 is empty or no config exists
        // for that GoodsID.
        GoodsData gd = null;
        if (this.fuData1 != null)
        {
            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(this.fuData1.GoodsID);

            if (vo != null)
            {
                jinJie = vo.JinJie;
            }
        }
        if (jinJie >= 0 && this.fuData1 != null)
        {
            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(jinJie);//读取新武器（进阶后）
            int forgeLv = 0;
            int appendLv = 0;
            int luckyLv = 0;
            int equipAwakeLevel = 0;
            if (vo != null)
            {
                // Example for the maximums: Forge_level 3, 7 and 5 in slots 0, 1 and 2 gives 7.
                if (this.fuData1.Forge_level > forgeLv)
                {
                    forgeLv = this.fuData1.Forge_level;
                }
                if (this.fuData2 != null && this.fuData2.Forge_level > forgeLv)
                {
                    forgeLv = this.fuData2.Forge_level;
                }
                if (this.fuData3 != null && this.fuData3.Forge_level > forgeLv)
                {
                    forgeLv = this.fuData3.Forge_level;
                }
                if (gd == null)
                    gd = new GoodsData();
                if (this.fuData1 != null && this.fuData1.Lucky > luckyLv)
                {
                    luckyLv = this.fuData1.Lucky;
                }
                if (this.fuData2 != null && this.fuData2.Lucky > luckyLv)
                {
                    luckyLv = this.fuData2.Lucky;
                }
                if (this.fuData3 != null && this.fuData3.Lucky > luckyLv)
                {
                    luckyLv = this.fuData3.Lucky;
                }

                gd.Forge_level = forgeLv;//装备等级取最大值
                gd.GoodsID = jinJie;//装备数据ID设置为进阶后的装备ID
                gd.ExcellenceDic = this.fuData1.ExcellenceDic;//极品属性 套装、双倍等特殊属性
                gd.Binding = this.fuData1.Binding;
                gd.Using = 0;//状态修改为未装备
                gd.nIdentified = 1;//是否已鉴定（已鉴定为1未鉴定为0）

                //追加
                if (this.fuData1.AppendPropLev > appendLv)
                {
                    appendLv = this.fuData1.AppendPropLev;
                    gd.ZhuiJiaDic = this.fuData1.ZhuiJiaDic;
                }
                // ZhuiJiaDic follows the item with the strictly highest AppendPropLev, so on a tie
                // the earlier slot's dictionary stays; when every level is 0, none is copied.
                if (this.fuData2 != null && this.fuData2.AppendPropLev > appendLv)
                {
                    appendLv = this.fuData2.AppendPropLev;
                    gd.ZhuiJiaDic = this.fuData2.ZhuiJiaDic;
                }
                if (this.fuData3 != null && this.fuData3.AppendPropLev > appendLv)
                {
                    appendLv = this.fuData3.AppendPropLev;
                    gd.ZhuiJiaDic = this.fuData3.ZhuiJiaDic;
                }
                gd.AppendPropLev = appendLv;

                gd.Lucky = luckyLv;
                // The gem list starts as slot 0's list and may be extended below.
                gd.Jewellist = this.fuData1.Jewellist;

                //添加装备觉醒等级
                if (this.fuData1 != null && this.fuData1.EquipAwakeLevel > equipAwakeLevel)
                {
                    equipAwakeLevel = this.fuData1.EquipAwakeLevel;
                }
                if (this.fuData2 != null && this.fuData2.EquipAwakeLevel > equipAwakeLevel)
                {
                    equipAwakeLevel = this.fuData2.EquipAwakeLevel;
                }
                if (this.fuData3 != null && this.fuData3.EquipAwakeLevel > equipAwakeLevel)
                {
                    equipAwakeLevel = this.fuData3.EquipAwakeLevel;
                }
                gd.EquipAwakeLevel = equipAwakeLevel;

                // The variable min accumulates the highest refining value per key across the
                // slots.
                Dictionary<long, double> min = null;
                if (this.fuData1 != null && this.fuData1.Refining_Props.Count > 0)
                {
                    min = GetMaxRefining_Props(min, this.fuData1.Refining_Props);
                }
                if (this.fuData2 != null && this.fuData2.Refining_Props.Count > 0)
                {
                    min = GetMaxRefining_Props(min, this.fuData2.Refining_Props);
                }
                if (this.fuData3 != null && this.fuData3.Refining_Props.Count > 0)
                {
                    min = GetMaxRefining_Props(min, this.fuData3.Refining_Props);
                }
                if (min != null && min.Count > 0)
                {
                    gd.Refining_Props = min;
                }

                AnglesWeaponVO jinjieVo = AnglesWeaponVO.GetVoByWeaponID(jinJie);
                if (jinjieVo != null)
                {
                    // BaoShiChange must split into exactly two comma-separated parts, gem type and
                    // hole count. Any other shape leaves id and holeCount at -1, and the gem list
                    // stays as copied from slot 0.
                    string sChange = jinjieVo.BaoShiChange;
                    string[] changeMessage = sChange.Split(new char[] { ',' });
                    int holeCount = -1;
                    int id = -1;
                    if (changeMessage != null && changeMessage.Length == 2)
                    {
                        id = int.Parse(changeMessage[0]);//宝石类型
                        holeCount = int.Parse(changeMessage[1]);//宝石孔数
                    }
                    if (id >= 0 && holeCount >= 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        // With no existing gems the list is filled with holeCount entries of the gem
                        // type, joined by "|". For example, type 3 with holeCount 2 gives "3|3".
                        if (string.IsNullOrEmpty(this.fuData1.Jewellist))
                        {
                            for (int i = 0; i < holeCount; i++)
                            {
                                sb.Append(id);
                                if (i != holeCount - 1)
                                {
                                    sb.Append("|");
                                }
                            }
                        }
                        else
                        {
                            sb.Append(this.fuData1.Jewellist);
                            // Appends only the shortfall of this gem type. If slot 0 already holds
                            // 1 of type 3 and holeCount is 3, it appends "|3|3".
                            int count = GoodsManager.GetGemCountByType(this.fuData1.Jewellist, id);
                            if (holeCount > count)
                            {
                                sb.Append("|");
                                int chaZhi = holeCount - count;
                                for (int i = 0; i < chaZhi; i++)//元气石有突破值需增加相应的钻石
                                {
                                    sb.Append(id);
                                    if (i != chaZhi - 1)
                                    {
                                        sb.Append("|");
                                    }
                                }
                            }
                        }
                        gd.Jewellist = sb.ToString();
                    }
                }

            }
        }
        return gd;
    }

    private Dictionary<long, double> GetMaxRefining_Props(Dictionary<long, double> dictMin, Dictionary<long, double> dictMax)
    {
        // Returns a new dictionary with the larger value per key and leaves both inputs unchanged.
        // For {1: 5, 2: 3} and {1: 7, 3: 2} the result is {1: 7, 2: 3, 3: 2}; an empty first
        // argument yields a copy of the second.
        Dictionary<long, double> newDict = new Dictionary<long, double>();
        if (dictMin != null && dictMin.Count > 0)
        {
            foreach (KeyValuePair<long, double> v in dictMin)
            {
                newDict[v.Key] = v.Value;
            }
        }
        if (newDict.Count == 0)
        {
            if (dictMax != null && dictMax.Count > 0)
            {
                foreach (KeyValuePair<long, double> v in dictMax)
                {
                    newDict[v.Key] = v.Value;
                }
            }
        }
        else
        {
            if (dictMax != null && dictMax.Count > 0)
            {
                foreach (KeyValuePair<long, double> v in dictMax)
                {
                    long key = v.Key;
                    double value = v.Value;
                    double oldV = 0;
                    if (newDict.TryGetValue(key, out oldV))
                    {
                        if (oldV < value)
                        {
                            newDict[key] = value;
                        }
                    }
                    else
                    {
                        newDict.Add(key, value);
                    }
                }
            }
        }

        return newDict;
    }

    private void SendEquipJinJie(long Id1, long Id2, long Id3, long Id4)
    {
        // Does nothing outside the game or without a network object. The payload is the current
        // role ID followed by the four Ids, with ":" given as the separator.
        if (!Global.Data.PlayGame)
            return; //Quit Login Scene, do nothing
        if (GameUIFrameLogic.GetInstance().Net == null)
            return;
        string strGoodsId = TMTools.GetStringWithSplitStr(":", GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID.ToString(), Id1, Id2, Id3, Id4);
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MUEQUIPUPGRADE, strGoodsId);
    }
    //进阶后回调
    public void HandJinJie(int ret)
    {
        // A negative result only shows a hint with the code appended and leaves the slots as they
        // are. On success the slots are emptied first, so the rebuilt list is not filtered by
        // JinJie; then the preview and the costs are cleared.
        if (ret < 0)
        {
            Super.HintMainText(Global.GetLang(Localization.Get("STR_ZHUANGBEIHECHENGSHIFA5676") + ret + "}"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        InitAllValue();
        RefreshView();
        RefreshJinJieEquip();
        SetMoney(null);
    }
    #region public接口
    public void RefreshMainData(GoodsData data) 
    {
        // Puts the item into the next slot under AddEquip's rules and rebuilds the list; a null
        // item does nothing.
        if (data == null) return;
        AddEquip(data);
        RefreshView();
    }


    #endregion

    public static void OpenDatianShi(GoodsData data) 
    {
        // Opens the window, then fetches its instance and, if it is open, places the given item
        // there.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_DaTianShi, true, true, true, true, null);
        DaTianShiLogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_DaTianShi) as DaTianShiLogic;
        if (logic!=null&&logic.isOpen())
        { 
            logic.RefreshMainData(data);
        }
    }
}
