/*
 * Loader holds position, size and content fields, and its close method does nothing.
 */
using UnityEngine;

namespace AldaRix.GameEngine
{
    public class Loader
    {
        public double x;
        public double y;
        public double X;
        public double Y;
        public double width;
        public double height;
        public string content;
        public void close()
        {           
        }
    }
}
