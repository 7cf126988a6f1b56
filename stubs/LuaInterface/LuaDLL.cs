// Stands in for tolua's LuaDLL: the Lua C API, handed on to KeraLua's native Lua 5.4, plus tolua's own helpers.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using KeraLua;

namespace LuaInterface
{
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TBOOLEAN = 1,
        LUA_TLIGHTUSERDATA = 2,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8,
    }

    public enum LuaGCOptions
    {
        LUA_GCSTOP = 0,
        LUA_GCRESTART = 1,
        LUA_GCCOLLECT = 2,
        LUA_GCCOUNT = 3,
        LUA_GCCOUNTB = 4,
        LUA_GCSTEP = 5,
    }

    public static class LuaIndexes
    {
        public const int LUA_REGISTRYINDEX = (int)LuaRegistry.Index;
        // Lua 5.4 has no globals pseudo-index: lua_pushvalue turns this one into the globals table.
        public const int LUA_GLOBALSINDEX = -10002;
    }

    public struct Lua_Debug
    {
        public int eventcode;
        public string name;
        public string source;
        public int currentline;
    }

    public static class LuaDLL
    {
        public const int LUA_MULTRET = -1;

        // A C# callback may not longjmp through its own frames, so an error or a yield asked for
        // inside one is only noted here; Invoke hands it to the Lua closure that wraps every
        // callback (see LuaState), which raises or yields from Lua.
        internal static readonly IntPtr ErrorMark = new IntPtr(0x7e0001);
        internal static readonly IntPtr YieldMark = new IntPtr(0x7e0002);
        const int PendingNone = 0, PendingError = 1, PendingYield = 2;
        static int _pending;
        static int _yieldCount;

        static readonly Dictionary<IntPtr, Lua> _states = new Dictionary<IntPtr, Lua>();
        static readonly Dictionary<LuaCSFunction, KeraLua.LuaFunction> _callbacks = new Dictionary<LuaCSFunction, KeraLua.LuaFunction>();

        internal static Lua Get(IntPtr L)
        {
            Lua lua;
            if (!_states.TryGetValue(L, out lua))
            {
                lua = Lua.FromIntPtr(L);
                lua.Encoding = Encoding.UTF8;
                _states[L] = lua;
            }
            return lua;
        }

        internal static void Register(Lua lua)
        {
            lua.Encoding = Encoding.UTF8;
            _states[lua.Handle] = lua;
        }

        internal static void Forget()
        {
            _states.Clear();
        }

        // The native entry for a C# callback: the callback stays referenced for as long as the process runs.
        internal static KeraLua.LuaFunction ToNative(LuaCSFunction func)
        {
            KeraLua.LuaFunction native;
            if (!_callbacks.TryGetValue(func, out native))
            {
                native = L => Invoke(L, func);
                _callbacks[func] = native;
            }
            return native;
        }

        static int Invoke(IntPtr L, LuaCSFunction func)
        {
            _pending = PendingNone;
            int n;
            try
            {
                n = func(L);
            }
            catch (Exception e)
            {
                n = toluaL_exception(L, e);
            }

            int pending = _pending;
            _pending = PendingNone;
            if (pending == PendingError)
            {
                Get(L).PushLightUserData(ErrorMark);
                return 2;
            }
            if (pending == PendingYield)
            {
                Get(L).PushLightUserData(YieldMark);
                return _yieldCount + 1;
            }
            return n;
        }

        public static int toluaL_exception(IntPtr L, Exception e)
        {
            return luaL_throw(L, e is LuaException ? e.Message : e.ToString());
        }

        /// <summary>
        /// Unlike tolua, where this raises a Lua error and never returns, the stub only pushes the
        /// message and marks an error pending; once the callback returns, Invoke makes the wrapping
        /// closure raise it, so code after this call still runs.
        /// </summary>
        public static int luaL_throw(IntPtr L, string message)
        {
            Get(L).PushString(message);
            _pending = PendingError;
            return 1;
        }

        /// <summary>
        /// Unlike the Lua C API, which yields the running coroutine, this only marks a yield
        /// pending; Invoke then returns nresults values plus YieldMark (3 for nresults 2) for the
        /// wrapping closure to yield with.
        /// </summary>
        public static int lua_yield(IntPtr L, int nresults)
        {
            _pending = PendingYield;
            _yieldCount = nresults;
            return -1;
        }

        // Pushes func wrapped in the Lua closure that raises its errors and yields.
        public static void tolua_pushcfunction(IntPtr L, LuaCSFunction func)
        {
            var lua = Get(L);
            lua.RawGetInteger(LuaRegistry.Index, LuaState.WrapRef);
            lua.PushCFunction(ToNative(func));
            lua.Call(1, 1);
        }

        /// <summary>
        /// tolua pushes the bare function here; the stub wraps it as tolua_pushcfunction does, so
        /// pending errors and yields still take effect.
        /// </summary>
        public static void lua_pushcfunction(IntPtr L, LuaCSFunction func)
        {
            tolua_pushcfunction(L, func);
        }

        /// <summary>
        /// The Lua library raises a Lua error that names the function; this throws a LuaException
        /// without the name, which Invoke catches when called from a callback and turns into a
        /// pending error.
        /// </summary>
        public static double luaL_checknumber(IntPtr L, int stackPos)
        {
            var lua = Get(L);
            if (!lua.IsNumber(stackPos))
                throw new LuaException(string.Format("bad argument #{0} (number expected, got {1})", stackPos, lua.TypeName(stackPos)));
            return lua.ToNumber(stackPos);
        }

        public static bool luaL_checkboolean(IntPtr L, int stackPos)
        {
            var lua = Get(L);
            if (!lua.IsBoolean(stackPos))
                throw new LuaException(string.Format("bad argument #{0} (boolean expected, got {1})", stackPos, lua.TypeName(stackPos)));
            return lua.ToBoolean(stackPos);
        }

        public static int lua_gettop(IntPtr L) { return Get(L).GetTop(); }
        public static void lua_settop(IntPtr L, int newTop) { Get(L).SetTop(newTop); }
        public static void lua_pop(IntPtr L, int amount) { Get(L).Pop(amount); }
        public static void lua_remove(IntPtr L, int index) { Get(L).Remove(index); }

        public static void lua_pushvalue(IntPtr L, int index)
        {
            if (index == LuaIndexes.LUA_GLOBALSINDEX)
                Get(L).PushGlobalTable();
            else
                Get(L).PushCopy(index);
        }

        public static LuaTypes lua_type(IntPtr L, int index) { return (LuaTypes)(int)Get(L).Type(index); }
        public static int lua_isuserdata(IntPtr L, int index) { return Get(L).IsUserData(index) ? 1 : 0; }
        public static int lua_isnumber(IntPtr L, int index) { return Get(L).IsNumber(index) ? 1 : 0; }
        public static double lua_tonumber(IntPtr L, int index) { return Get(L).ToNumber(index); }
        public static bool lua_toboolean(IntPtr L, int index) { return Get(L).ToBoolean(index); }
        public static string lua_tostring(IntPtr L, int index) { return Get(L).ToString(index, false); }

        public static void lua_pushnil(IntPtr L) { Get(L).PushNil(); }
        public static void lua_pushnumber(IntPtr L, double number) { Get(L).PushNumber(number); }
        public static void lua_pushinteger(IntPtr L, long n) { Get(L).PushInteger(n); }
        public static void lua_pushboolean(IntPtr L, bool value) { Get(L).PushBoolean(value); }
        public static void lua_pushstring(IntPtr L, string str) { Get(L).PushString(str); }

        public static void lua_createtable(IntPtr L, int narr, int nrec) { Get(L).CreateTable(narr, nrec); }
        public static void lua_getfield(IntPtr L, int index, string key) { Get(L).GetField(index, key); }
        public static void lua_setfield(IntPtr L, int index, string key) { Get(L).SetField(index, key); }
        public static void lua_getglobal(IntPtr L, string name) { Get(L).GetGlobal(name); }
        public static void lua_setglobal(IntPtr L, string name) { Get(L).SetGlobal(name); }
        public static void lua_rawgeti(IntPtr L, int index, long n) { Get(L).RawGetInteger(index, n); }
        public static void lua_rawseti(IntPtr L, int index, long n) { Get(L).RawSetInteger(index, n); }
        public static int lua_setmetatable(IntPtr L, int index) { Get(L).SetMetaTable(index); return 1; }
        public static int lua_objlen(IntPtr L, int index) { return (int)Get(L).RawLen(index); }

        // A loaded chunk keeps its environment in its first upvalue (_ENV).
        public static int lua_setfenv(IntPtr L, int index)
        {
            var lua = Get(L);
            if (lua.SetUpValue(index, 1) == null)
            {
                lua.Pop(1);
                return 0;
            }
            return 1;
        }

        public static void lua_call(IntPtr L, int nArgs, int nResults) { Get(L).Call(nArgs, nResults); }
        public static int lua_pcall(IntPtr L, int nArgs, int nResults, int errfunc) { return (int)Get(L).PCall(nArgs, nResults, errfunc); }

        public static int luaL_ref(IntPtr L, int t) { return Get(L).Ref((LuaRegistry)t); }
        public static void luaL_unref(IntPtr L, int t, int reference) { Get(L).Unref((LuaRegistry)t, reference); }

        public static int luaL_loadbuffer(IntPtr L, byte[] buff, int size, string name)
        {
            if (size != buff.Length)
                Array.Resize(ref buff, size);
            return (int)Get(L).LoadBuffer(buff, name);
        }

        public static int luaL_loadstring(IntPtr L, string chunk) { return (int)Get(L).LoadString(chunk, chunk); }

        public static IntPtr lua_newthread(IntPtr L)
        {
            var thread = Get(L).NewThread();
            Register(thread);
            return thread.Handle;
        }

        public static int lua_resume(IntPtr L, int narg)
        {
            int nres;
            return (int)Get(L).Resume(null, narg, out nres);
        }

        public static int lua_status(IntPtr L) { return (int)Get(L).Status; }
        public static int lua_gc(IntPtr L, LuaGCOptions what, int data) { return Get(L).GarbageCollector((LuaGC)(int)what, data); }
    }
}
