/*
 * Opens the role, title and rank windows, presses their buttons, and checks the role data the
 * server sends back, along with what each window shows afterwards. One test sends a point request
 * directly, with no window, to check that an overlarge request is refused whole. Each test reseeds
 * the shared world, so every test starts from the same points, title and rank.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Game.Tests.World;
using Xunit;
using static Game.Tests.CharacterGrowth.GrowthTouch;
using static Game.Tests.Login.Touch;

namespace Game.Tests.CharacterGrowth
{
    // The character's growth in the role window and its tabs, the role seeded with 10 attribute points, title 10101,
    // goods 3001 and rank 0 (Config/NewZhuanZhi.xml ranks it to 1 for one goods 3001).
    public class CharacterTests : IClassFixture<InWorld>
    {
        public CharacterTests(InWorld world)
        {
            Seed(world);
        }

        /// <summary>
        /// Like the other test classes' Open, but returns the window as its logic type through
        /// Window&lt;T&gt;.
        /// </summary>
        private static T Open<T>(E_UIWindows_Type type) where T : SelroRel
        {
            TMUITool.UI(type, true);
            T window = Window<T>(type);
            Assert.True(RunUntil(() => window.isOpen() && window.isUILoadFinish));
            return window;
        }

        [Fact]
        public void TheRecommendedPointsConfirmedGoIntoTheAttributesTheServerTellsAgain()
        {
            Open<RoleUILogic>(E_UIWindows_Type.E_UIWindows_RoleUI);
            // Pressing this button shows the add-point panel whose last-point label is checked
            // below.
            Press("JiaDianBtn");
            // Free points are read after the panel opens, so the check can expect them to fall to
            // 0.
            int free = RoleUILogic.CalcPoint();
            double strength = Global.Data.CurrentPropData.Strength;

            Press("tuijianAdd");
            // Pressed twice. By the checks that follow, the pair must spend every free point.
            Press("tuijianAdd");

            Assert.True(free > 0);
            Assert.True(RunUntil(() => RoleUILogic.CalcPoint() == 0));
            // The strength read before the presses must have risen once the server answers.
            Assert.True(Global.Data.CurrentPropData.Strength > strength);
            Assert.Equal("0", Text("AddPointPanel/lastPointValue"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_RoleUI, false);
        }

        [Fact]
        public void MorePointsThanTheRoleHasFreeAreRefusedWhole()
        {
            int free = RoleUILogic.CalcPoint();
            double strength = Global.Data.CurrentPropData.Strength;
            // Clearing the client's attribute data lets the wait below see the server's fresh
            // answer arrive.
            Global.Data.CurrentPropData = null;

            // Asks for one point more than is free. With the seeded 10 free points, this asks for
            // 11, all into the first attribute.
            GameInstance.Game.SpriteRecommendPoint(free + 1, 0, 0, 0);

            Assert.True(RunUntil(() => Global.Data.CurrentPropData != null));
            // Refused whole: strength is unchanged, and every free point is still free.
            Assert.Equal(strength, Global.Data.CurrentPropData.Strength);
            Assert.Equal(free, RoleUILogic.CalcPoint());
        }

        [Fact]
        public void ATitleWornBecomesTheRolesAndShowsItsTakeOffButtonTakingItOffFreesThePlace()
        {
            Open<ChengHaoLogic>(E_UIWindows_Type.E_UIWindows_ChengHao);
            Assert.True(ShownSoon("ChengHaoGrid/0/item/LoadBtn"));

            Press("ChengHaoGrid/0/item/LoadBtn");

            // Putting the title on makes it the role's first title.
            Assert.True(RunUntil(() => Global.Data.roleData.TitleID1 == 10101));
            Assert.True(ShownSoon("ChengHaoGrid/0/item/EquipBtn"));

            // The button that appears after putting the title on takes it off again, so TitleID1
            // goes back to 0 and LoadBtn returns.
            Press("ChengHaoGrid/0/item/EquipBtn");

            Assert.True(RunUntil(() => Global.Data.roleData.TitleID1 == 0));
            Assert.True(ShownSoon("ChengHaoGrid/0/item/LoadBtn"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChengHao, false);
        }

        [Fact]
        public void TheClassChangeRaisesTheRankForItsGoodsAndTheWindowShowsTheHighestRank()
        {
            Open<TouXianUILogic>(E_UIWindows_Type.E_UIWindows_TouXian);
            int held = GoodsManager.GetTotalGoodsCountByID(3001);

            Press("ZhuanZhiBtn");

            Assert.True(RunUntil(() => Global.Data.roleData.ZhuanZhiLv == 1));
            Assert.True(RunUntil(() => GoodsManager.GetTotalGoodsCountByID(3001) == held - 1));
            // Rank 1 is the highest the config gives, so the window shows its highest-rank label
            // and drops the class-change button.
            Assert.True(ShownSoon("LvLbMax"));
            Assert.False(ClickScript.Find("ZhuanZhiBtn") != null);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_TouXian, false);
        }
    }
}
