/*
 * Forwards this trigger's enter and exit events, for any collider, to the manager together with
 * the area it was built for.
 */
using UnityEngine;

public class LightingTrigger : MonoBehaviour
{
    public AreaLightSettings data;
    public LightingAreaManager lightControl;

    void OnTriggerEnter(Collider other)
    {
        lightControl.EnterLightingArea(data);
    }

    void OnTriggerExit(Collider other)
    {
        lightControl.ExitLightingArea(data);
    }
}
