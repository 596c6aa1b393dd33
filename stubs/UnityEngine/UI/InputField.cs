// Stand-in for UnityEngine.UI.InputField (engine UI): keeps its text and keyboard settings. It takes focus
// when selected or clicked (ActivateInputField); losing focus (DeactivateInputField, deselect, or Return
// while selected) fires onEndEdit with the text. There is no on-screen keyboard: callers set text.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class InputField : Selectable, IUpdateSelectedHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[SerializeField]
		private string m_Text = string.Empty;
		[SerializeField]
		private TouchScreenKeyboardType m_KeyboardType;
		[SerializeField]
		private bool m_HideMobileInput;
		[SerializeField]
		private SubmitEvent m_OnEndEdit = new SubmitEvent();

		private bool m_AllowInput;

		public string text
		{
			get { return m_Text; }
			set { m_Text = value ?? string.Empty; }
		}

		public TouchScreenKeyboardType keyboardType
		{
			get { return m_KeyboardType; }
			set { m_KeyboardType = value; }
		}

		public bool shouldHideMobileInput
		{
			get { return m_HideMobileInput; }
			set { m_HideMobileInput = value; }
		}

		public SubmitEvent onEndEdit
		{
			get { return m_OnEndEdit; }
			set { m_OnEndEdit = value; }
		}

		public bool isFocused
		{
			get { return m_AllowInput; }
		}

		public void ActivateInputField()
		{
			if (!IsActive() || !IsInteractable()) return;
			m_AllowInput = true;
		}

		public void DeactivateInputField()
		{
			if (!m_AllowInput) return;
			m_AllowInput = false;
			m_OnEndEdit.Invoke(m_Text);
		}

		public override void OnSelect(BaseEventData eventData)
		{
			base.OnSelect(eventData);
			ActivateInputField();
		}

		public override void OnDeselect(BaseEventData eventData)
		{
			DeactivateInputField();
			base.OnDeselect(eventData);
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			ActivateInputField();
		}

		// Sent each frame to the selected object by the EventSystem: Return ends the edit.
		public virtual void OnUpdateSelected(BaseEventData eventData)
		{
			if (!isFocused) return;
			if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
			{
				DeactivateInputField();
				if (eventData != null) eventData.Use();
			}
		}

		// Dragging selects text in the engine; here it only keeps the drag from reaching the parents.
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }
	}
}
