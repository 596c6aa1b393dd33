/*
 * Each event-system callback wraps its event data in a UGUIInteractionEventArgs and raises the
 * matching event, with this object as sender. The callbacks are virtual, so a derived control can
 * act before or after the base call, and disposal drops every subscriber.
 */
using System;
using UnityEngine.EventSystems;
using Altetia.Core;

namespace Altetia.UGUI.Controls
{
	/// <summary>
	/// Turns the event system's pointer and select callbacks on this object into events. Controls
	/// such as FPButton derive from it and add their own behaviour around the base callbacks.
	/// </summary>
	public class UGUIInteractiveObject : KMonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, ISelectHandler, IDeselectHandler
	{
		#region Events
		public event EventHandler<UGUIInteractionEventArgs> OnClick;
		public event EventHandler<UGUIInteractionEventArgs> OnDown;
		public event EventHandler<UGUIInteractionEventArgs> OnUp;
		public event EventHandler<UGUIInteractionEventArgs> OnSelected;
		public event EventHandler<UGUIInteractionEventArgs> OnDeselected;
		#endregion

		#region Event System Callbacks
		/// <summary>
		/// An override that does not call base raises no OnClick.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			OnClick.NotifyEvent(this, new UGUIInteractionEventArgs(eventData));
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			OnDown.NotifyEvent(this, new UGUIInteractionEventArgs(eventData));
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
			OnUp.NotifyEvent(this, new UGUIInteractionEventArgs(eventData));
		}

		/// <summary>
		/// Selection takes BaseEventData rather than PointerEventData, because the event system can
		/// also select through navigation, not only through a pointer.
		/// </summary>
		public virtual void OnSelect(BaseEventData eventData)
		{
			OnSelected.NotifyEvent(this, new UGUIInteractionEventArgs(eventData));
		}

		public virtual void OnDeselect(BaseEventData eventData)
		{
			OnDeselected.NotifyEvent(this, new UGUIInteractionEventArgs(eventData));
		}
		#endregion

		#region Disposal
		/// <summary>
		/// The events are cleared before base.DisposeSelf, so a disposed object keeps no references
		/// to its handlers.
		/// </summary>
		protected override void DisposeSelf()
		{
			OnClick = null;
			OnDown = null;
			OnUp = null;
			OnSelected = null;
			OnDeselected = null;

			base.DisposeSelf();
		}
		#endregion
	}
}
