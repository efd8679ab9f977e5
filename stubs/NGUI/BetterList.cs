// Stands in for the UI widget library: a list over an open array (buffer, size) that keeps its storage when cleared.
public class BetterList<T>
{
    public T[] buffer;
    public int size;

    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
    }

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length)
        {
            T[] newList = new T[buffer == null ? 32 : buffer.Length * 2];
            if (buffer != null && size > 0) System.Array.Copy(buffer, newList, size);
            buffer = newList;
        }
        buffer[size++] = item;
    }

    public bool Remove(T item)
    {
        for (int i = 0; i < size; ++i)
        {
            if (Equals(buffer[i], item))
            {
                --size;
                System.Array.Copy(buffer, i + 1, buffer, i, size - i);
                buffer[size] = default(T);
                return true;
            }
        }
        return false;
    }

    public T Pop()
    {
        if (buffer == null || size == 0) return default(T);
        T val = buffer[--size];
        buffer[size] = default(T);
        return val;
    }

    public void Clear()
    {
        size = 0;
    }

    public void Release()
    {
        size = 0;
        buffer = null;
    }
}
