/*
 * Drives the seeded role's mount window through two trainings and one rank-up. The first training
 * leaves mount 10009 half-filled, the second moves it to 10010, and the rank-up then moves it to
 * 10011. Every check polls Global.Data or the shown UI through RunUntil, because each press only
 * sends a request and the role's data changes once the servers answer. Goods 3001 are counted
 * before the presses and compared after them.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Game.Tests.World;
using Xunit;
using static Game.Tests.CharacterGrowth.GrowthTouch;
using static Game.Tests.Login.Touch;

namespace Game.Tests.CharacterGrowth
{
    // The seeded role's mount, at rank 1 star 9 (Config/MountsLevelUp.xml row 10009: 5 exp a training of the star's 10,
    // one goods 3001 each; rank 2 for one goods 3001, Config/MountsRankUp.xml).
    public class MountTests : IClassFixture<InWorld>
    {
        public MountTests(InWorld world)
        {
            // xUnit makes a new instance for each fact but shares the InWorld fixture across the
            // class, so Seed runs before every fact on the same world.
            Seed(world);
        }

        [Fact]
        public void TrainingFillsTheStarThenTheRanksLastStarLeadsToTheNextRank()
        {
            Assert.Equal(10009, Global.Data.roleData.mountsDataV2.MountID);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_NewMountMain, true);
            SelroRel window = Window<SelroRel>(E_UIWindows_Type.E_UIWindows_NewMountMain);
            Assert.True(RunUntil(() => window.isOpen() && window.isUILoadFinish));
            int held = GoodsManager.GetTotalGoodsCountByID(3001);
            Press("TitleTab/TrainBtn");

            Press("UP_Button");
            // One training adds 5 exp to a star that needs 10, so the first press leaves the ID at
            // 10009 with StarExp 5.
            Assert.True(RunUntil(() => Global.Data.roleData.mountsDataV2.StarExp == 5));
            Assert.Equal(10009, Global.Data.roleData.mountsDataV2.MountID);
            Press("UP_Button");
            // The second training fills star 9, which moves the ID on to 10010 and brings up the
            // rank-up button.
            Assert.True(RunUntil(() => Global.Data.roleData.mountsDataV2.MountID == 10010));
            Assert.True(ShownSoon("Star10/StateSpriteIcon"));
            Assert.True(ShownSoon("UPGrade_Button"));

            Press("UPGrade_Button");

            Assert.True(RunUntil(() => Global.Data.roleData.mountsDataV2.MountID == 10011));
            // Three goods 3001 in all: one for each of the two trainings and one for the rank-up.
            Assert.Equal(held - 3, GoodsManager.GetTotalGoodsCountByID(3001));
            Assert.True(RunUntil(() => Window<SelroRel>(E_UIWindows_Type.E_UIWindows_GrapeUpSuccess).isOpen()));
            Assert.Equal("10002", Text("Info/Name"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_GrapeUpSuccess, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_NewMountMain, false);
        }
    }
}
