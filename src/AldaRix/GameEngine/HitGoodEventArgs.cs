/*
 * Event data for hitting a goods item, adding a page index and an X/Y position.
 */
using AldaRix.GameEngine.Data;
using UnityEngine;

namespace AldaRix.GameEngine
{
    public class HitGoodEventArgs : BaseEventArgs
    {
        public static readonly HitGoodEventArgs Empty;
        public int pageIndex { get; set; }
        public int posX { get; set; }
        public int posY { get; set; }
    }
}
