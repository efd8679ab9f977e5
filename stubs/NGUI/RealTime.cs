// Stands in for the UI widget library: frame time that ignores the time scale.
using UnityEngine;

public static class RealTime
{
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
