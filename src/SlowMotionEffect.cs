/*
 * Plays a timed slow motion. StartEffect sets Time.timeScale to a configured speed, starts a
 * countdown and can add a blur on the main camera. Tick must be called every frame to count down.
 * EndEffect restores normal speed, runs the callback once and removes the blur.
 */
using System;
using UnityEngine;

public class SlowMotionEffect
{
    public static Action cb;

    private static float elapse = -1f;
    private static float _animationSpeed = -1f;
    public static float AnimationSpeed
    {
        get
        {
            // The configured value is parsed once and cached, and float.Parse throws on
            // non-numeric text.
            if (_animationSpeed < 0)
            {
                _animationSpeed = float.Parse(ConfigSystemParam.GetSystemParamByName("BossDeadRate", true));
            }
            return _animationSpeed;
        }
    }
   
    public static void StartEffect(float effectTime, Action callBack = null)
    {
        Time.timeScale = AnimationSpeed;
        elapse = effectTime;
        // The camera is remembered so EndEffect removes the blur from the same camera even if the
        // main camera changes.
        curCamera = Camera.main;

        if (AldaRix.GameEngine.Logic.LGQualityManager.PostEffectEnabled)
        {
            BlurShader blurScr = Camera.main.gameObject.SafeGetComponent<BlurShader>();
            blurScr.BlurSize = 1f;
        }

        cb = callBack;
    }

    private static Camera curCamera;
    public static void Tick()
    {
        // A negative value means no effect is running.
        if (elapse < 0)
        {
            return;
        }

        // Unscaled time makes the duration real seconds. Example: speed 0.2 with an effect time of
        // 2 still ends after 2 real seconds.
        elapse -= Time.unscaledDeltaTime;
        if (elapse <= 0)
        {
            EndEffect();
        }
    }

    public static void EndEffect()
    {
        Time.timeScale = 1f;

        if (null != cb)
        {
            cb();
            // The callback is cleared so it runs only once per effect.
            cb = null;
        }

        if (null != curCamera)
        {
            BlurShader scr = curCamera.gameObject.GetComponent<BlurShader>();
            if (null != scr)
            {
                GameObject.Destroy(scr);
            }
        }
        else if (Camera.main != null)
        {
            BlurShader scr = Camera.main.GetComponent<BlurShader>();
            if (null != scr)
            {
                GameObject.Destroy(scr);
            }
        }
    }
}
