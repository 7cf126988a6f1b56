// Stand-in for Unity's UI core (Canvas, CanvasGroup, CanvasRenderer, UIVertex, TextGenerator and text settings,
// RectTransformUtility): what UnityEngine.UI builds on; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    public enum AdditionalCanvasShaderChannels
    {
        None = 0,
        TexCoord1 = 1,
        TexCoord2 = 2,
        TexCoord3 = 4,
        Normal = 8,
        Tangent = 16
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool pixelPerfect { get; set; }
        public AdditionalCanvasShaderChannels additionalShaderChannels { get; set; }
        public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    var c = t.GetComponent<Canvas>();
                    if (c != null) root = c;
                }
                return root;
            }
        }
        public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }

        public static event WillRenderCanvases willRenderCanvases;
        public delegate void WillRenderCanvases();

        public static void ForceUpdateCanvases()
        {
            if (willRenderCanvases != null) willRenderCanvases();
        }

        /// <summary>
        /// This makes a new material on each call; Unity returns one built-in default material.
        /// </summary>
        public static Material GetDefaultCanvasMaterial() { return new Material(Shader.Find("UI/Default")); }
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        [SerializeField] private float _alpha = 1f;

        public float alpha
        {
            get { return _alpha; }
            set { _alpha = Mathf.Clamp01(value); }
        }

        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) { return blocksRaycasts; }
    }

    public sealed class CanvasRenderer : Component
    {
        [SerializeField] private Color _color = Color.white;
        [SerializeField] private float _alpha = 1f;
        private Mesh _mesh;
        private readonly List<Material> _materials = new List<Material>();
        private Texture _texture;

        public bool cull { get; set; }
        /// <summary>
        /// This is always false here; in Unity it reports whether the renderer moved.
        /// </summary>
        public bool hasMoved { get { return false; } }
        /// <summary>
        /// This is always 0 here; in Unity it gives the renderer's depth in the canvas hierarchy.
        /// </summary>
        public int absoluteDepth { get { return 0; } }
        public int materialCount
        {
            get { return _materials.Count; }
            set
            {
                while (_materials.Count < value) _materials.Add(null);
                while (_materials.Count > value) _materials.RemoveAt(_materials.Count - 1);
            }
        }

        public void SetColor(Color color) { _color = color; }
        public Color GetColor() { return _color; }
        public void SetAlpha(float alpha) { _alpha = alpha; }
        public float GetAlpha() { return _alpha; }
        public void SetMesh(Mesh mesh) { _mesh = mesh; }
        public Mesh GetMesh() { return _mesh; }
        public void SetMaterial(Material material, Texture texture)
        {
            materialCount = Math.Max(1, materialCount);
            _materials[0] = material;
            _texture = texture;
        }
        public void SetMaterial(Material material, int index)
        {
            materialCount = Math.Max(index + 1, materialCount);
            _materials[index] = material;
        }
        public Material GetMaterial() { return _materials.Count > 0 ? _materials[0] : null; }
        public Material GetMaterial(int index) { return index < _materials.Count ? _materials[index] : null; }
        public void SetPopMaterial(Material material, int index) { }
        public void SetTexture(Texture texture) { _texture = texture; }
        public void SetAlphaTexture(Texture texture) { }
        public void Clear()
        {
            _mesh = null;
            _materials.Clear();
            _texture = null;
        }
        /// <summary>
        /// This does nothing here; in Unity it clips what the renderer draws to the rect.
        /// </summary>
        public void EnableRectClipping(Rect rect) { }
        public void DisableRectClipping() { }
    }

    [Serializable]
    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector2 uv0;
        public Vector2 uv1;
        public Vector2 uv2;
        public Vector2 uv3;

        public static UIVertex simpleVert = new UIVertex
        {
            position = Vector3.zero,
            normal = Vector3.back,
            tangent = new Vector4(1f, 0f, 0f, -1f),
            color = new Color32(255, 255, 255, 255),
            uv0 = Vector2.zero,
            uv1 = Vector2.zero
        };
    }

    public struct UICharInfo
    {
        public Vector2 cursorPos;
        public float charWidth;
    }

    public struct UILineInfo
    {
        public int startCharIdx;
        public int height;
        public float topY;
        public float leading;
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    public enum HorizontalWrapMode
    {
        Wrap = 0,
        Overflow = 1
    }

    public enum VerticalWrapMode
    {
        Truncate = 0,
        Overflow = 1
    }

    public struct TextGenerationSettings
    {
        public Font font;
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public FontStyle fontStyle;
        public TextAnchor textAnchor;
        public bool alignByGeometry;
        public bool resizeTextForBestFit;
        public int resizeTextMinSize;
        public int resizeTextMaxSize;
        public bool updateBounds;
        public VerticalWrapMode verticalOverflow;
        public HorizontalWrapMode horizontalOverflow;
        public Vector2 generationExtents;
        public Vector2 pivot;
        public bool generateOutOfBounds;
    }

    // Lays text out in a placeholder font: each character half as wide as the font size, lines fontSize * lineSpacing high.
    public sealed class TextGenerator
    {
        private readonly List<UIVertex> _verts = new List<UIVertex>();
        private readonly List<UICharInfo> _chars = new List<UICharInfo>();
        private readonly List<UILineInfo> _lines = new List<UILineInfo>();

        public TextGenerator() { }
        public TextGenerator(int initialCapacity) { }

        public int characterCount { get { return _chars.Count; } }
        /// <summary>
        /// This equals characterCount here; in Unity characters cut off by truncation are left out.
        /// </summary>
        public int characterCountVisible { get { return _chars.Count; } }
        public int lineCount { get { return _lines.Count; } }
        public int vertexCount { get { return _verts.Count; } }
        public IList<UIVertex> verts { get { return _verts; } }
        public IList<UICharInfo> characters { get { return _chars; } }
        public IList<UILineInfo> lines { get { return _lines; } }
        public Rect rectExtents { get; private set; }
        public int fontSizeUsedForBestFit { get; private set; }

        /// <summary>
        /// Anything between angle brackets is removed here, even text that is not a valid tag;
        /// Unity strips only the rich-text tags it recognises and shows other brackets as they are.
        /// </summary>
        private static string Strip(string text, bool richText)
        {
            if (!richText || text == null) return text ?? "";
            return System.Text.RegularExpressions.Regex.Replace(text, "<[^>]*>", "");
        }

        private static float CharWidth(TextGenerationSettings s) { return Math.Max(1, s.fontSize) * 0.5f; }

        private static List<string> Layout(string text, TextGenerationSettings s)
        {
            var lines = new List<string>();
            float cw = CharWidth(s);
            bool wrap = s.horizontalOverflow == HorizontalWrapMode.Wrap && s.generationExtents.x > 0f;
            int perLine = wrap ? Math.Max(1, (int)(s.generationExtents.x / cw)) : int.MaxValue;
            foreach (string raw in text.Split('\n'))
            {
                string line = raw;
                while (line.Length > perLine)
                {
                    lines.Add(line.Substring(0, perLine));
                    line = line.Substring(perLine);
                }
                lines.Add(line);
            }
            return lines;
        }

        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            settings.horizontalOverflow = HorizontalWrapMode.Overflow;
            int longest = 0;
            foreach (string line in Layout(Strip(str, settings.richText), settings)) longest = Math.Max(longest, line.Length);
            return longest * CharWidth(settings);
        }

        public float GetPreferredHeight(string str, TextGenerationSettings settings)
        {
            int count = Layout(Strip(str, settings.richText), settings).Count;
            return count * Math.Max(1, settings.fontSize) * (settings.lineSpacing == 0f ? 1f : settings.lineSpacing);
        }

        /// <summary>
        /// Here textAnchor, pivot, best fit and vertical truncation are ignored, so lines always
        /// start at the top left and fontSizeUsedForBestFit is just the given size; the call
        /// returns true even with no font, where Unity's generation fails.
        /// </summary>
        public bool Populate(string str, TextGenerationSettings settings)
        {
            _verts.Clear();
            _chars.Clear();
            _lines.Clear();
            string text = Strip(str, settings.richText);
            float cw = CharWidth(settings);
            float lh = Math.Max(1, settings.fontSize) * (settings.lineSpacing == 0f ? 1f : settings.lineSpacing);
            float y = 0f;
            int index = 0;
            float width = 0f;
            foreach (string line in Layout(text, settings))
            {
                _lines.Add(new UILineInfo { startCharIdx = index, height = (int)lh, topY = -y });
                for (int i = 0; i < line.Length; i++)
                {
                    _chars.Add(new UICharInfo { cursorPos = new Vector2(i * cw, -y), charWidth = cw });
                    Vector3 p = new Vector3(i * cw, -y, 0f);
                    UIVertex v = UIVertex.simpleVert;
                    v.color = settings.color;
                    v.position = p; _verts.Add(v);
                    v.position = p + new Vector3(cw, 0f, 0f); _verts.Add(v);
                    v.position = p + new Vector3(cw, -lh, 0f); _verts.Add(v);
                    v.position = p + new Vector3(0f, -lh, 0f); _verts.Add(v);
                    index++;
                }
                width = Math.Max(width, line.Length * cw);
                y += lh;
                index++;
            }
            rectExtents = new Rect(0f, -y, width, y);
            fontSizeUsedForBestFit = settings.fontSize;
            return true;
        }

        /// <summary>
        /// The context object is ignored here; in Unity it is used to report generation errors.
        /// </summary>
        public bool PopulateWithErrors(string str, TextGenerationSettings settings, GameObject context) { return Populate(str, settings); }
        public void Invalidate() { }
        public UIVertex[] GetVerticesArray() { return _verts.ToArray(); }
        public UICharInfo[] GetCharactersArray() { return _chars.ToArray(); }
        public UILineInfo[] GetLinesArray() { return _lines.ToArray(); }
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) { return RectangleContainsScreenPoint(rect, screenPoint, null); }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            if (!ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local)) return false;
            return rect.rect.Contains(local);
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world))
            {
                localPoint = Vector2.zero;
                return false;
            }
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            if (cam == null)
            {
                worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
                return true;
            }
            Ray ray = cam.ScreenPointToRay(screenPoint);
            var plane = new Plane(rect.rotation * Vector3.back, rect.position);
            float enter;
            if (!plane.Raycast(ray, out enter))
            {
                worldPoint = Vector3.zero;
                return false;
            }
            worldPoint = ray.GetPoint(enter);
            return true;
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }

        /// <summary>
        /// Both pixel-adjust calls return their input unchanged here; in Unity they snap to the
        /// pixel grid when the canvas is pixel perfect.
        /// </summary>
        public static Rect PixelAdjustRect(RectTransform rectTransform, Canvas canvas) { return rectTransform.rect; }
        public static Vector2 PixelAdjustPoint(Vector2 point, Transform elementTransform, Canvas canvas) { return point; }
    }
}
