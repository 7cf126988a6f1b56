// Stands in for tolua's ToLua and TypeChecker: C# values to and from the Lua stack; a C# object goes to Lua as a userdata holding its id, with its class table as metatable.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using KeraLua;

namespace LuaInterface
{
    // Objects handed to Lua, by id. One object keeps one id (boxed values by value) until its
    // userdata is collected.
    internal class ObjectTranslator
    {
        class Comparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y)
            {
                return x.GetType().IsValueType ? x.Equals(y) : ReferenceEquals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return obj.GetType().IsValueType ? obj.GetHashCode() : RuntimeHelpers.GetHashCode(obj);
            }
        }

        readonly Dictionary<int, object> _objects = new Dictionary<int, object>();
        readonly Dictionary<object, int> _ids = new Dictionary<object, int>(new Comparer());
        int _next;

        public bool TryGetId(object obj, out int id)
        {
            return _ids.TryGetValue(obj, out id);
        }

        public int Add(object obj)
        {
            int id = ++_next;
            _objects[id] = obj;
            _ids[obj] = id;
            return id;
        }

        public object Get(int id)
        {
            object obj;
            _objects.TryGetValue(id, out obj);
            return obj;
        }

        public void Remove(int id)
        {
            object obj;
            if (_objects.TryGetValue(id, out obj))
            {
                _objects.Remove(id);
                int current;
                if (_ids.TryGetValue(obj, out current) && current == id)
                    _ids.Remove(obj);
            }
        }
    }

    public static class TypeChecker
    {
        public static bool CheckTypes(IntPtr L, int begin, params Type[] types)
        {
            for (int i = 0; i < types.Length; i++)
            {
                if (!CheckType(L, types[i], begin + i))
                    return false;
            }
            return true;
        }

        public static bool CheckType(IntPtr L, Type type, int pos)
        {
            switch (LuaDLL.lua_type(L, pos))
            {
                case LuaTypes.LUA_TNIL:
                case LuaTypes.LUA_TNONE:
                    return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
                case LuaTypes.LUA_TNUMBER:
                    return type == typeof(object) || type.IsPrimitive && type != typeof(bool) || type.IsEnum;
                case LuaTypes.LUA_TSTRING:
                    return type == typeof(string) || type == typeof(object);
                case LuaTypes.LUA_TBOOLEAN:
                    return type == typeof(bool) || type == typeof(object);
                case LuaTypes.LUA_TFUNCTION:
                    return type == typeof(LuaFunction) || typeof(Delegate).IsAssignableFrom(type) || type == typeof(object);
                case LuaTypes.LUA_TTABLE:
                    return type == typeof(LuaTable) || type == typeof(object) || ToLua.FromTable(type) != null;
                case LuaTypes.LUA_TUSERDATA:
                    object obj = ToLua.ToObject(L, pos);
                    return obj != null && type.IsInstanceOfType(obj);
            }
            return false;
        }
    }

    public static partial class ToLua
    {
        // Value types a script may give as a plain table of fields ({x=,y=,z=}): filled in by the
        // engine stand-in's part of ToLua.
        internal static Func<Type, Func<IntPtr, int, object>> TableReaders = t => null;

        internal static Func<IntPtr, int, object> FromTable(Type type)
        {
            return TableReaders(type);
        }

        static LuaState State
        {
            get { return LuaState.Get(IntPtr.Zero); }
        }

        public static void Push(IntPtr L, object obj)
        {
            PushVarObject(L, obj);
        }

        public static void Push(IntPtr L, string str)
        {
            LuaDLL.lua_pushstring(L, str);
        }

        public static void Push(IntPtr L, bool b)
        {
            LuaDLL.lua_pushboolean(L, b);
        }

        public static void Push(IntPtr L, int n)
        {
            LuaDLL.lua_pushinteger(L, n);
        }

        public static void Push(IntPtr L, long n)
        {
            LuaDLL.lua_pushinteger(L, n);
        }

        public static void Push(IntPtr L, float n)
        {
            LuaDLL.lua_pushnumber(L, n);
        }

        public static void Push(IntPtr L, double n)
        {
            LuaDLL.lua_pushnumber(L, n);
        }

        public static void Push(IntPtr L, LuaBaseRef lbr)
        {
            if (lbr == null)
                LuaDLL.lua_pushnil(L);
            else
                lbr.Push(L);
        }

        public static void PushValue(IntPtr L, ValueType value)
        {
            PushVarObject(L, value);
        }

        public static void PushVarObject(IntPtr L, object obj)
        {
            if (obj == null)
            {
                LuaDLL.lua_pushnil(L);
                return;
            }
            switch (obj)
            {
                case string s: LuaDLL.lua_pushstring(L, s); return;
                case bool b: LuaDLL.lua_pushboolean(L, b); return;
                case int i: LuaDLL.lua_pushinteger(L, i); return;
                case long l: LuaDLL.lua_pushinteger(L, l); return;
                case uint u: LuaDLL.lua_pushinteger(L, u); return;
                case short sh: LuaDLL.lua_pushinteger(L, sh); return;
                case ushort us: LuaDLL.lua_pushinteger(L, us); return;
                case byte by: LuaDLL.lua_pushinteger(L, by); return;
                case sbyte sb: LuaDLL.lua_pushinteger(L, sb); return;
                case float f: LuaDLL.lua_pushnumber(L, f); return;
                case double d: LuaDLL.lua_pushnumber(L, d); return;
                case LuaBaseRef r: r.Push(L); return;
            }
            PushObject(L, obj);
        }

        /// <summary>
        /// Pushes obj as a userdata, the same userdata each time while Lua holds it.
        /// </summary>
        public static void PushObject(IntPtr L, object obj)
        {
            if (obj == null)
            {
                LuaDLL.lua_pushnil(L);
                return;
            }

            var state = State;
            var translator = state.translator;
            var lua = LuaDLL.Get(L);
            lua.RawGetInteger(LuaRegistry.Index, state.ubox);
            int id;
            if (translator.TryGetId(obj, out id))
            {
                if (lua.RawGetInteger(-1, id) == LuaType.UserData)
                {
                    lua.Remove(-2);
                    return;
                }
                lua.Pop(1);
            }

            // A new id even for a known object whose old userdata awaits its __gc.
            id = translator.Add(obj);
            IntPtr block = lua.NewUserData(sizeof(int));
            Marshal.WriteInt32(block, id);
            lua.RawGetInteger(LuaRegistry.Index, state.MetaRef(obj.GetType()));
            lua.SetMetaTable(-2);
            lua.PushCopy(-1);
            lua.RawSetInteger(-3, id);
            lua.Remove(-2);
        }

        // The id in a userdata this runtime made, or 0.
        static int ToId(Lua lua, int pos)
        {
            if (lua.Type(pos) != LuaType.UserData || !lua.GetMetaTable(pos))
                return 0;
            lua.PushString(".name");
            bool ours = lua.RawGet(-2) == LuaType.String;
            lua.Pop(2);
            return ours ? Marshal.ReadInt32(lua.ToUserData(pos)) : 0;
        }

        public static object ToObject(IntPtr L, int pos)
        {
            return ToVarObject(L, pos);
        }

        public static object ToVarObject(IntPtr L, int pos)
        {
            var lua = LuaDLL.Get(L);
            switch (lua.Type(pos))
            {
                // A Lua integer comes back as int, or as long when it does not fit in an int, and
                // other numbers come back as double; tolua's ToVarObject gives a double for every
                // plain number.
                case LuaType.Number:
                    if (lua.IsInteger(pos))
                    {
                        long n = lua.ToInteger(pos);
                        if (n >= int.MinValue && n <= int.MaxValue)
                            return (int)n;
                        return n;
                    }
                    return lua.ToNumber(pos);
                case LuaType.String:
                    return lua.ToString(pos, false);
                case LuaType.Boolean:
                    return lua.ToBoolean(pos);
                case LuaType.Function:
                    return ToLuaFunction(L, pos);
                case LuaType.Table:
                    return ToLuaTable(L, pos);
                case LuaType.UserData:
                    int id = ToId(lua, pos);
                    return id != 0 ? State.translator.Get(id) : null;
            }
            return null;
        }

        public static LuaFunction ToLuaFunction(IntPtr L, int pos)
        {
            if (LuaDLL.lua_type(L, pos) != LuaTypes.LUA_TFUNCTION)
                return null;
            LuaDLL.lua_pushvalue(L, pos);
            return new LuaFunction(LuaDLL.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX), State);
        }

        public static LuaTable ToLuaTable(IntPtr L, int pos)
        {
            if (LuaDLL.lua_type(L, pos) != LuaTypes.LUA_TTABLE)
                return null;
            LuaDLL.lua_pushvalue(L, pos);
            return new LuaTable(LuaDLL.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX), State);
        }

        public static string ToString(IntPtr L, int pos)
        {
            return LuaDLL.lua_tostring(L, pos);
        }

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int top = LuaDLL.lua_gettop(L);
            if (top != count)
                throw new LuaException(string.Format("no overload for method takes '{0}' arguments", top));
        }

        public static string CheckString(IntPtr L, int pos)
        {
            switch (LuaDLL.lua_type(L, pos))
            {
                case LuaTypes.LUA_TNIL:
                    return null;
                case LuaTypes.LUA_TSTRING:
                case LuaTypes.LUA_TNUMBER:
                    return LuaDLL.lua_tostring(L, pos);
            }
            throw ArgError(L, pos, typeof(string));
        }

        public static string[] CheckParamsString(IntPtr L, int stackPos, int count)
        {
            var list = new string[count];
            for (int i = 0; i < count; i++)
                list[i] = CheckString(L, stackPos + i);
            return list;
        }

        public static object CheckObject(IntPtr L, int pos, Type type)
        {
            if (TypeChecker.CheckType(L, type, pos))
            {
                object obj = ToVarObject(L, pos);
                if (obj == null || type.IsInstanceOfType(obj))
                    return obj;
                if (obj is LuaTable)
                    return FromTable(type)(L, pos);
                if (type.IsEnum)
                    return Enum.ToObject(type, obj);
                return Convert.ChangeType(obj, type);
            }
            throw ArgError(L, pos, type);
        }

        public static object CheckUnityObject(IntPtr L, int pos, Type type)
        {
            return CheckObject(L, pos, type);
        }

        static LuaException ArgError(IntPtr L, int pos, Type type)
        {
            return new LuaException(string.Format("bad argument #{0} ({1} expected, got {2})", pos, type.FullName, LuaDLL.Get(L).TypeName(pos)));
        }

        // Left on the stack by a call from top on: null for none, the value for one, an array for more.
        internal static object PopResults(IntPtr L, int top)
        {
            int count = LuaDLL.lua_gettop(L) - top;
            object ret = null;
            if (count == 1)
            {
                ret = ToVarObject(L, -1);
            }
            else if (count > 1)
            {
                var list = new object[count];
                for (int i = 0; i < count; i++)
                    list[i] = ToVarObject(L, top + 1 + i);
                ret = list;
            }
            LuaDLL.lua_settop(L, top);
            return ret;
        }

        // __gc of every class table.
        internal static int Collect(IntPtr L)
        {
            int id = ToId(LuaDLL.Get(L), 1);
            if (id != 0)
                State.translator.Remove(id);
            return 0;
        }

        internal static int ToStringMeta(IntPtr L)
        {
            object obj = ToObject(L, 1);
            LuaDLL.lua_pushstring(L, obj != null ? obj.ToString() : "null");
            return 1;
        }
    }
}
