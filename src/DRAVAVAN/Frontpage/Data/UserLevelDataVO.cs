using UnityEngine;
using Altetia.Common;
using Altetia.EventDispatch;
using Altetia.Data;
using DRAVAVAN.Frontpage.Utilities;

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
