// Stand-in for UnityEngine.UI.CanvasScaler (engine UI): keeps its settings; the canvas keeps its own
// scaleFactor (1 unless set).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(Canvas))]
	public class CanvasScaler : UIBehaviour
	{
		[SerializeField]
		private float m_ReferencePixelsPerUnit = 100f;

		public float referencePixelsPerUnit
		{
			get { return m_ReferencePixelsPerUnit; }
			set { m_ReferencePixelsPerUnit = value; }
		}
	}
}
