using AldaRix.GameEngine;
using AldaRix.UIEngine;
using Xunit;
using static Game.Tests.CharacterGrowth.GrowthTouch;
using static Game.Tests.Login.Touch;

namespace Game.Tests.World
{
    // The client's clock, on a role given what stubs/GameServer/seed.clock.json gives: title 10101 for three
    // days from its first entry.
    public class ClockTests : IClassFixture<InWorld>
    {
        public ClockTests(InWorld world)
        {
            Seed(world, "seed.clock.json");
        }

        // The titles' tab counts the title's time left from the end time the stand-in gives: three days, less the
        // moments since the role got it.
        [Fact]
        public void ATimedTitlesTimeLeftIsCountedFromTheStandInsEndTime()
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChengHao, true);
            Assert.True(RunUntil(() => ClickScript.Find("ChengHaoGrid/0/item/TimeLimitValue") != null && Text("ChengHaoGrid/0/item/TimeLimitValue") != string.Empty));

            Assert.Matches(@"^(71:5\d:\d\d|72:00:00)$", Text("ChengHaoGrid/0/item/TimeLimitValue"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChengHao, false);
        }
    }
}
