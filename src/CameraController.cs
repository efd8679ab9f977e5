using UnityEngine;

/// <summary>
/// The camera settings on the leader's object: how high the camera stands, how far back and how
/// far left it is pushed. MoveCamera tweens them.
/// </summary>
public class CameraController : MonoBehaviour
{
    public float CamHeight;
    public float CamHeightPushback;
    public float CamHeightPushleft;
}
