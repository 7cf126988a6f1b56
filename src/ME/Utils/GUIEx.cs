/*
 * Draws a label with a one-pixel outline: the text is drawn at eight surrounding offsets in the
 * outline color, then once in place in the text color.
 */
using UnityEngine;

namespace ME.Utils
{
    public static class GUIEx
    {
        public static Rect Offset(Rect o, float x, float y)
        {
            return new Rect(o.x + x, o.y + y, o.width, o.height);
        }

        public static void OutlineLabel(string text, GUIStyle style, Rect pos, Color textColor, Color outlineColor)
        {
            GUI.color = outlineColor;
            GUI.Label(Offset(pos, -1f, -1f), text, style);
            GUI.Label(Offset(pos, -1f, -0f), text, style);
            GUI.Label(Offset(pos, -1f, 1f), text, style);
            GUI.Label(Offset(pos, 1f, -1f), text, style);
            GUI.Label(Offset(pos, 1f, -0f), text, style);
            GUI.Label(Offset(pos, 1f, 1f), text, style);
            GUI.Label(Offset(pos, -0f, -1f), text, style);
            GUI.Label(Offset(pos, -0f, 1f), text, style);
            // GUI.color is left at textColor on return, so later GUI calls in the same pass are
            // tinted with it.
            GUI.color = textColor;
            GUI.Label(Offset(pos, -0f, -0f), text, style);
        }
    }
}
