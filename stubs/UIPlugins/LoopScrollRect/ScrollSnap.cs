// Stands in for the ScrollSnap plug-in (UI plug-in): pages a ScrollRect one view at a time.
// ChangePage moves the content to a page and raises onPageChange; a drag ends on the nearest page.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(ScrollRect))]
    public class ScrollSnap : MonoBehaviour, IEndDragHandler
    {
        public enum ScrollDirection
        {
            Horizontal,
            Vertical
        }

        public delegate void PageSnapChange(int page);

        public event PageSnapChange onPageChange;

        public ScrollDirection direction = ScrollDirection.Horizontal;
        public Button nextButton;
        public Button prevButton;

        private ScrollRect _scrollRect;
        private int _currentPage;

        private ScrollRect scrollRect
        {
            get
            {
                if (_scrollRect == null)
                    _scrollRect = GetComponent<ScrollRect>();
                return _scrollRect;
            }
        }

        private RectTransform content
        {
            get { return scrollRect != null ? scrollRect.content : null; }
        }

        /// <summary>
        /// One page per child of the content.
        /// </summary>
        public int PageCount
        {
            get { return content != null ? content.childCount : 0; }
        }

        private float PageSize
        {
            get
            {
                RectTransform view = scrollRect.viewport != null ? scrollRect.viewport : (RectTransform)transform;
                return direction == ScrollDirection.Horizontal ? view.rect.width : view.rect.height;
            }
        }

        private void Awake()
        {
            if (nextButton != null)
                nextButton.onClick.AddListener(NextScreen);
            if (prevButton != null)
                prevButton.onClick.AddListener(PreviousScreen);
        }

        public int CurrentPage()
        {
            return _currentPage;
        }

        public void NextScreen()
        {
            ChangePage(_currentPage + 1);
        }

        public void PreviousScreen()
        {
            ChangePage(_currentPage - 1);
        }

        /// <summary>
        /// Moves to page (kept within the pages there are) and raises onPageChange with it.
        /// </summary>
        public void ChangePage(int page)
        {
            if (content == null)
                return;
            page = Mathf.Clamp(page, 0, Math.Max(0, PageCount - 1));
            float offset = page * PageSize;
            Vector2 position = content.anchoredPosition;
            if (direction == ScrollDirection.Horizontal)
                position.x = -offset;
            else
                position.y = offset;
            scrollRect.StopMovement();
            content.anchoredPosition = position;
            _currentPage = page;
            if (onPageChange != null)
                onPageChange(page);
        }

        /// <summary>
        /// Snaps to the page nearest the content's position.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            if (content == null)
                return;
            float size = PageSize;
            if (size <= 0f)
                return;
            float offset = direction == ScrollDirection.Horizontal ? -content.anchoredPosition.x : content.anchoredPosition.y;
            ChangePage(Mathf.RoundToInt(offset / size));
        }
    }
}
