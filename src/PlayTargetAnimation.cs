/*
 * Enables an Animator when given 1 and disables it for any other int, acting on either the
 * assigned target or this object's own; a missing Animator is ignored.
 */
using UnityEngine;

public class PlayTargetAnimation : MonoBehaviour
{
    #region Variables

    public Animator targetAnim;
    public void PlayTargetAnim(int show)
    {
        if(targetAnim!=null)
        {
            targetAnim.enabled = (show == 1);
        }
    }

    public void PlaySelfAnim(int show)
    {
        Animator theAnim = this.GetComponent<Animator>();
        if (theAnim != null)
        {
            theAnim.enabled = (show == 1);
        }
    }

    #endregion
}
