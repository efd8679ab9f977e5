/*
 * Draws a polyline one segment at a time, each segment on its own LineRenderer cloned from a
 * template. Init must run first: it keeps the template, creates an empty queue and adds a root
 * object beside the template. Draw or AddPoint queue points, and each OnRenderObject call takes
 * one more point and gives a pooled item the segment from the previous point to it. With tweening
 * on, Update grows the free end of every used segment toward its target, and Clear returns all
 * items to the pool and starts a new chain.
 */
using System.Collections.Generic;
using AldaRix.Common;
using UnityEngine;

public class LineRenderPainter : MonoBehaviour
{
    /// <summary>
    /// Pooled segment: owns one cloned LineRenderer and tracks whether it is in use and how far its
    /// end has grown.
    /// </summary>
    public class LineRenderItem
    {
        private LineRenderer _lineRender;
        private bool _isUsed;

        public LineRenderItem(LineRenderer render, GameObject parent)
        {
            _lineRender = NGUITools.AddChild(parent, render.gameObject).GetComponent<LineRenderer>();
            _isUsed = false;
        }

        public LineRenderer lineRender
        {
            get { return _lineRender; }
        }

        public bool isUsed
        {
            get
            {
                return _isUsed;
            }
            set { _isUsed = value; }
        }

        public bool UseTween { get; set; }
        public float Interval { get; set; }
        public Vector3 From { get; set; }
        public Vector3 To { get; set; }

        private bool isStart = false;
        private float time = 0;

        public void Start()
        {
            isStart = true;
            _lineRender.SetVertexCount(2);
            _lineRender.SetPosition(0, From);
            if (!UseTween)
            {
                _lineRender.SetPosition(1, To);
            }
            else
            {
                _lineRender.SetPosition(1, From);
            }
        }

        /// <summary>
        /// Lerp clamps its factor to 1, so the end reaches To after Interval seconds and stays
        /// there. For example, with Interval 0.1 and 0.05 s elapsed, the end sits at the midpoint.
        /// </summary>
        public void Tick(float delta)
        {
            if (UseTween)
            {
                if (isStart)
                {
                    time += delta;
                    _lineRender.SetPosition(1, Vector3.Lerp(From, To, time / Interval));
                }
            }
        }

        public void Reset()
        {
            _lineRender.SetVertexCount(0);
            _isUsed = false;
            isStart = false;
            time = 0;
        }
    }

    public float interval = 0.1f;
    public bool useTween = false;

    private ListView<LineRenderItem> _lineRenderListView;

    private LineRenderer _lineRender;

    private Queue<Vector3> _posQueue;

    private GameObject root;

	private Vector3 lastPointPos;
	private int index = 0;

    public void Init(LineRenderer lineRender)
    {
        _lineRender = lineRender;
        _posQueue = new Queue<Vector3>();

        GameObject hud = _lineRender.transform.parent.gameObject;
        root = NGUITools.AddChild(hud);
        root.name = "LineRenderRoot";
        root.transform.localPosition = Vector3.back;

        _lineRenderListView = new ListView<LineRenderItem>();
    }

    public void Draw(List<Vector3> posList)
    {
        _posQueue = new Queue<Vector3>(posList);
    }

    public void AddPoint(Vector3 vec)
    {
        _posQueue.Enqueue(vec);
    }
   
    void Update()
    {
        if (useTween)
        {
            if (_lineRenderListView != null)
            {
                for (int i = 0; i < _lineRenderListView.Count; i++)
                {
                    if (_lineRenderListView[i].isUsed)
                    {
                        _lineRenderListView[i].Tick(Time.deltaTime);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reuses the first free item after resetting it, and otherwise clones a new one under root, so
    /// the pool only grows.
    /// </summary>
    private LineRenderItem GetFromPool()
    {
        for (int i = 0; i < _lineRenderListView.Count; i++)
        {
            if (!_lineRenderListView[i].isUsed)
            {
                _lineRenderListView[i].Reset();
                _lineRenderListView[i].isUsed = true;
                return _lineRenderListView[i];
            }
        }

        LineRenderItem item = new LineRenderItem(_lineRender, root);
        item.isUsed = true;
        _lineRenderListView.Add(item);
        return item;
    }

    private void ResetLineRender(LineRenderer lineRender)
    {
        lineRender.SetVertexCount(0);
    }

    public void Clear()
    {
        // Resetting index makes the next queued points begin a new chain instead of joining the
        // last point drawn.
        index = 0;

        for (int i = 0; i < _lineRenderListView.Count; i++)
        {
            _lineRenderListView[i].Reset();
        }
        
        _posQueue.Clear();
    }

    public void OnRenderObject()
    {
        if (_posQueue.Count > 0)
        {
			// An index of 0 means no chain has started. The first segment needs two points, so a
			// lone point stays queued, and once two are present the start point is taken here.
			if(index == 0)
			{
				if(_posQueue.Count < 2)
					return;
				lastPointPos = _posQueue.Dequeue();
			}

			index++;

            LineRenderItem item = GetFromPool();
            item.UseTween = useTween;
            item.Interval = interval;
            item.From = lastPointPos;
            // The dequeued end becomes the start of the next segment, which keeps the segments
            // joined. This runs once per camera render, so each render adds at most one segment.
            lastPointPos = _posQueue.Dequeue();
            item.To = lastPointPos;
            item.Start();
        }
    }

}
