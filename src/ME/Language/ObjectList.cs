/*
 * Holds an ordered list of values tied to a file path. Subclasses implement Open to fill the list
 * through AddValue, and readers walk it with GetValue or ForEach.
 */
using System;
using System.Collections.Generic;

namespace ME.Language
{
    /// <summary>
    /// An ordered list of objects read from the file at path; Open loads it.
    /// </summary>
    public abstract class ObjectList<T>
    {
        private readonly List<T> _values = new List<T>();

        public ObjectList(string path)
        {
            this.path = path;
        }

        public string path
        {
            get; private set;
        }

        public int size
        {
            get { return _values.Count; }
        }

        public abstract ObjectList<T> Open();

        public T GetValue(int index)
        {
            // An index below zero, or at or past size, returns default(T) instead of throwing; for
            // reference types that is null.
            return (index >= 0 && index < _values.Count) ? _values[index] : default(T);
        }

        public void AddValue(T value)
        {
            _values.Add(value);
        }

        public void ForEach(Action<T> action)
        {
            for (int i = 0; i < _values.Count; ++i)
            {
                action(_values[i]);
            }
        }

        public void Clear()
        {
            _values.Clear();
        }
    }
}
