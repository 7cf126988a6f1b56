/*
 * Hands out GUIStyle objects cached by font, alignment, size, font style and rich-text flag. The
 * cache holds them through weak references, so a style nobody else keeps can be collected. A
 * request with matching settings returns the same instance, so any change a caller makes to a
 * returned style is seen by every caller that receives it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ME.Utils
{
    public static class GUIStyleProvider
    {
        private static GUIStyle _cstyle = new GUIStyle();
        private static List<System.WeakReference> _style_pool = new List<System.WeakReference>();

        public static GUIStyle guiStyle
        {
            get
            {
                return _cstyle;
            }
        }

        public static GUIStyle RequestGUIStyle()
        {
            // The defaults are the shared style's font, upper-left alignment, size 14, normal font
            // style and rich text off.
            return RequestGUIStyle(_cstyle.font, TextAnchor.UpperLeft, 14, FontStyle.Normal, false);
        }

        public static GUIStyle RequestGUIStyle(TextAnchor alignment, int fontSize, FontStyle fontStyle, bool richText)
        {
            return RequestGUIStyle(_cstyle.font, alignment, fontSize, fontStyle, richText);
        }

        public static GUIStyle RequestGUIStyle(Font font, TextAnchor alignment, int fontSize, FontStyle fontStyle, bool richText)
        {
            int idx = -1;
            List<System.WeakReference> pool = _style_pool;
            for (int i = 0; i < pool.Count; ++i)
            {
                System.WeakReference res = pool[i];
                if (res.IsAlive)
                {
                    GUIStyle style = (GUIStyle)res.Target;
                    if (style.font == font && style.alignment == alignment &&
                        style.fontSize == fontSize && style.fontStyle == fontStyle &&
                        style.richText == richText)
                    {
                        return style;
                    }
                }
                else
                {
                    // idx ends on the last collected slot found, and that slot is refilled instead
                    // of growing the list.
                    idx = i;
                }
            }

            // Only newly created styles get white text and no word wrap; a matched style is
            // returned in whatever state it is in.
            GUIStyle newStyle = new GUIStyle();
            newStyle.normal.textColor = Color.white;
            newStyle.wordWrap = false;
            newStyle.richText = richText;

            newStyle.font = font;
            newStyle.alignment = alignment;
            newStyle.fontSize = fontSize;
            newStyle.font = font;
            newStyle.fontStyle = fontStyle;
            newStyle.richText = richText;

            if (idx < 0)
            {
                pool.Add(new System.WeakReference(newStyle));
            }
            else
            {
                pool[idx].Target = newStyle;
            }

            return newStyle;
        }
    }
}
