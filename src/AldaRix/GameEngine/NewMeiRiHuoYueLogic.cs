/*
 * Drives a full-screen window that lists one row per configured activity plus five chests, all
 * measured against an accumulated point total. Open loads the layout, and InitializeComponent
 * binds the widgets, sets every chest to "NoActive", loads both config lists and asks the server
 * for the day's data. The reply enters InitDailyActiveInfo, which rebuilds the rows, sums
 * nowHuoYue, sets the progress target and sets chest states through SetLeftUI. Row and chest
 * clicks send claim requests, and the replies come back through the observers registered in
 * RegisterSocketEvent, which patch the view or request fresh data. Update eases the slider and
 * requests data again after the day changes.
 */
using System;
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using UnityEngine;
using AldaRix.Common;
using Server.Data;
using AldaRix.GameFramework.Logic;
using AldaRix.GameFramework;

namespace AldaRix.GameEngine
{
    public class NewMeiRiHuoYueLogic : SelroRel
    {
        /// <summary>
        /// 注册网络通信处理函数: the day's activity (DailyActiveData), the answers to taking an activity award
        /// (awardID:error) and a right award (activeID:param) reach the window while it is open.
        /// </summary>
        protected override void RegisterSocketEvent()
        {
            base.RegisterSocketEvent();
            RegisterObserver((int)TCPGameServerCmd.CMD_SPR_MRHY_SEND_CS, e => InitDailyActiveInfo(DataHelperEx.BytesToObject<DailyActiveData>(e.bytesData, 0, e.bytesData.Length)));
            // fields[0] is a 1-based chest number, which FuWuQiMsg reduces by one before indexing
            // AwardGeted; fields[1] is the result code that picks the hint.
            RegisterObserver((int)TCPGameServerCmd.CMD_SPR_MRHY_GIFT_GOT, e => FuWuQiMsg(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1])));
            RegisterObserver((int)TCPGameServerCmd.CMD_SPR_ACTIVITY_MRHY_AWARD_REQUEST, e => RightLingQuFunction_SeverReturn(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1])));
        }

        GameObject m_MeiRiHuoYuePartItem;
        UIGrid m_items;
        GameObject m_TMSlider_FillType;
        GameObject m_Goods;
        UILabel m_NowHuoYueLable;
        GameObject m_AwardPanel;
        UITable m_AwardGrid;
        /// <summary>
        /// Fixed total that spans the slider's scaled range; only the progress formula in
        /// InitDailyActiveInfo reads it.
        /// </summary>
        int needHuoYue=150;




        /// <summary>
        /// Chest buttons are bound by the names BtnBaoxiang_0 to _4, and the digit after '_' is the
        /// index that ClickBaoXiang, LingQuFunction and FuWuQiMsg parse back out of the name.
        /// </summary>
        TMButton[] m_BtnBaoxiang=new TMButton[5];
        Vector2[] BaoXiangPosition=new Vector2[5];
        /// <summary>
        /// Rebuilt from zero on every data reply, then compared with each chest's NeedhuoYue in
        /// SetLeftUI.
        /// </summary>
        int nowHuoYue;
        private ListView<GoodsIcon> goodsIconList = new ListView<GoodsIcon>();
        DictionaryView<Int32, GameObject> ExistObj = new DictionaryView<Int32, GameObject>();
        /// <summary>
        /// One row per chest: column 0 holds a button name and column 1 holds the state string
        /// ClickBaoXiang dispatches on, which moves among "NoActive", "IsActive" and "IsGeted".
        /// </summary>
        public string[,] AwardGeted = new string[5, 2];
        /// <summary>
        /// Chest clicked last; FuWuQiMsg restyles this chest when the claim reply arrives, so it
        /// has to be set before LingQuFunction sends the request.
        /// </summary>
        TMButton NowSelectBaoXiang;
        /// <summary>
        /// Day of month at the last request; Update compares against it to notice a new day.
        /// </summary>
        int nowDay;
        /// <summary>
        /// When true, the next PlayAnimation staggers the row tweens; when false, it snaps rows to
        /// full size. A right-side claim clears it, so the refreshed list does not replay the
        /// entrance.
        /// </summary>
        bool canPlayAnim = false;
        /// <summary>
        /// Chest config, indexed by chest position 0–4 in OpenAwardPanel, SetLeftUI and FuWuQiMsg,
        /// so it needs at least five entries.
        /// </summary>
        ListView<DailyActiveAwardVO> dailyActiveAwardVO;
        public NewMeiRiHuoYueLogic() { }
        /// <summary>
        /// UI 窗口类型
        /// </summary>
        /// <returns></returns>
        public override E_UIWindows_Type UIWinowsType()
        {
            return E_UIWindows_Type.E_UIWindows_MeiRiHuoYue;
        }

        /// <summary>
        /// UI 窗口层级
        /// </summary>
        /// <returns></returns>
        public override E_UIWindow_Level UIWindowLevel()
        {
            return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
        }

        public override void Open()
        {
            m_bIsFullScreenUI = true;

            // An open window is closed first, so the layout load and the data request run again
            // from the start.
            if (isOpen())
            {
                Close();
            }

            base.Open();

            m_nWindowAllColse = true;

            LoadUIByPath(UIConst.MEIRIHUOYUE_PATH);

            this.OpenForm();


        
        }

        public override void Close()
        {
            base.Close();
        }

        /// <summary>
        /// Activity row config; SetRightAwardItem indexes it by a row's ID minus one, so each ID
        /// has to match its 1-based position in this list.
        /// </summary>
        ListView<DailyActiveInforVO> ActiveInforVoList;


        /// <summary>
        /// Runs after the layout load. The server request is sent last because its reply handler
        /// reads the widgets and both config lists gathered here.
        /// </summary>
        protected override void InitializeComponent(bool bSuccess)
        {

            canPlayAnim = true;
            ActiveInforVoList = DailyActiveInforVO.GetAllInfoData(); 
            if (!bSuccess)
            {
                Close();
                return;
            }


            m_MeiRiHuoYuePartItem = GetGameObject("MeiRiHuoYuePartItem");
            m_Goods = GetGameObject("Goods");
            m_items = GetGrid("items");
            m_TMSlider_FillType = GetGameObject("TMSlider_FillType");
            m_NowHuoYueLable = GetLabel("NowHuoYueLable");

            m_AwardGrid = GetTable("AwardGrid");

            m_AwardPanel = GetGameObject("AwardPanel");
            UIEventListener.Get(m_AwardPanel.transform.FindChild("Sprite").gameObject).onClick = ClickObj;

            m_BtnBaoxiang[0] = GetTMButton("BtnBaoxiang_0");
            m_BtnBaoxiang[1] = GetTMButton("BtnBaoxiang_1");
            m_BtnBaoxiang[2] = GetTMButton("BtnBaoxiang_2");
            m_BtnBaoxiang[3] = GetTMButton("BtnBaoxiang_3");
            m_BtnBaoxiang[4] = GetTMButton("BtnBaoxiang_4");

            for (int i = 0; i < m_BtnBaoxiang.Length; i++)
            {
                m_BtnBaoxiang[i].MouseLeftButtonUp = (GameObject s) => { ClickBaoXiang(s); };
            }

            m_aTMPanel.Callback = ((bShow) =>
            {
                if (bShow == true)
                {
                    OnEnalbeCallBack();
                }
                return;
            });

            /*宝箱摆放处*/
           BaoXiangPosition[0] = new Vector2(-457.5f,27.6f);
           BaoXiangPosition[1] = new Vector2(-326.4f,222.9f);
           BaoXiangPosition[2] = new Vector2(-85.4f,215.5f);
           BaoXiangPosition[3] = new Vector2(34.9f,18.6f);
           BaoXiangPosition[4] = new Vector2(-16.5f,-147.4f);

            //宝箱未杜不可领取
            AwardGeted[0, 0] = "BtnBaoxiang";
            AwardGeted[1, 0] = "BtnBaoxiang1";
            AwardGeted[2, 0] = "BtnBaoxiang2";
            AwardGeted[3, 0] = "BtnBaoxiang3";
            AwardGeted[4, 0] = "BtnBaoxiang4";
            for(int i = 0; i < 5; i++)
            {
                AwardGeted[i ,1]="NoActive";
            }

            dailyActiveAwardVO = DailyActiveAwardVO.GetAllAwardData();
            nowDay = Global.GetCorrectDateTime().Day;
            //请求数据
            GameInstance.Game.GetMeiRiHuoYueInfo();


        }


        /// <summary>
        /// Runs when the panel reports it is shown, so the rows scale in again on each show.
        /// </summary>
        void OnEnalbeCallBack()
        {
            PlayAnimation();
        }



        /// <summary>
        /// Destroys every reward icon that OpenAwardPanel placed and hides the panel, so the next
        /// opening starts with an empty grid. obj defaults to null, which lets LingQuFunction call
        /// it directly.
        /// </summary>
        void ClickObj(GameObject obj = null)
        {
            for (int j = 0; j < m_AwardGrid.transform.childCount; j++)
            {
                UnityEngine.Object.Destroy(m_AwardGrid.transform.GetChild(j).gameObject);
            }
            m_AwardPanel.SetActive(false);
        }

        void ClickBaoXiang(GameObject BaoXiangName)
        {
            // On a cross-server map, chest clicks stop here with a hint before any state is
            // touched.
            if (Global.isKuaFuMap(-1, true))//跨服开关
            {
                
                MainHintLogic.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
                return;
            }
            NowSelectBaoXiang = BaoXiangName.GetComponent<TMButton>();
           // A button named "BtnBaoxiang_3" splits to index 3, which selects its row in
           // AwardGeted.
           int Index = Convert.ToInt32(GetStringSplit('_', BaoXiangName.name)[1]);
           // Chests not yet reached only preview their rewards, reached chests send a claim, and
           // claimed chests ignore the click.
           if (AwardGeted[Index, 1] == "NoActive")
           {
               OpenAwardPanel(BaoXiangName);
           }
           else if (AwardGeted[Index, 1] == "IsActive")
           {
               LingQuFunction();
           }
           else if (AwardGeted[Index, 1] == "IsGeted")
           {
               return;
           }
        }

        /// <summary>
        /// Parses the chest's GoodsID string and adds one icon per item under the award grid, each
        /// showing a goods tip on click; ClickObj removes these icons again.
        /// </summary>
        private void OpenAwardPanel(GameObject BaoXiangName)
        {
            m_AwardPanel.SetActive(true);
            // The index comes from the button name, as in ClickBaoXiang, and selects the chest's
            // config entry.
            int BaoXiangID = Convert.ToInt32(GetStringSplit('_', BaoXiangName.name)[1]);
           List<GoodsData> tlist = null;
                 tlist = UIHelper.ParseRewardGoodsList(dailyActiveAwardVO[BaoXiangID ].GoodsID, 0, int.MaxValue);
         
            for (int i = 0; i< tlist.Count; i++)
            {
                 GoodsIcon _icon = GetGoodsIcon(tlist[i]);
                _icon.SetIconParent(m_AwardGrid.transform);
                _icon.OnMouseButtonUp = (delegate(GameObject s)
                {
                    TMTools.ShowTip(_icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, _icon.goodsData, true, null, false, true);
                });
            }
            m_AwardGrid.Reposition();
            SetAwardPanelState(AwardGeted[BaoXiangID, 1]);
         
        }
        void SetAwardPanelState(string state)
        {
            m_AwardPanel.transform.FindChild("IsSucess").gameObject.SetActive(false);
            m_AwardPanel.transform.FindChild("CanNot").gameObject.SetActive(true);
        }
        /// <summary>
        /// Maps chest index 0–4 to consecutive config values; any other index falls back to the
        /// value for 0.
        /// </summary>
        private int GetBaoXiangID(int IndexBaoXiang)
        {
            switch (IndexBaoXiang)
            {
                case 0:
                    return 62011;
                case 1:
                    return 62012;
                case 2:
                    return 62013;
                case 3:
                    return 62014;
                case 4:
                    return 62015;
                default:
                    return 62011;

            }

        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="data"></param>
        public void InitDailyActiveInfo(DailyActiveData data)
        {
            // Rebuilds the rows and the total on each reply. Rows are collected into three lists
            // so they can be parented in this order: claimable first, then unfinished, then
            // claimed.
            nowHuoYue = 0;
            m_items.Clear();
            List<GameObject> myWnon = new List<GameObject>();
            List<GameObject> buyilingqu = new List<GameObject>();
            List<GameObject> yilingqu = new List<GameObject>();

            for (int i = 0; i < ActiveInforVoList.Count; i++)
            {
                // Rows with DailyActiveID 2018 appear only while ShareManager.ShareOpen is true.
                if (ActiveInforVoList[i].DailyActiveID==2018)
                {
                    if(!ShareManager.ShareOpen)
                        continue;
                }
                bool isLingQu = false;
                Vector3 size = m_MeiRiHuoYuePartItem.transform.localScale;
                GameObject Clone_M_items = UnityEngine.Object.Instantiate(m_MeiRiHuoYuePartItem.gameObject) as GameObject;
                Clone_M_items.transform.localScale = size;
                // The clone's name joins Link, SystemOpenID, Tiaozhuan, ID and DailyActiveID with
                // commas. m_BtnGoTo_Click reads fields 0–2, SetRightAwardItem reads field 3 and
                // RightLingQuFunction_SeverReturn reads field 4, so this order has to stay in step
                // with all three.
                Clone_M_items.name = string.Format("{0},{1},{2},{3},{4}", ActiveInforVoList[i].Link, ActiveInforVoList[i].SystemOpenID, ActiveInforVoList[i].Tiaozhuan, ActiveInforVoList[i].ID, ActiveInforVoList[i].DailyActiveID);
                Clone_M_items.SetActive(true);
                UILabel name = GetLabel("name", Clone_M_items);
                name.text = ActiveInforVoList[i].Name;
                UILabel huoyuezhi = GetLabel("huoyuezhi", Clone_M_items);
                huoyuezhi.text = ActiveInforVoList[i].Award.ToString();
                TMButton tm_NotLingquButton = GetTMButton("BtnGoTo", Clone_M_items);
                tm_NotLingquButton.MouseLeftButtonUp = (GameObject s) => { m_BtnGoTo_Click(Clone_M_items); };

                UILabel count = GetLabel("count", Clone_M_items);
                TMButton lingquButton = GetTMButton("RightBtnLingqu", Clone_M_items);
                GameObject yilingquObj = GetGameObject("YiLingQu", Clone_M_items);
                GameObject hongdian = GetGameObject("HongDian", Clone_M_items);

                DailyActiveItemData daID = null;
                // Finds this row's progress in the reply by DailyActiveID and renames the claim
                // button to that ID, so its click handler can send it. With no match, the row
                // shows "(0/Need)" and stays unfinished.
                for (int j = 0; j < data.ItemDatas.Count; j++)
                {
                    if (data.ItemDatas[j].ItemID == ActiveInforVoList[i].DailyActiveID)
                    {
                        lingquButton.name = data.ItemDatas[j].ItemID.ToString();
                        daID = data.ItemDatas[j];
                        break;
                    }
                }
                if (daID != null)
                {
                    // Example: Param1 5 with Need 5 makes the row claimable and shows "(5/5)".
                    if (daID.Param1 >= ActiveInforVoList[i].Need)
                        isLingQu = true;
                    
                    count.text = "(" + daID.Param1.ToString() + "/" + ActiveInforVoList[i].Need.ToString() + ")";

                }
                else
                {
                    count.text = "(0" + "/" + ActiveInforVoList[i].Need.ToString() + ")";
                }

                // Param2 == 1 marks a row as claimed, and only claimed rows add to the total. For
                // IDs 2010 and 2020 the Award counts once when Param1 reaches Need; for every
                // other ID it is multiplied by Param1, so Award 10 with Param1 3 adds 30.
                if (daID != null && daID.Param2 == 1)//完成领取奖励
                {
                    if (ActiveInforVoList[i].DailyActiveID == 2010 || ActiveInforVoList[i].DailyActiveID == 2020)
                    {
                        Debug.Log(daID.Param1 + "aa" + ActiveInforVoList[i].Need);
                        if (daID.Param1 >= ActiveInforVoList[i].Need)
                        {
                            nowHuoYue += ActiveInforVoList[i].Award;
                        }
                    }
                    else
                    {
                        nowHuoYue += ActiveInforVoList[i].Award * daID.Param1;
                    }

                    tm_NotLingquButton.gameObject.SetActive(false); 
                    lingquButton.gameObject.SetActive(false);
                    yilingquObj.gameObject.SetActive(true);
                    hongdian.SetActive(false);
                    yilingqu.Add(Clone_M_items);
                }
                else if (isLingQu)//领取右边奖励
                {
                    lingquButton.MouseLeftButtonUp = (GameObject s) => { RightLingQuFunction(s.name); };

                    tm_NotLingquButton.gameObject.SetActive(false); 
                    lingquButton.gameObject.SetActive(true);
                    yilingquObj.gameObject.SetActive(false);
                    hongdian.SetActive(true);
                    buyilingqu.Add(Clone_M_items);
                }
                else                    //未领取左边奖励
                {
                    tm_NotLingquButton.gameObject.SetActive(true);
                    lingquButton.gameObject.SetActive(false);
                    yilingquObj.gameObject.SetActive(false);
                    hongdian.SetActive(false);
                    myWnon.Add(Clone_M_items);
                }
            }
            isRefresh = true;
            // Maps the total onto the slider target. With needHuoYue 150, a total of 0 gives
            // 28.3/360 ≈ 0.079, 75 gives (151.7 + 28.3)/360 = 0.5, and 150 gives 331.7/360 ≈
            // 0.921. SetTarget eases toward this value while isRefresh is set.
            lastValue = (((float)nowHuoYue * 303.4f / needHuoYue) + 28.3f) / 360;
            m_NowHuoYueLable.text = nowHuoYue.ToString();
            for (int i = 0; i < buyilingqu.Count; i++)
            {
                buyilingqu[i].transform.parent = m_items.transform;
                // Rows start flattened on Y so PlayAnimation can scale them in; the two loops
                // below repeat the same setup.
                buyilingqu[i].transform.localScale = new Vector3(1, 0, 1);
                SetRightAwardItem(buyilingqu[i]);

            }
            for (int i = 0; i < myWnon.Count; i++)
            {
                myWnon[i].transform.parent = m_items.transform;
                myWnon[i].transform.localScale = new Vector3(1, 0, 1);
                SetRightAwardItem(myWnon[i]);
            }
            for (int i = 0; i < yilingqu.Count; i++)
            {
                yilingqu[i].transform.parent = m_items.transform;
                yilingqu[i].transform.localScale = new Vector3(1, 0, 1);
                SetRightAwardItem(yilingqu[i]);
            }
            m_items.Reposition();
            // SetLeftUI has to run after the loop because it compares the chest thresholds with
            // the finished nowHuoYue.
            SetLeftUI(data);
            PlayAnimation();
        }
        bool isRefresh = false;
        float lastValue = 0;
        /// <summary>
        /// Called every frame from Update. Each call moves the slider by a deltaTime*6 fraction of
        /// the remaining gap toward lastValue, and isRefresh is cleared once the value equals the
        /// target.
        /// </summary>
        private void SetTarget()
        {
            if (isRefresh)
            {
                m_TMSlider_FillType.GetComponent<TMSlider>().value = Mathf.Lerp(m_TMSlider_FillType.GetComponent<TMSlider>().value, lastValue, Time.deltaTime *  6);
                if (m_TMSlider_FillType.GetComponent<TMSlider>().value == lastValue)
                    isRefresh = false;
            }
        }
        private void SetRightAwardItem(GameObject obj)
        {

            UIGrid m_GridGoods = GetGrid("GridGoods", obj);
            // Field 3 of the row name is the config ID, so ID 1 reads list entry 0. Its AwardItem
            // string becomes scaled-down reward icons under the row's GridGoods, each showing a
            // goods tip on click.
            string liststr = ActiveInforVoList[Convert.ToInt32(GetStringSplit(',', obj.name)[3]) - 1].AwardItem;
            List<GoodsData> tlist = null;
            tlist = UIHelper.ParseRewardGoodsList(liststr, 0, int.MaxValue);
            for (int i = 0; i < tlist.Count; i++)
            {
                GoodsIcon _icon = GetGoodsIcon(tlist[i]);
                // Without a GridGoods child the icon keeps its default parent, but its scale and
                // tip are still set.
                if (m_GridGoods != null)
                _icon.SetIconParent(m_GridGoods.transform);
                _icon.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
                _icon.OnMouseButtonUp = (delegate(GameObject s)
                {
                    TMTools.ShowTip(_icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, _icon.goodsData, true, null, false, true);
                });
            }
        }

        /// <summary>
        /// Plays the TweenScale on every row with a delay of 0.5 s plus 0.1 s per position, so the
        /// third row starts at 0.7 s. When animation is off, it sets every row to full scale
        /// instead. Either way, it re-enables animation for the next call.
        /// </summary>
        public void PlayAnimation()
        {
            if (canPlayAnim)
            {
                int count = 0;
                for (int i = 0; i < m_items.transform.childCount; i++)
                {
                    TweenScale tween = m_items.transform.GetChild(i).GetComponent<TweenScale>();
                    tween.delay = 0.5f + count * 0.1f;
                    tween.PlayForward();
                    count++;
                }
            }
            else
            {
                for (int i = 0; i < m_items.transform.childCount; i++)
                {
                    m_items.transform.GetChild(i).transform.localScale = new Vector3(1, 1, 1);
                }
            }

            canPlayAnim = true;
        }


        /// <summary>
        /// 暂无用
        /// </summary>
        public int d
        {
            get { return 0; }
        }

        /// <summary>
        ///前往点击的按钮
        /// </summary>
        private void m_BtnGoTo_Click(GameObject s)
        {
            // Parses the row name written in InitDailyActiveInfo. Field 1 is checked as a function
            // ID, with a hint if that function is closed. Field 0 chooses the window to open, and
            // field 2 == "1" passes false instead of true as TMUITool.UI's third argument.
            if (Global.isKuaFuMap(-1, true))//跨服开关
            {
                
                MainHintLogic.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
                return;
            }
            if (UIHelper.IsGongNengOpenedOrHint((GongNengIDs)Convert.ToInt32(s.name.Split(',')[1])))
            {
                // For these function IDs, a role with Faction 0 gets a hint instead of the window.
                if (s.name.Split(',')[1] == "116" || s.name.Split(',')[1] == "75" || s.name.Split(',')[1] == "110" || s.name.Split(',')[1] == "310")
                {
                    if (Global.Data.roleData.Faction == 0)
                    {
                        MainHintLogic.HintMainText(Localization.Get("STR_SHANGWEIMANZUKAIQI6006"));
                    }
                    else if (s.name.Split(',')[2] == "1")
                    {
                        TMUITool.UI((E_UIWindows_Type)(short)Convert.ToInt16(s.name.Split(',')[0]), true, false, true);
                    }
                    else
                    {
                        TMUITool.UI((E_UIWindows_Type)(short)Convert.ToInt16(s.name.Split(',')[0]), true, true, true);
                    }
                }
                else if (Global.SafeConvertToInt32(s.name.Split(',')[0]) == 314)
                {
                    // Window value 314 goes through SheJiaoTeQuanUILogic instead of TMUITool.UI.
                    SheJiaoTeQuanUILogic.OpenSheJiaoTeQuanHandler();

                }
                else if (s.name.Split(',')[2] == "1")
                {
                    TMUITool.UI((E_UIWindows_Type)(short)Convert.ToInt16(s.name.Split(',')[0]), true, false, true);
                }
                else
                {
                    TMUITool.UI((E_UIWindows_Type)(short)Convert.ToInt16(s.name.Split(',')[0]), true, true, true);
                }
            }
        }

        void LingQuFunction()
        {
            // Closes the preview panel first, then sends the chest index plus one, so chest 0 is
            // requested as award 1. This matches the 1-based ids that FuWuQiMsg and HadGotAwardID
            // use.
            ClickObj();
            int baoxiangInde = Convert.ToInt32(GetStringSplit('_', NowSelectBaoXiang.name)[1]);
            GameInstance.Game.LingQuHuoYueReward(baoxiangInde + 1);
        }

        /// <summary>
        /// Handles the chest claim reply. On code 0 it marks award awardid-1 as claimed and
        /// switches the selected chest to its opened icon, with the effect and dot hidden. Codes
        /// 1–4 only show a hint, and any other code does nothing.
        /// </summary>
        public void FuWuQiMsg(int awardid, int errorCode)
        {
            if (errorCode == 0)
            {

                AwardGeted[awardid - 1, 1] = "IsGeted";
                int BaoxiangInde = Convert.ToInt32((GetStringSplit('_', NowSelectBaoXiang.name)[1]));
                m_BtnBaoxiang[BaoxiangInde].transform.FindChild("TaiZi").GetComponent<UISprite>().spriteName = "TaiZi";
                m_BtnBaoxiang[BaoxiangInde].transform.FindChild("BaoXiang").gameObject.SetActive(true);
                m_BtnBaoxiang[BaoxiangInde].transform.FindChild("BaoXiang").GetComponent<ShowNetImage>().URL = "NetImages/GameRes/MU2Images/Goods/" + dailyActiveAwardVO[BaoxiangInde].KaiXiangIcon + ".png";
                m_BtnBaoxiang[BaoxiangInde].transform.FindChild("JiHuoEffect").gameObject.SetActive(false);
                m_BtnBaoxiang[BaoxiangInde].transform.FindChild("HongDian").gameObject.SetActive(false);
                MainHintLogic.HintMainText(Localization.Get("STR_LINGQUCHENGGONG3138"));//领取成功

            }
            else if (errorCode == 1)
            {
                MainHintLogic.HintMainText(Localization.Get("STR_YILINGJIANG6007"));//该奖励已领取
            }
            else if (errorCode == 2)
            {
                MainHintLogic.HintMainText(Localization.Get("STR_PEIZHICUOWU4388"));//配置错误
            }
            else if (errorCode == 3)
            {
                MainHintLogic.HintMainText(Localization.Get("STR_HUOYUEDUBUGOU6008"));//活跃度不够
            }
            else if (errorCode == 4)
            {
                MainHintLogic.HintMainText(Localization.Get("STR_NINBEIBAOYIMAN6009"));//您背包已满
            }
        }

        /// <summary>
        /// DailyActiveID is the claim button's name, which InitDailyActiveInfo set to the row's
        /// ItemID.
        /// </summary>
        void RightLingQuFunction(string DailyActiveID)
        {
            if (Global.isKuaFuMap(-1, true))//跨服开关
            {
                MainHintLogic.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
                return;
            }
            GameInstance.Game.LingQuHuoYueRightReward(Convert.ToInt32(DailyActiveID));
        }

        /// <summary>
        /// Param2 1 finds the row whose name field 4 matches activeID, marks it claimed, turns
        /// animation off and requests fresh data so the totals and chests update. Values 0 and -1
        /// to -5 show hints; any other value is ignored.
        /// </summary>
        public void RightLingQuFunction_SeverReturn(int activeID, int Param2)
        {

            switch (Param2)
            {
                case 1:
                    for (int i = 0; i < m_items.transform.childCount; i++)
                    {
                        if (GetStringSplit(',', m_items.transform.GetChild(i).name)[4] == activeID.ToString())
                        {
                            // Child 3 of the row is taken as the claimed marker, so this depends
                            // on the prefab's child order.
                            GameObject YiLingQu = m_items.transform.GetChild(i).GetChild(3).gameObject;
                            YiLingQu.SetActive(true);
                            YiLingQu.GetComponent<TMButton>().isEnabled = false;
                            canPlayAnim = false;
                            //刷新界面
                             GameInstance.Game.GetMeiRiHuoYueInfo();
                        }
                    }
                    break;
                case -1:
                    MainHintLogic.HintMainText(Localization.Get("STR_BUCUNZAICICILING6010"));//不存在
                    break;
                case -2:
                    MainHintLogic.HintMainText(Localization.Get("STR_WANJIAHUANMEIJIHUO355"));
                    break;
                case -3:
                    MainHintLogic.HintMainText(Localization.Get("STR_HUANMEIDAOLINGQUCI6012"));
                    break;
                case -4:
                    MainHintLogic.HintMainText(Localization.Get("STR_YIJINGLINGQUGUOGAI6013"));//已经领取过该活动
                    break;
                case -5:
                    MainHintLogic.HintMainText(Localization.Get("STR_BEIBAOKONGJIANBUZU6014"));//背包空间不足
                    break;
                case 0:
                    MainHintLogic.HintMainText(Localization.Get("STR_LINGQUSHIBAI3448"));//领取失败
                    break;
            }
        }

        /// <summary>
        /// Sets each chest's label, image and AwardGeted state from the total and the reply's
        /// 1-based HadGotAwardID. Reached chests become "IsActive", and the second loop afterwards
        /// overrides claimed ones with "IsGeted" and the opened icon. Example: thresholds 30 and
        /// 60, a total of 40 and HadGotAwardID {1} leave chest 0 "IsGeted" and chest 1 "NoActive".
        /// </summary>
        private void SetLeftUI(DailyActiveData data)
        {
            GoodVO vo = null;
            for (int i = 0; i < m_BtnBaoxiang.Length; i++)
            {
                m_BtnBaoxiang[i].transform.FindChild("NeedHuoYueLable").GetComponent<UILabel>().text = dailyActiveAwardVO[i].NeedhuoYue.ToString();
                GameObject hongdian = m_BtnBaoxiang[i].transform.FindChild("HongDian").gameObject;
                vo = ConfigVO<GoodVO>.Instance.GetData(dailyActiveAwardVO[i].Goods);
                if (dailyActiveAwardVO[i].NeedhuoYue <= nowHuoYue)
                {
                    if (data.HadGotAwardID.Contains(i + 1))
                    {
                        m_BtnBaoxiang[i].transform.FindChild("JiHuoEffect").gameObject.SetActive(false);
                        m_BtnBaoxiang[i].transform.FindChild("BaoXiang").gameObject.SetActive(true);
                        hongdian.SetActive(false);
                    }
                    else
                    {
                        m_BtnBaoxiang[i].transform.FindChild("JiHuoEffect").gameObject.SetActive(true);
                        m_BtnBaoxiang[i].transform.FindChild("BaoXiang").gameObject.SetActive(false);
                        hongdian.SetActive(true);
                    }
                    AwardGeted[i, 1] = "IsActive";
                }
                else
                {
                    m_BtnBaoxiang[i].transform.FindChild("JiHuoEffect").gameObject.SetActive(false);
                    m_BtnBaoxiang[i].transform.FindChild("BaoXiang").gameObject.SetActive(true);
                    // Chests not yet reached show the icon of their configured Goods entry.
                    m_BtnBaoxiang[i].transform.FindChild("BaoXiang").GetComponent<ShowNetImage>().URL = "NetImages/GameRes/MU2Images/Goods/" + vo.IconCode + ".png";
                    hongdian.SetActive(false);
                    AwardGeted[i, 1] = "NoActive";
                }

            }
            for (int i = 0; i < 5; i++)
            {
                if (data.HadGotAwardID.Contains(i + 1))
                {
                    AwardGeted[i, 1] = "IsGeted";
                    m_BtnBaoxiang[i].transform.FindChild("BaoXiang").GetComponent<ShowNetImage>().URL = "NetImages/GameRes/MU2Images/Goods/" + dailyActiveAwardVO[i].KaiXiangIcon + ".png";
                }
            }
        }
        /// <summary>
        /// Resets the slider to zero once the layout finishes loading, so the first reply animates
        /// it upward.
        /// </summary>
        protected override void OnUILoadFinish(bool bSuccess)
        {
            m_TMSlider_FillType.GetComponent<TMSlider>().value = 0;
        }

       
        private string[] GetStringSplit(char s, string myStr)
        {
            string[] outStr;
            outStr = myStr.Split(s);
            return outStr;
        }

        /// <summary>
        /// Runs each frame. It eases the slider, then requests data again once the day of month
        /// differs from nowDay and the current second is at least 3, so the first request falls at
        /// 00:00:03 after midnight. Updating nowDay limits this to one request per day change.
        /// </summary>
        public override void Update(float deltaTime)
        {
            this.SetTarget();
                DateTime correctDateTime = Global.GetCorrectDateTime();

                if (correctDateTime.Day != nowDay

                    && correctDateTime.Second >= 3)
                {
                    Debug.Log("刷新界面啦！！！！！！");
                    nowDay = correctDateTime.Day;
                    GameInstance.Game.GetMeiRiHuoYueInfo();
                }
              
        }
    }
}
