/*
 * Spawns the prefab once at start, sets its world rotation and parents it to the main camera when
 * there is one.
 */
using UnityEngine; 

public class FxCameraEffectLoader : MonoBehaviour
{
    public GameObject prefab;
    public Vector3 relativePostition;
    public Vector3 worldEuler;

	void Start () 
    {
        if (null != prefab)
        {
            GameObject go = SpawnManager.Instantiate(prefab) as GameObject ;
            go.transform.eulerAngles = worldEuler;
            if (UIManage.GetInstance().MainCamera != null)
                go.transform.parent = UIManage.GetInstance().MainCamera.transform;
            // Set after parenting, so the offset is relative to the camera; with no main camera it
            // is a world position.
            go.transform.localPosition = relativePostition;
        }
	}
}
