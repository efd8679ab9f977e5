/*
 * Drives the main window of climbing tower type 66, a team tower entered as a married pair.
 * OnUILoadFinish loads the server tower data, the activity configs and the tower config, then
 * hands the passed-layer and sweep counts to InitAllData. InitAllData turns the passed count into
 * the layer to fight. It picks that layer's group from the XingYuanLouFenZu system parameter and
 * matches an activity config within the group's map range. It then fills the info rows, the boss
 * marker, the next few floor items and the tower-top position. The team button runs
 * OnBtnTeamEnterClick, which checks feature, map, progress, marriage and team conditions in turn
 * before asking the server to enter.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;


public class XingYuanTaUILogic : ClimbingTowerBaseLogic
{
    /// <summary>
    /// 组队BTN 名字
    /// </summary>
    protected const string BtnTeamList = "BtnTeamList";

    protected TMButton m_BtnTiaoZhan;

    /// <summary>
    /// Shown by InitAllData only while the current fight layer is below MaxLayer.
    /// </summary>
    protected GameObject yiCeng;

    /// <summary>
    /// eTower单独计算
    /// </summary>
    protected override string MaxLayerNetImageURL
    {
        get
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// eTower单独计算
    /// </summary>
    protected override string NormalLayerNetImageURL
    {
        get
        {
            return string.Empty;
        }
    }

    //重载层数偏移字段
    public override int StartIdxOffset()
    {
        return 1;
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_XingYuanTa;
    }

    /// <summary>
    /// Must stay equal to the info window's tower type, since both read the same tower data and
    /// config.
    /// </summary>
    public override int CurrentTowerType()
    {
        return 66;
    }

    /// <summary>
    /// OnUILoadFinish uses this value to fetch the activity configs that InitAllData walks.
    /// </summary>
    public override ActivityTeamType CurrentActivityTeamType()
    {
        return ActivityTeamType.ActivityGroupCoupleTower;
    }

    public override string GetUIPrefabName()
    {
        return UIConst.UI_XingYuanTa_UI_PATH;
    }

    /// <summary>
    /// 返回功能Ids
    /// </summary>
    /// <returns></returns>
    public override int CurrentGongNengIDs()
    {
        // OnBtnTeamEnterClick passes this ID to Global.IsForbidFun to block entry when the feature
        // is forbidden.
        return 374;
    }

    /// <summary>
    /// 获取对应的分组副本配置
    /// </summary>
    /// <returns></returns>
    public override string[] GetClimbingTowerFuBenID(int groupIndex)
    {
        // The parameter holds groups separated by '|', each a comma list that InitAllData reads as
        // group number, first map and last map. For example, with "1,100,104|2,105,109",
        // groupIndex 1 returns ["2","105","109"]. A negative index is clamped to the first group
        // and an index past the end to the last.
        string param = ConfigSystemParam.GetSystemParamByName("XingYuanLouFenZu");

        string[] result = param.Split('|');
        if (result != null && result.Length > 0)
        {
            if (groupIndex < 0)
            {
                groupIndex = 0;
            }

            if (groupIndex >= result.Length - 1)
            {
                groupIndex = result.Length - 1;
            }

            return result[groupIndex].Split(',');
        }
        return null;
    }

    /// <summary>
    /// The base setup must run first because the team button is looked up under m_ActivityPanel.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);

        m_BtnTiaoZhan = GetTMButton(BtnTeamList, m_ActivityPanel);
        yiCeng = GetGameObject("YiCeng");
        m_BtnTiaoZhan.MouseLeftButtonUp = OnBtnTeamEnterClick;
    }

    /// <summary>
    /// The data is loaded in this order because InitAllData reads m_ActivityAllVo and the tower
    /// data. With no tower data yet, the window shows the first layer with no sweeps used.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        int ClimbingTowerType = CurrentTowerType();
        currentClimbingTowerData = ClimbingTowerDataManager.GetClimbingTowerDataByType(ClimbingTowerType);

        m_ActivityAllVo = ActivityShowUIBaseLogic.GetVoData(CurrentActivityTeamType());

        currentClimbingTowerVO = ClimbingTowerDataManager.GetClimbingTowerVOByType(ClimbingTowerType);

        if (currentClimbingTowerData != null)
            InitAllData(currentClimbingTowerData.passLayerCount, currentClimbingTowerData.sweepTimes);
        else
            InitAllData(0, 0);
    }

    /// <summary>
    /// currentLayer is the number of passed layers and saodangNum the sweeps already used.
    /// </summary>
    public void InitAllData(int currentLayer, int saodangNum)
    {
        // Clamps to 0..MaxLayer, then fights the next layer, capped at MaxLayer. For example, with
        // MaxLayer 50 and 50 passed, the fight layer stays 50 and _isPassed becomes true.
        if (currentLayer < 0)
            currentLayer = 0;
        else if (currentLayer > MaxLayer)
            currentLayer = MaxLayer;

        _currentFightLayer = currentLayer + 1;
        if (_currentFightLayer > MaxLayer)
            _currentFightLayer = MaxLayer;

        _isPassed = currentLayer >= MaxLayer;

        _myCurrentLayer = currentLayer;

        _reminSweepNum = totalSweepNum - saodangNum;

        UpdateSaoDangBtnState();

        // Layers are split into groups of _max. With _max 5, layer 6 gives (6 - 1) / 5 = 1, the
        // second group.
        string[] idInfos = GetClimbingTowerFuBenID((_currentFightLayer - 1) / _max);
        if (idInfos == null)
            return;

        int takeLayer = LibExt.SafeToInt32(idInfos[1], 0);
        int endLayer = LibExt.SafeToInt32(idInfos[2], 0);

        // The config's group number is 1-based, so it is shifted to a 0-based index for the layer
        // arithmetic below.
        int groupIndex = int.Parse(idInfos[0]) - 1;
        int groupBias = 1;
        // Walks the activity configs whose HuoDongMap lies in the group's map range and counts
        // their position within the group from 1. It stops at the one whose position matches the
        // fight layer. With _max 5 and group index 1, layer 7 matches the second config in range.
        // If none matches, _curFightActivityAllVO keeps its earlier value.
        for (int a = 0; a < m_ActivityAllVo.Count; a++)
        {
            if (m_ActivityAllVo[a].HuoDongMap >= takeLayer && m_ActivityAllVo[a].HuoDongMap <= endLayer)
            {
                if (_currentFightLayer == groupIndex * _max + groupBias)
                {
                    _curFightActivityAllVO = m_ActivityAllVo[a];
                    break;
                }
                groupBias++;
            }
        }
        if (_curFightActivityAllVO == null)
            return;

        // Keys 0 to 4 give the info rows in order. The sweep row uses the first color tag while
        // sweeps remain and the second when none are left.
        Dictionary<int, string> dic = new Dictionary<int, string>();
        dic.Add(0, Localization.Get("STR_JINRUDENGJI5218") + Global.SetLevel(_curFightActivityAllVO.MinLevel) + Localization.Get("STR_YISHANG291"));
        dic.Add(1, Localization.Get("STR_HUODONGSHIJIAN5219") + _curFightActivityAllVO.HuoDongTime.ToString());
        dic.Add(2, Localization.Get("STR_HUODONGRENSHU5220") + _curFightActivityAllVO.HuoDongNum.ToString());
        dic.Add(3, Localization.Get("STR_WODEJILU5285") + currentLayer.ToString() + Localization.Get("STR_CENG5286"));
        dic.Add(4, Localization.Get("STR_SAODANGCISHU5287") + (_reminSweepNum > 0 ? "[FFFFFF]" : "[F94F4F]") + saodangNum + "/" + totalSweepNum);
        SetInfoData(dic);

        m_NameSubLb.text = string.Format(Localization.Get("STR_DICENG5456"), _currentFightLayer);

        // The boss marker is drawn one depth above the NumNow label. It is shown when the layer's
        // activity config has a BossId other than -1, and the activity list is indexed by layer
        // minus one.
        GameObject bossGO = GetGameObject("boss");
        UILabel numNowLabel = GetLabel("NumNow");
        if (numNowLabel != null)
        {
            if (_currentFightLayer > 0)
            {
                numNowLabel.text = _currentFightLayer.ToString();
            }
            else
            {
                numNowLabel.text = "1";
            }
        }

        if (bossGO != null)
        {
            UITexture tex = bossGO.GetComponent<UITexture>();
            if (tex != null)
            {
                tex.depth = numNowLabel.depth + 1;
            }
            ActivityAllVO vo = m_ActivityAllVo[_currentFightLayer - 1];
            if (vo != null)
            {
                bossGO.SetActive((vo.BossId != -1));
            }
            else
            {
                bossGO.SetActive(false);
            }
        }

        // Every grid child is hidden before redrawing, so items from an earlier call do not
        // linger.
        for (int a = 0; a < m_Grid.transform.childCount; a++)
        {
            m_Grid.transform.GetChild(a).gameObject.SetActive(false);
        }
        if (_currentFightLayer < MaxLayer)
            yiCeng.SetActive(true);
        else
            yiCeng.SetActive(false);

        // Lists the up to four floors after the current one, capped at the activity count. For
        // example, with 50 configs and layer 48, endVal becomes 50, floors 49 and 50 are shown,
        // and leaveApart is 2.
        int showItemNum = 4; //显示几项内容
        int curFight = _currentFightLayer;
        int endVal = curFight + showItemNum;
        if (endVal >= m_ActivityAllVo.Count)
        {
            endVal = m_ActivityAllVo.Count;
        }

        // Passed to ItemObjPool and lowered by one per item, giving 3, 2, 1 and 0 across four
        // items.
        int numType = 3;

        int leaveApart = endVal - curFight;

        for (int n = curFight + 1; n <= endVal; n++)
        {
            GameObject floorItem = ItemObjPool(numType);
            floorItem.GetComponent<BoxCollider>().enabled = true;
            // Each item is named "layer|HuoDongMap", for example "49|" followed by that floor's
            // map.
            floorItem.name = n.ToString() + "|" + m_ActivityAllVo[n - 1].HuoDongMap.ToString();
            floorItem.SetActive(true);

            UILabel numLabel = GetLabel(Num1, floorItem);

            UISprite boss = GetSprite("Boss", floorItem);

            GameObject di = GetGameObject("di", floorItem);

            numLabel.text = n.ToString();

            if (n > m_ActivityAllVo.Count)
            {
                numLabel.gameObject.SetActive(false);
            }
            else
            {
                numLabel.gameObject.SetActive(true);
            }

            // When fewer than four floors remain, the last item's "di" object is hidden, as for
            // floor 50 in the example above.
            if (leaveApart < showItemNum && n == endVal)
            {
                di.SetActive(false);
            }
            else
            {
                di.SetActive(true);
            }

            // Each item's boss texture is raised one depth above its number label, then shown only
            // when the floor's BossId is not -1.
            UITexture tex = boss.transform.Find("Sprite").GetComponent<UITexture>();
            if (tex != null)
            {
                tex.depth = numLabel.depth + 1;
            }

            if (m_ActivityAllVo[n - 1].BossId != -1)
            {
                boss.gameObject.SetActive(true);
            }
            else
            {
                boss.gameObject.SetActive(false);
            }

            UIEventListener.Get(floorItem).onClick = ClickItemObj;

            numType -= 1;
        }

        // The current layer is highlighted, and the grid is repositioned after its items were
        // switched on.
        SetChooseItem(_currentFightLayer);

        m_Grid.Reposition();

        // The tower top is placed only when 0 to 3 floors remain above the current one.
        if (leaveApart <= (showItemNum - 1) && leaveApart >= 0)
        {
            SetToerTopPos(leaveApart);
        }
    }

    /// <summary>
    /// Base height of the tower top and the extra height per remaining floor item.
    /// </summary>
    int _towerTopY = 140;

    int _toerOffset = 130;

    public void SetToerTopPos(int index)
    {
        if (towerTop != null && towerBG != null && m_Grid != null)
        {
            // With no floors left, the grid is hidden and the top sits at y 140. Otherwise, for
            // example with 2 floors left, y = 140 + 2 * 130 = 400.
            if (index == 0)
            {
                towerTop.SetActive(true);
                m_Grid.gameObject.SetActive(false);
                towerTop.transform.parent = towerBG.transform;
                towerTop.transform.localPosition = new Vector3(0, _towerTopY, 0);
            }
            else
            {
                towerTop.SetActive(true);
                towerTop.transform.parent = towerBG.transform;
                towerTop.transform.localPosition = new Vector3(0, (_towerTopY + index * _toerOffset), 0);
            }
        }
    }

    private void UpdateSaoDangBtnState()
    {
        // The limit is reset to 5 on every call. Sweeping is enabled only after at least 5 passed
        // layers with sweeps remaining, so 4 passed layers keeps the button off.
        _limitSweepNum = 5;
        if (_myCurrentLayer >= _limitSweepNum && _reminSweepNum > 0)
        {
            m_BtnSaoDang.isEnabled = true;
        }
        else
        {
            m_BtnSaoDang.isEnabled = false;
        }
    }

    /// <summary>
    /// Each check that fails shows a localized hint and returns, in this order: forbidden feature,
    /// cross-server map, non-normal scene, then top layer passed.
    /// </summary>
    private void OnBtnTeamEnterClick(GameObject go)
    {
        if (Global.IsForbidFun(CurrentGongNengIDs(), true))
        {
            return;
        }

        if (Global.isKuaFuMap(-1, true))
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }

        if (Global.GetMapSceneUIClass(-1) != E_MapSceneUIClass.Normal)
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGBUNENG5276"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }

        if (_isPassed)
        {
            Super.HintMainText(Localization.Get("STR_YITONGGUANZUIGAOCENG329"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }

        int teamTarget = 60; // 60 是星缘塔的副本类型

        int index = 0;

        //marry
        if ((MarrySystemUIManager.mMarriageData != null) && (MarrySystemUIManager.mMarriageData.byMarrytype > 0))
        {
            if (TeamUIManager.HasTeam)
            {
                if (TeamUIManager.IsMeLeader)
                {
                    // Only a team leader may proceed, and the team must hold exactly two members.
                    // One member or more than two each give their own hint.
                    int teamRoleNum = Global.Data.CurrentCopyTeamData.TeamRoles.Count;

                    //队伍人数为二人
                    if (teamRoleNum == 2)
                    {
                        bool isHasSpouse = false;
                        // The other member's RoleID must equal the player's nSpouseID. If the
                        // other marriage data or its myMarriageData is null, no spouse is found.
                        if ((MarrySystemUIManager.mOtherMarriageData != null) && (MarrySystemUIManager.mOtherMarriageData.myMarriageData != null))
                        {
                            for (int i = 0; i < teamRoleNum; i++)
                            {
                                int roleID = Global.Data.CurrentCopyTeamData.TeamRoles[i].RoleID;

                                if (roleID != Global.Data.roleData.RoleID)
                                {
                                    if (roleID == MarrySystemUIManager.mMarriageData.nSpouseID)
                                    {
                                        isHasSpouse = true;
                                    }
                                }
                            }
                        }

                        if (isHasSpouse) //有伴侣
                        {
                            CopyTeamData teamData = Global.Data.CurrentCopyTeamData;
                            // Any member whose OnlineState is 0 stops the entry with a hint.
                            for (int i = 0; i < teamData.TeamRoles.Count; i++)
                            {
                                // 成员状态改变
                                if (0 == teamData.TeamRoles[i].OnlineState)
                                {
                                    Super.HintMainText(Localization.Get("STR_DUIYOUYILIXIANWU330"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                                    return;
                                }
                            }

                            // The team target is changed only when it differs from the tower's
                            // target. The enter confirmation is then sent in either case.
                            if (teamTarget != TeamUIManager.CurTeamTarget)
                            {
                                if (index > 0)
                                {
                                    FuBenVO fubenVO = ConfigVO<FuBenVO>.Instance.GetData(index);

                                    if (fubenVO != null)
                                    {
                                        TeamUIManager.RequestModifyTeam(fubenVO.MinLevel, fubenVO.MaxLevel, teamTarget, index);
                                    }
                                    else
                                    {
                                        TeamUIManager.RequestModifyTeam(Global.Data.CurrentCopyTeamData.MinLevel, Global.Data.CurrentCopyTeamData.MaxLvl, teamTarget, index);
                                    }
                                }
                                else
                                {
                                    TeamUIManager.RequestModifyTeam(Global.Data.CurrentCopyTeamData.MinLevel, Global.Data.CurrentCopyTeamData.MaxLvl, teamTarget);
                                }
                            }

                            TeamUIManager.RequestConfirmEnter(TeamUIManager.NewTeamConfirmEnter.Yes, index);
                        }
                        else
                        {
                            Super.HintMainText(Localization.Get("STR_NINHEDUIYOUBUSHI331"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                        }
                    }
                    else if (teamRoleNum == 1)
                    {
                        Super.HintMainText(Localization.Get("STR_DUIWUNEIZHIYOUYI332"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    }
                    else if (teamRoleNum > 2)
                    {
                        Super.HintMainText(Localization.Get("STR_DUIWURENSHUGUODUO333"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                    }
                }
                else
                {
                    Super.HintMainText(Localization.Get("STR_ZHIYOUDUICHANGKEYI6841"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                }
            }
            else
            {
                // Without a team, a message box offers to create one with this tower's target. The
                // player must press the button again afterwards to enter.
                TMUITool.MessageBox(Localization.Get("STR_NINDANGQIANMEIYOUDUI6842"),
                    (GameObject gameObject) => { TeamUIManager.RequestCreateTeam(-1, -1, teamTarget, index); },//没有队伍，需创建
                    null, string.Empty, string.Empty, true);
            }
        }
        else
        {
            Super.HintMainText(Localization.Get("STR_JIEHUNHOUCAINENGJIN334"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public override void Close()
    {
        // Closing an already closed window returns early, so the base Close runs only while the
        // window is open.
        if (!m_bIsOpen)
        {
            return;
        }
        base.Close();
    }
}
