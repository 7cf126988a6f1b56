/*
 * Holds one event's listeners in a lazily created linked list and calls them in list order on
 * dispatch. Dispatch ANDs every listener's boolean result while still calling every listener, and
 * unlinks and disposes each one-shot listener after it runs. One or two listeners are called
 * directly. Longer lists are first copied to an array so listeners can be removed during the loop:
 * up to ArraySizeThreshold listeners use a pooled array, and more than that use a fresh one.
 * Removal by instance, by finder or by type disposes what it removes.
 */
using System;
using System.Collections.Generic;

namespace ME.Utils
{
    public class EventListenerGroup
    {
        /// <summary>
        /// Lists of up to this many listeners borrow a pooled array in Dispatch instead of
        /// allocating one.
        /// </summary>
        public const int ArraySizeThreshold = 10;
        /// <summary>
        /// Created by the first AddFirst or AddLast; Count and OneShotCount report 0 while it is
        /// null.
        /// </summary>
        private LinkedList<IEventListener> _list;

        public EventListenerGroup()
        {}

        public int Count()
        {
            return _list != null ? _list.Count : 0;
        }

        public int OneShotCount()
        {
            if (_list == null)
            {
                return 0;
            }

            int count = 0;
            for (LinkedListNode<IEventListener> it = _list.First; it != null;)
            {
                IEventListener listener = it.Value;
                it = it.Next;
                if (listener.isOneShot)
                {
                    ++count;
                }
            }
            return count;
        }

        public void AddFirst(IEventListener l)
        {
            // A null listener is ignored and does not create the list.
            if (l != null)
            {
                if (_list == null)
                {
                    _list = new LinkedList<IEventListener>();
                }
                _list.AddFirst(l);
            }
        }

        public void AddLast(IEventListener l)
        {
            if (l != null)
            {
                if (_list == null)
                {
                    _list = new LinkedList<IEventListener>();
                }
                _list.AddLast(l);
            }
        }

        public bool Remove(IEventListener l)
        {
            // LinkedList.Remove unlinks only the first equal node, so a listener added twice stays
            // in the list once after one call. Dispose runs only when a node was actually removed.
            if (_list != null && _list.Remove(l))
            {
                l.Dispose();
                return true;
            }
            return false;
        }

        /// <summary>
        /// The finder decides per listener. Match disposes, unlinks and goes on. MatchOnce
        /// disposes, unlinks and stops. Stop ends the walk and keeps the listener. NotMatch and any
        /// other value keep it and go on.
        /// </summary>
        public void Remove(Func<IEventListener, EFindResult> finder)
        {
            if (_list != null)
            {
                for (LinkedListNode<IEventListener> it = _list.First; it != null;)
                {
                    IEventListener listener = it.Value;
                    LinkedListNode<IEventListener> cur = it;
                    // Moving to the next node before calling the finder lets the current node be
                    // unlinked without losing the walk.
                    it = it.Next;
                    switch (finder(listener))
                    {
                        case EFindResult.Match:
                            listener.Dispose();
                            _list.Remove(cur);
                            break;
                        case EFindResult.NotMatch:
                            break;
                        case EFindResult.MatchOnce:
                            listener.Dispose();
                            _list.Remove(cur);
                            return;
                        case EFindResult.Stop:
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// el is T also matches subclasses and implementers of T, not only the exact type.
        /// </summary>
        public void Remove<T>()
        {
            Remove(el => {
                if(el is T)
                {
                    return EFindResult.Match;
                }
                return EFindResult.NotMatch;
            });
        }

        public bool Dispatch(string eventName, object sender, object args)
        {
            // The count is taken once, so listeners added while listeners run are not called in
            // this dispatch.
            int c = _list != null ? _list.Count : 0;
            bool res = true;
            switch (c)
            {
                case 1:
                    {
                        // The single listener runs, and if it is one-shot it is unlinked and
                        // disposed even when it returned false.
                        IEventListener l = _list.First.Value;
                        res = l.OnEventRaised(sender, args);
                        if (l.isOneShot)
                        {
                            _list.Remove(l);
                            l.Dispose();
                        }
                        break;
                    }
                case 2:
                    {
                        // Both listeners are read before either runs, so First runs before Last.
                        IEventListener l1 = _list.First.Value;
                        IEventListener l2 = _list.Last.Value;
                        // & does not short-circuit, so the second listener is called even when
                        // the first returns false.
                        res = l1.OnEventRaised(sender, args) & l2.OnEventRaised(sender, args);
                        if (l1.isOneShot)
                        {
                            _list.Remove(l1);
                            l1.Dispose();
                        }
                        if (l2.isOneShot)
                        {
                            _list.Remove(l2);
                            l2.Dispose();
                        }
                        break;
                    }
                default:
                    // A missing or empty list leaves the result true.
                    if (c <= 0)
                    {
                        res = true;
                    }
                    else if (c > ArraySizeThreshold)
                    {
                        // More than ArraySizeThreshold listeners get a fresh snapshot array, so
                        // listeners added or removed during the calls do not disturb this loop.
                        IEventListener[] runtimeArray = new IEventListener[c];
                        _list.CopyTo(runtimeArray, 0);
                        for (int i = 0; i < c; ++i)
                        {
                            IEventListener l = runtimeArray[i];
                            // &= never short-circuits, so here every listener runs even after one
                            // returns false, as in the two-listener case.
                            res &= l.OnEventRaised(sender, args);
                            if (l.isOneShot)
                            {
                                // Remove(IEventListener) unlinks and disposes. It returns false
                                // without disposing when the listener is already gone.
                                Remove(l);
                            }
                        }
                    }
                    else
                    {
                        // Alloc only hands out arrays of at least ArraySizeThreshold slots, so 3
                        // to 10 listeners always fit. A nested dispatch from inside a listener
                        // gets a different array, because this one stays marked in use until Free.
                        ArrayObject alloc = ArrayObject.Alloc(ArraySizeThreshold);
                        IEventListener[] runtimeArray = alloc.objects;
                        _list.CopyTo(runtimeArray, 0);
                        for (int i = 0; i < c; ++i)
                        {
                            IEventListener l = runtimeArray[i];
                            res &= l.OnEventRaised(sender, args);
                            if (l.isOneShot)
                            {
                                Remove(l);
                            }
                        }
                        // Only the c used slots are nulled, which is enough because CopyTo filled
                        // only those, so the pooled array keeps no listener references.
                        ArrayObject.Free(alloc, c);
                    }
                    break;
            }
            return res;
        }

        public void Clear()
        {
            if (_list != null)
            {
                // Every listener is disposed before the list is emptied; the list object itself is
                // kept for reuse.
                for (LinkedListNode<IEventListener> it = _list.First; it != null; it = it.Next)
                {
                    it.Value.Dispose();
                }
                _list.Clear();
            }
        }

        /// <summary>
        /// A static pool of listener arrays shared by every group. Alloc takes the first free array
        /// that is large enough or creates one, so the pool grows to the deepest nesting of
        /// dispatches running at the same time.
        /// </summary>
        private class ArrayObject
        {
            private ArrayObject(int length)
            {
                objects = new IEventListener[length];
            }
            public bool free;
            public IEventListener[] objects;

            private static List<ArrayObject> _Pool = new List<ArrayObject>();

            public static ArrayObject Alloc(int length)
            {
                ArrayObject obj;
                for (int i = 0, m = _Pool.Count; i < m; ++i)
                {
                    obj = _Pool[i];
                    if (obj.free && obj.objects.Length >= length)
                    {
                        obj.free = false;
                        return obj;
                    }
                }
                // A new object starts with free set to false, so it is already checked out when
                // added to the pool.
                obj = new ArrayObject(length);
                _Pool.Add(obj);
                return obj;
            }

            public static void Free(ArrayObject item, int length)
            {
                IEventListener[] list = item.objects;
                item.free = true;
                for (int i = 0; i < length; ++i)
                {
                    list[i] = null;
                }
            }
        }
    }
}
