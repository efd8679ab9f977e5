/*
 * Opens the ranking window once the login window exists. It hands the window an award answer with
 * a single tier and no rank entries. It then checks that the award grid holds exactly one row,
 * labelled with the tier's rank.
 */
using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Game.Tests.Start;
using Server.Data;
using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    // The gods' treasure ranking lists each award tier in its own award row, cloned from the award row template,
    // beside the rank rows.
    public class ThearchyRankTests
    {
        [Fact]
        public void TheRankingShowsEachAwardTierInAnAwardRow()
        {
            Assert.True(GameStart.RunUntil(() => GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoginUI) != null));
            // A small role is set only when no role data is present; one left by another test is
            // kept.
            if (Global.Data.roleData == null)
            {
                GameInstance.Game.CurrentSession.roleData = new RoleData { RoleID = 1, Level = 1, GoodsDataList = new List<GoodsData>() };
            }
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Thearchy, true);
            FrameLoop.RunFrame();
            ThearchyUILogic window = (ThearchyUILogic)GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_Thearchy);
            Assert.True(window.isUILoadFinish);

            // Goods1 and Goods2 are empty, so the tier carries no goods. Only the row count and
            // the rank label are checked.
            window.SetRankAward(new MsgGodTreasureRankAwarddRsp
            {
                m_awardList = new List<TreasureRankAwardItem> { new TreasureRankAwardItem { Rank = 1, Goods1 = string.Empty, Goods2 = string.Empty } },
                m_rankList = new List<PaiHangItemData>(),
            });

            Transform awards = window.aTmUIPanel.transform.Find("ThearchyRank/RankAwardScroll/RankAwardGrid");
            Assert.Equal(1, awards.childCount);
            Assert.Equal("1", awards.GetChild(0).Find("RankAwardItemName").GetComponent<UILabel>().text);
            // Closing and running a frame leave the window shut for later tests.
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Thearchy, false);
            FrameLoop.RunFrame();
        }
    }
}
