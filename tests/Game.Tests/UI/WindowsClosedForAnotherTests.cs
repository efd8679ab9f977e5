using AldaRix.GameEngine;
using AldaRix.UIEngine;
using Game.Tests.World;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.UI
{
    // Windows the game closes for another, in the world (InWorld).
    public class WindowsClosedForAnotherTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_World;

        public WindowsClosedForAnotherTests(InWorld world)
        {
            m_World = world;
        }

        // The offline earnings window, as the meditation's award bar opens it, closes every full-screen window open
        // under it: the role window opened over the bag from the main screen, and the bag too, which left open would
        // go on drawing the role's bag grids once the world is left.
        [Fact]
        public void TheOfflineEarningsWindowClosesEachFullScreenWindowOpenUnderIt()
        {
            m_World.EnterWorld();
            Click(GameUIFrameLogic.GetInstance().m_MainUILogic, "RightBottomAnchor/BtnBeiBao");
            SelroRel bag = Window<SelroRel>(E_UIWindows_Type.E_UIWindows_NewBackPack);
            Assert.True(RunUntil(() => bag.isOpen() && bag.isUILoadFinish));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_RoleUI, true);
            SelroRel role = Window<SelroRel>(E_UIWindows_Type.E_UIWindows_RoleUI);
            Assert.True(RunUntil(() => role.isOpen() && role.isUILoadFinish));

            TMUITool.UI(E_UIWindows_Type.E_UIWindows_LiXianShouYi, true, false);
            SelroRel offline = Window<SelroRel>(E_UIWindows_Type.E_UIWindows_LiXianShouYi);
            Assert.True(RunUntil(() => offline.isOpen() && offline.isUILoadFinish));

            Assert.False(role.isOpen());
            Assert.False(bag.isOpen());
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_LiXianShouYi, false);
        }
    }
}
