using AldaRix.Drawing;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Scene;
using Game.Tests.World;
using UnityEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.MainScreen
{
    // The stick at the map's edge (InWorld): the shipped grid's outer cells are blocked, as the scene's CanWalk counts
    // on (it checks no cell below 0), so the leader pushed toward the map's corner stays on its open cells.
    public class MapEdgeTests : IClassFixture<InWorld>
    {
        private readonly InWorld m_World;

        public MapEdgeTests(InWorld world)
        {
            m_World = world;
        }

        // Walked beside the corner (0, 0) of map 1, the stick pushed down (-X -Y on the map) for two seconds: the leader
        // runs up to the edge and no further; lifted, it stands in the middle of an open cell next to the edge.
        [Fact]
        public void TheStickPushedTowardTheMapsCornerStopsTheLeaderAtTheEdge()
        {
            GScene scene = m_World.EnterWorld();
            Assert.True(scene.AutoFindRoad(1, new Point(250, 250)));
            Assert.True(RunUntil(() => !StoryBoard.ContainStoryBoard(scene.Leader.RoleID)));
            GameObject knob = ClickScript.Find("MainuiJoystick/Joystick");
            Vector3 at = UICamera.currentCamera.WorldToScreenPoint(knob.transform.position);
            UICamera.lastTouchPosition = new Vector2(at.x, at.y - 20f);
            UICamera.Notify(knob, "OnPress", true);
            for (int i = 0; i < 60; i++)
            {
                FrameLoop.RunFrame();
                Point cell = scene.CurrentMapData.CentiMeter2Grid(scene.Leader.Coordinate);
                Assert.True(cell.X >= 1 && cell.Y >= 1, "the leader in cell " + cell.X + ", " + cell.Y);
            }
            UICamera.Notify(knob, "OnPress", false);
            Assert.True(RunUntil(() => !StoryBoard.ContainStoryBoard(scene.Leader.RoleID), 2));
            Point stopped = scene.Leader.Coordinate;
            Assert.Equal(new Point(50, 50), new Point(stopped.X % 100, stopped.Y % 100));
            Assert.Equal(150, System.Math.Min(stopped.X, stopped.Y));
        }
    }
}
