/*
 * Replaces the text of child Text components with localised strings, using each label's original
 * text as its key. The keys are captured once, on the first refresh after game data is ready, and
 * reused on every later localisation change, because the labels' text gets overwritten. A refresh
 * runs on enable and on each LocalizationChanged event while enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace ME.Localization
{
    public class StringBindings : MonoBehaviour
    {
        public string[] bundle;
        /// <summary>
        /// prefix[j] pairs with bundle[j] and may be shorter than bundle.
        /// </summary>
        public string[] prefix;

        private Text[] texts;
        private List<string> strings;   //原始文本

        void OnEnable()
        {
            OnLocalizationChanged();
            StringProvider.LocalizationChanged += _OnLocalizationChanged;
        }

        void OnDisable()
        {
            StringProvider.LocalizationChanged -= _OnLocalizationChanged;
        }

        private void _OnLocalizationChanged(object ob, EventArgs ar)
        {
            OnLocalizationChanged();
        }

        private void OnLocalizationChanged()
        {
            // Until game data is ready nothing is captured or changed; the next chance is the next
            // enable or localisation change.
            if (!GameData.isReady)
            {
                return;
            }
            if (texts == null)
            {
                // Includes inactive children, so hidden labels are localised too.
                texts = GetComponentsInChildren<Text>(true);
                strings = new List<string>();
                for (int i = 0; i < texts.Length; i++)
                {
                    strings.Add(texts[i].text);
                }
            }
            for (int i = 0; i < texts.Length; i++)
            {
                Text label = texts[i];
                //只处理归属于自己的文本
                if (label.GetComponentInParent<StringBindings>() != this)
                {
                    continue;
                }
                string key = strings[i];
                if (string.IsNullOrEmpty(key))
                {
                    continue;
                }
                if (key[0] == '@')
                {
                    // Bundles are tried in order, each first with its prefix and then without,
                    // stopping at the first non-empty result; e.g. bundle {"ui","common"} with
                    // prefix {"login"} tries ui with login, then ui, then common.
                    for (int j = 0; j < bundle.Length; j++)
                    {
                        if (prefix.Length > j)
                        {
                            label.text = StringProvider.LoadString(bundle[j], prefix[j], key);
                        }
                        if (prefix.Length <= j || string.IsNullOrEmpty(label.text))
                        {
                            label.text = StringProvider.LoadString(bundle[j], key);
                        }
                        if (!string.IsNullOrEmpty(label.text))
                        {
                            break;
                        }
                    }
                }
                else if (key[0] == '{')
                {
                    // A key starting with '{' always replaces the text, even with an empty result;
                    // any other key keeps its text unless a string is found.
                    label.text = StringProvider.FindString(key);
                }
                else
                {
                    string found = StringProvider.FindString(key);
                    if (!string.IsNullOrEmpty(found))
                    {
                        label.text = found;
                    }
                }
            }
        }
    }
}
