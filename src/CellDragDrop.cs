using AldaRix.GameEngine.Logic;
using UnityEngine;

/// <summary>
/// A war soul shape on the scheme grid: the cells it covers come from its shape config, counted
/// from its anchor cell. Dragged and let go it is placed where it lies, or taken off when let go
/// outside the grid.
/// </summary>
public class CellDragDrop : MonoBehaviour
{
    /// <summary>
    /// The picture of the war soul.
    /// </summary>
    public GameObject sprite;

    public int ZhanHunID;

    /// <summary>
    /// The cells covered, as offsets from the anchor; one cell until the war soul is known.
    /// </summary>
    public Vector2[] ShapeCells = new Vector2[] { Vector2.zero };

    public bool IsPlaced;
    public int GridX;
    public int GridY;

    void Awake()
    {
        UIEventListener listener = UIEventListener.Get(gameObject);
        listener.onPress = OnPressShape;
        listener.onDrag = OnDragShape;
    }

    /// <summary>
    /// Takes the shape of the war soul at the role's star level.
    /// </summary>
    public void SetZhanHunID(int zhanHunID)
    {
        ZhanHunID = zhanHunID;
        int starLvl = 0;
        if (Global.Data.roleData.ZhanHunDataList != null)
        {
            for (int i = 0; i < Global.Data.roleData.ZhanHunDataList.Count; i++)
            {
                if (Global.Data.roleData.ZhanHunDataList[i].ZhanHunID == zhanHunID)
                {
                    starLvl = Global.Data.roleData.ZhanHunDataList[i].StarLvl;
                    break;
                }
            }
        }
        ZhanHunVO zhanHunVO = ConfigVO<ZhanHunVO>.Instance.GetData(zhanHunID * 100 + starLvl);
        ZhanHunShapeVO shapeVO = zhanHunVO == null ? null : ConfigVO<ZhanHunShapeVO>.Instance.GetData(zhanHunVO.Shape);
        if (shapeVO != null && shapeVO.PosArr != null && shapeVO.PosArr.Length > 0)
        {
            ShapeCells = shapeVO.PosArr;
        }
    }

    private void OnPressShape(GameObject go, bool pressed)
    {
        if (pressed)
        {
            return;
        }
        CellContainer container = CellContainer.Container;
        if (container == null)
        {
            return;
        }
        Cell cell = container.FindCell(transform.position);
        if (cell == null)
        {
            container.RemoveCell(this);
            return;
        }
        container.ProcessDropCell(this, cell, true);
    }

    private void OnDragShape(GameObject go, Vector2 delta)
    {
        UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
        float scale = root != null ? root.pixelSizeAdjustment : 1f;
        transform.localPosition += new Vector3(delta.x * scale, delta.y * scale, 0f);
    }
}
