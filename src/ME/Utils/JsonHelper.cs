/*
 * Reads JSON with LitJson and Unity's JsonUtility. ParseAsDictionary walks the tokens and passes
 * each property name, with the value token right after it, to a callback. Its second overload
 * gathers those pairs into a dictionary, where the last duplicate wins. FromJsonArray and
 * ToJsonArray go through a serializable wrapper, because JsonUtility works on objects rather than
 * bare top-level arrays.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ME.Data.Json;
using LitJson;

namespace ME.Utils
{
    public static class JsonHelper
    {
        public static void ParseAsDictionary(string text, Action<string, object> onRead)
        {
            if (string.IsNullOrEmpty(text)) return;

            JsonReader jr = new JsonReader(Converter.StripBOM(text));
            try
            {
                while (jr.Read())
                {
                    // Property names from every nesting level go to the same callback, so nested
                    // keys share one flat space.
                    if (jr.Token == JsonToken.PropertyName)
                    {
                        string key = (string)jr.Value;
                        jr.Read();
                        object val = jr.Value;
                        onRead(key, val);
                    }
                }

                jr.Close();
            }
            catch (Exception e)
            {
                // Logs the text, then the index and code of each control character, to help find
                // what broke parsing. The callback may already have run for earlier keys.
                Debug.LogError(text);
                for (int i = 0; i < text.Length; i++)
                {
                    if (Char.IsControl(text, i))
                    {
                        Debug.LogWarning(i + ":" + (int)text[i]);
                    }
                }
                Debug.LogError(e);
            }
        }

        public static Dictionary<string, object> ParseAsDictionary(string text)
        {
            if (string.IsNullOrEmpty(text)) return null;

            var dict = new Dictionary<string, object>();
            ParseAsDictionary(text, (key, value) =>
            {
                dict[key] = value;
            });
            return dict;
        }

        public static T[] FromJsonArray<T>(string json)
        {
            // Expects JSON shaped like {"array":[...]}, matching the wrapper's field name.
            Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
            return wrapper.array;
        }

        public static string ToJsonArray<T>(T[] inst)
        {
            Wrapper<T> wrapper = new Wrapper<T>();
            wrapper.array = inst;
            return JsonUtility.ToJson(wrapper);
        }

        [Serializable]
        private class Wrapper<T>
        {
            public T[] array;
        }
    }
}
