// Stands in for NGUI's BetterList<T> (UI plug-in): a growable array whose buffer and size are
// used directly.
using System.Collections.Generic;

public class BetterList<T>
{
    public T[] buffer;
    public int size = 0;

    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
    }

    private void AllocateMore()
    {
        T[] newList = (buffer != null) ? new T[System.Math.Max(buffer.Length << 1, 32)] : new T[32];
        if (buffer != null && size > 0)
            System.Array.Copy(buffer, newList, size);
        buffer = newList;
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

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length)
            AllocateMore();
        buffer[size++] = item;
    }

    public void RemoveAt(int index)
    {
        if (buffer == null || index < 0 || index >= size)
            return;
        --size;
        buffer[index] = default(T);
        for (int b = index; b < size; ++b)
            buffer[b] = buffer[b + 1];
        buffer[size] = default(T);
    }

    /// <summary>
    /// Returns a new array holding the first size items and leaves buffer unchanged. NGUI's
    /// BetterList instead trims buffer to size and returns that buffer.
    /// </summary>
    public T[] ToArray()
    {
        T[] result = new T[size];
        if (size > 0)
            System.Array.Copy(buffer, result, size);
        return result;
    }

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < size; ++i)
            yield return buffer[i];
    }
}
