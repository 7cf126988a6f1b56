/*
 * Gives each subclass T one shared instance, which is created with new T() on the first access to
 * Instance and reused afterwards.
 */
using UnityEngine;

namespace ME {

    // do not need depency in MonoBehaviour
    public class Singleton<T> where T : Singleton<T>, new() {

        static T _ssqi;
        public static T Instance {
            get {
                if (_ssqi == null) {
                    _ssqi = new T();
                }
                return _ssqi;
            }
        }
    }
}
