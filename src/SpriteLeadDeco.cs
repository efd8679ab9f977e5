using UnityEngine;

/// <summary>
/// Marks the scene's guide decoration ("JDGQ_yindao") that GScene.AddSpriteLeadDeco puts at a sprite.
/// </summary>
public class SpriteLeadDeco : MonoBehaviour
{
}
