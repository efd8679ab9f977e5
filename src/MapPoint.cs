/*
 * Represents a marker point on the map view and keeps static pools of marker objects for reuse.
 * GetMapPoint and PushGRadarMapPoint share one queue: a push deactivates and queues the object,
 * and a get reactivates the oldest queued one or creates a new MapPoint2 object when the queue is
 * empty. Line points use a second queue, bounded by CashMapLinePointCount.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapPoint : MonoBehaviour
{
    /// <summary>
    /// With the bound at 0, the Count check in PushGRadarMapLinePoint always holds, so each pushed
    /// line point is destroyed and GetGRadarMapLinePoint always creates a new one.
    /// </summary>
    const int CashMapLinePointCount = 0; // 不缓存
    //  坐标条
    public UILabel title;
    public UISprite sprite;
    private ImageAS3 img;
    private int _NPCTaskState;
    //缓存
    private static Queue<GameObject> MapPointQueue = new Queue<GameObject>(30);
    //缓存 
    private static Queue<GameObject> GRadarMapLinePointQueue = new Queue<GameObject>(CashMapLinePointCount);

    public String Name
    {
        get
        {
            return this.name;
        }
        set
        {
            this.name = value;
        }
    }
    public String Img
    {
        get
        {
            return sprite.spriteName;
        }
        set
        {
            // Assigning the sprite name already shown is skipped.
            if (sprite.spriteName.Equals(value))
            {
                return;
            }
            sprite.spriteName = value;
        }
    }
    public String Title
    {
        get
        {
            return title.text;
        }
        set
        {
            title.text = value;
        }
    }

    public double PointWidth { get; set; }

    public double PointHeight { get; set; }

    public int NPCTaskState { get; set; }

    /// <summary>
    /// Tip and Title read and write the same label.
    /// </summary>
    public String Tip
    {
        get
        {
            return title.text;
        }
        set
        {
            this.title.text = value;
        }
    }

    public void Destroy()
    {
    }

    public int RoleDirection { get; set; }

    public static GameObject GetMapPoint()
    {
        GameObject go = null;

        // A pooled object comes back active, still carrying the name, title and sprite it had when
        // pushed.
        if (MapPointQueue.Count > 0)
        {
            go = MapPointQueue.Dequeue();
            go.SetActive(true);
            return go;
        }

        go = TMUITool.NEW<MapPoint>("WorldNavigation/MapPoint2").gameObject;
        return go;    
    }
    public static void PushGRadarMapPoint(GameObject radarMapPoint)
    {
        radarMapPoint.SetActive(false);
        MapPointQueue.Enqueue(radarMapPoint);

    }
    public static void ClearAllCachingMapPoint()
    {
        // Drops the queued references without destroying the inactive objects they point to.
        MapPointQueue.Clear();
    }

    public static GameObject GetGRadarMapLinePoint()
    {
        GameObject go = null;

        if (GRadarMapLinePointQueue.Count > 0)
        {
            go = GRadarMapLinePointQueue.Dequeue();
            go.SetActive(true);
            return go;
        }
        go = (TMUITool.NEW<GRadarMapPoint>("MainUI/GRadarMapPoint")).gameObject;
        return go;
    }

    public static void PushGRadarMapLinePoint(GameObject radarMapPoint)
    {
        radarMapPoint.SetActive(false);
       
        if (GRadarMapLinePointQueue.Count >= CashMapLinePointCount)
        {
            GameObject.Destroy(radarMapPoint);
        }
        else
        {
            GRadarMapLinePointQueue.Enqueue(radarMapPoint);
        }
    }
    public static void ClearAllCachingMapLinePoint()
    {
        GRadarMapLinePointQueue.Clear(); 
    }
}
