/*
 * Wraps one asynchronous load, either a Resources request (internal) or an AssetBundle request
 * (external), behind a single progress, completion and retrieval interface. The constructor that
 * is used sets m_IsInternal, and every member checks it to pick whichever request field was
 * filled. Managed assets are retrieved through the owning AssetPackage; unmanaged ones are read
 * straight from the request's asset.
 */
using System;

using Altetia.Core;

using UnityEngine;

namespace Altetia.AssetManagement
{
	internal class AsyncAssetLoadBundle : KAbstractDisposable
	{
		private ResourceRequest m_InternalRequest;
		private AssetBundleRequest m_ExternalRequest;
		private AssetVO m_AssetVO;
		/// <summary>
		/// Selects which request field is populated; the other one stays null.
		/// </summary>
		private bool m_IsInternal;
		private AssetPackage m_AssetPackage;
		private bool m_IsManaged;

		internal AsyncAssetLoadBundle(ResourceRequest _internalRequest, AssetVO _assetVO, AssetPackage _package, bool _isManaged)
		{
			m_InternalRequest = _internalRequest;
			m_AssetVO = _assetVO;
			m_AssetPackage = _package;
			m_IsManaged = _isManaged;
			m_IsInternal = true;
		}

		internal AsyncAssetLoadBundle(AssetBundleRequest _externalRequest, AssetVO _assetVO, AssetPackage _package, bool _isManaged)
		{
			m_ExternalRequest = _externalRequest;
			m_AssetVO = _assetVO;
			m_AssetPackage = _package;
			m_IsManaged = _isManaged;
			m_IsInternal = false;
		}

		public string AssetKey { get { return m_AssetVO.Key; } }
		public float Progress { get { return m_IsInternal ? m_InternalRequest.progress : m_ExternalRequest.progress; } }
		public bool IsDone { get { return m_IsInternal ? m_InternalRequest.isDone : m_ExternalRequest.isDone; } }

		public T GetAsset<T>() where T : UnityEngine.Object
		{
			if (m_IsManaged)
			{
				if (m_IsInternal)
				{
					return m_AssetPackage.GetInternalManagedAssetAsync<T>(m_AssetVO.Key, m_InternalRequest);
				}
				else
				{
					return m_AssetPackage.GetExternalManagedAssetAsync<T>(m_AssetVO.Key, m_ExternalRequest);
				}
			}
			else
			{
				if (m_IsInternal)
				{
					// The as-cast yields null when the loaded asset is not a T.
					return m_InternalRequest.asset as T;
				}
				else
				{
					return m_ExternalRequest.asset as T;
				}
			}
		}

		public T GetAssetComponent<T>() where T: UnityEngine.Component
		{
			if (m_IsManaged)
			{
				if (m_IsInternal)
				{
					return m_AssetPackage.GetInternalManagedAssetComponentAsync<T>(m_AssetVO.Key, m_InternalRequest);
				}
				else
				{
					return m_AssetPackage.GetExternalManagedAssetComponentAsync<T>(m_AssetVO.Key, m_ExternalRequest);
				}
			}
			else
			{
				// Unmanaged components come from a new instance of the loaded object, so every
				// call creates another GameObject; the asset must be a GameObject for the cast and
				// GetComponent to succeed.
				UnityEngine.Object obj = GetAsset<UnityEngine.Object>();
				UnityEngine.GameObject gameObj = GameObject.Instantiate(obj) as UnityEngine.GameObject;
				return gameObj.GetComponent<T>();
			}
		}

		protected override void DisposeSelf()
		{
			// Drops the references so this bundle no longer keeps the requests, descriptor and
			// package alive.
			m_InternalRequest = null;
			m_ExternalRequest = null;
			m_AssetVO = null;
			m_AssetPackage = null;

			base.DisposeSelf();
		}
	}
}
