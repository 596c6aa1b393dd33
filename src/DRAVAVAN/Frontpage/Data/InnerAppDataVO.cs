/*
 * Top-level container for the app data payload: DeserializeProperties reads the Launch, Config and
 * Api sections as nested typed VOs and the Copy section as a string-to-string dictionary, each
 * under its own key.
 */
using Altetia.Data;
using DRAVAVAN.Frontpage.Data;
using System.Collections.Generic;
using UnityEngine;

namespace DRAVAVAN.Frontpage.Data
{
    public class InnerAppDataVO : KAbstractDataVO
    {
        public LaunchVO Launch;
        public ConfigVO Config;
        public ApiVO Api;
        public Dictionary<string, string> Copy;

        public InnerAppDataVO()
        {
            OptInSerialization();
        }
       
        public override void DeserializeProperties()
        {
            Launch = this.Serialization.DeserializeElementVO<LaunchVO>("Launch");
            Config = this.Serialization.DeserializeElementVO<ConfigVO>("Config");
            Api = this.Serialization.DeserializeElementVO<ApiVO>("Api");
            // Copy is the only section read as a plain dictionary rather than a typed VO.
            Copy = this.Serialization.DeserializeDictionary<string>("Copy");
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }

}
