// Stand-in for the game engine's Application: paths, platform and quitting for a desktop host.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public class Application
    {
        public static int targetFrameRate = -1;

        public static bool isPlaying
        {
            get { return true; }
        }

        /// <summary>
        /// What the host sets: a host that runs the game's scripts from source, as the editor does, sets it.
        /// </summary>
        public static bool isEditor { get; set; }

        public static bool isMobilePlatform
        {
            get { return false; }
        }

        public static RuntimePlatform platform
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        public static string dataPath
        {
            // The working directory in this stub; Unity gives the game's data folder.
            get { return Environment.CurrentDirectory.Replace('\\', '/'); }
        }

        public static string streamingAssetsPath
        {
            get { return dataPath + "/StreamingAssets"; }
        }

        public static string persistentDataPath
        {
            // A folder under the working directory, made on each read; Unity gives a per-user
            // folder.
            get { return Dir("persistent"); }
        }

        private static string Dir(string name)
        {
            string path = dataPath + "/" + name;
            Directory.CreateDirectory(path);
            return path;
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static string identifier
        {
            get { return productName; }
        }

        public static string productName
        {
            get { return "Game"; }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static void Quit()
        {
            FrameLoop.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // Only logs here; Unity opens the address in the system browser.
            Debug.Log("OpenURL " + url);
        }
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        WebGLPlayer = 17
    }
}
