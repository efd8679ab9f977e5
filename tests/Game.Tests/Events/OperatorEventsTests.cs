using System.Linq;
using AldaRix.GameEngine;
using AldaRix.UIEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Events
{
    public partial class EventsTests
    {
        // The seven-day event opens on the role's first day with its goals: the level goal the role's level reaches
        // is claimed into the bag and shows claimed, the one it does not reach offers no claim.
        [Fact]
        public void AReachedSevenDayGoalIsClaimedAndTheOtherIsNot()
        {
            XinFuKuangHuanLogic sevenDays = Open<XinFuKuangHuanLogic>(E_UIWindows_Type.E_UIWindow_SevenDayActivity);
            Assert.True(RunUntil(() => Named(sevenDays, "LeiJiItemBtn") != null));
            int held = Held(2001);

            Touch(Named(sevenDays, "LeiJiItemBtn"));

            Assert.True(RunUntil(() => Held(2001) == held + 2));
            Assert.Equal(new[] { "1:1" }, Role.Events.SevenDayClaims.ToArray());
            Assert.True(RunUntil(() => sevenDays.aTmUIPanel.GetComponentsInChildren<TMButton>().Count(b => b.name == "LeiJiItemBtn") == 1));
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_SevenDayActivity, false);
        }

        // The merged-server events list their login gift as a tab; today's gift is claimed into the bag and shows
        // claimed.
        [Fact]
        public void TheMergedServerLoginGiftIsClaimedOnceToday()
        {
            HeFuHuoDongMainUILogic merged = Open<HeFuHuoDongMainUILogic>(E_UIWindows_Type.E_UIWindows_HeFuHuoDong_Main);
            Assert.Equal(new[] { (int)E_UIWindows_Type.E_UIWindows_HeFuHuoDong_DengLuLiBao, 1169, 1170, 1173, 1172, 1175, 1176, 1177, 13 }, merged.BtnType.ToArray());
            HeFuHuoDongDengLuLiBaoUILogic gift = Window<HeFuHuoDongDengLuLiBaoUILogic>(E_UIWindows_Type.E_UIWindows_HeFuHuoDong_DengLuLiBao);
            TMButton claim = null;
            Assert.True(RunUntil(() => gift.isOpen() && gift.isUILoadFinish && (claim = gift.aTmUIPanel.GetComponentsInChildren<TMButton>().FirstOrDefault(b => b.name == "GetRewardBtn" && b.isEnabled)) != null));
            int held = Held(2001);

            Touch(claim);

            Assert.True(RunUntil(() => Held(2001) == held + 2 && Named(gift, "HaveGetAwardObj") != null));
            Assert.Single(Role.Events.MergeLoginClaims);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_HeFuHuoDong_Main, false);
        }
    }
}
