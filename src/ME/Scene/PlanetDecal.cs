/*
 * Draws a flat, vertex-coloured, textured quad over a planet and can spin it or pulse its size
 * every frame. Awake builds the quad mesh and its renderer. Reset restores every animation and
 * placement value, and it rewrites the UVs only when the GameObject name shows that a different
 * texture region is needed. The base position, which comes from represent, and a separate XZ
 * offset are tracked apart, so either can change without losing the other. Update runs only while
 * the component is enabled, and the speed and range setters switch that on and off.
 */
using System;
using UnityEngine;
using ME.Utils;

namespace ME.Scene
{
    public class PlanetDecal : MonoBehaviour
    {
        private Transform _transform;
        /// <summary>
        /// _scaleTime and _rotateTime are cycle phases in [0, 1), advanced by delta times speed and
        /// wrapped back to 0.
        /// </summary>
        private float _scaleTime = 0f;
        private float _scaleSpeed = 0f;
        /// <summary>
        /// Amplitude that Update adds to and subtracts from _scale.
        /// </summary>
        private float _scaleRange = 0f;
        private float _rotation = 0f;
        private float _rotateTime = 0f;
        private float _rotateSpeed = 0f;
        private Vector2 _offset = Vector2.zero;
        private float _height;
        private float _scale;
        private uint _color;
        private Mesh _mesh;
        private MeshRenderer _renderer;

        [NonSerialized]
        public PlanetRepresent represent;

        public Material material {
            get {
                // Uses sharedMaterial, so no per-renderer material copy is created.
                return _renderer.sharedMaterial;
            }
            set {
                _renderer.sharedMaterial = value;
            }
        }

        public Vector2 offset { get { return _offset; } }
        public float scaleSpeed { 
            get { return _scaleSpeed; } 
            set { 
                // Setting an animation speed or range to zero keeps the component enabled while
                // another animation is still set. Setters that run later can turn Update back off.
                if (_scaleSpeed != value) {
                    _scaleSpeed = value;
                    enabled = _scaleSpeed != 0 || _rotateSpeed != 0;
                }
            } 
        }
        public float rotateSpeed { 
            get { return _rotateSpeed; } 
            set { 
                if (_rotateSpeed != value) {
                    _rotateSpeed = value;
                    enabled = _rotateSpeed != 0 || _scaleSpeed != 0;
                }
            } 
        }
        public bool visible {
            get { return _renderer.enabled; }
            set { _renderer.enabled = value; }
        }
        public float scale {
            get { return _scale; }
            set {
                if (_scale != value) {
                    _scale = value;
                    SetScale(value, value, value);
                }
            }
        }
        public float scaleRange {
            get { return _scaleRange; }
            set {
                if (_scaleRange != value) {
                    _scaleRange = value;
                    enabled = _scaleRange != 0 || _rotateSpeed != 0;
                }
            }
        }
        public float height {
            get { return _height; }
            set {
                if (_height != value) {
                    // Keeps x and z and replaces only y; _height stores the value without the
                    // random jitter of up to 0.01.
                    Vector3 vec = _transform.localPosition;
                    _height = value;
                    vec.y = _height + UnityEngine.Random.Range(-0.01f, 0.01f);
                    _transform.localPosition = vec;
                }
            }
        }

        public float rotation { get { return _rotation; } }

        public void SetRotation(float value)
        {
            if (_rotation != value) {
                _rotation = value;
                // While a spin is running, the value is only stored, because Update sets the
                // rotation every frame.
                if (_rotateSpeed == 0) {
                    _transform.localRotation = Quaternion.Euler(0, _rotation, 0);
                }
            }
        }

        public uint GetColor() {
            return _color;
        }

        public void SetColor(uint argb)
        {
            if (_color != argb) {
                // The same colour goes to all four vertices, so the whole quad is tinted evenly.
                Color32 color = ME.Utils.ColorEx.ARGB(argb);
                _color = argb;
                _mesh.colors32 = new Color32[]{ color, color, color, color };
            }
        }

        public void SetScale(float x, float y, float z)
        {
            // Each axis gets its own random jitter in [-0.01, 0.01].
            _transform.localScale = new Vector3(x + UnityEngine.Random.Range(-0.01f, 0.01f),
                y + UnityEngine.Random.Range(-0.01f, 0.01f),
                z + UnityEngine.Random.Range(-0.01f, 0.01f)
            );
        }

        public void SetOffset(Vector2 offset)
        {
            // Removes the previous offset before adding the new one, so the base position is kept.
            // Example: x = 5 with old offset (1, 0) and new offset (3, 2) gives x = 5 - 1 + 3 = 7
            // and raises z by 2. Offset y maps to z.
            Vector3 vec = _transform.localPosition;
            vec.x -= _offset.x;
            vec.z -= _offset.y;
            _offset = offset;
            vec.x += _offset.x;
            vec.z += _offset.y;
            _transform.localPosition = vec;
        }

        public void SetOffset(float ox, float oy)
        {
            Vector3 vec = _transform.localPosition;
            vec.x -= _offset.x;
            vec.z -= _offset.y;
            _offset = new Vector2(ox, oy);
            vec.x += _offset.x;
            vec.z += _offset.y;
            _transform.localPosition = vec;
        }

        public void SetPosition2d(Vector3 value)
        {
            // The offset is added after translation, so it survives position changes.
            var pos = represent.TranslateLocal2(value, _height);
            pos.x += _offset.x;
            pos.z += _offset.y;
            _transform.localPosition = pos;

        }

        public void Reset(PlanetDecalData data, Color32 color, float size, float height)
        {
            // Stops Update until a speed or range is set again.
            enabled = false;
            // Always applies the size, since an animation may have changed the transform scale.
            _scale = size;
            SetScale(size, size, size);
            _scaleRange = 0f;
            _scaleTime = 0f;
            _scaleSpeed = 0f;
            _rotation = 0f;
            _rotateTime = 0;
            _rotateSpeed = 0f;
            // Only _height is stored here; the transform does not move until SetPosition2d or the
            // height setter applies it.
            _height = height + UnityEngine.Random.Range(-0.01f, 0.01f);
            _offset = Vector2.zero;
            _transform.localRotation = Quaternion.identity;
            _color = ME.Utils.ColorEx.ARGB(color);
            _mesh.colors32 = new Color32[] { color, color, color, color };
            // The GameObject name records which region is mapped, so the UVs are rewritten only
            // when the decal changes. Vertices 1 and 2 take v = y, vertices 0 and 3 take v = w,
            // and x and z are the left and right u. mesh.uv returns a copy, so the edited array is
            // assigned back.
            if (gameObject.name != data.name) {
                var uv = _mesh.uv;
                Vector4 vec = data.texcoords;
                uv[1].Set(vec.x, vec.y);
                uv[0].Set(vec.x, vec.w);
                uv[3].Set(vec.z, vec.w);
                uv[2].Set(vec.z, vec.y);
                _mesh.uv = uv;
                gameObject.name = data.name;
            }
        }

        public void Reset(Color32 color, float size, float height)
        {
            // This name marks the full 0..1 UV mapping, so a later data Reset with a real decal
            // name maps its region again.
            string temp = "!!TEMP!!";
            enabled = false;
            // Always applies the size, since an animation may have changed the transform scale.
            _scale = size;
            SetScale(size, size, size);
            _scaleRange = 0f;
            _scaleTime = 0f;
            _scaleSpeed = 0f;
            _rotation = 0f;
            _rotateTime = 0;
            _rotateSpeed = 0f;
            _height = height + UnityEngine.Random.Range(-0.01f, 0.01f);
            _offset = Vector2.zero;
            _transform.localRotation = Quaternion.identity;
            _color = ME.Utils.ColorEx.ARGB(color);
            _mesh.colors32 = new Color32[] { color, color, color, color };
            if (this.gameObject.name != temp) {
                var uv = _mesh.uv;
                uv[1].Set(0, 1); //left-top
                uv[0].Set(0, 0); //left-bottom
                uv[3].Set(1, 0); //right-bottom
                uv[2].Set(1, 1); //right-top
                _mesh.uv = uv;
                gameObject.name = temp;
            }
        }

        private void Awake()
        {
            _renderer = this.gameObject.AddComponent<MeshRenderer>();
            _transform = this.transform;
            _mesh = new Mesh();
            _mesh.name = "Decal Quad";
            // Marks the mesh for frequent updates, since colours and UVs are written again on each
            // Reset.
            _mesh.MarkDynamic();
            // A unit square in the XZ plane, centred on the origin, so the transform scale equals
            // the decal's size. The two triangles 0-1-2 and 0-2-3 cover it.
            _mesh.vertices = new Vector3[]
            {
                new Vector3(-0.5f, 0f, -0.5f),
                new Vector3(-0.5f, 0f, 0.5f),
                new Vector3(0.5f, 0f, 0.5f),
                new Vector3(0.5f, 0f, -0.5f),
            };
            _mesh.uv = new Vector2[]
            {
                new Vector2(0, 0),
                new Vector2(0, 1),
                new Vector2(1, 1),
                new Vector2(1, 0),
            };
            _mesh.triangles = new int[]
            {
                0, 1, 2,
                0, 2, 3,
            };
            this.gameObject.AddComponent<MeshFilter>().mesh = _mesh;
        }

        private void Update()
        {
            float delta = Time.deltaTime;
            if (_rotateSpeed != 0f) {
                // One full turn takes 1 / speed seconds; for example, speed 0.5 turns once every 2
                // seconds. Any phase past 1 is dropped when it wraps.
                _rotateTime += delta * _rotateSpeed;
                _transform.localRotation = Quaternion.Euler(0, Mathf.Lerp(0, 360, _rotateTime), 0);
                if (_rotateTime >= 1) {
                    _rotateTime = 0f;
                }
            }
            if (_scaleSpeed != 0f)
            {
                Vector3 scaleMin = new Vector3(_scale + UnityEngine.Random.Range(-0.01f, 0.01f), _scale + UnityEngine.Random.Range(-0.01f, 0.01f), _scale + UnityEngine.Random.Range(-0.01f, 0.01f));
                Vector3 range = new Vector3(_scaleRange, _scaleRange, _scaleRange);
                Vector3 scaleMax = scaleMin + range;
                scaleMin -= range;
                _scaleTime += delta * _scaleSpeed;
                // The weight |(phase - 0.5) * 2| falls from 1 to 0 and back, so the scale grows
                // from min to max at mid-cycle and returns. Example: scale 1 with range 0.2 swings
                // between about 0.8 and 1.2.
                _transform.localScale = Vector3.Lerp(scaleMax, scaleMin, Mathf.Abs((_scaleTime - .5f) * 2));
                if (_scaleTime >= 1f)
                {
                    _scaleTime = 0f;
                }
            }
        }

        public void OnDestroy()
        {
            // The mesh made in Awake is not destroyed along with the GameObject, so it is freed
            // here.
            if (_mesh != null)
            {
                UnityEngine.Object.DestroyImmediate(_mesh);
                _mesh = null;
            }
        }
    }
}
