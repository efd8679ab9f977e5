// Stand-in for the game engine's GUIStyle: the look of immediate-mode GUI text (nothing is drawn).
namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize;
    }
}
