// Stands in for UnityEngine.UI.Text (Unity UI): holds the string and its font settings, and
// measures it through the engine's TextGenerator; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private FontStyle m_FontStyle = FontStyle.Normal;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] private bool m_RichText = true;
        [SerializeField] private bool m_BestFit;
        [SerializeField] private int m_MinSize = 10;
        [SerializeField] private int m_MaxSize = 40;
        [SerializeField] private float m_LineSpacing = 1f;
        [SerializeField] private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        [SerializeField] private VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;
        [SerializeField] protected string m_Text = string.Empty;

        private TextGenerator _textCache;
        private TextGenerator _textCacheForLayout;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (m_Text != value)
                {
                    m_Text = value;
                    SetVerticesDirty();
                    SetLayoutDirty();
                }
            }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; SetAllDirty(); }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; SetVerticesDirty(); SetLayoutDirty(); }
        }

        public FontStyle fontStyle
        {
            get { return m_FontStyle; }
            set { m_FontStyle = value; SetVerticesDirty(); SetLayoutDirty(); }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; SetVerticesDirty(); }
        }

        public bool supportRichText
        {
            get { return m_RichText; }
            set { m_RichText = value; SetVerticesDirty(); }
        }

        public bool resizeTextForBestFit
        {
            get { return m_BestFit; }
            set { m_BestFit = value; SetVerticesDirty(); }
        }

        public int resizeTextMinSize
        {
            get { return m_MinSize; }
            // Unlike Unity, changing the best-fit bounds here marks nothing dirty, so vertices and
            // layout are not rebuilt until another property changes.
            set { m_MinSize = value; }
        }

        public int resizeTextMaxSize
        {
            get { return m_MaxSize; }
            set { m_MaxSize = value; }
        }

        public float lineSpacing
        {
            get { return m_LineSpacing; }
            set { m_LineSpacing = value; SetVerticesDirty(); SetLayoutDirty(); }
        }

        public HorizontalWrapMode horizontalOverflow
        {
            get { return m_HorizontalOverflow; }
            set { m_HorizontalOverflow = value; SetVerticesDirty(); SetLayoutDirty(); }
        }

        public VerticalWrapMode verticalOverflow
        {
            get { return m_VerticalOverflow; }
            set { m_VerticalOverflow = value; SetVerticesDirty(); SetLayoutDirty(); }
        }

        public TextGenerator cachedTextGenerator
        {
            get { return _textCache ?? (_textCache = new TextGenerator()); }
        }

        public TextGenerator cachedTextGeneratorForLayout
        {
            get { return _textCacheForLayout ?? (_textCacheForLayout = new TextGenerator()); }
        }

        public override Texture mainTexture
        {
            get { return font != null && font.material != null ? font.material.mainTexture : null; }
        }

        /// <summary>
        /// One canvas unit is one pixel.
        /// </summary>
        public float pixelsPerUnit
        {
            // Unity computes this from the canvas scale factor, or, for a font that is not
            // dynamic, from its size over fontSize. Measurements here therefore match Unity only
            // when that ratio is 1.
            get { return 1f; }
        }

        public virtual float preferredWidth
        {
            get
            {
                var settings = GetGenerationSettings(Vector2.zero);
                return cachedTextGeneratorForLayout.GetPreferredWidth(m_Text, settings) / pixelsPerUnit;
            }
        }

        public virtual float preferredHeight
        {
            get
            {
                var settings = GetGenerationSettings(new Vector2(GetPixelAdjustedRect().size.x, 0f));
                return cachedTextGeneratorForLayout.GetPreferredHeight(m_Text, settings) / pixelsPerUnit;
            }
        }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            var settings = new TextGenerationSettings();
            settings.generationExtents = extents;
            settings.font = font;
            settings.fontSize = fontSize;
            settings.fontStyle = fontStyle;
            settings.textAnchor = alignment;
            settings.color = color;
            settings.richText = supportRichText;
            settings.lineSpacing = lineSpacing;
            settings.scaleFactor = pixelsPerUnit;
            settings.resizeTextForBestFit = resizeTextForBestFit;
            settings.resizeTextMinSize = resizeTextMinSize;
            settings.resizeTextMaxSize = resizeTextMaxSize;
            settings.horizontalOverflow = horizontalOverflow;
            settings.verticalOverflow = verticalOverflow;
            settings.updateBounds = false;
            if (rectTransform != null)
                settings.pivot = rectTransform.pivot;
            return settings;
        }
    }
}
