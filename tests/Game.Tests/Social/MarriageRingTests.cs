using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Game.Tests.LevelsAndRefines;
using Game.Tests.Players;
using Game.Tests.World;
using ServerStandIn;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Social
{
    // The marriage ring's tab (HunJieYangChengUILogic), its record and a raise answered by the servers'
    // stand-in (InWorld) for a role given what stubs/GameServer/seed.ring.json gives: married by the seed to Wren, made
    // before it (goods 3001 x22; Config/WeddingRingCulture.xml: 100 gold and one goods 3001 a raise, 10 exp of 20).
    public class MarriageRingTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_Servers;

        public MarriageRingTests(InWorld servers)
        {
            m_Servers = servers;
        }

        // The spouse made first, then the leader married to it as the seed (seed.ring.json unless the class set one) is
        // given (told at map entry, before the ring's record); the ring's tab opened once its record (CMD_SPR_HUNJIE_INFO)
        // is shown.
        public static HunJieYangChengUILogic OpenRing(InWorld servers)
        {
            new OtherPlayer(servers.Servers, "wren", "Wren", r => r.Occupation = 2).Dispose();
            CharacterGrowth.GrowthTouch.Seed(servers, "seed.ring.json");
            HunJieYangChengUILogic ring = MountLevelsAndFashionStarsTests.Open<HunJieYangChengUILogic>(E_UIWindows_Type.E_UIWindows_HunJieUI);
            Assert.True(RunUntil(() => Text(ring, "jieshuLb") != string.Empty));
            return ring;
        }

        private static string Text(HunJieYangChengUILogic ring, string path)
        {
            return Widget(ring, path).GetComponent<UILabel>().text;
        }

        // The record's grade and heart pick the row whose name, power, exp and cost the tab shows.
        [Fact]
        public void TheRingsTabShowsTheRowOfItsGradeAndHeart()
        {
            HunJieYangChengUILogic ring = OpenRing(m_Servers);
            SocialRecord record = m_Servers.Store.Find(Global.Data.RoleID).Social;
            WeddingRingCultureVO row = WeddingRingCultureVO.GetDataByHertAndGrade(record.RingGrade, record.RingHeart);

            Assert.Equal(record.RingGrade + "STR_JIE5086" + record.RingHeart + "STR_XIN428", Text(ring, "jieshuLb"));
            Assert.Equal(row.Name, Text(ring, "ZhanLiLabel"));
            Assert.Equal(row.ZhanLi.ToString(), Text(ring, "ZanDouLi_Label"));
            Assert.Equal(record.RingExp + "/" + row.Exp, Text(ring, "ProgressBar/ProgressBarNum_Label"));
            Assert.Equal("[ffffff]100[-]", Text(ring, "NeedItemPanel/CostGlodNum_Label"));
            ring.Close();
        }

        // A raise (CMD_SPR_HUNJIE_UPGRADE roleID:0) takes the row's goods and gold; its answer shows the exp gained.
        [Fact]
        public void ARaiseIsAnsweredWithTheExpItGained()
        {
            HunJieYangChengUILogic ring = OpenRing(m_Servers);
            int held = GoodsManager.GetTotalGoodsCountByID(3001);
            long gold = Global.Data.roleData.Money1;

            Click(ring, "UP_Button");

            Assert.True(RunUntil(() => GoodsManager.GetTotalGoodsCountByID(3001) == held - 1 && Global.Data.roleData.Money1 == gold - 100));
            SocialRecord record = m_Servers.Store.Find(Global.Data.RoleID).Social;
            Assert.True(RunUntil(() => Text(ring, "ProgressBar/ProgressBarNum_Label") == record.RingExp + "/20"));
            Assert.Equal(record.RingGrade + "STR_JIE5086" + record.RingHeart + "STR_XIN428", Text(ring, "jieshuLb"));
            ring.Close();
        }
    }

    public class MarriageRingMistakeTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_Servers;

        public MarriageRingMistakeTests(InWorld servers)
        {
            m_Servers = servers;
            m_Servers.Seed = new Seed { Level = 90, Money1 = 5000, Married = true };
        }

        // The mistake the raise checks for: fewer goods 3001 than the row's one opens the goods' guide and sends
        // nothing (the ring and the gold stay).
        [Fact]
        public void ARaiseWithTooFewGoodsOpensTheGuideAndSendsNothing()
        {
            HunJieYangChengUILogic ring = MarriageRingTests.OpenRing(m_Servers);
            long gold = Global.Data.roleData.Money1;

            Click(ring, "UP_Button");

            Assert.True(RunUntil(() => GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BaodianGuide).isOpen()));
            Assert.False(RunUntil(() => Global.Data.roleData.Money1 != gold, 2));
            Assert.Equal(0, m_Servers.Store.Find(Global.Data.RoleID).Social.RingExp);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_BaodianGuide, false);
            ring.Close();
        }
    }
}
