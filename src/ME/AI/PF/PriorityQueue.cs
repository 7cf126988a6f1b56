/*
 * The open list for AStarSearch: a doubly linked list of SearchNodes sorted by ascending f,
 * threaded through each node's own _prev, _next and _free fields, so a node can be in only one
 * queue at a time. Enqueue inserts by a linear scan, Dequeue takes the head, and Reprioritize
 * unlinks a node and enqueues it again. _free is true while a node is outside the queue; Enqueue
 * and Reprioritize check it, and each logs a warning and returns false for a node in the wrong
 * state.
 */
using System.Text;
using UnityEngine;

namespace ME.AI.PF
{
    public class PriorityQueue
    {
        private int _size;

        private SearchNode _head;

        public PriorityQueue()
        {
        }

        public int size
        {
            get { return _size; }
        }

        public void Clear()
        {
            _head = null;
            _size = 0;
        }

        public bool IsEmpty()
        {
            return _head == null;
        }

        public bool Enqueue(SearchNode node)
        {
            // Only a node that is not already queued may enter.
            if (!node._free)
            {
                Debug.LogWarningFormat("dead loop state: used node enqueue");
                return false;
            }

            var n = _head;
            var step = 0;
            SearchNode l = null;
            
            while (n != null)
            {
                l = n;

                // Inserts before the first node with a strictly larger f, so nodes with equal f
                // keep their arrival order; with f values 2, 5, 5, a new node with f 5 goes after
                // both 5s.
                if (n.f > node.f)
                {
                    var prev = n._prev;

                    node._prev = prev;
                    node._next = n;
                    node._free = false;
                    _size++;

                    n._prev = node;
                    if (prev == null)
                    {
                        _head = node;
                    }
                    else
                    {
                        prev._next = node;
                    }

                    return true;
                }

                n = n._next;
                step++;
                
                // Guards against a list that loops: more than twice _size steps means a cycle, so
                // the list is dumped to the log, with the dump length bounded, and the insert
                // fails.
                if (step > _size + _size)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat("dead loop dump size: {0}/{1}\n", step, _size);
                    var h = _head;
                    while (h != null)
                    {
                        sb.AppendFormat("{0} > \n", h);
                        h = h._next;
                        step--;
                        if (step < -_size)
                            break;
                    }

                    Debug.LogWarningFormat(sb.ToString());
                    
                    return false;
                }
            }

            // No larger f was found, so the node is appended after the last one, or becomes the
            // head of an empty list.
            if (l != null)
            {
                l._next = node;
                node._prev = l;
                node._next = null;
            }
            else
            {
                _head = node;
                node._prev = null;
                node._next = null;
            }

            node._free = false;
            _size++;

            return true;
        }

        public SearchNode Dequeue()
        {
            if (_head == null)
            {
                return null;
            }

            var head = _head;
            _head = _head._next;
            if (_head != null)
            {
                _head._prev = null;
            }

            head._prev = head._next = null;
            // Marked free so it can be enqueued again.
            head._free = true;

            _size--;

            return head;
        }

        // update item's priority explicity so that it will pop out of the queue in proper order in the future
        public bool Reprioritize(SearchNode item, float delta)
        {
            // A node outside the queue cannot be moved; AStarSearch treats false as a failed
            // search.
            if (item._free)
            {
                Debug.LogWarningFormat("dead loop state: free node????");
                return false;
            }

            // remove item from its existing position
            var prev = item._prev;
            var next = item._next;
            if (prev != null)
            {
                prev._next = next;
            }
            else
            {
                _head = next;
            }

            if (next != null)
            {
                next._prev = prev;
            }

            // Cleared and marked free so Enqueue accepts it again; the new position comes from
            // item.f.
            item._prev = null;
            item._next = null;
            item._free = true;

            _size--;

            // re-insert the item back into the queue
            return Enqueue(item);
        }
    }
}
