/*
 * Keeps process-wide registries of library descriptions, asset packages, individual assets and
 * Unity AssetBundles, and routes keyed asset requests to the package that owns each asset. Loading
 * starts at LoadLibrary or LoadLibraries, which pass library value objects registered through
 * AddAssetLibraryVO to an AssetLibraryLoader and subscribe to each of its packages' load events.
 * When a package loads, its assets are merged into the asset lookup under the package's merge
 * rule, and when it unloads they are removed again. The Get*Asset methods then turn a key into its
 * Asset and delegate to that asset's package, either directly or through an AssetLoader. Cache
 * helpers build file paths under the persistent data path and compare a stored MD5 text file with
 * the expected value, and DisposeSelf tears everything down and clears the static instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

using Altetia.Core;
using Altetia.Events;
using Altetia.Util;

namespace Altetia.AssetManagement
{
    /// <summary>
    /// Lazily created singleton: the constructor is private, so Instance is the only way to obtain
    /// a manager, and disposal clears that instance again.
    /// </summary>
    public class AssetManager : KAbstractDisposable
    {
        /// <summary>
        /// Appended to cached bundle file names by GetCachedAssetBundlePath; internal so other
        /// classes in the assembly can build matching names.
        /// </summary>
        internal const string ASSET_BUNDLE_EXTENSION = ".unity3d";
        /// <summary>
        /// Extension of the sidecar text file that holds a cached bundle's MD5, read back in
        /// IsLibraryCached.
        /// </summary>
        internal const string ASSET_BUNDLE_MD5_EXTENSION = ".md5txt";
        /// <summary>
        /// Starting value for AssetPackageExpiryTime; this class only stores the value and never
        /// reads it itself.
        /// </summary>
        private const float DEFAULT_ASSET_PACKAGE_EXPIRY_TIME = 2f;
        /// <summary>
        /// Keeps the MD5 file name distinct from the bundle's: library "ui" and package "hud" give
        /// "BMD5_ui_hud_&lt;platform&gt;.md5txt" next to "ui_hud_&lt;platform&gt;.unity3d".
        /// </summary>
        private const string BUNDLE_MD5_PREFIX = "BMD5_";

        /// <summary>
        /// Set on first Instance access and set back to null at the end of DisposeSelf.
        /// </summary>
        private static AssetManager sz_instance;

        /// <summary>
        /// Asset key to Asset, which pairs the AssetVO with its owning package; filled only by
        /// merges after a package loads and emptied again when the package unloads.
        /// </summary>
        private Dictionary<string, Asset> m_GlobalAssetsLookup;
        /// <summary>
        /// Registered library descriptions keyed by library key; the Load*, IsLibraryCached and
        /// DeleteCachedLibrary overloads that take string keys look up here.
        /// </summary>
        private Dictionary<string, AssetLibraryVO> m_GlobalAssetLibraryVOLookup;
        /// <summary>
        /// Keyed by "libraryKey_packageKey", so each library and package pair maps to one shared
        /// AssetPackage.
        /// </summary>
        private Dictionary<string, AssetPackage> m_GlobalAssetPackagesLookup;
        /// <summary>
        /// Per-library URL overrides; a library with no entry falls back to the default URL.
        /// </summary>
        private Dictionary<string, string> m_GlobalExternalBundleUrlLookup;
        /// <summary>
        /// Bundles keyed by caller-chosen keys, filled by AddAssetBundle and unloaded together on
        /// dispose.
        /// </summary>
        private Dictionary<string, AssetBundle> m_GlobalAssetBundlesLookup;
        
        private AssetManagerVO m_AssetManagerVO;
        private AssetModeVO m_ActiveAssetModeVO;

        /// <summary>
        /// Transform of a GameObject that survives scene loads, exposed through
        /// ManagedAssetsHolder.
        /// </summary>
        private Transform m_ManagedAssetsHolder;
        
        private string m_DefaultExternalBundleUrl;
        private string m_AssetBundlePlatform;
        private float m_AssetPackageExpiryTime;

        private AssetManager()
        {
            // initialize all global lookups
            m_GlobalAssetsLookup = new Dictionary<string, Asset>();
            m_GlobalAssetLibraryVOLookup = new Dictionary<string, AssetLibraryVO>();
            m_GlobalAssetPackagesLookup = new Dictionary<string, AssetPackage>();
            m_GlobalExternalBundleUrlLookup = new Dictionary<string, string>();
            m_GlobalAssetBundlesLookup = new Dictionary<string, AssetBundle>();

            // initialize our managed asset gameobject holder.
            GameObject managedAssetHolderGO = new GameObject();
			// The holder is an empty GameObject, so it gets a bracketed name to stand out in the
			// hierarchy.
			managedAssetHolderGO.name = "[Managed Assets Holder]";
            m_ManagedAssetsHolder = managedAssetHolderGO.transform;
			// Parks the holder far from any normal scene coordinates.
			m_ManagedAssetsHolder.position = new Vector3(-1000000, -1000000, -1000000);
			// Without DontDestroyOnLoad the holder would be destroyed on the next scene load while
			// the singleton still references it.
			UnityEngine.Object.DontDestroyOnLoad( managedAssetHolderGO );

            m_AssetPackageExpiryTime = DEFAULT_ASSET_PACKAGE_EXPIRY_TIME;

            // Resolved once and then used in every cached file name and to pick the platform's
            // bundle entry in IsLibraryCached.
            m_AssetBundlePlatform = AssetUtil.RuntimePlatformToAssetPlatform();
            if(m_AssetBundlePlatform == AssetPlatformConstants.NOT_IMPLEMENTED)
            {
                // Because the constructor throws before Instance stores the object, sz_instance
                // stays null and each later Instance access tries to construct again.
                throw new Exception("[Asset Manager] - Runtime Platform is " + Application.platform + " but no corresponding AssetPlatformConstants exist.");
            }
        }

        public static AssetManager Instance
        {
            get 
            { 
                // The first access creates the manager, along with its holder GameObject.
                if(sz_instance == null)
                {
                    sz_instance = new AssetManager();
                }
                return sz_instance; 
            }
        }

        public Transform ManagedAssetsHolder
        {
            get { return m_ManagedAssetsHolder; }
        }

        // aka the backup internet url, should be a mirror of your cdn in case it goes down.
        // should include everything up to "/android/" etc. assert bundle platform will be appended to it later.
        public string DefaultExternalBundleURL
        {
            get { return m_DefaultExternalBundleUrl; }
            set { m_DefaultExternalBundleUrl = value; }
        }

        public AssetModeVO ActiveAssetModeVO
        {
            get { return m_ActiveAssetModeVO; }
            set { m_ActiveAssetModeVO = value; }
        }

        public AssetManagerVO AssetManagerVO
        {
            set { m_AssetManagerVO = value; }
            get { return m_AssetManagerVO; }
        }

        public float AssetPackageExpiryTime
        {
            get { return m_AssetPackageExpiryTime; }
            set { m_AssetPackageExpiryTime = value; }
        }

        public float AssetMultiplier
        {
            // Reads through ActiveAssetModeVO, so that mode must be assigned before this property
            // is used.
            get { return m_ActiveAssetModeVO.AssetMultiplier; }
        }

        public string AssetBundlePlatform
        {
            get { return m_AssetBundlePlatform; }
        }

        // Must be called at app startup, or Unity caching operations can bog down the main thread.
        // After Caching.ready returns true it should be safe to do all the downloading you want.
        // Alerts with OnCachingPrepped when Caching.ready returns true.
        // https://docs.unity3d.com/ScriptReference/Caching-ready.html
        public void PrepCaching()
        {
            // Polls once per update tick; the handler removes itself once caching is ready.
            UpdateUtil.OnUpdate += HandleOnPrepCachingProgress;
        }
        private void HandleOnPrepCachingProgress(object _sender, UpdateEventArgs _args)
        {
            // The handler unsubscribes before it notifies, so one PrepCaching call produces one
            // OnCachingPrepped.
            if(Caching.ready)
            {
                UpdateUtil.OnUpdate -= HandleOnPrepCachingProgress;
                EventUtil.NotifyEvent(OnCachingPrepped, this);
            }
        }

        public void SetExternalBundleUrlForLibrary( string _url, string _assetLibraryKey )
        {
            // The indexer assignment overwrites any earlier URL, so the last call for a library
            // wins.
            m_GlobalExternalBundleUrlLookup[_assetLibraryKey] = _url;
        }

        // returns the default if it was not individually set.
        public string GetExternalBundleUrlForLibrary( string _assetLibraryKey )
        {
            // Falls back to DefaultExternalBundleURL, which stays null until someone sets it.
            if( m_GlobalExternalBundleUrlLookup.ContainsKey( _assetLibraryKey ) )
            {
                return m_GlobalExternalBundleUrlLookup[_assetLibraryKey];
            } 
            return m_DefaultExternalBundleUrl;
        }

        // If you use caching, this allows you to wipe everything all at once.
        public void WipeCache()
        {
            // This clears Unity's built-in cache; the bundle and MD5 files under the persistent
            // data path are handled by DeleteCachedLibrary instead.
            Caching.CleanCache();
        }

        // The private getter to make sure that multiple assets that are part of the same
        // asset package share the same Asset Package.
        // You should NEVER have more than one copy of an asset package in your game.
        // If you need to load something more than once, just Instantiate it.
        internal AssetPackage GetOrCreateAssetPackage(AssetLibraryVO _libraryVO, AssetPackageVO _packageVO)
        {
            AssetPackage package;
            // For example, library "ui" and package "hud" give the key "ui_hud".
            string lookupKey = _libraryVO.Key + "_" + _packageVO.Key;
            
            // The package is created on the first request for a pair and reused after that, so
            // every caller shares one instance.
            if(m_GlobalAssetPackagesLookup.ContainsKey(lookupKey) == false)
            {
                package = new AssetPackage(_libraryVO, _packageVO);
                m_GlobalAssetPackagesLookup.Add(lookupKey, package);
            }
            else
            {
                package = m_GlobalAssetPackagesLookup[lookupKey];
            }
            return package;
        }

        // Uncommon, but sometimes you need to directly access the AssetBundle object.
        // For example Unity scene loading requires this.
        internal AssetBundle GetAssetBundle(string _key)
        {
            // Dictionary lookups throw on a null key, so null is answered with null here.
            if(_key == null) { return null; }
            if(m_GlobalAssetBundlesLookup.ContainsKey(_key) == false)
            {
                return null;
            }
            return m_GlobalAssetBundlesLookup[_key];
        }

        // unloads the asset bundle with the corresponding key.
        internal void UnloadAssetBundle( string _key )
        {
            AssetBundle bundle = GetAssetBundle(_key);
            if(bundle != null)
            {
                // Unload(false) frees the bundle's data but keeps objects already loaded from it
                // alive.
                bundle.Unload(false);
                m_GlobalAssetBundlesLookup.Remove(_key);
            }
        }

        // private adder to make sure we don't add duplicates AssetBundles.
        // Should never happen because we have a global asset package lookup,
        // but just in case there's a bug, it's checked and won't corrupt all assets.
        internal void AddAssetBundle(string _key, AssetBundle _bundle)
        {
            AssetBundle bundle = GetAssetBundle(_key);
            if(bundle != null)
            {
                // An existing bundle under the key is unloaded with Unload(false), which keeps
                // objects already loaded from it.
                bundle.Unload(false);
            }
            m_GlobalAssetBundlesLookup.Add(_key, _bundle);
        }

        private Asset GetAsset(string _key)
        {
            // An unknown key is logged and gives null, so every public getter depends on the key
            // having been merged by a loaded package.
            if(m_GlobalAssetsLookup.ContainsKey(_key) == false)
            {
                Debug.LogError("[Asset Manager] - Asset with key " + _key + " does not exist in the global lookup!");
                return null;
            }
            return m_GlobalAssetsLookup[_key];
        }

		public T GetNewAsset<T>(string _key) where T : UnityEngine.Object
		{
			// The key only locates the Asset; creating the object is left to the asset's package.
			Asset asset = GetAsset(_key);
			return asset.Package.GetNewAsset<T>(asset.AssetVO);
		}

		public AssetLoader GetNewAssetAsync(string _key)
		{
			// The loader is created here and handed to the package to fill, and it is returned
			// before the asynchronous work ends.
			AssetLoader loader = new AssetLoader();
			Asset asset = GetAsset(_key);
			asset.Package.GetNewAssetAsync(loader, asset.AssetVO);
            return loader;
		}
        
		public AssetLoader GetNewAssetsAsync( List<string> _keys )
		{
			// All keys share one loader, so the caller gets one object that covers every request;
			// an empty list gives a loader with no requests.
			AssetLoader loader = new AssetLoader();
            int i;
            int length = _keys.Count;
            for(i = 0; i < length; i++)
            {
			    Asset asset = GetAsset(_keys[i]);
			    asset.Package.GetNewAssetAsync(loader, asset.AssetVO);
            }
            return loader;
		}

		public T GetNewAssetComponent<T>(string _key) where T : UnityEngine.Component
		{
			Asset asset = GetAsset(_key);
			return asset.Package.GetNewAssetComponent<T>(asset.AssetVO);
		}

		public AssetLoader GetNewAssetComponentAsync(string _key)
		{
            // No component type is passed, so this returns exactly what GetNewAssetAsync returns
            // for the key.
            return GetNewAssetAsync(_key);
		}
        
		public AssetLoader GetNewAssetComponentsAsync(List<string> _keys)
		{
            return GetNewAssetsAsync(_keys);
		}

        public T GetManagedAsset<T>(string _key) where T : UnityEngine.Object
        {
            Asset asset = GetAsset(_key);
            // Same lookup as GetNewAsset but goes through the package's managed path.
            return asset.Package.GetManagedAsset<T>(asset.AssetVO);
        }

        public AssetLoader GetManagedAssetAsync(string _key)
        {
            AssetLoader loader = new AssetLoader();
            Asset asset = GetAsset(_key);
            asset.Package.GetManagedAssetAsync(loader, asset.AssetVO);
            return loader;
        }

        public AssetLoader GetManagedAssetsAsync(List<string> _keys)
        {
            // As in GetNewAssetsAsync, every key's package adds its request to the same loader.
            AssetLoader loader = new AssetLoader();
            int i;
            int length = _keys.Count;
            for(i = 0; i < length; i++)
            {
                Asset asset = GetAsset(_keys[i]);
                asset.Package.GetManagedAssetAsync(loader, asset.AssetVO);
            }
            return loader;
        }
        
		public T GetManagedAssetComponent<T>(string _key) where T : UnityEngine.Component
		{
			Asset asset = GetAsset(_key);
			return asset.Package.GetManagedAssetComponent<T>(asset.AssetVO);
		}

		public AssetLoader GetManagedAssetComponentAsync(string _key)
		{
            // Same loader as GetManagedAssetAsync; the component type is not involved here.
            return GetManagedAssetAsync(_key);
		}
        
		public AssetLoader GetManagedAssetComponentsAsync(List<string> _keys)
		{
            return GetManagedAssetsAsync(_keys);
		}

        public AssetLibraryLoader LoadLibrary( string _assetLibraryKey, AssetLibraryMergeEnum _mergeRule = AssetLibraryMergeEnum.ERROR )
        {
            List<string> list = new List<string>();
            // A single key is wrapped in a one-item list so that it takes the same path as a
            // batch.
            list.Add(_assetLibraryKey);
            return LoadLibraries(list, _mergeRule);
        }

        public AssetLibraryLoader LoadLibrary( AssetLibraryVO _assetLibraryVO, AssetLibraryMergeEnum _mergeRule = AssetLibraryMergeEnum.ERROR )
        {
            List<AssetLibraryVO> list = new List<AssetLibraryVO>();
            list.Add(_assetLibraryVO);
            return LoadLibraries(list, _mergeRule);
        }

        public AssetLibraryLoader LoadLibraries( IEnumerable<string> _assetLibraryKeys, AssetLibraryMergeEnum _mergeRule = AssetLibraryMergeEnum.ERROR )
        {
            List<AssetLibraryVO> list = new List<AssetLibraryVO>();
            AssetLibraryVO vo;
            foreach(string key in _assetLibraryKeys)
			{
                // Every key is resolved before anything loads, so one unknown key throws and no
                // part of the batch starts.
                if(m_GlobalAssetLibraryVOLookup.ContainsKey(key) == false)
                {
                    throw new Exception("Tried to get AssetLibraryVO with key " + key + " but it doesn't exist. Did you add it with AssetManager.Instance.AddAssetLibraryVO?");
                }
				vo = m_GlobalAssetLibraryVOLookup[key];
                list.Add(vo);
			}
            return LoadLibraries( list, _mergeRule );
        }

        // creates a new asset libary loader and begins loading.
        public AssetLibraryLoader LoadLibraries( IEnumerable<AssetLibraryVO> _assetLibraryVOs, AssetLibraryMergeEnum _mergeRule = AssetLibraryMergeEnum.ERROR )
        {
            // Each call makes a new loader, even for libraries that an earlier loader already
            // handled.
            AssetLibraryLoader loader = new AssetLibraryLoader();
            loader.AddVOs( _assetLibraryVOs );
            // The manager subscribes before Load is called, so a load that finishes during the
            // call still reaches the handlers.
            loader.OnLoadSuccess += HandleOnLibraryLoaderSuccess;
            loader.OnLoadFailure += HandleOnLibraryLoaderFailure;
            loader.OnCacheSaveFailure += HandleOnLibraryLoaderCacheSaveFailure;
            List<AssetPackage> packages = loader.AssetPackages;
            int i;
            int length = packages.Count;
            for(i = 0; i < length; i++)
            {
                AssetPackage package = packages[i];
                package.MergeRule = _mergeRule;
                package.OnLoadSuccess += HandleOnPackageLoadSuccess;
                package.OnLoadFailure += HandleOnPackageLoadFailure;
            }
            // The loader starts loading here, and the caller gets it back to watch for progress or
            // results.
            loader.Load();
            return loader;
        }

        public event EventHandler<AssetLibraryLoaderEventArgs> OnLibraryLoaderLoadFailure;
        public event EventHandler<AssetLibraryLoaderEventArgs> OnLibraryLoaderCacheSaveFailure;
		private void HandleOnLibraryLoaderCacheSaveFailure(object _sender, AssetLibraryLoaderEventArgs _args)
		{
            // Cache save failures are only relayed; the loader stays subscribed until it reports
            // success or failure.
            EventUtil.NotifyEvent(OnLibraryLoaderCacheSaveFailure, this, _args);
		}

        private void HandleOnLibraryLoaderSuccess(object _sender, AssetLibraryLoaderEventArgs _args)
        {
            // On success the handlers are only detached; the manager raises no success event of
            // its own, so callers watch the loader instead.
            _args.Loader.OnLoadSuccess -= HandleOnLibraryLoaderSuccess;
            _args.Loader.OnLoadFailure -= HandleOnLibraryLoaderFailure;
            _args.Loader.OnCacheSaveFailure -= HandleOnLibraryLoaderCacheSaveFailure;
        }


        private void HandleOnLibraryLoaderFailure(object _sender, AssetLibraryLoaderEventArgs _args)
		{
            _args.Loader.OnLoadSuccess -= HandleOnLibraryLoaderSuccess;
            _args.Loader.OnLoadFailure -= HandleOnLibraryLoaderFailure;
            _args.Loader.OnCacheSaveFailure -= HandleOnLibraryLoaderCacheSaveFailure;
            // The handlers are detached before the failure is relayed, so a listener that starts a
            // new load does not find stale subscriptions on this loader.
            EventUtil.NotifyEvent(OnLibraryLoaderLoadFailure, this, _args);
		}

        private void HandleOnPackageLoadFailure(object _sender, AssetPackageEventArgs _args)
        {
            // A failed package is only detached; nothing from it is merged and no unload handler
            // is attached.
            AssetPackage package = _args.Package;
            package.OnLoadSuccess -= HandleOnPackageLoadSuccess;
            package.OnLoadFailure -= HandleOnPackageLoadFailure;
        }

        private void HandleOnPackageLoadSuccess(object _sender, AssetPackageEventArgs _args)
        { 
            AssetPackage package = _args.Package;

            package.OnLoadSuccess -= HandleOnPackageLoadSuccess;
            package.OnLoadFailure -= HandleOnPackageLoadFailure;
            package.OnUnloaded += HandleOnPackageUnloaded;

            // Only merge package contents if it wasn't already merged
            if(!package.AreContentsMerged)
            {
                MergeAssetVOsIntoGlobalLookup(package);
                package.AreContentsMerged = true;
            }
        }

        // if merged, remove from global refs.
        private void HandleOnPackageUnloaded(object _sender, AssetPackageEventArgs _args)
        {
            AssetPackage package = _args.Package;
            package.OnUnloaded -= HandleOnPackageUnloaded;
            // A package whose contents were never merged has nothing of its own in the lookup to
            // remove.
            if(package.AreContentsMerged)
            {
                RemoveAssetVOsFromGlobalLookup(package);
                package.AreContentsMerged = false;
            }
        }

        private void MergeAssetVOsIntoGlobalLookup(AssetPackage _package)
        {
            Dictionary<string, AssetVO> assets = _package.PackageVO.Assets;
            // The rule was set on the package by LoadLibraries and applies only when a key already
            // exists.
            AssetLibraryMergeEnum mergeRule = _package.MergeRule;
            
            Asset newAsset, oldAsset;
            AssetVO assetVO;
            bool shouldAdd;
            string key;
            
            foreach(KeyValuePair<string, AssetVO> pair in assets)
            {
                assetVO = pair.Value;
                key = assetVO.Key;
                shouldAdd = true;
                // Keys that are not yet in the lookup are always added, whatever the rule.
                if(m_GlobalAssetsLookup.ContainsKey(key))
                {
                    switch(mergeRule)
                    {
                        // With OVERWRITE, if "hero" already belongs to package A and package B
                        // brings "hero", A's Asset is removed and disposed, and B's Asset takes
                        // the key.
                        case AssetLibraryMergeEnum.OVERWRITE:
                            oldAsset = m_GlobalAssetsLookup[key];
                            m_GlobalAssetsLookup.Remove(key);
                            oldAsset.Dispose();
                            break;
                        // With IGNORE, the first package to merge a key keeps it, and this
                        // package's entry for that key is skipped.
                        case AssetLibraryMergeEnum.IGNORE:
                            shouldAdd = false;
                            break;
                        // Any rule other than OVERWRITE or IGNORE takes the ERROR path. The throw
                        // leaves keys added earlier in this loop in the lookup and leaves
                        // AreContentsMerged unset in the caller.
                        default:
                        case AssetLibraryMergeEnum.ERROR:
                            oldAsset = m_GlobalAssetsLookup[key];
                            shouldAdd = false;
                            throw new Exception(
                                "Trying to add Asset with Key " + key + " from " +
                                _package.LibraryVO.Key + " - " + _package.PackageVO.Key + 
                                " but it already exists in " + oldAsset.Package.LibraryVO.Key + 
                                " - " + oldAsset.Package.PackageVO.Key);
                    }
                }
                if(shouldAdd == true)
                {
                    // The Asset records the owning package, so later lookups by key reach the
                    // right package and RemoveAssetVOsFromGlobalLookup can check ownership.
                    newAsset = new Asset();
                    newAsset.AssetVO = assetVO;
                    newAsset.Package = _package;
                    m_GlobalAssetsLookup.Add(key, newAsset);
                }
            }
        }

        private void RemoveAssetVOsFromGlobalLookup(AssetPackage _package)
        {
            Dictionary<string, AssetVO> assets = _package.PackageVO.Assets;

            AssetVO assetVO;
            foreach(KeyValuePair<string, AssetVO> pair in assets)
            {
				assetVO = pair.Value;
                // Only entries owned by this package are removed. Keys owned by another package,
                // or already removed, are left as they are.
                Asset existing;
                if(m_GlobalAssetsLookup.TryGetValue(assetVO.Key, out existing) && existing.Package == _package)
                {
                    m_GlobalAssetsLookup.Remove(assetVO.Key);
                }
                // Every AssetVO of the package is disposed, including ones whose key was kept by
                // another package or skipped under IGNORE.
                assetVO.Dispose();
			}
        }

        public void AddAssetLibraryVO(AssetLibraryVO _vo)
        {
            // The indexer replaces any earlier VO with the same key; the earlier VO is not
            // disposed here.
            m_GlobalAssetLibraryVOLookup[_vo.Key] = _vo;
        }

        public bool AreLibrariesCached( IEnumerable<string> _libraryKeys )
        {
            // Stops at the first library that is not cached; an empty sequence gives true.
            foreach(string key in _libraryKeys)
			{
                if(IsLibraryCached(key) == false)
                {
                    return false;
                }
            }
            return true;
        }

        public bool AreLibrariesCached( IEnumerable<AssetLibraryVO> _libraryVOs )
        {
            foreach(AssetLibraryVO vo in _libraryVOs)
			{
                if(IsLibraryCached(vo) == false)
                {
                    return false;
                }
            }
            return true;
        }

        public bool IsLibraryCached( string _libraryKey )
        {
            // An unregistered key counts as not cached instead of throwing, unlike
            // DeleteCachedLibrary.
            if(m_GlobalAssetLibraryVOLookup.ContainsKey(_libraryKey) == false)
            {
                return false;
            }
            AssetLibraryVO libraryVO = m_GlobalAssetLibraryVOLookup[_libraryKey];
            return IsLibraryCached(libraryVO);
        }

        public bool IsLibraryCached( AssetLibraryVO _libraryVO )
        {
            AssetPackageVO packageVO;
            AssetBundleVO bundleVO;
            string cachedMd5Path = string.Empty;
            string cachedAssetBundlePath = string.Empty;
            string cachedMd5 = string.Empty;

            foreach(KeyValuePair<string, AssetPackageVO> pair in _libraryVO.Packages)
            {
                // Only external packages are checked, and only when AssetManagerVO does not say to
                // load them from streaming assets; if that flag is set, every package is skipped
                // and the result is true. AssetManagerVO must be assigned before this runs.
                packageVO = pair.Value;
                // streaming or internal assets never need to be downloaded.
                if(!packageVO.IsInternal && !packageVO.IsStreaming && !m_AssetManagerVO.ShouldLoadExternalBundlesFromStreamingAssets )
                {
                    // go through each package that is external and check our md5s
                    bundleVO = packageVO.AssetBundles[AssetBundlePlatform];
                    // The bundle entry is chosen by the current platform, the same value that is
                    // part of the cached file names.
                    cachedMd5Path = GetCachedAssetBundleMD5Path(_libraryVO, packageVO);
                    cachedAssetBundlePath = GetCachedAssetBundlePath(_libraryVO, packageVO);
                    // The bundle and its MD5 file must both exist, or the package counts as not
                    // cached.
                    if(File.Exists(cachedMd5Path) && File.Exists(cachedAssetBundlePath))
                    {
                        try 
                        {
                            // A read failure is logged and treated as not cached, so the caller
                            // will download again rather than trust the file.
                            cachedMd5 = File.ReadAllText(cachedMd5Path);
                        }
                        catch(Exception e)
                        {
                            Debug.Log(e.Message);
                            return false;
                        }
                        
                        // The != operator compares strings exactly and is case-sensitive, so a
                        // trailing newline or a difference in letter case in the stored file
                        // counts as a mismatch.
                        if(cachedMd5 != bundleVO.MD5)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
			}
            // Reached when every checked package matched, or when no package needed checking.
            return true;
        }

        public void DeleteCachedLibraries( List<string> _libraryKeys )
        {
            int i;
            int length = _libraryKeys.Count;
            for(i = 0; i < length; i++)
            {
				DeleteCachedLibrary(_libraryKeys[i]);
            }
        }

        public void DeleteCachedLibraries( List<AssetLibraryVO> _libraryVOs )
        {
            int i;
            int length = _libraryVOs.Count;
            for(i = 0; i < length; i++)
            {
				DeleteCachedLibrary(_libraryVOs[i]);
            }
        }

        public void DeleteCachedLibrary( string _libraryKey )
        {
            // An unregistered key throws here, whereas IsLibraryCached returns false for it.
            if(m_GlobalAssetLibraryVOLookup.ContainsKey(_libraryKey) == false)
            {
                throw new Exception("Tried to get AssetLibraryVO with key " + _libraryKey + " but it doesn't exist. Did you add it with AssetManager.Instance.AddAssetLibraryVO?");
            }
            AssetLibraryVO libraryVO = m_GlobalAssetLibraryVOLookup[_libraryKey];
            DeleteCachedLibrary(libraryVO);
        }

        public void DeleteCachedLibrary( AssetLibraryVO _libraryVO )
        {
            AssetPackageVO packageVO;
            string cachedMd5Path, cachedAssetBundlePath;
            foreach(KeyValuePair<string, AssetPackageVO> pair in _libraryVO.Packages)
            {
                packageVO = pair.Value;
                // Deletes for every non-internal package, including streaming ones that
                // IsLibraryCached skips.
                if(!packageVO.IsInternal)
                {
                    cachedMd5Path = GetCachedAssetBundleMD5Path(_libraryVO, packageVO);
                    cachedAssetBundlePath = GetCachedAssetBundlePath(_libraryVO, packageVO);
                    // Each file is handled on its own, so a missing or locked MD5 file does not
                    // stop the bundle file from being deleted.
                    if(File.Exists(cachedMd5Path))
                    {
                        try
                        {
                            File.Delete(cachedMd5Path);
                        }
                        catch (Exception e)
                        {
                            // log, but don't throw because we're clearing cache.
                            Debug.LogError("Unable to delete cached file with path " + cachedMd5Path + " due to exception : " + e.ToString() + "\n\nFailing silently.");
                        }
                        
                    }
                    if(File.Exists(cachedAssetBundlePath))
                    {
                        try
                        {
                            File.Delete(cachedAssetBundlePath);
                        }
                        catch (Exception e)
                        {
                            // log, but don't throw because we're clearing cache.
                            Debug.LogError("Unable to delete cached file with path " + cachedAssetBundlePath + " due to exception : " + e.ToString() + "\n\nFailing silently.");
                        }
                    }
                }
			}
        }

        // A full asset package path is the persistant data path + the asset bundle file name
        // and the extension.
        public string GetCachedAssetBundlePath( AssetLibraryVO _libraryVO, AssetPackageVO _packageVO )
        {
            // For library "ui" and package "hud" this gives
            // "<persistentDataPath>/ui_hud_<platform>.unity3d".
            return Application.persistentDataPath + "/" + GetAssetBundleFileName(_libraryVO, _packageVO) + ASSET_BUNDLE_EXTENSION;
        }


        // A full md5 path is the persistant data path + the md5 prefix + the asset bundle file name
        // and the extension.
        public string GetCachedAssetBundleMD5Path( AssetLibraryVO _libraryVO, AssetPackageVO _packageVO )
        {
            return Application.persistentDataPath + "/" + BUNDLE_MD5_PREFIX + GetAssetBundleFileName(_libraryVO, _packageVO) + ASSET_BUNDLE_MD5_EXTENSION;
        }

        // An asset bundle file name is the library key + the package key + the platform
		public string GetAssetBundleFileName( AssetLibraryVO _libraryVO, AssetPackageVO _packageVO )
        {
            // The platform is part of the name, so cached files for different platforms never
            // share a name.
            return _libraryVO.Key + "_" + _packageVO.Key + "_" + AssetBundlePlatform;
        }

        public event EventHandler OnDisposing;
        public event EventHandler OnDisposed;
        public event EventHandler OnCachingPrepped;

        protected override void DisposeSelf()
        {
            // OnDisposing is raised before anything is torn down, so listeners can still use the
            // manager.
            EventUtil.NotifyEvent(OnDisposing, this);
            OnDisposing = null;
            OnLibraryLoaderLoadFailure = null;
            OnLibraryLoaderCacheSaveFailure = null;
            // Removes the polling handler in case caching never became ready after PrepCaching.
            UpdateUtil.OnUpdate -= HandleOnPrepCachingProgress;
            OnCachingPrepped = null;

            // dispose of all libraries.
            foreach(KeyValuePair<string, AssetLibraryVO> pair in m_GlobalAssetLibraryVOLookup)
            {
                pair.Value.Dispose();
            }
            
            // dispose of all Asset Packages.
            foreach(KeyValuePair<string, AssetPackage> pair in m_GlobalAssetPackagesLookup)
            {
                pair.Value.Dispose();
            }
            
            // dispose of all Assets
            foreach(KeyValuePair<string, Asset> pair in m_GlobalAssetsLookup)
            {
                pair.Value.Dispose();
            }

            // dispose of all AssetBundles.
            foreach(KeyValuePair<string, AssetBundle> pair in m_GlobalAssetBundlesLookup)
            {
                // Unlike the Unload(false) calls elsewhere, Unload(true) also destroys the objects
                // that were loaded from each bundle.
                pair.Value.Unload(true);
            }

            // Unity's overloaded null check also catches a holder that has already been destroyed.
            if(m_ManagedAssetsHolder != null)
            {
                GameObject.Destroy(m_ManagedAssetsHolder.gameObject);
            }
            m_GlobalAssetLibraryVOLookup.Clear();
            m_GlobalAssetPackagesLookup.Clear();
            m_GlobalAssetsLookup.Clear();
            m_GlobalAssetBundlesLookup.Clear();

            // With the lookups set to null, this object cannot be used after disposal; the
            // per-library URL overrides are left as they are.
            m_GlobalAssetLibraryVOLookup = null;
            m_GlobalAssetPackagesLookup = null;
            m_GlobalAssetsLookup = null;
            m_GlobalAssetBundlesLookup = null;

            EventUtil.NotifyEvent(OnDisposed, this);
            OnDisposed = null;

            base.DisposeSelf();
            // Clearing the static means the next Instance access builds a fresh manager with a new
            // holder.
            sz_instance = null;
        }
    }
}
