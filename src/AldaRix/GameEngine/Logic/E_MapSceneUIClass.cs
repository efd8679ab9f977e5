using AldaRix.GameFramework.Logic;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Map scene classes under the names some windows use, as the SceneUIClasses values that
    /// Global.GetMapSceneUIClass gives.
    /// </summary>
    public static class E_MapSceneUIClass
    {
        public const SceneUIClasses Normal = SceneUIClasses.Normal;
        public const SceneUIClasses E_MapSceneUIClass_City = SceneUIClasses.City;
    }
}
