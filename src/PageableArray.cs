/*
 * Walks a fixed object array with a cursor that starts at 0 and moves by signed offsets. IsFirst
 * and IsLast compare against the two ends. Reset returns the cursor to the start.
 */
using System.Collections.Generic;
using System.Linq;


public class PageableArray : IPageable
{
    object[] _datas;
    int _idx;

    public PageableArray(List<object> data)
    {
        // ToArray copies the list, so later changes to the list are not seen. The array overload
        // keeps the caller's array itself.
        _datas = data.ToArray();
    }

    public PageableArray(object[] data)
    {
        _datas = data;
    }

    public bool IsFirst
    {
        get { return _idx == 0; }
    }

    public bool IsLast
    {
        get { return _idx == _datas.Length - 1; }
    }

    public object GetCurrent()
    {
        return _datas[_idx];
    }

    public object GetFirst()
    {
        return _datas[0];
    }

    public object GetLast()
    {
        return _datas[_datas.Length - 1];
    }

    public object MoveOffset(int offset)
    {
        // The element is read before the index changes. An out-of-range offset therefore throws
        // and leaves _idx as it was; for example, MovePrev at index 0 throws.
        object result = _datas[_idx + offset];
        _idx += offset;
        return result;
    }

    public object MoveNext()
    {
        return MoveOffset(1);
    }

    public object MovePrev()
    {
        return MoveOffset(-1);
    }

    public void Reset()
    {
        _idx = 0;
    }


}
