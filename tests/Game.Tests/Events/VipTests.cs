using AldaRix.GameEngine;
using AldaRix.UIEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Events
{
    public partial class EventsTests
    {
        // The VIP page shows the role's VIP level (2, of the experience the servers give it) and its gift, which a
        // claim brings to the bag and marks claimed; a level not reached refuses the claim with a hint and asks
        // nothing.
        [Fact]
        public void TheGiftOfTheRolesVipLevelIsClaimedIntoTheBagAndAHigherLevelsIsRefused()
        {
            ChongZhiUILogic recharge = Open<ChongZhiUILogic>(E_UIWindows_Type.E_UIWindows_ChongZhi);
            Click(recharge, "Btnvip");
            Assert.True(RunUntil(() => Widget(recharge, "VIP/levelPanel/jindutiao/jindu").GetComponent<UILabel>().text == "60/100"));
            Assert.Equal("2", Widget(recharge, "VIP/levelPanel/vipLeftNum").GetComponent<UILabel>().text);
            int held = Held(2001);

            Click(recharge, "VIP/BtnLingQu");

            Assert.True(RunUntil(() => Held(2001) == held + 5 && Shown(recharge, "VIP/YiLingQu")));
            Assert.False(Shown(recharge, "VIP/BtnLingQu"));
            Assert.Equal(1 << 2, Role.Events.VipAwardFlag);

            Click(recharge, "VIP/BtnToRight");
            Click(recharge, "VIP/BtnLingQu");
            Assert.True(Shown(recharge, "MsgBox"));
            for (int i = 0; i < 10; i++)
            {
                UnityEngine.FrameLoop.RunFrame();
            }
            Assert.Equal(1 << 2, Role.Events.VipAwardFlag);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChongZhi, false);
        }
    }
}
