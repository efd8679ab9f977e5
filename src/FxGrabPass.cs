using UnityEngine;

/// <summary>
/// Marks the object of an effect that draws through a grab pass (a copy of the screen behind it);
/// windows that show the effect on their own layer take such objects out.
/// </summary>
public class FxGrabPass : MonoBehaviour
{
}
