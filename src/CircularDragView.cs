/*
 * Lays out a ring of cells cloned from a prefab and lets the user spin the ring by dragging any
 * cell or any extra collider object. Each draggable carries a CircularDragItem whose start, drag
 * and end callbacks point back here. The drag callback rotates this transform directly, while the
 * start and end callbacks only set panelState, which Update acts on in a later frame. On release
 * Update tweens the rotation to the nearest multiple of the cell angle through a shared
 * TweenRotation, which MoveToTarget also drives. Cells are pooled: Reset hides them all, then
 * reactivates or creates as many as Size asks for.
 */
using UnityEngine;
using System.Collections.Generic;

public class CircularDragView : MonoBehaviour
{

    /// <summary>
    /// 单元格预制体
    /// </summary>
    public GameObject goCellPrefab;
    /// <summary>
    /// 拖动碰撞器UI
    /// </summary>
    public GameObject[] dragColliderUIs;
    /// <summary>
    /// 挡板状态
    /// </summary>
    public PanelState panelState;

    /// <summary>
    /// 可以拖动
    /// </summary>
    public bool CanDrag = true;
    /// <summary>
    /// 半径
    /// </summary>
    public float R = 250;
    /// <summary>
    /// 移动比率
    /// </summary>
    public float Rate = 0.2f;
    /// <summary>
    /// 数量
    /// </summary>
    public int Size = 12;
    /// <summary>
    /// 顺时针
    /// </summary>
    public bool isCW = true;
    /// <summary>
    /// 初始角度
    /// </summary>
    public float startAngle;
    /// <summary>
    /// 当前拖动项
    /// </summary>
    public CircularDragItem currentDragItem;

    /// <summary>
    /// 鼠标目标sprite
    /// </summary>
    public UISprite mouseSprite;
    /// <summary>
    /// 圆
    /// </summary>
    private Transform circle;
    /// <summary>
    /// 圆旋转
    /// </summary>
    private TweenRotation circlRota;

    /// <summary>
    /// 所有单元格
    /// </summary>
    private List<GameObject> goAllEquipCell;
    /// <summary>
    /// UI碰撞器
    /// </summary>
    private CircularDragItem[] boxColliderUIItem;

    /// <summary>
    /// 单元格的角度
    /// </summary>
    private float CellAngel;
    /// <summary>
    /// current拖拽的偏差值
    /// </summary>
    private Vector2 delta = Vector2.zero;
    /// <summary>
    /// 目标补间旋转
    /// </summary>
    private Vector3 targetTweenRota = Vector3.zero;
    /// <summary>
    /// Rotation the ring had after the last applied drag step; each drag delta is subtracted from
    /// its z, so it must be seeded from the real rotation when a drag starts.
    /// </summary>
    Vector3 lastAngel = Vector3.zero;
    /// <summary>
    /// 补间速度
    /// </summary>
    private float moveSpeed = 30f;
    /// <summary>
    /// Drag phase handed from the item callbacks to Update; DragStart and DragEnd are consumed
    /// there, and DragEnd is turned back into None once the snap starts.
    /// </summary>
    public enum PanelState
    {
        None,
        DragStart,
        Draging,
        DragEnd,
    }

    /// <summary>
    /// 拖拽开始
    /// </summary>
    /// <param name="dragItem"></param>
    void DragStartPanel(CircularDragItem dragItem)
    {
        currentDragItem = dragItem;
        // Only records the phase; the running tween is stopped and lastAngel is captured by Update
        // on its next frame.
        panelState = PanelState.DragStart;
    }
    /// <summary>
    /// 拖拽中
    /// </summary>
    /// <param name="dragItem"></param>
    /// <param name="delta"></param>
    void DragingPanel(CircularDragItem dragItem, Vector2 delta)
    {
        // When dragging is off the ring neither turns nor moves mouseSprite, but the start and end
        // callbacks still change panelState.
        if (!CanDrag)
            return;
        currentDragItem = dragItem;
        panelState = PanelState.Draging;
        this.delta = delta;
        // Stops any snap or MoveToTarget tween so it does not fight the manual rotation.
        circlRota.enabled = false;

        var mousePos = Input.mousePosition; //获取鼠标位置  
        // Converts the pointer into the parent's local space; its position relative to the
        // parent's origin decides the rotation direction below.
        var targetPos = UICamera.mainCamera.ScreenToWorldPoint(mousePos);
        var localPos = this.transform.parent.InverseTransformPoint(targetPos);
        if (mouseSprite != null)
        {
            mouseSprite.transform.localPosition = localPos;
        }
        // The larger of the two delta components drives the turn, scaled by 1/Rate: with Rate 0.2
        // a 2-pixel move gives 10 degrees.
        float angle = this.delta.y / Rate;
        if (Mathf.Abs(this.delta.x) > Mathf.Abs(this.delta.y))
        {
            angle = this.delta.x / Rate;
            // Horizontal moves are flipped below the origin and vertical moves right of it, so the
            // same screen direction turns the ring opposite ways on opposite sides, following the
            // pointer round the rim.
            if (localPos.y < 0)
            {
                angle = -angle;
            }
        }
        else
        {
            angle = this.delta.y / Rate;
            if (localPos.x > 0)
            {
                angle = -angle;
            }
        }

        // Accumulates into lastAngel instead of reading the transform back, so z may leave the 0
        // to 360 range while dragging.
        var newVect3 = lastAngel - new Vector3(0, 0, angle);
        Vector3 moveAngle = newVect3;
        circle.localEulerAngles = moveAngle;
        lastAngel = moveAngle;

    }
    /// <summary>
    /// 拖拽结束
    /// </summary>
    /// <param name="dragItem"></param>
    void DragEndPanel(CircularDragItem dragItem)
    {
        currentDragItem = dragItem;
        // Update performs the snap on its next frame.
        panelState = PanelState.DragEnd;
    }

    /// <summary>
    /// Building happens in Awake, so Size, R, startAngle and the prefab must already be set;
    /// calling Reset later rebuilds with new values.
    /// </summary>
    void Awake()
    {
        Init();
    }
    /// <summary>
    /// 初始化
    /// </summary>
    void Init()
    {
        goAllEquipCell = new List<GameObject>();
        circle = transform;
        // The same TweenRotation serves the release snap and MoveToTarget; each reconfigures it
        // before playing.
        circlRota = NGUITools.AddMissingComponent<TweenRotation>(gameObject);
        Reset();
    }
    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        // Hides every pooled cell first, so a smaller Size leaves the extras inactive and
        // getCachPoolCell can hand them out again.
        releaseAllCell();
        // CellAngel is both the spacing and the snap step used in Update; a Size of 12 gives 30
        // degrees.
        CellAngel = 360f / Size;
        float tempAngle = startAngle;
        if (goCellPrefab != null)
        {
            for (int i = 0; i < Size; i++)
            {
                GameObject _GoCell = getCachPoolCell();
                Transform trCell = _GoCell.transform;
                // Each cell sits on radius R at tempAngle and is rotated by that angle so its
                // local x axis points away from the centre; with R 250, startAngle 0 and isCW,
                // cell 0 lands at (250, 0) and cell 1 at -30 degrees, about (216.5, -125).
                float x = Mathf.Cos(tempAngle * Mathf.PI / 180f) * R;
                float y = Mathf.Sin(tempAngle * Mathf.PI / 180f) * R;
                trCell.localPosition = new Vector3(x, y, 0);
                trCell.localEulerAngles = new Vector3(0, 0, tempAngle);
                trCell.name = "cell_" + i;

                // Ring cells use autoFit false while the extra colliders below use true; callbacks
                // are assigned rather than added, so repeated Reset calls keep a single binding
                // each.
                CircularDragItem _CircularDragItem = NGUITools.AddMissingComponent<CircularDragItem>(_GoCell);
                _CircularDragItem.autoFit = false;
                _CircularDragItem.OnDragBack = DragingPanel;
                _CircularDragItem.OnDragStartBack = DragStartPanel;
                _CircularDragItem.OnDragEndBack = DragEndPanel;
                BoxCollider _Box = _CircularDragItem.GetComponent<BoxCollider>();
                if (_Box != null)
                {
                    // Re-enables colliders that Clear may have switched off.
                    _Box.enabled = true;
                }

                tempAngle += CellAngel * (isCW ? -1 : 1);
            }
        }
        if (dragColliderUIs != null)
        {
            // The array is rebuilt on each Reset; null entries in dragColliderUIs stay null here
            // and are skipped by Clear.
            boxColliderUIItem = new CircularDragItem[dragColliderUIs.Length];
            for (int i = 0; i < dragColliderUIs.Length; i++)
            {
                if (dragColliderUIs[i] != null)
                {
                    boxColliderUIItem[i] = NGUITools.AddMissingComponent<CircularDragItem>(dragColliderUIs[i]);
                    boxColliderUIItem[i].autoFit = true;
                    boxColliderUIItem[i].OnDragBack = DragingPanel;
                    boxColliderUIItem[i].OnDragStartBack = DragStartPanel;
                    boxColliderUIItem[i].OnDragEndBack = DragEndPanel;
                    var _Box = boxColliderUIItem[i].GetComponent<BoxCollider>();
                    if (_Box != null)
                    {
                        _Box.enabled = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// 添加circularDragItem
    /// </summary>
    public void AddCircularDragItem(GameObject go, bool autoFit = true)
    {
        if (go == null)
            return;
        // Lets other objects act as drag handles; they are not stored in either list, so Clear
        // leaves their callbacks in place.
        CircularDragItem _CircularDragItem = NGUITools.AddMissingComponent<CircularDragItem>(go);
        _CircularDragItem.autoFit = autoFit;
        _CircularDragItem.OnDragBack = DragingPanel;
        _CircularDragItem.OnDragStartBack = DragStartPanel;
        _CircularDragItem.OnDragEndBack = DragEndPanel;
    }

    void releaseAllCell()
    {
        if (goAllEquipCell == null || goAllEquipCell.Count <= 0)
            return;
        for (int i = 0; i < goAllEquipCell.Count; i++)
        {
            goAllEquipCell[i].SetActive(false);
        }
    }

    /// <summary>
    /// 获取缓存池cell
    /// </summary>
    /// <returns></returns>
    GameObject getCachPoolCell()
    {
        int i;
        // Reuses the first inactive cell; only when none is free is a new child cloned and
        // appended, so the pool grows to the largest Size used and never shrinks.
        for (i = 0; i < goAllEquipCell.Count; i++)
        {
            if (!goAllEquipCell[i].activeSelf)
            {
                goAllEquipCell[i].SetActive(true);
                return goAllEquipCell[i];
            }
        }
        GameObject _GoCell = NGUITools.AddChild(gameObject, goCellPrefab);
        _GoCell.SetActive(true);
        goAllEquipCell.Add(_GoCell);
        return _GoCell;
    }
    /// <summary>
    /// 清空
    /// </summary>
    public void Clear()
    {
        // Leaves cells active and visible but stops them reacting to drags by disabling colliders
        // and dropping callbacks; Reset restores both.
        if (goAllEquipCell != null)
        {
            for (int i = 0; i < goAllEquipCell.Count; i++)
            {
                var _DragItem = goAllEquipCell[i].GetComponent<CircularDragItem>();
                if (_DragItem != null)
                {
                    var _Box = _DragItem.GetComponent<BoxCollider>();
                    if (_Box != null)
                    {
                        _Box.enabled = false;
                    }
                    _DragItem.OnDragBack = null;
                    _DragItem.OnDragStartBack = null;
                    _DragItem.OnDragEndBack = null;
                }
            }
        }
        if (boxColliderUIItem != null)
        {
            for (int i = 0; i < boxColliderUIItem.Length; i++)
            {
                if (boxColliderUIItem[i] == null)
                    continue;
                var _Box = boxColliderUIItem[i].GetComponent<BoxCollider>();
                if (_Box != null)
                {
                    _Box.enabled = false;
                }
                boxColliderUIItem[i].OnDragBack = null;
                boxColliderUIItem[i].OnDragStartBack = null;
                boxColliderUIItem[i].OnDragEndBack = null;
            }
        }
    }


    public void MoveToTarget(Vector3 targetAngle, float duration = 0.2f, EventDelegate.Callback callBack = null)
    {
        // Starts from the current rotation, so an interrupted tween carries on from wherever the
        // ring stands.
        circlRota.from = circle.localRotation.eulerAngles;
        circlRota.to = targetAngle;
        circlRota.duration = duration;
        circlRota.enabled = true;
        // Earlier finish callbacks are dropped and the new one is added as one-shot, so it runs at
        // most once for this move.
        circlRota.onFinished.Clear();
        EventDelegate.Add(circlRota.onFinished, callBack, true);
        circlRota.PlayForward();
    }

    public void SetTarget(Vector3 targetAngle)
    {
        // Sets the rotation at once without configuring or starting the tween.
        circle.localEulerAngles = targetAngle;
    }
    public List<GameObject> GoAllEquipCell
    {
        get { return goAllEquipCell; }
    }

    public CircularDragItem[] BoxColliderUIItem
    {
        get { return boxColliderUIItem; }
    }

    void Update()
    {
        // A pending DragStart or DragEnd stays in panelState and is only processed after dragging
        // is enabled again.
        if (!CanDrag)
            return;
        switch (panelState)
        {
            case PanelState.None:
                break;

            case PanelState.DragStart:
                circlRota.enabled = false;
                // Seeds lastAngel from the actual rotation so the next drag deltas build on where
                // the ring currently stands.
                lastAngel = circle.localRotation.eulerAngles;
                break;

            case PanelState.Draging:

                break;

            case PanelState.DragEnd:
                // 松开鼠标时一瞬间移动到整的度数
                lastAngel = circle.localEulerAngles;
                var _AngelZ = 0f;
                // The remainder against CellAngel picks the nearest boundary: with CellAngel 30, z
                // 50 leaves 20, past the halfway 15, so the ring moves on to 60; z 40 leaves 10
                // and goes back to 30.
                _AngelZ = lastAngel.z % CellAngel;
                circlRota.from = lastAngel;
                if (_AngelZ > CellAngel / 2)
                {
                    circlRota.to = lastAngel + new Vector3(0, 0, CellAngel - _AngelZ);
                }
                else if (_AngelZ > 0)
                {
                    circlRota.to = lastAngel - new Vector3(0, 0, _AngelZ);
                }
                else if (_AngelZ < -CellAngel / 2)
                {
                    // Mirror cases for a negative remainder, which the % operator yields when z is
                    // negative.
                    circlRota.to = lastAngel - new Vector3(0, 0, CellAngel + _AngelZ);
                }
                else if (_AngelZ < 0)
                {
                    circlRota.to = lastAngel + new Vector3(0, 0, -_AngelZ);
                }
                else
                {
                    circlRota.to = lastAngel;
                }
                // Duration is CellAngel minus the remainder at moveSpeed degrees per second: z 50
                // gives (30 - 20) / 30, about 0.33 s, and z 40 gives (30 - 10) / 30, about 0.67 s.
                circlRota.duration = (CellAngel - _AngelZ) / moveSpeed;
                circlRota.enabled = true;
                circlRota.PlayForward();
                // Back to None so the snap is started only once per release.
                panelState = PanelState.None;
                break;
        }
    }

}
