using UnityEngine;
using Altetia.EventDispatch;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data
{
    /// <summary>
    /// The user's tier name. It defaults to "Bronze" until the server sends "levelName".
    /// </summary>
    public class UserLevelDataVO : Altetia.Data.KAbstractDataVO
    {
        public string LevelName = "Bronze";

        public UserLevelDataVO() : base()
        {
            OptInSerialization();
        }

        public override void DeserializeProperties()
        {
            this.LevelName = this.Serialization.DeserializeElement<string>("levelName");
        }
    }
}
