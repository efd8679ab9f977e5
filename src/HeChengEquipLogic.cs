/*
 * Runs a full-screen window that merges three owned equipment pieces into one advanced item. The
 * player fills three slots from a filtered bag list: slot 0 sets the target, and slots 1 and 2
 * must hold the same GoodsID. The window then builds a preview of the result, prices it, and after
 * up to three confirmations sends CMD_SPR_EQUIP_ADVANCE. The slot containers in equipIcon hold all
 * state: fuData1..3, mainData, the fee fields and enoughItem are derived from them on every add or
 * clear. RefreshView reloads the bag list after each change. A success reply arms a one-second
 * timer in Update that plays the result effect and the award tip.
 */
using UnityEngine;
using System;
using Server.Data;
using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
using ProtoBuf;
using AldaRix.GameEngine.Logic;
using RalroTia;
using AldaRix.GameEngine.Network;


/// <summary>
/// Window logic on SelroRel; the overrides near the end give the window type, level, and the open,
/// load and close hooks this class needs.
/// </summary>
public class HeChengEquipLogic : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the advance's answer (result:newDbId, 1 done) reaches HandJinJie while the window is open;
    /// one done empties the slots and unlocks the press (Reset) for the next.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        // Keeps the base class's handlers registered before adding this window's own observer.
        base.RegisterSocketEvent();
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_EQUIP_ADVANCE, e =>
        {
            // fields[0] is compared with the Success result code and fields[1] is read as the new
            // item's database id; any other result leaves the slots and btnLock as they were.
            bool done = Global.SafeConvertToInt32(e.fields[0]) == (int)PlayZone.EquipAdvanceResult.Success;
            HandJinJie(done, Global.SafeConvertToInt64(e.fields[1]));
            if (done)
            {
                // Reset runs after HandJinJie has stored the result and armed the timer, so
                // emptying the slots does not cancel the delayed success effect.
                Reset();
            }
        });
    }

    /// <summary>
    /// Names of child objects in the loaded window prefab, passed to GetTMButton, GetSprite,
    /// GetLabel and GetGameObject; renaming a prefab node needs the matching constant changed.
    /// </summary>
    private const string Btn_Clear_1 = "Btn_Clear_1";
    private const string Btn_Clear_2 = "Btn_Clear_2";
    private const string Btn_Clear_3 = "Btn_Clear_3";
    private const string Btn_Help = "Btn_Help";
    private const string Btn_PiLiangAdd = "Btn_PiLiangAdd";
    private const string Btn_PiLiangRed = "Btn_PiLiangRed";
    private const string Btn_Submit = "Btn_Submit";
    private const string SprCheckBoxSelect = "SprCheckBoxSelect";
    private const string SprCostIcon = "SprCostIcon";
    private const string Lbl_PiLiangCount = "Lbl_PiLiangCount";
    private const string LblChengGonglv = "LblChengGonglv";
    private const string LblItemName = "LblItemName";
    private const string LblItemInfo = "LblItemInfo";
    private const string LblNeedMoney = "LblNeedMoney";
    private const string Icon_0 = "Icon_0";
    private const string Icon_1 = "Icon_1";
    private const string Icon_2 = "Icon_2";
    private const string Icon_3 = "Icon_3";
    private const string BtnRemoveMain = "BtnRemoveMain";
    private const string BtnRemoveLeft = "BtnRemoveLeft";
    private const string BtnRemoveRight = "BtnRemoveRight";
    private const string HelpPart = "HelpPart";
    private const string HelpPartClose = "HelpPartClose";
    private const string ScrollBar = "ScrollBar";
    private const string Btn_UseBindingCaiLiao = "Btn_UseBindingCaiLiao";
    private const string GoodsItem = "GoodsItem";
    private const string ItemIcon = "ItemIcon";
    private const string ScrollBarBoxCollider = "ScrollBarBoxCollider";
    private const string ScrollViewPanel = "ScrollViewPanel";
    private const string GridList = "GridList";
    private const string GoodList = "GoodList";
    private const string HeChengGoods = "HeChengGoods";
    private const string n_effect_fang0 = "effect_fang0";
    private const string n_effect_fang1 = "effect_fang1";
    private const string n_effect_lg1 = "effect_lg1";
    private const string n_effect_fang2 = "effect_fang2";
    private const string n_effect_lg2 = "effect_lg2";
    private const string n_effect_fang3 = "effect_fang3";
    private const string n_effect_lg3 = "effect_lg3";
    private const string n_CompositeCostBind = "CompositeCostBind";
    private const string n_QieHuan = "QieHuan";



    #region 组件


    /// <summary>
    /// Filled by InitializeComponent from the prefab; GetComponenet then copies several of them
    /// into the shorter aliases below.
    /// </summary>
    private TMButton m_Btn_Clear_1;
    private TMButton m_Btn_Clear_2;
    private TMButton m_Btn_Clear_3;
    private TMButton m_Btn_Help;
    private TMButton m_Btn_PiLiangAdd;
    private TMButton m_Btn_PiLiangRed;
    private TMButton m_Btn_Submit;
    private TMButton m_Btn_Submit2;
    private TMButton m_Btn_UseBindingCaiLiao;
    private TMButton m_Btn_UseDiamon;
    private UISprite m_SprCheckBoxSelect;
    private UISprite m_SprCostIcon;
    private UILabel m_Lbl_PiLiangCount;
    private UILabel m_LblChengGonglv;
    private UILabel m_LblItemName;
    private UILabel m_LblItemInfo;
    private UILabel m_LblNeedMoney;
    private GameObject m_Icon_0;
    private GameObject m_Icon_1;
    private GameObject m_Icon_2;
    private GameObject m_Icon_3;
    private GameObject m_HelpPart;
    private GameObject m_HelpPartClose;
    private GameObject m_ScrollBar;
    private GameObject m_GoodsItem;
    private GameObject m_ItemIcon;
    private GameObject m_ScrollBarBoxCollider;
    private GameObject m_HeChengGoods;
    private UIScrollView m_ScrollViewPanel;
    private GameObject m_GoodList;
    private GameObject m_QieHuan;
    private TMButton goToEquipGem; //打造
    private UITexture m_HelpBlurTex;

    /// <summary>
    /// Label showing costBindMoney, the sum of the four fees; written by SetMoney and ClearEquip,
    /// with colour markup when the role's Gold is below the total.
    /// </summary>
    private UILabel m_ArchangelUICompositeCostBind;
    /// <summary>
    /// Both effect objects are null-checked before every SetActive call, so the window still works
    /// when they are not set.
    /// </summary>
    private GameObject m_HeChengBoom_effect;
    private GameObject m_DaTianShi_IconBG01_effect;
    #endregion

    #region 工具
    /// <summary>
    /// Aliases set in GetComponenet that point at the same objects as m_HelpPartClose, m_HelpPart
    /// and m_Btn_Help.
    /// </summary>
    private GameObject m_Collider;
    private GameObject m_HelpPanel;
    private TMButton m_AboutTip;


    /// <summary>
    /// Grid whose ItemsSource becomes ItemCollection; the bag rows built by AddIcon go into it.
    /// </summary>
    private ListBox equipList;
    private UIPanel m_equipPanel;

    /// <summary>
    /// Slot containers in fixed order: 0 is the main slot (fuData1) and 1 and 2 are side slots
    /// (fuData2, fuData3). AddequipGoodsIcon clears a slot before adding, so each slot holds at
    /// most one GoodsIcon, and the fuData properties read child 0.
    /// </summary>
    private SpriteSL[] equipIcon;
    private SpriteSL zhuSprite;
    private SpriteSL fuSprite1;
    private SpriteSL fuSprite2;
    /// <summary>
    /// mainSprite shows the preview item built by AddNewDaTianShi. needSprite shows the extra
    /// material the advance config asks for.
    /// </summary>
    private SpriteSL mainSprite;
    private SpriteSL needSprite;

    /// <summary>
    /// Remove buttons matched to equipIcon by index; a button is visible only while its slot holds
    /// an item.
    /// </summary>
    private TMButton[] clearIcon;
    private TMButton clearIcon1;
    private TMButton clearIcon2;
    private TMButton clearIcon3;

    private UISprite m_ArchangelUICompositeIcon;
    private TMButton SubmitBtn;

    /// <summary>
    /// Alias of m_LblNeedMoney that shows the advance fee from EquipAdvanceVO, as opposed to the
    /// four summed fees.
    /// </summary>
    private UILabel m_xiaohaojinbiNum;

    /// <summary>
    /// Bag items offered for the slots. LoadStaticInfo rebuilds the list on every RefreshView, and
    /// ItemsList holds the row objects made from it, which the next RefreshView destroys.
    /// </summary>
    private List<GoodsData> rightDataList;
    List<HeChengEquipItem> ItemsList = new List<HeChengEquipItem>();

    /// <summary>
    /// Set by SendEquipJinJie and cleared only by Reset and OnEnable, so the submit handler refuses
    /// a second request until a success reply or a reopen.
    /// </summary>
    bool btnLock = false;

    /// <summary>
    /// Reply hand-off: HandJinJie stores the result and sets isBackTime; Update adds frame time to
    /// m_TimeDetla and, once BACKTIMEMAX is reached, plays the result and clears the fields.
    /// </summary>
    bool isBackTime = false;
    float m_TimeDetla;
    bool newRet;
    long newEquipID;

    /// <summary>
    /// NewJinJie of the first filled slot, or -1 when no slot is filled or its config is missing;
    /// while positive, LoadStaticInfo lists only items with the same NewJinJie.
    /// </summary>
    int jinJie = -1;

    /// <summary>
    /// Set by SetMoney: false only when the needed material shown in needSprite is short. The
    /// submit handler requires it to be true.
    /// </summary>
    bool enoughItem = false;


    /// <summary>
    /// List mode: 0 lists items whose Categoriy is in 11..32 or 0..6, and 1 lists items
    /// EquipManager.IsMountEquip accepts. OnQieHuan flips it.
    /// </summary>
    int nowType = 0;
    /// <summary>
    /// Preview of the result item from AddNewDaTianShi; null while slot 0 is empty. isOverMoney and
    /// the four fee setters read it.
    /// </summary>
    GoodsData mainData;


    #endregion


    #region Properties

    /// <summary>
    /// Data of the item in slot 0, or null when the slot array is missing or the slot is empty;
    /// fuData2 and fuData3 do the same for slots 1 and 2.
    /// </summary>
    private GoodsData fuData1
    {
        get
        {
            GoodsData goodsData = null;
            if (equipIcon != null && equipIcon.Length > 0 && equipIcon[0].Length() > 0)
                goodsData = equipIcon[0][0].AS<GoodsIcon>().goodsData;
            return goodsData;
        }
    }
    private GoodsData fuData2
    {
        get
        {
            GoodsData goodsData = null;
            if (equipIcon != null && equipIcon.Length > 1 && equipIcon[1].Length() > 0)
                goodsData = equipIcon[1][0].AS<GoodsIcon>().goodsData;
            return goodsData;
        }
    }
    private GoodsData fuData3
    {
        get
        {
            GoodsData goodsData = null;
            if (equipIcon != null && equipIcon.Length > 2 && equipIcon[2].Length() > 0)
                goodsData = equipIcon[2][0].AS<GoodsIcon>().goodsData;
            return goodsData;
        }
    }

    /// <summary>
    /// Bound to equipList.ItemsSource in GetComponenet. AddIcon adds rows with AddNoUpdate, and
    /// RefreshView calls DelayUpdate once all rows are in.
    /// </summary>
    private ObservableCollection _ItemCollection;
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
    #endregion

    /// <summary>
    /// Rebuilds rightDataList from the role's bag. It sets jinJie from the filled slots, skips
    /// items that cannot go in a slot, and sorts the rest with SortData.
    /// </summary>
    private void LoadStaticInfo()
    {
        // A non-empty list is dropped and replaced, and an empty one is reused, so the method
        // always ends with a list that holds only this pass's items.
        if (rightDataList != null && rightDataList.Count > 0)
        {
            rightDataList.Clear();
            rightDataList = null;
        }
        if (null == rightDataList)
        {
            rightDataList = new List<GoodsData>();
        }

        // jinJie comes from the first non-null slot in order 1, 2, 3. If slot 0 is empty but slot
        // 1 is filled, slot 1's NewJinJie is used.
        jinJie = -1;
        if (fuData1 != null)
        {
            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(fuData1.GoodsID);
            if (vo != null)
            {
                jinJie = vo.NewJinJie;
            }
        }
        else if (fuData2 != null)
        {
            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(fuData2.GoodsID);
            if (vo != null)
            {
                jinJie = vo.NewJinJie;
            }
        }
        else if (fuData3 != null)
        {
            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(fuData3.GoodsID);
            if (vo != null)
            {
                jinJie = vo.NewJinJie;
            }
        }

        #region 获取玩家背包内的道具
        if (Global.Data.roleData != null)
        {
            if (Global.Data.roleData.GoodsDataList != null && Global.Data.roleData.GoodsDataList.Count > 0)
            {
                GoodsData tempdata = null;
                int tempCategoriy = -1;
                for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
                {
                    tempdata = Global.Data.roleData.GoodsDataList[i];
                    // Skips null entries, worn items (Using == 1) and any item already in a slot,
                    // matched by database Id, so one piece cannot be offered twice.
                    if (tempdata == null) continue;
                    if (tempdata.Using == 1) continue;
                    if (fuData1 != null && tempdata.Id == fuData1.Id) continue;
                    if (fuData2 != null && tempdata.Id == fuData2.Id) continue;
                    if (fuData3 != null && tempdata.Id == fuData3.Id) continue;
                    GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(tempdata.GoodsID);
                    if (vo == null) continue;
                    tempCategoriy = vo.Categoriy;
                    // Mode filter. With nowType 0, an item of Categoriy 5 or 20 passes and one of
                    // Categoriy 33 or 7 does not; with nowType 1, only mount equipment passes.
                    if ((nowType == 0 && ((tempCategoriy >= 11 && tempCategoriy < 33) || (tempCategoriy >= 0 && tempCategoriy <= 6))) ||
                         (nowType == 1 && EquipManager.IsMountEquip(vo)))
                    {
                        // Once slot 0 is filled, only items with the same GoodsID as slot 0 are
                        // listed; the category check below also drops them if slot 0's config
                        // cannot be found.
                        if (fuData1 == null || (fuData1 != null && fuData1.GoodsID == vo.ID))
                        {
                            if (fuData1 != null)
                            {
                                GoodVO fvo = ConfigVO<GoodVO>.Instance.GetData(fuData1.GoodsID);
                                if (fvo == null || fvo.Categoriy != tempCategoriy)
                                {
                                    continue;
                                }
                            }
                            // Only items with NewJinJie > 0 are listed. When jinJie is set, the
                            // NewJinJie must also match it; for example, with jinJie 4010, an item
                            // whose NewJinJie is 4020 is skipped.
                            if (vo.NewJinJie > 0)
                            {
                                if (jinJie > 0 && vo.NewJinJie != jinJie)
                                {
                                    continue;
                                }
                                rightDataList.Add(Global.Data.roleData.GoodsDataList[i]);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        if (rightDataList != null && rightDataList.Count > 0)
        {
            rightDataList.Sort(SortData);
        }
    }
    /// <summary>
    /// Comma-split "GuideEquip" system parameter, loaded on the first comparison and kept for the
    /// window's lifetime; it stays null and is looked up again on each comparison while the
    /// parameter is empty.
    /// </summary>
    private string[] guideEquips;
    /// <summary>
    /// Order: items whose config ID appears in guideEquips come first, in guideEquips order; the
    /// rest sort by config ID ascending, with the same ID sorted by Forge_level descending. With
    /// guideEquips ["500","300"], 500 sorts before 300 and both sort before 100. Two copies of 100
    /// at forge 9 and forge 3 come out 9 first. Only items whose config exists reach this, because
    /// LoadStaticInfo skips the rest.
    /// </summary>
    int SortData(GoodsData data1, GoodsData data2)
    {
        GoodVO vo1 = ConfigVO<GoodVO>.Instance.GetData(data1.GoodsID);
        GoodVO vo2 = ConfigVO<GoodVO>.Instance.GetData(data2.GoodsID);
        if (guideEquips == null)
        {
            string ss = ConfigSystemParam.GetSystemParamByName("GuideEquip");
            if (!string.IsNullOrEmpty(ss))
            {
                guideEquips = ss.Split(',');
            }
        }
        if (guideEquips != null)
        {
            if (guideEquips.IndexOf(vo1.ID.ToString()) >= 0 && guideEquips.IndexOf(vo2.ID.ToString()) >= 0)
            {
                return guideEquips.IndexOf(vo1.ID.ToString()).CompareTo(guideEquips.IndexOf(vo2.ID.ToString()));
            }
            else
            {
                if (guideEquips.IndexOf(vo1.ID.ToString()) >= 0)
                {
                    return -1;
                }
                if (guideEquips.IndexOf(vo2.ID.ToString()) >= 0)
                {
                    return 1;
                }
            }
        }

        if (vo1.ID == vo2.ID)
        {
            return data2.Forge_level.CompareTo(data1.Forge_level);



        }
        else
        {
            return vo1.ID.CompareTo(vo2.ID);


        }
    }
    /// <summary>
    /// Returns the window to empty. Each ClearEquip also recomputes the preview and fees;
    /// InitAllValue hides the remove buttons; RefreshView rebuilds the list from the bag;
    /// RefreshJinJieEquip then clears the preview, because all slots are empty.
    /// </summary>
    public void Reset()
    {
        btnLock = false;
        ClearEquip(0);
        ClearEquip(1);
        ClearEquip(2);
        needSprite.Clear();
        InitAllValue();
        RefreshView();
        RefreshJinJieEquip();
    }


    /// <summary>
    /// Must run after InitializeComponent has filled the m_ fields, because most of the assignments
    /// here alias them; it also wires every button handler of the window.
    /// </summary>
    private void GetComponenet()
    {

        m_ArchangelUICompositeCostBind = GetLabel("CompositeCostBind");

        m_Collider = m_HelpPartClose;
        m_HelpPanel = m_HelpPart;
        m_AboutTip = m_Btn_Help;
        m_xiaohaojinbiNum = m_LblNeedMoney;
        clearIcon1 = GetTMButton(BtnRemoveMain);
        clearIcon2 = GetTMButton(BtnRemoveLeft);
        clearIcon3 = GetTMButton(BtnRemoveRight);
        SubmitBtn = m_Btn_Submit;
        // Slot and preview containers are found by fixed child names, so the prefab must contain
        // zhuMain, fuLeft, fuRight and finMain with a SpriteSL each.
        zhuSprite = GetGameObject("zhuMain").GetComponent<SpriteSL>();
        fuSprite1 = GetGameObject("fuLeft").GetComponent<SpriteSL>();
        fuSprite2 = GetGameObject("fuRight").GetComponent<SpriteSL>();
        mainSprite = GetGameObject("finMain").GetComponent<SpriteSL>();
        needSprite = m_HeChengGoods.GetComponent<SpriteSL>();
        equipList = GetGameObject(GridList).GetComponent<ListBox>();
        m_equipPanel = GetGameObject(ScrollViewPanel).GetComponent<UIPanel>();
        m_ArchangelUICompositeIcon = m_SprCostIcon;

        ItemCollection = equipList.ItemsSource;

        m_AboutTip.MouseLeftButtonUp = delegate (GameObject s)
        {

            m_HelpPanel.SetActive(true);

        };

        UIEventListener.Get(m_Collider).onClick = delegate (GameObject s)
        {
            m_HelpPanel.SetActive(false);
        };

        // The mode switch is shown only when the MountGrade function is open; OpenHeChengEquip can
        // still call OnQieHuan directly while it is hidden.
        if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.MountGrade))
        {
            m_QieHuan.SetActive(true);
        }
        else
        {
            m_QieHuan.SetActive(false);
        }

        UIEventListener.Get(m_QieHuan).onClick = OnQieHuan;
        #region 回调
        // Close sets equipIcon and clearIcon to null, so they are created again here each time the
        // window is initialised.
        if (equipIcon == null)
        {
            equipIcon = new SpriteSL[3];
        }
        equipIcon[0] = zhuSprite;
        equipIcon[1] = fuSprite1;
        equipIcon[2] = fuSprite2;

        if (clearIcon == null)
        {
            clearIcon = new TMButton[3];
            clearIcon[0] = clearIcon1;
            clearIcon[1] = clearIcon2;
            clearIcon[2] = clearIcon3;
        }

        clearIcon1.MouseLeftButtonUp = delegate (GameObject s)
        {
            ClearEquip(0);
            RefreshView();
        };
        clearIcon2.MouseLeftButtonUp = delegate (GameObject s)
        {
            ClearEquip(1);
            RefreshView();
        };
        clearIcon3.MouseLeftButtonUp = delegate (GameObject s)
        {
            ClearEquip(2);
            RefreshView();
        };

        // Submit checks in order: the lock, every slot filled and still in the bag, the advance
        // fee affordable (isOverMoney opens a top-up guide when it is not), the needed material
        // present with all three slots filled, and no slot item worn. A worn item also triggers a
        // full Reset.
        SubmitBtn.MouseLeftButtonUp = delegate (GameObject s)
        {
            if (btnLock)
            {
                return;
            }
            if (!(isAllOnCaoWei()))
            {
                return;
            }
            if (!(isOverMoney()))
            {
                return;
            }

            if (!enoughItem || fuData1 == null || fuData2 == null || fuData3 == null)
            {
                Super.HintMainText(Localization.Get("STR_HECHENGCAILIAOBUZU6308"));
                return;
            }

            if (fuData1.Using == 1||fuData2.Using == 1||fuData3.Using == 1)
            {
                Super.HintMainText(Localization.Get("STR_WUPINYICHUANDAIBU4400"));
                Reset();
                return;
            }
            // The first dialog shows the four fees and the bound-currency name. If Gold covers
            // costBindMoney, one more confirmation sends the request; otherwise the shortfall is
            // charged from UserMoney. For example, with fees of 300 and Gold of 120, the shortfall
            // is 180; with UserMoney under 180 the top-up guide opens, otherwise a final
            // confirmation calls OnSubmit.
            TMUITool.MessageBox(string.Format(Localization.Get("STR_JINJIEJIANGXIAOHAOQIANG443"), chuanChengMoney, zhuijiaMoney, jingLianMoney, UIHelper.getBindYuanBaoName(), awakenMoney), s1 =>
            {
                if (!isOverBind)
                {
                    int cost = costBindMoney - Global.Data.roleData.Gold;

                    if (cost >= 0)
                    {
                        TMUITool.MessageBox(string.Format(Localization.Get("STR_XUYAOXIAOHAOZUANSHI5673"), cost) , s2 =>
                        {
                            //元宝不足打开充值窗口
                            if (Global.Data.roleData.UserMoney < cost)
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
                }
                else
                {
                    TMUITool.MessageBox(Localization.Get("STR_FUCAOWEISHANGDEZHUANG5674"), s5 =>
                    {
                        OnSubmit();
                    });
                }
            } , null, "", "", true);

        };

        #endregion
    }

    /// <summary>
    /// Flips nowType between 0 and 1, sets the switch's background image and label for the new
    /// mode, and then calls Reset, which empties the slots and rebuilds the list under the new
    /// filter.
    /// </summary>
    private void OnQieHuan(GameObject k)
    {
        nowType = 1 - nowType;

        ShowNetImage backGround = m_QieHuan.transform.FindChild("QieHuanBg").GetComponent<ShowNetImage>();
        UILabel anotherLabel = m_QieHuan.transform.FindChild("QieHuanLabel").GetComponent<UILabel>();
        if (nowType == 0)
        {
            backGround.URL = "NetImages/GameRes/MU2ImagesNew/NewMount/ZuoQiBeiBao.png";
            anotherLabel.text = Localization.Get("STR_RENWUZHUANGBEI166");
        }
        else
        {
            backGround.URL = "NetImages/GameRes/MU2ImagesNew/NewMount/RenWuZhuangBei.png";
            anotherLabel.text = Localization.Get("STR_ZUOQIZHUANGBEI5430");
        }
        Reset();

    }
    /// <summary>
    /// Collects the two side items only when both are present, plays the merge effect, and 1.2
    /// seconds later hides it and passes the side items to GoodsManager.UnloadGem. The request is
    /// sent from UnloadGem's callback and only if all three slots are still filled then, so
    /// clearing a slot during the delay stops the send.
    /// </summary>
    private void OnSubmit()
    {
        List<GoodsData> dataLsit = new List<GoodsData>();
        if (fuData2 != null && fuData3 != null)
        {
            dataLsit.Add(fuData2);
            dataLsit.Add(fuData3);
        }

        if (m_HeChengBoom_effect != null) m_HeChengBoom_effect.SetActive(true);

        UIHelper.DelayInvoke(1.2f, delegate (System.Object e1, System.EventArgs e2)
        {
            if (m_HeChengBoom_effect != null) m_HeChengBoom_effect.SetActive(false);
            if (dataLsit != null && dataLsit.Count > 0)
            {
                GoodsManager.UnloadGem(dataLsit, () =>
                {
                    if (fuData1 != null && fuData2 != null && fuData3 != null)
                        SendEquipJinJie(fuData1.Id, fuData2.Id, fuData3.Id);

                });
            }

        });

    }


    /// <summary>
    /// Fee state written by SetMoney and cleared by ResetMoney. isOver says whether the role owns
    /// costMoney of currency moneyType (-1 when none), and isOverBind says whether Gold covers
    /// costBindMoney.
    /// </summary>
    bool isOver = false;
    int moneyType = -1;
    int costMoney = 0;
    bool isOverBind = false;

    int chuanChengMoney = 0;//传承
    int zhuijiaMoney = 0;//追加
    int jingLianMoney = 0;//精炼
    int awakenMoney = 0;//觉醒
    int costBindMoney = 0;//总消耗
    /// <summary>
    /// Rechecks the advance fee against the currency the role owns now. The config is looked up by
    /// mainData's suit, which matches the one SetMoney used, because mainData's GoodsID is slot 0's
    /// NewJinJie. With no mainData, or no advance config, the last stored isOver is returned.
    /// </summary>
    private bool isOverMoney()
    {
        if (mainData != null)
        {
            GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(mainData.GoodsID);
            if (goodVO == null)
            {
                return false;
            }
            EquipAdvanceVO eavo = EquipAdvanceVO.GetVOBySuit(goodVO.SuitID);
            if (eavo != null)
            {
                int mType = eavo.MoneyType;
                int mType_cost = eavo.CostNum;

                isOver = Global.GetRoleOwnNumByCostType(mType) >= mType_cost;
            }

            // The guide window is chosen by moneyType as stored by SetMoney. Currency types other
            // than gold, bound gold, diamonds and bound diamonds show no guide, but submit is
            // still refused.
            if (!isOver)
            {
                switch ((CostType)moneyType)
                {
                    case CostType.JinBi:
                    case CostType.BJinBi:
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi);
                        break;
                    case CostType.YuanBao:
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                        break;
                    case CostType.BYuanBao:
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi);
                        break;
                }
            }
        }
        return isOver;
    }

    /// <summary>
    /// Each slot must hold an icon, and that icon's database id must still resolve through
    /// GoodsManager. An item used or removed after being placed fails here with the same hint as an
    /// empty slot.
    /// </summary>
    private bool isAllOnCaoWei()
    {
        if (equipIcon[0].Length() <= 0 || equipIcon[1].Length() <= 0 || equipIcon[2].Length() <= 0)
        {
            Super.HintMainText(Localization.Get("STR_CAOWEISHANGWEIZHUANGMAN6309"));
            return false;
        }
        else
        {
            GoodsData goodsData = equipIcon[0][0].AS<GoodsIcon>().goodsData;
            goodsData = GoodsManager.GetGoodsDataByDbID(goodsData.Id);
            if (goodsData == null)
            {
                Super.HintMainText(Localization.Get("STR_CAOWEISHANGWEIZHUANGMAN6309"));
                return false;
            }
            goodsData = equipIcon[1][0].AS<GoodsIcon>().goodsData;
            goodsData = GoodsManager.GetGoodsDataByDbID(goodsData.Id);
            if (goodsData == null)
            {
                Super.HintMainText(Localization.Get("STR_CAOWEISHANGWEIZHUANGMAN6309"));
                return false;
            }
            goodsData = equipIcon[2][0].AS<GoodsIcon>().goodsData;
            goodsData = GoodsManager.GetGoodsDataByDbID(goodsData.Id);
            if (goodsData == null)
            {
                Super.HintMainText(Localization.Get("STR_CAOWEISHANGWEIZHUANGMAN6309"));
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Refresh with the row scale tween enabled; used once when the window finishes loading.
    /// </summary>
    private void RefreshRightUI()
    {
        RefreshView(true);
    }


    /// <summary>
    /// Clears the three slot icons and hides their remove buttons without returning items to
    /// rightDataList or touching the preview.
    /// </summary>
    private void InitAllValue()
    {
        for (int i = 0; i < equipIcon.Length; i++)
        {
            equipIcon[i].Clear();

        }
        for (int i = 0; i < clearIcon.Length; i++)
        {
            NGUITools.SetActive(clearIcon[i].gameObject, false);
        }

    }
    /// <summary>
    /// Indexes outside 0..2 are ignored. The removed item is appended to rightDataList, although
    /// RefreshView, which every caller runs next, rebuilds that list from the bag anyway.
    /// </summary>
    private void ClearEquip(int index)
    {
        if (index >= 0 && index <= 2)
        {
            if (equipIcon[index].Length() > 0)
            {
                GoodsData tempdata = equipIcon[index][0].AS<GoodsIcon>().goodsData;

                rightDataList.Add(tempdata);

            }
            equipIcon[index].Clear();

            // The preview is recomputed before the fees because RefreshMoney reads mainData;
            // clearing slot 0 makes mainData null.
            RefreshJinJieEquip();


            NGUITools.SetActive(clearIcon[index].gameObject, false);
            // With slot 0 empty, all fees go to zero through SetMoney(null). Otherwise the four
            // fees are recomputed from mainData and only the bound-total label is rewritten here.
            if (fuData1 == null)
            {
                SetMoney(null);
            }
            else
            {
                RefreshMoney();
                costBindMoney = chuanChengMoney + zhuijiaMoney + jingLianMoney + awakenMoney;
                isOverBind = Global.Data.roleData.Gold >= costBindMoney;

                string result = string.Empty;

                if (isOverBind)
                {
                    result = costBindMoney.ToString();
                }
                else
                {
                    result = "[f94f4f]" + costBindMoney + "[-]";
                }
                m_ArchangelUICompositeCostBind.text = result;
            }

        }
    }
    /// <summary>
    /// Places gd in slot index. Null items and items without config are ignored, and side slots
    /// refuse items with EquipAwakeLevel &gt; 0: an awakened piece dropped on slot 1 shows a hint
    /// and the slot stays as it was.
    /// </summary>
    private void AddequipGoodsIcon(GoodsData gd, int index)
    {

        if (gd == null) return;
        GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
        if (vo == null) return;

        if (index > 0 && gd.EquipAwakeLevel > 0)
        {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_UPGRADENOFU"));
            return;
        }

        //添加图标
        equipIcon[index].Clear();

        clearIcon[index].gameObject.SetActive(true);
        string url = Super.GetGoodsImageURLFromIconCode(Super.GetIconCode(vo), "NetImages/GameRes/");
        GoodsIcon icon = GetGoodsIcon(gd);
        icon.SetPartent(equipIcon[index].transform);
        icon.OnMouseButtonUp = delegate (GameObject s)
        {
            TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.DaTianShi, icon.goodsData);
        };

        // A selection event of IDType 6 on a slotted icon empties that same slot, just as its
        // remove button does.
        icon.DPSelectedItem = delegate (object s, DPSelectedItemEventArgs e)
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
        NGUITools.SetActive(clearIcon[index].gameObject, true);
        // RefreshJinJieEquip must run before SetMoney, because SetMoney's fee step reads the
        // mainData it rebuilds.
        RefreshJinJieEquip();
        SetMoney(gd);
    }

    /// <summary>
    /// Rebuilds the bag list: it reloads rightDataList, destroys the previous rows from the end,
    /// clears the collection and creates one row per listed item, with each row's state set by
    /// whether any slot is still empty.
    /// </summary>
    private void RefreshView(bool playAnim = false)
    {
        LoadStaticInfo();

        if (ItemsList != null && ItemsList.Count > 0)
        {
            for (int i = ItemsList.Count - 1; i >= 0; --i)
            {
                if (ItemsList[i].gameObject != null)
                {
                    DestroyImmediate(ItemsList[i].gameObject);

                }
            }
            ItemsList.Clear();
        }
        ItemCollection.Clear();
        if (null != rightDataList && rightDataList.Count > 0)
        {
            GoodsData goodsData = null;
            for (int i = 0; i < rightDataList.Count; i++)
            {
                goodsData = rightDataList[i];
                if(null != goodsData)
                {
                    #region 数据装备判断
                    GoodVO goodsInfo = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
                    if (goodsInfo == null)
                    {
                        continue;
                    }
                    #endregion

                    //View
                    HeChengEquipItem item = AddIcon(goodsData);
                    if (item != null)
                    {
                        // Row and button names carry the item's index in rightDataList, so
                        // HeChengEquipItem3 is always the fourth listed item after sorting.
                        item.Name = "HeChengEquip" + i;
                        item.m_fangruBtn.gameObject.name = "HeChengEquipItem" + i;
                        if (playAnim)
                        {
                            TweenScale tween = item.transform.Find("Parent").gameObject.GetComponent<TweenScale>();
                            // Rows grow in one after another: row i starts after 0.3 + (i + 1) *
                            // 0.1 seconds, so the first row waits 0.4 s and the fifth 0.8 s.
                            // Without animation, the tween is stopped and the scale is set to one.
                            tween.delay = 0.3f + (i + 1) * 0.1f;
                            tween.enabled = true;
                            tween.PlayForward();
                        }
                        else
                        {
                            Transform tra = item.transform.Find("Parent");
                            if (tra != null)
                            {
                                TweenScale tween = tra.gameObject.GetComponent<TweenScale>();
                                tween.enabled = false;
                                tra.localScale = Vector3.one;
                            }
                        }
                        item.SetBtnState(fuData1 == null || fuData2 == null || fuData3 == null);
                    }
                }
            }
        }

        ItemCollection.DelayUpdate();
        // Stops any running spring and puts the panel at a fixed position with zero clip offset,
        // so the list starts at its top after every rebuild.
        SpringPanel spring = m_equipPanel.gameObject.GetComponent<SpringPanel>();
        if (spring != null)
        {
            spring.enabled = false;
        }
        m_equipPanel.transform.localPosition = new Vector3(-70, -30);
        m_equipPanel.clipOffset = Vector2.zero;

    }
    
    /// <summary>
    /// Prices an advance from item gd. With null, both labels read 0 and all fee state is cleared.
    /// Otherwise the result item is gd's NewJinJie, and its suit's EquipAdvanceVO gives the fee
    /// currency and amount. The four summed fees come from mainData.
    /// </summary>
    private void SetMoney(GoodsData gd)
    {
        if (gd == null)
        {
            m_xiaohaojinbiNum.text = "0";
            m_ArchangelUICompositeCostBind.text = "0";

            ResetMoney();

            return;
        };

        GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
        int gd_job = -1;
        if (vo != null)
        {
            gd_job = vo.NewJinJie;
        }
        // An item with NewJinJie <= 0, a missing result config or a missing advance config falls
        // through to ResetMoney, so all fees read as zero.
        if (gd_job > 0)
        {
            GoodVO jobInfo = ConfigVO<GoodVO>.Instance.GetData(gd_job);
            if (jobInfo != null)
            {
                EquipAdvanceVO eavo = EquipAdvanceVO.GetVOBySuit(jobInfo.SuitID);
                if (eavo != null)
                {
                    RefreshMoney();

                    int mType = eavo.MoneyType;
                    int mType_cost = eavo.CostNum;

                    bool cost = false;

                    string costtype = GetCostType(mType);

                    if (!string.IsNullOrEmpty(costtype))
                    {
                        m_ArchangelUICompositeIcon.spriteName = costtype;
                    }
                    // The fee is shown plain when the role owns enough and in colour markup
                    // otherwise; for a cost of 500 with 320 owned, the label shows 500 marked up
                    // and isOver is false.
                    cost = Global.GetRoleOwnNumByCostType(mType) >= mType_cost;
                    string result = string.Empty;

                    if (cost)
                    {
                        result = mType_cost.ToString();
                    }
                    else
                    {
                        result = "[f94f4f]" + mType_cost + "[-]";
                    }
                    m_xiaohaojinbiNum.text = result;
                    isOver = cost;
                    moneyType = mType;
                    costMoney = mType_cost;



                    costBindMoney = chuanChengMoney + zhuijiaMoney + jingLianMoney + awakenMoney;

                    if (Global.Data != null && Global.Data.roleData != null)
                    {
                        isOverBind = Global.Data.roleData.Gold >= costBindMoney;
                    }

                    if (isOverBind)
                    {
                        result = costBindMoney.ToString();
                    }
                    else
                    {
                        result = "[f94f4f]" + costBindMoney + "[-]";
                    }
                    m_ArchangelUICompositeCostBind.text = result;



                    if (Global.Data != null && Global.Data.roleData != null)
                    {
                        if (Global.Data.roleData.Occupation > -1)
                        {


                            GoodsData goodsData = null;
                            if (vo != null)
                            {
                                goodsData = eavo.GetGoodDataByOcc((int)vo.ToOccupation);
                            }

                            // enoughItem starts true and changes only for a result that is not
                            // mount equipment and whose advance config names a material for
                            // vo.ToOccupation; mount results never block on material.
                            enoughItem = true;

                            if (goodsData != null)
                            {
                                #region 非坐骑装备判断
                                if (!EquipManager.IsMountEquip(jobInfo))
                                {
                                    needSprite.Clear();
                                    GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
                                    if (goodVO == null)
                                    {
                                        enoughItem = true;
                                        return;
                                    }
                                    needSprite.gameObject.SetActive(true);
                                    string url = Super.GetGoodsImageURLFromIconCode(Super.GetIconCode(goodVO), "NetImages/GameRes/");
                                    GoodsIcon icon = GetGoodsIcon(gd);
                                    icon.SetPartent(needSprite.transform);
                                    icon.goodsData = goodsData;
                                    // The required count must be read before GCount is overwritten
                                    // with the owned total. For example, config GCount 3 with 2
                                    // owned sets NeedGoodsCount 3, GCount 2 and enoughItem false.
                                    icon.NeedGoodsCount = goodsData.GCount;
                                    goodsData.GCount = GoodsManager.GetTotalGoodsCountByID(goodsData.GoodsID);

                                    #region 刷新装备合成时、刷新玩家身上道具的数量
                                    if (goodsData.GCount >= icon.NeedGoodsCount)
                                    {
                                        enoughItem = true;
                                    }
                                    else
                                    {
                                        enoughItem = false;
                                    }
                                    #endregion

                                    icon.OnMouseButtonUp = delegate (GameObject s)
                                    {
                                        TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.DaTianShi, icon.goodsData);
                                    };
                                }
                                #endregion
                            }




                        }
                    }

                }
                else
                {
                    ResetMoney();
                }
            }

        }
        else
        {
            ResetMoney();
        }
    }

    private void SetMoneyChuanCheng()
    {
        if (mainData == null)
        {
            return;
        }
        // Transfer fee from the preview's Forge_level; all four fee setters keep their previous
        // value when mainData is null.
        chuanChengMoney = Global.GetChuanchengMoney(mainData.Forge_level, 1);
    }

    /// <summary>
    /// Recomputes the four fee fields from mainData; callers must then add them into costBindMoney
    /// themselves.
    /// </summary>
    private void RefreshMoney()
    {
        SetMoneyChuanCheng();
        SetZhuiJia();
        SetJingLian();
        SetAwaken();
    }

    /// <summary>
    /// The awaken cost string gives the second comma field when a comma is present, or else the
    /// whole string: "x,250" and "250" both give 250. A text that does not parse, or a missing
    /// string, gives 0.
    /// </summary>
    private void SetAwaken()
    {
        if (mainData == null)
        {
            return;
        }
        int awakenCost = 0;
        string strAwakenCost = EquipAwakenData.GetChuanChengCost(mainData);
        if (strAwakenCost != null)
        {
            if (strAwakenCost.Contains(","))
            {
                string[] s = strAwakenCost.Split(',');
                if (s != null && s.Length > 1)
                {
                    int.TryParse(s[1], out awakenCost);
                }
            }
            else
            {
                int.TryParse(strAwakenCost, out awakenCost);
            }
        }
        awakenMoney = awakenCost;

    }
    private void SetZhuiJia()
    {
        if (mainData == null)
        {
            return;
        }
        zhuijiaMoney = LianLuZhuiJiaLogic.GetZhuiJiaCost(mainData);
    }
    /// <summary>
    /// Refining fee taken from the "JingLianChuanChengZhuanShi" array at slot 0's SuitID - 1, so
    /// SuitID 3 reads the third entry; it applies only when isNotAllZero finds a refined material,
    /// and is 0 otherwise. mainData being set means slot 0 is filled.
    /// </summary>
    private void SetJingLian()
    {
        if (mainData == null)
        {
            return;
        }
        var jingLianOfMoney = ConfigSystemParam.GetSystemParamIntArrayByName("JingLianChuanChengZhuanShi", ',');

        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(fuData1.GoodsID);
        if (isNotAllZero())
        {
            jingLianMoney = jingLianOfMoney[goodVO.SuitID - 1];
        }
        else
        {
            jingLianMoney = 0;
        }
    }

    /// <summary>
    /// True only when all three slots are filled and at least one Refining_Props value in any of
    /// them is above zero.
    /// </summary>
    private bool isNotAllZero()
    {
        if (fuData1 != null && fuData2 != null && fuData3 != null)
        {
            foreach (var item in fuData1.Refining_Props)
            {
                if (item.Value > 0)
                {
                    return true;
                }
            }
            foreach (var item in fuData2.Refining_Props)
            {
                if (item.Value > 0)
                {
                    return true;
                }
            }
            foreach (var item in fuData3.Refining_Props)
            {
                if (item.Value > 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Clears every fee field and both affordability flags, and removes the needed-material icon;
    /// enoughItem keeps its last value.
    /// </summary>
    private void ResetMoney()
    {
        moneyType = -1;
        costMoney = 0;
        chuanChengMoney = 0;
        zhuijiaMoney = 0;
        jingLianMoney = 0;
        awakenMoney = 0;
        costBindMoney = 0;

        needSprite.Clear();
        isOver = false;
        isOverBind = false;
    }

    /// <summary>
    /// Maps a CostType to the atlas sprite name for the fee icon. DragonMoney gives an empty name,
    /// which SetMoney skips, so the icon keeps its previous sprite; unlisted types are resolved by
    /// UIHelper.
    /// </summary>
    private string GetCostType(int moneyType)
    {
        string result = string.Empty;

        switch ((CostType)moneyType)
        {
            case CostType.JinBi:
                {
                    result = "Gold";
                }
                break;
            case CostType.RongLianZhi:
                {
                    result = "Motie";
                }
                break;
            case CostType.ChengJiu:
                {
                    result = "Chengjiuyinji";
                }
                break;
            case CostType.ShengWang:
                {
                    result = "JingJiChangBI";
                }
                break;
            case CostType.PVE:
                {
                    result = "YongZheBi";
                }
                break;
            case CostType.JingLing:
                {
                    result = "HuoBi_JingLingDaiBi";
                }
                break;
            case CostType.ZhanHun:
                {
                    result = "HuoBi_ZhanHunDaiBi";
                }
                break;
            case CostType.ShiLian:
                {
                    result = "YongZheBi";
                }
                break;
            case CostType.ZhanChangBi:
                {
                    result = "ZhangChangBi";
                }
                break;
            case CostType.HunJing:
                {
                    result = "HuoBi_HunJing";
                }
                break;
            case CostType.YuanBao:
                {
                    result = "Zuanshi";
                }
                break;
            case CostType.BJinBi:
                {
                    result = "Gold";
                }
                break;
            case CostType.BYuanBao:
                {
                    result = "Bangzuan";
                }
                break;
            case CostType.ZhanGong:
                {
                    result = "Zhangong";
                }
                break;
            case CostType.XunBaoJiFen:
                {
                    result = "XunBaoJifen";
                }
                break;
            case CostType.DragonMoney:
                break;
            default:
                {
                    result = UIHelper.GetCurrencyAtlasSpriteName((CostType)moneyType);
                }
                break;

        }
        return result;
    }


    /// <summary>
    /// Puts gd in the first empty slot in order 0, 1, 2. Side slots fill only when slot 0 has data.
    /// With all three full, nothing happens; with slot 0 full and slot 1 empty, gd goes to slot 1.
    /// </summary>
    private void AddEquip(GoodsData gd)
    {
        if(gd == null)
        {
            return;
        }
        if (equipIcon[0].Length() > 0)
        {
            if (equipIcon[1].Length() > 0)
            {
                if (equipIcon[2].Length() <= 0 && fuData1 != null)
                    AddequipGoodsIcon(gd, 2);
            }
            else
            {
                if (fuData1 != null)
                    AddequipGoodsIcon(gd, 1);
            }
        }
        else
        {
            AddequipGoodsIcon(gd, 0);
        }
    }

    /// <summary>
    /// Row last used to add an item; a second click on the same row is ignored. Because RefreshView
    /// builds new rows, this mainly blocks repeat clicks on a row before the list is rebuilt.
    /// </summary>
    private HeChengEquipItem temp;
    #region 数据刷新

    /// <summary>
    /// 创建装备显示
    /// </summary>
    private HeChengEquipItem AddIcon(GoodsData goodsData)
    {
        if(goodsData == null)
        {
            return null;
        }
         
        HeChengEquipItem equipItem = null;
        string url = null;
        GoodVO goodsInfo = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        if (goodsInfo != null)
        {
            int categoriy = goodsInfo.Categoriy;
            bool inester = ((categoriy >= 11 && categoriy < 33) || (categoriy >= 0 && categoriy <= 6));
            bool mountEquip = EquipManager.IsMountEquip(goodsInfo);

            if ((nowType == 0 && inester) || (nowType == 1 && mountEquip))
            {
                url = Super.GetGoodsImageURLFromIconCode(Super.GetIconCode(goodsInfo), "NetImages/GameRes/");
                int tempCategoriy = goodsInfo.Categoriy;

                equipItem = U3DUtils.NEW<HeChengEquipItem>("LianLu/HeChengEquipItem");
                if (equipItem != null)
                {
                    if (ItemCollection != null)
                        ItemCollection.AddNoUpdate(equipItem);
                    //装备Icon

                    equipItem.EquipIcon = GetGoodsIcon(goodsData);
                    equipItem.EquipIcon.SetPartent(equipItem.IconArea);
                    equipItem.EquipIcon.transform.localPosition = Vector3.zero;

                    //装备名称
                    equipItem.TxtEquipName.Text = UIHelper.FormatGoodsName(goodsData);

                    equipItem.EquipIcon.OnMouseButtonUp = delegate (GameObject s)
                    {
                        if (equipItem.EquipIcon != null)
                        {
                            // The tip owner type depends on the row's isShowBtn flag, which
                            // SetBtnState sets while any slot is empty.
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
                        // A selection event of IDType 5 on a row adds its item and refreshes at
                        // once; the row's button does the same but refreshes 0.1 seconds later.
                        equipItem.EquipIcon.DPSelectedItem = delegate (object s, DPSelectedItemEventArgs e)
                        {
                            if (e.IDType == 5)
                            {
                                if (temp == equipItem)
                                {
                                    return;
                                }
                                temp = equipItem;
                                if (equipItem == null || equipItem.EquipIcon == null)
                                {
                                    return;
                                }

                                GoodsIcon icon = equipItem.EquipIcon;
                                if (null == icon)
                                {
                                    return;
                                }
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
                        equipItem.m_fangruBtn.MouseLeftButtonUp = delegate (GameObject s)
                        {
                            if (temp == equipItem)
                            {
                                return;
                            }

                            temp = equipItem;

                            if (equipItem == null || equipItem.EquipIcon == null)
                            {
                                return;
                            }

                            GoodsIcon icon = equipItem.EquipIcon;
                            if (null == icon)
                            {
                                return;
                            }
                            if (icon.goodsData != null)
                            {
                                AddEquip(icon.goodsData);
                                UIHelper.DelayInvoke(0.1f, delegate (System.Object s1, System.EventArgs e) {
                                    RefreshView();
                                });
                            }
                        };
                    }
                }
            }
        }

        if (equipItem != null)
        {
            ItemsList.Add(equipItem);
        }
        return equipItem;
    }

    #endregion
    #region 数据刷新





    /// <summary>
    /// 设置大天使义胄效果
    /// </summary>
    private void AddJinJieGoodsIcon(GoodsData gd)
    {
        GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
        if (vo == null) return;
        string url = Super.GetGoodsImageURLFromIconCode(Super.GetIconCode(vo), "NetImages/GameRes/");
        GoodsIcon icon = null;
        if (mainSprite.Length() > 0)
        {
            icon = mainSprite[0].gameObject.GetComponent<GoodsIcon>();
        }
        else
        {
            icon = GetGoodsIcon(gd);
        }
        if (icon != null)
        {
            icon.goodsData = gd;
            icon.SetPartent(mainSprite.transform);

            icon.ForceShowUseSprite();
            icon.OnMouseButtonUp = delegate (GameObject s)
            {
                TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData);
            };
        }
    }
    /// <summary>
    /// 刷新大天使义胄显示
    /// </summary>
    private void RefreshJinJieEquip()
    {
        if (fuData1 != null || fuData2 != null || fuData3 != null)
        {
            if (fuData1 != null)
            {
                //进阶主装备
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

            if (fuData1 != null && fuData2 != null && fuData3 != null)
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
    /// <summary>
    /// 创建大天使义胄
    /// </summary>
    private GoodsData AddNewDaTianShi()
    {
        GoodsData goodsData = null;
        if (fuData1 != null)//进阶主装备
        {
            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(fuData1.GoodsID);
            if (vo == null || vo.NewJinJie <= 0) return null;//没进阶直接返回

            JingLianShuXingVO shuXingVo = JingLianShuXingVO.GetJingLianShuXingVO(vo.JingLianID);//精炼属性

            // Refine keys are the text before the first comma of each ';'-separated entry; for
            // example, "101,5;102,8" gives keys 101 and 102. A repeated key, or one that is not a
            // number, throws here.
            string[] jingLians = shuXingVo.JinBiShuXing.Split(';');
            Dictionary<long, double> list = new Dictionary<long, double>();

            for (int i = 0; i < jingLians.Length; i++)
            {
                list.Add(long.Parse(jingLians[i].Split(',')[0]), 0);
            }

            GoodVO mainVo = ConfigVO<GoodVO>.Instance.GetData(vo.NewJinJie);//主装备进阶后的装备GoodsVO
            int forge_level = 0;//强化等级
            int AppendPropLev = 0;//锻造等级
            string ZhuiJiaDic = string.Empty;//锻造追加数据
            if (mainVo != null)
            {
                int zhucailiao_binding = 0;
                int zhucailiao_lucky = 0;
                int zhucailiao_awake = 0;
                Dictionary<long, double> shuxing = new Dictionary<long, double>();
                if (fuData1 != null)
                {
                    if (fuData1.Forge_level > forge_level)
                    {
                        forge_level = fuData1.Forge_level;
                    }
                    if(fuData1.Binding == 1)
                    {
                        zhucailiao_binding = 1;
                    }
                    if (fuData1.Lucky > zhucailiao_lucky)
                    {
                        zhucailiao_lucky = fuData1.Lucky;
                    }
                    if (fuData1.EquipAwakeLevel > zhucailiao_awake)
                    {
                        zhucailiao_awake = fuData1.EquipAwakeLevel;
                    }
                    // Slot 0 sets a starting value for every refine key, with 0 where it has none;
                    // slots 1 and 2 raise a key only to a higher value, so each key ends at its
                    // maximum over the three.
                    foreach (var item in list)
                    {
                        if (fuData1.Refining_Props.ContainsKey(item.Key))
                        {
                            shuxing.Add(item.Key, fuData1.Refining_Props[item.Key]);
                        }
                        else
                        {
                            shuxing.Add(item.Key, 0);
                        }
                    }
                }
                if (fuData2 != null)
                {
                    if (fuData2.Forge_level > forge_level)
                    {
                        forge_level = fuData2.Forge_level;
                    }
                    if (fuData2.Binding == 1)
                    {
                        zhucailiao_binding = 1;
                    }
                    if (fuData2.Lucky > zhucailiao_lucky)
                    {
                        zhucailiao_lucky = fuData2.Lucky;
                    }
                    if (fuData2.EquipAwakeLevel > zhucailiao_awake)
                    {
                        zhucailiao_awake = fuData2.EquipAwakeLevel;
                    }
                    foreach (var item in list)
                    {
                        if (fuData2.Refining_Props.ContainsKey(item.Key))
                        {
                            if (shuxing[item.Key] < fuData2.Refining_Props[item.Key])
                            {
                                shuxing[item.Key] = fuData2.Refining_Props[item.Key];
                            }
                        }
                    }
                }
                if (fuData3 != null)
                {
                    if (fuData3.Forge_level > forge_level)
                    {
                        forge_level = fuData3.Forge_level;
                    }
                    if (fuData3.Binding == 1)
                    {
                        zhucailiao_binding = 1;
                    }
                    if (fuData3.Lucky > zhucailiao_lucky)
                    {
                        zhucailiao_lucky = fuData3.Lucky;
                    }
                    if (fuData3.EquipAwakeLevel > zhucailiao_awake)
                    {
                        zhucailiao_awake = fuData3.EquipAwakeLevel;
                    }
                    foreach (var item in list)
                    {
                        if (fuData3.Refining_Props.ContainsKey(item.Key))
                        {
                            if (shuxing[item.Key] < fuData3.Refining_Props[item.Key])
                            {
                                shuxing[item.Key] = fuData3.Refining_Props[item.Key];
                            }
                        }
                    }
                }

                if (goodsData == null)
                {
                    goodsData = new GoodsData();
                }
                goodsData.Forge_level = forge_level;
                goodsData.GoodsID = mainVo.ID;
                goodsData.ExcellenceDic = fuData1.ExcellenceDic;
                goodsData.Using = 0;
                goodsData.nIdentified = 1;
                goodsData.Binding = zhucailiao_binding;
                goodsData.Lucky = zhucailiao_lucky;//幸运
                goodsData.EquipAwakeLevel = zhucailiao_awake;
                goodsData.Refining_Props = shuxing;

                EquipAdvanceVO jobVo = EquipAdvanceVO.GetVOBySuit(mainVo.SuitID);//根据装备ID 获取进阶套装信息
                if (jobVo != null)
                {
                    string tempStr = jobVo.GetEquipBaoShi(mainVo.Categoriy);
                    goodsData.Jewellist = tempStr;
                }
                // ZhuiJiaDic comes from the slot with the highest AppendPropLev, and the earlier
                // slot wins a tie. When all three are at level 0, ZhuiJiaDic is left unset and
                // AppendPropLev is 0.
                if (fuData1.AppendPropLev > AppendPropLev)
                {
                    AppendPropLev = fuData1.AppendPropLev;
                    goodsData.ZhuiJiaDic = fuData1.ZhuiJiaDic;
                }
                if (fuData2 != null && fuData2.AppendPropLev > AppendPropLev)
                {
                    AppendPropLev = fuData2.AppendPropLev;
                    goodsData.ZhuiJiaDic = fuData2.ZhuiJiaDic;
                }
                if (fuData3 != null && fuData3.AppendPropLev > AppendPropLev)
                {
                    AppendPropLev = fuData3.AppendPropLev;
                    goodsData.ZhuiJiaDic = fuData3.ZhuiJiaDic;
                }
                goodsData.AppendPropLev = AppendPropLev;
            }
        }
        return goodsData;
    }


    /// <summary>
    /// 最大值
    /// </summary>
    double GetMax(double a, double b, double c)
    {
        double max = 0;
        if (a > b)
        {
            max = a;
        }
        else
        {
            max = b;
        }

        if (max < c)
        {
            max = c;
        }
        return max;
    }
    #endregion

    /// <summary>
    /// Sends the role id and the three database ids joined with ':' in slot order. btnLock is set
    /// even when the send is skipped because play has not started or no network exists, so the
    /// press stays locked until Reset or OnEnable.
    /// </summary>
    private void SendEquipJinJie(long Id1, long Id2, long Id3)
    {
        if (!btnLock)
        {
            if (!Global.Data.PlayGame)
                return;
            if (GameUIFrameLogic.GetInstance().Net == null)
                return;
            string tempStr = TMTools.GetStringWithSplitStr(":", Global.Data.roleData.RoleID, Id1, Id2, Id3);
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_EQUIP_ADVANCE, tempStr);
        }
        btnLock = true;
    }

    /// <summary>
    /// Unity calls this when the window object becomes active, which frees the press lock for a
    /// reopened window.
    /// </summary>
    void OnEnable()
    {
        btnLock = false;
    }
    /// <summary>
    /// Only a success is recorded: SuccessEffectPanel is switched off and on so its effect replays,
    /// a sound plays, and the result and new id are stored for Update to show after BACKTIMEMAX.
    /// </summary>
    public void HandJinJie(bool ret, long equipID)
    {
        if (ret)
        {
            GetGameObject("SuccessEffectPanel").SetActive(false);
            GetGameObject("SuccessEffectPanel").SetActive(true);
            RalroTiaManager.Instance.PlaySound("HUD_Synthesis_Success");
            newRet = ret;
            newEquipID = equipID;
            isBackTime = true;
        }
    }

    /// <summary>
    /// Restarts the success or failure effect by toggling it off and on. When the new id resolves
    /// to a bag item, the item is shown in the award tip window.
    /// </summary>
    private void JinJieSuccess()
    {
        GameObject effect = null;
        if (newRet)
        {
            effect = GetGameObject("HeChengChengGong_effect");
        }
        else
        {
            effect = GetGameObject("HeChengShiBai_effect");
        }
        if (effect != null)
        {
            effect.SetActive(false);
            effect.SetActive(true);
        }

        if (newEquipID > 0)
        {
            GoodsData goodsData = GoodsManager.GetGoodsDataByDbID(newEquipID);
            if (goodsData != null)
            {
                NotifyMsgWithGoodsData goodsMsg = new NotifyMsgWithGoodsData();
                goodsMsg.goodsDataList = new List<GoodsData>();
                goodsMsg.goodsDataList.Add(goodsData);

                PlayZone.GetInstance().AwardTipsDatas.Add(goodsMsg);
                PlayZone.GetInstance().OpenAwardTipsWindow(false);
                goodsMsg = null;
            }
        }
    }

    /// <summary>
    /// Counts frame time while a reply is pending. With deltas of 0.4, 0.4 and 0.3 it fires on the
    /// third frame, at 1.1 s, and the count restarts from 0 rather than carrying the extra 0.1.
    /// </summary>
    public override void Update(float deltaTime)
    {
        if (isBackTime)
        {
            m_TimeDetla += deltaTime;
            if (m_TimeDetla >= BACKTIMEMAX)
            {
                m_TimeDetla = 0.0f;
                isBackTime = false;
                JinJieSuccess();
                newRet = false;
                newEquipID = 0;
            }
        }
    }

    /// <summary>
    /// Adds data to the first free slot and rebuilds the list; null is ignored.
    /// </summary>
    public void RefreshMainData(GoodsData data)
    {
        if (data == null)
        {
            return;
        }

        AddEquip(data);
        RefreshView();
    }
    /// <summary>
    /// Seconds between a success reply and the result effect and award tip.
    /// </summary>
    private const int BACKTIMEMAX = 1;

    /// <summary>
    /// Opens the window and, when it is open, places data in a slot. For mount equipment OnQieHuan
    /// flips nowType rather than setting it, so this reaches mode 1 only when the window is in mode
    /// 0.
    /// </summary>
    public static void OpenHeChengEquip(GoodsData data)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_HeCheng_Equip, true, true);
        HeChengEquipLogic uiInstance = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_HeCheng_Equip) as HeChengEquipLogic;
        if (uiInstance != null)
        {
            if (uiInstance.isOpen())
            {
                bool mountEquip = EquipManager.IsMountEquip(data);
                if (mountEquip)
                {
                    uiInstance.OnQieHuan(uiInstance.m_QieHuan);
                }
                uiInstance.RefreshMainData(data);
            }
        }
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_HeCheng_Equip;
    }
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }
    /// <summary>
    /// A window already open is closed first so its references are released; the prefab is then
    /// loaded and the window opened with its sound.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;

        if (isOpen())
            Close();

        base.Open();
        LoadUIByPath(UIConst.UI_HECHENG_EQUIP_PATH);

        OpenForm();
        RalroTiaManager.Instance.PlaySound("INTERFACE_Mainmenu_OpenSynthesis");
    }



    /// <summary>
    /// On a failed load, closes the window. Otherwise it looks up every prefab child by name, keeps
    /// the extra diamond checkbox hidden, and finally calls GetComponenet, which needs these fields
    /// filled.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        m_Btn_Help = GetTMButton(Btn_Help);
        m_Btn_PiLiangAdd = GetTMButton(Btn_PiLiangAdd);
        m_Btn_PiLiangRed = GetTMButton(Btn_PiLiangRed);
        m_Btn_Submit = GetTMButton(Btn_Submit);
        m_Btn_Submit2 = GetTMButton("Btn_Submit2");
        m_Btn_UseBindingCaiLiao = GetTMButton(Btn_UseBindingCaiLiao);
        m_Btn_UseDiamon = GetTMButton("Btn_UseDiamon");
        GetGameObject("SprCheckBoxSelectDiamon").SetActive(false);
        m_SprCheckBoxSelect = GetSprite(SprCheckBoxSelect);
        m_SprCostIcon = GetSprite(SprCostIcon);
        m_Lbl_PiLiangCount = GetLabel(Lbl_PiLiangCount);
        m_LblChengGonglv = GetLabel(LblChengGonglv);
        m_LblItemName = GetLabel(LblItemName);
        m_LblItemInfo = GetLabel(LblItemInfo);
        m_LblNeedMoney = GetLabel(LblNeedMoney);
        m_Icon_0 = GetGameObject(Icon_0);
        m_Icon_1 = GetGameObject(Icon_1);
        m_Icon_2 = GetGameObject(Icon_2);
        m_Icon_3 = GetGameObject(Icon_3);
        m_HelpPart = GetGameObject(HelpPart);
        m_HelpPartClose = GetGameObject(HelpPartClose);
        m_ScrollBar = GetGameObject(ScrollBar);
        m_GoodsItem = GetGameObject(GoodsItem);
        m_ItemIcon = GetGameObject(ItemIcon);
        m_ScrollBarBoxCollider = GetGameObject(ScrollBarBoxCollider);
        m_HeChengGoods = GetGameObject(HeChengGoods);
        m_QieHuan = GetGameObject(n_QieHuan);
        m_ScrollViewPanel = GetUIScrollView(ScrollViewPanel);

        GetComponenet();

    }


    /// <summary>
    /// Runs the animated list refresh, then clears the slots and hides the remove buttons for an
    /// empty starting state.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        RefreshRightUI();
        InitAllValue();
    }

    /// <summary>
    /// Releases slot, button, row and list references before base.Close. GetComponenet recreates
    /// equipIcon and clearIcon on the next initialisation, and LoadStaticInfo recreates
    /// rightDataList.
    /// </summary>
    public override void Close()
    {
        int i = 0;
        if (equipIcon != null)
        {
            i = equipIcon.Length - 1;
            for (; i >= 0; i--)
            {
                equipIcon[i] = null;
            }
            equipIcon = null;
        }

        if (clearIcon != null)
        {
            i = clearIcon.Length - 1;
            for (; i >= 0; i--)
            {
                clearIcon[i] = null;
            }
            clearIcon = null;
        }

        if (ItemsList != null)
        {
            i = ItemsList.Count - 1;
            for (; i >= 0; --i)
            {
                ItemsList[i] = null;
            }

            ItemsList = null;
        }
        if (rightDataList != null)
        {
            i = rightDataList.Count - 1;
            for (; i >= 0; --i)
            {
                rightDataList[i] = null;
            }
            rightDataList = null;
        }
        base.Close();
    }
}
