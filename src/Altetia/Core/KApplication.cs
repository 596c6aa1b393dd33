using System;
using System.Collections.Generic;
using Altetia.AssetManagement;
using Altetia.Data;
using Altetia.Data.Constants;
using Altetia.Events;
using Altetia.UI;
using DG.Tweening;
using UnityEngine;

namespace Altetia.Core
{
	/// <summary>
	/// The application's root behaviour. Awake runs Init, which keeps the object across scene
	/// loads, starts the tween engine, registers the asset manager's data from Resources, prepares
	/// caching and loads the libraries the subclass names with UIRequiredLibrary; once they are
	/// loaded OnAppInternalsInitialized runs. Engine pause and focus messages are passed on as the
	/// static events below.
	/// </summary>
	public abstract class KApplication : KMonoBehaviour
	{
		#region Definitions
		/// <summary>
		/// Resources folder holding the aggregate library manifest.
		/// </summary>
		private const string INITIAL_ASSET_LIBRARIES_FOLDER = "InitialAssetLibraries";
		#endregion

		#region Static
		public static event EventHandler OnAppLostFocus;
		public static event EventHandler OnAppGainedFocus;
		public static event EventHandler OnAppResumed;

		/// <summary>
		/// Set once the engine reports that the application is quitting.
		/// </summary>
		public static bool IS_QUITING;
		#endregion

		#region Variables
		private AssetManager m_AssetManager;
		private AssetLibraryLoader m_RequiredLibrariesLoader;
		#endregion

		#region UNITY METHODS
		public override void Awake()
		{
			base.Awake();

			Init();
		}

		private void OnApplicationFocus(bool _hasFocus)
		{
			if (_hasFocus)
			{
				EventUtil.NotifyEvent(OnAppGainedFocus, this);
			}
			else
			{
				EventUtil.NotifyEvent(OnAppLostFocus, this);
			}
		}

		private void OnApplicationPause(bool _isPaused)
		{
			if (!_isPaused)
			{
				EventUtil.NotifyEvent(OnAppResumed, this);
			}
		}

		private void OnApplicationQuit()
		{
			IS_QUITING = true;
		}
		#endregion

		#region PROTECTED METHODS
		/// <summary>
		/// Subclasses do their own setup first and then call base.
		/// </summary>
		protected virtual void Init()
		{
			IS_QUITING = false;

			DontDestroyOnLoad(gameObject);

			InitTweenEngine();
			InitAssetManager();

			// Libraries are loaded once caching is ready.
			m_AssetManager.OnCachingPrepped += HandleOnCachingPrepped;
			m_AssetManager.PrepCaching();
		}

		protected virtual void InitTweenEngine()
		{
			DOTween.Init();
		}

		/// <summary>
		/// Runs once the required libraries are loaded.
		/// </summary>
		protected virtual void OnAppInternalsInitialized()
		{
		}
		#endregion

		#region PRIVATE METHODS
		/// <summary>
		/// Registers the asset manager's settings, the active asset mode and every asset library,
		/// read from AltetiaApplicationVO.txt and InitialAssetLibraries/AggregateAssetManifestLibraries.txt
		/// in Resources.
		/// </summary>
		private void InitAssetManager()
		{
			m_AssetManager = AssetManager.Instance;

			ApplicationVO applicationVO = new ApplicationVO();
			applicationVO.Serialization.DeserializeFromJSONString(LoadTextResource(PathConstants.FILE_ALTETIA_APPLICATION_VO));

			m_AssetManager.AssetManagerVO = applicationVO.AssetManager;
			m_AssetManager.ActiveAssetModeVO = PickAssetMode(applicationVO.AssetModes);
			if (!string.IsNullOrEmpty(applicationVO.DefaultExternalBundleURL))
			{
				m_AssetManager.DefaultExternalBundleURL = applicationVO.DefaultExternalBundleURL;
			}

			AggregateLibraryManifestVO manifestVO = new AggregateLibraryManifestVO();
			manifestVO.Serialization.DeserializeFromJSONString(LoadTextResource(INITIAL_ASSET_LIBRARIES_FOLDER + "/" + PathConstants.FILE_AGGREGATE_ASSET_LIBRARIES_MANIFEST));

			for (int i = 0, icount = manifestVO.AssetLibraries.Count; i < icount; i++)
			{
				m_AssetManager.AddAssetLibraryVO(manifestVO.AssetLibraries[i]);
			}

			Debug.Log("[KApplication] - Registered " + manifestVO.AssetLibraries.Count + " asset libraries, asset mode " + m_AssetManager.ActiveAssetModeVO.Key);
		}

		/// <summary>
		/// Resources paths carry no extension, so "AltetiaApplicationVO.txt" is loaded as
		/// "AltetiaApplicationVO".
		/// </summary>
		private static string LoadTextResource(string _fileName)
		{
			string path = _fileName;
			int extensionIndex = path.LastIndexOf('.');
			if (extensionIndex > path.LastIndexOf('/'))
			{
				path = path.Substring(0, extensionIndex);
			}

			TextAsset textAsset = Resources.Load(path) as TextAsset;
			if (textAsset == null)
			{
				throw new Exception("[KApplication] - Required data file " + _fileName + " was not found in Resources at " + path);
			}

			return textAsset.text;
		}

		/// <summary>
		/// The mode with the largest MinScreenWidth that the screen's shorter side reaches; the
		/// smallest mode when the screen reaches none.
		/// </summary>
		private static AssetModeVO PickAssetMode(List<AssetModeVO> _modes)
		{
			if (_modes == null || _modes.Count == 0)
			{
				throw new Exception("[KApplication] - " + PathConstants.FILE_ALTETIA_APPLICATION_VO + " lists no AssetModes");
			}

			int screenSide = Mathf.Min(Screen.width, Screen.height);
			AssetModeVO picked = null;
			AssetModeVO smallest = null;
			for (int i = 0, icount = _modes.Count; i < icount; i++)
			{
				AssetModeVO mode = _modes[i];
				if (smallest == null || mode.MinScreenWidth < smallest.MinScreenWidth)
				{
					smallest = mode;
				}
				if (mode.MinScreenWidth <= screenSide && (picked == null || mode.MinScreenWidth > picked.MinScreenWidth))
				{
					picked = mode;
				}
			}

			return picked ?? smallest;
		}

		private void HandleOnCachingPrepped(object _sender, EventArgs _args)
		{
			m_AssetManager.OnCachingPrepped -= HandleOnCachingPrepped;

			List<string> libraryKeys = new List<string>();
			UIRequiredLibraryAttribute[] attributes = (UIRequiredLibraryAttribute[])Attribute.GetCustomAttributes(GetType(), typeof(UIRequiredLibraryAttribute));
			for (int i = 0, icount = attributes.Length; i < icount; i++)
			{
				libraryKeys.Add(attributes[i].LibraryKey);
			}

			// The loader is kept, so these libraries stay loaded for the application's lifetime.
			m_RequiredLibrariesLoader = m_AssetManager.LoadLibraries(libraryKeys);
			m_RequiredLibrariesLoader.OnLoadSuccess += HandleRequiredLibrariesOnLoadSuccess;
			m_RequiredLibrariesLoader.OnLoadFailure += HandleRequiredLibrariesOnLoadFailure;
		}

		private void HandleRequiredLibrariesOnLoadSuccess(object _sender, AssetLibraryLoaderEventArgs _args)
		{
			m_RequiredLibrariesLoader.OnLoadSuccess -= HandleRequiredLibrariesOnLoadSuccess;
			m_RequiredLibrariesLoader.OnLoadFailure -= HandleRequiredLibrariesOnLoadFailure;

			OnAppInternalsInitialized();
		}

		private void HandleRequiredLibrariesOnLoadFailure(object _sender, AssetLibraryLoaderEventArgs _args)
		{
			m_RequiredLibrariesLoader.OnLoadSuccess -= HandleRequiredLibrariesOnLoadSuccess;
			m_RequiredLibrariesLoader.OnLoadFailure -= HandleRequiredLibrariesOnLoadFailure;

			Debug.LogError("[KApplication] - The application's required asset libraries failed to load; the application cannot start.");
		}
		#endregion

		#region Disposal
		/// <summary>
		/// Releases the required libraries and the asset manager set up in Init, so a new
		/// application instance starts from fresh data.
		/// </summary>
		protected override void DisposeSelf()
		{
			if (m_RequiredLibrariesLoader != null)
			{
				m_RequiredLibrariesLoader.Unload();
				m_RequiredLibrariesLoader.Dispose();
				m_RequiredLibrariesLoader = null;
			}

			if (m_AssetManager != null)
			{
				m_AssetManager.OnCachingPrepped -= HandleOnCachingPrepped;
				m_AssetManager.Dispose();
				m_AssetManager = null;
			}

			base.DisposeSelf();
		}
		#endregion

		#region Data
		/// <summary>
		/// Contents of AltetiaApplicationVO.txt.
		/// </summary>
		private class ApplicationVO : KAbstractDataVO
		{
			public AssetManagerVO AssetManager;
			public List<AssetModeVO> AssetModes;
			public string DefaultExternalBundleURL;

			public ApplicationVO()
			{
				OptInSerialization();
			}

			public override void SerializeProperties()
			{
				Serialization.SerializeElementVO("AssetManager", AssetManager);
				Serialization.SerializeListVO<AssetModeVO>("AssetModes", AssetModes);
				Serialization.SerializeElement("DefaultExternalBundleURL", DefaultExternalBundleURL);
			}

			public override void DeserializeProperties()
			{
				AssetManager = Serialization.DeserializeElementVO<AssetManagerVO>("AssetManager");
				AssetModes = Serialization.DeserializeListVO<AssetModeVO>("AssetModes");
				DefaultExternalBundleURL = Serialization.DeserializeElement<string>("DefaultExternalBundleURL");
			}
		}
		#endregion
	}
}
