/*
 * Runs the daily online-time reward tab: it shows one reward slot per config row, counts down each
 * slot's required online time, and sends the claim request. Opening the tab first asks the server
 * for gift info. The server's reply stores the claimed step in global data and calls
 * GetMeiRiZaiXianChouJiangNum, which rebuilds listItem and backtimeDic by slot index. Update then
 * calls UpdateOneSec about once a second to refresh the online-time label and each countdown, and
 * it flips slots to claimable as their time is reached. The claim button checks bag space against
 * the claimable count and sends the claim. The claim reply advances the step and marks the
 * finished slots with a tick.
 */
using System.Collections.Generic;
using UnityEngine;
using Client;
using Server.Data;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Data;
using AldaRix.UIEngine;

public class FuLiPartOnlineLogic : SelroRel
{
    #region 控件名字
    protected const string n_BtnGet = "BtnGet";    //领取按钮
    protected const string n_timelab = "TIME";     //时间标签
    protected const string n_item1 = "item1";      //预制体
    protected const string n_grid = "grid";
    protected const string n_HuoDongTipIcon = "HuoDongTipIcon"; //tip标签
    /// <summary>
    /// The names from here down are looked up inside each cloned reward item; the ones above are
    /// looked up on the window itself.
    /// </summary>
    protected const string n_time = "time";
    protected const string n_GoodsIcon = "GoodsIcon";           //商品
    protected const string n_zhezhao = "zhezhao";               //遮罩
    protected const string n_duigou = "duigou";                 //对钩
    protected const string n_shalou = "shalou";                 //沙漏

    #endregion

    #region 控件变量
    protected TMButton m_BtnGet;          //领取按钮
    protected UILabel m_timelab;          //时间标签
    /// <summary>
    /// Template object, cloned under the grid once per config row and reused across refreshes.
    /// </summary>
    protected GameObject m_item1;         //预制体
    protected UIGrid m_grid;
    protected GameObject m_HuoDongTipIcon;//Tip标签
    #endregion

    #region 从数据表中定义的数据

    /// <summary>
    /// Online seconds for today, computed on each refresh and compared with each slot's required
    /// minutes times 60 to decide whether that slot has been reached.
    /// </summary>
    public int m_nZaiXianShiChang = 0;

    /// <summary>
    /// Per-slot state keyed by slot index, the same index as listItem; rebuilt on each refresh,
    /// read by UpdateOneSec for countdowns and by the claim button to count claimable slots.
    /// </summary>
    private DictionaryView<int, OnlineState> backtimeDic = new DictionaryView<int, OnlineState>();

    #endregion
    #region 其它成员

    /// <summary>
    /// Reward item clones in grid order; Close sets this to null, and UpdateOneSec checks for null
    /// before touching it.
    /// </summary>
    private List<GameObject> listItem;
    /// <summary>
    /// When true, the next info refresh is skipped once and the flag is cleared.
    /// </summary>
    private bool isDaojishi = false;

    #region Update 数据
    /// <summary>
    /// Accumulates frame time; Update subtracts 1 rather than zeroing, so 0.6 + 0.6 = 1.2 fires a
    /// tick and keeps 0.2 for the next one.
    /// </summary>
    private float m_TimeDelta = 0.0f;
    public bool m_bIsRecvReady = false;//是否可以领取礼物，为true时表示玩家已经抽奖完成，可以领取
    #endregion
    /// <summary>
    /// Step count taken before a claim; the claim reply subtracts it from the new step to know how
    /// many reward IDs the message carries.
    /// </summary>
    public int m_nLastStep = 0;//已经抽到第几个物品了。

    public int m_nChouJiangWancheng = 0;
    /// <summary>
    /// Number of reward IDs read from the last claim reply.
    /// </summary>
    public int m_nRecvNum = 0;

    /// <summary>
    /// Set at the end of the first rebuild; UpdateOneSec writes the time label only after this is
    /// true.
    /// </summary>
    public bool isInit = false;//是否已进入游戏时界面



    #endregion

    /// <summary>
    /// ui层级
    /// </summary>
    /// <returns></returns>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    /// <summary>
    /// ui类型
    /// </summary>
    /// <returns></returns>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_FuLiZaiXian;
    }

    /// <summary>
    /// 注册网络通信处理函数
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GETEVERYDAYONLINEAWARDGIFT, MeiZiZaiXianChouJiangWuPin);
        // roleID:step, the gifts claimed today
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_UPDATEEVERYDAYONLINEAWARDGIFTINFO, e =>
        {
            // Stored globally before the rebuild, because GetMeiRiZaiXianChouJiangNum reads the
            // step from global data and not from this message.
            Global.Data.MyHuoDongData.EveryDayOnLineAwardStep = Global.SafeConvertToInt32(e.fields[1]);
            GetMeiRiZaiXianChouJiangNum();
        });
    }

    /// <summary>
    /// 界面打开
    /// </summary>
    public override void Open()
    {
        // This tab is shown inside the welfare parent window; if that window is not open, this
        // window's type is set as FuLiBaseLogic.DefaultEnum, the parent is opened instead, and
        // this tab loads nothing itself.
        FuLiPartLogic FuliLogicInstance = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType (E_UIWindows_Type.E_UIWindow_FuLiLogic) as FuLiPartLogic;
        if( FuliLogicInstance == null ||
            FuliLogicInstance.isOpen () == false)
        {
            FuLiBaseLogic.DefaultEnum = (int)this.UIWinowsType ();


            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, true, true, true, true);

            return;
        }

        m_bIsFullScreenUI = true;

        // Close clears listItem and backtimeDic and resets m_bIsRecvReady, so a reopen starts from
        // empty state.
        if (isOpen() == true)
        {
            Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_FULI_ZaiXian);
        OpenForm ();

    }

    /// <summary>
    /// 初始化组件
    /// </summary>
    /// <param name="bSuccess"></param>
    protected override void InitializeComponent(bool bSuccess)
    {
        // Cache control(member varibal needed quickly) 先缓存控件
        base.InitializeComponent(bSuccess);

        m_BtnGet = this.GetTMButton (n_BtnGet);
        m_timelab = this.GetLabel (n_timelab);
        m_item1 = this.GetGameObject(n_item1);
        m_HuoDongTipIcon = this.GetGameObject (n_HuoDongTipIcon);
        //奖品网格
        m_grid = GetGrid(n_grid);
        listItem = new List<GameObject>();


        GameInstance.Game.SpriteQureyeEverydayOnlineAwardGiftInfo ();

        //点击领取
        m_BtnGet.MouseLeftButtonUp = delegate(GameObject e)
        {
            //判断背包空间是否充足
            int claimableCount = 0;
            string[] id_arr = Global.Data.MyHuoDongData.EveryDayOnLineAwardGoodsID.Split(',');
            foreach (KeyValuePair<int,OnlineState> kv in backtimeDic) {
                if (kv.Value.isKelingqu) {
                    ++claimableCount;
                }
            }

            if (claimableCount <= 0)
            {
                claimableCount = 1;
            }

            int nCanUse = GoodsManager.GetBaoGuoSpaceCount();
            if (nCanUse < claimableCount)
            {
                Super.HintMainText(Localization.Get("STR_LINGQUSHIBAIBEIBAO5994"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }

            m_nLastStep = Global.Data.MyHuoDongData.EveryDayOnLineAwardStep;
            GameInstance.Game.SpriteGetEveryDayOnLineAwardGiftCmd (1);
        };

    }

    /// <summary>
    /// 加载界面结束
    /// </summary>
    /// <param name="bSuccess"></param>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Runs one tick straight away instead of waiting for the Update accumulator; the label is
        // still skipped until isInit is set by the first refresh.
        UpdateOneSec ();
    }

    //获得抽奖信息
    //请求抽奖回来，进界面执行
    public void GetMeiRiZaiXianChouJiangNum()
    {

        // Consumes the skip-once flag: this call does nothing except clear it.
        if (isDaojishi)
        {
            isDaojishi = false;
            return;
        }

        string[] id_arr = Global.Data.MyHuoDongData.EveryDayOnLineAwardGoodsID.Split(',');

        float curTime = Time.time;
        int nowT = (int)curTime;
        //  日登陆下线轮训
        if (Global.Data.roleData.DayOnlineSecond <= 0)
        {
            // With no positive stored online time, the value is seeded from the frame clock in
            // whole seconds plus one.
            Global.Data.roleData.DayOnlineSecond = nowT + 1;
            nowT = 0;
        }
        int curOl = Global.Data.roleData.DayOnlineSecond;

        // Stored seconds plus seconds since login, minus one; e.g. stored 600, Time.time 125.3
        // gives 125300 ms, login at 5000 ms gives 120300 / 1000 = 120, so 600 + 120 - 1 = 719.
        m_nZaiXianShiChang = curOl + (int)((Mathf.CeilToInt(Time.time * 1000) - Global.g_nLoginTime2) / 1000) - 1;
        // Emptied because every slot is added again by index in the loop below.
        backtimeDic.Clear();

        // Slots follow the enumeration order of the config table, and a slot's position, not its
        // config key, is what gets compared against the claimed step.
        DictionaryView<int, FuLiOnlineVO> cfg_data = ConfigVO<FuLiOnlineVO>.Instance.GetData();
        DictionaryView<int, FuLiOnlineVO>.Enumerator enumerator = cfg_data.GetEnumerator();

        int step = Global.Data.MyHuoDongData.EveryDayOnLineAwardStep;
        int kelingqu = 0;//可领取的
        int index = 0;
        while (enumerator.MoveNext())
        {
            FuLiOnlineVO _data = enumerator.Current.Value;

            GoodsData goodsData = GoodsManager.Parse(_data.goods, false);

            OnlineState state = new OnlineState();
            GameObject rewardItem = null;

            // Existing clones are reused by position, and a new clone is made only when there are
            // more rows than clones.
            if (listItem.Count <= index)
            {
                rewardItem = NGUITools.AddChild(m_grid.gameObject, m_item1);
                listItem.Add(rewardItem);
            }
            else
            {
                rewardItem = listItem[index];
            }
            rewardItem.SetActive(true);

            GoodsData gData = goodsData;
            // Binds the goods data to the slot's icon and hooks the click that shows its tip.
            GoodsIcon correctIcon = GetGoodsItemIcon(rewardItem, gData);

            UILabel time = GetLabel(n_time, rewardItem);
            GameObject grid = GetGameObject(n_GoodsIcon, rewardItem);
            GameObject zhezhao = GetGameObject(n_zhezhao, rewardItem);
            GameObject duigou = GetGameObject(n_duigou, rewardItem);
            GameObject shalou = GetGameObject(n_shalou, rewardItem);

            // The table gives minutes; NeedTime holds seconds for the countdown, and m_nMinTime
            // keeps the minutes.
            state.NeedTime =  _data.timemins*60;
            state.m_nMinTime = System.Convert.ToInt32 (_data.timemins);

            // The slot counts as reached only when its required seconds are strictly below online
            // seconds; with 719 seconds online, a 10-minute slot (600) is reached and a 12-minute
            // slot (720) is not.
            if (System.Convert.ToInt32(_data.timemins) * 60 < m_nZaiXianShiChang)
            {
                // The step counts claimed slots from the front, so with step 2 the reached slots 0
                // and 1 show the mask and tick, and a later reached slot is claimable.
                if (index < Global.Data.MyHuoDongData.EveryDayOnLineAwardStep)
                {
                    state.m_bEnd = true;
                    shalou.gameObject.SetActive (false);
                    zhezhao.gameObject.SetActive (true);
                    duigou.gameObject.SetActive (true);
                    time.gameObject.SetActive(false);
                    correctIcon.SelectSprite.gameObject.SetActive(false);
                }
                else
                {
                    state.m_bEnd = false;
                    // Claimable slots are counted by the claim button's bag-space check and are
                    // also counted here to decide whether the button is enabled.
                    state.isKelingqu = true;
                    shalou.gameObject.SetActive (false);
                    zhezhao.gameObject.SetActive (false);
                    duigou.gameObject.SetActive (false);
                    time.gameObject.SetActive(false);
                    correctIcon.SelectSprite.MakePixelPerfect();
                    correctIcon.SelectSprite.gameObject.SetActive(true);
                    kelingqu++;
                }
            }
            else
            {
                // Slots not yet reached show the hourglass and a countdown label, whose text
                // UpdateOneSec fills in.
                shalou.gameObject.SetActive (true);
                zhezhao.gameObject.SetActive (false);
                duigou.gameObject.SetActive (false);
                time.gameObject.SetActive(true);
                correctIcon.SelectSprite.gameObject.SetActive(false);

            }

            backtimeDic.Add(index, state);
            step--;
            index++;
        }

        // With nothing claimable, the button is disabled and the tip icon hidden; both happen only
        // when the button exists, while the other branch shows the tip either way.
        if (0 >= kelingqu)
        {
            if (null != m_BtnGet)
            {
                m_BtnGet.isEnabled = false;
                m_HuoDongTipIcon.SetActive(false);
            }
        }
        else
        {
            if (null != m_BtnGet)
            {
                m_BtnGet.isEnabled = true;
            }
            m_HuoDongTipIcon.SetActive(true);
        }

        if (null != m_timelab)
        {
            //名字界面显示的时间
            int nOl = Global.Data.roleData.DayOnlineSecond;
            // Uses the same formula as m_nZaiXianShiChang but is clamped at zero before it is
            // formatted for the label.
            long gameTime = (Mathf.CeilToInt(Time.time * 1000) - Global.g_nLoginTime2) / 1000;
            long result = nOl + gameTime - 1;
            if (result < 0)
            {
                result = 0;
            }
            m_timelab.text = UIHelper.FormatSecs((long)result, string.Empty);            
        }

      

        // Lays out the grid again after clones were added or reactivated, then marks the tab as
        // initialised for UpdateOneSec.
        this.m_grid.Reposition();
        isInit = true;

    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public override void Close()
    {
        if ( null != listItem )
        {
            // Clones are only dropped from the list here; the list is then set to null so later
            // ticks skip the per-slot loop.
            listItem.Clear();
        }

        if ( null != backtimeDic )
        {
            backtimeDic.Clear();    
        }

        listItem = null;
        m_bIsRecvReady = false;

        Super.HideNetWaiting();
        base.Close();
    }
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        
        // Fires at most one UpdateOneSec per frame, even after a long frame.
        m_TimeDelta += deltaTime;
        if (m_TimeDelta > 1)
        {
            UpdateOneSec();
            m_TimeDelta -= 1;
        }
    }

    //update中运行的相关逻辑
    private void UpdateOneSec()
    {
        // Repeats the seeding done in the refresh; if global or role data is missing, oldTime
        // stays 0 and the result is the game time minus one, clamped at zero.
        float curTime = Time.time;
        int nowT = (int)curTime;
        int oldTime = 0;
        //  日登陆下线轮训
        if (Global.Data != null && Global.Data.roleData != null) {
            
            if (Global.Data.roleData.DayOnlineSecond <= 0)
            {
                Global.Data.roleData.DayOnlineSecond = nowT + 1;
            }
            
            oldTime = Global.Data.roleData.DayOnlineSecond;
        }

        long gameTime = (Mathf.CeilToInt(Time.time * 1000) - Global.g_nLoginTime2) / 1000;
        long result = oldTime + gameTime - 1;
        if (result < 0)
        {
            result = 0;
        }
        // The label is written only after the first refresh and while the window is open.
        if (isInit && isOpen() && null != m_timelab)
        {
            m_timelab.text = UIHelper.FormatSecs((long)result, string.Empty);    
        }

        // The countdown loop runs only while more slots exist than have been claimed, so at least
        // one slot is still unclaimed.
        if (null != listItem 
            && null != Global.Data 
            && null!=Global.Data.MyHuoDongData
            && listItem.Count > Global.Data.MyHuoDongData.EveryDayOnLineAwardStep)
         {
             for (int i = 0; i < listItem.Count;i++ )
             {
                 GameObject rewardItem = listItem[i];
                 if (null != rewardItem)
                 {
                     // Every slot is measured against the same total online seconds; each slot's
                     // remaining time is its NeedTime minus this value.
                     int time2 = (int)result;
                     UILabel time = GetLabel(n_time,rewardItem.gameObject);
                     GameObject shalou = GetGameObject(n_shalou, rewardItem.gameObject);
                     GameObject zhezhao = GetGameObject(n_zhezhao, rewardItem.gameObject);
                     GameObject duigou = GetGameObject(n_duigou, rewardItem.gameObject);
                     GameObject itemIcon = GetGameObject(n_GoodsIcon, rewardItem.gameObject);
                     if (null != time && null != duigou && null != shalou)
                     {
                         // With no positive online time, every countdown and hourglass is hidden.
                         if (time2 <= 0)
                         {
                             time.gameObject.SetActive(false);
                             shalou.gameObject.SetActive(false);
                         }
                         else
                         {
                             // A hidden label is shown again here, then hidden below if its slot's
                             // time has passed, so only slots still counting down end the tick
                             // with a visible label.
                             if (!time.gameObject.activeSelf)
                             {
                                 time.gameObject.SetActive(true);
                                 shalou.gameObject.SetActive(true);
                             }

                             if (null != backtimeDic && backtimeDic.ContainsKey(i))
                             {
                                 int leftTime = backtimeDic[i].NeedTime - time2;
                                 if (leftTime <= 0)
                                 {
                                     time.gameObject.SetActive(false);
                                     shalou.gameObject.SetActive(false);
                                 }
                                 else
                                 {
                                     // Formats the time as mm:ss, padding each part below 10 with
                                     // a zero; 605 seconds gives "10:05". Minutes are not capped,
                                     // so 3725 seconds gives "62:05".
                                     int min = leftTime / 60;
                                     int sec = leftTime % 60;
                                     if (sec < 10 && min < 10)
                                     {
                                         time.text = "0" + min + ":0" + sec;
                                     }
                                     else if (sec >= 10 && min < 10)
                                     {
                                         time.text = "0" + min + ":" + sec;
                                     }
                                     else if (sec < 10 && min >= 10)
                                     {
                                         time.text = min + ":0" + sec;
                                     }
                                     else
                                     {
                                         time.text = min + ":" + sec;
                                     }
                                 }
                             }
 
                             // The countdown reaching "00:01" or less is what flips an item to
                             // claimable here; items already ticked (duigou shown) are skipped so
                             // a claimed reward is not re-offered.
                             if ((time.text == "00:01" ||
                                  (null != backtimeDic && backtimeDic.ContainsKey(i) &&
                                   !backtimeDic[i].isKelingqu && backtimeDic[i].NeedTime - time2 <= 1))
                                 && !duigou.activeSelf)
                             {
                                 // Marking the state claimable makes the claim button count this
                                 // slot in its bag-space check.
                                 if (null != backtimeDic && backtimeDic.ContainsKey(i))
                                 {
                                     backtimeDic[i].isKelingqu = true;
                                 }

                                 time.gameObject.SetActive(false);
                                 shalou.gameObject.SetActive(false);
                                 zhezhao.gameObject.SetActive(false);
                                 // Highlights the icon the same way the refresh does for claimable
                                 // slots.
                                 if (
                                     null != itemIcon &&
                                     null != itemIcon.GetComponent<GoodsIcon>() &&
                                     null != itemIcon.GetComponent<GoodsIcon>().SelectSprite
                                     )
                                 {
                                     itemIcon.GetComponent<GoodsIcon>().SelectSprite.MakePixelPerfect();
                                     itemIcon.GetComponent<GoodsIcon>().SelectSprite.gameObject.SetActive(true);
                                 }
                                 // The button is switched on, and the tip shown, only when it is
                                 // currently disabled.
                                 if (null != m_BtnGet && !m_BtnGet.isEnabled)
                                 {
                                     m_BtnGet.isEnabled = true;
                                     if (null != m_HuoDongTipIcon)
                                     {
                                         m_HuoDongTipIcon.SetActive(true);
                                     }
                                 }
                             }
                         }
                     }
                 }
             }
         }

    }

    //接收抽奖
    public void MeiZiZaiXianChouJiangWuPin(MUSocketConnectEventArgs e)
    {
        if (null != e)
        {
            Super.HideNetWaiting();
            // The button and the tip are turned off as soon as the claim reply arrives.
            m_BtnGet.isEnabled = false;
            m_HuoDongTipIcon.SetActive(false);

            int chouj = System.Convert.ToInt32(e.fields[0]);
            int openNum = System.Convert.ToInt32(e.fields[1]);
            int cur = System.Convert.ToInt32(e.fields[2]);      //当前抽奖进度（抽了多少次）
            int wConut = cur;//由于此值在该方法中被修改，现用变量暂存后面需要使用的值

            // fields[2] is the new step; subtracting the previous step gives the number of reward
            // IDs that follow from fields[4]. For example, last step 2 and new step 5 reads three
            // IDs from fields[4] to fields[6].
            Global.Data.MyHuoDongData.EveryDayOnLineAwardStep = cur;
            cur -= m_nLastStep;
            List<int> wList = new List<int>();
            for (int i = 4; i < (4 + cur); i++)
            {
                wList.Add(System.Convert.ToInt32(e.fields[i])); //奖品列表（可领取的商品ID）
            }
            m_nRecvNum = wList.Count;  //可以领取的商品个数          
            // Moved forward so the next claim reply is counted from this step.
            m_nLastStep = Global.Data.MyHuoDongData.EveryDayOnLineAwardStep;

            // Marks finished slots as claimed on screen.
            MeiRiChouJiangStop(Global.Data.roleData.DayOnlineSecond);

        }
    }
    //每日抽奖终止(关闭UI刷新用或抽奖完成领取用)
    private void MeiRiChouJiangStop(float dealTime)
    {
        // Runs only when the grid has child objects.
        if (0 < m_grid.transform.childCount)
        {
            for (int i = 0; i < listItem.Count; i++)
            {
                GameObject rewardItem = listItem[i];
                if (null != rewardItem)
                {
                    UILabel wLab = GetLabel(n_time, rewardItem);

                    // Each slot whose countdown label is hidden gets the mask and tick and loses
                    // its highlight. Claimed and claimable slots both have hidden labels, while
                    // slots still counting down keep theirs shown.
                    if (!wLab.gameObject.activeSelf)
                    {

                        GameObject itemIcon = GetGameObject(n_GoodsIcon, rewardItem);
                        GameObject zhezhao = GetGameObject(n_zhezhao, rewardItem);
                        GameObject duigou = GetGameObject(n_duigou, rewardItem);
                        GameObject shalou = GetGameObject(n_shalou, rewardItem);

                        shalou.gameObject.SetActive(false);
                        zhezhao.gameObject.SetActive(true);
                        duigou.gameObject.SetActive(true);
                        itemIcon.GetComponent<GoodsIcon>().SelectSprite.gameObject.SetActive(false);
                    }
                }
            }

        }
    }
    #region Item, GoodsIcon, Level
    //得到奖品icon
    private GoodsIcon GetGoodsItemIcon(GameObject obj, GoodsData goodsData)
    {
        // The goods data is assigned only when both the object and the data are present. The click
        // handler is set and any UIButtonOffset under the icon is disabled either way.
        GoodsIcon wGIc = GetGameObject(n_GoodsIcon, obj).GetComponent<GoodsIcon>();
        if (null != wGIc)
        {
            if (null != obj && null != goodsData)
            {
                wGIc.goodsData = goodsData;
            }

            wGIc.OnMouseButtonUp = delegate (GameObject e) 
            {
                ShowGoodsTip(e);
            };
            UIButtonOffset buo = wGIc.GetComponentInChildren<UIButtonOffset>();
            if (null != buo)
            {
                buo.enabled = false;
            }
        }
        return wGIc;
    }
    //展示物品信息
    private void ShowGoodsTip(GameObject icon)
    {
        // Returns without showing anything when the object has no GoodsIcon or the icon has no
        // goods data; otherwise it opens a goods tip as a system gift.
        GoodsIcon wGIc = icon.GetComponent<GoodsIcon>();
        if (null == wGIc)
        {
            return;
        }
        GoodsData pGDa = wGIc.goodsData;
        if (null == pGDa)
        {
            return;
        }
        TMTools.ShowTip((IGoodTipSender)wGIc.GetComponent<GoodsIcon>(),
                TipTypes.GoodsText, 
                GoodsOwnerTypes.SysGifts,
                pGDa,                  
                true, 
                null, true 
                , true);
    }



    #endregion

    /// <summary>
    /// Per-slot state: NeedTime is the required online seconds, m_nMinTime the same in minutes,
    /// m_bEnd marks a slot already claimed, and isKelingqu marks one ready to claim.
    /// </summary>
    private class OnlineState
    {
        //上线时间
        private int m_OnLineTime;
        public int m_nMinTime;
        public GImgProgressBar m_ProgressBara;
        public bool m_bActive;
        public bool m_bChouJiang;
        public bool m_bBegining;
        public bool m_bEnd;
        public bool isKelingqu;
        public int NeedTime;
    }
}
