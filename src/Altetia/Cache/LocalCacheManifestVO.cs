/*
 * Holds the persistent index of the local cache: a running byte total and a dictionary of entry
 * records keyed by cache key. The base class's local storage reads and writes it as one JSON
 * string in a file under the persistent data path. Loading replaces the dictionary created in the
 * constructor.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Altetia.Cache
{
    /// <summary>
    /// Local cache manifest VO.
    /// </summary>
    public class LocalCacheManifestVO : Altetia.Data.KAbstractDataVO
    {
        private const string AES_KEY = "YOUR_AES_KEY_HERE";
        private const string FILE_NAME = "klcmvo.dat";

        public long BytesTotal;
        public Dictionary<string, LocalCacheItemVO> CachedItems;

        public LocalCacheManifestVO()
        {
            OptInSerialization();            

            OptInLocalStorage(AES_KEY, Application.persistentDataPath + "/" + FILE_NAME);

            CachedItems = new Dictionary<string, LocalCacheItemVO>();
        }

        public override void SerializeProperties()
        {
            Serialization.SerializeElement("BytesTotal", BytesTotal);

            Serialization.SerializeDictionaryVO<LocalCacheItemVO>("CachedItems", CachedItems);           
        }
        public override void DeserializeProperties()
        {
            BytesTotal = Serialization.DeserializeElement<long>("BytesTotal");

            // The deserialized dictionary replaces the current one completely rather than being
            // merged into it.
            CachedItems = Serialization.DeserializeDictionaryVO<LocalCacheItemVO>("CachedItems");
        }

        /// <summary>
        ///  Saves and loads the local data as a JSON string.
        /// </summary>
        public override string PrepareLocalDataForSave()
        {
            return Serialization.SerializeToJSONString();
        }
        public override bool ReceiveLocalDataFromLoad(string _localDataPayload)
        {
            Serialization.DeserializeFromJSONString(_localDataPayload);
            // The JSON is applied to this object first, and the base class's result is then
            // returned.
            return base.ReceiveLocalDataFromLoad(_localDataPayload);
        }
	}
}
