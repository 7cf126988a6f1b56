// Stands in for tolua's Unity value conversions: Vector3 and Quaternion from a pushed value or a {x=,y=,z=[,w=]} table.
using System;
using UnityEngine;

namespace LuaInterface
{
    public static partial class ToLua
    {
        static ToLua()
        {
            TableReaders = type =>
            {
                if (type == typeof(Vector3))
                    return (L, pos) => ToVector3(L, pos);
                if (type == typeof(Quaternion))
                    return (L, pos) => ToQuaternion(L, pos);
                return null;
            };
        }

        static float Field(IntPtr L, int pos, string name)
        {
            LuaDLL.lua_getfield(L, pos, name);
            float value = (float)LuaDLL.lua_tonumber(L, -1);
            LuaDLL.lua_pop(L, 1);
            return value;
        }

        public static Vector3 ToVector3(IntPtr L, int pos)
        {
            if (pos < 0)
                pos = LuaDLL.lua_gettop(L) + pos + 1;
            if (LuaDLL.lua_type(L, pos) == LuaTypes.LUA_TTABLE)
                return new Vector3(Field(L, pos, "x"), Field(L, pos, "y"), Field(L, pos, "z"));
            object obj = ToObject(L, pos);
            if (obj is Vector3)
                return (Vector3)obj;
            throw ArgError(L, pos, typeof(Vector3));
        }

        public static Quaternion ToQuaternion(IntPtr L, int pos)
        {
            if (pos < 0)
                pos = LuaDLL.lua_gettop(L) + pos + 1;
            if (LuaDLL.lua_type(L, pos) == LuaTypes.LUA_TTABLE)
                return new Quaternion(Field(L, pos, "x"), Field(L, pos, "y"), Field(L, pos, "z"), Field(L, pos, "w"));
            object obj = ToObject(L, pos);
            if (obj is Quaternion)
                return (Quaternion)obj;
            throw ArgError(L, pos, typeof(Quaternion));
        }
    }
}
