/*
 * Shows a pop-up menu of keyed text entries and reports the chosen key through the handler
 * delegate. A caller fills it with SetData, which reuses pooled rows and sizes the background. The
 * caller may then place it with AutoReposition and layer it with SetDepth. Either outcome, a pick
 * or a dismissal, destroys the widget, so each instance serves one choice.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuUIWidget : MonoBehaviour
{
    public UISprite bgSpr;
    public UIGrid grid;
    public GameObject itemGo;

    /// <summary>
    /// Extra height added below the rows when SetData sizes the background.
    /// </summary>
    public static readonly int padding = 25;
    public MenuItemClickHandler handler;

    private UIPanel panel;

    private List<MenuItemUI> m_itemUIs = new List<MenuItemUI>();

    /// <summary>
    /// Receives the picked entry's key, or -1 when the menu is dismissed through Close.
    /// </summary>
    public delegate void MenuItemClickHandler(int key);

    public int Height
    {
        get { return bgSpr.height; }
    }

    private void Awake()
    {
        // Clicking the background dismisses the menu.
        UIEventListener.Get(bgSpr.gameObject).onClick = (e) => Close();
        // Cached here, so SetDepth must not run before Awake.
        panel = gameObject.GetComponent<UIPanel>();
    }

    private void Close()
    {
        if (handler != null)
        {
            handler.Invoke(-1);
        }
        DestroyImmediate(gameObject);
    }

    private void OnMenuItemClick(GameObject go)
    {
        MenuItemUI item = go.GetComponent<MenuItemUI>();
        if (handler != null)
        {
            handler.Invoke(item.key);
        }

        // The handler is cleared first so that Close does not also report -1 after a pick.
        handler = null;
        Close();
    }

    public void SetDepth(int depth)
    {
        panel.depth = depth;
    }

    public void SetData(Dictionary<int, string> datas)
    {
        // The pool only grows. Every row is hidden, any shortfall is created, and then the first
        // datas.Count rows are filled in dictionary order, so rows beyond that stay hidden.
        m_itemUIs.ForEach(e => e.gameObject.SetActive(false));
        
        int count = datas.Count - m_itemUIs.Count;
        for (int i = 0; i < count; ++i)
        {
            var go = NGUITools.AddChild(grid.gameObject, itemGo);
            UIEventListener.Get(go).onClick = OnMenuItemClick;
            m_itemUIs.Add(go.GetComponent<MenuItemUI>());
        }


        int index = 0;
        var enumerator = datas.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var item = enumerator.Current;

            m_itemUIs[index].key = item.Key;
            m_itemUIs[index].txt.text = item.Value;
            m_itemUIs[index].gameObject.SetActive(true);
            index++;
        }

        // Example: 3 entries with cellHeight 40.5 give 3 * 41 + 25 = 148.
        bgSpr.height = datas.Count * Mathf.CeilToInt(grid.cellHeight) + padding;
    }

    public void AutoReposition()
    {
        var point = UICamera.lastTouchPosition;
        // This is the pixel height of a 1334:750 area fitted to the screen width, and the touch y
        // is measured from that area's lower edge.
        var screenHeight = Screen.width * 750 / 1334;
        
        var y = (point.y - (Screen.height - screenHeight) / 2f) / screenHeight * 750f; // 750为界面坐标高度
        if (y - bgSpr.height < 0)
        {
            y += bgSpr.height;
        }

        var x = point.x / Screen.width * 1334f; // 1334为界面坐标宽度
        if (bgSpr.width + x > 1334)
        {
            x -= bgSpr.width;
        }

        // Example on a 1334x750 screen with a touch at (100, 700) and a 300x200 menu: y is 700 and
        // x is 100, so the position is (-567, min(300, 325)), which gives (-567, 300).
        transform.localPosition = new Vector3(x - 667, Mathf.Min(300, y - 375), 0);
    }
}
