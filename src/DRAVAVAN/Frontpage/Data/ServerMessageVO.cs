/*
 * Describes one server-sent message: its ID, its display and expiration times, the keys for its
 * header, body and button text, and a location string, all read once in DeserializeProperties.
 */
using UnityEngine;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Data
{
    public class ServerMessageVO : Altetia.Data.KAbstractDataVO
    {
        public int ID;
        public long DisplayDate;
        public long ExpirationDate;
        public string HeaderKey;
        public string MessageKey;
        public string ButtonKey;
        public string Location;

        public ServerMessageVO()
        {
            OptInSerialization();
        }

        public override void DeserializeProperties()
        {
            this.ID = this.Serialization.DeserializeElement<int>("id");
            // Both times are divided by 1000 with integer division, so a payload value of 1234567
            // is stored as 1234 and the remainder is dropped.
            this.DisplayDate = this.Serialization.DeserializeElement<long>("displayDate") / 1000;
            this.ExpirationDate = this.Serialization.DeserializeElement<long>("expirationDate") / 1000;
            this.HeaderKey = this.Serialization.DeserializeElement<string>("headerKey");
            this.MessageKey = this.Serialization.DeserializeElement<string>("messageKey");
            this.ButtonKey = this.Serialization.DeserializeElement<string>("buttonKey");
            this.Location = this.Serialization.DeserializeElement<string>("location");
        }
        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }
}
