using System;
using System.Collections.Generic;

using Altetia.Core;
using Altetia.Enum;
using Altetia.Events;
using Altetia.Util;

namespace Altetia.AssetManagement
{
	/// <summary>
	/// Loads every package of one or more asset libraries and reports when all are loaded. Each
	/// Load takes one live request on every package, which Unload gives back; disposing the
	/// loader does not unload.
	/// </summary>
	public class AssetLibraryLoader : KAbstractDisposable
	{
		#region Events
		public event EventHandler<AssetLibraryLoaderEventArgs> OnLoadSuccess;
		public event EventHandler<AssetLibraryLoaderEventArgs> OnLoadFailure;
		public event EventHandler<AssetLibraryLoaderEventArgs> OnLoadProgress;
		public event EventHandler<AssetLibraryLoaderEventArgs> OnCacheSaveFailure;
		#endregion

		#region Variables
		private List<AssetPackage> m_AssetPackages;
		/// <summary>
		/// Packages that still hold a live request taken by Load. A package that fails has already
		/// given its request back, so it leaves this list.
		/// </summary>
		private List<AssetPackage> m_LivePackages;
		private List<AssetPackage> m_LoadedPackages;
		private LoadableStateEnum m_State;
		private float m_Progress;
		private uint m_WaitID;
		#endregion

		public AssetLibraryLoader()
		{
			m_AssetPackages = new List<AssetPackage>();
			m_LivePackages = new List<AssetPackage>();
			m_LoadedPackages = new List<AssetPackage>();
			m_State = LoadableStateEnum.UNLOADED;
		}

		#region Properties
		public List<AssetPackage> AssetPackages { get { return m_AssetPackages; } }
		public float Progress { get { return m_Progress; } }
		#endregion

		#region Public Methods
		/// <summary>
		/// Adds the shared package of every package VO of every library; a package named twice is
		/// added once.
		/// </summary>
		public void AddVOs(IEnumerable<AssetLibraryVO> _libraryVOs)
		{
			AssetManager assetManager = AssetManager.Instance;
			foreach(AssetLibraryVO libraryVO in _libraryVOs)
			{
				foreach(KeyValuePair<string, AssetPackageVO> pair in libraryVO.Packages)
				{
					AssetPackage package = assetManager.GetOrCreateAssetPackage(libraryVO, pair.Value);
					if(m_AssetPackages.Contains(package) == false)
					{
						m_AssetPackages.Add(package);
					}
				}
			}
		}

		/// <summary>
		/// Package handlers are attached here rather than in AddVOs, so the asset manager's own
		/// handlers (which merge the package's assets) run before this loader reports success.
		/// </summary>
		public void Load()
		{
			if(IsDisposed == true || m_State == LoadableStateEnum.LOADING || m_State == LoadableStateEnum.LOADED)
			{
				return;
			}

			m_State = LoadableStateEnum.LOADING;
			m_Progress = 0f;
			m_LoadedPackages.Clear();

			if(m_AssetPackages.Count <= 0)
			{
				// Nothing to load: success is deferred one frame so a caller can still subscribe.
				m_WaitID = UpdateUtil.CallLaterFrames(1, DispatchSuccess);
				return;
			}

			UpdateUtil.OnUpdate += HandleProgressOnUpdate;

			// A copy is walked because a package may answer synchronously and end the load.
			List<AssetPackage> packages = new List<AssetPackage>(m_AssetPackages);
			for(int i = 0; i < packages.Count; i++)
			{
				AssetPackage package = packages[i];
				package.OnLoadSuccess += HandlePackageOnLoadSuccess;
				package.OnLoadFailure += HandlePackageOnLoadFailure;
				package.OnCacheSaveFailure += HandlePackageOnCacheSaveFailure;
				m_LivePackages.Add(package);
				package.Load();
				if(m_State != LoadableStateEnum.LOADING)
				{
					return;
				}
			}
		}

		/// <summary>
		/// Gives back the live requests that Load took; the packages expire once nobody holds them.
		/// </summary>
		public void Unload()
		{
			UpdateUtil.CancelCall(m_WaitID);
			UpdateUtil.OnUpdate -= HandleProgressOnUpdate;
			UnsubscribePackages();

			List<AssetPackage> packages = new List<AssetPackage>(m_LivePackages);
			m_LivePackages.Clear();
			for(int i = 0; i < packages.Count; i++)
			{
				packages[i].Unload();
			}

			m_LoadedPackages.Clear();
			m_State = LoadableStateEnum.UNLOADED;
		}
		#endregion

		#region Package Handlers
		private void HandlePackageOnLoadSuccess(object _sender, AssetPackageEventArgs _args)
		{
			AssetPackage package = _args.Package;
			package.OnLoadSuccess -= HandlePackageOnLoadSuccess;
			package.OnLoadFailure -= HandlePackageOnLoadFailure;
			package.OnCacheSaveFailure -= HandlePackageOnCacheSaveFailure;

			if(m_LoadedPackages.Contains(package) == false)
			{
				m_LoadedPackages.Add(package);
			}

			if(m_LoadedPackages.Count >= m_AssetPackages.Count)
			{
				DispatchSuccess();
			}
		}

		private void HandlePackageOnLoadFailure(object _sender, AssetPackageEventArgs _args)
		{
			HandlePackageFailure(_args.Package);
			EventUtil.NotifyEvent(OnLoadFailure, this, new AssetLibraryLoaderEventArgs(this));
		}

		private void HandlePackageOnCacheSaveFailure(object _sender, AssetPackageEventArgs _args)
		{
			HandlePackageFailure(_args.Package);
			EventUtil.NotifyEvent(OnCacheSaveFailure, this, new AssetLibraryLoaderEventArgs(this));
		}

		private void HandlePackageFailure(AssetPackage _package)
		{
			// The package has already released the request it took for this loader.
			m_LivePackages.Remove(_package);
			UpdateUtil.OnUpdate -= HandleProgressOnUpdate;
			UnsubscribePackages();
			m_State = LoadableStateEnum.FAILED;
		}

		private void HandleProgressOnUpdate(object _sender, UpdateEventArgs _args)
		{
			UpdateProgress();
			EventUtil.NotifyEvent(OnLoadProgress, this, new AssetLibraryLoaderEventArgs(this));
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Average over the packages, a loaded package counting as 1.
		/// </summary>
		private void UpdateProgress()
		{
			int count = m_AssetPackages.Count;
			if(count <= 0)
			{
				m_Progress = 1f;
				return;
			}

			float total = 0f;
			for(int i = 0; i < count; i++)
			{
				AssetPackage package = m_AssetPackages[i];
				total += m_LoadedPackages.Contains(package) ? 1f : package.Progress;
			}
			m_Progress = total / count;
		}

		private void DispatchSuccess()
		{
			UpdateUtil.OnUpdate -= HandleProgressOnUpdate;
			m_State = LoadableStateEnum.LOADED;
			m_Progress = 1f;

			EventUtil.NotifyEvent(OnLoadProgress, this, new AssetLibraryLoaderEventArgs(this));
			EventUtil.NotifyEvent(OnLoadSuccess, this, new AssetLibraryLoaderEventArgs(this));
		}

		private void UnsubscribePackages()
		{
			for(int i = 0; i < m_AssetPackages.Count; i++)
			{
				AssetPackage package = m_AssetPackages[i];
				package.OnLoadSuccess -= HandlePackageOnLoadSuccess;
				package.OnLoadFailure -= HandlePackageOnLoadFailure;
				package.OnCacheSaveFailure -= HandlePackageOnCacheSaveFailure;
			}
		}
		#endregion

		protected override void DisposeSelf()
		{
			UpdateUtil.CancelCall(m_WaitID);
			UpdateUtil.OnUpdate -= HandleProgressOnUpdate;
			UnsubscribePackages();

			OnLoadSuccess = null;
			OnLoadFailure = null;
			OnLoadProgress = null;
			OnCacheSaveFailure = null;

			m_AssetPackages.Clear();
			m_LivePackages.Clear();
			m_LoadedPackages.Clear();

			base.DisposeSelf();
		}
	}
}
