/*
 * Loads and holds one package of assets from a library, either from Resources when the package is
 * internal or from an asset bundle fetched from streaming assets, a remote URL or a local cache
 * checked by MD5. Load and Unload adjust a live-request count. A download is hashed, written to
 * the cache, then decompressed from memory on per-frame updates before LOADED is set and
 * OnLoadSuccess fires. When the count falls to zero, a per-frame expiry timer starts, and after
 * the manager's expiry time ActualUnload destroys managed instances, clears the per-key caches and
 * raises OnUnloaded. Assets can be fetched fresh, or as managed objects and component instances
 * cached per key, either synchronously or through an AssetLoader.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using Altetia.NetworkREST;
using Altetia.Core;
using Altetia.Data;
using Altetia.Enum;
using Altetia.Events;
using Altetia.Util;

namespace Altetia.AssetManagement
{
	/// <summary>
	/// Asset package.
	/// </summary>
	public class AssetPackage : KAbstractDisposable
	{
		#region Definitions
		/// <summary>
		/// Progress weights download at 90% and bundle creation at 10%. Once the download succeeds
		/// its part is set to 1, so with creation halfway Progress is 1*0.9 + 0.5*0.1 = 0.95.
		/// </summary>
		private const float DOWNLOAD_PERCENTAGE = 0.9f;
		private const float CREATION_PERCENTAGE = 0.1f;
		#endregion

		#region Events
		public event EventHandler<AssetPackageEventArgs> OnUnloaded;
		public event EventHandler<AssetPackageEventArgs> OnLoadSuccess;
		public event EventHandler<AssetPackageEventArgs> OnLoadFailure;
		public event EventHandler<AssetPackageEventArgs> OnCacheSaveFailure;
		#endregion

		#region Members
		public float BytesLoaded;
		public float BytesTotal;
		public bool AreContentsMerged = false;
		public LoadableStateEnum State = LoadableStateEnum.UNLOADED;

		public AssetLibraryMergeEnum MergeRule;
		#endregion

		#region Members (Internal)
		private AssetPackageVO m_PackageVO;
		private AssetBundleVO m_AssetBundleVO;
		private AssetBundle m_AssetBundle;

		/// <summary>
		/// Number of Load calls not yet matched by Unload or a failure. DecrementLiveRequests
		/// floors it at zero, and reaching zero can start expiry.
		/// </summary>
		private int m_LiveRequests;

		/// <summary>
		/// Set while the expiry timer runs. IncrementLiveRequests clears it, which makes
		/// HandleCheckExpiryOnUpdate unsubscribe on its next frame.
		/// </summary>
		private bool m_IsExpiring;
		private float m_ExpireTimeStamp;

		private float m_StartLoadTimeStamp;

		/// <summary>
		/// Per-key caches of loaded objects, instantiated managed components and in-flight async
		/// requests that repeat callers share. ActualUnload clears all four.
		/// </summary>
		private Dictionary<string, UnityEngine.Object> m_AssetObjs = new Dictionary<string, UnityEngine.Object>();
		private Dictionary<string, Component> m_AssetComponents = new Dictionary<string, Component>();
		private Dictionary<string, ResourceRequest> m_InternalRequests = new Dictionary<string, ResourceRequest>();
		private Dictionary<string, AssetBundleRequest> m_ExternalRequests = new Dictionary<string, AssetBundleRequest>();

		private AssetLibraryVO m_LibraryVO;
		#endregion

		#region Members (Internal) (Other Objects)
		/// <summary>
		/// Id of the single deferred one-frame callback. It is cancelled before a new one is
		/// scheduled and again on unload.
		/// </summary>
		private uint m_WaitID;

		private AssetManager m_AssetManager;
		
		private LoadAssetBundleRESTService m_Loader;

		private string m_AssetBundleURL;
		private string m_AssetBundleFileNamePrefix;
		private string m_AssetBundleFileNameVersionSuffix;

		private string m_CachedMD5Path;
		private string m_CachedAssetBundlePath;
		/// <summary>
		/// m_CachedMD5Hash is the hash of the bundle held in the cache file. m_PendingMD5Hash holds
		/// a fresh download's hash until both cache writes succeed.
		/// </summary>
		private string m_CachedMD5Hash;
		private string m_PendingMD5Hash;

		/// <summary>
		/// True when the current load reads from the cache, so CacheBundleLocally skips rewriting
		/// it.
		/// </summary>
		private bool m_IsCached;
		private bool m_ShouldUseCaching;

		private string m_FilePrefix;

		private AssetBundleCreateRequest m_AssetBundleCreateRequest;

		private float m_AssetBundleCreationProgress;
		private float m_AssetBundleDownloadProgress;
		#endregion

		#region Getters / Setters
		public AssetPackageVO PackageVO { get { return m_PackageVO; } }
		public AssetLibraryVO LibraryVO { get { return m_LibraryVO; } }
		public float Progress { get { return (m_AssetBundleDownloadProgress * DOWNLOAD_PERCENTAGE) + (m_AssetBundleCreationProgress * CREATION_PERCENTAGE); } }
		#endregion

		#region Constructor
		/// <summary>
		/// Only external packages get a URL, cache paths and a bundle VO. Internal ones leave these
		/// null and load through Resources.
		/// </summary>
		public AssetPackage(AssetLibraryVO _libraryVO, AssetPackageVO _packageVO)
		{
			m_PackageVO = _packageVO;
			m_LibraryVO = _libraryVO;
			
			m_AssetManager = AssetManager.Instance;
			// Disposing the manager disposes this package through HandleOnAssetManagerDisposed.
			m_AssetManager.OnDisposed += HandleOnAssetManagerDisposed;

			m_ShouldUseCaching = false;

			if(m_PackageVO.IsInternal == false)
			{
				bool forceFromSa = m_AssetManager.AssetManagerVO.ShouldLoadExternalBundlesFromStreamingAssets;

				m_FilePrefix = Application.platform == RuntimePlatform.Android && (m_PackageVO.IsStreaming || forceFromSa) ? string.Empty : "file://";

				// Picks the bundle entry for the running platform; a manifest without that key
				// makes the dictionary indexer throw.
				m_AssetBundleVO = m_PackageVO.AssetBundles[m_AssetManager.AssetBundlePlatform];
				BytesTotal = m_AssetBundleVO.BytesTotal;

				m_AssetBundleFileNamePrefix = m_AssetManager.GetAssetBundleFileName(m_LibraryVO, m_PackageVO);

				string urlDir = string.Empty;

				// Streaming bundles carry no version suffix. The other two sources append
				// _Version, so Version 3 gives <prefix>_3.
				if(m_PackageVO.IsStreaming == true)
				{
					urlDir = m_FilePrefix + Application.streamingAssetsPath + "/SABundles";

					m_AssetBundleFileNameVersionSuffix = string.Empty;
				}
				else if(forceFromSa == true)
				{
					urlDir = m_FilePrefix + Application.streamingAssetsPath + "/TempSABundles";

					m_AssetBundleFileNameVersionSuffix = "_" + m_AssetBundleVO.Version.ToString();
				}
				else
				{
					// Only bundles from the remote URL are cached locally.
					urlDir = m_AssetManager.GetExternalBundleUrlForLibrary(_libraryVO.Key);

					m_AssetBundleFileNameVersionSuffix = "_" + m_AssetBundleVO.Version.ToString();

					m_ShouldUseCaching = true;
					m_CachedMD5Path = m_AssetManager.GetCachedAssetBundleMD5Path(m_LibraryVO, m_PackageVO);
					m_CachedAssetBundlePath = m_AssetManager.GetCachedAssetBundlePath(m_LibraryVO, m_PackageVO);
					// A missing or unreadable hash file leaves m_CachedMD5Hash null, so Load
					// treats it as a cache miss whenever the manifest MD5 is set.
					try
					{
						if(File.Exists(m_CachedMD5Path) == true)
						{
							m_CachedMD5Hash = File.ReadAllText(m_CachedMD5Path);
						}
					}
					catch(Exception e)
					{
						Debug.LogError("Unable to read text from " + m_CachedMD5Path + " due to Exception " + e.ToString());
					}
				}

				// Example: <urlDir>/<platform>/<prefix>_3.unity3d for version 3 of a non-streaming
				// bundle.
				m_AssetBundleURL = urlDir + "/" + m_AssetManager.AssetBundlePlatform + "/" + m_AssetBundleFileNamePrefix + m_AssetBundleFileNameVersionSuffix + ".unity3d";
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Every call adds a live request, even when the package is already loaded or loading, so
		/// each call must be paired with Unload. A call made during LOADING just waits for the
		/// running load's OnLoadSuccess.
		/// </summary>
		public void Load()
		{
			if(IsDisposed == true)
			{
				throw new Exception("ERROR, Trying to load on a disposed Asset Package");
			}

			IncrementLiveRequests();

			if(State == LoadableStateEnum.UNLOADED || State == LoadableStateEnum.FAILED)
			{
				Debug.Log("LOADING " + m_LibraryVO.Key + " - " + m_PackageVO.Key);

				m_StartLoadTimeStamp = Time.realtimeSinceStartup;

				State = LoadableStateEnum.LOADING;
				
				BytesLoaded = 0;

				if(m_PackageVO.IsInternal == false)
				{
					m_Loader = new LoadAssetBundleRESTService();

					// Reads from the cache only when its stored hash equals the manifest MD5, so a
					// new manifest hash forces a fresh download.
					if(m_ShouldUseCaching == true && m_AssetBundleVO.MD5 == m_CachedMD5Hash)
					{
						Debug.Log("Loading Cached Bundle");
						m_IsCached = true;
						m_Loader.URL = m_FilePrefix + m_CachedAssetBundlePath;
					}
					else
					{
						m_IsCached = false;
						m_Loader.URL = m_AssetBundleURL;
					}

					m_AssetBundleDownloadProgress = 0;
					m_AssetBundleCreationProgress = 0;

					Debug.Log("URL IS " + m_Loader.URL + " MD5 Is " + m_AssetBundleVO.MD5);

					// These handlers stay attached until CleanLoader removes them on success,
					// failure or unload.
					m_Loader.OnSuccess += HandleLoaderOnSuccess;
					m_Loader.OnFailure += HandleLoaderOnFailure;
					m_Loader.OnProgress += HandleLoaderOnProgress;

					m_Loader.Call();
				}
				else
				{
					// Internal packages have nothing to download. Completion is deferred one frame
					// so OnLoadSuccess fires after Load returns, and cancelling first keeps only
					// one callback pending.
					UpdateUtil.CancelCall(m_WaitID);
					m_WaitID = UpdateUtil.CallLaterFrames(1, HandleLoadComplete);
				}
			}				
			else if(State == LoadableStateEnum.LOADED)
			{
				// Already loaded: success is still raised a frame later, so new listeners get it
				// the same way as after a real load.
				UpdateUtil.CancelCall(m_WaitID);
				m_WaitID = UpdateUtil.CallLaterFrames(1, DispatchLoadSuccess);
			}
		}

		private void HandleLoaderOnProgress(object _sender, RESTServiceEventArgs _args)
		{
			// BytesLoaded scales the loader's fraction by the manifest size; 0.25 of 4000 bytes
			// gives 1000.
			BytesLoaded = m_Loader.DownloadProgress * BytesTotal;
			m_AssetBundleDownloadProgress = m_Loader.DownloadProgress * DOWNLOAD_PERCENTAGE;
		}

		private void HandleLoaderOnFailure(object _sender, RESTServiceEventArgs _args)
		{
			Debug.LogError("[Asset Manager] - Package Load had the following error when loading from " + m_Loader.URL + ": " + m_Loader.ServerMessage);
			HandleFailure();
			EventUtil.NotifyEvent(OnLoadFailure, this, new AssetPackageEventArgs(this));
		}

		/// <summary>
		/// Shared by download, hash-mismatch and cache-write failures. The loader is released, one
		/// live request is given back, and FAILED lets the next Load retry.
		/// </summary>
		private void HandleFailure()
		{
			CleanLoader();

			DecrementLiveRequests();

			State = LoadableStateEnum.FAILED;
		}

		private void HandleLoaderOnSuccess(object _sender, RESTServiceEventArgs _args)
		{
			m_AssetBundleDownloadProgress = 1;

			// Verifies the downloaded bytes against the manifest hash. A mismatch takes the same
			// path as a network failure, and nothing is cached.
			m_PendingMD5Hash = MD5Util.MD5HashToHexString(m_Loader.AssetBundleBytes);
			if(m_PendingMD5Hash != m_AssetBundleVO.MD5)
			{
				Debug.LogError("[Asset Manager] - Loaded package has MD5 Hash of " + m_PendingMD5Hash + " which does not match manifest of " + m_AssetBundleVO.MD5);
				HandleLoaderOnFailure(_sender, _args);
			}
			else
			{
				RetrySavingBundleToCache();
			}
		}

		/// <summary>
		/// Public so a caller can try again after OnCacheSaveFailure. On success, the bundle is
		/// decompressed from memory and HandleCheckAssetBundleDecompressionOnUpdate polls it each
		/// frame.
		/// </summary>
		public void RetrySavingBundleToCache()
		{
			if(CacheBundleLocally() == true)
			{
				m_AssetBundleCreateRequest = AssetBundle.LoadFromMemoryAsync(m_Loader.AssetBundleBytes);

				UpdateUtil.OnUpdate += HandleCheckAssetBundleDecompressionOnUpdate;
			}
		}

		/// <summary>
		/// Returns true without writing when caching is off or the bundle came from the cache. On a
		/// write error it has already run HandleFailure, and it raises OnCacheSaveFailure for an
		/// IOException or OnLoadFailure for any other exception.
		/// </summary>
		private bool CacheBundleLocally()
		{
			if(m_ShouldUseCaching == true && m_IsCached == false)
			{
				try
				{
					// The bundle bytes are written before the hash file; m_CachedMD5Hash is updated
					// only after both writes succeed.
					File.WriteAllBytes(m_CachedAssetBundlePath, m_Loader.AssetBundleBytes);
					File.WriteAllText(m_CachedMD5Path, m_PendingMD5Hash);
				}
				catch(Exception e)
				{
					Debug.LogError("Unable to write text to " + m_CachedMD5Path + " due to Exception " + e.ToString());
					HandleFailure();

					if(e is IOException)
					{
						EventUtil.NotifyEvent(OnCacheSaveFailure, this, new AssetPackageEventArgs(this));
						return false;
					}

					EventUtil.NotifyEvent(OnLoadFailure, this, new AssetPackageEventArgs(this));
					return false;
				}

				m_CachedMD5Hash = m_PendingMD5Hash;
			}

			return true;
		}

		/// <summary>
		/// Runs every frame until the create request finishes, copying its progress into the
		/// creation part of Progress.
		/// </summary>
		private void HandleCheckAssetBundleDecompressionOnUpdate(object _sender, UpdateEventArgs _args)
		{
			if(m_AssetBundleCreateRequest.isDone == true)
			{
				m_AssetBundleCreationProgress = 1;
				m_AssetBundle = m_AssetBundleCreateRequest.assetBundle;
				m_AssetBundleCreateRequest = null;
				
				UpdateUtil.OnUpdate -= HandleCheckAssetBundleDecompressionOnUpdate;
				
				// The loader is released after creation finishes rather than right after the
				// download, since the create request was started from its bytes.
				CleanLoader();
				
				// If every requester called Unload while the bundle was being created, no success
				// is raised. The package is still marked LOADED, and the floored decrement at zero
				// starts the expiry timer.
				if(m_LiveRequests > 0)
				{
					HandleLoadComplete();
				}
				else
				{
					BytesLoaded = BytesTotal;
					State = LoadableStateEnum.LOADED;
					DecrementLiveRequests();
				}
			}
			else
			{
				m_AssetBundleCreationProgress = m_AssetBundleCreateRequest.progress;
			}
		}

		/// <summary>
		/// Only gives back one live request. The bundle is freed later by the expiry timer, and a
		/// Load before then cancels expiry.
		/// </summary>
		public void Unload()
		{
			if(IsDisposed == true)
			{
				return;
			}

			DecrementLiveRequests();
		}
		#endregion

		#region Callback Methods
		private void HandleLoadComplete()
		{
			BytesLoaded = BytesTotal;

			State = LoadableStateEnum.LOADED;

			Debug.Log("[Asset Manager] - Time To Load Package " + m_LibraryVO.Key + " - " + m_PackageVO.Key + ": " + (Time.realtimeSinceStartup - m_StartLoadTimeStamp));

			DispatchLoadSuccess();
		}

		private void DispatchLoadSuccess()
		{
			EventUtil.NotifyEvent(OnLoadSuccess, this, new AssetPackageEventArgs(this));
		}

		private void CleanLoader()
		{
			if(m_Loader != null)
			{
				m_Loader.OnSuccess -= HandleLoaderOnSuccess;
				m_Loader.OnFailure -= HandleLoaderOnFailure;
				m_Loader.OnProgress -= HandleLoaderOnProgress;

				m_Loader.Dispose();
			}
		}
		#endregion

		#region Expiry Methods
		private void IncrementLiveRequests()
		{
			m_LiveRequests++;

			Debug.Log("[Asset Manager] - Live Requests for Package: " + m_LibraryVO.Key + " - " + m_PackageVO.Key + " have been incremented to " + m_LiveRequests);

			if(m_IsExpiring == true)
			{
				Debug.Log("[Asset Manager] - Package: " + m_LibraryVO.Key + " - " + m_PackageVO.Key + " was expiring but should not.");

				m_IsExpiring = false;
			}
		}

		/// <summary>
		/// Example: two Load calls make the count 2; the second Unload brings it to 0 and starts
		/// the timer if none is running.
		/// </summary>
		private void DecrementLiveRequests()
		{
			m_LiveRequests--;
			if(m_LiveRequests < 0)
			{
				m_LiveRequests = 0;
			}

			Debug.Log("[Asset Manager] - Live Requests for Package: " + m_LibraryVO.Key + " - " + m_PackageVO.Key + " have been decremented to " + m_LiveRequests);

			if(m_IsExpiring == false && m_LiveRequests == 0)
			{
				// only initiate timer if we are marked for unload on AssetManager
				// and the AssetBundle has finished loading

				if(m_PackageVO.IsInternal == true || m_AssetManager.GetAssetBundle(m_AssetBundleURL) != null)
				{
					Debug.Log("[Asset Manager] - Setting " + m_LibraryVO.Key + " - " + m_PackageVO.Key + " marked for expiry");
					
					m_ExpireTimeStamp = Time.realtimeSinceStartup;
					m_IsExpiring = true;

					UpdateUtil.OnUpdate += HandleCheckExpiryOnUpdate;
				}
			}
		}

		/// <summary>
		/// Polled each frame while expiring. With an expiry time of 30 s and a mark at 100 s, the
		/// unload happens on the first frame at or after 130 s.
		/// </summary>
		private void HandleCheckExpiryOnUpdate(object _sender, UpdateEventArgs _args)
		{
			if(IsDisposed == true || m_LibraryVO == null || m_PackageVO == null)
			{
				// Should never get here

				UpdateUtil.OnUpdate -= HandleCheckExpiryOnUpdate;

				return;
			}

			float timeElapsed = Time.realtimeSinceStartup - m_ExpireTimeStamp;
			
			if(m_IsExpiring == false)
			{
				Debug.Log("[Asset Manager] - Checking for Expiry " + m_LibraryVO.Key + " - " + m_PackageVO.Key + " was cancelled. Removing Update Check. With time " + timeElapsed);

				UpdateUtil.OnUpdate -= HandleCheckExpiryOnUpdate;

				return;
			}

			if(timeElapsed >= m_AssetManager.AssetPackageExpiryTime)
			{
				Debug.Log("[Asset Manager] - Actually Expiring " + m_LibraryVO.Key + " - " + m_PackageVO.Key + ". With time " + timeElapsed);

				UpdateUtil.OnUpdate -= HandleCheckExpiryOnUpdate;

				ActualUnload();
			}
		}

		/// <summary>
		/// Called from expiry and from DisposeSelf. It drops every per-key cache, asks the manager
		/// to unload the bundle if the manager still reports one for this URL, and returns to
		/// UNLOADED so a later Load starts over.
		/// </summary>
		private void ActualUnload()
		{
			Debug.Log("[Asset Manager] - Actually Unloading Library: " + m_LibraryVO.Key + " - " + m_PackageVO.Key);

			CleanLoader();

			UpdateUtil.CancelCall(m_WaitID);

			// Only managed components are destroyed. Instances from GetNewAssetComponent are not
			// tracked and stay alive.
			foreach(KeyValuePair<string, Component> kvp in m_AssetComponents)
			{
				if(kvp.Value != null)
				{
					UnityEngine.Object.Destroy(kvp.Value.gameObject);
				}
			}

			m_AssetComponents.Clear();
			m_AssetObjs.Clear();
			m_InternalRequests.Clear();
			m_ExternalRequests.Clear();

			if(m_PackageVO.IsInternal == false && m_AssetManager.GetAssetBundle(m_AssetBundleURL) != null)
			{
				m_AssetManager.UnloadAssetBundle(m_AssetBundleURL);
			}

			m_AssetBundle = null;
			State = LoadableStateEnum.UNLOADED;
			BytesLoaded = 0;

			m_IsExpiring = false;

			// Notify our listeners (like AssetManager) that we can be destroyed
			EventUtil.NotifyEvent(OnUnloaded, this, new AssetPackageEventArgs(this));
			// Asks Unity to free assets that are no longer referenced, now that the caches no
			// longer hold them.
			Resources.UnloadUnusedAssets();
		}
		#endregion

		#region Eventhandler Methods
		private void HandleOnAssetManagerDisposed(object _sender, EventArgs _args)
		{
			Dispose();
		}
		#endregion

		#region Package Getters
		/// <summary>
		/// Internal assets are loaded from Resources on every call and need no LOADED state.
		/// External ones require LOADED and return null otherwise. The cast to T throws if the
		/// asset is of another type.
		/// </summary>
		public T GetNewAsset<T>(AssetVO _assetVO) where T : UnityEngine.Object
		{
			UnityEngine.Object asset;

			if(m_PackageVO.IsInternal == true)
			{
				asset = GetInternalAsset(_assetVO);

				return (T)asset;
			}

			if(State != LoadableStateEnum.LOADED)
			{
				Debug.LogError("[Asset Manager] - Trying to load asset with key " + _assetVO.Key + " but the package " + m_LibraryVO.Key + " - " + m_PackageVO.Key + " is not yet loaded!");
				return null;
			}
			
			asset = GetExternalAsset(_assetVO);

			return (T)asset;
		}

		/// <summary>
		/// Same split as GetNewAsset, but this passes false to the loader where
		/// GetManagedAssetAsync passes true. Nothing is queued when an external package is not
		/// loaded.
		/// </summary>
		public void GetNewAssetAsync(AssetLoader _loader, AssetVO _assetVO)
		{
			if(m_PackageVO.IsInternal == true)
			{
				ResourceRequest request = GetInternalAssetAsync(_assetVO);

				_loader.AddInternalRequest(request, _assetVO, this, false);
			}
			else
			{
				if(State != LoadableStateEnum.LOADED)
				{
					Debug.LogError("[Asset Manager] - Trying to load asset with key " + _assetVO.Key + " but the package " + m_LibraryVO.Key + " - " + m_PackageVO.Key + " is not yet loaded!");
					return;
				}
				
				AssetBundleRequest request = GetExternalAssetAsync(_assetVO);

				_loader.AddExternalRequest(request, _assetVO, this, false);
			}
		}

		/// <summary>
		/// Loads once per key and returns the stored object afterwards. A null result is stored
		/// too, so that key keeps returning null until ActualUnload clears the cache.
		/// </summary>
		public T GetManagedAsset<T>(AssetVO _assetVO) where T : UnityEngine.Object
		{
			if(m_AssetObjs.ContainsKey(_assetVO.Key) == true)
			{
				return (T)m_AssetObjs[_assetVO.Key];
			}

			Debug.Log("[Asset Manager] - Creating new managed asset for: " + _assetVO.Key + " on package " + m_LibraryVO.Key + ":" + m_PackageVO.Key);

			UnityEngine.Object asset = GetNewAsset<UnityEngine.Object>(_assetVO);
			m_AssetObjs.Add(_assetVO.Key, asset);

			return (T)asset;
		}

		/// <summary>
		/// The first call stores _request.asset under the key. Later calls return the stored object
		/// and ignore their own request.
		/// </summary>
		internal T GetInternalManagedAssetAsync<T>(string _assetKey, ResourceRequest _request) where T : UnityEngine.Object
		{
			if(m_AssetObjs.ContainsKey(_assetKey) == true)
			{
				return (T)m_AssetObjs[_assetKey];
			}

			T asset = (T)_request.asset;

			m_AssetObjs.Add(_assetKey, asset);

			return asset;
		}

		/// <summary>
		/// Bundle counterpart of GetInternalManagedAssetAsync, with the same store-once rule per
		/// key.
		/// </summary>
		internal T GetExternalManagedAssetAsync<T>(string _assetKey, AssetBundleRequest _request) where T : UnityEngine.Object
		{
			if(m_AssetObjs.ContainsKey(_assetKey) == true)
			{
				return (T)m_AssetObjs[_assetKey];
			}

			T asset = (T)_request.asset;
			
			m_AssetObjs.Add(_assetKey, asset);

			return asset;
		}

		/// <summary>
		/// Repeat calls for one key reuse the same pending request, so concurrent loaders share a
		/// single load. Requests stay stored until ActualUnload.
		/// </summary>
		public void GetManagedAssetAsync(AssetLoader _loader, AssetVO _assetVO)
		{
			if(m_PackageVO.IsInternal == true)
			{
				ResourceRequest request;

				if(m_InternalRequests.ContainsKey(_assetVO.Key) == true)
				{
					request = m_InternalRequests[_assetVO.Key];
				}
				else
				{
					request = GetInternalAssetAsync(_assetVO);

					m_InternalRequests.Add(_assetVO.Key, request);
				}

				 _loader.AddInternalRequest(request, _assetVO, this, true);
			}
			else
			{
				if(State != LoadableStateEnum.LOADED)
				{
					Debug.LogError("[Asset Manager] - Trying to load asset with key " + _assetVO.Key + " but the package " + m_LibraryVO.Key + " - " + m_PackageVO.Key + " is not yet loaded!");
					return;
				}
				
				AssetBundleRequest request;

				if(m_ExternalRequests.ContainsKey(_assetVO.Key) == true)
				{
					request = m_ExternalRequests[_assetVO.Key];
				}
				else
				{
					request = GetExternalAssetAsync(_assetVO);
					
					m_ExternalRequests.Add(_assetVO.Key, request);
				}

				_loader.AddExternalRequest(request, _assetVO, this, true);
			}
		}

		/// <summary>
		/// Instantiates a fresh copy on each call, which this package does not track. The asset
		/// must be a GameObject or the cast throws.
		/// </summary>
		public T GetNewAssetComponent<T>(AssetVO _assetVO) where T : Component
		{
			UnityEngine.Object asset = GetNewAsset<UnityEngine.Object>(_assetVO);
			GameObject go = (GameObject)GameObject.Instantiate(asset);

			return go.GetComponent<T>();
		}

		/// <summary>
		/// Keeps one instance per key, built from the managed asset. The instance survives scene
		/// loads under the manager's holder until ActualUnload destroys it.
		/// </summary>
		public T GetManagedAssetComponent<T>(AssetVO _assetVO) where T : Component
		{
			if(m_AssetComponents.ContainsKey(_assetVO.Key) == true)
			{
				return (T)m_AssetComponents[_assetVO.Key];
			}

			Debug.Log("[Asset Manager] - Creating new managed asset component for: " + _assetVO.Key + " on package " + m_LibraryVO.Key + ":" + m_PackageVO.Key);

			UnityEngine.Object asset = GetManagedAsset<UnityEngine.Object>(_assetVO);
			GameObject go = (GameObject)GameObject.Instantiate(asset);

			GameObject.DontDestroyOnLoad(go);
			go.transform.parent = m_AssetManager.ManagedAssetsHolder;

			T component = go.GetComponent<T>();

			m_AssetComponents.Add(_assetVO.Key, component);
			return component;
		}

		/// <summary>
		/// Resources-request counterpart of GetManagedAssetComponent, with the same
		/// one-instance-per-key rule.
		/// </summary>
		internal T GetInternalManagedAssetComponentAsync<T>(string _assetKey, ResourceRequest _request) where T : Component
		{
			if(m_AssetComponents.ContainsKey(_assetKey) == true)
			{
				return (T)m_AssetComponents[_assetKey];
			}

			UnityEngine.Object asset = GetInternalManagedAssetAsync<UnityEngine.Object>(_assetKey, _request);
			GameObject go = (GameObject)GameObject.Instantiate(asset);

			GameObject.DontDestroyOnLoad(go);
			go.transform.parent = m_AssetManager.ManagedAssetsHolder;
			
			T component = go.GetComponent<T>();

			m_AssetComponents.Add(_assetKey, component);
			return component;
		}

		/// <summary>
		/// Bundle-request counterpart of GetManagedAssetComponent, with the same
		/// one-instance-per-key rule.
		/// </summary>
		internal T GetExternalManagedAssetComponentAsync<T>(string _assetKey, AssetBundleRequest _request) where T : Component
		{
			if(m_AssetComponents.ContainsKey(_assetKey) == true)
			{
				return (T)m_AssetComponents[_assetKey];
			}
			
			UnityEngine.Object asset = GetExternalManagedAssetAsync<UnityEngine.Object>(_assetKey, _request);
			GameObject go = (GameObject)GameObject.Instantiate(asset);
			
			GameObject.DontDestroyOnLoad(go);
			go.transform.parent = m_AssetManager.ManagedAssetsHolder;

			T component = go.GetComponent<T>();
			
			m_AssetComponents.Add(_assetKey, component);
			return component;
		}
		#endregion

		#region Getter Methods
		/// <summary>
		/// Returns null when Resources has nothing at the path; the error names both the key and
		/// the path.
		/// </summary>
		private UnityEngine.Object GetInternalAsset(AssetVO _assetVO)
		{
			string path = _assetVO.Path;
			UnityEngine.Object obj = Resources.Load(path);

			if(obj != null)
			{
				return obj;
			}

			Debug.LogError("[Asset Manager] - Asset with key " + _assetVO.Key + " cannot be found at path " + path);
			return null;
		}

		/// <summary>
		/// Starts a Resources load. Callers keep the returned request and poll it.
		/// </summary>
		private ResourceRequest GetInternalAssetAsync(AssetVO _assetVO)
		{
			string path = _assetVO.Path;

			ResourceRequest req = Resources.LoadAsync(path);

			if(req != null)
			{
				return req;
			}

			Debug.LogError("[Asset Manager] - Asset with key " + _assetVO.Key + " cannot be found at path " + path);
			return null;
		}

		/// <summary>
		/// m_AssetBundle is set only after creation finishes, so the public getters check LOADED
		/// before reaching this.
		/// </summary>
		private UnityEngine.Object GetExternalAsset(AssetVO _assetVO)
		{
			string path = _assetVO.Path;
			UnityEngine.Object obj = m_AssetBundle.LoadAsset(path);

			if(obj != null)
			{
				return obj;
			}

			Debug.LogError("[Asset Manager] - Asset with key " + _assetVO.Key + " cannot be found at path " + path);
			return null;
		}

		private AssetBundleRequest GetExternalAssetAsync(AssetVO _assetVO)
		{
			string path = _assetVO.Path;

			AssetBundleRequest req = m_AssetBundle.LoadAssetAsync(path);

			if(req != null)
			{
				return req;
			}

			Debug.LogError("[Asset Manager] - Asset with key " + _assetVO.Key + " cannot be found at path " + path);
			return null;
		}
		#endregion
	
		#region Dispose Methods
		/// <summary>
		/// Unsubscribes the per-frame handlers before anything is nulled. ActualUnload runs while
		/// the VOs are still set, because it reads their keys. Then the loader, the manager link,
		/// the caches and all event listeners are released.
		/// </summary>
		protected override void DisposeSelf()
		{
			Debug.Log("[Asset Manager] - Disposing " + m_LibraryVO.Key + " - " + m_PackageVO.Key);

			UpdateUtil.OnUpdate -= HandleCheckExpiryOnUpdate;
			UpdateUtil.OnUpdate -= HandleCheckAssetBundleDecompressionOnUpdate;

			UpdateUtil.CancelCall(m_WaitID);
			ActualUnload();

			m_AssetBundleCreateRequest = null;

			m_PackageVO = null;
			m_AssetBundleVO = null;
			m_AssetBundle = null;
			m_LibraryVO = null;

			if(m_Loader != null)
			{
				m_Loader.Dispose();
				m_Loader = null;
			}

			if(m_AssetManager != null)
			{
				// Unlike ActualUnload, this call is made without first checking that the manager
				// reports a bundle for the URL.
				m_AssetManager.UnloadAssetBundle(m_AssetBundleURL);
				m_AssetManager.OnDisposed -= HandleOnAssetManagerDisposed;
				m_AssetManager = null;
			}

			if(m_AssetObjs != null)
			{
				m_AssetObjs.Clear();
				m_AssetObjs = null;
			}

			if(m_AssetComponents != null)
			{
				m_AssetComponents.Clear();
				m_AssetComponents = null;
			}

			if(m_InternalRequests != null)
			{
				m_InternalRequests.Clear();
				m_InternalRequests = null;
			}

			if(m_ExternalRequests != null)
			{
				m_ExternalRequests.Clear();
				m_ExternalRequests = null;
			}

			// Clearing the events drops this package's references to its listeners.
			OnLoadSuccess = null;
			OnUnloaded = null;
			OnLoadFailure = null;
			OnCacheSaveFailure = null;

			base.DisposeSelf();
		}
		#endregion
	}
}
