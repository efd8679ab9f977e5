using UnityEngine;

/// <summary>
/// The sound wave mark of a voice message: its frames run while the message plays.
/// </summary>
public class VolumeTag : MonoBehaviour
{
    public void SetPlay(bool isPlay)
    {
        UISpriteAnimation anim = GetComponentInChildren<UISpriteAnimation>();
        if (anim != null)
        {
            anim.enabled = isPlay;
        }
    }
}
