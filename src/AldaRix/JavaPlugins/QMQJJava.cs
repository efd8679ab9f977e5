using UnityEngine;

namespace AldaRix.JavaPlugins
{
    /// <summary>
    /// The device facts the game reports and shows: app name, screen, device model and id, storage
    /// path, network and carrier, and the clipboard, read through the engine.
    /// </summary>
    public static class QMQJJava
    {
        private static string m_ClipBoard = string.Empty;

        public static string Telcomoper
        {
            get { return string.Empty; }
        }

        public static string NetWorkType
        {
            get { return Application.internetReachability.ToString(); }
        }

        public static string AppName()
        {
            return Application.productName;
        }

        public static int GetScreenHeight()
        {
            return Screen.height;
        }

        public static int GetMobileScreenWidth()
        {
            return Screen.width;
        }

        public static string GetAndroidMobileType()
        {
            return SystemInfo.deviceModel;
        }

        public static string GetDeviceID()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }

        public static string GetSDcardpath()
        {
            return Application.persistentDataPath;
        }

        /// <summary>
        /// 0 the machine type, 1 the operating system.
        /// </summary>
        public static string GetSystermInfo(int nType)
        {
            return nType == 0 ? SystemInfo.deviceModel : SystemInfo.operatingSystem;
        }

        public static bool SetClipBoardData(string text)
        {
            m_ClipBoard = text ?? string.Empty;
            return true;
        }
    }
}
