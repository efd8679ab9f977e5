/*
 * Passes the drag events this object receives on to callbacks, with the drag delta scaled up. It
 * can also hold the object's world rotation at zero.
 */
using System;
using UnityEngine;



public class CircularDragItem : MonoBehaviour
{

    public Action<CircularDragItem, Vector2> OnDragBack;
    public Action<CircularDragItem> OnDragEndBack;
    public Action<CircularDragItem> OnDragStartBack;

    public bool autoFit = false;
    void OnDrag(Vector2 delta)
    {
        // For example, a delta of (10,0) is passed on as (17,0).
        if (OnDragBack != null)
            OnDragBack(this, delta * 1.7f);
    }

    void OnDragEnd()
    {
        if (OnDragEndBack != null)
            OnDragEndBack(this);
    }

    void OnDragStart()
    {
        if (OnDragStartBack != null)
            OnDragStartBack(this);
    }

    void Update()
    {
        if (autoFit)
        {
            // With autoFit set, world rotation is reset to zero every frame, whatever the rotation
            // of the parents.
            this.transform.eulerAngles = Vector3.zero;
        }
    }
}
