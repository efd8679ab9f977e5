using AldaRix.GameEngine;
using AldaRix.UIEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Copies
{
    public partial class CopiesTests
    {
        // The login notice, with no notice to show, gives way to the first-time guide, which a tap closes only once
        // its text has faded in.
        [Fact]
        public void TheLoginNoticeGivesWayToTheFirstTimeGuideWhichATapClosesOnceFadedIn()
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_FirstGuideUI, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_PLGongGao, true);
            FirstGuideUILogic guide = Window<FirstGuideUILogic>(E_UIWindows_Type.E_UIWindows_FirstGuideUI);
            Assert.True(RunUntil(() => guide.isOpen() && guide.isUILoadFinish));

            Press("Firstguide/FirstGuideBg");
            Assert.True(guide.isOpen());

            Assert.True(RunUntil(() => !Shown("Firstguide/BotAttrib").GetComponent<TweenAlpha>().enabled));
            Press("Firstguide/FirstGuideBg");
            Assert.False(guide.isOpen());
        }
    }
}
