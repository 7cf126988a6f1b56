/*
 * Wraps one Lua table that is kept alive through a registry reference in the shared main state.
 * GetMember reads fields through the Lua table and caches each result by name, and the Invoke
 * overloads call members that are Lua functions. Dispose or Release frees the reference once.
 * After that, PushSelf pushes nil and GetMember returns null.
 */
using System;
using System.Collections.Generic;

namespace ME.Scripting.Lua
{
    public class ScriptTable
    {
        bool _disposed;        
        /// <summary>
        /// The registry reference that keeps the table alive. It is 0 once released.
        /// </summary>
        int _tableRef;
        /// <summary>
        /// Results are cached per name, nil included. A name read once, or read before Lua defined
        /// it, keeps its cached value until OnMemorySuppress clears the cache.
        /// </summary>
        Dictionary<string,object> _cache;

        public ScriptTable()
        {
            // CreateRef pops this new table into the registry.
            LuaInterface.LuaDLL.lua_createtable(ScriptEngine._StatePtr,0,0);            
            _tableRef = ScriptEngine.CreateRef();
        }

        ~ScriptTable()
        {
            Dispose(false);
        }

        /// <summary>
        /// The managed flag is false when run from the finalizer, and CollectRef is then told it is
        /// on the GC thread.
        /// </summary>
        protected void Dispose(bool managed)
        {
            if(_disposed == false)
            {                
                _disposed = true;

                var state = ScriptEngine._State;
                // 这个状态下去collect ref是非常危险的行为
                // 这里进行了一些防止滥用的检查 但是你还是得小心一些
                if(state!=null && state.L != IntPtr.Zero && _tableRef>0)
                {                    
                    // 如果是ScriptThread 不会拥有一个state 持有的是它父亲的lua状态机指针
                    // 所以直接调用lua_unref 有可能会调用错误的lua_unref
                    ScriptEngine.CollectRef(_tableRef,!managed);
                }

                _tableRef = 0;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Frees the reference directly with luaL_unref instead of going through CollectRef.
        /// </summary>
        public void Release()
        {
            if(_disposed==false)
            {
                _disposed = true;
                LuaInterface.LuaDLL.luaL_unref(ScriptEngine._StatePtr,LuaInterface.LuaIndexes.LUA_REGISTRYINDEX,_tableRef);
                _tableRef = 0;
            }
        }

        public void PushSelf()
        {
            if(_disposed==false)
            {
                LuaInterface.LuaDLL.lua_rawgeti(ScriptEngine._StatePtr,LuaInterface.LuaIndexes.LUA_REGISTRYINDEX,_tableRef);    
            }
            else
            {
                // Nil stands in for a released table, so callers still get one value pushed.
                LuaInterface.LuaDLL.lua_pushnil(ScriptEngine._StatePtr);
            }
        }

        public void SetGlobalMetatable()
        {
            if(_disposed==false)
            {
                // first get self pushed table
                LuaInterface.LuaDLL.lua_rawgeti(ScriptEngine._StatePtr,LuaInterface.LuaIndexes.LUA_REGISTRYINDEX,_tableRef);
                // setmetatable pops the metatable and the pop removes self, so the stack ends as
                // it started.
                ScriptEngine.PushGlobalMetatable();
                LuaInterface.LuaDLL.lua_setmetatable(ScriptEngine._StatePtr,-2);
                LuaInterface.LuaDLL.lua_pop(ScriptEngine._StatePtr,1);
            }
        }

        bool _GetCached(string name,out object ret)
        {
            if(_cache!=null && _cache.TryGetValue(name,out ret))
            {
                return true;
            }

            ret = null;
            return false;
        }

        void _SetCached(string name,object obj)
        {
            if(_cache==null)
            {
                _cache = new Dictionary<string, object>();
            }

            _cache[name] = obj;
        }

        public object GetMember(string name)
        {
            object ret = null;

            if(_disposed==false)
            {
                if(_GetCached(name,out ret))
                {
                    return ret;
                }

                LuaInterface.LuaDLL.lua_rawgeti(ScriptEngine._StatePtr,LuaInterface.LuaIndexes.LUA_REGISTRYINDEX,_tableRef);
                // getfield honours __index, so on a sandbox a missing name is looked up in globals
                // and that value is cached.
                LuaInterface.LuaDLL.lua_getfield(ScriptEngine._StatePtr,-1,name);
                ret = ScriptEngine.ToVariant(-1);
                LuaInterface.LuaDLL.lua_pop(ScriptEngine._StatePtr,2);

                _SetCached(name,ret);
            }

            return ret;            
        }
        
        public void Invoke(string name)
        {
            // Does nothing when the member is missing or is not a function. The overloads below
            // return null in that case.
            var func = GetMember(name) as LuaInterface.LuaFunction;

            if(func!=null)
            {                
                func.Call();
            }            
        }

        public object Invoke(string name,object arg0)
        {
            var func = GetMember(name) as LuaInterface.LuaFunction;

            if(func!=null)
            {                
                return func.Call(arg0);
            }        
            return null;
        }

        public object Invoke(string name,object arg0,object arg1)
        {
            var func = GetMember(name) as LuaInterface.LuaFunction;

            if(func!=null)
            {                
                return func.Call(arg0,arg1);
            }
            return null;
        }

        public object Invoke(string name,object arg0,object arg1,object arg2)
        {
            var func = GetMember(name) as LuaInterface.LuaFunction;

            if(func!=null)
            {                
                return func.Call(arg0,arg1,arg2);
            }     
            return null;
        }

        public object Invoke(string name,object arg0,object arg1,object arg2,object arg3)
        {
            var func = GetMember(name) as LuaInterface.LuaFunction;

            if(func!=null)
            {                
                return func.Call(arg0,arg1,arg2,arg3);
            }
            return null;
        }

        public void OnMemorySuppress(EMemoryDrainType type)
        {
            // Dropping the cache lets later reads see current Lua values.
            _cache = null;
        }
    }
}
