using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using ServerStandIn;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.World
{
    // The walk to another map: the portals of every map's teleports.xml in Global.Data.MapTeleportsDict, on
    // a role holding task 6 done (stubs/GameServer/seed.crossmap.json), handed in to NPC 56500 on map 200.
    public class CrossMapTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_Servers;

        public CrossMapTests(InWorld servers)
        {
            m_Servers = servers;
            m_Servers.Seed = new Seed { Tasks = new List<Seed.SeedTask> { new Seed.SeedTask { TaskID = 6, Val1 = 1 } } };
        }

        // The tracker's touch walks the leader through map 1's portal to map 200, where it walks on to NPC 56500 and
        // its dialogue opens.
        [Fact]
        public void TheTrackersTouchWalksThroughThePortalToTheOtherMapsNPC()
        {
            m_Servers.EnterWorld();
            Assert.Equal(1, Global.Data.roleData.MapCode);
            Global.Data.npcData = null;

            Click(GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic, "TaskTransform/TaskScrollView/TaskTable/A|MainTaskInfo");

            NPCDialogUILogic dialogue = Window<NPCDialogUILogic>(E_UIWindows_Type.E_UIWindows_NPCDialogUI);
            Assert.True(RunUntil(() => dialogue.isOpen() && dialogue.isUILoadFinish && Global.Data.npcData != null));
            Assert.Equal(200, Global.Data.roleData.MapCode);
            Assert.Equal(56500, Global.Data.npcData.ExtensionID);
        }
    }
}
