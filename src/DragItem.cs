/*
 * Passes the drag start, drag and drag end messages this object receives on to the assigned
 * callbacks, scaling the drag delta, and can hold the object's rotation at zero.
 */
using System;
using UnityEngine;

/// <summary>
/// 拖动控件组件
/// </summary>
public class DragItem : MonoBehaviour
{
    public Action<Vector2> OnDragBack;
    public Action OnDragEndBack;
    public Action OnDragStartBack;
    public bool autoFit = false;

    private void OnDrag(Vector2 delta)
    {
        if (OnDragBack != null)
        {
            // The delta is scaled by 1.7, so a drag of (10, 0) reaches the callback as (17, 0).
            OnDragBack(delta*1.7f);
        }
    }

    private void OnDragEnd()
    {
        if (OnDragEndBack != null)
        {
            OnDragEndBack();
        }
    }

    private void OnDragStart()
    {
        if (OnDragStartBack != null)
        {
            OnDragStartBack();
        }
    }

    private void Update()
    {
        if (autoFit)
        {
            // While autoFit is set, the world rotation is reset to zero on every frame.
            this.transform.eulerAngles = Vector3.zero;
        }
    }
}
