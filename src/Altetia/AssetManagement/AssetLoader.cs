/*
 * Collects asynchronous asset requests under their asset keys, then polls them on every update to
 * report combined progress and one success notification. Callers add requests with
 * AddInternalRequest or AddExternalRequest before calling Load. Load subscribes
 * HandleLoadAssetOnUpdate to UpdateUtil.OnUpdate, and that handler averages the per-request
 * progress and calls DispatchSuccess once every request reports done. Assets are read back by key
 * through GetAsset or GetAssetComponent, which pass the call to the stored bundle. Disposing
 * unsubscribes from updates and disposes every bundle.
 */
using System;
using System.Collections.Generic;

using Altetia.Core;
using Altetia.Enum;
using Altetia.Events;
using Altetia.Util;

using UnityEngine;

namespace Altetia.AssetManagement
{
	public class AssetLoader : KAbstractDisposable 
	{
		private LoadableStateEnum m_State;
		private float m_Progress;
		/// <summary>
		/// Request count captured when Load starts; it is the divisor for the averaged progress.
		/// </summary>
		private int m_TotalRequests;

		private Dictionary<string, AsyncAssetLoadBundle> m_LoadBundles;

		internal AssetLoader()
		{			
			m_State = LoadableStateEnum.UNLOADED;
			m_LoadBundles = new Dictionary<string, AsyncAssetLoadBundle>();
		}

		#region Events
		public event EventHandler<AssetLoaderEventArgs> OnLoadProgress;
		public event EventHandler<AssetLoaderEventArgs> OnLoadSuccess;
		#endregion

		#region Properties
		public float Progress { get { return m_Progress; } }
		#endregion

		#region Public

		internal void AddInternalRequest(ResourceRequest _request, AssetVO _assetVO, AssetPackage _package, bool _isManaged)
		{
			AsyncAssetLoadBundle bundle = new AsyncAssetLoadBundle(_request, _assetVO, _package, _isManaged);
			// Dictionary.Add throws on a duplicate asset key, so each key can be requested only
			// once per loader.
			m_LoadBundles.Add(_assetVO.Key, bundle);
		}

		internal void AddExternalRequest(AssetBundleRequest _request, AssetVO _assetVO, AssetPackage _package, bool _isManaged)
		{
			AsyncAssetLoadBundle bundle = new AsyncAssetLoadBundle(_request, _assetVO, _package, _isManaged);
			m_LoadBundles.Add(_assetVO.Key, bundle);
		}

		internal void Load()
		{
			// Loading starts only from UNLOADED or FAILED; calls made while LOADING or LOADED do
			// nothing.
			if (m_State == LoadableStateEnum.UNLOADED || m_State == LoadableStateEnum.FAILED)
			{
				m_State = LoadableStateEnum.LOADING;

				// With no requests, success is deferred by a frame instead of being raised inside
				// Load, so handlers attached right after Load returns still receive it.
				if (m_LoadBundles.Count <= 0)
				{
					UpdateUtil.CallLaterFrames(1, DispatchSuccess);
				}
				else
				{
					m_TotalRequests = m_LoadBundles.Count;

					// Polling runs on UpdateUtil's update event until DispatchSuccess or
					// DisposeSelf unsubscribes the handler.
					UpdateUtil.OnUpdate += HandleLoadAssetOnUpdate;
				}
			}
		}

		private void DispatchSuccess()
		{
			// Unsubscribing first stops the polling once everything has loaded.
			UpdateUtil.OnUpdate -= HandleLoadAssetOnUpdate;

			m_State = LoadableStateEnum.LOADED;
			m_Progress = 1.0f;
			EventUtil.NotifyEvent(OnLoadSuccess, this, new AssetLoaderEventArgs(this));
		}

		#endregion

		#region Private

		private void HandleLoadAssetOnUpdate(object _sender, UpdateEventArgs _args)
		{
			// Guards against an update tick that arrives after disposal, when m_LoadBundles is
			// already null.
			if (IsDisposed)
			{
				return;
			}

			float progressTotal = 0.0f;
			int numCompleted = 0;
			foreach (KeyValuePair<string, AsyncAssetLoadBundle> bundle in m_LoadBundles)
			{
				AsyncAssetLoadBundle loadBundle = bundle.Value;
				progressTotal += loadBundle.Progress;
				if (loadBundle.IsDone)
				{
					numCompleted++;
				}
			}
			// Averages request progress; for example, three requests at 1, 0.5 and 0 give 1.5 / 3
			// = 0.5. The divisor is never zero here because this handler is subscribed only when
			// there was at least one request.
			m_Progress = progressTotal / m_TotalRequests;
			if (numCompleted >= m_TotalRequests)
			{
				DispatchSuccess();
			}

			// This also runs on the tick that calls DispatchSuccess, so a final progress event
			// with Progress at 1 follows the success event.
			EventUtil.NotifyEvent(OnLoadProgress, this, new AssetLoaderEventArgs(this));
		}

		public T GetAsset<T>(string _key) where T: UnityEngine.Object
		{
			// An unknown key logs an error and returns null rather than throwing.
			if (!m_LoadBundles.ContainsKey(_key))
			{
				UnityEngine.Debug.LogError("[Asset Loader] - Asset with key " + _key + " does not exist in this loader!");
				return null;
			}

			AsyncAssetLoadBundle bundle = m_LoadBundles[_key];

			return bundle.GetAsset<T>();
		}

		public T GetAssetComponent<T>(string _key) where T: UnityEngine.Component
		{
			if (!m_LoadBundles.ContainsKey(_key))
			{
				UnityEngine.Debug.LogError("[Asset Loader] - Asset with key " + _key + " does not exist in this loader!");
				return null;
			}

			AsyncAssetLoadBundle bundle = m_LoadBundles[_key];
			
			return bundle.GetAssetComponent<T>();
		}

		#endregion

		protected override void DisposeSelf()
		{
			UpdateUtil.OnUpdate -= HandleLoadAssetOnUpdate;

			if (m_LoadBundles != null)
			{
				foreach (KeyValuePair<string, AsyncAssetLoadBundle> bundle in m_LoadBundles)
				{
					bundle.Value.Dispose();
				}
				m_LoadBundles.Clear();
				m_LoadBundles = null;
			}			

			OnLoadProgress = null;
			OnLoadSuccess = null;

			base.DisposeSelf();
		}
	}
}
