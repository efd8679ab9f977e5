/*
 * Has no fields; it provides only a parameterless constructor.
 */
namespace AldaRix.GameEngine.Data
{
    /// <summary>
    /// 场景数据
    /// </summary>
    public class SceneData
    {
        public SceneData()
        {
        }
    }
}
