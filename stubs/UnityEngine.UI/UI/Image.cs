// Stands in for UnityEngine.UI.Image and RawImage (Unity UI): a sprite or texture shown in a rect,
// with its fill settings; nothing is drawn.
namespace UnityEngine.UI
{
    /// <summary>
    /// Image adds no mesh of its own, so every type (sliced, tiled, filled) gets the base quad;
    /// Unity builds a mesh for each.
    /// </summary>
    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        public enum FillMethod
        {
            Horizontal,
            Vertical,
            Radial90,
            Radial180,
            Radial360
        }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private bool m_PreserveAspect;
        [SerializeField] private bool m_FillCenter = true;
        [SerializeField] private FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] private float m_FillAmount = 1f;
        [SerializeField] private bool m_FillClockwise = true;
        [SerializeField] private int m_FillOrigin;

        private Sprite _overrideSprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (m_Sprite != value)
                {
                    m_Sprite = value;
                    SetAllDirty();
                }
            }
        }

        /// <summary>
        /// Shown in place of sprite while set; reads back the sprite when none is set.
        /// </summary>
        public Sprite overrideSprite
        {
            get { return _overrideSprite != null ? _overrideSprite : sprite; }
            set
            {
                if (_overrideSprite != value)
                {
                    _overrideSprite = value;
                    SetAllDirty();
                }
            }
        }

        public Type type
        {
            get { return m_Type; }
            set { m_Type = value; SetVerticesDirty(); }
        }

        public bool preserveAspect
        {
            get { return m_PreserveAspect; }
            set { m_PreserveAspect = value; SetVerticesDirty(); }
        }

        public bool fillCenter
        {
            get { return m_FillCenter; }
            set { m_FillCenter = value; SetVerticesDirty(); }
        }

        public FillMethod fillMethod
        {
            get { return m_FillMethod; }
            set { m_FillMethod = value; SetVerticesDirty(); }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); }
        }

        public bool fillClockwise
        {
            get { return m_FillClockwise; }
            set { m_FillClockwise = value; SetVerticesDirty(); }
        }

        public int fillOrigin
        {
            get { return m_FillOrigin; }
            set { m_FillOrigin = value; SetVerticesDirty(); }
        }

        public override Texture mainTexture
        {
            // With no sprite this gives null; Unity gives the white texture.
            get { return overrideSprite != null ? overrideSprite.texture : null; }
        }

        /// <summary>
        /// Sizes the rect to the sprite's own size.
        /// </summary>
        public override void SetNativeSize()
        {
            Sprite s = overrideSprite;
            if (s != null && rectTransform != null)
            {
                Rect r = s.rect;
                // Unity divides the sprite's size by its pixels per unit; this stub uses the raw
                // pixel size.
                rectTransform.sizeDelta = new Vector2(r.width, r.height);
                SetAllDirty();
            }
        }
    }

    /// <summary>
    /// The base quad's UVs stay 0 to 1 whatever uvRect is; Unity maps them to uvRect.
    /// </summary>
    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;
        [SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture
        {
            get { return m_Texture; }
            set
            {
                if (m_Texture != value)
                {
                    m_Texture = value;
                    SetVerticesDirty();
                    SetMaterialDirty();
                }
            }
        }

        public Rect uvRect
        {
            get { return m_UVRect; }
            set
            {
                if (m_UVRect != value)
                {
                    m_UVRect = value;
                    SetVerticesDirty();
                }
            }
        }

        public override Texture mainTexture
        {
            get { return m_Texture; }
        }

        /// <summary>
        /// Sizes the rect to the shown part of the texture.
        /// </summary>
        public override void SetNativeSize()
        {
            Texture tex = mainTexture;
            if (tex != null && rectTransform != null)
            {
                // Unity rounds each side to whole pixels; no rounding here.
                rectTransform.sizeDelta = new Vector2(tex.width * uvRect.width, tex.height * uvRect.height);
                SetAllDirty();
            }
        }
    }
}
