// Stands in for NGUI's widgets (UI plug-in): UIWidget with its colour and size, UILabel (text laid
// out by NGUIText, with shadow and outline copies), UISprite, UITexture, UISlider, UIAtlas and
// UIFont. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols);

    public OnPostFillCallback onPostFill;

    [HideInInspector][SerializeField] protected Color mColor = Color.white;
    [HideInInspector][SerializeField] protected int mWidth = 100;
    [HideInInspector][SerializeField] protected int mHeight = 100;
    [HideInInspector][SerializeField] protected int mDepth = 0;

    protected bool mChanged = true;

    public Color color
    {
        get { return mColor; }
        set
        {
            if (mColor != value)
            {
                mColor = value;
                mChanged = true;
            }
        }
    }

    public float alpha
    {
        get { return mColor.a; }
        set
        {
            Color c = mColor;
            c.a = value;
            color = c;
        }
    }

    /// <summary>
    /// The alpha it is shown with; no panel above it fades it further.
    /// </summary>
    public virtual float finalAlpha
    {
        get { return mColor.a; }
    }

    public virtual int width
    {
        get { return mWidth; }
        set
        {
            // Only the value is clamped and the flag set here; NGUI's width setter also honours an
            // aspect-ratio lock and anchors.
            if (mWidth != value)
            {
                mWidth = Mathf.Max(2, value);
                MarkAsChanged();
            }
        }
    }

    public virtual int height
    {
        get { return mHeight; }
        set
        {
            if (mHeight != value)
            {
                mHeight = Mathf.Max(2, value);
                MarkAsChanged();
            }
        }
    }

    public int depth
    {
        get { return mDepth; }
        // This only stores the value. In NGUI a new depth also moves the widget within its panel
        // and rebuilds the draw calls.
        set { mDepth = value; }
    }

    public bool hasChanged
    {
        get { return mChanged; }
    }

    /// <summary>
    /// This only sets the flag, whether the widget is active or not. NGUI's version does so only
    /// for an active widget, and it also marks the widget's draw call dirty.
    /// </summary>
    public virtual void MarkAsChanged()
    {
        mChanged = true;
    }

    /// <summary>
    /// Appends the widget's geometry to the buffers.
    /// </summary>
    public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
    }
}

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline
    }

    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight
    }

    [HideInInspector][SerializeField] protected Font mTrueTypeFont;
    [HideInInspector][SerializeField] protected UIFont mFont;
    [HideInInspector][SerializeField] protected string mText = "";
    [HideInInspector][SerializeField] protected int mFontSize = 16;
    [HideInInspector][SerializeField] protected Effect mEffectStyle = Effect.None;
    [HideInInspector][SerializeField] protected Color mEffectColor = Color.black;
    [HideInInspector][SerializeField] protected Vector2 mEffectDistance = Vector2.one;
    [HideInInspector][SerializeField] protected Overflow mOverflow = Overflow.ShrinkContent;
    [HideInInspector][SerializeField] protected int mSpacingX = 0;
    [HideInInspector][SerializeField] protected int mSpacingY = 0;

    public string text
    {
        get { return mText; }
        set
        {
            if (value == null)
                value = "";
            if (mText != value)
            {
                mText = value;
                MarkAsChanged();
            }
        }
    }

    public Font trueTypeFont
    {
        get { return mTrueTypeFont; }
        set { mTrueTypeFont = value; MarkAsChanged(); }
    }

    public UIFont bitmapFont
    {
        get { return mFont; }
        set { mFont = value; MarkAsChanged(); }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { mFontSize = Mathf.Clamp(value, 0, 256); MarkAsChanged(); }
    }

    public Effect effectStyle
    {
        get { return mEffectStyle; }
        set { mEffectStyle = value; MarkAsChanged(); }
    }

    public Color effectColor
    {
        get { return mEffectColor; }
        set { mEffectColor = value; MarkAsChanged(); }
    }

    public Vector2 effectDistance
    {
        get { return mEffectDistance; }
        set { mEffectDistance = value; MarkAsChanged(); }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set { mOverflow = value; MarkAsChanged(); }
    }

    /// <summary>
    /// The text as printed.
    /// </summary>
    public string processedText
    {
        // This gives the text exactly as set. NGUI's version gives the text after processing,
        // wrapped and shrunk to fit the label.
        get { return mText; }
    }

    public Vector2 printedSize
    {
        get
        {
            UpdateNGUIText();
            Vector2 size = NGUIText.CalculatePrintedSize(mText);
            NGUIText.bitmapFont = null;
            NGUIText.dynamicFont = null;
            return size;
        }
    }

    /// <summary>
    /// With ResizeFreely the width follows the printed text.
    /// </summary>
    public override int width
    {
        get
        {
            if (mOverflow == Overflow.ResizeFreely)
                return Mathf.Max(2, Mathf.CeilToInt(printedSize.x));
            return base.width;
        }
        set { base.width = value; }
    }

    public override int height
    {
        get
        {
            if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight)
                return Mathf.Max(2, Mathf.CeilToInt(printedSize.y));
            return base.height;
        }
        set { base.height = value; }
    }

    /// <summary>
    /// Hands this label's font settings to NGUIText before printing.
    /// </summary>
    public void UpdateNGUIText()
    {
        NGUIText.fontSize = mFontSize;
        NGUIText.spacingX = mSpacingX;
        NGUIText.spacingY = mSpacingY;
        NGUIText.bitmapFont = mFont;
        NGUIText.dynamicFont = mTrueTypeFont;
    }

    /// <summary>
    /// Moves the vertices printed from start so the text is centred on the widget; returns the
    /// offset.
    /// </summary>
    public Vector2 ApplyOffset(BetterList<Vector3> verts, int start)
    {
        // The offset is fixed as for a centre pivot. NGUI derives it from the widget's pivot and
        // the printed height.
        Vector2 po = new Vector2(-0.5f * width, 0.5f * height);
        float fx = Mathf.Round(po.x);
        float fy = Mathf.Round(po.y);
        for (int i = start; i < verts.size; ++i)
        {
            verts.buffer[i].x += fx;
            verts.buffer[i].y += fy;
        }
        return new Vector2(fx, fy);
    }

    /// <summary>
    /// Appends an unshifted copy of the vertices in [start, end) and turns the originals into the
    /// effect copy: moved by (x, y) and in effectColor, so the text draws over its shadow.
    /// </summary>
    public void ApplyShadow(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, int start, int end, float x, float y)
    {
        Color c = mEffectColor;
        c.a *= finalAlpha;
        Color32 col = (bitmapFont != null && bitmapFont.premultipliedAlphaShader) ? NGUITools.ApplyPMA(c) : c;

        for (int i = start; i < end; ++i)
        {
            verts.Add(verts.buffer[i]);
            uvs.Add(uvs.buffer[i]);
            cols.Add(cols.buffer[i]);

            Vector3 v = verts.buffer[i];
            v.x += x;
            v.y += y;
            verts.buffer[i] = v;

            Color32 uc = cols.buffer[i];
            if (uc.a == 255)
            {
                cols.buffer[i] = col;
            }
            else
            {
                Color fc = c;
                fc.a = (uc.a / 255f * c.a);
                cols.buffer[i] = (bitmapFont != null && bitmapFont.premultipliedAlphaShader) ? NGUITools.ApplyPMA(fc) : fc;
            }
        }
    }

    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        UIFont f = bitmapFont;
        Font ttf = trueTypeFont;
        if (f == null && ttf == null)
            return;

        int offset = verts.size;
        Color c = color;
        c.a = finalAlpha;
        if (f != null && f.premultipliedAlphaShader)
            c = NGUITools.ApplyPMA(c);

        string txt = processedText;
        int start = verts.size;

        UpdateNGUIText();
        NGUIText.tint = c;
        NGUIText.Print(txt, verts, uvs, cols);
        NGUIText.bitmapFont = null;
        NGUIText.dynamicFont = null;

        Vector2 pos = ApplyOffset(verts, start);

        if (f != null && f.packedFontShader)
            return;

        // Shadow adds one copy down and to the right; outline adds all four diagonals.
        if (effectStyle != Effect.None)
        {
            int end = verts.size;
            pos.x = mEffectDistance.x;
            pos.y = mEffectDistance.y;

            ApplyShadow(verts, uvs, cols, offset, end, pos.x, -pos.y);

            if (effectStyle == Effect.Outline)
            {
                offset = end;
                end = verts.size;
                ApplyShadow(verts, uvs, cols, offset, end, -pos.x, pos.y);

                offset = end;
                end = verts.size;
                ApplyShadow(verts, uvs, cols, offset, end, pos.x, pos.y);

                offset = end;
                end = verts.size;
                ApplyShadow(verts, uvs, cols, offset, end, -pos.x, -pos.y);
            }
        }

        if (onPostFill != null)
            onPostFill(this, offset, verts, uvs, cols);
    }
}

public class UISprite : UIWidget
{
    [HideInInspector][SerializeField] private UIAtlas mAtlas;
    [HideInInspector][SerializeField] private string mSpriteName;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; MarkAsChanged(); }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; MarkAsChanged(); }
    }
}

public class UITexture : UIWidget
{
    [HideInInspector][SerializeField] private Texture mTexture;
    [HideInInspector][SerializeField] private Material mMat;
    [HideInInspector][SerializeField] private Shader mShader;
    [HideInInspector][SerializeField] private Rect mRect = new Rect(0f, 0f, 1f, 1f);

    public Texture mainTexture
    {
        get { return mTexture; }
        set
        {
            if (mTexture != value)
            {
                mTexture = value;
                MarkAsChanged();
            }
        }
    }

    public Material material
    {
        get { return mMat; }
        set { mMat = value; MarkAsChanged(); }
    }

    public Shader shader
    {
        get { return mShader; }
        set { mShader = value; MarkAsChanged(); }
    }

    public Rect uvRect
    {
        get { return mRect; }
        set { mRect = value; MarkAsChanged(); }
    }
}

public class UISlider : MonoBehaviour
{
    [HideInInspector][SerializeField] protected float mValue = 1f;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>
    /// Between 0 and 1; a change runs onChange.
    /// </summary>
    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue != v)
            {
                mValue = v;
                // Here the handlers run even on an inactive object, and nothing on screen moves.
                // NGUI's slider first redraws its foreground and thumb, then runs the handlers
                // only when active, with current set to it.
                EventDelegate.Execute(onChange);
            }
        }
    }
}

public class UIAtlas : MonoBehaviour
{
    [HideInInspector][SerializeField] private Material material;
    [HideInInspector][SerializeField] private bool mPMA = false;

    public Material spriteMaterial
    {
        get { return material; }
        set { material = value; }
    }

    public bool premultipliedAlpha
    {
        // This stays at its serialized value. NGUI works it out from whether the material's shader
        // name marks it as premultiplied.
        get { return mPMA; }
    }

    public Texture texture
    {
        get { return material != null ? material.mainTexture : null; }
    }
}

public class UIFont : MonoBehaviour
{
    [HideInInspector][SerializeField] private Material mMat;
    [HideInInspector][SerializeField] private UIAtlas mAtlas;
    [HideInInspector][SerializeField] private int mDefaultSize = 16;

    public Material material
    {
        get { return mAtlas != null ? mAtlas.spriteMaterial : mMat; }
        set { mMat = value; }
    }

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }

    public int defaultSize
    {
        get { return mDefaultSize; }
        set { mDefaultSize = value; }
    }

    public bool premultipliedAlphaShader
    {
        // Without an atlas this is false here. NGUI then checks the font's own material shader
        // instead.
        get { return mAtlas != null && mAtlas.premultipliedAlpha; }
    }

    /// <summary>
    /// Fonts packed into colour channels use a shader of their own; none here are.
    /// </summary>
    public bool packedFontShader
    {
        get { return false; }
    }
}
