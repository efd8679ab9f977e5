/*
 * Holds one timed effect entry: its ID, timing, object, flags and loader.
 */
using UnityEngine;

public class EffectEvent
{
    public int ID;
    public float StartTime;
    public float Duration;
    public GameObject Obj;
    public bool IsEnable;
    public bool isLoop;
    public FxResLoader Loader;//替换特效的组件
}
