/*
 * On wake, sets the named clip's playback speed on this object's Animation component.
 */
using UnityEngine;

public class speed_script : MonoBehaviour {
	public string clip01 = "Null";
	public float clip01_speed = 10.0F;

	private Animation anim;

	void Awake() {
		anim=GetComponent<Animation>();
		if (anim && anim.GetClip(clip01)) {
			anim[clip01].speed = clip01_speed;
		}
	}
}
