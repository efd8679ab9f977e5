/*
 * On destruction, when the manager exists, unregisters player from its audio mixer if there is
 * one, then destroys the clip named clipName.
 */
using RalroTia;
using UnityEngine;

public class Fx3DAmbSoundPlayer : MonoBehaviour
{
	public string clipName;

	public MultiSoundAudioPlayer player;

	private void OnDestroy()
	{
		if (RalroTiaManager.Instance != null)
		{
			if (RalroTiaManager.Instance.AudioMixer != null)
			{
				RalroTiaManager.Instance.AudioMixer.Remove3DAMBPlayer(this.player);
			}
			RalroTiaManager.Instance.DestroyAudioClip(this.clipName);
		}
	}
}
