/*
 * Holds one lighting zone: light and ambient colours, intensities and fade time, plus a box given
 * by position, size and yaw, from which a world-space axis-aligned bound is derived for ray tests.
 * Setting Position snaps the point onto ground found by a downward raycast, and setting Size or
 * EulerY rebuilds the bound. Because bound and selected are not serialized, the bound is rebuilt
 * lazily whenever it is found empty.
 */
using UnityEngine;

[System.Serializable]
public class AreaLightSettings
{
    [System.NonSerialized]
    public Bounds bound;
    [System.NonSerialized]
    public bool selected;

    public Color lightColor = Color.white;
    public Color ambientColor = Color.white;
    public float lightIntensity = 1;
    public float ambientIntensity = 0.2f;
    public float fadeTime = 1f;

    [SerializeField]
    Vector3 position;
    public Vector3 Position
    {
        get
        {
            return position;
        }
        set
        {
            if (position == value)
            {
                return;
            }
            Vector3 pos = value;
            // The ray starts at height 200 and looks down up to 300 units, only against the
            // Non-Barrier layer; on a hit the point is lifted to 1 unit above the surface,
            // otherwise the given y is kept.
            Ray ray = new Ray(new Vector3(pos.x, 200, pos.z), Vector3.down);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 300, 1 << LayerMask.NameToLayer("Non-Barrier")))
            {
                pos.y = hit.point.y + 1;
            }
            position = pos;
            // An empty bound has never been built, so a full rebuild is needed; otherwise moving
            // only shifts the centre and keeps the extents.
            if (bound.size == Vector3.zero)
            {
                RecalculateBounds();
            }
            else
            {
                bound.center = position;
            }
        }
    }
    [SerializeField]
    Vector3 size;
    public Vector3 Size
    {
        get
        {
            return size;
        }
        set
        {
            if (size == value)
            {
                return;
            }
            size.x = value.x;
            size.z = value.z;
            // Only x and z come from the caller; the vertical extent is always forced to 2.
            size.y = 2;
            RecalculateBounds();
        }
    }
    [SerializeField]
    float eularY;
    public float EulerY
    {
        get
        {
            return eularY;
        }
        set
        {
            if (eularY == value)
            {
                return;
            }
            eularY = value;
            RecalculateBounds();
        }
    }

    /// <summary>
    /// Starts from zero extents at position and grows to enclose four yaw-rotated corners: ±size
    /// and the two corners mirrored in x or in z. Because the rotation is about y only, these cover
    /// every x/z sign combination and both y extremes, so the whole rotated box is enclosed.
    /// Example: size (2,2,1), yaw 0, at the origin gives a bound from (-2,-2,-1) to (2,2,1).
    /// </summary>
    public void RecalculateBounds()
    {
        bound.center = position;
        bound.extents = Vector3.zero;
        Matrix4x4 local2World = Matrix4x4.TRS(position, Quaternion.Euler(0, eularY, 0), Vector3.one);
        bound.Encapsulate(local2World.MultiplyPoint(size));
        bound.Encapsulate(local2World.MultiplyPoint(-size));

        bound.Encapsulate(local2World.MultiplyPoint(new Vector3(-size.x, size.y, size.z)));
        bound.Encapsulate(local2World.MultiplyPoint(new Vector3(size.x, size.y, -size.z)));
    }

    /// <summary>
    /// Rebuilds first when the bound is empty, as after loading, then tests the ray against the
    /// axis-aligned bound rather than the rotated box.
    /// </summary>
    public bool IntersectRay(Ray ray)
    {
        if (bound.size == Vector3.zero)
        {
            RecalculateBounds();
        }
        return bound.IntersectRay(ray);
    }

    /// <summary>
    /// Fields are assigned directly instead of through the setters, so no raycast or rebuild runs;
    /// the copy always starts unselected.
    /// </summary>
    public AreaLightSettings Copy()
    {
        AreaLightSettings data = new AreaLightSettings();
        data.ambientColor = ambientColor;
        data.ambientIntensity = ambientIntensity;
        data.bound = bound;
        data.eularY = eularY;
        data.fadeTime = fadeTime;
        data.lightColor = lightColor;
        data.lightIntensity = lightIntensity;
        data.position = position;
        data.selected = false;
        data.size = size;
        return data;
    }
}
