// Stands in for the LoopScrollRect plug-in (UI plug-in): a ScrollRect that shows totalCount items
// through a few pooled cells under content. A cell is told its item index by the message
// "ScrollCellIndex"; cells made or re-indexed are handed to ItemChange as a List<Transform>.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Where cells come from: the prefab, else the resource prefabName; returned cells are kept
    /// for reuse.
    /// </summary>
    [Serializable]
    public class LoopScrollPrefabSource
    {
        public GameObject prefab;
        public string prefabName;
        public int poolSize = 5;

        private readonly Stack<GameObject> _pool = new Stack<GameObject>();

        public virtual GameObject GetObject()
        {
            while (_pool.Count > 0)
            {
                GameObject pooled = _pool.Pop();
                if (pooled != null)
                {
                    pooled.SetActive(true);
                    return pooled;
                }
            }
            GameObject source = prefab;
            if (source == null && !string.IsNullOrEmpty(prefabName))
                source = Resources.Load<GameObject>(prefabName);
            if (source == null)
                return null;
            GameObject go = Object.Instantiate(source);
            go.SetActive(true);
            return go;
        }

        public virtual void ReturnObject(Transform cell, Transform poolRoot)
        {
            cell.gameObject.SetActive(false);
            cell.SetParent(poolRoot, false);
            _pool.Push(cell.gameObject);
        }
    }

    public abstract class LoopScrollRect : ScrollRect
    {
        public LoopScrollPrefabSource prefabSource = new LoopScrollPrefabSource();

        /// <summary>
        /// Number of items; set it, then ClearCells and RefillCells.
        /// </summary>
        [NonSerialized] public int totalCount;

        /// <summary>
        /// Rows kept made beyond each end of the view.
        /// </summary>
        public int cacheExtendCount = 1;

        public event EventHandler ItemChange;
        public event Action BeginDragEvent;

        protected float contentSpacing = 0f;
        protected int contentConstraintCount = 1;
        protected int directionSign = 0;
        protected int itemTypeStart = 0;
        protected int itemTypeEnd = 0;

        private readonly Dictionary<int, RectTransform> _cells = new Dictionary<int, RectTransform>();
        private readonly List<Transform> _changed = new List<Transform>();
        private GridLayoutGroup _grid;
        private float _rowSize;

        protected abstract float GetSize(RectTransform item);

        protected abstract float GetDimension(Vector2 vector);

        protected abstract float GetDimension(Vector3 vector);

        protected abstract Vector2 GetVector(float value);

        /// <summary>
        /// Takes the spacing and the cells per row from the content's layout group.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            if (content == null)
                return;
            _grid = content.GetComponent<GridLayoutGroup>();
            if (_grid != null)
            {
                contentSpacing = GetDimension(_grid.spacing);
                if (_grid.constraint != GridLayoutGroup.Constraint.Flexible)
                    contentConstraintCount = _grid.constraintCount;
            }
            else
            {
                HorizontalOrVerticalLayoutGroup layout = content.GetComponent<HorizontalOrVerticalLayoutGroup>();
                if (layout != null)
                    contentSpacing = layout.spacing;
            }
            // The cells are placed here (PlaceCell): the content's layout group only lends its spacing.
            LayoutGroup group = content.GetComponent<LayoutGroup>();
            if (group != null)
                group.enabled = false;
        }

        private int constraint
        {
            get { return Math.Max(1, contentConstraintCount); }
        }

        private bool scrollsVertically
        {
            get { return GetDimension(new Vector2(0f, 1f)) != 0f; }
        }

        /// <summary>
        /// Replaces the scrolling-axis part of v.
        /// </summary>
        private Vector2 WithDimension(Vector2 v, float value)
        {
            return v - GetVector(GetDimension(v)) + GetVector(value);
        }

        /// <summary>
        /// Returns every cell to the pool.
        /// </summary>
        public void ClearCells()
        {
            foreach (var pair in _cells)
            {
                if (pair.Value != null)
                    prefabSource.ReturnObject(pair.Value, transform);
            }
            _cells.Clear();
            _changed.Clear();
            itemTypeStart = 0;
            itemTypeEnd = 0;
        }

        /// <summary>
        /// Rebuilds the cells with item offset's row at the start of the view.
        /// </summary>
        public void RefillCells(int offset = 0)
        {
            if (content == null)
                return;
            ClearCells();
            _rowSize = 0f;
            StopMovement();
            if (totalCount <= 0)
            {
                content.sizeDelta = WithDimension(content.sizeDelta, 0f);
                return;
            }

            int startRow = Mathf.Clamp(offset, 0, totalCount - 1) / constraint;
            RectTransform first = MakeCell(startRow * constraint);
            if (first == null)
                return;
            _rowSize = GetSize(first);
            PlaceCell(first, startRow * constraint);

            int rows = (totalCount + constraint - 1) / constraint;
            content.sizeDelta = WithDimension(content.sizeDelta, Mathf.Max(0f, rows * _rowSize - contentSpacing));
            content.anchoredPosition += GetVector(-directionSign * (startRow * _rowSize - ScrolledDistance()));
            UpdateCells();
        }

        protected override void SetContentAnchoredPosition(Vector2 position)
        {
            base.SetContentAnchoredPosition(position);
            if (_cells.Count > 0)
                UpdateCells();
        }

        /// <summary>
        /// Makes the cells of the rows in view (and cacheExtendCount rows beyond each end), returns
        /// the others, and raises ItemChange with the cells given a new index. With no view size
        /// known every item is shown.
        /// </summary>
        private void UpdateCells()
        {
            int totalRows = (totalCount + constraint - 1) / constraint;
            int startRow = 0;
            int endRow = totalRows;
            float viewSize = GetDimension(viewRect.rect.size);
            if (_rowSize > 0f && viewSize > 0f)
            {
                float scrolled = ScrolledDistance();
                int firstVisible = Mathf.FloorToInt(scrolled / _rowSize);
                int lastVisible = Mathf.CeilToInt((scrolled + viewSize) / _rowSize);
                startRow = Mathf.Clamp(firstVisible - cacheExtendCount, 0, totalRows);
                endRow = Mathf.Clamp(lastVisible + cacheExtendCount, startRow, totalRows);
            }

            int start = startRow * constraint;
            int end = Math.Min(totalCount, endRow * constraint);

            var outside = new List<int>();
            foreach (var pair in _cells)
            {
                if (pair.Key < start || pair.Key >= end)
                    outside.Add(pair.Key);
            }
            for (int i = 0; i < outside.Count; i++)
            {
                prefabSource.ReturnObject(_cells[outside[i]], transform);
                _cells.Remove(outside[i]);
            }

            for (int i = start; i < end; i++)
            {
                if (!_cells.ContainsKey(i) && MakeCell(i) == null)
                    break;
            }
            for (int i = start; i < end; i++)
            {
                RectTransform cell;
                if (_cells.TryGetValue(i, out cell))
                    cell.SetSiblingIndex(i - start);
            }
            itemTypeStart = start;
            itemTypeEnd = end;

            if (_changed.Count > 0)
            {
                var changed = new List<Transform>(_changed);
                _changed.Clear();
                if (ItemChange != null)
                    ItemChange(changed, EventArgs.Empty);
            }
        }

        /// <summary>
        /// How far the content's start edge has moved past the view's start edge: the top edges
        /// when it runs downward (directionSign -1), else the left edges.
        /// </summary>
        private float ScrolledDistance()
        {
            Rect view = viewRect.rect;
            Rect rect = content.rect;
            Vector3 position = content.localPosition;
            if (directionSign < 0)
                return GetDimension(position) + GetDimension(rect.max) - GetDimension(view.max);
            return GetDimension(view.min) - (GetDimension(position) + GetDimension(rect.min));
        }

        private RectTransform MakeCell(int index)
        {
            GameObject go = prefabSource.GetObject();
            if (go == null)
                return null;
            RectTransform cell = go.GetComponent<RectTransform>();
            cell.SetParent(content, false);
            _cells[index] = cell;
            PlaceCell(cell, index);
            go.SendMessage("ScrollCellIndex", index);
            _changed.Add(cell);
            return cell;
        }

        /// <summary>
        /// Rows run from the content's top left, one row size apart; grid columns run across.
        /// </summary>
        private void PlaceCell(RectTransform cell, int index)
        {
            Vector2 topLeft = new Vector2(0f, 1f);
            cell.anchorMin = topLeft;
            cell.anchorMax = topLeft;
            cell.pivot = topLeft;
            int row = index / constraint;
            int column = index % constraint;
            Vector2 position = GetVector(directionSign * row * _rowSize);
            if (_grid != null && column > 0)
            {
                if (scrollsVertically)
                    position.x += column * (_grid.cellSize.x + _grid.spacing.x);
                else
                    position.y -= column * (_grid.cellSize.y + _grid.spacing.y);
            }
            cell.anchoredPosition = position;
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            base.OnBeginDrag(eventData);
            if (BeginDragEvent != null)
                BeginDragEvent();
        }
    }
}
