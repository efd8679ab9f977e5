/*
 * Builds and drives the daily dungeon window on top of FuBenBaseUILogic. GetFubenList filters the
 * FuBenVO config by type and role level. InitFuBenList turns the Level1 entries into items on a
 * rotating wheel and records each one in DicItem by ID. Clicking an item (ProcessClickItem) or
 * calling Refresh fills the level range, entry count and reward panel for curFuBenID, and the
 * enter and sweep buttons wired in OnUILoadFinish act on that same ID. A caller can preselect a
 * dungeon by calling SetIndex before the window loads; OnUILoadFinish then jumps to it, and Close
 * resets the index.
 */
using System;
using AldaRix.Common;
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using AldaRix.GameFramework;

/// <summary>
/// 日常副本就用的是这个类
/// </summary>
public class RiChangFuBenBaseUILogic : FuBenBaseUILogic
{
    /// <summary>
    /// Preselection shared by all instances: 1 jumps to the first gold dungeon item and 2 to the
    /// first exp dungeon item (see JumpTo), while 0 means no jump. It keeps its value until Close
    /// resets it.
    /// </summary>
    public static int CurrentIndex = 0;

    /// <summary>
    /// Time of the last entry request that got past the throttle in EnterCopyMapCmd, taken from
    /// Global.GetCorrectLocalTime.
    /// </summary>
    private long LastEnterCopyMapCmdTicks = 0;

    /// <summary>
    /// Config of the dungeon last looked up by EnterCopyMapCmd, ProcessClickItem or Refresh; each
    /// of them overwrites it.
    /// </summary>
    private FuBenVO fubenVO;
    /// <summary>
    /// Wheel items keyed by their holder object's name, which InitFuBenList sets to the dungeon ID
    /// as a string; JumpTo parses the key back into an ID to look up its config. Close sets it to
    /// null.
    /// </summary>
    public AldaRix.Common.DictionaryView<string, FuBenItem> DicItem = new AldaRix.Common.DictionaryView<string, FuBenItem>();

    /// <summary>
    /// Walks every FuBenVO config entry. Exp, gold and team entries are kept only when the role's
    /// level lies within MinLevel..MaxLevel inclusive: a level 50 role keeps a 40–60 entry and
    /// drops a 51–70 one. Entries whose FuBenUse is 999 are kept at any level, and all other types
    /// are dropped. Order follows the config dictionary's enumeration.
    /// </summary>
    protected override AldaRix.Common.ListView<FuBenVO> GetFubenList()
    {
        ListView<FuBenVO> kongxiangjian_fubenlist = new ListView<FuBenVO>();
        DictionaryView<int, FuBenVO>.Enumerator enumerator = ConfigVO<FuBenVO>.Instance.GetData().GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value.FuBenUse == (int)FuBenType.ExpFb || enumerator.Current.Value.FuBenUse == (int)FuBenType.GoldFb
                || enumerator.Current.Value.FuBenUse == (int)FuBenType.TeamTaofa)
            {
                if (enumerator.Current.Value.MinLevel <= AldaRix.GameEngine.Logic.Global.Data.roleData.Level && 
                    enumerator.Current.Value.MaxLevel >= AldaRix.GameEngine.Logic.Global.Data.roleData.Level)//经验副本和金币副本
                {
                    kongxiangjian_fubenlist.Add(enumerator.Current.Value);
                }
            }
            else if (enumerator.Current.Value.FuBenUse == 999)
            {
                kongxiangjian_fubenlist.Add(enumerator.Current.Value);
            }
        }
    
        return kongxiangjian_fubenlist;
    }
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_RiChangFuBenUI;
    }
    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    protected override string GetPrefabPath()
    {
        return UIConst.UI_NEW_RICHANG_FUBEN_PATH;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.OnUILoadFinish(bSuccess);

        // Enter button: closes the E_UIWindow_FuLiPartYueKa instance when one exists and isOpen
        // reports false, then requests entry to the selected dungeon.
        m_SingleEnter.MouseLeftButtonUp = (GameObject obj) =>
        {
            SelroRel m_UIInstanceFLYK = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_FuLiPartYueKa);
            if (m_UIInstanceFLYK != null && !m_UIInstanceFLYK.isOpen())
            {
                m_UIInstanceFLYK.Close();
            }
            EnterCopyMapCmd(this.curFuBenID);
        };

        m_SweepFuben.MouseLeftButtonUp = (GameObject s) =>
        {
            // Sweep button: roles whose Rct_VipPlus counter is above zero sweep all runs of the
            // selected dungeon, provided VIPSweep is open and function 370 is not forbidden;
            // otherwise a hint is shown and nothing is sent.
            if (AldaRix.GameEngine.Logic.Global.Data.roleData.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamType.Rct_VipPlus] > 0)
            {
                if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.VIPSweep, false, false) || AldaRix.GameEngine.Logic.Global.IsForbidFun(370, false))
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_GONGNENGWEIKAIQI2611"), 0,
                                        MainHintLogic.HintIconType.Goods, -1, -1);
                    return;
                }
                SweepHandler(this.curFuBenID, FuBenBaseUILogic.SweepType.All);
            }
            else
            {
                // Roles without that counter get a confirm box. Confirming opens the
                // E_UIWindow_FuLiPartYueKa window unless its FuLi tab is switched off or function
                // 64 is forbidden, and cancelling does nothing.
                string c_ParamDesc = Localization.Get("STR_SHIYONGZUNGUIFULI326");
                TMUITool.MessageBoxCanSelect(c_ParamDesc,
                    delegate(GameObject g)
                    {
                        FuLiTabVO vipPageTab = ConfigVO<FuLiTabVO>.Instance.GetData((int)ENUM_FUlITAB.ENUM_FUlITAB_DIRECTVIPPAGE);
                        if (vipPageTab != null && vipPageTab.Switch <= 0)
                        {
                            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"), 0,
                                                MainHintLogic.HintIconType.Goods, -1, -1);
                            return;
                        }
                        if (AldaRix.GameEngine.Logic.Global.IsForbidFun(64, false))
                        {
                            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_GONGNENGSHANGWEIKAIQI3444"), 0,
                                                MainHintLogic.HintIconType.Goods, -1, -1);
                            return;
                        }
                        TMUITool.UI((E_UIWindows_Type.E_UIWindow_FuLiPartYueKa), true, true, true, true);
                    },
                    delegate(GameObject g)
                    {

                    }
                    );
            }
        };
        // Applies a preselection made through SetIndex; 0 opens the window without jumping.
        if (CurrentIndex != 0)
        {
            JumpTo(CurrentIndex);
        }
    }

    public static void SetIndex(int index)
    {
        CurrentIndex = index;
    }

    /// <summary>
    /// Checks run in this order: the config exists, exp and gold dungeons are not forbidden
    /// (functions 3020/3021, whose check shows its own hint), the role is not on a cross-server
    /// map, the request passes the throttle, and the daily count still has room. Only when every
    /// check passes is the net-waiting indicator shown and SpriteEnterFuBen called.
    /// </summary>
    private void EnterCopyMapCmd(int FUBENID)
    {
        //副本检查
        fubenVO = ConfigVO<FuBenVO>.Instance.GetData(FUBENID);
        if (fubenVO == null)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_SHUJUCUOWUQINGSHAO5457"), 0,
                            MainHintLogic.HintIconType.Goods, -1, -1);
            return; 
        }
        //强制检测是否开启经验副本/金币副本
        if (fubenVO.FuBenUse == (int)FuBenType.ExpFb && AldaRix.GameEngine.Logic.Global.IsForbidFun(3020, true))
        {
            return;
        }
        if (fubenVO.FuBenUse == (int)FuBenType.GoldFb && AldaRix.GameEngine.Logic.Global.IsForbidFun(3021, true))
        {
            return;
        }            

        if (Global.isKuaFuMap())//在跨服地图中
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"), 0,
                                MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }

        //2秒请求一次
        long ticks = AldaRix.GameEngine.Logic.Global.GetCorrectLocalTime();
        // Requests within 2000 of the last accepted one are dropped without a hint: with the last
        // accepted at 10000, 11500 is dropped and 12100 passes. The timestamp is stored before the
        // count check below, so a request refused for its count still restarts the window.
        if (ticks - LastEnterCopyMapCmdTicks < 2000)
        {
            return;
        }
        LastEnterCopyMapCmdTicks = ticks;

        //经验副本特殊统计
        if (FUBENID == 5009)
        {
            Global.SendEvent("2800", Localization.Get("STR_JINGYANFUBENTIAOZHAN5310"));
        }

        // Allowed entries are the VIP extra for the dungeon's type plus the config's EnterNumber.
        // Exp dungeons use the role's VIP level, and every other type uses the gold-dungeon extra.
        // For example, an extra of 2 plus EnterNumber 3 gives 5, so a role with EnterNum 5 is
        // refused. Missing run data counts as 0 entries.
        int alreadyNum = 0;
        FuBenData data = Global.GetFuBenData(FUBENID);
        if (data != null)
            alreadyNum = data.EnterNum;
        int maxNum = 0;
        if (fubenVO.FuBenUse == (int)FuBenType.ExpFb)
        {
            maxNum = VipManager.GetJingYanFuBenExternNumByVip(
                    Global.Data.roleData.VIPLevel);
        }
        else
        {
            maxNum = VipManager.GetJinBiFuBenExternNumByVip();
        }
        maxNum += fubenVO.EnterNumber;
        if (alreadyNum >= maxNum)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_JINRIJINRUFUBEN5458"), 0,
                                MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        AldaRix.GameFramework.Logic.Super.ShowNetWaiting(); 
        GameInstance.Game.SpriteEnterFuBen(FUBENID, true);
    }

    #region 滚动相关
    /// <summary>
    /// Rebuilds the wheel from GetFubenList, keeping only Level1 difficulty entries. Each entry
    /// gets an empty holder under m_Circle named by its ID, with a clone of m_FubenItem beneath it.
    /// Holders go to itemList for RotateList, and the FuBenItem goes to DicItem keyed by the holder
    /// name, so a repeated ID keeps only its first item.
    /// </summary>
    protected override void InitFuBenList()
    {
        ListView<FuBenVO> tmpList = GetFubenList();
        ListView<FuBenVO>.Enumerator enumerator = tmpList.GetEnumerator();
        itemList = new ListView<GameObject>();
        // Empty object used only as the holder template passed to AddChild.
        GameObject FubenItemPrefab = new GameObject();
        int Count = 0;
        int tmpID = 0;
        int firstFuBenID = 0;
        if (DicItem != null && DicItem.Count > 0)
        {
            DicItem.Clear();
        }
        while (enumerator.MoveNext())
        {            
            if (enumerator.Current.DifficultyType == (int)FuBenDifficultyType.Level1)
            {
                if (Count == 0)
                {
                    firstFuBenID = enumerator.Current.ID;
                }
                //是否通关判断
                FuBenData fubenData = Global.GetFuBenData(enumerator.Current.ID);
                // Count is read before it increments, so tmpID is 0-based: run data on the first
                // and third placed entries gives 2, and with none it stays 0.
                if (fubenData != null)
                {
                    tmpID = Count;
                    firstFuBenID = enumerator.Current.ID;
                }
                Count++;
                //生成ITEM
                GameObject itemInstance = NGUITools.AddChild(m_Circle, FubenItemPrefab);
                itemInstance.name = enumerator.Current.ID.ToString();
                itemList.Add(itemInstance);

                GameObject fubenItem = NGUITools.AddChild(itemInstance, m_FubenItem);
                FuBenItem fuBenItem = fubenItem.GetComponent<FuBenItem>();
                if (fuBenItem != null)
                {
                    // Count has already been incremented here, so drag widget names are 1-based:
                    // 1_DragWidget, 2_DragWidget and so on.
                    fuBenItem.m_DragWidget.name = Count.ToString() + "_DragWidget";
                    fuBenItem.depth = m_FubenItem.GetComponent<UIPanel>().depth;
                }
                fubenItem.SetActive(true);
                fubenItem.GetComponent<FuBenItem>().UpdateFubenInfo();
                if (DicItem != null && !DicItem.ContainsKey(fubenItem.transform.parent.name))
                {
                    DicItem.Add(fubenItem.transform.parent.name, fuBenItem);
                }
            }
        }

        //大车轮的初始化
        RotateList rl = m_RotateList.GetComponent<RotateList>();
        // The centre index is the position of the last placed item with saved run data.
        rl.SetItemPosition(itemList, tmpID);
    }
    /// <summary>
    /// 跳转到某个类型
    /// </summary>
    /// <param name="index"></param>
    public void JumpTo(int index)
    {
        // Takes the first gold item (index 1) or exp item (index 2) in DicItem's enumeration order
        // and clicks it as a user would. Any other index, an empty or null DicItem, or keys
        // without config leave nothing selected.
        FuBenItem item = null;

        if (DicItem == null || DicItem.Count <= 0)
        {
            return;
        }
        DictionaryView<string, FuBenItem>.Enumerator tmpEnumerator = DicItem.GetEnumerator();
        while (tmpEnumerator.MoveNext())
        {
            int key = Global.SafeConvertToInt32(tmpEnumerator.Current.Key);
            FuBenVO data = ConfigVO<FuBenVO>.Instance.GetData(key);
            if (data != null)
            {
                if (data.FuBenUse == (int)FuBenType.GoldFb && index == 1)
                {
                    item = tmpEnumerator.Current.Value;
                    break;
                }
                else if (data.FuBenUse == (int)FuBenType.ExpFb && index == 2)
                {
                    item = tmpEnumerator.Current.Value;
                    break;
                }
            }
        }
        tmpEnumerator.Dispose();
        if (item != null)
        {
            item.ClickItem(null);
        }
    }
    public override void ProcessClickItem(FuBenItem go)
    {
        // Makes go the current item: background dragging is disabled, the previous item is
        // collapsed, then the detail panel is filled. ID 999 stops after a hint with curFuBenID
        // left at 999, and missing config closes the window.
        m_DragBackGround.GetComponent<DragComponent>().enabled = false;
        if (curItem != null)
        {
            curItem.CloseItem();
        }
        curItem = go;
        curFuBenID = curItem.FuBenID;
        //临时
        if (curFuBenID == 999)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_ZANWEIKAIFANGJINGQING5459"), 0,
                            MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }

        fubenVO = ConfigVO<FuBenVO>.Instance.GetData(curFuBenID);
        if (fubenVO == null)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_FUBENSHUJUCUOWU5460"), 0,
                            MainHintLogic.HintIconType.Goods, -1, -1);
            Close();
            return;
        }

        // Team dungeons swap the solo enter button for the team group and refresh the matching
        // state.
        bool isGroup = (fubenVO.FuBenUse == (int)FuBenType.TeamTaofa);
        ProcessTeamActivityState(isGroup);

        m_levelValue.text = string.Format("{0}-{1}", Global.SetLevel(fubenVO.MinLevel), Global.SetLevel(fubenVO.MaxLevel));
        // After 0.5 s the info panel is shown and the award list re-laid out, but only if the item
        // that is current at that moment is still open. curItem is read when the delay fires, not
        // when it is scheduled.
        UIHelper.DelayInvoke(0.5f, delegate(System.Object s, System.EventArgs e)
        {
            if (curItem.isOpen)
            {
                if (m_FubenItemInfo != null)
                {
                    m_FubenItemInfo.SetActive(true);
                }
                m_AwardList.Reposition();
                m_AwardScrowView.ResetPosition();
            }
        });
        FuBenVO fuBenConfig = fubenVO;
        int alreadyNum = 0;
        FuBenData roleFuBenData = Global.GetFuBenData(curFuBenID);
        if (roleFuBenData != null)
            alreadyNum = roleFuBenData.EnterNum;
        int maxNum = 0;
        if (fuBenConfig.FuBenUse == (int)FuBenType.ExpFb)
        {
            maxNum = VipManager.GetJingYanFuBenExternNumByVip(
                    Global.Data.roleData.VIPLevel);
        }
        else
        {
            maxNum = VipManager.GetJinBiFuBenExternNumByVip();
        }
        maxNum += fuBenConfig.EnterNumber;
        // NGUI colour markup: "[ffffff]2/5[-]" shows in white while entries remain, and
        // "[f94f4f]5/5[-]" shows in red once the cap is reached.
        m_conditionValue.text = string.Format("[{2}]{0}/{1}[-]", alreadyNum, maxNum, (alreadyNum < maxNum ? "ffffff" : "f94f4f"));
        // RewardGoods is a '|'-separated list of goods IDs, and each piece must be an integer
        // because int.Parse throws otherwise. Each ID becomes an icon carrying only that ID, which
        // shows a goods tip when clicked.
        string[] retStr = fubenVO.RewardGoods.Split('|');

        m_AwardList.Clear();
        for (int i = 0; i < retStr.Length; i++)
        {
            GoodsData roleGoods = new GoodsData();
            GoodsIcon itemIcon = GetGoodsIcon(null);
            roleGoods.GoodsID = int.Parse(retStr[i]);
            itemIcon.goodsData = roleGoods;
            itemIcon.SetIconParent(m_AwardList.transform);
            itemIcon.TipType = 1;
            itemIcon.OnMouseButtonUp = (GameObject s) =>
            {                
                TMTools.ShowTip(itemIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts,
                    itemIcon.goodsData, true);
            };
        }

        m_AwardList.Reposition();
        m_AwardScrowView.ResetPosition();
    }

    public void Refresh(int FuBenID)
    {
        // Recomputes the level range and entry count for FuBenID without rebuilding rewards,
        // showing hints or touching team state. ID 999 returns silently after setting curFuBenID,
        // and missing config closes the window.
        curFuBenID = FuBenID;

        //临时
        if (curFuBenID == 999)
        {
            return;
        }

        fubenVO = ConfigVO<FuBenVO>.Instance.GetData(curFuBenID);
        if (fubenVO == null)
        {
            Close();
            return;
        }

        m_levelValue.text = string.Format("{0}-{1}", Global.SetLevel(fubenVO.MinLevel), Global.SetLevel(fubenVO.MaxLevel));
        FuBenVO fuBenConfig = fubenVO;
        int alreadyNum = 0;
        FuBenData roleFuBenData = Global.GetFuBenData(curFuBenID);
        if (roleFuBenData != null)
            alreadyNum = roleFuBenData.EnterNum;
        int maxNum = 0;
        if (fuBenConfig.FuBenUse == (int)FuBenType.ExpFb)
        {
            maxNum = VipManager.GetJingYanFuBenExternNumByVip(
                    Global.Data.roleData.VIPLevel);
        }
        else
        {
            maxNum = VipManager.GetJinBiFuBenExternNumByVip();
        }
        maxNum += fuBenConfig.EnterNumber;
        m_conditionValue.text = string.Format("[{2}]{0}/{1}[-]", alreadyNum, maxNum, (alreadyNum < maxNum ? "ffffff" : "f94f4f"));
        m_AwardList.Reposition();
        m_AwardScrowView.ResetPosition();
    }

    #endregion

    public override void Close()
    {
        // The m_bIsOpen guard stops a second call from touching the already-nulled DicItem. Close
        // resets the preselection and drops DicItem; InitFuBenList and JumpTo both check for it
        // being null.
        if (!m_bIsOpen)
        {
            return;
        }
        CurrentIndex = 0;//重置
        DicItem.Clear();
        DicItem = null;
        base.Close();
    }
    //小组活动特殊处理
    private void ProcessTeamActivityState(bool isGroup)
    {
        // Exactly one of the solo enter button and the team group is visible.
        m_FuBenEnetr.gameObject.SetActive(!isGroup);
        m_TeamEnterGroup.SetActive(isGroup);
        if (isGroup)
        {
            RefreshMatchState();
        }
    }
}
