/*
 * Wraps a parameterless, one-argument or two-argument Action as an IEventListener so an
 * EventListenerGroup can hold it. Each wrapper keeps the delegate and a one-shot flag. Compare
 * matches either another wrapper of the same kind or the bare delegate, using delegate equality.
 * OnEventRaised calls the delegate with nothing, with the sender, or with sender and args. Dispose
 * nulls the delegate, after which raising the wrapper does nothing.
 */
using System;

namespace ME.Utils
{
    public class ActionWrapper0 : IDisposable, IEventListener
    {
        bool _isOneShot;
        Action _del;
        public ActionWrapper0(Action del, bool isOneShot) { _del = del; _isOneShot = isOneShot; }
        public bool isOneShot { get { return _isOneShot; } }
        public bool Compare(object other)
        {
            var wrapper = other as ActionWrapper0;
            if (wrapper == null)
            {
                var func = other as Action;
                // Delegate == compares target and method, so a new Action built from the same
                // method on the same object still matches and can be removed.
                return func != null && func == _del;
            }
            else return wrapper._del == _del;
        }
        /// <summary>
        /// A void action has no result to report, so it returns true and never turns the group's
        /// AND-combined dispatch result false.
        /// </summary>
        public bool OnEventRaised(object sender, object args) { if (_del != null) _del(); return true;/*always next*/ }
        public void Dispose() { _del = null; }
    }
    public class ActionWrapper1 : IDisposable, IEventListener
    {
        bool _isOneShot;
        Action<object> _del;
        public ActionWrapper1(Action<object> del, bool isOneShot) { _del = del; _isOneShot = isOneShot; }
        public bool isOneShot { get { return _isOneShot; } }
        public bool Compare(object other)
        {
            var wrapper = other as ActionWrapper1;
            if (wrapper == null)
            {
                var func = other as Action<object>;
                return func != null && func == _del;
            }
            else return wrapper._del == _del;
        }
        /// <summary>
        /// Only the sender is passed on; args is dropped.
        /// </summary>
        public bool OnEventRaised(object sender, object args) { if (_del != null) _del(sender); return true;/*always next*/ }
        public void Dispose() { _del = null; }
    }
    public class ActionWrapper2 : IDisposable, IEventListener
    {
        bool _isOneShot;
        Action<object, object> _del;
        public ActionWrapper2(Action<object, object> del, bool isOneShot) { _del = del; _isOneShot = isOneShot; }
        public bool isOneShot { get { return _isOneShot; } }
        public bool Compare(object other)
        {
            var wrapper = other as ActionWrapper2;
            if (wrapper == null)
            {
                var func = other as Action<object, object>;
                return func != null && func == _del;
            }
            else return wrapper._del == _del;
        }
        public bool OnEventRaised(object sender, object args) { if (_del != null) _del(sender, args); return true;/*always next*/ }
        public void Dispose() { _del = null; }
    }
}
