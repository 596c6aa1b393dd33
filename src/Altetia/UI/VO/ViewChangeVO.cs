/*
 * Stores the arguments of a UIManager.Show call so a screen change can be described in one place
 * and started later.
 */
using System;
using UnityEngine;

namespace Altetia.UI.VO
{
    public class ViewChangeVO<T> where T : AbstractUI
    {
        public ViewChangeVO(UIManager _manager, string _assetKey, object _data = null, bool _forceShow = false, string _forcedLayer = null, string[] _requiredLibraries = null)
        {
            this.Manager = _manager;
            this.AssetKey = _assetKey;
            this.Data = _data;
            this.ForceShow = _forceShow;
            this.ForcedLayer = _forcedLayer;
            this.RequiredLibraries = _requiredLibraries;
        }

        public UIManager Manager { get; private set; }

        public String AssetKey { get; private set; }

        public object Data { get; private set; }

        public bool ForceShow { get; private set; }

        public string ForcedLayer { get; private set; }

        public string[] RequiredLibraries { get; private set; }
        
        public UILoader<T> ChangeTo()
        {
            // Each call starts a new loader with the stored values; a repeat while the same key is
            // pending is dropped by UILoader.Load unless ForceShow is set.
            return Manager.Show<T>(this.AssetKey, this.Data, this.ForceShow, this.ForcedLayer, this.RequiredLibraries);
        }
    }
}
