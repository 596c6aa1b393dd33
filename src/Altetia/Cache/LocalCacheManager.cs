/*
 * Keeps a size-capped, time-limited disk cache of byte arrays, reached through a single lazily
 * created instance. Init must run first, because it creates and loads the manifest that every
 * other method reads, and then prunes entries. Each blob is written as its own file under
 * Application.persistentDataPath, and the manifest records it by key. Reading an entry, or asking
 * for its file URL, pushes its expiry forward and saves the manifest. Any file error is logged,
 * and the method then returns without changing the manifest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using UnityEngine;

using Altetia.Core;

namespace Altetia.Cache
{
	public class LocalCacheManager : KAbstractDisposable 
	{		
		#region Singleton Access
		/// <summary>
		/// Created on first access to Instance, since the constructor is private; DisposeSelf
		/// clears it again.
		/// </summary>
		private static LocalCacheManager sz_instance;
		public static LocalCacheManager Instance
		{
			get
			{
				if(sz_instance == null)
					sz_instance = new LocalCacheManager();

				return sz_instance;
			}
		}
		#endregion

		#region Class Members
		private const long DEFAULT_MAX_BYTES = 10485760; // 10MB
        /// <summary>
        /// A TimeSpan cannot be a const, so this default is held in an instance field.
        /// </summary>
        private TimeSpan DEFAULT_KEEP_ALIVE_TIME_SPAN = TimeSpan.FromDays(1);
		private LocalCacheManifestVO m_Manifest;		
		private long m_MaxBytesTotal;
		private TimeSpan m_KeepAliveTimeSpan;
		#endregion

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		private LocalCacheManager()
		{
		    
		}
		#endregion
		
		#region Properties
		public long MaxBytesTotal
		{
			get { return m_MaxBytesTotal; }
			set { m_MaxBytesTotal = value; }
		}
		public TimeSpan KeepAliveTimeSpan
		{
			get { return m_KeepAliveTimeSpan; }
			set { m_KeepAliveTimeSpan = value; }
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Uses a one-day keep-alive and a 10 MB cap.
		/// </summary>
		public void Init()
		{
			Init(DEFAULT_KEEP_ALIVE_TIME_SPAN, DEFAULT_MAX_BYTES);
		}
		public void Init(TimeSpan _keepAliveTimeSpan, long _maxBytes = DEFAULT_MAX_BYTES)
		{
			m_MaxBytesTotal = _maxBytes;
			m_KeepAliveTimeSpan = _keepAliveTimeSpan;

			//Instantiate Manifest
			m_Manifest = new LocalCacheManifestVO();            
            // Load replaces the empty manifest with whatever was saved on disk before, including
            // its running byte total.
            m_Manifest.LocalStorage.Load();

            Debug.Log("[LOCAL CACHING] - Init with Max Bytes: " + m_MaxBytesTotal + " Keep Alive: " + m_KeepAliveTimeSpan.TotalDays + " with current Manifest at " + m_Manifest.BytesTotal + " bytes.");

			CheckForExpiry();
		}

		public void CheckForExpiry()
		{
			Debug.Log("[LOCAL CACHING] - Checking for expiry");
			DateTime currentTime = System.DateTime.UtcNow;

			//Get items increasing by time to expire		
			List<LocalCacheItemVO> orderedItemsToCheckForExpiry = m_Manifest.CachedItems.OrderBy(o => o.Value.UTCExpiryDate).Select(o => o.Value).ToList();

            int len = orderedItemsToCheckForExpiry.Count;
            for (int i = 0; i < len; ++i)
			{
                LocalCacheItemVO itemVO = orderedItemsToCheckForExpiry[i];
				// Entries are evicted while the cache is over its cap or the entry has expired.
				// For example, with a 10 MB cap and 12 MB cached, removing a 3 MB entry leaves 9
				// MB; if the next entry is still unexpired, the loop stops there. Later entries
				// expire no earlier, so they need no check.
				if(m_Manifest.BytesTotal > m_MaxBytesTotal || currentTime > itemVO.UTCExpiryDate)
				{
					ExpireItem(itemVO);
				} 
				else 
				{
					//If we got to a non expired one that isn't over the max, stop processing
					break;
				}
			}

			m_Manifest.LocalStorage.Save();			
		}

		private void ExpireItem(LocalCacheItemVO _vo)
		{
			Debug.Log("[LOCAL CACHING] - Expiring Item with Key: " + _vo.Key);
			try
			{
				// If the delete throws, the entry stays in the manifest and its bytes stay
				// counted.
				File.Delete(Application.persistentDataPath + "/" + _vo.FilePath);
			} 
			catch (Exception ex)
			{
				Debug.LogError("Unable to delete cached file with path " + _vo.FilePath + " due to exception : " + ex.ToString() + "\n\nFailing silently.");
				//Fail silently :/			
				return;
			}
			
			// Bytes are subtracted only when the key was actually removed, which keeps BytesTotal
			// matching the entries present.
			if(m_Manifest.CachedItems.Remove(_vo.Key))
			{
				m_Manifest.BytesTotal -= _vo.BytesTotal;
			}		
		}

		/// <summary>
		/// The entry gets the current default keep-alive. The byte cap is not checked here; it is
		/// applied only when CheckForExpiry runs.
		/// </summary>
		public void AddToCache(string _key, byte[] _data)
		{
			AddToCache(_key, _data, m_KeepAliveTimeSpan);
		}

		public void AddToCache(string _key, byte[] _data, TimeSpan _timeToExpire)
		{
			LocalCacheItemVO vo = new LocalCacheItemVO();
			vo.Key = _key;
			vo.FilePath = GetUniqueFilename(_key);
			vo.BytesTotal = _data.LongLength;
			vo.UTCExpiryDate = System.DateTime.UtcNow + _timeToExpire;

			try
			{
				// The file is written before the manifest changes, so a failed write leaves no
				// manifest entry behind.
				File.WriteAllBytes(Application.persistentDataPath + "/" + vo.FilePath, _data);
			} 
			catch (Exception ex)
			{
				Debug.LogError("Unable to add cached file with path " + vo.FilePath + " due to exception : " + ex.ToString() + "\n\nFailing silently.");
				//Fail silently :/			
				return;
			}

			// Dictionary.Add throws ArgumentException if the key is already cached.
			m_Manifest.CachedItems.Add(vo.Key, vo);
			m_Manifest.BytesTotal += vo.BytesTotal;

			m_Manifest.LocalStorage.Save();

			Debug.Log("[LOCAL CACHING] - Added Item with Key: " + vo.Key + " FilePath: " + vo.FilePath);
		}

        private string GetUniqueFilename(string _key)
        {
            // Drops any directory and extension from the key and adds a GUID in "N" format. For
            // example, "img/hero.png" becomes "hero_" followed by 32 hex digits and ".cdata", so
            // two keys with the same file name never collide.
            return String.Format("{0}_{1:N}", Path.GetFileNameWithoutExtension(_key), Guid.NewGuid()) + ".cdata";
        }

		public bool IsInCache(string _key)
		{
			return m_Manifest.CachedItems.ContainsKey(_key);
		}

		public byte[] RetrieveFromCache(string _key)
		{
			return RetrieveFromCache(_key, m_KeepAliveTimeSpan);
		}
		public byte[] RetrieveFromCache(string _key, TimeSpan _timeToExpire)
		{
			if(m_Manifest.CachedItems.ContainsKey(_key))
			{
				LocalCacheItemVO itemVO = m_Manifest.CachedItems[_key];
				byte[] result = null;

				try
				{
					// A file that is missing or unreadable returns null, the same result as a key
					// that is not cached.
					result = File.ReadAllBytes(Application.persistentDataPath + "/" + itemVO.FilePath);		
				} 
				catch (Exception ex)
				{
					Debug.LogError("Unable to retrieve cached file with path " + itemVO.FilePath + " due to exception : " + ex.ToString() + "\n\nFailing silently.");
					//Fail silently :/			
					return null;
				}

				// This gives sliding expiry: every successful read moves the expiry to now plus
				// the span, and the change is saved at once.
				itemVO.UTCExpiryDate = System.DateTime.UtcNow + _timeToExpire;
				m_Manifest.LocalStorage.Save();
				return result;
			}

			return null;
		}

		public string RetrieveLoadableURLFromCache(string _key)
		{
			return RetrieveLoadableURLFromCache(_key, m_KeepAliveTimeSpan);
		}
		public string RetrieveLoadableURLFromCache(string _key, TimeSpan _timeToExpire)
		{
			if(m_Manifest.CachedItems.ContainsKey(_key))
			{
				LocalCacheItemVO itemVO = m_Manifest.CachedItems[_key];
				itemVO.UTCExpiryDate = System.DateTime.UtcNow  + _timeToExpire;
				m_Manifest.LocalStorage.Save();
				string scheme = @"file://";
				// The URL is built without checking that the file still exists.
				return scheme + Application.persistentDataPath + "/" + itemVO.FilePath;
			}

			return null;
		}
		#endregion

		#region Disposable Methods
		/// <summary>
		/// Clearing the instance means the next Instance access creates a fresh manager, which
		/// needs Init again.
		/// </summary>
		protected override void DisposeSelf()
		{
			m_Manifest = null;
			base.DisposeSelf();
			sz_instance = null;
		}
		#endregion


	}
}
