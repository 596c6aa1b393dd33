// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic (engine UI): the base of the drawn UI
// components, keeping colour; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField]
		private Color m_Color = Color.white;

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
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
