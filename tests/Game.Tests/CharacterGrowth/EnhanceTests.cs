/*
 * Drives the append, refining, inheritance, tempering, awakening and inscription-recycling
 * windows, and checks the pieces' levels, attributes, power and goods afterwards. Armour finds the
 * worn piece anew on every call, so each check reads the client's current copy. InStore changes
 * only the world's store, which lets a test set up a state the server acts on, such as a refined
 * value or an append level. Refined sets the same value in the store and in the client so both
 * agree before a roll. Some tests send a command directly instead of pressing a button.
 */
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Game.Tests.World;
using Server.Data;
using Xunit;
using static Game.Tests.CharacterGrowth.GrowthTouch;
using static Game.Tests.Login.Touch;

namespace Game.Tests.CharacterGrowth
{
    // The enhancement windows' other actions on the armour the role of stubs/GameServer/seed.equip.json wears (goods
    // 1001) and a second one in its bag: the append (Config/EquipZhuiJia.xml, one goods 3001 a level) and the refining
    // (Config/JingLianShuXing.xml: attribute 2 +5 for one goods 3001, to 20), the inheritance to the armour 12001 in the
    // bag, the tempering of the armour 12002 (Config/EquipTiLian.xml: 100 power) and the awakening (Config/EquipJueXing.xml:
    // level 1 for one goods 3001, 100 money and 50 power); the recycling of inscription 12101 (Config/Epigraph.xml).
    public class EnhanceTests : IClassFixture<InWorld>
    {
        /// <summary>
        /// Kept so that InStore can reach the world's store.
        /// </summary>
        private readonly InWorld m_World;

        public EnhanceTests(InWorld world)
        {
            m_World = world;
            Seed(world, "seed.equip.json");
        }

        // The role's goods as the stand-in's store keeps them, changed there (what the client holds stays as it was).
        private void InStore(long id, System.Action<ServerStandIn.Store.Goods> change)
        {
            // Finds the role's record by RoleID, then the goods with this id. First throws if that
            // id is not in the record.
            m_World.Store.Change(m_World.Store.Find(Global.Data.roleData.RoleID), r => change(r.Goods.First(g => g.Id == id)));
        }

        // The armour's refined attribute 2 at a value, none rolled, on both sides.
        private void Refined(double value)
        {
            // The store is changed before the client, and both get the same single attribute, so
            // the server rolls from the value the test expects.
            InStore(Armour().Id, g =>
            {
                g.RefiningProps = new Dictionary<long, double> { { 2, value } };
                // Clearing the unsaved rolls on both sides lets a later wait on their count start
                // from 0.
                g.RefiningNoSave.Clear();
            });
            Armour().Refining_Props = new Dictionary<long, double> { { 2, value } };
            Armour().Refining_NoSave_Props.Clear();
        }

        private static GoodsData Armour()
        {
            // The worn piece, identified by goods 1001 and Using equal to 1.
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
            // The next value shown is (level + 1) × 10, so level 0 shows 10.
            Assert.True(RunUntil(() => Text("Center/ShuXingNextValue") == ((level + 1) * 10).ToString()));

            Press("Bottom/QianHuaBtn");

            Assert.True(RunUntil(() => Armour().AppendPropLev == level + 1));
            // No request may still be pending after the answer, so the button can be used again.
            Assert.False(Super.IsNetWaiting);
            Assert.Equal(held - 1, GoodsManager.GetTotalGoodsCountByID(3001));
            // Attribute 2 now holds the new level × 10, for example 10 at level 1.
            Assert.Equal((level + 1) * 10, Armour().ZhuiJiaDic[2]);
            Assert.True(RunUntil(() => Text("Center/ShuXingNextValue") == ((level + 2) * 10).ToString()));
            // After the append, the last value shows the level just reached and the next value
            // moves one step on, for example 10 and 20.
            Assert.Equal(((level + 1) * 10).ToString(), Text("Center/ShuXingLastValue"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_LianLuZhuiJia, false);
        }

        [Fact]
        public void ARefiningRollsAttributesForItsMaterialThatTheSaveAddsToThePiece()
        {
            Open(E_UIWindows_Type.E_UIWindows_JingLian);
            // Starts from a saved value of 0, so the roll of +5 is the whole change.
            Refined(0);
            int material = GoodsManager.GetTotalGoodsCountByID(3001);

            Press("Bottom/JingLianBtn");

            // The roll first lands only in the unsaved attributes, while the saved value stays 0.
            Assert.True(RunUntil(() => Armour().Refining_NoSave_Props.Count == 1));
            Assert.Equal(5, Armour().Refining_NoSave_Props[2]);
            Assert.Equal(0, Armour().Refining_Props[2]);
            Assert.Equal(material - 1, GoodsManager.GetTotalGoodsCountByID(3001));
            Assert.True(RunUntil(() => Shown("Center/PropGrid").GetComponentsInChildren<UILabel>().Any(l => l.name == "PropAddValue" && l.text == "+5")));

            // Saving moves the roll into the saved attributes and clears the unsaved one, giving 0
            // + 5 = 5.
            Press("Bottom/SaveBtn");

            Assert.True(RunUntil(() => Armour().Refining_NoSave_Props.Count == 0));
            Assert.Equal(5, Armour().Refining_Props[2]);
            Assert.True(RunUntil(() => ClickScript.Find("PropGrid/2/PropValue") != null && Text("PropGrid/2/PropValue") == "5"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_JingLian, false);
        }

        [Fact]
        public void AnInheritancePassesTheStrengtheningOnToTheOtherPieceAndTheWindowShowsThePair()
        {
            Open(E_UIWindows_Type.E_UIWindows_LianLuQiangHua);
            int level = Armour().Forge_level;
            // Strengthens the worn piece one level first, so it has a level to pass on.
            Press("HasSelected/QiangHuaBtn");
            Assert.True(RunUntil(() => Armour().Forge_level == level + 1));
            Open(E_UIWindows_Type.E_UIWindows_LianLuChuanCheng);
            GoodsData spare = Global.Data.roleData.GoodsDataList.First(g => g.GoodsID == 12001);

            // Sent directly, naming the worn piece as the source, the spare as the target, and
            // strengthening as what passes.
            GameInstance.Game.SpriteDoEquipInherit(Armour().Id, spare.Id, 1, (int)Inherit_Type.Strength);

            // The spare takes over the strengthening and the worn piece falls to level 0.
            Assert.True(RunUntil(() => spare.Forge_level == level + 1));
            Assert.Equal(0, Armour().Forge_level);
            Assert.True(ShownSoon("fuKuang/GoodsIcon"));
            // The window's slot shows the spare, matched by its unique Id.
            Assert.Equal(spare.Id, Shown("fuKuang").GetComponentInChildren<GoodsIcon>().goodsData.Id);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_LianLuChuanCheng, false);
        }

        [Fact]
        public void TemperingTurnsAChosenPieceIntoPowerThatTheAwakeningOfTheWornPieceTakes()
        {
            Open(E_UIWindows_Type.E_UIWindows_EQUIPREFINE);
            int power = Global.Data.roleData.EquipPower;
            GoodsIcon fodder = null;
            // The lambda assigns fodder while it waits, so the wait ends once the grid shows an
            // icon for goods 12002, and fodder then holds it.
            Assert.True(RunUntil(() => (fodder = Shown("Left/ScrollView/ItemPrefabGrid").GetComponentsInChildren<GoodsIcon>().FirstOrDefault(i => i.goodsData != null && i.goodsData.GoodsID == 12002)) != null));
            Press(fodder.gameObject);
            // Choosing the piece shows 100 power as its tempering value.
            Assert.Equal("100", Text("RightAnchor/CostType/CostValue"));

            Press("RightAnchor/TiLianBtn");

            Assert.True(RunUntil(() => Text("RightAnchor/CostType/CostValue") == "0"));
            // The piece is consumed and the role gains its 100 power.
            Assert.Equal(power + 100, Global.Data.roleData.EquipPower);
            Assert.Equal(0, GoodsManager.GetTotalGoodsCountByID(12002));

            Open(E_UIWindows_Type.E_UIWindows_EQUIPAWAKEN);
            int material = GoodsManager.GetTotalGoodsCountByID(3001);
            // Each row in the awakening grid is named by the piece's Id.
            Assert.True(ShownSoon("ItemPrefabGrid/" + Armour().Id));
            Press("ItemPrefabGrid/" + Armour().Id);
            Press("RightAnchor/AwakeBtn");
            Assert.True(ShownSoon("Normalmsgbox/BtnGrid/BtnOk"));
            Press("Normalmsgbox/BtnGrid/BtnOk");

            Assert.True(RunUntil(() => Armour().EquipAwakeLevel == 1));
            Assert.Equal(0, Armour().Forge_level);
            // The awakening takes 50 of the 100 power gained above, so power ends at the starting
            // value + 50.
            Assert.Equal(power + 50, Global.Data.roleData.EquipPower);
            Assert.Equal(material - 1, GoodsManager.GetTotalGoodsCountByID(3001));
            // The awakening opens a reward tips window, which the test closes along with its own
            // window.
            Assert.True(RunUntil(() => GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_AwardGoodsTipsUILogic).isOpen()));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_AwardGoodsTipsUILogic, false);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_EQUIPAWAKEN, false);
        }

        [Fact]
        public void AnInscriptionChosenInTheRecyclingTabIsRecycledAndTheTabEmptied()
        {
            Open(E_UIWindows_Type.E_UIWindows_MingWenUI);
            Press("Tabs/HuiShou");
            // In the recycling tab, the right grid lists the inscription by its goods id.
            Assert.True(ShownSoon("HuiShouRigthGrid/GoodIconItem/12101"));
            Press("HuiShouRigthGrid/GoodIconItem/12101");
            // Pressing the inscription in the right grid moves it to the left grid, where it is
            // chosen, and the sale value shows 50.
            Assert.True(ShownSoon("HuiShouLeftGrid/GoodIconItem/12101"));
            Assert.Equal("50", Text("SellMoney/CostValue"));

            Press("HuiShouRight/QuanBuHuiShouBtn");

            // Recycling everything chosen removes the inscription, resets the value to 0 and
            // empties the left grid.
            Assert.True(RunUntil(() => GoodsManager.GetTotalGoodsCountByID(12101) == 0));
            Assert.True(RunUntil(() => Text("SellMoney/CostValue") == "0"));
            Assert.Null(ClickScript.Find("HuiShouLeftGrid/GoodIconItem/12101"));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_MingWenUI, false);
        }

        [Fact]
        public void AnAppendPastTheHighestLevelOfThePiecesQualityIsRefusedAndTakesNothing()
        {
            Open(E_UIWindows_Type.E_UIWindows_LianLuZhuiJia);
            GoodsData spare = Global.Data.roleData.GoodsDataList.First(g => g.GoodsID == 12001);
            // The spare is raised to level 5 in the store only, which the test treats as past the
            // highest level for its quality.
            InStore(spare.Id, g => g.AppendPropLev = 5);
            int held = GoodsManager.GetTotalGoodsCountByID(3001);

            // Sent directly for the spare, with no window action.
            GameInstance.Game.ZhuangBeiZhuiJiaCMD(1, spare.Id, 0);

            // The wait holds once the client's spare reads 5, the level put in the store.
            Assert.True(RunUntil(() => spare.AppendPropLev == 5));
            Assert.False(Super.IsNetWaiting);
            // Refused: no request is left pending and no material is taken.
            Assert.Equal(held, GoodsManager.GetTotalGoodsCountByID(3001));
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_LianLuZhuiJia, false);
        }

        [Fact]
        public void ARefiningRollsNoFurtherThanTheAttributesCap()
        {
            Open(E_UIWindows_Type.E_UIWindows_JingLian);
            // Starts 2 short of the cap of 20, so a +5 roll is cut to 2.
            Refined(18);

            Press("Bottom/JingLianBtn");

            Assert.True(RunUntil(() => Armour().Refining_NoSave_Props.Count == 1));
            Assert.Equal(2, Armour().Refining_NoSave_Props[2]);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_JingLian, false);
        }
    }
}
