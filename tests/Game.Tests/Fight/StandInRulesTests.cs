using System.Linq;
using System.Net;
using System.Threading;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Game.Tests.Players;
using Game.Tests.World;
using Server.Data;
using ServerStandIn;
using Xunit;
using static Game.Tests.GrowthSystems.SignInTests;
using static Game.Tests.Login.Touch;
using static Game.Tests.World.BagTests;

namespace Game.Tests.Fight
{
    // The life a role has, kept where begin game reads it: a drug's, for the role InWorld makes, given a life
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

    // The servers' stand-in's rules for a second player on its own servers: auto-fight's pick-up kinds,
    // the money told before the answer, the timed offers' start.
    public class StandInRulesTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_World;

        public StandInRulesTests(InWorld world)
        {
            m_World = world;
        }

        // Monster 101 killed (with a main skill, 50 a hit) drops goods 5001, white (GoodsQuality 0), which auto-fight's
        // move beside it takes only once the flags name white goods: the settings' save changes the flags of the fight.
        [Fact]
        public void AutoFightPicksUpOnlyTheKindsItsFlagsNameAsTheSettingsSaveSetsThem()
        {
            using (OtherPlayer other = new OtherPlayer(m_World.Servers, "picker", "Picker", r => r.Skills.Add(new Store.Skill { SkillID = 101 })))
            {
                int id = other.Role.RoleID;
                SpriteInjuredData hit;
                do
                {
                    other.Send(TCPGameServerCmds.CMD_SPR_MAGIC_CODE, DataHelperEx.ObjectToBytes(new SpriteMagicCodeData { roleID = id, magicCode = 101, mapCode = other.Role.MapCode, targetPosX = 3000, targetPosY = 4000 }));
                    while ((hit = other.NextProto<SpriteInjuredData>(TCPGameServerCmds.CMD_SPR_INJURED)).injuredRoleID == id)
                    {
                    }
                }
                while (hit.injuredRoleLife > 0);
                NewGoodsPackData pack = other.NextProto<NewGoodsPackData>(TCPGameServerCmds.CMD_DB_GOODS_LIST);
                byte[] moveEnd = DataHelperEx.ObjectToBytes(new SCMoveEnd { MapCode = other.Role.MapCode, RoleID = id, ToMapX = pack.toX, ToMapY = pack.toY });
                int flags = 1 << (int)GetThingsIndexes.AutoPickUp;
                other.Send(TCPGameServerCmds.CMD_SPR_AUTOFIGHT, string.Join(":", id, 1, flags));
                other.Send(TCPGameServerCmds.CMD_CS_MOVE_END, moveEnd);
                other.Send(TCPGameServerCmds.CMD_SPR_BAG_GET_GOODS, DataHelperEx.ObjectToBytes(new MsgBagGoodsDataReq { m_type = 1015 }));
                other.Next(TCPGameServerCmds.CMD_SPR_BAG_GET_GOODS);
                Assert.DoesNotContain(other.Role.Goods, g => g.GoodsID == pack.goodsID);

                other.Send(TCPGameServerCmds.CMD_SPR_UPDATEGETTHINGFLAG, string.Join(":", id, flags | 1 << (int)GetThingsIndexes.Color_Bai));
                other.Send(TCPGameServerCmds.CMD_CS_MOVE_END, moveEnd);

                Assert.Equal(pack.autoID + ":" + id, other.NextText(TCPGameServerCmds.CMD_SPR_DELGOODSPACK));
                Assert.Contains(other.Role.Goods, g => g.GoodsID == pack.goodsID);
            }
        }

        // A fashion's level-up (100 Money1, Config/OutFitLevelCost.xml): the money change comes before its answer.
        [Fact]
        public void TheMoneyAnAnswerCostIsToldBeforeTheAnswer()
        {
            long goods = m_World.Store.NewGoodsID();
            using (OtherPlayer other = new OtherPlayer(m_World.Servers, "payer", "Payer", r =>
            {
                r.Money1 = 250;
                r.Goods.Add(new Store.Goods { Id = goods, GoodsID = 20101, GCount = 1, BagIndex = 0 });
            }))
            {
                other.Send(TCPGameServerCmds.CMD_SURFACE_LEVELUP, other.Role.RoleID + ":" + goods);

                Assert.Equal(other.Role.RoleID + ":1:150", other.NextText(TCPGameServerCmds.CMD_SPR_MONEYCHANGE));
                Assert.Equal(goods, other.NextProto<SurfaceLevelUp>(TCPGameServerCmds.CMD_SURFACE_LEVELUP).dbid);
            }
        }

        // The new secret store's time left (events.json's NewSecretStore, in minutes) runs from the servers' start, not
        // from the first ask: asked, then servers started again a few seconds on, it is whole again.
        [Fact]
        public void TheTimedOffersRunFromTheServersStart()
        {
            int whole = AnswerSettings.Setup.NewSecretStore.Minutes * 60000;
            using (OtherPlayer other = new OtherPlayer(m_World.Servers, "shopper", "Shopper"))
            {
                other.Send(TCPGameServerCmds.CMD_SPR_NEW_SECRESTORE_INFO, other.Role.RoleID.ToString());
                Assert.True(other.NextProto<SecreStoreInfo>(TCPGameServerCmds.CMD_SPR_NEW_SECRESTORE_INFO).milTime <= whole);
            }
            Thread.Sleep(3000);
            GameServers servers = m_World.Servers;
            servers.Stop();
            servers.Start(IPAddress.Loopback, servers.HttpPort, servers.TcpPort);

            using (OtherPlayer other = new OtherPlayer(servers, "shopper", "Shopper"))
            {
                other.Send(TCPGameServerCmds.CMD_SPR_NEW_SECRESTORE_INFO, other.Role.RoleID.ToString());
                Assert.InRange(other.NextProto<SecreStoreInfo>(TCPGameServerCmds.CMD_SPR_NEW_SECRESTORE_INFO).milTime, whole - 3000, whole);
            }
        }
    }
}
