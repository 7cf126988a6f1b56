/*
 * Counts references starting at one. Each RemoveReference that leaves the count at zero calls
 * Release, and extra removals clamp the count at zero and log an error.
 */
using UnityEngine;

namespace ME
{
    public abstract class ReferencedObject
    {
        long _ref_count	= 1;

        public long referencedCount { get { return _ref_count; } }

        protected abstract void Release();

        public void AddReference() {
            _ref_count++;
        }

        public void RemoveReference() {
            _ref_count--;

            if (_ref_count < 0) {
                _ref_count = 0;
                Debug.LogError("not balanced reference");
            }

            if (_ref_count == 0) {
                Release();
            }
        }
    }

}
