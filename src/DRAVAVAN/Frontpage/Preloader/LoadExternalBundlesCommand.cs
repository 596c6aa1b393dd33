/*
 * Loads the external asset libraries listed in the launch manifest and forwards loader progress
 * through OnProgress. A missing or empty manifest completes the command at once. Otherwise the
 * default bundle host is set, the libraries are loaded, and the command completes on the loader's
 * success event after the loader is unloaded and disposed.
 */
using System;
using Altetia.Command;
using Altetia.Events;
using Altetia.Util;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Manager;
using UnityEngine;
using Altetia.AssetManagement;

namespace DRAVAVAN.Frontpage.Preloader
{
	public class LoadExternalBundlesCommand : BaseCommand
	{
		private AssetLibraryLoader m_BundlesLoader;
		/// <summary>
		/// Raised with the loader's progress value on each loader progress event; it is cleared on
		/// dispose so that its listeners are dropped.
		/// </summary>
		public event EventHandler<GenericProgressEventArgs> OnProgress;

		public LoadExternalBundlesCommand()
		{

		}

		public override void Start()
		{
			CurrentState = CommandState.Running;
			AggregateLibraryManifestVO manifest = AppContent.Instance.AppData.Launch.AggregateLibraryManifest;
			if (manifest == null || manifest.AssetLibraries == null || manifest.AssetLibraries.Count == 0)
			{
				LoadExternalBundlesComplete();
				// This debug event is tracked only on the empty-manifest path, after completion
				// has already been dispatched.
				AppContent.Instance.TrackingManager.TrackEvent("DEBUG_LOAD_EXTERNAL_BUNDLES_COMPLETE");
				return;
			}
			// Assigned before LoadLibraries is called, so the load starts with the launch data's
			// host URL already in place.
			AssetManager.Instance.DefaultExternalBundleURL = AppContent.Instance.AppData.Launch.ExternalBundleHostURL;
			m_BundlesLoader = AssetManager.Instance.LoadLibraries(manifest.AssetLibraries);
			m_BundlesLoader.OnLoadProgress += HandleOnLoadProgress;
			m_BundlesLoader.OnLoadSuccess += HandleOnLoadSuccess;
		}

		private void HandleOnLoadSuccess(object _sender, AssetLibraryLoaderEventArgs _e)
		{
			m_BundlesLoader.OnLoadProgress -= HandleOnLoadProgress;
			m_BundlesLoader.OnLoadSuccess -= HandleOnLoadSuccess;
			m_BundlesLoader.Unload();
			m_BundlesLoader.Dispose();
			m_BundlesLoader = null;
			LoadExternalBundlesComplete();
		}

		private void HandleOnLoadProgress(object _sender, AssetLibraryLoaderEventArgs _e)
		{
			EventUtil.NotifyEvent(OnProgress, this, new GenericProgressEventArgs(_e.Progress));
		}

		private void LoadExternalBundlesComplete()
		{
			DispatchComplete();
		}

		protected override void DisposeSelf()
		{
			OnProgress = null;

			if (m_BundlesLoader != null)
			{
				m_BundlesLoader.OnLoadProgress -= HandleOnLoadProgress;
				m_BundlesLoader.OnLoadSuccess -= HandleOnLoadSuccess;
				m_BundlesLoader.Dispose();
				m_BundlesLoader = null;
			}
		}
	}
}
