/*
 * Holds the strings of one localization bundle: a top-level table plus tables keyed by path, which
 * are created on first request. Lookups can chain through aliases.
 */
using System.Collections.Generic;

namespace ME.Localization {
    public class StringBundle {
        private Dictionary<string, StringTable> _tables = new Dictionary<string, StringTable>();
        private StringTable _topLevel = new StringTable();

        public StringTable top {
            get { return _topLevel; }
        }

        public StringTable GetTable(string path) {
            StringTable table = null;
            if (_tables.TryGetValue(path, out table)) {
                return table;
            }

            var newTable = new StringTable();
            _tables[path] = newTable;
            return newTable;
        }

        public string Find(string prefix, string name) {
            StringTable table = null;
            // A null prefix, or one with no table, falls back to the top-level table. A missing
            // key yields an empty string.
            var origin = prefix != null && _tables.TryGetValue(prefix, out table) ? 
                                table.FindString(name) : 
                                _topLevel.FindString(name);
            
            // A value starting with '$' names another key, looked up again with the same prefix,
            // so "$ok" resolves to whatever "ok" holds.
            return origin.StartsWith("$") ? Find(prefix, origin.Substring(1)) : origin;
        }

        /// <summary>
        /// Tables are emptied but stay registered, so GetTable keeps returning the same instances.
        /// </summary>
        public void Clear() {
            _topLevel.Clear();
            foreach (var pair in _tables) { pair.Value.Clear(); }
        }
    }
}
