/*
 * Attaches an effect prefab, loaded from Resources, to the main camera. It is placed 5 units ahead
 * and rolled 30 degrees around the view axis. The component is exposed as a static singleton that
 * Awake assigns.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;

// 给摄像机加的火星效果
public class HuoXingLoader:MonoBehaviour
{
    /// <summary>
    /// 获取单例
    /// </summary>
    private static HuoXingLoader ms_Singleton = null;
    /// <summary>
    /// 获取单例
    /// </summary>
    public static HuoXingLoader singleton
    {
        get { return ms_Singleton; }
    }

    void Awake()
    {
        ms_Singleton = this;
    }

    void Start()
    {
        GameObject prefab = Resources.Load("Prefabs/mapeffect/Prefabs/HuoXing") as GameObject;

        if (null != prefab)
        {
            // If there is no main camera at Start, nothing is spawned and there is no retry.
            if (null != Camera.main)
            {
                prefab = SpawnManager.Instantiate(prefab) as GameObject;
                prefab.transform.parent = Camera.main.transform;
                prefab.transform.localPosition = new Vector3(0, 0, 5.0f);
                prefab.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 30));
            }
        }
    }

    void Destroy()
    {
        ms_Singleton = null;
    }
}
