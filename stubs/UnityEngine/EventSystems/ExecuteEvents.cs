// Stand-in for UnityEngine.EventSystems.ExecuteEvents (engine UI): sends an event to the components of a
// GameObject that implement a handler interface, as the engine's input module does.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static T ValidateEventData<T>(BaseEventData data) where T : class
		{
			if (data != null && !(data is T))
				throw new ArgumentException(string.Format("Invalid type: {0} passed to event expecting {1}", data.GetType(), typeof(T)));
			return data as T;
		}

		private static readonly EventFunction<IPointerEnterHandler> s_PointerEnterHandler = (h, e) => h.OnPointerEnter(ValidateEventData<PointerEventData>(e));
		private static readonly EventFunction<IPointerDownHandler> s_PointerDownHandler = (h, e) => h.OnPointerDown(ValidateEventData<PointerEventData>(e));
		private static readonly EventFunction<IPointerUpHandler> s_PointerUpHandler = (h, e) => h.OnPointerUp(ValidateEventData<PointerEventData>(e));
		private static readonly EventFunction<IPointerClickHandler> s_PointerClickHandler = (h, e) => h.OnPointerClick(ValidateEventData<PointerEventData>(e));
		private static readonly EventFunction<IBeginDragHandler> s_BeginDragHandler = (h, e) => h.OnBeginDrag(ValidateEventData<PointerEventData>(e));
		private static readonly EventFunction<IDragHandler> s_DragHandler = (h, e) => h.OnDrag(ValidateEventData<PointerEventData>(e));
		private static readonly EventFunction<IEndDragHandler> s_EndDragHandler = (h, e) => h.OnEndDrag(ValidateEventData<PointerEventData>(e));
		private static readonly EventFunction<IUpdateSelectedHandler> s_UpdateSelectedHandler = (h, e) => h.OnUpdateSelected(e);
		private static readonly EventFunction<ISelectHandler> s_SelectHandler = (h, e) => h.OnSelect(e);
		private static readonly EventFunction<IDeselectHandler> s_DeselectHandler = (h, e) => h.OnDeselect(e);

		public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get { return s_PointerEnterHandler; } }
		public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return s_PointerDownHandler; } }
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return s_PointerUpHandler; } }
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return s_PointerClickHandler; } }
		public static EventFunction<IBeginDragHandler> beginDragHandler { get { return s_BeginDragHandler; } }
		public static EventFunction<IDragHandler> dragHandler { get { return s_DragHandler; } }
		public static EventFunction<IEndDragHandler> endDragHandler { get { return s_EndDragHandler; } }
		public static EventFunction<IUpdateSelectedHandler> updateSelectedHandler { get { return s_UpdateSelectedHandler; } }
		public static EventFunction<ISelectHandler> selectHandler { get { return s_SelectHandler; } }
		public static EventFunction<IDeselectHandler> deselectHandler { get { return s_DeselectHandler; } }

		// The components of target that take the event: those implementing T, and for behaviours only the
		// active and enabled ones. An inactive GameObject takes no events.
		private static List<T> GetEventList<T>(GameObject target) where T : IEventSystemHandler
		{
			var results = new List<T>();
			if (target == null || !target.activeInHierarchy) return results;
			foreach (Component component in target.GetComponents<Component>())
			{
				if (!(component is T)) continue;
				var behaviour = component as Behaviour;
				if (behaviour != null && !behaviour.isActiveAndEnabled) continue;
				results.Add((T)(object)component);
			}
			return results;
		}

		// Calls every handler of T on target; an exception in one handler is logged and the others still run.
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			List<T> handlers = GetEventList<T>(target);
			foreach (T handler in handlers)
			{
				try
				{
					functor(handler, eventData);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			return handlers.Count > 0;
		}

		// Sends the event to root, then up its parents, until one takes it; returns that GameObject or null.
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			Transform t = root == null ? null : root.transform;
			while (t != null)
			{
				if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
				t = t.parent;
			}
			return null;
		}

		public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
		{
			return GetEventList<T>(go).Count > 0;
		}

		// The first GameObject from root up its parents that can take the event, or null.
		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			Transform t = root == null ? null : root.transform;
			while (t != null)
			{
				if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
				t = t.parent;
			}
			return null;
		}
	}
}
