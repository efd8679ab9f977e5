using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A behaviour updated by one shared call, UpdateAll, once a frame instead of by its own Update:
/// it is listed while enabled and active.
/// </summary>
public class ManualUpdateBehaviour : MonoBehaviour
{
    private static readonly List<ManualUpdateBehaviour> s_Enabled = new List<ManualUpdateBehaviour>();

    public static void UpdateAll()
    {
        for (int i = 0; i < s_Enabled.Count; ++i)
        {
            ManualUpdateBehaviour b = s_Enabled[i];
            if (b && b.mStarted)
            {
                b.ManualUpdate();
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
    }

    protected virtual void OnDisable()
    {
        s_Enabled.Remove(this);
    }

    public virtual void ManualUpdate()
    {
    }
}
