/*
 * On each enable, hides m_EnableObj at once, cancels any pending show and schedules it to reappear
 * after m_Timer seconds. With an m_Timer of 0 or less it stays hidden.
 */
using UnityEngine;

public class AutomaticEnable : MonoBehaviour
{
    public GameObject m_EnableObj;

    public float m_Timer = 0;

    public void OnEnable()
    {
        if (null != m_EnableObj)
        {
            m_EnableObj.SetActive(false);
        }

        if (IsInvoking("EnableThis"))
            CancelInvoke("EnableThis");

        if (m_Timer > 0)
            Invoke("EnableThis", m_Timer);
    }

    public void EnableThis()
    {
        if (m_EnableObj != null) m_EnableObj.SetActive(true);
    }
}
