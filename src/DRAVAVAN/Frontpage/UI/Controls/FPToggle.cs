using System;
using Altetia.Events;
using Altetia.UGUI.Controls;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Controls
{
	/// <summary>
	/// Wrapper for a UI Toggle and handles enabling and disabling values as well as sending events
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	[RequireComponent(typeof(Toggle))]
	public class FPToggle : UGUIInteractiveObject {
		[SerializeField]
		public TextMeshProUGUI Label;
		[SerializeField]
		public Toggle Toggle;

		public object Data;

		public event EventHandler OnToggleChange;

		public override void Awake ()
		{
			base.Awake ();
			// Any value change, on or off, raises OnToggleChange; the new value is read from
			// Toggle.
			Toggle.onValueChanged.AddListener (OnToggleChanged);
		}

		private void OnToggleChanged(bool value){
			EventUtil.NotifyEvent(OnToggleChange, this);
		}

		protected override void DisposeSelf() {
			// Subscribers are cleared before the listener is removed so nothing fires during
			// teardown.
			this.OnToggleChange = null;
			Toggle.onValueChanged.RemoveListener (OnToggleChanged);
			base.DisposeSelf();
		}
	}
}
