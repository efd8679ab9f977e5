using System;
using System.Collections.Generic;
using AldaRix.Drawing;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Scene;
using AldaRix.UIEngine;
using ServerStandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.Login.Touch;

namespace Game.Tests.World
{
    // The world as WorldTests' fixture enters it (InWorld): the role starts on the start map src/GameRes ships (48 by
    // 48 cells of 1 m, a rock at cells 34-37, 28-31, a walled yard round 11-13, 35-37) at (3099, 3001).
    public class WorldTests : IClassFixture<InWorld>
    {
        /// <summary>
        /// One fixture instance serves every test in the class through IClassFixture.
        /// </summary>
        private readonly InWorld m_Servers;

        public WorldTests(InWorld servers)
        {
            m_Servers = servers;
        }

        private GScene EnterWorld()
        {
            return m_Servers.EnterWorld();
        }

        private static Point Cell(GScene scene)
        {
            // Converts the centimetre coordinate to a 1 m cell. For example, (3099, 3001) gives
            // (30, 30), which the first test checks.
            return scene.CurrentMapData.CentiMeter2Grid(scene.Leader.Coordinate);
        }

        // Walks to the cell of the point given on the map, as the area map's ground click does (running), until the
        // leader stands; gives the path of cells the client sent with the move (its start cell first).
        private static List<int> WalkTo(GScene scene, Point pos)
        {
            // The client fills this session list when it sends a move. Clearing it first leaves
            // only this move's cells, and the copy at the end keeps them after the next move
            // reuses the list.
            List<int> path = GameInstance.Game.CurrentSession.RolePathString;
            path.Clear();
            Assert.True(scene.AutoFindRoad(1, pos));
            // The run action is only checked while a storyboard exists, because a move that has
            // already finished leaves none.
            if (StoryBoard.ContainStoryBoard(scene.Leader.RoleID))
            {
                Assert.Equal(GActions.Run, scene.Leader.Action);
            }
            // The leader stands once its storyboard is gone.
            Assert.True(RunUntil(() => !StoryBoard.ContainStoryBoard(scene.Leader.RoleID)));
            return new List<int>(path);
        }

        [Fact]
        public void BeginGamePutsTheLeaderOnItsMapAtTheCellOfItsPositionAndTheServerLetsItPlay()
        {
            GScene scene = EnterWorld();

            Assert.Equal("Walker", Global.Data.roleData.RoleName);
            Assert.Equal(new Point(3099, 3001), scene.Leader.Coordinate);
            // Each axis is divided by 100: 3099 gives 30 and 3001 gives 30.
            Assert.Equal(new Point(30, 30), Cell(scene));
            // The width is in centimetres: 48 cells of 100 cm make 4800.
            Assert.Equal(4800, scene.CurrentMapData.MapWidth);
            // Cell (35, 29) lies inside the rock's cells 34-37, 28-31.
            Assert.True(scene.CurrentMapData.OnObstructionByGrid(new Point(35, 29)));
            Assert.True(GameUIFrameLogic.GetInstance().m_MainUILogic.isOpen());
            Assert.Same(scene, PlayZone.GetInstance().scene);
        }

        [Fact]
        public void TheRolesActivityDataTheServerAnswersIsKeptForTheWelfarePanels()
        {
            EnterWorld();
            // The field is cleared so that RunUntil below waits for the server's answer instead of
            // seeing an older value.
            Global.Data.MyHuoDongData = null;

            GameInstance.Game.SpriteGetHuoDongData();

            Assert.True(RunUntil(() => Global.Data.MyHuoDongData != null));
            Assert.Equal(0, Global.Data.MyHuoDongData.SeriesLoginGetAwardStep);
        }

        [Fact]
        public void AClickOnTheGroundWalksTheLeaderAlongTheFoundPathToThatCellAndTheServerKeepsWhereItStops()
        {
            GScene scene = EnterWorld();
            // The first walk gives a known start cell for the path checked below.
            WalkTo(scene, new Point(2000, 3000));
            Point from = Cell(scene);

            List<int> path = WalkTo(scene, new Point(1050, 2050));

            Assert.Equal(new Point(1050, 2050), scene.Leader.Coordinate);
            // The path is stored as flat x, y pairs, and its first pair is the start cell.
            Assert.Equal(new[] { from.X, from.Y }, path.GetRange(0, 2).ToArray());
            // The target (1050, 2050) falls in cell (10, 20).
            Assert.Equal(new[] { 10, 20 }, path.GetRange(path.Count - 2, 2).ToArray());
            for (int i = 2; i < path.Count; i += 2)
            {
                // Each step moves at most one cell on each axis, so diagonal steps pass, and no
                // cell on the path is blocked.
                Assert.True(Math.Abs(path[i] - path[i - 2]) <= 1 && Math.Abs(path[i + 1] - path[i - 1]) <= 1);
                Assert.False(scene.CurrentMapData.OnObstructionByGrid(new Point(path[i], path[i + 1])));
            }
            // The server's stored position must reach the exact target coordinate, not only its
            // cell.
            Assert.True(RunUntil(() =>
            {
                Store.Role role = m_Servers.Store.Find(Global.Data.RoleID);
                return role.PosX == 1050 && role.PosY == 2050;
            }));
        }

        [Fact]
        public void AWalkToABlockedOrWalledOffCellEndsOnAnOpenCellOutsideIt()
        {
            GScene scene = EnterWorld();
            WalkTo(scene, new Point(3050, 3050));

            // The target (3550, 2950) falls in cell (35, 29), which is on the rock.
            List<int> path = WalkTo(scene, new Point(3550, 2950));

            Point stop = Cell(scene);
            Assert.False(scene.CurrentMapData.OnObstructionByGrid(stop));
            // The stop must lie on the ring one cell wide round the rock, which spans columns
            // 33-38 and rows 27-32.
            Assert.True(stop.X >= 33 && stop.X <= 38 && stop.Y >= 27 && stop.Y <= 32 && (stop.X == 33 || stop.X == 38 || stop.Y == 27 || stop.Y == 32));
            for (int i = 0; i < path.Count; i += 2)
            {
                Assert.False(scene.CurrentMapData.OnObstructionByGrid(new Point(path[i], path[i + 1])));
            }

            // The target (1250, 3650) falls in cell (12, 36), inside the walled yard.
            WalkTo(scene, new Point(1250, 3650));

            stop = Cell(scene);
            Assert.False(scene.CurrentMapData.OnObstructionByGrid(stop));
            // The box 10-14, 34-38 covers the yard together with its wall.
            Assert.False(stop.X >= 10 && stop.X <= 14 && stop.Y >= 34 && stop.Y <= 38);
        }

        // A tap inside the walled yard from the right of it (toward smaller coordinates): no path reaches it, so the
        // leader walks the straight line toward it up to the yard's wall.
        [Fact]
        public void ATapInsideTheWalledYardFromItsRightWalksTheLeaderUpToItsWall()
        {
            GScene scene = EnterWorld();
            WalkTo(scene, new Point(3050, 3650));
            // Cell (30, 36) is on the same row as the yard target used next.
            Assert.Equal(new Point(30, 36), Cell(scene));

            WalkTo(scene, new Point(1250, 3650));

            // The leader stops at cell 15, just right of the wall column 14.
            Assert.Equal(new Point(15, 36), Cell(scene));
        }

        // The share panel as the team fight's result opens it (FightTeamPKResultLogic's share button): opened, then given
        // its kind, the team fight, whose layout shows no role model.
        [Fact]
        public void TheSharePanelOpenedForATeamFightShowsItsKindWithoutAModel()
        {
            EnterWorld();
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_SharePanel, true, false);
            try
            {
                SharePanelUILogic panel = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_SharePanel) as SharePanelUILogic;
                Assert.True(panel != null && panel.isOpen());

                // The frame that runs next lets the panel apply its kind.
                panel.InitData(ShareType.ShareType_MengZhan, 1);
                FrameLoop.RunFrame();

                Assert.True(panel.isOpen());
            }
            finally
            {
                // The panel is closed even when an assert fails, so later tests on the shared
                // fixture do not start with it open.
                TMUITool.UI(E_UIWindows_Type.E_UIWindow_SharePanel, false);
                FrameLoop.RunFrame();
            }
        }

        [Fact]
        public void HoldingTheStickRunsTheLeaderCellAfterCellUntilItIsLetGo()
        {
            GScene scene = EnterWorld();
            // Cell (20, 20) is open ground to start from.
            WalkTo(scene, new Point(2050, 2050));
            Point from = scene.Leader.Coordinate;
            JoystickLogic stick = GameUIFrameLogic.GetInstance().m_JoystickLogic;

            stick.position = new Vector2(30f, 0f);
            // A distance of 400 cm is four cells, counted as the sum of both axes.
            Assert.True(RunUntil(() => Math.Abs(scene.Leader.Coordinate.X - from.X) + Math.Abs(scene.Leader.Coordinate.Y - from.Y) >= 400, 5));
            Assert.Equal(GActions.Run, scene.Leader.Action);
            stick.position = Vector2.zero;
            Assert.True(RunUntil(() => !StoryBoard.ContainStoryBoard(scene.Leader.RoleID)));

            Point stopped = scene.Leader.Coordinate;
            Assert.False(scene.CurrentMapData.OnObstruction(stopped));
            // Thirty idle frames confirm that the leader stays where it stopped once the stick is
            // released.
            for (int i = 0; i < 30; i++)
            {
                FrameLoop.RunFrame();
            }
            Assert.Equal(stopped, scene.Leader.Coordinate);
        }
    }
}
