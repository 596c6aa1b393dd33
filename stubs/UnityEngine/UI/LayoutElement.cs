// Stand-in for UnityEngine.UI.LayoutElement (engine UI): keeps the preferred and flexible sizes
// (-1 = not set).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class LayoutElement : UIBehaviour
	{
		[SerializeField]
		private float m_PreferredWidth = -1f;
		[SerializeField]
		private float m_PreferredHeight = -1f;
		[SerializeField]
		private float m_FlexibleWidth = -1f;
		[SerializeField]
		private float m_FlexibleHeight = -1f;

		/// <summary>
		/// These setters only store the value, while Unity's also mark the layout for a rebuild.
		/// </summary>
		public virtual float preferredWidth
		{
			get { return m_PreferredWidth; }
			set { m_PreferredWidth = value; }
		}

		public virtual float preferredHeight
		{
			get { return m_PreferredHeight; }
			set { m_PreferredHeight = value; }
		}

		public virtual float flexibleWidth
		{
			get { return m_FlexibleWidth; }
			set { m_FlexibleWidth = value; }
		}

		public virtual float flexibleHeight
		{
			get { return m_FlexibleHeight; }
			set { m_FlexibleHeight = value; }
		}
	}
}
