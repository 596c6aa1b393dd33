/*
 * Input field wrapper that tints its Image by state and raises OnSubmitted when the user submits.
 * Selecting it clears any error, shows the active colour and starts a per-frame check for Tab,
 * Return or keypad Enter. Deselecting restores the default colour and stops that check, so keys
 * are only watched while the field is focused. The same OnSubmit also answers the event system's
 * submit call.
 */
using System;
using Altetia.Events;
using Altetia.UGUI.Controls;
using Altetia.Util;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Controls
{
	[RequireComponent(typeof(InputField))]
	[RequireComponent(typeof(RectTransform))]
	public class FPInputField : UGUIInteractiveObject, ISubmitHandler {
		private Image m_TopLevelImage;
		private Color m_DefaultColor;
		private Color m_ErrorColor;
		private Color m_ActiveColor;
		private bool m_HasError;

		private InputField m_Input;

		public event EventHandler<UGUIInteractionEventArgs> OnSubmitted;

		public Color ErrorColor {
			get { return m_ErrorColor; }
			set { m_ErrorColor = value; }
		}

		public Color ActiveColor {
			get { return m_ActiveColor; }
			set { m_ActiveColor = value; }
		}

		public bool HasError {
			get { return m_HasError; }
			set {
				m_HasError = value;
				if (m_TopLevelImage != null) {
					m_TopLevelImage.color = m_HasError ? m_ErrorColor : m_DefaultColor;
				}
			}
		}

		public InputField Input {
			get {
				if (m_Input == null) {
					m_Input = GetComponent<InputField>();
				}
				return m_Input;
			}
		}

		public override void Awake() {
			base.Awake();
			// Needs an Image on the same object. Its colour at Awake becomes the default that
			// clearing an error and deselecting return to.
			m_TopLevelImage = GetComponent<Image>();
			m_DefaultColor = m_TopLevelImage.color;
			OnSelected += HandleOnSelected;
			OnDeselected += HandleOnDeselected;
		}

		void HandleOnDeselected (object _sender, UGUIInteractionEventArgs _args)
		{
			m_TopLevelImage.color = m_DefaultColor;
			UpdateUtil.OnUpdate -= HandleOnUpdate;
		}

		void HandleOnSelected (object _sender, UGUIInteractionEventArgs _args)
		{
			// Clearing the error first sets the default colour, which the next line replaces with
			// the active colour.
			HasError = false;
			m_TopLevelImage.color = m_ActiveColor;
			UpdateUtil.OnUpdate += HandleOnUpdate;
		}

		void HandleOnUpdate (object _sender, UpdateEventArgs _args){
			if(UnityEngine.Input.GetKeyDown(KeyCode.Tab) || UnityEngine.Input.GetKeyDown(KeyCode.Return) || UnityEngine.Input.GetKeyDown(KeyCode.KeypadEnter)){
				// Passes null event data, so handlers cannot rely on it for key-triggered submits.
				OnSubmit(null);
			}
		}

		public void OnSubmit (BaseEventData eventData)
		{
			EventUtil.NotifyEvent(OnSubmitted, this, new UGUIInteractionEventArgs(eventData));
		}

		protected override void DisposeSelf() {
			UpdateUtil.OnUpdate -= HandleOnUpdate;
			OnSubmitted = null;
			base.DisposeSelf();
		}
	}
}
