/*
 * Wraps a Lua coroutine created from the main state and kept in the registry so it outlives
 * Lua-side references. A script is compiled onto the coroutine's stack, and Resume runs it until
 * it yields or ends. Error handling only logs, so failures show up as false results. Dispose drops
 * the reference, and Resume refuses after that.
 */
using System;
using LuaInterface;

namespace ME.Scripting.Lua
{
    public class ScriptThread:IDisposable
    {
        private int _threadRef = 0;
        private System.IntPtr _thread = IntPtr.Zero;

        public ScriptThread()
        {
            if(_thread == IntPtr.Zero)
            {
                var MAIN = ScriptEngine._StatePtr;

                // lua_newthread pushes the coroutine on the main stack, and luaL_ref pops it into
                // the registry.
                _thread = LuaDLL.lua_newthread(MAIN);
                _threadRef = LuaDLL.luaL_ref(MAIN,LuaIndexes.LUA_REGISTRYINDEX);
            }            
        }

        public ScriptThread(string text):this()
        {
            LoadScript(text);
        }

        /// <summary>
        /// Compares a native state pointer with this coroutine, for example one received in a
        /// callback.
        /// </summary>
        public bool EqualsTo(IntPtr L)
        {
            return _thread == L;
        }

        public bool LoadScript(string text)
        {
            if (LuaDLL.luaL_loadstring(this._thread, text) != 0)
            {
                UnityEngine.Debug.LogError( string.Format("脚本载入失败 {0}",LuaDLL.lua_tostring(this._thread, -1)) );
                LuaDLL.lua_pop(this._thread, 1);
                return false;
            }
            return true;
        }

        public bool LoadScriptSandbox(string text,object context)
        {
            // The text becomes the body of a function taking self. For example, "print(self)"
            // becomes "return function(self) print(self) end". Running the outer chunk only
            // produces that function.
            text = "return function(self)\n" + text + "\nend";
            this._thread.lua_pushstdcallcfunction(_errorReportFn);
            int num = LuaDLL.lua_gettop(this._thread);
            if (this.LoadScript(text))
            {
                ScriptEngine.PushObject(this._thread, context);                
                // Runs the outer chunk with the context as its single argument.
                if (LuaDLL.lua_pcall(this._thread, 1, LuaDLL.LUA_MULTRET, -2) != 0)
                {                    
                    LuaDLL.lua_pop(this._thread, 2);
                    UnityEngine.Debug.LogErrorFormat("ScriptThread: fail to pcall: {0}", new object[]{ text });
                    return false;
                }
                // Removes the handler and clears the results, so the stack ends as it began.
                LuaDLL.lua_remove(this._thread, num);
                this.PopObjects(num - 1);
                return true;
            }            
            var _s = LuaDLL.lua_tostring(this._thread, -1);
            UnityEngine.Debug.LogError(_s);
            // LoadScript already popped its own message, so this removes the handler.
            LuaDLL.lua_pop(this._thread, 1);
            
            UnityEngine.Debug.LogErrorFormat("ScriptThread: fail to pcall: {0}", new object[]{ text });
            return false;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public int _ErrorReport(System.IntPtr L)
        {
            return ErrorReportStatic(L);
        }

        /// <summary>
        /// A static field holds one delegate instance, so the same object is reused for every push
        /// and stays reachable.
        /// </summary>
        private static readonly LuaCSFunction _errorReportFn = ErrorReportStatic;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int ErrorReportStatic(System.IntPtr L)
        {
            // 抄的toluaL_exception 中的方法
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

        public object PopObjects(int from)
        {
            var cap = LuaDLL.lua_gettop(this._thread);
            var cnt = cap - from;
            if( cnt == 0)
            {
                return null;
            }
            if(cnt == 1)
            {
                var ret = ScriptEngine.ToVariant(this._thread,cap);
                LuaDLL.lua_pop(this._thread,1);
                return ret;
            }
            else
            {
                object[] ret = new object[cnt];
                for(int i = 1; i <= cnt; ++i)
                    ret[i-1] = ScriptEngine.ToVariant(this._thread,from+i);
                LuaDLL.lua_settop(this._thread,from);

                return ret;
            }
        }

        public void PushValue(bool yes)
        {
            LuaDLL.lua_pushboolean(this._thread,yes);
        }

        public bool Resume()
        {            
            if(_thread == IntPtr.Zero)
            {
                UnityEngine.Debug.LogError("_thread 已释放");
                return false;
            }            

            // Only a fresh or yielded coroutine is resumed. A coroutine that ended with an error
            // is refused.
            var status = LuaDLL.lua_status(this._thread);
            if(status != 0 && status != (int)LuaThreadStatus.LUA_YIELD)
            {
                UnityEngine.Debug.LogErrorFormat("_thread 状态错误 {0}",status);
                return false;
            }

            var result = LuaDLL.lua_resume(this._thread,0);

            // True means the coroutine yielded and can be resumed again. Normal completion and
            // errors both give false.
            if(result != (int)LuaThreadStatus.LUA_YIELD)
            {
                if( result != 0 )
                {
                    var _s = LuaDLL.lua_tostring(this._thread,-1);
                    
                    try
                    {
                        // The saved stack goes into a LuaException that is caught right away and
                        // logged, so errors never leave this method.
                        var keeptrace = LuaException.luaStack;
                        LuaException.luaStack = null;
                        UnityEngine.Debug.LogErrorFormat("_thread 状态?? {0} err: {1}",result, LuaDLL.lua_tostring(this._thread,-1) );                        
                        throw new LuaException(_s,keeptrace,1);
                    }
                    catch(System.Exception ex)
                    {
                        UnityEngine.Debug.LogError(ex);
                    }

                }
                return false;
            }

            return true;
        }

        ~ScriptThread()
        {
            Dispose(false);
        }

        protected void Dispose(bool managed)
        {   
            // Clearing _thread makes any later Resume refuse to run.
            if(_thread != IntPtr.Zero) 
            {                
                if (_threadRef != 0)
                {                    
                    var gstate = ScriptEngine._StatePtr;                    
                    if(gstate != IntPtr.Zero && _threadRef>0)
                    {
                        ScriptEngine.CollectRef(this._threadRef,!managed);
                    }
                    _threadRef = 0;
                }
                _thread = IntPtr.Zero;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
