/*
 * Declares an obsolete MonoBehaviour with no members of its own.
 */
using UnityEngine;

[System.Obsolete]
public class FadeSilhouetteRenderManager : MonoBehaviour
{
}
