/*
 * Keeps each value together with a second, encoded copy. get checks the pair and, when they
 * disagree, logs in debug builds and quits the application; value() returns the raw field without
 * checking.
 */
using UnityEngine;

namespace ME {
    public struct ShadowInteger {

        int _value;
        int _shadow;

        public int value() { return _value; }

        public int get() {
			// The shadow holds the bitwise complement, so set(5) stores 5 and -6.
			if (_value != ~_shadow) {
				if (Debug.isDebugBuild) {
					Debug.LogError("叫你丫作弊, 马上删你号");
				}
                Application.Quit();
			}
            return _value;
        }

        public void set(int value) {
            _value = value;
			_shadow = ~value;
        }
    }

	public struct ShadowFloat {
		
		float _value;
		double _shadow;
		
		public float value() { return _value; }

		public float get() {
			if (_value != (float)_shadow) {
				if (Debug.isDebugBuild) {
					Debug.LogError("叫你丫作弊, 马上删你号");
				}
				Application.Quit();
			}
			return _value;
		}
		
		public void set(float value) {
			_value = value;
			_shadow = value;
		}
	}

	// warn: T is string well be slow
	public struct ShadowValue<T> {

		T _value;
		string shadow;

		public T value() { return _value; }

		public T get() {

			// Before any set, the first get records the default value's text as the shadow instead
			// of checking.
			if (shadow == null) {
				T d = default(T);
				shadow = d == null ? null : d.ToString();
			} else {

                // warn: string is alloc memory
                if (_value.ToString() != shadow) {
					if (Debug.isDebugBuild) {
						Debug.LogError("叫你丫作弊, 马上删你号");
					}
					Application.Quit();
				}

			}
			return _value;
		}

		public void set(T val) {
			_value = val;
			shadow = val.ToString();
		}
	}
}
