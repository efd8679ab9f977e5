using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Game.Tests.World;
using UnityEngine;
using Xunit;
using static Game.Tests.CharacterGrowth.GrowthTouch;
using static Game.Tests.Login.Touch;

namespace Game.Tests.LevelsAndRefines
{
    // The god-head's goods refine of fewer pieces than the stack holds, answered by the servers'
    // stand-in (InWorld) for a role given what stubs/GameServer/seed.refine.json gives (goods 3001 x10 in one stack;
    // GoodsSpirit.xml: 5 LingLi each, 8 a day).
    public class RefineCountTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_Servers;

        public RefineCountTests(InWorld servers)
        {
            m_Servers = servers;
        }

        // All ticked and the count pressed down from the day's 8 to 4: the refine takes those 4 of the stack's 10, the
        // award tip shows their 20 LingLi, and the day's count is 4.
        [Fact]
        public void TheGoodsRefineTakesThePiecesPicked()
        {
            Seed(m_Servers, "seed.refine.json");
            GodHeadLianLingUILogic page = MountLevelsAndFashionStarsTests.Open<GodHeadLianLingUILogic>(E_UIWindows_Type.E_UIWindows_GodHeadLianLingUI);
            Assert.True(RunUntil(() => GodHeadLianLingManager.Instance.ExtractInfo != null && Widget(page, "BagScrollView/BagTab").GetComponentsInChildren<UILabel>().Any(l => l.name == "labelBuyNum" && l.text == "8")));
            int held = GoodsManager.GetTotalGoodsCountByID(3001);
            Click(page, "AllSelectBtn");
            GameObject sub = Widget(page, "BagScrollView/BagTab").GetComponentsInChildren<Transform>().First(t => t.name == "SubBtn").gameObject;
            for (int i = 0; i < 4; i++)
            {
                Press(sub);
            }

            Click(page, "XianJiButton");

            Assert.True(RunUntil(() => GoodsManager.GetTotalGoodsCountByID(3001) == held - 4));
            SelroRel award = Window<SelroRel>(E_UIWindows_Type.E_UIWindows_AwardGoodsTipsUILogic);
            Assert.True(RunUntil(() => award.isOpen() && award.aTmUIPanel.GetComponentsInChildren<GoodsIcon>().Any(i => i.goodsData.GoodsID == UIConst.GODHEAD_LINGLI_GOOD_ID && i.goodsData.GCount == 20)));
            Assert.Equal(4, GodHeadLianLingManager.Instance.ExtractInfo.GetTodayLianLingCountByGoodId(3001));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_AwardGoodsTipsUILogic, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_GodHeadLianLingUI, false);
        }
    }
}
