/*
 * Maps keys to strings for one table. Adding an existing key overwrites it, and a missing key
 * reads back as an empty string rather than null.
 */
using System.Collections.Generic;

namespace ME.Localization {
    public class StringTable {
        private Dictionary<string, string> _values = new Dictionary<string, string>();

        public void AddString(string name, string value) {
            _values[name] = value;
        }

        public string FindString(string path) {
            string value = null;
            return _values.TryGetValue(path, out value) ? value : string.Empty;
        }

        public void Clear() {
            _values.Clear();
        }
    }
}
