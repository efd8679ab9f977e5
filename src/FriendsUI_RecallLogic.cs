/*
 * Shows the recall window: a progress bar with up to five reward boxes driven by a total recall
 * count, and a scrolling list of offline friends, each with a recall button. InitializeComponent
 * binds the controls, tags each box button with its award record, resets the two dictionaries and
 * calls initData. initData sets each box's look and state, computes the slider value and builds
 * the friend items. dictBoxState, keyed by award ID, is shared by initData, ClickBaoXiang and
 * updateAwardBoxState. dictRecallFriendButton, keyed by friendId, lets a sent recall disable its
 * button. Close drops every control reference and both dictionaries.
 */
using ProtoBuf;
using Server.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using AldaRix.Common;
using Server;
using AldaRix.UIEngine;

public class FriendsUI_RecallLogic : SelroRel
{
    #region UI Element
    private const string HelpPanel = "HelpPanel";
    private const string AboutTip = "AboutTip";
    private const string Collider = "Collider";
    private const string Title = "TiShiDes";
    private const string CanRecallNum = "CanRecallNum";
    private const string ReccallFriendItem = "RecallFriendItem";
    protected const string n_PanelScroll = "PanelScroll";
    protected const string n_scrollGrid = "scrollGrid";
    protected const string n_TMSlider = "TMSlider";
    protected const string n_VIP = "VIP";
    protected const string n_NoFriendBg = "NoFriendsBg";
    //宝箱领取状态/
    protected const byte BOX_STATE_CAN_RECEIVER = 1;//可领取状态
    /// <summary>
    /// The values 1 to 3 are stored in dictBoxState and switched on in SetAwardPanelState. Any
    /// other value makes that switch change nothing.
    /// </summary>
    protected const byte BOX_STATE_NO_RECEIVER = 2;//不可领取状态-进度不够
    protected const byte BOX_STATE_RECEIVER_FINISH = 3;//已领取

    private TMButton m_AboutTip;
    private GameObject m_HelpPanel;
    private TMButton m_Collider;
    private UILabel m_Title;
    private UILabel m_VIP;
    private UILabel m_CanRecallNum;
    private GameObject m_RecallFriendItem;

    protected UIScrollView Item_HorScrollView;
    protected UIGrid listbox_Hor;

    protected TMSlider m_tmSlider;
    private TMButton[] m_BtnBaoxiang;
    private UITable m_AwardGrid;
    private GameObject m_AwardPanel;
    /// <summary>
    /// The box button last clicked in ClickBaoXiang. LingQuFunction reads its award record from
    /// this button's tag.
    /// </summary>
    private TMButton NowSelectBaoXiang;
    GameObject goNoFriend;

    #endregion

    //数据
    private Dictionary<int, byte> dictBoxState = null;//记录奖励宝箱的领取状态集合<奖励ID，宝箱领取状态>

    /// <summary>
    /// Filled by initData in list order, so each friendId in the offline list has to appear once.
    /// </summary>
    private DictionaryView<int, TMButton> dictRecallFriendButton = null;//某个邀请按钮对应在UI界面中的按钮对象<好友ID,Button对象>


    #region ORVERRIDE
    public override E_UIWindow_Level UIWindowLevel()
    {
        return base.UIWindowLevel();
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FriendUIRecall;
    }
    /// <summary>
    /// Binds five box buttons, Item_0 to Item_4, and routes each click to ClickBaoXiang. A slot
    /// past the award count is tagged with this window instead of an award record. The title is
    /// formatted with 7. Random.Range(0, 5) excludes 5, so 0 to 4 offline entries are built with
    /// random fields and friendId 0, 10, 20 and so on. initData then gets counts 2, 5 and 3, with
    /// award IDs 2 and 3 in the received list.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        m_Collider = GetTMButton(Collider);
        m_AboutTip = GetTMButton(AboutTip);
        m_HelpPanel = GetGameObject(HelpPanel);

        m_RecallFriendItem = GetGameObject(ReccallFriendItem);
        m_tmSlider = GetTMSlider(n_TMSlider);
        ListView<ZhaoHuiJinDuAwardVO> all = ZhaoHuiJinDuAwardVO.GetAllAwardData();
        m_BtnBaoxiang = new TMButton[5];
        for (int i = 0; i < m_BtnBaoxiang.Length; i++)
        {
            m_BtnBaoxiang[i] = GetTMButton(string.Format("Item_{0}", i));
            //仅在存在奖励时设置，防止之前的数据存在
            if (i < all.Count)
            {
                Global.SetParamOb<ZhaoHuiJinDuAwardVO>(m_BtnBaoxiang[i].gameObject, all[i]);
            }
            else
            {//不存在代表奖励总数不足5个，但是还有Item在Btn中
                Global.SetParamOb<FriendsUI_RecallLogic>(m_BtnBaoxiang[i].gameObject, this);
            }

            m_BtnBaoxiang[i].MouseLeftButtonUp = (s) =>
            {
                ClickBaoXiang(s);
            };
        }

        //更新dict
        if (dictBoxState == null)
        {
            dictBoxState = new Dictionary<int, byte>();
        }
        else
        {
            dictBoxState.Clear();
        }

        if (dictRecallFriendButton == null)
        {
            dictRecallFriendButton = new DictionaryView<int, TMButton>();
        }
        else
        {
            dictRecallFriendButton.Clear();
        }

        m_AwardGrid = GetTable("AwardGrid");
        m_AwardPanel = GetGameObject("AwardPanel");
        UIEventListener.Get(m_AwardPanel.transform.FindChild("Sprite").gameObject).onClick = CloseAwardInforPanel;

        m_Title = GetLabel(Title);
        m_Title.text = string.Format(Localization.Get("STR_HAOYOUTONGGUOZHAOHUI354"), 7);
        m_VIP = GetLabel(n_VIP);
        m_CanRecallNum = GetLabel(CanRecallNum);

        Item_HorScrollView = GetUIScrollView(n_PanelScroll);
        listbox_Hor = GetGrid(n_scrollGrid);

        m_Collider.MouseLeftButtonUp = (s) =>
        {
            m_HelpPanel.SetActive(false);
        };

        m_AboutTip.MouseLeftButtonUp = (s) =>
        {
            m_HelpPanel.SetActive(true);
        };

        goNoFriend = GetGameObject(n_NoFriendBg);

        int offlineFriendsize = UnityEngine.Random.Range(0, 5);
        List<FriendOfflineData> forshowFriendoffline = new List<FriendOfflineData>();
        for (int i = 0; i < offlineFriendsize; i++)
        {
            FriendOfflineData friendOffline = new FriendOfflineData();
            friendOffline.RolePlatformName = string.Format("platform:{0}", UnityEngine.Random.Range(1, 100));
            friendOffline.Level = UnityEngine.Random.Range(1, 100);
            friendOffline.RoleName = string.Format("rolename:{0}", UnityEngine.Random.Range(1, 100));
            friendOffline.HeadIcon = string.Format("Icon:{0}", UnityEngine.Random.Range(1, 100));
            friendOffline.OfflineTimeStr = string.Format("offlineTime:{0}", UnityEngine.Random.Range(1, 100));
            friendOffline.isCanRecall = UnityEngine.Random.Range(1, 100) <= 50;
            friendOffline.friendId = 10 * i;
            forshowFriendoffline.Add(friendOffline);
        }
        int todayRecallMinSize = 2;
        int todayRecallMaxSize = 5;
        int currentRecallTotalSize = 3;
        List<int> listReceiveFinish = new List<int>();
        listReceiveFinish.Add(2);
        listReceiveFinish.Add(3);

        initData(todayRecallMinSize, todayRecallMaxSize, currentRecallTotalSize, listReceiveFinish, forshowFriendoffline);
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="currentRecallTotalSize">开启宝箱召回的总人数</param>
    /// <param name="listOfflineFriendData">离线玩家列表</param>
    public void initData(int todayRecallMinSize, int todayRecallMaxSize, int currentRecallTotalSize, List<int> listReceiveFinish,
        List<FriendOfflineData> listOfflineFriendData)
    {
        // Both dictionaries must exist, so this can run only after InitializeComponent has created
        // them and before Close sets them to null.
        dictBoxState.Clear();
        dictRecallFriendButton.Clear();

        //设置奖励宝箱的领取状态
        ListView<ZhaoHuiJinDuAwardVO> all = ZhaoHuiJinDuAwardVO.GetAllAwardData();
        for (int i = 0; i < m_BtnBaoxiang.Length; i++)
        {
            ZhaoHuiJinDuAwardVO temp = null;
            //仅在存在奖励时设置，防止之前的数据存在
            if (i < all.Count)
            {
                temp = all[i];
            }
            // Each box button needs the children BaoXiang, Lbl_Gift_Count, HongDian and
            // JiHuoEffect. FindChild returns null for a missing child, and the following
            // .gameObject or GetComponent then throws.
            GameObject baoxiang = m_BtnBaoxiang[i].transform.FindChild("BaoXiang").gameObject;
            UILabel tmplabel = m_BtnBaoxiang[i].transform.FindChild("Lbl_Gift_Count").GetComponent<UILabel>();
            GameObject hongdian = m_BtnBaoxiang[i].transform.FindChild("HongDian").gameObject;
            GameObject eff = m_BtnBaoxiang[i].transform.FindChild("JiHuoEffect").gameObject;
            if (temp != null)
            {
                tmplabel.text = string.Format(Localization.Get("STR_ZHAOHUIREN5992"), temp.Num);
                
                GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(temp.Goods);
                // A box is NO_RECEIVER while the total is below its Num. Once its Num is reached
                // it is CAN_RECEIVER if its ID is not in listReceiveFinish, and RECEIVER_FINISH
                // otherwise. For example, total 3 with Num 3 and ID 2 in the list gives
                // RECEIVER_FINISH.
                if (currentRecallTotalSize < temp.Num)
                {
                    eff.SetActive(false);
                    baoxiang.gameObject.SetActive(true);
                    baoxiang.GetComponent<ShowNetImage>().URL = "NetImages/GameRes/MU2Images/Goods/" + vo.IconCode + ".png";
                    hongdian.SetActive(false);
                    dictBoxState[temp.ID] = BOX_STATE_NO_RECEIVER;
                }
                else
                {
                    // IndexOf returns -1 when the ID is absent, so true means the box's award has
                    // not been received yet.
                    bool isrecevier = listReceiveFinish.IndexOf(temp.ID) == -1;
                    if (isrecevier)
                    {
                        eff.SetActive(true);
                        baoxiang.gameObject.SetActive(false);
                        hongdian.SetActive(true);
                        dictBoxState[temp.ID] = BOX_STATE_CAN_RECEIVER;
                    }
                    else
                    {
                        eff.SetActive(false);
                        baoxiang.gameObject.SetActive(true);
                        baoxiang.GetComponent<ShowNetImage>().URL = "NetImages/GameRes/MU2Images/Goods/" + temp.KaiXiangIcon + ".png";
                        hongdian.SetActive(false);
                        dictBoxState[temp.ID] = BOX_STATE_RECEIVER_FINISH;
                    }
                }
            }
            else
            {
                // An empty slot has its label, icon URL and all markers cleared, so nothing from
                // an earlier call stays visible.
                tmplabel.text = string.Empty;
                eff.SetActive(false);
                baoxiang.SetActive(false);
                baoxiang.GetComponent<ShowNetImage>().URL = null;
                hongdian.SetActive(false);
            }
        }

        // Each award owns an equal share of the slider. The loop finds the first award whose Num
        // exceeds the total and places the value inside that share. Example with Nums 3, 6, 10 and
        // total 3: at i=0, 3<3 is false, so the range starts at 3; at i=1, currV=(3-3)/(6-3)=0,
        // giving 1/3+0/3≈0.333.
        int currrangefrom = 0;
        float currSliderValue = 0;
        bool isCalcProgress = false;
        for (int i = 0; i < all.Count; i++)
        {
            ZhaoHuiJinDuAwardVO aawardvo = all[i];
            int thisrangeto = aawardvo.Num;
            int llnewV = currentRecallTotalSize - currrangefrom;
            int rrV = thisrangeto - currrangefrom;
            float currV = (float)llnewV / (float)rrV;
            if (currentRecallTotalSize < thisrangeto)
            {
                currSliderValue = (float)i / all.Count + currV / all.Count;
                isCalcProgress = true;
                break;
            }
            else
            {
                currrangefrom = thisrangeto;
            }
        }
        // If the total reaches every Num, or there are no awards at all, the bar is full.
        if (!isCalcProgress)
        {
            currSliderValue = 1;
        }
        if (currSliderValue < 0)
        {
            currSliderValue = 0;
        }
        else if (currSliderValue > 1)
        {
            currSliderValue = 1;
        }
        // A value strictly between 0 and 1 loses a tenth, so 0.333 becomes 0.3 and 0.5 becomes
        // 0.45. Exactly 0 and 1 stay unchanged.
        if (currSliderValue > 0 && currSliderValue < 1)
        {
            currSliderValue = currSliderValue - currSliderValue / 10;
        }
        m_tmSlider.value = currSliderValue;

        // The first two arguments are shown as a pair, for example 2/5.
        m_CanRecallNum.text = string.Format("{0}/{1}", todayRecallMinSize, todayRecallMaxSize);

        int transFriendCount = 0;
        // A null list is treated like an empty one and shows the no-friends background instead of
        // the scroll view.
        if (listOfflineFriendData != null)
        {
            transFriendCount = listOfflineFriendData.Count;
        }

        if (transFriendCount > 0)
        {
            goNoFriend.SetActive(false);
            Item_HorScrollView.gameObject.SetActive(true);
            for (int i = 0; i < transFriendCount; i++)
            {//Item 上的,提取到FriendView类中
                GameObject item = NGUITools.AddChild(listbox_Hor.gameObject, m_RecallFriendItem);
                FriendOfflineData fofData = listOfflineFriendData[i];
                UILabel platformName = GetLabel("platformName", item);
                platformName.text = fofData.RolePlatformName;
                UILabel vipLv = GetLabel(n_VIP, item);
                UILabel rolename = GetLabel("rolename", item);
                UILabel out_time = GetLabel("outTime", item);
                out_time.text = fofData.OfflineTimeStr;
                bool canRecall = fofData.isCanRecall;
                TMButton btn = GetTMButton("RecallBtn", item);
                // The button is stored under friendId so disableRecallButtonState can find it. The
                // friend record is also attached to the button for SDKSendMessage to read.
                dictRecallFriendButton.Add(listOfflineFriendData[i].friendId,btn);
                Global.SetParamOb<FriendOfflineData>(btn.gameObject, listOfflineFriendData[i]);
                // One sprite name fills all four button states, so the look depends only on
                // isCanRecall, which also sets isEnabled.
                string spriteName = canRecall ? "AnNiu01_2ZI" : "AnNiu02_2ZI";
                btn.normalSprite = spriteName;
                btn.pressedSprite = spriteName;
                btn.hoverSprite = spriteName;
                btn.disabledSprite = spriteName;
                btn.isEnabled = canRecall;
                btn.MouseLeftButtonUp = new ButtonUpEventHandler(OnClickRecallFriend);
                //条目缩放效果
                GameObject itemContent = GetGameObject("item", item);
                // Items start at zero scale and grow in with a staggered delay of 0.1 + 0.15·i
                // seconds, so the first three start at 0.1s, 0.25s and 0.4s. An item without a
                // TweenScale stays at zero scale.
                itemContent.transform.localScale = Vector3.zero;
                TweenScale tw = itemContent.GetComponent<TweenScale>();
                if (tw != null)
                {
                    tw.delay = 0.1f + i * 0.15f;
                    tw.PlayForward();
                }
            }
        }
        else
        {
            goNoFriend.SetActive(true);
            Item_HorScrollView.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 召回离线好友
    /// </summary>
    /// <param name="obj"></param>
    private void OnClickRecallFriend(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }

        //分享相关,召回功能的分享是一个特殊的分享，直接调取android和ios的msdk分享方法，因为一个分享链接会对应多个好友的召回
        
        SDKSendMessage(obj);



    }
    private void SDKSendMessage(GameObject obj)
    {
        // The record comes from the button tag set in initData. A button without one does nothing.
        FriendOfflineData data = Global.GetParamOb<FriendOfflineData>(obj);
        if(data == null)
        {
            return;
        }
        string title = ConfigSystemParam.GetSystemParamByName("RecallAwardTitle");
        string url = ConfigSystemParam.GetSystemParamByName("RecallAndroidUrl");
        // The RecallAwardDes system parameter is a format string filled with the friend's offline
        // time text and the player's platform nickname.
        string messageContent = string.Format(ConfigSystemParam.GetSystemParamByName("RecallAwardDes"), data.OfflineTimeStr, Global.Data.RolePlatformData.nickName);
        url = ConfigSystemParam.GetSystemParamByName("RecallAndroidUrl");

        Msdk.ePlatform temp = PlatSDKMgr.MsdkPlatform;
        // Only QQ and Weixin send a message, both to the session scene with the same title, text
        // and URL. On any other platform nothing is sent, but the hint below still shows and the
        // button is still disabled.
        switch (temp)
        {
            case Msdk.ePlatform.ePlatform_QQ:
                {
                    Msdk.WGPlatformUnity.MsdkQQWithUrl(Msdk.eQQScene.QQScene_Session, title, messageContent, url);
                    break;
                }
            case Msdk.ePlatform.ePlatform_Weixin:
                {
                    Msdk.WGPlatformUnity.MsdkWeixinWithUrl(Msdk.eWechatScene.WechatScene_Session, title, messageContent, url, string.Empty);
                    break;
                }
        }
        Debug.LogError("title:" + title);
        Debug.LogError("messageContent:" + messageContent);
        Debug.LogError("url:" + url);

        Super.HintMainText(Global.GetLang(string.Format(Localization.Get("STR_DANGQIANBUNENGJINXING5993"), data.RoleName)), 0, MainHintLogic.HintIconType.Goods);

        // The button is disabled right after the attempt, so each friend can be recalled once per
        // build of the list.
        disableRecallButtonState(data.friendId);

    }
    /// <summary>
    /// 设置召回按钮状态
    /// </summary>
    /// <param name="friendId">好友ID</param>
    public void disableRecallButtonState(int friendId)
    {
        TMButton btn;
        // An unknown friendId is ignored.
        if (dictRecallFriendButton.TryGetValue(friendId, out btn))
        {
            btn.isEnabled = false;
        }

    }

    /// <summary>
    /// 关闭奖励信息界面
    /// </summary>
    private void CloseAwardInforPanel(GameObject obj = null)
    {
        // Object.Destroy is deferred to the end of the frame, so the children stay in place while
        // this index loop runs and every one of them gets removed.
        for (int i = 0; i < m_AwardGrid.transform.childCount; i++)
        {
            UnityEngine.Object.Destroy(m_AwardGrid.transform.GetChild(i).gameObject);
        }
        m_AwardPanel.SetActive(false);
    }
    //点击领取宝箱
    private void ClickBaoXiang(GameObject goBaoXiang)
    {
        m_AwardPanel.SetActive(true);
        ZhaoHuiJinDuAwardVO aavo = Global.GetParamOb<ZhaoHuiJinDuAwardVO>(goBaoXiang);
        if (aavo == null)
        {
            return;
        }
        NowSelectBaoXiang = goBaoXiang.GetComponent<TMButton>();
        // Each parsed reward gets an icon parented to the award grid, and clicking the icon shows
        // a goods tooltip. Reposition lays out the grid once all icons are added.
        List<GoodsData> awards = UIHelper.ParseRewardGoodsList(aavo.GoodsID);

        //填充对应宝箱奖品的信息
        for (int i = 0; i < awards.Count; i++)
        {
            GoodsIcon itemicon = this.GetGoodsIcon(awards[i]);
            itemicon.SetIconParent(m_AwardGrid.transform);
            itemicon.OnMouseButtonUp = (s) =>
            {
                TMTools.ShowTip(itemicon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, itemicon.goodsData, true);
            };
        }
        m_AwardGrid.Reposition();

        //填充对应宝箱状态的面板信息
        byte temp;
        // The box's stored state picks the panel buttons. An ID missing from dictBoxState leaves
        // the buttons as they were last set.
        if (dictBoxState.TryGetValue(aavo.ID, out temp))
        {
            SetAwardPanelState(temp);
        }
    }
    /// <summary>
    /// 根据具体宝箱的状态，展示不同的面板内容
    /// </summary>
    /// <param name="state">宝箱状态</param>
    private void SetAwardPanelState(byte state)
    {
        // CAN_RECEIVER shows an enabled LingQu button. The handler is assigned, not added, so
        // repeated clicks don't stack handlers. NO_RECEIVER shows LingQu disabled, and
        // RECEIVER_FINISH hides it and shows IsSucess.
        switch (state)
        {
            case BOX_STATE_CAN_RECEIVER:
                m_AwardPanel.transform.FindChild("LingQu").gameObject.SetActive(true);
                m_AwardPanel.transform.FindChild("LingQu").GetComponent<TMButton>().isEnabled = true;
                m_AwardPanel.transform.FindChild("LingQu").GetComponent<TMButton>().MouseLeftButtonUp = (s) =>
                    {
                        LingQuFunction();
                    };
                m_AwardPanel.transform.FindChild("IsSucess").gameObject.SetActive(false);
                break;
            case BOX_STATE_NO_RECEIVER:
                m_AwardPanel.transform.FindChild("LingQu").gameObject.SetActive(true);
                m_AwardPanel.transform.FindChild("LingQu").GetComponent<TMButton>().isEnabled = false;
                m_AwardPanel.transform.FindChild("IsSucess").gameObject.SetActive(false);
                break;
            case BOX_STATE_RECEIVER_FINISH:
                m_AwardPanel.transform.FindChild("LingQu").gameObject.SetActive(false);
                m_AwardPanel.transform.FindChild("IsSucess").gameObject.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// 点击领取对应的宝箱
    /// </summary>
    private void LingQuFunction()
    {
        // The panel is closed and its icons destroyed before any check, so it stays closed
        // whatever the outcome.
        CloseAwardInforPanel();
        ZhaoHuiJinDuAwardVO aavo = Global.GetParamOb<ZhaoHuiJinDuAwardVO>(NowSelectBaoXiang.gameObject);
        if (aavo == null)
        {
            return;
        }
        //检查背包
        if (GoodsManager.GetBaoGuoSpaceCount() < 1)//背包内没有空间
        {
            // With no free bag space the method stops here after the hint, and dictBoxState keeps
            // the box's current state.
            Super.HintMainText(Localization.Get("STR_LINGQUSHIBAIBEIBAO5994"), 0, MainHintLogic.HintIconType.Goods);
            //reward are still their, after use bag fill some space, the user can picking award later.
            return;
        }

        // The hint text is formatted with the box's Num.
        Super.HintMainText(Global.GetLang(string.Format(Localization.Get("STR_DANGQIANSHIRENKELING5995"), aavo.Num)), 0, MainHintLogic.HintIconType.Goods);
    }

    /// <summary>
    /// 根据对应的奖励宝箱ID得到UI界面的宝箱index,如果不存在返回-1
    /// </summary>
    /// <param name="awardId"></param>
    /// <returns></returns>
    private int getAwardBoxIndexByAwardId(int awardId)
    {
        // The slot is found by its button tag, not by list order. A slot matches only when its tag
        // reads back as an award with this ID.
        for (int i = 0; i < m_BtnBaoxiang.Length; i++)
        {
            ZhaoHuiJinDuAwardVO vo = Global.GetParamOb<ZhaoHuiJinDuAwardVO>(m_BtnBaoxiang[i].gameObject);
            if (vo != null && vo.ID == awardId)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// 更新对应奖励ID的奖励宝箱状态显示
    /// </summary>
    /// <param name="awardId"></param>
    public void updateAwardBoxState(int awardId)
    {
        // Returns without change when no slot carries this award or the award lookup returns null.
        // Otherwise it applies the same look and state as the received branch of initData.
        int index = getAwardBoxIndexByAwardId(awardId);
        if (index == -1)
        {
            return;
        }
        ZhaoHuiJinDuAwardVO vo = ZhaoHuiJinDuAwardVO.GetAwardData(awardId);
        if (vo == null)
        {
            return;
        }

        GameObject baoxiang = m_BtnBaoxiang[index].transform.FindChild("BaoXiang").gameObject;
        GameObject hongdian = m_BtnBaoxiang[index].transform.FindChild("HongDian").gameObject;
        GameObject eff = m_BtnBaoxiang[index].transform.FindChild("JiHuoEffect").gameObject;

        eff.SetActive(false);
        baoxiang.gameObject.SetActive(true);
        baoxiang.GetComponent<ShowNetImage>().URL = "NetImages/GameRes/MU2Images/Goods/" + vo.KaiXiangIcon + ".png";
        hongdian.SetActive(false);
        dictBoxState[vo.ID] = BOX_STATE_RECEIVER_FINISH;
    }

#endregion

#region Own Logic

    protected override void OnUILoadFinish(bool bSuccess)
    {
    }

    public override void Open()
    {
        m_bIsFullScreenUI = true;
        // An open window is closed first, which sets the dictionaries to null. InitializeComponent
        // recreates them when they are null.
        if (isOpen())
        {
            this.Close();
        }
        base.Open();

        LoadUIByPath(UIConst.UI_Friends_RecallPath);
        OpenForm();
    }


    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
    }

    public override void Close()
    {
        // After base.Close every control reference and both dictionaries are dropped. initData and
        // the box handlers then need InitializeComponent to run again before they can be used.
        base.Close();
        m_AboutTip = null;
        m_HelpPanel = null;
        m_Collider = null;
        m_Title = null;
        m_CanRecallNum = null;
        m_RecallFriendItem = null;
        Item_HorScrollView = null;
        listbox_Hor = null;
        m_tmSlider = null;

        if (m_BtnBaoxiang != null)
        {
            for (int i = 0; i < m_BtnBaoxiang.Length; i++)
            {
                m_BtnBaoxiang[i] = null;
            }
            m_BtnBaoxiang = null;
        }
        m_AwardGrid = null;
        m_AwardPanel = null;
        NowSelectBaoXiang = null;

        if (dictBoxState != null)
        {
            dictBoxState.Clear();
            dictBoxState = null;
        }
        if (dictRecallFriendButton != null)
        {
            dictRecallFriendButton.Clear();
            dictRecallFriendButton = null;
        }
        goNoFriend = null;
    }

#endregion
}
