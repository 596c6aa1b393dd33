/*
 * Shows a photo gallery of image cells paired with caption panels. The modal slides in from the
 * right over a darkening black overlay, and its back button reports to an
 * ArticleGalleryModalController. InitData fills the labels and measures the screen width, and
 * PlayIn parks the modal one screen width right of its resting spot. AddGalleryCell builds the
 * cells, and one frame later BuildScroller hands them to the two scroll behaviours and starts the
 * slide-in. The back listener is attached only when the slide-in finishes and is removed on the
 * first click.
 */
using System;
using System.Collections.Generic;
using DRAVAVAN.Frontpage.Controllers.Modals;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Events;
using DRAVAVAN.Frontpage.UI.Cells;
using DRAVAVAN.Frontpage.UI.Cells.Home;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.UI.Panels;
using TMPro;
using Altetia.UGUI.Controls;
using Altetia.Util;
using DG.Tweening;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.UI.Panels.Articles;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;
using DateTime = System.DateTime;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace DRAVAVAN.Frontpage.UI
{
	public class ModalArticleGallery : AbstractModal
	{

		/// TextMeshProUGUIs

		[Header("TextMeshProUGUIs:")]
		[SerializeField]
		private TextMeshProUGUI m_lblHeader;

		[SerializeField]
		private TextMeshProUGUI m_lblPhotoGalleryTitle;

		/// FPButtons

		[Header("FPButtons:")]
		[SerializeField]
		private FPButton m_btnBack;

		/// Behaviours

		[Header("Behaviours:")]
		[SerializeField]
		private ScrollBehaviour m_imageScrollBehaviour;

		[SerializeField]
		private ScrollBehaviour m_textScrollBehaviour;

		/// Transforms

		[Header("Transforms:")]
		[SerializeField]
		private Transform m_imageContentPanel;

		[SerializeField]
		private Transform m_textContentPanel;

		[SerializeField]
		private Transform m_modalTransform;

		/// GameObject

		[Header("GameObject:")]
		[SerializeField]
		private GameObject m_goPagination;

		/// Images

		[SerializeField]
		private Image m_uiBlackOverlay;

		/// ScrollRect

		[SerializeField]
		private ScrollRect m_uiMainViewScrollRect;

		/// Lists
		private List<RectTransform> m_lstImageCellTransforms;

		/// <summary>
		/// AddGalleryCell adds one entry to each of the four lists per item, so index i in every
		/// list refers to the same gallery item.
		/// </summary>
		private List<TexturedCell> m_lstImageCells;

		private List<RectTransform> m_lstTextCellTransforms;

		private List<TextPanel> m_lstTextCells;

		/// Floats
		private float m_fInitialScrollerPosX;

		/// Vector2
		private Vector2 offscreenAnchoredPos;

		/// <summary>
		/// World-space width of the UI camera's view, used as the slide distance. For example,
		/// orthographicSize 5 and aspect 1.6 give a height of 10 and a width of 16.
		/// </summary>
		private float m_fScreenWidth;

		/// Controller
		private ArticleGalleryModalController m_controller;

		#region Constructor

		public override void Awake()
		{
			base.Awake();

			m_lstImageCellTransforms = new List<RectTransform>();
			m_lstImageCells = new List<TexturedCell>();
			m_lstTextCellTransforms = new List<RectTransform>();
			m_lstTextCells = new List<TextPanel>();
		}

		public override void InitData(object _data)
		{
			base.InitData(_data);
			m_controller = _data as ArticleGalleryModalController;

			// The localized title is appended straight after the controller's header copy, with no
			// separator added here.
			m_lblHeader.text = m_controller.HeaderCopy + AppContent.LocaleManagerInstance.GetCopy("CP_PHOTO_GALLERY_TITLE");
			m_lblPhotoGalleryTitle.text = m_controller.PhotoGalleryTitle;

			// Scroller context
			m_imageScrollBehaviour.SetRootScrollRect(m_uiMainViewScrollRect);
			m_textScrollBehaviour.SetRootScrollRect(m_uiMainViewScrollRect);

			// Set up for sildeDraw
			var height = 2 * AppContent.Instance.Camera2DUI.orthographicSize;
			m_fScreenWidth = height * AppContent.Instance.Camera2DUI.aspect;
		}

		#endregion Constructor

		public override void PlayIn()
		{
			m_uiBlackOverlay.color = new Color(0, 0, 0, 0);
			// The resting x is recorded before the modal is shifted off to the right, because
			// AnimateUIIn tweens back to this value.
			m_fInitialScrollerPosX = m_modalTransform.transform.position.x;
			m_modalTransform.transform.position = m_modalTransform.transform.position + new Vector3(m_fScreenWidth, 0, 0);
			base.PlayIn();
		}

		public override void PlayInComplete()
		{
			base.PlayInComplete();
		}

		public override void AnimateUIIn()
		{
			m_uiBlackOverlay.DOKill();
			m_uiBlackOverlay.DOFade(.8f, 1f).SetEase(Ease.InOutExpo);

			m_modalTransform.transform.DOKill();
			// Running tweens are killed first so a repeated call restarts from the current spot
			// instead of stacking moves.
			m_modalTransform.transform.DOMoveX(m_fInitialScrollerPosX, 1f, false)
				.SetEase(Ease.InOutExpo)
				.OnComplete(AnimateUIInComplete);
		}

		protected override void AnimateUIInComplete()
		{
			m_btnBack.OnClick += HandleBackBtnOnClick;
		}

		public override void PlayOut()
		{
			m_modalTransform.transform.DOKill();
			// The modal slides one screen width right of wherever it is now. The overlay fade
			// waits 0.5 s and lasts 1 s, so base.PlayOut runs about 1.5 s after this starts, once
			// the 1 s slide has ended.
			m_modalTransform.transform.DOMoveX((m_modalTransform.transform.position + new Vector3(m_fScreenWidth, 0, 0)).x
				, 1f, false)
				.SetEase(Ease.InOutExpo);
			m_uiBlackOverlay.DOKill();
			m_uiBlackOverlay.DOFade(0, 1f).SetEase(Ease.InOutExpo)
				.SetDelay(.5f)
				.OnComplete(base.PlayOut);
		}

		public override void PlayOutComplete()
		{
			base.PlayOutComplete();
		}

		/// <summary>
		/// Adds the gallery cell.
		/// </summary>
		/// <param name="imageIterator">Image iterator.</param>
		public void AddGalleryCell(IEnumerator<ContentGalleryDataVO> imageIterator)
		{
			int count = 0;

			// Each item yields an image cell from its Link and a caption panel from its Caption,
			// each parented to its own content panel.
			while (imageIterator.MoveNext())
			{
				count++;
				ArticleGalleryFullCell gallImageCell = Cell.Create("ArticleGallaryFullCell.prefab") as ArticleGalleryFullCell;
				gallImageCell.Init(imageIterator.Current.Link);
				gallImageCell.SetContentPanel(m_imageContentPanel);
				m_lstImageCellTransforms.Add(gallImageCell.RectTransform);
				m_lstImageCells.Add(gallImageCell);

				TextPanel textCell = Panel.Create("ArticlePanelText.prefab") as TextPanel;
				textCell.Init(imageIterator.Current.Caption);
				textCell.SetContentPanel(m_textContentPanel);
				m_lstTextCellTransforms.Add(textCell.GetComponent<RectTransform>());
				m_lstTextCells.Add(textCell);
			}

			// Pagination shows only for two or more items; with zero or one item it stays hidden.
			m_goPagination.SetActive((count > 1));

			BuildScroller();
		}

		private void BuildScroller()
		{
			// The work runs one frame later and is skipped if the modal was disposed in the
			// meantime. Only the image cells are also passed to AddInnerGameObjectCells; the
			// captions contribute just their transforms.
			UpdateUtil.CallLaterFrames(1, () =>
			{

				if (IsDisposed) return;

				m_imageScrollBehaviour.RefreshItemsInScroller(m_lstImageCellTransforms);
				m_imageScrollBehaviour.AddInnerGameObjectCells(m_lstImageCells);

				m_textScrollBehaviour.RefreshItemsInScroller(m_lstTextCellTransforms);

				AnimateUIIn();

			}
			);
		}

		#region Button Callbacks

		private void HandleBackBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			// Listeners come off before the controller is told, so further clicks during the exit
			// cannot reach it again.
			RemoveListeners();
			m_controller.HandleBackBtnOnClick();
		}

		#endregion Button Callbacks
		public override void RemoveListeners()
		{
			m_btnBack.OnClick -= HandleBackBtnOnClick;
		}

		protected override void DisposeSelf()
		{
			m_controller = null;

			if (m_lstImageCellTransforms != null)
			{
				m_lstImageCellTransforms.Clear();
				m_lstImageCellTransforms = null;
			}

			if (m_lstImageCells != null)
			{
				m_lstImageCells.Clear();
				m_lstImageCells = null;
			}

			if (m_lstTextCellTransforms != null)
			{
				m_lstTextCellTransforms.Clear();
				m_lstTextCellTransforms = null;
			}

			if (m_lstTextCells != null)
			{
				m_lstTextCells.Clear();
				m_lstTextCells = null;
			}

			base.DisposeSelf();
		}

	}
}
