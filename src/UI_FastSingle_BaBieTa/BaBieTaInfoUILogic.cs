/*
 * Runs the in-dungeon info panel of a tower run, on top of ClimbingTowerInfoBaseLogic, whose
 * inherited timer, state, panel and label fields it drives. OnUILoadFinish binds the widgets and
 * attaches the handlers. InitFubenData or SceneInit then loads the current floor's rewards through
 * SetData and sets the battle state and the time left. UpdateOneSec counts CurrentTimes down and
 * refreshes the labels for the current state; at zero it fires m_TimeOverCallBack once, and
 * SceneEnd and SceneInit arm that callback to call OnEnterPataNext(-1). SetDamageData fills the
 * damage ranking page from a pool of reusable rows, and m_RewardGoods, built by SetData, is shown
 * again on the pass panel after a clear.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Server.Data;
using AldaRix.UIEngine;
using Server.Tools;
using AldaRix.GameFramework.Logic;
using Mellalia.Contract.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
namespace UI_FastSingle_BaBieTa
{

    /// <summary>
    /// 爬塔主界面 逻辑
    /// </summary>
    public class BaBieTaInfoUILogic : ClimbingTowerInfoBaseLogic
    {
        /// <summary>
        /// Sends the dungeon start info request, then continues with the base initialization.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            GameInstance.Game.SpriteGetFuBenBeginInfo();
            base.InitializeComponent(bSuccess);
        }

        #region componentName
        /// <summary>
        /// Child names that OnUILoadFinish passes to the Get* lookups to bind the matching fields
        /// below.
        /// </summary>
        protected const string n_toggleAward  = "toggleAward";
        protected const string n_toggleRank  = "toggleRank";

        protected const string n_RankPageObj = "RankPageObj";
        protected const string n_InfoPageObj = "InfoPageObj";

        //排行榜界面
        protected const string n_MyRankLb = "MyRankLb";
        protected const string n_MyDamageLb = "MyDamageLb";
        protected const string n_RankGrid = "RankGrid";
        protected const string n_RankItem = "RankItem";

        //内容界面
        protected const string n_ContentObj = "ContentObj";
        protected const string n_WaitFightObj = "WaitFightObj";

        protected const string n_GoodsGrid = "GoodsGrid";
        protected const string n_GoodsGridNext = "GoodsGridNext";
        #endregion

        #region 成员变量
        //界面选择
        protected UIToggle m_toggleAward;
        protected UIToggle m_toggleRank;

        //页面对象
        protected GameObject m_RankPageObj;
        protected GameObject m_InfoPageObj;
        //排行榜
        protected UILabel m_MyRankLb;
        protected UILabel m_MyDamageLb;
        protected UIGrid m_RankGrid;
        protected GameObject m_RankItem;

        //内容界面
        protected GameObject m_ContentObj;
        protected GameObject m_WaitFightObj;

        protected UIGrid m_GoodsGrid;
        protected UIGrid m_GoodsGridNext;
        #endregion //成员变量
        #region 初始化成员
        /// <summary>
        /// None is the starting value of m_CurPageType, so the first assignment of either page
        /// always passes the equality check in CurPageType.
        /// </summary>
        enum ShowPageType
        {
            None,
            InfoPage,
            RankPage,
        }
        ShowPageType m_CurPageType;
        /// <summary>
        /// Pool of rank rows: rows are hidden, not destroyed, and GetRankItem hands them out again.
        /// </summary>
        AldaRix.Common.ListView<BaBieTaInfoRankItem> m_ItemListView = new AldaRix.Common.ListView<BaBieTaInfoRankItem>();//排行榜
        
        /// <summary>
        /// Latched true once the pre-fight countdown has started, so CheckShowCountDownTOFight
        /// starts it only once; nothing in this class sets it back to false.
        /// </summary>
        bool showCountdownToFight = false;
        /// <summary>
        /// 设定界面状态
        /// </summary>
        private ShowPageType CurPageType
        {
            // Assigning the current page again returns at once; otherwise only the object of the
            // chosen page stays active, and None would hide both.
            set
            {
                if (m_CurPageType == value)
                    return;
                m_CurPageType = value;
                switch (m_CurPageType)
                {
                    case ShowPageType.RankPage:
                        {

                        }
                        break;
                    case ShowPageType.InfoPage:
                        {

                        }
                        break;
                }

                m_RankPageObj.SetActive(m_CurPageType == ShowPageType.RankPage);
                m_InfoPageObj.SetActive(m_CurPageType == ShowPageType.InfoPage);
            }
        }

        /// <summary>
        /// Rewards of the current floor, rebuilt by each SetData call and shown again on the pass
        /// panel by SceneEnd and SceneInit.
        /// </summary>
        List<GoodsData> m_RewardGoods = new List<GoodsData>();

        #endregion

        #region override
        public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_BaBieTaInfo;
        }

        public override string GetUIPrefabName()
        {
            return UIConst.UI_BABIETA_INFO_PATH;
        }

        public override int CurrentTowerType()
        {
            // Fixed tower type code reported to the base class.
            return 61;
        }

        /// <summary>
        /// The floor range bounds are read from BaBieTaDataManager on each access.
        /// </summary>
        public override int MinFuBenId 
        { 
            get 
            {
                return BaBieTaDataManager.MinLevelFuBenID;
            }
        }

        public override int MaxFuBenId 
        { 
            get 
            {
                return BaBieTaDataManager.MaxLevelFuBenID;;
            } 
        }

        /// <summary>
        /// After the base handler runs, looks up this window's own widgets by name, then attaches
        /// the page toggles, the collapse button and the leave button handlers.
        /// </summary>
        protected override void OnUILoadFinish(bool bSuccess)
        {
            base.OnUILoadFinish(bSuccess);

            m_toggleAward = GetToggle(n_toggleAward);
            m_toggleRank = GetToggle(n_toggleRank);
            m_RankPageObj = GetGameObject(n_RankPageObj);
            m_InfoPageObj = GetGameObject(n_InfoPageObj);

            m_MyRankLb = GetLabel(n_MyRankLb);
            m_MyDamageLb = GetLabel(n_MyDamageLb);
            m_RankItem = GetGameObject(n_RankItem);
            m_RankGrid = GetGrid(n_RankGrid);

            m_ContentObj = GetGameObject(n_ContentObj);
            m_WaitFightObj = GetGameObject(n_WaitFightObj);

            m_GoodsGrid = GetGrid(n_GoodsGrid);
            m_GoodsGridNext = GetGrid(n_GoodsGridNext);

            // onChange fires on both select and deselect; acting only when value is true keeps the
            // deselect event from changing the page.
            EventDelegate.Add(m_toggleAward.onChange,
                delegate()
                {
                    if (m_toggleAward.value)
                    {
                        CurPageType=ShowPageType.InfoPage;
                    }
                });

            EventDelegate.Add(m_toggleRank.onChange,
                delegate()
                {
                    if (m_toggleRank.value)
                    {
                        CurPageType = ShowPageType.RankPage;
                    }
                });

            // Sprite and visibility are chosen from the state before the flip, then IsShowInfo is
            // inverted and BackSprite follows the new value. E.g. with IsShowInfo true, the arrow
            // sprite changes, the panel and both toggles hide, IsShowInfo becomes false and
            // BackSprite hides.
            m_CloseButton.MouseLeftButtonUp = delegate(GameObject s)
            {
                if (IsShowInfo)
                    m_CloseButton.SetButtonBackgroundSprite("RenWuJianTou", string.Empty, string.Empty, string.Empty);
                else
                    m_CloseButton.SetButtonBackgroundSprite("RenWuXinXi_JianTou", string.Empty, string.Empty, string.Empty);

                m_InfoPanel.SetActive(!IsShowInfo);

                m_toggleAward.gameObject.SetActive(!IsShowInfo);
                m_toggleRank.gameObject.SetActive(!IsShowInfo);

                IsShowInfo = !IsShowInfo;

                m_toggleAward.transform.parent.FindChild("BackSprite").gameObject.SetActive(IsShowInfo);

                m_CloseButton.target.MakePixelPerfect();
            };
            // Asks for confirmation only before the fight has ended; from EndFight on promptMsg
            // stays empty and the player leaves at once. Both paths run the same NPC script call
            // and then close the window.
            m_Btn_Leave.MouseLeftButtonUp = delegate(GameObject s)
            {
				string promptMsg = string.Empty;

				// Depends on the numeric order of BattleStates: states up to WaitingFight get the
				// first message, later states below EndFight get the second.
				if (CurrentState <= BattleStates.WaitingFight)
                {
					promptMsg = Localization.Get ("STR_HUODONGWEIJIESHUSHI348");
                }
                else if (CurrentState < BattleStates.EndFight)
                {
					promptMsg = Localization.Get ("STR_ZHANDOUWEIJIESHULI349");
                }

				if (!string.IsNullOrEmpty (promptMsg))
                {	

					TMUITool.MessageBox(promptMsg, delegate(GameObject sv)
						{
							GameInstance.Game.SpriteRunNPCScript(1000000, 10);
							Close ();
						}, null, string.Empty, string.Empty, true);
				} 
				else 
				{
				    GameInstance.Game.SpriteRunNPCScript(1000000, 10);
				    Close ();
                }
            };

            // Seeds the flag from the prefab's starting panel visibility, so the first click
            // inverts the real state.
            IsShowInfo = m_InfoPanel.activeSelf;

            EnterFuBenHintBagIsFull = false;
        }


        #region 更新
        /// <summary>
        /// Reactivates and returns the first hidden pooled row; only when every row is active does
        /// it clone m_RankItem under m_RankGrid and add the clone to the pool. SetDamageData hides
        /// all rows first, so rows are reused in pool order.
        /// </summary>
        BaBieTaInfoRankItem GetRankItem()
        {
            GameObject newItem = null;
            for (int i = 0; i < m_ItemListView.Count; i++)
            {
                if (!m_ItemListView[i].gameObject.activeSelf)
                {
                    m_ItemListView[i].gameObject.SetActive(true);
                    return m_ItemListView[i];
                }
            }

            newItem = NGUITools.AddChild(m_RankGrid.gameObject, m_RankItem);
            newItem.SetActive(true);
            BaBieTaInfoRankItem item = newItem.GetComponent<BaBieTaInfoRankItem>();
            m_ItemListView.Add(item);
            return item;
        }
        /// <summary>
        /// Values at or above degree become a whole count of degree plus the suffix; smaller values
        /// print in full. E.g. val 123456 with degree 10000 gives 12.3456, formatted "f0" as "12"
        /// plus the suffix, while 9999 stays "9999".
        /// </summary>
        string ValueDegreeString(long val, int degree, string replaceStr)
        {
            if (val >= degree)
            {
                return ((float)val / degree).ToString("f0") + replaceStr;
            }
            else
            {
                return val.ToString();
            }
        }
        #endregion

        /// <summary>
        /// 每秒更新一次时间
        /// </summary>
        protected override void UpdateOneSec()
        {
            // Decrements before refreshing, so the labels and the countdown check see the new
            // value. At zero the callback runs once and is cleared, and later ticks do nothing
            // until SceneEnd or SceneInit arms a new one.
            if (CurrentTimes > 0)
            {
                CurrentTimes--;
                RefreshTime();
                CheckShowCountDownTOFight(CurrentTimes);
            }
            else if (m_TimeOverCallBack != null)
            {
                m_TimeOverCallBack();
                m_TimeOverCallBack = null;
            }
        }
        
        /// <summary>
        /// Rewrites the timer labels for the current state; any state other than the three handled
        /// leaves the labels unchanged.
        /// </summary>
        void RefreshTime()
        {
            switch (CurrentState)
            {
                case BattleStates.WaitingFight:
                    {
                        m_LblTimeTic.text = m_LblState.text + "[7ae47a]" + UIHelper.FormatSecs1(CurrentTimes, ":");
                        m_ContentLb1.text = UIHelper.FormatSecs1(CurrentTimes, ":");
                    }
                    break;
                case BattleStates.StartFight:
                    {
                        m_LblTimeTic.text = m_LblState.text + "[7ae47a]" + UIHelper.FormatSecs1(CurrentTimes, ":");
                    }
                    break;
                case BattleStates.EndFight:
                    {
                        // The enter label text depends on _isLastLevel, which SetData sets from
                        // the current map code.
                        m_LableJinRuValue.text = "[8dacc8]" + (!_isLastLevel ? Localization.Get("STR_JINRUXIACENGSHIJIAN115") : Localization.Get("STR_YITONGGUANZIDONGTUI5509")) + "[-]" + UIHelper.FormatSecs(CurrentTimes, ":");
                        m_LblTimeTic.text = m_LblState.text + "[7ae47a]" + UIHelper.FormatSecs1(CurrentTimes, ":");
                    }
                    break;
            }
        }

        /// <summary>
        /// 场景通关
        /// </summary>
        /// <param name="fuBenPassData"></param>
        public override void SceneEnd(FuBenTongGuanData fuBenPassData)
        {
            // Shows hints for positive exp and contribution awards, switches to EndFight and arms
            // the callback to the next floor. CurrentTimes is not reset here, so the wait to the
            // next floor is whatever time remains.
            this.m_FubenID = fuBenPassData.FuBenID;
            int FubenID = fuBenPassData.FuBenID;
            int m_SceneID = fuBenPassData.MapCode;
            int m_AwardZhanGong = fuBenPassData.AwardZhanGong;
            int m_AwardRate = fuBenPassData.AwardRate;

            if (fuBenPassData.AwardExp > 0)
                Super.HintMainText(StringUtil.substitute(Localization.Get("STR_JINGYAN4432"), "+", fuBenPassData.AwardExp), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            if (fuBenPassData.AwardBangGong > 0)
                Super.HintMainText(StringUtil.substitute(Localization.Get("STR_ZHANMENGGONGXIAN307"), "+", fuBenPassData.AwardBangGong), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            
            CurrentState = BattleStates.EndFight;
            m_TimeOverCallBack = delegate()
            {
                OnEnterPataNext(-1);
            };
            this.m_LableTimeValue.text = Global.GetTimeStrBySecEx(fuBenPassData.UsedSecs);
            m_InfoPanel.SetActive(false);
            m_PassPanel.SetActive(true);
            // Fills the award grid from m_RewardGoods as SetData last built it; the item whose id
            // is the TongQian currency id is left out of this grid.
            if (m_RewardGoods != null && m_RewardGoods.Count > 0)
            {
                this.m_GridAward.gameObject.SetActive(true);
                m_GridAward.Clear();

                int tongqianTypeID = UIHelper.GetGoodIDByCurrencyType(MoneyTypes.TongQian);

                for (int i = 0; i < m_RewardGoods.Count; i++)
                {
                    if (m_RewardGoods[i].GoodsID == tongqianTypeID)
                        continue;

                    GoodsIcon item = GetGoodsIcon();
                    item.goodsData = m_RewardGoods[i];
                    item.SetIconParent(m_GridAward.transform);
                    // Award icons are drawn at 70% scale.
                    item.transform.localScale = 0.7f * Vector3.one;
                }

                m_GridAward.Reposition();
            }
            m_LblState.text = Localization.Get("STR_LIKAISHIJIAN301");

            m_Lbl_AwardExp.gameObject.SetActive(false);
            m_Lbl_AwardMoney.gameObject.SetActive(false);
        }
        /// <summary>
        /// 伤害排行
        /// </summary>
        /// <param name="damageData"></param>
        public void SetDamageData(MyDamageData damageData)
        {
            // A null payload leaves the whole page unchanged.
            if (damageData == null)
                return;
            m_MyRankLb.text = Localization.Get("STR_WODEPAIXING350") + damageData.Rank.ToString();
            m_MyDamageLb.text = Localization.Get("STR_SHUCHU351") + ValueDegreeString(damageData.DamageValue, 10000, Localization.Get("STR_WAN2313"));

            // With a null DamageList the existing rows are kept as they are; only the player's own
            // rank and damage labels change.
            if(damageData.DamageList!=null)           
            {
                for (int i = 0; i < m_ItemListView.Count; i++)
                {
                    m_ItemListView[i].gameObject.SetActive(false);
                }
                for (int i = 0; i < damageData.DamageList.Count;i++)
                {
                    if(damageData.DamageList[i]==null)
                        continue;
                    // The rank comes from the list index, so a skipped null entry's number is not
                    // given to the next entry.
                    int rank = i + 1;
                    BaBieTaInfoRankItem item = GetRankItem();
                    // Ranks 1 to 3 show the sprites PaiMing_01 to PaiMing_03; later ranks show the
                    // number as text, e.g. index 4 shows "5".
                    if (rank < 4)
                    {
                        item.rankLb.gameObject.SetActive(false);
                        item.rankSp.gameObject.SetActive(true);

                        item.rankSp.spriteName = "PaiMing_0" + rank;
                        item.rankSp.MakePixelPerfect();
                    }
                    else
                    {
                        item.rankSp.gameObject.SetActive(false);
                        item.rankLb.gameObject.SetActive(true);
                        item.rankLb.text = rank + "";
                    }
                    item.nameLb.text = damageData.DamageList[i].RoleName;
                    item.damageLb.text = ValueDegreeString(damageData.DamageList[i].DamageValue, 10000, Localization.Get("STR_WAN2313"));

                }
            }
            m_RankGrid.Reposition();
        }

        /// <summary>
        /// Sets the title from fubenID, but reads the reward config by the role's current MapCode;
        /// both callers pass that MapCode. m_RewardGoods is built in a fixed order: TongQian,
        /// ZhanGong and PowderOfOrnament amounts when positive, then the goods parsed from
        /// GoodsIDs.
        /// </summary>
        void SetData(int fubenID)
        {
            m_FubenID = fubenID;
            SetInfoTitle(SettingMapVOLogic.GetMapNameByCode(fubenID));

            var fuBenMap = ConfigVO<FubenMapVO>.Instance.GetData(Global.Data.roleData.MapCode);
            //显示奖励
            m_RewardGoods.Clear();
            // The list and the grid are both emptied before the rebuild below.
            m_GoodsGrid.Clear();

            


            if (fuBenMap.Moneyaward > 0)
            {
                GoodsData tongQian = new GoodsData
                {
                    GoodsID = UIHelper.GetGoodIDByCurrencyType(MoneyTypes.TongQian),
                    GCount = fuBenMap.Moneyaward,
                };
                m_RewardGoods.Add(tongQian);
            }

            if (fuBenMap.ZhanGongaward > 0)
            {
                GoodsData zhanGong = new GoodsData
                {
                    GoodsID = UIHelper.GetGoodIDByCurrencyType(MoneyTypes.ZhanGong),
                    GCount = fuBenMap.ZhanGongaward,
                };
                m_RewardGoods.Add(zhanGong);
            }
            if (fuBenMap.Lingwen > 0)
            {
                GoodsData lingwen = new GoodsData
                {
                    GoodsID = UIHelper.GetGoodIDByCurrencyType(MoneyTypes.PowderOfOrnament),
                    GCount = fuBenMap.Lingwen,
                };
                m_RewardGoods.Add(lingwen);
            }

            if (!string.IsNullOrEmpty(fuBenMap.GoodsIDs))
            {
                List<GoodsData> goodsList = UIHelper.ParseRewardGoodsList(fuBenMap.GoodsIDs);
                if (goodsList != null)
                {
                    for (int i = 0; i < goodsList.Count; i++)
                    {
                        m_RewardGoods.Add(goodsList[i]);
                    }
                }
            }

            // First-clear gold and exp go to base fields; Mathf.Max turns negative config values
            // into zero.
            AwardJinBi = Mathf.Max(0, fuBenMap.FirstGold);
            AwardJingYan = Mathf.Max(0, fuBenMap.FirstExp);
            for (int i = 0; i < m_RewardGoods.Count; i++)
            {
                GoodsIcon item = GetGoodsIcon();
                item.goodsData = m_RewardGoods[i];
                item.SetIconParent(m_GoodsGrid.transform);
            }
            m_GoodsGrid.Reposition();

            // The preview shows only when the next step lies inside the tower's step range. E.g.
            // with steps 1 to 30 and the current step 30, nextStep 31 fails the range check and
            // m_NextTarget is hidden.
            int curLayer = (int)Global.Data.roleData.MapCode;
            int curStep = BaBieTaDataManager.GetStepByFuBenID(curLayer);
            int nextStep = curStep + 1;

            int stepMin = BaBieTaDataManager.GetStepByFuBenID(BaBieTaDataManager.MinLevelFuBenID);
            int stepMax = BaBieTaDataManager.GetStepByFuBenID(BaBieTaDataManager.MaxLevelFuBenID);

            // Set here and read by RefreshTime to choose the text shown while waiting after a
            // clear.
            _isLastLevel = (curLayer >= BaBieTaDataManager.MaxLevelFuBenID);

            if (nextStep >= stepMin && nextStep <= stepMax)
            {
                m_NextTarget.SetActive(true);
                m_Lbl_InfoNext.text = string.Format(Localization.Get("STR_TONGGUANCENGKEHUODE5508"), nextStep);

                // The next floor's config is looked up by map code curLayer + 1, so the preview
                // matches the floor whose code directly follows the current one.
                var fuBenMapNext = ConfigVO<FubenMapVO>.Instance.GetData(curLayer + 1);
                
                // Built locally in the same order as m_RewardGoods, and used only for the preview
                // grid.
                List<GoodsData> m_RewardGoodsNext = new List<GoodsData>();
                m_GoodsGridNext.Clear();

                if (fuBenMapNext.Moneyaward > 0)
                {
                    GoodsData tongQian = new GoodsData
                    {
                        GoodsID = UIHelper.GetGoodIDByCurrencyType(MoneyTypes.TongQian),
                        GCount = fuBenMapNext.Moneyaward,
                    };
                    m_RewardGoodsNext.Add(tongQian);
                }

                if (fuBenMapNext.ZhanGongaward > 0)
                {
                    GoodsData zhanGong = new GoodsData
                    {
                        GoodsID = UIHelper.GetGoodIDByCurrencyType(MoneyTypes.ZhanGong),
                        GCount = fuBenMapNext.ZhanGongaward,
                    };
                    m_RewardGoodsNext.Add(zhanGong);
                }
                if (fuBenMapNext.Lingwen > 0)
                {
                    GoodsData lingwen = new GoodsData
                    {
                        GoodsID = UIHelper.GetGoodIDByCurrencyType(MoneyTypes.PowderOfOrnament),
                        GCount = fuBenMapNext.Lingwen,
                    };
                    m_RewardGoodsNext.Add(lingwen);
                }

                if (!string.IsNullOrEmpty(fuBenMapNext.GoodsIDs))
                {
                    List<GoodsData> goodsList = UIHelper.ParseRewardGoodsList(fuBenMapNext.GoodsIDs);
                    if (goodsList != null)
                    {
                        for (int i = 0; i < goodsList.Count; i++)
                        {
                            m_RewardGoodsNext.Add(goodsList[i]);
                        }
                    }
                }

                for (int i = 0; i < m_RewardGoodsNext.Count; i++)
                {
                    GoodsIcon item = GetGoodsIcon();
                    item.goodsData = m_RewardGoodsNext[i];
                    item.SetIconParent(m_GoodsGridNext.transform);
                }
                m_GoodsGridNext.Reposition();
            }
            else
            {
                m_NextTarget.SetActive(false);
            }
        }
        /// <summary>
        /// Starts the system countdown at most once, the first time 3 or fewer seconds remain while
        /// in WaitingFight. E.g. entering with StartFightSecs 2 starts it at once from
        /// InitFubenData with 2 seconds.
        /// </summary>
        void CheckShowCountDownTOFight(int leftSec)
        {
            if (leftSec <= 3 && !showCountdownToFight
                && CurrentState == BattleStates.WaitingFight)
            {
                showCountdownToFight = true;
                SystemHelpPart.Countdown(leftSec, delegate(object s0, EventArgs e0)
                {
                }, true);
            }
        }
        /// <summary>
        /// Loads rewards for the current map and shows the not-passed panel. ActivityState Ready
        /// counts down StartFightSecs in WaitingFight, and Fight counts down EndSecs in StartFight.
        /// Any other value hides both content objects and leaves CurrentState and CurrentTimes as
        /// they were.
        /// </summary>
        public void InitFubenData(MyBabelTowerFuBenData fubenData)
        {
            SetData(Global.Data.roleData.MapCode);

            m_PassPanel.SetActive(false);
            m_NoPassPanel.SetActive(true);

            // The server's ActivityState number is cast straight to BaBieTaEnterState, so both
            // sides have to share the same values.
            BaBieTaDataManager.BaBieTaEnterState state = (BaBieTaDataManager.BaBieTaEnterState)fubenData.ActivityState;
            m_ContentObj.SetActive(state == BaBieTaDataManager.BaBieTaEnterState.Fight);
            m_WaitFightObj.SetActive(state == BaBieTaDataManager.BaBieTaEnterState.Ready);

            switch (state)
            {
                case BaBieTaDataManager.BaBieTaEnterState.Ready:
                    CurrentState = BattleStates.WaitingFight;
                    m_LblState.text = Localization.Get("STR_DENGDAIKAISHI352");
                    CurrentTimes = (int)fubenData.StartFightSecs;
                    m_LblTimeTic.text = m_LblState.text + "[7ae47a]" + UIHelper.FormatSecs1(CurrentTimes, ":");
                    m_ContentLb1.text = UIHelper.FormatSecs1(CurrentTimes, ":");
                    break;
                case BaBieTaDataManager.BaBieTaEnterState.Fight:
                    {
                        CurrentState = BattleStates.StartFight;
                        m_LblState.text = Localization.Get("STR_ZHANDOUSHIJIAN353");
                        CurrentTimes = (int)fubenData.EndSecs;
                        m_LblTimeTic.text = m_LblState.text + "[7ae47a]" + UIHelper.FormatSecs1(CurrentTimes, ":");

                    }
                    break;
                default:
                    break;
            }
            CheckShowCountDownTOFight(CurrentTimes);
        }
        /// <summary>
        /// 场景初始化
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        public void SceneInit(long startTime, long endTime)
        {
            // Shows the cleared state when the window is rebuilt inside a floor: it returns early
            // for MapCode -1 or a non-positive endTime, then loads rewards and shows the pass
            // panel with every reward, currency included.
            int m_SceneID =(int)Global.Data.roleData.MapCode;
            if (m_SceneID == -1)
                return;
            if (endTime <= 0)
                return;
            SetData(m_SceneID);

            CurrentState = BattleStates.EndFight;
            m_InfoPanel.SetActive(false);
            m_NoPassPanel.SetActive(false);
            m_PassPanel.SetActive(true);
            if (m_RewardGoods != null && m_RewardGoods.Count > 0)
            {
                this.m_GridAward.gameObject.SetActive(true);
                m_GridAward.Clear();
                for (int i = 0; i < m_RewardGoods.Count; i++)
                {
                    GoodsIcon item = GetGoodsIcon();
                    item.goodsData = m_RewardGoods[i];
                    item.SetIconParent(m_GridAward.transform);
                    item.transform.localScale = 0.7f * Vector3.one;
                }
                m_GridAward.Reposition();
            }
            m_LblState.text = Localization.Get("STR_LIKAISHIJIAN301");
            m_Lbl_AwardExp.gameObject.SetActive(false);
            m_Lbl_AwardMoney.gameObject.SetActive(false);
            m_LblState.text = Localization.Get("STR_LIKAISHIJIAN301");
            // Fixed 5-second wait before the callback moves on to the next floor; RefreshTime
            // fills the labels now instead of on the first tick.
            CurrentTimes = 5;
            m_TimeOverCallBack = delegate()
            {
                OnEnterPataNext(-1);
            };
            RefreshTime();
        }
        #endregion
    }
}
