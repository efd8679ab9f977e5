// Stands in for the UI widget library: a batch of widgets drawn together; here only its clipping modes, render queue
// and the material it draws with in place of the widgets' own.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }

    public int renderQueue;

    public Material replacedMaterial;
}
