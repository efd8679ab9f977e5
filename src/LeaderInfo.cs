/*
 * Each manual update copies this object's world position into static LeaderPos; with several
 * instances, the last one updated wins.
 */
using UnityEngine;

public class LeaderInfo : ManualUpdateBehaviour
{
    public static Vector3 LeaderPos = Vector3.zero;

    private Transform _Trans;

    private void Awake()
    {
        _Trans = transform;
    }

    public override void ManualUpdate()
    {
        if (_Trans != null)
        {
            LeaderPos = _Trans.position;
        }
    }
}
