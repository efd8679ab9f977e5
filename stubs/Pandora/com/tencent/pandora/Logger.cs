// Stand-in for the Pandora SDK's logger: its errors go to the engine log.
namespace com.tencent.pandora
{
    public class Logger
    {
        public static void LogError(string message)
        {
            UnityEngine.Debug.LogError(message);
        }
    }
}
