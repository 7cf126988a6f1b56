// Stands in for UnityEngine.UI.Graphic and MaskableGraphic (Unity UI): a coloured, materialled UI
// element whose mesh is built by OnPopulateMesh and rewritten by the mesh effects beside it.
// Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface IMeshModifier
    {
        void ModifyMesh(Mesh mesh);
        void ModifyMesh(VertexHelper verts);
    }

    /// <summary>
    /// Only sets a flag that FillMesh clears; Unity also registers the graphic with the canvas
    /// update registry to be rebuilt before drawing.
    /// </summary>
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        private RectTransform _rectTransform;
        private bool _verticesDirty = true;
        private bool _materialDirty = true;
        private bool _layoutDirty = true;

        /// <summary>
        /// Settable here and null until something sets it; in Unity this property is read-only and
        /// gives the canvas's default material.
        /// </summary>
        public static Material defaultGraphicMaterial { get; set; }

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color != value)
                {
                    m_Color = value;
                    SetVerticesDirty();
                }
            }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public virtual Material defaultMaterial
        {
            // The base Graphic in Unity gives the white texture here, not null.
            get { return defaultGraphicMaterial; }
        }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set
            {
                if (m_Material != value)
                {
                    m_Material = value;
                    SetMaterialDirty();
                }
            }
        }

        public virtual Material materialForRendering
        {
            get { return material; }
        }

        public virtual Texture mainTexture
        {
            get { return null; }
        }

        public RectTransform rectTransform
        {
            get
            {
                if (_rectTransform == null)
                    _rectTransform = GetComponent<RectTransform>();
                return _rectTransform;
            }
        }

        public Canvas canvas
        {
            get { return GetComponentInParent<Canvas>(); }
        }

        public CanvasRenderer canvasRenderer
        {
            get { return GetComponent<CanvasRenderer>(); }
        }

        public int depth
        {
            // Always -1 in this stub; Unity gives the CanvasRenderer's absolute depth and -1 only
            // when the graphic is not drawn.
            get { return -1; }
        }

        public bool isVerticesDirty
        {
            get { return _verticesDirty; }
        }

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        public virtual void SetLayoutDirty()
        {
            _layoutDirty = true;
        }

        public virtual void SetVerticesDirty()
        {
            _verticesDirty = true;
        }

        public virtual void SetMaterialDirty()
        {
            _materialDirty = true;
        }

        public virtual void SetNativeSize()
        {
        }

        /// <summary>
        /// Builds the mesh into vh as the engine would before drawing: OnPopulateMesh, then each
        /// active mesh effect on the object.
        /// </summary>
        public void FillMesh(VertexHelper vh)
        {
            OnPopulateMesh(vh);
            foreach (var modifier in GetComponents<BaseMeshEffect>())
                modifier.ModifyMesh(vh);
            _verticesDirty = false;
        }

        public virtual void Rebuild()
        {
            using (var vh = new VertexHelper())
                FillMesh(vh);
            _materialDirty = false;
            _layoutDirty = false;
        }

        /// <summary>
        /// The default mesh is one quad over the rect, in the graphic's colour.
        /// </summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = GetPixelAdjustedRect();
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.x, r.y), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.x, r.y + r.height), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.x + r.width, r.y + r.height), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.x + r.width, r.y), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        public Rect GetPixelAdjustedRect()
        {
            return rectTransform != null ? rectTransform.rect : new Rect(0f, 0f, 0f, 0f);
        }

        /// <summary>
        /// Sets color at once and ignores duration and ignoreTimeScale; Unity instead tweens the
        /// CanvasRenderer's colour over time and leaves color unchanged.
        /// </summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            Color c = targetColor;
            if (!useAlpha)
                c.a = color.a;
            color = c;
        }

        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            Color c = color;
            c.a = alpha;
            color = c;
        }

        /// <summary>
        /// Every raycast filter up the parents must pass the point (a CanvasGroup's: blocksRaycasts),
        /// up to a canvas that sorts itself; groups above one that ignores its parents are skipped.
        /// </summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!IsActive() || !raycastTarget)
                return false;
            bool ignoreParentGroups = false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (Component c in t.GetComponents<Component>())
                {
                    var canvas = c as Canvas;
                    if (canvas != null && canvas.overrideSorting)
                        stop = true;
                    var filter = c as ICanvasRaycastFilter;
                    if (filter == null)
                        continue;
                    var group = c as CanvasGroup;
                    if (group != null)
                    {
                        if (ignoreParentGroups)
                            continue;
                        ignoreParentGroups = group.ignoreParentGroups;
                    }
                    if (!filter.IsRaycastLocationValid(sp, eventCamera))
                        return false;
                }
                if (stop)
                    break;
            }
            return true;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetAllDirty();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            SetVerticesDirty();
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
        [SerializeField] private bool m_Maskable = true;

        public bool maskable
        {
            get { return m_Maskable; }
            set { m_Maskable = value; }
        }
    }
}
