/*
 * Carries the name of a changed property to listeners, with null meaning many entries may have
 * changed at once.
 */
namespace ME.Utils {
    public class PropertyChangedEventArgs : System.EventArgs {
        private string _name;

        public PropertyChangedEventArgs(string name) {
            this._name = name;
        }

        private static PropertyChangedEventArgs _shared = new PropertyChangedEventArgs(null);

        public string name {
            get {
                return _name;
            }
        }

        /// <summary>
        /// Reuses one shared instance, so a handler must read name during the call and must not
        /// keep the args object.
        /// </summary>
        public static PropertyChangedEventArgs Create(string name) {
            _shared._name = name;
            return _shared;
        }

    }
}
