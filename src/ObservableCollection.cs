using System;
using System.Collections.Generic;

/// <summary>
/// The items a ListBox shows. Rows added with AddNoUpdate appear when DelayUpdate raises Changed.
/// </summary>
public class ObservableCollection : List<object>
{
    public event Action Changed;

    public void AddNoUpdate(object item)
    {
        Add(item);
    }

    public void DelayUpdate()
    {
        if (Changed != null)
        {
            Changed();
        }
    }
}
