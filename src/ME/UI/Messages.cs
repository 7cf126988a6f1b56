/*
 * Shows up to four toast messages stacked above one another, reusing a pool of MessageItemUI
 * objects. Awake records the instance for the static Show, Info, Warning and Error calls, fills
 * the pool to four items from the template and trims any extra. Each static call ignores null or
 * empty text and does nothing before Awake. GetOne retires the oldest visible item when four are
 * showing, takes an item from the pool or instantiates one when the pool is empty, fills it, and
 * re-stacks every visible item.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ME.UI;

namespace ME.UI
{
    public class Messages : MonoBehaviour
    {
        /// <summary>
        /// Number of toasts kept visible, and of pooled items prepared in Awake.
        /// </summary>
        private int _max = 4;

        private float _gapY;
        
        public static Messages instance;

        public MessageItemUI itemTemplate;

        public List<MessageItemUI> notUse;

        private List<MessageItemUI> _isUsing = new List<MessageItemUI>();

        public int fontSize = 24;

        public float gapY = 6.0f;

        private void Awake()
        {
            instance = this;

            if (itemTemplate != null)
            {
                for (int i = 0; i < _max; ++i)
                {
                    MessageItemUI item;
                    if (i >= notUse.Count)
                    {
                        item = GameObject.Instantiate(itemTemplate);

                        item.transform.SetParent(transform);
                        item.transform.localScale = Vector3.one;

                        notUse.Add(item);
                    }
                    else
                    {
                        item = notUse[i];
                    }
                   
                    item.SetFontSize(fontSize);
                }
            }
            else
            {
                Debug.LogError("没有消息模板");
            }

            // Removes items past index _max one at a time, always at index _max, so a list of 6
            // shrinks to 4; shorter lists are untouched.
            for (int i = notUse.Count, j = _max; j < i; ++j)
            {
                notUse.RemoveAt(_max);
            }

            // Row height is font size plus spacing: 24 + 6 = 30 with the defaults.
            _gapY = fontSize + gapY;
        }

        public static void Clear()
        {
            if(instance != null)
            {
                instance._Reset();
            }
        }

        public static void Show(string msg)
        {
            if(instance != null && !string.IsNullOrEmpty(msg))
            {
                instance.GetOne(msg, EMessageType.Info);
            }
        }

        public static void Info(string msg)
        {
            if(instance != null && !string.IsNullOrEmpty(msg))
            {
                instance.GetOne(msg, EMessageType.Info);
            }
        }

        public static void Warning(string msg)
        {
            if (instance != null && !string.IsNullOrEmpty(msg))
            {
                instance.GetOne(msg, EMessageType.Warning);
            }
        }

        public static void Error(string msg)
        {
            if (instance != null && !string.IsNullOrEmpty(msg))
            {
                instance.GetOne(msg, EMessageType.Error);
            }
        }

        public static void Show(string msg, EMessageType type)
        {
            if (instance != null && !string.IsNullOrEmpty(msg))
            {
                instance.GetOne(msg, type);
            }
        }

        public static void ShowError(string name)
        {
            if (instance != null && !string.IsNullOrEmpty(name))
            {
                // Looks the name up through Strings.Error and shows nothing when that yields empty
                // text.
                string text = Strings.Error(name);
                if (!string.IsNullOrEmpty(text))
                {
                    instance.GetOne(text, EMessageType.Error);
                }
            }
        }

        private void _Reset()
        {
            for (int i = _isUsing.Count, j = 0; j < i; ++j)
            {
                
            }
        }

        private void AutoSort()
        {
            for (int i = _isUsing.Count, j = 0; j < i; ++j)
            {
                MessageItemUI item = _isUsing[j];
                // The newest item, last in the list, sits at 0 and older ones sit higher. For
                // example, three items with a 30 gap go to 60, 30 and 0, each sliding up one row.
                item.Up(_gapY, (i - 1 - j) * _gapY);
            }
        }

        private void GetOne(string msg, EMessageType type)
        {
            if(_isUsing.Count >= _max)
            {
                MessageItemUI item0 = _isUsing[0];
                // The oldest item goes back to the end of the pool, so when the pool is otherwise
                // empty it is reused at once for the new message.
                Disappear(item0);
            }

            MessageItemUI item;
            if(0 < notUse.Count)
            {
                item = notUse[0];
                notUse.RemoveAt(0);
            }
            else
            {
                item = GameObject.Instantiate(itemTemplate);
                item.transform.SetParent(transform);
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
            }
            item.SetInfo(msg, type);
            _isUsing.Add(item);

            AutoSort();
        }

        public void Disappear(MessageItemUI item)
        {
            _isUsing.Remove(item);
            notUse.Add(item);
        }
    }
}
