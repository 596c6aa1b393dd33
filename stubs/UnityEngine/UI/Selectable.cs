// Stand-in for UnityEngine.UI.Selectable and ColorBlock (engine UI): the base of the interactive controls.
// Keeps interactable and colours, and on pointer down makes its GameObject the EventSystem's selection,
// as the engine does.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[Serializable]
	public struct ColorBlock
	{
		[SerializeField]
		private Color m_DisabledColor;

		public Color disabledColor { get { return m_DisabledColor; } set { m_DisabledColor = value; } }

		public static ColorBlock defaultColorBlock
		{
			get
			{
				var c = new ColorBlock();
				c.m_DisabledColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5f);
				return c;
			}
		}
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, ISelectHandler, IDeselectHandler
	{
		[SerializeField]
		private bool m_Interactable = true;
		[SerializeField]
		private ColorBlock m_Colors = ColorBlock.defaultColorBlock;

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
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
		}

		public virtual void OnSelect(BaseEventData eventData)
		{
		}

		public virtual void OnDeselect(BaseEventData eventData)
		{
		}
	}
}
