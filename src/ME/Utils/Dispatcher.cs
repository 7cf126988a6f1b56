/*
 * Maps event names to EventListenerGroup instances and offers overloads that wrap Action and
 * Func<bool> variants into listeners. Adding creates the group on demand through GetGroup.
 * One-shot listeners go to the front of the group and others to the back. Dispatch looks up the
 * group without creating it, forwards sender and args, and returns the group's result, or true
 * when nothing is registered. The delegate Remove overloads pass the group a finder that tests
 * each listener with Compare.
 */
using System;
using System.Collections.Generic;

namespace ME.Utils
{
    public class Dispatcher
    {
        /// <summary>
        /// Stays null until the first GetGroup call, and Clear sets it back to null.
        /// </summary>
        protected Dictionary<string, EventListenerGroup> _emap;
        #region EZEvent Impl

        public Dispatcher() {}

        /// <summary>
        /// Always returns a group, creating and storing an empty one for an unknown name, so Count,
        /// OneShotCount and the delegate Remove overloads add a map entry as a side effect. A null
        /// name makes the dictionary throw.
        /// </summary>
        public EventListenerGroup GetGroup(string eventName)
        {
            // A freshly created map is empty, so the lookup is skipped and a new group is made
            // straight away.
            if (_emap == null) _emap = new Dictionary<string, EventListenerGroup>();
            else { EventListenerGroup c; if (_emap.TryGetValue(eventName, out c)) return c; }

            var newGroup = new EventListenerGroup();
            _emap[eventName] = newGroup;
            return newGroup;
        }

        public int Count(string eventName) { return GetGroup(eventName).Count(); }

        public int OneShotCount(string eventName) { return GetGroup(eventName).OneShotCount(); }
        
        public void Clear()
        {
            if (_emap != null)
            {
                // Each group disposes its listeners before the map is dropped, releasing the
                // wrapped delegates.
                foreach (var pair in _emap) pair.Value.Clear();
                _emap.Clear();
                _emap = null;
            }
        }

        /// <summary>
        /// Matches on runtime type across every event, e.g. Remove&lt;ActionWrapper1&gt;() drops
        /// every single-argument Action listener from all groups.
        /// </summary>
        public void Remove<T>()
        {
            if (_emap != null)
                foreach (var pair in _emap)
                    pair.Value.Remove<T>();
        }

        public void Add(string eventName, Action func, bool isOneShot = false)
        {
            // One-shots go first: with persistent A added, then one-shot B on the same event,
            // dispatch runs B, then A, and then removes B.
            if (isOneShot) AddFirst(eventName, new ActionWrapper0(func, isOneShot));
            else AddLast(eventName, new ActionWrapper0(func, isOneShot));
        }

        public void Remove(string eventName, Action func)
        {
            // Compare receives the bare delegate, so it matches the wrapper built from it in Add.
            GetGroup(eventName).Remove(el => el.Compare(func) ? EFindResult.FindAndFinish : EFindResult.NotFound);
        }

        public void Add(string eventName, Action<object> func, bool isOneShot = false)
        {
            if (isOneShot) AddFirst(eventName, new ActionWrapper1(func, isOneShot));
            else AddLast(eventName, new ActionWrapper1(func, isOneShot));
        }

        public void Remove(string eventName, Action<object> func)
        {
            GetGroup(eventName).Remove(el => el.Compare(func) ? EFindResult.FindAndFinish : EFindResult.NotFound);
        }

        public void Add(string eventName, Action<object, object> func, bool isOneShot = false)
        {
            if (isOneShot) AddFirst(eventName, new ActionWrapper2(func, isOneShot));
            else AddLast(eventName, new ActionWrapper2(func, isOneShot));
        }

        public void Remove(string eventName, Action<object, object> func)
        {
            GetGroup(eventName).Remove(el => el.Compare(func) ? EFindResult.FindAndFinish : EFindResult.NotFound);
        }

        public void Add(string eventName, Func<bool> func, bool isOneShot = false)
        {
            if (isOneShot) AddFirst(eventName, new FuncWrapper0(func, isOneShot));
            else AddLast(eventName, new FuncWrapper0(func, isOneShot));
        }

        public void Remove(string eventName, Func<bool> func)
        {
            GetGroup(eventName).Remove(el => el.Compare(func) ? EFindResult.FindAndFinish : EFindResult.NotFound);
        }

        public void Add(string eventName, Func<object, bool> func, bool isOneShot = false)
        {
            if (isOneShot) AddFirst(eventName, new FuncWrapper1(func, isOneShot));
            else AddLast(eventName, new FuncWrapper1(func, isOneShot));
        }

        public void Remove(string eventName, Func<object, bool> func)
        {
            GetGroup(eventName).Remove(el => el.Compare(func) ? EFindResult.FindAndFinish : EFindResult.NotFound);
        }

        public void Add(string eventName, Func<object, object, bool> func, bool isOneShot = false)
        {
            if (isOneShot) AddFirst(eventName, new FuncWrapper2(func, isOneShot));
            else AddLast(eventName, new FuncWrapper2(func, isOneShot));
        }

        public void Remove(string eventName, Func<object, object, bool> func)
        {
            GetGroup(eventName).Remove(el => el.Compare(func) ? EFindResult.FindAndFinish : EFindResult.NotFound);
        }

        /// <summary>
        /// Dispatch Event
        /// </summary>
        /// <param name="eventName">Event identification code</param>
        /// <returns>Whether the distribution is successful</returns>
        public bool Dispatch(string eventName, object sender = null, object args = null)
        {
            EventListenerGroup group;
            // Unlike GetGroup this lookup never creates a group, so dispatching a null or unknown
            // name changes nothing and reports true.
            if (eventName != null && _emap != null && _emap.TryGetValue(eventName, out group))
            {
                return group.Dispatch(eventName, sender, args);
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Returns the listener so the caller can keep it for Remove(eventName, listener); with a
        /// null name nothing is added and null comes back.
        /// </summary>
        public IEventListener AddFirst(string eventName, IEventListener listener)
        {
            if (eventName == null) return null;
            GetGroup(eventName).AddFirst(listener);
            return listener;
        }

        public IEventListener AddLast(string eventName, IEventListener listener)
        {
            if (eventName == null) return null;
            GetGroup(eventName).AddLast(listener);
            return listener;
        }
        /// <summary>
        /// Returns false when the name, map or group is missing. On success the group also disposes
        /// the listener.
        /// </summary>
        public bool Remove(string eventName, IEventListener listener)
        {
            EventListenerGroup group;
            if (eventName != null && _emap != null && _emap.TryGetValue(eventName, out group))
            {
                return group.Remove(listener);
            }
            return false;
        }
        /// <summary>
        /// Does nothing for a null or unknown name, and unlike the delegate overloads it never
        /// creates a group.
        /// </summary>
        public void Remove(string eventName, Func<IEventListener, EFindResult> finder)
        {
            EventListenerGroup group;
            if (eventName != null && _emap != null && _emap.TryGetValue(eventName, out group))
            {
                group.Remove(finder);
            }
        }
    }
}
