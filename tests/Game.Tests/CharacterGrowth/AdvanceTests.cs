/*
 * Drives the synthesis, accessory and gem windows through button presses and checks the role's
 * goods, money and labels afterwards. The class fixture keeps one world for all tests in a class.
 * Each test's constructor reseeds the role, so every test starts from the seed's goods. Open, Held
 * and Advance are shared with AdvanceAgainTests. In Advance, a refused press with too few pieces
 * must come before the successful press with enough pieces. Every test closes its window at the
 * end, so the next test opens it anew.
 */
using static Game.Tests.CharacterGrowth.GrowthTouch;
using static Game.Tests.Login.Touch;
using System.Linq;
using Game.Tests.World;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests.CharacterGrowth
{
    // On the role stubs/GameServer/seed.advance.json gives (350 bound gold): the synthesis window's archangel
    // weapon and equipment advances (three weapons 52001 into 52002, Config/AnglesWeapon.xml; three armours 52011 into
    // 52012 with two goods 3001, Config/EquipAdvance.xml; 100 bound gold each), the accessories' collection and sets
    // (ShiPin/ShiPinTuJian.xml, ShiPinZuHe.xml) and the gems' bonus (GemStonePoint.xml, GemStoneAttribute.xml).
    public class AdvanceTests : IClassFixture<InWorld>
    {
        /// <summary>
        /// xUnit builds a new instance per test, so this seed runs before every test, while the
        /// world itself is shared.
        /// </summary>
        public AdvanceTests(InWorld world)
        {
            Seed(world, "seed.advance.json");
        }

        /// <summary>
        /// Opens the window and waits until it reports both open and loaded, failing the test if
        /// the wait runs out. It returns the window so tests can look up its widgets.
        /// </summary>
        internal static SelroRel Open(E_UIWindows_Type type)
        {
            TMUITool.UI(type, true);
            SelroRel window = GameUIFrameLogic.GetInstance().GetUIInstanceByType(type);
            Assert.True(RunUntil(() => window.isOpen() && window.isUILoadFinish));
            return window;
        }

        internal static int Held(int goodsID)
        {
            // Sums the count of every stack with this goods id in the client's list, so stacks of
            // 2 and 1 give 3, and an absent id gives 0.
            return Global.Data.roleData.GoodsDataList.Where(g => g.GoodsID == goodsID).Sum(g => g.GCount);
        }

        /// <summary>
        /// Runs five frames so the window can react to one press before the next.
        /// </summary>
        private static void Frames()
        {
            for (int i = 0; i < 5; i++)
            {
                FrameLoop.RunFrame();
            }
        }

        // Places a piece of the list (its first row's button) twice, presses the advance (refused with its hint, nothing
        // sent), places the third and presses it again through the two confirmations.
        internal static void Advance(string row, string submit, string hint)
        {
            Press(row);
            Frames();
            Press(row);
            Frames();
            // Only two pieces are placed here, so this press must be refused.
            Press(submit);
            Assert.True(RunUntil(() => Hinted(hint)));
            // Refused locally: no request may be pending after the hint.
            Assert.False(AldaRix.GameFramework.Logic.Super.IsNetWaiting);
            Press(row);
            Frames();
            Press(submit);
            Assert.True(ShownSoon("Msgbox/BtnOk"));
            Press("Msgbox/BtnOk");
            // The condition never holds, so this only runs the loop until its limit of 1 ends,
            // giving the first confirmation's answer time before the second box is awaited.
            RunUntil(() => false, 1);
            Assert.True(ShownSoon("Msgbox/BtnOk"));
            Press("Msgbox/BtnOk");
        }

        [Fact]
        public void TheArchangelWeaponAdvancesThreeWeaponsForItsCostAndRefusesTwo()
        {
            Open(E_UIWindows_Type.E_UIWindows_DaTianShi);
            // Money is read before the advance so the check can expect a drop of exactly 100.
            long money = Global.Data.roleData.Money1;
            // The seed must give exactly three weapons, the number one advance uses up.
            Assert.Equal(3, Held(52001));

            Advance("ArchangelUIRightGrid/DaTianShiItem/m_fangruBtn", "ArchangelUICompositeBtn", "STR_JINJIESUOXUZHUANGBEI5675");

            // All three weapons become one weapon 52002, and none of 52001 is left.
            Assert.True(RunUntil(() => Held(52002) == 1));
            Assert.Equal(0, Held(52001));
            Assert.True(RunUntil(() => Global.Data.roleData.Money1 == money - 100));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_DaTianShi, false);
        }

        [Fact]
        public void TheEquipmentAdvancesThreePiecesForItsCostAndGoodsAndRefusesTwo()
        {
            Open(E_UIWindows_Type.E_UIWindows_HeCheng_Equip);
            long money = Global.Data.roleData.Money1;
            // The goods 3001 count is read from the client first, so the check can expect exactly
            // two fewer.
            int held = Held(3001);

            Advance("GridList/HeChengEquip0/HeChengEquipItem0", "Btn_Submit", "STR_CAOWEISHANGWEIZHUANGMAN6309");

            Assert.True(RunUntil(() => Held(52012) == 1));
            Assert.Equal(0, Held(52011));
            Assert.Equal(held - 2, Held(3001));
            Assert.True(RunUntil(() => Global.Data.roleData.Money1 == money - 100));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_HeCheng_Equip, false);
        }

        [Fact]
        public void TheAccessoriesCollectionShowsASectionAQuality()
        {
            SelroRel window = Open(E_UIWindows_Type.E_UIWindows_ShiPin_TuJian);

            UITable grid = Widget(window, "Panel/Grid").GetComponent<UITable>();
            // Each quality section's label reads as the colour key followed by the quality key,
            // green first and then blue, in grid order.
            Assert.Equal(new[] { "STR_Common_ColorGreenSTR_PINZHI328", "STR_Common_ColorBlueSTR_PINZHI328" }, grid.GetComponentsInChildren<UILabel>().Where(l => l.name == "PropertyStatic").Select(l => l.text));
            // One icon per section, in the same order as the labels.
            Assert.Equal(new[] { 20201, 52021 }, grid.GetComponentsInChildren<GoodsIcon>().Select(i => i.goodsData.GoodsID));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShiPin_TuJian, false);
        }

        [Fact]
        public void TheAccessoriesSetsShowTheirOrnamentsAndBonus()
        {
            SelroRel window = Open(E_UIWindows_Type.E_UIWindows_ShiPin_ZuHe);

            ShiPinZuHeItem set = null;
            // The lambda assigns set while it waits, so the wait ends only when a set item exists
            // and its bonus text has been filled in, and set then holds that item.
            Assert.True(RunUntil(() => (set = window.aTmUIPanel.GetComponentsInChildren<ShiPinZuHeItem>().FirstOrDefault()) != null && set.property.text.Length > 0));
            Assert.Equal("1", set.zuheName.text);
            Assert.Equal("[8e8e8f]13+10   [-]", set.property.text);
            // The icons are sorted by id, so the check does not depend on their order in the grid.
            Assert.Equal(new[] { 20201, 52021 }, set.grid.GetComponentsInChildren<GoodsIcon>().Select(i => i.goodsData.GoodsID).OrderBy(id => id));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_ShiPin_ZuHe, false);
        }

        // Gem 10201 (10 points) set in the worn armour's first groove reaches the tier of 10 points; the next is 20.
        [Fact]
        public void TheGemsBonusShowsTheTierTheSetGemsReachAndTheNext()
        {
            // The reseed leaves no gem set, so the single gem set below is the only one counted.
            Assert.Empty(Global.Data.roleData.UsingGemGoodsList);
            Open(E_UIWindows_Type.E_UIWindows_EquipBaoShi);
            Press("Groove1/Icon1");
            Assert.True(ShownSoon("SelectGemUI"));
            // Picks gem 10201 by its id from the selection grid, whatever its place in the grid.
            Press(Shown("SelectGemUI/SelectScrollView/Grid").GetComponentsInChildren<GoodsIcon>().First(i => i.goodsData.GoodsID == 10201).gameObject);
            Press("Right/QiangHuaBtn");
            // The gem must be set by the server before the bonus button can show it.
            Assert.True(RunUntil(() => Global.Data.roleData.UsingGemGoodsList.Count == 1));

            Press("JiaChengBtn");

            // The bonus button opens a separate tips window, which is looked up by type.
            SelroRel tips = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_GemStoneEffectTipsUI);
            Assert.True(RunUntil(() => tips.isOpen() && tips.isUILoadFinish));
            // The current tier shows 10, marked with the active key.
            Assert.StartsWith("[8dacc8][ffffff]10[-][-][00ff00]STR_YIJIHUO350[-]", Text("LblCurrentContent"));
            // The next tier shows 20, marked with the inactive key.
            Assert.StartsWith("[8dacc8][ffffff]20[-][-][f94f4f]STR_WEIJIHUO351[-]", Text("LblNextContent"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_GemStoneEffectTipsUI, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_EquipBaoShi, false);
        }
    }

    // On the role stubs/GameServer/seed.secondadvance.json gives (six weapons 52001, six armours 52011, goods
    // 3001 x14): a second advance in the same opening of the window, as the slots of the first are emptied at once.
    public class AdvanceAgainTests : IClassFixture<InWorld>
    {
        /// <summary>
        /// Has its own fixture and seed, with enough pieces for two advances.
        /// </summary>
        public AdvanceAgainTests(InWorld world)
        {
            Seed(world, "seed.secondadvance.json");
        }

        [Fact]
        public void TheArchangelWeaponAdvancesTwiceInOneOpening()
        {
            AdvanceTests.Open(E_UIWindows_Type.E_UIWindows_DaTianShi);

            AdvanceTests.Advance("ArchangelUIRightGrid/DaTianShiItem/m_fangruBtn", "ArchangelUICompositeBtn", "STR_JINJIESUOXUZHUANGBEI5675");
            Assert.True(RunUntil(() => AdvanceTests.Held(52002) == 1));
            // The first row's button must show again before the second round, since the first
            // advance empties the slots.
            Assert.True(ShownSoon("ArchangelUIRightGrid/DaTianShiItem/m_fangruBtn"));
            AdvanceTests.Advance("ArchangelUIRightGrid/DaTianShiItem/m_fangruBtn", "ArchangelUICompositeBtn", "STR_JINJIESUOXUZHUANGBEI5675");

            // Each round turns three of the six weapons into one, so two rounds give 2 of 52002
            // and leave 0 of 52001.
            Assert.True(RunUntil(() => AdvanceTests.Held(52002) == 2));
            Assert.Equal(0, AdvanceTests.Held(52001));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_DaTianShi, false);
        }

        [Fact]
        public void TheEquipmentAdvancesTwiceInOneOpening()
        {
            AdvanceTests.Open(E_UIWindows_Type.E_UIWindows_HeCheng_Equip);

            AdvanceTests.Advance("GridList/HeChengEquip0/HeChengEquipItem0", "Btn_Submit", "STR_CAOWEISHANGWEIZHUANGMAN6309");
            Assert.True(RunUntil(() => AdvanceTests.Held(52012) == 1));
            // Waits for the row again, because the slots were just emptied.
            Assert.True(ShownSoon("GridList/HeChengEquip0/HeChengEquipItem0"));
            AdvanceTests.Advance("GridList/HeChengEquip0/HeChengEquipItem0", "Btn_Submit", "STR_CAOWEISHANGWEIZHUANGMAN6309");

            // Two rounds use all six armours and four goods 3001, leaving 2 of 52012.
            Assert.True(RunUntil(() => AdvanceTests.Held(52012) == 2));
            Assert.Equal(0, AdvanceTests.Held(52011));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_HeCheng_Equip, false);
        }
    }
}
