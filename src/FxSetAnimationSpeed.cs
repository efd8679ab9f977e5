/*
 * On Start, sets the playback speed of one named clip on this object's Animation.
 */
using UnityEngine;

public class FxSetAnimationSpeed : MonoBehaviour
{
    public string clipName;
    public float speed = 10;

	// Use this for initialization
	void Start ()
	{
	    if (string.IsNullOrEmpty(clipName))
	    {
	        return;
	    }
	    Animation anim = GetComponent<Animation>();
	    // A missing name, Animation or clip leaves every speed untouched.
	    if (!anim) return;

	    if (anim.GetClip(clipName))
	    {
	        anim[clipName].speed = speed;
	    }
	}
}
