// Stands in for the UI widget library: the root of a UI tree; scales it so that its manual height fills the screen.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();
    public int manualWidth = 1280;
    public int manualHeight = 720;

    public int activeHeight { get { return manualHeight; } }

    public float pixelSizeAdjustment { get { return Screen.height > 0 ? (float)activeHeight / Screen.height : 1f; } }

    protected virtual void OnEnable()
    {
        list.Add(this);
    }

    protected virtual void OnDisable()
    {
        list.Remove(this);
    }

    protected virtual void Start()
    {
        UpdateScale(true);
    }

    public void UpdateScale(bool updateAnchors = true)
    {
        if (activeHeight <= 0) return;
        float size = 2f / activeHeight;
        transform.localScale = new Vector3(size, size, size);
    }
}
