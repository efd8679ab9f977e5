/*
 * Builds and runs a window listing daily dungeons, one cloned item per tab config entry of type 2
 * plus one extra item for the separate tower-style dungeon. ShowUI creates the items and names
 * each one with its tab ID, so later handlers can parse the name back to a tab ID. It then asks
 * the game instance for dungeon info, and UpdateFubenTabTimes later stores the returned
 * per-dungeon records in datas and refreshes counters, finished overlays and red points. Clicks
 * set CurTab, move the selection highlight and either open a dedicated window or pass through
 * level, task and count checks before a throttled enter request goes out. Close clears itemsList,
 * datas and CurTab, so each Open rebuilds the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using AldaRix.Common;
using Server.Data;

namespace AldaRix.GameEngine
{
    public class RiChangFuBenUIlogic : SelroRel
    {
        /// <summary>
        /// Child object names looked up either in the loaded window or inside each cloned list
        /// item; some lookups below pass the same names as literals instead.
        /// </summary>
        const string Label_FuBenName = "CopyNameLabel";
        const string Label_NeedDengJi = "Label_NeedDengJi";
        const string XuanZhoneObj = "ChooseSprite";
        const string Item_Tex = "ItemBg";
        const string FinishObj = "FinishObj";
        const string RedPoint = "RedPoint";
        const string WeiKaiQiSprite = "WeiKaiQiSprite";
        const string WeiKaiQiLabel = "WeiKaiQiLabel";
        const string JinRuFuBenBtn = "JinRuFuBenBtn";
        const string Title_Tex = "Title_Tex";
        const string Label_FuBenJiangLi01 = "Label_FuBenJiangLi01";
        const string Label_FuBenXianZhi = "Label_FuBenXianZhi";
        const string Label_JinRuCiShu = "Label_JinRuCiShu";
        const string Label_FuBenJiangLi02 = "Label_FuBenJiangLi02";
        const string Icon_Tex = "Icon_Tex";
        const string FuBenItem = "FuBenItemNew";
        const string ScrollView = "ScrollView";
        const string Grid = "Grid";

        /// <summary>
        /// Resolved once in InitializeComponent; ShowUI clones m_FuBenItem as the template for
        /// every entry under m_Grid and then resets m_ScrollView.
        /// </summary>
        private TMButton m_JinRuFuBenBtn = null;
        private UISprite m_Title_Tex = null;
        private UILabel m_Label_FuBenJiangLi01 = null;
        private UILabel m_Label_FuBenXianZhi = null;
        private UILabel m_Label_JinRuCiShu = null;
        private UILabel m_Label_FuBenJiangLi02 = null;
        private UITexture m_Icon_Tex = null;
        private GameObject m_FuBenItem = null;
        private UIScrollView m_ScrollView = null;
        private UIGrid m_Grid = null;
        /// <summary>
        /// Every cloned entry, in creation order, including the extra dungeon item; null until
        /// ShowUI runs and reset to null by Close, which makes UpdateFubenTabTimes a no-op while no
        /// list exists.
        /// </summary>
        private List<GameObject> itemsList;

        /// <summary>
        /// Tab ID parsed from the name of the last clicked item; int.TryParse leaves it 0 when the
        /// name is not numeric, and Close also resets it to 0.
        /// </summary>
        private int CurTab;
        /// <summary>
        /// Per-dungeon records last passed to UpdateFubenTabTimes; ActiveRedPoint and OnEnterFuBen
        /// read their entry counts from here, and null is treated as zero entries.
        /// </summary>
        private List<FuBenData> datas = null;
        /// <summary>
        /// Timestamp from Global.GetCorrectLocalTime of the last accepted enter request, used by
        /// EnterCopyMapCmd to drop repeated requests.
        /// </summary>
        private long LastEnterCopyMapCmdTicks = 0;
        private GameObject TmpChooseObj;

        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_RiChangFuBenUIlogic;
        }
        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }
        /// <summary>
        /// Closing an already open window first runs Close, which clears the cached list and
        /// records, so the layout loaded next is never built on top of stale items.
        /// </summary>
        public override void Open()
        {
            if (isOpen())
            {
                Close();
            }
            base.Open();
            m_nWindowAllColse = true;
            LoadUIByPath(UIConst.UI_RICHANGFUBENUI_PATH);
			
            OpenForm();
        }
        /// <summary>
        /// Clears state before the base close, so a later Open or ShowUI starts with a fresh
        /// itemsList and no counts.
        /// </summary>
        public override void Close()
        {
            datas = null;
            CurTab = 0;
            itemsList = null;
            base.Close();
        }
        /// <summary>
        /// On a failed load the window closes at once; otherwise the widgets are cached first,
        /// because ShowUI needs m_FuBenItem and m_Grid and returns early if either is missing.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }
            m_JinRuFuBenBtn = GetTMButton(JinRuFuBenBtn);
            m_Title_Tex = GetSprite(Title_Tex);
            m_Label_FuBenJiangLi01 = GetLabel(Label_FuBenJiangLi01);
            m_Label_FuBenXianZhi = GetLabel(Label_FuBenXianZhi);
            m_Label_JinRuCiShu = GetLabel(Label_JinRuCiShu);
            m_Label_FuBenJiangLi02 = GetLabel(Label_FuBenJiangLi02);
            m_Icon_Tex = GetUITexture(Icon_Tex);
            m_FuBenItem = GetGameObject(FuBenItem);
            m_ScrollView = GetUIScrollView(ScrollView);
            m_Grid = GetGrid(Grid);

            ShowUI();
        } //end InitializeComponent

        protected override void OnUILoadFinish(bool bSuccess)
        {
            if (bSuccess && aUIPanel != null)
            {
            }
        } //end OnUILoadFinish

        /// <summary>
        /// 创建副本列表
        /// </summary>
        private void ShowUI()
        {
            // Each entry is keyed by tab ID, and index 1 of its int array is read as the main task
            // ID that must be completed before the dungeon unlocks, so every entry needs at least
            // two numbers.
            Dictionary<int, int[]> Dict = ConfigSystemParam.GetSystemParamIntDict1ByName("FuBenNeed", '|', ',');
            if (Dict == null)
            {
                return;
            }
            // Any missing prerequisite stops the build before a single item is created, which
            // leaves the grid empty.
            DictionaryView<int, FuBenTabVO> fuBenTabVODic = ConfigVO<FuBenTabVO>.Instance.GetData();
            if (fuBenTabVODic == null)
            {
                return;
            }
            if (m_FuBenItem == null)
            {
                return;
            }
            if (m_Grid == null)
            {
                return;
            }
            // Items are created in the order of the config dictionary's values, which fixes their
            // position in the grid.
            FuBenTabVO[] list = new FuBenTabVO[fuBenTabVODic.Values.Count];
            fuBenTabVODic.Values.CopyTo(list, 0);
            if (list == null)
            {
                return;
            }
            // The list is reused if present, so a second ShowUI without Close would append further
            // items.
            if (itemsList == null)
            {
                itemsList = new List<GameObject>();
            }
            for (int i = 0; i < list.Length; i++)
            {
                if(list[i] == null)
                {
                    continue;
                }
                int ID = list[i].ID;
                int FuBenType = list[i].FuBenType;
                // Only tabs of type 2 are listed; tab 600 is skipped here because the extra item
                // built after the loop looks up its unlock task under key 600.
                if (FuBenType != 2)
                {
                    continue;
                }

                if (ID == 600)
                {
                    continue;
                }
                // The clone's name is set to the tab ID so that click handlers,
                // UpdateFubenTabTimes and SetChooseType can parse it back.
                GameObject item = NGUITools.AddChild(m_Grid.gameObject, m_FuBenItem);
                if (item == null)
                {
                    continue;
                }
                item.SetActive(true);
                itemsList.Add(item);
                item.name = ID.ToString();

                UILabel FuBenName = GetLabel(Label_FuBenName, item);
                if (FuBenName != null)
                {
                    FuBenName.text = list[i].Name;
                }

                // Only tabs 100 and 101 get a background URL here; other tabs keep the template's
                // image.
                ShowNetImage Item_Tex = GetNetImage("ItemBg", item);
                if (Item_Tex != null)
                {
                    if (ID == 100)
                    {
                        Item_Tex.URL = "NetImages/GameRes/MU2Images/FuBen/JingYanFuBen.png";
                    }
                    else if (ID == 101)
                    {
                        Item_Tex.URL = "NetImages/GameRes/MU2Images/FuBen/JinBiFuBen.png";
                    }
                }

                // Starts unlocked; the lock sprite and the "complete task first" label are applied
                // only when the role's completed main task ID is below the required one.
                bool IsRenwuOver = true;
                if (Dict != null)
                {
                    int taskID = -1;
                    int[] data;
                    if (Dict.TryGetValue(ID, out data))
                    {
                        // When the tab has no entry, taskID stays -1, so the comparison below
                        // leaves the item unlocked for any non-negative completed task ID.
                        taskID = Convert.ToInt32(data[1]);
                    }
                    if (Global.Data.roleData.CompletedMainTaskID < taskID)
                    {
                        IsRenwuOver = false;
                        TaskVO taskData = ConfigVO<TaskVO>.Instance.GetData(taskID);
                        //  副本未开启提示
                        UILabel WeiKaiQiLabel = GetLabel("WeiKaiQiLabel", item);
                        if (taskData != null && WeiKaiQiLabel != null)
                        {
                            WeiKaiQiLabel.text = Localization.Get("STR_WANCHENGRENWU5494") + taskData.Title + Localization.Get("STR_HOUKAIQI5449");
                        }
                    }
                }


                // ErrorSTR stays empty unless the first dungeon of the tab has a higher
                // GetUnionLevel value than the value returned for (-1, -1); it is captured per
                // item for the click handler.
                ListView<FuBenVO> fuLst = FuBenVO.GetFuBenVOLstByTabID(ID);
                string ErrorSTR = string.Empty;
                if (fuLst.Count > 0 && Global.GetUnionLevel(-1, -1) < Global.GetUnionLevel(fuLst[0].MinZhuanSheng, fuLst[0].MinLevel))
                {
                    ErrorSTR = string.Format(Localization.Get("STR_XUYAODADAOZHUANJI5495"), fuLst[0].MinZhuanSheng, fuLst[0].MinLevel);
                }

                if (!IsRenwuOver)
                {
                    GameObject lockSpr = GetGameObject("LockSprite", item);
                    if (lockSpr != null)
                    {
                        lockSpr.SetActive(true);
                    }
                }

                // The unfiltered dungeon list is used here, and its first entry decides the level
                // restriction shown on the item.
                UILabel XianZhiLabel = GetLabel("XianZhiLabel", item);
                if (XianZhiLabel != null)
                {
                    ListView<FuBenVO> LstFu = CompleteItem(ID, false);
                    if (LstFu != null && LstFu.Count > 0)
                    {
                        XianZhiLabel.gameObject.SetActive(true);
                        // Each field is compared on its own, which differs from CompleteItem's
                        // combined value: with ChangeLifeCount 3, Level 10 and minimums 2/50, the
                        // combined 310 is at least 250, yet 10 < 50 keeps the label, hides the
                        // count and shows the lock.
                        if (Global.Data.roleData.ChangeLifeCount >= LstFu[0].MinZhuanSheng && Global.Data.roleData.Level >= LstFu[0].MinLevel)
                        {
                            XianZhiLabel.gameObject.SetActive(false);
                        }
                        else
                        {
                            XianZhiLabel.color = TMUITool.HexToColorEx(0x9E2D1E);
                            UILabel Label_JinRuCiShu = GetLabel("Label_JinRuCiShu", item);
                            if (Label_JinRuCiShu != null)
                            {
                                Label_JinRuCiShu.gameObject.SetActive(false);
                            }
                            GameObject lockSpr = GetGameObject("LockSprite", item);
                            if (lockSpr != null)
                            {
                                lockSpr.SetActive(true);
                            }
                        }
                        // The text is set even when the label was just hidden, so it is ready if
                        // the label is shown again.
                        XianZhiLabel.text = "" + Global.SetLevel(LstFu[0].MinLevel, true, true) + Localization.Get("STR_KAIQI7");
                    }
                    else
                    {
                        XianZhiLabel.gameObject.SetActive(false);
                    }
                }

                UILabel DicLabel = GetLabel("DicLabel", item);
                if (DicLabel != null)
                {
                    if (ID == 100)
                    {
                        DicLabel.text = Localization.Get("STR_HUODEDALIANGJINGYAN5497");
                    }
                    else if (ID == 101)
                    {
                        DicLabel.text = Localization.Get("STR_HUODEDALIANGJINBI5498");
                    }
                }

                // ID and ErrorSTR are declared inside the loop body, so each closure captures its
                // own copies rather than the last iteration's values.
                UIEventListener.Get(item).onClick = (GameObject e) =>
                {
                    OnClikFuBenItem(e, ErrorSTR);
                };
            }


            //神秘副本
            GameObject item1 = NGUITools.AddChild(m_Grid.gameObject, m_FuBenItem);

            // The extra dungeon item is built from the same template but takes its name, image and
            // texts from fixed values, and it is not renamed to a tab ID.
            if (item1 != null)
            {
                UILabel FuBenName = GetLabel(Label_FuBenName, item1);

                //  是否是任务结束
                bool isRenwuOver = true;
                int taskID = -1;
                if (Dict != null)
                {
                    int[] data;
                    // Its unlock task comes from key 600 of the same FuBenNeed dictionary;
                    // isRenwuOver and taskID are captured by the click closure below with the
                    // values they have at build time.
                    if (Dict.TryGetValue(600, out data))
                    {
                        taskID = Convert.ToInt32(data[1]);
                    }
                    if (Global.Data.roleData.CompletedMainTaskID < taskID)
                    {
                        //  神秘副本锁定
                        isRenwuOver = false;
                        GameObject lockSpr = GetGameObject("LockSprite", item1);
                        if (lockSpr != null)
                        {
                            lockSpr.SetActive(true);
                        }

                    }

                }

                // The item is added to itemsList, so the selection highlight and
                // UpdateFubenTabTimes also walk over it.
                item1.SetActive(true);
                itemsList.Add(item1);

                if (FuBenName != null)
                {
                    FuBenName.text = Localization.Get("STR_WANMOTA443");
                }

                ShowNetImage Item_Tex = GetNetImage("ItemBg", item1);
                if (Item_Tex != null)
                {
                    Item_Tex.URL = "NetImages/GameRes/MU2Images/FuBen/ShenMiFuBen.png";
                }

                // The collider is enabled explicitly because clicks reach UIEventListener through
                // it, and UpdateFubenTabTimes may disable colliders on finished entries.
                item1.GetComponent<BoxCollider>().enabled = true;

                UILabel CiShuText = GetLabel("Label_JinRuCiShu", item1);
                CiShuText.text = Localization.Get("STR_CISHUBUXIAN5499");

                UILabel DicLabel = GetLabel("DicLabel", item1);
                DicLabel.text = Localization.Get("STR_HUODEDALIANGCAILIAO5500");

                GameObject pataText = GetGameObject("pataText", item1);
                pataText.SetActive(true);

                // Mirrors OnClikFuBenItem's highlight logic, but instead of OnEnterFuBen it either
                // shows the task hint or closes this window and opens the tower window.
                UIEventListener.Get(item1).onClick = (GameObject e) =>
                {
                    if (item1 == null)
                    {
                        return;
                    }
                    // The parse reads the clone's own name, so CurTab keeps whatever value
                    // int.TryParse produces for that name.
                    int.TryParse(item1.name, out CurTab);
                    if (itemsList == null)
                    {
                        return;
                    }
                    for (int i = 0; i < itemsList.Count; i++)
                    {
                        if (itemsList[i] == null)
                        {
                            continue;
                        }
                        GameObject Bg = GetGameObject(XuanZhoneObj, itemsList[i]);
                        if (Bg != null)
                        {
                            if (itemsList[i].name == item1.name)
                            {
                                Bg.SetActive(true);
                            }
                            else
                            {
                                Bg.SetActive(false);
                            }
                        }
                    }
                    // The lock hint is only shown when a task ID was configured; otherwise the
                    // click always leads into the tower window.
                    if (isRenwuOver == false && taskID != -1)
                    {
                        TaskVO taskData = ConfigVO<TaskVO>.Instance.GetData(taskID);
                        Super.HintMainText("" + Localization.Get("STR_WANCHENGRENWU5494") + taskData.Title + Localization.Get("STR_HOUKAIQI5449"), 0, MainHintLogic.HintIconType.Goods);
                    }
                    else
                    {
                        Close();
                        TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShiLuoZhiTa, true, false, true, true);
                    }
                };
            }

            // The grid is repositioned after all children exist and the scroll view is reset
            // afterwards, so the view starts at the first item.
            m_Grid.Reposition();
            m_ScrollView.ResetPosition();


            // Requests dungeon info; until UpdateFubenTabTimes supplies records, counters and red
            // points keep the template's defaults.
            GameInstance.Game.SpriteQueryFubenInfo();
        } //end ShowUI

        /// <summary>
        /// 激活红点
        /// </summary>
        /// <param name="tab"></param>
        /// <returns></returns>
        private bool ActiveRedPoint(int tab)
        {
            // The red point is judged on the first dungeon of the unfiltered list for this tab; an
            // empty list or a null first entry means no red point.
            ListView<FuBenVO> LstFu = CompleteItem(tab, false);
            if (LstFu == null || LstFu.Count == 0)
            {
                return false;
            }
            if (LstFu[0] == null)
            {
                return false;
            }
            // Takes EnterNum from the matching record; the loop does not stop at a match, so with
            // duplicate TimesID records the last one wins.
            int times = 0;
            if (datas == null)
            {
                times = 0;
            }
            else
            {
                for (int i = 0; i < datas.Count; i++)
                {
                    if (datas[i] == null)
                    {
                        continue;
                    }
                    if (datas[i].TimesID == LstFu[0].ID)
                    {
                        times = datas[i].EnterNum;
                    }
                }
            }

            // Only Level is checked here, not ChangeLifeCount.
            if (Global.Data.roleData.Level < LstFu[0].MinLevel)
            {
                return false;
            }

            // A negative FinishNumber means no limit. Once the base limit is reached, VIP extra
            // entries decide: with FinishNumber 2 and a VIP value of 2, times 3 gives 2 <= 1,
            // false, so the point stays on, while times 4 gives 2 <= 2 and turns it off.
            if (LstFu[0].FinishNumber >= 0 && times >= LstFu[0].FinishNumber)
            {
                int vipTime = 0;
                if (tab == 100)//经验副本
                {
                    vipTime = ConfigSystemParam.GetSystemParamVipLeveValue("VIPJinYanFuBenNum");
                }
                else if (tab == 101)
                {
                    vipTime = ConfigSystemParam.GetSystemParamVipLeveValue("VIPJinBiFuBenNum");
                }
                if (vipTime <= times - LstFu[0].FinishNumber)
                {
                    return false;
                }
            }

            Dictionary<int, int[]> Dict = ConfigSystemParam.GetSystemParamIntDict1ByName("FuBenNeed", '|', ',');
            int[] data;
            int taskID = -1;
            // The dictionary is fetched again on every call and index 1 is read as the unlock task
            // ID.
            if (Dict.TryGetValue(tab, out data))
            {
                taskID = Convert.ToInt32(data[1]);
            }
            // Unlike ShowUI, a non-positive task ID is ignored explicitly, so only a configured,
            // still uncompleted task hides the point.
            if (Global.Data.roleData.CompletedMainTaskID < taskID && taskID > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 点击副本事件
        /// </summary>
        /// <param name="_obj"></param>
        /// <param name="_ErrorStr"></param>
        private void OnClikFuBenItem(GameObject _obj, string _ErrorStr = "")
        {
            if (_obj == null)
            {
                return;
            }
            // CurTab must be set before OnEnterFuBen runs, because that method branches on it.
            int.TryParse(_obj.name, out CurTab);

            if (itemsList == null)
            {
                return;
            }
            for (int i = 0; i < itemsList.Count; i++)
            {
                if (itemsList[i] == null)
                {
                    continue;
                }
                GameObject Bg = GetGameObject(XuanZhoneObj, itemsList[i]);
                if (Bg != null)
                {
                    if (itemsList[i].name == _obj.name)
                    {
                        Bg.SetActive(true);
                    }
                    else
                    {
                        Bg.SetActive(false);
                    }
                }
            }
            // Runs after the highlight update, so the selected item is marked even if entry is
            // refused by a hint.
            OnEnterFuBen();
        } //end OnClikFuBenItem

        /// <summary>
        /// 读取副本次数
        /// </summary>
        /// <param name="datas"></param>
        public void UpdateFubenTabTimes(List<FuBenData> datas)
        {
            // Records are stored before the early return, so they stay available for red points
            // and entry checks even if the list has not been built yet.
            this.datas = datas;
            if (itemsList == null)
            {
                return;
            }
            // For each item the name is parsed back to a tab ID; a non-numeric name gives 0.
            for (int i = 0; i < itemsList.Count; i++)
            {
                int TabID = 0;
                int.TryParse(itemsList[i].name, out TabID);
                // A finished tab shows the overlay and has its collider disabled so that it no
                // longer receives clicks.
                bool finish = CompleteTime(TabID, datas);
                GameObject OverObj = GetGameObject("OverSprite", itemsList[i]);
                if (OverObj != null)
                {
                    OverObj.gameObject.SetActive(finish);
                }

                itemsList[i].GetComponent<BoxCollider>().enabled = !finish;


                // The counter shows only the first dungeon of the unfiltered list, which is what
                // the j < 1 bound limits the loop to.
                ListView<FuBenVO> fuLst = CompleteItem(TabID, false);
                if (fuLst == null)
                {
                    continue;
                }
                for (int j = 0; j < fuLst.Count && j < 1; j++)
                {
                    UILabel JinRuCiShu = GetLabel("Label_JinRuCiShu", itemsList[i]);
                    if (JinRuCiShu != null)
                    {
                        if (datas == null)
                        {
                            JinRuCiShu.text = "" + 0 + "/" + fuLst[j].FinishNumber + "";
                            JinRuCiShu.color = TMUITool.HexToColorEx(0x677880);

                        }
                        else
                        {
                            // Each non-matching record writes "0/limit" until a match overwrites
                            // it and breaks, so the text ends up "0/limit" when no record matches
                            // and "EnterNum/limit" when one does.
                            for (int k = 0; k < datas.Count; k++)
                            {
                                if (datas[k].TimesID == fuLst[j].ID)
                                {
                                    if (JinRuCiShu != null)
                                    {
                                        JinRuCiShu.text = "" + datas[k].EnterNum + "/" + fuLst[j].FinishNumber + "";
                                    }
                                    // The count turns the 0x9E2D1E color once entries reach the
                                    // limit, for example at 2/2, and keeps 0x677880 while they are
                                    // below it.
                                    if (datas[k].EnterNum >= fuLst[j].FinishNumber)
                                    {
                                        JinRuCiShu.color = TMUITool.HexToColorEx(0x9E2D1E);
                                    }
                                    else
                                    {
                                        JinRuCiShu.color = TMUITool.HexToColorEx(0x677880);
                                    }
                                    break;
                                }
                                else
                                {
                                    JinRuCiShu.text = "" + 0 + "/" + fuLst[j].FinishNumber + "";
                                    JinRuCiShu.color = TMUITool.HexToColorEx(0x677880);
                                }
                            }
                        }
                    }
                    //红点
                    GameObject RedPointObj = GetGameObject(RedPoint, itemsList[i]);

                    // The red point is refreshed only for tabs that have at least one dungeon,
                    // because this sits inside the first-entry loop.
                    RedPointObj.SetActive(ActiveRedPoint(Int32.Parse(itemsList[i].name)));
                }
            }
        } //end UpdateFubenTabTimes

        /// <summary>
        /// 完成时间
        /// </summary>
        /// <param name="TabID"></param>
        /// <param name="datas"></param>
        /// <returns></returns>
        private bool CompleteTime(int TabID, List<FuBenData> datas)
        {
            // Without records no tab counts as finished.
            if (datas == null)
            {
                return false;
            }
            // Only dungeons whose level range matches the role are considered; an empty filtered
            // list returns false.
            ListView<FuBenVO> LstFu = CompleteItem(TabID, true);
            bool completeTime = false;
            // A tab is finished only if every matched record is from today and meets its FinishNum
            // limit: any matched record from another day, or one below its limit, returns false at
            // once.
            for (int j = 0; j < LstFu.Count; j++)
            {
                FuBenVO vo = LstFu[j];
                int myEnterNumber = vo.EnterNumber;
                int finishNumber = vo.FinishNumber;
                int fubenID = vo.ID;
                int HasNum = 0;
                // HasNum counts records scanned before a match, so it equals datas.Count only when
                // this dungeon has no record at all.
                for (int i = 0; i < datas.Count; i++)
                {
                    if (datas[i].TimesID == fubenID)
                    {
                        if (datas[i].DayID != Global.GetOffsetDay(Global.GetCorrectDateTime()))
                        {
                            completeTime = false;
                        }
                        else if (finishNumber != -1)
                        {
                            if (datas[i].FinishNum >= finishNumber)
                            {
                                completeTime = true;
                            }
                            else
                            {
                                completeTime = false;
                            }
                        }
                        if (!completeTime)
                        {
                            return completeTime;
                        }

                        break;
                    }
                    HasNum++;
                }
                // A dungeon with no record resets the flag without returning, so a later dungeon
                // in the list can still set it back to true.
                if (HasNum == datas.Count)
                {
                    completeTime = false;
                }
            }
            return completeTime;
        } //end CompleteTime

        /// <summary>
        /// 按等级筛选副本列表
        /// </summary>
        /// <param name="tabID"></param>
        /// <param name="needJiSuanDengJi"></param>
        /// <returns></returns>
        private ListView<FuBenVO> CompleteItem(int tabID, bool needJiSuanDengJi = true)
        {
            // Rebirth count and level are combined into one number: ChangeLifeCount 2 at Level 35
            // gives 235.
            int lvValue = Global.Data.roleData.ChangeLifeCount * 100 + Global.Data.roleData.Level; ;
            ListView<FuBenVO> LstFu = new ListView<FuBenVO>();
            ListView<FuBenVO> dicFu = FuBenVO.GetFuBenVOLstByTabID(tabID);
            for (int i = 0; i < dicFu.Count; i++)
            {
                FuBenVO vo = dicFu[i];
                int minValue = vo.MinZhuanSheng * 100 + vo.MinLevel;
                int maxValue = vo.MaxZhuanSheng * 100 + vo.MaxLevel;

                // A dungeon with Min 2/30 (230) and Max 3/0 (300) matches 235; a non-positive
                // maximum matches any level.
                if ((lvValue >= minValue && lvValue <= maxValue) || maxValue <= 0)
                {
                    if (needJiSuanDengJi)
                    {
                        LstFu.Add(vo);
                        continue;
                    }
                }
                // Without level filtering, every dungeon of the tab is returned in config order,
                // whether or not its range matches.
                if (!needJiSuanDengJi)
                {
                    LstFu.Add(vo);
                }
            }
            return LstFu;
        } //end CompleteItem

        /// <summary>
        /// 进入副本
        /// </summary>
        private void OnEnterFuBen()
        {
            // Tabs 101 and 100 only open their own windows, so none of the checks below apply to
            // them.
            if (CurTab == 101) //金币麻袋
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_JinBiFuBen, true, false, true, true);
                return;
            }
            else if (CurTab == 100) //经验宝箱
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_JingYanFuBen, true, false, true, true);
                return;
            }

            //神秘副本
            ListView<FuBenVO> LstFu = CompleteItem(CurTab, false);
            // Other tabs act on the first dungeon of the unfiltered list; an empty list or a null
            // first entry ignores the click.
            if (LstFu == null || LstFu.Count == 0)
            {
                return;
            }
            if (LstFu[0] == null)
            {
                return;
            }
            // Reports the click to SystemHelpMgr before the map-change check, so it is recorded
            // even when entry is then refused.
            SystemHelpMgr.OnAction(UIObjIDs.RiChangFuBenDetailpartEnter, HelpStateEvents.Clicked, -1);
            // A true result from PlayZone.OnPreChangeMap aborts entry before any hint is shown.
            if (PlayZone.OnPreChangeMap(-1, 0))
            {
                return;
            }
            // Today's entry count comes from the stored records; null records or a missing match
            // count as zero, and with duplicate matches the last one wins.
            int times = 0;
            if (datas == null)
            {
                times = 0;
            }
            else
            {
                for (int i = 0; i < datas.Count; i++)
                {
                    if (datas[i] == null)
                    {
                        continue;
                    }
                    if (datas[i].TimesID == LstFu[0].ID)
                    {
                        times = datas[i].EnterNum;
                    }
                }
            }
            int[] data;
            int taskID = -1;
            Dictionary<int, int[]> Dict = ConfigSystemParam.GetSystemParamIntDict1ByName("FuBenNeed", '|', ',');
            // The unlock task is read from index 1 of the FuBenNeed entry; a missing task config
            // skips the hint and lets the checks continue.
            if (Dict.TryGetValue(CurTab, out data))
            {
                taskID = Convert.ToInt32(data[1]);
            }
            if (Global.Data.roleData.CompletedMainTaskID < taskID)
            {
                TaskVO taskData = ConfigVO<TaskVO>.Instance.GetData(taskID);
                if (taskData != null)
                {
                    Super.HintMainText(string.Format(Localization.Get("STR_GONGNENGSHANGWEIKAIQI2710"), taskData.Title), 0, MainHintLogic.HintIconType.Goods);
                    return;
                }
            }
            // The level check uses Level alone, so the ChangeLifeCount minimum is not checked
            // here.
            if (Global.Data.roleData.Level < LstFu[0].MinLevel)
            {
                Super.HintMainText(Localization.Get("STR_WEIDADAOFUBENJIN3240"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }

            // Tabs 100 and 101 have already returned, so vipTime stays 0 here, and reaching a
            // non-negative limit always shows the daily-full hint.
            if (LstFu[0].FinishNumber >= 0 && times >= LstFu[0].FinishNumber)
            {
                int vipTime = 0;
                if (CurTab == 100)//经验副本
                {
                    vipTime = ConfigSystemParam.GetSystemParamVipLeveValue("VIPJinYanFuBenNum");
                }
                else if (CurTab == 101)
                {
                    vipTime = ConfigSystemParam.GetSystemParamVipLeveValue("VIPJinBiFuBenNum");
                }
                if (vipTime <= times - LstFu[0].FinishNumber)
                {
                    Super.HintMainText(Localization.Get("STR_JINRICISHUYIMAN5301"), 0, MainHintLogic.HintIconType.Goods);
                    return;
                }
            }

            else
            {
                // The enter request goes out only when the limit is negative or today's entries
                // are still below it.
                EnterCopyMapCmd(LstFu[0].ID);
            }
        }

        /// <summary>
        /// 进入副本指令
        /// </summary>
        /// <param name="FUBENID"></param>
        private void EnterCopyMapCmd(int FUBENID)
        {
            // Requests less than 2000 units of Global.GetCorrectLocalTime apart are dropped: if
            // the last one was at 10000, a call at 11500 is ignored and one at 12000 goes through.
            long CurTicks = Global.GetCorrectLocalTime();
            if (CurTicks - LastEnterCopyMapCmdTicks < 2000)
            {
                return;
            }
            LastEnterCopyMapCmdTicks = CurTicks;
            Super.ShowNetWaiting();
            // Two specific dungeon IDs also send an extra event with a localized label before the
            // enter request.
            if (FUBENID == 5009)
            {
                Global.SendEvent("2800", Localization.Get("STR_JINGYANFUBENTIAOZHAN5310"));
            }
            if (FUBENID == 5100)
            {
                Global.SendEvent("2700", Localization.Get("STR_JINBIFUBENTIAOZHAN5302"));
            }
            // The network wait indicator is shown before the request is sent.
            GameInstance.Game.SpriteEnterFuBen(FUBENID, true);
        }

        /// <summary>
        /// 设置选择类型
        /// </summary>
        /// <param name="index"></param>
        public void SetChooseType(int index)
        {
            // Selects by tab ID through the same click path as a user click; itemsList must
            // already be built, and each item name must be numeric for Int32.Parse.
            if (index == 0)
            {
                for (int i = 0; i < itemsList.Count; i++)
                {
                    if (Int32.Parse(itemsList[i].name) == 100)
                    {
                        TmpChooseObj = itemsList[i];
                        OnClikFuBenItem(itemsList[i]);
                        break;
                    }
                }
            }
            else if (index == 1)
            {
                for (int i = 0; i < itemsList.Count; i++)
                {
                    if (Int32.Parse(itemsList[i].name) == 101)
                    {
                        TmpChooseObj = itemsList[i];
                        OnClikFuBenItem(itemsList[i]);
                        break;
                    }
                }
            }
            else if (index == 2)
            {
                // Index 2 goes straight to the tower window, just like clicking the extra item
                // when it is unlocked, but without its task check.
                Close();
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShiLuoZhiTa, true, false, true, true);
            }
        } //end SetChooseType
    }
}
