/*
 * Spawns a rain effect prefab from Resources and attaches it to the main camera, and keeps the
 * most recently awakened instance as a static singleton.
 */
using UnityEngine;
public class XiaYuLoader : MonoBehaviour {
    private static XiaYuLoader ms_Singleton;
    public static XiaYuLoader singleton { get { return ms_Singleton; } }
    // Use this for initialization
    void Awake()
    {
        ms_Singleton = this;
    }
    // Use this for initialization
    void Start () {
        GameObject rainPrefab = Resources.Load("Prefabs/mapeffect/Prefabs/XiaYu") as GameObject;
        if (null != rainPrefab)
        {
            GameObject effect = SpawnManager.Instantiate(rainPrefab) as GameObject;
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
