/*
 * Drives the equipment awakening window: the player picks an item from one of three tabbed lists,
 * the left side shows its current and next-level attributes and the awakening cost, and the awaken
 * button sends the request to the server. Open creates the EquipAwakenData model and loads the
 * layout. OnUILoadFinish then binds every widget by name, wires the handlers, builds the tab map
 * and runs InitStatic, which selects tab 1 and starts filling the list. RefreshBagGrid runs
 * ShowBagGridItem as a coroutine that builds rows and calls RefreshLeftView for the selected item.
 * RefreshLeftView fills the cost panels through RefreshGood and RefreshMoney, which also store the
 * item or currency shortfall on dataView for the awaken button to check. The dataView model and
 * the shared string builder sbr are the state every method touches, and a one-second isLock timer
 * keeps requests from being repeated.
 */
using AldaRix.UIEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each n_ constant below is the scene object name that OnUILoadFinish looks up to fill the m_
/// field with the same suffix, so renaming an object in the layout means changing the matching
/// constant here.
/// </summary>
public class EquipAwakenUILogic : SelroRel
    {
        //声明变量
        protected const string n_DetailShowBtn = "DetailShowBtn";
        protected const string n_AwakeBtn = "AwakeBtn";
        protected const string n_ChuanDaiBtn = "ChuanDaiBtn";
        protected const string n_MountBtn = "MountBtn";
        protected const string n_BeiBaoBtn = "BeiBaoBtn";

        protected const string n_Collider = "Collider";
        protected const string n_bg = "bg";
        protected const string n_Bak = "Bak";
        protected const string n_Right = "Right";
        protected const string n_Left = "Left";
        protected const string n_DetailShow = "DetailShow";
        protected const string n_DetailFlag = "DetailFlag";
        protected const string n_TipSprite = "TipSprite";
        protected const string n_DI_zuo = "DI_zuo";
        protected const string n_DI_you = "DI_you";
        protected const string n_AwakeAttributeAim = "AwakeAttributeAim";
        protected const string n_Background = "Background";
        protected const string n_HongDian = "HongDian";
        protected const string n_CostTypeMoney = "CostTypeMoney";
        protected const string n_CostTypePower = "CostTypePower";
        protected const string n_Sprite = "Sprite";
        protected const string n_LblTitle = "LblTitle";
        protected const string n_HelpLb = "HelpLb";
        protected const string n_TipLabel = "TipLabel";
        protected const string n_GoodsIconZhuiJia = "GoodsIconZhuiJia";
        protected const string n_AwakeLabel = "AwakeLabel";
        protected const string n_CostValueMoney = "CostValueMoney";
        protected const string n_CostValuePower = "CostValuePower";
        protected const string n_AwakeGoodTitle = "AwakeGoodTitle";
        protected const string n_AwakeFinishLabel = "AwakeFinishLabel";
        protected const string n_AwakeLevelLabel = "AwakeLevelLabel";
        protected const string n_NoLabel = "NoLabel";
        protected const string n_EquipItem = "EquipItem";
        protected const string n_AwakeAttributeItem = "AwakeAttributeItem";
        protected const string n_AwakeAttributeItemLabel = "AwakeAttributeItemLabel";
        protected const string n_SuccesEffect = "SuccesEffect";
        protected const string n_RightAnchor = "RightAnchor";
        protected const string n_AwakeGood = "AwakeGood";
        protected const string n_HelpPanel = "HelpPanel";
        protected const string n_SelectSprite = "SelectSprite";
        protected const string n_SelectBak = "SelectBak";
        protected const string n_AwakeAtributeGrid = "AwakeAtributeGrid";
        protected const string n_ItemPrefabGrid = "ItemPrefabGrid";
        protected const string n_AwakeGoodGrid = "AwakeGoodGrid";
        protected const string n_GoodsIconPoint = "GoodsIconPoint";
        protected const string n_AwakeAttributeNow = "AwakeAttributeNow";
        protected const string n_AwakeAttributeFuture = "AwakeAttributeFuture";
        protected const string n_ScrollView = "ScrollView";

        //声明控件
        protected TMButton m_DetailShowBtn;
        protected TMButton m_AwakeBtn;
        protected TMButton m_ChuanDaiBtn;
        protected TMButton m_MountBtn;
        protected TMButton m_BeiBaoBtn;

        /// <summary>
        /// Receives a click listener in OnUILoadFinish that hides m_HelpPanel again.
        /// </summary>
        protected UnityEngine.GameObject m_Collider;
        protected UISprite m_bg;
        protected UISprite m_Bak;
        protected UISprite m_Right;
        protected UISprite m_Left;
        protected UISprite m_DetailShow;
        protected UISprite m_DetailFlag;
        protected UISprite m_TipSprite;
        protected UISprite m_DI_zuo;
        protected UISprite m_DI_you;
        protected UISprite m_AwakeAttributeAim;
        protected UISprite m_Background;
        protected UISprite m_HongDian;
        protected UISprite m_CostTypeMoney;
        protected UISprite m_CostTypePower;
        protected UISprite m_Sprite;
        protected UILabel m_LblTitle;
        protected UILabel m_HelpLb;
        protected UILabel m_TipLabel;
        protected UILabel m_GoodsIconZhuiJia;
        protected UILabel m_AwakeLabel;
        protected UILabel m_CostValueMoney;
        protected UILabel m_CostValuePower;
        protected UILabel m_AwakeGoodTitle;
        protected UILabel m_AwakeFinishLabel;
        protected UILabel m_AwakeLevelLabel;
        protected UILabel m_NoLabel;
        protected GameObject m_EquipItem;
        protected GameObject m_AwakeAttributeItem;
        protected GameObject m_RightAnchor;
        protected GameObject m_AwakeGood;
        protected GameObject m_HelpPanel;
        protected GameObject m_SelectSprite;
        protected GameObject m_GoodsIconPoint;
        protected GameObject m_SelectBak;
        protected GameObject m_AwakeAttributeItemLabel;
        protected GameObject m_AwakeAttributeNow;
        protected GameObject m_AwakeAttributeFuture;
        protected GameObject m_SuccesEffect;
        protected UIGrid m_ItemPrefabGrid;
        protected UIGrid m_AwakeAtributeGrid;
        protected UIGrid m_AwakeGoodGrid;
        protected UIScrollView m_ScrollView;

        /// <summary>
        /// Holds the per-open state: the selected item id (awakenSelectDBID), the current tab, the
        /// isLock request flag, and the NeedGoodID/NeedMoneyType shortfall markers written by
        /// RefreshGood and RefreshMoney and read by OnAwakeBtnClick. Open creates it and Close
        /// disposes it and sets it to null, which is why nearly every method checks it for null
        /// first.
        /// </summary>
        private EquipAwakenData dataView;
        /// <summary>
        /// Every use follows the same pattern: Clear, append, ParseString into a label, then Clear
        /// again. This keeps text from one label from leaking into the next.
        /// </summary>
        private StringBuilderTool sbr;
        /// <summary>
        /// Maps tab types 1, 2 and 3 to their buttons. These are the same numbers the three tab
        /// handlers and InitStatic pass to SelectTabBtn.
        /// </summary>
        private AldaRix.Common.DictionaryView<int, TMButton> m_TabDic;
        /// <summary>
        /// 遍历用
        /// </summary>
        private IEnumerator curItr;
        /// <summary>
        /// Set when a request is sent. When it fires after one second it clears isLock. UnLock and
        /// Close stop it earlier.
        /// </summary>
        private AldaRix.GameEngine.DispatcherTimer dispatcherTimer;


        //详情按钮事件
        private void OnDetailShowBtnClick(GameObject go)
        {
            // Opens the help panel. Clicking m_Collider closes it again through OnBtnHintClose.
            ShowHideTool.SetObjActive(m_HelpPanel, true);
        }

        //觉醒按钮事件
        private void OnAwakeBtnClick(GameObject go)
        {
            // The checks run in a fixed order: no selection shows a hint, a missing required good
            // opens the guide for that good, and a currency or refining shortfall opens the guide
            // window with the fixed id 6011. The request is sent only if all three pass.
            // NeedGoodID and NeedMoneyType are only as current as the last RefreshLeftView call
            // for the selected item.
            if (dataView != null)
            {
                if (dataView.awakenSelectDBID <= 0)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_ERROR_NOSELECT"), 0, MainHintLogic.HintIconType.Goods);
                    return;
                }
                if (dataView.NeedGoodID > 0)
                {
                    AldaRix.GameFramework.Logic.Super.ShowGuideWindow(dataView.NeedGoodID, null);
                    return;
                }
                if (dataView.NeedMoneyType > 0)
                {
                    AldaRix.GameFramework.Logic.Super.ShowGuideWindow(6011, null);
                    return;
                }
                // Takes the goods data that dataView supplies for the preview and hands it to the
                // confirmation box.
                var gd = dataView.GetPreviewData();

                SendAwaken(gd);
            }
        }



        private void SendAwaken(Server.Data.GoodsData goodsData)
        {
            // The lambda runs when the message box calls it back. Close can set dataView to null
            // while the box is open, so global role data and dataView are checked again at that
            // point.
            TMUITool.MessageBoxPreview(TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_CONFIRM"), goodsData, (e) =>
            {
                if (AldaRix.GameEngine.Logic.Global.Data != null && AldaRix.GameEngine.Logic.Global.Data.roleData != null)
                {
                    if (dataView != null)
                    {
                        if (dataView.isLock == false)
                        {
                            // The lock is set before the network call, and the timer releases it
                            // after one second. For example, a second confirmation half a second
                            // after the first gets the STR_ERROR_WORKBUSY hint instead of sending
                            // a duplicate request.
                            this.dataView.isLock = true;
                            dispatcherTimer = UIHelper.DelayInvoke(1, DelayInvokeTime);
                            AldaRix.GameEngine.Network.GameInstance.Game.EquipAwaken(AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID, dataView.awakenSelectDBID);
                        }
                        else
                        {
                            AldaRix.GameFramework.Logic.Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_WORKBUSY"), 0, MainHintLogic.HintIconType.Goods);
                        }
                    }
                }
            });
        }


        /// <summary>
        /// Timer callback with the EventHandler signature. It releases the request lock and drops
        /// the timer reference so that UnLock and Close do not stop a timer that has already
        /// finished.
        /// </summary>
        private void DelayInvokeTime(System.Object sender, System.EventArgs e)
        {
            if (dataView != null)
            {
                dataView.isLock = false;
            }
            dispatcherTimer = null;
        }

        //穿戴按钮事件
        private void OnChuanDaiBtnClick(GameObject go)
        {
            // The selection is cleared before switching tabs. With no positive awakenSelectDBID,
            // ShowBagGridItem selects the first row of the new list instead of looking for an item
            // from the old one.
            if (dataView != null)
            {
                dataView.ClearSelect();
            }
            // SelectTabBtn may refuse the change when dataView.IsCanSelect returns false. The list
            // is refreshed in either case.
            SelectTabBtn(1);
            this.RefreshBagGrid();
        }

        //坐骑按钮事件
        private void OnMountBtnClick(GameObject go)
        {

            if (dataView != null)
            {
                dataView.ClearSelect();
            }
            SelectTabBtn(2);
            this.RefreshBagGrid();
        }

        //背包按钮事件
        private void OnBeiBaoBtnClick(GameObject go)
        {
            if (dataView != null)
            {
                dataView.ClearSelect();
            }
            SelectTabBtn(3);
            this.RefreshBagGrid();
            // Only the bag tab resets the scroll view here. ShowBagGridItem also resets it after
            // the rows are built, on every tab.
            if (m_ScrollView != null)
            {
                m_ScrollView.ResetPosition();
            }
        }

        //关闭提示按钮
        private void OnBtnHintClose(GameObject go)
        {
            ShowHideTool.SetObjActive(m_HelpPanel, false);
        }
    
            /// <summary>
            /// This type value is also what RefreshAwakenData uses to look up the live window
            /// instance.
            /// </summary>
            public override E_UIWindows_Type UIWinowsType()
            {
                return E_UIWindows_Type.E_UIWindows_EQUIPAWAKEN;
            }

            public override E_UIWindow_Level UIWindowLevel()
            {
                return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
            }

            /// <summary>
            /// 关闭该界面
            /// </summary>
            public override void Close()
            {
                // Tears down in this order: dispose the model, stop the unlock timer, then drop
                // sbr and the tab map. OnUILoadFinish recreates the last two because it only
                // creates them when they are null.
                if (dataView != null)
                {
                    dataView.Dispose();
                    dataView = null;
                }
                if (dispatcherTimer != null)
                {
                    dispatcherTimer.Stop();
                    dispatcherTimer = null;
                }

                this.sbr = null;
                this.m_TabDic = null;
                base.Close();
            }

            //打开面板
            public override void Open()
            {
                // Reopening an already open window closes it first, so the state always starts
                // fresh. Close has set dataView to null, so the null check then creates a new
                // model.
                m_bIsFullScreenUI = true;
                if (this.isOpen())
                {
                    this.Close();
                }
                base.Open();
                if (dataView == null)
                {
                    dataView = new EquipAwakenData();
                }

                // Widgets are only bound in OnUILoadFinish, so none of the m_ fields may be used
                // before that callback has run.
                LoadUIByPath(UIConst.UI_EQUIPAWAKEN_PATH);
                this.OpenForm();
            }

         


        protected override void OnUILoadFinish(bool bSuccess)
        {
              // Binds every control field by its object name. The button handlers are assigned,
              // not added, so each button has exactly the one handler set here.
              m_DetailShowBtn = GetTMButton(n_DetailShowBtn);
                m_AwakeBtn = GetTMButton(n_AwakeBtn);
                m_ChuanDaiBtn = GetTMButton(n_ChuanDaiBtn);
                m_MountBtn = GetTMButton(n_MountBtn);
                m_BeiBaoBtn = GetTMButton(n_BeiBaoBtn);

                m_bg = GetSprite(n_bg);
                m_Bak = GetSprite(n_Bak);
                m_Right = GetSprite(n_Right);
                m_Left = GetSprite(n_Left);
                m_DetailShow = GetSprite(n_DetailShow);
                m_DetailFlag = GetSprite(n_DetailFlag);
                m_TipSprite = GetSprite(n_TipSprite);
                m_DI_zuo = GetSprite(n_DI_zuo);
                m_DI_you = GetSprite(n_DI_you);
                m_AwakeAttributeAim = GetSprite(n_AwakeAttributeAim);
                m_Background = GetSprite(n_Background);
                m_HongDian = GetSprite(n_HongDian);
                m_CostTypeMoney = GetSprite(n_CostTypeMoney);
                m_CostTypePower = GetSprite(n_CostTypePower);
                m_Sprite = GetSprite(n_Sprite);
                m_LblTitle = GetLabel(n_LblTitle);
                m_HelpLb = GetLabel(n_HelpLb);
                m_TipLabel = GetLabel(n_TipLabel);
                m_GoodsIconZhuiJia = GetLabel(n_GoodsIconZhuiJia);
                m_AwakeLabel = GetLabel(n_AwakeLabel);
                m_CostValueMoney = GetLabel(n_CostValueMoney);
                m_CostValuePower = GetLabel(n_CostValuePower);
                m_AwakeGoodTitle = GetLabel(n_AwakeGoodTitle);
                m_AwakeFinishLabel = GetLabel(n_AwakeFinishLabel);
                m_AwakeLevelLabel = GetLabel(n_AwakeLevelLabel);
                m_NoLabel = GetLabel(n_NoLabel);

                m_EquipItem = GetGameObject(n_EquipItem);
                m_AwakeAttributeItem = GetGameObject(n_AwakeAttributeItem);
                m_RightAnchor = GetGameObject(n_RightAnchor);
                m_AwakeGood = GetGameObject(n_AwakeGood);
                m_Collider = GetGameObject(n_Collider);
                m_HelpPanel = GetGameObject(n_HelpPanel);
                m_SelectSprite = GetGameObject(n_SelectSprite);
                m_GoodsIconPoint = GetGameObject(n_GoodsIconPoint);
                m_AwakeAttributeNow = GetGameObject(n_AwakeAttributeNow);
                m_AwakeAttributeFuture = GetGameObject(n_AwakeAttributeFuture);
                m_SelectBak = GetGameObject(n_SelectBak);
                m_AwakeAttributeItemLabel = GetGameObject(n_AwakeAttributeItemLabel);
                m_SuccesEffect = GetGameObject(n_SuccesEffect);

                m_ItemPrefabGrid = GetGrid(n_ItemPrefabGrid);
                m_AwakeAtributeGrid = GetGrid(n_AwakeAtributeGrid);
                m_AwakeGoodGrid = GetGrid(n_AwakeGoodGrid);
                m_ScrollView = GetUIScrollView(n_ScrollView);

                m_DetailShowBtn.MouseLeftButtonUp = OnDetailShowBtnClick;
                m_AwakeBtn.MouseLeftButtonUp = OnAwakeBtnClick;
                m_ChuanDaiBtn.MouseLeftButtonUp = OnChuanDaiBtnClick;
                m_MountBtn.MouseLeftButtonUp = OnMountBtnClick;
                m_BeiBaoBtn.MouseLeftButtonUp = OnBeiBaoBtnClick;
                // Clicking the collider hides the help panel that the detail button opened.
                UIEventListener.Get(this.m_Collider.gameObject).onClick = this.OnBtnHintClose;


                if (sbr == null)
                {
                    // Uses the shared StringBuilderTool instance rather than a private builder.
                    // This is why every use clears it both before and after.
                    sbr = StringBuilderTool.Instance;
                }
                if (m_TabDic == null)
                {
                    // Keys 1 to 3 here must match the type values used by the tab handlers,
                    // InitStatic and dataView.TabType.
                    m_TabDic = new AldaRix.Common.DictionaryView<int, TMButton>();
                    m_TabDic.Add(1, m_ChuanDaiBtn);
                    m_TabDic.Add(2, m_MountBtn);
                    m_TabDic.Add(3, m_BeiBaoBtn);
                }


                // Runs last because it writes to labels and buttons that the lookups above have
                // just bound.
                this.InitStatic();
            }

            private void InitStatic()
            {
                m_AwakeLabel.text = TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_BUTTONNAME");
                m_ChuanDaiBtn.Label.text = TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_ROLETAB");
                m_MountBtn.Label.text = TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_MOUNTTAB");
                m_BeiBaoBtn.Label.text = TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_BAGTAB");
                m_TipLabel.text = TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_TIPS");
                // The localized help text stores line breaks as the two characters backslash and
                // n. They are turned into real newlines here, so "a\nb" as stored displays on two
                // lines.
                m_HelpLb.text = TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_HELP").Replace("\\n", "\n");
                m_AwakeFinishLabel.text = TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_MAX");
                m_AwakeLevelLabel.text = string.Empty;

                // The max-level label, the awaken button and both cost icons start hidden.
                // RefreshLeftView or RefreshMoney shows them once an item with a known level is
                // selected.
                ShowHideTool.SetObjEnable(m_AwakeFinishLabel.gameObject, false);
                ShowHideTool.SetObjEnable(m_AwakeBtn.gameObject, false);
                ShowHideTool.SetObjEnable(m_CostTypeMoney.gameObject, false);
                ShowHideTool.SetObjEnable(m_CostTypePower.gameObject, false);

                // isInit forces tab 1 to be selected even if dataView.IsCanSelect(1) is false, so
                // the window never opens without a tab.
                SelectTabBtn(1, true);
                this.RefreshBagGrid();
            }

            /// <summary>
            /// Hides the highlight and deactivates every existing row before refilling. Rows are
            /// reused by index, so any row beyond the new item count stays hidden. The previous
            /// coroutine is stopped first, because two fill passes would write to the same child
            /// rows. Coroutines run on MainGame._current rather than on this window.
            /// </summary>
            public void RefreshBagGrid()
            {
                ShowHideTool.SetObjEnable(m_SelectBak.gameObject, false);
                if (curItr != null)
                {
                    MainGame._current.StopCoroutine(curItr);
                }
                for (int i = 0; i < m_ItemPrefabGrid.transform.childCount; i++)
                {
                    m_ItemPrefabGrid.transform.GetChild(i).gameObject.SetActive(false);
                }
                curItr = ShowBagGridItem();
                MainGame._current.StartCoroutine(curItr);
            }

            public void UnLock()
            {
                if (dispatcherTimer != null)
                {
                    dispatcherTimer.Stop();
                    dispatcherTimer = null;
                }
                if (dataView != null)
                {
                    dataView.isLock = false;
                }
            }

            IEnumerator ShowBagGridItem()
            {
                // A null model or null bag data becomes an empty dictionary. That leads to the
                // else branch, which clears the left side and shows the STR_EQUIPAWAKEN_NOITEM
                // text.
                var gdList = dataView == null ? null : dataView.GetBagData();
                if (gdList == null)
                {
                    gdList = new Dictionary<long, Server.Data.GoodsData>();
                }
                // The child count is read once at the start. Row indexes at or above it are
                // created from the m_EquipItem template, and lower ones reuse existing children.
                int childCount = this.m_ItemPrefabGrid.transform.childCount;
                int i = 0;
                if (gdList != null && gdList.Count > 0)
                {
                    m_NoLabel.text = string.Empty;
                    var gEnumerator = gdList.GetEnumerator();
                    while (gEnumerator.MoveNext())
                    {
                        var _goodsData = gEnumerator.Current.Value;
                        if (_goodsData == null)
                        {
                            // Null entries are skipped before i is incremented, so i == 0 always
                            // refers to the first non-null item.
                            continue;
                        }
                        if (dataView != null)
                        {
                            GameObject obj = null;
                            if (i < childCount)
                            {
                                var tmObj = this.m_ItemPrefabGrid.transform.GetChild(i);
                                if (tmObj == null)
                                {
                                    continue;
                                }

                                obj = tmObj.gameObject;
                            }
                            else
                            {
                                obj = NGUITools.AddChild(this.m_ItemPrefabGrid.gameObject, this.m_EquipItem);

                            }
                            // With no current selection, the first row becomes selected and its
                            // details are shown. Otherwise only the row whose Id matches the
                            // stored selection gets the highlight. The highlight position is the
                            // row position plus the grid's own offset.
                            if (dataView.awakenSelectDBID <= 0)
                            {
                                if (i == 0)
                                {
                                    dataView.awakenSelectDBID = _goodsData.Id;
                                    m_SelectBak.transform.localPosition = obj.transform.localPosition + this.m_ItemPrefabGrid.transform.localPosition;
                                    ShowHideTool.SetObjEnable(m_SelectBak.gameObject, true);
                                    RefreshLeftView(_goodsData.Id);
                                }
                            }
                            else if (dataView.awakenSelectDBID == _goodsData.Id)
                            {
                                m_SelectBak.transform.localPosition = obj.transform.localPosition + this.m_ItemPrefabGrid.transform.localPosition;
                                ShowHideTool.SetObjEnable(m_SelectBak.gameObject, true);
                                RefreshLeftView(_goodsData.Id);
                            }

                            if (obj != null)
                            {
                                obj.gameObject.SetActive(true);
                                this.InitBagItem(obj, _goodsData, i);
                                // Rows are stacked manually rather than by the grid. With
                                // cellHeight 100, row 3 is placed at y = -300.
                                obj.transform.localPosition = new Vector3(0, -m_ItemPrefabGrid.cellHeight * i, 0);
                            }
                        }

                        ++i;
                        // Yields when i % 10 == 1, that is after rows 1, 11, 21 and so on. The
                        // first frame builds one row and each later frame builds ten, which keeps
                        // long lists from stalling a single frame.
                        if (i % 10 == 1)
                        {
                            yield return null;
                        }
                    }
                }
                else
                {
                    RefreshLeftView(0);
                    ShowHideTool.SetObjEnable(m_SelectBak.gameObject, false);
                    m_NoLabel.text = TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_NOITEM");
                }

                if (this.m_ScrollView != null)
                {
                    // After all rows exist, the grid is asked to reposition and the scroll view is
                    // reset to its start.
                    this.m_ItemPrefabGrid.repositionNow = true;
                    this.m_ScrollView.ResetPosition();
                }
            }

            public void InitBagItem(GameObject obj, Server.Data.GoodsData gd, int i)
            {
                // Finds the row's parts by child name. These names must exist in the m_EquipItem
                // template.
                GameObject parent = GetGameObject("Parent", obj);
                UISprite bak = GetSprite(n_Bak, obj);
                UISprite bg = GetSprite(n_Background, obj);
                UISprite upgradeStat = GetSprite("UpgradeStat", obj);//升阶图片
                UILabel lblInfo = GetLabel("Label", obj);
                UILabel nameLabel = GetLabel("TxtEquipName", obj);
                UILabel heChengLabel = GetLabel("TxtEquipAwake", obj);
                GameObject icon = GetGameObject("point", obj);

                heChengLabel.text = Localization.Get("STR_Tips_FangRu");

                nameLabel.text = string.Empty;
                heChengLabel.text = string.Empty;

                if (gd != null)
                {
                    // If the item has no config entry, the method returns early. The row then
                    // keeps an empty name, gets no click handler and plays no scale tween.
                    GoodVO _goodsInfo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);

                    if (_goodsInfo == null)
                    {
                        return;
                    }

                    sbr.Clear();
                    // Builds NGUI color markup: "[" + quality color + "]" + title + "[-]", where
                    // "[-]" closes the color.
                    sbr.Append("[");
                    string qualityColor = GoodsManager.GetGoodsQualityColor(_goodsInfo.GoodsQuality);
                    sbr.Append(qualityColor);
                    sbr.Append("]");
                    sbr.Append(_goodsInfo.Title);
                    sbr.Append("[-]");

                    GoodsIcon goodsIconView = null;
                    // Each row holds at most one icon under its "point" child. An existing icon is
                    // reused, and otherwise one is taken from GetGoodsIcon and parented there.
                    if (icon.transform.childCount > 0)
                    {
                        var goodsicon = icon.transform.GetChild(0);
                        if (goodsicon != null)
                        {
                            goodsIconView = goodsicon.GetComponent<GoodsIcon>();
                        }
                    }
                    else
                    {
                        goodsIconView = GetGoodsIcon(null);
                        goodsIconView.SetPartent(icon.transform);
                    }
                    // The row object is renamed to the item's database id.
                    obj.name = gd.Id.ToString();

                    if (goodsIconView != null)
                    {
                        // A forge level above zero adds a colored suffix. For example, Forge_level
                        // 5 appends "  [EAE598]+5[-]" to the name.
                        if (gd.Forge_level > 0)
                        {
                            sbr.Append("  [EAE598]+");
                            sbr.Append(gd.Forge_level.ToString());
                            sbr.Append("[-]");
                        }

                        // The icon is only given new data when it shows a different item, and its
                        // EnhanceLevel text is cleared at that point.
                        if ((goodsIconView.goodsData == null) || ((goodsIconView.goodsData != null) && (goodsIconView.goodsData.Id != gd.Id)))
                        {
                            goodsIconView.goodsData = gd;
                            goodsIconView.EnhanceLevel.text = string.Empty;
                        }

                        // Adds a UIDragScrollView so that dragging on the icon scrolls the list
                        // instead of being swallowed.
                        NGUITools.AddMissingComponent<UIDragScrollView>(goodsIconView.gameObject);

                        goodsIconView.OnMouseButtonUp = this.ShowTips;
                    }

                    nameLabel.text = sbr.ParseString();
                    sbr.Clear();

                    // The awakening-level line appears only for levels above zero. Otherwise the
                    // label stays empty from the reset above.
                    if (gd.EquipAwakeLevel > 0)
                    {
                        sbr.Clear();
                        sbr.AppendFormat(TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_SHOWNAME"), gd.EquipAwakeLevel.ToString());
                        heChengLabel.text = sbr.ParseString();
                        sbr.Clear();
                    }
                    
                    // Replaces the row's click handler each time the row is filled. The closure
                    // captures this item and row, so a click selects the item, moves the highlight
                    // and refreshes the left side.
                    UIEventListener.Get(obj).onClick =delegate(UnityEngine.GameObject e)
                    {
                        if (dataView != null)
                        {
                            dataView.awakenSelectDBID = gd.Id;
                            m_SelectBak.transform.localPosition = obj.transform.localPosition + this.m_ItemPrefabGrid.transform.localPosition;
                            ShowHideTool.SetObjEnable(m_SelectBak.gameObject, true);
                            this.RefreshLeftView(gd.Id);
                        }
                    };
                }

                if (parent != null)
                {
                    // A row whose parent is still scaled down plays its scale tween. The delay is
                    // 0.1 + 0.1 * i, so row 4 starts after 0.5 seconds and the rows appear one
                    // after another.
                    if (parent.transform.localScale.y < 1)
                    {
                        TweenScale tweenScale = parent.transform.GetComponent<TweenScale>();
                        tweenScale.delay = 0.1f + i * 0.1f;
                        tweenScale.PlayForward();
                    }
                }
            }

            public void RefreshLeftView(long dbId)
            {
                // Looks the id up in the current tab's bag data. An id of 0, a negative id or an
                // unknown id leaves gd null and takes the clearing branch below.
                Server.Data.GoodsData gd = null;
                if (dataView != null && dbId > 0)
                {
                    var bagData = dataView.GetBagData();
                    if (bagData != null)
                    {
                        if (bagData.ContainsKey(dbId))
                        {
                            gd = bagData[dbId];
                        }
                    }

                }
                RefreshLeftGoodsIcon(gd);

                if (dataView != null && gd != null)
                {
                    // The cost shown is the one for the next level, read from the config entry for
                    // EquipAwakeLevel + 1. When that entry does not exist, the cost icons are
                    // released and the finished label shows the current level.
                    EquipJueXingVO nextJueXing = EquipJueXingVO.GetDataByID(gd.EquipAwakeLevel + 1);
                    if (nextJueXing != null)
                    {
                        var itemDic = nextJueXing.GetGoodsList();
                        this.RefreshGood(itemDic);
                        this.RefreshMoney(nextJueXing.CostMoney, nextJueXing.CostTiLianZhi);
                    }
                    else
                    {
                        // Returns every cost icon in the grid to GoodIconManager, because there is
                        // no next-level cost to show.
                        for (int i = 0; i < this.m_AwakeGoodGrid.transform.childCount; i++)
                        {
                            var tmpObj = this.m_AwakeGoodGrid.transform.GetChild(i);
                            if (tmpObj != null)
                            {
                                var goodIcon = tmpObj.GetComponent<GoodsIcon>();
                                if (goodIcon != null)
                                {
                                    GoodIconManager.ReleaseGoodsIcon(goodIcon);
                                }
                            }
                        }
                        ShowHideTool.SetObjEnable(this.m_AwakeFinishLabel.gameObject, true);
                        sbr.Clear();
                        sbr.AppendFormat(TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_SHOWNAME"), gd.EquipAwakeLevel.ToString());
                        m_AwakeLevelLabel.text = sbr.ParseString();
                        sbr.Clear();
                    }
                    RefreshAttrbute(gd);
                    RefreshLeftGoodsIcon(gd);                   
                    // The button, cost panels and finished label are switched by comparing the
                    // level with dataView.AwakenLevelMax. This check is separate from whether a
                    // next-level config entry exists. For example, with a maximum of 5, level 3
                    // shows the button and level 5 hides it.
                    bool isMaxLevel = dataView != null && gd.EquipAwakeLevel >= dataView.AwakenLevelMax;
                    ShowHideTool.SetObjEnable(m_AwakeBtn.gameObject, !isMaxLevel);
                    ShowHideTool.SetObjEnable(m_AwakeGood.gameObject, !isMaxLevel);
                    ShowHideTool.SetObjEnable(m_CostTypeMoney.gameObject, !isMaxLevel);
                    ShowHideTool.SetObjEnable(m_CostTypePower.gameObject, !isMaxLevel);
                    ShowHideTool.SetObjActive(this.m_AwakeGoodGrid.gameObject, !isMaxLevel);

                    ShowHideTool.SetObjEnable(this.m_AwakeFinishLabel.gameObject, isMaxLevel);
                }
                else
                {
                    // With no item, these calls hide the cost and attribute panels and the button.
                    // They do not reset NeedGoodID or NeedMoneyType, which keep the values from
                    // the last item that had costs.
                    RefreshGood(null);
                    RefreshMoney(string.Empty, 0);
                    RefreshAttrbute(null);
                    ShowHideTool.SetObjEnable(m_AwakeBtn.gameObject, false);
                }
                RefreshLeftGoodsIcon(gd);
            }

            private void RefreshLeftGoodsIcon(Server.Data.GoodsData gd)
            {
                // Hides both the icon point and the title label when there is no item. Otherwise
                // the single icon under m_GoodsIconPoint is reused or created, and the title label
                // gets the quality-colored item name.
                if (this.m_GoodsIconPoint != null)
                {
                    if (gd == null)
                    {
                        ShowHideTool.SetObjActive(this.m_GoodsIconPoint.gameObject, false);
                        ShowHideTool.SetObjActive(this.m_GoodsIconZhuiJia.gameObject, false);
                    }
                    else
                    {
                        ShowHideTool.SetObjActive(this.m_GoodsIconPoint.gameObject, true);
                        ShowHideTool.SetObjActive(this.m_GoodsIconZhuiJia.gameObject, true);
                        GoodsIcon goodsIconView = null;
                        if (this.m_GoodsIconPoint.transform.childCount > 0)
                        {
                            var goodsicon = this.m_GoodsIconPoint.transform.GetChild(0);
                            if (goodsicon != null)
                            {
                                goodsIconView = goodsicon.GetComponent<GoodsIcon>();
                            }
                        }
                        else
                        {
                            goodsIconView = GetGoodsIcon(null);
                            goodsIconView.SetPartent(this.m_GoodsIconPoint.transform);
                        }
                        if (goodsIconView != null)
                        {
                            if (gd != null)
                            {
                                GoodVO _goodsInfo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
                                if (_goodsInfo != null)
                                {
                                    sbr.Clear();
                                    sbr.Append("[");
                                    string qualityColor = GoodsManager.GetGoodsQualityColor(_goodsInfo.GoodsQuality);
                                    sbr.Append(qualityColor);
                                    sbr.Append("]");
                                    sbr.Append(_goodsInfo.Title);
                                    sbr.Append("[-]");
                                    this.m_GoodsIconZhuiJia.text = sbr.ParseString();
                                    sbr.Clear();
                                }

                                goodsIconView.goodsData = gd;
                                NGUITools.AddMissingComponent<UIDragScrollView>(goodsIconView.gameObject);
                                goodsIconView.OnMouseButtonUp = this.ShowTips;
                                ShowHideTool.SetObjEnable(goodsIconView.gameObject, true);
                            }
                            else
                            {
                                ShowHideTool.SetObjEnable(goodsIconView.gameObject, false);
                            }
                        }
                    }
                }
            }

            private void RefreshAttrbute(Server.Data.GoodsData gd)
            {

                // The grid is hidden for a null item. Otherwise it shows a "now" panel and, when a
                // next level exists, a "future" panel. Each panel holds one attribute item that is
                // reused or created from m_AwakeAttributeItem.
                if (gd == null)
                {
                    ShowHideTool.SetObjEnable(this.m_AwakeAtributeGrid.gameObject, false);
                    return;
                }
                ShowHideTool.SetObjEnable(this.m_AwakeAtributeGrid.gameObject, true);
                double rate = 0;
                //当前属性
                GameObject goNow = null;
                if (this.m_AwakeAttributeNow != null)
                {
                    if (m_AwakeAttributeNow.transform.childCount > 0)
                    {
                        var tmpObj = m_AwakeAttributeNow.transform.GetChild(0);
                        if (tmpObj != null)
                        {
                            goNow = tmpObj.gameObject;
                        }
                    }
                    else
                    {
                        goNow = NGUITools.AddChild(m_AwakeAttributeNow, this.m_AwakeAttributeItem);
                    }

                    if (goNow != null)
                    {
                        // The current panel uses the current level's JueXingRate. If there is no
                        // config entry for this level, for example an item not yet awakened, the
                        // default rate of 0 is used.
                        EquipJueXingVO nowJueXing = EquipJueXingVO.GetDataByID(gd.EquipAwakeLevel);
                        if (nowJueXing != null)
                        {
                            rate = nowJueXing.JueXingRate;
                            RefreshAttributeItem(goNow, gd, rate);
                        }
                        else
                        {
                            RefreshAttributeItem(goNow, gd);
                        }
                    }
                }
                //改变后属性
                EquipJueXingVO nextJueXing = EquipJueXingVO.GetDataByID(gd.EquipAwakeLevel + 1);
                bool isNextOpen = nextJueXing != null;
                this.m_AwakeAttributeAim.gameObject.SetActive(isNextOpen);
                this.m_AwakeAttributeFuture.SetActive(isNextOpen);
                if (isNextOpen)
                {
                    GameObject goFuture = null;
                    if (m_AwakeAttributeFuture.transform.childCount > 0)
                    {
                        var tmpObj = m_AwakeAttributeFuture.transform.GetChild(0);
                        if (tmpObj != null)
                        {
                            goFuture = tmpObj.gameObject;
                        }
                    }
                    else
                    {
                        goFuture = NGUITools.AddChild(this.m_AwakeAttributeFuture, this.m_AwakeAttributeItem);
                    }


                    if (goFuture != null)
                    {
                        rate = nextJueXing.JueXingRate;
                        // The preview works on a clone whose Forge_level is set to 0 and is passed
                        // with isAdd false. The preview therefore excludes the forge bonus, and
                        // the real item data is left unchanged.
                        var tempdata = gd.Clone();
                        tempdata.Forge_level = 0;
                        RefreshAttributeItem(goFuture, tempdata, rate, false);
                    }
                }


                this.m_AwakeAtributeGrid.repositionNow = true;
            }

            /// <summary>
            /// Fills one attribute panel. The header shows the level (the stored level when isAdd
            /// is true, the next level when it is false) and the forge line shows Forge_level or 0.
            /// Every attribute row is hidden first, so an early return leaves an empty list rather
            /// than stale rows.
            /// </summary>
            private void RefreshAttributeItem(GameObject obj, Server.Data.GoodsData goodsData, double rate = 0, bool isAdd = true)
            {
                UISprite bg = GetSprite("AwakeAttributeItemBg", obj);
                UILabel nameLabel = GetLabel("AwakeAttributeItemName", obj);
                UILabel propLabel = GetLabel("AwakeAttributeItemForce", obj);
                UIGrid attribuItemGrid = GetGrid("AwakeAttributeItemGrid", obj);

                sbr.Clear();
                sbr.AppendFormat(TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_SHOWNAME"), (isAdd ? goodsData.EquipAwakeLevel : goodsData.EquipAwakeLevel + 1).ToString());
                nameLabel.text = sbr.ParseString();
                sbr.Clear();

                sbr.AppendFormat(TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_QIANGHUA"), (isAdd ? goodsData.Forge_level : 0).ToString());
                propLabel.text = sbr.ParseString();
                sbr.Clear();

                int itemCount = attribuItemGrid.transform.childCount;
                for (int i = 0; i < itemCount; i++)
                {
                    ShowHideTool.SetObjEnable(attribuItemGrid.transform.GetChild(i).gameObject, false);
                }
                int curIndex = 0;
                var baseProps = GoodVOLogic.GetGoodsEquipPropsDoubleList(goodsData.GoodsID);
                if (baseProps == null)
                {
                    return;
                }
                // Attribute values are scaled by 1 + rate. A JueXingRate of 0.2 passes a
                // multiplier of 1.2, and a rate of 0 passes 1.
                var showAllProps = dataView.GetBaseAttributeStr(goodsData, baseProps, 1 + rate, isAdd);
                if (showAllProps != null)
                {
                    var eator = showAllProps.GetEnumerator();
                    while (eator.MoveNext())
                    {
                        string attName = eator.Current.Key;
                        // Empty attribute names are skipped without using a row index. Rows with a
                        // name are reused by index or created from m_AwakeAttributeItemLabel.
                        if (string.IsNullOrEmpty(attName))
                        {
                            continue;
                        }
                        GameObject prefabObj = null;

                        if (attribuItemGrid.transform.childCount > curIndex)
                        {
                            var tmpObj = attribuItemGrid.transform.GetChild(curIndex);
                            if (tmpObj != null)
                            {
                                prefabObj = tmpObj.gameObject;
                            }
                        }
                        else
                        {
                            prefabObj = NGUITools.AddChild(attribuItemGrid.gameObject, this.m_AwakeAttributeItemLabel);
                        }

                        if (prefabObj != null)
                        {
                            UILabel prefabLabel = NGUITools.AddMissingComponent<UILabel>(prefabObj);
                            
                            sbr.Clear();
                            // Each row reads "[8DACC8]name:[-] value", with only the name colored.
                            sbr.Append("[8DACC8]");
                            sbr.Append(attName);
                            sbr.Append(":[-] ");
                            sbr.Append(eator.Current.Value);
                            prefabLabel.text = sbr.ParseString();
                            sbr.Clear();
                            ShowHideTool.SetObjEnable(prefabObj, true);
                        }

                        curIndex++;
                    }
                    eator.Dispose();
                }

                attribuItemGrid.repositionNow = true;
            }

            private void RefreshMoney(string money, int tiLian)
            {

                // Both costs being empty or zero hides the two cost icons and returns. In that
                // case NeedMoneyType is left as it was.
                if (string.IsNullOrEmpty(money) && tiLian <= 0)
                {
                    ShowHideTool.SetObjEnable(this.m_CostTypePower.gameObject, false);
                    ShowHideTool.SetObjEnable(this.m_CostTypeMoney.gameObject, false);
                    return;
                }
                ShowHideTool.SetObjEnable(this.m_CostTypePower.gameObject, true);
                ShowHideTool.SetObjEnable(this.m_CostTypeMoney.gameObject, true);
                if (dataView == null)
                {
                    return;
                }
                int moneyType = 0;
                int moneyNum = 0;
                int tiLianzhi = 0;
                long userMoney = 0;
                // The money cost is "type,amount". For example, "1,5000" gives moneyType 1 and
                // moneyNum 5000. A string with fewer than two parts leaves both at 0.
                string[] costStr = money.Split(',');
                if (costStr != null && costStr.Length > 1)
                {
                    int.TryParse(costStr[0], out moneyType);
                    int.TryParse(costStr[1], out moneyNum);
                }
                if (AldaRix.GameEngine.Logic.Global.Data != null && AldaRix.GameEngine.Logic.Global.Data.roleData != null)
                {
                    tiLianzhi = AldaRix.GameEngine.Logic.Global.Data.roleData.EquipPower;
                    userMoney = AldaRix.GameEngine.Logic.Global.GetRoleOwnNumByMoneyType(moneyType);
                }
                this.sbr.Clear();
                // Any amount the player cannot afford is wrapped in the red color tag and closed
                // with "[-]". For example, holding 3000 against a cost of 5000 shows 5000 in red.
                if (userMoney < moneyNum)
                {
                    sbr.Append(UIConst.NewUI_Str_Red);
                }
                sbr.Append(moneyNum.ToString());
                if (userMoney < moneyNum)
                {
                    sbr.Append("[-]");
                }
                m_CostValueMoney.text = sbr.ParseString();
                this.sbr.Clear();
                if (tiLianzhi < tiLian)
                {
                    sbr.Append(UIConst.NewUI_Str_Red);
                }
                sbr.Append(tiLian.ToString());
                if (tiLianzhi < tiLian)
                {
                    sbr.Append("[-]");
                }
                m_CostValuePower.text = sbr.ParseString();
                sbr.Clear();
                if (dataView != null)
                {
                    // Reset on every refresh. A currency shortfall takes priority and records its
                    // money type. Only when the currency is covered does a refining shortfall
                    // record 136, the same value used below for the refining icon. OnAwakeBtnClick
                    // treats any positive value as blocking.
                    dataView.NeedMoneyType = 0;
                    if (userMoney < moneyNum)
                    {
                        dataView.NeedMoneyType = moneyType;
                    }
                    else if (tiLianzhi < tiLian)
                    {
                        dataView.NeedMoneyType = 136;
                    }
                }

                this.m_CostTypeMoney.spriteName = UIHelper.GetCurrencyAtlasSpriteName(moneyType);
                this.m_CostTypePower.spriteName = UIHelper.GetCurrencyAtlasSpriteName(136);
            }

            private void RefreshGood(AldaRix.Common.DictionaryView<int, Server.Data.GoodsData> gdDic)
            {
                // A null dictionary hides the required-goods block and changes nothing else,
                // including NeedGoodID.
                if (gdDic == null)
                {
                    ShowHideTool.SetObjActive(this.m_AwakeGood.gameObject, false);
                }
                else
                {
                    ShowHideTool.SetObjActive(this.m_AwakeGood.gameObject, true);
                }
                if (dataView != null && gdDic != null)
                {
                    dataView.NeedGoodID = 0;
                    GoodsIcon goodsIconView = null;
                    // Icons beyond the number now required are released. For example, with three
                    // icons in the grid and two goods required, only the icon at index 2 is
                    // released.
                    if (this.m_AwakeGoodGrid.transform.childCount > gdDic.Count)
                    {
                        for (int i = gdDic.Count; i < this.m_AwakeGoodGrid.transform.childCount; i++)
                        {
                            goodsIconView = this.m_AwakeGoodGrid.transform.GetChild(i).GetComponent<GoodsIcon>();
                            if (goodsIconView != null)
                            {
                                GoodIconManager.ReleaseGoodsIcon(goodsIconView);
                            }
                        }
                    }
                    int curIndex = 0;
                    var itr = gdDic.GetEnumerator();
                    while (itr.MoveNext())
                    {
                        Server.Data.GoodsData gd = itr.Current.Value;
                        if (gd == null)
                        {
                            continue;
                        }

                        if (this.m_AwakeGoodGrid.transform.childCount > curIndex)
                        {
                            var tmpObj = this.m_AwakeGoodGrid.transform.GetChild(curIndex);
                            if (tmpObj != null)
                            {
                                goodsIconView = tmpObj.GetComponent<GoodsIcon>();
                            }
                        }
                        else
                        {
                            goodsIconView = GetGoodsIcon(null);
                            goodsIconView.SetPartent(this.m_AwakeGoodGrid.transform);
                        }
                        if (goodsIconView != null)
                        {
                            goodsIconView.goodsData = gd;
                            // Each icon shows the required count. When fewer are owned than
                            // needed, this good's id is recorded. If several goods are short, the
                            // last one in the loop is the one the awaken button guides to.
                            goodsIconView.NeedGoodsCount = gd.NeedCount;
                            
                            if (gd.GCount < gd.NeedCount)
                            {
                                dataView.NeedGoodID = gd.GoodsID;
                            }

                            NGUITools.AddMissingComponent<UIDragScrollView>(goodsIconView.gameObject);
                            // Clicking a required-goods icon opens the guide window for that good,
                            // unlike bag icons, which show a tip.
                            goodsIconView.OnMouseButtonUp = delegate(UnityEngine.GameObject e)
                            {
                                AldaRix.GameFramework.Logic.Super.ShowGuideWindow(gd.GoodsID, null);
                            };
                        }
                        curIndex++;
                    }
                    this.m_AwakeGoodGrid.repositionNow = true;
                }
            }


            private void ShowTips(GameObject obj)
            {
                // Shows the goods tip for the clicked icon. Objects without a GoodsIcon component
                // are ignored.
                GoodsIcon goodsIcon = obj.GetComponent<GoodsIcon>();

                if (goodsIcon != null)
                {
                    TMTools.ShowTip(goodsIcon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, goodsIcon.goodsData);


                }
            }

            public void SelectTabBtn(int type, bool isInit = false)
            {
                // The previous button is found from the tab dataView holds before the change. Only
                // when the new tab is allowed (or isInit is set) is that button cleared, the model
                // updated, and the button for the model's resulting TabType highlighted. When the
                // tab is refused, nothing changes.
                TMButton preBtn = null;
                if (dataView != null)
                {
                    if (m_TabDic != null && m_TabDic.ContainsKey(dataView.TabType))
                    {
                        preBtn = m_TabDic[dataView.TabType];
                    }
                    var iscCan = dataView.IsCanSelect(type);
                    if (iscCan || isInit)
                    {
                        if (preBtn != null)
                        {
                            SetTabBtnChange(preBtn, false);
                        }

                        dataView.SelectTabBtn(type);
                        if (m_TabDic != null && m_TabDic.ContainsKey(dataView.TabType))
                        {
                            SetTabBtnChange(m_TabDic[dataView.TabType], true);
                        }
                    }
                }

            }

            public void SetTabBtnChange(TMButton btn, bool isSelect)
            {
                // Selected tabs get a white-to-white label gradient. Unselected tabs get white on
                // top and the hex color 0xA8B5C5 at the bottom.
                UILabel lb = btn.Label;
                lb.gradientTop = UnityEngine.Color.white;
                lb.gradientBottom = !isSelect ? TMUITool.HexToColorEx(0xA8B5C5) : UnityEngine.Color.white;
                // The selection marker moves on every call, including deselection. SelectTabBtn
                // clears the old button before highlighting the new one, so the marker ends up on
                // the new tab.
                if (m_SelectSprite != null)
                {
                    m_SelectSprite.transform.localPosition = btn.transform.localPosition;
                }
            }

            public void RefreshAwakenData(Server.Data.EquipAwakeResultProto equipAwakeResultProto)
            {
                if (dataView != null)
                {
                    // Turning the effect off and then on again restarts whatever it does when
                    // enabled, even if it was already active from a previous success.
                    ShowHideTool.SetObjActive(this.m_SuccesEffect, true);
                    this.m_SuccesEffect.SetActive(false);
                    this.m_SuccesEffect.SetActive(true);
                    //播放特效 1秒后刷新数据
                    UIHelper.DelayInvoke(1, (System.Object e, System.EventArgs s) =>
                    {
                        // After one second the live window instance is fetched again and only
                        // updated if it is still open. At that point the awakened item's data is
                        // changed to the new level, the list is rebuilt, the item is queued and
                        // shown in the award tips window, and a flag is set for the main UI. This
                        // method does not clear isLock; that is done by the timer or by UnLock.
                        EquipAwakenUILogic _uiLogic = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_EQUIPAWAKEN) as EquipAwakenUILogic;
                        if (_uiLogic != null && _uiLogic.isOpen())
                        {
                            var data = dataView.ChangeAwakenData(equipAwakeResultProto.dbid, equipAwakeResultProto.awakeLevel);
                            _uiLogic.RefreshBagGrid();
                            PlayZone.GetInstance().AwardTipsDatas.Add(new Server.Data.NotifyMsgWithGoodsData()
                            {
                                goodsDataList = new List<Server.Data.GoodsData>() { data }
                            });
                            PlayZone.GetInstance().OpenAwardTipsWindow(false);
                            // curShowAwakenEquipTime is set to 0 when
                            // GoodsManager.EquipIsAwakenEffect returns false and to -1 otherwise.
                            bool isEquipAwaken = GoodsManager.EquipIsAwakenEffect();
                            if (isEquipAwaken == false)
                            {
                                MainUILogic.curShowAwakenEquipTime = 0;
                            }
                            else
                            {
                                MainUILogic.curShowAwakenEquipTime = -1;
                            }

                        }
                    });
                }
            }


    }
