// Stand-in for the game engine's Screen: the size of a window the host never opens.
namespace UnityEngine
{
    public class Screen
    {
        private static int s_Width = 1280;
        private static int s_Height = 720;

        public static bool fullScreen;

        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;

        public static int width
        {
            get { return s_Width; }
        }

        public static int height
        {
            get { return s_Height; }
        }

        /// <summary>
        /// Applied at once here; Unity applies a new resolution when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
            fullScreen = fullscreen;
        }
    }

    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
        Landscape = 3
    }
}
