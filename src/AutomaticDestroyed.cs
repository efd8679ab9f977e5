/*
 * Destroys its own GameObject m_Timer seconds after each enable, and re-enabling restarts the
 * countdown; an m_Timer of 0 or less never destroys it.
 */
using UnityEngine;

public class AutomaticDestroyed : MonoBehaviour
{
    public float m_Timer = 0;
    public void OnEnable()
    {
        if (IsInvoking("DestroyedThis"))
            CancelInvoke("DestroyedThis");

        if (m_Timer > 0)
            Invoke("DestroyedThis", m_Timer);
    }

    public void DestroyedThis()
    {
        Object.DestroyImmediate(gameObject);
    }
}
