/*
 * Binds a Lua script to a named scene event. Enabling loads the script file into a function and
 * registers a handler for the event; disabling unregisters the handler and disposes the function,
 * so each re-enable loads the file again. A one-shot trigger disables itself after its first run.
 * Dispose ends the trigger for good, and any later enable or event is refused with an error log.
 */
using UnityEngine;
using LuaInterface;
using ME.Scripting.Lua;
using ME.Entity;

namespace ME.Scene
{
    public class PlanetTrigger
    {
        PlanetScene _scene;
        string _name;
        string _ev;
        LuaFunction _func;
        bool _oneShot;
        bool _enabled;
        bool _isDestroyed;
        string _file;

        public PlanetTrigger(PlanetScene scene, string name, string evtName, string file, bool isOneShot)
        {
            _scene = scene;
            _name = name;
            _ev = evtName;
            _file = file;
            _oneShot = isOneShot;
        }

        public string name { get { return _name; } }

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                // Acts only when the value actually changes.
                if (_enabled != value)
                {
                    if (_isDestroyed)
                    {
                        GameLog.Error(ELogCat.Scene, "{0} disposed", _name);
                    }
                    else
                    {
                        if (_enabled) OnDisabled();
                        _enabled = value;
                        if (_enabled) OnEnabled();
                    }
                }
            }
        }

        public void Dispose()
        {
            if (false == _isDestroyed)
            {
                OnDisabled();
                _enabled = false;
                _isDestroyed = true;
            }
        }

        void OnDisabled()
        {
            if (_func != null)
            {
                _func.Dispose();
                _func = null;
            }
            if (_scene != null)
            {
                _scene.UnregisterEvt(_ev, _OnAction);
            }
        }

        void OnEnabled()
        {
            // With no scene, nothing is loaded or registered, though _enabled still becomes true.
            if (_scene != null)
            {
                if (_func == null)
                {
                    // A script file that doesn't return a function leaves _func null. The event
                    // still registers, and each firing then runs without a call.
                    _func = ScriptEngine.DoFile(_file) as LuaFunction;
                }
                _scene.RegisterEvt(_ev, _OnAction);
            }
        }

        void _OnAction(object arg0, object arg1)
        {
            if (_isDestroyed)
            {
                GameLog.Error(ELogCat.Scene, "{0} disposed", _name);
            }
            else
            {
                if (_func != null)
                {
                    _func.Call(arg0, arg1);
                }
                // Turning the trigger off through the property disposes the function and
                // unregisters the handler, so it won't run again unless re-enabled.
                if (_oneShot)
                {
                    enabled = false;
                }
            }
        }
    }
}
