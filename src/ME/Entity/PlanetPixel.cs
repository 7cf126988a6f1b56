/*
 * Turns a two-sided tile around its local X axis to show one of two materials. CreateNode builds
 * front and back children once, facing opposite ways. Flip puts a material on the side about to
 * face out and enables the component, and Update then eases the angle until it stops.
 * FlipImmediate snaps instead. CreateNode must run before any flip or Update, since they use its
 * cached transforms.
 */
using Debug = UnityEngine.Debug;
using UnityEngine;
using ME.Utils;

namespace ME.Entity {
    public class PlanetPixel : MonoBehaviour {

        public int x;
        public int y;
        public float speed = 10f;

        public PlanetBitmap bitmap;
        Renderer _fore, _back;
        /// <summary>
        /// Current and target angles in degrees; Update moves _from toward _to.
        /// </summary>
        float _from, _to;
        Transform _ftransform, _btransform;
        /// <summary>
        /// True means the front is showing at 0 degrees, false the back at 180.
        /// </summary>
        bool _side = true;

        void Awake()
        {
        }

        public void CreateNode(Mesh mesh)
        {
            // The null checks let repeated calls reuse the existing children.
            if (_fore == null)
            {
                _fore = this.CreateNode(mesh, 0f, 0.1f);
                _ftransform = _fore.transform;
            }
            if (_back == null)
            {
                // Turned 180 degrees and offset below so it faces away from the front.
                _back = this.CreateNode(mesh, -180f, -0.1f);
                _btransform = _back.transform;
            }
        }

        Renderer CreateNode(Mesh mesh, float xRot, float offset)
        {
            var trans = base.transform.CreateChild();
            var go = trans.gameObject;
            var mf = go.AddComponent<MeshFilter>();
            var mr = go.AddComponent<MeshRenderer>();
            go.hideFlags = base.gameObject.hideFlags;
            trans.localPosition = new Vector3(0f, offset, 0f);
            trans.localRotation = Quaternion.Euler(xRot, 0f, 0f);
            mf.sharedMesh = mesh;
            mr.hideFlags = go.hideFlags;
            return mr;
        }

        public void Flip(Material material)
        {
            this._side = !this._side;
            this._to = this._side == true ? 0f : 180f;
            (this._side == true ? this._fore : this._back).sharedMaterial = material;
            this.enabled = true;
        }

        public void FlipImmediate(Material material)
        {
            this._side = !this._side;
            this._from = this._to = this._side == true ? 0f : 180f;
            (this._side == true ? this._fore : this._back).sharedMaterial = material;
            this._ftransform.localRotation = Quaternion.Euler(this._from, 0f, 0f);
            this._btransform.localRotation = Quaternion.Euler(this._from + 180f, 0f, 0f);
            this.enabled = false;
        }

        public void Set(float to)
        {
            this._to = to;
            this.enabled = true;
        }

        void Update()
        {
            // Eases by a share of the remaining gap: with speed 10 and a 0.016 second frame, 0
            // toward 180 first reaches 28.8.
            this._from = Mathf.Lerp(this._from, this._to, Time.deltaTime * speed);
            // Within one degree it snaps and disables itself, so Update stops being called.
            if (Mathf.Abs(this._from - this._to) <= 1f)
            {
                this._from = this._to;
                this.enabled = false;
            }
            this._ftransform.localRotation = Quaternion.Euler(this._from, 0f, 0f);
            // The back always stays 180 degrees from the front.
            this._btransform.localRotation = Quaternion.Euler(this._from + 180f, 0f, 0f);
        }

    }
    
}
