// Stand-in for UnityEngine.EventSystems event data (engine UI): AbstractEventData, BaseEventData and
// PointerEventData, plain holders of what a pointer event carries.
namespace UnityEngine.EventSystems
{
	public abstract class AbstractEventData
	{
		protected bool m_Used;

		public virtual void Use()
		{
			m_Used = true;
		}
	}

	public class BaseEventData : AbstractEventData
	{
		/// <summary>
		/// The event system argument is dropped here; Unity's BaseEventData keeps it for
		/// currentInputModule and selectedObject.
		/// </summary>
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton
		{
			Left = 0,
			Right = 1,
			Middle = 2
		}

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
			eligibleForClick = false;
			clickCount = 0;
		}

		public GameObject pointerEnter { get; set; }
		public GameObject pointerPress { get; set; }
		public GameObject pointerDrag { get; set; }
		public bool eligibleForClick { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public float clickTime { get; set; }
		public int clickCount { get; set; }
		public bool dragging { get; set; }
		public InputButton button { get; set; }
	}
}
