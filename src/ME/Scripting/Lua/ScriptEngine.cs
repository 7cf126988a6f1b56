/*
 * Hosts the one shared Lua state and runs chunks in it. Initialization starts the state, adds a
 * require loader that reads modules from text assets, binds types, and stores a metatable whose
 * __index is the global table. DoString and DoFile run code against globals, while the Sandbox
 * variants give each chunk its own environment table that reads through to globals. ScriptTable
 * and ScriptThread use _State and _StatePtr, so Initialize must run before either of them.
 */
using System;
using System.Text;
using LuaInterface;
using UnityEngine;

namespace ME.Scripting.Lua
{
    public static class ScriptEngine
    {
        public static LuaState _State;
        public static IntPtr _StatePtr;
        private static int _mt_global;

        public static void Initialize(Action onCompleted)
        {
            _Initialize();
            if(onCompleted != null)
                onCompleted();
        }

        /// <summary>
        /// Puts _MyLuaLoader at entry 2 of package.loaders and moves entries 2..n up one, so entry
        /// 1 is still tried first. With four loaders, cap is 5 and the loop copies 4→5, 3→4 and 2→3
        /// before the new loader goes into 2.
        /// </summary>
        static void _AddLuaLoader(IntPtr L)
        {
            // package, loaders - push package.loaders
            LuaDLL.lua_getglobal(L, "package");
            LuaDLL.lua_getfield(L, -1, "loaders");
            LuaDLL.tolua_pushcfunction(L, _MyLuaLoader);

            var cap = LuaDLL.lua_objlen(L, -2) + 1;
            for (var i = cap; i > 2; --i)
            {
                // Each push moves loaders from -2 to -3, which is why the store uses -3.
                LuaDLL.lua_rawgeti(L, -2, i - 1);
                LuaDLL.lua_rawseti(L, -3, i);
            };
            LuaDLL.lua_rawseti(L, -2, 2);

            LuaDLL.lua_settop(L, 0);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _MyLuaLoader(System.IntPtr L)
        {
            try
            {
                // This is the name passed to require. ".lua" is added only when missing, so
                // "ui/main" and "ui/main.lua" read the same asset under "Lua/".
                var fn = LuaDLL.lua_tostring(L, 1);
                if(fn.EndsWith(".lua") == false)
                    fn += ".lua";
                
                var buf = _LuaModuleLoader(fn);
                // Returning no values tells require this loader did not find the module.
                if (buf == null) return 0;
                LuaDLL.luaL_loadbuffer(L, buf, buf.Length, fn);
                return 1;
            }
            catch( Exception ex )
            {
                return LuaDLL.toluaL_exception( L, ex );
            }
        }

       
        static byte[] _LuaModuleLoader(string filename)
        {
            return ME.Assets.TextAssetReader.ReadAllBytes("Lua/"+filename);
        }

        static byte[] _LuaFileLoader(string filename)
        {
            return ME.Assets.TextAssetReader.ReadAllBytes("Lua/"+filename);
        }

        static void _Initialize()
        {
            // The callback saves the raw pointer and installs the loader. The calls below use
            // _StatePtr, so they depend on this callback having already run.
            _State = new LuaState(delegate(IntPtr state)
            {
                _StatePtr = state;

                _AddLuaLoader(state);
            },false, _LuaFileLoader);

            _State.Start();
            LuaBinder.Bind(_State);

            // Builds { __index = _G }, which SetGlobalMetatable uses so that sandbox reads of
            // missing keys fall back to globals.
            LuaDLL.lua_createtable(_StatePtr,0,1);
            
            _StatePtr.lua_pushglobaltable();

            LuaDLL.lua_setfield(_StatePtr,-2,"__index");

            // luaL_ref pops the table and keeps it alive in the registry.
            _mt_global = LuaDLL.luaL_ref(_StatePtr,LuaIndexes.LUA_REGISTRYINDEX);
        }

        public static void PushGlobalMetatable()
        {
            LuaDLL.lua_rawgeti(_StatePtr,LuaIndexes.LUA_REGISTRYINDEX,_mt_global);
        }

        public static int CreateRef()
        {
            // Pops the top value and returns its registry reference, so the caller must push the
            // value first.
            return LuaDLL.luaL_ref(_StatePtr,LuaIndexes.LUA_REGISTRYINDEX);    
        }

        public static void CollectRef(int ref_id,bool gc_thread)
        {
            ScriptEngine._State.CollectRef(ref_id,null,gc_thread);            
        }

        public static object GetGlobalFunction(string name)
        {
            return _State.GetFunction(name,true);
        }

        public static object CheckObject(IntPtr L,int pos,Type type)
        {
            return _State.CheckObject(pos,type);
        }

        public static object ToVariant(int pos)
        {
            return _State.ToVariant(pos);
        }

        public static object ToVariant(IntPtr L,int pos)
        {
            // Reads from the given state, so it also works on a coroutine's stack.
            return ToLua.ToVarObject(L, pos);
        }

        public static void PushObject(IntPtr L,object obj)
        {
            ToLua.PushObject(L, obj);
        }

        public static object PopObjects(int from)
        {
            // Results are the slots above from. None gives null, one gives the value itself, and
            // more give an array. With from 3 and top 6, the array holds slots 4 to 6 and the
            // stack is cut back to 3.
            var cap = LuaDLL.lua_gettop(_StatePtr);
            var cnt = cap - from;
            if( cnt == 0)
            {
                return null;
            }
            if(cnt == 1)
            {
                var ret = ScriptEngine._State.ToVariant(cap);
                LuaDLL.lua_pop(_StatePtr,1);
                return ret;
            }
            else
            {
                object[] ret = new object[cnt];
                for(int i = 1; i <= cnt; ++i)
                    ret[i-1] = ScriptEngine._State.ToVariant(from+i);
                LuaDLL.lua_settop(_StatePtr,from);

                return ret;
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int _ErrorReport(IntPtr L)
        {
            // Message handler for pcall: it logs debug.traceback(error, 2) and pops it. It returns
            // no values, so the text reaches only the log.
            LuaDLL.lua_getglobal(L, "debug");
            LuaDLL.lua_getfield(L, -1, "traceback");
            LuaDLL.lua_pushvalue(L, 1);
            LuaDLL.lua_pushnumber(L, 2);
            LuaDLL.lua_call(L, 2, 1);
            LuaDLL.lua_remove(L, -2);
            UnityEngine.Debug.LogError(LuaDLL.lua_tostring(L, -1));
            LuaDLL.lua_pop(L, 1);
            return 0;
        }

        public static bool DoBuffer(ScriptTable sandbox, byte[] bytes,string fn,out object ret)
        {
            ret = null;            
            
            _StatePtr.lua_pushstdcallcfunction(_ErrorReport);
            int error_report_ref = LuaDLL.lua_gettop(_StatePtr);

            if( LuaDLL.luaL_loadbuffer(_StatePtr,bytes,bytes.Length,fn) == 0)
            {
                if(sandbox!=null)
                {
                    // setfenv pops the sandbox and makes it the chunk's globals.
                    sandbox.PushSelf();
                    LuaDLL.lua_setfenv(_StatePtr,-2);
                }

                if(LuaDLL.lua_pcall(_StatePtr,0,LuaDLL.LUA_MULTRET,-2) != 0)
                {
                    // Pops the error value and the handler.
                    LuaDLL.lua_pop(_StatePtr,2);
                    return false;
                }

                // Removing the handler lets PopObjects take every result. Example: top 0, handler
                // at 1, results at 2 and 3; after the removal they sit at 1 and 2, and
                // PopObjects(0) returns both.
                LuaDLL.lua_remove(_StatePtr,error_report_ref);
                ret = PopObjects(error_report_ref-1);                

                return true;
            }
            else
            {                
                var str = LuaDLL.lua_tostring(_StatePtr,-1);
                UnityEngine.Debug.LogError(str);
                LuaDLL.lua_pop(_StatePtr,2);                
                return false;
            }
        }

        public static ScriptTable DoStringSandbox(string name,string text)
        {
            if(string.IsNullOrEmpty(text)==false)
            {
                var bytes = System.Text.Encoding.UTF8.GetBytes(text);
                object ret = null;
                // Missing names read from globals, while assignments stay in the sandbox. The
                // sandbox is returned even when the chunk failed.
                var sb = new ScriptTable();
                sb.SetGlobalMetatable();
                DoBuffer(sb,bytes,name ?? "temp sandbox buffer",out ret);

                return sb;
            }

            return null;
        }

        public static object DoString(string name,string text)
        {
            if(string.IsNullOrEmpty(text)==false)
            {
                var bytes = System.Text.Encoding.UTF8.GetBytes(text);
                object ret = null;
                
                return DoBuffer(null,bytes,name ?? "temp string buffer",out ret) ? ret : null;
            }

            return null;
        }

        public static object DoFile(string bundlePath)
        {
            var script = ME.Assets.TextAssetReader.Read(bundlePath);
            return DoString(bundlePath,script);
        }

        public static ScriptTable DoFileSandbox(string bundlePath)
        {
            var script = ME.Assets.TextAssetReader.Read(bundlePath);            
            return DoStringSandbox(bundlePath,script);
        }

        public static void Update()
        {
        }

        /// <summary>
        /// Ignores the drain type and always runs a full Lua collection and then Collect.
        /// </summary>
        public static void OnMemorySuppress(EMemoryDrainType type)
        {
            if(ScriptEngine._State != null)
            {
                _State.LuaGC(LuaGCOptions.LUA_GCCOLLECT);

                // full gc
                _State.Collect();
            }
        }
    }
}
