using UnityEngine;

/// <summary>
/// One point of a line drawn on the radar (small) map; the MainUI/GRadarMapPoint prefab carries
/// it, and MapPoint pools the points.
/// </summary>
public class GRadarMapPoint : MonoBehaviour
{
}
