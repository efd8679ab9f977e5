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
        Debug.Log(Compose(messages));
    }

    public static void LogError<T>(params T[] messages)
    {
        Debug.LogError(Compose(messages));
    }

    public static void LogException(Exception exception)
    {
        Debug.LogException(exception);
    }

    // The first message is the text, the rest its arguments.
    private static string Compose<T>(T[] messages)
    {
        if (messages == null || messages.Length == 0)
        {
            return string.Empty;
        }
        object[] args = new object[messages.Length - 1];
        for (int i = 1; i < messages.Length; i++)
        {
            args[i - 1] = messages[i];
        }
        return Compose(messages[0], args);
    }

    private static string Compose(object message, object[] args)
    {
        string messageText = message == null ? "null" : message.ToString();
        if (args == null || args.Length == 0)
        {
            return messageText;
        }
        if (messageText.Contains("{0}"))
        {
            return string.Format(messageText, args);
        }
        return messageText + " " + string.Join(" ", args);
    }
}
