/*
 * Sets the container widget's width to the content widget's width plus padding, rounded up, and is
 * run from the inspector's Execute menu.
 */
using UnityEngine;

public class WrapWidgetWidthWithLable : MonoBehaviour {

    public UIWidget containerWidget;
    public UIWidget contentWidget;
    public float padding;

	void Start () {
	
	}
	
    [ContextMenu("Execute")]
    public void UpdateWidth()
    {
        if (!containerWidget || !contentWidget) return;

        containerWidget.width = Mathf.CeilToInt(contentWidget.width + padding);
    }
}
