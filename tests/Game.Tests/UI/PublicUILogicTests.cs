using AldaRix.GameEngine;
using AldaRix.UIEngine;
using Game.Tests.World;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.UI
{
    // The old shared top bar (PublicUILogic), opened through GameUIFrameLogic.OpenPublicUI, in the world (InWorld).
    public class PublicUILogicTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_World;

        public PublicUILogicTests(InWorld world)
        {
            m_World = world;
        }

        // Opened with animation (its view has no tween-reset component, so the bar closes at once): its close button
        // runs the finish callback the owner gave before the bar closes.
        [Fact]
        public void TheOldTopBarsCloseButtonRunsTheOwnersFinishCallbackWhenOpenedWithAnimation()
        {
            m_World.EnterWorld();
            bool finished = false;
            GameUIFrameLogic.GetInstance().OpenPublicUI(E_UIWindows_Type.E_UIWindows_RoleUI, true, () => finished = true, true, string.Empty);
            PublicUILogic bar = GameUIFrameLogic.GetInstance().m_iPublicUILogic;
            Assert.True(RunUntil(() => bar.isOpen() && bar.isUILoadFinish));

            Click(bar, "TopUI/Close_Button");
            Assert.False(bar.isOpen());
            Assert.True(finished);
        }
    }
}
