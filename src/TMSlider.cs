using System;
using UnityEngine;

/// <summary>
/// A slider whose fill can run to a new value over time. With increasing set, a value below the
/// shown one is reached by filling up to full first (one more round); each full round calls
/// oneTickHandler, and with oneToZero a full bar shows empty.
/// </summary>
[AddComponentMenu("TMUI/TMSlider")]
public class TMSlider : UISlider
{
    public delegate void OneTickHandler(float value);

    public bool useTween;

    public float durtion = 0.5f;

    public bool increasing;

    public bool oneToZero;

    /// <summary>
    /// Values are fractions of the bar (0 to 1).
    /// </summary>
    public bool among01 = true;

    public OneTickHandler oneTickHandler;

    public Action onFinished;

    private float m_Target;
    private float m_Shown;
    private float m_From;
    private float m_Elapsed;
    private bool m_Running;

    public new float value
    {
        get
        {
            return m_Target;
        }
        set
        {
            m_Target = value;
            if (!useTween || durtion <= 0f || !gameObject.activeInHierarchy)
            {
                m_Running = false;
                m_Shown = value;
                ShowFill(value);
                return;
            }
            if (increasing && value < m_Shown)
            {
                m_Target = value + Mathf.Ceil(m_Shown - value);
            }
            m_From = m_Shown;
            m_Elapsed = 0f;
            m_Running = true;
        }
    }

    void Update()
    {
        if (!m_Running)
        {
            return;
        }
        m_Elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(m_Elapsed / durtion);
        float next = Mathf.Lerp(m_From, m_Target, t);
        if ((int)next != (int)m_Shown && oneTickHandler != null)
        {
            oneTickHandler(next);
        }
        m_Shown = next;
        ShowFill(next);
        if (t >= 1f)
        {
            m_Running = false;
            m_Target = m_Shown = next - (int)next == 0f && next > 0f && !oneToZero ? 1f : next - (int)next;
            if (onFinished != null)
            {
                onFinished();
            }
        }
    }

    private void ShowFill(float v)
    {
        float frac = v - (int)v;
        if (frac == 0f && v > 0f)
        {
            frac = oneToZero ? 0f : 1f;
        }
        base.value = Mathf.Clamp01(frac);
    }
}
