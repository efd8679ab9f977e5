/*
 * Runs the alliance house window. When the window opens it loads its layout, binds the widgets,
 * builds a level-to-config map and asks the server for the player's faction details.
 * RefreshZhanMengInfo takes a BangHuiDetailData and fills the labels, the flag model and the
 * bulletin. It then calls DisplayUpInfo, which keeps CurrentLevel and enables the upgrade button
 * only when the stored TotalMoney covers the cost for that level. A click asks the server for
 * CurrentLevel + 1, and the reply comes back through NotifyBuildingLevelUpSucess. Bulletin edits
 * go through a local word filter, a length check and a remote filter before they are sent.
 */
using UnityEngine;
using AldaRix.Common;
using Server.Data;
using System;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;


    /// <summary>
    /// CurrentLevel and TotalMoney are the state shared by the refresh methods and the upgrade
    /// button handler.
    /// </summary>
    public class FightTeamHouseLogic:SelroRel
    {
        /// <summary>
        /// 注册网络通信处理函数: the answer to raising a building (level:cost) reach the window while it is
        /// open.
        /// </summary>
        protected override void RegisterSocketEvent()
        {
            base.RegisterSocketEvent();
            // The first reply field becomes newLevel, which the handler treats as an error code
            // when it is negative. The second field is passed as subMoney.
            RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_ZHANMENGBUILDUPLEVEL, e => NotifyBuildingLevelUpSucess(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1])));
        }

        //建筑升级按钮
        private const string Btn_UpZhanMeng = "Btn_UpZhanMeng";
        //公会名称
        private const string Lbl_TeamName = "Lbl_TeamName";
        //盟主名
        private const string Lbl_MengZhuName = "Lbl_MengZhuName";
        //公会等级
        private const string Lbl_TeamLevel = "Lbl_TeamLevel";
        //公会人数
        private const string Lbl_TeamCount = "Lbl_TeamCount";
        //公会战功
        private const string Lbl_TeamZhanGong = "Lbl_TeamZhanGong";
        //公会战力
        private const string Lbl_TeamZhanLi = "Lbl_TeamZhanLi";
        //旗帜等级
        private const string Lbl_QiZhiLevel = "Lbl_QiZhiLevel";
        //维护费用
        private const string Lbl_TeamJingGao = "Lbl_TeamJingGao";
        //升级费用
        private const string Lbl_UpCostMoney = "Lbl_UpCostMoney";
        //旗帜显示
        private const string Model3DShow = "Model3DShow";
        //精英福利
        private const string GiftPanel = "GiftPanel";
        //公会公告输入框
        private const string GongGao_Input = "GongGao_Input";
        //升级面板
        private const string CostPanel = "CostPanel";

        private TMButton m_Btn_UpZhanMeng;
        private UILabel m_Lbl_TeamName;
        private UILabel m_Lbl_MengZhuName;
        private UILabel m_Lbl_TeamLevel;
        private UILabel m_Lbl_TeamCount;
        private UILabel m_Lbl_TeamZhanGong;
        private UILabel m_Lbl_TeamZhanLi;
        private UILabel m_Lbl_QiZhiLevel;
        private UILabel m_Lbl_TeamJingGao;
        private UILabel m_Lbl_UpCostMoney;
        private GameObject m_Model3DShow;
        private GameObject m_GiftPanel;
        private GameObject m_GongGao_Input;
        private GameObject m_CostPanel;
        //建筑物及升级所用ZiJin
        private DictionaryView<int, BangHuiShenJiVO> DicBH;
        private UIInput m_gonggao_Input;
        /// <summary>
        /// Holds the last detail data received. The bulletin submit handler does nothing while this
        /// is null.
        /// </summary>
        private BangHuiDetailData MyBangHuiDetailData;

        Modal3DShow m_Modal3DShow;
        /// <summary>
        /// Set only by DisplayUpInfo. The upgrade click requests this value plus one, so at level 3
        /// it asks for 4. Before any details arrive it is 0, and a click would request level 1.
        /// </summary>
        private int CurrentLevel;
        /// <summary>
        /// Copied from the detail data in RefreshZhanMengInfo before DisplayUpInfo runs, because
        /// DisplayUpInfo compares it against the upgrade cost.
        /// </summary>
        private int TotalMoney;

        #region override
        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_FightTeamHouse;
        }
        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
            
        }
        public override void Open()
        {
            // The full-screen flag is set before base.Open. An already open instance is closed
            // first, so the open sequence runs from a clean state.
            m_bIsFullScreenUI = true;

            if (isOpen())
            {
                Close();
            }

            base.Open();
            LoadUIByPath(UIConst.UI_FightTeamHouse_PATH);
            OpenForm();
            RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Mainmenu_OpenAlliance", 1f, 0f, false);
        }
        /// <summary>
        /// The empty override means nothing extra runs when loading finishes. All setup happens in
        /// InitializeComponent.
        /// </summary>
        protected override void OnUILoadFinish(bool bSuccess){}
        public override void Close(){
            base.Close();
        }

        /// <summary>
        /// On a failed load the window closes itself. Otherwise it binds widgets by name, wires the
        /// upgrade click, rebuilds the level map and sends the detail query.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {
            if (!bSuccess)
            {
                Close();
                return;
            }
           
            m_Btn_UpZhanMeng = GetTMButton(Btn_UpZhanMeng);
            m_Lbl_TeamName = GetLabel(Lbl_TeamName);
            m_Lbl_MengZhuName = GetLabel(Lbl_MengZhuName);
            m_Lbl_TeamLevel = GetLabel(Lbl_TeamLevel);
            m_Lbl_TeamCount = GetLabel(Lbl_TeamCount);
            m_Lbl_TeamZhanGong = GetLabel(Lbl_TeamZhanGong);
            m_Lbl_TeamZhanLi = GetLabel(Lbl_TeamZhanLi);
            m_Lbl_QiZhiLevel = GetLabel(Lbl_QiZhiLevel);
            m_Lbl_TeamJingGao = GetLabel(Lbl_TeamJingGao);
            m_Lbl_UpCostMoney = GetLabel(Lbl_UpCostMoney);
            m_Model3DShow = GetGameObject(Model3DShow);
            m_GiftPanel = GetGameObject(GiftPanel);
            m_GongGao_Input = GetGameObject(GongGao_Input);
            m_CostPanel = GetGameObject(CostPanel);

            m_gonggao_Input = m_GongGao_Input.GetComponent<UIInput>();
            m_Modal3DShow = m_Model3DShow.GetComponent<Modal3DShow>();
            m_Btn_UpZhanMeng.MouseLeftButtonUp = delegate(GameObject s)
            {
                Global.Game.SpriteZhanMengBuildLevelUpCmd(Global.Data.roleData.Faction, CurrentLevel + 1);
                
            };
            InitBuildParams();
            Global.Game.SpriteQueryBangHuiDetail(Global.Data.roleData.Faction);
        }


        #endregion
        /// <summary>
        /// Rebuilds the map each time it is called. One entry is added per config row, keyed by the
        /// row's ID.
        /// </summary>
        void InitBuildParams()
        {
            DicBH = new DictionaryView<int, BangHuiShenJiVO>();
            ListView<BangHuiShenJiVO> list = BangHuiShenJiVO.GetAllData();
            int level = 0;
            BangHuiShenJiVO shenJiVO = null;
            for (int i = 0; i < list.Count; i++)
			{
			shenJiVO = list[i];
            level = shenJiVO.ID;
            DicBH.Add(level, shenJiVO);
			}
        }

        /// <summary>
        /// 显示模型
        /// </summary>
        /// <param name="level"></param>
        private void Show3dModel(int level)
        {
            // Only child 0 is destroyed before the new flag is loaded. Any further children stay.
            if (m_Model3DShow.transform.childCount > 0)
            {
                GameObject.Destroy(m_Model3DShow.transform.GetChild(0).gameObject);
            }
            BangHuiShenJiVO info = BangHuiShenJiVO.GetData(level);
            // The bundle extension is stripped and the name is placed under UIModel/. For example,
            // "flag_a.unity3d" becomes "UIModel/flag_a".
            string name = info.FlagName.Replace(".unity3d", string.Empty);
            name = "UIModel/" + name;
            UIHelper.LoadModelResource(m_Model3DShow.GetComponent<Modal3DShow>(), name,1f,null, true,false,false);
        }


        public void RefreshZhanMengInfo(BangHuiDetailData myBangHuiDetailData)
        {
            // With null data a hint is shown and every label keeps its previous value.
            if (myBangHuiDetailData == null)
            {
                Super.HintMainText(Localization.Get("STR_YAOCHAKANDEZHANMENG2575"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return;
            }
            this.MyBangHuiDetailData = myBangHuiDetailData;
            m_gonggao_Input.value = myBangHuiDetailData.BHBulletin;
            // Only the leader, or a member whose rank value is 2, can edit the bulletin. The
            // collider controls whether the input can be clicked at all.
            if (Global.IsBangHuiLeader(Global.Data.roleData, myBangHuiDetailData) || Global.GetBangHuiZhiWuByRoleID(Global.Data.roleData, myBangHuiDetailData) == 2)
            {
                m_gonggao_Input.GetComponent<BoxCollider>().enabled=true;
                // The prompt text is written into the input's value itself, not shown as a
                // separate hint.
                if (m_gonggao_Input.value == string.Empty)
                {
                    m_gonggao_Input.value = Localization.Get("STR_QINGSHURUGAOSHINEI5879");
                }


                // Clearing before adding keeps exactly one submit handler, however many times the
                // data is refreshed.
                m_gonggao_Input.onSubmit.Clear();
                m_gonggao_Input.onSubmit.Add(new EventDelegate(this.OnSubmitGongGaoInput));
            }
            else
            {
                m_gonggao_Input.GetComponent<BoxCollider>().enabled=false;
                if (m_gonggao_Input.value == string.Empty)
                {
                    m_gonggao_Input.value = Localization.Get("STR_ZANWUGAOSHI5880");
                }
            }           
            // For zone 12 and the name Wolf this shows "s12.Wolf[-]". The [-] is the NGUI tag that
            // closes a colour.
            m_Lbl_TeamName.text = "s" + myBangHuiDetailData.ZoneID + "." + myBangHuiDetailData.BHName + "[-]";
            m_Lbl_MengZhuName.text = Global.FormatRoleName(myBangHuiDetailData.ZoneID,myBangHuiDetailData.BZRoleName);
            m_Lbl_TeamLevel.text = myBangHuiDetailData.QiLevel + Localization.Get("STR_JI477");
            // The member cap shown is the fixed number 30.
            m_Lbl_TeamCount.text = myBangHuiDetailData.TotalNum + "/30";
            m_Lbl_TeamZhanGong.text = myBangHuiDetailData.TotalMoney + "";
            m_Lbl_TeamZhanLi.text = myBangHuiDetailData.TotalCombatForce + "";
            Show3dModel(myBangHuiDetailData.QiLevel);
            m_Lbl_TeamJingGao.text = Global.ZhanMengWeiHuXiaoHao+"";
            // This must run before DisplayUpInfo, which reads TotalMoney to decide whether the
            // button is enabled.
            TotalMoney = myBangHuiDetailData.TotalMoney;
            DisplayUpInfo(myBangHuiDetailData.QiLevel);
            // This runs after DisplayUpInfo, so this role check decides the cost panel's final
            // visibility.
            m_CostPanel.SetActive(myBangHuiDetailData.BZRoleID == Global.Data.roleData.RoleID || Global.GetBangHuiZhiWuByRoleID(Global.Data.roleData, myBangHuiDetailData) == 2);
        }

        /// <summary>
        /// 显示当前级别
        /// </summary>
        /// <param name="Lv"></param>
        public void DisplayUpInfo(int Lv)
        {
            // The upgrade button's target level comes from this value, so each call also moves
            // what the next click requests.
            CurrentLevel = Lv;
            m_Lbl_QiZhiLevel.text = string.Format(Localization.Get("STR_ZHANMENGQIZHIJI5909"), Lv);
            m_Lbl_TeamLevel.text = Lv + Localization.Get("STR_JI477");
            ListView<BangHuiShenJiVO> list = BangHuiShenJiVO.GetAllData();
            if (list == null)
            {
                return;
            }
            // The last config row's ID is taken as the top level. At that level the cost panel
            // hides and the button is disabled.
            int count = list[list.Count - 1].ID;
            if (count == Lv)
            {
                m_CostPanel.SetActive(false);
                m_Btn_UpZhanMeng.isEnabled = false;
            }
            else
            {
                // The cost is read from the row whose ID equals the current level. For example, at
                // Lv 2 with ShengJiZiJin "500", the label shows 500. If TotalMoney is 400 the
                // button is disabled and the cost is drawn in the first colour. If no row matches,
                // Need stays 0 and the button is enabled.
                int Need = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    if (Lv == list[i].ID)
                    {
                        Need = int.Parse(list[i].ShengJiZiJin);
                        break;
                    }
                }
                m_Lbl_UpCostMoney.text = Need + "";
                if (TotalMoney < Need)
                {
                    m_Btn_UpZhanMeng.isEnabled = false;
                    m_Lbl_UpCostMoney.color = TMUITool.HexToColorEx(0x9E2D1E);
                }
                else
                {
                    m_Btn_UpZhanMeng.isEnabled = true;
                    m_Lbl_UpCostMoney.color = TMUITool.HexToColorEx(0xE1D4A9);
                }
            }
        }


        #region 处理gonggao_Input

        /// <summary>
        /// Bound to the input's onSubmit, so it runs when the text is submitted, not on every edit.
        /// </summary>
        void OnSubmitGongGaoInput()
        {
            // Nothing is sent before faction details have been received.
            if (this.MyBangHuiDetailData == null)
            {
                return;
            }

            string inputNotice = m_gonggao_Input.value;

            //检查是否共感脏词汇
            if (Global.IncludeReplaceFilterFileds(inputNotice))
            {
                // Locally filtered words are replaced, and the replaced text is written back into
                // the input.
                inputNotice = Global.ReplaceFilterFileds(inputNotice);
                m_gonggao_Input.value = inputNotice;
            }

            //公告长度限制
            if (inputNotice.Length > 100)
            {
                Super.HintMainText(Localization.Get("STR_NINSHURUDEZHANMENG2423"),0, MainHintLogic.HintIconType.Goods, -1, -1);
                return;
            }

            // The remote filter answers through this callback. A positive ret is a service error,
            // shown with its code and message. A positive is_dirty rejects the text.
            WordsFilterMgr.ExecWordsFilter(inputNotice, delegate(object content, ExecWordsFilterEventArgs result)
            {
                if (result.ret > 0)
                {
                    Super.HintMainText(string.Format(Localization.Get("STR_YUGUOLVCIFUWU2426"), result.ret, result.msg), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return;
                }

                if (result.is_dirty > 0)
                {
                    Super.HintMainText(Localization.Get("STR_ZHANMENGGONGGAOBUNENG2559"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    return;
                }

                //修改成功
                inputNotice = result.msg;
                //存数据库特殊字符
                inputNotice = Global.StringReplaceAll(inputNotice, "'", string.Empty);
                // These characters, including the full-width colon, are removed from the bulletin
                // before sending.
                inputNotice = Global.StringReplaceAll(inputNotice, "|", string.Empty);
                inputNotice = Global.StringReplaceAll(inputNotice, "$", string.Empty);
                inputNotice = Global.StringReplaceAll(inputNotice, ":", string.Empty);
                inputNotice = Global.StringReplaceAll(inputNotice, "：", string.Empty);
                // The send is followed by an update of the cached detail data. The input still
                // shows the text from before stripping.
                Global.Game.SpriteUpdateBangHuiBulletinMsg(MyBangHuiDetailData.BHID, inputNotice);
                MyBangHuiDetailData.BHBulletin = inputNotice;
            });
        }

        #endregion

        /// <summary>
        /// 建筑升级结果
        /// </summary>
        /// <param name="newLevel"></param>
        /// <param name="subMoney"></param>
        public void NotifyBuildingLevelUpSucess(int newLevel, int subMoney)
        {
            // Negative levels are error codes, and each one maps to a localized message. An
            // unknown code such as -7 shows the generic text followed by "-7]". The -1120 message
            // includes the maintenance cost. State is left unchanged.
            if (newLevel < 0)
            {
                string msg = string.Empty;
                switch (newLevel)
                {
                    case -1:
                        msg = Localization.Get("STR_FEIZHANMENGCHENGYUAN2584");
                        break;
                    case -3:
                        msg = Localization.Get("STR_PEIZHIXIANGCUOWU2585");
                        break;
                    case -1000:
                        msg = Localization.Get("STR_GAIZHANMENGBUCUNZAI2586");
                        break;
                    case -9368:
                        msg = Localization.Get("STR_ZHIYOUMENGZHUNENGJIN2490");
                        break;
                    case -1005:
                        msg = Localization.Get("STR_ZHANMENGJIANZHUJIBIE2587");
                        break;
                    case -1110:
                        msg = Localization.Get("STR_ZHANMENGZIJINBUZU2588");
                        break;
                    case -1120:
                        msg = Localization.Get("STR_ZHANMENGZIJINGUODI2589") + Global.ZhanMengWeiHuXiaoHao + Localization.Get("STR_DECAOZUOBUNENGZHI2590");
                        break;
                    case -1210:
                        msg = Localization.Get("STR_SHENGJISUOXUYAODE2591");
                        break;
                        
                    default:
                        msg = Localization.Get("STR_QITACUOWUCUOWU2592") + newLevel + "]";
                        break;
                }
                Super.HintMainText(msg, 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return;
            }
            // On success the details are queried again. DisplayUpInfo then updates the level
            // labels and the cost right away, using the TotalMoney value held at that moment.
            Global.Game.SpriteQueryBangHuiDetail(Global.Data.roleData.Faction);
            
            //刷新数据
            DisplayUpInfo(newLevel);

        }


    }
