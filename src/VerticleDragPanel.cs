/*
 * Turns a wheel transform about its z axis in response to vertical drags reported by DragItem
 * components. Init, called from Awake, enables each item's colliders and routes its start, drag
 * and end callbacks into three handlers that only record panelState and the latest delta; Clear
 * disables the colliders and removes the callbacks. Update acts on that state each frame. It
 * records the start angle, eases the wheel toward the dragged angle within MinAngle and MaxAngle,
 * and on release tweens it to the nearest multiple of DragUnitAngel, reporting that angle through
 * dragEndBack.
 */
using AldaRix.GameEngine.Logic;
using UnityEngine;

/// <summary>
/// 竖直方向拖动的转盘逻辑，可以将该逻辑理解为DragPanel翻转了90°
/// 满足这种方式转动：也叫做你推我转
/// </summary>
public class VerticleDragPanel : MonoBehaviour
{
    public Transform circle;
    public TweenRotation circlRota;

    /// <summary>
    /// Step in degrees that the wheel snaps to on release; it also sets how long the snap tween
    /// runs.
    /// </summary>
    public int DragUnitAngel=25;
    public DragItem[] dragItem;
    public Transform centerTrans;
    /// <summary>
    /// Clamp range for the wheel's z angle during a drag, in degrees; the range goes past 360, so
    /// euler values are wrapped into it before the compare.
    /// </summary>
    public int MinAngle = 280;
    public int MaxAngle = 430;

    /// <summary>
    /// Latest drag delta from a DragItem. Update uses it once and zeroes it, so each drag event
    /// moves the wheel at most once.
    /// </summary>
    private Vector2 delta=Vector2.zero;
    /// <summary>
    /// Angle the drag is measured from, kept in the wrapped range that the clamp uses while
    /// dragging.
    /// </summary>
    private Vector3 lastAngel = Vector3.zero;
    private Vector3 targetTweenRota = Vector3.zero;
    /// <summary>
    /// Degrees per second used to turn the snap distance into a tween duration.
    /// </summary>
    private float moveSpeed = 50;
    /// <summary>
    /// Divisor from drag delta to degrees: with the default of 2, a vertical delta of 10 turns the
    /// wheel 5 degrees.
    /// </summary>
    public float rate = 2;

    public PanelState panelState;
    private bool isDragStart = false;
    private bool isDragEnd = false;

    /// <summary>
    /// When false, Update returns at once, so recorded drag state waits until dragging is enabled
    /// again.
    /// </summary>
    public bool canDrag = true;

    /// <summary>
    /// Receives the snapped target angle when a drag ends, before the snap tween has finished.
    /// </summary>
    public System.Action<Vector3> dragEndBack;

    public enum PanelState
    {
        None,
        DragStart,
        Draging,
        DragEnd,
        /// <summary>
        /// Ready and Free share the value of None, so the None case in Update handles them as well.
        /// </summary>
        Ready = None, Free = None,
    }

    void DragStartPanel()
    {
        panelState = PanelState.DragStart;
        isDragStart = true;
        isDragEnd = false;
    }

    /// <summary>
    /// Only stores the delta. Update applies it on its next frame, and a newer event arriving
    /// before then replaces it.
    /// </summary>
    void DragingPanel(Vector2 delta)
    {
        panelState = PanelState.Draging;
        this.delta = delta;
        isDragStart = false;
        isDragEnd = false;
    }

    void DragEndPanel()
    {
        panelState = PanelState.DragEnd;
        isDragStart = false;
        isDragEnd = true;
    }
    void Awake()
    {
        Init();
    }

    /// <summary>
    /// Hooks the callbacks of an item outside the dragItem array; its colliders are left as they
    /// are, and Clear does not unhook it.
    /// </summary>
    public void AddItem(DragItem item)
    {
        item.OnDragBack = DragingPanel;
        item.OnDragStartBack = DragStartPanel;
        item.OnDragEndBack = DragEndPanel;
    }


    /// <summary>
    /// Calling this again only re-enables the colliders and reassigns the same callbacks.
    /// </summary>
    public void Init()
    {
        if (dragItem != null)
        {
            for (int i = 0; i < dragItem.Length; i++)
            {
                DragItem item = dragItem[i];
                if (item != null)
                {
                    BoxCollider collider = item.GetComponent<BoxCollider>();
                    if (collider != null)
                    {
                        collider.enabled = true;
                    }
                    // The collider of a UIDragScrollView on the item or a child is switched
                    // together with the item's own collider.
                    UIDragScrollView dragScroll = item.GetComponentInChildren<UIDragScrollView>();
                    if (dragScroll != null)
                    {
                        BoxCollider dragCollider = dragScroll.GetComponent<BoxCollider>();
                        if (dragCollider != null)
                        {
                            dragCollider.enabled = true;
                        }
                    }
                    item.OnDragBack = DragingPanel;
                    item.OnDragStartBack = DragStartPanel;
                    item.OnDragEndBack = DragEndPanel;
                }
            }
        }
    }

    public void Clear()
    {
        if (dragItem != null)
        {
            for (int i = 0; i < dragItem.Length; i++)
            {
                DragItem item = dragItem[i];
                if (item != null)
                {
                    BoxCollider collider = item.GetComponent<BoxCollider>();
                    if (collider != null)
                    {
                        collider.enabled = false;
                    }
                    UIDragScrollView dragScroll = item.GetComponentInChildren<UIDragScrollView>();
                    if (dragScroll != null)
                    {
                        BoxCollider dragCollider = dragScroll.GetComponent<BoxCollider>();
                        if (dragCollider != null)
                        {
                            dragCollider.enabled = false;
                        }
                    }
                    item.OnDragBack = null;
                    item.OnDragStartBack = null;
                    item.OnDragEndBack = null;
                }
            }
        }
    }

    /// <summary>
    /// Tweens from the current rotation to targetAngle; the callback is added to the tween's finish
    /// list.
    /// </summary>
    public void MoveToTarget(Vector3 targetAngle, float duration = 0.2f, EventDelegate.Callback callBack = null)
    {
        circlRota.from = circle.localRotation.eulerAngles;
        circlRota.to = targetAngle;
        circlRota.duration = duration;
        circlRota.enabled = true;
        EventDelegate.Add(circlRota.onFinished, callBack);
        circlRota.PlayForward();
    }

    /// <summary>
    /// Sets the angle without a tween; lastAngel is refreshed at the next drag start, not here.
    /// </summary>
    public void SetTarget(Vector3 targetAngle)
    {
        circle.localEulerAngles = targetAngle;
    }

    /// <summary>
    /// Maps z into the 360-degree window centred on the middle of MinAngle..MaxAngle. With 280 and
    /// 430, cut is 175 and results lie in 175..535, so 60 becomes 420 and 300 stays 300.
    /// </summary>
    private float WrapAngle(float z)
    {
        float cut = (MinAngle + MaxAngle - 360) / 2f;
        return cut + Mathf.Repeat(z - cut, 360);
    }

    void Update()
    {
        if (!canDrag)
        {
            return;
        }
		switch(panelState)
        {
            case PanelState.None:
                break;

            // Stops any running tween and records the start angle; the state stays DragStart until
            // the first drag event arrives.
            case PanelState.DragStart:
                {
                    circlRota.enabled = false;
                    lastAngel = circle.localRotation.eulerAngles;
                    lastAngel.z = WrapAngle(lastAngel.z);
                }
                break;

            case PanelState.Draging:
                {
                    circlRota.enabled = false;
                    // A positive delta.y lowers z by delta.y / rate degrees.
                    float deltaAngel = delta.y / rate;
                    delta = Vector2.zero;
                    lastAngel.z = WrapAngle(lastAngel.z);

                    Vector3 angel = lastAngel - new Vector3(0, 0, deltaAngel);

                    Vector3 current = circle.localEulerAngles;
                    current.z = WrapAngle(current.z);
                    // SpringLerp with strength 10 moves only part of the way in one frame. Because
                    // lastAngel then becomes the eased position, later frames with no new delta
                    // hold the wheel where it is.
                    Vector3 dest = NGUIMath.SpringLerp(current, angel, 10, Time.deltaTime);

                    // The clamp compares against euler angles, which Unity returns in the range 0
                    // to 360, so both angles are wrapped into the range's turn before the lerp.
                    dest.z = (dest.z < MinAngle) ? MinAngle : dest.z;
                    dest.z = (dest.z > MaxAngle) ? MaxAngle : dest.z;

                    circle.localEulerAngles = dest;

                    lastAngel = dest;
                }
                break;
            case PanelState.DragEnd:
                {
                    // Snapping works on the raw 0..360 euler value, not the wrapped one.
                    lastAngel = circle.localEulerAngles;
                    
                    float mod = 0;

                    mod = lastAngel.z % DragUnitAngel;

                    circlRota.from = lastAngel;

                    // DragUnitAngel / 2 is integer division, giving 12 for 25. For a z of 320, mod
                    // is 20, which is above 12, so the target is 325; for a z of 310, mod is 10,
                    // so the target is 300.
                    if (mod > DragUnitAngel / 2)
                    {
                        circlRota.to = lastAngel + new Vector3(0, 0, DragUnitAngel - mod);
                    }
                    else if (mod > 0)
                    {
                        circlRota.to = lastAngel - new Vector3(0, 0, mod);
                    }
                    else if (mod < -DragUnitAngel / 2)
                    {
                        circlRota.to = lastAngel - new Vector3(0, 0, DragUnitAngel + mod);
                    }
                    else if (mod < 0)
                    {
                        circlRota.to = lastAngel + new Vector3(0, 0, -mod);
                    }
                    else
                    {
                        circlRota.to = lastAngel;
                    }
                    
                    // With moveSpeed 50 and a step of 25, a mod of 20 gives 0.1 seconds and a mod
                    // of 10 gives 0.3 seconds.
                    circlRota.duration = (DragUnitAngel - mod) / moveSpeed;

                    circlRota.enabled = true;
                    circlRota.PlayForward();

                    if (dragEndBack != null)
                    {
                        dragEndBack(circlRota.to);
                    }
                    // Resetting to None keeps the snap from starting again on the next frame.
                    panelState = PanelState.None;
                }
                break;
        }
    }
}
