// Stand-in for the HTMLEngine rich-text add-on: its settings and the device it draws through.
using HTMLEngine.NGUI;

namespace HTMLEngine
{
    public class HtEngine
    {
        public static HtColor LinkHoverColor;

        public static float LinkPressedFactor;

        public static string LinkFunctionName;

        public static NGUIDevice Device;

        public static void RegisterDevice(NGUIDevice device)
        {
            Device = device;
        }
    }
}
