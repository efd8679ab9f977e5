/*
 * Builds a window listing VIP FuBen entries. When the UI prefab loads, InitPanel clones a hidden
 * template under a UITable for each FuBenVO of every tab whose FuBenType is 4, fills the clone
 * from config and role data, and sends one info query per clone. Replies arrive through the
 * observers registered in RegisterSocketEvent. NotifyFuBenData finds the matching item by copyID
 * and calls its InitData, passing SeleteFuBenItem as the item's click callback. SelectedListItem
 * is the single shared selection: SeleteFuBenItem collapses any previously expanded item and
 * springs the table to an offset picked from the item's index, and entry and SaoDang results are
 * forwarded only to the selected item.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using UnityEngine;

namespace AldaRix.GameEngine
{
    public class VIPFuBenLogic : SelroRel
    {
        /// <summary>
        /// 注册网络通信处理函数: an entry's and a sweep's result (roleID:result) and the dungeon's info
        /// (copyID:seconds:entered:bestName:bestTime:finished:open) reach the window while it is open.
        /// </summary>
        protected override void RegisterSocketEvent()
        {
            // The base class registrations run first, then this window adds its three handlers.
            base.RegisterSocketEvent();
            RegisterObserver((int)TCPGameServerCmds.CMD_SPR_ENTERFUBEN, e => NotifyEnterCopyMapCmdResult(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1])));
            RegisterObserver((int)TCPGameServerCmds.CMD_SPR_SAODANGFUBEN, e => NotifySaoDangFuBenCmdResult(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1])));
            // The seventh field is compared with 1, so any other value gives a closed entry; field
            // 3 is passed through as raw text.
            RegisterObserver((int)TCPGameServerCmds.CMD_SPR_QUERYFUBENINFO, e => NotifyFuBenData(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1]), Global.SafeConvertToInt32(e.fields[2]), e.fields[3], Global.SafeConvertToInt32(e.fields[4]), Global.SafeConvertToInt32(e.fields[5]), Global.SafeConvertToInt32(e.fields[6]) == 1));
        }

        #region UI控件
        /// <summary>
        /// Looked up by name in InitializeComponent.
        /// </summary>
        private const string FuBenItem = "FuBenItem";

        private const string Grid = "Grid";
        #endregion

        #region 内部变量定义

        /// <summary>
        /// Hidden template; every list entry is a clone of it made by NGUITools.AddChild.
        /// </summary>
        private GameObject m_FuBenItem;

        private UITable m_table;

        /// <summary>
        /// Null until the first entry is clicked, and reset to null by Close; the Notify handlers
        /// drop replies while it is null.
        /// </summary>
        private VIPFuBenItemLogic SelectedListItem = null;

        /// <summary>
        /// Items in creation order; NotifyFuBenData searches it by copyID.
        /// </summary>
        private List<VIPFuBenItemLogic> vipItemList = new List<VIPFuBenItemLogic>();

        /// <summary>
        /// SpringPosition on the table's GameObject; its target sets the list's scroll offset in
        /// SeleteFuBenItem.
        /// </summary>
        SpringPosition sp;
        #endregion

        #region 初始化
        public VIPFuBenLogic()
        {
            
        }

        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_VIPFuBenUIlogic;
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }

        public override void Open()
        {
            m_bIsFullScreenUI = false;

            // Reopening goes through Close first, which also clears the selection.
            if (isOpen())
            {
                Close();
            }

            base.Open();

            m_nWindowAllColse = true;

            LoadUIByPath(UIConst.UI_VIPFUBENUI_PATH);

            OpenForm();
        }

        public override void Close()
        {
            // Later entry and SaoDang replies are then not forwarded to an item from the previous
            // list.
            SelectedListItem = null;
            base.Close();
        }

        /// <summary>
        /// On failure the window closes itself. Otherwise it binds the template and table, hides
        /// the template so only clones show, and builds the list. SeleteFuBenItem uses sp, so the
        /// Grid object needs a SpringPosition component.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }
            m_FuBenItem = GetGameObject(FuBenItem);
            m_table = GetTable(Grid);
            sp = m_table.gameObject.GetComponent<SpringPosition>();

            if (m_FuBenItem != null)
            {
                m_FuBenItem.SetActive(false);
            }
        

            InitPanel();

        }

        /// <summary>
        /// Nothing is done on either outcome; all setup happens in InitializeComponent.
        /// </summary>
        protected override void OnUILoadFinish(bool bSuccess)
        {
            if (!bSuccess)
            {
                return;
            }
        }
        #endregion 

        //我的VIP副本界面
        public void InitPanel()
        {
            // The item list is cleared on every rebuild, so lookups see only the newest items.
            vipItemList.Clear();
            DictionaryView<int, FuBenTabVO> tabVO = ConfigVO<FuBenTabVO>.Instance.GetData();
            // A 1-based position counted across all qualifying tabs. It grows only when an item is
            // actually added, so the first added item gets 1 and the next gets 2. SeleteFuBenItem
            // uses it to choose the scroll target.
            int count = 1;
            //设置UITAbel
            var enumerator = tabVO.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var tabID = enumerator.Current.Value.ID;
                var FuBenType = enumerator.Current.Value.FuBenType;
                //副本的类型ID
                if(FuBenType!=4)
                {
                    // Tabs whose FuBenType is not 4 contribute no items.
                    continue;
                }
                ListView<FuBenVO> lst = FuBenVO.GetFuBenVOLstByTabID(tabID);
                for (int i = 0; i < lst.Count; i++)
                {
                    var item = lst[i];

                    GameObject go = NGUITools.AddChild(m_table.gameObject, m_FuBenItem);
                    // A null clone, or a clone without VIPFuBenItemLogic, is skipped without
                    // advancing count or sending a query.
                    if (go != null)
                    {
                        go.SetActive(true);
                        VIPFuBenItemLogic fuben = go.GetComponent<VIPFuBenItemLogic>();
                        if (fuben == null)
                        {
                            continue;
                        }
                        // Default label text and colour. Both branches below use the same text;
                        // when the role's VIP level is under the item's requirement, only the
                        // colour changes and OpenTiaoJianObj is hidden.
                        fuben.kaiQiTiaoJian = string.Format(TMUITool.GetStringByLocalization("STR_VIPFUBEN_NEED_VIPLEVEL"), item.VIPLevel);
                        fuben.kaiQiTiaoJianValue.color = TMUITool.HexToColorEx(0x677880);
                        if (AldaRix.GameEngine.Logic.Global.Data.roleData.VIPLevel < item.VIPLevel)
                        {
                            fuben.OpenTiaoJianObj.SetActive(false);
                            fuben.kaiQiTiaoJian = string.Format(TMUITool.GetStringByLocalization("STR_VIPFUBEN_NEED_VIPLEVEL"), item.VIPLevel);
                            fuben.kaiQiTiaoJianValue.color = TMUITool.HexToColorEx(0x9e2d1e);
                        }
                        fuben.OpenVipNum = item.VIPLevel;
                        // GetFuBenMapMinSaoDangTime is multiplied by 60 for both the label and
                        // minSaoDangTime; a value of 5 gives 300. The item compares that number
                        // with MySpeedTime when its SaoDang button is clicked.
                        fuben.SaoDangYaoqiu = string.Format(TMUITool.GetStringByLocalization("STR_VIPFUBEN_WANCHENGTONGGUAN"), AldaRix.GameEngine.Logic.Global.GetFuBenMapMinSaoDangTime(item.MapCode) * 60);
                        fuben.minSaoDangTime = AldaRix.GameEngine.Logic.Global.GetFuBenMapMinSaoDangTime(item.MapCode) * 60;
                        fuben.rewardGoods = item.RewardGoods;
                        fuben.MaxEnterNum = item.EnterNumber;
                        fuben.copyID = item.ID;
                        fuben.index = count;
                        fuben.ItemName = item.CopyName;
                        fuben.EnterGoods = item.EnterGoods;
                        fuben.MapCode = item.MapCode;
                        // The item assigns this path to its ShowNetImage URL in InitData.
                        fuben.SprName = "NetImages/GameRes/MU2Images/FuBen/" + item.Preview2 + ".png";
                        count++;
                        // The item is added before its query is sent, so the reply's copyID lookup
                        // can find it.
                        vipItemList.Add(fuben);
                        //发送请求
                        GameInstance.Game.SpriteQureyFuBenInfo(item.MapCode, item.ID);
                    }
                }
            }
        }

        /// <summary>
        /// 获取副本信息
        /// </summary>
        public void NotifyFuBenData(int CopyID, int nClientSec, int nEnterNum, string strName, int nBestTimer, int nFinishNum, bool bIsOpen)
        {
            // FindIndex returns the first item with this copyID. An unknown copyID, or a match
            // past position 2, is ignored, so only the first three list entries are updated.
            int Index = this.vipItemList.FindIndex(x => x.copyID == CopyID);
            if (Index < 0 || Index > 2) return;
            VIPFuBenItemLogic fuben = this.vipItemList[Index];
            fuben.MySpeedTime = nClientSec;
            fuben.TopName = strName;
            fuben.TopTime = nBestTimer;
            fuben.EnterNum = nEnterNum;
            fuben.FinishNum = nFinishNum;
            fuben.bIsOpen = bIsOpen;
            // InitData applies all fields set above and attaches the selection handler, so an
            // item's own click does nothing until its info reply has arrived.
            fuben.InitData(SeleteFuBenItem);
        }

        //进入副本的回调函数
        public void NotifyEnterCopyMapCmdResult(int roleID, int retCode)
        {
            if (SelectedListItem!=null)
            {
                SelectedListItem.NotifyEnterCopyMapCmdResult(roleID, retCode);
            }

        }

        //扫荡副本的回调函数
        public void NotifySaoDangFuBenCmdResult(int roleID, int retCode)
        {
            if (SelectedListItem != null)
            {
                SelectedListItem.NotifySaoDangFuBenCmdResult(roleID, retCode);
            }

        }

        //切换副本的回调函数。。。用于控制只有一个item展开
        public void SeleteFuBenItem( VIPFuBenItemLogic item)
        {
            // Another item was selected: collapse it, then select and expand the new one.
            if (SelectedListItem != null && SelectedListItem != item)
            {
                SelectedListItem.ShowInfoMsg(false);
                this.SelectedListItem = item;
                SelectedListItem.ShowInfoMsg(true);
            }
            else if (SelectedListItem == null)
            {
                // First selection: expand it.
                SelectedListItem = item;
                SelectedListItem.ShowInfoMsg(true);
            }
            else
            {
                // Same item clicked again: toggle its panel; ShowInfoMsg ignores a call that
                // matches the current state.
                SelectedListItem.ShowInfoMsg(!SelectedListItem.currState);
            }
            int Index = SelectedListItem.index;
            // The offset follows the state left by the toggle. A collapsed panel returns to x =
            // -382. An expanded one uses its index: 1 gives -382, 2 gives -638, and 3 gives -760.
            // Any other index leaves the spring untouched.
            if (!SelectedListItem.currState)
            {
                Vector3 target = new Vector3(-382, 0, 0);
                sp.target = target;
                sp.enabled = true;
            }
            else
            {
                //被选中的！将会_table_UITable.SpringPosition到当前位置2,3 从右边数起第2 个
                if (Index == 1)
                {
                    Vector3 target = new Vector3(-382, 0, 0);
                    sp.target = target;
                    sp.enabled = true;
                }
                else if (Index == 2)
                {
                    Vector3 target = new Vector3(-638, 0, 0);
                    sp.target = target;
                    sp.enabled = true;
                }
                else if (Index == 3)
                {
                    Vector3 target = new Vector3(-760, 0, 0);
                    sp.target = target;
                    sp.enabled = true;
                }

            }
            // The table lays its rows out again after the toggle.
            m_table.Reposition();
        }
    }
}
