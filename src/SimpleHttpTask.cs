using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// One HTTP request on a WWW, waited for on the game's main behaviour. The callback gets the
/// finished request, or the unfinished one once timeout seconds have passed.
/// </summary>
public static class SimpleHttpTask
{
    /// <summary>
    /// getData is added to the url as its query string.
    /// </summary>
    public static void HttpGet(string url, Dictionary<string, string> getData, Dictionary<string, string> headers, Action<WWW> callback, float timeout)
    {
        StringBuilder sb = new StringBuilder(url);
        if (getData != null && getData.Count > 0)
        {
            char separator = url.Contains("?") ? '&' : '?';
            foreach (KeyValuePair<string, string> kv in getData)
            {
                sb.Append(separator).Append(WWW.EscapeURL(kv.Key)).Append('=').Append(WWW.EscapeURL(kv.Value ?? string.Empty));
                separator = '&';
            }
        }
        Start(new WWW(sb.ToString(), null, headers), callback, timeout);
    }

    public static void HttpPost(string url, Dictionary<string, string> headers, byte[] postData, Action<WWW> callback, float timeout)
    {
        Start(new WWW(url, postData, headers), callback, timeout);
    }

    private static void Start(WWW www, Action<WWW> callback, float timeout)
    {
        MainGame._current.StartCoroutine(Wait(www, callback, timeout));
    }

    private static IEnumerator Wait(WWW www, Action<WWW> callback, float timeout)
    {
        float endTime = Time.realtimeSinceStartup + timeout;
        while (!www.isDone && Time.realtimeSinceStartup < endTime)
        {
            yield return null;
        }
        if (callback != null)
        {
            callback(www);
        }
    }
}
