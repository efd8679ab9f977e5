/*
 * Lets the player place pets into four slot icons on the left, filled from Global.Data.equipPet by
 * BagIndex, from a grid on the right that lists Global.Data.JingLingGoodsDataList sorted by
 * PetSort. A first click stores the icon and its pet in curSelectIcon and curSelectData. A later
 * click on a slot or grid icon can then send a chain of SpriteModGoods requests, after which
 * ResetData clears the selection. Each slot's unload button sends one such request. Open reads the
 * slot unlock levels before loading the layout, and RefreshUI later waits two frames, updates the
 * slots in place and reconciles the grid by pet id.
 */
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PetBuZhenUI : SelroRel
{
    /// <summary>
    /// Names of child widgets in the loaded layout; GetComponenet looks up the same names.
    /// </summary>
    private const string PetGrid = "PetGrid";

    private const string CloseBtn1 = "CloseBtn1";

    private const string PetIcon0 = "PetIcon0";

    private const string PetIcon1 = "PetIcon1";

    private const string PetIcon2 = "PetIcon2";

    private const string PetIcon3 = "PetIcon3";

    private const string PingBi = "PingBi";

    private const string buzhenTip = "buzhenTip";

    /// <summary>
    /// Activated when a pet change starts and hidden again by ResetData and RefreshStaticUI.
    /// </summary>
    private GameObject m_PingBi;

    private UIGrid m_PetGrid;

    private TMButton m_CloseBtn1;

    private UILabel m_buzhenTip;

    /// <summary>
    /// Anchor objects of the four slots, indexed by slot; LoadLeftItems parents one icon under
    /// each, and the selection code toggles their selectGo child.
    /// </summary>
    private GameObject[] petIconArray = new GameObject[4];

    /// <summary>
    /// One unload button per slot, UnLoadBtn0 to UnLoadBtn3; the click handler recovers the slot
    /// from the last character of the button name.
    /// </summary>
    private TMButton[] unLoadBtns = new TMButton[4];

    /// <summary>
    /// Left slot icons keyed by slot index 0 to 3, filled by LoadLeftItems and reused by
    /// RefreshLeftItems.
    /// </summary>
    private DictionaryView<int, FairyIconBg> fairIconDir = new DictionaryView<int, FairyIconBg>();

    /// <summary>
    /// Icons in the right grid, each expected to hold a pet; RefreshRightItems matches them to data
    /// by petData.Id, then reuses, clears or adds icons.
    /// </summary>
    private List<FairyIconBg> rightDir = new List<FairyIconBg>();

    /// <summary>
    /// Unlock level per slot from the ZhuZhanKaiQi config entry; entry i applies to slot i, and a
    /// missing entry means locked in isUnLock and a level of -1 passed to the slot icon.
    /// </summary>
    private int[] openLvArray;

    /// <summary>
    /// Selection shared by all click handlers, null when nothing is selected. The delayed callbacks
    /// read curSelectData after the click has returned, so it must survive until ResetData runs at
    /// their end.
    /// </summary>
    private GoodsData curSelectData;

    private FairyIconBg curSelectIcon;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_PetBuZhen;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// Closes first if already open, so the window is reopened rather than opened twice.
    /// LoadStaticInfo runs before LoadUIByPath so openLvArray is set before the icons are built.
    /// </summary>
    public override void Open()
    {
        if (this.isOpen())
        {
            this.Close();
        }
        base.Open();
        this.WindowDepth = 10100;
        this.LoadStaticInfo();
        this.LoadUIByPath(UIConst.UI_PET_BUZHEN_PATH);
        this.OpenForm();
        RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Mainmenu_OpenSpirit", 1f);
    }

    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// On a failed load the window closes; otherwise the widgets are cached and their click
    /// handlers bound.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            this.Close();
        }
        else
        {
            this.GetComponenet();
        }
    }

    /// <summary>
    /// Builds the tip text, both icon sides and the unload buttons, using the widgets cached by
    /// GetComponenet.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        this.RefreshStaticUI();
    }

    private void Reset()
    {
    }

    private void GetComponenet()
    {
        for (int i = 0; i < 4; i++)
        {
            // The handler does not capture i; the slot is parsed from the sender's name when it
            // fires.
            this.unLoadBtns[i] = this.GetTMButton("UnLoadBtn" + i);
            this.unLoadBtns[i].MouseLeftButtonUp = delegate (GameObject s)
            {
                // Takes the last character of the name, so "UnLoadBtn2" gives slot 2; this only
                // covers single-digit slots.
                int slotIndex = int.Parse(s.name.Substring(s.name.Length - 1, 1));
                if (this.fairIconDir.ContainsKey(slotIndex))
                {
                    FairyIconBg fairyIconBg = this.fairIconDir[slotIndex];
                    if (fairyIconBg != null)
                    {
                        if (fairyIconBg.petData != null)
                        {
                            RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Skill_Xie", 1f);
                            // Sends one request for the slot's pet with code 4000, passing 2 as
                            // the first argument for slot 0 and 3 for any other slot, and the
                            // pet's own BagIndex last. The selection is then cleared.
                            AldaRix.GameEngine.Network.GameInstance.Game.SpriteModGoods(fairyIconBg.petData.BagIndex != 0 ? 3 : 2, fairyIconBg.petData.Id, fairyIconBg.petData.GoodsID, 0, 4000, fairyIconBg.petData.GCount, fairyIconBg.petData.BagIndex);
                            this.ClearAllSelectKuang(true);
                        }
                        else
                        {
                            // A missing slot entry, a null icon and an empty slot all give the
                            // same hint.
                            Super.HintMainText(Localization.Get("STR_GAICAOWEIBUCUNZAI6261"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        }
                    }
                    else
                    {
                        Super.HintMainText(Localization.Get("STR_GAICAOWEIBUCUNZAI6261"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    }
                }
                else
                {
                    Super.HintMainText(Localization.Get("STR_GAICAOWEIBUCUNZAI6261"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
            };
        }
        this.m_PingBi = this.GetGameObject("PingBi");
        this.m_PetGrid = this.GetGrid("PetGrid");
        this.m_CloseBtn1 = this.GetTMButton("CloseBtn1");
        this.petIconArray[0] = this.GetGameObject("PetIcon0");
        this.petIconArray[1] = this.GetGameObject("PetIcon1");
        this.petIconArray[2] = this.GetGameObject("PetIcon2");
        this.petIconArray[3] = this.GetGameObject("PetIcon3");
        this.m_buzhenTip = this.GetLabel("buzhenTip");
        this.m_CloseBtn1.MouseLeftButtonUp = delegate (GameObject s)
        {
            // Closes this window through TMUITool.UI, then calls RefreshUI(false) on the
            // E_UIWindows_JingLin_Main window when it is a PetFightUILogic and open.
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_PetBuZhen, false, false, true, true, null);
            PetFightUILogic petFightUILogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_JingLin_Main) as PetFightUILogic;
            if (petFightUILogic != null)
            {
                if (petFightUILogic.isOpen())
                {
                    petFightUILogic.RefreshUI(false);
                }
            }
        };
    }

    /// <summary>
    /// Shows the unload button of every slot holding a pet and hides the others. A filled slot's
    /// button is found through petData.BagIndex, not the dictionary key, so the two are expected to
    /// agree and stay within 0 to 3. With no slot icons at all, every button is hidden.
    /// </summary>
    private void ShowUnLoadBtns()
    {
        if (this.unLoadBtns == null || this.unLoadBtns.Length <= 0)
        {
            return;
        }
        if (this.fairIconDir != null && this.fairIconDir.Count > 0)
        {
            DictionaryView<int, FairyIconBg>.Enumerator enumerator = this.fairIconDir.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Value != null)
                {
                    KeyValuePair<int, FairyIconBg> current = enumerator.Current;
                    if (current.Value.petData != null)
                    {
                        this.RefreshUnLoadBtn(enumerator.Current.Value.petData.BagIndex, true);
                        continue;
                    }
                }
                this.RefreshUnLoadBtn(enumerator.Current.Key, false);
            }
        }
        else
        {
            this.RefreshUnLoadBtn(-1, false);
        }
    }

    private void RefreshUnLoadBtn(int bagIndex = -1, bool show = false)
    {
        // bagIndex must be below unLoadBtns.Length, which is 4.
        if (bagIndex >= 0)
        {
            this.unLoadBtns[bagIndex].gameObject.SetActive(show);
        }
        else
        {
            // Reached only with a negative bagIndex, so the condition is false for each i and
            // every button is hidden.
            for (int i = 0; i < this.unLoadBtns.Length; i++)
            {
                this.unLoadBtns[i].gameObject.SetActive(bagIndex >= 0 && i == bagIndex);
            }
        }
    }

    private void LoadStaticInfo()
    {
        // Splits the ZhuZhanKaiQi config value on commas into one integer per slot.
        this.openLvArray = ConfigSystemParam.GetSystemParamIntArrayByName("ZhuZhanKaiQi", ',');
    }

    private void RefreshStaticUI()
    {
        this.m_PingBi.SetActive(false);
        float firstRate = ConfigSystemParam.PetProtertyRate(0);
        float secondRate = ConfigSystemParam.PetProtertyRate(1);
        // The second rate is passed to the format first. Both rates are scaled by 100, so a rate
        // of 0.15 is shown as 15.
        this.m_buzhenTip.text = string.Format(Localization.Get("STR_CHUZHANJINGLINGJIACHENG6262"), secondRate * 100f, firstRate * 100f);
        this.LoadLeftItems();
        this.LoadRightItems();
        // Runs after LoadLeftItems because the buttons are driven by fairIconDir.
        this.ShowUnLoadBtns();
    }

    /// <summary>
    /// Updates only when all four slot icons exist. Each slot takes the equipped pet whose BagIndex
    /// equals its position, or null when there is none, and InitFairIcon skips slots whose pet Id
    /// is unchanged.
    /// </summary>
    private void RefreshLeftItems()
    {
        if (this.fairIconDir != null && this.fairIconDir.Count == 4)
        {
            int[] slotKeys = new int[this.fairIconDir.Count];
            this.fairIconDir.Keys.CopyTo(slotKeys, 0);
            FairyIconBg fairyIconBg = null;
            for (int i = 0; i < slotKeys.Length; i++)
            {
                fairyIconBg = this.fairIconDir[slotKeys[i]];
                if (!(fairyIconBg == null))
                {
                    GoodsData dataTmp = null;
                    if (Global.Data.equipPet != null)
                    {
                        // The lambda captures i, but Find runs at once, so the current position is
                        // used.
                        dataTmp = Global.Data.equipPet.Find((GoodsData x) => x.BagIndex == i);
                    }
                    this.InitFairIcon(fairyIconBg, dataTmp, i);
                }
            }
        }
        this.ShowUnLoadBtns();
    }

    /// <summary>
    /// Binds one left slot icon to its pet, or to null for an empty slot, and installs the slot
    /// click handler. It returns early when the icon already shows a pet with the same Id, so
    /// unchanged slots keep their state and handler.
    /// </summary>
    private void InitFairIcon(FairyIconBg iconBg, GoodsData dataTmp, int index)
    {
        if (dataTmp != null && iconBg.petData != null && iconBg.petData.Id == dataTmp.Id)
        {
            return;
        }
        iconBg.RefreshUI(dataTmp, delegate (FairyIconBg s)
        {
            // With a selection, a click on a slot makes it the target of a move; without one, the
            // click makes a selection.
            if (this.curSelectIcon != null)
            {
                if (s != null)
                {
                    // Clicking the slot that is already selected cancels the selection.
                    if (s.bagIndex == this.curSelectIcon.bagIndex)
                    {
                        Super.HintMainText(Localization.Get("STR_DANGQIANYIXUANZEGAI6263"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        this.ClearAllSelectKuang(true);
                        return;
                    }
                    // A slot locked by the level passed to RefreshUI below cannot receive a pet.
                    if (s.IsLock())
                    {
                        Super.HintMainText(Localization.Get("STR_GAIXUANZHONGKUANGWEIJIE6264"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        return;
                    }
                    // The target slot already holds a pet, so the two are exchanged or the
                    // target's pet is replaced.
                    if (s.petData != null)
                    {
                        if (this.curSelectData == null)
                        {
                            return;
                        }
                        this.ShowChangeEffect(s);
                        // The effect plays now and the requests go out 0.7 seconds later.
                        // ClearAllSelectKuang(false) below hides the frames but keeps
                        // curSelectData, which the delayed callback still reads; its closing
                        // ResetData clears it.
                        this.m_PingBi.SetActive(true);
                        UIHelper.DelayInvoke(0.7f, delegate(object s1, EventArgs e)
                        {
                            RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Skill_Chuan", 1f);
                            // A non-null result means the selected pet is itself in a slot, so the
                            // two slotted pets swap.
                            GoodsData selectedEquipped = PetDataController.IsEquipPet(this.curSelectData.Id);
                            if (selectedEquipped != null)
                            {
                                int clickedSlot = s.bagIndex;
                                int selectedSlot = this.curSelectData.BagIndex;
                                // Four requests in order: selected pet with code 4000, clicked pet
                                // with code 4000, selected pet into the clicked slot with code
                                // 5000, clicked pet into selectedSlot with code 5000. Example:
                                // selected in slot 2, clicked slot 0: the third call passes 1,
                                // fourth argument 1 and slot 0; the fourth call passes 3, fourth
                                // argument 0 and slot 2.
                                AldaRix.GameEngine.Network.GameInstance.Game.SpriteModGoods(selectedEquipped.BagIndex != 0 ? 3 : 2, selectedEquipped.Id, selectedEquipped.GoodsID, 0, 4000, selectedEquipped.GCount, selectedEquipped.BagIndex);
                                AldaRix.GameEngine.Network.GameInstance.Game.SpriteModGoods(s.petData.BagIndex != 0 ? 3 : 2, s.petData.Id, s.petData.GoodsID, 0, 4000, s.petData.GCount, s.petData.BagIndex);
                                AldaRix.GameEngine.Network.GameInstance.Game.SpriteModGoods(clickedSlot != 0 ? 3 : 1, this.curSelectData.Id, this.curSelectData.GoodsID, (clickedSlot != 0) ? 0 : 1, 5000, this.curSelectData.GCount, clickedSlot);
                                // The clicked slot's pet then takes the selected pet's old slot,
                                // selectedSlot, and the two pets swap places. clickedSlot and selectedSlot
                                // are copied before the sends so that later changes to the data
                                // cannot shift the target slots.
                                AldaRix.GameEngine.Network.GameInstance.Game.SpriteModGoods(selectedSlot != 0 ? 3 : 1, s.petData.Id, s.petData.GoodsID, (selectedSlot != 0) ? 0 : 1, 5000, s.petData.GCount, selectedSlot);
                            }
                            else
                            {
                                // The selected pet is not slotted. Code 4000 requests go out for
                                // every slotted pet with its GoodsID except the clicked pet, which
                                // gets its own request right after, so it is not sent twice; then
                                // the selected pet goes into the clicked slot.
                                int clickedSlot = s.bagIndex;
                                if (Global.Data.equipPet != null)
                                {
                                    List<GoodsData> sameKindPets = Global.Data.equipPet.FindAll((GoodsData e1) => e1.GoodsID == this.curSelectData.GoodsID && e1.Id != s.petData.Id);
                                    if (sameKindPets != null && sameKindPets.Count > 0)
                                    {
                                        for (int i = 0; i < sameKindPets.Count; i++)
                                        {
                                            GoodsData sameKindPet = sameKindPets[i];
                                            AldaRix.GameEngine.Network.GameInstance.Game.SpriteModGoods(sameKindPet.BagIndex != 0 ? 3 : 2, sameKindPet.Id, sameKindPet.GoodsID, 0, 4000, sameKindPet.GCount, sameKindPet.BagIndex);
                                        }
                                    }
                                }
                                AldaRix.GameEngine.Network.GameInstance.Game.SpriteModGoods(s.petData.BagIndex != 0 ? 3 : 2, s.petData.Id, s.petData.GoodsID, 0, 4000, s.petData.GCount, s.petData.BagIndex);
                                AldaRix.GameEngine.Network.GameInstance.Game.SpriteModGoods(clickedSlot != 0 ? 3 : 1, this.curSelectData.Id, this.curSelectData.GoodsID, (clickedSlot != 0) ? 0 : 1, 5000, this.curSelectData.GCount, clickedSlot);
                            }
                            this.ResetData();
                        });
                        this.ClearAllSelectKuang(false);
                        return;
                    }
                    // The target slot is empty, so the selected pet moves there.
                    this.ShowChangeEffect(s);
                    this.m_PingBi.SetActive(true);
                    UIHelper.DelayInvoke(0.7f, delegate(object s2, EventArgs e)
                    {
                        RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Skill_Chuan", 1f);
                        // The selected pet is already slotted: one code 4000 request for its old
                        // slot, then one code 5000 request for the clicked slot.
                        GoodsData selectedEquipped = PetDataController.IsEquipPet(this.curSelectData.Id);
                        if (selectedEquipped != null)
                        {
                            int clickedSlot = s.bagIndex;
                            AldaRix.GameEngine.Network.GameInstance.Game.SpriteModGoods(selectedEquipped.BagIndex != 0 ? 3 : 2, selectedEquipped.Id, selectedEquipped.GoodsID, 0, 4000, selectedEquipped.GCount, selectedEquipped.BagIndex);
                            AldaRix.GameEngine.Network.GameInstance.Game.SpriteModGoods(clickedSlot != 0 ? 3 : 1, this.curSelectData.Id, this.curSelectData.GoodsID, (clickedSlot != 0) ? 0 : 1, 5000, this.curSelectData.GCount, clickedSlot);
                        }
                        else if (s.bagIndex >= 0)
                        {
                            if (Global.Data.equipPet != null)
                            {
                                List<GoodsData> sameKindPets = Global.Data.equipPet.FindAll((GoodsData e1) => e1.GoodsID == this.curSelectData.GoodsID);
                                if (sameKindPets != null && sameKindPets.Count > 0)
                                {
                                    for (int j = 0; j < sameKindPets.Count; j++)
                                    {
                                        GoodsData sameKindPet = sameKindPets[j];
                                        AldaRix.GameEngine.Network.GameInstance.Game.SpriteModGoods(sameKindPet.BagIndex != 0 ? 3 : 2, sameKindPet.Id, sameKindPet.GoodsID, 0, 4000, sameKindPet.GCount, sameKindPet.BagIndex);
                                    }
                                }
                            }
                            AldaRix.GameEngine.Network.GameInstance.Game.SpriteModGoods(s.bagIndex != 0 ? 3 : 1, this.curSelectData.Id, this.curSelectData.GoodsID, (s.bagIndex != 0) ? 0 : 1, 5000, this.curSelectData.GCount, s.bagIndex);
                        }
                        else
                        {
                            MUDebug.LogError(new string[]{ "操作错误" });
                        }
                        this.ResetData();
                    });
                    this.ClearAllSelectKuang(false);
                    return;
                }
            }
            else
            {
                // Without a selection, clicking an empty slot only plays the sound; a filled slot
                // becomes the selection and the reachable slots get frames.
                RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Button_ClickTab", 1f);
                if (s.petData == null)
                {
                    return;
                }
                this.curSelectIcon = s;
                this.curSelectData = s.petData;
                this.ShowSelectKuang();
            }
        }, (this.openLvArray != null && this.openLvArray.Length > index) ? this.openLvArray[index] : -1, index, true, false, -1, null, -1);
    }

    /// <summary>
    /// Creates one icon per slot anchor from the FairyUI/PetIconBg prefab, binds it to the pet
    /// whose BagIndex equals the slot, and records it in fairIconDir under the slot index unless
    /// that key already exists.
    /// </summary>
    private void LoadLeftItems()
    {
        for (int i = 0; i < this.petIconArray.Length; i++)
        {
            FairyIconBg fairyIconBg = U3DUtils.NEW<FairyIconBg>("FairyUI/PetIconBg", true);
            if (!(fairyIconBg == null))
            {
                GoodsData dataTmp = null;
                if (Global.Data.equipPet != null)
                {
                    dataTmp = Global.Data.equipPet.Find((GoodsData x) => x.BagIndex == i);
                }
                // Parented without keeping its world position, then moved to the anchor's origin.
                fairyIconBg.transform.SetParent(this.petIconArray[i].transform, false);
                this.InitFairIcon(fairyIconBg, dataTmp, i);
                fairyIconBg.transform.localPosition = Vector3.zero;
                if (!this.fairIconDir.ContainsKey(i))
                {
                    this.fairIconDir.Add(i, fairyIconBg);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the grid: clears it, sorts the shared JingLingGoodsDataList in place with PetSort,
    /// then adds one icon per pet in that order and records each in rightDir.
    /// </summary>
    private void LoadRightItems()
    {
        this.m_PetGrid.Clear();
        if (Global.Data.JingLingGoodsDataList != null)
        {
            Global.Data.JingLingGoodsDataList.Sort(new Comparison<GoodsData>(this.PetSort));
            List<GoodsData> jingLingGoodsDataList = Global.Data.JingLingGoodsDataList;
            for (int i = 0; i < jingLingGoodsDataList.Count; i++)
            {
                FairyIconBg fairyIconBg = U3DUtils.NEW<FairyIconBg>("FairyUI/PetIconBg", true);
                if (!(fairyIconBg == null))
                {
                    GoodsData dataTmp = jingLingGoodsDataList[i];
                    fairyIconBg.RefreshUI(dataTmp, delegate (FairyIconBg s)
                    {
                        // A grid click while a slotted pet is selected puts the clicked pet into
                        // that slot at once, without the 0.7-second delay used for slot clicks.
                        if (this.curSelectIcon != null)
                        {
                            if (this.curSelectData == null)
                            {
                                return;
                            }
                            GoodsData selectedEquipped = PetDataController.IsEquipPet(this.curSelectData.Id);
                            if (selectedEquipped != null)
                            {
                                this.ShowChangeEffect(s);
                                this.m_PingBi.SetActive(true);
                                RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Skill_Chuan", 1f);
                                // The slot is copied before the requests go out, as in the swap
                                // code in InitFairIcon.
                                int bagIndex = this.curSelectData.BagIndex;
                                // Order: selected pet with code 4000, every other slotted pet with
                                // the clicked pet's GoodsID with code 4000, then the clicked pet
                                // into the saved slot with code 5000, passing 1 as the first
                                // argument for slot 0 and 3 otherwise.
                                AldaRix.GameEngine.Network.GameInstance.Game.SpriteModGoods(this.curSelectData.BagIndex != 0 ? 3 : 2, this.curSelectData.Id, this.curSelectData.GoodsID, 0, 4000, this.curSelectData.GCount, this.curSelectData.BagIndex);
                                if (Global.Data.equipPet != null)
                                {
                                    List<GoodsData> sameKindPets = Global.Data.equipPet.FindAll((GoodsData e1) => e1.GoodsID == s.petData.GoodsID && e1.Id != this.curSelectData.Id);
                                    if (sameKindPets != null && sameKindPets.Count > 0)
                                    {
                                        for (int j = 0; j < sameKindPets.Count; j++)
                                        {
                                            GoodsData sameKindPet = sameKindPets[j];
                                            AldaRix.GameEngine.Network.GameInstance.Game.SpriteModGoods(sameKindPet.BagIndex != 0 ? 3 : 2, sameKindPet.Id, sameKindPet.GoodsID, 0, 4000, sameKindPet.GCount, sameKindPet.BagIndex);
                                        }
                                    }
                                }
                                AldaRix.GameEngine.Network.GameInstance.Game.SpriteModGoods(bagIndex != 0 ? 3 : 1, s.petData.Id, s.petData.GoodsID, (bagIndex != 0) ? 0 : 1, 5000, s.petData.GCount, bagIndex);
                                this.ResetData();
                                this.ClearAllSelectKuang(false);
                            }
                            else
                            {
                                // The selected pet is not slotted, so the click just moves the
                                // selection to this grid icon.
                                RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Button_ClickTab", 1f);
                                this.curSelectIcon.SetSelect(false);
                                this.curSelectIcon = s;
                                this.curSelectData = s.petData;
                                this.ShowSelectKuang();
                            }
                        }
                        else
                        {
                            RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Button_ClickTab", 1f);
                            this.curSelectIcon = s;
                            this.curSelectData = s.petData;
                            this.ShowSelectKuang();
                        }
                    }, -1, -1, true, false, -1, null, -1);
                    this.m_PetGrid.AddChild(fairyIconBg.transform, true);
                    this.rightDir.Add(fairyIconBg);
                }
            }
            // Flags the grid to lay out the icons just added.
            this.m_PetGrid.repositionNow = true;
        }
    }

    /// <summary>
    /// Same binding and click handler as the grid icons built in LoadRightItems; RefreshRightItems
    /// uses it for reused and new icons. The old icon is not deselected here, but ShowSelectKuang
    /// sets each rightDir icon's selection from curSelectIcon.
    /// </summary>
    private void InitRightIconBg(FairyIconBg bg, GoodsData dataTmp)
    {
        bg.RefreshUI(dataTmp, delegate (FairyIconBg s)
        {
            if (this.curSelectIcon != null)
            {
                if (this.curSelectData == null)
                {
                    return;
                }
                GoodsData selectedEquipped = PetDataController.IsEquipPet(this.curSelectData.Id);
                if (selectedEquipped != null)
                {
                    RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Skill_Chuan", 1f);
                    this.ShowChangeEffect(s);
                    this.m_PingBi.SetActive(true);
                    int bagIndex = this.curSelectData.BagIndex;
                    AldaRix.GameEngine.Network.GameInstance.Game.SpriteModGoods(this.curSelectData.BagIndex != 0 ? 3 : 2, this.curSelectData.Id, this.curSelectData.GoodsID, 0, 4000, this.curSelectData.GCount, this.curSelectData.BagIndex);
                    if (Global.Data.equipPet != null)
                    {
                        List<GoodsData> sameKindPets = Global.Data.equipPet.FindAll((GoodsData e1) => e1.GoodsID == s.petData.GoodsID && e1.Id != this.curSelectData.Id);
                        if (sameKindPets != null && sameKindPets.Count > 0)
                        {
                            for (int i = 0; i < sameKindPets.Count; i++)
                            {
                                GoodsData sameKindPet = sameKindPets[i];
                                AldaRix.GameEngine.Network.GameInstance.Game.SpriteModGoods(sameKindPet.BagIndex != 0 ? 3 : 2, sameKindPet.Id, sameKindPet.GoodsID, 0, 4000, sameKindPet.GCount, sameKindPet.BagIndex);
                            }
                        }
                    }
                    AldaRix.GameEngine.Network.GameInstance.Game.SpriteModGoods(bagIndex != 0 ? 3 : 1, s.petData.Id, s.petData.GoodsID, (bagIndex != 0) ? 0 : 1, 5000, s.petData.GCount, bagIndex);
                    this.ResetData();
                    this.ClearAllSelectKuang(false);
                }
                else
                {
                    RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Button_ClickTab", 1f);
                    this.curSelectIcon = s;
                    this.curSelectData = s.petData;
                    this.ShowSelectKuang();
                }
            }
            else
            {
                RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Button_ClickTab", 1f);
                this.curSelectIcon = s;
                this.curSelectData = s.petData;
                this.ShowSelectKuang();
            }
        }, -1, -1, true, false, -1, null, -1);
    }

    /// <summary>
    /// Finds the effect under the icon's parent and turns it off and on, so it is enabled again
    /// even if it was already active.
    /// </summary>
    private void ShowChangeEffect(FairyIconBg bg)
    {
        if (bg == null)
        {
            return;
        }
        Transform transform = bg.transform.parent.FindChild("JingLingPeiDai01_effect");
        if (transform != null)
        {
            transform.gameObject.SetActive(false);
            transform.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Updates the grid in place after the pet data changes instead of rebuilding it.
    /// </summary>
    private void RefreshRightItems()
    {
        if (Global.Data.JingLingGoodsDataList != null)
        {
            Global.Data.JingLingGoodsDataList.Sort(new Comparison<GoodsData>(this.PetSort));
            List<GoodsData> jingLingGoodsDataList = Global.Data.JingLingGoodsDataList;
            List<GoodsData> newPets = new List<GoodsData>();
            List<FairyIconBg> staleIcons = new List<FairyIconBg>();
            GoodsData tmpData = null;
            FairyIconBg existingIcon = null;
            for (int i = 0; i < jingLingGoodsDataList.Count; i++)
            {
                tmpData = jingLingGoodsDataList[i];
                // Icons are matched to data by pet id. The lists newPets and staleIcons then hold the new
                // pets that have no icon and the icons whose pet has gone.
                existingIcon = this.rightDir.Find((FairyIconBg x) => x.petData.Id == tmpData.Id);
                if (existingIcon == null)
                {
                    newPets.Add(tmpData);
                }
            }
            for (int j = 0; j < this.rightDir.Count; j++)
            {
                tmpData = this.rightDir[j].petData;
                GoodsData goodsData = jingLingGoodsDataList.Find((GoodsData x) => x.Id == tmpData.Id);
                if (goodsData == null)
                {
                    staleIcons.Add(this.rightDir[j]);
                }
            }
            // Stale icons are reused for new pets first. Example: 3 stale and 1 new: the first
            // stale icon is rebound, the other two are cleared and removed from rightDir. 1 stale
            // and 3 new: the stale icon takes the first new pet and two icons are created.
            if (staleIcons.Count >= newPets.Count)
            {
                for (int k = 0; k < staleIcons.Count; k++)
                {
                    if (k >= newPets.Count)
                    {
                        staleIcons[k].Clear();
                        this.rightDir.Remove(staleIcons[k]);
                    }
                    else
                    {
                        this.InitRightIconBg(staleIcons[k], newPets[k]);
                    }
                }
            }
            else
            {
                for (int l = 0; l < newPets.Count; l++)
                {
                    if (l >= staleIcons.Count)
                    {
                        FairyIconBg newIcon = U3DUtils.NEW<FairyIconBg>("FairyUI/PetIconBg", true);
                        if (!(newIcon == null))
                        {
                            GoodsData dataTmp = newPets[l];
                            this.InitRightIconBg(newIcon, dataTmp);
                            this.m_PetGrid.AddChild(newIcon.transform, true);
                            this.rightDir.Add(newIcon);
                        }
                    }
                    else
                    {
                        this.InitRightIconBg(staleIcons[l], newPets[l]);
                    }
                }
            }
            // Lays out the grid again after icons were rebound, added or removed.
            this.m_PetGrid.Reposition();
        }
    }

    /// <summary>
    /// Orders pets descending by CalcuatePetZhanLi, then GoodsQuality, then GoodsID, then the
    /// number of ExcellenceDic entries, with a null dictionary counting as 0. Example: ZhanLi 800
    /// for data1 and 500 for data2 gives 500.CompareTo(800), which is negative, so data1 comes
    /// first. Ties on all four keys return 0, and List.Sort keeps no order among them.
    /// </summary>
    private int PetSort(GoodsData data1, GoodsData data2)
    {
        int firstZhanLi = PetDataController.CalcuatePetZhanLi(data1);
        int secondZhanLi = PetDataController.CalcuatePetZhanLi(data2);
        if (firstZhanLi != secondZhanLi)
        {
            return secondZhanLi.CompareTo(firstZhanLi);
        }
        GoodVO firstGoodVO = ConfigVO<GoodVO>.Instance.GetData(data1.GoodsID);
        GoodVO secondGoodVO = ConfigVO<GoodVO>.Instance.GetData(data2.GoodsID);
        int firstQuality = firstGoodVO.GoodsQuality;
        int secondQuality = secondGoodVO.GoodsQuality;
        if (firstQuality != secondQuality)
        {
            return secondQuality.CompareTo(firstQuality);
        }
        if (data1.GoodsID != data2.GoodsID)
        {
            return data2.GoodsID.CompareTo(data1.GoodsID);
        }
        int firstExcellenceCount = (data1.ExcellenceDic == null || data1.ExcellenceDic.Count <= 0) ? 0 : data1.ExcellenceDic.Count;
        int secondExcellenceCount = (data2.ExcellenceDic == null || data2.ExcellenceDic.Count <= 0) ? 0 : data2.ExcellenceDic.Count;
        return secondExcellenceCount.CompareTo(firstExcellenceCount);
    }

    /// <summary>
    /// Marks the selection: slot frames first, then the selected icon, then each grid icon, where
    /// only curSelectIcon stays selected.
    /// </summary>
    private void ShowSelectKuang()
    {
        if (this.curSelectData == null)
        {
            return;
        }
        int equippedSlot = -1;
        if (Global.Data.equipPet != null)
        {
            GoodsData goodsData = Global.Data.equipPet.Find((GoodsData x) => x.Id == this.curSelectData.Id);
            if (goodsData != null)
            {
                equippedSlot = goodsData.BagIndex;
            }
        }
        for (int i = 0; i < this.petIconArray.Length; i++)
        {
            Transform transform = this.petIconArray[i].transform.FindChild("selectGo");
            if (transform != null)
            {
                // A highlight frame marks every unlocked slot that the selected pet could move to.
                // The slot the pet already sits in is left out, and equippedSlot stays -1 when the pet is
                // not equipped.
                transform.gameObject.SetActive(i != equippedSlot && this.isUnLock(i));
            }
        }
        if (this.curSelectIcon != null)
        {
            this.curSelectIcon.SetSelect(true);
        }
        if (this.rightDir != null && this.rightDir.Count > 0)
        {
            for (int i = 0; i < this.rightDir.Count; i++)
            {
                this.rightDir[i].SetSelect(this.curSelectIcon == this.rightDir[i]);
            }
        }
    }

    private bool isUnLock(int bagIndex)
    {
        // Example: with levels {1, 30, 60, 90} and role level 45, slots 0 and 1 are unlocked. An
        // index beyond the array counts as locked.
        if (this.openLvArray != null && this.openLvArray.Length > bagIndex)
        {
            int openLevel = this.openLvArray[bagIndex];
            return Global.Data.roleData.Level >= openLevel;
        }
        return false;
    }

    /// <summary>
    /// Ends a selection or a pending change; the delayed callbacks call this last, after their
    /// requests.
    /// </summary>
    private void ResetData()
    {
        this.curSelectIcon = null;
        this.curSelectData = null;
        this.m_PingBi.SetActive(false);
    }

    /// <summary>
    /// With clearData false the frames are hidden but curSelectData and curSelectIcon stay, which
    /// the pending delayed callbacks rely on.
    /// </summary>
    private void ClearAllSelectKuang(bool clearData = false)
    {
        if (clearData)
        {
            this.ResetData();
        }
        for (int i = 0; i < this.petIconArray.Length; i++)
        {
            Transform transform = this.petIconArray[i].transform.FindChild("selectGo");
            if (transform != null)
            {
                transform.gameObject.SetActive(false);
            }
        }
        if (this.fairIconDir != null && this.fairIconDir.Count > 0)
        {
            DictionaryView<int, FairyIconBg>.Enumerator enumerator = this.fairIconDir.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.Value.SetSelect(false);
            }
        }
        if (this.rightDir != null && this.rightDir.Count > 0)
        {
            for (int i = 0; i < this.rightDir.Count; i++)
            {
                this.rightDir[i].SetSelect(false);
            }
        }
    }

    /// <summary>
    /// Orders by BagIndex ascending, slot 0 first.
    /// </summary>
    private int EquipSortCompare(GoodsData data1, GoodsData data2)
    {
        return data1.BagIndex.CompareTo(data2.BagIndex);
    }

    /// <summary>
    /// Entry point for outside refreshes; nothing happens before aTmUIPanel exists. Every coroutine
    /// on aTmUIPanel is stopped before the two delayed refreshes start.
    /// </summary>
    public void RefreshUI()
    {
        if (this.aTmUIPanel != null)
        {
            this.aTmUIPanel.StopAllCoroutines();
            this.StartCoroutine(this.DelayRefreshLeftItem(), "PetBuZhenUI.DelayRefreshLeftItem", false);
            this.StartCoroutine(this.DelayRefreshRightItem(), "PetBuZhenUI.DelayRefreshRightItem", false);
        }
    }

    private IEnumerator DelayRefreshLeftItem()
    {
        // Waits two frames before updating the slots.
        yield return null;
        yield return null;
        this.RefreshLeftItems();
        yield break;
    }

    private IEnumerator DelayRefreshRightItem()
    {
        yield return null;
        yield return null;
        this.RefreshRightItems();
        // One more frame passes after the icons are changed before the grid is laid out again.
        yield return null;
        this.m_PetGrid.Reposition();
        yield break;
    }
}
