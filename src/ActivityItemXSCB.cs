/*
 * Runs the blood-castle dungeon entry. LoadStaticInfo picks the level bracket that fits the player
 * and the allowed entries, RefreshUI turns the server's entry count into a remaining count, and
 * OnJoinBtnClick checks time, count and team status before entering. OnDataChanged calls
 * LoadStaticInfo before RefreshUI because RefreshUI reads MaxEnterNum from yongZheData. The static
 * EnterFubenHandler does the entry itself, offering to buy missing entry goods with currency.
 */
using System;
using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;

public class ActivityItemXSCB : ActivityItemBase
{
    /// <summary>
    /// Entries left today. It is reset to 0 on every RefreshUI and is nonzero only when a server
    /// param was read.
    /// </summary>
    int remindTimes = 0;
    /// <summary>
    /// Holds the chosen bracket's config and the enter count. LoadStaticInfo fills it.
    /// </summary>
    BloodCastleActivityUILogic.YongZheData yongZheData;
    public ActivityItemXSCB(GameObject go)
        :base(go)
    {
        itemGo.itemBase = this;
    }

    public override void OnDataChanged()
    {
        base.OnDataChanged();
        if (isOpen)
        {
            LoadStaticInfo();
            if (Data.ActivityTime > 0)
            {
                ContentLb.gameObject.SetActive(true);
                RefreshUI(string.Empty);
            }
            else
            {
                ContentLb.gameObject.SetActive(false);
            }

            JoinBtn.Text = Localization.Get("STR_QIANWANG78");
        }
    }

    public override void RequestServerInfo()
    {
        base.RequestServerInfo();
        GameInstance.Game.SpriteBloodCastleInfo();
    }

    public override void UpdateTime()
    {
        base.UpdateTime();
        // The join button needs the activity to have begun, the entry to be open and at least one
        // entry left.
        JoinBtn.gameObject.SetActive(isTimeToBegin && isOpen && remindTimes > 0);
    }

    public override void OnJoinBtnClick()
    {
        if (Global.IsForbidFun(2900, true))
            return;

        if (!isTimeToBegin)
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANSHIJIANDUANXUE5190"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        // The count check runs only when both values are non-negative. A negative value skips the
        // limit.
        if (yongZheData.MaxEnterNum >= 0 && yongZheData.enterCount >= 0)
        {
            if (yongZheData.MaxEnterNum - yongZheData.enterCount <= 0)
            {
                Super.HintMainText(Localization.Get("STR_BENRICISHUYIYONG5221"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
        }

        // A player in a team chooses between two buttons. Team entry first checks the team through
        // judgmentGoodEnough. Solo entry leaves the team without the flag and enters alone.
        if (TeamUIManager.HasTeam)
        {
            TMUITool.MessageBox(
                Localization.Get("STR_SHIFOUKAIQIZUDUI5222"),
                delegate(GameObject g)
                {
                    TeamUIManager.judgmentGoodEnough(yongZheData.CurVOData, delegate()
                    {
                        TeamUIManager.TeamEnterHandler((int)ActivityTeamType.XueSeChengBao);
                    });
                }
                ,
                delegate(GameObject g)
                {
                    TeamUIManager.RequestLeaveTeam(false);
                    EnterFubenHandler(yongZheData.CurVOData);
                }
                , Localization.Get("STR_ZUDUIJINRU33"), Localization.Get("STR_DANRENJINRU32"))
                .SetParam(new int[] { -1, 0 });
            return;
        }

        EnterFubenHandler(yongZheData.CurVOData);
    }

    public override void RefreshUI(string param = "")
    {
        base.RefreshUI(param);
        remindTimes = 0;
        // Only the second field of the colon-separated param is read, as the enter count. For
        // example, MaxEnterNum 3 with param field 1 gives remindTimes 2, and the label reads 1 of
        // 3. An empty param leaves remindTimes 0, so the label reads 3 of 3.
        if (!string.IsNullOrEmpty(param))
        {
            string[] tempStr = param.Split(':');
            int enterCount = Global.SafeConvertToInt32(tempStr[1]);
            yongZheData.enterCount = enterCount;
            remindTimes = yongZheData.MaxEnterNum - yongZheData.enterCount;
        }
        ContentLb.text = string.Format(Localization.Get("STR_CISHU5343"), yongZheData.MaxEnterNum - remindTimes, yongZheData.MaxEnterNum);
        // Copies the count into the base class's remaining value.
        reminTime = remindTimes;
    }

    /// <summary>
    /// Static, so other code can call it with a bracket config. It returns without action if not in
    /// play, if PlayZone.OnPreChangeMap returns true, if there is no network object, if the leader
    /// is attacking, or if the config is null.
    /// </summary>
    public static void EnterFubenHandler(ActivityAllVO activityAllVo)
    {
        if (false == Global.Data.PlayGame)
            return;

        if (PlayZone.OnPreChangeMap(-1, 0))
        {
            return;
        }


        if (null == GameUIFrameLogic.GetInstance().Net)
            return;
        if (Global.Data.GameScene.Leader != null && Global.Data.GameScene.Leader.Action == GActions.Attack)
        {
            Super.HintMainText(Localization.Get("STR_CHUYUZHANDOUZHUANGTAI5346"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        if (activityAllVo == null)
        {
            return;
        }

        string needGoods = activityAllVo.NeedGoods;
        // NeedGoods is parsed only in the exact "id,num" form. Other shapes skip the goods check.
        // A non-numeric part makes int.Parse throw.
        if (!string.IsNullOrEmpty(needGoods))
        {
            string[] goodsArr = needGoods.Split(',');
            if (goodsArr.Length == 2)
            {
                int needGoodID = int.Parse(goodsArr[0]);
                int needGoodNum = int.Parse(goodsArr[1]);

                int goodTotalNum = GoodsManager.GetTotalGoodsCountByID(needGoodID);
                GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(needGoodID);

                string zuanShiStr;

                if (goodTotalNum < needGoodNum && (goodVo != null))
                {
                    zuanShiStr = Localization.Get("STR_GUAJI_ZuanShi");
                    ISymbolParamParser parser = null;
                    if (SymbolPaserManager.Inst.TryGetSymbolParser(SymbolFlag.Currency, out parser))
                    {
                        zuanShiStr = parser.Encode((int)AldaRix.GameEngine.Logic.MoneyTypes.BindYuanBao, 1);
                    }

                    // The cost covers only the missing goods. For example, price 20, need 3 and
                    // have 1 gives 20*2 = 40.
                    int cost = goodVo.ZuanShiPrice * (needGoodNum - goodTotalNum);

                    TMUITool.MessageBox(string.Format(Localization.Get("STR_BUZUSHIFOUHUAFEI5347"), goodVo.Title, zuanShiStr, cost), delegate(GameObject e)
                    {
                        // When Gold cannot cover the cost, a second dialog offers the other
                        // currency, checked against UserMoney. If that also falls short, the guide
                        // window for obtaining it opens.
                        if (Global.Data.roleData.Gold < cost)
                        {
                            string FenZuanStr = Localization.Get("STR_GUAJI_ZuanShi");
                            ISymbolParamParser currencyParser = null;
                            if (SymbolPaserManager.Inst.TryGetSymbolParser(SymbolFlag.Currency, out currencyParser))
                            {
                                FenZuanStr = parser.Encode(40, 1);
                            }

                            TMUITool.MessageBox(string.Format(Localization.Get("STR_BUZUSHIFOUSHIYONG248"), Localization.Get("STR_FENZUAN2333"), FenZuanStr, cost), delegate(GameObject e1)
                            {
                                if (Global.Data.roleData.UserMoney < cost)
                                {
                                    Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                                }
                                else
                                {
                                    GameInstance.Game.SpriteEnterFuBen(activityAllVo.HuoDongMap, true);
                                }
                            }
                            );
                            return;
                        }

                        GameInstance.Game.SpriteEnterFuBen(activityAllVo.HuoDongMap, true);



                    });

                    // With goods short, entry waits for the dialog. This return skips the direct
                    // entry below.
                    return;
                }



            }
        }

        // Reached when no goods are needed, the format is not "id,num", the player already holds
        // enough, or the goods config is missing.
        Super.HideNetWaiting();
        GameInstance.Game.SpriteEnterFuBen(activityAllVo.HuoDongMap, true);
    }

    void LoadStaticInfo()
    {
        if (yongZheData == null)
            yongZheData = new BloodCastleActivityUILogic.YongZheData();
        // The list must have at least one entry, because index 0 gives the lowest bracket's
        // MinLevel.
        yongZheData.staticDataList = ActivityShowUIBaseLogic.GetVoData(ActivityTeamType.XueSeChengBao);

        int minLevel = yongZheData.staticDataList[0].MinLevel;

        for (int i = 0; i < yongZheData.staticDataList.Count; i++)
        {
            ActivityAllVO activityAllVo = yongZheData.staticDataList[i];

            int minLv = activityAllVo.MinLevel;
            int maxLv = activityAllVo.MaxLevel;

            int lv = Global.Data.roleData.Level;
            // Takes the first bracket whose range contains the player's level. A player below that
            // first MinLevel gets the first bracket enumerated.
            if((lv >= minLv && lv <= maxLv) || lv < minLevel)
            {
                string beginTimeStr = activityAllVo.OpenTime;
                string[] addBattleCastVipLv = ConfigSystemParam.GetSystemParamByName("VIPEnterDaimonSquareCountAddValue").Split(',');

                yongZheData.CurVOData = activityAllVo;

                Global.GameDebugError(Localization.Get("STR_LUOJI5364"), activityAllVo.HuoDongMap, activityAllVo.ID, yongZheData.staticDataList.Count);

                yongZheData.beginTimeList = UIHelper.ParserTimeListString(beginTimeStr);

                yongZheData.prepareTime = activityAllVo.ReadyTime;
                yongZheData.minLevel = minLv;
                yongZheData.maxLevel = maxLv;
                // Allowed entries are the configured base count plus a VIP bonus from VipManager.
                yongZheData.MaxEnterNum = activityAllVo.ActivityTime + VipManager.GetVIPBloodCast();
                yongZheData.zhanLi = activityAllVo.ComZhanLi;
                yongZheData.AwardGoodsList = activityAllVo.AwardGoods;
                
                yongZheData.mapCode = activityAllVo.HuoDongMap;
                break;
            }
        }
    }
}
