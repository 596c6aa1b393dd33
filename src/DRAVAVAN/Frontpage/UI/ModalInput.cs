/*
 * Collects a line of text in a modal that slides in from the right over a darkening overlay. Its
 * labels, placeholder and error copy come from an InputZipCodeModalController. Once the slide-in
 * completes, the back button goes to the controller's back handler. The confirm button, submitting
 * the field and ending an edit all pass the field's text to the controller's confirm handler. Each
 * of these actions removes every listener first. InvalidInput shows a new error, empties the field
 * and reattaches the button and submit handlers so the user can try again.
 */
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.Controllers.Modals;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI.Controls;
using TMPro;
using DG.Tweening;
using DRAVAVAN.Frontpage.Events;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace DRAVAVAN.Frontpage.UI
{
	public class ModalInput : AbstractModal
	{

		/// TextMeshProUGUIs
		[SerializeField]
		[Header("TextMeshProUGUIs:")]
		private TextMeshProUGUI m_lblHeader;

		[SerializeField]
		private TextMeshProUGUI m_lblConfirmBtn;

		[SerializeField]
		private TextMeshProUGUI m_lblInstructions;

		[SerializeField]
		private TextMeshProUGUI m_lblError;

		/// FPButtons
		[Header("FPButtons:")]
		[SerializeField]
		private FPButton m_btnBack;

		[SerializeField]
		private FPButton m_btnConfirm;

		/// FPInputFields
		[Header("FPInputFields:")]
		[SerializeField]
		public FPInputField m_inputField;

		/// Texts
		[Header("Texts:")]
		[SerializeField]
		private Text m_txtInputField;

		[SerializeField]
		private Text m_txtInputPlaceholder;

		/// Transforms
		[SerializeField]
		[Header("Transforms:")]
		private Transform m_modalTransform;

		/// Images
		[SerializeField]
		private Image m_uiBlackOverlay;

		/// Floats
		private float m_fInitialScrollerPosX;

		/// Vector2
		private Vector2 offscreenAnchoredPos;

		private float m_fScreenWidth;

		/// Controller
		private InputZipCodeModalController m_controller;

		#region Constructor

		public override void InitData(object _data)
		{
			base.InitData(_data);
			m_controller = _data as InputZipCodeModalController;

			m_lblHeader.text = m_controller.HeaderCopy;
			m_lblInstructions.text = m_controller.Instructions;
			m_lblError.text = m_controller.Error;

			m_txtInputPlaceholder.text = m_controller.DefaultInput;
			m_inputField.ErrorColor = Color.red;
			m_inputField.ActiveColor = new Color(0.137f, 0.518f, 0.776f);
			m_inputField.Input.shouldHideMobileInput = true;

			m_lblConfirmBtn.text = AppContent.LocaleManagerInstance.GetCopy("CP_INPUT_POPUP_CONFIRM");

			// Set up for sildeDraw
			var height = 2 * AppContent.Instance.Camera2DUI.orthographicSize;
			m_fScreenWidth = height * AppContent.Instance.Camera2DUI.aspect;
		}

		#endregion Constructor

		public override void PlayIn()
		{
			m_uiBlackOverlay.color = new Color(0, 0, 0, 0);
			// The resting x is saved before the one-screen-width shift, so AnimateUIIn can tween
			// back to it.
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
			m_modalTransform.transform.DOMoveX(m_fInitialScrollerPosX, 1f, false)
				.SetEase(Ease.InOutExpo)
				.OnComplete(AnimateUIInComplete);
		}

		protected override void AnimateUIInComplete()
		{
			// Handlers are attached only after the slide-in, so no input reaches the controller
			// while the modal is still moving.
			m_btnBack.OnClick += HandleBackBtnOnClick;
			m_btnConfirm.OnClick += HandleConfirmBtnOnClick;
			m_inputField.OnSubmitted += HandleConfirmBtnOnClick;
			m_inputField.Input.onEndEdit.AddListener(HandleInputFieldOnEditEnd);
		}

		public override void PlayOut()
		{
			m_modalTransform.transform.DOKill();
			// The modal slides one screen width right from its current x. The overlay fade is
			// delayed 0.5 s, and base.PlayOut runs only when that fade completes.
			m_modalTransform.transform.DOMoveX((m_modalTransform.transform.position + new Vector3(m_fScreenWidth, 0, 0)).x
				, 1f, false)
				.SetEase(Ease.InOutExpo);
			m_uiBlackOverlay.DOKill();
			m_uiBlackOverlay.DOFade(0, 1f).SetEase(Ease.InOutExpo)
				.SetDelay(.5f)
				.OnComplete(base.PlayOut);
		}

		#region Button Callbacks

		private void HandleInputFieldOnEditEnd(string arg0)
		{
			// Leaving the field counts as confirming. Null sender and args are passed because the
			// confirm handler does not read them.
			HandleConfirmBtnOnClick(null, null);
		}

		private void HandleConfirmBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			// Listeners are removed before the text is sent, so a submit followed by an end-edit,
			// or a double click, sends it only once.
			RemoveListeners();
			m_controller.HandleConfirmBtnOnClick(m_inputField.Input.text);
		}

		private void HandleBackBtnOnClick(object sender, UGUIInteractionEventArgs e)
		{
			RemoveListeners();
			m_controller.HandleBackBtnOnClick();
		}

		public void InvalidInput(string errorMsg)
		{
			m_lblError.text = errorMsg;
			// The field is emptied and the handlers reattached so a later confirm reaches the
			// controller again.
			m_inputField.Input.text = string.Empty;
			m_btnBack.OnClick += HandleBackBtnOnClick;
			m_btnConfirm.OnClick += HandleConfirmBtnOnClick;
			m_inputField.OnSubmitted += HandleConfirmBtnOnClick;
		}

		#endregion Button Callbacks
		public override void RemoveListeners()
		{
			m_btnBack.OnClick -= HandleBackBtnOnClick;
			m_btnConfirm.OnClick -= HandleConfirmBtnOnClick;
			m_inputField.OnSubmitted -= HandleConfirmBtnOnClick;
			m_inputField.Input.onEndEdit.RemoveListener(HandleInputFieldOnEditEnd);
		}
		protected override void DisposeSelf()
		{
			m_controller = null;

			base.DisposeSelf();

		}

	}
}
