/*
 * Finds a shortest walkable route between two grid cells by A*. Cells are numbered x + y * MaxNum
 * into flat arrays of cost, parent and state, each sized MaxNum squared. An open queue keyed by
 * cost plus a Manhattan estimate picks the next cell, and BuildPath follows parent links back from
 * the end. The properties are read during each FindPath call, so they must be set before it.
 */
using System;
using System.Collections.Generic;
using AldaRix.Drawing;
using AldaRix.GameEngine.Utilities;

namespace AldaRix.Tools.AStar
{
    /// <summary>
    /// A* search over a map's obstruction grid (grid[x, y]). Cells that block the map or a light
    /// curtain are not entered; every step costs 1, plus the Punish value of the cell when
    /// EnablePunish is set.
    /// </summary>
    public class PathFinderFast
    {
        /// <summary>
        /// The four straight steps come first and the four diagonal ones after, so a loop limited
        /// to 4 leaves diagonals out.
        /// </summary>
        private static readonly int[,] s_Directions = { { 0, -1 }, { 1, 0 }, { 0, 1 }, { -1, 0 }, { 1, -1 }, { 1, 1 }, { -1, 1 }, { -1, -1 } };

        private readonly byte[,] m_Grid;

        public PathFinderFast(byte[,] grid)
        {
            m_Grid = grid;
        }

        public HeuristicFormula Formula { get; set; }

        public bool Diagonals { get; set; }

        public int HeuristicEstimate { get; set; }

        public bool ReopenCloseNodes { get; set; }

        /// <summary>
        /// The most cells the search closes before it gives up.
        /// </summary>
        public int SearchLimit { get; set; }

        public byte[,] Punish { get; set; }

        public bool EnablePunish { get; set; }

        /// <summary>
        /// The side of the square index space the cells are numbered in (x + y * MaxNum).
        /// </summary>
        public int MaxNum { get; set; }

        /// <summary>
        /// The cells from the one after start up to end, or null when end cannot be reached.
        /// </summary>
        public List<PathFinderNode> FindPath(Point start, Point end)
        {
            int width = m_Grid.GetLength(0);
            int height = m_Grid.GetLength(1);
            // MaxNum must cover both grid sides, or cell numbers would collide. A start or end off
            // the grid also gives null.
            if (!Inside(start, width, height) || !Inside(end, width, height) || MaxNum < Math.Max(width, height))
            {
                return null;
            }

            // Example: a MaxNum of 256 makes each array 65536 entries, allocated anew for every
            // call.
            int count = MaxNum * MaxNum;
            int[] g = new int[count];
            int[] parent = new int[count];
            byte[] state = new byte[count];  // 0 unseen, 1 open, 2 closed
            PriorityQueue<int, int> open = new PriorityQueue<int, int>();

            int startIndex = start.X + start.Y * MaxNum;
            int endIndex = end.X + end.Y * MaxNum;
            g[startIndex] = 0;
            parent[startIndex] = startIndex;
            state[startIndex] = 1;
            open.Enqueue(startIndex, Heuristic(start.X, start.Y, end));

            int closed = 0;
            int directions = Diagonals ? 8 : 4;
            while (open.Count > 0)
            {
                int index = open.Dequeue();
                // A cell can sit in the queue several times once a cheaper route re-queues it, so
                // entries for cells already closed are skipped.
                if (state[index] == 2)
                {
                    continue;
                }
                // The end is tested when it is removed, before the limit is counted, so a start
                // equal to the end returns an empty list.
                if (index == endIndex)
                {
                    return BuildPath(parent, startIndex, endIndex);
                }
                state[index] = 2;
                // With a SearchLimit of 0, no cell is ever expanded.
                if (++closed > SearchLimit)
                {
                    return null;
                }

                int x = index % MaxNum;
                int y = index / MaxNum;
                for (int i = 0; i < directions; i++)
                {
                    int nx = x + s_Directions[i, 0];
                    int ny = y + s_Directions[i, 1];
                    // The bounds use the grid's own size, not MaxNum.
                    if (nx < 0 || ny < 0 || nx >= width || ny >= height || !Walkable(nx, ny))
                    {
                        continue;
                    }
                    int next = nx + ny * MaxNum;
                    // Straight and diagonal steps both cost 1.
                    int newG = g[index] + 1;
                    if (EnablePunish && Punish != null)
                    {
                        newG += Punish[nx, ny];
                    }
                    // A cell already seen is updated only when the new route is strictly cheaper.
                    if (state[next] != 0 && g[next] <= newG)
                    {
                        continue;
                    }
                    // A closed cell with a cheaper route is reopened only when ReopenCloseNodes is
                    // set.
                    if (state[next] == 2 && !ReopenCloseNodes)
                    {
                        continue;
                    }
                    g[next] = newG;
                    parent[next] = index;
                    state[next] = 1;
                    // Example: newG 5 and a HeuristicEstimate of 2, three cells across and one
                    // down from the end, gives priority 5 + 2 * 4 = 13.
                    open.Enqueue(next, newG + Heuristic(nx, ny, end));
                }
            }
            return null;
        }

        private bool Walkable(int x, int y)
        {
            return !MovingUtils.IsObstruct(m_Grid[x, y], (int)(MovingUtils.ObstructType.Map | MovingUtils.ObstructType.GuangMu));
        }

        private int Heuristic(int x, int y, Point end)
        {
            // Returns the Manhattan distance times HeuristicEstimate, also when Diagonals is on.
            // An estimate of 0 orders the search by cost alone.
            return HeuristicEstimate * (Math.Abs(x - end.X) + Math.Abs(y - end.Y));
        }

        private List<PathFinderNode> BuildPath(int[] parent, int startIndex, int endIndex)
        {
            List<PathFinderNode> path = new List<PathFinderNode>();
            // Walks parent links from the end back to the start, leaving the start out, then
            // reverses them into start-to-end order.
            for (int index = endIndex; index != startIndex; index = parent[index])
            {
                path.Add(new PathFinderNode(index % MaxNum, index / MaxNum));
            }
            path.Reverse();
            return path;
        }

        private static bool Inside(Point p, int width, int height)
        {
            return p.X >= 0 && p.Y >= 0 && p.X < width && p.Y < height;
        }
    }
}
