/*
 * Opens one UniWebView on a new persistent GameObject and translates its load, close-request and
 * message callbacks into five public events. Public events wrap private backing fields, which lets
 * DisposeSelf drop every subscriber at once. When the manager is disabled, LaunchWebView reports a
 * cancel one frame later and CloseWebView reports closed at once, so callers receive an ending
 * event either way. CloseWebView unhooks the handlers, hides and destroys the GameObject, then
 * raises Closed.
 */
using System;
using System.Collections.Generic;
using DRAVAVAN.Common.Manager;
using Altetia.Util;
 
namespace DRAVAVAN.Frontpage.Manager
{
	public class UniWebViewMessageEventArgs : EventArgs
	{
		public UniWebViewMessage Message;

		public UniWebViewMessageEventArgs(UniWebViewMessage _message)
		{
			Message = _message;
		}
	}
	 
	public class UniWebViewManager : BaseManager
	{
		/// <summary>
		/// Backing delegates for the public events below; DisposeSelf sets them to null directly.
		/// </summary>
		private event EventHandler<UniWebViewMessageEventArgs> mz_OnUniWebViewMessageReceived;
		private event EventHandler mz_OnUniWebViewFailed;
		private event EventHandler mz_OnUniWebViewCancelled;
		private event EventHandler mz_OnUniWebViewBeingShown;
		private event EventHandler mz_OnUniWebViewClosed;

		public event System.EventHandler<UniWebViewMessageEventArgs> OnUniWebViewMessageReceived
		{
			add{ mz_OnUniWebViewMessageReceived += value;}
			remove{ mz_OnUniWebViewMessageReceived -= value;}
		}

		public event System.EventHandler OnUniWebViewFailed
		{
			add{ mz_OnUniWebViewFailed += value;}
			remove{ mz_OnUniWebViewFailed -= value;}
		}

		public event System.EventHandler OnUniWebViewCancelled
		{
			add{ mz_OnUniWebViewCancelled += value;}
			remove{ mz_OnUniWebViewCancelled -= value;}
		}

		public event System.EventHandler OnUniWebViewBeingShown
		{
			add{ mz_OnUniWebViewBeingShown += value;}
			remove{ mz_OnUniWebViewBeingShown -= value;}
		}

		public event System.EventHandler OnUniWebViewClosed
		{
			add{ mz_OnUniWebViewClosed += value;}
			remove{ mz_OnUniWebViewClosed -= value;}
		}

		/// <summary>
		/// Set by each LaunchWebView call and read by the alpha, user agent and close members.
		/// </summary>
		private UniWebView m_UniWebView;

		public UniWebViewManager(bool _isEnabled) : base(_isEnabled)
		{
		}

		public int WebViewScreenHeight
		{
			// Read from UniWebViewHelper, so it is available before any view is launched.
			get{ return UniWebViewHelper.screenHeight; }
		}

		public string GetWebViewUserAgent()
		{
			if (m_UniWebView != null)
			{
				return m_UniWebView.userAgent;
			}
			return null;
		}

		public float WebViewAlpha
		{
			get
			{	
				if (m_UniWebView != null)
				{
					return m_UniWebView.alpha;
				}
				// Returns 0 while no view exists, and the setter does nothing then.
				return 0;
			}
			set
			{
				if (m_UniWebView != null)
				{
					m_UniWebView.alpha = value;
				}
			}
		}

		public void LaunchWebView(string _url, int _topMargin = 0, int _rightMargin = 0, int _bottomMargin = 0, int _leftMargin = 0, bool shouldShowToolbar = false)
		{
			if (!IsEnabled)
			{ 
				// Scheduled through UpdateUtil one frame later rather than raised inline, so
				// handlers attached right after this call still receive the cancel.
				Altetia.Util.UpdateUtil.CallLaterFrames(1, DispatchWebViewCancelled);
				return;
			}


			// create script host
			var go = new UnityEngine.GameObject("[UniWebView]");
			// attach uniwebview component
			m_UniWebView = go.AddComponent<UniWebView>();
			// required by uniwebview
			UnityEngine.Object.DontDestroyOnLoad(go);

			// Load completion shows the view by itself; HandleOnLoadComplete then raises
			// BeingShown.
			m_UniWebView.autoShowWhenLoadComplete = true;
			m_UniWebView.backButtonEnable = true;
			m_UniWebView.bouncesEnable = true;

			if (shouldShowToolbar)
			{
				m_UniWebView.ShowToolBar(true);
			}
			else
			{
				m_UniWebView.HideToolBar(false);
			}

			// All four components are 0, so the background is fully transparent.
			var white = new UnityEngine.Color(0, 0, 0, 0);
			m_UniWebView.SetBackgroundColor(white);

			m_UniWebView.SetShowSpinnerWhenLoading(true);
			m_UniWebView.SetSpinnerLabelText("Loading");
			m_UniWebView.OnReceivedMessage += HandleOnReceivedMessage;
			m_UniWebView.OnLoadComplete += HandleOnLoadComplete;
			m_UniWebView.OnWebViewShouldClose += HandleOnWebViewShouldClose;
			// The insets constructor takes top, left, bottom, right, so the margins are reordered
			// from this method's top, right, bottom, left parameters.
			UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(_topMargin, _leftMargin, _bottomMargin, _rightMargin);
			m_UniWebView.insets = insets;

			// Escapes characters such as spaces ("a b" becomes "a%20b") but leaves ?, & and = so
			// the query string survives.
			string encodedUrl = System.Uri.EscapeUriString(_url);
			UnityEngine.Debug.Log("Opening UniWebView Url " + encodedUrl);

			m_UniWebView.Load(encodedUrl);
		}

		private bool HandleOnWebViewShouldClose(UniWebView _webView)
		{
			UnityEngine.Debug.Log("[UNIWEBVIEW] - User cancelled web view");
			DispatchWebViewCancelled();

			// Returning false keeps the view open; the Cancelled subscriber is expected to call
			// CloseWebView.
			return false;
		}

		private void DispatchWebViewCancelled()
		{
			EventUtil.NotifyEvent(mz_OnUniWebViewCancelled, this);
		}

		private void HandleOnLoadComplete(UniWebView _webView, bool _success, string _errorMessage)
		{
			UnityEngine.Debug.Log("[UNIWEBVIEW] - Webview Loaded with Success: " + _success + " and Error Message: " + _errorMessage);
			// A failed load raises Failed only, and a successful one raises BeingShown only.
			if (!_success)
			{
				EventUtil.NotifyEvent(mz_OnUniWebViewFailed, this);
			}
			else
			{
				EventUtil.NotifyEvent(mz_OnUniWebViewBeingShown, this);
			}
		}

		private void HandleOnReceivedMessage(UniWebView _webView, UniWebViewMessage _message)
		{

			string _arguments = string.Empty;
			// Builds a log line such as "[id : 7],[mode : edit]," from the message arguments
			// before forwarding the message unchanged.
			foreach (KeyValuePair<string, string> _args in _message.args)
			{
				_arguments += "[" + _args.Key + " : " + _args.Value + "],";
			}

			UnityEngine.Debug.Log("[UNIWEBVIEW] Messages Received: " + _message.path + " Args: " + _arguments);

			EventUtil.NotifyEvent<UniWebViewMessageEventArgs>(mz_OnUniWebViewMessageReceived, this, new UniWebViewMessageEventArgs(_message));
		}

		public void CloseWebView()
		{
			// When disabled, no view was created, so only the Closed event is raised.
			if (!IsEnabled)
			{
				EventUtil.NotifyEvent(mz_OnUniWebViewClosed, this);
				return;
			}

			if (m_UniWebView != null)
			{
				UnityEngine.Debug.Log("[UNIWEBVIEW] - Closing Webview");
				// Handlers are removed before Hide and Destroy, so the view can no longer call
				// back into this manager.
				m_UniWebView.OnReceivedMessage -= HandleOnReceivedMessage;
				m_UniWebView.OnLoadComplete -= HandleOnLoadComplete;
				m_UniWebView.OnWebViewShouldClose -= HandleOnWebViewShouldClose;
				m_UniWebView.Hide();
				UnityEngine.Object.Destroy(m_UniWebView.gameObject);
				EventUtil.NotifyEvent(mz_OnUniWebViewClosed, this);
			}
		}

		protected override void DisposeSelf()
		{
			// Subscribers are cleared first, so the CloseWebView call below destroys the view
			// without notifying anyone.
			mz_OnUniWebViewMessageReceived = null;
			mz_OnUniWebViewFailed = null;
			mz_OnUniWebViewCancelled = null;
			mz_OnUniWebViewBeingShown = null;
			mz_OnUniWebViewClosed = null;

			CloseWebView();

			base.DisposeSelf();
		}
	}
}
