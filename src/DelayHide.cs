/*
 * Deactivates its own GameObject delayTime seconds after each enable, restarting the pending timer
 * if it is enabled again before the timer fires.
 */
using UnityEngine;

public class DelayHide : MonoBehaviour
{
    public float delayTime;

    void OnEnable()
    {
        if (IsInvoking("ExecuteHide"))
            CancelInvoke("ExecuteHide");
        Invoke("ExecuteHide", delayTime);
    }

    void ExecuteHide()
    {
        if (gameObject != null)
        {
            gameObject.SetActive(false);
        }
    }
}
