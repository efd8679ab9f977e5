/*
 * Loads the fish prefab from Resources when the component starts, instantiates it through
 * SpawnManager and parents it to the main camera at zero local offset and rotation, so it follows
 * the view. Awake publishes the component as the static singleton.
 */
using UnityEngine;

/// <summary>
/// 创建一条鱼
/// </summary>
public class QiPaoLoader : MonoBehaviour 
{
    private static QiPaoLoader ms_Singleton;

    public static QiPaoLoader singleton
    {
        get { return QiPaoLoader.ms_Singleton; }
    }

    void Awake()
    {
        QiPaoLoader.ms_Singleton = this;
    }

    void Start()
    {
        UnityEngine.GameObject fishEffect = Resources.Load("Prefabs/mapeffect/Prefabs/Fish") as UnityEngine.GameObject;
        // If the prefab fails to load, nothing is spawned and the scene is left unchanged.
        if (null != fishEffect)
        {
            fishEffect = SpawnManager.Instantiate(fishEffect) as GameObject;
            fishEffect.transform.parent = Camera.main.transform;
            fishEffect.transform.localPosition = new Vector3(0, 0, 0);
            fishEffect.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));//旋转
        }
    }

    void Destroy()
    {
        QiPaoLoader.ms_Singleton = null;
    }
}
