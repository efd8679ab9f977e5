/*
 * Runs the window for a tower-climbing activity on top of ClimbingTowerBaseLogic. Component setup
 * wires the award, rank and challenge buttons, asks the server for data and refreshes the hint
 * marker. When loading finishes, InitAllData picks the floor to fight and finds its activity
 * record by counting records whose map ID lies in the floor group's configured range. It then
 * fills the info lines, lays out the pooled floor rows from the top down, selects the fight floor
 * and sets the tower image. InitTimeData stores the preparation time, start times and weekdays;
 * Update checks the weekday against them, and the challenge click tests these flags with further
 * gates before entering the instance.
 */
using AldaRix.GameEngine.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaBieTaUILogic : ClimbingTowerBaseLogic
{
    protected const string n_BtnAward = "BtnAward";
    protected const string n_BtnRank = "BtnRank";

    protected const string n_TiShi = "TiShi";

    protected TMButton m_BtnAward;
    protected TMButton m_BtnRank;

    /// <summary>
    /// Hint marker that UpdateRedPoint shows or hides from the stored award state.
    /// </summary>
    protected GameObject m_TiShi;

    /// <summary> 提前准备时间 </summary>
    protected int PrepareTime;
    /// <summary> 是否在开始时间 </summary>
    protected bool isTimeToBegin = false;
    /// <summary> 是否在活动日 </summary>
    protected bool isToday = false;

    protected bool crossDay;

    /// <summary> 能否挑战 </summary>
    protected bool timeOpen;
    /// <summary> 剩余时间 </summary>
    protected int reminTime;
    /// <summary> 开启时间(年月日) </summary>
    protected int timeToOpen;

    /// <summary> 活动日(冰龙尸穴:1,3) </summary>
    protected int[] openDate;

    /// <summary> 开始时间只有 时-分 </summary>
    protected List<KeyValuePair<int, int>> beginTimeList = new List<KeyValuePair<int, int>>();

    /// <summary>
    /// Built by InitTimeData as localized text: a prefix, the weekday names joined by '、', then a
    /// suffix.
    /// </summary>
    protected string openDateStr = string.Empty;

    void OnBtnAwardClick(GameObject go)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaBieTaReward);
    }

    void OnBtnRankClick(GameObject go)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaBieTaRank);
    }

    protected override string MaxLayerNetImageURL
    {
        get
        {
            return "NetImages/GameRes/MU2Images/BaBieTa/BaBieTa_Di02.png";
        }
    }

    protected override string NormalLayerNetImageURL
    {
        get
        {
            return "NetImages/GameRes/MU2Images/BaBieTa/BaBieTa_Di.png";
        }
    }

    public override int MinLevelFuBenID
    {
        get
        {
            return BaBieTaDataManager.MinLevelFuBenID;
        }
    }

    public override int MaxLevelFuBenID
    {
        get
        {
            return BaBieTaDataManager.MaxLevelFuBenID;
        }
    }

    //偏移数
    public override int StartIdxOffset()
    {
        // With 0, the Bg texture in InitAllData shows on every row above the fight floor and hides
        // on the fight floor itself.
        return 0;
    }

    #region 父类可以重新

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_BaBieTa;
    }

    public override int CurrentTowerType()
    {
        return 61;
    }

    public override ActivityTeamType CurrentActivityTeamType()
    {
        return ActivityTeamType.BaBieTa;
    }

    public override string GetUIPrefabName()
    {
        return UIConst.UI_BABIETA_UI_PATH;
    }

    public override int CurrentGongNengIDs()
    {
        // Feature ID passed to Global.IsForbidFun before a challenge is allowed.
        return 365;
    }

    /// <summary>
    /// Reads the grouping parameter as groups split by '|', each group split by ','. InitAllData
    /// uses field [0] as the one-based group number and fields [1] and [2] as the lowest and
    /// highest map IDs. The index is clamped into range, so with two groups a groupIndex of 5
    /// returns the second group.
    /// </summary>
    public override string[] GetClimbingTowerFuBenID(int groupIndex)
    {
        string s = ConfigSystemParam.GetSystemParamByName("BaBieTaFenZu", true);
        string[] ss = s.Split('|');
        if ((null == ss) || (ss.Length <= 0))
        {
            return null;
        }
        if (groupIndex < 0)
        {
            groupIndex = 0;
        }
        if (groupIndex >= ss.Length - 1)
        {
            groupIndex = ss.Length - 1;
        }
        return ss[groupIndex].Split(',');
    }
    #endregion

    /// <summary>
    /// The lookups below search under m_ActivityPanel. The challenge button's handler is replaced
    /// with OnTiaoZhanBtnClick here, and the award request and hint refresh run once the buttons
    /// exist.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        m_BtnAward = this.GetTMButton(n_BtnAward, m_ActivityPanel);
        m_BtnRank = this.GetTMButton(n_BtnRank, m_ActivityPanel);
        m_TiShi = this.GetGameObject(n_TiShi, m_ActivityPanel);

        m_BtnStartFight.MouseLeftButtonUp = OnTiaoZhanBtnClick;

        m_BtnAward.MouseLeftButtonUp = OnBtnAwardClick;
        m_BtnRank.MouseLeftButtonUp = OnBtnRankClick;

        BaBieTaDataManager.RequestUIData(Global.Data.RoleID);
        this.UpdateRedPoint();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // The activity list must be loaded before InitAllData, which indexes it and scans it for
        // the fight floor's record.
        m_ActivityAllVo = ActivityShowUIBaseLogic.GetVoData(this.CurrentActivityTeamType());

        // Starts from floor 0; InitAllData clamps the value and asks the data manager which floor
        // to enter.
        InitAllData(0);
        forceUpdate = true;
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        // openDate stays null until InitTimeData has run for a matched record.
        if (openDate == null)
        {
            return;
        }
        DateTime cur = Global.GetCorrectDateTime();
        // DayOfWeek numbers Sunday as 0. This maps it to 7 so that the week runs 1 to 7, matching
        // the ActivityDate lists; Wednesday stays 3, and Sunday becomes 7.
        int weekTime = 0;
        if (cur.DayOfWeek == DayOfWeek.Sunday)
        {
            weekTime = (int)7;
        }
        else
        {
            weekTime = (int)cur.DayOfWeek;
        }
        // Runs every frame, so isToday turns true as soon as today's number is found in openDate.
        for (int i = 0; i < openDate.Length; i++)
        {
            if (openDate[i] == weekTime)
            {
                isToday = true;
                break;
            }
        }
    }

    public override void Close()
    {
        // A window that isn't open skips the base close.
        if (!m_bIsOpen)
        {
            return;
        }
        base.Close();
    }
    #region 点击面板

    /// <summary> 挑战副本 </summary>
    public void OnTiaoZhanBtnClick(GameObject go)
    {
        // The gates run in order, and the first one that fails shows its hint and stops: feature
        // forbidden, outside the time window or weekday, the two map checks, then no faction.
        if (Global.IsForbidFun(this.CurrentGongNengIDs(), true))
        {
            return;
        }
        Enum_Activity_Stage stage = Enum_Activity_Stage.None;
        int restTime = 0;
        // Recomputes isTimeToBegin from the start times and preparation time at click time; the
        // stage and remaining time are discarded.
        ActivityTipManager.GetActivityStage(beginTimeList, PrepareTime, out stage, out restTime, out isTimeToBegin);
        if (false == isTimeToBegin || false == isToday)
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANBUZAIHUODONG356"));
            return;
        }

        if (false == Global.isKuaFuMap(-1))
        {
            Super.HintMainText(Localization.Get("STR_QINGQIANWANGSHENYUANSHI295"));
            return;
        }

        if (false == Global.isKuaFuMap(-1, false))
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGBUNENG5276"));
            return;
        }

        // Entering needs the role to belong to a faction, meaning Faction is above 0.
        if (Global.Data.roleData.Faction <= 0)
        {
            Super.HintMainText(Localization.Get("STR_JIARUZHANMENGHOUKE357"));
            return;
        }
        EnterFuBen();
    }

    /// <summary> 进入副本 </summary>
    void EnterFuBen()
    {
        if (null != chooseItemObj)
        {
            // Row names are "floor|map ID", set while building the grid, so field [1] is the map
            // ID used to find the record. For example, "7|1007" looks up 1007.
            var currVo = ActivityAllVO.GetDataByHuoDongMap(int.Parse(chooseItemObj.name.Split('|')[1]));
            if (null != currVo)
            {
                string restHint = string.Empty;
                bool canJoin = ActivityModuleManager.IsActivityOpen(currVo, out restHint);
                if (!canJoin)
                {
                    Super.HintMainText(restHint);
                    return;
                }
                // While in a team, the player must confirm in a message box. Confirming leaves the
                // team, shows the wait indicator and enters; otherwise nothing happens.
                if (TeamUIManager.HasTeam)
                {
                    TMUITool.MessageBox(Localization.Get("STR_DANGQIANZHENGZAIDUIWU358"), (go) =>
                    {
                        TeamUIManager.RequestLeaveTeam(true);
                        Super.ShowNetWaiting(string.Empty);
                        GameInstance.Game.SpriteEnterFuBen(currVo.HuoDongMap);
                    }
                    , null, Localization.Get("STR_TUICHUBINGJINRU359"));

                }
                else
                {
                    Super.ShowNetWaiting(string.Empty);
                    GameInstance.Game.SpriteEnterFuBen(currVo.HuoDongMap);
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Clamps the recorded floor into 0..MaxLayer, then takes the floor to fight from the data
    /// manager, also capped at MaxLayer. _isPassed holds once the record reaches MaxLayer.
    /// </summary>
    public void InitAllData(int currentLayer)
    {
        if (currentLayer < 0)
        {
            currentLayer = 0;
        }
        else if (currentLayer > MaxLayer)
        {
            currentLayer = MaxLayer;
        }
        this._currentFightLayer = BaBieTaDataManager.GetEnterStep(currentLayer);//层数
        if (this._currentFightLayer > MaxLayer)
        {
            this._currentFightLayer = MaxLayer;
        }
        this._isPassed = currentLayer >= MaxLayer;

        this._myCurrentLayer = currentLayer;
        this.m_BtnStartFight.Label.text = Localization.Get("STR_TIAOZHAN74");
        this.m_BtnStartFight.isEnabled = true;
        // Each group covers _max floors. With _max 10, floor 15 gives group (15-1)/10 = 1; floor 0
        // gives (0-1)/10 = 0, because C# integer division truncates toward zero.
        string[] nnn = GetClimbingTowerFuBenID((_currentFightLayer - 1) / _max);
        if (null == nnn)
        {
            return;
        }
        int idx = LibExt.SafeToInt32(nnn[1], 0);
        int idx1 = LibExt.SafeToInt32(nnn[2], 0);

        // vosaa is the zero-based group and mmb counts the records whose map ID is in the group's
        // range. For group 2 with _max 10, floor 15 matches the fifth such record, since 1*10+5 =
        // 15.
        int vosaa = int.Parse(nnn[0]) - 1;
        int mmb = 1;
        for (int i = 0; i < m_ActivityAllVo.Count; i++)
        {
            if ((m_ActivityAllVo[i].HuoDongMap >= idx) && (m_ActivityAllVo[i].HuoDongMap <= idx1))
            {
                if (this._currentFightLayer == vosaa * this._max + mmb)
                {
                    this._curFightActivityAllVO = this.m_ActivityAllVo[i];
                    break;
                }
                mmb++;
            }
        }
        // Without a matched record, no info, rows or tower are built.
        if (null == this._curFightActivityAllVO)
        {
            return;
        }
        InitTimeData(this._curFightActivityAllVO);
        // Info lines keyed 0 to 4: faction level, entry level, activity time, player count and the
        // player's recorded floor.
        Dictionary<int, string> vs = new Dictionary<int, string>();
        vs.Add(0, Localization.Get("STR_ZHANMENGDENGJI360") + Global.SetLevel(_curFightActivityAllVO.NeedZhanMengLevel));
        vs.Add(1, Localization.Get("STR_JINRUDENGJI5218") + Global.SetLevel(_curFightActivityAllVO.MinLevel));
        vs.Add(2, Localization.Get("STR_HUODONGSHIJIAN5219") + _curFightActivityAllVO.HuoDongTime.ToString());
        vs.Add(3, Localization.Get("STR_HUODONGRENSHU5220") + _curFightActivityAllVO.HuoDongNum.ToString());
        vs.Add(4, Localization.Get("STR_WODEJILU5285") + currentLayer.ToString() + Localization.Get("STR_CENG5286"));
        this.SetInfoData(vs);

        this.m_NameSubLb.text = string.Format(Localization.Get("STR_DICENG5456"), this._currentFightLayer);
        var boss = this.GetGameObject("boss");
        var test1 = this.GetLabel("NumNow");
        if (test1 != null)
        {
            if (this._currentFightLayer > 0)
            {
                test1.text = this._currentFightLayer.ToString();
            }
            else
            {
                test1.text = "1";
            }
        }
        if (boss != null)
        {
            // The list is indexed as floor minus one. The boss marker shows when that floor's
            // BossId isn't -1.
            ActivityAllVO cc = m_ActivityAllVo[this._currentFightLayer - 1];
            if (cc != null)
            {
                boss.SetActive(cc.BossId != -1);
            }
            else
            {
                boss.SetActive(false);
            }
        }

        #region Grid
        // Every pooled row is hidden first, and only the rows used below are shown again.
        for (int i = 0; i < this.m_Grid.transform.childCount; i++)
        {
            this.m_Grid.transform.GetChild(i).gameObject.SetActive(false);
        }
        // Shows the fight floor and up to four floors above it, capped at the list size. With 50
        // records and floor 48, endIdx becomes 50, topPassed is set, and the rows are 50, 49 and
        // 48.
        int startIdx = this._currentFightLayer;
        int endIdx = startIdx + 4;
        bool topPassed = false;
        if (endIdx >= this.m_ActivityAllVo.Count)
        {
            endIdx = this.m_ActivityAllVo.Count;
            topPassed = true;

        }
        bool isMaxLayer = false;
        // The tower top image is used only when the fight floor is the last record.
        if (this._currentFightLayer == this.m_ActivityAllVo.Count)
        {
            isMaxLayer = true;
        }
        int itemIndex = 0;
        // Rows are taken from the pool from the highest floor down, so pool index 0 holds the top
        // floor shown.
        for (int i = endIdx; i >= startIdx; i--)
        {
            GameObject tItemObj = this.ItemObjPool(itemIndex);
            tItemObj.GetComponent<BoxCollider>().enabled = true;
            // This name is what EnterFuBen parses to find the map.
            tItemObj.name = i.ToString() + "|" + this.m_ActivityAllVo[i - 1].HuoDongMap.ToString();
            tItemObj.SetActive(true);
            var lable = this.GetLabel(Num1, tItemObj);
            var boss1 = this.GetSprite("Boss", tItemObj);
            lable.text = i.ToString();

            // The floor directly above the fight floor is drawn at depth 11; the fight floor and
            // floors two or more above it use depth 6.
            if (i == startIdx || i > startIdx + 1)
            {
                lable.depth = 6;
            }
            else
            {
                lable.depth = 11;
            }
            var bg = this.GetUITexture("Bg", tItemObj);
            if (bg != null)
            {
                bg.gameObject.SetActive(i > startIdx + this.StartIdxOffset());
            }
            var bg1 = this.GetSprite(ChooseState, this.chooseItemObj);
            if (null != bg1)
            {
                if (this.m_ActivityAllVo[i - 1].BossId != -1)
                {
                    bg1.spriteName = "PaTa_BOSSBG01";
                }
                else
                {
                    bg1.spriteName = "PaTa_BG01";
                }
                bg1.MakePixelPerfect();
            }
            // Every shown row gets the click handler, so any listed floor can be chosen.
            UIEventListener.Get(tItemObj).onClick = ClickItemObj;
            itemIndex++;
        }

        // The fight floor is selected only after all rows are built, so that every row already has
        // its click handler and name. The previous choice is cleared first: its pooled row may now
        // carry the new floor's name, and SetChooseItem would then skip the description and rewards.
        if (null != this.chooseItemObj)
        {
            var lastChoose = this.GetSprite(ChooseState, this.chooseItemObj);
            if (null != lastChoose)
            {
                lastChoose.gameObject.SetActive(false);
            }
            this.chooseItemObj = null;
        }
        this.SetChooseItem(this._currentFightLayer);
        // Repositioning runs after the selection, so the grid's child positions are current when
        // the tower top is placed below.
        this.m_Grid.Reposition();
        #endregion

        #region 塔

        ShowNetImage tTower = null;
        Transform goTowerTopEffectTransform = null;
        // towerBG is optional; tTower and the effect transform stay null without it, and every
        // later use checks for null.
        if (this.towerBG != null)
        {
            this.towerBG.SetActive(true);
            tTower = towerBG.GetComponent<ShowNetImage>();
            tTower.AutoResize = true;
            goTowerTopEffectTransform = tTower.transform.Find("ShengTianTa_effect");
        }
        Vector3 netImgERlocpos = Vector3.zero;
        if (tTower != null)
        {
            netImgERlocpos = tTower.transform.localPosition;
        }
        // On the top floor, the top tower image and effect are moved to fixed offsets. Otherwise
        // the normal image is used at y = -136.
        if (isMaxLayer)//塔尖 
        {
            if (tTower != null)
            {
                tTower.URL = this.MaxLayerNetImageURL;
                tTower.transform.localPosition = new Vector3(netImgERlocpos.x, -54.7f, netImgERlocpos.z);
            }

            var towerTopEffectERlocPos = Vector3.zero;
            if (goTowerTopEffectTransform != null)
            {
                towerTopEffectERlocPos = goTowerTopEffectTransform.transform.localPosition;
            }
            if (goTowerTopEffectTransform != null)
            {
                goTowerTopEffectTransform.transform.localPosition = new Vector3(towerTopEffectERlocPos.x, 48.2f, towerTopEffectERlocPos.z);
            }
            if (this.goTowerTopEffect != null)
            {
                // The top effect is reparented under the tower background before its local
                // position is set, so the offset is measured from that background.
                this.goTowerTopEffect.transform.parent = this.towerBG.transform;
                this.goTowerTopEffect.transform.localPosition = new Vector3(-266.5f, -2.9f, 0f);
            }
        }
        else
        {
            if (tTower != null)
            {
                tTower.URL = this.NormalLayerNetImageURL;
                tTower.transform.localPosition = new Vector3(netImgERlocpos.x, -136, netImgERlocpos.z);
            }

            // When the rows reach the last record, the tower top is reparented beside the grid and
            // placed 88.5 units above the grid's first child.
            if (topPassed && this.towerTop != null)
            {
                this.towerTop.SetActive(true);
                this.towerTop.transform.parent = this.m_Grid.transform.parent;

                Transform towerTopSpChild = towerTop.transform.Find("TowerTopSprite");
                if (towerTopSpChild != null)
                {
                    UITexture towerTopSpChildUTexture = towerTopSpChild.GetComponent<UITexture>();
                    if (towerTopSpChildUTexture != null)
                    {
                        towerTopSpChildUTexture.depth = 6;
                    }
                }
                Vector3 first = this.m_Grid.transform.localPosition + this.m_Grid.transform.GetChild(0).localPosition;
                this.towerTop.transform.localPosition = new Vector3(first.x, first.y + 88.5f, first.z);
            }

        }
        #endregion

    }

    /// <summary>
    /// The stored role value is decoded into a floor and an award state. The hint shows only for
    /// the GetAward state and hides when decoding fails.
    /// </summary>
    public void UpdateRedPoint()
    {
        int curAward = Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.BabelTowerAward);
        int curfloor = 0;
        BaBieTaDataManager.BabelTowerAwardState state;
        if (BaBieTaDataManager.DecodeBaBieTaRoleParamsValue(curAward, out curfloor, out state))
        {
            m_TiShi.SetActive(state == BaBieTaDataManager.BabelTowerAwardState.GetAward);
        }
        else
        {
            m_TiShi.SetActive(false);
        }
    }

    /// <summary>
    /// Copies the record's preparation time and parses OpenTime into hour–minute pairs used by the
    /// challenge check.
    /// </summary>
    public void InitTimeData(ActivityAllVO vo)
    {
        PrepareTime = vo.ReadyTime;
        beginTimeList = UIHelper.ParserTimeListString(vo.OpenTime);

        string date = vo.ActivityDate;
        // An empty weekday list gives an empty array, so Update finds no match; openDateStr is
        // rebuilt only in the other branch.
        if (string.IsNullOrEmpty(date))
        {
            openDate = new int[0];
        }
        else //周期日期
        {
            // For "1,3", the text becomes the prefix, the name for 1, '、', the name for 3, then
            // the suffix. A number outside 1..7 adds no name but still gets a separator when it
            // isn't last.
            openDate = ConvertExt.String2IntArray(date, ',');
            openDateStr = Localization.Get("STR_MEIZHOU5056");
            if (openDate != null)
            {
                for (int i = 0; i < openDate.Length; i++)
                {
                    if (openDate[i] == 1)
                    {
                        openDateStr += Localization.Get("STR_YI1988");
                    }
                    else if (openDate[i] == 2)
                    {
                        openDateStr += Localization.Get("STR_ER1989");
                    }
                    else if (openDate[i] == 3)
                    {
                        openDateStr += Localization.Get("STR_SAN1990");
                    }
                    else if (openDate[i] == 4)
                    {
                        openDateStr += Localization.Get("STR_SI1991");
                    }
                    else if (openDate[i] == 5)
                    {
                        openDateStr += Localization.Get("STR_WU1992");
                    }
                    else if (openDate[i] == 6)
                    {
                        openDateStr += Localization.Get("STR_LIU1993");
                    }
                    else if (openDate[i] == 7)
                    {
                        openDateStr += Localization.Get("STR_RI1966");
                    }

                    if (i != openDate.Length - 1)
                    {
                        openDateStr += "、";
                    }
                }
            }
            openDateStr += Localization.Get("STR_KAIQI7");
        }
    }
}
