// Stand-in for UnityEngine.EventSystems.EventSystem (engine UI): the current event system, its drag threshold
// and the selected GameObject, which gets OnUpdateSelected each frame. There is no input module: pointer
// events are sent through ExecuteEvents by the caller.
namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		[SerializeField]
		private int m_DragThreshold = 5;

		private GameObject m_CurrentSelected;
		private bool m_SelectionGuard;

		public int pixelDragThreshold
		{
			get { return m_DragThreshold; }
			set { m_DragThreshold = value; }
		}

		public GameObject currentSelectedGameObject
		{
			get { return m_CurrentSelected; }
		}

		// Sends deselect to the old selection and select to the new one.
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (m_SelectionGuard) return;
			if (selected == m_CurrentSelected) return;
			m_SelectionGuard = true;
			try
			{
				ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
				m_CurrentSelected = selected;
				ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
			}
			finally
			{
				m_SelectionGuard = false;
			}
		}

		public void SetSelectedGameObject(GameObject selected)
		{
			SetSelectedGameObject(selected, new BaseEventData(this));
		}

		protected override void Awake()
		{
			base.Awake();
			if (current == null) current = this;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if (current == null) current = this;
		}

		// The input module's per-frame update: the selected object gets OnUpdateSelected.
		protected virtual void Update()
		{
			if (current != this || m_CurrentSelected == null) return;
			ExecuteEvents.Execute(m_CurrentSelected, new BaseEventData(this), ExecuteEvents.updateSelectedHandler);
		}

		protected override void OnDisable()
		{
			if (current == this) current = null;
			base.OnDisable();
		}
	}
}
