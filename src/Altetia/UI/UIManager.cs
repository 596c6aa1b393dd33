/*
 * Owns named UILayer objects under its own transform and is the entry point for showing screens:
 * Show builds a UILoader for the screen type and starts it at once. Layers must be added by id
 * before anything is shown on them, and lookups of unknown ids throw. While the dictionary is
 * absent, before Awake or after disposal, every method does nothing or returns null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Altetia.Core;

namespace Altetia.UI
{
	public class UIManager : KMonoBehaviour
	{
		#region Variables
		protected Dictionary<string, UILayer> m_Layers;                       
		#endregion

		public override void Awake ()
		{
			m_Layers = new Dictionary<string, UILayer>();      
			base.Awake();
		}

		public void AddLayer (string layerId, float zValue)
		{					
			if (m_Layers == null) return;
			if (m_Layers.ContainsKey(layerId))
			{
				throw new ArgumentException("Layer " + layerId + " already exists!");                   
			}

			// Each layer is created as a child of the manager at the given z.
			m_Layers[layerId] = UILayer.Create(layerId, zValue, this.transform);
		}

		public void ClearLayer (string layerId)
		{
			if (m_Layers == null) return;
			if (!m_Layers.ContainsKey(layerId))
			{
				throw new ArgumentException("Layer " + layerId + " does not exist!");                   
			}

			UILayer layer = m_Layers[layerId];
			// Show(null) plays out and disposes the layer's current screen.
			layer.Show(null);
		}

		internal UILayer GetLayer(string _layerId)
		{
			if (m_Layers == null) return null;
			if (!m_Layers.ContainsKey(_layerId))
			{
				throw new ArgumentException("Layer " + _layerId + " does not exist!");                   
			}
			
			return m_Layers[_layerId];
		}

		public UILoader<T> Show<T> (string _assetKey, object _data = null, bool _forceShow = false, string _forcedLayer = null, params string[] _requiredLibraries) where T : AbstractUI		
		{
			if (m_Layers == null) return null;
			UILoader<T> _loader = new UILoader<T>(_assetKey, _data, _forceShow, _forcedLayer, this, _requiredLibraries);			
			// Load runs before the loader is returned, so handlers added afterwards through the
			// chained methods only see events raised after this point.
			_loader.Load();	

			return _loader;
		}

		public Transform GetLayerTransform(string layerId)
		{
			if (m_Layers == null) return null;
			if (!m_Layers.ContainsKey(layerId))
			{
				throw new ArgumentException("Layer " + layerId + " does not exist!");                   
			}

			UILayer layer = m_Layers[layerId];
			return layer.transform;
		}        	

		protected override void DisposeSelf ()
		{
			if(m_Layers == null) return;
			
			foreach(var kvp in m_Layers)
			{
				// Each layer disposes the screens it holds.
				kvp.Value.Dispose();
			}

			m_Layers.Clear();
			m_Layers = null;
			
			base.DisposeSelf();
		}
	}
}
