/*
 * Prints debug messages prefixed with a fixed tag to Unity's console, but only while the static
 * switch is on.
 */
using UnityEngine;

namespace com.tencent.gsdk
{
    class GSDKUtils
    {
        /// <summary>
        /// Static and shared by all callers; setting it to false makes every later Logger call
        /// return without printing.
        /// </summary>
        public static bool isDebug = true;
        public static void Logger(string s)
        {
            if(!isDebug)
            {
                return;
            }
            MonoBehaviour.print("GSDKTag " + s);
        }
    }
}
