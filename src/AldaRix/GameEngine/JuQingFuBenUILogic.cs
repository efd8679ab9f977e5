/*
 * Drives a window that lists the story copy tabs read from Config/FuBenTab.Xml and shows up to two
 * copy slots for the chosen tab: PuTong, taken from the tab's first FuBenVO, and LianYu, taken
 * from its second. InitializeComponent binds widgets and click handlers, then calls InitPartData,
 * which builds one list item per tab, selects the first tab if it is open, and sends queries.
 * ShowJuQingCopyInfo fills the two slots from config and queries the server for each copy.
 * GetCopyServerInfo merges the per-copy server values into the matching slot, sets rating sprites
 * and button states, and picks a slot through InitCopyInfo, which sets CurrCopy and the right-hand
 * panel. SaoDang and EnterGame act on CurrCopy. Sweep results come back through the registered
 * socket observer and trigger a re-query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;
using AldaRix.Common;
using AldaRix.GameFramework.Logic;

namespace AldaRix.GameEngine
{
    /// <summary>
    /// Per-copy state for one slot. The config fields (name, mapCode, rewardStr, copyID, limits,
    /// SaoDangYaoQiu) are set in ShowJuQingCopyInfo, and the isOpen, speed and today-count fields
    /// are set in GetCopyServerInfo.
    /// </summary>
    public class JuQingFuBenInfo
    {
        public string CopyName  = string.Empty;
        public bool isOpen = false;
        public int mapCode = 0;
        public string ZuiKuaiName = string.Empty;
        public int ZuiKuaiSpeed = 0;
        public string MySpeed = string.Empty;
        /// <summary>
        /// InitCopyInfo treats both 0 and -1 as "no time". This value is compared against
        /// SaoDangYaoQiu * 60 to decide whether sweeping is allowed.
        /// </summary>
        public int MySpeedValue = 0;
        /// <summary>
        /// Goods IDs separated by '|'. Each piece goes through int.Parse, so an empty string gives
        /// one empty piece and int.Parse throws FormatException.
        /// </summary>
        public string rewardStr = string.Empty;
        public int PuTongCount = 0;
        public int LianYuCount = 0;
        /// <summary>
        /// Comes from Global.GetFuBenMapMinSaoDangTime and is always multiplied by 60 before it is
        /// compared or shown; for example, 3 becomes 180.
        /// </summary>
        public int SaoDangYaoQiu = 0;
        public int copyID = 0;
        /// <summary>
        /// A value of -1 turns off the matching check in GetCopyServerInfo.
        /// </summary>
        public int maxEnterCount = 0;           //进入最大限制
        public int maxfinishCount = 0;	        //通关最大限制
        /// <summary>
        /// Derived in GetCopyServerInfo. The finish check runs after the enter check and overwrites
        /// it, so when both limits are set, the finish count decides. When both limits are -1 the
        /// value keeps its default of false.
        /// </summary>
        public bool CanEnter = false;
        public int tadoyEnterNum = 0;
        /// <summary>
        /// A value above 0 disables both the sweep and enter buttons in InitCopyInfo, and it steers
        /// slot selection in GetCopyServerInfo.
        /// </summary>
        public int tadoyFinishNum = 0;
    }

    /// <summary>
    /// 剧情副本UI控制
    /// </summary>
    public class JuQingFuBenUILogic : SelroRel
    {
        /// <summary>
        /// Object names inside the loaded UI prefab; InitializeComponent resolves each one into the
        /// field of the same suffix below.
        /// </summary>
        private const string PuTongButton = "PuTongButton";
        private const string JingYingButton = "JingYingButton";
        private const string SaoDangBtn = "SaoDangBtn";
        private const string EnterCopyBtn = "EnterCopyBtn";
        private const string MySpeedHaoShiValueLabel = "MySpeedHaoShiValueLabel";
        private const string MySpeedValueLabel = "MySpeedValueLabel";
        private const string ZuiKuaiHaoShiValueLabel = "ZuiKuaiHaoShiValueLabel";
        private const string ZuiKuaiPassValueLabel = "ZuiKuaiPassValueLabel";
        private const string YaoQiuValueLabel = "YaoQiuValueLabel";
        private const string Toggle = "Toggle";
        private const string FuBenItem = "FuBenItem";
        private const string Grid = "Grid";
        private const string RewardTable = "RewardTable";
        private const string ScrollView = "ScrollView";
        private const string PuTongXuanZhong = "PuTongXuanZhong";
        private const string PuTongPingFen = "PuTongPingFen";
        private const string JingYingPingFen = "JingYingPingFen";
        private const string JingYingXuanZhong = "JingYingXuanZhong";
        private const string CopyTexture = "CopyTexture";

        /// <summary>
        /// Null until InitializeComponent runs with bSuccess true; every handler below assumes
        /// these fields are bound.
        /// </summary>
        private TMButton m_PuTongButton;
        private TMButton m_JingYingButton;
        private TMButton m_SaoDangBtn;
        private TMButton m_EnterCopyBtn;
        private UILabel m_MySpeedHaoShiValueLabel;
        private UILabel m_MySpeedValueLabel;
        private UILabel m_ZuiKuaiHaoShiValueLabel;
        private UILabel m_ZuiKuaiPassValueLabel;
        private UILabel m_YaoQiuValueLabel;
        private UIToggle m_Toggle;
        private GameObject m_FuBenItem;
        private UITable m_Grid;
        private UITable m_RewardTable;
        private UIScrollView m_ScrollView;
        private UISprite m_PuTongXuanZhong;
        private UISprite m_PuTongPingFen;
        private UISprite m_JingYingPingFen;
        private UISprite m_JingYingXuanZhong;

        private ShowNetImage m_CopyTexture;

        /// <summary>
        /// The list item last clicked or auto-selected. SetOtherCopyState compares items against it
        /// by reference.
        /// </summary>
        private JuQingFuBenItemUI CurrItem;
        /// <summary>
        /// Set only by InitCopyInfo. SaoDang and EnterGame dereference it without a check, while
        /// NotifySaoDangFuBenCmdResult does check it.
        /// </summary>
        private JuQingFuBenInfo CurrCopy;

        /// <summary>
        /// Both slots are replaced with new objects each time ShowJuQingCopyInfo sees enough
        /// FuBenVO entries for that index.
        /// </summary>
        private JuQingFuBenInfo PuTongCopyInfo;
        private JuQingFuBenInfo LianYuCopyInfo;

        /// <summary>
        /// Icon pool: icons are hidden rather than destroyed and are handed out again by
        /// GoodIconPool.
        /// </summary>
        private List<GoodIcon> goodsIconList = new List<GoodIcon>();

        /// <summary>
        /// One entry per FuBenType 0 row of the tab XML, kept in file order; index 0 is the tab
        /// selected at start.
        /// </summary>
        public List<JuQingFuBenItemUI> itemList = new List<JuQingFuBenItemUI>();

        /// <summary>
        /// 注册网络通信处理函数: a sweep's result (roleID:result) reaches the window while it is open.
        /// </summary>
        protected override void RegisterSocketEvent()
        {
            base.RegisterSocketEvent();
            RegisterObserver((int)TCPGameServerCmds.CMD_SPR_SAODANGFUBEN, e => NotifySaoDangFuBenCmdResult(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1])));
        }

        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_JuQingFuBenLogic;
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
        }

        public override void Open()
        {
            // If the window is already open it goes through Close first, so base.Open and the UI
            // load always start from a closed window.
            m_bIsFullScreenUI = false;
            if (isOpen())
                Close();
            base.Open();
            // The UI is loaded by path before OpenForm. InitializeComponent receives the load
            // outcome and closes the window on failure.
            LoadUIByPath(UIConst.UI_JuQingFUBENTaskUI_PATH);
            OpenForm();
        }

        public override void Close()
        {
            base.Close();
        }

        /// <summary>
        /// The PuTong and JingYing buttons swap CurrCopy between the two slots, move the highlight
        /// sprite, and clear the copy texture URL. InitPartData runs last because it needs m_Grid,
        /// m_FuBenItem and the buttons to be bound already.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }
            m_PuTongButton = GetTMButton(PuTongButton);
            m_JingYingButton = GetTMButton(JingYingButton);
            m_SaoDangBtn = GetTMButton(SaoDangBtn);
            m_EnterCopyBtn = GetTMButton(EnterCopyBtn);
            m_MySpeedHaoShiValueLabel = GetLabel(MySpeedHaoShiValueLabel);
            m_MySpeedValueLabel = GetLabel(MySpeedValueLabel);
            m_ZuiKuaiHaoShiValueLabel = GetLabel(ZuiKuaiHaoShiValueLabel);
            m_ZuiKuaiPassValueLabel = GetLabel(ZuiKuaiPassValueLabel);
            m_YaoQiuValueLabel = GetLabel(YaoQiuValueLabel);
            m_Toggle = GetToggle(Toggle);
            m_FuBenItem = GetGameObject(JuQingFuBenUILogic.FuBenItem);
            m_Grid = GetTable(Grid);
            m_RewardTable = GetTable(RewardTable);
            m_ScrollView = GetUIScrollView(ScrollView);
            m_PuTongXuanZhong = GetSprite(PuTongXuanZhong);
            m_PuTongPingFen = GetSprite(PuTongPingFen);
            m_JingYingPingFen = GetSprite(JingYingPingFen);
            m_JingYingXuanZhong = GetSprite(JingYingXuanZhong);

            m_CopyTexture = GetNetImage(CopyTexture);

            m_PuTongButton.MouseLeftButtonUp = ((GameObject s) => {
                InitCopyInfo(PuTongCopyInfo);
                m_PuTongXuanZhong.gameObject.SetActive(true);
                m_JingYingXuanZhong.gameObject.SetActive(false);
                m_CopyTexture.URL = string.Empty;
            });

            m_JingYingButton.MouseLeftButtonUp = ((GameObject s) => {
                InitCopyInfo(LianYuCopyInfo);
                m_PuTongXuanZhong.gameObject.SetActive(false);
                m_JingYingXuanZhong.gameObject.SetActive(true);
                m_CopyTexture.URL = string.Empty;
            });

            m_SaoDangBtn.MouseLeftButtonUp = ((GameObject s) =>
            {
                SaoDang();
            });

            m_EnterCopyBtn.MouseLeftButtonUp = ((GameObject s) =>
            {
                EnterGame();
            });
            InitPartData();
        }


        public void SaoDang()
        {
            // Sends the current copy's mapCode and copyID, 1 when the toggle is on or 0 when it is
            // off, and a fixed 1. The reply arrives via CMD_SPR_SAODANGFUBEN.
            GameInstance.Game.SpriteSaoDangFuBen(CurrCopy.mapCode, CurrCopy.copyID, m_Toggle.value == true ? 1 : 0, 1);
        }

        public void EnterGame()
        {
            // Enters the copy held in CurrCopy; this throws if no slot has been chosen yet.
            GameInstance.Game.SpriteEnterFuBen(CurrCopy.copyID, true);
        }

        protected override void OnUILoadFinish(bool bSuccess)
        {
            if (bSuccess)
            {
                if (aUIPanel != null)
                {

                }
            }
        }

        /// <summary>
        /// Turns off the chosen state on every item except CurrItem and leaves CurrItem itself
        /// untouched. When CurrItem is null, no item changes.
        /// </summary>
        public void SetOtherCopyState()
        {
            int nLoopCnt = itemList.Count;
            for (int i = 0; i < nLoopCnt; ++i)
            {
                JuQingFuBenItemUI temp = itemList[i];
                if (CurrItem != null && temp != CurrItem)
                {
                    temp.SetChooseState(false);
                }
                else
                {
                    continue;
                }
            }
        }

        //取得点击内容
        public void ClickItemBack(JuQingFuBenItemUI item)
        {
            // CurrItem must be set before SetOtherCopyState runs, since that method keeps
            // whichever item matches it.
            CurrItem = item;
            SetOtherCopyState();
            ShowJuQingCopyInfo(item);
        }

        //右侧副本显示信息（根据TabID获取FuBenVO）
        public void ShowJuQingCopyInfo(JuQingFuBenItemUI item)
        {
            // Tab entries are read in list order: index 0 fills PuTongCopyInfo and index 1 fills
            // LianYuCopyInfo. Entries beyond those two are only queried.
            ListView<FuBenVO> tmpList = FuBenVO.GetFuBenVOLstByTabID(item.TabID);
            for (int i = 0; i < tmpList.Count; i++) //这里默认最大上限为2种普通剧情副本类型
            {
                if (i == 0)
                {
                    PuTongCopyInfo = new JuQingFuBenInfo();
                    PuTongCopyInfo.CopyName = item.copyName;
                    PuTongCopyInfo.mapCode = tmpList[i].MapCode;
                    PuTongCopyInfo.rewardStr = tmpList[i].RewardGoods;
                    PuTongCopyInfo.copyID = tmpList[i].ID;
                    PuTongCopyInfo.maxEnterCount = tmpList[i].EnterNumber;
                    PuTongCopyInfo.maxfinishCount = tmpList[i].FinishNumber;
                    // Stored here for the sweep check, while InitCopyInfo reads the same value
                    // again from mapCode for its label.
                    PuTongCopyInfo.SaoDangYaoQiu = Global.GetFuBenMapMinSaoDangTime(tmpList[i].MapCode);
                }
                else if (i == 1)
                {
                    LianYuCopyInfo = new JuQingFuBenInfo();
                    LianYuCopyInfo.CopyName = item.copyName;
                    LianYuCopyInfo.mapCode = tmpList[i].MapCode;
                    LianYuCopyInfo.rewardStr = tmpList[i].RewardGoods;
                    LianYuCopyInfo.copyID = tmpList[i].ID;
                    LianYuCopyInfo.maxEnterCount = tmpList[i].EnterNumber;
                    LianYuCopyInfo.maxfinishCount = tmpList[i].FinishNumber;
                    LianYuCopyInfo.SaoDangYaoQiu = Global.GetFuBenMapMinSaoDangTime(tmpList[i].MapCode);
                }
                // One server query per FuBenVO of the tab. The replies are merged by copyID in
                // GetCopyServerInfo, so the panel updates once per reply.
                GameInstance.Game.SpriteQureyFuBenInfo(tmpList[i].MapCode, tmpList[i].ID);
            }
        }

        //评分
        public string GetPingFen(int tmptime, int copyId)
        {
            // Returns the PingFenName of the first rating row in enumeration order whose CopyID
            // matches and whose inclusive MinTime..MaxTime range holds tmptime. For example, with
            // rows 0..60 and 61..120, a tmptime of 61 falls in the second row. A time of 0 or
            // less, or no matching row, gives an empty string.
            string retStr = string.Empty;
            if (tmptime <= 0)
            {
                retStr = string.Empty;
                return retStr;
            }
            DictionaryView<int, FuBenPingFenVO>.Enumerator pingFenEnumerator = ConfigVO<FuBenPingFenVO>.Instance.GetData().GetEnumerator();
            while (pingFenEnumerator.MoveNext())
            {
                if (copyId == pingFenEnumerator.Current.Value.CopyID)
                {
                    int nLow = (pingFenEnumerator.Current.Value as FuBenPingFenVO).MinTime;
                    int nUp  = (pingFenEnumerator.Current.Value as FuBenPingFenVO).MaxTime;
                    if (tmptime >= nLow && tmptime <= nUp)
                    {
                        return pingFenEnumerator.Current.Value.PingFenName;
                    }
                }
            }
            return retStr;
        }

        //副本状态处理
        public void GetCopyServerInfo(int CopyID, int nClientSec, int nEnterNum, string strName, int nBestTimer, int nFinishNum, bool bIsOpen)
        {
            // PuTong is matched first. A CopyID that matches neither slot skips both blocks and
            // only runs the slot choice at the end.
            if (PuTongCopyInfo != null && PuTongCopyInfo.copyID == CopyID)
            {
                PuTongCopyInfo.isOpen = bIsOpen;
                PuTongCopyInfo.MySpeedValue = nClientSec;
                PuTongCopyInfo.ZuiKuaiName = strName;
                PuTongCopyInfo.ZuiKuaiSpeed = nBestTimer;
                PuTongCopyInfo.tadoyEnterNum = nEnterNum;
                PuTongCopyInfo.tadoyFinishNum = nFinishNum;

                //评分
                string PingFenItem = GetPingFen(nClientSec, CopyID);
                // The rating name doubles as the sprite name. An empty name hides the badge, and
                // any name other than SSS, SS or S leaves the badge as it was.
                if (PingFenItem.Equals(string.Empty))
                {
                    m_PuTongPingFen.gameObject.SetActive(false);
                }
                else if (PingFenItem.Equals("SSS"))
                {
                    m_PuTongPingFen.gameObject.SetActive(true);
                    m_PuTongPingFen.spriteName = "SSS";
                    m_PuTongPingFen.MakePixelPerfect();
                }
                else if (PingFenItem.Equals("SS"))
                {
                    m_PuTongPingFen.gameObject.SetActive(true);
                    m_PuTongPingFen.spriteName = "SS";
                    m_PuTongPingFen.MakePixelPerfect();
                }
                else if (PingFenItem.Equals("S"))
                {
                    m_PuTongPingFen.gameObject.SetActive(true);
                    m_PuTongPingFen.spriteName = "S";
                    m_PuTongPingFen.MakePixelPerfect();
                }

                if (bIsOpen)
                {
                    m_PuTongButton.isEnabled = true;
                }
                else
                {
                    m_PuTongButton.isEnabled = false;
                }
                // Example: with maxEnterCount 3, maxfinishCount 1, nEnterNum 1 and nFinishNum 1,
                // the enter check sets true and the finish check then sets false, so CanEnter ends
                // up false.
                if(PuTongCopyInfo.maxEnterCount != -1)
                {
                    if (nEnterNum >= PuTongCopyInfo.maxEnterCount)
                    {
                        PuTongCopyInfo.CanEnter = false;
                    }
                    else
                    {
                        PuTongCopyInfo.CanEnter = true;
                    }
                }
                if (PuTongCopyInfo.maxfinishCount != -1)
                {
                    if (nFinishNum >= PuTongCopyInfo.maxfinishCount)
                    {
                        PuTongCopyInfo.CanEnter = false;
                    }
                    else
                    {
                        PuTongCopyInfo.CanEnter = true;
                    }
                }
                // The label shows the finish count over maxEnterCount. Its color depends on
                // whether CanEnter came out true or false.
                m_PuTongButton.GetComponentInChildren<UILabel>().text = nFinishNum.ToString() + "/" + PuTongCopyInfo.maxEnterCount.ToString();             
                if (PuTongCopyInfo.CanEnter)
                {
                    m_PuTongButton.GetComponentInChildren<UILabel>().color = TMUITool.HexToColorEx(0x677880);
                }
                else
                {
                    m_PuTongButton.GetComponentInChildren<UILabel>().color = TMUITool.HexToColorEx(0x9e2d1e);
                }
            }
            else if (LianYuCopyInfo != null && LianYuCopyInfo.copyID == CopyID)
            {
                LianYuCopyInfo.isOpen = bIsOpen;
                LianYuCopyInfo.MySpeedValue = nClientSec;
                LianYuCopyInfo.ZuiKuaiName = strName;
                LianYuCopyInfo.ZuiKuaiSpeed = nBestTimer;
                LianYuCopyInfo.tadoyEnterNum = nEnterNum;
                LianYuCopyInfo.tadoyFinishNum = nFinishNum;

                //练狱评分
                string PingFenItem = GetPingFen(nClientSec, CopyID);
                if (PingFenItem.Equals(string.Empty))
                {
                    m_JingYingPingFen.gameObject.SetActive(false);
                }
                else if (PingFenItem.Equals("SSS"))
                {
                    m_JingYingPingFen.gameObject.SetActive(true);
                    m_JingYingPingFen.spriteName = "SSS";
                    m_JingYingPingFen.MakePixelPerfect();
                }
                else if (PingFenItem.Equals("SS"))
                {
                    m_JingYingPingFen.gameObject.SetActive(true);
                    m_JingYingPingFen.spriteName = "SS";
                    m_JingYingPingFen.MakePixelPerfect();
                }
                else if (PingFenItem.Equals("S"))
                {
                    m_JingYingPingFen.gameObject.SetActive(true);
                    m_JingYingPingFen.spriteName = "S";
                    m_JingYingPingFen.MakePixelPerfect();
                }

                // When open, all four button state sprites get the same name so the button looks
                // the same in every state. When closed, the _ZhiHui set is used and the count
                // label is cleared.
                if (bIsOpen)
                {
                    m_JingYingButton.isEnabled = true;
                    m_JingYingButton.target.spriteName = "JingYingMoShi";
                    m_JingYingButton.normalSprite = "JingYingMoShi";
                    m_JingYingButton.hoverSprite = "JingYingMoShi";
                    m_JingYingButton.pressedSprite = "JingYingMoShi";
                    m_JingYingButton.disabledSprite = "JingYingMoShi";

                    m_JingYingButton.GetComponentInChildren<UILabel>().text = nFinishNum.ToString() + "/" + LianYuCopyInfo.maxEnterCount.ToString();
                    if (LianYuCopyInfo.CanEnter)
                    {
                        m_JingYingButton.GetComponentInChildren<UILabel>().color = TMUITool.HexToColorEx(0x677880);
                    }
                    else
                    {
                        m_JingYingButton.GetComponentInChildren<UILabel>().color = TMUITool.HexToColorEx(0x9e2d1e);
                    }
                }
                else
                {
                    m_JingYingButton.isEnabled = false;
                    m_JingYingButton.target.spriteName = "JingYingMoShi_ZhiHui";
                    m_JingYingButton.normalSprite = "JingYingMoShi_ZhiHui";
                    m_JingYingButton.hoverSprite = "JingYingMoShi_ZhiHui";
                    m_JingYingButton.pressedSprite = "JingYingMoShi_ZhiHui";
                    m_JingYingButton.disabledSprite = "JingYingMoShi_ZhiHui";
                    m_JingYingButton.Label.text = string.Empty;
                }
                if (LianYuCopyInfo.maxEnterCount != -1)
                {
                    if (nEnterNum >= LianYuCopyInfo.maxEnterCount)
                    {
                        LianYuCopyInfo.CanEnter = false;
                    }
                    else
                    {
                        LianYuCopyInfo.CanEnter = true;
                    }
                }
                if (LianYuCopyInfo.maxfinishCount != -1)
                {
                    if (nFinishNum >= LianYuCopyInfo.maxfinishCount)
                    {
                        LianYuCopyInfo.CanEnter = false;
                    }
                    else
                    {
                        LianYuCopyInfo.CanEnter = true;
                    }
                }                
            }
            // Runs after every reply. It prefers PuTong if it was not finished today, then LianYu
            // if it is open and not finished, and otherwise falls back to PuTong. For example,
            // PuTong finished once while LianYu is open and unfinished selects LianYu, so the
            // shown slot can change when the second reply arrives.
            if (PuTongCopyInfo != null && PuTongCopyInfo.tadoyFinishNum <= 0)
            {
                InitCopyInfo(PuTongCopyInfo);
                m_PuTongXuanZhong.gameObject.SetActive(true);
                m_JingYingXuanZhong.gameObject.SetActive(false);
                m_CopyTexture.URL = string.Empty;
            }
            else if (LianYuCopyInfo != null && LianYuCopyInfo.isOpen && LianYuCopyInfo.tadoyFinishNum <= 0)
            {
                InitCopyInfo(LianYuCopyInfo);
                m_PuTongXuanZhong.gameObject.SetActive(false);
                m_JingYingXuanZhong.gameObject.SetActive(true);
                m_CopyTexture.URL = string.Empty;
            }
            else
            {
                InitCopyInfo(PuTongCopyInfo);
                m_PuTongXuanZhong.gameObject.SetActive(true);
                m_JingYingXuanZhong.gameObject.SetActive(false);
                m_CopyTexture.URL = string.Empty;
            }
        }

        /// <summary>
        /// Null data is ignored, which is the case while PuTongCopyInfo has not been built yet.
        /// Otherwise the slot becomes CurrCopy and every right-hand label is rewritten.
        /// </summary>
        public void InitCopyInfo(JuQingFuBenInfo data)
        {
            if (data != null)  
            {
                CurrCopy = data;
                // The requirement label shows the minimum sweep time multiplied by 60, the same
                // scale used by the sweep check below.
                m_YaoQiuValueLabel.text = string.Format(TMUITool.GetStringByLocalization("STR_VIPFUBEN_WANCHENGTONGGUAN"),
                                                        (Global.GetFuBenMapMinSaoDangTime(data.mapCode) * 60));

                //最快通关玩家
                if (data.ZuiKuaiName.Equals(string.Empty))
                {
                    m_ZuiKuaiPassValueLabel.text = TMUITool.GetStringByLocalization("STR_Common_None");
                }
                else
                {
                    m_ZuiKuaiPassValueLabel.text = data.ZuiKuaiName;
                }

                //最快通关时间
                if (data.ZuiKuaiSpeed == 0 || data.ZuiKuaiSpeed == -1)
                {
                    m_ZuiKuaiHaoShiValueLabel.text = TMUITool.GetStringByLocalization("STR_Common_None");
                }
                else
                {
                    m_ZuiKuaiHaoShiValueLabel.text = string.Format(TMUITool.GetStringByLocalization("STR_VIPFUBEN_TIME"), data.ZuiKuaiSpeed);
                }

                //我的通关玩家
                if (data.MySpeed.Equals(string.Empty))
                {
                    m_MySpeedValueLabel.text = TMUITool.GetStringByLocalization("STR_Common_None");
                }
                else
                {
                    m_MySpeedValueLabel.text = data.MySpeed;
                }
                //我的通关时间
                if (data.MySpeedValue == 0 || data.MySpeedValue == -1)
                {
                    m_MySpeedHaoShiValueLabel.text = TMUITool.GetStringByLocalization("STR_Common_None");
                }
                else
                {
                    m_MySpeedHaoShiValueLabel.text = string.Format(TMUITool.GetStringByLocalization("STR_VIPFUBEN_TIME"), data.MySpeedValue);
                }

                //进入剧情副本奖励物品
                string[] Cfgs = (data as JuQingFuBenInfo).rewardStr.Split(new char[] { '|' });

                // All pooled icons are hidden first, so switching slots reuses them instead of
                // stacking new icons.
                foreach (GoodIcon item in goodsIconList)
                {
                    item.gameObject.SetActive(false);
                }
                for (int i = 0; i < Cfgs.Length; i++)
                {
                    // Every reward is shown with count 1 and bind true, whatever the config holds.
                    AddGoodsObj(int.Parse(Cfgs[i]), 1, true);
                }

                // Sweeping is allowed only when the player has their own time, that time is within
                // SaoDangYaoQiu * 60, and the copy is not finished today. For example, with
                // SaoDangYaoQiu 2 (120), a time of 95 enables the button and 130 disables it.
                if (data.MySpeedValue == -1 || data.MySpeedValue == 0 || data.SaoDangYaoQiu * 60 < data.MySpeedValue || data.tadoyFinishNum > 0)
                {
                    m_SaoDangBtn.isEnabled = false;
                }
                else
                {
                    m_SaoDangBtn.isEnabled = true;
                }
                // The enter button depends only on isOpen and today's finish count; CanEnter is
                // not read here.
                if (!data.isOpen || data.tadoyFinishNum > 0)
                {
                    m_EnterCopyBtn.isEnabled = false;
                }
                else
                {
                    m_EnterCopyBtn.isEnabled = true;
                }
            }
        }

        /// <summary>
        /// Reactivates and returns the first hidden pooled icon. When none is hidden it creates one
        /// with U3DUtils.NEW and adds it, so the pool grows to the largest reward count shown so
        /// far.
        /// </summary>
        private GoodIcon GoodIconPool()
        {
            GoodIcon tmp = null;
            int nLoopCnt = goodsIconList.Count;
            for (int i = 0; i < nLoopCnt; ++i)
            {

                GoodIcon icon = goodsIconList[i];
                if (!icon.gameObject.activeSelf)
                {
                    icon.gameObject.SetActive(true);
                    return icon;
                }
            }
            tmp = U3DUtils.NEW<GoodIcon>(GoodIcon.Path, false);
            goodsIconList.Add(tmp);
            return tmp;
        }

        public void AddGoodsObj(int goodId, int num, bool bind)
        {
            GoodIcon itemicon = GoodIconPool();
            // Each icon is reparented under the reward table, and the table is repositioned after
            // every add so the layout follows the active icons.
            itemicon.SetIconParent(m_RewardTable.transform);
            GoodsData gd = new GoodsData();
            gd.GoodsID = goodId;
            itemicon.goodsData = gd;
            // Assigning the handler replaces the one left by the icon's earlier use, so a click
            // shows the tip for the current gd.
            itemicon.OnMouseButtonUp = ((GameObject s) => {
                TMTools.ShowTip(itemicon, TipTypes.GoodsText, GoodsOwnerTypes.OtherRole, gd, true, null, true, true);
            });
            m_RewardTable.Reposition();
        }

        public void InitPartData()
        {
            XmlNodeData xd = XmlDataManager.GetXmlData("Config/FuBenTab.Xml");
            // Without the tab XML the method returns before any item is built or any query is
            // sent.
            if (xd == null)
            {
                return;
            }
            // Maps a TabID to an int array whose element [1] is compared with the completed main
            // task ID. Every matched array needs at least two elements.
            Dictionary<int, int[]> tempDict = ConfigSystemParam.GetSystemParamIntDict1ByName("FuBenNeed", '|', ',');
            List<XmlNodeData> xnds = xd.NodeList;
            foreach (XmlNodeData xnd in xnds)
            {
                int nTabID = xnd.GetInt("TabID");
                int FuBenType = xnd.GetInt("FuBenType");
                // Only rows with FuBenType 0 become list items.
                if (FuBenType != 0)
                {
                    continue;
                }
                // Clones the m_FuBenItem template under the grid and activates the clone.
                JuQingFuBenItemUI item = NGUITools.AddChild(m_Grid.gameObject, m_FuBenItem).GetComponent<JuQingFuBenItemUI>();
                item.gameObject.SetActive(true);
                item.TabID = nTabID;
                item.copyName = xnd.GetStr("Name");
                itemList.Add(item);
                if (tempDict != null)
                {
                    int[] tempateKeyValue;
                    int nCopyID = -1;
                    // Tabs with no entry keep nCopyID at -1, so the task check never locks them.
                    // For example, an entry holding 1200 at [1] locks the tab while
                    // CompletedMainTaskID is 1100.
                    if (tempDict.TryGetValue(nTabID, out tempateKeyValue))
                    {
                        nCopyID = Convert.ToInt32(tempateKeyValue[1]);
                    }
                    long nTaskID = Global.Data.roleData.CompletedMainTaskID;
                    if (nTaskID < nCopyID)
                    {
                        item.IsOpen = false;
                    }
                }
                ListView<FuBenVO> list = FuBenVO.GetFuBenVOLstByTabID(nTabID);

                // The level requirements are read from the tab's first FuBenVO, so each tab needs
                // at least one FuBenVO; an empty list throws here.
                item.MinZhuanShengLevel = list[0].MinZhuanSheng;
                item.MinLevel = list[0].MinLevel;

                item.InitItemData(new ClickJuQingItem(ClickItemBack));
                item.ShowCopyLevel();
            }
            if (itemList.Count > 0)
            {
                // Only the first tab is auto-selected. If it is locked, every action control is
                // disabled and no slot is filled.
                if (itemList[0].IsOpen)
                {
                    CurrItem = itemList[0];
                    CurrItem.SetChooseState(true);
                    ShowJuQingCopyInfo(itemList[0]);
                }
                else
                {
                    m_PuTongButton.isEnabled = false;
                    m_JingYingButton.isEnabled = false;
                    m_SaoDangBtn.isEnabled = false;
                    m_EnterCopyBtn.isEnabled = false;
                    m_Toggle.enabled = false;
                }
            }
            m_Grid.Reposition();
            // The parameterless query is separate from the per-copy SpriteQureyFuBenInfo calls
            // sent by ShowJuQingCopyInfo.
            GameInstance.Game.SpriteQueryFubenInfo();
        }

        //显示副本完成标签
        public void SetJuQingItemState(List<FuBenData> datas)
        {
            // The PassCopy mark of each item follows SetState for that item's tab, using the same
            // datas list.
            int nLoopCnt = itemList.Count;
            for (int i = 0; i < nLoopCnt; ++i)
            {
                JuQingFuBenItemUI tempItem = itemList[i];
                if (SetState(tempItem.TabID, datas))
                {
                    tempItem.PassCopy.gameObject.SetActive(true);
                }
                else
                {
                    tempItem.PassCopy.gameObject.SetActive(false);
                }
            }
        }

        //判断副本是否已完成
        public bool SetState(int tabId, List<FuBenData> datas)
        {
            // Returns false at once when a matched record is from another day or is below its
            // limit. Otherwise the last FuBenVO decides: it must be matched and at its limit. The
            // enter limit is checked before the finish limit, and a row with both limits at -1
            // keeps the previous value. Null or empty datas gives false.
            bool bret = false;
            if (datas == null)
            {
                return bret;
            }
            ListView<FuBenVO> list = FuBenVO.GetFuBenVOLstByTabID(tabId);   
            for (int i = 0; i < list.Count; i++)
            {
                FuBenVO fbvo = list[i];
                int nEnterNum = fbvo.EnterNumber;
                int nFinishNum = fbvo.FinishNumber;
                int nTimesID = fbvo.ID;
                int nFlag = 0;
                for (int j = 0; j < datas.Count; j++)
                {
                    FuBenData data = datas[j];
                    if (data.TimesID == nTimesID)
                    {
                        // The record's DayID must equal today's offset day computed from the
                        // corrected time; older records count as not done.
                        if (data.DayID != Global.GetOffsetDay(Global.GetCorrectDateTime()))
                        {
                            bret = false;
                        }
                        else
                        {
                            if (nEnterNum != -1)
                            {
                                if (data.EnterNum >= nEnterNum)
                                {
                                    bret = true;
                                }
                                else
                                {
                                    bret = false;
                                }
                            }
                            else if (nFinishNum != -1)
                            {
                                if (data.FinishNum >= nFinishNum)
                                {
                                    bret = true;
                                }
                                else
                                {
                                    bret = false;
                                }
                            }
                        }
                        if (!bret) //如果为假 直接跳出循环
                        {
                            return bret;
                        }
                        break;
                    }
                    // nFlag counts the records passed without a match, so reaching datas.Count
                    // means this FuBenVO has no record at all.
                    nFlag++;
                }
                if (nFlag == datas.Count)//都没有找到这表示从来没有进入这个副本
                {
                    bret = false;
                }
            }
            return bret;
        }

        public void NotifySaoDangFuBenCmdResult(int roleID, int retCode)
        {
            string strCopyName = string.Empty;
            // When a slot is chosen, both the general query and the per-copy query are sent again,
            // so counts and buttons refresh after every sweep reply. The copy name used in the
            // messages comes from that slot.
            if (CurrCopy != null)
            {
                strCopyName = CurrCopy.CopyName;
                GameInstance.Game.SpriteQueryFubenInfo();
                GameInstance.Game.SpriteQureyFuBenInfo(CurrCopy.mapCode, CurrCopy.copyID);
            }
            // Only negative codes produce a message. Each known code selects its own localized
            // key, and any other negative code falls through to the generic error text formatted
            // with the code.
            if (retCode < 0)
            {

                if (retCode == -1)
                {
                    GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, string.Format(TMUITool.GetStringByLocalization("STR_SAODANG_TIME_YAOQIU"), strCopyName), 0, -1, -1, 0, 10000);
                }
                else if (retCode == -2)
                {
                    GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, string.Format(TMUITool.GetStringByLocalization("STR_ENTER_COPY_COUNT_SAODANG"), strCopyName), 0, -1, -1, 0, 10000);
                }
                else if (retCode == -4)
                {
                    // This message is formatted with the VIPSaoDang system parameter instead of
                    // the copy name.
                    GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, string.Format(TMUITool.GetStringByLocalization("STR_VIPFUBEN_NEED_VIPLEVEL"), ConfigSystemParam.GetSystemParamByName("VIPSaoDang", true)), 0, -1, -1, 0, 10000);   //需要VIP等级
                }
                else if (retCode == -1111)
                {
                    GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, TMUITool.GetStringByLocalization("STR_WAITY_ENTER_COPY"), 0, -1, -1, 0, 10000);   //正在进入场景
                }
                else
                {
                    GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, string.Format(TMUITool.GetStringByLocalization("STR_ENTER_COPY_ERROR"), retCode), 0, -1, -1, 0, 10000);
                }
            }
        }
    }
}
