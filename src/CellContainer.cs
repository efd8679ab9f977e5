using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.UIEngine;
using UnityEngine;

/// <summary>
/// The grid of a war soul scheme: its Cells, row by row, Column to a row, and which placed shape
/// covers each. The open scheme's grid is Container; a drop places a shape when every cell it
/// covers is inside and free, and tells the server when asked to.
/// </summary>
public class CellContainer : MonoBehaviour
{
    public static CellContainer Container;

    /// <summary>
    /// Cells to a row of the grid.
    /// </summary>
    public int Column = 1;

    private Cell[,] m_CellTable;
    private CellDragDrop[,] m_Covered;
    private Dictionary<Cell, Vector2> m_CellPos = new Dictionary<Cell, Vector2>();

    public Cell[,] cellTable
    {
        get
        {
            if (m_CellTable == null)
            {
                BuildTable();
            }
            return m_CellTable;
        }
    }

    private void BuildTable()
    {
        Cell[] cells = GetComponentsInChildren<Cell>(true);
        int column = Mathf.Max(1, Column);
        int row = (cells.Length + column - 1) / column;
        m_CellTable = new Cell[column, row];
        m_Covered = new CellDragDrop[column, row];
        m_CellPos.Clear();
        for (int i = 0; i < cells.Length; i++)
        {
            int x = i % column;
            int y = i / column;
            m_CellTable[x, y] = cells[i];
            m_CellPos[cells[i]] = new Vector2(x, y);
        }
    }

    /// <summary>
    /// Takes every placed shape off the grid.
    /// </summary>
    public void Clear()
    {
        if (m_CellTable == null)
        {
            BuildTable();
        }
        CellDragDrop[] shapes = GetComponentsInChildren<CellDragDrop>(true);
        for (int i = 0; i < shapes.Length; i++)
        {
            Destroy(shapes[i].gameObject);
        }
        System.Array.Clear(m_Covered, 0, m_Covered.Length);
    }

    /// <summary>
    /// The cell nearest to this world position, or null when it is farther than one cell from
    /// every cell of the grid.
    /// </summary>
    public Cell FindCell(Vector3 worldPos)
    {
        Cell nearest = null;
        float best = float.MaxValue;
        Vector3 local = transform.InverseTransformPoint(worldPos);
        foreach (KeyValuePair<Cell, Vector2> kvp in m_CellPos)
        {
            float dist = (kvp.Key.transform.localPosition - new Vector3(local.x, local.y, kvp.Key.transform.localPosition.z)).sqrMagnitude;
            if (dist < best)
            {
                best = dist;
                nearest = kvp.Key;
            }
        }
        if (nearest != null && m_CellTable.GetLength(0) > 1)
        {
            float cellSize = (m_CellTable[1, 0].transform.localPosition - m_CellTable[0, 0].transform.localPosition).magnitude;
            if (best > cellSize * cellSize)
            {
                return null;
            }
        }
        return nearest;
    }

    /// <summary>
    /// Places the shape with its anchor on this cell. A shape that does not fit goes back where it
    /// was, or away if it was never placed. sendMsg tells the server of the add or the move.
    /// </summary>
    public bool ProcessDropCell(CellDragDrop drag, Cell cell, bool sendMsg)
    {
        if (drag == null)
        {
            return false;
        }
        if (m_CellTable == null)
        {
            BuildTable();
        }
        Vector2 anchor;
        if (cell == null || !m_CellPos.TryGetValue(cell, out anchor) || !CanPlace(drag, (int)anchor.x, (int)anchor.y))
        {
            if (drag.IsPlaced)
            {
                drag.transform.localPosition = m_CellTable[drag.GridX, drag.GridY].transform.localPosition;
            }
            else
            {
                Destroy(drag.gameObject);
            }
            return false;
        }
        bool wasPlaced = drag.IsPlaced;
        SetCovered(drag, null);
        drag.GridX = (int)anchor.x;
        drag.GridY = (int)anchor.y;
        drag.IsPlaced = true;
        SetCovered(drag, drag);
        drag.transform.localPosition = cell.transform.localPosition;
        if (sendMsg)
        {
            if (wasPlaced)
            {
                SendModify(0, drag);
            }
            else
            {
                SendModify(1, drag);
            }
        }
        return true;
    }

    /// <summary>
    /// Takes the shape off the grid and tells the server it was taken off.
    /// </summary>
    public void RemoveCell(CellDragDrop drag)
    {
        if (drag == null)
        {
            return;
        }
        if (drag.IsPlaced)
        {
            SetCovered(drag, null);
            SendModify(2, drag);
        }
        Destroy(drag.gameObject);
    }

    private bool CanPlace(CellDragDrop drag, int x, int y)
    {
        Vector2[] shape = drag.ShapeCells;
        for (int i = 0; i < shape.Length; i++)
        {
            int cx = x + (int)shape[i].x;
            int cy = y + (int)shape[i].y;
            if (cx < 0 || cy < 0 || cx >= m_CellTable.GetLength(0) || cy >= m_CellTable.GetLength(1) || m_CellTable[cx, cy] == null)
            {
                return false;
            }
            if (m_Covered[cx, cy] != null && m_Covered[cx, cy] != drag)
            {
                return false;
            }
        }
        return true;
    }

    private void SetCovered(CellDragDrop drag, CellDragDrop value)
    {
        if (!drag.IsPlaced)
        {
            return;
        }
        Vector2[] shape = drag.ShapeCells;
        for (int i = 0; i < shape.Length; i++)
        {
            int cx = drag.GridX + (int)shape[i].x;
            int cy = drag.GridY + (int)shape[i].y;
            if (cx >= 0 && cy >= 0 && cx < m_Covered.GetLength(0) && cy < m_Covered.GetLength(1))
            {
                m_Covered[cx, cy] = value;
            }
        }
    }

    /// <summary>
    /// 0 a move, 1 an add, 2 a take-off, sent through the open war soul window for its scheme.
    /// </summary>
    private void SendModify(int operation, CellDragDrop drag)
    {
        ZhanHunSkillUILogic skillUI = ZhanHunSkillUILogic.Instance;
        if (skillUI != null && skillUI.isOpen())
        {
            if (operation == 0)
                skillUI.MoveZhanHun(skillUI.curScheme, drag.ZhanHunID, drag.GridX, drag.GridY);
            else if (operation == 1)
                skillUI.AddZhanHun(skillUI.curScheme, drag.ZhanHunID, drag.GridX, drag.GridY);
            else
                skillUI.DeleteZhanHun(skillUI.curScheme, drag.ZhanHunID, drag.GridX, drag.GridY);
            return;
        }
        EquipZhanHunUILogic equipUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_EquipZhanHun) as EquipZhanHunUILogic;
        if (equipUI != null && equipUI.isOpen())
        {
            if (operation == 0)
                equipUI.MoveZhanHun(equipUI.curScheme, drag.ZhanHunID, drag.GridX, drag.GridY);
            else if (operation == 1)
                equipUI.AddZhanHun(equipUI.curScheme, drag.ZhanHunID, drag.GridX, drag.GridY);
            else
                equipUI.DeleteZhanHun(equipUI.curScheme, drag.ZhanHunID, drag.GridX, drag.GridY);
        }
    }
}
