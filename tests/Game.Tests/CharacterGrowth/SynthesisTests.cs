/*
 * Checks two ways the seeded role can make goods 10301. The synthesis window turns goods 3001 into
 * one 10301, and the alchemy window's first exchange gives one 10301 for its free use. Open shows
 * a window and waits until it is both open and loaded before anything is pressed. Counts are read
 * after the window opens and compared with the counts that the servers' answers bring.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using UnityEngine;
using Game.Tests.World;
using Xunit;
using static Game.Tests.CharacterGrowth.GrowthTouch;
using static Game.Tests.Login.Touch;

namespace Game.Tests.CharacterGrowth
{
    // Synthesis (Config/GoodsMergeItems.xml: goods 10301 of two goods 3001) and alchemy (Config/ZhiHuan.xml: exchange 1,
    // one free use a day, then one more for diamonds, giving goods 10301), on the seeded role.
    public class SynthesisTests : IClassFixture<InWorld>
    {
        public SynthesisTests(InWorld world)
        {
            Seed(world);
        }

        private static void Open(E_UIWindows_Type type)
        {
            TMUITool.UI(type, true);
            // The window is looked up through GameUIFrameLogic by its type alone, so any SelroRel
            // window can be opened without naming its class.
            SelroRel window = GameUIFrameLogic.GetInstance().GetUIInstanceByType(type);
            Assert.True(RunUntil(() => window.isOpen() && window.isUILoadFinish));
        }

        [Fact]
        public void ARecipeMadeTakesItsMaterialsAndGivesItsGoodsWhichTheListCounts()
        {
            Open(E_UIWindows_Type.E_UIWindows_HeCheng_DaoJu);
            int materials = GoodsManager.GetTotalGoodsCountByID(3001);
            int made = GoodsManager.GetTotalGoodsCountByID(10301);

            Press("NormalRight/Btn_Submit");

            Assert.True(RunUntil(() => GoodsManager.GetTotalGoodsCountByID(10301) == made + 1));
            // The recipe takes two goods 3001 for one 10301, so materials fall by 2 while made
            // rises by 1.
            Assert.Equal(materials - 2, GoodsManager.GetTotalGoodsCountByID(3001));
            // The list's count label is matched by its string key only, not by the number it
            // shows.
            Assert.Contains(Shown("GridList").GetComponentsInChildren<UILabel>(), l => l.text == "STR_DANGQIANSHULIANG6310");
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_HeCheng_DaoJu, false);
        }

        [Fact]
        public void AnExchangesUsesOfTheDayComeAsTheWindowOpensAndAFreeUseGivesItsGoods()
        {
            Open(E_UIWindows_Type.E_UIWindows_Alchemy);
            // The exchange's button shows only once the day's uses have arrived, so it is awaited
            // before the press.
            Assert.True(ShownSoon("AlchemyGrid/1/AlchemyButton"));
            int given = GoodsManager.GetTotalGoodsCountByID(10301);

            Press("AlchemyGrid/1/AlchemyButton");

            Assert.True(RunUntil(() => GoodsManager.GetTotalGoodsCountByID(10301) == given + 1));
            // The remaining-uses label is refreshed after the free use; only its key prefix is
            // matched, because the count follows it.
            Assert.True(RunUntil(() => Text("AlchemyGrid/1/AlchemyLastTime").StartsWith("STR_SHENGYUCISHU5389")));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Alchemy, false);
        }
    }
}
