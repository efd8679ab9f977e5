using AldaRix.GameFramework.Logic;
using UnityEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.World
{
    // The cutscene player (Super.CgCtrl) in the world (InWorld), on a cutscene put in its tables for the test: no
    // cutscene table ships in src/GameRes.
    public class CGCtrlManagerTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_World;

        public CGCtrlManagerTests(InWorld world)
        {
            m_World = world;
        }

        // Cutscene 990001: step 1 hides the building layer, step 2 shows it again.
        [Fact]
        public void ACutsceneThatHidesTheBuildingLayerGoesOnToItsLaterStepWhichShowsItAgain()
        {
            m_World.EnterWorld();
            Camera camera = MainGame._current.MainCamera;
            int building = 1 << LayerMask.NameToLayer("Building");
            var triggers = ConfigVO<CGTriggleVO>.Instance.GetData();
            var events = ConfigVO<CGEventsVO>.Instance.GetData();
            triggers[990001] = new CGTriggleVO { ID = 990001, CgCode = "990001" };
            events[990001] = new CGEventsVO { ID = 990001, StoryType = 990001, StorySortID = 1, StoryCgCode = "HideBuildLayer 1" };
            events[990002] = new CGEventsVO { ID = 990002, StoryType = 990001, StorySortID = 2, StoryCgCode = "HideBuildLayer 0" };
            try
            {
                camera.cullingMask |= building;
                Super.CgCtrl.TriggleCgEvent(990001);

                Assert.True(RunUntil(() => !Super.CgCtrl.CgIsPlaying));
                Assert.Equal(building, camera.cullingMask & building);
            }
            finally
            {
                triggers.Remove(990001);
                events.Remove(990001);
                events.Remove(990002);
                Super.CgCtrl.ClearCgItems(false);
                camera.cullingMask |= building;
            }
        }
    }
}
