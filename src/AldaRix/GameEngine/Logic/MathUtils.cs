using System;
using AldaRix.Drawing;
using UnityEngine;

namespace AldaRix.GameEngine.Logic
{
    public static class MathUtils
    {
        private static readonly System.Random s_Random = new System.Random();

        public static int GMax(int a, int b)
        {
            return a > b ? a : b;
        }

        /// <summary>
        /// A number from min up to, not including, max.
        /// </summary>
        public static int GetRandomNumber(int min, int max)
        {
            return max <= min ? min : s_Random.Next(min, max);
        }

        /// <summary>
        /// The angle is in degrees.
        /// </summary>
        public static float Sin(float degrees)
        {
            return (float)Math.Sin(degrees * Math.PI / 180.0);
        }

        public static float Cos(float degrees)
        {
            return (float)Math.Cos(degrees * Math.PI / 180.0);
        }

        /// <summary>
        /// Rounds to whole units so UI widgets sit on pixels.
        /// </summary>
        public static Vector3 SnapValue(Vector3 value)
        {
            return new Vector3(Mathf.Round(value.x), Mathf.Round(value.y), Mathf.Round(value.z));
        }

        /// <summary>
        /// Facing from one map point to another (map Y is the world's z); the same points keep the
        /// current rotation.
        /// </summary>
        public static Quaternion GetRotationByTwoPoint(Point from, Point to, Quaternion current)
        {
            if (from == to)
            {
                return current;
            }
            return Quaternion.LookRotation(new Vector3(to.X - from.X, 0, to.Y - from.Y), Vector3.up);
        }
    }
}
