using AldaRix.Drawing;

namespace AldaRix.GameEngine.Logic {
    /// <summary>
    /// Point转换为Section二维索引的结构
    /// </summary>
    public class Point2Section {
        /// <summary>
        /// Section二维索引的第一维
        /// </summary>
        public int x = -1;

        /// <summary>
        /// Section二维索引的第二维
        /// </summary>
        public int y = -1;

        /// <summary>
        /// Section的序号
        /// </summary>
        public int sectionNo = 0;
    }
}
