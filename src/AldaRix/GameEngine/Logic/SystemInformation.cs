/*
 * Formats device facts from Unity's SystemInfo as plain text.
 */
using System;
using System.Text;
using UnityEngine;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The device's hardware and the texture formats it can load, as lines of text for the chat
    /// commands "-sysinfo" and "-tformat".
    /// </summary>
    public static class SystemInformation
    {
        public static string GetSystemInfo()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("deviceModel: " + SystemInfo.deviceModel);
            sb.AppendLine("deviceName: " + SystemInfo.deviceName);
            sb.AppendLine("operatingSystem: " + SystemInfo.operatingSystem);
            // Unity reports memory in megabytes, so the unit is appended as text.
            sb.AppendLine("systemMemorySize: " + SystemInfo.systemMemorySize + "MB");
            sb.AppendLine("processorFrequency: " + SystemInfo.processorFrequency + "MHz");
            // Uses Append, not AppendLine, so the text has no trailing line break.
            sb.Append("graphicsMultiThreaded: " + SystemInfo.graphicsMultiThreaded);
            return sb.ToString();
        }

        public static string GetSupportTextureFormats()
        {
            StringBuilder sb = new StringBuilder();
            // Each TextureFormat name is checked in turn; only those the device supports are
            // listed.
            foreach (TextureFormat format in Enum.GetValues(typeof(TextureFormat)))
            {
                if (SystemInfo.SupportsTextureFormat(format))
                {
                    // The separator goes only between entries: formats A and B give 'A, B'; when
                    // none is supported the result is empty.
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(format.ToString());
                }
            }
            return sb.ToString();
        }
    }
}
