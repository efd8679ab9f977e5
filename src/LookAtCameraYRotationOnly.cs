/*
 * Rotates this object only about its vertical axis toward the main camera.
 */
using UnityEngine;

public class LookAtCameraYRotationOnly : MonoBehaviour
{
    private Camera cameraToLookAt;

    private void Start()
    {
        if (cameraToLookAt == null)
        {
            cameraToLookAt = Camera.main;
        }
    }

    private void Update()
    {
        if (cameraToLookAt)
        {

            // Only the height difference stays in v, so the look target sits level with this
            // object: a camera at (3,5,4) and an object at (0,1,0) give a target of (3,1,4).
            Vector3 v = cameraToLookAt.transform.position - transform.position;
            v.z = v.x = 0.0f;
            transform.LookAt(cameraToLookAt.transform.position - v, Vector3.up);
        }
    }
}
