/*
 * Settings for the AdColony provider: the app ID and version, plus zone IDs mapped by string key,
 * which start as an empty dictionary.
 */
using System.Collections.Generic;

namespace DRAVAVAN.Common.AdNetworks
{
    public class AdColonyAdNetworkProviderVO : BaseAdNetworkProviderVO
    {
        public string AppID;
        public string AppVersion;
        public Dictionary<string, string> ZoneIDs = new Dictionary<string, string>();
    }
}
