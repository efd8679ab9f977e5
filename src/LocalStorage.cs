using UnityEngine;

/// <summary>
/// Settings kept on the device between runs.
/// </summary>
public static class LocalStorage
{
    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key, string.Empty);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }
}
