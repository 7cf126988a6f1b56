// Stands in for tolua's references to Lua values (LuaBaseRef, LuaFunction, LuaTable), LuaException, LuaDelegate, EventObject and LuaMisc.
using System;
using System.Reflection;
using KeraLua;

namespace LuaInterface
{
    public class LuaException : Exception
    {
        // The Lua traceback of the last error, for the code that reports it.
        public static string luaStack;

        readonly string _stack;

        public LuaException(string msg, string stack = null, int skip = 1) : base(msg)
        {
            _stack = stack;
        }

        public override string StackTrace
        {
            get { return _stack ?? base.StackTrace; }
        }
    }

    /// <summary>
    /// A Lua value held in the registry. Two refs are equal when they hold the same value.
    /// </summary>
    public abstract class LuaBaseRef : IDisposable
    {
        public string name;
        protected int reference;
        protected LuaState luaState;

        protected LuaBaseRef(int reference, LuaState state)
        {
            this.reference = reference;
            luaState = state;
        }

        ~LuaBaseRef()
        {
            Dispose(false);
        }

        public int GetReference()
        {
            return reference;
        }

        // Hands the ref over to whoever frees it; this object no longer does.
        internal int Detach()
        {
            int r = reference;
            reference = 0;
            GC.SuppressFinalize(this);
            return r;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        void Dispose(bool disposing)
        {
            if (reference > 0 && luaState != null && luaState.L != IntPtr.Zero)
                luaState.CollectRef(reference, name, !disposing);
            reference = 0;
        }

        public void Push(IntPtr L)
        {
            LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, reference);
        }

        public override bool Equals(object o)
        {
            var other = o as LuaBaseRef;
            if (other == null || other.luaState != luaState)
                return false;
            if (other.reference == reference)
                return true;
            var lua = LuaDLL.Get(luaState.L);
            Push(luaState.L);
            other.Push(luaState.L);
            bool equal = lua.RawEqual(-1, -2);
            lua.Pop(2);
            return equal;
        }

        public override int GetHashCode()
        {
            return GetType().GetHashCode();
        }

        public static bool operator ==(LuaBaseRef a, LuaBaseRef b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if ((object)a == null || (object)b == null)
                return false;
            return a.Equals(b);
        }

        public static bool operator !=(LuaBaseRef a, LuaBaseRef b)
        {
            return !(a == b);
        }
    }

    public class LuaFunction : LuaBaseRef
    {
        public LuaFunction(int reference, LuaState state) : base(reference, state)
        {
        }

        /// <summary>
        /// Calls the function in protected mode. Returns null for no results, the value for one, an
        /// array for more; a Lua error comes back as a LuaException.
        /// </summary>
        public object Call(params object[] args)
        {
            IntPtr L = luaState.L;
            luaState.Collect();
            int top = LuaDLL.lua_gettop(L);
            int count = args == null ? 0 : args.Length;
            LuaDLL.Get(L).CheckStack(count + 1);
            Push(L);
            for (int i = 0; i < count; i++)
                ToLua.Push(L, args[i]);
            if (LuaDLL.lua_pcall(L, count, LuaDLL.LUA_MULTRET, 0) != 0)
            {
                string error = LuaDLL.lua_tostring(L, -1);
                LuaDLL.lua_settop(L, top);
                throw new LuaException(error, LuaException.luaStack);
            }
            return ToLua.PopResults(L, top);
        }
    }

    public class LuaTable : LuaBaseRef
    {
        public LuaTable(int reference, LuaState state) : base(reference, state)
        {
        }

        public object this[string key]
        {
            get
            {
                IntPtr L = luaState.L;
                Push(L);
                LuaDLL.lua_getfield(L, -1, key);
                object ret = ToLua.ToVarObject(L, -1);
                LuaDLL.lua_pop(L, 2);
                return ret;
            }
            set
            {
                IntPtr L = luaState.L;
                Push(L);
                ToLua.Push(L, value);
                LuaDLL.lua_setfield(L, -2, key);
                LuaDLL.lua_pop(L, 1);
            }
        }

        public object this[int index]
        {
            get
            {
                IntPtr L = luaState.L;
                Push(L);
                LuaDLL.lua_rawgeti(L, -1, index);
                object ret = ToLua.ToVarObject(L, -1);
                LuaDLL.lua_pop(L, 2);
                return ret;
            }
        }

        public int Length
        {
            get
            {
                IntPtr L = luaState.L;
                Push(L);
                int n = LuaDLL.lua_objlen(L, -1);
                LuaDLL.lua_pop(L, 1);
                return n;
            }
        }
    }

    /// <summary>
    /// The target of a delegate made from a Lua function (see DelegateFactory).
    /// </summary>
    public class LuaDelegate
    {
        public LuaFunction func;
        public LuaTable self;

        public LuaDelegate(LuaFunction func)
        {
            this.func = func;
        }

        public LuaDelegate(LuaFunction func, LuaTable self)
        {
            this.func = func;
            this.self = self;
        }
    }

    /// <summary>
    /// What a script gets on reading a C# event: `ev + f` and `ev - f` fill op and func, and the
    /// event's setter adds or removes f.
    /// </summary>
    public class EventObject
    {
        public string name;
        public EventOp op = EventOp.None;
        public LuaFunction func;

        public EventObject(string name)
        {
            this.name = name;
        }

        internal static int Add(IntPtr L)
        {
            return Apply(L, EventOp.Add);
        }

        internal static int Sub(IntPtr L)
        {
            return Apply(L, EventOp.Sub);
        }

        static int Apply(IntPtr L, EventOp op)
        {
            var eo = (EventObject)ToLua.CheckObject(L, 1, typeof(EventObject));
            LuaFunction func = ToLua.ToLuaFunction(L, 2);
            if (func == null)
                throw new LuaException(string.Format("event {0} takes a function", eo.name));
            eo.op = op;
            eo.func = func;
            ToLua.Push(L, eo);
            return 1;
        }
    }

    public static class LuaMisc
    {
        /// <summary>
        /// The delegate an event holds now, read from its backing field.
        /// </summary>
        public static Delegate GetEventHandler(object obj, Type t, string eventName)
        {
            var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            FieldInfo field = t.GetField(eventName, flags);
            return field != null ? (Delegate)field.GetValue(obj) : null;
        }
    }
}
