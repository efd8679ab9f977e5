using AldaRix.Drawing;
using AldaRix.GameEngine.GameCore;
using UnityEngine;

namespace AldaRix.GameEngine.Interface
{
    /// <summary>
    /// 游戏中所经常处理的对象在这里统一定义
    /// 只要游戏对象继接了本接口就可以放到游戏对象管理器里
    /// 从而做到统一绘制和管理的目的
    /// </summary>
    public interface IObject
    {
        /// <summary>
        /// Name and Coordinate are settable; The3DGameObject is read-only.
        /// </summary>
        string Name { get; set; }
        GameObject The3DGameObject { get; }        
        Point Coordinate { get; set; }

        /// <summary>
        /// 当对象加入场景系统时调用
        /// </summary>
        void Start();

        /// <summary>
        /// 显示对象
        /// </summary>
        void ShowObject();

        /// <summary>
        /// 对象隐藏
        /// </summary>
        void HideObject();
        
        /// <summary>
        /// 当对象离开当前场景时调用
        /// </summary>
        void Destroy();

        /// <summary>
        /// 每帧调用一次
        /// </summary>
        void OnFrameRender();
    }
}
