/*
 * Runs the path finder on small byte grids and checks what it returns. Finder builds a fresh
 * finder with fixed settings for each call, and OpenGrid builds the open grid that each test then
 * blocks in places. The first test walks the returned path from the start and checks every step.
 * The second test checks that a fully cut grid gives null.
 */
using System;
using System.Collections.Generic;
using AldaRix.Drawing;
using AldaRix.Tools.AStar;
using Xunit;

namespace Game.Tests.Base
{
    // The scene's path finder over an obstruction grid as GScene.FindPath sets it up: 1 is open
    // ground, 0 a map obstacle, 2 a light curtain (both block, by MovingUtils.IsObstruct).
    public class PathFinderFastTests
    {
        /// <summary>
        /// A new finder is built for every search, so no setting or search state carries over from
        /// one test to the next.
        /// </summary>
        private static PathFinderFast Finder(byte[,] grid)
        {
            PathFinderFast finder = new PathFinderFast(grid) { Formula = HeuristicFormula.Manhattan };
            finder.Diagonals = true;
            finder.HeuristicEstimate = 2;
            finder.ReopenCloseNodes = true;
            finder.SearchLimit = int.MaxValue;
            finder.Punish = null;
            // Takes the larger grid side, so both 8 by 8 grids here give 8.
            finder.MaxNum = Math.Max(grid.GetLength(0), grid.GetLength(1));
            finder.EnablePunish = false;
            return finder;
        }

        private static byte[,] OpenGrid(int size)
        {
            // The grid is indexed [x, y], as the tests and the path's X and Y read it.
            byte[,] grid = new byte[size, size];
            for (int x = 0; x < size; x++)
            {
                for (int y = 0; y < size; y++)
                {
                    grid[x, y] = 1;
                }
            }
            return grid;
        }

        [Fact]
        public void WalksAroundObstaclesAndCurtainsStepByStepToTheEnd()
        {
            byte[,] grid = OpenGrid(8);
            // Column x = 3 is blocked for y 0 to 6, so its only open cell is (3, 7), and every
            // path from (0, 0) to (7, 7) must cross there.
            for (int y = 0; y < 7; y++)
            {
                grid[3, y] = 0;
            }
            // Curtains at (5, 5), (5, 6) and (5, 7) block the lower part of column 5. After
            // crossing at (3, 7), the path must climb to y 4 or less to pass x = 5, then come back
            // down to (7, 7).
            grid[5, 5] = 2;
            grid[5, 6] = 2;
            grid[5, 7] = 2;

            List<PathFinderNode> path = Finder(grid).FindPath(new Point(0, 0), new Point(7, 7));

            Assert.NotNull(path);
            // The last node must be the end, so the list runs from start to end.
            Assert.Equal(new Point(7, 7), new Point(path[path.Count - 1].X, path[path.Count - 1].Y));
            // The walk starts from the start point, which is not in the list. A first node equal
            // to (0, 0) would fail the NotEqual below, so the list must hold only the steps after
            // the start.
            Point previous = new Point(0, 0);
            foreach (PathFinderNode node in path)
            {
                // With diagonals on, each step may change X and Y by at most one each.
                Assert.True(Math.Abs(node.X - previous.X) <= 1 && Math.Abs(node.Y - previous.Y) <= 1);
                Assert.NotEqual(previous, new Point(node.X, node.Y));
                // Every cell the path touches must be open ground, never 0 or 2.
                Assert.Equal(1, grid[node.X, node.Y]);
                previous = new Point(node.X, node.Y);
            }
            // Proves the path crossed the wall through its single gap.
            Assert.Contains(path, n => n.X == 3 && n.Y == 7);
        }

        [Fact]
        public void GivesNullWhenTheEndIsWalledOff()
        {
            byte[,] grid = OpenGrid(8);
            for (int y = 0; y < 8; y++)
            {
                // Even rows get an obstacle and odd rows a curtain, so all eight cells of column 4
                // block, and no diagonal step can slip past. For example, y = 0 gives 0 and y = 1
                // gives 2.
                grid[4, y] = y % 2 == 0 ? (byte)0 : (byte)2;
            }

            // Start (1, 1) and end (6, 6) lie on opposite sides of the blocked column, so no path
            // exists.
            Assert.Null(Finder(grid).FindPath(new Point(1, 1), new Point(6, 6)));
        }
    }
}
