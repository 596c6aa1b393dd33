/*
 * Loads the asset libraries a screen of type T needs, then creates the screen from its asset key
 * and hands it to a UILayer. Required library keys come from UIRequiredLibraryAttribute on T plus
 * any extra keys passed in. The target layer is the forced one if given, otherwise the one named
 * by UILayerAttribute on T. Once loading succeeds, the instance is created inactive, given its
 * data and shown, and then OnComplete fires. When the screen is disposed, the loader disposes
 * itself and unloads its libraries.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Altetia.AssetManagement;
using Altetia.Core;
using Altetia.Events;
using UnityEngine;

namespace Altetia.UI
{
	public class UILoader<T> : KAbstractDisposable where T : AbstractUI
	{		
		#region Variables
		private List<string> m_RequiredLibraryNames;
		private AssetLibraryLoader m_LibraryLoader;

		private string m_AssetKey;
		private object m_Data;
		private T m_UIInstance;
		private string m_ForcedLayer;
		private UIManager m_UIManager;
		private bool m_ShouldForceShow;
		/// <summary>
		/// Layer used for the repeat-key check in Load; when no layer is forced, the screen is
		/// later shown on the instance's DefaultLayer instead.
		/// </summary>
		private string m_UILayer;
		#endregion

		#region Event Handlers
		public event EventHandler<UILoaderEventArgs<T>> OnComplete;	
		public event EventHandler<AssetLibraryLoaderEventArgs> OnProgress;	
		#endregion

		#region Accessors
		public T UIInstance { get { return m_UIInstance; }}	
		#endregion
		
		#region Constructor
		internal UILoader (string _assetKey, object _data, bool _shouldForceShow, string _forcedLayer, UIManager _uiManager, string[] _requiredLibraries)
		{		
			m_AssetKey = _assetKey;			
			m_Data = _data;
			m_UIManager = _uiManager;
			m_ShouldForceShow = _shouldForceShow;	
			m_ForcedLayer = _forcedLayer;
			
			m_RequiredLibraryNames = new List<string>();
			
			// Attribute keys come first, then the caller's extras, with duplicates kept as given.
			UIRequiredLibraryAttribute[] _requiredLibraryAttributes = (UIRequiredLibraryAttribute[])System.Attribute.GetCustomAttributes(typeof(T), typeof(UIRequiredLibraryAttribute));
			
			for (int i = 0, icount = _requiredLibraryAttributes.Length; i < icount; i++)
			{
				UIRequiredLibraryAttribute att = _requiredLibraryAttributes[i];
				m_RequiredLibraryNames.Add(att.LibraryKey);
			}

			if (_requiredLibraries != null)
			{
				for (int i = 0, icount = _requiredLibraries.Length; i < icount; i++)
				{
					m_RequiredLibraryNames.Add(_requiredLibraries[i]);
				}
			}		

			if (m_ForcedLayer == null)
			{
				// Without a forced layer, T must carry UILayerAttribute, because the result is
				// used without a check.
				UILayerAttribute _layerAttput = (UILayerAttribute)System.Attribute.GetCustomAttribute(typeof(T), typeof(UILayerAttribute)); 
				m_UILayer = _layerAttput.LayerName;
			}
			else
			{
				m_UILayer = m_ForcedLayer;
			}			
		}
		#endregion

		#region Functions
		
		/// <summary>
		/// Returns this so handler registration can be chained.
		/// </summary>
		public UILoader<T> AddProgressEventHandler (EventHandler<AssetLibraryLoaderEventArgs> _onProgressChanged)
		{
			OnProgress += _onProgressChanged;
			return this;
		}
		
		public UILoader<T> AddCompleteEventHandler (EventHandler<UILoaderEventArgs<T>> _onComplete)
		{
			OnComplete += _onComplete;
			return this;
		}
		
		internal UILoader<T> Load ()
		{		
			UILayer _layer = m_UIManager.GetLayer(m_UILayer);

			//If the asset key of this loader is the same as the asset key that is pending
			//load this uiLoader, unless a forceShow is requested
			if (!m_ShouldForceShow && _layer.PendingKey == m_AssetKey)
			{				
				// Nothing is loaded in that case, so no OnComplete is raised.
				return null;
			}
			
			// Recorded before loading starts, so a repeat request during the library load is
			// already caught.
			_layer.PendingKey = m_AssetKey;
			
			m_LibraryLoader = AssetManager.Instance.LoadLibraries(m_RequiredLibraryNames, AssetLibraryMergeEnum.ERROR );
			m_LibraryLoader.OnLoadProgress += HandleLibraryLoaderOnProgress;
			m_LibraryLoader.OnLoadSuccess += HandleLibraryLoaderOnLoadSuccess;	
			
			return this;
		}

		private void HandleLibraryLoaderOnProgress (object _sender, AssetLibraryLoaderEventArgs _args)
		{
			this.OnProgress.NotifyEvent(this, _args);
		}
		
		private void HandleLibraryLoaderOnLoadSuccess (object _sender, AssetLibraryLoaderEventArgs _args)
		{
			m_LibraryLoader.OnLoadSuccess -= HandleLibraryLoaderOnLoadSuccess;
			m_LibraryLoader.OnLoadProgress -= HandleLibraryLoaderOnProgress;

			m_UIInstance = AssetManager.Instance.GetNewAssetComponent<T>(m_AssetKey);
			m_UIInstance.OnDisposing += HandleUIInstanceOnDisposing;
			
			//this is necessary if the instance is a prefab, because the obj gets instantiated immediately (and therefore will call the awake method, and the start method soon after)
			m_UIInstance.gameObject.SetActive(false);
			m_UIInstance.InitData(m_Data);			
			m_UIInstance.InitDefaultLayer();	
			
			// A forced layer wins; otherwise the DefaultLayer set by InitDefaultLayer picks the
			// layer.
			string _itemLayer = m_ForcedLayer == null ? m_UIInstance.DefaultLayer : m_ForcedLayer;	
			UILayer _layer = m_UIManager.GetLayer(_itemLayer);		
			
			_layer.Show(m_UIInstance, m_ShouldForceShow);

			// Progress subscribers are dropped because loading is over; OnComplete fires only
			// after the screen has been handed to the layer.
			OnProgress = null;
			this.OnComplete.NotifyEvent(this, new UILoaderEventArgs<T>(this));
		}

		private void HandleUIInstanceOnDisposing (object _sender, UIEventArgs _args)
		{
			// Ties the loader, and so its libraries, to the screen's lifetime.
			Dispose();
		}

		protected override void DisposeSelf ()
		{
			Debug.Log ("BEING DISPOSED " + m_AssetKey);

			OnComplete = null;
			OnProgress = null;
			
			if (m_LibraryLoader != null)
			{
				// Releases the libraries this loader requested.
				m_LibraryLoader.Unload();
				m_LibraryLoader.Dispose();
				m_LibraryLoader = null;
			}
			
			m_RequiredLibraryNames = null;	
			m_Data = null;
			
			base.DisposeSelf();
		}
		#endregion	
	}
}
