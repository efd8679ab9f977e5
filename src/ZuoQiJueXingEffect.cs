/*
 * Holds the state of one mount awakening effect, with an effect id of -1 while none is set.
 */
using AldaRix.GameFramework;
using UnityEngine;

public class ZuoQiJueXingEffect
{
    public GameObject effectObj;
    public int effectId = -1;
    public string resName = string.Empty;
    public FxResLoader fxResLoader;
}
