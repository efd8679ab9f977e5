using UnityEngine;

/// <summary>
/// App-level calls of the platform tools: closing the app.
/// </summary>
public static class MellaliaSdkTools
{
    public static void CloseApp()
    {
        Application.Quit();
    }
}
