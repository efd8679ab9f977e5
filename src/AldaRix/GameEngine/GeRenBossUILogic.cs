/*
 * Runs the personal-boss window: it lists the bosses, shows a row of difficulty levels for the
 * chosen one, and lets the player enter, sweep or buy extra entries. InitializeComponent builds
 * the boss list and sends the entry-count query. Picking a boss refills the difficulty row and
 * loads its 3D model. When the row finishes centering on a level, a copy-info query goes out for
 * that level's copy. Server replies arrive through the observers in RegisterSocketEvent and drive
 * ShowBossCopyInfo and GetServerBossCount. Those two methods, together with the TiaoZhanCount
 * setter, decide which buttons are enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Server.Data;
using AldaRix.Common;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;

namespace AldaRix.GameEngine
{
    /// <summary>
    /// Window logic for the personal-boss screen. It is built on SelroRel, which supplies the
    /// window lifecycle, the widget lookups and the socket observers.
    /// </summary>
    public class GeRenBossUILogic : SelroRel
    {
        /// <summary>
        /// 注册网络通信处理函数: the copies' counts (the world keeps them in the role data: the bosses' entries of
        /// the day against SingleBossFreeNum), the answer to buying an entry, a copy's info (copyID:stars:...) and a
        /// sweep's result (roleID:result) reach the window while it is open.
        /// </summary>
        protected override void RegisterSocketEvent()
        {
            base.RegisterSocketEvent();
            RegisterObserver((int)TCPGameServerCmds.CMD_GETFUBENTIMES, e =>
            {
                // overNum adds up EnterNum over every boss entry, at every difficulty, so entries
                // from all difficulties share one daily pool.
                int overNum = 0;
                foreach (GeRenBossVO boss in GeRenBossVO.GetAllBossData())
                {
                    FuBenData data = Global.GetFuBenData(boss.FuBenID);
                    overNum += data != null ? data.EnterNum : 0;
                }
                // The free count is clamped at zero. For example, with SingleBossFreeNum = 3 and 5
                // entries used, 3 - 5 = -2 becomes 0 remaining, and 5 is stored as the finished
                // count that the price lookup uses.
                GetServerBossCount(Math.Max(0, (int)ConfigSystemParam.GetSystemParamIntByName("SingleBossFreeNum") - overNum), overNum);
            });
            // A successful purchase only triggers a re-query. The remaining count changes when the
            // count reply comes back, not here.
            RegisterObserver((int)TCPGameServerCmds.CMD_SPR_ADDFUBENENTERNUM, e => BuyBack());
            // The copy ID and the star value are read as the first two fields. SafeConvertToInt32
            // is used for both.
            RegisterObserver((int)TCPGameServerCmds.CMD_SPR_QUERYFUBENINFO, e => ShowBossCopyInfo(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1])));
            // The role ID and the sweep result code are read as the first two fields.
            RegisterObserver((int)TCPGameServerCmds.CMD_SPR_SAODANGFUBEN, e => NotifySaoDangFuBenCmdResult(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1])));
        }

        #region Public Method

        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_GeRenBoss;
        }

        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }

        /// <summary>
        /// Closes the window first if it is already open, so opening twice reloads it rather than
        /// stacking a second copy.
        /// </summary>
        public override void Open()
        {
            if (isOpen())
            {
                Close();
            }

            base.Open();

            m_nWindowAllColse = true;

            LoadUIByPath(UIConst.UI_GeRenBossUI_PATH);

            OpenForm();
        }

        /// <summary>
        /// CloseThis runs after base.Close() and currently does nothing.
        /// </summary>
        public override void Close()
        {
            base.Close();
          
            CloseThis();
        }
        public void CloseThis()
        {
      
        }
        #endregion

        #region Private Varables
        private const string SaoDangBtn = "SaoDangBtn";
        private TMButton m_SaoDangBtn;

        private const string EnterCopyBtn = "EnterCopyBtn";
        private TMButton m_EnterCopyBtn;

        private const string AddTiaoZhanNumBtn = "AddTiaoZhanNumBtn";
        private TMButton m_AddTiaoZhanNumBtn;

        /// <summary>
        /// 最高评分
        /// </summary>
        private const string ZuiGaoPingFenValueLabel = "ZuiGaoPingFenValueLabel";
        private UILabel m_ZuiGaoPingFenValueLabel;

        /// <summary> 
        /// 开启条件
        /// </summary>
        private const string KaiQiTiaoJianValueLabel = "KaiQiTiaoJianValueLabel";
        private UILabel m_KaiQiTiaoJianValueLabel;

        /// <summary> 
        /// 推荐战力
        /// </summary>
        private const string TuiJianZhanLiValueLabel = "TuiJianZhanLiValueLabel";
        private UILabel m_TuiJianZhanLiValueLabel;

        /// <summary> 
        /// 要求
        /// </summary>
        private const string YaoQiuValueLabel = "YaoQiuValueLabel";
        private UILabel m_YaoQiuValueLabel;

        /// <summary>
        /// 副本按钮GameObject
        /// </summary>
        private const string FuBenItem = "FuBenItem";
        private GameObject m_FuBenItem = null;

        /// <summary>
        /// 主线副本Grid
        /// </summary>
        private const string Grid = "Grid";
        private UITable m_Grid = null;

        /// <summary>
        /// 奖励列表
        /// </summary>
        private const string RewardTable = "RewardTable";
        private UIGrid m_RewardTable = null;

        /// <summary>
        /// 主线副本面板
        /// </summary>
        private const string ScrollView = "ScrollView";
        private UIScrollView m_ScrollView = null;

        /// <summary>
        /// 挑战次数Label
        /// </summary>
        private const string TiaoZhanValueLabel = "TiaoZhanValueLabel";
        public UILabel m_TiaoZhanValueLabel;

        /// <summary>
        /// Model3D
        /// </summary>
        private const string Model3D = "Model3D";
        public GameObject m_Model3D;

        /// <summary>
        /// 选择副本面板
        /// </summary>
        private const string ChoosePanel = "ChoosePanel";
        /// <summary>
        /// This grid is looked up with the ChooseGrid name in InitializeComponent. It holds the
        /// pooled difficulty items.
        /// </summary>
        private UIGrid m_ChooseGrid = null;

        /// <summary>
        /// 选择副本节点
        /// </summary>
        private const string ChooseItem = "ChooseItem";
        private GameObject m_ChooseItem = null;

        /// <summary>
        /// 解锁副本Grid
        /// </summary>
        private const string ChooseGrid = "ChooseGrid";
        /// <summary>
        /// This scroll view is looked up with the ChoosePanel name. ShowCopyDifficultyInfo resets
        /// its position after the grid is repositioned.
        /// </summary>
        private UIScrollView m_ChoosePanel = null;

        /// <summary> 
        /// 开启等级
        /// </summary>
        private const string KaiQiDengJiValueLabel = "KaiQiDengJiValueLabel";
        private UILabel m_KaiQiDengJiValueLabel;
        #endregion

        #region Datas
        /// <summary>
        /// One entry for each difficulty-1 boss, in the order GetAllBossData returns them. Index 0
        /// is selected when the window opens.
        /// </summary>
        List<GeRenBossItemUI> BossList = new List<GeRenBossItemUI>();
        /// <summary>
        /// Pool of reward icons. Icons are hidden rather than destroyed, and GoodIconPool reuses
        /// the inactive ones.
        /// </summary>
        List<GoodIcon> goodsIconList = new List<GoodIcon>();
        /// <summary>
        /// Pool of difficulty items. ShowCopyDifficultyInfo deactivates them all before reusing
        /// them through ChoosePool.
        /// </summary>
        private List<GameObject> ChooseItemList = new List<GameObject>();
        /// <summary>
        /// The boss item currently highlighted in the list. It is null until the first
        /// ClickBossCopyItemBcak call.
        /// </summary>
        GeRenBossItemUI curritem;
        /// <summary>
        /// The copy last reported by the copy-info reply. It stays 0 until that reply arrives, and
        /// EnterGame does nothing while it is 0.
        /// </summary>
        int CurrChooseCopyId = 0;
        private int _tiaoZhanCount = 0;
        /// <summary>
        /// Total entries used today across all bosses, as computed in the count observer. It is the
        /// input to PraseGouMaiNum.
        /// </summary>
        private int _FinishNum = 0;

        /// <summary>
        /// Remaining free entries. Setting it also switches the buttons: while the count is above
        /// 0, the buy button is disabled and grayed and sweep and enter are enabled; at 0 it is the
        /// other way round.
        /// </summary>
        public int TiaoZhanCount
        {
            get
            {
                return _tiaoZhanCount;
            }
            set
            {
                _tiaoZhanCount = value;
                if (value > 0)
                {
                    m_AddTiaoZhanNumBtn.isEnabled = false;
                    m_AddTiaoZhanNumBtn.GetComponent<UISprite>().GrayScale = true;
                    m_SaoDangBtn.isEnabled = true;
                    m_EnterCopyBtn.isEnabled = true;
                }
                else
                {
                    m_AddTiaoZhanNumBtn.isEnabled = true;
                    m_AddTiaoZhanNumBtn.GetComponent<UISprite>().GrayScale = false;
                    m_SaoDangBtn.isEnabled = false;
                    m_EnterCopyBtn.isEnabled = false;
                }
                // The red points shown on the boss items follow the same value that was just
                // stored.
                RefreshRedPoint();
            }
        }
        /// <summary>
        /// Counts boss selections. The first selection, made from InitPartData, brings it to 1, and
        /// ShowCopyDifficultyInfo and OnFinishShow use that value to decide when the centering
        /// happens.
        /// </summary>
        int indexClick = 0;
        /// <summary>
        /// The difficulty item that is waiting to be centered. It is cleared once CenterOn has been
        /// called on it.
        /// </summary>
        GameObject tmpObj = null;
        GeRenBossVO curBoss = null;
        GameObject ChooseItemCenterObj = null;
        #endregion

        #region Method

        /// <summary>
        /// If loading failed, the window closes at once. Otherwise the named widgets are looked up,
        /// the three button handlers are wired (the buy button shows a spend prompt priced by
        /// PraseGouMaiNum), the count query is sent and the boss list is built. InitPartData must
        /// run after the widget lookups, because it uses m_Grid and m_FuBenItem.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }

            m_SaoDangBtn = GetTMButton(SaoDangBtn);
            m_EnterCopyBtn = GetTMButton(EnterCopyBtn);
            m_AddTiaoZhanNumBtn = GetTMButton(AddTiaoZhanNumBtn);
            m_ZuiGaoPingFenValueLabel = GetLabel(ZuiGaoPingFenValueLabel);
            m_KaiQiTiaoJianValueLabel = GetLabel(KaiQiTiaoJianValueLabel);
            m_TuiJianZhanLiValueLabel = GetLabel(TuiJianZhanLiValueLabel);
            m_YaoQiuValueLabel = GetLabel(YaoQiuValueLabel);
            m_FuBenItem = GetGameObject(FuBenItem);
            m_Grid = GetTable(Grid);
            m_RewardTable = GetGrid(RewardTable);
            m_ScrollView = GetUIScrollView(ScrollView);
            m_TiaoZhanValueLabel = GetLabel(TiaoZhanValueLabel);
            m_Model3D = GetGameObject(Model3D);
            m_ChoosePanel = GetUIScrollView(ChoosePanel);
            m_ChooseGrid = GetGrid(ChooseGrid);
            m_ChooseItem = GetGameObject(ChooseItem);
            m_KaiQiDengJiValueLabel = GetLabel(KaiQiDengJiValueLabel);
            //add listener
            m_SaoDangBtn.MouseLeftButtonUp = (s) =>
            {
                SaoDang();
            };
            m_EnterCopyBtn.MouseLeftButtonUp = (s) =>
            {
                EnterGame();
            };
            m_AddTiaoZhanNumBtn.MouseLeftButtonUp = (s) =>
            {
                TMUITool.ShowSpendTipsUI(BuyCount, CancleBuy, Localization.Get("STR_ZENGJIACITIAOZHANCI5490"), PraseGouMaiNum(), MoneyTypes.YuanBao);
            };
            GameInstance.Game.SpriteQueryFubenInfo();
            InitPartData();
        }
        void CancleBuy()
        {

        }
        /// <summary>
        /// The purchase is only sent when UserMoney covers the current price tier. Otherwise the
        /// NeedYuanBao guide window opens and nothing is sent.
        /// </summary>
        void BuyCount()
        {
            if (Global.Data.roleData.UserMoney
                >= PraseGouMaiNum())
            {
                GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_ADDFUBENENTERNUM, Global.Data.RoleID.ToString());
            }
            else
            {
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
            }
        }
        /// <summary>
        /// Sweeps the copy chosen in the difficulty row when it has a FuBenVO. Otherwise it falls
        /// back to the selected boss item's own copy and map.
        /// </summary>
        public void SaoDang()
        {
             FuBenVO chosenFuben = FuBenVO.GetFuBenVOById(CurrChooseCopyId);
             if (chosenFuben != null)
                 GameInstance.Game.SpriteSaoDangFuBen(chosenFuben.MapCode, CurrChooseCopyId, 0, 1);
             else
                 GameInstance.Game.SpriteSaoDangFuBen(curritem.data.mapCode, curritem.data.data.FuBenID, 0, 1);
        }
        /// <summary>
        /// Enters the copy chosen in the difficulty row. Entering a difficulty below the highest
        /// one available for that copy first asks for confirmation in a message box.
        /// </summary>
        public void EnterGame()
        {
            if (CurrChooseCopyId == 0)
                return;
            GeRenBossVO bossVO = GeRenBossVO.GetBossData(CurrChooseCopyId);
            int topDif = GeRenBossVO.GetCurTopDifficultyByCopyId(CurrChooseCopyId);
            // For example, if the top difficulty is 3 and difficulty 2 is chosen, 2 < 3, so the
            // confirmation box is shown first. If difficulty 3 is chosen, the copy is entered
            // directly.
            if (bossVO != null && bossVO.DifficultyType < topDif)
            {
                TMUITool.MessageBox(Localization.Get("STR_GAIFUBENSHOUYIJIAO5491"), delegate (GameObject s1)
                {
                    GameInstance.Game.SpriteEnterFuBen(CurrChooseCopyId, true);
                });
            }
            else
            {
                GameInstance.Game.SpriteEnterFuBen(CurrChooseCopyId, true);
            }
        }
        protected override void OnUILoadFinish(bool bSuccess)
        {
            if (bSuccess && aUIPanel != null)
            {
            }
        }
        /// <summary>
        /// Builds one list item for each boss whose DifficultyType is 1. The higher difficulties of
        /// a boss are not listed here; they appear only in the difficulty row.
        /// </summary>
        public void InitPartData()
        {
            ListView<GeRenBossVO> allBossList = GeRenBossVO.GetAllBossData();
            if (allBossList != null)
            {
                for (int i = 0; i < allBossList.Count; i++)
                {
                    GeRenBossVO data = allBossList[i];
                    if (data != null)
                    {
                        if (data.DifficultyType == 1)
                        {
                            //Add boss Item
                            GeRenBossItemUI com = NGUITools.AddChild(m_Grid.gameObject, m_FuBenItem).GetComponent<GeRenBossItemUI>();
                            GeRenBossData d = new GeRenBossData();
                            d.data = data;
                            FuBenVO fuben = FuBenVO.GetFuBenVOById(data.FuBenID);
                            if (fuben != null)
                            {
                                d.ZhanLi = fuben.ZhanLi;
                                d.rewardGoods = fuben.RewardGoods;
                                d.mapCode = fuben.MapCode;
                            }
                            // A boss counts as open once the completed main-task ID reaches the
                            // boss's TaskID. For example, with TaskID 500, a CompletedMainTaskID
                            // of 499 leaves it closed and 500 opens it.
                            if (Global.Data.roleData.CompletedMainTaskID < data.TaskID)
                            {
                                d.isOpen = false;
                            }
                            else
                            {
                                d.isOpen = true;
                            }
                            // The monster record is looked up with the boss's own ID. If there is
                            // no match, bossData is left unset.
                            MonsterVO vo = MonsterVO.GetMonsterVOById(data.ID);
                            if (vo != null)
                            {
                                d.bossData = vo;
                            }
                            com.gameObject.SetActive(true);
                            com.data = d;
                            com.InitBossData(ClickBossCopyItemBcak);
                            BossList.Add(com);
                        }
                    }
                }
                m_Grid.Reposition();
                // Selecting the first item loads its model and fills the difficulty row. This
                // relies on BossList having at least one entry.
                ClickBossCopyItemBcak(BossList[0]);
            }
        }
        protected override void LoadResource(string path, UIManage.OnResourceReady callBack)
        {
            base.LoadResource(path, callBack);
        }
        /// <summary>
        /// Re-sends the same info query that InitializeComponent sends.
        /// </summary>
        public void BuyBack()
        {
            GameInstance.Game.SpriteQueryFubenInfo();
        }
        /// <summary>
        /// The handler for a click on a boss item. Clicking the item that is already selected, or a
        /// call with bTouch false, changes nothing.
        /// </summary>
        void ClickBossCopyItemBcak(GeRenBossItemUI item, bool bTouch = true)
        {
            if (curritem == item || !bTouch)
                return;
            if (curritem == null)
            {
                curritem = item;
                curritem.ChooseCopyState(true);
            }
            else if (curritem != item)
            {
                curritem.ChooseCopyState(false);
                curritem = item;
                curritem.ChooseCopyState(true);
            }
            // Every active difficulty label is reset to the unselected color before the row is
            // rebuilt for the new boss.
            for (int i = 0; i < ChooseItemList.Count; i++)
            {
                var difficultyItem = ChooseItemList[i];
                if (difficultyItem != null && difficultyItem.activeSelf && difficultyItem.GetComponentInChildren<UILabel>() != null)
                {
                    difficultyItem.GetComponentInChildren<UILabel>().color = TMUITool.HexToColorEx(0x677880);
                }
            }
            // The increment comes before ShowCopyDifficultyInfo, which reads indexClick to choose
            // when to center.
            indexClick++;
            ShowCopyDifficultyInfo(item.data.data.FuBenID);
            // The previous boss model is removed before the new one loads, so only one model sits
            // under m_Model3D.
            if (m_Model3D.transform.childCount > 0)
            {
                //删除原有bossSceneItem
                NGUITools.DestroyGameObjectChild(m_Model3D);
            }
            UIHelper.LoadMonsterRes(m_Model3D.GetComponent<Modal3DShow>(), item.data.data.ID, item.data.data.Scale, OnMonsterLoadCompleted);
        }
        /// <summary>
        /// Refills the difficulty row for the given base copy. It also restarts UICenterOnChild so
        /// that OnFinishShow runs and requests that level's copy info.
        /// </summary>
        public void ShowCopyDifficultyInfo(int copyId)
        {
            //隐藏
            for (int i = 0; i < ChooseItemList.Count; i++)
            {
                var com = ChooseItemList[i];
                com.SetActive(false);
            }
            DictionaryView<int, GeRenBossVO> copys = GeRenBossVO.GetBossDifficultyCopy(copyId);
            if (copys != null && copys.Count > 0)
            {
                foreach (var item in copys)
                {
                    GameObject difficultyItem = ChoosePool();
                    // The item's name stores the difficulty minus one as text, and OnFinishShow
                    // parses it back by adding one. For example, difficulty 3 is named "2".
                    difficultyItem.name = (item.Value.DifficultyType - 1).ToString();
                    difficultyItem.GetComponentInChildren<UILabel>().text = item.Value.DifficultyTypeText;
                    // A level counts as available when it has no previous copy, or when its
                    // previous copy has at least one star. The last available level in iteration
                    // order becomes the one to center on.
                    GeRenBossVO preData = GeRenBossVO.GetCopyPreCopy(item.Value.FuBenID);
                    if (preData != null)
                    {
                        FuBenData data = Global.GetFuBenData(preData.FuBenID);
                        if (data != null && data.StarCount > 0)
                        {
                            tmpObj = difficultyItem;
                            curBoss = item.Value;
                        }
                    }else
                    {
                        tmpObj = difficultyItem;
                        curBoss = item.Value;
                    }
                }
                m_ChooseGrid.Reposition();
                m_ChoosePanel.ResetPosition();

                UICenterOnChild center = m_ChooseGrid.GetComponent<UICenterOnChild>();
                if (center != null)
                {
                    // Disabling and then re-enabling the component restarts its centering on the
                    // rebuilt grid. Both callbacks are set again each time.
                    center.enabled = false;
                    center.enabled = true;
                    center.onCenter = this.ShowChooseCopyInfo;
                    center.onFinished = OnFinishShow;
                }

                // On later selections the row centers on the chosen item at once. On the first
                // selection, OnFinishShow does this after the initial centering finishes.
                if (tmpObj != null && indexClick > 1)
                {
                    m_ChooseGrid.GetComponent<UICenterOnChild>().Recenter();
                    m_ChooseGrid.GetComponent<UICenterOnChild>().CenterOn(tmpObj.transform);
                    tmpObj = null;
                }
            }

        }
        /// <summary>
        /// Runs when centering ends. It finishes the first centering if one is pending, highlights
        /// the centered label, and requests info for the copy whose difficulty matches the centered
        /// item's name.
        /// </summary>
        public void OnFinishShow()
        {
            if (tmpObj != null && indexClick <= 1)
            {
                m_ChooseGrid.GetComponent<UICenterOnChild>().CenterOn(tmpObj.transform);
                tmpObj = null;
            }
            GameObject centeredItem = null;
            UICenterOnChild uICenterOnChild = m_ChooseGrid.GetComponent<UICenterOnChild>();
            if (uICenterOnChild != null)
            {
                centeredItem = uICenterOnChild.centeredObject;
            }
            if (centeredItem != null && centeredItem.GetComponentInChildren<UILabel>() != null)
            {
                centeredItem.GetComponentInChildren<UILabel>().color = TMUITool.HexToColorEx(0xFFF1D4);
            }
            if (curritem != null && centeredItem != null)
            {
                DictionaryView<int, GeRenBossVO> copys = GeRenBossVO.GetBossDifficultyCopy(curritem.data.data.FuBenID);
                foreach (var item in copys)
                {
                    // Item name "1" plus one gives 2, which matches the copy whose DifficultyType
                    // is 2.
                    if (int.Parse(centeredItem.name) + 1 == item.Value.DifficultyType)
                    {
                        FuBenVO fuben = FuBenVO.GetFuBenVOById(item.Value.FuBenID);
                        if (fuben != null)
                        {
                            // Entering stays disabled until the copy-info reply reaches
                            // ShowBossCopyInfo, which turns the button back on.
                            m_EnterCopyBtn.isEnabled = false;
                            GameInstance.Game.SpriteQureyFuBenInfo(fuben.MapCode, item.Value.FuBenID);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Called when the row centers on an item. It dims every active label, then highlights the
        /// label of the centered item.
        /// </summary>
        public void ShowChooseCopyInfo(GameObject obj)
        {
            ChooseItemCenterObj = obj;
            for (int i = 0; i < ChooseItemList.Count; i++)
            {
                var com = ChooseItemList[i];
                if (com != null && com.activeSelf && com.GetComponentInChildren<UILabel>() != null)
                {
                    com.GetComponentInChildren<UILabel>().color = TMUITool.HexToColorEx(0x677880);
                }
            }
            if (obj.GetComponentInChildren<UILabel>() != null)
            {
                obj.GetComponentInChildren<UILabel>().color = TMUITool.HexToColorEx(0xFFF1D4);
            }
        }
        /// <summary>
        /// Returns the first inactive pooled item after activating it. Only when all pooled items
        /// are in use does it create a new one under the grid and add it to the pool.
        /// </summary>
        private GameObject ChoosePool()
        {
            GameObject value = null;
            for (int i = 0; i < ChooseItemList.Count; i++)
            {
                var pooledItem = ChooseItemList[i];
                if (!pooledItem.activeSelf)
                {
                    pooledItem.SetActive(true);
                    return pooledItem;
                }
            }
            value = NGUITools.AddChild(m_ChooseGrid.gameObject, m_ChooseItem);
            value.SetActive(true);
            ChooseItemList.Add(value);
            return value;
        }
        /// <summary>
        /// allNum is the remaining free count and OverNum is the total used. Setting TiaoZhanCount
        /// also updates the buttons and the red points.
        /// </summary>
        public void GetServerBossCount(int allNum,int OverNum)
        {
            TiaoZhanCount = allNum;
            m_TiaoZhanValueLabel.text = allNum.ToString();
            _FinishNum = OverNum;
        }
        /// <summary>
        /// Picks the price for the next purchase from the comma list in BuySingleBossNum, indexed
        /// by how many entries have been used beyond the free amount. Past the end of the list, the
        /// last price is used.
        /// </summary>
        public int PraseGouMaiNum()
        {
            int countInitSet = int.Parse(ConfigSystemParam.GetSystemParamByName("SingleBossFreeNum"));
            int realyCount = _FinishNum - countInitSet;
            string setGouMaiNum = ConfigSystemParam.GetSystemParamByName("BuySingleBossNum");
            string[] temp = setGouMaiNum.Split(',');
            if(temp.Length >0)
            {
                // With the list "10,20,50", 3 free entries and 4 used, realyCount is 1, and 3 <= 2
                // is false, so temp[1] = 20. With 6 used, realyCount is 3, and 3 <= 4 is true, so
                // the last price, 50, is used.
                if(temp.Length <= realyCount+1)
                {
                    return int.Parse(temp[temp.Length - 1]);
                }else
                {
                    return int.Parse(temp[realyCount]);
                }
            }
            return - 1;
        }

        /// <summary>
        /// 副本信息
        /// </summary>
        /// <param name="copyId"></param>
        public void ShowBossCopyInfo(int copyId, int nClientSec)
        {
            // Handles the copy-info reply. It stores the copy ID, fills the requirement labels and
            // decides which buttons are on. Enter starts enabled here and is turned off by the
            // checks that follow. A copy found in BossList is a difficulty-1 boss; any other copy
            // is read from GeRenBossVO.
            m_EnterCopyBtn.isEnabled = true;
            CurrChooseCopyId = copyId;
            GeRenBossItemUI item = null;
            for (int i = 0; i < BossList.Count; i++)
            {
                GeRenBossItemUI com = BossList[i];
                if (com.data.data.FuBenID == copyId)
                {
                    item = com;
                    break;
                }
            }

            string tmp = GetPingFen(nClientSec, copyId);           
            m_ZuiGaoPingFenValueLabel.text = nClientSec.ToString() + Localization.Get("STR_XINGTONGGUAN5492");
            // A star value of zero or less shows the "none" text in place of the star label.
            if (nClientSec <= 0)
            {
                m_ZuiGaoPingFenValueLabel.text = Localization.Get("STR_Common_None");
            }
            // A difficulty-1 boss: whether it is unlocked comes from the isOpen flag set in
            // InitPartData.
            if (item != null)
            {
                m_KaiQiTiaoJianValueLabel.text = item.data.data.Describe;
                if (item.data.isOpen)
                {
                    m_KaiQiTiaoJianValueLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                    m_EnterCopyBtn.isEnabled = true;
                }
                else
                {
                    m_KaiQiTiaoJianValueLabel.color = TMUITool.HexToColorEx(0x9E2D1E);
                }
                FuBenVO fuben = FuBenVO.GetFuBenVOById(copyId);
                if (fuben != null)
                {
                    m_KaiQiDengJiValueLabel.text = fuben.MinLevel.ToString();
                    if (fuben.MinLevel > Global.Data.roleData.Level)
                    {
                        m_KaiQiDengJiValueLabel.color = TMUITool.HexToColorEx(0x9E2D1E);
                        m_SaoDangBtn.isEnabled = false;
                        m_EnterCopyBtn.isEnabled = false;
                    }
                    else
                    {
                        m_KaiQiDengJiValueLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                    }
                }
                m_TuiJianZhanLiValueLabel.text = item.data.ZhanLi.ToString();
                m_YaoQiuValueLabel.text = item.data.data.PingFen.ToString() + Localization.Get("STR_XINGTONGGUAN5492");

                if (Global.Data.roleData.CombatForce < item.data.ZhanLi)
                {
                    m_TuiJianZhanLiValueLabel.color = TMUITool.HexToColorEx(0x9E2D1E);
                }
                else
                {
                    m_TuiJianZhanLiValueLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                }
                tmp = tmp.Trim(' ');
                // Sweeping needs the stars to reach PingFen. When they do, sweep is turned on only
                // if free entries remain.
                if (nClientSec < item.data.data.PingFen)
                {
                    m_YaoQiuValueLabel.color = TMUITool.HexToColorEx(0x9E2D1E);
                    m_SaoDangBtn.isEnabled = false;
                }
                else
                {
                    m_YaoQiuValueLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                    if (TiaoZhanCount > 0)
                    {
                        m_SaoDangBtn.isEnabled = true;
                    }
                }
                // The old reward icons are hidden before new ones are taken from the pool. The
                // reward list is '|'-separated goods IDs, so "1001|1002" gives two icons.
                foreach (GoodIcon icon in goodsIconList)
                {
                    icon.gameObject.SetActive(false);
                }
                string[] awards = item.data.rewardGoods.Split('|');
                for (int i = 0; i < awards.Length; i++)
                {
                    AddGoodsObj(int.Parse(awards[i]));
                }
                // A locked boss disables both buttons last, after any earlier step that may have
                // enabled them.
                if (!curritem.data.isOpen)
                {
                    m_SaoDangBtn.isEnabled = false;
                    m_EnterCopyBtn.isEnabled = false;
                }
            }
            else
            {
                // A higher difficulty: it is unlocked by having at least one star on its previous
                // copy, and its requirements come from the FuBenVO record.
                GeRenBossVO data = GeRenBossVO.GetBossData(copyId);
                if (data != null)
                {
                    m_KaiQiTiaoJianValueLabel.text = data.Describe;
                    GeRenBossVO tmpData = GeRenBossVO.GetCopyPreCopy(copyId);
                    FuBenData fu = null;
                    if (tmpData != null)
                    {
                        fu = Global.GetFuBenData(tmpData.FuBenID);
                    }
                    if (fu != null && fu.StarCount > 0)
                    {
                        m_KaiQiTiaoJianValueLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                        m_EnterCopyBtn.isEnabled = true;
                    }
                    else
                    {
                        m_KaiQiTiaoJianValueLabel.color = TMUITool.HexToColorEx(0x9E2D1E);
                        m_SaoDangBtn.isEnabled = false;
                        m_EnterCopyBtn.isEnabled = false;
                    }
                    FuBenVO fuben = FuBenVO.GetFuBenVOById(copyId);
                    if (fuben != null)
                    {
                        m_KaiQiDengJiValueLabel.text = fuben.MinLevel.ToString();
                        if (fuben.MinLevel > Global.Data.roleData.Level)
                        {
                            m_KaiQiDengJiValueLabel.color = TMUITool.HexToColorEx(0x9E2D1E);
                            m_SaoDangBtn.isEnabled = false;
                            m_EnterCopyBtn.isEnabled = false;
                        }
                        else
                        {
                            m_KaiQiDengJiValueLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                        }
                        m_TuiJianZhanLiValueLabel.text = fuben.ZhanLi.ToString();
                        if (Global.Data.roleData.CombatForce < fuben.ZhanLi)
                        {
                            m_TuiJianZhanLiValueLabel.color = TMUITool.HexToColorEx(0x9E2D1E);
                        }
                        else
                        {
                            m_TuiJianZhanLiValueLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                        }
                        foreach (GoodIcon icon in goodsIconList)
                        {
                            icon.gameObject.SetActive(false);
                        }
                        string[] awards = fuben.RewardGoods.Split('|');
                        for (int i = 0; i < awards.Length; i++)
                        {
                            AddGoodsObj(int.Parse(awards[i]));
                        }
                    }
                    m_YaoQiuValueLabel.text = data.PingFen.ToString() + Localization.Get("STR_XINGTONGGUAN5492");
                    if (nClientSec < data.PingFen)
                    {
                        m_YaoQiuValueLabel.color = TMUITool.HexToColorEx(0x9E2D1E);
                        m_SaoDangBtn.isEnabled = false;
                    }
                    else
                    {
                        m_YaoQiuValueLabel.color = TMUITool.HexToColorEx(0xFFF1D4);
                        if (TiaoZhanCount > 0)
                        {
                            m_SaoDangBtn.isEnabled = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Places the boss model using its Pos string, read as "x|y" in tenths. For example,
        /// "15|-20" gives the local position (1.5, -2.0, 0). It then plays a birth clip with a
        /// chance set by Show.
        /// </summary>
        void OnMonsterLoadCompleted(MonsterNPCLoaderData data, GameObject go)
        {
            int rate = 0;
            if (curritem != null && curritem.data != null && curritem.data.data != null)
            {
                string[] s = curritem.data.data.Pos.Split('|');
                m_Model3D.transform.localPosition = new Vector3(int.Parse(s[0]) / 10f, int.Parse(s[1]) / 10f, 0f);
                rate = curritem.data.data.Show;
            }
            // Each model gets a random numeric name.
            go.name = (new System.Random()).Next().ToString();
            go.transform.parent = m_Model3D.transform;
            if (go.GetComponent<Animation>() != null)
            {
                go.GetComponent<Animation>().cullingType = AnimationCullingType.AlwaysAnimate;
                // The int overload of Random.Range returns 0 to 99. With rate 30, the values 0 to
                // 30 pass, a 31-in-100 chance. A rate of 100 or more always plays the clip.
                float j = UnityEngine.Random.Range(0, 100);
                if (j <= rate)
                {
                    // Tries the birth clips in order: Born, then Born01, then Born02. Only the
                    // first one found plays, and only when an AnimationManager is present.
                    if (go.GetComponent<Animation>().GetClip("Born") != null)
                    {
                        if (go.GetComponent<AnimationManager>() != null)
                            go.GetComponent<AnimationManager>().ChangeAnimation("Born", WrapMode.Once, false, null, 0);		//出生 
                    }
                    else if (go.GetComponent<Animation>().GetClip("Born01") != null)
                    {
                        if (go.GetComponent<AnimationManager>() != null)
                            go.GetComponent<AnimationManager>().ChangeAnimation("Born01", WrapMode.Once, false, null, 0);		//出生 
                    }
                    else if (go.GetComponent<Animation>().GetClip("Born02") != null)
                    {
                        if (go.GetComponent<AnimationManager>() != null)
                            go.GetComponent<AnimationManager>().ChangeAnimation("Born02", WrapMode.Once, false, null, 0);		//出生
                    }
                }
            }
        }
        /// <summary>
        /// Returns the rating name of the first range for this copy that contains tmptime, bounds
        /// included. Returns an empty string when tmptime is zero or less or no range matches.
        /// </summary>
        public string GetPingFen(int tmptime, int copyId)
        {
            string tmp = "";
            if (tmptime <= 0)
            {
                tmp = "";
                return tmp;
            }
            foreach (var item in ConfigVO<FuBenPingFenVO>.Instance.GetData())
            {
                if (copyId == item.Value.CopyID)
                {
                    if (tmptime >= item.Value.MinTime && tmptime <= item.Value.MaxTime)
                    {
                        return item.Value.PingFenName;
                    }
                }
            }
            return tmp;
        }
        /// <summary>
        /// Shows a reward icon for a goods ID under the reward table and lays the table out again.
        /// </summary>
        public void AddGoodsObj(int goodId)
        {
            GoodIcon value = GoodIconPool();
            value.SetIconParent(m_RewardTable.transform);
            GoodsData gd = new GoodsData();
            gd.GoodsID = goodId;
            value.goodsData = gd;
            // The tooltip captures this icon's own GoodsData, so each icon shows the tip for its
            // own goods.
            value.OnMouseButtonUp = delegate (GameObject s)
            {
                TMTools.ShowTip(value, TipTypes.GoodsText, GoodsOwnerTypes.OtherRole, gd);
            };
            m_RewardTable.Reposition();
        }
        /// <summary>
        /// Reuses the first inactive icon after reactivating it. Otherwise it creates a new icon
        /// from GoodIcon.Path and adds it to the pool.
        /// </summary>
        private GoodIcon GoodIconPool()
        {
            GoodIcon value = null;
            for (int i = 0; i < goodsIconList.Count; i++)
            {
                var pooledIcon = goodsIconList[i];
                if (!pooledIcon.gameObject.activeSelf)
                {
                    pooledIcon.gameObject.SetActive(true);
                    return pooledIcon;
                }
            }
            value = U3DUtils.NEW<GoodIcon>(GoodIcon.Path);
            goodsIconList.Add(value);
            return value;
        }
        public void NotifySaoDangFuBenCmdResult(int roleID, int retCode)
        {
            string name = string.Empty;
            // While a boss is selected, both the count query and the copy-info query are re-sent
            // after every sweep result, whether it succeeded or not.
            if(null != curritem)
            {
                name = curritem.data.CopyName;
                GameInstance.Game.SpriteQueryFubenInfo();
                GameInstance.Game.SpriteQureyFuBenInfo(curritem.data.mapCode, curritem.data.data.FuBenID);
            }

            // Only negative codes produce a message. -1, -2 and -4 each have their own text, -4
            // with the VIPSaoDang value filled in. -1111 has a fixed text, and any other negative
            // code is shown as a number.
            if (retCode < 0)
            {
                if (retCode == -1)
                {
                    GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox,
                        string.Format(TMUITool.GetStringByLocalization("STR_SAODANG_TIME_YAOQIU"), name));
                }
                else if (retCode == -2)
                {
                    GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox,
                        string.Format(TMUITool.GetStringByLocalization("STR_ENTER_COPY_COUNT_SAODANG"), name));
                }
                else if (retCode == -4)
                {
                    GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox,
                        string.Format(TMUITool.GetStringByLocalization("STR_VIPFUBEN_NEED_VIPLEVEL"),
                        ConfigSystemParam.GetSystemParamByName("VIPSaoDang")));
                }
                else if (retCode == -1111)
                {
                    GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox,
                        TMUITool.GetStringByLocalization("STR_WAITY_ENTER_COPY"));
                }
                else
                {
                    GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox,
                        string.Format(TMUITool.GetStringByLocalization("STR_ENTER_COPY_ERROR"), retCode));
                }
            }
        }
        /// <summary>
        /// Does nothing until the boss list is built. After that, each item's red point shows
        /// whether any free entries remain.
        /// </summary>
        void RefreshRedPoint()
        {
            if (BossList == null || BossList.Count <= 0)
                return ;
            bool state = TiaoZhanCount > 0 ? true : false;
            for (int i = 0; i < BossList.Count; i++)
            {
                var m = BossList[i];
                m.RefreshRedPoint(state);
            }
        }
        #endregion
    }
}
