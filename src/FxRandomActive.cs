/*
 * Repeatedly leaves a set of objects as they are for a fixed time, hides them for a random
 * interval, then shows them again.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 随机间隔地隐藏和显示物体
/// </summary>
public class FxRandomActive : MonoBehaviour
{
    public GameObject[] controlObjects;

    public float maxInterval = 10.0f;

    public float minInterval = 1.0f;

    public float activeLength = 1.0f;

    // Use this for initialization
    void Start()
    {
        if (controlObjects.Length > 0)
        {
            // The loop starts once, here, and only when there are objects to control.
            StartCoroutine(Control());
        }

    }

    private IEnumerator Control()
    {
        // The enabled flag is checked once per full hide-and-show cycle.
        while (this.enabled)
        {
            yield return new WaitForSeconds(activeLength);
            for (int i = 0; i < controlObjects.Length; ++i)
            {
                if(controlObjects[i])
                    controlObjects[i].SetActive(false);
            }
            // Hidden time is a random float between minInterval and maxInterval.
            yield return new WaitForSeconds(Random.Range(minInterval, maxInterval));
            for (int i = 0; i < controlObjects.Length; ++i)
            {
                if (controlObjects[i])
                    controlObjects[i].SetActive(true);
            }
        }
    }
}
