using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A behaviour updated through ManualUpdate, once a frame by one shared driver object rather than
/// by an Update of its own, from its first Start while it is enabled.
/// </summary>
public class ManualUpdateBehaviour : MonoBehaviour
{
    private static readonly List<ManualUpdateBehaviour> s_Enabled = new List<ManualUpdateBehaviour>();
    private static Driver s_Driver;

    private class Driver : MonoBehaviour
    {
        private void Update()
        {
            ManualUpdateBehaviour[] all = s_Enabled.ToArray();
            for (int i = 0; i < all.Length; ++i)
            {
                if (all[i] && all[i].mStarted && all[i].enabled && all[i].gameObject.activeInHierarchy)
                {
                    all[i].ManualUpdate();
                }
            }
        }
    }

    private bool mStarted;

    protected virtual void Start()
    {
        mStarted = true;
    }

    protected virtual void OnEnable()
    {
        if (!s_Enabled.Contains(this))
        {
            s_Enabled.Add(this);
        }
        if (!s_Driver)
        {
            GameObject go = new GameObject("ManualUpdateDriver");
            DontDestroyOnLoad(go);
            s_Driver = go.AddComponent<Driver>();
        }
    }

    protected virtual void OnDisable()
    {
        s_Enabled.Remove(this);
    }

    public virtual void ManualUpdate()
    {
    }
}
