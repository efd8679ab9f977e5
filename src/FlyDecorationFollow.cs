using UnityEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;

/// <summary>
/// Flies a skill effect from where it was placed to the target sprite's hit point, arriving
/// hitDelayTime seconds after it is enabled, and following the target while it moves.
/// </summary>
public class FlyDecorationFollow : MonoBehaviour
{
    public float hitDelayTime;
    public int targetID;
    public int magicID;

    private float m_Elapsed;

    void OnEnable()
    {
        m_Elapsed = 0f;
    }

    void Update()
    {
        GSprite target = ObjectsManager.FindSprite(targetID);
        if (target == null || !target.The3DGameObject)
        {
            return;
        }
        Vector3 aim = target.HitPoint ? target.HitPoint.position : target.The3DGameObject.transform.position;
        float left = hitDelayTime - m_Elapsed;
        m_Elapsed += Time.deltaTime;
        if (left <= Time.deltaTime)
        {
            transform.position = aim;
            enabled = false;
            return;
        }
        transform.position = Vector3.Lerp(transform.position, aim, Time.deltaTime / left);
    }
}
