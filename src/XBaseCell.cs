/*
 * Base for list cells: subclasses override the refresh and selection hooks, and Click reports the
 * cell to OnSelectItemHandler.
 */
using UnityEngine;
using System;

public class XBaseCell : MonoBehaviour
{

    public Action<XBaseCell> OnSelectItemHandler;

    public int CellIndex
    {
        get;
        set;
    }

    /// <summary>
    /// Empty here, so a cell shows nothing unless a subclass overrides it.
    /// </summary>
    public virtual void OnRefreshItemData(object o)
    {
        
    }

    public virtual void OnSelectedItem(bool selected)
    {
        
    }

    public void Click()
    {
        if (OnSelectItemHandler != null)
        {
            OnSelectItemHandler(this);
        }
    }

}
