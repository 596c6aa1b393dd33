/*
 * A record for one cached blob: its lookup key, its file name relative to the persistent data
 * path, its size in bytes and its UTC expiry time. The object opts into serialization when
 * constructed, and each field is written and read back under a string name, so both methods must
 * use the same names.
 */
using UnityEngine;
using System;


namespace Altetia.Cache
{
    /// <summary>
    /// Local cache item VO.
    /// </summary>
    public class LocalCacheItemVO : Altetia.Data.KAbstractDataVO
    {
        public long BytesTotal;
        public string Key;
        public string FilePath;
        public DateTime UTCExpiryDate;

        public LocalCacheItemVO()
        {
            OptInSerialization();
        }

        public override void SerializeProperties()
        {
            Serialization.SerializeElement("BytesTotal", BytesTotal);
            Serialization.SerializeElement("Key", Key);
            Serialization.SerializeElement("FilePath", FilePath);
            // The field is stored under the name "ExpiryDate" rather than its own name, and
            // DeserializeProperties reads that same name back.
            Serialization.SerializeElement("ExpiryDate", UTCExpiryDate);
        }
        public override void DeserializeProperties()
        {
            BytesTotal = Serialization.DeserializeElement<long>("BytesTotal");
            Key = Serialization.DeserializeElement<string>("Key");
            FilePath = Serialization.DeserializeElement<string>("FilePath");
            UTCExpiryDate = Serialization.DeserializeElement<DateTime>("ExpiryDate");
        }
    }
}
