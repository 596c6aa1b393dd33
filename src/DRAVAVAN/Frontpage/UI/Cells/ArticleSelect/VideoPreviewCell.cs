/*
 * Drives one row of a scrolling video list. InitCell fills the labels, the claimed and unclaimed
 * markers and the image URL, and stores the tap callback, the list's world-space vertical bounds
 * and the drag targets; RefreshCell rewrites the same content when the row is reused. Show
 * subscribes a per-frame bounds check that enables the cell while it overlaps the bounds and
 * disables it otherwise, and Hide and DisposeSelf unsubscribe it. Drag events are recorded and
 * forwarded to the ScrollRect and pull-to-refresh behaviour, and a tap counts only when the
 * recorded drag distance is at most one unit.
 */
using System;
using DG.Tweening;
using Altetia.AssetManagement;
using Altetia.Events;
using Altetia.UGUI.Controls;
using Altetia.Util;
using DRAVAVAN.Frontpage.UI.Cells;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.Util;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Cells.ArticleSelect
{
    public class VideoPreviewCell : TexturedCell, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Header("TMProUGUI:")]
        [SerializeField]
        TextMeshProUGUI m_lblArticleHeader;
        [SerializeField]
        TextMeshProUGUI m_lblArticlePreview;
        [SerializeField]
        TextMeshProUGUI m_lblArticleDate;

        [Header("FPButtons:")]
        [SerializeField]
        FPButton m_btn;

        [Header("GameObjects:")]
        [SerializeField]
        GameObject m_goPlayBtnImg;
        [SerializeField]
        GameObject m_goClaimed;
        [SerializeField]
        GameObject m_goUnclaimed;

        [Header("Transforms:")]
        [SerializeField]
        Transform m_TopBounds;
        [SerializeField]
        Transform m_BottomBounds;

        [Header("CanvasGroups:")]
        [SerializeField]
        CanvasGroup m_InnerCellCanvasGroup;

        [Header("PressAnimator")]
        [SerializeField]
        private ButtonPressFadeBehaviour btnPressAnimator;
        /// <summary>
        /// Index handed back to m_videoOnClickHandler when the cell is tapped.
        /// </summary>
        int m_nVideoPosition;
        Action<int> m_videoOnClickHandler;

        /// <summary>
        /// World-space y limits of the visible scroll area; the cell counts as visible while the
        /// span between its top and bottom markers overlaps this range.
        /// </summary>
        private float m_WorldTopScrollBounds;
        private float m_WorldBottomScrollBounds;

        /// <summary>
        /// Both start at INITIAL, so the first Show or Hide and the first EnableCell or DisableCell
        /// always get past their early-return guards.
        /// </summary>
        ShowState m_ShowState;
        State m_State;

        //Used for drag checking
        private ScrollRect scrollRect = null;
        private PullToRefreshBehaviour pullToRefreshBehaviour = null;

        private enum ShowState
        {
            INITIAL = 0,
            SHOWN,
            HIDDEN,
        }

        private enum State
        {
            INITIAL = 0,
            ENABLED,
            DISABLED,
        }

        public override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// Pointer positions from the last drag. HandleOnClick compares them to tell a tap from a
        /// drag, and zeroes them after it rejects a tap.
        /// </summary>
        private Vector2 startDragPos;
        private Vector2 endDragPos;

        #region Public Methods
        /// <summary>
        /// Resets both state fields to INITIAL so a reused cell is enabled again by the next bounds
        /// check. It does not call Show, so the per-frame check starts only once Show runs.
        /// m_lblArticleHeader must be assigned, while the preview and date labels may be left
        /// empty.
        /// </summary>
        public void InitCell(
            int videoPosition,
            string articleHeader,
            string articlePreview,
            string articleDate,
            string imageUrl,
            Action<int> VideoOnClickHandler,
            float _worldTopScrollBounds,
            float _worldBottomScrollBounds,
            ScrollRect sr,
            PullToRefreshBehaviour refreshBehaviour,
            bool isRedeemed
            )
        {
            m_State = State.INITIAL;
            m_ShowState = ShowState.INITIAL;
            m_nVideoPosition = videoPosition;
            m_WorldTopScrollBounds = _worldTopScrollBounds;
            m_WorldBottomScrollBounds = _worldBottomScrollBounds;
            m_lblArticleHeader.text = articleHeader;
            if (m_lblArticlePreview != null)
            {
                m_lblArticlePreview.text = articlePreview;
            }
            if (m_lblArticleDate != null)
            {
                m_lblArticleDate.text = articleDate;
            }

            m_ImageURL = imageUrl;
            m_goClaimed.SetActive(isRedeemed);
            m_goUnclaimed.SetActive(!isRedeemed);

            m_videoOnClickHandler = VideoOnClickHandler;

            scrollRect = sr;
            pullToRefreshBehaviour = refreshBehaviour;
        }

        /// <summary>
        /// Updates content only and leaves the state, bounds and callback as they were. It sets the
        /// inherited hasRefreshed flag and reloads the image right away only when the cell is
        /// already enabled; otherwise the load waits until the bounds check enables it.
        /// </summary>
        public void RefreshCell(
            int videoPosition,
            string articleHeader,
            string articlePreview,
            string articleDate,
            string imageUrl,
            bool isRedeemed
            )
        {
            m_nVideoPosition = videoPosition;
            m_lblArticleHeader.text = articleHeader;
            if (m_lblArticlePreview != null)
            {
                m_lblArticlePreview.text = articlePreview;
            }
            if (m_lblArticleDate != null)
            {
                m_lblArticleDate.text = articleDate;
            }
            m_ImageURL = imageUrl;
            m_goClaimed.SetActive(isRedeemed);
            m_goUnclaimed.SetActive(!isRedeemed);
            hasRefreshed = true;

            if (m_State == State.ENABLED)
            {
                RefreshImage();
            }
        }

        public void ShowPlayImgBtn()
        {
            m_goPlayBtnImg.SetActive(true);
        }

        /// <summary>
        /// The guard keeps the update handler from being added twice; with two subscriptions, the
        /// single removal in Hide would leave one running.
        /// </summary>
        public void Show()
        {
            if (m_ShowState == ShowState.SHOWN)
                return;

            m_ShowState = ShowState.SHOWN;
            gameObject.SetActive(true);
            UpdateUtil.OnUpdate += HandleBoundsCheckOnUpdate;
        }

        /// <summary>
        /// Mirrors Show: the guard makes the handler removal happen once per hide.
        /// </summary>
        public void Hide()
        {
            if (m_ShowState == ShowState.HIDDEN)
                return;

            m_ShowState = ShowState.HIDDEN;
            gameObject.SetActive(false);
            UpdateUtil.OnUpdate -= HandleBoundsCheckOnUpdate;
        }

        /// <summary>
        /// This is called every frame from the bounds check, so the state guard stops the base
        /// EnableCell from repeating while the cell stays visible.
        /// </summary>
        public override void EnableCell()
        {
            if (m_State == State.ENABLED)
                return;

            base.EnableCell();
            m_State = State.ENABLED;
        }

        public override void DisableCell()
        {
            if (m_State == State.DISABLED)
                return;

            base.DisableCell();
            m_State = State.DISABLED;
        }
        #endregion

        #region Event-Related Methods
        /// <summary>
        /// Example: with bounds 0 to 800, a cell whose top marker is at 50 and bottom marker at
        /// -100 overlaps (50 &gt;= 0 and -100 &lt;= 800) and is enabled. Once the top falls to -10,
        /// it is disabled.
        /// </summary>
        void HandleBoundsCheckOnUpdate(object sender, UpdateEventArgs e)
        {
            if (IsDisposed)
                return;

            if (m_TopBounds.position.y >= m_WorldBottomScrollBounds && m_BottomBounds.position.y <= m_WorldTopScrollBounds)
            {
                EnableCell();
            }
            else
            {
                DisableCell();
            }
        }

        /// <summary>
        /// A drag longer than one unit cancels the tap and clears the stored positions. Otherwise
        /// the listeners are removed before the press animation so that further taps during the 0.5
        /// second delay cannot queue the callback again; this method does not add them back.
        /// </summary>
        void HandleOnClick(object sender, UGUIInteractionEventArgs e)
        {
            if (Math.Abs((startDragPos - endDragPos).magnitude) > 1.0f)
            {
                startDragPos = Vector2.zero;
                endDragPos = Vector2.zero;
                return;
            }

            RemoveListeners();
            btnPressAnimator.OnTap();
            Altetia.Util.UpdateUtil.CallLaterSeconds(0.5f, () =>
            {
                m_videoOnClickHandler(m_nVideoPosition);
            });
        }

        void HandleOnDown(object sender, UGUIInteractionEventArgs e)
        {
            btnPressAnimator.OnDown();
        }

        void HandleOnUp(object sender, UGUIInteractionEventArgs e)
        {
            btnPressAnimator.OnUp();
        }

        /// <summary>
        /// Chains to the base listeners and then wires the button's click, down and up events;
        /// RemoveListeners removes exactly these three.
        /// </summary>
        protected override void AddListeners()
        {
            base.AddListeners();
            m_btn.OnClick += HandleOnClick;
            m_btn.OnDown += HandleOnDown;
            m_btn.OnUp += HandleOnUp;
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();
            m_btn.OnClick -= HandleOnClick;
            m_btn.OnDown -= HandleOnDown;

            m_btn.OnUp -= HandleOnUp;
        }

        /// <summary>
        /// Because this cell handles the drag, the event is passed on by hand so the list and
        /// pull-to-refresh still scroll when the drag starts on the cell.
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            m_btn.IsDragging = true;
            startDragPos = eventData.position;
            if (scrollRect != null)
            {
                ExecuteEvents.beginDragHandler(scrollRect, eventData);
            }

            if (pullToRefreshBehaviour != null)
            {
                ExecuteEvents.beginDragHandler(pullToRefreshBehaviour, eventData);
            }
        }

        /// <summary>
        /// Keeps endDragPos current so a tap check after a drag sees the full movement.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            endDragPos = eventData.position;
            if (scrollRect != null)
            {
                ExecuteEvents.dragHandler(scrollRect, eventData);
            }

            if (pullToRefreshBehaviour != null)
            {
                ExecuteEvents.dragHandler(pullToRefreshBehaviour, eventData);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // The final position is stored before forwarding so HandleOnClick can measure the
            // whole drag.
            endDragPos = eventData.position;

            // The ScrollRect always gets the end-drag so it leaves its dragging state.
            if (scrollRect != null)
            {
                ExecuteEvents.endDragHandler(scrollRect, eventData);
            }

            if (pullToRefreshBehaviour != null)
            {
                ExecuteEvents.endDragHandler(pullToRefreshBehaviour, eventData);
            }

            // IsDragging is cleared only after both targets have handled the end of the drag.
            m_btn.IsDragging = false;
        }

        #endregion

        /// <summary>
        /// Removes the bounds check directly, because the cell may be disposed without Hide ever
        /// running.
        /// </summary>
        protected override void DisposeSelf()
        {
            UpdateUtil.OnUpdate -= HandleBoundsCheckOnUpdate;
            base.DisposeSelf();
        }
    }
}
