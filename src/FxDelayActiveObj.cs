using UnityEngine;

/// <summary>
/// Shows the effect's objects only after a delay from the moment it is enabled; the delay runs at
/// timeScale (the bullet time control slows it).
/// </summary>
public class FxDelayActiveObj : MonoBehaviour
{
    public GameObject[] DelayObjects;
    public float DelaySeconds;
    public float timeScale = 1f;

    private float m_Elapsed;
    private bool m_Done;

    void OnEnable()
    {
        m_Elapsed = 0f;
        m_Done = false;
        SetObjectsActive(false);
    }

    void Update()
    {
        if (m_Done)
        {
            return;
        }
        m_Elapsed += Time.deltaTime * timeScale;
        if (m_Elapsed >= DelaySeconds)
        {
            m_Done = true;
            SetObjectsActive(true);
        }
    }

    private void SetObjectsActive(bool active)
    {
        if (DelayObjects == null)
        {
            return;
        }
        for (int i = 0; i < DelayObjects.Length; i++)
        {
            if (DelayObjects[i] != null)
            {
                DelayObjects[i].SetActive(active);
            }
        }
    }
}
