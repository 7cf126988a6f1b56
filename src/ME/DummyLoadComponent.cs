/*
 * Load entry with no work of its own. It stays active until Close is called, and it always reports
 * an empty name and zero progress.
 */
using UnityEngine;

namespace ME
{
    
    public class DummyLoadComponent : ILoadEntry
    {
        private bool _close;
        private string _name = string.Empty;

        bool ILoadEntry.Update(float deltaTime)
        {
            return !this._close;
        }

        void ILoadEntry.Begin()
        {}

        void ILoadEntry.End()
        {
        }

        /// <summary>
        /// May be called at any time. The next Update then returns false, which ends the entry.
        /// </summary>
        public void Close()
        {
            _close = true;
        }

        string ILoadEntry.name
        {
            get{ return this._name;}
        }

        float ILoadEntry.progress
        {
            get{ return 0f;}
        }
    }
}
