/*
 * Named property store with typed float, integer and string access; it is serializable through
 * ISerializable and raises PropertyChanged. Each type has Try getters, default-value getters,
 * plain getters, Has checks, setters that return a value, and iteration. Add exists only for the
 * two numeric types.
 */
using System;

namespace ME.Utils
{
    public interface IProperties : ME.Net.Serialization.ISerializable
    {
        event EventHandler<PropertyChangedEventArgs> PropertyChanged;

        int count { get; }

        void Delete(string name);

        /// <summary>
        /// Each ForEach comes as a Func overload, which returns a value per entry, and an Action
        /// overload, which returns nothing.
        /// </summary>
        void ForEachFloat(Func<string, float, float> cb);
        void ForEachInteger(Func<string, int, int> cb);
        void ForEachString(Func<string, string, string> cb);

        void ForEachFloat(Action<string, float> cb);
        void ForEachInteger(Action<string, int> cb);
        void ForEachString(Action<string, string> cb);

        bool TryGetFloat(string name, out float value);
        bool TryGetInteger(string name, out int value);
        bool TryGetString(string name, out string value);

        /// <summary>
        /// These overloads take a fallback value to use when the name has no value.
        /// </summary>
        float GetFloat(string name, float defaultValue);
        int GetInteger(string name, int defaultValue);
        string GetString(string name, string defaultValue);

        float GetFloat(string name);
        int GetInteger(string name);
        string GetString(string name);

        bool HasFloat(string name);
        bool HasInteger(string name);
        bool HasString(string name);

        float AddFloat(string name, float value);
        int AddInteger(string name, int value);

        float SetFloat(string name, float value);
        int SetInteger(string name, int value);
        string SetString(string name, string value);
    }
}
