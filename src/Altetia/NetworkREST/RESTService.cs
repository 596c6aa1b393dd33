namespace Altetia.NetworkREST
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using UnityEngine;
    using UnityEngine.Networking;
    using Altetia.Core;
    using Altetia.Events;
    using Altetia.Util;

	/// <summary>
	/// One HTTP call. Subclasses set the URL, method and params in their constructor and judge
	/// the response in ValidateResponseData. Call sends the request and polls it every frame;
	/// a failed attempt is retried after RetryTimeoutSeconds until MaxAttempts is reached. The
	/// result is always reported on a later frame than Call, through OnSuccess or OnFailure.
	/// RESTContent.GLOBAL_OVERRIDE_BEHAVIOUR, read at construction, can force a success with
	/// canned data (OverridePopulateSuccessData), force a failure, or (FORCE_CACHE_FALLBACK)
	/// keep each good response in RESTResponseCache and answer from it when the network fails.
	/// </summary>
	public class RESTService : KAbstractDisposable
	{
		#region Definitions
		/// <summary>
		/// Query parameter that carries a unique value on every call, so no cache between here
		/// and the server answers it.
		/// </summary>
		public const string CACHE_BUSTER_KEY = "cb";
		private const string FORM_CONTENT_TYPE = "application/x-www-form-urlencoded";
		#endregion

		#region Static
		private static long sz_CacheBusterCount;
		#endregion

		#region Events
		public event EventHandler<RESTServiceEventArgs> OnSuccess;
		public event EventHandler<RESTServiceEventArgs> OnFailure;
		public event EventHandler<RESTServiceEventArgs> OnProgress;
		#endregion

		#region Protected Response State
		protected string m_ResponseTextPayload;
		protected byte[] m_ResponseBytePayload;
		protected int m_StatusCode;
		protected string m_ServerMessage = string.Empty;
		/// <summary>
		/// The URL actually requested, query included.
		/// </summary>
		protected string m_InternalURL;
		#endregion

		#region Variables
		private List<KeyValuePair<string, string>> m_Params = new List<KeyValuePair<string, string>>();
		private Dictionary<string, string> m_RequestHeaders = new Dictionary<string, string>();
		private byte[] m_RawPostData;
		private Dictionary<string, string> m_ResponseHeaders;

		private RESTResponseOverrideBehaviour m_OverrideBehaviour;
		private UnityWebRequest m_Request;
		private int m_Attempt;
		private bool m_IsCalling;
		private uint m_WaitID;
		private float m_DownloadProgress;
		#endregion

		#region Constructor
		public RESTService()
		{
			RequestMethod = RESTRequestMethod.GET;
			ShouldUseCacheBusting = false;
			TimeoutSeconds = RESTContent.GLOBAL_TIMEOUT_SECONDS;
			MaxAttempts = RESTContent.GLOBAL_MAX_RETRIES;
			RetryTimeoutSeconds = RESTContent.GLOBAL_RETRY_TIMEOUT_SECONDS;
			m_OverrideBehaviour = RESTContent.GLOBAL_OVERRIDE_BEHAVIOUR;
		}
		#endregion

		#region Properties
		public string URL { get; set; }

		/// <summary>
		/// Error text of a failed call, empty otherwise.
		/// </summary>
		public string ServerMessage { get { return m_ServerMessage; } }

		/// <summary>
		/// 0..1, updated every frame while TrackDownloadProgress is on.
		/// </summary>
		public float DownloadProgress { get { return m_DownloadProgress; } }

		protected RESTRequestMethod RequestMethod { get; set; }
		protected bool ShouldUseCacheBusting { get; set; }
		/// <summary>
		/// Seconds one attempt may take (whole seconds, rounded up).
		/// </summary>
		protected float TimeoutSeconds { get; set; }
		/// <summary>
		/// Attempts in total, the first one included.
		/// </summary>
		protected int MaxAttempts { get; set; }
		protected float RetryTimeoutSeconds { get; set; }
		protected bool TrackDownloadProgress { get; set; }
		/// <summary>
		/// When set, every request carries its credentials in an Authorization header.
		/// </summary>
		protected RESTAuthenticationVO Authentication { get; set; }

		/// <summary>
		/// Parameters in the order they were added; for GET and raw-body POST they go in the
		/// query, otherwise in the form body.
		/// </summary>
		protected IEnumerable<KeyValuePair<string, string>> Params { get { return m_Params; } }
		#endregion

		#region Public Methods
		public void Call()
		{
			if (IsDisposed)
			{
				Debug.LogWarning("[RESTService] - Call on a disposed service for " + URL);
				return;
			}

			// A call already in flight is not started twice.
			if (m_IsCalling)
			{
				return;
			}

			m_IsCalling = true;
			m_Attempt = 0;
			m_StatusCode = 0;
			m_ServerMessage = string.Empty;
			m_ResponseTextPayload = null;
			m_ResponseBytePayload = null;
			m_ResponseHeaders = null;
			m_DownloadProgress = 0f;

			if (ShouldUseCacheBusting)
			{
				SetParam(CACHE_BUSTER_KEY, DateTime.UtcNow.Ticks.ToString() + (sz_CacheBusterCount++).ToString());
			}
			m_InternalURL = BuildURL();

			switch (m_OverrideBehaviour)
			{
				case RESTResponseOverrideBehaviour.FORCE_SUCCESS:
					m_WaitID = UpdateUtil.CallLaterFrames(1, CompleteForcedSuccess);
					break;
				case RESTResponseOverrideBehaviour.FORCE_FAILURE:
					m_WaitID = UpdateUtil.CallLaterFrames(1, CompleteForcedFailure);
					break;
				default:
					StartAttempt();
					break;
			}
		}

		public RESTService AddSuccessCallback(EventHandler<RESTServiceEventArgs> _handler)
		{
			OnSuccess += _handler;
			return this;
		}

		public RESTService AddFailureCallback(EventHandler<RESTServiceEventArgs> _handler)
		{
			OnFailure += _handler;
			return this;
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Adding a key again replaces its value in place. Values are sent as their ToString().
		/// </summary>
		protected void AddParam(string _key, object _value)
		{
			SetParam(_key, _value == null ? string.Empty : _value.ToString());
		}

		protected void AddRequestHeader(string _name, string _value)
		{
			m_RequestHeaders[_name] = _value;
		}

		/// <summary>
		/// The bytes become the POST body as they are; params then go in the query.
		/// </summary>
		protected void AddRawPostData(byte[] _body)
		{
			m_RawPostData = _body;
		}

		/// <summary>
		/// Runs first on a received response; false fails the call.
		/// </summary>
		protected virtual bool PreValidateResponseData()
		{
			return true;
		}

		/// <summary>
		/// Judges the response; false fails the call. Any response passes unless overridden.
		/// </summary>
		protected virtual bool ValidateResponseData()
		{
			return true;
		}

		protected virtual void PreResponseSuccessHook()
		{
		}

		protected virtual void PreResponseFailureHook()
		{
		}

		/// <summary>
		/// Fills the service's results with canned data under FORCE_SUCCESS, in place of a
		/// request.
		/// </summary>
		protected virtual void OverridePopulateSuccessData()
		{
		}

		/// <summary>
		/// Completes as a success at once, without a request; used when the data is already at
		/// hand.
		/// </summary>
		protected void HandleSuccess()
		{
			m_IsCalling = false;
			PreResponseSuccessHook();
			EventUtil.NotifyEvent(OnSuccess, this, new RESTServiceEventArgs(this));
		}
		#endregion

		#region Request
		private void SetParam(string _key, string _value)
		{
			for (int i = 0; i < m_Params.Count; i++)
			{
				if (m_Params[i].Key == _key)
				{
					m_Params[i] = new KeyValuePair<string, string>(_key, _value);
					return;
				}
			}
			m_Params.Add(new KeyValuePair<string, string>(_key, _value));
		}

		private bool AreParamsInQuery
		{
			get { return RequestMethod == RESTRequestMethod.GET || m_RawPostData != null; }
		}

		private string BuildURL()
		{
			string url = URL ?? string.Empty;
			if (!AreParamsInQuery || m_Params.Count == 0)
			{
				return url;
			}

			// A URL that already has a query gets the params appended to it.
			return url + (url.IndexOf('?') >= 0 ? "&" : "?") + EncodeParams();
		}

		private string EncodeParams()
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < m_Params.Count; i++)
			{
				if (i > 0)
				{
					sb.Append('&');
				}
				sb.Append(Uri.EscapeDataString(m_Params[i].Key));
				sb.Append('=');
				sb.Append(Uri.EscapeDataString(m_Params[i].Value));
			}
			return sb.ToString();
		}

		private void StartAttempt()
		{
			m_WaitID = 0;
			if (IsDisposed)
			{
				return;
			}

			m_Attempt++;

			UnityWebRequest request;
			if (RequestMethod == RESTRequestMethod.POST)
			{
				byte[] body = m_RawPostData ?? Encoding.UTF8.GetBytes(EncodeParams());
				request = new UnityWebRequest(m_InternalURL, "POST");
				request.uploadHandler = new UploadHandlerRaw(body);
				request.downloadHandler = new DownloadHandlerBuffer();
				if (m_RawPostData == null && !m_RequestHeaders.ContainsKey("Content-Type"))
				{
					request.SetRequestHeader("Content-Type", FORM_CONTENT_TYPE);
				}
			}
			else
			{
				request = UnityWebRequest.Get(m_InternalURL);
			}

			foreach (KeyValuePair<string, string> header in m_RequestHeaders)
			{
				// A header without a value is left out.
				if (header.Value != null)
				{
					request.SetRequestHeader(header.Key, header.Value);
				}
			}

			if (Authentication != null && Authentication.Type == RESTAuthenticationType.BASIC)
			{
				string credentials = Authentication.Username + ":" + Authentication.Password;
				request.SetRequestHeader("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials)));
			}

			request.timeout = (int)Math.Ceiling(TimeoutSeconds);

			m_Request = request;
			m_Request.Send();

			UpdateUtil.OnUpdate += HandleRequestOnUpdate;
		}

		private void HandleRequestOnUpdate(object _sender, UpdateEventArgs _args)
		{
			if (IsDisposed || m_Request == null)
			{
				UpdateUtil.OnUpdate -= HandleRequestOnUpdate;
				return;
			}

			if (TrackDownloadProgress)
			{
				float progress = m_Request.downloadProgress;
				if (progress < 0f)
				{
					progress = 0f;
				}
				if (progress != m_DownloadProgress)
				{
					m_DownloadProgress = progress;
					EventUtil.NotifyEvent(OnProgress, this, new RESTServiceEventArgs(this));
					if (IsDisposed)
					{
						return;
					}
				}
			}

			if (!m_Request.isDone)
			{
				return;
			}

			UpdateUtil.OnUpdate -= HandleRequestOnUpdate;

			UnityWebRequest request = m_Request;
			m_StatusCode = (int)request.responseCode;
			// A network error, or an HTTP error status.
			if (request.isError || m_StatusCode >= 400)
			{
				string message = request.error;
				ReleaseRequest();
				HandleAttemptFailure(message);
				return;
			}

			m_ResponseBytePayload = request.downloadHandler.data ?? new byte[0];
			m_ResponseTextPayload = request.downloadHandler.text ?? string.Empty;
			m_ResponseHeaders = request.GetResponseHeaders() ?? new Dictionary<string, string>();
			m_ServerMessage = string.Empty;
			ReleaseRequest();

			if (TrackDownloadProgress && m_DownloadProgress < 1f)
			{
				m_DownloadProgress = 1f;
				EventUtil.NotifyEvent(OnProgress, this, new RESTServiceEventArgs(this));
				if (IsDisposed)
				{
					return;
				}
			}

			HandleResponse(true);
		}

		private void ReleaseRequest()
		{
			if (m_Request != null)
			{
				m_Request.Dispose();
				m_Request = null;
			}
		}

		private void HandleAttemptFailure(string _message)
		{
			m_ServerMessage = _message ?? string.Empty;
			Debug.LogWarning("[RESTService] - Attempt " + m_Attempt + " of " + MaxAttempts + " failed for " + m_InternalURL + ": " + m_ServerMessage);

			if (m_Attempt < MaxAttempts)
			{
				m_WaitID = UpdateUtil.CallLaterSeconds(RetryTimeoutSeconds, StartAttempt);
				return;
			}

			if (m_OverrideBehaviour == RESTResponseOverrideBehaviour.FORCE_CACHE_FALLBACK && LoadFromResponseCache())
			{
				return;
			}

			HandleFailure();
		}
		#endregion

		#region Completion
		/// <summary>
		/// Validates a response from the network or the response cache and completes the call.
		/// </summary>
		private void HandleResponse(bool _isFromNetwork)
		{
			if (!PreValidateResponseData() || !ValidateResponseData())
			{
				if (string.IsNullOrEmpty(m_ServerMessage))
				{
					m_ServerMessage = "Response data failed validation";
				}
				HandleFailure();
				return;
			}

			if (_isFromNetwork && m_OverrideBehaviour == RESTResponseOverrideBehaviour.FORCE_CACHE_FALLBACK)
			{
				SaveToResponseCache();
			}

			HandleSuccess();
		}

		private void HandleFailure()
		{
			m_IsCalling = false;
			PreResponseFailureHook();
			EventUtil.NotifyEvent(OnFailure, this, new RESTServiceEventArgs(this));
		}

		private void CompleteForcedSuccess()
		{
			m_WaitID = 0;
			OverridePopulateSuccessData();
			HandleSuccess();
		}

		private void CompleteForcedFailure()
		{
			m_WaitID = 0;
			m_ServerMessage = "Failure forced by RESTContent.GLOBAL_OVERRIDE_BEHAVIOUR";
			HandleFailure();
		}

		/// <summary>
		/// The cache is keyed by URL without its query, because the query changes with every
		/// call.
		/// </summary>
		private string ResponseCacheKey
		{
			get { return URL ?? string.Empty; }
		}

		private void SaveToResponseCache()
		{
			RESTResponseVO vo = new RESTResponseVO();
			vo.IsSuccess = true;
			vo.ResponseTextPayload = m_ResponseTextPayload;
			vo.ResponseBytePayload = m_ResponseBytePayload;
			vo.ResponseHeaders = m_ResponseHeaders;
			vo.ResponseError = string.Empty;
			RESTResponseCache.UpdateOrAdd(ResponseCacheKey, vo);
		}

		private bool LoadFromResponseCache()
		{
			RESTResponseVO vo;
			if (!RESTResponseCache.Get(ResponseCacheKey, out vo) || !vo.IsSuccess)
			{
				return false;
			}

			Debug.Log("[RESTService] - Answering " + URL + " from the response cache");
			m_ResponseTextPayload = vo.ResponseTextPayload;
			m_ResponseBytePayload = vo.ResponseBytePayload;
			m_ResponseHeaders = vo.ResponseHeaders;
			m_ServerMessage = string.Empty;
			HandleResponse(false);
			return true;
		}
		#endregion

		protected override void DisposeSelf()
		{
			UpdateUtil.OnUpdate -= HandleRequestOnUpdate;
			UpdateUtil.CancelCall(m_WaitID);
			ReleaseRequest();

			OnSuccess = null;
			OnFailure = null;
			OnProgress = null;

			m_Params.Clear();
			m_RequestHeaders.Clear();
			m_RawPostData = null;

			base.DisposeSelf();
		}
	}
}
