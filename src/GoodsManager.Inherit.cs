/*
 * Decides how a chosen item gets worn: directly, or after an optional inheritance step that
 * carries properties from the worn item onto the new one. It also covers mount equipment, item
 * use, buff checks before use, and equipment and occupation tests. HandleMountEquipChuanCheng
 * compares the worn and new items and derives an Inherit_Type plus hint text, then calls
 * SetChuanCheng. SetChuanCheng either equips at once or opens a selectable dialog. The dialog's
 * confirm path checks the awake limit and money, then HandleChuanChen validates with
 * CanChuanCheng, sends SpriteDoEquipInherit and wears through HandleEquip or HandleMountEquip. The
 * static msgLogicParent carries both items, the unload list, category, hand type, inherit type and
 * mount flag from the dialog to these later callbacks, so it must be filled before any button
 * acts.
 */
using Server.Data;
using Server.Tools;
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;

public partial class GoodsManager
{
    #region 装备穿戴及特效

    // 创建装备穿戴时的提示框
    private static void SetChuanCheng(GoodsData loadData, GoodsData curData,
        List<GoodsData> unLoadList, string msgtxt, Inherit_Type chuanChengType, bool isMountChuanCheng = false)
    {
        // Without a config entry for the item being loaded, nothing happens: no dialog and no
        // equipping.
        GoodVO loadGoodVO = ConfigVO<GoodVO>.Instance.GetData(loadData.GoodsID);
        if (loadGoodVO == null)
        {
            return;
        }

        int category = loadGoodVO.Categoriy;
        int handType = loadGoodVO.HandType;        
        GoodVO curGoodVO = ConfigVO<GoodVO>.Instance.GetData(curData.GoodsID);
        bool isCurrent = false;
        int categoryCurrent;
        if (curGoodVO != null)
        {
            categoryCurrent = curGoodVO.Categoriy;            
            // The items are comparable when both fall in the 11–25 weapon range (the range
            // IsWeapon uses), even with different categories; otherwise the categories must match
            // exactly. For example, load 15 with current 12 gives true, and load 3 with current 4
            // gives false. A missing config for the current item also leaves isCurrent false.
            if (category >= 11 && category <= 25)
            {
                if (categoryCurrent >= 11 && categoryCurrent <= 25)
                {
                    isCurrent = true;
                }
            }
            else if (category == categoryCurrent)
            {
                isCurrent = true;
            }
        }
        // Items that are not comparable skip the inherit dialog and are simply equipped, through
        // the mount path or the regular path.
        if (!isCurrent)
        {
            if (isMountChuanCheng)
            {
                HandleMountEquip(loadData, curData);
            }
            else
            {
                HandleEquip(loadData, unLoadList);
            }            
        }
        else
        {
            // Any earlier dialog is closed and cleared first, so msgLogicParent only ever refers
            // to the dialog built below.
            if (msgLogicParent != null)
            {
                msgLogicParent.Close();
                msgLogicParent = null;
            }
            // The cost is computed once here and captured by both button handlers, so it is not
            // refreshed while the dialog stays open.
            int NeedMoney = ConfigSystemParam.GetInheritCost(curData, chuanChengType);
            string msgStr = string.Empty;
            switch (chuanChengType)
            {
                case Inherit_Type.Strength:
                case Inherit_Type.ZhuiJia:
                case Inherit_Type.Strenth_ZhuiJia:
                case Inherit_Type.Refining:
                case Inherit_Type.Strength_Refining:
                case Inherit_Type.ZhuiJia_Refining:
                case Inherit_Type.Strength_ZhuiJia_Refining:
                case Inherit_Type.AwakeLevel:
                case Inherit_Type.Strength_Awake:
                case Inherit_Type.ZhuiJia_Awake:
                case Inherit_Type.Strength_ZhuiJia_Awake:
                case Inherit_Type.Refining_Awake:
                case Inherit_Type.Strength_Refining_Awake:
                case Inherit_Type.ZhuiJia_Refining_Awake:
                case Inherit_Type.Strength_ZhuiJia_Refining_Awake:
                    // For every property-based inherit type, a loaded item with Binding 0 gets an
                    // extra localized line appended to the hint; any other Binding value uses
                    // msgtxt alone. Types not listed here leave the message empty.
                    if (loadData.Binding == 0)
                    {
                        msgStr = msgtxt + Localization.Get("STR_CAOZUOHOUXINZHUANGBEI247");
                    }
                    else
                    {
                        msgStr = msgtxt;
                    }                    
                    break;
                case Inherit_Type.Gem:
                    msgStr = msgtxt;
                    break;
            }
            string message = msgStr;

            // The confirm handler runs its checks in a fixed order: the awake-level gate on the
            // worn item, then total funds, then the Gold shortfall. Only the last step reaches
            // HandleChuanChen.
            UIEventListener.VoidDelegate handle1 = (GameObject s1) =>
            {
                // If the worn item's awake level needs a ShenGeLimit above the role's
                // GodHeadLevel, a hint is shown and the handler stops. Nothing is inherited or
                // worn in that case.
                if (curData != null && curData.Using > 0 && curData.EquipAwakeLevel > 0)
                {
                    EquipJueXingVO equipJueXingVO = EquipJueXingVO.GetDataByID(curData.EquipAwakeLevel);
                    if (equipJueXingVO != null && Global.Data.roleData.GodHeadLevel < equipJueXingVO.ShenGeLimit)
                    {
                        Super.HintMainText(TMUITool.GetStringByLocalization("STR_CHUANCHENG_SHIXIAOEQUIP"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        return;
                    }
                }
                // Funds are UserMoney plus Gold combined. For example, NeedMoney 100 against
                // UserMoney 30 and Gold 50 gives 100 > 80, which opens the insufficient-funds box.
                if (NeedMoney > Global.Data.roleData.UserMoney + Global.Data.roleData.Gold)
                {
                    // msgLogic is declared before it is assigned so the cancel lambda can capture
                    // it. Cancelling closes this box and reopens the parent dialog if it was
                    // closed.
                    MsgBoxUILogic msgLogic = null;
                    msgLogic = TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_CHUANCHENG_NOZUANSHI"),
                        (GameObject s2) =>
                        {
                            TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ChongZhi, true, true, true, true, null);
                            ChongZhiUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ChongZhi) as ChongZhiUILogic;
                            if (logic != null && logic.isOpen() == true)
                            {
                                logic.OpenUI();
                            }
                        },
                        (GameObject s3) =>
                        {
                            if (msgLogic != null && msgLogic.isOpen())
                            {
                                msgLogic.Close();
                            }
                            if (msgLogicParent != null && msgLogicParent.isOpen() == false)
                            {
                                msgLogicParent.Open();
                            }
                        }
                        );
                }
                else
                {
                    // The amount by which Gold falls short of the cost is formatted into a
                    // confirmation. For example, cost 100 with Gold 60 asks about 40; Gold 120
                    // gives -20 and inherits without asking.
                    int NeedFenMoney = NeedMoney - Global.Data.roleData.Gold;
                    if (NeedFenMoney > 0)
                    {
                        TMUITool.MessageBox(string.Format(TMUITool.GetStringByLocalization("STR_CHUANCHENG_NOFENZUAN"), NeedFenMoney),
                            (GameObject s) =>
                            {                                
                                    HandleChuanChen();                               
                            },
                        (GameObject s4) =>
                            {   
                                // Declining the shortfall prompt still wears the item, without
                                // inheriting. It reads the items from msgLogicParent rather than
                                // the captured locals.
                                if(msgLogicParent.isMountChuanCheng)
                                {
                                    HandleMountEquip(msgLogicParent.loadGd, msgLogicParent.gd);
                                }
                                else
                                {
                                    HandleEquip(msgLogicParent.loadGd, msgLogicParent.curUnloadDataList);
                                }
                            }
                        );
                    }
                    else
                    {
                        HandleChuanChen();
                    }
                    
                }

            };
            // The second button equips only and never sends an inherit request.
            UIEventListener.VoidDelegate handle2 = (GameObject e1) =>
                 {
                  if(msgLogicParent.isMountChuanCheng)
                  {
                      HandleMountEquip(msgLogicParent.loadGd, msgLogicParent.gd);
                  }
                  else
                  {
                      HandleEquip(msgLogicParent.loadGd, msgLogicParent.curUnloadDataList);
                  }
                  
                 };            
            msgLogicParent = TMUITool.MessageBoxCanSelect(message,
                handle1,
                handle2,
                MsgBoxUILogic.MsgBoxBtnType.IsChuanCheng,
                50, NeedMoney, Localization.Get("STR_CHUANCHENGBINGCHUANDAI2151"), Localization.Get("STR_JINCHUANDAI2152"));
            if (msgLogicParent != null)
            {
                msgLogicParent.CloseIsCancel = false;
                // A non-empty list is copied into a new list, so later changes to the caller's
                // list do not reach the dialog state.
                if (unLoadList != null && unLoadList.Count > 0)
                {
                    if (unLoadList != null && unLoadList.Count > 0)
                    {
                        msgLogicParent.curUnloadDataList = new List<GoodsData>();
                        for (int unLoadIndex = 0; unLoadIndex < unLoadList.Count; unLoadIndex++)
                        {
                            msgLogicParent.curUnloadDataList.Add(unLoadList[unLoadIndex]);
                        }
                    }
                    else
                    {
                        msgLogicParent.curUnloadDataList = null;
                    }
                }
                // These fields are what HandleChuanChen, CanChuanCheng and the cancel handlers
                // read later. They are set right after the dialog is created, before a button can
                // be pressed.
                msgLogicParent.gd = curData;                
                msgLogicParent.loadGd = loadData;
                msgLogicParent.category = category;
                msgLogicParent.handType = handType;
                msgLogicParent.chuanChenType = chuanChengType;
                msgLogicParent. isMountChuanCheng = isMountChuanCheng;
            }
        }
    }


    /// <summary>
    /// The directWear flag decides whether the item is worn right away at the end of this method,
    /// or only inside a callback once the inherit request or a confirmation completes.
    /// </summary>
    private static void HandleChuanChen()
    {
        if (msgLogicParent == null || msgLogicParent.loadGd == null)
        {
            return;
        }
        // The loaded item is fetched again by its DB id to confirm it is still held. If it is
        // gone, or CanChuanCheng fails, nothing is sent or worn.
        GoodsData loadGoods = GetGoodsDataByDbID(msgLogicParent.loadGd.Id);
        bool directWear = true;
        if (loadGoods != null && CanChuanCheng(msgLogicParent))
        {
            // With Inherit_Type None, no request is sent and directWear stays true, so the item is
            // just worn below.
            if (msgLogicParent.chuanChenType != Inherit_Type.None && msgLogicParent.gd != null && msgLogicParent.loadGd != null)
            {
                int unloadCount = msgLogicParent.curUnloadDataList == null ? 0 : msgLogicParent.curUnloadDataList.Count;
                // The number of items to unload feeds the gem check. When that check fails, a
                // confirmation box is shown before anything is sent.
                bool CanGemInherit = CanGemChuanCheng(msgLogicParent.gd, msgLogicParent.loadGd, unloadCount);
                if (CanGemInherit)
                {
                    // When CanDirectWear is false, wearing is deferred to the completion callback
                    // passed to SpriteDoEquipInherit. When it is true, the request goes out
                    // without a callback and wearing happens at the end of this method.
                    directWear = CanDirectWear(msgLogicParent.gd, msgLogicParent.loadGd, msgLogicParent.chuanChenType);
                    if (!directWear)
                    {
                        GameInstance.Game.SpriteDoEquipInherit(msgLogicParent.gd.Id, msgLogicParent.loadGd.Id,
                            msgLogicParent.RadioIndex, (int)msgLogicParent.chuanChenType,
                            () =>
                            {
                                if (msgLogicParent.isMountChuanCheng)
                                {
                                    HandleMountEquip(msgLogicParent.loadGd, msgLogicParent.gd);
                                }
                                else
                                {
                                    HandleEquip(msgLogicParent.loadGd, msgLogicParent.curUnloadDataList);
                                }
                            }
                        );
                    }
                    else
                    {
                        GameInstance.Game.SpriteDoEquipInherit(msgLogicParent.gd.Id, msgLogicParent.loadGd.Id,
                            msgLogicParent.RadioIndex, (int)msgLogicParent.chuanChenType);
                    }
                }
                else
                {
                    // Setting directWear false skips the immediate wear at the end. The confirm
                    // handler recomputes the flag itself and wears either immediately or in the
                    // inherit callback.
                    directWear = false;
                    TMUITool.MessageBox(Localization.Get("STR_BUFENBAOSHIYINTIAO2150"), (GameObject s4) =>
                    {
                        directWear = CanDirectWear(msgLogicParent.gd, msgLogicParent.loadGd, msgLogicParent.chuanChenType);
                        if (directWear)
                        {
                            GameInstance.Game.SpriteDoEquipInherit(msgLogicParent.gd.Id, msgLogicParent.loadGd.Id,
                            msgLogicParent.RadioIndex, (int)msgLogicParent.chuanChenType);
                            if (msgLogicParent.isMountChuanCheng)
                            {
                                HandleMountEquip(msgLogicParent.loadGd, msgLogicParent.gd);
                            }
                            else
                            {
                                HandleEquip(msgLogicParent.loadGd, msgLogicParent.curUnloadDataList);
                            }
                        }
                        else
                        {
                            GameInstance.Game.SpriteDoEquipInherit(msgLogicParent.gd.Id, msgLogicParent.loadGd.Id,
                            msgLogicParent.RadioIndex, (int)msgLogicParent.chuanChenType, () =>
                            {
                                if (msgLogicParent.isMountChuanCheng)
                                {
                                    HandleMountEquip(msgLogicParent.loadGd, msgLogicParent.gd);
                                }
                                else
                                {
                                    HandleEquip(msgLogicParent.loadGd, msgLogicParent.curUnloadDataList);
                                }
                            });
                        }
                    });
                }
            }
            // Reached on every direct-wear path, including an Inherit_Type of None.
            if (directWear)
            {
                if (msgLogicParent.isMountChuanCheng)
                {
                    HandleMountEquip(msgLogicParent.loadGd, msgLogicParent.gd);
                }
                else
                {
                    HandleEquip(msgLogicParent.loadGd, msgLogicParent.curUnloadDataList);
                }
            }
        }
    }

    /// <summary>
    /// Returns true for null items and for the None, Gem or 0 types. Otherwise it reads the right
    /// item's GoodsQuality as an index into the comma list ZhuiJiaQuality_LevelMax. For example, a
    /// list "5,10,15" with quality 1 gives level 10, so AppendPropLev 8 passes when IsJingLianYiChu
    /// is false. It expects a config entry for the right item and a list entry at its quality.
    /// </summary>
    private static bool CanDirectWear(GoodsData leftGoodsData, GoodsData rightGoodsData, Inherit_Type chuanChengType)
    {
        if (leftGoodsData == null || rightGoodsData == null) return true;
        if (chuanChengType == Inherit_Type.None
            || chuanChengType == Inherit_Type.Gem
            || chuanChengType == 0)
        {
            return true;
        }

        GoodVO rightGoodsVO = ConfigVO<GoodVO>.Instance.GetData(rightGoodsData.GoodsID);
        string param = ConfigSystemParam.GetSystemParamByName("ZhuiJiaQuality_LevelMax",true);
        int level = Convert.ToInt32(param.Split(',')[rightGoodsVO.GoodsQuality]);
        bool isJLYC = IsJingLianYiChu(leftGoodsData, rightGoodsData);
        return leftGoodsData.AppendPropLev <= level && !isJLYC;
    }

    private static bool CanChuanCheng(MsgBoxUILogic msgLogic)
    { 
        if (msgLogic == null)
        {
            return false;
        }

        // The item to inherit from must currently be worn (Using not 0); otherwise a hint is
        // shown.
        if (msgLogic.gd.Using == 0)
        {
            Super.HintMainText(Localization.Get("STR_BEICHUANCHENGDEZHUANGBEI79"));
            return false;
        }

        List<GoodsData> datalist = null;
        GoodVO loadGoodVO = ConfigVO<GoodVO>.Instance.GetData(msgLogic.loadGd.GoodsID);
        // This collects what is worn in the same slot group. Mounts look up by category, the 11–25
        // range looks up weapons by category, action type and hand type, and everything else looks
        // up equipment by category. Only items with Using == 1 are kept.
        if(msgLogic.isMountChuanCheng == true)
        {
            datalist = Super.FindMountEquip(msgLogic.category);
        }
        else
        {
            if (msgLogic.category >= 11 && msgLogic.category <= 25)
            {
                datalist = Super.FindWuQi(msgLogic.category, loadGoodVO == null ? -1 : loadGoodVO.ActionType, msgLogic.handType);
            }
            else
            {
                datalist = Super.FindEquip(msgLogic.category, false);
            }            
        }

        List<GoodsData> gdUnLoadList = new List<GoodsData>();
        for (int i = 0; i < datalist.Count; i++)
        {
            if (datalist[i] != null && datalist[i].Using == 1)
            {
                gdUnLoadList.Add(datalist[i]);
            }
        }
        // Without a saved unload list, the check fails if anything is worn in the slot. With a
        // saved list, each worn item must appear in it by Id: worn ids {7, 9} against a saved {7}
        // fail on 9. Having nothing worn also fails.
        if(msgLogicParent.isMountChuanCheng == false)
        {
            if (msgLogic.curUnloadDataList == null || msgLogic.curUnloadDataList.Count <= 0)
            {
                if (gdUnLoadList != null && gdUnLoadList.Count > 0)
                {
                    Super.HintMainText(Localization.Get("STR_YAOCHUANDAIDEZHUANGBEI2154"));
                    return false;
                }
            }
            else
            {
                if (gdUnLoadList == null || gdUnLoadList.Count <= 0)
                {
                    return false;
                }
                GoodsData curData = null;
                for (int index = 0; index < gdUnLoadList.Count; index++)
                {
                    curData = msgLogic.curUnloadDataList.Find(x => x.Id == gdUnLoadList[index].Id);
                    if (curData == null)
                    {
                        return false;
                    }
                }
            }
        }
        else
        {
            // For mounts, the first worn item found must be the same item stored as the current
            // one in the dialog.
            if (gdUnLoadList == null || gdUnLoadList.Count <= 0)
            {
                return false;
            }
            if (msgLogicParent.gd == null)
            {
                return false;
            }
            if (msgLogicParent.gd.Id != gdUnLoadList[0].Id)
            {
                return false;
            }

        }

        return true;

    }

    /// <summary>
    /// Returns true only when the inherit dialog was opened. Requirements: the current item is
    /// worn, the new item is not, and both share a category. It returns false when the feature is
    /// closed or there is nothing to inherit.
    /// </summary>
    public static bool HandleMountEquipChuanCheng(GoodsData curData, GoodsData loadData)
    {        
        if (curData == null || loadData == null)
        {
            return false;
        }
        if(curData.Using == 0 || loadData.Using == 1)
        {
            return false;
        }

        GoodVO curGoodVO = ConfigVO<GoodVO>.Instance.GetData(curData.GoodsID);
        GoodVO loadGoodVO = ConfigVO<GoodVO>.Instance.GetData(loadData.GoodsID);
        if (curGoodVO == null || loadGoodVO == null || curGoodVO.Categoriy != loadGoodVO.Categoriy)
        {
            return false;
        }
        bool isOpenEquipInherit = GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ChuanChen, false);

        if (isOpenEquipInherit)
        {
            if (curData != null)
            {
                List<GoodsData> goodDataList = HasGem(curData);
                // Each flag needs the current item to be strictly higher than the new one. For
                // example, Forge_level 5 against 3 is true and equal values are false. The
                // JingLian flag also needs matching category and ActionType, and the gem flag
                // needs HasGem to return a non-empty list.
                bool HasStrenthLevel = curData.Forge_level > loadData.Forge_level;
                bool HasStrengthProperty = curData.AppendPropLev > loadData.AppendPropLev;
                bool hasJingLianProperty = HasJingLianProperty(curData) && curGoodVO.Categoriy == loadGoodVO.Categoriy && curGoodVO.ActionType == loadGoodVO.ActionType;
                bool hasGem = goodDataList != null && goodDataList.Count > 0;
                bool HasAwakeLevel = curData.EquipAwakeLevel > loadData.EquipAwakeLevel;

                int equipMinAwakeLimit = 0;
                int equipMinSuitIDLimit = 0;
                // EquipJueXingLimit is parsed as a comma list. Its first entry is the suit-id
                // limit when there are at least two entries, and its second is the awake limit
                // when there are at least three; parse failures leave 0. For example, "3,2,1"
                // gives suit limit 3. A new item whose SuitID is below that limit does not count
                // its awake level.
                string strLimitValue = ConfigSystemParam.GetSystemParamByName("EquipJueXingLimit", true);
                if (!string.IsNullOrEmpty(strLimitValue) && strLimitValue.Contains(","))
                {
                    string[] strLimitArray = strLimitValue.Split(',');
                    if (strLimitArray != null)
                    {
                        if (strLimitArray.Length > 2)
                        {
                            int.TryParse(strLimitArray[1], out equipMinAwakeLimit);
                        }
                        if (strLimitArray.Length > 1)
                        {
                            int.TryParse(strLimitArray[0], out equipMinSuitIDLimit);
                        }
                    }
                }
                GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(loadData.GoodsID);
                if (goodVO != null && goodVO.SuitID < equipMinSuitIDLimit)
                {
                    HasAwakeLevel = false;
                }
                string msgText = ChuanChengHintStr(HasStrenthLevel, HasStrengthProperty, hasJingLianProperty, hasGem, HasAwakeLevel);
                // Inherit_Type None means no property differs in the current item's favour, so
                // false is returned and no dialog appears.
                Inherit_Type inherittype = GetInheritType(HasStrenthLevel, HasStrengthProperty, hasJingLianProperty, hasGem, HasAwakeLevel);
                if (inherittype == Inherit_Type.None)
                {
                    return false;
                }
                // Mount inheritance passes no unload list and sets the mount flag, so the later
                // handlers route through HandleMountEquip.
                SetChuanCheng(loadData, curData, null, msgText, inherittype, true);
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// The take command sends "id:1" for the worn item and "id:0" for the new one, for example
    /// "42:1", with the removal sent first. Each message goes only when the item's Using state
    /// matches, so an item already in the target state sends nothing.
    /// </summary>
    public static void HandleMountEquip(GoodsData loadData, GoodsData unloadData)
    {        
        if(unloadData != null && unloadData.Using == 1)
        {
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MOUNTSV2EQUIPTAKE, unloadData.Id.ToString() + ":" + 1);
        }        
        if(loadData != null && loadData.Using == 0)
        {
            GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MOUNTSV2EQUIPTAKE, loadData.Id.ToString() + ":" + 0);
        }
    }

    /// <summary>
    /// The window opens only when CanUseGoods allows the item. The chat or skill action then runs
    /// only if that window actually reports itself open.
    /// </summary>
    public static void UseGoodsOpenUI(AldaRix.UIEngine.E_UIWindows_Type winType, GoodVO goodVO)
    {
        if (!CanUseGoods(goodVO.ID))
        {
            return;
        }
        TMUITool.UI(winType, true, true, true, true, null);
        if (winType == AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ChatUI)
        {
            if (ChatUILogic.Instance != null && ChatUILogic.Instance.isOpen())
            {
                ChatUILogic.Instance.SpeakLoud();//喇叭
            }
        }
        else if (winType == AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_SkillUI)
        {
            if (SkillUILogic.Instance != null && SkillUILogic.Instance.isOpen())
            {
                SkillUILogic.Instance.ShowAoYi(goodVO.ID);//技能元素
            }
        }
    }

    /// <summary>
    /// 卸载装备
    /// </summary>
    private static void UnloadEquip(GoodsData data, int bagIndex, int category)
    {
        // The item is marked unused, and its BagIndex is replaced unless it is category 6 or hand
        // type 2, which keep their index. The change is sent as mode 2 and the item is dropped
        // from RoleUsingGoodsDataList. A config entry for the goods is required.
        data.Using = 0;

        int handType = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID).HandType;

        if (category != 6 && handType != 2)
        {
            data.BagIndex = bagIndex;
        }

        GameInstance.Game.SpriteModGoods(2, (long)data.Id, data.GoodsID, data.Using, data.Site, data.GCount, data.BagIndex, "");

        //把卸载的装备从已装载的装备集合中移除
        if (Super.GData.RoleUsingGoodsDataList.ContainsKey(data.Id))
        {
            Super.GData.RoleUsingGoodsDataList.Remove(data.Id);
        }

    }


    /// <summary>
    /// 装载装备
    /// </summary>
    private static void LoadEquip(GoodsData goodsData, int category, int handType)
    {
        // Only category 6 or hand type 2 items are normalised before looking up a slot: any 11–25
        // category becomes 11, and 10 becomes 9. For example, a hand type 2 item of category 18
        // asks FindEquipBagIndex for category 11.
        if (category == 6 || handType == 2)
        {
            if (category >= 11 && category <= 25)
            {
                category = 11;
            }
            if (category == 10)
            {
                category = 9;
            }
        }

        if (goodsData != null)
        {
            if (!Global.IsForbidFun(359))
            {
                // Unless function 359 is forbidden, a positive stone total for the item is shown
                // as a hint before it is equipped.
                int point = GetRoleEquipBaoShiStoneTotalPoint(goodsData, true);
                if (point > 0) Super.HintMainText(string.Format(Localization.Get("STR_BAOSHIDIANSHU138"), point));
            }
            goodsData.BagIndex = Super.FindEquipBagIndex(category, handType);
            goodsData.Using = 1;

            GameInstance.Game.SpriteModGoods(1, goodsData.Id, goodsData.GoodsID, goodsData.Using, goodsData.Site, goodsData.GCount, goodsData.BagIndex, "");
        }
    }

    public static void ToUseGoods(GoodsData goodsData, bool needCheck = true, bool isBatchUse = false, System.Action<bool> action = null)
    {
        if (goodsData != null)
        {
            GoodVO goodsVoData = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
            if (goodsVoData != null)
            {
                int category = goodsVoData.Categoriy;
                // An unidentified item in the 11–25 range only triggers a hint. ToUseGoods1 still
                // runs for any non-null item.
                if (category >= 11 && category <= 25)
                {
                    if (goodsData.nIdentified == 0)
                    {
                        Super.HintMainText(Localization.Get("STR_WEIJIANDINGDEZHUANGBEI2155"));
                    }
                }
            }
            ToUseGoods1(goodsData, needCheck, isBatchUse, action);
        }
    }
    /// <summary>
    /// 检查buff情况
    /// </summary>
    /// <returns></returns>
    private static bool CheckBuffer(GoodsData goodsData)
    {
        //根据物品的id获取物品ID绑定的buffID。如果没有配置的话默认值为-1；
        int bindBufferID = Global.GetGoodsBindBufferID(goodsData.GoodsID);

        // A negative bound buff id, or the ids 29 and 13, allow use immediately.
        if (bindBufferID < 0)
        {
            return true;
        }

        if (bindBufferID == 29)
        {
            //这个为召唤怪物，不加判断
            return true;
        }

        bool isInspried = false;
        if (bindBufferID == 13)
        {
            return true;
        }

        if (bindBufferID == 48)
        {
            //品质药水，特殊判断，可以重叠，但是，不可以立刻吃下去

            BufferData bufferData = BuffManager.GetBufferDataByID(bindBufferID);
            if (bufferData == null)
            {
                return true;
            }
            if (BuffManager.IsBufferDataOver(bufferData) == true)
            {
                return true;
            }
            // BufferVal packs two values: the low 32 bits form buffGoodsID, and the remaining high
            // part is shifted down by dividing by 2^32. For example, 3·2^32 + 500 gives
            // buffGoodsID 500 and vLevel 3, and use is allowed when GoodsID equals vLevel. A
            // missing or expired buff also allows use.
            int buffGoodsID = (int)(bufferData.BufferVal & 0xffffffffL);
            double vLevel = (bufferData.BufferVal - buffGoodsID) / Math.Pow(2, 32);
            if (goodsData.GoodsID == vLevel)
            {
                //果然物品就是之前那个物品,可以使用
                return true;
            }
            isInspried = true;
        }

        List<int> tempBuffIDList = new List<int> { 46, 
            36, 18, 
            1};

        // For ids in this list: if a buff already exists for this GoodsID, use is allowed.
        // Otherwise, any listed buff being active sets canUse and lets the check continue; none
        // active allows use.
        int bufferIndex = tempBuffIDList.IndexOf(bindBufferID);

        bool canUse = false;
        if (bufferIndex >= 0)
        {
            if (BuffManager.GetBufferDataByGoodsID(goodsData.GoodsID) != null)//限制同buff的物品使用次数为1
            {
                canUse = false;
            }
            else
            {
                for (int i = 0; i < tempBuffIDList.Count; i++)
                {
                    if (BuffManager.IsBufferExist(tempBuffIDList[i]) == true)
                    {
                        canUse = true;
                        break;
                    }
                }
            }

            if (canUse == false)
            {
                return true;
            }
            else
            {
                isInspried = true;
            }
        }

        //不良药剂buuf和解毒剂的bufferid
        List<int> BadBufferIDList = new List<int> { 24, 
            26, 25};

        // This is the only rejecting path in the method. A bound id in this list while buff 39 is
        // active shows the message and returns false.
        bufferIndex = BadBufferIDList.IndexOf(bindBufferID);
        if (bufferIndex >= 0 && BuffManager.IsBufferExist(39))
        {
            GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Hot, ShowGameInfoTypes.ErrAndBox, StringUtil.substitute(Localization.Get("STR_NINYIYONGYOUNUZHAN139")), 0, -1, -1, 0, 10000);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns true whenever there is nothing to compare: no goods, no buffs, or no bound buff for
    /// the goods.
    /// </summary>
    private static bool CheckExpBuffer(GoodsData goodsData, bool needCheck = true, bool isBatchUse = false, System.Action<bool> action = null, bool isNeedShowDialog = true)
    {
        if (goodsData == null) return true;
        List<BuffData> buffList = Global.Data.roleData.BuffDataList;
        if (buffList == null || buffList.Count <= 0) return true;
        BuffInfoVO bindBuffData = NewBuffManager.GetExpGoodsBindBufferID(goodsData.GoodsID);
        if (bindBuffData == null) return true;
        bool isSame = false;
        int goodsID = bindBuffData.ID;
        for (int i = 0; i < buffList.Count; i++)
        {
            if (buffList[i] != null)
            {
                // A buff is identified as BuffID·1000 + BuffLevel, so BuffID 12 at level 3 gives
                // 12003. A match means the active buff shares the BuffID of the item's bound buff
                // under a different combined id.
                int tempID = buffList[i].BuffID * 1000 + buffList[i].BuffLevel;
                if (goodsID != tempID)
                {
                    if (buffList[i].BuffID == bindBuffData.BuffID)
                    {
                        isSame = true;
                        break;
                    }
                }
            }
        }
        // Confirming re-enters ToUseGoods1 with needCheck false. The method still returns false so
        // the current call stops; with isNeedShowDialog false it just returns false.
        if (isSame == true && isNeedShowDialog)
        {
            TMUITool.MessageBox(Localization.Get("STR_SHIYONGCIDAOJUHUI2157"), (GameObject sv) =>
            {
                ToUseGoods1(goodsData, false, isBatchUse, action);
            }, null);
        }
        if (isSame == true)
        {
            return false;
        }
        return true;

    }

    
    /// <summary>
    /// 是否是装备类型
    /// </summary>
    /// <param name="goodsID"></param>
    /// <returns></returns>
    public static bool IsEquip(int goodsID)
    {
        int categoryID = GoodVOLogic.GetCategoriyByGoodsID(goodsID);
        // Categories 0–32 count as equipment except 5, 6 and 9.
        if (categoryID >= 0 && categoryID < 33 && categoryID != 9 && categoryID != 33 && categoryID != 5 && categoryID != 6)
        {
            return true;
        }
        return false;
    }

    public static bool IsEquip(GoodVO goodVO)
    {
        if (goodVO == null) return false;
        int categoryID = goodVO.Categoriy;
        // Unlike the id overload, categories 5 and 6 count as equipment here; only 9 is excluded
        // within 0–32.
        if (categoryID >= 0 && categoryID < 33
            && categoryID != 9 && categoryID != 33)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 判断是否是武器,包括各式各样的武器
    /// </summary>
    /// <param name="goodVO"></param>
    /// <returns></returns>
    public static bool IsWeapon(GoodVO goodVO)
    {
        if (goodVO == null) return false;
        return goodVO.Categoriy >= 11 && goodVO.Categoriy <= 25;
    }

    /// <summary>
    /// 物品是否为是否职业的装备
    /// </summary>
    /// <param name="goodVO"></param>
    /// <returns></returns>
    public static bool IsCurrentOccupationEquip(GoodVO goodVO)
    {
        if (goodVO == null || Global.Data.roleData == null)
        {
            return false;
        }
        // A raw _ToOccupation of -1 matches any occupation.
        if ((int)goodVO._ToOccupation == -1)
        {
            return true;
        }
        if (IsWeapon(goodVO) == true)
        {
            // Weapons match an equal occupation. A role with Occupation 4 also accepts weapons
            // whose ToOccupation is 0 or Magician.
            bool result = (int)(goodVO.ToOccupation) == Global.Data.roleData.Occupation ||
                (Global.Data.roleData.Occupation == 4 && ((int)goodVO.ToOccupation == 0 ||
                goodVO.ToOccupation == Occupation.Magician));
            return result;
        }
        return (int)goodVO.ToOccupation == Global.Data.roleData.Occupation;
    }
    private static bool IsCurrentOccupationEquipXXXXX(GoodVO goodVO)
    {
        // Weapons use IsCurrentOccupationEquip; other items compare against the role's occupation
        // after CalcOriginalOccupationID.
        bool result = false;
        if (IsWeapon(goodVO))
        {
            result = IsCurrentOccupationEquip(goodVO);
        }
        else
        {
            result = Global.CalcOriginalOccupationID(Global.Data.roleData.Occupation) == goodVO.ToOccupation;
        }
        return result;
    }

    public static bool IsWearEquip(GoodsData goods)
    {
        // A config entry is required, since goodVO is used without a check. The tests run in order
        // and return at the first match.
        if (goods == null) return false;
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goods.GoodsID);
        int category = goodVO.Categoriy;
        int handType = goodVO.HandType;
        int bagIndex = goods.BagIndex;
        //1第一把武器带数量的都可以装备
        if (category >= 11 && category <= 25 && handType == 1)
        {
            return true;
        }
        //2带数量的非武器组是待装备组
        if (handType == 2 && bagIndex != 0 && !IsFashion(goods))
        {
            return true;
        }
        //3第二把武器带数量的都可以装备
        if (category >= 11 && category <= 25 && handType == 0)
        {
            return true;
        }
        //3非武器组不带数量的可以装备
        if (handType == 2 && bagIndex == 0 && !IsFashion(goods))
        {
            return true;
        }
        //5盾牌可以装备
        if (category == 0)
        {
            return true;
        }
        //6头盔可以装备
        if (category == 1)
        {
            return true;
        }
        //10鞋子可以装备
        if (category == 5)
        {
            return true;
        }
        //7项链可以装备
        if (category == 2)
        {
            return true;
        }
        //8披风可以装备
        if (category == 6 && goods.BagIndex == 0)
        {
            return true;
        }
        //8时装披风可以装备
        if (category == 6 && goods.BagIndex != 0)
        {
            return true;
        }
        //11手镯可以装备ShengQi
        if (category == 3)
        {
            return true;
        }
        //12戒指可以装备
        if (category == 4)
        {
            return true;
        }
        return false;
    }
    #endregion
}
