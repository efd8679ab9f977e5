// Stand-in for the Pandora in-game events SDK: whether it was started against the live environment.
namespace com.tencent.pandora
{
    public class PandoraSettings
    {
        public static bool IsProductEnvironment;
    }
}
