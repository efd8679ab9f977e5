/*
 * Opens the wings window, switches to a tab by pressing the button named after that tab's window
 * type, and acts inside the tab. One test presses infusion once and the other raises feather 1.
 * OpenedByTab hands back the tab's window once it has loaded, so each test can close it. Values
 * read before the press are compared with the role's data and goods after the servers answer.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Game.Tests.World;
using UnityEngine;
using Xunit;
using static Game.Tests.CharacterGrowth.GrowthTouch;
using static Game.Tests.Login.Touch;

namespace Game.Tests.CharacterGrowth
{
    // The seeded role's wing (row 1 of Config/Wing/Wing_<occupation>.xml): its infusion (Config/ZhuLing.xml, a stage of 3
    // for one goods 3001 each) and its feather 1 (Config/Lingyulevel.xml: level 2 for goods 3001 and 10301), reached
    // through the wings window's tabs.
    public class WingTests : IClassFixture<InWorld>
    {
        public WingTests(InWorld world)
        {
            Seed(world);
        }

        private static SelroRel OpenedByTab(E_UIWindows_Type type)
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ChiBangUI, true);
            // The tab button is found by the text of the window type's enum value, and the press
            // waits until that button is shown.
            Assert.True(ShownSoon("NormalState/" + type));
            Press("NormalState/" + type);
            SelroRel window = Window<SelroRel>(type);
            Assert.True(RunUntil(() => window.isOpen() && window.isUILoadFinish));
            return window;
        }

        [Fact]
        public void AnInfusionFromTheWingsInfusionTabGrowsTheWingsInfusionForItsGoods()
        {
            SelroRel window = OpenedByTab(E_UIWindows_Type.E_UIWindow_ZhuLing);
            int value = Global.Data.roleData.WingZhuLingValue;
            int held = GoodsManager.GetTotalGoodsCountByID(3001);

            Press("ZhuLingButton");

            // One infusion adds 1 to WingZhuLingValue and costs one goods 3001.
            Assert.True(RunUntil(() => Global.Data.roleData.WingZhuLingValue == value + 1));
            Assert.Equal(held - 1, GoodsManager.GetTotalGoodsCountByID(3001));
            window.Close();
        }

        [Fact]
        public void AFeatherRaisedFromTheFeathersTabShowsItsNextLevelsAttribute()
        {
            SelroRel window = OpenedByTab(E_UIWindows_Type.E_UIWindow_LingYu);
            // The feather's first ring must be shown before the upgrade button is pressed.
            Assert.True(ShownSoon("Rings/Lingyu1/1"));
            int held = GoodsManager.GetTotalGoodsCountByID(10301);

            Press("ManuallyUpgrade_Btn");

            // Raising the feather to level 2 takes one goods 10301; after that the first attribute
            // label reads 20.
            Assert.True(RunUntil(() => GoodsManager.GetTotalGoodsCountByID(10301) == held - 1));
            Assert.True(RunUntil(() => Text("AttributeGrid/1/AttributeLabel") == "20"));
            window.Close();
        }
    }
}
