// Stand-in for UnityEngine.UI.Button (engine UI): a click target. The app listens to clicks through its own
// components (FPButton), not onClick, so the click itself does nothing here.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Button : Selectable, IPointerClickHandler
	{
		public virtual void OnPointerClick(PointerEventData eventData)
		{
		}
	}
}
