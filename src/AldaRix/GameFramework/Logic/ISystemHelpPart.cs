using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// 系统引导部件接口
    /// </summary>
    public interface ISystemHelpPart
    {
        /// <summary>
        /// 获取某个场景部件的边界
        /// </summary>
        /// <param name="id">编号</param>
        /// <returns></returns>
        Bounds GetBounds(int id);

        /// <summary>
        /// 接任务的前奏
        /// </summary>
        void PreWizardExec();

        /// <summary>
        /// 执行动作
        /// </summary>
        /// <param name="id">编号</param>
        /// <param name="param">参数</param>
        /// <returns>返回值</returns>
        object DoAction(int id, int param);

        /// <summary>
        /// 获取部件的ID
        /// </summary>
        /// <returns>部件的唯一ID</returns>
        int GetPartID();
    }
}
