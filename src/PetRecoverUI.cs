/*
 * Runs the pet recovery window. The player fills five top slots with pet items, either through a
 * scrollable picker or through an auto-select pass that follows three saved quality toggles. The
 * window shows the coin total those items would return and sends the chosen item IDs to the
 * server. Open loads the layout, and InitializeComponent binds widgets and handlers through
 * GetComponent. OnUILoadFinish then builds the slots, the hidden picker rows, the toggle state and
 * the reward icons. clipItemDic is the shared record of items committed for recovery; the recover
 * button starts PlayRecoveryEffect, and RecoverySuccess must receive the reply to end the busy
 * state.
 */
using Server.Data;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using UnityEngine;
using System.Xml.Serialization;
using RalroTia;
public class PetRecoverUI : AldaRix.UIEngine.SelroRel
{
    /// <summary>
    /// Child object names passed to the Get* lookups in GetComponent; each must exist in the layout
    /// loaded by Open, because several lookups are used right away without a null check.
    /// </summary>
    private const string SettingBtn = "SettingBtn";
    private const string CloseBtn = "CloseBtn";
    private const string ConfirmBtnSet = "ConfirmBtnSet";
    private const string SettingPanel = "SettingPanel";
    private const string toggleBlue = "toggleBlue";
    private const string toggleZi = "toggleZi";
    private const string toggleCheng = "toggleCheng";
    private const string CoinSprite = "CoinSprite";
    private const string CoinNum = "CoinNum";
    private const string AutoSelectBtn = "AutoSelectBtn";
    private const string RecoverBtn = "RecoverBtn";
    private const string Item1 = "Item1";
    private const string Item2 = "Item2";
    private const string Item3 = "Item3";
    private const string Item4 = "Item4";
    private const string Item5 = "Item5";
    private const string HasPetPanelParent = "HasPetPanelParent";
    private const string PetShopBtn = "PetShopBtn";
    private const string RecoverNeedPoint = "RecoverNeedPoint";
    private const string RecoverRandomPoint = "RecoverRandomPoint";
    private const string Effect1 = "Effect1";
    private const string ItemEffect4 = "ItemEffect4";
    private const string ItemEffect5 = "ItemEffect5";
    private const string ItemEffect3 = "ItemEffect3";
    private const string ItemEffect1 = "ItemEffect1";
    private const string ItemEffect2 = "ItemEffect2";
    private const string bak = "bak";
    private const string HasPetPanel = "HasPetPanel";
    private const string HasPetGrid = "HasPetGrid";
    private const string ConfirmBtn = "ConfirmBtn";
    private const string EmptyLabel = "EmptyLabel";
    private const string HasPetClose = "HasPetClose";
    /// <summary>
    /// m_Effect1 is shown whenever clipItemDic is non-empty; PlayRecoveryEffect shows the five item
    /// effects over occupied slots, and RecoverySuccess hides them.
    /// </summary>
    private UnityEngine.GameObject m_Effect1;
    private UnityEngine.GameObject m_ItemEffect4;
    private UnityEngine.GameObject m_ItemEffect5;
    private UnityEngine.GameObject m_ItemEffect3;
    private UnityEngine.GameObject m_ItemEffect1;
    private UnityEngine.GameObject m_ItemEffect2;
    /// <summary>
    /// Grids that hold the reward icons built by RefreshGetItem: the need point takes the first
    /// part of the system parameter and the random point takes the second.
    /// </summary>
    private UIGrid m_RecoverRandomPoint;
    private UIGrid m_RecoverNeedPoint;
    private UISprite m_CoinSprite;
    private UILabel m_CoinNum;
    private TMButton m_AutoSelectBtn;
    private TMButton m_RecoverBtn;
    //top
    private UnityEngine.GameObject m_Item1;
    private UnityEngine.GameObject m_Item2;
    private UnityEngine.GameObject m_Item3;
    private UnityEngine.GameObject m_Item4;
    private UnityEngine.GameObject m_Item5;
    private UnityEngine.GameObject m_HasPetPanelParent;
    private TMButton m_PetShopBtn;
    /// <summary>
    /// Index-aligned lists: entry i of GuardRecParentsList, GuardEffectList and RecoveryItemList
    /// all describe top slot i. The fixed 0..4 loops in PlayRecoveryEffect and RecoverySuccess
    /// depend on each list holding five entries.
    /// </summary>
    private List<Transform> GuardRecParentsList = new List<Transform>();
    private List<Transform> GuardEffectList = new List<Transform>();
    /// <summary>
    /// Database IDs of the items committed for recovery; PlayRecoveryEffect sends this list and
    /// RefreshRecoverNum sums it, and adds go through Contains checks or through picker candidates
    /// that already exclude its IDs.
    /// </summary>
    private List<long> clipItemDic = new List<long>();//动物加入回收的列表
    private UITexture m_bak;
    ////setting
    private TMButton m_SettingBtn;
    private TMButton m_CloseBtn;
    private TMButton m_ConfirmBtnSet;
    private UnityEngine.GameObject m_SettingPanel;
    private UIToggle m_toggleBlue;
    private UIToggle m_toggleZi;
    private UIToggle m_toggleCheng;

    private UnityEngine.GameObject m_HasPetPanel;
    private UIGrid m_HasPetGrid;
    private TMButton m_ConfirmBtn;
    private UILabel m_EmptyLabel;
    private UIScrollView m_HasPetScrollview;
    private UnityEngine.GameObject m_HasPetClose;//关闭按钮
    /// <summary>
    /// InitUIText fills this with the five slot objects; the confirm handler and PlayRecoveryEffect
    /// treat GuardID -1 as empty, and RecoverySuccess resets slots with SetClipData(-1).
    /// </summary>
    private List<PetRecoveryAddItem> RecoveryItemList = new List<PetRecoveryAddItem>();//记录top面板格子的列表
    /// <summary>
    /// Picker selection in progress; ShowGuardListUI clears it each run, and it is copied into
    /// empty slots only when the confirm button is pressed.
    /// </summary>
    private List<long> selectGuardClipsID = new List<long>();//记录选中看守格子的ID列表
    /// <summary>
    /// Pool of picker rows kept across ShowGuardListUI calls; rows are hidden and reused rather
    /// than destroyed, and new rows are created only when there are more candidates than rows.
    /// </summary>
    private List<GuardItem> mGuarItemList = new List<GuardItem>();//记录下方看守层面板里的列表

    //检测回收魂金
    private int[] blueNum = null;
    /// <summary>
    /// Set when the recycle effect starts and cleared when RecoverySuccess receives the reply.
    /// While it is set, the recycle button does nothing more.
    /// </summary>
    public bool isRecoving = false;//回收中

    public PetRecoverUI()
    {

    }

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_PetRecover;
    }

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// If an instance is already open it is closed first, then the base window opens and the layout
    /// loads by path; widget binding and data setup follow in InitializeComponent and
    /// OnUILoadFinish.
    /// </summary>
    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (this.isOpen())
        {
            this.Close();
        }
        base.Open();
        this.LoadStaticInfo();
        this.LoadUIByPath(UIConst.UI_JINGLING_RECYLE_PATH);
        this.OpenForm();
    }

    /// <summary>
    /// GetComponent must run here, before OnUILoadFinish, because the setup done there uses the
    /// fields it assigns.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        GetComponent();
    }

    /// <summary>
    /// RefreshStaticUI builds the slots, the hidden picker rows and the toggle state, and
    /// RefreshGetItem then spawns the reward icons.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        this.RefreshStaticUI();
        RefreshGetItem();
    }

    /// <summary>
    /// Reset only removes the blur background; clipItemDic, the slot list and the picker pool stay
    /// in their fields.
    /// </summary>
    public override void Close()
    {
        Reset();
        base.Close();
    }

    //获取components
    private void GetComponent()
    {
        m_SettingBtn = GetTMButton(SettingBtn);
        m_CloseBtn = GetTMButton(CloseBtn);
        m_ConfirmBtnSet = GetTMButton(ConfirmBtnSet);
        m_SettingPanel = GetGameObject(SettingPanel);
        m_toggleBlue = GetToggle(toggleBlue);
        m_toggleZi = GetToggle(toggleZi);
        m_toggleCheng = GetToggle(toggleCheng);
        m_bak = GetUITexture(bak);
        m_Effect1 = GetGameObject(Effect1);
        m_ItemEffect1 = GetGameObject(ItemEffect1);
        m_ItemEffect2 = GetGameObject(ItemEffect2);
        m_ItemEffect3 = GetGameObject(ItemEffect3);
        m_ItemEffect4 = GetGameObject(ItemEffect4);
        m_ItemEffect5 = GetGameObject(ItemEffect5);
        m_RecoverRandomPoint = GetGrid(RecoverRandomPoint);
        m_RecoverNeedPoint = GetGrid(RecoverNeedPoint);
        m_PetShopBtn = GetTMButton(PetShopBtn);
        // The toggles are reloaded from saved settings every time the panel opens, so toggle
        // changes closed without confirming are overwritten on the next open; only the confirm
        // button calls SaveSetting.
        m_SettingBtn.MouseLeftButtonUp = delegate(UnityEngine.GameObject s)
        {
            LoadSetting();//加载设置
            m_SettingPanel.SetActive(true);
        };
        m_CloseBtn.MouseLeftButtonUp = delegate(UnityEngine.GameObject s)
        {
            m_SettingPanel.SetActive(false);
        };
        m_ConfirmBtnSet.MouseLeftButtonUp = delegate(UnityEngine.GameObject s)
        {
            m_SettingPanel.SetActive(false);
            SaveSetting();
        };
        m_PetShopBtn.MouseLeftButtonUp = delegate(UnityEngine.GameObject s)
        {
        };
        m_HasPetClose = GetGameObject(HasPetClose);
        // Closing the picker hides it and removes the blur added by ShowGuardListUI. The delegate
        // reads m_HasPetPanelParent at click time, so assigning that field just below is early
        // enough.
        UIEventListener.Get(m_HasPetClose).onClick = delegate(UnityEngine.GameObject s)
        {
            m_HasPetPanelParent.SetActive(false);
            UIManage.CloseBlurBak(m_bak);
        }; 
        m_HasPetPanelParent = GetGameObject(HasPetPanelParent);
        m_Item1 = GetGameObject(Item1);
        m_Item2 = GetGameObject(Item2);
        m_Item3 = GetGameObject(Item3);
        m_Item4 = GetGameObject(Item4);
        m_Item5 = GetGameObject(Item5);

        //特效
        GuardRecParentsList.Add(m_Item1.transform);
        GuardRecParentsList.Add(m_Item2.transform);
        GuardRecParentsList.Add(m_Item3.transform);
        GuardRecParentsList.Add(m_Item4.transform);
        GuardRecParentsList.Add(m_Item5.transform);
        GuardEffectList.Add(m_ItemEffect1.transform);
        GuardEffectList.Add(m_ItemEffect2.transform);
        GuardEffectList.Add(m_ItemEffect3.transform);
        GuardEffectList.Add(m_ItemEffect4.transform);
        GuardEffectList.Add(m_ItemEffect5.transform);

        m_EmptyLabel = GetLabel(EmptyLabel);
        m_HasPetGrid = GetGrid(HasPetGrid);
        m_HasPetPanel = GetGameObject(HasPetPanel);
        m_ConfirmBtn = GetTMButton(ConfirmBtn);
        m_HasPetScrollview = m_HasPetPanel.GetComponent<UIScrollView>();
        // Hides the picker, then walks the slots in order and gives each empty slot the next
        // picked ID, committing it to clipItemDic and updating the coin total.
        m_ConfirmBtn.MouseLeftButtonUp = delegate(UnityEngine.GameObject s)
        {
                m_HasPetPanelParent.SetActive(false);
                UIManage.CloseBlurBak(m_bak);
                // Example: slot GuardIDs [7, -1, -1, 9, -1] with picked IDs A and B put A in slot
                // 1 and B in slot 2, leaving slot 4 empty.
                int selectIndex = 0;
                for (int i = 0; i < RecoveryItemList.Count; i++)
                {
                    if (RecoveryItemList[i].GuardID == -1 && selectIndex < selectGuardClipsID.Count)//当前格子没有看守且已选宠物
                    {
                        RecoveryItemList[i].SetClipData(selectGuardClipsID[selectIndex]);//存数据
                        //受选择和取消影响
                        if (clipItemDic.Count < 6)
                        {
                            // The commit needs the ID to resolve to pet data through
                            // PetDataController; the slot has already received the ID through
                            // SetClipData either way.
                            GoodsData mGames = PetDataController.GetNotEquipPetDataByID(selectGuardClipsID[selectIndex]);
                            if (mGames != null)
                            {
                                clipItemDic.Add(selectGuardClipsID[selectIndex]);
                                this.RefreshRecoverNum();
                            }
                        }
                        selectIndex++;
                    }
                }
        };

        m_CoinSprite = GetSprite(CoinSprite);
        m_CoinNum = GetLabel(CoinNum);
        m_AutoSelectBtn = GetTMButton(AutoSelectBtn);
        m_RecoverBtn = GetTMButton(RecoverBtn);
        m_AutoSelectBtn.MouseLeftButtonUp = new ButtonUpEventHandler(AutoSelectHandler);
        m_RecoverBtn.MouseLeftButtonUp = delegate(UnityEngine.GameObject s)
        {
            //播放特效，特效播放结束以后在发消息才有效
            if (clipItemDic.Count <= 0)
            {
                Super.HintMainText(Localization.Get("STR_MEIYOUFANGRUJINGLING6240"));
                return;
            }
            // Scans the occupied slots for any item of quality Cheng so that a confirmation can be
            // asked for below, and swaps each occupied slot's regular effect for its success
            // effect.
            bool showCheng = false;
            for (int i = 0; i < RecoveryItemList.Count; i++)
            {
                if (RecoveryItemList[i].GuardID > 0)
                {
                    GoodsData mGoodsData = PetDataController.GetNotEquipPetDataByID(RecoveryItemList[i].GuardID);
                    // A missing pet record or goods config skips only the quality check; the
                    // slot's effects still swap.
                    if (mGoodsData != null)
                    {
                        GoodVO mGoodVO = ConfigVO<GoodVO>.Instance.GetData(mGoodsData.GoodsID);
                        if (mGoodVO != null)
                        {
                            if (mGoodVO.GoodsQuality == (int)GoodsQualityTypes.Cheng)
                            {
                                showCheng = true;
                            }
                        }
                    }
                    NGUITools.SetActive(RecoveryItemList[i].EffectTrh.gameObject, false);
                    NGUITools.SetActive(RecoveryItemList[i].ScuessEffectTrh.gameObject, true);
                }
            }
            // A press while isRecoving is set stops here, before another coroutine or server
            // request can start.
            if (isRecoving)
            {
                return;
            }
            // Nothing plays or sends while the panel reference is null.
            if (null != this.aTmUIPanel)
            {
                if (showCheng)
                {
                    // With a Cheng item present, the sound and the coroutine run only from the
                    // message box's confirm delegate.
                    TMUITool.MessageBox(Localization.Get("STR_DANGQIANXUANZHONGCHENGSE385"),
                        delegate(GameObject e)
                        {
                            RalroTiaManager.Instance.PlaySound("HUD_Treasure_SingleTakeback",1, 0, false);

                            StartCoroutine(PlayRecoveryEffect(), "PetRecoverUI.PlayRecoveryEffect", false);
                        },
                        null,
                        string.Empty,
                        string.Empty,
                        true,
                        -1,
                        null,
                        null,
                        true);
                }
                else
                {
                    RalroTiaManager.Instance.PlaySound("HUD_Treasure_SingleTakeback",1, 0, false);
                    StartCoroutine(PlayRecoveryEffect(), "PetRecoverUI.PlayRecoveryEffect", false);
                }
            }
        };
        #region 海外道具回收资源替换
        // For Context.IsHaiwai, the background images Back, Back1 and Back3 under bgParent, found
        // two parents above the settings panel, get ShowNetImage components loading the given
        // paths; any node not found is skipped.
        if (AldaRix.GameEngine.Logic.Context.IsHaiwai)
        {
            var tmp_bgCom = m_SettingPanel.transform.parent.parent.FindChild("bgParent");
            if (tmp_bgCom != null)
            {
                var test1 = tmp_bgCom.transform.FindChild("Back");
                if (test1 != null)
                {
                    var imageCom = test1.gameObject.AddComponent<ShowNetImage>();
                    if (imageCom != null)
                    {
                        imageCom.URL = "NetImages/GameRes/ResourcesImages/HuiShou_bg.png";
                        imageCom.MakePixelPerfect = true;
                    }
                }
                var test2 = tmp_bgCom.transform.FindChild("Back1");
                if (test2 != null)
                {
                    var imageCom = test2.gameObject.AddComponent<ShowNetImage>();
                    if (imageCom != null)
                    {
                        imageCom.URL = "NetImages/GameRes/ResourcesImages/HuiShou_bg.png";
                        imageCom.MakePixelPerfect = true;
                    }
                }
                var test3 = tmp_bgCom.transform.FindChild("Back3");
                if (test3 != null)
                {
                    var imageCom = test3.gameObject.AddComponent<ShowNetImage>();
                    if (imageCom != null)
                    {
                        imageCom.URL = "NetImages/GameRes/ResourcesImages/HuiShou_texiao.png";
                        imageCom.MakePixelPerfect = true;
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Packs the three toggles into one int through Global.SetBitValue at positions 1, 2 and 3, and
    /// stores it in PlayerPrefs under a key that includes the role ID, so each role keeps its own
    /// choice.
    /// </summary>
    private void SaveSetting()
    {
        int setting = 0;
        if (m_toggleBlue.value)
        {
            setting = Global.SetBitValue(1, setting);
 
        }
        if (m_toggleZi.value)
        {
            setting = Global.SetBitValue(2, setting);
        }
        if (m_toggleCheng.value)
        {
            setting = Global.SetBitValue(3, setting);
        }
        // With all toggles off the stored value is 0, which LoadSetting reads back as all off
        // rather than as the default.
        PlayerPrefs.SetInt("PetRecoverSetting_" + Global.Data.RoleID, setting);
    }

    private void LoadSetting()
    {
        // The fallback -1 means nothing was saved for this role and gives the default of only
        // toggleBlue on; any other value is tested against Global.GetBitValue for each position.
        int setting = PlayerPrefs.GetInt("PetRecoverSetting_" + Global.Data.RoleID, -1);
        if (setting == -1)
        {
            m_toggleBlue.value = true;
            m_toggleZi.value = false;
            m_toggleCheng.value = false;
        }
        else
        {
            m_toggleBlue.value = ((setting & Global.GetBitValue(1)) > 0) ? true : false;
            m_toggleZi.value = ((setting & Global.GetBitValue(2)) > 0) ? true : false;
            m_toggleCheng.value = ((setting & Global.GetBitValue(3)) > 0) ? true : false;
        }
    }

    /// <summary>
    /// Marks the window busy, shows the effect over each slot whose GuardID is not -1, waits 0.7
    /// seconds, then sends clipItemDic to the server; isRecoving stays set until RecoverySuccess
    /// runs.
    /// </summary>
    private IEnumerator PlayRecoveryEffect()
    {
        isRecoving = true;

        for (int i = 0; i < 5; i++)
        {
            GuardEffectList[i].gameObject.SetActive(!(RecoveryItemList[i].GuardID == -1));//判断当前位置是否有宠物
        }

        yield return  new WaitForSeconds(0.7f);
        GameInstance.Game.SendPetRecover(clipItemDic);
    }
    /// <summary>
    /// Fills the free slots from the role's goods. Candidates are items of category GCGJ not
    /// already committed whose quality matches an enabled toggle: toggleBlue takes GQGreenConst or
    /// lower, toggleZi takes GQBule and toggleCheng takes GQViolet.
    /// </summary>
    private void AutoSelectHandler(UnityEngine.GameObject sender)
    {
        // Five committed items means no free slot, so the hint ends the pass.
        if (clipItemDic.Count == 5)
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANWUKEFANGRU6242"));
            return;
        }
        List<GoodsData> zj_goodsdatalist = new List<GoodsData>();
        if (Global.Data.roleData.GoodsDataList != null && Global.Data.roleData.GoodsDataList.Count > 0)
        {
            foreach (GoodsData item in Global.Data.roleData.GoodsDataList)
            {
                GoodVO itemVO = ConfigVO<GoodVO>.Instance.GetData(item.GoodsID);
                if (itemVO != null)
                {
                    if (itemVO.Categoriy == (int)GoodsCategory.GCGJ)//宠物精灵
                    {
                        if ((m_toggleBlue.value && itemVO.GoodsQuality <= (int)GoodsQuality.GQGreenConst)
                            || (m_toggleZi.value && itemVO.GoodsQuality == (int)GoodsQuality.GQBule)
                            || (m_toggleCheng.value && itemVO.GoodsQuality == (int)GoodsQuality.GQViolet))//可选择的道具类型
                        {
                            if (!clipItemDic.Contains(item.Id))
                            {
                                zj_goodsdatalist.Add(item);
                            }
                        }
                    }
                }
            }
        }

        // With no match the coin total is refreshed and no slot is touched.
        if (zj_goodsdatalist.Count == 0)
        {
            Super.HintMainText(Localization.Get("STR_WUFUHESHAIXUANTIAO428"));
            RefreshRecoverNum();
            return;
        }
        //排序
        zj_goodsdatalist.Sort((GoodsData x, GoodsData y) =>
                              {
            PetVO xvo = ConfigVO<PetVO>.Instance.GetData(PetStarVO.GetPetIDByGoodID(x.GoodsID));
            PetVO yvo = ConfigVO<PetVO>.Instance.GetData(PetStarVO.GetPetIDByGoodID(y.GoodsID));
            if (x.Binding == y.Binding)
            {
                if (xvo != null && yvo != null)
                {
                    int xZhanLiValue = PetDataController.CalcuatePetZhanLi(x);
                    int yZhanLiValue = PetDataController.CalcuatePetZhanLi(y);
                    if (xZhanLiValue == yZhanLiValue)
                    {
                        return x.GoodsID.CompareTo(y.GoodsID);
                    }
                    else
                    {
                        return xZhanLiValue.CompareTo(yZhanLiValue);
                    }
                }
            }
            else
            {
                return y.Binding.CompareTo(x.Binding);
            }
            return 0;
        }
                              );

        //首先填充可选列表
        for (int i = 0; i < zj_goodsdatalist.Count; i++)
        {
            if (clipItemDic.Count == 5)
            {
                break;
            }
            else
            {
                if (!clipItemDic.Contains(zj_goodsdatalist[i].Id))
                {
                    clipItemDic.Add(zj_goodsdatalist[i].Id);
                }
            }
        }
        //填充选中格子列表
        int index = 0;
        // Writes the sorted candidate IDs, in the same order, into slots whose GuardID is 0 or
        // less, stopping when either the slots or the candidates run out.
        for (int i = 0; i < RecoveryItemList.Count; i++)
        {
            if (RecoveryItemList[i].GuardID <= 0 && index < zj_goodsdatalist.Count)
            {
                RecoveryItemList[i].SetClipData(zj_goodsdatalist[index].Id);//存数据
                index++;
            }
        }
        RefreshRecoverNum();
    }

    private void LoadStaticInfo()
    {

    }
    //刷新静态UI
    private void RefreshStaticUI()
    {
        InitUIText();
        OpenGetPetListPanel();
        LoadSetting();
    }

    private void Reset()
    {
        UIManage.CloseBlurBak(m_bak);
    }

    //初始化UI中的文本
    private void InitUIText()
    {
        m_CoinNum.text = "0";
        //初始化顶部格子
        for (int i = 0; i < 5; i++)
        {
            PetRecoveryAddItem item = U3DUtils.NEW<PetRecoveryAddItem>("PetUI/GuardRecoveryAddItem", true);
            if (null != item)
            {
                item.Index = i;
                U3DUtils.AddChild(GuardRecParentsList[i].gameObject, item.gameObject);
                RecoveryItemList.Add(item);
                item.DPSelectedItem = delegate (object s, DPSelectedItemEventArgs e)
                {
                    if (e.Type == (int)DPSelectedItemType.AddRecoveryItem)//点击格子添加回收宠物
                    {
                        ShowGuardListUI();
                    }
                    else if (e.Type == (int)DPSelectedItemType.RemoveRecoveryItem)//点击宠物去掉选择
                 {
                        if (clipItemDic.Contains(e.MyID))
                        {
                            clipItemDic.Remove(e.MyID);
                            RefreshRecoverNum();
                        }
                    }
                };
            }
        }
    }


    /// <summary>
    /// Rebuilds the picker from the role's goods of category GCGJ that are not in clipItemDic. With
    /// isShow false, as called from OpenGetPetListPanel, rows are built without showing the panel.
    /// With no candidates the empty label is set, and the hint appears only when isShow is true.
    /// </summary>
    private void ShowGuardListUI(bool isShow = true)
    {
        int maxSelectNum = 5;
        selectGuardClipsID.Clear();
        NGUITools.SetActive(m_ConfirmBtn.gameObject, true);
       
        #region 组织可供显示的看守列表ｓ
        List<GoodsData> guards = new List<GoodsData>();
        if (Global.Data.roleData.GoodsDataList != null && Global.Data.roleData.GoodsDataList.Count > 0)
        {
            foreach (GoodsData item in Global.Data.roleData.GoodsDataList)
            {
                GoodVO itemVO = ConfigVO<GoodVO>.Instance.GetData(item.GoodsID);
                if (itemVO != null)
                {
                    if (itemVO.Categoriy == (int)GoodsCategory.GCGJ)//宠物精灵大类
                    {
                        if (!clipItemDic.Contains(item.Id))//去掉作为候选的格子
                        {
                            guards.Add(item);
                        }
                    }
                }
            }
        }
        #endregion

        #region 重置选框
        // Every pooled row is hidden and its check and back sprites are turned off, so a reused
        // row never shows an earlier selection.
        for (int i = 0; i < mGuarItemList.Count; i++)
        {
            NGUITools.SetActive(mGuarItemList[i].gameObject, false);
            NGUITools.SetActive(mGuarItemList[i].SelectSprite.gameObject, false);

            Transform tmpCheack = mGuarItemList[i].icon.transform.FindChild("SelcectDuiHao");
            if (null != tmpCheack)
                tmpCheack.gameObject.SetActive(false);
            Transform tmpBack = mGuarItemList[i].icon.transform.FindChild("SelcectBack");
            if (null != tmpBack)
                tmpBack.gameObject.SetActive(false);
        }
        #endregion

        // The panel and its blur appear only when there are candidates and isShow is true.
        bool shouldShow = (guards.Count) <= 0 ? false : isShow;
        m_HasPetPanelParent.SetActive(shouldShow);
        if (shouldShow)
        {
            UIManage.AddBlurBak(m_bak, true);
        }
        if (guards.Count > 0)
        {
            // Sorts by Binding descending, then quality ascending, then GoodsID descending.
            guards.Sort((GoodsData v1, GoodsData v2) =>
            {
                if (v1.Binding != v2.Binding)
                    return v2.Binding.CompareTo(v1.Binding);

                GoodVO good1 = ConfigVO<GoodVO>.Instance.GetData(v1.GoodsID);
                GoodVO good2 = ConfigVO<GoodVO>.Instance.GetData(v2.GoodsID);
                if (good1.GoodsQuality == good2.GoodsQuality)
                    return v2.GoodsID.CompareTo(v1.GoodsID);
                else
                    return good1.GoodsQuality.CompareTo(good2.GoodsQuality);
            }
                        );

            #region 刷设格子数据
            // Reuses pooled rows for the first candidates and rebinds each row's click handler;
            // rows beyond the candidate count stay hidden. Drag scrolling is enabled only with
            // more than eight candidates.
            for (int i = 0; i < mGuarItemList.Count; i++)
            {
                if (i < guards.Count)
                {
                    NGUITools.SetActive(mGuarItemList[i].gameObject, true);
                    mGuarItemList[i].SetData(guards[i]);
                }
                mGuarItemList[i].GetComponent<UIDragScrollView>().enabled = guards.Count > 8 ? true : false;
                mGuarItemList[i].DPSelectedItem = delegate (object s, DPSelectedItemEventArgs e)
                {
                    if (e.MyID > 0)
                    {
                        // The limit is recomputed on each click from the free room. Example: with
                        // three IDs committed, a row can be picked only while fewer than two are
                        // picked, and a third pick shows the hint.
                        maxSelectNum = (5 - clipItemDic.Count);//前台过滤已经选择的魂金数目
                        GuardItem guardItem = s as GuardItem;
                        if (null != guardItem)
                        {
                            // Clicking a picked row unpicks it and hides its check and back
                            // sprites.
                            if (selectGuardClipsID.Contains(e.MyID))//已选
                            {
                                selectGuardClipsID.Remove(e.MyID);//设置为未选
                                Transform tmpCheack = guardItem.icon.transform.FindChild("SelcectDuiHao");
                                if (null != tmpCheack)
                                    tmpCheack.gameObject.SetActive(false);
                                Transform tmpBack = guardItem.icon.transform.FindChild("SelcectBack");
                                if (null != tmpBack)
                                    tmpBack.gameObject.SetActive(false);
                            }
                            else
                            {
                                Debug.Log("selectGuardClipsID count" + selectGuardClipsID.Count + "| " + maxSelectNum);
                                if (selectGuardClipsID.Count < maxSelectNum)
                                {
                                    selectGuardClipsID.Add(e.MyID);
                                    UISprite gou = null;
                                    // The check sprite is created on the row's icon with
                                    // NGUITools.AddSprite, using the atlas of m_PetShopBtn's
                                    // target, and is found again by name on later picks.
                                    Transform tmpCheack = guardItem.icon.transform.FindChild("SelcectDuiHao");
                                    if (null != tmpCheack)
                                    {
                                        gou = tmpCheack.GetComponent<UISprite>();
                                        if(null == gou)
                                            UnityEngine.Object.Destroy(tmpCheack);
                                    }
                                    if (null == tmpCheack)
                                    {
                                        gou = NGUITools.AddSprite(guardItem.icon.gameObject, m_PetShopBtn.target.atlas, "SelcectDuiHao");
                                    }
                                    gou.name = "SelcectDuiHao";
                                    gou.spriteName = "XuanZhongDuiGou";
                                    gou.width = 65;
                                    gou.height = 52;
                                    gou.depth = guardItem.icon.GetComponent<UITexture>().depth + 121;
                                    gou.gameObject.SetActive(true);
                                    //选中背景
                                    UISprite back = null;
                                    Transform tmpBack = guardItem.icon.transform.FindChild("SelcectBack");
                                    if (null != tmpBack)
                                    {
                                        back = tmpBack.GetComponent<UISprite>();
                                        if(null == back)
                                            UnityEngine.Object.Destroy(tmpCheack);
                                    }
                                    if (null == tmpBack)
                                    {
                                        back = NGUITools.AddSprite(guardItem.icon.gameObject, m_PetShopBtn.target.atlas, "SelcectDuiHao");
                                    }
                                    back.depth = guardItem.icon.GetComponent<UITexture>().depth + 120;
                                    back.name = "SelcectBack";
                                    back.spriteName = "WuPinKuang_Di01";
                                    back.gameObject.SetActive(true);
                                    back.MakePixelPerfect();
                                }
                                else
                                {
                                    Super.HintMainText(Localization.Get( "STR_ZHINENGXUANZEGEJING6244"));
                                }
                            }
                        }
                    }
                };
            }

            // Creates rows only for candidates beyond the pool size, with the same pick handler
            // plus a click sound, then adds them to the pool and to the grid.
            for (int i = mGuarItemList.Count; i < guards.Count; i++)
            {
                GuardItem item = U3DUtils.NEW<GuardItem>("PetUI/GuardItem", true);
                item.SetData(guards[i]);
                item.GetComponent<UIDragScrollView>().enabled = guards.Count > 8 ? true : false;
                item.DPSelectedItem = delegate (object s, DPSelectedItemEventArgs e)
                {
                    if (e.MyID > 0)
                    {
                        maxSelectNum = (5 - clipItemDic.Count);//前台过滤已经选择的魂金数目
                        GuardItem guardItem = s as GuardItem;
                        if (null != guardItem)
                        {
                            if (selectGuardClipsID.Contains(e.MyID))//已选
                            {
                                selectGuardClipsID.Remove(e.MyID);//设置为未选
                                Transform tmpCheack = guardItem.icon.transform.FindChild("SelcectDuiHao");
                                if (null != tmpCheack)
                                    tmpCheack.gameObject.SetActive(false);
                                Transform tmpBack = guardItem.icon.transform.FindChild("SelcectBack");
                                if (null != tmpBack)
                                    tmpBack.gameObject.SetActive(false);
                            }
                            else
                            {
                                RalroTiaManager.Instance.PlaySound("HUD_Treasure_SingleIcon",1, 0, false);

                                Debug.Log("selectGuardClipsID count" + selectGuardClipsID.Count + "| " + maxSelectNum);
                                if (selectGuardClipsID.Count < maxSelectNum)
                                {
                                    selectGuardClipsID.Add(e.MyID);
                                    UISprite gou = null;
                                    Transform tmpCheack = guardItem.icon.transform.FindChild("SelcectDuiHao");
                                    if (null != tmpCheack)
                                    {
                                        gou = tmpCheack.GetComponent<UISprite>();
                                        if(null == gou)
                                            UnityEngine.Object.Destroy(tmpCheack);
                                    }
                                    if (null == tmpCheack)
                                    {
                                        gou = NGUITools.AddSprite(guardItem.icon.gameObject, m_PetShopBtn.target.atlas, "SelcectDuiHao");
                                    }
                                    gou.name = "SelcectDuiHao";
                                    gou.spriteName = "XuanZhongDuiGou";
                                    gou.width = 65;
                                    gou.height = 52;
                                    gou.depth = guardItem.icon.GetComponent<UITexture>().depth + 120;
                                    gou.gameObject.SetActive(true);
                                    //选中背景
                                    UISprite back = null;
                                    Transform tmpBack = guardItem.icon.transform.FindChild("SelcectBack");
                                    if (null != tmpBack)
                                    {
                                        back = tmpBack.GetComponent<UISprite>();
                                        if(null == back)
                                            UnityEngine.Object.Destroy(tmpCheack);
                                    }
                                    if (null == tmpBack)
                                    {
                                        back = NGUITools.AddSprite(guardItem.icon.gameObject, m_PetShopBtn.target.atlas, "SelcectDuiHao");
                                    }
                                    back.depth = guardItem.icon.GetComponent<UITexture>().depth + 121;
                                    back.name = "SelcectBack";
                                    back.spriteName = "WuPinKuang_Di01";
                                    back.gameObject.SetActive(true);
                                    back.MakePixelPerfect();
                                }
                                else
                                {
                                    Super.HintMainText(Localization.Get( "STR_ZHINENGXUANZEGEJING6244"));
                                }
                            }
                        }
                    }
                };
                mGuarItemList.Add(item);
                U3DUtils.AddChild(m_HasPetGrid.gameObject, item.gameObject);
            }

            // After the rows change, the scroll position is reset, the grid is laid out again, and
            // the grid object is switched off and on.
            m_HasPetScrollview.ResetPosition();
            m_HasPetGrid.Reposition();
            m_HasPetGrid.gameObject.SetActive(false);
            m_HasPetGrid.gameObject.SetActive(true);
            m_EmptyLabel.text = string.Empty;
        }
        else
        {
            m_EmptyLabel.text = Localization.Get("STR_ZANWUSHOUHUJINGLING6245");
            if (isShow)
            {
                Super.HintMainText(Localization.Get("STR_NINDANGQIANSHENSHANGMEI6246"));
            }
        }
        #endregion
    }

    /// <summary>
    /// Recomputes the coin total of clipItemDic as each item's GCount times the rate for its
    /// quality: qualities 2, 3 and 4 use blueNum[0], [1] and [2], and other qualities add nothing.
    /// Example: with rates 10,20,50, a quality-2 item with GCount 3 and a quality-4 item with
    /// GCount 1 give 3*10+50 = 80.
    /// </summary>
    private void RefreshRecoverNum()
    {
        if (blueNum == null || blueNum.Length==0)
        {
            blueNum = ConfigSystemParam.GetSystemParamIntArrayByName("RecoverHunJin", ',');
        }
        // Without exactly three rates the method returns before changing the effect or the label.
        if (blueNum.Length != 3)
        {
            return;
        }
        m_Effect1.SetActive(clipItemDic.Count > 0);//魂金特效
        IEnumerator<long> iterator = clipItemDic.GetEnumerator();
        GoodsData Data = null;
        long sumNum = 0;
        while (iterator.MoveNext())
        {
            // IDs that no longer resolve through GoodsManager are skipped.
            Data = GoodsManager.GetGoodsDataByDbID(iterator.Current);
            if (Data != null)
            {
                GoodVO dataVO = ConfigVO<GoodVO>.Instance.GetData(Data.GoodsID);
                if (dataVO != null)
                {
                    if (dataVO.GoodsQuality == 2)
                    {
                        sumNum = sumNum + Data.GCount * blueNum[0];
                    }
                    else if (dataVO.GoodsQuality == 3)
                    {
                        sumNum = sumNum + Data.GCount * blueNum[1];
                    }
                    else if (dataVO.GoodsQuality == 4)
                    {
                        sumNum = sumNum + Data.GCount * blueNum[2];
                    }
                }
            }
        }
        m_CoinNum.text = sumNum.ToString();
    }
    private void InitAddItem()
    {

    }
    private void RefreshAddItem()
    {

    }
    /// <summary>
    /// Builds the picker rows with isShow false so they exist before the player first opens the
    /// picker.
    /// </summary>
    private void OpenGetPetListPanel()
    {

        ShowGuardListUI(false);
    }

    private void RefreshGetItem()
    {
        // FairyRecycle is expected as two '|'-separated parts; any other count spawns nothing.
        // Example: "1001,1002|2001" puts two icons in the need grid and one in the random grid.
        string sysstr = ConfigSystemParam.GetSystemParamByName("FairyRecycle", true);
        if (string.IsNullOrEmpty(sysstr))
        {
            return;
        }
        string[] param = sysstr.Split('|');
        if (param != null && param.Length == 2)
        {
            SpawnItem(param[0], m_RecoverNeedPoint);//必出
            SpawnItem(param[1], m_RecoverRandomPoint);//概率得
        }
    }

    /// <summary>
    /// Each comma-separated entry is parsed with int.Parse, so a non-numeric entry throws. The
    /// entry becomes a goods icon added to the grid, the grid is repositioned after every add, and
    /// clicking the icon shows its goods tip.
    /// </summary>
    private void SpawnItem(string str, UIGrid tmp)//获取回收物品
    {
        if (!string.IsNullOrEmpty(str))
        {
            string[] param = str.Split(',');
            if (param != null && param.Length > 0)
            {
                for (int i = 0; i < param.Length; i++)
                {
                    GoodsIcon iconTmp = GetGoodsIcon(null);
                    iconTmp.GoodsId = int.Parse(param[i]);//道具ID
                    tmp.AddChild(iconTmp.transform);
                    tmp.Reposition();

                    iconTmp.OnMouseButtonUp = delegate (GameObject s)
                    {
                        TMTools.ShowTip(iconTmp, TipTypes.GoodsText, GoodsOwnerTypes.None, iconTmp.goodsData, true, null, false, true);
                    };
                    iconTmp.gameObject.SetActive(false);
                    iconTmp.gameObject.SetActive(true);
                }
            }
        }
    }
    //回收成功
    public void RecoverySuccess(int errorCode)//0成功
    {
        isRecoving = false;
        for (int i = 0; i < 5; i++)
        {
            GuardEffectList[i].gameObject.SetActive(false);
        }
        if (errorCode != 0)//0成功
        {
            return;
        }
        clipItemDic.Clear();
        m_CoinNum.text ="0";
        for (int i = 0; i < RecoveryItemList.Count; i++)
        {
            RecoveryItemList[i].SetClipData(-1);
            // Reverses the swap made by the recover button, showing each slot's regular effect and
            // hiding its success effect.
            NGUITools.SetActive(RecoveryItemList[i].EffectTrh.gameObject, true);
            NGUITools.SetActive(RecoveryItemList[i].ScuessEffectTrh.gameObject, false);
        }
    }
}
