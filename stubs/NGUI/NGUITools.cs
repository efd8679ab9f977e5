// Stands in for the UI widget library: helpers to add, find, show, hide and destroy the GameObjects of a UI tree.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        Attach(parent, go);
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        if (prefab == null) return AddChild(parent);
        GameObject go = Object.Instantiate(prefab) as GameObject;
        go.name = prefab.name;
        Attach(parent, go);
        return go;
    }

    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        // The child is named with the plain type name here, so a UISprite child is called
        // "UISprite"; NGUI's AddChild<T> drops a leading "UI" and would call it "Sprite".
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    private static void Attach(GameObject parent, GameObject go)
    {
        if (parent == null) return;
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        return comp;
    }

    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        UISprite sprite = AddChild<UISprite>(go);
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        sprite.depth = CalculateNextDepth(go);
        sprite.MakePixelPerfect();
        return sprite;
    }

    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        return AddWidgetCollider(go, false);
    }

    public static BoxCollider AddWidgetCollider(GameObject go, bool considerInactive)
    {
        if (go == null) return null;
        BoxCollider box = AddMissingComponent<BoxCollider>(go);
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform, considerInactive);
        box.center = b.center;
        box.size = new Vector3(b.size.x, b.size.y, 0f);
        return box;
    }

    public static int CalculateNextDepth(GameObject go)
    {
        int depth = -1;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>()) depth = Mathf.Max(depth, w.depth);
        return depth + 1;
    }

    public static Color ParseColor(string text, int offset)
    {
        return NGUIText.ParseColor24(text, offset);
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    public static void SetActiveSelf(GameObject go, bool state)
    {
        if (go != null && go.activeSelf != state) go.SetActive(state);
    }

    public static void SetActiveChildren(GameObject go, bool state)
    {
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; ++i) t.GetChild(i).gameObject.SetActive(state);
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    public static bool GetActive(Behaviour mb)
    {
        return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : FindInParents<T>(go.transform);
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    public static List<T> FindInChildren<T>(GameObject go) where T : Component
    {
        return go == null ? null : new List<T>(go.GetComponentsInChildren<T>(true));
    }

    public static Camera FindCameraForLayer(int layer)
    {
        int layerMask = 1 << layer;
        Camera main = Camera.main;
        if (main != null && (main.cullingMask & layerMask) != 0) return main;
        foreach (Camera cam in Object.FindObjectsOfType<Camera>())
        {
            if (cam.enabled && (cam.cullingMask & layerMask) != 0) return cam;
        }
        return null;
    }

    /// <summary>
    /// Empty in this stub, unlike NGUI, whose version calls ParentHasChanged on every UIRect
    /// component under go.
    /// </summary>
    public static void MarkParentAsChanged(GameObject go)
    {
    }

    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        // Always a deferred Object.Destroy here; NGUI's NGUITools.Destroy calls DestroyImmediate
        // instead when the application is not playing, as in the editor.
        Object.Destroy(obj);
    }

    public static void DestroyImmediate(Object obj)
    {
        if (obj != null) Object.DestroyImmediate(obj);
    }

    internal static void DestroyChildren(Transform t)
    {
        for (int i = t.childCount - 1; i >= 0; --i) Destroy(t.GetChild(i).gameObject);
    }

    public static void DestroyGameObjectChild(GameObject go)
    {
        if (go != null) DestroyChildren(go.transform);
    }

    public static void DestroyGridChild(UIGrid grid)
    {
        if (grid != null) DestroyChildren(grid.transform);
    }

    public static void DestroyTabelChild(UITable table)
    {
        if (table != null) DestroyChildren(table.transform);
    }

    internal static List<Transform> ActiveChildren(Transform t, bool activeOnly)
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            if (!activeOnly || child.gameObject.activeSelf) list.Add(child);
        }
        return list;
    }
}
