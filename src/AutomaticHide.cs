/*
 * Deactivates its own GameObject m_Timer seconds after each enable, and re-enabling restarts the
 * timer; an m_Timer of 0 or less never hides it.
 */
using UnityEngine;

public class AutomaticHide : MonoBehaviour
{
    public float m_Timer = 0;

    public void OnEnable()
    {
        if (IsInvoking("HideThis"))
            CancelInvoke("HideThis");

        if (m_Timer > 0)
            Invoke("HideThis", m_Timer);
    }

    public void HideThis()
    {
        gameObject.SetActive(false);
    }
}
