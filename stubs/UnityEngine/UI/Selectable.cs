// Stand-in for UnityEngine.UI.Selectable and ColorBlock (engine UI): the base of the interactive controls.
// Keeps interactable and colours, tracks pointer and selection state, and on pointer down makes its
// GameObject the EventSystem's selection, as the engine does.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[Serializable]
	public struct ColorBlock
	{
		[SerializeField]
		private Color m_NormalColor;
		[SerializeField]
		private Color m_HighlightedColor;
		[SerializeField]
		private Color m_PressedColor;
		[SerializeField]
		private Color m_DisabledColor;

		public Color normalColor { get { return m_NormalColor; } set { m_NormalColor = value; } }
		public Color highlightedColor { get { return m_HighlightedColor; } set { m_HighlightedColor = value; } }
		public Color pressedColor { get { return m_PressedColor; } set { m_PressedColor = value; } }
		public Color disabledColor { get { return m_DisabledColor; } set { m_DisabledColor = value; } }

		public static ColorBlock defaultColorBlock
		{
			get
			{
				var c = new ColorBlock();
				c.m_NormalColor = new Color(1f, 1f, 1f, 1f);
				c.m_HighlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f);
				c.m_PressedColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f);
				c.m_DisabledColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5f);
				return c;
			}
		}
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		[SerializeField]
		private bool m_Interactable = true;
		[SerializeField]
		private ColorBlock m_Colors = ColorBlock.defaultColorBlock;

		protected bool isPointerInside { get; set; }
		protected bool isPointerDown { get; set; }
		protected bool hasSelection { get; set; }

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public ColorBlock colors
		{
			get { return m_Colors; }
			set { m_Colors = value; }
		}

		public virtual bool IsInteractable()
		{
			return m_Interactable;
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			if (IsInteractable() && EventSystem.current != null)
				EventSystem.current.SetSelectedGameObject(gameObject, eventData);
			isPointerDown = true;
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			isPointerDown = false;
		}

		public virtual void OnPointerEnter(PointerEventData eventData)
		{
			isPointerInside = true;
		}

		public virtual void OnPointerExit(PointerEventData eventData)
		{
			isPointerInside = false;
		}

		public virtual void OnSelect(BaseEventData eventData)
		{
			hasSelection = true;
		}

		public virtual void OnDeselect(BaseEventData eventData)
		{
			hasSelection = false;
		}
	}
}
