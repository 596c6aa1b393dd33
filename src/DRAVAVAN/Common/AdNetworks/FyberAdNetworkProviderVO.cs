/*
 * Settings for the Fyber provider: the app ID and security token passed to the SDK at start.
 */
namespace DRAVAVAN.Common.AdNetworks
{
    public class FyberAdNetworkProviderVO : BaseAdNetworkProviderVO
    {
        public string AppID;
        public string SecurityToken;
    }
}
