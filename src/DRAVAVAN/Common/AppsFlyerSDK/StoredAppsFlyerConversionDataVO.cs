/*
 * Persists the encrypted SSO across launches. Serialization uses a single encsso key, and the
 * constructor opts in to local storage with a key string and a file under the app's persistent
 * data path. Saving writes the JSON form, and loading parses the payload into the field before the
 * base class decides the return value.
 */
using Altetia.Data;
using UnityEngine;

namespace DRAVAVAN.Common.AppsFlyerSDK
{
    public class StoredAppsFlyerConversionDataVO : KAbstractDataVO
    {
        public string EncSSO;

        public StoredAppsFlyerConversionDataVO()
        {
            OptInSerialization();
            OptInLocalStorage(
                "LOCAL_STORAGE_ENCRYPTION_KEY_PLACEHOLDER",
                Application.persistentDataPath + "/PROD_LocalAppsFlyerZ0");
        }

        public override void SerializeProperties()
        {
            Serialization.SerializeElement("encsso", EncSSO);
        }

        public override void DeserializeProperties()
        {
            EncSSO = Serialization.DeserializeElement<string>("encsso");
        }

        public override string PrepareLocalDataForSave()
        {
            return Serialization.SerializeToJSONString();
        }

        public override bool ReceiveLocalDataFromLoad(string _localDataPayload)
        {
            Serialization.DeserializeFromJSONString(_localDataPayload);
            return base.ReceiveLocalDataFromLoad(_localDataPayload);
        }
    }
}
