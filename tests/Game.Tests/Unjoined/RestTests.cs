using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Game.Tests.World;
using ServerStandIn;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Unjoined
{
    // The rest of the first commit's readers no answer reached, used in the world as a
    // player uses them (InWorld), by a role given what stubs/GameServer/seed.unjoined-rest.json gives (the seed of
    // unjoined-rest.script) as it first begins the game; touches through the growth tests' helpers (GrowthTouch).
    public partial class RestTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_World;

        public RestTests(InWorld world)
        {
            m_World = world;
            CharacterGrowth.GrowthTouch.Seed(world, "seed.unjoined-rest.json");
            // Each test from the main screen: the windows an earlier one left open closed.
            GameUIFrameLogic.GetInstance().CloseAllUIInStack();
            RunUntil(() => false, 1);
        }

        private Store.Role Role
        {
            get { return m_World.Store.Find(Global.Data.RoleID); }
        }

        private static T Opened<T>(E_UIWindows_Type type) where T : SelroRel
        {
            T window = Window<T>(type);
            Assert.True(RunUntil(() => window.isOpen() && window.isUILoadFinish), type + " open");
            return window;
        }
    }
}
