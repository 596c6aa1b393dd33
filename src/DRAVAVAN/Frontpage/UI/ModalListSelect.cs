/*
 * Shows a list of selectable cells built from a ListSelectModalController's selections. The modal
 * drops in from above while a white background fades in, and its confirm button reports to the
 * controller. Each cell gets the controller's RegisterSelectBtnOnClick as its callback, so
 * selection state lives with the controller. PlayInComplete starts the entrance, and the confirm
 * listener is attached only when the drop finishes.
 */
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.Controllers.Modals;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI.Cells;
using DRAVAVAN.Frontpage.UI.Cells.ListSelect;
using DRAVAVAN.Frontpage.UI.Controls;
using TMPro;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;
using System.Collections.Generic;

namespace DRAVAVAN.Frontpage.UI
{
	public class ModalListSelect : AbstractModal
	{

		/// TextMeshProUGUIs
		[Header("TextMeshProUGUIs:")]
		[SerializeField]
		private TextMeshProUGUI m_lblHeader;

		/// FPButtons
		[Header("FPButtons:")]
		[SerializeField]
		private FPButton m_btnConfirm;

		/// Transforms
		[SerializeField]
		[Header("Transforms:")]
		private Transform m_contentPanel;

		/// Images
		[SerializeField]
		[Header("Images:")]
		private Image m_uiWhiteBg;

		/// Transforms
		[SerializeField]
		[Header("Transforms:")]
		private Transform m_modalTransform;

		/// Controller
		private ListSelectModalController m_controller;

		/// Lists
		private List<ListSelectCell> m_lstSelectCells;

		/// <summary>
		/// Each read returns a new enumerator over the cells in selection order. It is valid only
		/// between InitData and DisposeSelf, because the list is null outside that span.
		/// </summary>
		public IEnumerator<ListSelectCell> SelectCellsIterator { get { return m_lstSelectCells.GetEnumerator(); } }

		private Vector3 m_vInitialAnchoredPos;
		private Vector2 offscreenAnchoredPos;

		#region Constructor

		public override void InitData(object _data)
		{
			base.InitData(_data);
			m_controller = _data as ListSelectModalController;

			m_lblHeader.text = m_controller.HeaderCopy;
			m_lstSelectCells = new List<ListSelectCell>();
			// Pivot x is fixed at 0 and y comes from the controller, which sets the point on the
			// content panel that its position refers to.
			m_contentPanel.GetComponent<RectTransform>().pivot = new Vector2(0f, m_controller.PivotY);
			var selectionsIterator = m_controller.SelectionsIterator;
			while(selectionsIterator.MoveNext())
			{
				ListSelectCell listCell = Cell.Create("ListSelectCell.prefab") as ListSelectCell;
				listCell.Init(selectionsIterator.Current, m_controller.RegisterSelectBtnOnClick, false);
				m_lstSelectCells.Add(listCell);
				listCell.SetContentPanel(m_contentPanel);
			}
		}

		#endregion Constructor

		public override void PlayIn()
		{
			var height = 2 * AppContent.Instance.Camera2DUI.orthographicSize;

			// The start is saved so AnimateUIIn can drop the modal back to this y. The modal
			// begins one camera view height higher, e.g. 10 units up for orthographicSize 5.
			m_vInitialAnchoredPos = m_modalTransform.transform.position;

			//Offset anchored positions to off view
			m_modalTransform.transform.position = m_modalTransform.transform.position + new Vector3(0, height, 0); ;
			m_uiWhiteBg.color = new Color(1, 1, 1, 0);

			base.PlayIn();
		}

		public override void PlayInComplete()
		{
			AnimateUIIn();
			base.PlayInComplete();
		}

		public override void AnimateUIIn()
		{
			m_uiWhiteBg.DOKill();
			m_uiWhiteBg.DOFade(.94f, 1f).SetDelay(1f).SetEase(Ease.OutExpo);

			m_modalTransform.transform.DOKill();
			// Both tweens wait 1 s. The drop then takes 0.5 s with OutBack, which overshoots
			// slightly before settling.
			m_modalTransform.transform.DOMoveY(m_vInitialAnchoredPos.y, .5f, false)
				.SetEase(Ease.OutBack)
				.SetDelay(1f)
				.OnComplete(AnimateUIInComplete);
		}

		protected override void AnimateUIInComplete()
		{
			m_btnConfirm.OnClick += HandleConfirmBtnOnClick;
		}

		#region Button Callbacks

		private void HandleConfirmBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			// The handler is unsubscribed first, so each attach lets one confirm through to the
			// controller.
			m_btnConfirm.OnClick -= HandleConfirmBtnOnClick;
			m_controller.RegisterConfirmBtnOnClick();
		}

		#endregion Button Callbacks
		public override void RemoveListeners()
		{
			m_btnConfirm.OnClick -= HandleConfirmBtnOnClick;
		}

		protected override void DisposeSelf()
		{
			// The tweens are killed without completing, so AnimateUIInComplete cannot attach a
			// listener to a disposed modal.
			m_uiWhiteBg.DOKill();
			m_modalTransform.transform.DOKill();

			m_controller = null;

			if (m_lstSelectCells != null)
			{
				m_lstSelectCells.Clear();
				m_lstSelectCells = null;
			}

			base.DisposeSelf();
		}

	}
}
