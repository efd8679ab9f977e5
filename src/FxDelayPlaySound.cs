/*
 * Plays the AudioSource after DelaySeconds each time the object is enabled, falling back to the
 * AudioSource on the same object. It mutes the source when the global game audio switch is closed.
 */
#region 系统

using UnityEngine;

#endregion


public class FxDelayPlaySound : MonoBehaviour
{

    #region  公共变量
    public AudioSource SoundSource;
    public float DelaySeconds;
    #endregion

    private float AudioVolume;
    private bool audioVolumeCaptured;

    void OnEnable()
    {
        if (SoundSource == null)
        {
            SoundSource = GetComponent<AudioSource>();
        }

        // The authored volume is captured only once, so a later mute never becomes the remembered
        // volume.
        if (SoundSource != null && !audioVolumeCaptured)
        {
            AudioVolume = SoundSource.volume;
            audioVolumeCaptured = true;
        }

        // Muting needs the global data and its system settings to exist; OnEnable never raises the
        // volume back.
        if(SoundSource != null && AldaRix.GameEngine.Logic.Global.Data!=null&&AldaRix.GameEngine.Logic.Global.Data.SysSetting!=null && AldaRix.GameEngine.Logic.Global.CloseGameAudio )
        {
            SoundSource.volume = 0;
        }

        if (SoundSource != null && SoundSource.clip != null)
            SoundSource.PlayDelayed(DelaySeconds);
        else
            MUDebug.LogWarning("音频不存在");
    }

    void SetState(bool isClose)
    {
        if (SoundSource != null)
        {
            // Restores the volume captured on first enable rather than a fixed value.
            SoundSource.volume = isClose ? 0 : AudioVolume;
        }
    }
}
