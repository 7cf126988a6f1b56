/*
 * Three wrappers adapt a Func with zero, one or two arguments to IEventListener, each holding the
 * delegate and a one-shot flag. OnEventRaised passes on nothing, only the sender, or both sender
 * and args. Compare matches either the wrapped delegate itself or another wrapper around an equal
 * delegate. Dispose drops the delegate; after that, raising the event returns true without calling
 * anything.
 */
using System;

namespace ME.Utils
{
    public class FuncWrapper0 : IDisposable, IEventListener
    {
        private bool _isOneShot;
        private Func<bool> _del;
        public FuncWrapper0(Func<bool> del, bool isOneShot)
        {
            _del = del;
            _isOneShot = isOneShot;
        }

        /// <summary>
        /// The flag is set only through the constructor and never changes afterwards.
        /// </summary>
        public bool isOneShot
        {
            get
            {
                return _isOneShot;
            }
        }

        /// <summary>
        /// Delegate equality compares target and method, so a separately created lambda with the
        /// same body does not match. Two disposed wrappers compare equal, because both delegates
        /// are null.
        /// </summary>
        public bool Compare(object other)
        {
            FuncWrapper0 key = other as FuncWrapper0;
            if (key == null)
            {
                Func<bool> init = other as Func<bool>;
                return (init != null) && (init == _del);
            }
            return key._del == _del;
        }

        public bool OnEventRaised(object sender, object args)
        {
            return _del != null ? _del() : true;
        }

        public void Dispose()
        {
            _del = null;
        }
    }

    public class FuncWrapper1 : IDisposable, IEventListener
    {
        private bool _isOneShot;
        private Func<object, bool> _del;
        public FuncWrapper1(Func<object, bool> del, bool isOneShot)
        {
            _del = del;
            _isOneShot = isOneShot;
        }

        public bool isOneShot
        {
            get
            {
                return _isOneShot;
            }
        }

        public bool Compare(object other)
        {
            FuncWrapper1 key = other as FuncWrapper1;
            if (key == null)
            {
                Func<object, bool> init = other as Func<object, bool>;
                return (init != null) && (init == _del);
            }
            return key._del == _del;
        }

        public bool OnEventRaised(object sender, object args)
        {
            // args is not passed on; the delegate sees only the sender.
            return _del != null ? _del(sender) : true;
        }

        public void Dispose()
        {
            _del = null;
        }
    }

    public class FuncWrapper2 : IDisposable, IEventListener
    {
        private bool _isOneShot;
        private Func<object, object, bool> _del;
        public FuncWrapper2(Func<object, object, bool> del, bool isOneShot)
        {
            _del = del;
            _isOneShot = isOneShot;
        }

        public bool isOneShot
        {
            get
            {
                return _isOneShot;
            }
        }

        public bool Compare(object other)
        {
            FuncWrapper2 key = other as FuncWrapper2;
            if (key == null)
            {
                Func<object, object, bool> init = other as Func<object, object, bool>;
                return (init != null) && (init == _del);
            }
            return key._del == _del;
        }

        public bool OnEventRaised(object sender, object args)
        {
            return _del != null ? _del(sender, args) : true;
        }

        public void Dispose()
        {
            _del = null;
        }
    }
}
