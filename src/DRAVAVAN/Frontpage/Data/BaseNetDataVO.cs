/*
 * Common envelope for server responses. It reads the error code, error description, maintenance
 * flag and expiry. On success it hands off to the DeserializeData hook; on failure it reads the
 * error count and error list instead.
 */
using System.Collections.Generic;
using Altetia.Data;
using UnityEngine;

namespace DRAVAVAN.Frontpage.Data
{
    public class BaseNetDataVO : KAbstractDataVO
    {
        public int ErrorCode;
        public string ErrorDescription;
        public int ErrorCount;
        /// <summary>
        /// Held in seconds, though the wire value is in milliseconds.
        /// </summary>
        public long Expiry;
        public List<ServerErrorVO> Errors;
        public bool IsMaintenanceMode;

        public BaseNetDataVO() : base()
        {
            OptInSerialization();
        }

        public override void SerializeProperties()
        {
            Serialization.SerializeElement("errorCode", ErrorCode);
            Serialization.SerializeElement("errorDescription", ErrorDescription);
            Serialization.SerializeElement("errorCount", ErrorCount);
            // Converts back to milliseconds for writing. Because reading truncates, a wire value
            // of 1500 is read as 1 and written back as 1000.
            Serialization.SerializeElement("expires", Expiry * 1000);
            Serialization.SerializeListVO<ServerErrorVO>("errors", Errors);
            Serialization.SerializeElement("isMaintenanceMode", IsMaintenanceMode);

            base.SerializeProperties();
        }

        public override void DeserializeProperties()
        {
            ErrorCode = Serialization.DeserializeElement<int>("errorCode");
            ErrorDescription = Serialization.DeserializeElement<string>("errorDescription");
            IsMaintenanceMode = Serialization.DeserializeElement<bool>("isMaintenanceMode");

            // Integer division drops the sub-second part. For example, 90000 becomes 90.
            Expiry = Serialization.DeserializeElement<long>("expires");
            Expiry = Expiry / 1000;

            // Subclasses override DeserializeData rather than this method, so their payload fields
            // are read only when the error code is zero. The error count and error list are read
            // only when it is not zero.
            if (ErrorCode == 0)
            {
                DeserializeData();
            }
            else
            {
                ErrorCount = Serialization.DeserializeElement<int>("errorCount");
                Errors = Serialization.DeserializeListVO<ServerErrorVO>("errors");
            }
        }

        /// <summary>
        /// An empty hook, called only on success.
        /// </summary>
        public virtual void DeserializeData() { }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }
}
