/*
 * Drives the strengthening and gem windows on the worn armour and checks what the server sends
 * back: the piece's level, its groove list, the role's set gems and its bag counts. Armour finds
 * the worn piece anew on every call, so each check reads the client's current copy. Each test
 * reseeds the shared world through the constructor, so both tests start from the same piece.
 */
using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Game.Tests.World;
using Server.Data;
using Xunit;
using static Game.Tests.CharacterGrowth.GrowthTouch;
using static Game.Tests.Login.Touch;

namespace Game.Tests.CharacterGrowth
{
    // Equipment enhancement on the armour the seeded role wears (goods 1001, two red grooves): strengthening
    // (Config/QiangHua.xml, one goods 3001 a level) and gems (Config/BaoShi.xml: gem 10201, red).
    public class EquipTests : IClassFixture<InWorld>
    {
        public EquipTests(InWorld world)
        {
            Seed(world);
        }

        private static GoodsData Armour()
        {
            return Global.Data.roleData.GoodsDataList.First(g => g.GoodsID == 1001 && g.Using == 1);
        }

        private static void Open(E_UIWindows_Type type)
        {
            TMUITool.UI(type, true);
            SelroRel window = GameUIFrameLogic.GetInstance().GetUIInstanceByType(type);
            Assert.True(RunUntil(() => window.isOpen() && window.isUILoadFinish));
        }

        [Fact]
        public void StrengtheningRaisesTheWornPieceALevelForItsGoodsAndTheButtonAnswersAgain()
        {
            // The strengthening window selects the worn piece, so the button acts on it.
            Open(E_UIWindows_Type.E_UIWindows_LianLuQiangHua);
            int level = Armour().Forge_level;
            int held = GoodsManager.GetTotalGoodsCountByID(3001);

            Press("HasSelected/QiangHuaBtn");

            Assert.True(RunUntil(() => Armour().Forge_level == level + 1));
            // No request may be pending after the answer, which is what lets the second press
            // below be sent.
            Assert.False(Super.IsNetWaiting);
            Assert.Equal(held - 1, GoodsManager.GetTotalGoodsCountByID(3001));

            // A second press proves the button answers again after the first reply.
            Press("HasSelected/QiangHuaBtn");

            Assert.True(RunUntil(() => Armour().Forge_level == level + 2));
            // The level label starts with its key followed by the new level, for example level 0 +
            // 2 gives the key followed by 2.
            Assert.StartsWith("STR_QIANGHUADENGJI6337" + (level + 2), Text("Changes/PropertyItem/Left"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_LianLuQiangHua, false);
        }

        [Fact]
        public void AGemChosenForAGrooveOfItsColourIsSetThereAndLeavesTheBag()
        {
            Open(E_UIWindows_Type.E_UIWindows_EquipBaoShi);
            int held = GoodsManager.GetTotalGoodsCountByID(10201);
            // The groove list holds one field per groove, split by '|'.
            Assert.Equal("1|1", Armour().Jewellist);

            Press("Groove1/Icon1");
            Assert.True(ShownSoon("SelectGemUI"));
            // Picks gem 10201 by its id from the selection grid, whatever its place in the grid.
            GoodsIcon gem = Shown("SelectGemUI/SelectScrollView/Grid").GetComponentsInChildren<GoodsIcon>().First(i => i.goodsData.GoodsID == 10201);
            Press(gem.gameObject);
            Press("Right/QiangHuaBtn");

            Assert.True(RunUntil(() => Global.Data.roleData.UsingGemGoodsList.Count == 1));
            GoodsData set = Global.Data.roleData.UsingGemGoodsList[0];
            // The first groove's field becomes the set gem's Id, and the second field is
            // unchanged.
            Assert.Equal(set.Id + "|1", Armour().Jewellist);
            Assert.Equal(held - 1, GoodsManager.GetTotalGoodsCountByID(10201));
            Assert.True(ShownSoon("Groove1/BaoShiIcon1"));
            // The set gem's icon replaces the empty groove's icon, so the empty icon is gone.
            Assert.Null(ClickScript.Find("Groove1/Icon1"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_EquipBaoShi, false);
        }
    }
}
