/*
 * Waits delay seconds, then plays the assigned Animation's default clip at playSpeed; with no
 * Animation assigned it does nothing.
 */
using System.Collections;
using UnityEngine;

public class CGAnimationPlayer : MonoBehaviour
{
	public Animation anim;

	public float delay;

	public float playSpeed = 1f;

	private IEnumerator Start()
	{
		if (!anim)
		{
			yield break;
		}
		else
		{
			yield return new WaitForSeconds(delay);
			anim.Play();
			anim[anim.clip.name].speed = playSpeed;
			yield break;
		}
	}
}
