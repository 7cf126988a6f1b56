/*
 * Pools reusable result lists per element type T so a caller can gather items without building a
 * new List each time. Results.New takes the last idle instance, or builds one with capacity 64
 * when the pool is empty, and marks it alive. Release clears the instance, marks it dead and
 * pushes it back onto the pool. Release throws when called on an instance that is not alive, and
 * New throws if it pulls an instance still marked alive. The pool is static per closed generic
 * type, so each T keeps its own separate stack.
 */
namespace ME.Entity
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public static class ResultsPool<T>
    {
        /// <summary>
        /// Shared stack of idle instances; the last element is handed out first.
        /// </summary>
        static List<Results> _pool = new List<Results>();

        /// <summary>
        /// Pre-fills the pool with size instances of capacity 100. Existing entries are kept, so
        /// calling it twice doubles the stock.
        /// </summary>
        public static void Allocate(int size)
        {
            for (int i = 0; i < size;++i)
            {
                _pool.Add(new Results(100));
            }
        }

        static Results New()
        {
            Results obj;
            int count = _pool.Count;
            if (count > 0)
            {
                obj = _pool[count - 1];
                // Takes the instance out of the pool so it cannot be handed out a second time.
                _pool.Remove(obj);
            }
            else
            {
                obj = new Results(64);
            }
            return obj;
        }

        /// <summary>
        /// Only reached through Results.Release, whose _alive check stops the same instance from
        /// being inserted twice.
        /// </summary>
        static void Delete(Results result)
        {
            _pool.Add(result);
        }

        /// <summary>
        /// Drops every idle instance whatever drain type is passed. Instances still alive are
        /// untouched and join the emptied pool when they are released.
        /// </summary>
        public static void OnMemorySuppress(EMemoryDrainType type)
        {
            _pool.Clear();
        }

        public class Results
        {
            private bool _alive;
            private List<T> _list;

            public Results(int capacity)
            {
                _list = new List<T>(capacity);
            }

            public List<T> list
            {
                get
                {
                    // Returns null while the instance sits back in the pool. Count, the indexer
                    // and the other members do not check _alive.
                    return _alive ? _list : null;
                }
            }

            public int Count
            {
                get
                {
                    return _list.Count;
                }
            }

            public T this[int index] {
                get
                {
                    return _list[index];
                }
            }

            public bool Contains(T item)
            {
                return _list.Contains(item);
            }

            public void ForEach(Action<T> callback)
            {
                for (int i = 0, count = _list.Count; i < count; ++i)
                {
                    callback(_list[i]);
                }
            }

            public void AddRange(Results copy)
            {
                // Skips null, released or empty sources, so merging a released Results adds
                // nothing.
                if (copy != null && copy._alive && copy._list.Count > 0)
                {
                    _list.AddRange(copy._list);
                }
            }

            public void AddRange(IEnumerable<T> copy)
            {
                if (copy != null)
                {
                    _list.AddRange(copy);
                }
            }

            public void Add(T item)
            {
                _list.Add(item);
            }

            public void Clear()
            {
                _list.Clear();
            }

            public static Results New()
            {
                Results results = ResultsPool<T>.New();
                if (results._alive) throw new System.InvalidOperationException();
                results._alive = true;
                return results;
            }

            public int Release()
            {
                if (!_alive) throw new System.InvalidOperationException();

                // The count is read before clearing. For example, 3 collected items return 3, and
                // the list is empty when it goes back to the pool.
                int result = _list.Count;
                _alive = false;
                _list.Clear();
                ResultsPool<T>.Delete(this);
                return result;
            }
        }
    }
}
