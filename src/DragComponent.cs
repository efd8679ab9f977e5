/*
 * Passes drag gestures on the object to one static callback shared by every instance, and plays a
 * move sound if it is not already playing. Mid-drag events are dropped while the component is
 * disabled, no FuBenBaseUILogic window exists, that window has a dialog open, or a rotate click is
 * in progress. Start and end events check only the enabled flag.
 */
using UnityEngine;

public class DragComponent : MonoBehaviour
{
    public delegate void OnDragCallBack(bool dragStart, bool dragEnd, Vector2 delta);

    /// <summary>
    /// 拖动回调函数
    /// </summary>
    public static OnDragCallBack onDrag = null;

    private void Start()
    {
    }

    private void OnDrag(Vector2 delta)
    {
        if (!this.enabled) return;

        if (FuBenBaseUILogic.Instance == null)
            return;

        if (FuBenBaseUILogic.Instance.IsOpenDlg)
            return;
        if (RotateList.Instance.isClickRotate)
            return;

        if (onDrag != null)
        {
            onDrag(false, false, delta);
            // A zero delta still reaches the callback but plays no sound.
            if (Mathf.Abs(delta.x) > 0 || Mathf.Abs(delta.y) > 0)
            {
                if (!RalroTia.RalroTiaManager.Instance.IsPlayingClip("INTERFACE_Instance_Move"))
                {
                    RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Instance_Move", 1.0f, 0f, false);
                }
            }
        }
    }

    private void OnDragEnd()
    {
        if (!this.enabled) return;

        if (onDrag != null)
        {
            onDrag(false, true, Vector2.zero);
        }
    }

    private void OnDragStart()
    {
        if (!this.enabled) return;

        if (onDrag != null)
        {
            onDrag(true, false, Vector2.zero);
            if (!RalroTia.RalroTiaManager.Instance.IsPlayingClip("INTERFACE_Instance_Move"))
            {
                RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Instance_Move", 1.0f, 0f, false);
            }
        }
    }
}
