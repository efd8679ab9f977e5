/*
 * Runs a carousel: a pool of ShowNum + 2 item objects sits on the anchor transforms in PointList,
 * and a step offset into the data list decides which anchor each object moves to and what data it
 * shows. Init creates the pool and jumps to a start offset. Drags go through OffsetDelta and
 * direct steps through OffsetStep, both clamped by AddOffset to the range from 0 to the data count
 * minus the anchor count. After each move NotifyUpdate hands every object its data through
 * updateItemDelegate, and MovingState reports while the tween runs.
 */
using Server.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

public class WrapComponent : MonoBehaviour
{
    public enum Arrow
    {
        X,
        Y,
        Z,
    }
    public delegate void UpdateItemDelegate(GameObject item, object data);
    public List<Transform> PointList=new List<Transform>();
    public Camera SceneCamera;
    public Camera UICamera;
    public int ShowNum = 3;
    public int PreShowNum = 2;
    public GameObject itemGo;
    private List<GameObject> _gameObjectList = new List<GameObject>();
    private Arrow _arrow;
    private float _rotationPer;
    private float _offsetStep;
    private float _duration;
    private List<System.Object> _dataList;
    public UpdateItemDelegate updateItemDelegate;

    public Action<bool> MovingStateChange;

    //移动状态
    private bool _movingState;

    /// <summary>
    /// Raises MovingStateChange only when the value actually changes, so listeners see each start
    /// and each end once.
    /// </summary>
    public bool MovingState
    {
        get
        {
            return _movingState;
        }

        private set
        {
            if (_movingState == value) return;
            _movingState = value;
            if (MovingStateChange != null)
            {
                MovingStateChange(value);
            }
            return;
        }
    }


   
    /// <summary>
    /// 偏移值
    /// </summary>
    private int _stepOffset;
    /// <summary>
    /// 最大偏移值
    /// </summary>
    private int _maxStepOffset;

    /// <summary>
    /// 是不是已经是最小值
    /// </summary>
    public bool IsMin
    {
        get { return _stepOffset == 0; }
    }

    /// <summary>
    /// 是否已经是最大值
    /// </summary>
    public bool IsMax
    {
        get { return _stepOffset == (_maxStepOffset); }
    }

    public Action NotifyUpdateAction;

    /// <summary>
    /// 偏移量
    /// </summary>
    public int StepOffset //也就是第几个数据 
    {
        get { return _stepOffset;  }
    }

    /// <summary>
    /// 获取数据
    /// </summary>
    /// <param name="idx"></param>
    /// <returns></returns>
    public System.Object GetDataByIdx(int idx)
    {
        return _dataList[idx];
    }

    /// <summary>
    /// 转换3D的世界坐标为屏幕坐标
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public Vector3 ScreenPos(GameObject go)
    {
	    return SceneCamera.WorldToScreenPoint(go.transform.position);
    }
	
	// Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// 增加偏移
    /// </summary>
    /// <param name="offset"></param>
    /// <returns></returns>
    private bool AddOffset(int offset)
    {
        // Refuses a move past either edge but clamps a partial one: at offset 4 with a maximum of
        // 5, a move of +3 lands on 5 and still counts as a move.
        if (_stepOffset <= 0 && offset < 0) return false;
        if (_stepOffset >= _maxStepOffset && offset > 0) return false;
        _stepOffset = Mathf.Max(0, Mathf.Min(_stepOffset + offset, _maxStepOffset ));
        return true;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="arrow">移动的方向</param>
    /// <param name="dataList">数据</param>
    /// <param name="offsetStep">偏移量</param>
    public void Init(Arrow arrow, List<System.Object> dataList,float offsetStep, float duration, int startOffset = 0)
    {
        _arrow = arrow;
        _dataList = dataList;
        _offsetStep = offsetStep;
        _duration = duration;
        // With 10 items and 5 anchors the offset runs from 0 to 5.
        _maxStepOffset = dataList.Count - PointList.Count;
        _stepOffset = 0;
        // PointList is indexed by object number here, so it needs at least ShowNum + 2 entries.
        for (int i = 0, imax = (ShowNum + 2); i < imax; ++i)
        {
            var go = NGUITools.AddChild(this.gameObject, itemGo);
            go.name = "" + i;
            _gameObjectList.Add(go);
            go.transform.position = PointList[i].position;
        }

        SetOffsetStep(startOffset);
    }

    /// <summary>
    /// 根据偏移量获取数据
    /// </summary>
    /// <param name="idx"></param>
    /// <returns></returns>
    private System.Object GetOffsetData(int idx)
    {
        // Slots at or after step - 1 within the current page show that page's items, and earlier
        // slots show the next page's. With 5 anchors and offset 3, slot 0 shows item 5 and slot 2
        // shows item 2; the result is null when the next page runs out.
        int pageIdx = _stepOffset / PointList.Count;
        int pageOffset = pageIdx * PointList.Count;
        if (pageOffset + idx + 1 >= _stepOffset)
        {
            return _dataList[pageOffset + idx];
        }
        else
        {
            int nextIndex = idx + PointList.Count * (1 + pageIdx);
            if (nextIndex < _dataList.Count)
            {
                return _dataList[idx + PointList.Count * (1 + pageIdx)];
            }
        }
        return null;
    }

    /// <summary>
    /// 获取偏移值 根据拖动距离
    /// </summary>
    /// <param name="dragDelta"></param>
    public void OffsetDelta(float dragDelta)
    {
        // Every drag moves at least one step: a drag of -250 with _offsetStep 100 gives ceil(2.5)
        // = 3, so the offset is -3.
        int step = Mathf.Max(1, Mathf.CeilToInt(Mathf.Abs(dragDelta) / _offsetStep));
        //拖动正值为左边滚动到下一页
        int offset = step;
        if (dragDelta < 0)
        {
            offset *= -1;
        }
        OffsetStep(offset, true);
    }


    public void SetOffsetStep(int stepOffset)
    {
        // Clamps the target and moves by the difference with no tween, so the carousel snaps.
        int newStepOffset = Mathf.Max(0, Mathf.Min(stepOffset, _maxStepOffset));
        OffsetStep(newStepOffset - _stepOffset, false);
    }

    /// <summary>
    /// 往上或者往下滚动的值
    /// </summary>
    /// <param name="step"></param>
    public void OffsetStep(int step,bool useTween = true)
    {
        if (!AddOffset(step))
        {
            return;
        }
        float duration = 0;
        if (useTween)
        {
            MovingState = true;
            duration = _duration;
        }
        int idx = 0;
        for (int i = 0; i < _gameObjectList.Count; ++i)
        {
            // Wraps the anchor index: object 1 at offset 3 with 5 anchors gives -2, which becomes
            // anchor 3.
            idx = (i - _stepOffset) % PointList.Count;
            if(idx < 0)
            {
                idx += PointList.Count;
            }
            var tween = TweenPosition.Begin(_gameObjectList[i], duration, PointList[idx].localPosition);

            // Only object 0's tween clears MovingState, since all the tweens share one duration.
            if (i == 0 && tween != null)
            {
                if (useTween)
                {
                    tween.SetOnFinished(OnTweenFinished);
                }

            }
        }
        NotifyUpdate();
    }

    private void OnTweenFinished()
    {
        MovingState = false;
    }

    /// <summary>
    /// 通知更新
    /// </summary>
    void NotifyUpdate()
    {
       
        for (int i = 0; i < _gameObjectList.Count; ++i)
        {
            if (updateItemDelegate != null)
            {
                updateItemDelegate(_gameObjectList[i], GetOffsetData(i));
            }
        }
        if (NotifyUpdateAction != null)
        {
            NotifyUpdateAction();

        }
    }
}
