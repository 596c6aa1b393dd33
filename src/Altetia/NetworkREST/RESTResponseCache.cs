/*
 * Persists REST responses keyed by URL in a single JSON file under Application.persistentDataPath.
 * No cache state stays in memory between calls: UpdateOrAdd loads the whole file, adds or replaces
 * one entry and writes everything back, Get loads the file and looks up one URL, and Clear deletes
 * the file. Load treats a missing file as an empty cache and a read or parse error as a failure.
 * The nested cache value object discards stored entries whose version tag differs from the current
 * one.
 */
namespace Altetia.NetworkREST
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Altetia.Data;
    using Altetia.Util;
    using UnityEngine;

    public static class RESTResponseCache
    {
        #region static Properties
        private static readonly string ROOT;
        private static readonly string PATH;
        #endregion

        #region static Constructor
        static RESTResponseCache()
        {
            // ROOT ends with a slash, so FullPath is the persistent data folder joined with the
            // file name.
            ROOT = Application.persistentDataPath + '/';
            PATH = "RESTCache.json";
        }
        #endregion

        #region Operations
        private static string FullPath { get { return ROOT + PATH; } }

        private static bool Load(out RESTResponseCacheVO vo)
        {
            // A missing file is not an error: Load returns an empty cache and reports success.
            if (!File.Exists(FullPath))
            {
                Debug.Log("RESTResponseCache - Nothing to Load");
                vo = RESTResponseCacheVO.CreateEmpty();
                return true;
            }

            try
            {
                string json = File.ReadAllText(FullPath);
                vo = new RESTResponseCacheVO();
                vo.Serialization.DeserializeFromJSONString(json);
            }
            catch (Exception ex)
            {
                // On a read or JSON error, vo is still an empty cache, but returning false tells
                // callers not to use it, so UpdateOrAdd will not overwrite the file with an empty
                // cache.
                Debug.LogError("RESTResponseCache - Load Failed: " + ex.Message);
                vo = RESTResponseCacheVO.CreateEmpty();
                return false;
            }

            Debug.Log("RESTResponseCache - Load Success, " + vo.Lookup.Count + " responses loaded from cache");
            return true;
        }

        private static bool Save(RESTResponseCacheVO vo)
        {
            string json = vo.Serialization.SerializeToJSONString();

            try
            {
                FileUtil.CreateFileIfNotExist(FullPath);
                File.WriteAllText(FullPath, json);
            }
            catch (Exception ex)
            {
                Debug.LogError("RESTResponseCache - Save Failed: " + ex.Message);
                return false;
            }

            Debug.Log("RESTResponseCache - Save Success, " + vo.Lookup.Count + " responses cached");
            return true;
        }
        #endregion

        #region Cache Data
        private class RESTResponseCacheVO : KAbstractDataVO
        {
            /// <summary>
            /// A file written with any other version string is discarded on load instead of being
            /// parsed, so changing this value empties every existing cache.
            /// </summary>
            private const string CURRENT_VERSION = "1.2";

            public Dictionary<string, RESTResponseVO> Lookup;

            public RESTResponseCacheVO()
            {
                OptInSerialization();
            }

            public static RESTResponseCacheVO CreateEmpty()
            {
                // The initializer gives a non-null Lookup; the plain constructor leaves Lookup
                // null until deserialization fills it.
                return new RESTResponseCacheVO { Lookup = new Dictionary<string, RESTResponseVO>() };
            }

            public override void SerializeProperties()
            {
                base.SerializeProperties();
                Serialization.SerializeDictionaryVO<RESTResponseVO>("Lookup", Lookup);
                // The version is written next to the lookup so that DeserializeProperties can
                // check it before reading any entries.
                Serialization.SerializeElement("version", CURRENT_VERSION);
            }

            public override void DeserializeProperties()
            {
                base.DeserializeProperties();

                string version = Serialization.DeserializeElement<string>("version");
                // A file tagged "1.1", for example, loads with an empty Lookup, and the next save
                // replaces it with a "1.2" file.
                if (version == CURRENT_VERSION)
                {
                    Lookup = Serialization.DeserializeDictionaryVO<RESTResponseVO>("Lookup");
                }
                else
                {
                    Debug.LogWarning("[RESTResponseCacheVO] - data on file system is not a supported version. Clearing cache...");
                    Lookup = new Dictionary<string, RESTResponseVO>();
                }
            }
        }
        #endregion


        public static bool UpdateOrAdd(string url, RESTResponseVO vo)
        {
            RESTResponseCacheVO responseCache;
            // When the file cannot be read, nothing is saved, which leaves the existing file as it
            // was.
            if (!Load(out responseCache))
                return false;

            // URLs are matched as exact strings, so the same resource requested with a different
            // query string gets its own entry.
            if (responseCache.Lookup.ContainsKey(url))
            {
                Debug.Log("RESTResponseCache - Updated: " + vo.ToString());
                responseCache.Lookup[url] = vo;
            }
            else
            {
                Debug.Log("RESTResponseCache - Added: " + vo.ToString());
                responseCache.Lookup.Add(url, vo);
            }

            // The whole cache is rewritten, and the result of the save becomes the result of the
            // update.
            return Save(responseCache);
        }

        /// <summary>
        /// Returns false, with vo set to null, both when the file cannot be loaded and when the URL
        /// has no entry.
        /// </summary>
        public static bool Get(string url, out RESTResponseVO vo)
        {
            RESTResponseCacheVO responseCache;
            if (!Load(out responseCache))
            {
                vo = null;
                return false;
            }

            if (!responseCache.Lookup.ContainsKey(url))
            {
                Debug.Log("RESTResponseCache - Response not cached for URL: " + url);
                vo = null;
                return false;
            }

            vo = responseCache.Lookup[url];
            Debug.Log("RESTResponseCache - Successfully retreived cached response for URL: " + url);
            return true;
        }

        public static bool Clear()
        {
            // Clearing counts as a success when there is no file.
            if (!File.Exists(FullPath))
            {
                Debug.Log("RESTResponseCache - Clear Not Required");
                return true;
            }

            try
            {
                File.Delete(FullPath);
            }
            catch(Exception ex)
            {
                Debug.LogError("RESTResponseCache - Clear Failed: " + ex.Message);
                return false;
            }

            Debug.Log("RESTResponseCache - Clear Success");

            return true;
        }
    }
}
