/*
 * Holds trigger parameters and an effect root that, when finished, either notifies a listener and
 * removes only itself or destroys its whole GameObject.
 */
using System;
using UnityEngine;

public class TriggerParams
{
    public GameObject TriggerObj;
    public string OwnerName;
    public int TriggerType = - 1;
}

public class EffectRoot : MonoBehaviour
{
    public EffectRootNotifyHandler EffectRootNotify;

    public void OnEffectDestroy()
    {
        if (this.EffectRootNotify != null)
        {
            this.EffectRootNotify(this, EventArgs.Empty);
            UnityEngine.Object.Destroy(this);
        }
        else
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }
}
