using System;
using UnityEngine;

/// <summary>
/// The game's log: messages go to the engine's console. Extra arguments fill the message's
/// {0}-style slots, or follow it when it has none.
/// </summary>
public static class MUDebug
{
    public static bool IsOpenDebug = false;

    public static void Log(object message, params object[] args)
    {
        Debug.Log(Compose(message, args));
    }

    public static void LogWarning(object message, params object[] args)
    {
        Debug.LogWarning(Compose(message, args));
    }

    public static void LogError(object message, params object[] args)
    {
        Debug.LogError(Compose(message, args));
    }

    public static void Log<T>(params T[] messages)
    {
        Debug.Log(string.Join(" ", messages));
    }

    public static void LogError<T>(params T[] messages)
    {
        Debug.LogError(string.Join(" ", messages));
    }

    public static void LogException(Exception exception)
    {
        Debug.LogException(exception);
    }

    private static string Compose(object message, object[] args)
    {
        string text = message == null ? "null" : message.ToString();
        if (args == null || args.Length == 0)
        {
            return text;
        }
        if (text.Contains("{0}"))
        {
            return string.Format(text, args);
        }
        return text + " " + string.Join(" ", args);
    }
}
