/*
 * Spins the object each manual update by a per-second Euler rotation, scaled by timeScale.
 */
using UnityEngine;

public class FxRotation : ManualUpdateBehaviour {

    private Transform mTranform;

    public Vector3 RotationValue = new Vector3(0, 360, 0);
    public bool IsWorldSpace;
    public float timeScale = 1;

    private void Awake()
    {
        mTranform = transform;
    }

    public override void ManualUpdate()
    {
        // The default (0, 360, 0) gives one full turn per second around Y, in world or local axes.
        mTranform.Rotate(RotationValue * Time.deltaTime * timeScale, IsWorldSpace? Space.World : Space.Self);
    }
}
