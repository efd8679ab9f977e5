/*
 * Drives the info and result window of climbing tower type 66. SetData fills the info panel for
 * one fuben ID. Boss floors show up to two reward goods icons parsed from the current map's
 * FirstGoodsID, and other floors show its first-clear exp and gold. It then checks the current
 * step and the next boss step against the server's passLayerCount to swap reward amounts for tip
 * labels. SceneEnd later switches to the pass panel and reads state that SetData left behind:
 * m_AwardGoods feeds the award icons, and AwardJinBi and AwardJingYan go to DataStatistics.
 * SetData therefore has to run before SceneEnd for those values to match the floor just cleared.
 */
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using Server.Tools;
using UnityEngine;

public class XingYuanTaInfoUILogic : ClimbingTowerInfoBaseLogic
{
    /// <summary>
    /// Names of the three tip labels that InitializeComponent looks up. The fields they fill stay
    /// null until then, and both SceneEnd and SetData dereference them.
    /// </summary>
    protected const string n_Lbl_PassAwardTips = "Lbl_PassAwardTips";
    protected const string n_Lbl_NoPassTargetAwardTips = "Lbl_NoPassTargetAwardTips";
    protected const string n_Lbl_NoPassNextTargetAwardTips = "Lbl_NoPassNextTargetAwardTips";

    protected UILabel m_Lbl_PassAwardTips;
    protected UILabel m_Lbl_NoPassTargetAwardTips;
    protected UILabel m_Lbl_NoPassNextTargetAwardTips;
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_XingYuanTaInfo;
    }

    public override string GetUIPrefabName()
    {
        return UIConst.UI_XingYuanTa_UIInfo_PATH;
    }

    /// <summary>
    /// The value 66 is also written directly into the tower data lookups in SceneEnd and SetData,
    /// so changing it here alone leaves those lookups on the old type.
    /// </summary>
    public override int CurrentTowerType()
    {
        return 66;
    }

    /// <summary>
    /// SpriteGetFuBenBeginInfo is called before the base setup. EnterFuBenHintBagIsFull is cleared
    /// after it, so any value the base assigns is overwritten.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        GameInstance.Game.SpriteGetFuBenBeginInfo();

        base.InitializeComponent(bSuccess);

        EnterFuBenHintBagIsFull = false;

        m_Lbl_PassAwardTips = GetLabel(n_Lbl_PassAwardTips);
        m_Lbl_NoPassTargetAwardTips = GetLabel(n_Lbl_NoPassTargetAwardTips);
        m_Lbl_NoPassNextTargetAwardTips = GetLabel(n_Lbl_NoPassNextTargetAwardTips);
    }

    public override void SceneEnd(FuBenTongGuanData fuBenPassData)
    {
        // Keeps the window's fuben ID in step with the server's pass data, even if it differs from
        // the ID last given to SetData.
        m_FubenID = fuBenPassData.FuBenID;

        int fuBenID = fuBenPassData.FuBenID;
        int mapCode = fuBenPassData.MapCode;
        int awardZhanGong = fuBenPassData.AwardZhanGong;
        int awardRate = fuBenPassData.AwardRate;

        //这个和爬塔不一样，从副本数据中获取
        if (fuBenPassData.AwardExp > 0)
            Super.HintMainText(StringUtil.substitute(Localization.Get("STR_JINGYAN4432"), "+", fuBenPassData.AwardExp), 0, MainHintLogic.HintIconType.Goods, -1, -1);

        // Puts the window in its end-of-fight state; when the timer runs out, the callback moves
        // on through OnEnterPataNext(-1).
        CurrentState = BattleStates.EndFight;
        m_TimeOverCallBack = (() => { OnEnterPataNext(-1); });

        // UsedSecs comes from the server and is formatted here into the pass panel's time text.
        m_LableTimeValue.text = Global.GetTimeStrBySecEx(fuBenPassData.UsedSecs);

        m_InfoPanel.SetActive(false);
        m_PassPanel.SetActive(true);
        int mapCode2 = Global.Data.roleData.MapCode;
        int step = ClimbingTowerDataManager.GetStepByID(mapCode2);
        Server.Data.ClimbingTowerData cData = ClimbingTowerDataManager.GetClimbingTowerDataByType(66);

        // A DisplayFirstAward of exactly 200 hides the reward grid and the exp and money labels
        // and shows only the pass tip. Any other value shows the first-clear rewards below.
        if (fuBenPassData.DisplayFirstAward == 200)
        {
            m_GridAward.gameObject.SetActive(false);
            m_Lbl_AwardExp.gameObject.SetActive(false);
            m_Lbl_AwardMoney.gameObject.SetActive(false);
            m_Lbl_PassAwardTips.gameObject.SetActive(true);
        }
        else
        {
            m_Lbl_PassAwardTips.gameObject.SetActive(false);
            // Boss floors hide the exp and money rows and leave the two goods images as SetData
            // set them.
            if (ClimbingTowerDataManager.IsBossStep(fuBenID))
            {
                m_ExpSp.gameObject.SetActive(false);
                m_MoneySp.gameObject.SetActive(false);
                m_Lbl_AwardExp.gameObject.SetActive(false);
                m_Lbl_AwardMoney.gameObject.SetActive(false);
            }
            else
            {
                m_CurGoodImg1.gameObject.SetActive(false);
                m_CurGoodImg2.gameObject.SetActive(false);
                m_ExpSp.gameObject.SetActive(true);
                m_MoneySp.gameObject.SetActive(true);
                // Exp and gold come from the role's current map config, not from the fuBenID in
                // the pass data.
                FubenMapVO fubenVO = ConfigVO<FubenMapVO>.Instance.GetData(Global.Data.roleData.MapCode);
                m_Lbl_AwardExp.gameObject.SetActive(fubenVO.FirstExp > 0);
                m_Lbl_AwardMoney.gameObject.SetActive(fubenVO.FirstGold > 0);
                m_Lbl_AwardExp.text = string.Format("x{0}", fubenVO.FirstExp);
                m_Lbl_AwardMoney.text = string.Format("x{0}", fubenVO.FirstGold);
            }
            // SetData clears m_AwardGoods and refills it only on boss floors, so non-boss floors
            // show no award icons here. m_AwardIcon must hold at least as many entries as
            // m_AwardGoods.
            if (m_AwardGoods != null && m_AwardGoods.Count > 0)
            {
                m_GridAward.gameObject.SetActive(true);
                for (int i = 0; i < m_AwardGoods.Count; i++)
                {
                    m_AwardIcon[i].gameObject.SetActive(true);
                    m_AwardIcon[i].goodsData = m_AwardGoods[i];
                }
            }
        }

        // SetData assigns these two values only on non-boss floors, so after a boss floor they
        // keep whatever they held before.
        DataStatistics.g_GetMoney2 = AwardJinBi;
        DataStatistics.g_GetExp = AwardJingYan;
    }

    //设置UI数据
    public override void SetData(int fubenID)
    {
        m_FubenID = fubenID;
        // The title uses the map name of fubenID, but all reward data below is read from the
        // role's current MapCode.
        SetInfoTitle(SettingMapVOLogic.GetMapNameByCode(fubenID));
        FubenMapVO fubenVO = ConfigVO<FubenMapVO>.Instance.GetData(Global.Data.roleData.MapCode);
        int mapCode = Global.Data.roleData.MapCode;
        int step = ClimbingTowerDataManager.GetStepByID(mapCode);
        Server.Data.ClimbingTowerData cData = ClimbingTowerDataManager.GetClimbingTowerDataByType(66);
        // Emptying the list first means a non-boss floor leaves it empty. A boss floor replaces it
        // with a newly parsed list.
        m_AwardGoods.Clear();

        if (ClimbingTowerDataManager.IsBossStep(fubenID))
        {
            m_ExpSp.gameObject.SetActive(false);
            m_MoneySp.gameObject.SetActive(false);
            m_Lbl_AwardExp.gameObject.SetActive(false);
            m_Lbl_AwardMoney.gameObject.SetActive(false);

            // On boss floors the exp and money labels are reused as goods counts. The first parsed
            // goods sets image 1 and m_Lbl_InfoExp, the second sets image 2 and m_Lbl_InfoMoney.
            // Missing entries blank the label and hide the image.
            m_AwardGoods = UIHelper.ParseRewardGoodsList(fubenVO.FirstGoodsID);
            if (m_AwardGoods != null)
            {
                if (m_AwardGoods.Count >= 1)
                {
                    m_CurGoodImg1.gameObject.SetActive(true);
                    m_CurGoodImg1.ReleaseImage();
                    m_CurGoodImg1.ShowImage(GoodsManager.GetGoodsIconName(m_AwardGoods[0].GoodsID));
                    m_Lbl_InfoExp.text = string.Format("x{0}", m_AwardGoods[0].GCount);
                }
                else
                {
                    m_Lbl_InfoExp.text = string.Empty;
                    m_CurGoodImg1.gameObject.SetActive(false);
                }

                if (m_AwardGoods.Count >= 2)
                {
                    m_CurGoodImg2.gameObject.SetActive(true);
                    m_CurGoodImg2.ReleaseImage();
                    m_CurGoodImg2.ShowImage(GoodsManager.GetGoodsIconName(m_AwardGoods[1].GoodsID));
                    m_Lbl_InfoMoney.text = string.Format("x{0}", m_AwardGoods[1].GCount);
                }
                else
                {
                    m_Lbl_InfoMoney.text = string.Empty;
                    m_CurGoodImg2.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            m_CurGoodImg1.gameObject.SetActive(false);
            m_CurGoodImg2.gameObject.SetActive(false);
            m_ExpSp.gameObject.SetActive(true);
            m_MoneySp.gameObject.SetActive(true);
            m_Lbl_InfoExp.text = string.Format("x{0}", fubenVO.FirstExp);
            m_Lbl_InfoExp.gameObject.SetActive(fubenVO.FirstExp > 0);
            m_Lbl_InfoMoney.text = string.Format("x{0}", fubenVO.FirstGold);
            m_Lbl_InfoMoney.gameObject.SetActive(fubenVO.FirstGold > 0);

            AwardJinBi = fubenVO.FirstGold;
            AwardJingYan = fubenVO.FirstExp;
        }

        // The current floor counts as passed when its step is at or below passLayerCount. For
        // example, step 3 with 5 layers passed hides the reward amounts and shows the tip. With no
        // tower data the floor is never treated as passed.
        bool isPassed = false;
        if (cData == null)
        {
            isPassed = false;
        }
        else
        {
            isPassed = step <= cData.passLayerCount;
        }

        if (isPassed)
        {
            m_Lbl_InfoExp.gameObject.SetActive(false);
            m_Lbl_InfoMoney.gameObject.SetActive(false);
            m_Lbl_NoPassTargetAwardTips.gameObject.SetActive(true);
        }
        else
        {
            m_Lbl_NoPassTargetAwardTips.gameObject.SetActive(false);
        }

        // Finds the next step that is a multiple of BOSS_LEVEL_STEP, strictly above the current
        // one. With a step of 5, step 7 gives 7 - 2 + 5 = 10, and step 10 gives 10 - 0 + 5 = 15.
        int step2 = step - step % ClimbingTowerDataManager.BOSS_LEVEL_STEP + ClimbingTowerDataManager.BOSS_LEVEL_STEP;
        int step3 = ClimbingTowerDataManager.GetStepByID(this.MinFuBenId);
        int step4 = ClimbingTowerDataManager.GetStepByID(this.MaxFuBenId);
        // The floor counts as the last level when the current map code is at or beyond MaxFuBenId.
        _isLastLevel = (mapCode >= MaxFuBenId);

        if (cData == null)
        {
            isPassed = false;
        }
        else
        {
            isPassed = step2 <= cData.passLayerCount;
        }

        // If the next boss step is already passed, both goods slots and next-reward labels are
        // hidden and the tip is shown. The target text is set only when step2 lies between the
        // tower's first and last steps.
        if (isPassed)
        {
            m_GoodsIconLeft.SetActive(false);
            m_GoodsIconRight.SetActive(false);
            m_Lbl_InfoMoneyNext.gameObject.SetActive(false);
            m_Lbl_InfoExpNext.gameObject.SetActive(false);
            m_Lbl_NoPassNextTargetAwardTips.gameObject.SetActive(true);

            if (step2 >= step3 && step2 <= step4)
            {
                m_Lbl_InfoNext.text = string.Format(Localization.Get("STR_TONGGUANCENGKEHUODE5508"), step2);
            }
        }
        else
        {
            m_Lbl_NoPassNextTargetAwardTips.gameObject.SetActive(false);

            if (step2 >= step3 && step2 <= step4)
            {
                m_NextTarget.SetActive(true);
                m_Lbl_InfoNext.text = string.Format(Localization.Get("STR_TONGGUANCENGKEHUODE5508"), step2);
                // Picks the map code whose first-clear goods are previewed. With a step of 5, map
                // 104 (since 105 divides evenly) gives 104 + 5 = 109, and map 102 gives 100 + 5 -
                // 1 = 104.
                int tempStep = (mapCode + 1) % ClimbingTowerDataManager.BOSS_LEVEL_STEP == 0 ? mapCode + ClimbingTowerDataManager.BOSS_LEVEL_STEP : mapCode / ClimbingTowerDataManager.BOSS_LEVEL_STEP * ClimbingTowerDataManager.BOSS_LEVEL_STEP + ClimbingTowerDataManager.BOSS_LEVEL_STEP - 1;
                FubenMapVO fubenVO1 = ConfigVO<FubenMapVO>.Instance.GetData(tempStep);
                // If no config exists for the computed map code, the preview falls back to the
                // current map's config.
                if (fubenVO1 == null)
                {
                    tempStep = mapCode;
                    fubenVO1 = ConfigVO<FubenMapVO>.Instance.GetData(tempStep);
                }
                List<GoodsData> goods = UIHelper.ParseRewardGoodsList(fubenVO1.FirstGoodsID);

                if (goods != null)
                {
                    // Each present goods entry gets an icon from GetGoodsIcon, parented under its
                    // left or right slot. A missing entry hides the matching next-reward label
                    // instead.
                    if (goods.Count >= 1)
                    {
                        m_GoodsIconLeft.SetActive(true);
                        GoodsIcon icon = GetGoodsIcon(goods[0]);

                        icon.SetIconParent(m_GoodsIconLeft.transform);
                    }
                    else
                    {
                        m_Lbl_InfoExpNext.gameObject.SetActive(false);
                    }
                    if (goods.Count >= 2)
                    {
                        m_GoodsIconRight.SetActive(true);
                        GoodsIcon icon = GetGoodsIcon(goods[1]);

                        icon.SetIconParent(m_GoodsIconRight.transform);
                    }
                    else
                    {
                        m_Lbl_InfoMoneyNext.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                // Outside the tower's step range no next target is shown at all.
                m_NextTarget.SetActive(false);
            }
        }
    }
}
