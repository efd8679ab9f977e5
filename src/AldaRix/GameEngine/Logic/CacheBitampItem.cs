/*
 * Caches an array of bitmap streams and records when it was last read, so a holder can tell how
 * long the entry has gone unused.
 */
using System.IO;
using AldaRix.GameEngine.Network.Tools;

namespace AldaRix.GameEngine.Logic {
    /// <summary>
    /// 位图缓存条目
    /// </summary>
    public class CacheBitampItem {
        /// <summary>
        /// 最后访问的时间
        /// </summary>
        private long _LastAccessTick;

        /// <summary>
        /// 最后访问的时间
        /// </summary>
        public long LastAccessTick {
            get { return _LastAccessTick; }
        }

        /// <summary>
        /// 图片位图
        /// </summary>
        private Stream[] _BitmapList;

        /// <summary>
        /// 图片位图
        /// </summary>
        public Stream[] BitmapList {
            get {
                // Only reading the array refreshes the stamp. Assigning it does not, and the stamp
                // stays 0 until the first read.
                _LastAccessTick = TimeManager.GetCorrectLocalTime();
                return _BitmapList;
            }

            set { _BitmapList = value; }
        }
    }
}
