// Stands in for tolua's LuaState: one Lua 5.4 state (KeraLua), module/class/enum registration for the generated wraps, refs and loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using KeraLua;

namespace LuaInterface
{
    public class LuaState : IDisposable
    {
        // Run once per state. Every C# callback reaches Lua through wrap(), which raises the error
        // or does the yield the callback asked for. A class table is both the global table scripts
        // see and the metatable of its instances; ".get"/".set" hold property accessors, ".base"
        // the base class.
        const string Bootstrap = @"
local ERR, YIELD = ...
local select, error, rawget, setmetatable, tostring = select, error, rawget, setmetatable, tostring
local pack, unpack, yield = table.pack, table.unpack, coroutine.yield

local function check(...)
    local n = select('#', ...)
    if n > 0 then
        local last = select(n, ...)
        if last == ERR then
            error((select(n - 1, ...)), 2)
        elseif last == YIELD then
            local t = pack(...)
            return yield(unpack(t, 1, n - 1))
        end
    end
    return ...
end

local function wrap(f)
    return function(...) return check(f(...)) end
end

local function member(cls, k)
    while cls do
        local v = rawget(cls, k)
        if v ~= nil then return v end
        cls = rawget(cls, '.base')
    end
end

local function accessor(cls, kind, k)
    while cls do
        local f = rawget(cls, kind)[k]
        if f then return f end
        cls = rawget(cls, '.base')
    end
end

local function index(cls, obj, k)
    local v = member(cls, k)
    if v ~= nil then return v end
    local get = accessor(cls, '.get', k)
    if get then return get(obj) end
end

local function newindex(cls, obj, k, v)
    local set = accessor(cls, '.set', k)
    if set then
        set(obj, v)
    elseif accessor(cls, '.get', k) then
        error('property ' .. tostring(k) .. ' is read-only', 2)
    else
        error('field or property ' .. tostring(k) .. ' does not exist', 2)
    end
end

local function setup(cls, name)
    cls['.name'] = name
    cls['.get'] = {}
    cls['.set'] = {}
    cls.__index = function(obj, k) return index(cls, obj, k) end
    cls.__newindex = function(obj, k, v) return newindex(cls, obj, k, v) end
    setmetatable(cls, { __index = cls.__index, __newindex = cls.__newindex })
    return cls
end

return wrap, setup
";

        internal static int WrapRef;
        static int _setupRef;
        static LuaState _mainState;

        Lua _lua;
        Func<string, byte[]> _loader;
        readonly List<string> _searchPaths = new List<string>();
        readonly Queue<int> _pendingRefs = new Queue<int>();
        readonly Dictionary<Type, int> _classRefs = new Dictionary<Type, int>();
        readonly Stack<int> _modules = new Stack<int>();
        int _current;
        int _ubox;
        int _objectClass;

        public IntPtr L { get; private set; }

        internal ObjectTranslator translator = new ObjectTranslator();

        public LuaState() : this(null, false, null)
        {
        }

        /// <summary>
        /// onOpen runs once the libraries are open, with the raw state; loader reads a script
        /// (name with .lua) for DoFile and require.
        /// </summary>
        public LuaState(Action<IntPtr> onOpen, bool debug, Func<string, byte[]> loader)
        {
            _lua = new Lua(true);
            LuaDLL.Register(_lua);
            L = _lua.Handle;
            _loader = loader;
            _mainState = this;

            // package.loaders is the 5.1 name of package.searchers.
            _lua.GetGlobal("package");
            _lua.GetField(-1, "searchers");
            _lua.SetField(-2, "loaders");
            _lua.Pop(1);

            _lua.LoadString(Bootstrap, "=tolua");
            _lua.PushLightUserData(LuaDLL.ErrorMark);
            _lua.PushLightUserData(LuaDLL.YieldMark);
            _lua.Call(2, 2);
            _setupRef = _lua.Ref(LuaRegistry.Index);
            WrapRef = _lua.Ref(LuaRegistry.Index);

            // Pushed objects by id, weak so that a collected userdata can be made again.
            _lua.NewTable();
            _lua.NewTable();
            _lua.PushString("v");
            _lua.SetField(-2, "__mode");
            _lua.SetMetaTable(-2);
            _ubox = _lua.Ref(LuaRegistry.Index);

            _objectClass = ClassRef(typeof(object));
            BeginClass(typeof(EventObject), typeof(object));
            RegFunction("__add", new LuaCSFunction(EventObject.Add));
            RegFunction("__sub", new LuaCSFunction(EventObject.Sub));
            EndClass();

            if (onOpen != null)
                onOpen(L);
        }

        public static LuaState Get(IntPtr ptr)
        {
            return _mainState;
        }

        /// <summary>
        /// Start only clears the stack in this stub, while tolua's LuaState.Start also opens its
        /// base Lua libraries and loads its own Lua-side modules.
        /// </summary>
        public void Start()
        {
            _lua.SetTop(0);
        }

        /// <summary>
        /// Any path is accepted here and kept in a list that only ReadFile reads, while tolua's
        /// AddSearchPath throws for a path that is not rooted.
        /// </summary>
        public void AddSearchPath(string fullPath)
        {
            if (!_searchPaths.Contains(fullPath))
                _searchPaths.Add(fullPath);
        }

        byte[] ReadFile(string fileName)
        {
            if (!fileName.EndsWith(".lua"))
                fileName += ".lua";
            byte[] buffer = _loader != null ? _loader(fileName) : null;
            for (int i = 0; buffer == null && i < _searchPaths.Count; i++)
            {
                string path = Path.Combine(_searchPaths[i], fileName);
                if (File.Exists(path))
                    buffer = File.ReadAllBytes(path);
            }
            if (buffer == null)
                throw new LuaException(string.Format("cannot open {0}", fileName));
            return buffer;
        }

        object Run(byte[] buffer, string chunkName)
        {
            int top = _lua.GetTop();
            if (_lua.LoadBuffer(buffer, chunkName) != LuaStatus.OK || _lua.PCall(0, LuaDLL.LUA_MULTRET, 0) != LuaStatus.OK)
            {
                string error = _lua.ToString(-1, false);
                _lua.SetTop(top);
                throw new LuaException(error);
            }
            return ToLua.PopResults(L, top);
        }

        public object DoString(string chunk, string chunkName = "LuaState.DoString")
        {
            return Run(Encoding.UTF8.GetBytes(chunk), chunkName);
        }

        public object DoFile(string fileName)
        {
            return Run(ReadFile(fileName), "@" + fileName);
        }

        public object Require(string fileName)
        {
            int top = _lua.GetTop();
            _lua.GetGlobal("require");
            _lua.PushString(fileName);
            if (_lua.PCall(1, 1, 0) != LuaStatus.OK)
            {
                string error = _lua.ToString(-1, false);
                _lua.SetTop(top);
                throw new LuaException(error);
            }
            return ToLua.PopResults(L, top);
        }

        /// <summary>
        /// Finds a global function by name; a dotted name walks tables. Returns null when there is
        /// none, logging that when logMiss is set.
        /// </summary>
        public LuaFunction GetFunction(string name, bool logMiss = true)
        {
            int top = _lua.GetTop();
            string[] path = name.Split('.');
            _lua.GetGlobal(path[0]);
            for (int i = 1; i < path.Length && _lua.IsTable(-1); i++)
                _lua.GetField(-1, path[i]);

            LuaFunction func = null;
            if (_lua.IsFunction(-1))
                func = new LuaFunction(_lua.Ref(LuaRegistry.Index), this);
            else if (logMiss)
                Console.Error.WriteLine("Lua function {0} not exists", name);
            _lua.SetTop(top);
            return func;
        }

        public object CheckObject(int pos, Type type)
        {
            return ToLua.CheckObject(L, pos, type);
        }

        public object ToVariant(int pos)
        {
            return ToLua.ToVarObject(L, pos);
        }

        public int LuaGC(LuaGCOptions what, int data = 0)
        {
            return LuaDLL.lua_gc(L, what, data);
        }

        /// <summary>
        /// Frees a registry ref. A finalizer (isGCThread) may not touch Lua: its ref waits for the
        /// next Collect.
        /// </summary>
        public void CollectRef(int reference, string name, bool isGCThread = false)
        {
            if (isGCThread)
            {
                lock (_pendingRefs)
                    _pendingRefs.Enqueue(reference);
                return;
            }
            if (L != IntPtr.Zero)
                _lua.Unref(LuaRegistry.Index, reference);
        }

        public void DelayDispose(LuaBaseRef br)
        {
            int reference = br != null ? br.Detach() : 0;
            if (reference > 0)
                CollectRef(reference, br.name, true);
        }

        public void Collect()
        {
            lock (_pendingRefs)
            {
                while (_pendingRefs.Count > 0)
                    _lua.Unref(LuaRegistry.Index, _pendingRefs.Dequeue());
            }
        }

        public void Dispose()
        {
            if (L != IntPtr.Zero)
            {
                _lua.Close();
                L = IntPtr.Zero;
                LuaDLL.Forget();
                if (_mainState == this)
                    _mainState = null;
            }
        }

        internal int ubox { get { return _ubox; } }

        // The class table of type, made on first use.
        internal int ClassRef(Type type)
        {
            int reference;
            if (_classRefs.TryGetValue(type, out reference))
                return reference;

            NewTable(type.FullName);
            _lua.PushString("__gc");
            LuaDLL.tolua_pushcfunction(L, new LuaCSFunction(ToLua.Collect));
            _lua.RawSet(-3);
            _lua.PushString("__tostring");
            LuaDLL.tolua_pushcfunction(L, new LuaCSFunction(ToLua.ToStringMeta));
            _lua.RawSet(-3);
            reference = _lua.Ref(LuaRegistry.Index);
            _classRefs[type] = reference;
            return reference;
        }

        // The class table for an object of this type: its own or the nearest registered base's.
        internal int MetaRef(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                int reference;
                if (_classRefs.TryGetValue(t, out reference))
                {
                    if (t != type)
                        _classRefs[type] = reference;
                    return reference;
                }
            }
            return _objectClass;
        }

        void NewTable(string name)
        {
            _lua.RawGetInteger(LuaRegistry.Index, _setupRef);
            _lua.NewTable();
            _lua.PushString(name);
            _lua.Call(2, 1);
        }

        // Leaves the module table on the stack.
        void PushModule()
        {
            if (_modules.Count == 0 || _modules.Peek() == 0)
                _lua.PushGlobalTable();
            else
                _lua.RawGetInteger(LuaRegistry.Index, _modules.Peek());
        }

        // Puts the table on top into the current module under name and makes it current.
        void Begin(string name)
        {
            PushModule();
            _lua.PushCopy(-2);
            _lua.SetField(-2, name);
            _lua.Pop(1);
            _current = _lua.Ref(LuaRegistry.Index);
        }

        void End()
        {
            _lua.Unref(LuaRegistry.Index, _current);
            _current = 0;
        }

        public void BeginModule(string name)
        {
            if (name == null)
            {
                _modules.Push(0);
                return;
            }
            PushModule();
            if (_lua.GetField(-1, name) != LuaType.Table)
            {
                _lua.Pop(1);
                _lua.NewTable();
                _lua.PushCopy(-1);
                _lua.SetField(-3, name);
            }
            _modules.Push(_lua.Ref(LuaRegistry.Index));
            _lua.Pop(1);
        }

        public void EndModule()
        {
            int reference = _modules.Pop();
            if (reference != 0)
                _lua.Unref(LuaRegistry.Index, reference);
        }

        public void BeginClass(Type type, Type baseType, string name = null)
        {
            _lua.RawGetInteger(LuaRegistry.Index, ClassRef(type));
            if (baseType != null)
            {
                _lua.PushString(".base");
                _lua.RawGetInteger(LuaRegistry.Index, ClassRef(baseType));
                _lua.RawSet(-3);
            }
            Begin(name ?? type.Name);
        }

        public void EndClass()
        {
            End();
        }

        public void BeginEnum(Type type)
        {
            _lua.RawGetInteger(LuaRegistry.Index, ClassRef(type));
            Begin(type.Name);
        }

        public void EndEnum()
        {
            End();
        }

        public void BeginStaticLibs(string name)
        {
            NewTable(name);
            Begin(name);
        }

        public void EndStaticLibs()
        {
            End();
        }

        public void RegFunction(string name, LuaCSFunction func)
        {
            _lua.RawGetInteger(LuaRegistry.Index, _current);
            _lua.PushString(name);
            LuaDLL.tolua_pushcfunction(L, func);
            _lua.RawSet(-3);
            _lua.Pop(1);
        }

        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            _lua.RawGetInteger(LuaRegistry.Index, _current);
            if (get != null)
                RegAccessor(".get", name, get);
            if (set != null)
                RegAccessor(".set", name, set);
            _lua.Pop(1);
        }

        void RegAccessor(string kind, string name, LuaCSFunction func)
        {
            _lua.PushString(kind);
            _lua.RawGet(-2);
            LuaDLL.tolua_pushcfunction(L, func);
            _lua.SetField(-2, name);
            _lua.Pop(1);
        }

        public void RegConstant(string name, double value)
        {
            _lua.RawGetInteger(LuaRegistry.Index, _current);
            _lua.PushString(name);
            _lua.PushNumber(value);
            _lua.RawSet(-3);
            _lua.Pop(1);
        }
    }
}
