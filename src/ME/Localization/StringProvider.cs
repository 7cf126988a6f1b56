/*
 * Loads and caches localized string bundles for the current language, and answers lookups through
 * static helpers that all use one shared instance. A bundle is loaded on first request into a
 * StringBundle, first from the current language and then from "xx", through the parser. Changing
 * the language reloads every cached bundle in place, sends OnLocalizationChanged to active objects
 * with the tag, and raises LocalizationChanged. Names are split at the separator into a table
 * prefix and a key, and a leading "{name}" picks a bundle other than "common".
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace ME.Localization {
    [LuaInterface.LuaBind]
    public class StringProvider {
        public const string Default = "common";
        public const string InvokeMethod = "OnLocalizationChanged";

        /// <summary>
        /// Created by the static constructor; every static LoadString, T and FindString call goes
        /// through it.
        /// </summary>
        private static StringProvider _shared;

        private string _tagName;

        private string _rootpath;
        private IParser _parser;

        private string _lang;
        private int _langIndex;
        private string[] _langs;

        private Dictionary<string, StringBundle> _bundles = new Dictionary<string, StringBundle>();
        private char _seperator = '/';

        /// <summary>
        /// When set, it replaces asset loading: it is called with the root path, the language and
        /// the bundle name, and returns the raw text to parse.
        /// </summary>
        public Func<string, string, string, string> TextLoader;

        /// <summary>
        /// A null parser means an XmlParser with '/' is built each time text is parsed.
        /// </summary>
        public StringProvider() : this("data/string", new string[] { "cn" }, "Localization", null) {
        }

        public StringProvider(string root_path, string[] langs, string tag, IParser parser) {
            _rootpath = root_path;
            _langs = langs;
            _langIndex = 0;
            // A null or empty language array leaves the current language null.
            _lang = (langs != null && langs.Length > 0) ? langs[0] : null;

            _parser = parser;
            _tagName = tag;
        }

        public static event EventHandler LocalizationChanged;
        public string tagName {
            get { return _tagName; }

            // Changing the tag at once notifies active objects that carry the new tag.
            set {
                if (_tagName != value) {
                    _tagName = value;
                    SendMessage(_tagName);
                }
            }
        }

        public IParser parser {
            get { return _parser; }

            set { _parser = value; }
        }

        public char seperator {
            get { return _seperator; }

            set { _seperator = value; }
        }

        public string language {
            get { return _lang; }

            // A known language selects its index; an unknown one is appended. For example, {"cn"}
            // set to "en" becomes {"cn","en"} with index 1. Both paths reload.
            set {
                if (_lang != value) {
                    var len = _langs.Length;
                    for (int i = 0; i < len; ++i) {
                        if (_langs[i] == value) {
                            _langIndex = i;
                            _lang = value;
                            _Reload();
                            return;
                        }
                    }

                    var langs = new string[len + 1];
                    Array.Copy(_langs, langs, len);
                    langs[len] = value;
                    _langs = langs;
                    _lang = value;
                    _langIndex = len;
                    _Reload();
                }
            }
        }

        public int languageIndex {
            get { return _langIndex; }

            set {
                // The same index or one outside the array is ignored, and nothing reloads.
                if (_langIndex != value && value >= 0 && value < _langs.Length) {
                    _langIndex = value;
                    _lang = _langs[value];
                    _Reload();
                }
            }
        }

        public string[] languages {
            get { return _langs; }

            // Keeps the current language when the new array contains it, and otherwise switches to
            // the first entry. Unlike the other language setters, it does not reload cached
            // bundles.
            set {
                if (_langs != value && value != null && value.Length > 0) {
                    _langs = value;

                    _langIndex = -1;
                    var len = _langs.Length;
                    for (int i = 0; i < len; ++i) {
                        if (_langs[i] == _lang) {
                            _langIndex = i;
                            break;
                        }
                    }

                    if (_langIndex == -1) {
                        _langIndex = 0;
                        _lang = _langs[0];
                    }
                }
            }
        }

        public static StringProvider g {
            get { return _shared; }
        }

        static StringProvider() {
            _shared = new StringProvider();
        }

        [LuaInterface.NoToLua]
        public static void OnMemorySuppress(EMemoryDrainType type) {
            if (_shared != null) {
                _shared.Clear();
            }
        }

        public void Clear() {
            _bundles.Clear();
        }

        /// <summary>
        /// Splits at the last separator. For example, "ui/menu/start" gives prefix "ui/menu" and
        /// key "start", and a name with no separator reads the top-level table.
        /// </summary>
        public static string LoadString(string bundleName, string name) {
            StringBundle bundle = _shared._GetBundle(bundleName);
            if (bundle == null) {
                return string.Empty;
            }

            // The default parser joins nested bundle names with '/', so this split matches its
            // table paths only while the separator is '/'.
            int idx = name.LastIndexOf(_shared._seperator);
            if (idx >= 0) {
                string prefix = name.Substring(0, idx);
                string newname = name.Substring(idx + 1);
                return bundle.Find(prefix, newname);
            } else {
                return bundle.Find(null, name);
            }
        }

        /// <summary>
        /// Here the prefix is used as the table path exactly as given.
        /// </summary>
        public static string LoadString(string bundleName, string prefix, string name) {
            var bundle = _shared._GetBundle(bundleName);
            return bundle != null ? bundle.Find(prefix, name) : string.Empty;
        }

        public static string T(string bundleName, string cname) {
            return LoadString(bundleName, cname);
        }

        public static string T(string bundleName, string prefix, string cname) {
            return LoadString(bundleName, prefix, cname);
        }

        /// <summary>
        /// "{ui}menu/start" reads "menu/start" from bundle "ui". "{}x" gives an empty bundle name,
        /// which _GetBundle maps to "common". Without a '}' the whole string is looked up in
        /// "common". Null or empty input is returned unchanged.
        /// </summary>
        public static string FindString(string cname) {
            if (string.IsNullOrEmpty(cname)) {
                return cname;
            }

            if (cname[0] == '{') {
                int idx = cname.IndexOf('}');
                if (idx > 0) {
                    string bundle = cname.Substring(1, idx - 1);
                    string name = cname.Substring(idx + 1);
                    return LoadString(bundle, name);
                }
            }

            return LoadString(Default, cname);
        }

        /// <summary>
        /// Same "{bundle}" rule as above, applied to the prefix: "{ui}menu" with "start" reads
        /// table "menu" of bundle "ui".
        /// </summary>
        public static string FindString(string prefix, string name) {
            if (string.IsNullOrEmpty(prefix)) {
                return FindString(name);
            }

            if (prefix[0] == '{') {
                int idx = prefix.IndexOf('}');
                if (idx > 0) {
                    string bundle = prefix.Substring(1, idx - 1);
                    string realpx = prefix.Substring(idx + 1);
                    return LoadString(bundle, realpx, name);
                }
            }

            return LoadString(Default, prefix, name);
        }

        public void SendMessage() {
            SendMessage(_tagName);
        }

        /// <summary>
        /// Only objects active in the hierarchy get the message. DontRequireReceiver lets objects
        /// without OnLocalizationChanged pass silently.
        /// </summary>
        public void SendMessage(string tag) {
            var objs = GameObject.FindGameObjectsWithTag(tag);
            var len = objs.Length;
            for (int i = 0; i < len; ++i) {
                var go = objs[i];
                if (go.activeInHierarchy) {
                    go.SendMessage(InvokeMethod, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        /// <summary>
        /// Bundles are refilled in place, so StringBundle instances already held elsewhere show the
        /// new language. Listeners are notified after all bundles are loaded.
        /// </summary>
        private void _Reload() {
            foreach (var pair in _bundles) {
                var name = pair.Key;
                var bundle = pair.Value;
                if (bundle != null) {
                    _LoadAsset(bundle, name);
                }
            }

            SendMessage(_tagName);

            if (LocalizationChanged != null) {
                LocalizationChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A null or empty name means "common". A new bundle is cached before loading, so a load
        /// that yields no text still leaves an empty cached bundle.
        /// </summary>
        private StringBundle _GetBundle(string name) {
            if (string.IsNullOrEmpty(name)) {
                return _GetBundle(Default);
            }

            StringBundle bundle;
            if (_bundles.TryGetValue(name, out bundle)) {
                return bundle;
            }

            var newBundle = new StringBundle();
            _bundles[name] = newBundle;
            bundle = newBundle;
            _LoadAsset(bundle, name);
            return bundle;
        }

        /// <summary>
        /// Loads the current language first and then "xx". Because AddString overwrites, any key
        /// present in "xx" replaces the language's value.
        /// </summary>
        private void _LoadAsset(StringBundle bundle, string name) {
            bundle.Clear();
            _LoadFromAsset(bundle, _lang, name);
            _LoadFromAsset(bundle, "xx", name);
        }

        private void _LoadFromAsset(StringBundle bundle, string lang, string name) {
            string text = string.Empty;
			if (TextLoader != null) {
                text = TextLoader(_rootpath, lang, name);
            } else {
                // With the defaults this builds "data/string/cn/common" for bundle "common".
                string path = string.Format("{0}/{1}{2}{3}", _rootpath, lang, _seperator, name);
                using (var reader = new ME.Assets.AssetReader<TextAsset>(path)) {
                    try {
                        var data = reader.GetObject();
                        if (data != null) {
                            text = data.text;
                        }
                    } catch (Exception ex) {
	                    // A failed asset load is logged only in debug builds, and the text stays
	                    // empty.
	                    if (Debug.isDebugBuild) {
		                    Debug.LogError(ex);
	                    }
                    }
                }
            }

            // Empty text skips parsing, so lookups in that bundle return empty strings.
            if (!string.IsNullOrEmpty(text)) {
                (_parser ?? new XmlParser('/')).Parse(bundle, ME.Utils.Converter.StripBOM(text));
            }
        }
    }
}
