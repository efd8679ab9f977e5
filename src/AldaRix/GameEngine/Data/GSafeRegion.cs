using Server.Tools;
using AldaRix.Drawing;

namespace AldaRix.GameEngine.Data
{
    /// <summary>
    /// 安全区数据
    /// </summary>
    public class GSafeRegion
    {
        /// <summary>
        /// 无参数的构造函数
        /// </summary>
        public GSafeRegion()
        {
        }
        /// <summary>
        /// 获取或设置安全区的ID编号
        /// </summary>
        public int ID
        {
            get;
            set;
        }
        /// <summary>
        /// 获取或设置安全区的中心点
        /// </summary>
        public Point CenterPoint
        {
            get;
            set;
        }
        /// <summary>
        /// 获取或设置安全区的半径
        /// </summary>
        public int Radius
        {
            // Radius is an int with no range check here; zero or negative values are kept as
            // assigned.
            get;
            set;
        }
    }
}
