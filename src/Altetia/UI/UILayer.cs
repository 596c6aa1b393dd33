/*
 * Manages one UI slot. Show hands in the next screen and the current one plays out. The new screen
 * is then parented, stretched and activated, and it becomes active and plays in once it raises
 * OnStart. By default the old screen must finish playing out before the new one is built. If the
 * active screen sets ShouldWaitForNextUIToLoad, it moves to m_PreviousUI instead: the new screen
 * is built when the old one raises OnAllowNextUIPlayInStart, and the old one is disposed only when
 * its play-out completes. Every handler unsubscribes itself on its first call, so each event is
 * handled once per hand-off.
 */
using UnityEngine;
using System;
using Altetia.Core;
using Altetia.Events;

namespace Altetia.UI
{
	public class UILayer : KMonoBehaviour
	{
		#region Variables
		/// <summary>
		/// Key of this layer in the manager's dictionary, also copied to each shown screen as
		/// CurrentLayer.
		/// </summary>
		protected string m_Id;
		/// <summary>
		/// Local z position applied to the layer in Init.
		/// </summary>
		protected float m_ZValue;
		protected AbstractUI m_ActiveUI;
		protected AbstractUI m_PreviousUI;
		protected AbstractUI m_PendingUI;
		/// <summary>
		/// True once the outgoing screen has finished playing out, or there was none;
		/// CheckPendingStatus builds the pending screen only when this is set.
		/// </summary>
		protected bool m_activePlayOutComplete;
		/// <summary>
		/// Set during Show when the active screen asked to stay visible until the next one is
		/// ready; while true, HandleOnPendingUIStart leaves the old screen to the previous-screen
		/// path instead of disposing it.
		/// </summary>
		protected bool m_shouldWaitForPendingUIToLoad;
		/// <summary>
		/// Type of the active screen, compared in Show to reject a second screen of the same type
		/// unless forced; null while the layer is empty.
		/// </summary>
		private Type m_ActiveType;
		private Type m_PendingType;
		private RectTransform m_RectTransform;
		#endregion

		#region Static Function
		/// <summary>
		/// Id and z are assigned before Init because Init reads m_ZValue for the local position.
		/// </summary>
		public static UILayer Create(string id, float zValue, Transform _parent)
		{
			GameObject c = new GameObject();
			c.name = "[UI Layer] - " + id;	
			UILayer layer = c.AddComponent<UILayer>();
			layer.m_Id = id;
			layer.m_ZValue = zValue;
			layer.Init(_parent);
			
			return layer;
		}
		#endregion

		#region Accessors / Mutator
		/// <summary>
		/// Asset key of the last screen requested for this layer, written by UILoader.Load to drop
		/// repeat requests; cleared when the active screen is destroyed or disposed.
		/// </summary>
		public string PendingKey { get; set;}
		
		public AbstractUI PendingUI
		{
			get { return m_PendingUI; }
			private set { m_PendingUI = value; }
		}

		public AbstractUI ActiveUI
		{
			get { return m_ActiveUI; }
			private set { m_ActiveUI = value; }
		}

		public AbstractUI PreviousUI
		{
			get { return m_PreviousUI; }
			private set { m_PreviousUI = value; }
		}	
		#endregion

		#region Functions
		/// <summary>
		/// Anchors 0..1 with zero offsets stretch the layer to fill its parent exactly; scale is
		/// reset because SetParent keeps the world scale.
		/// </summary>
		protected void Init (Transform _parent)
		{
			m_RectTransform = gameObject.AddComponent<RectTransform>();	
			m_RectTransform.SetParent(_parent);
			m_RectTransform.localScale = Vector3.one;
			m_RectTransform.localPosition = new Vector3(0, 0, m_ZValue);
			m_RectTransform.pivot = new Vector2(0.5f,0.5f);

			m_RectTransform.anchorMax = new Vector2(1, 1);
			m_RectTransform.anchorMin = new Vector2(0, 0);
			m_RectTransform.offsetMax = new Vector2(0, 0);
			m_RectTransform.offsetMin = new Vector2(0, 0);						
		}

		public void Show(AbstractUI _pendingUI, bool forceShow = false)
		{
			// A null screen means clear the layer; its type is also null, so clearing an already
			// empty layer matches m_ActiveType and returns at once.
			m_PendingType = _pendingUI == null ? null : _pendingUI.GetType();
			if (!forceShow && m_ActiveType == m_PendingType)
			{
				if (m_PendingType != null)
				{
					Debug.LogWarning("Can't show Pending Type " + m_PendingType + " because m_ActiveType is the same and forceShow is false");
					// The rejected screen is destroyed so the instance the loader just created is
					// not left in the scene.
					Destroy(_pendingUI.gameObject);
				}
				return;
			}

			m_PendingUI = _pendingUI;

			m_shouldWaitForPendingUIToLoad = false;	
			if (m_PendingUI != null)
			{
				m_PendingUI.CurrentLayer = m_Id;	
				Debug.LogWarning("SHOWING " + _pendingUI + " on layer " + m_Id);			
			}
			else
			{
				// Clearing has nothing incoming to wait for; ConstructActiveUI will later see a
				// null pending screen and dispose the active one.
				m_activePlayOutComplete = true;
				Debug.LogWarning("CLEARING LAYER " + m_Id); 
			}

			//Start the sequence by playing out the current UI
			if (m_ActiveUI != null)
			{	
				if (m_ActiveUI.ShouldWaitForNextUIToLoad)
				{					
					// The old screen is moved to m_PreviousUI in CheckPendingStatus and plays out
					// alongside the new one rather than before it.
					m_shouldWaitForPendingUIToLoad = true;
					CheckPendingStatus();
				}
				else
				{
					// Cleared so that CheckPendingStatus does nothing until
					// HandleOnActivePlayOutComplete sets it again.
					m_activePlayOutComplete = false;
					m_ActiveUI.OnPlayOutComplete += HandleOnActivePlayOutComplete; 		
					m_ActiveUI.PlayOut();
				}				
			}
			//If there is no active UI to play out,
			//then just continue with the flow
			else
			{
				m_activePlayOutComplete = true;
				CheckPendingStatus();
			}			
		}

		protected void HandleOnActivePlayOutComplete (object _sender, UIEventArgs _e)
		{
			_e.UIElement.OnPlayOutComplete -= HandleOnActivePlayOutComplete;
			m_activePlayOutComplete = true;
			CheckPendingStatus();
		}

		//this get called if the Active UI is taking too long to load
		//so we let the user see another UI in the meantime
		protected void HandleOnPreviousPlayOutComplete (object _sender, UIEventArgs _e)
		{						
			_e.UIElement.OnPlayOutComplete -= HandleOnPreviousPlayOutComplete;
			DestroyPreviousUI();
		}

		protected void HandleOnAllowNextUIPlayInStart (object _sender, UIEventArgs _e)
		{
			_e.UIElement.OnAllowNextUIPlayInStart -= HandleOnAllowNextUIPlayInStart;
			ConstructActiveUI();
		}

		protected void CheckPendingStatus ()
		{
			// In wait mode the new screen is built from HandleOnAllowNextUIPlayInStart, not here.
			if (m_shouldWaitForPendingUIToLoad)
			{
				m_PreviousUI = m_ActiveUI;
				m_PreviousUI.OnPlayOutComplete += HandleOnPreviousPlayOutComplete;
				m_PreviousUI.OnAllowNextUIPlayInStart += HandleOnAllowNextUIPlayInStart;
				m_PreviousUI.PlayOut();
			}
			else if (m_activePlayOutComplete)
			{
				ConstructActiveUI();
			}		
		}
		
		protected void ConstructActiveUI()
		{
			// A null pending screen ends a clear request by disposing the active screen.
			if (m_PendingUI != null)
			{					
				// The new screen becomes a child of the layer and is stretched the same way Init
				// stretches the layer, with z reset so that only the layer's z places it.
				m_PendingUI.transform.SetParent(transform);	
				m_PendingUI.OnPlayInComplete += HandleOnActivePlayInComplete;

				Vector3 _pendingUIPos = m_PendingUI.transform.localPosition;
				_pendingUIPos.z = 0;
				m_PendingUI.transform.localPosition = _pendingUIPos;
				m_PendingUI.transform.localScale = Vector3.one;

				RectTransform _rectTransform = m_PendingUI.GetComponent<RectTransform>();
				_rectTransform.pivot = new Vector2(0.5f,0.5f);
				_rectTransform.anchorMax = new Vector2(1, 1);
				_rectTransform.anchorMin = new Vector2(0, 0);
				_rectTransform.offsetMax = new Vector2(0, 0);
				_rectTransform.offsetMin = new Vector2(0, 0);

				m_PendingUI.gameObject.SetActive(true);
				// The hand-off finishes in HandleOnPendingUIStart when this screen raises OnStart.
				m_PendingUI.OnStart += HandleOnPendingUIStart;			
			}
			else
			{
				DestroyActiveUI();
				m_PendingUI = null;
			}
		}

		private void HandleOnPendingUIStart (object _sender, UIEventArgs _e)
		{
			_e.UIElement.OnStart -= HandleOnPendingUIStart;
			// If a later Show replaced m_PendingUI before this screen started, the stale screen is
			// disposed instead of becoming active.
			if (_e.UIElement != m_PendingUI)
			{
				_e.UIElement.Dispose();
			}
			else
			{
				// In wait mode m_ActiveUI still points at the old screen, which is also
				// m_PreviousUI; it is left for HandleOnPreviousPlayOutComplete to dispose after
				// its play-out.
				if (!m_shouldWaitForPendingUIToLoad)
				{
					DestroyActiveUI();
				}

				m_ActiveUI = m_PendingUI;
				m_ActiveType = m_PendingType;
				// A clear request replays Show(null); disposal from elsewhere resets the repeat
				// checks.
				m_ActiveUI.OnRequestClear += HandleActiveUIOnRequestClear;
				m_ActiveUI.OnDisposing += HandleActiveUIOnDisposing;

				m_ActiveUI.PlayIn();
			}
		}		

		private void DestroyActiveUI()
		{
			if (m_ActiveUI != null)
			{
				m_ActiveUI.Dispose();
				m_ActiveUI = null;
				m_ActiveType = null;
				// Resetting the type and key lets the same screen be requested again.
				PendingKey = null;
			}
		}

		private void DestroyPreviousUI()
		{
			if (m_PreviousUI != null)
			{							
				m_PreviousUI.Dispose();
				m_PreviousUI = null;
			}			
		}

		protected void HandleOnActivePlayInComplete (object _sender, UIEventArgs _e)
		{
			_e.UIElement.OnPlayInComplete -= HandleOnActivePlayInComplete;
			// Init runs only after play-in has finished.
			_e.UIElement.Init();
		}

		protected void HandleActiveUIOnRequestClear (object _sender, UIEventArgs _e)
		{		
			_e.UIElement.OnRequestClear -= HandleActiveUIOnRequestClear;		
			Show(null);
		}
		
		protected void HandleActiveUIOnDisposing (object _sender, UIEventArgs _e)
		{
			_e.UIElement.OnDisposing -= HandleActiveUIOnDisposing;

			//If the active UI is being disposed for use from code other than this UILayer
			//We need to clear out the variables that keep track on whether or not they have the same instance of UI's being called
			if (_e.UIElement.GetType() == m_ActiveType)
			{
				m_ActiveType = null;
				PendingKey = null;
			}
		}		
		
		/// <summary>
		/// Disposes every screen the layer may hold, whether active, previous or pending, before
		/// disposing itself.
		/// </summary>
		protected override void DisposeSelf()
		{
			if (m_ActiveUI != null)
			{
				m_ActiveUI.Dispose();
				m_ActiveUI = null;
				m_ActiveType = null;
				PendingKey = null;
			}

			if (m_PreviousUI != null)
			{					
				m_PreviousUI.Dispose();
				m_PreviousUI = null;
			}

			if (m_PendingUI != null)
			{							
				m_PendingUI.Dispose();
				m_PendingUI = null;
			}	
			
			base.DisposeSelf();
		}
		#endregion		
	}
}
