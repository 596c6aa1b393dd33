using System;
using UnityEngine;
using Altetia.Core;
using Altetia.Events;

namespace Altetia.UI
{
	/// <summary>
	/// The base of every screen that a UILayer shows. The layer activates the screen and waits for
	/// OnStart, calls PlayIn, and calls Init once OnPlayInComplete fires; to swap screens it calls
	/// PlayOut and waits for OnPlayOutComplete.
	/// Without an override PlayIn and PlayOut finish at once. Overrides that animate call base (or
	/// PlayInComplete / PlayOutComplete) when their animation ends.
	/// </summary>
	public abstract class AbstractUI : KMonoBehaviour
	{
		#region Variables
		/// <summary>
		/// When set, this screen stays up while the next one loads: the layer plays it out and builds
		/// the next screen on OnAllowNextUIPlayInStart instead of after the play-out.
		/// </summary>
		[SerializeField]
		protected bool m_ShouldWaitForNextUIToLoad;
		private string m_DefaultLayer;
		#endregion

		#region Events
		public event EventHandler<UIEventArgs> OnStart;
		public event EventHandler<UIEventArgs> OnPlayInStart;
		public event EventHandler<UIEventArgs> OnPlayInComplete;
		public event EventHandler<UIEventArgs> OnPlayOutStart;
		public event EventHandler<UIEventArgs> OnPlayOutComplete;
		public event EventHandler<UIEventArgs> OnAllowNextUIPlayInStart;
		public event EventHandler<UIEventArgs> OnRequestClear;
		public event EventHandler<UIEventArgs> OnDisposing;
		#endregion

		#region Accessors / Mutator
		/// <summary>
		/// The layer named by the type's UILayerAttribute, read by InitDefaultLayer.
		/// </summary>
		public string DefaultLayer
		{
			get { return m_DefaultLayer; }
		}

		/// <summary>
		/// The layer the screen is shown on; UILayer sets it.
		/// </summary>
		public string CurrentLayer { get; set; }

		public bool ShouldWaitForNextUIToLoad
		{
			get { return m_ShouldWaitForNextUIToLoad; }
		}
		#endregion

		#region Lifecycle
		/// <summary>
		/// The engine runs Start on the first frame the screen is active, which is after the layer
		/// has activated it and subscribed to OnStart.
		/// </summary>
		public override void Start()
		{
			base.Start();
			DispatchOnStart();
		}

		/// <summary>
		/// Receives the data passed to UIManager.Show, before the screen is put on its layer.
		/// </summary>
		public virtual void InitData(object _data)
		{
		}

		public void InitDefaultLayer()
		{
			UILayerAttribute layerAttribute = (UILayerAttribute)Attribute.GetCustomAttribute(GetType(), typeof(UILayerAttribute));
			m_DefaultLayer = layerAttribute == null ? null : layerAttribute.LayerName;
		}

		/// <summary>
		/// Runs once the screen has fully played in.
		/// </summary>
		public virtual void Init()
		{
		}

		public virtual void PlayIn()
		{
			OnPlayInStart.NotifyEvent(this, new UIEventArgs(this));
			PlayInComplete();
		}

		public virtual void PlayInComplete()
		{
			OnPlayInComplete.NotifyEvent(this, new UIEventArgs(this));
		}

		public virtual void PlayOut()
		{
			DispatchPlayOutStart();
			PlayOutComplete();
		}

		public virtual void PlayOutComplete()
		{
			// Raised here as well for screens that never call DispatchPlayOutStart; the layer's
			// handler removes itself, so a second raise reaches nobody.
			OnAllowNextUIPlayInStart.NotifyEvent(this, new UIEventArgs(this));
			OnPlayOutComplete.NotifyEvent(this, new UIEventArgs(this));
		}

		/// <summary>
		/// Asks the layer to clear this screen off it.
		/// </summary>
		public void ClearSelf()
		{
			OnRequestClear.NotifyEvent(this, new UIEventArgs(this));
		}
		#endregion

		#region Dispatch
		protected void DispatchOnStart()
		{
			OnStart.NotifyEvent(this, new UIEventArgs(this));
		}

		/// <summary>
		/// Once the screen starts playing out, the next screen may start playing in.
		/// </summary>
		protected void DispatchPlayOutStart()
		{
			OnPlayOutStart.NotifyEvent(this, new UIEventArgs(this));
			OnAllowNextUIPlayInStart.NotifyEvent(this, new UIEventArgs(this));
		}
		#endregion

		#region Disposal
		protected override void DisposeSelf()
		{
			OnDisposing.NotifyEvent(this, new UIEventArgs(this));

			OnStart = null;
			OnPlayInStart = null;
			OnPlayInComplete = null;
			OnPlayOutStart = null;
			OnPlayOutComplete = null;
			OnAllowNextUIPlayInStart = null;
			OnRequestClear = null;
			OnDisposing = null;

			base.DisposeSelf();
		}
		#endregion
	}
}
