/*
 * Read-only holder for a server error: DeserializeProperties fills Name and Message from the name
 * and message keys, and nothing writes them back out.
 */
using UnityEngine;

namespace DRAVAVAN.Frontpage.Data
{
    public class ServerErrorVO : Altetia.Data.KAbstractDataVO 
    {
        public string Name;
        public string Message;

        public ServerErrorVO()
        {
            OptInSerialization();
        }
        public override void DeserializeProperties()
        {
            this.Name = this.Serialization.DeserializeElement<string>("name");
            this.Message = this.Serialization.DeserializeElement<string>("message");
        }
        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }
}
