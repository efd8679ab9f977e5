using UnityEngine;

/// <summary>
/// Keeps a UI panel at a side of the screen, moved by a pixel offset; it places the panel every
/// frame, so moving the panel means moving the offset.
/// </summary>
public class MyUIAnchor : MonoBehaviour
{
    public enum Side
    {
        Center,
        Top,
        Bottom,
        Left,
        Right,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
    }

    public Side side = Side.Center;
    public Vector2 offset = Vector2.zero;

    void Update()
    {
        float halfW = Screen.width * 0.5f;
        float halfH = Screen.height * 0.5f;
        float x = 0f;
        float y = 0f;
        if (side == Side.Left || side == Side.TopLeft || side == Side.BottomLeft)
        {
            x = -halfW;
        }
        else if (side == Side.Right || side == Side.TopRight || side == Side.BottomRight)
        {
            x = halfW;
        }
        if (side == Side.Top || side == Side.TopLeft || side == Side.TopRight)
        {
            y = halfH;
        }
        else if (side == Side.Bottom || side == Side.BottomLeft || side == Side.BottomRight)
        {
            y = -halfH;
        }
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(x + offset.x, y + offset.y, pos.z);
    }
}
