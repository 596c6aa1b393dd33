namespace DRAVAVAN.Frontpage.UI.Cells.Home
{
    using Altetia.UGUI.Controls;
    using DRAVAVAN.Frontpage.Data.Content;
    using UnityEngine;
    using UnityEngine.UI;
    using TMPro;
    using DG.Tweening;

    using UnityEngine.EventSystems;
    using System;
    using DRAVAVAN.Frontpage.UI.Controls;

    public class AddCategoryTileHomeCell : Cell, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField]
        [Header("TextMeshProUGUIs:")]
        private TextMeshProUGUI m_addLbl;

        [SerializeField]
        private TextMeshProUGUI m_doneLbl;

        [SerializeField]
        [Header("FPButtons:")]
        private FPButton m_btnAddCategory;

        [SerializeField]
        [Header("GameObjects:")]
        private GameObject plusIcon;

        [SerializeField]
        private GameObject checkMarkIcon;

        [Header("Images:")]
        [SerializeField]
        private Image backgroundSprite;

        [Header("Colors:")]
        [SerializeField]
        private Color normalModeCellBGColor;

        [SerializeField]
        private Color editingModeCellBGColor;

        private CanvasGroup m_uiCanvasGroup;
        protected bool m_bCanvasGroupExists;
        private bool isEditing;

        private Action m_handleAddCategoryOnClickHandler;
        private Action m_handleTileEditDoneOnClick;

        private ScrollRect scrollRect;
        private PullToRefreshBehaviour pullToRefreshBehaviour;
        private Vector2 startDragPos;
        private Vector2 endDragPos;

        public override void Awake()
        {
            base.Awake();
            m_uiCanvasGroup = transform.GetComponent<CanvasGroup>();

            m_bCanvasGroupExists = m_uiCanvasGroup != null;

            m_uiCanvasGroup.alpha = 0f;

            m_doneLbl.text = AppContent.LocaleManagerInstance.GetCopy("CP_HOME_DONE_EDIT_TILE");
            m_addLbl.text = AppContent.LocaleManagerInstance.GetCopy("CP_HOME_ADD_CATEGORY_TILE");

            isEditing = false;

            UpdateActiveStates();
        }

        public void Init(Action handleAddCategoryOnClickHandler, Action handleTileEditDoneOnClick, ScrollRect sr, PullToRefreshBehaviour refreshBehaviour)
        {
            m_handleAddCategoryOnClickHandler = handleAddCategoryOnClickHandler;
            m_handleTileEditDoneOnClick = handleTileEditDoneOnClick;

            m_btnAddCategory.OnClick += HandleAddCategoryOnClick;

            scrollRect = sr;
            pullToRefreshBehaviour = refreshBehaviour;
        }

        public void AnimateIn(float delay, Action animateUIComplete)
        {
            if (m_bCanvasGroupExists)
            {
                m_uiCanvasGroup.DOFade(1f, 1f)
                    .SetEase(Ease.OutQuad)
                    .SetDelay(delay)
                    .OnComplete(() =>
                    {
                        animateUIComplete();
                    });
            }
        }

        private void HandleAddCategoryOnClick(object sender, UGUIInteractionEventArgs e)
        {
            if (Math.Abs((startDragPos - endDragPos).magnitude) > 1f)
            {
                startDragPos = Vector2.zero;
                endDragPos = Vector2.zero;

                return;
            }

#if !(UNITY_EDITOR)
			if (AppContent.Instance.UserData.UserType != 0 && AppContent.Instance.UserData.DailyBonus.IsBonusAvailable)
			{
				return;
			}
			if (!AppContent.Instance.RemoteUserDataVO.TutorialDataVO.IsTutorialComplete)
			{
				return;
			}
#endif

            if (!isEditing)
                m_handleAddCategoryOnClickHandler();
            else
                m_handleTileEditDoneOnClick();
        }

        public void SetEditMode()
        {
            isEditing = true;
            backgroundSprite.color = editingModeCellBGColor;
            UpdateActiveStates();
        }

        public void SetNormalMode()
        {
            isEditing = false;
            backgroundSprite.color = normalModeCellBGColor;
            UpdateActiveStates();
        }


        private void UpdateActiveStates()
        {
            m_doneLbl.gameObject.SetActive(isEditing);
            m_addLbl.gameObject.SetActive(!isEditing);
            plusIcon.SetActive(!isEditing);
            checkMarkIcon.SetActive(isEditing);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            startDragPos = eventData.position;
            if (scrollRect != null) ExecuteEvents.beginDragHandler(scrollRect, eventData);
            if (pullToRefreshBehaviour != null) ExecuteEvents.beginDragHandler(pullToRefreshBehaviour, eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            endDragPos = eventData.position;
            if (scrollRect != null) ExecuteEvents.dragHandler(scrollRect, eventData);
            if (pullToRefreshBehaviour != null) ExecuteEvents.dragHandler(pullToRefreshBehaviour, eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            endDragPos = eventData.position;
            if (scrollRect != null) ExecuteEvents.endDragHandler(scrollRect, eventData);
            if (pullToRefreshBehaviour != null) ExecuteEvents.endDragHandler(pullToRefreshBehaviour, eventData);
        }

        protected override void DisposeSelf()
        {
            if (m_bCanvasGroupExists)
            {
                m_uiCanvasGroup.DOKill();
            }

            m_btnAddCategory.OnClick -= HandleAddCategoryOnClick;

            m_handleAddCategoryOnClickHandler = null;
            m_handleTileEditDoneOnClick = null;

            base.DisposeSelf();
        }
    }
}
