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
        // The travel achievements: level 5, which the role of level 10 has reached, is claimed for its goods and the
        // list goes on to level 20, not yet reached; neither it nor the claimed one gives anything again.
        [Fact]
        public void AnAchievementReachedIsClaimedOnceAndTheListGoesOnToTheNext()
        {
            Open<NewChengJiuUILogic>(E_UIWindows_Type.E_UIWindow_ChengJiuUiYouLi);
            Assert.True(RunUntil(() => Shown("RightGrid/00_101") != null));
            Assert.Equal("10/5", Text("00_101/StepValue"));
            int held = Held(2001);

            Press("RightGrid/00_101/101_101");

            Assert.True(RunUntil(() => Shown("RightGrid/102") != null && Held(2001) == held + 2));
            Assert.Equal("10/20", Text("RightGrid/102/StepValue"));
            Assert.Null(Shown("RightGrid/00_101"));

            GameInstance.Game.SpriteFetchChengJiuAward(101);
            GameInstance.Game.SpriteFetchChengJiuAward(102);
            Assert.False(RunUntil(() => Held(2001) != held + 2, 2));
            Assert.Equal(new[] { 101 }, Role.Copies.ChengJiuClaimed);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_ChengJiuUiYouLi, false);
        }
    }
}
