// Stands in for the layout components of UnityEngine.UI (Unity UI): LayoutGroup and its
// horizontal, vertical and grid kinds place their active children from the top left (again
// whenever the active children change), LayoutElement carries a child's sizes, ContentSizeFitter
// sizes a layout group to its children, CanvasScaler holds its settings.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface ILayoutIgnorer
    {
        bool ignoreLayout { get; }
    }

    [AddComponentMenu("Layout/Layout Element", 140)]
    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour, ILayoutIgnorer
    {
        [SerializeField] private bool m_IgnoreLayout;
        [SerializeField] private float m_MinWidth = -1;
        [SerializeField] private float m_MinHeight = -1;
        [SerializeField] private float m_PreferredWidth = -1;
        [SerializeField] private float m_PreferredHeight = -1;
        [SerializeField] private float m_FlexibleWidth = -1;
        [SerializeField] private float m_FlexibleHeight = -1;

        public virtual bool ignoreLayout { get { return m_IgnoreLayout; } set { m_IgnoreLayout = value; } }
        public virtual float minWidth { get { return m_MinWidth; } set { m_MinWidth = value; } }
        public virtual float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
        public virtual float preferredWidth { get { return m_PreferredWidth; } set { m_PreferredWidth = value; } }
        public virtual float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; } }
        public virtual float flexibleWidth { get { return m_FlexibleWidth; } set { m_FlexibleWidth = value; } }
        public virtual float flexibleHeight { get { return m_FlexibleHeight; } set { m_FlexibleHeight = value; } }
    }

    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        [SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        private readonly List<RectTransform> _rectChildren = new List<RectTransform>();
        private readonly List<RectTransform> _laidOut = new List<RectTransform>();

        public RectOffset padding
        {
            get { return m_Padding; }
            set { m_Padding = value; SetDirty(); }
        }

        public TextAnchor childAlignment
        {
            get { return m_ChildAlignment; }
            set { m_ChildAlignment = value; SetDirty(); }
        }

        protected RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        protected List<RectTransform> rectChildren
        {
            get { return _rectChildren; }
        }

        /// <summary>
        /// Collects the active children that take part in the layout.
        /// </summary>
        public virtual void CalculateLayoutInputHorizontal()
        {
            _rectChildren.Clear();
            for (int i = 0; i < transform.childCount; i++)
            {
                RectTransform rect = transform.GetChild(i) as RectTransform;
                // Unity skips a child whose ILayoutIgnorer components ask to be ignored, whatever
                // their type; this stub checks only LayoutElement.
                if (rect == null || !rect.gameObject.activeInHierarchy)
                    continue;
                ILayoutIgnorer ignorer = rect.GetComponent<LayoutElement>();
                if (ignorer != null && ignorer.ignoreLayout)
                    continue;
                _rectChildren.Add(rect);
            }
        }

        public abstract void CalculateLayoutInputVertical();

        public abstract void SetLayoutHorizontal();

        public abstract void SetLayoutVertical();

        /// <summary>
        /// Runs the layout passes at once, where the engine would at the end of the frame.
        /// </summary>
        public void SetDirty()
        {
            if (!IsActive())
                return;
            CalculateLayoutInputHorizontal();
            CalculateLayoutInputVertical();
            SetLayoutHorizontal();
            SetLayoutVertical();
            _laidOut.Clear();
            _laidOut.AddRange(_rectChildren);
            ContentSizeFitter fitter = GetComponent<ContentSizeFitter>();
            if (fitter != null)
                fitter.Fit(rectTransform, _rectChildren, padding);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetDirty();
        }

        /// <summary>
        /// Lays the children out again once one was added, removed, shown or hidden, as the engine rebuilds a
        /// layout marked by such a change before the frame is drawn.
        /// </summary>
        protected virtual void LateUpdate()
        {
            CalculateLayoutInputHorizontal();
            bool same = _rectChildren.Count == _laidOut.Count;
            for (int i = 0; same && i < _rectChildren.Count; i++)
                same = _rectChildren[i] == _laidOut[i];
            if (!same)
                SetDirty();
        }

        /// <summary>
        /// Places a child with its top (left) edge pos from the top (left) edge of this rect.
        /// </summary>
        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
        {
            if (rect == null)
                return;
            rect.anchorMin = new Vector2(0f, 1f);
            rect.anchorMax = new Vector2(0f, 1f);
            Vector2 sizeDelta = rect.sizeDelta;
            Vector2 anchored = rect.anchoredPosition;
            if (axis == 0)
            {
                sizeDelta.x = size;
                anchored.x = pos + size * rect.pivot.x;
            }
            else
            {
                sizeDelta.y = size;
                anchored.y = -pos - size * (1f - rect.pivot.y);
            }
            rect.sizeDelta = sizeDelta;
            rect.anchoredPosition = anchored;
        }

        /// <summary>
        /// Unity combines min, preferred and flexible sizes from every layout element on the child,
        /// such as Text or Image; this stub takes only a LayoutElement's preferred size, else the
        /// child's current size.
        /// </summary>
        protected static float PreferredSize(RectTransform rect, int axis)
        {
            LayoutElement element = rect.GetComponent<LayoutElement>();
            if (element != null)
            {
                float preferred = axis == 0 ? element.preferredWidth : element.preferredHeight;
                if (preferred >= 0f)
                    return preferred;
            }
            return axis == 0 ? rect.rect.width : rect.rect.height;
        }
    }

    /// <summary>
    /// childForceExpandWidth, childForceExpandHeight and childAlignment only trigger a relayout and
    /// change no placement; Unity expands children into spare space and aligns them. Along the
    /// cross axis each child gets its preferred size from the top or left padding.
    /// </summary>
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;
        [SerializeField] protected bool m_ChildForceExpandWidth = true;
        [SerializeField] protected bool m_ChildForceExpandHeight = true;

        public float spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; SetDirty(); }
        }

        public bool childForceExpandWidth
        {
            get { return m_ChildForceExpandWidth; }
            set { m_ChildForceExpandWidth = value; SetDirty(); }
        }

        public bool childForceExpandHeight
        {
            get { return m_ChildForceExpandHeight; }
            set { m_ChildForceExpandHeight = value; SetDirty(); }
        }

        public override void CalculateLayoutInputVertical()
        {
        }

        /// <summary>
        /// Stacks the children along axis at their preferred sizes, spacing apart.
        /// </summary>
        protected void SetChildrenAlongAxis(int axis, bool isVertical)
        {
            bool along = (axis == 1) == isVertical;
            float pos = axis == 0 ? padding.left : padding.top;
            for (int i = 0; i < rectChildren.Count; i++)
            {
                RectTransform child = rectChildren[i];
                float size = PreferredSize(child, axis);
                SetChildAlongAxis(child, axis, pos, size);
                if (along)
                    pos += size + m_Spacing;
            }
        }
    }

    [AddComponentMenu("Layout/Horizontal Layout Group", 150)]
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        public override void SetLayoutHorizontal()
        {
            SetChildrenAlongAxis(0, false);
        }

        public override void SetLayoutVertical()
        {
            SetChildrenAlongAxis(1, false);
        }
    }

    [AddComponentMenu("Layout/Vertical Layout Group", 151)]
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        public override void SetLayoutHorizontal()
        {
            SetChildrenAlongAxis(0, true);
        }

        public override void SetLayoutVertical()
        {
            SetChildrenAlongAxis(1, true);
        }
    }

    /// <summary>
    /// startCorner, startAxis and childAlignment are ignored: cells always fill rows from the top
    /// left. Unity honours all three.
    /// </summary>
    [AddComponentMenu("Layout/Grid Layout Group", 152)]
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft = 0, UpperRight = 1, LowerLeft = 2, LowerRight = 3 }
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        [SerializeField] protected Corner m_StartCorner = Corner.UpperLeft;
        [SerializeField] protected Axis m_StartAxis = Axis.Horizontal;
        [SerializeField] protected Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;
        [SerializeField] protected Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] protected int m_ConstraintCount = 2;

        public Corner startCorner { get { return m_StartCorner; } set { m_StartCorner = value; SetDirty(); } }
        public Axis startAxis { get { return m_StartAxis; } set { m_StartAxis = value; SetDirty(); } }
        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; SetDirty(); } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; SetDirty(); } }
        public Constraint constraint { get { return m_Constraint; } set { m_Constraint = value; SetDirty(); } }
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Mathf.Max(1, value); SetDirty(); } }

        /// <summary>
        /// Cells per row: the fixed column count, else as many as fit the width (at least one).
        /// </summary>
        public int ColumnCount()
        {
            if (m_Constraint == Constraint.FixedColumnCount)
                return m_ConstraintCount;
            if (m_Constraint == Constraint.FixedRowCount)
                return Mathf.Max(1, Mathf.CeilToInt(rectChildren.Count / (float)m_ConstraintCount));
            float width = rectTransform.rect.width - padding.horizontal + m_Spacing.x;
            return Mathf.Max(1, Mathf.FloorToInt(width / (m_CellSize.x + m_Spacing.x) + 0.001f));
        }

        public override void CalculateLayoutInputVertical()
        {
        }

        public override void SetLayoutHorizontal()
        {
            int columns = ColumnCount();
            for (int i = 0; i < rectChildren.Count; i++)
                SetChildAlongAxis(rectChildren[i], 0, padding.left + (m_CellSize.x + m_Spacing.x) * (i % columns), m_CellSize.x);
        }

        public override void SetLayoutVertical()
        {
            int columns = ColumnCount();
            for (int i = 0; i < rectChildren.Count; i++)
                SetChildAlongAxis(rectChildren[i], 1, padding.top + (m_CellSize.y + m_Spacing.y) * (i / columns), m_CellSize.y);
        }
    }

    [AddComponentMenu("Layout/Content Size Fitter", 141)]
    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained,
            MinSize,
            PreferredSize
        }

        [SerializeField] protected FitMode m_HorizontalFit = FitMode.Unconstrained;
        [SerializeField] protected FitMode m_VerticalFit = FitMode.Unconstrained;

        public FitMode horizontalFit { get { return m_HorizontalFit; } set { m_HorizontalFit = value; } }
        public FitMode verticalFit { get { return m_VerticalFit; } set { m_VerticalFit = value; } }

        /// <summary>
        /// Sizes a layout group along each axis fitted to its preferred size: to its laid out children's far
        /// edge and the padding.
        /// </summary>
        internal void Fit(RectTransform rect, List<RectTransform> children, RectOffset padding)
        {
            Vector2 size = rect.sizeDelta;
            float right = 0f, bottom = 0f;
            foreach (RectTransform child in children)
            {
                right = Mathf.Max(right, child.anchoredPosition.x + child.sizeDelta.x * (1f - child.pivot.x));
                bottom = Mathf.Max(bottom, -child.anchoredPosition.y + child.sizeDelta.y * child.pivot.y);
            }
            // MinSize leaves the axis unchanged, as Unconstrained does; Unity fits that axis to
            // the children's minimum size.
            if (m_HorizontalFit == FitMode.PreferredSize)
                size.x = right + padding.right;
            if (m_VerticalFit == FitMode.PreferredSize)
                size.y = bottom + padding.bottom;
            rect.sizeDelta = size;
        }
    }

    /// <summary>
    /// Only holds its settings and never sets the canvas's scale factor, which Unity's CanvasScaler
    /// does from these settings each update.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    [ExecuteInEditMode]
    [AddComponentMenu("Layout/Canvas Scaler", 101)]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }

        [SerializeField] protected ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
        [SerializeField] protected float m_ScaleFactor = 1;
        [SerializeField] protected Vector2 m_ReferenceResolution = new Vector2(800, 600);
        [SerializeField] protected ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
        [SerializeField] protected float m_MatchWidthOrHeight = 0;

        public ScaleMode uiScaleMode { get { return m_UiScaleMode; } set { m_UiScaleMode = value; } }
        public float scaleFactor { get { return m_ScaleFactor; } set { m_ScaleFactor = Mathf.Max(0.01f, value); } }
        public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
        public ScreenMatchMode screenMatchMode { get { return m_ScreenMatchMode; } set { m_ScreenMatchMode = value; } }
        public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }
    }
}
