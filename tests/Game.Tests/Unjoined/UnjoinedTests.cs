using AldaRix.GameEngine.Logic;
using Game.Tests.World;
using ServerStandIn;
using Xunit;

namespace Game.Tests.Unjoined
{
    // The answers no handler took (issue 47), used in the world as a player uses them (InWorld), by a role of level 60
    // with money of each kind and goods 3001 x10 (as stubs/GameServer/seed.unjoined.json gives unjoined.script's
    // role), the copies' helpers of tests/Game.Tests/Copies doing the touches.
    public partial class UnjoinedTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_World;

        public UnjoinedTests(InWorld world)
        {
            m_World = world;
            world.Seed = new Seed { Level = 60, BagNum = 60, Money1 = 5000, YinLiang = 5000, Gold = 500, UserMoney = 1000, Goods = { new Seed.SeedGoods { GoodsID = 3001, GCount = 10 } } };
            world.EnterWorld();
        }

        private Store.Role Role
        {
            get { return m_World.Store.Find(Global.Data.RoleID); }
        }
    }
}
