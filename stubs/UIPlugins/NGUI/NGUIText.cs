// Stands in for NGUI's NGUIText (UI plug-in): lays text out as one quad per character, left to
// right and line under line, in the settings a label hands it. Glyph sizes are plain: a wide
// (CJK) character is fontSize wide, any other half that.
using UnityEngine;

public static class NGUIText
{
    public static UIFont bitmapFont;
    public static Font dynamicFont;
    public static int fontSize = 16;
    public static float spacingX = 0f;
    public static float spacingY = 0f;
    public static Color tint = Color.white;

    public static float GlyphWidth(char ch)
    {
        return (ch >= '\u2E80' ? fontSize : fontSize * 0.5f) + spacingX;
    }

    public static Vector2 CalculatePrintedSize(string text)
    {
        if (string.IsNullOrEmpty(text))
            return Vector2.zero;
        float maxX = 0f;
        float x = 0f;
        int lines = 1;
        for (int i = 0; i < text.Length; i++)
        {
            char ch = text[i];
            if (ch == '\n')
            {
                maxX = Mathf.Max(maxX, x);
                x = 0f;
                lines++;
                continue;
            }
            if (ch < ' ')
                continue;
            x += GlyphWidth(ch);
        }
        maxX = Mathf.Max(maxX, x);
        return new Vector2(maxX, lines * fontSize + (lines - 1) * spacingY);
    }

    /// <summary>
    /// Appends four vertices per visible character: bottom-left, top-left, top-right,
    /// bottom-right, with the first line's top at y = 0.
    /// </summary>
    public static void Print(string text, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        if (string.IsNullOrEmpty(text))
            return;
        Color32 c = tint;
        float x = 0f;
        float y = 0f;
        for (int i = 0; i < text.Length; i++)
        {
            char ch = text[i];
            if (ch == '\n')
            {
                x = 0f;
                y -= fontSize + spacingY;
                continue;
            }
            if (ch < ' ')
                continue;
            float w = GlyphWidth(ch) - spacingX;
            if (ch != ' ')
            {
                verts.Add(new Vector3(x, y - fontSize, 0f));
                verts.Add(new Vector3(x, y, 0f));
                verts.Add(new Vector3(x + w, y, 0f));
                verts.Add(new Vector3(x + w, y - fontSize, 0f));
                uvs.Add(new Vector2(0f, 0f));
                uvs.Add(new Vector2(0f, 1f));
                uvs.Add(new Vector2(1f, 1f));
                uvs.Add(new Vector2(1f, 0f));
                cols.Add(c);
                cols.Add(c);
                cols.Add(c);
                cols.Add(c);
            }
            x += w + spacingX;
        }
    }
}
