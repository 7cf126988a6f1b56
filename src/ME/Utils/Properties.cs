/*
 * Keeps named string, float and integer values in three separate dictionaries, with an optional
 * parent store that reads fall back to when a name is missing locally. Writes go only to the local
 * tables and raise PropertyChanged with the changed name, or with null after Clear. Changes
 * reported by the parent are raised again here, but only for names with no local entry. Serialize
 * and Deserialize move only the local tables: strings first, then floats, then integers.
 */
using System;
using System.Collections.Generic;
using ME.Net;
using ME.Net.Serialization;

namespace ME.Utils {
    [System.Serializable]
    [global::LuaInterface.LuaBind]
    public class Properties : ME.Net.Serialization.ISerializable, IProperties {
        /// <summary>
        /// Parent store, set once by the constructor. Getters and Try* methods fall back to it;
        /// Has*, count, the ForEach methods and serialization look only at local entries.
        /// </summary>
        private IProperties _inherit;
        /// <summary>
        /// The argument carries the changed name, or null when Clear removed entries. It comes from
        /// PropertyChangedEventArgs.Create, which reuses one shared instance.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs> PropertyChanged;

        /// <summary>
        /// The three tables are independent, so one name can hold a string, a float and an integer
        /// at the same time.
        /// </summary>
        private Dictionary<String, String> _stable;
        private Dictionary<String, Single> _ftable;
        private Dictionary<String, Int32> _itable;

        /// <summary>
        /// Counts local entries only. A name stored in two tables is counted twice.
        /// </summary>
        public Int32 count {
            get {
                return _stable.Count + _ftable.Count + _itable.Count;
            }
        }

#region Constructors

        /// <summary>
        /// Capacities are float 2, string 1, integer 0; the constructor raises the 0 to 1.
        /// </summary>
        public Properties() : this(null, 2, 1, 0) { }
        public Properties(IProperties inherit) : this(inherit, 2, 1, 0) { }

        private Properties(IProperties inherit, Int32 fCapacity, Int32 sCapacity, Int32 iCapacity) {
            _inherit = inherit;
            // A zero or negative capacity is replaced by 1 before the dictionary is made.
            _stable = new Dictionary<string, string>(sCapacity <= 0 ? 1 : sCapacity);
            _ftable = new Dictionary<string, float>(fCapacity <= 0 ? 1 : fCapacity);
            _itable = new Dictionary<string, Int32>(iCapacity <= 0 ? 1 : iCapacity);
            // Subscribing lets changes in the parent reach this store's listeners.
            if (_inherit != null) {
                _inherit.PropertyChanged += _inherit_PropertyChanged;
            }
        }

        /// <summary>
        /// Re-raises a parent change only when no local table shadows the name. For example, if the
        /// parent changes "hp" while this store holds a local integer "hp", listeners here see
        /// nothing, because reads of "hp" still return the local value.
        /// </summary>
        private void _inherit_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Null-name events, such as a parent's Clear, are not passed on.
            if (e.name != null) {
                var key = e.name;
                if (_ftable.ContainsKey(key) == false && _stable.ContainsKey(key) == false && _itable.ContainsKey(key) == false) {
                    this.OnPropertyChanged(key);
                }
            }
        }

        /// <summary>
        /// Each clear helper reports whether it removed anything, so Clear can tell whether to
        /// raise an event.
        /// </summary>
        private Boolean _ClearString() {
            if (_stable.Count != 0) {
                _stable.Clear();
                return true;
            }
            return false;
        }
        private Boolean _ClearFloat() {
            if (_ftable.Count != 0) {
                _ftable.Clear();
                return true;
            }
            return false;
        }
        private Boolean _ClearInteger() {
            if (_itable.Count != 0) {
                _itable.Clear();
                return true;
            }
            return false;
        }
        public void Clear() {
            // The helpers are combined with |= rather than ||, so all three tables are cleared
            // even when the first had entries. The single null-name event is raised only if
            // something was removed. The parent is untouched, so reads fall back to it afterwards.
            var some = this._ClearString();
            some |= this._ClearFloat();
            some |= this._ClearInteger();
            if (some) {
                this.OnPropertyChanged(null);
            }
        }
        public void Delete(String name) {
            // || stops at the first table that removes the name (float, then integer, then
            // string). The same name in a later table survives, and a second Delete call is needed
            // to remove it.
            if (_ftable.Remove(name) || _itable.Remove(name) || _stable.Remove(name)) {
                this.OnPropertyChanged(name);
            }
        }

        /// <summary>
        /// Public so outside code can raise a change notice. Nothing happens when there are no
        /// subscribers.
        /// </summary>
        public void OnPropertyChanged(String name) {
            if (this.PropertyChanged != null) {
                this.PropertyChanged(this, PropertyChangedEventArgs.Create(name));
            }
        }

        /// <summary>
        /// Works on the local table only and ignores the parent. It returns the new total, or the
        /// current value when nothing changed.
        /// </summary>
        public Int32 AddInteger(String name, Int32 val) {
            Int32 lastVal;
            // A missing name gives lastVal = 0, so the call stores val and raises the event even
            // when val is 0. An existing name with val = 0 is left alone and raises nothing.
            // Example: AddInteger("x", 5) on an empty store stores 5; AddInteger("x", 3) then
            // gives 8.
            if (_itable.TryGetValue(name, out lastVal) == false || val != 0) {
                lastVal += val;
                _itable[name] = lastVal;
                this.OnPropertyChanged(name);
            }
            return lastVal;
        }

        /// <summary>
        /// Writes and raises only when the name is new or the value differs. It always returns the
        /// passed value.
        /// </summary>
        public Int32 SetInteger(String name, Int32 val) {
            Int32 lastVal;
            if (_itable.TryGetValue(name, out lastVal) == false || lastVal != val) {
                _itable[name] = val;
                this.OnPropertyChanged(name);
            }
            return val;
        }

        /// <summary>
        /// Follows the same rules as AddInteger, using the float table.
        /// </summary>
        public Single AddFloat(String name, Single val) {
            Single lastVal;
            if (_ftable.TryGetValue(name, out lastVal) == false || val != 0f) {
                lastVal += val;
                _ftable[name] = lastVal;
                this.OnPropertyChanged(name);
            }
            return lastVal;
        }

        public Single SetFloat(String name, Single val) {
            Single lastVal;
            if (_ftable.TryGetValue(name, out lastVal) == false || lastVal != val) {
                _ftable[name] = val;
                this.OnPropertyChanged(name);
            }
            return val;
        }

        /// <summary>
        /// String != compares by content. A null value is stored as a real entry, so GetString then
        /// returns null instead of asking the parent.
        /// </summary>
        public String SetString(String name, String val) {
            String lastVal;
            if (_stable.TryGetValue(name, out lastVal) == false || lastVal != val) {
                _stable[name] = val;
                this.OnPropertyChanged(name);
            }
            return val;
        }

        /// <summary>
        /// Local check only: a name that exists only in the parent gives false.
        /// </summary>
        public Boolean HasFloat(String name) {
            return _ftable.ContainsKey(name);
        }

        public Boolean HasInteger(String name) {
            return _itable.ContainsKey(name);
        }

        public Boolean HasString(String name) {
            return _stable.ContainsKey(name);
        }

        /// <summary>
        /// Tries the local table first, then passes the parent's Try* result and out value through.
        /// Without a parent it gives false and 0.
        /// </summary>
        public Boolean TryGetFloat(String name, out Single value) {
            Single val;
            if (_ftable.TryGetValue(name, out val) == true) {
                value = val;
                return true;
            }
            if (_inherit != null) {
                return this._inherit.TryGetFloat(name, out value);
            }
            value = 0f;
            return false;
        }

        public Boolean TryGetString(String name, out String value) {
            String val;
            if (_stable.TryGetValue(name, out val) == true) {
                value = val;
                return true;
            }
            if (_inherit != null) {
                return this._inherit.TryGetString(name, out value);
            }
            value = null;
            return false;
        }

        public Boolean TryGetInteger(String name, out Int32 value) {
            Int32 val;
            if (_itable.TryGetValue(name, out val) == true) {
                value = val;
                return true;
            }
            if (_inherit != null) {
                return this._inherit.TryGetInteger(name, out value);
            }
            value = 0;
            return false;
        }

        /// <summary>
        /// The default is handed down the parent chain, so it is used only when no store in the
        /// chain has the name.
        /// </summary>
        public Int32 GetInteger(String name, Int32 defaultVal) {
            Int32 val;
            if (_itable.TryGetValue(name, out val) == true) {
                return val;
            }
            if (_inherit != null) {
                return this._inherit.GetInteger(name, defaultVal);
            }
            return defaultVal;
        }

        public Single GetFloat(String name, Single defaultVal) {
            Single val;
            if (_ftable.TryGetValue(name, out val) == true) {
                return val;
            }
            if (_inherit != null) {
                return this._inherit.GetFloat(name, defaultVal);
            }
            return defaultVal;
        }

        public String GetString(String name, String defaultVal) {
            String val = null;
            if (_stable.TryGetValue(name, out val) == true) {
                return val;
            }
            if (_inherit != null) {
                return this._inherit.GetString(name, defaultVal);
            }
            return defaultVal;
        }

        /// <summary>
        /// Same lookup as the overload above, with 0 as the built-in default. The string version
        /// uses null.
        /// </summary>
        public Int32 GetInteger(String name) {
            Int32 val;
            if (_itable.TryGetValue(name, out val) == true) {
                return val;
            }
            if (_inherit != null) {
                return this._inherit.GetInteger(name);
            }
            return 0;
        }

        public Single GetFloat(String name) {
            Single val;
            if (_ftable.TryGetValue(name, out val) == true) {
                return val;
            }
            if (_inherit != null) {
                return this._inherit.GetFloat(name);
            }
            return 0f;
        }

        public String GetString(String name) {
            String val = null;
            if (_stable.TryGetValue(name, out val) == true) {
                return val;
            }
            if (_inherit != null) {
                return this._inherit.GetString(name);
            }
            return null;
        }

        /// <summary>
        /// Iterates the live dictionary. The callback must not add or remove entries in this table,
        /// because the dictionary enumerator would throw.
        /// </summary>
        public void ForEachFloat(Action<String, Single> cb) {
            foreach (var kv in _ftable) {
                cb(kv.Key, kv.Value);
            }
        }

        public void ForEachInteger(Action<String, Int32> cb) {
            foreach (var kv in _itable) {
                cb(kv.Key, kv.Value);
            }
        }

        public void ForEachString(Action<String, String> cb) {
            foreach (var kv in _stable) {
                cb(kv.Key, kv.Value);
            }
        }

        /// <summary>
        /// The keys are copied first so that callback results can be written back during the loop.
        /// A value is written only when it differs, and no PropertyChanged is raised. Example: cb
        /// returning v * 2 turns {a:1.5} into {a:3}.
        /// </summary>
        public void ForEachFloat(Func<String, Single, Single> cb) {
            var max = _ftable.Count;
            // An empty table returns before the key array is allocated.
            if (max == 0) return;
            var keys = new string[max];
            _ftable.Keys.CopyTo(keys, 0);
            foreach (var key in keys) {
                var val = _ftable[key];
                var result = cb(key, val);
                if (result != val) {
                    _ftable[key] = result;
                }
            }
        }

        public void ForEachInteger(Func<String, Int32, Int32> cb) {
            var max = _itable.Count;
            if (max == 0) return;
            var keys = new string[max];
            _itable.Keys.CopyTo(keys, 0);
            foreach (var key in keys) {
                var val = _itable[key];
                var result = cb(key, val);
                if (result != val) {
                    _itable[key] = result;
                }
            }
        }

        public void ForEachString(Func<String, String, String> cb) {
            var max = _stable.Count;
            if (max == 0) return;
            var keys = new string[max];
            _stable.Keys.CopyTo(keys, 0);
            foreach (var key in keys) {
                var val = _stable[key];
                var result = cb(key, val);
                if (result != val) {
                    _stable[key] = result;
                }
            }
        }
#endregion

        /// <summary>
        /// Each section is a count followed by key/value pairs: strings, then floats, then
        /// integers. Deserialize must read them in the same order.
        /// </summary>
        public void Serialize(ME.Net.StreamWriter w) {
            var count = 0;
            count = this._stable.Count;
            w.WriteInt32(count);
            foreach (var kv in this._stable) {
                w.WriteString(kv.Key);
                w.WriteString(kv.Value);
            }
            count = this._ftable.Count;
            w.WriteInt32(count);
            foreach (var kv in this._ftable) {
                w.WriteString(kv.Key);
                w.WriteSingle(kv.Value);
            }
            count = this._itable.Count;
            w.WriteInt32(count);
            foreach (var kv in this._itable) {
                w.WriteString(kv.Key);
                w.WriteInt32(kv.Value);
            }
        }

        /// <summary>
        /// Merges into the existing tables without clearing them, and a repeated key overwrites the
        /// earlier value. A null key's value is still read so the stream stays aligned. No
        /// PropertyChanged events are raised.
        /// </summary>
        public void Deserialize(ME.Net.IReader r) {
            var count = 0;
            count = r.ReadInt32();
            for (var i = 0; i < count; ++i) {
                var key = r.ReadString();
                var val = r.ReadString();
                if (key != null) this._stable[key] = val;
            }
            count = r.ReadInt32();
            for (var i = 0; i < count; ++i) {
                var key = r.ReadString();
                var val = r.ReadSingle();
                if (key != null) this._ftable[key] = val;
            }
            count = r.ReadInt32();
            for (var i = 0; i < count; ++i) {
                var key = r.ReadString();
                var val = r.ReadInt32();
                if (key != null) this._itable[key] = val;
            }
        }

    }
}
