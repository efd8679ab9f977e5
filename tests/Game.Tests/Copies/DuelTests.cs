using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Game.Tests.Players;
using Server.Data;
using ServerStandIn;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Copies
{
    public partial class CopiesTests
    {
        // The leader carried by the servers to the place, once the map is loaded.
        private void Carry(int mapCode, int posX, int posY)
        {
            ServerStandIn.World.ChangeMap(Leader.ConnectionOf(m_World.Servers, Global.Data.RoleID), mapCode, posX, posY);
            Assert.True(RunUntil(() => OnMap(mapCode) && Global.Data.roleData.PosX == posX));
        }

        // The leader in the safe middle of map 20, a town (the only scene class whose actions on a role offer the duel),
        // and Duelist, a second player, beside it once the map shows it.
        private OtherPlayer DuelistInTown()
        {
            Carry(20, 2450, 2450);
            Store.Role before = m_World.Store.FindByName(m_World.Settings.ServerId, "Duelist");
            Assert.True(before == null || RunUntil(() => ObjectsManager.FindSprite(before.RoleID) == null));
            OtherPlayer duelist = new OtherPlayer(m_World.Servers, "duelist", "Duelist", r =>
            {
                r.MapCode = 20;
                r.PosX = 2550;
                r.PosY = 2450;
            });
            Assert.True(RunUntil(() => ObjectsManager.FindSprite(duelist.Role.RoleID) != null));
            return duelist;
        }

        // The duel from the actions on Duelist: the invitation reaches it with the leader's name and level, and its
        // acceptance carries both to the duel's map (Challenge.xml's row: map 45400, a Challenge map, each at its birth
        // point) and, the duel's time over, back to the town.
        [Fact]
        public void ADuelInvitationReachesTheOtherPlayerAndItsAcceptanceCarriesBothToTheDuelsMap()
        {
            RoleData leader = Global.Data.roleData;
            int fromMap = leader.MapCode, fromX = leader.PosX, fromY = leader.PosY;
            try
            {
                using (OtherPlayer duelist = DuelistInTown())
                {
                    PlayZone.GetInstance().LeftButtonClickOnSprite(null, new SpriteNotifyEventArgs { RoleID = duelist.Role.RoleID, SpriteType = GSpriteTypes.Other });
                    Assert.True(RunUntil(() => Shown("QieCuoBtn") != null));

                    Press("QieCuoBtn");

                    ChallengeInviteData invitation = duelist.NextProto<ChallengeInviteData>(TCPGameServerCmds.CMD_SPR_CHALLENGE_INVITE);
                    Assert.Equal(Global.Data.RoleID, invitation.roleId);
                    Assert.Equal("Walker", invitation.roleName);
                    Assert.Equal(10, invitation.roleLevel);
                    duelist.Send(TCPGameServerCmds.CMD_SPR_CHALLENGE_RESPONSE, string.Join(":", duelist.Role.RoleID, Global.Data.RoleID, 1, 0));
                    Assert.True(RunUntil(() => OnMap(45400)));
                    Assert.Equal(SceneUIClasses.Challenge, Global.GetMapSceneUIClass(-1));
                    Assert.Equal(2000, Global.Data.roleData.PosX);
                    SCMapChange carried = duelist.NextProto<SCMapChange>(TCPGameServerCmds.CMD_SPR_TRANSPORT);
                    Assert.Equal(45400, carried.NewMapCode);
                    Assert.Equal(2800, carried.ToNewMapX);
                    Assert.True(RunUntil(() => OnMap(20)));
                    Assert.Equal(20, duelist.NextProto<SCMapChange>(TCPGameServerCmds.CMD_SPR_TRANSPORT).NewMapCode);
                }
            }
            finally
            {
                Carry(fromMap, fromX, fromY);
            }
        }

        // An invitation received opens the duel window on the inviter; refused there, the window closes, and the
        // invitation, ended, can no longer be accepted: no one is carried.
        [Fact]
        public void AnInvitationRefusedClosesTheDuelWindowAndCanNoLongerBeAccepted()
        {
            RoleData leader = Global.Data.roleData;
            int fromMap = leader.MapCode, fromX = leader.PosX, fromY = leader.PosY;
            try
            {
                using (OtherPlayer duelist = DuelistInTown())
                {
                    duelist.Send(TCPGameServerCmds.CMD_SPR_CHALLENGE_INVITE, string.Join(":", duelist.Role.RoleID, Global.Data.RoleID, 0, duelist.Role.ZoneID, false));
                    QieCuoLogic window = Window<QieCuoLogic>(E_UIWindows_Type.E_UIWindows_QieCuoUI);
                    Assert.True(RunUntil(() => window.isOpen() && Shown("NameLb") != null && Text("NameLb") == "Duelist"));

                    Press("QieCuoBtnCancel");

                    Assert.True(RunUntil(() => !window.isOpen()));
                    Assert.Empty(Global.Data.qieCuoQueue);
                    GameInstance.Game.SendQieCuoConfirmRequest(duelist.Role.RoleID, true, false);
                    RunUntil(() => false, 2);
                    Assert.Equal(20, Global.Data.roleData.MapCode);
                }
            }
            finally
            {
                Carry(fromMap, fromX, fromY);
            }
        }
    }
}
