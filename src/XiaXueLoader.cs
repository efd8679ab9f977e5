/*
 * Spawns a snow effect prefab from Resources and attaches it to the main camera, and keeps the
 * most recently awakened instance as a static singleton.
 */
using UnityEngine;

public class XiaXueLoader : MonoBehaviour {
    private static XiaXueLoader ms_Singleton;
    public static XiaXueLoader singleton { get { return ms_Singleton; } }

    // Use this for initialization
    void Awake()
    {
        ms_Singleton = this;
    }

	// Use this for initialization
	void Start () {
        GameObject snowPrefab = Resources.Load("Prefabs/mapeffect/Prefabs/XiaXue") as GameObject;
        if (null != snowPrefab)
        {
            GameObject effect = SpawnManager.Instantiate(snowPrefab) as GameObject;
            // As a camera child the effect moves with the view; it sits five units ahead, tilted
            // 30 degrees about the view axis.
            effect.transform.parent = UIManage.GetInstance().MainCamera.transform;
            effect.transform.localPosition = new Vector3(0F, 0F, 5F);
            effect.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 30f));
        }
	}

    private void Destroy()
    {
        ms_Singleton = null;
    }
}
