using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Events
{
    public partial class EventsTests
    {
        // The welfare window lists its tabs from FuLiTab and opens on the sign-in: today's sign-in brings the day's
        // gift to the bag; the online gift whose time has come and the level gift the role's level reaches are
        // claimed into the bag and marked, and no waiting mark stays up.
        [Fact]
        public void TodaysSignInAndTheOnlineAndLevelGiftsBringTheirGoodsToTheBag()
        {
            FuLiPartLogic welfare = Open<FuLiPartLogic>(E_UIWindows_Type.E_UIWindow_FuLiLogic);
            Assert.Equal(new[] { 271, 272, 273, 275 }, welfare.BtnType.Take(4).ToArray());
            FuLiPartEveryDayLogic signIn = Window<FuLiPartEveryDayLogic>(E_UIWindows_Type.E_UIWindow_FuLiMeiRi);
            Assert.True(RunUntil(() => signIn.isOpen() && signIn.isUILoadFinish && Named(signIn, "BtnSign") != null));
            int held = Held(2001);

            Touch(Named(signIn, "BtnSign"));

            Assert.True(RunUntil(() => Held(2001) == held + 1));
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiMeiRi, false);

            FuLiPartOnlineLogic online = Open<FuLiPartOnlineLogic>(E_UIWindows_Type.E_UIWindow_FuLiZaiXian);
            Assert.True(RunUntil(() => Named(online, "item1") != null));
            Click(online, "BtnGet");
            Assert.True(RunUntil(() => Held(2001) == held + 3 && Named(online, "duigou") != null));
            Assert.False(Super.IsNetWaiting);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiZaiXian, false);

            FuLiPartLevelLogic level = Open<FuLiPartLevelLogic>(E_UIWindows_Type.E_UIWindow_FuLiItemLevel);
            TMButton claim = null;
            Assert.True(RunUntil(() => (claim = level.aTmUIPanel.GetComponentsInChildren<TMButton>().FirstOrDefault(b => b.name == "BtnGet" && b.isEnabled)) != null));
            Touch(claim);
            Assert.True(RunUntil(() => Held(2001) == held + 6 && Named(level, "yiwancheng") != null));
            Assert.Contains(Role.Events.LevelGifts, id => id % 10 == 1);
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, false);
        }

        // A gift code goes to the page ActiveCodeURL names, which gives the role its goods; the same code again is
        // refused as used, giving nothing.
        [Fact]
        public void AGiftCodeIsRedeemedOnceForItsGoods()
        {
            Open<FuLiPartLogic>(E_UIWindows_Type.E_UIWindow_FuLiLogic);
            FuLiPartJiHuoMaLogic code = Open<FuLiPartJiHuoMaLogic>(E_UIWindows_Type.E_UIWindow_FuLiItemJiHuoMa);
            int held = Held(3001);

            Type(code, "OldCDKey/Input", "WELCOME");
            Click(code, "OldCDKey/BtnGet");
            Assert.True(RunUntil(() => Held(3001) == held + 2));
            Assert.Contains("WELCOME", Role.Events.GiftCodes);

            Click(code, "OldCDKey/BtnGet");
            for (int i = 0; i < 60; i++)
            {
                UnityEngine.FrameLoop.RunFrame();
            }
            Assert.Equal(held + 2, Held(3001));
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, false);
        }
    }
}
