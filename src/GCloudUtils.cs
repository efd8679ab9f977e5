using System.IO;
using UnityEngine;

/// <summary>
/// Versions for the cloud update: the app version built in, and the resource version, which the
/// update writes to a file when it changes the resources.
/// </summary>
public static class GCloudUtils
{
    private const string ResVerFile = "GCloudResVer.txt";

    public static string GCloudStaticAppVer
    {
        get { return Application.version; }
    }

    public static string CurAppVer
    {
        get { return GCloudStaticAppVer; }
    }

    public static string CurResVer
    {
        get
        {
            string path = Path.Combine(Application.persistentDataPath, ResVerFile);
            if (File.Exists(path))
            {
                string ver = File.ReadAllText(path).Trim();
                if (ver.Length > 0)
                {
                    return ver;
                }
            }
            return GCloudStaticAppVer;
        }
    }

    public static void WriteFile(string version)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(Path.Combine(Application.persistentDataPath, ResVerFile), version ?? string.Empty);
    }
}
