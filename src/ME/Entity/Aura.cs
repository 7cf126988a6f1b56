/*
 * Base for aura logic units whose behaviour lives in a sandboxed Lua script. _LoadScript loads the
 * script and runs its OnInit hook. The InvokeScript overloads forward calls to it, passing the
 * aura itself as the first argument, and OnRelease frees it. Every call returns null while no
 * script is loaded.
 */
using UnityEngine;
using ME.Scene;

namespace ME.Entity
{
    public abstract class Aura : LogicUnit
    {
        protected AuraData _data;

        protected Aura()
        { }

        public int id
        {
            get { return this._data.id; }
        }

        /// <summary>
        /// Any script already loaded is released first, so the old table is freed on reload. OnInit
        /// runs only after the new table is assigned.
        /// </summary>
        protected void _LoadScript(string scpt)
        {
            if (_script != null)
            {
                _script.Release();
                _script = null;
            }
            _script = ME.Scripting.Lua.ScriptEngine.DoFileSandbox(scpt);
            InvokeScript("OnInit");
        }

        protected override void OnRelease()
        {
            if (_script != null)
            {
                _script.Release();
                _script = null;
            }
        }

        ME.Scripting.Lua.ScriptTable _script;

        public object InvokeScript(string name)
        {
            return _script != null ? _script.Invoke(name, this) : null;
        }

        public object InvokeScript(string name, object arg0)
        {
            return _script != null ? _script.Invoke(name, this, arg0) : null;
        }

        public object InvokeScript(string name, object arg0, object arg1)
        {
            return _script != null ? _script.Invoke(name, this, arg0, arg1) : null;
        }

        public object InvokeScript(string name, object arg0, object arg1, object arg2)
        {
            return _script != null ? _script.Invoke(name, this, arg0, arg1, arg2) : null;
        }
    }
}
