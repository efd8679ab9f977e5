/*
 * Shows the entry rewards for one floor of a climbing-tower style map and, after a pass, the
 * result panel and the move to the next floor. The reward list is built once in SetData and kept
 * in m_AwardGoods, which SceneEnd reuses, so SetData must run before SceneEnd for the result grid
 * to show anything. The countdown callback that SceneEnd sets leads into OnEnterPataNext. That
 * method either enters the next map in the allowed id range or, past the range, runs the pass-end
 * hint set in InitializeComponent and closes the window.
 */
using UnityEngine;
using System;
using System.Timers;
using System.Collections.Generic;
using Server.Data;
using Server.Tools;
using AldaRix;
using Object = UnityEngine.Object;

using AldaRix;



/// <summary>
/// 诛神神炼副本信息界面
/// </summary>
public class ActivityZhuShenShengLianInfoUILogic : ClimbingTowerInfoBaseLogic
{
    protected const string n_GoodsGridNext = "GoodsGridNext";

    protected UIGrid m_GoodsGridNext;

    public ActivityZhuShenShengLianInfoUILogic():base()
    {

    }

    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ZhuShenShengLianInfoUI;
    }

    public override string GetUIPrefabName()
    {
        return UIConst.UI_ZhuShenShengLianInfo_Path;
    }

    public override int CurrentTowerType()
    {
        return 65;
    }

    /// <summary>
    /// The begin-info request is sent before base initialization. The extra grid is looked up only
    /// after base.InitializeComponent has run. The pass-end hint is shown only when its localized
    /// text is non-empty.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        AldaRix.GameEngine.Network.GameInstance.Game.SpriteGetFuBenBeginInfo();
        base.InitializeComponent(bSuccess);
        m_GoodsGridNext = GetGrid(n_GoodsGridNext);

        this.OnPassEndCallBack = () =>
        {
            string hint = Localization.Get("PassZSSL_Hint");
            if (!string.IsNullOrEmpty(hint))
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(hint, 0, MainHintLogic.HintIconType.Goods, -1, -1);
            }
        };
    }

    public override void SetData(int fubenID)
    {
        // fubenID only sets the stored id and the title. The reward config below is looked up by
        // the role's current MapCode instead.
        m_FubenID = fubenID;
        SetInfoTitle(SettingMapVOLogic.GetMapNameByCode(fubenID));
        m_Lbl_InfoNext.text = Localization.Get("STR_TONGGUANBENCENGKEHUO306");

        FubenMapVO conf = ConfigVO<FubenMapVO>.Instance.GetData(AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode);

        m_CurGoodImg1.gameObject.SetActive(false);
        m_CurGoodImg2.gameObject.SetActive(false);

        // Clearing here keeps repeated SetData calls from stacking rewards, since SceneEnd later
        // displays this same list.
        m_AwardGoods.Clear();
        List<Server.Data.GoodsData> listAllUIGood = new List<GoodsData>();
        Server.Data.GoodsData tongQian; //银币
        Server.Data.GoodsData expGoods; //灵力
        Server.Data.GoodsData bangGong; //战功
        Server.Data.GoodsData lingliaGoods; //灵纹
        List<Server.Data.GoodsData> dropGoodsVecList; //物品

        //奖励银币
        if (conf.FirstGold > 0)
        {
            Server.Data.GoodsData tmpgData = new Server.Data.GoodsData();
            tmpgData.GoodsID = UIHelper.GetGoodIDByCurrencyType(AldaRix.GameEngine.Logic.MoneyTypes.TongQian);
            tmpgData.GCount = conf.FirstGold;
            tongQian = tmpgData;
            m_AwardGoods.Add(tongQian);
            m_MoneySp.gameObject.SetActive(true);
            m_Lbl_InfoMoney.text = string.Format("x{0}", conf.FirstGold);
            m_Lbl_InfoMoney.gameObject.SetActive(true);
        }
        else
        {
            m_MoneySp.gameObject.SetActive(false);
            m_Lbl_InfoMoney.gameObject.SetActive(false);
        }

        if (conf.FirstLingLiAward > 0)
        {
            Server.Data.GoodsData tmpgData = new Server.Data.GoodsData();
            tmpgData.GoodsID = UIHelper.GetGoodIDByCurrencyType(AldaRix.GameEngine.Logic.MoneyTypes.GodHeadLingLi);
            tmpgData.GCount = conf.FirstLingLiAward;
            expGoods = tmpgData;
            m_AwardGoods.Add(expGoods);
            m_ExpSp.gameObject.SetActive(true);
            m_ExpSp.spriteName = UIHelper.GetCurrencyAtlasSpriteName(AldaRix.GameEngine.CostType.GodHeadLingLi);
            m_Lbl_InfoExp.text = string.Format("x{0}", conf.FirstLingLiAward);
            m_Lbl_InfoExp.gameObject.SetActive(true);
        }
        else
        {
            m_ExpSp.gameObject.SetActive(false);
            m_Lbl_InfoExp.gameObject.SetActive(false);
        }

        // From here on, each reward is added both to m_AwardGoods and to listAllUIGood, so it also
        // appears as an icon in the next-floor grid.
        if (conf.ZhanGongaward> 0)
        {
            Server.Data.GoodsData tmpgData = new Server.Data.GoodsData();
            tmpgData.GoodsID = UIHelper.GetGoodIDByCurrencyType(AldaRix.GameEngine.Logic.MoneyTypes.ZhanGong);
            tmpgData.GCount = conf.ZhanGongaward;
            bangGong = tmpgData;
            m_AwardGoods.Add(bangGong);
            listAllUIGood.Add(bangGong);
        }

        if (conf.Lingwen > 0)
        {
            Server.Data.GoodsData tmpgData = new Server.Data.GoodsData();
            tmpgData.GoodsID = UIHelper.GetGoodIDByCurrencyType(AldaRix.GameEngine.Logic.MoneyTypes.PowderOfOrnament); ;
            tmpgData.GCount = conf.Lingwen;
            lingliaGoods = tmpgData;
            m_AwardGoods.Add(lingliaGoods);
            listAllUIGood.Add(lingliaGoods);
        }

        if (!string.IsNullOrEmpty(conf.FirstGoodsID))
        {
            // All parsed entries are kept, because the range given is 0 to int.MaxValue. A null
            // result adds nothing.
            dropGoodsVecList = UIHelper.ParseRewardGoodsList(conf.FirstGoodsID, 0, int.MaxValue);
            if (dropGoodsVecList != null)
            {
                for (int i = 0; i < dropGoodsVecList.Count; i++)
                {
                    m_AwardGoods.Add(dropGoodsVecList[i]);
                    listAllUIGood.Add(dropGoodsVecList[i]);
                }
            }
        }

        // The grid is emptied before refilling so old icons don't remain. icon is declared inside
        // the loop, so each click handler shows the tip for its own goods.
        m_GoodsGridNext.Clear();
        for (int i = 0; i < listAllUIGood.Count; i++)
        {
            GoodsIcon icon = GetGoodsIcon(null);
            icon.goodsData = listAllUIGood[i];
            icon.OnMouseButtonUp = (GameObject e) =>
            {
                TMTools.ShowTip(icon, AldaRix.GameFramework.Logic.TipTypes.GoodsText, AldaRix.GameFramework.Logic.GoodsOwnerTypes.SysGifts, icon.goodsData, true, null,  true,  true);
            };
            icon.SetIconParent(m_GoodsGridNext.transform);
        }
        m_GoodsGridNext.Reposition();
    }

    public override void SceneEnd(FuBenTongGuanData fuBenPassData)
    {
        m_FubenID = fuBenPassData.FuBenID;
        int curFubenID = fuBenPassData.FuBenID;
        int curMapCode = fuBenPassData.MapCode;
        int curAwardZhanGong = fuBenPassData.AwardZhanGong;
        int awardRate = fuBenPassData.AwardRate;

        //战斗结算提示
        if (fuBenPassData.AwardExp > 0)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(StringUtil.substitute(Localization.Get("STR_JINGYAN4432"), "+", fuBenPassData.AwardExp), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }

        if (fuBenPassData.AwardBangGong > 0)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(StringUtil.substitute(Localization.Get("STR_ZHANMENGGONGXIAN307"), "+", fuBenPassData.AwardBangGong), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
        if (fuBenPassData.AwardLingLi > 0)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(StringUtil.substitute(Localization.Get("STR_LINGLI308"), "+", fuBenPassData.AwardLingLi), 0, MainHintLogic.HintIconType.Goods, -1, -1);
        }
        CurrentState = AldaRix.GameEngine.Logic.BattleStates.EndFight;
        // When this callback is invoked, it moves on to the next floor through OnEnterPataNext.
        m_TimeOverCallBack = () =>
        {
            OnEnterPataNext();
        };
        m_LableTimeValue.text = AldaRix.GameEngine.Logic.Global.GetTimeStrBySecEx(fuBenPassData.UsedSecs);

        m_InfoPanel.SetActive(false);
        m_PassPanel.SetActive(true);

        // Shows the list built by the last SetData at 0.7 scale. If that list is empty, the award
        // grid's visibility is left as it was.
        if (null != m_AwardGoods && m_AwardGoods.Count > 0)
        {
            m_GridAward.gameObject.SetActive(true);
            m_GridAward.Clear();
            for (int i = 0; i < m_AwardGoods.Count; i++)
            {
                GoodsIcon icon = GetGoodsIcon(null);
                icon.goodsData = m_AwardGoods[i];
                icon.SetIconParent(m_GridAward.transform);
                icon.transform.localScale = 0.7f * Vector3.one;
            }
            m_GridAward.Reposition();
        }
        m_LblState.text = Localization.Get("STR_LIKAISHIJIAN301");

        m_Lbl_AwardExp.gameObject.SetActive(false);
        m_Lbl_AwardMoney.gameObject.SetActive(false);
    }

    protected override void OnEnterPataNext(int clickState = -1)
    {

        // The next floor is the current MapCode plus one. For example, MapCode 4000 gives 4001,
        // which must fall within MinFuBenId..MaxFuBenId inclusive.
        int nextFubenID = AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode;
        nextFubenID++;

        if (nextFubenID >= MinFuBenId && nextFubenID <= MaxFuBenId)
        {
            FuBenVO conf = ConfigVO<FuBenVO>.Instance.GetData(nextFubenID);
            if (conf != null)
            {
                // AvalidLevel returning 0 means the role meets the level and ZhuanSheng limits.
                // Any other value shows the required minimum level and triggers the guide's
                // leave-map step.
                bool result = UIHelper.AvalidLevel(conf.MinLevel, conf.MaxLevel, conf.MinZhuanSheng, conf.MaxZhuanSheng) == 0;
                if (!result)
                {
                    AldaRix.GameFramework.Logic.Super.HintMainText(string.Format(Localization.Get("STR_XUYAODADAOHOUCAI302"), AldaRix.GameEngine.Logic.Global.SetLevel(conf.MinLevel)),0, MainHintLogic.HintIconType.Goods,-1, -1);
                    if (null != UserHelpManager.Instance)
                    {
                        UserHelpManager.Instance.OnGuideLeaveMap();
                    }
                }
                else
                {
                    ActivityAllVO vo = ActivityAllVO.GetDataByHuoDongMap(nextFubenID);
                    // The NPC script runs after entry only when the scene UI class of the current
                    // map is ZhuShenShengLian.
                    ActivityZhuShenShengLianUILogic.EnterZhuShenShengLian(vo, e =>
                    {
                        AldaRix.GameFramework.Logic.SceneUIClasses ic = AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass(-1);
                        if (ic == AldaRix.GameFramework.Logic.SceneUIClasses.ZhuShenShengLian)
                        {
                            //进入诛神圣地
                            AldaRix.GameEngine.Network.GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                        }
                    });
                }
            }
        }
        else
        {
            // Outside the range is treated as the end of the run. It shows the pass-end hint, runs
            // the NPC script and closes this window.
            if (null != OnPassEndCallBack)
            {
                OnPassEndCallBack();
            }

            AldaRix.GameEngine.Network.GameInstance.Game.SpriteRunNPCScript(1000000, 10);
            Close();
        }
        // Runs on every path, including when the next floor has no config, so the settlement
        // window is always handled.
        TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic, false, false, true, true, null);
    }
}
