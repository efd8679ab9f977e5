/*
 * Drives a full-screen exchange window. Each enabled config entry gets a board cloned from a
 * template under a grid, and each board gets a matching AlchemyItemData, both keyed by the config
 * id. InitData builds the boards and InitItem fills in the static parts, but the button stays
 * hidden. The button only appears when RefreshItem runs for that board, which happens from the two
 * socket replies through NotifyLianzhiCount or NotifyLianzhiResult and then RefreshList.
 * RefreshItem writes the per-board state (uses, cost, free flag, limit flag) that the click
 * handler from InitItem reads before it sends SpriteExeLianzhiCmd.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Server.Data;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using UIEngine = AldaRix.UIEngine;
using Common = AldaRix.Common;

/// <summary>
/// Window logic for the exchange boards, built on the engine's SelroRel base, which supplies the
/// widget lookup, loading and observer methods used here.
/// </summary>
public class AlchemyUILogic : UIEngine.SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the exchanges' uses today and the answer to an exchange (QueryLianZhiData) reach
    /// NotifyLianzhiCount and NotifyLianzhiResult while the window is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // Both handlers decode the whole payload, starting at offset 0, into QueryLianZhiData. The
        // count reply passes only its error code and per-id use counts to NotifyLianzhiCount.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_QUERY_LIANZHICOUNT, e =>
        {
            QueryLianZhiData data = DataHelperEx.BytesToObject<QueryLianZhiData>(e.bytesData, 0, e.bytesData.Length);
            NotifyLianzhiCount(data.ErrorCode, data.HadDoCnt);
        });
        // The exchange reply passes the whole decoded object to NotifyLianzhiResult, because that
        // method branches on several error codes before it reads the counts.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_EXEC_LIANZHI, e => NotifyLianzhiResult(DataHelperEx.BytesToObject<QueryLianZhiData>(e.bytesData, 0, e.bytesData.Length)));
    }

    public AlchemyUILogic()
    {
    }

    #region 所有Path
    //箭头
    protected const string n_AlchemyArrowRight = "AlchemyArrowRight";
    /// <summary>
    /// Names of child objects that the Get* helpers look up, either on the window or inside one
    /// board.
    /// </summary>
    protected const string n_AlchemyArrowLeft = "AlchemyArrowLeft";
    //提示文本
    protected const string n_AlchemyTips = "AlchemyTips";
    //单个点金板
    protected const string n_AlchemyItem = "AlchemyItem";
    //炼金特效
    protected const string n_FlyTeXiao = "FlyTeXiao";
    //货币Icon
    protected const string n_HuobiIcon = "HuobiIcon";
    //列表
    protected const string n_AlchemyGrid = "AlchemyGrid";
    //魔法阵等级不够
    protected const string n_Effect = "Effect";

    //抽奖按钮
    protected const string n_AlchemyButton   = "AlchemyButton";
    //阵列背景banner
    protected const string n_AlchemyBg       = "AlchemyBg";
    //按钮上的字
    protected const string n_AlchemyButtonSprite = "AlchemyButtonSprite";
    //按钮上的字（带数字）
    protected const string n_AlchemyDoubleSprite = "AlchemyDoubleSprite";
    //图标
    protected const string n_AlchemyIcon = "AlchemyIcon";
    //按钮lable
    protected const string n_AlchemyButtonLabel = "AlchemyButtonLabel";
    //剩余次数
    protected const string n_AlchemyLastTime = "AlchemyLastTime";
    //按钮上的字（带数字lable）
    protected const string n_AlchemyDoubleNameLabel = "AlchemyDoubleNameLabel";
    /// <summary>
    /// Names of the double label and the point object; InitItem and RefreshItem look them up on
    /// each board, but neither one changes them.
    /// </summary>
    protected const string n_AlchemyDoubleLabel = "AlchemyDoubleLabel";
    protected const string n_AlchemyPoint = "AlchemyPoint";
    //获得道具图标以及次数
    protected const string n_AlchemyHuoBi = "AlchemyHuoBi";
    //消耗道具图标以及次数
    protected const string n_AlchemyCost = "AlchemyCost";
    //vip限制
    protected const string n_AlchemyVIPLabel = "AlchemyVIPLabel";
    //活动结束标签
    protected const string n_AlchemyFinsSprite = "AlchemyFinsSprite";
    //交易材料的图标
    protected const string n_AlchemyHuobiSpriteIcon = "AlchemyHuobiSpriteIcon";
    //金币，经验图标
    protected const string n_JingYan = "JingYan";
    /// <summary>
    /// The gold object is switched on for every board in InitItem; the experience object is only
    /// fetched.
    /// </summary>
    protected const string n_JinBi = "JinBi";

    /// <summary>
    /// Marker shown on a board while free uses remain. It is driven by itemData.isFree in InitItem
    /// and set directly in RefreshItem.
    /// </summary>
    protected const string n_HuoDongTipIcon = "HuoDongTipIcon";

    protected const string n_HuiBibg = "HuiBibg";
    protected const string n_HuoBiSprite = "HuoBiSprite";
    protected const string n_HuoBiLabel = "HuoBiLabel";
    /// <summary>
    /// Children of the gift and cost holders that InitHuoBiGift, InitHuoBiCost and RefreshItem look
    /// up by these names.
    /// </summary>
    protected const string n_HuoBiTexture = "HuoBiTexture";
    #endregion

    #region 实例
    //箭头
    protected UISprite m_AlchemyArrowRight;
    /// <summary>
    /// Window-level widgets, fetched once in OnUILoadFinish. m_Effect is instead looked up again
    /// inside whichever board FlyEffect is given.
    /// </summary>
    protected UISprite m_AlchemyArrowLeft;
    //提示文本
    protected UILabel m_AlchemyTips;
    //单个点金板
    protected GameObject m_AlchemyItem;
    //炼金特效
    protected GameObject m_FlyTeXiao;
    //货币
    protected GameObject m_HuobiIcon;
    //魔法阵等级不够
    protected GameObject m_Effect;
    /// <summary>
    /// Parent of all cloned boards. Its UICenterOnChild reports the centred board to Center, and
    /// its cellWidth, pivot and position are changed when exactly two boards exist.
    /// </summary>
    protected UIGrid m_AlchemyGrid;
    #endregion

    #region 变量
    /// <summary>
    /// Board that the grid last centred, stored by Center and cleared by Close.
    /// </summary>
    GameObject selectGo = null;
    /// <summary>
    /// Config id of the board whose exchange was last sent. RefreshList plays FlyEffect only when a
    /// single-board refresh arrives for this id.
    /// </summary>
    int selectType = 0;    //炼金类型
    #endregion

    /// <summary>
    /// Static window type that survives across instances. When Close finds it above zero, it opens
    /// that window and resets the value to 0.
    /// </summary>
    public static int curType = 0;

    //容器(阵列ID, 单个点金板)
    Common.DictionaryView<int, GameObject> alchemyItem = new Common.DictionaryView<int, GameObject>();
    //数据(阵列ID, 阵列点金以后得数据)
    Common.DictionaryView<int, AlchemyItemData> alchemyData = new Common.DictionaryView<int, AlchemyItemData>();

    /// UI窗口层级
    public override UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    public override UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return UIEngine.E_UIWindows_Type.E_UIWindows_Alchemy;
    }

    public override void Open()
    {
        // Closes the base activity window, and with it the shared left panel, when that window is
        // open, so the two full-screen views are not shown together.
        ActityBaseUILogic tmp_BaseActivityUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(UIEngine.E_UIWindows_Type.E_UIWindows_BaseActivityUIlogic) as ActityBaseUILogic;
        if (tmp_BaseActivityUILogic != null && tmp_BaseActivityUILogic.isOpen())
        {
            tmp_BaseActivityUILogic.Close();
            GameUIFrameLogic.GetInstance().m_iPublicNewLeftUILogic.Close();
        }
        // Set before base.Open runs.
        m_bIsFullScreenUI = true;

        // If this window is already open, the full Close path runs first: the boards are
        // destroyed, the top bar is refreshed, and the curType step is applied.
        if (isOpen())
        {
            Close();
        }

        base.Open();
        // The prefab is loaded after base.Open. The widget fields are only assigned in
        // OnUILoadFinish, so nothing here may touch them yet.
        LoadUIByPath(UIConst.UI_ALCHEMY_PATH);
        OpenForm();

        RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenPromote", 1f, 0f, false);
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Each widget is looked up by name on the loaded prefab. m_AlchemyItem is the template
        // that InitData clones and is not itself a board.
        m_AlchemyArrowRight = GetSprite(n_AlchemyArrowRight);
        m_AlchemyArrowLeft = GetSprite(n_AlchemyArrowLeft);
        m_AlchemyTips = GetLabel(n_AlchemyTips);
        m_AlchemyItem = GetGameObject(n_AlchemyItem);
        m_FlyTeXiao = GetGameObject(n_FlyTeXiao);
        m_HuobiIcon = GetGameObject(n_HuobiIcon);
        m_AlchemyGrid = GetGrid(n_AlchemyGrid);
        m_AlchemyTips.text = Localization.Get("STR_XIAOTISHIGUIZUDENG5380");

        // The boards must exist before any reply arrives, because RefreshList only updates ids
        // already present in alchemyItem and alchemyData.
        InitData();

        // Asks the server for use counts. InitData leaves each board's button hidden, so boards
        // stay inert until a refresh reaches them.
        GameInstance.Game.SpriteQueryLianzhiNumCmd();

        /// 刷新点金币
        PublicTopUILogic tmp_UiLogic = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;

        // The top bar's add button is refreshed both when this window finishes loading and when it
        // closes.
        if (tmp_UiLogic != null && tmp_UiLogic.isOpen())
        {
            tmp_UiLogic.RefreshAddButton();
        }
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    private void RefreshUi()
    {
        // Hides the numbered-button sprite on every board, but only while the activity module
        // reports itself open.
        if (ActivityModuleManager.GetInstance().IsOpen())
        {
            for (Common.DictionaryView<int, GameObject>.Enumerator enumerator = alchemyItem.GetEnumerator(); enumerator.MoveNext(); )
            {
                UISprite finishGo = GetSprite(n_AlchemyDoubleSprite, enumerator.Current.Value);
                NGUITools.SetActive(finishGo.gameObject, false);

            }
        }
    }

    /// <summary>
    /// Has an empty body.
    /// </summary>
    private void DragOnFinished()
    {

    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void InitData()
    {
        // Only the data map is cleared here; alchemyItem is filled with Add in the loop below.
        alchemyData.Clear();

        Common.DictionaryView<int, AlchemyVO> configVoList = ConfigVO<AlchemyVO>.Instance.GetData();

        //阵列
        Common.DictionaryView<int, AlchemyVO>.Enumerator configEnumerator = configVoList.GetEnumerator();
        while (configEnumerator.MoveNext())
        {
            int key = configEnumerator.Current.Key;
            //点金得vo
            AlchemyVO vo = configEnumerator.Current.Value;
            // Config entries that are null or whose IsOpen returns false get no board and no data
            // entry, so every later lookup skips them.
            if (vo != null && vo.IsOpen())
            {
                // The template is cloned under the grid, activated and renamed to its config id.
                // That way the board can be matched back to its key by name.
                GameObject item = NGUITools.AddChild(m_AlchemyGrid.gameObject, m_AlchemyItem);
                item.SetActive(true);
                item.name = key.ToString();
                alchemyItem.Add(key, item);
                AlchemyItemData data = new AlchemyItemData();
                data.ID = key;
                alchemyData.Add(key, data);

                // Boards with a TweenScale start at its from scale, so the tween does not show a
                // board at full size before it plays.
                TweenScale scale = item.GetComponent<TweenScale>();
                if (scale != null)
                {
                    item.transform.localScale = scale.from;
                }
                // When Context.IsHaiwai is set, the background and its two numbered children load
                // their images from fixed NetImages paths through added ShowNetImage components.
                if(Context.IsHaiwai)
                {
                    Transform aaa = item.transform.FindChild(n_AlchemyBg);
                    if (aaa != null)
                    {
                        ShowNetImage sss = aaa.gameObject.AddComponent<ShowNetImage>();
                        if (sss != null)
                        {
                            sss.URL = @"NetImages/GameRes/ResourcesImages/DiTu1.png";
                            sss.MakePixelPerfect = true;
                        }
                        Transform bbb = aaa.transform.FindChild("AlchemyBg (1)");
                        Transform bbba = aaa.transform.FindChild("AlchemyBg (2)");

                        if (bbb != null)
                        {
                            ShowNetImage bbis = bbb.gameObject.AddComponent<ShowNetImage>();
                            if (bbis != null)
                            {
                                bbis.URL = @"NetImages/GameRes/ResourcesImages/FaZhen.png";
                                bbis.MakePixelPerfect = true;
                            }
                        }
                        if (bbba != null)
                        {
                            ShowNetImage bbis = bbba.gameObject.AddComponent<ShowNetImage>();
                            if (bbis != null)
                            {
                                bbis.URL = @"NetImages/GameRes/ResourcesImages/DiTu2.png";
                                bbis.MakePixelPerfect = true;
                            }
                        }
                    }
                }

            }
        }
        configEnumerator.Dispose();

        //数据赋值
        int index = 0;
        for (Common.DictionaryView<int, AlchemyItemData>.Enumerator enumerator = alchemyData.GetEnumerator(); enumerator.MoveNext(); )
        {
            int key = enumerator.Current.Key;
            if (alchemyItem.ContainsKey(key))
            {
                GameObject go = alchemyItem[key];
                if (go != null)
                {
                    InitItem(go, enumerator.Current.Key, index);
                    index++;
                }
            }
        }

        #region 设置滚动条
        // With exactly two boards the grid is centred with 600-wide cells. With any other count
        // the grid keeps its prefab layout.
        if (alchemyData.Count == 2)
        {
            UIScrollView centerScroll = null;
            if (m_AlchemyGrid.transform.parent != null)
            {
                centerScroll = m_AlchemyGrid.transform.parent.GetComponent<UIScrollView>();
                if (centerScroll != null)
                {
                    centerScroll.ResetPosition();
                }
            }

            if (alchemyData.Count == 2)
            {
                m_AlchemyGrid.cellWidth = 600;
                m_AlchemyGrid.pivot = UIWidget.Pivot.Center;
                m_AlchemyGrid.transform.localPosition = new Vector3(0, -80, 0);
                m_AlchemyGrid.repositionNow = true;
                if (centerScroll != null)
                {
                    centerScroll.transform.localPosition = Vector3.zero;
                }
            }
            else
            {
                m_AlchemyGrid.cellWidth = 340;
                m_AlchemyGrid.transform.localPosition = new Vector3(-455, -80, 0);
                m_AlchemyGrid.pivot = UIWidget.Pivot.TopLeft;
                m_AlchemyGrid.repositionNow = true;
            }
        }
        #endregion

        // Replaces any earlier centre callback, so each centring only updates selectGo.
        m_AlchemyGrid.GetComponent<UICenterOnChild>().onCenter = new UICenterOnChild.OnCenterCallback(Center);
    }

    private void Center(GameObject centerGameObject)
    {
        // A null report leaves the earlier selection in place.
        if (centerGameObject == null)
            return;

        selectGo = centerGameObject;
    }

    /// <summary>
    /// 刷新点金界面的点金列表
    /// </summary>
    /// <param name="resultList">key点金类型id value已经点金次数</param>
    private void RefreshList(int type, int count, Dictionary<int, int> resultList)
    {
        // A type of zero or less refreshes every board. A positive type refreshes only the board
        // with that config id.
        int tmpindex = -1;
        int dataCount = alchemyData != null ? alchemyData.Count : 0;
        if (type <= 0)
        {
            if (alchemyData != null)
            {
                for (Common.DictionaryView<int, AlchemyItemData>.Enumerator enumerator = alchemyData.GetEnumerator(); enumerator.MoveNext(); )
                {
                    tmpindex++;
                    int key = enumerator.Current.Key;
                    if (alchemyItem.ContainsKey(key))
                    {
                        GameObject item = alchemyItem[key];
                        if (item != null)
                        {
                            // For each board, its own count is taken from resultList when present.
                            // Otherwise the shared count is used, which NotifyLianzhiCount passes
                            // as 0.
                            if (resultList != null)
                            {
                                if (resultList.ContainsKey(enumerator.Current.Key))
                                {
                                    RefreshItem(item, resultList[enumerator.Current.Key], enumerator.Current.Key);
                                }
                                else
                                {
                                    RefreshItem(item, count, enumerator.Current.Key);
                                }
                            }
                            else
                            {
                                RefreshItem(item, count, enumerator.Current.Key);
                            }
                        }
                    }

                }
            }
        }
        else
        {
            if (alchemyData != null && alchemyItem.ContainsKey(type))
            {
                GameObject item = alchemyItem[type];
                if (item != null)
                {
                    // The effect plays only when the refreshed board is the one whose exchange was
                    // last sent, so a refresh for any other id stays silent.
                    if (alchemyData.ContainsKey(selectType) && type == selectType)
                    {
                        FlyEffect(item);
                    }
                    // RefreshItem runs after the effect so the board's labels and button show the
                    // new use count.
                    RefreshItem(item, count, type);
                }
            }
        }

        #region 设置滚动条
        if (dataCount != alchemyData.Count)
        {
            UIScrollView centerScroll = null;
            if (m_AlchemyGrid.transform.parent != null)
            {
                centerScroll = m_AlchemyGrid.transform.parent.GetComponent<UIScrollView>();
                if (centerScroll != null)
                {
                    centerScroll.ResetPosition();
                }
            }

            if (alchemyData.Count == 2)
            {
                m_AlchemyGrid.cellWidth = 600;
                m_AlchemyGrid.pivot = UIWidget.Pivot.Center;
                m_AlchemyGrid.transform.localPosition = new Vector3(0, -80, 0);
                m_AlchemyGrid.repositionNow = true;
                if (centerScroll != null)
                {
                    centerScroll.transform.localPosition = Vector3.zero;
                }
            }
            else
            {
                m_AlchemyGrid.cellWidth = 340;
                m_AlchemyGrid.transform.localPosition = new Vector3(-455, -80, 0);
                m_AlchemyGrid.pivot = UIWidget.Pivot.TopLeft;
                m_AlchemyGrid.repositionNow = true;
            }
        }
        #endregion
    }

    /// <summary>
    /// 验证炼金次数通知
    /// </summary>
    /// <param name="resultList">key点金类型id value已经点金次数</param>
    public void NotifyLianzhiCount(int result, Dictionary<int, int> resultList)
    {
        // Zero or negative codes show the generic error text with the code formatted in. Only a
        // code of exactly 1 refreshes; other positive codes do nothing.
        if (result <= 0)
        {
            Super.HintMainText(string.Format(Localization.Get("STR_ZHIHUANSHIFASHENGCUO2987"), result));
        }
        else if (result == 1)
        {
            // A type of -1 makes RefreshList walk every board. Any id missing from resultList is
            // drawn with 0 uses.
            RefreshList(-1, 0, resultList);
        }
    }

    /// <summary>
    /// 点金通知
    /// </summary>
    public void NotifyLianzhiResult(QueryLianZhiData result)
    {
        // Codes -9, -10, -19, -17, -16 and -100 each get their own hint. Any other code of zero or
        // less gets the generic text with the code. Every failure returns before the sound plays
        // or any board changes.
        if (result.ErrorCode <= 0)
        {
            if (result.ErrorCode == -9)//活动期间vip用户每天免费兑换次数已满
            {
                Super.HintMainText(Localization.Get("STR_ITEM_GOLD_NOTENOUGH"), 0, MainHintLogic.HintIconType.Goods);
            }
            else if (result.ErrorCode == -10)//材料不足
            {
                Super.HintMainText(Localization.Get("STR_FENZUANBUZU5381"));
            }
            else if (result.ErrorCode == -19)//周年庆未达到紫装不可进行兑换
            {
                Super.HintMainText(Localization.Get("STR_WEIDADAOJIESUODENG5382"));
            }
            else if (result.ErrorCode == -17)//周年庆钻石不足无法兑换
            {
                Super.HintMainText(Localization.Get("STR_ZUANSHIBUZU2988"));
            }
            else if (result.ErrorCode == -16)//周年庆免费兑换次数已满
            {
                Super.HintMainText(Localization.Get("STR_WUSHENGYUCISHU2989"));
            }
            else if (result.ErrorCode == -100)
            {
                Super.HintMainText(Localization.Get("STR_BEIBAOYIMANQINGQING2990"));
            }
            else
            {
                Super.HintMainText(string.Format(Localization.Get("STR_ZHIHUANSHIFASHENGCUO2987"), result.ErrorCode));
            }
            return;
        }

        // Success refreshes one board per entry in HadDoCnt, each with its own id and count. A
        // positive code other than 1 does nothing, and a null map stops after the sound.
        if (result.ErrorCode == 1)
        {
            RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Alliance_Donate", 1f, 0f, false);
            if (result.HadDoCnt == null)
            {
                return;
            }
            for (Dictionary<int, int>.Enumerator enumerator = result.HadDoCnt.GetEnumerator(); enumerator.MoveNext(); )
            {
                RefreshList(enumerator.Current.Key, enumerator.Current.Value, null);
            }
        }
    }

    public void FlyEffect(GameObject obj)
    {

        // The effect is looked up inside the given board and stored in m_Effect, replacing the
        // object found on the previous call.
        m_Effect = GetGameObject(n_Effect, obj);
        // Turning the object off and then on makes Unity run its OnEnable again even if it was
        // already active, so the effect restarts on every exchange.
        m_Effect.SetActive(false);
        m_Effect.SetActive(true);
    }

    public void DestoryFlyEffect(UnityEngine.Object go)
    {
        // Destroys the given object through Unity's deferred Destroy.
        UnityEngine.Object.Destroy(go);
    }

    /// <summary>
    /// 初始化一个阵列的点金
    /// </summary>
    /// <param name="obj">阵列</param>
    /// <param name="typeId">阵列得类型id</param>
    public void InitItem(GameObject obj, int typeId, int tipId)
    {
        // Looks up each board widget by name. Several of them, such as bg, point and buttonLabe,
        // are only fetched here.
        TMButton button = GetTMButton(n_AlchemyButton, obj);
        UISprite bg = GetSprite(n_AlchemyBg, obj);
        UISprite buttonSp = GetSprite(n_AlchemyButtonSprite, obj);
        UISprite buttonSp2 = GetSprite(n_AlchemyDoubleSprite, obj);
        ShowNetImage icon = GetNetImage(n_AlchemyIcon, obj);
        UILabel buttonLabe = GetLabel(n_AlchemyButtonLabel, obj);
        UILabel buttonLastLabe = GetLabel(n_AlchemyLastTime, obj);
        UILabel buttonLabe2 = GetLabel(n_AlchemyDoubleNameLabel, obj);
        UILabel buttonLab2 = GetLabel(n_AlchemyDoubleLabel, obj);
        GameObject point = GetGameObject(n_AlchemyPoint, obj);
        GameObject huobi = GetGameObject(n_AlchemyHuoBi, obj);
        GameObject cost = GetGameObject(n_AlchemyCost, obj);
        GameObject huodongTip = GetGameObject(n_HuoDongTipIcon, obj);
        UISprite finSp = GetSprite(n_AlchemyFinsSprite, obj);
        UISprite huobSprite = GetSprite(n_AlchemyHuobiSpriteIcon, obj);
        UILabel vipLabel = GetLabel(n_AlchemyVIPLabel, obj);

        // The gift and cost holders each keep their currency widgets under their first child,
        // which InitHuoBiGift and InitHuoBiCost then fill.
        GameObject huobiBG = huobi.transform.GetChild(0).gameObject;
        GameObject costBG = cost.transform.GetChild(0).gameObject;
        GameObject gold = GetGameObject(n_JinBi, obj);
        GameObject exp = GetGameObject(n_JingYan, obj);

        // Reads the data entry by key. InitData only passes ids it added to alchemyData.
        AlchemyItemData itemData = alchemyData[typeId];

        if (itemData != null)
        {
            itemData.ID = typeId;
            itemData.TipId = tipId;
            AlchemyVO vo = itemData.GetStaticVO();
            if (vo != null)
            {
                if (icon != null)
                {
                    // The icon is loaded from a Goods image path built from vo.Change2DP.
                    icon.URL = string.Format(@"NetImages/GameRes/MU2Images/Goods/{0}.png", vo.Change2DP);
                    icon.gameObject.SetActive(true);
                }
                huobSprite.spriteName = vo.ChangeNamePhoto;
                // Gift and cost are first drawn with the config's default numbers. RefreshItem
                // then overwrites the numbers by use count.
                InitHuoBiGift(huobiBG, vo.GetCType, vo.GetResultNumber(), vo.Change2DP);
                InitHuoBiCost(costBG, vo.ConsumeType, vo.GetCostNumber());

                // Daily limit is FreeTime plus the VIP allowance, with the VIP index capped at
                // VipCount - 1. For example, with FreeTime 2, VipCount 5 and VIP level 7, the
                // allowance comes from GetVIPNumber(4); at VIP level 3 it comes from
                // GetVIPNumber(3).
                itemData.maxLianJinTime = vo.FreeTime + 
                    (vo.VipCount <= Global.Data.roleData.VIPLevel ? vo.GetVIPNumber(vo.VipCount - 1) : vo.GetVIPNumber(Global.Data.roleData.VIPLevel));
            }
            gold.SetActive(true);
            huodongTip.SetActive(itemData.isFree);

            // The button stays hidden until RefreshItem decides from the use count whether to show
            // it.
            button.gameObject.SetActive(false);
            // The handler reads itemData when clicked, so it sees the isTimeEnough, isFree,
            // CostMoney and mUsedTimes values from the last RefreshItem. Checks run in order: the
            // daily limit, bag space, then a currency check chosen by ConsumeType or GetCType. Any
            // failed check returns before a request is sent.
            button.MouseLeftButtonUp = delegate(GameObject e)
            {
                if (!itemData.isTimeEnough)
                {
                    string dec = string.Empty;
                    // The extra text is appended only when VipManager reports VIP level 0 or less.
                    if (VipManager.GetVIPLeve() <= 0)
                    {
                        dec = Localization.Get("STR_CHENGWEIGUIZUKEYI2983");
                    }
                    Super.HintMainText(Localization.Get("STR_JINRIKEYONGCISHU2984") + dec, 0, MainHintLogic.HintIconType.Goods);
                    return;
                }
                // giftGoodsCount is the number parsed from the board's gift label in RefreshItem.
                // A value of 0 skips the bag check.
                if (itemData.giftGoodsCount > 0 && GoodsManager.GetBaoGuoSpaceCount() < itemData.giftGoodsCount)
                {
                    Super.HintMainText(Localization.Get("STR_BEIBAOYIMANQINGQING5384"), 0, MainHintLogic.HintIconType.Goods);
                    return;
                }
                // For ConsumeType 40, a paid use only needs UserMoney to cover CostMoney.
                // Otherwise a guide window opens instead of a request.
                if (vo.ConsumeType == 40 && !itemData.isFree)
                {
                    if (itemData.CostMoney > Global.Data.roleData.UserMoney)
                    {
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null);
                        return;
                    }
                }
                else if (vo.ConsumeType == 50 && !itemData.isFree)
                {
                    int uservip = Global.Data.roleData.VIPLevel;
                    // For ConsumeType 50, once paid uses reach the VIP allowance, the cost is
                    // checked against UserMoney alone and confirmed before sending. For example,
                    // with FreeTime 2, mUsedTimes 5 and an allowance of 3, 5 - 2 = 3 ≥ 3 takes
                    // this path.
                    if (itemData.mUsedTimes - vo.FreeTime >= vo.GetVIPNumber(uservip))
                    {
                        if (itemData.CostMoney > Global.Data.roleData.UserMoney)
                        {
                            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null);
                            return;
                        }
                        TMUITool.MessageBox(Localization.Get("STR_QUEDINGXIAOHAOZUANSHI5385"), delegate(GameObject go)
                        {
                            selectType = itemData.ID;
                            GameInstance.Game.SpriteExeLianzhiCmd(itemData.ID, 1);
                        }, null, Localization.Get("STR_Common_Sure"), Localization.Get("STR_Common_Cancel"));
                        return;
                    }

                    // Below the allowance, Gold is tried first. If Gold is short but Gold plus
                    // UserMoney covers the cost, a confirmation box sends the request. If both
                    // together fall short, the guide window opens.
                    if (itemData.CostMoney > Global.Data.roleData.Gold)
                    {
                        if (itemData.CostMoney > Global.Data.roleData.Gold + Global.Data.roleData.UserMoney)
                        {
                            Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi, null);
                            return;
                        }
                        string msg_oneStepTip = Localization.Get("STR_NINDEFENZUANYIBU5386");

                        TMUITool.MessageBox(msg_oneStepTip, delegate(GameObject go)
                        {
                            GameInstance.Game.SpriteExeLianzhiCmd(itemData.ID, 1);
                        }, null);
                        return;
                    }
                }
                else if (vo.GetCType == 1 || vo.GetCType == 8)
                {
                    // For GetCType 1 or 8, only a paid use is checked, against Money1.
                    if (!itemData.isFree && itemData.CostMoney > Global.Data.roleData.Money1)
                    {
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedJinbi, null);
                        return;
                    }
                }
                // selectType is recorded before the request so that RefreshList can play the
                // effect when the reply for this id arrives.
                selectType = itemData.ID;
                // A paid ConsumeType 40 use goes through a confirmation box that shows the price,
                // which is given as 40 and CostMoney. Every other case that passed the checks
                // sends the request at once.
                if (vo.ConsumeType == 40 && !itemData.isFree)
                {
                    TMUITool.MessageBoxCanSelect(Localization.Get("STR_QUEDINGXIAOHAOZUANSHI5385"), delegate(GameObject go)
                    {
                        selectType = itemData.ID;
                        GameInstance.Game.SpriteExeLianzhiCmd(itemData.ID, 1);
                    }
                                , null, MsgBoxUILogic.MsgBoxBtnType.IsBuyGood, 40, itemData.CostMoney);
                }
                else
                {
                    GameInstance.Game.SpriteExeLianzhiCmd(itemData.ID, 1);
                }
            };
        }
    }

    /// <summary>
    /// Shows the holder and writes the number and currency sprite to the gift widgets, skipping any
    /// that are missing. The texture child is always hidden, so the sprite is what shows.
    /// </summary>
    public void InitHuoBiGift(GameObject obj, int CostType, int GiftNumber, string GiftGoods)
    {
        UISprite HuiBg = GetSprite(n_HuiBibg, obj);
        UISprite HuoBiSp = GetSprite(n_HuoBiSprite, obj);
        UILabel HuoBiLab = GetLabel(n_HuoBiLabel, obj);
        ShowNetImage HuoBiTex = GetNetImage(n_HuoBiTexture, obj);
        obj.gameObject.SetActive(true);
        if (HuoBiLab != null)
        {
            HuoBiLab.text = GiftNumber.ToString();
        }
        if (HuoBiSp != null)
        {
            HuoBiSp.spriteName = UIHelper.GetCurrencyAtlasSpriteName(CostType);
            HuoBiSp.gameObject.SetActive(true);
        }
        if (HuoBiTex != null)
        {
            HuoBiTex.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Fills the cost widgets in the same way. Unlike the gift, the label and sprite are used
    /// without null checks and the holder's active state is left unchanged.
    /// </summary>
    public void InitHuoBiCost(GameObject obj, int CostType, int CostNumber)
    {
        UISprite HuiBg = GetSprite(n_HuiBibg, obj);
        UISprite HuoBiSp = GetSprite(n_HuoBiSprite, obj);
        UILabel HuoBiLab = GetLabel(n_HuoBiLabel, obj);
        ShowNetImage HuoBiTex = GetNetImage(n_HuoBiTexture, obj);
        if (HuoBiTex != null)
        {
            HuoBiTex.gameObject.SetActive(false);
        }
        HuoBiLab.text = CostNumber.ToString();
        HuoBiSp.gameObject.SetActive(true);
        HuoBiSp.spriteName = UIHelper.GetCurrencyAtlasSpriteName(CostType);
    }

    /// <summary>
    /// 根据炼金类型刷新一个点金板
    /// </summary>
    /// <param name="obj">点金板</param>
    /// <param name="time">已经点金的次数</param>
    /// <param name="key">类型</param>
    public void RefreshItem(GameObject obj, int time, int key)
    {
        // Repeats InitItem's lookups, and also takes the sprite and label inside the gift and cost
        // holders, because this method writes their numbers and colours.
        TMButton button = GetTMButton(n_AlchemyButton, obj);
        UISprite bg = GetSprite(n_AlchemyBg, obj);
        UISprite buttonSp = GetSprite(n_AlchemyButtonSprite, obj);
        UISprite buttonSp2 = GetSprite(n_AlchemyDoubleSprite, obj);
        ShowNetImage icon = GetNetImage(n_AlchemyIcon, obj);
        UILabel buttonLabe = GetLabel(n_AlchemyButtonLabel, obj);
        UILabel buttonLastLabe = GetLabel(n_AlchemyLastTime, obj);
        UILabel buttonLabe2 = GetLabel(n_AlchemyDoubleNameLabel, obj);
        UILabel buttonLab2 = GetLabel(n_AlchemyDoubleLabel, obj);
        GameObject point = GetGameObject(n_AlchemyPoint, obj);
        GameObject huobi = GetGameObject(n_AlchemyHuoBi, obj);
        GameObject cost = GetGameObject(n_AlchemyCost, obj);
        GameObject huodongTip = GetGameObject(n_HuoDongTipIcon, obj);
        UISprite finSp = GetSprite(n_AlchemyFinsSprite, obj);
        UISprite huobSprite = GetSprite(n_AlchemyHuobiSpriteIcon, obj);
        UILabel vipLabel = GetLabel(n_AlchemyVIPLabel, obj);

        GameObject huobiBG = huobi.transform.GetChild(0).gameObject;
        GameObject costBG = cost.transform.GetChild(0).gameObject;
        UISprite huobiCostSp = GetSprite(n_HuoBiSprite, costBG);
        UILabel huobiCostLabel = GetLabel(n_HuoBiLabel, costBG);
        UISprite huobiGiftSp = GetSprite(n_HuoBiSprite, huobiBG);
        UILabel huobiGiftLabel = GetLabel(n_HuoBiLabel, huobiBG);

        // Finished sprite, button and VIP text are cleared first, so each branch below only turns
        // on what it needs.
        finSp.gameObject.SetActive(false);
        button.gameObject.SetActive(false);
        vipLabel.text = string.Empty;

        AlchemyItemData itemData = alchemyData[key];
        if (itemData != null)
        {
            AlchemyVO vo = itemData.GetStaticVO();
            if (vo != null)
            {
                // When the use count has reached maxLianJinTime, the finished sprite shows and the
                // button and remaining-count label hide. Below the limit the opposite holds.
                finSp.gameObject.SetActive(time >= itemData.maxLianJinTime);
                buttonLastLabe.gameObject.SetActive(time < itemData.maxLianJinTime);
                button.isEnabled = time < itemData.maxLianJinTime;
                button.gameObject.SetActive(time < itemData.maxLianJinTime);
                huodongTip.SetActive(false);
                // The flags and cost are reset on every refresh, then set again by the branches
                // below. The click handler and the cost colouring read them afterwards.
                itemData.isTimeEnough = true;
                itemData.CostMoney = 0;
                itemData.mUsedTimes = time;
                if (time < itemData.maxLianJinTime)
                {
                    // Index for the price tables is the number of paid uses, clamped to the range
                    // 0 to ResultCount - 1. For example, with FreeTime 3, ResultCount 4 and time
                    // 9, the value 6 becomes 3; at time 1 the value -2 becomes 0.
                    int pos = time - vo.FreeTime;
                    pos = pos >= 0 ? pos : 0;
                    pos = pos >= vo.ResultCount ? (vo.ResultCount - 1) : pos;
                    huobiGiftLabel.text = (vo.ResultCount <= pos ?
                        vo.GetResultNumber(vo.ResultCount - 1) : vo.GetResultNumber(pos)).ToString();

                    // While free uses remain, the cost holder hides, the free marker shows, and
                    // the label shows FreeTime - time. For example, FreeTime 2 and time 1 leaves
                    // 1. The [-] tokens are NGUI colour-closing tags.
                    if (time < vo.FreeTime)
                    {
                        huodongTip.SetActive(true);
                        costBG.gameObject.SetActive(false);
                        button.Label.text = Localization.Get("STR_MIANFEIDUIHUAN5387");
                        button.Label.transform.localPosition = Vector3.zero;
                        itemData.isFree = true;
                        buttonLastLabe.text = Localization.Get("STR_SHENGYUMIANFEICISHU5388") + "：" + "[-]" + UIConst.NewUI_Str_White + (vo.FreeTime - time) + "[-]";
                        button.isEnabled = true;
                        button.gameObject.SetActive(true);
                        button.target.spriteName = "AnNiu01_4ZI";
                        button.normalSprite = "AnNiu01_4ZI";
                        button.hoverSprite = "AnNiu01_4ZI";
                        button.pressedSprite = "AnNiu01_4ZI";
                        button.disabledSprite = "AnNiu01_4ZI_Hui";
                        button.target.MakePixelPerfect();
                    }
                    else
                    {
                        // The paid branch shows maxLianJinTime - time remaining. It stores the
                        // price at the clamped index in CostMoney and shifts the button label
                        // right to make room for the cost.
                        buttonLastLabe.text = Localization.Get("STR_SHENGYUCISHU5389") + "：" + (itemData.maxLianJinTime - time) + "[-]";
                        costBG.gameObject.SetActive(true);
                        itemData.CostMoney = vo.GetCostNumber(pos);
                        huobiCostLabel.text = itemData.CostMoney.ToString();

                        button.Label.text = Localization.Get("STR_DUIHUAN121");
                        itemData.isFree = false;
                        button.isEnabled = true;
                        button.Label.transform.localPosition = new Vector3(40, 0, 0);
                        button.normalSprite = "AnNiu01_DaiShuZi";
                        button.hoverSprite = "AnNiu01_DaiShuZi";
                        button.pressedSprite = "AnNiu01_DaiShuZi";
                        button.disabledSprite = "AnNiu01_4ZI_Hui";
                        button.target.spriteName = "AnNiu01_DaiShuZi";
                        button.target.MakePixelPerfect();
                    }
                }
                else
                {
                    // At the limit, isTimeEnough becomes false, so the click handler shows a hint
                    // instead of sending. The remaining-count label shows zero.
                    huobiGiftLabel.text = vo.GetResultNumber(time).ToString();
                    itemData.isTimeEnough = false;
                    NGUITools.SetActive(buttonLastLabe.gameObject, true);
                    buttonLastLabe.text = Localization.Get("STR_SHENGYUCISHU5390") + "：" + "0[-]";

                    int currentVipLimit = vo.GetVIPNumber(Global.Data.roleData.VIPLevel);
                    // Extra uses at the next VIP level are the allowance there minus the current
                    // allowance, with the next level capped at index VipCount - 1. The hint and
                    // the v-prefixed level show only when the player is below that cap and the
                    // difference is positive.
                    int nextVipLimit = Global.Data.roleData.VIPLevel + 1 >= vo.VipCount - 1 ? vo.GetVIPNumber(vo.VipCount - 1) - currentVipLimit :
                        vo.GetVIPNumber(Global.Data.roleData.VIPLevel + 1) - currentVipLimit;
                    if (Global.Data.roleData.VIPLevel < vo.VipCount - 1
                        && nextVipLimit > 0)
                    {
                        NGUITools.SetActive(buttonLastLabe.gameObject, true);
                        vipLabel.text = "v" + (Global.Data.roleData.VIPLevel + 1);
                        buttonLastLabe.text = string.Format(Localization.Get("STR_KEEWAIZAIDUIHUAN5391"), nextVipLimit);
                    }
                    costBG.gameObject.SetActive(false);
                    button.isEnabled = false;
                    button.target.spriteName = "AnNiu01_4ZI";
                    button.normalSprite = "AnNiu01_4ZI";
                    button.hoverSprite = "AnNiu01_4ZI";
                    button.pressedSprite = "AnNiu01_4ZI";
                    button.disabledSprite = "AnNiu01_4ZI_Hui";
                    button.target.MakePixelPerfect();
                }
                //vip是否开启
                if (Global.Data.roleData.VIPLevel < vo.VIP)
                {
                    finSp.gameObject.SetActive(false);
                    costBG.gameObject.SetActive(false);
                    vipLabel.gameObject.SetActive(true);
                    vipLabel.text = "v" + vo.VIP;
                    button.isEnabled = false;
                    huodongTip.SetActive(false);
                }
                int rank = vo.GetLimitRank();
                int level = vo.GetLimitLevel();
                // Rank and level are compared as one number, rank × 100 + level, against
                // ChangeLifeCount × 100 + Level. For example, rank 2 level 50 gives 250, which
                // locks a player at rank 2 level 40 (240).
                if (rank * 100 + level > Global.Data.roleData.Level + Global.Data.roleData.ChangeLifeCount * 100)
                {
                    finSp.gameObject.SetActive(false);
                    // A rank of 0 shows only the level, formatted through Global.SetLevel.
                    // Otherwise the text shows both rank and level.
                    if (rank != 0)
                    {
                        buttonLastLabe.text = string.Format(Localization.Get("STR_ZHUANJIKAIQI5392"), rank, level);
                    }
                    else
                    {
                        buttonLastLabe.text = string.Format(Localization.Get("STR_DENGJIKAIQI5393"),
                            Global.SetLevel(level));
                    }
                    button.isEnabled = false;
                    huodongTip.SetActive(false);
                    // A level-locked board keeps its button visible but disabled, and its gift
                    // number uses time clamped to ResultCount - 1.
                    button.gameObject.SetActive(true);
                    huobiGiftLabel.text =
                        (vo.ResultCount <= time ? vo.GetResultNumber(vo.ResultCount - 1) : vo.GetResultNumber(time)).ToString();
                }
                // The gift label text is parsed back into giftGoodsCount, so the bag-space check
                // in the click handler uses the number actually shown.
                if (itemData.giftGoodsCount >= 0)
                {
                    itemData.giftGoodsCount = Global.SafeConvertToInt32(huobiGiftLabel.text);
                }
                
                // The cost label turns red when the matching balance is short, using the same
                // balances as the click handler: UserMoney for type 40, Gold plus UserMoney for
                // type 50, and Money1 for GetCType 1 or 8. Free uses keep their last colour.
                if (vo.ConsumeType == 40 && !itemData.isFree)
                {
                    if (itemData.CostMoney > Global.Data.roleData.UserMoney)
                    {
                        huobiCostLabel.color = TMUITool.HexToColorEx(UIConst.NewUI_UInt_Red);
                    }
                    else
                    {
                        huobiCostLabel.color = TMUITool.HexToColorEx(UIConst.NewUI_UInt_White);
                    }
                }
                else if (vo.ConsumeType == 50 && !itemData.isFree)
                {
                    if (itemData.CostMoney > Global.Data.roleData.Gold + Global.Data.roleData.UserMoney)
                    {
                        huobiCostLabel.color = TMUITool.HexToColorEx(UIConst.NewUI_UInt_Red);
                    }
                    else
                    {
                        huobiCostLabel.color = TMUITool.HexToColorEx(UIConst.NewUI_UInt_White);
                    }
                }
                else if (vo.GetCType == 1 || vo.GetCType == 8)
                {
                    if (!itemData.isFree)
                    {
                        if (itemData.CostMoney > Global.Data.roleData.Money1)
                        {
                            huobiCostLabel.color = TMUITool.HexToColorEx(UIConst.NewUI_UInt_Red);
                        }
                        else
                        {
                            huobiCostLabel.color = TMUITool.HexToColorEx(UIConst.NewUI_UInt_White);
                        }
                    }
                }
            }
        }
    }

    public override void Close()
    {
        // Destroys every cloned board, then clears and nulls both maps and clears selectGo before
        // the base class closes the window.
        if (alchemyItem != null)
        {
            for (Common.DictionaryView<int, GameObject>.Enumerator enumerator = alchemyItem.GetEnumerator(); enumerator.MoveNext(); )
            {
                UnityEngine.Object.Destroy(enumerator.Current.Value);
            }
            alchemyItem.Clear();
            alchemyItem = null;
        }
        if (alchemyData != null)
        {
            alchemyData.Clear();
            alchemyData = null;
        }
        selectGo = null;
        base.Close();

        /* 炼金界面关闭，点金币状态改变 */
        PublicTopUILogic tmp_UiLogic = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;

        // Refreshes the top bar's add button, matching the refresh done in OnUILoadFinish.
        if (tmp_UiLogic != null && tmp_UiLogic.isOpen())
        {
            tmp_UiLogic.RefreshAddButton();
        }

        // If a window type is stored in curType, it is opened once after this window closes, and
        // curType is reset to 0 so it is not opened again.
        if (curType > 0)
        {
            TMUITool.UI((AldaRix.UIEngine.E_UIWindows_Type) curType,true,false,true,true,null);
            curType = 0;
        }
    }
}
