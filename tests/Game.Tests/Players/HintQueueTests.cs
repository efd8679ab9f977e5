using System.Linq;
using Game.Tests.World;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;
using UnityEngine;
using Xunit;
using static Game.Tests.Copies.CopiesTests;
using static Game.Tests.Login.Touch;

namespace Game.Tests.Players
{
    // The hint queue on the main screen, with Walker (InWorld) in no team: a class of its own, as the other players'
    // tests put Walker in a team, and leaving it is not this part's.
    public class HintQueueTests(InWorld world) : IClassFixture<InWorld>
    {
        [Fact]
        public void AnotherPlayersTeamInvitationShowsItsIconInTheHintQueueWhoseTouchOpensTheInvitations()
        {
            world.EnterWorld();
            using (OtherPlayer rival = new OtherPlayer(world.Servers, "rival", "Rival"))
            {
                rival.Send(TCPGameServerCmds.CMD_SPR_NEW_TEAM_CREATE, rival.Role.RoleID + ":0:0:0:0");
                rival.Next(TCPGameServerCmds.CMD_SPR_NEW_TEAM_DATA);
                rival.Send(TCPGameServerCmds.CMD_SPR_NEW_TEAM_INVITE, rival.Role.RoleID + ":" + Global.Data.RoleID);

                HintQueueUILogic queue = GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
                Assert.True(RunUntil(() => queue.aTmUIPanel.transform.Find("BotActivityBtn_2").gameObject.activeInHierarchy));
                Click(queue, "BotActivityBtn_2");

                TeamAskListUILogic ask = Window<TeamAskListUILogic>(E_UIWindows_Type.E_UIWindows_TeamNewAsk);
                Assert.True(RunUntil(() => ask.isOpen() && ask.isUILoadFinish));
                Assert.Equal("Rival", TeamUIManager.TeamBeInvitedData.Single().ByRoleName);
                Assert.False(queue.aTmUIPanel.transform.Find("BotActivityBtn_2").gameObject.activeSelf);
                ask.Close();
            }
        }

        // The equipment hint on the queue's fourth button, its message box confirmed: the mall opens and the hint leaves
        // the queue.
        [Fact]
        public void TheFourthButtonsEquipmentHintConfirmedOpensTheMallAndLeavesTheQueue()
        {
            world.EnterWorld();
            HintQueueUILogic queue = GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
            queue.AddNewHint(HintQueueUILogic.HintTypes.EquipInvalid);
            queue.ProcessHintQueue(true);
            Click(queue, "BotActivityBtn_4");
            Press("Msgbox/BtnOk");

            SelroRel mall = Window<SelroRel>(E_UIWindows_Type.E_UIWindow_BaseStore);
            Assert.True(RunUntil(() => mall != null && mall.isOpen()));
            Assert.False(queue.aTmUIPanel.transform.Find("BotActivityBtn_4").gameObject.activeSelf);
            mall.Close();
        }

        // A skill used to the full, routed into the queue: its hint takes the second button with its label.
        [Fact]
        public void ASkillUsedToTheFullShowsItsHintOnTheSecondButton()
        {
            world.EnterWorld();
            HintQueueUILogic queue = GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
            queue.OnSkillUsedNumFull(1);

            Transform button = queue.aTmUIPanel.transform.Find("BotActivityBtn_2");
            Assert.True(button.gameObject.activeSelf);
            Assert.Equal("STR_JINENGSHENGJI6425", button.GetComponent<TMButton>().Label.text);
            queue.OnSkillUsedNumFull(0);
            Assert.False(button.gameObject.activeSelf);
        }

        // A second transfer request comes while the first's dialog is open and takes the button; refusing the first
        // drops the first's hint and leaves the second's on the button.
        [Fact]
        public void RefusingATransferWhileAnotherHasComeDropsTheOneRefused()
        {
            world.EnterWorld();
            HintQueueUILogic queue = GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
            ReqChuanGongData first = new ReqChuanGongData { FromRoleID = 7, FromRoleName = "Rival", ToRoleID = Global.Data.RoleID };
            ReqChuanGongData second = new ReqChuanGongData { FromRoleID = 8, FromRoleName = "Mira", ToRoleID = Global.Data.RoleID };
            queue.AddNewHint(HintQueueUILogic.HintTypes.ChuanGong, first);
            Click(queue, "BotActivityBtn_2");
            Assert.True(RunUntil(() => Shown("Msgbox/BtnCancel") != null));
            queue.AddNewHint(HintQueueUILogic.HintTypes.ChuanGong, second);
            Press("Msgbox/BtnCancel");

            Assert.Same(second, queue.HintList2.Single().Tag);
            Assert.True(queue.aTmUIPanel.transform.Find("BotActivityBtn_2").gameObject.activeSelf);
            queue.RemoveHint(HintQueueUILogic.HintTypes.ChuanGong, true);
        }
    }
}
