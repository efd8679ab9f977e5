/*
 * Cross-server version of the JingJiChangAwardLogic window. It changes the window type, the label
 * text after loading and the detail request, and leaves ShowAwardList empty. DisplayCDTime shows
 * the player's rank and builds one list row per MoFangJingJiVO entry with reward icons. It also
 * fills the player's own reward grid from the matching rank range. Then it works out whether the
 * daily reward can be claimed, counts the seconds to the next 22:00, and hands off to CountTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Data;
using AldaRix.GameFramework.Logic;
using Server.Data;

public class KuaFuJingJiChangAwardLogic : JingJiChangAwardLogic
{
    public KuaFuJingJiChangAwardLogic()
        : base()
    {
    }


    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_KuaFuJingJiChangAward;
    }

    protected override void OnUILoadFinish(bool bSuccess )
    {
        base.OnUILoadFinish(bSuccess);
        // Calls the base first, so the label it sets is in place before its text is replaced.
        m_Lbl_JieSuanRank.text = Localization.Get("STR_MofangJJC_JieSuan1");
    }
    public override void SpriteJingJiDetailCmd(int type)
    {
        // The type argument is ignored; the request always asks for the player's own details with
        // the default rank type.
        KuaFuJingJiChangLogic.RequestDetailInfo(Global.Data.RoleID, KuaFuJingJiChangLogic.RankType.Default);
    }

    /// <summary>
    /// Left empty because DisplayCDTime builds the list here.
    /// </summary>
    public override void ShowAwardList()
    {
    }
    public override void DisplayCDTime(JingJiDetailData data)
    {
        if (data == null)
        {
            return;
        }

        // A rank above 1000 shows the localized placeholder instead of the number.
        if (data.AwardRank > 1000)
        {
            m_MyRank.text = Localization.Get("STR_MINGYIHOU6149");
        }
        else
        {
            m_MyRank.text = data.AwardRank.ToString();
        }

        bool isShow = false;

        var enumerator = MoFangJingJiVO.GetEnumrator();
        while (enumerator.MoveNext())
        {
            var vo = enumerator.Current;
            int start = vo.Value.MinRank;
            int end = vo.Value.MaxRank;

            // If several entries contain the rank, each one clears and refills the grid, so the
            // last match in enumeration order is shown.
            if (data.AwardRank >= start && data.AwardRank <= end)
            {
                ClearAllChild(m_Grid_MyAward.transform);
                List<GoodsData> myGoodsDataList = UIHelper.ParseRewardGoodsList(vo.Value.GoodsID, 0, int.MaxValue);
                for (int i = 0; i < myGoodsDataList.Count; i++)
                {
                    GoodsIcon icon = GetGoodsIcon(null);
                    icon.goodsData = myGoodsDataList[i];
                    icon.OnMouseButtonUp = (GameObject go_) =>
                    {
                        TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true, null, true, true);
                    };
                    icon.SetIconParent(m_Grid_MyAward.transform);
                    m_Grid_MyAward.Reposition();
                }
                m_NoAward.SetActive(false);
                isShow = true;
            }
            GameObject go = null;
            go = NGUITools.AddChild(m_Grid_AwardList.gameObject, m_AwardItem);
            go.SetActive(true);
            //添加动画
            go.transform.localScale = new Vector3(0, 1, 1);
            // Equal bounds show a single place. MaxRank below MinRank shows an open "MinRank and
            // after" label, such as MinRank 501 with MaxRank 0. Otherwise the label shows the
            // span.
            if (vo.Value.MaxRank == vo.Value.MinRank)
            {
                GetLabel(Item_Lbl_Rank,go).text = Localization.Get("STR_DI628") + vo.Value.MinRank + Localization.Get("STR_MING6147");
                GetSprite(NumSprite, go).spriteName = "PaiMing1";
            }
            else if (vo.Value.MaxRank < vo.Value.MinRank)
            {
                GetLabel(Item_Lbl_Rank, go).text = vo.Value.MinRank+Localization.Get("STR_MINGYIHOU369");
                GetSprite(NumSprite, go).spriteName = string.Format("PaiMing{0}", vo.Value.ID);
            }
            else
            {
                GetLabel(Item_Lbl_Rank, go).text = Localization.Get("STR_DI628") + vo.Value.MinRank + "-" + vo.Value.MaxRank + Localization.Get("STR_MING6147");
                GetSprite(NumSprite, go).spriteName= string.Format("PaiMing{0}", vo.Value.ID);
            }
            GoodsData goodsItem = new GoodsData();
            {
                // GoodsID is read as comma fields, with id, count and binding first; fewer than
                // three fields throws IndexOutOfRangeException.
                string[] goodsArr = vo.Value.GoodsID.Split(',');
                goodsItem.GoodsID = Global.SafeConvertToInt32(goodsArr[0]);
                goodsItem.GCount = Global.SafeConvertToInt32(goodsArr[1]);
                goodsItem.Binding = Global.SafeConvertToInt32(goodsArr[2]);
                UIGrid grid = GetGrid(Item_Grid, go);
                if (grid != null)
                {
                    ClearAllChild(grid.transform);
                    List<GoodsData> goodsDataList = UIHelper.ParseRewardGoodsList(vo.Value.GoodsID, 0, int.MaxValue);
                    for (int i = 0; i < goodsDataList.Count; i++)
                    {
                        GoodsIcon icon = GetGoodsIcon(null);
                        icon.goodsData = goodsDataList[i];
                        icon.OnMouseButtonUp = (GameObject go_) =>
                        {
                            TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true, null, true, true);
                        };
                        icon.SetIconParent(grid.transform);
                        grid.Reposition();
                    }
                }
            }
        }
        enumerator.Dispose();
        m_Grid_AwardList.Reposition();

        StartCoroutine(ShowRewardEffect(), "JingJiChangAwardLogic.ShowRewardEffect", false);
        // When no range holds the rank, the own grid is emptied, the no-award marker is shown and
        // the countdown is skipped.
        if (!isShow)
        {
            ClearAllChild(m_Grid_MyAward.transform);
            m_NoAward.SetActive(true);
            return;
        }

        //定时领取奖励
        DateTime clientTime = Global.GetCorrectDateTime();
        int clientDay = Global.GetOffsetDay(clientTime);

        // The claim day turns over at 22:00, so before 22:00 the previous day counts. At 21:00 on
        // offset day 100 the day is 99, and lastRewardTime 98 allows a claim.
        if (clientTime.Hour < 22)
        {
            clientDay--;
        }

        isCanGet = data.lastRewardTime < clientDay;

        long countTime = 0L;
        if (isCanGet == false)
        {
            DateTime countTimeDt = Global.GetCorrectDateTime();
            // This is 22:00 of the current day. Before that hour the countdown runs to today's
            // 22:00, otherwise to tomorrow's.
            DateTime countTime22 = new DateTime(countTimeDt.Year, Global.GetCorrectDateTime().Month, Global.GetCorrectDateTime().Day, 22, 0, 0);
            if (clientTime.Hour < 22)
            {
                TimeSpan timeSpan = countTime22 - clientTime;
                countTime = (long)(timeSpan.TotalSeconds);
                isToday22_00 = true;
            }
            else
            {
                TimeSpan timeSpan = countTime22.AddDays(1) - clientTime;
                countTime = (long)(timeSpan.TotalSeconds);
                isToday22_00 = false;
            }
        }


        // A positive countdown sets isUpdata and disables the submit button. With no countdown,
        // the claim-ready text is shown and the button is enabled.
        if (countTime > 0)
        {
            isUpdata = true;
            m_Btn_Submint.isEnabled = false;
        }
        else
        {
            m_Lbl_GetAwardCutDown.text = UIConst.Color_Str_Normal + Global.GetLang();
            m_Btn_Submint.isEnabled = true;
        }
        // Runs after isCanGet, isToday22_00 and isUpdata are set in this method.
        CountTime();
    }
}
