/*
 * Bounded free list of reusable class instances. RetObject appends while the count is below the
 * cap and drops anything past it. GetObject hands instances back oldest first, or returns null
 * when empty, in which case the caller creates one.
 */
using System.Collections.Generic;

namespace ME.Utils
{
    public class ObjectPool<T> where T : class
    {

        private int _max;
        private LinkedList<T> _freelist = new LinkedList<T>();

        public ObjectPool()
        {
            _max = int.MaxValue;
        }

        public ObjectPool(int size)
        {
            _max = size;
        }

        public void Clear()
        {
            _freelist.Clear();
        }

        public void RetObject(T free)
        {
            if (_freelist.Count < _max)
                _freelist.AddLast(free);
        }

        public T GetObject()
        {
            LinkedListNode<T> node = _freelist.First;
            if (node == null)
                return null;

            T data = node.Value;

            _freelist.RemoveFirst();

            return data;
        }

    }

}
