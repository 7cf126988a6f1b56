/*
 * Wraps a list of sheet rows behind ISheetData so that lists of different row types can share one
 * map. The indexer and RemoveAt throw on an index out of range. Remove drops the first equal item
 * and reports whether it found one.
 */
using System.Collections.Generic;

namespace ME.Sheet
{
    public class SheetData<T> : ISheetData
    {
        List<T> _list = new List<T>();

        public SheetData()
        {

        }

        public int Count
        {
            get { return _list.Count; }
        }

        public T this[int index]
        {
            get { return _list[index]; }
        }

        public void Add(T item)
        {
            _list.Add(item);
        }

        public void RemoveAt(int index)
        {
            _list.RemoveAt(index);
        }

        public bool Remove(T item)
        {
            return _list.Remove(item);
        }
    }
}
