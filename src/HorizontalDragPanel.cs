/*
 * Turns horizontal drags on a set of DragItem children into movement of the circle transform along
 * local x, then snaps it to the nearest multiple of DragUnitAngel with a tween. Init points each
 * DragItem's start, drag and end callbacks at handlers that only record a state and the latest
 * delta. Update acts on that state once per frame. While a drag is running, the circlePos tween is
 * disabled so it does not compete with the direct positioning. On release, circlePos animates to
 * the snapped spot and dragEndBack receives that target.
 */
using UnityEngine;
using System;

public class HorizontalDragPanel : MonoBehaviour {



    public TweenPosition circlePos;

    public DragItem [] dragItem;

    private Vector2 delta = Vector2.zero;

    private PanelState panelState;

    public bool canDrag = true;

    private float moveSpeed = 500;

    public float rate = 0.5f;

    public int MaxAngle;
    /// <summary>
    /// MinAngle and MaxAngle clamp the x position during a drag; MaxAngle is 0 unless it is set on
    /// the component.
    /// </summary>
    public int MinAngle = -2034;
    public System.Action<Vector3> dragEndBack;

    private Vector3 lastAngel = Vector3.zero;
    /// <summary>
    /// Spacing of the snap points on x; positions that are exact multiples of it are where the
    /// circle comes to rest.
    /// </summary>
    public int DragUnitAngel = 678;

    public Transform circle;

    void Awake()
    {

        Init();

    }


    /// <summary>
    /// The callbacks are assigned rather than added, so calling this again just binds the same
    /// three handlers again.
    /// </summary>
    public void Init()
    {
        if(dragItem != null )
        {
            for (int i = 0; i < dragItem.Length; i++)
            {

                DragItem perItem = dragItem[i];

                perItem.OnDragBack = DragingPanel;

                perItem.OnDragStartBack = DragStartPanel;

                perItem.OnDragEndBack = DragEndPanel;

            }
        }
    }
    void DragStartPanel()
    {
        panelState = PanelState.DragStart;
        lastAngel = circle.localPosition;

    }
    /// <summary>
    /// Only the latest delta is kept; Update reads it once per frame, so deltas that arrive between
    /// two frames overwrite each other.
    /// </summary>
    void DragingPanel(Vector2 delta)
    {

        panelState = PanelState.Draging;

        this.delta = delta;

    }


    void DragEndPanel()
    {
        panelState = PanelState.DragEnd;
    }

    void Update()
    {

        switch (panelState)
        {

            case PanelState.None:

                break;

            case PanelState.DragStart:
                circlePos.enabled = false;
                lastAngel = circle.localPosition;
                break;

            case PanelState.Draging:
                circlePos.enabled = false;
                //角度和交互位置的定律 rate转动速度，越小越快，
                float deltaX = delta.x / rate;
                // Zeroing the delta means a frame with no new drag event adds nothing to the
                // target.
                delta = Vector2.zero;
                // Example: with rate 0.5, a 10 pixel drag gives deltaX 20, so the target is 20
                // units right of the last position.
                Vector3 nextAngel = lastAngel + new Vector3(deltaX, 0, 0);
                // SpringLerp moves only part of the way toward the target each frame; the clamped
                // result becomes the new base in lastAngel.
                Vector3 lerpAngel = NGUIMath.SpringLerp(circle.localPosition, nextAngel, 100, Time.deltaTime);
                lerpAngel.x = lerpAngel.x < MinAngle ? MinAngle : lerpAngel.x;
                lerpAngel.x = lerpAngel.x > MaxAngle ? MaxAngle : lerpAngel.x;
                circle.localPosition = lerpAngel;
                lastAngel = lerpAngel;

                break;

            case PanelState.DragEnd:
                lastAngel = circle.localPosition;
                //特效的判定在结束的时候做
                float setAngle = 0;
                //除商，如果商能被整除，
                setAngle = lastAngel.x % DragUnitAngel;
                // C# % keeps the sign of the dividend, so setAngle is negative for negative x, and
                // the two negative branches mirror the positive ones.
                circlePos.from = lastAngel;
                //计算如何矫正
                //计算出在第几个区间
                if (setAngle > DragUnitAngel / 2)
                {

                    // Example with DragUnitAngel 678, whose half is 339 by integer division: x 400
                    // leaves 400, which is above 339, so x rounds up by 278 to 678; x 200 would
                    // drop to 0 in the next branch.
                    circlePos.to = lastAngel + new Vector3(DragUnitAngel - setAngle, 0, 0);


                }
                else if (setAngle > 0)
                {

                    circlePos.to = lastAngel - new Vector3(setAngle, 0, 0);

                }
                else if (setAngle < -DragUnitAngel / 2)
                {

                    // Example: x -1300 leaves -622, which is below -339, so x rounds down by 56 to
                    // -1356.
                    circlePos.to = lastAngel - new Vector3(DragUnitAngel + setAngle, 0, 0);

                }
                else if (setAngle < 0)
                {

                    // Example: x -1000 leaves -322, which is not below -339, so x rounds up by 322
                    // to -678.
                    circlePos.to = lastAngel + new Vector3(-setAngle, 0, 0);

                }
                else
                {

                    circlePos.to = lastAngel;
                }

                circlePos.duration = 0.15f;
                circlePos.enabled = true;
                circlePos.PlayForward();

                if (dragEndBack != null)
                {

                    // Listeners get the snap target at once, before the 0.15 second tween
                    // finishes.
                    dragEndBack(circlePos.to);

                }
                // Returning to None makes the snap run once per release.
                panelState = PanelState.None;
                break;
        }
    }

    public enum PanelState
    {
        None,
        DragStart,
        Draging,
        DragEnd,

    }


    /// <summary>
    /// Tweens from the current position to targetAngle with no clamping or snapping; callBack is
    /// added to onFinished of the same circlePos tween that the drag snap uses.
    /// </summary>
    public void MoveToTarget(Vector3 targetAngle, float duration = 0.2f, EventDelegate.Callback callBack = null)
    {

        circlePos.from = circle.localPosition;
        circlePos.to = targetAngle;
        circlePos.duration = duration;
        circlePos.enabled = true;

            EventDelegate.Add(circlePos.onFinished, callBack);
        circlePos.PlayForward();

    }


    /// <summary>
    /// Moves the circle at once without stopping circlePos.
    /// </summary>
    public void SetTarget(Vector3 target)
    {

        circle.transform.localPosition = target;
    }


}
