using System;
using System.Collections.Generic;
using AldaRix.Drawing;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Utilities;
using Server.Tools.AStarEx;
using UnityEngine;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Walks one sprite along a path of map cells, a frame at a time, at 200 centimetres a second
    /// times the sprite's MoveSpeed and SimpleMoveSpeedRate, facing where it goes; at the end it
    /// stands on the destination and calls Completed. Path holds the start cell first.
    /// </summary>
    public class StoryBoard
    {
        private const float BaseSpeed = 200f;
        private static readonly Dictionary<int, StoryBoard> s_Boards = new Dictionary<int, StoryBoard>();
        private static Driver s_Driver;

        private class Driver : MonoBehaviour
        {
            private void Update()
            {
                foreach (StoryBoard sb in new List<StoryBoard>(s_Boards.Values))
                {
                    sb.Step(Time.deltaTime);
                }
            }
        }

        public Action<StoryBoard> Completed;
        public double SimpleMoveSpeedRate = 1.0;
        public bool isTeleport;
        public bool NoAction;
        private GSprite mSprite;
        private int mGridSizeX;
        private int mGridSizeY;
        private Point mTo;
        private int mIndex;
        private int mStopIndex = -1;
        private bool mStopped = true;

        private StoryBoard(int roleID)
        {
            RoleID = roleID;
            Path = new List<ANode>();
        }

        public int RoleID { get; private set; }

        public List<ANode> Path { get; private set; }

        public static StoryBoard GetInstance(int roleID)
        {
            StoryBoard sb;
            if (!s_Boards.TryGetValue(roleID, out sb))
            {
                sb = new StoryBoard(roleID);
                s_Boards[roleID] = sb;
            }
            if (!s_Driver)
            {
                GameObject go = new GameObject("StoryBoard");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_Driver = go.AddComponent<Driver>();
            }
            return sb;
        }

        public static StoryBoard FindStoryBoard(int roleID)
        {
            StoryBoard sb;
            s_Boards.TryGetValue(roleID, out sb);
            return sb;
        }

        public static bool ContainStoryBoard(int roleID)
        {
            return s_Boards.ContainsKey(roleID);
        }

        public static void RemoveStoryBoard(int roleID)
        {
            s_Boards.Remove(roleID);
        }

        public static void ClearStoryBoard()
        {
            s_Boards.Clear();
        }

        /// <summary>
        /// Stops a walk: at once when stopIndex is negative or already passed, else on reaching
        /// that path index. Gives the path index it stops at, -1 when there is no walk.
        /// </summary>
        public static int StopStoryBoard(int roleID, int stopIndex = -1)
        {
            StoryBoard sb = FindStoryBoard(roleID);
            if (sb == null || sb.mStopped)
            {
                return -1;
            }
            if (stopIndex < 0 || stopIndex < sb.mIndex)
            {
                sb.mStopped = true;
                return sb.mIndex - 1;
            }
            sb.mStopIndex = stopIndex;
            return stopIndex;
        }

        public static void CallBack(int roleID)
        {
            StoryBoard sb = FindStoryBoard(roleID);
            if (sb != null && sb.Completed != null)
            {
                sb.Completed(sb);
            }
        }

        /// <summary>
        /// Starts the walk from the sprite's cell along path to (toX, toY) in centimetres, as far
        /// along as elapsedTicks (milliseconds) already took it.
        /// </summary>
        public void Start(GSprite sprite, List<ANode> path, int gridSizeX, int gridSizeY, int toX, int toY, int elapsedTicks, bool simple)
        {
            mSprite = sprite;
            mGridSizeX = gridSizeX;
            mGridSizeY = gridSizeY;
            mTo = new Point(toX, toY);
            Path = new List<ANode>();
            Path.Add(new ANode(sprite.Coordinate.X / gridSizeX, sprite.Coordinate.Y / gridSizeY));
            Path.AddRange(path);
            mIndex = 1;
            mStopIndex = -1;
            mStopped = false;
            if (elapsedTicks > 0)
            {
                Step(elapsedTicks / 1000f);
            }
        }

        public int GetCurPathIndex()
        {
            return mIndex;
        }

        public bool IsStopped()
        {
            return mStopped;
        }

        /// <summary>
        /// The centre of the path's cell; the last cell's, the destination given where it lies in that cell (a
        /// step of the stick, GScene.RunTo and WalkTo, gives the cell itself: the walk ends at its centre).
        /// </summary>
        private Point Target(int index)
        {
            if (index >= Path.Count - 1 && mTo.X / mGridSizeX == Path[index].x && mTo.Y / mGridSizeY == Path[index].y)
            {
                return mTo;
            }
            return new Point(Path[index].x * mGridSizeX + mGridSizeX / 2, Path[index].y * mGridSizeY + mGridSizeY / 2);
        }

        private void Step(float seconds)
        {
            if (mStopped || mSprite == null)
            {
                return;
            }
            float distance = BaseSpeed * (float)(mSprite.MoveSpeed * SimpleMoveSpeedRate) * seconds;
            Point pos = mSprite.Coordinate;
            float x = pos.X;
            float y = pos.Y;
            while (distance > 0f && mIndex < Path.Count)
            {
                Point target = Target(mIndex);
                float dx = target.X - x;
                float dy = target.Y - y;
                float left = Mathf.Sqrt(dx * dx + dy * dy);
                if (left > distance)
                {
                    x += dx * distance / left;
                    y += dy * distance / left;
                    mSprite.Direction = MovingUtils.GetDirectionByAspect(target.X, target.Y, (int)x, (int)y);
                    break;
                }
                distance -= left;
                x = target.X;
                y = target.Y;
                if (mIndex == mStopIndex)
                {
                    mStopped = true;
                    break;
                }
                mIndex++;
            }
            mSprite.Coordinate = new Point((int)x, (int)y);
            if (!mStopped && mIndex >= Path.Count)
            {
                mStopped = true;
                s_Boards.Remove(RoleID);
                if (Completed != null)
                {
                    Completed(this);
                }
            }
        }
    }
}
