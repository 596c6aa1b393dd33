/*
 * Settings for the AppLovin provider, adding an SDK key to the shared provider settings.
 */
namespace DRAVAVAN.Common.AdNetworks
{
    public class AppLovinAdNetworkProviderVO : BaseAdNetworkProviderVO
    {
        public string SDKKeyiOS;
    }
}
