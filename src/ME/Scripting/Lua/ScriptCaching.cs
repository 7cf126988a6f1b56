/*
 * Caches Lua global functions by name so repeated calls skip the global lookup. Every Call
 * overload fetches through GetFunction and returns null, doing nothing, when no function exists.
 * OnMemorySuppress empties the cache so names are looked up afresh.
 */
namespace ME.Scripting.Lua {
    using System.Collections.Generic;
    using LuaInterface;

    public static class ScriptCaching {

        /// <summary>
        /// A null entry is cached for a name with no function, so a global defined later stays
        /// unseen until the cache is cleared.
        /// </summary>
        private static Dictionary<string, LuaFunction> _funcs = new Dictionary<string, LuaFunction>();

        public static void Call(string name) {
            
            var func = ScriptCaching.GetFunction(name);
            // Any return value is discarded.
            if (func != null) func.Call();

        }

        public static object Call(string name, object arg0) {

            var func = ScriptCaching.GetFunction(name);
            if (func != null) return func.Call(arg0);
            return null;
            
        }

        public static object Call(string name, object arg0, object arg1) {

            var func = ScriptCaching.GetFunction(name);
            if (func != null) return func.Call(arg0, arg1);
            return null;
            
        }
        public static object Call(string name, object arg0, object arg1, object arg2) {

            var func = ScriptCaching.GetFunction(name);
            // From three arguments on, the values go in an explicit array.
            if (func != null) return func.Call(new object[] { arg0, arg1, arg2 });
            return null;

        }
        public static object Call(string name, object arg0, object arg1, object arg2, object arg3) {

            var func = ScriptCaching.GetFunction(name);
            if (func != null) return func.Call(new object[] { arg0, arg1, arg2, arg3 });
            return null;

        }

        public static LuaFunction GetFunction(string name) {

            LuaFunction func;
            if (ScriptCaching._funcs.TryGetValue(name, out func) == true) return func;
            
			// The as-cast yields null when the global exists but is not a function.
			func = ScriptEngine.GetGlobalFunction(name) as LuaFunction;
            _funcs.Add(name, func);
            return func;

        }

        public static void OnMemorySuppress(EMemoryDrainType type) {
            
            ScriptCaching._funcs.Clear();

        }

    }

}
