/*
 * Stores named string, float and integer values as small reference objects that callers can keep,
 * read and watch. An optional parent store is read through when a name is missing locally. Each
 * reference object puts itself in its owner's table when constructed. Until it is released, every
 * change to its value raises the owner's PropertyChanged and then its own ValueChanged. The parent
 * can be swapped at any time, and the subscription that forwards unshadowed parent changes moves
 * with it. Serialize and Deserialize move only local entries.
 */
using System;
using System.Collections.Generic;
using ME.Net;
using ME.Net.Serialization;

namespace ME.Utils {

    [System.Serializable]
    [global::LuaInterface.LuaBind]
    public class RefProperties : ME.Net.Serialization.ISerializable, IProperties {
        /// <summary>
        /// Set only through parent, so the event subscription always follows the current parent.
        /// </summary>
        private IProperties _inherit;
        public event EventHandler<PropertyChangedEventArgs> PropertyChanged;

        /// <summary>
        /// Swapping the parent removes the old subscription and adds the new one, and does nothing
        /// when the value is unchanged. No PropertyChanged is raised by the swap, even though
        /// inherited values seen by reads may differ afterwards.
        /// </summary>
        public IProperties parent {
            get {
                return this._inherit;
            }
            set {
                if (_inherit != value) {
                    if (_inherit != null) {
                        _inherit.PropertyChanged -= _inherit_PropertyChanged;
                    }
                    _inherit = value;
                    if (_inherit != null) {
                        _inherit.PropertyChanged += _inherit_PropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Each table maps a name to a reference object. The key always equals the object's name,
        /// because the constructor stores the object under its own name.
        /// </summary>
        private Dictionary<String, StringRef> _stable;
        private Dictionary<String, FloatRef> _ftable;
        private Dictionary<String, IntegerRef> _itable;

        /// <summary>
        /// Counts local entries only; parent entries are not included.
        /// </summary>
        public Int32 count {
            get {
                return _stable.Count + _ftable.Count + _itable.Count;
            }
        }

#region Constructors

        /// <summary>
        /// Capacities are float 2, string 1, integer 1. The parent overload passes integer 0, which
        /// the clamp raises to 1.
        /// </summary>
        public RefProperties() : this(null, 2, 1, 1) { }
        public RefProperties(IProperties inherit) : this(inherit, 2, 1, 0) { }

        private RefProperties(IProperties inherit, Int32 fCapacity, Int32 sCapacity, Int32 iCapacity) {
            _stable = new Dictionary<string, StringRef>(sCapacity <= 0 ? 1 : sCapacity);
            _ftable = new Dictionary<string, FloatRef>(fCapacity <= 0 ? 1 : fCapacity);
            _itable = new Dictionary<string, IntegerRef>(iCapacity <= 0 ? 1 : iCapacity);
            // Assigning through the property, rather than the field, also subscribes to the
            // parent.
            this.parent = inherit;
        }

#endregion

        /// <summary>
        /// Copies local entries only into new reference objects, with no parent. ValueChanged
        /// handlers and references held by callers stay with the original. Empty tables give
        /// capacity 0, which the constructor clamps to 1.
        /// </summary>
        public RefProperties Clone() {
            var r = new RefProperties(null, this._ftable.Count, this._stable.Count, this._itable.Count);
            foreach (var kv in this._stable) {
                var val = kv.Value;
                r.SetString(val.name, val.value);
            }
            foreach (var kv in this._ftable) {
                var val = kv.Value;
                r.SetFloat(val.name, val.value);
            }
            foreach (var kv in this._itable) {
                var val = kv.Value;
                r.SetInteger(val.name, val.value);
            }
            return r;
        }

        /// <summary>
        /// Forwards a parent change only when this store has no local entry of that name in any
        /// table. Null-name events are dropped.
        /// </summary>
        private void _inherit_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.name != null) {
                var key = e.name;
                if (_ftable.ContainsKey(key) == false && _stable.ContainsKey(key) == false && _itable.ContainsKey(key) == false) {
                    this.OnPropertyChanged(key);
                }
            }
        }

        #region Implementation
        /// <summary>
        /// Values are copied before the table is cleared and released afterwards. Each Release
        /// raises one named event, and its handlers already see the table empty. Released objects
        /// that callers still hold keep their last value but no longer report changes.
        /// </summary>
        private Boolean _ClearString() {
            var max = _stable.Count;
            if (max != 0) {
                var arr = new StringRef[max];
                _stable.Values.CopyTo(arr, 0);
                _stable.Clear();
                for (int i = 0; i < max; ++i) {
                    arr[i].Release();
                }
                return true;
            }
            return false;
        }
        private Boolean _ClearFloat() {
            var max = _ftable.Count;
            if (max != 0) {
                var arr = new FloatRef[max];
                _ftable.Values.CopyTo(arr, 0);
                _ftable.Clear();
                for (int i = 0; i < max; ++i) {
                    arr[i].Release();
                }
                return true;
            }
            return false;
        }
        private Boolean _ClearInteger() {
            var max = _itable.Count;
            if (max != 0) {
                var arr = new IntegerRef[max];
                _itable.Values.CopyTo(arr, 0);
                _itable.Clear();
                for (int i = 0; i < max; ++i) {
                    arr[i].Release();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// All three helpers run. After the per-entry events from Release, one null-name event
        /// follows if anything was removed.
        /// </summary>
        public void Clear() {
            var some = this._ClearFloat();
            some |= this._ClearString();
            some |= this._ClearInteger();
            if (some) {
                this.OnPropertyChanged(null);
            }
        }

        public void Delete(String name) {
            // Checks the string, integer and float tables in that order and stops at the first
            // removal. The removed reference object is not released here, so it keeps its link to
            // this store.
            if (_stable.Remove(name) || _itable.Remove(name) || _ftable.Remove(name)) {
                this.OnPropertyChanged(name);
            }
        }

        /// <summary>
        /// Public because reference objects call it on their owner whenever they are created,
        /// changed or released.
        /// </summary>
        public void OnPropertyChanged(String name) {
            if (this.PropertyChanged != null) {
                this.PropertyChanged(this, PropertyChangedEventArgs.Create(name));
            }
        }
        #endregion

        #region API
        /// <summary>
        /// For an existing entry, the value setter adds val and raises events only if val is
        /// non-zero. For a missing name, the new local entry starts from the parent's value (0 if
        /// the chain lacks it) plus val and shadows the parent from then on. Example: parent "atk"
        /// = 10, AddInteger("atk", 5) stores a local 15 and leaves the parent at 10.
        /// </summary>
        public Int32 AddInteger(String name, Int32 val) {
            IntegerRef prop;
            if (_itable.TryGetValue(name, out prop) == true) {
                return prop.value += val;
            } else {
                if (_inherit != null) val += _inherit.GetInteger(name);
                // The constructor itself stores the entry and raises PropertyChanged; prop is not
                // used after this.
                prop = new IntegerRef(this, name, val);
                return val;
            }
        }

        /// <summary>
        /// Does not consult the parent. A new local entry is created, with an event, even when val
        /// equals the inherited value.
        /// </summary>
        public Int32 SetInteger(String name, Int32 val) {
            IntegerRef prop;
            if (_itable.TryGetValue(name, out prop) == true) {
                prop.value = val;
            } else {
                prop = new IntegerRef(this, name, val);
            }
            return val;
        }

        /// <summary>
        /// Follows the same rules as AddInteger, on the float table.
        /// </summary>
        public Single AddFloat(String name, Single val) {
            FloatRef prop;
            if (_ftable.TryGetValue(name, out prop) == true) {
                return prop.value += val;
            } else {
                if (_inherit != null) val += _inherit.GetFloat(name);
                prop = new FloatRef(this, name, val);
                return val;
            }
        }

        /// <summary>
        /// Like AddFloat, but returns the live reference object so the caller can keep watching the
        /// value.
        /// </summary>
        public FloatRef AddFloatRef(String name, Single val) {
            FloatRef prop;
            if (_ftable.TryGetValue(name, out prop) == true) {
                prop.value += val;
                return prop;
            } else {
                if (_inherit != null) val += _inherit.GetFloat(name);
                return new FloatRef(this, name, val);
            }
        }

        public Single SetFloat(String name, Single val) {
            FloatRef prop;
            if (_ftable.TryGetValue(name, out prop) == true) {
                prop.value = val;
            } else {
                prop = new FloatRef(this, name, val);
            }
            return val;
        }

        public String SetString(String name, String val) {
            StringRef prop;
            if (_stable.TryGetValue(name, out prop) == true) {
                prop.value = val;
            } else {
                prop = new StringRef(this, name, val);
            }
            return val;
        }

        /// <summary>
        /// Tries the local table first, then passes the parent's Try* result and out value through.
        /// Without a parent it gives false and 0.
        /// </summary>
        public Boolean TryGetFloat(String name, out Single value) {
            FloatRef prop;
            if (_ftable.TryGetValue(name, out prop) == true) {
                value = prop.value; return true;
            }
            if (_inherit != null) {
                return _inherit.TryGetFloat(name, out value);
            }
            value = 0f;
            return false;
        }

        public Boolean TryGetString(String name, out String value) {
            StringRef prop;
            if (_stable.TryGetValue(name, out prop) == true) {
                value = prop.value; return true;
            }
            if (_inherit != null) {
                return _inherit.TryGetString(name, out value);
            }
            value = null;
            return false;
        }

        public Boolean TryGetInteger(String name, out Int32 value) {
            IntegerRef prop;
            if (_itable.TryGetValue(name, out prop) == true) {
                value = prop.value; return true;
            }
            if (_inherit != null) {
                return _inherit.TryGetInteger(name, out value);
            }
            value = 0;
            return false;
        }

        /// <summary>
        /// Asking for a reference to a missing name creates a local entry copied from the parent,
        /// or from initValue when the parent lacks it, and raises PropertyChanged. That entry then
        /// shadows the parent, so later parent changes to this name are neither seen nor forwarded.
        /// </summary>
        public FloatRef GetFloatRef(String name, Single initValue) {
            FloatRef prop;
            if (_ftable.TryGetValue(name, out prop) == true) {
                return prop;
            } else {
                // initValue is passed into the parent's lookup, so it applies only when no store
                // in the chain has the name.
                return new FloatRef(this, name, (_inherit != null) ? _inherit.GetFloat(name, initValue) : initValue);
            }
        }

        public StringRef GetStringRef(String name, String initValue) {
            StringRef prop;
            if (_stable.TryGetValue(name, out prop) == true) {
                return prop;
            } else {
                return new StringRef(this, name, (_inherit != null) ? _inherit.GetString(name, initValue) : initValue);
            }
        }

        public IntegerRef GetIntegerRef(String name, Int32 initValue) {
            IntegerRef prop;
            if (_itable.TryGetValue(name, out prop) == true) {
                return prop;
            } else {
                return new IntegerRef(this, name, (_inherit != null) ? _inherit.GetInteger(name, initValue) : initValue);
            }
        }

        /// <summary>
        /// Without an initial value, a missing name starts at the parent's value or 0. The string
        /// version starts at null.
        /// </summary>
        public FloatRef GetFloatRef(String name) {
            FloatRef prop;
            if (_ftable.TryGetValue(name, out prop) == true) {
                return prop;
            } else {
                return new FloatRef(this, name, (_inherit != null) ? _inherit.GetFloat(name) : 0f);
            }
        }

        public StringRef GetStringRef(String name) {
            StringRef prop;
            if (_stable.TryGetValue(name, out prop) == true) {
                return prop;
            } else {
                // With no parent, the new entry holds null and still counts as present, so
                // HasString returns true.
                return new StringRef(this, name, (_inherit != null) ? _inherit.GetString(name) : null);
            }
        }

        public IntegerRef GetIntegerRef(String name) {
            IntegerRef prop;
            if (_itable.TryGetValue(name, out prop) == true) {
                return prop;
            } else {
                return new IntegerRef(this, name, (_inherit != null) ? _inherit.GetInteger(name) : 0);
            }
        }

        /// <summary>
        /// The default travels down the parent chain and is returned only when no store has the
        /// name.
        /// </summary>
        public Int32 GetInteger(String name, Int32 defaultVal) {
            IntegerRef prop;
            if (_itable.TryGetValue(name, out prop) == true) {
                return prop.value;
            }
            if (_inherit != null) {
                return this._inherit.GetInteger(name, defaultVal);
            }
            return defaultVal;
        }

        public Single GetFloat(String name, Single defaultVal) {
            FloatRef prop;
            if (_ftable.TryGetValue(name, out prop) == true) {
                return prop.value;
            }
            if (_inherit != null) {
                return this._inherit.GetFloat(name, defaultVal);
            }
            return defaultVal;
        }

        public String GetString(String name, String defaultVal) {
            StringRef prop;
            if (_stable.TryGetValue(name, out prop) == true) {
                return prop.value;
            }
            if (_inherit != null) {
                return this._inherit.GetString(name, defaultVal);
            }
            return defaultVal;
        }

        public Int32 GetInteger(String name) {
            IntegerRef prop;
            if (_itable.TryGetValue(name, out prop) == true) {
                return prop.value;
            }
            if (_inherit != null) {
                return this._inherit.GetInteger(name);
            }
            return 0;
        }

        public Single GetFloat(String name) {
            FloatRef prop;
            if (_ftable.TryGetValue(name, out prop) == true) {
                return prop.value;
            }
            if (_inherit != null) {
                return this._inherit.GetFloat(name);
            }
            return 0f;
        }

        public String GetString(String name) {
            StringRef prop;
            if (_stable.TryGetValue(name, out prop) == true) {
                return prop.value;
            }
            if (_inherit != null) {
                return this._inherit.GetString(name);
            }
            return null;
        }
        /// <summary>
        /// Unlike Properties, these follow the parent chain and return true if any store in it
        /// holds the name.
        /// </summary>
        public Boolean HasFloat(String name) {
            if (_ftable.ContainsKey(name) == true) return true;
            if (_inherit != null) {
                return this._inherit.HasFloat(name);
            }
            return false;
        }

        public Boolean HasInteger(String name) {
            if (_itable.ContainsKey(name) == true) return true;
            if (_inherit != null) {
                return this._inherit.HasInteger(name);
            }
            return false;
        }

        public Boolean HasString(String name) {
            if (_stable.ContainsKey(name) == true) return true;
            if (_inherit != null) {
                return this._inherit.HasString(name);
            }
            return false;
        }
        #endregion
        
        /// <summary>
        /// Only the reference objects change, not the dictionary. Each changed value raises
        /// PropertyChanged and ValueChanged during the loop, so handlers must not add or remove
        /// entries in this table while it runs, or the enumerator throws.
        /// </summary>
        public void ForEachFloat(Func<String, Single, Single> cb) {
            foreach (var kv in _ftable) {
                kv.Value.value = cb(kv.Key, kv.Value.value);
            }
        }

        public void ForEachInteger(Func<String, Int32, Int32> cb) {
            foreach (var kv in _itable) {
                kv.Value.value = cb(kv.Key, kv.Value.value);
            }
        }

        public void ForEachString(Func<String, String, String> cb) {
            foreach (var kv in _stable) {
                kv.Value.value = cb(kv.Key, kv.Value.value);
            }
        }

        /// <summary>
        /// Read-only pass over local entries; the callback must not add or remove entries in this
        /// table.
        /// </summary>
        public void ForEachFloat(Action<String, Single> cb) {
            foreach (var kv in _ftable) {
                cb(kv.Key, kv.Value.value);
            }
        }

        public void ForEachInteger(Action<String, Int32> cb) {
            foreach (var kv in _itable) {
                cb(kv.Key, kv.Value.value);
            }
        }

        public void ForEachString(Action<String, String> cb) {
            foreach (var kv in _stable) {
                cb(kv.Key, kv.Value.value);
            }
        }

        /// <summary>
        /// Uses the same layout as Properties.Serialize: a count and key/value pairs for strings,
        /// then floats, then integers.
        /// </summary>
        public void Serialize(ME.Net.StreamWriter w) {
            var count = 0;
            count = this._stable.Count;
            w.WriteInt32(count);
            foreach (var kv in this._stable) {
                w.WriteString(kv.Key);
                w.WriteString(kv.Value.value);
            }
            count = this._ftable.Count;
            w.WriteInt32(count);
            foreach (var kv in this._ftable) {
                w.WriteString(kv.Key);
                w.WriteSingle(kv.Value.value);
            }
            count = this._itable.Count;
            w.WriteInt32(count);
            foreach (var kv in this._itable) {
                w.WriteString(kv.Key);
                w.WriteInt32(kv.Value.value);
            }
        }

        /// <summary>
        /// Merges into the existing tables. Each entry goes through a reference constructor, which
        /// replaces any object already stored under that name and raises PropertyChanged. A null
        /// key's value is still read so the stream stays aligned.
        /// </summary>
        public void Deserialize(ME.Net.IReader r) {
            var count = 0;
            count = r.ReadInt32();
            for (var i = 0; i < count; ++i) {
                var key = r.ReadString();
                var val = r.ReadString();
                if (key != null) new StringRef(this, key, val);
            }
            count = r.ReadInt32();
            for (var i = 0; i < count; ++i) {
                var key = r.ReadString();
                var val = r.ReadSingle();
                if (key != null) new FloatRef(this, key, val);
            }
            count = r.ReadInt32();
            for (var i = 0; i < count; ++i) {
                var key = r.ReadString();
                var val = r.ReadInt32();
                if (key != null) new IntegerRef(this, key, val);
            }
        }

        /// <summary>
        /// A handle to one string entry. _p links it to its owning store until Release sets _p to
        /// null.
        /// </summary>
        public class StringRef {

            private RefProperties _p;
            public event EventHandler ValueChanged;
            
            private string _name;
            private string _value;

            /// <summary>
            /// Creating the object is how entries get added: it stores itself under name, replacing
            /// any earlier object of that name, and raises the owner's event.
            /// </summary>
            public StringRef(RefProperties p, string name, string value) {
                _p = p;
                _name = name;
                _value = value;
                _p._stable[_name] = this;
                _p.OnPropertyChanged(_name);
            }

            /// <summary>
            /// Detaches before raising, so the owner gets exactly one event. A second call raises
            /// nothing. ValueChanged subscribers are dropped.
            /// </summary>
            public void Release() {
                var p = _p;
                if (p != null) {
                    _p = null;
                    p.OnPropertyChanged(_name);
                }
                ValueChanged = null;
            }

            public string name {
                get {
                    return this._name;
                }
            }

            public string value {
                get {
                    return this._value;
                }
                // Acts only when the value differs. An attached object raises the owner's
                // PropertyChanged first, then ValueChanged. A released object changes its value
                // silently.
                set {
                    if (_value != value) {
                        _value = value;
                        if (_p != null) {
                            _p.OnPropertyChanged(_name);
                            if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Float version of StringRef, with the same register, release and notify rules.
        /// </summary>
        public class FloatRef {

            private RefProperties _p;
            public event EventHandler ValueChanged;
            
            private string _name;
            private float _value;

            public FloatRef(RefProperties p, string name, float value) {
                _p = p;
                _name = name;
                _value = value;
                _p._ftable[_name] = this;
                _p.OnPropertyChanged(_name);
            }

            public void Release() {
                var p = _p;
                if (p != null) {
                    _p = null;
                    p.OnPropertyChanged(_name);
                }
                ValueChanged = null;
            }

            public string name {
                get {
                    return this._name;
                }
            }

            public float value {
                get {
                    return this._value;
                }
                set {
                    // Compares exactly. Because NaN != NaN is true, assigning NaN always counts as
                    // a change and raises events.
                    if (_value != value) {
                        _value = value;
                        if (_p != null) {
                            _p.OnPropertyChanged(_name);
                            if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Integer version of StringRef, with the same register, release and notify rules.
        /// </summary>
        public class IntegerRef {

            private RefProperties _p;
            public event EventHandler ValueChanged;
            
            private string _name;
            private int _value;

            public IntegerRef(RefProperties p, string name, int value) {
                _p = p;
                _name = name;
                _value = value;
                // Replaces any integer entry already stored under this name in the owner's table.
                _p._itable[_name] =this;
                _p.OnPropertyChanged(_name);
            }

            /// <summary>
            /// Detaches before raising, so the owner gets exactly one event. A second call raises
            /// nothing.
            /// </summary>
            public void Release() {
                var p = _p;
                if (p != null) {
                    _p = null;
                    p.OnPropertyChanged(_name);
                }
                ValueChanged = null;
            }

            public string name {
                get {
                    return this._name;
                }
            }

            public int value {
                get {
                    return this._value;
                }
                set {
                    // Acts only when the value differs. The owner's event and then ValueChanged
                    // are raised only while the object is still attached.
                    if (_value != value) {
                        _value = value;
                        if (_p != null) {
                            _p.OnPropertyChanged(_name);
                            if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
                        }
                    }
                }
            }

        }

    }

}
