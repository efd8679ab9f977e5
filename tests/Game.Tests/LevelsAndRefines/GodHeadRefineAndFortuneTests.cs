using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Game.Tests.World;
using ServerStandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.CharacterGrowth.GrowthTouch;
using static Game.Tests.Login.Touch;

namespace Game.Tests.LevelsAndRefines
{
    // The god-head's goods refine, done as its window does it, answered by the servers' stand-in
    // (InWorld) for a role given what stubs/GameServer/seed.refinefortune.json gives (goods 3001 x10; GoodsSpirit.xml: 5 LingLi
    // each, 8 a day).
    public class GodHeadRefineAndFortuneTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_Servers;

        public GodHeadRefineAndFortuneTests(InWorld servers)
        {
            m_Servers = servers;
        }

        // The goods page lists goods 3001 from GoodsSpirit.xml; nothing ticked, the refine shows its hint and sends
        // nothing; all ticked, CMD_SHENGE_EXTRACT_GOODS takes the day's 8 of the 10 held, and the award tip shows the 40
        // LingLi gained as the goods standing for it. After a new sign-in the page reads the day's 8 from the record
        // (CMD_SHENGE_EXTRACT_INFO): none left to refine today, and the refine sends nothing.
        [Fact]
        public void TheGoodsRefineTakesTheDaysLimitOfTheTickedGoods()
        {
            Seed(m_Servers, "seed.refinefortune.json");
            GodHeadLianLingUILogic page = MountLevelsAndFashionStarsTests.Open<GodHeadLianLingUILogic>(E_UIWindows_Type.E_UIWindows_GodHeadLianLingUI);
            Assert.True(RunUntil(() => Widget(page, "BagScrollView/BagTab").transform.childCount > 0));
            int held = GoodsManager.GetTotalGoodsCountByID(3001);

            Click(page, "XianJiButton");
            Assert.True(RunUntil(() => Hinted("STR_MEIYOUYAOXIANJIDE389")));
            Assert.False(RunUntil(() => GoodsManager.GetTotalGoodsCountByID(3001) != held, 2));

            Click(page, "AllSelectBtn");
            Click(page, "XianJiButton");

            Assert.True(RunUntil(() => GoodsManager.GetTotalGoodsCountByID(3001) == held - 8));
            SelroRel award = Window<SelroRel>(E_UIWindows_Type.E_UIWindows_AwardGoodsTipsUILogic);
            Assert.True(RunUntil(() => award.isOpen() && award.aTmUIPanel.GetComponentsInChildren<GoodsIcon>().Any(i => i.goodsData.GoodsID == UIConst.GODHEAD_LINGLI_GOOD_ID && i.goodsData.GCount == 40)));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_AwardGoodsTipsUILogic, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_GodHeadLianLingUI, false);

            GrowthSystems.SignInTests.SignInAgain();
            page = MountLevelsAndFashionStarsTests.Open<GodHeadLianLingUILogic>(E_UIWindows_Type.E_UIWindows_GodHeadLianLingUI);
            Assert.True(RunUntil(() => GodHeadLianLingManager.Instance.ExtractInfo != null && Widget(page, "BagScrollView/BagTab").transform.childCount > 0));
            Assert.Equal("0", Widget(page, "BagScrollView/BagTab").GetComponentsInChildren<UILabel>().First(l => l.name == "labelBuyNum").text);
            Click(page, "AllSelectBtn");
            Click(page, "XianJiButton");
            Assert.False(RunUntil(() => GoodsManager.GetTotalGoodsCountByID(3001) != held - 8, 2));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_GodHeadLianLingUI, false);
        }

        // The fortune's refresh (CMD_GALAXY_REFRESH_YUNSHI) is answered with a StarYunShi.xml row: the window names it
        // and shows its raised element's icon, and the next refresh's price (StarYunShiCost.xml's row 1, 10 diamonds);
        // its rows the raised and the lowered element's property (StarYunShiProperty.xml), by their share.
        [Fact]
        public void TheFortunesRefreshIsAnsweredWithANamedFortune()
        {
            Seed(m_Servers, "seed.refinefortune.json");
            XingHenYunShiUILogic page = MountLevelsAndFashionStarsTests.Open<XingHenYunShiUILogic>(E_UIWindows_Type.E_UIWindows_XingHenYunShi);
            string name = Widget(page, "name").GetComponent<UILabel>().text;

            Click(page, "BtnApply");

            Assert.True(RunUntil(() => Widget(page, "name").GetComponent<UILabel>().text != name));
            StarYunShiVO fortune = StarYunShiVO.GetYunShiVO(XingHenDataManager.YunShiProps().yunshiID);
            Assert.Equal(fortune.Name, Widget(page, "name").GetComponent<UILabel>().text);
            Assert.Equal(RoleTipVO.GetElementPropLargerIconName((ElementPorpType)fortune.AddYuanSu), Widget(page, "UpElement").GetComponent<UISprite>().spriteName);
            Assert.Equal("10", Widget(page, "BtnApply/zuanshicount").GetComponent<UILabel>().text);
            Transform[] rows = Widget(page, "ScrollView/Items").transform.Cast<Transform>().Where(r => r.gameObject.activeSelf).OrderByDescending(r => r.localPosition.y).ToArray();
            Assert.Equal(RoleTipVO.GetElementPropIconName((ElementPorpType)fortune.AddYuanSu), rows[0].Find("icon").GetComponent<UISprite>().spriteName);
            Assert.Equal("10%", rows[0].Find("AddValue").GetComponent<UILabel>().text);
            Assert.Equal(RoleTipVO.GetElementPropIconName((ElementPorpType)fortune.RemoveYuanSu), rows[1].Find("icon").GetComponent<UISprite>().spriteName);
            Assert.Equal("-10%", rows[1].Find("AddValue").GetComponent<UILabel>().text);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_XingHenYunShi, false);
        }
    }
}
