using UnityEngine;

/// <summary>
/// Turns the object about its up axis while a finger (or the mouse) drags across the screen.
/// </summary>
public class SpinWithFinger : MonoBehaviour
{
    public float speed = 1f;

    private Vector3 mLastMousePos;
    private bool mMouseDragging;

    void Update()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Moved)
            {
                transform.Rotate(0f, -touch.deltaPosition.x * speed, 0f);
            }
            return;
        }

        if (Input.GetMouseButton(0))
        {
            Vector3 pos = Input.mousePosition;
            if (mMouseDragging)
            {
                transform.Rotate(0f, -(pos.x - mLastMousePos.x) * speed, 0f);
            }
            mLastMousePos = pos;
            mMouseDragging = true;
        }
        else
        {
            mMouseDragging = false;
        }
    }
}
