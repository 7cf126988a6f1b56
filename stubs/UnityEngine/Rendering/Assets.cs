// Stand-in for Unity's render assets (Material, Shader, Texture, Texture2D, RenderTexture, Sprite, Mesh, Font):
// they keep what is set on them; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        DXT1 = 10,
        DXT5 = 12,
        ETC_RGB4 = 34
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        Default = 7,
        RGB565 = 4,
        ARGB4444 = 5,
        R8 = 16
    }

    public enum RenderTextureReadWrite
    {
        Default = 0,
        Linear = 1,
        sRGB = 2
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();
        private static readonly Dictionary<string, object> _globals = new Dictionary<string, object>();

        public bool isSupported { get { return true; } }
        public int renderQueue { get; set; } = 2000;
        public static int globalMaximumLOD { get; set; }
        public int maximumLOD { get; set; }

        // Every shader the game names exists, as a blank placeholder.
        public static Shader Find(string name)
        {
            var s = new Shader();
            s.name = name;
            return s;
        }

        public static int PropertyToID(string name)
        {
            lock (_ids)
            {
                int id;
                if (!_ids.TryGetValue(name, out id))
                {
                    id = _ids.Count + 1;
                    _ids[name] = id;
                }
                return id;
            }
        }

        public static void SetGlobalColor(string name, Color value) { _globals[name] = value; }
        /// <summary>
        /// Values set by ID are kept under "#" plus the number, apart from the name, so
        /// GetGlobalColor(name) does not see them. In Unity a name and its PropertyToID value
        /// address the same property.
        /// </summary>
        public static void SetGlobalColor(int nameID, Color value) { _globals["#" + nameID] = value; }
        public static void SetGlobalVector(string name, Vector4 value) { _globals[name] = value; }
        public static void SetGlobalVector(int nameID, Vector4 value) { _globals["#" + nameID] = value; }
        public static void SetGlobalFloat(string name, float value) { _globals[name] = value; }
        public static void SetGlobalFloat(int nameID, float value) { _globals["#" + nameID] = value; }
        public static void SetGlobalTexture(string name, Texture value) { _globals[name] = value; }
        public static void SetGlobalMatrix(string name, Matrix4x4 value) { _globals[name] = value; }
        public static Color GetGlobalColor(string name) { object v; return _globals.TryGetValue(name, out v) && v is Color ? (Color)v : new Color(0f, 0f, 0f, 0f); }
        public static Vector4 GetGlobalVector(string name) { object v; return _globals.TryGetValue(name, out v) && v is Vector4 ? (Vector4)v : Vector4.zero; }
        public static float GetGlobalFloat(string name) { object v; return _globals.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        /// <summary>
        /// Global keywords are ignored in this stub, unlike Unity, which switches shader variants
        /// with them.
        /// </summary>
        public static void EnableKeyword(string keyword) { }
        public static void DisableKeyword(string keyword) { }
        public static void WarmupAllShaders() { }
    }

    public class Material : Object
    {
        [SerializeField] private Shader _shader;
        [SerializeField] private Dictionary<string, object> _values = new Dictionary<string, object>();
        [SerializeField] private List<string> _keywords = new List<string>();

        public Material(Shader shader)
        {
            _shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            _shader = source._shader;
            _values = new Dictionary<string, object>(source._values);
            _keywords = new List<string>(source._keywords);
            renderQueue = source.renderQueue;
            name = source.name;
        }

        /// <summary>
        /// Only the name is set and shader stays null, unlike Unity, which compiles the given
        /// shader source.
        /// </summary>
        public Material(string contents) { name = contents; }

        public Shader shader
        {
            get { return _shader; }
            set { _shader = value; }
        }

        public int renderQueue { get; set; } = -1;
        public int passCount { get { return 1; } }
        public string[] shaderKeywords
        {
            get { return _keywords.ToArray(); }
            set { _keywords = new List<string>(value); }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale("_MainTex"); }
            set { SetTextureScale("_MainTex", value); }
        }

        private static string Key(int nameID) { return "#" + nameID; }

        private T Get<T>(string name, T fallback)
        {
            object v;
            return _values.TryGetValue(name, out v) && v is T ? (T)v : fallback;
        }

        /// <summary>
        /// Always true, unlike Unity, which gives false when the shader lacks the property.
        /// </summary>
        public bool HasProperty(string name) { return true; }
        public bool HasProperty(int nameID) { return true; }

        public void SetColor(string name, Color value) { _values[name] = value; }
        /// <summary>
        /// As with Shader globals, an ID key and the name are separate entries here, so
        /// SetColor(id) is not seen by GetColor(name), unlike Unity.
        /// </summary>
        public void SetColor(int nameID, Color value) { _values[Key(nameID)] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public Color GetColor(int nameID) { return Get(Key(nameID), Color.white); }
        public void SetFloat(string name, float value) { _values[name] = value; }
        public void SetFloat(int nameID, float value) { _values[Key(nameID)] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public float GetFloat(int nameID) { return Get(Key(nameID), 0f); }
        public void SetInt(string name, int value) { _values[name] = (float)value; }
        public int GetInt(string name) { return (int)Get(name, 0f); }
        public void SetVector(string name, Vector4 value) { _values[name] = value; }
        public void SetVector(int nameID, Vector4 value) { _values[Key(nameID)] = value; }
        public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
        public Vector4 GetVector(int nameID) { return Get(Key(nameID), Vector4.zero); }
        public void SetMatrix(string name, Matrix4x4 value) { _values[name] = value; }
        public Matrix4x4 GetMatrix(string name) { return Get(name, Matrix4x4.identity); }
        public void SetTexture(string name, Texture value) { _values[name] = value; }
        public void SetTexture(int nameID, Texture value) { _values[Key(nameID)] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public Texture GetTexture(int nameID) { return Get<Texture>(Key(nameID), null); }
        /// <summary>
        /// Offset and scale are stored apart from any "_ST" vector, so SetVector("_MainTex_ST")
        /// leaves mainTextureOffset unchanged, unlike Unity, which keeps both in that vector.
        /// </summary>
        public void SetTextureOffset(string name, Vector2 value) { _values[name + "_ST.offset"] = value; }
        public Vector2 GetTextureOffset(string name) { return Get(name + "_ST.offset", Vector2.zero); }
        public void SetTextureScale(string name, Vector2 value) { _values[name + "_ST.scale"] = value; }
        public Vector2 GetTextureScale(string name) { return Get(name + "_ST.scale", Vector2.one); }
        public void EnableKeyword(string keyword) { if (!_keywords.Contains(keyword)) _keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { _keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return _keywords.Contains(keyword); }
        public bool SetPass(int pass) { return true; }
        public void CopyPropertiesFromMaterial(Material mat) { _values = new Dictionary<string, object>(mat._values); }
    }

    public class Texture : Object
    {
        [SerializeField] private int _width;
        [SerializeField] private int _height;

        public virtual int width
        {
            get { return _width; }
            set { _width = value; }
        }

        public virtual int height
        {
            get { return _height; }
            set { _height = value; }
        }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }
        public Vector2 texelSize { get { return new Vector2(_width == 0 ? 0f : 1f / _width, _height == 0 ? 0f : 1f / _height); } }
    }

    public class Texture2D : Texture
    {
        private Color[] _pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            _pixels = new Color[Math.Max(0, width * height)];
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap) { }

        public TextureFormat format { get; private set; }
        public int mipmapCount { get { return 1; } }

        public static Texture2D whiteTexture
        {
            get
            {
                var t = new Texture2D(4, 4);
                for (int i = 0; i < t._pixels.Length; i++) t._pixels[i] = Color.white;
                return t;
            }
        }

        public static Texture2D blackTexture { get { return new Texture2D(4, 4); } }

        public Color GetPixel(int x, int y)
        {
            // Always clamps out-of-range coordinates, ignoring wrapMode, unlike Unity, which
            // repeats them when the mode is Repeat.
            if (_pixels.Length == 0) return Color.clear;
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return _pixels[y * width + x];
        }

        /// <summary>
        /// Takes the nearest pixel without filtering, unlike Unity, which interpolates. For
        /// example, u 0.5 on a 4-wide texture reads x 2 only.
        /// </summary>
        public Color GetPixelBilinear(float u, float v) { return GetPixel((int)(u * width), (int)(v * height)); }
        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) _pixels[y * width + x] = color;
        }
        public Color[] GetPixels() { return (Color[])_pixels.Clone(); }
        public void SetPixels(Color[] colors) { Array.Copy(colors, _pixels, Math.Min(colors.Length, _pixels.Length)); }
        public Color32[] GetPixels32()
        {
            var r = new Color32[_pixels.Length];
            for (int i = 0; i < r.Length; i++) r[i] = _pixels[i];
            return r;
        }
        public void SetPixels32(Color32[] colors)
        {
            for (int i = 0; i < Math.Min(colors.Length, _pixels.Length); i++) _pixels[i] = colors[i];
        }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
            return true;
        }
        /// <summary>
        /// Leaves the pixels unchanged, unlike Unity, which copies them from the active render
        /// target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }

        // Image data is not decoded: the texture keeps its size.
        public bool LoadImage(byte[] data) { return data != null; }
        public bool LoadImage(byte[] data, bool markNonReadable) { return data != null; }
        /// <summary>
        /// EncodeToPNG, EncodeToJPG and GetRawTextureData give empty arrays, unlike Unity, which
        /// returns the encoded or raw pixel data.
        /// </summary>
        public byte[] EncodeToPNG() { return new byte[0]; }
        public byte[] EncodeToJPG() { return new byte[0]; }
        public byte[] GetRawTextureData() { return new byte[0]; }
        public void LoadRawTextureData(byte[] data) { }
    }

    public class RenderTexture : Texture
    {
        private static readonly List<RenderTexture> _pool = new List<RenderTexture>();

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
            : this(width, height, depth, format) { }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public bool useMipMap { get; set; }
        public bool isPowerOfTwo { get; set; }
        public int antiAliasing { get; set; } = 1;
        public static RenderTexture active { get; set; }

        public bool Create() { return true; }
        public void Release() { }
        public bool IsCreated() { return true; }
        public void DiscardContents() { }
        public void DiscardContents(bool discardColor, bool discardDepth) { }
        public void MarkRestoreExpected() { }

        public static RenderTexture GetTemporary(int width, int height) { return GetTemporary(width, height, 0, RenderTextureFormat.Default); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default); }

        /// <summary>
        /// Matches only width, height and format, ignoring depth, and keeps released textures
        /// forever. Unity also matches depth buffer bits and frees temporaries left unused.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            lock (_pool)
            {
                foreach (RenderTexture rt in _pool)
                {
                    if (rt.width == width && rt.height == height && rt.format == format)
                    {
                        _pool.Remove(rt);
                        return rt;
                    }
                }
            }
            return new RenderTexture(width, height, depthBuffer, format);
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            return GetTemporary(width, height, depthBuffer, format);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp == null) return;
            lock (_pool) _pool.Add(temp);
        }
    }

    public enum SpriteMeshType
    {
        FullRect = 0,
        Tight = 1
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
        public Rect textureRect { get { return rect; } }
        public Vector2 pivot { get; internal set; }
        public Vector4 border { get; internal set; }
        public float pixelsPerUnit { get; internal set; } = 100f;
        /// <summary>
        /// Centred on zero whatever the pivot, unlike Unity, where the pivot shifts the bounds. A
        /// 200 by 100 rect at 100 pixels per unit gives a size of 2 by 1.
        /// </summary>
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            var s = new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
            if (texture != null) s.name = texture.name;
            return s;
        }

        /// <summary>
        /// extrude and meshType are ignored in this stub.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        {
            Sprite s = Create(texture, rect, pivot, pixelsPerUnit);
            s.border = border;
            return s;
        }
    }

    public enum MeshTopology
    {
        Triangles = 0,
        Quads = 2,
        Lines = 3,
        LineStrip = 4,
        Points = 5
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public sealed class Mesh : Object
    {
        [SerializeField] private Vector3[] _vertices = new Vector3[0];
        [SerializeField] private Vector3[] _normals = new Vector3[0];
        [SerializeField] private Vector4[] _tangents = new Vector4[0];
        [SerializeField] private Vector2[] _uv = new Vector2[0];
        [SerializeField] private Vector2[] _uv2 = new Vector2[0];
        [SerializeField] private Color[] _colors = new Color[0];
        [SerializeField] private int[] _triangles = new int[0];
        [SerializeField] private Matrix4x4[] _bindposes = new Matrix4x4[0];
        [SerializeField] private Bounds _bounds;

        public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = Copy(value); } }
        public Vector3[] normals { get { return (Vector3[])_normals.Clone(); } set { _normals = Copy(value); } }
        public Vector4[] tangents { get { return (Vector4[])_tangents.Clone(); } set { _tangents = Copy(value); } }
        public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = Copy(value); } }
        public Vector2[] uv2 { get { return (Vector2[])_uv2.Clone(); } set { _uv2 = Copy(value); } }
        public Color[] colors { get { return (Color[])_colors.Clone(); } set { _colors = Copy(value); } }
        public Color32[] colors32
        {
            get
            {
                var r = new Color32[_colors.Length];
                for (int i = 0; i < r.Length; i++) r[i] = _colors[i];
                return r;
            }
            set
            {
                _colors = new Color[value == null ? 0 : value.Length];
                for (int i = 0; i < _colors.Length; i++) _colors[i] = value[i];
            }
        }
        public int[] triangles { get { return (int[])_triangles.Clone(); } set { _triangles = Copy(value); } }
        public Matrix4x4[] bindposes { get { return (Matrix4x4[])_bindposes.Clone(); } set { _bindposes = Copy(value); } }
        public Bounds bounds { get { return _bounds; } set { _bounds = value; } }
        public int vertexCount { get { return _vertices.Length; } }
        public int subMeshCount { get; set; } = 1;
        public bool isReadable { get { return true; } }

        private static T[] Copy<T>(T[] value) { return value == null ? new T[0] : (T[])value.Clone(); }

        public void Clear() { Clear(true); }

        public void Clear(bool keepVertexLayout)
        {
            _vertices = new Vector3[0];
            _normals = new Vector3[0];
            _tangents = new Vector4[0];
            _uv = new Vector2[0];
            _uv2 = new Vector2[0];
            _colors = new Color[0];
            _triangles = new int[0];
            _bounds = new Bounds();
        }

        public void SetVertices(List<Vector3> inVertices) { _vertices = inVertices.ToArray(); }
        public void SetNormals(List<Vector3> inNormals) { _normals = inNormals.ToArray(); }
        public void SetTangents(List<Vector4> inTangents) { _tangents = inTangents.ToArray(); }
        public void SetColors(List<Color> inColors) { _colors = inColors.ToArray(); }
        public void SetColors(List<Color32> inColors) { colors32 = inColors.ToArray(); }
        public void SetUVs(int channel, List<Vector2> uvs)
        {
            if (channel == 0) _uv = uvs.ToArray();
            else if (channel == 1) _uv2 = uvs.ToArray();
        }
        /// <summary>
        /// The submesh index is ignored: all submeshes share one index array, unlike Unity, which
        /// keeps one per submesh.
        /// </summary>
        public void SetTriangles(int[] triangles, int submesh) { _triangles = Copy(triangles); }
        public void SetTriangles(List<int> triangles, int submesh) { _triangles = triangles.ToArray(); }
        public int[] GetTriangles(int submesh) { return triangles; }
        public int[] GetIndices(int submesh) { return triangles; }
        public void SetIndices(int[] indices, MeshTopology topology, int submesh) { _triangles = Copy(indices); }
        public void GetVertices(List<Vector3> vertices) { vertices.Clear(); vertices.AddRange(_vertices); }
        public void MarkDynamic() { }
        public void UploadMeshData(bool markNoLogerReadable) { }
        public void Optimize() { }
        /// <summary>
        /// Normals and tangents stay as set, unlike Unity, which recomputes them.
        /// </summary>
        public void RecalculateNormals() { }
        public void RecalculateTangents() { }

        public void RecalculateBounds()
        {
            if (_vertices.Length == 0)
            {
                _bounds = new Bounds();
                return;
            }
            var b = new Bounds(_vertices[0], Vector3.zero);
            foreach (Vector3 v in _vertices) b.Encapsulate(v);
            _bounds = b;
        }

        public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) { CombineMeshes(combine, mergeSubMeshes, true); }

        /// <summary>
        /// Tangents and uv2 are dropped and mergeSubMeshes is ignored, unlike Unity.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            var verts = new List<Vector3>();
            var norms = new List<Vector3>();
            var uvs = new List<Vector2>();
            var cols = new List<Color>();
            var tris = new List<int>();
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null) continue;
                int offset = verts.Count;
                Matrix4x4 m = useMatrices ? ci.transform : Matrix4x4.identity;
                // A zero matrix, such as a CombineInstance left at its default, counts as identity
                // here, while Unity applies it and collapses the vertices to the origin.
                if (m == new Matrix4x4()) m = Matrix4x4.identity;
                foreach (Vector3 v in ci.mesh._vertices) verts.Add(m.MultiplyPoint3x4(v));
                foreach (Vector3 n in ci.mesh._normals) norms.Add(m.MultiplyVector(n));
                uvs.AddRange(ci.mesh._uv);
                cols.AddRange(ci.mesh._colors);
                foreach (int t in ci.mesh._triangles) tris.Add(t + offset);
            }
            _vertices = verts.ToArray();
            _normals = norms.ToArray();
            _uv = uvs.ToArray();
            _colors = cols.ToArray();
            _triangles = tris.ToArray();
            RecalculateBounds();
        }
    }

    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }

    public struct CharacterInfo
    {
        public int index;
        public int size;
        public FontStyle style;
        public int advance { get; set; }
        public int glyphWidth { get; set; }
        public int glyphHeight { get; set; }
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }

        public Material material { get; set; }
        public string[] fontNames { get; set; } = new string[0];
        public int fontSize { get; set; } = 16;
        public int lineHeight { get { return fontSize; } }
        public bool dynamic { get { return true; } }

        // A placeholder font has every glyph, each half as wide as the size.
        public bool HasCharacter(char c) { return true; }
        public void RequestCharactersInTexture(string characters) { }
        public void RequestCharactersInTexture(string characters, int size) { }
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            int s = size == 0 ? fontSize : size;
            // Glyphs are derived from the size alone, unlike Unity's real font metrics. Size 15
            // gives advance and width (15+1)/2 = 8 and height 15; size 0 uses fontSize.
            info = new CharacterInfo { index = ch, size = s, style = style, advance = (s + 1) / 2, glyphWidth = (s + 1) / 2, glyphHeight = s };
            return true;
        }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) { return GetCharacterInfo(ch, out info, size, FontStyle.Normal); }
        public bool GetCharacterInfo(char ch, out CharacterInfo info) { return GetCharacterInfo(ch, out info, 0, FontStyle.Normal); }

        public static Font CreateDynamicFontFromOSFont(string fontname, int size) { return new Font(fontname) { fontSize = size }; }
        /// <summary>
        /// Gives an empty list, unlike Unity, which lists the fonts installed on the system.
        /// </summary>
        public static string[] GetOSInstalledFontNames() { return new string[0]; }
    }
}
