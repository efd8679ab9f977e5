using System.Collections.Generic;

namespace AldaRix.GameEngine.Logic {
    /// <summary>
    /// 视口刷新所需的3D对象信息
    /// </summary>
    public class Caching3DSubObjectsItem {
        /// <summary>
        /// 空的模型
        /// </summary>
        public List<string> emtpyObjectNames;

        /// <summary>
        /// 有的模型
        /// </summary>
        public List<List<string>> subObjectsList;
    }
}
