using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Game.Tests.World;
using Server.Data;
using Xunit;
using static Game.Tests.Growa.Growa;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Growa
{
    // The enhancement windows' other actions on the armour the role of stubs/GameServer/seed.equip.json wears (goods
    // 1001) and a second one in its bag: the append (Config/EquipZhuiJia.xml, one goods 3001 a level) and the refining
    // (Config/JingLianShuXing.xml: attribute 2 +5 for one goods 3001, to 20), the inheritance to the armour 12001 in the
    // bag.
    public class EnhanceTests : IClassFixture<InWorld>
    {
        public EnhanceTests(InWorld world)
        {
            Seed(world, "seed.equip.json");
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
        public void AnAppendRaisesTheWornPieceALevelForItsMaterialAndShowsTheNextLevel()
        {
            Open(E_UIWindows_Type.E_UIWindows_LianLuZhuiJia);
            int level = Armour().AppendPropLev;
            int held = GoodsManager.GetTotalGoodsCountByID(3001);
            Assert.True(RunUntil(() => Text("Center/ShuXingNextValue") == ((level + 1) * 10).ToString()));

            Press("Bottom/QianHuaBtn");

            Assert.True(RunUntil(() => Armour().AppendPropLev == level + 1));
            Assert.False(Super.IsNetWaiting);
            Assert.Equal(held - 1, GoodsManager.GetTotalGoodsCountByID(3001));
            Assert.Equal((level + 1) * 10, Armour().ZhuiJiaDic[2]);
            Assert.True(RunUntil(() => Text("Center/ShuXingNextValue") == ((level + 2) * 10).ToString()));
            Assert.Equal(((level + 1) * 10).ToString(), Text("Center/ShuXingLastValue"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_LianLuZhuiJia, false);
        }

        [Fact]
        public void ARefiningRollsAttributesForItsMaterialThatTheSaveAddsToThePiece()
        {
            Open(E_UIWindows_Type.E_UIWindows_JingLian);
            double held;
            Armour().Refining_Props.TryGetValue(2, out held);
            int material = GoodsManager.GetTotalGoodsCountByID(3001);

            Press("Bottom/JingLianBtn");

            Assert.True(RunUntil(() => Armour().Refining_NoSave_Props.Count == 1));
            Assert.Equal(5, Armour().Refining_NoSave_Props[2]);
            Assert.Equal(held, Armour().Refining_Props.ContainsKey(2) ? Armour().Refining_Props[2] : 0);
            Assert.Equal(material - 1, GoodsManager.GetTotalGoodsCountByID(3001));
            Assert.True(RunUntil(() => Shown("Center/PropGrid").GetComponentsInChildren<UILabel>().Any(l => l.name == "PropAddValue" && l.text == "+5")));

            Press("Bottom/SaveBtn");

            Assert.True(RunUntil(() => Armour().Refining_NoSave_Props.Count == 0));
            Assert.Equal(held + 5, Armour().Refining_Props[2]);
            Assert.True(RunUntil(() => ClickScript.Find("PropGrid/2/PropValue") != null && Text("PropGrid/2/PropValue") == (held + 5).ToString()));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_JingLian, false);
        }
    
        [Fact]
        public void AnInheritancePassesTheStrengtheningOnToTheOtherPieceAndTheWindowShowsThePair()
        {
            Open(E_UIWindows_Type.E_UIWindows_LianLuQiangHua);
            int level = Armour().Forge_level;
            Press("HasSelected/QiangHuaBtn");
            Assert.True(RunUntil(() => Armour().Forge_level == level + 1));
            Open(E_UIWindows_Type.E_UIWindows_LianLuChuanCheng);
            GoodsData spare = Global.Data.roleData.GoodsDataList.First(g => g.GoodsID == 12001);

            GameInstance.Game.SpriteDoEquipInherit(Armour().Id, spare.Id, 1, (int)Inherit_Type.Strength);

            Assert.True(RunUntil(() => spare.Forge_level == level + 1));
            Assert.Equal(0, Armour().Forge_level);
            Assert.True(ShownSoon("fuKuang/GoodsIcon"));
            Assert.Equal(spare.Id, Shown("fuKuang").GetComponentInChildren<GoodsIcon>().goodsData.Id);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_LianLuChuanCheng, false);
        }
    }
}
