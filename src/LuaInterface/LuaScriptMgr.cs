/*
 * Declares Lua binding types: event operation kinds, bit-flag options, callback delegates taking a
 * raw state pointer, and thread status codes.
 */
using System;
using UnityEngine;
using LuaInterface;

using LuaState = System.IntPtr;

namespace LuaInterface
{
    public enum EventOp
    {
        None,
        Add,
        Sub,
    }

    public static class ToLuaFlags
    {
        public const int INDEX_ERROR = 1;
        /// <summary>
        /// Each flag is its own bit, so INDEX_ERROR | USE_INT64 is 3 and both can be tested
        /// independently.
        /// </summary>
        public const int USE_INT64   = 1 << 1;
    }

    public delegate int LuaCSFunction(IntPtr luaState);
    public delegate void LuaHook(IntPtr L, ref Lua_Debug ar);

    public enum LuaThreadStatus
    {
        /// <summary>
        /// Numbering starts at 1, so a zero status has no member here.
        /// </summary>
        LUA_YIELD = 1,
        LUA_ERRRUN = 2,
        LUA_ERRSYNTAX = 3,
        LUA_ERRMEM = 4,
        LUA_ERRERR = 5,
    }
}
