using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Copies
{
    public partial class CopiesTests
    {
        // The personal boss's counts of the day (copy 101, its TimesID 101) in the servers' record: entered, and its best
        // stars (a pass).
        private void SetBossCopy(int entered, int stars)
        {
            m_World.Store.Change(Role, r =>
            {
                r.Copies.Counts.RemoveAll(c => c.TimesID == 101);
                r.Copies.Counts.Add(new ServerStandIn.CopyRecord.Count { TimesID = 101, DayID = ServerStandIn.Copies.Today(), EnterNum = entered, StarCount = stars });
            });
        }

        // A sweep asked of the personal boss's copy 101 (CMD_SPR_SAODANGFUBEN roleID:mapCode:fuBenID:huiShou:times):
        // its answer's result.
        private static string SweepAnswer()
        {
            return AnswerTo(TCPGameServerCmds.CMD_SPR_SAODANGFUBEN, () => GameInstance.Game.SpriteSaoDangFuBen(45101, 101, 0, 1))[1];
        }

        // The personal boss passed once is swept from its window: an entry used, the pass's award (goods 3001) given
        // again, the sweep ticket it lacks paid in gold, and the window's entries left redrawn from the answer.
        [Fact]
        public void APassedPersonalBossIsSweptForAnEntryWithItsAward()
        {
            SetBossCopy(0, 1);
            m_World.Store.Change(Role, r => r.Gold = 100);
            GameInstance.Game.SpriteQueryFubenInfo();
            GeRenBossUILogic boss = Open<GeRenBossUILogic>(E_UIWindows_Type.E_UIWindows_GeRenBoss);
            Assert.True(RunUntil(() => Shown("TiaoZhanValueLabel") != null && Text("TiaoZhanValueLabel") == "2" && Shown("SaoDangBtn").GetComponent<TMButton>().isEnabled));
            int held = Held(3001);

            Press("SaoDangBtn");

            Assert.True(RunUntil(() => Text("TiaoZhanValueLabel") == "1" && Held(3001) == held + 1));
            Assert.Equal(1, Global.GetFuBenData(101).EnterNum);
            Assert.Equal(90, Role.Gold);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_GeRenBoss, false);
        }

        // A sweep is refused, changing nothing, for a copy never passed (-1), with no entry left (-2), or when neither
        // the ticket nor its price is held (-3); a ticket held is taken before any gold.
        [Fact]
        public void ASweepIsRefusedWithoutAPassAnEntryOrItsPriceAndTakesATicketFirst()
        {
            m_World.Store.Change(Role, r =>
            {
                r.Gold = 100;
                r.UserMoney = 100;
            });
            SetBossCopy(0, 0);
            Assert.Equal("-1", SweepAnswer());
            SetBossCopy(2, 1);
            Assert.Equal("-2", SweepAnswer());
            SetBossCopy(0, 1);
            m_World.Store.Change(Role, r =>
            {
                r.Gold = 5;
                r.UserMoney = 0;
            });
            Assert.Equal("-3", SweepAnswer());
            Assert.Equal(0, Role.Copies.Counts.Find(c => c.TimesID == 101).EnterNum);

            m_World.Store.Change(Role, r => ServerStandIn.Leader.AddToBag(m_World.Store, r, 45002, 1, 1));
            Assert.Equal("0", SweepAnswer());
            Assert.Equal(5, Role.Gold);
            Assert.Equal(0, ServerStandIn.Growth.Held(Role, 45002));
            m_World.Store.Change(Role, r =>
            {
                r.Gold = 100;
                r.UserMoney = 100;
            });
        }

        // The story copy passed before and not entered today is swept from its page: the role holds no sweep ticket
        // (FubenSweppGoods, goods 45002), so the window asks to pay its price (FubenSwepp, 10 gold), and the sweep takes
        // it, counts the entry and gives the pass's award (goods 2001); the open page shows the entry used.
        [Fact]
        public void TheStoryCopysSweepIsPaidForItsMissingTicketAndGivesTheAward()
        {
            int today = ServerStandIn.Copies.Today();
            m_World.Store.Change(Role, r =>
            {
                r.Copies.Counts.RemoveAll(c => c.TimesID == 0);
                r.Copies.Counts.Add(new ServerStandIn.CopyRecord.Count { TimesID = 0, DayID = today, EnterNum = 0, StarCount = 1 });
            });
            GameInstance.Game.SpriteQueryFubenInfo();
            Assert.True(RunUntil(() => Global.GetFuBenData(1) != null && Global.GetFuBenData(1).EnterNum == 0));
            int gold = Role.Gold;
            int drugs = Held(2001);
            Open<FuBenBaseUILogic>(E_UIWindows_Type.E_UIWindows_BaseFuBenUIlogic);
            Assert.True(RunUntil(() => Shown("1_DragWidget") != null));
            RunUntil(() => false, 1);
            Press("1_DragWidget");
            Assert.True(RunUntil(() => Shown("SweepOnceBtn") != null));

            Press("SweepOnceBtn");
            Assert.True(RunUntil(() => Shown("Msgbox/BtnOk") != null));
            Press("Msgbox/BtnOk");

            Assert.True(RunUntil(() => Held(2001) == drugs + 1 && Global.GetFuBenData(1).EnterNum == 1));
            Assert.Equal("[f94f4f]1/1[-]", Text("joinValue"));
            Assert.Equal(gold - 10, Role.Gold);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaseFuBenUIlogic, false);
        }
    }
}
