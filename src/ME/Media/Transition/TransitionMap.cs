/*
 * Holds a list of named transitions of one value type and routes name-based calls to them by
 * linear search. Add does not check names for uniqueness: SetValue and GetValue act on the first
 * match only, while FlushValue(name) flushes every match. Update steps every transition once per
 * call.
 */
using System.Collections.Generic;

namespace ME.Media.Transition {
    public class TransitionMap<T> {

        List<ITransitionValue<T>> _values = new List<ITransitionValue<T>>();

        public TransitionMap() {}

        public void Add(ITransitionValue<T> sc) {
            this._values.Add(sc);
        }

        /// <summary>
        /// Both the name and the runtime type must match; an item with the right name but another
        /// type is passed over and the search continues.
        /// </summary>
        public V GetTransition<V>(string name) where V : class, ITransitionValue<T> {
            var size = this._values.Count;
            for (int i = 0; i < size; i++) {
                var item = this._values[i];
                if (item.name == name && item is V) {
                    return item as V;
                }
            }
            return null;
        }

        public void FlushValue() {
            var size = this._values.Count;
            for (int i = 0; i < size; i++) {
                var item = this._values[i];
                item.Flush();
            }
        }

        public void FlushValue(string name) {
            var size = this._values.Count;
            for (int i = 0; i < size; i++) {
                var item = this._values[i];
                if (item.name == name) {
                    item.Flush();
                }
            }
        }

        public bool SetValue(string name, T value) {
            var size = this._values.Count;
            for (int i = 0; i < size; i++) {
                var item = this._values[i];
                if (item.name == name) {
                    item.value = value;
                    return true;
                }
            }
            // False tells the caller that no transition has that name, so nothing changed.
            return false;
        }

        public T GetValue(string name) {
            var size = this._values.Count;
            for (int i = 0; i < size; i++) {
                var item = this._values[i];
                if (item.name == name) {
                    return item.value;
                }
            }
            // An unknown name yields default(T), for example 0 for float, which cannot be told
            // apart from a stored zero.
            return default(T);
        }

        public void Update(float deltaTime) {
            var size = this._values.Count;
            for(int i = 0; i < size; i++) {
                var item = this._values[i];
                item.Update(deltaTime);
            }
        }
    }
}
