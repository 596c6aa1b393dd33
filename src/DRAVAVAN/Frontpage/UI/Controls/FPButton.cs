/*
 * Frontpage button that can play a shared click sound before handing the click to the base
 * interactive object. The sound is skipped while the button is not interactable or is being
 * dragged.
 */
using DRAVAVAN.Frontpage.Data.Content;
using UnityEngine;
using UnityEngine.UI;
using Altetia.UGUI.Controls;
using UnityEngine.EventSystems;

namespace DRAVAVAN.Frontpage.UI.Controls
{
	[RequireComponent(typeof(Image))]
	[RequireComponent(typeof(Button))]
	[RequireComponent(typeof(RectTransform))]
	[RequireComponent(typeof(CanvasRenderer))]
	public class FPButton : UGUIInteractiveObject {
		[SerializeField][Header("Options")]
		private bool ShouldPlayGenericSound;

		/// <summary>
		/// While true, OnPointerClick makes no sound but still calls the base handler.
		/// </summary>
		[HideInInspector]
		public bool IsDragging = false;

		private Button m_uiButton;
		protected Button UIButton {
			get {
				if (m_uiButton == null) {
					m_uiButton = GetComponent<Button>();
				}
				return m_uiButton;
			}
		}

		public bool IsInteractible {
			get { return UIButton.interactable; }
			set { UIButton.interactable = value;}
		}

		/// <summary>
		/// Write-only. It copies the button's ColorBlock struct, changes the disabled colour and
		/// assigns the struct back, because edits to a copy would not reach the button.
		/// </summary>
		public Color DisabledColor {
			set {
				ColorBlock colours = UIButton.colors;
				colours.disabledColor = value;
				UIButton.colors = colours;
			}
		}


		public override void OnPointerClick(PointerEventData eventData) {
			if (ShouldPlayGenericSound && UIButton.interactable && UIButton && !IsDragging) {
				AppContent.Instance.AudioManager.Play("genericButtonClick.wav");
			}
			base.OnPointerClick(eventData);
		}

		protected override void DisposeSelf() {
			base.DisposeSelf();
		}
	}
}
