using UnityEngine;

/// <summary>
/// Shakes the camera it sits on: for a given time, every freq seconds the camera is moved off its
/// resting place by a random amount up to the given range on each axis, then put back.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public static CameraShake Instance;

    private float m_LeftTime = 0f;
    private float m_Freq = 0f;
    private float m_NextMove = 0f;
    private Vector3 m_Range = Vector3.zero;
    private Vector3 m_RestPos = Vector3.zero;
    private bool m_Shaking = false;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// The shake of the camera given (added on first use), or the current one when none is given.
    /// </summary>
    public static CameraShake GetInstance(Camera camera)
    {
        if (camera == null)
        {
            return Instance;
        }
        CameraShake shake = camera.GetComponent<CameraShake>();
        if (shake == null)
        {
            shake = camera.gameObject.AddComponent<CameraShake>();
        }
        return shake;
    }

    public void ShakeForSeconds(float time, float freq, float x, float y)
    {
        ShakeForSeconds(time, freq, new Vector3(x, y, 0f));
    }

    public void ShakeForSeconds(float time, float freq, Vector3 range)
    {
        if (!m_Shaking)
        {
            m_RestPos = transform.localPosition;
        }
        m_Shaking = true;
        m_LeftTime = time;
        m_Freq = freq;
        m_NextMove = 0f;
        m_Range = range;
    }

    public void StopShake()
    {
        if (m_Shaking)
        {
            transform.localPosition = m_RestPos;
        }
        m_Shaking = false;
        m_LeftTime = 0f;
    }

    void LateUpdate()
    {
        if (!m_Shaking)
        {
            return;
        }
        m_LeftTime -= Time.deltaTime;
        if (m_LeftTime <= 0f)
        {
            StopShake();
            return;
        }
        m_NextMove -= Time.deltaTime;
        if (m_NextMove > 0f)
        {
            return;
        }
        m_NextMove = m_Freq;
        transform.localPosition = m_RestPos + new Vector3(Random.Range(-m_Range.x, m_Range.x),
            Random.Range(-m_Range.y, m_Range.y), Random.Range(-m_Range.z, m_Range.z));
    }
}
