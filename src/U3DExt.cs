using UnityEngine;

public static class U3DExt
{
    /// <summary>
    /// The component of the given type on go, added when it has none.
    /// </summary>
    public static T SafeGetComponent<T>(this GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }
}
