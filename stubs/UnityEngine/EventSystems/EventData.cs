// Stand-in for UnityEngine.EventSystems event data (engine UI): AbstractEventData, BaseEventData and
// PointerEventData, plain holders of what a pointer event carries.
namespace UnityEngine.EventSystems
{
	public abstract class AbstractEventData
	{
		protected bool m_Used;

		public virtual bool used
		{
			get { return m_Used; }
		}

		public virtual void Reset()
		{
			m_Used = false;
		}

		public virtual void Use()
		{
			m_Used = true;
		}
	}

	public class BaseEventData : AbstractEventData
	{
		private readonly EventSystem m_EventSystem;

		public BaseEventData(EventSystem eventSystem)
		{
			m_EventSystem = eventSystem;
		}

		public GameObject selectedObject
		{
			get { return m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null; }
			set { if (m_EventSystem != null) m_EventSystem.SetSelectedGameObject(value, this); }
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
			pointerId = -1;
			clickCount = 0;
			useDragThreshold = true;
		}

		public GameObject pointerEnter { get; set; }
		public GameObject pointerPress { get; set; }
		public GameObject pointerDrag { get; set; }
		public bool eligibleForClick { get; set; }
		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public float clickTime { get; set; }
		public int clickCount { get; set; }
		public Vector2 scrollDelta { get; set; }
		public bool useDragThreshold { get; set; }
		public bool dragging { get; set; }
		public InputButton button { get; set; }
	}
}
