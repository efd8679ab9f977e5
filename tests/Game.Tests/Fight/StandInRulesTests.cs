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
using static Game.Tests.Growb.SignInTests;
using static Game.Tests.Login.Touch;
using static Game.Tests.World.BagTests;

namespace Game.Tests.Fight
{
    // The life a role has, kept where begin game reads it (issue 52): a drug's, for the role InWorld makes, given a life
    // of 50 and life drugs 2001 (10 each); a monster's strike back's, for a second player.
    public class LifeKeptTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_World;

        public LifeKeptTests(InWorld world)
        {
            m_World = world;
            world.Seed = new Seed { LifeV = 50, Goods = { new Seed.SeedGoods { GoodsID = 2001, GCount = 5 } } };
        }

        [Fact]
        public void TheLifeADrugGaveIsTheLifeTheNextSignInBeginsWith()
        {
            m_World.EnterWorld();
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_NewBackPack, true);
            NewBackpackUILogic bag = Window<NewBackpackUILogic>(E_UIWindows_Type.E_UIWindows_NewBackPack);
            Assert.True(RunUntil(() => bag.isUILoadFinish && Icons(bag, "BagScrollView/BagTable").Any(i => i.goodsData != null && i.goodsData.GoodsID == 2001)));
            long life = Global.Data.roleData.NewLifeV;
            TipButton(Icon(bag, "BagScrollView/BagTable", 2001), "Shiyong");
            Assert.True(RunUntil(() => Global.Data.roleData.NewLifeV == life + 10));
            bag.Close();

            SignInAgain();

            Assert.Equal(life + 10, Global.Data.roleData.NewLifeV);
        }

        // Monster 101 (at its spawn, 3000, 4000, on the start map) hit with the normal attack strikes back.
        [Fact]
        public void TheLifeAStrikeBackLeftIsKeptForTheNextBegin()
        {
            using (OtherPlayer other = new OtherPlayer(m_World.Servers, "struck", "Struck", r => r.Skills.Add(new Store.Skill { SkillID = 100 })))
            {
                int id = other.Role.RoleID;
                other.Send(TCPGameServerCmds.CMD_SPR_MAGIC_CODE, DataHelperEx.ObjectToBytes(new SpriteMagicCodeData { roleID = id, magicCode = 100, mapCode = other.Role.MapCode, targetPosX = 3000, targetPosY = 4000 }));
                SpriteInjuredData struck;
                while ((struck = other.NextProto<SpriteInjuredData>(TCPGameServerCmds.CMD_SPR_INJURED)).injuredRoleID != id)
                {
                }

                Assert.True(struck.injuredRoleLife < m_World.Settings.LifeV);
                Assert.Equal((long)struck.injuredRoleLife, other.Role.LifeV);
            }
        }
    }
}
