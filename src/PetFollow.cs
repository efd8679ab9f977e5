using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using UnityEngine;

/// <summary>
/// Keeps a pet at its place beside its target: offsetX along the target's forward, offsetY along
/// its up and offsetZ along its right, in the space the two share. When the target has moved more
/// than ActionRange from that place the pet walks after it, and stands again within stopRange;
/// PetItemEvent is told each change, the action (GPetActions) as StepType.
/// </summary>
public class PetFollow : MonoBehaviour
{
    private const float MoveSpeed = 4f;

    public Transform target;
    public float offsetX;
    public float offsetY;
    public float offsetZ;
    public float ActionRange = 1f;
    public float stopRange = 1f;
    public PetItemEventHandler PetItemEvent;

    private bool m_Moving;

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        Vector3 place = target.localPosition + target.forward * offsetX + target.up * offsetY + target.right * offsetZ;
        Vector3 current = transform.localPosition;
        float distance = Vector3.Distance(current, place);
        if (!m_Moving)
        {
            if (distance <= ActionRange)
            {
                return;
            }
            m_Moving = true;
            if (PetItemEvent != null)
            {
                PetItemEvent(this, new PetEventArgs { StepType = (int)GPetActions.Walk });
            }
        }

        if (distance <= stopRange)
        {
            m_Moving = false;
            transform.localRotation = target.localRotation;
            if (PetItemEvent != null)
            {
                PetItemEvent(this, new PetEventArgs { StepType = (int)GPetActions.Stand });
            }
            return;
        }

        Vector3 dir = place - current;
        Vector3 step = current + dir.normalized * Mathf.Min(distance, MoveSpeed * Time.deltaTime);
        dir.y = 0;
        if (dir.sqrMagnitude > 0.0001f)
        {
            transform.localRotation = Quaternion.LookRotation(dir);
        }
        transform.localPosition = step;
    }
}
