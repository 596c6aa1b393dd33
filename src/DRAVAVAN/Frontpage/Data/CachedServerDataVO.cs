/*
 * Caches server responses by URL key and records claimed rewards, saved to local storage as JSON.
 * Add stores a parsed VO and its raw payload under the same key and stamps the key's age in Unix
 * seconds. The dataAge map is shared with reward IDs. On save, SerializeProperties first prunes
 * every entry at least two days old. Only the raw payloads, the claimed list and the ages are
 * written; the parsed VO dictionary exists only in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data
{
    public class CachedServerDataVO : BaseNetDataVO
    {
        /// <summary>
        /// Doubled in RemoveOldData, which gives a retention window of 172800 seconds.
        /// </summary>
        private const int SECONDS_IN_24_HOURS = 86400;

        private Dictionary<string, BaseNetDataVO> cachedServerResponses;
        private Dictionary<string, string> cachedRawServerResponses;
        private List<string> cachedClaimedRewards;
        /// <summary>
        /// Holds Unix-second timestamps keyed either by URL key or by a reward ID from GenerateID.
        /// </summary>
        private Dictionary<string, int> dataAge;

        public CachedServerDataVO()
        {
            cachedServerResponses = new Dictionary<string, BaseNetDataVO>();
            cachedRawServerResponses = new Dictionary<string, string>();
            cachedClaimedRewards = new List<string>();
            dataAge = new Dictionary<string, int>();

            OptInBinding();
            // Points local storage at a file under Unity's persistent data path.
            OptInLocalStorage("LOCAL_STORAGE_KEY_PLACEHOLDER", UnityEngine.Application.persistentDataPath + "/PROD_CachedDataZ09");
        }

        public bool ContainsVOData(string urlKey)
        {
            return cachedServerResponses.ContainsKey(urlKey);
        }

        public bool ContainsRawData(string urlKey)
        {
            return cachedRawServerResponses.ContainsKey(urlKey);
        }

        /// <summary>
        /// When the key is missing, this returns a new empty BaseNetDataVO rather than null, so
        /// callers should check ContainsVOData first.
        /// </summary>
        public BaseNetDataVO GetVODataByKey(string urlKey)
        {
            if(cachedServerResponses.ContainsKey(urlKey))
            {
                return (BaseNetDataVO)cachedServerResponses[urlKey];
            }

            return new BaseNetDataVO();
        }

        /// <summary>
        /// Returns an empty string when the key is missing.
        /// </summary>
        public string GetRawDataByKey(string urlKey)
        {
            if (cachedRawServerResponses.ContainsKey(urlKey))
            {
                return (string)cachedRawServerResponses[urlKey];
            }

            return String.Empty;
        }

        public void Remove(string urlKey) 
        {
            if(cachedServerResponses.ContainsKey(urlKey))
            {
                cachedServerResponses.Remove(urlKey);
            }

            if(cachedRawServerResponses.ContainsKey(urlKey))
            {
                cachedRawServerResponses.Remove(urlKey);
            }

            if (dataAge.ContainsKey(urlKey))
            {
                dataAge.Remove(urlKey);
            }
        }

        public void Add(string urlKey, BaseNetDataVO data, string rawPayload)
        {
            // Responses with zero or negative expiry are never cached.
            if(data.Expiry <= 0)
            {
                return;
            }

            // The first entry for a key wins. A later Add with the same key is ignored until
            // Remove clears it, so the two dictionaries and dataAge stay in step.
            if(!cachedServerResponses.ContainsKey(urlKey) && !cachedRawServerResponses.ContainsKey(urlKey))
            {
                cachedServerResponses.Add(urlKey, data);
                cachedRawServerResponses.Add(urlKey, rawPayload);
                dataAge.Add(urlKey, (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds);
            }

        }

        public void CacheClaimReward(string zoneId, int zoneType)
        {
            if (String.IsNullOrEmpty(zoneId))
            {
                return;
            }

            // For example, a zone ID of "abc" with type 2 gives "zoneId:abc,zoneType:2".
            string id = GenerateID(zoneId, zoneType);

            // The duplicate check uses dataAge, so claiming the same zone twice adds it only once.
            if(dataAge.ContainsKey(id))
            {
                return;
            }

            cachedClaimedRewards.Add(id);
            dataAge.Add(id, (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds);
        }

        public void RemoveCacheClaimReward(string zoneId, int zoneType)
        {
            if (String.IsNullOrEmpty(zoneId))
            {
                return;
            }

            string id = GenerateID(zoneId, zoneType);

            cachedClaimedRewards.Remove(id);
            dataAge.Remove(id);
        }

        /// <summary>
        /// Only ever matches IDs added through CacheClaimReward or restored from storage.
        /// </summary>
        public bool HasClaimedReward(string zoneId, int zoneType)
        {
            return cachedClaimedRewards.Contains(GenerateID(zoneId, zoneType));
        }

        private string GenerateID(string zoneId, int zoneType)
        {
            return "zoneId:" + zoneId + ",zoneType:" + zoneType;
        }

        public void ClearCachedData()
        {
            cachedServerResponses.Clear();
            cachedRawServerResponses.Clear();
            cachedClaimedRewards.Clear();
            dataAge.Clear();
            // Saving right away means the emptied state reaches disk.
            LocalStorage.Save();
        }

        public override void SerializeProperties()
        {
            // Prunes before writing, so expired entries are never persisted.
            RemoveOldData();

            Serialization.SerializeDictionary<string>("CachedRawDataPayload", cachedRawServerResponses);
            Serialization.SerializeList<string>("CachedClaimedRewards", cachedClaimedRewards);
            Serialization.SerializeDictionary<int>("dataAge", dataAge);

            base.SerializeProperties();
        }

        public override void DeserializeProperties()
        {
            // Replaces the collections wholesale with what was saved. The parsed VO dictionary is
            // not restored, so after a load ContainsRawData can be true while ContainsVOData is
            // false.
            cachedRawServerResponses = Serialization.DeserializeDictionary<string>("CachedRawDataPayload");
            cachedClaimedRewards = Serialization.DeserializeList<string>("CachedClaimedRewards");
            dataAge = Serialization.DeserializeDictionary<int>("dataAge");

            // The base call reads the envelope fields and, when the error code is zero, calls the
            // empty DeserializeData.
            base.DeserializeProperties();
        }

        public override string PrepareLocalDataForSave()
        {
            return Serialization.SerializeToJSONString();
        }

        public override bool ReceiveLocalDataFromLoad(string _localDataPayload)
        {
            // Parses the saved JSON before the base class handles the same payload.
            Serialization.DeserializeFromJSONString(_localDataPayload);
            return base.ReceiveLocalDataFromLoad(_localDataPayload);
        }

        private void RemoveOldData()
        {
            int timeStamp = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
            // Keys are gathered first and removed in a second loop, because a dictionary cannot be
            // changed while it is being enumerated.
            List<string> keysToRemove = new List<string>();

            foreach(KeyValuePair<string, int> keyValuePair in dataAge)
            {
                // With now at 200000 and an entry stamped at 27200, the difference is 172800 and
                // the entry is removed.
                if ((timeStamp - keyValuePair.Value) >= SECONDS_IN_24_HOURS * 2)
                {
                    keysToRemove.Add(keyValuePair.Key);
                }
            }

            int keysRemovedCount = 0;
            for (int i = 0; i<keysToRemove.Count;i++)
            {
                if(dataAge.ContainsKey(keysToRemove[i]))
                {
                    dataAge.Remove(keysToRemove[i]);
                }

                // A key is removed from the raw payloads if present there, otherwise from the
                // claimed-reward list.
                if(cachedRawServerResponses.ContainsKey(keysToRemove[i]))
                {
                    keysRemovedCount += 1;
                    cachedRawServerResponses.Remove(keysToRemove[i]);
                }
                else if(cachedClaimedRewards.Contains(keysToRemove[i]))
                {
                    keysRemovedCount += 1;
                    cachedClaimedRewards.Remove(keysToRemove[i]);
                }
            }
        }

        protected override void DisposeSelf()
        {
            if(cachedServerResponses != null)
            {
                cachedServerResponses.Clear();
                cachedServerResponses = null;
            }

            if(cachedClaimedRewards != null)
            {
                cachedClaimedRewards.Clear();
                cachedClaimedRewards = null;
            }

            base.DisposeSelf();
        }
    }
}
