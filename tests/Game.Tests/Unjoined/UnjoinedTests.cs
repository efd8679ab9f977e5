using AldaRix.GameEngine.Logic;
using Game.Tests.World;
using ServerStandIn;
using Xunit;

namespace Game.Tests.Unjoined
{
    // The answers no handler took, used in the world as a player uses them (InWorld), by a role of level 60
    // with money of each kind, goods 3001 x10, 2001 x5 and three firecrackers (6612), as
    // stubs/GameServer/seed.unjoined.json gives unjoined.script's role; the copies' test helpers do the touches.
    public partial class UnjoinedTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_World;

        public UnjoinedTests(InWorld world)
        {
            m_World = world;
            world.Seed = new Seed { Level = 60, BagNum = 60, Money1 = 5000, YinLiang = 5000, Gold = 500, UserMoney = 1000, Goods = { new Seed.SeedGoods { GoodsID = 3001, GCount = 10 }, new Seed.SeedGoods { GoodsID = 2001, GCount = 5 }, new Seed.SeedGoods { GoodsID = 6612, GCount = 3 } } };
            world.EnterWorld();
        }

        private Store.Role Role
        {
            get { return m_World.Store.Find(Global.Data.RoleID); }
        }
    }
}
