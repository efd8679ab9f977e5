using AldaRix.GameEngine.Logic;
using UnityEngine;

/// <summary>
/// The camera settings on the leader's object: how high the camera stands, how far back and how
/// far left it is pushed. MoveCamera tweens them; each frame the main camera stands so from the
/// leader and looks at it (pushed back and left alike, it looks along the map's diagonal).
/// </summary>
public class CameraController : MonoBehaviour
{
    public float CamHeight = 10f;
    public float CamHeightPushback = 8f;
    public float CamHeightPushleft = 8f;

    private void LateUpdate()
    {
        Camera cam = Global.MainCamera != null ? Global.MainCamera : Camera.main;
        if (cam == null)
        {
            return;
        }
        Vector3 leader = transform.position;
        cam.transform.position = leader + new Vector3(-CamHeightPushleft, CamHeight, -CamHeightPushback);
        cam.transform.LookAt(leader);
    }
}
