/*
 * Each frame, turns this object along the horizontal direction to the main camera; zeroing the
 * height difference means it only yaws.
 */
using UnityEngine;

public class LookAtCamera_Y : MonoBehaviour
{
    private Camera cameraToLookAt;

    void Start()
    {
        if(cameraToLookAt == null)
        {
            cameraToLookAt = Camera.main;
        }
    }
    void Update () 
    {
        Vector3 v = cameraToLookAt.transform.position - transform.position; 
	    v.y = 0;
        transform.rotation = Quaternion.LookRotation(v);
    }
}
