/*
 * Settings for the Vungle provider, holding separate app IDs for iOS and Android.
 */
namespace DRAVAVAN.Common.AdNetworks
{
    public class VungleAdNetworkProviderVO : BaseAdNetworkProviderVO
    {
        public string AppIDiOS;
        public string AppIDAndroid;
    }
}
