/*
 * Turns a horizontal strip of panels into a swipeable, optionally auto-advancing carousel nested
 * inside a vertical ScrollRect. RefreshItemsInScroller records one target anchored position per
 * panel and builds pagination dots; swipes, auto-scroll ticks and swipes on other instances all
 * change the current index and go through Move, which tweens the container, swaps the enabled cell
 * and updates the pagination. Drag events are forwarded to the parent ScrollRect, and a per-drag
 * direction lock decides whether a gesture scrolls vertically or flips panels. The drag handlers
 * read the parent passed to SetRootScrollRect.
 */
using Altetia.AssetManagement;
using Altetia.Core;
using Altetia.Events;
using Altetia.Util;
using DRAVAVAN.Frontpage.UI.Cells;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using TMPro;

using DG.Tweening;

namespace DRAVAVAN.Frontpage.UI.Controls
{
    public class ScrollBehaviour : KMonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Header("TextMeshProUGUIs:")]
        [SerializeField]
        private TextMeshProUGUI m_lblPagination;

        [Header("Transforms:")]
        [SerializeField]
        private Transform m_paginationPanel;

        [SerializeField]
        private RectTransform m_rootRectContainerPanel;

        /// <summary>
        /// Serialized, but Awake replaces it with an empty list and RefreshItemsInScroller fills
        /// it.
        /// </summary>
        [SerializeField]
        private List<Vector2> m_lstPanelAnchorePoints;

        [SerializeField]
        [Header("Pagination dot colours:")]
        private Color m_paginationDotOn;

        [SerializeField]
        private Color m_paginationDotOff;

        [SerializeField]
        private float m_fAutoScrollTime = 10.0f;

        [SerializeField]
        [Header("Primatives:")]
        private int m_nCurrentPanel;

        [SerializeField]
        private bool m_bAutoScroll;

        [SerializeField]
        private string m_strTextPaginationSeparator = "/";

        /// <summary>
        /// Static, so every instance shares these events: a swipe on one carousel is broadcast and
        /// each other instance moves the same way, while the handlers skip the sender.
        /// </summary>
        private static EventHandler<EventArgs> OnMoveLeft;
        private static EventHandler<EventArgs> OnMoveRight;
        public event EventHandler OnInstanceMoveLeft;
        public event EventHandler OnInstanceMoveRight;

        private ScrollRect m_uiParentVerticalScrollRect;

        private List<Image> m_lstPaginationDots;
        private List<TexturedCell> m_lstCells;
        private Vector2 m_vPos;

        /// <summary>
        /// Both thresholds are in screen pixels: the total horizontal travel needed for a swipe,
        /// and the per-event delta that locks a drag to one direction.
        /// </summary>
        private readonly int SWIPE_THRESHOLD = 100;
        private readonly float SWIPE_DIRECTION_THRESHOLD = 100f;

        private bool m_bHorizontalSwipeEnabled;
        private bool m_bHasCells;

        private int m_nPreviousPanel;
        private float m_fElapsedTime;

        public override void Awake()
        {
            base.Awake();
            OnMoveLeft += HandleMoveLeftEvent;
            OnMoveRight += HandleMoveRightEvent;

            m_lstPanelAnchorePoints = new List<Vector2>();
            m_lstPaginationDots = new List<Image>();

            m_fElapsedTime = 0f;

            m_bHorizontalSwipeEnabled = true;
        }

        public void SetRootScrollRect(ScrollRect rootScrollRect)
        {
            m_uiParentVerticalScrollRect = rootScrollRect;
        }

        public void RefreshItemsInScroller(List<RectTransform> rectTransforms)
        {
            m_nCurrentPanel = 0;

            m_lstPanelAnchorePoints.Clear();

            foreach (var dot in m_lstPaginationDots)
            {
                if (dot != null) Destroy(dot.gameObject);
            }
            m_lstPaginationDots.Clear();

            foreach (var rt in rectTransforms)
            {
                // The x is negated because the container must move opposite to a panel to bring it
                // into view: a panel at x = 800 gives a container target of -800, while y is kept.
                m_lstPanelAnchorePoints.Add(new Vector2(-rt.anchoredPosition.x, rt.anchoredPosition.y));
                if (m_paginationPanel != null)
                {
                    var image = AssetManager.Instance.GetNewAssetComponent<Image>("HomePanelTrendingNowPaginationDot.prefab");
                    // The dots list was cleared above, so each call builds a fresh set of dots.
                    m_lstPaginationDots.Add(image);
                    image.transform.SetParent(m_paginationPanel);
                    image.transform.localScale = Vector3.one;
                    image.transform.localPosition = Vector3.zero;
                }
            }

            if (m_bAutoScroll && m_lstPanelAnchorePoints.Count > 0)
            {
                // Removed first, so calling this repeatedly keeps a single handler in the update
                // loop.
                UpdateUtil.OnUpdate -= HandleAutoScrollOnUpdate;
                UpdateUtil.OnUpdate += HandleAutoScrollOnUpdate;
            }

            UpdatePagination(0);
        }

        public void AddInnerGameObjectCells(List<TexturedCell> cells)
        {
            if(cells.Count == 0)
            {
                m_bHasCells = false;
                return;
            }
            m_lstCells = cells;
            // Only the first cell is enabled here; Move enables the others as they come into view.
            m_lstCells[0].EnableCell();
            m_bHasCells = m_lstCells == null ? false : true;
        }

        /// <summary>
        /// Leaves m_nPreviousPanel as it was, so the cell swap in Move runs only if that stored
        /// index differs from the new one.
        /// </summary>
        public void ResetScrollerToIndex(int index)
        {
            ResetScollView();
            m_nCurrentPanel = index;
            Move();
        }

        #region IBeginDragHandler

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (m_uiParentVerticalScrollRect != null)
            {
                // Forwarding lets the parent vertical ScrollRect keep scrolling from drags that
                // start on the carousel.
                ExecuteEvents.beginDragHandler(m_uiParentVerticalScrollRect, eventData);
            }

            m_vPos = eventData.position;
        }

        #endregion IBeginDragHandler

        #region IEndDragHandler

        public void OnEndDrag(PointerEventData eventData)
        {
            m_uiParentVerticalScrollRect.vertical = true;
            if (m_uiParentVerticalScrollRect != null)
            {
                ExecuteEvents.endDragHandler(m_uiParentVerticalScrollRect, eventData);
            }
            if (m_bHorizontalSwipeEnabled)
            {
                // Positive deltaX means the pointer ended left of where it began: a start at 500
                // and end at 350 gives 150, above 100, so the view moves to the next panel on the
                // right.
                var deltaX = m_vPos.x - eventData.position.x;

                bool swipeRight = deltaX < 0;

                if (swipeRight == false && Mathf.Abs(deltaX) > SWIPE_THRESHOLD)
                {
                    ResetScollView();
                    MoveRight();

                    EventUtil.NotifyEvent<EventArgs>(OnMoveRight, this, new EventArgs());
                    EventUtil.NotifyEvent(OnInstanceMoveRight, this);
                }
                else if (swipeRight == true && Mathf.Abs(deltaX) > SWIPE_THRESHOLD)
                {
                    ResetScollView();
                    MoveLeft();

                    EventUtil.NotifyEvent<EventArgs>(OnMoveLeft, this, new EventArgs());
                    EventUtil.NotifyEvent(OnInstanceMoveLeft, this);
                }
            }
            // Horizontal swipes are re-enabled at the end of every drag.
            m_bHorizontalSwipeEnabled = true;
        }
        #endregion IEndDragHandler

        #region IDragHandler

        public void OnDrag(PointerEventData eventData)
        {
            if (m_bHorizontalSwipeEnabled)
            {
                // A horizontal step of 100 pixels or more in one event turns off vertical
                // scrolling for the rest of the drag.
                if (Mathf.Abs(eventData.delta.x) >= SWIPE_DIRECTION_THRESHOLD)
                {
                    m_uiParentVerticalScrollRect.vertical = false;
                }
            }
            if (m_uiParentVerticalScrollRect.vertical)
            {
                // Likewise, a large vertical step while vertical scrolling is allowed disables
                // panel flipping for this drag.
                if (Mathf.Abs(eventData.delta.y) >= SWIPE_DIRECTION_THRESHOLD)
                {
                    m_bHorizontalSwipeEnabled = false;
                }
            }
            if (m_uiParentVerticalScrollRect != null)
            {
                ExecuteEvents.dragHandler(m_uiParentVerticalScrollRect, eventData);
            }
        }
        #endregion IDragHandler

        private void ResetScollView()
        {
            if (m_uiParentVerticalScrollRect != null)
            {
            }
        }

        public void MoveRight()
        {
            m_nPreviousPanel = m_nCurrentPanel;

            // Clamped to the last index, so swiping past the end stays there: with 4 panels at
            // index 3 the result is still 3, and Move does not swap cells.
            m_nCurrentPanel = Mathf.Min(m_nCurrentPanel += 1, m_lstPanelAnchorePoints.Count - 1);

            Move();
        }

        public void MoveLeft()
        {
            m_nPreviousPanel = m_nCurrentPanel;

            m_nCurrentPanel = Mathf.Max(m_nCurrentPanel -= 1, 0);

            Move();
        }

        private void Move()
        {
            if (IsDisposed)
            {
                return;
            }
            // The new cell is enabled before the tween so it is visible while sliding in.
            if (m_bHasCells && !m_nPreviousPanel.Equals(m_nCurrentPanel))
            {
                m_lstCells[m_nCurrentPanel].EnableCell();
            }
            // Killing the running tween first lets a quick second move start from wherever the
            // container currently is.
            m_rootRectContainerPanel.DOKill();


                // An index beyond the recorded panels, such as one passed to ResetScrollerToIndex,
                // stops here without moving or updating the pagination.
                if (m_lstPanelAnchorePoints.Count <= m_nCurrentPanel)
                {
                return;
            }

            m_rootRectContainerPanel.DOAnchorPos(m_lstPanelAnchorePoints[m_nCurrentPanel], 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                // The previous cell is disabled only after the slide finishes, so it stays visible
                // while it leaves.
                if (m_bHasCells && !m_nPreviousPanel.Equals(m_nCurrentPanel))
                {
                    m_lstCells[m_nPreviousPanel].DisableCell();
                }
            });
            UpdatePagination(m_nCurrentPanel);

            // Any move restarts the auto-scroll countdown, so a manual swipe delays the next
            // automatic advance by a full m_fAutoScrollTime.
            m_fElapsedTime = 0f;
        }

        private void HandleMoveLeftEvent(object sender, EventArgs e)
        {
            // The sender is the instance that was swiped and has already moved, so only the others
            // react.
            if (!this.Equals(sender as ScrollBehaviour))
            {
                MoveLeft();
            }
        }

        private void HandleMoveRightEvent(object sender, EventArgs e)
        {
            if (!this.Equals(sender as ScrollBehaviour))
            {
                MoveRight();
            }
        }

        private void HandleAutoScrollOnUpdate(object sender, UpdateEventArgs e)
        {
            if (m_lstPanelAnchorePoints.Count <= 0) return;
            m_fElapsedTime += Time.deltaTime;
            if (m_fElapsedTime >= m_fAutoScrollTime)
            {
                m_fElapsedTime = 0;
                m_nPreviousPanel = m_nCurrentPanel;
                // Unlike the clamped manual moves, this wraps to the first panel: with 3 panels,
                // index 2 becomes 0.
                m_nCurrentPanel = ++m_nCurrentPanel % m_lstPanelAnchorePoints.Count;
                Move();
            }
        }

        private void UpdatePagination(int currentPanel)
        {
            if (m_lblPagination != null)
            {
                // Shows the one-based index and the total, e.g. "2/5" for index 1 of 5 with the
                // default separator.
                m_lblPagination.text = string.Concat(m_nCurrentPanel + 1, m_strTextPaginationSeparator, m_lstPanelAnchorePoints.Count);
            }

            if (m_paginationPanel != null)
            {
                for (int i = 0; i < m_lstPaginationDots.Count; i++)
                {
                    if (i == currentPanel)
                    {
                        m_lstPaginationDots[i].color = m_paginationDotOn;
                    }
                    else
                    {
                        m_lstPaginationDots[i].color = m_paginationDotOff;
                    }
                }
            }
        }

        protected override void DisposeSelf()
        {
            if (m_lstPanelAnchorePoints != null)
            {
                m_lstPanelAnchorePoints.Clear();
                m_lstPanelAnchorePoints = null;
            }

            if (m_lstPaginationDots != null)
            {
                m_lstPaginationDots.Clear();
                m_lstPaginationDots = null;
            }

            if (m_lstCells != null)
            {
                m_lstCells.Clear();
                m_lstCells = null;
            }

            m_rootRectContainerPanel.DOKill();

            // Unsubscribing from the static events stops other instances' swipes from reaching
            // this disposed one.
            OnMoveLeft -= HandleMoveLeftEvent;
            OnMoveRight -= HandleMoveRightEvent;
            OnInstanceMoveLeft = null;
            OnInstanceMoveRight = null;

            UpdateUtil.OnUpdate -= HandleAutoScrollOnUpdate;

            base.DisposeSelf();
        }
    }
}
