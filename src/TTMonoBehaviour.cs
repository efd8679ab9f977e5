using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A MonoBehaviour whose coroutines can be run guarded: an exception thrown inside one is logged,
/// ends that coroutine and calls the given handler instead of breaking the frame.
/// </summary>
public class TTMonoBehaviour : MonoBehaviour
{
    public Coroutine StartCoroutine<T>(IEnumerator routine, Action onException = null)
    {
        return StartCoroutine(Guard(routine, onException));
    }

    private static IEnumerator Guard(IEnumerator routine, Action onException)
    {
        while (true)
        {
            try
            {
                if (!routine.MoveNext())
                {
                    yield break;
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                if (onException != null)
                {
                    onException();
                }
                yield break;
            }
            yield return routine.Current;
        }
    }
}
