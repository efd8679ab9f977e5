/*
 * Once per second while enabled, sets this renderer's material render queue from its depth in
 * front of the main camera.
 */
using UnityEngine;
using System.Collections;

public class SetRenderQueue : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        StartCoroutine(SetQueue());
    }

    IEnumerator SetQueue()
    {
        while (enabled)
        {
            // Nearer objects get higher queues; a camera-space depth of 5 gives 3000 - 10 = 2990.
            GetComponent<Renderer>().material.renderQueue = 3000 - (int)Camera.main.transform.InverseTransformPoint(transform.position).z * 2;
            yield return (new WaitForSeconds(1f));
        }
    }
} // end class SetRenderQueue
