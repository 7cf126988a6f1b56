using System.Collections.Generic;

namespace ME.Utils
{
    public static class DictionaryEx
    {
        /// <summary>
        /// The value under key, or the type's default when the key is absent.
        /// </summary>
        public static TValue GetValue<TKey, TValue>(this Dictionary<TKey, TValue> self, TKey key)
        {
            TValue value;
            return self.TryGetValue(key, out value) ? value : default(TValue);
        }
    }
}
