using UnityEngine;

/// <summary>
/// The outline of a radar chart: the points it is drawn through, and the smallest share of the
/// radius a point is drawn at (BaseValue, set on the prefab).
/// </summary>
public class TrendChatUtil : MonoBehaviour
{
    public float BaseValue;
    private Vector3[] m_Points;

    public void SetChatData(Vector3[] points)
    {
        m_Points = points;
    }
}
