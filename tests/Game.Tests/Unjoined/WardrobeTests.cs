using System;
using System.IO;
using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Game.Tests.Players;
using Game.Tests.World;
using Server.Data;
using ServerStandIn;
using Xunit;
using static Game.Tests.Copies.CopiesTests;
using static Game.Tests.Login.Touch;
using static Game.Tests.World.GoodsRowsTests;

namespace Game.Tests.Unjoined
{
    // The wardrobe's strengthening tab and the class change's store, in the world (InWorld) of a role given
    // what stubs/GameServer/seed.wardrobe.json gives wardrobe.script's role: fashion 20101, 300 Money1, goods 1001 and
    // 3001 x2 in the class change's store (1015).
    public class WardrobeTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_World;

        public WardrobeTests(InWorld world)
        {
            m_World = world;
            CharacterGrowth.GrowthTouch.Seed(world, "seed.wardrobe.json");
            GameUIFrameLogic.GetInstance().CloseAllUIInStack();
            RunUntil(() => false, 1);
        }

        // The fashion worn, the strengthening tab's level: level 1 for 100 Money1 (OutFitLevelCost.xml), kept in the store.
        // With an attribute that a level raises by half (PropertyUp "id,attribute,score"), level 1's value, the fraction
        // 0.5, shows as 50%, not rounded up to 100%.
        [Fact]
        public void TheStrengtheningTabRaisesTheWornFashionsLevelForItsCost()
        {
            OutFitVO look = OutFitVO.GetOutFitVOByGoodID(20101);
            string propertyUp = look.PropertyUp;
            look.PropertyUp = "2,0.5,1";
            try
            {
                WaiGuanQiangHuaUILogic forge = WornFashionsLevelTab(out GoodsData fashion);
                Assert.Equal("0STR_JI477", Widget(forge, "Content/UpGrade/SLv1").GetComponent<UILabel>().text);
                Assert.Equal("[ffffff]100[-]", Widget(forge, "Content/UpGrade/SCostValue").GetComponent<UILabel>().text);
                Assert.Equal("50%", Widget(forge, "Content/UpGrade/Grid4").GetComponentsInChildren<UILabel>().Single(l => l.name == "TValueB").text);

                Click(forge, "Content/UpGrade/BtnOk1");

                Assert.True(RunUntil(() => Widget(forge, "Content/UpGrade/SLv1").GetComponent<UILabel>().text == "1STR_JI477"));
                Assert.Equal("[ffffff]200[-]", Widget(forge, "Content/UpGrade/SCostValue").GetComponent<UILabel>().text);
                Store.Role role = m_World.Store.Find(Global.Data.RoleID);
                Assert.Equal(1, role.Growb.GoodsLevels[fashion.Id].Forge_level);
                Assert.Equal(200, role.Money1);
            }
            finally
            {
                look.PropertyUp = propertyUp;
            }
        }

        // Another role's level-ups: none at its own level, none for too little Money1 (each refusal not answered: the
        // store's goods asked after it come first), then one paid.
        [Fact]
        public void AFashionsLevelStaysBelowTheRolesAndIsNotRaisedUnpaid()
        {
            long id = m_World.Store.NewGoodsID();
            using (OtherPlayer other = new OtherPlayer(m_World.Servers, "dresser", "Dresser", r =>
            {
                r.Seeded = true;
                r.Level = 1;
                r.Money1 = 250;
                r.Goods.Add(new Store.Goods { Id = id, GoodsID = 20101, GCount = 1, BagIndex = 0 });
            }))
            {
                string levelUp = other.Role.RoleID + ":" + id;
                other.Send(TCPGameServerCmds.CMD_SURFACE_LEVELUP, levelUp);
                Assert.Equal(id, other.NextProto<SurfaceLevelUp>(TCPGameServerCmds.CMD_SURFACE_LEVELUP).dbid);
                foreach (System.Action<Store.Role> then in new System.Action<Store.Role>[] { r => r.Level = 12, r => r.Money1 = 200 })
                {
                    other.Send(TCPGameServerCmds.CMD_SURFACE_LEVELUP, levelUp);
                    other.Send(TCPGameServerCmds.CMD_SPR_BAG_GET_GOODS, DataHelperEx.ObjectToBytes(new MsgBagGoodsDataReq { m_type = 1015 }));
                    other.Next(TCPGameServerCmds.CMD_SPR_BAG_GET_GOODS);
                    Assert.Equal(1, other.Role.Growb.GoodsLevels[id].Forge_level);
                    Assert.Equal(150, other.Role.Money1);
                    m_World.Store.Change(other.Role, then);
                }
                other.Send(TCPGameServerCmds.CMD_SURFACE_LEVELUP, levelUp);
                Assert.Equal(id, other.NextProto<SurfaceLevelUp>(TCPGameServerCmds.CMD_SURFACE_LEVELUP).dbid);
                Assert.Equal(2, other.Role.Growb.GoodsLevels[id].Forge_level);
                Assert.Equal(0, other.Role.Money1);
            }
        }

        // Fashion 20101 worn from the wardrobe, its strengthening window open on the level tab.
        internal static WaiGuanQiangHuaUILogic WornFashionsLevelTab(out GoodsData fashion)
        {
            fashion = Global.Data.roleData.GoodsDataList.Find(g => g.GoodsID == 20101);
            FashionClothUILogic cloth = Open<FashionClothUILogic>(E_UIWindows_Type.E_UIWindows_Fashion_Cloth);
            GoodsIcon icon = null;
            long id = fashion.Id;
            Assert.True(RunUntil(() => (icon = cloth.aTmUIPanel.transform.Find("BagScrollView/BagGrid").GetComponentsInChildren<GoodsIcon>().FirstOrDefault(i => i.goodsData != null && i.goodsData.Id == id)) != null));
            // The equip button of the fashion's own item (its icon stands in the item's IconPos), then the strengthening
            // window's own widgets: the wardrobe's window stays open beneath with widgets of the same names.
            Touch(icon.transform.parent.parent.Find("EquipBtn"));
            Assert.True(RunUntil(() => Global.Data.roleData.GoodsDataList.Any(g => g.Id == id && g.Using == 1)));
            WaiGuanQiangHuaUILogic forge = Open<WaiGuanQiangHuaUILogic>(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua);
            GoodsIcon worn = null;
            Assert.True(RunUntil(() => (worn = forge.aTmUIPanel.transform.Find("Left/SecondPos").GetComponentInChildren<GoodsIcon>()) != null && worn.goodsData != null && worn.goodsData.Id == id));
            Touch(worn);
            Click(forge, "Content/Tab3");
            return forge;
        }

        // The class change window asks its store's goods as it opens: they hold the change back.
        [Fact]
        public void TheClassChangeWindowTakesItsStoresGoods()
        {
            Open<OccupationChangeUILogic>(E_UIWindows_Type.E_UIWindows_Change_Occupation);

            Assert.True(RunUntil(() => Global.Data.occupationChangeBag != null && Global.Data.occupationChangeBag.Count == 2));
            Assert.Equal(new[] { 1001, 3001 }, Global.Data.occupationChangeBag.Select(g => g.GoodsID));
            Press("Grid/1");
            Press("ButtonConfirm");
            Assert.True(RunUntil(() => Hinted("STR_BIANGENGZHIYEQIANQING239")));
        }

        // The class change's store (its bag button's window): its take-all pressed again a second later is not refused
        // as a request still under way.
        [Fact]
        public void TheClassChangeStoresTakeAllIsNotRefusedASecondLater()
        {
            Open<OccupationChangeUILogic>(E_UIWindows_Type.E_UIWindows_Change_Occupation);
            Assert.True(RunUntil(() => Global.Data.occupationChangeBag != null && Global.Data.occupationChangeBag.Count == 2));
            Press("BtnBag");
            OccupationChangeBoxUILogic box = Window<OccupationChangeBoxUILogic>(E_UIWindows_Type.E_UIWindows_OccupationChangeBOX);
            Assert.True(RunUntil(() => box.isOpen() && box.isUILoadFinish));
            Press("Btn_GetAward");
            RunUntil(() => false, 1);
            Press("Btn_GetAward");
            Assert.False(Hinted("STR_WORKING_LOCK"));
            box.Close();
        }
    }

    // A store of its own (its own fixture): wardrobe.script's role given the Money1 of all three levels
    // OutFitLevelCost.xml lists (100, 200 and 400).
    public class WardrobeLastLevelTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_World;

        public WardrobeLastLevelTests(InWorld world)
        {
            m_World = world;
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "stubs", "GameServer", "seed.wardrobe.json")))
            {
                dir = dir.Parent;
            }
            Seed seed = Seed.Load(Path.Combine(dir.FullName, "stubs", "GameServer", "seed.wardrobe.json"));
            seed.Money1 = 700;
            world.Seed = seed;
            world.EnterWorld();
            GameUIFrameLogic.GetInstance().CloseAllUIInStack();
            RunUntil(() => false, 1);
        }

        // The worn fashion raised to the cost table's last level (3, below the grade cap): the strengthening window
        // shows its icon with no red point, as no next level's cost is listed (ContentContext.JudgeRedPoint).
        [Fact]
        public void TheWornFashionAtTheCostTablesLastLevelShowsWithNoRedPoint()
        {
            WaiGuanQiangHuaUILogic forge = WardrobeTests.WornFashionsLevelTab(out GoodsData fashion);
            GoodsIcon worn = null;
            for (int level = 1; level <= 3; level++)
            {
                Click(forge, "Content/UpGrade/BtnOk1");
                Assert.True(RunUntil(() => fashion.Forge_level == level && Widget(forge, "Content/UpGrade/SLv1").GetComponent<UILabel>().text == level + "STR_JI477"));
            }
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua, false);

            forge = Open<WaiGuanQiangHuaUILogic>(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua);

            Assert.True(RunUntil(() => (worn = forge.aTmUIPanel.transform.Find("Left/SecondPos").GetComponentInChildren<GoodsIcon>()) != null && worn.goodsData != null && worn.goodsData.Id == fashion.Id));
            Assert.False(worn.ShowRedPoint);
            Assert.Equal(3, m_World.Store.Find(Global.Data.RoleID).Growb.GoodsLevels[fashion.Id].Forge_level);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Fashion_QiangHua, false);
        }
    }
}
