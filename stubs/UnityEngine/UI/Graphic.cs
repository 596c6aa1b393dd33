// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic (engine UI): the base of the drawn UI
// components, keeping colour and raycast target; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField]
		private Color m_Color = Color.white;
		[SerializeField]
		private bool m_RaycastTarget = true;

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public virtual bool raycastTarget
		{
			get { return m_RaycastTarget; }
			set { m_RaycastTarget = value; }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		public virtual void SetNativeSize()
		{
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}
}
