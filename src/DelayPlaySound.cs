/*
 * Keeps an AudioSource disabled while Global.CloseGameAudio is set. Otherwise it enables the
 * source at once when DelaySeconds is zero or less, or once accumulated frame time reaches
 * DelaySeconds.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;

//延时开启音效，关闭游戏音效时不开启
public class DelayPlaySound : MonoBehaviour
{
    public AudioSource SoundSource;

    float TheTimer = 0;
    public float DelaySeconds = 0;

    void Awake()
    {

        if (Global.CloseGameAudio)
        {
            if (SoundSource != null)
                SoundSource.enabled = false;

            return;
        }
    }
    void Update()
    {
        // The per-frame mute check runs only once Global.Data and its SysSetting exist; before
        // that, the delay logic runs even when CloseGameAudio is set.
        if (Global.Data != null)
        {
            if (Global.Data.SysSetting != null)
              {

                if (Global.CloseGameAudio)
                {
                    if (SoundSource != null)
                    {
                        SoundSource.enabled = false;
                    }
                    return;


                }
            }
        }

        if (SoundSource != null && DelaySeconds <= 0)
        {
            SoundSource.enabled = true;
        }

        //一致小于0 就返回
        if (DelaySeconds <= 0)
            return;

        // TheTimer is never reset, so with DelaySeconds of 2 the source is enabled on every update
        // from about the 2-second mark on.
        TheTimer += Time.deltaTime;


        if (TheTimer >= DelaySeconds)
        {
            if (null != SoundSource)
            {

                SoundSource.enabled = true;
            }
        }

    }
}
