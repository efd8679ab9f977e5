using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Game.Tests.World;
using Server.Data;
using ServerStandIn;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Growb
{
    // The growth systems of pets, fashion, accessories, the holy shield, the god-head, the constellation and the element
    // guard, each action done as its window does it, answered by the servers' stand-in (InWorld) for a role given what
    // stubs/GameServer/seed.growb.json gives: the goods of src/GameRes these systems act on.
    public class GrowbTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_Servers;

        public GrowbTests(InWorld servers)
        {
            m_Servers = servers;
            m_Servers.Seed = Seed.Load(System.IO.Path.Combine(Root(), "stubs", "GameServer", "seed.growb.json"));
        }

        private static string Root()
        {
            System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(System.AppContext.BaseDirectory);
            while (!System.IO.File.Exists(System.IO.Path.Combine(dir.FullName, "stubs", "GameServer", "seed.growb.json")))
            {
                dir = dir.Parent;
            }
            return dir.FullName;
        }

        private static T Open<T>(E_UIWindows_Type type) where T : SelroRel
        {
            TMUITool.UI(type, true);
            T window = Window<T>(type);
            Assert.True(RunUntil(() => window.isOpen() && window.isUILoadFinish));
            return window;
        }

        private static GoodsData Held(int goodsID)
        {
            return Global.Data.roleData.GoodsDataList.Find(g => g.GoodsID == goodsID);
        }

        [Fact]
        public void PuttingOnAFashionWearsItInItsPlaceAndTakesItOutOfTheWardrobesList()
        {
            m_Servers.EnterWorld();
            GoodsData fashion = Held(20101);
            FashionClothUILogic wardrobe = Open<FashionClothUILogic>(E_UIWindows_Type.E_UIWindows_Fashion_Cloth);

            Click(wardrobe, "BagScrollView/BagGrid/Item/EquipBtn");

            Assert.True(RunUntil(() => Global.Data.GetSurfaceData(OutFitTypeEnum.Cloth).Exists(s => s.goods_dbid == fashion.Id && s.goodId == 20101)));
            Assert.Equal(1, fashion.Using);
            Assert.Same(fashion, Widget(wardrobe, "Left/SecondPos").GetComponentInChildren<GoodsIcon>().goodsData);
            Assert.Equal(0, Widget(wardrobe, "BagScrollView/BagGrid").transform.childCount);
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_Fashion_Cloth, false);
        }
    }
}
