/*
 * Extension methods on raw state pointers that wrap LuaDLL calls.
 */
using System;
using LuaInterface;
using UnityEngine;

namespace ME.Scripting.Lua
{    
    public static class _LuaExtension
    {
        public static void lua_pushstdcallcfunction(this System.IntPtr L,LuaCSFunction func)
        {
            LuaDLL.lua_pushcfunction(L, func);
        }

        public static bool lua_isnumber(this IntPtr L,int pos)
        {
            return LuaDLL.lua_isnumber(L,pos) != 0;
        }

        public static void lua_pushglobaltable(this IntPtr L)
        {
            LuaDLL.lua_pushvalue(L,LuaIndexes.LUA_GLOBALSINDEX);
        }

        public static int lua_tointeger(this IntPtr L,int index)
        {
            // The cast truncates toward zero, so 3.9 gives 3 and -3.9 gives -3.
            return (int)LuaDLL.lua_tonumber(L,index);
        }
    }
}
