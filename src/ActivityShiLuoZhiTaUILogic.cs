/*
 * Runs the tower challenge window: a grid of five floors, a challenge button and a sweep button
 * driven by server replies. InitializeComponent wires the buttons, shows a waiting indicator and
 * asks the server for tower info, and OnUILoadFinish loads the WanMoTa activity records. The info
 * reply reaches NotifyTiaozhanData, which stores the current floor, pass state and remaining
 * sweeps, builds the grid for the current floor's group, picks the matching record, selects its
 * item and fills the info rows. Each grid item is named "floor|mapID", a format that InitItemList
 * writes and ClickItemObj, SetChooseItem and EnterFuBen parse. A confirmed sweep sends a request,
 * and its reply updates the sweep count and opens the sweep results window.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using Server.Tools;
using UnityEngine;

/// <summary>
/// 活动-试炼之塔
/// </summary>
public class ActivityShiLuoZhiTaUILogic : ActivityShowUIBaseLogic
{
    #region 控件命名
    /// <summary>
    /// 活动剩余时间前缀图标
    /// </summary>
    protected const string n_ActivityLeftTimeSp = "ActivityLeftTimeSp";
    /// <summary>
    /// 活动剩余时间
    /// </summary>
    protected const string n_ActivityLeftTimeLb = "ActivityLeftTimeLb";
    /// <summary>
    /// 难度列表项
    /// </summary>
    protected const string DiffcultItem = "DiffcultItem";
    /// <summary>
    /// 难度列表容器
    /// </summary>
    protected const string Grid = "Grid";
    /// <summary>
    /// 挑战按钮
    /// </summary>
    protected const string BtnTeamList = "BtnTeamList";
    /// <summary>
    /// 扫荡按钮
    /// </summary>
    protected const string BtnSaoDang = "BtnSaoDang";
    /// <summary>
    /// 背景
    /// </summary>
    protected const string bg = "bg";
    /// <summary>
    /// 层数1
    /// </summary>
    protected const string Num0 = "Num0";
    /// <summary>
    /// 层数2
    /// </summary>
    protected const string Num1 = "Num1";
    /// <summary>
    /// 选择状态
    /// </summary>
    protected const string ChooseState = "ChooseState";
    #endregion

    #region 成员变量
    /// <summary>
    /// 活动剩余时间前缀图标
    /// </summary>
    protected UISprite m_ActivityLeftTimeSp;
    /// <summary>
    /// 活动剩余时间
    /// </summary>
    protected UILabel m_ActivityLeftTimeLb;
    /// <summary>
    /// 难度列表项
    /// </summary>
    private GameObject m_DiffcultItem;
    /// <summary>
    /// 难度列表容器
    /// </summary>
    protected UIGrid m_Grid;
    /// <summary>
    /// 挑战按钮
    /// </summary>
    private TMButton m_BtnTeamList;
    /// <summary>
    /// 扫荡按钮
    /// </summary>
    private TMButton m_BtnSaoDang;

    /// <summary>
    /// 所有VO集合
    /// </summary>
    protected ListView<ActivityAllVO> m_VoDatas = null;
    /// <summary>
    /// 当前活动VO
    /// </summary>
    protected ActivityAllVO _curVO;
    /// <summary>
    /// 当前层数
    /// </summary>
    protected int _myCurrentLayer;
    /// <summary>
    /// 最大层数
    /// </summary>
    private int _maxLayer;
    /// <summary>
    /// 已选中的Item
    /// </summary>
    protected GameObject chooseItemObj;
    /// <summary>
    /// 每页最多item个数
    /// </summary>
    protected int _max = 5;

    /// <summary>
    /// 可以扫荡的总次数
    /// </summary>
    private int totalSweepNum
    {
        // The sweep limit is read from config on every access, not cached.
        get
        {
            // Used both for the remaining count and for the "used/total" row.
            return ConfigSystemParam.GetMaxShaodangNum();
        }
    }

    /// <summary>
    /// 扫荡剩余次数
    /// </summary>
    private int _reminSweepNum;

    /// <summary>
    /// 是否已通关
    /// </summary>
    private bool _isPassed;

    /// <summary>
    /// 静态字段 相对缓存(当前最小一层的副本id)
    /// </summary>
    public static int MinLevelFuBenID
    {
        get
        {
            // Reads the first element of the tower index range. Any exception while reading it,
            // for example a missing array or a short one, yields 0.
            int result;
            try
            {
                result = ConfigSystemParam.GetPataIndexRange()[0];
            }
            catch (Exception)
            {
                result = 0;
            }
            return result;
        }
    }

    /// <summary>
    /// 静态属性,总层数
    /// </summary>
    public static int MaxLevel
    {
        // Number of floors, taken as the step of the highest floor's copy ID. NotifyTiaozhanData
        // uses it to decide the pass state and to clamp the current floor.
        get
        {
            return ShiLuoZhiTaInfoLogic.GetStepByID(MaxLevelFuBenID);
        }
    }

    /// <summary>
    /// 静态字段相对缓存(当前最大一层的副本id)
    /// </summary>
    public static int MaxLevelFuBenID
    {
        // Same as MinLevelFuBenID, but reads the second element.
        get
        {
            int result;
            try
            {
                result = ConfigSystemParam.GetPataIndexRange()[1];
            }
            catch (Exception)
            {
                result = 0;
            }
            return result;
        }
    }
    #endregion
    #region 重载函数

    /// <summary>
    /// 注册网络通信处理函数: the tower's info (result:currentLayer:maxLayer:sweeps:sweepIndex:reboot:record) and a
    /// sweep's answer (result:sweeps:firstCopy:lastCopy), whose floors' awards the sweep results window shows; a
    /// refused sweep's code shows its hint.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        // The base observers are registered before this window adds its two.
        base.RegisterSocketEvent();
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_QUERYWANMOTAINFO, e =>
        {
            // Hides the waiting indicator shown in InitializeComponent before the reply is
            // applied.
            Super.HideNetWaiting();
            // The seven fields are passed in order to NotifyTiaozhanData's parameters.
            NotifyTiaozhanData(Global.SafeConvertToInt32(e.fields[0]), Global.SafeConvertToInt32(e.fields[1]), Global.SafeConvertToInt32(e.fields[2]), Global.SafeConvertToInt32(e.fields[3]), Global.SafeConvertToInt32(e.fields[4]), Global.SafeConvertToInt32(e.fields[5]), Global.SafeConvertToInt32(e.fields[6]));
        });
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_PATA_SWEEP, e =>
        {
            // A refusal shows the window's own hint for its code (TowerErrorCodes): no floor passed, too little
            // gold, no sweep left; the window has none for the others.
            int result = Global.SafeConvertToInt32(e.fields[0]);
            if (result != TowerErrorCodes.Success)
            {
                string hint = result == TowerErrorCodes.NotPassFloor ? "STR_QINGTONGGUANQIANZHICENG5288" : result == TowerErrorCodes.GoldNotEnough ? "STR_JINBIBUZUSAODANG5281"
                    : result == TowerErrorCodes.SweepTimes ? "STR_SAODANGCISHUBUZU5279" : null;
                if (hint != null)
                {
                    Super.HintMainText(Localization.Get(hint), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
                return;
            }
            // The remaining sweep count drops and info row 4 is redrawn before the awards are
            // built.
            OnSaoDangOver();
            Queue<SweepResultUILogic.AwardData> awards = new Queue<SweepResultUILogic.AwardData>();
            // Copy IDs run inclusively from firstCopy to lastCopy. For example, 2 to 4 gives three
            // award entries.
            for (int fuBenID = Global.SafeConvertToInt32(e.fields[2]); fuBenID <= Global.SafeConvertToInt32(e.fields[3]); fuBenID++)
            {
                // A copy ID with no FuBenVO still gets an entry, with no goods.
                FuBenVO fuBenVO = ConfigVO<FuBenVO>.Instance.GetData(fuBenID);
                SweepResultUILogic.AwardData award = new SweepResultUILogic.AwardData();
                award.mapID = fuBenID;
                award.fuBenId = fuBenID;
                award.isSuccess = true;
                // A floor's award goods are its RewardGoods, one of each.
                List<GoodsData> goods = new List<GoodsData>();
                // RewardGoods is split on '|' and empty parts are skipped. Each goods ID becomes
                // one bound item with count 1.
                foreach (string goodsID in (fuBenVO != null ? fuBenVO.RewardGoods : string.Empty).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    goods.Add(new GoodsData { GoodsID = Global.SafeConvertToInt32(goodsID), GCount = 1, Binding = 1 });
                }
                award.AddGoods(goods);
                awards.Enqueue(award);
            }
            // Opens the results window and then fetches its instance. The awards are handed over
            // only if the window is open.
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_SweepResult, true);
            SweepResultUILogic sweepResult = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_SweepResult) as SweepResultUILogic;
            if (sweepResult != null && sweepResult.isOpen())
            {
                sweepResult.SetData(awards);
                sweepResult.StartCount(true);
            }
        });
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ShiLuoZhiTa;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }
    /// <summary>
    /// Adds nothing to the base Open.
    /// </summary>
    public override void Open()
    {
        base.Open();
    }

    /// <summary>
    /// 初始化控件
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        m_ActivityLeftTimeSp = GetSprite(n_ActivityLeftTimeSp, m_ActivityPanel);
        m_ActivityLeftTimeLb = GetLabel(n_ActivityLeftTimeLb, m_ActivityPanel);

        //DiffcultItem,Grid,BtnTeamList,BtnSaoDang

        m_DiffcultItem = GetGameObject(DiffcultItem, m_ActivityPanel);
        m_Grid = GetGrid(Grid, m_ActivityPanel);
        m_BtnTeamList = GetTMButton(BtnTeamList, m_ActivityPanel);
        m_BtnSaoDang = GetTMButton(BtnSaoDang, m_ActivityPanel);

        m_BtnTeamList.MouseLeftButtonUp = delegate (GameObject s)
        {
            if (Global.IsForbidFun((int)eDisableFuncId.Pata, true))
            {
                return;
            }
            if (Global.isKuaFuMap())
            {
                Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return;
            }
            if (Global.GetMapSceneUIClass() != SceneUIClasses.None)
            {
                Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGBUNENG5276"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return;
            }
            EnterFuBen();
        };

        m_BtnSaoDang.MouseLeftButtonUp = new ButtonUpEventHandler(OnSaoDangBtnClick);

        Super.ShowNetWaiting(string.Empty, false);

        GameInstance.Game.SpriteQureyWanmotaInfo();
    }

    /// <summary>
    /// UI加载完毕后，后续处理
    /// </summary>
    /// <param name="bSuccess"></param>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        // m_VoDatas is filled here. It must already be set when a successful info reply arrives,
        // because NotifyTiaozhanData and InitItemList loop over it.
        base.OnUILoadFinish(bSuccess);
        // Loads every WanMoTa record. The grid and _curVO are both picked from this list.
        m_VoDatas = GetVoData(ActivityTeamType.WanMoTa);
        StartCount(true);
        SetDescWidth(600);
        InitData();
    }
    #endregion

    #region 交互显示函数
    protected override void OnBtnCloseClick(GameObject obj)
    {
        // The base handler runs before the window closes itself.
        base.OnBtnCloseClick(obj);
        //返回上级界面
        Close();
    }

    private void EnterFuBen()
    {
        // With no selected item the click does nothing.
        if (chooseItemObj != null)
        {
            // Takes the map ID after '|' in the item name and looks up the activity record for
            // that map.
            ActivityAllVO tempVO = ActivityAllVO.GetDataByHuoDongMap(int.Parse(chooseItemObj.name.Split('|')[1]));
            if (tempVO != null)
            {
                // Only the minimum level is checked here. Pass state and scene were checked by the
                // button's handler.
                if (tempVO.MinLevel <= Global.Data.roleData.Level)
                {
                    Super.ShowNetWaiting(string.Empty, false);

                    Global.SendEvent("3000", Localization.Get("STR_WANMOTATIAOZHANCI5277"));
                    // Asks the server to enter the selected floor's map.
                    GameInstance.Game.SpriteEnterFuBen(tempVO.HuoDongMap, false);
                }
                else
                {
                    Super.HintMainText(Localization.Get("STR_DENGJIBUZU5278"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
            }
        }
    }

    /// <summary>
    /// The empty body replaces the base class's enter handler in this window.
    /// </summary>
    protected override void OnBtnEnterClick(GameObject obj)
    {

    }
    #endregion

    #region 按钮点击事件
    /// <summary>
    /// 扫荡按钮
    /// </summary>
    /// <param name="go"></param>
    public void OnSaoDangBtnClick(GameObject go)
    {
        // Checks run in this order: function forbidden, cross-server map, then remaining sweeps
        // from the last info reply.
        if (Global.IsForbidFun((int)eDisableFuncId.Pata, true))
        {
            return;
        }
        if (Global.isKuaFuMap())
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }

        if (_reminSweepNum <= 0)
        {
            Super.HintMainText(Localization.Get("STR_SAODANGCISHUBUZU5279"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }

        // Sweep cost in gold, read from a system parameter.
        int cost = ConfigSystemParam.GetSystemParamIntNumByName("SaoDangCostJinBi");
        string currencyName = Localization.Get("STR_Common_Gold");
        ISymbolParamParser parser = null;
        // If a currency symbol parser is registered, its encoding replaces the plain localized
        // currency name in the prompt.
        if (SymbolPaserManager.Inst.TryGetSymbolParser(SymbolFlag.Currency, out parser))
        {
            currencyName = parser.Encode(new object[] { 1, 1 });
        }
        //扣除绑定金币
        string msg = string.Format(Localization.Get("STR_QUERENXIAOHAOSAODANG5280"), currencyName, cost, 1, _isPassed ? _myCurrentLayer : (_myCurrentLayer - 1));
        TMUITool.MessageBox(msg, delegate (GameObject e)
        {
            // Gold is checked only when the player confirms, against Money1 at that moment.
            if (cost > Global.Data.roleData.Money1)
            {
                Super.HintMainText(Localization.Get("STR_JINBIBUZUSAODANG5281"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return;
            }

            // Joins the role ID with ":" to form the request payload.
            string roleID = TMTools.GetStringWithSplitStr(":", new object[] { Global.Data.RoleID });
            // The reply arrives in the CMD_SPR_PATA_SWEEP observer registered in
            // RegisterSocketEvent.
            SendMessage(TCPGameServerCmds.CMD_SPR_PATA_SWEEP, roleID);
        });
    }
    #endregion

    #region 滚动条
    public override string GetPrefabPath()
    {
        return UIConst.UI_WANMOTA_PATH;
    }

    void StartCount(bool updateImmediately = true)
    {

    }
    #endregion

    /// <summary>
    /// Drops the record list before the base close, so it is loaded again on the next
    /// OnUILoadFinish.
    /// </summary>
    public override void Close()
    {
        this.m_VoDatas = null;

        base.Close();
    }
    #region 
    public void InitData()
    {
    }

    /// <summary>
    /// 通知选中layer的挑战次数
    /// </summary>
    public void NotifyTiaozhanData(int result, int currentLayer, int maxLayer, int saodangNum, int saodangIndex, int isReboot, int myJilu)
    {
        // The player has cleared the tower once the current floor is past the last one. With
        // MaxLevel 50, currentLayer 51 counts as passed and disables the challenge button.
        _isPassed = currentLayer > MaxLevel;        // 玩家已通关
        if (_isPassed)
        {
            m_BtnTeamList.Label.text = Localization.Get("STR_YITONGGUAN5182");
            m_BtnTeamList.isEnabled = false;
        }
        else
        {
            m_BtnTeamList.Label.text = Localization.Get("STR_TIAOZHAN74");
            m_BtnTeamList.isEnabled = true;
        }
        // Sweeping needs at least one cleared floor, so it is enabled from floor 2 up.
        m_BtnSaoDang.isEnabled = currentLayer > 1;
        // Clamps the floor to MaxLevel, so 51 becomes 50. This keeps the grid and the selection on
        // the last floor.
        _myCurrentLayer = Mathf.Min(MaxLevel, currentLayer);
        _maxLayer = maxLayer;
        // Remaining sweeps equal the config limit minus the server's used count. For example, 3 -
        // 1 = 2.
        _reminSweepNum = totalSweepNum - saodangNum;
        // The fields above are stored even on failure. A result of -1 shows a generic hint, any
        // other negative code is inserted into a second hint, and a positive result changes
        // nothing else.
        if (result < 0)
        {
            if (result == -1)
            {
                Super.HintMainText(Localization.Get("STR_HUOQUXINXISHIBAI5282"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            }
            else
            {
                Super.HintMainText(StringUtil.substitute(Localization.Get("STR_HUOQUXINXISHIBAI5283"), result), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            }
        }
        else if (result == 0)
        {
            InitItemList(_myCurrentLayer);
            // 获得副本难度
            string[] diffVO = ConfigSystemParam.GetPataIndexRange((int)Math.Ceiling((_myCurrentLayer) / (double)_max));
            if (diffVO == null)
            {
                return;
            }
            int minFuBenId = LibExt.SafeToInt32(diffVO[1]);
            int maxFuBenId = LibExt.SafeToInt32(diffVO[2]);
            // The number of groups before this one. Floor 8 gives 1.
            int tempNum = int.Parse(diffVO[0]) - 1;
            int k = 1;
            int j;
            // k counts records in the group's ID range in list order, and the kth one is floor
            // tempNum * 5 + k. Floor 8 stops at k = 3. When nothing matches, _curVO keeps its
            // earlier value, which is null on the first reply.
            for (j = 0; j < m_VoDatas.Count; j++)
            {
                if (m_VoDatas[j].HuoDongMap >= minFuBenId && m_VoDatas[j].HuoDongMap <= maxFuBenId)
                {
                    if (_myCurrentLayer == tempNum * _max + k)
                    {
                        _curVO = m_VoDatas[j];
                        break;
                    }
                    k++;
                }
            }
            // Selecting the item also refreshes the base info and the rewards from _curVO.
            SetChooseItem(_myCurrentLayer);
            if (_curVO == null)
            {
                return;
            }
            Dictionary<int, string> updatedInfoDic = new Dictionary<int, string>();
            updatedInfoDic.Add(0, Localization.Get("STR_JINRUDENGJI5218") + Global.SetLevel(_curVO.MinLevel, true, true) + Localization.Get("STR_YISHANG291"));
            updatedInfoDic.Add(1, Localization.Get("STR_HUODONGSHIJIAN5219") + _curVO.HuoDongTime.ToString());
            updatedInfoDic.Add(2, Localization.Get("STR_HUODONGRENSHU5220") + _curVO.HuoDongNum.ToString());
            // The record shows currentLayer - 1, computed from the unclamped floor.
            updatedInfoDic.Add(3, Localization.Get("STR_WODEJILU5285") + (currentLayer - 1) + Localization.Get("STR_CENG5286"));
            // The colour tag switches once no sweeps remain. The row reads used/total, e.g. 1/3.
            updatedInfoDic.Add(4, Localization.Get("STR_SAODANGCISHU5287") + (_reminSweepNum > 0 ? "[FFFFFF]" : "[F94F4F]") + saodangNum + "/" + totalSweepNum);
            SetInfoData(updatedInfoDic);
        }
    }

    /// <summary>
    /// 初始化试炼之塔条目
    /// </summary>
    public void InitItemList(int currCeng)
    {
        //清空列表
        for (int i = 0; i < this.m_Grid.transform.childCount; i++)
        {
            // Existing items are hidden, not destroyed. ItemObjPool reactivates them in order.
            this.m_Grid.transform.GetChild(i).gameObject.SetActive(false);
        }
        // Same group lookup as in NotifyTiaozhanData. The entries are group number, minimum copy
        // ID and maximum copy ID.
        string[] diffVO = ConfigSystemParam.GetPataIndexRange((int)Math.Ceiling((currCeng) / (double)_max));
        if (diffVO == null)
        {
            return;
        }
        int minFuBenId = LibExt.SafeToInt32(diffVO[1]);
        int maxFuBenId = LibExt.SafeToInt32(diffVO[2]);
        int diff = (int.Parse(diffVO[0])) - 1;
        // The list is walked backward, and each record in range takes the next lower floor number.
        // For group 2 the items are named 10, 9, 8, 7, 6 in grid order, so the highest floor comes
        // first.
        int floorInGroup = 5; // 5个一组，倒序显示
        int index = 0;

        for (int i = m_VoDatas.Count - 1; i >= 0; i--)
        {
            if (m_VoDatas[i].HuoDongMap >= minFuBenId && m_VoDatas[i].HuoDongMap <= maxFuBenId)
            {
                // index counts only matching records, so the grid children fill from 0 with no
                // gaps.
                GameObject itemObj = ItemObjPool(index);
                index++;
                //显示在界面的顺序是倒序的
                (itemObj).name = (diff * _max + floorInGroup).ToString() + "|" + m_VoDatas[i].HuoDongMap;
                UILabel lbUped = GetLabel(Num0, itemObj);
                UILabel lbUnped = GetLabel(Num1, itemObj);
                UISprite spriteBg = GetSprite(bg, itemObj);
                // Floors up to the current one use the Num0 label and the plain or boss
                // background. Higher floors use Num1, the "02" backgrounds and the Boss icon for
                // boss floors. A BossId other than -1 marks a boss floor.
                if (currCeng >= diff * _max + floorInGroup)
                {
                    lbUped.text = (diff * _max + floorInGroup).ToString();
                    lbUnped.text = string.Empty;
                    if (m_VoDatas[i].BossId != -1)
                    {
                        spriteBg.spriteName = "PaTa_BOSSBG";
                    }
                    else
                    {
                        spriteBg.spriteName = "PaTa_BG";
                    }
                    //该层已通过
                    itemObj.GetComponent<BoxCollider>().enabled = true;
                }
                else
                {
                    //该层未通过
                    itemObj.GetComponent<BoxCollider>().enabled = true;
                    lbUnped.text = (diff * _max + floorInGroup).ToString();
                    lbUped.text = string.Empty;
                    UISprite bossSprite = GetSprite("Boss", itemObj);
                    if (m_VoDatas[i].BossId != -1)
                    {
                        spriteBg.spriteName = "PaTa_BOSSBG02";
                        bossSprite.gameObject.SetActive(true);
                    }
                    else
                    {
                        spriteBg.spriteName = "PaTa_BG02";
                        bossSprite.gameObject.SetActive(false);
                    }
                }
                // Resizes the background to its new sprite's native size.
                spriteBg.MakePixelPerfect();
                // This is the marker of the current selection, not of itemObj. It is restyled on
                // every pass, so the last record processed, the group's lowest floor, sets its
                // final sprite.
                UISprite spriteTemp = GetSprite(ChooseState, chooseItemObj);
                if (spriteTemp != null)
                {
                    if (m_VoDatas[i].BossId != -1)
                        spriteTemp.spriteName = "PaTa_BOSSBG01";
                    else
                        spriteTemp.spriteName = "PaTa_BG01";
                    spriteTemp.MakePixelPerfect();
                }
                // Every shown item routes its clicks to ClickItemObj.
                UIEventListener.Get(itemObj).onClick = ClickItemObj;
                floorInGroup--;
            }

        }
        // Lays out the grid again after items have been shown or added.
        this.m_Grid.Reposition();
    }

    public void ClickItemObj(GameObject obj)
    {
        // Reads the floor number from before '|'.
        int itemIndex = int.Parse(obj.name.Split('|')[0]);
        // Only the current floor can be selected. Higher floors and cleared floors each show their
        // own hint.
        if (_myCurrentLayer == itemIndex)
        {
            SetChooseItem(int.Parse(obj.name.Split('|')[0]));
        }
        else if (itemIndex > _myCurrentLayer)
        {
            Super.HintMainText(Localization.Get("STR_QINGTONGGUANQIANZHICENG5288"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
        else
        {
            Super.HintMainText(Localization.Get("STR_YITONGGUANGAICENG5289"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
    }

    public GameObject ItemObjPool(int i = 0)
    {
        GameObject itemObj = null;
        // Reuses the child at index i when it exists and otherwise clones m_DiffcultItem under the
        // grid. Either way the item is activated.
        if (i < this.m_Grid.transform.childCount)
        {
            itemObj = this.m_Grid.transform.GetChild(i).gameObject;
        }
        else
        {
            itemObj = NGUITools.AddChild(this.m_Grid.gameObject, m_DiffcultItem);
        }
        itemObj.SetActive(true);
        return itemObj;
    }

    public void SetChooseItem(int chooseItemId)
    {
        // Re-selecting the floor already chosen returns at once, and also skips the info and
        // reward refresh below.
        if (chooseItemObj != null && chooseItemObj.name.Split('|')[0] == chooseItemId.ToString())
            return;
        //复位上一个状态
        if (chooseItemObj != null)
        {
            // Hides the marker on the previous selection.
            UISprite sp = GetSprite(ChooseState, chooseItemObj);
            if (sp != null)
            {
                sp.gameObject.SetActive(false);
            }
        }
        //选择当前状态
        for (int i = 0; i < m_Grid.transform.childCount; i++)
        {
            // Matches on the floor part of each child's name. Hidden children are searched too.
            if (m_Grid.transform.GetChild(i) != null && m_Grid.transform.GetChild(i).gameObject.name.Split('|')[0] == chooseItemId.ToString())
            {
                chooseItemObj = m_Grid.transform.GetChild(i).gameObject;
                UISprite spChooseState = GetSprite(ChooseState, chooseItemObj);
                if (spChooseState != null)
                {
                    spChooseState.gameObject.SetActive(true);
                    // The search stops only when the matching child has a marker. The last
                    // matching child is kept as chooseItemObj either way.
                    break;
                }
            }
        }
        // The info and the challenge button come from _curVO, which NotifyTiaozhanData picked, not
        // from the clicked item.
        if (_curVO != null)
        {
            SetBaseInfo(_curVO, true);
            // When not yet passed, the challenge button follows the level requirement. Once
            // passed, it stays as NotifyTiaozhanData left it, disabled.
            if (!_isPassed)
            {
                if (_curVO.MinLevel > Global.Data.roleData.Level)
                {
                    m_BtnTeamList.isEnabled = false;
                }
                else
                {
                    m_BtnTeamList.isEnabled = true;
                }
            }

            // First-clear rewards are shown only for a floor at or above the current one, and only
            // before the tower is passed.
            int tempStep = ShiLuoZhiTaInfoLogic.GetStepByID(_curVO.HuoDongMap);
            if (tempStep >= _myCurrentLayer && !_isPassed)
            {
                FubenMapVO fbMap = ConfigVO<FubenMapVO>.Instance.GetData(_curVO.HuoDongMap);
                if (null != fbMap)
                {
                    AddRewardGoods(fbMap.FirstGoodsID, true);
                }
            }
        }
    }

    public void OnSaoDangOver()
    {
        //处理剩余次数
        _reminSweepNum--;
        // Used sweeps are shown as total minus remaining. With a total of 3 and 1 remaining, the
        // row reads 2/3 with the normal colour tag.
        ModifyInfoData(4, Localization.Get("STR_SAODANGCISHU5287") + (_reminSweepNum > 0 ? "[FFFFFF]" : "[F94F4F]") + (totalSweepNum - _reminSweepNum) + "/" + totalSweepNum);
    }

    #endregion
}
